namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmAutoSendLog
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting9 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAutoSendLog));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.dtTo = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyLabel13 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtConfigCode = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtConfigName = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.combType = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.combFrequency = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.combModule = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.dtFrom = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.btnReset = new VELTALIX.Framework.Controls.LYButton();
            this.btnQuery = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyPanel1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Controls.Add(this.lyPanel1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(1008, 98);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 8;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.Controls.Add(this.dtTo, 5, 1);
            this.lyTable1.Controls.Add(this.lyLabel13, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel4, 0, 0);
            this.lyTable1.Controls.Add(this.txtConfigCode, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 2, 0);
            this.lyTable1.Controls.Add(this.txtConfigName, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 4, 0);
            this.lyTable1.Controls.Add(this.combType, 5, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 6, 0);
            this.lyTable1.Controls.Add(this.combFrequency, 7, 0);
            this.lyTable1.Controls.Add(this.combModule, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel5, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel6, 4, 1);
            this.lyTable1.Controls.Add(this.dtFrom, 3, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Size = new System.Drawing.Size(1002, 52);
            this.lyTable1.TabIndex = 2;
            // 
            // dtTo
            // 
            this.dtTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtTo.Location = new System.Drawing.Point(613, 29);
            this.dtTo.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dtTo.Name = "dtTo";
            this.dtTo.Size = new System.Drawing.Size(134, 20);
            this.dtTo.TabIndex = 24;
            // 
            // lyLabel13
            // 
            this.lyLabel13.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel13.EapControlSet = eapControlSetting1;
            this.lyLabel13.Location = new System.Drawing.Point(42, 33);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel13.Size = new System.Drawing.Size(65, 12);
            this.lyLabel13.TabIndex = 19;
            this.lyLabel13.Text = "相关模块：";
            this.lyLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel13.Value = "相关模块：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting2;
            this.lyLabel4.Location = new System.Drawing.Point(42, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 11;
            this.lyLabel4.Text = "配置编码：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "配置编码：";
            // 
            // txtConfigCode
            // 
            this.txtConfigCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConfigCode.Location = new System.Drawing.Point(113, 3);
            this.txtConfigCode.Name = "txtConfigCode";
            this.txtConfigCode.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtConfigCode.Size = new System.Drawing.Size(134, 20);
            this.txtConfigCode.TabIndex = 12;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting3;
            this.lyLabel1.Location = new System.Drawing.Point(292, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 13;
            this.lyLabel1.Text = "配置名称：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "配置名称：";
            // 
            // txtConfigName
            // 
            this.txtConfigName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConfigName.Location = new System.Drawing.Point(363, 3);
            this.txtConfigName.Name = "txtConfigName";
            this.txtConfigName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtConfigName.Size = new System.Drawing.Size(134, 20);
            this.txtConfigName.TabIndex = 14;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting4;
            this.lyLabel2.Location = new System.Drawing.Point(566, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 15;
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
            this.combType.DropdownPosition = default(C1.Win.C1List.DropdownPositionEnum);
            this.combType.IsValueDefault = false;
            this.combType.Location = new System.Drawing.Point(613, 3);
            this.combType.Name = "combType";
            this.combType.Size = new System.Drawing.Size(134, 20);
            this.combType.TabIndex = 16;
            this.combType.ValueMember = "val";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting5;
            this.lyLabel3.Location = new System.Drawing.Point(816, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(41, 12);
            this.lyLabel3.TabIndex = 17;
            this.lyLabel3.Text = "频次：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "频次：";
            // 
            // combFrequency
            // 
            this.combFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combFrequency.AutoCompletion = true;
            this.combFrequency.AutoSelect = false;
            this.combFrequency.DataSource = null;
            this.combFrequency.DisplayMember = "text";
            this.combFrequency.DropdownPosition = default(C1.Win.C1List.DropdownPositionEnum);
            this.combFrequency.IsValueDefault = false;
            this.combFrequency.Location = new System.Drawing.Point(863, 3);
            this.combFrequency.Name = "combFrequency";
            this.combFrequency.Size = new System.Drawing.Size(136, 20);
            this.combFrequency.TabIndex = 18;
            this.combFrequency.ValueMember = "val";
            // 
            // combModule
            // 
            this.combModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.combModule.AutoCompletion = true;
            this.combModule.AutoSelect = false;
            this.combModule.DataSource = null;
            this.combModule.DisplayMember = "name";
            this.combModule.DropdownPosition = default(C1.Win.C1List.DropdownPositionEnum);
            this.combModule.IsValueDefault = false;
            this.combModule.Location = new System.Drawing.Point(113, 29);
            this.combModule.Name = "combModule";
            this.combModule.Size = new System.Drawing.Size(134, 20);
            this.combModule.TabIndex = 20;
            this.combModule.ValueMember = "code";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting6;
            this.lyLabel5.Location = new System.Drawing.Point(292, 33);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 21;
            this.lyLabel5.Text = "发送时间：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "发送时间：";
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting7;
            this.lyLabel6.Location = new System.Drawing.Point(578, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(29, 12);
            this.lyLabel6.TabIndex = 22;
            this.lyLabel6.Text = "到：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "到：";
            // 
            // dtFrom
            // 
            this.dtFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtFrom.Location = new System.Drawing.Point(363, 29);
            this.dtFrom.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dtFrom.Name = "dtFrom";
            this.dtFrom.Size = new System.Drawing.Size(134, 20);
            this.dtFrom.TabIndex = 23;
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.btnReset);
            this.lyPanel1.Controls.Add(this.btnQuery);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyPanel1.Location = new System.Drawing.Point(3, 69);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(1002, 26);
            this.lyPanel1.TabIndex = 1;
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.Click_date = new System.DateTime(0L);
            this.btnReset.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.btnReset.EapControlSet = eapControlSetting8;
            this.btnReset.Guid = "";
            this.btnReset.Location = new System.Drawing.Point(910, 1);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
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
            this.btnQuery.Click_date = new System.DateTime(0L);
            this.btnQuery.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.btnQuery.EapControlSet = eapControlSetting9;
            this.btnQuery.Guid = "";
            this.btnQuery.Location = new System.Drawing.Point(824, 1);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 0;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnQuery.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Controls.Add(this.lyGridPager1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 98);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(1008, 632);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "发送记录";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(1002, 595);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 1;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // lyGridPager1
            // 
            this.lyGridPager1.AddImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage")));
            this.lyGridPager1.AddImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage_F")));
            this.lyGridPager1.BackColor = System.Drawing.Color.Transparent;
            this.lyGridPager1.Caption = "[;];;/;;";
            this.lyGridPager1.DeleteImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage")));
            this.lyGridPager1.DeleteImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage_F")));
            this.lyGridPager1.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.Standard;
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
            this.lyGridPager1.Size = new System.Drawing.Size(1002, 17);
            this.lyGridPager1.TabIndex = 0;
            // 
            // FrmAutoSendLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmAutoSendLog";
            this.Text = "自动发送记录";
            this.Load += new System.EventHandler(this.FrmAutoSendLog_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyPanel1.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYButton btnReset;
        private VELTALIX.Framework.Controls.LYButton btnQuery;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYTextBox2 txtConfigCode;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTextBox2 txtConfigName;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYCombox2 combType;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 combFrequency;
        private VELTALIX.Framework.Controls.LYLabel lyLabel13;
        private VELTALIX.Framework.Controls.LYCombox2 combModule;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYDateEdit2 dtTo;
        private VELTALIX.Framework.Controls.LYDateEdit2 dtFrom;
    }
}
