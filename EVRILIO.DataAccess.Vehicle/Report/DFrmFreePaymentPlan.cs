/*
 * Builds Oracle report queries over purchase orders and purchase-cash settings by joining SQL text
 * together and handing it to SqlQueryParser to run. QueryFrmFreePaymentPlan builds one filtered
 * detail query and copies it into a current-month variant and a next-N-days variant. It then
 * unions per-day rows and total rows for each dealer account and cash type, and joins them to
 * dealer organisation data. InitPurCashBrand lists enabled brand and purchase-cash type pairs that
 * have an enabled brand setting, with optional brand and type filters. Each method builds its own
 * SqlQueryParser, so calls share no state.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DFrmFreePaymentPlan
    {
        #region 冻结还款计划

        /// <summary>
        /// 冻结还款计划
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryFrmFreePaymentPlan(IDictionary<string, string> dicData)
        {
            int days;
            // DAYS must be present in dicData or the indexer throws. A value that fails to parse,
            // such as "abc", leaves days at 0, and the next-days window is then empty because its
            // lower and upper bounds are both tomorrow.
            int.TryParse(dicData["DAYS"], out days);
            // Read once, so the month filter, the window start and the window end all use the same
            // instant, even if the call runs across midnight.
            DateTime now = DateTime.Now;

            // Detail rows are one per order line, joined to its car-store record by VIN. A line is
            // kept only when its deduct cash type, or its make cash type when the deduct one is
            // null, equals '8' and it is unpaid; a null IS_PAY counts as 0. CANUSED_TOTAL_AMT is
            // computed from the line's dealer and account, so every line of one dealer account
            // carries the same arguments.
            string conditionSql = @"SELECT A.DLR_ID,
                                   B.DLR_ACCOUNT_ID,
                                   B.CAR_PRICE,
                                   B.PUR_QTY,
                                   nvl(B.DEDUCT_CASH_TYPE_ID, B.MAKE_CASH_TYPE_ID) CASH_TYPE_ID,
                                   PACK_DLR_ACCOUNT.FUN_GET_CANUSED_TOTAL_AMT(B.DLR_ID,
                                                                              B.DLR_ACCOUNT_ID,
                                                                              'Y') CANUSED_TOTAL_AMT,
                                   TO_CHAR(C.OFFLINE_PER_DATE, 'YYYY-MM-DD') OFFLINE_PER_DATE
                              FROM T_VE_BU_PUR_ORDER   A,
                                   T_VE_BU_PUR_ORDER_D B,
                                   T_MDM_DLR_CAR_STORE C
                             WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                               AND B.VIN = C.VIN
                               AND (nvl(B.DEDUCT_CASH_TYPE_ID, B.MAKE_CASH_TYPE_ID)='8' AND NVL(IS_PAY,0)='0')
                            ";
                        
            // whereSql holds the detail query plus the optional filters. It is copied into two
            // builders below, so both time windows share exactly the same filters.
            StringBuilder whereSql = new StringBuilder();
            whereSql.Append(conditionSql);
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // 经销商ID
                whereSql.AppendFormat(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Quotes are stripped and each comma becomes ',' so a list such as X1,X2 turns
                // into IN ('X1','X2'), and a single value gives IN ('X1'). Spaces are kept, so
                // "X1, X2" looks for ' X2' with its leading space.
                whereSql.AppendFormat(" AND B.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','"));
            }

            if (dicData.ContainsKey("DLR_ACCOUNT_ID") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_ID"]))
            {
                whereSql.AppendFormat(" AND B.DLR_ACCOUNT_ID IN ('{0}')", dicData["DLR_ACCOUNT_ID"].Replace("'", "").Replace(",", "','"));
            }

            // Uses the same comma-list pattern as the brand and account filters, here on the order
            // header in A.
            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"]))
            {
                whereSql.AppendFormat(" AND A.PURCHASE_ORDER_TYPE_ID IN ('{0}')", dicData["PURCHASE_ORDER_TYPE_ID"].Replace("'", "").Replace(",", "','"));
            }

            // last keeps detail rows whose OFFLINE_PER_DATE has the current year and month,
            // compared as YYYY-MM text, so days both before and after today are included.
            StringBuilder last = new StringBuilder();
            last.Append(whereSql.ToString());
            last.AppendFormat(" AND TO_CHAR(C.OFFLINE_PER_DATE,'YYYY-MM')='{0}'", now.ToString("yyyy-MM"));

            // next keeps rows dated from tomorrow through today+days. Adding 1 to both TO_DATE
            // bounds starts the window at tomorrow's midnight and ends it just before the midnight
            // after the last day. With today the 10th and days 7, it covers the 11th to the 17th
            // inclusive.
            StringBuilder next = new StringBuilder();
            next.Append(whereSql.ToString());
            next.AppendFormat(" AND C.OFFLINE_PER_DATE >= TO_DATE('{0}', 'YYYY-MM-DD')+1", now.ToString("yyyy-MM-dd"));
            next.AppendFormat(" AND C.OFFLINE_PER_DATE < TO_DATE('{0}', 'YYYY-MM-DD')+1",now.AddDays(days).ToString("yyyy-MM-dd"));



            // {0} is the current-month query, {1} the next-days query and {2} the day count used
            // in a label. The union stacks three groups: per-day rows from the next-days window, a
            // current-month total per dealer, account and cash type under a fixed label, and a
            // next-days total under a label containing days. Prices and quantities are summed,
            // while MAX keeps the single repeated available amount. UNION also removes identical
            // rows, and a dealer not enabled in V drops out.
            SqlQueryParser helper = new SqlQueryParser();
            helper.Sql(string.Format(@"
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
                                       OFFLINE_PER_DATE,
                                       CASH_TYPE_ID,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({1})
                                 GROUP BY DLR_ID,
                                          DLR_ACCOUNT_ID,
                                          CASH_TYPE_ID,
                                          OFFLINE_PER_DATE
                                 ORDER BY OFFLINE_PER_DATE desc, DLR_ACCOUNT_ID desc,CASH_TYPE_ID desc)
        
                        UNION 
                        SELECT *
                          FROM (SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       '本月待付款' OFFLINE_PER_DATE,
                                       CASH_TYPE_ID,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({0})
                                 GROUP BY DLR_ID,
                                          DLR_ACCOUNT_ID,
                                          CASH_TYPE_ID
                                 ORDER BY OFFLINE_PER_DATE desc, DLR_ACCOUNT_ID desc,CASH_TYPE_ID desc)
        
                        UNION 
                        SELECT *
                          FROM (SELECT DLR_ID,
                                       DLR_ACCOUNT_ID,
                                       '后续{2}天待付款' OFFLINE_PER_DATE,
                                       CASH_TYPE_ID,
                                       SUM(CAR_PRICE) CAR_PRICE,
                                       SUM(PUR_QTY) PUR_QTY,
                                       MAX(CANUSED_TOTAL_AMT) CANUSED_TOTAL_AMT
                                  FROM ({1})
                                 GROUP BY DLR_ID,
                                          DLR_ACCOUNT_ID,
                                          CASH_TYPE_ID
                                 ORDER BY OFFLINE_PER_DATE desc, DLR_ACCOUNT_ID desc,CASH_TYPE_ID desc)
        
                        ) R
                  JOIN V_CYVATRA_DLR_ORG_VE V
                    ON R.DLR_ID = V.DLR_ID AND V.IS_ENABLE = '1'",last.ToString(),next.ToString(),days));

            // No WHERE follows the JOIN, so these fragments extend its ON clause, and because the
            // join is inner they filter the R rows. The MIN and MAX fragments give an inclusive
            // range on the available amount, and their values come from the dictionary passed to
            // Query.
            helper.Condition("CASH_TYPE_ID", " AND R.CASH_TYPE_ID = @CASH_TYPE_ID");
            helper.Condition("CANUSED_TOTAL_AMT", " AND R.CANUSED_TOTAL_AMT = @CANUSED_TOTAL_AMT");
            helper.Condition("CANUSED_TOTAL_AMT_MIN", " AND R.CANUSED_TOTAL_AMT >= @CANUSED_TOTAL_AMT_MIN");
            helper.Condition("CANUSED_TOTAL_AMT_MAX", " AND R.CANUSED_TOTAL_AMT <= @CANUSED_TOTAL_AMT_MAX");

            // dicData supplies both the filter choices read above and the values for the @
            // placeholders.
            DataTable dt = helper.Query(dicData);
            return dt;
        }



        #endregion


        #region 初始化品牌下可用采购资金类型

       
        /// <summary>
        /// 初始化品牌下可用采购资金类型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable InitPurCashBrand(IDictionary<string, string> dicParam)
        {
            // A pairs every enabled brand with every enabled purchase-cash type, since the two
            // tables are listed with no join condition; 3 brands and 4 types give 12 pairs. The
            // left join attaches each pair's brand setting. However, the WHERE test on
            // PTB.IS_ENABLE drops pairs with no setting row, whose PTB columns are null, so
            // IS_ENABLE_NAME only ever shows the enabled label.
            SqlQueryParser helper = new SqlQueryParser();
            helper.Sql(@"SELECT A.CAR_BRAND_CODE, /*品牌编码*/
                               A.CAR_BRAND_CN, /*品牌名称*/
                               A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                               A.PURCASH_TYPE_NAME, /*采购资金类型*/
                               PTB.PURCASH_TYPE_BRAND_ID, /*采购资金类型品牌设置ID*/
                               PTB.BAIL_TYPE, /*保证金判断*/
                               PTB.BUY_FLAG, /*采购单号标记*/
                               PTB.MESSAGE_SEND, /*分配到车后是否给物流发消息*/
                               PTB.CANCEL_DAY, /*自动配车解除天数*/
                               PTB.CAROUT_PRIORTIY, /*资金类型顺序*/
                               PTB.FREEZE_AMOUNT_TYPE, /*冻结款类型  1 表示冻结全款0 表示冻结指定款*/
                               PTB.IS_ENABLE, /*是否可用*/
                               DECODE(PTB.IS_ENABLE, '1', '启用', '0', '停用', '') IS_ENABLE_NAME, /*是否可用名*/
                               PTB.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM (SELECT CB.CAR_BRAND_CODE,
                                       CB.CAR_BRAND_CN,
                                       PT.PURCASH_TYPE_ID,
                                       PT.PURCASH_TYPE_NAME
                                  FROM T_MDM_CAR_BRAND CB, T_VE_DB_PURCASH_TYPE PT
                                 WHERE CB.IS_ENABLE = '1'
                                   AND PT.IS_ENABLE = '1') A
                          LEFT JOIN T_VE_DB_PURCASH_TYPE_BRAND PTB ON A.CAR_BRAND_CODE =
                                                                      PTB.CAR_BRAND_CODE
                                                                  AND A.PURCASH_TYPE_ID =
                                                                      PTB.PURCASH_TYPE_ID
                         WHERE 1 = 1 AND PTB.IS_ENABLE='1' 
                        ");

            // The fragment names @CAR_BRAND_CODE, whose value comes from dicParam when Query runs.
            helper.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("PURCASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                // Spaces are removed as well as quotes, so "1, 2" becomes IN ('1','2' ).
                helper.Sql("  AND A.PURCASH_TYPE_ID IN ('" + dicParam["PURCASH_TYPE_ID"].Replace("'", "").Replace(" ", "").Replace(",", "','") + "' )");
            }

            //品牌代码列表
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // This joins the CAR_BRAND_CODE filter with AND, so when both are given a brand
                // must pass both.
                helper.Sql(" AND A.CAR_BRAND_CODE IN ('" + dicParam["CAR_BRAND_CODE_LIST"].Replace("'", "").Replace(" ", "").Replace(",", "','") + "' )");
            }
            // ORDER BY has to come after every filter fragment, so any new condition belongs above
            // this line.
            helper.Sql(" ORDER BY A.CAR_BRAND_CODE, A.PURCASH_TYPE_ID ");




            return helper.Query(dicParam);
        }

        #endregion
    }
}
