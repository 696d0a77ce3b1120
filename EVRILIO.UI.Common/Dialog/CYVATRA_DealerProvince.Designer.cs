namespace EVRILIO.UI.Common.Dialog
{
    partial class CYVATRA_DealerProvince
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyCheckBox1 = new VELTALIX.Framework.Controls.LYCheckBox();
            this.lyButton3 = new VELTALIX.Framework.Controls.LYButton();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyButton4 = new VELTALIX.Framework.Controls.LYButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lyTable1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyButton2
            // 
            this.lyButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton2.Click_date = new System.DateTime(((long)(0)));
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting1;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(271, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(74, 20);
            this.lyButton2.TabIndex = 2;
            this.lyButton2.Text = "退出(&E)";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 8;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.38462F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 84.61539F));
            this.lyTable1.Controls.Add(this.lyButton2, 4, 0);
            this.lyTable1.Controls.Add(this.lyButton1, 3, 0);
            this.lyTable1.Controls.Add(this.lyCheckBox1, 1, 0);
            this.lyTable1.Controls.Add(this.lyButton3, 2, 0);
            this.lyTable1.Controls.Add(this.lyTextBox21, 5, 0);
            this.lyTable1.Controls.Add(this.lyButton4, 6, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(784, 26);
            this.lyTable1.TabIndex = 5;
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting2;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(191, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 20);
            this.lyButton1.TabIndex = 1;
            this.lyButton1.Text = "确定(&C)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyCheckBox1
            // 
            this.lyCheckBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lyCheckBox1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyCheckBox1.EapControlSet = eapControlSetting3;
            this.lyCheckBox1.IsShowThousandSymbol = false;
            this.lyCheckBox1.Location = new System.Drawing.Point(31, 3);
            this.lyCheckBox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.lyCheckBox1.Name = "lyCheckBox1";
            this.lyCheckBox1.Required = false;
            this.lyCheckBox1.Size = new System.Drawing.Size(74, 20);
            this.lyCheckBox1.TabIndex = 3;
            this.lyCheckBox1.Text = "全选";
            this.lyCheckBox1.Value = null;
            this.lyCheckBox1.CheckedChanged += new System.EventHandler(this.lyCheckBox1_CheckedChanged);
            // 
            // lyButton3
            // 
            this.lyButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton3.Click_date = new System.DateTime(((long)(0)));
            this.lyButton3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyButton3.EapControlSet = eapControlSetting4;
            this.lyButton3.Guid = "";
            this.lyButton3.Location = new System.Drawing.Point(111, 3);
            this.lyButton3.Name = "lyButton3";
            this.lyButton3.Size = new System.Drawing.Size(74, 20);
            this.lyButton3.TabIndex = 4;
            this.lyButton3.Text = "全部折叠";
            this.lyButton3.UseVisualStyleBackColor = true;
            this.lyButton3.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.Click += new System.EventHandler(this.lyButton3_Click);
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(351, 3);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(194, 20);
            this.lyTextBox21.TabIndex = 5;
            this.lyTextBox21.TextChanged += new System.EventHandler(this.lyTextBox21_TextChanged);
            // 
            // lyButton4
            // 
            this.lyButton4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton4.Click_date = new System.DateTime(((long)(0)));
            this.lyButton4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyButton4.EapControlSet = eapControlSetting5;
            this.lyButton4.Guid = "";
            this.lyButton4.Location = new System.Drawing.Point(551, 3);
            this.lyButton4.Name = "lyButton4";
            this.lyButton4.Size = new System.Drawing.Size(74, 20);
            this.lyButton4.TabIndex = 6;
            this.lyButton4.Text = "查找(&F)";
            this.lyButton4.UseVisualStyleBackColor = true;
            this.lyButton4.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.Click += new System.EventHandler(this.lyButton4_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(784, 536);
            this.panel1.TabIndex = 6;
            // 
            // CYVATRA_DealerProvince
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lyTable1);
            this.Name = "CYVATRA_DealerProvince";
            this.Text = "按省份选择专营店";
            this.Activated += new System.EventHandler(this.CYVATRA_DealerProvince_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CYVATRA_DealerProvince_FormClosed);
            this.Load += new System.EventHandler(this.CYVATRA_DealerProvince_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CYVATRA_DealerProvince_KeyDown);
            this.lyTable1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYCheckBox lyCheckBox1;
        private VELTALIX.Framework.Controls.LYButton lyButton3;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYButton lyButton4;
        private System.Windows.Forms.Panel panel1;
    }
}
