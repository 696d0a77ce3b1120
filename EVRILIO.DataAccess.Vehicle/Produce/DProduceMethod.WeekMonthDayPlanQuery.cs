/*
 * Builds the tables behind a production plan query that shows day, week or month quantities,
 * either per car type or per factory and base series. Each Get method builds Oracle SQL in a
 * SqlQueryParser, adds a filter only for dictionary keys that are present and non-blank, and runs
 * it with the same dictionary. QueryWeekPlanQuerryNO3 is the entry point: it expands
 * BEGIN_DATE..END_DATE into a list of yyyy-MM strings, loads master and detail tables through
 * these and other class methods, and pivots detail quantities into one output row per master row.
 * SHOW_TYPE picks the pivot (1 days, 2 weeks, anything else months), and CAR_TYPE_STYLE 2 picks
 * the full car-type key, anything else the factory and base-series key. The yyyy-MM strings are
 * the join key between the month list and PLANDATE, JOBDATE and COUNTMONTH, so stored months must
 * use the same zero-padded form.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        #region 08年的查询
      
        /// <summary>
        /// 获取日计划查询的主信息
        /// </summary>
        public DataTable GetDateHosMainInfoByMonth1(IDictionary<string, string> dicData)
        {
            // Returns one row per distinct brand name, factory and base series that has an enabled
            // master record with at least one joined detail row; the month-mode factory view below
            // uses these rows as its row headers.
            SqlQueryParser objQp = new SqlQueryParser();
            // The brand join replaces the stored brand code with CAR_BRAND_CN aliased CAR_BRAND,
            // so a master whose code has no brand row drops out; joining D lets the date filter
            // test daily PLAN_DAYS, and DISTINCT folds the many detail rows back to one per key.
            objQp.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
                                M.FACTORY_CODE,
                                M.BASE_SERIES_CODE
                  FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                   AND M.IS_ENABLE = '1' ");
            // Each optional filter is added only when its key exists and its trimmed value is
            // non-empty; a missing or blank key leaves that column unrestricted.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                // The brand is matched on the master's code, not on the joined name, through the
                // named @CAR_BRAND parameter.
                objQp.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.String);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // For this and the following list filters, the trimmed raw value and the qualified
                // master column go to StringHelper.GetQueryConditionUseOr, and whatever condition
                // text it returns is appended as is.
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE"));

            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE"));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR"));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR"));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE"));
            }

            // The date range is applied only when both ends are given; with just one end there is
            // no date restriction at all.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
             && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Both bounds work on whole months: BEGIN_DATE parsed as YYYY-MM is the first day
                // of that month, and it is inclusive.
                objQp.Sql("BEGIN_DATE", " AND D.PLAN_DAYS >=  TO_DATE(@BEGIN_DATE,'YYYY-MM') ", DbDataType.String);
                // The upper bound is the first day of the month after END_DATE and is exclusive,
                // so all of END_DATE's month counts; an END_DATE month of 05 gives a bound on the
                // first of month 06, which keeps day 31 of month 05.
                objQp.Sql("END_DATE", " AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE(@END_DATE,'YYYY-MM'),1) ", DbDataType.String);
            }

            // dicData is passed whole; it holds the keys named by the parameterised fragments
            // above.
            DataTable objDtResult = objQp.Query(dicData);
            return objDtResult;
        }
        /// <summary>
        /// 周计划周数
        /// </summary>
        public DataTable GetJobWeekInfo(IDictionary<string, string> dicData)
        {
            // Lists the job weeks of each month, with one row per distinct combination of month,
            // week counters and job-week flag from enabled week masters.
            SqlQueryParser objQp = new SqlQueryParser();
            // JOBDATE joins year and month with a hyphen, and QueryWeekPlanQuerryNO3 selects on it
            // with yyyy-MM strings, so a month stored as 3 rather than 03 never matches.
            objQp.Sql(@"SELECT DISTINCT M.JOB_YEAR || '-' || M.JOB_MONTH AS JOBDATE,
                                        M.JOB_YEAR,
                                        M.JOB_MONTH,
                                        D.PASS_COUNT_WEEK,
                                        D.WEEK_NO,
                                        D.IS_JOB_WEEK
                          FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                         WHERE M.EMP_M_ID = D.EMP_M_ID
                           AND M.IS_ENABLE = '1' ");
            // As in the other queries, the range applies only when both BEGIN_DATE and END_DATE
            // are present and non-blank.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
            && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // The master's year and month are rebuilt into a date before the comparison, so
                // the filter works on whole months and needs no day column.
                objQp.Sql("BEGIN_DATE", " AND TO_DATE(M.JOB_YEAR || '-' || M.JOB_MONTH,'YYYY-MM') >=TO_DATE(@BEGIN_DATE,'YYYY-MM') ", DbDataType.String);
                // The exclusive bound one month past END_DATE keeps END_DATE's own month in the
                // result.
                objQp.Sql("END_DATE", " AND TO_DATE(M.JOB_YEAR || '-' || M.JOB_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE(@END_DATE,'YYYY-MM'),1)  ", DbDataType.String);
            }
            // TO_NUMBER makes the sort numeric, so week 10 follows week 9 instead of week 1; the
            // caller assigns W1..W5 by this order within each month, so changing it moves
            // quantities between week columns.
            objQp.Sql(" ORDER BY TO_NUMBER(M.JOB_YEAR),TO_NUMBER(D.PASS_COUNT_WEEK) ASC ");
            DataTable objDtResult = objQp.Query(dicData);
            return objDtResult;
        }


        /// <summary>
        /// 生产计划周月日查询
        /// </summary>
        public DataTable QueryWeekPlanQuerryNO3(IDictionary<string, string> dicData)
        {
            // These four keys are read with the indexer, so each must be present or a
            // KeyNotFoundException is thrown before any query runs.
            string strShowType = dicData["SHOW_TYPE"].ToString().Trim();
            string strCarTypeStyle = dicData["CAR_TYPE_STYLE"].ToString().Trim();
            DataTable tableResult = null;
            // Appending /01 turns a year-month value into the first day of that month;
            // Convert.ToDateTime uses the current culture, so the value must parse once the day is
            // appended.
            DateTime dtFirst = Convert.ToDateTime(dicData["BEGIN_DATE"].ToString().Trim() + "/01");
            DateTime dtLast = Convert.ToDateTime(dicData["END_DATE"].ToString().Trim() + "/01");
            //把日计划的每个月放到数据集里面去
            ArrayList countMonth = new ArrayList();
            // The list starts with the begin month, and the loop adds one month per pass up to and
            // including END_DATE's month: begin 03 and end 05 give 03, 04 and 05, while an end
            // before the begin leaves only the begin month.
            countMonth.Add(dtFirst.ToString("yyyy-MM"));
            while (dtFirst < dtLast)
            {
                dtFirst = dtFirst.AddMonths(1);
                // Entries use yyyy-MM, the same shape as the PLANDATE, JOBDATE and COUNTMONTH
                // values they are matched against, and in month mode they also become column
                // names.
                countMonth.Add(dtFirst.ToString("yyyy-MM"));
            }
            // CAR_TYPE_STYLE 2 keys each output row on the full car-type combination; any other
            // value goes to the factory and base-series branch.
            if (strCarTypeStyle == "2")//车型
            {
                // SHOW_TYPE 1 pivots daily quantities and 2 pivots weekly sums; any other value
                // produces the month pivot in the else branch.
                if (strShowType == "1" || strShowType == "2")//日周计划
                {
                    //日主记录
                    DataTable tableDateHosMain = GetDateHosMainInfo(dicData);
                    //日明细纪律
                    DataTable tableDateHosDetail = GetDateHosDetailInfo(dicData);
                    //周计划三列card
                    DataTable tableJobWeek = GetJobWeekInfo(dicData);
                    //构造结果集的表头
                    tableResult = new DataTable();
                    // Descriptive columns are copied verbatim from each master row; Columns.Add
                    // with only a name creates string columns.
                    tableResult.Columns.Add("CAR_BRAND");
                    tableResult.Columns.Add("FACTORY_CODE");
                    tableResult.Columns.Add("BASE_SERIES_CODE");
                    tableResult.Columns.Add("PRODUCE_CONFIG_CODE");
                    tableResult.Columns.Add("PRODUCE_TYPE");
                    tableResult.Columns.Add("XZM");
                    tableResult.Columns.Add("TYPE");
                    tableResult.Columns.Add("BASE");
                    tableResult.Columns.Add("SEP");
                    tableResult.Columns.Add("CAR_COLOR");
                    tableResult.Columns.Add("INCOLOR");
                    tableResult.Columns.Add("PRODUCT_LINE_DIFF");
                    tableResult.Columns.Add("PLAN_YEAR");
                    tableResult.Columns.Add("PLAN_MONTH");

                    // Day mode creates 35 day columns whatever the month length, and week mode
                    // creates five week columns.
                    if (strShowType == "1")
                    {
                        for (int dayTime = 1; dayTime <= 35; dayTime++)
                        {
                            tableResult.Columns.Add("DAY" + dayTime.ToString());
                        }
                    }
                    else
                    {
                        tableResult.Columns.Add("W1");
                        tableResult.Columns.Add("W2");
                        tableResult.Columns.Add("W3");
                        tableResult.Columns.Add("W4");
                        tableResult.Columns.Add("W5");
                    }
                    //将日计划拆分成周计划的方法是一个月四周，前两周都是四个完整的周，后两周是三周或者是三个半周（两周存在差异）
                    //但是整个车间的计划要从周一开始，周日结束。
                    for (int time = 0; time < countMonth.Count; time++)
                    {
                        //获取主记录中的日计的月份
                        DataRow[] rows = tableDateHosMain.Select("PLANDATE= '" + countMonth[time].ToString() + "'");
                        //找到这个月份的周计划的三列（月、周以及计划周）
                        DataRow[] rowJobWeeks = tableJobWeek.Select("JOBDATE='" + countMonth[time].ToString() + "'");
                        // A month with no master rows adds nothing to the output; the guard
                        // matters because CopyToDataTable throws on an empty sequence.
                        if (rows.Length > 0)
                        {
                            //获取某个月的数据
                            DataTable tableTemp = rows.CopyToDataTable<DataRow>();
                            //整理多行的记录
                            tableTemp = tableTemp.Sort(" BASE_SERIES_CODE,XZM,CAR_COLOR,INCOLOR,FACTORY_CODE,PRODUCT_LINE_DIFF ");
                            //筛选此月份里面的所有的不重复的小车型
                            for (int i = 0; i < tableTemp.Rows.Count; i++)
                            {
                                // Output rows follow the sort within each month and the month list
                                // order across months, so a key shows up in every month that has a
                                // master row for it, each time with its own PLAN_YEAR and
                                // PLAN_MONTH.
                                DataRow dr = tableResult.NewRow();
                                dr["CAR_BRAND"] = tableTemp.Rows[i]["CAR_BRAND"];
                                dr["FACTORY_CODE"] = tableTemp.Rows[i]["FACTORY_CODE"];
                                dr["BASE_SERIES_CODE"] = tableTemp.Rows[i]["BASE_SERIES_CODE"];
                                dr["PRODUCE_CONFIG_CODE"] = tableTemp.Rows[i]["PRODUCE_CONFIG_CODE"];
                                dr["PRODUCE_TYPE"] = tableTemp.Rows[i]["PRODUCE_TYPE"];
                                dr["XZM"] = tableTemp.Rows[i]["XZM"];
                                dr["TYPE"] = tableTemp.Rows[i]["TYPE"];
                                dr["BASE"] = tableTemp.Rows[i]["BASE"];
                                dr["SEP"] = tableTemp.Rows[i]["SEP"];
                                dr["CAR_COLOR"] = tableTemp.Rows[i]["CAR_COLOR"];
                                dr["INCOLOR"] = tableTemp.Rows[i]["INCOLOR"];
                                dr["PRODUCT_LINE_DIFF"] = tableTemp.Rows[i]["PRODUCT_LINE_DIFF"];
                                dr["PLAN_YEAR"] = tableTemp.Rows[i]["PLAN_YEAR"];
                                dr["PLAN_MONTH"] = tableTemp.Rows[i]["PLAN_MONTH"];
                                //获取这个月份、这个车型的所有日计划明细
                                DataTable tableTemp2 = GetDateHosDetailByDate(tableTemp.Rows[i]["FACTORY_CODE"].ToString(),
                                                                              tableTemp.Rows[i]["BASE_SERIES_CODE"].ToString(),
                                                                              tableTemp.Rows[i]["PRODUCE_CONFIG_CODE"].ToString(),
                                                                              tableTemp.Rows[i]["PRODUCE_TYPE"].ToString(),
                                                                              tableTemp.Rows[i]["EIGTEEN_CODE"].ToString(),
                                                                              tableTemp.Rows[i]["CAR_COLOR"].ToString(),
                                                                              tableTemp.Rows[i]["INCOLOR"].ToString(),
                                                                              tableTemp.Rows[i]["PRODUCT_LINE_DIFF"].ToString(),
                                                                              countMonth[time].ToString());
                                // Day values are placed by row position in tableTemp2, not by a
                                // date column, so DAYn is the nth detail row in the order
                                // GetDateHosDetailByDate returns them.
                                if (strShowType == "1")
                                {
                                    // The first 28 positions are read unconditionally, so the
                                    // detail table must hold at least 28 rows here.
                                    for (int jj = 0; jj < 28; jj++)
                                    {
                                        dr["DAY" + (jj + 1).ToString()] = tableTemp2.Rows[jj]["QTY"].ToString();
                                    }
                                    // More than 28 rows means all seven extra positions are read,
                                    // which needs at least 35 rows; 35 rows fill DAY1 to DAY35 one
                                    // to one.
                                    if (tableTemp2.Rows.Count > 28)
                                    {
                                        dr["DAY29"] = tableTemp2.Rows[28]["QTY"].ToString();
                                        dr["DAY30"] = tableTemp2.Rows[29]["QTY"].ToString();
                                        dr["DAY31"] = tableTemp2.Rows[30]["QTY"].ToString();
                                        dr["DAY32"] = tableTemp2.Rows[31]["QTY"].ToString();
                                        dr["DAY33"] = tableTemp2.Rows[32]["QTY"].ToString();
                                        dr["DAY34"] = tableTemp2.Rows[33]["QTY"].ToString();
                                        dr["DAY35"] = tableTemp2.Rows[34]["QTY"].ToString();
                                    }
                                    else
                                    {
                                        // With exactly 28 rows the trailing day columns get zero
                                        // rather than staying empty.
                                        dr["DAY29"] = 0;
                                        dr["DAY30"] = 0;
                                        dr["DAY31"] = 0;
                                        dr["DAY32"] = 0;
                                        dr["DAY33"] = 0;
                                        dr["DAY34"] = 0;
                                        dr["DAY35"] = 0;
                                    }
                                }
                                else
                                {
                                    //获取该月份周计划的周数，一般是3周有4周有5周的情况
                                    for (int m = 0; m < rowJobWeeks.Length; m++)
                                    {
                                        // Each job week of the month is summed on its own: a
                                        // detail row must match the week number (compared
                                        // unquoted, as a number), the job year and month, and
                                        // every car-type key of the current master row.
                                        DataRow[] rows3 = tableDateHosDetail.Select("JOB_WEEK =" + rowJobWeeks[m]["WEEK_NO"].ToString() +
                                                                                    " AND PLAN_YEAR='" + rowJobWeeks[m]["JOB_YEAR"].ToString() +
                                                                                    "' AND PLAN_MONTH='" + rowJobWeeks[m]["JOB_MONTH"] +
                                                                                    "' AND FACTORY_CODE='" + tableTemp.Rows[i]["FACTORY_CODE"] +
                                                                                    "' AND BASE_SERIES_CODE='" + tableTemp.Rows[i]["BASE_SERIES_CODE"] +
                                                                                    "' AND PRODUCE_CONFIG_CODE='" + tableTemp.Rows[i]["PRODUCE_CONFIG_CODE"] +
                                                                                    "' AND PRODUCE_TYPE='" + tableTemp.Rows[i]["PRODUCE_TYPE"] +
                                                                                    "' AND EIGTEEN_CODE='" + tableTemp.Rows[i]["EIGTEEN_CODE"] +
                                                                                    "' AND CAR_COLOR='" + tableTemp.Rows[i]["CAR_COLOR"] +
                                                                                    "' AND INCOLOR='" + tableTemp.Rows[i]["INCOLOR"] +
                                                                                    "' AND PRODUCT_LINE_DIFF='" + tableTemp.Rows[i]["PRODUCT_LINE_DIFF"] + "'");
                                        // Quantities add up across all matching detail rows, so
                                        // several rows for one week make one total and no match
                                        // gives 0; Convert.ToInt32 throws on a DBNull QTY.
                                        int cnt = 0;
                                        foreach (DataRow row in rows3)
                                        {
                                            cnt += Convert.ToInt32(row["QTY"]);
                                        }
                                        // The week column is chosen by position in rowJobWeeks, so
                                        // the first listed week goes to W1; rowJobWeeks must hold
                                        // at most five rows, because only W1 to W5 exist.
                                        dr["W" + (m + 1).ToString()] = cnt;
                                    }
                                    //如果周数只有四周的时候
                                    if (rowJobWeeks.Length == 4)
                                    {
                                        // With four weeks W5 is set to zero; with fewer than four,
                                        // the unused week columns keep the new row's default
                                        // DBNull.
                                        dr["W5"] = 0;
                                    }
                                }
                                tableResult.Rows.Add(dr);
                            }
                        }
                    }

                }
                else
                {

                    // Month mode uses the month-level helpers; their detail rows must carry
                    // COUNTMONTH and QTY for the lookup below.
                    DataTable tableHosMain = GetDateHosMainInfoByMonth(dicData);
                    DataTable tableHosDetail = GetDateHosDetailInfoByMonth(dicData);
                    //构造结果集的表头
                    tableResult = new DataTable();
                    tableResult.Columns.Add("CAR_BRAND");
                    tableResult.Columns.Add("FACTORY_CODE");
                    tableResult.Columns.Add("BASE_SERIES_CODE");
                    tableResult.Columns.Add("PRODUCE_CONFIG_CODE");
                    tableResult.Columns.Add("PRODUCE_TYPE");
                    tableResult.Columns.Add("XZM");
                    tableResult.Columns.Add("TYPE");
                    tableResult.Columns.Add("BASE");
                    tableResult.Columns.Add("SEP");
                    tableResult.Columns.Add("CAR_COLOR");
                    tableResult.Columns.Add("INCOLOR");
                    tableResult.Columns.Add("PRODUCT_LINE_DIFF");

                    // One column is added per month in the range, named by its yyyy-MM string, so
                    // the column count grows with the span from BEGIN_DATE to END_DATE.
                    for (int j = 0; j < countMonth.Count; j++)
                    {
                        tableResult.Columns.Add(countMonth[j].ToString());
                    }
                    // Sort returns a reordered table that replaces tableHosMain, and the output
                    // rows follow that order.
                    tableHosMain = tableHosMain.Sort(" BASE_SERIES_CODE,XZM,CAR_COLOR,INCOLOR,FACTORY_CODE,PRODUCT_LINE_DIFF ");
                    for (int i = 0; i < tableHosMain.Rows.Count; i++)
                    {
                        DataRow dr = tableResult.NewRow();
                        dr["CAR_BRAND"] = tableHosMain.Rows[i]["CAR_BRAND"];
                        dr["FACTORY_CODE"] = tableHosMain.Rows[i]["FACTORY_CODE"];
                        dr["BASE_SERIES_CODE"] = tableHosMain.Rows[i]["BASE_SERIES_CODE"];
                        dr["PRODUCE_CONFIG_CODE"] = tableHosMain.Rows[i]["PRODUCE_CONFIG_CODE"];
                        dr["PRODUCE_TYPE"] = tableHosMain.Rows[i]["PRODUCE_TYPE"];
                        dr["XZM"] = tableHosMain.Rows[i]["XZM"];
                        dr["TYPE"] = tableHosMain.Rows[i]["TYPE"];
                        dr["BASE"] = tableHosMain.Rows[i]["BASE"];
                        dr["SEP"] = tableHosMain.Rows[i]["SEP"];
                        dr["CAR_COLOR"] = tableHosMain.Rows[i]["CAR_COLOR"];
                        dr["INCOLOR"] = tableHosMain.Rows[i]["INCOLOR"];
                        dr["PRODUCT_LINE_DIFF"] = tableHosMain.Rows[i]["PRODUCT_LINE_DIFF"];
                        // Each month cell is looked up separately in the detail table.
                        for (int j = 0; j < countMonth.Count; j++)
                        {
                            // The filter is filled from the output row just populated, so the
                            // copied values drive the lookup.
                            string strFilter = @"  FACTORY_CODE = '{0}' AND BASE_SERIES_CODE = '{1}' 
                              AND PRODUCE_CONFIG_CODE = '{2}' AND PRODUCE_TYPE = '{3}' AND EIGTEEN_CODE = '{4}' AND CAR_COLOR = '{5}' 
                              AND INCOLOR = '{6}' AND PRODUCT_LINE_DIFF = '{7}' AND COUNTMONTH = '{8}' ";
                            // EIGTEEN_CODE is rebuilt by joining TYPE, BASE and SEP, and it
                            // matches only if the three pieces recreate the detail code; if they
                            // were cut as characters 1–7, 8–10 and the last eight, an 18-character
                            // code rejoins exactly.
                            string sqlFilter = string.Format(strFilter, dr["FACTORY_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(),
                                                           dr["PRODUCE_CONFIG_CODE"].ToString(), dr["PRODUCE_TYPE"].ToString(),
                                                            dr["TYPE"].ToString() + dr["BASE"].ToString() + dr["SEP"].ToString(),
                                                           dr["CAR_COLOR"].ToString(), dr["INCOLOR"].ToString(),
                                                           dr["PRODUCT_LINE_DIFF"].ToString(), countMonth[j].ToString());
                            DataRow[] result = tableHosDetail.Select(sqlFilter);
                            // Only the first matching detail row is read, so one row per key and
                            // month is expected; a key with no row for that month gets "0".
                            if (result.Length > 0)
                            {
                                dr[countMonth[j].ToString()] = result[0]["QTY"].ToString();
                            }
                            else
                            {
                                dr[countMonth[j].ToString()] = "0";
                            }
                        }
                        tableResult.Rows.Add(dr);
                    }
                }
            }
            else
            {
                //工厂和基本车型
                if (strShowType == "1" || strShowType == "2")//日周计划跟车型的是一个查询
                {
                   //日主记录
                    DataTable tableDateHosMain = GetDateHosMainInfo1(dicData);
                    //日明细纪律
                    DataTable tableDateHosDetail = GetDateHosDetailInfo1(dicData);
                    //周计划三列card
                    DataTable tableJobWeek = GetJobWeekInfo(dicData);
                    //构造结果集的表头
                    tableResult = new DataTable();
                    // Here only brand, factory, base series and plan year and month identify a
                    // row; the rest of the layout matches the car-type branch.
                    tableResult.Columns.Add("CAR_BRAND");
                    tableResult.Columns.Add("FACTORY_CODE");
                    tableResult.Columns.Add("BASE_SERIES_CODE");
                    tableResult.Columns.Add("PLAN_YEAR");
                    tableResult.Columns.Add("PLAN_MONTH");

                    if (strShowType == "1")
                    {
                        for (int dayTime = 1; dayTime <= 35; dayTime++)
                        {
                            tableResult.Columns.Add("DAY" + dayTime.ToString());
                        }
                    }
                    else
                    {
                        tableResult.Columns.Add("W1");
                        tableResult.Columns.Add("W2");
                        tableResult.Columns.Add("W3");
                        tableResult.Columns.Add("W4");
                        tableResult.Columns.Add("W5");
                    }
                    //将日计划拆分成周计划的方法是一个月四周，前两周都是四个完整的周，后两周是三周或者是三个半周（两周存在差异）
                    //但是整个车间的计划要从周一开始，周日结束。
                    for (int time = 0; time < countMonth.Count; time++)
                    {
                        //获取主记录中的日计的月份
                        DataRow[] rows = tableDateHosMain.Select("PLANDATE= '" + countMonth[time].ToString() + "'");
                        //找到这个月份的周计划的三列（月、周以及计划周）
                        DataRow[] rowJobWeeks = tableJobWeek.Select("JOBDATE='" + countMonth[time].ToString() + "'");
                        // Same empty-month guard as the car-type branch, since CopyToDataTable
                        // cannot build a table from no rows.
                        if (rows.Length > 0)
                        {
                            //获取某个月的数据
                            DataTable tableTemp = rows.CopyToDataTable<DataRow>();
                            //整理多行的记录
                            tableTemp = tableTemp.Sort(" FACTORY_CODE,BASE_SERIES_CODE ");
                            //筛选此月份里面的所有的不重复的小车型
                            for (int i = 0; i < tableTemp.Rows.Count; i++)
                            {
                                // Rows are sorted by factory then base series, and one output row
                                // is added per master row of this month.
                                DataRow dr = tableResult.NewRow();
                                dr["CAR_BRAND"] = tableTemp.Rows[i]["CAR_BRAND"];
                                dr["FACTORY_CODE"] = tableTemp.Rows[i]["FACTORY_CODE"];
                                dr["BASE_SERIES_CODE"] = tableTemp.Rows[i]["BASE_SERIES_CODE"];
                                dr["PLAN_YEAR"] = tableTemp.Rows[i]["PLAN_YEAR"];
                                dr["PLAN_MONTH"] = tableTemp.Rows[i]["PLAN_MONTH"];
                                //获取这个月份、这个车型的所有日计划明细
                                DataTable tableTemp2 = GetDateHosDetailByDate(tableTemp.Rows[i]["FACTORY_CODE"].ToString(),
                                                                              tableTemp.Rows[i]["BASE_SERIES_CODE"].ToString(),
                                                                              countMonth[time].ToString());
                                // The three-argument GetDateHosDetailByDate returns the day rows
                                // for a factory, base series and month; they are read by position
                                // with the same 28- and 35-row requirements as in the car-type
                                // branch.
                                if (strShowType == "1")
                                {
                                    for (int jj = 0; jj < 28; jj++)
                                    {
                                        dr["DAY" + (jj + 1).ToString()] = tableTemp2.Rows[jj]["QTY"].ToString();
                                    }
                                    if (tableTemp2.Rows.Count > 28)
                                    {
                                        dr["DAY29"] = tableTemp2.Rows[28]["QTY"].ToString();
                                        dr["DAY30"] = tableTemp2.Rows[29]["QTY"].ToString();
                                        dr["DAY31"] = tableTemp2.Rows[30]["QTY"].ToString();
                                        dr["DAY32"] = tableTemp2.Rows[31]["QTY"].ToString();
                                        dr["DAY33"] = tableTemp2.Rows[32]["QTY"].ToString();
                                        dr["DAY34"] = tableTemp2.Rows[33]["QTY"].ToString();
                                        dr["DAY35"] = tableTemp2.Rows[34]["QTY"].ToString();
                                    }
                                    else
                                    {
                                        dr["DAY29"] = 0;
                                        dr["DAY30"] = 0;
                                        dr["DAY31"] = 0;
                                        dr["DAY32"] = 0;
                                        dr["DAY33"] = 0;
                                        dr["DAY34"] = 0;
                                        dr["DAY35"] = 0;
                                    }
                                }
                                else
                                {
                                    //获取该月份周计划的周数，一般是3周有4周有5周的情况
                                    for (int m = 0; m < rowJobWeeks.Length; m++)
                                    {
                                        // Week sums here match only week, year, month, factory and
                                        // base series, so every configuration, colour and line
                                        // variant of a series adds into one total.
                                        DataRow[] rows3 = tableDateHosDetail.Select("JOB_WEEK =" + rowJobWeeks[m]["WEEK_NO"].ToString() +
                                                                                    " AND PLAN_YEAR='" + rowJobWeeks[m]["JOB_YEAR"].ToString() +
                                                                                    "' AND PLAN_MONTH='" + rowJobWeeks[m]["JOB_MONTH"] +
                                                                                    "' AND FACTORY_CODE='" + tableTemp.Rows[i]["FACTORY_CODE"] +
                                                                                    "' AND BASE_SERIES_CODE='" + tableTemp.Rows[i]["BASE_SERIES_CODE"] + "' ");
                                        int cnt = 0;
                                        foreach (DataRow row in rows3)
                                        {
                                            cnt += Convert.ToInt32(row["QTY"]);
                                        }
                                        dr["W" + (m + 1).ToString()] = cnt;
                                    }
                                    //如果周数只有四周的时候
                                    if (rowJobWeeks.Length == 4)
                                    {
                                        // Same rule as in the car-type branch: four weeks zero W5,
                                        // and fewer leave the extra week columns empty.
                                        dr["W5"] = 0;
                                    }
                                }
                                tableResult.Rows.Add(dr);
                            }

                        }
                    }
                }
                else //月计划
                {
                    // GetDateHosMainInfoByMonth1 yields distinct brand, factory and base series
                    // rows, so a series planned in several months gets a single output row with
                    // one column per month.
                    DataTable tableHosMain = GetDateHosMainInfoByMonth1(dicData);
                    // The detail table must supply FACTORY_CODE, BASE_SERIES_CODE, COUNTMONTH and
                    // QTY for the filter below.
                    DataTable tableHosDetail = GetDateHosDetailInfoByMonth1(dicData);
                    //构造结果集的表头
                    tableResult = new DataTable();
                    tableResult.Columns.Add("CAR_BRAND");
                    tableResult.Columns.Add("FACTORY_CODE");
                    tableResult.Columns.Add("BASE_SERIES_CODE");
                    for (int j = 0; j < countMonth.Count; j++)
                    {
                        tableResult.Columns.Add(countMonth[j].ToString());
                    }
                    tableHosMain = tableHosMain.Sort(" FACTORY_CODE,BASE_SERIES_CODE ");
                    for (int i = 0; i < tableHosMain.Rows.Count; i++)
                    {
                        DataRow dr = tableResult.NewRow();
                        dr["CAR_BRAND"] = tableHosMain.Rows[i]["CAR_BRAND"];
                        dr["FACTORY_CODE"] = tableHosMain.Rows[i]["FACTORY_CODE"];
                        dr["BASE_SERIES_CODE"] = tableHosMain.Rows[i]["BASE_SERIES_CODE"];                    
                        for (int j = 0; j < countMonth.Count; j++)
                        {
                            // A factory, base series and month triple selects the detail row; a
                            // triple with no row becomes "0".
                            string strFilter = @"  FACTORY_CODE = '{0}' AND BASE_SERIES_CODE = '{1}' AND COUNTMONTH = '{2}' ";
                            string sqlFilter = string.Format(strFilter, dr["FACTORY_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(),countMonth[j].ToString());
                            DataRow[] result = tableHosDetail.Select(sqlFilter);
                            if (result.Length > 0)
                            {
                                dr[countMonth[j].ToString()] = result[0]["QTY"].ToString();
                            }
                            else
                            {
                                dr[countMonth[j].ToString()] = "0";
                            }
                        }
                        tableResult.Rows.Add(dr);
                    }
                }
            }
            // Every path assigns tableResult, and an unknown SHOW_TYPE falls through to month
            // mode, so this returns a table rather than null unless an exception is thrown.
            return tableResult;
        }

        #endregion
        #region 11年的查询

        /// <summary>
        /// 获取品牌
        /// </summary>
        private DataTable GetCarBrandInfo()
        {
            // Loads enabled brand codes with their CAR_BRAND_CN names; an empty dictionary is
            // passed because the SQL has no parameters.
            SqlQueryParser objQp = new SqlQueryParser();
            IDictionary<string, string> objHash = new Dictionary<string, string>();
            objQp.Sql("SELECT T.CAR_BRAND_CODE,T.CAR_BRAND_CN FROM T_MDM_CAR_BRAND T WHERE T.IS_ENABLE = '1'");           
            DataTable objDtResult = objQp.Query(objHash);
            return objDtResult;
        }
        /// <summary>
        /// 获取工厂
        /// </summary>
        private DataTable GetFactoryInfo()
        {
            SqlQueryParser objQp = new SqlQueryParser();
            IDictionary<string, string> objHash = new Dictionary<string, string>();

            // Factories come from the shared lookup table, limited to one lookup type code and to
            // rows with ATTRIBUTE1 set; ATTRIBUTE1 is exposed as FACTORY_CODE and the lookup value
            // name as FACTORY_NAME.
            objQp.Sql("SELECT T.ATTRIBUTE1 AS FACTORY_CODE,T.LOOKUP_VALUE_NAME AS FACTORY_NAME FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0120' AND T.ATTRIBUTE1 IS NOT NULL");
            DataTable objDtResult = objQp.Query(objHash);
            return objDtResult;
        }
        /// <summary>
        /// 获取小车型
        /// </summary>
        private DataTable GetCarTypeInfo()
        {
            SqlQueryParser objQp = new SqlQueryParser();
            IDictionary<string, string> objHash = new Dictionary<string, string>();

            // Both master and detail must be enabled; without DISTINCT, a master with several
            // enabled details appears once per detail row.
            objQp.Sql(@"SELECT M.BASE_SERIES_CODE, 
                                M.EIGTEEN_CODE, 
                                D.CAR_COLOR, 
                                D.INCOLOR
                            FROM T_VE_BU_CAR_MASTER_M M, 
                                T_VE_BU_CAR_MASTER_D D
                            WHERE M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID");
            DataTable objDtResult = objQp.Query(objHash);
            return objDtResult;
        }
        /// <summary>
        /// 获取配置
        /// </summary>
        private DataTable GetProduceConfig()
        {
            SqlQueryParser objQp = new SqlQueryParser();
            IDictionary<string, string> objHash = new Dictionary<string, string>();
            // DISTINCT folds the many detail rows per master so each base series and produce
            // config pair appears once; D is joined only to require an enabled detail.
            objQp.Sql(@"SELECT DISTINCT M.BASE_SERIES_CODE,
                                M.PRODUCE_CONFIG_CODE  
                            FROM T_VE_BU_CAR_MASTER_MM M, 
                                T_VE_BU_CAR_MASTER_DD D  
                            WHERE M.CAR_MASTER_MM_ID = D.CAR_MASTER_MM_ID  
                                AND M.IS_ENABLE = '1'  
                                AND D.IS_ENABLE = '1'");
            DataTable objDtResult = objQp.Query(objHash);
            return objDtResult;
        }
        /// <summary>
        /// 获取日计划查询的主信息
        /// </summary>
        public DataTable GetProDateHosMainInfo(IDictionary<string, string> dicData)
        {
            // Reads plan masters from T_VE_BU_SCWEEKHOS_M with brand names, split code pieces and
            // a PLANDATE key, filtered the same way as the other master queries.
            SqlQueryParser objQp = new SqlQueryParser();
            // SUBSTR takes characters 1–7 as TYPE, 8–10 as BASE and, with the negative start, the
            // last eight as SEP, which cover an 18-character code exactly; the XZM subquery must
            // find at most one enabled car master per code or Oracle raises an error, and none
            // gives NULL.
            objQp.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
                                M.FACTORY_CODE,
                                M.BASE_SERIES_CODE,
                                M.PRODUCE_CONFIG_CODE,
                                M.PRODUCE_TYPE,
                                SUBSTR(M.EIGTEEN_CODE, 1, 7) AS TYPE,
                                SUBSTR(M.EIGTEEN_CODE, 8, 3) AS BASE,
                                SUBSTR(M.EIGTEEN_CODE, -8) AS SEP,
                                (SELECT CM.CHOICE_CODE
                                   FROM T_VE_BU_CAR_MASTER_M CM
                                  WHERE CM.EIGTEEN_CODE = M.EIGTEEN_CODE
                                    AND CM.IS_ENABLE = '1') AS XZM,
                                M.EIGTEEN_CODE,
                                M.CAR_COLOR,
                                M.INCOLOR,
                                M.PRODUCT_LINE_DIFF,
                                M.PLAN_YEAR,
                                M.PLAN_MONTH,
                                M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE
                  FROM T_VE_BU_SCWEEKHOS_M M, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.IS_ENABLE = '1' ");
            // Same optional filters as GetDateHosMainInfoByMonth1, applied to this master table's
            // own columns.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                objQp.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.String);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE"));

            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE"));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR"));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR"));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                objQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE"));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
             && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // The range is tested on the master's plan year and month rebuilt into a date,
                // since this query joins no detail table with a day column.
                objQp.Sql("BEGIN_DATE", " AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE(@BEGIN_DATE,'YYYY-MM') ", DbDataType.String);
                objQp.Sql("END_DATE", " AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE(@END_DATE,'YYYY-MM'),1) ", DbDataType.String);
            }
            // PLANDATE is sorted as text, and year-month strings sort in calendar order only when
            // months are zero-padded.
            objQp.Sql(" ORDER BY PLANDATE ASC ");

            // The same dictionary that switched the filters on is passed to Query.
            DataTable objDtResult = objQp.Query(dicData);
            return objDtResult;
        }
        #endregion
    }
}
