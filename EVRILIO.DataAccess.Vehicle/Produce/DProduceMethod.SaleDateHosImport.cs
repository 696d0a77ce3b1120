/*
 * Rebuilds one plan month of weekly sales HOS data from an imported sheet, inside the caller's
 * transaction. ImportSaleDateHosInfo first checks every sheet row against reference tables loaded
 * once and queried in memory with DataTable.Select. It collects the rows, the factory/base-series
 * pairs and per-week fill flags into local DataTables, throwing DataAccessException on a bad row
 * before any delete runs. For each pair it then deletes the month's existing main and detail rows
 * and regenerates them from NO3 rows, taking weekly quantities from the sheet first and NO3 weekly
 * totals second, then inserts sheet lines that have no NO3 counterpart. Each main and detail row
 * is written twice, once through the sales helpers below and once through the matching ProDate
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess;

using EVRILIO.Tools;
using System.Resources;
using System.Collections;
using VELTALIX.TEC.Data.Data2;
namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// 导入销售数据周HOS数据和生产排序
        /// </summary>
        public void ImportSaleDateHosInfo(DbTransaction tran, DataTable dtImport, string USER_ID,out List<string> BaseSeriesList)
        {
            // BaseSeriesList collects each distinct trimmed, upper-cased base series from sheet
            // column 1, in first-seen order. dtObj, loaded below, must hold at least one row: its
            // first row's JOB_YEAR and JOB_MONTH select the month for the production-line, NO3,
            // NO3-by-week and calendar lookups, and its columns 0 and 1 are later read by position
            // as PLAN_YEAR and PLAN_MONTH.
            BaseSeriesList = new List<string>();
            #region 获取数据

            //取得车辆品牌代码
            DataTable dtCarYanse = GetCarBrandInfo();
            //取得工厂车系代码
            DataTable dtFactoryInfo = GetFactoryInfo();
            //取得18位码、颜色、内饰、【基本】车系、号挡信息
            DataTable dtCarType = GetCarTypeInfo();
            //车型称呼和生产指示信息
            DataTable dtProduceConfig = GetProduceConfig();
            //取得当月的周信息
            DataTable dtObj = GetObjWeekInfo();
            //取得生产线的配置
            DataTable dtProductLindDiff = GetProduceLineDiff(dtObj.Rows[0]["JOB_YEAR"].ToString().Trim(), dtObj.Rows[0]["JOB_MONTH"].ToString().Trim());
            //取得NO3数据
            DataTable dtNO3 = GetNO3Info(dtObj.Rows[0]["JOB_YEAR"].ToString().Trim(), dtObj.Rows[0]["JOB_MONTH"].ToString().Trim());

            //取得NO3汇总数据
            DataTable dtNO3ByWeek = GetNO3ByWeekInfo(dtObj.Rows[0]["JOB_YEAR"].ToString().Trim(), dtObj.Rows[0]["JOB_MONTH"].ToString().Trim());

            //按月取得日期

            DataTable dtAllDate = this.GetDateByPlanYearMonth(dtObj.Rows[0]["JOB_YEAR"].ToString(), dtObj.Rows[0]["JOB_MONTH"].ToString());

            //存储sheetname配置变量
            DataTable dtSheetName = new DataTable();
            // Column order is relied on: CAR_BRAND through PLAN_MONTH take indexes 0 to 10, so W1
            // to W5 sit at indexes 11 to 15 and are later read as row[week_no + 10], e.g. week_no
            // 3 reads index 13, which is W3.
            dtSheetName.Columns.Add("CAR_BRAND");
            dtSheetName.Columns.Add("FACTORY_CODE");
            dtSheetName.Columns.Add("BASE_SERIES_CODE");
            dtSheetName.Columns.Add("PRODUCE_CONFIG_CODE");
            dtSheetName.Columns.Add("PRODUCE_TYPE");
            dtSheetName.Columns.Add("EIGTEEN_CODE");
            dtSheetName.Columns.Add("CAR_COLOR");
            dtSheetName.Columns.Add("INCOLOR");
            dtSheetName.Columns.Add("PRODUCT_LINE_DIFF");
            dtSheetName.Columns.Add("PLAN_YEAR");
            dtSheetName.Columns.Add("PLAN_MONTH");
            dtSheetName.Columns.Add("W1");
            dtSheetName.Columns.Add("W2");
            dtSheetName.Columns.Add("W3");
            dtSheetName.Columns.Add("W4");
            dtSheetName.Columns.Add("W5");
            // The five-column key identifies one sheet line for duplicate checks and later
            // matching; brand, base series and configuration are not part of it, so lines
            // differing only in those count as the same line.
            dtSheetName.PrimaryKey = new DataColumn[] { dtSheetName.Columns["FACTORY_CODE"], 
                dtSheetName.Columns["EIGTEEN_CODE"],
                dtSheetName.Columns["CAR_COLOR"],
                dtSheetName.Columns["INCOLOR"],dtSheetName.Columns["PRODUCT_LINE_DIFF"]};
            //工厂和基准车系表
            DataTable dtFactory = new DataTable();
            // Distinct factory/base-series pairs seen in the sheet; each pair is the unit that is
            // deleted and rebuilt in the second phase.
            dtFactory.Columns.Add("FACTORY_CODE");
            dtFactory.Columns.Add("BASE_SERIES_CODE");
            dtFactory.PrimaryKey = new DataColumn[] { dtFactory.Columns["FACTORY_CODE"], dtFactory.Columns["BASE_SERIES_CODE"] };
            //取得批量周
            DataTable dtValidWeek = new DataTable();
            // One row per pair holding a "0" or "1" flag per week; W1 to W5 are added first so
            // that index week_no - 1 addresses the flag for that week.
            dtValidWeek.Columns.Add("W1");
            dtValidWeek.Columns.Add("W2");
            dtValidWeek.Columns.Add("W3");
            dtValidWeek.Columns.Add("W4");
            dtValidWeek.Columns.Add("W5");
            dtValidWeek.Columns.Add("FACTORY_CODE");
            dtValidWeek.Columns.Add("BASE_SERIES_CODE");
            dtValidWeek.PrimaryKey = new DataColumn[] { dtValidWeek.Columns["FACTORY_CODE"], dtValidWeek.Columns["BASE_SERIES_CODE"] };
            #endregion
            // Row 0 of dtImport is never read; error messages report y + 2 as the row number, so y
            // = 1 is reported as row 3.
            for (int y = 1; y < dtImport.Rows.Count; y++)
            {
                // Sheet columns as read below: 0 factory, 1 base series, 3 to 5 joined into
                // EIGTEEN_CODE, 6 colour, 7 interior, 8 to 12 the five week quantities; key values
                // are trimmed and upper-cased before any comparison.
                string base_series = dtImport.Rows[y][1].ToString().Trim().ToUpper();
                if (BaseSeriesList.Contains(base_series))
                {
                }
                else
                {
                    BaseSeriesList.Add(base_series);
                }
                //校验导入的数据是否正确 
                DataRow drSheetName = dtSheetName.NewRow();
                //取得品牌代码
                string pinpai = GetBrandCodeByBaseSeries(dtImport.Rows[y][1].ToString().Trim().ToUpper());
                //取得工厂代码
                DataRow[] drc = dtFactoryInfo.Select(" FACTORY_CODE = '" + dtImport.Rows[y][0].ToString().Trim().ToUpper() + "' ");
                // The factory code must exist in the factory reference table, otherwise the import
                // stops with a row-numbered error.
                if (drc == null || drc.Length == 0)
                {
                    throw new DataAccessException(string.Format("第{0}行的工厂信息不存在！", (y + 2).ToString()));
                }
                //取得18位码
                string eightd = dtImport.Rows[y][3].ToString().Trim().ToUpper() + dtImport.Rows[y][4].ToString().Trim().ToUpper() + dtImport.Rows[y][5].ToString().Trim().ToUpper();
                //校验18位码、基本车系、颜色、内饰是否存在
                DataRow[] drCheck = dtCarType.Select(" EIGTEEN_CODE ='" + eightd + "' AND CAR_COLOR ='" + dtImport.Rows[y][6].ToString().Trim().ToUpper() + "' AND INCOLOR ='" + dtImport.Rows[y][7].ToString().Trim().ToUpper() + "' ");
                // The code, colour and interior combination must exist in dtCarType, and the first
                // match's BASE_SERIES_CODE must equal the sheet's base series; either failure
                // throws.
                if (drCheck != null && drCheck.Length > 0)
                {
                    if (drCheck[0]["BASE_SERIES_CODE"].ToString().Trim() != dtImport.Rows[y][1].ToString().Trim().ToUpper())
                    {
                        throw new DataAccessException(string.Format("第{0}行数据中的基准车系和国内E/I中的基准车系({1})不一致!", (y + 2).ToString(), drCheck[0]["BASE_SERIES_CODE"].ToString().Trim()));
                    }
                }
                else
                {
                    throw new DataAccessException(string.Format("第{0}行数据中的18位码({1})颜色({2})内饰({3})在国内E/I中不存在!", (y + 2).ToString(), eightd, dtImport.Rows[y][6].ToString().Trim().ToUpper(), dtImport.Rows[y][7].ToString().Trim().ToUpper()));
                }
                //取得生产手配符
                DataRow[] drProduceConfig = dtProduceConfig.Select(" BASE_SERIES_CODE ='" + dtImport.Rows[y][1].ToString().Trim().ToUpper() + "' ");
                // Only the first configuration row found for the base series is used; finding none
                // is an error.
                if (drProduceConfig == null || drProduceConfig.Length == 0)
                {
                    throw new DataAccessException(string.Format("第{0}行数据中的基准车系({1})在车型称呼中缺少对应的生产手配符!", (y + 2).ToString(), dtImport.Rows[y][1].ToString().Trim().ToUpper()));
                }
                //封装数据
                drSheetName["CAR_BRAND"] = pinpai;
                drSheetName["FACTORY_CODE"] = dtImport.Rows[y][0].ToString().Trim().ToUpper();
                drSheetName["BASE_SERIES_CODE"] = dtImport.Rows[y][1].ToString().Trim().ToUpper();
                drSheetName["PRODUCE_CONFIG_CODE"] = drProduceConfig[0]["PRODUCE_CONFIG_CODE"].ToString().Trim();
                // PRODUCE_TYPE is the constant "2" here and in both insert phases.
                drSheetName["PRODUCE_TYPE"] = "2";
                drSheetName["EIGTEEN_CODE"] = eightd;
                drSheetName["CAR_COLOR"] = dtImport.Rows[y][6].ToString().Trim().ToUpper();
                drSheetName["INCOLOR"] = dtImport.Rows[y][7].ToString().Trim().ToUpper();
                drSheetName["PLAN_YEAR"] = dtObj.Rows[0][0].ToString().Trim();
                drSheetName["PLAN_MONTH"] = dtObj.Rows[0][1].ToString().Trim();
                //取得生产线区分
                DataRow[] drProductLineDiff = dtProductLindDiff.Select(" FACTORY_CODE ='" + dtImport.Rows[y][0].ToString().Trim().ToUpper() + "' AND BASE_SERIES_CODE ='" + dtImport.Rows[y][1].ToString().Trim().ToUpper() + "' ");
                // The production line is the first SCXQF value for the factory/base-series pair in
                // the month's line configuration; it is part of the row key, so it must be set
                // before the duplicate check.
                if (drProductLineDiff.Length > 0)
                {
                    drSheetName["PRODUCT_LINE_DIFF"] = drProductLineDiff[0]["SCXQF"].ToString().Trim();
                }
                else
                {
                    throw new DataAccessException(string.Format("第{0}行数据关联NO3数据未找到对应的生产线区分！", (y + 2).ToString()));
                }
                //判断是否存在重复导入数据
                if (dtSheetName.Rows.Contains(new object[] {drSheetName["FACTORY_CODE"],
                                                            drSheetName["EIGTEEN_CODE"],
                                                            drSheetName["CAR_COLOR"],
                                                            drSheetName["INCOLOR"],
                                                            drSheetName["PRODUCT_LINE_DIFF"]}))
                {
                    // The repeated-key check above gives a row-numbered message; without it,
                    // Rows.Add further down would fail on the primary key with a
                    // ConstraintException instead.
                    throw new DataAccessException(string.Format("第{0}行数据有重复！", (y + 2).ToString()));
                }
                //取得工厂和基准车系
                DataRow drT = dtFactory.NewRow();
                // Each pair is added once; later rows of the same pair leave dtFactory unchanged.
                drT["FACTORY_CODE"] = dtImport.Rows[y][0].ToString().Trim().ToUpper();
                drT["BASE_SERIES_CODE"] = dtImport.Rows[y][1].ToString().Trim().ToUpper();
                if (dtFactory.Rows.Count == 0 || !dtFactory.Rows.Contains(new object[] { drT["FACTORY_CODE"], drT["BASE_SERIES_CODE"] }))
                {
                    dtFactory.Rows.Add(drT);
                }
                //取得有效批量周
                DataRow drW = dtValidWeek.NewRow();
                // drW is added only when the pair is new, with every week flag starting at "0";
                // for a known pair it is discarded and the existing row is updated in the loop
                // below.
                drW["FACTORY_CODE"] = dtImport.Rows[y][0].ToString().Trim().ToUpper();
                drW["BASE_SERIES_CODE"] = dtImport.Rows[y][1].ToString().Trim().ToUpper();
                if (dtValidWeek.Rows.Count == 0 || !dtValidWeek.Rows.Contains(new object[] { drW["FACTORY_CODE"], drW["BASE_SERIES_CODE"] }))
                {
                    //对象不存在则新建
                    drW["W1"] = "0";
                    drW["W2"] = "0";
                    drW["W3"] = "0";
                    drW["W4"] = "0";
                    drW["W5"] = "0";
                    dtValidWeek.Rows.Add(drW);
                }
                // The raw week cells pass through isNumber together with the loop index; whatever
                // it returns is stored, and a blank result later means the sheet gave no quantity
                // for that week.
                drSheetName["W1"] = isNumber(y.ToString(), dtImport.Rows[y][8].ToString());
                drSheetName["W2"] = isNumber(y.ToString(), dtImport.Rows[y][9].ToString());
                drSheetName["W3"] = isNumber(y.ToString(), dtImport.Rows[y][10].ToString());
                drSheetName["W4"] = isNumber(y.ToString(), dtImport.Rows[y][11].ToString());
                drSheetName["W5"] = isNumber(y.ToString(), dtImport.Rows[y][12].ToString());
                dtSheetName.Rows.Add(drSheetName);

                // Marks a week "1" for the pair once any row of that pair has a non-blank value
                // there. Example: if line A of a pair fills W2 and line B leaves W2 blank, the
                // flag is "1", so B's week 2 later becomes 0 instead of falling back to NO3
                // totals.
                for (int co = 0; co < dtValidWeek.Rows.Count; co++)
                {
                    if (dtValidWeek.Rows[co]["FACTORY_CODE"].ToString() == dtImport.Rows[y][0].ToString().Trim().ToUpper() &&
                        dtValidWeek.Rows[co]["BASE_SERIES_CODE"].ToString() == dtImport.Rows[y][1].ToString().Trim().ToUpper())
                    {
                        if (drSheetName["W1"].ToString().Trim() != "")
                        {
                            dtValidWeek.Rows[co]["W1"] = "1";
                        }
                        if (drSheetName["W2"].ToString().Trim() != "")
                        {
                            dtValidWeek.Rows[co]["W2"] = "1";
                        }
                        if (drSheetName["W3"].ToString().Trim() != "")
                        {
                            dtValidWeek.Rows[co]["W3"] = "1";
                        }
                        if (drSheetName["W4"].ToString().Trim() != "")
                        {
                            dtValidWeek.Rows[co]["W4"] = "1";
                        }
                        if (drSheetName["W5"].ToString().Trim() != "")
                        {
                            dtValidWeek.Rows[co]["W5"] = "1";
                        }
                    }
                }
            }

            #region 计算批量生产数据
            // The same first-row, positional year and month stored in each sheet row; all deletes,
            // lookups and inserts below use them.
            string EXCEL_PLAN_YEAR = dtObj.Rows[0][0].ToString().Trim();
            string EXCEL_PLAN_MONTH = dtObj.Rows[0][1].ToString().Trim();
            foreach (DataRow dr in dtFactory.Rows)
            {
                string FACTORY_CODE = dr["FACTORY_CODE"].ToString().Trim();
                string BASE_SERIES_CODE = dr["BASE_SERIES_CODE"].ToString().Trim();
                // drWeek always has exactly one row here, because every pair in dtFactory was
                // added to dtValidWeek in the same iteration and both tables are keyed on the
                // pair.
                DataRow[] drWeek = dtValidWeek.Select(" FACTORY_CODE ='" + FACTORY_CODE + "' AND BASE_SERIES_CODE ='" + BASE_SERIES_CODE + "' ");
                #region 先删除该该工厂和车系下所有已经存在的数据
                // Details are deleted before mains because the detail delete finds its rows
                // through an EXISTS on the main table; removing mains first would leave those
                // details unmatched.
                DeleteSaleDateHosDetail(tran, FACTORY_CODE, BASE_SERIES_CODE, EXCEL_PLAN_YEAR, EXCEL_PLAN_MONTH);
                DeleteSaleDateHosMain(tran, FACTORY_CODE, BASE_SERIES_CODE, EXCEL_PLAN_YEAR, EXCEL_PLAN_MONTH);
                DeleteProDateHosDetail(tran, FACTORY_CODE, BASE_SERIES_CODE, EXCEL_PLAN_YEAR, EXCEL_PLAN_MONTH);
                DeleteProDateHosMain(tran, FACTORY_CODE, BASE_SERIES_CODE, EXCEL_PLAN_YEAR, EXCEL_PLAN_MONTH);
                #endregion
                //取得NO3数据
                foreach (DataRow turnDr in dtNO3.Select("FACTORY_CODE='" + FACTORY_CODE + "' AND BASE_SERIES_CODE='" + BASE_SERIES_CODE + "'"))
                {
                    //获取销售数据HOS主表主键
                    Dictionary<string, string> middleData = new Dictionary<string, string>();
                    // Each NO3 row of the pair yields one sales main and one production main, each
                    // with a detail per date, whether or not the sheet has a matching line.
                    middleData.Add("PLAN_YEAR", EXCEL_PLAN_YEAR);
                    middleData.Add("PLAN_MONTH", EXCEL_PLAN_MONTH);
                    middleData.Add("FACTORY_CODE", turnDr["FACTORY_CODE"].ToString().Trim());
                    middleData.Add("EIGTEEN_CODE", turnDr["EIGTEEN_CODE"].ToString().Trim());
                    middleData.Add("CAR_COLOR", turnDr["CAR_COLOR"].ToString().Trim());
                    middleData.Add("INCOLOR", turnDr["INCOLOR"].ToString().Trim());
                    middleData.Add("PRODUCT_LINE_DIFF", turnDr["PRODUCT_LINE_DIFF"].ToString().Trim());
                    middleData.Add("CAR_BRAND", turnDr["CAR_BRAND"].ToString().Trim());
                    middleData.Add("BASE_SERIES_CODE", turnDr["BASE_SERIES_CODE"].ToString().Trim());
                    middleData.Add("PRODUCE_CONFIG_CODE", turnDr["PRODUCE_CONFIG_CODE"].ToString().Trim());
                    middleData.Add("PRODUCE_TYPE", "2");
                    middleData.Add("CREATOR", USER_ID);
                    middleData.Add("MODIFIER", USER_ID);
                    string WEEKHOS_M_ID = "";
                    // An enabled sales main with the same year, month, factory, code, colour,
                    // interior and line is reused; the lookup does not filter on base series.
                    // Otherwise a new main is inserted.
                    DataTable dtWEEKHOS_M_ID = GetSaleMIDByParam(tran, middleData);
                    if (dtWEEKHOS_M_ID != null && dtWEEKHOS_M_ID.Rows.Count > 0)
                    {
                        // Only the first returned ID is used if several mains match.
                        WEEKHOS_M_ID = dtWEEKHOS_M_ID.Rows[0][0].ToString().Trim();
                    }
                    else
                    {
                        // WEEKHOS_M_ID enters middleData only in this branch, because
                        // InsertSaleDateHosMain binds it while the lookup needs only the key
                        // values.
                        WEEKHOS_M_ID = Guid.NewGuid().ToString().ToUpper();
                        //封装销售数据
                        middleData.Add("WEEKHOS_M_ID", WEEKHOS_M_ID);
                        InsertSaleDateHosMain(tran, middleData);
                    }

                    //获取生产数据HOS主表主键
                    string SCWEEKHOS_M_ID = "";
                    // Same pattern for the production main: reuse the ID that GetProMIDByParam
                    // returns, or insert under a new upper-cased GUID.
                    DataTable dtSCWEEKHOS_M_ID = GetProMIDByParam(tran, middleData);
                    if (dtSCWEEKHOS_M_ID != null && dtSCWEEKHOS_M_ID.Rows.Count > 0)
                    {
                        SCWEEKHOS_M_ID = dtSCWEEKHOS_M_ID.Rows[0][0].ToString().Trim();
                    }
                    else
                    {
                        SCWEEKHOS_M_ID = Guid.NewGuid().ToString().ToUpper();
                        //封装生产数据主表数据
                        middleData.Add("SCWEEKHOS_M_ID", SCWEEKHOS_M_ID);
                        InsertProDateHosMain(tran, middleData);
                    }
                    //保存销售数据HOS明细
                    for (int x = 0; x < dtAllDate.Rows.Count; x++)
                    {
                        // Every row of dtAllDate, the month's dates with WEEK_NO, JOBDATE and
                        // PASS_COUNT_WEEK, gets one sales and one production detail; the row order
                        // decides which dates carry a quantity.
                        int week_no = int.Parse(dtAllDate.Rows[x]["WEEK_NO"].ToString());
                        int qty = 0;
                        // (x + 1) % 7 == 0 selects x = 6, 13, 20, 27 and so on; with 31 dates that
                        // is four dates carrying the quantity of their WEEK_NO, while every other
                        // date gets 0.
                        if ((x + 1) % 7 == 0)
                        {
                            // The sheet line with the same five-column key as this NO3 row, if one
                            // was imported.
                            DataRow[] dr_sheet = dtSheetName.Select("FACTORY_CODE='" + turnDr["FACTORY_CODE"].ToString() + "' AND EIGTEEN_CODE='" + turnDr["EIGTEEN_CODE"].ToString() + "' AND CAR_COLOR = '" + turnDr["CAR_COLOR"].ToString() + "' AND INCOLOR = '" + turnDr["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + turnDr["PRODUCT_LINE_DIFF"].ToString() + "'");
                            if (dr_sheet.Length > 0)
                            {
                                // A non-blank sheet value wins. week_no + 10 maps WEEK_NO 1 to 5
                                // onto W1 to W5, e.g. WEEK_NO 4 reads index 14, W4; int.Parse
                                // throws if the stored text is not an integer.
                                if (dr_sheet[0][week_no + 10].ToString().Trim() != "")
                                {
                                    qty = int.Parse(dr_sheet[0][week_no + 10].ToString().Trim());
                                    //所周不为空时，取sheet中的数据
                                }
                                else
                                {
                                    // Blank sheet cell: if another line of this pair filled this
                                    // week, the quantity is 0 and NO3 totals are not consulted.
                                    if (drWeek[0][week_no - 1].ToString() == "1")
                                    {
                                        qty = 0;
                                    }
                                    else
                                    {
                                        // Otherwise fall back to the NO3 weekly total for the same
                                        // key and WEEK_NO, or 0 when no such total exists.
                                        DataRow[] drNo3ByWeek = dtNO3ByWeek.Select("FACTORY_CODE='" + turnDr["FACTORY_CODE"].ToString() + "' AND EIGTEEN_CODE='" + turnDr["EIGTEEN_CODE"].ToString() + "' AND CAR_COLOR = '" + turnDr["CAR_COLOR"].ToString() + "' AND INCOLOR = '" + turnDr["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + turnDr["PRODUCT_LINE_DIFF"].ToString() + "'" + " AND WEEK_NO = '" + week_no + "'");
                                        if (drNo3ByWeek.Length > 0)
                                        {
                                            // The first matching total is used and must parse as
                                            // an integer.
                                            qty = int.Parse(drNo3ByWeek[0]["QTY"].ToString());
                                        }
                                        else
                                        {
                                            qty = 0;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No sheet line for this NO3 key: the same flag check and NO3
                                // fallback apply, so weeks the pair filled in the sheet still
                                // force 0.
                                if (drWeek[0][week_no - 1].ToString() == "1")
                                {
                                    qty = 0;
                                }
                                else
                                {
                                    DataRow[] drNo3ByWeek = dtNO3ByWeek.Select("FACTORY_CODE='" + turnDr["FACTORY_CODE"].ToString() + "' AND EIGTEEN_CODE='" + turnDr["EIGTEEN_CODE"].ToString() + "' AND CAR_COLOR = '" + turnDr["CAR_COLOR"].ToString() + "' AND INCOLOR = '" + turnDr["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + turnDr["PRODUCT_LINE_DIFF"].ToString() + "'" + " AND WEEK_NO = '" + week_no + "'");
                                    if (drNo3ByWeek.Length > 0)
                                    {
                                        qty = int.Parse(drNo3ByWeek[0]["QTY"].ToString());
                                    }
                                    else
                                    {
                                        qty = 0;
                                    }
                                }
                            }
                            //封装销售数据
                            Dictionary<string, string> dicData = new Dictionary<string, string>();
                            // One dictionary feeds both inserts: the sales detail is written
                            // first, then SCWEEKHOS_M_ID is added and the same values go to the
                            // production detail.
                            dicData.Add("WEEKHOS_M_ID", WEEKHOS_M_ID);
                            dicData.Add("PLAN_DAYS", dtAllDate.Rows[x]["JOBDATE"].ToString().Trim());
                            dicData.Add("PLANY_QTY", qty.ToString().Trim());
                            dicData.Add("JOB_WEEK", dtAllDate.Rows[x]["PASS_COUNT_WEEK"].ToString().Trim());
                            dicData.Add("CREATOR", USER_ID);
                            dicData.Add("MODIFIER", USER_ID);
                            InsertSaleDateHosDetail(tran, dicData);
                            //封装生产数据
                            dicData.Add("SCWEEKHOS_M_ID", SCWEEKHOS_M_ID);
                            InsertProDateHosDetail(tran, dicData);
                        }
                        else
                        {
                            // Dates that are not every seventh still get a detail row in both
                            // tables, with quantity "0".
                            Dictionary<string, string> dicData = new Dictionary<string, string>();
                            dicData.Add("WEEKHOS_M_ID", WEEKHOS_M_ID);
                            dicData.Add("PLAN_DAYS", dtAllDate.Rows[x]["JOBDATE"].ToString().Trim());
                            dicData.Add("PLANY_QTY", "0");
                            dicData.Add("JOB_WEEK", dtAllDate.Rows[x]["PASS_COUNT_WEEK"].ToString().Trim());
                            dicData.Add("CREATOR", USER_ID);
                            dicData.Add("MODIFIER", USER_ID);
                            InsertSaleDateHosDetail(tran, dicData);
                            //封装生产数据
                            dicData.Add("SCWEEKHOS_M_ID", SCWEEKHOS_M_ID);
                            InsertProDateHosDetail(tran, dicData);
                        }
                    }
                    //移除dttable中的该行，剩余的是sheet表中有的数据但是NO3中没有的
                    DataRow[] removedDr = dtSheetName.Select("FACTORY_CODE='" + turnDr["FACTORY_CODE"].ToString() + "' AND EIGTEEN_CODE='" + turnDr["EIGTEEN_CODE"].ToString() + "' AND CAR_COLOR = '" + turnDr["CAR_COLOR"].ToString() + "' AND INCOLOR = '" + turnDr["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + turnDr["PRODUCT_LINE_DIFF"].ToString() + "'");
                    // The matched sheet line is removed from dtSheetName (at most one, because of
                    // its key), so after this loop it holds only lines that had no NO3 row.
                    if (removedDr.Length > 0)
                    {
                        dtSheetName.Rows.Remove(removedDr[0]);
                    }
                }
            }
            #endregion

            #region 生成仅在EXCEL表中存在的数据
            // Sheet-only lines: their pairs were already cleared by the deletes above, so they get
            // fresh mains and details without any ID lookup.
            foreach (DataRow dr in dtSheetName.Rows)
            {
                //1、插入销售数据HOS主表

                //获取销售主表ID
                string WEEKHOS_M_ID = Guid.NewGuid().ToString();
                string SCWEEKHOS_M_ID = Guid.NewGuid().ToString();

                //封装主表
                Dictionary<string, string> dicData = new Dictionary<string, string>();
                // dicData holds both IDs and every main column, so the same dictionary serves the
                // sales and the production main insert.
                dicData.Add("WEEKHOS_M_ID", WEEKHOS_M_ID);
                dicData.Add("SCWEEKHOS_M_ID", SCWEEKHOS_M_ID);
                dicData.Add("CAR_BRAND", dr["CAR_BRAND"].ToString().Trim());
                dicData.Add("FACTORY_CODE", dr["FACTORY_CODE"].ToString().Trim());
                dicData.Add("BASE_SERIES_CODE", dr["BASE_SERIES_CODE"].ToString().Trim());
                dicData.Add("PRODUCE_CONFIG_CODE", dr["PRODUCE_CONFIG_CODE"].ToString().Trim());
                dicData.Add("EIGTEEN_CODE", dr["EIGTEEN_CODE"].ToString().Trim());
                dicData.Add("CAR_COLOR", dr["CAR_COLOR"].ToString().Trim());
                dicData.Add("INCOLOR", dr["INCOLOR"].ToString().Trim());
                dicData.Add("PRODUCT_LINE_DIFF", dr["PRODUCT_LINE_DIFF"].ToString().Trim());
                dicData.Add("PRODUCE_TYPE", "2");
                dicData.Add("PLAN_YEAR", EXCEL_PLAN_YEAR);
                dicData.Add("PLAN_MONTH", EXCEL_PLAN_MONTH);
                dicData.Add("CREATOR", USER_ID);
                dicData.Add("MODIFIER", USER_ID);
                // Sales main first, production main right after, both from the same values.
                InsertSaleDateHosMain(tran, dicData);

                //2、插入生产顺序主表
                InsertProDateHosMain(tran, dicData);

                //3、插入销售数据HOS明细
                for (int y = 0; y < dtAllDate.Rows.Count; y++)
                {
                    int week_no = int.Parse(dtAllDate.Rows[y]["WEEK_NO"].ToString());
                    // Same every-seventh-date rule, but the quantity comes only from the sheet
                    // cell, written as its stored text; there is no NO3 fallback and no week-flag
                    // check here.
                    if ((y + 1) % 7 == 0 && dr[week_no + 10].ToString().Trim() != "")
                    {
                        //封装销售数据
                        Dictionary<string, string> dicDetail = new Dictionary<string, string>();
                        dicDetail.Add("WEEKHOS_M_ID", WEEKHOS_M_ID);
                        dicDetail.Add("PLAN_DAYS", dtAllDate.Rows[y]["JOBDATE"].ToString().Trim());
                        dicDetail.Add("PLANY_QTY", dr[week_no + 10].ToString().Trim());
                        dicDetail.Add("JOB_WEEK", dtAllDate.Rows[y]["PASS_COUNT_WEEK"].ToString().Trim());
                        dicDetail.Add("CREATOR", USER_ID);
                        dicDetail.Add("MODIFIER", USER_ID);
                        InsertSaleDateHosDetail(tran, dicDetail);
                        //封装生产数据
                        dicDetail.Add("SCWEEKHOS_M_ID", SCWEEKHOS_M_ID);
                        InsertProDateHosDetail(tran, dicDetail);
                    }
                    else
                    {
                        //封装销售数据
                        Dictionary<string, string> dicDetail = new Dictionary<string, string>();
                        dicDetail.Add("WEEKHOS_M_ID", WEEKHOS_M_ID);
                        dicDetail.Add("PLAN_DAYS", dtAllDate.Rows[y]["JOBDATE"].ToString().Trim());
                        dicDetail.Add("PLANY_QTY", "0");
                        dicDetail.Add("JOB_WEEK", dtAllDate.Rows[y]["PASS_COUNT_WEEK"].ToString().Trim());
                        dicDetail.Add("CREATOR", USER_ID);
                        dicDetail.Add("MODIFIER", USER_ID);
                        InsertSaleDateHosDetail(tran, dicDetail);
                        //封装生产数据
                        dicDetail.Add("SCWEEKHOS_M_ID", SCWEEKHOS_M_ID);
                        InsertProDateHosDetail(tran, dicDetail);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Deletes enabled sales detail rows whose enabled main matches factory, base series, year
        /// and month; SqlQueryParser.Update receives the dictionary, the transaction and the names
        /// of the parameters to bind.
        /// </summary>
        private void DeleteSaleDateHosDetail(DbTransaction tran, string FACTORY_CODE, string BASE_SERIES_CODE, string PLAN_YEAR, string PLAN_MONTH)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("FACTORY_CODE", FACTORY_CODE);
            dicData.Add("BASE_SERIES_CODE", BASE_SERIES_CODE);
            dicData.Add("PLAN_YEAR", PLAN_YEAR);
            dicData.Add("PLAN_MONTH", PLAN_MONTH);
            int dtDataInfo = SqlQueryParser.Update(@"DELETE T_VE_BU_WEEKHOS_D D  
                    WHERE D.IS_ENABLE = '1'  
                    AND EXISTS (SELECT 'X'  
                            FROM T_VE_BU_WEEKHOS_M M
                           WHERE M.WEEKHOS_M_ID = D.WEEKHOS_M_ID
                            AND M.IS_ENABLE = '1'  
                            AND M.FACTORY_CODE = @FACTORY_CODE
                            AND M.BASE_SERIES_CODE = @BASE_SERIES_CODE
                            AND M.PLAN_YEAR = @PLAN_YEAR
                            AND M.PLAN_MONTH = @PLAN_MONTH) ", dicData, tran, new string[] { "FACTORY_CODE", "BASE_SERIES_CODE", "PLAN_YEAR", "PLAN_MONTH" });
        }

        /// <summary>
        /// Deletes the sales mains for the key; unlike the detail delete it has no IS_ENABLE
        /// condition, so disabled mains for the key are removed too. It must run after
        /// DeleteSaleDateHosDetail, whose EXISTS needs these rows.
        /// </summary>
        private void DeleteSaleDateHosMain(DbTransaction tran, string FACTORY_CODE, string BASE_SERIES_CODE, string PLAN_YEAR, string PLAN_MONTH)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("FACTORY_CODE", FACTORY_CODE);
            dicData.Add("BASE_SERIES_CODE", BASE_SERIES_CODE);
            dicData.Add("PLAN_YEAR", PLAN_YEAR);
            dicData.Add("PLAN_MONTH", PLAN_MONTH);
            int dtDataInfo = SqlQueryParser.Update(@" DELETE T_VE_BU_WEEKHOS_M M  
                    WHERE M.FACTORY_CODE = @FACTORY_CODE
                      AND M.BASE_SERIES_CODE = @BASE_SERIES_CODE
                      AND M.PLAN_YEAR = @PLAN_YEAR
                      AND M.PLAN_MONTH = @PLAN_MONTH ", dicData, tran, new string[] { "FACTORY_CODE", "BASE_SERIES_CODE", "PLAN_YEAR", "PLAN_MONTH" });
        }

        /// <summary>
        /// Returns the IDs of enabled sales mains matching the year, month, factory, code, colour,
        /// interior and line values in dicData; the caller reads the first row's first column. Each
        /// Sql call pairs a dictionary key with its condition fragment and String type.
        /// </summary>
        private DataTable GetSaleMIDByParam(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlQP = new SqlQueryParser();
            sqlQP.Sql(@"SELECT M.WEEKHOS_M_ID FROM T_VE_BU_WEEKHOS_M M WHERE M.IS_ENABLE = '1' ");
            sqlQP.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ", DbDataType.String);
            sqlQP.Sql("PLAN_MONTH", "AND M.PLAN_MONTH = @PLAN_MONTH ", DbDataType.String);
            sqlQP.Sql("FACTORY_CODE", "AND M.FACTORY_CODE = @FACTORY_CODE ", DbDataType.String);
            sqlQP.Sql("EIGTEEN_CODE", "AND M.EIGTEEN_CODE = @EIGTEEN_CODE ", DbDataType.String);
            sqlQP.Sql("CAR_COLOR", "AND M.CAR_COLOR = @CAR_COLOR ", DbDataType.String);
            sqlQP.Sql("INCOLOR", "AND M.INCOLOR = @INCOLOR ", DbDataType.String);
            sqlQP.Sql("PRODUCT_LINE_DIFF", "AND M.PRODUCT_LINE_DIFF = @PRODUCT_LINE_DIFF ", DbDataType.String);
            return sqlQP.Query(dicData, tran);
        }

        /// <summary>
        /// The detail ID is generated in the database by SYS_GUID(), and PLAN_DAYS is converted
        /// with the 'YYYY-MM-DD' format, so the JOBDATE text passed in must use that layout.
        /// </summary>
        private void InsertSaleDateHosDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int dtDataInfo = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_WEEKHOS_D
                              (WEEKHOS_D_ID,
                               WEEKHOS_M_ID,
                               PLAN_DAYS,
                               PLANY_QTY,
                               JOB_WEEK,
                               CREATOR,
                               MODIFIER)
                            VALUES
                              (SYS_GUID(),
                               @WEEKHOS_M_ID,
                               TO_DATE(@PLAN_DAYS,'YYYY-MM-DD'),
                               @PLANY_QTY,
                               @JOB_WEEK,
                               @CREATOR,
                               @MODIFIER)", dicData, tran, new string[] { "WEEKHOS_M_ID", "PLAN_DAYS", "PLANY_QTY", "JOB_WEEK", "CREATOR", "MODIFIER" });
        }

        /// <summary>
        /// The main ID comes from the caller, so dicData must carry WEEKHOS_M_ID and the thirteen
        /// other listed keys; both insert paths in ImportSaleDateHosInfo build it that way.
        /// </summary>
        private void InsertSaleDateHosMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int dtDataInfo = SqlQueryParser.Update(@" INSERT INTO T_VE_BU_WEEKHOS_M
                              (WEEKHOS_M_ID,
                               CAR_BRAND,
                               FACTORY_CODE,
                               BASE_SERIES_CODE,
                               PRODUCE_CONFIG_CODE,
                               EIGTEEN_CODE,
                               CAR_COLOR,
                               INCOLOR,
                               PRODUCT_LINE_DIFF,
                               PRODUCE_TYPE,
                               PLAN_YEAR,
                               PLAN_MONTH,
                               CREATOR,
                               MODIFIER)
                            VALUES
                              (
                               @WEEKHOS_M_ID,
                               @CAR_BRAND,
                               @FACTORY_CODE,
                               @BASE_SERIES_CODE,
                               @PRODUCE_CONFIG_CODE,
                               @EIGTEEN_CODE,
                               @CAR_COLOR,
                               @INCOLOR,
                               @PRODUCT_LINE_DIFF,
                               @PRODUCE_TYPE,
                               @PLAN_YEAR,
                               @PLAN_MONTH,
                               @CREATOR,
                               @MODIFIER
                              ) ", dicData, tran, new string[] { "WEEKHOS_M_ID", "CAR_BRAND", "FACTORY_CODE", "BASE_SERIES_CODE", "PRODUCE_CONFIG_CODE", "EIGTEEN_CODE", "CAR_COLOR", "INCOLOR", "PRODUCT_LINE_DIFF", "PRODUCE_TYPE", "PLAN_YEAR", "PLAN_MONTH", "CREATOR", "MODIFIER" });
        }
    }
}
