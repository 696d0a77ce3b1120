/*
 * Runs two read-only report queries over dealer customer intent data. Each query puts its
 * DataTable into a new dictionary under "DT_RESULT". InitFrmQueryIntentCustSummary loads the
 * enabled car brands. QueryIntentCustSummary counts intent records per intent level and dealer,
 * and narrows them by optional dealer, level, series, brand and creation-date filters read from
 * dicParam. Each method builds its own SqlQueryParser, appends SQL fragments in order and calls
 * Query once, so the two methods share no state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;


namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DQueryIntentCustSummary
    {
        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmQueryIntentCustSummary(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> resultInfo = new Dictionary<string, object>();
            DataTable dt = null;

            // Only brands flagged IS_ENABLE='1' are returned, as code plus Chinese name.
            SqlQueryParser sqlPara = new SqlQueryParser();
            sqlPara.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dt = sqlPara.Query(dicParam);
            resultInfo.Add("DT_RESULT", dt);

            return resultInfo;
        }

        /// <summary>
        /// 查询CAP意向客户统计
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryIntentCustSummary(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> resultInfo = new Dictionary<string, object>();
            // Only the date values are collected in dicParaTmp. It, not dicParam, is what the
            // final Query call receives along with the transaction.
            IDictionary<string, object> dicParaTmp = new Dictionary<string, object>();
            DataTable dt = null;

            SqlQueryParser sqlPara = new SqlQueryParser();
            // The inner query groups by intent level and dealer to produce LEVEL_AMOUNT. The inner
            // joins walk from small car type up through middle type, large type, base series and
            // series, so that the series and brand filters can apply. An intent whose car type
            // code does not resolve along the whole chain is not counted. AMOUNT is always the
            // literal '0'. WHERE 1=1 lets every optional filter start with AND.
            sqlPara.Sql(@"SELECT 
                    AA.INTENT_LEVEL,
                    AA.DLR_ID,
                    DLR.DLR_SHORT_NAME,
                    AA.LEVEL_AMOUNT,
                    '0' AMOUNT
                    FROM 
                    (
					SELECT 
					INTENT.INTENT_LEVEL,
					INFO.DLR_ID,
					COUNT(1) LEVEL_AMOUNT
					FROM T_MDM_DLR_CUST_INTENT INTENT
					INNER JOIN T_MDM_DLR_CUST_INFO INFO
								ON INFO.DLR_CUST_NO=INTENT.DLR_CUST_NO
				/*	INNER JOIN T_MDM_VE_CAR_CONFIG CAR_CFG
								ON CAR_CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE */
					INNER JOIN T_MDM_SMALL_CAR_TYPE S_TYPE
							/*	ON S_TYPE.SMALL_CAR_TYPE_ID=CAR_CFG.SMALL_CAR_TYPE_ID */
                                ON S_TYPE.Small_Car_Type_Code = INTENT.Intent_Car_Type
					INNER JOIN T_MDM_MIDDLE_CAR_TYPE M_TYPE /*车型中类*/
							ON S_TYPE.STD_CAR_ID = M_TYPE.STD_CAR_ID
					INNER JOIN T_MDM_LARGE_CAR_TYPE L_TYPE/*车型大类*/
							ON L_TYPE.LARGE_CAR_TYPE_ID = M_TYPE.LARGE_CAR_TYPE_ID
					INNER JOIN T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
							ON L_TYPE.BASE_SERIES_ID = BASE_SERIES.BASE_SERIES_ID
					INNER JOIN T_MDM_VE_CAR_SERIES SERIES /*车系*/
							ON SERIES.CAR_SERIES_ID = BASE_SERIES.CAR_SERIES_ID
					WHERE 1=1 ");

            // Each list filter is added only when its key is present and its value is non-empty.
            // The fragment comes from StringHelper.GetQueryConditionUseOr, given the value, the
            // qualified column and 600. It is appended inline, not through dicParaTmp.
            if (dicParam.ContainsKey("DLR_ID")
                && !String.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlPara.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "INFO.DLR_ID", 600));
            }

            if (dicParam.ContainsKey("INTENT_LEVEL")
                && !String.IsNullOrEmpty(dicParam["INTENT_LEVEL"].ToString()))
            {
                sqlPara.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_LEVEL"].ToString(), "INTENT.INTENT_LEVEL", 600));

            }

            // Series and brand filters test SERIES columns, which are reachable only through the
            // car-type join chain above.
            if (dicParam.ContainsKey("CAR_SERIES_ID")
                && !String.IsNullOrEmpty(dicParam["CAR_SERIES_ID"].ToString()))
            {
                sqlPara.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_SERIES_ID"].ToString(), "SERIES.CAR_SERIES_ID", 600));
            }

            if (dicParam.ContainsKey("CAR_BRAND_CODE")
                && !String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlPara.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "SERIES.CAR_BRAND_CODE", 600));
            }

            // The start bound is inclusive from midnight of START_DATE, parsed as YYYY-MM-DD.
            if (dicParam.ContainsKey("START_DATE")
                && !String.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                sqlPara.Sql("START_DATE", "  AND INTENT.CREATED_DATE >= TO_DATE(@START_DATE, 'YYYY-MM-DD')");
                dicParaTmp.Add("START_DATE", dicParam["START_DATE"].ToString());
            }

            if (dicParam.ContainsKey("END_DATE")
                && !String.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // Adding 1 to the parsed END_DATE moves the bound to midnight of the next day.
                // Records created at any time on END_DATE itself are kept, while the strict <
                // leaves out the following day.
                sqlPara.Sql("END_DATE", " AND INTENT.CREATED_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') +1");
                dicParaTmp.Add("END_DATE", dicParam["END_DATE"].ToString());
            }

            // This fragment closes the subquery with its GROUP BY, so it must come after all
            // filters. Joining T_MDM_ORG_DLR adds DLR_SHORT_NAME and drops any group whose dealer
            // has no row in that table.
            sqlPara.Sql(@" 
					GROUP BY 	INTENT.INTENT_LEVEL,INFO.DLR_ID
                ) AA 
                INNER JOIN T_MDM_ORG_DLR DLR
                  ON DLR.DLR_ID=AA.DLR_ID");

            dt = sqlPara.Query(dicParaTmp, tran);
            resultInfo.Add("DT_RESULT", dt);

            return resultInfo;
        }
    }
}
