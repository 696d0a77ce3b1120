/*
 * Imports a month's production plan, given as weekly quantities per product, into the SCWEEKHOS
 * master and detail tables inside the caller's transaction. ImportProDateHosInfo first loads
 * lookup tables and the plan year and month. It then validates every imported row into an
 * in-memory table keyed by factory, EIGTEEN_CODE, colour, interior colour and product line
 * difference, and records which weeks carry any value. Next, for each distinct factory and base
 * series in the import, it deletes the stored detail rows before their master rows. It rebuilds
 * masters and daily details for each product the NO3 queries find for that month, removing each
 * handled product from the in-memory table. Products still left are inserted last with their
 * imported quantities, and every helper below runs its SQL on the same transaction.
 */
using System;
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// Expects dtImport to hold the sheet with factory in column 0, base series in 1, the three
        /// parts of EIGTEEN_CODE in 3 to 5, colour in 6, interior colour in 7, product line
        /// difference in 8 and weekly quantities W1 to W5 in 9 to 13. The validation throws from
        /// inside the first loop, before any delete or insert runs, so a rejected row leaves the
        /// database untouched. The caller owns tran and decides commit or rollback.
        /// </summary>
        public void ImportProDateHosInfo(DbTransaction tran, DataTable dtImport, string USER_ID)
        {
            #region
            //调用接口查询品牌信息表
            DataTable dtCarBrand = GetCarBrandInfo();
            //调用接口查询工厂信息表
            DataTable dtFacroryInfo = GetFactoryInfo();
            //调用接口查询最新车辆E/I信息表
            DataTable dtCarTypeInfo = GetCarTypeInfo();
            //调用接口查询车型称呼管理基表数据
            DataTable dtProConfigInfo = GetProduceConfig();
            //获取当前计划年月的第一天
            DataTable dtObjWeekInfo = GetObjWeekInfo();
            //通过产车检查表获取NO3
            DataTable dtNO3Info = GetNO3Info(dtObjWeekInfo.Rows[0]["JOB_YEAR"].ToString().Trim(), dtObjWeekInfo.Rows[0]["JOB_MONTH"].ToString().Trim());
            //通过产车检查表获取分周数量
            DataTable dtNO3ByWeekInfo = GetNO3ByWeekInfo(dtObjWeekInfo.Rows[0]["JOB_YEAR"].ToString().Trim(), dtObjWeekInfo.Rows[0]["JOB_MONTH"].ToString().Trim());
            //调用车辆周生产计划的日期计算接口获取当月计划周次表数据
            DataTable dtDateByPlanYearMonth = GetDateByPlanYearMonth(dtObjWeekInfo.Rows[0]["JOB_YEAR"].ToString(), dtObjWeekInfo.Rows[0]["JOB_MONTH"].ToString());
            #endregion

            #region 创建临时表
            //创建产品信息临时表
            DataTable dtTemp = new DataTable();
            // Columns added by name only are string typed, so quantities are held and compared as
            // text and parsed back with int.Parse when needed.
            dtTemp.Columns.Add("CAR_BRAND");
            dtTemp.Columns.Add("FACTORY_CODE");
            dtTemp.Columns.Add("BASE_SERIES_CODE");
            dtTemp.Columns.Add("PRODUCE_CONFIG_CODE");
            dtTemp.Columns.Add("PRODUCE_TYPE");
            dtTemp.Columns.Add("EIGTEEN_CODE");
            dtTemp.Columns.Add("CAR_COLOR");
            dtTemp.Columns.Add("INCOLOR");
            dtTemp.Columns.Add("PRODUCT_LINE_DIFF");
            dtTemp.Columns.Add("PLAN_YEAR");
            dtTemp.Columns.Add("PLAN_MONTH");
            // Column order matters: W1 to W5 land at indexes 11 to 15, which the detail loops
            // reach as WEEK_NO + 10. For example, WEEK_NO 1 gives index 11, which is W1, and
            // WEEK_NO 5 gives index 15, which is W5.
            dtTemp.Columns.Add("W1");
            dtTemp.Columns.Add("W2");
            dtTemp.Columns.Add("W3");
            dtTemp.Columns.Add("W4");
            dtTemp.Columns.Add("W5");
            // This key is the product identity used for the duplicate check, the lookups for NO3
            // products and the removal of handled rows. BASE_SERIES_CODE is not part of it.
            dtTemp.PrimaryKey = new DataColumn[] {
                dtTemp.Columns["FACTORY_CODE"],
                dtTemp.Columns["EIGTEEN_CODE"],
                dtTemp.Columns["CAR_COLOR"],
                dtTemp.Columns["INCOLOR"],
                dtTemp.Columns["PRODUCT_LINE_DIFF"]
            };
            //创建DataTable临时表用来保存改计划年月的工厂基表车系
            DataTable dtTempPro = new DataTable();
            // Holds one row per distinct factory and base series in the import. Each such pair
            // decides which stored plans are wiped and rebuilt.
            dtTempPro.Columns.Add("FACTORY_CODE");
            dtTempPro.Columns.Add("BASE_SERIES_CODE");
            dtTempPro.PrimaryKey = new DataColumn[] { 
                dtTempPro.Columns["FACTORY_CODE"],
                dtTempPro.Columns["BASE_SERIES_CODE"]
            };
            //创建临时表用来记录整个表中那些周次是空的，该临时表中只有一行数据  0 为空 1 为非空
            DataTable dtWL_PLAN = new DataTable();
            // Column n-1 holds week n, so WEEK_NO - 1 indexes it later. A flag turns to "1" as
            // soon as any imported row has a non-blank value in that week, and it never goes back
            // to "0".
            dtWL_PLAN.Columns.Add("W1");
            dtWL_PLAN.Columns.Add("W2");
            dtWL_PLAN.Columns.Add("W3");
            dtWL_PLAN.Columns.Add("W4");
            dtWL_PLAN.Columns.Add("W5");
            DataRow drNewVol = dtWL_PLAN.NewRow();
            drNewVol["W1"] = "0";
            drNewVol["W2"] = "0";
            drNewVol["W3"] = "0";
            drNewVol["W4"] = "0";
            drNewVol["W5"] = "0";
            dtWL_PLAN.Rows.Add(drNewVol);
            #endregion

            #region 遍历数据
            // Starts at 1, so dtImport row 0 is never imported. Error messages report i + 2; for
            // example, index 1 is reported as row 3.
            for (int i = 1; i < dtImport.Rows.Count; i++)
            {
                //声明一个新行
                DataRow drTemp = dtTemp.NewRow();

                //通过基表车系匹配出该数据是哪个品牌
                string strCarBrand = GetBrandCodeByBaseSeries(dtImport.Rows[i][1].ToString().Trim().ToUpper());

                //检查工厂必须存在
                DataRow[] drFacroryInfo = dtFacroryInfo.Select(" FACTORY_CODE = '" + dtImport.Rows[i][0].ToString().Trim().ToUpper() + "' ");
                // A factory code missing from GetFactoryInfo stops the whole import.
                if (drFacroryInfo == null || drFacroryInfo.Length == 0)
                {
                    throw new DataAccessException(string.Format("第{0}行的工厂信息不存在！", (i + 2).ToString()));
                }

                //拼装18位码
                string strEigteen = dtImport.Rows[i][3].ToString().Trim().ToUpper() + dtImport.Rows[i][4].ToString().Trim().ToUpper() + dtImport.Rows[i][5].ToString().Trim().ToUpper();

                //检查18位码、颜色、内饰在速度车辆信息管理表中必须存在
                DataRow[] drCarTypeInfo = dtCarTypeInfo.Select(" EIGTEEN_CODE ='" + strEigteen + "'" + " AND CAR_COLOR ='" + dtImport.Rows[i][6].ToString().Trim().ToUpper() + "'" + " AND INCOLOR ='" + dtImport.Rows[i][7].ToString().Trim().ToUpper() + "' ");
                // The car type must exist for the exact EIGTEEN_CODE, colour and interior colour.
                // Only the first match is checked, and its trimmed BASE_SERIES_CODE must equal the
                // trimmed, upper-cased imported base series.
                if (drCarTypeInfo != null && drCarTypeInfo.Length > 0)//存在
                {
                    if (drCarTypeInfo[0]["BASE_SERIES_CODE"].ToString().Trim() != dtImport.Rows[i][1].ToString().Trim().ToUpper())//基准车系和速度导入的基准车系不一致
                    {
                        throw new DataAccessException(string.Format("第{0}行数据中的基准车系和国内E/I中的基准车系({1})不一致!", (i + 2).ToString(), drCarTypeInfo[0]["BASE_SERIES_CODE"].ToString().Trim()));
                    }
                }
                else//不存在
                {
                    throw new DataAccessException(string.Format("第{0}行数据中的18位码({1})颜色({2})内饰({3})在国内E/I中不存在!", (i + 2).ToString(), strEigteen, dtImport.Rows[i][6].ToString().Trim().ToUpper(), dtImport.Rows[i][7].ToString().Trim().ToUpper()));
                }

                //检查改数据必须有生产信息
                DataRow[] drProConfigInfo = dtProConfigInfo.Select(" BASE_SERIES_CODE ='" + dtImport.Rows[i][1].ToString().Trim().ToUpper() + "' ");
                // Only the first matching row's PRODUCE_CONFIG_CODE is copied into the product.
                if (drProConfigInfo == null || drProConfigInfo.Length == 0)
                {
                    throw new DataAccessException(string.Format("第{0}行数据中的基准车系({1})在车型称呼中缺少对应的生产手配符!", (i + 2).ToString(), dtImport.Rows[i][1].ToString().Trim().ToUpper()));
                }

                //将数据移植到临时表
                drTemp["CAR_BRAND"] = strCarBrand;
                // Trimming and upper-casing here makes the key comparisons below ignore case and
                // surrounding spaces in the sheet.
                drTemp["FACTORY_CODE"] = dtImport.Rows[i][0].ToString().Trim().ToUpper();
                drTemp["BASE_SERIES_CODE"] = dtImport.Rows[i][1].ToString().Trim().ToUpper();
                drTemp["PRODUCE_CONFIG_CODE"] = drProConfigInfo[0]["PRODUCE_CONFIG_CODE"].ToString().Trim();
                // PRODUCE_TYPE is fixed to "2", the same value both master insert paths write.
                drTemp["PRODUCE_TYPE"] = "2";
                drTemp["EIGTEEN_CODE"] = strEigteen;
                drTemp["CAR_COLOR"] = dtImport.Rows[i][6].ToString().Trim().ToUpper();
                drTemp["INCOLOR"] = dtImport.Rows[i][7].ToString().Trim().ToUpper();
                drTemp["PRODUCT_LINE_DIFF"] = dtImport.Rows[i][8].ToString().Trim().ToUpper();
                // Year and month are read by position from the same row whose JOB_YEAR and
                // JOB_MONTH fed the queries above.
                drTemp["PLAN_YEAR"] = dtObjWeekInfo.Rows[0][0].ToString().Trim();
                drTemp["PLAN_MONTH"] = dtObjWeekInfo.Rows[0][1].ToString().Trim();

                //检查产品必须不重复
                if (dtTemp.Rows.Contains(new Object[] { drTemp["FACTORY_CODE"],
                                                         drTemp["EIGTEEN_CODE"],
                                                         drTemp["CAR_COLOR"],
                                                         drTemp["INCOLOR"],
                                                         drTemp["PRODUCT_LINE_DIFF"]}))
                {
                    // Checked before Rows.Add, so a repeated key produces this row-numbered
                    // message instead of the ConstraintException that adding a duplicate primary
                    // key raises.
                    throw new DataAccessException(string.Format("第{0}行数据有重复！", (i + 2).ToString()));
                }

                //开始赋值将计划周次也赋进来
                drTemp["W1"] = isNumber((i).ToString(), dtImport.Rows[i][9].ToString());
                drTemp["W2"] = isNumber((i).ToString(), dtImport.Rows[i][10].ToString());
                drTemp["W3"] = isNumber((i).ToString(), dtImport.Rows[i][11].ToString());
                drTemp["W4"] = isNumber((i).ToString(), dtImport.Rows[i][12].ToString());
                drTemp["W5"] = isNumber((i).ToString(), dtImport.Rows[i][13].ToString());

                //数据插入到临时表中
                dtTemp.Rows.Add(drTemp);

                //开始用来标记哪些周次不再出现
                if (drTemp["W1"].ToString().Trim() != "")
                {
                    // Example: if any row fills W3, W3 is flagged here, and later a blank W3 for a
                    // product being rebuilt becomes 0 instead of the stored NO3 weekly total.
                    dtWL_PLAN.Rows[0]["W1"] = "1";
                }
                if (drTemp["W2"].ToString().Trim() != "")
                {
                    dtWL_PLAN.Rows[0]["W2"] = "1";
                }
                if (drTemp["W3"].ToString().Trim() != "")
                {
                    dtWL_PLAN.Rows[0]["W3"] = "1";
                }
                if (drTemp["W4"].ToString().Trim() != "")
                {
                    dtWL_PLAN.Rows[0]["W4"] = "1";
                }
                if (drTemp["W5"].ToString().Trim() != "")
                {
                    dtWL_PLAN.Rows[0]["W5"] = "1";
                }

                //生成基表车系临时表
                DataRow drTempProBase = dtTempPro.NewRow();
                drTempProBase["FACTORY_CODE"] = dtImport.Rows[i][0].ToString().Trim().ToUpper();
                drTempProBase["BASE_SERIES_CODE"] = dtImport.Rows[i][1].ToString().Trim().ToUpper();
                // Adds the pair when the table is empty or the pair is not yet present, so each
                // factory and base series appears once.
                if (!(dtTempPro.Rows.Count != 0 && dtTempPro.Rows.Contains(new Object[] { drTempProBase["FACTORY_CODE"], drTempProBase["BASE_SERIES_CODE"] })))
                {
                    dtTempPro.Rows.Add(drTempProBase);
                }
            }
            #endregion

            #region 先新增、删除
            // From here on everything writes to the database, and every imported row has already
            // passed the checks above.
            string PlanYear = dtObjWeekInfo.Rows[0][0].ToString().Trim();
            string PlanMonth = dtObjWeekInfo.Rows[0][1].ToString().Trim();
            // For each pair, detail rows are deleted before master rows because the detail delete
            // finds its rows through their enabled master. Reversing the order would leave those
            // details behind.
            foreach (DataRow drProBase in dtTempPro.Rows)//根据基表车系将基表车系下的数据删除
            {
                string FACTORY_CODE = drProBase["FACTORY_CODE"].ToString().Trim();
                string BASE_SERIES_CODE = drProBase["BASE_SERIES_CODE"].ToString().Trim();
                //删除明细
                DeleteProDateHosDetail(tran, FACTORY_CODE, BASE_SERIES_CODE, PlanYear, PlanMonth);
                //删除主表
                DeleteProDateHosMain(tran, FACTORY_CODE, BASE_SERIES_CODE, PlanYear, PlanMonth);

                //根据基表车系行进行插入和检查
                foreach (DataRow drRow in dtNO3Info.Select("FACTORY_CODE='" + FACTORY_CODE + "' AND BASE_SERIES_CODE='" + BASE_SERIES_CODE + "'"))
                {
                    //将逻辑处理成存储过程能接收的样子
                    string KEY_ID = "";
                    // dtNO3Info rows come from existing DATE_HOS plans for the month, so products
                    // already planned in this base series are rebuilt even when the import omits
                    // them.
                    Dictionary<string, string> dicDataMain = new Dictionary<string, string>();
                    dicDataMain.Add("PLAN_YEAR", PlanYear);
                    dicDataMain.Add("PLAN_MONTH", PlanMonth);
                    dicDataMain.Add("FACTORY_CODE", drRow["FACTORY_CODE"].ToString().Trim());
                    dicDataMain.Add("EIGTEEN_CODE", drRow["EIGTEEN_CODE"].ToString().Trim());
                    dicDataMain.Add("CAR_COLOR", drRow["CAR_COLOR"].ToString().Trim());
                    dicDataMain.Add("INCOLOR", drRow["INCOLOR"].ToString().Trim());
                    dicDataMain.Add("PRODUCT_LINE_DIFF", drRow["PRODUCT_LINE_DIFF"].ToString().Trim());

                    // Runs on tran, so it sees the masters just deleted and any inserted earlier
                    // in this loop. When an id is found it is reused, and no new master is
                    // inserted.
                    DataTable dtMainID = GetProMIDByParam(tran, dicDataMain);
                    if (dtMainID != null && dtMainID.Rows.Count > 0)
                    {
                        //存在
                        KEY_ID = dtMainID.Rows[0][0].ToString().Trim();
                    }
                    else
                    {
                        //不存在
                        KEY_ID = Guid.NewGuid().ToString().ToUpper();
                        dicDataMain.Add("SCWEEKHOS_M_ID", KEY_ID);
                        dicDataMain.Add("CAR_BRAND", drRow["CAR_BRAND"].ToString().Trim());
                        dicDataMain.Add("BASE_SERIES_CODE", drRow["BASE_SERIES_CODE"].ToString().Trim());
                        dicDataMain.Add("PRODUCE_CONFIG_CODE", drRow["PRODUCE_CONFIG_CODE"].ToString().Trim());
                        dicDataMain.Add("PRODUCE_TYPE", "2");
                        dicDataMain.Add("CREATOR", USER_ID);
                        dicDataMain.Add("MODIFIER", USER_ID);
                        //插入主表数据
                        InsertProDateHosMain(tran, dicDataMain);
                    }

                    // Writes one detail per date row, with a quantity only on every seventh row.
                    // For example, a 35-row month yields 35 details, of which rows 7, 14, 21, 28
                    // and 35 can be non-zero.
                    for (int j = 0; j < dtDateByPlanYearMonth.Rows.Count; j++)
                    {
                        // WEEK_NO must parse as an integer from 1 to 5, since it indexes W1 to W5
                        // at WEEK_NO + 10 in dtTemp and the flags at WEEK_NO - 1.
                        int intDat = int.Parse(dtDateByPlanYearMonth.Rows[j]["WEEK_NO"].ToString());
                        int tempDat = 0;
                        // Only date rows j = 6, 13, 20 and so on take the week quantity, and all
                        // others store 0. Example: j = 6 with WEEK_NO 2 reads W2 at dtTemp index
                        // 12 and flag index 1.
                        if ((j + 1) % 7 == 0)
                        {
                            // Finds the imported product by the five dtTemp key columns. An empty
                            // result means the product exists only in the NO3 data.
                            DataRow[] drDMNum = dtTemp.Select("FACTORY_CODE='" + drRow["FACTORY_CODE"].ToString() + "'" + " AND EIGTEEN_CODE='" + drRow["EIGTEEN_CODE"].ToString() + "'" + " AND CAR_COLOR = '" + drRow["CAR_COLOR"].ToString() + "'" + " AND INCOLOR = '" + drRow["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + drRow["PRODUCT_LINE_DIFF"].ToString() + "'");
                            if (drDMNum.Length > 0)//存在则将数据赋值
                            {
                                // A non-blank imported value for this week wins and is parsed as
                                // an integer.
                                if (drDMNum[0][intDat + 10].ToString().Trim() != "")//如果改单元格不等于空
                                {
                                    tempDat = int.Parse(drDMNum[0][intDat + 10].ToString().Trim());
                                }
                                else
                                {
                                    // A flag of "1" means some imported row filled this week, so a
                                    // blank cell here stores 0. A flag of "0" means the import
                                    // left the whole week empty, so the stored NO3 weekly total is
                                    // used instead.
                                    if (dtWL_PLAN.Rows[0][intDat - 1].ToString() == "1")//如果改行整行都无数据，这里标记的是周次   
                                    {
                                        tempDat = 0;
                                    }
                                    else
                                    {
                                        //通过NO3查询该周次是否有改数据，如果有就给 如果没有就给0
                                        DataRow[] dr = dtNO3ByWeekInfo.Select("FACTORY_CODE='" + drRow["FACTORY_CODE"].ToString() + "'" + " AND EIGTEEN_CODE='" + drRow["EIGTEEN_CODE"].ToString() + "'" + " AND CAR_COLOR = '" + drRow["CAR_COLOR"].ToString() + "'" + " AND INCOLOR = '" + drRow["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + drRow["PRODUCT_LINE_DIFF"].ToString() + "'" + " AND WEEK_NO = '" + intDat + "'");
                                        // The WEEK_NO filter is written as a quoted value. When no
                                        // weekly total matches, the quantity is 0.
                                        if (dr.Length > 0)
                                        {
                                            tempDat = int.Parse(dr[0]["QTY"].ToString());
                                        }
                                        else
                                        {
                                            tempDat = 0;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                {
                                    // The product is not in the import, so the same fallback as
                                    // for a blank cell applies: a flagged week gives 0, otherwise
                                    // the NO3 weekly total or 0.
                                    if (dtWL_PLAN.Rows[0][intDat - 1].ToString() == "1")//如果改行整行都无数据，这里标记的是周次   
                                    {
                                        tempDat = 0;
                                    }
                                    else
                                    {
                                        //通过NO3查询该周次是否有改数据，如果有就给 如果没有就给0
                                        DataRow[] dr = dtNO3ByWeekInfo.Select("FACTORY_CODE='" + drRow["FACTORY_CODE"].ToString() + "'" + " AND EIGTEEN_CODE='" + drRow["EIGTEEN_CODE"].ToString() + "'" + " AND CAR_COLOR = '" + drRow["CAR_COLOR"].ToString() + "'" + " AND INCOLOR = '" + drRow["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + drRow["PRODUCT_LINE_DIFF"].ToString() + "'" + " AND WEEK_NO = '" + intDat + "'");
                                        if (dr.Length > 0)
                                        {
                                            tempDat = int.Parse(dr[0]["QTY"].ToString());
                                        }
                                        else
                                        {
                                            tempDat = 0;
                                        }
                                    }
                                }
                            }
                            // PLAN_DAYS is the JOBDATE text, which InsertProDateHosDetail converts
                            // with TO_DATE as YYYY-MM-DD. JOB_WEEK comes from PASS_COUNT_WEEK.
                            Dictionary<string, string> dicDataDetail = new Dictionary<string, string>();
                            dicDataDetail.Add("SCWEEKHOS_M_ID", KEY_ID);
                            dicDataDetail.Add("PLAN_DAYS", dtDateByPlanYearMonth.Rows[j]["JOBDATE"].ToString().Trim());
                            dicDataDetail.Add("PLANY_QTY", tempDat.ToString().Trim());
                            dicDataDetail.Add("JOB_WEEK", dtDateByPlanYearMonth.Rows[j]["PASS_COUNT_WEEK"].ToString().Trim());
                            dicDataDetail.Add("CREATOR", USER_ID);
                            dicDataDetail.Add("MODIFIER", USER_ID);
                            InsertProDateHosDetail(tran, dicDataDetail);
                        }
                        else
                        {
                            // Dates that are not the seventh row of their group always store 0 but
                            // still get a detail row.
                            Dictionary<string, string> dicDataDetail = new Dictionary<string, string>();
                            dicDataDetail.Add("SCWEEKHOS_M_ID", KEY_ID);
                            dicDataDetail.Add("PLAN_DAYS", dtDateByPlanYearMonth.Rows[j]["JOBDATE"].ToString().Trim());
                            dicDataDetail.Add("PLANY_QTY", "0");
                            dicDataDetail.Add("JOB_WEEK", dtDateByPlanYearMonth.Rows[j]["PASS_COUNT_WEEK"].ToString().Trim());
                            dicDataDetail.Add("CREATOR", USER_ID);
                            dicDataDetail.Add("MODIFIER", USER_ID);
                            //插入明细表
                            InsertProDateHosDetail(tran, dicDataDetail);
                        }
                    }
                    //删除改行数据
                    DataRow[] dtrDel = dtTemp.Select("FACTORY_CODE='" + drRow["FACTORY_CODE"].ToString() + "'" + " AND EIGTEEN_CODE='" + drRow["EIGTEEN_CODE"].ToString() + "'" + " AND CAR_COLOR = '" + drRow["CAR_COLOR"].ToString() + "'" + " AND INCOLOR = '" + drRow["INCOLOR"].ToString() + "'" + " AND PRODUCT_LINE_DIFF = '" + drRow["PRODUCT_LINE_DIFF"].ToString() + "'");
                    // Removing the handled product keeps it out of the final insert pass. NO3
                    // products absent from the import have nothing to remove.
                    if (dtrDel.Length > 0)
                    {
                        dtTemp.Rows.Remove(dtrDel[0]);
                    }
                }
            }
            #endregion

            #region 剩下的数据插入
            // Only imported products that no NO3 row matched are left here, so each gets a
            // brand-new master with no lookup.
            foreach (DataRow dr in dtTemp.Rows)
            {
                string KEY_ID = String.Empty;
                // This id links the master inserted below to all of its detail rows.
                KEY_ID = Guid.NewGuid().ToString();
                Dictionary<string, string> dicData = new Dictionary<string, string>();
                dicData.Add("SCWEEKHOS_M_ID", KEY_ID);
                dicData.Add("CAR_BRAND", dr["CAR_BRAND"].ToString().Trim());
                dicData.Add("FACTORY_CODE", dr["FACTORY_CODE"].ToString().Trim());
                dicData.Add("BASE_SERIES_CODE", dr["BASE_SERIES_CODE"].ToString().Trim());
                dicData.Add("PRODUCE_CONFIG_CODE", dr["PRODUCE_CONFIG_CODE"].ToString().Trim());
                dicData.Add("EIGTEEN_CODE", dr["EIGTEEN_CODE"].ToString().Trim());
                dicData.Add("CAR_COLOR", dr["CAR_COLOR"].ToString().Trim());
                dicData.Add("INCOLOR", dr["INCOLOR"].ToString().Trim());
                dicData.Add("PRODUCT_LINE_DIFF", dr["PRODUCT_LINE_DIFF"].ToString().Trim());
                dicData.Add("PRODUCE_TYPE", "2");
                dicData.Add("PLAN_YEAR", PlanYear);
                dicData.Add("PLAN_MONTH", PlanMonth);
                dicData.Add("CREATOR", USER_ID);
                dicData.Add("MODIFIER", USER_ID);
                //插入主表
                InsertProDateHosMain(tran, dicData);

                // Uses the same seventh-row rule as above but with no NO3 fallback: a blank week
                // or a non-seventh date stores 0.
                for (int j = 0; j < dtDateByPlanYearMonth.Rows.Count; j++)
                {
                    int intDat = int.Parse(dtDateByPlanYearMonth.Rows[j]["WEEK_NO"].ToString());
                    // Because of short-circuit evaluation, the week cell is read only on every
                    // seventh row, and WEEK_NO must be 1 to 5 there.
                    if ((j + 1) % 7 == 0 && dr[intDat + 10].ToString().Trim() != "")
                    {
                        Dictionary<string, string> dicDataDetail = new Dictionary<string, string>();
                        dicDataDetail.Add("SCWEEKHOS_M_ID", KEY_ID);
                        dicDataDetail.Add("PLAN_DAYS", dtDateByPlanYearMonth.Rows[j]["JOBDATE"].ToString().Trim());
                        dicDataDetail.Add("PLANY_QTY", dr[intDat + 10].ToString().Trim());
                        dicDataDetail.Add("JOB_WEEK", dtDateByPlanYearMonth.Rows[j]["PASS_COUNT_WEEK"].ToString().Trim());
                        dicDataDetail.Add("CREATOR", USER_ID);
                        dicDataDetail.Add("MODIFIER", USER_ID);
                        //插入明细表
                        InsertProDateHosDetail(tran, dicDataDetail);
                    }
                    else
                    {
                        Dictionary<string, string> dicDataDetail = new Dictionary<string, string>();
                        dicDataDetail.Add("SCWEEKHOS_M_ID", KEY_ID);
                        dicDataDetail.Add("PLAN_DAYS", dtDateByPlanYearMonth.Rows[j]["JOBDATE"].ToString().Trim());
                        dicDataDetail.Add("PLANY_QTY", "0");
                        dicDataDetail.Add("JOB_WEEK", dtDateByPlanYearMonth.Rows[j]["PASS_COUNT_WEEK"].ToString().Trim());
                        dicDataDetail.Add("CREATOR", USER_ID);
                        dicDataDetail.Add("MODIFIER", USER_ID);
                        //插入明细表
                        InsertProDateHosDetail(tran, dicDataDetail);
                    }
                }
            }
            #endregion;
        }

        /// <summary>
        /// 获取上传计划年月的相关基表车系相关整台车的数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetNO3Info(string PLAN_YEAR, string PLAN_MONTH)
        {
            SqlQueryParser p = new SqlQueryParser();
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("PLAN_YEAR", PLAN_YEAR);
            dicData.Add("PLAN_MONTH", PLAN_MONTH);
            // Joins DATE_HOS master and detail to the EMP calendar on PLAN_DAYS = JOB_DATE, using
            // enabled rows only. It returns each distinct product with its brand, base series and
            // config code, and a plan whose days match no calendar date yields no product.
            p.Sql(@"SELECT DISTINCT M.CAR_BRAND,
                M.FACTORY_CODE,  
                M.BASE_SERIES_CODE,  
                M.EIGTEEN_CODE,  
                M.CAR_COLOR,  
                M.INCOLOR,  
                M.PRODUCT_LINE_DIFF,
                M.PRODUCE_CONFIG_CODE  
           FROM T_VE_BU_DATE_HOS_M M,  
                T_VE_BU_DATE_HOS_D D,  
                T_VE_BU_EMP_M     MM,  
                T_VE_BU_EMP_D     DD  
          WHERE M.IS_ENABLE = '1'  
            AND D.IS_ENABLE = '1'  
            AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID  
            AND MM.EMP_M_ID = DD.EMP_M_ID  
            AND MM.IS_ENABLE = '1'  
            AND DD.IS_ENABLE = '1'  
            AND D.PLAN_DAYS = DD.JOB_DATE ");
            // Both filters apply to the DATE_HOS master row.
            p.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            p.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            return p.Query(dicData);
        }
        /// <summary>
        /// 获取上传计划年月的相关基表车系分周相关整台车的数量数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetNO3ByWeekInfo(string PLAN_YEAR, string PLAN_MONTH)
        {
            SqlQueryParser p = new SqlQueryParser();
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("PLAN_YEAR", PLAN_YEAR);
            dicData.Add("PLAN_MONTH", PLAN_MONTH);
            // Uses the same joins as GetNO3Info but sums detail PLANY_QTY per product and calendar
            // WEEK_NO. NVL counts a null quantity as 0, and the caller reads QTY with int.Parse.
            p.Sql(@"SELECT M.FACTORY_CODE,  
                M.BASE_SERIES_CODE,  
                M.EIGTEEN_CODE,  
                M.CAR_COLOR,  
                M.INCOLOR,  
                M.PRODUCT_LINE_DIFF,  
                SUM(NVL(D.PLANY_QTY, 0)) AS QTY,  
                DD.WEEK_NO  
           FROM T_VE_BU_DATE_HOS_M M,  
                T_VE_BU_DATE_HOS_D D,  
                T_VE_BU_EMP_M     MM,  
                T_VE_BU_EMP_D     DD  
          WHERE M.IS_ENABLE = '1'  
            AND D.IS_ENABLE = '1'  
            AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID  
            AND MM.EMP_M_ID = DD.EMP_M_ID  
            AND MM.IS_ENABLE = '1'  
            AND DD.IS_ENABLE = '1'  
            AND D.PLAN_DAYS = DD.JOB_DATE ");
            p.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            p.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            // WEEK_NO is one of the grouping keys, so a product yields one row for each week that
            // has plan days in the calendar.
            p.Sql(@" GROUP BY M.FACTORY_CODE,  
                   M.BASE_SERIES_CODE,  
                   M.EIGTEEN_CODE,  
                   M.CAR_COLOR,  
                   M.INCOLOR,  
                   DD.WEEK_NO,
                   M.PRODUCT_LINE_DIFF ");
            return p.Query(dicData);
        }
        /// <summary>
        /// 根据基表车系删除明细数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="FACTORY_CODE"></param>
        /// <param name="BASE_SERIES_CODE"></param>
        /// <param name="PLAN_YEAR"></param>
        /// <param name="PLAN_MONTH"></param>
        private void DeleteProDateHosDetail(DbTransaction tran, string FACTORY_CODE, string BASE_SERIES_CODE, string PLAN_YEAR, string PLAN_MONTH)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("FACTORY_CODE", FACTORY_CODE);
            dicData.Add("BASE_SERIES_CODE", BASE_SERIES_CODE);
            dicData.Add("PLAN_YEAR", PLAN_YEAR);
            dicData.Add("PLAN_MONTH", PLAN_MONTH);
            // Deletes only enabled detail rows whose enabled master matches the factory, base
            // series, year and month. It has to run before DeleteProDateHosMain removes those
            // masters.
            int i = SqlQueryParser.Update(@"DELETE T_VE_BU_SCWEEKHOS_D D  
                    WHERE D.IS_ENABLE = '1'  
                    AND EXISTS (SELECT 'X'  
                            FROM T_VE_BU_SCWEEKHOS_M M
                           WHERE M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID
                            AND M.IS_ENABLE = '1'  
                            AND M.FACTORY_CODE = @FACTORY_CODE
                            AND M.BASE_SERIES_CODE = @BASE_SERIES_CODE
                            AND M.PLAN_YEAR = @PLAN_YEAR
                            AND M.PLAN_MONTH = @PLAN_MONTH) ", dicData, tran, new string[] { "FACTORY_CODE", "BASE_SERIES_CODE", "PLAN_YEAR", "PLAN_MONTH" });
        }

        /// <summary>
        /// 根据基准车系删除主表数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="FACTORY_CODE"></param>
        /// <param name="BASE_SERIES_CODE"></param>
        /// <param name="PLAN_YEAR"></param>
        /// <param name="PLAN_MONTH"></param>
        private void DeleteProDateHosMain(DbTransaction tran, string FACTORY_CODE, string BASE_SERIES_CODE, string PLAN_YEAR, string PLAN_MONTH)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("FACTORY_CODE", FACTORY_CODE);
            dicData.Add("BASE_SERIES_CODE", BASE_SERIES_CODE);
            dicData.Add("PLAN_YEAR", PLAN_YEAR);
            dicData.Add("PLAN_MONTH", PLAN_MONTH);
            // Removes masters by factory, base series, year and month with no IS_ENABLE filter, so
            // disabled masters for the pair are deleted as well.
            int i = SqlQueryParser.Update(@" DELETE T_VE_BU_SCWEEKHOS_M M  
                    WHERE M.FACTORY_CODE = @FACTORY_CODE
                      AND M.BASE_SERIES_CODE = @BASE_SERIES_CODE
                      AND M.PLAN_YEAR = @PLAN_YEAR
                      AND M.PLAN_MONTH = @PLAN_MONTH ", dicData, tran, new string[] { "FACTORY_CODE", "BASE_SERIES_CODE", "PLAN_YEAR", "PLAN_MONTH" });
        }

        /// <summary>
        /// 根据日期查询主键
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetProMIDByParam(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Only enabled masters count. Running on the import's transaction lets this query see
            // rows deleted or inserted earlier in the same import.
            p.Sql("SELECT M.SCWEEKHOS_M_ID FROM T_VE_BU_SCWEEKHOS_M M WHERE M.IS_ENABLE = '1'");
            p.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            p.Sql("PLAN_MONTH", "AND M.PLAN_MONTH = @PLAN_MONTH ");
            p.Sql("FACTORY_CODE", "AND M.FACTORY_CODE = @FACTORY_CODE ");
            p.Sql("EIGTEEN_CODE", "AND M.EIGTEEN_CODE = @EIGTEEN_CODE ");
            p.Sql("CAR_COLOR", "AND M.CAR_COLOR = @CAR_COLOR ");
            p.Sql("INCOLOR", "AND M.INCOLOR = @INCOLOR ");
            p.Sql("PRODUCT_LINE_DIFF", "AND M.PRODUCT_LINE_DIFF = @PRODUCT_LINE_DIFF ");
            return p.Query(dicData, tran);
        }

        /// <summary>
        /// 插入明细表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        private void InsertProDateHosDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The detail id comes from SYS_GUID on the database side. PLAN_DAYS must be a
            // YYYY-MM-DD string for TO_DATE, and PLANY_QTY is passed as text.
            int i = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SCWEEKHOS_D
                              (SCWEEKHOS_D_ID,
                               SCWEEKHOS_M_ID,
                               PLAN_DAYS,
                               PLANY_QTY,
                               JOB_WEEK,
                               CREATOR,
                               MODIFIER)
                            VALUES
                              (SYS_GUID(),
                               @SCWEEKHOS_M_ID,
                               TO_DATE(@PLAN_DAYS,'YYYY-MM-DD'),
                               @PLANY_QTY,
                               @JOB_WEEK,
                               @CREATOR,
                               @MODIFIER)", dicData, tran, new string[] { "SCWEEKHOS_M_ID", "PLAN_DAYS", "PLANY_QTY", "JOB_WEEK", "CREATOR", "MODIFIER" });
        }
    }
}
