/*
 * Builds Oracle SQL through SqlQueryParser and reshapes the results into DataTables for screens
 * that check weekly order, production and OCF plans. DeleteSaleDateHos runs a delete inside the
 * caller's transaction. QueryOCFInfo and GetWeekPlanImportCheckLog each gather several query
 * results and pivot detail quantities into one row per key, with one week column per week. They
 * share the caller's dictionary: MIN_DATE, or PLAN_YEAR and PLAN_MONTH, are added to it before the
 * query builders run, so those filters reach every later query. Because the keys are added with
 * Dictionary.Add, passing in a dictionary that already holds them makes Add throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data.Common;
using System.Collections;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {

        #region 删除订货周数据
        /// <summary>
        /// Deletes enabled T_VE_BU_WEEKHOS_D rows whose enabled master matches the factory, series,
        /// plan year and month, and whose PLAN_DAYS falls on an enabled calendar day in pass week
        /// S_PLANWEEK or later. For example, S_PLANWEEK "3" removes the days of pass weeks 3, 4 and
        /// onward but keeps weeks 1 and 2. The statement runs on the given transaction, so the
        /// caller decides whether to commit or roll back.
        /// </summary>
        public void DeleteSaleDateHos(DbTransaction tran, string FACTORY_CODE, string BASE_SERIES_CODE, string S_PLANWEEK, string JOB_YEAR, string JOB_MONTH)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("FACTORY_CODE", FACTORY_CODE);
            dicData.Add("BASE_SERIES_CODE", BASE_SERIES_CODE);
            dicData.Add("S_PLANWEEK", S_PLANWEEK);
            dicData.Add("JOB_YEAR", JOB_YEAR);
            dicData.Add("JOB_MONTH", JOB_MONTH);
            // PASS_COUNT_WEEK goes through TO_NUMBER so the comparison is numeric: week 10 counts
            // as later than week 3, which a text comparison would not give. The name array lists
            // the five dictionary keys that the statement binds.
            int flag = SqlQueryParser.Update
                    (@" DELETE T_VE_BU_WEEKHOS_D D  
                    WHERE D.IS_ENABLE = '1'  
                    AND EXISTS (SELECT 'X'  
                            FROM T_VE_BU_WEEKHOS_M   M,
                                T_VE_BU_EMP_M       MM,
                                T_VE_BU_EMP_D       DD  
                            WHERE M.WEEKHOS_M_ID = D.WEEKHOS_M_ID  
                            AND M.IS_ENABLE = '1'  
                            AND MM.EMP_M_ID = DD.EMP_M_ID  
                            AND MM.IS_ENABLE = '1'  
                            AND DD.IS_ENABLE = '1'  
                            AND M.FACTORY_CODE = @FACTORY_CODE
                            AND M.BASE_SERIES_CODE = @BASE_SERIES_CODE
                            AND DD.JOB_DATE = D.PLAN_DAYS  
                            AND TO_NUMBER(DD.PASS_COUNT_WEEK) >= @S_PLANWEEK 
                            AND M.PLAN_YEAR = @JOB_YEAR
                            AND M.PLAN_MONTH = @JOB_MONTH) "
                , dicData, tran, 
                        new string[]{"FACTORY_CODE", "BASE_SERIES_CODE", "S_PLANWEEK", "JOB_YEAR", "JOB_MONTH"});
        }
        #endregion

        #region OCF生产流水
        /// <summary>
        /// Returns one row per distinct OCF key (brand, factory, series, box, recognition code,
        /// line difference) with one column per pass week holding that key's TOTALNUM, or "0" when
        /// no detail matches.
        /// </summary>
        public DataTable QueryOCFInfo(IDictionary<string, string> dicData)
        {
            DataTable dt = new DataTable();
            // The earliest date found here becomes the lower bound for the production dates that
            // the main query reads.
            DataTable DT_MinDate = GetMinDateInObjWeek(dicData);
            string minDate = string.Empty;
            // MIN_DATE is added only when a row comes back, so the main query adds its date filter
            // only in that case.
            if (DT_MinDate != null && DT_MinDate.Rows.Count > 0)
            {
                minDate = DT_MinDate.Rows[0]["MIN_DATE"].ToString();
                // The key goes into the caller's dictionary, so the three queries below all see
                // it; it has to be added before they run.
                dicData.Add("MIN_DATE", minDate);
            }
            DataTable DT_MainInfo = GetOCFMainInfo(dicData);

            // Each row here becomes one output column, so this table also sets how many week
            // columns the result has.
            DataTable DT_PASSWeek = GetOCFOrderWeek(dicData);

            DataTable DT_Detail = GetOCFDetailInfo(dicData);

            // Columns added by name alone are string columns, which is why every value stored
            // below is text.
            dt.Columns.Add("CAR_BRAND_CN");
            dt.Columns.Add("FACTORY_CODE");
            dt.Columns.Add("BASE_SERIES_CODE");
            dt.Columns.Add("BOX_CODE");
            dt.Columns.Add("RECOGNITION_CODE");
            dt.Columns.Add("PRODUCT_LINE_DIFF");
            // Column names are "W" plus the pass week value, e.g. week 12 gives "W12". A repeated
            // week value would make Columns.Add throw for a duplicate name.
            for (int i = 0; i < DT_PASSWeek.Rows.Count; i++)
            {
                dt.Columns.Add("W" + DT_PASSWeek.Rows[i]["PASS_COUNT_WEEK"].ToString());
            }
            // With no main rows the result still has all its columns but no rows.
            if (DT_MainInfo != null && DT_MainInfo.Rows.Count > 0)
            {
                DataRow dr = null;
                for (int i = 0; i < DT_MainInfo.Rows.Count; i++)
                {
                    dr = dt.NewRow();
                    dr["CAR_BRAND_CN"] = DT_MainInfo.Rows[i]["CAR_BRAND_CN"];
                    dr["FACTORY_CODE"] = DT_MainInfo.Rows[i]["FACTORY_CODE"];
                    dr["BASE_SERIES_CODE"] = DT_MainInfo.Rows[i]["BASE_SERIES_CODE"];
                    dr["BOX_CODE"] = DT_MainInfo.Rows[i]["BOX_CODE"];
                    dr["RECOGNITION_CODE"] = DT_MainInfo.Rows[i]["RECOGNITION_CODE"];
                    dr["PRODUCT_LINE_DIFF"] = DT_MainInfo.Rows[i]["PRODUCT_LINE_DIFF"];
                    for (int j = 0; j < DT_PASSWeek.Rows.Count; j++)
                    {
                        string PASSWEEK = "W" + DT_PASSWeek.Rows[j]["PASS_COUNT_WEEK"].ToString();
                        // The filter matches all six key columns, and it compares PASS_COUNT_WEEK
                        // with the "W"-prefixed name, so the detail table must carry its week
                        // values with that same prefix for any match to succeed.
                        DataRow[] drs = DT_Detail.Select(" CAR_BRAND_CN = '" + dr["CAR_BRAND_CN"].ToString() +
                                                            "' AND FACTORY_CODE ='" + dr["FACTORY_CODE"].ToString() +
                                                            "' AND BASE_SERIES_CODE ='" + dr["BASE_SERIES_CODE"].ToString() +
                                                            "' AND BOX_CODE ='" + dr["BOX_CODE"].ToString() +
                                                            "' AND RECOGNITION_CODE ='" + dr["RECOGNITION_CODE"].ToString() +
                                                            "' AND PRODUCT_LINE_DIFF ='" + dr["PRODUCT_LINE_DIFF"].ToString() +
                                                            "' AND PASS_COUNT_WEEK = '" + PASSWEEK + "' ");
                        // Only the first matching detail row is used; a key with no detail for a
                        // week shows "0" instead of an empty cell.
                        if (drs != null && drs.Length > 0)
                        {
                            dr[PASSWEEK] = drs[0]["TOTALNUM"].ToString();
                        }
                        else
                        {
                            dr[PASSWEEK] = "0";
                        }
                    }
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        // OCF主信息
        private DataTable GetOCFMainInfo(IDictionary<string, string> dicData)
        {
            // Lists each distinct OCF key that has enabled detail rows whose planned production
            // date is an enabled calendar day. The brand's display name comes from the join to
            // T_MDM_CAR_BRAND.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.BOX_CODE,
                               M.RECOGNITION_CODE,
                               M.PRODUCT_LINE_DIFF
                          FROM T_VE_BU_OCF_NUM_M M, 
                               T_VE_BU_OCF_NUM_D D, 
                               T_VE_BU_EMP_D    DD,
                               T_MDM_CAR_BRAND   A
                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                           AND D.PLAN_PRODUCE_DATE = DD.JOB_DATE
                           AND M.CAR_BRAND = A.CAR_BRAND_CODE
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND DD.IS_ENABLE = '1' ");
            // Each filter is appended only when its key is present and not blank; otherwise that
            // column is left unfiltered.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sql.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The trimmed series value is passed to StringHelper.GetQueryConditionUseOr, and
                // the condition text it returns is appended as is rather than bound as a named
                // parameter.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                     "M.BASE_SERIES_CODE"));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                   "M.FACTORY_CODE"));
            }
            if (dicData.ContainsKey("MIN_DATE") && dicData["MIN_DATE"].ToString().Trim() != "")
            {
                // MIN_DATE must be text in YYYY-MM-DD form for TO_DATE to read it.
                sql.Sql("MIN_DATE", " AND D.PLAN_PRODUCE_DATE >= TO_DATE(@MIN_DATE, 'YYYY-MM-DD') ");
            }
            // The row order of QueryOCFInfo's result follows this ORDER BY, because that method
            // copies main rows in the order they arrive.
            sql.Sql(@" ORDER BY M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.BOX_CODE,
                                  M.RECOGNITION_CODE,
                                  M.PRODUCT_LINE_DIFF ");
            // The dictionary supplies the values for the named parameters added above.
            return sql.Query(dicData);
        }
        #endregion


        #region 周计划导入明细校验日志
        /// <summary>
        /// Returns one row per vehicle configuration with five weekly order quantities (W11–W51)
        /// and five weekly production quantities (W12–W52) for the plan year and month worked out
        /// from today's date.
        /// </summary>
        public DataTable GetWeekPlanImportCheckLog(IDictionary<string, string> dicData)
        {
            // The plan year and month come from the calendar rather than from the caller, and only
            // the first returned row is read.
            DataTable DT_YearMonth = GetPlanYearAndMonth();
            // When no year and month are found, both keys stay absent, and the three queries below
            // then run without year or month filters.
            if (DT_YearMonth != null && DT_YearMonth.Rows.Count > 0)
            {
                // The year and month are trimmed before they are added, because the query builders
                // test them for blank after Trim.
                dicData.Add("PLAN_YEAR", DT_YearMonth.Rows[0]["JOB_YEAR"].ToString().Trim());
                dicData.Add("PLAN_MONTH", DT_YearMonth.Rows[0]["JOB_MONTH"].ToString().Trim());
            }
            // All three queries read the same dictionary, so they share one filter set and one
            // year and month.
            DataTable DT_Car = GetWeekPlanCarConfigInfo(dicData);
            DataTable DT_Sale = GetWeekPlanSaleDetailInfo(dicData);
            DataTable DT_Pro = GetWeekPlanProDetailInfo(dicData);
            DataTable DT_Result = new DataTable();
            DT_Result.Columns.Add("CAR_BRAND_CN");
            DT_Result.Columns.Add("FACTORY_CODE");
            DT_Result.Columns.Add("BASE_SERIES_CODE");
            DT_Result.Columns.Add("CHOICE_CODE");
            DT_Result.Columns.Add("EIGTEEN_CODE");
            DT_Result.Columns.Add("CAR_COLOR");
            DT_Result.Columns.Add("INCOLOR");
            // Each name is "W", then the week number, then a suffix: 1 for the order quantity, 2
            // for the production quantity. W31 is week 3 ordered, and W32 is week 3 produced.
            DT_Result.Columns.Add("W11");
            DT_Result.Columns.Add("W21");
            DT_Result.Columns.Add("W31");
            DT_Result.Columns.Add("W41");
            DT_Result.Columns.Add("W51");
            DT_Result.Columns.Add("W12");
            DT_Result.Columns.Add("W22");
            DT_Result.Columns.Add("W32");
            DT_Result.Columns.Add("W42");
            DT_Result.Columns.Add("W52");

            DataRow dr = null;
            // Configuration rows set which rows the result has; order or production totals with no
            // matching configuration row never appear.
            if (DT_Car != null && DT_Car.Rows.Count > 0)
            {
                for (int i = 0; i < DT_Car.Rows.Count; i++)
                {
                    dr = DT_Result.NewRow();
                    dr["CAR_BRAND_CN"] = DT_Car.Rows[i]["CAR_BRAND_CN"];
                    dr["FACTORY_CODE"] = DT_Car.Rows[i]["FACTORY_CODE"];
                    dr["BASE_SERIES_CODE"] = DT_Car.Rows[i]["BASE_SERIES_CODE"];
                    dr["CHOICE_CODE"] = DT_Car.Rows[i]["CHOICE_CODE"];
                    dr["EIGTEEN_CODE"] = DT_Car.Rows[i]["EIGTEEN_CODE"];
                    dr["CAR_COLOR"] = DT_Car.Rows[i]["CAR_COLOR"];
                    dr["INCOLOR"] = DT_Car.Rows[i]["INCOLOR"];
                    if (DT_Sale != null && DT_Sale.Rows.Count > 0)
                    {
                        // Weeks 1 to 5 match the 'W1'–'W5' labels that the quantity queries' CASE
                        // expression produces.
                        for (int w = 1; w <= 5; w++)
                        {
                            // Matching uses factory, series, eighteen code, exterior and interior
                            // colour and week; the car brand is not part of the match.
                            DataRow[] drs = DT_Sale.Select(" FACTORY_CODE ='" + dr["FACTORY_CODE"].ToString() +
                                                            "' AND BASE_SERIES_CODE  ='" + dr["BASE_SERIES_CODE"].ToString() +
                                                            "' AND EIGTEEN_CODE='" + dr["EIGTEEN_CODE"].ToString() +
                                                            "' AND CAR_COLOR = '" + dr["CAR_COLOR"].ToString() +
                                                            "' AND INCOLOR = '" + dr["INCOLOR"].ToString() +
                                                            "' AND WEEK_NO ='W" + w + "' ");
                            // The first match supplies SALE_PLANY_QTY; a week with no order total
                            // shows "0".
                            if (drs != null && drs.Length > 0)
                            {
                                dr["W" + w.ToString() + "1"] = drs[0]["SALE_PLANY_QTY"].ToString();
                            }
                            else
                            {
                                dr["W" + w.ToString() + "1"] = "0";
                            }
                        }
                    }
                    else
                    {
                        // An empty or null order table zeroes all five order columns, so no cell
                        // is left empty.
                        dr["W11"] = "0";
                        dr["W21"] = "0";
                        dr["W31"] = "0";
                        dr["W41"] = "0";
                        dr["W51"] = "0";
                    }

                    // Production columns are filled the same way as the order columns, from the
                    // production totals.
                    if (DT_Pro != null && DT_Pro.Rows.Count > 0)
                    {
                        for (int w = 1; w <= 5; w++)
                        {
                            DataRow[] drs = DT_Pro.Select(" FACTORY_CODE ='" + dr["FACTORY_CODE"].ToString() +
                                                            "' AND BASE_SERIES_CODE  ='" + dr["BASE_SERIES_CODE"].ToString() +
                                                            "' AND EIGTEEN_CODE='" + dr["EIGTEEN_CODE"].ToString() +
                                                            "' AND CAR_COLOR = '" + dr["CAR_COLOR"].ToString() +
                                                            "' AND INCOLOR = '" + dr["INCOLOR"].ToString() +
                                                            "' AND WEEK_NO ='W" + w + "' ");
                            if (drs != null && drs.Length > 0)
                            {
                                // PRODUCE_PLANY_QTY fills the "2"-suffixed column for the same
                                // week, e.g. w = 4 writes W42.
                                dr["W" + w.ToString() + "2"] = drs[0]["PRODUCE_PLANY_QTY"].ToString();
                            }
                            else
                            {
                                dr["W" + w.ToString() + "2"] = "0";
                            }
                        }
                    }
                    else
                    {
                        // With no production totals at all, every production week shows "0".
                        dr["W12"] = "0";
                        dr["W22"] = "0";
                        dr["W32"] = "0";
                        dr["W42"] = "0";
                        dr["W52"] = "0";
                    }
                    DT_Result.Rows.Add(dr);
                }
            }
            return DT_Result;
        }

        /// <summary>
        /// 配置信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetWeekPlanCarConfigInfo(IDictionary<string, string> dicData)
        {
            // Merges the configurations found in the weekly order masters (T_VE_BU_WEEKHOS_M) with
            // those in T_VE_BU_SCWEEKHOS_M using UNION ALL, then the outer DISTINCT keeps each
            // combination once, even when it appears in both. The brand name and CHOICE_CODE come
            // from scalar subqueries. ROWNUM < 2 takes any single enabled master row for the
            // series.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT DISTINCT (SELECT T.CAR_BRAND_CN FROM T_MDM_CAR_BRAND T  WHERE T.CAR_BRAND_CODE=X.CAR_BRAND) CAR_BRAND_CN,
                X.FACTORY_CODE, 
                (SELECT MM.CHOICE_CODE
                   FROM T_VE_BU_CAR_MASTER_M MM
                  WHERE MM.BASE_SERIES_CODE = X.BASE_SERIES_CODE
                    AND MM.IS_ENABLE = '1'
                    AND ROWNUM < 2) AS CHOICE_CODE,
                X.BASE_SERIES_CODE,
                X.EIGTEEN_CODE,
                X.CAR_COLOR,
                X.INCOLOR
          FROM (SELECT M.CAR_BRAND,
                       M.FACTORY_CODE,
                       M.BASE_SERIES_CODE,
                       M.EIGTEEN_CODE,
                       M.CAR_COLOR,
                       M.INCOLOR
                  FROM T_VE_BU_WEEKHOS_M M
                 WHERE M.IS_ENABLE = '1' ");
            // These filters apply only to the first branch of the union, which ends at the UNION
            // ALL appended below.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sql.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                    "M.FACTORY_CODE"));
            }
            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }
            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }


            // The second branch repeats the same filters because each branch has its own WHERE
            // clause; the same named parameters are bound in both.
            sql.Sql(@" UNION ALL
                
                SELECT M.CAR_BRAND,
                       M.FACTORY_CODE,
                       M.BASE_SERIES_CODE,
                       M.EIGTEEN_CODE,
                       M.CAR_COLOR,
                       M.INCOLOR
                  FROM T_VE_BU_SCWEEKHOS_M M
                 WHERE 1=1 ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sql.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                    "M.FACTORY_CODE"));
            }
            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }
            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }
            // The second branch's enabled filter and the closing parenthesis of the derived table
            // X come last, after its optional conditions; the first branch tests IS_ENABLE in its
            // opening text.
            sql.Sql(@" AND M.IS_ENABLE = '1') X ");
            return sql.Query(dicData);
        }

        /// <summary>
        /// 周订货信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetWeekPlanSaleDetailInfo(IDictionary<string, string> dicData)
        {
            // Sums the order quantities of enabled detail rows whose plan day is an enabled
            // calendar day, per configuration and calendar week number. NVL counts a null quantity
            // as 0.
            SqlQueryParser sql = new SqlQueryParser();
            // The CASE labels weeks 1–5 as 'W1'–'W5', and any other week number is also labeled
            // 'W1'. The caller looks rows up by these labels.
            sql.Sql(@"SELECT M.CAR_BRAND,
                                 M.FACTORY_CODE,
                                 M.BASE_SERIES_CODE,
                                 M.EIGTEEN_CODE,
                                 M.CAR_COLOR,
                                 M.INCOLOR,
                                 (CASE DD.WEEK_NO 
                                   WHEN 1 THEN 'W1'
                                   WHEN 2 THEN 'W2'
                                   WHEN 3 THEN 'W3'
                                   WHEN 4 THEN 'W4'
                                   WHEN 5 THEN 'W5'
                                   ELSE 'W1' END)  WEEK_NO,
                                 SUM(NVL(D.PLANY_QTY, 0)) AS SALE_PLANY_QTY
                            FROM T_VE_BU_WEEKHOS_M M, 
                                 T_VE_BU_WEEKHOS_D D, 
                                 T_VE_BU_EMP_D DD
                           WHERE M.IS_ENABLE = '1'
                             AND D.PLAN_DAYS = DD.JOB_DATE
                             AND DD.IS_ENABLE = '1'
                             AND D.IS_ENABLE = '1'
                             AND M.WEEKHOS_M_ID = D.WEEKHOS_M_ID");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sql.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                    "M.FACTORY_CODE"));
            }
            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }
            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }

            // Grouping uses the raw DD.WEEK_NO, not the label, alongside the six configuration
            // columns.
            sql.Sql(@" GROUP BY M.CAR_BRAND,
                                    M.FACTORY_CODE,
                                    M.BASE_SERIES_CODE,
                                    M.EIGTEEN_CODE,
                                    M.CAR_COLOR,
                                    M.INCOLOR,
                                    DD.WEEK_NO ");
            return sql.Query(dicData);
        }

        /// <summary>
        /// 生产计划
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetWeekPlanProDetailInfo(IDictionary<string, string> dicData)
        {
            // Same shape as the order query, but it reads the production tables
            // T_VE_BU_SCWEEKHOS_M and T_VE_BU_SCWEEKHOS_D and returns PRODUCE_PLANY_QTY.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"  SELECT M.CAR_BRAND,
                                    M.FACTORY_CODE,
                                    M.BASE_SERIES_CODE,
                                    M.EIGTEEN_CODE,
                                    M.CAR_COLOR,
                                    M.INCOLOR,
                                    (CASE DD.WEEK_NO 
                                    WHEN 1 THEN 'W1'
                                    WHEN 2 THEN 'W2'
                                    WHEN 3 THEN 'W3'
                                    WHEN 4 THEN 'W4'
                                    WHEN 5 THEN 'W5'
                                    ELSE 'W1' END)  WEEK_NO,
                                    SUM(NVL(D.PLANY_QTY, 0)) AS PRODUCE_PLANY_QTY
                            FROM T_VE_BU_SCWEEKHOS_M M, 
                                    T_VE_BU_SCWEEKHOS_D D, 
                                    T_VE_BU_EMP_D DD
                            WHERE M.IS_ENABLE = '1'
                                AND D.PLAN_DAYS = DD.JOB_DATE
                                AND DD.IS_ENABLE = '1'
                                AND D.IS_ENABLE = '1'
                                AND M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sql.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                    "M.FACTORY_CODE"));
            }
            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }
            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sql.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }
            sql.Sql(@" GROUP BY M.CAR_BRAND,
                                    M.FACTORY_CODE,
                                    M.BASE_SERIES_CODE,
                                    M.EIGTEEN_CODE,
                                    M.CAR_COLOR,
                                    M.INCOLOR,
                                    DD.WEEK_NO ");
            return sql.Query(dicData);
        }

        /// <summary>
        /// 获取订货年月和生产年月
        /// </summary>
        /// <returns></returns>
        private DataTable GetPlanYearAndMonth()
        {
            // Looks up today's calendar day, its week row W, and that week's OBJECT_WEEK. It then
            // collects the year and month of the calendar days after today and within 70 days (10
            // × 7) whose pass week equals OBJECT_WEEK. For example, if today is in pass week 20
            // and OBJECT_WEEK is 23, it returns the year and month of week 23's days. A target
            // week that spans two months gives two rows. The dictionary stays empty because the
            // query has no parameters.
            SqlQueryParser sql = new SqlQueryParser();
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            sql.Sql(@"SELECT DISTINCT MM.JOB_YEAR, MM.JOB_MONTH
                          FROM T_VE_BU_EMP_M M,
                               T_VE_BU_EMP_D D,
                               T_VE_BU_EMP_W W,
                               T_VE_BU_EMP_M MM,
                               T_VE_BU_EMP_D DD
                         WHERE M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND W.IS_ENABLE = '1'
                           AND M.EMP_M_ID = D.EMP_M_ID
                           AND D.JOB_DATE = TRUNC(SYSDATE)
                           AND W.PASS_COUNT_WEEK = D.PASS_COUNT_WEEK
                           AND W.EMP_M_ID = M.EMP_M_ID
                           AND DD.JOB_DATE > D.JOB_DATE
                           AND DD.JOB_DATE < D.JOB_DATE + 10 * 7
                           AND MM.IS_ENABLE = '1'
                           AND DD.IS_ENABLE = '1'
                           AND MM.EMP_M_ID = DD.EMP_M_ID
                           AND W.OBJECT_WEEK = DD.PASS_COUNT_WEEK ");
            return sql.Query(dicData);
        }

        /// <summary>
        /// 获取车系、厂区的生产线差异量
        /// </summary>
        /// <returns></returns>
        private DataTable GetProduceLineDiff(string PLAN_YEAR, string PLAN_MONTH)
        {
            // Returns the distinct configurations from the T_VE_BU_DATE_HOS_M masters of one plan
            // year and month. SCSPF is any one enabled PRODUCE_CONFIG_CODE for the series, and
            // SCXQF is the master's PRODUCT_LINE_DIFF.
            SqlQueryParser sql = new SqlQueryParser();
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData["PLAN_YEAR"] = PLAN_YEAR;
            dicData["PLAN_MONTH"] = PLAN_MONTH;
            sql.Sql(@"SELECT DISTINCT M.FACTORY_CODE,
                                M.BASE_SERIES_CODE,
                                M.EIGTEEN_CODE,
                                M.CAR_COLOR,
                                M.INCOLOR,
                                (SELECT DISTINCT CM.PRODUCE_CONFIG_CODE
                                    FROM T_VE_BU_CAR_MASTER_MM CM
                                    WHERE CM.IS_ENABLE = '1'
                                    AND CM.BASE_SERIES_CODE = M.BASE_SERIES_CODE
                                    AND ROWNUM < 2) AS SCSPF,
                                M.PRODUCT_LINE_DIFF AS SCXQF
                          FROM T_VE_BU_DATE_HOS_M M,
                               T_VE_BU_DATE_HOS_D D,
                               T_VE_BU_EMP_M      MM,
                               T_VE_BU_EMP_D      DD
                         WHERE M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                           AND MM.EMP_M_ID = DD.EMP_M_ID
                           AND MM.IS_ENABLE = '1'
                           AND DD.IS_ENABLE = '1'
                           AND D.PLAN_DAYS = DD.JOB_DATE ");

            // Unlike the other builders, these two filters are always appended, even when the year
            // or month is blank.
            sql.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            sql.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            return sql.Query(dicData);
        }
        #endregion
    }
}
