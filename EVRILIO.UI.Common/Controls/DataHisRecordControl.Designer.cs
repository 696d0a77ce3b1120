namespace EVRILIO.UI.Common.Controls
{
    partial class DataHisRecordControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源,为 true;否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.btn_Save = new VELTALIX.Framework.Controls.LYPictureBox();
            this.btn_Show = new VELTALIX.Framework.Controls.LYPictureBox();
            this.lyTable1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btn_Save)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_Show)).BeginInit();
            this.SuspendLayout();
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 2;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Controls.Add(this.btn_Show, 1, 0);
            this.lyTable1.Controls.Add(this.btn_Save, 0, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(50, 20);
            this.lyTable1.TabIndex = 0;
            // 
            // btn_Save
            // 
            this.btn_Save.BackgroundImage = global::EVRILIO.UI.Common.Properties.Resources.record_his;
            this.btn_Save.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_Save.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.btn_Save.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btn_Save.EapControlSet = eapControlSetting1;
            this.btn_Save.Location = new System.Drawing.Point(0, 0);
            this.btn_Save.Margin = new System.Windows.Forms.Padding(0);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(25, 20);
            this.btn_Save.TabIndex = 0;
            this.btn_Save.TabStop = false;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // btn_Show
            // 
            this.btn_Show.BackgroundImage = global::EVRILIO.UI.Common.Properties.Resources.get_his;
            this.btn_Show.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_Show.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            this.btn_Show.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_Show.EapControlSet = eapControlSetting2;
            this.btn_Show.Location = new System.Drawing.Point(25, 0);
            this.btn_Show.Margin = new System.Windows.Forms.Padding(0);
            this.btn_Show.Name = "btn_Show";
            this.btn_Show.Size = new System.Drawing.Size(25, 20);
            this.btn_Show.TabIndex = 1;
            this.btn_Show.TabStop = false;
            this.btn_Show.Click += new System.EventHandler(this.btn_Show_Click);
            // 
            // DataHisRecordControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lyTable1);
            this.Name = "DataHisRecordControl";
            this.Size = new System.Drawing.Size(50, 20);
            this.lyTable1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btn_Save)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_Show)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYPictureBox btn_Show;
        private VELTALIX.Framework.Controls.LYPictureBox btn_Save;
    }
}
