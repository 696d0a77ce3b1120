/*
 * Builds production-plan report tables from an Oracle-style database, using TO_CHAR, NVL and
 * ADD_MONTHS. GetNO2Info is the entry point. It reads SHOW_TYPE and CAR_TYPE_STYLE, expands
 * BEGIN_DATE..END_DATE into a list of months, and calls query helpers such as GetNO2MainInfo,
 * GetNO2DetailByDate and GetNO2DetailInfoByMonth1. It then pivots their rows into one DataTable
 * with day, week or month columns. GetCompareTimeQuantum returns the time-axis labels for a day,
 * week or month view, and GetCompareMainInfo lists the distinct brand, configuration and colour
 * rows. Every query reads its optional filters from the same dictionary, which is handed to
 * SqlQueryParser.Query together with the parameter names registered on each fragment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Produce
{
	//车辆生产
	public partial class DProduceMethod
	{
        #region 新增
        /// <summary>
        /// Sums planned daily quantities into one row per brand, factory, base series and calendar
        /// month, with the month in 'YYYY-MM' form as COUNTMONTH. Only master rows with IS_ENABLE =
        /// '1' that are joined to their daily detail rows are counted. Every filter is optional.
        /// GetNO2Info's basic-model monthly view matches COUNTMONTH against its own yyyy-MM month
        /// list, so the two formats must stay identical.
        /// </summary>
        public DataTable GetNO2DetailInfoByMonth1(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               TO_CHAR(D.PLAN_DAYS, 'YYYY-MM') AS COUNTMONTH,
                               SUM(NVL(D.PLANY_QTY, 0)) AS QTY
                          FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D
                         WHERE M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                           AND M.IS_ENABLE = '1' ");
            // Each filter needs the key to be present and its trimmed value to be non-empty. A
            // missing or blank key adds no condition, so an empty dictionary sums every enabled
            // row in every month.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                // CAR_BRAND is registered as a named string parameter, so its value comes from the
                // dictionary passed to Query rather than being written into the SQL text.
                sql.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.String);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The trimmed value, the column name and 600 go to
                // StringHelper.GetQueryConditionUseOr, and the fragment it returns is appended
                // directly as SQL text. The EIGTEEN_CODE, CAR_COLOR, INCOLOR and FACTORY_CODE
                // filters below follow the same pattern on the master table's columns.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));

            }
             if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
                
            }
              if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
              // The date range is applied only when both BEGIN_DATE and END_DATE are non-blank. If
              // only one bound is given, no date condition is added at all.
              if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "" && dicData.ContainsKey("END_DATE")
                  && dicData["END_DATE"].ToString().Trim() != "")
              {
                  // A 'YYYY-MM' value converts to the first day of that month, so the range starts
                  // at the beginning of the BEGIN_DATE month.
                  sql.Sql("BEGIN_DATE", " AND D.PLAN_DAYS >=  TO_DATE(TRIM(@BEGIN_DATE),'YYYY-MM') ", DbDataType.String);
                  // The upper bound is exclusive: the first day of the month after END_DATE. When
                  // END_DATE names month M, every day of M is included, even its last day with a
                  // time part, and nothing from M+1 is.
                  sql.Sql("END_DATE", " AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE(TRIM(@END_DATE),'YYYY-MM'),1) ", DbDataType.String);
              }
              // The GROUP BY has to repeat the TO_CHAR expression so that all days of one month
              // collapse into a single row. The ORDER BY lists the same keys, which keeps each
              // brand, factory and series together in month order.
              sql.Sql(@" GROUP BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  TO_CHAR(D.PLAN_DAYS, 'YYYY-MM')
                         ORDER BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  TO_CHAR(D.PLAN_DAYS, 'YYYY-MM') ");

              return sql.Query (dicData);
        }
        /// <summary>
        /// Builds the pivoted plan table. SHOW_TYPE, CAR_TYPE_STYLE, BEGIN_DATE and END_DATE are
        /// read through the indexer without a ContainsKey check, so all four must be supplied.
        /// CAR_TYPE_STYLE "2" produces rows keyed by configuration and colour; any other value
        /// produces rows keyed only by brand, factory and base series. SHOW_TYPE "1" gives
        /// DAY1..DAY35 columns, "2" gives W1..W5, and any other value gives one column per month.
        /// </summary>
        public DataTable GetNO2Info(IDictionary<string, string> dicData)
        {
            string showType = dicData["SHOW_TYPE"].ToString().Trim();
            string carTypeSytle = dicData["CAR_TYPE_STYLE"].ToString().Trim();
            DataTable dtReturn = null;
            #region 下达计划表时间段
            // "/01" is appended to each month string so that Convert.ToDateTime yields day one of
            // that month. The inputs must therefore be month strings that parse once that suffix
            // is added.
            DateTime temp = Convert.ToDateTime(dicData["BEGIN_DATE"].ToString().Trim() + "/01");
            DateTime temp1 = Convert.ToDateTime(dicData["END_DATE"].ToString().Trim() + "/01");
            // Builds an inclusive list of yyyy-MM strings. For a March begin and a May end, March
            // is added first, the loop then adds April and May, and it stops when temp equals
            // temp1, giving three entries. If the end is earlier than the begin, the list holds
            // only the begin month.
            ArrayList arrMonth = new ArrayList();
            arrMonth.Add(temp.ToString("yyyy-MM"));
            while (temp < temp1)
            {
                temp = temp.AddMonths(1);
                arrMonth.Add(temp.ToString("yyyy-MM"));
            }
            #endregion
            // Configured-model branch. Its output rows carry configuration, XZM, TYPE/BASE/SEP and
            // colour columns in addition to brand, factory and series.
            if (carTypeSytle == "2")
            {
                #region 实配车型
                // The daily and weekly views share the same main, detail and job-week tables. Only
                // the way each output row's quantity columns are filled differs.
                if (showType == "1" || showType == "2")
                {
                    // Judging by the filters used below: main rows carry PLANDATE; job-week rows
                    // carry JOBDATE, WEEK_NO, JOB_YEAR and JOB_MONTH; detail rows carry JOB_WEEK,
                    // PLAN_YEAR, PLAN_MONTH, the row keys and QTY.
                    DataTable dtMainInfo = GetNO2MainInfo(dicData);
                    DataTable dtDetail = GetNO2DetailInfo(dicData);
                    DataTable dtJobInfo = GetJobWeekInfo(dicData);
                    dtReturn = new DataTable();
                    #region Tab头
                    // The columns are added without a type, so they are string columns. Integer
                    // values assigned further down, such as 0 or tempSum, are stored as their
                    // text.
                    dtReturn.Columns.Add("CAR_BRAND");
                    dtReturn.Columns.Add("FACTORY_CODE");
                    dtReturn.Columns.Add("BASE_SERIES_CODE");
                    dtReturn.Columns.Add("PRODUCE_CONFIG_CODE");
                    dtReturn.Columns.Add("PRODUCE_TYPE");
                    dtReturn.Columns.Add("XZM");
                    dtReturn.Columns.Add("TYPE");
                    dtReturn.Columns.Add("BASE");
                    dtReturn.Columns.Add("SEP");
                    dtReturn.Columns.Add("CAR_COLOR");
                    dtReturn.Columns.Add("INCOLOR");
                    dtReturn.Columns.Add("PRODUCT_LINE_DIFF");
                    dtReturn.Columns.Add("PLAN_YEAR");
                    dtReturn.Columns.Add("PLAN_MONTH");
                    if (showType == "1")
                    {
                        // DAY1..DAY35 are filled by position from the rows returned by
                        // GetNO2ByDate, not by matching calendar dates.
                        for (int j = 1; j <= 35; j++)
                        {
                            dtReturn.Columns.Add("DAY" + j.ToString());
                        }
                    }
                    else
                    {
                        // W5 is filled only when the month has a fifth job-week row; it is set to
                        // zero when the month has exactly four.
                        dtReturn.Columns.Add("W1");
                        dtReturn.Columns.Add("W2");
                        dtReturn.Columns.Add("W3");
                        dtReturn.Columns.Add("W4");
                        dtReturn.Columns.Add("W5");
                    }
                    #endregion
                    #region
                    // Processes one month at a time, so output rows are grouped by month in
                    // arrMonth order, and each month is sorted separately.
                    for (int i = 0; i < arrMonth.Count; i++)
                    {
                        // PLANDATE and JOBDATE are compared as text with the yyyy-MM month string,
                        // so the helper queries must return them in that exact format.
                        DataRow[] drArr = dtMainInfo.Select("PLANDATE= '" + arrMonth[i].ToString() + "'");
                        DataRow[] drweek = dtJobInfo.Select("JOBDATE='" + arrMonth[i].ToString() + "'");
                        // A month with no main rows adds no output rows, even when job-week rows
                        // exist for it.
                        if (drArr.Length > 0)
                        {
                            DataTable dtTemp = drArr.CopyToDataTable();
                           // Within a month, rows are ordered by base series, XZM, exterior
                           // colour, interior colour, factory and production line.
                           dtTemp= dtTemp.Sort(" BASE_SERIES_CODE,XZM,CAR_COLOR,INCOLOR,FACTORY_CODE,PRODUCT_LINE_DIFF "); 
                            for (int j = 0; j < dtTemp.Rows.Count; j++)
                            {
                                DataRow drNew = dtReturn.NewRow();
                                drNew["CAR_BRAND"] = dtTemp.Rows[j]["CAR_BRAND"];
                                drNew["FACTORY_CODE"] = dtTemp.Rows[j]["FACTORY_CODE"];
                                drNew["BASE_SERIES_CODE"] = dtTemp.Rows[j]["BASE_SERIES_CODE"];
                                drNew["PRODUCE_CONFIG_CODE"] = dtTemp.Rows[j]["PRODUCE_CONFIG_CODE"];
                                drNew["PRODUCE_TYPE"] = dtTemp.Rows[j]["PRODUCE_TYPE"];
                                drNew["XZM"] = dtTemp.Rows[j]["XZM"];
                                drNew["TYPE"] = dtTemp.Rows[j]["TYPE"];
                                drNew["BASE"] = dtTemp.Rows[j]["BASE"];
                                drNew["SEP"] = dtTemp.Rows[j]["SEP"];
                                drNew["CAR_COLOR"] = dtTemp.Rows[j]["CAR_COLOR"];
                                drNew["INCOLOR"] = dtTemp.Rows[j]["INCOLOR"];
                                drNew["PRODUCT_LINE_DIFF"] = dtTemp.Rows[j]["PRODUCT_LINE_DIFF"];
                                drNew["PLAN_YEAR"] = dtTemp.Rows[j]["PLAN_YEAR"];
                                drNew["PLAN_MONTH"] = dtTemp.Rows[j]["PLAN_MONTH"];

                                // GetNO2ByDate is called once for each main row, passing its nine
                                // key values and the current month, so the number of calls grows
                                // with rows times months.
                                DataTable dtTemp1 = GetNO2ByDate(dtTemp.Rows[j]["FACTORY_CODE"].ToString(), dtTemp.Rows[j]["BASE_SERIES_CODE"].ToString(),
                                         dtTemp.Rows[j]["PRODUCE_CONFIG_CODE"].ToString(), dtTemp.Rows[j]["PRODUCE_TYPE"].ToString(), dtTemp.Rows[j]["EIGTEEN_CODE"].ToString(),
                                         dtTemp.Rows[j]["CAR_COLOR"].ToString(), dtTemp.Rows[j]["INCOLOR"].ToString(),
                                         dtTemp.Rows[j]["PRODUCT_LINE_DIFF"].ToString(), arrMonth[i].ToString());
                                if (showType == "1")
                                {
                                    // Rows 0–27 are read without a count check, so the day table
                                    // must hold at least 28 rows. Row n-1 fills column DAYn; for
                                    // example, row 0 fills DAY1.
                                    for (int jj = 0; jj < 28; jj++)
                                    {
                                        drNew["DAY" + (jj + 1).ToString()] = dtTemp1.Rows[jj]["QTY"].ToString();
                                    }
                                    // With more than 28 rows, rows 28–34 are all read, so the
                                    // table must then hold at least 35. With exactly 28,
                                    // DAY29–DAY35 are set to zero instead.
                                    if (dtTemp1.Rows.Count > 28)
                                    {
                                        drNew["DAY29"] = dtTemp1.Rows[28]["QTY"].ToString();
                                        drNew["DAY30"] = dtTemp1.Rows[29]["QTY"].ToString();
                                        drNew["DAY31"] = dtTemp1.Rows[30]["QTY"].ToString();
                                        drNew["DAY32"] = dtTemp1.Rows[31]["QTY"].ToString();
                                        drNew["DAY33"] = dtTemp1.Rows[32]["QTY"].ToString();
                                        drNew["DAY34"] = dtTemp1.Rows[33]["QTY"].ToString();
                                        drNew["DAY35"] = dtTemp1.Rows[34]["QTY"].ToString();
                                    }
                                    else
                                    {
                                        // These columns are string columns, so the zeros are
                                        // stored as "0", which matches what the other cells hold.
                                        drNew["DAY29"] = 0;
                                        drNew["DAY30"] = 0;
                                        drNew["DAY31"] = 0;
                                        drNew["DAY32"] = 0;
                                        drNew["DAY33"] = 0;
                                        drNew["DAY34"] = 0;
                                        drNew["DAY35"] = 0;
                                    }

                                }
                                else
                                {
                                    string whereSql = "";

                                    // Handles each job-week row of the month in turn. Week jj is
                                    // written to column W(jj+1), so the week columns follow the
                                    // row order of dtJobInfo rather than WEEK_NO itself. Only
                                    // W1..W5 exist, so a month is expected to have at most five
                                    // week rows.
                                    for (int jj = 0; jj < drweek.Length; jj++)
                                    {
                                        // The filter combines the week number, which is compared
                                        // unquoted as a number, with the year and month of that
                                        // job week and every key of the current row. Each of these
                                        // values is embedded as a quoted literal in the DataTable
                                        // filter expression.
                                        whereSql = "JOB_WEEK =" + drweek[jj]["WEEK_NO"].ToString()
                                             + " AND PLAN_YEAR='" + drweek[jj]["JOB_YEAR"].ToString() + "' AND PLAN_MONTH='" + drweek[jj]["JOB_MONTH"] + "'"
                                             + " AND FACTORY_CODE='" + dtTemp.Rows[j]["FACTORY_CODE"] + "' AND BASE_SERIES_CODE='" + dtTemp.Rows[j]["BASE_SERIES_CODE"] + "' "
                                             + " AND PRODUCE_CONFIG_CODE='" + dtTemp.Rows[j]["PRODUCE_CONFIG_CODE"] + "' AND PRODUCE_TYPE='" + dtTemp.Rows[j]["PRODUCE_TYPE"] + "' "
                                             + " AND EIGTEEN_CODE='" + dtTemp.Rows[j]["EIGTEEN_CODE"] + "' AND CAR_COLOR='" + dtTemp.Rows[j]["CAR_COLOR"] + "' "
                                               + " AND INCOLOR='" + dtTemp.Rows[j]["INCOLOR"] + "' AND PRODUCT_LINE_DIFF='" + dtTemp.Rows[j]["PRODUCT_LINE_DIFF"] + "'";


                                        DataRow[] drQty = dtDetail.Select(whereSql);
                                        // Adds up QTY over all matching detail rows. For example,
                                        // matches of 10, 5 and 0 put 15 into that week's column;
                                        // no matches put 0.
                                        int tempSum = 0;
                                        foreach (DataRow dr in drQty)
                                        {
                                            tempSum = tempSum + Convert.ToInt32(dr["QTY"]);
                                        }
                                        drNew["W" + (jj + 1).ToString()] = tempSum;
                                    }
                                    // Exactly four weeks zeroes W5. With fewer than four weeks,
                                    // the W columns that were not reached stay DBNull.
                                    if (drweek.Length == 4)
                                    {
                                        drNew["W5"] = 0;
                                    }
                                }

                                dtReturn.Rows.Add(drNew);
                            }
                        }

                    }
                    #endregion
                }
                else
                {
                    // Monthly view: one output row per main row, with one quantity column per
                    // month.
                    DataTable dtMainInfo = GetNO2MainInfoByMonth(dicData);
                    DataTable dtDetail = GetNO2DetailInfoByMonth(dicData);

                    dtReturn = new DataTable();
                    #region Tab头
                    dtReturn.Columns.Add("CAR_BRAND");
                    dtReturn.Columns.Add("FACTORY_CODE");
                    dtReturn.Columns.Add("BASE_SERIES_CODE");
                    dtReturn.Columns.Add("PRODUCE_CONFIG_CODE");
                    dtReturn.Columns.Add("PRODUCE_TYPE");
                    dtReturn.Columns.Add("XZM");
                    dtReturn.Columns.Add("TYPE");
                    dtReturn.Columns.Add("BASE");
                    dtReturn.Columns.Add("SEP");
                    dtReturn.Columns.Add("CAR_COLOR");
                    dtReturn.Columns.Add("INCOLOR");
                    dtReturn.Columns.Add("PRODUCT_LINE_DIFF");
                    // Each month column is named by its yyyy-MM string, which is also the value
                    // later matched against COUNTMONTH in the detail rows.
                    for (int i = 0; i < arrMonth.Count; i++)
                    {
                        dtReturn.Columns.Add(arrMonth[i].ToString());
                    }
                    #endregion
                    #region 行数据
                    // Here the whole table is sorted once, because rows are not split by month,
                    // using the same key order as the daily and weekly views.
                    dtMainInfo = dtMainInfo.Sort(" BASE_SERIES_CODE,XZM,CAR_COLOR,INCOLOR,FACTORY_CODE,PRODUCT_LINE_DIFF ");
                    for (int i = 0; i < dtMainInfo.Rows.Count; i++)
                    {
                        DataRow dr = dtReturn.NewRow();
                        dr["CAR_BRAND"] = dtMainInfo.Rows[i]["CAR_BRAND"];
                        dr["FACTORY_CODE"] = dtMainInfo.Rows[i]["FACTORY_CODE"];
                        dr["BASE_SERIES_CODE"] = dtMainInfo.Rows[i]["BASE_SERIES_CODE"];
                        dr["PRODUCE_CONFIG_CODE"] = dtMainInfo.Rows[i]["PRODUCE_CONFIG_CODE"];
                        dr["PRODUCE_TYPE"] = dtMainInfo.Rows[i]["PRODUCE_TYPE"];
                        dr["XZM"] = dtMainInfo.Rows[i]["XZM"];
                        dr["TYPE"] = dtMainInfo.Rows[i]["TYPE"];
                        dr["BASE"] = dtMainInfo.Rows[i]["BASE"];
                        dr["SEP"] = dtMainInfo.Rows[i]["SEP"];
                        dr["CAR_COLOR"] = dtMainInfo.Rows[i]["CAR_COLOR"];
                        dr["INCOLOR"] = dtMainInfo.Rows[i]["INCOLOR"];
                        dr["PRODUCT_LINE_DIFF"] = dtMainInfo.Rows[i]["PRODUCT_LINE_DIFF"];

                        for (int j = 0; j < arrMonth.Count; j++)
                        {
                            // The filter template matches a detail row on eight keys plus
                            // COUNTMONTH. Its {n} placeholders are filled with the output row's
                            // values and wrapped in quotes.
                            string tempsql = @"  FACTORY_CODE = '{0}' AND BASE_SERIES_CODE = '{1}' 
                              AND PRODUCE_CONFIG_CODE = '{2}' AND PRODUCE_TYPE = '{3}' AND EIGTEEN_CODE = '{4}' AND CAR_COLOR = '{5}' 
                              AND INCOLOR = '{6}' AND PRODUCT_LINE_DIFF = '{7}' AND COUNTMONTH = '{8}' ";
                            // EIGTEEN_CODE is rebuilt by joining TYPE, BASE and SEP from the
                            // output row; for example, "A", "B" and "C" give "ABC". A match is
                            // found only if those three pieces join back to exactly the detail
                            // row's code.
                            string tempAll = string.Format(tempsql, dr["FACTORY_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(),
                              dr["PRODUCE_CONFIG_CODE"].ToString(), dr["PRODUCE_TYPE"].ToString(), dr["TYPE"].ToString() + dr["BASE"].ToString() + dr["SEP"].ToString(),
                              dr["CAR_COLOR"].ToString(), dr["INCOLOR"].ToString(), dr["PRODUCT_LINE_DIFF"].ToString(), arrMonth[j].ToString());
                            DataRow[] drDetail = dtDetail.Select(tempAll);
                            // Only the first matching detail row's QTY is used. When there is no
                            // match, the month cell gets "0", so no month column is left empty.
                            if (drDetail.Length > 0)
                            {
                                dr[arrMonth[j].ToString()] = drDetail[0]["QTY"].ToString();
                            }
                            else
                            {
                                dr[arrMonth[j].ToString()] = "0";
                            }
                        }
                        dtReturn.Rows.Add(dr);
                    }
                    #endregion
                }
                #endregion
            }
            else
            {
                #region 基本车型
                // Basic-model branch. Output rows carry only brand, factory and base series, plus
                // the plan year and month in the daily and weekly views.
                if (showType == "1" || showType == "2")
                {
                    // These are the basic-model counterparts of the main and detail queries. The
                    // job-week table comes from the same GetJobWeekInfo call as in the
                    // configured-model branch.
                    DataTable dtMainInfo = GetNO2MainInfo1(dicData);
                    DataTable dtDetail = GetNO2DetailInfo1(dicData);
                    DataTable dtJobInfo = GetJobWeekInfo(dicData);
                    dtReturn = new DataTable();
                    #region Tab头
                    dtReturn.Columns.Add("CAR_BRAND");
                    dtReturn.Columns.Add("FACTORY_CODE");
                    dtReturn.Columns.Add("BASE_SERIES_CODE");
                    dtReturn.Columns.Add("PLAN_YEAR");
                    dtReturn.Columns.Add("PLAN_MONTH");
                    if (showType == "1")
                    {
                        for (int j = 1; j <= 35; j++)
                        {
                            dtReturn.Columns.Add("DAY" + j.ToString());
                        }
                    }
                    else
                    {
                        dtReturn.Columns.Add("W1");
                        dtReturn.Columns.Add("W2");
                        dtReturn.Columns.Add("W3");
                        dtReturn.Columns.Add("W4");
                        dtReturn.Columns.Add("W5");
                    }
                    #endregion
                    #region
                    for (int i = 0; i < arrMonth.Count; i++)
                    {
                        DataRow[] drArr = dtMainInfo.Select("PLANDATE= '" + arrMonth[i].ToString() + "'");
                        DataRow[] drweek = dtJobInfo.Select("JOBDATE='" + arrMonth[i].ToString() + "'");
                        if (drArr.Length > 0)
                        {
                            DataTable dtTemp = drArr.CopyToDataTable();
                            // Each month's rows are ordered by factory, then base series.
                            dtTemp = dtTemp.Sort(" FACTORY_CODE,BASE_SERIES_CODE ");

                            for (int j = 0; j < dtTemp.Rows.Count; j++)
                            {
                                DataRow drNew = dtReturn.NewRow();
                                drNew["CAR_BRAND"] = dtTemp.Rows[j]["CAR_BRAND"];
                                drNew["FACTORY_CODE"] = dtTemp.Rows[j]["FACTORY_CODE"];
                                drNew["BASE_SERIES_CODE"] = dtTemp.Rows[j]["BASE_SERIES_CODE"];
                                drNew["PLAN_YEAR"] = dtTemp.Rows[j]["PLAN_YEAR"];
                                drNew["PLAN_MONTH"] = dtTemp.Rows[j]["PLAN_MONTH"];

                                // Daily quantities are looked up by factory, base series and month
                                // only, and are then copied by position under the same 28-row and
                                // 35-row rules as the configured-model branch.
                                DataTable dtTemp1 = GetNO2DetailByDate(dtTemp.Rows[j]["FACTORY_CODE"].ToString(),
                                          dtTemp.Rows[j]["BASE_SERIES_CODE"].ToString(), arrMonth[i].ToString());
                                if (showType == "1")
                                {
                                    for (int jj = 0; jj < 28; jj++)
                                    {
                                        drNew["DAY" + (jj + 1).ToString()] = dtTemp1.Rows[jj]["QTY"].ToString();
                                    }
                                    if (dtTemp1.Rows.Count > 28)
                                    {
                                        drNew["DAY29"] = dtTemp1.Rows[28]["QTY"].ToString();
                                        drNew["DAY30"] = dtTemp1.Rows[29]["QTY"].ToString();
                                        drNew["DAY31"] = dtTemp1.Rows[30]["QTY"].ToString();
                                        drNew["DAY32"] = dtTemp1.Rows[31]["QTY"].ToString();
                                        drNew["DAY33"] = dtTemp1.Rows[32]["QTY"].ToString();
                                        drNew["DAY34"] = dtTemp1.Rows[33]["QTY"].ToString();
                                        drNew["DAY35"] = dtTemp1.Rows[34]["QTY"].ToString();
                                    }
                                    else
                                    {
                                        drNew["DAY29"] = 0;
                                        drNew["DAY30"] = 0;
                                        drNew["DAY31"] = 0;
                                        drNew["DAY32"] = 0;
                                        drNew["DAY33"] = 0;
                                        drNew["DAY34"] = 0;
                                        drNew["DAY35"] = 0;
                                    }

                                }
                                else
                                {
                                    string whereSql = "";

                                    for (int jj = 0; jj < drweek.Length; jj++)
                                    {
                                        // The weekly filter keys only on week, year, month,
                                        // factory and base series. Each W column is therefore the
                                        // total across every configuration and colour in that
                                        // series.
                                        whereSql = "JOB_WEEK =" + drweek[jj]["WEEK_NO"].ToString()
                                             + " AND PLAN_YEAR='" + drweek[jj]["JOB_YEAR"].ToString() + "' AND PLAN_MONTH='" + drweek[jj]["JOB_MONTH"] + "'"
                                             + " AND FACTORY_CODE='" + dtTemp.Rows[j]["FACTORY_CODE"] + "' AND BASE_SERIES_CODE='" + dtTemp.Rows[j]["BASE_SERIES_CODE"] + "' ";


                                        DataRow[] drQty = dtDetail.Select(whereSql);
                                        int tempSum = 0;
                                        foreach (DataRow dr in drQty)
                                        {
                                            tempSum = tempSum + Convert.ToInt32(dr["QTY"]);
                                        }
                                        drNew["W" + (jj + 1).ToString()] = tempSum;
                                    }
                                    if (drweek.Length == 4)
                                    {
                                        drNew["W5"] = 0;
                                    }
                                }

                                dtReturn.Rows.Add(drNew);
                            }
                        }

                    }
                    #endregion
                }
                else
                {
                    // GetNO2DetailInfoByMonth1 supplies the per-month sums. Its COUNTMONTH in
                    // 'YYYY-MM' form lines up with the yyyy-MM month columns built below.
                    DataTable dtMainInfo = GetNO2MainInfoByMonth1(dicData);
                    DataTable dtDetail = GetNO2DetailInfoByMonth1(dicData);

                    dtReturn = new DataTable();
                    #region Tab头
                    dtReturn.Columns.Add("CAR_BRAND");
                    dtReturn.Columns.Add("FACTORY_CODE");
                    dtReturn.Columns.Add("BASE_SERIES_CODE");
                    for (int i = 0; i < arrMonth.Count; i++)
                    {
                        dtReturn.Columns.Add(arrMonth[i].ToString());
                    }
                    #endregion
                    #region 行数据
                    dtMainInfo = dtMainInfo.Sort(" FACTORY_CODE,BASE_SERIES_CODE ");
                    for (int i = 0; i < dtMainInfo.Rows.Count; i++)
                    {
                        DataRow dr = dtReturn.NewRow();
                        dr["CAR_BRAND"] = dtMainInfo.Rows[i]["CAR_BRAND"];
                        dr["FACTORY_CODE"] = dtMainInfo.Rows[i]["FACTORY_CODE"];
                        dr["BASE_SERIES_CODE"] = dtMainInfo.Rows[i]["BASE_SERIES_CODE"];

                        for (int j = 0; j < arrMonth.Count; j++)
                        {
                            // The lookup uses factory, base series and month, the same grouping as
                            // the detail query apart from brand.
                            string tempsql = @"  FACTORY_CODE = '{0}' AND BASE_SERIES_CODE = '{1}' AND COUNTMONTH = '{2}' ";
                            string tempAll = string.Format(tempsql, dr["FACTORY_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), arrMonth[j].ToString());
                            DataRow[] drDetail = dtDetail.Select(tempAll);
                            // The first matching sum fills the month cell. If there is no match,
                            // the cell gets "0".
                            if (drDetail.Length > 0)
                            {
                                dr[arrMonth[j].ToString()] = drDetail[0]["QTY"].ToString();
                            }
                            else
                            {
                                dr[arrMonth[j].ToString()] = "0";
                            }
                        }
                        dtReturn.Rows.Add(dr);
                    }
                    #endregion
                }
                #endregion
            }
            // Every branch assigns dtReturn, so the method returns a table whenever no exception
            // is thrown.
            return dtReturn;
        }
        /// <summary>
        /// Returns the time-axis labels in SHOW_TIME from enabled employee-schedule rows. SHOW_TYPE
        /// "1" gives one row per job date, formatted yyyyMMdd, together with its week count. "2"
        /// gives one row per year and week, with the first and last job date of that week. Any
        /// other value gives the distinct year-and-month strings. BEGIN_DATE and END_DATE are
        /// optional and independent of each other, expected as yyyy-MM-dd, and both bounds are
        /// inclusive.
        /// </summary>
        public DataTable GetCompareTimeQuantum(IDictionary<string, string> dicData)
        {
            string showType = dicData["SHOW_TYPE"].ToString().Trim();
            SqlQueryParser sql = new SqlQueryParser();

            if (showType == "1")
            {
                sql.Sql(@" SELECT TO_CHAR(DD.JOB_DATE,'yyyyMMdd') AS SHOW_TIME,DD.PASS_COUNT_WEEK
                                FROM T_VE_BU_EMP_D DD, 
                                    T_VE_BU_EMP_M MM
                                WHERE MM.EMP_M_ID = DD.EMP_M_ID
                                AND MM.IS_ENABLE = '1'
                                AND DD.IS_ENABLE = '1' ");
                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    // With only BEGIN_DATE set, every date from that day onward is returned.
                    // END_DATE alone likewise caps the range without a lower bound.
                    sql.Sql("BEGIN_DATE", " AND DD.JOB_DATE >= TO_DATE(TRIM(@BEGIN_DATE),'yyyy-MM-dd') ", DbDataType.String);
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    sql.Sql("END_DATE", " AND DD.JOB_DATE <= TO_DATE(TRIM(@END_DATE),'yyyy-MM-dd') ", DbDataType.String);
                }
                sql.Sql(" ORDER BY DD.JOB_DATE ");
            }
            else if (showType == "2")
            {
                // The label is JOB_YEAR, then 'W', then the week number as a number. A stored week
                // of '07' therefore becomes W7, because TO_NUMBER drops the leading zero.
                sql.Sql(@" SELECT MM.JOB_YEAR || 'W' || TO_NUMBER(DD.PASS_COUNT_WEEK) AS SHOW_TIME,
                                    MIN(DD.JOB_DATE) AS MIN_DATE,
                                    MAX(DD.JOB_DATE) AS MAX_DATE
                                FROM T_VE_BU_EMP_D DD, 
                                    T_VE_BU_EMP_M MM
                                WHERE MM.EMP_M_ID = DD.EMP_M_ID
                                AND MM.IS_ENABLE = '1'
                                AND DD.IS_ENABLE = '1' ");
                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    sql.Sql("BEGIN_DATE", " AND DD.JOB_DATE >= TO_DATE(TRIM(@BEGIN_DATE),'yyyy-MM-dd') ", DbDataType.String);
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    sql.Sql("END_DATE", " AND DD.JOB_DATE <= TO_DATE(TRIM(@END_DATE),'yyyy-MM-dd') ", DbDataType.String);
                }
                // Rows are grouped on the stored week value but ordered by its numeric value, so
                // week 10 sorts after week 9 rather than after week 1.
                sql.Sql(@" GROUP BY MM.JOB_YEAR,
                                        DD.PASS_COUNT_WEEK
                               ORDER BY MM.JOB_YEAR,
                                        TO_NUMBER(DD.PASS_COUNT_WEEK)  ");
            }
            else
            {
                // DISTINCT collapses the many daily rows of one month into a single label made by
                // joining JOB_YEAR and JOB_MONTH as text. The ORDER BY below sorts these labels as
                // strings.
                sql.Sql(@" SELECT DISTINCT MM.JOB_YEAR || MM.JOB_MONTH AS SHOW_TIME
                                  FROM T_VE_BU_EMP_D DD, 
                                       T_VE_BU_EMP_M MM
                                 WHERE MM.EMP_M_ID = DD.EMP_M_ID
                                   AND MM.IS_ENABLE = '1'
                                   AND DD.IS_ENABLE = '1'  ");
                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    sql.Sql("BEGIN_DATE", " AND DD.JOB_DATE >= TO_DATE(TRIM(@BEGIN_DATE),'yyyy-MM-dd') ", DbDataType.String);
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    sql.Sql("END_DATE", " AND DD.JOB_DATE <= TO_DATE(TRIM(@END_DATE),'yyyy-MM-dd') ", DbDataType.String);
                }
                sql.Sql(" ORDER BY SHOW_TIME ");
            }

            return sql.Query (dicData);
        }
        /// <summary>
        /// Lists the distinct combinations of brand display name, factory, car series, base series,
        /// small car type, configuration code and colour codes from the enabled car master tables.
        /// Each colour also gets a display string in "name/code" form, looked up in the colour
        /// tables for the same brand. Only configurations whose SUPPLY_STATUS is 'SP' or 'TP' are
        /// kept.
        /// </summary>
        private DataTable GetCompareMainInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // MM joins M through BASE_SERIES_CODE only, so a base series linked to several MM rows
            // yields one row per factory code. DISTINCT then removes exact duplicates.
            sql.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN,
                                MM.FACTORY_CODE,
                                    G.CAR_SERIES_CODE,
                                    G.BASE_SERIES_CODE,
                                    G.SMALL_CAR_TYPE_CODE,
                                    G.CAR_CONFIG_CODE,
                                    (SELECT T.CAR_COLOR_NAME || '/' || T.CAR_COLOR_CODE
                                        FROM T_MDM_CAR_COLOR T
                                        WHERE T.CAR_COLOR_CODE = D.CAR_COLOR
                                        AND T.CAR_BRAND_CODE = M.CAR_BRAND) AS CAR_COLOR_NAME,
                                    (SELECT O.CAR_INCOLOR_NAME || '/' || O.CAR_INCOLOR_CODE
                                        FROM T_MDM_CAR_INCOLOR O
                                        WHERE O.CAR_INCOLOR_CODE = D.INCOLOR
                                        AND O.CAR_BRAND_CODE = M.CAR_BRAND) AS INCOLOR_NAME,
                                     D.CAR_COLOR,
                                     D.INCOLOR
                        FROM T_VE_BU_CAR_MASTER_M    M,
                            T_VE_BU_CAR_MASTER_D    D,
                            V_VE_BASE_CARTYPECONFIG G,
                            T_VE_BU_CAR_MASTER_MM   MM,
                            T_MDM_CAR_BRAND         A
                        WHERE M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID
                        AND MM.BASE_SERIES_CODE = M.BASE_SERIES_CODE
                        AND M.CAR_BRAND = A.CAR_BRAND_CODE
                        AND M.EIGTEEN_CODE = G.CAR_CONFIG_CODE(+)
                        AND G.SUPPLY_STATUS IN ('SP', 'TP')
                        AND M.IS_ENABLE = '1'
                        AND MM.IS_ENABLE = '1'
                        AND D.IS_ENABLE = '1' ");
            // Same optional filters as the plan query, but the colour filters read the detail
            // table D and the factory filter reads MM, because those are the tables that hold
            // these columns here.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sql.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.String);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));

            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "D.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "D.INCOLOR", 600));

            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "MM.FACTORY_CODE", 600));
            }
            // Results are ordered by brand name, configuration code, exterior colour and interior
            // colour, which groups the colour variants under each configuration.
            sql.Sql(@" ORDER BY A.CAR_BRAND_CN, 
                                  G.CAR_CONFIG_CODE,
                                  D.CAR_COLOR,
                                  D.INCOLOR ");
            return sql.Query (dicData);
        }
        #endregion
	}
}
