namespace EVRILIO.UI.Common.Controls
{
    partial class FrmContactInfo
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmContactInfo));
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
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
            this.lyGroupBox1.Size = new System.Drawing.Size(704, 46);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "操作区";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyTextBox21, 1, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 3, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(698, 26);
            this.lyTable1.TabIndex = 1;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting1;
            this.lyLabel1.Location = new System.Drawing.Point(63, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(59, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "模板名称:";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "模板名称:";
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(128, 3);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.Required = true;
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(217, 20);
            this.lyTextBox21.TabIndex = 1;
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 3;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.lyTable2.Controls.Add(this.lyButton1, 1, 0);
            this.lyTable2.Controls.Add(this.lyButton2, 2, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(473, 0);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(225, 26);
            this.lyTable2.TabIndex = 2;
            // 
            // lyButton1
            // 
            this.lyButton1.Click_date = new System.DateTime(0L);
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting2;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(48, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(84, 20);
            this.lyButton1.TabIndex = 0;
            this.lyButton1.Text = "确定选择(&C)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // lyButton2
            // 
            this.lyButton2.Click_date = new System.DateTime(0L);
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting3;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(138, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(84, 20);
            this.lyButton2.TabIndex = 1;
            this.lyButton2.Text = "删除模板(&D)";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 46);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(704, 274);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "数据区";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(698, 254);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 0;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lyFlexGrid1_AfterEdit);
            this.lyFlexGrid1.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.lyFlexGrid1_CellButtonClick);
            this.lyFlexGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lyFlexGrid1_KeyDown);
            // 
            // FrmContactInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 320);
            this.Controls.Add(this.lyGroupBox2);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmContactInfo";
            this.Text = "联系人信息";
            this.Load += new System.EventHandler(this.FrmContactInfo_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.ResumeLayout(false);

        }

        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;

    }
}
