/*
 * Shows how the system is being used: on load it fetches organization types and two summary
 * tables, draws them as a pie chart of users by organization type and a spline chart of busyness
 * over time, and sets up two empty paged grids. The query button fills the user list (QUERY_TYPE
 * "MAIN") and the detail button fills the access-detail list (QUERY_TYPE "DETAIL"), both through
 * IOperLog.GetOnLineUserList with the same filter fields. Clicking a user row refills the detail
 * grid for that employee alone, using the _strTempEmpId field that PageData2 reads.
 * Double-clicking either grid opens the operation log dialog, and the two export buttons write the
 * unpaged lists to .xlsx files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Tools;
using EVRILIO.CacheData;
using EVRILIO.Interface.Common.BaseData;

using EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common.SystemManage
{
    /// <summary>
    /// 用户使用情况分析
    /// </summary>
    public partial class CYVATRA_UserOnLine : EVRILIO.UI.Common.CYVATRA_BaseForm
    {
        public CYVATRA_UserOnLine()
        {
            InitializeComponent();
        }

        #region 页面加载
        /// <summary>
        /// Builds the form's initial state from one service call; a chart is drawn only when its
        /// table is present.
        /// </summary>
        private void CYVATRA_UserOnLine_Load(object sender, EventArgs e)
        {
            IDictionary<string, object> inDic = DictionaryNew.CreateObjectDictionary(false);
            // The form's own GUID is passed as the unique flag here, while the later queries and
            // exports pass btn_query.Guid instead.
            inDic[StaticConstant.UNIQUE_FLAG] = form_GUID;

            // The service is resolved from the framework container on each use, not cached in a
            // field; every method below does the same.
            IOperLog _proxy = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IOperLog>();
            IDictionary<string, object> outDic = _proxy.InitUserOnlineForm(inDic);
            // The three tables come from fixed keys in the returned dictionary; a null value casts
            // to a null DataTable, and the checks below skip that chart.
            DataTable dt_OrgType = (DataTable)outDic["组织类别"];

            DataTable dt_OrgCount = (DataTable)outDic["ORG_COUNT"]; //组织统计
            DataTable dt_HourOp = (DataTable)outDic["HOUR_OP"]; //繁忙度统计

            // Value and display members are set before binding, so the selected value used later
            // as QUERY_ORG_TYPE is the row's CODE column.
            comb_ORG_TYPE.ValueMember = "CODE";
            comb_ORG_TYPE.DisplayMember = "NAME";
            BindCombox(comb_ORG_TYPE, dt_OrgType, true, "全部");


            // 系统使用用户分布
            string[] xVal;//名字 
            double[] yVal;//数据
            // Pie of ONLINE_RATIO per ORG_TYPE_NAME, one point per row in row order.
            if (dt_OrgCount != null)
            {
                xVal = new string[dt_OrgCount.Rows.Count];
                yVal = new double[dt_OrgCount.Rows.Count];
                for (int i = 0; i < dt_OrgCount.Rows.Count; i++)
                {
                    xVal[i] = dt_OrgCount.Rows[i]["ORG_TYPE_NAME"].ToString();
                    // The ratio is read as text and parsed as a float, then widened into the
                    // double array; a non-numeric cell throws here and ends the load handler.
                    yVal[i] = float.Parse(dt_OrgCount.Rows[i]["ONLINE_RATIO"].ToString());
                }
                // Removes the designer's placeholder Series1 so that only the series built here is
                // drawn.
                chart1.Series.Clear();
                System.Windows.Forms.DataVisualization.Charting.Series s1 = new System.Windows.Forms.DataVisualization.Charting.Series();
                s1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
                s1.Points.DataBindXY(xVal, new System.Collections.IEnumerable[] { yVal });
                for (int i = 0; i < dt_OrgCount.Rows.Count; i++)
                {
                    // Point i matches row i because DataBindXY added the points in array order;
                    // "#VALX" is replaced by the point's X text, so a row with type "A" and
                    // ONLINE_ALL_NUM 12 gets the legend "A12人".
                    s1.Points[i].LegendText = "#VALX" + dt_OrgCount.Rows[i]["ONLINE_ALL_NUM"].ToString() + "人";

                }
                // #PERCENT is each slice's share of the sum of all Y values; ratios 30 and 70
                // label as 30% and 70%.
                s1.Label = "#VALX #PERCENT";
                chart1.Titles.Add("系统使用用户分布图");
                chart1.Series.Add(s1);
            }


            // 工作时间用户繁忙情况
            string[] xVal2;//名字 
            double[] yVal2;//数据
            // Spline of NU_RATE against DAT1, with each DAT1 value shown as a category label on
            // the X axis.
            if (dt_HourOp != null)
            {
                xVal2 = new string[dt_HourOp.Rows.Count];
                yVal2 = new double[dt_HourOp.Rows.Count];

                for (int i = 0; i < dt_HourOp.Rows.Count; i++)
                {
                    xVal2[i] = dt_HourOp.Rows[i]["DAT1"].ToString();
                    yVal2[i] = float.Parse(dt_HourOp.Rows[i]["NU_RATE"].ToString());
                }
                chart2.Series.Clear();
                System.Windows.Forms.DataVisualization.Charting.Series s1 = new System.Windows.Forms.DataVisualization.Charting.Series();
                s1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
                s1.Points.DataBindXY(xVal2, new System.Collections.IEnumerable[] { yVal2 });
                // The busyness chart hides its only series from the legend; the title alone names
                // it.
                s1.IsVisibleInLegend = false;
                chart2.Titles.Add("工作时间用户繁忙情况");
                chart2.Series.Add(s1);
            }




            // Field names must match the result columns; EMP_ID is read by the click handler and
            // USER_NAME by the double-click handler through the bound row.
            lyFlexGrid1.NewColumnDefinition()
                .AddColumn("ID", "EMP_ID", FlexGridTextAlignment.Left, 100, false, false)
                .AddColumn("组织编码", "DLR_CODE", FlexGridTextAlignment.Left, 100, false, false)
                .AddColumn("组织ID", "DLR_ID", FlexGridTextAlignment.Left, 100, false, false)
                .AddColumn("组织类型", "ORG_TYPE_NAME", FlexGridTextAlignment.Left, 70, false, true)
                .AddColumn("组织名", "ORG_NAME", FlexGridTextAlignment.Left, 100, false, true)
                .AddColumn("直属部门", "DEPT_NAME", FlexGridTextAlignment.Left, 90, false, true)
                .AddColumn("用户名", "USER_NAME", FlexGridTextAlignment.Left, 100, false, true)
                .AddColumn("员工名", "EMP_NAME", FlexGridTextAlignment.Left, 100, false, true);

            // Binds no data, so the grid starts empty with its columns defined until the first
            // query.
            lyFlexGrid1.Bind((DataTable)null);

            // The detail grid adds IP_ADR and LAST_OPDATE, and lyFlexGrid2_DoubleClick reads
            // IP_ADR from the bound row.
            lyFlexGrid2.NewColumnDefinition()
                .AddColumn("ID", "EMP_ID", FlexGridTextAlignment.Left, 100, false, false)
                .AddColumn("组织编码", "DLR_CODE", FlexGridTextAlignment.Left, 100, false, false)
                .AddColumn("组织ID", "DLR_ID", FlexGridTextAlignment.Left, 100, false, false)
                .AddColumn("组织类型", "ORG_TYPE_NAME", FlexGridTextAlignment.Left, 70, false, true)
                .AddColumn("组织名", "ORG_NAME", FlexGridTextAlignment.Left, 90, false, true)
                .AddColumn("用户名", "USER_NAME", FlexGridTextAlignment.Left, 80, false, true)
                .AddColumn("员工名", "EMP_NAME", FlexGridTextAlignment.Left, 80, false, true)
                .AddColumn("IP地址", "IP_ADR", FlexGridTextAlignment.Left, 100, false, true)
                .AddColumn("最后操作时间", "LAST_OPDATE", FlexGridTextAlignment.Left, 100, false, true)
                .AddColumn("直属部门", "DEPT_NAME", FlexGridTextAlignment.Left, 90, false, true);
            lyFlexGrid2.Bind((DataTable)null);
        }
        #endregion

        #region 主信息刷新

        /// <summary>
        /// 刷新使用系统的用户列表
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, object> PageData1()
        {
            // Starts as an empty dictionary, so when the call fails the pager receives an empty
            // result after the message box instead of null.
            IDictionary<string, object> result = new Dictionary<string, object>();
            try
            {
                IDictionary<string, object> inDic = DictionaryNew.CreateObjectDictionary(false);
                inDic[StaticConstant.UNIQUE_FLAG] = btn_query.Guid;//光标锁定处理
                // Paging state is read from the pager at call time and sent as strings, so the
                // pager must have its page number and size set before it calls this method.
                inDic[StaticConstant.PAGE_NO] = lyGridPager1.CurrentPageNumer.ToString();
                inDic[StaticConstant.PAGE_NUM] = lyGridPager1.PageSize.ToString();

                // "MAIN" asks GetOnLineUserList for the user list; PageData2 sends "DETAIL" to the
                // same call for the access details.
                inDic["QUERY_TYPE"] = "MAIN";
                inDic["QUERY_ORG_NAME"] = txt_ORG_NAME.Text.Trim();
                inDic["QUERY_ORG_TYPE"] = comb_ORG_TYPE.SelectedValue.ToString();
                inDic["QUERY_USER_NAME"] = txt_USER_NAME.Text.Trim();
                inDic["QUERY_EMP_NAME"] = txt_EMP_NAME.Text.Trim();
                inDic["QUERY_DEPT_NAME"] = txt_DEPT_NAME.Text.Trim();


                IOperLog _proxy = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IOperLog>();
                result = _proxy.GetOnLineUserList(inDic);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
            return result;
        }

        /// <summary>
        /// 刷新当前登录用户明细信息
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, object> PageData2()
        {
            // Same request as PageData1 but paged by lyGridPager2, with either an employee ID or
            // the text and type filters.
            IDictionary<string, object> result = new Dictionary<string, object>();
            try
            {
                IDictionary<string, object> inDic = DictionaryNew.CreateObjectDictionary(false);
                inDic[StaticConstant.UNIQUE_FLAG] = btn_query.Guid;//光标锁定处理
                inDic[StaticConstant.PAGE_NO] = lyGridPager2.CurrentPageNumer.ToString();
                inDic[StaticConstant.PAGE_NUM] = lyGridPager2.PageSize.ToString();

                inDic["QUERY_TYPE"] = "DETAIL";
                // A non-empty _strTempEmpId replaces every other filter; this is the case only
                // while lyFlexGrid1_Click is running, so a call from the detail button always uses
                // the form's filters.
                if (_strTempEmpId != "")
                {
                    inDic["QUERY_EMP_ID"] = _strTempEmpId;
                }
                else
                {
                    inDic["QUERY_ORG_NAME"] = txt_ORG_NAME.Text.Trim();
                    inDic["QUERY_ORG_TYPE"] = comb_ORG_TYPE.SelectedValue.ToString();
                    inDic["QUERY_USER_NAME"] = txt_USER_NAME.Text.Trim();
                    inDic["QUERY_EMP_NAME"] = txt_EMP_NAME.Text.Trim();
                    inDic["QUERY_DEPT_NAME"] = txt_DEPT_NAME.Text.Trim();

                }

                IOperLog _proxy = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IOperLog>();
                result = _proxy.GetOnLineUserList(inDic);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
            return result;
        }

        /// <summary>
        /// 主信息刷新
        /// </summary>
        private void btn_query_Click(object sender, EventArgs e)
        {
            // Each query restarts at page 1 with 20 rows and installs PageData1 as the pager's
            // data source before binding.
            try
            {
                lyGridPager1.CurrentPageNumer = 1;
                lyGridPager1.PageSize = 20;
                lyGridPager1.PageDataQuery = new VELTALIX.Framework.Controls.PageDataQueryHandler(PageData1);
                lyGridPager1.BindGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }

        /// <summary>
        /// 子信息刷新
        /// </summary>
        private void btn_query2_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as the main query, but drives the detail grid through PageData2.
                lyGridPager2.CurrentPageNumer = 1;
                lyGridPager2.PageSize = 20;
                lyGridPager2.PageDataQuery = new VELTALIX.Framework.Controls.PageDataQueryHandler(PageData2);
                lyGridPager2.BindGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }

        /// <summary>
        /// Employee ID that PageData2 filters on; empty means no employee filter, and
        /// lyFlexGrid1_Click sets and clears it around its own binding.
        /// </summary>
        private string _strTempEmpId = "";
        /// <summary>
        /// 点击时，赋值，查询子表
        /// </summary>
        private void lyFlexGrid1_Click(object sender, EventArgs e)
        {
            // Row -1 means no row is selected, so there is no employee to look up.
            if (lyFlexGrid1.Row == -1)
            {
                return;
            }
            try
            {
                // Assumes the grid's DataSource is a BindingSource over a DataView; the current
                // item gives the underlying DataRow.
                DataRow rl_row = ((System.Data.DataRowView)((System.Windows.Forms.BindingSource)lyFlexGrid1.DataSource).Current).Row;
                _strTempEmpId = rl_row["EMP_ID"].ToString();

                lyGridPager2.CurrentPageNumer = 1;
                // The detail grid is loaded for this one employee with a page size of 1000,
                // against 20 for the detail button.
                lyGridPager2.PageSize = 1000;
                lyGridPager2.PageDataQuery = new VELTALIX.Framework.Controls.PageDataQueryHandler(PageData2);
                // If BindGrid calls PageData2 during this call, that call sees the employee ID set
                // above.
                lyGridPager2.BindGrid();

                // Cleared after binding so later detail queries fall back to the form's filters.
                _strTempEmpId = "";
            }
            catch
            {
                // The ID is cleared on failure too; the exception is dropped with no message,
                // unlike the other handlers.
                _strTempEmpId = "";
            }


        }

        /// <summary>
        /// 重置
        /// </summary>
        private void btn_reset_Click(object sender, EventArgs e)
        {
            // Hands the reset to the query-condition group box that holds the filter controls.
            lyGroupBox1.Reset();
        }

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            if (lyFlexGrid1.Row == -1)//如果没有明细数据，则返回
            {
                return;
            }
            // Opens the operation log dialog modally for the selected user name, with an empty
            // second argument.
            DataRow rl_row = ((System.Data.DataRowView)((System.Windows.Forms.BindingSource)lyFlexGrid1.DataSource).Current).Row;
            CYVATRA_OperLogQuery logQuery = new CYVATRA_OperLogQuery(rl_row["USER_NAME"].ToString(), "");
            logQuery.ShowDialog();
        }


        #endregion
        /// <summary>
        /// 导出用戶列表
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            // Sends the same filters as PageData1 without paging keys and calls GetAllUserList,
            // which returns one DataTable for the export.
            DataTable dt = new DataTable();
            try
            {
                IDictionary<string, object> inDic = DictionaryNew.CreateObjectDictionary(false);
                inDic[StaticConstant.UNIQUE_FLAG] = btn_query.Guid;//光标锁定处理
                inDic["QUERY_TYPE"] = "MAIN";
                inDic["QUERY_ORG_NAME"] = txt_ORG_NAME.Text.Trim();
                inDic["QUERY_ORG_TYPE"] = comb_ORG_TYPE.SelectedValue.ToString();
                inDic["QUERY_USER_NAME"] = txt_USER_NAME.Text.Trim();
                inDic["QUERY_EMP_NAME"] = txt_EMP_NAME.Text.Trim();
                inDic["QUERY_DEPT_NAME"] = txt_DEPT_NAME.Text.Trim();

                IOperLog _proxy = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IOperLog>();
                dt = _proxy.GetAllUserList(inDic);

                // Maps result column names to the Chinese headers passed to the export.
                IDictionary<string, string> inDicColName = new Dictionary<string, string>();
                inDicColName["ORG_TYPE_NAME"] = "组织类型";
                inDicColName["ORG_NAME"] = "组织名";
                inDicColName["DEPT_NAME"] = "直属部门";
                inDicColName["USER_NAME"] = "用户名";
                inDicColName["EMP_NAME"] = "员工名";
                
                SaveFileDialog sfd = new SaveFileDialog();
                // Only .xlsx is offered, and the default name is the list title.
                sfd.Filter = "Execl files(*.xlsx)|*.xlsx";
                sfd.FilterIndex = 0;
                sfd.RestoreDirectory = true;
                sfd.Title = "导出Excel文件到";
                sfd.FileName = "使用系统的用户列表";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    string csvFilePath = sfd.FileName.Trim();
                    ExcelFor2007 ocs = new ExcelFor2007();
                    // The sheet title is the list name, and the subtitle carries the export date
                    // in yyyy-MM-dd form.
                    bool isok = ocs.ExportExcelByPath(dt, csvFilePath, "使用系统的用户列表", "导出时间："+DateTime.Now.ToString("yyyy-MM-dd"), inDicColName);
                    // The success message is shown only when the export returns true; false shows
                    // nothing.
                    if (isok)
                        MessageBox.Show("导出成功");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }

        /// <summary>
        /// 导出明细
        /// </summary>
        private void btn_ExcelDetail_Click(object sender, EventArgs e)
        {
            // Detail export: same as the user-list export but with QUERY_TYPE "DETAIL" and two
            // more headers; it always uses the form's filters, never _strTempEmpId.
            DataTable dt = new DataTable();
            try
            {
                IDictionary<string, object> inDic = DictionaryNew.CreateObjectDictionary(false);
                inDic[StaticConstant.UNIQUE_FLAG] = btn_query.Guid;//光标锁定处理
                inDic["QUERY_TYPE"] = "DETAIL";
                inDic["QUERY_ORG_NAME"] = txt_ORG_NAME.Text.Trim();
                inDic["QUERY_ORG_TYPE"] = comb_ORG_TYPE.SelectedValue.ToString();
                inDic["QUERY_USER_NAME"] = txt_USER_NAME.Text.Trim();
                inDic["QUERY_EMP_NAME"] = txt_EMP_NAME.Text.Trim();
                inDic["QUERY_DEPT_NAME"] = txt_DEPT_NAME.Text.Trim();

                IOperLog _proxy = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IOperLog>();
                dt = _proxy.GetAllUserList(inDic);

                IDictionary<string, string> inDicColName = new Dictionary<string, string>();
                inDicColName["ORG_TYPE_NAME"] = "组织类型";
                inDicColName["ORG_NAME"] = "组织名";
                inDicColName["USER_NAME"] = "用户名";
                inDicColName["EMP_NAME"] = "员工名";
                inDicColName["IP_ADR"] = "IP地址";
                inDicColName["LAST_OPDATE"] = "最后操作时间";
                inDicColName["DEPT_NAME"] = "直属部门";


                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Execl files(*.xlsx)|*.xlsx";
                sfd.FilterIndex = 0;
                sfd.RestoreDirectory = true;
                sfd.Title = "导出Excel文件到";
                sfd.FileName = "接入的用户访问详细信息";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    string csvFilePath = sfd.FileName.Trim();
                    ExcelFor2007 ocs = new ExcelFor2007();
                    bool isok = ocs.ExportExcelByPath(dt, csvFilePath, "接入的用户访问详细信息", "导出时间：" + DateTime.Now.ToString("yyyy-MM-dd"), inDicColName);
                    if (isok)
                        MessageBox.Show("导出成功");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }

        /// <summary>
        /// 从明细中，点击时，打开历史列表
        /// </summary>
        private void lyFlexGrid2_DoubleClick(object sender, EventArgs e)
        {
            if (lyFlexGrid2.Row == -1)//如果没有明细数据，则返回
            {
                return;
            }
            DataRow rl_row = ((System.Data.DataRowView)((System.Windows.Forms.BindingSource)lyFlexGrid2.DataSource).Current).Row;
            // Unlike the user-list double-click, this passes the row's IP address as well as the
            // user name to the log dialog.
            CYVATRA_OperLogQuery logQuery = new CYVATRA_OperLogQuery(rl_row["USER_NAME"].ToString(), rl_row["IP_ADR"].ToString());
            logQuery.ShowDialog();
        }
    }
}
