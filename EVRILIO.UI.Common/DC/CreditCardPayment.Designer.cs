namespace EVRILIO.UI.Common.DC
{
    partial class CreditCardPayment
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreditCardPayment));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting9 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting10 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.btnSave = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.btnCancel = new VELTALIX.Framework.Controls.LYButton();
            this.lblMemberCard = new VELTALIX.Framework.Controls.LYLabel();
            this.lblCreditTradeAmount = new VELTALIX.Framework.Controls.LYLabel();
            this.lblCurrentScene = new VELTALIX.Framework.Controls.LYLabel();
            this.lblCurrentTotolValue = new VELTALIX.Framework.Controls.LYLabel();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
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
            this.lyLabel1.Location = new System.Drawing.Point(32, 2);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "会员卡号：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "会员卡号：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting2;
            this.lyLabel2.Location = new System.Drawing.Point(257, 2);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(101, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "银行卡交易总额：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "银行卡交易总额：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting3;
            this.lyLabel3.Location = new System.Drawing.Point(32, 27);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "当前场景：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "当前场景：";
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.GridPager = null;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(2, 61);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(522, 160);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 3;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Click_date = new System.DateTime(((long)(0)));
            this.btnSave.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.btnSave.EapControlSet = eapControlSetting4;
            this.btnSave.Guid = "";
            this.btnSave.Location = new System.Drawing.Point(138, 227);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "确 定(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting5;
            this.lyLabel4.Location = new System.Drawing.Point(269, 26);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(89, 12);
            this.lyLabel4.TabIndex = 5;
            this.lyLabel4.Text = "本次消费总额：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "本次消费总额：";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Click_date = new System.DateTime(((long)(0)));
            this.btnCancel.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.btnCancel.EapControlSet = eapControlSetting6;
            this.btnCancel.Guid = "";
            this.btnCancel.Location = new System.Drawing.Point(237, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取  消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCancel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblMemberCard
            // 
            this.lblMemberCard.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblMemberCard.AutoSize = true;
            this.lblMemberCard.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lblMemberCard.EapControlSet = eapControlSetting7;
            this.lblMemberCard.Location = new System.Drawing.Point(102, 2);
            this.lblMemberCard.Name = "lblMemberCard";
            this.lblMemberCard.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMemberCard.Size = new System.Drawing.Size(53, 12);
            this.lblMemberCard.TabIndex = 7;
            this.lblMemberCard.Text = "lyLabel5";
            this.lblMemberCard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMemberCard.Value = "lyLabel5";
            // 
            // lblCreditTradeAmount
            // 
            this.lblCreditTradeAmount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCreditTradeAmount.AutoSize = true;
            this.lblCreditTradeAmount.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lblCreditTradeAmount.EapControlSet = eapControlSetting8;
            this.lblCreditTradeAmount.Location = new System.Drawing.Point(365, 2);
            this.lblCreditTradeAmount.Name = "lblCreditTradeAmount";
            this.lblCreditTradeAmount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCreditTradeAmount.Size = new System.Drawing.Size(53, 12);
            this.lblCreditTradeAmount.TabIndex = 8;
            this.lblCreditTradeAmount.Text = "lyLabel5";
            this.lblCreditTradeAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCreditTradeAmount.Value = "lyLabel5";
            // 
            // lblCurrentScene
            // 
            this.lblCurrentScene.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCurrentScene.AutoSize = true;
            this.lblCurrentScene.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lblCurrentScene.EapControlSet = eapControlSetting9;
            this.lblCurrentScene.Location = new System.Drawing.Point(104, 27);
            this.lblCurrentScene.Name = "lblCurrentScene";
            this.lblCurrentScene.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCurrentScene.Size = new System.Drawing.Size(53, 12);
            this.lblCurrentScene.TabIndex = 9;
            this.lblCurrentScene.Text = "lyLabel6";
            this.lblCurrentScene.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCurrentScene.Value = "lyLabel6";
            // 
            // lblCurrentTotolValue
            // 
            this.lblCurrentTotolValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCurrentTotolValue.AutoSize = true;
            this.lblCurrentTotolValue.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lblCurrentTotolValue.EapControlSet = eapControlSetting10;
            this.lblCurrentTotolValue.Location = new System.Drawing.Point(365, 27);
            this.lblCurrentTotolValue.Name = "lblCurrentTotolValue";
            this.lblCurrentTotolValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCurrentTotolValue.Size = new System.Drawing.Size(53, 12);
            this.lblCurrentTotolValue.TabIndex = 10;
            this.lblCurrentTotolValue.Text = "lyLabel7";
            this.lblCurrentTotolValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCurrentTotolValue.Value = "lyLabel7";
            // 
            // CreditCardPayment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 267);
            this.Controls.Add(this.lblCurrentTotolValue);
            this.Controls.Add(this.lblCurrentScene);
            this.Controls.Add(this.lblCreditTradeAmount);
            this.Controls.Add(this.lblMemberCard);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lyLabel4);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lyFlexGrid1);
            this.Controls.Add(this.lyLabel3);
            this.Controls.Add(this.lyLabel2);
            this.Controls.Add(this.lyLabel1);
            this.DoubleBuffered = true;
            this.Name = "CreditCardPayment";
            this.Text = "信用卡支付明细";
            this.Load += new System.EventHandler(this.CreditCardPayment_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYButton btnSave;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYButton btnCancel;
        private VELTALIX.Framework.Controls.LYLabel lblMemberCard;
        private VELTALIX.Framework.Controls.LYLabel lblCreditTradeAmount;
        private VELTALIX.Framework.Controls.LYLabel lblCurrentScene;
        private VELTALIX.Framework.Controls.LYLabel lblCurrentTotolValue;
    }
}
