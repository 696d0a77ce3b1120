/*
 * Builds and runs Oracle-dialect queries that supply the data for a production instruction: OCF
 * quantities summed per model and week, the ordered list of year/week pairs, a box-order table
 * with up to five color pairs per model row, and monthly schedule rows with their daily details.
 * Each method creates its own SqlQueryParser, appends a fixed SELECT, adds one filter clause for
 * each dictionary key that is present and non-blank, appends GROUP BY or ORDER BY last, and runs
 * the text with the same dictionary passed to Query. The methods keep no state between calls.
 * GetOCFOrderBoxTAB is the one method that calls others: it runs GetOCFOrderBoxTABDetail and
 * GetOCFOrderBoxTABInfo and joins their results in memory. GetMinDateInObjWeek returns its date as
 * YYYY-MM-DD text, the same format that the MIN_DATE filters parse.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    /// <summary>
    /// 构成生产指示的相关功能
    /// </summary>
    public partial class DProduceMethod
    {
        /// <summary>
        /// 需要生产的OCF顺序
        /// </summary>
        /// <param name="dicData">参数信息</param>
        /// <returns>需要生产的OCF顺序</returns>
        private DataTable GetOCFDetailInfo(IDictionary<string, string> dicData)
        {
            // The order of the Sql calls is the order of the final SQL text, so every optional
            // condition must be added after the base WHERE clause and before the GROUP BY block.
            var sqlQuery = new SqlQueryParser();

            // Sums OCF totals per brand name, factory, series, box, recognition code, line and
            // week. The week comes from the EMP day row whose JOB_DATE equals the planned
            // production date, and it is prefixed with 'W', so week value 23 is returned as W23.
            sqlQuery.Sql(@"SELECT A.CAR_BRAND_CN,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.BOX_CODE,
                               M.RECOGNITION_CODE,
                               M.PRODUCT_LINE_DIFF,
                               'W' || DD.PASS_COUNT_WEEK AS PASS_COUNT_WEEK,
                               SUM(D.OCF_TOTAL_NUMBER) AS TOTALNUM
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

            // A filter is added only when the key exists and its trimmed value is non-empty, so a
            // value of only spaces is treated like a missing key. A null value would throw on
            // ToString.
            if (dicData.ContainsKey("CAR_BRAND")
                && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                // The named overload ties the @CAR_BRAND placeholder to the CAR_BRAND key of the
                // dictionary that is later passed to Query, and it compares for exact equality.
                sqlQuery.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE")
                && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // GetQueryConditionUseOr builds the whole condition fragment for
                // M.BASE_SERIES_CODE from the trimmed input, and that fragment is appended as it
                // is, without a named placeholder.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }

            if (dicData.ContainsKey("FACTORY_CODE")
                && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                    "M.FACTORY_CODE"));
            }

            // MIN_DATE must be YYYY-MM-DD text to satisfy TO_DATE. The bound is inclusive, so rows
            // planned on that exact day are counted.
            if (dicData.ContainsKey("MIN_DATE")
                && dicData["MIN_DATE"].ToString().Trim() != "")
            { 
                sqlQuery.Sql("MIN_DATE", " AND D.PLAN_PRODUCE_DATE >= TO_DATE(@MIN_DATE, 'YYYY-MM-DD') ");
            }

            // GROUP BY has to list every non-aggregated column of the SELECT, including
            // DD.PASS_COUNT_WEEK behind the W-prefixed alias. The ORDER BY starts at factory
            // rather than brand, and it sorts weeks by the underlying column, not by the prefixed
            // text.
            sqlQuery.Sql(@" GROUP BY A.CAR_BRAND_CN,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.BOX_CODE,
                                  M.RECOGNITION_CODE,
                                  M.PRODUCT_LINE_DIFF,
                                  DD.PASS_COUNT_WEEK
                         ORDER BY M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.BOX_CODE,
                                  M.RECOGNITION_CODE,
                                  M.PRODUCT_LINE_DIFF,
                                  DD.PASS_COUNT_WEEK ");

            // The dictionary supplies the values for the named placeholders. Keys that were not
            // used in the SQL text are passed along unchanged.
            return sqlQuery.Query(dicData, null);
        }

        /// <summary>
        /// 需要补充的车型的开始的日期
        /// </summary>
        /// <param name="dicData">参数信息</param>
        /// <returns>需要补充的车型的开始的日期</returns>
        private DataTable GetMinDateInObjWeek(IDictionary<string, string> dicData)
        {
            var sqlQuery = new SqlQueryParser();
            // Takes today's EMP day row (D, matched on TRUNC(SYSDATE)) and its week, and maps that
            // week through W to its OBJECT_WEEK. It then looks for day rows (DD) in that object
            // week that fall strictly after today and before today plus 70 days (10 * 7). If today
            // is day 0, only days 1 to 69 qualify. M and MM only require the owning masters to be
            // enabled.
            sqlQuery.Sql(@"SELECT TO_CHAR(MIN(DD.JOB_DATE),'YYYY-MM-DD') AS MIN_DATE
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
                            AND DD.IS_ENABLE = '1' ");
            // MIN without GROUP BY yields one row. When no day qualifies, MIN_DATE in that row is
            // NULL rather than the table being empty.
            return sqlQuery.Query(dicData, null);
        }

        /// <summary>
        /// 检索出生产指示单需要的OCF顺序
        /// </summary>
        /// <param name="dicData">参数信息</param>
        /// <returns>需要的OCF顺序信息</returns>
        public DataTable GetOCFOrderWeek(IDictionary<string, string> dicData)
        {
            var sqlQuery = new SqlQueryParser();

            // Returns each distinct plan year and week pair that has OCF quantity rows on an
            // enabled EMP day. The year comes from the EMP master joined through the day row.
            sqlQuery.Sql(@"SELECT DISTINCT MM.JOB_YEAR, DD.PASS_COUNT_WEEK
                          FROM T_VE_BU_OCF_NUM_M M,
                               T_VE_BU_OCF_NUM_D D,
                               T_VE_BU_EMP_D     DD,
                               T_VE_BU_EMP_M     MM
                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                           AND MM.EMP_M_ID = DD.EMP_M_ID
                           AND D.PLAN_PRODUCE_DATE = DD.JOB_DATE
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND DD.IS_ENABLE = '1'
                           AND MM.IS_ENABLE = '1' ");
            // Applies the same inclusive YYYY-MM-DD lower bound as GetOCFDetailInfo, so both
            // results cover the same range of weeks when they are given the same MIN_DATE.
            if(dicData.ContainsKey("MIN_DATE")
                && dicData["MIN_DATE"].ToString().Trim() != "")
            { 
                sqlQuery.Sql("MIN_DATE", " AND D.PLAN_PRODUCE_DATE >= TO_DATE(@MIN_DATE, 'YYYY-MM-DD') ");
            }

            // Sorting by year first keeps weeks in calendar order across a year boundary.
            sqlQuery.Sql(@" ORDER BY MM.JOB_YEAR, DD.PASS_COUNT_WEEK ");

            return sqlQuery.Query(dicData, null);
        }
        /// <summary>
        /// 获取生产指示单中箱顺清单的表格需要的数据
        /// </summary>
        /// <param name="dicData">传入参数</param>
        /// <returns>箱顺清单的相关信息</returns>
        public DataTable GetOCFOrderBoxTAB(IDictionary<string, string> dicData)
        {
            // Both queries receive the same dictionary, so they apply the same brand and series
            // filters. Every Info key therefore comes from the same filtered set of rows that
            // Detail reads.
            DataTable dtDetail = GetOCFOrderBoxTABDetail(dicData);
            DataTable dtInfo = GetOCFOrderBoxTABInfo(dicData);

            // Columns added without a type are string columns, so every copied value is stored as
            // text and a missing color stays DBNull.
            DataTable dtInfoDetail = new DataTable();
            dtInfoDetail.Columns.Add("CAR_BRAND_CN");
            dtInfoDetail.Columns.Add("CAR_SERIES_GROUP");
            dtInfoDetail.Columns.Add("BASE_SERIES_CODE");
            dtInfoDetail.Columns.Add("BOX_CODE");
            dtInfoDetail.Columns.Add("RECOGNITION_CODE");
            dtInfoDetail.Columns.Add("PRIORITY_RANK");
            dtInfoDetail.Columns.Add("CARTYPEXS");
            dtInfoDetail.Columns.Add("CARTYPEQF");
            dtInfoDetail.Columns.Add("CARTYPEXSN");
            dtInfoDetail.Columns.Add("CARTYPEQFN");
            dtInfoDetail.Columns.Add("COLOR1");
            dtInfoDetail.Columns.Add("INCOLOR1");
            dtInfoDetail.Columns.Add("COLOR2");
            dtInfoDetail.Columns.Add("INCOLOR2");
            dtInfoDetail.Columns.Add("COLOR3");
            dtInfoDetail.Columns.Add("INCOLOR3");
            dtInfoDetail.Columns.Add("COLOR4");
            dtInfoDetail.Columns.Add("INCOLOR4");
            dtInfoDetail.Columns.Add("COLOR5");
            dtInfoDetail.Columns.Add("INCOLOR5");

            // Produces exactly one output row for each distinct key row from Info, whether or not
            // any color details match it.
            foreach (DataRow drInfo in dtInfo.Rows)
            {
                DataRow drData = dtInfoDetail.NewRow();
                drData["CAR_BRAND_CN"] = drInfo["CAR_BRAND_CN"];
                drData["CAR_SERIES_GROUP"] = drInfo["CAR_SERIES_GROUP"];
                drData["BASE_SERIES_CODE"] = drInfo["BASE_SERIES_CODE"];
                drData["BOX_CODE"] = drInfo["BOX_CODE"];
                drData["RECOGNITION_CODE"] = drInfo["RECOGNITION_CODE"];
                drData["PRIORITY_RANK"] = drInfo["PRIORITY_RANK"];
                drData["CARTYPEXS"] = drInfo["CARTYPEXS"];
                drData["CARTYPEQF"] = drInfo["CARTYPEQF"];
                drData["CARTYPEXSN"] = drInfo["CARTYPEXSN"];
                drData["CARTYPEQFN"] = drInfo["CARTYPEQFN"];
                // Finds the detail rows whose ten key columns all equal this Info row. This works
                // only because both queries build CARTYPEXS, CARTYPEQF, CARTYPEXSN and CARTYPEQFN
                // with identical NVL expressions. If one of those expressions changes without the
                // other, nothing matches and every color column stays empty.
                DataRow[] drDetails = dtDetail.Select(" CAR_BRAND_CN='"
                    + drInfo["CAR_BRAND_CN"]
                    + "' AND CAR_SERIES_GROUP= '"
                    + drInfo["CAR_SERIES_GROUP"]
                    + "' AND BASE_SERIES_CODE ='"
                    + drInfo["BASE_SERIES_CODE"]
                    + "' AND BOX_CODE ='"
                    + drInfo["BOX_CODE"]
                    + "' AND RECOGNITION_CODE ='"
                    + drInfo["RECOGNITION_CODE"]
                    + "' AND PRIORITY_RANK ='"
                    + drInfo["PRIORITY_RANK"]
                    + "' AND CARTYPEXS ='"
                    + drInfo["CARTYPEXS"]
                    + "' AND CARTYPEQF ='"
                    + drInfo["CARTYPEQF"]
                    + "' AND CARTYPEXSN ='"
                    + drInfo["CARTYPEXSN"]
                    + "' AND CARTYPEQFN ='"
                    + drInfo["CARTYPEQFN"]
                    + "' ");

                // With no matching detail rows, the loop is skipped and COLOR1 to INCOLOR5 remain
                // DBNull in the added row.
                if (drDetails != null
                    && drDetails.Length > 0)
                {
                    // Keeps at most five color pairs. With seven matches, only the first five rows
                    // returned by Select are used. With two matches, COLOR1/INCOLOR1 and
                    // COLOR2/INCOLOR2 are filled and columns 3 to 5 stay empty.
                    for (int i = 0; i < drDetails.Length && i < 5; i++)
                    {
                        // The column name is built from the loop index: i = 0 writes COLOR1 and
                        // INCOLOR1, and i = 4 writes COLOR5 and INCOLOR5.
                        drData["COLOR" + (i + 1)] = drDetails[i]["COLOR"];
                        drData["INCOLOR" + (i + 1)] = drDetails[i]["INCOLOR"];
                    }
                }
                dtInfoDetail.Rows.Add(drData);
            }
            return dtInfoDetail;
        }
        /// <summary>
        /// 获取生产指示单中箱顺清单的表格需要的数据
        /// </summary>
        /// <param name="dicData">传入参数</param>
        /// <returns>箱顺清单的相关信息</returns>
        public DataTable GetOCFOrderBoxTABDetail(IDictionary<string, string> dicData)
        {
            var sqlQuery = new SqlQueryParser();

            // Returns one row per enabled detail record, without DISTINCT, so repeated colors for
            // one key appear as separate rows. Each NULL code part becomes a single space, which
            // keeps a position for every missing part in the concatenated code. COLOR joins the
            // three color index parts in the same way.
            sqlQuery.Sql(@"SELECT A.CAR_BRAND_CN,
                                M.CAR_SERIES_GROUP,
                                M.BASE_SERIES_CODE,
                                M.BOX_CODE,
                                M.RECOGNITION_CODE,
                                M.PRIORITY_RANK,
                                NVL(D.EIGTEEN_CODE_1, ' ') || NVL(D.EIGTEEN_CODE_2, ' ') ||
                                NVL(D.EIGTEEN_CODE_3, ' ') || NVL(D.EIGTEEN_CODE_4, ' ') ||
                                NVL(D.EIGTEEN_CODE_5, ' ') || NVL(D.EIGTEEN_CODE_6, ' ') ||
                                NVL(D.EIGTEEN_CODE_7, ' ') AS CARTYPEXS,
                                NVL(D.EIGTEEN_CODE_11, ' ') || NVL(D.EIGTEEN_CODE_12, ' ') ||
                                NVL(D.EIGTEEN_CODE_13, ' ') || NVL(D.EIGTEEN_CODE_14, ' ') ||
                                NVL(D.EIGTEEN_CODE_15, ' ') || NVL(D.EIGTEEN_CODE_16, ' ') ||
                                NVL(D.EIGTEEN_CODE_17, ' ') || NVL(D.EIGTEEN_CODE_18, ' ') AS CARTYPEQF,
                                NVL(D.EIGTEEN_CODE_N_1, ' ') || NVL(D.EIGTEEN_CODE_N_2, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_3, ' ') || NVL(D.EIGTEEN_CODE_N_4, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_5, ' ') || NVL(D.EIGTEEN_CODE_N_6, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_7, ' ') AS CARTYPEXSN,
                                NVL(D.EIGTEEN_CODE_N_11, ' ') || NVL(D.EIGTEEN_CODE_N_12, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_13, ' ') || NVL(D.EIGTEEN_CODE_N_14, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_15, ' ') || NVL(D.EIGTEEN_CODE_N_16, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_17, ' ') || NVL(D.EIGTEEN_CODE_N_18, ' ') AS CARTYPEQFN,
                                NVL(D.CAR_COLOR_INDEX_1, ' ') || NVL(D.CAR_COLOR_INDEX_2, ' ') ||
                                NVL(D.CAR_COLOR_INDEX_3, ' ') AS COLOR,
                                NVL(D.INCOLOR, ' ') AS INCOLOR
                            FROM T_VE_BU_OCF_TBL_M M, 
                                T_VE_BU_OCF_TBL_D D,
                                T_MDM_CAR_BRAND   A
                            WHERE M.OCF_TBL_M_ID = D.OCF_TBL_M_ID
                            AND M.IS_ENABLE = '1'
                            AND M.CAR_BRAND = A.CAR_BRAND_CODE
                            AND D.IS_ENABLE = '1' ");

            if (dicData.ContainsKey("CAR_BRAND")
                && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlQuery.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE")
                && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }

            // Sorts by the key columns and then by COLOR and INCOLOR, so the color rows of a key
            // are ordered by color text.
            sqlQuery.Sql(@" ORDER BY M.CAR_SERIES_GROUP,
                                    M.BASE_SERIES_CODE,
                                    M.BOX_CODE,
                                    M.RECOGNITION_CODE,
                                    M.PRIORITY_RANK,
                                    CARTYPEXS,
                                    CARTYPEQF,
                                    COLOR,
                                    INCOLOR ");

            return sqlQuery.Query(dicData, null);
        }

        /// <summary>
        /// 获取生产指示单中箱顺清单的表格需要的数据
        /// </summary>
        /// <param name="dicData">传入参数</param>
        /// <returns>箱顺清单的相关信息</returns>
        public DataTable GetOCFOrderBoxTABInfo(IDictionary<string, string> dicData)
        {
            var sqlQuery = new SqlQueryParser();

            // Uses the same key columns and NVL expressions as GetOCFOrderBoxTABDetail but leaves
            // out the color columns. DISTINCT collapses all detail rows of one key into a single
            // row, which becomes one line of the merged table.
            sqlQuery.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN,
                                M.CAR_SERIES_GROUP,
                                M.BASE_SERIES_CODE,
                                M.BOX_CODE,
                                M.RECOGNITION_CODE,
                                M.PRIORITY_RANK,
                                NVL(D.EIGTEEN_CODE_1, ' ') || NVL(D.EIGTEEN_CODE_2, ' ') ||
                                NVL(D.EIGTEEN_CODE_3, ' ') || NVL(D.EIGTEEN_CODE_4, ' ') ||
                                NVL(D.EIGTEEN_CODE_5, ' ') || NVL(D.EIGTEEN_CODE_6, ' ') ||
                                NVL(D.EIGTEEN_CODE_7, ' ') AS CARTYPEXS,
                                NVL(D.EIGTEEN_CODE_11, ' ') || NVL(D.EIGTEEN_CODE_12, ' ') ||
                                NVL(D.EIGTEEN_CODE_13, ' ') || NVL(D.EIGTEEN_CODE_14, ' ') ||
                                NVL(D.EIGTEEN_CODE_15, ' ') || NVL(D.EIGTEEN_CODE_16, ' ') ||
                                NVL(D.EIGTEEN_CODE_17, ' ') || NVL(D.EIGTEEN_CODE_18, ' ') AS CARTYPEQF,
                                NVL(D.EIGTEEN_CODE_N_1, ' ') || NVL(D.EIGTEEN_CODE_N_2, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_3, ' ') || NVL(D.EIGTEEN_CODE_N_4, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_5, ' ') || NVL(D.EIGTEEN_CODE_N_6, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_7, ' ') AS CARTYPEXSN,
                                NVL(D.EIGTEEN_CODE_N_11, ' ') || NVL(D.EIGTEEN_CODE_N_12, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_13, ' ') || NVL(D.EIGTEEN_CODE_N_14, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_15, ' ') || NVL(D.EIGTEEN_CODE_N_16, ' ') ||
                                NVL(D.EIGTEEN_CODE_N_17, ' ') || NVL(D.EIGTEEN_CODE_N_18, ' ') AS CARTYPEQFN
                            FROM T_VE_BU_OCF_TBL_M M, 
                                T_VE_BU_OCF_TBL_D D,
                                T_MDM_CAR_BRAND   A
                            WHERE M.OCF_TBL_M_ID = D.OCF_TBL_M_ID
                            AND M.IS_ENABLE = '1'
                            AND M.CAR_BRAND = A.CAR_BRAND_CODE
                            AND D.IS_ENABLE = '1' ");

            if (dicData.ContainsKey("CAR_BRAND")
                && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlQuery.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE")
                && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }

            // Sorts by the same leading columns as the detail query, so the merged table follows
            // series, box, recognition code, priority and code order.
            sqlQuery.Sql(@" ORDER BY M.CAR_SERIES_GROUP,
                                    M.BASE_SERIES_CODE,
                                    M.BOX_CODE,
                                    M.RECOGNITION_CODE,
                                    M.PRIORITY_RANK,
                                    CARTYPEXS,
                                    CARTYPEQF ");

            return sqlQuery.Query(dicData, null);
        }

        /// <summary>
        /// no2日程编辑详细信息
        /// </summary>
        /// <param name="dicData">参数信息</param>
        /// <returns>no2日程编辑详细信息</returns>
        public DataTable GetNO2DetailInfo(IDictionary<string, string> dicData)
        {
            var sqlQuery = new SqlQueryParser();

            // Joins each monthly schedule row to its daily rows. PLANDATE joins year and month
            // with a hyphen (year Y and month 3 give 'Y-3'), and a missing planned quantity is
            // returned as 0.
            sqlQuery.Sql(@"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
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
                               NVL(D.PLANY_QTY, 0) AS QTY,
                               D.PLAN_DAYS,
                               D.JOB_WEEK
                          FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D
                         WHERE M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                           AND M.IS_ENABLE = '1' ");

            if (dicData.ContainsKey("CAR_BRAND")
                && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlQuery.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE")
                && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }

            // The eighteen-code, exterior color, interior color and factory filters all follow the
            // same pattern: GetQueryConditionUseOr builds the condition from the trimmed value,
            // and the condition is added only when that value is non-blank.
            if (dicData.ContainsKey("EIGTEEN_CODE")
                && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(),
                    "M.EIGTEEN_CODE"));
            }

            if (dicData.ContainsKey("CAR_COLOR")
                && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(),
                    "M.CAR_COLOR"));
            }

            if (dicData.ContainsKey("INCOLOR")
                && dicData["INCOLOR"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(),
                    "M.INCOLOR"));
            }

            if (dicData.ContainsKey("FACTORY_CODE")
                && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                    "M.FACTORY_CODE"));
            }

            // The month range is applied only when both bounds are given. If only BEGIN_DATE or
            // only END_DATE is present, no date condition is added at all.
            if (dicData.ContainsKey("BEGIN_DATE") 
                && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE")
                && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Both bounds are YYYY-MM text. The start is inclusive because a plan month is
                // compared against the first day of BEGIN_DATE's month.
                sqlQuery.Sql("BEGIN_DATE", " AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE(@BEGIN_DATE,'YYYY-MM') ");
                // Adding one month to END_DATE and using a strict comparison makes the end month
                // inclusive. With an end month of 3, month 3 is kept and month 4 is excluded.
                sqlQuery.Sql("END_DATE", " AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE(@END_DATE,'YYYY-MM'),1) ");
            }

            // Daily rows come back in plan-day order across all selected months, not grouped by
            // month.
            sqlQuery.Sql(" ORDER BY D.PLAN_DAYS ASC ");


            return sqlQuery.Query(dicData, null);
        }

        /// <summary>
        /// no2日程编辑概要信息
        /// </summary>
        /// <param name="dicData">参数信息</param>
        /// <returns>no2日程编辑概要信息</returns>
        public DataTable GetNO2MainInfo(IDictionary<string, string> dicData)
        {
            var sqlQuery = new SqlQueryParser();

            // Splits the eighteen-code into its first 7 characters, the next 3 characters
            // (positions 8 to 10), and its last 8 characters. For an 18-character code these three
            // pieces cover it exactly, since 7 + 3 + 8 = 18. The scalar subquery must find at most
            // one enabled master row per code, or Oracle raises an error. When there is none, XZM
            // is NULL.
            sqlQuery.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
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
                  FROM T_VE_BU_DATE_HOS_MM M, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.IS_ENABLE = '1' ");

            // The filter compares the brand code, while the output column named CAR_BRAND holds
            // the brand's display name from T_MDM_CAR_BRAND.
            if (dicData.ContainsKey("CAR_BRAND")
                && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlQuery.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE")
                && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(
                    dicData["BASE_SERIES_CODE"].ToString().Trim(),
                    "M.BASE_SERIES_CODE"));
            }

            if (dicData.ContainsKey("EIGTEEN_CODE")
                && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(),
                    "M.EIGTEEN_CODE"));
            }

            if (dicData.ContainsKey("CAR_COLOR")
                && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(),
                    "M.CAR_COLOR"));
            }

            if (dicData.ContainsKey("INCOLOR")
                && dicData["INCOLOR"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(),
                    "M.INCOLOR"));
            }

            if (dicData.ContainsKey("FACTORY_CODE")
                && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(),
                    "M.FACTORY_CODE"));
            }

            // Uses the same rule as GetNO2DetailInfo: both bounds are required, the start month is
            // inclusive, and the end month is included through ADD_MONTHS.
            if (dicData.ContainsKey("BEGIN_DATE")
                && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE")
                && dicData["END_DATE"].ToString().Trim() != "")
            {
                sqlQuery.Sql("BEGIN_DATE", " AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE(@BEGIN_DATE,'YYYY-MM') ");
                sqlQuery.Sql("END_DATE", " AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE(@END_DATE,'YYYY-MM'),1) ");
            }

            // Sorts by the year-month text built in the SELECT, not by a date value.
            sqlQuery.Sql(" ORDER BY PLANDATE ASC ");

            return sqlQuery.Query(dicData, null);
        }
    }
}
