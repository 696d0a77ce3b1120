namespace EVRILIO.UI.Common.CacheManage
{
    partial class FrmRefresConfig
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRefresConfig));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.radioButton2 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.radioButton1 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.txt_info = new VELTALIX.Framework.Controls.LYTextBox2();
            this.dataGridViewX1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.btn_save = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButton2
            // 
            this.radioButton2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(103, 7);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(71, 16);
            this.radioButton2.TabIndex = 2;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "开启访问";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.Visible = false;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(203, 7);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(71, 16);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "关闭访问";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Visible = false;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Common;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting1;
            this.lyLabel1.Location = new System.Drawing.Point(8, 9);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(89, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "系统访问控制：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "系统访问控制：";
            this.lyLabel1.Visible = false;
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 5;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Controls.Add(this.btn_save, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.txt_info, 3, 0);
            this.lyTable1.Controls.Add(this.radioButton1, 2, 0);
            this.lyTable1.Controls.Add(this.radioButton2, 1, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(1012, 30);
            this.lyTable1.TabIndex = 4;
            // 
            // txt_info
            // 
            this.txt_info.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_info.Location = new System.Drawing.Point(303, 5);
            this.txt_info.Name = "txt_info";
            this.txt_info.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_info.Size = new System.Drawing.Size(606, 20);
            this.txt_info.TabIndex = 4;
            this.txt_info.Visible = false;
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX1.GridPager = null;
            this.dataGridViewX1.IndexColName = null;
            this.dataGridViewX1.IsPaste = true;
            this.dataGridViewX1.Location = new System.Drawing.Point(0, 30);
            this.dataGridViewX1.Name = "dataGridViewX1";
            this.dataGridViewX1.Rows.DefaultSize = 20;
            this.dataGridViewX1.Size = new System.Drawing.Size(1012, 704);
            this.dataGridViewX1.StyleInfo = resources.GetString("dataGridViewX1.StyleInfo");
            this.dataGridViewX1.TabIndex = 5;
            this.dataGridViewX1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            // 
            // btn_save
            // 
            this.btn_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_save.Click_date = new System.DateTime(((long)(0)));
            this.btn_save.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Common;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_save.EapControlSet = eapControlSetting2;
            this.btn_save.Guid = "";
            this.btn_save.Location = new System.Drawing.Point(934, 3);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(75, 20);
            this.btn_save.TabIndex = 6;
            this.btn_save.Text = "保存(&S)";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_save.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_save.Click += new System.EventHandler(this.buttonX1_Click);
            // 
            // FrmRefresConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 734);
            this.Controls.Add(this.dataGridViewX1);
            this.Controls.Add(this.lyTable1);
            this.DoubleBuffered = true;
            this.Name = "FrmRefresConfig";
            this.Text = "缓存信息设置";
            this.Load += new System.EventHandler(this.FrmRefresConfig_Load);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYRadioButton radioButton2;
        private VELTALIX.Framework.Controls.LYRadioButton radioButton1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYFlexGrid dataGridViewX1;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_info;
        private VELTALIX.Framework.Controls.LYButton btn_save;


    }
}
