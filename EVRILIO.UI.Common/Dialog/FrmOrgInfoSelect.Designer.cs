namespace EVRILIO.UI.Common.Dialog
{
    partial class FrmOrgInfoSelect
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOrgInfoSelect));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.comb_ORG_TYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_ORG_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_ORG_NAME = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Query = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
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
            this.lyGroupBox1.Size = new System.Drawing.Size(583, 72);
            this.lyGroupBox1.TabIndex = 1;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "组织信息查询";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.lyTable1.Controls.Add(this.comb_ORG_TYPE, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel9, 0, 1);
            this.lyTable1.Controls.Add(this.txt_ORG_CODE, 1, 0);
            this.lyTable1.Controls.Add(this.txt_ORG_NAME, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel7, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 2, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 2, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(577, 52);
            this.lyTable1.TabIndex = 1;
            // 
            // comb_ORG_TYPE
            // 
            this.comb_ORG_TYPE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comb_ORG_TYPE.AutoCompletion = true;
            this.comb_ORG_TYPE.AutoSelect = false;
            this.comb_ORG_TYPE.DataSource = null;
            this.comb_ORG_TYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Auto;
            this.comb_ORG_TYPE.IsValueDefault = false;
            this.comb_ORG_TYPE.Location = new System.Drawing.Point(89, 29);
            this.comb_ORG_TYPE.Name = "comb_ORG_TYPE";
            this.comb_ORG_TYPE.Size = new System.Drawing.Size(195, 20);
            this.comb_ORG_TYPE.TabIndex = 46;
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting1;
            this.lyLabel9.Location = new System.Drawing.Point(18, 33);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(65, 12);
            this.lyLabel9.TabIndex = 45;
            this.lyLabel9.Text = "组织类型：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "组织类型：";
            // 
            // txt_ORG_CODE
            // 
            this.txt_ORG_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_ORG_CODE.Location = new System.Drawing.Point(89, 3);
            this.txt_ORG_CODE.Name = "txt_ORG_CODE";
            this.txt_ORG_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_ORG_CODE.Size = new System.Drawing.Size(195, 20);
            this.txt_ORG_CODE.TabIndex = 14;
            // 
            // txt_ORG_NAME
            // 
            this.txt_ORG_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_ORG_NAME.Location = new System.Drawing.Point(376, 3);
            this.txt_ORG_NAME.Name = "txt_ORG_NAME";
            this.txt_ORG_NAME.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_ORG_NAME.Size = new System.Drawing.Size(198, 20);
            this.txt_ORG_NAME.TabIndex = 16;
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting2;
            this.lyLabel7.Location = new System.Drawing.Point(18, 7);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 15;
            this.lyLabel7.Text = "组织编码：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "组织编码：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting3;
            this.lyLabel3.Location = new System.Drawing.Point(305, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 24;
            this.lyLabel3.Text = "组织名称：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "组织名称：";
            // 
            // lyTable2
            // 
            this.lyTable2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable2.ColumnCount = 4;
            this.lyTable1.SetColumnSpan(this.lyTable2, 2);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.btn_Reset, 3, 0);
            this.lyTable2.Controls.Add(this.btn_Query, 1, 0);
            this.lyTable2.Controls.Add(this.lyButton1, 2, 0);
            this.lyTable2.Location = new System.Drawing.Point(287, 26);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(290, 26);
            this.lyTable2.TabIndex = 3;
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(((long)(0)));
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting4;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(213, 3);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(74, 20);
            this.btn_Reset.TabIndex = 1;
            this.btn_Reset.Text = "重置(&R)";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // btn_Query
            // 
            this.btn_Query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Query.Click_date = new System.DateTime(((long)(0)));
            this.btn_Query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.btn_Query.EapControlSet = eapControlSetting5;
            this.btn_Query.Guid = "";
            this.btn_Query.Location = new System.Drawing.Point(53, 3);
            this.btn_Query.Name = "btn_Query";
            this.btn_Query.Size = new System.Drawing.Size(74, 20);
            this.btn_Query.TabIndex = 0;
            this.btn_Query.Text = "查询(&Q)";
            this.btn_Query.UseVisualStyleBackColor = true;
            this.btn_Query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.Click += new System.EventHandler(this.btn_Query_Click);
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting6;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(133, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 20);
            this.lyButton1.TabIndex = 2;
            this.lyButton1.Text = "确认(&C)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 72);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(583, 374);
            this.lyGroupBox2.TabIndex = 2;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "组织信息显示";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(577, 354);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 1;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
            // 
            // FrmOrgInfoSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 446);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmOrgInfoSelect";
            this.Text = "组织信息选择";
            this.Load += new System.EventHandler(this.FrmOrgInfoSelect_Load);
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
        private VELTALIX.Framework.Controls.LYCombox2 comb_ORG_TYPE;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_ORG_CODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_ORG_NAME;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYButton btn_Query;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
    }
}
