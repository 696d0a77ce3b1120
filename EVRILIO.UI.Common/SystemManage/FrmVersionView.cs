/*
 * Searches version release records and shows them in the grid. On load it fills the two dropdowns,
 * one from a fixed list and one from a lookup query, sets the date range to the last seven days,
 * and sets up the grid columns with no data. The query button turns each filled-in filter into a
 * key in a dictionary, passes it to IOperLog.GetVersionAnnouncement, and binds the resulting table
 * to the grid. Export writes whatever the grid currently holds to an .xlsx file, and reset only
 * clears the inputs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.BaseData;
using EVRILIO.Tools;
using System.Windows.Forms;

namespace EVRILIO.UI.Common.SystemManage
{
    /// <summary>
    /// 版本发布内容查询
    /// </summary>
    public partial class FrmVersionView : CYVATRA_BaseForm
    {
        public FrmVersionView()
        {
            InitializeComponent();
        }

        #region 窗体加载
        private void FrmVersionView_Load(object sender, EventArgs e)
        {
            //使用组织下拉框
            ILookupValue lookupValue = ContainerContext.Container.Resolve<ILookupValue>();
            // Although named for organizations, this table feeds the module dropdown below, so its
            // rows need Name and Code columns.
            DataTable dtOrg = lookupValue.QuerySingleValueList("DB0001");
            DataTable dtLength = new DataTable();
            dtLength.Columns.Add("Name");
            dtLength.Columns.Add("Value");
            // A user whose ORG_TYPE is "2" never sees the "1" entry and can pick only "2" or "3".
            if (UserBusiInfo.ORG_TYPE != "2")
            {
                dtLength.Rows.Add("主机厂端", "1");
            }
            dtLength.Rows.Add("专营店端", "2");
            dtLength.Rows.Add("共用", "3");
            this.lyCombox21.DisplayMember = "Name";
            this.lyCombox21.ValueMember = "Value";
            // Query ignores this dropdown while SelectedIndex is 0 or less, so the first entry
            // acts as "no selection".
            this.BindCombox(lyCombox21, dtLength, true, "请选择");

            //所属模块下拉框
            this.lyCombox22.DisplayMember = "Name";
            this.lyCombox22.ValueMember = "Code";
            this.BindCombox(lyCombox22, dtOrg, true, "请选择");

            // Opening the form on the 10th gives a default range of the 3rd to the 10th.
            lyDateEdit21.Value = DateTime.Now.AddDays(-7);
            lyDateEdit22.Value = DateTime.Now;
            // Each comma-separated entry begins with a header caption and a result column name, so
            // the query result must have columns such as version_no and pub_date.
            this.lyFlexGrid1.Tag = "ID:unique_id:false:left:50:false,版本号:version_no:false:left:150:true,版本发布时间:pub_date:false:left:100:true,使用组织:belong_module:false:left:80:true,所属模块:module_name:false:left:80:true,菜单名:menu:false:left:200:true,修改前:content_before:false:left:220:true,修改后:content_after:false:left:260:true,备注:remark:false:left:100:true";

            // Binding null leaves the grid empty until the first query.
            this.lyFlexGrid1.Bind(null);
        } 
        #endregion

        #region 按钮点击事件
        /// <summary>
        /// 重置
        /// </summary>
        private void lyButton4_Click(object sender, EventArgs e)
        {
            // Reset does not run the query again, so the grid keeps its last results.
            this.lyTextBox21.Text = string.Empty;
            this.lyTextBox22.Text = string.Empty;
            this.lyDateEdit21.Reset();
            this.lyDateEdit22.Reset();
            this.lyCombox21.Reset();
            this.lyCombox22.Reset();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            Query();
        }

        private void Query()
        {
            IDictionary<string, string> para = new Dictionary<string, string>();
            // Only filled-in inputs become keys, and a missing key means that field is not
            // filtered.
            if (lyTextBox21.Text != string.Empty)
                para["VERSION_NO"] = this.lyTextBox21.Text;
            if (lyTextBox22.Text != string.Empty)
                para["MENU"] = this.lyTextBox22.Text;
            if (lyCombox21.SelectedIndex > 0)
                para["MODULE"] = lyCombox21.Text;
            if (lyCombox22.SelectedIndex > 0)
                para["MODULE_NAME"] = lyCombox22.Text;
            if (lyDateEdit21.Text != string.Empty)
                para["BEGIN_DATE"] = this.lyDateEdit21.Text.Trim();
            if (lyDateEdit22.Text != string.Empty)
                para["END_DATE"] = ((DateTime)this.lyDateEdit22.Value).AddDays(1).ToShortDateString();
            IOperLog handler = ContainerContext.Container.Resolve<IOperLog>();
            DataTable dtResult = handler.GetVersionAnnouncement(para);
            this.lyFlexGrid1.Bind(dtResult);
        }
       
        
        /// <summary>
        /// 导出
        /// </summary>
        private void lyButton3_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Filter = "Execl files(*.xlsx)|*.xlsx";
                saveDialog.FilterIndex = 0;
                saveDialog.RestoreDirectory = true;
                saveDialog.Title = "保存文件";
                saveDialog.FileName = "版本发布内容.xlsx";
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    VELTALIX.Builder.ExcelUtilityFor2007.ExcelFor2007 ex = new VELTALIX.Builder.ExcelUtilityFor2007.ExcelFor2007();
                    // Copy gives the exporter its own table, separate from the one behind the
                    // grid.
                    DataTable dt = lyFlexGrid1.FetchData().Copy();
                    // These keys rename columns to Chinese headers in the sheet. unique_id has no
                    // entry.
                    IDictionary<string, string> colName = new Dictionary<string, string>();
                    colName["VERSION_NO"] = "版本号";
                    colName["PUB_DATE"] = "版本发布时间";
                    colName["BELONG_MODULE"] = "使用组织";
                    colName["MODULE_NAME"] = "所属模块";
                    colName["MENU"] = "菜单名";
                    colName["CONTENT_BEFORE"] = "修改前";
                    colName["CONTENT_AFTER"] = "修改后";
                    colName["REMARK"] = "备注";

                    ex.ExportExcelByPath(dt, saveDialog.FileName, "版本发布清单", "", colName);
                    CYVATRA_FrmMsgBox.Show("导出成功", "信息提示", "");

                }
            }
            catch (Exception)
            {
                // Any exception, from the dialog or from writing the file, ends up here, and its
                // details are dropped.
                CYVATRA_FrmMsgBox.Show("导出失败", "信息提示", "");
            }
        } 
        #endregion
    }
}
