/*
 * Builds the dealer pending-payment daily report from purchase order lines in status '600', joined
 * to dealer car stock by VIN. One base query is filtered by dealer, brand, account and order cash
 * type, then copied into four date windows keyed on each line's effective date. Each copy is
 * grouped by dealer, account and cash type, and the four results are stacked with UNION ALL. The
 * stacked rows are joined to the dealer organisation view and given account and cash-type names,
 * and optional cash-type and balance conditions are registered on them before the single query
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 经销商待付款计划日报表
    /// </summary>
    public class DDlrPayPlan
    {
        /// <summary>
        /// 经销商待付款计划日报表查询
        /// </summary>
        /// <param name="dicData">参数集合</param>
        /// <returns>经销商待付款计划日报表集合</returns>
        public DataTable QueryDlrPayPlan(IDictionary<string, string> dicData)
        {
            // DAYS must be present, because the indexer throws otherwise; a non-numeric value
            // leaves days at 0. The value sets the look-ahead window and also fills the '后续{3}天'
            // label.
            int days;
            int.TryParse(dicData["DAYS"], out days); //天数

            // currentDay goes into the SQL only as a date-only literal, so each window boundary is
            // a midnight; TO_DATE(d)+1 is the midnight after day d.
            DateTime currentDay = DateTime.Now; //当前日期
            //SQL
            string fromSql = @"SELECT A.DLR_ID,
                                   B.DLR_ACCOUNT_ID,
                                   B.CAR_PRODUCT_PRICE AS CAR_PRICE,
                                   B.PUR_QTY,
                                   nvl(B.DEDUCT_CASH_TYPE_ID, B.MAKE_CASH_TYPE_ID) CASH_TYPE_ID,
                                   PACK_DLR_ACCOUNT.FUN_GET_CANUSED_TOTAL_AMT(B.DLR_ID,
                                                                              B.DLR_ACCOUNT_ID,
                                                                              'Y') CANUSED_TOTAL_AMT,
                                   TO_CHAR(C.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') OFFLINE_PER_DATE
                              FROM T_VE_BU_PUR_ORDER   A,
                                   T_VE_BU_PUR_ORDER_D B,
                                   T_MDM_DLR_CAR_STORE C
                             WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                               AND B.PUR_STATUS='600'
                               AND B.VIN = C.VIN
                               /*AND B.ASSIGN_TYPE IN ('1', '2')*/ ";

            // Each base row is one order line. CASH_TYPE_ID takes DEDUCT_CASH_TYPE_ID and falls
            // back to MAKE_CASH_TYPE_ID when that is null. CANUSED_TOTAL_AMT comes from
            // PACK_DLR_ACCOUNT.FUN_GET_CANUSED_TOTAL_AMT for the line's dealer and account.
            // OFFLINE_PER_DATE is LAST_PRE_INSTOCK_DATE as YYYY-MM-DD text.
            StringBuilder sb = new StringBuilder();
            sb.Append(fromSql);

            //处理经销商信息过滤
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // Single quotes are stripped and each comma becomes ',' inside the quotes, so
                // "D1,D2" gives AND A.DLR_ID IN ('D1','D2'). The brand, account and type filters
                // below follow the same pattern.
                sb.AppendFormat(" AND A.DLR_ID IN ('{0}')", dicData["DLR_ID"].Replace("'", "").Replace(",", "','"));
            }
            //没有选择经销商的按登陆人所在经销商过滤
            else if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                // Without an explicit dealer list, the dealers linked to USER_ID are looked up and
                // turned into a condition on A.DLR_ID by StringHelper.GetQueryConditionUseOr. With
                // neither key present, no dealer filter is added.
                IDictionary<string, string> dicUserDlr = new Dictionary<string, string>();
                dicUserDlr["USER_ID"] = dicData["USER_ID"];
                //获取用户的经销商Id
                DCommonRule daBaseData = new DCommonRule();
                string strDlrID = daBaseData.QueryUserDealer(dicUserDlr);
                sb.Append(StringHelper.GetQueryConditionUseOr(strDlrID, "A.DLR_ID"));
            }


            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sb.AppendFormat(" AND B.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','"));
            }

            if (dicData.ContainsKey("DLR_ACCOUNT_ID") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_ID"]))
            {
                sb.AppendFormat(" AND B.DLR_ACCOUNT_ID IN ('{0}')", dicData["DLR_ACCOUNT_ID"].Replace("'", "").Replace(",", "','"));
            }

            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"]))
            {
                // This filter tests MAKE_CASH_TYPE_ID only, not the deduct-first CASH_TYPE_ID that
                // the report groups by.
                sb.AppendFormat(" AND B.MAKE_CASH_TYPE_ID IN ('{0}')", dicData["PURCHASE_ORDER_TYPE_ID"].Replace("'", "").Replace(",", "','"));
            }


            //当天待付款
            StringBuilder sbCurrent = new StringBuilder();
            // Each window starts from a copy of the shared filters. The effective date is SYSDATE
            // when ASSIGN_TYPE is '0' and LAST_PRE_INSTOCK_DATE otherwise. The current-day window
            // keeps lines whose effective date falls before tomorrow's midnight, so earlier unpaid
            // dates are included too.
            sbCurrent.Append(sb.ToString());
            sbCurrent.AppendFormat(" AND DECODE(B.ASSIGN_TYPE ,'0',SYSDATE,C.LAST_PRE_INSTOCK_DATE)<TO_DATE('{0}', 'YYYY-MM-DD')+1", currentDay.ToString("yyyy-MM-dd"));

            //本月待付款
            StringBuilder sbCurMonth = new StringBuilder();
            sbCurMonth.Append(sb.ToString());
            // The month window compares YYYY-MM strings, so it keeps stock dates in the current
            // month or any earlier month. It uses LAST_PRE_INSTOCK_DATE directly, without the
            // ASSIGN_TYPE rule.
            sbCurMonth.AppendFormat(" AND TO_CHAR(C.LAST_PRE_INSTOCK_DATE,'YYYY-MM')<='{0}'", currentDay.ToString("yyyy-MM"));

            //后续n天待付款
            StringBuilder sbNoDays = new StringBuilder();
            sbNoDays.Append(sb.ToString());
            // Half-open range from tomorrow's midnight to the midnight after today plus days: with
            // days = 7 and today T, it covers T+1 through T+7. With days = 0 both bounds are equal
            // and no line qualifies.
            sbNoDays.AppendFormat(" AND DECODE(B.ASSIGN_TYPE ,'0',SYSDATE,C.LAST_PRE_INSTOCK_DATE)>=TO_DATE('{0}', 'YYYY-MM-DD')+1", currentDay.ToString("yyyy-MM-dd"));
            sbNoDays.AppendFormat(" AND DECODE(B.ASSIGN_TYPE ,'0',SYSDATE,C.LAST_PRE_INSTOCK_DATE)<TO_DATE('{0}', 'YYYY-MM-DD')+1", currentDay.AddDays(days).ToString("yyyy-MM-dd"));

            //指定日期内
            StringBuilder sbDayIn = new StringBuilder();
            sbDayIn.Append(sb.ToString());
            // Only an upper bound: this window takes everything up to and including today plus
            // days, so it also holds the current-day lines.
            sbDayIn.AppendFormat(" AND DECODE(B.ASSIGN_TYPE ,'0',SYSDATE,C.LAST_PRE_INSTOCK_DATE)<TO_DATE('{0}', 'YYYY-MM-DD')+1", currentDay.AddDays(days).ToString("yyyy-MM-dd"));
           

            SqlQueryParser sqlQuery = new SqlQueryParser();

            // Format arguments map as {0} current day, {1} current month, {2} the tomorrow-onward
            // window, {3} days and {4} the cumulative window. The block labelled '后续{3}天待付款' reads
            // {4}. The last block reads {2} and also groups by OFFLINE_PER_DATE, giving one row
            // per dealer, account, cash type and stock date. The first three blocks put their
            // label text in OFFLINE_PER_DATE. Every block sums CAR_PRICE and PUR_QTY and takes the
            // group's MAX of CANUSED_TOTAL_AMT. The join to V_CYVATRA_DLR_ORG_VE keeps only
            // dealers enabled there.
            sqlQuery.Sql(string.Format(@"
                SELECT 0 ROWNO ,V.BIG_AREA_NAME,
                       V.PROVINCE_NAME,
                       V.DLR_ID,
                       V.DLR_SHORT_NAME,
                       R.CANUSED_TOTAL_AMT,
                       R.OFFLINE_PER_DATE,
                       R.CAR_PRICE,
                       R.PUR_QTY,
                       R.DLR_ACCOUNT_ID,
                       R.CASH_TYPE_ID,
                       (SELECT DLR_ACCOUNT_NAME
                          FROM T_VE_DB_DLR_ACCOUNT DA
                         WHERE DA.DLR_ACCOUNT_CODE = R.DLR_ACCOUNT_ID
                           AND DA.MODEL_NAME = 'VE'
                           AND DA.IS_ENABLE = '1') DLR_ACCOUNT_NAME,
                       (SELECT PT.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE PT
                         WHERE PT.PURCASH_TYPE_ID = R.CASH_TYPE_ID) CASH_TYPE_CN

                  FROM (SELECT *
                          FROM (SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       '当天待付款' OFFLINE_PER_DATE,
                                       CASH_TYPE_ID,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({0})
                                 GROUP BY DLR_ID,
                                          DLR_ACCOUNT_ID,
                                          CASH_TYPE_ID
                                 ORDER BY OFFLINE_PER_DATE desc, DLR_ACCOUNT_ID desc,CASH_TYPE_ID desc)
                        UNION ALL 
                        SELECT *
                          FROM (SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       '本月待付款' OFFLINE_PER_DATE,
                                       CASH_TYPE_ID,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({1})
                                 GROUP BY DLR_ID,
                                          DLR_ACCOUNT_ID,
                                          CASH_TYPE_ID
                                 ORDER BY OFFLINE_PER_DATE desc, DLR_ACCOUNT_ID desc,CASH_TYPE_ID desc)
        
                        UNION ALL
                        SELECT *
                          FROM (SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       '后续{3}天待付款' OFFLINE_PER_DATE,
                                       CASH_TYPE_ID,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({4})
                                 GROUP BY DLR_ID,
                                          DLR_ACCOUNT_ID,
                                          CASH_TYPE_ID
                                 ORDER BY OFFLINE_PER_DATE desc, DLR_ACCOUNT_ID desc,CASH_TYPE_ID desc)
                        UNION ALL
                        SELECT *
                          FROM (SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       OFFLINE_PER_DATE,
                                       CASH_TYPE_ID,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({2})
                                 GROUP BY DLR_ID,
                                          DLR_ACCOUNT_ID,
                                          CASH_TYPE_ID,
                                          OFFLINE_PER_DATE
                                 ORDER BY OFFLINE_PER_DATE desc, DLR_ACCOUNT_ID desc,CASH_TYPE_ID desc)
        
                        ) R
                  JOIN V_CYVATRA_DLR_ORG_VE V
                    ON R.DLR_ID = V.DLR_ID AND V.IS_ENABLE = '1'", sbCurrent.ToString(), sbCurMonth.ToString(), sbNoDays.ToString(), days, sbDayIn.ToString()));
            
            //附加查询条件
            sqlQuery.Condition("CASH_TYPE_ID", " AND R.CASH_TYPE_ID = @CASH_TYPE_ID");
            // These balance conditions compare against the group's MAX of CANUSED_TOTAL_AMT,
            // because R holds the aggregated rows; the MIN and MAX keys give an inclusive range.
            sqlQuery.Condition("CANUSED_TOTAL_AMT", " AND R.CANUSED_TOTAL_AMT = @CANUSED_TOTAL_AMT");
            sqlQuery.Condition("CANUSED_TOTAL_AMT_MIN", " AND R.CANUSED_TOTAL_AMT >= @CANUSED_TOTAL_AMT_MIN");
            sqlQuery.Condition("CANUSED_TOTAL_AMT_MAX", " AND R.CANUSED_TOTAL_AMT <= @CANUSED_TOTAL_AMT_MAX");

            // dicData supplies the @ parameter values. The call passes no transaction, and the
            // table is returned as it comes back.
            DataTable dt = sqlQuery.Query(dicData);

            return dt;
        }
    }
}
