/*
 * Reads and writes a weekly production plan. QueryCarColor and QueryInColor list the distinct
 * exterior colors and interior trims of enabled vehicle master rows, and both bind an optional
 * comma list of eighteen codes through BuildEigteenCodeInList. ImportMSByWeek checks an uploaded
 * table against master, series, factory and job-calendar data, then writes plan header and per-day
 * detail rows inside the caller's transaction. It stores each week's total on the seventh job day
 * of its block and 0 on the other six. ProcessMSData, with QueryDataJoinEmp, reads saved
 * quantities back into one row per plan key, with either 35 day columns or five week columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// 查询颜色信息
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public DataTable QueryCarColor(IDictionary<string, string> iDic)
        {
            // Starts with the enabled-master condition so that each optional filter can be added
            // with a leading AND. The join conditions and ORDER BY are appended last, because
            // ORDER BY must close the statement.
            StringBuilder setStr = new StringBuilder();
            setStr.Append(@"SELECT DISTINCT D.CAR_COLOR,B.CAR_COLOR_NAME  FROM T_VE_BU_CAR_MASTER_M M, T_VE_BU_CAR_MASTER_D D,T_MDM_CAR_COLOR B  
                    WHERE M.IS_ENABLE = '1' ");
            IDictionary<string, string> parameters = new Dictionary<string, string>();

            // EIGTEEN_CODE_LIST is a comma-separated list, and each of its items becomes its own
            // bound parameter. A blank or whitespace-only value adds no filter.
            if (iDic.ContainsKey("EIGTEEN_CODE_LIST") && iDic["EIGTEEN_CODE_LIST"].ToString().Trim() != "") //eigteen_code
            {
                setStr.Append(" AND M.EIGTEEN_CODE IN (" + BuildEigteenCodeInList(iDic["EIGTEEN_CODE_LIST"].ToString().Trim(), parameters) + ") ");
            }
            if (iDic.ContainsKey("CAR_COLOR_NAME") && iDic["CAR_COLOR_NAME"].ToString().Trim() != "")
            {
                // The name may appear anywhere in CAR_COLOR_NAME because wildcards are
                // concatenated around the parameter. The bound value is the untrimmed text, so
                // surrounding spaces take part in the match.
                setStr.Append(" AND B.CAR_COLOR_NAME LIKE '%'|| @CAR_COLOR_NAME ||'%' ");
                parameters.Add("CAR_COLOR_NAME", iDic["CAR_COLOR_NAME"].ToString());
            }

            setStr.Append(@" AND D.IS_ENABLE = '1' AND M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID 
                    AND D.CAR_COLOR=B.CAR_COLOR_CODE ORDER BY D.CAR_COLOR,B.CAR_COLOR_NAME ");

            DataTable dtResult = DBVairable.QueryDataByVairable(setStr.ToString(), parameters, "", null);

            return dtResult;
        }

        /// <summary>
        /// 将逗号分隔的车型代码列表转换为参数占位符
        /// </summary>
        private static string BuildEigteenCodeInList(string list, IDictionary<string, string> parameters)
        {
            // Empty items are not removed when splitting, so a trailing comma still yields a
            // parameter whose value is an empty string. Parameter names use the item's position,
            // which keeps them unique within one call.
            string[] items = list.Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Items wrapped in single quotes, as in an SQL literal list, are unwrapped and
                // their doubled quotes collapsed. For example 'A1' becomes A1 and 'B''2' becomes
                // B'2. A lone quote character is shorter than two characters and is kept as it is.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                string name = "EIGTEEN_CODE_" + i.ToString();
                // The indexer overwrites rather than throws, so a second call into the same
                // dictionary reuses the names EIGTEEN_CODE_0 and upward. For the two items above,
                // the method returns @EIGTEEN_CODE_0,@EIGTEEN_CODE_1.
                parameters[name] = item;
                names.Add("@" + name);
            }
            return string.Join(",", names.ToArray());
        }

        /// <summary>
        /// 查询内饰信息
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public DataTable QueryInColor(IDictionary<string, string> iDic)
        {
            // Has the same shape as QueryCarColor, but joins the detail INCOLOR to the interior
            // catalogue instead of CAR_COLOR to the color catalogue.
            StringBuilder setStr = new StringBuilder();
            setStr.Append(@"SELECT DISTINCT D.INCOLOR,B.CAR_INCOLOR_NAME FROM T_VE_BU_CAR_MASTER_M M, T_VE_BU_CAR_MASTER_D D,T_MDM_CAR_INCOLOR B  
                    WHERE M.IS_ENABLE = '1' ");

            IDictionary<string, string> parameters = new Dictionary<string, string>();

            if (iDic.ContainsKey("EIGTEEN_CODE_LIST") && iDic["EIGTEEN_CODE_LIST"].ToString().Trim() != "") //eigteen_code
            {
                setStr.Append(" AND M.EIGTEEN_CODE IN (" + BuildEigteenCodeInList(iDic["EIGTEEN_CODE_LIST"].ToString().Trim(), parameters) + ") ");
            }
            if (iDic.ContainsKey("CAR_INCOLOR_NAME") && iDic["CAR_INCOLOR_NAME"].ToString().Trim() != "")
            {
                setStr.Append(" AND B.CAR_INCOLOR_NAME LIKE '%'|| @CAR_INCOLOR_NAME ||'%' ");
                parameters.Add("CAR_INCOLOR_NAME", iDic["CAR_INCOLOR_NAME"].ToString());
            }
            setStr.Append(@" AND D.IS_ENABLE = '1' AND M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID 
                    AND D.INCOLOR=B.CAR_INCOLOR_CODE ORDER BY D.INCOLOR,B.CAR_INCOLOR_NAME ");

            DataTable dtResult = DBVairable.QueryDataByVairable(setStr.ToString(), parameters, "", null);

            return dtResult;
        }

        /// <summary>
        /// 导入车型按周统计信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void ImportMSByWeek(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Every write below goes through tran and the method never commits it, so committing
            // or rolling back is left to the caller.
            if (tran == null)
            {
                throw new ConcurrencyException("参数tran为空！");
            }
            if (dicParam == null)
            {
                throw new ConcurrencyException("dicParam 为空");
            }

            if (!dicParam.ContainsKey("TABLE"))
            {
                throw new ConcurrencyException("参数TABLE为空");
            }
            // TABLE is read with as, so a value of any other type becomes null and the first use
            // of dt.Rows fails.
            DataTable dt = dicParam["TABLE"] as DataTable;
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            // When CAR_BRAND is given, it narrows the master, series, job-calendar and job-date
            // lookups that all receive paramDic.
            if (dicParam.ContainsKey("CAR_BRAND") && !string.IsNullOrEmpty(dicParam["CAR_BRAND"].ToString()))
            {
                paramDic.Add("CAR_BRAND", dicParam["CAR_BRAND"].ToString());
            }

            // These tables are loaded once. Each uploaded row is then checked with in-memory
            // DataTable.Select filters rather than with further queries.
            DataTable dtMs = QueryMasterInfoByBrand(paramDic);
            DataTable dtSeries = this.QueryBaseSeries(paramDic);
            DataTable dtFactory = this.GetFactory();

            ArrayList arrYearMonth = new ArrayList();

            // Row 0 is skipped here and in every later pass over dt, so data starts at row 1. The
            // columns used are: 0 brand, 1 factory, 5–7 the three parts joined into the eighteen
            // code, 8 color, 9 interior, and 11 and 12 the values later stored as PLAN_YEAR and
            // PLAN_MONTH.
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                //验证品牌不能为空
                DataRow[] arrSeries = dtSeries.Select(" CAR_BRAND='" + dt.Rows[i][0].ToString().Trim() + "'");
                if (arrSeries.Length < 1)
                {
                    throw new DataAccessException(string.Format("品牌：{0}不存在", dt.Rows[i]["CAR_BRAND"].ToString()));
                }

                // The factory is matched against ATTRIBUTE1 of the factory table, and its value is
                // neither trimmed nor upper-cased.
                DataRow[] arrFactory = dtFactory.Select(" ATTRIBUTE1='" + dt.Rows[i][1].ToString() + "'");
                if (arrFactory.Length < 1)
                {
                    throw new DataAccessException(string.Format("工厂:{0}不存在", dt.Rows[i][1].ToString()));
                }
                //验证生产实绩是否存在
                string eigteeCode = dt.Rows[i][5].ToString().Trim() + dt.Rows[i][6].ToString().Trim() + dt.Rows[i][7].ToString().Trim();
                // The combination of eighteen code, color and interior is compared upper-cased, so
                // it must exist in that form in dtMs.
                DataRow[] arrMaster = dtMs.Select(" EIGTEEN_CODE='" + eigteeCode.ToUpper() + "' and CAR_COLOR='" + dt.Rows[i][8].ToString().Trim().ToUpper() + "' and INCOLOR='" + dt.Rows[i][9].ToString().Trim().ToUpper() + "'");
                if (arrMaster.Length < 1)
                {
                    throw new DataAccessException(string.Format("车型:{0}，颜色:{1},内饰:{2}不存在", dt.Rows[i][5].ToString() + dt.Rows[i][6].ToString() + dt.Rows[i][7].ToString(),
                                                                                                    dt.Rows[i][8].ToString(),
                                                                                                    dt.Rows[i][9].ToString()));
                }

                arrYearMonth.Add(dt.Rows[i][11].ToString() + dt.Rows[i][12].ToString());
            }

            //导入数据不是一月的数据
            for (int i = 0; i < arrYearMonth.Count - 1; i++)
            {
                if (arrYearMonth[i].ToString() != arrYearMonth[i + 1].ToString())
                {
                    throw new DataAccessException(string.Format("导入数据不是一个月的数据!"));
                }
            }


            DataTable dtJobdata = GetDateGroup(paramDic);
            // Year and period are taken from row 1, the first data row. The period is left-padded
            // to two digits, so '5' and '05' both become '05', which keeps yearMonth + week a
            // fixed-width number.
            string yearMonth = dt.Rows[1][11].ToString();
            string week = dt.Rows[1][12].ToString().Length < 2 ? "0" + dt.Rows[1][12].ToString() : dt.Rows[1][12].ToString();
            DataTable dateNow = QueryObjYearAndWeek_New();   //切换周对应年和月

            try
            {
                // Concatenating and converting turns the current processing year and period into
                // one integer, so a plain greater-than means the import targets an earlier period.
                // For example, year part 3 with period 05 gives 305. A non-numeric part falls into
                // the general catch and is reported as a format error, while the period check's
                // own exception is rethrown unchanged.
                if (Convert.ToInt32(dateNow.Rows[0]["JOB_YEAR"].ToString() + dateNow.Rows[0]["JOB_MONTH"].ToString()) > Convert.ToInt32(yearMonth + week))
                {
                    throw new DataAccessException(string.Format("导入数据中处理对象周对应年月已经过时!"));
                }
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(string.Format("导入数据中处理对象周对应年月错误请确认!"));
            }

            //取出处理对象周业务日期
            DataRow[] jobData = dtJobdata.Select(string.Format(" JOB_YEAR = '{0}' AND JOB_MONTH = '{1}' ", yearMonth, week));
            if (jobData.Length < 1)
            {
                throw new DataAccessException(string.Format("导入数据是非处理对象周数据!"));
            }

            // beginDay opens the processing window. Days before it are skipped by both write
            // loops, and it is also the cut-off passed to DeleteOldPlanData.
            DateTime beginDay = Convert.ToDateTime(this.GetJobDate(paramDic).Rows[0]["JOB_DATE"].ToString());      //处理对象起始日

            // The table may have at most 18 columns: the 13 key columns 0–12 plus up to five
            // weekly quantity columns 13–17.
            if (dt.Columns.Count > 18)
            {
                throw new DataAccessException(string.Format("导入数据不是按周统计数据。"));
            }

            ArrayList newList = new ArrayList();
            ArrayList upDateList = new ArrayList();
            ArrayList baseList = new ArrayList();
            ArrayList dateHosList = new ArrayList();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("PLAN_YEAR", yearMonth);
            param.Add("PLAN_MONTH", week);
            // dtModelMain holds the plan rows already saved for this year and period. Each
            // uploaded row is matched against it to decide between insert and update.
            DataTable dtModelMain = GetCompareData(param);

            ArrayList repeatList = new ArrayList();
            // The duplicate key joins the upper-cased columns 0, 1, 2 and 5–9 without trimming and
            // leaves out 3, 4 and 10. Rows that differ only in those three columns still count as
            // duplicates. The number reported is i + 1, so data row 1 is reported as 2.
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                string repeatstr = dt.Rows[i][0].ToString().ToUpper() + dt.Rows[i][1].ToString().ToUpper()
                                         + dt.Rows[i][2].ToString().ToUpper() + dt.Rows[i][5].ToString().ToUpper()
                                         + dt.Rows[i][6].ToString().ToUpper() + dt.Rows[i][7].ToString().ToUpper()
                                         + dt.Rows[i][8].ToString().ToUpper() + dt.Rows[i][9].ToString().ToUpper();
                if (repeatList.Contains(repeatstr))
                {
                    throw new DataAccessException(string.Format("第{0}有重复数据。", (i + 1).ToString()));
                }
                else
                {
                    repeatList.Add(repeatstr);
                }
                // A match must agree on all eleven key columns 0–10, each trimmed and upper-cased.
                DataRow[] pDataRow = dtModelMain.Select("  CAR_BRAND='" + dt.Rows[i][0].ToString().Trim().ToUpper() + "'"
                                                      + " and FACTORY_CODE='" + dt.Rows[i][1].ToString().Trim().ToUpper() + "'"
                                                      + " and BASE_SERIES_CODE='" + dt.Rows[i][2].ToString().Trim().ToUpper() + "'"
                                                      + " and PRODUCE_CONFIG_CODE='" + dt.Rows[i][3].ToString().Trim().ToUpper() + "'"
                                                      + " and PRODUCE_TYPE='" + dt.Rows[i][4].ToString().Trim().ToUpper() + "'"
                                                      + " and EIGTEEN_CODE='" + dt.Rows[i][5].ToString().Trim().ToUpper()
                                                                                + dt.Rows[i][6].ToString().Trim().ToUpper()
                                                                                + dt.Rows[i][7].ToString().Trim().ToUpper() + "'"
                                                      + " and CAR_COLOR='" + dt.Rows[i][8].ToString().Trim().ToUpper() + "'"
                                                      + " and INCOLOR='" + dt.Rows[i][9].ToString().Trim().ToUpper() + "'"
                                                      + " and PRODUCT_LINE_DIFF='" + dt.Rows[i][10].ToString().Trim().ToUpper() + "'");

                // Only a row matching at least one saved plan row goes to the update list; no
                // match sends it to the insert list.
                if (pDataRow.Length > 0)
                {
                    upDateList.Add(dt.Rows[i]);     //导入数据中排产信息表中存在的数据
                    // Both branches add a code only when it is not yet present, so baseList ends
                    // up holding each matched base series once.
                    if (baseList.Count > 0)           //基本车系数目只会越来越多不会被删当然就不会影响以前的数据
                    {
                        if (!baseList.Contains(pDataRow[0]["BASE_SERIES_CODE"].ToString()))
                        {
                            baseList.Add(pDataRow[0]["BASE_SERIES_CODE"].ToString());
                        }
                    }
                    else
                    {
                        baseList.Add(pDataRow[0]["BASE_SERIES_CODE"].ToString());
                    }

                    // dateHosList stays parallel to upDateList: at each index it holds the header
                    // ID of the first matching saved row.
                    dateHosList.Add(pDataRow[0]["DATE_HOS_M_ID"].ToString());        //导入数据中排产信息表中存在的数据的ID
                }
                else
                {
                    newList.Add(dt.Rows[i]);        //导入数据中数据的ID在排产信息表中不存在
                }
            }


            // This loop runs before any row is written, and only for base series that have at
            // least one matched row. Series that appear only in new rows are never passed to
            // DeleteOldPlanData. param is reused, so its keys are overwritten on each pass.
            for (int i = 0; i < baseList.Count; i++)        //清除所有计划数据
            {
                param["BASE_SERIES_CODE"] = baseList[i].ToString();
                param["PLANDAYS"] = beginDay.ToString("yyyy-MM-dd");
                param["PLANYEARMONTH"] = param["PLAN_YEAR"] + param["PLAN_MONTH"].ToString();
                DeleteOldPlanData(tran, param);
            }

            for (int i = 0; i < newList.Count; i++)     //插入新数据
            {
                string dhmii = string.Empty;
                int iCount = 0;
                // j indexes all of jobData, including the days before beginDay that are skipped.
                // The week column is therefore chosen by the day's position in the whole period,
                // not its position in the window.
                for (int j = 0; j < jobData.Length; j++)
                {
                    string jobday = jobData[j]["JOB_DATE"].ToString();
                    if (Convert.ToDateTime(jobday) >= beginDay)
                    {
                        iCount++;
                        // The header is created on the first day inside the window. A row with no
                        // job day on or after beginDay gets neither a header nor any details.
                        if (iCount == 1)
                        {
                            Dictionary<string, string> m_param = new Dictionary<string, string>();
                            m_param["CAR_BRAND"] = ((DataRow)newList[i])[0].ToString().Trim().ToUpper();
                            m_param["FACTORY_CODE"] = ((DataRow)newList[i])[1].ToString().Trim().ToUpper();
                            m_param["BASE_SERIES_CODE"] = ((DataRow)newList[i])[2].ToString().Trim().ToUpper();
                            m_param["PRODUCE_CONFIG_CODE"] = ((DataRow)newList[i])[3].ToString().Trim().ToUpper();
                            m_param["PRODUCE_TYPE"] = ((DataRow)newList[i])[4].ToString().Trim().ToUpper();
                            m_param["EIGTEEN_CODE"] = ((DataRow)newList[i])[5].ToString().Trim().ToUpper()
                                                        + ((DataRow)newList[i])[6].ToString().Trim().ToUpper()
                                                        + ((DataRow)newList[i])[7].ToString().Trim().ToUpper();
                            m_param["CAR_COLOR"] = ((DataRow)newList[i])[8].ToString().Trim().ToUpper();
                            m_param["INCOLOR"] = ((DataRow)newList[i])[9].ToString().Trim().ToUpper();
                            m_param["PRODUCT_LINE_DIFF"] = ((DataRow)newList[i])[10].ToString().Trim().ToUpper();
                            m_param["PLAN_YEAR"] = yearMonth;
                            m_param["PLAN_MONTH"] = week;
                            // USER_ID must be present in dicParam; otherwise the indexer throws as
                            // soon as any row is written.
                            m_param["USER_ID"] = dicParam["USER_ID"].ToString().Trim();
                            AddInDateHosM(tran, m_param);

                            // The new header's ID is read back from m_param, so AddInDateHosM has
                            // to store it there under DATE_HOS_M_ID, or this read throws.
                            dhmii = m_param["DATE_HOS_M_ID"];
                        }//end if (iCount == 1)

                        int multiple = 7;

                        // A week is seven job days, so day j reads column 13 + j / 7; for example,
                        // j = 9 reads column 14, the second week. With at most 18 columns, j can
                        // reach 34, which allows at most 35 job days in the period.
                        string hosqty = ((DataRow)newList[i])[j / multiple + 13].ToString();

                        // Every day in the window checks its week cell, so a blank week cell fails
                        // the import even on days that would store 0.
                        if (string.IsNullOrEmpty(hosqty))
                        {
                            throw new DataAccessException(string.Format("数据不能为空!"));
                        }

                        Dictionary<string, string> d_param = new Dictionary<string, string>();
                        d_param["DATE_HOS_M_ID"] = dhmii;
                        d_param["PLAN_DAYS"] = Convert.ToDateTime(jobData[j]["JOB_DATE"]).ToString("yyyy-MM-dd");
                        d_param["PLANY_QTY"] = hosqty;
                        d_param["JOB_WEEK"] = jobData[j]["WEEK_NO"].ToString().Trim();
                        d_param["USER_ID"] = dicParam["USER_ID"].ToString().Trim();
                        // Only the seventh day of each seven-day block (j = 6, 13, 20, ...)
                        // receives the week's quantity, and the other six days receive 0. Summing
                        // a week's detail rows therefore gives back the imported figure.
                        if (j % multiple == 6)
                        {
                            AddInHosD(tran, d_param);
                        }
                        else
                        {
                            d_param["PLANY_QTY"] = "0";
                            AddInHosD(tran, d_param);
                        }
                    }//beginDay
                }
            }


            // Matched rows keep their existing header. New detail rows are written under
            // dateHosList[i] with the same day-to-column and seventh-day rules, and this happens
            // after the deletion loop has run.
            for (int i = 0; i < upDateList.Count; i++)      //更新数据
            {
                int multiple = 7;
                for (int j = 0; j < jobData.Length; j++)
                {
                    if (Convert.ToDateTime(jobData[j]["JOB_DATE"].ToString()) >= beginDay)
                    {
                        string hosqty = ((DataRow)upDateList[i])[j / multiple + 13].ToString();
                        if (string.IsNullOrEmpty(hosqty))
                        {
                            throw new DataAccessException(string.Format("第行的数据不能为空!"));
                        }
                        Dictionary<string, string> d_param = new Dictionary<string, string>();
                        d_param["DATE_HOS_M_ID"] = dateHosList[i].ToString();
                        d_param["PLAN_DAYS"] = Convert.ToDateTime(jobData[j]["JOB_DATE"]).ToString("yyyy-MM-dd");

                        if (j % multiple == 6)
                        {
                            d_param["PLANY_QTY"] = hosqty;
                        }
                        else
                        {
                            d_param["PLANY_QTY"] = "0";
                        }

                        d_param["JOB_WEEK"] = jobData[j]["WEEK_NO"].ToString();
                        d_param["USER_ID"] = dicParam["USER_ID"].ToString();
                        AddInHosD(tran, d_param);
                    }
                }//end for j
            }
        }

        /// <summary>
        /// Builds one output row per dtMain plan row for each month from BEGIN_MONTH to END_MONTH.
        /// A missing TYPE or TYPE '2' selects 35 per-day columns filled from QueryDataJoinEmp. Any
        /// other TYPE selects W1–W5, whose values are week totals summed from dtAll.
        /// </summary>
        public DataTable ProcessMSData(DataTable dtAll, DataTable dtMain, DataTable dtWeek, IDictionary<string, string> dicParam)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("CAR_BRAND");
            dt.Columns.Add("FACTORY_CODE");
            dt.Columns.Add("BASE_SERIES_CODE");
            dt.Columns.Add("PRODUCE_CONFIG_CODE");
            dt.Columns.Add("PRODUCE_TYPE");
            dt.Columns.Add("TYPE");
            dt.Columns.Add("BASE");
            dt.Columns.Add("SEP");
            dt.Columns.Add("CAR_COLOR");
            dt.Columns.Add("INCOLOR");
            dt.Columns.Add("PRODUCT_LINE_DIFF");
            dt.Columns.Add("PLAN_YEAR");
            dt.Columns.Add("PLAN_MONTH");


            // The per-day column names '1' to '35' are the same strings that strColumns holds
            // below.
            if (!dicParam.ContainsKey("TYPE") || dicParam["TYPE"] == "2")
            {
                for (int i = 1; i < 36; i++)
                {
                    dt.Columns.Add(i.ToString());
                }
            }
            else
            {
                dt.Columns.Add("W1");
                dt.Columns.Add("W2");
                dt.Columns.Add("W3");
                dt.Columns.Add("W4");
                dt.Columns.Add("W5");
            }

            // With no data, the caller still receives the full column layout with no rows.
            if (dtAll.Rows.Count < 1)
            {
                return dt;
            }

            ArrayList arrYearMonth = new ArrayList();
            // BEGIN_MONTH and END_MONTH are year-month strings, and appending '-01' turns them
            // into first-of-month dates. END_MONTH must not precede BEGIN_MONTH, because the loop
            // stops only when stepping forward one month at a time lands on it exactly. Equal
            // values give a one-month list.
            DateTime bDate = Convert.ToDateTime(dicParam["BEGIN_MONTH"] + "-01");
            DateTime eDate = Convert.ToDateTime(dicParam["END_MONTH"] + "-01");
            arrYearMonth.Add(bDate.ToString("yyyy-MM"));
            while (bDate != eDate)
            {
                bDate = bDate.AddMonths(1);
                arrYearMonth.Add(bDate.ToString("yyyy-MM"));
            }

            string[] strColumns = new string[35];
            for (int i = 0; i < 35; i++)
            {
                strColumns[i] = (i + 1).ToString();
            }

            for (int i = 0; i < arrYearMonth.Count; i++)
            {
                string dt_Main = arrYearMonth[i].ToString();
                // dtMain's PLANDATE and dtWeek's JOBDATE are compared with yyyy-MM text, so both
                // tables must use that format. dr_Week is sorted by WEEK_NO, so W1 receives the
                // lowest week number.
                DataRow[] dr_Main = dtMain.Select(" PLANDATE= '" + dt_Main + "'"); //取出所有该月数据

                DataRow[] dr_Week = dtWeek.Select(" JOBDATE='" + dt_Main + "'", "WEEK_NO ASC");
                for (int j = 0; j < dr_Main.Length; j++)
                {
                    DataRow dr = dt.NewRow();
                    //填充抬头
                    dr["CAR_BRAND"] = dr_Main[j]["CAR_BRAND"];
                    dr["FACTORY_CODE"] = dr_Main[j]["FACTORY_CODE"];
                    dr["BASE_SERIES_CODE"] = dr_Main[j]["BASE_SERIES_CODE"];
                    dr["PRODUCE_CONFIG_CODE"] = dr_Main[j]["PRODUCE_CONFIG_CODE"];
                    dr["PRODUCE_TYPE"] = dr_Main[j]["PRODUCE_TYPE"];
                    dr["TYPE"] = dr_Main[j]["TYPE"];
                    dr["BASE"] = dr_Main[j]["BASE"];
                    dr["SEP"] = dr_Main[j]["SEP"];
                    dr["CAR_COLOR"] = dr_Main[j]["CAR_COLOR"];
                    dr["INCOLOR"] = dr_Main[j]["INCOLOR"];
                    dr["PRODUCT_LINE_DIFF"] = dr_Main[j]["PRODUCT_LINE_DIFF"];
                    dr["PLAN_YEAR"] = dr_Main[j]["PLAN_YEAR"];
                    dr["PLAN_MONTH"] = dr_Main[j]["PLAN_MONTH"];

                    //查询所有的生产数据
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param["JOB_MONTH"] = arrYearMonth[i].ToString();
                    param["CAR_BRAND"] = dr_Main[j]["CAR_BRAND"].ToString();
                    param["FACTORY_CODE"] = dr_Main[j]["FACTORY_CODE"].ToString();
                    param["BASE_SERIES_CODE"] = dr_Main[j]["BASE_SERIES_CODE"].ToString();
                    param["PRODUCE_CONFIG_CODE"] = dr_Main[j]["PRODUCE_CONFIG_CODE"].ToString();
                    param["PRODUCE_TYPE"] = dr_Main[j]["PRODUCE_TYPE"].ToString();
                    // The eighteen code is rebuilt from its three parts TYPE, BASE and SEP, the
                    // same way the import joins columns 5–7.
                    param["EIGTEEN_CODE"] = dr_Main[j]["TYPE"].ToString() + dr_Main[j]["BASE"].ToString() + dr_Main[j]["SEP"].ToString();
                    param["CAR_COLOR"] = dr_Main[j]["CAR_COLOR"].ToString();
                    param["INCOLOR"] = dr_Main[j]["INCOLOR"].ToString();
                    param["PRODUCT_LINE_DIFF"] = dr_Main[j]["PRODUCT_LINE_DIFF"].ToString();

                    // The result has one row per job day of the month in date order, so row k
                    // fills day column k + 1.
                    DataTable dt_All = QueryDataJoinEmp(param);

                    if (!dicParam.ContainsKey("TYPE") || dicParam["TYPE"] == "2")
                    {
                        //添加数据
                        for (int k = 0; k < 28; k++)
                        {
                            dr[strColumns[k]] = dt_All.Rows[k]["PLANY_QTY"];
                        }
                        if (dt_All.Rows.Count > 28)
                        {
                            dr["29"] = dt_All.Rows[28]["PLANY_QTY"];
                            dr["30"] = dt_All.Rows[29]["PLANY_QTY"];
                            dr["31"] = dt_All.Rows[30]["PLANY_QTY"];
                            dr["32"] = dt_All.Rows[31]["PLANY_QTY"];
                            dr["33"] = dt_All.Rows[32]["PLANY_QTY"];
                            dr["34"] = dt_All.Rows[33]["PLANY_QTY"];
                            dr["35"] = dt_All.Rows[34]["PLANY_QTY"];
                        }
                        else
                        {
                            //如果没有就补足位数
                            for (int k = 28; k < 35; k++)
                            {
                                dr[strColumns[k]] = "0";
                            }
                        }
                    }
                    else
                    {
                        //根据dataweek更改生产数量
                        for (int k = 0; k < dr_Week.Length; k++)
                        {
                            // A week without PASS_COUNT_WEEK is shown blank rather than as 0.
                            if (dr_Week[k]["PASS_COUNT_WEEK"].ToString() == "")
                            {
                                dr["W" + (k + 1)] = "";
                            }
                            else
                            {
                                // Sums every matching detail row of dtAll for that week. JOB_WEEK
                                // is compared as a number and the other keys as text, and brand is
                                // not part of the filter. This filter reads dr_Main's EIGTEEN_CODE
                                // column, so dtMain must carry it alongside TYPE, BASE and SEP.
                                // Because the import stores each week's total on one day and zeros
                                // on the others, the sum equals the imported figure.
                                DataRow[] drjobtime = dtAll.Select("JOB_WEEK =" + dr_Week[k]["WEEK_NO"].ToString()
                                                                        + " AND PLAN_YEAR='" + dr_Main[j]["PLAN_YEAR"].ToString() + "'"
                                                                        + " and PLAN_MONTH='" + dr_Main[j]["PLAN_MONTH"] + "'"
                                                                        + " and FACTORY_CODE='" + dr_Main[j]["FACTORY_CODE"] + "'"
                                                                        + " and BASE_SERIES_CODE='" + dr_Main[j]["BASE_SERIES_CODE"] + "'"
                                                                        + " and PRODUCE_CONFIG_CODE='" + dr_Main[j]["PRODUCE_CONFIG_CODE"] + "'"
                                                                        + " and PRODUCE_TYPE='" + dr_Main[j]["PRODUCE_TYPE"] + "'"
                                                                        + " and EIGTEEN_CODE='" + dr_Main[j]["EIGTEEN_CODE"] + "'"
                                                                        + " and CAR_COLOR='" + dr_Main[j]["CAR_COLOR"] + "'"
                                                                        + " and INCOLOR='" + dr_Main[j]["INCOLOR"] + "'"
                                                                        + " and PRODUCT_LINE_DIFF='" + dr_Main[j]["PRODUCT_LINE_DIFF"] + "'");

                                int qty = 0;
                                foreach (DataRow item in drjobtime) //相同时间
                                {
                                    qty += Convert.ToInt32(item["PLANY_QTY"]);
                                }

                                dr["W" + (k + 1)] = qty.ToString();
                            }
                        }
                        // A four-week month sets W5 to an empty string.
                        if (dr_Week.Length == 4)
                        {
                            dr["W5"] = "";
                        }



                    }
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// [3]联表查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDataJoinEmp(IDictionary<string, string> dicParam)
        {
            // The IN lists bind their items into a copy, leaving the caller's dictionary as it was.
            dicParam = new Dictionary<string, string>(dicParam);
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Subquery A is the job-day calendar, and ROW_NUMBER restarts at 1 for each JOB_YEAR
            // and JOB_MONTH, ordered by date.
            sqlQuery.Sql(@"SELECT N_NUM,
                               CAR_BRAND,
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
                               NVL(PLANY_QTY, 0) PLANY_QTY,
                               PLAN_DAYS,
                               JOB_WEEK
                          FROM (SELECT ROW_NUMBER() OVER(PARTITION BY JOB_YEAR, JOB_MONTH ORDER BY D.JOB_DATE) AS N_NUM,
                                       D.JOB_DATE,
                                       M.JOB_YEAR,
                                       M.JOB_MONTH,
                                       D.WEEK_NO
                                  FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                 WHERE M.EMP_M_ID = D.EMP_M_ID
                                   AND M.IS_ENABLE = '1'
                                   AND D.IS_ENABLE = '1'");
            sqlQuery.Sql("CAR_BRAND",
                         "                AND M.CAR_BRAND = @CAR_BRAND",
                         DbDataType.VarChar);
            // The LEFT JOIN keeps every calendar day even when no plan detail falls on it, and NVL
            // in the outer select then reports 0.
            sqlQuery.Sql(@"        ORDER BY D.JOB_DATE ASC) A
                          LEFT JOIN (SELECT MS.CAR_BRAND,
                                            MS.FACTORY_CODE,
                                            MS.BASE_SERIES_CODE,
                                            MS.PRODUCE_CONFIG_CODE,
                                            MS.PRODUCE_TYPE,
                                            MS.EIGTEEN_CODE,
                                            MS.CAR_COLOR,
                                            MS.INCOLOR,
                                            MS.PRODUCT_LINE_DIFF,
                                            MS.PLAN_YEAR,
                                            MS.PLAN_MONTH,
                                            MS.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                            DS.PLANY_QTY,
                                            DS.PLAN_DAYS,
                                            DS.JOB_WEEK
                                       FROM T_VE_BU_DATE_HOS_M MS, T_VE_BU_DATE_HOS_D DS
                                      WHERE MS.DATE_HOS_M_ID = DS.DATE_HOS_M_ID
                                        AND MS.IS_ENABLE = '1'
                                        AND DS.IS_ENABLE = '1'
                        ");
            sqlQuery.Sql("CAR_BRAND",
                         "                AND MS.CAR_BRAND = @CAR_BRAND",
                         DbDataType.VarChar);

            // The filters from here through PRODUCT_LINE_DIFF sit inside the joined plan subquery.
            // They narrow which plan rows attach to a day, not which days are returned, so a key
            // that matches nothing gives 0 quantities rather than fewer rows.
            if (dicParam.ContainsKey("FACTORY_CODE")
                && !string.IsNullOrEmpty(dicParam["FACTORY_CODE"]))
            {
                // BuildInParameters receives the copied dictionary, and the text it returns
                // becomes the contents of IN( ). CAR_COLOR and INCOLOR below are handled the same
                // way.
                sqlQuery.Sql("                AND MS.FACTORY_CODE IN( " + BuildInParameters(dicParam["FACTORY_CODE"], "FACTORY_CODE", dicParam) + ")");
            }
            if (dicParam.ContainsKey("BASE_SERIES_CODE")
                && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE"]))
            {
                sqlQuery.Sql("                AND MS.BASE_SERIES_CODE IN( " + BuildInParameters(dicParam["BASE_SERIES_CODE"], "BASE_SERIES_CODE", dicParam) + ")");
            }
            sqlQuery.Sql("PRODUCE_CONFIG_CODE",
                         "                AND PRODUCE_CONFIG_CODE = @PRODUCE_CONFIG_CODE",
                         DbDataType.VarChar);
            sqlQuery.Sql("PRODUCE_TYPE",
                         "                AND PRODUCE_TYPE = @PRODUCE_TYPE",
                         DbDataType.VarChar);
            sqlQuery.Sql("EIGTEEN_CODE",
                         "                AND EIGTEEN_CODE = @EIGTEEN_CODE",
                         DbDataType.VarChar);
            if (dicParam.ContainsKey("CAR_COLOR")
                && !string.IsNullOrEmpty(dicParam["CAR_COLOR"]))
            {
                sqlQuery.Sql("                AND CAR_COLOR IN( " + BuildInParameters(dicParam["CAR_COLOR"], "CAR_COLOR", dicParam) + ")");
            }
            if (dicParam.ContainsKey("INCOLOR")
                && !string.IsNullOrEmpty(dicParam["INCOLOR"]))
            {
                sqlQuery.Sql("                AND INCOLOR IN( " + BuildInParameters(dicParam["INCOLOR"], "INCOLOR", dicParam) + ")");
            }

            sqlQuery.Sql("PRODUCT_LINE_DIFF",
                         "                AND PRODUCT_LINE_DIFF = @PRODUCT_LINE_DIFF",
                         DbDataType.VarChar);
            // A plan detail is attached to the calendar day whose JOB_DATE equals its PLAN_DAYS.
            sqlQuery.Sql(@"              ORDER BY DS.PLAN_DAYS ASC) D ON A.JOB_DATE = D.PLAN_DAYS
                        ");
            // JOB_MONTH is compared with the calendar's year || '-' || month. ProcessMSData passes
            // yyyy-MM strings here.
            sqlQuery.Sql("JOB_MONTH",
                         "   WHERE  A.JOB_YEAR || '-' || A.JOB_MONTH = @JOB_MONTH",
                         DbDataType.VarChar);
            // Ordering by N_NUM keeps the rows in date order within each month, which is what lets
            // ProcessMSData map row k to day column k + 1.
            sqlQuery.Sql(@" ORDER BY A.JOB_YEAR, A.JOB_MONTH, N_NUM
                        ");
            return sqlQuery.Query(dicParam, null);
        }
    }
}
