/*
 * Times how long the form's condition combos take to fill when their data comes from the cache or
 * from the database, and writes each elapsed time into the details text box and to the trace log.
 * The source pair (lyRadioButton1 cache, lyRadioButton2 database) yields the flag "1" or "2". The
 * request pair (lyRadioButton3 once, lyRadioButton4 several) chooses between one combined
 * LoadCompData call and a chain of separate service calls, each timed on its own. LoadData runs a
 * full reload whenever either pair changes. The Load* helpers fill one dependent combo from its
 * parent combo's current choice, and the SelectedValueChanged handlers call them unless loadFlag
 * marks a full reload in progress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VELTALIX.Framework.Controls;
using System.Windows.Forms;

using EVRILIO.Tools;
using EVRILIO.Interface.Common;
using EVRILIO.Interface.Common.BaseData;
using VELTALIX.TEC.Framework.Component.Container;

using EVRILIO.Caching;
using EVRILIO.CacheData.COMMON;

namespace EVRILIO.UI.Common.SystemManage {
    /// <summary>
    /// 缓存性能测试
    /// </summary>
    public partial class CYVATRA_CacheTest : CYVATRA_BaseForm {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public CYVATRA_CacheTest() {
            // Only builds the controls; no data is loaded until the Load handler checks the
            // request radio.
            InitializeComponent();
        }

        /// <summary>
        /// 标志位
        /// </summary>
        private bool loadFlag = false;

        /// <summary>
        /// Id of the latest combined load, which WriteLog passes to the trace log. Step-by-step
        /// loads leave it unchanged, so their trace entries carry the last combined id, or an empty
        /// string if none has run yet.
        /// </summary>
        private string unID = string.Empty;

        /// <summary>
        /// 窗体加载，设置默认选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CYVATRA_CacheTest_Load(object sender, EventArgs e) {
            //缓存
            lyRadioButton1.Checked = true;
            lyRadioButton2.Checked = false;

            // Checking lyRadioButton3 while it is still unchecked raises
            // lyRadioButton3_CheckedChanged, and that handler performs the form's first load with
            // the cache source and the combined request. At that point every condition combo is
            // still unbound, so each argument takes its empty or default value.
            lyRadioButton3.Checked = true;
            // lyRadioButton4 has no handler of its own, so clearing it starts no load.
            lyRadioButton4.Checked = false;
        }
        #endregion

        /// <summary>
        /// 数据来源为数据库进行的业务处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyRadioButton2_CheckedChanged(object sender, EventArgs e) {
            // Fires both when the database option is checked and when it is cleared, so each
            // switch of the source pair gives exactly one reload. The request mode is passed as
            // rFlag: "1" when the once option is checked, for the combined call, and "2" for the
            // step-by-step loads.
            string rFlag = string.Empty;
            if (lyRadioButton3.Checked) rFlag = "1";
            else rFlag = "2";

            // The source flag follows the cache option: "1" uses the cache-reading methods and "2"
            // the FromDB methods.
            if (lyRadioButton1.Checked)
                LoadData("1", rFlag);
            else
                LoadData("2", rFlag);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="flag">1.缓存 2.非缓存</param>
        private void LoadData(string flag, string rFlag) {
            // Any failure below, from resolving a service to casting a result, lands in the catch.
            // Combos bound before the failure keep their new data.
            try {
                EVRILIO.Interface.Common.ILookupValue looupService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<ILookupValue>();
                List<string> list = new List<string>();
                list.Add("VE0001");
                list.Add("VE0002");
                // This query runs before the start time is taken, so its duration appears in none
                // of the logged times.
                IDictionary<string, object> dicValue = looupService.QueryValueList(list);

                // Raised while the combos are rebound so that their SelectedValueChanged handlers
                // skip their own cascading reloads. Every step below then runs exactly once and
                // its timing stays clean. It is cleared after the load, also when a step throws.
                loadFlag = true;
                //清空
                lyTextBox21.Text = "";
                DateTime datetimeStart;
                DateTime datetimeEnd;
                //存放整体开始和结束时间
                datetimeStart = System.DateTime.Now;
                // datetimeEnd marks the start of the current step: each step logs the time since
                // it and then resets it to Now. datetimeStart stays fixed for the 总共 total.
                datetimeEnd = System.DateTime.Now;
                //查询条件
                IDictionary<string, object> param = new Dictionary<string, object>();
                // rFlag "2" calls each service separately with its own timing; any other value
                // goes to the combined LoadCompData branch.
                if (rFlag == "2") {
                    //省份
                    IAreaInfo areaInfo = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IAreaInfo>();
                    // Cache source: brands and value types come from their cache-reading methods,
                    // while provinces use the same GetProvinceInfo call as the database branch.
                    if (flag == "1") {
                        DataTable dt = areaInfo.GetProvinceInfo();
                        BindCombox(lyCombox21, dt, true, "全部");
                        WriteLog(datetimeEnd, System.DateTime.Now, "省份");
                        //品牌
                        datetimeEnd = System.DateTime.Now;
                        IBrandInfo brandInfo = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IBrandInfo>();
                        // The brand service returns a dictionary in which "dt" holds the table and
                        // "lastTime" holds the service-side query time that the following text
                        // line reports in milliseconds. A missing key, or a "dt" value that is not
                        // a DataTable, throws into the catch.
                        param = brandInfo.GetBrandInfo();
                        DataTable dtResult = (DataTable)param["dt"];
                        BindCombox(lyCombox24, dtResult, true, "全部");
                        WriteLog(datetimeEnd, System.DateTime.Now, "品牌");
                        AppentTxt("(品牌)服务层查询时间" + param["lastTime"].ToString() + "毫秒");
                        //值类型
                        datetimeEnd = System.DateTime.Now;
                        ILookupValue looupService2 = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<ILookupValue>();
                        DataTable dtValueType = looupService2.GetValueTypeListFromCache();
                        BindCombox(lyCombox26, dtValueType, true, "全部");
                        WriteLog(datetimeEnd, System.DateTime.Now, "值类型");
                        //MDM值类型
                        datetimeEnd = System.DateTime.Now;
                        IMDMLookupValue mdmLookupService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IMDMLookupValue>();
                        // The MDM types have no cache of their own: the cache source reads them
                        // from the database too, as the combined load does.
                        DataTable dtMDMValueType = mdmLookupService.QueryTypeListFromDB();
                        BindCombox(lyCombox28, dtMDMValueType, true, "全部");
                        WriteLog(datetimeEnd, System.DateTime.Now, "MDM值类型");
                        datetimeEnd = System.DateTime.Now;
                    } 
                    else {
                        //省份
                        DataTable dt = areaInfo.GetProvinceInfo();
                        BindCombox(lyCombox21, dt, true, "全部");
                        WriteLog(datetimeEnd, System.DateTime.Now, "省份");
                        //品牌
                        datetimeEnd = System.DateTime.Now;
                        IBrandInfo brandInfo = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IBrandInfo>();
                        param = brandInfo.GetBrandInfoFromDB();
                        DataTable dtResult = (DataTable)param["dt"];
                        BindCombox(lyCombox24, dtResult, true, "全部");
                        // Here the service-time line is written before the step is logged, so the
                        // AppentTxt call falls inside the brand timing and the two lines appear in
                        // the reverse order of the cache branch.
                        AppentTxt("(品牌)服务层查询时间" + param["lastTime"].ToString() + "毫秒");
                        WriteLog(datetimeEnd, System.DateTime.Now, "品牌");
                        //值类型
                        datetimeEnd = System.DateTime.Now;
                        ILookupValue looupService2 = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<ILookupValue>();
                        DataTable dtValueType = looupService2.GetValueTypeListFromDB();
                        BindCombox(lyCombox26, dtValueType, true, "全部");
                        WriteLog(datetimeEnd, System.DateTime.Now, "值类型");
                        //MDM值类型
                        datetimeEnd = System.DateTime.Now;
                        IMDMLookupValue mdmLookupService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IMDMLookupValue>();
                        DataTable dtMDMValueType = mdmLookupService.QueryTypeListFromDB();
                        BindCombox(lyCombox28, dtMDMValueType, true, "全部");
                        WriteLog(datetimeEnd, System.DateTime.Now, "MDM值类型");
                        datetimeEnd = System.DateTime.Now;
                    }
                    //城市
                    LoadCity(flag);
                    // The loads from LoadCity on must keep their order, because each reads a combo
                    // that an earlier step bound. LoadCity reads the province combo, LoadArea the
                    // city combo that LoadCity just filled, LoadDealerInfo the brand combo, and
                    // the two value-list loads read the type combos bound above.
                    WriteLog(datetimeEnd, System.DateTime.Now, "城市");
                    datetimeEnd = System.DateTime.Now;
                    //区域
                    LoadArea(flag);
                    WriteLog(datetimeEnd, System.DateTime.Now, "区域");
                    datetimeEnd = System.DateTime.Now;
                    //专营店
                    LoadDealerInfo(flag);
                    WriteLog(datetimeEnd, System.DateTime.Now, "专营店");
                    datetimeEnd = System.DateTime.Now;
                    //值列表
                    LoadLookUpValue(flag);
                    WriteLog(datetimeEnd, System.DateTime.Now, "值列表");
                    datetimeEnd = System.DateTime.Now;
                    //MDM值列表
                    LoadMDMLookUpValue(flag);
                    WriteLog(datetimeEnd, System.DateTime.Now, "MDM值列表");
                    // The total is measured from datetimeStart, so it also includes the text box
                    // rebuilds and trace writes of every step.
                    WriteLog(datetimeStart, System.DateTime.Now, "总共");
                }
                else {
                    //业务层统一加载
                    ICompLoad iCom = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<ICompLoad>();
                    IDictionary<string, object> param1 = new Dictionary<string, object>();

                    // A fresh GUID under UNIQUE_FLAG tags this combined request, and unID keeps it
                    // so that WriteLog sends the same id to the trace log.
                    param1[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
                    unID = param1[StaticConstant.UNIQUE_FLAG].ToString();
                    IDictionary<string, object> dicResult = new Dictionary<string, object>();

                    // Each key of param1 names a service method and its value is that method's
                    // argument. That argument is an empty string for methods without one, and a
                    // small dictionary or a type code otherwise. Results are read back from
                    // dicResult under the same key names.
                    if (flag == "1") {
                        param1["GetProvinceInfo"] = string.Empty;
                        param1["GetBrandInfo"] = string.Empty;
                        param1["GetValueTypeListFromCache"] = string.Empty;
                        param1["QueryTypeListFromCache"] = string.Empty;

                        IDictionary<string, string> proInfo = new Dictionary<string, string>();
                        // Only an index above 0 counts as a choice. Index 0 and -1 (an unbound
                        // combo, as on the first load) send an empty id.
                        if (lyCombox21.SelectedIndex > 0)
                            proInfo["PROVINCE_ID"] = lyCombox21.SelectedValue.ToString();
                        else
                            proInfo["PROVINCE_ID"] = string.Empty;
                        param1["GetCityInfo"] = proInfo;

                        IDictionary<string, string> cityInfo = new Dictionary<string, string>();
                        if (lyCombox22.SelectedIndex > 0)
                            cityInfo["CITY_ID"] = lyCombox22.SelectedValue.ToString();
                        else
                            cityInfo["CITY_ID"] = string.Empty;
                        param1["GetSinAreaInfo"] = cityInfo;

                        IDictionary<string, string> brandInfo = new Dictionary<string, string>();
                        if (lyCombox24.SelectedIndex > 0)
                            brandInfo["BrandCode"] = lyCombox24.SelectedValue.ToString();
                        else
                            brandInfo["BrandCode"] = string.Empty;
                        param1["GetDealerInfo"] = brandInfo;

                        // Without a chosen value type, the fixed code PA0052 is sent so that the
                        // value-list query still gets a type; DB0005 below plays the same part for
                        // the MDM list.
                        if (lyCombox26.SelectedIndex > 0)
                            param1["QuerySingleValueList"] = lyCombox26.SelectedValue.ToString();
                        else
                            param1["QuerySingleValueList"] = "PA0052";

                        if (lyCombox28.SelectedIndex > 0)
                            param1["MQuerySingleValueList"] = lyCombox28.SelectedValue.ToString();
                        else
                            param1["MQuerySingleValueList"] = "DB0005";

                        // Only the value-type combo and the single value-list combo are rebound
                        // from the result, and the other combos keep what they showed. A single
                        // total time is logged for the whole call.
                        dicResult = iCom.LoadCompData(param1);

                        BindCombox(lyCombox26, (DataTable)dicResult["GetValueTypeListFromCache"], true, "全部");
                        BindCombox(lyCombox27, (DataTable)dicResult["QuerySingleValueList"], true, "全部");
                        WriteLog(datetimeStart, System.DateTime.Now, "总共");
                    } 
                    else {
                        // The database branch builds the same arguments under FromDB keys. Here
                        // the district key is GetAreaInfoFromDB, where the cache branch uses
                        // GetSinAreaInfo.
                        param1["GetProvinceInfoFromDB"] = string.Empty;
                        param1["GetBrandInfoFromDB"] = string.Empty;
                        param1["GetValueTypeListFromDB"] = string.Empty;
                        param1["QueryTypeListFromDB"] = string.Empty;

                        IDictionary<string, string> proInfo = new Dictionary<string, string>();
                        if (lyCombox21.SelectedIndex > 0)
                            proInfo["PROVINCE_ID"] = lyCombox21.SelectedValue.ToString();
                        else
                            proInfo["PROVINCE_ID"] = string.Empty;
                        param1["GetCityInfoFromDB"] = proInfo;

                        IDictionary<string, string> cityInfo = new Dictionary<string, string>();
                        if (lyCombox22.SelectedIndex > 0)
                            cityInfo["CITY_ID"] = lyCombox22.SelectedValue.ToString();
                        else
                            cityInfo["CITY_ID"] = string.Empty;
                        param1["GetAreaInfoFromDB"] = cityInfo;

                        IDictionary<string, string> brandInfo = new Dictionary<string, string>();
                        if (lyCombox24.SelectedIndex > 0)
                            brandInfo["BrandCode"] = lyCombox24.SelectedValue.ToString();
                        else
                            brandInfo["BrandCode"] = string.Empty;
                        param1["GetDealerInfoFromDB"] = brandInfo;

                        //值类型
                        if (lyCombox26.SelectedIndex > 0)
                            param1["QuerySingleValueListFromDB"] = lyCombox26.SelectedValue.ToString();
                        else {
                            DataTable dtOption = (DataTable)lyCombox26.DataSource;
                            param1["QuerySingleValueListFromDB"] = "PA0052";
                        }
                        if (lyCombox28.SelectedIndex > 0)
                            param1["MQuerySingleValueListFromDB"] = lyCombox28.SelectedValue.ToString();
                        else
                            param1["MQuerySingleValueListFromDB"] = "DB0005";

                        dicResult = iCom.LoadCompData(param1);

                        BindCombox(lyCombox26, (DataTable)dicResult["GetValueTypeListFromDB"], true, "全部");
                        BindCombox(lyCombox27, (DataTable)dicResult["QuerySingleValueListFromDB"], true, "全部");
                        WriteLog(datetimeStart, System.DateTime.Now, "总共");
                    }
                }
                loadFlag = false;
            } catch (Exception ex) {
                loadFlag = false;
                // The exception message is shown with the form as owner, and the method ends
                // without further logging.
                MessageBox.Show(this, ex.Message, "温馨提示");
                return;
            }
        }

        /// <summary>
        /// Adds a line break and then the text, rebuilding the whole box content on each call.
        /// Right after LoadData clears the box, the first entry therefore follows an empty line.
        /// </summary>
        private void AppentTxt(string txtContent) {
            System.Text.StringBuilder myAppend = new System.Text.StringBuilder();   //新建一个 
            myAppend.Append(lyTextBox21.Text + "\r\n");
            myAppend.Append(txtContent);
            lyTextBox21.Text = myAppend.ToString();
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="dt1">开始时间</param>
        /// <param name="dt2">结束时间</param>
        private void WriteLog(DateTime dt1, DateTime dt2, string name) {
            // Both instants become tick counts, and their difference passes through Duration, so
            // the argument order does not matter and the interval is never negative.
            TimeSpan t1 = new TimeSpan(dt1.Ticks);
            TimeSpan t2 = new TimeSpan(dt2.Ticks);

            int min, second, millisecond, totleTime;

            TimeSpan ts = t1.Subtract(t2);
            ts = ts.Duration();
            // Only the minute, second and millisecond parts are kept; hours and days are dropped.
            min = int.Parse(ts.Minutes.ToString());

            ts = t1.Subtract(t2);
            ts = ts.Duration();
            second = int.Parse(ts.Seconds.ToString());

            ts = t1.Subtract(t2);
            ts = ts.Duration();
            millisecond = int.Parse(ts.Milliseconds.ToString());

            // Example: 1 min 2 s 345 ms gives 1*60000 + 2*1000 + 345 = 62345 ms, while an interval
            // of 1 h 0 min 0.5 s gives 500.
            totleTime = min * 60 * 1000 + second * 1000 + millisecond;
            
            System.Text.StringBuilder myAppend = new System.Text.StringBuilder();   //新建一个 
            myAppend.Append(lyTextBox21.Text + "\r\n");
            // Each entry ends with a line break and the next append adds another, so entries are
            // separated by blank lines.
            myAppend.Append("(" + name + ")加载用时" + totleTime.ToString() + "毫秒\r\n");
            //记录时间
            TraceCache.WriteTraceLog("UIExucte", totleTime, unID, dt1);
            // The trace record is written before the box is updated, so if that write throws, this
            // entry never shows.
            lyTextBox21.Text = myAppend.ToString();
        }

        #region 查询联动

        #region 城市
        /// <summary>
        /// 加载城市
        /// </summary>
        private void LoadCity(string flag) {
            // Fills the city combo from the province combo's current choice, or from an empty
            // PROVINCE_ID when none is chosen. LoadData calls it, and so does the province handler
            // outside a full reload. The form's GUID is sent under UNIQUE_FLAG.
            IDictionary<string, string> param = new Dictionary<string, string>();
            param[StaticConstant.UNIQUE_FLAG] = form_GUID;
            DataTable dtCityInfo = new DataTable();
            IAreaInfo areaInfoService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IAreaInfo>();
            // The area service has no database variant, so both sources query it.
            if (flag == "1") {
                if (lyCombox21.SelectedIndex > 0) {
                    param["PROVINCE_ID"] = lyCombox21.SelectedValue.ToString();
                    dtCityInfo = areaInfoService.GetCityInfo(param);
                } else {
                    param["PROVINCE_ID"] = string.Empty;
                    dtCityInfo = areaInfoService.GetCityInfo(param);
                }
            } else {
                if (lyCombox21.SelectedIndex > 0) {
                    param["PROVINCE_ID"] = lyCombox21.SelectedValue.ToString();
                } else {
                    param["PROVINCE_ID"] = string.Empty;
                }
                dtCityInfo = areaInfoService.GetCityInfo(param);
            }
            // When called from the province handler, loadFlag is false. If rebinding raises
            // SelectedValueChanged on the city combo, the city handler then reloads the districts
            // in turn.
            BindCombox(lyCombox22, dtCityInfo, true, "全部");
        }
        #endregion

        #region 区
        /// <summary>
        /// 加载区县
        /// </summary>
        private void LoadArea(string flag) {
            // Same pattern as LoadCity one level down: the city choice, or an empty CITY_ID,
            // selects the districts for lyCombox23. That combo has no handler, so the cascade
            // stops here.
            IDictionary<string, string> param = new Dictionary<string, string>();
            param[StaticConstant.UNIQUE_FLAG] = form_GUID;
            DataTable dtSinAreaInfo = new DataTable();
            IAreaInfo areaInfoService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IAreaInfo>();
            // The area service has no database variant, so both sources query it.
            if (flag == "1") {
                if (lyCombox22.SelectedIndex > 0) {
                    param["CITY_ID"] = lyCombox22.SelectedValue.ToString();
                    dtSinAreaInfo = areaInfoService.GetSinAreaInfo(param);

                } else {
                    param["CITY_ID"] = string.Empty;
                    dtSinAreaInfo = areaInfoService.GetSinAreaInfo(param);
                }
            } else {
                if (lyCombox22.SelectedIndex > 0) {
                    param["CITY_ID"] = lyCombox22.SelectedValue.ToString();
                } else {
                    param["CITY_ID"] = string.Empty;
                }
                dtSinAreaInfo = areaInfoService.GetSinAreaInfo(param);
            }
            BindCombox(lyCombox23, dtSinAreaInfo, true, "全部");
        }
        #endregion

        #region 专营店
        /// <summary>
        /// 加载专营店
        /// </summary>
        private void LoadDealerInfo(string flag) {
            // Dealers depend only on the brand combo. Here the source flag does choose different
            // methods, GetDealerInfo or GetDealerInfoFromDB.
            IDictionary<string, string> param = new Dictionary<string, string>();
            param[StaticConstant.UNIQUE_FLAG] = form_GUID;
            DataTable dtDealerInfo = new DataTable();
            IDealerInfo dealerInfoService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IDealerInfo>();
            if (flag == "1") {
                if (lyCombox24.SelectedIndex > 0) {
                    param["BrandCode"] = lyCombox24.SelectedValue.ToString();
                    dtDealerInfo = dealerInfoService.GetDealerInfo(param);

                } else {
                    param["BrandCode"] = string.Empty;
                    dtDealerInfo = dealerInfoService.GetDealerInfo(param);
                }
            } else {
                if (lyCombox24.SelectedIndex > 0) {
                    param["BrandCode"] = lyCombox24.SelectedValue.ToString();
                    dtDealerInfo = dealerInfoService.GetDealerInfoFromDB(param);
                } else {
                    param["BrandCode"] = string.Empty;
                    dtDealerInfo = dealerInfoService.GetDealerInfoFromDB(param);
                }
            }
            // The second column is removed before binding, so the result needs at least two
            // columns; for example, columns (A, B, C) become (A, C).
            dtDealerInfo.Columns.RemoveAt(1);
            BindCombox(lyCombox25, dtDealerInfo, true, "全部");
        }
        #endregion

        #region 值列表
        /// <summary>
        /// 加载值列表
        /// </summary>
        private void LoadLookUpValue(string flag) {
            // Loads the single value list for the chosen value type into lyCombox27.
            DataTable dtLooupValue = new DataTable();
            ILookupValue lookupValueService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<ILookupValue>();
            if (flag == "1") {
                if (lyCombox26.SelectedIndex > 0) {
                    dtLooupValue = lookupValueService.QuerySingleValueList(lyCombox26.SelectedValue.ToString());

                } else {
                    // With no type chosen, the type code is the first column of the second row of
                    // the combo's data source. That source must be a DataTable with at least two
                    // rows, or the cast or the row index throws.
                    DataTable dtOption = (DataTable)lyCombox26.DataSource;
                    dtLooupValue = lookupValueService.QuerySingleValueList(dtOption.Rows[1][0].ToString());
                }
            } else {
                if (lyCombox26.SelectedIndex > 0) {
                    dtLooupValue = lookupValueService.QuerySingleValueListFromDB(lyCombox26.SelectedValue.ToString());

                } else {
                    DataTable dtOption = (DataTable)lyCombox26.DataSource;
                    dtLooupValue = lookupValueService.QuerySingleValueListFromDB(dtOption.Rows[1][0].ToString());
                }
            }
            // The first two columns are renamed whatever the query called them, so the binding
            // always sees CODE and NAME, the members the combined load sets on this combo. The
            // result must have at least two columns.
            dtLooupValue.Columns[0].ColumnName = "CODE";
            dtLooupValue.Columns[1].ColumnName = "NAME";
            BindCombox(lyCombox27, dtLooupValue, true, "全部");
        }
        #endregion

        #region MDM值列表
        /// <summary>
        /// 加载MDM值列表
        /// </summary>
        private void LoadMDMLookUpValue(string flag) {
            // Mirrors LoadLookUpValue for the MDM type combo lyCombox28, binding the result to
            // lyCombox29, including the same two-row rule for its data source.
            DataTable dtMDMLooupValue = new DataTable();
            IMDMLookupValue lookupValueService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IMDMLookupValue>();
            if (flag == "1") {
                if (lyCombox28.SelectedIndex > 0) {
                    dtMDMLooupValue = lookupValueService.QuerySingleValueList(lyCombox28.SelectedValue.ToString());
                } else {
                    DataTable dtOption = (DataTable)lyCombox28.DataSource;
                    dtMDMLooupValue = lookupValueService.QuerySingleValueList(dtOption.Rows[1][0].ToString());
                }
            } else {
                if (lyCombox28.SelectedIndex > 0) {
                    dtMDMLooupValue = lookupValueService.QuerySingleValueListFromDB(lyCombox28.SelectedValue.ToString());
                } else {
                    DataTable dtOption = (DataTable)lyCombox28.DataSource;
                    dtMDMLooupValue = lookupValueService.QuerySingleValueListFromDB(dtOption.Rows[1][0].ToString());
                }
            }
            // These columns are renamed to Value and Name rather than CODE and NAME, and the
            // result must have at least two columns.
            dtMDMLooupValue.Columns[0].ColumnName = "Value";
            dtMDMLooupValue.Columns[1].ColumnName = "Name";
            BindCombox(lyCombox29, dtMDMLooupValue, true, "全部");
        }
        #endregion

        #endregion

        /// <summary>
        /// 省为下拉事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyCombox21_SelectedValueChanged(object sender, EventArgs e) {
            // Skipped while LoadData runs, since LoadData loads the cities itself. Otherwise it
            // reloads only the cities, using the source radio as it stands now.
            if (!loadFlag) {
                if (lyRadioButton1.Checked)
                    LoadCity("1");
                else
                    LoadCity("2");
            }
        }

        /// <summary>
        /// 城市下拉事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyCombox22_SelectedValueChanged(object sender, EventArgs e) {
            // Outside a full reload, a city change reloads only the districts.
            if (!loadFlag) {
                if (lyRadioButton1.Checked)
                    LoadArea("1");
                else
                    LoadArea("2");
            }
        }

        /// <summary>
        /// 品牌下拉事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyCombox24_SelectedValueChanged(object sender, EventArgs e) {
            // Outside a full reload, a brand change reloads only the dealer combo.
            if (!loadFlag) {
                if (lyRadioButton1.Checked)
                    LoadDealerInfo("1");
                else
                    LoadDealerInfo("2");
            }
        }

        /// <summary>
        /// 值类型下拉事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyCombox26_SelectedValueChanged(object sender, EventArgs e) {
            // No try block wraps this call. An exception from LoadLookUpValue, such as a type data
            // source with fewer than two rows, is therefore not handled by LoadData's catch.
            if (!loadFlag) {
                if (lyRadioButton1.Checked)
                    LoadLookUpValue("1");
                else
                    LoadLookUpValue("2");
            }
        }

        /// <summary>
        /// Reloads the MDM value list for the chosen MDM type, and is skipped during a full reload
        /// like the other handlers.
        /// </summary>
        private void lyCombox28_SelectedValueChanged(object sender, EventArgs e) {
            if (!loadFlag) {
                if (lyRadioButton1.Checked)
                    LoadMDMLookUpValue("1");
                else
                    LoadMDMLookUpValue("2");
            }
        }

        /// <summary>
        /// 单次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyRadioButton3_CheckedChanged(object sender, EventArgs e) {
            // Fires both when the once option is checked and when it is cleared, so every switch
            // between once and several reloads exactly once.
            string flag = string.Empty;
            if (lyRadioButton1.Checked) flag = "1";
            else flag = "2";
            // A checked once option gives rFlag "1", the single combined call; otherwise rFlag "2"
            // runs the step-by-step loads.
            if (lyRadioButton3.Checked)
                LoadData(flag, "1");
            else
                LoadData(flag, "2");
        }
    }
}
