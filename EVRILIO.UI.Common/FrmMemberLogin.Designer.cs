namespace EVRILIO.UI.Common
{
    partial class FrmMemberLogin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.btnOK = new VELTALIX.Framework.Controls.LYButton();
            this.btnCancel = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtMemberCardNo = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txtMemberPWD = new VELTALIX.Framework.Controls.LYTextBox2();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Click_date = new System.DateTime(((long)(0)));
            this.btnOK.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btnOK.EapControlSet = eapControlSetting1;
            this.btnOK.Guid = "";
            this.btnOK.Location = new System.Drawing.Point(106, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&S)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnOK.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Click_date = new System.DateTime(((long)(0)));
            this.btnCancel.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btnCancel.EapControlSet = eapControlSetting2;
            this.btnCancel.Guid = "";
            this.btnCancel.Location = new System.Drawing.Point(197, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "退出(&X)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCancel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting3;
            this.lyLabel1.Location = new System.Drawing.Point(44, 21);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(77, 12);
            this.lyLabel1.TabIndex = 2;
            this.lyLabel1.Text = "会员卡编号：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "会员卡编号：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting4;
            this.lyLabel2.Location = new System.Drawing.Point(44, 57);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(77, 12);
            this.lyLabel2.TabIndex = 3;
            this.lyLabel2.Text = "会员卡密码：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "会员卡密码：";
            // 
            // txtMemberCardNo
            // 
            this.txtMemberCardNo.Location = new System.Drawing.Point(125, 18);
            this.txtMemberCardNo.MaxLength = 50;
            this.txtMemberCardNo.Name = "txtMemberCardNo";
            this.txtMemberCardNo.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtMemberCardNo.Size = new System.Drawing.Size(157, 20);
            this.txtMemberCardNo.TabIndex = 4;
            // 
            // txtMemberPWD
            // 
            this.txtMemberPWD.Location = new System.Drawing.Point(125, 54);
            this.txtMemberPWD.MaxLength = 50;
            this.txtMemberPWD.Name = "txtMemberPWD";
            this.txtMemberPWD.PasswordChar = '*';
            this.txtMemberPWD.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtMemberPWD.Size = new System.Drawing.Size(157, 20);
            this.txtMemberPWD.TabIndex = 5;
            this.txtMemberPWD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMemberPWD_KeyDown);
            // 
            // FrmMemberLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 138);
            this.Controls.Add(this.txtMemberPWD);
            this.Controls.Add(this.txtMemberCardNo);
            this.Controls.Add(this.lyLabel2);
            this.Controls.Add(this.lyLabel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.Name = "FrmMemberLogin";
            this.Text = "会员登入验证";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private VELTALIX.Framework.Controls.LYButton btnOK;
        private VELTALIX.Framework.Controls.LYButton btnCancel;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYTextBox2 txtMemberCardNo;
        private VELTALIX.Framework.Controls.LYTextBox2 txtMemberPWD;
    }
}
