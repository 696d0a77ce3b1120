/*
 * Builds a report of open net-sales orders as a DataTable, counting rows of T_VE_BU_OUTSTANDING
 * grouped by dealer and car series. The public entry reads SHOW_TYPE. For 1, 2 and 3 it fetches
 * two tables: a list of main stores and second-level outlets, and a table of grouped counts. It
 * sorts the list, then walks it once, writing a row per outlet and inserting parent and big-area
 * subtotal rows wherever consecutive names change, then closing 其他 and 总计 rows. Type 1 gives one
 * count column, type 2 one per car series, type 3 one per base series plus a 小计 column per series.
 * Any other type returns an order-level detail query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields. Each call works only on the dictionary passed in and the tables it queries,
    /// and every query method below creates its own SqlQueryParser, so calls share no state.
    /// </summary>
    public class DNetOrderRemainStatistics
    {
        #region 网络销售订单库存

        #region 合计

        /// <summary>
        /// 查询专营店
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryOrderRemainByMain(IDictionary<string, string> dicParam)
        {
            // Counts open orders held directly by main stores, one row per dealer, car series and
            // base series. The result has the same column names as QueryOrderRemainBySecond, so
            // the entry method can import these rows into that table and sum both kinds of outlet
            // with one set of helpers.
            SqlQueryParser oSql = new SqlQueryParser();
            // A.DLR_ID = A.PARENT_DLR_ID keeps only dealers that are their own parent. The
            // SEC_DLR_ID test keeps only orders with no second outlet, or whose second outlet is
            // the dealer itself, so no order is also counted by the second-outlet query.
            // PARENT_NAME and CHILD_NAME both carry the store's own short name, because a
            // main-store row stands for itself at both levels.
            oSql.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID, /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                COUNT(1) AS NUM /*数量*/
                           FROM T_VE_BU_OUTSTANDING          M,
                                V_CYVATRA_DLR_ORG_VE             A,
                                V_VE_BASE_CARTYPECONFIG_MV   B,
                                T_VE_BU_SALE_ORDER           C
                          WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.DLR_ID = A.PARENT_DLR_ID
                            AND M.SALE_ORDER_CODE = C.SALE_ORDER_CODE
                            AND M.DLR_ID = C.DLR_ID
                            AND (C.SEC_DLR_ID IS NULL OR C.DLR_ID = C.SEC_DLR_ID)
                            AND A.COMP_TYPE = 'D'
                               ");
            // Each filter is added only when its key is present and its value is not empty. The
            // brand code is written into the SQL text with single quotes doubled, so a value such
            // as O'B becomes 'O''B' and stays inside the literal.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                oSql.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
            }
            // The dealer scope is either the DLR_ID list given by the caller or, when it is absent
            // or empty, the dealer list returned for the current user. Either way the condition is
            // built by StringHelper.GetQueryConditionUseOr on M.DLR_ID, so the query is always
            // limited to some dealer set.
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
            }
            else
            {
                //根据当前登录用户查询所属大区和小区code组
                IDictionary<string, string> userParamDic = new Dictionary<string, string>();
                // USER_ID is read with the indexer and no ContainsKey check, so the caller has to
                // supply it whenever DLR_ID is missing or empty.
                userParamDic["USER_ID"] = dicParam["USER_ID"];

                DCommonRule oDCommonRule = new DCommonRule();
                string sDlrCode = oDCommonRule.QueryUserDealer(userParamDic);
                // The string returned by QueryUserDealer is passed straight to the same condition
                // builder that takes a caller's DLR_ID list.
                oSql.Sql(StringHelper.GetQueryConditionUseOr(sDlrCode, "M.DLR_ID", 600));
            }

            if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                // The two bounds select a single calendar day: a QUERY_DATE value D in YYYY-MM-DD
                // form keeps orders from D at 00:00 up to, but not including, D + 1 at 00:00. This
                // also covers orders that carry a time of day.
                oSql.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                oSql.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                // Configuration ids go through the same OR-condition builder as dealer ids, unlike
                // colours, which are turned into an IN list by ToQuotedInList.
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                // The comma-separated colour ids are re-quoted item by item, so an input of A1,
                // 'B2' becomes IN ('A1','B2').
                oSql.Sql(" AND M.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                oSql.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            // Only the exact value "0" adds the filter that keeps enabled dealers. A missing key
            // or any other value leaves dealers of every state in the count. IS_SUPPLY and IS_STOP
            // below follow the same rule.
            if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
            {
                oSql.Sql(" AND A.IS_ENABLE = '1'");
            }
            // With IS_SUPPLY equal to "0", only configurations whose supply status is SP or TP are
            // counted.
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
            {
                oSql.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            // With IS_STOP equal to "0", only enabled configurations are counted.
            if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
            {
                oSql.Sql(" AND B.IS_ENABLE = '1'");
            }

            // Grouping on the selected dealer columns and the series pair makes NUM the number of
            // outstanding rows per dealer and series/base pair. The helpers later add these NUM
            // values up along whichever keys they filter on.
            oSql.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");

            // The full parameter dictionary is handed to Query even though every condition above
            // was written as literal text.
            DataTable dt = oSql.Query(dicParam);

            return dt;
        }

        /// <summary>
        /// 查询二级网点
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryOrderRemainBySecond(IDictionary<string, string> dicParam)
        {
            // Counts open orders assigned to second-level outlets. Each outlet is labelled with
            // its parent's region names and the parent's name as PARENT_NAME, while CHILD_NAME and
            // DLR_ID belong to the outlet itself. GetSumbyDLR can therefore find an outlet's own
            // count, and the parent-level helpers can sum all outlets under one parent.
            SqlQueryParser oSql = new SqlQueryParser();
            // An order is tied to an outlet through W.SEC_DLR_ID, and the outlet to its parent
            // through A.PARENT_DLR_ID. A.DLR_ID <> C.DLR_ID drops outlets that are their own
            // parent, which QueryOrderRemainByMain counts instead.
            oSql.Sql(@"SELECT C.AREA_NAME, /*地区*/
                                C.BIG_AREA_NAME, /*大区*/
                                C.SMALL_AREA_NAME, /*小区*/
                                C.PROVINCE_NAME, /*省份*/
                                C.CITY_NAME, /*城市*/
                                C.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID,  /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                COUNT(1) AS NUM /*数量*/
                              FROM T_VE_BU_OUTSTANDING         M,
                                   T_VE_BU_SALE_ORDER          W,
                                   T_MDM_ORG_DLR               A,
                                   V_VE_BASE_CARTYPECONFIG_MV  B,
                                   V_CYVATRA_DLR_ORG_VE            C
                             WHERE M.SALE_ORDER_CODE = W.SALE_ORDER_CODE
                               AND W.SEC_DLR_ID = A.DLR_ID
                               AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                               AND A.PARENT_DLR_ID = C.DLR_ID
                               AND A.DLR_ID <> C.DLR_ID
                               AND A.COMP_TYPE = 'D'
                               ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                oSql.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
            }
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Here the dealer scope applies to the parent C, not the outlet, so a DLR_ID list
                // or the user's dealer list selects whole parents together with all their outlets.
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "C.DLR_ID", 600));
            }
            else
            {
                //根据当前登录用户查询所属大区和小区code组
                IDictionary<string, string> userParamDic = new Dictionary<string, string>();
                userParamDic["USER_ID"] = dicParam["USER_ID"];

                DCommonRule oDCommonRule = new DCommonRule();
                string sDlrCode = oDCommonRule.QueryUserDealer(userParamDic);
                oSql.Sql(StringHelper.GetQueryConditionUseOr(sDlrCode, "C.DLR_ID", 600));
            }

            if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                oSql.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                oSql.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                oSql.Sql(" AND M.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                oSql.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
            {
                // IS_DLR checks the parent's IS_ENABLE here, so an outlet under an enabled parent
                // is counted whatever its own state.
                oSql.Sql(" AND C.IS_ENABLE = '1'");
            }
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
            {
                oSql.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
            {
                oSql.Sql(" AND B.IS_ENABLE = '1'");
            }

            // Grouping includes the parent's short name as well as the outlet's id. Subtotals
            // matched by PARENT_NAME and the outlet rows matched by DLR_ID then read the same NUM
            // values.
            oSql.Sql(@" GROUP BY C.AREA_NAME, 
                                    C.BIG_AREA_NAME, 
                                    C.SMALL_AREA_NAME,
                                    C.PROVINCE_NAME, 
                                    C.CITY_NAME, 
                                    C.DLR_SHORT_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");

            DataTable dt = oSql.Query(dicParam);

            return dt;
        }

        /// <summary>
        /// 查询大区
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryOrderRemainByPV(IDictionary<string, string> dicParam)
        {
            // Counts open orders of dealers whose COMP_TYPE is 'P', grouped by car series and base
            // series only. The entry method uses the result for the 其他 row and adds it to the 总计
            // row when IS_PARNET is "1".
            SqlQueryParser oSql = new SqlQueryParser();
            // No dealer scope and no IS_DLR filter are applied. This count covers every 'P' dealer
            // matching the brand, date, vehicle and status filters, whichever user runs the
            // report.
            oSql.Sql(@"SELECT D.CAR_SERIES_CODE, /*车系*/
                               D.BASE_SERIES_CODE, /*基准车系*/
                               COUNT(1) AS NUM /*数量*/
                          FROM T_VE_BU_OUTSTANDING        M,
                               V_CYVATRA_DLR_ORG_VE           A,
                               V_VE_BASE_CARTYPECONFIG_MV D
                         WHERE M.DLR_ID = A.DLR_ID
                           AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                           AND A.COMP_TYPE = 'P' ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                oSql.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
            }
            if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                oSql.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                oSql.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                oSql.Sql(" AND M.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                oSql.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
            {
                oSql.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
            {
                oSql.Sql(" AND D.IS_ENABLE = '1'");
            }

            // With no dealer columns selected, NUM here is a count per series/base pair across all
            // 'P' dealers.
            oSql.Sql(@" GROUP BY D.CAR_SERIES_CODE,           
                                   D.BASE_SERIES_CODE   ");

            DataTable dt = oSql.Query(dicParam);

            return dt;
        }

        #endregion

        #region 明细

        /// <summary>
        /// 查询展厅行列信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetMainDLRInfo(IDictionary<string, string> dicData)
        {
            // Lists every main store in scope for the given brand, whether or not it has orders,
            // so stores with no orders still get a row with a count of 0. It returns the same
            // columns as GetSecondDLRInfo, so its rows can be imported into that table.
            SqlQueryParser oSql = new SqlQueryParser();
            // NET_TYPE is the fixed label '本店展厅' and NET_STATE maps IS_ENABLE '1' to one label and
            // anything else to the other. The four NVL columns give missing order numbers the
            // fixed value '9999' instead of null, so the later sort always has a value to compare.
            oSql.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                '本店展厅' AS NET_TYPE, /*网点类型*/
                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                A.DLR_ID,  /*专营店ID*/
                                NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM V_CYVATRA_DLR_ORG_VE           A,
                                 V_CYVATRA_ORG_BRAND_RELATION   B
                            WHERE A.DLR_ID = B.DLR_ID 
                              AND B.RELATION_TYPE = '0'
                              AND A.DLR_ID = A.PARENT_DLR_ID
                              AND A.COMP_TYPE = 'D' ");

            // The brand filter uses the named-parameter overload with the dictionary later given
            // to Query. It is added whenever the key exists, even if its value is empty, unlike
            // the count queries, which skip empty values.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                oSql.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VARCHAR);
            }

            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                // The caller's DLR_ID list is trimmed here before the condition is built, which
                // the count queries do not do.
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                //根据当前登录用户查询所属大区和小区code组
                IDictionary<string, string> userParamDic = new Dictionary<string, string>();
                userParamDic["USER_ID"] = dicData["USER_ID"];

                DCommonRule oDCommonRule = new DCommonRule();
                string sDlrCode = oDCommonRule.QueryUserDealer(userParamDic);
                // The user-dealer condition is built with 300 as the third argument, while the
                // caller-list branch above uses 600.
                oSql.Sql(StringHelper.GetQueryConditionUseOr(sDlrCode, "A.DLR_ID", 300));
            }
            if (dicData.ContainsKey("IS_DLR") && dicData["IS_DLR"].ToString().Trim() == "0")
            {
                oSql.Sql(" AND A.IS_ENABLE = '1' ");
            }

            DataTable dt = oSql.Query(dicData);

            return dt;
        }

        /// <summary>
        /// 查询二级网点行列信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetSecondDLRInfo(IDictionary<string, string> dicData)
        {
            // Lists every second-level outlet whose parent is in scope and related to the brand,
            // with the parent's region names and order numbers. Rows under one parent therefore
            // sort alongside that parent's main-store row.
            SqlQueryParser oSql = new SqlQueryParser();
            // NET_TYPE is the fixed label '授权型'. Brand relation and IS_DLR are checked on the
            // parent B, so an outlet appears whenever its parent qualifies.
            oSql.Sql(@"SELECT B.AREA_NAME, /*地区*/
                                B.BIG_AREA_NAME, /*大区*/
                                B.SMALL_AREA_NAME, /*小区*/
                                B.PROVINCE_NAME, /*省份*/
                                B.CITY_NAME, /*城市*/
                                B.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                '授权型' AS NET_TYPE, /*网点类型*/
                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                A.DLR_ID,  /*专营店ID*/
                                NVL(B.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(B.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(B.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(B.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM T_MDM_ORG_DLR              A,
                                 V_CYVATRA_DLR_ORG_VE           B,
                                 V_CYVATRA_ORG_BRAND_RELATION   C
                            WHERE A.PARENT_DLR_ID = B.DLR_ID
                            AND A.DLR_ID <> B.DLR_ID
                            AND B.DLR_ID = C.DLR_ID
                            AND C.RELATION_TYPE = '0'
                            AND A.COMP_TYPE = 'D' ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                oSql.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VARCHAR);
            }
            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"].ToString().Trim(), "B.DLR_ID", 600));
            }
            else
            {
                //根据当前登录用户查询所属大区和小区code组
                IDictionary<string, string> userParamDic = new Dictionary<string, string>();
                userParamDic["USER_ID"] = dicData["USER_ID"];

                DCommonRule oDCommonRule = new DCommonRule();
                string sDlrCode = oDCommonRule.QueryUserDealer(userParamDic);
                oSql.Sql(StringHelper.GetQueryConditionUseOr(sDlrCode, "B.DLR_ID", 300));
            }
            if (dicData.ContainsKey("IS_DLR") && dicData["IS_DLR"].ToString().Trim() == "0")
            {
                oSql.Sql(" AND B.IS_ENABLE = '1' ");
            }

            DataTable dt = oSql.Query(dicData);

            return dt;
        }

        /// <summary>
        /// 查询基准车系信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetBaseSeriesInfo(IDictionary<string, string> dicData)
        {
            // Returns the distinct car series and base series pairs allowed by the brand, supply
            // and stop filters. They come ordered by series order number and then base order
            // number, so all bases of one car series arrive in one run, which the type 3 layout
            // depends on.
            SqlQueryParser oSql = new SqlQueryParser();
            oSql.Sql(@"SELECT MM.CAR_SERIES_CODE, MM.BASE_SERIES_CODE
                          FROM (SELECT DISTINCT T.CAR_SERIES_CODE,
                                                T.BASE_SERIES_CODE,
                                                T.CAR_SERIES_ORDER_NO,
                                                T.BASE_SERIES_ORDER_NO
                                  FROM V_VE_BASE_CARTYPECONFIG_MV T
                                 WHERE 1 = 1 ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                oSql.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VARCHAR);
            }
            if (dicData.ContainsKey("IS_SUPPLY") && dicData["IS_SUPPLY"].ToString().Trim() == "0")
            {
                oSql.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("IS_STOP") && dicData["IS_STOP"].ToString().Trim() == "0")
            {
                oSql.Sql("  AND T.IS_ENABLE = '1' ");
            }

            // The order numbers are selected inside the subquery only so the outer query can sort
            // by them. The caller receives just the two codes.
            oSql.Sql(@" ) MM
                         ORDER BY MM.CAR_SERIES_ORDER_NO, MM.BASE_SERIES_ORDER_NO ");

            DataTable dt = oSql.Query(dicData);

            return dt;
        }

        /// <summary>
        /// 查询车系信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetCarSeriesInfo(IDictionary<string, string> dicData)
        {
            // Returns the distinct car series codes under the same brand, supply and stop filters
            // as GetBaseSeriesInfo, in series order. Type 2 uses one column per row, and type 3
            // uses the row count to size the table.
            SqlQueryParser oSql = new SqlQueryParser();
            oSql.Sql(@"SELECT CAR_SERIES_CODE FROM (SELECT DISTINCT T.CAR_SERIES_CODE,T.CAR_SERIES_ORDER_NO
                        FROM V_VE_BASE_CARTYPECONFIG_MV T 
                        WHERE 1=1   ");


            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                oSql.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VARCHAR);
            }
            if (dicData.ContainsKey("IS_SUPPLY") && dicData["IS_SUPPLY"].ToString().Trim() == "0")
            {
                oSql.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("IS_STOP") && dicData["IS_STOP"].ToString().Trim() == "0")
            {
                oSql.Sql("  AND T.IS_ENABLE = '1' ");
            }

            oSql.Sql(" ) MM ORDER BY CAR_SERIES_ORDER_NO ");

            DataTable dt = oSql.Query(dicData);

            return dt;
        }

        /// <summary>
        /// 查询网络销售订单库存统计报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryNetOrderRemainStatistics(IDictionary<string, string> dicData)
        {
            // SHOW_TYPE and IS_PARNET are read with the indexer and trimmed, so both keys have to
            // be present. A missing key fails before any query runs.
            string sShowType = dicData["SHOW_TYPE"].ToString().Trim();
            DataTable dt = new DataTable();
            DataTable dtMaiDLR = null;
            DataTable dtSecondDLR = null;
            #region 合计
            // For every SHOW_TYPE except "4", two tables are built: dtMaiDLR, the ordered list of
            // outlets that drives the report rows, and dtSecondDLR, the grouped counts that every
            // sum helper filters. A value other than 1 to 4 still builds them before the final
            // else returns the detail query.
            if (sShowType != "4")
            {
                // When IS_PARNET is "1", main stores are added to both tables by importing their
                // rows into the second-outlet tables. Otherwise only second-level outlets and
                // their orders appear, and main-store orders are left out of every figure.
                if (dicData["IS_PARNET"].ToString().Trim() == "1")
                {
                    //查询专营店（本店展厅）
                    DataTable PasentDLR = this.GetMainDLRInfo(dicData);
                    DataTable OrderRemainByMain = this.QueryOrderRemainByMain(dicData);
                    //查询二级网点
                    dtMaiDLR = this.GetSecondDLRInfo(dicData);
                    dtSecondDLR = this.QueryOrderRemainBySecond(dicData);
                    if (PasentDLR != null && PasentDLR.Rows.Count > 0)
                    {
                        foreach (DataRow dr in PasentDLR.Rows)
                        {
                            // ImportRow copies each row into the target table, filling columns by
                            // name. This works because the main and second-outlet queries return
                            // the same column names.
                            dtMaiDLR.ImportRow(dr);
                        }
                    }
                    if (OrderRemainByMain != null && OrderRemainByMain.Rows.Count > 0)
                    {
                        foreach (DataRow dr in OrderRemainByMain.Rows)
                        {
                            dtSecondDLR.ImportRow(dr);
                        }
                    }
                }
                else
                {
                    // Without IS_PARNET "1", the row list and the counts cover second-level
                    // outlets only.
                    dtMaiDLR = this.GetSecondDLRInfo(dicData);
                    dtSecondDLR = this.QueryOrderRemainBySecond(dicData);
                }
                // After the import the rows are grouped by query, not by region. Rows under one
                // parent carry the parent's four order numbers, so sorting on them brings each
                // parent's rows, and each big area's parents, next to each other. The subtotal
                // logic below depends on this.
                dtMaiDLR = dtMaiDLR.Sort(" ZONE_ORDER_NO,BIG_AREA_ORDER_NO,PROVINCE_ORDER_NO,DLR_ORDER_NO ");
            }
            #endregion

            if (sShowType == "1")
            {
                // Type 1 output has named columns, with the whole count in NUM.
                dt.Columns.Add("AREA_NAME");
                dt.Columns.Add("BIG_AREA_NAME");
                dt.Columns.Add("SMALL_AREA_NAME");
                dt.Columns.Add("PROVINCE_NAME");
                dt.Columns.Add("CITY_NAME");
                dt.Columns.Add("PARENT_NAME");
                dt.Columns.Add("CHILD_NAME");
                dt.Columns.Add("NET_STATE");
                dt.Columns.Add("NET_TYPE");
                dt.Columns.Add("NUM");

                #region 1.合计

                // Walks the sorted row list once. Before a row whose PARENT_NAME differs from the
                // previous row, it emits the previous parent's subtotal. If BIG_AREA_NAME also
                // changed, it then emits the previous big area's subtotal. For rows P1/X, P1/X,
                // P2/Y the output is P1, P1, 小计 P1, 小计 X, P2, 小计 P2, 小计 Y.
                for (int i = 0; i < dtMaiDLR.Rows.Count; i++)
                {
                    // A subtotal always describes the group just closed, so all its labels are
                    // taken from row i - 1, not from row i.
                    if (i > 0 && dtMaiDLR.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtMaiDLR.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow drSum = dt.NewRow();
                        drSum["AREA_NAME"] = dtMaiDLR.Rows[i - 1]["AREA_NAME"];
                        drSum["BIG_AREA_NAME"] = dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"];
                        drSum["SMALL_AREA_NAME"] = dtMaiDLR.Rows[i - 1]["SMALL_AREA_NAME"];
                        drSum["PROVINCE_NAME"] = dtMaiDLR.Rows[i - 1]["PROVINCE_NAME"];
                        drSum["CITY_NAME"] = dtMaiDLR.Rows[i - 1]["CITY_NAME"];
                        drSum["PARENT_NAME"] = dtMaiDLR.Rows[i - 1]["PARENT_NAME"];
                        drSum["CHILD_NAME"] = "小计";
                        drSum["NET_STATE"] = "小计";
                        drSum["NET_TYPE"] = "小计";
                        // The parent subtotal adds up every count row that matches all six labels:
                        // area, big area, small area, province, city and parent name. This covers
                        // the main store and all its outlets when both are present.
                        int iSum = this.GetSumByParentDLR(dtSecondDLR, drSum["AREA_NAME"].ToString().Trim(), drSum["BIG_AREA_NAME"].ToString().Trim(), drSum["SMALL_AREA_NAME"].ToString().Trim(), drSum["PROVINCE_NAME"].ToString().Trim(), drSum["CITY_NAME"].ToString().Trim(), drSum["PARENT_NAME"].ToString().Trim());
                        drSum["NUM"] = iSum;

                        dt.Rows.Add(drSum);
                    }
                    // This check runs after the parent check. At a big-area boundary the parent
                    // subtotal is written first and the big-area subtotal second, matching the
                    // nesting of the groups.
                    if (i > 0 && dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtMaiDLR.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow drSum = dt.NewRow();
                        drSum["AREA_NAME"] = dtMaiDLR.Rows[i - 1]["AREA_NAME"];
                        drSum["BIG_AREA_NAME"] = dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"];
                        drSum["SMALL_AREA_NAME"] = "小计";
                        drSum["PROVINCE_NAME"] = "小计";
                        drSum["CITY_NAME"] = "小计";
                        drSum["PARENT_NAME"] = "小计";
                        drSum["CHILD_NAME"] = "小计";
                        drSum["NET_STATE"] = "小计";
                        drSum["NET_TYPE"] = "小计";
                        drSum["NUM"] = this.GetSumByBigArea(dtSecondDLR, drSum["AREA_NAME"].ToString().Trim(), drSum["BIG_AREA_NAME"].ToString().Trim());

                        dt.Rows.Add(drSum);
                    }
                    // Each outlet row copies its labels from the row list. Its count is looked up
                    // separately, so an outlet with no orders shows 0.
                    DataRow dr = dt.NewRow();

                    dr["AREA_NAME"] = dtMaiDLR.Rows[i]["AREA_NAME"];
                    dr["BIG_AREA_NAME"] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                    dr["SMALL_AREA_NAME"] = dtMaiDLR.Rows[i]["SMALL_AREA_NAME"];
                    dr["PROVINCE_NAME"] = dtMaiDLR.Rows[i]["PROVINCE_NAME"];
                    dr["CITY_NAME"] = dtMaiDLR.Rows[i]["CITY_NAME"];
                    dr["PARENT_NAME"] = dtMaiDLR.Rows[i]["PARENT_NAME"];
                    dr["CHILD_NAME"] = dtMaiDLR.Rows[i]["CHILD_NAME"];
                    dr["NET_STATE"] = dtMaiDLR.Rows[i]["NET_STATE"];
                    dr["NET_TYPE"] = dtMaiDLR.Rows[i]["NET_TYPE"];
                    // The count is the outlet's own DLR_ID total from dtSecondDLR, summed over
                    // every series it has orders in.
                    dr["NUM"] = this.GetSumbyDLR(dtSecondDLR, dtMaiDLR.Rows[i]["DLR_ID"].ToString().Trim());

                    dt.Rows.Add(dr);

                    // The last group has no following row to trigger its subtotals, so they are
                    // written after the last row. This needs i > 0: a list with exactly one row
                    // gets no subtotal rows at all, and an empty list goes straight to the totals.
                    if (i == dtMaiDLR.Rows.Count - 1 && i > 0)
                    {
                        DataRow drSum = dt.NewRow();
                        drSum["AREA_NAME"] = dtMaiDLR.Rows[i]["AREA_NAME"];
                        drSum["BIG_AREA_NAME"] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                        drSum["SMALL_AREA_NAME"] = dtMaiDLR.Rows[i]["SMALL_AREA_NAME"];
                        drSum["PROVINCE_NAME"] = dtMaiDLR.Rows[i]["PROVINCE_NAME"];
                        drSum["CITY_NAME"] = dtMaiDLR.Rows[i]["CITY_NAME"];
                        drSum["PARENT_NAME"] = dtMaiDLR.Rows[i]["PARENT_NAME"];
                        drSum["CHILD_NAME"] = "小计";
                        drSum["NET_STATE"] = "小计";
                        drSum["NET_TYPE"] = "小计";
                        int iSum = this.GetSumByParentDLR(dtSecondDLR, drSum["AREA_NAME"].ToString().Trim(), drSum["BIG_AREA_NAME"].ToString().Trim(), drSum["SMALL_AREA_NAME"].ToString().Trim(), drSum["PROVINCE_NAME"].ToString().Trim(), drSum["CITY_NAME"].ToString().Trim(), drSum["PARENT_NAME"].ToString().Trim());
                        drSum["NUM"] = iSum;

                        dt.Rows.Add(drSum);

                        // Despite its name, this row repeats the big-area subtotal of the big area
                        // that was closed last, using the same AREA_NAME and BIG_AREA_NAME keys as
                        // the in-loop check.
                        DataRow drSumSmallArea = dt.NewRow();
                        drSumSmallArea["AREA_NAME"] = dtMaiDLR.Rows[i]["AREA_NAME"];
                        drSumSmallArea["BIG_AREA_NAME"] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                        drSumSmallArea["SMALL_AREA_NAME"] = "小计";
                        drSumSmallArea["PROVINCE_NAME"] = "小计";
                        drSumSmallArea["CITY_NAME"] = "小计";
                        drSumSmallArea["PARENT_NAME"] = "小计";
                        drSumSmallArea["CHILD_NAME"] = "小计";
                        drSumSmallArea["NET_STATE"] = "小计";
                        drSumSmallArea["NET_TYPE"] = "小计";
                        drSumSmallArea["NUM"] = this.GetSumByBigArea(dtSecondDLR, drSumSmallArea["AREA_NAME"].ToString().Trim(), drSumSmallArea["BIG_AREA_NAME"].ToString().Trim());

                        dt.Rows.Add(drSumSmallArea);
                    }
                }
                #endregion

                #region 2.大区

                // With IS_PARNET "1", a 其他 row holds the 'P' dealer count and 总计 adds it to
                // everything in dtSecondDLR. Otherwise 总计 is only the outlet count.
                if (dicData["IS_PARNET"].ToString().Trim() == "1")
                {
                    DataTable PVOrder = this.QueryOrderRemainByPV(dicData);
                    DataRow drOtherParent = dt.NewRow();
                    drOtherParent["AREA_NAME"] = "其他";
                    drOtherParent["BIG_AREA_NAME"] = "其他";
                    drOtherParent["SMALL_AREA_NAME"] = "其他";
                    drOtherParent["PROVINCE_NAME"] = "其他";
                    drOtherParent["CITY_NAME"] = "其他";
                    drOtherParent["PARENT_NAME"] = "其他";
                    drOtherParent["CHILD_NAME"] = "其他";
                    drOtherParent["NET_STATE"] = "其他";
                    drOtherParent["NET_TYPE"] = "其他";
                    // GetSumByPV adds up the NUM of every row returned by QueryOrderRemainByPV.
                    drOtherParent["NUM"] = this.GetSumByPV(PVOrder);
                    dt.Rows.Add(drOtherParent);

                    DataRow drSumParent = dt.NewRow();
                    drSumParent["AREA_NAME"] = "总计";
                    drSumParent["BIG_AREA_NAME"] = "总计";
                    drSumParent["SMALL_AREA_NAME"] = "总计";
                    drSumParent["PROVINCE_NAME"] = "总计";
                    drSumParent["CITY_NAME"] = "总计";
                    drSumParent["PARENT_NAME"] = "总计";
                    drSumParent["CHILD_NAME"] = "总计";
                    drSumParent["NET_STATE"] = "总计";
                    drSumParent["NET_TYPE"] = "总计";
                    // GetSumOrder adds every row of dtSecondDLR, which at this point holds both
                    // outlet and imported main-store counts.
                    drSumParent["NUM"] = this.GetSumOrder(dtSecondDLR) + this.GetSumByPV(PVOrder);
                    dt.Rows.Add(drSumParent);
                }
                else
                {
                    DataRow drSumParent = dt.NewRow();
                    drSumParent["AREA_NAME"] = "总计";
                    drSumParent["BIG_AREA_NAME"] = "总计";
                    drSumParent["SMALL_AREA_NAME"] = "总计";
                    drSumParent["PROVINCE_NAME"] = "总计";
                    drSumParent["CITY_NAME"] = "总计";
                    drSumParent["PARENT_NAME"] = "总计";
                    drSumParent["CHILD_NAME"] = "总计";
                    drSumParent["NET_STATE"] = "总计";
                    drSumParent["NET_TYPE"] = "总计";
                    drSumParent["NUM"] = this.GetSumOrder(dtSecondDLR);
                    dt.Rows.Add(drSumParent);
                }
                #endregion
            }
            else if (sShowType == "2")
            {
                // Type 2 puts labels in positional columns named COLUMN1 upward, with one count
                // column per car series and a total in the last column. The labels are written
                // into the first data row, not into column names.
                DataTable dtCar = this.GetCarSeriesInfo(dicData);
                //字段
                int iCol = 9 + dtCar.Rows.Count + 1;
                // Width is 9 label columns, one per car series, plus one total. With 3 series that
                // is 13 columns: indexes 0 to 8 hold labels, 9 to 11 hold series counts, and 12
                // holds the total.
                for (int i = 0; i < iCol; i++)
                {
                    dt.Columns.Add("COLUMN" + (i + 1));
                }
                //添加抬头
                DataRow drTHead = dt.NewRow();
                // This header row is added as an ordinary data row. Whatever displays the table
                // has to treat the first row as titles.
                drTHead[0] = "地区";
                drTHead[1] = "大区";
                drTHead[2] = "小区";
                drTHead[3] = "省份";
                drTHead[4] = "城市";
                drTHead[5] = "一级网点";
                drTHead[6] = "二级网点";
                drTHead[7] = "网点状态";
                drTHead[8] = "网点类型";
                for (int i = 0; i < dtCar.Rows.Count; i++)
                {
                    drTHead[9 + i] = dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                }
                // The last column, iCol - 1, is the row total, both in the header and in every
                // data and subtotal row.
                drTHead[iCol - 1] = "总计";
                //增加抬头行
                dt.Rows.Add(drTHead);
                for (int i = 0; i < dtMaiDLR.Rows.Count; i++)
                {
                    // The same parent and big-area boundary rules as type 1 apply. Each subtotal
                    // now also gets one count per car series in columns 9 onward, in the same
                    // order as dtCar.
                    if (i > 0 && dtMaiDLR.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtMaiDLR.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow drSum = dt.NewRow();
                        drSum[0] = dtMaiDLR.Rows[i - 1]["AREA_NAME"];
                        drSum[1] = dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"];
                        drSum[2] = dtMaiDLR.Rows[i - 1]["SMALL_AREA_NAME"];
                        drSum[3] = dtMaiDLR.Rows[i - 1]["PROVINCE_NAME"];
                        drSum[4] = dtMaiDLR.Rows[i - 1]["CITY_NAME"];
                        drSum[5] = dtMaiDLR.Rows[i - 1]["PARENT_NAME"];
                        drSum[6] = "小计";
                        drSum[7] = "小计";
                        drSum[8] = "小计";
                        for (int j = 0; j < dtCar.Rows.Count; j++)
                        {
                            // The per-series parent subtotal filters on the six parent labels plus
                            // CAR_SERIES_CODE, so across all series it adds up to the value
                            // written to the total column.
                            drSum[9 + j] = this.GetSumByParentDLRAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), dtCar.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }
                        int iSum = this.GetSumByParentDLR(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim());
                        drSum[iCol - 1] = iSum;
                        dt.Rows.Add(drSum);
                    }
                    if (i > 0 && dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtMaiDLR.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow drSum = dt.NewRow();
                        drSum[0] = dtMaiDLR.Rows[i - 1]["AREA_NAME"];
                        drSum[1] = dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"];
                        drSum[2] = "小计";
                        drSum[3] = "小计";
                        drSum[4] = "小计";
                        drSum[5] = "小计";
                        drSum[6] = "小计";
                        drSum[7] = "小计";
                        drSum[8] = "小计";
                        for (int j = 0; j < dtCar.Rows.Count; j++)
                        {
                            // Big-area series counts are matched only on AREA_NAME, BIG_AREA_NAME
                            // and series code.
                            drSum[9 + j] = this.GetSumByBigAreaAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), dtCar.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }
                        drSum[iCol - 1] = this.GetSumByBigArea(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim());
                        dt.Rows.Add(drSum);
                    }
                    DataRow dr = dt.NewRow();

                    dr[0] = dtMaiDLR.Rows[i]["AREA_NAME"];
                    dr[1] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                    dr[2] = dtMaiDLR.Rows[i]["SMALL_AREA_NAME"];
                    dr[3] = dtMaiDLR.Rows[i]["PROVINCE_NAME"];
                    dr[4] = dtMaiDLR.Rows[i]["CITY_NAME"];
                    dr[5] = dtMaiDLR.Rows[i]["PARENT_NAME"];
                    dr[6] = dtMaiDLR.Rows[i]["CHILD_NAME"];
                    dr[7] = dtMaiDLR.Rows[i]["NET_STATE"];
                    dr[8] = dtMaiDLR.Rows[i]["NET_TYPE"];
                    // The row total is written before the per-series cells. It comes from
                    // GetSumbyDLR rather than from adding the cells, so it also counts series that
                    // have no column under the current filters.
                    dr[iCol - 1] = this.GetSumbyDLR(dtSecondDLR, dtMaiDLR.Rows[i]["DLR_ID"].ToString().Trim());
                    for (int j = 0; j < dtCar.Rows.Count; j++)
                    {
                        // Each series cell is the outlet's count for that car series, looked up by
                        // its own DLR_ID.
                        dr[9 + j] = this.GetSumBySeries(dtSecondDLR, dtMaiDLR.Rows[i]["DLR_ID"].ToString().Trim(), dtCar.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                    }
                    dt.Rows.Add(dr);
                    // Trailing subtotals for the last parent and big area, under the same i > 0
                    // rule as type 1.
                    if (i == dtMaiDLR.Rows.Count - 1 && i > 0)
                    {
                        DataRow drSum = dt.NewRow();
                        drSum[0] = dtMaiDLR.Rows[i]["AREA_NAME"];
                        drSum[1] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                        drSum[2] = dtMaiDLR.Rows[i]["SMALL_AREA_NAME"];
                        drSum[3] = dtMaiDLR.Rows[i]["PROVINCE_NAME"];
                        drSum[4] = dtMaiDLR.Rows[i]["CITY_NAME"];
                        drSum[5] = dtMaiDLR.Rows[i]["PARENT_NAME"];
                        drSum[6] = "小计";
                        drSum[7] = "小计";
                        drSum[8] = "小计";
                        for (int j = 0; j < dtCar.Rows.Count; j++)
                        {
                            drSum[9 + j] = this.GetSumByParentDLRAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), dtCar.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }
                        int iSum = this.GetSumByParentDLR(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim());
                        drSum[iCol - 1] = iSum;
                        dt.Rows.Add(drSum);

                        DataRow drSumArea = dt.NewRow();
                        drSumArea[0] = dtMaiDLR.Rows[i]["AREA_NAME"];
                        drSumArea[1] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                        drSumArea[2] = "小计";
                        drSumArea[3] = "小计";
                        drSumArea[4] = "小计";
                        drSumArea[5] = "小计";
                        drSumArea[6] = "小计";
                        drSumArea[7] = "小计";
                        drSumArea[8] = "小计";
                        for (int j = 0; j < dtCar.Rows.Count; j++)
                        {
                            drSumArea[9 + j] = this.GetSumByBigAreaAndSeries(dtSecondDLR,
                                drSumArea[0].ToString().Trim(), drSumArea[1].ToString().Trim(), dtCar.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }

                        drSumArea[iCol - 1] = this.GetSumByBigArea(dtSecondDLR, drSumArea[0].ToString().Trim(), drSumArea[1].ToString().Trim());
                        dt.Rows.Add(drSumArea);
                    }
                }
                #region 大区
                // When IS_PARNET is "1", a 其他 row gets the 'P' dealer total and per-series counts.
                // The 总计 row's cells and total each add the 'P' count to the matching dtSecondDLR
                // count.
                if (dicData["IS_PARNET"].ToString().Trim() == "1")
                {
                    DataTable PVOrder = this.QueryOrderRemainByPV(dicData);
                    DataRow drOtherParent = dt.NewRow();
                    drOtherParent[0] = "其他";
                    drOtherParent[1] = "其他";
                    drOtherParent[2] = "其他";
                    drOtherParent[3] = "其他";
                    drOtherParent[4] = "其他";
                    drOtherParent[5] = "其他";
                    drOtherParent[6] = "其他";
                    drOtherParent[7] = "其他";
                    drOtherParent[8] = "其他";
                    //合计
                    drOtherParent[iCol - 1] = this.GetSumByPV(PVOrder);
                    // The grand total is computed once here and written into the 总计 row's last
                    // column further down.
                    int iSumAll = this.GetSumOrder(dtSecondDLR) + this.GetSumByPV(PVOrder);
                    //子项
                    for (int i = 0; i < dtCar.Rows.Count; i++)
                    {
                        string sCarSeries = dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        // Each series cell of the 其他 row counts only 'P' dealer orders for that
                        // series.
                        drOtherParent[9 + i] = this.GetSumByPVAndSeries(PVOrder, sCarSeries);
                    }
                    dt.Rows.Add(drOtherParent);

                    DataRow drSumParent = dt.NewRow();
                    drSumParent[0] = "总计";
                    drSumParent[1] = "总计";
                    drSumParent[2] = "总计";
                    drSumParent[3] = "总计";
                    drSumParent[4] = "总计";
                    drSumParent[5] = "总计";
                    drSumParent[6] = "总计";
                    drSumParent[7] = "总计";
                    drSumParent[8] = "总计";
                    drSumParent[iCol - 1] = iSumAll;
                    for (int i = 0; i < dtCar.Rows.Count; i++)
                    {
                        string sCarSeries = dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        // Each 总计 series cell is the 'P' count for the series plus the outlet
                        // count for the same series.
                        drSumParent[9 + i] = this.GetSumByPVAndSeries(PVOrder, sCarSeries) + this.GetSumOrderBySeries(dtSecondDLR, sCarSeries);
                    }
                    dt.Rows.Add(drSumParent);
                }
                else
                {
                    DataRow drSumParent = dt.NewRow();
                    drSumParent[0] = "总计";
                    drSumParent[1] = "总计";
                    drSumParent[2] = "总计";
                    drSumParent[3] = "总计";
                    drSumParent[4] = "总计";
                    drSumParent[5] = "总计";
                    drSumParent[6] = "总计";
                    drSumParent[7] = "总计";
                    drSumParent[8] = "总计";
                    // Without IS_PARNET "1", the 总计 row holds only outlet counts, in total and per
                    // series.
                    drSumParent[iCol - 1] = this.GetSumOrder(dtSecondDLR);
                    for (int i = 0; i < dtCar.Rows.Count; i++)
                    {
                        string sCarSeries = dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        drSumParent[9 + i] = this.GetSumOrderBySeries(dtSecondDLR, sCarSeries);
                    }
                    dt.Rows.Add(drSumParent);
                }
                #endregion
            }
            else if (sShowType == "3")
            {
                // Type 3 splits each car series into its base series columns and adds a 小计 column
                // after the last base of each series. It needs both the series list, for the
                // width, and the ordered base list, for the layout.
                DataTable dtCar = this.GetCarSeriesInfo(dicData);
                DataTable dtBaseSeries = this.GetBaseSeriesInfo(dicData);
                //字段
                int iCol = 9 + dtCar.Rows.Count + dtBaseSeries.Rows.Count + 1;
                // Width is 9 labels, one column per base series, one 小计 per car series, and one
                // total. For bases (S1,B1), (S1,B2), (S2,B3) that is 9 + 2 + 3 + 1 = 15 columns.
                // The columns written only fill this width when each car series forms a single run
                // in the base list.
                for (int i = 0; i < iCol; i++)
                {
                    dt.Columns.Add("COLUMN" + (i + 1));
                }
                //添加抬头
                DataRow drTHead = dt.NewRow();
                // Two header rows are built. drTHead repeats the car series code over every base
                // column and over that series' 小计 column. drTHeadBaseSeries holds the base codes
                // and the word 小计. Both are added as data rows.
                DataRow drTHeadBaseSeries = dt.NewRow();
                drTHead[0] = "地区";
                drTHead[1] = "大区";
                drTHead[2] = "小区";
                drTHead[3] = "省份";
                drTHead[4] = "城市";
                drTHead[5] = "一级网点";
                drTHead[6] = "二级网点";
                drTHead[7] = "网点状态";
                drTHead[8] = "网点类型";
                drTHeadBaseSeries[0] = "地区";
                drTHeadBaseSeries[1] = "大区";
                drTHeadBaseSeries[2] = "小区";
                drTHeadBaseSeries[3] = "省份";
                drTHeadBaseSeries[4] = "城市";
                drTHeadBaseSeries[5] = "一级网点";
                drTHeadBaseSeries[6] = "二级网点";
                drTHeadBaseSeries[7] = "网点状态";
                drTHeadBaseSeries[8] = "网点类型";
                // The column for base i is iPos + i. iPos starts at 9 and grows by one each time a
                // series ends, to skip the 小计 column written after it. For the example above, B1
                // goes to 9, B2 to 10, 小计 S1 to 11, B3 to 12 and 小计 S2 to 13.
                int iPos = 9;
                for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                {
                    string sBaseID = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                    string sSeriesID = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    drTHeadBaseSeries[iPos + i] = sBaseID;
                    drTHead[iPos + i] = sSeriesID;
                    // The last base always closes its series, so its 小计 column is written without
                    // comparing to a next row.
                    if (i == dtBaseSeries.Rows.Count - 1)
                    {
                        drTHeadBaseSeries[iPos + i + 1] = "小计";
                        drTHead[iPos + i + 1] = sSeriesID;
                    }
                    else
                    {
                        // A change of car series between this base and the next marks the end of
                        // the current series. Its 小计 column is written right after this base, and
                        // later bases shift one place to the right.
                        if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                        {
                            drTHeadBaseSeries[iPos + i + 1] = "小计";
                            drTHead[iPos + i + 1] = sSeriesID;
                            iPos++;
                        }
                    }
                }
                // The total goes in the final column, after the last series 小计 column.
                drTHead[iCol - 1] = "总计";
                drTHeadBaseSeries[iCol - 1] = "总计";

                //增加抬头行
                dt.Rows.Add(drTHead);
                dt.Rows.Add(drTHeadBaseSeries);

                // The data loop follows type 1 and type 2 for subtotal placement. Every row and
                // subtotal row walks the base list again with the same column arithmetic as the
                // header, so cells line up with their titles.
                for (int i = 0; i < dtMaiDLR.Rows.Count; i++)
                {
                    string sDlrID = dtMaiDLR.Rows[i]["DLR_ID"].ToString().Trim();
                    if (i > 0 && dtMaiDLR.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtMaiDLR.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow drSum = dt.NewRow();
                        drSum[0] = dtMaiDLR.Rows[i - 1]["AREA_NAME"];
                        drSum[1] = dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"];
                        drSum[2] = dtMaiDLR.Rows[i - 1]["SMALL_AREA_NAME"];
                        drSum[3] = dtMaiDLR.Rows[i - 1]["PROVINCE_NAME"];
                        drSum[4] = dtMaiDLR.Rows[i - 1]["CITY_NAME"];
                        drSum[5] = dtMaiDLR.Rows[i - 1]["PARENT_NAME"];
                        drSum[6] = "小计";
                        drSum[7] = "小计";
                        drSum[8] = "小计";
                        // iPos is reset to 9 before each walk of the base list. Otherwise
                        // positions would carry over from the previous row and every cell would
                        // shift right.
                        iPos = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string sBaseID = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string sSeriesID = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            // Each base cell of a parent subtotal filters on the six parent labels
                            // plus both series codes. The 小计 cell after a series' last base uses
                            // the same labels with the car series code only.
                            drSum[iPos + j] = this.GetSumByParentDLRAndBaseSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), sSeriesID, sBaseID);
                            if (j == dtBaseSeries.Rows.Count - 1)
                            {
                                drSum[iPos + j + 1] = this.GetSumByParentDLRAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), sSeriesID);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    drSum[iPos + j + 1] = this.GetSumByParentDLRAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), sSeriesID);
                                    iPos++;
                                }
                            }
                        }
                        // The parent total comes from the six labels alone, independent of the
                        // series columns.
                        int iSum = this.GetSumByParentDLR(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim());
                        drSum[iCol - 1] = iSum;

                        dt.Rows.Add(drSum);
                    }
                    if (i > 0 && dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtMaiDLR.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow drSum = dt.NewRow();
                        drSum[0] = dtMaiDLR.Rows[i - 1]["AREA_NAME"];
                        drSum[1] = dtMaiDLR.Rows[i - 1]["BIG_AREA_NAME"];
                        drSum[2] = "小计";
                        drSum[3] = "小计";
                        drSum[4] = "小计";
                        drSum[5] = "小计";
                        drSum[6] = "小计";
                        drSum[7] = "小计";
                        drSum[8] = "小计";
                        iPos = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string sBaseID = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string sSeriesID = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            // Big-area subtotals use the same column walk, keyed only on AREA_NAME
                            // and BIG_AREA_NAME.
                            drSum[iPos + j] = this.GetSumByBigAreaAndBaseSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), sSeriesID, sBaseID);
                            if (j == dtBaseSeries.Rows.Count - 1)
                            {
                                drSum[iPos + j + 1] = this.GetSumByBigAreaAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), sSeriesID);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    drSum[iPos + j + 1] = this.GetSumByBigAreaAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), sSeriesID);
                                    iPos++;
                                }
                            }
                        }
                        drSum[iCol - 1] = this.GetSumByBigArea(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim());
                        dt.Rows.Add(drSum);
                    }
                    DataRow dr = dt.NewRow();

                    dr[0] = dtMaiDLR.Rows[i]["AREA_NAME"];
                    dr[1] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                    dr[2] = dtMaiDLR.Rows[i]["SMALL_AREA_NAME"];
                    dr[3] = dtMaiDLR.Rows[i]["PROVINCE_NAME"];
                    dr[4] = dtMaiDLR.Rows[i]["CITY_NAME"];
                    dr[5] = dtMaiDLR.Rows[i]["PARENT_NAME"];
                    dr[6] = dtMaiDLR.Rows[i]["CHILD_NAME"];
                    dr[7] = dtMaiDLR.Rows[i]["NET_STATE"];
                    dr[8] = dtMaiDLR.Rows[i]["NET_TYPE"];
                    dr[iCol - 1] = this.GetSumbyDLR(dtSecondDLR, sDlrID);
                    // The outlet's row total is already written above, and the base walk now fills
                    // the cells between the labels and the total.
                    iPos = 9;
                    for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                    {
                        string sBaseID = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                        string sSeriesID = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                        // The series count is computed on every pass of the loop, but it is
                        // written only where a series ends, into that series' 小计 column.
                        int iSum = this.GetSumBySeries(dtSecondDLR, sDlrID, sSeriesID);
                        // Each base cell is the outlet's count for that exact car series and base
                        // series pair.
                        dr[iPos + j] = this.GetSumByBaseSeries(dtSecondDLR, sDlrID, sSeriesID, sBaseID);
                        if (j == dtBaseSeries.Rows.Count - 1)
                        {
                            dr[iPos + j + 1] = iSum;
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                dr[iPos + j + 1] = iSum;
                                iPos++;
                            }
                        }
                    }

                    dt.Rows.Add(dr);
                    // Trailing parent and big-area subtotals for the last group, built with the
                    // same base walk and the same i > 0 rule.
                    if (i == dtMaiDLR.Rows.Count - 1 && i > 0)
                    {
                        DataRow drSum = dt.NewRow();
                        drSum[0] = dtMaiDLR.Rows[i]["AREA_NAME"];
                        drSum[1] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                        drSum[2] = dtMaiDLR.Rows[i]["SMALL_AREA_NAME"];
                        drSum[3] = dtMaiDLR.Rows[i]["PROVINCE_NAME"];
                        drSum[4] = dtMaiDLR.Rows[i]["CITY_NAME"];
                        drSum[5] = dtMaiDLR.Rows[i]["PARENT_NAME"];
                        drSum[6] = "小计";
                        drSum[7] = "小计";
                        drSum[8] = "小计";
                        iPos = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string sBaseID = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string sSeriesID = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            drSum[iPos + j] = this.GetSumByParentDLRAndBaseSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), sSeriesID, sBaseID);
                            if (j == dtBaseSeries.Rows.Count - 1)
                            {
                                drSum[iPos + j + 1] = this.GetSumByParentDLRAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), sSeriesID);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    drSum[iPos + j + 1] = this.GetSumByParentDLRAndSeries(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim(), sSeriesID);
                                    iPos++;
                                }
                            }
                        }
                        int iSum = this.GetSumByParentDLR(dtSecondDLR, drSum[0].ToString().Trim(), drSum[1].ToString().Trim(), drSum[2].ToString().Trim(), drSum[3].ToString().Trim(), drSum[4].ToString().Trim(), drSum[5].ToString().Trim());
                        drSum[iCol - 1] = iSum;
                        dt.Rows.Add(drSum);

                        DataRow drSumArea = dt.NewRow();
                        drSumArea[0] = dtMaiDLR.Rows[i]["AREA_NAME"];
                        drSumArea[1] = dtMaiDLR.Rows[i]["BIG_AREA_NAME"];
                        drSumArea[2] = "小计";
                        drSumArea[3] = "小计";
                        drSumArea[4] = "小计";
                        drSumArea[5] = "小计";
                        drSumArea[6] = "小计";
                        drSumArea[7] = "小计";
                        drSumArea[8] = "小计";
                        iPos = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string sBaseID = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string sSeriesID = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                            drSumArea[iPos + j] = this.GetSumByBigAreaAndBaseSeries(dtSecondDLR, drSumArea[0].ToString().Trim(), drSumArea[1].ToString().Trim(), sSeriesID, sBaseID);
                            if (j == dtBaseSeries.Rows.Count - 1)
                            {
                                drSumArea[iPos + j + 1] = this.GetSumByBigAreaAndSeries(dtSecondDLR, drSumArea[0].ToString().Trim(), drSumArea[1].ToString().Trim(), sSeriesID);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    drSumArea[iPos + j + 1] = this.GetSumByBigAreaAndSeries(dtSecondDLR, drSumArea[0].ToString().Trim(), drSumArea[1].ToString().Trim(), sSeriesID);
                                    iPos++;
                                }
                            }
                        }
                        drSumArea[iCol - 1] = this.GetSumByBigArea(dtSecondDLR, drSumArea[0].ToString().Trim(), drSumArea[1].ToString().Trim());
                        dt.Rows.Add(drSumArea);
                    }
                }
                #region 大区
                // With IS_PARNET "1", the 其他 row is laid out with the same base walk from the 'P'
                // dealer counts. The 总计 row adds 'P' and outlet counts per base, per series 小计 and
                // overall.
                if (dicData["IS_PARNET"].ToString().Trim() == "1")
                {
                    DataTable PVOrder = this.QueryOrderRemainByPV(dicData);
                    DataRow drOtherParent = dt.NewRow();
                    drOtherParent[0] = "其他";
                    drOtherParent[1] = "其他";
                    drOtherParent[2] = "其他";
                    drOtherParent[3] = "其他";
                    drOtherParent[4] = "其他";
                    drOtherParent[5] = "其他";
                    drOtherParent[6] = "其他";
                    drOtherParent[7] = "其他";
                    drOtherParent[8] = "其他";
                    //合计
                    drOtherParent[iCol - 1] = this.GetSumByPV(PVOrder);
                    int iSumAll = this.GetSumOrder(dtSecondDLR) + this.GetSumByPV(PVOrder);
                    //子项
                    iPos = 9;
                    // For the 其他 row, base cells count 'P' orders per series and base pair, and 小计
                    // cells count 'P' orders per car series.
                    for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                    {
                        string sBaseID = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                        string sSeriesID = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        int iSum = this.GetSumByPVAndSeries(PVOrder, sSeriesID);
                        drOtherParent[iPos + i] = this.GetSumByPVAndBaseSeries(PVOrder, sSeriesID, sBaseID);
                        if (i == dtBaseSeries.Rows.Count - 1)
                        {
                            drOtherParent[iPos + i + 1] = iSum;
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                drOtherParent[iPos + i + 1] = iSum;
                                iPos++;
                            }
                        }
                    }
                    dt.Rows.Add(drOtherParent);

                    DataRow drSumParent = dt.NewRow();
                    drSumParent[0] = "总计";
                    drSumParent[1] = "总计";
                    drSumParent[2] = "总计";
                    drSumParent[3] = "总计";
                    drSumParent[4] = "总计";
                    drSumParent[5] = "总计";
                    drSumParent[6] = "总计";
                    drSumParent[7] = "总计";
                    drSumParent[8] = "总计";
                    drSumParent[iCol - 1] = iSumAll;
                    iPos = 9;
                    for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                    {
                        string sBaseID = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                        string sSeriesID = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();

                        // Each 总计 base cell adds the 'P' count and the outlet count for the same
                        // series and base pair. Series 小计 cells add the two per-series counts the
                        // same way.
                        drSumParent[iPos + i] = this.GetSumByPVAndBaseSeries(PVOrder, sSeriesID, sBaseID) + this.GetSumOrderByBaseSeries(dtSecondDLR, sSeriesID, sBaseID);
                        if (i == dtBaseSeries.Rows.Count - 1)
                        {
                            drSumParent[iPos + i + 1] = this.GetSumByPVAndSeries(PVOrder, sSeriesID) + this.GetSumOrderBySeries(dtSecondDLR, sSeriesID);
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                drSumParent[iPos + i + 1] = this.GetSumByPVAndSeries(PVOrder, sSeriesID) + this.GetSumOrderBySeries(dtSecondDLR, sSeriesID);
                                iPos++;
                            }
                        }
                    }
                    dt.Rows.Add(drSumParent);
                }
                else
                {
                    DataRow drSumParent = dt.NewRow();
                    drSumParent[0] = "总计";
                    drSumParent[1] = "总计";
                    drSumParent[2] = "总计";
                    drSumParent[3] = "总计";
                    drSumParent[4] = "总计";
                    drSumParent[5] = "总计";
                    drSumParent[6] = "总计";
                    drSumParent[7] = "总计";
                    drSumParent[8] = "总计";
                    // Without IS_PARNET "1", 总计 holds only outlet counts, laid out by the same
                    // base walk.
                    drSumParent[iCol - 1] = this.GetSumOrder(dtSecondDLR);
                    iPos = 9;
                    for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                    {
                        string sBaseID = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                        string sSeriesID = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        drSumParent[iPos + i] = this.GetSumOrderByBaseSeries(dtSecondDLR, sSeriesID, sBaseID);
                        if (i == dtBaseSeries.Rows.Count - 1)
                        {
                            drSumParent[iPos + i + 1] = this.GetSumOrderBySeries(dtSecondDLR, sSeriesID);
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                drSumParent[iPos + i + 1] = this.GetSumOrderBySeries(dtSecondDLR, sSeriesID);
                                iPos++;
                            }
                        }
                    }
                    dt.Rows.Add(drSumParent);
                }
                #endregion
            }
            else
            {
                // Every SHOW_TYPE other than 1, 2 and 3 lands here and returns one row per open
                // order instead of counts. Only for "4" is the earlier row-list work skipped.
                dt = this.QueryOrderRemainDetailByChild(dicData);
            }

            return dt;
        }

        /// <summary>
        /// 查询网络销售订单库存明细报表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryOrderRemainDetailByChild(IDictionary<string, string> dicParam)
        {
            // Returns one row per open order with dealer labels, vehicle descriptions, customer
            // fields and looked-up order type and state names. Second-outlet orders always appear;
            // main-store orders are added with UNION ALL only when IS_PARNET is "1".
            SqlQueryParser oSql = new SqlQueryParser();
            // Both selects are wrapped in one outer query so that the ORDER BY at the end sorts
            // the combined rows, not just the last select.
            oSql.Sql("SELECT * FROM ( ");
            // Second-outlet orders are joined to their outlet C through W.SEC_DLR_ID and to the
            // parent D through PARENT_DLR_ID. They carry the parent's region names, both dealer
            // names and the parent's order numbers. The two subqueries turn ORDER_TYPE and
            // SALE_ORDER_STATE codes into names from the lookup table.
            oSql.Sql(@" SELECT D.AREA_NAME,
                                D.BIG_AREA_NAME,
                                D.SMALL_AREA_NAME,
                                D.PROVINCE_NAME,
                                D.CITY_NAME,
                                D.DLR_SHORT_NAME AS DLR_NAME1,
                                C.DLR_SHORT_NAME AS DLR_NAME2,
                                '授权型' AS NET_TYPE, /*网点类型*/
                                DECODE(C.IS_ENABLE, '1', '营业', '非营业') AS NET_STATE, /*网点状态*/
                                NVL(D.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                NVL(D.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                NVL(D.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                NVL(D.DLR_ORDER_NO, '9999') DLR_ORDER_NO,
                                A.SALE_ORDER_CODE,
                                B.CAR_SERIES_CN || '/' || B.CAR_SERIES_CODE CAR_SERIES_CNCODE,
                                B.BASE_CAR_SERIES_CN || '/' || B.BASE_SERIES_CODE BASE_SERIES_CNCODE,
                                B.SMALL_CAR_TYPE_CODE,
                                B.CAR_CONFIG_CODE,
                                B.CAR_COLOR_NAMECODE,
                                B.CAR_INCOLOR_NAMECODE,
                                A.CUST_NAME,
                                A.CUST_MOBILE,
                                (SELECT LOOKUP_VALUE_NAME
                                    FROM T_CYVATRA_LOOKUP_VALUE
                                    WHERE LOOKUP_TYPE_CODE = 'VE0026'
                                    AND LOOKUP_VALUE_CODE = A.ORDER_TYPE) AS ORDER_TYPE,
                                (SELECT LOOKUP_VALUE_NAME
                                    FROM T_CYVATRA_LOOKUP_VALUE
                                    WHERE LOOKUP_TYPE_CODE = 'VE0020'
                                    AND LOOKUP_VALUE_CODE = A.SALE_ORDER_STATE) AS ORDER_STATE,
                                W.SALE_ORDER_DATE
                           FROM T_VE_BU_OUTSTANDING          A,
                                T_VE_BU_SALE_ORDER           W,
                                V_VE_BASE_CARTYPECONFIGCOLOR B,
                                T_MDM_ORG_DLR                C,
                                V_CYVATRA_DLR_ORG_VE             D
                            WHERE A.SALE_ORDER_CODE = W.SALE_ORDER_CODE
                            AND A.CAR_BRAND_CODE = W.CAR_BRAND_CODE
                            AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                            AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                            AND W.SEC_DLR_ID = C.DLR_ID
                            AND C.PARENT_DLR_ID = D.DLR_ID
                            AND C.DLR_ID <> D.DLR_ID
                            AND C.COMP_TYPE = 'D'  ");
            // The filters mirror the count queries: a brand literal with quotes doubled and a
            // one-day date range on A.SALE_ORDER_DATE.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                oSql.Sql(" AND A.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
            }
            if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                oSql.Sql(" AND A.SALE_ORDER_DATE >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                oSql.Sql(" AND A.SALE_ORDER_DATE < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
            }

            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // As in the second-outlet count, the dealer scope selects parents through
                // D.DLR_ID.
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "D.DLR_ID", 600));
            }
            else
            {
                //根据当前登录用户查询所属大区和小区code组
                IDictionary<string, string> userParamDic = new Dictionary<string, string>();
                userParamDic["USER_ID"] = dicParam["USER_ID"];

                DCommonRule oDCommonRule = new DCommonRule();
                string sDlrCode = oDCommonRule.QueryUserDealer(userParamDic);
                oSql.Sql(StringHelper.GetQueryConditionUseOr(sDlrCode, "D.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
            {
                oSql.Sql(" AND D.IS_ENABLE = '1' ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "A.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                oSql.Sql(" AND A.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                oSql.Sql(" AND A.CAR_INCOLOR_ID IN (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
            {
                oSql.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
            {
                oSql.Sql(" AND B.IS_ENABLE = '1'");
            }
            // This checks that IS_PARNET is not null before trimming, but still reads it with the
            // indexer, so the key has to be present.
            if (dicParam["IS_PARNET"] != null && dicParam["IS_PARNET"].ToString().Trim() == "1")
            {
                // UNION ALL keeps duplicate rows, and it needs the second select to return the
                // same number of columns in the same order as the first.
                oSql.Sql(" UNION ALL ");

                // Main-store orders are those with no second outlet, or with the store itself as
                // second outlet, held by a dealer that is its own parent. DLR_NAME2 is an empty
                // string and NET_TYPE is '本店展厅'.
                oSql.Sql(@" SELECT D.AREA_NAME,
                                    D.BIG_AREA_NAME,
                                    D.SMALL_AREA_NAME,
                                    D.PROVINCE_NAME,
                                    D.CITY_NAME,
                                    D.DLR_SHORT_NAME AS DLR_NAME1,
                                    '' AS DLR_NAME2,
                                    '本店展厅' AS NET_TYPE, /*网点类型*/
                                    DECODE(D.IS_ENABLE, '1', '营业', '非营业') AS NET_STATE, /*网点状态*/
                                    NVL(D.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                    NVL(D.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                    NVL(D.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                    NVL(D.DLR_ORDER_NO, '9999') DLR_ORDER_NO,
                                    A.SALE_ORDER_CODE,
                                    B.CAR_SERIES_CN || '/' || B.CAR_SERIES_CODE CAR_SERIES_CNCODE,
                                    B.BASE_CAR_SERIES_CN || '/' || B.BASE_SERIES_CODE BASE_SERIES_CNCODE,
                                    B.SMALL_CAR_TYPE_CODE,
                                    B.CAR_CONFIG_CODE,
                                    B.CAR_COLOR_NAMECODE,
                                    B.CAR_INCOLOR_NAMECODE,
                                    A.CUST_NAME,
                                    A.CUST_MOBILE,
                                    (SELECT LOOKUP_VALUE_NAME
                                        FROM T_CYVATRA_LOOKUP_VALUE
                                        WHERE LOOKUP_TYPE_CODE = 'VE0026'
                                        AND LOOKUP_VALUE_CODE = A.ORDER_TYPE) AS ORDER_TYPE,
                                    (SELECT LOOKUP_VALUE_NAME
                                        FROM T_CYVATRA_LOOKUP_VALUE
                                        WHERE LOOKUP_TYPE_CODE = 'VE0020'
                                        AND LOOKUP_VALUE_CODE = A.SALE_ORDER_STATE) AS ORDER_STATE,
                                    W.SALE_ORDER_DATE
                               FROM T_VE_BU_OUTSTANDING          A,
                                    T_VE_BU_SALE_ORDER           W,
                                    V_VE_BASE_CARTYPECONFIGCOLOR B,
                                    V_CYVATRA_DLR_ORG_VE             D
                                WHERE A.SALE_ORDER_CODE = W.SALE_ORDER_CODE
                                AND A.DLR_ID = W.DLR_ID
                                AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                                AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                                AND (W.SEC_DLR_ID IS NULL OR W.DLR_ID = W.SEC_DLR_ID)
                                AND A.DLR_ID = D.DLR_ID
                                AND D.DLR_ID = D.PARENT_DLR_ID
                                AND D.COMP_TYPE = 'D'  ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    oSql.Sql(" AND A.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
                }
                if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
                {
                    oSql.Sql(" AND A.SALE_ORDER_DATE >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                    oSql.Sql(" AND A.SALE_ORDER_DATE < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
                }
                if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    // This branch passes 300 as the third argument to the condition builder, where
                    // the first select passes 600.
                    oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "D.DLR_ID", 300));
                }
                else
                {
                    //根据当前登录用户查询所属大区和小区code组
                    IDictionary<string, string> userParamDic = new Dictionary<string, string>();
                    userParamDic["USER_ID"] = dicParam["USER_ID"];

                    DCommonRule oDCommonRule = new DCommonRule();
                    string sDlrCode = oDCommonRule.QueryUserDealer(userParamDic);
                    oSql.Sql(StringHelper.GetQueryConditionUseOr(sDlrCode, "D.DLR_ID", 300));
                }
                if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
                {
                    oSql.Sql(" AND D.IS_ENABLE = '1' ");
                }
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    oSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "A.CAR_CONFIG_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    oSql.Sql(" AND A.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    oSql.Sql(" AND A.CAR_INCOLOR_ID IN (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
                {
                    oSql.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
                {
                    oSql.Sql(" AND B.IS_ENABLE = '1'");
                }
            }
            // Rows are ordered only by the four parent order numbers, so rows that share them keep
            // no defined order among themselves.
            oSql.Sql(@") AA ORDER BY AA.ZONE_ORDER_NO, 
                                               AA.BIG_AREA_ORDER_NO,
                                               AA.PROVINCE_ORDER_NO, 
                                               AA.DLR_ORDER_NO ");
            DataTable dtResult = oSql.Query(dicParam);

            return dtResult;
        }
        #endregion
        #endregion

        /// <summary>
        /// 将逗号分隔的ID串转换为IN子句中的字符串常量列表
        /// </summary>
        /// <param name="sValues"></param>
        /// <returns></returns>
        private static string ToQuotedInList(string sValues)
        {
            // Builds the body of an SQL IN list from a comma-separated string. Each item is
            // trimmed, and if it is already wrapped in single quotes, the wrapper is removed and
            // doubled quotes inside are restored first. Each item is then quoted again with its
            // quotes doubled. An input of A1, 'B2' gives 'A1','B2'. An empty item, as in A1,,B2,
            // gives ''.
            List<string> lstItems = new List<string>();
            foreach (string sItem in sValues.Split(','))
            {
                string sValue = sItem.Trim();
                // The length check keeps a lone quote character from being treated as both the
                // opening and the closing quote.
                if (sValue.Length >= 2 && sValue.StartsWith("'") && sValue.EndsWith("'"))
                {
                    sValue = sValue.Substring(1, sValue.Length - 2).Replace("''", "'");
                }
                // Removing a wrapper first and quoting again means a value that arrives already
                // quoted is quoted only once, not twice.
                lstItems.Add("'" + sValue.Replace("'", "''") + "'");
            }
            // The items are joined with commas and no spaces. The callers add the surrounding IN (
            // ) text.
            return string.Join(",", lstItems.ToArray());
        }

        #region 获取合计

        /// <summary>
        /// 获取单个专营店合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strAreaName"></param>
        /// <param name="strBigAreaName"></param>
        /// <param name="strSmallAreaName"></param>
        /// <param name="strProviceName"></param>
        /// <param name="strCityName"></param>
        /// <param name="strDLRName"></param>
        /// <returns></returns>
        private int GetSumByParentDLR(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName, string strProviceName, string strCityName, string strDLRName)
        {
            //指定行列
            int iCount = 0;
            // Returns 0 for a null or empty table and for no matching rows. Otherwise it adds up
            // NUM over every count row whose six labels equal the arguments exactly, which makes
            // it the sum for one parent within one city.
            if (dt != null && dt.Rows.Count > 0)
            {
                // The labels are put inside single quotes in a DataTable.Select filter, so
                // matching is on the exact trimmed strings taken from the row list.
                DataRow[] dtArrange = dt.Select(" AREA_NAME ='" + strAreaName
                                        + "' AND BIG_AREA_NAME = '" + strBigAreaName
                                        + "' AND SMALL_AREA_NAME ='" + strSmallAreaName
                                        + "' AND PROVINCE_NAME ='" + strProviceName
                                        + "' AND CITY_NAME ='" + strCityName
                                        + "' AND PARENT_NAME ='" + strDLRName + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        // Convert.ToInt32 is applied to each NUM, so the total is an int whatever
                        // numeric type the query returned.
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }


        /// <summary>
        /// 获取专营店合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strAreaName"></param>
        /// <param name="strBigAreaName"></param>
        /// <param name="strSmallAreaName"></param>
        /// <param name="strProviceName"></param>
        /// <param name="strCityName"></param>
        /// <param name="strDLRName"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSumByParentDLRAndSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName, string strProviceName, string strCityName, string strDLRName, string strSeriesCode)
        {
            //指定行列
            int iCount = 0;
            // Same six-label filter as GetSumByParentDLR, limited further to one car series, so it
            // gives one series cell of a parent subtotal.
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dtArrange = dt.Select(" AREA_NAME ='" + strAreaName
                                        + "' AND BIG_AREA_NAME = '" + strBigAreaName
                                        + "' AND SMALL_AREA_NAME ='" + strSmallAreaName
                                        + "' AND PROVINCE_NAME ='" + strProviceName
                                        + "' AND CITY_NAME ='" + strCityName
                                        + "' AND PARENT_NAME ='" + strDLRName
                                        + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取专营店合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strAreaName"></param>
        /// <param name="strBigAreaName"></param>
        /// <param name="strSmallAreaName"></param>
        /// <param name="strProviceName"></param>
        /// <param name="strCityName"></param>
        /// <param name="strDLRName"></param>
        /// <param name="strSeriesCode"></param>
        /// <param name="strBaseSeriesCode"></param>
        /// <returns></returns>
        private int GetSumByParentDLRAndBaseSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName, string strProviceName, string strCityName, string strDLRName, string strSeriesCode, string strBaseSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Adds the base series code to the series filter, so it gives one base column of a
                // parent subtotal in type 3.
                DataRow[] dtArrange = dt.Select(" AREA_NAME ='" + strAreaName
                                        + "' AND BIG_AREA_NAME = '" + strBigAreaName
                                        + "' AND SMALL_AREA_NAME ='" + strSmallAreaName
                                        + "' AND PROVINCE_NAME ='" + strProviceName
                                        + "' AND CITY_NAME ='" + strCityName
                                        + "' AND PARENT_NAME ='" + strDLRName
                                        + "' AND CAR_SERIES_CODE ='" + strSeriesCode
                                        + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取专营店合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strDLRID"></param>
        /// <returns></returns>
        private int GetSumbyDLR(DataTable dt, string strDLRID)
        {
            //指定行列
            int iCount = 0;
            // Filters only on DLR_ID. The value is the outlet's own id in second-outlet rows and
            // the store's own id in imported main-store rows, so each report row gets exactly its
            // own orders.
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dtArrange = dt.Select(" DLR_ID ='" + strDLRID + "'");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取专营店
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strDLRID"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSumBySeries(DataTable dt, string strDLRID, string strSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Narrows the outlet's count to one car series, as used for type 2 cells and type
                // 3 series 小计 cells.
                DataRow[] dtArrange = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取基准车系合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strDLRID"></param>
        /// <param name="strSeriesCode"></param>
        /// <param name="strBaseSeriesCode"></param>
        /// <returns></returns>
        private int GetSumByBaseSeries(DataTable dt, string strDLRID, string strSeriesCode, string strBaseSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Narrows the outlet's count to one car series and base series pair, for type 3
                // base cells.
                DataRow[] dtArrange = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取大区合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strAreaName"></param>
        /// <param name="strBigAreaName"></param>
        /// <returns></returns>
        private int GetSumByBigArea(DataTable dt, string strAreaName, string strBigAreaName)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // A big area is identified by AREA_NAME together with BIG_AREA_NAME, so two big
                // areas with the same name in different areas are summed separately.
                DataRow[] dtArrange = dt.Select(" AREA_NAME ='" + strAreaName
                        + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取大区合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strAreaName"></param>
        /// <param name="strBigAreaName"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSumByBigAreaAndSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Big-area count for one car series, used in type 2 cells and type 3 series 小计
                // cells.
                DataRow[] dtArrange = dt.Select(" AREA_NAME ='" + strAreaName
                                        + "' AND BIG_AREA_NAME = '" + strBigAreaName
                                        + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取基准车系合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strAreaName"></param>
        /// <param name="strBigAreaName"></param>
        /// <param name="strSeriesCode"></param>
        /// <param name="strBaseSeriesCode"></param>
        /// <returns></returns>
        private int GetSumByBigAreaAndBaseSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSeriesCode, string strBaseSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Big-area count for one series and base pair, used in type 3 base cells.
                DataRow[] dtArrange = dt.Select(" AREA_NAME ='" + strAreaName
                                        + "' AND BIG_AREA_NAME = '" + strBigAreaName
                                        + "' AND CAR_SERIES_CODE ='" + strSeriesCode
                                        + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        #endregion

        #region 获取订单统计合计

        /// <summary>
        /// 获取二级网点订单统计合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetSumOrder(DataTable dt)
        {
            //指定行列
            int iCount = 0;
            // Adds NUM over every row of the table with no filter. Called with dtSecondDLR it
            // gives the outlet part of every 总计 row, and it returns 0 for a null or empty table.
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    iCount += Convert.ToInt32(dr["NUM"]);
                }                
            }
            return iCount;
        }


        /// <summary>
        /// 获取二级网点订单统计合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetSumOrderBySeries(DataTable dt, string strSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Adds NUM over all rows with the given car series, whatever the dealer, for the
                // series cells of the 总计 row.
                DataRow[] dtArrange = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// 获取二级网点订单统计合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetSumOrderByBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Adds NUM over all rows with the given series and base pair, for the base cells
                // of the type 3 总计 row.
                DataRow[] dtArrange = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' " +
                    " AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }

        #endregion

        #region 获取大区统计合计
        /// <summary>
        /// 本大区订单统计合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetSumByPV(DataTable dt)
        {
            //指定行列
            int iCount = 0;
            // Adds NUM over every row of the table from QueryOrderRemainByPV. This is the figure
            // shown in the 其他 total and added into 总计.
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    iCount += Convert.ToInt32(dr["NUM"]);
                }
            }
            return iCount;
        }

        /// <summary>
        /// 本大区订单统计合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetSumByPVAndSeries(DataTable dt, string strSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Filters the 'P' dealer counts on car series alone, for the series cells of the
                // 其他 row and for the 'P' part of the 总计 row.
                DataRow[] dtArrange = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }


        /// <summary>
        /// 本大区订单统计合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetSumByPVAndBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            //指定行列
            int iCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Filters the 'P' dealer counts on the series and base pair, for the type 3 base
                // cells of the 其他 and 总计 rows.
                DataRow[] dtArrange = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' " +
                    " AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dtArrange != null && dtArrange.Length > 0)
                {
                    foreach (DataRow dr in dtArrange)
                    {
                        iCount += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iCount;
        }
        #endregion
    }
}
