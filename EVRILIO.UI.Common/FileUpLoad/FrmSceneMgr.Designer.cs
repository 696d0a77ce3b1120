namespace EVRILIO.UI.Common.FileUpLoad
{
    partial class FrmSceneMgr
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSceneMgr));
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
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.grid_scene = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.grp_maintain = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.btn_add = new VELTALIX.Framework.Controls.LYButton();
            this.btn_reset = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_scenecode = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_scenename = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_catalog = new VELTALIX.Framework.Controls.LYTextBox2();
            this.ck_byorg = new VELTALIX.Framework.Controls.LYCheckBox();
            this.ck_bybrand = new VELTALIX.Framework.Controls.LYCheckBox();
            this.ck_bydate = new VELTALIX.Framework.Controls.LYCheckBox();
            this.com_orgtype = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.com_server = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.com_module = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.com_enable = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid_scene)).BeginInit();
            this.grp_maintain.SuspendLayout();
            this.lyPanel1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.grid_scene);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(503, 276);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "上传场景";
            // 
            // grid_scene
            // 
            this.grid_scene.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.grid_scene.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_scene.GridPager = null;
            this.grid_scene.IndexColName = null;
            this.grid_scene.IsPaste = true;
            this.grid_scene.Location = new System.Drawing.Point(3, 17);
            this.grid_scene.Name = "grid_scene";
            this.grid_scene.Rows.DefaultSize = 20;
            this.grid_scene.Size = new System.Drawing.Size(497, 256);
            this.grid_scene.StyleInfo = resources.GetString("grid_scene.StyleInfo");
            this.grid_scene.TabIndex = 0;
            this.grid_scene.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.grid_scene.DoubleClick += new System.EventHandler(this.grid_scene_DoubleClick);
            // 
            // grp_maintain
            // 
            this.grp_maintain.Controls.Add(this.lyPanel1);
            this.grp_maintain.Controls.Add(this.lyTable1);
            this.grp_maintain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grp_maintain.Location = new System.Drawing.Point(0, 282);
            this.grp_maintain.Name = "grp_maintain";
            this.grp_maintain.Size = new System.Drawing.Size(503, 180);
            this.grp_maintain.TabIndex = 1;
            this.grp_maintain.TabStop = false;
            this.grp_maintain.Text = "上传场景维护";
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.btn_add);
            this.lyPanel1.Controls.Add(this.btn_reset);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyPanel1.Location = new System.Drawing.Point(3, 150);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(497, 27);
            this.lyPanel1.TabIndex = 12;
            // 
            // btn_add
            // 
            this.btn_add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_add.Click_date = new System.DateTime(((long)(0)));
            this.btn_add.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btn_add.EapControlSet = eapControlSetting1;
            this.btn_add.Guid = "";
            this.btn_add.Location = new System.Drawing.Point(313, 3);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(75, 20);
            this.btn_add.TabIndex = 10;
            this.btn_add.Text = "新增(&A)";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_add.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // btn_reset
            // 
            this.btn_reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_reset.EapControlSet = eapControlSetting2;
            this.btn_reset.Guid = "";
            this.btn_reset.Location = new System.Drawing.Point(395, 3);
            this.btn_reset.Name = "btn_reset";
            this.btn_reset.Size = new System.Drawing.Size(75, 20);
            this.btn_reset.TabIndex = 11;
            this.btn_reset.Text = "重置(&R)";
            this.btn_reset.UseVisualStyleBackColor = true;
            this.btn_reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26F));
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel4, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel5, 0, 2);
            this.lyTable1.Controls.Add(this.lyLabel6, 2, 2);
            this.lyTable1.Controls.Add(this.lyLabel7, 0, 3);
            this.lyTable1.Controls.Add(this.lyLabel8, 2, 3);
            this.lyTable1.Controls.Add(this.lyLabel9, 0, 4);
            this.lyTable1.Controls.Add(this.lyLabel10, 2, 4);
            this.lyTable1.Controls.Add(this.txt_scenecode, 1, 0);
            this.lyTable1.Controls.Add(this.txt_scenename, 3, 0);
            this.lyTable1.Controls.Add(this.txt_catalog, 1, 4);
            this.lyTable1.Controls.Add(this.ck_byorg, 1, 3);
            this.lyTable1.Controls.Add(this.ck_bybrand, 3, 2);
            this.lyTable1.Controls.Add(this.ck_bydate, 3, 3);
            this.lyTable1.Controls.Add(this.com_orgtype, 1, 1);
            this.lyTable1.Controls.Add(this.com_server, 1, 2);
            this.lyTable1.Controls.Add(this.com_module, 3, 1);
            this.lyTable1.Controls.Add(this.com_enable, 3, 4);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 5;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(497, 130);
            this.lyTable1.TabIndex = 0;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting3;
            this.lyLabel1.Location = new System.Drawing.Point(51, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "场景编码：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "场景编码：";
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
            this.lyLabel2.Location = new System.Drawing.Point(299, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "场景名称：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "场景名称：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting5;
            this.lyLabel3.Location = new System.Drawing.Point(51, 33);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "组织类型：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "组织类型：";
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
            this.lyLabel4.Location = new System.Drawing.Point(299, 33);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 3;
            this.lyLabel4.Text = "相关模块：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "相关模块：";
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
            this.lyLabel5.Location = new System.Drawing.Point(39, 59);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(77, 12);
            this.lyLabel5.TabIndex = 4;
            this.lyLabel5.Text = "文件服务器：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "文件服务器：";
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting8;
            this.lyLabel6.Location = new System.Drawing.Point(251, 59);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(113, 12);
            this.lyLabel6.TabIndex = 5;
            this.lyLabel6.Text = "按品牌文件夹存放：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "按品牌文件夹存放：";
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting9;
            this.lyLabel7.Location = new System.Drawing.Point(3, 85);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(113, 12);
            this.lyLabel7.TabIndex = 6;
            this.lyLabel7.Text = "按组织文件夹存放：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "按组织文件夹存放：";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting10;
            this.lyLabel8.Location = new System.Drawing.Point(251, 85);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(113, 12);
            this.lyLabel8.TabIndex = 7;
            this.lyLabel8.Text = "按日期文件夹存放：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "按日期文件夹存放：";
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
            this.lyLabel9.Location = new System.Drawing.Point(39, 111);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(77, 12);
            this.lyLabel9.TabIndex = 8;
            this.lyLabel9.Text = "场景目录名：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "场景目录名：";
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting12;
            this.lyLabel10.Location = new System.Drawing.Point(299, 111);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(65, 12);
            this.lyLabel10.TabIndex = 9;
            this.lyLabel10.Text = "是否启用：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "是否启用：";
            // 
            // txt_scenecode
            // 
            this.txt_scenecode.Location = new System.Drawing.Point(122, 3);
            this.txt_scenecode.Name = "txt_scenecode";
            this.txt_scenecode.Required = true;
            this.txt_scenecode.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_scenecode.Size = new System.Drawing.Size(123, 20);
            this.txt_scenecode.TabIndex = 12;
            // 
            // txt_scenename
            // 
            this.txt_scenename.Location = new System.Drawing.Point(370, 3);
            this.txt_scenename.Name = "txt_scenename";
            this.txt_scenename.Required = true;
            this.txt_scenename.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_scenename.Size = new System.Drawing.Size(124, 20);
            this.txt_scenename.TabIndex = 13;
            // 
            // txt_catalog
            // 
            this.txt_catalog.Location = new System.Drawing.Point(122, 107);
            this.txt_catalog.Name = "txt_catalog";
            this.txt_catalog.Required = true;
            this.txt_catalog.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_catalog.Size = new System.Drawing.Size(123, 20);
            this.txt_catalog.TabIndex = 14;
            // 
            // ck_byorg
            // 
            this.ck_byorg.AutoSize = true;
            this.ck_byorg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ck_byorg.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.ck_byorg.EapControlSet = eapControlSetting13;
            this.ck_byorg.IsShowThousandSymbol = false;
            this.ck_byorg.Location = new System.Drawing.Point(122, 81);
            this.ck_byorg.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.ck_byorg.Name = "ck_byorg";
            this.ck_byorg.Required = false;
            this.ck_byorg.Size = new System.Drawing.Size(36, 16);
            this.ck_byorg.TabIndex = 16;
            this.ck_byorg.Text = "是";
            this.ck_byorg.Value = null;
            // 
            // ck_bybrand
            // 
            this.ck_bybrand.AutoSize = true;
            this.ck_bybrand.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ck_bybrand.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.ck_bybrand.EapControlSet = eapControlSetting14;
            this.ck_bybrand.IsShowThousandSymbol = false;
            this.ck_bybrand.Location = new System.Drawing.Point(370, 55);
            this.ck_bybrand.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.ck_bybrand.Name = "ck_bybrand";
            this.ck_bybrand.Required = false;
            this.ck_bybrand.Size = new System.Drawing.Size(36, 16);
            this.ck_bybrand.TabIndex = 17;
            this.ck_bybrand.Text = "是";
            this.ck_bybrand.Value = null;
            // 
            // ck_bydate
            // 
            this.ck_bydate.AutoSize = true;
            this.ck_bydate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ck_bydate.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.ck_bydate.EapControlSet = eapControlSetting15;
            this.ck_bydate.IsShowThousandSymbol = false;
            this.ck_bydate.Location = new System.Drawing.Point(370, 81);
            this.ck_bydate.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.ck_bydate.Name = "ck_bydate";
            this.ck_bydate.Required = false;
            this.ck_bydate.Size = new System.Drawing.Size(36, 16);
            this.ck_bydate.TabIndex = 18;
            this.ck_bydate.Text = "是";
            this.ck_bydate.Value = null;
            // 
            // com_orgtype
            // 
            this.com_orgtype.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_orgtype.AutoCompletion = true;
            this.com_orgtype.AutoSelect = false;
            this.com_orgtype.DataSource = null;
            this.com_orgtype.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_orgtype.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.com_orgtype.IsValueDefault = false;
            this.com_orgtype.Location = new System.Drawing.Point(122, 29);
            this.com_orgtype.Name = "com_orgtype";
            this.com_orgtype.Required = true;
            this.com_orgtype.Size = new System.Drawing.Size(123, 20);
            this.com_orgtype.TabIndex = 19;
            // 
            // com_server
            // 
            this.com_server.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_server.AutoCompletion = true;
            this.com_server.AutoSelect = false;
            this.com_server.DataSource = null;
            this.com_server.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_server.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.com_server.IsValueDefault = false;
            this.com_server.Location = new System.Drawing.Point(122, 55);
            this.com_server.Name = "com_server";
            this.com_server.Required = true;
            this.com_server.Size = new System.Drawing.Size(123, 20);
            this.com_server.TabIndex = 20;
            // 
            // com_module
            // 
            this.com_module.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_module.AutoCompletion = true;
            this.com_module.AutoSelect = false;
            this.com_module.DataSource = null;
            this.com_module.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_module.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.com_module.IsValueDefault = false;
            this.com_module.Location = new System.Drawing.Point(370, 29);
            this.com_module.Name = "com_module";
            this.com_module.Required = true;
            this.com_module.Size = new System.Drawing.Size(124, 20);
            this.com_module.TabIndex = 21;
            // 
            // com_enable
            // 
            this.com_enable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_enable.AutoCompletion = true;
            this.com_enable.AutoSelect = false;
            this.com_enable.DataSource = null;
            this.com_enable.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_enable.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.com_enable.IsValueDefault = false;
            this.com_enable.Location = new System.Drawing.Point(370, 107);
            this.com_enable.Name = "com_enable";
            this.com_enable.Required = true;
            this.com_enable.Size = new System.Drawing.Size(124, 20);
            this.com_enable.TabIndex = 22;
            // 
            // FrmSceneMgr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 462);
            this.Controls.Add(this.grp_maintain);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmSceneMgr";
            this.Text = "上传场景管理";
            this.Load += new System.EventHandler(this.FrmSceneMgr_Load);
            this.lyGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid_scene)).EndInit();
            this.grp_maintain.ResumeLayout(false);
            this.lyPanel1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYGroupBox grp_maintain;
        private VELTALIX.Framework.Controls.LYFlexGrid grid_scene;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYButton btn_add;
        private VELTALIX.Framework.Controls.LYButton btn_reset;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_scenecode;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_scenename;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_catalog;
        private VELTALIX.Framework.Controls.LYCheckBox ck_byorg;
        private VELTALIX.Framework.Controls.LYCheckBox ck_bybrand;
        private VELTALIX.Framework.Controls.LYCheckBox ck_bydate;
        private VELTALIX.Framework.Controls.LYCombox2 com_orgtype;
        private VELTALIX.Framework.Controls.LYCombox2 com_server;
        private VELTALIX.Framework.Controls.LYCombox2 com_module;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYCombox2 com_enable;
    }
}
