/*
 * Lets a user search, delete, import and export version announcement records shown in a grid. The
 * Load handler fills both filter combo boxes. It also fills list1 and list2, the lists that import
 * later checks rows against, and sets up the grid columns. Query collects only the filled-in
 * filters, fetches rows from the IOperLog service resolved from the container, adds an unchecked
 * IS_SELECT column and binds the result. Delete and a successful import both call Query again to
 * refresh the grid. Import reads an xlsx file and validates every row before renaming headers,
 * checking duplicates and saving. Export writes the grid's current rows to xlsx, and the template
 * handlers copy a file from the Template folder under the application base directory.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.Interface.Common.BaseData;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static EVRILIO.UI.Common.CYVATRA_FrmMsgBox;

namespace EVRILIO.UI.Common.SystemManage
{
    public partial class FrmVersionAnnouce : CYVATRA_BaseForm
    {
        public FrmVersionAnnouce()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Organisation names accepted on import, matching the display names of the fixed Module
        /// table built in Load; import compares each row's 使用组织 cell against it, so Load must run
        /// first.
        /// </summary>
        List<string> list1 = new List<string>();
        /// <summary>
        /// Module display names taken from the DB0001 lookup in Load; import compares each row's
        /// 所属模块 cell against it.
        /// </summary>
        List<string> list2 = new List<string>();
        private void FrmVersionAnnouce_Load(object sender, EventArgs e)
        {
            // The lookup result is read through its Name and Code columns below, for the combo
            // binding and for list2.
            var LookupValue = ContainerContext.Container.Resolve<ILookupValue>();
            var Module_Name = LookupValue.QuerySingleValueList("DB0001");
            // Fixed organisation table whose Value column holds "1" to "3"; Query sends the
            // combo's display text, not this value.
            var Module = new DataTable();
            Module.Columns.Add("Name");
            Module.Columns.Add("Value");
            Module.Rows.Add("主机厂端", "1");
            Module.Rows.Add("专营店端", "2");
            Module.Rows.Add("共用", "3");

            list1.Add("共用");
            list1.Add("主机厂端");
            list1.Add("专营店端");

            lyCombox21.DisplayMember = "Name";
            lyCombox21.ValueMember = "Value";
            // Query ignores SelectedIndex 0, so the first item of each combo counts as the unset
            // choice.
            BindCombox(lyCombox21, Module, true, "请选择");

            lyCombox22.DisplayMember = "Name";
            lyCombox22.ValueMember = "Code";
            BindCombox(lyCombox22, Module_Name, true, "请选择");
            for (int i = 0; i < Module_Name.Rows.Count; i++)
                list2.Add(Module_Name.Rows[i]["Name"].ToString());
            //表体初始化时创建一些必备的参数
            lyFlexGrid1.Tag = "选择:IS_SELECT:true:left:50:true,ID:unique_id:false:left:50:false,版本号:version_no:false:left:150:true,版本发布时间:pub_date:false:left:100:true,使用组织:belong_module:false:left:80:true,所属模块:module_name:false:left:80:true,菜单名:menu:false:left:200:true,修改前:content_before:false:left:220:true,修改后:content_after:false:left:260:true,备注:remark:false:left:100:true";
            // The second part of each Tag entry names the data column; delete later reads the
            // IS_SELECT and unique_id cells by these names.
            this.lyFlexGrid1.AddCheckBoxCol("IS_SELECT", true);
            // Binding null shows the configured but empty grid until the first query.
            lyFlexGrid1.Bind(null);

        }
        /// <summary>
        /// 重置
        /// </summary>
        private void lyButton4_Click(object sender, EventArgs e)
        {
            // Clears all six filters, so the next Query sends an empty criteria dictionary and
            // applies no filter.
            lyTextBox21.Text = string.Empty;
            lyTextBox22.Text = string.Empty;
            lyDateEdit21.Reset();
            lyDateEdit22.Reset();
            lyCombox21.Reset();
            lyCombox22.Reset();
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        private void Query()
        {
            // Only filled-in filters become keys, so the service sees just the criteria the user
            // set; combos contribute their Text, not their value.
            IDictionary<string, string> searchData = new Dictionary<string, string>();
            if (lyTextBox21.Text != string.Empty)
                searchData["VERSION_NO"] = lyTextBox21.Text;
            if (lyTextBox22.Text != string.Empty)
                searchData["MENU"] = lyTextBox22.Text;
            if (lyCombox21.SelectedIndex > 0)
                searchData["MODULE"] = this.lyCombox21.Text;
            if (lyCombox22.SelectedIndex > 0)
                searchData["MODULE_NAME"] = this.lyCombox22.Text;
            if (lyDateEdit21.Text != string.Empty)
                searchData["BEGIN_DATE"] = this.lyDateEdit21.Text.Trim();
            if (lyDateEdit22.Text != string.Empty)
                searchData["END_DATE"] = ((DateTime)this.lyDateEdit22.Value).AddDays(1).ToShortDateString();
            IOperLog gp = ContainerContext.Container.Resolve<IOperLog>();
            var main = gp.GetVersionAnnouncement(searchData);
            // Columns.Add with only a name makes a string column, so each false is stored as
            // "False"; this starts every checkbox unchecked.
            main.Columns.Add("IS_SELECT");
            foreach (DataRow dr in main.Rows)
            {
                dr["IS_SELECT"] = false;
            }
            lyFlexGrid1.Bind(main);
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            // sel_cnt counts checked rows, and dt carries only their IDs to the service.
            int sel_cnt = 0;
            DataTable dt = new DataTable();
            dt.Columns.Add("ID");
            //根据选中的行去获取需要删除的记录
            foreach (C1.Win.C1FlexGrid.Row item in lyFlexGrid1.Rows)
            {
                // A row counts as checked when its cell text is "1" or "True", covering both forms
                // the check value can take.
                if (item["IS_SELECT"].ToString().Equals("1") || item["IS_SELECT"].ToString().Equals(bool.TrueString))
                {
                    sel_cnt++;
                    dt.Rows.Add(new object[]{
                        item["unique_id"].ToString(),
                    });
                }
            }

            if (sel_cnt <= 0)
            {
                CYVATRA_FrmMsgBox.Show("没有选中任何行");
                return;
            }
            // Any result other than OK, including closing the box, aborts without deleting.
            switch (CYVATRA_FrmMsgBox.Show("确认要删除选中行吗", "信息提示", MyButtons.OKCancel, MyIcon.Question))
            {
                case DialogResult.OK:
                    break;

                default:
                    return;
            }
            IOperLog gpos = ContainerContext.Container.Resolve<IOperLog>();
            // ret is the deleted-row count from the service; zero or less shows failure and leaves
            // the grid unchanged.
            int ret = gpos.DeleteVerAnnouncement(dt);
            if (ret > 0)
            {
                CYVATRA_FrmMsgBox.Show(string.Format("共删除{0}条记录", ret));
                Query();
            }
            else
            {
                CYVATRA_FrmMsgBox.Show(string.Format("删除失败"));
            }

        }

        private void lyButton1_Click(object sender, EventArgs e)
        {
            Query();
        }


        private void lyButton6_Click(object sender, EventArgs e)
        {
            // The template is looked up next to the application; if it is absent the user gets a
            // message and no save dialog opens.
            string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "版本发布内容模板.xlsx");
            if (File.Exists(templatePath))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Execl files(*.xlsx)|*.xlsx";
                sfd.FilterIndex = 0;
                sfd.RestoreDirectory = true;
                sfd.Title = "保存文件";
                sfd.FileName = "版本发布内容模板.xlsx";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    //导出文件
                    var fileName = sfd.FileName;
                    // The save dialog has already confirmed overwriting, so the copy overwrites
                    // the target; the link-label download deletes it first instead.
                    File.Copy(templatePath, fileName, true);
                    CYVATRA_FrmMsgBox.Show("模板下载成功");
                }
            }
            else
            {
                CYVATRA_FrmMsgBox.Show("未找到对应的模板文件");
            }
        }

        private void lyButton5_Click(object sender, EventArgs e)
        {
            try
            {
                ExcelHandle ex = new ExcelHandle();
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "Execl files(*.xlsx)|*.xlsx";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "选择文件";
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    var data = ex.ImportExcelByPath(fileDialog.FileName);
                    StringBuilder message1 = new StringBuilder();
                    StringBuilder message2 = new StringBuilder();
                    // Every row is checked before any message, so all bad rows are listed, each
                    // followed by a comma. Numbers are i + 2, so i = 0 is reported as 2, matching
                    // a sheet whose row 1 is the header.
                    for (int i = 0; i < data.Rows.Count; i++)
                    {
                        if (!list1.Contains(data.Rows[i]["使用组织"].ToString()))
                            message1.Append((i + 2).ToString() + ",");
                        if (!list2.Contains(data.Rows[i]["所属模块"].ToString()))
                            message2.Append((i + 2).ToString() + ",");
                    }
                    // Organisation errors are reported first; module errors show only once the
                    // organisation column is clean.
                    if (message1.ToString() != string.Empty)
                    {
                        CYVATRA_FrmMsgBox.Show("使用组织存在不匹配的行，行号为：" + message1.ToString());
                        return;
                    }
                    if (message2.ToString() != string.Empty)
                    {
                        CYVATRA_FrmMsgBox.Show("所属模块存在不匹配的行，行号为：" + message2.ToString());
                        return;
                    }
                    //重命名列
                    data.Columns["版本号"].ColumnName = "VERSION_NO";
                    data.Columns["所属模块"].ColumnName = "MODULE_NAME";
                    data.Columns["使用组织"].ColumnName = "MODULE";
                    data.Columns["菜单名"].ColumnName = "MENU";
                    data.Columns["修改前"].ColumnName = "CONTENT_BEFORE";
                    data.Columns["修改后"].ColumnName = "CONTENT_AFTER";
                    data.Columns["备注"].ColumnName = "REMARK";
                    var OperLog = ContainerContext.Container.Resolve<IOperLog>();
                    // The first column of the returned table is parsed as a zero-based row index
                    // and offset by 2 like the checks above; any duplicate stops the import before
                    // saving.
                    var result = OperLog.GetRepeatItems(data);
                    StringBuilder message = new StringBuilder();
                    for (int i = 0; i < result.Rows.Count; i++)
                        message.Append((int.Parse(result.Rows[i][0].ToString()) + 2).ToString() + ",");
                    if (message.ToString() != string.Empty)
                    {
                        CYVATRA_FrmMsgBox.Show("导入数据存在重复的行,请修复数据后重新导入，重复行号为：" + message.ToString());
                        return;
                    }
                    // On success the grid is refreshed with the current filters, and no success
                    // message is shown.
                    int ret = OperLog.SaveVersionAnnouncPatch(data);
                    if (ret > 0)
                    {
                        Query();
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show("导入失败");
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the dialog, the reading, the checks or the save ends here
                // with one generic message; its details are dropped.
                CYVATRA_FrmMsgBox.Show("模板导入失败");
            }
        }

        private void lyButton3_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Execl files(*.xlsx)|*.xlsx";
                sfd.FilterIndex = 0;
                sfd.RestoreDirectory = true;
                sfd.Title = "保存文件";
                sfd.FileName = "版本发布内容.xlsx";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The export uses a copy of the grid's data from FetchData, so the file
                    // reflects the last Query and any checkbox state, not a fresh read from the
                    // database.
                    ExcelFor2007 ex = new ExcelFor2007();
                    //获取当前表格中的内容并导出Excel
                    var src = this.lyFlexGrid1.FetchData().Copy();
                    // Maps the upper-case data column names to the Chinese captions written into
                    // the sheet; note the grid uses BELONG_MODULE where import uses MODULE.
                    IDictionary<string, string> header = new Dictionary<string, string>();
                    header.Add("VERSION_NO", "版本号");
                    header.Add("PUB_DATE", "版本发布时间");
                    header.Add("BELONG_MODULE", "使用组织");
                    header.Add("MODULE_NAME", "所属模块");
                    header.Add("MENU", "菜单名");
                    header.Add("CONTENT_BEFORE", "修改前");
                    header.Add("CONTENT_AFTER", "修改后");
                    header.Add("REMARK", "备注");
                    ex.ExportExcelByPath(src, sfd.FileName, "版本发布清单", "", header);
                    CYVATRA_FrmMsgBox.Show("导出成功");
                }
            }
            catch (Exception)
            {
                CYVATRA_FrmMsgBox.Show("导出失败");
            }
        }

        private void lyLinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "版本发布内容模板.xlsx");
            if (File.Exists(templatePath))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Execl files(*.xlsx)|*.xlsx";
                sfd.FilterIndex = 0;
                sfd.RestoreDirectory = true;
                sfd.Title = "保存文件";
                sfd.FileName = "版本发布内容模板.xlsx";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    //导出文件
                    var fileName = sfd.FileName;
                    // File.Delete does nothing when the file is absent. Removing an existing
                    // target first lets the plain File.Copy, which refuses to overwrite, succeed.
                    File.Delete(fileName);
                    File.Copy(templatePath, fileName);
                    CYVATRA_FrmMsgBox.Show("模板下载成功");
                }
            }
            else
            {
                CYVATRA_FrmMsgBox.Show("未找到对应的模板文件");
            }
        }
    }
}
