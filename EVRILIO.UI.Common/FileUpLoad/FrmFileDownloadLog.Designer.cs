namespace EVRILIO.UI.Common.FileUpLoad
{
    partial class FrmFileDownloadLog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFileDownloadLog));
            this.group_query = new VELTALIX.Framework.Controls.LYGroupBox();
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
            this.txt_link_code = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_scene_code = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_scene_name = new VELTALIX.Framework.Controls.LYTextBox2();
            this.com_brand = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.com_org_type = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.com_module = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.com_server = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.dt_from = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.dt_to = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.btn_reset = new VELTALIX.Framework.Controls.LYButton();
            this.btn_query = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.grid_log = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.grid_pager = new VELTALIX.Framework.Controls.LYGridPager();
            this.group_query.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyPanel1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid_log)).BeginInit();
            this.SuspendLayout();
            // 
            // group_query
            // 
            this.group_query.Controls.Add(this.lyTable1);
            this.group_query.Controls.Add(this.lyPanel1);
            this.group_query.Dock = System.Windows.Forms.DockStyle.Top;
            this.group_query.Location = new System.Drawing.Point(0, 0);
            this.group_query.Name = "group_query";
            this.group_query.Size = new System.Drawing.Size(1008, 126);
            this.group_query.TabIndex = 0;
            this.group_query.TabStop = false;
            this.group_query.Text = "查询信息";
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
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 6, 0);
            this.lyTable1.Controls.Add(this.lyLabel5, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel6, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel7, 4, 1);
            this.lyTable1.Controls.Add(this.lyLabel8, 6, 1);
            this.lyTable1.Controls.Add(this.lyLabel9, 0, 2);
            this.lyTable1.Controls.Add(this.txt_link_code, 1, 2);
            this.lyTable1.Controls.Add(this.txt_scene_code, 1, 1);
            this.lyTable1.Controls.Add(this.txt_scene_name, 3, 1);
            this.lyTable1.Controls.Add(this.com_brand, 1, 0);
            this.lyTable1.Controls.Add(this.com_org_type, 3, 0);
            this.lyTable1.Controls.Add(this.com_module, 5, 0);
            this.lyTable1.Controls.Add(this.com_server, 7, 0);
            this.lyTable1.Controls.Add(this.dt_from, 5, 1);
            this.lyTable1.Controls.Add(this.dt_to, 7, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(1002, 80);
            this.lyTable1.TabIndex = 1;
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
            this.lyLabel1.Location = new System.Drawing.Point(66, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(41, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "品牌：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "品牌：";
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
            this.lyLabel2.Location = new System.Drawing.Point(292, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "组织类型：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "组织类型：";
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
            this.lyLabel3.Location = new System.Drawing.Point(542, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "相关模块：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "相关模块：";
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
            this.lyLabel4.Location = new System.Drawing.Point(780, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(77, 12);
            this.lyLabel4.TabIndex = 3;
            this.lyLabel4.Text = "文件服务器：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "文件服务器：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting5;
            this.lyLabel5.Location = new System.Drawing.Point(42, 33);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 4;
            this.lyLabel5.Text = "场景编码：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "场景编码：";
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting6;
            this.lyLabel6.Location = new System.Drawing.Point(292, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(65, 12);
            this.lyLabel6.TabIndex = 5;
            this.lyLabel6.Text = "场景名称：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "场景名称：";
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting7;
            this.lyLabel7.Location = new System.Drawing.Point(518, 33);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(89, 12);
            this.lyLabel7.TabIndex = 6;
            this.lyLabel7.Text = "下载开始时间：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "下载开始时间：";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting8;
            this.lyLabel8.Location = new System.Drawing.Point(768, 33);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(89, 12);
            this.lyLabel8.TabIndex = 7;
            this.lyLabel8.Text = "下载结束时间：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "下载结束时间：";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting9;
            this.lyLabel9.Location = new System.Drawing.Point(42, 60);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(65, 12);
            this.lyLabel9.TabIndex = 8;
            this.lyLabel9.Text = "关联单号：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "关联单号：";
            // 
            // txt_link_code
            // 
            this.txt_link_code.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_link_code.Location = new System.Drawing.Point(113, 56);
            this.txt_link_code.Name = "txt_link_code";
            this.txt_link_code.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_link_code.Size = new System.Drawing.Size(134, 20);
            this.txt_link_code.TabIndex = 9;
            // 
            // txt_scene_code
            // 
            this.txt_scene_code.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_scene_code.Location = new System.Drawing.Point(113, 29);
            this.txt_scene_code.Name = "txt_scene_code";
            this.txt_scene_code.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_scene_code.Size = new System.Drawing.Size(134, 20);
            this.txt_scene_code.TabIndex = 10;
            // 
            // txt_scene_name
            // 
            this.txt_scene_name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_scene_name.Location = new System.Drawing.Point(363, 29);
            this.txt_scene_name.Name = "txt_scene_name";
            this.txt_scene_name.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_scene_name.Size = new System.Drawing.Size(134, 20);
            this.txt_scene_name.TabIndex = 11;
            // 
            // com_brand
            // 
            this.com_brand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_brand.AutoCompletion = true;
            this.com_brand.AutoSelect = false;
            this.com_brand.DataSource = null;
            this.com_brand.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_brand.IsValueDefault = false;
            this.com_brand.Location = new System.Drawing.Point(113, 3);
            this.com_brand.Name = "com_brand";
            this.com_brand.Size = new System.Drawing.Size(134, 20);
            this.com_brand.TabIndex = 12;
            // 
            // com_org_type
            // 
            this.com_org_type.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_org_type.AutoCompletion = true;
            this.com_org_type.AutoSelect = false;
            this.com_org_type.DataSource = null;
            this.com_org_type.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_org_type.IsValueDefault = false;
            this.com_org_type.Location = new System.Drawing.Point(363, 3);
            this.com_org_type.Name = "com_org_type";
            this.com_org_type.Size = new System.Drawing.Size(134, 20);
            this.com_org_type.TabIndex = 13;
            // 
            // com_module
            // 
            this.com_module.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_module.AutoCompletion = true;
            this.com_module.AutoSelect = false;
            this.com_module.DataSource = null;
            this.com_module.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_module.IsValueDefault = false;
            this.com_module.Location = new System.Drawing.Point(613, 3);
            this.com_module.Name = "com_module";
            this.com_module.Size = new System.Drawing.Size(134, 20);
            this.com_module.TabIndex = 14;
            // 
            // com_server
            // 
            this.com_server.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.com_server.AutoCompletion = true;
            this.com_server.AutoSelect = false;
            this.com_server.DataSource = null;
            this.com_server.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_server.IsValueDefault = false;
            this.com_server.Location = new System.Drawing.Point(863, 3);
            this.com_server.Name = "com_server";
            this.com_server.Size = new System.Drawing.Size(136, 20);
            this.com_server.TabIndex = 15;
            // 
            // dt_from
            // 
            this.dt_from.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dt_from.CustomFormat = "yyyy-MM-dd";
            this.dt_from.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dt_from.Location = new System.Drawing.Point(613, 29);
            this.dt_from.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dt_from.Name = "dt_from";
            this.dt_from.Size = new System.Drawing.Size(134, 20);
            this.dt_from.TabIndex = 16;
            // 
            // dt_to
            // 
            this.dt_to.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dt_to.CustomFormat = "yyyy-MM-dd";
            this.dt_to.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dt_to.Location = new System.Drawing.Point(863, 29);
            this.dt_to.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dt_to.Name = "dt_to";
            this.dt_to.Size = new System.Drawing.Size(136, 20);
            this.dt_to.TabIndex = 17;
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.btn_reset);
            this.lyPanel1.Controls.Add(this.btn_query);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyPanel1.Location = new System.Drawing.Point(3, 97);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(1002, 26);
            this.lyPanel1.TabIndex = 0;
            // 
            // btn_reset
            // 
            this.btn_reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.btn_reset.EapControlSet = eapControlSetting10;
            this.btn_reset.Guid = "";
            this.btn_reset.Location = new System.Drawing.Point(884, 3);
            this.btn_reset.Name = "btn_reset";
            this.btn_reset.Size = new System.Drawing.Size(75, 20);
            this.btn_reset.TabIndex = 1;
            this.btn_reset.Text = "重置(&R)";
            this.btn_reset.UseVisualStyleBackColor = true;
            this.btn_reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            // 
            // btn_query
            // 
            this.btn_query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_query.Click_date = new System.DateTime(((long)(0)));
            this.btn_query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.btn_query.EapControlSet = eapControlSetting11;
            this.btn_query.Guid = "";
            this.btn_query.Location = new System.Drawing.Point(791, 3);
            this.btn_query.Name = "btn_query";
            this.btn_query.Size = new System.Drawing.Size(75, 20);
            this.btn_query.TabIndex = 0;
            this.btn_query.Text = "查询(&Q)";
            this.btn_query.UseVisualStyleBackColor = true;
            this.btn_query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_query.Click += new System.EventHandler(this.btn_query_Click);
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.grid_log);
            this.lyGroupBox2.Controls.Add(this.grid_pager);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 126);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(1008, 604);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "下载日志";
            // 
            // grid_log
            // 
            this.grid_log.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.grid_log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_log.GridPager = null;
            this.grid_log.IndexColName = null;
            this.grid_log.IsPaste = true;
            this.grid_log.Location = new System.Drawing.Point(3, 34);
            this.grid_log.Name = "grid_log";
            this.grid_log.Rows.DefaultSize = 20;
            this.grid_log.Size = new System.Drawing.Size(1002, 567);
            this.grid_log.StyleInfo = resources.GetString("grid_log.StyleInfo");
            this.grid_log.TabIndex = 1;
            this.grid_log.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // grid_pager
            // 
            this.grid_pager.AddImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.AddImage")));
            this.grid_pager.AddImage_F = ((System.Drawing.Image)(resources.GetObject("grid_pager.AddImage_F")));
            this.grid_pager.BackColor = System.Drawing.Color.Transparent;
            this.grid_pager.Caption = "[;];;/;;";
            this.grid_pager.DeleteImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.DeleteImage")));
            this.grid_pager.DeleteImage_F = ((System.Drawing.Image)(resources.GetObject("grid_pager.DeleteImage_F")));
            this.grid_pager.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.Simple;
            this.grid_pager.Dock = System.Windows.Forms.DockStyle.Top;
            this.grid_pager.FirstPageDisableImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.FirstPageDisableImage")));
            this.grid_pager.FirstPageImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.FirstPageImage")));
            this.grid_pager.FlexGrid = this.grid_log;
            this.grid_pager.GoPageImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.GoPageImage")));
            this.grid_pager.LastPageDisableImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.LastPageDisableImage")));
            this.grid_pager.LastPageImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.LastPageImage")));
            this.grid_pager.Location = new System.Drawing.Point(3, 17);
            this.grid_pager.Name = "grid_pager";
            this.grid_pager.NextPageDisableImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.NextPageDisableImage")));
            this.grid_pager.NextPageImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.NextPageImage")));
            this.grid_pager.OutputImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.OutputImage")));
            this.grid_pager.OutputImage_F = ((System.Drawing.Image)(resources.GetObject("grid_pager.OutputImage_F")));
            this.grid_pager.PrevPageDisableImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.PrevPageDisableImage")));
            this.grid_pager.PrevPageImage = ((System.Drawing.Image)(resources.GetObject("grid_pager.PrevPageImage")));
            this.grid_pager.Size = new System.Drawing.Size(1002, 17);
            this.grid_pager.TabIndex = 0;
            // 
            // FrmFileDownloadLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.group_query);
            this.DoubleBuffered = true;
            this.Name = "FrmFileDownloadLog";
            this.Text = "下载日志";
            this.Load += new System.EventHandler(this.FrmFileDownloadLog_Load);
            this.group_query.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyPanel1.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid_log)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox group_query;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYButton btn_query;
        private VELTALIX.Framework.Controls.LYButton btn_reset;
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
        private VELTALIX.Framework.Controls.LYTextBox2 txt_link_code;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_scene_code;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_scene_name;
        private VELTALIX.Framework.Controls.LYCombox2 com_brand;
        private VELTALIX.Framework.Controls.LYCombox2 com_org_type;
        private VELTALIX.Framework.Controls.LYCombox2 com_module;
        private VELTALIX.Framework.Controls.LYCombox2 com_server;
        private VELTALIX.Framework.Controls.LYDateEdit2 dt_from;
        private VELTALIX.Framework.Controls.LYDateEdit2 dt_to;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYGridPager grid_pager;
        private VELTALIX.Framework.Controls.LYFlexGrid grid_log;
    }
}
