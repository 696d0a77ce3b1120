using VELTALIX.Framework.Controls;
namespace EVRILIO.UI.Common.FileUpLoad
{
    partial class FrmSettingImage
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox21 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyPictureBox1 = new VELTALIX.Framework.Controls.LYPictureBox();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            ((System.Windows.Forms.Control)this.lyTable1).SuspendLayout();
            ((System.Windows.Forms.Control)this.lyGroupBox1).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyPictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 5;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Controls.Add(this.lyButton2, 3, 0);
            this.lyTable1.Controls.Add(this.lyButton1, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyCombox21, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 4, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(616, 28);
            this.lyTable1.TabIndex = 0;
            // 
            // lyButton2
            // 
            this.lyButton2.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.lyButton2.Click_date = new System.DateTime(((long)(0)));
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.空;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting1;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(313, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(74, 22);
            this.lyButton2.TabIndex = 1;
            this.lyButton2.Text = "设置为主图";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.空;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting2;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(233, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 22);
            this.lyButton1.TabIndex = 0;
            this.lyButton1.Text = "浏览图片";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.空;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting3;
            this.lyLabel1.Location = new System.Drawing.Point(12, 8);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 2;
            this.lyLabel1.Text = "所属品牌：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "所属品牌：";
            // 
            // lyCombox21
            // 
            this.lyCombox21.AutoCompletion = true;
            this.lyCombox21.AutoSelect = false;
            this.lyCombox21.DataSource = null;
            this.lyCombox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox21.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.lyCombox21.IsValueDefault = false;
            this.lyCombox21.Location = new System.Drawing.Point(83, 3);
            this.lyCombox21.MaxDropDownItems = ((short)(5));
            this.lyCombox21.Name = "lyCombox21";
            this.lyCombox21.Size = new System.Drawing.Size(144, 20);
            this.lyCombox21.TabIndex = 3;
            this.lyCombox21.Text = "lyCombox21";
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyPictureBox1);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 28);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(616, 234);
            this.lyGroupBox1.TabIndex = 1;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "图片预览";
            // 
            // lyPictureBox1
            // 
            this.lyPictureBox1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Image;
            this.lyPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyPictureBox1.EapControlSet = eapControlSetting4;
            this.lyPictureBox1.Location = new System.Drawing.Point(3, 17);
            this.lyPictureBox1.Name = "lyPictureBox1";
            this.lyPictureBox1.Size = new System.Drawing.Size(610, 214);
            this.lyPictureBox1.TabIndex = 0;
            this.lyPictureBox1.TabStop = false;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.空;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting5;
            this.lyLabel2.ForeColor = System.Drawing.Color.Red;
            this.lyLabel2.Location = new System.Drawing.Point(393, 8);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(119, 12);
            this.lyLabel2.TabIndex = 4;
            this.lyLabel2.Text = "主图分辨率为760*360";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "主图分辨率为760*360";
            // 
            // FrmSettingImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 262);
            this.Controls.Add(this.lyGroupBox1);
            this.Controls.Add(this.lyTable1);
            this.DoubleBuffered = true;
            this.Name = "FrmSettingImage";
            this.Text = "主图设置";
            this.Load += new System.EventHandler(this.FrmSettingImage_Load);
            ((System.Windows.Forms.Control)this.lyTable1).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.lyTable1).PerformLayout();
            ((System.Windows.Forms.Control)this.lyGroupBox1).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyPictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYPictureBox lyPictureBox1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYCombox2 lyCombox21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;

    }
}
