namespace EVRILIO.UI.Common.SystemManage
{
    partial class CYVATRA_UserOnLine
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CYVATRA_UserOnLine));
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.txt_ORG_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.组织名称 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.comb_ORG_TYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_USER_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_DEPT_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_EMP_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_query = new VELTALIX.Framework.Controls.LYButton();
            this.btn_reset = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.btn_ExcelDetail = new VELTALIX.Framework.Controls.LYButton();
            this.btn_query2 = new VELTALIX.Framework.Controls.LYButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.lyGridPager2 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyFlexGrid2 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chart2 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.lyTable3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.lyTable4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid2)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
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
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 510;
            this.splitContainer1.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lyTable3);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 126);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(510, 604);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "使用系统的用户列表";
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 1;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable3.Controls.Add(this.lyGridPager1, 0, 0);
            this.lyTable3.Controls.Add(this.lyFlexGrid1, 0, 1);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 2;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable3.Size = new System.Drawing.Size(504, 584);
            this.lyTable3.TabIndex = 2;
            // 
            // lyGridPager1
            // 
            this.lyGridPager1.AddImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage")));
            this.lyGridPager1.AddImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage_F")));
            this.lyGridPager1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyGridPager1.BackColor = System.Drawing.Color.Transparent;
            this.lyGridPager1.Caption = "[;];;/;;";
            this.lyGridPager1.DeleteImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage")));
            this.lyGridPager1.DeleteImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage_F")));
            this.lyGridPager1.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.Simple;
            this.lyGridPager1.FirstPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.FirstPageDisableImage")));
            this.lyGridPager1.FirstPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.FirstPageImage")));
            this.lyGridPager1.FlexGrid = this.lyFlexGrid1;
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
            this.lyGridPager1.Size = new System.Drawing.Size(498, 17);
            this.lyGridPager1.TabIndex = 0;
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid1.GridPager = null;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(3, 26);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(498, 555);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 1;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.Click += new System.EventHandler(this.lyFlexGrid1_Click);
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(510, 126);
            this.lyGroupBox1.TabIndex = 1;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Controls.Add(this.txt_ORG_NAME, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 2, 1);
            this.lyTable1.Controls.Add(this.组织名称, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 0);
            this.lyTable1.Controls.Add(this.comb_ORG_TYPE, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 2);
            this.lyTable1.Controls.Add(this.lyLabel4, 0, 1);
            this.lyTable1.Controls.Add(this.txt_USER_NAME, 1, 2);
            this.lyTable1.Controls.Add(this.txt_DEPT_NAME, 1, 1);
            this.lyTable1.Controls.Add(this.txt_EMP_NAME, 3, 1);
            this.lyTable1.Controls.Add(this.lyTable2, 0, 3);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 4;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(504, 106);
            this.lyTable1.TabIndex = 1;
            // 
            // txt_ORG_NAME
            // 
            this.txt_ORG_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_ORG_NAME.Location = new System.Drawing.Point(354, 3);
            this.txt_ORG_NAME.Name = "txt_ORG_NAME";
            this.txt_ORG_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_ORG_NAME.Size = new System.Drawing.Size(147, 20);
            this.txt_ORG_NAME.TabIndex = 2;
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
            this.lyLabel1.Location = new System.Drawing.Point(295, 33);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(53, 12);
            this.lyLabel1.TabIndex = 5;
            this.lyLabel1.Text = "员工名：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "员工名：";
            // 
            // 组织名称
            // 
            this.组织名称.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.组织名称.AutoSize = true;
            this.组织名称.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.组织名称.EapControlSet = eapControlSetting2;
            this.组织名称.Location = new System.Drawing.Point(295, 7);
            this.组织名称.Name = "组织名称";
            this.组织名称.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.组织名称.Size = new System.Drawing.Size(53, 12);
            this.组织名称.TabIndex = 0;
            this.组织名称.Text = "组织名：";
            this.组织名称.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.组织名称.Value = "组织名：";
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
            this.lyLabel3.Location = new System.Drawing.Point(32, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 6;
            this.lyLabel3.Text = "组织类型：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "组织类型：";
            // 
            // comb_ORG_TYPE
            // 
            this.comb_ORG_TYPE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_ORG_TYPE.AutoCompletion = true;
            this.comb_ORG_TYPE.AutoSelect = false;
            this.comb_ORG_TYPE.DataSource = null;
            this.comb_ORG_TYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_ORG_TYPE.IsValueDefault = false;
            this.comb_ORG_TYPE.Location = new System.Drawing.Point(103, 3);
            this.comb_ORG_TYPE.MaxDropDownItems = ((short)(5));
            this.comb_ORG_TYPE.Name = "comb_ORG_TYPE";
            this.comb_ORG_TYPE.Size = new System.Drawing.Size(145, 20);
            this.comb_ORG_TYPE.TabIndex = 1;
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
            this.lyLabel2.Location = new System.Drawing.Point(44, 59);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(53, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "用户名：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "用户名：";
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
            this.lyLabel4.Location = new System.Drawing.Point(32, 33);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 6;
            this.lyLabel4.Text = "直属部门：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "直属部门：";
            // 
            // txt_USER_NAME
            // 
            this.txt_USER_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_USER_NAME.Location = new System.Drawing.Point(103, 55);
            this.txt_USER_NAME.Name = "txt_USER_NAME";
            this.txt_USER_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_USER_NAME.Size = new System.Drawing.Size(145, 20);
            this.txt_USER_NAME.TabIndex = 5;
            // 
            // txt_DEPT_NAME
            // 
            this.txt_DEPT_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_DEPT_NAME.Location = new System.Drawing.Point(103, 29);
            this.txt_DEPT_NAME.Name = "txt_DEPT_NAME";
            this.txt_DEPT_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_DEPT_NAME.Size = new System.Drawing.Size(145, 20);
            this.txt_DEPT_NAME.TabIndex = 3;
            // 
            // txt_EMP_NAME
            // 
            this.txt_EMP_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_EMP_NAME.Location = new System.Drawing.Point(354, 29);
            this.txt_EMP_NAME.Name = "txt_EMP_NAME";
            this.txt_EMP_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_EMP_NAME.Size = new System.Drawing.Size(147, 20);
            this.txt_EMP_NAME.TabIndex = 4;
            // 
            // lyTable2
            // 
            this.lyTable2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable2.ColumnCount = 6;
            this.lyTable1.SetColumnSpan(this.lyTable2, 4);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.btn_query, 1, 0);
            this.lyTable2.Controls.Add(this.btn_reset, 3, 0);
            this.lyTable2.Controls.Add(this.lyButton1, 4, 0);
            this.lyTable2.Controls.Add(this.btn_ExcelDetail, 5, 0);
            this.lyTable2.Controls.Add(this.btn_query2, 2, 0);
            this.lyTable2.Location = new System.Drawing.Point(0, 78);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(504, 28);
            this.lyTable2.TabIndex = 4;
            // 
            // btn_query
            // 
            this.btn_query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_query.Click_date = new System.DateTime(((long)(0)));
            this.btn_query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.btn_query.EapControlSet = eapControlSetting6;
            this.btn_query.Guid = "";
            this.btn_query.Location = new System.Drawing.Point(107, 3);
            this.btn_query.Name = "btn_query";
            this.btn_query.Size = new System.Drawing.Size(74, 22);
            this.btn_query.TabIndex = 6;
            this.btn_query.Text = "查询";
            this.btn_query.UseVisualStyleBackColor = true;
            this.btn_query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_query.Click += new System.EventHandler(this.btn_query_Click);
            // 
            // btn_reset
            // 
            this.btn_reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.btn_reset.EapControlSet = eapControlSetting7;
            this.btn_reset.Guid = "";
            this.btn_reset.Location = new System.Drawing.Point(267, 3);
            this.btn_reset.Name = "btn_reset";
            this.btn_reset.Size = new System.Drawing.Size(74, 22);
            this.btn_reset.TabIndex = 7;
            this.btn_reset.Text = "重置";
            this.btn_reset.UseVisualStyleBackColor = true;
            this.btn_reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting8;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(347, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 22);
            this.lyButton1.TabIndex = 8;
            this.lyButton1.Text = "导出";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // btn_ExcelDetail
            // 
            this.btn_ExcelDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_ExcelDetail.Click_date = new System.DateTime(((long)(0)));
            this.btn_ExcelDetail.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.btn_ExcelDetail.EapControlSet = eapControlSetting9;
            this.btn_ExcelDetail.Guid = "";
            this.btn_ExcelDetail.Location = new System.Drawing.Point(427, 3);
            this.btn_ExcelDetail.Name = "btn_ExcelDetail";
            this.btn_ExcelDetail.Size = new System.Drawing.Size(74, 22);
            this.btn_ExcelDetail.TabIndex = 9;
            this.btn_ExcelDetail.Text = "导出明细";
            this.btn_ExcelDetail.UseVisualStyleBackColor = true;
            this.btn_ExcelDetail.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_ExcelDetail.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_ExcelDetail.Click += new System.EventHandler(this.btn_ExcelDetail_Click);
            // 
            // btn_query2
            // 
            this.btn_query2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_query2.Click_date = new System.DateTime(((long)(0)));
            this.btn_query2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.btn_query2.EapControlSet = eapControlSetting10;
            this.btn_query2.Guid = "";
            this.btn_query2.Location = new System.Drawing.Point(187, 3);
            this.btn_query2.Name = "btn_query2";
            this.btn_query2.Size = new System.Drawing.Size(74, 22);
            this.btn_query2.TabIndex = 6;
            this.btn_query2.Text = "查询明细";
            this.btn_query2.UseVisualStyleBackColor = true;
            this.btn_query2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_query2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_query2.Click += new System.EventHandler(this.btn_query2_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lyTable4);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 126);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(494, 604);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "接入的用户访问信息";
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 1;
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.Controls.Add(this.lyGridPager2, 0, 0);
            this.lyTable4.Controls.Add(this.lyFlexGrid2, 0, 1);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable4.Location = new System.Drawing.Point(3, 17);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 2;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.Size = new System.Drawing.Size(488, 584);
            this.lyTable4.TabIndex = 2;
            // 
            // lyGridPager2
            // 
            this.lyGridPager2.AddImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.AddImage")));
            this.lyGridPager2.AddImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.AddImage_F")));
            this.lyGridPager2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyGridPager2.BackColor = System.Drawing.Color.Transparent;
            this.lyGridPager2.Caption = "[;];;/;;";
            this.lyGridPager2.DeleteImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.DeleteImage")));
            this.lyGridPager2.DeleteImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.DeleteImage_F")));
            this.lyGridPager2.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.Simple;
            this.lyGridPager2.FirstPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.FirstPageDisableImage")));
            this.lyGridPager2.FirstPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.FirstPageImage")));
            this.lyGridPager2.FlexGrid = this.lyFlexGrid2;
            this.lyGridPager2.GoPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.GoPageImage")));
            this.lyGridPager2.LastPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.LastPageDisableImage")));
            this.lyGridPager2.LastPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.LastPageImage")));
            this.lyGridPager2.Location = new System.Drawing.Point(3, 3);
            this.lyGridPager2.Name = "lyGridPager2";
            this.lyGridPager2.NextPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.NextPageDisableImage")));
            this.lyGridPager2.NextPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.NextPageImage")));
            this.lyGridPager2.OutputImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.OutputImage")));
            this.lyGridPager2.OutputImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.OutputImage_F")));
            this.lyGridPager2.PrevPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.PrevPageDisableImage")));
            this.lyGridPager2.PrevPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager2.PrevPageImage")));
            this.lyGridPager2.Size = new System.Drawing.Size(482, 17);
            this.lyGridPager2.TabIndex = 0;
            // 
            // lyFlexGrid2
            // 
            this.lyFlexGrid2.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid2.GridPager = null;
            this.lyFlexGrid2.IndexColName = null;
            this.lyFlexGrid2.IsPaste = true;
            this.lyFlexGrid2.Location = new System.Drawing.Point(3, 26);
            this.lyFlexGrid2.Name = "lyFlexGrid2";
            this.lyFlexGrid2.Rows.DefaultSize = 20;
            this.lyFlexGrid2.Size = new System.Drawing.Size(482, 555);
            this.lyFlexGrid2.StyleInfo = resources.GetString("lyFlexGrid2.StyleInfo");
            this.lyFlexGrid2.TabIndex = 1;
            this.lyFlexGrid2.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid2.DoubleClick += new System.EventHandler(this.lyFlexGrid2_DoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chart2);
            this.panel1.Controls.Add(this.chart1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(494, 126);
            this.panel1.TabIndex = 1;
            // 
            // chart2
            // 
            chartArea1.AxisX.MajorGrid.LineWidth = 0;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.SystemColors.Control;
            chartArea1.Name = "ChartArea1";
            this.chart2.ChartAreas.Add(chartArea1);
            this.chart2.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            this.chart2.Legends.Add(legend1);
            this.chart2.Location = new System.Drawing.Point(221, 0);
            this.chart2.Name = "chart2";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart2.Series.Add(series1);
            this.chart2.Size = new System.Drawing.Size(273, 126);
            this.chart2.TabIndex = 1;
            this.chart2.Text = "chart2";
            // 
            // chart1
            // 
            chartArea2.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea2);
            this.chart1.Dock = System.Windows.Forms.DockStyle.Left;
            legend2.Name = "Legend1";
            this.chart1.Legends.Add(legend2);
            this.chart1.Location = new System.Drawing.Point(0, 0);
            this.chart1.Name = "chart1";
            series2.ChartArea = "ChartArea1";
            series2.Legend = "Legend1";
            series2.Name = "Series1";
            this.chart1.Series.Add(series2);
            this.chart1.Size = new System.Drawing.Size(221, 126);
            this.chart1.TabIndex = 0;
            this.chart1.Text = "chart1";
            // 
            // CYVATRA_UserOnLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "CYVATRA_UserOnLine";
            this.Text = "用户使用情况分析";
            this.Load += new System.EventHandler(this.CYVATRA_UserOnLine_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.lyTable3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.lyTable4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid2)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chart2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_query;
        private VELTALIX.Framework.Controls.LYButton btn_reset;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYLabel 组织名称;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 comb_ORG_TYPE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_USER_NAME;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_ORG_NAME;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_DEPT_NAME;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_EMP_NAME;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager2;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid2;
        private VELTALIX.Framework.Controls.LYButton btn_ExcelDetail;
        private VELTALIX.Framework.Controls.LYButton btn_query2;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart2;
    }
}
