/*
 * Builds and runs the queries behind a daily sales statistics report, returning each result as a
 * DataTable. Each public method creates its own SqlQueryParser and works in a fixed order: it
 * appends a base SELECT with its joins and fixed WHERE text, then optional AND filters driven by
 * keys in dicParam, then a dealer restriction, then any GROUP BY or ORDER BY text, and finally
 * calls Query with the same dictionary. The dealer restriction uses a non-empty DLR_ID entry when
 * one is given; otherwise it uses the dealer IDs that DCommonRule.QueryUserDealer returns for the
 * USER_ID entry. The dealer-list method applies that restriction only in SHOW_MODE "1". Filters
 * that take several comma-separated values are written into the SQL text as quoted IN lists by the
 * private ToInList helper. The class has no fields, so calls share no state.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;

#endregion

namespace EVRILIO.DataAccess.Vehicle.Report {
    /// <summary>
    /// 【销售统计】销售日报统计
    /// </summary>
    public class DDailySaleStat {
        /// <summary>
        /// Turns comma-separated text into the inside of a SQL IN list. Each piece is trimmed,
        /// loses one pair of surrounding single quotes if it has them, has its inner quotes
        /// doubled, and is wrapped in quotes again. For example "A1, 'B2'" becomes "'A1','B2'", so
        /// quoted and bare input give the same list. An empty input gives '' (one empty literal),
        /// and an empty piece between two commas also becomes ''. A null argument throws
        /// NullReferenceException at Split; every caller reads the value through ToString and
        /// checks that it is non-empty first.
        /// </summary>
        private static string ToInList(string values) {
            List<string> items = new List<string>();
            foreach (string item in values.Split(',')) {
                string v = item.Trim();
                // The length check stops a lone quote character from being cut down by Substring.
                // A single ' stays as it is and is escaped below, which gives ''''. Two quotes on
                // their own ('') are stripped to an empty piece, which gives ''.
                if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'")) {
                    v = v.Substring(1, v.Length - 2);
                }
                // Doubling a quote is how SQL writes a quote inside a literal, so O'K becomes
                // 'O''K' and the piece cannot close the literal early. This matters because the
                // result is joined into the SQL text and is not bound as a parameter.
                items.Add("'" + v.Replace("'", "''") + "'");
            }
            // Pieces keep their input order, and duplicates are kept as they are; a repeated value
            // in an IN list matches the same rows as a single one.
            return string.Join(",", items.ToArray());
        }

        #region 1查询专营店

        /// <param name="dicParam">
        /// SHOW_MODE
        /// USER_ID
        /// </param>
        public DataTable QueryAllDLR(IDictionary<string, string> dicParam) {
            // Returns either the enabled dealers with their area hierarchy (SHOW_MODE "1") or the
            // areas of one brand (SHOW_MODE "2"). SHOW_MODE must be present, because the
            // dictionary indexer throws KeyNotFoundException for a missing key. The value is read
            // again for the brand filter and for the dealer restriction, so all three decisions
            // follow the same mode.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            string sqlQueryModuleText = string.Empty;
            string sqlOrder = string.Empty;
            // For any SHOW_MODE other than "1" or "2", both strings stay empty and no SELECT is
            // built here. What Query then returns depends on SqlQueryParser.
            if (dicParam["SHOW_MODE"] == "1") {
                // The join to T_MDM_ORG_DLR only keeps dealers whose IS_ENABLE is '1'; every
                // selected column comes from the view A. The text stops after the WHERE conditions
                // so that the dealer restriction can still be appended as AND clauses before
                // sqlOrder.
                sqlQueryModuleText = @"SELECT A.AREA_NAME, /*地区*/
                                           A.BIG_AREA_NAME, /*大区*/
                                           A.SMALL_AREA_NAME, /*小区*/
                                           A.PROVINCE_NAME, /*省份*/
                                           A.CITY_NAME, /*城市*/
                                           A.DLR_SHORT_NAME, /*专营店简称*/
                                           A.DLR_ID
                                      FROM T_MDM_ORG_DLR M, V_CYVATRA_DLR_ORG_VE A
                                     WHERE M.DLR_ID = A.DLR_ID
                                       AND M.IS_ENABLE='1'";
                // The sort goes from zone down to dealer order number, so rows come out grouped by
                // hierarchy. The sort columns are not selected, which SQL allows in a plain query
                // without DISTINCT or GROUP BY.
                sqlOrder = @"ORDER BY A.ZONE_ORDER_NO,
                                            A.BIG_AREA_ORDER_NO,
                                            A.SMALL_AREA_ORDER_NO,
                                            A.PROVINCE_ORDER_NO,
                                            A.CITY_ORDER_NO,
                                            A.DLR_ORDER_NO";
            } else if (dicParam["SHOW_MODE"] == "2") {
                // WHERE 1 = 1 lets the brand filter below attach as an AND clause. This mode has
                // no ORDER BY, so the database decides the row order.
                sqlQueryModuleText = "SELECT A.AREA_NAME, A.AREA_ID FROM V_CYVATRA_VE_AREA_BRAND A WHERE 1 = 1 ";
                sqlOrder = "";
            }
            sqlQuery.Sql(sqlQueryModuleText);
            if (dicParam["SHOW_MODE"] == "2") {
                // The brand filter is added only in mode 2. The fragment refers to @CAR_BRAND_CODE
                // and is tied to the CAR_BRAND_CODE key of the dictionary that is later handed to
                // Query.
                sqlQuery.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar2);
            }

            #region 1.1.1权限数据控制

            // Only the dealer list is limited to permitted dealers. The area list in mode 2 is not
            // restricted by user or dealer.
            if (dicParam["SHOW_MODE"] == "1") {
                // A non-empty DLR_ID from the caller is used as given, and the user lookup is
                // skipped completely. ToString on a string value returns that same string, so this
                // check is a plain emptiness test.
                if (dicParam.ContainsKey("DLR_ID") && (dicParam["DLR_ID"].ToString()) != string.Empty) {
                    #region--<1.1使用页面参数>

                    // Builds the condition on M.DLR_ID from the ID text. Every dealer restriction
                    // in this class calls the same helper with 600 as its third argument, naming
                    // M.DLR_ID or A.DLR_ID.
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));

                    #endregion
                } else {
                    #region 1.1.1.1传递查询参数

                    // A new dictionary holding only USER_ID goes to QueryUserDealer, so none of
                    // the report's other keys reach that lookup. USER_ID must be present in
                    // dicParam, or the indexer throws KeyNotFoundException.
                    IDictionary<string, string> dicParams = new Dictionary<string, string>();
                    dicParams["USER_ID"] = dicParam["USER_ID"];

                    #endregion

                    DCommonRule commonRule = new DCommonRule();
                    // The user's dealer IDs come back as one string and go into the same condition
                    // builder that a caller-supplied DLR_ID would use.
                    string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "M.DLR_ID", 600));
                }
            }


            #endregion

            #region 1.2.3查询方法按照习惯设置方法体

            // Appended last so that every AND fragment above ends up inside the WHERE clause. In
            // mode 2 this appends an empty string.
            sqlQuery.Sql(sqlOrder);

            #endregion

            #region 1.3.4方法体返回

            // Query receives the whole caller dictionary, including keys such as SHOW_MODE and
            // USER_ID that no fragment refers to.
            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion

        #region 2查询销售订单

        /// <summary>
        /// Sums PUR_QTY from the sale feature report into one NUM per dealer and per combination of
        /// car configuration, colour and interior. Rows can be filtered by brand, a sale-order date
        /// range, a single day, a month, dealers and series.
        /// </summary>
        public DataTable QuerySaleOrder(IDictionary<string, string> dicParam) {
            string strValue = string.Empty;
            string orderFormat = string.Empty;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            #region 2.1.1拼接sql查询按条件查询

            // M is joined to the dealer view A on DLR_ID, to brand B on CAR_BRAND_CODE (enabled
            // brands only), and to C on the configuration, colour and interior IDs together. These
            // are inner joins, so a report row with no match in any of the three is left out of
            // the totals.
            strValue = @"SELECT A.AREA_NAME, /*地区*/
                                 A.AREA_ID,
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_ID,
                               A.DLR_SHORT_NAME, /*专营店简称*/
                               B.CAR_BRAND_CN, /*品牌*/
                               C.CAR_SERIES_ID,
                               C.CAR_SERIES_CNCODE, /*车系*/
                               C.BASE_SERIES_CNCODE, /*基准车系*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类*/
                               C.CAR_CONFIG_CODE, /*车型配置18位码*/
                               C.CAR_COLOR_NAMECODE, /*颜色*/
                               C.CAR_INCOLOR_NAMECODE, /*内饰*/
                               SUM(M.PUR_QTY) AS NUM /*数量*/,
                               A.ZONE_ORDER_NO,
                               A.BIG_AREA_ORDER_NO,
                               A.SMALL_AREA_ORDER_NO,
                               A.PROVINCE_ORDER_NO,
                               A.CITY_ORDER_NO,
                               A.ORDER_NO,
                               C.CAR_BRAND_CODE,
                               C.SERIES_ORDER_NO,
                               C.BASE_SERIES_ORDER_NO,
                               C.SMALL_CAR_TYPE_ORDER_NO,
                               C.CAR_CONFIG_ORDER_NO
                          FROM T_VE_BU_SALE_FEAT_REPORT     M,
                               V_CYVATRA_DLR_ORG_VE               A,
                               T_MDM_CAR_BRAND              B,
                               V_VE_BASE_CARTYPECONFIGCOLOR C
                         WHERE M.DLR_ID = A.DLR_ID
                           AND M.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                           AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = C.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           AND B.IS_ENABLE = '1'";
            // The GROUP BY lists every selected column that is not aggregated, as SQL requires
            // alongside SUM, so each NUM is one total per dealer and configuration, colour and
            // interior combination. The order-number columns are grouped as well because they are
            // selected and the ORDER BY uses them. This text is kept apart so it can be appended
            // after the filters.
            orderFormat = @"GROUP BY A.AREA_NAME,
                                   A.AREA_ID,
                                  A.BIG_AREA_NAME,
                                  A.SMALL_AREA_NAME,
                                  A.PROVINCE_NAME,
                                  A.CITY_NAME,
                                  A.DLR_ID,
                                  A.DLR_SHORT_NAME,
                                  B.CAR_BRAND_CN,
                                  C.CAR_SERIES_ID,
                                  C.CAR_SERIES_CNCODE,
                                  C.BASE_SERIES_CNCODE,
                                  C.SMALL_CAR_TYPE_CN,
                                  C.CAR_CONFIG_CODE,
                                  C.CAR_COLOR_NAMECODE,
                                  C.CAR_INCOLOR_NAMECODE,
                                  A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO
                         ORDER BY A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO";
            // The base text has to go in first, because every later fragment starts with AND and
            // needs the WHERE clause already open.
            sqlQuery.Sql(strValue);
            //1.2.3查询方法按照习惯设置方法体

            sqlQuery.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            // BEGIN_DATE is trimmed both here and in SQL, so a value of only spaces is skipped. It
            // must match the 'yyyy-MM-dd' pattern, and the added ' 0:00:00' makes the lower bound
            // the start of that day.
            if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "") {
                sqlQuery.Sql("BEGIN_DATE",
                             " AND M.SALE_ORDER_DATE >= TO_DATE(TRIM(@BEGIN_DATE) || ' 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ",
                             DbDataType.Varchar2);
            }
            // The added ' 23:59:59' makes END_DATE include the whole day down to the second. The
            // two bounds are checked separately, so either one may be given alone.
            if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "") {
                sqlQuery.Sql("END_DATE",
                             " AND M.SALE_ORDER_DATE <= TO_DATE(TRIM(@END_DATE) || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ",
                             DbDataType.Varchar2);
            }
            // TODAY is compared with the sale date formatted as YYYYMMDD, so it must be eight
            // digits with no separators. Unlike the range bounds it is not trimmed, and it is
            // ANDed with any range that is also given.
            if ((dicParam.ContainsKey("TODAY")) && dicParam["TODAY"].ToString() != string.Empty) {
                sqlQuery.Sql("TODAY", "AND TO_CHAR(M.SALE_ORDER_DATE,'YYYYMMDD')=@TODAY", DbDataType.Varchar2);
            }
            // MONTH must be six digits in YYYYMM form. If TODAY is set too, both conditions must
            // hold, so a day outside that month returns no rows.
            if ((dicParam.ContainsKey("MONTH")) && dicParam["MONTH"].ToString() != string.Empty) {
                sqlQuery.Sql("MONTH", "AND TO_CHAR(M.SALE_ORDER_DATE,'YYYYMM')=@MONTH", DbDataType.Varchar2);
            }

            #endregion

            #region 2.2.1权限数据控制

            // Unlike QueryAllDLR, the dealer restriction here does not depend on any mode. When
            // DLR_ID is missing or empty, USER_ID is required.
            if ((dicParam.ContainsKey("DLR_ID")) && dicParam["DLR_ID"].ToString() != string.Empty) {
                #region--<1.1使用页面参数>

                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));

                #endregion
            } else {
                #region 1.1.1.1传递查询参数

                // Only USER_ID is copied across, so QueryUserDealer sees none of the date or
                // series keys.
                IDictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams["USER_ID"] = dicParam["USER_ID"];

                #endregion

                DCommonRule commonRule = new DCommonRule();
                string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "M.DLR_ID", 600));
            }

            #endregion

            #region 2.2.2通用查询参数设置

            // Callers must pass the series under the key CAR_SERIRS, spelled exactly like that.
            // Its value is matched against C.CAR_SERIES_ID.
            if (dicParam.ContainsKey("CAR_SERIRS") && dicParam["CAR_SERIRS"].ToString() != string.Empty) {
                sqlQuery.Sql("CAR_SERIRS", "   AND C.CAR_SERIES_ID = @CAR_SERIRS", DbDataType.Varchar2);
            }

            #endregion

            #region 2.2.3查询方法按照习惯设置方法体

            // GROUP BY and ORDER BY are appended only after every filter. Appended earlier, the
            // AND fragments would land after ORDER BY and the statement would no longer parse.
            sqlQuery.Sql(orderFormat);

            #endregion

            #region 2.2.4方法体返回

            // Each returned row carries the hierarchy and car columns plus NUM, the summed
            // quantity.
            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion

        #region 3查询库存订单

        /// <summary>
        /// Same structure as QuerySaleOrder, but it sums PUR_QTY from the purchase feature report
        /// and filters on PUR_DATE. It adds DOUBLE_MONTH and YEAR filters and has no BEGIN_DATE or
        /// END_DATE range.
        /// </summary>
        public DataTable QuerySaleOutStandOrder(IDictionary<string, string> dicParam) {
            #region--<1方法体内部变量声明>

            string strValues = string.Empty;
            string orderFormat = string.Empty;
            SqlQueryParser sqlQuery = new SqlQueryParser();

            #endregion

            #region 3.1.1查询订单

            // The selected columns and joins match QuerySaleOrder, so both results have the same
            // column names; only the source table M differs.
            strValues = @"SELECT A.AREA_NAME, /*地区*/
                                 A.AREA_ID,
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_ID,
                               A.DLR_SHORT_NAME, /*专营店简称*/
                               B.CAR_BRAND_CN, /*品牌*/
                               C.CAR_SERIES_ID,
                               C.CAR_SERIES_CNCODE, /*车系*/
                               C.BASE_SERIES_CNCODE, /*基准车系*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类*/
                               C.CAR_CONFIG_CODE, /*车型配置18位码*/
                               C.CAR_COLOR_NAMECODE, /*颜色*/
                               C.CAR_INCOLOR_NAMECODE, /*内饰*/
                               SUM(M.PUR_QTY) AS NUM /*数量*/,
                               A.ZONE_ORDER_NO,
                               A.BIG_AREA_ORDER_NO,
                               A.SMALL_AREA_ORDER_NO,
                               A.PROVINCE_ORDER_NO,
                               A.CITY_ORDER_NO,
                               A.ORDER_NO,
                               C.CAR_BRAND_CODE,
                               C.SERIES_ORDER_NO,
                               C.BASE_SERIES_ORDER_NO,
                               C.SMALL_CAR_TYPE_ORDER_NO,
                               C.CAR_CONFIG_ORDER_NO
                          FROM T_VE_BU_PUR_FEAT_REPORT     M,
                               V_CYVATRA_DLR_ORG_VE               A,
                               T_MDM_CAR_BRAND              B,
                               V_VE_BASE_CARTYPECONFIGCOLOR C
                         WHERE M.DLR_ID = A.DLR_ID
                           AND M.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                           AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = C.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           AND B.IS_ENABLE = '1'";
            // The grouping matches QuerySaleOrder, so NUM is one PUR_QTY total per dealer and
            // configuration, colour and interior combination.
            orderFormat = @"GROUP BY A.AREA_NAME,
                                   A.AREA_ID,
                                  A.BIG_AREA_NAME,
                                  A.SMALL_AREA_NAME,
                                  A.PROVINCE_NAME,
                                  A.CITY_NAME,
                                  A.DLR_ID,
                                  A.DLR_SHORT_NAME,
                                  B.CAR_BRAND_CN,
                                  C.CAR_SERIES_ID,
                                  C.CAR_SERIES_CNCODE,
                                  C.BASE_SERIES_CNCODE,
                                  C.SMALL_CAR_TYPE_CN,
                                  C.CAR_CONFIG_CODE,
                                  C.CAR_COLOR_NAMECODE,
                                  C.CAR_INCOLOR_NAMECODE,
                                  A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO
                         ORDER BY A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO";
            // Base text first, so the brand, date and dealer fragments below attach to its WHERE
            // clause.
            sqlQuery.Sql(strValues);

            #endregion

            #region 3.1.2根据查询参数

            //根据不同的查询参数设置查询语句
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);

            // TODAY is eight digits in YYYYMMDD form, compared with PUR_DATE formatted the same
            // way.
            if (dicParam.ContainsKey("TODAY") && dicParam["TODAY"].ToString() != string.Empty) {
                sqlQuery.Sql("TODAY", "AND TO_CHAR(M.PUR_DATE,'YYYYMMDD')=@TODAY", DbDataType.Varchar2);
            }
            if (dicParam.ContainsKey("MONTH") && dicParam["MONTH"].ToString() != string.Empty) {
                sqlQuery.Sql("MONTH", "AND TO_CHAR(M.PUR_DATE,'YYYYMM')=@MONTH", DbDataType.Varchar2);
            }
            // DOUBLE_MONTH holds several six-digit YYYYMM values separated by commas. ToInList
            // quotes and escapes each one because the list is written into the SQL text and not
            // bound. If MONTH is also set, the two are ANDed, so only rows in MONTH that is also
            // in the list remain.
            if (dicParam.ContainsKey("DOUBLE_MONTH") && dicParam["DOUBLE_MONTH"].ToString() != string.Empty) {
                sqlQuery.Sql("AND TO_CHAR(M.PUR_DATE,'YYYYMM') IN (" + ToInList(dicParam["DOUBLE_MONTH"].ToString()) + ")");
            }
            // YEAR is four digits, compared with PUR_DATE formatted as YYYY. It is ANDed with any
            // day or month filter.
            if (dicParam.ContainsKey("YEAR") && dicParam["YEAR"].ToString() != string.Empty) {
                sqlQuery.Sql("YEAR", "AND TO_CHAR(M.PUR_DATE,'YYYY')=@YEAR", DbDataType.Varchar2);
            }

            #endregion

            #region 3.1.3权限数据控制

            // The dealer restriction is on M.DLR_ID, in the same way as the sale-order query.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty) {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
            } else {
                #region 3.1.3.1传递查询参数

                // The lookup dictionary carries only USER_ID, and that key must exist in dicParam
                // when DLR_ID is missing or empty.
                IDictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams["USER_ID"] = dicParam["USER_ID"];

                #endregion

                DCommonRule commonRule = new DCommonRule();
                string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "M.DLR_ID", 600));
            }

            #endregion

            #region 3.1.4通用的查询参数设置

            // This uses the same CAR_SERIRS key as the other report methods.
            if (dicParam.ContainsKey("CAR_SERIRS") && dicParam["CAR_SERIRS"].ToString() != string.Empty) {
                sqlQuery.Sql("CAR_SERIRS", "   AND C.CAR_SERIES_ID = @CAR_SERIRS", DbDataType.Varchar2);
            }

            #endregion

            #region 3.1.5查询方法按照习惯拼接语句

            // Grouping and ordering go last so that all the AND conditions above stay inside
            // WHERE.
            sqlQuery.Sql(orderFormat);

            #endregion

            #region 3.1.6方法体返回

            // Returns one NUM per dealer and configuration, colour and interior combination.
            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion

        #region 4查询目标量

        /// <summary>
        /// Returns monthly target rows per dealer, with TARGET_VALUE as NUM and the series taken
        /// from T_VE_DB_VE_CARTYPE_DIVIDE through CARTYPE_DIVIDE_ID. There is no GROUP BY, so each
        /// matching target row is its own result row and nothing is summed.
        /// </summary>
        public DataTable QueryTarget(IDictionary<string, string> dicParam) {
            #region--<1方法体内部变量声明>

            SqlQueryParser sqlQuery = new SqlQueryParser();

            #endregion

            #region 4.1.1拼接sql

            // WHERE 1 = 1 is followed by the join conditions as AND lines, and the trailing line
            // break keeps the next fragment apart from the last condition.
            sqlQuery.Sql(@"SELECT A.AREA_NAME, /*地区*/
                               A.AREA_ID,
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_ID,
                               A.DLR_SHORT_NAME, /*专营店简称*/
                               B.CAR_SERIES_ID,
                               M.TARGET_VALUE AS NUM
                          FROM T_VE_BU_PUR_MONTH_TARGET  M,
                               T_VE_DB_VE_CARTYPE_DIVIDE B,
                               V_CYVATRA_DLR_ORG_VE            A
                         WHERE 1 = 1
                           AND B.CARTYPE_DIVIDE_ID = M.CARTYPE_DIVIDE_ID
                           AND A.DLR_ID = M.DLR_ID
                        ");


            #endregion

            #region 4.1.2根据查询条件拼

            //根据不同的查询参数设置查询语句
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            // Series, month, year and target type go through the keyed Sql overload without the
            // ContainsKey and non-empty checks used for similar filters elsewhere. Whether each
            // one applies when its key is missing or empty is decided by SqlQueryParser. The
            // series key here is CAR_SERIES_ID, not CAR_SERIRS.
            sqlQuery.Sql("CAR_SERIES_ID", "   AND B.CAR_SERIES_ID=@CAR_SERIES_ID", DbDataType.Varchar2);
            // MONTH is compared directly with TARGET_MONTH as stored text, with no TO_CHAR
            // conversion, so it must be written in the same form TARGET_MONTH uses.
            sqlQuery.Sql("MONTH", "   AND M.TARGET_MONTH=@MONTH", DbDataType.Varchar2);
            if (dicParam.ContainsKey("DOUBLE_MONTH") && dicParam["DOUBLE_MONTH"].ToString() != string.Empty) {
                // The DOUBLE_MONTH pieces are compared with TARGET_MONTH as text, so each piece
                // must also be in the stored TARGET_MONTH form.
                sqlQuery.Sql("   AND M.TARGET_MONTH IN (" + ToInList(dicParam["DOUBLE_MONTH"].ToString()) + ")");
            }
            // The year is found by parsing TARGET_MONTH with the 'YYYY-MM' pattern and then
            // formatting it as YYYY. A TARGET_MONTH that does not parse makes Oracle raise an
            // error for the whole query once this condition is evaluated.
            sqlQuery.Sql("YEAR", "   AND TO_CHAR(TO_DATE(M.TARGET_MONTH, 'YYYY-MM'),'YYYY')=@YEAR",
                         DbDataType.Varchar2);
            // TARGET_TYPE_ID is matched exactly against the target row's type.
            sqlQuery.Sql("TARGET_TYPE_ID", "   AND M.TARGET_TYPE_ID=@TARGET_TYPE_ID", DbDataType.Varchar2);

            #endregion

            #region 4.1.3查询权限参数

            // The dealer restriction is on M.DLR_ID, the target row's dealer.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty) {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
            } else {
                #region 1.1.1.1传递查询参数

                IDictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams["USER_ID"] = dicParam["USER_ID"];

                #endregion

                DCommonRule commonRule = new DCommonRule();
                string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "M.DLR_ID", 600));
            }

            #endregion

            #region 4.1.4排序拼接

            // Sorted by hierarchy down to A.DLR_ORDER_NO. Without a GROUP BY, these sort columns
            // do not need to be selected.
            sqlQuery.Sql(@" ORDER BY A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.DLR_ORDER_NO
                        ");

            #endregion

            #region 4.1.5查询方法按照习惯拼接

            // The result has one row per matching target row and carries AREA_ID and CAR_SERIES_ID
            // along with the names.
            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion

        #region 5查询交车成效

        /// <summary>
        /// Sums DELIVERY_QTY from V_VE_BU_DELIVER_FEAT_REPORT with the same grouping and columns as
        /// QuerySaleOrder. Rows can be filtered on DELIVERY_DATE by day or month and by a list of
        /// FEAT_TYPE values.
        /// </summary>
        public DataTable QueryHandOverAchievement(IDictionary<string, string> dicParam) {
            #region--<1方法体内部变量声明>

            string strValues = string.Empty;
            string orderFormat = string.Empty;
            SqlQueryParser sqlQuery = new SqlQueryParser();

            #endregion

            #region 5.1.1拼接sql

            // Same columns and inner joins as the sale-order query, with M taken from the delivery
            // view and NUM as the delivered quantity.
            strValues = @"SELECT A.AREA_NAME, /*地区*/
                                 A.AREA_ID,
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_ID,
                               A.DLR_SHORT_NAME, /*专营店简称*/
                               B.CAR_BRAND_CN, /*品牌*/
                               C.CAR_SERIES_ID,
                               C.CAR_SERIES_CNCODE, /*车系*/
                               C.BASE_SERIES_CNCODE, /*基准车系*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类*/
                               C.CAR_CONFIG_CODE, /*车型配置18位码*/
                               C.CAR_COLOR_NAMECODE, /*颜色*/
                               C.CAR_INCOLOR_NAMECODE, /*内饰*/
                               SUM(M.DELIVERY_QTY) AS NUM /*数量*/,
                               A.ZONE_ORDER_NO,
                               A.BIG_AREA_ORDER_NO,
                               A.SMALL_AREA_ORDER_NO,
                               A.PROVINCE_ORDER_NO,
                               A.CITY_ORDER_NO,
                               A.ORDER_NO,
                               C.CAR_BRAND_CODE,
                               C.SERIES_ORDER_NO,
                               C.BASE_SERIES_ORDER_NO,
                               C.SMALL_CAR_TYPE_ORDER_NO,
                               C.CAR_CONFIG_ORDER_NO
                          FROM V_VE_BU_DELIVER_FEAT_REPORT     M,
                               V_CYVATRA_DLR_ORG_VE               A,
                               T_MDM_CAR_BRAND              B,
                               V_VE_BASE_CARTYPECONFIGCOLOR C
                         WHERE M.DLR_ID = A.DLR_ID
                           AND M.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                           AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = C.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           AND B.IS_ENABLE = '1'";
            // Each NUM is one delivered total per dealer and configuration, colour and interior
            // combination.
            orderFormat = @"GROUP BY A.AREA_NAME,
                                   A.AREA_ID,
                                  A.BIG_AREA_NAME,
                                  A.SMALL_AREA_NAME,
                                  A.PROVINCE_NAME,
                                  A.CITY_NAME,
                                  A.DLR_ID,
                                  A.DLR_SHORT_NAME,
                                  B.CAR_BRAND_CN,
                                  C.CAR_SERIES_ID,
                                  C.CAR_SERIES_CNCODE,
                                  C.BASE_SERIES_CNCODE,
                                  C.SMALL_CAR_TYPE_CN,
                                  C.CAR_CONFIG_CODE,
                                  C.CAR_COLOR_NAMECODE,
                                  C.CAR_INCOLOR_NAMECODE,
                                  A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO
                         ORDER BY A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO";
            // Base text first; the date, dealer, type and series fragments below rely on its WHERE
            // clause.
            sqlQuery.Sql(strValues);

            #endregion

            #region 5.1.2查询方法按照习惯

            // As in the other report methods, the brand fragment is added without a key check.
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            // TODAY is eight digits (YYYYMMDD) and MONTH is six (YYYYMM), both compared with
            // DELIVERY_DATE formatted the same way.
            if (dicParam.ContainsKey("TODAY") && dicParam["TODAY"].ToString() != string.Empty) {
                sqlQuery.Sql("TODAY", "AND TO_CHAR(M.DELIVERY_DATE,'YYYYMMDD')=@TODAY", DbDataType.Varchar2);
            }
            if (dicParam.ContainsKey("MONTH") && dicParam["MONTH"].ToString() != string.Empty) {
                sqlQuery.Sql("MONTH", "AND TO_CHAR(M.DELIVERY_DATE,'YYYYMM')=@MONTH", DbDataType.Varchar2);
            }

            #endregion

            #region 5.1.3权限查询

            // The dealer restriction is on M.DLR_ID from the delivery view.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty) {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
            } else {
                #region 1.1.1.1传递查询参数

                // Only USER_ID goes to the lookup, and it must exist in dicParam when no DLR_ID is
                // given.
                IDictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams["USER_ID"] = dicParam["USER_ID"];

                #endregion

                DCommonRule commonRule = new DCommonRule();
                string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "M.DLR_ID", 600));
            }

            #endregion

            #region 5.1.4查询条件

            // FEAT_TYPE takes several comma-separated codes. ToInList quotes and escapes them
            // because they are written into the SQL text. Coming after the dealer restriction does
            // no harm, because every fragment is ANDed inside the same WHERE clause.
            if (dicParam.ContainsKey("FEAT_TYPE") && dicParam["FEAT_TYPE"].ToString() != string.Empty) {
                sqlQuery.Sql("AND M.FEAT_TYPE IN (" + ToInList(dicParam["FEAT_TYPE"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_SERIRS") && dicParam["CAR_SERIRS"].ToString() != string.Empty) {
                sqlQuery.Sql("CAR_SERIRS", "   AND C.CAR_SERIES_ID = @CAR_SERIRS", DbDataType.Varchar2);
            }

            #endregion

            #region 5.1.5查询方法按照习惯拼接

            // Grouping and ordering are appended last, and the result then goes straight back to
            // the caller.
            sqlQuery.Sql(orderFormat);

            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion

        #region 6查询订单余量

        /// <summary>
        /// Sums REMAIN_NUM from T_VE_BU_ORDER_REMAIN per dealer and configuration, colour and
        /// interior combination. There is no date filter, so the totals cover every row the table
        /// holds for the chosen brand, dealers and series.
        /// </summary>
        public DataTable QueryDDYL(IDictionary<string, string> dicParam) {
            #region--<1方法体内部变量声明>

            string strValues = string.Empty;
            string orderFormat = string.Empty;
            SqlQueryParser sqlQuery = new SqlQueryParser();

            #endregion

            #region 6.1.1拼接sql

            // Same columns and inner joins as the sale-order query, with NUM as the summed
            // remaining quantity.
            strValues = @"SELECT A.AREA_NAME, /*地区*/
                                 A.AREA_ID,
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_ID,
                               A.DLR_SHORT_NAME, /*专营店简称*/
                               B.CAR_BRAND_CN, /*品牌*/
                               C.CAR_SERIES_ID,
                               C.CAR_SERIES_CNCODE, /*车系*/
                               C.BASE_SERIES_CNCODE, /*基准车系*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类*/
                               C.CAR_CONFIG_CODE, /*车型配置18位码*/
                               C.CAR_COLOR_NAMECODE, /*颜色*/
                               C.CAR_INCOLOR_NAMECODE, /*内饰*/
                               SUM(M.REMAIN_NUM) AS NUM /*数量*/,
                               A.ZONE_ORDER_NO,
                               A.BIG_AREA_ORDER_NO,
                               A.SMALL_AREA_ORDER_NO,
                               A.PROVINCE_ORDER_NO,
                               A.CITY_ORDER_NO,
                               A.ORDER_NO,
                               C.CAR_BRAND_CODE,
                               C.SERIES_ORDER_NO,
                               C.BASE_SERIES_ORDER_NO,
                               C.SMALL_CAR_TYPE_ORDER_NO,
                               C.CAR_CONFIG_ORDER_NO
                          FROM T_VE_BU_ORDER_REMAIN         M,
                               V_CYVATRA_DLR_ORG_VE               A,
                               T_MDM_CAR_BRAND              B,
                               V_VE_BASE_CARTYPECONFIGCOLOR C
                         WHERE M.DLR_ID = A.DLR_ID
                           AND M.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                           AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = C.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           AND B.IS_ENABLE = '1'";
            // The grouping and sort match the other report methods, so rows come out in the same
            // hierarchy order.
            orderFormat = @"GROUP BY A.AREA_NAME,
                                   A.AREA_ID,
                                  A.BIG_AREA_NAME,
                                  A.SMALL_AREA_NAME,
                                  A.PROVINCE_NAME,
                                  A.CITY_NAME,
                                  A.DLR_ID,
                                  A.DLR_SHORT_NAME,
                                  B.CAR_BRAND_CN,
                                  C.CAR_SERIES_ID,
                                  C.CAR_SERIES_CNCODE,
                                  C.BASE_SERIES_CNCODE,
                                  C.SMALL_CAR_TYPE_CN,
                                  C.CAR_CONFIG_CODE,
                                  C.CAR_COLOR_NAMECODE,
                                  C.CAR_INCOLOR_NAMECODE,
                                  A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO
                         ORDER BY A.ZONE_ORDER_NO,
                                  A.BIG_AREA_ORDER_NO,
                                  A.SMALL_AREA_ORDER_NO,
                                  A.PROVINCE_ORDER_NO,
                                  A.CITY_ORDER_NO,
                                  A.ORDER_NO,
                                  C.CAR_BRAND_CODE,
                                  C.SERIES_ORDER_NO,
                                  C.BASE_SERIES_ORDER_NO,
                                  C.SMALL_CAR_TYPE_ORDER_NO,
                                  C.CAR_CONFIG_ORDER_NO";
            sqlQuery.Sql(strValues);

            #endregion

            #region 6.1.2查询方法按照习惯拼接

            // Brand is the only filter added before the dealer restriction.
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);

            #endregion

            #region 6.1.3查询权限

            // The dealer restriction is on M.DLR_ID.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty) {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
            } else {
                #region 1.1.1.1传递查询参数

                IDictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams["USER_ID"] = dicParam["USER_ID"];

                #endregion

                DCommonRule commonRule = new DCommonRule();
                string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "M.DLR_ID", 600));
            }

            #endregion

            #region 6.1.4查询条件

            // Series filter via the CAR_SERIRS key, against C.CAR_SERIES_ID.
            if (dicParam.ContainsKey("CAR_SERIRS") && dicParam["CAR_SERIRS"].ToString() != string.Empty) {
                sqlQuery.Sql("CAR_SERIRS", "   AND C.CAR_SERIES_ID = @CAR_SERIRS", DbDataType.Varchar2);
            }

            #endregion

            #region 6.1.5拼接

            // Appended after all filters; the result is then returned unchanged.
            sqlQuery.Sql(orderFormat);

            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion

        #region 7查询疏完条件

        /// <summary>
        /// Counts stock cars from T_MDM_DLR_CAR_STORE per purchasing dealer and configuration,
        /// colour and interior combination. Each car is linked to its purchase-order line by VIN
        /// and to the order header by PUR_ORDER_ID, and the dealer comes from that header, not from
        /// the car.
        /// </summary>
        public DataTable QuerySWKC(IDictionary<string, string> dicParam) {
            #region--<1方法体内部变量声明>

            SqlQueryParser sqlQuery = new SqlQueryParser();

            #endregion

            #region 7.1.1拼接sql

            // A car counts when its MOVE_STATE is in the first list and its order line has
            // PUR_STATUS '700', or when its MOVE_STATE is in the second list whatever the status.
            // 'PR009' is in both lists, so such a car counts with any PUR_STATUS. COUNT adds one
            // per joined row, so a VIN that matches two enabled order lines counts twice.
            sqlQuery.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                               VD.AREA_ID,
                               VD.BIG_AREA_NAME, /*大区*/
                               VD.SMALL_AREA_NAME, /*小区*/
                               VD.PROVINCE_NAME, /*省份*/
                               VD.CITY_NAME, /*城市*/
                               VD.DLR_ID,
                               VD.DLR_SHORT_NAME, /*专营店简称*/
                               VP.CAR_BRAND_CN, /*品牌*/
                               VP.CAR_SERIES_ID,
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CN, /*车型小类*/
                               VP.CAR_CONFIG_CODE, /*车型配置18位码*/
                               VP.CAR_COLOR_NAMECODE, /*颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰*/
                               COUNT(CAR.CAR_ID) AS NUM /*数量*/,
                               VD.ZONE_ORDER_NO,
                               VD.BIG_AREA_ORDER_NO,
                               VD.SMALL_AREA_ORDER_NO,
                               VD.PROVINCE_ORDER_NO,
                               VD.CITY_ORDER_NO,
                               VD.ORDER_NO,
                               VP.CAR_BRAND_CODE,
                               VP.SERIES_ORDER_NO,
                               VP.BASE_SERIES_ORDER_NO,
                               VP.SMALL_CAR_TYPE_ORDER_NO,
                               VP.CAR_CONFIG_ORDER_NO
                          FROM T_MDM_DLR_CAR_STORE CAR
                         INNER JOIN T_VE_BU_PUR_ORDER_D DR ON CAR.IS_ENABLE = '1'
                                                          AND DR.IS_ENABLE = '1'
                                                          AND CAR.VIN = DR.VIN
                         INNER JOIN T_VE_BU_PUR_ORDER A ON A.PUR_ORDER_ID = DR.PUR_ORDER_ID
                                                       AND DR.IS_ENABLE = '1'
                         INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON A.DLR_ID = VD.DLR_ID
                         INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON DR.CAR_CONFIG_ID =
                                                                       VP.CAR_CONFIG_ID
                                                                   AND DR.CAR_COLOR_ID =
                                                                       VP.CAR_COLOR_ID
                                                                   AND DR.CAR_INCOLOR_ID =
                                                                       VP.CAR_INCOLOR_ID
                         WHERE A.IS_ENABLE = '1'
                           AND ((CAR.MOVE_STATE IN
                               ('PL040', 'PL041', 'PL042', 'HS081', 'PM700', 'PM800', 'PR009') AND
                               DR.PUR_STATUS = '700') OR
                               (CAR.MOVE_STATE IN
                               ('PM910', 'HS002', 'PM601', 'PR009', 'HS017', 'HS019', 'HS020')))
                        ");

            #endregion

            #region 7.1.2根据条件拼接语句

            // The brand is read from VP because this query has no M alias. No T_MDM_CAR_BRAND join
            // is made here, so this query does not filter on brand IS_ENABLE.
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);

            #endregion

            #region 7.1.3查询权限

            // The dealer restriction is on A.DLR_ID, the purchase order header's dealer.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty) {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600));
            } else {
                #region 1.1.1.1传递查询参数

                IDictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams["USER_ID"] = dicParam["USER_ID"];

                #endregion

                // The user's dealer IDs go through the same helper, naming column A.DLR_ID.
                DCommonRule commonRule = new DCommonRule();
                string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "A.DLR_ID", 600));
            }

            #endregion

            #region 7.1.4搜寻条件:单选

            // The series filter is on VP.CAR_SERIES_ID, using the same CAR_SERIRS key.
            if (dicParam.ContainsKey("CAR_SERIRS") && dicParam["CAR_SERIRS"].ToString() != string.Empty) {
                sqlQuery.Sql("CAR_SERIRS", "   AND VP.CAR_SERIES_ID = @CAR_SERIRS", DbDataType.Varchar2);
            }

            #endregion

            #region 7.1.5拼接排序字段

            sqlQuery.Sql(@" GROUP BY VD.AREA_NAME, /*地区*/
                                      VD.AREA_ID,
                                      VD.BIG_AREA_NAME, /*大区*/
                                      VD.SMALL_AREA_NAME, /*小区*/
                                      VD.PROVINCE_NAME, /*省份*/
                                      VD.CITY_NAME, /*城市*/
                                      VD.DLR_ID,
                                      VD.DLR_SHORT_NAME, /*专营店简称*/
                                      VP.CAR_BRAND_CN, /*品牌*/
                                      VP.CAR_SERIES_ID,
                                      VP.CAR_SERIES_CNCODE, /*车系*/
                                      VP.BASE_SERIES_CNCODE, /*基准车系*/
                                      VP.SMALL_CAR_TYPE_CN, /*车型小类*/
                                      VP.CAR_CONFIG_CODE, /*车型配置18位码*/
                                      VP.CAR_COLOR_NAMECODE, /*颜色*/
                                      VP.CAR_INCOLOR_NAMECODE, /*内饰*/
                                      VD.ZONE_ORDER_NO,
                                      VD.BIG_AREA_ORDER_NO,
                                      VD.SMALL_AREA_ORDER_NO,
                                      VD.PROVINCE_ORDER_NO,
                                      VD.CITY_ORDER_NO,
                                      VD.ORDER_NO,
                                      VP.CAR_BRAND_CODE,
                                      VP.SERIES_ORDER_NO,
                                      VP.BASE_SERIES_ORDER_NO,
                                      VP.SMALL_CAR_TYPE_ORDER_NO,
                                      VP.CAR_CONFIG_ORDER_NO
                             ORDER BY VD.ZONE_ORDER_NO,
                                      VD.BIG_AREA_ORDER_NO,
                                      VD.SMALL_AREA_ORDER_NO,
                                      VD.PROVINCE_ORDER_NO,
                                      VD.CITY_ORDER_NO,
                                      VD.ORDER_NO,
                                      VP.CAR_BRAND_CODE,
                                      VP.SERIES_ORDER_NO,
                                      VP.BASE_SERIES_ORDER_NO,
                                      VP.SMALL_CAR_TYPE_ORDER_NO,
                                      VP.CAR_CONFIG_ORDER_NO
                        ");

            #endregion

            #region 7.1.6查询方法按照习惯

            // Each row's NUM is a car count, not a summed quantity.
            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion

        #region 8查询在途库存

        /// <summary>
        /// Same joins and output columns as QuerySWKC, but it counts only cars whose MOVE_STATE is
        /// in the first state list there and whose order line has PUR_STATUS '700'.
        /// </summary>
        public DataTable QueryZTC(IDictionary<string, string> dicParam) {
            #region--<1方法体内部变量声明>

            SqlQueryParser sqlQuery = new SqlQueryParser();

            #endregion

            #region 8.1.1拼接sql

            // The car, order line, order header, dealer view and configuration view are joined in
            // the same way as QuerySWKC, so a car is attributed to the dealer on its purchase
            // order header.
            sqlQuery.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                                   VD.AREA_ID,
                                   VD.BIG_AREA_NAME, /*大区*/
                                   VD.SMALL_AREA_NAME, /*小区*/
                                   VD.PROVINCE_NAME, /*省份*/
                                   VD.CITY_NAME, /*城市*/
                                   VD.DLR_ID,
                                   VD.DLR_SHORT_NAME, /*专营店简称*/
                                   VP.CAR_BRAND_CN, /*品牌*/
                                   VP.CAR_SERIES_ID,
                                   VP.CAR_SERIES_CNCODE, /*车系*/
                                   VP.BASE_SERIES_CNCODE, /*基准车系*/
                                   VP.SMALL_CAR_TYPE_CN, /*车型小类*/
                                   VP.CAR_CONFIG_CODE, /*车型配置18位码*/
                                   VP.CAR_COLOR_NAMECODE, /*颜色*/
                                   VP.CAR_INCOLOR_NAMECODE, /*内饰*/
                                   COUNT(CAR.CAR_ID) AS NUM /*数量*/,
                                   VD.ZONE_ORDER_NO,
                                   VD.BIG_AREA_ORDER_NO,
                                   VD.SMALL_AREA_ORDER_NO,
                                   VD.PROVINCE_ORDER_NO,
                                   VD.CITY_ORDER_NO,
                                   VD.ORDER_NO,
                                   VP.CAR_BRAND_CODE,
                                   VP.SERIES_ORDER_NO,
                                   VP.BASE_SERIES_ORDER_NO,
                                   VP.SMALL_CAR_TYPE_ORDER_NO,
                                   VP.CAR_CONFIG_ORDER_NO
                              FROM T_MDM_DLR_CAR_STORE CAR
                             INNER JOIN T_VE_BU_PUR_ORDER_D DR ON CAR.IS_ENABLE = '1'
                                                              AND DR.IS_ENABLE = '1'
                                                              AND CAR.VIN = DR.VIN
                             INNER JOIN T_VE_BU_PUR_ORDER A ON A.PUR_ORDER_ID = DR.PUR_ORDER_ID
                                                           AND DR.IS_ENABLE = '1'
                             INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON A.DLR_ID = VD.DLR_ID
                             INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON DR.CAR_CONFIG_ID =
                                                                           VP.CAR_CONFIG_ID
                                                                       AND DR.CAR_COLOR_ID =
                                                                           VP.CAR_COLOR_ID
                                                                       AND DR.CAR_INCOLOR_ID =
                                                                           VP.CAR_INCOLOR_ID
                             WHERE A.IS_ENABLE = '1'
                               AND  CAR.MOVE_STATE IN('PL040','PL041','PL042','HS081','PM700','PM800','PR009') 
                                                      AND  DR.PUR_STATUS='700'
                                                      AND  DR.PUR_STATUS<>'Z'
 
                        ");

            #endregion

            #region 8.1.2根据条件拼接语句

            // As in QuerySWKC, the brand comes from VP and there is no brand IS_ENABLE join.
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);

            #endregion

            #region 8.1.3查询权限

            // A non-empty DLR_ID limits the count to those purchase-order dealers through
            // A.DLR_ID.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty) {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600));
            } else {
                // Only here is USER_ID checked before use. With no DLR_ID and a missing or empty
                // USER_ID, the method throws instead of calling QueryUserDealer.
                if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"].Length > 0) {
                    #region 1.1.1.1传递查询参数

                    IDictionary<string, string> dicParams = new Dictionary<string, string>();
                    dicParams["USER_ID"] = dicParam["USER_ID"];

                    #endregion

                    DCommonRule commonRule = new DCommonRule();
                    string strDLR_ID = commonRule.QueryUserDealer(dicParams);
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(strDLR_ID, "A.DLR_ID", 600));
                } else {
                    // A general Exception is thrown with a fixed message, so callers can only
                    // catch it as Exception.
                    throw new Exception("获取用户信息失败");
                }
            }

            #endregion


            #region 8.1.4查询条件

            // The series filter uses the CAR_SERIRS key against VP.CAR_SERIES_ID.
            if (dicParam.ContainsKey("CAR_SERIRS") && dicParam["CAR_SERIRS"].ToString() != string.Empty) {
                sqlQuery.Sql("CAR_SERIRS", "   AND VP.CAR_SERIES_ID = @CAR_SERIRS", DbDataType.Varchar2);
            }

            #endregion

            #region 8.1.5拼接排序

            // Grouping matches QuerySWKC, so the two result tables share column names and row
            // order.
            sqlQuery.Sql(@" GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.AREA_ID,
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME, /*城市*/
                                  VD.DLR_ID,
                                  VD.DLR_SHORT_NAME, /*专营店简称*/
                                  VP.CAR_BRAND_CN, /*品牌*/
                                  VP.CAR_SERIES_ID,
                                  VP.CAR_SERIES_CNCODE, /*车系*/
                                  VP.BASE_SERIES_CNCODE, /*基准车系*/
                                  VP.SMALL_CAR_TYPE_CN, /*车型小类*/
                                  VP.CAR_CONFIG_CODE, /*车型配置18位码*/
                                  VP.CAR_COLOR_NAMECODE, /*颜色*/
                                  VP.CAR_INCOLOR_NAMECODE, /*内饰*/
                                  VD.ZONE_ORDER_NO,
                                  VD.BIG_AREA_ORDER_NO,
                                  VD.SMALL_AREA_ORDER_NO,
                                  VD.PROVINCE_ORDER_NO,
                                  VD.CITY_ORDER_NO,
                                  VD.ORDER_NO,
                                  VP.CAR_BRAND_CODE,
                                  VP.SERIES_ORDER_NO,
                                  VP.BASE_SERIES_ORDER_NO,
                                  VP.SMALL_CAR_TYPE_ORDER_NO,
                                  VP.CAR_CONFIG_ORDER_NO
                         ORDER BY VD.ZONE_ORDER_NO,
                                  VD.BIG_AREA_ORDER_NO,
                                  VD.SMALL_AREA_ORDER_NO,
                                  VD.PROVINCE_ORDER_NO,
                                  VD.CITY_ORDER_NO,
                                  VD.ORDER_NO,
                                  VP.CAR_BRAND_CODE,
                                  VP.SERIES_ORDER_NO,
                                  VP.BASE_SERIES_ORDER_NO,
                                  VP.SMALL_CAR_TYPE_ORDER_NO,
                                  VP.CAR_CONFIG_ORDER_NO
                        ");

            #endregion

            #region 8.1.6查询方法按照习惯

            // NUM is the number of matching cars for each dealer and configuration, colour and
            // interior combination.
            return sqlQuery.Query(dicParam);

            #endregion
        }

        #endregion
    }
}
