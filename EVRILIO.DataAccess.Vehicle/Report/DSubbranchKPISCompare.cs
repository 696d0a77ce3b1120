/*
 * Reads data for a report that compares KPI figures per dealer organisation and car series, using
 * SqlQueryParser to build and run SQL and returning each DataTable in a new dictionary under the
 * key "DT_RESULT". InitFrmSubbranchKPISCompare lists the enabled car brands.
 * QuerySubbranchKPISCompare adds up the KPI report rows by parent dealer and car series, appends
 * optional filters taken from the caller's dictionary, and works out showroom totals and two
 * used-car replacement rates. The class has no fields, so the two methods share no state and can
 * be called in either order.
 */
using System.Collections.Generic;
using EVRILIO.Tools; using System.Data;
using EVRILIO.DataAccess.Common;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 模块名：分公司各车系KPI对比
    /// 说明：系统管理员、集团管理员、区域管理员-报表管理-绩效考核-分公司各车系KPI对比
    /// 创建时间：20130521
    /// </summary>
    public class DSubbranchKPISCompare
     {
         /// <summary>
         /// 模块名：分公司各车系KPI对比
         /// 说明：系统管理员、集团管理员、区域管理员-报表管理-绩效考核-分公司各车系KPI对比
         /// 创建时间：20130521
         /// </summary>
        public IDictionary<string, object> InitFrmSubbranchKPISCompare(DbTransaction tran, IDictionary<string, object> dicParam)
        {
           // The caller reads the brand table from this dictionary under the key "DT_RESULT".
           IDictionary<string, object> dicResult = new Dictionary<string, object>();
           DataTable dtResult = null;
           SqlQueryParser sqlQuery = new SqlQueryParser();

           // Only brands with IS_ENABLE = '1' are returned, as code and Chinese name pairs; the
           // SQL applies no other filter and no ordering.
           sqlQuery.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");

           // dicParam is passed as the parameter set, but this SQL names no parameters. The query
           // runs with a null transaction, not inside any caller transaction.
           dtResult = sqlQuery.Query(dicParam, (DbTransaction)null);

           dicResult.Add("DT_RESULT", dtResult);
           return dicResult;
       }


         /// <summary>
         /// 模块名：分公司各车系KPI对比
         /// 说明：系统管理员、集团管理员、区域管理员-报表管理-绩效考核-分公司各车系KPI对比
         /// 创建时间：20130521
         /// </summary>
        public IDictionary<string, object> QuerySubbranchKPISCompare(IDictionary<string, object> dicParam)
        {
            // dicParamDB is never filled or passed on; the final query gets its own empty
            // dictionary.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> dicParamDB = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // The inner query joins each KPI row to its base series, its series, its dealer W, and
            // the view row Q for W's parent dealer. It groups by Q.DLR_ID, so child dealers roll
            // up under their parent, and inner joins drop any row that lacks a match. The outer
            // query adds the derived totals. The rate columns divide by the deal total, which sums
            // eight order and replacement columns; a zero total yields 0 rather than a division
            // error. Example: COMMON_REPLACE 3 out of a total of 12 gives 0.25 × 100, formatted as
            // "25.00".
            sqlQuery.Sql(@"SELECT DLR.DLR_SHORT_NAME,
                            C_SERIES.CAR_SERIES_CN,
                            AA.*,
                            (COME_REMAIN_INTENT+RETAIN_REMAIN_INTENT+DEVELOP_REMAIN_INTENT) REMAIN_TOTAL_INTENT,/*展厅合计-留存意向客户*/
                            (COME_REMAIN_ORDER+RETAIN_REMAIN_ORDER+DEVELOP_REMAIN_ORDER) REMAIN_TOTAL_ORDER,/*展厅合计-留存订单*/
                            (COME_NEW_INTENT+REMAIN_NEW_INTENT+DEVELOP_NEW_INTENT) TOTAL_NEW_INTENT,/*展厅合计-本月新增意向客户*/
                            (COME_ADD_ORDER+RETAIN_ADD_ORDER+DEVELOP_ADD_ORDER) TOTAL_ADD_ORDER,/*展厅合计-新增意向客户订单*/
                            (COME_NEW_REMAIN_ORDER+RETAIN_NEW_REMAIN_ORDER+DEVELOP_NEW_REMAIN_ORDER) TOTAL_REMAIN_ORDER,/*展厅合计-留存意向客户订单*/
                            (COME_ORDER + REMAIN_ORDER + DEVELOP_ORDER) TOTAL_ORDER,/*展厅合计-订单*/
                            (COME_DELIVER + REMAIN_DELIVER + DEVELOP_DELIVER) TOTAL_DELIVER,/*展厅合计-交车*/
                            (COME_DELIVER + REMAIN_DELIVER + DEVELOP_DELIVER + DIRECT_DELIVER + NO_DIRECT_DELIVER + VIP_DELIVER) ALL_DELIVER, /*交车合计*/
                            (COME_ORDER + REMAIN_ORDER + DEVELOP_ORDER + DIRECT_ORDER +
                                                NO_DIRECT_ORDER + VIP_ORDER + COMMON_REPLACE + DLR_REPLACE) TOTAL_DEAL, /*成交总数*/
                            TO_CHAR((CASE
                                    COME_ORDER + REMAIN_ORDER + DEVELOP_ORDER + DIRECT_ORDER +
                                     NO_DIRECT_ORDER + VIP_ORDER + COMMON_REPLACE + DLR_REPLACE
                                     WHEN 0 THEN
                                      0
                                     ELSE
                                      COMMON_REPLACE /
                                      (COME_ORDER + REMAIN_ORDER + DEVELOP_ORDER + DIRECT_ORDER +
                                      NO_DIRECT_ORDER + VIP_ORDER + COMMON_REPLACE +
                                      DLR_REPLACE)
                                   END) * 100,
                                   'fm99990.00') COMMON_REPLACE_RATE, /*二手车综合置换率*/
                            TO_CHAR((CASE
                                    COME_ORDER + REMAIN_ORDER + DEVELOP_ORDER + DIRECT_ORDER +
                                     NO_DIRECT_ORDER + VIP_ORDER + COMMON_REPLACE + DLR_REPLACE
                                     WHEN 0 THEN
                                      0
                                     ELSE
                                      DLR_REPLACE / (COME_ORDER + REMAIN_ORDER + DEVELOP_ORDER +
                                      DIRECT_ORDER + NO_DIRECT_ORDER + VIP_ORDER +
                                      COMMON_REPLACE + DLR_REPLACE)
                                   END) * 100,
                                   'fm99990.00') DLR_REPLACE_RATE /*二手车置换率*/
                            FROM (
                                 SELECT Q.DLR_ID,
                                       SERIES.CAR_SERIES_CODE,
                                       SUM(NVL(DLR_COME_RETAIN_INTENT, 0)) COME_REMAIN_INTENT, /*展厅来店留存意向客户*/
                                       SUM(NVL(DRL_COME_RETAIN_ORDER, 0)) COME_REMAIN_ORDER, /*展厅来店留存订单*/
                                       SUM(NVL(DLR_COME_INTENT_H, 0) + NVL(DLR_COME_INTENT_A, 0) +
                                           NVL(DLR_COME_INTENT_B, 0)) COME_NEW_INTENT, /*展厅来店新增意向客户*/
                                       SUM(NVL(DLR_COME_ADD_ORDER, 0)) COME_ADD_ORDER, /*展厅来店新增意向客户新增订单*/
                                       SUM(NVL(DLR_COME_REMAIN_ORDER, 0)) COME_NEW_REMAIN_ORDER, /*展厅来店留存意向客户新增订单*/
                                       SUM(NVL(DRL_COME_RETAIN_ORDER, 0) + NVL(DLR_COME_ADD_ORDER, 0) +
                                           NVL(DLR_COME_REMAIN_ORDER, 0)) COME_ORDER, /*自然来店订单*/
                                       SUM(NVL(DLR_COME_ORDER_DELIVER, 0) + NVL(DLR_COME_ADD_DELIVER, 0) +
                                           NVL(DLR_COME_REMAIN_DELIVER, 0)) COME_DELIVER, /*自然来店交车*/
                                       SUM(NVL(DLR_REMAIN_RETAIN_INTENT, 0)) RETAIN_REMAIN_INTENT, /*展厅保有留存意向客户*/
                                       SUM(NVL(DRL_REMAIN_RETAIN_ORDER, 0)) RETAIN_REMAIN_ORDER, /*展厅保有留存订单*/
                                       SUM(NVL(DLR_RETAIN_INTENT_H, 0) + NVL(DLR_RETAIN_INTENT_A, 0) +
                                           NVL(DLR_RETAIN_INTENT_B, 0)) REMAIN_NEW_INTENT, /*保有新增意向客户*/
                                       SUM(NVL(DLR_RETAIN_ADD_ORDER, 0)) RETAIN_ADD_ORDER, /*展厅保有新增意向客户新增订单*/
                                       SUM(NVL(DLR_RETAIN_REMAIN_ORDER, 0)) RETAIN_NEW_REMAIN_ORDER, /*展厅保有留存意向客户新增订单*/
                                       SUM(NVL(DRL_REMAIN_RETAIN_ORDER, 0) + NVL(DLR_RETAIN_ADD_ORDER, 0) +
                                           NVL(DLR_RETAIN_REMAIN_ORDER, 0)) REMAIN_ORDER, /*保有订单*/
                                       SUM(NVL(DLR_RETAIN_ORDER_DELIVER, 0) +
                                           NVL(DLR_RETAIN_ADD_DELIVER, 0) +
                                           NVL(DLR_RETAIN_REMAIN_DELIVER, 0)) REMAIN_DELIVER, /*保有交车*/
                                       SUM(NVL(DLR_DEVELOP_RETAIN_INTENT, 0)) DEVELOP_REMAIN_INTENT, /*展厅开拓留存意向客户*/
                                       SUM(NVL(DRL_DEVELOP_REMAIN_ORDER, 0)) DEVELOP_REMAIN_ORDER, /*展厅开拓留存订单*/
                                       SUM(NVL(DLR_DEVELOP_INTENT_H, 0) + NVL(DLR_DEVELOP_INTENT_A, 0) +
                                           NVL(DLR_DEVELOP_INTENT_B, 0)) DEVELOP_NEW_INTENT, /*开拓新增意向客户*/
                                       SUM(NVL(DLR_DEVELOP_ADD_ORDER, 0)) DEVELOP_ADD_ORDER, /*展厅开拓新增意向客户新增订单*/
                                       SUM(NVL(DLR_DEVELOP_REMAIN_ORDER, 0)) DEVELOP_NEW_REMAIN_ORDER, /*展厅开拓留存意向客户新增订单*/
                                       SUM(NVL(DRL_DEVELOP_REMAIN_ORDER, 0) + NVL(DLR_DEVELOP_ADD_ORDER, 0) +
                                           NVL(DLR_DEVELOP_REMAIN_ORDER, 0)) DEVELOP_ORDER, /*开拓订单*/
                                       SUM(NVL(DLR_DEVELOP_ORDER_DELIVER, 0) +
                                           NVL(DLR_DEVELOP_ADD_DELIVER, 0) +
                                           NVL(DLR_DEVELOP_REMAIN_DELIVER, 0)) DEVELOP_DELIVER, /*开拓交车*/
                                       SUM(NVL(DIRECT_NET_ORDER, 0)) DIRECT_ORDER, /*直营二网订单*/
                                       SUM(NVL(DIRECT_NET_DELIVER, 0)) DIRECT_DELIVER, /*直营二网交车*/
                                       SUM(NVL(NO_DIRECT_NET_ORDER, 0)) NO_DIRECT_ORDER, /*非直营二网订单*/
                                       SUM(NVL(NO_DIRECT_NET_DELIVER, 0)) NO_DIRECT_DELIVER, /*非直营二网交车*/
                                       SUM(NVL(VIP_CUST_ORDER, 0)) VIP_ORDER, /*大客户订单*/
                                       SUM(NVL(VIP_CUST_DELIVER, 0)) VIP_DELIVER, /*大客户交车*/
                                       SUM(NVL(DLR_COME_ORDER_DELIVER, 0) + NVL(DLR_COME_ADD_DELIVER, 0) +
                                           NVL(DLR_COME_REMAIN_DELIVER, 0)) COME_DEAL, /*来店成交数*/
                                       SUM(NVL(DLR_RETAIN_ORDER_DELIVER, 0) +
                                           NVL(DLR_RETAIN_ADD_DELIVER, 0) +
                                           NVL(DLR_RETAIN_REMAIN_DELIVER, 0)) REMAIN_DEAL, /*保有成交数*/
                                       SUM(NVL(DLR_DEVELOP_ORDER_DELIVER, 0) +
                                           NVL(DLR_DEVELOP_ADD_DELIVER, 0) +
                                           NVL(DLR_DEVELOP_REMAIN_DELIVER, 0)) DEVELOP_DEAL, /*开拓成交数*/
                                       SUM(NVL(UC_REPLACE, 0)) COMMON_REPLACE, /*二手车综合置换量*/
                                       SUM(NVL(DLR_UC_REPLACE, 0)) DLR_REPLACE, /*展厅二手车置换*/
                                       SUM(NVL(DLR_COME_ONE, 0) + NVL(DLR_COME_TWO, 0) +
                                           NVL(DLR_COME_THR, 0) + NVL(DLR_COME_FOR, 0) +
                                           NVL(DLR_COME_FIV, 0) + NVL(DLR_COME_SIX, 0) +
                                           NVL(DLR_RETAIN_ONE, 0) + NVL(DLR_RETAIN_TWO, 0) +
                                           NVL(DLR_RETAIN_THR, 0) + NVL(DLR_RETAIN_FOR, 0) +
                                           NVL(DLR_RETAIN_FIV, 0) + NVL(DLR_RETAIN_SIX, 0) +
                                           NVL(DLR_DEVELOP_ONE, 0) + NVL(DLR_DEVELOP_TWO, 0) +
                                           NVL(DLR_DEVELOP_THR, 0) + NVL(DLR_DEVELOP_FOR, 0) +
                                           NVL(DLR_DEVELOP_FIV, 0) + NVL(DLR_DEVELOP_SIX, 0)) DLR_AMOUNT /*来店批次*/
                                  FROM VE.T_VE_BU_KPIS_REPORT KPIS
                                 INNER JOIN MDM.T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
                                ON BASE_SERIES.BASE_SERIES_CODE = KPIS.BASE_CAR_SERIES_CODE
                                 INNER JOIN MDM.T_MDM_VE_CAR_SERIES SERIES /*车系*/
                                ON SERIES.CAR_SERIES_ID = BASE_SERIES.CAR_SERIES_ID
                                INNER JOIN MDM.T_MDM_ORG_DLR W ON KPIS.DLR_ID = W.DLR_ID
                                INNER JOIN CYVATRA.V_CYVATRA_DLR_ORG_VE Q ON W.PARENT_DLR_ID = Q.DLR_ID
                                 WHERE 1 = 1 ");

            // A key that is present but holds null makes ToString throw a NullReferenceException
            // before the emptiness check runs. The same holds for every filter below. Each filter
            // fragment is appended after WHERE 1 = 1 in the inner query.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // The comparison is exact and case-sensitive, so only the string "TRUE" picks the
                // parent-level filter; "true" or "1" falls through to the else branch.
                if(dicParam.ContainsKey("CONTAIN_SECOND") && dicParam["CONTAIN_SECOND"].ToString()=="TRUE")
                {
                    // With the parent-level filter, the given IDs are matched against the parent
                    // dealer Q. Every child dealer whose PARENT_DLR_ID is among them is then
                    // included.
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(),"Q.DLR_ID",600));
                }
                else
                {
                    // Otherwise the IDs are matched against the reporting dealer on each KPI row.
                    // Results are still grouped under that dealer's parent Q.DLR_ID.
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(),"KPIS.DLR_ID",600));
                }
            }

            if (dicParam.ContainsKey("CALCULATE_DATE") && !string.IsNullOrEmpty(dicParam["CALCULATE_DATE"].ToString()))
            {
                // In Oracle, SUBSTR from position 0 acts as position 1, so the condition compares
                // the first six characters of CALCULATE_DATE with the supplied value.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CALCULATE_DATE"].ToString(), "SUBSTR(CALCULATE_DATE,0,6)", 600));
            }


            if (dicParam.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"].ToString()))
            {
                // The filter uses the series code column SERIES.CAR_SERIES_CODE. The outer join to
                // C_SERIES uses that same code, so the Chinese series name comes from the matching
                // code.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_SERIES_CODE"].ToString(), "SERIES.CAR_SERIES_CODE", 600));
            }

             if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
             {
                 // The brand list is applied to the series first. The block below then also
                 // restricts the parent dealer view Q by brand.
                 sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"].ToString(), "SERIES.CAR_BRAND_CODE", 600));

                 // This is an exact string match, so the special case fires only when the list is
                 // the single value "4". A list such as "4,1" goes to the else branch and is
                 // applied to Q unchanged.
                 if (dicParam["CAR_BRAND_CODE_LIST"].ToString() == "4")
                 {
                     // For "4", series stay filtered on brand "4", but parent dealers are limited
                     // to those with brand '1'. The literal starts with AND, which works because
                     // the inner WHERE begins with 1 = 1.
                     sqlQuery.Sql(" AND Q.CAR_BRAND_CODE IN ('1') ");
                 }
                 else
                 {
                     // In any other case, the same brand list filters the parent dealers in Q that
                     // it filtered for the series.
                     sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"].ToString(), "Q.CAR_BRAND_CODE", 600));
                 }
             }

            // This closes the inner subquery, so every filter must be appended before this line; a
            // condition added later would land outside the subquery and the GROUP BY. The outer
            // join to T_MDM_ORG_DLR on AA.DLR_ID returns the parent dealer's short name, not the
            // child's.
            sqlQuery.Sql(@"   GROUP BY Q.DLR_ID,SERIES.CAR_SERIES_CODE
                ) AA
                INNER JOIN MDM.T_MDM_ORG_DLR DLR
                      ON DLR.DLR_ID=AA.DLR_ID
                INNER JOIN MDM.T_MDM_VE_CAR_SERIES C_SERIES /*车系*/
                     ON C_SERIES.CAR_SERIES_CODE = AA.CAR_SERIES_CODE");


            // An empty parameter dictionary is passed because every filter value is already part
            // of the SQL text. dicParam is not handed to Query. The query runs with a null
            // transaction.
            dtResult = sqlQuery.Query(new Dictionary<string, string>(), (DbTransaction)null);

            // The grouped table, one row per parent dealer and car series, is returned under
            // "DT_RESULT", the same key the brand-list method uses.
            dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
       }
    }
}
