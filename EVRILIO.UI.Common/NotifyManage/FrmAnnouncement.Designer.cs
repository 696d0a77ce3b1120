using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmAnnouncement
    {
        #region Code for control form set

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">参数</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer 提供支持

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitializeComponent()
        {
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAnnouncement));
            this.lyGroupBox1 = new LYGroupBox();
            this.lyTable2 = new LYTable();
            this.btnQuery = new LYButton();
            this.btnReset = new LYButton();
            this.btnNew = new LYButton();         
            this.btnDelete = new LYButton();
            this.tbQuery = new LYTable();
            this.lyLabel1 = new LYLabel();
            this.lyLabel3 = new LYLabel();
            this.lyLabel5 = new LYLabel();
            this.lyLabel7 = new LYLabel();
            this.txtTitle = new LYTextBox2();
            this.txtCreater = new LYTextBox2();
            this.dateFrom = new LYDateEdit2();
            this.dateTo = new LYDateEdit2();
            this.lyGroupBox2 = new LYGroupBox();
            this.gridNotice = new LYFlexGrid();
            this.gridMenu = new LYContextMenuStrip();
            this.menuView = new ToolStripMenuItem();
            this.menuModify = new ToolStripMenuItem();         
            this.pagerNotice = new LYGridPager();

            this.lyGroupBox1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.tbQuery.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridNotice)).BeginInit();
            this.gridMenu.SuspendLayout();
            this.SuspendLayout();
          
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable2);
            this.lyGroupBox1.Controls.Add(this.tbQuery);
            this.lyGroupBox1.Dock = DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(1008, 72);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 6;
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 78F));
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.lyTable2.Controls.Add(this.btnDelete, 5, 0);
            this.lyTable2.Controls.Add(this.btnNew, 4, 0);
            this.lyTable2.Controls.Add(this.btnReset, 3, 0);
            this.lyTable2.Controls.Add(this.btnQuery, 2, 0);
            this.lyTable2.Dock = DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(3, 43);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(1002, 26);
            this.lyTable2.TabIndex = 1;
            // 
            // btnQuery
            // 
            this.btnQuery.Click_date = new System.DateTime(((long)(0)));
            this.btnQuery.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            this.btnQuery.Dock = DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btnQuery.EapControlSet = eapControlSetting1;
            this.btnQuery.Guid = "";
            this.btnQuery.Location = new System.Drawing.Point(605, 3);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(94, 20);
            this.btnQuery.TabIndex = 0;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnQuery.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnQuery.Click += new System.EventHandler(btnQuery_Click);
            // 
            // btnReset
            // 
            this.btnReset.Click_date = new System.DateTime(((long)(0)));
            this.btnReset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            this.btnReset.Dock = DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btnReset.EapControlSet = eapControlSetting2;
            this.btnReset.Guid = "";
            this.btnReset.Location = new System.Drawing.Point(705, 3);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(94, 20);
            this.btnReset.TabIndex = 1;
            this.btnReset.Text = "重置(&R)";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset.Click += new System.EventHandler(btnReset_Click);
            // 
            // btnNew
            // 
            this.btnNew.Click_date = new System.DateTime(((long)(0)));
            this.btnNew.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            this.btnNew.Dock = DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.btnNew.EapControlSet = eapControlSetting3;
            this.btnNew.Guid = "";
            this.btnNew.Location = new System.Drawing.Point(805, 3);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(94, 20);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "发布公告(&P)";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnNew.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnNew.Click += new System.EventHandler(btnNew_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Click_date = new System.DateTime(((long)(0)));
            this.btnDelete.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            this.btnDelete.Dock = DockStyle.Fill;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.btnDelete.EapControlSet = eapControlSetting4;
            this.btnDelete.Guid = "";
            this.btnDelete.Location = new System.Drawing.Point(905, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(94, 20);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "删除公告(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnDelete.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnDelete.Click += new System.EventHandler(btnDelete_Click);
            // 
            // tbQuery
            // 
            this.tbQuery.ColumnCount = 8;
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11F));
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14F));
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11F));
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14F));
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11F));
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14F));
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11F));
            this.tbQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14F));
            this.tbQuery.Controls.Add(this.lyLabel1, 0, 0);
            this.tbQuery.Controls.Add(this.lyLabel3, 2, 0);
            this.tbQuery.Controls.Add(this.lyLabel5, 4, 0);
            this.tbQuery.Controls.Add(this.lyLabel7, 6, 0);

            this.tbQuery.Controls.Add(this.txtTitle, 1, 0);
            this.tbQuery.Controls.Add(this.txtCreater, 3, 0);
            this.tbQuery.Controls.Add(this.dateFrom, 5, 0);
            this.tbQuery.Controls.Add(this.dateTo, 7, 0);
            this.tbQuery.Dock = DockStyle.Top;
            this.tbQuery.Location = new System.Drawing.Point(3, 17);
            this.tbQuery.Name = "tbQuery";
            this.tbQuery.RowCount = 1;
            this.tbQuery.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tbQuery.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tbQuery.Size = new System.Drawing.Size(1002, 26);
            this.tbQuery.TabIndex = 0;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting5;
            this.lyLabel1.Location = new System.Drawing.Point(66, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(41, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "标题：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "标题：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting6;
            this.lyLabel3.Location = new System.Drawing.Point(304, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(53, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "发布人：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "发布人：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting7;
            this.lyLabel5.Location = new System.Drawing.Point(542, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 4;
            this.lyLabel5.Text = "发布日期：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "发布日期：";
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.QUERY_NORMAL;

            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting8;
            this.lyLabel7.Location = new System.Drawing.Point(828, 7);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(29, 12);
            this.lyLabel7.TabIndex = 6;
            this.lyLabel7.Text = "到：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "到：";
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtTitle.Location = new System.Drawing.Point(113, 3);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.ScrollBars = ScrollBars.None;
            this.txtTitle.Size = new System.Drawing.Size(134, 20);
            this.txtTitle.TabIndex = 8;
            // 
            // txtCreater
            // 
            this.txtCreater.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtCreater.Location = new System.Drawing.Point(363, 3);
            this.txtCreater.Name = "txtCreater";
            this.txtCreater.ScrollBars = ScrollBars.None;
            this.txtCreater.Size = new System.Drawing.Size(134, 20);
            this.txtCreater.TabIndex = 9;
            // 
            // dateFrom
            // 
            this.dateFrom.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dateFrom.CustomFormat = "yyyy-MM-dd";
            this.dateFrom.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateFrom.Location = new System.Drawing.Point(613, 3);
            this.dateFrom.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dateFrom.Name = "dateFrom";
            this.dateFrom.Size = new System.Drawing.Size(134, 20);
            this.dateFrom.TabIndex = 10;
            // 
            // dateTo
            // 
            this.dateTo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dateTo.CustomFormat = "yyyy-MM-dd";
            this.dateTo.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateTo.Location = new System.Drawing.Point(863, 3);
            this.dateTo.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.dateTo.Name = "dateTo";
            this.dateTo.Size = new System.Drawing.Size(136, 20);
            this.dateTo.TabIndex = 11;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.gridNotice);
            this.lyGroupBox2.Controls.Add(this.pagerNotice);
            this.lyGroupBox2.Dock = DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 72);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(1008, 658);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "公告列表";
            // 
            // gridNotice
            // 
            this.gridNotice.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.gridNotice.ContextMenuStrip = this.gridMenu;
            this.gridNotice.Dock = DockStyle.Fill;
            this.gridNotice.GridPager = null;
            this.gridNotice.IndexColName = null;
            this.gridNotice.IsPaste = true;
            this.gridNotice.Location = new System.Drawing.Point(3, 34);
            this.gridNotice.Name = "gridNotice";
            this.gridNotice.Rows.DefaultSize = 20;
            this.gridNotice.Size = new System.Drawing.Size(1002, 621);
            this.gridNotice.StyleInfo = resources.GetString("gridNotice.StyleInfo");
            this.gridNotice.TabIndex = 2;
            this.gridNotice.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // gridMenu
            // 
            this.gridMenu.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            this.gridMenu.Items.AddRange(new ToolStripItem[] {
            this.menuView, this.menuModify});
            this.gridMenu.Name = "gridMenu";
            this.gridMenu.Size = new System.Drawing.Size(101, 48);
            // 
            // menuView
            // 
            this.menuView.Name = "menuView";
            this.menuView.Size = new System.Drawing.Size(100, 22);
            this.menuView.Text = "查看";
            this.menuView.Click += new System.EventHandler(this.menuView_Click);
            // 
            // menuModify
            // 
            this.menuModify.Name = "menuModify";
            this.menuModify.Size = new System.Drawing.Size(100, 22);
            this.menuModify.Text = "修改";
            this.menuModify.Click += new System.EventHandler(this.menuModify_Click);
            // 
            // pagerNotice
            // 
            this.pagerNotice.AddImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.AddImage")));
            this.pagerNotice.AddImage_F = ((System.Drawing.Image)(resources.GetObject("pagerNotice.AddImage_F")));
            this.pagerNotice.BackColor = System.Drawing.Color.Transparent;
            this.pagerNotice.Caption = "[;];;/;;";
            this.pagerNotice.DeleteImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.DeleteImage")));
            this.pagerNotice.DeleteImage_F = ((System.Drawing.Image)(resources.GetObject("pagerNotice.DeleteImage_F")));

            this.pagerNotice.DisplayStyle = VELTALIX.Framework.Controls.LYGridPagerStyle.AddIn_GoTo;
            this.pagerNotice.Dock = DockStyle.Top;
            this.pagerNotice.FirstPageDisableImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.FirstPageDisableImage")));
            this.pagerNotice.FirstPageImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.FirstPageImage")));
            this.pagerNotice.FlexGrid = this.gridNotice;
            this.pagerNotice.GoPageImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.GoPageImage")));
            this.pagerNotice.LastPageDisableImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.LastPageDisableImage")));
            this.pagerNotice.LastPageImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.LastPageImage")));
            this.pagerNotice.Location = new System.Drawing.Point(3, 17);
            this.pagerNotice.Name = "pagerNotice";
            this.pagerNotice.NextPageDisableImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.NextPageDisableImage")));
            this.pagerNotice.NextPageImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.NextPageImage")));
            this.pagerNotice.OutputImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.OutputImage")));
            this.pagerNotice.OutputImage_F = ((System.Drawing.Image)(resources.GetObject("pagerNotice.OutputImage_F")));
            this.pagerNotice.PrevPageDisableImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.PrevPageDisableImage")));
            this.pagerNotice.PrevPageImage = ((System.Drawing.Image)(resources.GetObject("pagerNotice.PrevPageImage")));
            this.pagerNotice.Size = new System.Drawing.Size(1002, 17);
            this.pagerNotice.TabIndex = 1;
            // 
            // FrmAnnouncement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmAnnouncement";
            this.Text = "公告管理";
            this.Load += new System.EventHandler(this.FrmAnnouncement_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.tbQuery.ResumeLayout(false);
            this.tbQuery.PerformLayout();
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridNotice)).EndInit();
            this.gridMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

      
    }
}
