namespace EVRILIO.UI.Common.TinyMsg
{
    partial class FrmSetAccountDetail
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

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting9 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting10 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting11 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting12 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting13 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting14 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting15 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting16 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting17 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting18 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting19 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting20 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting21 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting22 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting23 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting24 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting25 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting26 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting27 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting28 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting29 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.CancelBtn = new VELTALIX.Framework.Controls.LYButton();
            this.SaveBtn = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel65 = new VELTALIX.Framework.Controls.LYLabel();
            this.TXTDLR_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel11 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.TXTWECHATNAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.TXTAPPSECRET_KEY = new VELTALIX.Framework.Controls.LYTextBox2();
            this.TXTDLR_PHONE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.TXTDLR_ADDRESS = new VELTALIX.Framework.Controls.LYTextBox2();
            this.TXTWECHATCODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.TXTAPPID = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel12 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel13 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel14 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel15 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel16 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel17 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel18 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel19 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel20 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel21 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel22 = new VELTALIX.Framework.Controls.LYLabel();
            this.com_Is_Enable = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.TXTREMARK = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.TEXTPAY_KEY = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.TEXTPAY_ACCOUNT = new VELTALIX.Framework.Controls.LYTextBox2();
            this.TXTWECHATTOKEN = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel23 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel24 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel26 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel27 = new VELTALIX.Framework.Controls.LYLabel();
            this.TEXTPAY_KEY_S = new VELTALIX.Framework.Controls.LYTextBox2();
            this.TXTAPPSECRET_KEY_S = new VELTALIX.Framework.Controls.LYTextBox2();
            this.groupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lyTable1);
            this.groupBox1.Controls.Add(this.lyTable2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(333, 427);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.93402F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.53363F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.53235F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.lyTable1.Controls.Add(this.CancelBtn, 2, 0);
            this.lyTable1.Controls.Add(this.SaveBtn, 1, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyTable1.Location = new System.Drawing.Point(3, 396);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.lyTable1.Size = new System.Drawing.Size(327, 28);
            this.lyTable1.TabIndex = 5;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Click_date = new System.DateTime(((long)(0)));
            this.CancelBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.CancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.CancelBtn.EapControlSet = eapControlSetting1;
            this.CancelBtn.Guid = "";
            this.CancelBtn.Location = new System.Drawing.Point(188, 3);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(83, 22);
            this.CancelBtn.TabIndex = 5;
            this.CancelBtn.Text = "取消(&Q)";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.CancelBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // SaveBtn
            // 
            this.SaveBtn.Click_date = new System.DateTime(((long)(0)));
            this.SaveBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.SaveBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.SaveBtn.EapControlSet = eapControlSetting2;
            this.SaveBtn.Guid = "";
            this.SaveBtn.Location = new System.Drawing.Point(99, 3);
            this.SaveBtn.Name = "SaveBtn";
            this.SaveBtn.Size = new System.Drawing.Size(83, 22);
            this.SaveBtn.TabIndex = 6;
            this.SaveBtn.Text = "保存(&S)";
            this.SaveBtn.UseVisualStyleBackColor = true;
            this.SaveBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.SaveBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.SaveBtn.Click += new System.EventHandler(this.SaveBtn_Click);
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 3;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.2683F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.00697F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.72474F));
            this.lyTable2.Controls.Add(this.lyLabel5, 0, 13);
            this.lyTable2.Controls.Add(this.lyLabel65, 0, 0);
            this.lyTable2.Controls.Add(this.TXTDLR_NAME, 1, 0);
            this.lyTable2.Controls.Add(this.lyLabel11, 0, 1);
            this.lyTable2.Controls.Add(this.lyLabel4, 0, 3);
            this.lyTable2.Controls.Add(this.lyLabel8, 0, 2);
            this.lyTable2.Controls.Add(this.TXTWECHATNAME, 1, 3);
            this.lyTable2.Controls.Add(this.lyLabel7, 0, 4);
            this.lyTable2.Controls.Add(this.lyLabel9, 0, 5);
            this.lyTable2.Controls.Add(this.lyLabel3, 0, 6);
            this.lyTable2.Controls.Add(this.TXTAPPSECRET_KEY, 1, 6);
            this.lyTable2.Controls.Add(this.TXTDLR_PHONE, 1, 1);
            this.lyTable2.Controls.Add(this.TXTDLR_ADDRESS, 1, 2);
            this.lyTable2.Controls.Add(this.TXTWECHATCODE, 1, 4);
            this.lyTable2.Controls.Add(this.TXTAPPID, 1, 5);
            this.lyTable2.Controls.Add(this.lyLabel12, 2, 0);
            this.lyTable2.Controls.Add(this.lyLabel13, 2, 1);
            this.lyTable2.Controls.Add(this.lyLabel14, 2, 2);
            this.lyTable2.Controls.Add(this.lyLabel15, 2, 3);
            this.lyTable2.Controls.Add(this.lyLabel16, 2, 4);
            this.lyTable2.Controls.Add(this.lyLabel17, 2, 5);
            this.lyTable2.Controls.Add(this.lyLabel18, 2, 6);
            this.lyTable2.Controls.Add(this.lyLabel19, 2, 7);
            this.lyTable2.Controls.Add(this.lyLabel20, 2, 8);
            this.lyTable2.Controls.Add(this.lyLabel21, 2, 9);
            this.lyTable2.Controls.Add(this.lyLabel22, 2, 11);
            this.lyTable2.Controls.Add(this.com_Is_Enable, 1, 13);
            this.lyTable2.Controls.Add(this.lyLabel6, 0, 12);
            this.lyTable2.Controls.Add(this.TXTREMARK, 1, 12);
            this.lyTable2.Controls.Add(this.lyLabel1, 0, 10);
            this.lyTable2.Controls.Add(this.TEXTPAY_KEY, 1, 10);
            this.lyTable2.Controls.Add(this.lyLabel2, 0, 9);
            this.lyTable2.Controls.Add(this.lyLabel10, 0, 8);
            this.lyTable2.Controls.Add(this.TEXTPAY_ACCOUNT, 1, 9);
            this.lyTable2.Controls.Add(this.TXTWECHATTOKEN, 1, 8);
            this.lyTable2.Controls.Add(this.lyLabel23, 0, 7);
            this.lyTable2.Controls.Add(this.lyLabel24, 0, 11);
            this.lyTable2.Controls.Add(this.lyLabel26, 2, 10);
            this.lyTable2.Controls.Add(this.lyLabel27, 2, 13);
            this.lyTable2.Controls.Add(this.TEXTPAY_KEY_S, 1, 11);
            this.lyTable2.Controls.Add(this.TXTAPPSECRET_KEY_S, 1, 7);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable2.Location = new System.Drawing.Point(3, 17);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 14;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable2.Size = new System.Drawing.Size(327, 378);
            this.lyTable2.TabIndex = 4;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting3;
            this.lyLabel5.Location = new System.Drawing.Point(27, 358);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 50;
            this.lyLabel5.Text = "启用状态：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "启用状态：";
            // 
            // lyLabel65
            // 
            this.lyLabel65.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel65.AutoSize = true;
            this.lyLabel65.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel65.EapControlSet = eapControlSetting4;
            this.lyLabel65.Location = new System.Drawing.Point(39, 7);
            this.lyLabel65.Name = "lyLabel65";
            this.lyLabel65.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel65.Size = new System.Drawing.Size(53, 12);
            this.lyLabel65.TabIndex = 8;
            this.lyLabel65.Text = "专营店：";
            this.lyLabel65.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel65.Value = "专营店：";
            // 
            // TXTDLR_NAME
            // 
            this.TXTDLR_NAME.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTDLR_NAME.Location = new System.Drawing.Point(98, 3);
            this.TXTDLR_NAME.LYVisualStyle = C1.Win.C1Input.VisualStyle.Custom;
            this.TXTDLR_NAME.Name = "TXTDLR_NAME";
            this.TXTDLR_NAME.ReadOnly = true;
            this.TXTDLR_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTDLR_NAME.Size = new System.Drawing.Size(170, 21);
            this.TXTDLR_NAME.TabIndex = 14;
            // 
            // lyLabel11
            // 
            this.lyLabel11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel11.EapControlSet = eapControlSetting5;
            this.lyLabel11.Location = new System.Drawing.Point(27, 34);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel11.Size = new System.Drawing.Size(65, 12);
            this.lyLabel11.TabIndex = 26;
            this.lyLabel11.Text = "联系电话：";
            this.lyLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel11.Value = "联系电话：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting6;
            this.lyLabel4.Location = new System.Drawing.Point(15, 88);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(77, 12);
            this.lyLabel4.TabIndex = 12;
            this.lyLabel4.Text = "公众号名称：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "公众号名称：";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting7;
            this.lyLabel8.Location = new System.Drawing.Point(51, 61);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(41, 12);
            this.lyLabel8.TabIndex = 23;
            this.lyLabel8.Text = "地址：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "地址：";
            // 
            // TXTWECHATNAME
            // 
            this.TXTWECHATNAME.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTWECHATNAME.Location = new System.Drawing.Point(98, 84);
            this.TXTWECHATNAME.Name = "TXTWECHATNAME";
            this.TXTWECHATNAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTWECHATNAME.Size = new System.Drawing.Size(170, 21);
            this.TXTWECHATNAME.TabIndex = 15;
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting8;
            this.lyLabel7.Location = new System.Drawing.Point(15, 115);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(77, 12);
            this.lyLabel7.TabIndex = 22;
            this.lyLabel7.Text = "公众号标识：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "公众号标识：";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting9;
            this.lyLabel9.Location = new System.Drawing.Point(45, 142);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(47, 12);
            this.lyLabel9.TabIndex = 24;
            this.lyLabel9.Text = "APPID：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "APPID：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting10;
            this.lyLabel3.Location = new System.Drawing.Point(33, 169);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(59, 12);
            this.lyLabel3.TabIndex = 11;
            this.lyLabel3.Text = "APP秘钥：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "APP秘钥：";
            // 
            // TXTAPPSECRET_KEY
            // 
            this.TXTAPPSECRET_KEY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTAPPSECRET_KEY.Location = new System.Drawing.Point(98, 165);
            this.TXTAPPSECRET_KEY.Name = "TXTAPPSECRET_KEY";
            this.TXTAPPSECRET_KEY.PasswordChar = '*';
            this.TXTAPPSECRET_KEY.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTAPPSECRET_KEY.Size = new System.Drawing.Size(170, 21);
            this.TXTAPPSECRET_KEY.TabIndex = 16;
            // 
            // TXTDLR_PHONE
            // 
            this.TXTDLR_PHONE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTDLR_PHONE.Location = new System.Drawing.Point(98, 30);
            this.TXTDLR_PHONE.Name = "TXTDLR_PHONE";
            this.TXTDLR_PHONE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTDLR_PHONE.Size = new System.Drawing.Size(170, 21);
            this.TXTDLR_PHONE.TabIndex = 27;
            // 
            // TXTDLR_ADDRESS
            // 
            this.TXTDLR_ADDRESS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTDLR_ADDRESS.Location = new System.Drawing.Point(98, 57);
            this.TXTDLR_ADDRESS.Name = "TXTDLR_ADDRESS";
            this.TXTDLR_ADDRESS.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTDLR_ADDRESS.Size = new System.Drawing.Size(170, 21);
            this.TXTDLR_ADDRESS.TabIndex = 28;
            // 
            // TXTWECHATCODE
            // 
            this.TXTWECHATCODE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTWECHATCODE.Location = new System.Drawing.Point(98, 111);
            this.TXTWECHATCODE.Name = "TXTWECHATCODE";
            this.TXTWECHATCODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTWECHATCODE.Size = new System.Drawing.Size(170, 21);
            this.TXTWECHATCODE.TabIndex = 29;
            // 
            // TXTAPPID
            // 
            this.TXTAPPID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTAPPID.Location = new System.Drawing.Point(98, 138);
            this.TXTAPPID.Name = "TXTAPPID";
            this.TXTAPPID.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTAPPID.Size = new System.Drawing.Size(170, 21);
            this.TXTAPPID.TabIndex = 30;
            // 
            // lyLabel12
            // 
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel12.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting11;
            this.lyLabel12.ForeColor = System.Drawing.Color.Red;
            this.lyLabel12.Location = new System.Drawing.Point(274, 0);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel12.Size = new System.Drawing.Size(50, 27);
            this.lyLabel12.TabIndex = 32;
            this.lyLabel12.Text = "必填";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel12.Value = "必填";
            // 
            // lyLabel13
            // 
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel13.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel13.EapControlSet = eapControlSetting12;
            this.lyLabel13.ForeColor = System.Drawing.Color.Red;
            this.lyLabel13.Location = new System.Drawing.Point(274, 27);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel13.Size = new System.Drawing.Size(50, 27);
            this.lyLabel13.TabIndex = 33;
            this.lyLabel13.Text = "必填";
            this.lyLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel13.Value = "必填";
            // 
            // lyLabel14
            // 
            this.lyLabel14.AutoSize = true;
            this.lyLabel14.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel14.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel14.EapControlSet = eapControlSetting13;
            this.lyLabel14.ForeColor = System.Drawing.Color.Red;
            this.lyLabel14.Location = new System.Drawing.Point(274, 54);
            this.lyLabel14.Name = "lyLabel14";
            this.lyLabel14.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel14.Size = new System.Drawing.Size(50, 27);
            this.lyLabel14.TabIndex = 34;
            this.lyLabel14.Text = "必填";
            this.lyLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel14.Value = "必填";
            // 
            // lyLabel15
            // 
            this.lyLabel15.AutoSize = true;
            this.lyLabel15.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel15.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyLabel15.EapControlSet = eapControlSetting14;
            this.lyLabel15.ForeColor = System.Drawing.Color.Red;
            this.lyLabel15.Location = new System.Drawing.Point(274, 81);
            this.lyLabel15.Name = "lyLabel15";
            this.lyLabel15.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel15.Size = new System.Drawing.Size(50, 27);
            this.lyLabel15.TabIndex = 35;
            this.lyLabel15.Text = "必填";
            this.lyLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel15.Value = "必填";
            // 
            // lyLabel16
            // 
            this.lyLabel16.AutoSize = true;
            this.lyLabel16.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel16.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.lyLabel16.EapControlSet = eapControlSetting15;
            this.lyLabel16.ForeColor = System.Drawing.Color.Red;
            this.lyLabel16.Location = new System.Drawing.Point(274, 108);
            this.lyLabel16.Name = "lyLabel16";
            this.lyLabel16.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel16.Size = new System.Drawing.Size(50, 27);
            this.lyLabel16.TabIndex = 36;
            this.lyLabel16.Text = "必填";
            this.lyLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel16.Value = "必填";
            // 
            // lyLabel17
            // 
            this.lyLabel17.AutoSize = true;
            this.lyLabel17.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel17.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.lyLabel17.EapControlSet = eapControlSetting16;
            this.lyLabel17.ForeColor = System.Drawing.Color.Red;
            this.lyLabel17.Location = new System.Drawing.Point(274, 135);
            this.lyLabel17.Name = "lyLabel17";
            this.lyLabel17.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel17.Size = new System.Drawing.Size(50, 27);
            this.lyLabel17.TabIndex = 37;
            this.lyLabel17.Text = "必填";
            this.lyLabel17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel17.Value = "必填";
            // 
            // lyLabel18
            // 
            this.lyLabel18.AutoSize = true;
            this.lyLabel18.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel18.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.lyLabel18.EapControlSet = eapControlSetting17;
            this.lyLabel18.ForeColor = System.Drawing.Color.Red;
            this.lyLabel18.Location = new System.Drawing.Point(274, 162);
            this.lyLabel18.Name = "lyLabel18";
            this.lyLabel18.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel18.Size = new System.Drawing.Size(50, 27);
            this.lyLabel18.TabIndex = 38;
            this.lyLabel18.Text = "必填";
            this.lyLabel18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel18.Value = "必填";
            // 
            // lyLabel19
            // 
            this.lyLabel19.AutoSize = true;
            this.lyLabel19.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel19.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting18.FieldLength = -1;
            eapControlSetting18.FieldName = "";
            eapControlSetting18.FieldType = "";
            eapControlSetting18.TableName = "";
            this.lyLabel19.EapControlSet = eapControlSetting18;
            this.lyLabel19.ForeColor = System.Drawing.Color.Red;
            this.lyLabel19.Location = new System.Drawing.Point(274, 189);
            this.lyLabel19.Name = "lyLabel19";
            this.lyLabel19.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel19.Size = new System.Drawing.Size(50, 27);
            this.lyLabel19.TabIndex = 39;
            this.lyLabel19.Text = "必填";
            this.lyLabel19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel19.Value = "必填";
            // 
            // lyLabel20
            // 
            this.lyLabel20.AutoSize = true;
            this.lyLabel20.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel20.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting19.FieldLength = -1;
            eapControlSetting19.FieldName = "";
            eapControlSetting19.FieldType = "";
            eapControlSetting19.TableName = "";
            this.lyLabel20.EapControlSet = eapControlSetting19;
            this.lyLabel20.ForeColor = System.Drawing.Color.Red;
            this.lyLabel20.Location = new System.Drawing.Point(274, 216);
            this.lyLabel20.Name = "lyLabel20";
            this.lyLabel20.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel20.Size = new System.Drawing.Size(50, 27);
            this.lyLabel20.TabIndex = 40;
            this.lyLabel20.Text = "必填";
            this.lyLabel20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel20.Value = "必填";
            // 
            // lyLabel21
            // 
            this.lyLabel21.AutoSize = true;
            this.lyLabel21.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel21.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting20.FieldLength = -1;
            eapControlSetting20.FieldName = "";
            eapControlSetting20.FieldType = "";
            eapControlSetting20.TableName = "";
            this.lyLabel21.EapControlSet = eapControlSetting20;
            this.lyLabel21.ForeColor = System.Drawing.Color.Red;
            this.lyLabel21.Location = new System.Drawing.Point(274, 243);
            this.lyLabel21.Name = "lyLabel21";
            this.lyLabel21.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel21.Size = new System.Drawing.Size(50, 27);
            this.lyLabel21.TabIndex = 41;
            this.lyLabel21.Text = "必填";
            this.lyLabel21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel21.Value = "必填";
            // 
            // lyLabel22
            // 
            this.lyLabel22.AutoSize = true;
            this.lyLabel22.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel22.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting21.FieldLength = -1;
            eapControlSetting21.FieldName = "";
            eapControlSetting21.FieldType = "";
            eapControlSetting21.TableName = "";
            this.lyLabel22.EapControlSet = eapControlSetting21;
            this.lyLabel22.ForeColor = System.Drawing.Color.Red;
            this.lyLabel22.Location = new System.Drawing.Point(274, 297);
            this.lyLabel22.Name = "lyLabel22";
            this.lyLabel22.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel22.Size = new System.Drawing.Size(50, 27);
            this.lyLabel22.TabIndex = 42;
            this.lyLabel22.Text = "必填";
            this.lyLabel22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel22.Value = "必填";
            // 
            // com_Is_Enable
            // 
            this.com_Is_Enable.AutoCompletion = true;
            this.com_Is_Enable.AutoSelect = false;
            this.com_Is_Enable.DataSource = null;
            this.com_Is_Enable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.com_Is_Enable.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_Is_Enable.IsValueDefault = false;
            this.com_Is_Enable.Location = new System.Drawing.Point(98, 354);
            this.com_Is_Enable.MaxDropDownItems = ((short)(5));
            this.com_Is_Enable.Name = "com_Is_Enable";
            this.com_Is_Enable.Size = new System.Drawing.Size(170, 20);
            this.com_Is_Enable.TabIndex = 19;
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting22.FieldLength = -1;
            eapControlSetting22.FieldName = "";
            eapControlSetting22.FieldType = "";
            eapControlSetting22.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting22;
            this.lyLabel6.Location = new System.Drawing.Point(51, 331);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(41, 12);
            this.lyLabel6.TabIndex = 20;
            this.lyLabel6.Text = "备注：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "备注：";
            // 
            // TXTREMARK
            // 
            this.TXTREMARK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTREMARK.Location = new System.Drawing.Point(98, 327);
            this.TXTREMARK.Name = "TXTREMARK";
            this.TXTREMARK.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTREMARK.Size = new System.Drawing.Size(170, 21);
            this.TXTREMARK.TabIndex = 21;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting23.FieldLength = -1;
            eapControlSetting23.FieldName = "";
            eapControlSetting23.FieldType = "";
            eapControlSetting23.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting23;
            this.lyLabel1.Location = new System.Drawing.Point(3, 277);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(89, 12);
            this.lyLabel1.TabIndex = 9;
            this.lyLabel1.Text = "商户支付秘钥：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "商户支付秘钥：";
            // 
            // TEXTPAY_KEY
            // 
            this.TEXTPAY_KEY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TEXTPAY_KEY.Location = new System.Drawing.Point(98, 273);
            this.TEXTPAY_KEY.Name = "TEXTPAY_KEY";
            this.TEXTPAY_KEY.PasswordChar = '*';
            this.TEXTPAY_KEY.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TEXTPAY_KEY.Size = new System.Drawing.Size(170, 21);
            this.TEXTPAY_KEY.TabIndex = 18;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting24.FieldLength = -1;
            eapControlSetting24.FieldName = "";
            eapControlSetting24.FieldType = "";
            eapControlSetting24.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting24;
            this.lyLabel2.Location = new System.Drawing.Point(39, 250);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(53, 12);
            this.lyLabel2.TabIndex = 10;
            this.lyLabel2.Text = "商户号：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "商户号：";
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting25.FieldLength = -1;
            eapControlSetting25.FieldName = "";
            eapControlSetting25.FieldType = "";
            eapControlSetting25.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting25;
            this.lyLabel10.Location = new System.Drawing.Point(27, 223);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(65, 12);
            this.lyLabel10.TabIndex = 25;
            this.lyLabel10.Text = "微信令牌：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "微信令牌：";
            // 
            // TEXTPAY_ACCOUNT
            // 
            this.TEXTPAY_ACCOUNT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TEXTPAY_ACCOUNT.Location = new System.Drawing.Point(98, 246);
            this.TEXTPAY_ACCOUNT.Name = "TEXTPAY_ACCOUNT";
            this.TEXTPAY_ACCOUNT.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TEXTPAY_ACCOUNT.Size = new System.Drawing.Size(170, 21);
            this.TEXTPAY_ACCOUNT.TabIndex = 17;
            // 
            // TXTWECHATTOKEN
            // 
            this.TXTWECHATTOKEN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTWECHATTOKEN.Location = new System.Drawing.Point(98, 219);
            this.TXTWECHATTOKEN.Name = "TXTWECHATTOKEN";
            this.TXTWECHATTOKEN.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTWECHATTOKEN.Size = new System.Drawing.Size(170, 21);
            this.TXTWECHATTOKEN.TabIndex = 31;
            // 
            // lyLabel23
            // 
            this.lyLabel23.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel23.AutoSize = true;
            this.lyLabel23.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting26.FieldLength = -1;
            eapControlSetting26.FieldName = "";
            eapControlSetting26.FieldType = "";
            eapControlSetting26.TableName = "";
            this.lyLabel23.EapControlSet = eapControlSetting26;
            this.lyLabel23.Location = new System.Drawing.Point(9, 196);
            this.lyLabel23.Name = "lyLabel23";
            this.lyLabel23.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel23.Size = new System.Drawing.Size(83, 12);
            this.lyLabel23.TabIndex = 43;
            this.lyLabel23.Text = "APP秘钥确认：";
            this.lyLabel23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel23.Value = "APP秘钥确认：";
            // 
            // lyLabel24
            // 
            this.lyLabel24.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel24.AutoSize = true;
            this.lyLabel24.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting27.FieldLength = -1;
            eapControlSetting27.FieldName = "";
            eapControlSetting27.FieldType = "";
            eapControlSetting27.TableName = "";
            this.lyLabel24.EapControlSet = eapControlSetting27;
            this.lyLabel24.Location = new System.Drawing.Point(3, 304);
            this.lyLabel24.Name = "lyLabel24";
            this.lyLabel24.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel24.Size = new System.Drawing.Size(89, 12);
            this.lyLabel24.TabIndex = 44;
            this.lyLabel24.Text = "支付秘钥确认：";
            this.lyLabel24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel24.Value = "支付秘钥确认：";
            // 
            // lyLabel26
            // 
            this.lyLabel26.AutoSize = true;
            this.lyLabel26.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel26.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting28.FieldLength = -1;
            eapControlSetting28.FieldName = "";
            eapControlSetting28.FieldType = "";
            eapControlSetting28.TableName = "";
            this.lyLabel26.EapControlSet = eapControlSetting28;
            this.lyLabel26.ForeColor = System.Drawing.Color.Red;
            this.lyLabel26.Location = new System.Drawing.Point(274, 270);
            this.lyLabel26.Name = "lyLabel26";
            this.lyLabel26.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel26.Size = new System.Drawing.Size(50, 27);
            this.lyLabel26.TabIndex = 46;
            this.lyLabel26.Text = "必填";
            this.lyLabel26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel26.Value = "必填";
            // 
            // lyLabel27
            // 
            this.lyLabel27.AutoSize = true;
            this.lyLabel27.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel27.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting29.FieldLength = -1;
            eapControlSetting29.FieldName = "";
            eapControlSetting29.FieldType = "";
            eapControlSetting29.TableName = "";
            this.lyLabel27.EapControlSet = eapControlSetting29;
            this.lyLabel27.ForeColor = System.Drawing.Color.Red;
            this.lyLabel27.Location = new System.Drawing.Point(274, 351);
            this.lyLabel27.Name = "lyLabel27";
            this.lyLabel27.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel27.Size = new System.Drawing.Size(50, 27);
            this.lyLabel27.TabIndex = 47;
            this.lyLabel27.Text = "必填";
            this.lyLabel27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel27.Value = "必填";
            // 
            // TEXTPAY_KEY_S
            // 
            this.TEXTPAY_KEY_S.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TEXTPAY_KEY_S.Location = new System.Drawing.Point(98, 300);
            this.TEXTPAY_KEY_S.Name = "TEXTPAY_KEY_S";
            this.TEXTPAY_KEY_S.PasswordChar = '*';
            this.TEXTPAY_KEY_S.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TEXTPAY_KEY_S.Size = new System.Drawing.Size(170, 21);
            this.TEXTPAY_KEY_S.TabIndex = 48;
            // 
            // TXTAPPSECRET_KEY_S
            // 
            this.TXTAPPSECRET_KEY_S.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXTAPPSECRET_KEY_S.Location = new System.Drawing.Point(98, 192);
            this.TXTAPPSECRET_KEY_S.Name = "TXTAPPSECRET_KEY_S";
            this.TXTAPPSECRET_KEY_S.PasswordChar = '*';
            this.TXTAPPSECRET_KEY_S.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXTAPPSECRET_KEY_S.Size = new System.Drawing.Size(170, 21);
            this.TXTAPPSECRET_KEY_S.TabIndex = 49;
            // 
            // FrmSetAccountDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(333, 427);
            this.Controls.Add(this.groupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmSetAccountDetail";
            this.Text = "微信支付账号设置";
            this.Load += new System.EventHandler(this.FrmSetAccountDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYButton CancelBtn;
        private VELTALIX.Framework.Controls.LYButton SaveBtn;
        private VELTALIX.Framework.Controls.LYLabel lyLabel65;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTDLR_NAME;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTWECHATNAME;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTAPPSECRET_KEY;
        private VELTALIX.Framework.Controls.LYTextBox2 TEXTPAY_ACCOUNT;
        private VELTALIX.Framework.Controls.LYTextBox2 TEXTPAY_KEY;
        private VELTALIX.Framework.Controls.LYCombox2 com_Is_Enable;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTREMARK;
        private VELTALIX.Framework.Controls.LYLabel lyLabel11;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTDLR_PHONE;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTDLR_ADDRESS;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTWECHATCODE;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTAPPID;
        private VELTALIX.Framework.Controls.LYLabel lyLabel12;
        private VELTALIX.Framework.Controls.LYLabel lyLabel13;
        private VELTALIX.Framework.Controls.LYLabel lyLabel14;
        private VELTALIX.Framework.Controls.LYLabel lyLabel15;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTWECHATTOKEN;
        private VELTALIX.Framework.Controls.LYLabel lyLabel16;
        private VELTALIX.Framework.Controls.LYLabel lyLabel17;
        private VELTALIX.Framework.Controls.LYLabel lyLabel18;
        private VELTALIX.Framework.Controls.LYLabel lyLabel19;
        private VELTALIX.Framework.Controls.LYLabel lyLabel20;
        private VELTALIX.Framework.Controls.LYLabel lyLabel21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel22;
        private VELTALIX.Framework.Controls.LYTextBox2 TEXTPAY_KEY_S;
        private VELTALIX.Framework.Controls.LYLabel lyLabel23;
        private VELTALIX.Framework.Controls.LYLabel lyLabel24;
        private VELTALIX.Framework.Controls.LYLabel lyLabel26;
        private VELTALIX.Framework.Controls.LYLabel lyLabel27;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYTextBox2 TXTAPPSECRET_KEY_S;
    }
}
