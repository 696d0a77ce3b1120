/*
 * An employee lookup dialog. On load it asks the IEmployeeMgr service for start-up data, fills the
 * department and position combo boxes, and defines the grid columns, adding an editable checkbox
 * column when multi-select is on. The query button rebuilds dicPageKey from the filters and hands
 * PageDataQuery to the pager, which calls back for each page with that same filter set. Changing
 * the department reloads the position list from the service. Confirming or double-clicking a row
 * copies the choice into the public sel* fields and drSelectRows and sets DialogResult to OK, so
 * callers read those fields after the dialog closes.
 */
using System;
using VELTALIX.Framework.Controls;
using EVRILIO.UI.Common;
using EVRILIO.Interface.Common.OrgManage;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Tools;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace EVRILIO.UI.Common.Dialog
{
    public partial class FrmEmplyoeeSelect : CYVATRA_BaseForm
    {
        #region 公用变量

        /// <summary>
        /// Query filters built by QueryList and reused by PageDataQuery on every page change; only
        /// the paging keys are overwritten there, so a filter set stays the same across pages until
        /// the next query.
        /// </summary>
        IDictionary<string, object> dicPageKey = new Dictionary<string, object>();
        /// <summary>
        /// An empty value means no company or org-tree key is sent to the service.
        /// </summary>
        private string orgID = string.Empty;
        private bool isExcept = false;
        /// <summary>
        /// Stays null when the caller supplies no list; FrmEmplyoeeSelect_Load then fills it from
        /// the service, and each department change replaces it.
        /// </summary>
        private DataTable dtPosition = new DataTable();
        private DataTable dtDeptList = new DataTable();
        /// <summary>
        /// Two-column DeptName/DeptID table that BindDeptList fills and lyCombox21 binds to; the
        /// two parameterized constructors add its columns.
        /// </summary>
        private DataTable dtDeptDList = new DataTable();
        private bool isMutiple = false;
        /// <summary>
        /// 只查pv_also=0的人员
        /// </summary>
        private bool pvAlsoOnly = false;
        /// <summary>
        /// 第一次加载
        /// </summary>
        bool firstLoad = true;

        /// <summary>
        /// Rows of the grid's fetched table that were chosen on confirm or double-click, for
        /// callers that need more than the three sel* strings.
        /// </summary>
        public DataRow[] drSelectRows;

        /// <summary>
        /// 选中员工ID
        /// </summary>
        public string selEmpID = string.Empty;
        /// <summary>
        /// 选中员工名称
        /// </summary>
        public string selEmpName = string.Empty;
        /// <summary>
        /// 所属组织
        /// </summary>
        public string selOrgID = string.Empty;
        #endregion

        #region 构造函数

        /// <summary>
        /// Sets up only the controls; every field keeps its declared default.
        /// </summary>
        public FrmEmplyoeeSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 根据组织获取职员信息
        /// </summary>
        /// <param name="org_ID">组织ID</param>
        public FrmEmplyoeeSelect(string org_ID, bool mulFlag, bool pvAlsoOnly = false)
        {
            InitializeComponent();

            orgID = org_ID;
            isMutiple = mulFlag;
            // Null here makes the load handler take both lists from the service result instead of
            // sending POSITION_LIST or DEPT_LIST flags.
            dtPosition = null;
            dtDeptList = null;

            dtDeptDList.Columns.Add("DeptName");
            dtDeptDList.Columns.Add("DeptID");

            this.pvAlsoOnly = pvAlsoOnly;
        }

        /// <summary>
        /// 选择职员组件
        /// </summary>
        /// <param name="org_ID">组织ID</param>
        public FrmEmplyoeeSelect(string org_ID, DataTable dtPositionPara = null, DataTable dtDeptListPara = null, bool exceptFlag = false, bool pvAlsoOnly = false)
        {
            InitializeComponent();

            orgID = org_ID;
            isExcept = exceptFlag;
            // A non-null table is kept as the position source and makes load send POSITION_LIST=1;
            // a null one is replaced by the service's PositionList.
            dtPosition = dtPositionPara;
            dtDeptList = dtDeptListPara;

            dtDeptDList.Columns.Add("DeptName");
            dtDeptDList.Columns.Add("DeptID");

            this.pvAlsoOnly = pvAlsoOnly;
        }
        #endregion

        #region 方法事件
        /// <summary>
        /// 员工选择（查找带回）窗体载入事件
        /// </summary>
        private void FrmEmplyoeeSelect_Load(object sender, EventArgs e)
        {
            try
            {
                IEmployeeMgr repository = ContainerContext.Container.Resolve<IEmployeeMgr>();

                IDictionary<string, string> InitKeyValue = new Dictionary<string, string>();
                IDictionary<string, object> InitResult = new Dictionary<string, object>();

                // Flags are added only when set, so the service sees a missing key rather than "0"
                // for an option that is off.
                if (isExcept == true) InitKeyValue["Except"] = "1";
                if (orgID != string.Empty) InitKeyValue["COMPANY_ID"] = orgID;
                if (dtPosition != null) InitKeyValue["POSITION_LIST"] = "1";
                if (dtDeptList != null) InitKeyValue["DEPT_LIST"] = "1";
                InitKeyValue["USER_ID"] = UserBusiInfo.USER_ID;
                InitKeyValue[StaticConstant.UNIQUE_FLAG] = form_GUID;

                InitResult = repository.EmployeeSelInitData(InitKeyValue);

                // The service's ORG_ID is read as-is; a missing key throws and is reported through
                // ShowException, leaving the combos unbound.
                string vOrgID = InitResult["ORG_ID"].ToString();          //组织主键
                if (dtPosition == null) dtPosition = (DataTable)InitResult["PositionList"];
                // Value and display members are set before binding. The true flag and the 请选择 text
                // are passed to BindCombox, and QueryList treats index 0 as no filter.
                lyCombox22.ValueMember = "station_id";
                lyCombox22.DisplayMember = "station_name";
                BindCombox(lyCombox22, dtPosition, true, "请选择");


                if (dtDeptList == null) dtDeptList = (DataTable)InitResult["DeptList"];
                // Fills dtDeptDList before lyCombox21 binds to it.
                BindDeptList(vOrgID, "");
                lyCombox21.ValueMember = "DeptID";
                lyCombox21.DisplayMember = "DeptName";
                BindCombox(lyCombox21, dtDeptDList, true, "请选择");
                // In multi-select mode the grid gets a visible, editable SELECT column.
                // lyButton3_Click later looks for that column to collect every checked row.
                if (isMutiple)
                {
                    lyFlexGrid1.NewColumnDefinition()
                        .AddColumn("请选择", "SELECT", FlexGridTextAlignment.More, 60, true, true)
                        .AddColumn("职员ID", "emp_id", FlexGridTextAlignment.More, 100, false, false)
                        .AddColumn("组织ID", "dlr_id", FlexGridTextAlignment.More, 100, false, false)
                        .AddColumn("职员名称", "emp_name", FlexGridTextAlignment.More, 100, false, true)
                        .AddColumn("岗位", "station_name", FlexGridTextAlignment.More, 200, false, true)
                        .AddColumn("所属部门", "dept_name", FlexGridTextAlignment.More, 200, false, true)
                        .AddColumn("所属组织", "org_name", FlexGridTextAlignment.More, 200, false, true);

                    lyFlexGrid1.AddCheckBoxCol("SELECT", true);
                    // Binding null leaves the grid empty until the first query runs.
                    lyFlexGrid1.Bind(null);
                }
                else
                {
                    lyFlexGrid1.NewColumnDefinition()
                        .AddColumn("职员ID", "emp_id", FlexGridTextAlignment.More, 100, false, false)
                        .AddColumn("组织ID", "dlr_id", FlexGridTextAlignment.More, 100, false, false)
                        .AddColumn("职员名称", "emp_name", FlexGridTextAlignment.More, 100, false, true)
                        .AddColumn("岗位", "station_name", FlexGridTextAlignment.More, 200, false, true)
                        .AddColumn("所属部门", "dept_name", FlexGridTextAlignment.More, 200, false, true)
                        .AddColumn("所属组织", "org_name", FlexGridTextAlignment.More, 200, false, true);

                    lyFlexGrid1.AddCheckBoxCol("SELECT", true);
                    lyFlexGrid1.Bind(null);
                }
                firstLoad = false;
                lyGridPager1.CurrentPageNumer = 1;
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 绑定部门数组
        /// </summary>
        /// <param name="pOrgID">组织ID</param>
        /// <param name="prefix">前缀</param>
        private void BindDeptList(string pOrgID, string prefix)
        {
            // Keeps only departments whose COMPANYID equals the current user's ORG_ID. Each match
            // maps org_name to DeptName and dept_id to DeptID, so a row with dept_id D01 and
            // org_name Sales becomes ("Sales", "D01"). Rows are appended, so each call adds to
            // what is already there.
            DataRow[] deptArr = dtDeptList.Select("COMPANYID='" + UserBusiInfo.ORG_ID + "'");
            for (int i = 0; i < deptArr.Length; i++)
            {
                dtDeptDList.Rows.Add(deptArr[i]["org_name"], deptArr[i]["dept_id"]);
            }
        }

        /// <summary>
        /// 切换部门
        /// </summary>
        private void lyCombox21_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                IEmployeeMgr repository = ContainerContext.Container.Resolve<IEmployeeMgr>();

                IDictionary<string, string> PkKeyValue = new Dictionary<string, string>();

                // Uses the query button's Guid as the unique flag, the same value QueryList sends.
                PkKeyValue[StaticConstant.UNIQUE_FLAG] = lyButton1.Guid;//查询按钮GUID  
                // A null selection sends the placeholder text 请选择 as DEPT_ID.
                PkKeyValue["DEPT_ID"] = lyCombox21.SelectedValue == null ? "请选择" : lyCombox21.SelectedValue.ToString();

                // Every user except xtadmin is limited to positions in their own company.
                if (UserBusiInfo.USER_NAME != "xtadmin") PkKeyValue["COMPANY_ID"] = UserBusiInfo.ORG_ID;
                dtPosition = repository.GetPositionList(PkKeyValue);

                // An empty result binds an empty copy of its schema, so the position combo is left
                // with only the placeholder.
                if (dtPosition != null && dtPosition.Rows.Count > 0)
                {
                    lyCombox22.ValueMember = "station_id";
                    lyCombox22.DisplayMember = "station_name";
                    BindCombox(lyCombox22, dtPosition, true, "请选择");
                }
                else
                {
                    BindCombox(lyCombox22, dtPosition.Clone(), true, "请选择");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 翻页查询回调函数
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, object> PageDataQuery()
        {

            // PAGE_NUM carries the page size and PAGE_NO the page number. For example, a page size
            // of 20 on page 3 sends "20" and "3", and the filter keys from QueryList are sent
            // alongside them.
            dicPageKey[StaticConstant.PAGE_NUM] = lyGridPager1.PageSize.ToString();
            dicPageKey[StaticConstant.PAGE_NO] = lyGridPager1.CurrentPageNumer.ToString();
            IEmployeeMgr repository = ContainerContext.Container.Resolve<IEmployeeMgr>();
            IDictionary<string, object> dicResult = repository.GetEmployeeListSimplePage(dicPageKey);

            DataTable dt1 = (DataTable)dicResult["DT_RESULT"];
            // 增加多选按钮
            if (isMutiple == true)
            {
                DataColumn col = new DataColumn();
                col.ColumnName = "SELECT";
                col.DefaultValue = 0;
                dt1.Columns.Add(col);
            }
            dicResult["DT_RESULT"] = dt1;

            return dicResult;
        }

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            QueryList();
        }

        /// <summary>
        /// 执行查询方法
        /// </summary>
        private void QueryList()
        {
            try
            {
                // Clearing first stops filters from an earlier query, such as a department later
                // reset, from carrying over.
                dicPageKey.Clear();

                dicPageKey[StaticConstant.UNIQUE_FLAG] = lyButton1.Guid;//查询按钮GUID   

                if (orgID != string.Empty) dicPageKey["ORG_TREE_ID"] = orgID;
                if (pvAlsoOnly) dicPageKey["PV_ALSO_ONLY"] = "1";
                if (isExcept == true) dicPageKey["Except"] = "1";

                if (lyTextBox21.Text != string.Empty) dicPageKey["EMP_NAME"] = this.lyTextBox21.Text;
                // Index 0 is the placeholder, so only a real choice adds a department or position
                // filter.
                if (lyCombox21.SelectedIndex > 0) dicPageKey["DEPT_ID"] = lyCombox21.SelectedValue.ToString();
                if (lyCombox22.SelectedIndex > 0) dicPageKey["POSITION_ID"] = lyCombox22.SelectedValue.ToString();

                // The callback must be assigned before BindGrid, which pulls page data through it.
                lyGridPager1.PageDataQuery = PageDataQuery;
                lyGridPager1.BindGrid();
            }
            catch (Exception err)
            {
                CYVATRA_FrmMsgBox.ShowException(err);
            }
        }

        /// <summary>
        /// 重置按钮事件
        /// </summary>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            // Resets the filters without running a new query; the grid keeps its current rows.
            lyTextBox21.Text = string.Empty;
            lyCombox21.SelectedIndex = 0;
            lyCombox22.SelectedIndex = 0;
        }
        /// <summary>
        /// 退出按钮
        /// </summary>
        private void lyButton4_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 确定按钮事件
        /// </summary>
        private void lyButton3_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dtResult = lyFlexGrid1.FetchData();

                StringBuilder strSBEmpName = new StringBuilder();
                StringBuilder strSBEmpID = new StringBuilder();
                StringBuilder strSBOrgID = new StringBuilder();

                // The check needs a selected row above row 0. Otherwise the form closes without
                // setting OK.
                int currRowNum = lyFlexGrid1.RowSel;
                if (currRowNum > 0)
                {
                    // DataColumnCollection.Contains ignores case, so this matches the SELECT
                    // column. Checked values are compared as "True" or "1" because the column may
                    // hold a bool or the numeric default.
                    if (dtResult.Columns.Contains("select"))
                    {
                        for (int i = 0; i < dtResult.Rows.Count; i++)
                        {
                            if (dtResult.Rows[i]["select"].ToString() == "True" || dtResult.Rows[i]["select"].ToString() == "1")
                            {
                                strSBEmpName.Append(dtResult.Rows[i]["emp_name"].ToString() + ",");
                                strSBEmpID.Append(dtResult.Rows[i]["emp_id"].ToString() + ",");
                                strSBOrgID.Append(dtResult.Rows[i]["dlr_id"].ToString() + ",");
                            }
                            // After the loop this holds every checked row. If nothing is checked,
                            // the sel* strings come out empty and DialogResult is still OK.
                            drSelectRows = dtResult.Select("select='True' or select='1'");
                        }
                    }
                    else
                    {
                        // Single-select reads the highlighted grid row. drSelectRows is matched by
                        // emp_id against the BindingSource's current row.
                        strSBEmpName.Append(this.lyFlexGrid1.Rows[this.lyFlexGrid1.RowSel]["emp_name"].ToString());
                        strSBEmpID.Append(this.lyFlexGrid1.Rows[this.lyFlexGrid1.RowSel]["emp_id"].ToString());
                        strSBOrgID.Append(this.lyFlexGrid1.Rows[this.lyFlexGrid1.RowSel]["dlr_id"].ToString());
                        DataRow dr = ((System.Data.DataRowView)(((System.Windows.Forms.BindingSource)lyFlexGrid1.DataSource).Current)).Row;
                        drSelectRows = dtResult.Select("emp_id='" + dr["emp_id"].ToString() + "'");
                    }

                    // Drops the trailing comma, so "A,C," becomes "A,C". The ID and org strings
                    // below test the name builder's ending, which matches theirs because all three
                    // are appended together.
                    if (strSBEmpName.Length > 0 && strSBEmpName.ToString().EndsWith(",")) selEmpName = strSBEmpName.ToString().Substring(0, strSBEmpName.ToString().Length - 1);
                    else selEmpName = strSBEmpName.ToString();

                    if (strSBEmpID.Length > 0 && strSBEmpName.ToString().EndsWith(",")) selEmpID = strSBEmpID.ToString().Substring(0, strSBEmpID.ToString().Length - 1);
                    else selEmpID = strSBEmpID.ToString();

                    if (strSBOrgID.Length > 0 && strSBEmpName.ToString().EndsWith(",")) selOrgID = strSBOrgID.ToString().Substring(0, strSBOrgID.ToString().Length - 1);
                    else selOrgID = strSBOrgID.ToString();

                    DialogResult = DialogResult.OK;
                }
                this.Close();

            }
            catch (Exception ex)
            {
                // Errors are shown in a plain message box and the dialog stays open.
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }
        /// <summary>
        /// 选择内容
        /// </summary>
        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Reads the three values straight from the grid cells of the selected row, then closes
            // with OK. Row 0 or no selection does nothing.
            var intUpdateRow = this.lyFlexGrid1.RowSel;
            if (intUpdateRow > 0)
            {
                selEmpID = this.lyFlexGrid1[intUpdateRow, "emp_id"].ToString();
                selEmpName = this.lyFlexGrid1[intUpdateRow, "emp_name"].ToString();
                selOrgID = this.lyFlexGrid1[intUpdateRow, "dlr_id"].ToString();

                DataRow dr = ((System.Data.DataRowView)(((System.Windows.Forms.BindingSource)lyFlexGrid1.DataSource).Current)).Row;

                // Matches by emp_id within the bound row's own table, not the FetchData copy used
                // by the confirm button.
                drSelectRows = dr.Table.Select("emp_id='" + dr["emp_id"].ToString() + "'");
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        #endregion

        /// <summary>
        /// Disposing components also releases the two combo boxes, which were created with this
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
