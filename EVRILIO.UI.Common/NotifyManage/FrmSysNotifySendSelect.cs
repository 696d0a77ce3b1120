/*
 * A dialog for choosing who receives a system notification for one linked business record, and by
 * what method. On load it sends the form GUID and Link_Id to INotifySendSelect.InitFormInfo, fills
 * the send-type combo from the returned "通知方式" table and, if a saved send record exists, fills the
 * fields from it. The employee picker overwrites employee, mobile and email. Save validates, posts
 * the fields through SaveData, and closes with DialogResult.OK only on success. Callers should set
 * Link_Id and Link_Code before showing the form, because Load reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Tools.UIHelper;
using EVRILIO.Tools;

using VELTALIX.Framework.Controls;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common.NotifyManage;
using UIHelper = EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// 系统通知发送对象选择
    /// </summary>
    public partial class FrmSysNotifySendSelect : CYVATRA_BaseForm
    {
        #region 字段

        /// <summary>
        /// Holds SEND_USER_ID from the loaded record and is passed back unchanged on save; it stays
        /// empty when no saved record exists.
        /// </summary>
        string str_account_id = "";

        #endregion

        #region 构造函数

        public FrmSysNotifySendSelect()
        {
            InitializeComponent();           
        }

        #endregion

        #region 属性

        /// <summary>
        /// Read by Load to look up the saved record, replaced by that record's SENDING_LINK_ID if
        /// one is found, and sent again on save.
        /// </summary>
        public string Link_Id
        {
            get; set;
        }

        /// <summary>
        /// Shown in txt_Link_Code only when no saved record exists; otherwise it is replaced by the
        /// record's ATTRIBUTE1.
        /// </summary>
        public string Link_Code
        {
            get; set;
        }

        #endregion

        #region 方法

        #endregion

        #region 事件函数

        private void FrmSysNotifySendSelect_Load(object sender, EventArgs e)
        {
            IDictionary<string, object> dicParam = UIHelper.DictionaryNew.CreateObjectDictionary(false);

            dicParam[StaticConstant.UNIQUE_FLAG] = this.form_GUID;
            dicParam["SENDING_LINK_ID"] = this.Link_Id;

            INotifySendSelect service = ContainerContext.Container.Resolve<INotifySendSelect>();
            var result = service.InitFormInfo(dicParam);

            //绑定通知方式下拉框
            var dtStatus = (System.Data.DataTable)result["通知方式"];
            this.comb_SEND_TYPE.ValueMember = "CODE";
            this.comb_SEND_TYPE.DisplayMember = "NAME";
            this.BindCombox(this.comb_SEND_TYPE, dtStatus, true, "");

            //获取信息
            var dt = (System.Data.DataTable)result["通知发送信息"];
            // Only the first row is used. ATTRIBUTE1, ATTRIBUTE2 and ATTRIBUTE3 hold the link
            // code, mobile and email respectively.
            if (dt.Rows.Count > 0)
            {
                //绑定信息
                this.sel_EMP_ID.Text = dt.Rows[0]["EMP_NAME"].ToString();
                this.sel_EMP_ID.Value = dt.Rows[0]["EMP_ID"].ToString();
                this.comb_SEND_TYPE.SelectedValue = dt.Rows[0]["SEND_TYPE"].ToString();
                str_account_id = dt.Rows[0]["SEND_USER_ID"].ToString();
                this.Link_Id = dt.Rows[0]["SENDING_LINK_ID"].ToString();
                this.Link_Code = dt.Rows[0]["ATTRIBUTE1"].ToString();
                this.txt_Link_Code.Text= dt.Rows[0]["ATTRIBUTE1"].ToString();
                this.txt_Moblie.Text = dt.Rows[0]["ATTRIBUTE2"].ToString();
                this.txt_Email.Text = dt.Rows[0]["ATTRIBUTE3"].ToString();
            }
            else
            {
                this.txt_Link_Code.Text = this.Link_Code;
            }
        }

        private void btn_Reset_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks the controls inside lyTable1; if the check fails, nothing is sent to the
                // service.
                if (!VerifyControls(true, this.lyTable1))
                {
                    return;
                }

                IDictionary<string, object> dicParam = UIHelper.DictionaryNew.CreateObjectDictionary(false);

                // Save uses the save button's Guid as the unique flag, while Load uses the form's
                // GUID.
                dicParam[StaticConstant.UNIQUE_FLAG] = this.btn_Save.Guid;
                dicParam["SEND_EMP_ID"] = this.sel_EMP_ID.Value.ToString().Trim();
                dicParam["SEND_TYPE"] = this.comb_SEND_TYPE.SelectedValue.ToString().Trim();
                dicParam["SENDING_LINK_ID"] = this.Link_Id;
                dicParam["SEND_USER_ID"] = str_account_id;
                dicParam["LINK_CODE"] = this.txt_Link_Code.Text.Trim();
                dicParam["MOBLIE"] = this.txt_Moblie.Text.Trim();
                dicParam["EMAIL"] = this.txt_Email.Text.Trim();


                INotifySendSelect service = ContainerContext.Container.Resolve<INotifySendSelect>();
                var result = service.SaveData(dicParam);

                //保存成功
                if (result[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功！", "信息提示", "");
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(result.ToStringDict(), "信息提示", "");
                }
            }
            catch (Exception ex)
            {
                // Errors from validation, service resolution or saving are shown in a message box
                // instead of escaping the click handler.
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        private void sel_EMP_ID_Click(object sender, EventArgs e)
        {
            // The picker is scoped to the current user's ORG_ID. Only the first selected row is
            // used, and it overwrites any mobile or email the user typed.
            EVRILIO.UI.Common.Dialog.FrmEmplyoeeSelect emp = new Dialog.FrmEmplyoeeSelect(UserBusiInfo.ORG_ID, null, null, false, false);
            if (emp.ShowDialog() == DialogResult.OK)
            {
                DataRow[] drs = emp.drSelectRows;
                if (drs.Length > 0)
                {
                    this.sel_EMP_ID.Value = drs[0]["emp_id"].ToString();
                    this.sel_EMP_ID.Text = drs[0]["emp_name"].ToString();
                    this.txt_Moblie.Text = drs[0]["mobile"].ToString();
                    this.txt_Email.Text = drs[0]["email"].ToString();
                }
            }
        }
        #endregion
    }
}
