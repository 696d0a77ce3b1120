namespace EVRILIO.UI.Common.SystemManage
{
    public partial class FrmExample : CYVATRA_BaseForm
    {
        private void InitializeComponentPart3()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmExample));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting35 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting36 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting37 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting38 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting39 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting40 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting41 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting42 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting43 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting44 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting45 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting46 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting47 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting48 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting49 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting50 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting51 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting52 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting53 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting54 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting55 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting56 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyButton15.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyButton15, false);
            this.lyButton15.Click_date = new System.DateTime(((long)(0)));
            this.lyButton15.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting35.FieldLength = -1;
            eapControlSetting35.FieldName = "";
            eapControlSetting35.FieldType = "";
            eapControlSetting35.TableName = "";
            this.lyButton15.EapControlSet = eapControlSetting35;
            this.lyButton15.Guid = "";
            this.lyButton15.Location = new System.Drawing.Point(786, 34);
            this.lyButton15.Name = "lyButton15";
            this.lyFloatPager1.SetShowFloatPager(this.lyButton15, false);
            this.lyButton15.Size = new System.Drawing.Size(211, 23);
            this.lyButton15.TabIndex = 1;
            this.lyButton15.Text = "窗体加载事件";
            this.lyFloatPager1.SetUseAddButton(this.lyButton15, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyButton15, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyButton15, false);
            this.lyButton15.UseVisualStyleBackColor = true;
            this.lyButton15.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton15.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton15.Click += new System.EventHandler(this.lyButton15_Click);
            this.lyButton13.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyButton13, false);
            this.lyButton13.Click_date = new System.DateTime(((long)(0)));
            this.lyButton13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting36.FieldLength = -1;
            eapControlSetting36.FieldName = "";
            eapControlSetting36.FieldType = "";
            eapControlSetting36.TableName = "";
            this.lyButton13.EapControlSet = eapControlSetting36;
            this.lyButton13.Guid = "";
            this.lyButton13.Location = new System.Drawing.Point(786, 3);
            this.lyButton13.Name = "lyButton13";
            this.lyFloatPager1.SetShowFloatPager(this.lyButton13, false);
            this.lyButton13.Size = new System.Drawing.Size(211, 23);
            this.lyButton13.TabIndex = 0;
            this.lyButton13.Text = "按钮事件";
            this.lyFloatPager1.SetUseAddButton(this.lyButton13, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyButton13, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyButton13, false);
            this.lyButton13.UseVisualStyleBackColor = true;
            this.lyButton13.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton13.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton13.Click += new System.EventHandler(this.lyButton13_Click);
            // 
            // tabPage1
            // 
            this.lyAutoIndent1.SetAutoIndent(this.tabPage1, false);
            this.tabPage1.Controls.Add(this.lyTable8);
            this.tabPage1.Location = new System.Drawing.Point(4, 26);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.lyFloatPager1.SetShowFloatPager(this.tabPage1, false);
            this.tabPage1.Size = new System.Drawing.Size(1000, 333);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "等待记录转动";
            this.lyFloatPager1.SetUseAddButton(this.tabPage1, false);
            this.lyFloatPager1.SetUseDeleteButton(this.tabPage1, false);
            this.lyFloatPager1.SetUseOutputButton(this.tabPage1, false);
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lyTable8
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTable8, false);
            this.lyTable8.ColumnCount = 1;
            this.lyTable8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable8.Controls.Add(this.lyButton1, 0, 0);
            this.lyTable8.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable8.Location = new System.Drawing.Point(3, 3);
            this.lyTable8.Name = "lyTable8";
            this.lyTable8.RowCount = 1;
            this.lyTable8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.lyFloatPager1.SetShowFloatPager(this.lyTable8, false);
            this.lyTable8.Size = new System.Drawing.Size(186, 32);
            this.lyTable8.TabIndex = 1;
            this.lyFloatPager1.SetUseAddButton(this.lyTable8, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTable8, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTable8, false);
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyButton1, false);
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting37.FieldLength = -1;
            eapControlSetting37.FieldName = "";
            eapControlSetting37.FieldType = "";
            eapControlSetting37.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting37;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(3, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyFloatPager1.SetShowFloatPager(this.lyButton1, false);
            this.lyButton1.Size = new System.Drawing.Size(180, 23);
            this.lyButton1.TabIndex = 0;
            this.lyButton1.Text = "加载等待进度转动";
            this.lyFloatPager1.SetUseAddButton(this.lyButton1, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyButton1, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyButton1, false);
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // tabPage3
            // 
            this.lyAutoIndent1.SetAutoIndent(this.tabPage3, false);
            this.tabPage3.Controls.Add(this.lyFieldSet2);
            this.tabPage3.Controls.Add(this.lyFieldSet4);
            this.tabPage3.Controls.Add(this.lyFieldSet1);
            this.tabPage3.Location = new System.Drawing.Point(4, 26);
            this.tabPage3.Name = "tabPage3";
            this.lyFloatPager1.SetShowFloatPager(this.tabPage3, false);
            this.tabPage3.Size = new System.Drawing.Size(1000, 333);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "折叠隐藏";
            this.lyFloatPager1.SetUseAddButton(this.tabPage3, false);
            this.lyFloatPager1.SetUseDeleteButton(this.tabPage3, false);
            this.lyFloatPager1.SetUseOutputButton(this.tabPage3, false);
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // lyFieldSet2
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyFieldSet2, false);
            this.lyFieldSet2.BackColor = System.Drawing.Color.White;
            this.lyFieldSet2.Controls.Add(this.lyTable1);
            this.lyFieldSet2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyFieldSet2.Fold_Height = 49;
            this.lyFieldSet2.Fold_IsVisible = false;
            this.lyFieldSet2.ImageHidden = ((System.Drawing.Image)(resources.GetObject("lyFieldSet2.ImageHidden")));
            this.lyFieldSet2.ImageShow = ((System.Drawing.Image)(resources.GetObject("lyFieldSet2.ImageShow")));
            this.lyFieldSet2.IsShowTitle = true;
            this.lyFieldSet2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(180)))), ((int)(((byte)(166)))));
            this.lyFieldSet2.Location = new System.Drawing.Point(0, 199);
            this.lyFieldSet2.Name = "lyFieldSet2";
            this.lyFieldSet2.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.lyFloatPager1.SetShowFloatPager(this.lyFieldSet2, false);
            this.lyFieldSet2.Size = new System.Drawing.Size(192, 105);
            this.lyFieldSet2.TabIndex = 1003;
            this.lyFieldSet2.Tag = "";
            this.lyFieldSet2.Title = "客户信息";
            this.lyFloatPager1.SetUseAddButton(this.lyFieldSet2, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyFieldSet2, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyFieldSet2, false);
            // 
            // lyTable1
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTable1, false);
            this.lyTable1.ColumnCount = 8;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.Controls.Add(this.lyCombox1, 3, 0);
            this.lyTable1.Controls.Add(this.lyTextBox1, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel6, 0, 2);
            this.lyTable1.Controls.Add(this.lyCombox2, 1, 2);
            this.lyTable1.Controls.Add(this.lyCombox3, 2, 2);
            this.lyTable1.Controls.Add(this.lyTextBox2, 4, 2);
            this.lyTable1.Controls.Add(this.lyCombox4, 3, 2);
            this.lyTable1.Controls.Add(this.lyLabel7, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel8, 0, 1);
            this.lyTable1.Controls.Add(this.lyCombox5, 5, 0);
            this.lyTable1.Controls.Add(this.lyTextBox4, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel9, 6, 0);
            this.lyTable1.Controls.Add(this.lyTextBox5, 7, 0);
            this.lyTable1.Controls.Add(this.lyLabel10, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel11, 4, 1);
            this.lyTable1.Controls.Add(this.lyLabel12, 6, 1);
            this.lyTable1.Controls.Add(this.lyLabel17, 6, 2);
            this.lyTable1.Controls.Add(this.lyTextBox6, 3, 1);
            this.lyTable1.Controls.Add(this.lyTextBox12, 5, 1);
            this.lyTable1.Controls.Add(this.lyTextBox13, 7, 1);
            this.lyTable1.Controls.Add(this.lyTextBox14, 7, 2);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(10, 20);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyFloatPager1.SetShowFloatPager(this.lyTable1, false);
            this.lyTable1.Size = new System.Drawing.Size(172, 75);
            this.lyTable1.TabIndex = 1000;
            this.lyFloatPager1.SetUseAddButton(this.lyTable1, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTable1, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTable1, false);
            // 
            // lyCombox1
            // 
            this.lyCombox1.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox1, false);
            this.lyCombox1.AutoSize = false;
            this.lyCombox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox1.Caption = "";
            this.lyCombox1.CaptionHeight = 17;
            this.lyCombox1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox1.ColumnCaptionHeight = 18;
            this.lyCombox1.ColumnFooterHeight = 18;
            this.lyCombox1.ContentHeight = 16;
            this.lyCombox1.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting38.FieldLength = -1;
            eapControlSetting38.FieldName = "";
            eapControlSetting38.FieldType = "";
            eapControlSetting38.TableName = "";
            this.lyCombox1.EapControlSet = eapControlSetting38;
            this.lyCombox1.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox1.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox1.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox1.EditorHeight = 16;
            this.lyCombox1.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox1.Images"))));
            this.lyCombox1.IsSetShowAreaCol = true;
            this.lyCombox1.ItemHeight = 15;
            this.lyCombox1.Location = new System.Drawing.Point(63, 3);
            this.lyCombox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyCombox1.MatchEntryTimeout = ((long)(2000));
            this.lyCombox1.MaxDropDownItems = ((short)(5));
            this.lyCombox1.MaxLength = 32767;
            this.lyCombox1.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox1.Name = "lyCombox1";
            this.lyCombox1.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox1.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox1.ShowColCount = 1;
            this.lyCombox1.ShowColIndex = 1;
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox1, false);
            this.lyCombox1.Size = new System.Drawing.Size(18, 20);
            this.lyCombox1.TabIndex = 202;
            this.lyCombox1.Text = "lyCombox1";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox1, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox1, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox1, false);
            this.lyCombox1.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox1.PropBag = resources.GetString("lyCombox1.PropBag");
            // 
            // lyTextBox1
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox1, false);
            this.lyTextBox1.AutoSize = false;
            this.lyTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            this.lyTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting39.FieldLength = -1;
            eapControlSetting39.FieldName = "";
            eapControlSetting39.FieldType = "";
            eapControlSetting39.TableName = "";
            this.lyTextBox1.EapControlSet = eapControlSetting39;
            this.lyTextBox1.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(((((C1.Win.C1Input.FormatInfoInheritFlags.CustomFormat | C1.Win.C1Input.FormatInfoInheritFlags.NullText) 
            | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) 
            | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) 
            | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
            this.lyTextBox1.IsFormat = false;
            this.lyTextBox1.IsShowThousandSymbol = false;
            this.lyTextBox1.Location = new System.Drawing.Point(21, 3);
            this.lyTextBox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyTextBox1.Name = "lyTextBox1";
            this.lyTextBox1.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox1, false);
            this.lyTextBox1.Size = new System.Drawing.Size(18, 20);
            this.lyTextBox1.TabIndex = 201;
            this.lyTextBox1.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox1, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox1, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox1, false);
            this.lyTextBox1.Value = "lyTextBox1";
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel1, false);
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting40.FieldLength = -1;
            eapControlSetting40.FieldName = "";
            eapControlSetting40.FieldType = "";
            eapControlSetting40.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting40;
            this.lyLabel1.Location = new System.Drawing.Point(3, 0);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel1, false);
            this.lyLabel1.Size = new System.Drawing.Size(12, 26);
            this.lyLabel1.TabIndex = 999;
            this.lyLabel1.Text = "客户姓名：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel1, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel1, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel1, false);
            this.lyLabel1.Value = "客户姓名：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel2, false);
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting41.FieldLength = -1;
            eapControlSetting41.FieldName = "";
            eapControlSetting41.FieldType = "";
            eapControlSetting41.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting41;
            this.lyLabel2.Location = new System.Drawing.Point(45, 0);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel2, false);
            this.lyLabel2.Size = new System.Drawing.Size(12, 26);
            this.lyLabel2.TabIndex = 999;
            this.lyLabel2.Text = "客户性别：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel2, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel2, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel2, false);
            this.lyLabel2.Value = "客户性别：";
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel6, false);
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting42.FieldLength = -1;
            eapControlSetting42.FieldName = "";
            eapControlSetting42.FieldType = "";
            eapControlSetting42.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting42;
            this.lyLabel6.Location = new System.Drawing.Point(3, 52);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel6, false);
            this.lyLabel6.Size = new System.Drawing.Size(12, 26);
            this.lyLabel6.TabIndex = 999;
            this.lyLabel6.Text = "联系地址：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel6, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel6, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel6, false);
            this.lyLabel6.Value = "联系地址：";
            // 
            // lyCombox2
            // 
            this.lyCombox2.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox2, false);
            this.lyCombox2.AutoSize = false;
            this.lyCombox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox2.Caption = "";
            this.lyCombox2.CaptionHeight = 17;
            this.lyCombox2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox2.ColumnCaptionHeight = 18;
            this.lyCombox2.ColumnFooterHeight = 18;
            this.lyCombox2.ContentHeight = 16;
            this.lyCombox2.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting43.FieldLength = -1;
            eapControlSetting43.FieldName = "";
            eapControlSetting43.FieldType = "";
            eapControlSetting43.TableName = "";
            this.lyCombox2.EapControlSet = eapControlSetting43;
            this.lyCombox2.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox2.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox2.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox2.EditorHeight = 16;
            this.lyCombox2.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox2.Images"))));
            this.lyCombox2.IsSetShowAreaCol = true;
            this.lyCombox2.ItemHeight = 15;
            this.lyCombox2.Location = new System.Drawing.Point(21, 55);
            this.lyCombox2.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyCombox2.MatchEntryTimeout = ((long)(2000));
            this.lyCombox2.MaxDropDownItems = ((short)(5));
            this.lyCombox2.MaxLength = 32767;
            this.lyCombox2.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox2.Name = "lyCombox2";
            this.lyCombox2.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox2.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox2.ShowColCount = 1;
            this.lyCombox2.ShowColIndex = 1;
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox2, false);
            this.lyCombox2.Size = new System.Drawing.Size(18, 20);
            this.lyCombox2.TabIndex = 209;
            this.lyCombox2.Text = "lyCombox2";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox2, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox2, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox2, false);
            this.lyCombox2.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox2.PropBag = resources.GetString("lyCombox2.PropBag");
            // 
            // lyCombox3
            // 
            this.lyCombox3.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox3, false);
            this.lyCombox3.AutoSize = false;
            this.lyCombox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox3.Caption = "";
            this.lyCombox3.CaptionHeight = 17;
            this.lyCombox3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox3.ColumnCaptionHeight = 18;
            this.lyCombox3.ColumnFooterHeight = 18;
            this.lyCombox3.ContentHeight = 16;
            this.lyCombox3.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox3.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting44.FieldLength = -1;
            eapControlSetting44.FieldName = "";
            eapControlSetting44.FieldType = "";
            eapControlSetting44.TableName = "";
            this.lyCombox3.EapControlSet = eapControlSetting44;
            this.lyCombox3.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox3.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox3.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox3.EditorHeight = 16;
            this.lyCombox3.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox3.Images"))));
            this.lyCombox3.IsSetShowAreaCol = true;
            this.lyCombox3.ItemHeight = 15;
            this.lyCombox3.Location = new System.Drawing.Point(45, 55);
            this.lyCombox3.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyCombox3.MatchEntryTimeout = ((long)(2000));
            this.lyCombox3.MaxDropDownItems = ((short)(5));
            this.lyCombox3.MaxLength = 32767;
            this.lyCombox3.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox3.Name = "lyCombox3";
            this.lyCombox3.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox3.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox3.ShowColCount = 1;
            this.lyCombox3.ShowColIndex = 1;
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox3, false);
            this.lyCombox3.Size = new System.Drawing.Size(12, 20);
            this.lyCombox3.TabIndex = 210;
            this.lyCombox3.Text = "lyCombox3";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox3, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox3, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox3, false);
            this.lyCombox3.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox3.PropBag = resources.GetString("lyCombox3.PropBag");
            // 
            // lyTextBox2
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox2, false);
            this.lyTextBox2.AutoSize = false;
            this.lyTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTable1.SetColumnSpan(this.lyTextBox2, 2);
            this.lyTextBox2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            this.lyTextBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting45.FieldLength = -1;
            eapControlSetting45.FieldName = "";
            eapControlSetting45.FieldType = "";
            eapControlSetting45.TableName = "";
            this.lyTextBox2.EapControlSet = eapControlSetting45;
            this.lyTextBox2.IsFormat = false;
            this.lyTextBox2.IsShowThousandSymbol = false;
            this.lyTextBox2.Location = new System.Drawing.Point(87, 55);
            this.lyTextBox2.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyTextBox2.Name = "lyTextBox2";
            this.lyTextBox2.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox2, false);
            this.lyTextBox2.Size = new System.Drawing.Size(36, 20);
            this.lyTextBox2.TabIndex = 212;
            this.lyTextBox2.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox2, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox2, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox2, false);
            this.lyTextBox2.Value = "lyTextBox1";
            // 
            // lyCombox4
            // 
            this.lyCombox4.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox4, false);
            this.lyCombox4.AutoSize = false;
            this.lyCombox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox4.Caption = "";
            this.lyCombox4.CaptionHeight = 17;
            this.lyCombox4.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox4.ColumnCaptionHeight = 18;
            this.lyCombox4.ColumnFooterHeight = 18;
            this.lyCombox4.ContentHeight = 16;
            this.lyCombox4.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox4.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting46.FieldLength = -1;
            eapControlSetting46.FieldName = "";
            eapControlSetting46.FieldType = "";
            eapControlSetting46.TableName = "";
            this.lyCombox4.EapControlSet = eapControlSetting46;
            this.lyCombox4.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox4.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox4.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox4.EditorHeight = 16;
            this.lyCombox4.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox4.Images"))));
            this.lyCombox4.IsSetShowAreaCol = true;
            this.lyCombox4.ItemHeight = 15;
            this.lyCombox4.Location = new System.Drawing.Point(63, 55);
            this.lyCombox4.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyCombox4.MatchEntryTimeout = ((long)(2000));
            this.lyCombox4.MaxDropDownItems = ((short)(5));
            this.lyCombox4.MaxLength = 32767;
            this.lyCombox4.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox4.Name = "lyCombox4";
            this.lyCombox4.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox4.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox4.ShowColCount = 1;
            this.lyCombox4.ShowColIndex = 1;
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox4, false);
            this.lyCombox4.Size = new System.Drawing.Size(18, 20);
            this.lyCombox4.TabIndex = 211;
            this.lyCombox4.Text = "lyCombox4";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox4, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox4, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox4, false);
            this.lyCombox4.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox4.PropBag = resources.GetString("lyCombox4.PropBag");
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel7, false);
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting47.FieldLength = -1;
            eapControlSetting47.FieldName = "";
            eapControlSetting47.FieldType = "";
            eapControlSetting47.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting47;
            this.lyLabel7.Location = new System.Drawing.Point(87, 0);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel7, false);
            this.lyLabel7.Size = new System.Drawing.Size(12, 26);
            this.lyLabel7.TabIndex = 999;
            this.lyLabel7.Text = "证件类型：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel7, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel7, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel7, false);
            this.lyLabel7.Value = "证件类型：";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel8, false);
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting48.FieldLength = -1;
            eapControlSetting48.FieldName = "";
            eapControlSetting48.FieldType = "";
            eapControlSetting48.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting48;
            this.lyLabel8.Location = new System.Drawing.Point(3, 26);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel8, false);
            this.lyLabel8.Size = new System.Drawing.Size(12, 26);
            this.lyLabel8.TabIndex = 999;
            this.lyLabel8.Text = "手机号：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel8, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel8, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel8, false);
            this.lyLabel8.Value = "手机号：";
            // 
            // lyCombox5
            // 
            this.lyCombox5.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox5, false);
            this.lyCombox5.AutoSize = false;
            this.lyCombox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox5.Caption = "";
            this.lyCombox5.CaptionHeight = 17;
            this.lyCombox5.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox5.ColumnCaptionHeight = 18;
            this.lyCombox5.ColumnFooterHeight = 18;
            this.lyCombox5.ContentHeight = 16;
            this.lyCombox5.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox5.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting49.FieldLength = -1;
            eapControlSetting49.FieldName = "";
            eapControlSetting49.FieldType = "";
            eapControlSetting49.TableName = "";
            this.lyCombox5.EapControlSet = eapControlSetting49;
            this.lyCombox5.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox5.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox5.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox5.EditorHeight = 16;
            this.lyCombox5.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox5.Images"))));
            this.lyCombox5.IsSetShowAreaCol = true;
            this.lyCombox5.ItemHeight = 15;
            this.lyCombox5.Location = new System.Drawing.Point(105, 3);
            this.lyCombox5.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyCombox5.MatchEntryTimeout = ((long)(2000));
            this.lyCombox5.MaxDropDownItems = ((short)(5));
            this.lyCombox5.MaxLength = 32767;
            this.lyCombox5.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox5.Name = "lyCombox5";
            this.lyCombox5.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox5.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox5.ShowColCount = 1;
            this.lyCombox5.ShowColIndex = 1;
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox5, false);
            this.lyCombox5.Size = new System.Drawing.Size(18, 20);
            this.lyCombox5.TabIndex = 203;
            this.lyCombox5.Text = "lyCombox5";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox5, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox5, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox5, false);
            this.lyCombox5.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox5.PropBag = resources.GetString("lyCombox5.PropBag");
            // 
            // lyTextBox4
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox4, false);
            this.lyTextBox4.AutoSize = false;
            this.lyTextBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            this.lyTextBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting50.FieldLength = -1;
            eapControlSetting50.FieldName = "";
            eapControlSetting50.FieldType = "";
            eapControlSetting50.TableName = "";
            this.lyTextBox4.EapControlSet = eapControlSetting50;
            this.lyTextBox4.IsFormat = false;
            this.lyTextBox4.IsShowThousandSymbol = false;
            this.lyTextBox4.Location = new System.Drawing.Point(21, 29);
            this.lyTextBox4.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyTextBox4.Name = "lyTextBox4";
            this.lyTextBox4.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox4, false);
            this.lyTextBox4.Size = new System.Drawing.Size(18, 20);
            this.lyTextBox4.TabIndex = 205;
            this.lyTextBox4.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox4, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox4, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox4, false);
            this.lyTextBox4.Value = "lyTextBox1";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel9, false);
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting51.FieldLength = -1;
            eapControlSetting51.FieldName = "";
            eapControlSetting51.FieldType = "";
            eapControlSetting51.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting51;
            this.lyLabel9.Location = new System.Drawing.Point(129, 0);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel9, false);
            this.lyLabel9.Size = new System.Drawing.Size(12, 26);
            this.lyLabel9.TabIndex = 999;
            this.lyLabel9.Text = "证件号码：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel9, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel9, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel9, false);
            this.lyLabel9.Value = "证件号码：";
            // 
            // lyTextBox5
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox5, false);
            this.lyTextBox5.AutoSize = false;
            this.lyTextBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            this.lyTextBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting52.FieldLength = -1;
            eapControlSetting52.FieldName = "";
            eapControlSetting52.FieldType = "";
            eapControlSetting52.TableName = "";
            this.lyTextBox5.EapControlSet = eapControlSetting52;
            this.lyTextBox5.IsFormat = false;
            this.lyTextBox5.IsShowThousandSymbol = false;
            this.lyTextBox5.Location = new System.Drawing.Point(147, 3);
            this.lyTextBox5.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.TagContext;
            this.lyTextBox5.Name = "lyTextBox5";
            this.lyTextBox5.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox5, false);
            this.lyTextBox5.Size = new System.Drawing.Size(22, 20);
            this.lyTextBox5.TabIndex = 204;
            this.lyTextBox5.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox5, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox5, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox5, false);
            this.lyTextBox5.Value = "lyTextBox1";
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel10, false);
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting53.FieldLength = -1;
            eapControlSetting53.FieldName = "";
            eapControlSetting53.FieldType = "";
            eapControlSetting53.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting53;
            this.lyLabel10.Location = new System.Drawing.Point(45, 26);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel10, false);
            this.lyLabel10.Size = new System.Drawing.Size(12, 26);
            this.lyLabel10.TabIndex = 999;
            this.lyLabel10.Text = "公司电话：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel10, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel10, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel10, false);
            this.lyLabel10.Value = "公司电话：";
            // 
            // lyLabel11
            // 
            this.lyLabel11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel11, false);
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting54.FieldLength = -1;
            eapControlSetting54.FieldName = "";
            eapControlSetting54.FieldType = "";
            eapControlSetting54.TableName = "";
            this.lyLabel11.EapControlSet = eapControlSetting54;
            this.lyLabel11.Location = new System.Drawing.Point(87, 26);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel11, false);
            this.lyLabel11.Size = new System.Drawing.Size(12, 26);
            this.lyLabel11.TabIndex = 999;
            this.lyLabel11.Text = "传真：";
            this.lyLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel11, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel11, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel11, false);
            this.lyLabel11.Value = "传真：";
            // 
            // lyLabel12
            // 
            this.lyLabel12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel12, false);
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting55.FieldLength = -1;
            eapControlSetting55.FieldName = "";
            eapControlSetting55.FieldType = "";
            eapControlSetting55.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting55;
            this.lyLabel12.Location = new System.Drawing.Point(129, 26);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel12, false);
            this.lyLabel12.Size = new System.Drawing.Size(12, 26);
            this.lyLabel12.TabIndex = 999;
            this.lyLabel12.Text = "Email：";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel12, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel12, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel12, false);
            this.lyLabel12.Value = "Email：";
            // 
            // lyLabel17
            // 
            this.lyLabel17.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel17, false);
            this.lyLabel17.AutoSize = true;
            this.lyLabel17.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            eapControlSetting56.FieldLength = -1;
            eapControlSetting56.FieldName = "";
            eapControlSetting56.FieldType = "";
            eapControlSetting56.TableName = "";
            this.lyLabel17.EapControlSet = eapControlSetting56;
            this.lyLabel17.Location = new System.Drawing.Point(129, 52);
            this.lyLabel17.Name = "lyLabel17";
            this.lyLabel17.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel17, false);
            this.lyLabel17.Size = new System.Drawing.Size(12, 26);
            this.lyLabel17.TabIndex = 999;
            this.lyLabel17.Text = "邮编：";
            this.lyLabel17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel17, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel17, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel17, false);
            this.lyLabel17.Value = "邮编：";
            // 
            // lyTextBox6
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox6, false);
            this.lyTextBox6.AutoSize = false;
            this.lyTextBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.ConstConnection;
            this.lyTextBox6.Dock = System.Windows.Forms.DockStyle.Fill;
        }
    }
}
