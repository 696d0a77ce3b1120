/*
 * Builds a 50x20 control with two picture-box buttons: the left one opens a modal HisDataSave
 * dialog and the right one a modal HisDataSelect dialog, each given this instance's form name and
 * recorded control. The host must set Ctl_record and Form_Name before a click; otherwise a message
 * box is shown and no dialog opens.
 */
using System;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using VELTALIX.TEC.Framework.Common;

namespace EVRILIO.UI.Common.Controls
{
    /// <summary>
    /// 数据记录控件类
    /// </summary>
    public partial class DataHisRecordControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// 窗体记录
        /// </summary>
        private Control ctl_record = null;

        /// <summary>
        /// 窗体名称
        /// </summary>
        private string form_name = "";

        public DataHisRecordControl()
        {
            // Sets up the two-column layout and wires each picture box's Click event to the
            // handlers below.
            InitializeComponent();
        }

        /// <summary>
        /// 记录窗体
        /// </summary>
        public Control Ctl_record
        {
            // Assignment is not checked; a null control is only caught when a button is clicked.
            set { ctl_record = value; }
            get { return ctl_record; }
        }

        /// <summary>
        /// 获取窗体名称
        /// </summary>
        public string Form_Name
        {
            set { form_name = value; }
            get { return form_name; }
        }


        /// <summary>
        /// 数据记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            // The control check runs before the name check, so when both are unset only the first
            // message appears.
            if (ctl_record == null)
            {
                CYVATRA_FrmMsgBox.Show("没有需要记录的信息,请联系管理员!", "信息提示", "");
                return;
            }

            if (form_name == "")
            {
                CYVATRA_FrmMsgBox.Show("无法获取该界面信息,请联系管理员!", "信息提示", "");
                return;
            }

            DataHisRecord.HisDataSave record_his = new DataHisRecord.HisDataSave(form_name, ctl_record);
            record_his.ShowDialog();

        }

        /// <summary>
        /// 数据获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Show_Click(object sender, EventArgs e)
        {
            // Uses the same two guards as the save handler, so both buttons refuse under the same
            // conditions.
            if (ctl_record == null)
            {
                CYVATRA_FrmMsgBox.Show("没有需要记录的信息,请联系管理员!", "信息提示", "");
                return;
            }

            if (form_name == "")
            {
                CYVATRA_FrmMsgBox.Show("无法获取该界面信息,请联系管理员!", "信息提示", "");
                return;
            }

            DataHisRecord.HisDataSelect record_his = new DataHisRecord.HisDataSelect(form_name, ctl_record);
            record_his.ShowDialog();
        }

    }
}
