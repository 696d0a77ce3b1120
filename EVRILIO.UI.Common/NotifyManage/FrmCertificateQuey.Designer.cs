namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmCertificateQuey
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCertificateQuey));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox21 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lySelectWindow1 = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.dateBegin = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.dateEnd = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton3 = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox22 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.groupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.lyGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lyTable1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1008, 98);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "查询条件";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 6;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.97849F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.35484F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.97849F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.35484F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.97849F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.35484F));
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyCombox21, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.lySelectWindow1, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel5, 2, 1);
            this.lyTable1.Controls.Add(this.dateBegin, 1, 1);
            this.lyTable1.Controls.Add(this.dateEnd, 3, 1);
            this.lyTable1.Controls.Add(this.lyTextBox21, 5, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 4, 2);
            this.lyTable1.Controls.Add(this.lyLabel6, 4, 1);
            this.lyTable1.Controls.Add(this.lyCombox22, 5, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.lyTable1.Size = new System.Drawing.Size(1002, 78);
            this.lyTable1.TabIndex = 0;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting1;
            this.lyLabel1.Location = new System.Drawing.Point(72, 6);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "用户类型：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "用户类型：";
            // 
            // lyCombox21
            // 
            this.lyCombox21.AutoCompletion = true;
            this.lyCombox21.AutoSelect = false;
            this.lyCombox21.DataSource = null;
            this.lyCombox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox21.DropdownPosition = default(C1.Win.C1List.DropdownPositionEnum);
            this.lyCombox21.IsValueDefault = false;
            this.lyCombox21.Location = new System.Drawing.Point(143, 3);
            this.lyCombox21.MaxDropDownItems = 5;
            this.lyCombox21.Name = "lyCombox21";
            this.lyCombox21.Size = new System.Drawing.Size(187, 20);
            this.lyCombox21.TabIndex = 1;
            this.lyCombox21.SelectedValueChanged += new System.EventHandler(this.lyCombox21_SelectedValueChanged);
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting2;
            this.lyLabel2.Location = new System.Drawing.Point(405, 6);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "所属组织：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "所属组织：";
            // 
            // lySelectWindow1
            // 
            this.lySelectWindow1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lySelectWindow1.Location = new System.Drawing.Point(476, 3);
            this.lySelectWindow1.LYControlsStyle = default(VELTALIX.Framework.Controls.ControlsComm.ControlsStyle);
            this.lySelectWindow1.Name = "lySelectWindow1";
            this.lySelectWindow1.Size = new System.Drawing.Size(187, 19);
            this.lySelectWindow1.TabIndex = 3;
            this.lySelectWindow1.Value = null;
            this.lySelectWindow1.Click += new System.EventHandler(this.lySelectWindow1_Click);
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting3;
            this.lyLabel3.Location = new System.Drawing.Point(738, 6);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 4;
            this.lyLabel3.Text = "员工姓名：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "员工姓名：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting4;
            this.lyLabel4.Location = new System.Drawing.Point(12, 31);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(125, 12);
            this.lyLabel4.TabIndex = 5;
            this.lyLabel4.Text = "证书有效期开始日期：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "证书有效期开始日期：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting5;
            this.lyLabel5.Location = new System.Drawing.Point(345, 31);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(125, 12);
            this.lyLabel5.TabIndex = 6;
            this.lyLabel5.Text = "证书有效期截止日期：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "证书有效期截止日期：";
            // 
            // dateBegin
            // 
            this.dateBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateBegin.Location = new System.Drawing.Point(143, 28);
            this.dateBegin.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dateBegin.Name = "dateBegin";
            this.dateBegin.Size = new System.Drawing.Size(187, 20);
            this.dateBegin.TabIndex = 8;
            // 
            // dateEnd
            // 
            this.dateEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateEnd.Location = new System.Drawing.Point(476, 28);
            this.dateEnd.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(187, 20);
            this.dateEnd.TabIndex = 9;
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(809, 3);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(190, 20);
            this.lyTextBox21.TabIndex = 10;
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 4;
            this.lyTable1.SetColumnSpan(this.lyTable2, 2);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.lyButton1, 1, 0);
            this.lyTable2.Controls.Add(this.lyButton2, 2, 0);
            this.lyTable2.Controls.Add(this.lyButton3, 3, 0);
            this.lyTable2.Location = new System.Drawing.Point(666, 50);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(336, 28);
            this.lyTable2.TabIndex = 7;
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(0L);
            this.lyButton1.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting6;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(99, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 22);
            this.lyButton1.TabIndex = 0;
            this.lyButton1.Text = "查询";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyButton2
            // 
            this.lyButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton2.Click_date = new System.DateTime(0L);
            this.lyButton2.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting7;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(179, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(74, 22);
            this.lyButton2.TabIndex = 1;
            this.lyButton2.Text = "重置";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyButton3
            // 
            this.lyButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton3.Click_date = new System.DateTime(0L);
            this.lyButton3.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyButton3.EapControlSet = eapControlSetting8;
            this.lyButton3.Guid = "";
            this.lyButton3.Location = new System.Drawing.Point(259, 3);
            this.lyButton3.Name = "lyButton3";
            this.lyButton3.Size = new System.Drawing.Size(74, 22);
            this.lyButton3.TabIndex = 2;
            this.lyButton3.Text = "导出";
            this.lyButton3.UseVisualStyleBackColor = true;
            this.lyButton3.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.Click += new System.EventHandler(this.lyButton3_Click);
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting9;
            this.lyLabel6.Location = new System.Drawing.Point(738, 31);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(65, 12);
            this.lyLabel6.TabIndex = 11;
            this.lyLabel6.Text = "是否有效：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "是否有效：";
            // 
            // lyCombox22
            // 
            this.lyCombox22.AutoCompletion = true;
            this.lyCombox22.AutoSelect = false;
            this.lyCombox22.DataSource = null;
            this.lyCombox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox22.DropdownPosition = default(C1.Win.C1List.DropdownPositionEnum);
            this.lyCombox22.IsValueDefault = false;
            this.lyCombox22.Location = new System.Drawing.Point(809, 28);
            this.lyCombox22.MaxDropDownItems = 5;
            this.lyCombox22.Name = "lyCombox22";
            this.lyCombox22.Size = new System.Drawing.Size(190, 20);
            this.lyCombox22.TabIndex = 12;
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 98);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(1008, 632);
            this.lyGroupBox1.TabIndex = 1;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "数据列表";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(1002, 612);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 0;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // FrmCertificateQuey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.lyGroupBox1);
            this.Controls.Add(this.groupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmCertificateQuey";
            this.Text = "证书使用情况查询";
            this.Load += new System.EventHandler(this.FrmCertificateQuey_Load);
            this.groupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYDateEdit2 dateBegin;
        private VELTALIX.Framework.Controls.LYDateEdit2 dateEnd;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYButton lyButton3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox22;
    }
}
