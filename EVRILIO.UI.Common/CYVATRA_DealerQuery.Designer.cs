namespace EVRILIO.UI.Common
{
    partial class CYVATRA_DealerQuery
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting10 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting11 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting12 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting13 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CYVATRA_DealerQuery));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox22 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton3 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton4 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyDropDownList22 = new VELTALIX.Framework.Controls.LYDropDownList2();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox22 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyDropDownList21 = new VELTALIX.Framework.Controls.LYDropDownList2();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyTable3.SuspendLayout();
            this.lyTable1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable2);
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Padding = new System.Windows.Forms.Padding(0);
            this.lyGroupBox1.Size = new System.Drawing.Size(784, 79);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件：";
            // 
            // lyTable2
            // 
            this.lyTable2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable2.ColumnCount = 5;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.lyTable2.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable2.Controls.Add(this.lyTextBox21, 1, 0);
            this.lyTable2.Controls.Add(this.lyLabel5, 2, 0);
            this.lyTable2.Controls.Add(this.lyTextBox22, 3, 0);
            this.lyTable2.Controls.Add(this.lyTable3, 4, 0);
            this.lyTable2.Location = new System.Drawing.Point(3, 43);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(778, 30);
            this.lyTable2.TabIndex = 1;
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
            this.lyLabel1.Location = new System.Drawing.Point(37, 9);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(77, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "专营店简称：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "专营店简称：";
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(120, 5);
            this.lyTextBox21.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(135, 20);
            this.lyTextBox21.TabIndex = 1;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting2;
            this.lyLabel5.Location = new System.Drawing.Point(295, 9);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(77, 12);
            this.lyLabel5.TabIndex = 2;
            this.lyLabel5.Text = "专营店编码：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "专营店编码：";
            // 
            // lyTextBox22
            // 
            this.lyTextBox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox22.Location = new System.Drawing.Point(378, 5);
            this.lyTextBox22.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.lyTextBox22.Name = "lyTextBox22";
            this.lyTextBox22.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox22.Size = new System.Drawing.Size(135, 20);
            this.lyTextBox22.TabIndex = 3;
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 4;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable3.Controls.Add(this.lyButton1, 0, 0);
            this.lyTable3.Controls.Add(this.lyButton3, 1, 0);
            this.lyTable3.Controls.Add(this.lyButton4, 3, 0);
            this.lyTable3.Controls.Add(this.lyButton2, 2, 0);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(519, 3);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 1;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable3.Size = new System.Drawing.Size(256, 24);
            this.lyTable3.TabIndex = 4;
            // 
            // lyButton1
            // 
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting3;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(3, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(58, 18);
            this.lyButton1.TabIndex = 7;
            this.lyButton1.Text = "查询(&Q)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyButton3
            // 
            this.lyButton3.Click_date = new System.DateTime(((long)(0)));
            this.lyButton3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyButton3.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyButton3.EapControlSet = eapControlSetting4;
            this.lyButton3.Guid = "";
            this.lyButton3.Location = new System.Drawing.Point(67, 3);
            this.lyButton3.Name = "lyButton3";
            this.lyButton3.Size = new System.Drawing.Size(58, 18);
            this.lyButton3.TabIndex = 8;
            this.lyButton3.Text = "重置(&C)";
            this.lyButton3.UseVisualStyleBackColor = true;
            this.lyButton3.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.Click += new System.EventHandler(this.lyButton3_Click);
            // 
            // lyButton4
            // 
            this.lyButton4.Click_date = new System.DateTime(((long)(0)));
            this.lyButton4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyButton4.EapControlSet = eapControlSetting5;
            this.lyButton4.Guid = "";
            this.lyButton4.Location = new System.Drawing.Point(195, 3);
            this.lyButton4.Name = "lyButton4";
            this.lyButton4.Size = new System.Drawing.Size(58, 18);
            this.lyButton4.TabIndex = 9;
            this.lyButton4.Text = "退出(&P)";
            this.lyButton4.UseVisualStyleBackColor = true;
            this.lyButton4.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.Click += new System.EventHandler(this.lyButton4_Click);
            // 
            // lyButton2
            // 
            this.lyButton2.Click_date = new System.DateTime(((long)(0)));
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting6;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(131, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(58, 18);
            this.lyButton2.TabIndex = 0;
            this.lyButton2.Text = "确定(&S)";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable1.ColumnCount = 6;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable1.Controls.Add(this.lyDropDownList22, 5, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 0);
            this.lyTable1.Controls.Add(this.lyCombox22, 1, 0);
            this.lyTable1.Controls.Add(this.lyDropDownList21, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 2, 0);
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(778, 26);
            this.lyTable1.TabIndex = 0;
            // 
            // lyDropDownList22
            // 
            this.lyDropDownList22.AutoBindType = VELTALIX.Framework.Controls.BindType.None;
            this.lyDropDownList22.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.lyDropDownList22.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.lyDropDownList22.AutoCompletion = false;
            this.lyDropDownList22.BindSQL = "";
            this.lyDropDownList22.CacheName = "";
            this.lyDropDownList22.CheckedItems = null;
            this.lyDropDownList22.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.SelectedValue;
            this.lyDropDownList22.DataSource = null;
            this.lyDropDownList22.DefaultText = "--请选择--";
            this.lyDropDownList22.DisplayMember = "sValue";
            this.lyDropDownList22.DisplayName = "";
            this.lyDropDownList22.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyDropDownList22.EapControlSet = eapControlSetting7;
            this.lyDropDownList22.FKConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyDropDownList22.FKEapControlSet = eapControlSetting8;
            this.lyDropDownList22.ImageVisible = VELTALIX.Framework.Controls.ImageVisibility.None;
            this.lyDropDownList22.Location = new System.Drawing.Point(636, 3);
            this.lyDropDownList22.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.lyDropDownList22.MaxDropDownLength = 150;
            this.lyDropDownList22.Name = "lyDropDownList22";
            this.lyDropDownList22.ReadOnly = true;
            this.lyDropDownList22.Required = false;
            this.lyDropDownList22.SelectedIndex = -1;
            this.lyDropDownList22.Size = new System.Drawing.Size(139, 20);
            this.lyDropDownList22.TabIndex = 8;
            this.lyDropDownList22.TableName = "";
            this.lyDropDownList22.ValueMember = "sKey";
            this.lyDropDownList22.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting9;
            this.lyLabel2.Location = new System.Drawing.Point(589, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "省份：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "省份：";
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
            this.lyLabel3.Location = new System.Drawing.Point(49, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 5;
            this.lyLabel3.Text = "组织品牌：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "组织品牌：";
            // 
            // lyCombox22
            // 
            this.lyCombox22.AutoCompletion = true;
            this.lyCombox22.AutoSelect = false;
            this.lyCombox22.DataSource = null;
            this.lyCombox22.DisplayMember = "CAR_BRAND_CN";
            this.lyCombox22.DisplayName = "品牌";
            this.lyCombox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox22.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.lyCombox22.IsValueDefault = false;
            this.lyCombox22.Location = new System.Drawing.Point(120, 3);
            this.lyCombox22.MaxDropDownItems = ((short)(5));
            this.lyCombox22.Name = "lyCombox22";
            this.lyCombox22.Size = new System.Drawing.Size(135, 20);
            this.lyCombox22.TabIndex = 6;
            this.lyCombox22.ValueMember = "CAR_BRAND_CODE";
            this.lyCombox22.SelectedValueChanged += new System.EventHandler(this.lyCombox22_SelectedValueChanged);
            // 
            // lyDropDownList21
            // 
            this.lyDropDownList21.AutoBindType = VELTALIX.Framework.Controls.BindType.None;
            this.lyDropDownList21.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.lyDropDownList21.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.lyDropDownList21.AutoCompletion = false;
            this.lyDropDownList21.BindSQL = "";
            this.lyDropDownList21.CacheName = "";
            this.lyDropDownList21.CheckedItems = null;
            this.lyDropDownList21.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.SelectedValue;
            this.lyDropDownList21.DataSource = null;
            this.lyDropDownList21.DefaultText = "--请选择--";
            this.lyDropDownList21.DisplayMember = "sValue";
            this.lyDropDownList21.DisplayName = "";
            this.lyDropDownList21.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyDropDownList21.EapControlSet = eapControlSetting11;
            this.lyDropDownList21.FKConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyDropDownList21.FKEapControlSet = eapControlSetting12;
            this.lyDropDownList21.ImageVisible = VELTALIX.Framework.Controls.ImageVisibility.None;
            this.lyDropDownList21.Location = new System.Drawing.Point(378, 3);
            this.lyDropDownList21.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.lyDropDownList21.MaxDropDownLength = 150;
            this.lyDropDownList21.Name = "lyDropDownList21";
            this.lyDropDownList21.ReadOnly = true;
            this.lyDropDownList21.Required = false;
            this.lyDropDownList21.SelectedIndex = -1;
            this.lyDropDownList21.Size = new System.Drawing.Size(135, 20);
            this.lyDropDownList21.TabIndex = 7;
            this.lyDropDownList21.TableName = "";
            this.lyDropDownList21.ValueMember = "sValue";
            this.lyDropDownList21.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting13;
            this.lyLabel4.Location = new System.Drawing.Point(331, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(41, 12);
            this.lyLabel4.TabIndex = 1;
            this.lyLabel4.Text = "大区：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "大区：";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(778, 363);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 1;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 79);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(784, 383);
            this.lyGroupBox2.TabIndex = 2;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "查询结果";
            // 
            // CYVATRA_DealerQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 462);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CYVATRA_DealerQuery";
            this.Text = "专营店查询";
            this.Load += new System.EventHandler(this.CYVATRA_DealerQuery_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            this.lyTable3.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox22;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYButton lyButton3;
        private VELTALIX.Framework.Controls.LYButton lyButton4;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox22;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYDropDownList2 lyDropDownList21;
        private VELTALIX.Framework.Controls.LYDropDownList2 lyDropDownList22;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
    }
}
