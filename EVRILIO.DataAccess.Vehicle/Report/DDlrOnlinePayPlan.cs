/*
 * Builds and runs a report of dealer purchase-order lines awaiting payment, grouped by dealer and
 * dealer account. QueryDlrOnlinePayPlan joins a base Oracle SELECT with optional filters taken
 * from the input dictionary, then makes two copies of it: one capped at the requested month and
 * one capped a few days past DATE_NOW. The three queries are combined with UNION ALL into per-date
 * rows plus two labelled summary rows per dealer account. The result is joined to dealer
 * organisation data and handed to SqlQueryParser, which adds available-amount conditions and
 * executes it. Input values are written straight into the SQL text, with single quotes doubled or
 * removed first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no state, so each call builds its query from scratch.
    /// </summary>
    public class DDlrOnlinePayPlan
    {
        /// <summary>
        /// Doubles single quotes so a value can sit inside a single-quoted SQL literal, for example
        /// O'Neil becomes O''Neil. A null value is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Every filter is optional and applies only when its key is present with a non-empty
        /// value. The DataTable comes from parser.Query.
        /// </summary>
        public DataTable QueryDlrOnlinePayPlan(IDictionary<string, string> dicData)
        {
            // OFFLINE_PER_DATE is the last pre-instock date, but any date before today is reported
            // as today. Overdue lines therefore fall into today's group rather than their own.
            string strSql = @"SELECT A.DLR_ID,
                                   B.DLR_ACCOUNT_ID,
                                   B.CAR_PRODUCT_PRICE AS CAR_PRICE,
                                   B.PUR_QTY,
                                   PACK_DLR_ACCOUNT.FUN_GET_CANUSED_TOTAL_AMT(B.DLR_ID,
                                                                              B.DLR_ACCOUNT_ID,
                                                                              'Y') CANUSED_TOTAL_AMT,
                                  CASE WHEN C.LAST_PRE_INSTOCK_DATE<TRUNC(SYSDATE) THEN TO_CHAR(SYSDATE,'YYYY-MM-DD') 
                                      ELSE TO_CHAR(C.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') end  OFFLINE_PER_DATE
                              FROM T_VE_BU_PUR_ORDER   A,
                                   T_VE_BU_PUR_ORDER_D B,
                                   T_MDM_DLR_CAR_STORE C
                             WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                               AND B.VIN = C.VIN
                               AND B.MAKE_CASH_TYPE_ID<>'8'
                               AND B.PUR_STATUS='600'
                               AND B.FI_STATUS IN ('10','20','30')                               
                            ";

            #region 条件
            // YEAR_MONTH must be 'YYYY-MM'. For month M this keeps dates before the first day of
            // month M+1.
            if (dicData.ContainsKey("YEAR_MONTH") && !string.IsNullOrEmpty(dicData["YEAR_MONTH"]))
            {
                strSql += " AND C.LAST_PRE_INSTOCK_DATE< ADD_MONTHS(TO_DATE('" + EscapeSql(dicData["YEAR_MONTH"]) + "','YYYY-MM'),1) ";
            }
            if (dicData.ContainsKey("ASSIGN_TYPE") && !string.IsNullOrEmpty(dicData["ASSIGN_TYPE"]))
            {
                //业务类型
                strSql += " AND B.ASSIGN_TYPE='" + EscapeSql(dicData["ASSIGN_TYPE"].Trim()) + "' ";
            }
            else
            {
                // With no ASSIGN_TYPE given, only types 0, 1 and 2 are included.
                strSql += " AND B.ASSIGN_TYPE IN ('0','1','2') ";
            }
            // strbQuery becomes the shared filtered inner query that both later copies start from.
            StringBuilder strbQuery = new StringBuilder();
            strbQuery.Append(strSql);

            
                
            // DLR_ID takes precedence over USER_ID. If neither is given, no dealer restriction is
            // added.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))

            {
                // AppendFormat with no arguments treats the returned condition as a format string,
                // so any brace in it would throw a FormatException.
                strbQuery.AppendFormat(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"].Replace("'", ""), "A.DLR_ID", 600), new object[0]);
            }
            else if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                // A separate dictionary carries only USER_ID into QueryUserDealer. The dealer
                // string it returns becomes a DLR_ID condition.
                IDictionary<string, string> dicData1 = new Dictionary<string, string>();
                dicData1["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                
                string dealerStr1 = dCommonRule.QueryUserDealer(dicData1);
                strbQuery.Append(StringHelper.GetQueryConditionUseOr(dealerStr1, "A.DLR_ID", 600));
                
                // Also requires an enabled VE brand mapping for this dealer and account whose
                // brand area is assigned to the user.
                strbQuery.AppendFormat(@"   AND EXISTS (SELECT US.AREA_ID
              FROM T_VE_DB_ZONE_USER_SET US,
                   V_CYVATRA_VE_AREA_BRAND   AB,
                   T_VE_DB_PURCASH_BRAND PB
             WHERE US.AREA_ID = AB.AREA_ID
               AND PB.CAR_BRAND_CODE = AB.CAR_BRAND_CODE
               AND PB.DLR_ID = A.DLR_ID
               AND PB.USED_CAR_BRAND_CODE = B.DLR_ACCOUNT_ID
               AND PB.IS_ENABLE = '1'
               AND PB.MODEL_NAME = 'VE'
               AND US.USER_ID = '{0}')", EscapeSql(dicData["USER_ID"]));
            }
            // A comma list becomes an IN list: "A,B" turns into IN ('A','B'). Quotes are removed
            // before the split.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                //品牌
                strbQuery.AppendFormat(" AND B.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','"));
            }
            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"]))
            {
                // Same comma-to-IN conversion, matched against MAKE_CASH_TYPE_ID.
                strbQuery.AppendFormat(" AND B.MAKE_CASH_TYPE_ID IN ('{0}')", dicData["PURCHASE_ORDER_TYPE_ID"].Replace("'", "").Replace(",", "','"));
            }
            if (dicData.ContainsKey("OFFLINE_PER_DATE_MIN") && !string.IsNullOrEmpty(dicData["OFFLINE_PER_DATE_MIN"]))
            {
                // Both bounds are inclusive and expect 'YYYY-MM-DD'. Any other format fails in
                // TO_DATE when the query runs.
                strbQuery.AppendFormat(" AND C.LAST_PRE_INSTOCK_DATE >= TO_DATE('{0}','YYYY-MM-DD')", EscapeSql(dicData["OFFLINE_PER_DATE_MIN"]));
            }
            if (dicData.ContainsKey("OFFLINE_PER_DATE_MAX") && !string.IsNullOrEmpty(dicData["OFFLINE_PER_DATE_MAX"]))
            {
                strbQuery.AppendFormat(" AND C.LAST_PRE_INSTOCK_DATE <= TO_DATE('{0}','YYYY-MM-DD')", EscapeSql(dicData["OFFLINE_PER_DATE_MAX"]));
            }
            if (dicData.ContainsKey("PUR_STATUS") && !string.IsNullOrEmpty(dicData["PUR_STATUS"]))
            {
                // This adds a second equality on top of the fixed PUR_STATUS='600', so any value
                // other than 600 returns no rows.
                strbQuery.AppendFormat(" AND B.PUR_STATUS = '{0}'", EscapeSql(dicData["PUR_STATUS"]));
            }
            #endregion
            //本月待付款sql
            StringBuilder strbCurrentMonth = new StringBuilder();
            // This copy feeds both the per-date detail branch and the month summary branch of the
            // outer query.
            strbCurrentMonth.Append(strbQuery.ToString());
            if (dicData.ContainsKey("YEAR_MONTH") && !string.IsNullOrEmpty(dicData["YEAR_MONTH"]))
            {
                // This is a string comparison. It orders correctly only because 'YYYY-MM' is
                // zero-padded.
                strbCurrentMonth.AppendFormat(" AND TO_CHAR(C.LAST_PRE_INSTOCK_DATE,'YYYY-MM')<='{0}'", EscapeSql(dicData["YEAR_MONTH"]));
            }
            //后续7天待付款sql
            StringBuilder strb7Day = new StringBuilder();
            // This copy feeds only the seven-day summary branch. Without DATE_NOW it carries no
            // extra date cap.
            strb7Day.Append(strbQuery.ToString());
            if (dicData.ContainsKey("DATE_NOW") && !string.IsNullOrEmpty(dicData["DATE_NOW"]))
            {
                int addDay = 7;
                DateTime dateNow = Convert.ToDateTime(dicData["DATE_NOW"]);
                DateTime dateAfter = dateNow.AddDays(7);
                // dayDif is 7 only when adding seven days stays within the same month. Otherwise
                // the cutoff is clipped to the month's last day. Example: on day 27 of a 30-day
                // month, dateAfter is day 4, dayDif is -23, and addDay = 7 - 4 = 3, giving day 30.
                int dayDif = dateAfter.Day - dateNow.Day;
                if (dayDif != 7)
                {
                    addDay = 7 - dateAfter.Day;
                }
                // Adding a number to an Oracle DATE adds days, and the bound is inclusive.
                // DATE_NOW must parse both with Convert.ToDateTime under the current culture and
                // with TO_DATE as 'YYYY-MM-DD'.
                strb7Day.AppendFormat(" AND C.LAST_PRE_INSTOCK_DATE <= TO_DATE('{0}', 'YYYY-MM-DD') + {1}", EscapeSql(dicData["DATE_NOW"]), addDay);
            }

            SqlQueryParser parser = new SqlQueryParser();
            // {0} appears twice: grouped by date for detail rows, and grouped per account with a
            // fixed label in the date column. {1} is the seven-day total. Sums add price and
            // quantity, and MAX keeps one available amount per group. The inner join drops dealers
            // that are missing or disabled in the organisation view.
            parser.Sql(
                string.Format(
                @"SELECT 0 AS ROWNO, V.BIG_AREA_NAME,
                               V.PROVINCE_NAME,
                               V.DLR_ID,
                               V.DLR_SHORT_NAME,
                               R.CANUSED_TOTAL_AMT,
                               R.OFFLINE_PER_DATE,
                               R.CAR_PRICE,
                               R.PUR_QTY,
                               R.DLR_ACCOUNT_ID,
                               (SELECT DLR_ACCOUNT_NAME
                                  FROM T_VE_DB_DLR_ACCOUNT DA
                                 WHERE DA.DLR_ACCOUNT_CODE = R.DLR_ACCOUNT_ID
                                   AND DA.MODEL_NAME = 'VE'
                                   AND DA.IS_ENABLE = '1') DLR_ACCOUNT_NAME
                          FROM (
                               SELECT * FROM (
                                SELECT DLR_ID,
                                        DLR_ACCOUNT_ID,
                                        OFFLINE_PER_DATE,
                                        SUM(CAR_PRICE) CAR_PRICE,
                                        SUM(PUR_QTY) PUR_QTY,
                                        MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({0})
                                 GROUP BY DLR_ID, DLR_ACCOUNT_ID, OFFLINE_PER_DATE
                                 ORDER BY OFFLINE_PER_DATE desc,DLR_ACCOUNT_ID   desc   
                                )
                                UNION ALL
                               SELECT * FROM (
                                SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       '本月待付款' OFFLINE_PER_DATE,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({0})
                                 GROUP BY DLR_ID, DLR_ACCOUNT_ID
                                 ORDER BY OFFLINE_PER_DATE desc,DLR_ACCOUNT_ID  desc    
                                )

                                UNION ALL
                               SELECT * FROM (
                                SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       '后续7天待付款' OFFLINE_PER_DATE,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({1})
                                 GROUP BY DLR_ID, DLR_ACCOUNT_ID
                                 ORDER BY OFFLINE_PER_DATE desc,DLR_ACCOUNT_ID   desc   
                                )
                           ) R
                          JOIN V_CYVATRA_DLR_ORG_VE V
                            ON R.DLR_ID = V.DLR_ID AND V.IS_ENABLE='1'", strbCurrentMonth.ToString(), strb7Day.ToString()));

            // These conditions reference the outer alias R, so they filter the grouped rows rather
            // than individual order lines. They are typed as Double.
            parser.Condition("CANUSED_TOTAL_AMT", " AND R.CANUSED_TOTAL_AMT = @CANUSED_TOTAL_AMT", DbDataType.Double);
            parser.Condition("CANUSED_TOTAL_AMT_MIN", " AND R.CANUSED_TOTAL_AMT >= @CANUSED_TOTAL_AMT_MIN", DbDataType.Double);
            parser.Condition("CANUSED_TOTAL_AMT_MAX", " AND R.CANUSED_TOTAL_AMT <= @CANUSED_TOTAL_AMT_MAX", DbDataType.Double);

            // The whole input dictionary is passed so the parser can find the amount keys.
            return parser.Query(dicData, null);
        }
    }
}
