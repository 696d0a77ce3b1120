/*
 * Builds the OCF production-state grid and provides lookups and settings updates for the
 * over-house fill screens, all through SqlQueryParser queries in Oracle SQL. GetOCFOrderStateInfo
 * places the first cell of GetMinDateMonthInfo's result in the caller's dictionary under
 * PLAN_PRODUCE_DATE. It then fetches the main, time-slot and detail tables and pivots them into
 * three rows per model, with one column per day or per week. The two three-month queries share one
 * plan-month window and inline a quoted brand list built by QuoteBrandList. The remaining methods
 * read or write the single parameter row in T_CYVATRA_SYS_INFO, or return filtered master, box and
 * recognition data; each builds its SQL as a fixed head, then optional filters, then any ORDER BY.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Collections;
using System.Data.SqlClient;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {    

        /// <summary>
        /// 获取OCF生产信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetOCFOrderStateInfo(IDictionary<string, string> dicData)
        {
            // The first cell of the first row, if there is one, becomes PLAN_PRODUCE_DATE in the
            // caller's own dictionary before the three lookups below receive it. Add throws if
            // that key is already present, so the same dictionary cannot be passed in twice
            // unchanged. A null or empty result adds no key.
            DataTable dt0 = GetMinDateMonthInfo();
            if (dt0 != null && dt0.Rows.Count > 0)
            {
                dicData.Add("PLAN_PRODUCE_DATE", dt0.Rows[0][0].ToString());
            }
            // All three tables are fetched before any layout decision, so both SHOW_TYPE branches
            // work from the same data; dtDetail is searched only when time slots exist.
            DataTable dtMain = GetOCFOrderStateMainInfo(dicData);
            DataTable dtQuantum = GetOCFOrderStateTimQuantum(dicData);
            DataTable dtDetail = GetOCFOrderStateDetailInfo(dicData);

            // SHOW_TYPE must be present or the indexer throws; "1" selects the daily layout, and
            // every other value selects the weekly one.
            String type = dicData["SHOW_TYPE"].ToString();

            DataTable dataTable = new DataTable();

            // These six identity columns are shared by both layouts. Columns added without a type
            // hold strings, so the detail values and the "0" fillers below are stored as text.
            dataTable.Columns.Add("CAR_BRAND_CN");
            dataTable.Columns.Add("FACTORY_CODE");
            dataTable.Columns.Add("BASE_SERIES_CODE");
            dataTable.Columns.Add("BOX_CODE");
            dataTable.Columns.Add("RECOGNITION_CODE");
            dataTable.Columns.Add("PROJECT");

            //根据要出的数据，动态填充列
            if (type == "1")
            {
                int i;
                //添加时间列
                if (dtQuantum != null && dtQuantum.Rows.Count > 0)
                {
                    for (i = 0; i < dtQuantum.Rows.Count; i++)
                    {
                        // Each time slot becomes one column named from MONTHS, WEEK and DAY with
                        // every hyphen removed. Two slots producing the same name make Columns.Add
                        // throw a DuplicateNameException. The inner loop must rebuild exactly this
                        // name to address the cell.
                        dataTable.Columns.Add((dtQuantum.Rows[i]["MONTHS"].ToString() + dtQuantum.Rows[i]["WEEK"].ToString() + dtQuantum.Rows[i]["DAY"].ToString()).Replace("-", ""));
                    }
                }

                //这个循环，为每种型号添加三行（OCF、订单、余量）
                if (dtMain != null && dtMain.Rows.Count > 0)
                {
                    DataRow newRowSeries = null;
                    DataRow newRowOCF = null;
                    DataRow newRowOrder = null;
                    for (i = 0; i < dtMain.Rows.Count; i++)
                    {
                        // The three rows for each main-table model share the five identity values.
                        // They are labelled OCF, 订单 and 余量 and later take OCF_TOTAL_NUMBER,
                        // ASSIGN_NUMBER and AVG_NUM respectively from the matching detail row.
                        // With no time slots they carry only the six fixed columns.
                        newRowSeries = dataTable.NewRow();
                        newRowOCF = dataTable.NewRow();
                        newRowOrder = dataTable.NewRow();
                        newRowSeries["CAR_BRAND_CN"] = newRowOCF["CAR_BRAND_CN"] = newRowOrder["CAR_BRAND_CN"] = dtMain.Rows[i]["CAR_BRAND_CN"];
                        newRowSeries["FACTORY_CODE"] = newRowOCF["FACTORY_CODE"] = newRowOrder["FACTORY_CODE"] = dtMain.Rows[i]["FACTORY_CODE"];
                        newRowSeries["BASE_SERIES_CODE"] = newRowOCF["BASE_SERIES_CODE"] = newRowOrder["BASE_SERIES_CODE"] = dtMain.Rows[i]["BASE_SERIES_CODE"];
                        newRowSeries["BOX_CODE"] = newRowOCF["BOX_CODE"] = newRowOrder["BOX_CODE"] = dtMain.Rows[i]["BOX_CODE"];
                        newRowSeries["RECOGNITION_CODE"] = newRowOCF["RECOGNITION_CODE"] = newRowOrder["RECOGNITION_CODE"] = dtMain.Rows[i]["RECOGNITION_CODE"];
                        newRowSeries["PROJECT"] = "OCF";
                        newRowOCF["PROJECT"] = "订单";
                        newRowOrder["PROJECT"] = "余量";
                        String ymonth;
                        String monthDay;
                        DataRow[] rows;
                        if (dtQuantum != null && dtQuantum.Rows.Count > 0)
                        {
                            for (int j = 0; j < dtQuantum.Rows.Count; j++)
                            {
                                //将年月、周、天拼起来，形成列名；用年月+天，与明细的日期去匹配
                                ymonth = (dtQuantum.Rows[j]["MONTHS"].ToString() + dtQuantum.Rows[j]["WEEK"].ToString() + dtQuantum.Rows[j]["DAY"].ToString()).Replace("-", "");
                                // The lookup key leaves out the week: MONTHS and DAY with hyphens
                                // removed must equal the detail row's PLAN_PRODUCE_DATE text
                                // exactly. If the two queries format these differently, every cell
                                // stays at "0".
                                monthDay = (dtQuantum.Rows[j]["MONTHS"].ToString() + dtQuantum.Rows[j]["DAY"].ToString()).Replace("-", "");
                                // Detail rows are matched on factory, series, box and recognition
                                // code plus that date. When several rows match, only the first is
                                // used; when none match, the three cells are set to "0" rather
                                // than left null.
                                rows = dtDetail.Select(" FACTORY_CODE='" + newRowSeries["FACTORY_CODE"].ToString() + "' AND BASE_SERIES_CODE='" + newRowSeries["BASE_SERIES_CODE"].ToString() + "' AND BOX_CODE='" + newRowSeries["BOX_CODE"].ToString() + "' AND RECOGNITION_CODE='" + newRowSeries["RECOGNITION_CODE"].ToString() + "' AND PLAN_PRODUCE_DATE ='" + monthDay + "' ");
                                if (rows != null && rows.Length > 0)
                                {
                                    newRowSeries[ymonth] = rows[0]["OCF_TOTAL_NUMBER"];
                                    newRowOCF[ymonth] = rows[0]["ASSIGN_NUMBER"];
                                    newRowOrder[ymonth] = rows[0]["AVG_NUM"];
                                }
                                else
                                {
                                    newRowSeries[ymonth] = "0";
                                    newRowOCF[ymonth] = "0";
                                    newRowOrder[ymonth] = "0";
                                }
                            }
                        }
                        // Rows are added in the fixed order OCF, 订单, 余量, so each model appears as
                        // three consecutive rows. A null or empty main table gives a table with
                        // columns but no rows.
                        dataTable.Rows.Add(newRowSeries);
                        dataTable.Rows.Add(newRowOCF);
                        dataTable.Rows.Add(newRowOrder);
                    }
                }
            }
            else
            {
                int i;
                //添加时间列
                if (dtQuantum != null && dtQuantum.Rows.Count > 0)
                {
                    for (i = 0; i < dtQuantum.Rows.Count; i++)
                    {
                        // In the weekly layout, column names are MONTHS plus WEEK only, so DAY is
                        // ignored and each time-slot row stands for one week.
                        dataTable.Columns.Add((dtQuantum.Rows[i]["MONTHS"].ToString() + dtQuantum.Rows[i]["WEEK"].ToString()).Replace("-", ""));
                    }
                }

                //这个循环，为每种型号添加三行（OCF、订单、余量）
                if (dtMain != null && dtMain.Rows.Count > 0)
                {
                    DataRow newRowSeries = null;
                    DataRow newRowOCF = null;
                    DataRow newRowOrder = null;
                    for (i = 0; i < dtMain.Rows.Count; i++)
                    {
                        newRowSeries = dataTable.NewRow();
                        newRowOCF = dataTable.NewRow();
                        newRowOrder = dataTable.NewRow();
                        newRowSeries["CAR_BRAND_CN"] = newRowOCF["CAR_BRAND_CN"] = newRowOrder["CAR_BRAND_CN"] = dtMain.Rows[i]["CAR_BRAND_CN"];
                        newRowSeries["FACTORY_CODE"] = newRowOCF["FACTORY_CODE"] = newRowOrder["FACTORY_CODE"] = dtMain.Rows[i]["FACTORY_CODE"];
                        newRowSeries["BASE_SERIES_CODE"] = newRowOCF["BASE_SERIES_CODE"] = newRowOrder["BASE_SERIES_CODE"] = dtMain.Rows[i]["BASE_SERIES_CODE"];
                        newRowSeries["BOX_CODE"] = newRowOCF["BOX_CODE"] = newRowOrder["BOX_CODE"] = dtMain.Rows[i]["BOX_CODE"];
                        newRowSeries["RECOGNITION_CODE"] = newRowOCF["RECOGNITION_CODE"] = newRowOrder["RECOGNITION_CODE"] = dtMain.Rows[i]["RECOGNITION_CODE"];
                        newRowSeries["PROJECT"] = "OCF";
                        newRowOCF["PROJECT"] = "订单";
                        newRowOrder["PROJECT"] = "余量";
                        String yearWeek;
                        DataRow[] rows;
                        if (dtQuantum != null && dtQuantum.Rows.Count > 0)
                        {
                            for (int j = 0; j < dtQuantum.Rows.Count; j++)
                            {
                                //将年月、周拼起来，形成列名；用年月和周，与明细去匹配
                                yearWeek = (dtQuantum.Rows[j]["MONTHS"].ToString() + dtQuantum.Rows[j]["WEEK"].ToString()).Replace("-", "");
                                // Month and week are matched as separate fields here. YEARMONTH is
                                // compared with MONTHS with hyphens removed, and PASS_COUNT_WEEK
                                // with WEEK with every "W" removed, so a WEEK of "W3" matches a
                                // PASS_COUNT_WEEK of "3". Filling follows the daily rule: first
                                // match wins, otherwise "0".
                                rows = dtDetail.Select(" FACTORY_CODE='" + newRowSeries["FACTORY_CODE"].ToString()
                                    + "' AND BASE_SERIES_CODE='" + newRowSeries["BASE_SERIES_CODE"].ToString()
                                    + "' AND BOX_CODE='" + newRowSeries["BOX_CODE"].ToString()
                                    + "' AND RECOGNITION_CODE='" + newRowSeries["RECOGNITION_CODE"].ToString()
                                    + "' AND YEARMONTH ='" + dtQuantum.Rows[j]["MONTHS"].ToString().Replace("-", "") + "' AND PASS_COUNT_WEEK='" + dtQuantum.Rows[j]["WEEK"].ToString().Replace("W", "") + "' ");
                                if (rows != null && rows.Length > 0)
                                {
                                    newRowSeries[yearWeek] = rows[0]["OCF_TOTAL_NUMBER"];
                                    newRowOCF[yearWeek] = rows[0]["ASSIGN_NUMBER"];
                                    newRowOrder[yearWeek] = rows[0]["AVG_NUM"];
                                }
                                else
                                {
                                    newRowSeries[yearWeek] = "0";
                                    newRowOCF[yearWeek] = "0";
                                    newRowOrder[yearWeek] = "0";
                                }
                            }
                        }
                        dataTable.Rows.Add(newRowSeries);
                        dataTable.Rows.Add(newRowOCF);
                        dataTable.Rows.Add(newRowOrder);
                    }
                }
            }
                

            return dataTable;
        }

        /// <summary>
        /// 查询3个月的厂家
        /// </summary>
        public DataTable QueryThreeMonthDom1(IDictionary<string, object> iDic)
        {
            // Returns distinct upper-cased factory codes from enabled week-number plans whose plan
            // month falls in a four-month window. The window starts at the job month of any
            // T_VE_BU_EMP_M row whose detail has today's JOB_DATE: with job month N, plan months N
            // to N+3 pass and N+4 does not. The plan tables and these tables are linked only
            // through this date comparison.
            SqlQueryParser sqlPar = new SqlQueryParser();

            sqlPar.Sql(@" SELECT DISTINCT UPPER(M.FACTORY_CODE) AS FACTORY  
          FROM T_VE_BU_CAR_WEEKNO_M M,  
               T_VE_BU_CAR_WEEKNO_D D,  
               T_VE_BU_EMP_M       EM,  
               T_VE_BU_EMP_D       ED  
          WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID  
           AND EM.EMP_M_ID = ED.EMP_M_ID  
           AND M.IS_ENABLE = '1'  
            AND D.IS_ENABLE = '1'  
            AND EM.IS_ENABLE = '1'  
            AND ED.IS_ENABLE = '1'  
            AND ED.JOB_DATE = TRUNC(SYSDATE)  
            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >=  
                TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM')
            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') <  
                ADD_MONTHS(TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM'), 4)");
            if (iDic.ContainsKey("USER_BRAND_LIST") && iDic["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                // The brand list is inlined as quoted literals rather than bound, after
                // QuoteBrandList doubles any embedded quotes. A blank or whitespace-only list adds
                // no brand filter.
                sqlPar.Sql(" AND M.CAR_BRAND IN (" + QuoteBrandList(iDic["USER_BRAND_LIST"].ToString().Trim()) + ") ");
            }
            // Ordering uses the output alias FACTORY, so the upper-cased value decides the order.
            sqlPar.Sql(" ORDER BY FACTORY ");
            DataTable dt = sqlPar.Query(iDic);
            return dt;
        }

        /// <summary>
        /// 查询3个月的生产系列
        /// </summary>
        public DataTable QueryThreeMonthDom2(IDictionary<string, object> iDic)
        {
            // Uses the same tables and window as QueryThreeMonthDom1 but returns distinct
            // upper-cased base series codes. It has no ORDER BY, so row order is whatever the
            // database returns.
            SqlQueryParser sqlPar = new SqlQueryParser();

            sqlPar.Sql(@"SELECT DISTINCT UPPER(M.BASE_SERIES_CODE) AS BASE_SERIES_CODE  
          FROM T_VE_BU_CAR_WEEKNO_M M,  
               T_VE_BU_CAR_WEEKNO_D D,  
               T_VE_BU_EMP_M       EM,  
               T_VE_BU_EMP_D       ED  
          WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID  
           AND EM.EMP_M_ID = ED.EMP_M_ID  
           AND M.IS_ENABLE = '1'  
            AND D.IS_ENABLE = '1'  
            AND EM.IS_ENABLE = '1'  
            AND ED.IS_ENABLE = '1'  
            AND ED.JOB_DATE = TRUNC(SYSDATE)  
            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >=  
                TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM')
            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') <  
                ADD_MONTHS(TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM'), 4)     ");
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString() != "")
            {
                // The three-argument overload names the FACTORY_CODE key and its type for the
                // @FACTORY_CODE placeholder, and iDic is then passed to Query. This value is not
                // trimmed, so whitespace alone still adds the filter. It is compared against the
                // stored code as given, while the output is upper-cased.
                sqlPar.Sql("FACTORY_CODE", " AND M.FACTORY_CODE = @FACTORY_CODE", DbDataType.NVarChar);
            }
            if (iDic.ContainsKey("USER_BRAND_LIST") && iDic["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                sqlPar.Sql(" AND M.CAR_BRAND IN (" + QuoteBrandList(iDic["USER_BRAND_LIST"].ToString().Trim()) + ") ");
            }
            DataTable dt = sqlPar.Query(iDic);
            return dt;
        }

        /// <summary>
        /// 将品牌列表中的每一项转为安全的SQL字符串常量
        /// </summary>
        private static string QuoteBrandList(string brandList)
        {
            // Splitting is on commas only, so a brand containing a comma becomes two items. Each
            // item is trimmed, loses one enclosing pair of single quotes if present, has inner
            // quotes doubled and is rewrapped. For example, "A, 'B' ,C'D" becomes
            // "'A','B','C''D'", and an empty item between two commas becomes ''.
            string[] items = brandList.Split(',');
            for (int k = 0; k < items.Length; k++)
            {
                string item = items[k].Trim();
                // The length check keeps a lone "'" from being stripped; it is treated as a name
                // holding one quote and becomes "''''".
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items[k] = "'" + item.Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// 查询对象年周-除去DLR调单的当前周
        /// </summary>
        /// <returns></returns>
        public DataTable QueryObjYearAndWeek_New()
        {
            // Finds today's PASS_COUNT_WEEK in T_VE_BU_EMP_D and takes the OBJECT_WEEK values that
            // T_VE_BU_EMP_W lists for that week under the same master. It then returns the job
            // year and month of calendar days after today and less than 70 days ahead (10 weeks of
            // 7) that carry that object week. An object week whose days span two months gives two
            // rows, ordered by object week.
            SqlQueryParser sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT DISTINCT W.OBJECT_WEEK, 
                               MM.JOB_YEAR,
                               MM.JOB_MONTH
                          FROM T_VE_BU_EMP_W W,
                               T_VE_BU_EMP_D D,
                               T_VE_BU_EMP_M M,
                               T_VE_BU_EMP_M MM,
                               T_VE_BU_EMP_D DD
                         WHERE D.JOB_DATE = TRUNC(SYSDATE)
                           AND W.PASS_COUNT_WEEK = D.PASS_COUNT_WEEK
                           AND M.EMP_M_ID = W.EMP_M_ID
                           AND M.EMP_M_ID = D.EMP_M_ID
                           AND MM.EMP_M_ID = DD.EMP_M_ID
                           AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                           AND DD.JOB_DATE > D.JOB_DATE
                           AND DD.JOB_DATE < D.JOB_DATE + 10 * 7
                           AND W.IS_ENABLE = '1'
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND MM.IS_ENABLE = '1'
                           AND DD.IS_ENABLE = '1'
                           ORDER BY W.OBJECT_WEEK ");
            // The statement has no placeholders, so an empty dictionary is passed.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            DataTable dt = sqlPar.Query(dicData);
            return dt;
        }

        /// <summary>
        /// 查询上一周填框时间
        /// </summary>
        public DataTable QueryOverHouseInParam()
        {
            SqlQueryParser sqlPar = new SqlQueryParser();
            // All three settings live in one T_CYVATRA_SYS_INFO row keyed by SYS_VE_PV_00088;
            // ATTRIBUTE1 is the last over-house time, ATTRIBUTE2 and ATTRIBUTE3 the begin and end
            // dates.
            sqlPar.Sql(@"SELECT A.ATTRIBUTE1 AS OVERTIME,
                                 A.ATTRIBUTE2 AS BEGIN_DATE,
                                 A.ATTRIBUTE3 AS END_DATE
                            FROM T_CYVATRA_SYS_INFO A
                           WHERE A.IS_ENABLE = '1'
                             AND A.PARAMETER_CODE = 'SYS_VE_PV_00088' ");
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            DataTable dt = sqlPar.Query(dicData);
            return dt;
        }

        /// <summary>
        /// 更新上一滚完成时间
        /// </summary>
        /// <param name="dicData"></param>
        public void UpdateOverHouseInTime(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // @OVER_HOUSEIN_DATE must be text in YYYY-MM-DD HH24:MI:SS form, or TO_DATE fails. It
            // is stored with the seconds dropped, keeping only hours and minutes. The update runs
            // in the caller's transaction, so commit or rollback is up to the caller.
            int count = SqlQueryParser.Update(@"UPDATE T_CYVATRA_SYS_INFO
               SET ATTRIBUTE1 = TO_CHAR(TO_DATE(@OVER_HOUSEIN_DATE, 'YYYY-MM-DD HH24:MI:SS'),
                                        'YYYY-MM-DD HH24:MI')
             WHERE IS_ENABLE = '1'
               AND PARAMETER_CODE = 'SYS_VE_PV_00088'", dicData, tran, new string[] { "OVER_HOUSEIN_DATE" });
        }

        /// <summary>
        /// 更新填框开始和结束日期
        /// </summary>
        /// <param name="dicData"></param>
        public void UpdateOverHouseInDateBound(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // BEGIN_DATE and END_DATE are written as given, without the format conversion applied
            // to ATTRIBUTE1. They go into the same row UpdateOverHouseInTime changes, also within
            // the caller's transaction.
            int count = SqlQueryParser.Update(@"UPDATE T_CYVATRA_SYS_INFO SET ATTRIBUTE2=@BEGIN_DATE,
                 ATTRIBUTE3=@END_DATE
                  WHERE IS_ENABLE='1' AND PARAMETER_CODE = 'SYS_VE_PV_00088' ", dicData, tran, new string[] { "BEGIN_DATE", "END_DATE" });
        }

        /// <summary>
        /// 填框主信息查询
        /// </summary>
        private DataTable GetOverHouseMain(IDictionary<string, string> dicData)
        {
            // Returns one row per enabled T_VE_BU_OVER_HOUSEIN_M record joined to its brand name.
            // The eighteen code segments are joined into one key for two lookups, and ROWNUM < 2
            // limits XZM to at most one CHOICE_CODE. The key is also split into PREFIX (segments
            // 1-7), BASE (8-10) and SUFFIX (11-18). NVL turns missing counts into 0, so DIFF_NUM
            // (new minus old plan) and ORDERNUM (the four order counts summed) are never null; new
            // 5 with old null gives DIFF_NUM 5.
            SqlQueryParser sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT A.CAR_BRAND_CN,
                        M.FACTORY_CODE,
                        M.BASE_SERIES_CODE,
                        (SELECT MM.CHOICE_CODE
                           FROM T_VE_BU_CAR_MASTER_M MM
                          WHERE MM.EIGTEEN_CODE =
                                M.EIGTEEN_CODE_1 || M.EIGTEEN_CODE_2 ||
                                M.EIGTEEN_CODE_3 || M.EIGTEEN_CODE_4 ||
                                M.EIGTEEN_CODE_5 || M.EIGTEEN_CODE_6 ||
                                M.EIGTEEN_CODE_7 || M.EIGTEEN_CODE_8 ||
                                M.EIGTEEN_CODE_9 || M.EIGTEEN_CODE_10 ||
                                M.EIGTEEN_CODE_11 || M.EIGTEEN_CODE_12 ||
                                M.EIGTEEN_CODE_13 || M.EIGTEEN_CODE_14 ||
                                M.EIGTEEN_CODE_15 || M.EIGTEEN_CODE_16 ||
                                M.EIGTEEN_CODE_17 || M.EIGTEEN_CODE_18
                            AND ROWNUM < 2) AS XZM,
                        (SELECT G.SMALL_CAR_TYPE_CODE
                           FROM V_VE_BASE_CARTYPECONFIG G
                          WHERE G.CAR_CONFIG_CODE =
                                M.EIGTEEN_CODE_1 || M.EIGTEEN_CODE_2 ||
                                M.EIGTEEN_CODE_3 || M.EIGTEEN_CODE_4 ||
                                M.EIGTEEN_CODE_5 || M.EIGTEEN_CODE_6 ||
                                M.EIGTEEN_CODE_7 || M.EIGTEEN_CODE_8 ||
                                M.EIGTEEN_CODE_9 || M.EIGTEEN_CODE_10 ||
                                M.EIGTEEN_CODE_11 || M.EIGTEEN_CODE_12 ||
                                M.EIGTEEN_CODE_13 || M.EIGTEEN_CODE_14 ||
                                M.EIGTEEN_CODE_15 || M.EIGTEEN_CODE_16 ||
                                M.EIGTEEN_CODE_17 || M.EIGTEEN_CODE_18) AS SMALL_CAR_TYPE_CODE,
                        M.EIGTEEN_CODE_1 || M.EIGTEEN_CODE_2 ||
                        M.EIGTEEN_CODE_3 || M.EIGTEEN_CODE_4 ||
                        M.EIGTEEN_CODE_5 || M.EIGTEEN_CODE_6 ||
                        M.EIGTEEN_CODE_7 AS PREFIX,
                        M.EIGTEEN_CODE_8 || M.EIGTEEN_CODE_9 ||
                        M.EIGTEEN_CODE_10 AS BASE,
                        M.EIGTEEN_CODE_11 || M.EIGTEEN_CODE_12 ||
                        M.EIGTEEN_CODE_13 || M.EIGTEEN_CODE_14 ||
                        M.EIGTEEN_CODE_15 || M.EIGTEEN_CODE_16 ||
                        M.EIGTEEN_CODE_17 || M.EIGTEEN_CODE_18 AS SUFFIX,
                        M.CAR_COLOR_1 || M.CAR_COLOR_2 || M.CAR_COLOR_3 AS COLOR,
                        M.INCOLOR,
                        NVL(M.NEW_PLAN_NUM,0) NEW_PLAN_NUM, --新计划
                        NVL(M.OLD_PLAN_NUM,0) OLD_PLAN_NUM, --原计划
                        NVL(M.NEW_PLAN_NUM,0) - NVL(M.OLD_PLAN_NUM,0) AS DIFF_NUM, --差异
                        NVL(M.OVER_HOUSEIN_NUM,0) OVER_HOUSEIN_NUM, --在库补填
                        NVL(M.WAIT_DISTRIBUTE_NUM,0) WAIT_DISTRIBUTE_NUM, --等待分配采购单
                        NVL(M.DISTRIBUTE_ORDER_NUM,0) DISTRIBUTE_ORDER_NUM, --已分配未扣款
                        NVL(M.OVER_ORDER_NUM,0) OVER_ORDER_NUM, --填框订单(对象周)
                        NVL(M.OVER_ORDER_L_NUM,0) OVER_ORDER_L_NUM, --填框订单(对象周后)
                        NVL(M.WAIT_DISTRIBUTE_NUM,0) + NVL(M.DISTRIBUTE_ORDER_NUM,0) +
                        NVL(M.OVER_ORDER_NUM,0) + NVL(M.OVER_ORDER_L_NUM,0) AS ORDERNUM, --采购单总数
                        NVL(M.PV_STOCK_NUM,0) PV_STOCK_NUM, --DFL在库库存天数
                        NVL(M.PV_DAY_NUM,0) PV_DAY_NUM, --补填后DFL库存天数
                        NVL(M.OVER_HOUSE_NOLIMIT_NUM,0) OVER_HOUSE_NOLIMIT_NUM, --DFL在库可供销货
                        NVL(M.ONLINE_NUM,0) ONLINE_NUM, --DFL在线自由+限制
                        NVL(M.DLR_STOCK_NUM,0) DLR_STOCK_NUM, --DLR实物库存
                        NVL(M.PUR_DAY_NUM,0) PUR_DAY_NUM, --历史日均提车
                        NVL(M.DELIVERY_DAY_NUM,0) DELIVERY_DAY_NUM, --历史日均交车
                        NVL(M.PUR_NUM_N,0) PUR_NUM_N, --N月提车
                        NVL(M.PUR_NUM_N_1,0) PUR_NUM_N_1, --N-1月提车
                        NVL(M.PUR_NUM_N_2,0) PUR_NUM_N_2, --N-2月提车
                        NVL(M.PUR_NUM_N_3,0) PUR_NUM_N_3, --N-3月提车
                        NVL(M.DELIVERY_NUM_N,0) DELIVERY_NUM_N, --N月交车
                        NVL(M.DELIVERY_NUM_N_1,0) DELIVERY_NUM_N_1, --N-1月交车
                        NVL(M.DELIVERY_NUM_N_2,0) DELIVERY_NUM_N_2, --N-2月交车
                        NVL(M.DELIVERY_NUM_N_3,0) DELIVERY_NUM_N_3, --N-3月交车
                        M.OVER_HOUSEIN_M_ID
                   FROM T_VE_BU_OVER_HOUSEIN_M M, T_MDM_CAR_BRAND A
                  WHERE M.CAR_BRAND_CODE = A.CAR_BRAND_CODE ");
            // Filters are appended after the fixed WHERE, so each must start with AND. The
            // IS_ENABLE condition comes after them because the ORDER BY has to close the
            // statement. CAR_BRAND is compared with M.CAR_BRAND_CODE here.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlPar.Sql("CAR_BRAND", " AND M.CAR_BRAND_CODE = @CAR_BRAND ", DbDataType.NVarChar);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The trimmed series list goes to StringHelper.GetQueryConditionUseOr along with
                // the column name and 600, and its output is appended as a further condition.
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            // The ORDER BY uses the select aliases XZM, SMALL_CAR_TYPE_CODE, PREFIX, BASE, SUFFIX
            // and COLOR, which Oracle accepts there.
            sqlPar.Sql(@"     AND M.IS_ENABLE = '1'
                        ORDER BY A.CAR_BRAND_CN,
                                   M.FACTORY_CODE,
                                   M.BASE_SERIES_CODE,
                                   XZM,
                                   SMALL_CAR_TYPE_CODE,
                                   PREFIX,
                                   BASE,
                                   SUFFIX,
                                   COLOR,
                                   INCOLOR");
            return sqlPar.Query(dicData);
        }

        /// <summary>
        /// 获取箱子信息
        /// </summary>
        public DataTable GetBoxInfo(IDictionary<string, string> dicData)
        {
            // Returns distinct box codes from enabled OCF table masters that have at least one
            // enabled detail row, sorted by code. CAR_BRAND filters M.CAR_BRAND here, not a
            // CAR_BRAND_CODE column as in the over-house queries.
            SqlQueryParser sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT DISTINCT M.BOX_CODE
            FROM T_VE_BU_OCF_TBL_M M, T_VE_BU_OCF_TBL_D D
           WHERE M.OCF_TBL_M_ID = D.OCF_TBL_M_ID
             AND M.IS_ENABLE = '1'
             AND D.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlPar.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.NVarChar);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            sqlPar.Sql(@"    ORDER BY M.BOX_CODE");
            return sqlPar.Query(dicData);
        }

        /// <summary>
        /// 获取识别子信息
        /// </summary>
        private DataTable GetRecognitionInfo(IDictionary<string, string> dicData)
        {
            // Returns distinct combinations of factory, series, split code, colour, box and
            // recognition code for enabled over-house details reached through their W rows. The
            // same CAR_BRAND and series filters as GetOverHouseMain apply, and there is no ORDER
            // BY. OVER_HOUSEIN_M_ID links each row to a master row returned by that query.
            SqlQueryParser sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT DISTINCT M.FACTORY_CODE,
                            M.BASE_SERIES_CODE,
                            M.EIGTEEN_CODE_1 || M.EIGTEEN_CODE_2 || M.EIGTEEN_CODE_3 ||
                            M.EIGTEEN_CODE_4 || M.EIGTEEN_CODE_5 || M.EIGTEEN_CODE_6 ||
                            M.EIGTEEN_CODE_7 AS PREFIX,
                            M.EIGTEEN_CODE_8 || M.EIGTEEN_CODE_9 || M.EIGTEEN_CODE_10 AS BASE,
                            M.EIGTEEN_CODE_11 || M.EIGTEEN_CODE_12 || M.EIGTEEN_CODE_13 ||
                            M.EIGTEEN_CODE_14 || M.EIGTEEN_CODE_15 || M.EIGTEEN_CODE_16 ||
                            M.EIGTEEN_CODE_17 || M.EIGTEEN_CODE_18 AS SUFFIX,
                            M.CAR_COLOR_1 || M.CAR_COLOR_2 || M.CAR_COLOR_3 AS COLOR,
                            M.INCOLOR,
                            D.BOX_CODE,
                            D.RECOGNITION_CODE,
                            W.OVER_HOUSEIN_M_ID
              FROM T_VE_BU_OVER_HOUSEIN_D D,
                   T_VE_BU_OVER_HOUSEIN_W W,
                   T_VE_BU_OVER_HOUSEIN_M M
             WHERE W.OVER_HOUSEIN_D_ID = D.OVER_HOUSEIN_D_ID
               AND M.OVER_HOUSEIN_M_ID = W.OVER_HOUSEIN_M_ID
               AND M.IS_ENABLE = '1'
               AND D.IS_ENABLE = '1'
               AND W.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlPar.Sql("CAR_BRAND", " AND M.CAR_BRAND_CODE = @CAR_BRAND ", DbDataType.NVarChar);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            return sqlPar.Query(dicData);
        }

    }
}
