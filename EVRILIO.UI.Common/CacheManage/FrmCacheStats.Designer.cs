namespace EVRILIO.UI.Common.CacheManage
{
    partial class FrmCacheStats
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCacheStats));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.dataGridViewX1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            this.SuspendLayout();
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.dataGridViewX1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(1012, 734);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "缓存使用状况统计";
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX1.GridPager = null;
            this.dataGridViewX1.IndexColName = null;
            this.dataGridViewX1.IsPaste = true;
            this.dataGridViewX1.Location = new System.Drawing.Point(3, 17);
            this.dataGridViewX1.Name = "dataGridViewX1";
            this.dataGridViewX1.Rows.DefaultSize = 20;
            this.dataGridViewX1.Size = new System.Drawing.Size(1006, 714);
            this.dataGridViewX1.StyleInfo = resources.GetString("dataGridViewX1.StyleInfo");
            this.dataGridViewX1.TabIndex = 0;
            this.dataGridViewX1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // FrmCacheStats
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 734);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmCacheStats";
            this.Text = "缓存存储占用情况";
            this.Load += new System.EventHandler(this.FrmCacheStats_Load);
            this.lyGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            this.ResumeLayout(false);
        }

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYFlexGrid dataGridViewX1;
    }
}
