namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmMsgManage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMsgManage));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGridPager1 = new VELTALIX.Framework.Controls.LYGridPager();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyDateEdit22 = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyDateEdit21 = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox21 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox22 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lySelectWindow1 = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Controls.Add(this.lyGridPager1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 72);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(1008, 658);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "查询结果";
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid1.GridPager = null;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(3, 35);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(1002, 620);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 1;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.Click += new System.EventHandler(this.lyFlexGrid1_Click);
            // 
            // lyGridPager1
            // 
            this.lyGridPager1.AddImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage")));
            this.lyGridPager1.AddImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.AddImage_F")));
            this.lyGridPager1.BackColor = System.Drawing.Color.Transparent;
            this.lyGridPager1.Caption = "[;];;/;;";
            this.lyGridPager1.DeleteImage = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage")));
            this.lyGridPager1.DeleteImage_F = ((System.Drawing.Image)(resources.GetObject("lyGridPager1.DeleteImage_F")));
            this.lyGridPager1.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.TextOnly;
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
            this.lyGridPager1.Size = new System.Drawing.Size(1002, 18);
            this.lyGridPager1.TabIndex = 0;
            this.lyGridPager1.PageChanged += new System.EventHandler(this.lyGridPager1_PageChanged);
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(1008, 72);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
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
            this.lyTable1.Controls.Add(this.lyDateEdit22, 7, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 6, 0);
            this.lyTable1.Controls.Add(this.lyDateEdit21, 5, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel5, 0, 0);
            this.lyTable1.Controls.Add(this.lyTextBox21, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 2, 0);
            this.lyTable1.Controls.Add(this.lyCombox21, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 0, 1);
            this.lyTable1.Controls.Add(this.lyCombox22, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel6, 2, 1);
            this.lyTable1.Controls.Add(this.lySelectWindow1, 3, 1);
            this.lyTable1.Controls.Add(this.lyTable2, 6, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Size = new System.Drawing.Size(1002, 52);
            this.lyTable1.TabIndex = 0;
            // 
            // lyDateEdit22
            // 
            this.lyDateEdit22.Location = new System.Drawing.Point(863, 3);
            this.lyDateEdit22.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyDateEdit22.Name = "lyDateEdit22";
            this.lyDateEdit22.Size = new System.Drawing.Size(136, 20);
            this.lyDateEdit22.TabIndex = 3;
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
            this.lyLabel2.Location = new System.Drawing.Point(768, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(89, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "发送结束日期：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "发送结束日期：";
            // 
            // lyDateEdit21
            // 
            this.lyDateEdit21.Location = new System.Drawing.Point(613, 3);
            this.lyDateEdit21.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyDateEdit21.Name = "lyDateEdit21";
            this.lyDateEdit21.Size = new System.Drawing.Size(134, 20);
            this.lyDateEdit21.TabIndex = 2;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting2;
            this.lyLabel1.Location = new System.Drawing.Point(518, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(89, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "发送开始日期：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "发送开始日期：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting3;
            this.lyLabel5.Location = new System.Drawing.Point(42, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 7;
            this.lyLabel5.Text = "消息标题：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "消息标题：";
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(113, 3);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(134, 20);
            this.lyTextBox21.TabIndex = 8;
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting4;
            this.lyLabel3.Location = new System.Drawing.Point(292, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 4;
            this.lyLabel3.Text = "消息类型：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "消息类型：";
            // 
            // lyCombox21
            // 
            this.lyCombox21.AutoCompletion = true;
            this.lyCombox21.AutoSelect = false;
            this.lyCombox21.DataSource = null;
            this.lyCombox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox21.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.DownLeft;
            this.lyCombox21.IsValueDefault = false;
            this.lyCombox21.Location = new System.Drawing.Point(363, 3);
            this.lyCombox21.Name = "lyCombox21";
            this.lyCombox21.Size = new System.Drawing.Size(134, 20);
            this.lyCombox21.TabIndex = 5;
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting5;
            this.lyLabel4.Location = new System.Drawing.Point(30, 33);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(77, 12);
            this.lyLabel4.TabIndex = 6;
            this.lyLabel4.Text = "是否已发送：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "是否已发送：";
            // 
            // lyCombox22
            // 
            this.lyCombox22.AutoCompletion = true;
            this.lyCombox22.AutoSelect = false;
            this.lyCombox22.DataSource = null;
            this.lyCombox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox22.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.DownLeft;
            this.lyCombox22.IsValueDefault = false;
            this.lyCombox22.Location = new System.Drawing.Point(113, 29);
            this.lyCombox22.Name = "lyCombox22";
            this.lyCombox22.Size = new System.Drawing.Size(134, 20);
            this.lyCombox22.TabIndex = 9;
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
            this.lyLabel6.Location = new System.Drawing.Point(304, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(53, 12);
            this.lyLabel6.TabIndex = 10;
            this.lyLabel6.Text = "发送人：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "发送人：";
            // 
            // lySelectWindow1
            // 
            this.lySelectWindow1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lySelectWindow1.Location = new System.Drawing.Point(363, 29);
            this.lySelectWindow1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.inputOnly;
            this.lySelectWindow1.Name = "lySelectWindow1";
            this.lySelectWindow1.Size = new System.Drawing.Size(134, 20);
            this.lySelectWindow1.TabIndex = 11;
            this.lySelectWindow1.Value = null;
            this.lySelectWindow1.Click += new System.EventHandler(this.lySelectWindow1_Click);
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 3;
            this.lyTable1.SetColumnSpan(this.lyTable2, 2);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.lyButton1, 1, 0);
            this.lyTable2.Controls.Add(this.lyButton2, 2, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(750, 26);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(252, 26);
            this.lyTable2.TabIndex = 12;
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting7;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(95, 3);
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
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting8;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(175, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(74, 20);
            this.lyButton2.TabIndex = 1;
            this.lyButton2.Text = "重置(&R)";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "查看明细.png");
            this.imageList1.Images.SetKeyName(1, "重新发送.png");
            // 
            // FrmMsgManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmMsgManage";
            this.Text = "消息管理";
            this.Load += new System.EventHandler(this.FrmMsgManage_Load);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.ResumeLayout(false);

                }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYDateEdit2 lyDateEdit22;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYDateEdit2 lyDateEdit21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox22;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private System.Windows.Forms.ImageList imageList1;
    }
}
