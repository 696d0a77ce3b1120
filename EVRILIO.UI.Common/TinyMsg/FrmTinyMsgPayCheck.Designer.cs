namespace EVRILIO.UI.Common.TinyMsg
{
    partial class FrmTinyMsgPayCheck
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTinyMsgPayCheck));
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
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.lyFlexGrid_PayList = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.QueryBtn = new VELTALIX.Framework.Controls.LYButton();
            this.ResetBtn = new VELTALIX.Framework.Controls.LYButton();
            this.OutPutBtn = new VELTALIX.Framework.Controls.LYButton();
            this.BTN_REFURBISH = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.TXT_BUSICODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.COM_BUSITYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.SelectDlr = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel65 = new VELTALIX.Framework.Controls.LYLabel();
            this.TXT_VIN = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.TXT_SALEORDER = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.COM_PAYSTATE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.SaleDateEnd = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.SaleDateBegin = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtPayAccount = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.TXT_CUST_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyGroupBox2.SuspendLayout();
            this.lyTable4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid_PayList)).BeginInit();
            this.lyTable3.SuspendLayout();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyTable4);
            this.lyGroupBox2.Controls.Add(this.lyTable3);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 129);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(951, 367);
            this.lyGroupBox2.TabIndex = 4;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "查询结果";
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 1;
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 943F));
            this.lyTable4.Controls.Add(this.lyFlexGrid_PayList, 0, 0);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable4.Location = new System.Drawing.Point(3, 41);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 323F));
            this.lyTable4.Size = new System.Drawing.Size(945, 323);
            this.lyTable4.TabIndex = 9;
            // 
            // lyFlexGrid_PayList
            // 
            this.lyFlexGrid_PayList.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid_PayList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid_PayList.GridPager = this.lyGridPager1;
            this.lyFlexGrid_PayList.IndexColName = null;
            this.lyFlexGrid_PayList.IsPaste = true;
            this.lyFlexGrid_PayList.Location = new System.Drawing.Point(3, 3);
            this.lyFlexGrid_PayList.Name = "lyFlexGrid_PayList";
            this.lyFlexGrid_PayList.Rows.DefaultSize = 20;
            this.lyFlexGrid_PayList.Size = new System.Drawing.Size(939, 317);
            this.lyFlexGrid_PayList.StyleInfo = resources.GetString("lyFlexGrid_PayList.StyleInfo");
            this.lyFlexGrid_PayList.TabIndex = 2;
            this.lyFlexGrid_PayList.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid_PayList.DataSourceChanged += new System.EventHandler(this.lyFlexGrid_PayList_DataSourceChanged);
            // 
            // lyGridPager1
            // 
            this.lyGridPager1.AddImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage")));
            this.lyGridPager1.AddImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage_F")));
            this.lyGridPager1.BackColor = System.Drawing.Color.Transparent;
            this.lyGridPager1.Caption = "[;];;/;;";
            this.lyGridPager1.DeleteImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage")));
            this.lyGridPager1.DeleteImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage_F")));
            this.lyGridPager1.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.Simple;
            this.lyGridPager1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGridPager1.FirstPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.FirstPageDisableImage")));
            this.lyGridPager1.FirstPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.FirstPageImage")));
            this.lyGridPager1.FlexGrid = this.lyFlexGrid_PayList;
            this.lyGridPager1.GoPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.GoPageImage")));
            this.lyGridPager1.LastPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.LastPageDisableImage")));
            this.lyGridPager1.LastPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.LastPageImage")));
            this.lyGridPager1.Location = new System.Drawing.Point(3, 3);
            this.lyGridPager1.Name = "lyGridPager1";
            this.lyGridPager1.NextPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.NextPageDisableImage")));
            this.lyGridPager1.NextPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.NextPageImage")));
            this.lyGridPager1.OutputImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.OutputImage")));
            this.lyGridPager1.OutputImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.OutputImage_F")));
            this.lyGridPager1.PrevPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.PrevPageDisableImage")));
            this.lyGridPager1.PrevPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.PrevPageImage")));
            this.lyGridPager1.Size = new System.Drawing.Size(939, 18);
            this.lyGridPager1.TabIndex = 9;
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 1;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 943F));
            this.lyTable3.Controls.Add(this.lyGridPager1, 0, 0);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 1;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.lyTable3.Size = new System.Drawing.Size(945, 24);
            this.lyTable3.TabIndex = 8;
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable2);
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(951, 129);
            this.lyGroupBox1.TabIndex = 3;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 6;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.lyTable2.Controls.Add(this.QueryBtn, 2, 0);
            this.lyTable2.Controls.Add(this.ResetBtn, 3, 0);
            this.lyTable2.Controls.Add(this.OutPutBtn, 4, 0);
            this.lyTable2.Controls.Add(this.BTN_REFURBISH, 1, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyTable2.Location = new System.Drawing.Point(3, 99);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.Size = new System.Drawing.Size(945, 27);
            this.lyTable2.TabIndex = 3;
            // 
            // QueryBtn
            // 
            this.QueryBtn.Click_date = new System.DateTime(((long)(0)));
            this.QueryBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.QueryBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.QueryBtn.EapControlSet = eapControlSetting1;
            this.QueryBtn.Guid = "";
            this.QueryBtn.Location = new System.Drawing.Point(725, 3);
            this.QueryBtn.Name = "QueryBtn";
            this.QueryBtn.Size = new System.Drawing.Size(65, 21);
            this.QueryBtn.TabIndex = 4;
            this.QueryBtn.Text = "查询(&Q)";
            this.QueryBtn.UseVisualStyleBackColor = true;
            this.QueryBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.QueryBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.QueryBtn.Click += new System.EventHandler(this.QueryBtn_Click);
            // 
            // ResetBtn
            // 
            this.ResetBtn.Click_date = new System.DateTime(((long)(0)));
            this.ResetBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.ResetBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.ResetBtn.EapControlSet = eapControlSetting2;
            this.ResetBtn.Guid = "";
            this.ResetBtn.Location = new System.Drawing.Point(796, 3);
            this.ResetBtn.Name = "ResetBtn";
            this.ResetBtn.Size = new System.Drawing.Size(65, 21);
            this.ResetBtn.TabIndex = 1;
            this.ResetBtn.Text = "重置(&R)";
            this.ResetBtn.UseVisualStyleBackColor = true;
            this.ResetBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.ResetBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.ResetBtn.Click += new System.EventHandler(this.ResetBtn_Click);
            // 
            // OutPutBtn
            // 
            this.OutPutBtn.Click_date = new System.DateTime(((long)(0)));
            this.OutPutBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.OutPutBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.OutPutBtn.EapControlSet = eapControlSetting3;
            this.OutPutBtn.Guid = "";
            this.OutPutBtn.Location = new System.Drawing.Point(867, 3);
            this.OutPutBtn.Name = "OutPutBtn";
            this.OutPutBtn.Size = new System.Drawing.Size(65, 21);
            this.OutPutBtn.TabIndex = 3;
            this.OutPutBtn.Text = "导出(&O)";
            this.OutPutBtn.UseVisualStyleBackColor = true;
            this.OutPutBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.OutPutBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.OutPutBtn.Click += new System.EventHandler(this.OutPutBtn_Click);
            // 
            // BTN_REFURBISH
            // 
            this.BTN_REFURBISH.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_REFURBISH.Click_date = new System.DateTime(((long)(0)));
            this.BTN_REFURBISH.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.BTN_REFURBISH.EapControlSet = eapControlSetting4;
            this.BTN_REFURBISH.Guid = "";
            this.BTN_REFURBISH.Location = new System.Drawing.Point(654, 3);
            this.BTN_REFURBISH.Name = "BTN_REFURBISH";
            this.BTN_REFURBISH.Size = new System.Drawing.Size(65, 21);
            this.BTN_REFURBISH.TabIndex = 5;
            this.BTN_REFURBISH.Text = "同步(&F)";
            this.BTN_REFURBISH.UseVisualStyleBackColor = true;
            this.BTN_REFURBISH.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.BTN_REFURBISH.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.BTN_REFURBISH.Click += new System.EventHandler(this.BTN_REFURBISH_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 9;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.lyTable1.Controls.Add(this.TXT_BUSICODE, 5, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel6, 0, 0);
            this.lyTable1.Controls.Add(this.COM_BUSITYPE, 3, 0);
            this.lyTable1.Controls.Add(this.SelectDlr, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel65, 2, 0);
            this.lyTable1.Controls.Add(this.TXT_VIN, 7, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 6, 0);
            this.lyTable1.Controls.Add(this.TXT_SALEORDER, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel4, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 1);
            this.lyTable1.Controls.Add(this.COM_PAYSTATE, 1, 1);
            this.lyTable1.Controls.Add(this.SaleDateEnd, 7, 1);
            this.lyTable1.Controls.Add(this.SaleDateBegin, 5, 1);
            this.lyTable1.Controls.Add(this.lyLabel9, 6, 1);
            this.lyTable1.Controls.Add(this.lyLabel5, 4, 1);
            this.lyTable1.Controls.Add(this.txtPayAccount, 3, 2);
            this.lyTable1.Controls.Add(this.lyLabel7, 2, 2);
            this.lyTable1.Controls.Add(this.lyLabel8, 0, 2);
            this.lyTable1.Controls.Add(this.TXT_CUST_NAME, 1, 2);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable1.Size = new System.Drawing.Size(945, 79);
            this.lyTable1.TabIndex = 2;
            // 
            // TXT_BUSICODE
            // 
            this.TXT_BUSICODE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXT_BUSICODE.Location = new System.Drawing.Point(555, 3);
            this.TXT_BUSICODE.Name = "TXT_BUSICODE";
            this.TXT_BUSICODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXT_BUSICODE.Size = new System.Drawing.Size(132, 21);
            this.TXT_BUSICODE.TabIndex = 3;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting5;
            this.lyLabel1.Location = new System.Drawing.Point(484, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 8;
            this.lyLabel1.Text = "业务单号：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "业务单号：";
            // 
            // lyLabel6
            // 
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel6.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting6;
            this.lyLabel6.Location = new System.Drawing.Point(3, 0);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(86, 27);
            this.lyLabel6.TabIndex = 17;
            this.lyLabel6.Text = "专营店：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lyLabel6.Value = "专营店：";
            // 
            // COM_BUSITYPE
            // 
            this.COM_BUSITYPE.AutoCompletion = true;
            this.COM_BUSITYPE.AutoSelect = false;
            this.COM_BUSITYPE.DataSource = null;
            this.COM_BUSITYPE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.COM_BUSITYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.COM_BUSITYPE.IsValueDefault = false;
            this.COM_BUSITYPE.Location = new System.Drawing.Point(325, 3);
            this.COM_BUSITYPE.MaxDropDownItems = ((short)(5));
            this.COM_BUSITYPE.Name = "COM_BUSITYPE";
            this.COM_BUSITYPE.Size = new System.Drawing.Size(132, 20);
            this.COM_BUSITYPE.TabIndex = 21;
            // 
            // SelectDlr
            // 
            this.SelectDlr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SelectDlr.Location = new System.Drawing.Point(95, 3);
            this.SelectDlr.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.SelectDlr.Name = "SelectDlr";
            this.SelectDlr.ReadOnly = true;
            this.SelectDlr.Size = new System.Drawing.Size(132, 21);
            this.SelectDlr.TabIndex = 20;
            this.SelectDlr.Value = null;
            // 
            // lyLabel65
            // 
            this.lyLabel65.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel65.AutoSize = true;
            this.lyLabel65.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel65.EapControlSet = eapControlSetting7;
            this.lyLabel65.Location = new System.Drawing.Point(254, 7);
            this.lyLabel65.Name = "lyLabel65";
            this.lyLabel65.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel65.Size = new System.Drawing.Size(65, 12);
            this.lyLabel65.TabIndex = 7;
            this.lyLabel65.Text = "业务类型：";
            this.lyLabel65.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel65.Value = "业务类型：";
            // 
            // TXT_VIN
            // 
            this.TXT_VIN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXT_VIN.Location = new System.Drawing.Point(785, 3);
            this.TXT_VIN.Name = "TXT_VIN";
            this.TXT_VIN.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXT_VIN.Size = new System.Drawing.Size(132, 21);
            this.TXT_VIN.TabIndex = 2;
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting8;
            this.lyLabel3.Location = new System.Drawing.Point(732, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(47, 12);
            this.lyLabel3.TabIndex = 10;
            this.lyLabel3.Text = "VIN码：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "VIN码：";
            // 
            // TXT_SALEORDER
            // 
            this.TXT_SALEORDER.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXT_SALEORDER.Location = new System.Drawing.Point(325, 30);
            this.TXT_SALEORDER.Name = "TXT_SALEORDER";
            this.TXT_SALEORDER.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXT_SALEORDER.Size = new System.Drawing.Size(132, 21);
            this.TXT_SALEORDER.TabIndex = 15;
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting9;
            this.lyLabel4.Location = new System.Drawing.Point(254, 34);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 11;
            this.lyLabel4.Text = "结算单号：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "结算单号：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting10;
            this.lyLabel2.Location = new System.Drawing.Point(24, 34);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 9;
            this.lyLabel2.Text = "支付状态：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "支付状态：";
            // 
            // COM_PAYSTATE
            // 
            this.COM_PAYSTATE.AutoCompletion = true;
            this.COM_PAYSTATE.AutoSelect = false;
            this.COM_PAYSTATE.DataSource = null;
            this.COM_PAYSTATE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.COM_PAYSTATE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.COM_PAYSTATE.IsValueDefault = false;
            this.COM_PAYSTATE.Location = new System.Drawing.Point(95, 30);
            this.COM_PAYSTATE.MaxDropDownItems = ((short)(5));
            this.COM_PAYSTATE.Name = "COM_PAYSTATE";
            this.COM_PAYSTATE.Size = new System.Drawing.Size(132, 20);
            this.COM_PAYSTATE.TabIndex = 13;
            // 
            // SaleDateEnd
            // 
            this.SaleDateEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SaleDateEnd.Location = new System.Drawing.Point(785, 30);
            this.SaleDateEnd.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.SaleDateEnd.Name = "SaleDateEnd";
            this.SaleDateEnd.Size = new System.Drawing.Size(132, 21);
            this.SaleDateEnd.TabIndex = 25;
            // 
            // SaleDateBegin
            // 
            this.SaleDateBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SaleDateBegin.Location = new System.Drawing.Point(555, 30);
            this.SaleDateBegin.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.SaleDateBegin.Name = "SaleDateBegin";
            this.SaleDateBegin.Size = new System.Drawing.Size(132, 21);
            this.SaleDateBegin.TabIndex = 26;
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting11;
            this.lyLabel9.Location = new System.Drawing.Point(750, 34);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(29, 12);
            this.lyLabel9.TabIndex = 23;
            this.lyLabel9.Text = "至：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "至：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting12;
            this.lyLabel5.Location = new System.Drawing.Point(484, 34);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 12;
            this.lyLabel5.Text = "交易时间：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "交易时间：";
            // 
            // txtPayAccount
            // 
            this.txtPayAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPayAccount.Location = new System.Drawing.Point(325, 57);
            this.txtPayAccount.Name = "txtPayAccount";
            this.txtPayAccount.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPayAccount.Size = new System.Drawing.Size(132, 21);
            this.txtPayAccount.TabIndex = 4;
            this.txtPayAccount.Visible = false;
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting13;
            this.lyLabel7.Location = new System.Drawing.Point(254, 61);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 18;
            this.lyLabel7.Text = "支付账号：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "支付账号：";
            this.lyLabel7.Visible = false;
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting14;
            this.lyLabel8.Location = new System.Drawing.Point(24, 61);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(65, 12);
            this.lyLabel8.TabIndex = 19;
            this.lyLabel8.Text = "客户姓名：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "客户姓名：";
            // 
            // TXT_CUST_NAME
            // 
            this.TXT_CUST_NAME.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TXT_CUST_NAME.Location = new System.Drawing.Point(95, 57);
            this.TXT_CUST_NAME.Name = "TXT_CUST_NAME";
            this.TXT_CUST_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TXT_CUST_NAME.Size = new System.Drawing.Size(132, 21);
            this.TXT_CUST_NAME.TabIndex = 24;
            // 
            // FrmTinyMsgPayCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(951, 496);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmTinyMsgPayCheck";
            this.Text = "微信支付核查";
            this.Load += new System.EventHandler(this.FrmTinyMsgPayCheck_Load);
            this.lyGroupBox2.ResumeLayout(false);
            this.lyTable4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid_PayList)).EndInit();
            this.lyTable3.ResumeLayout(false);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton ResetBtn;
        private VELTALIX.Framework.Controls.LYButton OutPutBtn;
        private VELTALIX.Framework.Controls.LYButton QueryBtn;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYCombox2 COM_PAYSTATE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel65;
        private VELTALIX.Framework.Controls.LYTextBox2 TXT_BUSICODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txtPayAccount;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYTextBox2 TXT_VIN;
        private VELTALIX.Framework.Controls.LYTextBox2 TXT_SALEORDER;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYCombox2 COM_BUSITYPE;
        private VELTALIX.Framework.Controls.LYSelectWindow SelectDlr;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYTextBox2 TXT_CUST_NAME;
        private VELTALIX.Framework.Controls.LYDateEdit2 SaleDateEnd;
        private VELTALIX.Framework.Controls.LYDateEdit2 SaleDateBegin;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid_PayList;
        private VELTALIX.Framework.Controls.LYButton BTN_REFURBISH;
    }
}
