namespace EVRILIO.UI.Common.DataHisRecord
{
    partial class HisDataSave
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.Txt_Name = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Save = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Close = new VELTALIX.Framework.Controls.LYButton();
            this.lblMessage = new VELTALIX.Framework.Controls.LYLabel();
            this.groupBox1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lyTable1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(397, 78);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "查询条件记录保存";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 2;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.Txt_Name, 1, 0);
            this.lyTable1.Controls.Add(this.lyTable2, 1, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(391, 58);
            this.lyTable1.TabIndex = 0;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lyLabel1.EapControlSet = new VELTALIX.Framework.Controls.EapControlSetting { FieldLength = -1, FieldName = "", FieldType = "", TableName = "" };
            this.lyLabel1.Location = new System.Drawing.Point(37, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(77, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "记录暂存名：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "记录暂存名：";
            // 
            // Txt_Name
            // 
            this.Txt_Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Txt_Name.Location = new System.Drawing.Point(120, 3);
            this.Txt_Name.Name = "Txt_Name";
            this.Txt_Name.Size = new System.Drawing.Size(268, 20);
            this.Txt_Name.TabIndex = 1;
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 3;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.btn_Save, 1, 0);
            this.lyTable2.Controls.Add(this.btn_Close, 2, 0);
            this.lyTable2.Controls.Add(this.lblMessage, 0, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(120, 29);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable2.Size = new System.Drawing.Size(268, 26);
            this.lyTable2.TabIndex = 2;
            // 
            // btn_Save
            // 
            this.btn_Save.Click_date = new System.DateTime(((long)(0)));
            this.btn_Save.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.btn_Save.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Save.EapControlSet = new VELTALIX.Framework.Controls.EapControlSetting { FieldLength = -1, FieldName = "", FieldType = "", TableName = "" };
            this.btn_Save.Guid = "";
            this.btn_Save.Location = new System.Drawing.Point(111, 3);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(74, 20);
            this.btn_Save.TabIndex = 0;
            this.btn_Save.Text = "保存";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // btn_Close
            // 
            this.btn_Close.Click_date = new System.DateTime(((long)(0)));
            this.btn_Close.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.btn_Close.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Close.EapControlSet = new VELTALIX.Framework.Controls.EapControlSetting { FieldLength = -1, FieldName = "", FieldType = "", TableName = "" };
            this.btn_Close.Guid = "";
            this.btn_Close.Location = new System.Drawing.Point(191, 3);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(74, 20);
            this.btn_Close.TabIndex = 1;
            this.btn_Close.Text = "关闭";
            this.btn_Close.UseVisualStyleBackColor = true;
            this.btn_Close.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Close.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblMessage.AutoSize = true;
            this.lblMessage.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.lblMessage.EapControlSet = new VELTALIX.Framework.Controls.EapControlSetting { FieldLength = -1, FieldName = "", FieldType = "", TableName = "" };
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Location = new System.Drawing.Point(105, 7);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMessage.Size = new System.Drawing.Size(0, 12);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMessage.Value = "";
            // 
            // HisDataSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 78);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "HisDataSave";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "查询条件保存";
            this.groupBox1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYTextBox2 Txt_Name;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYButton btn_Save;
        private VELTALIX.Framework.Controls.LYButton btn_Close;
        private VELTALIX.Framework.Controls.LYLabel lblMessage;
    }
}
