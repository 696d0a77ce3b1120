namespace EVRILIO.UI.Common.FileUpLoad
{
    partial class FrmFileDownload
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFileDownload));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.txtBrand = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtLinkCode = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.txtScene = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.grid_attachments = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.btn_download = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1.SuspendLayout();
            this.lyGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid_attachments)).BeginInit();
            this.lyPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 6;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.96917F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.36416F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.96917F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.36416F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.96917F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.36416F));
            this.lyTable1.Controls.Add(this.txtBrand, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.txtLinkCode, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 4, 0);
            this.lyTable1.Controls.Add(this.txtScene, 5, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(669, 26);
            this.lyTable1.TabIndex = 6;
            // 
            // txtBrand
            // 
            this.txtBrand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBrand.Location = new System.Drawing.Point(325, 3);
            this.txtBrand.LYVisualStyle = C1.Win.C1Input.VisualStyle.Custom;
            this.txtBrand.Name = "txtBrand";
            this.txtBrand.ReadOnly = true;
            this.txtBrand.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtBrand.Size = new System.Drawing.Size(116, 20);
            this.txtBrand.TabIndex = 1;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting1;
            this.lyLabel2.Location = new System.Drawing.Point(278, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 0;
            this.lyLabel2.Text = "品牌：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "品牌：";
            // 
            // txtLinkCode
            // 
            this.txtLinkCode.Location = new System.Drawing.Point(103, 3);
            this.txtLinkCode.LYVisualStyle = C1.Win.C1Input.VisualStyle.Custom;
            this.txtLinkCode.Name = "txtLinkCode";
            this.txtLinkCode.ReadOnly = true;
            this.txtLinkCode.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtLinkCode.Size = new System.Drawing.Size(109, 20);
            this.txtLinkCode.TabIndex = 3;
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting2;
            this.lyLabel4.Location = new System.Drawing.Point(500, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(41, 12);
            this.lyLabel4.TabIndex = 4;
            this.lyLabel4.Text = "场景：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "场景：";
            // 
            // txtScene
            // 
            this.txtScene.Location = new System.Drawing.Point(547, 3);
            this.txtScene.LYVisualStyle = C1.Win.C1Input.VisualStyle.Custom;
            this.txtScene.Name = "txtScene";
            this.txtScene.ReadOnly = true;
            this.txtScene.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtScene.Size = new System.Drawing.Size(112, 20);
            this.txtScene.TabIndex = 5;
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
            this.lyLabel3.Location = new System.Drawing.Point(8, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(89, 12);
            this.lyLabel3.TabIndex = 2;
            this.lyLabel3.Text = "关联业务单号：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "关联业务单号：";
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.grid_attachments);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 26);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(669, 395);
            this.lyGroupBox1.TabIndex = 7;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "附件信息";
            // 
            // grid_attachments
            // 
            this.grid_attachments.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.grid_attachments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_attachments.GridPager = null;
            this.grid_attachments.IndexColName = null;
            this.grid_attachments.IsPaste = true;
            this.grid_attachments.Location = new System.Drawing.Point(3, 17);
            this.grid_attachments.Name = "grid_attachments";
            this.grid_attachments.Rows.DefaultSize = 20;
            this.grid_attachments.Size = new System.Drawing.Size(663, 375);
            this.grid_attachments.StyleInfo = resources.GetString("grid_attachments.StyleInfo");
            this.grid_attachments.TabIndex = 0;
            this.grid_attachments.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.grid_attachments.Click += new System.EventHandler(this.grid_attachments_Click);
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.btn_download);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyPanel1.Location = new System.Drawing.Point(0, 424);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(669, 29);
            this.lyPanel1.TabIndex = 8;
            // 
            // btn_download
            // 
            this.btn_download.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_download.Click_date = new System.DateTime(((long)(0)));
            this.btn_download.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.btn_download.EapControlSet = eapControlSetting4;
            this.btn_download.Guid = "";
            this.btn_download.Location = new System.Drawing.Point(563, 3);
            this.btn_download.Name = "btn_download";
            this.btn_download.Size = new System.Drawing.Size(75, 23);
            this.btn_download.TabIndex = 0;
            this.btn_download.Text = "批量下载";
            this.btn_download.UseVisualStyleBackColor = true;
            this.btn_download.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_download.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_download.Click += new System.EventHandler(this.btn_download_Click);
            // 
            // FrmFileDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(669, 453);
            this.Controls.Add(this.lyPanel1);
            this.Controls.Add(this.lyGroupBox1);
            this.Controls.Add(this.lyTable1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFileDownload";
            this.Text = "附件下载";
            this.Load += new System.EventHandler(this.FrmFileDownload_Load);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid_attachments)).EndInit();
            this.lyPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYTextBox2 txtBrand;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYTextBox2 txtLinkCode;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYTextBox2 txtScene;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYFlexGrid grid_attachments;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYButton btn_download;
    }
}
