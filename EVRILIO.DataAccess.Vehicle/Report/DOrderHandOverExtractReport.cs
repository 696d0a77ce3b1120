/*
 * Builds a yearly export table, by month or by week, that places confirmed orders, deliveries and
 * pickups side by side for each enabled car series. QueryOrderHandOverExtractReport runs four
 * queries with the same dicData: the series list plus three grouped counts. It then lays them into
 * string columns as two header rows, one data row per series and a final totals row, and can drop
 * rows that have no figures. The three count queries share the brand, dealer-list and year
 * filters. All three group by series code and a two-digit period text, which the layout loops
 * later match by exact string. AppendDlrListCondition writes extra parameter entries into the
 * caller's dicData before each count query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DOrderHandOverExtractReport
    {
        /// <summary>
        /// 查询车系
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QuerySeriesInfo(IDictionary<string, string> dicData)
        {
            // The rows of this result decide which series get a data row in the export, so counts
            // for a series missing here never appear. The brand condition is added only for a
            // non-blank CAR_BRAND_CODE.
            SqlQueryParser sqlPara = new SqlQueryParser();

            sqlPara.Sql(@" SELECT T.CAR_SERIES_CODE,T.CAR_SERIES_CN FROM T_MDM_VE_CAR_SERIES T WHERE T.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlPara.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            return sqlPara.Query(dicData);
        }

        /// <summary>
        /// 查询年的最大周
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryMaxWeek(IDictionary<string, string> dicData)
        {
            // YEAR is read without a ContainsKey check, so week mode needs it. December 31 is used
            // because Oracle's WW format numbers weeks in 7-day blocks from January 1, which puts
            // that day in the last week of the year. Day 365 and day 366 both fall in week 53.
            string endDate = dicData["YEAR"].ToString().Trim() + "-12-31";
            IDictionary<string, string> dicPara = new Dictionary<string, string>();
            dicPara.Add("END_DATE", endDate);

            SqlQueryParser sqlPara = new SqlQueryParser();
            sqlPara.Sql("END_DATE", " SELECT TO_CHAR(TO_DATE(@END_DATE,'YYYY-MM-DD'),'WW') AS MAXWEEK FROM DUAL ");

            return sqlPara.Query(dicPara);
        }

        /// <summary>
        /// 查询确认订单量
        /// </summary>
        private DataTable QueryOrderCount(IDictionary<string, string> dicData)
        {
            // DATE_TYPE is read without a check, and any value other than "MONTH" selects weekly
            // grouping. Month mode yields SDATE "01" to "12" and week mode "01" to "53", which
            // match the zero-padded keys the layout loop searches for. Rows with SALE_TYPE_ID '3'
            // are left out of the order count.
            SqlQueryParser sqlPara = new SqlQueryParser();
            if (dicData["DATE_TYPE"] == "MONTH")
            {
                sqlPara.Sql(@"SELECT A.CAR_SERIES_CODE,
                                    TO_CHAR(M.SALE_ORDER_DATE,'MM') AS SDATE,
                                    SUM(M.PUR_QTY) AS NUM /*数量*/
                                FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                    V_VE_BASE_CARTYPECONFIG       A
                                WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                AND M.SALE_TYPE_ID <> '3' ");
            }
            else
            {
                sqlPara.Sql(@" SELECT A.CAR_SERIES_CODE,
                                    TO_CHAR(M.SALE_ORDER_DATE,'WW') AS SDATE,
                                    SUM(M.PUR_QTY) AS NUM /*数量*/
                                FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                    V_VE_BASE_CARTYPECONFIG       A
                                WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                AND M.SALE_TYPE_ID <> '3' ");
            }

            // Each filter is appended only when its value is non-blank.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlPara.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            if (dicData.ContainsKey("DLR_LIST") && dicData["DLR_LIST"].ToString().Trim() != "")
            {
                AppendDlrListCondition(sqlPara, dicData);
            }

            // The year filter compares the four-digit year text of the order date with YEAR as a
            // string.
            if (dicData.ContainsKey("YEAR") && dicData["YEAR"].ToString().Trim() != "")
            {
                sqlPara.Sql("YEAR", " AND TO_CHAR(M.SALE_ORDER_DATE,'YYYY') = @YEAR ");
            }

            // The GROUP BY must repeat the TO_CHAR expression used in the select list, so both
            // DATE_TYPE branches have to stay in step with the ones above.
            if (dicData["DATE_TYPE"] == "MONTH")
            {
                sqlPara.Sql(" GROUP BY A.CAR_SERIES_CODE,TO_CHAR(M.SALE_ORDER_DATE,'MM') ");
            }
            else
            {
                sqlPara.Sql(" GROUP BY A.CAR_SERIES_CODE,TO_CHAR(M.SALE_ORDER_DATE,'WW') ");
            }

            // dicData now also holds any DLR_LIST_n entries written by AppendDlrListCondition, so
            // they are present when the query runs.
            return sqlPara.Query(dicData);
        }

        /// <summary>
        /// 查询交车数量
        /// </summary>
        private DataTable QueryDeliveryCount(IDictionary<string, string> dicData)
        {
            // Has the same shape as the order query, but sums DELIVERY_QTY by DELIVERY_DATE from
            // the delivery view and excludes no sale type.
            SqlQueryParser sqlPara = new SqlQueryParser();
            if (dicData["DATE_TYPE"] == "MONTH")
            {
                sqlPara.Sql(@"SELECT A.CAR_SERIES_CODE,
                                    TO_CHAR(M.DELIVERY_DATE,'MM') AS SDATE,
                                    SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                                FROM V_VE_BU_DELIVER_FEAT_REPORT   M,
                                    V_VE_BASE_CARTYPECONFIG        A
                                WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID ");
            }
            else
            {
                sqlPara.Sql(@" SELECT A.CAR_SERIES_CODE,
                                    TO_CHAR(M.DELIVERY_DATE,'WW') AS SDATE,
                                    SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                                FROM V_VE_BU_DELIVER_FEAT_REPORT   M,
                                    V_VE_BASE_CARTYPECONFIG        A
                                WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID ");
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlPara.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            if (dicData.ContainsKey("DLR_LIST") && dicData["DLR_LIST"].ToString().Trim() != "")
            {
                AppendDlrListCondition(sqlPara, dicData);
            }

            if (dicData.ContainsKey("YEAR") && dicData["YEAR"].ToString().Trim() != "")
            {
                sqlPara.Sql("YEAR", " AND TO_CHAR(M.DELIVERY_DATE,'YYYY') = @YEAR ");
            }

            if (dicData["DATE_TYPE"] == "MONTH")
            {
                sqlPara.Sql(" GROUP BY A.CAR_SERIES_CODE,TO_CHAR(M.DELIVERY_DATE,'MM') ");
            }
            else
            {
                sqlPara.Sql(" GROUP BY A.CAR_SERIES_CODE,TO_CHAR(M.DELIVERY_DATE,'WW') ");
            }

            return sqlPara.Query(dicData);
        }

        /// <summary>
        /// 查询提车数量
        /// </summary>
        private DataTable QueryPurCount(IDictionary<string, string> dicData)
        {
            // Has the same shape again, summing PUR_QTY by PUR_DATE from the purchase table.
            SqlQueryParser sqlPara = new SqlQueryParser();
            if (dicData["DATE_TYPE"] == "MONTH")
            {
                sqlPara.Sql(@"SELECT A.CAR_SERIES_CODE,
                                    TO_CHAR(M.PUR_DATE,'MM') AS SDATE,
                                    SUM(M.PUR_QTY) AS NUM /*数量*/
                                FROM T_VE_BU_PUR_FEAT_REPORT     M,
                                    V_VE_BASE_CARTYPECONFIG      A
                                WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID  ");
            }
            else
            {
                sqlPara.Sql(@" SELECT A.CAR_SERIES_CODE,
                                    TO_CHAR(M.PUR_DATE,'WW') AS SDATE,
                                    SUM(M.PUR_QTY) AS NUM /*数量*/
                                FROM T_VE_BU_PUR_FEAT_REPORT     M,
                                    V_VE_BASE_CARTYPECONFIG      A
                                WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID ");
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlPara.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            if (dicData.ContainsKey("DLR_LIST") && dicData["DLR_LIST"].ToString().Trim() != "")
            {
                AppendDlrListCondition(sqlPara, dicData);
            }

            if (dicData.ContainsKey("YEAR") && dicData["YEAR"].ToString().Trim() != "")
            {
                sqlPara.Sql("YEAR", " AND TO_CHAR(M.PUR_DATE,'YYYY') = @YEAR ");
            }

            if (dicData["DATE_TYPE"] == "MONTH")
            {
                sqlPara.Sql(" GROUP BY A.CAR_SERIES_CODE,TO_CHAR(M.PUR_DATE,'MM') ");
            }
            else
            {
                sqlPara.Sql(" GROUP BY A.CAR_SERIES_CODE,TO_CHAR(M.PUR_DATE,'WW') ");
            }

            return sqlPara.Query(dicData);
        }

        //导出数据
        public DataTable QueryOrderHandOverExtractReport(IDictionary<string, string> dicData)
        {
            DataTable result = new DataTable();

            // All four queries run before any layout and receive the same dicData. Each count
            // query rewrites the same DLR_LIST_n keys with the same values.
            DataTable Series = QuerySeriesInfo(dicData);  //查询车系
            DataTable orders = QueryOrderCount(dicData);  //查询订单量
            DataTable deliverys = QueryDeliveryCount(dicData);  //查询交车量
            DataTable purs = QueryPurCount(dicData);  //查询提车量

            // In month mode there are 41 columns: 2 label columns, 12 months × 3 figures and 3
            // totals. Month m uses columns 3m-1, 3m and 3m+1, so March gets 8, 9 and 10, and the
            // totals sit at 38, 39 and 40.
            if (dicData["DATE_TYPE"].ToString().Trim() == "MONTH")  //按月
            {
                //建41列
                int COLUMN_COUNT = 41;
                for (int i = 0; i < COLUMN_COUNT; i++)
                {
                    // Columns added by name only are string columns, so the numbers written below
                    // are stored as text and parsed back when totalled.
                    result.Columns.Add("COLUMN" + (i + 1));
                }
                //组表头
                DataRow row0 = result.NewRow();
                // The first header row repeats the period label across its three figure columns.
                // The second names each figure: 订单 order, 交车 delivery, 提车 pickup.
                DataRow row1 = result.NewRow();
                //前两列
                row0[0] = "车系";
                row1[0] = "车系";
                row0[1] = "车系编码";
                row1[1] = "车系编码";
                for (int i = 0; i < 12; i++)
                {
                    row0[2 + i * 3] = GetChinesName(i + 1);
                    row0[3 + i * 3] = GetChinesName(i + 1);
                    row0[4 + i * 3] = GetChinesName(i + 1);
                    row1[2 + i * 3] = "订单";
                    row1[3 + i * 3] = "交车";
                    row1[4 + i * 3] = "提车";
                }
                //组最后三列
                row0[COLUMN_COUNT - 3] = "总计";
                row0[COLUMN_COUNT - 2] = "总计";
                row0[COLUMN_COUNT - 1] = "总计";
                row1[COLUMN_COUNT - 3] = "订单";
                row1[COLUMN_COUNT - 2] = "交车";
                row1[COLUMN_COUNT - 1] = "提车";
                result.Rows.Add(row0);
                result.Rows.Add(row1);
                //数据行
                for (int i = 0; i < Series.Rows.Count; i++)
                {
                    DataRow drTemp = result.NewRow();
                    string seriesCode = Series.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    drTemp[0] = Series.Rows[i]["CAR_SERIES_CN"].ToString().Trim();
                    drTemp[1] = seriesCode;
                    int OrderTotal = 0;
                    int DeliverTotal = 0;
                    int PurTotal = 0;
                    for (int j = 0; j < 12; j++)
                    {
                        // Each grouped query returns at most one row per series code and two-digit
                        // period, so only the first match is read. A period with no row leaves its
                        // cell empty rather than 0.
                        DataRow[] orderRows = orders.Select(" CAR_SERIES_CODE ='" + seriesCode + "' AND SDATE = '" + (j + 1).ToString().PadLeft(2, '0') + "'");
                        DataRow[] deliverRows = deliverys.Select(" CAR_SERIES_CODE ='" + seriesCode + "' AND SDATE = '" + (j + 1).ToString().PadLeft(2, '0') + "'");
                        DataRow[] purRows = purs.Select(" CAR_SERIES_CODE ='" + seriesCode + "' AND SDATE = '" + (j + 1).ToString().PadLeft(2, '0') + "'");

                        if (orderRows != null && orderRows.Length > 0)
                        {
                            OrderTotal += Convert.ToInt32(orderRows[0]["NUM"]);
                            drTemp[2 + j * 3] = Convert.ToInt32(orderRows[0]["NUM"]);
                        }
                        if (deliverRows != null && deliverRows.Length > 0)
                        {
                            DeliverTotal += Convert.ToInt32(deliverRows[0]["NUM"]);
                            drTemp[3 + j * 3] = Convert.ToInt32(deliverRows[0]["NUM"]);
                        }
                        if (purRows != null && purRows.Length > 0)
                        {
                            PurTotal += Convert.ToInt32(purRows[0]["NUM"]);
                            drTemp[4 + j * 3] = Convert.ToInt32(purRows[0]["NUM"]);
                        }
                    }
                    // Totals of zero are also left blank, so a zero figure looks the same as an
                    // empty one.
                    if (OrderTotal != 0)
                    {
                        drTemp[COLUMN_COUNT - 3] = OrderTotal;
                    }
                    if (DeliverTotal != 0)
                    {
                        drTemp[COLUMN_COUNT - 2] = DeliverTotal;
                    }
                    if (PurTotal != 0)
                    {
                        drTemp[COLUMN_COUNT - 1] = PurTotal;
                    }
                    result.Rows.Add(drTemp);
                }
                //组总计行
                DataRow last = result.NewRow();
                last[0] = "总计";
                last[1] = "总计";

                // Sums each figure column over the data rows only: j + 2 skips the two header
                // rows, and blank cells are skipped. For example, cells "5", "" and "3" total 8. A
                // zero total stays blank.
                for (int i = 2; i < COLUMN_COUNT; i++)
                {
                    int Count = 0;
                    for (int j = 0; j < Series.Rows.Count; j++)
                    {
                        if (result.Rows[j + 2][i] != null && result.Rows[j + 2][i].ToString().Trim() != "")
                        {
                            Count += Convert.ToInt32(result.Rows[j + 2][i]);
                        }
                    }
                    if (Count != 0)
                    {
                        last[i] = Count;
                    }
                }
                result.Rows.Add(last);
            }
            else  //按周
            {
                DataTable dtMaxWeek = QueryMaxWeek(dicData);
                // Reads the single MAXWEEK value, which is 53 with the WW format. The extra group
                // in (MAX_WEEK + 1) holds the three totals, giving 2 + 54 × 3 = 164 columns. Week
                // 53 fills columns 158 to 160 and the totals fill 161 to 163.
                int MAX_WEEK = Convert.ToInt32(dtMaxWeek.Rows[0][0]);
                //列总个数
                int COLUMN_COUNT = 2 + (MAX_WEEK + 1) * 3;
                //建列
                for (int i = 0; i < COLUMN_COUNT; i++)
                {
                    result.Columns.Add("COLUMN" + (i + 1));
                }
                //组表头
                DataRow row0 = result.NewRow();
                DataRow row1 = result.NewRow();
                //前两列
                row0[0] = "车系";
                row1[0] = "车系";
                row0[1] = "车系编码";
                row1[1] = "车系编码";
                for (int i = 0; i < MAX_WEEK; i++)
                {
                    // Week headers are the plain numbers 1 to MAX_WEEK, stored as text in the
                    // string columns.
                    row0[2 + i * 3] = (i + 1);
                    row0[3 + i * 3] = (i + 1);
                    row0[4 + i * 3] = (i + 1);
                    row1[2 + i * 3] = "订单";
                    row1[3 + i * 3] = "交车";
                    row1[4 + i * 3] = "提车";
                }
                //组最后三列
                row0[COLUMN_COUNT - 3] = "总计";
                row0[COLUMN_COUNT - 2] = "总计";
                row0[COLUMN_COUNT - 1] = "总计";
                row1[COLUMN_COUNT - 3] = "订单";
                row1[COLUMN_COUNT - 2] = "交车";
                row1[COLUMN_COUNT - 1] = "提车";
                result.Rows.Add(row0);
                result.Rows.Add(row1);
                //数据行
                for (int i = 0; i < Series.Rows.Count; i++)
                {
                    // Builds one row per series in the same way as the month branch, over MAX_WEEK
                    // periods.
                    DataRow drTemp = result.NewRow();
                    string seriesCode = Series.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    drTemp[0] = Series.Rows[i]["CAR_SERIES_CN"].ToString().Trim();
                    drTemp[1] = seriesCode;
                    int OrderTotal = 0;
                    int DeliverTotal = 0;
                    int PurTotal = 0;
                    for (int j = 0; j < MAX_WEEK; j++)
                    {
                        // Week j + 1 is padded to two digits (week 7 becomes "07") to match the WW
                        // text in SDATE.
                        DataRow[] orderRows = orders.Select(" CAR_SERIES_CODE ='" + seriesCode + "' AND SDATE = '" + (j + 1).ToString().PadLeft(2, '0') + "'");
                        DataRow[] deliverRows = deliverys.Select(" CAR_SERIES_CODE ='" + seriesCode + "' AND SDATE = '" + (j + 1).ToString().PadLeft(2, '0') + "'");
                        DataRow[] purRows = purs.Select(" CAR_SERIES_CODE ='" + seriesCode + "' AND SDATE = '" + (j + 1).ToString().PadLeft(2, '0') + "'");

                        if (orderRows != null && orderRows.Length > 0)
                        {
                            OrderTotal += Convert.ToInt32(orderRows[0]["NUM"]);
                            drTemp[2 + j * 3] = Convert.ToInt32(orderRows[0]["NUM"]);
                        }
                        if (deliverRows != null && deliverRows.Length > 0)
                        {
                            DeliverTotal += Convert.ToInt32(deliverRows[0]["NUM"]);
                            drTemp[3 + j * 3] = Convert.ToInt32(deliverRows[0]["NUM"]);
                        }
                        if (purRows != null && purRows.Length > 0)
                        {
                            PurTotal += Convert.ToInt32(purRows[0]["NUM"]);
                            drTemp[4 + j * 3] = Convert.ToInt32(purRows[0]["NUM"]);
                        }
                    }
                    if (OrderTotal != 0)
                    {
                        drTemp[COLUMN_COUNT - 3] = OrderTotal;
                    }
                    if (DeliverTotal != 0)
                    {
                        drTemp[COLUMN_COUNT - 2] = DeliverTotal;
                    }
                    if (PurTotal != 0)
                    {
                        drTemp[COLUMN_COUNT - 1] = PurTotal;
                    }
                    result.Rows.Add(drTemp);
                }

                //组总计行
                DataRow last = result.NewRow();
                last[0] = "总计";
                last[1] = "总计";
                // Totals each column in the same way as the month branch, skipping the two header
                // rows.
                for (int i = 2; i < COLUMN_COUNT; i++)
                {
                    int Count = 0;
                    for (int j = 0; j < Series.Rows.Count; j++)
                    {
                        if (result.Rows[j + 2][i] != null && result.Rows[j + 2][i].ToString().Trim() != "")
                        {
                            Count += Convert.ToInt32(result.Rows[j + 2][i]);
                        }
                    }
                    if (Count != 0)
                    {
                        last[i] = Count;
                    }
                }
                result.Rows.Add(last);
            }

            DataTable NewResult = null;
            // CONTAIN_ZERO is read without a check. The value "0" drops every row whose cells from
            // column 2 onward are all blank, which removes series with no figures in any period.
            // Header rows always have text there and are kept, and the totals row is kept unless
            // every figure is blank. Any other value returns the table unchanged.
            if (dicData["CONTAIN_ZERO"].ToString().Trim() == "0")
            {
                // Clone copies only the column schema, so each kept row is copied cell by cell.
                NewResult = result.Clone();
                int NewColumnCount = result.Columns.Count;
                for (int i = 0; i < result.Rows.Count; i++)
                {
                    bool ZeroLine = true;
                    for (int j = 2; j < NewColumnCount; j++)
                    {
                        if (!String.IsNullOrEmpty(result.Rows[i][j].ToString().Trim()))
                        {
                            ZeroLine = false;
                        }
                    }
                    if (!ZeroLine)
                    {
                        DataRow drTemp = NewResult.NewRow();
                        for (int j = 0; j < NewColumnCount; j++)
                        {
                            drTemp[j] = result.Rows[i][j];
                        }
                        NewResult.Rows.Add(drTemp);
                    }
                }
            }
            else
            {
                NewResult = result;
            }

            return NewResult;

        }

        private void AppendDlrListCondition(SqlQueryParser sqlPara, IDictionary<string, string> dicData)
        {
            // Splits DLR_LIST on commas so each dealer id is bound as its own parameter. Each
            // piece is trimmed, its outer single quotes are removed and doubled quotes are
            // collapsed. For example, "'A1', 'B2'" gives DLR_LIST_0 = A1 and DLR_LIST_1 = B2 with
            // placeholders @DLR_LIST_0,@DLR_LIST_1 inside IN ( ). The values are written into the
            // caller's dicData so the later Query call receives them.
            string[] dlrIds = dicData["DLR_LIST"].ToString().Trim().Split(',');
            sqlPara.Sql(" AND M.DLR_ID IN (");
            for (int k = 0; k < dlrIds.Length; k++)
            {
                string key = "DLR_LIST_" + k;
                dicData[key] = dlrIds[k].Trim().Trim('\'').Replace("''", "'");
                // A comma goes before every placeholder except the first.
                sqlPara.Sql(key, (k > 0 ? "," : "") + "@" + key);
            }
            sqlPara.Sql(")");
        }

        /// <summary>
        /// Maps 1 to 12 to English month names and returns an empty string for any other value.
        /// </summary>
        private string GetEnglishName(int month)
        {
            string result = string.Empty;
            switch (month)
            {
                case 1:
                    result = "January";
                    break;
                case 2:
                    result = "February";
                    break;
                case 3:
                    result = "March";
                    break;
                case 4:
                    result = "April";
                    break;
                case 5:
                    result = "May";
                    break;
                case 6:
                    result = "June";
                    break;
                case 7:
                    result = "July";
                    break;
                case 8:
                    result = "August";
                    break;
                case 9:
                    result = "September";
                    break;
                case 10:
                    result = "October";
                    break;
                case 11:
                    result = "November";
                    break;
                case 12:
                    result = "December";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the month header text N月 for 1 to 12 and an empty string otherwise. The month
        /// branch calls it with i + 1 for i from 0 to 11.
        /// </summary>
        private string GetChinesName(int month)
        {
            string result = string.Empty;
            switch (month)
            {
                case 1:
                    result = "1月";
                    break;
                case 2:
                    result = "2月";
                    break;
                case 3:
                    result = "3月";
                    break;
                case 4:
                    result = "4月";
                    break;
                case 5:
                    result = "5月";
                    break;
                case 6:
                    result = "6月";
                    break;
                case 7:
                    result = "7月";
                    break;
                case 8:
                    result = "8月";
                    break;
                case 9:
                    result = "9月";
                    break;
                case 10:
                    result = "10月";
                    break;
                case 11:
                    result = "11月";
                    break;
                case 12:
                    result = "12月";
                    break;
            }

            return result;
        }
    }


}
