namespace EVRILIO.UI.Common.CacheManage
{
    partial class FrmCacheRefresh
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCacheRefresh));
            this.dataGridViewX1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX1.GridPager = null;
            this.dataGridViewX1.IndexColName = null;
            this.dataGridViewX1.IsPaste = true;
            this.dataGridViewX1.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewX1.Name = "dataGridViewX1";
            this.dataGridViewX1.Rows.DefaultSize = 20;
            this.dataGridViewX1.Size = new System.Drawing.Size(1012, 734);
            this.dataGridViewX1.StyleInfo = resources.GetString("dataGridViewX1.StyleInfo");
            this.dataGridViewX1.TabIndex = 0;
            this.dataGridViewX1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.dataGridViewX1.Click += new System.EventHandler(this.dataGridViewX1_Click);
            this.dataGridViewX1.DoubleClick += new System.EventHandler(this.dataGridViewX1_DoubleClick);
            // 
            // FrmCacheRefresh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 734);
            this.Controls.Add(this.dataGridViewX1);
            this.DoubleBuffered = true;
            this.Name = "FrmCacheRefresh";
            this.Text = "缓存数据刷新";
            this.Load += new System.EventHandler(this.FrmCacheRefresh_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private VELTALIX.Framework.Controls.LYFlexGrid dataGridViewX1;
    }
}
