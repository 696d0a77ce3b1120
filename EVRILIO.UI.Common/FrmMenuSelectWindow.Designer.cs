namespace EVRILIO.UI.Common
{
    partial class FrmMenuSelectWindow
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Select = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Cancel = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.tree_Menu = new System.Windows.Forms.TreeView();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 3;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.Controls.Add(this.btn_Select, 1, 1);
            this.lyTable1.Controls.Add(this.btn_Cancel, 2, 1);
            this.lyTable1.Controls.Add(this.lyTable2, 0, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lyTable1.Location = new System.Drawing.Point(0, 20);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.lyTable1.Size = new System.Drawing.Size(547, 409);
            this.lyTable1.TabIndex = 3;
            // 
            // btn_Select
            // 
            this.btn_Select.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Select.Click_date = new System.DateTime(((long)(0)));
            this.btn_Select.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btn_Select.EapControlSet = eapControlSetting1;
            this.btn_Select.Guid = "";
            this.btn_Select.Location = new System.Drawing.Point(390, 382);
            this.btn_Select.Name = "btn_Select";
            this.btn_Select.Size = new System.Drawing.Size(74, 20);
            this.btn_Select.TabIndex = 0;
            this.btn_Select.Text = "选择(&S)";
            this.btn_Select.UseVisualStyleBackColor = true;
            this.btn_Select.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Select.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Select.Click += new System.EventHandler(this.btn_Select_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.Click_date = new System.DateTime(((long)(0)));
            this.btn_Cancel.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_Cancel.EapControlSet = eapControlSetting2;
            this.btn_Cancel.Guid = "";
            this.btn_Cancel.Location = new System.Drawing.Point(470, 382);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(74, 20);
            this.btn_Cancel.TabIndex = 1;
            this.btn_Cancel.Text = "取消(&C)";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Cancel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(547, 429);
            this.lyGroupBox1.TabIndex = 4;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "菜单列表";
            // 
            // tree_Menu
            // 
            this.tree_Menu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree_Menu.Location = new System.Drawing.Point(3, 3);
            this.tree_Menu.Name = "tree_Menu";
            this.tree_Menu.Size = new System.Drawing.Size(535, 367);
            this.tree_Menu.TabIndex = 0;
            this.tree_Menu.DoubleClick += new System.EventHandler(this.tree_Menu_DoubleClick);
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 1;
            this.lyTable1.SetColumnSpan(this.lyTable2, 3);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.Controls.Add(this.tree_Menu, 0, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(3, 3);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.Size = new System.Drawing.Size(541, 373);
            this.lyTable2.TabIndex = 2;
            // 
            // FrmMenuSelectWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 429);
            this.Controls.Add(this.lyTable1);
            this.Controls.Add(this.lyGroupBox1);
            this.DoubleBuffered = true;
            this.Name = "FrmMenuSelectWindow";
            this.Text = "功能点选择框";
            this.Load += new System.EventHandler(this.FrmMenuSelectWindow_Load);
            this.lyTable1.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYButton btn_Select;
        private VELTALIX.Framework.Controls.LYButton btn_Cancel;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private System.Windows.Forms.TreeView tree_Menu;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
    }
}
