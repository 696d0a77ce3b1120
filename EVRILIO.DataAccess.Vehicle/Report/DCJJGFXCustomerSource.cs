/*
 * Serves the customer-source analysis screen of the vehicle decision reports.
 * InitFrmCJJGFXCustomerSource returns enabled brand codes and Chinese names.
 * QueryCJJGFXCustomerSource returns, per dealer and month, delivery counts by source, each with
 * its percentage of that month's total. Both methods wrap their DataTable under the key DT_RESULT
 * in a new dictionary. The second method builds its SQL in three appends: the aggregation text,
 * then the optional dealer and month filters, then the grouping and the dealer-name join, so
 * filters must stay between the first and last appends.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DCJJGFXCustomerSource
    {

        /// <summary>
        /// 车款决策分析——客户来源分析界面初始化查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmCJJGFXCustomerSource(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //输出
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            //获取品牌 SQL
            DataTable dt_array = null;
            SqlQueryParser query = new SqlQueryParser();
            // Only brands with IS_ENABLE = '1' are returned. dicParam is handed to Query, but this
            // SQL text has no placeholders.
            query.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dt_array = query.Query(dicParam);
            //输出DataTable
            dicResult.Add("DT_RESULT", dt_array);

            return dicResult;
        }

        /// <summary>
        /// 车款决策分析——客户来源分析
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCJJGFXCustomerSource(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //输出
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            //SQL过滤条件对象
            IDictionary<string, object> dicQueryParam = new Dictionary<string, object>();
            //输出对象
            DataTable dtbResult = null;
            //按经销商、月份统计客户来源
            SqlQueryParser query = new SqlQueryParser();
            // The query has three nested levels. The innermost sums KPI columns per dealer and per
            // six-character month prefix, and NVL turns nulls into 0 so one missing column does
            // not null a whole sum. The middle level adds the seven sums into MONTH_TOTAL, and the
            // outer level turns each sum into a percentage string. For example, DLR_COME 3 with
            // MONTH_TOTAL 12 gives 3/12*100 = 25, which 'fm99990.00' formats as '25.00'. A
            // MONTH_TOTAL of 0 takes the CASE branch and yields '0.00' rather than dividing by
            // zero.
            query.Sql(@"SELECT
                DLR.DLR_SHORT_NAME, 
                BB.*,
                TO_CHAR((CASE MONTH_TOTAL WHEN 0 THEN 0
                     ELSE DLR_COME/MONTH_TOTAL END)*100,'fm99990.00') DLR_COME_RATE,
                TO_CHAR((CASE MONTH_TOTAL WHEN 0 THEN 0
                     ELSE DLR_REMAIN/MONTH_TOTAL END)*100,'fm99990.00') DLR_REMAIN_RATE,
                TO_CHAR((CASE MONTH_TOTAL WHEN 0 THEN 0
                     ELSE DLR_DEVELOP/MONTH_TOTAL END)*100,'fm99990.00') DLR_DEVELOP_RATE,
                TO_CHAR((CASE MONTH_TOTAL WHEN 0 THEN 0
                     ELSE DIRECT_DELIVER/MONTH_TOTAL END)*100,'fm99990.00') DIRECT_DELIVER_RATE,
                TO_CHAR((CASE MONTH_TOTAL WHEN 0 THEN 0
                     ELSE NO_DIRECT_DELIVER/MONTH_TOTAL END)*100,'fm99990.00') NO_DIRECT_DELIVER_RATE,
                TO_CHAR((CASE MONTH_TOTAL WHEN 0 THEN 0
                     ELSE VIP_DELIVER/MONTH_TOTAL END)*100,'fm99990.00') VIP_DELIVER_RATE,
                TO_CHAR((CASE MONTH_TOTAL WHEN 0 THEN 0
                     ELSE DLR_REPLACE/MONTH_TOTAL END)*100,'fm99990.00') DLR_REPLACE_RATE
                FROM(
                SELECT 
                AA.*,
                (DLR_COME+DLR_REMAIN+DLR_DEVELOP+
                  DIRECT_DELIVER+NO_DIRECT_DELIVER+VIP_DELIVER+DLR_REPLACE) MONTH_TOTAL
                FROM (
                SELECT 
                KPIS.DLR_ID,
                SUBSTR(KPIS.CALCULATE_DATE,0,6) KPIS_MONTH ,
                SUM(NVL(KPIS.DLR_COME_ADD_DELIVER,0)+NVL(KPIS.DLR_COME_REMAIN_DELIVER,0)+
                                                NVL(KPIS.DLR_COME_ORDER_DELIVER,0)) DLR_COME,/*自然来店*/
                SUM(NVL(KPIS.DLR_RETAIN_ADD_DELIVER,0)+NVL(KPIS.DLR_RETAIN_REMAIN_DELIVER,0)+
                                                NVL(KPIS.DLR_RETAIN_ORDER_DELIVER,0)) DLR_REMAIN,/*保有*/
                SUM(NVL(KPIS.DLR_DEVELOP_ADD_DELIVER,0)+NVL(KPIS.DLR_DEVELOP_REMAIN_DELIVER,0)+
                                                NVL(KPIS.DLR_DEVELOP_ORDER_DELIVER,0)) DLR_DEVELOP,/*开拓*/
                SUM(NVL(KPIS.DIRECT_NET_DELIVER,0)) DIRECT_DELIVER,/*直营二网交车*/
                SUM(NVL(KPIS.NO_DIRECT_NET_DELIVER,0)) NO_DIRECT_DELIVER ,/*非直营二网交车*/
                SUM(NVL(KPIS.VIP_CUST_DELIVER,0)) VIP_DELIVER,/*大客户交车*/
                SUM(NVL(KPIS.DLR_UC_REPLACE,0)) DLR_REPLACE/*二手车置换*/
                FROM T_VE_BU_KPIS_REPORT KPIS
                WHERE 1=1    ");
            // ToString is called before the emptiness test, so a DLR_ID key that is present must
            // not hold null.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // The condition text that StringHelper.GetQueryConditionUseOr builds from the
                // value and column is appended directly after WHERE 1=1 in the innermost query.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "KPIS.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CALCULATE_DATE") && !string.IsNullOrEmpty(dicParam["CALCULATE_DATE"].ToString()))
            {
                // The month filter uses the same SUBSTR(KPIS.CALCULATE_DATE,0,6) expression as the
                // grouping. Oracle treats start position 0 as 1, so this is the first six
                // characters, and the supplied values must be in that form.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CALCULATE_DATE"].ToString(), "SUBSTR(KPIS.CALCULATE_DATE,0,6)", 600));
            }
            // This closes both subqueries, so it must be appended after every filter. The inner
            // join to T_MDM_ORG_DLR supplies DLR_SHORT_NAME and drops any aggregate row whose
            // DLR_ID has no dealer record.
            query.Sql(@"     GROUP BY SUBSTR(KPIS.CALCULATE_DATE,0,6),KPIS.DLR_ID
                ORDER BY KPIS.DLR_ID,SUBSTR(KPIS.CALCULATE_DATE,0,6)
                ) AA
                )BB 
                INNER JOIN T_MDM_ORG_DLR DLR
                      ON DLR.DLR_ID=BB.DLR_ID ");
            // dicQueryParam is never filled, so no parameters are bound; every filter value is
            // already part of the SQL text.
            dtbResult = query.Query(dicQueryParam, tran);
            dicResult.Add("DT_RESULT", dtbResult);
            //返回输出对象
            return dicResult;
        }
    }
}
