/*
 * Builds and runs a dealer-level report on enabled return orders in states 3, 5 or 7, giving for
 * each dealer and return reason both a row count and that count as a percentage of the dealer's
 * returns. QueryReturnReason assembles one SQL text in pieces on a single SqlQueryParser and runs
 * it with the caller's dictionary as the parameter source. IN_QueryCondition and the begin/end
 * date clauses are appended after every WHERE, so all three row sets see the same filters. Value
 * lists from the dictionary are either checked against InListPattern or handed to StringHelper,
 * and lists failing the check become IN(NULL), which matches no row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no instance state and each query call creates its own parser, so one instance can
    /// serve several calls.
    /// </summary>
    public class DReturnReason
    {
        /// <summary>
        /// IN列表格式：逗号分隔的带引号字符串或简单标识
        /// </summary>
        private static readonly Regex InListPattern = new Regex(@"^\s*(?:'(?:[^']|'')*'|[\w.]+(?:-[\w.]+)*)(?:\s*,\s*(?:'(?:[^']|'')*'|[\w.]+(?:-[\w.]+)*))*\s*$");

        /// <summary>
        /// 查询退订原因
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryReturnReason(IDictionary<string,string> dicParam)
        {
            // The parser accumulates text in call order, so the pieces below must stay in this
            // order to form one valid statement: the count rows, UNION ALL, then the percentage
            // rows built from subqueries AA and BB.
            SqlQueryParser parser = new SqlQueryParser();
            // First branch: one row per dealer and reason with the raw count. ORDER_NO2 '1' sorts
            // before '999' of the percentage branch as strings, so each reason's count row comes
            // just before its percentage row. When the lookup returns NULL, the fixed fallback
            // label is used as FIRST_HEADER.
            parser.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                                       VD.BIG_AREA_NAME, /*大区*/
                                       VD.SMALL_AREA_NAME, /*小区*/
                                       VD.PROVINCE_NAME, /*省份*/
                                       VD.CITY_NAME, /*城市*/
                                       VD.DLR_SHORT_NAME, /* 专营店名称*/
                                       VD.ORDER_NO, /* 专营店排序*/
                                        NVL( F_DB_GETLOOKVALUE('VE0032',DR.SALE_ORDER_REASON,''),'未知退订原因'） AS FIRST_HEADER,
                                       '台数' SECOND_HEADER,
                                       ROUND(COUNT(0),2) AS CNT,
                                       '1' ORDER_NO2
                                
                                  FROM T_VE_BU_SALE_RETURN_ORDER DR
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = DR.ORDER_DLR_ID
                                                             AND VD.COMP_TYPE = 'D'
                                
                                 WHERE DR.IS_ENABLE = '1' AND DR.RETURN_STATE IN ('3','5','7') 
                        ");

            //组装查询条件
            IN_QueryCondition(dicParam, parser);
            // The same filter order (list filters, then begin date, then end date) is repeated
            // after each of the three WHERE clauses. Changing one copy alone would make the counts
            // and totals cover different rows.
            parser.Sql("BEGIN_DATE", " AND DR.APPLY_DATE >=  to_date(@BEGIN_DATE, 'yyyy-mm-dd HH24:mi:ss') ", DbDataType.NVarChar);
            // Adding 1 to an Oracle date moves it one day later, so orders applied at any time on
            // the given end day still pass when END_DATE carries a midnight time.
            parser.Sql("END_DATE", " AND  DR.APPLY_DATE <=  to_date(@END_DATE, 'yyyy-mm-dd HH24:mi:ss') +1 ", DbDataType.NVarChar);

            // Grouping by reason as well as the dealer columns keeps one count row per reason.
            // ORDER_NO is included because it is selected.
            parser.Sql(@"  GROUP BY VD.AREA_NAME, /*地区*/
                                          VD.BIG_AREA_NAME, /*大区*/
                                          VD.SMALL_AREA_NAME, /*小区*/
                                          VD.PROVINCE_NAME, /*省份*/
                                          VD.CITY_NAME, /*城市*/
                                          VD.DLR_SHORT_NAME, /* 专营店名称*/
                                          VD.ORDER_NO,
                                          DR.SALE_ORDER_REASON
                        ");
            // UNION ALL keeps both branches' rows without removing duplicates, and their column
            // lists must match in count and order.
            parser.Sql(@"  UNION ALL ");


            // Second branch: AA counts per dealer and reason, BB counts per dealer over all
            // reasons, and CNT is their ratio times 100, rounded to two places. Example: a dealer
            // with 8 returns, 3 of them for one reason, gets 3 / 8 * 100 = 37.5 for that reason.
            parser.Sql(@"SELECT AA.AREA_NAME, /*地区*/
                               AA.BIG_AREA_NAME, /*大区*/
                               AA.SMALL_AREA_NAME, /*小区*/
                               AA.PROVINCE_NAME, /*省份*/
                               AA.CITY_NAME, /*城市*/
                               
                               AA.DLR_SHORT_NAME, /* 专营店名称*/
                               AA.ORDER_NO,/* 专营店排序字段*/
                               NVL( F_DB_GETLOOKVALUE('VE0032', AA.SALE_ORDER_REASON, ''),'未知退订原因'） AS FIRST_HEADER,
                        '占退订总数%' as SECOND_HEADER,
                               ROUND(AA.TD_NUM / BB.TD_TOTAL_NUM*100,2) CNT,
                               '999' ORDER_NO2

                          FROM (SELECT VD.AREA_NAME, /*地区*/
                                       VD.BIG_AREA_NAME, /*大区*/
                                       VD.SMALL_AREA_NAME, /*小区*/
                                       VD.PROVINCE_NAME, /*省份*/
                                       VD.CITY_NAME, /*城市*/
                                       VD.DLR_SHORT_NAME, /* 专营店名称*/
                                       VD.ORDER_NO,
                                       DR.SALE_ORDER_REASON,
                                       COUNT(0) AS TD_NUM
                                
                                  FROM T_VE_BU_SALE_RETURN_ORDER DR
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = DR.ORDER_DLR_ID
                                                             AND VD.COMP_TYPE = 'D'
                                
                                 WHERE DR.IS_ENABLE = '1' AND DR.RETURN_STATE IN ('3','5','7') 
                        ");

            //组装查询条件
            IN_QueryCondition(dicParam, parser);
            // AA gets the same filters as the first branch, so its TD_NUM equals the first
            // branch's CNT for the same dealer and reason.
            parser.Sql("BEGIN_DATE", " AND DR.APPLY_DATE >=  to_date(@BEGIN_DATE, 'yyyy-mm-dd HH24:mi:ss') ", DbDataType.NVarChar);
            parser.Sql("END_DATE", " AND  DR.APPLY_DATE <=  to_date(@END_DATE, 'yyyy-mm-dd HH24:mi:ss') +1 ", DbDataType.NVarChar);

            // BB has no reason column, so its count is the dealer's total across reasons. It is
            // grouped without ORDER_NO, and the join below matches on the six name columns only.
            parser.Sql(@"        
                                 GROUP BY VD.AREA_NAME, /*地区*/
                                          VD.BIG_AREA_NAME, /*大区*/
                                          VD.SMALL_AREA_NAME, /*小区*/
                                          VD.PROVINCE_NAME, /*省份*/
                                          VD.CITY_NAME, /*城市*/
                                          VD.DLR_SHORT_NAME, /* 专营店名称*/
                                          VD.ORDER_NO,
                                          DR.SALE_ORDER_REASON) AA
                         INNER JOIN
                         ( /*该专营店下总的退订数据*/
                          SELECT VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME, /*城市*/
                                  
                                  VD.DLR_SHORT_NAME, /* 专营店名称*/
                                  
                                  COUNT(0) AS TD_TOTAL_NUM
                          
                            FROM T_VE_BU_SALE_RETURN_ORDER DR
                           INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = DR.ORDER_DLR_ID
                                                       AND VD.COMP_TYPE = 'D'
                           WHERE DR.IS_ENABLE = '1' AND DR.RETURN_STATE IN ('3','5','7') 
                                
                        ");
            //组装查询条件
            IN_QueryCondition(dicParam, parser);
            // BB must be filtered exactly like AA, otherwise each percentage would be taken
            // against a different base than the counts it divides.
            parser.Sql("BEGIN_DATE", " AND DR.APPLY_DATE >=  to_date(@BEGIN_DATE, 'yyyy-mm-dd HH24:mi:ss') ", DbDataType.NVarChar);
            parser.Sql("END_DATE", " AND  DR.APPLY_DATE <=  to_date(@END_DATE, 'yyyy-mm-dd HH24:mi:ss') +1 ", DbDataType.NVarChar);
            // Inner join on region and dealer names: a dealer whose name columns contain NULL
            // finds no partner, because NULL never equals NULL, and so gets no percentage rows.
            // ORDER BY uses output column names and applies to the whole union.
            parser.Sql(@"  
                           GROUP BY VD.AREA_NAME, /*地区*/
                                     VD.BIG_AREA_NAME, /*大区*/
                                     VD.SMALL_AREA_NAME, /*小区*/
                                     VD.PROVINCE_NAME, /*省份*/
                                     VD.CITY_NAME, /*城市*/
                                     VD.DLR_SHORT_NAME /* 专营店名称*/
                          ) BB
                        ON AA.AREA_NAME = BB.AREA_NAME
                        AND AA.BIG_AREA_NAME = BB.BIG_AREA_NAME
                        AND AA.SMALL_AREA_NAME = BB.SMALL_AREA_NAME
                        AND AA.PROVINCE_NAME = BB.PROVINCE_NAME
                        AND AA.CITY_NAME = BB.CITY_NAME
                        AND AA.DLR_SHORT_NAME = BB.DLR_SHORT_NAME
                         ORDER BY AREA_NAME, /*地区*/
                                  BIG_AREA_NAME, /*大区*/
                                  SMALL_AREA_NAME, /*小区*/
                                  PROVINCE_NAME, /*省份*/
                                  CITY_NAME, /*城市*/
                                  ORDER_NO , /* 专营店名称*/
                                  FIRST_HEADER,
                                   ORDER_NO2
                          
                               
                        ");

            // Runs the assembled SQL with dicParam, which by now also holds the ORG_TYPE value
            // written by IN_QueryCondition.
            return parser.Query(dicParam);
        }


        /// <summary>
        /// 组装查询条件
        /// </summary>
        /// <param name="dicParam">查询条件参数</param>
        /// <param name="parser">SQL解析器</param>
        private void IN_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {

            // 车型代码
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {

                // The brand list is inserted into the SQL text rather than bound as a parameter,
                // so it must already be a list such as 'A','B'. A value failing InListPattern
                // becomes NULL, and the query then returns no rows.
                parser.Sql("    AND DR.CAR_BRAND_CODE  IN(" + InListOrNone(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }

            //  车辆配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {

                // Config IDs go through the same format check, then StringHelper builds the
                // condition on DR.CAR_CONFIG_ID instead of a plain IN.
                if (InListPattern.IsMatch(dicParam["CAR_CONFIG_IDS"]))
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"], "DR.CAR_CONFIG_ID", 600));
                }
                else
                {
                    // IN(NULL) compares every row with NULL, which is never true, so a malformed
                    // list yields an empty result rather than an unfiltered one.
                    parser.Sql("    AND DR.CAR_CONFIG_ID  IN(NULL)");
                }
            }

            // 车辆颜色ID
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {

                // Same checked, inline list as the brand codes, applied to the exterior color
                // column.
                parser.Sql("    AND DR.CAR_COLOR_ID  IN(" + InListOrNone(dicParam["CAR_COLOR_IDS"].ToString()) + ")");

            }

            // 内饰颜色ID
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {

                // Same checked, inline list, applied to the interior color column.
                parser.Sql("    AND DR.CAR_INCOLOR_ID  IN(" + InListOrNone(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");

            }


            // 专营代码
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {

                if (InListPattern.IsMatch(dicParam["DLR_IDS"]))
                {
                    // Dealer IDs follow the config-ID path: format check, then the
                    // StringHelper-built condition on DR.ORDER_DLR_ID.
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "DR.ORDER_DLR_ID", 600));
                }
                else
                {
                    // A malformed dealer list matches nothing, for the same NULL-comparison reason
                    // as above.
                    parser.Sql("    AND DR.ORDER_DLR_ID  IN(NULL)");
                }
            }



            // 经销商类型-- 专营店和二网可用
            dicParam["ORG_TYPE"] = "'1','3'";
            // Overwrites any ORG_TYPE the caller passed, in the caller's dictionary too, and
            // restricts dealers to ORG_TYPE 1 or 3. Because this method runs three times per
            // query, the clause is appended after each WHERE.
            parser.Sql(" and vd.ORG_TYPE in   (" + dicParam["ORG_TYPE"] + ")  ");
        }

        /// <summary>
        /// 格式不合法的IN列表不匹配任何记录
        /// </summary>
        /// <param name="value">IN列表</param>
        /// <returns></returns>
        private static string InListOrNone(string value)
        {
            // InListPattern accepts one or more comma-separated items, with spaces allowed around
            // the commas. Each item is either a single-quoted string using '' for an embedded
            // quote, or a run of word characters and dots optionally joined by hyphens. Example:
            // "'A','B''C'" and "X1.2-3, Y" pass; "A;B" and a blank string do not.
            return InListPattern.IsMatch(value) ? value : "NULL";
        }


        /// <summary>
        /// 时间查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="parser"></param>
        /// <param name="date_query_field"></param>
        private void DateRange_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser, string date_query_field)
        {
            // Keys are derived from the column name. With a dot, the part after the first dot plus
            // _END or _BEGIN is used, so "DR.APPLY_DATE" reads APPLY_DATE_END; without a dot, the
            // whole name is used. A name with two dots takes only its middle segment.
            if (dicParam.ContainsKey(date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END") && !string.IsNullOrEmpty(dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END"]))
            {
                string endKey = date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END";
                // Unlike END_DATE in QueryReturnReason, no day is added here, so the end value is
                // compared as the exact moment given. The column name is put into the SQL text as
                // passed.
                parser.Sql(endKey, "     AND " + date_query_field + " <= TO_DATE(@" + endKey + ", 'YYYY-MM-DD HH24:MI:SS') /*结束日期*/ ", DbDataType.NVarChar);
            }
            // The begin bound is checked and appended after the end bound, so the end condition
            // comes first in the SQL text. Both bounds use the same key derivation.
            if (dicParam.ContainsKey(date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN") && !string.IsNullOrEmpty(dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN"].ToString()))
            {
                string beginKey = date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN";
                parser.Sql(beginKey, "      AND " + date_query_field + " >= TO_DATE(@" + beginKey + ", 'YYYY-MM-DD HH24:MI:SS') /*开始日期*/ ", DbDataType.NVarChar);
            }
        }

    }
}
