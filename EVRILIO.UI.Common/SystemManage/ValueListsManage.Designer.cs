namespace EVRILIO.UI.Common.SystemManage
{
    partial class ValueListsManage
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueListsManage));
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lyGroupBox4 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.comb_IS_ENABLE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_TYPE_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_TYPE_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.chd1_IS_SYSTEM = new VELTALIX.Framework.Controls.LYCheckBox();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Query = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox3 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid2 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Save = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Clear = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt2_TYPE_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt2_TYPE_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.comb2_BRAND = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.chd2_IS_ENABLE = new VELTALIX.Framework.Controls.LYCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lyGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid2)).BeginInit();
            this.lyTable4.SuspendLayout();
            this.lyTable3.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox4);
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lyGroupBox3);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 510;
            this.splitContainer1.TabIndex = 10;
            // 
            // lyGroupBox4
            // 
            this.lyGroupBox4.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox4.Location = new System.Drawing.Point(0, 72);
            this.lyGroupBox4.Name = "lyGroupBox4";
            this.lyGroupBox4.Size = new System.Drawing.Size(510, 658);
            this.lyGroupBox4.TabIndex = 4;
            this.lyGroupBox4.TabStop = false;
            this.lyGroupBox4.Text = "值列表信息";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(504, 638);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 0;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(510, 72);
            this.lyGroupBox1.TabIndex = 3;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "值列表信息查询";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
            this.lyTable1.Controls.Add(this.comb_IS_ENABLE, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel7, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 0);
            this.lyTable1.Controls.Add(this.txt_TYPE_CODE, 1, 0);
            this.lyTable1.Controls.Add(this.txt_TYPE_NAME, 3, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 2, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(504, 52);
            this.lyTable1.TabIndex = 0;
            // 
            // comb_IS_ENABLE
            // 
            this.comb_IS_ENABLE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_IS_ENABLE.AutoCompletion = true;
            this.comb_IS_ENABLE.AutoSelect = false;
            this.comb_IS_ENABLE.DataSource = null;
            this.comb_IS_ENABLE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_IS_ENABLE.IsValueDefault = false;
            this.comb_IS_ENABLE.Location = new System.Drawing.Point(93, 29);
            this.comb_IS_ENABLE.Name = "comb_IS_ENABLE";
            this.comb_IS_ENABLE.Size = new System.Drawing.Size(155, 20);
            this.comb_IS_ENABLE.TabIndex = 23;
            this.comb_IS_ENABLE.Text = "全部";
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting1;
            this.lyLabel1.Location = new System.Drawing.Point(22, 33);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 17;
            this.lyLabel1.Text = "是否启用：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "是否启用：";
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting2;
            this.lyLabel7.Location = new System.Drawing.Point(261, 7);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(77, 12);
            this.lyLabel7.TabIndex = 15;
            this.lyLabel7.Text = "值列表名称：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "值列表名称：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting3;
            this.lyLabel2.Location = new System.Drawing.Point(10, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(77, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "值列表编码：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "值列表编码：";
            // 
            // txt_TYPE_CODE
            // 
            this.txt_TYPE_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_TYPE_CODE.Location = new System.Drawing.Point(93, 3);
            this.txt_TYPE_CODE.Name = "txt_TYPE_CODE";
            this.txt_TYPE_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_TYPE_CODE.Size = new System.Drawing.Size(155, 20);
            this.txt_TYPE_CODE.TabIndex = 14;
            // 
            // txt_TYPE_NAME
            // 
            this.txt_TYPE_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_TYPE_NAME.Location = new System.Drawing.Point(344, 3);
            this.txt_TYPE_NAME.Name = "txt_TYPE_NAME";
            this.txt_TYPE_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_TYPE_NAME.Size = new System.Drawing.Size(157, 20);
            this.txt_TYPE_NAME.TabIndex = 16;
            // 
            // lyTable2
            // 
            this.lyTable2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable2.ColumnCount = 3;
            this.lyTable1.SetColumnSpan(this.lyTable2, 2);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.chd1_IS_SYSTEM, 0, 0);
            this.lyTable2.Controls.Add(this.btn_Reset, 2, 0);
            this.lyTable2.Controls.Add(this.btn_Query, 1, 0);
            this.lyTable2.Location = new System.Drawing.Point(251, 26);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(253, 26);
            this.lyTable2.TabIndex = 3;
            // 
            // chd1_IS_SYSTEM
            // 
            this.chd1_IS_SYSTEM.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chd1_IS_SYSTEM.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.chd1_IS_SYSTEM.EapControlSet = eapControlSetting4;
            this.chd1_IS_SYSTEM.IsShowThousandSymbol = false;
            this.chd1_IS_SYSTEM.Location = new System.Drawing.Point(3, 3);
            this.chd1_IS_SYSTEM.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.chd1_IS_SYSTEM.Name = "chd1_IS_SYSTEM";
            this.chd1_IS_SYSTEM.Required = false;
            this.chd1_IS_SYSTEM.Size = new System.Drawing.Size(84, 20);
            this.chd1_IS_SYSTEM.TabIndex = 18;
            this.chd1_IS_SYSTEM.Text = "是否内置";
            this.chd1_IS_SYSTEM.Value = null;
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting5;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(176, 3);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(74, 20);
            this.btn_Reset.TabIndex = 1;
            this.btn_Reset.Text = "重置(R)";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // btn_Query
            // 
            this.btn_Query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Query.Click_date = new System.DateTime(((long)(0)));
            this.btn_Query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.btn_Query.EapControlSet = eapControlSetting6;
            this.btn_Query.Guid = "";
            this.btn_Query.Location = new System.Drawing.Point(96, 3);
            this.btn_Query.Name = "btn_Query";
            this.btn_Query.Size = new System.Drawing.Size(74, 20);
            this.btn_Query.TabIndex = 0;
            this.btn_Query.Text = "查询(Q)";
            this.btn_Query.UseVisualStyleBackColor = true;
            this.btn_Query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.Click += new System.EventHandler(this.btn_Query_Click);
            // 
            // lyGroupBox3
            // 
            this.lyGroupBox3.Controls.Add(this.lyFlexGrid2);
            this.lyGroupBox3.Controls.Add(this.lyTable4);
            this.lyGroupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox3.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox3.Name = "lyGroupBox3";
            this.lyGroupBox3.Size = new System.Drawing.Size(494, 411);
            this.lyGroupBox3.TabIndex = 5;
            this.lyGroupBox3.TabStop = false;
            this.lyGroupBox3.Text = "值列表值信息";
            // 
            // lyFlexGrid2
            // 
            this.lyFlexGrid2.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid2.GridPager = null;
            this.lyFlexGrid2.IndexColName = null;
            this.lyFlexGrid2.IsPaste = true;
            this.lyFlexGrid2.Location = new System.Drawing.Point(3, 95);
            this.lyFlexGrid2.Name = "lyFlexGrid2";
            this.lyFlexGrid2.Rows.DefaultSize = 20;
            this.lyFlexGrid2.Size = new System.Drawing.Size(488, 313);
            this.lyFlexGrid2.StyleInfo = resources.GetString("lyFlexGrid2.StyleInfo");
            this.lyFlexGrid2.TabIndex = 2;
            this.lyFlexGrid2.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid2.DoubleClick += new System.EventHandler(this.lyFlexGrid2_DoubleClick);
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 4;
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable4.Controls.Add(this.lyTable3, 0, 2);
            this.lyTable4.Controls.Add(this.lyLabel3, 0, 0);
            this.lyTable4.Controls.Add(this.lyLabel4, 2, 0);
            this.lyTable4.Controls.Add(this.lyLabel5, 0, 1);
            this.lyTable4.Controls.Add(this.txt2_TYPE_CODE, 1, 0);
            this.lyTable4.Controls.Add(this.txt2_TYPE_NAME, 3, 0);
            this.lyTable4.Controls.Add(this.comb2_BRAND, 1, 1);
            this.lyTable4.Controls.Add(this.chd2_IS_ENABLE, 2, 1);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable4.Location = new System.Drawing.Point(3, 17);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 3;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.Size = new System.Drawing.Size(488, 78);
            this.lyTable4.TabIndex = 1;
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 3;
            this.lyTable4.SetColumnSpan(this.lyTable3, 4);
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable3.Controls.Add(this.btn_Save, 2, 0);
            this.lyTable3.Controls.Add(this.btn_Clear, 1, 0);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(0, 52);
            this.lyTable3.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 1;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable3.Size = new System.Drawing.Size(488, 26);
            this.lyTable3.TabIndex = 7;
            // 
            // btn_Save
            // 
            this.btn_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Save.Click_date = new System.DateTime(((long)(0)));
            this.btn_Save.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.btn_Save.EapControlSet = eapControlSetting7;
            this.btn_Save.Guid = "";
            this.btn_Save.Location = new System.Drawing.Point(411, 3);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(74, 20);
            this.btn_Save.TabIndex = 5;
            this.btn_Save.Text = "保存(S)";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // btn_Clear
            // 
            this.btn_Clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Clear.Click_date = new System.DateTime(((long)(0)));
            this.btn_Clear.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.btn_Clear.EapControlSet = eapControlSetting8;
            this.btn_Clear.Guid = "";
            this.btn_Clear.Location = new System.Drawing.Point(331, 3);
            this.btn_Clear.Name = "btn_Clear";
            this.btn_Clear.Size = new System.Drawing.Size(74, 20);
            this.btn_Clear.TabIndex = 0;
            this.btn_Clear.Text = "清除(&C)";
            this.btn_Clear.UseVisualStyleBackColor = true;
            this.btn_Clear.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.Click += new System.EventHandler(this.btn_Clear_Click);
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting9;
            this.lyLabel3.Location = new System.Drawing.Point(17, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(77, 12);
            this.lyLabel3.TabIndex = 0;
            this.lyLabel3.Text = "值列表编码：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "值列表编码：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting10;
            this.lyLabel4.Location = new System.Drawing.Point(260, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(77, 12);
            this.lyLabel4.TabIndex = 1;
            this.lyLabel4.Text = "值列表名称：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "值列表名称：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting11;
            this.lyLabel5.Location = new System.Drawing.Point(53, 33);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(41, 12);
            this.lyLabel5.TabIndex = 8;
            this.lyLabel5.Text = "品牌：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "品牌：";
            // 
            // txt2_TYPE_CODE
            // 
            this.txt2_TYPE_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_TYPE_CODE.DisplayName = "岗位编码";
            this.txt2_TYPE_CODE.Location = new System.Drawing.Point(100, 3);
            this.txt2_TYPE_CODE.Name = "txt2_TYPE_CODE";
            this.txt2_TYPE_CODE.Required = true;
            this.txt2_TYPE_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_TYPE_CODE.Size = new System.Drawing.Size(140, 20);
            this.txt2_TYPE_CODE.TabIndex = 7;
            // 
            // txt2_TYPE_NAME
            // 
            this.txt2_TYPE_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_TYPE_NAME.DisplayName = "岗位名称";
            this.txt2_TYPE_NAME.Location = new System.Drawing.Point(343, 3);
            this.txt2_TYPE_NAME.Name = "txt2_TYPE_NAME";
            this.txt2_TYPE_NAME.Required = true;
            this.txt2_TYPE_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_TYPE_NAME.Size = new System.Drawing.Size(142, 20);
            this.txt2_TYPE_NAME.TabIndex = 13;
            // 
            // comb2_BRAND
            // 
            this.comb2_BRAND.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb2_BRAND.AutoCompletion = true;
            this.comb2_BRAND.AutoSelect = false;
            this.comb2_BRAND.DataSource = null;
            this.comb2_BRAND.DisplayName = "组织类型";
            this.comb2_BRAND.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb2_BRAND.IsValueDefault = false;
            this.comb2_BRAND.Location = new System.Drawing.Point(100, 29);
            this.comb2_BRAND.Name = "comb2_BRAND";
            this.comb2_BRAND.Size = new System.Drawing.Size(140, 20);
            this.comb2_BRAND.TabIndex = 14;
            // 
            // chd2_IS_ENABLE
            // 
            this.chd2_IS_ENABLE.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chd2_IS_ENABLE.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.chd2_IS_ENABLE.EapControlSet = eapControlSetting12;
            this.chd2_IS_ENABLE.IsShowThousandSymbol = false;
            this.chd2_IS_ENABLE.Location = new System.Drawing.Point(246, 29);
            this.chd2_IS_ENABLE.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.chd2_IS_ENABLE.Name = "chd2_IS_ENABLE";
            this.chd2_IS_ENABLE.Required = false;
            this.chd2_IS_ENABLE.Size = new System.Drawing.Size(91, 20);
            this.chd2_IS_ENABLE.TabIndex = 16;
            this.chd2_IS_ENABLE.Text = "是否启用";
            this.chd2_IS_ENABLE.Value = null;
            // 
            // ValueListsManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "ValueListsManage";
            this.Text = "值列表维护";
            this.Load += new System.EventHandler(this.ValueListsManage_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lyGroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid2)).EndInit();
            this.lyTable4.ResumeLayout(false);
            this.lyTable4.PerformLayout();
            this.lyTable3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox4;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYButton btn_Query;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_TYPE_CODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_TYPE_NAME;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYButton btn_Save;
        private VELTALIX.Framework.Controls.LYButton btn_Clear;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox3;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid2;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_TYPE_CODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_TYPE_NAME;
        private VELTALIX.Framework.Controls.LYCheckBox chd2_IS_ENABLE;
        private VELTALIX.Framework.Controls.LYCheckBox chd1_IS_SYSTEM;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYCombox2 comb2_BRAND;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYCombox2 comb_IS_ENABLE;
    }
}
