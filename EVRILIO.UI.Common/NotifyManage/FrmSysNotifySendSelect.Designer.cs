namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmSysNotifySendSelect
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.txt_Email = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_Moblie = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Save = new VELTALIX.Framework.Controls.LYButton();
            this.comb_SEND_TYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.sel_EMP_ID = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_Link_Code = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting1;
            this.lyLabel1.Location = new System.Drawing.Point(32, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "通知对象：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "通知对象：";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Controls.Add(this.txt_Email, 1, 2);
            this.lyTable1.Controls.Add(this.txt_Moblie, 3, 1);
            this.lyTable1.Controls.Add(this.lyTable2, 0, 3);
            this.lyTable1.Controls.Add(this.comb_SEND_TYPE, 1, 1);
            this.lyTable1.Controls.Add(this.sel_EMP_ID, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel3, 2, 0);
            this.lyTable1.Controls.Add(this.txt_Link_Code, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel5, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel4, 0, 2);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 4;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(505, 110);
            this.lyTable1.TabIndex = 1;
            // 
            // txt_Email
            // 
            this.txt_Email.Location = new System.Drawing.Point(103, 55);
            this.txt_Email.Name = "txt_Email";
            this.txt_Email.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_Email.Size = new System.Drawing.Size(146, 20);
            this.txt_Email.TabIndex = 49;
            // 
            // txt_Moblie
            // 
            this.txt_Moblie.Location = new System.Drawing.Point(355, 29);
            this.txt_Moblie.Name = "txt_Moblie";
            this.txt_Moblie.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_Moblie.Size = new System.Drawing.Size(147, 20);
            this.txt_Moblie.TabIndex = 48;
            // 
            // lyTable2
            // 
            this.lyTable2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable2.ColumnCount = 4;
            this.lyTable1.SetColumnSpan(this.lyTable2, 4);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.Controls.Add(this.btn_Reset, 2, 0);
            this.lyTable2.Controls.Add(this.btn_Save, 1, 0);
            this.lyTable2.Location = new System.Drawing.Point(0, 81);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(505, 26);
            this.lyTable2.TabIndex = 46;
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(0L);
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting2;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(255, 3);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(74, 20);
            this.btn_Reset.TabIndex = 1;
            this.btn_Reset.Text = "取消(&C)";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // btn_Save
            // 
            this.btn_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Save.Click_date = new System.DateTime(0L);
            this.btn_Save.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.btn_Save.EapControlSet = eapControlSetting3;
            this.btn_Save.Guid = "";
            this.btn_Save.Location = new System.Drawing.Point(175, 3);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(74, 20);
            this.btn_Save.TabIndex = 0;
            this.btn_Save.Text = "确定(&Q)";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // comb_SEND_TYPE
            // 
            this.comb_SEND_TYPE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_SEND_TYPE.AutoCompletion = true;
            this.comb_SEND_TYPE.AutoSelect = false;
            this.comb_SEND_TYPE.DataSource = null;
            this.comb_SEND_TYPE.DisplayName = "通知方式";
            this.comb_SEND_TYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_SEND_TYPE.IsValueDefault = false;
            this.comb_SEND_TYPE.Location = new System.Drawing.Point(103, 29);
            this.comb_SEND_TYPE.Name = "comb_SEND_TYPE";
            this.comb_SEND_TYPE.Required = true;
            this.comb_SEND_TYPE.Size = new System.Drawing.Size(146, 20);
            this.comb_SEND_TYPE.TabIndex = 45;
            // 
            // sel_EMP_ID
            // 
            this.sel_EMP_ID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sel_EMP_ID.DisplayName = "通知对象";
            this.sel_EMP_ID.Location = new System.Drawing.Point(103, 3);
            this.sel_EMP_ID.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Normal;
            this.sel_EMP_ID.Name = "sel_EMP_ID";
            this.sel_EMP_ID.Required = true;
            this.sel_EMP_ID.Size = new System.Drawing.Size(146, 20);
            this.sel_EMP_ID.TabIndex = 44;
            this.sel_EMP_ID.Value = null;
            this.sel_EMP_ID.Click += new System.EventHandler(this.sel_EMP_ID_Click);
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
            this.lyLabel2.Location = new System.Drawing.Point(32, 33);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "通知方式：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "通知方式：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting5;
            this.lyLabel3.Location = new System.Drawing.Point(260, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(89, 12);
            this.lyLabel3.TabIndex = 0;
            this.lyLabel3.Text = "关联业务单号：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "关联业务单号：";
            // 
            // txt_Link_Code
            // 
            this.txt_Link_Code.Location = new System.Drawing.Point(355, 3);
            this.txt_Link_Code.Name = "txt_Link_Code";
            this.txt_Link_Code.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_Link_Code.Size = new System.Drawing.Size(147, 20);
            this.txt_Link_Code.TabIndex = 47;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting6;
            this.lyLabel5.Location = new System.Drawing.Point(296, 33);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(53, 12);
            this.lyLabel5.TabIndex = 0;
            this.lyLabel5.Text = "手机号：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "手机号：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting7;
            this.lyLabel4.Location = new System.Drawing.Point(50, 59);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(47, 12);
            this.lyLabel4.TabIndex = 0;
            this.lyLabel4.Text = "EMAIL：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "EMAIL：";
            // 
            // FrmSysNotifySendSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(505, 110);
            this.Controls.Add(this.lyTable1);
            this.DoubleBuffered = true;
            this.Name = "FrmSysNotifySendSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "系统通知发送对象选择";
            this.Load += new System.EventHandler(this.FrmSysNotifySendSelect_Load);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYSelectWindow sel_EMP_ID;
        private VELTALIX.Framework.Controls.LYCombox2 comb_SEND_TYPE;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYButton btn_Save;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_Link_Code;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_Email;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_Moblie;
    }
}
