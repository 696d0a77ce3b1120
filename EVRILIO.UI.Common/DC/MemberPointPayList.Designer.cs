namespace EVRILIO.UI.Common.DC
{
    partial class MemberPointPayList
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberPointPayList));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting9 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting10 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting11 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting12 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting13 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lblMayPay = new VELTALIX.Framework.Controls.LYLabel();
            this.lblPayScene = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox3 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lblCardAmountPay = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lblPvPointPay = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lblDlrPointPay = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.lblCustomerPayMoney = new VELTALIX.Framework.Controls.LYLabel();
            this.btnCancel = new VELTALIX.Framework.Controls.LYButton();
            this.btnOK = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox3.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lblMayPay);
            this.lyGroupBox1.Controls.Add(this.lblPayScene);
            this.lyGroupBox1.Controls.Add(this.lyLabel1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(667, 46);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "基本信息";
            // 
            // lblMayPay
            // 
            this.lblMayPay.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblMayPay.AutoSize = true;
            this.lblMayPay.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lblMayPay.EapControlSet = eapControlSetting1;
            this.lblMayPay.Location = new System.Drawing.Point(391, 19);
            this.lblMayPay.Name = "lblMayPay";
            this.lblMayPay.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMayPay.Size = new System.Drawing.Size(65, 12);
            this.lblMayPay.TabIndex = 2;
            this.lblMayPay.Text = "应收金额：";
            this.lblMayPay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMayPay.Value = "应收金额：";
            // 
            // lblPayScene
            // 
            this.lblPayScene.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblPayScene.AutoSize = true;
            this.lblPayScene.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lblPayScene.EapControlSet = eapControlSetting2;
            this.lblPayScene.Location = new System.Drawing.Point(196, 19);
            this.lblPayScene.Name = "lblPayScene";
            this.lblPayScene.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPayScene.Size = new System.Drawing.Size(77, 12);
            this.lblPayScene.TabIndex = 1;
            this.lblPayScene.Text = "维修服务收款";
            this.lblPayScene.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPayScene.Value = "维修服务收款";
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting3;
            this.lyLabel1.Location = new System.Drawing.Point(124, 19);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "收费类型：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "收费类型：";
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 46);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(667, 230);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "支付方式";
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid1.GridPager = null;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(3, 17);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(661, 210);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 0;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lyFlexGrid1_AfterEdit);
            this.lyFlexGrid1.KeyPressEdit += new C1.Win.C1FlexGrid.KeyPressEditEventHandler(this.lyFlexGrid1_KeyPressEdit);
            // 
            // lyGroupBox3
            // 
            this.lyGroupBox3.Controls.Add(this.lyTable1);
            this.lyGroupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox3.Location = new System.Drawing.Point(0, 276);
            this.lyGroupBox3.Name = "lyGroupBox3";
            this.lyGroupBox3.Size = new System.Drawing.Size(667, 77);
            this.lyGroupBox3.TabIndex = 2;
            this.lyGroupBox3.TabStop = false;
            this.lyGroupBox3.Text = "支付现金";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 6;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 0);
            this.lyTable1.Controls.Add(this.lblCardAmountPay, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 3, 0);
            this.lyTable1.Controls.Add(this.lblPvPointPay, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel6, 0, 1);
            this.lyTable1.Controls.Add(this.lblDlrPointPay, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel8, 3, 1);
            this.lyTable1.Controls.Add(this.lblCustomerPayMoney, 4, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(661, 57);
            this.lyTable1.TabIndex = 0;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting4;
            this.lyLabel2.Location = new System.Drawing.Point(58, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(89, 12);
            this.lyLabel2.TabIndex = 0;
            this.lyLabel2.Text = "卡金额支付额：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "卡金额支付额：";
            // 
            // lblCardAmountPay
            // 
            this.lblCardAmountPay.AutoSize = true;
            this.lblCardAmountPay.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            this.lblCardAmountPay.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lblCardAmountPay.EapControlSet = eapControlSetting5;
            this.lblCardAmountPay.Location = new System.Drawing.Point(153, 0);
            this.lblCardAmountPay.Name = "lblCardAmountPay";
            this.lblCardAmountPay.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCardAmountPay.Size = new System.Drawing.Size(74, 26);
            this.lblCardAmountPay.TabIndex = 1;
            this.lblCardAmountPay.Text = "0";
            this.lblCardAmountPay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCardAmountPay.Value = "0";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting6;
            this.lyLabel4.Location = new System.Drawing.Point(376, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(101, 12);
            this.lyLabel4.TabIndex = 2;
            this.lyLabel4.Text = "厂家积分支付额：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "厂家积分支付额：";
            // 
            // lblPvPointPay
            // 
            this.lblPvPointPay.AutoSize = true;
            this.lblPvPointPay.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            this.lblPvPointPay.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lblPvPointPay.EapControlSet = eapControlSetting7;
            this.lblPvPointPay.Location = new System.Drawing.Point(483, 0);
            this.lblPvPointPay.Name = "lblPvPointPay";
            this.lblPvPointPay.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPvPointPay.Size = new System.Drawing.Size(74, 26);
            this.lblPvPointPay.TabIndex = 3;
            this.lblPvPointPay.Text = "0";
            this.lblPvPointPay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblPvPointPay.Value = "0";
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting8;
            this.lyLabel6.Location = new System.Drawing.Point(34, 35);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(113, 12);
            this.lyLabel6.TabIndex = 4;
            this.lyLabel6.Text = "专营店积分支付额：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "专营店积分支付额：";
            // 
            // lblDlrPointPay
            // 
            this.lblDlrPointPay.AutoSize = true;
            this.lblDlrPointPay.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            this.lblDlrPointPay.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lblDlrPointPay.EapControlSet = eapControlSetting9;
            this.lblDlrPointPay.Location = new System.Drawing.Point(153, 26);
            this.lblDlrPointPay.Name = "lblDlrPointPay";
            this.lblDlrPointPay.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDlrPointPay.Size = new System.Drawing.Size(74, 31);
            this.lblDlrPointPay.TabIndex = 5;
            this.lblDlrPointPay.Text = "0";
            this.lblDlrPointPay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDlrPointPay.Value = "0";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting10;
            this.lyLabel8.Location = new System.Drawing.Point(376, 35);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(101, 12);
            this.lyLabel8.TabIndex = 6;
            this.lyLabel8.Text = "客户需支付现金：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "客户需支付现金：";
            // 
            // lblCustomerPayMoney
            // 
            this.lblCustomerPayMoney.AutoSize = true;
            this.lblCustomerPayMoney.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            this.lblCustomerPayMoney.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lblCustomerPayMoney.EapControlSet = eapControlSetting11;
            this.lblCustomerPayMoney.Location = new System.Drawing.Point(483, 26);
            this.lblCustomerPayMoney.Name = "lblCustomerPayMoney";
            this.lblCustomerPayMoney.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustomerPayMoney.Size = new System.Drawing.Size(74, 31);
            this.lblCustomerPayMoney.TabIndex = 7;
            this.lblCustomerPayMoney.Text = "0";
            this.lblCustomerPayMoney.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCustomerPayMoney.Value = "0";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Click_date = new System.DateTime(0L);
            this.btnCancel.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.btnCancel.EapControlSet = eapControlSetting12;
            this.btnCancel.Guid = "";
            this.btnCancel.Location = new System.Drawing.Point(342, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "退出(&X)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCancel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Click_date = new System.DateTime(0L);
            this.btnOK.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.btnOK.EapControlSet = eapControlSetting13;
            this.btnOK.Guid = "";
            this.btnOK.Location = new System.Drawing.Point(251, 366);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定(&S)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnOK.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // MemberPointPayList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(667, 403);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lyGroupBox3);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "MemberPointPayList";
            this.Text = "会员积分抵扣主界面";
            this.Load += new System.EventHandler(this.MemberPointPayList_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyGroupBox1.PerformLayout();
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox3.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYLabel lblMayPay;
        private VELTALIX.Framework.Controls.LYLabel lblPayScene;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox3;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lblCardAmountPay;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lblPvPointPay;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYLabel lblDlrPointPay;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lblCustomerPayMoney;
        private VELTALIX.Framework.Controls.LYButton btnCancel;
        private VELTALIX.Framework.Controls.LYButton btnOK;
    }
}
