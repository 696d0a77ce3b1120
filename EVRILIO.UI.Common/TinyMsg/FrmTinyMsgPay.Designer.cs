namespace EVRILIO.UI.Common.TinyMsg
{
    partial class FrmTinyMsgPay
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
            this.components = new System.ComponentModel.Container();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.labCustName = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.labBusinessCode = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.cbxGatheringObject = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.labPayMoney = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.picQRCode = new System.Windows.Forms.PictureBox();
            this.lyTable2.SuspendLayout();
            this.lyTable1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).BeginInit();
            this.SuspendLayout();
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 2;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 89F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Controls.Add(this.labCustName, 1, 1);
            this.lyTable2.Controls.Add(this.lyLabel7, 0, 1);
            this.lyTable2.Controls.Add(this.labBusinessCode, 1, 3);
            this.lyTable2.Controls.Add(this.lyLabel1, 0, 2);
            this.lyTable2.Controls.Add(this.cbxGatheringObject, 1, 2);
            this.lyTable2.Controls.Add(this.lyLabel5, 0, 3);
            this.lyTable2.Controls.Add(this.lyLabel4, 0, 4);
            this.lyTable2.Controls.Add(this.labPayMoney, 1, 4);
            this.lyTable2.Controls.Add(this.lyLabel2, 0, 0);
            this.lyTable2.Location = new System.Drawing.Point(3, 3);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 6;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.lyTable2.Size = new System.Drawing.Size(251, 232);
            this.lyTable2.TabIndex = 0;
            // 
            // labCustName
            // 
            this.labCustName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labCustName.AutoSize = true;
            this.labCustName.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.labCustName.EapControlSet = eapControlSetting1;
            this.labCustName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labCustName.Location = new System.Drawing.Point(92, 61);
            this.labCustName.Name = "labCustName";
            this.labCustName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labCustName.Size = new System.Drawing.Size(156, 28);
            this.labCustName.TabIndex = 7;
            this.labCustName.Text = "示例客户名称";
            this.labCustName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labCustName.Value = "示例客户名称";
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting2;
            this.lyLabel7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyLabel7.Location = new System.Drawing.Point(21, 69);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 6;
            this.lyLabel7.Text = "客户名称：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "客户名称：";
            // 
            // labBusinessCode
            // 
            this.labBusinessCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labBusinessCode.AutoSize = true;
            this.labBusinessCode.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.labBusinessCode.EapControlSet = eapControlSetting3;
            this.labBusinessCode.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labBusinessCode.Location = new System.Drawing.Point(92, 153);
            this.labBusinessCode.Name = "labBusinessCode";
            this.labBusinessCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labBusinessCode.Size = new System.Drawing.Size(156, 14);
            this.labBusinessCode.TabIndex = 5;
            this.labBusinessCode.Text = "D2305160101021";
            this.labBusinessCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labBusinessCode.Value = "D2305160101021";
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting4;
            this.lyLabel1.Location = new System.Drawing.Point(21, 114);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "收款对象：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "收款对象：";
            // 
            // cbxGatheringObject
            // 
            this.cbxGatheringObject.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbxGatheringObject.AutoCompletion = true;
            this.cbxGatheringObject.AutoSelect = false;
            this.cbxGatheringObject.DataSource = null;
            this.cbxGatheringObject.DropdownPosition = default(C1.Win.C1List.DropdownPositionEnum);
            this.cbxGatheringObject.IsValueDefault = false;
            this.cbxGatheringObject.Location = new System.Drawing.Point(92, 110);
            this.cbxGatheringObject.MaxDropDownItems = ((short)(5));
            this.cbxGatheringObject.Name = "cbxGatheringObject";
            this.cbxGatheringObject.ReadOnly = true;
            this.cbxGatheringObject.Size = new System.Drawing.Size(155, 20);
            this.cbxGatheringObject.TabIndex = 8;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting5;
            this.lyLabel5.Location = new System.Drawing.Point(21, 154);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 4;
            this.lyLabel5.Text = "业务单据：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "业务单据：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting6;
            this.lyLabel4.Location = new System.Drawing.Point(21, 194);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 2;
            this.lyLabel4.Text = "支付金额：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "支付金额：";
            // 
            // labPayMoney
            // 
            this.labPayMoney.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labPayMoney.AutoSize = true;
            this.labPayMoney.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.labPayMoney.EapControlSet = eapControlSetting7;
            this.labPayMoney.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labPayMoney.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.labPayMoney.Location = new System.Drawing.Point(92, 192);
            this.labPayMoney.Name = "labPayMoney";
            this.labPayMoney.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labPayMoney.Size = new System.Drawing.Size(79, 16);
            this.labPayMoney.TabIndex = 3;
            this.labPayMoney.Text = "100.00元";
            this.labPayMoney.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labPayMoney.Value = "100.00元";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyLabel2.AutoSize = true;
            this.lyTable2.SetColumnSpan(this.lyLabel2, 2);
            this.lyLabel2.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting8;
            this.lyLabel2.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyLabel2.Location = new System.Drawing.Point(3, 15);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(168, 20);
            this.lyLabel2.TabIndex = 9;
            this.lyLabel2.Text = "   客户支付信息";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "   客户支付信息";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 2;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 257F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 343F));
            this.lyTable1.Controls.Add(this.lyTable2, 0, 0);
            this.lyTable1.Controls.Add(this.picQRCode, 1, 0);
            this.lyTable1.Location = new System.Drawing.Point(0, 8);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(527, 238);
            this.lyTable1.TabIndex = 1;
            // 
            // picQRCode
            // 
            this.picQRCode.Dock = System.Windows.Forms.DockStyle.Left;
            this.picQRCode.Location = new System.Drawing.Point(260, 3);
            this.picQRCode.Name = "picQRCode";
            this.picQRCode.Size = new System.Drawing.Size(259, 232);
            this.picQRCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picQRCode.TabIndex = 2;
            this.picQRCode.TabStop = false;
            // 
            // FrmTinyMsgPay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 251);
            this.Controls.Add(this.lyTable1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.Name = "FrmTinyMsgPay";
            this.Text = "微信支付";
            this.Load += new System.EventHandler(this.FrmTinyMsgPay_Load);
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            this.lyTable1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYLabel labBusinessCode;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel labPayMoney;
        private VELTALIX.Framework.Controls.LYLabel labCustName;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private System.Windows.Forms.PictureBox picQRCode;
        private VELTALIX.Framework.Controls.LYCombox2 cbxGatheringObject;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
    }
}
