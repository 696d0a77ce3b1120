/*
 * Collects a version release note (version number, menu name, module, and before and after
 * content), checks the four text boxes, and saves the values through an IOperLog resolved from the
 * container. On load the module combo is filled from a two-row table. A successful save closes the
 * form with DialogResult.OK so the caller can tell a save happened; a failed save leaves it open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common.BaseData;
using System.Collections;

namespace EVRILIO.UI.Common.SystemManage
{
    public partial class FrmVersionAdd : CYVATRA_BaseForm
    {
        public FrmVersionAdd()
        {
          InitializeComponent();
        }

        private void lyButton1_Click(object sender, EventArgs e)
        {
            // Checks run in field order and return at the first empty box, so each click shows at
            // most one message; text made only of spaces passes.
            if (this.lyTextBox21.Text == string.Empty)
            {
                CYVATRA_FrmMsgBox.Show("请填写版本号", "信息提示", "");
                return;
            }
            if (this.lyTextBox22.Text == string.Empty)
            {
                CYVATRA_FrmMsgBox.Show("请填写菜单名称", "信息提示", "");
                return;
            }
            if (this.lyTextBox24.Text == string.Empty)
            {
                CYVATRA_FrmMsgBox.Show("请填写修改前内容", "信息提示", "");
                return;
            }
            if (this.lyTextBox25.Text == string.Empty)
            {
                CYVATRA_FrmMsgBox.Show("请填写修改后内容", "信息提示", "");
                return;
            }
            IDictionary<string, string> param = new Dictionary<string, string>();
            param["VERSION_NO"] = this.lyTextBox21.Text;
            param["MENU"] = this.lyTextBox22.Text;
            // The module is not checked, and its displayed Text is stored rather than the bound
            // Value.
            param["MODULE"] = this.lyCombox21.Text;
            param["CONTENT_BEFORE"] = this.lyTextBox24.Text;
            param["CONTENT_AFTER"] = this.lyTextBox25.Text;
            IOperLog ope = ContainerContext.Container.Resolve<IOperLog>();
            int result = ope.SaveVersionAnnouncement(param);
            // Only a positive return counts as success; zero or negative keeps the entered data
            // for another try.
            if (result > 0)
            {
                CYVATRA_FrmMsgBox.Show("保存成功", "信息提示", "");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            { 
              CYVATRA_FrmMsgBox.Show("保存失败", "信息提示", "");
            }
        }

        private void FrmVersionAdd_Load(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            dt.Rows.Add(new object[] { "主机厂端", "1" });
            dt.Rows.Add(new object[] { "专营店端", "2" });
            // The members are set before binding so each row shows its Name column and carries
            // Value as its key.
            this.lyCombox21.DisplayMember = "Name";
            this.lyCombox21.ValueMember = "Value";
            this.BindCombox(this.lyCombox21, dt, false, "全部");
        }

        private void lyButton2_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
