/*
 * Builds a stock-in statistics query that counts in-store order detail lines per warehouse, brand,
 * series, model, configuration and exterior and interior colour, and returns the whole result or
 * one page. The base SELECT joins order headers to their enabled detail lines, then to the
 * warehouse, and to the dealer car store and car records by VIN. It also joins the configuration
 * and colour master data. Fixed conditions keep dealers of COMP_TYPE 'P' and drop a list of
 * stock-in types. Optional IN-list, OR and date-range filters come from dicParam through the
 * private helpers. The grouped, sorted rows are wrapped so ROWNUM numbers them in sorted order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// 入库时间统计
    /// </summary>
    public class DPutInStorageStat
    {
        /// <summary>
        /// When IS_ALL is "1", returns the parameters converted by ToObjectDict().DicConstruct()
        /// with the full DataTable under StaticConstant.DT_RESULT; otherwise returns what
        /// parser.QueryPage yields for dicParam.
        /// </summary>
        public IDictionary<string, object> QueryPutInStorageStat(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The inner query is sorted and the outer SELECT adds ROWNUM, so ROWNO follows the
            // sort; on an unwrapped ordered query, ROWNUM would be assigned before sorting. The
            // INNER JOIN to VP uses C from a LEFT JOIN, so detail lines with no matching car
            // record are dropped.
            parser.Sql(@"SELECT ROWNUM AS ROWNO,A.* FROM (SELECT H.CAR_HOUSE_NAME, /*仓库名称*/
                               VP.CAR_BRAND_CN,
                               VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                               VP.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                               VP.CAR_CONFIG_CODE, /*18位码 车型配置编码*/
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色编码*/
                               E.CAR_INCOLOR_NAME || '//' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰颜色编码*/
                               COUNT(B.IN_STORE_D_ID) AS QTY
                          FROM T_VE_BU_IN_STORE_ORDER A
                         INNER JOIN T_VE_BU_IN_STORE_ORDER_D B ON A.IN_STORE_ID = B.IN_STORE_ID AND B.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE H ON B.CAR_STOCK_HOUSE_ID =
                                                                 H.CAR_STOCK_HOUSE_ID
                                                             AND H.IS_ENABLE = '1'
                          
                          LEFT JOIN T_MDM_DLR_CAR_STORE CAR ON CAR.VIN = B.VIN
                                                     AND B.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_DLR_CAR C ON C.VIN = B.VIN
                                                     AND B.IS_ENABLE = '1'                           
                         INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON C.CAR_CONFIG_ID=VP.CAR_CONFIG_ID AND VP.IS_ENABLE='1' 
                        INNER JOIN T_MDM_CAR_COLOR D ON C.CAR_COLOR_ID=D.CAR_COLOR_ID
                        INNER JOIN T_MDM_CAR_INCOLOR E ON C.CAR_INCOLOR_ID=E.CAR_INCOLOR_ID    ");
            // A detail line is kept only if its dealer exists as an enabled COMP_TYPE 'P' dealer;
            // EXISTS does not multiply rows when several dealer records match.
            parser.Sql(@"
                         WHERE 1 = 1
                            AND EXISTS
                                     (SELECT '1'
                                              FROM T_MDM_ORG_DLR T
                                             WHERE T.COMP_TYPE = 'P'
                                               AND T.DLR_ID = B.DLR_ID
                                               AND T.IS_ENABLE = '1')
                                       AND B.INSTOCK_TYPE NOT IN
                                           ('1', '2', '3', '4', '5', '6', '7', '8','H2','H3')
                        ");
            // These filters and those in IN_QueryCondition are all AND conditions; where both
            // apply to the same key, such as the brand list on VP and on B, a row must pass both.
            if (dicParam.ContainsKey("CAR_BRAND_CODES")
                && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // ToInList quotes each comma-separated entry, so "A1, B2" becomes 'A1','B2'.
                parser.Sql("    AND VP.CAR_BRAND_CODE  IN(" + ToInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_IDS")
                && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString().Trim(), "VP.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_IDS")
                && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                parser.Sql("    AND D.CAR_COLOR_ID  IN(" + ToInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS")
                && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND E.CAR_INCOLOR_ID  IN(" + ToInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }
            // Adds the detail, header, warehouse and type lists, then three date ranges; each
            // bound is added only when its key holds a value, so one, both or neither may apply.
            IN_QueryCondition(dicParam, parser);
            //日期范围: 入库时间
            DateRange_QueryCondition(dicParam, parser, "B.IN_STOCK_DATE");

            //日期范围: 备车单录入时间
            DateRange_QueryCondition(dicParam, parser, "CAR.FIRST_PRE_INSTOCK_DATE");
            //日期范围: 备车单修改时间
            DateRange_QueryCondition(dicParam, parser, "CAR.LAST_PRE_INSTOCK_DATE");
            // Oracle cannot group by SELECT aliases, so the colour concatenations are repeated as
            // expressions and must stay identical to those in the SELECT list; ") A" closes the
            // subquery that ROWNUM wraps.
            parser.Sql(@"      
                           GROUP BY H.CAR_HOUSE_NAME, /*仓库名称*/
                                    VP.CAR_BRAND_CN,
                                    VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                    VP.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                    VP.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                                    VP.CAR_CONFIG_CODE, /*18位码 车型配置编码*/
                                    D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE, /*颜色编码*/
                                    E.CAR_INCOLOR_NAME || '//' || E.CAR_INCOLOR_CODE /*内饰颜色编码*/
                         ORDER BY CAR_HOUSE_NAME,
                                  CAR_BRAND_CN,
                                  CAR_SERIES_CNCODE,
                                  BASE_SERIES_CNCODE,
                                  SMALL_CAR_TYPE_CN,
                                  CAR_CONFIG_CODE) A
                        ");

            //导出全部查询结果
            if (dicParam.ContainsKey("IS_ALL")
                && !string.IsNullOrEmpty(dicParam["IS_ALL"])
                && dicParam["IS_ALL"].ToString() == "1")
            {
                // Only the exact string "1" selects this unpaged path, which returns every row
                // along with the echoed parameters.
                IDictionary<string, object> dic = (Dictionary<string, object>)dicParam.ToObjectDict().DicConstruct();
                dic[StaticConstant.DT_RESULT] = parser.Query(dicParam);
                return dic;
            }

            // Any other IS_ALL value, or none, takes the paged path.
            return parser.QueryPage(dicParam);
        }

        /// <summary>
        /// Each block runs only when its key holds a non-empty value and writes one AND condition,
        /// so the lists narrow the result together.
        /// </summary>
        private void IN_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            if (dicParam.ContainsKey("CAR_BRAND_CODES")
                && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                parser.Sql("    AND B.CAR_BRAND_CODE  IN(" + ToInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_IDS")
                && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString().Trim(), "VP.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_IDS")
                && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                parser.Sql("    AND VP.CAR_COLOR_ID  IN(" + ToInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS")
                && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND VP.CAR_INCOLOR_ID  IN(" + ToInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("DLR_IDS")
                && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                // DLR_IDS filters the order header A, not the detail line.
                parser.Sql("    AND A.DLR_ID  IN(" + ToInList(dicParam["DLR_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_IDS")
                && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_IDS"].ToString()))
            {
                // H comes from a LEFT JOIN; when this filter is present, lines without a warehouse
                // are excluded because their H.CAR_STOCK_HOUSE_ID is null.
                parser.Sql("    AND H.CAR_STOCK_HOUSE_ID  IN(" + ToInList(dicParam["CAR_STOCK_HOUSE_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("INSTOCK_TYPES")
                && !string.IsNullOrEmpty(dicParam["INSTOCK_TYPES"].ToString()))
            {
                // INSTOCK_TYPES narrows within the fixed NOT IN list, so a listed type that is
                // also excluded there returns no rows.
                parser.Sql("    AND B.INSTOCK_TYPE  IN(" + ToInList(dicParam["INSTOCK_TYPES"].ToString()) + ")");
            }

        }
        /// <summary>
        /// Splits on commas, then trims spaces and surrounding single quotes from each entry,
        /// doubles any quote left inside, and wraps the entry in quotes; "a, 'b',O'K" gives
        /// 'a','b','O''K'. An empty segment becomes ''.
        /// </summary>
        private static string ToInList(string value)
        {
            return string.Join(",", value.Split(',').Select(s => "'" + s.Trim().Trim('\'').Replace("'", "''") + "'"));
        }

        private void DateRange_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser, string date_query_field)
        {
            //结束时间
            if (dicParam.ContainsKey((date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_END")
                && !string.IsNullOrEmpty(dicParam[(date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_END"]))
            {
                // Adding one day to the end date and comparing with < makes the end day inclusive;
                // an end of day d keeps times up to, but not including, the midnight after d.
                parser.Sql((date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_END",
                    @"     AND " + date_query_field + " < TO_DATE(@" + (date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + @"_END, 'YYYY-MM-DD') + 1 /*结束日期*/ ",
                    DbDataType.STR);
            }

            //开始时间
            if (dicParam.ContainsKey((date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_BEGIN")
                && !string.IsNullOrEmpty(dicParam[(date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_BEGIN"].ToString()))
            {
                // The begin bound is inclusive from midnight of the given day.
                parser.Sql((date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_BEGIN",
                    @"      AND " + date_query_field + " >= TO_DATE(@" + (date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + @"_BEGIN, 'YYYY-MM-DD') /*开始日期*/ ",
                    DbDataType.STR);
            }
        }

        /// <summary>
        /// Each flag picks the wider condition when its value equals "TRUE" ignoring case, and the
        /// narrower one for any other non-empty value. SUPPLY_STATUS true adds 'TR' and 'PR' to
        /// 'SP','1','2'. DISABLE_CARTYPE true also admits rows with VP.IS_ENABLE '0'. DISABLE_DLR
        /// true allows VD.IS_ENABLE of '1' or '0'.
        /// </summary>
        private void Enable_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                if (dicParam["SUPPLY_STATUS"].ToUpper().Equals("TRUE"))
                {
                    parser.Sql("    AND C.SUPPLY_STATUS IN ('TR', 'PR','SP','1','2')");
                }
                else
                {
                    parser.Sql("    AND C.SUPPLY_STATUS IN ('SP','1','2')");
                }
            }
            if (dicParam.ContainsKey("DISABLE_CARTYPE") && !string.IsNullOrEmpty(dicParam["DISABLE_CARTYPE"].ToString()))
            {
                if (dicParam["DISABLE_CARTYPE"].ToUpper().Equals("TRUE"))
                {
                    parser.Sql("    AND (C.IS_ENABLE = '1' OR VP.IS_ENABLE = '0') ");
                }
                else
                {
                    parser.Sql("    AND C.IS_ENABLE = '1' ");
                }
            }
            if (dicParam.ContainsKey("DISABLE_DLR") && !string.IsNullOrEmpty(dicParam["DISABLE_DLR"].ToString()))
            {
                if (dicParam["DISABLE_DLR"].ToUpper().Equals("TRUE"))
                {
                    parser.Sql("     AND (VD.IS_ENABLE = '1' OR VD.IS_ENABLE = '0') ");
                }
                else
                {
                    parser.Sql("     AND VD.IS_ENABLE = '1'  ");
                }
            }

        }
    }
}
