/*
 * Builds and runs Oracle SQL for a set of product-versus-sales statistics, and each public method
 * turns the caller's parameter dictionary into one DataTable. Every method creates its own
 * SqlQueryParser and appends a base SELECT, then optional AND filters chosen from the dictionary,
 * then a GROUP BY or ORDER BY tail. It then calls Query with the same dictionary, so the fragments
 * keyed to a parameter get their @ values. QueryMallRow lists the distinct product rows at a
 * chosen level of detail. The other methods return a QTY per brand, series, base series, small
 * type, configuration, exterior-color and interior-color key. Several methods use a flag in the
 * dictionary to choose between a live query over current tables and a daily snapshot table, and
 * the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using System.Text.RegularExpressions;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of report calls; each method builds a
    /// new parser, and nothing from one call reaches the next. All the QTY methods return the same
    /// key columns (brand code and name, series, base series, small car type, configuration,
    /// exterior color, interior color). Their result tables therefore line up column for column.
    /// </summary>
    public class DProductSaleRelation
    {
        /// <summary>
        /// Turns a comma-separated value into the body of a SQL IN list. Each item is trimmed of
        /// spaces, then of any quotes at either end, then has inner quotes doubled and is wrapped
        /// in single quotes. Example: "A1, 'B2' ,C'3" splits into "A1", " 'B2' ", "C'3", which
        /// become 'A1', 'B2' and 'C''3', joined as 'A1','B2','C''3'. Trim('\'') strips repeated
        /// quotes too, so "''x" becomes 'x'. Duplicates and order are kept as given.
        /// </summary>
        private static string QuoteInList(string value)
        {
            // An empty input still splits into one empty item and returns a pair of quotes, and
            // two commas in a row put an empty quoted item between the neighbours. Split would
            // fail on a null value, so every caller in this class guards the call with a check
            // that the value is not empty.
            return string.Join(",", value.Split(',').Select(s => "'" + s.Trim().Trim('\'').Replace("'", "''") + "'").ToArray());
        }

        #region 产品与销售关系统计
        /// <summary>
        /// 产品与销售关系统计查询
        /// </summary>
        public DataTable QueryMallRow(IDictionary<string, string> dicParam)
        {
            // The three query pieces are kept apart because the filter fragments must be inserted
            // between the inner WHERE 1 = 1 and the closing ") C". VEHICLE_SQL holds the outer
            // column list over alias C, and VEHICLE_SQL1 holds the FROM with the DISTINCT inner
            // query. GROUPBY_SQL holds the tail that follows ") C", which here is an ORDER BY
            // clause.
            string VEHICLE_SQL = string.Empty;
            string GROUPBY_SQL = string.Empty;
            string VEHICLE_SQL1 = string.Empty;
            string SHOW_TYPE = string.Empty;
            // STRSHOWOTHER opens an outer query that adds the caller's extra columns, and
            // STRSHOWOTHER1 closes it. Both stay empty unless ShowOther is supplied, and then the
            // inner query is returned as is.
            string STRSHOWOTHER = string.Empty;
            string STRSHOWOTHER1 = string.Empty;
            // The display level is required. A missing or empty SHOW_TYPE throws before any SQL is
            // built, so the caller sees the message rather than a database error.
            if (dicParam.ContainsKey("SHOW_TYPE") && !string.IsNullOrEmpty(dicParam["SHOW_TYPE"]))
            {
                SHOW_TYPE = dicParam["SHOW_TYPE"].ToString();
            }
            else
            {
                throw new Exception("请选择显示方式！");
            }
            #region 根据类型得到查询内容
            // Each level keeps the columns of the one before it and adds more. 1 is brand and
            // series; 2 adds the base series; 3 adds the small car type; 4 adds the configuration;
            // 5 adds the exterior and interior color. The inner query and the ORDER BY grow in the
            // same steps.
            switch (SHOW_TYPE)
            {
                // Lowest level: one row per brand and series. The series appears as its combined
                // name/code column.
                case "1":
                    VEHICLE_SQL = @"SELECT C.CAR_BRAND_CN,
                                      C.CAR_BRAND_CODE,
                                      C.CAR_SERIES_ID,
                                      C.CAR_SERIES_CNCODE
                                      ";

                    // The INNER JOINs to the type-color and type-interior-color tables keep only
                    // configurations that have at least one exterior and one interior color row.
                    // DISTINCT then collapses the rows this multiplies. Example: three series
                    // configs with 3 exterior × 2 interior colors give 6 joined rows each, reduced
                    // to one series row. The joins are there even though no color column is shown,
                    // so the CTA and CTI color filters added later have aliases to refer to.
                    VEHICLE_SQL1 = @"FROM (SELECT DISTINCT    A.CAR_BRAND_CN,
                                                        A.CAR_BRAND_CODE,
                                                        A.CAR_SERIES_ID,
                                                        A.CAR_SERIES_CNCODE,
                                                        A.SERIES_ORDER_NO
                                          FROM V_VE_BASE_CARTYPECONFIG A
                                          INNER JOIN T_MDM_CAR_TYPE_COLOR CTA ON A.CAR_CONFIG_ID=CTA.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_COLOR CC ON CC.CAR_COLOR_ID=CTA.CAR_COLOR_ID
                                          INNER JOIN T_MDM_CAR_TYPE_INCOLOR CTI ON CTI.CAR_CONFIG_ID=A.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID=CTI.CAR_INCOLOR_ID
                                         WHERE 1 = 1";
                    // Sorts by brand code and then by the series' own order number, not by name.
                    // Series with equal order numbers come back in no fixed order.
                    GROUPBY_SQL = @"ORDER BY C.CAR_BRAND_CODE,
                                         C.SERIES_ORDER_NO";
                    break;
                // Adds the base series under each series. A series with two base series now yields
                // two rows.
                case "2":
                    VEHICLE_SQL = @"SELECT C.CAR_BRAND_CN,
                                      C.CAR_BRAND_CODE,
                                      C.CAR_SERIES_ID,
                                      C.CAR_SERIES_CNCODE,
                                      C.BASE_SERIES_ID,
                                      C.BASE_SERIES_CNCODE
                                      ";
                    // BASE_CAR_SERIES_CNCODE is renamed to BASE_SERIES_CNCODE so that the outer
                    // C.BASE_SERIES_CNCODE resolves. This is the same column name the QTY methods
                    // return. BASE_SERIES_ORDER_NO is carried only for sorting.
                    VEHICLE_SQL1 = @"FROM (SELECT DISTINCT    A.CAR_BRAND_CN,
                                                        A.CAR_BRAND_CODE,
                                                        A.CAR_SERIES_ID,
                                                        A.CAR_SERIES_CNCODE,
                                                        A.SERIES_ORDER_NO,
                                                        A.BASE_SERIES_ID,
                                                        A.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                                        A.BASE_SERIES_ORDER_NO
                                          FROM V_VE_BASE_CARTYPECONFIG A
                                          INNER JOIN T_MDM_CAR_TYPE_COLOR CTA ON A.CAR_CONFIG_ID=CTA.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_COLOR CC ON CC.CAR_COLOR_ID=CTA.CAR_COLOR_ID
                                          INNER JOIN T_MDM_CAR_TYPE_INCOLOR CTI ON CTI.CAR_CONFIG_ID=A.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID=CTI.CAR_INCOLOR_ID
                                         WHERE 1 = 1";
                    // The base series order number is the second sort key inside each series, so
                    // base series keep their configured order under their parent.
                    GROUPBY_SQL = @"ORDER BY C.CAR_BRAND_CODE,
                                         C.SERIES_ORDER_NO,
                                         C.BASE_SERIES_ORDER_NO
                                         ";
                    break;
                // From this level on, the series and base series are shown by their plain CODE
                // columns rather than the combined name/code columns used by levels 1 and 2. The
                // small car type's id, code and name are added.
                case "3":
                    VEHICLE_SQL = @"SELECT C.CAR_BRAND_CN,
                                      C.CAR_BRAND_CODE,
                                      C.CAR_SERIES_ID,
                                      C.CAR_SERIES_CODE,
                                      C.BASE_SERIES_ID,
                                      C.BASE_SERIES_CODE,
                                      C.SMALL_CAR_TYPE_ID,
                                      C.SMALL_CAR_TYPE_CODE,
                                      C.SMALL_CAR_TYPE_CN";
                    // BASE_SERIES_CODE is aliased to its own name, so the outer reference
                    // C.BASE_SERIES_CODE resolves unchanged. SMALL_CAR_TYPE_ORDER_NO is carried
                    // only for the ORDER BY.
                    VEHICLE_SQL1 = @"FROM (SELECT DISTINCT    A.CAR_BRAND_CN,
                                                        A.CAR_BRAND_CODE,
                                                        A.CAR_SERIES_ID,
                                                        A.CAR_SERIES_CODE,
                                                        A.SERIES_ORDER_NO,
                                                        A.BASE_SERIES_ID,
                                                        A.BASE_SERIES_CODE AS BASE_SERIES_CODE,
                                                        A.BASE_SERIES_ORDER_NO,
                                                        A.SMALL_CAR_TYPE_ID,
                                                        A.SMALL_CAR_TYPE_CODE,
                                                        A.SMALL_CAR_TYPE_CN,
                                                        A.SMALL_CAR_TYPE_ORDER_NO
                                          FROM V_VE_BASE_CARTYPECONFIG A
                                          INNER JOIN T_MDM_CAR_TYPE_COLOR CTA ON A.CAR_CONFIG_ID=CTA.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_COLOR CC ON CC.CAR_COLOR_ID=CTA.CAR_COLOR_ID
                                          INNER JOIN T_MDM_CAR_TYPE_INCOLOR CTI ON CTI.CAR_CONFIG_ID=A.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID=CTI.CAR_INCOLOR_ID
                                         WHERE 1 = 1";
                    // The small car type order is the third sort key, under brand, series and base
                    // series.
                    GROUPBY_SQL = @"ORDER BY C.CAR_BRAND_CODE,
                                         C.SERIES_ORDER_NO,
                                         C.BASE_SERIES_ORDER_NO,
                                         C.SMALL_CAR_TYPE_ORDER_NO";
                    break;
                // Adds the configuration, so each row is one CAR_CONFIG_ID with its code.
                // D.CAR_CONFIG_ID in the ShowOther wrapper refers to this column.
                case "4":
                    VEHICLE_SQL = @"SELECT C.CAR_BRAND_CN,
                                      C.CAR_BRAND_CODE,
                                      C.CAR_SERIES_ID,
                                      C.CAR_SERIES_CODE,
                                      C.BASE_SERIES_ID,
                                      C.BASE_SERIES_CODE,
                                      C.SMALL_CAR_TYPE_ID,
                                      C.SMALL_CAR_TYPE_CODE,
                                      C.SMALL_CAR_TYPE_CN,
                                      C.CAR_CONFIG_ID,
                                      C.CAR_CONFIG_CODE";
                    // CAR_CONFIG_ORDER_NO is selected so the configuration can be the last sort
                    // key. Like the other order columns, it stays out of the outer SELECT.
                    VEHICLE_SQL1 = @"FROM (SELECT DISTINCT    A.CAR_BRAND_CN,
                                                        A.CAR_BRAND_CODE,
                                                        A.CAR_SERIES_ID,
                                                        A.CAR_SERIES_CODE,
                                                        A.SERIES_ORDER_NO,
                                                        A.BASE_SERIES_ID,
                                                        A.BASE_SERIES_CODE AS BASE_SERIES_CODE,
                                                        A.BASE_SERIES_ORDER_NO,
                                                        A.SMALL_CAR_TYPE_ID,
                                                        A.SMALL_CAR_TYPE_CODE,
                                                        A.SMALL_CAR_TYPE_CN,
                                                        A.SMALL_CAR_TYPE_ORDER_NO,
                                                        A.CAR_CONFIG_ID,
                                                        A.CAR_CONFIG_CODE,
                                                        A.CAR_CONFIG_ORDER_NO
                                          FROM V_VE_BASE_CARTYPECONFIG A
                                          INNER JOIN T_MDM_CAR_TYPE_COLOR CTA ON A.CAR_CONFIG_ID=CTA.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_COLOR CC ON CC.CAR_COLOR_ID=CTA.CAR_COLOR_ID
                                          INNER JOIN T_MDM_CAR_TYPE_INCOLOR CTI ON CTI.CAR_CONFIG_ID=A.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID=CTI.CAR_INCOLOR_ID
                                         WHERE 1 = 1";
                    // The fourth sort key is the configuration's order number.
                    GROUPBY_SQL = @"ORDER BY C.CAR_BRAND_CODE,
                                         C.SERIES_ORDER_NO,
                                         C.BASE_SERIES_ORDER_NO,
                                         C.SMALL_CAR_TYPE_ORDER_NO,
                                         C.CAR_CONFIG_ORDER_NO";
                    break;
                // Finest level: one row per configuration, exterior color and interior color
                // combination. The colors come from the type-color tables joined by configuration.
                case "5":
                    VEHICLE_SQL = @"SELECT C.CAR_BRAND_CN,
                                      C.CAR_BRAND_CODE,
                                      C.CAR_SERIES_ID,
                                      C.CAR_SERIES_CODE,
                                      C.BASE_SERIES_ID,
                                      C.BASE_SERIES_CODE,
                                      C.SMALL_CAR_TYPE_ID,
                                      C.SMALL_CAR_TYPE_CODE,
                                      C.SMALL_CAR_TYPE_CN,
                                      C.CAR_CONFIG_ID,
                                      C.CAR_CONFIG_CODE,
                                      C.CAR_COLOR_ID,
                                      C.CAR_COLOR_NAMECODE,
                                      C.CAR_INCOLOR_ID,
                                      C.CAR_INCOLOR_NAMECODE";
                    // The color columns are built as name || '/' || code; for example, a name Red
                    // and code R1 give "Red/R1". CC and CI are LEFT JOINed, and Oracle's || treats
                    // NULL as empty. So a color id with no row in the color table still yields a
                    // row, shown as "/".
                    VEHICLE_SQL1 = @"FROM (SELECT DISTINCT    A.CAR_BRAND_CN,
                                                        A.CAR_BRAND_CODE,
                                                        A.CAR_SERIES_ID,
                                                        A.CAR_SERIES_CODE,
                                                        A.SERIES_ORDER_NO,
                                                        A.BASE_SERIES_ID,
                                                        A.BASE_SERIES_CODE AS BASE_SERIES_CODE,
                                                        A.BASE_SERIES_ORDER_NO,
                                                        A.SMALL_CAR_TYPE_ID,
                                                        A.SMALL_CAR_TYPE_CODE,
                                                        A.SMALL_CAR_TYPE_CN,
                                                        A.SMALL_CAR_TYPE_ORDER_NO,
                                                        A.CAR_CONFIG_ID,
                                                        A.CAR_CONFIG_CODE,
                                                        A.CAR_CONFIG_ORDER_NO,
                                                        CTA.CAR_COLOR_ID,
                                                        CC.CAR_COLOR_NAME || '/' || CC.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                                        CTI.CAR_INCOLOR_ID,
                                                        CI.CAR_INCOLOR_NAME || '/' ||CI.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE
                                          FROM V_VE_BASE_CARTYPECONFIG A
                                          INNER JOIN T_MDM_CAR_TYPE_COLOR CTA ON A.CAR_CONFIG_ID=CTA.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_COLOR CC ON CC.CAR_COLOR_ID=CTA.CAR_COLOR_ID
                                          INNER JOIN T_MDM_CAR_TYPE_INCOLOR CTI ON CTI.CAR_CONFIG_ID=A.CAR_CONFIG_ID
                                          LEFT JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID=CTI.CAR_INCOLOR_ID
                                         WHERE 1 = 1";
                    // The ORDER BY stops at the configuration order. Color rows within one
                    // configuration come back in whatever order the database returns them.
                    GROUPBY_SQL = @"ORDER BY C.CAR_BRAND_CODE,
                                         C.SERIES_ORDER_NO,
                                         C.BASE_SERIES_ORDER_NO,
                                         C.SMALL_CAR_TYPE_ORDER_NO,
                                         C.CAR_CONFIG_ORDER_NO";
                    break;
                // Any other SHOW_TYPE passes the earlier check but matches no case. All three
                // fragments stay empty, so only the filters, ") C" and any ShowOther text reach
                // the parser.
                default:
                    break;
            }
            #endregion
            // Fragments are joined in the order the Sql calls are made. The sequence below
            // (wrapper open, columns, inner FROM, filters, ") C", ORDER BY, wrapper close) is the
            // order of the final statement.
            SqlQueryParser uSql = new SqlQueryParser();

            // ShowOther lets the caller add columns taken from the base configuration view to each
            // row.
            if (dicParam.ContainsKey("ShowOther") && !string.IsNullOrEmpty(dicParam["ShowOther"].ToString()))
            {
                // The pattern accepts only a list of items that each start with a comma. An item
                // is an identifier, optionally qualified as alias.column, optionally followed by
                // an alias with or without AS; the match ignores case. Example: ", B.CAR_CONFIG_CN
                // AS CFG, B.SPEED_TYPE" passes. "B.SPEED_TYPE" with no leading comma, ",
                // UPPER(B.X)", and an item starting with a digit all fail and throw. The text goes
                // into the SQL unchanged, so this check is the only thing that limits its shape.
                if (!Regex.IsMatch(dicParam["ShowOther"].ToString(), @"^(\s*,\s*[^\W\d][\w$#]*(\.[^\W\d][\w$#]*)?(\s+(AS\s+)?[^\W\d][\w$#]*)?)*\s*$", RegexOptions.IgnoreCase))
                {
                    throw new Exception("显示字段格式不正确！");
                }
                // The leading comma required by the pattern is what separates the extra items from
                // D.*. Example: ShowOther ", B.SPEED_TYPE" gives "SELECT D.*, B.SPEED_TYPE FROM
                // (".
                STRSHOWOTHER = "SELECT D.*" + dicParam["ShowOther"].ToString() + " FROM (";
                // The closing part names the inner result D and joins the base configuration view
                // as B on CAR_CONFIG_ID. That makes B.column references in ShowOther resolve
                // against the configuration of each row.
                STRSHOWOTHER1 = @") D
                           INNER JOIN V_VE_BASE_CARTYPECONFIG B ON D.CAR_CONFIG_ID = B.CAR_CONFIG_ID";
            }
            // The opening wrapper must go in before the inner SELECT, so it is appended first and
            // only when ShowOther produced it.
            if( !string.IsNullOrEmpty(STRSHOWOTHER))
            {
            uSql.Sql(STRSHOWOTHER);
            }
            uSql.Sql(VEHICLE_SQL);
            uSql.Sql(VEHICLE_SQL1);
            // The brand filter is an equality bound from the CAR_BRAND_CODE entry and is keyed by
            // that name. The list filters below are instead quoted straight into the text.
            uSql.Sql("CAR_BRAND_CODE", @"              AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // The inner query's id filters take comma-separated ids and turn them into IN lists.
            // Example: CAR_CONFIG_ID "C1,C2" adds AND A.CAR_CONFIG_ID IN ('C1','C2').
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(@"              AND A.CAR_CONFIG_ID IN (" + QuoteInList(dicParam["CAR_CONFIG_ID"].ToString()) + ")");
            }
            
            // The color filters use the CTA and CTI aliases from the inner joins. At levels 1 to 4
            // they narrow which configurations qualify even though no color column is shown.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"              AND CTA.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"              AND CTI.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            // SUPPLY_STATUS takes several statuses as a list. A configuration qualifies when its
            // status is any one of them.
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"              AND A.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            // SPEED_TYPE, ADAPT_CLIMATE and LET_STANDARD build their conditions through
            // StringHelper.GetQueryConditionUseOr, which gets the raw value and the column name.
            // Whatever it returns is appended as is.
            if (dicParam.ContainsKey("SPEED_TYPE") && !string.IsNullOrEmpty(dicParam["SPEED_TYPE"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SPEED_TYPE"], "A.SPEED_TYPE"));
            }
            if (dicParam.ContainsKey("ADAPT_CLIMATE") && !string.IsNullOrEmpty(dicParam["ADAPT_CLIMATE"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["ADAPT_CLIMATE"], "A.ADAPT_CLIMATE"));
            }
            if (dicParam.ContainsKey("LET_STANDARD") && !string.IsNullOrEmpty(dicParam["LET_STANDARD"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["LET_STANDARD"], "A.LET_STANDARD"));
            }
            // CAR_PUSH and CAR_CONFIG_CN are matched with LIKE through the parser's Like call.
            // That call gets the key that supplies @CAR_PUSH or @CAR_CONFIG_CN.
            if (dicParam.ContainsKey("CAR_PUSH") && !string.IsNullOrEmpty(dicParam["CAR_PUSH"].ToString()))
            {
                uSql.Like("CAR_PUSH", @"  AND A.CAR_PUSH LIKE @CAR_PUSH");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_CN") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_CN"].ToString()))
            {
                uSql.Like("CAR_CONFIG_CN", @"  AND A.CAR_CONFIG_CN LIKE @CAR_CONFIG_CN");
            }
            // The test is on length, so any non-empty value, "0" included, adds the IS_ENABLE
            // filter. An empty value lets enabled and disabled configurations through together.
            if (dicParam.ContainsKey("IS_ENABLE") && dicParam["IS_ENABLE"].ToString().Length > 0)
            {
                uSql.Sql("IS_ENABLE", @"              AND A.IS_ENABLE = @IS_ENABLE ");
            }
            // ") C" closes the inner subquery. Every filter above refers to the inner aliases A,
            // CTA or CTI, so all of them must be appended before this line.
            uSql.Sql(@") C  ");
            // The ORDER BY comes after ") C" because it sorts on the order columns exposed by C.
            uSql.Sql(GROUPBY_SQL);
            // With ShowOther, the closing wrapper follows the ORDER BY, so the sorted inner result
            // becomes D of the outer query.
            if (!string.IsNullOrEmpty(STRSHOWOTHER1))
            {
                uSql.Sql(STRSHOWOTHER1);
            }
            // Query gets the whole dictionary, which supplies every @ value used by the keyed
            // fragments.
            return uSql.Query(dicParam);

        }
        #endregion

        #region 产品与销售关系统计-生产入库
        /// <summary>
        /// 产品与销售关系统计-生产入库
        /// </summary>
        public DataTable QuerySCRK(IDictionary<string, string> dicParam)
        {

            // Counts vehicles by product key using the dealer-car and car-store tables, filtered
            // on the date each car first entered host stock.
            SqlQueryParser uSql = new SqlQueryParser();
            // The comma joins are all inner. A car is counted only if it has a store row for its
            // VIN, a configuration in the view, and rows for both colors. COUNT(M.CAR_ID) is the
            // number of such cars per key.
            uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰*/
                               COUNT(M.CAR_ID) AS QTY
                          FROM T_MDM_DLR_CAR                 M, 
                               T_MDM_DLR_CAR_STORE           A,
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND M.VIN = A.VIN
                           AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                   
                        ");
            // Filters the brand code on the car record itself, not on the configuration view.
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // The date range is given as YYYYMMDD strings. BEGIN_DATE is inclusive from 00:00 of
            // its day. END_DATE is compared as less than the day after, so the whole end day
            // counts: an END_DATE of day D admits times up to but not including 00:00 of D+1.
            uSql.Sql("BEGIN_DATE", @"   AND A.FIRST_IN_HOSTSTOCK_DATE >= TO_DATE(@BEGIN_DATE,'YYYYMMDD')");
            uSql.Sql("END_DATE", @"   AND A.FIRST_IN_HOSTSTOCK_DATE < TO_DATE(@END_DATE,'YYYYMMDD')+1");
            // Configuration ids go through the OR helper, while colors and supply status below use
            // quoted IN lists.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SPEED_TYPE") && !string.IsNullOrEmpty(dicParam["SPEED_TYPE"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SPEED_TYPE"], "B.SPEED_TYPE"));
            }
            // The optional IS_ENABLE filter applies to the configuration view. The store row's own
            // IS_ENABLE = '1' is fixed in the next fragment and does not depend on parameters.
            uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
            // GROUP BY repeats every non-aggregated select expression, including the name/code
            // concatenations, because Oracle requires each one to appear there. Any column added
            // to the SELECT must be added here too.
            uSql.Sql(             @"   AND A.IS_ENABLE = '1'
                         GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            // Each result row is one product key that had at least one qualifying car. Keys with
            // no cars do not appear.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-销售订单

        /// <summary>
        /// 产品与销售关系统计-销售订单
        /// </summary>
        public DataTable QueryXS_YXDD(IDictionary<string, string> dicParam)
        {

            // Sums PUR_QTY from the sale feature report per product key. Rows are limited to a
            // dealer scope and a sale order date range, and sale type '3' is excluded.
            SqlQueryParser uSql = new SqlQueryParser();
            // DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) maps each dealer to its
            // parent. Oracle treats '' as NULL, and DECODE matches NULL to NULL, so a dealer with
            // no parent maps to itself. Example: outlet O1 with parent P1 maps to P1, and P1 with
            // no parent maps to P1. F therefore holds the parent, and the dealer filter on
            // F.DLR_ID picks up all of a parent's outlets.
            uSql.Sql(@"SELECT C.CAR_BRAND_CODE,
                               C.CAR_BRAND_CN,
                               C.CAR_SERIES_ID,
                               C.CAR_SERIES_CNCODE,
                               C.BASE_SERIES_ID,
                               C.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               C.SMALL_CAR_TYPE_ID,
                               C.SMALL_CAR_TYPE_CODE,
                               C.SMALL_CAR_TYPE_CN,
                               C.CAR_CONFIG_ID,
                               C.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰*/
                               SUM(M.PUR_QTY) AS QTY /*数量*/
                          FROM T_VE_BU_SALE_FEAT_REPORT      M,                               
                               VE.V_VE_BASE_CARTYPECONFIG_MV C,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_ORG_DLR                A,
                               V_CYVATRA_DLR_ORG_VE             F,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1                           
                           AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID 
                           AND M.DLR_ID = A.DLR_ID
                           AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = F.DLR_ID
                           AND M.SALE_TYPE_ID <> '3'                          
                           --AND B.IS_ENABLE = '1'                
                        ");
            // The brand is filtered on the report row M, not on the configuration view C.
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND C.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            // DLR_ID_S is the dealer list applied to F.DLR_ID. It comes from the caller's DLR_ID
            // when given, otherwise from the dealers linked to the user.
            string DLR_ID_S;
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                DLR_ID_S = dicParam["DLR_ID"].ToString();
                // When IS_PV is "1", HOST is appended to the list. Example: DLR_ID "D1,D2" with
                // HOST "H" gives "D1,D2,H". HOST is read without a ContainsKey check, so it must
                // be present whenever IS_PV is "1".
                if (dicParam.ContainsKey("IS_PV") && dicParam["IS_PV"].ToString() == "1")
                {
                    DLR_ID_S = DLR_ID_S + ",";
                    DLR_ID_S = DLR_ID_S + dicParam["HOST"];
                }
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "F.DLR_ID"));
            }
            else
            {
                // USER_ID is read without a ContainsKey check, so it must be present whenever
                // DLR_ID is missing or empty. The temporary dictionary passes only that entry to
                // QueryUserDealer, whose string result is used as the dealer list.
                IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule objCommonRule = new DCommonRule();
                DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                if (dicParam.ContainsKey("IS_PV") && dicParam["IS_PV"].ToString() == "1")
                {
                    DLR_ID_S = DLR_ID_S + ",";
                    DLR_ID_S = DLR_ID_S + dicParam["HOST"];
                }
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "F.DLR_ID"));
            }
            uSql.Sql("IS_ENABLE", @"   AND C.IS_ENABLE = @IS_ENABLE");
            // The dates bound SALE_ORDER_DATE. The end uses <= the day after END_DATE, so it
            // admits rows up to and including 00:00 of the following day.
            uSql.Sql("BEGIN_DATE", @"   AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE,'YYYYMMDD')");
            uSql.Sql("END_DATE", @"   AND M.SALE_ORDER_DATE <= TO_DATE(@END_DATE,'YYYYMMDD')+1");
            // Grouping is on the configuration view and color tables, so different report rows
            // with the same product key add into one QTY.
            uSql.Sql(@"  GROUP BY C.CAR_BRAND_CODE,
                                      C.CAR_BRAND_CN,
                                      C.CAR_SERIES_ID,
                                      C.CAR_SERIES_CNCODE,
                                      C.BASE_SERIES_ID,
                                      C.BASE_CAR_SERIES_CNCODE,
                                      C.SMALL_CAR_TYPE_ID,
                                      C.SMALL_CAR_TYPE_CODE,
                                      C.SMALL_CAR_TYPE_CN,
                                      C.CAR_CONFIG_ID,
                                      C.CAR_CONFIG_CODE,
                                      D.CAR_COLOR_ID,
                                      D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                      E.CAR_INCOLOR_ID,
                                      E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE /*内饰*/
                        ");
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-销售交车
        /// <summary>
        /// 产品与销售关系统计-销售交车
        /// </summary>
        public DataTable QueryXS_SJJC(IDictionary<string, string> dicParam)
        {

            // Sums DELIVERY_QTY from the delivery feature view per product key. The dealer scope
            // and parent mapping work the same way as in the sale order statistic.
            SqlQueryParser uSql = new SqlQueryParser();
            // The dealer is joined through T_MDM_ORG_DLR and mapped to its parent with DECODE. A
            // null parent maps to the dealer itself, so F.DLR_ID is the parent dealer the scope
            // filter tests.
            uSql.Sql(@"SELECT C.CAR_BRAND_CODE,
                                C.CAR_BRAND_CN,
                                C.CAR_SERIES_ID,
                                C.CAR_SERIES_CNCODE,
                                C.BASE_SERIES_ID,
                                C.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                C.SMALL_CAR_TYPE_ID,
                                C.SMALL_CAR_TYPE_CODE,
                                C.SMALL_CAR_TYPE_CN,
                                C.CAR_CONFIG_ID,
                                C.CAR_CONFIG_CODE,
                                D.CAR_COLOR_ID,
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                E.CAR_INCOLOR_ID,
                                E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                                SUM(M.DELIVERY_QTY) AS QTY /*数量*/
                            FROM V_VE_BU_DELIVER_FEAT_REPORT   M,                                
                                VE.V_VE_BASE_CARTYPECONFIG_MV C,
                                T_MDM_CAR_COLOR               D,
                                T_MDM_CAR_INCOLOR             E,
                                T_MDM_ORG_DLR               A,
                                V_CYVATRA_DLR_ORG_VE            F
                            WHERE 1 = 1                           
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID                        
                            AND M.DLR_ID=A.DLR_ID
                            AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = F.DLR_ID
                            
                        ");
            // The brand is taken from the delivery row M.
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND C.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }

            // The list is built the same way as for sale orders. Explicit DLR_ID wins; otherwise
            // the user's dealers are used; and HOST is appended when IS_PV is "1".
            string DLR_ID_S;
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                DLR_ID_S = dicParam["DLR_ID"];
                if (dicParam.ContainsKey("IS_PV") && dicParam["IS_PV"].ToString() == "1")
                {
                    DLR_ID_S = DLR_ID_S + ",";
                    DLR_ID_S = DLR_ID_S + dicParam["HOST"];
                }
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "F.DLR_ID"));
            }
            else
            {
                IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                // USER_ID must be present in this branch because it is read without a check.
                dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule objCommonRule = new DCommonRule();
                DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                if (dicParam.ContainsKey("IS_PV") && dicParam["IS_PV"].ToString() == "1")
                {
                    DLR_ID_S = DLR_ID_S + ",";
                    DLR_ID_S = DLR_ID_S + dicParam["HOST"];
                }
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "F.DLR_ID"));
            }
            uSql.Sql("IS_ENABLE", @"   AND C.IS_ENABLE = @IS_ENABLE");
            // DELIVERY_DATE must be on or after BEGIN_DATE and strictly before the day after
            // END_DATE. This covers every moment of the end day and nothing of the next.
            uSql.Sql("BEGIN_DATE", @"   AND M.DELIVERY_DATE >= TO_DATE(@BEGIN_DATE,'YYYYMMDD')");
            uSql.Sql("END_DATE", @"   AND M.DELIVERY_DATE < TO_DATE(@END_DATE,'YYYYMMDD')+1");
            uSql.Sql(@"  GROUP BY C.CAR_BRAND_CODE,
                                      C.CAR_BRAND_CN,
                                      C.CAR_SERIES_ID,
                                      C.CAR_SERIES_CNCODE,
                                      C.BASE_SERIES_ID,
                                      C.BASE_CAR_SERIES_CNCODE,
                                      C.SMALL_CAR_TYPE_ID,
                                      C.SMALL_CAR_TYPE_CODE,
                                      C.SMALL_CAR_TYPE_CN,
                                      C.CAR_CONFIG_ID,
                                      C.CAR_CONFIG_CODE,
                                      D.CAR_COLOR_ID,
                                      D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                      E.CAR_INCOLOR_ID,
                                      E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE                              
                        ");
            // The QTY per key is the summed delivery quantity, not a count of rows.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-销售购车
        /// <summary>
        /// 产品与销售关系统计-销售购车
        /// </summary>
        public DataTable QueryXS_TC(IDictionary<string, string> dicParam)
        {
            // Sums PUR_QTY from the purchase feature report per product key. It uses the same
            // dealer scope, and can also filter on the car-store cost limit.
            SqlQueryParser uSql = new SqlQueryParser();
            // W is joined by VIN only so that the CAR_COST filter can read CAR_COST_LIMIT. Because
            // the join is inner, a report row with no store row is left out. The report's brand
            // must also equal the configuration's brand.
            uSql.Sql(@"SELECT C.CAR_BRAND_CODE,
                               C.CAR_BRAND_CN,
                               C.CAR_SERIES_ID,
                               C.CAR_SERIES_CNCODE,
                               C.BASE_SERIES_ID,
                               C.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               C.SMALL_CAR_TYPE_ID,
                               C.SMALL_CAR_TYPE_CODE,
                               C.SMALL_CAR_TYPE_CN,
                               C.CAR_CONFIG_ID,
                               C.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               SUM(M.PUR_QTY) AS QTY /*数量*/
                          FROM T_VE_BU_PUR_FEAT_REPORT      M,                             
                               VE.V_VE_BASE_CARTYPECONFIG_MV C,
                               T_MDM_DLR_CAR_STORE          W,
                               T_MDM_ORG_DLR                A,
                               V_CYVATRA_DLR_ORG_VE             F,
                               T_MDM_CAR_COLOR              D,
                               T_MDM_CAR_INCOLOR            E
                         WHERE 1 = 1                          
                           AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND M.VIN = W.VIN
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                           AND M.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                           AND M.DLR_ID = A.DLR_ID
                           AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = F.DLR_ID
                           
                         
                        ");
            // The brand parameter is applied to M; the join above keeps C on the same brand.
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND C.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            // The dealer list is built as in the other sales statistics. It is applied to the
            // parent dealer in F.
            string DLR_ID_S;
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                DLR_ID_S = dicParam["DLR_ID"].ToString();
                if (dicParam.ContainsKey("IS_PV") && dicParam["IS_PV"].ToString() == "1")
                {
                    DLR_ID_S = DLR_ID_S + ",";
                    DLR_ID_S = DLR_ID_S + dicParam["HOST"];
                }
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "F.DLR_ID"));
            }
            else
            {
                IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                // USER_ID must be in the dictionary when no DLR_ID is given, since it is read
                // directly.
                dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule objCommonRule = new DCommonRule();
                DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                if (dicParam.ContainsKey("IS_PV") && dicParam["IS_PV"].ToString() == "1")
                {
                    DLR_ID_S = DLR_ID_S + ",";
                    DLR_ID_S = DLR_ID_S + dicParam["HOST"];
                }
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "F.DLR_ID"));
            }
            uSql.Sql("IS_ENABLE", @"   AND C.IS_ENABLE = @IS_ENABLE");
            // PUR_DATE is bounded like SALE_ORDER_DATE: inclusive from BEGIN_DATE, and up to and
            // including 00:00 of the day after END_DATE.
            uSql.Sql("BEGIN_DATE", @"   AND M.PUR_DATE >= TO_DATE(@BEGIN_DATE,'YYYYMMDD')");
            uSql.Sql("END_DATE", @"   AND M.PUR_DATE <= TO_DATE(@END_DATE,'YYYYMMDD')+1");
            // CAR_COST "1" keeps cars whose limit is '0'. Any other non-empty value keeps cars
            // whose limit is '1'. NVL counts a null limit as '0', so with "1" cars without a limit
            // value are included. An empty or missing CAR_COST adds no condition.
            if (dicParam.ContainsKey("CAR_COST") && !string.IsNullOrEmpty(dicParam["CAR_COST"].ToString()))
            {
                if (dicParam["CAR_COST"].ToString() == "1")
                    uSql.Sql(" AND NVL(W.CAR_COST_LIMIT,'0') = '0' ");
                else
                    uSql.Sql(" AND NVL(W.CAR_COST_LIMIT,'0') = '1' ");
            }
            // The GROUP BY matches the select list expression for expression.
            uSql.Sql(@"  GROUP BY C.CAR_BRAND_CODE,
                                    C.CAR_BRAND_CN,
                                    C.CAR_SERIES_ID,
                                    C.CAR_SERIES_CNCODE,
                                    C.BASE_SERIES_ID,
                                    C.BASE_CAR_SERIES_CNCODE,
                                    C.SMALL_CAR_TYPE_ID,
                                    C.SMALL_CAR_TYPE_CODE,
                                    C.SMALL_CAR_TYPE_CN,
                                    C.CAR_CONFIG_ID,
                                    C.CAR_CONFIG_CODE,
                                    D.CAR_COLOR_ID,
                                    D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE ,
                                    E.CAR_INCOLOR_ID,
                                    E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE 
                        ");
            // Rows with a QTY only appear for keys that had purchase rows in range.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-订单余量
        /// <summary>
        /// 产品与销售关系统计-订单余量
        /// </summary>
        public DataTable QueryXS_DDYL(IDictionary<string, string> dicParam)
        {
            // Counts open sale order lines per product key. With IS_HISTORY "0" it reads the live
            // order tables; with any other value it reads the remaining-order snapshot for one
            // day.
            SqlQueryParser uSql = new SqlQueryParser();
            // IS_HISTORY is read without a ContainsKey check, so every caller must supply it.
            if (dicParam["IS_HISTORY"].ToString() == "0")
            {
                // The inner query T yields one row per order line. The INNER JOINs to D, EE and FF
                // need a detail row C, and a detail row implies an order B. So every surviving row
                // has an order id, NUM evaluates to 1, and SUM(NUM) is the number of matching
                // lines. C.VIN IS NULL keeps lines with no car assigned. States 01–03 count only
                // once a first gathering date exists; state P counts without it.
                uSql.Sql(@"SELECT T.CAR_BRAND_CODE,
       T.CAR_BRAND_CN,
       T.CAR_SERIES_ID,
       T.CAR_SERIES_CNCODE,
       T.BASE_SERIES_ID,
       T.BASE_SERIES_CNCODE,
       T.SMALL_CAR_TYPE_ID,
       T.SMALL_CAR_TYPE_CODE,
       T.SMALL_CAR_TYPE_CN,
       T.CAR_CONFIG_ID,
       T.CAR_CONFIG_CODE,
       T.CAR_COLOR_ID,
       T.CAR_INCOLOR_ID,
       T.CAR_COLOR_NAMECODE,
       SUM(NUM) AS QTY
  FROM (SELECT D.CAR_BRAND_CODE,
               D.CAR_BRAND_CN,
               D.CAR_SERIES_ID,
               D.CAR_SERIES_CNCODE,
               D.BASE_SERIES_ID,
               D.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
               D.SMALL_CAR_TYPE_ID,
               D.SMALL_CAR_TYPE_CODE,
               D.SMALL_CAR_TYPE_CN,
               D.CAR_CONFIG_ID,
               D.CAR_CONFIG_CODE,
               EE.CAR_COLOR_ID,
               EE.CAR_COLOR_NAME || '/' || EE.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
               FF.CAR_INCOLOR_ID,
               FF.CAR_INCOLOR_NAME || '/' || FF.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
               DECODE(B.SALE_ORDER_ID, '', 0, 1) AS NUM
                                  FROM T_MDM_ORG_DLR A
                                  LEFT JOIN T_VE_BU_SALE_ORDER B ON A.DLR_ID = B.DLR_ID
                                  LEFT JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_ID =
                                                                      C.SALE_ORDER_ID
                                  INNER  JOIN VE.V_VE_BASE_CARTYPECONFIG_MV D ON D.CAR_CONFIG_ID =
                                                      C.CAR_CONFIG_ID
                                 INNER JOIN MDM.T_MDM_CAR_COLOR EE ON C.CAR_COLOR_ID=EE.CAR_COLOR_ID
                                 INNER JOIN MDM.T_MDM_CAR_INCOLOR FF ON C.CAR_INCOLOR_ID=FF.CAR_INCOLOR_ID  
                                  LEFT JOIN V_CYVATRA_DLR_ORG_VE E ON E.DLR_ID =
                                                                  DECODE(A.PARENT_DLR_ID,
                                                                         '',
                                                                         A.DLR_ID,
                                                                         A.PARENT_DLR_ID)
                                 WHERE C.VIN IS NULL
                                   AND NVL(C.ABNORMAL_TYPE, '0') = '0' /*值列表VE0021 异常类型为0 正常*/
                                   AND B.SALE_TYPE_ID IN ('1', '2', '5', '6')
                                    AND ((C.SALE_ORDER_STATE IN ('01', '02','03')
                                    AND C.FIRST_GATHERING_DATE IS NOT NULL) OR C.SALE_ORDER_STATE = 'P')
                        ");
                // These filters still belong to the inner query T. The brand is tested on the
                // order detail row C.
                uSql.Sql("CAR_BRAND_CODE", @"           AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND EE.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND FF.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND D.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                // The dealer list is applied to E.DLR_ID, the parent dealer. Unlike the sales
                // statistics, this method never appends HOST.
                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "E.DLR_ID"));
                }
                else
                {
                    // USER_ID must be present when DLR_ID is missing or empty.
                    IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                    dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule objCommonRule = new DCommonRule();
                    string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "E.DLR_ID"));
                }
                // IS_ENABLE filters the configuration view D inside T, so disabled configurations
                // can be left out of the count.
                uSql.Sql("IS_ENABLE", @"           AND D.IS_ENABLE = @IS_ENABLE");
                // ") T" must follow all the filters above because they use aliases that exist only
                // inside T. The ORDER BY lists the same columns as the GROUP BY, so rows come out
                // sorted by brand code first.
                uSql.Sql(@") T GROUP BY T.CAR_BRAND_CODE,
                                  T.CAR_BRAND_CN,
                                  T.CAR_SERIES_ID,
                                  T.CAR_SERIES_CNCODE,
                                  T.BASE_SERIES_ID,
                                  T.BASE_SERIES_CNCODE,
                                  T.SMALL_CAR_TYPE_ID,
                                  T.SMALL_CAR_TYPE_CODE,
                                  T.SMALL_CAR_TYPE_CN,
                                  T.CAR_CONFIG_ID,
                                  T.CAR_CONFIG_CODE,
                                  T.CAR_COLOR_ID,
                                  T.CAR_COLOR_NAMECODE,
                                  T.CAR_INCOLOR_ID,
                                  T.CAR_INCOLOR_NAMECODE
                         ORDER BY T.CAR_BRAND_CODE,
                                  T.CAR_BRAND_CN,
                                  T.CAR_SERIES_ID,
                                  T.CAR_SERIES_CNCODE,
                                  T.BASE_SERIES_ID,
                                  T.BASE_SERIES_CNCODE,
                                  T.SMALL_CAR_TYPE_ID,
                                  T.SMALL_CAR_TYPE_CODE,
                                  T.SMALL_CAR_TYPE_CN,
                                  T.CAR_CONFIG_ID,
                                  T.CAR_CONFIG_CODE,
                                  T.CAR_COLOR_ID,
                                  T.CAR_COLOR_NAMECODE,
                                  T.CAR_INCOLOR_ID,
                                  T.CAR_INCOLOR_NAMECODE
                        ");
            }
            else
            {
                // The snapshot branch sums REMAIN_NUM from T_VE_BU_ORDER_REMAIN per product key.
                // The quantities are read as stored instead of counting order lines.
                uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               SUM(M.REMAIN_NUM) AS QTY
                          FROM T_VE_BU_ORDER_REMAIN M, 
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                        ");
                // Both bounds use END_DATE: on or after 00:00 of that day and before 00:00 of the
                // next. Together they select the rows created on the END_DATE day alone, and
                // BEGIN_DATE plays no part in this branch.
                uSql.Sql("END_DATE", @"   AND M.CREATED_DATE >= TO_DATE(@END_DATE,'YYYYMMDD')");
                uSql.Sql("END_DATE", @"   AND M.CREATED_DATE < TO_DATE(@END_DATE,'YYYYMMDD')+1");
                uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                // The dealer list is tested directly on the snapshot's DLR_ID, with no parent
                // mapping.
                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
                }
                else
                {
                    // As in the live branch, USER_ID is needed when DLR_ID is missing or empty.
                    IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                    dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule objCommonRule = new DCommonRule();
                    string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "M.DLR_ID"));
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            }
            // Both branches return the same key columns plus QTY, so the caller handles one shape
            // whichever source was read.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-寿命库存
        /// <summary>
        /// 产品与销售关系统计-寿命库存
        /// </summary>
        public DataTable QueryDLRSWKC(IDictionary<string, string> dicParam)
        {
            // Counts dealer stock cars per product key. With IS_HISTORY_DLR_STORE "0" it counts
            // from the live store tables; with any other value it sums one day of the daily
            // dealer-store snapshot.
            SqlQueryParser uSql = new SqlQueryParser();
            // IS_HISTORY_DLR_STORE is read without a check, so it must always be supplied.
            if (dicParam["IS_HISTORY_DLR_STORE"].ToString() == "0")
            {
                // The first half counts store rows whose dealer has a parent in the dealer view.
                // W.PARENT_DLR_ID is joined inner, so stock held by a dealer with no parent is not
                // in this half. Cars, configurations and colors are also joined inner, so a car
                // missing any of them is not counted.
                uSql.Sql(@"SELECT VP.CAR_BRAND_CODE,
                                       VP.CAR_BRAND_CN,
                                       VP.CAR_SERIES_ID,
                                       VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                       VP.BASE_SERIES_ID,
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                       VP.SMALL_CAR_TYPE_ID,
                                       VP.SMALL_CAR_TYPE_CODE,
                                       VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                       VP.CAR_CONFIG_ID,
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_ID,
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色*/
                                       E.CAR_INCOLOR_ID,
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰色*/
                                       COUNT(CAR.VIN) AS QTY
                                  FROM T_MDM_DLR_CAR_STORE CAR
                                 INNER JOIN T_MDM_DLR_CAR DR ON DR.VIN = CAR.VIN
                                 INNER JOIN T_MDM_ORG_DLR W ON CAR.DLR_ID = W.DLR_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON W.PARENT_DLR_ID = VD.DLR_ID
                                 INNER JOIN VE.V_VE_BASE_CARTYPECONFIG VP ON DR.CAR_CONFIG_ID =
                                                                             VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DR.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DR.CAR_INCOLOR_ID
                                 WHERE 1 = 1");
                // The filters from here to the next fixed fragment apply only to the first half of
                // the UNION ALL. Each half has its own WHERE clause.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "DR.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND DR.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND DR.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND VP.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                // In the first half the dealer list is matched against VD.DLR_ID, which is the
                // store dealer's parent.
                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "VD.DLR_ID"));
                }
                else
                {
                    // USER_ID must be present when DLR_ID is missing or empty.
                    IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                    dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule objCommonRule = new DCommonRule();
                    string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "VD.DLR_ID"));
                }
                // Only dealers marked enabled in the dealer view are counted.
                uSql.Sql(" AND VD.IS_ENABLE = '1'");
                uSql.Sql("IS_ENABLE", @"   AND VP.IS_ENABLE = @IS_ENABLE");
                uSql.Sql("CAR_BRAND_CODE", @"   AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                // This one fragment adds the first half's move-state list and GROUP BY, the UNION
                // ALL, and the second half's SELECT, FROM and WHERE 1 = 1. The filters appended
                // after it therefore apply to the second half.
                uSql.Sql(@" AND CAR.MOVE_STATE IN
                                       ('PM910', 'DS012', 'SM003', 'DS063', 'DS065',
                                            'PR100', 'PR800', 'PR801', 'PR009')
                                 GROUP BY VP.CAR_BRAND_CODE,
                                          VP.CAR_BRAND_CN,
                                          VP.CAR_SERIES_ID,
                                          VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                          VP.BASE_SERIES_ID,
                                          VP.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                          VP.SMALL_CAR_TYPE_ID, 
                                          VP.SMALL_CAR_TYPE_CODE,
                                          VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                          VP.CAR_CONFIG_ID,
                                          VP.CAR_CONFIG_CODE, /*18位码*/
                                          D.CAR_COLOR_ID,
                                          D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE, /*颜色*/
                                          E.CAR_INCOLOR_ID,
                                          E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE /*内饰色*/
                                UNION ALL
                                SELECT VP.CAR_BRAND_CODE,
                                       VP.CAR_BRAND_CN,
                                       VP.CAR_SERIES_ID,
                                       VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                       VP.BASE_SERIES_ID,
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                       VP.SMALL_CAR_TYPE_ID,
                                       VP.SMALL_CAR_TYPE_CODE,
                                       VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                       VP.CAR_CONFIG_ID,
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_ID,
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色*/
                                       E.CAR_INCOLOR_ID,
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰色*/
                                       COUNT(CAR.VIN) AS QTY
                                  FROM T_MDM_DLR_CAR_STORE CAR
                                 INNER JOIN T_MDM_DLR_CAR DR ON DR.VIN = CAR.VIN
                                 INNER JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN = CAR.VIN
                                                                  AND PD.PUR_STATUS = '700'
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON PD.DLR_ID = VD.DLR_ID
                                 INNER JOIN VE.V_VE_BASE_CARTYPECONFIG VP ON DR.CAR_CONFIG_ID =
                                                                             VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DR.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DR.CAR_INCOLOR_ID

                                 WHERE 1 = 1");
                // The same optional filters are repeated for the second half. The second half
                // reuses the aliases DR and VP, so the text is identical.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "DR.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND DR.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND DR.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND VP.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                // Here the dealer list is matched against VD.DLR_ID, the dealer on the purchase
                // order detail, with no parent mapping.
                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "VD.DLR_ID"));
                }
                else
                {
                    // USER_ID is again required when no DLR_ID is given.
                    IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                    dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule objCommonRule = new DCommonRule();
                    string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "VD.DLR_ID"));
                }
                uSql.Sql(" AND VD.IS_ENABLE = '1'");
                uSql.Sql("IS_ENABLE", @"   AND VP.IS_ENABLE = @IS_ENABLE");
                uSql.Sql("CAR_BRAND_CODE", @"   AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                // The move-state list for this half differs from the first half's list. The GROUP
                // BY closes the statement, so no fragment may follow it.
                uSql.Sql(@"    AND CAR.MOVE_STATE IN ('PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'PR009','HS001','HS082')
                                 GROUP BY VP.CAR_BRAND_CODE,
                                          VP.CAR_BRAND_CN,
                                          VP.CAR_SERIES_ID,
                                          VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                          VP.BASE_SERIES_ID,
                                          VP.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                          VP.SMALL_CAR_TYPE_ID,
                                          VP.SMALL_CAR_TYPE_CODE,
                                          VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                          VP.CAR_CONFIG_ID,
                                          VP.CAR_CONFIG_CODE, /*18位码*/
                                          D.CAR_COLOR_ID,
                                          D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE, /*颜色*/
                                          E.CAR_INCOLOR_ID,
                                          E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE /*内饰色*/");
            }
            else
            {
                // The snapshot branch sums DAILY_NUM from T_VE_DAILY_DLR_STORE over a fixed list
                // of store types, the 'PLAN' type included.
                uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               SUM(M.DAILY_NUM) AS QTY
                          FROM T_VE_DAILY_DLR_STORE          M,
                               T_MDM_ORG_DLR                 W,
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND M.DLR_ID = W.DLR_ID
                           AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                           AND M.DLR_STORE_TYPE IN ('PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR009', 'PR100', 'PR800', 'PR801', 'PLAN')
                        ");
                // The brand is filtered on the snapshot row M.
                uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                // Both bounds use STORE_DATE, so only the snapshot rows dated on that single day
                // are summed.
                uSql.Sql("STORE_DATE", @"   AND M.DAILY_TIME >= TO_DATE(@STORE_DATE,'YYYYMMDD')");
                uSql.Sql("STORE_DATE", @"   AND M.DAILY_TIME < TO_DATE(@STORE_DATE,'YYYYMMDD') +  1");
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                // The dealer list is matched against the stored dealer's parent id. Rows from a
                // dealer whose PARENT_DLR_ID is null match no id in the list.
                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "W.PARENT_DLR_ID"));
                }
                else
                {
                    // USER_ID is required when DLR_ID is absent or empty.
                    IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                    dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule objCommonRule = new DCommonRule();
                    string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "W.PARENT_DLR_ID"));
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            }
            // Both branches return the same key columns and QTY.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-实时库存
        /// <summary>
        /// 产品与销售关系统计-实时库存
        /// </summary>
        public DataTable QuerySWKC(IDictionary<string, string> dicParam)
        {
            // Counts host-side stock cars per product key. With IS_HISTORY_DLR_STORE "0" it counts
            // live cars from three unioned parts; with any other value it sums one day of
            // T_VE_DAILY_STORAGE with STOCK_TYPE '1'.
            SqlQueryParser uSql = new SqlQueryParser();
            // IS_HISTORY_DLR_STORE must be supplied, since it is read without a check.
            if (dicParam["IS_HISTORY_DLR_STORE"].ToString() == "0")
            {
                // T is built from three SELECTs joined with UNION, and COUNT(T.CAR_ID) per key is
                // the QTY. UNION removes rows that are identical in every column, so a car that
                // qualifies in two parts with the same values counts once. All three parts select
                // the same columns in the same order, as UNION requires.
                uSql.Sql(@"SELECT T.CAR_BRAND_CODE /*品牌编码*/,
                                    T.CAR_BRAND_CN /*品牌名称*/,
                                    T.CAR_SERIES_ID /*车系ID*/,
                                    T.CAR_SERIES_CNCODE /*车系名称编码*/,
                                    T.BASE_SERIES_ID /*基准车系ID*/,
                                    T.BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                    T.CAR_COLOR_ID /*车身颜色ID*/,
                                    T.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                    T.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                    T.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                    T.CAR_CONFIG_ID /*车型配置ID*/,
                                    T.CAR_CONFIG_CODE /*车型配置CODE*/,
                                    T.SMALL_CAR_TYPE_ID,
                                    T.SMALL_CAR_TYPE_CODE,
                                    T.SMALL_CAR_TYPE_CN,
                                    COUNT(T.CAR_ID) QTY
                                FROM (SELECT M.CAR_ID /*车籍ID*/,
                                            M.CAR_BRAND_CODE /*品牌编码*/,
                                            B.CAR_BRAND_CN /*品牌名称*/,
                                            B.CAR_SERIES_ID /*车系ID*/,
                                            B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                            B.BASE_SERIES_ID /*基准车系ID*/,
                                            B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                            M.CAR_COLOR_ID /*车身颜色ID*/,
                                            D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                            M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                            E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                            M.CAR_CONFIG_ID /*车型配置ID*/,
                                            B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                            B.SMALL_CAR_TYPE_ID,
                                            B.SMALL_CAR_TYPE_CODE,
                                            B.SMALL_CAR_TYPE_CN
                                        FROM T_MDM_DLR_CAR M,
                                            T_MDM_DLR_CAR_STORE A,
                                            VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                            T_VE_DB_CAR_STOCK_HOUSE C,
                                            T_MDM_CAR_COLOR D,
                                            T_MDM_CAR_INCOLOR E,
                                            (SELECT POD.VIN,
                                                    POM.DLR_ID,
                                                    DLR.DLR_SHORT_NAME AS DLR_NAME,
                                                    DLR.AREA_ID,
                                                    DLR.AREA_NAME
                                                FROM T_VE_BU_PUR_ORDER   POM,
                                                    T_VE_BU_PUR_ORDER_D POD,
                                                    V_CYVATRA_DLR_ORG_VE    DLR
                                                WHERE POM.PUR_ORDER_ID = POD.PUR_ORDER_ID
                                                AND DLR.TREE_TYPE = '1'
                                                AND DLR.DLR_ID = POM.DLR_ID
                                                AND POD.PUR_STATUS <> 'Z'
                                                AND ROWNUM < 1) F
                                        WHERE 1 = 1
                                        AND M.VIN = A.VIN
                                        AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                        AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                        AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                                        AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                        AND A.VIN = F.VIN(+)");
                // These filters refer to M and B, which carry the same meaning in all three parts.
                // That is why the same text can be appended to each part even though D and E name
                // different tables in the second part.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND M.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND M.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                // HOST is tested on both the stock house dealer and the store dealer. A car counts
                // only when both belong to the host.
                uSql.Sql("HOST", @"AND C.DLR_ID = @HOST /*=主机厂*/");
                // Keeps cars in the listed move states whose host quality state is A, B or null.
                // NOT EXISTS leaves out any car that already has a purchase order detail with
                // PUR_STATUS '700'.
                uSql.Sql(@" AND A.MOVE_STATE IN ('HS001', 'PM400', 'PM600', 'HS081', 'HS082')
                               AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                   A.HOST_QUALITY_STATE IS NULL)
                               AND NOT EXISTS (SELECT 'X'
                                      FROM T_VE_BU_PUR_ORDER_D DD
                                     WHERE DD.CAR_ID = M.CAR_ID
                                       AND DD.PUR_STATUS = '700')");
                uSql.Sql("HOST", @" AND A.DLR_ID = @HOST /*=主机厂*/");
                // NVL counts a null IF_ONLINE as 0, so cars with no online flag count as not
                // online and are included.
                uSql.Sql(@" AND NVL(A.IF_ONLINE, 0) = '0'");
                // Unlike most methods, the brand here is an IN list. CAR_BRAND_CODE "B1,B2" keeps
                // cars of either brand.
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    uSql.Sql(@"AND M.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"].ToString()) + ") /*品牌编码*/");
                }
                // Restricts cars to areas assigned to the user in the zone-user table. NVL maps a
                // null area to '1' on both sides, so a car with no area matches a user row with no
                // area. When CAR_BRAND_CODE is given, {0} becomes an extra brand IN list on the
                // user rows. For example, "B1,B2" appends " and us.car_brand_code IN ('B1','B2')".
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    uSql.Sql("USER_ID", string.Format( @" AND NVL(A.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
from t_ve_db_zone_user_set us  where 1=1
AND us.USER_ID=@USER_ID{0})", dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]) ? " and us.car_brand_code IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"]) + ")" : string.Empty));
                }
                // This fragment ends the first part and starts the second with UNION. The second
                // part counts cars with a purchase order detail in status '600' whose store move
                // state is PL040, PL041 or PL042. In this part D and E are the order tables, and
                // the colors come from F and G.
                uSql.Sql(@" UNION
                            SELECT M.CAR_ID /*车籍ID*/,       
                                   M.CAR_BRAND_CODE /*品牌编码*/,
                                   B.CAR_BRAND_CN /*品牌名称*/,
                                   B.CAR_SERIES_ID /*车系ID*/,
                                   B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                   B.BASE_SERIES_ID /*基准车系ID*/,
                                   B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                   M.CAR_COLOR_ID /*车身颜色ID*/,
                                   F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                   M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                   M.CAR_CONFIG_ID /*车型配置ID*/,
                                   B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                   B.SMALL_CAR_TYPE_ID,
                                   B.SMALL_CAR_TYPE_CODE,
                                   B.SMALL_CAR_TYPE_CN
                              FROM T_MDM_DLR_CAR                 M,
                                   T_MDM_DLR_CAR_STORE           A,
                                   VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                   T_VE_DB_CAR_STOCK_HOUSE       C,
                                   T_VE_BU_PUR_ORDER_D           D,
                                   T_VE_BU_PUR_ORDER             E,
                                   T_MDM_CAR_COLOR               F,
                                   T_MDM_CAR_INCOLOR             G,
                                   V_CYVATRA_DLR_ORG_VE              H
                             WHERE 1 = 1
                               AND M.VIN = A.VIN
                               AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                               AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                               AND F.CAR_COLOR_ID = M.CAR_COLOR_ID
                               AND G.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                               AND D.CAR_ID = M.CAR_ID
                               AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                               AND D.PUR_STATUS = '600'
                               AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042')
                               AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                   A.HOST_QUALITY_STATE IS NULL)
                               AND E.DLR_ID = H.DLR_ID(+)");

                // The second part gets its own host, online, id, brand and user-area filters. A
                // WHERE clause binds only to the SELECT it belongs to.
                uSql.Sql("HOST", @" AND A.DLR_ID = @HOST /*=主机厂*/");
                uSql.Sql("HOST", @"AND C.DLR_ID = @HOST /*=主机厂*/");
                uSql.Sql(@"AND NVL(A.IF_ONLINE, 0) = '0'");

                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND M.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND M.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    uSql.Sql(@"AND M.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"].ToString()) + ") /*品牌编码*/");
                }
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    uSql.Sql("USER_ID", string.Format(@" AND NVL(A.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
from t_ve_db_zone_user_set us  where 1=1
AND us.USER_ID=@USER_ID{0})", dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]) ? " and us.car_brand_code IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"]) + ")" : string.Empty));
                }
                // The third part counts cars in move state HS088, using the same joins as the
                // first part but without the purchase-order exclusion.
                uSql.Sql(@" UNION
                            SELECT M.CAR_ID /*车籍ID*/,
                                   M.CAR_BRAND_CODE /*品牌编码*/,
                                   B.CAR_BRAND_CN /*品牌名称*/,
                                   B.CAR_SERIES_ID /*车系ID*/,
                                   B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                   B.BASE_SERIES_ID /*基准车系ID*/,
                                   B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                   M.CAR_COLOR_ID /*车身颜色ID*/,
                                   D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                   M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                   M.CAR_CONFIG_ID /*车型配置ID*/,
                                   B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                   B.SMALL_CAR_TYPE_ID,
                                   B.SMALL_CAR_TYPE_CODE,
                                   B.SMALL_CAR_TYPE_CN
                              FROM T_MDM_DLR_CAR M,
                                   T_MDM_DLR_CAR_STORE A,
                                   VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                   T_VE_DB_CAR_STOCK_HOUSE C,
                                   T_MDM_CAR_COLOR D,
                                   T_MDM_CAR_INCOLOR E,
                                   (SELECT POD.VIN,
                                           POM.DLR_ID,
                                           DLR.DLR_SHORT_NAME AS DLR_NAME,
                                           DLR.AREA_ID,
                                           DLR.AREA_NAME
                                      FROM T_VE_BU_PUR_ORDER   POM,
                                           T_VE_BU_PUR_ORDER_D POD,
                                           V_CYVATRA_DLR_ORG_VE    DLR
                                     WHERE POM.PUR_ORDER_ID = POD.PUR_ORDER_ID
                                       AND DLR.TREE_TYPE = '1'
                                       AND DLR.DLR_ID = POM.DLR_ID
                                       AND POD.PUR_STATUS <> 'Z'
                                       AND ROWNUM < 1) F
                             WHERE 1 = 1
                               AND M.VIN = A.VIN
                               AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                               AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                               AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                               AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                               AND A.VIN = F.VIN(+)");
                // HOST again has to match both the stock house dealer and the store dealer.
                uSql.Sql("HOST", @"AND C.DLR_ID = @HOST /*=主机厂*/");
                uSql.Sql(@"AND A.MOVE_STATE = 'HS088'
                               AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                   A.HOST_QUALITY_STATE IS NULL)");
                uSql.Sql("HOST", @" AND A.DLR_ID = @HOST /*=主机厂*/");
                uSql.Sql(@"AND NVL(A.IF_ONLINE, 0) = '0'");
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND M.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND M.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    uSql.Sql(@"AND M.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"].ToString()) + ") /*品牌编码*/");
                }
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    uSql.Sql("USER_ID", string.Format(@" AND NVL(A.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
from t_ve_db_zone_user_set us  where 1=1
AND us.USER_ID=@USER_ID{0})", dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]) ? " and us.car_brand_code IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"]) + ")" : string.Empty));
                }
                uSql.Sql(@"  AND NVL(A.IF_ONLINE, 0) = '0'");
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    uSql.Sql(@"AND M.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"].ToString()) + ") /*品牌编码*/");
                }
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    uSql.Sql("USER_ID", string.Format(@" AND NVL(A.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
from t_ve_db_zone_user_set us  where 1=1
AND us.USER_ID=@USER_ID{0})", dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]) ? " and us.car_brand_code IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"]) + ")" : string.Empty));
                }
                // ") T" closes the union, and the grouping matches the outer column list. Every
                // filter above must be appended before this line.
                uSql.Sql(@") T
                         GROUP BY T.CAR_BRAND_CODE /*品牌编码*/,
                                  T.CAR_BRAND_CN /*品牌名称*/,
                                  T.CAR_SERIES_ID /*车系ID*/,
                                  T.CAR_SERIES_CNCODE /*车系名称编码*/,
                                  T.BASE_SERIES_ID /*基准车系ID*/,
                                  T.BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                  T.CAR_COLOR_ID /*车身颜色ID*/,
                                  T.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                  T.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                  T.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                  T.CAR_CONFIG_ID /*车型配置ID*/,
                                  T.CAR_CONFIG_CODE /*车型配置CODE*/,
                                  T.SMALL_CAR_TYPE_ID,
                                  T.SMALL_CAR_TYPE_CODE,
                                  T.SMALL_CAR_TYPE_CN");
            }
            else
            {
                // The snapshot branch sums DAILY_NUM for STOCK_TYPE '1'. Live and snapshot QTY
                // values come from different tables, so the two may not agree for the same day.
                uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               SUM(M.DAILY_NUM) AS QTY
                          FROM T_VE_DAILY_STORAGE            M,
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                           AND M.STOCK_TYPE = '1'
                        ");
                // The brand is a single bound value here, not the IN list used by the live branch.
                uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                // Both bounds use STORE_DATE, which selects the one day's snapshot.
                uSql.Sql("STORE_DATE", @"   AND M.DAILY_TIME >= TO_DATE(@STORE_DATE,'YYYYMMDD')");
                uSql.Sql("STORE_DATE", @"   AND M.DAILY_TIME < TO_DATE(@STORE_DATE,'YYYYMMDD') +  1");
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            }
            // Both branches return the key columns and QTY; the live branch lists them in a
            // different column order.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-在库跨月小库存
        /// <summary>
        /// 产品与销售关系统计-在库跨月小库存
        /// </summary>
        public DataTable QueryKGXH(IDictionary<string, string> dicParam)
        {
            // Counts host stock cars per product key under stricter conditions than the general
            // host stock. The flag chooses between live tables and one day of T_VE_DAILY_STORAGE
            // with STOCK_TYPE '4'.
            SqlQueryParser uSql = new SqlQueryParser();
            // IS_HISTORY_DLR_STORE must be supplied, since it is read without a check.
            if (dicParam["IS_HISTORY_DLR_STORE"].ToString() == "0")
            {
                // The inner query T has one row per car. It leaves out store rows flagged as
                // assigned, and NVL counts a null ASSIGN_FLAG as not assigned.
                uSql.Sql(@"SELECT T.CAR_BRAND_CODE,
                                   T.CAR_BRAND_CN,
                                   T.CAR_SERIES_ID /*车系ID*/,
                                   T.CAR_SERIES_CNCODE /*车系名称编码*/,
                                   T.BASE_SERIES_ID /*基准车系ID*/,
                                   T.BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                   T.SMALL_CAR_TYPE_ID,
                                   T.SMALL_CAR_TYPE_CODE,
                                   T.SMALL_CAR_TYPE_CN,
                                   T.CAR_CONFIG_ID /*车型配置ID*/,
                                   T.CAR_CONFIG_CODE /*车型配置CODE*/,
                                   T.CAR_COLOR_ID /*车身颜色ID*/,
                                   T.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                   T.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   T.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                   COUNT(T.CAR_ID) QTY
                              FROM (SELECT M.CAR_ID /*车籍ID*/,
                                           B.CAR_BRAND_CODE,
                                           B.CAR_BRAND_CN,
                                           B.CAR_SERIES_ID /*车系ID*/,
                                           B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                           B.BASE_SERIES_ID /*基准车系ID*/,
                                           B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                           B.SMALL_CAR_TYPE_ID,
                                           B.SMALL_CAR_TYPE_CODE,
                                           B.SMALL_CAR_TYPE_CN,
                                           M.CAR_CONFIG_ID /*车型配置ID*/,
                                           B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                           M.CAR_COLOR_ID /*车身颜色ID*/,
                                           D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                           M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                           E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/
                                      FROM T_MDM_DLR_CAR M,
                                           T_MDM_DLR_CAR_STORE A,
                                           VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                           T_VE_DB_CAR_STOCK_HOUSE C,
                                           T_MDM_CAR_COLOR D,
                                           T_MDM_CAR_INCOLOR E,
                                           (SELECT POD.VIN,
                                                   POM.DLR_ID,
                                                   DLR.DLR_SHORT_NAME AS DLR_NAME,
                                                   DLR.AREA_ID,
                                                   DLR.AREA_NAME
                                              FROM T_VE_BU_PUR_ORDER   POM,
                                                   T_VE_BU_PUR_ORDER_D POD,
                                                   V_CYVATRA_DLR_ORG_VE    DLR
                                             WHERE POM.PUR_ORDER_ID = POD.PUR_ORDER_ID
                                               AND DLR.TREE_TYPE = '1'
                                               AND DLR.DLR_ID = POM.DLR_ID
                                               AND POD.PUR_STATUS <> 'Z'
                                               AND ROWNUM < 1) F
                                     WHERE 1 = 1
                                       AND M.VIN = A.VIN
                                       AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                       AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                       AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                                       AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                       AND A.VIN = F.VIN(+)
                                       AND NVL(A.ASSIGN_FLAG, 0) <> '1'");
                // Both the stock house and the store row must belong to HOST.
                uSql.Sql("HOST", @"AND C.DLR_ID = @HOST /*=主机厂*/");
                uSql.Sql("HOST", @" AND A.DLR_ID = @HOST /*=主机厂*/");
                // A null HOST_LIMIT_STATE counts as '0' and is kept, and state '10' is kept only
                // when ASSING_CODE is null. The quality state must be A or null. The NOT EXISTS
                // subquery itself requires A.MOVE_STATE = 'HS082'. So an HS001 car is never
                // excluded by it, while an HS082 car is dropped if it has a purchase detail in
                // status '600' or '700'.
                uSql.Sql(@" AND A.MOVE_STATE IN ('HS001', 'HS082')
                                   AND (NVL(A.HOST_LIMIT_STATE, 0) IN ('1', '2', '3', '0') OR
                                       (NVL(A.HOST_LIMIT_STATE, 0) = '10' AND A.ASSING_CODE IS NULL))
                                   AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE IS NULL)
                                   AND M.ETPT_CAR IS NULL
                                   AND NOT EXISTS (SELECT 'X'
                                          FROM T_VE_BU_PUR_ORDER_D PD
                                         WHERE PD.CAR_ID = A.CAR_ID
                                           AND PD.PUR_STATUS IN ('600', '700')
                                           AND A.MOVE_STATE = 'HS082')
                                   AND NVL(A.IF_ONLINE, 0) = '0'");
                // The brand is an IN list, so several brands can be counted together.
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
                {
                    uSql.Sql(@"  AND M.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"].ToString()) + ")/*品牌编码*/");
                }
                // Configuration and both color ids go through the OR helper here, not through
                // QuoteInList.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"].ToString(), "M.CAR_COLOR_ID"));
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"].ToString(), "M.CAR_INCOLOR_ID"));
                }
                // The user-area restriction works as in the host stock query: null areas compare
                // as '1', and the brand list also narrows the user's zone rows.
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    uSql.Sql("USER_ID", string.Format(@" AND NVL(A.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
from t_ve_db_zone_user_set us  where 1=1
AND us.USER_ID=@USER_ID{0})", dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]) ? " and us.car_brand_code IN (" + QuoteInList(dicParam["CAR_BRAND_CODE"]) + ")" : string.Empty));
                }
                // ") T" must come after every filter because they all refer to aliases inside T.
                uSql.Sql(@") T
                     GROUP BY T.CAR_BRAND_CODE,
                              T.CAR_BRAND_CN,
                              T.CAR_SERIES_ID /*车系ID*/,
                              T.CAR_SERIES_CNCODE /*车系名称编码*/,
                              T.BASE_SERIES_ID /*基准车系ID*/,
                              T.BASE_SERIES_CNCODE /*基准车系名称编码*/,
                              T.SMALL_CAR_TYPE_ID, 
                              T.SMALL_CAR_TYPE_CODE,
                              T.SMALL_CAR_TYPE_CN,
                              T.CAR_CONFIG_ID /*车型配置ID*/,
                              T.CAR_CONFIG_CODE /*车型配置CODE*/,
                              T.CAR_COLOR_ID /*车身颜色ID*/,
                              T.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                              T.CAR_INCOLOR_ID /*内饰颜色ID*/,
                              T.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/");
            }
            else
            {
                // The snapshot branch sums DAILY_NUM for STOCK_TYPE '4'.
                uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                                B.CAR_BRAND_CN,
                                B.CAR_SERIES_ID,
                                B.CAR_SERIES_CNCODE,
                                B.BASE_SERIES_ID,
                                B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                B.SMALL_CAR_TYPE_ID,
                                B.SMALL_CAR_TYPE_CODE,
                                B.SMALL_CAR_TYPE_CN,
                                B.CAR_CONFIG_ID,
                                B.CAR_CONFIG_CODE,
                                D.CAR_COLOR_ID,
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                E.CAR_INCOLOR_ID,
                                E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                                SUM(M.DAILY_NUM) AS QTY
                            FROM T_VE_DAILY_STORAGE            M,
                                VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                T_MDM_CAR_COLOR               D,
                                T_MDM_CAR_INCOLOR             E
                            WHERE 1 = 1
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                            AND M.STOCK_TYPE = '4'
                        ");
                uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                // Both bounds use STORE_DATE, so one day's snapshot is summed.
                uSql.Sql("STORE_DATE", @"   AND M.DAILY_TIME >= TO_DATE(@STORE_DATE,'YYYYMMDD')");
                uSql.Sql("STORE_DATE", @"   AND M.DAILY_TIME < TO_DATE(@STORE_DATE,'YYYYMMDD') +  1");
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                {
                    uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
                }
                uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
                uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            }
            // Both branches return the same key columns and QTY.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-直客订单待确认
        /// <summary>
        /// 产品与销售关系统计-直客订单待确认
        /// </summary>
        public DataTable QueryZK_DDCHQR(IDictionary<string, string> dicParam)
        {
            // Counts store rows per product key for purchase order details in status '600' whose
            // car is not online, IF_ONLINE '0'.
            SqlQueryParser uSql = new SqlQueryParser();
            // The key comes from the purchase order detail's configuration and colors, not from
            // the car record. The store row is found by VIN. A literal comparison with '0' leaves
            // out rows whose IF_ONLINE is null.
            uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               COUNT(A.CAR_ID) AS QTY
                          FROM T_VE_BU_PUR_ORDER   PM,
                               T_VE_BU_PUR_ORDER_D PD,
                               T_MDM_DLR_CAR_STORE  A,
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND PM.PUR_ORDER_ID = PD.PUR_ORDER_ID
                           AND PD.VIN = A.VIN
                           AND PD.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND PD.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND PD.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                           AND A.IF_ONLINE = '0'                           
                           AND PD.PUR_STATUS = '600'
                        ");
            // The brand is taken from the purchase order detail.
            uSql.Sql("CAR_BRAND_CODE", @"   AND PD.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "PD.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND PD.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND PD.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            // The dealer list is matched on the purchase order's dealer. With no DLR_ID, no dealer
            // condition is added and USER_ID is not consulted.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "PM.DLR_ID"));
            }

            uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
            uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            // Only keys with at least one such order detail appear.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-在线待确认
        /// <summary>
        /// 产品与销售关系统计-在线待确认
        /// </summary>
        public DataTable QueryZX_DDCHQR(IDictionary<string, string> dicParam)
        {
            // Counts the same way as the offline variant, but for store rows with IF_ONLINE '1'.
            // Everything else is identical.
            SqlQueryParser uSql = new SqlQueryParser();
            // Because both variants compare IF_ONLINE with a literal, a store row whose flag is
            // null is counted by neither.
            uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               COUNT(A.CAR_ID) AS QTY
                          FROM T_VE_BU_PUR_ORDER   PM,
                               T_VE_BU_PUR_ORDER_D PD,
                               T_MDM_DLR_CAR_STORE A,
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND PM.PUR_ORDER_ID = PD.PUR_ORDER_ID
                           AND PD.VIN = A.VIN
                           AND PD.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND PD.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND PD.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                           AND A.IF_ONLINE = '1'
                           AND PD.PUR_STATUS = '600'
                        ");
            uSql.Sql("CAR_BRAND_CODE", @"   AND PD.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "PD.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND PD.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND PD.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }

            // With no DLR_ID no dealer restriction is applied, the same as in the offline variant.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "PM.DLR_ID"));
            }
            uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
            uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                 B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            // The two variants return the same shape and can be set side by side by key.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-在线资源库存
        /// <summary>
        /// 产品与销售关系统计-在线资源库存
        /// </summary>
        public DataTable QueryZX_ZYKC(IDictionary<string, string> dicParam)
        {
            // Counts online host stock cars that are free of every listed limit, per product key.
            SqlQueryParser uSql = new SqlQueryParser();
            // The store row is joined by CAR_ID here rather than by VIN. Rows flagged as assigned
            // are left out, and a null ASSIGN_FLAG counts as not assigned.
            uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               COUNT(M.CAR_ID) AS QTY
                          FROM T_MDM_DLR_CAR           M,
                               T_MDM_DLR_CAR_STORE     A,
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_VE_DB_CAR_STOCK_HOUSE C,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND A.CAR_ID = M.CAR_ID
                           AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                           
                           AND C.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                           AND A.IF_ONLINE = '1'
                           AND NVL(A.ASSIGN_FLAG, '0') <> '1'
                        ");
            // HOST must match the store dealer here and the stock house dealer below; a missing
            // HOST leaves both out.
            uSql.Sql("HOST", @"   AND A.DLR_ID = @HOST");
            // Each limit column is compared through NVL with '0', so a null flag counts as no
            // limit and the car stays in. Only HOST_LIMIT_STATE '0' or null passes.
            uSql.Sql(@"   AND A.MOVE_STATE = 'HS001'
                           AND NVL(A.HOST_LIMIT_STATE, '0') = '0'
                           AND M.ETPT_CAR IS NULL
                           AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE IS NULL)
                           AND NVL(A.SHIFT_OUT_STOCK_LIMIT, '0') <> '1'
                           AND NVL(A.LEASE_LIMIT, '0') <> '1'
                           AND NVL(A.PDI_LIMIT, '0') <> '1'
                           AND NVL(A.OVER_STORE_LIMIT, '0') <> '1'
                           AND NVL(A.LOGISTICS_LIMIT, '0') <> '1'
                        ");
            uSql.Sql("HOST", @"   AND C.DLR_ID = @HOST");
            // The brand is a single bound value tested on the car record.
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
            uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            // Each row counts cars per key in HS001 that pass every limit check.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-在线需整车
        /// <summary>
        /// 产品与销售关系统计-在线需整车
        /// </summary>
        public DataTable QueryZX_XZCL(IDictionary<string, string> dicParam)
        {

            // Counts online host stock cars in HS001 whose HOST_LIMIT_STATE is '1' or '2', per
            // product key.
            SqlQueryParser uSql = new SqlQueryParser();
            uSql.Sql(@"SELECT B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_SERIES_ID,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_ID,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE,
                               D.CAR_COLOR_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               E.CAR_INCOLOR_ID,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                               COUNT(M.CAR_ID) AS QTY
                          FROM T_MDM_DLR_CAR           M,
                               T_MDM_DLR_CAR_STORE     A,
                               VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E,
                               T_VE_DB_CAR_STOCK_HOUSE C
                         WHERE 1 = 1
                           AND A.CAR_ID = M.CAR_ID
                           AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                           AND M.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                           
                           AND C.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                           AND A.IF_ONLINE = '1'
                           AND NVL(A.ASSIGN_FLAG, '0') <> '1'
                        ");
            uSql.Sql("HOST", @"   AND A.DLR_ID = @HOST");
            // Compared with the free online stock count, the limit state must be '1' or '2'
            // instead of '0'. The other limit flags are not checked, so these cars are counted
            // whatever those flags say.
            uSql.Sql(@"   AND A.MOVE_STATE = 'HS001'
                           AND NVL(A.HOST_LIMIT_STATE, '0') IN ('1', '2')
                           AND M.ETPT_CAR IS NULL
                           AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE IS NULL)
                        ");
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // HOST is tested on the stock house dealer as well as on the store dealer above.
            uSql.Sql("HOST", @"   AND C.DLR_ID = @HOST");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND D.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND E.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND B.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            uSql.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE");
            uSql.Sql(@" GROUP BY B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,
                                  B.CAR_SERIES_ID,
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE,
                                  D.CAR_COLOR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                  E.CAR_INCOLOR_ID,
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE
                        ");
            // The result shape matches the other online stock counts.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-规定需求-需我方确认的集团需求
        /// <summary>
        /// 产品与销售关系统计-规定需求-需我方确认的集团需求
        /// </summary>
        public DataTable QueryGDXQ_N(IDictionary<string, string> dicParam)
        {

            // Sums PLAN_QTY from the monthly plan for the month of GDXQ_BEGIN_DATE, per product
            // key. Only plan rows of enabled dealers are included.
            SqlQueryParser uSql = new SqlQueryParser();
            // VP supplies every key column, and the WHERE clause restates the three join keys on
            // VP. A plan row whose configuration and color combination has no VP row fails those
            // tests and is not summed.
            uSql.Sql(@"SELECT VP.CAR_BRAND_CODE,
       VP.CAR_BRAND_CN,
       VP.CAR_SERIES_ID,
       VP.CAR_SERIES_CNCODE,
       VP.BASE_SERIES_ID,
       VP.BASE_SERIES_CNCODE AS BASE_SERIES_CNCODE,
       VP.SMALL_CAR_TYPE_ID,
       VP.SMALL_CAR_TYPE_CODE,
       VP.SMALL_CAR_TYPE_CN,
       VP.CAR_CONFIG_ID,
       VP.CAR_CONFIG_CODE,
       VP.CAR_COLOR_ID,
       VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
       VP.CAR_INCOLOR_ID,
       VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
       SUM(M.PLAN_QTY) AS QTY
  FROM VE.T_VE_BU_MONTH_PLAN M
INNER JOIN MDM.T_MDM_ORG_DLR A
  ON M.DLR_ID=A.DLR_ID
  AND A.IS_ENABLE='1'
  LEFT JOIN VE.V_VE_BASE_CARTYPECONFIGCOLOR VP ON M.CAR_CONFIG_ID =
                                                  VP.CAR_CONFIG_ID
                                              AND M.CAR_COLOR_ID =
                                                  VP.CAR_COLOR_ID
                                              AND M.CAR_INCOLOR_ID =
                                                  VP.CAR_INCOLOR_ID
 WHERE 1 = 1
   AND VP.CAR_CONFIG_ID = M.CAR_CONFIG_ID
   AND M.CAR_COLOR_ID = VP.CAR_COLOR_ID
   AND M.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
   AND M.IS_ENABLE = '1'
                        ");
            // GDXQ_BEGIN_DATE is parsed as YYYY-MM-DD and reduced to YYYYMM. A date on any day of
            // a month selects that month's plan.
            uSql.Sql("GDXQ_BEGIN_DATE", @"   AND M.PLAN_MONTH = TO_CHAR(TO_DATE(@GDXQ_BEGIN_DATE,'YYYY-MM-DD'), 'YYYYMM')");
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND VP.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND VP.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND VP.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            // The dealer list is tested directly on the plan's DLR_ID, with no parent mapping.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            }
            else
            {
                // USER_ID must be present when no DLR_ID is given.
                IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule objCommonRule = new DCommonRule();
                string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "M.DLR_ID"));
            }
            // M.IS_ENABLE is already fixed to '1' in the base query. Passing IS_ENABLE with any
            // other value leaves no rows.
            uSql.Sql("IS_ENABLE", @"   AND M.IS_ENABLE = @IS_ENABLE");
            // The grouping columns all come from VP, so plan rows of different dealers with the
            // same key add into one QTY.
            uSql.Sql(@"GROUP BY VP.CAR_BRAND_CODE,
          VP.CAR_BRAND_CN,
          VP.CAR_SERIES_ID,
          VP.CAR_SERIES_CNCODE,
          VP.BASE_SERIES_ID,
          VP.BASE_SERIES_CNCODE,
          VP.SMALL_CAR_TYPE_ID,
          VP.SMALL_CAR_TYPE_CODE,
          VP.SMALL_CAR_TYPE_CN,
          VP.CAR_CONFIG_ID,
          VP.CAR_CONFIG_CODE,
          VP.CAR_COLOR_ID,
          VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE,
          VP.CAR_INCOLOR_ID,
          VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE
                        ");
            // One row per key that has plan quantity in the chosen month.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-规定需求-需我方确认的集团需求
        /// <summary>
        /// 产品与销售关系统计-规定需求-需我方确认的集团需求
        /// </summary>
        public DataTable QueryGDXQ_N1(IDictionary<string, string> dicParam)
        {

            // Same sum as the plan query above, but for the month after the one containing
            // GDXQ_BEGIN_DATE.
            SqlQueryParser uSql = new SqlQueryParser();
            uSql.Sql(@"SELECT VP.CAR_BRAND_CODE,
       VP.CAR_BRAND_CN,
       VP.CAR_SERIES_ID,
       VP.CAR_SERIES_CNCODE,
       VP.BASE_SERIES_ID,
       VP.BASE_SERIES_CNCODE AS BASE_SERIES_CNCODE,
       VP.SMALL_CAR_TYPE_ID,
       VP.SMALL_CAR_TYPE_CODE,
       VP.SMALL_CAR_TYPE_CN,
       VP.CAR_CONFIG_ID,
       VP.CAR_CONFIG_CODE,
       VP.CAR_COLOR_ID,
       VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
       VP.CAR_INCOLOR_ID,
       VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
       SUM(M.PLAN_QTY) AS QTY
  FROM VE.T_VE_BU_MONTH_PLAN M
INNER JOIN MDM.T_MDM_ORG_DLR A
  ON M.DLR_ID=A.DLR_ID
  AND A.IS_ENABLE='1'
  LEFT JOIN VE.V_VE_BASE_CARTYPECONFIGCOLOR VP ON M.CAR_CONFIG_ID =
                                                  VP.CAR_CONFIG_ID
                                              AND M.CAR_COLOR_ID =
                                                  VP.CAR_COLOR_ID
                                              AND M.CAR_INCOLOR_ID =
                                                  VP.CAR_INCOLOR_ID
 WHERE 1 = 1
   AND VP.CAR_CONFIG_ID = M.CAR_CONFIG_ID
   AND M.CAR_COLOR_ID = VP.CAR_COLOR_ID
   AND M.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
   AND M.IS_ENABLE = '1'
                        ");
            // ADD_MONTHS moves the parsed date forward one month before it is cut to YYYYMM. A
            // December date therefore selects January of the next year, and a 31st moves to the
            // last day of a shorter month without changing the month chosen.
            uSql.Sql("GDXQ_BEGIN_DATE", @"   AND M.PLAN_MONTH = TO_CHAR(ADD_MONTHS(TO_DATE(@GDXQ_BEGIN_DATE,'YYYY-MM-DD'),1), 'YYYYMM')");
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND VP.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND VP.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND VP.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            }
            else
            {
                // USER_ID is required when DLR_ID is absent or empty.
                IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule objCommonRule = new DCommonRule();
                string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "M.DLR_ID"));
            }
            uSql.Sql("IS_ENABLE", @"   AND M.IS_ENABLE = @IS_ENABLE");
            uSql.Sql(@" GROUP BY VP.CAR_BRAND_CODE,
          VP.CAR_BRAND_CN,
          VP.CAR_SERIES_ID,
          VP.CAR_SERIES_CNCODE,
          VP.BASE_SERIES_ID,
          VP.BASE_SERIES_CNCODE,
          VP.SMALL_CAR_TYPE_ID,
          VP.SMALL_CAR_TYPE_CODE,
          VP.SMALL_CAR_TYPE_CN,
          VP.CAR_CONFIG_ID,
          VP.CAR_CONFIG_CODE,
          VP.CAR_COLOR_ID,
          VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE,
          VP.CAR_INCOLOR_ID,
          VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE
                        ");
            // The shape matches the current-month plan query, so the three plan results can be
            // laid side by side.
            return uSql.Query(dicParam);
        }
        #endregion

        #region 产品与销售关系统计-规定需求-需我方确认的集团需求
        /// <summary>
        /// 产品与销售关系统计-规定需求-需我方确认的集团需求
        /// </summary>
        public DataTable QueryGDXQ_N2(IDictionary<string, string> dicParam)
        {

            // Same sum for the second month after the one containing GDXQ_BEGIN_DATE.
            SqlQueryParser uSql = new SqlQueryParser();
            uSql.Sql(@"SELECT VP.CAR_BRAND_CODE,
       VP.CAR_BRAND_CN,
       VP.CAR_SERIES_ID,
       VP.CAR_SERIES_CNCODE,
       VP.BASE_SERIES_ID,
       VP.BASE_SERIES_CNCODE AS BASE_SERIES_CNCODE,
       VP.SMALL_CAR_TYPE_ID,
       VP.SMALL_CAR_TYPE_CODE,
       VP.SMALL_CAR_TYPE_CN,
       VP.CAR_CONFIG_ID,
       VP.CAR_CONFIG_CODE,
       VP.CAR_COLOR_ID,
       VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
       VP.CAR_INCOLOR_ID,
       VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
       SUM(M.PLAN_QTY) AS QTY
  FROM VE.T_VE_BU_MONTH_PLAN M
  INNER JOIN MDM.T_MDM_ORG_DLR A
  ON M.DLR_ID=A.DLR_ID
  AND A.IS_ENABLE='1'
  LEFT JOIN VE.V_VE_BASE_CARTYPECONFIGCOLOR VP ON M.CAR_CONFIG_ID =
                                                  VP.CAR_CONFIG_ID
                                              AND M.CAR_COLOR_ID =
                                                  VP.CAR_COLOR_ID
                                              AND M.CAR_INCOLOR_ID =
                                                  VP.CAR_INCOLOR_ID
 WHERE 1 = 1
   AND VP.CAR_CONFIG_ID = M.CAR_CONFIG_ID
   AND M.CAR_COLOR_ID = VP.CAR_COLOR_ID
   AND M.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
   AND M.IS_ENABLE = '1'
                        ");
            // Two months are added before the date is cut to YYYYMM. A start in month M selects
            // plan month M+2, rolling into the next year from November or December.
            uSql.Sql("GDXQ_BEGIN_DATE", @"   AND M.PLAN_MONTH = TO_CHAR(ADD_MONTHS(TO_DATE(@GDXQ_BEGIN_DATE,'YYYY-MM-DD'),2), 'YYYYMM')");
            uSql.Sql("CAR_BRAND_CODE", @"   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND VP.CAR_COLOR_ID IN (" + QuoteInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                uSql.Sql(@"   AND VP.CAR_INCOLOR_ID IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                uSql.Sql(@"   AND VP.SUPPLY_STATUS IN (" + QuoteInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                uSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            }
            else
            {
                // USER_ID must be in the dictionary when no dealer list is passed.
                IDictionary<string, string> dicDlrTemp = new Dictionary<string, string>();
                dicDlrTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule objCommonRule = new DCommonRule();
                string DLR_ID_S = objCommonRule.QueryUserDealer(dicDlrTemp);
                uSql.Sql(StringHelper.GetQueryConditionUseOr(DLR_ID_S, "M.DLR_ID"));
            }
            uSql.Sql("IS_ENABLE", @"   AND M.IS_ENABLE = @IS_ENABLE");
            uSql.Sql(@" GROUP BY  VP.CAR_BRAND_CODE,
          VP.CAR_BRAND_CN,
          VP.CAR_SERIES_ID,
          VP.CAR_SERIES_CNCODE,
          VP.BASE_SERIES_ID,
          VP.BASE_SERIES_CNCODE,
          VP.SMALL_CAR_TYPE_ID,
          VP.SMALL_CAR_TYPE_CODE,
          VP.SMALL_CAR_TYPE_CN,
          VP.CAR_CONFIG_ID,
          VP.CAR_CONFIG_CODE,
          VP.CAR_COLOR_ID,
          VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE,
          VP.CAR_INCOLOR_ID,
          VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE
                        ");
            // Rows match the other two plan queries key for key.
            return uSql.Query(dicParam);
        }
        #endregion


    }

}
