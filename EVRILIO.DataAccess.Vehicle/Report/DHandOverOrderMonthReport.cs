/*
 * Builds two monthly, day-by-day reports of new orders and deliveries as display-ready DataTables:
 * one split by sales consultant and one by car series. Four query methods each run an Oracle
 * aggregate through SqlQueryParser for one measure and one grouping. Each is limited to the month
 * in dicData["MONTH"], the DLR_ID entry and, when present, CAR_BRAND_CODE. QueryOrderDeliveryByEMP
 * and QueryOrderDeliveryBySeries each call a matching pair of these queries and lay out a grid of
 * two header rows plus one row per day. They fill a new/delivery column pair per consultant or
 * series, then write per-day totals into the last two columns. The series report takes its columns
 * from GetCarTypeInfo rather than from the order data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELTALIX.TEC.Data;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DHandOverOrderMonthReport
    {
        /// <summary>
        /// 查询销售顾问每天的新增量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNewOrderByEMP(IDictionary<string, string> dicData)
        {
            // Each call builds its own parser, so the query methods share no state with one
            // another.
            SqlQueryParser p = new SqlQueryParser();


            // Joins sales report rows to their order header and detail lines, the car
            // configuration view and the dealer table. The (+) is Oracle's outer-join marker, so a
            // row whose CA_EMP_ID has no employee record is still counted, with a null EMP_NAME.
            // Only rows where both the order and its detail are enabled are summed.
            p.Sql(@"SELECT TO_CHAR(M.SALE_ORDER_DATE, 'yyyy-MM-DD') SALE_ORDER_DATE,
                                   A.CA_EMP_ID,
                                   C.EMP_NAME,
                                   SUM(M.PUR_QTY) AS COUNT
                              FROM T_VE_BU_SALE_FEAT_REPORT   M,
                                   T_VE_BU_SALE_ORDER         A,
                                   T_VE_BU_SALE_ORDER_D       B,
                                   T_MDM_ORG_EMPLOYEE         C,
                                   V_VE_BASE_CARTYPECONFIG_MV D,
                                   T_MDM_ORG_DLR              E
                             WHERE M.SALE_ORDER_CODE = A.SALE_ORDER_CODE
                               AND A.SALE_ORDER_ID = B.SALE_ORDER_ID
                               AND A.CA_EMP_ID = C.EMP_ID(+)
                               AND B.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                               AND M.DLR_ID = E.DLR_ID
                               AND A.IS_ENABLE = '1'
                               AND B.IS_ENABLE = '1' ");

            // Passed together with the DLR_ID key, unlike the brand filter below, which is guarded
            // by ContainsKey. The match is on the dealer's parent id, so figures cover dealers
            // whose PARENT_DLR_ID equals the given value.
            p.Sql("DLR_ID", " AND E.PARENT_DLR_ID = @DLR_ID ");


            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // The brand condition is added only when the caller supplies CAR_BRAND_CODE;
                // without it, all brands are counted.
                p.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }
    
            // MONTH must be present and parse as a date once -01 is appended, giving the first day
            // of the month. A missing key or unparsable text throws before any query runs.
            string strBeginDate = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01").ToString("yyyy-MM-dd");
            string strEndDate;
         

            DateTime dateBegin = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01");
            // The end bound is the first day of the following month and is used with < below, so
            // the window covers the whole month whatever its length. AddMonths rolls a December
            // value into January of the next year.
            dateBegin= dateBegin.AddMonths(1);

            strEndDate = dateBegin.ToString("yyyy-MM-dd");

            // Both bounds are inlined as text formatted from the parsed DateTime values in
            // yyyy-MM-dd, the same mask TO_DATE is given.
            p.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('"+strBeginDate+"','yyyy-MM-dd') ");

            p.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + strEndDate + "','yyyy-MM-dd') ");

            // Grouping by the day string, consultant id and name yields one summed row per
            // consultant per day, which the report writes into a single grid cell.
            p.Sql(@" GROUP BY TO_CHAR(M.SALE_ORDER_DATE, 'yyyy-MM-DD'),
                                  A.CA_EMP_ID,
                                  C.EMP_NAME ");

            // dicData is handed to Query along with the built SQL; this is where the @DLR_ID and
            // @CAR_BRAND_CODE placeholders get their values.
            return p.Query(dicData, null);
        }

        /// <summary>
        /// 查询销售顾问每天的交车量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetDeliveryOrderByEMP(IDictionary<string, string> dicData)
        {
            SqlQueryParser p = new SqlQueryParser();


            // Same shape as GetNewOrderByEMP, but reads the delivery report view, links it to
            // orders by ORDER_CODE and sums DELIVERY_QTY per delivery day. DELIVERY_DATE is the
            // column name QueryOrderDeliveryByEMP reads back.
            p.Sql(@"SELECT TO_CHAR(M.DELIVERY_DATE, 'yyyy-MM-DD') DELIVERY_DATE,
                               A.CA_EMP_ID,
                               C.EMP_NAME,
                               SUM(M.DELIVERY_QTY) AS COUNT
                          FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                               T_VE_BU_SALE_ORDER          A,
                               T_VE_BU_SALE_ORDER_D        B,
                               T_MDM_ORG_EMPLOYEE          C,
                               V_VE_BASE_CARTYPECONFIG_MV  D,
                               T_MDM_ORG_DLR               E
                         WHERE M.ORDER_CODE = A.SALE_ORDER_CODE
                           AND A.SALE_ORDER_ID = B.SALE_ORDER_ID
                           AND B.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                           AND A.CA_EMP_ID = C.EMP_ID(+)
                           AND M.DLR_ID = E.DLR_ID
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1' ");

            // Uses the same parent-dealer scope as the new-order query, so both halves of the
            // report cover the same dealers.
            p.Sql("DLR_ID", " AND E.PARENT_DLR_ID = @DLR_ID ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                p.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            // Same half-open month window as the new-order query, applied here to DELIVERY_DATE.
            string strBeginDate = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01").ToString("yyyy-MM-dd");
            string strEndDate;


            DateTime dateBegin = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01");
            dateBegin = dateBegin.AddMonths(1);

            strEndDate = dateBegin.ToString("yyyy-MM-dd");

            p.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + strBeginDate + "','yyyy-MM-dd') ");

            p.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + strEndDate + "','yyyy-MM-dd') ");


            // One summed row per consultant per delivery day, matching the grouping of the
            // new-order query.
            p.Sql(@" GROUP BY TO_CHAR(M.DELIVERY_DATE, 'yyyy-MM-DD'),
                                  A.CA_EMP_ID,
                                  C.EMP_NAME ");

            return p.Query(dicData, null);
        }

        /// <summary>
        /// 查询车系每天的新增量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNewOrderBySeries(IDictionary<string, string> dicData)
        {
            SqlQueryParser p = new SqlQueryParser();

            // Drops the employee join and groups by D.CAR_SERIES_ID, giving one total per series
            // per order day. QueryOrderDeliveryBySeries matches these rows to its columns on
            // CAR_SERIES_ID.
            p.Sql(@"SELECT TO_CHAR(M.SALE_ORDER_DATE, 'yyyy-MM-DD') SALE_ORDER_DATE,
                               D.CAR_SERIES_ID,
                               SUM(M.PUR_QTY) AS COUNT
                          FROM T_VE_BU_SALE_FEAT_REPORT   M,
                               T_VE_BU_SALE_ORDER         A,
                               T_VE_BU_SALE_ORDER_D       B,
                               V_VE_BASE_CARTYPECONFIG_MV D,
                               T_MDM_ORG_DLR              E
                         WHERE M.SALE_ORDER_CODE = A.SALE_ORDER_CODE
                           AND A.SALE_ORDER_ID = B.SALE_ORDER_ID
                           AND B.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                           AND M.DLR_ID = E.DLR_ID
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1' ");

            p.Sql("DLR_ID", " AND E.PARENT_DLR_ID = @DLR_ID ");


            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                p.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            string strBeginDate = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01").ToString("yyyy-MM-dd");
            string strEndDate;


            DateTime dateBegin = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01");
            dateBegin = dateBegin.AddMonths(1);

            strEndDate = dateBegin.ToString("yyyy-MM-dd");

            p.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + strBeginDate + "','yyyy-MM-dd') ");

            p.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + strEndDate + "','yyyy-MM-dd') ");


            p.Sql(@" GROUP BY TO_CHAR(M.SALE_ORDER_DATE, 'yyyy-MM-DD'),
                                   D.CAR_SERIES_ID ");


            return p.Query(dicData, null);
        }

        /// <summary>
        /// 查询车系每天的交车量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetDeliveryOrderBySeries(IDictionary<string, string> dicData)
        {
            SqlQueryParser p = new SqlQueryParser();

            // Delivery counterpart of GetNewOrderBySeries: it reads the delivery view joined by
            // ORDER_CODE and sums DELIVERY_QTY per series per delivery day.
            p.Sql(@" SELECT TO_CHAR(M.DELIVERY_DATE, 'yyyy-MM-DD') DELIVERY_DATE,
                                   D.CAR_SERIES_ID,
                                   SUM(M.DELIVERY_QTY) AS COUNT
                              FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                   T_VE_BU_SALE_ORDER          A,
                                   T_VE_BU_SALE_ORDER_D        B,
                                   V_VE_BASE_CARTYPECONFIG_MV  D,
                                   T_MDM_ORG_DLR               E
                             WHERE M.ORDER_CODE = A.SALE_ORDER_CODE
                               AND A.SALE_ORDER_ID = B.SALE_ORDER_ID
                               AND B.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                               AND M.DLR_ID = E.DLR_ID
                               AND A.IS_ENABLE = '1'
                               AND B.IS_ENABLE = '1' ");

            p.Sql("DLR_ID", " AND E.PARENT_DLR_ID = @DLR_ID ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                p.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            string strBeginDate = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01").ToString("yyyy-MM-dd");
            string strEndDate;


            DateTime dateBegin = System.Convert.ToDateTime(dicData["MONTH"].ToString().Trim() + "-01");
            dateBegin = dateBegin.AddMonths(1);

            strEndDate = dateBegin.ToString("yyyy-MM-dd");

            p.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + strBeginDate + "','yyyy-MM-dd') ");

            p.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + strEndDate + "','yyyy-MM-dd') ");


            p.Sql(@" GROUP BY TO_CHAR(M.DELIVERY_DATE, 'yyyy-MM-DD'),
                                   D.CAR_SERIES_ID ");

            return p.Query(dicData, null);
        }



        /// <summary>
        /// 查询报表，展示数据格式车型/某个月每天每个销售顾问的新增合计和交车合计
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryOrderDeliveryByEMP(IDictionary<string, string> dicData)
        {
            // Both queries receive the same dicData, so they share the month, dealer and brand
            // filters. The grid below is sized from the consultants found in either result.
            DataTable dtNewOrderByEMP = GetNewOrderByEMP(dicData);
            DataTable dtDeliveryOrderByEMP = GetDeliveryOrderByEMP(dicData);
            // dicEMP maps id to name and rejects duplicates, while lstEMP keeps first-seen order.
            // That order fixes the left-to-right order of the column pairs: consultants with new
            // orders come first, then any who appear only in deliveries.
            IDictionary<string, string> dicEMP = new Dictionary<string, string>();
            List<string> lstEMP = new List<string>();
            

            //获取销售顾问
            foreach (DataRow row in dtNewOrderByEMP.Rows)
            {
                // A null CA_EMP_ID turns into the empty string, so all rows without a consultant
                // collapse into one column pair.
                if (!dicEMP.ContainsKey(row["CA_EMP_ID"].ToString()))
                {
                    dicEMP.Add(row["CA_EMP_ID"].ToString(),row["EMP_NAME"].ToString());
                    lstEMP.Add(row["CA_EMP_ID"].ToString());
                }        
            }

            foreach (DataRow row in dtDeliveryOrderByEMP.Rows)
            {
                if (!dicEMP.ContainsKey(row["CA_EMP_ID"].ToString()))
                {
                    dicEMP.Add(row["CA_EMP_ID"].ToString(), row["EMP_NAME"].ToString());
                    lstEMP.Add(row["CA_EMP_ID"].ToString());
                }
            }

            // With no rows in either query there are no consultant columns to build, so the method
            // throws instead of returning an empty grid.
            if (dicEMP.Count <= 0)
            {
                throw new DataAccessException("当前月份不存在销售顾问！");
            }

            DataTable dtTemp = new DataTable();

            //创建列头
            for (int i = 1; i <= 4 + dicEMP.Count * 2; i++)
            {
                // Columns added by name alone are string-typed, so every value written later,
                // including int counts, is stored as text. Layout: sequence, date, one
                // new/delivery pair per consultant, then two totals. With 3 consultants that is 4
                // + 6 = 10 columns, with totals at indexes 8 and 9.
                dtTemp.Columns.Add("COLUMN" + i);
            }

            int intTotalCol = 4 + dicEMP.Count * 2;

            //创建表头固定行
            DataRow tempRow = dtTemp.NewRow();
            // Row 0 is the first header line; consultant names are filled into its pair columns
            // later.
            tempRow[0] = "序号";
            tempRow[1] = "日期";

            tempRow[intTotalCol - 2] = "新增合计";
            tempRow[intTotalCol - 1] = "交车合计";
            dtTemp.Rows.Add(tempRow);


            // Row 1 repeats the fixed labels and later receives the 新增/交车 sub-labels under each
            // name.
            tempRow = dtTemp.NewRow();
            tempRow[0] = "序号";
            tempRow[1] = "日期";


            tempRow[intTotalCol - 2] = "新增合计";
            tempRow[intTotalCol - 1] = "交车合计";
            dtTemp.Rows.Add(tempRow);




            //创建时间轴 天轴
            int intYear = System.Convert.ToInt32(dicData["MONTH"].ToString().Trim().Substring(0, 4));
            // Year and month are cut from fixed positions, so MONTH must be a four-digit year, one
            // separator and a two-digit month. A one-digit month leaves too few characters for
            // Substring(5, 2) and throws.
            int intMonth = System.Convert.ToInt32(dicData["MONTH"].ToString().Trim().Substring(5, 2));

            // DaysInMonth returns 28 to 31, so a leap-year February gives 29 day rows.
            int intDays = DateTime.DaysInMonth(intYear, intMonth);


            //创建List头
            for (int j = 0; j < intDays; j++)
            {
                // Day d of the month lands at row d + 1, after the two header rows; the filling
                // loop relies on this offset through intDay + 1.
                tempRow = dtTemp.NewRow();
                tempRow[0] = j + 1;
                tempRow[1] = intMonth + "月" + (j + 1) + "日";
                dtTemp.Rows.Add(tempRow);
            }

            string strEmpID = string.Empty;
            string strDay = string.Empty;
            int intDay = 0;

            //赋值
            for (int i = 0; i < lstEMP.Count; i++)
            {
                strEmpID = lstEMP[i].ToString();
                // Consultant i owns column 2 + 2i for new orders and column 3 + 2i for deliveries,
                // and the name is written above both. For example, the third consultant (i = 2)
                // uses columns 6 and 7.
                dtTemp.Rows[0][2 + i * 2] = dicEMP[strEmpID];
                dtTemp.Rows[0][3 + i * 2] = dicEMP[strEmpID];
                dtTemp.Rows[1][2 + i * 2] = "新增";
                dtTemp.Rows[1][3 + i * 2] = "交车";

                //抽取订单
                DataRow[] dataRows = dtNewOrderByEMP.Select("CA_EMP_ID = '" + strEmpID + "'");

                // Rows come from DataTable.Select, with the consultant id quoted as a string
                // literal in the filter expression.
                if (dataRows != null && dataRows.Length > 0)
                {
                    for (int j = 0; j < dataRows.Length; j++)
                    {
                        // The day number is the last two characters of the date re-formatted as
                        // yyyy-MM-dd. For a date on the 7th, strDay ends in 07, intDay is 7 and
                        // the count goes to row 8.
                        strDay = System.Convert.ToDateTime(dataRows[j]["SALE_ORDER_DATE"]).ToString("yyyy-MM-dd").Trim();

                        intDay = System.Convert.ToInt32(strDay.Substring(strDay.Length - 2, 2));
                        // An empty COUNT is written as 0. Days with no query row at all keep an
                        // unset cell (DBNull) instead.
                        if (dataRows[j]["COUNT"].ToString().Trim() != "")
                        {
                            dtTemp.Rows[intDay + 1][2 + i * 2] = System.Convert.ToInt32(dataRows[j]["COUNT"].ToString().Trim());
                        }
                        else
                        {
                            dtTemp.Rows[intDay + 1][2 + i * 2] = 0;
                        }
                    }

                }

                //抽取交车
                DataRow[] dataDeliveryRows = dtDeliveryOrderByEMP.Select("CA_EMP_ID = '" + strEmpID + "'");

                if (dataDeliveryRows != null && dataDeliveryRows.Length > 0)
                {
                    for (int j = 0; j < dataDeliveryRows.Length; j++)
                    {
                        // Same day extraction as for new orders; delivery counts go into the
                        // consultant's odd column.
                        strDay = System.Convert.ToDateTime(dataDeliveryRows[j]["DELIVERY_DATE"]).ToString("yyyy-MM-dd").Trim();

                        intDay = System.Convert.ToInt32(strDay.Substring(strDay.Length - 2, 2));
                        if (dataDeliveryRows[j]["COUNT"].ToString().Trim() != "")
                        {
                            dtTemp.Rows[intDay + 1][3 + i * 2] = System.Convert.ToInt32(dataDeliveryRows[j]["COUNT"].ToString().Trim());
                        }
                        else
                        {
                            dtTemp.Rows[intDay + 1][3 + i * 2] = 0;
                        }
                    }

                }
            }

            //计算合计项
            int intAddTotal = 0;
            int intDeliveryTotal = 0;
            // Starts at row 2 to skip both header rows, so each day row gets its own pair of
            // totals.
            for (int i = 2; i < dtTemp.Rows.Count; i++)
            {
                intAddTotal = 0;
                intDeliveryTotal = 0;

                // Scans only the consultant pairs and stops before the two total columns. Because
                // pairs begin at index 2, even indexes are new-order cells and odd indexes are
                // delivery cells.
                for (int j = 2; j < dtTemp.Columns.Count - 2; j++)
                {
                    if (j % 2 == 0)
                    {
                        // Unset cells hold DBNull, whose ToString is empty, so they are skipped.
                        // The stored text is parsed back to int before adding.
                        if (dtTemp.Rows[i][j] != null && dtTemp.Rows[i][j].ToString().Trim() != "")
                        {
                            intAddTotal += System.Convert.ToInt32(dtTemp.Rows[i][j].ToString().Trim());
                        }
                    }
                    else
                    {
                        if (dtTemp.Rows[i][j] != null && dtTemp.Rows[i][j].ToString().Trim() != "")
                        {
                            intDeliveryTotal += System.Convert.ToInt32(dtTemp.Rows[i][j].ToString().Trim());
                        }
                    }
                }

                // Every day row receives totals, including 0 for a day with no orders or
                // deliveries.
                dtTemp.Rows[i][intTotalCol - 2] = intAddTotal;
                dtTemp.Rows[i][intTotalCol - 1] = intDeliveryTotal; 
            }


            return dtTemp;

        }


        /// <summary>
        /// 查询报表，数据展示 车型/某个月每天每个车系的新增和交车
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryOrderDeliveryBySeries(IDictionary<string, string> dicData)
        {
            //获取车型
            DataTable dtCarType = GetCarTypeInfo(dicData);

            // Column pairs come from the dealer's configured series rather than from the counts. A
            // series with no activity still gets an empty pair, and count rows whose series is
            // absent from dtCarType are not shown.
            DataTable dtNewOrderBySeries = GetNewOrderBySeries(dicData);
            DataTable dtDeliveryOrderBySeries = GetDeliveryOrderBySeries(dicData);

            DataTable dtTemp = new DataTable();

            // Checked only after both count queries have run; with no series there are no columns
            // to build, so it throws.
            if (dtCarType == null || dtCarType.Rows.Count <= 0)
            {
                throw new DataAccessException("当前专营店不存在有效销售车型！");
            }

            //创建列头
            for (int i = 1; i <= 4 + dtCarType.Rows.Count * 2; i++)
            {
                dtTemp.Columns.Add("COLUMN" + i);
            }

            // Same layout as the consultant report: with 2 series there are 8 columns, and the
            // totals sit at indexes 6 and 7.
            int intTotalCol = 4 + dtCarType.Rows.Count * 2;

            //创建表头固定行
            DataRow tempRow = dtTemp.NewRow();
            tempRow[0] = "序号";
            tempRow[1] = "日期";

            tempRow[intTotalCol - 2] = "新增合计";
            tempRow[intTotalCol - 1] = "交车合计";
            dtTemp.Rows.Add(tempRow);


            tempRow = dtTemp.NewRow();
            tempRow[0] = "序号";
            tempRow[1] = "日期";


            tempRow[intTotalCol - 2] = "新增合计";
            tempRow[intTotalCol - 1] = "交车合计";
            dtTemp.Rows.Add(tempRow);




            //创建时间轴 天轴
            int intYear = System.Convert.ToInt32(dicData["MONTH"].ToString().Trim().Substring(0, 4));
            // Same fixed-position parse as the consultant report, so MONTH needs a two-digit month
            // here too.
            int intMonth = System.Convert.ToInt32(dicData["MONTH"].ToString().Trim().Substring(5, 2));

            int intDays = DateTime.DaysInMonth(intYear, intMonth);


            //创建List头
            for (int j = 0; j < intDays; j++)
            {
                tempRow = dtTemp.NewRow();
                tempRow[0] = j + 1;
                tempRow[1] = intMonth+"月" +(j + 1)+"日" ;
                dtTemp.Rows.Add(tempRow);
            }


            

            string strSeries = string.Empty;
            string strDate = string.Empty;
            int intDate = 0;

            //赋值
            for (int i = 0; i < dtCarType.Rows.Count; i++)
            {
                // Series i owns columns 2 + 2i and 3 + 2i, headed by its CAR_SERIES_CN, and count
                // rows are matched to it by CAR_SERIES_ID.
                strSeries = dtCarType.Rows[i]["CAR_SERIES_ID"].ToString();
                dtTemp.Rows[0][2 + i * 2] = dtCarType.Rows[i]["CAR_SERIES_CN"].ToString();
                dtTemp.Rows[0][3 + i * 2] = dtCarType.Rows[i]["CAR_SERIES_CN"].ToString();
                dtTemp.Rows[1][2 + i * 2] = "新增";
                dtTemp.Rows[1][3 + i * 2] = "交车";

                //抽取订单
                DataRow[] dataRows = dtNewOrderBySeries.Select("CAR_SERIES_ID = '" + strSeries + "'");

                if (dataRows != null && dataRows.Length > 0)
                {
                    for (int j = 0; j < dataRows.Length; j++)
                    {
                        strDate = System.Convert.ToDateTime(dataRows[j]["SALE_ORDER_DATE"]).ToString("yyyy-MM-dd").Trim();

                        intDate = System.Convert.ToInt32(strDate.Substring(strDate.Length - 2, 2));

                        // The count is copied as trimmed text rather than converted, so an empty
                        // COUNT stays empty and the totals loop skips it.
                        dtTemp.Rows[intDate + 1][2 + i * 2] = dataRows[j]["COUNT"].ToString().Trim();
                    }

                }

                //抽取交车
                DataRow[] dataDeliveryRows = dtDeliveryOrderBySeries.Select("CAR_SERIES_ID = '" + strSeries + "'");

                if (dataDeliveryRows != null && dataDeliveryRows.Length > 0)
                {
                    for (int j = 0; j < dataDeliveryRows.Length; j++)
                    {
                        strDate = System.Convert.ToDateTime(dataDeliveryRows[j]["DELIVERY_DATE"]).ToString("yyyy-MM-dd").Trim();

                        intDate = System.Convert.ToInt32(strDate.Substring(strDate.Length - 2, 2));

                        // Delivery counts fill the odd column of the pair, using the same
                        // day-to-row mapping as above.
                        dtTemp.Rows[intDate + 1][3 + i * 2] = dataDeliveryRows[j]["COUNT"].ToString().Trim();
                    }

                }
            }

            //计算合计项
            int intAddTotal = 0;
            int intDeliveryTotal = 0;
            // Totals are computed as in the consultant report: even columns are summed as new
            // orders and odd columns as deliveries.
            for (int i = 2; i < dtTemp.Rows.Count; i++)
            {
                intAddTotal = 0;
                intDeliveryTotal = 0;

                for (int j = 2; j < dtTemp.Columns.Count - 2; j++)
                {
                    if (j % 2 == 0)
                    {
                        if (dtTemp.Rows[i][j] != null && dtTemp.Rows[i][j].ToString().Trim() != "")
                        {
                            intAddTotal += System.Convert.ToInt32(dtTemp.Rows[i][j].ToString().Trim());
                        }
                    }
                    else
                    {
                        if (dtTemp.Rows[i][j] != null && dtTemp.Rows[i][j].ToString().Trim() != "")
                        {
                            intDeliveryTotal += System.Convert.ToInt32(dtTemp.Rows[i][j].ToString().Trim());
                        }
                    }
                }

                // ToString gives the same text that the string-typed column would store for an
                // int.
                dtTemp.Rows[i][intTotalCol - 2] = intAddTotal.ToString();
                dtTemp.Rows[i][intTotalCol - 1] = intDeliveryTotal.ToString();
            }
            

            return dtTemp;

        }
        /// <summary>
        /// 查询车型信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetCarTypeInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser p = new SqlQueryParser();


            // DISTINCT over the series id and CAR_SERIES_CN gives one row per series among enabled
            // configurations. The row order of this table becomes the column order of the series
            // report.
            p.Sql(@"SELECT DISTINCT B.CAR_SERIES_ID, B.CAR_SERIES_CN
                                    FROM T_VE_DB_VE_ORG_CAR_CONFIG A,
                                         V_VE_BASE_CARTYPECONFIG   B 
                                   WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                                     AND A.IS_ENABLE = '1'");

            // Scoped by A.DLR_ID directly, whereas the count queries match E.PARENT_DLR_ID against
            // the same DLR_ID value.
            p.Sql("DLR_ID", " AND A.DLR_ID =@DLR_ID ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // Brand scoping follows the count queries: it is added only when CAR_BRAND_CODE is
                // present in dicData.
                p.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE ");
            }


            return p.Query(dicData, null);
        }
    }
}
