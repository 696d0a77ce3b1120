/*
 * Builds a daily inventory report grid of in-stock, sales and stock counts. QueryIOManage picks
 * one of three layouts from SHOW_TYPE, runs the private query methods and pivots their grouped
 * rows into a DataTable of strings. Each query method builds Oracle SQL on a fresh SqlQueryParser:
 * a fixed base statement, then optional brand, series, warehouse and date filters read from the
 * dictionary, then grouping or ordering, and runs it with Query. The dictionary is shared state,
 * because QueryIOManage adds BEGIN_DATE and END_DATE and rewrites them between calls, so each
 * query sees the range set just before it. Series rows fix the grid's column order and warehouse
 * rows fix its row order, and cells are looked up with DataTable.Select, then totalled across and
 * down.
 */
using System;
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// 进销存日统计表
    /// </summary>
    public class DIOManage
    {
        /// <summary>
        /// 将品牌编码列表转换为带引号的 IN 列表
        /// </summary>
        /// <param name="codes"></param>
        /// <returns></returns>
        private static string ToInList(string codes)
        {
            // Each comma-separated part is trimmed. A part already wrapped in single quotes is
            // unwrapped and its doubled quotes are collapsed, then every part is wrapped again
            // with its inner quotes doubled, so quoted and bare input give the same output.
            // Example: "A01, 'B''X'" becomes 'A01','B''X'. An empty string yields one empty quoted
            // entry, and a null argument throws on Split.
            List<string> items = new List<string>();
            foreach (string part in codes.Split(','))
            {
                string code = part.Trim();
                // The length check stops a lone quote from being unwrapped into nothing, so such a
                // part falls through and is escaped as a literal quote.
                if (code.Length >= 2 && code.StartsWith("'") && code.EndsWith("'"))
                {
                    code = code.Substring(1, code.Length - 2).Replace("''", "'");
                }
                // Doubling happens after unwrapping, so a value unwrapped by the step above is not
                // escaped twice.
                items.Add("'" + code.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// 获取PV仓库信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetPVHouseInfo(IDictionary<string, string> dicData)
        {
            // Lists the enabled warehouses owned by HOST, and in the stock layout these rows
            // become the report's data rows in this order. Fragments passed to Sql are used in the
            // order given, so the optional filter must be appended before ORDER BY.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT T.CAR_HOUSE_CODE,
                                T.CAR_HOUSE_NAME
                            FROM T_VE_DB_CAR_STOCK_HOUSE T 
                            WHERE T.DLR_ID = 'HOST' 
                              AND T.IS_ENABLE = '1'
                         ");
            // HOUSE_LIST applies only when it is present and non-blank.
            // StringHelper.GetQueryConditionUseOr builds the condition on CAR_STOCK_HOUSE_ID from
            // that list, and its text is appended after the fixed WHERE clause.
            if (dicData.ContainsKey("HOUSE_LIST") && dicData["HOUSE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["HOUSE_LIST"].ToString().Trim(), "T.CAR_STOCK_HOUSE_ID", 600));
            }
            // Ordering by warehouse code fixes the row order of the stock layout.
            parser.Sql(" ORDER BY T.CAR_HOUSE_CODE  ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// 获取车系（车族）
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetSeriesInfo(IDictionary<string, string> dicData)
        {
            // Returns each enabled series joined to its enabled brand. QueryIOManage uses this
            // table, in this order, as the column axis for every layout: it takes brand and series
            // names for the two header rows and the series and brand codes as lookup keys.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT T.CAR_SERIES_CODE,
                                T.CAR_BRAND_CODE,
                                T.CAR_SERIES_CN,
                                A.CAR_BRAND_CN
                            FROM T_MDM_VE_CAR_SERIES T,
                                T_MDM_CAR_BRAND     A
                        WHERE T.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                            AND T.IS_ENABLE = '1'
                            AND A.IS_ENABLE = '1' ");
            // Unlike the list filters, the brand filter runs whenever the key exists, even if the
            // value is blank. ToInList then produces a single empty quoted entry.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND T.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "T.CAR_SERIES_ID", 600));
            }
            // Sorting by brand name and then series code puts each brand's series in adjacent
            // columns.
            parser.Sql(" ORDER BY A.CAR_BRAND_CN, T.CAR_SERIES_CODE ");

            return parser.Query(dicData);
        }
        /// <summary>
        /// 获取车辆当日入库（囤车）的仓库
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetPVHouseInfo2(IDictionary<string, string> dicData)
        {
            // Finds each HOST warehouse that has at least one H1 in-stock line for a car whose
            // dealer is the ORG_TYPE 1 organisation of that car's brand. It uses the same joins
            // and filters as GetInHouseRecord, so its rows line up with that method's counts.
            // DISTINCT collapses the many order lines per warehouse into one row, and with no
            // ORDER BY the row order is left to the database.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT DISTINCT C.CAR_HOUSE_CODE,C.CAR_HOUSE_NAME
                          FROM T_VE_BU_IN_STORE_ORDER_D A,
                               T_MDM_DLR_CAR            B,
                               T_VE_DB_CAR_STOCK_HOUSE  C,
                               T_MDM_CAR_BRAND          D,
                               V_VE_BASE_CARTYPECONFIG  E
                         WHERE A.VIN = B.VIN
                           AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                           AND B.CAR_BRAND_CODE = D.CAR_BRAND_CODE
                           AND B.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                           AND A.INSTOCK_TYPE = 'H1'
                           AND C.DLR_ID = 'HOST'
                           AND A.DLR_ID = (SELECT DLR_ID
                                             FROM V_CYVATRA_ORG_BRAND_RELATION T
                                            WHERE T.ORG_TYPE = '1'
                                              AND T.CAR_BRAND_CODE = B.CAR_BRAND_CODE) ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND B.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "E.CAR_SERIES_ID", 600));
            }
            if (dicData.ContainsKey("HOUSE_LIST") && dicData["HOUSE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["HOUSE_LIST"].ToString().Trim(), "C.CAR_STOCK_HOUSE_ID", 600));
            }
            // The begin bound is inclusive from midnight of BEGIN_DATE, which must be yyyy-MM-dd
            // text. QueryIOManage calls this method before it adds the date keys, so only dates
            // supplied by the caller reach these filters here.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql(" AND A.IN_STOCK_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Adding 1 to the parsed END_DATE moves the upper bound to the next midnight, so
                // every time on the end day is included. With BEGIN and END both set to day D, the
                // range runs from D 00:00 up to, but not including, D+1 00:00.
                parser.Sql(" AND A.IN_STOCK_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') + 1 ");
            }
            return parser.Query(dicData);
        }

        /// <summary>
        /// 获取车辆入库（囤车）数量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetInHouseRecord(IDictionary<string, string> dicData)
        {
            // Counts H1 in-stock lines per series, brand and warehouse for the current BEGIN_DATE
            // to END_DATE range. QueryIOManage calls it three times, with a single day,
            // month-to-date and year-to-date. Its WHERE text matches GetPVHouseInfo2, so under the
            // same filters every warehouse counted here also appears there.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT B.CAR_SERIES_CODE,
                                B.CAR_BRAND_CODE, 
                               C.CAR_HOUSE_CODE, 
                               COUNT(1) AS NUM
                          FROM T_VE_BU_IN_STORE_ORDER_D A,
                               T_MDM_DLR_CAR            B,
                               T_VE_DB_CAR_STOCK_HOUSE  C,
                               T_MDM_CAR_BRAND          D,
                               V_VE_BASE_CARTYPECONFIG  E
                         WHERE A.VIN = B.VIN
                           AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                           AND B.CAR_BRAND_CODE = D.CAR_BRAND_CODE
                           AND B.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                           AND A.INSTOCK_TYPE = 'H1'
                           AND C.DLR_ID = 'HOST'
                           AND A.DLR_ID = (SELECT DLR_ID
                                             FROM V_CYVATRA_ORG_BRAND_RELATION T
                                            WHERE T.ORG_TYPE = '1'
                                              AND T.CAR_BRAND_CODE = B.CAR_BRAND_CODE) ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND B.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "E.CAR_SERIES_ID", 600));
            }
            if (dicData.ContainsKey("HOUSE_LIST") && dicData["HOUSE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["HOUSE_LIST"].ToString().Trim(), "C.CAR_STOCK_HOUSE_ID", 600));
            }
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql(" AND A.IN_STOCK_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql(" AND A.IN_STOCK_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') + 1 ");
            }
            // Grouping by the three codes leaves at most one row per series, brand and warehouse.
            // That is why QueryIOManage reads only the first row of each Select.
            parser.Sql(@" GROUP BY B.CAR_SERIES_CODE,
                                   B.CAR_BRAND_CODE,
                                   C.CAR_HOUSE_CODE ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// 车辆提车数量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetSaleRecord(IDictionary<string, string> dicData)
        {
            // Sums PUR_QTY per series and brand over PUR_DATE in the current range, with no
            // warehouse dimension. The brand filter uses the report table's own brand code. The
            // sales layout calls this method five times with different ranges.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT B.CAR_SERIES_CODE, 
                                A.CAR_BRAND_CODE,
                                SUM(A.PUR_QTY) AS NUM 
                            FROM T_VE_BU_PUR_FEAT_REPORT   A,
                                V_VE_BASE_CARTYPECONFIG   B,
                                T_MDM_CAR_BRAND           C
                            WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                            AND B.IS_ENABLE = '1'
                            AND C.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND A.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "B.CAR_SERIES_ID", 600));
            }
            // This is the same range as the in-stock queries, applied to PUR_DATE: inclusive from
            // BEGIN_DATE's midnight and ending before the midnight after END_DATE.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql(" AND A.PUR_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql(" AND A.PUR_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') + 1 ");
            }
            // Returns one row per series and brand pair. A pair with no sales is absent and shows
            // as 0 in the grid.
            parser.Sql(" GROUP BY B.CAR_SERIES_CODE,A.CAR_BRAND_CODE ");
            return parser.Query(dicData);
        }

        /// <summary>
        /// 获取库存数
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetStoreRecord(IDictionary<string, string> dicData)
        {
            // Counts stock cars per series, brand and warehouse as the union of four branches,
            // each selecting distinct (series, brand, warehouse, car) tuples. UNION also removes
            // tuples repeated across branches, so a car matched by two branches with the same keys
            // is counted once. No date key is read, so the count reflects the data at query time.
            // The outer SELECT opens a subquery here that is closed only by the final fragment, so
            // every branch and its filters must be appended in between.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT CAR_SERIES_CODE, 
                                CAR_BRAND_CODE,
                                CAR_HOUSE_CODE, 
                                COUNT(CAR_ID) AS NUM
                            FROM (SELECT DISTINCT B.CAR_SERIES_CODE,B.CAR_BRAND_CODE, D.CAR_HOUSE_CODE, A.CAR_ID
                                    FROM T_MDM_DLR_CAR_STORE    A,
                                        T_MDM_DLR_CAR           B,
                                        T_VE_DB_CAR_STOCK_HOUSE D,
                                        V_VE_BASE_CARTYPECONFIG E
                                    WHERE A.CAR_ID = B.CAR_ID
                                    AND A.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
                                    AND B.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                                    AND D.DLR_ID = 'HOST'
                                    AND NVL(A.IF_ONLINE, 0) = '0'
                                    AND A.MOVE_STATE IN ('HS001', 'PM400', 'PM600', 'HS081', 'HS082')
                                    AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                        A.HOST_QUALITY_STATE IS NULL)
                                    AND NOT EXISTS
                                       (SELECT 'X'
                                              FROM T_VE_BU_PUR_ORDER_D DD
                                             WHERE DD.CAR_ID = A.CAR_ID
                                               AND DD.PUR_STATUS = '700')
                                    AND A.DLR_ID =
                                        (SELECT DLR_ID
                                            FROM V_CYVATRA_ORG_BRAND_RELATION T
                                            WHERE T.ORG_TYPE = '1'
                                            AND T.CAR_BRAND_CODE = B.CAR_BRAND_CODE)
                                    ");
            // The three filters are appended once per branch, right after that branch's WHERE text
            // and before the next UNION, so each branch is narrowed on its own. Appended after a
            // later UNION fragment, they would land in the next branch instead.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND B.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "E.CAR_SERIES_ID", 600));
            }
            if (dicData.ContainsKey("HOUSE_LIST") && dicData["HOUSE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["HOUSE_LIST"].ToString().Trim(), "D.CAR_STOCK_HOUSE_ID", 600));
            }

            // The second branch takes cars that have no warehouse id and are in the listed move
            // states. The outer-join markers let these rows through without a warehouse match, so
            // their CAR_HOUSE_CODE comes out null.
            parser.Sql(@"  

                         UNION
        
                        SELECT DISTINCT B.CAR_SERIES_CODE,
                                        B.CAR_BRAND_CODE,
                                        D.CAR_HOUSE_CODE,
                                        A.CAR_ID
                            FROM T_MDM_DLR_CAR_STORE     A,
                                T_MDM_DLR_CAR           B,
                                T_VE_DB_CAR_STOCK_HOUSE D,
                                V_VE_BASE_CARTYPECONFIG E
                            WHERE A.CAR_ID = B.CAR_ID
                            AND A.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID(+)
                            AND B.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                            AND D.DLR_ID(+) = 'HOST'
                            AND NVL(A.IF_ONLINE, 0) = '0'
                            AND A.CAR_STOCK_HOUSE_ID IS NULL
                            AND A.MOVE_STATE IN ('PR800','PR801','PR009') /*车损退回或销退PV已财务确认[在途车]*/     
                            AND A.DLR_ID =
                                (SELECT DLR_ID
                                    FROM V_CYVATRA_ORG_BRAND_RELATION T
                                    WHERE T.ORG_TYPE = '1'
                                    AND T.CAR_BRAND_CODE = B.CAR_BRAND_CODE) ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND B.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "E.CAR_SERIES_ID", 600));
            }
            if (dicData.ContainsKey("HOUSE_LIST") && dicData["HOUSE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["HOUSE_LIST"].ToString().Trim(), "D.CAR_STOCK_HOUSE_ID", 600));
            }

            // The third branch differs from the first in three ways: it drops the IF_ONLINE
            // condition, requires ETPT_CAR 'ET/PT', and requires an order line in status 600
            // instead of excluding status 700.
            parser.Sql(@"
                         UNION
         
                         SELECT DISTINCT B.CAR_SERIES_CODE,
                                        B.CAR_BRAND_CODE,
                                        D.CAR_HOUSE_CODE,
                                        A.CAR_ID
                          FROM T_MDM_DLR_CAR_STORE     A,
                               T_MDM_DLR_CAR           B,
                               T_VE_DB_CAR_STOCK_HOUSE D,
                               V_VE_BASE_CARTYPECONFIG E
                         WHERE A.CAR_ID = B.CAR_ID
                           AND A.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
                           AND B.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                           AND D.DLR_ID = 'HOST'
                           AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042')   /*依次为：物流执行计划、送车通知、出门实绩*/
                           AND B.ETPT_CAR = 'ET/PT' /*试制车*/
                           AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                A.HOST_QUALITY_STATE IS NULL)
                           AND EXISTS
                         (SELECT 'X'
                                  FROM T_VE_BU_PUR_ORDER_D DD
                                 WHERE DD.CAR_ID = A.CAR_ID
                                   AND DD.PUR_STATUS = '600') /*600 等待出货确认指示*/
                           AND A.DLR_ID =
                               (SELECT DLR_ID
                                  FROM V_CYVATRA_ORG_BRAND_RELATION T
                                 WHERE T.ORG_TYPE = '1'
                                   AND T.CAR_BRAND_CODE = B.CAR_BRAND_CODE)");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND B.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "E.CAR_SERIES_ID", 600));
            }
            if (dicData.ContainsKey("HOUSE_LIST") && dicData["HOUSE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["HOUSE_LIST"].ToString().Trim(), "D.CAR_STOCK_HOUSE_ID", 600));
            }
            // The fourth branch keeps the first branch's online and quality conditions, replaces
            // the move-state list with HS088 and drops the purchase-order check.
            parser.Sql(@"
                         UNION
         
                         SELECT DISTINCT B.CAR_SERIES_CODE,
                                        B.CAR_BRAND_CODE,
                                        D.CAR_HOUSE_CODE,
                                        A.CAR_ID
                          FROM T_MDM_DLR_CAR_STORE     A,
                               T_MDM_DLR_CAR           B,
                               T_VE_DB_CAR_STOCK_HOUSE D,
                               V_VE_BASE_CARTYPECONFIG E
                         WHERE A.CAR_ID = B.CAR_ID
                           AND A.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
                           AND B.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                           AND D.DLR_ID = 'HOST'
                           AND NVL(A.IF_ONLINE, 0) = '0'
                           AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                A.HOST_QUALITY_STATE IS NULL)
                           AND A.MOVE_STATE = 'HS088'  /*HS088 先分配再入库*/
                           AND A.DLR_ID =
                               (SELECT DLR_ID
                                  FROM V_CYVATRA_ORG_BRAND_RELATION T
                                 WHERE T.ORG_TYPE = '1'
                                   AND T.CAR_BRAND_CODE = B.CAR_BRAND_CODE)");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND B.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_SERIES_LIST") && dicData["CAR_SERIES_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_LIST"].ToString().Trim(), "E.CAR_SERIES_ID", 600));
            }
            if (dicData.ContainsKey("HOUSE_LIST") && dicData["HOUSE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["HOUSE_LIST"].ToString().Trim(), "D.CAR_STOCK_HOUSE_ID", 600));
            }
            // Closes the subquery opened in the first fragment. Grouping outside it counts cars
            // per key triple and returns one result row per triple.
            parser.Sql(" )  GROUP BY CAR_SERIES_CODE, CAR_BRAND_CODE, CAR_HOUSE_CODE ");
            return parser.Query(dicData);
        }

        /// <summary>
        /// 获取上月库存
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetStoreHistoryRecord(IDictionary<string, string> dicData)
        {
            // Sums the stored DAILY_NUM per warehouse for the one day given in BEGIN_DATE. The day
            // is compared as yyyy-MM-dd text, so the time of day on DAILY_TIME is ignored. Only
            // the brand filter applies, and the stock layout reads one NUM per warehouse code into
            // its second column.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT B.CAR_HOUSE_CODE,
                               SUM(A.DAILY_NUM) AS NUM 
                          FROM T_VE_DAILY_STORAGE       A,
                               T_VE_DB_CAR_STOCK_HOUSE  B
                         WHERE A.CAR_STOCK_HOUSE_ID = B.CAR_STOCK_HOUSE_ID
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql(" AND A.CAR_BRAND_CODE IN (" + ToInList(dicData["CAR_BRAND_CODE"].ToString()) + ") ");
            }
            // Without BEGIN_DATE, the sum runs over every stored day.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql(" AND TO_CHAR(A.DAILY_TIME,'YYYY-MM-DD') = '" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "' ");
            }
            parser.Sql(" GROUP BY B.CAR_HOUSE_CODE ");
            return parser.Query(dicData);
        }

        /// <summary>
        /// 查询进销存日统计
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryIOManage(IDictionary<string, string> dicData)
        {
            // SHOW_TYPE must be in the dictionary, or the indexer throws. When it is not 1, 2 or
            // 3, the method returns an empty table with no columns. Layouts 1 and 2 also need
            // STAT_DATE as yyyy-MM-dd text, because it goes straight into TO_DATE and is also
            // parsed by Convert.ToDateTime. Columns are added by name only, so every cell is
            // stored as a string, and the totals below parse values back with Convert.ToInt32.
            DataTable DataRe = new DataTable();

            string type = dicData["SHOW_TYPE"].ToString().Trim();
            if (type == "1")
            {
                #region 入库
                DataTable PVHouseInfo = this.GetPVHouseInfo2(dicData);
                DataTable SeriesInfo = this.GetSeriesInfo(dicData);
                // Add throws if the key already exists, so callers must not supply BEGIN_DATE or
                // END_DATE. The caller's dictionary is changed and keeps the last range set below
                // after this method returns.
                dicData.Add("BEGIN_DATE", dicData["STAT_DATE"]);
                dicData.Add("END_DATE", dicData["STAT_DATE"]);
                DataTable InHouseRecord = this.GetInHouseRecord(dicData);
                // Month-to-date runs from the first of STAT_DATE's month through STAT_DATE, so a
                // STAT_DATE on the 15th covers the 1st to the 15th. The year-to-date range below
                // starts on 1 January of the same year.
                dicData["BEGIN_DATE"] = Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy-MM") + "-01";
                dicData["END_DATE"] = dicData["STAT_DATE"];
                DataTable MonthInHouseRecord = this.GetInHouseRecord(dicData);
                dicData["BEGIN_DATE"] = Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy") + "-01-01";
                dicData["END_DATE"] = dicData["STAT_DATE"];
                DataTable YearInHouseRecord = this.GetInHouseRecord(dicData);

                // Grid width is two label columns, one column per series and one total column.
                // With 3 series, colLen is 6: COLUMN1 holds the type, COLUMN2 the warehouse,
                // COLUMN3 to COLUMN5 the series and COLUMN6 the total.
                int colLen = 2 + SeriesInfo.Rows.Count + 1;
                for (int i = 0; i < colLen; i++)
                {
                    DataRe.Columns.Add("COLUMN" + (i + 1));
                }
                // Rows 0 and 1 are headers holding the brand and series names for the same
                // columns. Data rows therefore start at index 2, which fromIndex and the total
                // loops rely on.
                DataRow brandRow = DataRe.NewRow();
                DataRow seriesRow = DataRe.NewRow();
                brandRow[0] = "统计类型";
                brandRow[1] = "仓库";
                seriesRow[0] = "统计类型";
                seriesRow[1] = "仓库";
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    brandRow[i + 2] = SeriesInfo.Rows[i]["CAR_BRAND_CN"];
                    seriesRow[i + 2] = SeriesInfo.Rows[i]["CAR_SERIES_CN"];
                }
                brandRow[colLen - 1] = "合计";
                seriesRow[colLen - 1] = "合计";
                DataRe.Rows.Add(brandRow);
                DataRe.Rows.Add(seriesRow);

                //今日
                int fromIndex = 2;
                // fromIndex marks the first data row of the current block. With 2 warehouses, the
                // day rows are 2 and 3 with their total at 4; the month rows are 5 and 6
                // (fromIndex 5) with their total at 7; the year rows are 8 and 9 (fromIndex 8)
                // with their total at 10.
                for (int i = 0; i < PVHouseInfo.Rows.Count; i++)
                {
                    string houseNo = PVHouseInfo.Rows[i]["CAR_HOUSE_CODE"].ToString().Trim();
                    DataRow row = DataRe.NewRow();
                    row[0] = "今日";
                    row[1] = PVHouseInfo.Rows[i]["CAR_HOUSE_NAME"];
                    for (int j = 0; j < SeriesInfo.Rows.Count; j++)
                    {
                        string seriesId = SeriesInfo.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                        string brandId = SeriesInfo.Rows[j]["CAR_BRAND_CODE"].ToString().Trim();
                        // The cell key is series, brand and warehouse together, and the grouped
                        // query returns at most one row for it. A missing row is written as 0, so
                        // every cell holds a number for the totals.
                        DataRow[] result = InHouseRecord.Select(" CAR_SERIES_CODE ='" + seriesId + "' AND " +
                        "CAR_HOUSE_CODE ='" + houseNo + "' " + "AND CAR_BRAND_CODE = '" + brandId + "' ");

                        if (result != null && result.Length > 0)
                        {
                            row[2 + j] = result[0]["NUM"];
                        }
                        else
                        {
                            row[2 + j] = 0;
                        }
                    }
                    DataRe.Rows.Add(row);
                }
                // Sums each series column down this block's warehouse rows only, starting at
                // fromIndex. The total column is left for the pass across rows at the end.
                DataRow sumOfInHouseRow = DataRe.NewRow();
                sumOfInHouseRow[0] = "今日";
                sumOfInHouseRow[1] = "合计";
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    int sum = 0;
                    for (int j = fromIndex; j < fromIndex + PVHouseInfo.Rows.Count; j++)
                    {
                        // Blank cells are skipped. In this layout every cell was set above, so the
                        // check only protects the parse.
                        if (DataRe.Rows[j][i + 2] != null && DataRe.Rows[j][i + 2].ToString().Trim() != "")
                        {
                            sum += Convert.ToInt32(DataRe.Rows[j][i + 2]);
                        }
                    }
                    sumOfInHouseRow[i + 2] = sum;
                }
                DataRe.Rows.Add(sumOfInHouseRow);

                //月累
                fromIndex += PVHouseInfo.Rows.Count + 1;
                // Moves past the day block's warehouse rows and its total row to reach the first
                // month row.
                for (int i = 0; i < PVHouseInfo.Rows.Count; i++)
                {
                    string houseNo = PVHouseInfo.Rows[i]["CAR_HOUSE_CODE"].ToString().Trim();
                    DataRow row = DataRe.NewRow();
                    row[0] = "月累";
                    row[1] = PVHouseInfo.Rows[i]["CAR_HOUSE_NAME"];
                    for (int j = 0; j < SeriesInfo.Rows.Count; j++)
                    {
                        string seriesId = SeriesInfo.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                        string brandId = SeriesInfo.Rows[j]["CAR_BRAND_CODE"].ToString().Trim();
                        // This is the same lookup as in the day block, run against the
                        // month-to-date counts.
                        DataRow[] result = MonthInHouseRecord.Select(" CAR_SERIES_CODE ='" + seriesId + "' AND " +
                        "CAR_HOUSE_CODE ='" + houseNo + "' " + " AND CAR_BRAND_CODE = '" + brandId + "' ");

                        if (result != null && result.Length > 0)
                        {
                            row[2 + j] = result[0]["NUM"];
                        }
                        else
                        {
                            row[2 + j] = 0;
                        }
                    }
                    DataRe.Rows.Add(row);
                }
                sumOfInHouseRow = DataRe.NewRow();
                sumOfInHouseRow[0] = "月累";
                sumOfInHouseRow[1] = "合计";
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    int sum = 0;
                    for (int j = fromIndex; j < fromIndex + PVHouseInfo.Rows.Count; j++)
                    {
                        if (DataRe.Rows[j][i + 2] != null && DataRe.Rows[j][i + 2].ToString().Trim() != "")
                        {
                            sum += Convert.ToInt32(DataRe.Rows[j][i + 2]);
                        }
                    }
                    sumOfInHouseRow[i + 2] = sum;
                }
                DataRe.Rows.Add(sumOfInHouseRow);

                //年累
                fromIndex += PVHouseInfo.Rows.Count + 1;
                // Moves past the month block and its total row, as above.
                for (int i = 0; i < PVHouseInfo.Rows.Count; i++)
                {
                    string houseNo = PVHouseInfo.Rows[i]["CAR_HOUSE_CODE"].ToString().Trim();
                    DataRow row = DataRe.NewRow();
                    row[0] = "年累";
                    row[1] = PVHouseInfo.Rows[i]["CAR_HOUSE_NAME"];
                    for (int j = 0; j < SeriesInfo.Rows.Count; j++)
                    {
                        string seriesId = SeriesInfo.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                        string brandId = SeriesInfo.Rows[j]["CAR_BRAND_CODE"].ToString().Trim();
                        DataRow[] result = YearInHouseRecord.Select(" CAR_SERIES_CODE ='" + seriesId + "' AND " +
                        "CAR_HOUSE_CODE ='" + houseNo + "' " + " AND CAR_BRAND_CODE = '" + brandId + "' ");

                        if (result != null && result.Length > 0)
                        {
                            row[2 + j] = result[0]["NUM"];
                        }
                        else
                        {
                            row[2 + j] = 0;
                        }
                    }
                    DataRe.Rows.Add(row);
                }
                sumOfInHouseRow = DataRe.NewRow();
                sumOfInHouseRow[0] = "年累";
                sumOfInHouseRow[1] = "合计";
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    int sum = 0;
                    for (int j = fromIndex; j < fromIndex + PVHouseInfo.Rows.Count; j++)
                    {
                        if (DataRe.Rows[j][i + 2] != null && DataRe.Rows[j][i + 2].ToString().Trim() != "")
                        {
                            sum += Convert.ToInt32(DataRe.Rows[j][i + 2]);
                        }
                    }
                    sumOfInHouseRow[i + 2] = sum;
                }
                DataRe.Rows.Add(sumOfInHouseRow);

                //列合计
                for (int i = 2; i < DataRe.Rows.Count; i++)
                {
                    // Fills the last column of every row from index 2 on, warehouse rows and total
                    // rows alike, with the sum of columns 2 to colLen-2. The header rows are
                    // skipped because they hold names.
                    int sumColInHouse = 0;
                    for (int j = 2; j < colLen-1; j++)
                    {
                        sumColInHouse += Convert.ToInt32(DataRe.Rows[i][j]);
                    }
                    DataRe.Rows[i][colLen-1] = sumColInHouse;
                }
                #endregion 
            }
            else if (type == "2")
            {
                #region 提车数量
                // The sales layout has no warehouse axis. It has one row each for the day,
                // month-to-date and year-to-date, and the second column holds a single figure
                // instead of a warehouse name.
                DataTable SeriesInfo = this.GetSeriesInfo(dicData);
                dicData.Add("BEGIN_DATE", dicData["STAT_DATE"]);
                dicData.Add("END_DATE", dicData["STAT_DATE"]);
                DataTable SaleRecord = this.GetSaleRecord(dicData);

                dicData["BEGIN_DATE"] = Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy-MM") + "-01";
                dicData["END_DATE"] = dicData["STAT_DATE"];
                DataTable MonthSaleRecord = this.GetSaleRecord(dicData);
                dicData["BEGIN_DATE"] = Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy") + "-01-01";
                dicData["END_DATE"] = dicData["STAT_DATE"];
                DataTable YearSaleRecord = this.GetSaleRecord(dicData);
                // The previous calendar month runs from the first of STAT_DATE's month minus one
                // month to that first day minus one day. A STAT_DATE in March gives the whole of
                // February, including the 29th in leap years.
                dicData["BEGIN_DATE"] = Convert.ToDateTime(Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy-MM") + "-01").AddMonths(-1).ToString("yyyy-MM-dd");
                dicData["END_DATE"] = Convert.ToDateTime(Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy-MM") + "-01").AddDays(-1).ToString("yyyy-MM-dd");
                DataTable LMonthSaleRecord = this.GetSaleRecord(dicData);
                // Adds the NUM of every series and brand row of the previous month into one
                // figure.
                int lastMonthSum = 0;
                if (LMonthSaleRecord != null && LMonthSaleRecord.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in LMonthSaleRecord.Rows)
                    {
                        lastMonthSum += Convert.ToInt32(dataRow["NUM"]);
                    }
                }
                // Runs from 1 January to the end of the month before STAT_DATE's month. For a
                // STAT_DATE in January, that end falls in the prior year, before the begin date,
                // so no rows return and yearSum stays 0.
                dicData["BEGIN_DATE"] = Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy") + "-01-01";
                dicData["END_DATE"] = Convert.ToDateTime(Convert.ToDateTime(dicData["STAT_DATE"]).ToString("yyyy-MM") + "-01").AddDays(-1).ToString("yyyy-MM-dd");
                DataTable YearInMonthSaleRecord = this.GetSaleRecord(dicData);
                int yearSum = 0;
                if (YearInMonthSaleRecord != null && YearInMonthSaleRecord.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in YearInMonthSaleRecord.Rows)
                    {
                        yearSum += Convert.ToInt32(dataRow["NUM"]);
                    }
                }
                
                // The width rule is the same as in the in-stock layout: two label columns, one
                // column per series and one total column.
                int colLen = 2 + SeriesInfo.Rows.Count + 1;
                for (int i = 0; i < colLen; i++)
                {
                    DataRe.Columns.Add("COLUMN" + (i + 1));
                }
                DataRow brandRow = DataRe.NewRow();
                DataRow seriesRow = DataRe.NewRow();
                brandRow[0] = "统计类型";
                seriesRow[0] = "统计类型";
                brandRow[1] = "上月提车";
                seriesRow[1] = "上月提车";
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    brandRow[i + 2] = SeriesInfo.Rows[i]["CAR_BRAND_CN"];
                    seriesRow[i + 2] = SeriesInfo.Rows[i]["CAR_SERIES_CN"];
                }
                brandRow[colLen - 1] = "合计";
                seriesRow[colLen - 1] = "合计";
                DataRe.Rows.Add(brandRow);
                DataRe.Rows.Add(seriesRow);

                //今日
                DataRow row = DataRe.NewRow();
                row[0] = "今日";
                // The day row's second column holds the fixed text 0. The month and year rows
                // carry lastMonthSum and yearSum there.
                row[1] = "0";
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    string seriesId = SeriesInfo.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    string brandId = SeriesInfo.Rows[i]["CAR_BRAND_CODE"].ToString().Trim();
                    // The key is series and brand only, matching how GetSaleRecord groups its
                    // rows.
                    DataRow[] result = SaleRecord.Select(" CAR_SERIES_CODE ='" + seriesId + "' AND " +
                        "CAR_BRAND_CODE = '" +brandId + "' " );
                    if (result != null && result.Length > 0)
                    {
                        row[2 + i] = result[0]["NUM"];
                    }
                    else
                    {
                        row[2 + i] = 0;
                    }
                }
                DataRe.Rows.Add(row);

                //月累
                row = DataRe.NewRow();
                row[0] = "月累";
                row[1] = lastMonthSum.ToString();
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    string seriesId = SeriesInfo.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    string brandId = SeriesInfo.Rows[i]["CAR_BRAND_CODE"].ToString().Trim();
                    DataRow[] result = MonthSaleRecord.Select(" CAR_SERIES_CODE ='" + seriesId + "' AND " +
                        "CAR_BRAND_CODE = '" + brandId + "' " );
                    if (result != null && result.Length > 0)
                    {
                        row[2 + i] = result[0]["NUM"];
                    }
                    else
                    {
                        row[2 + i] = 0;
                    }
                }
                DataRe.Rows.Add(row);

                //年累
                row = DataRe.NewRow();
                row[0] = "年累";
                row[1] = yearSum.ToString();
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    string seriesId = SeriesInfo.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    string brandId = SeriesInfo.Rows[i]["CAR_BRAND_CODE"].ToString().Trim();
                    DataRow[] result = YearSaleRecord.Select(" CAR_SERIES_CODE ='" + seriesId + "' AND " +
                        "CAR_BRAND_CODE = '" + brandId + "' ");
                    if (result != null && result.Length > 0)
                    {
                        row[2 + i] = result[0]["NUM"];
                    }
                    else
                    {
                        row[2 + i] = 0;
                    }
                }
                DataRe.Rows.Add(row);

                //列合计
                for (int i = 2; i < DataRe.Rows.Count; i++)
                {
                    // Row totals cover the series columns only, so column 1 with the
                    // previous-month figures is not added in.
                    int sumCol = 0;
                    for (int j = 2; j < colLen - 1; j++)
                    {
                        sumCol += Convert.ToInt32(DataRe.Rows[i][j]);
                    }
                    DataRe.Rows[i][colLen - 1] = sumCol;
                }
                #endregion
            }
            else if (type == "3")
            {
                #region 库存
                // In the stock layout, rows are the enabled HOST warehouses from GetPVHouseInfo
                // rather than the warehouses with activity. No STAT_DATE is read, because both
                // dates come from the current clock.
                DataTable PVHouseInfo = this.GetPVHouseInfo(dicData);
                DataTable SeriesInfo = this.GetSeriesInfo(dicData);
                // Add throws if BEGIN_DATE is already in the dictionary.
                dicData.Add("BEGIN_DATE", DateTime.Now.ToString("yyyy-MM-dd"));
                DataTable StoreRecord = this.GetStoreRecord(dicData);
                // This is the last day of the previous month by the current clock: the first of
                // this month minus one day. It is formatted yyyy-MM-dd so GetStoreHistoryRecord
                // can compare it with DAILY_TIME as text.
                dicData["BEGIN_DATE"] = Convert.ToDateTime(Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-01").AddDays(-1)).ToString("yyyy-MM-dd");
                DataTable StoreHistoryRecord = this.GetStoreHistoryRecord(dicData);
                
                int colLen = 2 + SeriesInfo.Rows.Count + 1;
                for (int i = 0; i < colLen; i++)
                {
                    DataRe.Columns.Add("COLUMN" + (i + 1));
                }
                DataRow brandRow = DataRe.NewRow();
                DataRow seriesRow = DataRe.NewRow();
                brandRow[0] = "仓库";
                brandRow[1] = "上月库存";
                seriesRow[0] = "仓库";
                seriesRow[1] = "上月库存";
                for (int i = 0; i < SeriesInfo.Rows.Count; i++)
                {
                    brandRow[i + 2] = SeriesInfo.Rows[i]["CAR_BRAND_CN"];
                    seriesRow[i + 2] = SeriesInfo.Rows[i]["CAR_SERIES_CN"];
                }
                brandRow[colLen - 1] = "合计";
                seriesRow[colLen - 1] = "合计";
                DataRe.Rows.Add(brandRow);
                DataRe.Rows.Add(seriesRow);

                //库存
                int fromIndex = 2;
                // Warehouse rows start at index 2, after the two header rows, and fromIndex
                // records this for the grand-total row.
                for (int i = 0; i < PVHouseInfo.Rows.Count; i++)
                {
                    string houseNo = PVHouseInfo.Rows[i]["CAR_HOUSE_CODE"].ToString().Trim();
                    DataRow row = DataRe.NewRow();
                    row[0] = PVHouseInfo.Rows[i]["CAR_HOUSE_NAME"];
                    // Previous-month stock is per warehouse only and is looked up by warehouse
                    // code. A warehouse without a stored figure shows 0.
                    DataRow[] lastStoreHistoryRecord = StoreHistoryRecord.Select(" CAR_HOUSE_CODE ='" +houseNo+ "' ");
                    if (lastStoreHistoryRecord != null && lastStoreHistoryRecord.Length > 0)
                    {
                        row[1] = lastStoreHistoryRecord[0]["NUM"];
                    }
                    else
                    {
                        row[1] = "0";
                    }
                    for (int j = 0; j < SeriesInfo.Rows.Count; j++)
                    {
                        string seriesId = SeriesInfo.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                        string brandId = SeriesInfo.Rows[j]["CAR_BRAND_CODE"].ToString().Trim();
                        // The current stock cell is keyed by series, brand and warehouse, as
                        // GetStoreRecord groups it.
                        DataRow[] result = StoreRecord.Select(" CAR_SERIES_CODE ='" + seriesId + "' AND " +
                        "CAR_HOUSE_CODE ='" + houseNo + "' " + "AND CAR_BRAND_CODE = '" + brandId + "' ");

                        if (result != null && result.Length > 0)
                        {
                            row[2 + j] = result[0]["NUM"];
                        }
                        else
                        {
                            row[2 + j] = 0;
                        }
                    }
                    DataRe.Rows.Add(row);
                }
                // The grand-total row starts at column 1, so loop index i maps to column i+1.
                // Index 0 sums the previous-month column, and the rest sum the series columns.
                // With 3 series it fills columns 1 to 4 and leaves column 5 for the row-total
                // pass.
                DataRow sumOfHouseRow = DataRe.NewRow();
                sumOfHouseRow[0] = "总计";
                for (int i = 0; i < SeriesInfo.Rows.Count+1; i++)
                {
                    int sum = 0;
                    for (int j = fromIndex; j < fromIndex + PVHouseInfo.Rows.Count; j++)
                    {
                        if (DataRe.Rows[j][i + 1] != null && DataRe.Rows[j][i + 1].ToString().Trim() != "")
                        {
                            sum += Convert.ToInt32(DataRe.Rows[j][i + 1]);
                        }
                    }
                    sumOfHouseRow[i + 1] = sum;
                }
                DataRe.Rows.Add(sumOfHouseRow);

                //列合计
                for (int i = 2; i < DataRe.Rows.Count; i++)
                {
                    // As in the other layouts, the row total adds the series columns only, so the
                    // previous-month stock in column 1 is left out of it. The grand-total row also
                    // gets its total here.
                    int sumColInHouse = 0;
                    for (int j = 2; j < colLen - 1; j++)
                    {
                        sumColInHouse += Convert.ToInt32(DataRe.Rows[i][j]);
                    }
                    DataRe.Rows[i][colLen - 1] = sumColInHouse;
                }
                #endregion 
            }

            // For layouts 1 to 3 the first two rows are headers, and the column names COLUMN1 to
            // COLUMNn carry no meaning, so the labels must be read from those rows.
            return DataRe;
        }
    }
}
