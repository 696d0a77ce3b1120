/*
 * A borderless dialog that stores the current values of a target control under a user-chosen name
 * for a given form. When Save is clicked, the handler trims the entered name and rejects a blank
 * one. It then asks before overwriting an existing record. Finally HisDataManage collects values
 * from ctl_record into a dictionary and saves them under form_name and that name, after which the
 * dialog returns OK and closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRILIO.UI.Common.DataHisRecord
{
    public partial class HisDataSave : Form
    {
        private Control ctl_record;
        private string form_name;

        /// <summary>
        /// Leaves form_name and ctl_record unset; Ctl_record can be assigned afterwards, but
        /// Form_Name is private.
        /// </summary>
        public HisDataSave()
        {
            InitializeComponent();
        }

        public HisDataSave(string _name, Control _ctl)
        {
            InitializeComponent();
            form_name = _name;
            ctl_record = _ctl;
        }

        /// <summary>
        /// 控件集合
        /// </summary>
        public Control Ctl_record
        {
            get { return ctl_record; }
            set { ctl_record = value; }
        }

        /// <summary>
        /// 窗体名称
        /// </summary>
        string Form_Name
        {
            get
            {
                return form_name;
            }
            set
            {
                form_name = value;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            // Whitespace-only names count as empty, and only the trimmed text is checked and
            // saved, so " a " and "a" name the same record.
            if (this.Txt_Name.Text.Trim() == "")
            {
                CYVATRA_FrmMsgBox.Show("请输入名称!", "信息提示", "");
                return;
            }
            try
            {
                IDictionary<string, string> recordCondition = new Dictionary<string, string>();
                // 判断名称是否已经存在
                if (HisDataManage.IsExistRecords(form_name, this.Txt_Name.Text.Trim()))
                {
                    // No returns without saving; Yes falls through, so the save replaces the
                    // existing record.
                    if (CYVATRA_FrmMsgBox.Show("记录名称已存在,是否覆盖记录？", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "")
                        == DialogResult.No)
                    {
                        return;
                    }
                }
                // 获取页面条件
                HisDataManage.GetControlsRecords(recordCondition, ctl_record);
                // 保存
                HisDataManage.SaveControlsHis(recordCondition, form_name, this.Txt_Name.Text.Trim());
                CYVATRA_FrmMsgBox.Show("暂存记录成功!", "信息提示", "");
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // A failure in the lookup, collection or save shows the exception text and keeps
                // the dialog open for another try.
                CYVATRA_FrmMsgBox.Show(ex.ToString(), "信息提示", "");
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void btn_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
