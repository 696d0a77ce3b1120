/*
 * Builds a month-by-week production quantity grid for vehicle models over a range of months,
 * together with the calendar and plan queries it relies on. GetProDateHosInfo loads three tables
 * first: the per-month model rows, the daily plan detail rows, and the working-week calendar. It
 * then walks each month in the requested range and each model planned in that month, summing QTY
 * from the detail rows into columns W1 to W5, one per calendar week row of that month. The other
 * methods each build and run one query through SqlQueryParser: the calendar weeks reached from
 * today's object weeks, the calendar days of one month, and one model's daily quantities laid over
 * one month's calendar.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// HOS
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetProDateHosInfo(IDictionary<string, string> dicData)
        {
            // Model rows for the whole range; each row must carry PLANDATE, the key columns copied
            // below, EIGTEEN_CODE, PLAN_YEAR and PLAN_MONTH, and each row becomes exactly one
            // output row for its month.
            DataTable dtHosDetail = GetProDateHosMainInfo(dicData);

            // Daily plan rows with QTY and JOB_WEEK for every model in the filtered range, loaded
            // once and then narrowed in memory with DataTable.Select for each model and week.
            DataTable dtPlanInfo = GetProDateHosDetailInfo(dicData);

            // Calendar rows read below by JOBDATE, PASS_COUNT_WEEK, JOB_YEAR and JOB_MONTH; the
            // order of the rows for a month decides which W column each week fills.
            DataTable dtJobWeekInfo = GetJobWeekInfo(dicData);

            // Columns are added by name only, so each one is typed as string and the weekly
            // integer sums are stored as their text form.
            DataTable dtResult = new DataTable();

            dtResult.Columns.Add("CAR_BRAND");
            dtResult.Columns.Add("FACTORY_CODE");
            dtResult.Columns.Add("BASE_SERIES_CODE");
            dtResult.Columns.Add("PRODUCE_CONFIG_CODE");
            dtResult.Columns.Add("PRODUCE_TYPE");
            dtResult.Columns.Add("XZM");
            dtResult.Columns.Add("TYPE");
            dtResult.Columns.Add("BASE");
            dtResult.Columns.Add("SEP");
            dtResult.Columns.Add("CAR_COLOR");
            dtResult.Columns.Add("INCOLOR");
            dtResult.Columns.Add("PRODUCT_LINE_DIFF");
            dtResult.Columns.Add("PLAN_YEAR");
            dtResult.Columns.Add("PLAN_MONTH");
            // Only five week columns exist, so a month with more than five calendar week rows
            // makes the W6 assignment below throw ArgumentException.
            dtResult.Columns.Add("W1");
            dtResult.Columns.Add("W2");
            dtResult.Columns.Add("W3");
            dtResult.Columns.Add("W4");
            dtResult.Columns.Add("W5");

            // The input is a year and month joined by a slash; appending "/01" turns it into the
            // first day of that month, parsed with the current culture. A missing key throws
            // KeyNotFoundException, and unparseable text throws FormatException.
            DateTime beginDate = Convert.ToDateTime(dicData["BEGIN_DATE"].ToString().Trim() + "/01");
            DateTime endDate = Convert.ToDateTime(dicData["END_DATE"].ToString().Trim() + "/01");

            // Holds every month from begin to end inclusive as "yyyy-MM" text, the same form
            // PLANDATE and JOBDATE are matched against.
            ArrayList arrDate = new ArrayList();

            arrDate.Add(beginDate.ToString("yyyy-MM"));
            // The begin month is always added; if the end month is equal to or earlier than the
            // begin month the loop never runs and only that one month is produced. With begin
            // three months before end, the loop runs three times and the list has four entries.
            while (beginDate < endDate)
            {
                beginDate = beginDate.AddMonths(1);
                arrDate.Add(beginDate.ToString("yyyy-MM"));
            }

            // Months are processed in ascending order, so result rows are grouped by month in
            // range order.
            for (int i = 0; i < arrDate.Count; i++)
            {
                //先取每個月有幾款
                DataRow[] drsHosDetail = dtHosDetail.Select("PLANDATE= '" + arrDate[i].ToString() + "'");

                //週別日期
                DataRow[] drsJobWeekInfo = dtJobWeekInfo.Select("JOBDATE='" + arrDate[i].ToString() + "'");

                // When no model row matches a month, that month adds nothing to the result.
                for (int j = 0; j < drsHosDetail.Length; j++)
                {
                    // The new row is filled completely before being added, so a failure inside
                    // this iteration leaves no partial row in dtResult.
                    DataRow dRow = dtResult.NewRow();

                    // EIGTEEN_CODE is not copied into the output, but it is still part of the
                    // match key used below.
                    dRow["CAR_BRAND"] = drsHosDetail[j]["CAR_BRAND"];
                    dRow["FACTORY_CODE"] = drsHosDetail[j]["FACTORY_CODE"];
                    dRow["BASE_SERIES_CODE"] = drsHosDetail[j]["BASE_SERIES_CODE"];
                    dRow["PRODUCE_CONFIG_CODE"] = drsHosDetail[j]["PRODUCE_CONFIG_CODE"];
                    dRow["PRODUCE_TYPE"] = drsHosDetail[j]["PRODUCE_TYPE"];
                    dRow["XZM"] = drsHosDetail[j]["XZM"];
                    dRow["TYPE"] = drsHosDetail[j]["TYPE"];
                    dRow["BASE"] = drsHosDetail[j]["BASE"];
                    dRow["SEP"] = drsHosDetail[j]["SEP"];
                    dRow["CAR_COLOR"] = drsHosDetail[j]["CAR_COLOR"];
                    dRow["INCOLOR"] = drsHosDetail[j]["INCOLOR"];
                    dRow["PRODUCT_LINE_DIFF"] = drsHosDetail[j]["PRODUCT_LINE_DIFF"];
                    dRow["PLAN_YEAR"] = drsHosDetail[j]["PLAN_YEAR"];
                    dRow["PLAN_MONTH"] = drsHosDetail[j]["PLAN_MONTH"];

                    //每一個月行事曆
                    DataTable dtDetailInfo = GetProDateHosDetailByDate(drsHosDetail[j]["FACTORY_CODE"].ToString(),
                                            drsHosDetail[j]["BASE_SERIES_CODE"].ToString(), drsHosDetail[j]["PRODUCE_CONFIG_CODE"].ToString(),
                                            drsHosDetail[j]["PRODUCE_TYPE"].ToString(), drsHosDetail[j]["EIGTEEN_CODE"].ToString(),
                                            drsHosDetail[j]["CAR_COLOR"].ToString(), drsHosDetail[j]["INCOLOR"].ToString(),
                                            drsHosDetail[j]["PRODUCT_LINE_DIFF"].ToString(), arrDate[i].ToString());

                    //週別日期
                    for (int drs = 0; drs < drsJobWeekInfo.Length; drs++)
                    {
                        // Selects the detail rows of this model in this calendar week: JOB_WEEK is
                        // compared without quotes as a number, while year, month and all eight
                        // model fields are compared as text, so rows of other models, weeks or
                        // months are left out.
                        DataRow[] dtMonth = dtPlanInfo.Select("JOB_WEEK =" + drsJobWeekInfo[drs]["PASS_COUNT_WEEK"].ToString()
                            + " AND PLAN_YEAR='" + drsJobWeekInfo[drs]["JOB_YEAR"].ToString() + "' AND PLAN_MONTH='" + drsJobWeekInfo[drs]["JOB_MONTH"]
                            + "' AND FACTORY_CODE='" + drsHosDetail[j]["FACTORY_CODE"] + "' AND BASE_SERIES_CODE='" + drsHosDetail[j]["BASE_SERIES_CODE"]
                            + "' AND PRODUCE_CONFIG_CODE='" + drsHosDetail[j]["PRODUCE_CONFIG_CODE"] + "' AND PRODUCE_TYPE='"
                            + drsHosDetail[j]["PRODUCE_TYPE"] + "' AND EIGTEEN_CODE='" + drsHosDetail[j]["EIGTEEN_CODE"] + "' AND CAR_COLOR='"
                            + drsHosDetail[j]["CAR_COLOR"] + "' AND INCOLOR='" + drsHosDetail[j]["INCOLOR"] + "' AND PRODUCT_LINE_DIFF='"
                            + drsHosDetail[j]["PRODUCT_LINE_DIFF"] + "'");

                        // An empty match gives 0 for the week; QTY is never null here because the
                        // detail query wraps it in NVL.
                        int iSum = 0;
                        foreach (DataRow mRow in dtMonth)
                        {
                            // Example: two matching detail rows with QTY 12 and 8 give iSum 20.
                            iSum = iSum + Convert.ToInt32(mRow["QTY"]);
                        }
                        // The position of the calendar row sets the column: the first week row of
                        // the month fills W1, the third fills W3.
                        dRow["W" + (drs + 1).ToString()] = iSum;
                    }

                    //當月只有4周時，5周改為0
                    if(drsJobWeekInfo.Length == 4)
                    {
                        // A four-week month gets an explicit 0 in W5 instead of leaving it DBNull;
                        // a month with fewer than four week rows still leaves the unused W columns
                        // DBNull.
                        dRow["W5"] = 0;
                    }

                    // Rows are added in month order, then in the order the model rows were
                    // returned for that month.
                    dtResult.Rows.Add(dRow);
                }
            }
            // Returns an empty table with all nineteen columns when no month has model rows.
            return dtResult;
        }

        /// <summary>
        /// 獲取本期覆蓋計劃最後一周
        /// </summary>
        /// <returns></returns>
        public DataTable GetObjWeekInfo()
        {
            // Takes no input; the query depends only on the current database date, and the empty
            // dictionary means no bound parameters.
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> dicDatas = new Dictionary<string, string>();
            // D is today's calendar row (JOB_DATE = TRUNC(SYSDATE)); W maps today's
            // PASS_COUNT_WEEK to its OBJECT_WEEK values; DD picks calendar days after today and
            // less than 70 days (10 * 7) later whose week equals an object week. The result has
            // one row per month of those days, with the earliest pass-count week and week number,
            // and E_WEEKNO as the highest week number of that whole month from the correlated
            // subquery. No enabled calendar row for today gives an empty table.
            sqlParser.Sql("SELECT MM.JOB_YEAR,  \r\n" +
                        "                                MM.JOB_MONTH,  \r\n" +
                        "                                MIN(DD.PASS_COUNT_WEEK) AS S_PLANWEEK,  \r\n" +
                        "                                MIN(DD.WEEK_NO) AS S_WEEKNO,  \r\n" +
                        "                                (SELECT MAX(DDD.WEEK_NO)  \r\n" +
                        "                                   FROM T_VE_BU_EMP_M MMM, T_VE_BU_EMP_D DDD  \r\n" +
                        "                                  WHERE MMM.EMP_M_ID = DDD.EMP_M_ID  \r\n" +
                        "                                    AND MMM.IS_ENABLE = '1'  \r\n" +
                        "                                    AND DDD.IS_ENABLE = '1'  \r\n" +
                        "                                    AND MM.JOB_YEAR = MMM.JOB_YEAR  \r\n" +
                        "                                    AND MM.JOB_MONTH = MMM.JOB_MONTH) AS E_WEEKNO  \r\n" +
                        "                           FROM T_VE_BU_EMP_M M,  \r\n" +
                        "                                T_VE_BU_EMP_D D,  \r\n" +
                        "                                T_VE_BU_EMP_W W,  \r\n" +
                        "                                T_VE_BU_EMP_M MM,  \r\n" +
                        "                                T_VE_BU_EMP_D DD  \r\n" +
                        "                          WHERE M.EMP_M_ID = D.EMP_M_ID  \r\n" +
                        "                            AND M.IS_ENABLE = '1'  \r\n" +
                        "                            AND D.IS_ENABLE = '1'  \r\n" +
                        "                            AND W.IS_ENABLE = '1'  \r\n" +
                        "                            AND MM.IS_ENABLE = '1'  \r\n" +
                        "                            AND DD.IS_ENABLE = '1'  \r\n" +
                        "                            AND MM.EMP_M_ID = DD.EMP_M_ID  \r\n" +
                        "                            AND DD.JOB_DATE > D.JOB_DATE\r\n" +
                        "                            AND DD.JOB_DATE < D.JOB_DATE + 10 * 7\r\n" +
                        "                            AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK  \r\n" +
                        "                            AND D.JOB_DATE = TRUNC(SYSDATE)  \r\n" +
                        "                            AND W.PASS_COUNT_WEEK = D.PASS_COUNT_WEEK  \r\n" +
                        "                            AND W.EMP_M_ID = M.EMP_M_ID  \r\n" +
                        "                          GROUP BY MM.JOB_YEAR, MM.JOB_MONTH");
            // Runs the query with no parameters and returns the grouped months.
            return sqlParser.Query(dicDatas);
        }

        /// <summary>
        /// 根據年月取日期
        /// </summary>
        /// <param name="planYear"></param>
        /// <param name="planMonth"></param>
        /// <returns></returns>
        private DataTable GetDateByPlanYearMonth(string planYear, string planMonth)
        {
            // Year and month are placed into the SQL text with string.Format; single quotes are
            // doubled so they stay inside the literals, and a null argument becomes an empty
            // string.
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> dicDatas = new Dictionary<string, string>();

            // JOBDATE is zero-padded YYYY-MM-DD text, so ordering by it as text matches
            // chronological order.
            string sSql = string.Format(@"SELECT TO_CHAR(D.JOB_DATE, 'YYYY-MM-DD') AS JOBDATE,
                                                   D.PASS_COUNT_WEEK,
                                                   D.WEEK_NO
                                                       FROM T_VE_BU_EMP_M M,  
                                                            T_VE_BU_EMP_D D  
                                                      WHERE M.EMP_M_ID = D.EMP_M_ID  
                                                        AND M.IS_ENABLE = '1'  
                                                        AND D.IS_ENABLE = '1'  
                                                        AND M.JOB_YEAR = '{0}'  
                                                        AND M.JOB_MONTH = '{1}'  
                                                        ORDER BY JOBDATE", (planYear ?? "").Replace("'", "''"), (planMonth ?? "").Replace("'", "''"));
            // The whole statement is built before this call, so the parser receives no conditions
            // or parameters for it.
            sqlParser.Sql(sSql);
            return sqlParser.Query(dicDatas);
        }

        /// <summary>
        /// Returns the plan detail rows consumed by GetProDateHosInfo, filtered by whichever keys
        /// in dicData are present and non-blank; a missing or whitespace-only key adds no
        /// condition.
        /// </summary>
        public DataTable GetProDateHosDetailInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Joins plan masters to their details; QTY is PLANY_QTY with nulls replaced by 0, and
            // PLANDATE is the year and month joined by a hyphen.
            sqlParser.Sql("SELECT M.CAR_BRAND,\r\n" +
                               "                               M.FACTORY_CODE,\r\n" +
                               "                               M.BASE_SERIES_CODE,\r\n" +
                               "                               M.PRODUCE_CONFIG_CODE,\r\n" +
                               "                               M.PRODUCE_TYPE,\r\n" +
                               "                               M.EIGTEEN_CODE,\r\n" +
                               "                               M.CAR_COLOR,\r\n" +
                               "                               M.INCOLOR,\r\n" +
                               "                               M.PRODUCT_LINE_DIFF,\r\n" +
                               "                               M.PLAN_YEAR,\r\n" +
                               "                               M.PLAN_MONTH,\r\n" +
                               "                               M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,\r\n" +
                               "                               NVL(D.PLANY_QTY, 0) AS QTY,\r\n" +
                               "                               D.PLAN_DAYS,\r\n" +
                               "                               D.JOB_WEEK\r\n" +
                               "                          FROM T_VE_BU_SCWEEKHOS_M M, T_VE_BU_SCWEEKHOS_D D\r\n" +
                               "                         WHERE M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID\r\n" +
                               "                           AND M.IS_ENABLE = '1'\r\n" +
                               "                           AND D.IS_ENABLE = '1' ");
            // CAR_BRAND is the only filter bound as a parameter; its value comes from dicData,
            // which is passed to Query at the end.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlParser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The remaining filters are appended as text built by
                // StringHelper.GetQueryConditionUseOr from the trimmed input and the column name.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }            
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            // The month filter applies only when both BEGIN_DATE and END_DATE are non-blank; with
            // one of them missing, all months are returned.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "" && dicData.ContainsKey("END_DATE")
                && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Lower bound is inclusive: plans in the begin month itself are kept.
                sqlParser.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM') ");
                // Upper bound is the first day of the month after END_DATE, so the end month is
                // included whole; begin and end equal selects exactly one month.
                sqlParser.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM'),1) ");
            }
            // Sorting by plan day keeps the detail rows in date order for the later Select calls.
            sqlParser.Sql(" ORDER BY D.PLAN_DAYS ASC ");
            // dicData supplies the @CAR_BRAND value when that condition was added.
            return sqlParser.Query(dicData);
        }

        /// <summary>
        /// 按照日期選取該月份所有款式
        /// </summary>
        /// <param name="FACTORY_CODE"></param>
        /// <param name="BASE_SERIES_CODE"></param>
        /// <param name="PRODUCE_CONFIG_CODE"></param>
        /// <param name="PRODUCE_TYPE"></param>
        /// <param name="EIGTEEN_CODE"></param>
        /// <param name="CAR_COLOR"></param>
        /// <param name="INCOLOR"></param>
        /// <param name="PRODUCT_LINE_DIFF"></param>
        /// <param name="PLANDATE"></param>
        /// <returns></returns>
        public DataTable GetProDateHosDetailByDate(string FACTORY_CODE, string BASE_SERIES_CODE, string PRODUCE_CONFIG_CODE,
                                                   string PRODUCE_TYPE, string EIGTEEN_CODE, string CAR_COLOR, string INCOLOR,
                                                   string PRODUCT_LINE_DIFF, string PLANDATE)
        {
            // Returns one model's daily quantities for one month, listing every calendar day of
            // the month even where no plan exists.
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> dicDatas = new Dictionary<string, string>();

            // Subquery A numbers each enabled calendar day within its job month by date (N_NUM 1,
            // 2, ...). The plan rows of the one model are left-joined on JOB_DATE = PLAN_DAYS, so
            // a day without a plan keeps a row with null model columns and QTY 0. The WHERE keeps
            // days whose year and month text equals PLANDATE exactly. Grouping merges plan rows
            // sharing a day: two rows of 5 and 3 on the same day and week give QTY 8. Every
            // argument has single quotes doubled, and null becomes an empty string.
            string sSql = string.Format(@"SELECT N_NUM,
                                            FACTORY_CODE,
                                            BASE_SERIES_CODE,
                                            PRODUCE_CONFIG_CODE,
                                            PRODUCE_TYPE,
                                            EIGTEEN_CODE,
                                            CAR_COLOR,
                                            INCOLOR,
                                            PRODUCT_LINE_DIFF,
                                            PLAN_YEAR,
                                            PLAN_MONTH,
                                            PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                            SUM(NVL(PLANY_QTY, 0)) QTY,
                                            PLAN_DAYS,
                                            JOB_WEEK,
                                            JOB_YEAR,
                                            JOB_MONTH
                                            FROM (SELECT ROW_NUMBER() OVER(PARTITION BY M.JOB_YEAR, M.JOB_MONTH ORDER BY D.JOB_DATE) AS N_NUM,
                                                    D.JOB_DATE,
                                                    M.JOB_YEAR,
                                                    M.JOB_MONTH,
                                                    D.PASS_COUNT_WEEK
                                                FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                                WHERE M.EMP_M_ID = D.EMP_M_ID
                                                AND M.IS_ENABLE = '1'
                                                AND D.IS_ENABLE = '1'
                                                ORDER BY D.JOB_DATE ASC) A
                                            LEFT JOIN (SELECT M.FACTORY_CODE,
                                                        M.BASE_SERIES_CODE,
                                                        M.PRODUCE_CONFIG_CODE,
                                                        M.PRODUCE_TYPE,
                                                        M.EIGTEEN_CODE,
                                                        M.CAR_COLOR,
                                                        M.INCOLOR,
                                                        M.PRODUCT_LINE_DIFF,
                                                        M.PLAN_YEAR,
                                                        M.PLAN_MONTH,
                                                        M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                                        D.PLANY_QTY,
                                                        D.PLAN_DAYS,
                                                        D.JOB_WEEK
                                                    FROM T_VE_BU_SCWEEKHOS_M M, T_VE_BU_SCWEEKHOS_D D
                                                    WHERE M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID
                                                    AND M.IS_ENABLE = '1'
                                                    AND D.IS_ENABLE = '1'
                                                    AND M.FACTORY_CODE = '{0}'
                                                    AND M.BASE_SERIES_CODE = '{1}'
                                                    AND M.PRODUCE_CONFIG_CODE = '{2}'
                                                    AND M.PRODUCE_TYPE = '{3}'
                                                    AND M.EIGTEEN_CODE = '{4}'
                                                    AND M.CAR_COLOR = '{5}'
                                                    AND M.INCOLOR = '{6}'
                                                    AND M.PRODUCT_LINE_DIFF = '{7}'
                                                    ORDER BY D.PLAN_DAYS ASC) D ON JOB_DATE = D.PLAN_DAYS
                                            WHERE JOB_YEAR || '-' || JOB_MONTH = '{8}'
                                            GROUP BY N_NUM,
                                                FACTORY_CODE,
                                                BASE_SERIES_CODE,
                                                PRODUCE_CONFIG_CODE,
                                                PRODUCE_TYPE,
                                                EIGTEEN_CODE,
                                                CAR_COLOR,
                                                INCOLOR,
                                                PRODUCT_LINE_DIFF,
                                                PLAN_YEAR,
                                                PLAN_MONTH,
                                                PLAN_DAYS,
                                                JOB_WEEK,
                                                JOB_YEAR,
                                                JOB_MONTH
                                            ORDER BY JOB_YEAR, JOB_MONTH, N_NUM ",
                                                 (FACTORY_CODE ?? "").Replace("'", "''"), (BASE_SERIES_CODE ?? "").Replace("'", "''"),
                                                 (PRODUCE_CONFIG_CODE ?? "").Replace("'", "''"), (PRODUCE_TYPE ?? "").Replace("'", "''"),
                                                 (EIGTEEN_CODE ?? "").Replace("'", "''"), (CAR_COLOR ?? "").Replace("'", "''"),
                                                 (INCOLOR ?? "").Replace("'", "''"), (PRODUCT_LINE_DIFF ?? "").Replace("'", "''"),
                                                 (PLANDATE ?? "").Replace("'", "''"));
            // The filled-in statement is passed as plain text, with no bound parameters.
            sqlParser.Sql(sSql);
            // The empty dictionary is used because all values are already inside the SQL text.
            return sqlParser.Query(dicDatas);
        }
    }
}
