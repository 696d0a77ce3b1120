/*
 * Certificate usage query window. On load it fills the user-type and validity drop-downs and sets
 * the grid's column layout with no rows. The query handler turns the filter controls into a
 * key/value dictionary, resolves INotifyManage from the container and binds the table it returns.
 * Reset clears the same controls, and export writes whatever the grid holds to an .xlsx file. The
 * user-type choice gates the organization picker: 主机厂 disables it in the change handler, and its
 * click handler returns before opening the dealer dialog.
 */
using C1.Win.C1FlexGrid;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using EVRILIO.UI.Common.Dialog;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.TEC.SysBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1List;

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmCertificateQuey : CYVATRA_BaseForm
    {
        /// <summary>
        /// Created in InitializeComment's first step and passed to the combo boxes and the select
        /// window; the designer's Dispose override disposes it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region

        public FrmCertificateQuey()
        {
            InitializeComponent();
        }

        #endregion

        private void FrmCertificateQuey_Load(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            dt.Rows.Add("主机厂", "1");
            dt.Rows.Add("专营店", "2");
            this.lyCombox21.DisplayMember = "Name";
            this.lyCombox21.ValueMember = "Value";
            // The Value column here is what reset targets when it sets SelectedValue to "1", which
            // is the 主机厂 row.
            this.BindCombox(this.lyCombox21, dt, false, "全部");

            DataTable dt1 = new DataTable();
            dt1.Columns.Add("Name");
            dt1.Columns.Add("Value");
            dt1.Rows.Add("是", "1");
            dt1.Rows.Add("否", "2");
            this.lyCombox22.DisplayMember = "Name";
            this.lyCombox22.ValueMember = "Value";
            this.BindCombox(this.lyCombox22, dt1, true, "全部");


            // Six comma-separated column entries of colon-separated parts, each starting with its
            // caption; binding null leaves the grid empty until the first query.
            this.lyFlexGrid1.Tag = "员工姓名:emp_name:false:left:120:true," +
                                   "用户名:userName:false:left:120:true," +
                                   "所属组织:DLR_NAME:false:left:260:true," +
                                   "是否有效:VALIFLAG:false:center:80:true," +
                                   "有效期开始日期:beginTime:false:left:100:true," +
                                   "有效期截止日期:endtime:false:left:100:true";
            this.lyFlexGrid1.Bind(null);
        }
        /// <summary>
        /// 业务组织回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lySelectWindow1_Click(object sender, EventArgs e)
        {
            // The test compares display text, so the dialog opens for 全部, for 专营店 and when nothing
            // is selected.
            if (this.lyCombox21.SelectedText == "主机厂")
            {
                return;
            }
            string selDealerIDs = string.Empty;
            if (lySelectWindow1.Value != null)
                selDealerIDs = lySelectWindow1.Value.ToString();
            // The current Value is passed in as the third argument. resText and resValue are
            // copied back after the dialog closes, whatever way it was closed.
            CYVATRA_DealerQueryByArea frmDealerMulti = new CYVATRA_DealerQueryByArea("", "1", selDealerIDs, "1", false);
            frmDealerMulti.ShowDialog();

            this.lySelectWindow1.Text = frmDealerMulti.resText;
            this.lySelectWindow1.Value = frmDealerMulti.resValue;
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            // The designer attaches this handler to the button captioned 重置, despite the method's
            // name.
            lySelectWindow1.Text = string.Empty;
            lySelectWindow1.Value = null;
            this.lyTextBox21.Text = string.Empty;
            // Selects the 主机厂 row by its Value "1"; the date and validity controls go back through
            // their own Reset.
            this.lyCombox21.SelectedValue = "1";
            this.lyCombox22.Reset();
            this.dateBegin.Reset();
            this.dateEnd.Reset();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            // The designer attaches this handler to the button captioned 查询. ORG_TYPE is always
            // set; every other key is added only when its control has input.
            IDictionary<string, string> dicQuery = new Dictionary<string, string>();

            // Any text other than 主机厂, including 全部, sends ORG_TYPE "2".
            if (this.lyCombox21.SelectedText == "主机厂")
            {
                dicQuery["ORG_TYPE"] = "1";
            }
            else
            {
                dicQuery["ORG_TYPE"] = "2";
            }
            // With 全部 or nothing selected, no VALIDATE key is added.
            if (this.lyCombox22.SelectedText == "是")
            {
                dicQuery["VALIDATE"] = "1";
            }
            else if (this.lyCombox22.SelectedText == "否")
            {
                dicQuery["VALIDATE"] = "2";
            }
            if (this.lySelectWindow1.Value != null)
            {
                dicQuery["ORG_ID"] = this.lySelectWindow1.Value.ToString();

                // The selection is measured by its string length. Above 1800 characters the
                // message is shown and the method returns before any service call.
                if (this.lySelectWindow1.Value.ToString().Length > 1800)
                {
                    CYVATRA_FrmMsgBox.Show("选择专营过多,最多选择400多家,请重新选择专营店！", "信息提示", "");
                    return;
                }
            }
            // The emptiness test runs before Trim, so a name of only spaces is sent as an empty
            // USER_NAME.
            if (this.lyTextBox21.Text != string.Empty)
            {
                dicQuery["USER_NAME"] = this.lyTextBox21.Text.Trim();
            }
            // Dates are sent as the controls' display text, trimmed, not as parsed values.
            if (this.dateBegin.Text != string.Empty)
            {
                dicQuery["BEGIN_DATE"] = this.dateBegin.Text.Trim();
            }
            if (this.dateEnd.Text != string.Empty)
            {
                dicQuery["END_DATE"] = this.dateEnd.Text.Trim();
            }
            INotifyManage query = ContainerContext.Container.Resolve<INotifyManage>();
            DataTable dt = query.GetCertifyMsg(dicQuery);
            // A null table and an empty one both leave the grid with no rows.
            if (dt != null && dt.Rows.Count > 0)
            {
                this.lyFlexGrid1.Bind(dt);
            }
            else
            {
                this.lyFlexGrid1.Bind(null);
            }
        }

        private void lyCombox21_SelectedValueChanged(object sender, EventArgs e)
        {
            // Enabled and ReadOnly are switched together; the click handler repeats the 主机厂 check
            // on its own.
            if (this.lyCombox21.SelectedText == "主机厂")
            {
                this.lySelectWindow1.Enabled = false;
                this.lySelectWindow1.ReadOnly = true;
            }
            else
            {
                this.lySelectWindow1.Enabled = true;
                this.lySelectWindow1.ReadOnly = false;
            }

        }

        private void lyButton3_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Execl files(*.xlsx)|*.xlsx";
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.Title = "保存文件";
                saveFileDialog.FileName = "证书安装清单.xlsx";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    EVRILIO.UI.Common.ExcelFor2007 excelFR = new ExcelFor2007();
                    // FetchData takes what the grid currently holds, so the file reflects the last
                    // query, or has no rows before one.
                    excelFR.ExportExcelByPath(this.lyFlexGrid1.FetchData(), saveFileDialog.FileName, "证书安装清单", "", this.lyFlexGrid1);
                    CYVATRA_FrmMsgBox.Show("导出成功", "信息提示", "");
                }

            }
            catch (Exception)
            {
                // Any exception from the dialog or the export ends here with only this message;
                // the exception itself is discarded.
                CYVATRA_FrmMsgBox.Show("导出失败", "信息提示", "");
            }
        }
    }
}
