namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmSysNotifyTemplateSet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSysNotifyTemplateSet));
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_MODULE_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_MODULE_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Query = new VELTALIX.Framework.Controls.LYButton();
            this.comb_IS_ENABLE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.comb_BELONGTO = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyGroupBox3 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.txt_Example = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyGroupBox4 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.txt2_CONTENT_MODULE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt2_TITLE_MODULE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt2_MODULE_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt2_MODULE_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Clear = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Save = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel14 = new VELTALIX.Framework.Controls.LYLabel();
            this.comb2_IS_ENABLE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.comb2_BELONGTO = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyGroupBox3.SuspendLayout();
            this.lyGroupBox4.SuspendLayout();
            this.lyTable3.SuspendLayout();
            this.lyTable4.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lyGroupBox3);
            this.splitContainer1.Panel2.Controls.Add(this.lyGroupBox4);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 425;
            this.splitContainer1.TabIndex = 1;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 98);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(425, 632);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "通知模板显示";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(419, 612);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 1;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(425, 98);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "通知模板查询";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.Controls.Add(this.lyLabel7, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 0);
            this.lyTable1.Controls.Add(this.txt_MODULE_CODE, 1, 0);
            this.lyTable1.Controls.Add(this.txt_MODULE_NAME, 3, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 2, 2);
            this.lyTable1.Controls.Add(this.comb_IS_ENABLE, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel1, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 1);
            this.lyTable1.Controls.Add(this.comb_BELONGTO, 1, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(419, 78);
            this.lyTable1.TabIndex = 1;
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting1;
            this.lyLabel7.Location = new System.Drawing.Point(223, 7);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 15;
            this.lyLabel7.Text = "模板名称：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "模板名称：";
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
            this.lyLabel2.Location = new System.Drawing.Point(15, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "模板编码：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "模板编码：";
            // 
            // txt_MODULE_CODE
            // 
            this.txt_MODULE_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_MODULE_CODE.Location = new System.Drawing.Point(86, 3);
            this.txt_MODULE_CODE.Name = "txt_MODULE_CODE";
            this.txt_MODULE_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_MODULE_CODE.Size = new System.Drawing.Size(119, 20);
            this.txt_MODULE_CODE.TabIndex = 14;
            // 
            // txt_MODULE_NAME
            // 
            this.txt_MODULE_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_MODULE_NAME.Location = new System.Drawing.Point(294, 3);
            this.txt_MODULE_NAME.Name = "txt_MODULE_NAME";
            this.txt_MODULE_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_MODULE_NAME.Size = new System.Drawing.Size(122, 20);
            this.txt_MODULE_NAME.TabIndex = 16;
            // 
            // lyTable2
            // 
            this.lyTable2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable2.ColumnCount = 3;
            this.lyTable1.SetColumnSpan(this.lyTable2, 2);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.btn_Reset, 2, 0);
            this.lyTable2.Controls.Add(this.btn_Query, 1, 0);
            this.lyTable2.Location = new System.Drawing.Point(208, 52);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(211, 26);
            this.lyTable2.TabIndex = 3;
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting3;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(134, 3);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(74, 20);
            this.btn_Reset.TabIndex = 1;
            this.btn_Reset.Text = "重置(&R)";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // btn_Query
            // 
            this.btn_Query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Query.Click_date = new System.DateTime(((long)(0)));
            this.btn_Query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.btn_Query.EapControlSet = eapControlSetting4;
            this.btn_Query.Guid = "";
            this.btn_Query.Location = new System.Drawing.Point(54, 3);
            this.btn_Query.Name = "btn_Query";
            this.btn_Query.Size = new System.Drawing.Size(74, 20);
            this.btn_Query.TabIndex = 0;
            this.btn_Query.Text = "查询(&Q)";
            this.btn_Query.UseVisualStyleBackColor = true;
            this.btn_Query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.Click += new System.EventHandler(this.btn_Query_Click);
            // 
            // comb_IS_ENABLE
            // 
            this.comb_IS_ENABLE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_IS_ENABLE.AutoCompletion = true;
            this.comb_IS_ENABLE.AutoSelect = false;
            this.comb_IS_ENABLE.DataSource = null;
            this.comb_IS_ENABLE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.comb_IS_ENABLE.IsValueDefault = false;
            this.comb_IS_ENABLE.Location = new System.Drawing.Point(294, 29);
            this.comb_IS_ENABLE.MaxDropDownItems = ((short)(5));
            this.comb_IS_ENABLE.Name = "comb_IS_ENABLE";
            this.comb_IS_ENABLE.Size = new System.Drawing.Size(122, 20);
            this.comb_IS_ENABLE.TabIndex = 23;
            this.comb_IS_ENABLE.Text = "全部";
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
            this.lyLabel1.Location = new System.Drawing.Point(223, 33);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 17;
            this.lyLabel1.Text = "是否启用：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "是否启用：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting6;
            this.lyLabel3.Location = new System.Drawing.Point(15, 33);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 24;
            this.lyLabel3.Text = "业务模块：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "业务模块：";
            // 
            // comb_BELONGTO
            // 
            this.comb_BELONGTO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_BELONGTO.AutoCompletion = true;
            this.comb_BELONGTO.AutoSelect = false;
            this.comb_BELONGTO.DataSource = null;
            this.comb_BELONGTO.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.comb_BELONGTO.IsValueDefault = false;
            this.comb_BELONGTO.Location = new System.Drawing.Point(86, 29);
            this.comb_BELONGTO.MaxDropDownItems = ((short)(5));
            this.comb_BELONGTO.Name = "comb_BELONGTO";
            this.comb_BELONGTO.Size = new System.Drawing.Size(119, 20);
            this.comb_BELONGTO.TabIndex = 25;
            this.comb_BELONGTO.Text = "全部";
            // 
            // lyGroupBox3
            // 
            this.lyGroupBox3.Controls.Add(this.txt_Example);
            this.lyGroupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox3.Location = new System.Drawing.Point(0, 207);
            this.lyGroupBox3.Name = "lyGroupBox3";
            this.lyGroupBox3.Size = new System.Drawing.Size(579, 122);
            this.lyGroupBox3.TabIndex = 3;
            this.lyGroupBox3.TabStop = false;
            this.lyGroupBox3.Text = "模板内容填写规范";
            // 
            // txt_Example
            // 
            this.txt_Example.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_Example.Location = new System.Drawing.Point(3, 17);
            this.txt_Example.Multiline = true;
            this.txt_Example.Name = "txt_Example";
            this.txt_Example.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_Example.Size = new System.Drawing.Size(573, 102);
            this.txt_Example.TabIndex = 45;
            // 
            // lyGroupBox4
            // 
            this.lyGroupBox4.Controls.Add(this.lyTable3);
            this.lyGroupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox4.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox4.Name = "lyGroupBox4";
            this.lyGroupBox4.Size = new System.Drawing.Size(579, 207);
            this.lyGroupBox4.TabIndex = 2;
            this.lyGroupBox4.TabStop = false;
            this.lyGroupBox4.Text = "通知信息设置";
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 4;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.Controls.Add(this.txt2_CONTENT_MODULE, 1, 4);
            this.lyTable3.Controls.Add(this.txt2_TITLE_MODULE, 1, 2);
            this.lyTable3.Controls.Add(this.lyLabel9, 0, 4);
            this.lyTable3.Controls.Add(this.txt2_MODULE_NAME, 3, 0);
            this.lyTable3.Controls.Add(this.txt2_MODULE_CODE, 1, 0);
            this.lyTable3.Controls.Add(this.lyTable4, 0, 6);
            this.lyTable3.Controls.Add(this.lyLabel14, 0, 2);
            this.lyTable3.Controls.Add(this.comb2_IS_ENABLE, 3, 1);
            this.lyTable3.Controls.Add(this.lyLabel8, 2, 1);
            this.lyTable3.Controls.Add(this.comb2_BELONGTO, 1, 1);
            this.lyTable3.Controls.Add(this.lyLabel6, 0, 1);
            this.lyTable3.Controls.Add(this.lyLabel5, 2, 0);
            this.lyTable3.Controls.Add(this.lyLabel4, 0, 0);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 7;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable3.Size = new System.Drawing.Size(573, 187);
            this.lyTable3.TabIndex = 0;
            // 
            // txt2_CONTENT_MODULE
            // 
            this.txt2_CONTENT_MODULE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable3.SetColumnSpan(this.txt2_CONTENT_MODULE, 3);
            this.txt2_CONTENT_MODULE.DisplayName = "模板内容";
            this.txt2_CONTENT_MODULE.Location = new System.Drawing.Point(117, 107);
            this.txt2_CONTENT_MODULE.Multiline = true;
            this.txt2_CONTENT_MODULE.Name = "txt2_CONTENT_MODULE";
            this.txt2_CONTENT_MODULE.Required = true;
            this.lyTable3.SetRowSpan(this.txt2_CONTENT_MODULE, 2);
            this.txt2_CONTENT_MODULE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_CONTENT_MODULE.Size = new System.Drawing.Size(453, 46);
            this.txt2_CONTENT_MODULE.TabIndex = 44;
            // 
            // txt2_TITLE_MODULE
            // 
            this.txt2_TITLE_MODULE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable3.SetColumnSpan(this.txt2_TITLE_MODULE, 3);
            this.txt2_TITLE_MODULE.DisplayName = "模板标题信息";
            this.txt2_TITLE_MODULE.Location = new System.Drawing.Point(117, 55);
            this.txt2_TITLE_MODULE.Multiline = true;
            this.txt2_TITLE_MODULE.Name = "txt2_TITLE_MODULE";
            this.txt2_TITLE_MODULE.Required = true;
            this.lyTable3.SetRowSpan(this.txt2_TITLE_MODULE, 2);
            this.txt2_TITLE_MODULE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_TITLE_MODULE.Size = new System.Drawing.Size(453, 46);
            this.txt2_TITLE_MODULE.TabIndex = 43;
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting7;
            this.lyLabel9.Location = new System.Drawing.Point(22, 111);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(89, 12);
            this.lyLabel9.TabIndex = 26;
            this.lyLabel9.Text = "模板内容信息：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "模板内容信息：";
            // 
            // txt2_MODULE_NAME
            // 
            this.txt2_MODULE_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_MODULE_NAME.DisplayName = "模块名称";
            this.txt2_MODULE_NAME.Location = new System.Drawing.Point(402, 3);
            this.txt2_MODULE_NAME.Name = "txt2_MODULE_NAME";
            this.txt2_MODULE_NAME.Required = true;
            this.txt2_MODULE_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_MODULE_NAME.Size = new System.Drawing.Size(168, 20);
            this.txt2_MODULE_NAME.TabIndex = 42;
            // 
            // txt2_MODULE_CODE
            // 
            this.txt2_MODULE_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_MODULE_CODE.DisplayName = "模块编码";
            this.txt2_MODULE_CODE.Location = new System.Drawing.Point(117, 3);
            this.txt2_MODULE_CODE.Name = "txt2_MODULE_CODE";
            this.txt2_MODULE_CODE.Required = true;
            this.txt2_MODULE_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_MODULE_CODE.Size = new System.Drawing.Size(165, 20);
            this.txt2_MODULE_CODE.TabIndex = 26;
            // 
            // lyTable4
            // 
            this.lyTable4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable4.ColumnCount = 4;
            this.lyTable3.SetColumnSpan(this.lyTable4, 4);
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable4.Controls.Add(this.btn_Clear, 2, 0);
            this.lyTable4.Controls.Add(this.btn_Save, 1, 0);
            this.lyTable4.Location = new System.Drawing.Point(0, 158);
            this.lyTable4.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.Size = new System.Drawing.Size(573, 26);
            this.lyTable4.TabIndex = 3;
            // 
            // btn_Clear
            // 
            this.btn_Clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Clear.Click_date = new System.DateTime(((long)(0)));
            this.btn_Clear.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.btn_Clear.EapControlSet = eapControlSetting8;
            this.btn_Clear.Guid = "";
            this.btn_Clear.Location = new System.Drawing.Point(289, 3);
            this.btn_Clear.Name = "btn_Clear";
            this.btn_Clear.Size = new System.Drawing.Size(94, 20);
            this.btn_Clear.TabIndex = 2;
            this.btn_Clear.Text = "重置(&C)";
            this.btn_Clear.UseVisualStyleBackColor = true;
            this.btn_Clear.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.Click += new System.EventHandler(this.btn_Clear_Click);
            // 
            // btn_Save
            // 
            this.btn_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Save.Click_date = new System.DateTime(((long)(0)));
            this.btn_Save.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.btn_Save.EapControlSet = eapControlSetting9;
            this.btn_Save.Guid = "";
            this.btn_Save.Location = new System.Drawing.Point(189, 3);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(94, 20);
            this.btn_Save.TabIndex = 3;
            this.btn_Save.Text = "保存(&S)";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // lyLabel14
            // 
            this.lyLabel14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel14.AutoSize = true;
            this.lyLabel14.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel14.EapControlSet = eapControlSetting10;
            this.lyLabel14.Location = new System.Drawing.Point(22, 59);
            this.lyLabel14.Name = "lyLabel14";
            this.lyLabel14.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel14.Size = new System.Drawing.Size(89, 12);
            this.lyLabel14.TabIndex = 40;
            this.lyLabel14.Text = "模板标题信息：";
            this.lyLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel14.Value = "模板标题信息：";
            // 
            // comb2_IS_ENABLE
            // 
            this.comb2_IS_ENABLE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb2_IS_ENABLE.AutoCompletion = true;
            this.comb2_IS_ENABLE.AutoSelect = false;
            this.comb2_IS_ENABLE.DataSource = null;
            this.comb2_IS_ENABLE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.comb2_IS_ENABLE.IsValueDefault = false;
            this.comb2_IS_ENABLE.Location = new System.Drawing.Point(402, 29);
            this.comb2_IS_ENABLE.MaxDropDownItems = ((short)(5));
            this.comb2_IS_ENABLE.Name = "comb2_IS_ENABLE";
            this.comb2_IS_ENABLE.Size = new System.Drawing.Size(168, 20);
            this.comb2_IS_ENABLE.TabIndex = 26;
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting11;
            this.lyLabel8.Location = new System.Drawing.Point(331, 33);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(65, 12);
            this.lyLabel8.TabIndex = 26;
            this.lyLabel8.Text = "是否启用：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "是否启用：";
            // 
            // comb2_BELONGTO
            // 
            this.comb2_BELONGTO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb2_BELONGTO.AutoCompletion = true;
            this.comb2_BELONGTO.AutoSelect = false;
            this.comb2_BELONGTO.DataSource = null;
            this.comb2_BELONGTO.DisplayName = "业务模块";
            this.comb2_BELONGTO.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.comb2_BELONGTO.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Visible;
            this.comb2_BELONGTO.IsValueDefault = false;
            this.comb2_BELONGTO.Location = new System.Drawing.Point(117, 29);
            this.comb2_BELONGTO.MaxDropDownItems = ((short)(5));
            this.comb2_BELONGTO.Name = "comb2_BELONGTO";
            this.comb2_BELONGTO.Size = new System.Drawing.Size(165, 20);
            this.comb2_BELONGTO.TabIndex = 26;
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting12;
            this.lyLabel6.Location = new System.Drawing.Point(46, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(65, 12);
            this.lyLabel6.TabIndex = 26;
            this.lyLabel6.Text = "业务模块：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "业务模块：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting13;
            this.lyLabel5.Location = new System.Drawing.Point(331, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 26;
            this.lyLabel5.Text = "模板名称：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "模板名称：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting14;
            this.lyLabel4.Location = new System.Drawing.Point(46, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 26;
            this.lyLabel4.Text = "模板编码：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "模板编码：";
            // 
            // FrmSysNotifyTemplateSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "FrmSysNotifyTemplateSet";
            this.Text = "通知模板设置";
            this.Load += new System.EventHandler(this.FrmSysNotifyTemplateSet_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyGroupBox3.ResumeLayout(false);
            this.lyGroupBox4.ResumeLayout(false);
            this.lyTable3.ResumeLayout(false);
            this.lyTable3.PerformLayout();
            this.lyTable4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_MODULE_CODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_MODULE_NAME;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYButton btn_Query;
        private VELTALIX.Framework.Controls.LYCombox2 comb_IS_ENABLE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 comb_BELONGTO;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox4;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_MODULE_NAME;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_MODULE_CODE;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYButton btn_Clear;
        private VELTALIX.Framework.Controls.LYButton btn_Save;
        private VELTALIX.Framework.Controls.LYLabel lyLabel14;
        private VELTALIX.Framework.Controls.LYCombox2 comb2_IS_ENABLE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYCombox2 comb2_BELONGTO;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_TITLE_MODULE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_CONTENT_MODULE;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox3;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_Example;
    }
}
