namespace EVRILIO.UI.Common.TinyMsg
{
    partial class FrmTinyMsgBaseUserSet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTinyMsgBaseUserSet));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.QueryBtn = new VELTALIX.Framework.Controls.LYButton();
            this.ResetBtn = new VELTALIX.Framework.Controls.LYButton();
            this.AddBtn = new VELTALIX.Framework.Controls.LYButton();
            this.ModifiBtn = new VELTALIX.Framework.Controls.LYButton();
            this.DeleteBtn = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel65 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtPublicAccount = new VELTALIX.Framework.Controls.LYTextBox2();
            this.qryDlr_Id = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.CreateDateEnd = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.com_Is_Enable = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.txtPayAccount = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.CreateDateBegin = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtCREATOR = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.lyFlexGrid_TinyMsgList = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            this.lyTable4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid_TinyMsgList)).BeginInit();
            this.lyTable3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable2);
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(937, 103);
            this.lyGroupBox1.TabIndex = 1;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 6;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.lyTable2.Controls.Add(this.QueryBtn, 1, 0);
            this.lyTable2.Controls.Add(this.ResetBtn, 2, 0);
            this.lyTable2.Controls.Add(this.AddBtn, 3, 0);
            this.lyTable2.Controls.Add(this.ModifiBtn, 4, 0);
            this.lyTable2.Controls.Add(this.DeleteBtn, 5, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyTable2.Location = new System.Drawing.Point(3, 73);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable2.Size = new System.Drawing.Size(931, 27);
            this.lyTable2.TabIndex = 3;
            // 
            // QueryBtn
            // 
            this.QueryBtn.Click_date = new System.DateTime(((long)(0)));
            this.QueryBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.QueryBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.QueryBtn.EapControlSet = eapControlSetting1;
            this.QueryBtn.Guid = "";
            this.QueryBtn.Location = new System.Drawing.Point(549, 3);
            this.QueryBtn.Name = "QueryBtn";
            this.QueryBtn.Size = new System.Drawing.Size(71, 21);
            this.QueryBtn.TabIndex = 4;
            this.QueryBtn.Text = "查询(&Q)";
            this.QueryBtn.UseVisualStyleBackColor = true;
            this.QueryBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.QueryBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.QueryBtn.Click += new System.EventHandler(this.QueryBtn_Click);
            // 
            // ResetBtn
            // 
            this.ResetBtn.Click_date = new System.DateTime(((long)(0)));
            this.ResetBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.ResetBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.ResetBtn.EapControlSet = eapControlSetting2;
            this.ResetBtn.Guid = "";
            this.ResetBtn.Location = new System.Drawing.Point(626, 3);
            this.ResetBtn.Name = "ResetBtn";
            this.ResetBtn.Size = new System.Drawing.Size(71, 21);
            this.ResetBtn.TabIndex = 1;
            this.ResetBtn.Text = "重置(&R)";
            this.ResetBtn.UseVisualStyleBackColor = true;
            this.ResetBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.ResetBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.ResetBtn.Click += new System.EventHandler(this.ResetBtn_Click);
            // 
            // AddBtn
            // 
            this.AddBtn.Click_date = new System.DateTime(((long)(0)));
            this.AddBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.AddBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.AddBtn.EapControlSet = eapControlSetting3;
            this.AddBtn.Guid = "";
            this.AddBtn.Location = new System.Drawing.Point(703, 3);
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.Size = new System.Drawing.Size(71, 21);
            this.AddBtn.TabIndex = 3;
            this.AddBtn.Text = "新增(&A)";
            this.AddBtn.UseVisualStyleBackColor = true;
            this.AddBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.AddBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // ModifiBtn
            // 
            this.ModifiBtn.Click_date = new System.DateTime(((long)(0)));
            this.ModifiBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.ModifiBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.ModifiBtn.EapControlSet = eapControlSetting4;
            this.ModifiBtn.Guid = "";
            this.ModifiBtn.Location = new System.Drawing.Point(780, 3);
            this.ModifiBtn.Name = "ModifiBtn";
            this.ModifiBtn.Size = new System.Drawing.Size(71, 21);
            this.ModifiBtn.TabIndex = 2;
            this.ModifiBtn.Text = "修改(&E)";
            this.ModifiBtn.UseVisualStyleBackColor = true;
            this.ModifiBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.ModifiBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.ModifiBtn.Click += new System.EventHandler(this.ModifiBtn_Click);
            // 
            // DeleteBtn
            // 
            this.DeleteBtn.Click_date = new System.DateTime(((long)(0)));
            this.DeleteBtn.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.DeleteBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.DeleteBtn.EapControlSet = eapControlSetting5;
            this.DeleteBtn.Guid = "";
            this.DeleteBtn.Location = new System.Drawing.Point(857, 3);
            this.DeleteBtn.Name = "DeleteBtn";
            this.DeleteBtn.Size = new System.Drawing.Size(71, 21);
            this.DeleteBtn.TabIndex = 5;
            this.DeleteBtn.Text = "删除(&D)";
            this.DeleteBtn.UseVisualStyleBackColor = true;
            this.DeleteBtn.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.DeleteBtn.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.DeleteBtn.Click += new System.EventHandler(this.DeleteBtn_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 9;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 11F));
            this.lyTable1.Controls.Add(this.lyLabel1, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel65, 0, 0);
            this.lyTable1.Controls.Add(this.txtPublicAccount, 3, 0);
            this.lyTable1.Controls.Add(this.qryDlr_Id, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel6, 4, 1);
            this.lyTable1.Controls.Add(this.CreateDateEnd, 5, 1);
            this.lyTable1.Controls.Add(this.com_Is_Enable, 7, 0);
            this.lyTable1.Controls.Add(this.txtPayAccount, 5, 0);
            this.lyTable1.Controls.Add(this.lyLabel5, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 6, 0);
            this.lyTable1.Controls.Add(this.CreateDateBegin, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel4, 2, 1);
            this.lyTable1.Controls.Add(this.txtCREATOR, 1, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable1.Size = new System.Drawing.Size(931, 54);
            this.lyTable1.TabIndex = 2;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting6;
            this.lyLabel1.Location = new System.Drawing.Point(266, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(53, 12);
            this.lyLabel1.TabIndex = 8;
            this.lyLabel1.Text = "公众号：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "公众号：";
            // 
            // lyLabel65
            // 
            this.lyLabel65.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel65.AutoSize = true;
            this.lyLabel65.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel65.EapControlSet = eapControlSetting7;
            this.lyLabel65.Location = new System.Drawing.Point(36, 7);
            this.lyLabel65.Name = "lyLabel65";
            this.lyLabel65.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel65.Size = new System.Drawing.Size(53, 12);
            this.lyLabel65.TabIndex = 7;
            this.lyLabel65.Text = "专营店：";
            this.lyLabel65.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel65.Value = "专营店：";
            // 
            // txtPublicAccount
            // 
            this.txtPublicAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPublicAccount.Location = new System.Drawing.Point(325, 3);
            this.txtPublicAccount.Name = "txtPublicAccount";
            this.txtPublicAccount.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPublicAccount.Size = new System.Drawing.Size(132, 21);
            this.txtPublicAccount.TabIndex = 3;
            // 
            // qryDlr_Id
            // 
            this.qryDlr_Id.Dock = System.Windows.Forms.DockStyle.Fill;
            this.qryDlr_Id.Location = new System.Drawing.Point(95, 3);
            this.qryDlr_Id.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.qryDlr_Id.Name = "qryDlr_Id";
            this.qryDlr_Id.ReadOnly = true;
            this.qryDlr_Id.Size = new System.Drawing.Size(132, 21);
            this.qryDlr_Id.TabIndex = 5;
            this.qryDlr_Id.Value = null;
            this.qryDlr_Id.Click += new System.EventHandler(this.qryDlr_Id_Click);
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
            this.lyLabel6.Location = new System.Drawing.Point(520, 34);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(29, 12);
            this.lyLabel6.TabIndex = 14;
            this.lyLabel6.Text = "至：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "至：";
            // 
            // CreateDateEnd
            // 
            this.CreateDateEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CreateDateEnd.Location = new System.Drawing.Point(555, 30);
            this.CreateDateEnd.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.CreateDateEnd.Name = "CreateDateEnd";
            this.CreateDateEnd.Size = new System.Drawing.Size(132, 21);
            this.CreateDateEnd.TabIndex = 15;
            // 
            // com_Is_Enable
            // 
            this.com_Is_Enable.AutoCompletion = true;
            this.com_Is_Enable.AutoSelect = false;
            this.com_Is_Enable.DataSource = null;
            this.com_Is_Enable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.com_Is_Enable.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.com_Is_Enable.IsValueDefault = false;
            this.com_Is_Enable.Location = new System.Drawing.Point(785, 3);
            this.com_Is_Enable.MaxDropDownItems = ((short)(5));
            this.com_Is_Enable.Name = "com_Is_Enable";
            this.com_Is_Enable.Size = new System.Drawing.Size(132, 20);
            this.com_Is_Enable.TabIndex = 13;
            // 
            // txtPayAccount
            // 
            this.txtPayAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPayAccount.Location = new System.Drawing.Point(555, 3);
            this.txtPayAccount.Name = "txtPayAccount";
            this.txtPayAccount.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPayAccount.Size = new System.Drawing.Size(132, 21);
            this.txtPayAccount.TabIndex = 4;
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting9;
            this.lyLabel5.Location = new System.Drawing.Point(484, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 12;
            this.lyLabel5.Text = "支付账号：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "支付账号：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting10;
            this.lyLabel2.Location = new System.Drawing.Point(714, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 9;
            this.lyLabel2.Text = "启用状态：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "启用状态：";
            // 
            // CreateDateBegin
            // 
            this.CreateDateBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CreateDateBegin.Location = new System.Drawing.Point(325, 30);
            this.CreateDateBegin.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.CreateDateBegin.Name = "CreateDateBegin";
            this.CreateDateBegin.Size = new System.Drawing.Size(132, 21);
            this.CreateDateBegin.TabIndex = 6;
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting11;
            this.lyLabel3.Location = new System.Drawing.Point(36, 34);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(53, 12);
            this.lyLabel3.TabIndex = 10;
            this.lyLabel3.Text = "创建人：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "创建人：";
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
            this.lyLabel4.Location = new System.Drawing.Point(254, 34);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 11;
            this.lyLabel4.Text = "创建时间：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "创建时间：";
            // 
            // txtCREATOR
            // 
            this.txtCREATOR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCREATOR.Location = new System.Drawing.Point(95, 30);
            this.txtCREATOR.Name = "txtCREATOR";
            this.txtCREATOR.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtCREATOR.Size = new System.Drawing.Size(132, 21);
            this.txtCREATOR.TabIndex = 2;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyTable4);
            this.lyGroupBox2.Controls.Add(this.lyTable3);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 103);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(937, 381);
            this.lyGroupBox2.TabIndex = 2;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "查询结果";
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 1;
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.09292F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.181416F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.181416F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.181416F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.181416F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.070796F));
            this.lyTable4.Controls.Add(this.lyFlexGrid_TinyMsgList, 0, 0);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable4.Location = new System.Drawing.Point(3, 41);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable4.Size = new System.Drawing.Size(931, 337);
            this.lyTable4.TabIndex = 10;
            // 
            // lyFlexGrid_TinyMsgList
            // 
            this.lyFlexGrid_TinyMsgList.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid_TinyMsgList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid_TinyMsgList.GridPager = this.lyGridPager1;
            this.lyFlexGrid_TinyMsgList.IndexColName = null;
            this.lyFlexGrid_TinyMsgList.IsPaste = true;
            this.lyFlexGrid_TinyMsgList.Location = new System.Drawing.Point(3, 3);
            this.lyFlexGrid_TinyMsgList.Name = "lyFlexGrid_TinyMsgList";
            this.lyFlexGrid_TinyMsgList.Rows.DefaultSize = 20;
            this.lyFlexGrid_TinyMsgList.Size = new System.Drawing.Size(925, 331);
            this.lyFlexGrid_TinyMsgList.StyleInfo = resources.GetString("lyFlexGrid_TinyMsgList.StyleInfo");
            this.lyFlexGrid_TinyMsgList.TabIndex = 10;
            this.lyFlexGrid_TinyMsgList.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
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
            this.lyGridPager1.FlexGrid = this.lyFlexGrid_TinyMsgList;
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
            this.lyGridPager1.Size = new System.Drawing.Size(925, 18);
            this.lyGridPager1.TabIndex = 9;
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 1;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.lyTable3.Controls.Add(this.lyGridPager1, 0, 0);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 1;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable3.Size = new System.Drawing.Size(931, 24);
            this.lyTable3.TabIndex = 7;
            // 
            // FrmTinyMsgBaseUserSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(937, 484);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmTinyMsgBaseUserSet";
            this.Text = "FrmTinyMsgBaseUserSet";
            this.Load += new System.EventHandler(this.FrmTinyMsgBaseUserSet_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyGroupBox2.ResumeLayout(false);
            this.lyTable4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid_TinyMsgList)).EndInit();
            this.lyTable3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton ResetBtn;
        private VELTALIX.Framework.Controls.LYButton AddBtn;
        private VELTALIX.Framework.Controls.LYButton ModifiBtn;
        private VELTALIX.Framework.Controls.LYButton QueryBtn;
        private VELTALIX.Framework.Controls.LYTextBox2 txtCREATOR;
        private VELTALIX.Framework.Controls.LYTextBox2 txtPublicAccount;
        private VELTALIX.Framework.Controls.LYTextBox2 txtPayAccount;
        private VELTALIX.Framework.Controls.LYSelectWindow qryDlr_Id;
        private VELTALIX.Framework.Controls.LYDateEdit2 CreateDateBegin;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel65;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYCombox2 com_Is_Enable;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYButton DeleteBtn;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid_TinyMsgList;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYDateEdit2 CreateDateEnd;
    }
}
