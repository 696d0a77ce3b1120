/*
 * Builds the two week-plan export tables: a summary by brand, factory and series, and a detail by
 * eighteen code, car color and interior color. Each public method builds an Oracle SQL text from
 * the optional filters in the caller's dictionary, sends list filters through BuildInParameterList
 * so their values go as named parameters, and runs the query with DBVairable.QueryDataByVairable.
 * The flat result, one row per week, is then pivoted. ResolveMonth fixes the month range from the
 * filters or the data, six columns (weeks 1–5 and a 合计 total) are added per month, one output row
 * is made per distinct key, and each week cell is filled by a DataTable.Select lookup. When the
 * query returns nothing, the same columns are built with no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using EVRILIO.Tools;
using System.Data;
using System.Globalization;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// 导出周生产数据
        /// </summary>
        /// <param name="iDic">条件</param>
        /// <returns>周生产数据data</returns>
        public DataTable QueryWeekMSImport(IDictionary<string, string> iDic)
        {
            StringBuilder strSql = new StringBuilder();
            // The SELECT groups enabled week-plan rows by brand, factory, series and plan year,
            // month and week, and sums PLANY_QTY. The result columns by position are 0
            // CAR_BRAND_CN, 1 FACTORY_CODE, 2 BASE_SERIES_CODE, 3 XZM, 4 COUNTMONTH, 5 WEEK_NO, 6
            // QTY, and the pivot below reads them by these indexes, so the column order must not
            // change. The joins keep only plan rows whose series and eighteen code have an enabled
            // master row and whose color pair has an enabled master detail row. XZM is a single
            // CHOICE_CODE of the series, picked with ROWNUM < 2.
            strSql.Append(@"SELECT (SELECT CAR_BRAND_CN
                                FROM T_MDM_CAR_BRAND T
                                WHERE T.CAR_BRAND_CODE = A.CAR_BRAND) AS CAR_BRAND_CN,
                            A.FACTORY_CODE,
                            UPPER(A.BASE_SERIES_CODE) AS BASE_SERIES_CODE,
                            (SELECT UPPER(CHOICE_CODE)
                                FROM T_VE_BU_CAR_MASTER_M K
                                WHERE K.IS_ENABLE = '1'
                                AND A.BASE_SERIES_CODE = K.BASE_SERIES_CODE
                                AND ROWNUM < 2) XZM,
                            B.PLAN_YEAR || B.PLAN_MONTH AS COUNTMONTH,
                            B.WEEK_NO,
                            SUM(B.PLANY_QTY) AS QTY
                        FROM T_VE_BU_CAR_WEEKNO_M A,
                            T_VE_BU_CAR_WEEKNO_D B,
                            T_VE_BU_CAR_MASTER_M C,
                            T_VE_BU_CAR_MASTER_D E
                        WHERE A.CAR_WEEKNO_M_ID = B.CAR_WEEKNO_M_ID
                        AND A.IS_ENABLE = '1'
                        AND B.IS_ENABLE = '1'
                        AND C.IS_ENABLE = '1'
                        AND E.IS_ENABLE = '1'
                        AND C.BASE_SERIES_CODE = A.BASE_SERIES_CODE
                        AND C.EIGTEEN_CODE = A.EIGTEEN_CODE
                        AND A.CAR_COLOR = E.CAR_COLOR
                        AND A.INCOLOR = E.INCOLOR
                        AND C.CAR_MASTER_M_ID = E.CAR_MASTER_M_ID ");
            // IDic1 collects only the bind values for the @ placeholders appended below; the
            // caller's dictionary is read but never changed.
            IDictionary<string, string> IDic1 = new Dictionary<string, string>();
            // Each filter is added only when its key exists and its value is not blank after
            // trimming, so a missing key and a blank value behave the same.
            if (iDic.ContainsKey("CAR_BRAND") && iDic["CAR_BRAND"].ToString().Trim() != "")
            {
                strSql.Append(" AND A.CAR_BRAND = @CAR_BRAND ");
                IDic1.Add("CAR_BRAND", iDic["CAR_BRAND"].ToString());
            }

            if (iDic.ContainsKey("CAR_COLOR") && iDic["CAR_COLOR"].ToString().Trim() != "")
            {
                // A comma-separated list becomes an IN over one parameter per item; for example
                // "R1,B2" gives "A.CAR_COLOR IN ( @CAR_COLOR_0,@CAR_COLOR_1)".
                strSql.Append(" AND A.CAR_COLOR IN ( " + BuildInParameterList("CAR_COLOR_", iDic["CAR_COLOR"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("INCOLOR") && iDic["INCOLOR"].ToString().Trim() != "")
            {
                strSql.Append(" AND A.INCOLOR IN ( " + BuildInParameterList("INCOLOR_", iDic["INCOLOR"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND A.BASE_SERIES_CODE IN ( " + BuildInParameterList("BASE_SERIES_CODE_", iDic["BASE_SERIES_CODE"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("EIGTEEN_CODE") && iDic["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND A.EIGTEEN_CODE IN ( " + BuildInParameterList("EIGTEEN_CODE_", iDic["EIGTEEN_CODE"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
            {
                // BEGIN_MONTH and END_MONTH are expected as "yyyy-MM" (e.g. "2024-03") and are
                // compared inclusively with the plan's year and month as a date. ResolveMonth
                // later reads the same strings to set the pivot's month range, so the rows
                // returned and the month columns built cover the same months.
                strSql.Append(" AND TO_DATE(B.PLAN_YEAR||B.PLAN_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYY-MM') ");
                IDic1.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString().Trim());
            }

            if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
            {
                strSql.Append(" AND TO_DATE(B.PLAN_YEAR||B.PLAN_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYY-MM') ");
                IDic1.Add("END_MONTH", iDic["END_MONTH"].ToString().Trim());
            }

            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString().Trim() != "")
            {
                // The untrimmed value is passed here, but BuildInParameterList trims each item
                // itself.
                strSql.Append(" AND A.FACTORY_CODE IN ( " + BuildInParameterList("FACTORY_CODE_", iDic["FACTORY_CODE"].ToString(), IDic1) + ") ");
            }
            strSql.Append(@" GROUP BY A.CAR_BRAND,
                                  A.FACTORY_CODE,
                                  A.BASE_SERIES_CODE,
                                  B.PLAN_YEAR,
                                  B.PLAN_MONTH,
                                  B.WEEK_NO,
                                  B.PLAN_YEAR || B.PLAN_MONTH
                         ORDER BY CAR_BRAND_CN,
                                  FACTORY_CODE,
                                  BASE_SERIES_CODE,
                                  B.PLAN_YEAR,
                                  B.PLAN_MONTH,
                                  B.WEEK_NO ");
            // Runs the query with the collected parameters; the result is the flat week-level
            // table that the rest of the method pivots.
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), IDic1, "", null);
            DataTable dt1 = new DataTable();
            // With no rows or a null result, the else branch returns the same column layout with
            // no rows.
            if (dt != null && dt.Rows.Count > 0)
            {
                dt1.Columns.Add("CAR_BRAND_CN");
                dt1.Columns.Add("FACTORY_CODE");
                dt1.Columns.Add("BASE_SERIES_CODE");
                dt1.Columns.Add("XZM");
                dt1.Columns.Add("COUNTMONTH");
                // Appending "-01" makes the input a full date, so "2024-03" becomes 1 March 2024.
                // An absent or blank month falls back to the earliest or latest month in the data,
                // and a value in another format makes Convert fail.
                DateTime iDateBegin = ResolveMonth(iDic, "BEGIN_MONTH", dt, 4, true);
                // Column index 4 is COUNTMONTH ("yyyyMM") in the query result, which is the column
                // ResolveMonth scans when a bound is missing.
                DateTime iDateEnd = ResolveMonth(iDic, "END_MONTH", dt, 4, false);
                DateTime iDate = iDateBegin;
                // Adds six columns for each month from begin to end inclusive, named with the
                // "yyyy-MM" month. For example, 2024-01 to 2024-03 gives W12024-01 … W52024-01 and
                // 合计2024-01, and so on, 18 columns after the five fixed ones. If neither bound is
                // given and no COUNTMONTH parses, ResolveMonth returns DateTime.MaxValue for begin
                // and DateTime.MinValue for end, so no month column is added.
                while (iDate <= iDateEnd)
                {
                    string iMonth = iDate.ToString("yyyy-MM");
                    dt1.Columns.Add("W1" + iMonth);
                    dt1.Columns.Add("W2" + iMonth);
                    dt1.Columns.Add("W3" + iMonth);
                    dt1.Columns.Add("W4" + iMonth);
                    dt1.Columns.Add("W5" + iMonth);
                    dt1.Columns.Add("合计" + iMonth);
                    iDate = iDate.AddMonths(1);
                }
                ArrayList arrayStr = new ArrayList();
                foreach (DataRow dr in dt.Rows)
                {
                    // One output row is made per distinct brand name, factory, series and XZM. The
                    // key is the concatenation of their trimmed texts, checked against the keys
                    // already seen.
                    string cString = dr[0].ToString().Trim() + dr[1].ToString().Trim() + dr[2].ToString().Trim() + dr[3].ToString().Trim();
                    if (!arrayStr.Contains(cString))
                    {
                        arrayStr.Add(cString);
                        DataRow drnew = dt1.NewRow();
                        drnew[0] = dr[0].ToString().Trim();
                        drnew[1] = dr[1].ToString().Trim();
                        drnew[2] = dr[2].ToString().Trim();
                        drnew[3] = dr[3].ToString().Trim();
                        // COUNTMONTH is copied from the first source row of each key; with the
                        // ORDER BY above, this is that key's earliest plan month.
                        drnew[4] = dr[4].ToString().Trim();
                        dt1.Rows.Add(drnew);
                    }
                }
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt1.Rows)
                    {
                        // For every output row and every month in the range, the five week cells
                        // are filled and summed into that month's 合计 column.
                        iDate = iDateBegin;
                        while (iDate <= iDateEnd)
                        {
                            string iMonth = iDate.ToString("yyyy-MM");
                            int icount = 0;
                            // Only week numbers 1 to 5 are looked up; a WEEK_NO outside that range
                            // is never placed in a column or counted.
                            for (int i = 1; i <= 5; i++)
                            {
                                // Gives the month as "yyyyMM", e.g. March 2024 becomes "202403",
                                // the form in which COUNTMONTH is compared.
                                string iMonthA = iDate.ToString("yyyyMMdd").Substring(0, 4) + iDate.ToString("yyyyMMdd").Substring(4, 2);
                                // The filter matches the output row's brand name, factory and
                                // series together with the month and week i. The values are put
                                // into the DataTable.Select expression as quoted literals, not as
                                // parameters.
                                string cString = string.Format(@"CAR_BRAND_CN ='{0}' AND  FACTORY_CODE='{1}' AND BASE_SERIES_CODE='{2}' AND COUNTMONTH='{3}' AND WEEK_NO='{4}'
                            ", dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(), iMonthA, i);
                                string cString1 = "W" + i + iMonth;
                                DataRow[] dr1 = dt.Select(cString);
                                if (dr1 != null && dr1.Length > 0)
                                {
                                    // The week cell takes the QTY text of the first matching row
                                    // only. A blank QTY is written as blank and adds nothing to
                                    // the total, while text that is not an integer makes
                                    // Convert.ToInt32 throw.
                                    dr[cString1] = dr1[0][6].ToString();
                                    if (dr1[0][6].ToString() == "")
                                    {
                                        icount = icount;
                                    }
                                    else
                                    {
                                        icount = icount + System.Convert.ToInt32(dr1[0][6].ToString());
                                    }
                                }
                                else
                                {
                                    // A week with no matching row shows "0" rather than staying
                                    // empty.
                                    dr[cString1] = "0";
                                    icount = icount;
                                }
                            }
                            // Month total; for example, weeks holding 10, blank, 5, no row and no
                            // row give the cells "10", "", "5", "0", "0" and a 合计 of 15.
                            dr["合计" + iMonth] = icount;
                            iDate = iDate.AddMonths(1);
                        }
                    }
                }
            }
            else
            {
                // Builds the same fixed and month columns as above, so callers get the same layout
                // even with no data; dt may be null here, which ResolveMonth handles.
                dt1.Columns.Add("CAR_BRAND_CN");
                dt1.Columns.Add("FACTORY_CODE");
                dt1.Columns.Add("BASE_SERIES_CODE");
                dt1.Columns.Add("XZM");
                dt1.Columns.Add("COUNTMONTH");
                // With no rows, a missing bound falls back to its seed. If only BEGIN_MONTH is
                // given, END_MONTH resolves to DateTime.MinValue and no month column is added;
                // with both bounds given, the columns span the requested range.
                DateTime iDateBegin = ResolveMonth(iDic, "BEGIN_MONTH", dt, 4, true);
                DateTime iDateEnd = ResolveMonth(iDic, "END_MONTH", dt, 4, false);
                DateTime iDate = iDateBegin;
                while (iDate <= iDateEnd)
                {
                    string iMonth = iDate.ToString("yyyy-MM");
                    dt1.Columns.Add("W1" + iMonth);
                    dt1.Columns.Add("W2" + iMonth);
                    dt1.Columns.Add("W3" + iMonth);
                    dt1.Columns.Add("W4" + iMonth);
                    dt1.Columns.Add("W5" + iMonth);
                    dt1.Columns.Add("合计" + iMonth);
                    iDate = iDate.AddMonths(1);
                }
            }
            // dt1 is never null: it is either the pivot or a table with headers and no rows.
            return dt1;
        }

        /// <summary>
        /// 导出详情
        /// </summary>
        /// <param name="iDic">条件</param>
        /// <returns>详情data</returns>
        public DataTable QueryWeekMSImportD(IDictionary<string, string> iDic)
        {
            StringBuilder strSql = new StringBuilder();
            // There is no GROUP BY here: each enabled detail plan row gives one result row. The
            // columns by position are 0 CAR_BRAND_CN, 1 FACTORY_CODE, 2 BASE_SERIES_CODE, 3 XZM, 4
            // EIGTEEN_CODE, 5 CAR_COLOR, 6 INCOLOR, 7 COUNTMONTH, 8 CAR_WEEKNO_M_ID, 9 WEEK_NO, 10
            // PLANY_QTY, and the code below reads them by index. XZM is matched on both series and
            // eighteen code, and BASE_SERIES_CODE is not uppercased, unlike in the summary.
            strSql.Append(@"SELECT (SELECT CAR_BRAND_CN
                              FROM T_MDM_CAR_BRAND T
                             WHERE T.CAR_BRAND_CODE = M.CAR_BRAND) AS CAR_BRAND_CN,
                           M.FACTORY_CODE,
                           M.BASE_SERIES_CODE,
                           (SELECT CHOICE_CODE
                              FROM T_VE_BU_CAR_MASTER_M CM
                             WHERE CM.IS_ENABLE = '1'
                               AND M.BASE_SERIES_CODE = CM.BASE_SERIES_CODE
                               AND M.EIGTEEN_CODE = CM.EIGTEEN_CODE
                               AND ROWNUM < 2) XZM,
                           M.EIGTEEN_CODE,
                           M.CAR_COLOR,
                           M.INCOLOR,
                           D.PLAN_YEAR || D.PLAN_MONTH AS COUNTMONTH,
                           D.CAR_WEEKNO_M_ID,
                           WEEK_NO,
                           D.PLANY_QTY
                      FROM T_VE_BU_CAR_WEEKNO_M M,
                           T_VE_BU_CAR_WEEKNO_D D,
                           T_VE_BU_CAR_MASTER_M MM,
                           T_VE_BU_CAR_MASTER_D DD
                     WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
                       AND M.IS_ENABLE = '1'
                       AND D.IS_ENABLE = '1'
                       AND MM.IS_ENABLE = '1'
                       AND DD.IS_ENABLE = '1'
                       AND MM.BASE_SERIES_CODE = M.BASE_SERIES_CODE
                       AND MM.EIGTEEN_CODE = M.EIGTEEN_CODE
                       AND M.CAR_COLOR = DD.CAR_COLOR
                       AND M.INCOLOR = DD.INCOLOR
                       AND MM.CAR_MASTER_M_ID = DD.CAR_MASTER_M_ID ");
            IDictionary<string, string> IDic1 = new Dictionary<string, string>();
            // The filters are built the same way as in QueryWeekMSImport, against the M alias.
            if (iDic.ContainsKey("CAR_BRAND") && iDic["CAR_BRAND"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.CAR_BRAND = @CAR_BRAND ");
                IDic1.Add("CAR_BRAND", iDic["CAR_BRAND"].ToString());
            }

            if (iDic.ContainsKey("CAR_COLOR") && iDic["CAR_COLOR"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.CAR_COLOR IN ( " + BuildInParameterList("CAR_COLOR_", iDic["CAR_COLOR"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("INCOLOR") && iDic["INCOLOR"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.INCOLOR IN ( " + BuildInParameterList("INCOLOR_", iDic["INCOLOR"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.BASE_SERIES_CODE IN ( " + BuildInParameterList("BASE_SERIES_CODE_", iDic["BASE_SERIES_CODE"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("EIGTEEN_CODE") && iDic["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.EIGTEEN_CODE IN ( " + BuildInParameterList("EIGTEEN_CODE_", iDic["EIGTEEN_CODE"].ToString().Trim(), IDic1) + ")");
            }

            if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
            {
                strSql.Append(" AND TO_DATE(D.PLAN_YEAR||D.PLAN_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYY-MM') ");
                IDic1.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString().Trim());
            }

            if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
            {
                strSql.Append(" AND TO_DATE(D.PLAN_YEAR||D.PLAN_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYY-MM') ");
                IDic1.Add("END_MONTH", iDic["END_MONTH"].ToString().Trim());
            }

            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.FACTORY_CODE IN ( " + BuildInParameterList("FACTORY_CODE_", iDic["FACTORY_CODE"].ToString(), IDic1) + ") ");
            }
            // Rows are sorted by brand code, then the configuration and color fields, then
            // COUNTMONTH, so the first row met for each key below carries its earliest month.
            strSql.Append(@" ORDER BY M.CAR_BRAND,
                                      M.FACTORY_CODE,
                                      M.BASE_SERIES_CODE,
                                      M.EIGTEEN_CODE,
                                      M.CAR_COLOR,
                                      M.INCOLOR,
                                      COUNTMONTH");
            // Runs the detail query with the same kind of parameter dictionary as the summary.
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), IDic1, "", null);
            DataTable dt1 = new DataTable();
            if (dt != null && dt.Rows.Count > 0)
            {
                dt1.Columns.Add("CAR_BRAND_CN");
                dt1.Columns.Add("FACTORY_CODE");
                dt1.Columns.Add("BASE_SERIES_CODE");
                dt1.Columns.Add("XZM");
                dt1.Columns.Add("EIGTEEN_CODE");
                dt1.Columns.Add("CAR_COLOR");
                dt1.Columns.Add("INCOLOR");
                dt1.Columns.Add("COUNTMONTH");
                dt1.Columns.Add("CAR_WEEKNO_M_ID");
                // Column index 7 is COUNTMONTH in this result.
                DateTime iDateBegin = ResolveMonth(iDic, "BEGIN_MONTH", dt, 7, true);
                DateTime iDateEnd = ResolveMonth(iDic, "END_MONTH", dt, 7, false);
                DateTime iDate = iDateBegin;
                while (iDate <= iDateEnd)
                {
                    string iMonth = iDate.ToString("yyyy-MM");
                    dt1.Columns.Add("W1" + iMonth);
                    dt1.Columns.Add("W2" + iMonth);
                    dt1.Columns.Add("W3" + iMonth);
                    dt1.Columns.Add("W4" + iMonth);
                    dt1.Columns.Add("W5" + iMonth);
                    dt1.Columns.Add("合计" + iMonth);
                    iDate = iDate.AddMonths(1);
                }
                ArrayList arrayStr = new ArrayList();
                foreach (DataRow dr in dt.Rows)
                {
                    // The key adds eighteen code, car color and interior color, so there is one
                    // output row per configuration and color pair. COUNTMONTH and CAR_WEEKNO_M_ID
                    // (columns 7 and 8) are copied from the first row of each key.
                    string cString = dr[0].ToString().Trim() + dr[1].ToString().Trim() + dr[2].ToString().Trim() + dr[3].ToString().Trim() + dr[4].ToString().Trim() + dr[5].ToString().Trim() + dr[6].ToString().Trim();
                    if (!arrayStr.Contains(cString))
                    {
                        arrayStr.Add(cString);
                        DataRow drnew = dt1.NewRow();
                        drnew[0] = dr[0].ToString().Trim();
                        drnew[1] = dr[1].ToString().Trim();
                        drnew[2] = dr[2].ToString().Trim();
                        drnew[3] = dr[3].ToString().Trim();
                        drnew[4] = dr[4].ToString().Trim();
                        drnew[5] = dr[5].ToString().Trim();
                        drnew[6] = dr[6].ToString().Trim();
                        drnew[7] = dr[7].ToString().Trim();
                        drnew[8] = dr[8].ToString().Trim();
                        dt1.Rows.Add(drnew);
                    }
                }
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt1.Rows)
                    {
                        iDate = iDateBegin;
                        while (iDate <= iDateEnd)
                        {
                            string iMonth = iDate.ToString("yyyy-MM");
                            int icount = 0;
                            for (int i = 1; i <= 5; i++)
                            {
                                string iMonthA = iDate.ToString("yyyyMMdd").Substring(0, 4) + iDate.ToString("yyyyMMdd").Substring(4, 2);
                                // Adds EIGTEEN_CODE, CAR_COLOR and INCOLOR from output columns 4–6
                                // to a filter that otherwise matches the summary's.
                                string cString = string.Format(@" CAR_BRAND_CN='{0}' AND FACTORY_CODE='{1}' AND BASE_SERIES_CODE='{2}' AND COUNTMONTH='{3}' AND WEEK_NO='{4}' 
                                   AND EIGTEEN_CODE='{5}' AND CAR_COLOR='{6}' AND INCOLOR='{7}'", dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(), iMonthA, i, dr[4].ToString().Trim(), dr[5].ToString().Trim(), dr[6].ToString().Trim());
                                string cString1 = "W" + i + iMonth;
                                DataRow[] dr1 = dt.Select(cString);
                                if (dr1 != null && dr1.Length > 0)
                                {
                                    // Takes PLANY_QTY (index 10) of the first matching row only.
                                    // Rows are not summed here, so if several plan rows share a
                                    // key, month and week, only one of them is shown and counted.
                                    dr[cString1] = dr1[0][10].ToString();
                                    if (dr1[0][10].ToString() == "")
                                    {
                                        icount = icount;
                                    }
                                    else
                                    {
                                        icount = icount + System.Convert.ToInt32(dr1[0][10].ToString());
                                    }
                                }
                                else
                                {
                                    dr[cString1] = "0";
                                    icount = icount;
                                }
                            }
                            // The month total follows the same rule as the summary: blanks and
                            // missing weeks add nothing.
                            dr["合计" + iMonth] = icount;
                            iDate = iDate.AddMonths(1);
                        }
                    }
                }
            }
            else
            {
                // For an empty result, only the nine fixed columns and the month columns are
                // built.
                dt1.Columns.Add("CAR_BRAND_CN");
                dt1.Columns.Add("FACTORY_CODE");
                dt1.Columns.Add("BASE_SERIES_CODE");
                dt1.Columns.Add("XZM");
                dt1.Columns.Add("EIGTEEN_CODE");
                dt1.Columns.Add("CAR_COLOR");
                dt1.Columns.Add("INCOLOR");
                dt1.Columns.Add("COUNTMONTH");
                dt1.Columns.Add("CAR_WEEKNO_M_ID");
                // Index 7 is passed for the fallback scan, although with no rows only explicit
                // bounds can produce month columns.
                DateTime iDateBegin = ResolveMonth(iDic, "BEGIN_MONTH", dt, 7, true);
                DateTime iDateEnd = ResolveMonth(iDic, "END_MONTH", dt, 7, false);
                DateTime iDate = iDateBegin;
                while (iDate <= iDateEnd)
                {
                    string iMonth = iDate.ToString("yyyy-MM");
                    dt1.Columns.Add("W1" + iMonth);
                    dt1.Columns.Add("W2" + iMonth);
                    dt1.Columns.Add("W3" + iMonth);
                    dt1.Columns.Add("W4" + iMonth);
                    dt1.Columns.Add("W5" + iMonth);
                    dt1.Columns.Add("合计" + iMonth);
                    iDate = iDate.AddMonths(1);
                }
            }
            return dt1;
        }

        private static string BuildInParameterList(string prefix, string list, IDictionary<string, string> parameters)
        {
            string[] items = list.Split(',');
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length check keeps a lone "'" from being unwrapped, which would ask
                // Substring for a negative length; quotes are stripped only when they wrap the
                // item at both ends.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // The key is the prefix plus the item's position, counted from zero.
                string key = prefix + i;
                if (i > 0)
                {
                    names.Append(",");
                }
                names.Append("@" + key);
                parameters[key] = item;
            }
            // The result has no surrounding parentheses; callers add them around it.
            return names.ToString();
        }

        /// <summary>
        /// Returns the first day of the "yyyy-MM" month held under key. When the key is absent or
        /// blank, the earliest (first) or latest "yyyyMM" month in column col of dt is used.
        /// </summary>
        private static DateTime ResolveMonth(IDictionary<string, string> iDic, string key, DataTable dt, int col, bool first)
        {
            // An explicit month takes priority over the data. Convert.ToDateTime parses the value
            // with the current culture.
            if (iDic.ContainsKey(key) && iDic[key].ToString().Trim() != "")
            {
                return Convert.ToDateTime(iDic[key].ToString().Trim() + "-01");
            }
            // The earliest search starts from MaxValue and the latest from MinValue. If no month
            // parses, these seeds are returned unchanged, and the callers' begin ≤ end loop then
            // adds no columns.
            DateTime result = first ? DateTime.MaxValue : DateTime.MinValue;
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    DateTime month;
                    // Rows whose text is not in exact "yyyyMM" form are skipped. For example, the
                    // values "202402" and "202311" give 1 Nov 2023 as the earliest month and 1 Feb
                    // 2024 as the latest.
                    if (DateTime.TryParseExact(dr[col].ToString().Trim(), "yyyyMM", CultureInfo.InvariantCulture, DateTimeStyles.None, out month)
                        && (first ? month < result : month > result))
                    {
                        result = month;
                    }
                }
            }
            // The returned date is always the first day of its month, since "yyyyMM" and the "-01"
            // suffix both give day 1.
            return result;
        }
    }
}
