namespace EVRILIO.UI.Common
{
    partial class FrmReadConfigSet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmReadConfigSet));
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
            this.lyGroupBox3 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable7 = new VELTALIX.Framework.Controls.LYTable();
            this.fg_Result = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.gpx_Query = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable6 = new VELTALIX.Framework.Controls.LYTable();
            this.cm_IsEnable_Q = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.cm_module_q = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel12 = new VELTALIX.Framework.Controls.LYLabel();
            this.sw_function_q = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Query = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Delete = new VELTALIX.Framework.Controls.LYButton();
            this.gpx_Edit = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyuyq = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Edit = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Clear = new VELTALIX.Framework.Controls.LYButton();
            this.hid_key_id = new VELTALIX.Framework.Controls.LYTextBox2();
            this.hid_update_control_id = new VELTALIX.Framework.Controls.LYTextBox2();
            this.sw_function = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.cm_dataType = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyqqq = new VELTALIX.Framework.Controls.LYLabel();
            this.cm_Enable = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.cm_ModulType = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.cm_N_Years_age = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyGb_Query = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.Com_WearPartName_Q = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.Com_CarType_Q = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyTable5 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.Com_CarBrand_Q = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.Com_CarSeries_Q = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel11 = new VELTALIX.Framework.Controls.LYLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lyGroupBox3.SuspendLayout();
            this.lyTable7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fg_Result)).BeginInit();
            this.gpx_Query.SuspendLayout();
            this.lyTable6.SuspendLayout();
            this.lyTable4.SuspendLayout();
            this.gpx_Edit.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyGb_Query.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox3);
            this.splitContainer1.Panel1.Controls.Add(this.gpx_Query);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gpx_Edit);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 723;
            this.splitContainer1.TabIndex = 13;
            // 
            // lyGroupBox3
            // 
            this.lyGroupBox3.Controls.Add(this.lyTable7);
            this.lyGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox3.Location = new System.Drawing.Point(0, 77);
            this.lyGroupBox3.Name = "lyGroupBox3";
            this.lyGroupBox3.Size = new System.Drawing.Size(723, 653);
            this.lyGroupBox3.TabIndex = 8;
            this.lyGroupBox3.TabStop = false;
            this.lyGroupBox3.Text = "查询结果";
            // 
            // lyTable7
            // 
            this.lyTable7.ColumnCount = 1;
            this.lyTable7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable7.Controls.Add(this.fg_Result, 0, 0);
            this.lyTable7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable7.Location = new System.Drawing.Point(3, 17);
            this.lyTable7.Name = "lyTable7";
            this.lyTable7.RowCount = 1;
            this.lyTable7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 633F));
            this.lyTable7.Size = new System.Drawing.Size(717, 633);
            this.lyTable7.TabIndex = 5;
            // 
            // fg_Result
            // 
            this.fg_Result.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.fg_Result.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fg_Result.GridPager = null;
            this.fg_Result.IndexColName = null;
            this.fg_Result.IsPaste = true;
            this.fg_Result.Location = new System.Drawing.Point(3, 3);
            this.fg_Result.Name = "fg_Result";
            this.fg_Result.Rows.DefaultSize = 20;
            this.fg_Result.Size = new System.Drawing.Size(711, 627);
            this.fg_Result.StyleInfo = resources.GetString("fg_Result.StyleInfo");
            this.fg_Result.TabIndex = 0;
            this.fg_Result.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.fg_Result.Click += new System.EventHandler(this.fg_Result_Click);
            // 
            // gpx_Query
            // 
            this.gpx_Query.Controls.Add(this.lyTable6);
            this.gpx_Query.Dock = System.Windows.Forms.DockStyle.Top;
            this.gpx_Query.Location = new System.Drawing.Point(0, 0);
            this.gpx_Query.Name = "gpx_Query";
            this.gpx_Query.Size = new System.Drawing.Size(723, 77);
            this.gpx_Query.TabIndex = 10;
            this.gpx_Query.TabStop = false;
            this.gpx_Query.Text = "查询条件";
            // 
            // lyTable6
            // 
            this.lyTable6.ColumnCount = 8;
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable6.Controls.Add(this.cm_IsEnable_Q, 5, 0);
            this.lyTable6.Controls.Add(this.lyLabel3, 4, 0);
            this.lyTable6.Controls.Add(this.cm_module_q, 3, 0);
            this.lyTable6.Controls.Add(this.lyLabel12, 0, 0);
            this.lyTable6.Controls.Add(this.sw_function_q, 1, 0);
            this.lyTable6.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable6.Controls.Add(this.lyTable4, 0, 1);
            this.lyTable6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable6.Location = new System.Drawing.Point(3, 17);
            this.lyTable6.Name = "lyTable6";
            this.lyTable6.RowCount = 2;
            this.lyTable6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable6.Size = new System.Drawing.Size(717, 57);
            this.lyTable6.TabIndex = 0;
            // 
            // cm_IsEnable_Q
            // 
            this.cm_IsEnable_Q.AutoCompletion = true;
            this.cm_IsEnable_Q.AutoSelect = false;
            this.cm_IsEnable_Q.DataSource = null;
            this.cm_IsEnable_Q.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cm_IsEnable_Q.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cm_IsEnable_Q.IsValueDefault = false;
            this.cm_IsEnable_Q.Location = new System.Drawing.Point(437, 3);
            this.cm_IsEnable_Q.MaxDropDownItems = ((short)(5));
            this.cm_IsEnable_Q.Name = "cm_IsEnable_Q";
            this.cm_IsEnable_Q.Size = new System.Drawing.Size(94, 20);
            this.cm_IsEnable_Q.TabIndex = 18;
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting1;
            this.lyLabel3.Location = new System.Drawing.Point(366, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 17;
            this.lyLabel3.Text = "是否可用：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "是否可用：";
            // 
            // cm_module_q
            // 
            this.cm_module_q.AutoCompletion = true;
            this.cm_module_q.AutoSelect = false;
            this.cm_module_q.DataSource = null;
            this.cm_module_q.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cm_module_q.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cm_module_q.IsValueDefault = false;
            this.cm_module_q.Location = new System.Drawing.Point(259, 3);
            this.cm_module_q.MaxDropDownItems = ((short)(5));
            this.cm_module_q.Name = "cm_module_q";
            this.cm_module_q.Size = new System.Drawing.Size(94, 20);
            this.cm_module_q.TabIndex = 15;
            // 
            // lyLabel12
            // 
            this.lyLabel12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting2;
            this.lyLabel12.Location = new System.Drawing.Point(22, 7);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel12.Size = new System.Drawing.Size(53, 12);
            this.lyLabel12.TabIndex = 0;
            this.lyLabel12.Text = "功能点：";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel12.Value = "功能点：";
            // 
            // sw_function_q
            // 
            this.sw_function_q.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sw_function_q.Location = new System.Drawing.Point(81, 3);
            this.sw_function_q.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.sw_function_q.Name = "sw_function_q";
            this.sw_function_q.Size = new System.Drawing.Size(94, 20);
            this.sw_function_q.TabIndex = 3;
            this.sw_function_q.Value = null;
            this.sw_function_q.Click += new System.EventHandler(this.sw_function_q_Click);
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
            this.lyLabel2.Location = new System.Drawing.Point(212, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 4;
            this.lyLabel2.Text = "模块：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "模块：";
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 4;
            this.lyTable6.SetColumnSpan(this.lyTable4, 8);
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable4.Controls.Add(this.btn_Reset, 3, 0);
            this.lyTable4.Controls.Add(this.btn_Query, 1, 0);
            this.lyTable4.Controls.Add(this.btn_Delete, 2, 0);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable4.Location = new System.Drawing.Point(3, 29);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.Size = new System.Drawing.Size(711, 25);
            this.lyTable4.TabIndex = 16;
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting4;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(634, 3);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(74, 19);
            this.btn_Reset.TabIndex = 1;
            this.btn_Reset.Text = "重置(&R)";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // btn_Query
            // 
            this.btn_Query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Query.Click_date = new System.DateTime(((long)(0)));
            this.btn_Query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.btn_Query.EapControlSet = eapControlSetting5;
            this.btn_Query.Guid = "";
            this.btn_Query.Location = new System.Drawing.Point(474, 3);
            this.btn_Query.Name = "btn_Query";
            this.btn_Query.Size = new System.Drawing.Size(74, 19);
            this.btn_Query.TabIndex = 0;
            this.btn_Query.Text = "查询(&Q)";
            this.btn_Query.UseVisualStyleBackColor = true;
            this.btn_Query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.Click += new System.EventHandler(this.btn_Query_Click);
            // 
            // btn_Delete
            // 
            this.btn_Delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Delete.Click_date = new System.DateTime(((long)(0)));
            this.btn_Delete.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.btn_Delete.EapControlSet = eapControlSetting6;
            this.btn_Delete.Guid = "";
            this.btn_Delete.Location = new System.Drawing.Point(554, 3);
            this.btn_Delete.Name = "btn_Delete";
            this.btn_Delete.Size = new System.Drawing.Size(74, 19);
            this.btn_Delete.TabIndex = 2;
            this.btn_Delete.Text = "删除(&D)";
            this.btn_Delete.UseVisualStyleBackColor = true;
            this.btn_Delete.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Delete.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Delete.Click += new System.EventHandler(this.btn_Delete_Click);
            // 
            // gpx_Edit
            // 
            this.gpx_Edit.Controls.Add(this.lyTable1);
            this.gpx_Edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpx_Edit.Location = new System.Drawing.Point(0, 0);
            this.gpx_Edit.Name = "gpx_Edit";
            this.gpx_Edit.Size = new System.Drawing.Size(281, 730);
            this.gpx_Edit.TabIndex = 9;
            this.gpx_Edit.TabStop = false;
            this.gpx_Edit.Text = "编辑区";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 2;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 51.64474F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.35526F));
            this.lyTable1.Controls.Add(this.lyLabel6, 0, 0);
            this.lyTable1.Controls.Add(this.lyuyq, 0, 1);
            this.lyTable1.Controls.Add(this.lyTable2, 0, 5);
            this.lyTable1.Controls.Add(this.sw_function, 1, 0);
            this.lyTable1.Controls.Add(this.cm_dataType, 1, 1);
            this.lyTable1.Controls.Add(this.lyqqq, 0, 4);
            this.lyTable1.Controls.Add(this.cm_Enable, 1, 4);
            this.lyTable1.Controls.Add(this.lyLabel5, 0, 3);
            this.lyTable1.Controls.Add(this.cm_ModulType, 1, 3);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 2);
            this.lyTable1.Controls.Add(this.cm_N_Years_age, 1, 2);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 7;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(275, 710);
            this.lyTable1.TabIndex = 0;
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting7;
            this.lyLabel6.Location = new System.Drawing.Point(86, 7);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(53, 12);
            this.lyLabel6.TabIndex = 0;
            this.lyLabel6.Text = "功能点：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "功能点：";
            // 
            // lyuyq
            // 
            this.lyuyq.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyuyq.AutoSize = true;
            this.lyuyq.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyuyq.EapControlSet = eapControlSetting8;
            this.lyuyq.Location = new System.Drawing.Point(14, 33);
            this.lyuyq.Name = "lyuyq";
            this.lyuyq.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyuyq.Size = new System.Drawing.Size(125, 12);
            this.lyuyq.TabIndex = 0;
            this.lyuyq.Text = "查三年内数据库类型：";
            this.lyuyq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyuyq.Value = "查三年内数据库类型：";
            // 
            // lyTable2
            // 
            this.lyTable2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable2.ColumnCount = 4;
            this.lyTable1.SetColumnSpan(this.lyTable2, 2);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.lyTable2.Controls.Add(this.btn_Edit, 2, 0);
            this.lyTable2.Controls.Add(this.btn_Clear, 3, 0);
            this.lyTable2.Controls.Add(this.hid_key_id, 0, 0);
            this.lyTable2.Controls.Add(this.hid_update_control_id, 1, 0);
            this.lyTable2.Location = new System.Drawing.Point(55, 133);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.Size = new System.Drawing.Size(217, 26);
            this.lyTable2.TabIndex = 1;
            // 
            // btn_Edit
            // 
            this.btn_Edit.Click_date = new System.DateTime(((long)(0)));
            this.btn_Edit.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.btn_Edit.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.btn_Edit.EapControlSet = eapControlSetting9;
            this.btn_Edit.Guid = "";
            this.btn_Edit.Location = new System.Drawing.Point(48, 3);
            this.btn_Edit.Name = "btn_Edit";
            this.btn_Edit.Size = new System.Drawing.Size(80, 20);
            this.btn_Edit.TabIndex = 1;
            this.btn_Edit.Text = "保存(&S)";
            this.btn_Edit.UseVisualStyleBackColor = true;
            this.btn_Edit.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Edit.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Edit.Click += new System.EventHandler(this.btn_Edit_Click);
            // 
            // btn_Clear
            // 
            this.btn_Clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Clear.Click_date = new System.DateTime(((long)(0)));
            this.btn_Clear.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.btn_Clear.EapControlSet = eapControlSetting10;
            this.btn_Clear.Guid = "";
            this.btn_Clear.Location = new System.Drawing.Point(134, 3);
            this.btn_Clear.Name = "btn_Clear";
            this.btn_Clear.Size = new System.Drawing.Size(80, 20);
            this.btn_Clear.TabIndex = 2;
            this.btn_Clear.Text = "重置(&R)";
            this.btn_Clear.UseVisualStyleBackColor = true;
            this.btn_Clear.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.Click += new System.EventHandler(this.btn_Clear_Click);
            // 
            // hid_key_id
            // 
            this.hid_key_id.Location = new System.Drawing.Point(3, 3);
            this.hid_key_id.Name = "hid_key_id";
            this.hid_key_id.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.hid_key_id.Size = new System.Drawing.Size(1, 20);
            this.hid_key_id.TabIndex = 3;
            this.hid_key_id.Tag = "COST_BALANCE_ID";
            this.hid_key_id.Visible = false;
            // 
            // hid_update_control_id
            // 
            this.hid_update_control_id.Location = new System.Drawing.Point(-9, 3);
            this.hid_update_control_id.Name = "hid_update_control_id";
            this.hid_update_control_id.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.hid_update_control_id.Size = new System.Drawing.Size(51, 20);
            this.hid_update_control_id.TabIndex = 4;
            this.hid_update_control_id.Tag = "UPDATE_CONTROL_ID";
            this.hid_update_control_id.Visible = false;
            // 
            // sw_function
            // 
            this.sw_function.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sw_function.Location = new System.Drawing.Point(145, 3);
            this.sw_function.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.sw_function.Name = "sw_function";
            this.sw_function.Size = new System.Drawing.Size(127, 20);
            this.sw_function.TabIndex = 12;
            this.sw_function.Value = null;
            this.sw_function.Click += new System.EventHandler(this.sw_function_Click);
            // 
            // cm_dataType
            // 
            this.cm_dataType.AutoCompletion = true;
            this.cm_dataType.AutoSelect = false;
            this.cm_dataType.DataSource = null;
            this.cm_dataType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cm_dataType.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cm_dataType.IsValueDefault = false;
            this.cm_dataType.Location = new System.Drawing.Point(145, 29);
            this.cm_dataType.MaxDropDownItems = ((short)(5));
            this.cm_dataType.Name = "cm_dataType";
            this.cm_dataType.Size = new System.Drawing.Size(127, 20);
            this.cm_dataType.TabIndex = 13;
            // 
            // lyqqq
            // 
            this.lyqqq.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyqqq.AutoSize = true;
            this.lyqqq.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyqqq.EapControlSet = eapControlSetting11;
            this.lyqqq.Location = new System.Drawing.Point(74, 111);
            this.lyqqq.Name = "lyqqq";
            this.lyqqq.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyqqq.Size = new System.Drawing.Size(65, 12);
            this.lyqqq.TabIndex = 0;
            this.lyqqq.Text = "是否可用：";
            this.lyqqq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyqqq.Value = "是否可用：";
            // 
            // cm_Enable
            // 
            this.cm_Enable.AutoCompletion = true;
            this.cm_Enable.AutoSelect = false;
            this.cm_Enable.DataSource = null;
            this.cm_Enable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cm_Enable.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cm_Enable.IsValueDefault = false;
            this.cm_Enable.Location = new System.Drawing.Point(145, 107);
            this.cm_Enable.MaxDropDownItems = ((short)(5));
            this.cm_Enable.Name = "cm_Enable";
            this.cm_Enable.Size = new System.Drawing.Size(127, 20);
            this.cm_Enable.TabIndex = 15;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting12;
            this.lyLabel5.Location = new System.Drawing.Point(98, 85);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(41, 12);
            this.lyLabel5.TabIndex = 0;
            this.lyLabel5.Text = "模块：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "模块：";
            // 
            // cm_ModulType
            // 
            this.cm_ModulType.AutoCompletion = true;
            this.cm_ModulType.AutoSelect = false;
            this.cm_ModulType.DataSource = null;
            this.cm_ModulType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cm_ModulType.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cm_ModulType.IsValueDefault = false;
            this.cm_ModulType.Location = new System.Drawing.Point(145, 81);
            this.cm_ModulType.MaxDropDownItems = ((short)(5));
            this.cm_ModulType.Name = "cm_ModulType";
            this.cm_ModulType.Size = new System.Drawing.Size(127, 20);
            this.cm_ModulType.TabIndex = 14;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting13;
            this.lyLabel1.Location = new System.Drawing.Point(14, 59);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(125, 12);
            this.lyLabel1.TabIndex = 16;
            this.lyLabel1.Text = "查三年前数据库类型：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "查三年前数据库类型：";
            // 
            // cm_N_Years_age
            // 
            this.cm_N_Years_age.AutoCompletion = true;
            this.cm_N_Years_age.AutoSelect = false;
            this.cm_N_Years_age.DataSource = null;
            this.cm_N_Years_age.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cm_N_Years_age.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cm_N_Years_age.IsValueDefault = false;
            this.cm_N_Years_age.Location = new System.Drawing.Point(145, 55);
            this.cm_N_Years_age.MaxDropDownItems = ((short)(5));
            this.cm_N_Years_age.Name = "cm_N_Years_age";
            this.cm_N_Years_age.Size = new System.Drawing.Size(127, 20);
            this.cm_N_Years_age.TabIndex = 17;
            // 
            // lyGb_Query
            // 
            this.lyGb_Query.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyGb_Query.Controls.Add(this.lyTable3);
            this.lyGb_Query.Location = new System.Drawing.Point(-114, -66);
            this.lyGb_Query.Name = "lyGb_Query";
            this.lyGb_Query.Size = new System.Drawing.Size(941, 104);
            this.lyGb_Query.TabIndex = 12;
            this.lyGb_Query.TabStop = false;
            this.lyGb_Query.Text = "查询条件";
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 4;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.Controls.Add(this.Com_WearPartName_Q, 1, 1);
            this.lyTable3.Controls.Add(this.Com_CarType_Q, 3, 1);
            this.lyTable3.Controls.Add(this.lyTable5, 0, 2);
            this.lyTable3.Controls.Add(this.lyLabel8, 0, 0);
            this.lyTable3.Controls.Add(this.Com_CarBrand_Q, 1, 0);
            this.lyTable3.Controls.Add(this.Com_CarSeries_Q, 3, 0);
            this.lyTable3.Controls.Add(this.lyLabel9, 2, 0);
            this.lyTable3.Controls.Add(this.lyLabel10, 0, 1);
            this.lyTable3.Controls.Add(this.lyLabel11, 2, 1);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 3;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable3.Size = new System.Drawing.Size(935, 84);
            this.lyTable3.TabIndex = 0;
            // 
            // Com_WearPartName_Q
            // 
            this.Com_WearPartName_Q.AutoCompletion = true;
            this.Com_WearPartName_Q.AutoSelect = false;
            this.Com_WearPartName_Q.DataSource = null;
            this.Com_WearPartName_Q.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Com_WearPartName_Q.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.Com_WearPartName_Q.IsValueDefault = false;
            this.Com_WearPartName_Q.Location = new System.Drawing.Point(190, 29);
            this.Com_WearPartName_Q.MaxDropDownItems = ((short)(5));
            this.Com_WearPartName_Q.Name = "Com_WearPartName_Q";
            this.Com_WearPartName_Q.Size = new System.Drawing.Size(274, 20);
            this.Com_WearPartName_Q.TabIndex = 4;
            // 
            // Com_CarType_Q
            // 
            this.Com_CarType_Q.AutoCompletion = true;
            this.Com_CarType_Q.AutoSelect = false;
            this.Com_CarType_Q.DataSource = null;
            this.Com_CarType_Q.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Com_CarType_Q.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.Com_CarType_Q.IsValueDefault = false;
            this.Com_CarType_Q.Location = new System.Drawing.Point(657, 29);
            this.Com_CarType_Q.MaxDropDownItems = ((short)(5));
            this.Com_CarType_Q.Name = "Com_CarType_Q";
            this.Com_CarType_Q.Size = new System.Drawing.Size(275, 20);
            this.Com_CarType_Q.TabIndex = 5;
            // 
            // lyTable5
            // 
            this.lyTable5.ColumnCount = 3;
            this.lyTable3.SetColumnSpan(this.lyTable5, 4);
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.lyTable5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable5.Location = new System.Drawing.Point(3, 55);
            this.lyTable5.Name = "lyTable5";
            this.lyTable5.RowCount = 1;
            this.lyTable5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable5.Size = new System.Drawing.Size(929, 26);
            this.lyTable5.TabIndex = 8;
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting14;
            this.lyLabel8.Location = new System.Drawing.Point(119, 7);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(65, 12);
            this.lyLabel8.TabIndex = 0;
            this.lyLabel8.Text = "车辆品牌：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "车辆品牌：";
            // 
            // Com_CarBrand_Q
            // 
            this.Com_CarBrand_Q.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.Com_CarBrand_Q.AutoCompletion = true;
            this.Com_CarBrand_Q.AutoSelect = false;
            this.Com_CarBrand_Q.DataSource = null;
            this.Com_CarBrand_Q.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.Com_CarBrand_Q.IsValueDefault = false;
            this.Com_CarBrand_Q.Location = new System.Drawing.Point(190, 3);
            this.Com_CarBrand_Q.MaxDropDownItems = ((short)(5));
            this.Com_CarBrand_Q.Name = "Com_CarBrand_Q";
            this.Com_CarBrand_Q.Size = new System.Drawing.Size(274, 20);
            this.Com_CarBrand_Q.TabIndex = 3;
            // 
            // Com_CarSeries_Q
            // 
            this.Com_CarSeries_Q.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.Com_CarSeries_Q.AutoCompletion = true;
            this.Com_CarSeries_Q.AutoSelect = false;
            this.Com_CarSeries_Q.DataSource = null;
            this.Com_CarSeries_Q.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.Com_CarSeries_Q.IsValueDefault = false;
            this.Com_CarSeries_Q.Location = new System.Drawing.Point(657, 3);
            this.Com_CarSeries_Q.MaxDropDownItems = ((short)(5));
            this.Com_CarSeries_Q.Name = "Com_CarSeries_Q";
            this.Com_CarSeries_Q.Size = new System.Drawing.Size(275, 20);
            this.Com_CarSeries_Q.TabIndex = 3;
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
            this.lyLabel9.Location = new System.Drawing.Point(610, 7);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(41, 12);
            this.lyLabel9.TabIndex = 0;
            this.lyLabel9.Text = "车系：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "车系：";
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting16;
            this.lyLabel10.Location = new System.Drawing.Point(107, 33);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(77, 12);
            this.lyLabel10.TabIndex = 0;
            this.lyLabel10.Text = "易损件名称：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "易损件名称：";
            // 
            // lyLabel11
            // 
            this.lyLabel11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.lyLabel11.EapControlSet = eapControlSetting17;
            this.lyLabel11.Location = new System.Drawing.Point(610, 33);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel11.Size = new System.Drawing.Size(41, 12);
            this.lyLabel11.TabIndex = 0;
            this.lyLabel11.Text = "车型：";
            this.lyLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel11.Value = "车型：";
            // 
            // FrmReadConfigSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.lyGb_Query);
            this.DoubleBuffered = true;
            this.Name = "FrmReadConfigSet";
            this.Text = "FrmReadConfigSet";
            this.Load += new System.EventHandler(this.FrmReadConfigSet_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lyGroupBox3.ResumeLayout(false);
            this.lyTable7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fg_Result)).EndInit();
            this.gpx_Query.ResumeLayout(false);
            this.lyTable6.ResumeLayout(false);
            this.lyTable6.PerformLayout();
            this.lyTable4.ResumeLayout(false);
            this.gpx_Edit.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyGb_Query.ResumeLayout(false);
            this.lyTable3.ResumeLayout(false);
            this.lyTable3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYLabel lyuyq;
        private VELTALIX.Framework.Controls.LYGroupBox gpx_Query;
        private VELTALIX.Framework.Controls.LYTable lyTable6;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYButton btn_Delete;
        private VELTALIX.Framework.Controls.LYLabel lyLabel12;
        private VELTALIX.Framework.Controls.LYButton btn_Query;
        private VELTALIX.Framework.Controls.LYLabel lyqqq;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Edit;
        private VELTALIX.Framework.Controls.LYButton btn_Clear;
        private VELTALIX.Framework.Controls.LYTextBox2 hid_key_id;
        private VELTALIX.Framework.Controls.LYTextBox2 hid_update_control_id;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox3;
        private VELTALIX.Framework.Controls.LYTable lyTable7;
        private VELTALIX.Framework.Controls.LYFlexGrid fg_Result;
        private VELTALIX.Framework.Controls.LYCombox2 Com_WearPartName_Q;
        private VELTALIX.Framework.Controls.LYCombox2 Com_CarBrand_Q;
        private VELTALIX.Framework.Controls.LYCombox2 Com_CarSeries_Q;
        private VELTALIX.Framework.Controls.LYCombox2 Com_CarType_Q;
        private VELTALIX.Framework.Controls.LYGroupBox gpx_Edit;
        private VELTALIX.Framework.Controls.LYTable lyTable5;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYLabel lyLabel11;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGb_Query;
        private VELTALIX.Framework.Controls.LYSelectWindow sw_function_q;
        private VELTALIX.Framework.Controls.LYSelectWindow sw_function;
        private VELTALIX.Framework.Controls.LYCombox2 cm_dataType;
        private VELTALIX.Framework.Controls.LYCombox2 cm_ModulType;
        private VELTALIX.Framework.Controls.LYCombox2 cm_Enable;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYCombox2 cm_N_Years_age;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYCombox2 cm_module_q;
        private VELTALIX.Framework.Controls.LYCombox2 cm_IsEnable_Q;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
    }
}
