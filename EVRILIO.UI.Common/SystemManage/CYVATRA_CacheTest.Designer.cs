namespace EVRILIO.UI.Common.SystemManage {
    partial class CYVATRA_CacheTest {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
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
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox21 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox22 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox23 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox24 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox25 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox26 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyCombox27 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox28 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox29 = new VELTALIX.Framework.Controls.LYCombox2();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyRadioButton2 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.lyRadioButton1 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.lyLabel11 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.lyRadioButton3 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.lyRadioButton4 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.lyGroupBox1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            this.lyTable3.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyTable4.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyGroupBox2);
            this.lyGroupBox1.Controls.Add(this.lyTable3);
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(760, 419);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "缓存条件列表";
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyTextBox21);
            this.lyGroupBox2.Location = new System.Drawing.Point(7, 189);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(744, 224);
            this.lyGroupBox2.TabIndex = 2;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "加载过程明细";
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(3, 17);
            this.lyTextBox21.Multiline = true;
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.Size = new System.Drawing.Size(738, 204);
            this.lyTextBox21.TabIndex = 0;
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 6;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.15152F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.lyTable3.Controls.Add(this.lyLabel2, 0, 0);
            this.lyTable3.Controls.Add(this.lyCombox21, 1, 0);
            this.lyTable3.Controls.Add(this.lyLabel3, 2, 0);
            this.lyTable3.Controls.Add(this.lyCombox22, 3, 0);
            this.lyTable3.Controls.Add(this.lyLabel4, 4, 0);
            this.lyTable3.Controls.Add(this.lyCombox23, 5, 0);
            this.lyTable3.Controls.Add(this.lyLabel5, 0, 1);
            this.lyTable3.Controls.Add(this.lyCombox24, 1, 1);
            this.lyTable3.Controls.Add(this.lyLabel6, 2, 1);
            this.lyTable3.Controls.Add(this.lyCombox25, 3, 1);
            this.lyTable3.Controls.Add(this.lyLabel7, 0, 2);
            this.lyTable3.Controls.Add(this.lyCombox26, 1, 2);
            this.lyTable3.Controls.Add(this.lyCombox27, 3, 2);
            this.lyTable3.Controls.Add(this.lyLabel8, 2, 2);
            this.lyTable3.Controls.Add(this.lyLabel9, 0, 3);
            this.lyTable3.Controls.Add(this.lyCombox28, 1, 3);
            this.lyTable3.Controls.Add(this.lyLabel10, 2, 3);
            this.lyTable3.Controls.Add(this.lyCombox29, 3, 3);
            this.lyTable3.Location = new System.Drawing.Point(7, 52);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 5;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.Size = new System.Drawing.Size(747, 130);
            this.lyTable3.TabIndex = 1;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting1;
            this.lyLabel2.Location = new System.Drawing.Point(69, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 0;
            this.lyLabel2.Text = "省份：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "省份：";
            // 
            // lyCombox21
            // 
            this.lyCombox21.DataSource = null;
            this.lyCombox21.Location = new System.Drawing.Point(116, 3);
            this.lyCombox21.Name = "lyCombox21";
            this.lyCombox21.Size = new System.Drawing.Size(129, 20);
            this.lyCombox21.TabIndex = 1;
            this.lyCombox21.SelectedValueChanged += new System.EventHandler(this.lyCombox21_SelectedValueChanged);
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
            this.lyLabel3.Location = new System.Drawing.Point(317, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(41, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "城市：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "城市：";
            // 
            // lyCombox22
            // 
            this.lyCombox22.DataSource = null;
            this.lyCombox22.Location = new System.Drawing.Point(364, 3);
            this.lyCombox22.Name = "lyCombox22";
            this.lyCombox22.Size = new System.Drawing.Size(129, 20);
            this.lyCombox22.TabIndex = 3;
            this.lyCombox22.SelectedValueChanged += new System.EventHandler(this.lyCombox22_SelectedValueChanged);
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting3;
            this.lyLabel4.Location = new System.Drawing.Point(565, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(41, 12);
            this.lyLabel4.TabIndex = 4;
            this.lyLabel4.Text = "区县：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "区县：";
            // 
            // lyCombox23
            // 
            this.lyCombox23.DataSource = null;
            this.lyCombox23.Location = new System.Drawing.Point(612, 3);
            this.lyCombox23.Name = "lyCombox23";
            this.lyCombox23.Size = new System.Drawing.Size(132, 20);
            this.lyCombox23.TabIndex = 5;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting4;
            this.lyLabel5.Location = new System.Drawing.Point(69, 33);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(41, 12);
            this.lyLabel5.TabIndex = 6;
            this.lyLabel5.Text = "品牌：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "品牌：";
            // 
            // lyCombox24
            // 
            this.lyCombox24.DataSource = null;
            this.lyCombox24.Location = new System.Drawing.Point(116, 29);
            this.lyCombox24.Name = "lyCombox24";
            this.lyCombox24.Size = new System.Drawing.Size(129, 20);
            this.lyCombox24.TabIndex = 7;
            this.lyCombox24.SelectedValueChanged += new System.EventHandler(this.lyCombox24_SelectedValueChanged);
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting5;
            this.lyLabel6.Location = new System.Drawing.Point(305, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(53, 12);
            this.lyLabel6.TabIndex = 8;
            this.lyLabel6.Text = "专营店：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "专营店：";
            // 
            // lyCombox25
            // 
            this.lyCombox25.DataSource = null;
            this.lyCombox25.Location = new System.Drawing.Point(364, 29);
            this.lyCombox25.Name = "lyCombox25";
            this.lyCombox25.Size = new System.Drawing.Size(129, 20);
            this.lyCombox25.TabIndex = 9;
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting6;
            this.lyLabel7.Location = new System.Drawing.Point(33, 59);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(77, 12);
            this.lyLabel7.TabIndex = 10;
            this.lyLabel7.Text = "值类型名称：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "值类型名称：";
            // 
            // lyCombox26
            // 
            this.lyCombox26.DataSource = null;
            this.lyCombox26.Location = new System.Drawing.Point(116, 55);
            this.lyCombox26.Name = "lyCombox26";
            this.lyCombox26.Size = new System.Drawing.Size(129, 20);
            this.lyCombox26.TabIndex = 11;
            this.lyCombox26.SelectedValueChanged += new System.EventHandler(this.lyCombox26_SelectedValueChanged);
            // 
            // lyCombox27
            // 
            this.lyCombox27.DataSource = null;
            this.lyCombox27.Location = new System.Drawing.Point(364, 55);
            this.lyCombox27.Name = "lyCombox27";
            this.lyCombox27.Size = new System.Drawing.Size(129, 20);
            this.lyCombox27.TabIndex = 12;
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
            this.lyLabel8.Location = new System.Drawing.Point(305, 59);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(53, 12);
            this.lyLabel8.TabIndex = 13;
            this.lyLabel8.Text = "所属值：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "所属值：";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting8;
            this.lyLabel9.Location = new System.Drawing.Point(39, 85);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(71, 12);
            this.lyLabel9.TabIndex = 14;
            this.lyLabel9.Text = "MDM值类型：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "MDM值类型：";
            // 
            // lyCombox28
            // 
            this.lyCombox28.DataSource = null;
            this.lyCombox28.Location = new System.Drawing.Point(116, 81);
            this.lyCombox28.Name = "lyCombox28";
            this.lyCombox28.Size = new System.Drawing.Size(129, 20);
            this.lyCombox28.TabIndex = 15;
            this.lyCombox28.SelectedValueChanged += new System.EventHandler(this.lyCombox28_SelectedValueChanged);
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
            this.lyLabel10.Location = new System.Drawing.Point(305, 85);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(53, 12);
            this.lyLabel10.TabIndex = 16;
            this.lyLabel10.Text = "所属值：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "所属值：";
            // 
            // lyCombox29
            // 
            this.lyCombox29.DataSource = null;
            this.lyCombox29.Location = new System.Drawing.Point(364, 81);
            this.lyCombox29.Name = "lyCombox29";
            this.lyCombox29.Size = new System.Drawing.Size(129, 20);
            this.lyCombox29.TabIndex = 17;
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
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel11, 2, 0);
            this.lyTable1.Controls.Add(this.lyTable4, 3, 0);
            this.lyTable1.Location = new System.Drawing.Point(6, 20);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Size = new System.Drawing.Size(748, 32);
            this.lyTable1.TabIndex = 0;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting10;
            this.lyLabel1.Location = new System.Drawing.Point(45, 10);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "数据来源：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "数据来源：";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 2;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.Controls.Add(this.lyRadioButton2, 0, 0);
            this.lyTable2.Controls.Add(this.lyRadioButton1, 1, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(116, 3);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.Size = new System.Drawing.Size(129, 26);
            this.lyTable2.TabIndex = 3;
            // 
            // lyRadioButton2
            // 
            this.lyRadioButton2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton2.AutoSize = true;
            this.lyRadioButton2.Location = new System.Drawing.Point(3, 5);
            this.lyRadioButton2.Name = "lyRadioButton2";
            this.lyRadioButton2.Size = new System.Drawing.Size(58, 16);
            this.lyRadioButton2.TabIndex = 2;
            this.lyRadioButton2.TabStop = true;
            this.lyRadioButton2.Text = "数据库";
            this.lyRadioButton2.UseVisualStyleBackColor = true;
            this.lyRadioButton2.CheckedChanged += new System.EventHandler(this.lyRadioButton2_CheckedChanged);
            // 
            // lyRadioButton1
            // 
            this.lyRadioButton1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton1.AutoSize = true;
            this.lyRadioButton1.Location = new System.Drawing.Point(67, 5);
            this.lyRadioButton1.Name = "lyRadioButton1";
            this.lyRadioButton1.Size = new System.Drawing.Size(47, 16);
            this.lyRadioButton1.TabIndex = 1;
            this.lyRadioButton1.TabStop = true;
            this.lyRadioButton1.Text = "缓存";
            this.lyRadioButton1.UseVisualStyleBackColor = true;
            // 
            // lyLabel11
            // 
            this.lyLabel11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel11.EapControlSet = eapControlSetting11;
            this.lyLabel11.Location = new System.Drawing.Point(293, 10);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel11.Size = new System.Drawing.Size(65, 12);
            this.lyLabel11.TabIndex = 4;
            this.lyLabel11.Text = "请求方式：";
            this.lyLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel11.Value = "请求方式：";
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 2;
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable4.Controls.Add(this.lyRadioButton3, 0, 0);
            this.lyTable4.Controls.Add(this.lyRadioButton4, 1, 0);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable4.Location = new System.Drawing.Point(364, 3);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable4.Size = new System.Drawing.Size(129, 26);
            this.lyTable4.TabIndex = 5;
            // 
            // lyRadioButton3
            // 
            this.lyRadioButton3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton3.AutoSize = true;
            this.lyRadioButton3.Location = new System.Drawing.Point(3, 5);
            this.lyRadioButton3.Name = "lyRadioButton3";
            this.lyRadioButton3.Size = new System.Drawing.Size(47, 16);
            this.lyRadioButton3.TabIndex = 0;
            this.lyRadioButton3.TabStop = true;
            this.lyRadioButton3.Text = "一次";
            this.lyRadioButton3.UseVisualStyleBackColor = true;
            this.lyRadioButton3.CheckedChanged += new System.EventHandler(this.lyRadioButton3_CheckedChanged);
            // 
            // lyRadioButton4
            // 
            this.lyRadioButton4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton4.AutoSize = true;
            this.lyRadioButton4.Location = new System.Drawing.Point(67, 5);
            this.lyRadioButton4.Name = "lyRadioButton4";
            this.lyRadioButton4.Size = new System.Drawing.Size(47, 16);
            this.lyRadioButton4.TabIndex = 1;
            this.lyRadioButton4.TabStop = true;
            this.lyRadioButton4.Text = "多次";
            this.lyRadioButton4.UseVisualStyleBackColor = true;
            // 
            // CYVATRA_CacheTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.ControlBox = false;
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "CYVATRA_CacheTest";
            this.Text = "缓存性能测试";
            this.Load += new System.EventHandler(this.CYVATRA_CacheTest_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            this.lyTable3.ResumeLayout(false);
            this.lyTable3.PerformLayout();
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            this.lyTable4.ResumeLayout(false);
            this.lyTable4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton1;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton2;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox22;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox23;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox24;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox25;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox26;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox27;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox28;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox29;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel11;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton3;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton4;
    }
}
