namespace EVRILIO.UI.Common.Dialog
{
    partial class CYVATRA_DealerQueryByProvince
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.Panel_DlrChoose = new VELTALIX.Framework.Controls.LYPanel();
            this.Panel_ControlsShow = new VELTALIX.Framework.Controls.LYPanel();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Choose = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Clear = new VELTALIX.Framework.Controls.LYButton();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Search = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_CodeOrName = new VELTALIX.Framework.Controls.LYTextBox2();
            this.Panel_ControlsShow.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyPanel1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel_DlrChoose
            // 
            this.Panel_DlrChoose.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel_DlrChoose.AutoScroll = true;
            this.Panel_DlrChoose.Location = new System.Drawing.Point(0, 29);
            this.Panel_DlrChoose.Name = "Panel_DlrChoose";
            this.Panel_DlrChoose.Size = new System.Drawing.Size(800, 411);
            this.Panel_DlrChoose.TabIndex = 0;
            // 
            // Panel_ControlsShow
            // 
            this.Panel_ControlsShow.Controls.Add(this.lyTable1);
            this.Panel_ControlsShow.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel_ControlsShow.Location = new System.Drawing.Point(0, 440);
            this.Panel_ControlsShow.Name = "Panel_ControlsShow";
            this.Panel_ControlsShow.Size = new System.Drawing.Size(800, 27);
            this.Panel_ControlsShow.TabIndex = 1;
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Controls.Add(this.btn_Choose, 1, 0);
            this.lyTable1.Controls.Add(this.btn_Clear, 2, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(800, 27);
            this.lyTable1.TabIndex = 0;
            // 
            // btn_Choose
            // 
            this.btn_Choose.Click_date = new System.DateTime(((long)(0)));
            this.btn_Choose.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btn_Choose.EapControlSet = eapControlSetting1;
            this.btn_Choose.Guid = "";
            this.btn_Choose.Location = new System.Drawing.Point(303, 3);
            this.btn_Choose.Name = "btn_Choose";
            this.btn_Choose.Size = new System.Drawing.Size(94, 21);
            this.btn_Choose.TabIndex = 0;
            this.btn_Choose.Text = "确定";
            this.btn_Choose.UseVisualStyleBackColor = true;
            this.btn_Choose.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Choose.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Choose.Click += new System.EventHandler(this.btn_Choose_Click);
            // 
            // btn_Clear
            // 
            this.btn_Clear.Click_date = new System.DateTime(((long)(0)));
            this.btn_Clear.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_Clear.EapControlSet = eapControlSetting2;
            this.btn_Clear.Guid = "";
            this.btn_Clear.Location = new System.Drawing.Point(403, 3);
            this.btn_Clear.Name = "btn_Clear";
            this.btn_Clear.Size = new System.Drawing.Size(94, 21);
            this.btn_Clear.TabIndex = 0;
            this.btn_Clear.Text = "全部清除";
            this.btn_Clear.UseVisualStyleBackColor = true;
            this.btn_Clear.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Clear.Click += new System.EventHandler(this.btn_Clear_Click);
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.lyTable2);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyPanel1.Location = new System.Drawing.Point(0, 0);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(800, 26);
            this.lyPanel1.TabIndex = 2;
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 5;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.Controls.Add(this.btn_Search, 3, 0);
            this.lyTable2.Controls.Add(this.lyLabel1, 1, 0);
            this.lyTable2.Controls.Add(this.txt_CodeOrName, 2, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(0, 0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(800, 26);
            this.lyTable2.TabIndex = 1;
            // 
            // btn_Search
            // 
            this.btn_Search.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Search.Click_date = new System.DateTime(((long)(0)));
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.btn_Search.EapControlSet = eapControlSetting3;
            this.btn_Search.Guid = "";
            this.btn_Search.Location = new System.Drawing.Point(473, 3);
            this.btn_Search.Name = "btn_Search";
            this.btn_Search.Size = new System.Drawing.Size(94, 20);
            this.btn_Search.TabIndex = 0;
            this.btn_Search.Text = "查找";
            this.btn_Search.UseVisualStyleBackColor = true;
            this.btn_Search.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Search.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Search.Click += new System.EventHandler(this.btn_Search_Click);
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyLabel1.AutoSize = true;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting4;
            this.lyLabel1.Location = new System.Drawing.Point(233, 0);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(114, 26);
            this.lyLabel1.TabIndex = 2;
            this.lyLabel1.Text = "专营店编码或简称：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lyLabel1.Value = "专营店编码或简称：";
            // 
            // txt_CodeOrName
            // 
            this.txt_CodeOrName.Location = new System.Drawing.Point(353, 3);
            this.txt_CodeOrName.Name = "txt_CodeOrName";
            this.txt_CodeOrName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_CodeOrName.Size = new System.Drawing.Size(114, 20);
            this.txt_CodeOrName.TabIndex = 3;
            // 
            // CYVATRA_DealerQueryByProvince
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 467);
            this.Controls.Add(this.lyPanel1);
            this.Controls.Add(this.Panel_ControlsShow);
            this.Controls.Add(this.Panel_DlrChoose);
            this.DoubleBuffered = true;
            this.Name = "CYVATRA_DealerQueryByProvince";
            this.Text = "选择专营店";
            this.Load += new System.EventHandler(this.CYVATRA_DealerQueryByProvince_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CYVATRA_DealerQueryByProvince_KeyPress);
            this.Panel_ControlsShow.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyPanel1.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYPanel Panel_DlrChoose;
        private VELTALIX.Framework.Controls.LYPanel Panel_ControlsShow;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYButton btn_Choose;
        private VELTALIX.Framework.Controls.LYButton btn_Clear;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Search;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_CodeOrName;
    }
}
