namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmSysNotyfyAccount
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSysNotyfyAccount));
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.comb_ORG_TYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_ORG_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_ORG_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Query = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.comb_IS_ENABLE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.txt_ACCOUNT_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyGroupBox4 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.txt2_ORG_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Clear = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Save = new VELTALIX.Framework.Controls.LYButton();
            this.comb2_ORG_TYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.comb2_IS_ENABLE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.sel2_ORG_CODE = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel11 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt2_IP_ADDR = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel12 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt2_ACCOUNT_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel13 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt2_PORT = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt2_PSWD = new VELTALIX.Framework.Controls.LYTextBox2();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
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
            this.splitContainer1.Panel2.Controls.Add(this.lyGroupBox4);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 447;
            this.splitContainer1.TabIndex = 1;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 98);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(447, 632);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "短信账户信息显示";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(441, 612);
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
            this.lyGroupBox1.Size = new System.Drawing.Size(447, 98);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "短信账户信息查询";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.Controls.Add(this.comb_ORG_TYPE, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel9, 0, 1);
            this.lyTable1.Controls.Add(this.txt_ORG_CODE, 1, 0);
            this.lyTable1.Controls.Add(this.txt_ORG_NAME, 3, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 2, 2);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 2);
            this.lyTable1.Controls.Add(this.comb_IS_ENABLE, 1, 2);
            this.lyTable1.Controls.Add(this.txt_ACCOUNT_NAME, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel7, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel3, 2, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(441, 78);
            this.lyTable1.TabIndex = 1;
            // 
            // comb_ORG_TYPE
            // 
            this.comb_ORG_TYPE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_ORG_TYPE.AutoCompletion = true;
            this.comb_ORG_TYPE.AutoSelect = false;
            this.comb_ORG_TYPE.DataSource = null;
            this.comb_ORG_TYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_ORG_TYPE.IsValueDefault = false;
            this.comb_ORG_TYPE.Location = new System.Drawing.Point(91, 29);
            this.comb_ORG_TYPE.Name = "comb_ORG_TYPE";
            this.comb_ORG_TYPE.Size = new System.Drawing.Size(126, 20);
            this.comb_ORG_TYPE.TabIndex = 46;
            this.comb_ORG_TYPE.Text = "全部";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting1;
            this.lyLabel9.Location = new System.Drawing.Point(20, 33);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(65, 12);
            this.lyLabel9.TabIndex = 45;
            this.lyLabel9.Text = "组织类型：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "组织类型：";
            // 
            // txt_ORG_CODE
            // 
            this.txt_ORG_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_ORG_CODE.Location = new System.Drawing.Point(91, 3);
            this.txt_ORG_CODE.Name = "txt_ORG_CODE";
            this.txt_ORG_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_ORG_CODE.Size = new System.Drawing.Size(126, 20);
            this.txt_ORG_CODE.TabIndex = 14;
            // 
            // txt_ORG_NAME
            // 
            this.txt_ORG_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_ORG_NAME.Location = new System.Drawing.Point(311, 3);
            this.txt_ORG_NAME.Name = "txt_ORG_NAME";
            this.txt_ORG_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_ORG_NAME.Size = new System.Drawing.Size(127, 20);
            this.txt_ORG_NAME.TabIndex = 16;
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
            this.lyTable2.Location = new System.Drawing.Point(220, 52);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(221, 26);
            this.lyTable2.TabIndex = 3;
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting2;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(144, 3);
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
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.btn_Query.EapControlSet = eapControlSetting3;
            this.btn_Query.Guid = "";
            this.btn_Query.Location = new System.Drawing.Point(64, 3);
            this.btn_Query.Name = "btn_Query";
            this.btn_Query.Size = new System.Drawing.Size(74, 20);
            this.btn_Query.TabIndex = 0;
            this.btn_Query.Text = "查询(&Q)";
            this.btn_Query.UseVisualStyleBackColor = true;
            this.btn_Query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.Click += new System.EventHandler(this.btn_Query_Click);
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting4;
            this.lyLabel1.Location = new System.Drawing.Point(20, 59);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 17;
            this.lyLabel1.Text = "是否启用：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "是否启用：";
            // 
            // comb_IS_ENABLE
            // 
            this.comb_IS_ENABLE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_IS_ENABLE.AutoCompletion = true;
            this.comb_IS_ENABLE.AutoSelect = false;
            this.comb_IS_ENABLE.DataSource = null;
            this.comb_IS_ENABLE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_IS_ENABLE.IsValueDefault = false;
            this.comb_IS_ENABLE.Location = new System.Drawing.Point(91, 55);
            this.comb_IS_ENABLE.Name = "comb_IS_ENABLE";
            this.comb_IS_ENABLE.Size = new System.Drawing.Size(126, 20);
            this.comb_IS_ENABLE.TabIndex = 23;
            this.comb_IS_ENABLE.Text = "全部";
            // 
            // txt_ACCOUNT_NAME
            // 
            this.txt_ACCOUNT_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_ACCOUNT_NAME.Location = new System.Drawing.Point(311, 29);
            this.txt_ACCOUNT_NAME.Name = "txt_ACCOUNT_NAME";
            this.txt_ACCOUNT_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_ACCOUNT_NAME.Size = new System.Drawing.Size(127, 20);
            this.txt_ACCOUNT_NAME.TabIndex = 43;
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting5;
            this.lyLabel7.Location = new System.Drawing.Point(20, 7);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 15;
            this.lyLabel7.Text = "组织编码：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "组织编码：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting6;
            this.lyLabel2.Location = new System.Drawing.Point(240, 33);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "账户名称：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "账户名称：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting7;
            this.lyLabel3.Location = new System.Drawing.Point(240, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 24;
            this.lyLabel3.Text = "组织名称：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "组织名称：";
            // 
            // lyGroupBox4
            // 
            this.lyGroupBox4.Controls.Add(this.lyTable3);
            this.lyGroupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox4.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox4.Name = "lyGroupBox4";
            this.lyGroupBox4.Size = new System.Drawing.Size(557, 178);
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
            this.lyTable3.Controls.Add(this.txt2_ORG_NAME, 3, 0);
            this.lyTable3.Controls.Add(this.lyTable4, 0, 5);
            this.lyTable3.Controls.Add(this.sel2_ORG_CODE, 1, 1);
            this.lyTable3.Controls.Add(this.lyLabel4, 0, 1);
            this.lyTable3.Controls.Add(this.lyLabel5, 2, 0);
            this.lyTable3.Controls.Add(this.lyLabel10, 0, 4);
            this.lyTable3.Controls.Add(this.comb2_IS_ENABLE, 1, 4);
            this.lyTable3.Controls.Add(this.lyLabel11, 0, 3);
            this.lyTable3.Controls.Add(this.txt2_IP_ADDR, 1, 3);
            this.lyTable3.Controls.Add(this.lyLabel12, 2, 3);
            this.lyTable3.Controls.Add(this.lyLabel8, 0, 2);
            this.lyTable3.Controls.Add(this.txt2_ACCOUNT_NAME, 1, 2);
            this.lyTable3.Controls.Add(this.lyLabel13, 2, 2);
            this.lyTable3.Controls.Add(this.txt2_PORT, 3, 3);
            this.lyTable3.Controls.Add(this.txt2_PSWD, 3, 2);
            this.lyTable3.Controls.Add(this.lyLabel6, 0, 0);
            this.lyTable3.Controls.Add(this.comb2_ORG_TYPE, 1, 0);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 6;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable3.Size = new System.Drawing.Size(551, 158);
            this.lyTable3.TabIndex = 0;
            // 
            // txt2_ORG_NAME
            // 
            this.txt2_ORG_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_ORG_NAME.DisplayName = "组织名称";
            this.txt2_ORG_NAME.Enabled = false;
            this.txt2_ORG_NAME.Location = new System.Drawing.Point(388, 3);
            this.txt2_ORG_NAME.Name = "txt2_ORG_NAME";
            this.txt2_ORG_NAME.Required = true;
            this.txt2_ORG_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_ORG_NAME.Size = new System.Drawing.Size(160, 20);
            this.txt2_ORG_NAME.TabIndex = 42;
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
            this.lyTable4.Controls.Add(this.btn_Clear, 1, 0);
            this.lyTable4.Controls.Add(this.btn_Save, 2, 0);
            this.lyTable4.Location = new System.Drawing.Point(0, 131);
            this.lyTable4.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.Size = new System.Drawing.Size(551, 26);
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
            this.btn_Clear.Location = new System.Drawing.Point(178, 3);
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
            this.btn_Save.Location = new System.Drawing.Point(278, 3);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(94, 20);
            this.btn_Save.TabIndex = 3;
            this.btn_Save.Text = "保存(&S)";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // comb2_ORG_TYPE
            // 
            this.comb2_ORG_TYPE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb2_ORG_TYPE.AutoCompletion = true;
            this.comb2_ORG_TYPE.AutoSelect = false;
            this.comb2_ORG_TYPE.DataSource = null;
            this.comb2_ORG_TYPE.DisplayName = "组织类型";
            this.comb2_ORG_TYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb2_ORG_TYPE.IsValueDefault = false;
            this.comb2_ORG_TYPE.Location = new System.Drawing.Point(113, 3);
            this.comb2_ORG_TYPE.Name = "comb2_ORG_TYPE";
            this.comb2_ORG_TYPE.Required = true;
            this.comb2_ORG_TYPE.Size = new System.Drawing.Size(159, 20);
            this.comb2_ORG_TYPE.TabIndex = 26;
            this.comb2_ORG_TYPE.SelectedValueChanged += new System.EventHandler(this.comb2_ORG_TYPE_SelectedValueChanged);
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting10;
            this.lyLabel6.Location = new System.Drawing.Point(42, 7);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(65, 12);
            this.lyLabel6.TabIndex = 26;
            this.lyLabel6.Text = "组织类型：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "组织类型：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting11;
            this.lyLabel5.Location = new System.Drawing.Point(317, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 26;
            this.lyLabel5.Text = "组织名称：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "组织名称：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting12;
            this.lyLabel4.Location = new System.Drawing.Point(42, 33);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 26;
            this.lyLabel4.Text = "组织编码：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "组织编码：";
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting13;
            this.lyLabel10.Location = new System.Drawing.Point(42, 111);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(65, 12);
            this.lyLabel10.TabIndex = 26;
            this.lyLabel10.Text = "是否启用：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "是否启用：";
            // 
            // comb2_IS_ENABLE
            // 
            this.comb2_IS_ENABLE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb2_IS_ENABLE.AutoCompletion = true;
            this.comb2_IS_ENABLE.AutoSelect = false;
            this.comb2_IS_ENABLE.DataSource = null;
            this.comb2_IS_ENABLE.DisplayName = "启用状态";
            this.comb2_IS_ENABLE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb2_IS_ENABLE.IsValueDefault = false;
            this.comb2_IS_ENABLE.Location = new System.Drawing.Point(113, 107);
            this.comb2_IS_ENABLE.Name = "comb2_IS_ENABLE";
            this.comb2_IS_ENABLE.Required = true;
            this.comb2_IS_ENABLE.Size = new System.Drawing.Size(159, 20);
            this.comb2_IS_ENABLE.TabIndex = 26;
            // 
            // sel2_ORG_CODE
            // 
            this.sel2_ORG_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sel2_ORG_CODE.DisplayName = "组织编码";
            this.sel2_ORG_CODE.Location = new System.Drawing.Point(113, 29);
            this.sel2_ORG_CODE.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Normal;
            this.sel2_ORG_CODE.Name = "sel2_ORG_CODE";
            this.sel2_ORG_CODE.Required = true;
            this.sel2_ORG_CODE.Size = new System.Drawing.Size(159, 20);
            this.sel2_ORG_CODE.TabIndex = 43;
            this.sel2_ORG_CODE.Value = null;
            this.sel2_ORG_CODE.Click += new System.EventHandler(this.sel2_ORG_CODE_Click);
            // 
            // lyLabel11
            // 
            this.lyLabel11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyLabel11.EapControlSet = eapControlSetting14;
            this.lyLabel11.Location = new System.Drawing.Point(42, 85);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel11.Size = new System.Drawing.Size(65, 12);
            this.lyLabel11.TabIndex = 26;
            this.lyLabel11.Text = "服务器IP：";
            this.lyLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel11.Value = "服务器IP：";
            // 
            // txt2_IP_ADDR
            // 
            this.txt2_IP_ADDR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_IP_ADDR.DisplayName = "服务器IP地址";
            this.txt2_IP_ADDR.Location = new System.Drawing.Point(113, 81);
            this.txt2_IP_ADDR.Name = "txt2_IP_ADDR";
            this.txt2_IP_ADDR.Required = true;
            this.txt2_IP_ADDR.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_IP_ADDR.Size = new System.Drawing.Size(159, 20);
            this.txt2_IP_ADDR.TabIndex = 42;
            // 
            // lyLabel12
            // 
            this.lyLabel12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting15;
            this.lyLabel12.Location = new System.Drawing.Point(341, 85);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel12.Size = new System.Drawing.Size(41, 12);
            this.lyLabel12.TabIndex = 26;
            this.lyLabel12.Text = "端口：";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel12.Value = "端口：";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting16;
            this.lyLabel8.Location = new System.Drawing.Point(42, 59);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(65, 12);
            this.lyLabel8.TabIndex = 26;
            this.lyLabel8.Text = "账户名称：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "账户名称：";
            // 
            // txt2_ACCOUNT_NAME
            // 
            this.txt2_ACCOUNT_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_ACCOUNT_NAME.DisplayName = "账户名称";
            this.txt2_ACCOUNT_NAME.Location = new System.Drawing.Point(113, 55);
            this.txt2_ACCOUNT_NAME.Name = "txt2_ACCOUNT_NAME";
            this.txt2_ACCOUNT_NAME.Required = true;
            this.txt2_ACCOUNT_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_ACCOUNT_NAME.Size = new System.Drawing.Size(159, 20);
            this.txt2_ACCOUNT_NAME.TabIndex = 42;
            // 
            // lyLabel13
            // 
            this.lyLabel13.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.lyLabel13.EapControlSet = eapControlSetting17;
            this.lyLabel13.Location = new System.Drawing.Point(317, 59);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel13.Size = new System.Drawing.Size(65, 12);
            this.lyLabel13.TabIndex = 26;
            this.lyLabel13.Text = "账户密码：";
            this.lyLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel13.Value = "账户密码：";
            // 
            // txt2_PORT
            // 
            this.txt2_PORT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_PORT.DisplayName = "端口";
            this.txt2_PORT.Location = new System.Drawing.Point(388, 81);
            this.txt2_PORT.Name = "txt2_PORT";
            this.txt2_PORT.Required = true;
            this.txt2_PORT.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_PORT.Size = new System.Drawing.Size(160, 20);
            this.txt2_PORT.TabIndex = 42;
            // 
            // txt2_PSWD
            // 
            this.txt2_PSWD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt2_PSWD.DisplayName = "账户密码";
            this.txt2_PSWD.Location = new System.Drawing.Point(388, 55);
            this.txt2_PSWD.Name = "txt2_PSWD";
            this.txt2_PSWD.Required = true;
            this.txt2_PSWD.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt2_PSWD.Size = new System.Drawing.Size(160, 20);
            this.txt2_PSWD.TabIndex = 42;
            // 
            // FrmSysNotyfyAccount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "FrmSysNotyfyAccount";
            this.Text = "短信账户管理";
            this.Load += new System.EventHandler(this.FrmSysNotyfyAccount_Load);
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
        private VELTALIX.Framework.Controls.LYTextBox2 txt_ORG_CODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_ORG_NAME;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYButton btn_Query;
        private VELTALIX.Framework.Controls.LYCombox2 comb_IS_ENABLE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox4;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_ORG_NAME;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYButton btn_Clear;
        private VELTALIX.Framework.Controls.LYButton btn_Save;
        private VELTALIX.Framework.Controls.LYCombox2 comb2_IS_ENABLE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYCombox2 comb2_ORG_TYPE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_ACCOUNT_NAME;
        private VELTALIX.Framework.Controls.LYCombox2 comb_ORG_TYPE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_ACCOUNT_NAME;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYLabel lyLabel11;
        private VELTALIX.Framework.Controls.LYLabel lyLabel12;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_IP_ADDR;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_PSWD;
        private VELTALIX.Framework.Controls.LYSelectWindow sel2_ORG_CODE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel13;
        private VELTALIX.Framework.Controls.LYTextBox2 txt2_PORT;
    }
}
