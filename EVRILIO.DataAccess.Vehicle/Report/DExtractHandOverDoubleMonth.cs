/*
 * Builds a two-month achievement table for vehicle pickup and delivery, with one column per car
 * series. The public QueryExtractHandOverDoubleMonth passes the same filter dictionary to five
 * private queries: the series list, pickup targets, delivery targets, actual pickups and actual
 * deliveries. Each count query returns one NUM per series code and month string (SDATE). It then
 * lays out a fixed 17-row grid, fills each series column by looking up the BEGIN_MONTH and
 * END_MONTH rows in each result, and derives subtotals, differences and rates before filling a
 * trailing total column. BuildDlrIdInList turns the DLR_ID_LIST filter into an inline IN list for
 * every query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 提车交车双月达成率
    /// </summary>
    public class DExtractHandOverDoubleMonth
    {
        /// <summary>
        /// 将经销商ID列表转换为IN条件的值列表
        /// </summary>
        /// <param name="strIdList"></param>
        /// <returns></returns>
        private static string BuildDlrIdInList(string strIdList)
        {
            // Each comma-separated entry is trimmed. An entry already wrapped in single quotes
            // loses them and has its doubled quotes collapsed. Every entry then has its quotes
            // doubled and is wrapped again, so quoted and bare input produce the same literal.
            // Example: "A01, 'B''2'" gives 'A01', and B'2 becomes 'B''2', joined as 'A01','B''2'.
            // Empty entries, as in "A,,B", become '' items. The result is spliced into the SQL
            // text rather than passed as a parameter.
            return string.Join(",", strIdList.Split(',')
                .Select(s => s.Trim())
                .Select(s => s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'")
                                 ? s.Substring(1, s.Length - 2).Replace("''", "'")
                                 : s)
                .Select(s => "'" + s.Replace("'", "''") + "'")
                .ToArray());
        }
        /// <summary>
        /// 获取车系列表信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QuerySeriesInfo(IDictionary<string, string> dicData)
        {
            // A fresh parser is made on each call, so the clauses appended below build up only for
            // this one query.
            SqlQueryParser oSqlParser = new SqlQueryParser();

            // Lists the distinct enabled series, with code and name, that appear in V_VE_PRODUCE.
            // Each returned row becomes one data column of the report, in the order the database
            // returns them, because there is no ORDER BY.
            oSqlParser.Sql(@" SELECT DISTINCT A.CAR_SERIES_CODE, A.CAR_SERIES_CN
                            FROM V_VE_PRODUCE T, T_MDM_VE_CAR_SERIES A
                            WHERE T.CAR_SERIES_ID = A.CAR_SERIES_ID
                            AND T.IS_ENABLE = '1' ");

            // The brand filter is added only for a non-blank value. It is written as the named
            // placeholder @CAR_BRAND_CODE under the CAR_BRAND_CODE key, and the same dictionary is
            // handed to Query at the end.
            if (dicData.ContainsKey("CAR_BRAND_CODE")
                    && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                oSqlParser.Sql("CAR_BRAND_CODE",
                               " AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar);
            }         

            if (dicData.ContainsKey("DLR_ID_LIST")
                 && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // A blank or absent DLR_ID_LIST adds no dealer filter, so rows from every dealer
                // are included.
                oSqlParser.Sql(" AND T.DLR_ID IN (" + BuildDlrIdInList(dicData["DLR_ID_LIST"].ToString().Trim()) + ")");
            }

            // The result carries CAR_SERIES_CODE and CAR_SERIES_CN, which the report loop reads by
            // those exact names.
            return oSqlParser.Query(dicData);
        }

        /// <summary>
        /// 查询提车目标量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryPurTargetCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser oSqlParser = new SqlQueryParser();

            // Sums TARGET_VALUE per series and target month for the pickup target type. The
            // subquery picks the type whose trimmed name is the pickup-target label for the row's
            // own brand, so each brand resolves its own type id. SDATE is TARGET_MONTH as stored,
            // and the report matches it as text against BEGIN_MONTH and END_MONTH, so both must
            // use the same format.
            oSqlParser.Sql(@" SELECT B.CAR_SERIES_CODE,
                                 T.TARGET_MONTH AS SDATE, 
                                 SUM(T.TARGET_VALUE) AS NUM
                            FROM T_VE_BU_PUR_MONTH_TARGET  T,
                                 T_VE_DB_VE_CARTYPE_DIVIDE A,
                                 T_MDM_VE_CAR_SERIES       B
                           WHERE T.CARTYPE_DIVIDE_ID = A.CARTYPE_DIVIDE_ID
                             AND A.CAR_SERIES_ID = B.CAR_SERIES_ID
                             AND T.TARGET_TYPE_ID =
                                 (SELECT TARGET_TYPE_ID
                                    FROM T_VE_DB_TARGET_TYPE R
                                    WHERE TRIM(R.TARGET_TYPE_NAME) = '提车目标'
                                    AND R.CAR_BRAND_CODE = T.CAR_BRAND_CODE)
                             AND T.IS_ENABLE = '1'
                             AND A.IS_ENABLE = '1'
                             AND B.IS_ENABLE = '1' ");

            if (dicData.ContainsKey("CAR_BRAND_CODE")
                    && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                oSqlParser.Sql("CAR_BRAND_CODE",
                               " AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar);
            }

          
            // Restricts target rows to the selected dealers, so a series target is the sum over
            // those dealers only.
            if (dicData.ContainsKey("DLR_ID_LIST")
                 && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                oSqlParser.Sql(" AND T.DLR_ID IN (" + BuildDlrIdInList(dicData["DLR_ID_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("BEGIN_MONTH")
                 && dicData.ContainsKey("END_MONTH"))
            {
                // The month clause is added only when both keys exist. Each value is trimmed and
                // has its quotes doubled before being inlined. Only the two named months are kept;
                // months lying between them are not included.
                oSqlParser.Sql(" AND T.TARGET_MONTH IN('" + dicData["BEGIN_MONTH"].ToString().Trim().Replace("'", "''") + "','" + dicData["END_MONTH"].ToString().Trim().Replace("'", "''") + "') ");
            }
            // Grouping by series and month leaves at most one row per pair. The report's lookup
            // depends on this because it reads only the first match.
            oSqlParser.Sql(" GROUP BY B.CAR_SERIES_CODE, T.TARGET_MONTH ");

            return oSqlParser.Query(dicData);
        }
       
        /// <summary>
        /// 查询交车目标量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryDeliveryTargetCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser oSqlParser = new SqlQueryParser();

            // Matches the pickup target query except that the type is chosen by the
            // delivery-target label. The same SDATE and NUM column names let the report look up
            // both tables in the same way.
            oSqlParser.Sql(@" SELECT B.CAR_SERIES_CODE,
                                 T.TARGET_MONTH AS SDATE, 
                                 SUM(T.TARGET_VALUE) AS NUM
                            FROM T_VE_BU_PUR_MONTH_TARGET  T,
                                 T_VE_DB_VE_CARTYPE_DIVIDE A,
                                 T_MDM_VE_CAR_SERIES       B
                           WHERE T.CARTYPE_DIVIDE_ID = A.CARTYPE_DIVIDE_ID
                             AND A.CAR_SERIES_ID = B.CAR_SERIES_ID
                             AND T.TARGET_TYPE_ID =
                                 (SELECT TARGET_TYPE_ID
                                    FROM T_VE_DB_TARGET_TYPE R
                                    WHERE TRIM(R.TARGET_TYPE_NAME) = '交车目标'
                                    AND R.CAR_BRAND_CODE = T.CAR_BRAND_CODE)
                             AND T.IS_ENABLE = '1'
                             AND A.IS_ENABLE = '1'
                             AND B.IS_ENABLE = '1' ");

            if (dicData.ContainsKey("CAR_BRAND_CODE")
                    && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                oSqlParser.Sql("CAR_BRAND_CODE",
                               " AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar);
            }


            if (dicData.ContainsKey("DLR_ID_LIST")
                 && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                oSqlParser.Sql(" AND T.DLR_ID IN (" + BuildDlrIdInList(dicData["DLR_ID_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("BEGIN_MONTH")
                 && dicData.ContainsKey("END_MONTH"))
            {
                oSqlParser.Sql(" AND T.TARGET_MONTH IN('" + dicData["BEGIN_MONTH"].ToString().Trim().Replace("'", "''") + "','" + dicData["END_MONTH"].ToString().Trim().Replace("'", "''") + "') ");
            }
            oSqlParser.Sql(" GROUP BY B.CAR_SERIES_CODE, T.TARGET_MONTH ");

            return oSqlParser.Query(dicData);
        }
       

        /// <summary>
        /// 查询实际提车数量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryPurRealCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser oSqlParser = new SqlQueryParser();

            // Actual pickups are joined to the config/colour view on config, exterior colour,
            // interior colour and brand to obtain the series code. PUR_DATE is formatted as
            // YYYYMM, so a March 2024 date becomes 202403. BEGIN_MONTH and END_MONTH must take
            // that form to match.
            oSqlParser.Sql(@" SELECT A.CAR_SERIES_CODE,
                                TO_CHAR(M.PUR_DATE, 'YYYYMM') AS SDATE,
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                            FROM T_VE_BU_PUR_FEAT_REPORT      M, 
                                V_VE_BASE_CARTYPECONFIGCOLOR  A
                            WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = A.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                            AND M.CAR_BRAND_CODE = A.CAR_BRAND_CODE ");

            if (dicData.ContainsKey("CAR_BRAND_CODE")
                    && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                oSqlParser.Sql("CAR_BRAND_CODE",
                               " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar);
            }

            
            if (dicData.ContainsKey("DLR_ID_LIST")
                 && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                oSqlParser.Sql(" AND M.DLR_ID IN (" + BuildDlrIdInList(dicData["DLR_ID_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("BEGIN_MONTH")
                 && dicData.ContainsKey("END_MONTH"))
            {
                // Filters on the same formatted expression that is selected, so the comparison is
                // text against text.
                oSqlParser.Sql(" AND TO_CHAR(M.PUR_DATE, 'YYYYMM') IN ('" + dicData["BEGIN_MONTH"].ToString().Trim().Replace("'", "''") + "','" + dicData["END_MONTH"].ToString().Trim().Replace("'", "''") + "') ");
            }
            // Grouping by the formatted month rather than the raw date collapses all days of a
            // month into one NUM.
            oSqlParser.Sql(" GROUP BY A.CAR_SERIES_CODE, TO_CHAR(M.PUR_DATE, 'YYYYMM') ");

            return oSqlParser.Query(dicData);
        }

        /// <summary>
        /// 查询交车数量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryDeliveryRealCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser oSqlParser = new SqlQueryParser();

            // Delivery counts are read from the delivery report view, using the same join and the
            // same YYYYMM formatting as the pickup query.
            oSqlParser.Sql(@" SELECT A.CAR_SERIES_CODE,
                                TO_CHAR(M.DELIVERY_DATE, 'YYYYMM') AS SDATE,
                                SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                            FROM V_VE_BU_DELIVER_FEAT_REPORT M, 
                                V_VE_BASE_CARTYPECONFIGCOLOR A
                            WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = A.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                            AND M.CAR_BRAND_CODE = A.CAR_BRAND_CODE ");


            if (dicData.ContainsKey("CAR_BRAND_CODE")
                    && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                oSqlParser.Sql("CAR_BRAND_CODE",
                               " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar);
            }

            
            if (dicData.ContainsKey("DLR_ID_LIST")
                 && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                oSqlParser.Sql(" AND M.DLR_ID IN (" + BuildDlrIdInList(dicData["DLR_ID_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("BEGIN_MONTH")
                 && dicData.ContainsKey("END_MONTH"))
            {
                // The month filter and grouping mirror the pickup query, but on DELIVERY_DATE.
                oSqlParser.Sql(" AND TO_CHAR(M.DELIVERY_DATE, 'YYYYMM') IN ('" + dicData["BEGIN_MONTH"].ToString().Trim().Replace("'", "''") + "','" + dicData["END_MONTH"].ToString().Trim().Replace("'", "''") + "') ");
            }
            oSqlParser.Sql(" GROUP BY A.CAR_SERIES_CODE, TO_CHAR(M.DELIVERY_DATE, 'YYYYMM') ");

            return oSqlParser.Query(dicData);
        }

        /// <summary>
        /// 查询提车交车双月达成率
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryExtractHandOverDoubleMonth(IDictionary<string, string> dicData)
        {
            // All five queries run before BEGIN_MONTH and END_MONTH are read below. If either key
            // is missing, the queries simply skip their month clause, but the indexer reads below
            // throw KeyNotFoundException.
            DataTable dtSum = new DataTable();
            //获取车系列表信息
            DataTable dtSeries = QuerySeriesInfo(dicData);
            //提车目标量
            DataTable dtPurTargetCount = QueryPurTargetCount(dicData);
            //交车目标量
            DataTable dtDeliveryTargetCount = QueryDeliveryTargetCount(dicData);          
            //实际提车数量
            DataTable dtPurRealCount = QueryPurRealCount(dicData);
            //交车数量
            DataTable dtDeliveryRealCount = QueryDeliveryRealCount(dicData);
         
         
            //月份
            int month1 = Convert.ToInt32(dicData["BEGIN_MONTH"].ToString().Trim().Substring(4, 2));
            // Characters 4–5 of each month value are parsed as the month number, so "202403" gives
            // 3 and "202412" gives 12. A value shorter than six characters throws, and non-digit
            // characters there throw FormatException.
            int month2 = Convert.ToInt32(dicData["END_MONTH"].ToString().Trim().Substring(4, 2));

            //根据车系列表信息，产生表的表头
            int colCnt = 2 + dtSeries.Rows.Count + 1;
            for (int i = 0; i < colCnt; i++)
            {
                // Columns added by name only are string-typed, so numbers written to cells are
                // stored as text. That is why later checks compare ToString() with "0" and why
                // sums re-parse with Convert.ToInt32. Columns 0–1 hold labels, columns 2 through
                // N+1 hold the N series, and the last column holds totals. For example, 3 series
                // give colCnt 6, with totals in COLUMN6 (index 5).
                dtSum.Columns.Add("COLUMN" + (i + 1));
            }

            //加第一行
            DataRow dataRow = dtSum.NewRow();
            // Row 0 is the caption row: labels go here, series names go in columns 2 onward, and
            // the total caption goes in the last column.
            dataRow[0] = "类型";
            dataRow[1] = "目标";
            dtSum.Rows.Add(dataRow);

            //加第二行
            dataRow = dtSum.NewRow();
            // Rows must be added in this order because the fill code addresses them by index. Rows
            // 1–2 are pickup targets, 3 the target subtotal, 4–5 actual pickups, 6 the actual
            // subtotal, 7 the difference and 8 the rate. Rows 9–16 repeat this layout for
            // delivery.
            dataRow[0] = "提车";
            dataRow[1] = month1 + "月目标100%";
            dtSum.Rows.Add(dataRow);

            //加第三行
            dataRow = dtSum.NewRow();
            dataRow[0] = "提车";
            dataRow[1] = month2 + "月目标100%";
            dtSum.Rows.Add(dataRow);

            //加第四行
            dataRow = dtSum.NewRow();
            dataRow[0] = "提车";
            dataRow[1] = "小计";
            dtSum.Rows.Add(dataRow);

            //加第五行
            dataRow = dtSum.NewRow();
            dataRow[0] = "提车";
            dataRow[1] = month1 + "月实际提车";
            dtSum.Rows.Add(dataRow);

            //加第六行
            dataRow = dtSum.NewRow();
            dataRow[0] = "提车";
            dataRow[1] = month2 + "月实际提车";
            dtSum.Rows.Add(dataRow);

            //加第七行
            dataRow = dtSum.NewRow();
            dataRow[0] = "提车";
            dataRow[1] = "小计";
            dtSum.Rows.Add(dataRow);

            //加第八行
            dataRow = dtSum.NewRow();
            dataRow[0] = "提车";
            dataRow[1] = "差异";
            dtSum.Rows.Add(dataRow);

            //加第九行
            dataRow = dtSum.NewRow();
            dataRow[0] = "提车";
            dataRow[1] = "提车双月达成率";
            dtSum.Rows.Add(dataRow);

            //加第十行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = month1 + "月目标100%";
            dtSum.Rows.Add(dataRow);

            //加第十一行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = month2 + "月目标100%";
            dtSum.Rows.Add(dataRow);

            //加第十二行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = "小计";
            dtSum.Rows.Add(dataRow);

            //加第十三行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = month1 + "月实际交车";
            dtSum.Rows.Add(dataRow);

            //加第十四行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = month2 + "月实际交车";
            dtSum.Rows.Add(dataRow);

            //加第十五行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = "小计";
            dtSum.Rows.Add(dataRow);

            //加第十六行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = "差异";
            dtSum.Rows.Add(dataRow);

            //加第十七行
            dataRow = dtSum.NewRow();
            dataRow[0] = "交车";
            dataRow[1] = "交车双月达成率";
            dtSum.Rows.Add(dataRow);

            
            //col i-循环车系表
            for (int i = 0; i < dtSeries.Rows.Count; i++)
            {
                //本轮循环对应 车系编码
                string strSeriesCode = dtSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                //本轮循环对应 车系名称
                string strSeriesName = dtSeries.Rows[i]["CAR_SERIES_CN"].ToString().Trim();

                //行1=车系名称
                dtSum.Rows[0][i + 2] = strSeriesName;


                //提车目标 start
                DataRow[] dataRows = null;
                //----------提车目标量 第一行
                dataRows = dtPurTargetCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["BEGIN_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系提车目标量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // The Select filter above is built from the series code and BEGIN_MONTH. Only
                    // the first matching row is used, since the query yields at most one row per
                    // series and month.
                    dtSum.Rows[1][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    // A series with no target row for the month counts as 0, so the subtotal and
                    // total steps always have a number to parse.
                    dtSum.Rows[1][i + 2] = 0;
                }
               
                //----------提车目标量 第二行
                dataRows = dtPurTargetCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["END_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系提车目标量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // The same lookup is repeated for END_MONTH and fills row 2.
                    dtSum.Rows[2][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    dtSum.Rows[2][i + 2] = 0;
                }

                //----------提车目标量小计
                dtSum.Rows[3][i + 2] = Convert.ToInt32(dtSum.Rows[1][i + 2]) + Convert.ToInt32(dtSum.Rows[2][i + 2]);
                //提车目标 end

           
                //实际提车 start
                //----------实际提车量 第一行
                dataRows = dtPurRealCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["BEGIN_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系实际提车量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // Actual pickups for BEGIN_MONTH come from dtPurRealCount and fill row 4, with
                    // 0 when no row matches.
                    dtSum.Rows[4][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    dtSum.Rows[4][i + 2] = 0;
                }

                //----------实际提车量 第二行
                dataRows = dtPurRealCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["END_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系实际提车量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // Actual pickups for END_MONTH fill row 5. Rows 4 and 5 then add up to the row
                    // 6 subtotal, and row 7 is that subtotal minus the target subtotal, which is
                    // negative when short of target.
                    dtSum.Rows[5][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    dtSum.Rows[5][i + 2] = 0;
                }
            
                //----------实际提车量小计
                dtSum.Rows[6][i + 2] = Convert.ToInt32(dtSum.Rows[4][i + 2]) + Convert.ToInt32(dtSum.Rows[5][i + 2]);
            
                //----------差异
                dtSum.Rows[7][i + 2] = Convert.ToInt32(dtSum.Rows[6][i + 2]) - Convert.ToInt32(dtSum.Rows[3][i + 2]);
            
            
                //----------提车双月达成率
                if (dtSum.Rows[3][i + 2].ToString().Trim() != "0")
                {
                    // The rate is the actual subtotal divided by the target subtotal, rounded to 4
                    // decimals and then multiplied by 100. For example, 45 actual against 60
                    // target gives 0.75, shown as "75%". Rounding before scaling leaves at most
                    // two decimals in the percentage. The zero test compares text because the cell
                    // is stored as a string.
                    dtSum.Rows[8][i + 2] = Math.Round(Convert.ToDouble(dtSum.Rows[6][i + 2]) 
                                                    * 1.0 
                                                    / Convert.ToDouble(dtSum.Rows[3][i + 2]), 4) 
                                                    * 100.0 
                                                    + "%";
                }
                else
                {
                    // A zero target subtotal shows "100%" instead of dividing by zero, whatever
                    // the actual count is.
                    dtSum.Rows[8][i + 2] = "100%";
                }               
                //实际提车 end


                //交车目标 start
                //----------交车目标量 第一行
                dataRows = dtDeliveryTargetCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["BEGIN_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系交车目标量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // The delivery block repeats the pickup logic in rows 9–16; this is the
                    // delivery target for BEGIN_MONTH.
                    dtSum.Rows[9][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    dtSum.Rows[9][i + 2] = 0;
                }

                //----------交车目标量 第二行
                dataRows = dtDeliveryTargetCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["END_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系交车目标量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // The delivery target for END_MONTH fills row 10, and rows 9 and 10 add up to
                    // the row 11 subtotal.
                    dtSum.Rows[10][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    dtSum.Rows[10][i + 2] = 0;
                }

                //----------交车目标量小计
                dtSum.Rows[11][i + 2] = Convert.ToInt32(dtSum.Rows[9][i + 2]) + Convert.ToInt32(dtSum.Rows[10][i + 2]);
                //交车目标 end
                
     
                //实际交车 start
                //----------实际交车量 第一行
                dataRows = dtDeliveryRealCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["BEGIN_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系实际交车量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // Actual deliveries for BEGIN_MONTH fill row 12, with 0 when no row matches.
                    dtSum.Rows[12][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    dtSum.Rows[12][i + 2] = 0;
                }

                //----------实际交车量 第二行
                dataRows = dtDeliveryRealCount.Select(" CAR_SERIES_CODE ='" + strSeriesCode
                                                                   + "' AND SDATE = '"
                                                                   + dicData["END_MONTH"].ToString().Trim()
                                                                   + "'");
             
                //判断车系实际交车量结果集是否为空
                if (dataRows != null && dataRows.Length > 0)
                {
                    // Actual deliveries for END_MONTH fill row 13. Row 14 sums rows 12–13, and row
                    // 15 subtracts the row 11 target subtotal from it.
                    dtSum.Rows[13][i + 2] = dataRows[0]["NUM"];
                }
                else
                {
                    dtSum.Rows[13][i + 2] = 0;
                }

                //----------实际交车量小计
                dtSum.Rows[14][i + 2] = Convert.ToInt32(dtSum.Rows[12][i + 2]) + Convert.ToInt32(dtSum.Rows[13][i + 2]);
            
                //----------差异
                dtSum.Rows[15][i + 2] = Convert.ToInt32(dtSum.Rows[14][i + 2]) - Convert.ToInt32(dtSum.Rows[11][i + 2]);
            
            
                //----------交车双月达成率
                if (dtSum.Rows[11][i + 2].ToString().Trim() != "0")
                {
                    // The delivery rate is taken from rows 14 and 11 with the same rounding. For
                    // example, 30 delivered against a target of 40 gives 0.75, shown as "75%".
                    dtSum.Rows[16][i + 2] = Math.Round(Convert.ToDouble(dtSum.Rows[14][i + 2]) 
                                                    * 1.0 
                                                    / Convert.ToDouble(dtSum.Rows[11][i + 2]), 4) 
                                                    * 100.0 
                                                    + "%";
                }
                else
                {
                    // A zero delivery target subtotal likewise shows "100%".
                    dtSum.Rows[16][i + 2] = "100%";
                }               
                //实际交车 end
              

            }

            //行1=小计
            dtSum.Rows[0][colCnt - 1] = "小计";

            //统计小计列值
            for (int row = 1; row < dtSum.Rows.Count; row++)
            {
                //除提车双月达成率，交车双月达成率两行
                if ((row >= 1 && row <= 7) || (row >= 9 && row <= 15))
                {
                    // Rows 1–7 and 9–15 hold counts and are summed across the series columns. The
                    // rate rows 8 and 16 are recomputed from the totals instead of adding up
                    // percentages.
                    int iSum = 0;

                    // Sums from column 2 up to, but not including, the total column. With no
                    // series the loop does not run and the total is 0.
                    for (int i = 2; i < colCnt - 1; i++)
                    {
                        // Blank cells are skipped; every series cell was filled above, so this
                        // only matters for empty values.
                        if (dtSum.Rows[row][i] != null
                            && dtSum.Rows[row][i].ToString().Trim() != "")
                        {
                            iSum += Convert.ToInt32(dtSum.Rows[row][i]);
                        }
                    }

                    //行小计
                    dtSum.Rows[row][colCnt - 1] = iSum;
                }
                else if (row == 8)//提车
                {
                    // Rows are processed in ascending order, so the totals in rows 3 and 6 already
                    // exist when row 8 is reached. For example, totals of 100 actual against 80
                    // target give 1.25, shown as "125%".
                    if (dtSum.Rows[3][colCnt - 1].ToString().Trim() != "0")
                    {
                        dtSum.Rows[row][colCnt - 1] = Math.Round(Convert.ToDouble(dtSum.Rows[6][colCnt - 1])
                                                                   * 1.0
                                                                   / Convert.ToDouble(dtSum.Rows[3][colCnt - 1]), 4)
                                                                   * 100.0 + "%";
                    }
                    else
                    {
                        dtSum.Rows[row][colCnt - 1] = "100%";
                    }
                }
                else if (row == 16)//交车
                {
                    // The delivery total rate uses the row 14 and row 11 totals, which were filled
                    // earlier in this same loop.
                    if (dtSum.Rows[11][colCnt - 1].ToString().Trim() != "0")
                    {
                        dtSum.Rows[row][colCnt - 1] = Math.Round(Convert.ToDouble(dtSum.Rows[14][colCnt - 1])
                                                                   * 1.0
                                                                   / Convert.ToDouble(dtSum.Rows[11][colCnt - 1]), 4)
                                                                   * 100.0 + "%";
                    }
                    else
                    {
                        dtSum.Rows[row][colCnt - 1] = "100%";
                    }
                }
            }


            // The column names are generic COLUMN1..COLUMNn; the captions for types, targets and
            // series live in row 0 and the first two columns.
            return dtSum;
        }
    }
}
