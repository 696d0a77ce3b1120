namespace EVRILIO.UI.Common.FileUpLoad
{
    partial class FrmFileUpLoadManage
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting15 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting16 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting11 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting17 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting18 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting19 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting12 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting13 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFileUpLoadManage));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.comb_SERVER_M_ID = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.comb_LINK_MODULE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.comb_ORG_TYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.comb_CAR_BRAND_CODE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Query = new VELTALIX.Framework.Controls.LYButton();
            this.comb_Delete = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_SCENE_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_SCENE_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.date_STARTTIME = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.date_ENDTIME = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.comb_IS_ENABLE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_LINK_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(1008, 124);
            this.lyGroupBox1.TabIndex = 1;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询信息";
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
            this.lyTable1.Controls.Add(this.lyLabel7, 0, 2);
            this.lyTable1.Controls.Add(this.comb_SERVER_M_ID, 7, 0);
            this.lyTable1.Controls.Add(this.comb_LINK_MODULE, 5, 0);
            this.lyTable1.Controls.Add(this.comb_ORG_TYPE, 3, 0);
            this.lyTable1.Controls.Add(this.comb_CAR_BRAND_CODE, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 6, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 3, 3);
            this.lyTable1.Controls.Add(this.lyLabel5, 4, 1);
            this.lyTable1.Controls.Add(this.lyLabel9, 0, 1);
            this.lyTable1.Controls.Add(this.txt_SCENE_CODE, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel6, 6, 1);
            this.lyTable1.Controls.Add(this.lyLabel10, 2, 1);
            this.lyTable1.Controls.Add(this.txt_SCENE_NAME, 3, 1);
            this.lyTable1.Controls.Add(this.date_STARTTIME, 5, 1);
            this.lyTable1.Controls.Add(this.date_ENDTIME, 7, 1);
            this.lyTable1.Controls.Add(this.comb_IS_ENABLE, 3, 2);
            this.lyTable1.Controls.Add(this.lyLabel8, 2, 2);
            this.lyTable1.Controls.Add(this.txt_LINK_CODE, 1, 2);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 4;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(1002, 104);
            this.lyTable1.TabIndex = 0;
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
            this.lyLabel7.Location = new System.Drawing.Point(18, 59);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(89, 12);
            this.lyLabel7.TabIndex = 26;
            this.lyLabel7.Text = "关联业务单号：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "关联业务单号：";
            // 
            // comb_SERVER_M_ID
            // 
            this.comb_SERVER_M_ID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_SERVER_M_ID.AutoCompletion = true;
            this.comb_SERVER_M_ID.AutoSelect = false;
            this.comb_SERVER_M_ID.DataSource = null;
            this.comb_SERVER_M_ID.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_SERVER_M_ID.IsValueDefault = false;
            this.comb_SERVER_M_ID.Location = new System.Drawing.Point(863, 3);
            this.comb_SERVER_M_ID.MaxDropDownItems = ((short)(5));
            this.comb_SERVER_M_ID.Name = "comb_SERVER_M_ID";
            this.comb_SERVER_M_ID.Size = new System.Drawing.Size(136, 20);
            this.comb_SERVER_M_ID.TabIndex = 18;
            this.comb_SERVER_M_ID.Text = "全部";
            // 
            // comb_LINK_MODULE
            // 
            this.comb_LINK_MODULE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_LINK_MODULE.AutoCompletion = true;
            this.comb_LINK_MODULE.AutoSelect = false;
            this.comb_LINK_MODULE.DataSource = null;
            this.comb_LINK_MODULE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_LINK_MODULE.IsValueDefault = false;
            this.comb_LINK_MODULE.Location = new System.Drawing.Point(613, 3);
            this.comb_LINK_MODULE.MaxDropDownItems = ((short)(5));
            this.comb_LINK_MODULE.Name = "comb_LINK_MODULE";
            this.comb_LINK_MODULE.Size = new System.Drawing.Size(134, 20);
            this.comb_LINK_MODULE.TabIndex = 17;
            this.comb_LINK_MODULE.Text = "全部";
            // 
            // comb_ORG_TYPE
            // 
            this.comb_ORG_TYPE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_ORG_TYPE.AutoCompletion = true;
            this.comb_ORG_TYPE.AutoSelect = false;
            this.comb_ORG_TYPE.DataSource = null;
            this.comb_ORG_TYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_ORG_TYPE.IsValueDefault = false;
            this.comb_ORG_TYPE.Location = new System.Drawing.Point(363, 3);
            this.comb_ORG_TYPE.MaxDropDownItems = ((short)(5));
            this.comb_ORG_TYPE.Name = "comb_ORG_TYPE";
            this.comb_ORG_TYPE.Size = new System.Drawing.Size(134, 20);
            this.comb_ORG_TYPE.TabIndex = 16;
            this.comb_ORG_TYPE.Text = "全部";
            // 
            // comb_CAR_BRAND_CODE
            // 
            this.comb_CAR_BRAND_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_CAR_BRAND_CODE.AutoCompletion = true;
            this.comb_CAR_BRAND_CODE.AutoSelect = false;
            this.comb_CAR_BRAND_CODE.DataSource = null;
            this.comb_CAR_BRAND_CODE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_CAR_BRAND_CODE.IsValueDefault = false;
            this.comb_CAR_BRAND_CODE.Location = new System.Drawing.Point(113, 3);
            this.comb_CAR_BRAND_CODE.MaxDropDownItems = ((short)(5));
            this.comb_CAR_BRAND_CODE.Name = "comb_CAR_BRAND_CODE";
            this.comb_CAR_BRAND_CODE.Size = new System.Drawing.Size(134, 20);
            this.comb_CAR_BRAND_CODE.TabIndex = 15;
            this.comb_CAR_BRAND_CODE.Text = "全部";
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting8;
            this.lyLabel1.Location = new System.Drawing.Point(66, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(41, 12);
            this.lyLabel1.TabIndex = 1;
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
            this.lyLabel2.TabIndex = 2;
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
            this.lyLabel3.TabIndex = 3;
            this.lyLabel3.Text = "相关模块：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "相关模块：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting15;
            this.lyLabel4.Location = new System.Drawing.Point(780, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(77, 12);
            this.lyLabel4.TabIndex = 4;
            this.lyLabel4.Text = "文件服务器：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "文件服务器：";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 6;
            this.lyTable1.SetColumnSpan(this.lyTable2, 5);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable2.Controls.Add(this.btn_Query, 3, 0);
            this.lyTable2.Controls.Add(this.comb_Delete, 1, 0);
            this.lyTable2.Controls.Add(this.btn_Reset, 5, 0);
            this.lyTable2.Controls.Add(this.lyButton1, 4, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(360, 78);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(642, 26);
            this.lyTable2.TabIndex = 11;
            // 
            // btn_Query
            // 
            this.btn_Query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Query.Click_date = new System.DateTime(0L);
            this.btn_Query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.btn_Query.EapControlSet = eapControlSetting16;
            this.btn_Query.Guid = "";
            this.btn_Query.Location = new System.Drawing.Point(405, 3);
            this.btn_Query.Name = "btn_Query";
            this.btn_Query.Size = new System.Drawing.Size(74, 20);
            this.btn_Query.TabIndex = 2;
            this.btn_Query.Text = "查询(&Q)";
            this.btn_Query.UseVisualStyleBackColor = true;
            this.btn_Query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.Click += new System.EventHandler(this.btn_Query_Click);
            // 
            // comb_Delete
            // 
            this.comb_Delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_Delete.Click_date = new System.DateTime(0L);
            this.comb_Delete.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.comb_Delete.EapControlSet = eapControlSetting11;
            this.comb_Delete.Guid = "";
            this.comb_Delete.Location = new System.Drawing.Point(245, 3);
            this.comb_Delete.Name = "comb_Delete";
            this.comb_Delete.Size = new System.Drawing.Size(74, 20);
            this.comb_Delete.TabIndex = 4;
            this.comb_Delete.Text = "删除";
            this.comb_Delete.UseVisualStyleBackColor = true;
            this.comb_Delete.Visible = false;
            this.comb_Delete.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.comb_Delete.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.comb_Delete.Click += new System.EventHandler(this.comb_Delete_Click);
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(0L);
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting4;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(565, 3);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(74, 20);
            this.btn_Reset.TabIndex = 3;
            this.btn_Reset.Text = "重置(&R)";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(0L);
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting17;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(485, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 20);
            this.lyButton1.TabIndex = 5;
            this.lyButton1.Text = "下载(&D)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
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
            this.lyLabel5.Location = new System.Drawing.Point(518, 33);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(89, 12);
            this.lyLabel5.TabIndex = 5;
            this.lyLabel5.Text = "上传开始时间：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "上传开始时间：";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting18.FieldLength = -1;
            eapControlSetting18.FieldName = "";
            eapControlSetting18.FieldType = "";
            eapControlSetting18.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting18;
            this.lyLabel9.Location = new System.Drawing.Point(42, 33);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(65, 12);
            this.lyLabel9.TabIndex = 9;
            this.lyLabel9.Text = "场景编码：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "场景编码：";
            // 
            // txt_SCENE_CODE
            // 
            this.txt_SCENE_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SCENE_CODE.Location = new System.Drawing.Point(113, 29);
            this.txt_SCENE_CODE.Name = "txt_SCENE_CODE";
            this.txt_SCENE_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_SCENE_CODE.Size = new System.Drawing.Size(134, 20);
            this.txt_SCENE_CODE.TabIndex = 13;
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting19.FieldLength = -1;
            eapControlSetting19.FieldName = "";
            eapControlSetting19.FieldType = "";
            eapControlSetting19.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting19;
            this.lyLabel6.Location = new System.Drawing.Point(768, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(89, 12);
            this.lyLabel6.TabIndex = 6;
            this.lyLabel6.Text = "上传结束时间：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "上传结束时间：";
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
            this.lyLabel10.Location = new System.Drawing.Point(292, 33);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(65, 12);
            this.lyLabel10.TabIndex = 10;
            this.lyLabel10.Text = "场景名称：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "场景名称：";
            // 
            // txt_SCENE_NAME
            // 
            this.txt_SCENE_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SCENE_NAME.Location = new System.Drawing.Point(363, 29);
            this.txt_SCENE_NAME.Name = "txt_SCENE_NAME";
            this.txt_SCENE_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_SCENE_NAME.Size = new System.Drawing.Size(134, 20);
            this.txt_SCENE_NAME.TabIndex = 14;
            // 
            // date_STARTTIME
            // 
            this.date_STARTTIME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.date_STARTTIME.Location = new System.Drawing.Point(613, 29);
            this.date_STARTTIME.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.date_STARTTIME.Name = "date_STARTTIME";
            this.date_STARTTIME.Size = new System.Drawing.Size(134, 20);
            this.date_STARTTIME.TabIndex = 25;
            // 
            // date_ENDTIME
            // 
            this.date_ENDTIME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.date_ENDTIME.Location = new System.Drawing.Point(863, 29);
            this.date_ENDTIME.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.date_ENDTIME.Name = "date_ENDTIME";
            this.date_ENDTIME.Size = new System.Drawing.Size(136, 20);
            this.date_ENDTIME.TabIndex = 25;
            // 
            // comb_IS_ENABLE
            // 
            this.comb_IS_ENABLE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_IS_ENABLE.AutoCompletion = true;
            this.comb_IS_ENABLE.AutoSelect = false;
            this.comb_IS_ENABLE.DataSource = null;
            this.comb_IS_ENABLE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.comb_IS_ENABLE.IsValueDefault = false;
            this.comb_IS_ENABLE.Location = new System.Drawing.Point(363, 55);
            this.comb_IS_ENABLE.MaxDropDownItems = ((short)(5));
            this.comb_IS_ENABLE.Name = "comb_IS_ENABLE";
            this.comb_IS_ENABLE.Size = new System.Drawing.Size(134, 20);
            this.comb_IS_ENABLE.TabIndex = 22;
            this.comb_IS_ENABLE.Text = "全部";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting13;
            this.lyLabel8.Location = new System.Drawing.Point(292, 59);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(65, 12);
            this.lyLabel8.TabIndex = 8;
            this.lyLabel8.Text = "是否启用：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "是否启用：";
            // 
            // txt_LINK_CODE
            // 
            this.txt_LINK_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_LINK_CODE.Location = new System.Drawing.Point(113, 55);
            this.txt_LINK_CODE.Name = "txt_LINK_CODE";
            this.txt_LINK_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_LINK_CODE.Size = new System.Drawing.Size(134, 20);
            this.txt_LINK_CODE.TabIndex = 13;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Controls.Add(this.lyGridPager1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 124);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(1008, 606);
            this.lyGroupBox2.TabIndex = 2;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "详细信息";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(1002, 569);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 2;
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
            this.lyGridPager1.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.Style1;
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
            this.lyGridPager1.TabIndex = 1;
            // 
            // FrmFileUpLoadManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmFileUpLoadManage";
            this.Text = "附件上传管理";
            this.Load += new System.EventHandler(this.FrmFileUpLoadManage_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYCombox2 comb_SERVER_M_ID;
        private VELTALIX.Framework.Controls.LYCombox2 comb_LINK_MODULE;
        private VELTALIX.Framework.Controls.LYCombox2 comb_ORG_TYPE;
        private VELTALIX.Framework.Controls.LYCombox2 comb_CAR_BRAND_CODE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Query;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_SCENE_CODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_SCENE_NAME;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYCombox2 comb_IS_ENABLE;

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYDateEdit2 date_STARTTIME;
        private VELTALIX.Framework.Controls.LYDateEdit2 date_ENDTIME;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_LINK_CODE;
        private VELTALIX.Framework.Controls.LYButton comb_Delete;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
    }
}
