/*
 * Produces a dealer fund balance report: cash, credit, frozen and usable amounts, the last balance
 * before this month, and this month's incoming and outgoing transaction totals per dealer and cash
 * type. QueryDlrAmountMoney gets everything in one statement, using correlated subqueries for each
 * row. QueryDlrAmountMoney2 selects the same columns with those three figures set to zero and
 * merges rows that share a dealer and cash type. It then fetches the figures in bulk with separate
 * queries and writes them into the merged rows by a "DLR_ID-CASH_TYPE" key. Both methods can
 * restrict dealers by user and by an explicit id list, and they page only when both paging keys
 * are present.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System;
using System.Linq;
using System.Data;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DDlrAmountMoneyReport
    {
        /// <summary>
        /// USER_ID, DLR_ID and DLR_ACCOUNT_CODE are each optional filters; dicData is also the
        /// parameter source passed to the query.
        /// </summary>
        public IDictionary<string, object> QueryDlrAmountMoney(IDictionary<string, string> dicData)
        {
            // CANUSED_AMOUT counts a null component as 0, so remain 1000, credit 500 and frozen
            // 200 give 1300. LASTMON_AMT reads history ordered newest first and takes the first
            // row for the same dealer and cash type dated before the first day of the current
            // month, which is the latest balance before this month. MONTH_REM_AMOUNT and
            // MONTH_PAY_AMOUNT sum this month's log amounts for two fixed sets of business types;
            // with no matching rows, SUM yields NULL.
            string strSql = @"SELECT 0 ROWNO,
                           F.CAR_BRAND_CODE,
                           F.DLR_ID,
                           V.DLR_SHORT_NAME,
                           F.CASH_TYPE,
                           F.CASH_NAME,
                           F.REMAIN_AMOUNT, /*现金金额*/
                           F.CREDIT_QUOTA, /*现金信用额度*/
                           F.FREEZE_BAIL, /*现金冻结金额*/
                           NVL(F.REMAIN_AMOUNT, 0) + NVL(F.CREDIT_QUOTA, 0) -
                           NVL(F.FREEZE_BAIL, 0) CANUSED_AMOUT, /*现金可用金额*/
                           V.AREA_NAME,
                           V.BIG_AREA_NAME,
                           V.SMALL_AREA_NAME,
                           V.PROVINCE_NAME,
                           V.CITY_NAME,
                           0 ADJUST_TOTAL /*上月余额调整现金金额*/,
                           0 ADJUST_REM_TOTAL, /*调整后上月底现金余额*/
                           (SELECT DLR_ACCOUNT_NAME
                              FROM T_VE_DB_DLR_ACCOUNT DA
                             WHERE DA.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
                               AND DA.MODEL_NAME = 'VE') DLR_ACCOUNT_NAME,
                           (SELECT NVL(FF.REMAIN_AMOUNT,0)
                              FROM (SELECT *
                                      FROM T_VE_DB_DLR_OTH_FUND_HIS
                                     ORDER BY LAST_UPDATED_DATE DESC) FF
                             WHERE FF.DLR_ID = F.DLR_ID
                               AND FF.CASH_TYPE = F.CASH_TYPE
                               AND FF.LAST_UPDATED_DATE < TRUNC(SYSDATE,'MONTH')
                               AND ROWNUM = 1) LASTMON_AMT /*上月底现金余额*/,
                           (SELECT SUM(TRAN_AMOUNT)
                              FROM T_VE_BU_DLR_ACCOUNT_R_LOG
                             WHERE DLR_ID = F.DLR_ID
                               AND PURCASH_TYPE_ID = F.CASH_TYPE
                               AND BUSINESS_TYPE IN ('AI', '10', 'EC')
                               AND BUSINESS_DATE >= TRUNC(SYSDATE,'MONTH')) MONTH_REM_AMOUNT /*本月汇款*/,
                           (SELECT SUM(TRAN_AMOUNT)
                              FROM T_VE_BU_DLR_ACCOUNT_R_LOG
                             WHERE DLR_ID = F.DLR_ID
                               AND PURCASH_TYPE_ID = F.CASH_TYPE
                               AND BUSINESS_TYPE IN ('OUT', 'OTHOUT', 'MXBACK')
                               AND BUSINESS_DATE >= TRUNC(SYSDATE,'MONTH')) MONTH_PAY_AMOUNT /*本月支出*/
                      FROM T_VE_DB_DLR_OTH_FUND F, V_CYVATRA_DLR_ORG_VE V
                     WHERE F.DLR_ID = V.DLR_ID AND V.COMP_TYPE='D'
                  ";
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(strSql);

            // Restricts rows to the dealers assigned to the user. If DLR_ID is also given, both
            // conditions are appended to the same WHERE clause.
            if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                IDictionary<string, string> dicCondtion = new Dictionary<string, string>();
                dicCondtion["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dealerIds = dCommonRule.QueryUserDealer(dicCondtion);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerIds, "F.DLR_ID", 600));
            }

            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "F.DLR_ID", 600));
            }

            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {

                // Quotes are stripped and each comma becomes quote-comma-quote, so an input of A,B
                // yields IN ('A','B').
                sql.Sql(string.Format(" AND F.CAR_BRAND_CODE in ('{0}')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            sql.Sql(@"ORDER BY 
                           V.AREA_NAME,
                           V.BIG_AREA_NAME,
                           V.SMALL_AREA_NAME,
                           V.PROVINCE_NAME,
                           V.CITY_NAME,
                           F.DLR_ID,
                           F.CAR_BRAND_CODE,
                           F.CASH_TYPE");
            IDictionary<string, object> dic;
            // Paging needs both PAGE_NO and PAGE_NUM; if either is missing, the full result is
            // returned under DT_RESULT.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                dic = sql.QueryPage(dicData);
            }
            else
            {
                dic = new Dictionary<string, object>();
                dic[StaticConstant.DT_RESULT] = sql.Query(dicData);
            }
            return dic;
        }

        /// <summary>
        /// Uses the same filters and output columns as QueryDlrAmountMoney, but the base query
        /// leaves LASTMON_AMT, MONTH_REM_AMOUNT and MONTH_PAY_AMOUNT at 0. These are filled
        /// afterwards from three bulk queries instead of per-row subqueries.
        /// </summary>
        public IDictionary<string, object> QueryDlrAmountMoney2(IDictionary<string, string> dicData)
        {
            string strSql = @"SELECT 0 ROWNO,
                           F.CAR_BRAND_CODE,
                           F.DLR_ID,
                           V.DLR_SHORT_NAME,
                           F.CASH_TYPE,
                           F.CASH_NAME,
                           F.REMAIN_AMOUNT, /*现金金额*/
                           F.CREDIT_QUOTA, /*现金信用额度*/
                           F.FREEZE_BAIL, /*现金冻结金额*/
                           NVL(F.REMAIN_AMOUNT, 0) + NVL(F.CREDIT_QUOTA, 0) -
                           NVL(F.FREEZE_BAIL, 0) CANUSED_AMOUT, /*现金可用金额*/
                           V.AREA_NAME,
                           V.BIG_AREA_NAME,
                           V.SMALL_AREA_NAME,
                           V.PROVINCE_NAME,
                           V.CITY_NAME,
                           0 ADJUST_TOTAL /*上月余额调整现金金额*/,
                           0 ADJUST_REM_TOTAL, /*调整后上月底现金余额*/
                           0 LASTMON_AMT /*上月底现金余额*/,
                           0 MONTH_REM_AMOUNT /*本月汇款*/,
                           0 MONTH_PAY_AMOUNT /*本月支出*/,
                           (SELECT DLR_ACCOUNT_NAME
                              FROM T_VE_DB_DLR_ACCOUNT DA
                             WHERE DA.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
                               AND DA.MODEL_NAME = 'VE') DLR_ACCOUNT_NAME
                      FROM T_VE_DB_DLR_OTH_FUND F, V_CYVATRA_DLR_ORG_VE V
                     WHERE F.DLR_ID = V.DLR_ID AND V.COMP_TYPE='D'
                  ";
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(strSql);

            if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                IDictionary<string, string> dicCondtion = new Dictionary<string, string>();
                dicCondtion["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dealerIds = dCommonRule.QueryUserDealer(dicCondtion);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerIds, "F.DLR_ID", 600));
            }

            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "F.DLR_ID", 600));
            }

            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {

                sql.Sql(string.Format(" AND F.CAR_BRAND_CODE in ('{0}')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",","','")));
            }
            sql.Sql(@"ORDER BY 
                           V.AREA_NAME,
                           V.BIG_AREA_NAME,
                           V.SMALL_AREA_NAME,
                           V.PROVINCE_NAME,
                           V.CITY_NAME,
                           F.DLR_ID,
                           F.CAR_BRAND_CODE,
                           F.CASH_TYPE");


            IDictionary<string, object> dic1;
            // When paging is used, the merging and lookups below see only the rows of the
            // requested page.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                dic1 = sql.QueryPage(dicData);
            }
            else
            {
                dic1 = new Dictionary<string, object>();
                dic1[StaticConstant.DT_RESULT] = sql.Query(dicData);
            }

            #region 处理数据
            string strCode;
            // dtNew starts as an empty copy of dt's columns and receives the merged rows, while dt
            // is reused for each follow-up query result.
            DataTable dt = dic1[StaticConstant.DT_RESULT] as DataTable;
            DataTable dtNew = dt.Clone();
            // dictDlr and dictCashType collect distinct ids, with single quotes doubled, so they
            // can be embedded as string literals in the IN lists below. dictDlrCashType maps each
            // dealer-cash type key to its row index in dtNew.
            Dictionary<string, int> dictDlr = new Dictionary<string, int>();
            Dictionary<string, int> dictCashType = new Dictionary<string, int>();
            Dictionary<string, int> dictDlrCashType = new Dictionary<string, int>();
            string strColumns = "REMAIN_AMOUNT|CREDIT_QUOTA|FREEZE_BAIL|CANUSED_AMOUT|ADJUST_TOTAL|ADJUST_REM_TOTAL|LASTMON_AMT|MONTH_REM_AMOUNT|MONTH_PAY_AMOUNT";
            foreach (DataRow dr in dt.Rows)
            {
                dictDlr[dr["DLR_ID"].ToString().Replace("'", "''")] = 0;
                dictCashType[dr["CASH_TYPE"].ToString().Replace("'", "''")] = 0;
                strCode = dr["DLR_ID"] + "-" + dr["CASH_TYPE"];
                // A repeated key adds each numeric column into the first row that had that key;
                // values that don't parse, such as DBNull, count as 0. For example, two rows for
                // dealer 5 and cash type 1 (key "5-1") with REMAIN_AMOUNT 100 and 50 leave one row
                // with 150.
                if (dictDlrCashType.ContainsKey(strCode))
                {
                    foreach (string colName in strColumns.Split('|'))
                    {
                        double doub, doub1;
                        Double.TryParse(dr[colName].ToString(), out doub);
                        Double.TryParse(dtNew.Rows[dictDlrCashType[strCode]][colName].ToString(), out doub1);
                        dtNew.Rows[dictDlrCashType[strCode]][colName] = doub + doub1;
                    }
                }
                else
                {
                    // The index is recorded before the row is added, so it equals the new row's
                    // position in dtNew.
                    dictDlrCashType.Add(strCode, dtNew.Rows.Count);
                    dtNew.Rows.Add(dr.ItemArray);
                }
            }
            // Sums this month's incoming transactions per dealer and cash type. The dealer IN list
            // is added only when there are fewer than 900 distinct dealers, which keeps it under
            // Oracle's 1000-item limit for a literal list. Otherwise all dealers are read, and the
            // extra keys are never looked up.
            strSql = string.Format(@"SELECT SUM(TRAN_AMOUNT) AS TRAN_AMOUNT, DLR_ID, PURCASH_TYPE_ID
                  FROM T_VE_BU_DLR_ACCOUNT_R_LOG
                 WHERE 1 = 1
                   AND BUSINESS_TYPE IN ('AI', '10', 'EC')
                   AND BUSINESS_DATE >= TRUNC(SYSDATE, 'MONTH')
                   AND PURCASH_TYPE_ID IN ('{0}')
                   {1}
                 GROUP BY DLR_ID, PURCASH_TYPE_ID", string.Join("','", dictCashType.Keys), dictDlr.Count < 900 ? "AND DLR_ID IN ('" + string.Join("','", dictDlr.Keys) + "')" : "");
            // Clear resets the parser so that the new statement isn't appended to the previous
            // SQL.
            sql.Clear();
            sql.Sql(strSql);
            dt = sql.Query(dicData);
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            foreach (DataRow dr in dt.Rows)
            {
                strCode = dr["DLR_ID"] + "-" + dr["PURCASH_TYPE_ID"];
                // Amounts are kept as strings and written into the merged DataRows at the end.
                dicResult[strCode] = dr["TRAN_AMOUNT"].ToString();
            }


            // Same shape as the previous query but for the outgoing business types; it feeds
            // MONTH_PAY_AMOUNT.
            strSql = string.Format(@"SELECT SUM(TRAN_AMOUNT) AS TRAN_AMOUNT, DLR_ID, PURCASH_TYPE_ID
                  FROM T_VE_BU_DLR_ACCOUNT_R_LOG
                 WHERE 1 = 1
                   AND BUSINESS_TYPE IN ('OUT', 'OTHOUT', 'MXBACK')
                   AND BUSINESS_DATE >= TRUNC(SYSDATE, 'MONTH')
                   AND PURCASH_TYPE_ID IN ('{0}')
                   {1}
                 GROUP BY DLR_ID, PURCASH_TYPE_ID", string.Join("','", dictCashType.Keys), dictDlr.Count < 900 ? "AND DLR_ID IN ('" + string.Join("','", dictDlr.Keys) + "')" : "");
            sql.Clear();
            sql.Sql(strSql);
            dt = sql.Query(dicData);
            IDictionary<string, string> dicResult1 = new Dictionary<string, string>();
            foreach (DataRow dr in dt.Rows)
            {
                strCode = dr["DLR_ID"] + "-" + dr["PURCASH_TYPE_ID"];
                dicResult1[strCode] = dr["TRAN_AMOUNT"].ToString();
            }


            // Reads fund history dated before the current month in windows of 5000 rows numbered
            // by OTH_FUND_HIS_ID. The dealer and cash type lists are concatenated in first, and
            // string.Format later fills the {0} and {1} window bounds.
            strSql = @"SELECT *
              FROM (SELECT ROW_NUMBER() OVER(ORDER BY A.OTH_FUND_HIS_ID) RN,
                           A.REMAIN_AMOUNT,
                           A.DLR_ID,
                           A.CASH_TYPE,
                           A.LAST_UPDATED_DATE
                      FROM T_VE_DB_DLR_OTH_FUND_HIS A
                     WHERE A.LAST_UPDATED_DATE < TRUNC(SYSDATE,'MONTH')" +
                 (dictDlr.Count < 900 ? " AND DLR_ID IN ('" + string.Join("','", dictDlr.Keys) + "')" : "") +
                 " AND A.CASH_TYPE IN ('" + string.Join("','", dictCashType.Keys) + "'))\r\n             WHERE RN BETWEEN {0} AND {1}";
            int start = 1;
            int end = 5000;
            Dictionary<string, DateTime> dictLocal = new Dictionary<string, DateTime>();
            Dictionary<string, string> dictLastFund = new Dictionary<string, string>();
            DateTime time;
            // Loops until a window comes back empty. For example, 12000 history rows take the
            // windows 1–5000, 5001–10000 and 10001–15000, and then an empty 15001–20000 query ends
            // the loop.
            do
            {
                sql.Clear();
                sql.Sql(string.Format(strSql, start, end));
                dt = sql.Query(dicData);
                foreach (DataRow dr in dt.Rows)
                {
                    // For each dealer-cash type key, keeps the REMAIN_AMOUNT of the row with the
                    // latest LAST_UPDATED_DATE across all windows. A later row with an equal time
                    // does not replace it, and rows whose date doesn't parse are skipped.
                    if (DateTime.TryParse(dr["LAST_UPDATED_DATE"].ToString(), out time))
                    {
                        strCode = dr["DLR_ID"] + "-" + dr["CASH_TYPE"];
                        if (dictLocal.ContainsKey(strCode))
                        {
                            if (time > dictLocal[strCode])
                            {
                                dictLocal[strCode] = time;
                                dictLastFund[strCode] = dr["REMAIN_AMOUNT"].ToString();
                            }
                        }
                        else
                        {
                            dictLocal[strCode] = time;
                            dictLastFund[strCode] = dr["REMAIN_AMOUNT"].ToString();
                        }
                    }
                }
                start += 5000;
                end += 5000;
            } while (dt != null && dt.Rows.Count > 0);
            // Only keys found in a lookup overwrite a column; the others keep the 0 from the base
            // query.
            foreach (DataRow dr in dtNew.Rows)
            {
                strCode = dr["DLR_ID"] + "-" + dr["CASH_TYPE"];
                if (dicResult.ContainsKey(strCode))
                    dr["MONTH_REM_AMOUNT"] = dicResult[strCode];
                if (dicResult1.ContainsKey(strCode))
                    dr["MONTH_PAY_AMOUNT"] = dicResult1[strCode];
                if (dictLastFund.ContainsKey(strCode))
                    dr["LASTMON_AMT"] = dictLastFund[strCode];
            }
            #endregion
            // DT_RESULT is replaced by the merged table; any other entries that QueryPage put in
            // dic1 are left unchanged.
            dic1[StaticConstant.DT_RESULT] = dtNew;
            return dic1;
        }

    }
}
