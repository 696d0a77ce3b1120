namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmAutoSendReceiverSelect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAutoSendReceiverSelect));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.btnSelect = new VELTALIX.Framework.Controls.LYButton();
            this.btnOK = new VELTALIX.Framework.Controls.LYButton();
            this.lyPanel1.SuspendLayout();
            this.lyGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.btnOK);
            this.lyPanel1.Controls.Add(this.btnSelect);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyPanel1.Location = new System.Drawing.Point(0, 0);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(567, 30);
            this.lyPanel1.TabIndex = 0;
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 30);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(567, 312);
            this.lyGroupBox1.TabIndex = 1;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "收件人列表";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(561, 292);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 3;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.Click += new System.EventHandler(this.lyFlexGrid1_Click);
            this.lyFlexGrid1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lyFlexGrid1_KeyUp);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.Click_date = new System.DateTime(((long)(0)));
            this.btnSelect.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btnSelect.EapControlSet = eapControlSetting1;
            this.btnSelect.Guid = "";
            this.btnSelect.Location = new System.Drawing.Point(12, 3);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(90, 23);
            this.btnSelect.TabIndex = 0;
            this.btnSelect.Text = "选择员工(&S)";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSelect.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Click_date = new System.DateTime(((long)(0)));
            this.btnOK.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btnOK.EapControlSet = eapControlSetting2;
            this.btnOK.Guid = "";
            this.btnOK.Location = new System.Drawing.Point(113, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确认选择(&C)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnOK.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FrmAutoSendReceiverSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 342);
            this.Controls.Add(this.lyGroupBox1);
            this.Controls.Add(this.lyPanel1);
            this.Name = "FrmAutoSendReceiverSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自动发送收件人选择";
            this.Load += new System.EventHandler(this.FrmAutoSendReceiverSelect_Load);
            this.lyPanel1.ResumeLayout(false);
            this.lyGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.ResumeLayout(false);
        }

        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYButton btnOK;
        private VELTALIX.Framework.Controls.LYButton btnSelect;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
    }
}
