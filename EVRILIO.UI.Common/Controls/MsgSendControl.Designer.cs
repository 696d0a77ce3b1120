namespace EVRILIO.UI.Common.Controls
{
    partial class MsgSendControl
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.moduleList = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.moduleView = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 2;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 83F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17F));
            this.lyTable1.Controls.Add(this.moduleList, 0, 0);
            this.lyTable1.Controls.Add(this.moduleView, 1, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 1;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Size = new System.Drawing.Size(167, 25);
            this.lyTable1.TabIndex = 0;
            // 
            // moduleList
            // 
            this.moduleList.AutoCompletion = true;
            this.moduleList.AutoSelect = false;
            this.moduleList.DataSource = null;
            this.moduleList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleList.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Bottom;
            this.moduleList.IsValueDefault = false;
            this.moduleList.Location = new System.Drawing.Point(0, 0);
            this.moduleList.Margin = new System.Windows.Forms.Padding(0);
            this.moduleList.Name = "moduleList";
            this.moduleList.Size = new System.Drawing.Size(138, 20);
            this.moduleList.TabIndex = 0;
            this.moduleList.SelectedValueChanged += new System.EventHandler(this.moduleList_SelectedValueChanged);
            // 
            // moduleView
            // 
            this.moduleView.Click_date = new System.DateTime(((long)(0)));
            this.moduleView.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Common;
            this.moduleView.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.moduleView.EapControlSet = eapControlSetting3;
            this.moduleView.Guid = "";
            this.moduleView.Location = new System.Drawing.Point(138, 0);
            this.moduleView.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.moduleView.Name = "moduleView";
            this.moduleView.Size = new System.Drawing.Size(26, 25);
            this.moduleView.TabIndex = 1;
            this.moduleView.UseVisualStyleBackColor = true;
            this.moduleView.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.moduleView.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.moduleView.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // MsgSendControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lyTable1);
            this.Name = "MsgSendControl";
            this.Size = new System.Drawing.Size(167, 25);
            this.lyTable1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYCombox2 moduleList;
        private VELTALIX.Framework.Controls.LYButton moduleView;
    }
}
