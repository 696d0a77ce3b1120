namespace EVRILIO.UI.Common.Controls
{
    partial class DownloadControl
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadControl));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.grid_attachments = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_download = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid_attachments)).BeginInit();
            this.lyTable1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.grid_attachments);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(773, 343);
            this.lyGroupBox1.TabIndex = 1;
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
            this.grid_attachments.Size = new System.Drawing.Size(767, 323);
            this.grid_attachments.StyleInfo = resources.GetString("grid_attachments.StyleInfo");
            this.grid_attachments.TabIndex = 0;
            this.grid_attachments.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.grid_attachments.Click += new System.EventHandler(this.grid_attachments_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 3;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.lyTable1.Controls.Add(this.btn_download, 2, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(0, 343);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(773, 27);
            this.lyTable1.TabIndex = 2;
            // 
            // btn_download
            // 
            this.btn_download.Click_date = new System.DateTime(0L);
            this.btn_download.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.btn_download.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btn_download.EapControlSet = eapControlSetting1;
            this.btn_download.Guid = "";
            this.btn_download.Location = new System.Drawing.Point(685, 3);
            this.btn_download.Name = "btn_download";
            this.btn_download.Size = new System.Drawing.Size(85, 21);
            this.btn_download.TabIndex = 1;
            this.btn_download.Text = "下载选中(&D)";
            this.btn_download.UseVisualStyleBackColor = true;
            this.btn_download.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_download.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_download.Click += new System.EventHandler(this.btn_download_Click);
            // 
            // DownloadControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lyTable1);
            this.Controls.Add(this.lyGroupBox1);
            this.Name = "DownloadControl";
            this.Size = new System.Drawing.Size(773, 370);
            this.Load += new System.EventHandler(this.DownloadControl_Load);
            this.lyGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid_attachments)).EndInit();
            this.lyTable1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYFlexGrid grid_attachments;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYButton btn_download;
    }
}
