/*
 * Builds daily count queries for one month of dealer trend data: customer intents at levels H, A
 * and B (split by level or not), sale orders, cancelled sale orders, purchase orders, deliveries
 * and deleted deliveries. Each query method picks one of two shapes. With a non-empty
 * CAR_BRAND_CODE, rows are grouped per day and brand and carry the brand column. Otherwise they
 * are grouped per day only and may be limited by a comma-separated CAR_BRAND_CODE_LIST, which
 * ToQuotedInList turns into a quoted IN list. Each query method returns the builder's DataTable,
 * and GetSelectMonthDayAndWeek separately gives the number of days in a year-month.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EVRILIO.Tools;
using System.Data.Common;
using System.Globalization;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DKPITrend
    {
        /// <summary>
        /// 获取来电意向等级 数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryComeTntentLevelData(IDictionary<string, string> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            // A single brand selects the per-brand shape. Its brand column is also in GROUP BY, so
            // each row is one intent level, one day and one brand.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // SUM(1) counts joined intent rows, and only enabled intents at level H, A or B
                // count. Because all joins are inner, an intent is counted only when its customer,
                // that customer's dealer and its small car type all have matching rows.
                sqlQuery.Sql(@"SELECT T.INTENT_LEVEL,
                               SUM(1) NUM,
                               TO_CHAR(T.CREATED_DATE, 'YYYYMMDD') CALCULATE_DATE,
                               BS.CAR_BRAND_CODE
                          FROM T_MDM_DLR_CUST_INTENT T
                         INNER JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO = T.DLR_CUST_NO
                         INNER JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_CODE = C.DLR_CODE
                         INNER JOIN V_VE_BASE_SMALLCARTYPE BS ON T.INTENT_CAR_TYPE =
                                                                 BS.SMALL_CAR_TYPE_CODE
                         WHERE T.IS_ENABLE = '1'
                           AND T.INTENT_LEVEL IN ('H', 'A', 'B')
                        ");
                sqlQuery.Sql("CAR_BRAND_CODE", "   AND BS.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                // CALCULATE_DATE is compared with the creation date as YYYYMM, so it must be a
                // six-digit year and month. Rows are still bucketed per day as YYYYMMDD.
                sqlQuery.Sql("CALCULATE_DATE", "   AND TO_CHAR(T.CREATED_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@" GROUP BY T.INTENT_LEVEL,
                                  TO_CHAR(T.CREATED_DATE, 'YYYYMMDD'),
                                  BS.CAR_BRAND_CODE
                         ORDER BY TO_CHAR(T.CREATED_DATE, 'YYYYMMDD')
                        ");

            }
            else
            {
                sqlQuery.Sql(@"SELECT T.INTENT_LEVEL,
                               SUM(1) NUM,
                               TO_CHAR(T.CREATED_DATE, 'YYYYMMDD') CALCULATE_DATE
                          FROM T_MDM_DLR_CUST_INTENT T
                         INNER JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO = T.DLR_CUST_NO
                         INNER JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_CODE = C.DLR_CODE
                         INNER JOIN V_VE_BASE_SMALLCARTYPE BS ON T.INTENT_CAR_TYPE =
                                                                 BS.SMALL_CAR_TYPE_CODE
                         WHERE T.IS_ENABLE = '1'
                           AND T.INTENT_LEVEL IN ('H', 'A', 'B')
                        ");

                // Reached only when no single brand is given. A missing or empty list adds no
                // brand filter at all.
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    // The list is inserted as literal text, not as a bound parameter.
                    sqlQuery.Sql("   AND BS.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
                }
                sqlQuery.Sql("CAR_BRAND_CODE", "   AND BS.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "   AND TO_CHAR(T.CREATED_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@" GROUP BY T.INTENT_LEVEL,
                                  TO_CHAR(T.CREATED_DATE, 'YYYYMMDD')
                         ORDER BY TO_CHAR(T.CREATED_DATE, 'YYYYMMDD')
                        ");
            }
            // Rows come sorted by the day string. Because YYYYMMDD has a fixed width, text order
            // matches date order.
            return sqlQuery.Query(dicParam);

        }




        /// <summary>
        /// 获取来电意向等级 数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryComeTntentLevelDataSum(IDictionary<string, string> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Uses the same joins and filters as QueryComeTntentLevelData but does not group
                // by level. For a given day and brand, NUM here equals the sum of the H, A and B
                // rows there.
                sqlQuery.Sql(@"SELECT SUM(1) NUM,
                               TO_CHAR(T.CREATED_DATE, 'YYYYMMDD') CALCULATE_DATE,
                               BS.CAR_BRAND_CODE
                          FROM T_MDM_DLR_CUST_INTENT T
                         INNER JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO = T.DLR_CUST_NO
                         INNER JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_CODE = C.DLR_CODE
                         INNER JOIN V_VE_BASE_SMALLCARTYPE BS ON T.INTENT_CAR_TYPE =
                                                                 BS.SMALL_CAR_TYPE_CODE
                         WHERE T.IS_ENABLE = '1'
                           AND T.INTENT_LEVEL IN ('H', 'A', 'B')
                        ");
                sqlQuery.Sql("CAR_BRAND_CODE", "   AND BS.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "   AND TO_CHAR(T.CREATED_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@" GROUP BY TO_CHAR(T.CREATED_DATE, 'YYYYMMDD'),
                                  BS.CAR_BRAND_CODE
                         ORDER BY TO_CHAR(T.CREATED_DATE, 'YYYYMMDD')
                        ");

            }
            else
            {
                // With no single brand, rows from every brand (or every listed brand) on the same
                // day fall into one count.
                sqlQuery.Sql(@"SELECT SUM(1) NUM,
                               TO_CHAR(T.CREATED_DATE, 'YYYYMMDD') CALCULATE_DATE
                          FROM T_MDM_DLR_CUST_INTENT T
                         INNER JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO = T.DLR_CUST_NO
                         INNER JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_CODE = C.DLR_CODE
                         INNER JOIN V_VE_BASE_SMALLCARTYPE BS ON T.INTENT_CAR_TYPE =
                                                                 BS.SMALL_CAR_TYPE_CODE
                         WHERE T.IS_ENABLE = '1'
                           AND T.INTENT_LEVEL IN ('H', 'A', 'B')
                        ");

                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    sqlQuery.Sql("   AND BS.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
                }
                sqlQuery.Sql("CAR_BRAND_CODE", "   AND BS.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "   AND TO_CHAR(T.CREATED_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@" GROUP BY TO_CHAR(T.CREATED_DATE, 'YYYYMMDD')
                         ORDER BY TO_CHAR(T.CREATED_DATE, 'YYYYMMDD')
                        ");
            }
            return sqlQuery.Query(dicParam);

        }



        /// <summary>
        /// 获取销售订单数量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderData(IDictionary<string, string> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Counts report rows with ORDER_TYPE '1' per sale-order day.
                // QueryReturnSaleOrderData runs the same query with ORDER_TYPE '0'.
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD') CALCULATE_DATE,
                                 FR.CAR_BRAND_CODE
                            FROM T_VE_BU_SALE_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.ORDER_TYPE = '1'
                        ");
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                // The month filter applies to the same date column that is bucketed per day, so
                // every returned day lies inside the requested month.
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMM') = @CALCULATE_DATE");
                // This query has no ORDER BY, unlike the intent queries, so callers cannot rely on
                // row order.
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD'), FR.CAR_BRAND_CODE
                        ");

            }
            else
            {
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD') CALCULATE_DATE
                            FROM T_VE_BU_SALE_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.ORDER_TYPE = '1'
                        ");
                // The list filter goes before the keyed fragments, and everything goes ahead of
                // GROUP BY, so the WHERE conditions stay together.
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    sqlQuery.Sql("   AND FR.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
                }
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD')
                        ");
            }
            return sqlQuery.Query(dicParam);

        }


        /// <summary>
        /// 获取撤销销售订单数量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryReturnSaleOrderData(IDictionary<string, string> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The same report table as QuerySaleOrderData, with ORDER_TYPE '0' instead of '1'.
                // A day with no such rows is absent from the result rather than returned with a
                // zero count.
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD') CALCULATE_DATE,
                                 FR.CAR_BRAND_CODE
                            FROM T_VE_BU_SALE_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.ORDER_TYPE = '0'
                        ");
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD'), FR.CAR_BRAND_CODE
                        ");

            }
            else
            {
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD') CALCULATE_DATE
                            FROM T_VE_BU_SALE_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.ORDER_TYPE = '0'
                        ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    sqlQuery.Sql("   AND FR.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
                }
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.SALE_ORDER_DATE, 'YYYYMMDD')
                        ");
            }
            return sqlQuery.Query(dicParam);

        }



        /// <summary>
        /// 获取采购订单数量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurOrderData(IDictionary<string, string> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Counts purchase report rows with PUR_TYPE '1' per purchase day. Days are
                // bucketed and filtered by month in the same way as the sale order queries.
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.PUR_DATE, 'YYYYMMDD') CALCULATE_DATE,
                                 FR.CAR_BRAND_CODE
                            FROM T_VE_BU_PUR_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.PUR_TYPE = '1'
                        ");
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.PUR_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.PUR_DATE, 'YYYYMMDD'), FR.CAR_BRAND_CODE
                        ");

            }
            else
            {
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.PUR_DATE, 'YYYYMMDD') CALCULATE_DATE
                            FROM T_VE_BU_PUR_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.PUR_TYPE = '1'
                        ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    sqlQuery.Sql("   AND FR.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
                }
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.PUR_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.PUR_DATE, 'YYYYMMDD')
                        ");
            }
            return sqlQuery.Query(dicParam);

        }


        /// <summary>
        /// 获取交车数量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDeliOrderData(IDictionary<string, string> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // FEAT_TYPE != '4' is the complement of the = '4' test in
                // QueryCustReturnOrderData. A row whose FEAT_TYPE is NULL matches neither, because
                // a comparison with NULL is unknown in SQL.
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD') CALCULATE_DATE,
                                 FR.CAR_BRAND_CODE
                            FROM T_VE_BU_DELIVER_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.FEAT_TYPE != '4'
                        ");
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.DELIVERY_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD'), FR.CAR_BRAND_CODE
                        ");

            }
            else
            {
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD') CALCULATE_DATE
                            FROM T_VE_BU_DELIVER_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.FEAT_TYPE != '4'
                        ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    sqlQuery.Sql("   AND FR.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
                }
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.DELIVERY_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD')
                        ");
            }
            // For one brand and month, adding this result to QueryCustReturnOrderData's result day
            // by day counts every delivery row that has a non-null FEAT_TYPE.
            return sqlQuery.Query(dicParam);

        }


        /// <summary>
        /// 获取删除交车数量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCustReturnOrderData(IDictionary<string, string> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Uses the same delivery table and day bucketing as QueryDeliOrderData, but keeps
                // only FEAT_TYPE '4'.
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD') CALCULATE_DATE,
                                 FR.CAR_BRAND_CODE
                            FROM T_VE_BU_DELIVER_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.FEAT_TYPE = '4'
                        ");
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.DELIVERY_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD'), FR.CAR_BRAND_CODE
                        ");

            }
            else
            {
                sqlQuery.Sql(@"  SELECT SUM(1) NUM,
                                 TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD') CALCULATE_DATE
                            FROM T_VE_BU_DELIVER_FEAT_REPORT FR
                           WHERE 1 = 1
                             AND FR.FEAT_TYPE = '4'
                        ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    // As in the other else branches, a list such as ",", which passes the
                    // emptiness check, still produces a filter.
                    sqlQuery.Sql("   AND FR.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
                }
                sqlQuery.Sql("CAR_BRAND_CODE", "     AND FR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                sqlQuery.Sql("CALCULATE_DATE", "     AND TO_CHAR(FR.DELIVERY_DATE, 'YYYYMM') = @CALCULATE_DATE");
                sqlQuery.Sql(@"   GROUP BY TO_CHAR(FR.DELIVERY_DATE, 'YYYYMMDD')
                        ");
            }
            return sqlQuery.Query(dicParam);

        }




        /// <summary>
        /// 获取传进年月参数的月份天数
        /// </summary>
        /// <param name="strDate"></param>
        /// <returns></returns>
        public int GetSelectMonthDayAndWeek(string strDate)
        {
            try
            {
                TimeSpan ts;
                // strDate must be a six-digit year and month, and appending "01" makes the first
                // day of that month. A null strDate becomes "01", which fails to parse, so the
                // method returns 0.
                string kdate = strDate + "01";
                // The date is read as "yyyyMMdd", turned back into text and parsed again. If it
                // cannot be read, the catch below returns 0.
                string strreturendate = DateTime.ParseExact(kdate, "yyyyMMdd", CultureInfo.InvariantCulture).ToString();
                DateTime firstday = DateTime.Parse(strreturendate);
                // Adding one month and stepping back one day lands on the last day of the month,
                // including 29 February in leap years.
                DateTime lastday = firstday.AddMonths(1).AddDays(-1);
                // Last day minus first day gives days in month minus one, so one is added. For
                // example "201402" gives 28 and "201403" gives 31.
                ts = lastday - firstday;
                return ts.Days + 1;
            }
            catch (Exception)
            {
                return 0;
            }

        }


        /// <summary>
        /// 将逗号分隔的品牌编码列表转为带引号的 IN 列表
        /// </summary>
        /// <param name="codeList"></param>
        /// <returns></returns>
        private static string ToQuotedInList(string codeList)
        {
            // Each piece loses its single quotes and surrounding spaces, and empty pieces are
            // dropped. For example, " A, ,B'" becomes 'A','B'.
            var codes = codeList.Split(',')
                .Select(code => code.Replace("'", "").Trim())
                .Where(code => code.Length > 0);
            // If every piece is empty, as for ",", the result is ''. In Oracle, IN ('') then
            // matches no row, because '' is NULL.
            return "'" + string.Join("','", codes) + "'";
        }


    }
}
