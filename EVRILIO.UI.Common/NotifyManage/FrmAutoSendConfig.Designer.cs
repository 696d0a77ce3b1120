namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmAutoSendConfig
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAutoSendConfig));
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.combFrequency = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtConfigName = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.combType = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtConfigCode = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.btnReset = new VELTALIX.Framework.Controls.LYButton();
            this.btnQuery = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox3 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel12 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtConfigCode2 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.swReceiver = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.combFrequency2 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.txtConfigName2 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.combType2 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.txtSQL = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel13 = new VELTALIX.Framework.Controls.LYLabel();
            this.combModule = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lblSendTime = new VELTALIX.Framework.Controls.LYLabel();
            this.lyPanel3 = new VELTALIX.Framework.Controls.LYPanel();
            this.dtWeek = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.dtSendTime = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.combSendTime = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.combEnabled = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyPanel2 = new VELTALIX.Framework.Controls.LYPanel();
            this.btnCheckSQL = new VELTALIX.Framework.Controls.LYButton();
            this.btnSave = new VELTALIX.Framework.Controls.LYButton();
            this.btnReset2 = new VELTALIX.Framework.Controls.LYButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyPanel1.SuspendLayout();
            this.lyGroupBox3.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyPanel3.SuspendLayout();
            this.lyPanel2.SuspendLayout();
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
            this.splitContainer1.Panel2.Controls.Add(this.lyPanel2);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 550;
            this.splitContainer1.TabIndex = 0;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Controls.Add(this.lyGridPager1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 98);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(550, 632);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "配置列表";
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid1.GridPager = null;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(3, 34);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(544, 595);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 3;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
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
            this.lyGridPager1.FlexGrid = this.lyFlexGrid1;
            this.lyGridPager1.GoPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.GoPageImage")));
            this.lyGridPager1.LastPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.LastPageDisableImage")));
            this.lyGridPager1.LastPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.LastPageImage")));
            this.lyGridPager1.Location = new System.Drawing.Point(3, 17);
            this.lyGridPager1.Name = "lyGridPager1";
            this.lyGridPager1.NextPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.NextPageDisableImage")));
            this.lyGridPager1.NextPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.NextPageImage")));
            this.lyGridPager1.OutputImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.OutputImage")));
            this.lyGridPager1.OutputImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.OutputImage_F")));
            this.lyGridPager1.PrevPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.PrevPageDisableImage")));
            this.lyGridPager1.PrevPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.PrevPageImage")));
            this.lyGridPager1.Size = new System.Drawing.Size(544, 17);
            this.lyGridPager1.TabIndex = 0;
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Controls.Add(this.lyPanel1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(550, 98);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31F));
            this.lyTable1.Controls.Add(this.combFrequency, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel1, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 2, 1);
            this.lyTable1.Controls.Add(this.txtConfigName, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 1);
            this.lyTable1.Controls.Add(this.combType, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel4, 0, 0);
            this.lyTable1.Controls.Add(this.txtConfigCode, 1, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Size = new System.Drawing.Size(544, 52);
            this.lyTable1.TabIndex = 2;
            // 
            // combFrequency
            // 
            this.combFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combFrequency.AutoCompletion = true;
            this.combFrequency.AutoSelect = false;
            this.combFrequency.DataSource = null;
            this.combFrequency.DisplayMember = "text";
            this.combFrequency.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.combFrequency.IsValueDefault = false;
            this.combFrequency.Location = new System.Drawing.Point(377, 29);
            this.combFrequency.Name = "combFrequency";
            this.combFrequency.Size = new System.Drawing.Size(164, 20);
            this.combFrequency.TabIndex = 9;
            this.combFrequency.ValueMember = "val";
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
            this.lyLabel1.Location = new System.Drawing.Point(306, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "配置名称：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "配置名称：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting2;
            this.lyLabel3.Location = new System.Drawing.Point(330, 33);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(41, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "频次：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "频次：";
            // 
            // txtConfigName
            // 
            this.txtConfigName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConfigName.Location = new System.Drawing.Point(377, 3);
            this.txtConfigName.Name = "txtConfigName";
            this.txtConfigName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtConfigName.Size = new System.Drawing.Size(164, 20);
            this.txtConfigName.TabIndex = 5;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting3;
            this.lyLabel2.Location = new System.Drawing.Point(59, 33);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "类型：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "类型：";
            // 
            // combType
            // 
            this.combType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combType.AutoCompletion = true;
            this.combType.AutoSelect = false;
            this.combType.DataSource = null;
            this.combType.DisplayMember = "text";
            this.combType.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.combType.IsValueDefault = false;
            this.combType.Location = new System.Drawing.Point(106, 29);
            this.combType.Name = "combType";
            this.combType.Size = new System.Drawing.Size(162, 20);
            this.combType.TabIndex = 8;
            this.combType.ValueMember = "val";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting4;
            this.lyLabel4.Location = new System.Drawing.Point(35, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 10;
            this.lyLabel4.Text = "配置编码：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "配置编码：";
            // 
            // txtConfigCode
            // 
            this.txtConfigCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConfigCode.Location = new System.Drawing.Point(106, 3);
            this.txtConfigCode.Name = "txtConfigCode";
            this.txtConfigCode.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtConfigCode.Size = new System.Drawing.Size(162, 20);
            this.txtConfigCode.TabIndex = 11;
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.btnReset);
            this.lyPanel1.Controls.Add(this.btnQuery);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyPanel1.Location = new System.Drawing.Point(3, 69);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(544, 26);
            this.lyPanel1.TabIndex = 1;
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.Click_date = new System.DateTime(((long)(0)));
            this.btnReset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.btnReset.EapControlSet = eapControlSetting5;
            this.btnReset.Guid = "";
            this.btnReset.Location = new System.Drawing.Point(440, 3);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 20);
            this.btnReset.TabIndex = 1;
            this.btnReset.Text = "重置(&R)";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnQuery
            // 
            this.btnQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnQuery.Click_date = new System.DateTime(((long)(0)));
            this.btnQuery.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.btnQuery.EapControlSet = eapControlSetting6;
            this.btnQuery.Guid = "";
            this.btnQuery.Location = new System.Drawing.Point(350, 3);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 20);
            this.btnQuery.TabIndex = 0;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnQuery.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // lyGroupBox3
            // 
            this.lyGroupBox3.Controls.Add(this.lyTable2);
            this.lyGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox3.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox3.Name = "lyGroupBox3";
            this.lyGroupBox3.Size = new System.Drawing.Size(454, 704);
            this.lyGroupBox3.TabIndex = 4;
            this.lyGroupBox3.TabStop = false;
            this.lyGroupBox3.Text = "配置维护";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 2;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Controls.Add(this.lyLabel5, 0, 0);
            this.lyTable2.Controls.Add(this.lyLabel12, 0, 7);
            this.lyTable2.Controls.Add(this.txtConfigCode2, 1, 0);
            this.lyTable2.Controls.Add(this.lyLabel10, 0, 6);
            this.lyTable2.Controls.Add(this.swReceiver, 1, 6);
            this.lyTable2.Controls.Add(this.lyLabel6, 0, 1);
            this.lyTable2.Controls.Add(this.combFrequency2, 1, 4);
            this.lyTable2.Controls.Add(this.txtConfigName2, 1, 1);
            this.lyTable2.Controls.Add(this.lyLabel8, 0, 4);
            this.lyTable2.Controls.Add(this.lyLabel7, 0, 3);
            this.lyTable2.Controls.Add(this.combType2, 1, 3);
            this.lyTable2.Controls.Add(this.txtSQL, 1, 7);
            this.lyTable2.Controls.Add(this.lyLabel13, 0, 2);
            this.lyTable2.Controls.Add(this.combModule, 1, 2);
            this.lyTable2.Controls.Add(this.lblSendTime, 0, 5);
            this.lyTable2.Controls.Add(this.lyPanel3, 1, 5);
            this.lyTable2.Controls.Add(this.lyLabel9, 0, 8);
            this.lyTable2.Controls.Add(this.combEnabled, 1, 8);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(3, 17);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 9;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.Size = new System.Drawing.Size(448, 684);
            this.lyTable2.TabIndex = 17;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting7;
            this.lyLabel5.Location = new System.Drawing.Point(32, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 15;
            this.lyLabel5.Text = "配置编码：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "配置编码：";
            // 
            // lyLabel12
            // 
            this.lyLabel12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting8;
            this.lyLabel12.Location = new System.Drawing.Point(62, 414);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel12.Size = new System.Drawing.Size(35, 12);
            this.lyLabel12.TabIndex = 7;
            this.lyLabel12.Text = "SQL：";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel12.Value = "SQL：";
            // 
            // txtConfigCode2
            // 
            this.txtConfigCode2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConfigCode2.DisplayName = "配置编码";
            this.txtConfigCode2.Location = new System.Drawing.Point(103, 3);
            this.txtConfigCode2.Name = "txtConfigCode2";
            this.txtConfigCode2.Required = true;
            this.txtConfigCode2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtConfigCode2.Size = new System.Drawing.Size(342, 20);
            this.txtConfigCode2.TabIndex = 16;
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting9;
            this.lyLabel10.Location = new System.Drawing.Point(44, 163);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(53, 12);
            this.lyLabel10.TabIndex = 5;
            this.lyLabel10.Text = "收件人：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "收件人：";
            // 
            // swReceiver
            // 
            this.swReceiver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.swReceiver.DisplayName = "收件人";
            this.swReceiver.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.swReceiver.Location = new System.Drawing.Point(103, 159);
            this.swReceiver.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Normal;
            this.swReceiver.Name = "swReceiver";
            this.swReceiver.Size = new System.Drawing.Size(342, 20);
            this.swReceiver.TabIndex = 12;
            this.swReceiver.Value = null;
            this.swReceiver.Click += new System.EventHandler(this.swReceiver_Click);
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
            this.lyLabel6.Location = new System.Drawing.Point(32, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(65, 12);
            this.lyLabel6.TabIndex = 1;
            this.lyLabel6.Text = "配置名称：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "配置名称：";
            // 
            // combFrequency2
            // 
            this.combFrequency2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combFrequency2.AutoCompletion = true;
            this.combFrequency2.AutoSelect = false;
            this.combFrequency2.DataSource = null;
            this.combFrequency2.DisplayMember = "text";
            this.combFrequency2.DisplayName = "频次";
            this.combFrequency2.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.combFrequency2.IsValueDefault = false;
            this.combFrequency2.Location = new System.Drawing.Point(103, 107);
            this.combFrequency2.Name = "combFrequency2";
            this.combFrequency2.Required = true;
            this.combFrequency2.Size = new System.Drawing.Size(342, 20);
            this.combFrequency2.TabIndex = 10;
            this.combFrequency2.ValueMember = "val";
            this.combFrequency2.SelectedValueChanged += new System.EventHandler(this.combFrequency2_SelectedValueChanged);
            // 
            // txtConfigName2
            // 
            this.txtConfigName2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConfigName2.DisplayName = "配置名称";
            this.txtConfigName2.Location = new System.Drawing.Point(103, 29);
            this.txtConfigName2.Name = "txtConfigName2";
            this.txtConfigName2.Required = true;
            this.txtConfigName2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtConfigName2.Size = new System.Drawing.Size(342, 20);
            this.txtConfigName2.TabIndex = 8;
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
            this.lyLabel8.Location = new System.Drawing.Point(56, 111);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(41, 12);
            this.lyLabel8.TabIndex = 3;
            this.lyLabel8.Text = "频次：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "频次：";
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting12;
            this.lyLabel7.Location = new System.Drawing.Point(56, 85);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(41, 12);
            this.lyLabel7.TabIndex = 2;
            this.lyLabel7.Text = "类型：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "类型：";
            // 
            // combType2
            // 
            this.combType2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combType2.AutoCompletion = true;
            this.combType2.AutoSelect = false;
            this.combType2.DataSource = null;
            this.combType2.DisplayMember = "text";
            this.combType2.DisplayName = "类型";
            this.combType2.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.combType2.IsValueDefault = false;
            this.combType2.Location = new System.Drawing.Point(103, 81);
            this.combType2.Name = "combType2";
            this.combType2.Required = true;
            this.combType2.Size = new System.Drawing.Size(342, 20);
            this.combType2.TabIndex = 9;
            this.combType2.ValueMember = "val";
            // 
            // txtSQL
            // 
            this.txtSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSQL.DisplayName = "SQL";
            this.txtSQL.Location = new System.Drawing.Point(103, 185);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.Required = true;
            this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSQL.Size = new System.Drawing.Size(342, 470);
            this.txtSQL.TabIndex = 17;
            this.txtSQL.TextChanged += new System.EventHandler(this.txtSQL_TextChanged);
            // 
            // lyLabel13
            // 
            this.lyLabel13.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel13.EapControlSet = eapControlSetting13;
            this.lyLabel13.Location = new System.Drawing.Point(32, 59);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel13.Size = new System.Drawing.Size(65, 12);
            this.lyLabel13.TabIndex = 18;
            this.lyLabel13.Text = "相关模块：";
            this.lyLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel13.Value = "相关模块：";
            // 
            // combModule
            // 
            this.combModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combModule.AutoCompletion = true;
            this.combModule.AutoSelect = false;
            this.combModule.DataSource = null;
            this.combModule.DisplayName = "相关模块";
            this.combModule.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.combModule.IsValueDefault = false;
            this.combModule.Location = new System.Drawing.Point(103, 55);
            this.combModule.Name = "combModule";
            this.combModule.Required = true;
            this.combModule.Size = new System.Drawing.Size(342, 20);
            this.combModule.TabIndex = 19;
            // 
            // lblSendTime
            // 
            this.lblSendTime.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSendTime.AutoSize = true;
            this.lblSendTime.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lblSendTime.EapControlSet = eapControlSetting14;
            this.lblSendTime.Location = new System.Drawing.Point(8, 137);
            this.lblSendTime.Name = "lblSendTime";
            this.lblSendTime.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSendTime.Size = new System.Drawing.Size(89, 12);
            this.lblSendTime.TabIndex = 27;
            this.lblSendTime.Text = "开始发送时间：";
            this.lblSendTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSendTime.Value = "开始发送时间：";
            // 
            // lyPanel3
            // 
            this.lyPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyPanel3.Controls.Add(this.dtWeek);
            this.lyPanel3.Controls.Add(this.dtSendTime);
            this.lyPanel3.Controls.Add(this.combSendTime);
            this.lyPanel3.Location = new System.Drawing.Point(103, 133);
            this.lyPanel3.Name = "lyPanel3";
            this.lyPanel3.Size = new System.Drawing.Size(342, 20);
            this.lyPanel3.TabIndex = 28;
            // 
            // dtWeek
            // 
            this.dtWeek.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtWeek.CustomFormat = "HH:mm:ss";
            this.dtWeek.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dtWeek.Location = new System.Drawing.Point(229, 0);
            this.dtWeek.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dtWeek.Name = "dtWeek";
            this.dtWeek.Size = new System.Drawing.Size(107, 20);
            this.dtWeek.TabIndex = 3;
            // 
            // dtSendTime
            // 
            this.dtSendTime.CustomFormat = "yyyy-MM-dd";
            this.dtSendTime.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dtSendTime.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.dtSendTime.Location = new System.Drawing.Point(2, 0);
            this.dtSendTime.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dtSendTime.Name = "dtSendTime";
            this.dtSendTime.Size = new System.Drawing.Size(93, 20);
            this.dtSendTime.TabIndex = 0;
            // 
            // combSendTime
            // 
            this.combSendTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combSendTime.AutoCompletion = true;
            this.combSendTime.AutoSelect = false;
            this.combSendTime.DataSource = null;
            this.combSendTime.DisplayMember = "text";
            this.combSendTime.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.combSendTime.IsValueDefault = false;
            this.combSendTime.Location = new System.Drawing.Point(101, 0);
            this.combSendTime.Name = "combSendTime";
            this.combSendTime.Size = new System.Drawing.Size(107, 20);
            this.combSendTime.TabIndex = 2;
            this.combSendTime.ValueMember = "val";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting15;
            this.lyLabel9.Location = new System.Drawing.Point(32, 665);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(65, 12);
            this.lyLabel9.TabIndex = 29;
            this.lyLabel9.Text = "是否启用：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "是否启用：";
            // 
            // combEnabled
            // 
            this.combEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combEnabled.AutoCompletion = true;
            this.combEnabled.AutoSelect = false;
            this.combEnabled.DataSource = null;
            this.combEnabled.DisplayMember = "text";
            this.combEnabled.DisplayName = "是否启用";
            this.combEnabled.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.combEnabled.IsValueDefault = false;
            this.combEnabled.Location = new System.Drawing.Point(103, 661);
            this.combEnabled.Name = "combEnabled";
            this.combEnabled.Required = true;
            this.combEnabled.Size = new System.Drawing.Size(342, 20);
            this.combEnabled.TabIndex = 30;
            this.combEnabled.ValueMember = "val";
            // 
            // lyPanel2
            // 
            this.lyPanel2.Controls.Add(this.btnCheckSQL);
            this.lyPanel2.Controls.Add(this.btnSave);
            this.lyPanel2.Controls.Add(this.btnReset2);
            this.lyPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyPanel2.Location = new System.Drawing.Point(0, 704);
            this.lyPanel2.Name = "lyPanel2";
            this.lyPanel2.Size = new System.Drawing.Size(454, 26);
            this.lyPanel2.TabIndex = 3;
            // 
            // btnCheckSQL
            // 
            this.btnCheckSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckSQL.Click_date = new System.DateTime(((long)(0)));
            this.btnCheckSQL.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.btnCheckSQL.EapControlSet = eapControlSetting16;
            this.btnCheckSQL.Guid = "";
            this.btnCheckSQL.Location = new System.Drawing.Point(185, 3);
            this.btnCheckSQL.Name = "btnCheckSQL";
            this.btnCheckSQL.Size = new System.Drawing.Size(75, 20);
            this.btnCheckSQL.TabIndex = 3;
            this.btnCheckSQL.Text = "校验SQL(&C)";
            this.btnCheckSQL.UseVisualStyleBackColor = true;
            this.btnCheckSQL.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCheckSQL.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnCheckSQL.Click += new System.EventHandler(this.btnCheckSQL_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Click_date = new System.DateTime(((long)(0)));
            this.btnSave.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.btnSave.EapControlSet = eapControlSetting17;
            this.btnSave.Enabled = false;
            this.btnSave.Guid = "";
            this.btnSave.Location = new System.Drawing.Point(270, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(74, 20);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnReset2
            // 
            this.btnReset2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset2.Click_date = new System.DateTime(((long)(0)));
            this.btnReset2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting18.FieldLength = -1;
            eapControlSetting18.FieldName = "";
            eapControlSetting18.FieldType = "";
            eapControlSetting18.TableName = "";
            this.btnReset2.EapControlSet = eapControlSetting18;
            this.btnReset2.Guid = "";
            this.btnReset2.Location = new System.Drawing.Point(354, 3);
            this.btnReset2.Name = "btnReset2";
            this.btnReset2.Size = new System.Drawing.Size(74, 20);
            this.btnReset2.TabIndex = 2;
            this.btnReset2.Text = "重置(&R)";
            this.btnReset2.UseVisualStyleBackColor = true;
            this.btnReset2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset2.Click += new System.EventHandler(this.btnReset2_Click);
            // 
            // FrmAutoSendConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "FrmAutoSendConfig";
            this.Text = "自动发送配置";
            this.Load += new System.EventHandler(this.FrmAutoSendConfig_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyPanel1.ResumeLayout(false);
            this.lyGroupBox3.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            this.lyPanel3.ResumeLayout(false);
            this.lyPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYButton btnReset;
        private VELTALIX.Framework.Controls.LYButton btnQuery;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 combFrequency;
        private VELTALIX.Framework.Controls.LYCombox2 combType;
        private VELTALIX.Framework.Controls.LYTextBox2 txtConfigName;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYTextBox2 txtConfigCode;
        private VELTALIX.Framework.Controls.LYButton btnSave;
        private VELTALIX.Framework.Controls.LYButton btnReset2;
        private VELTALIX.Framework.Controls.LYPanel lyPanel2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox3;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel12;
        private VELTALIX.Framework.Controls.LYTextBox2 txtConfigCode2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYSelectWindow swReceiver;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYCombox2 combFrequency2;
        private VELTALIX.Framework.Controls.LYTextBox2 txtConfigName2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYCombox2 combType2;
        private VELTALIX.Framework.Controls.LYTextBox2 txtSQL;
        private VELTALIX.Framework.Controls.LYLabel lyLabel13;
        private VELTALIX.Framework.Controls.LYCombox2 combModule;
        private VELTALIX.Framework.Controls.LYLabel lblSendTime;
        private VELTALIX.Framework.Controls.LYPanel lyPanel3;
        private VELTALIX.Framework.Controls.LYCombox2 combSendTime;
        private VELTALIX.Framework.Controls.LYDateEdit2 dtSendTime;
        private VELTALIX.Framework.Controls.LYButton btnCheckSQL;
        private VELTALIX.Framework.Controls.LYDateEdit2 dtWeek;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYCombox2 combEnabled;
    }
}
