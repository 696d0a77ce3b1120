/*
 * Drives a form that lists, filters, creates, edits and deletes per-function read configuration
 * records through the IReadConfigSet service, which is resolved on first use. On load the combos
 * are filled from fixed in-memory tables and the grid gets its column layout with no rows; the
 * query button then fills the grid from the service. Clicking a grid row copies that record into
 * the edit panel and puts its CONFIG_ID in a hidden box, and saving inserts when that box is empty
 * or updates when it holds an id. The query and delete handlers share one dictionary field, so
 * keys written by one call stay in it for later calls.
 */
#region using...
using C1.Win.C1FlexGrid;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.TEC.Framework.Common;
#endregion

namespace EVRILIO.UI.Common
{
    public partial class FrmReadConfigSet : CYVATRA_BaseForm
    {
        /// <summary>
        /// Cache for the service; stays null until the IReadConfigSet property is first read.
        /// </summary>
        private IReadConfigSet _IReadConfigSet;

        //获取WebService接口
        public IReadConfigSet IReadConfigSet
        {
            get
            {
                // Resolves once by the registration name "IReadConfigSet"; later reads return the
                // cached instance.
                if (_IReadConfigSet == null)
                {
                    _IReadConfigSet = ContainerContext.Container.Resolve<IReadConfigSet>("IReadConfigSet");
                }
                return _IReadConfigSet;
            }
        }
        
        /// <summary>
        /// Only builds the controls; combos and grid are filled later in the Load handler.
        /// </summary>
        public FrmReadConfigSet()
        {
            InitializeComponent();
        }

        #region 查询条件
        //字典，存储查询条件
        private IDictionary<string, string> dicPageKey = new Dictionary<string, string>();
        #endregion

        #region FlexGrid中获取选中行的数据
        /// <summary>
        /// Fires on any click in the grid, so clicking while no row is selected shows the prompt
        /// and leaves the edit panel unchanged.
        /// </summary>
        private void fg_Result_Click(object sender, EventArgs e)
        {
            // Values below 1 cover both no selection and row 0, the grid's header row.
            if (fg_Result.RowSel < 1)
            {
                CYVATRA_FrmMsgBox.Show("请选择记录!", "信息提示", "");
                return;
            }
            //从FlexGrid中获取选中行的数据
            //BindingSource 类，它表示窗体上数据绑定控件所使用的当前数据源。
            BindingSource bds = fg_Result.DataSource as BindingSource;
            //用户选中行绑定的数据。BindingSource 的 Current 属性表示绑定到 BindingSource 对象中当前项的数据对象。
            //获取行来自于数据源的数据单元： 
            DataRow dr = ((DataRowView)bds.Current).Row;
            // The row is read through the BindingSource's current item rather than the grid row
            // index, so it follows whatever row the binding considers current.
            if (dr == null) { CYVATRA_FrmMsgBox.Show("请选择记录!", "信息提示", ""); return; }

            // The DataRow is read directly, so these fields must be present in the service result
            // even though the grid keeps them out of its display columns.
            sw_function.Text = dr["CONFIG_FUNCTION_NAME"].ToString();
            sw_function.Value = dr["CONFIG_FUNCTION"].ToString();
            cm_ModulType.SelectedValue = dr["MODULE_ID"].ToString();
            cm_Enable.SelectedValue = dr["IS_ENABLE"].ToString();
            cm_dataType.SelectedValue = dr["CONFIG_TYPE"].ToString();
            cm_N_Years_age.SelectedValue = dr["CONFIG_TYPE_AGO"].ToString();

            // A non-empty hidden key is what later makes the save button call UpdateDBReadConfig
            // instead of InsertDBReadConfig.
            hid_key_id.Text = dr["CONFIG_ID"].ToString();
           
            // Switches the save button caption to edit mode; btn_Clear_Click switches it back.
            btn_Edit.Text = "修改(&E)";
            
        }
        #endregion

        #region 窗体加载
        /// <summary>
        /// Combos are bound first so their item lists exist before any grid row is copied into
        /// them.
        /// </summary>
        private void FrmReadConfigSet_Load(object sender, EventArgs e)
        {
            //加载combox的数据
            BindCombox();
            //第一次查询，查询所有数据
            BindGrid();
        }
        #endregion

        #region  加载combox的数据
        /// <summary>
        /// Each table has a "name" and a "code" column, and each Rows.Add puts the first string in
        /// "name" and the second in "code".
        /// </summary>
        private void BindCombox()
        {
            //绑定数据库类型
            DataTable Dt_source = new DataTable();
            Dt_source.Columns.AddRange(new DataColumn[]{
                    new DataColumn("name"),
                    new DataColumn("code")
                });
            Dt_source.Rows.Add(new string[] { "0", "正式库" });
            Dt_source.Rows.Add(new string[] { "1", "报表库" });
            Dt_source.Rows.Add(new string[] { "2", "历史库" });
            // The same table instance feeds both database-type combos, so edits to its rows affect
            // both.
            BindCombox(cm_dataType, Dt_source,true,"全部");
            BindCombox(cm_N_Years_age, Dt_source, true, "全部");

            //绑定模块
            DataTable Dt_Project = new DataTable();
            Dt_Project.Columns.AddRange(new DataColumn[]{
                    new DataColumn("name"),
                    new DataColumn("code")
                });
            Dt_Project.Rows.Add(new string[] { "PA", "PA" });
            Dt_Project.Rows.Add(new string[] { "VE", "VE" });
            Dt_Project.Rows.Add(new string[] { "SE", "SE" });
            Dt_Project.Rows.Add(new string[] { "MDM", "MDM" });
            Dt_Project.Rows.Add(new string[] { "AI", "AI" });
            Dt_Project.Rows.Add(new string[] { "UC", "UC" });
            Dt_Project.Rows.Add(new string[] { "COC", "COC" });
            // One module table is shared by the edit combo and the query combo, keeping their
            // choices identical.
            BindCombox(cm_ModulType, Dt_Project, true, "全部");
            BindCombox(cm_module_q, Dt_Project, true, "全部");

            //绑定是否可用
            DataTable Dt_Enbable = new DataTable();
            Dt_Enbable.Columns.AddRange(new DataColumn[]{
                    new DataColumn("name"),
                    new DataColumn("code")
                });
            Dt_Enbable.Rows.Add(new string[] { "0", "停用" });
            Dt_Enbable.Rows.Add(new string[] { "1", "启用" });
            // The enable table likewise feeds both the edit and the query enable combos.
            BindCombox(cm_Enable, Dt_Enbable, true, "全部");
            BindCombox(cm_IsEnable_Q, Dt_Enbable, true, "全部");
        }
        #endregion

        #region 表格绑定
        /// <summary>
        /// With the default null argument this only lays out the columns and binds an empty source;
        /// btn_Query_Click later rebinds with real data.
        /// </summary>
        private void BindGrid(DataTable dt = null)
        {
            // The first six columns pass true in the sixth argument and the remaining six, holding
            // ids and raw codes, pass false.
            fg_Result.NewColumnDefinition()
                .AddColumn("序号", "ROWNO", FlexGridTextAlignment.Center, 30, false, true, "")
                .AddColumn("功能点名称", "CONFIG_FUNCTION_NAME", FlexGridTextAlignment.Center, 70, false, true, "")
                .AddColumn("模块", "MODULE_NAME", FlexGridTextAlignment.LeftCenter, 70, false, true, "")
                .AddColumn("查三年内数据库类型", "CONFIG_TYPE_CN", FlexGridTextAlignment.LeftCenter, 130, false, true, "")
                .AddColumn("查三年前数据库类型", "CONFIG_TYPE_AGO_CN", FlexGridTextAlignment.LeftCenter, 130, false, true, "")
                .AddColumn("是否启用", "IS_ENABLE_CN", FlexGridTextAlignment.LeftCenter, 130, false, true, "")
                .AddColumn("功能点ID", "CONFIG_FUNCTION", FlexGridTextAlignment.LeftCenter, 130, false, false, "")
                .AddColumn("是否启用", "IS_ENABLE", FlexGridTextAlignment.LeftCenter, 130, false, false, "")
            .AddColumn("模块ID", "MODULE_ID", FlexGridTextAlignment.LeftCenter, 130, false, false, "")
                .AddColumn("连接类型", "CONFIG_TYPE", FlexGridTextAlignment.LeftCenter, 130, false, false, "")
                .AddColumn("连接类型", "CONFIG_TYPE_AGO", FlexGridTextAlignment.LeftCenter, 130, false, false, "")
             .AddColumn("ID", "CONFIG_ID", FlexGridTextAlignment.LeftCenter, 130, false, false, "");
            fg_Result.Bind(dt);
        }
        #endregion

        /// <summary>
        /// Sets CONFIG_FUNCTION in the shared dictionary to the selected function id, or an empty
        /// string when none is chosen, then passes the whole dictionary to the query service.
        /// </summary>
        private IDictionary<string, object> LoadCostDiversity()
        {// 包含要调服务的条件验证逻辑
            dicPageKey["CONFIG_FUNCTION"] = this.sw_function_q.Value == null ? "" : this.sw_function_q.Value.ToString();
            return this.IReadConfigSet.QueryDBReadConfig(dicPageKey);
        }

        #region 查询功能
        /// <summary>
        /// 查询功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Query_Click(object sender, EventArgs e)
        {

            try
            {
                // Filters on the function's display text, not its id, so the service sees whatever
                // text the select window shows.
                dicPageKey["CONFIG_FUNCTION_NAME"] = sw_function_q.Text;
                // A missing selection is sent as an empty string rather than omitted.
                dicPageKey["MODULE_ID"] = cm_module_q.SelectedValue == null ? "" : cm_module_q.SelectedValue.ToString();
                dicPageKey["IS_ENABLE"] = cm_IsEnable_Q.SelectedValue == null ? "" : cm_IsEnable_Q.SelectedValue.ToString();

                // The shared dicPageKey is sent whole, so keys left by earlier calls, such as
                // CONFIG_ID from a delete or CONFIG_FUNCTION from LoadCostDiversity, go along with
                // these three.
                IDictionary<string, object> dic = this.IReadConfigSet.QueryDBReadConfig(dicPageKey);

                // Expects the result table under StaticConstant.DT_RESULT; a missing key or a
                // non-table value throws and ends up in the catch below.
                DataTable dt = (DataTable)dic[StaticConstant.DT_RESULT]; //转换类型
                //绑定Grid
                fg_Result.Bind(dt);
            }
            catch (Exception ex)
            {
                // Any failure, service or cast, is shown as a message box; the grid keeps its
                // previous contents.
                CYVATRA_FrmMsgBox.Show(ex.Message, "信息提示", "");
            }
        }
        #endregion

        #region 删除功能
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                // Same selection rule as the row click: below 1 means nothing or only the header
                // is selected.
                if (fg_Result.RowSel < 1)
                {
                    CYVATRA_FrmMsgBox.Show("请选择一条删除的记录!", "信息提示", "");
                    return;
                }
                //从FlexGrid中获取选中行的数据
                BindingSource bds = fg_Result.DataSource as BindingSource;
                //用户选中行绑定的数据。BindingSource 的 Current 属性表示绑定到 BindingSource 对象中当前项的数据对象。
                //获取行来自于数据源的数据单元： 
                DataRow dr = ((DataRowView)bds.Current).Row;
                if (dr == null) { CYVATRA_FrmMsgBox.Show("请选择一条删除的记录!", "信息提示", ""); return; }


                // Nothing is sent to the service unless the user answers Yes.
                DialogResult dr1 = CYVATRA_FrmMsgBox.Show("是否删除该记录?", "提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Information, "");
                if (dr1 == DialogResult.Yes)
                {
                    // The id is written into the shared query dictionary and stays there after
                    // this call.
                    dicPageKey["CONFIG_ID"] = dr["CONFIG_ID"].ToString();
                    IDictionary<string, object> dic = this.IReadConfigSet.DeleteDBReadConfig(dicPageKey);
                    // The service reports success as FLAG equal to "1"; any other value shows its
                    // USER_MSG text.
                    if (dic["FLAG"].ToString() == "1")
                    {
                        CYVATRA_FrmMsgBox.Show("删除成功!", "信息提示", "");
                        // Re-runs the query with the current filter controls so the deleted row
                        // disappears from the grid.
                        btn_Query_Click(null,null);
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show(dic["USER_MSG"].ToString(), "信息提示", "");
                    }
                }

            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.Show(ex.Message, "信息提示", "");
            }
        }
        #endregion

        #region 重置功能
        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            // Only the query group box is reset; the edit panel and grid are left as they are.
            gpx_Query.Reset();
        }

        #endregion

        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Edit_Click(object sender, EventArgs e)
        {
            try
            {
                //数据验证
                ArrayList al = new ArrayList();
                // Every check runs, so all missing fields are reported together rather than
                // stopping at the first.
                if (cm_dataType.SelectedValue == null || string.IsNullOrWhiteSpace(cm_dataType.SelectedValue.ToString()))
                {
                    al.Add("数据库类型不能为空");
                }
                if (cm_Enable.SelectedValue == null || string.IsNullOrWhiteSpace(cm_Enable.SelectedValue.ToString()))
                {
                    al.Add("是否启用不能为空");
                }
                if (cm_ModulType.SelectedValue == null || string.IsNullOrWhiteSpace(cm_ModulType.SelectedValue.ToString()))
                {
                    al.Add("模块类型不能为空");
                }
               
                if (sw_function.Value == null || string.IsNullOrWhiteSpace(sw_function.Value.ToString()))
                {
                    al.Add("功能点不能为空");
                }
                
                if (al.Count > 0)
                {
                    // The collected messages go into the detail argument, one per line.
                    CYVATRA_FrmMsgBox.Show("验证失败,具体请查阅详细信息", "提示", string.Join(" \r\n", al.ToArray()));
                    return;
                }

                IDictionary<string, object> dic = null;
                // A local dictionary shadows the field, so saving neither reads nor changes the
                // shared query keys.
                IDictionary<string, string> dicPageKey = new Dictionary<string, string>();
                dicPageKey["CONFIG_FUNCTION"] = sw_function.Value.ToString();
                dicPageKey["CONFIG_FUNCTION_NAME"] = sw_function.Text;
                dicPageKey["MODULE_ID"] = cm_ModulType.SelectedValue.ToString();
                dicPageKey["IS_ENABLE"] = cm_Enable.SelectedValue.ToString();
                dicPageKey["CONFIG_TYPE"] = cm_dataType.SelectedValue.ToString();
                // This combo is not checked above; a null selection here throws, and the catch
                // shows the exception message instead of saving.
                dicPageKey["CONFIG_TYPE_AGO"] = cm_N_Years_age.SelectedValue.ToString();
                
                // Empty hidden key means a new record: a fresh GUID becomes CONFIG_ID and the
                // insert service is called.
                if (string.IsNullOrWhiteSpace(hid_key_id.Text.Trim()))
                {
                    dicPageKey["CONFIG_ID"] = StringHelper.GetGUID();
                    dic = IReadConfigSet.InsertDBReadConfig(dicPageKey);
                }
                else
                {
                    dicPageKey["CONFIG_ID"] = hid_key_id.Text;
                    dic = IReadConfigSet.UpdateDBReadConfig(dicPageKey);
                }

                // Same FLAG convention as delete: "1" is success, otherwise USER_MSG is shown and
                // the form is left as it is.
                if (dic["FLAG"].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功!", "信息提示", "");
                    //清空条件
                    gpx_Edit.Reset();
                    //触发查找功能
                    btn_Query_Click(null, null);
                    //重置操作
                    btn_Clear_Click(null, null);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(dic["USER_MSG"].ToString(), "信息提示", "");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.Show(ex.Message, "信息提示", "");
            }



        }
        #endregion

        #region 重置
        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Clear_Click(object sender, EventArgs e)
        {

            // Also restores the save caption set by fg_Result_Click, returning the panel to
            // new-record mode.
            gpx_Edit.Reset();
            btn_Edit.Text = "保存(&S)";
        }
        #endregion

        private void sw_function_Click(object sender, EventArgs e)
        {

            // A new selection dialog is created on every click.
            FrmMenuSelectWindow fmsw = new FrmMenuSelectWindow();

             // Only an OK result copies the choice; cancelling keeps the previous value and text.
             if (fmsw.ShowDialog() == DialogResult.OK)
            {
                // Value carries the function id used by validation and saving; Text carries the
                // name shown and stored as CONFIG_FUNCTION_NAME.
                sw_function.Value = fmsw.SelectedValue;
                sw_function.Text = fmsw.SelectedText;
            }   
        }

        private void sw_function_q_Click(object sender, EventArgs e)
        {
            FrmMenuSelectWindow fmsw = new FrmMenuSelectWindow();

            if (fmsw.ShowDialog() == DialogResult.OK)
            {
                // The query box keeps the id in Value, read by LoadCostDiversity, while
                // btn_Query_Click filters on Text.
                sw_function_q.Value = fmsw.SelectedValue;
                sw_function_q.Text = fmsw.SelectedText;
            }
        }
    }
}
