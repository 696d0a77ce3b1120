namespace EVRILIO.UI.Common.Dialog
{
    partial class FrmEmplyoeeSelect
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEmplyoeeSelect));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton3 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton4 = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyCombox21 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyCombox22 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(784, 72);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 6;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.13131F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.20202F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.13131F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.20202F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.13131F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.20202F));
            this.lyTable1.Controls.Add(this.lyTable2, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 4, 0);
            this.lyTable1.Controls.Add(this.lyTextBox21, 1, 0);
            this.lyTable1.Controls.Add(this.lyCombox21, 3, 0);
            this.lyTable1.Controls.Add(this.lyCombox22, 5, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Size = new System.Drawing.Size(778, 52);
            this.lyTable1.TabIndex = 1;
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 5;
            this.lyTable1.SetColumnSpan(this.lyTable2, 3);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.lyButton1, 1, 0);
            this.lyTable2.Controls.Add(this.lyButton2, 2, 0);
            this.lyTable2.Controls.Add(this.lyButton3, 3, 0);
            this.lyTable2.Controls.Add(this.lyButton4, 4, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(361, 26);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(417, 26);
            this.lyTable2.TabIndex = 1;
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting1;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(100, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 20);
            this.lyButton1.TabIndex = 0;
            this.lyButton1.Text = "查询(&Q)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyButton2
            // 
            this.lyButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton2.Click_date = new System.DateTime(((long)(0)));
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting2;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(180, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(74, 20);
            this.lyButton2.TabIndex = 1;
            this.lyButton2.Text = "重置(&R)";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyButton3
            // 
            this.lyButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton3.Click_date = new System.DateTime(((long)(0)));
            this.lyButton3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyButton3.EapControlSet = eapControlSetting3;
            this.lyButton3.Guid = "";
            this.lyButton3.Location = new System.Drawing.Point(260, 3);
            this.lyButton3.Name = "lyButton3";
            this.lyButton3.Size = new System.Drawing.Size(74, 20);
            this.lyButton3.TabIndex = 2;
            this.lyButton3.Text = "确定(&C)";
            this.lyButton3.UseVisualStyleBackColor = true;
            this.lyButton3.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.Click += new System.EventHandler(this.lyButton3_Click);
            // 
            // lyButton4
            // 
            this.lyButton4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton4.Click_date = new System.DateTime(((long)(0)));
            this.lyButton4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyButton4.EapControlSet = eapControlSetting4;
            this.lyButton4.Guid = "";
            this.lyButton4.Location = new System.Drawing.Point(340, 3);
            this.lyButton4.Name = "lyButton4";
            this.lyButton4.Size = new System.Drawing.Size(74, 20);
            this.lyButton4.TabIndex = 3;
            this.lyButton4.Text = "退出(&E)";
            this.lyButton4.UseVisualStyleBackColor = true;
            this.lyButton4.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.Click += new System.EventHandler(this.lyButton4_Click);
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting5;
            this.lyLabel1.Location = new System.Drawing.Point(58, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(41, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "姓名：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "姓名：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting6;
            this.lyLabel2.Location = new System.Drawing.Point(317, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "部门：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "部门：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting7;
            this.lyLabel3.Location = new System.Drawing.Point(576, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(41, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "岗位：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "岗位：";
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(105, 3);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(151, 20);
            this.lyTextBox21.TabIndex = 3;
            // 
            // lyCombox21
            // 
            this.lyCombox21.AutoCompletion = true;
            this.lyCombox21.AutoSelect = false;
            this.lyCombox21.DataSource = null;
            this.lyCombox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox21.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.lyCombox21.IsValueDefault = false;
            this.lyCombox21.Location = new System.Drawing.Point(364, 3);
            this.lyCombox21.Name = "lyCombox21";
            this.lyCombox21.Size = new System.Drawing.Size(151, 20);
            this.lyCombox21.TabIndex = 4;
            this.lyCombox21.SelectedValueChanged += new System.EventHandler(this.lyCombox21_SelectedValueChanged);
            // 
            // lyCombox22
            // 
            this.lyCombox22.AutoCompletion = true;
            this.lyCombox22.AutoSelect = false;
            this.lyCombox22.DataSource = null;
            this.lyCombox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox22.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
            this.lyCombox22.IsValueDefault = false;
            this.lyCombox22.Location = new System.Drawing.Point(623, 3);
            this.lyCombox22.Name = "lyCombox22";
            this.lyCombox22.Size = new System.Drawing.Size(152, 20);
            this.lyCombox22.TabIndex = 5;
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
            this.lyGridPager1.Location = new System.Drawing.Point(0, 72);
            this.lyGridPager1.Name = "lyGridPager1";
            this.lyGridPager1.NextPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.NextPageDisableImage")));
            this.lyGridPager1.NextPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.NextPageImage")));
            this.lyGridPager1.OutputImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.OutputImage")));
            this.lyGridPager1.OutputImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.OutputImage_F")));
            this.lyGridPager1.PrevPageDisableImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.PrevPageDisableImage")));
            this.lyGridPager1.PrevPageImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.PrevPageImage")));
            this.lyGridPager1.Size = new System.Drawing.Size(784, 17);
            this.lyGridPager1.TabIndex = 1;
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid1.GridPager = null;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(0, 89);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(784, 473);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 2;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // FrmEmplyoeeSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.lyFlexGrid1);
            this.Controls.Add(this.lyGridPager1);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmEmplyoeeSelect";
            this.Text = "员工选择";
            this.Load += new System.EventHandler(this.FrmEmplyoeeSelect_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox21;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox22;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYButton lyButton3;
        private VELTALIX.Framework.Controls.LYButton lyButton4;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
    }
}
