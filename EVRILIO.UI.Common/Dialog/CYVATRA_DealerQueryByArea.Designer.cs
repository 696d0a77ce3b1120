using System.Windows.Forms;

namespace EVRILIO.UI.Common.Dialog
{
    partial class CYVATRA_DealerQueryByArea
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
            this.components = new System.ComponentModel.Container();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting9 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting10 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.dlrType = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCheckBox1 = new VELTALIX.Framework.Controls.LYCheckBox();
            this.lyButton3 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton5 = new VELTALIX.Framework.Controls.LYButton();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton4 = new VELTALIX.Framework.Controls.LYButton();
            this.car_brand_code = new VELTALIX.Framework.Controls.LYDropDownList2();
            this.lyTable1.SuspendLayout();
            this.lyTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(0, 56);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(794, 417);
            this.panel1.TabIndex = 0;
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting1;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(83, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 20);
            this.lyButton1.TabIndex = 1;
            this.lyButton1.Text = "确定(&C)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyButton2
            // 
            this.lyButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton2.Click_date = new System.DateTime(((long)(0)));
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting2;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(163, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(74, 20);
            this.lyButton2.TabIndex = 2;
            this.lyButton2.Text = "退出(&E)";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 7;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.dlrType, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyCheckBox1, 0, 1);
            this.lyTable1.Controls.Add(this.lyButton3, 1, 1);
            this.lyTable1.Controls.Add(this.lyButton5, 4, 0);
            this.lyTable1.Controls.Add(this.lyTextBox21, 3, 1);
            this.lyTable1.Controls.Add(this.lyTable2, 4, 1);
            this.lyTable1.Controls.Add(this.car_brand_code, 1, 0);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable1.Size = new System.Drawing.Size(794, 55);
            this.lyTable1.TabIndex = 3;
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting3;
            this.lyLabel2.Location = new System.Drawing.Point(250, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(77, 12);
            this.lyLabel2.TabIndex = 9;
            this.lyLabel2.Text = "专营店类型：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "专营店类型：";
            // 
            // dlrType
            // 
            this.dlrType.AutoCompletion = true;
            this.dlrType.AutoSelect = false;
            this.dlrType.DataSource = null;
            this.dlrType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dlrType.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Fixed;
            this.dlrType.IsValueDefault = false;
            this.dlrType.Location = new System.Drawing.Point(333, 3);
            this.dlrType.MaxDropDownItems = ((short)(5));
            this.dlrType.Name = "dlrType";
            this.dlrType.Size = new System.Drawing.Size(144, 20);
            this.dlrType.TabIndex = 10;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting4;
            this.lyLabel1.Location = new System.Drawing.Point(12, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 7;
            this.lyLabel1.Text = "所属品牌：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "所属品牌：";
            // 
            // lyCheckBox1
            // 
            this.lyCheckBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lyCheckBox1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyCheckBox1.EapControlSet = eapControlSetting5;
            this.lyCheckBox1.IsShowThousandSymbol = false;
            this.lyCheckBox1.Location = new System.Drawing.Point(3, 30);
            this.lyCheckBox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.GeneralStyle;
            this.lyCheckBox1.Name = "lyCheckBox1";
            this.lyCheckBox1.Required = false;
            this.lyCheckBox1.Size = new System.Drawing.Size(54, 20);
            this.lyCheckBox1.TabIndex = 3;
            this.lyCheckBox1.Text = "全选";
            // 
            // lyCheckBox1.c1Button 
            // 
            this.lyCheckBox1.Value = null;
            this.lyCheckBox1.CheckedChanged += new System.EventHandler(this.lyCheckBox1_CheckedChanged);
            // 
            // lyButton3
            // 
            this.lyButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton3.Click_date = new System.DateTime(((long)(0)));
            this.lyButton3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyButton3.EapControlSet = eapControlSetting6;
            this.lyButton3.Guid = "";
            this.lyButton3.Location = new System.Drawing.Point(153, 30);
            this.lyButton3.Name = "lyButton3";
            this.lyButton3.Size = new System.Drawing.Size(74, 20);
            this.lyButton3.TabIndex = 4;
            this.lyButton3.Text = "全部折叠";
            this.lyButton3.UseVisualStyleBackColor = true;
            this.lyButton3.VisualStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton3.Click += new System.EventHandler(this.lyButton3_Click);
            // 
            // lyButton5
            // 
            this.lyButton5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton5.Click_date = new System.DateTime(((long)(0)));
            this.lyButton5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyButton5.EapControlSet = eapControlSetting7;
            this.lyButton5.Guid = "";
            this.lyButton5.Location = new System.Drawing.Point(483, 3);
            this.lyButton5.Name = "lyButton5";
            this.lyButton5.Size = new System.Drawing.Size(74, 21);
            this.lyButton5.TabIndex = 11;
            this.lyButton5.Text = "查询(&Q)";
            this.lyButton5.UseVisualStyleBackColor = true;
            this.lyButton5.VisualStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton5.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton5.Click += new System.EventHandler(this.lyButton5_Click);
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTextBox21.Location = new System.Drawing.Point(333, 31);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(144, 20);
            this.lyTextBox21.TabIndex = 5;
            this.lyTextBox21.TextChanged += new System.EventHandler(this.lyTextBox21_TextChanged);
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 4;
            this.lyTable1.SetColumnSpan(this.lyTable2, 3);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Controls.Add(this.lyButton4, 0, 0);
            this.lyTable2.Controls.Add(this.lyButton1, 1, 0);
            this.lyTable2.Controls.Add(this.lyButton2, 2, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(480, 27);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(314, 28);
            this.lyTable2.TabIndex = 12;
            // 
            // lyButton4
            // 
            this.lyButton4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton4.Click_date = new System.DateTime(((long)(0)));
            this.lyButton4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyButton4.EapControlSet = eapControlSetting8;
            this.lyButton4.Guid = "";
            this.lyButton4.Location = new System.Drawing.Point(3, 3);
            this.lyButton4.Name = "lyButton4";
            this.lyButton4.Size = new System.Drawing.Size(74, 20);
            this.lyButton4.TabIndex = 6;
            this.lyButton4.Text = "查找(&F)";
            this.lyButton4.UseVisualStyleBackColor = true;
            this.lyButton4.VisualStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton4.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Summer2008;
            this.lyButton4.Click += new System.EventHandler(this.lyButton4_Click);
            // 
            // car_brand_code
            // 
            this.car_brand_code.AutoBindType = VELTALIX.Framework.Controls.BindType.None;
            this.car_brand_code.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.car_brand_code.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.car_brand_code.AutoCompletion = false;
            this.car_brand_code.BindSQL = "";
            this.car_brand_code.CacheName = "";
            this.car_brand_code.CheckedItems = null;
            this.car_brand_code.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.AutoConnect;
            this.car_brand_code.DataSource = null;
            this.car_brand_code.DefaultText = "--请选择--";
            this.car_brand_code.DisplayMember = "sValue";
            this.car_brand_code.DisplayName = "";
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.car_brand_code.EapControlSet = eapControlSetting9;
            this.car_brand_code.FKConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Unknow;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.car_brand_code.FKEapControlSet = eapControlSetting10;
            this.car_brand_code.ImageVisible = VELTALIX.Framework.Controls.ImageVisibility.No;
            this.car_brand_code.Location = new System.Drawing.Point(83, 3);
            this.car_brand_code.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2010Silver;
            this.car_brand_code.MaxDropDownLength = 150;
            this.car_brand_code.Name = "car_brand_code";
            this.car_brand_code.ReadOnly = false;
            this.car_brand_code.Required = false;
            this.car_brand_code.SelectedIndex = -1;
            this.car_brand_code.Size = new System.Drawing.Size(144, 20);
            this.car_brand_code.TabIndex = 13;
            this.car_brand_code.TableName = "";
            this.car_brand_code.ValueMember = "sKey";
            this.car_brand_code.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // CYVATRA_DealerQueryByArea
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(794, 476);
            this.Controls.Add(this.lyTable1);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "CYVATRA_DealerQueryByArea";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "专营店选择";
            this.Activated += new System.EventHandler(this.CYVATRA_DealerQueryByArea_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CYVATRA_DealerQueryByArea_FormClosed);
            this.Load += new System.EventHandler(this.CYVATRA_DealerQueryByArea__Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CYVATRA_DealerQueryByArea_KeyDown);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYCheckBox lyCheckBox1;
        private VELTALIX.Framework.Controls.LYButton lyButton3;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYButton lyButton4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYCombox2 dlrType;
        private VELTALIX.Framework.Controls.LYButton lyButton5;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        /// <summary>
        /// 品牌列表
        /// </summary>
        private VELTALIX.Framework.Controls.LYDropDownList2 car_brand_code;
    }
}
