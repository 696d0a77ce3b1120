/*
 * Supplies the vehicle intent statistics form: InitFrmVehicleStatistics loads enabled brands, and
 * QueryVehicleStatistics counts intent customers per intended car type and level. It then pivots
 * the H, A and B counts into columns beside the car series and type names. The SQL is built in
 * order on one SqlQueryParser: the counting subquery with its optional filters, its GROUP BY and
 * the join to the car hierarchy, the optional brand filter, then the outer grouping.
 */
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DVehicleStatistics
    {
        /// <summary>
        /// 初始化车辆统计监控
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmVehicleStatistics(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dtResult = sqlPar.Query(dicParam, null);
            dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
        }

        /// <summary>
        /// 查询车辆统计监控信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryVehicleStatistics(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, object> dicVarParam = new Dictionary<string, object>();

            DataTable dtResult = null;
            SqlQueryParser sqlPar = new SqlQueryParser();
            #region SQL

            // The outer SUMs turn level rows into columns, e.g. subquery rows (H,5) and (B,2) for
            // one car type give H=5, A=0, B=2. Counts for any other level reach no column, and
            // AMOUNT is always 0 in the SQL.
            sqlPar.Sql(@"SELECT BB.CAR_SERIES_CODE,
       AA.INTENT_CAR_TYPE, --意向车型编码
       BB.CAR_SERIES_CNCODE,
       BB.SMALL_CAR_TYPE_CN,
       BB.SMALL_CAR_TYPE_CODE,
                SUM(CASE AA.INTENT_LEVEL WHEN 'H' THEN AA.INTENT_COUNT ELSE 0 END) H ,
								SUM(CASE AA.INTENT_LEVEL WHEN 'A' THEN AA.INTENT_COUNT ELSE 0 END) A ,
								SUM(CASE AA.INTENT_LEVEL WHEN 'B' THEN AA.INTENT_COUNT ELSE 0 END) B ,0 AMOUNT
                 FROM 
                (SELECT COUNT(1) AS INTENT_COUNT,
                A.INTENT_CAR_TYPE,--意向车型编码
                A.INTENT_LEVEL  --意向级别
                FROM T_MDM_DLR_CUST_INTENT A inner join t_mdm_dlr_cust_info b on a.dlr_cust_no=b.dlr_cust_no
							WHERE 1=1");

            // Date, level, dealer and car-type filters must be appended here, before the GROUP BY
            // fragment, so they restrict the counted intents; only the two dates use bind
            // variables.
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                sqlPar.Sql("START_DATE", " AND A.CREATED_DATE>=TO_DATE(@START_DATE,'YYYY-MM-DD')", DbDataType.VARCHAR);
                dicVarParam.Add("START_DATE", dicParam["START_DATE"].ToString());
            }

            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // END_DATE+1 with a strict less-than keeps intents created at any time on the end
                // day.
                sqlPar.Sql("END_DATE", " AND A.CREATED_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.VARCHAR);
                dicVarParam.Add("END_DATE", dicParam["END_DATE"].ToString());
            }
            if (dicParam.ContainsKey("INTENT_LEVEL") && !string.IsNullOrEmpty(dicParam["INTENT_LEVEL"].ToString()))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_LEVEL"].ToString(), "A.INTENT_LEVEL", 600));
            }

            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "B.DLR_ID", 600));
            }

            if (dicParam.ContainsKey("INTENT_CAR_TYPE") && !string.IsNullOrEmpty(dicParam["INTENT_CAR_TYPE"].ToString()))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_CAR_TYPE"].ToString(), "A.INTENT_CAR_TYPE", 600));
            }

            // The car hierarchy chains series, base series, large, middle and small car types;
            // inner joins drop intents whose car type code has no small car type in this chain.
            sqlPar.Sql(@" GROUP BY A.INTENT_LEVEL,A.INTENT_CAR_TYPE
                  )  AA INNER JOIN 								(
									 SELECT 
									  A.CAR_SERIES_CODE,
       A.CAR_SERIES_CN CAR_SERIES_CNCODE,
       E.SMALL_CAR_TYPE_CN,
			 E.CAR_BRAND_CODE,
			 E.SMALL_CAR_TYPE_CODE  FROM 
									 T_MDM_VE_CAR_SERIES A
INNER JOIN T_MDM_VE_BASE_SERIES B ON A.CAR_SERIES_ID = B.CAR_SERIES_ID
INNER JOIN T_MDM_LARGE_CAR_TYPE C ON B.BASE_SERIES_ID = C.BASE_SERIES_ID
INNER JOIN T_MDM_MIDDLE_CAR_TYPE D ON C.LARGE_CAR_TYPE_ID =
                                       D.LARGE_CAR_TYPE_ID
INNER JOIN T_MDM_SMALL_CAR_TYPE E ON 
D.STD_CAR_ID=E.STD_CAR_ID
									) BB ON BB.SMALL_CAR_TYPE_CODE=AA.INTENT_CAR_TYPE ");

            // The brand filter is appended after the join's ON clause, so it narrows the joined
            // car types rather than the counting subquery.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "BB.CAR_BRAND_CODE", 600));
            }

            sqlPar.Sql(@" 
                        GROUP BY AA.INTENT_CAR_TYPE, BB.CAR_SERIES_CODE,
                            BB.CAR_SERIES_CNCODE,BB.SMALL_CAR_TYPE_CN, BB.SMALL_CAR_TYPE_CODE
                         ORDER BY BB.CAR_SERIES_CNCODE,BB.SMALL_CAR_TYPE_CN");

            #endregion

            // dicVarParam holds only the date values that were set, and the query runs with no
            // transaction.
            dtResult = sqlPar.Query(dicVarParam, null);
            dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
        }
    }
}
