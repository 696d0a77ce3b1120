namespace EVRILIO.UI.Common
{
    partial class CYVATRACalenderEdit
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox1 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox2 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyDateEdit21 = new VELTALIX.Framework.Controls.LYDateEdit2();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyDateEdit22 = new VELTALIX.Framework.Controls.LYDateEdit2();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox2)).BeginInit();
            this.SuspendLayout();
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
            this.lyLabel1.Location = new System.Drawing.Point(12, 10);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(41, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "主题：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "主题：";
            // 
            // lyTextBox1
            // 
            this.lyTextBox1.AutoSize = false;
            this.lyTextBox1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyTextBox1.EapControlSet = eapControlSetting2;
            this.lyTextBox1.IsFormat = false;
            this.lyTextBox1.IsShowThousandSymbol = false;
            this.lyTextBox1.Location = new System.Drawing.Point(56, 10);
            this.lyTextBox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.ControlDefaultStyle;
            this.lyTextBox1.Name = "lyTextBox1";
            this.lyTextBox1.Required = false;
            this.lyTextBox1.Size = new System.Drawing.Size(357, 21);
            this.lyTextBox1.TabIndex = 1;
            this.lyTextBox1.Tag = null;
            this.lyTextBox1.Value = "";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting3;
            this.lyLabel2.Location = new System.Drawing.Point(14, 71);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "描述：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "描述：";
            // 
            // lyTextBox2
            // 
            this.lyTextBox2.AutoSize = false;
            this.lyTextBox2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyTextBox2.EapControlSet = eapControlSetting4;
            this.lyTextBox2.IsFormat = false;
            this.lyTextBox2.IsShowThousandSymbol = false;
            this.lyTextBox2.Location = new System.Drawing.Point(56, 67);
            this.lyTextBox2.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.ControlDefaultStyle;
            this.lyTextBox2.Multiline = true;
            this.lyTextBox2.Name = "lyTextBox2";
            this.lyTextBox2.Required = false;
            this.lyTextBox2.Size = new System.Drawing.Size(357, 158);
            this.lyTextBox2.TabIndex = 3;
            this.lyTextBox2.Tag = null;
            this.lyTextBox2.Value = "";
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting5;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(338, 228);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(75, 23);
            this.lyButton1.TabIndex = 4;
            this.lyButton1.Text = "保存";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting6;
            this.lyLabel3.Location = new System.Drawing.Point(13, 35);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(41, 12);
            this.lyLabel3.TabIndex = 5;
            this.lyLabel3.Text = "日期：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "日期：";
            // 
            // lyDateEdit21
            // 
            this.lyDateEdit21.Location = new System.Drawing.Point(56, 34);
            this.lyDateEdit21.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyDateEdit21.Name = "lyDateEdit21";
            this.lyDateEdit21.Size = new System.Drawing.Size(150, 20);
            this.lyDateEdit21.TabIndex = 6;
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting7;
            this.lyLabel4.Location = new System.Drawing.Point(212, 42);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(17, 12);
            this.lyLabel4.TabIndex = 7;
            this.lyLabel4.Text = "至";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "至";
            // 
            // lyDateEdit22
            // 
            this.lyDateEdit22.Location = new System.Drawing.Point(234, 34);
            this.lyDateEdit22.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyDateEdit22.Name = "lyDateEdit22";
            this.lyDateEdit22.Size = new System.Drawing.Size(173, 20);
            this.lyDateEdit22.TabIndex = 8;
            // 
            // CYVATRACalenderEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 340);
            this.Controls.Add(this.lyDateEdit22);
            this.Controls.Add(this.lyLabel4);
            this.Controls.Add(this.lyDateEdit21);
            this.Controls.Add(this.lyLabel3);
            this.Controls.Add(this.lyButton1);
            this.Controls.Add(this.lyTextBox2);
            this.Controls.Add(this.lyLabel2);
            this.Controls.Add(this.lyTextBox1);
            this.Controls.Add(this.lyLabel1);
            this.Name = "CYVATRACalenderEdit";
            this.Text = "CYVATRACalenderEdit";
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox2;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYDateEdit2 lyDateEdit21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYDateEdit2 lyDateEdit22;
    }
}
