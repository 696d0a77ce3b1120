namespace EVRILIO.UI.Common.SystemManage
{
    partial class FrmExample
    {
        /// <summary>
        /// Grid columns alternate 11% label and 14% field widths: 4 × 25% = 100%.
        /// </summary>
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmExample));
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting11 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting12 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting13 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting14 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting15 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting16 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting17 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting18 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting19 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting20 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting21 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting22 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting23 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting24 = new VELTALIX.Framework.Controls.EapControlSetting();
            // 
            // lyTextBox30
            // 
            this.lyTextBox30.IsShowThousandSymbol = false;
            this.lyTextBox30.Location = new System.Drawing.Point(105, 29);
            this.lyTextBox30.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox30.Name = "lyTextBox30";
            this.lyTextBox30.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox30, false);
            this.lyTextBox30.Size = new System.Drawing.Size(18, 20);
            this.lyTextBox30.TabIndex = 207;
            this.lyTextBox30.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox30, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox30, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox30, false);
            this.lyTextBox30.Value = "lyTextBox1";
            // 
            // lyTextBox31
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox31, false);
            this.lyTextBox31.AutoSize = false;
            this.lyTextBox31.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox31.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox31.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyTextBox31.EapControlSet = eapControlSetting1;
            this.lyTextBox31.IsFormat = false;
            this.lyTextBox31.IsShowThousandSymbol = false;
            this.lyTextBox31.Location = new System.Drawing.Point(147, 29);
            this.lyTextBox31.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox31.Name = "lyTextBox31";
            this.lyTextBox31.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox31, false);
            this.lyTextBox31.Size = new System.Drawing.Size(22, 20);
            this.lyTextBox31.TabIndex = 208;
            this.lyTextBox31.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox31, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox31, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox31, false);
            this.lyTextBox31.Value = "lyTextBox1";
            // 
            // lyTextBox32
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox32, false);
            this.lyTextBox32.AutoSize = false;
            this.lyTextBox32.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox32.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox32.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyTextBox32.EapControlSet = eapControlSetting2;
            this.lyTextBox32.IsFormat = false;
            this.lyTextBox32.IsShowThousandSymbol = false;
            this.lyTextBox32.Location = new System.Drawing.Point(147, 55);
            this.lyTextBox32.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox32.Name = "lyTextBox32";
            this.lyTextBox32.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox32, false);
            this.lyTextBox32.Size = new System.Drawing.Size(22, 20);
            this.lyTextBox32.TabIndex = 213;
            this.lyTextBox32.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox32, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox32, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox32, false);
            this.lyTextBox32.Value = "lyTextBox1";
            // 
            // lyFieldSet1
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyFieldSet1, false);
            this.lyFieldSet1.BackColor = System.Drawing.Color.White;
            this.lyFieldSet1.Controls.Add(this.lyTable4);
            this.lyFieldSet1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyFieldSet1.ImageHidden = ((System.Drawing.Image)(resources.GetObject("lyFieldSet1.ImageHidden")));
            this.lyFieldSet1.ImageShow = ((System.Drawing.Image)(resources.GetObject("lyFieldSet1.ImageShow")));
            this.lyFieldSet1.IS_WebStyle = true;
            this.lyFieldSet1.Location = new System.Drawing.Point(0, 0);
            this.lyFieldSet1.Name = "lyFieldSet1";
            this.lyFieldSet1.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.lyFloatPager1.SetShowFloatPager(this.lyFieldSet1, false);
            this.lyFieldSet1.Size = new System.Drawing.Size(192, 94);
            this.lyFieldSet1.TabIndex = 0;
            this.lyFloatPager1.SetUseAddButton(this.lyFieldSet1, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyFieldSet1, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyFieldSet1, false);
            // 
            // lyTable4
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTable4, false);
            this.lyTable4.ColumnCount = 8;
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable4.Controls.Add(this.lyCombox7, 3, 0);
            this.lyTable4.Controls.Add(this.lyTextBox8, 1, 0);
            this.lyTable4.Controls.Add(this.lyLabel5, 0, 0);
            this.lyTable4.Controls.Add(this.lyLabel3, 2, 0);
            this.lyTable4.Controls.Add(this.lyLabel16, 0, 2);
            this.lyTable4.Controls.Add(this.lyCombox9, 1, 2);
            this.lyTable4.Controls.Add(this.lyCombox10, 2, 2);
            this.lyTable4.Controls.Add(this.lyTextBox11, 4, 2);
            this.lyTable4.Controls.Add(this.lyCombox11, 3, 2);
            this.lyTable4.Controls.Add(this.lyLabel14, 4, 0);
            this.lyTable4.Controls.Add(this.lyLabel13, 0, 1);
            this.lyTable4.Controls.Add(this.lyCombox8, 5, 0);
            this.lyTable4.Controls.Add(this.lyTextBox9, 1, 1);
            this.lyTable4.Controls.Add(this.lyLabel15, 6, 0);
            this.lyTable4.Controls.Add(this.lyTextBox10, 7, 0);
            this.lyTable4.Controls.Add(this.lyLabel4, 2, 1);
            this.lyTable4.Controls.Add(this.lyLabel29, 4, 1);
            this.lyTable4.Controls.Add(this.lyLabel30, 6, 1);
            this.lyTable4.Controls.Add(this.lyLabel31, 6, 2);
            this.lyTable4.Controls.Add(this.lyTextBox3, 3, 1);
            this.lyTable4.Controls.Add(this.lyTextBox7, 5, 1);
            this.lyTable4.Controls.Add(this.lyTextBox15, 7, 1);
            this.lyTable4.Controls.Add(this.lyTextBox22, 7, 2);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable4.Location = new System.Drawing.Point(0, 15);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 3;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyFloatPager1.SetShowFloatPager(this.lyTable4, false);
            this.lyTable4.Size = new System.Drawing.Size(1000, 79);
            this.lyTable4.TabIndex = 1001;
            this.lyFloatPager1.SetUseAddButton(this.lyTable4, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTable4, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTable4, false);
            // 
            // lyCombox7
            // 
            this.lyCombox7.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox7, false);
            this.lyCombox7.AutoSize = false;
            this.lyCombox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox7.Caption = "";
            this.lyCombox7.CaptionHeight = 17;
            this.lyCombox7.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox7.ColumnCaptionHeight = 18;
            this.lyCombox7.ColumnFooterHeight = 18;
            this.lyCombox7.ContentHeight = 16;
            this.lyCombox7.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox7.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyCombox7.EapControlSet = eapControlSetting3;
            this.lyCombox7.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox7.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox7.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox7.EditorHeight = 16;
            this.lyCombox7.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox7.Images"))));
            this.lyCombox7.IsSetShowAreaCol = true;
            this.lyCombox7.ItemHeight = 15;
            this.lyCombox7.Location = new System.Drawing.Point(363, 3);
            this.lyCombox7.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyCombox7.MatchEntryTimeout = ((long)(2000));
            this.lyCombox7.MaxDropDownItems = ((short)(5));
            this.lyCombox7.MaxLength = 32767;
            this.lyCombox7.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox7.Name = "lyCombox7";
            this.lyCombox7.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox7.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox7.ShowColCount = ((short)(1));
            this.lyCombox7.ShowColIndex = ((short)(1));
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox7, false);
            this.lyCombox7.Size = new System.Drawing.Size(134, 20);
            this.lyCombox7.TabIndex = 202;
            this.lyCombox7.Text = "lyCombox7";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox7, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox7, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox7, false);
            this.lyCombox7.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox7.PropBag = resources.GetString("lyCombox7.PropBag");
            // 
            // lyTextBox8
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox8, false);
            this.lyTextBox8.AutoSize = false;
            this.lyTextBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyTextBox8.EapControlSet = eapControlSetting4;
            this.lyTextBox8.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(220));
            this.lyTextBox8.IsFormat = false;
            this.lyTextBox8.IsShowThousandSymbol = false;
            this.lyTextBox8.Location = new System.Drawing.Point(113, 3);
            this.lyTextBox8.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox8.Name = "lyTextBox8";
            this.lyTextBox8.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox8, false);
            this.lyTextBox8.Size = new System.Drawing.Size(134, 20);
            this.lyTextBox8.TabIndex = 201;
            this.lyTextBox8.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox8, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox8, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox8, false);
            this.lyTextBox8.Value = "lyTextBox1";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel5, false);
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting5;
            this.lyLabel5.Location = new System.Drawing.Point(42, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel5, false);
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 999;
            this.lyLabel5.Text = "客户姓名：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel5, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel5, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel5, false);
            this.lyLabel5.Value = "客户姓名：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel3, false);
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting6;
            this.lyLabel3.Location = new System.Drawing.Point(292, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel3, false);
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 999;
            this.lyLabel3.Text = "客户性别：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel3, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel3, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel3, false);
            this.lyLabel3.Value = "客户性别：";
            // 
            // lyLabel16
            // 
            this.lyLabel16.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel16, false);
            this.lyLabel16.AutoSize = true;
            this.lyLabel16.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel16.EapControlSet = eapControlSetting7;
            this.lyLabel16.Location = new System.Drawing.Point(42, 59);
            this.lyLabel16.Name = "lyLabel16";
            this.lyLabel16.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel16, false);
            this.lyLabel16.Size = new System.Drawing.Size(65, 12);
            this.lyLabel16.TabIndex = 999;
            this.lyLabel16.Text = "联系地址：";
            this.lyLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel16, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel16, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel16, false);
            this.lyLabel16.Value = "联系地址：";
            // 
            // lyCombox9
            // 
            this.lyCombox9.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox9, false);
            this.lyCombox9.AutoSize = false;
            this.lyCombox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox9.Caption = "";
            this.lyCombox9.CaptionHeight = 17;
            this.lyCombox9.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox9.ColumnCaptionHeight = 18;
            this.lyCombox9.ColumnFooterHeight = 18;
            this.lyCombox9.ContentHeight = 17;
            this.lyCombox9.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox9.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyCombox9.EapControlSet = eapControlSetting8;
            this.lyCombox9.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox9.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox9.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox9.EditorHeight = 17;
            this.lyCombox9.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox9.Images"))));
            this.lyCombox9.IsSetShowAreaCol = true;
            this.lyCombox9.ItemHeight = 15;
            this.lyCombox9.Location = new System.Drawing.Point(113, 55);
            this.lyCombox9.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyCombox9.MatchEntryTimeout = ((long)(2000));
            this.lyCombox9.MaxDropDownItems = ((short)(5));
            this.lyCombox9.MaxLength = 32767;
            this.lyCombox9.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox9.Name = "lyCombox9";
            this.lyCombox9.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox9.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox9.ShowColCount = ((short)(1));
            this.lyCombox9.ShowColIndex = ((short)(1));
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox9, false);
            this.lyCombox9.Size = new System.Drawing.Size(134, 21);
            this.lyCombox9.TabIndex = 209;
            this.lyCombox9.Text = "lyCombox9";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox9, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox9, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox9, false);
            this.lyCombox9.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox9.PropBag = resources.GetString("lyCombox9.PropBag");
            // 
            // lyCombox10
            // 
            this.lyCombox10.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox10, false);
            this.lyCombox10.AutoSize = false;
            this.lyCombox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox10.Caption = "";
            this.lyCombox10.CaptionHeight = 17;
            this.lyCombox10.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox10.ColumnCaptionHeight = 18;
            this.lyCombox10.ColumnFooterHeight = 18;
            this.lyCombox10.ContentHeight = 17;
            this.lyCombox10.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox10.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyCombox10.EapControlSet = eapControlSetting9;
            this.lyCombox10.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox10.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox10.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox10.EditorHeight = 17;
            this.lyCombox10.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox10.Images"))));
            this.lyCombox10.IsSetShowAreaCol = true;
            this.lyCombox10.ItemHeight = 15;
            this.lyCombox10.Location = new System.Drawing.Point(253, 55);
            this.lyCombox10.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyCombox10.MatchEntryTimeout = ((long)(2000));
            this.lyCombox10.MaxDropDownItems = ((short)(5));
            this.lyCombox10.MaxLength = 32767;
            this.lyCombox10.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox10.Name = "lyCombox10";
            this.lyCombox10.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox10.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox10.ShowColCount = ((short)(1));
            this.lyCombox10.ShowColIndex = ((short)(1));
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox10, false);
            this.lyCombox10.Size = new System.Drawing.Size(104, 21);
            this.lyCombox10.TabIndex = 210;
            this.lyCombox10.Text = "lyCombox10";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox10, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox10, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox10, false);
            this.lyCombox10.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox10.PropBag = resources.GetString("lyCombox10.PropBag");
            // 
            // lyTextBox11
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox11, false);
            this.lyTextBox11.AutoSize = false;
            this.lyTextBox11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTable4.SetColumnSpan(this.lyTextBox11, 2);
            this.lyTextBox11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox11.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyTextBox11.EapControlSet = eapControlSetting10;
            this.lyTextBox11.IsFormat = false;
            this.lyTextBox11.IsShowThousandSymbol = false;
            this.lyTextBox11.Location = new System.Drawing.Point(503, 55);
            this.lyTextBox11.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox11.Name = "lyTextBox11";
            this.lyTextBox11.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox11, false);
            this.lyTextBox11.Size = new System.Drawing.Size(244, 21);
            this.lyTextBox11.TabIndex = 212;
            this.lyTextBox11.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox11, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox11, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox11, false);
            this.lyTextBox11.Value = "lyTextBox1";
            // 
            // lyCombox11
            // 
            this.lyCombox11.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox11, false);
            this.lyCombox11.AutoSize = false;
            this.lyCombox11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox11.Caption = "";
            this.lyCombox11.CaptionHeight = 17;
            this.lyCombox11.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox11.ColumnCaptionHeight = 18;
            this.lyCombox11.ColumnFooterHeight = 18;
            this.lyCombox11.ContentHeight = 17;
            this.lyCombox11.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox11.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyCombox11.EapControlSet = eapControlSetting11;
            this.lyCombox11.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox11.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox11.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox11.EditorHeight = 17;
            this.lyCombox11.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox11.Images"))));
            this.lyCombox11.IsSetShowAreaCol = true;
            this.lyCombox11.ItemHeight = 15;
            this.lyCombox11.Location = new System.Drawing.Point(363, 55);
            this.lyCombox11.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyCombox11.MatchEntryTimeout = ((long)(2000));
            this.lyCombox11.MaxDropDownItems = ((short)(5));
            this.lyCombox11.MaxLength = 32767;
            this.lyCombox11.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox11.Name = "lyCombox11";
            this.lyCombox11.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox11.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox11.ShowColCount = ((short)(1));
            this.lyCombox11.ShowColIndex = ((short)(1));
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox11, false);
            this.lyCombox11.Size = new System.Drawing.Size(134, 21);
            this.lyCombox11.TabIndex = 211;
            this.lyCombox11.Text = "lyCombox11";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox11, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox11, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox11, false);
            this.lyCombox11.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox11.PropBag = resources.GetString("lyCombox11.PropBag");
            // 
            // lyLabel14
            // 
            this.lyLabel14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel14, false);
            this.lyLabel14.AutoSize = true;
            this.lyLabel14.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyLabel14.EapControlSet = eapControlSetting12;
            this.lyLabel14.Location = new System.Drawing.Point(542, 7);
            this.lyLabel14.Name = "lyLabel14";
            this.lyLabel14.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel14, false);
            this.lyLabel14.Size = new System.Drawing.Size(65, 12);
            this.lyLabel14.TabIndex = 999;
            this.lyLabel14.Text = "证件类型：";
            this.lyLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel14, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel14, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel14, false);
            this.lyLabel14.Value = "证件类型：";
            // 
            // lyLabel13
            // 
            this.lyLabel13.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel13, false);
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel13.EapControlSet = eapControlSetting13;
            this.lyLabel13.Location = new System.Drawing.Point(54, 33);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel13, false);
            this.lyLabel13.Size = new System.Drawing.Size(53, 12);
            this.lyLabel13.TabIndex = 999;
            this.lyLabel13.Text = "手机号：";
            this.lyLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel13, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel13, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel13, false);
            this.lyLabel13.Value = "手机号：";
            // 
            // lyCombox8
            // 
            this.lyCombox8.AddItemSeparator = ';';
            this.lyAutoIndent1.SetAutoIndent(this.lyCombox8, false);
            this.lyCombox8.AutoSize = false;
            this.lyCombox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox8.Caption = "";
            this.lyCombox8.CaptionHeight = 17;
            this.lyCombox8.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox8.ColumnCaptionHeight = 18;
            this.lyCombox8.ColumnFooterHeight = 18;
            this.lyCombox8.ContentHeight = 16;
            this.lyCombox8.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox8.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyCombox8.EapControlSet = eapControlSetting14;
            this.lyCombox8.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox8.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox8.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox8.EditorHeight = 16;
            this.lyCombox8.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox8.Images"))));
            this.lyCombox8.IsSetShowAreaCol = true;
            this.lyCombox8.ItemHeight = 15;
            this.lyCombox8.Location = new System.Drawing.Point(613, 3);
            this.lyCombox8.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyCombox8.MatchEntryTimeout = ((long)(2000));
            this.lyCombox8.MaxDropDownItems = ((short)(5));
            this.lyCombox8.MaxLength = 32767;
            this.lyCombox8.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox8.Name = "lyCombox8";
            this.lyCombox8.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox8.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox8.ShowColCount = ((short)(1));
            this.lyCombox8.ShowColIndex = ((short)(1));
            this.lyFloatPager1.SetShowFloatPager(this.lyCombox8, false);
            this.lyCombox8.Size = new System.Drawing.Size(134, 20);
            this.lyCombox8.TabIndex = 203;
            this.lyCombox8.Text = "lyCombox8";
            this.lyFloatPager1.SetUseAddButton(this.lyCombox8, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyCombox8, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyCombox8, false);
            this.lyCombox8.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox8.PropBag = resources.GetString("lyCombox8.PropBag");
            // 
            // lyTextBox9
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox9, false);
            this.lyTextBox9.AutoSize = false;
            this.lyTextBox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox9.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.lyTextBox9.EapControlSet = eapControlSetting15;
            this.lyTextBox9.IsFormat = false;
            this.lyTextBox9.IsShowThousandSymbol = false;
            this.lyTextBox9.Location = new System.Drawing.Point(113, 29);
            this.lyTextBox9.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox9.Name = "lyTextBox9";
            this.lyTextBox9.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox9, false);
            this.lyTextBox9.Size = new System.Drawing.Size(134, 20);
            this.lyTextBox9.TabIndex = 205;
            this.lyTextBox9.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox9, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox9, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox9, false);
            this.lyTextBox9.Value = "lyTextBox1";
            // 
            // lyLabel15
            // 
            this.lyLabel15.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel15, false);
            this.lyLabel15.AutoSize = true;
            this.lyLabel15.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.lyLabel15.EapControlSet = eapControlSetting16;
            this.lyLabel15.Location = new System.Drawing.Point(792, 7);
            this.lyLabel15.Name = "lyLabel15";
            this.lyLabel15.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel15, false);
            this.lyLabel15.Size = new System.Drawing.Size(65, 12);
            this.lyLabel15.TabIndex = 999;
            this.lyLabel15.Text = "证件号码：";
            this.lyLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel15, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel15, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel15, false);
            this.lyLabel15.Value = "证件号码：";
            // 
            // lyTextBox10
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox10, false);
            this.lyTextBox10.AutoSize = false;
            this.lyTextBox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.lyTextBox10.EapControlSet = eapControlSetting17;
            this.lyTextBox10.IsFormat = false;
            this.lyTextBox10.IsShowThousandSymbol = false;
            this.lyTextBox10.Location = new System.Drawing.Point(863, 3);
            this.lyTextBox10.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox10.Name = "lyTextBox10";
            this.lyTextBox10.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox10, false);
            this.lyTextBox10.Size = new System.Drawing.Size(134, 20);
            this.lyTextBox10.TabIndex = 204;
            this.lyTextBox10.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox10, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox10, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox10, false);
            this.lyTextBox10.Value = "lyTextBox1";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel4, false);
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting18.FieldLength = -1;
            eapControlSetting18.FieldName = "";
            eapControlSetting18.FieldType = "";
            eapControlSetting18.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting18;
            this.lyLabel4.Location = new System.Drawing.Point(292, 33);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel4, false);
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 999;
            this.lyLabel4.Text = "公司电话：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel4, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel4, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel4, false);
            this.lyLabel4.Value = "公司电话：";
            // 
            // lyLabel29
            // 
            this.lyLabel29.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel29, false);
            this.lyLabel29.AutoSize = true;
            this.lyLabel29.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting19.FieldLength = -1;
            eapControlSetting19.FieldName = "";
            eapControlSetting19.FieldType = "";
            eapControlSetting19.TableName = "";
            this.lyLabel29.EapControlSet = eapControlSetting19;
            this.lyLabel29.Location = new System.Drawing.Point(566, 33);
            this.lyLabel29.Name = "lyLabel29";
            this.lyLabel29.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel29, false);
            this.lyLabel29.Size = new System.Drawing.Size(41, 12);
            this.lyLabel29.TabIndex = 999;
            this.lyLabel29.Text = "传真：";
            this.lyLabel29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel29, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel29, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel29, false);
            this.lyLabel29.Value = "传真：";
            // 
            // lyLabel30
            // 
            this.lyLabel30.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel30, false);
            this.lyLabel30.AutoSize = true;
            this.lyLabel30.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting20.FieldLength = -1;
            eapControlSetting20.FieldName = "";
            eapControlSetting20.FieldType = "";
            eapControlSetting20.TableName = "";
            this.lyLabel30.EapControlSet = eapControlSetting20;
            this.lyLabel30.Location = new System.Drawing.Point(810, 33);
            this.lyLabel30.Name = "lyLabel30";
            this.lyLabel30.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel30, false);
            this.lyLabel30.Size = new System.Drawing.Size(47, 12);
            this.lyLabel30.TabIndex = 999;
            this.lyLabel30.Text = "Email：";
            this.lyLabel30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel30, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel30, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel30, false);
            this.lyLabel30.Value = "Email：";
            // 
            // lyLabel31
            // 
            this.lyLabel31.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyAutoIndent1.SetAutoIndent(this.lyLabel31, false);
            this.lyLabel31.AutoSize = true;
            this.lyLabel31.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting21.FieldLength = -1;
            eapControlSetting21.FieldName = "";
            eapControlSetting21.FieldType = "";
            eapControlSetting21.TableName = "";
            this.lyLabel31.EapControlSet = eapControlSetting21;
            this.lyLabel31.Location = new System.Drawing.Point(816, 59);
            this.lyLabel31.Name = "lyLabel31";
            this.lyLabel31.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyFloatPager1.SetShowFloatPager(this.lyLabel31, false);
            this.lyLabel31.Size = new System.Drawing.Size(41, 12);
            this.lyLabel31.TabIndex = 999;
            this.lyLabel31.Text = "邮编：";
            this.lyLabel31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyFloatPager1.SetUseAddButton(this.lyLabel31, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyLabel31, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyLabel31, false);
            this.lyLabel31.Value = "邮编：";
            // 
            // lyTextBox3
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox3, false);
            this.lyTextBox3.AutoSize = false;
            this.lyTextBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting22.FieldLength = -1;
            eapControlSetting22.FieldName = "";
            eapControlSetting22.FieldType = "";
            eapControlSetting22.TableName = "";
            this.lyTextBox3.EapControlSet = eapControlSetting22;
            this.lyTextBox3.IsFormat = false;
            this.lyTextBox3.IsShowThousandSymbol = false;
            this.lyTextBox3.Location = new System.Drawing.Point(363, 29);
            this.lyTextBox3.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox3.Name = "lyTextBox3";
            this.lyTextBox3.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox3, false);
            this.lyTextBox3.Size = new System.Drawing.Size(134, 20);
            this.lyTextBox3.TabIndex = 206;
            this.lyTextBox3.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox3, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox3, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox3, false);
            this.lyTextBox3.Value = "lyTextBox1";
            // 
            // lyTextBox7
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox7, false);
            this.lyTextBox7.AutoSize = false;
            this.lyTextBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting23.FieldLength = -1;
            eapControlSetting23.FieldName = "";
            eapControlSetting23.FieldType = "";
            eapControlSetting23.TableName = "";
            this.lyTextBox7.EapControlSet = eapControlSetting23;
            this.lyTextBox7.IsFormat = false;
            this.lyTextBox7.IsShowThousandSymbol = false;
            this.lyTextBox7.Location = new System.Drawing.Point(613, 29);
            this.lyTextBox7.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox7.Name = "lyTextBox7";
            this.lyTextBox7.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox7, false);
            this.lyTextBox7.Size = new System.Drawing.Size(134, 20);
            this.lyTextBox7.TabIndex = 207;
            this.lyTextBox7.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox7, false);
            this.lyFloatPager1.SetUseDeleteButton(this.lyTextBox7, false);
            this.lyFloatPager1.SetUseOutputButton(this.lyTextBox7, false);
            this.lyTextBox7.Value = "lyTextBox1";
            // 
            // lyTextBox15
            // 
            this.lyAutoIndent1.SetAutoIndent(this.lyTextBox15, false);
            this.lyTextBox15.AutoSize = false;
            this.lyTextBox15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox15.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox15.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting24.FieldLength = -1;
            eapControlSetting24.FieldName = "";
            eapControlSetting24.FieldType = "";
            eapControlSetting24.TableName = "";
            this.lyTextBox15.EapControlSet = eapControlSetting24;
            this.lyTextBox15.IsFormat = false;
            this.lyTextBox15.IsShowThousandSymbol = false;
            this.lyTextBox15.Location = new System.Drawing.Point(863, 29);
            this.lyTextBox15.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.NONE;
            this.lyTextBox15.Name = "lyTextBox15";
            this.lyTextBox15.Required = false;
            this.lyFloatPager1.SetShowFloatPager(this.lyTextBox15, false);
            this.lyTextBox15.Size = new System.Drawing.Size(134, 20);
            this.lyTextBox15.TabIndex = 208;
            this.lyTextBox15.Tag = null;
            this.lyFloatPager1.SetUseAddButton(this.lyTextBox15, false);
        }
    }
}
