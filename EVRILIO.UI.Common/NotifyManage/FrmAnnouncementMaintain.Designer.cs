namespace EVRILIO.UI.Common.NotifyManage
{
    partial class FrmAnnouncementMaintain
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
            this.components = new System.ComponentModel.Container();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.txtTitle = new VELTALIX.Framework.Controls.LYTextBox2();
            this.htmlEditor1 = new WinHtmlEditor.HtmlEditor();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.winAttachment = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btnSave = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 2;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Controls.Add(this.txtTitle, 1, 0);
            this.lyTable1.Controls.Add(this.htmlEditor1, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 2);
            this.lyTable1.Controls.Add(this.winAttachment, 1, 2);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 0, 3);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 4;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(748, 446);
            this.lyTable1.TabIndex = 0;
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitle.DisplayName = "标题";
            this.txtTitle.Location = new System.Drawing.Point(83, 3);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Required = true;
            this.txtTitle.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTitle.Size = new System.Drawing.Size(662, 20);
            this.txtTitle.TabIndex = 1;
            // 
            // htmlEditor1
            // 
            this.htmlEditor1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.htmlEditor1.BodyInnerHTML = null;
            this.htmlEditor1.BodyInnerText = null;
            this.lyTable1.SetColumnSpan(this.htmlEditor1, 2);
            this.htmlEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlEditor1.EnterToBR = false;
            this.htmlEditor1.FontSize = WinHtmlEditor.FontSize.Three;
            this.htmlEditor1.Location = new System.Drawing.Point(3, 29);
            this.htmlEditor1.Name = "htmlEditor1";
            this.htmlEditor1.ShowStatusBar = false;
            this.htmlEditor1.ShowToolBar = true;
            this.htmlEditor1.ShowWb = true;
            this.htmlEditor1.Size = new System.Drawing.Size(742, 362);
            this.htmlEditor1.TabIndex = 7;
            this.htmlEditor1.WebBrowserShortcutsEnabled = true;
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
            this.lyLabel1.Location = new System.Drawing.Point(36, 401);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(41, 12);
            this.lyLabel1.TabIndex = 8;
            this.lyLabel1.Text = "附件：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "附件：";
            // 
            // winAttachment
            // 
            this.winAttachment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.winAttachment.Location = new System.Drawing.Point(83, 397);
            this.winAttachment.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.winAttachment.Name = "winAttachment";
            this.winAttachment.Size = new System.Drawing.Size(662, 20);
            this.winAttachment.TabIndex = 9;
            this.winAttachment.Value = null;
            this.winAttachment.Click += new System.EventHandler(this.winAttachment_Click);
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting2;
            this.lyLabel2.Location = new System.Drawing.Point(36, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(41, 12);
            this.lyLabel2.TabIndex = 10;
            this.lyLabel2.Text = "标题：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "标题：";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 3;
            this.lyTable1.SetColumnSpan(this.lyTable2, 2);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable2.Controls.Add(this.btnSave, 1, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(0, 420);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(748, 26);
            this.lyTable2.TabIndex = 11;
            // 
            // btnSave
            // 
            this.btnSave.Click_date = new System.DateTime(((long)(0)));
            this.btnSave.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.btnSave.EapControlSet = eapControlSetting3;
            this.btnSave.Guid = "";
            this.btnSave.Location = new System.Drawing.Point(327, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(94, 20);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "发布公告(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FrmAnnouncementMaintain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(748, 446);
            this.Controls.Add(this.lyTable1);
            this.DoubleBuffered = true;
            this.Name = "FrmAnnouncementMaintain";
            this.Text = "公告";
            this.Load += new System.EventHandler(this.FrmAnnouncementMaintain_Load);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYTextBox2 txtTitle;
        private WinHtmlEditor.HtmlEditor htmlEditor1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYSelectWindow winAttachment;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btnSave;
    }
}
