/*
 * Checks a member card password in a modal dialog. The caller passes the card number and the
 * stored password value, and the card number box is then locked. On OK or Enter, the trimmed input
 * is passed to the member service's DES_Encrypt, and the result is compared with that stored
 * value. A match returns DialogResult.Yes and closes the form. A mismatch shows a message, clears
 * the box and keeps the dialog open. Cancel returns DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;
namespace EVRILIO.UI.Common
{
    public partial class FrmMemberLogin : CYVATRA_BaseForm
    {
        private IMemberHelperService iMs = null;

        /// <summary>
        /// ServiceContract 接口（服务契约）
        /// 会员操作接口
        /// </summary>
        private IMemberHelperService IMs
        {
            // The service is resolved from the container on first use and cached in iMs, so later
            // calls reuse it.
            get { return iMs ?? (iMs = ContainerContext.Container.Resolve<IMemberHelperService>()); }
        }

        /// <summary>
        /// 会员卡编号
        /// </summary>
        public string IC_CARD_NO { get { return _Member_Card_NO; } set { _Member_Card_NO = value; } }
        private string _Member_Card_NO;

        /// <summary>
        /// 会员密码
        /// </summary>
        public string Member_Password { get { return _Member_Card_PWD; } set { _Member_Card_PWD = value; } }
        private string _Member_Card_PWD;

        public FrmMemberLogin()
        {
            this.InitializeComponent();
        }

        public FrmMemberLogin(string ic_card_no,string pass_word )
        {
            this.InitializeComponent();
            // If the card number is null or empty, the constructor stops here, so IC_CARD_NO,
            // Member_Password and the text box stay unset.
            if (string.IsNullOrEmpty(ic_card_no))
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            this.IC_CARD_NO = ic_card_no;
            this.Member_Password = pass_word;
            this.txtMemberCardNo.Text = this.IC_CARD_NO;
            // The card number is fixed by the caller, so only the password can be typed.
            this.txtMemberCardNo.Enabled = false;

            this.txtMemberPWD.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            //判断会员卡密码是否一致
            //对输入的密码进行DES加密处理并与会员卡的密码进行比较
          

            IDictionary<string, string> md5 = new Dictionary<string, string>();
            md5.Add("PASS", txtMemberPWD.Text.Trim());
            string json_info = IMs.DES_Encrypt(md5);

            // This is a plain case-sensitive string comparison, so Member_Password must already
            // hold the value in exactly the form DES_Encrypt returns.
            if (json_info == Member_Password)
            {
                DialogResult = DialogResult.Yes;
                this.Close();
            }
            else
            {
                CYVATRA_FrmMsgBox.Show("密码不正确，请重试","系统提示", string.Empty);
                this.txtMemberPWD.Text = "";
                this.txtMemberPWD.Focus();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void txtMemberPWD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Passing null for sender and args works because btnOK_Click reads neither.
                this.btnOK_Click(null, null);
            }
        }


    }
}
