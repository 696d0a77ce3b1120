/*
 * Builds the data for an intent-versus-sales report with `SqlQueryParser`: the init method returns
 * enabled brands as "DT_BRAND" and planned car types as "DT_RESULT", and the query method returns
 * intent counts. `QueryProduceNotMarketNew` groups intent records by intent level, small car type
 * code and dealer, then joins the dealer and big-area names. Optional filters come from plain keys
 * in `dicParam` such as "START_DATE" and "CAR_BRAND_CODE"; only the two dates are bound as
 * parameters, while the other filters are appended as SQL text built by
 * `StringHelper.GetQueryConditionUseOr`.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common; //用于DbTransaction
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// 意向产未销
    /// </summary>
    public class DProduceNotMarketNew
    {
        #region 产销存销查询初始化窗体
        public IDictionary<string, object> InitFrmProduceNotMarketNew(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> result = new Dictionary<string, object>();
            System.Data.DataTable dtResult = null;

            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            // Runs with a null transaction instead of `tran`, so both init queries execute outside
            // the caller's transaction.
            dtResult = query.Query(dicParam, null);
            result.Add("DT_BRAND", dtResult);

            dtResult = null;
            // Clearing resets the parser so the second statement starts empty instead of being
            // appended to the brand query.
            query.Clear();

            query.Sql(@"SELECT P.EIGTEEN_CODE,/*预售车型18位码*/
		            T.SMALL_CAR_TYPE_ID PRE_CAR_TYPE_ID,/*预售车型ID*/
		            T.SMALL_CAR_TYPE_CODE PRE_CAR_TYPE_CODE,/*预售车型CODE*/
		            T.SMALL_CAR_TYPE_CN PRE_CAR_TYPE_CN /*预售车型名称*/
		             FROM T_VE_CAP_CARTYPE_PLAN P
		            INNER JOIN T_MDM_SMALL_CAR_TYPE  T
					ON P.THIRTEEN_PNAME=T.SMALL_CAR_TYPE_CODE
					AND P.CAR_BRAND_CODE=T.CAR_BRAND_CODE
					WHERE 1=1  ");
            // The brand filter is appended after "WHERE 1=1" only when a non-empty value is given;
            // otherwise every planned car type is returned.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "P.CAR_BRAND_CODE", 600));
            }
            dtResult = query.Query(dicParam, null);
            result.Add("DT_RESULT", dtResult);
            return result;
        }
        #endregion
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryProduceNotMarketNew(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> result = null;
            // `dicP` carries only the bound date parameters; the text-built filters below put
            // their values into the SQL directly, so they never appear here.
            IDictionary<string, object> dicP = new Dictionary<string, object>();

            result = new Dictionary<string, object>();
            System.Data.DataTable dtResult = null;

            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT 
								AA.INTENT_COUNT,
								AA.SMALL_CAR_TYPE_CODE INTENT_CAR_TYPE,--意向车型编码
								F.BIG_AREA_NAME,
								D.DLR_ID,--专营店ID
								D.DLR_SHORT_NAME,
								AA.INTENT_LEVEL --意向级别
								 FROM 
								(SELECT COUNT(1) AS INTENT_COUNT,
								CAR_TYPE.SMALL_CAR_TYPE_CODE,--意向车型编码
								B.DLR_ID,--专营店ID
								A.INTENT_LEVEL --意向级别
								FROM T_MDM_DLR_CUST_INTENT A 
								INNER JOIN T_MDM_DLR_CUST_INFO B
													 ON A.DLR_CUST_NO=B.DLR_CUST_NO
								INNER JOIN T_MDM_VE_CAR_CONFIG CAR_CFG
								       ON CAR_CFG.CAR_CONFIG_CODE=A.INTENT_CAR_TYPE /*意向车型配置编码*/
								INNER JOIN T_MDM_SMALL_CAR_TYPE CAR_TYPE
								      ON CAR_TYPE.SMALL_CAR_TYPE_ID=CAR_CFG.SMALL_CAR_TYPE_ID
                                INNER JOIN (SELECT DISTINCT THIRTEEN_PNAME, CAR_BRAND_CODE FROM T_VE_CAP_CARTYPE_PLAN) P ON P.THIRTEEN_PNAME=CAR_TYPE.SMALL_CAR_TYPE_CODE
                                        AND P.CAR_BRAND_CODE=CAR_TYPE.CAR_BRAND_CODE
                                WHERE 1=1 ");
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                // The comparison is strictly greater than midnight of the start day, so a record
                // created exactly at 00:00:00 on that day is excluded while later times on the
                // same day are included.
                query.Sql("START_DATE", " AND A.CREATED_DATE>TO_DATE(@START_DATE,'YYYY-MM-DD')", DbDataType.DbType_String);
                dicP.Add("START_DATE", dicParam["START_DATE"].ToString());
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // Adding 1 to the end date makes the range cover the whole end day: for an end
                // date D, anything before midnight starting day D+1 is kept, including 23:59 on D.
                query.Sql("END_DATE", " AND A.CREATED_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.DbType_String);
                dicP.Add("END_DATE", dicParam["END_DATE"].ToString());
            }
            if (dicParam.ContainsKey("INTENT_LEVEL") && !string.IsNullOrEmpty(dicParam["INTENT_LEVEL"].ToString()))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_LEVEL"].ToString(), "A.INTENT_LEVEL", 600));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "P.CAR_BRAND_CODE", 600));
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "B.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("INTENT_CAR_TYPE") && !string.IsNullOrEmpty(dicParam["INTENT_CAR_TYPE"].ToString()))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_CAR_TYPE"].ToString(), "A.INTENT_CAR_TYPE", 600));
            }
            // This closes the grouped subquery. The small-area table is left-joined, but the
            // following inner join on `E.BIG_AREA_ID` still drops any dealer whose area has no
            // matching big area.
            query.Sql(@" 	GROUP BY A.INTENT_LEVEL,CAR_TYPE.SMALL_CAR_TYPE_CODE,B.DLR_ID
									)  AA
									INNER JOIN T_MDM_ORG_DLR D ON D.DLR_ID=AA.DLR_ID
									LEFT JOIN T_MDM_ORG_SMALL_AREA E ON D.AREA_ID=E.SMALL_AREA_ID
									INNER JOIN T_MDM_ORG_BIG_AREA F ON E.BIG_AREA_ID=F.BIG_AREA_ID");

            // Unlike the init method, this query binds `dicP` rather than `dicParam` and runs
            // inside the caller's transaction.
            dtResult = query.Query(dicP, tran);
            result.Add("DT_RESULT", dtResult);

            return result;
        }

    }
}
