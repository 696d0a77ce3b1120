namespace EVRILIO.UI.Common.CacheManage
{
	partial class FrmCacheReview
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
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCacheReview));
			this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
			this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
			this.button1 = new VELTALIX.Framework.Controls.LYButton();
			this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
			this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
			this.textBoxX1 = new VELTALIX.Framework.Controls.LYTextBox2();
			this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
			this.dataGridViewX1 = new VELTALIX.Framework.Controls.LYFlexGrid();
			this.lyGroupBox1.SuspendLayout();
			this.lyPanel1.SuspendLayout();
			this.lyTable1.SuspendLayout();
			this.lyGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
			this.SuspendLayout();
			// 
			// lyGroupBox1
			// 
			this.lyGroupBox1.Controls.Add(this.lyPanel1);
			this.lyGroupBox1.Controls.Add(this.lyTable1);
			this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.lyGroupBox1.Name = "lyGroupBox1";
			this.lyGroupBox1.Size = new System.Drawing.Size(1012, 70);
			this.lyGroupBox1.TabIndex = 0;
			this.lyGroupBox1.TabStop = false;
			this.lyGroupBox1.Text = "查询条件";
			// 
			// lyPanel1
			// 
			this.lyPanel1.Controls.Add(this.button1);
			this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyPanel1.Location = new System.Drawing.Point(3, 43);
			this.lyPanel1.Name = "lyPanel1";
			this.lyPanel1.Size = new System.Drawing.Size(1006, 24);
			this.lyPanel1.TabIndex = 1;
			// 
			// button1
			// 
			this.button1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.button1.Click_date = new System.DateTime(((long)(0)));
			this.button1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.no;
			eapControlSetting1.FieldLength = -1;
			eapControlSetting1.FieldName = "";
			eapControlSetting1.FieldType = "";
			eapControlSetting1.TableName = "";
			this.button1.EapControlSet = eapControlSetting1;
			this.button1.Guid = "";
			this.button1.Location = new System.Drawing.Point(880, 2);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 20);
			this.button1.TabIndex = 0;
			this.button1.Text = "导出(&E)";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.button1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// lyTable1
			// 
			this.lyTable1.ColumnCount = 4;
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
			this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
			this.lyTable1.Controls.Add(this.textBoxX1, 1, 0);
			this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lyTable1.Location = new System.Drawing.Point(3, 17);
			this.lyTable1.Name = "lyTable1";
			this.lyTable1.RowCount = 1;
			this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.lyTable1.Size = new System.Drawing.Size(1006, 26);
			this.lyTable1.TabIndex = 0;
			// 
			// lyLabel1
			// 
			this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lyLabel1.AutoSize = true;
			this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.no;
			eapControlSetting2.FieldLength = -1;
			eapControlSetting2.FieldName = "";
			eapControlSetting2.FieldType = "";
			eapControlSetting2.TableName = "";
			this.lyLabel1.EapControlSet = eapControlSetting2;
			this.lyLabel1.Location = new System.Drawing.Point(58, 7);
			this.lyLabel1.Name = "lyLabel1";
			this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lyLabel1.Size = new System.Drawing.Size(89, 12);
			this.lyLabel1.TabIndex = 0;
			this.lyLabel1.Text = "缓存内容查找：";
			this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lyLabel1.Value = "缓存内容查找：";
			// 
			// textBoxX1
			// 
			this.textBoxX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxX1.Location = new System.Drawing.Point(153, 3);
			this.textBoxX1.Name = "textBoxX1";
			this.textBoxX1.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.textBoxX1.Size = new System.Drawing.Size(346, 20);
			this.textBoxX1.TabIndex = 1;
			this.textBoxX1.TextChanged += new System.EventHandler(this.textBoxX1_TextChanged);
			// 
			// lyGroupBox2
			// 
			this.lyGroupBox2.Controls.Add(this.dataGridViewX1);
			this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyGroupBox2.Location = new System.Drawing.Point(0, 70);
			this.lyGroupBox2.Name = "lyGroupBox2";
			this.lyGroupBox2.Size = new System.Drawing.Size(1012, 664);
			this.lyGroupBox2.TabIndex = 1;
			this.lyGroupBox2.TabStop = false;
			this.lyGroupBox2.Text = "缓存数据类别（双击查看详细内容）：";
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
			this.dataGridViewX1.Size = new System.Drawing.Size(1006, 644);
			this.dataGridViewX1.StyleInfo = resources.GetString("dataGridViewX1.StyleInfo");
			this.dataGridViewX1.TabIndex = 0;
			this.dataGridViewX1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
			this.dataGridViewX1.DoubleClick += new System.EventHandler(this.dataGridViewX1_DoubleClick_1);
			// 
			// FrmCacheReview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1012, 734);
			this.Controls.Add(this.lyGroupBox2);
			this.Controls.Add(this.lyGroupBox1);
			this.DoubleBuffered = true;
			this.Name = "FrmCacheReview";
			this.Text = "缓存数据类型查看";
			this.Load += new System.EventHandler(this.FrmCacheReview_Load);
			this.lyGroupBox1.ResumeLayout(false);
			this.lyPanel1.ResumeLayout(false);
			this.lyTable1.ResumeLayout(false);
			this.lyTable1.PerformLayout();
			this.lyGroupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
		private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTextBox2 textBoxX1;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYButton button1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYFlexGrid dataGridViewX1;

	}
}
