namespace EVRILIO.UI.Common.SystemManage
{
    partial class SaleContractManage2
    {
        private void InitializeComponent()
        {
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaleContractManage2));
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting25 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting26 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting27 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting28 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting29 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting30 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting31 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting32 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting33 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting34 = new VELTALIX.Framework.Controls.EapControlSetting();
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting57 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting58 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting59 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting60 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting61 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting62 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting63 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting64 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting65 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting66 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting67 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting68 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting69 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting70 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting71 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting72 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting73 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting74 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lySelectWindow1 = new VELTALIX.Framework.Controls.LYSelectWindow();
            this.lyLabel22 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox2 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyCombox1 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCheckBox1 = new VELTALIX.Framework.Controls.LYCheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lyTable5 = new VELTALIX.Framework.Controls.LYTable();
            this.lyRadioButton1 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.Txt_Seach = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyRadioButton2 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.lyRadioButton3 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.dataHisRecordControl1 = new EVRILIO.UI.Common.Controls.DataHisRecordControl();
            this.lbMsg = new VELTALIX.Framework.Controls.LYLabel();
            this.lyDateEdit1 = new VELTALIX.Framework.Controls.LYDateEdit();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel17 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox20 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTextBox12 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTextBox19 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel23 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox18 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTextBox16 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTextBox17 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel24 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel25 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel26 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel27 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel28 = new VELTALIX.Framework.Controls.LYLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.lyFieldSet2 = new VELTALIX.Framework.Controls.LYFieldSet();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel12 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox3 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox13 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox2 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox5 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyLabel20 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox4 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyTextBox6 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel11 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel19 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox6 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyLabel21 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox12 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyLabel18 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox14 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox5 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox4 = new VELTALIX.Framework.Controls.LYTextBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyFieldSet1 = new VELTALIX.Framework.Controls.LYFieldSet();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.lyCombox7 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyTextBox8 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel16 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox9 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyCombox10 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyTextBox11 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyCombox11 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyLabel14 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel13 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox8 = new VELTALIX.Framework.Controls.LYCombox();
            this.lyTextBox9 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel15 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox10 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel29 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel30 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel31 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox3 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTextBox7 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTextBox15 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTextBox22 = new VELTALIX.Framework.Controls.LYTextBox();
            this.lyTable6 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton5 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton7 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton9 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton8 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.lyTable2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.lyTable5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Txt_Seach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyDateEdit1)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.lyTable1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox17)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.lyFieldSet2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.lyTable3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox4)).BeginInit();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyFieldSet1.SuspendLayout();
            this.lyTable4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox22)).BeginInit();
            this.lyTable6.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(0, 28);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.groupBox2);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer2.Size = new System.Drawing.Size(784, 72);
            this.splitContainer2.SplitterDistance = 379;
            this.splitContainer2.TabIndex = 999;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lyTable2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(379, 72);
            this.groupBox2.TabIndex = 999;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "专营店信息";
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 4;
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.33333F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.66667F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.33333F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.66667F));
            this.lyTable2.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable2.Controls.Add(this.lySelectWindow1, 1, 1);
            this.lyTable2.Controls.Add(this.lyLabel22, 0, 1);
            this.lyTable2.Controls.Add(this.lyCombox2, 3, 0);
            this.lyTable2.Controls.Add(this.lyCombox1, 1, 0);
            this.lyTable2.Controls.Add(this.lyLabel2, 2, 0);
            this.lyTable2.Controls.Add(this.lyCheckBox1, 3, 1);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(3, 17);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 2;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.lyTable2.Size = new System.Drawing.Size(373, 52);
            this.lyTable2.TabIndex = 999;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting1;
            this.lyLabel1.Location = new System.Drawing.Point(43, 6);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(41, 12);
            this.lyLabel1.TabIndex = 999;
            this.lyLabel1.Text = "品牌：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "品牌：";
            // 
            // lySelectWindow1
            // 
            this.lyTable2.SetColumnSpan(this.lySelectWindow1, 2);
            this.lySelectWindow1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lySelectWindow1.Location = new System.Drawing.Point(90, 28);
            this.lySelectWindow1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lySelectWindow1.Name = "lySelectWindow1";
            this.lySelectWindow1.Size = new System.Drawing.Size(180, 21);
            this.lySelectWindow1.TabIndex = 103;
            this.lySelectWindow1.Value = null;
            // 
            // lyLabel22
            // 
            this.lyLabel22.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel22.AutoSize = true;
            this.lyLabel22.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel22.EapControlSet = eapControlSetting2;
            this.lyLabel22.Location = new System.Drawing.Point(19, 32);
            this.lyLabel22.Name = "lyLabel22";
            this.lyLabel22.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel22.Size = new System.Drawing.Size(65, 12);
            this.lyLabel22.TabIndex = 999;
            this.lyLabel22.Text = "销售顾问：";
            this.lyLabel22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel22.Value = "销售顾问：";
            // 
            // lyCombox2
            // 
            this.lyCombox2.AddItemSeparator = ';';
            this.lyCombox2.AutoSize = false;
            this.lyCombox2.Caption = "";
            this.lyCombox2.CaptionHeight = 17;
            this.lyCombox2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox2.ColumnCaptionHeight = 18;
            this.lyCombox2.ColumnFooterHeight = 18;
            this.lyCombox2.ContentHeight = 13;
            this.lyCombox2.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyCombox2.EapControlSet = eapControlSetting3;
            this.lyCombox2.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox2.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox2.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox2.EditorHeight = 13;
            this.lyCombox2.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox2.Images"))));
            this.lyCombox2.IsSetShowAreaCol = true;
            this.lyCombox2.ItemHeight = 15;
            this.lyCombox2.Location = new System.Drawing.Point(276, 3);
            this.lyCombox2.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox2.MatchEntryTimeout = ((long)(2000));
            this.lyCombox2.MaxDropDownItems = ((short)(5));
            this.lyCombox2.MaxLength = 32767;
            this.lyCombox2.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox2.Name = "lyCombox2";
            this.lyCombox2.Padding = new System.Windows.Forms.Padding(8, 5, 8, 2);
            this.lyCombox2.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox2.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox2.ShowColCount = 1;
            this.lyCombox2.ShowColIndex = 1;
            this.lyCombox2.Size = new System.Drawing.Size(94, 19);
            this.lyCombox2.TabIndex = 102;
            this.lyCombox2.Text = "lyCombox2";
            this.lyCombox2.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox2.PropBag = resources.GetString("lyCombox2.PropBag");
            // 
            // lyCombox1
            // 
            this.lyCombox1.AddItemSeparator = ';';
            this.lyCombox1.AutoSize = false;
            this.lyCombox1.Caption = "";
            this.lyCombox1.CaptionHeight = 17;
            this.lyCombox1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox1.ColumnCaptionHeight = 18;
            this.lyCombox1.ColumnFooterHeight = 18;
            this.lyCombox1.ContentHeight = 13;
            this.lyCombox1.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyCombox1.EapControlSet = eapControlSetting4;
            this.lyCombox1.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox1.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox1.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox1.EditorHeight = 13;
            this.lyCombox1.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox1.Images"))));
            this.lyCombox1.IsSetShowAreaCol = true;
            this.lyCombox1.ItemHeight = 15;
            this.lyCombox1.Location = new System.Drawing.Point(90, 3);
            this.lyCombox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox1.MatchEntryTimeout = ((long)(2000));
            this.lyCombox1.MaxDropDownItems = ((short)(5));
            this.lyCombox1.MaxLength = 32767;
            this.lyCombox1.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox1.Name = "lyCombox1";
            this.lyCombox1.Padding = new System.Windows.Forms.Padding(8, 5, 8, 2);
            this.lyCombox1.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox1.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox1.ShowColCount = 1;
            this.lyCombox1.ShowColIndex = 1;
            this.lyCombox1.Size = new System.Drawing.Size(93, 19);
            this.lyCombox1.TabIndex = 101;
            this.lyCombox1.Text = "lyCombox1";
            this.lyCombox1.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox1.PropBag = resources.GetString("lyCombox1.PropBag");
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting5;
            this.lyLabel2.Location = new System.Drawing.Point(217, 6);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(53, 12);
            this.lyLabel2.TabIndex = 999;
            this.lyLabel2.Text = "专营店：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "专营店：";
            // 
            // lyCheckBox1
            // 
            this.lyCheckBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lyCheckBox1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyCheckBox1.EapControlSet = eapControlSetting6;
            this.lyCheckBox1.IsShowThousandSymbol = false;
            this.lyCheckBox1.Location = new System.Drawing.Point(276, 28);
            this.lyCheckBox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCheckBox1.Name = "lyCheckBox1";
            this.lyCheckBox1.Required = false;
            this.lyCheckBox1.Size = new System.Drawing.Size(59, 20);
            this.lyCheckBox1.TabIndex = 1000;
            this.lyCheckBox1.Text = "复选";
            this.lyCheckBox1.Value = null;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lyTable5);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(401, 72);
            this.groupBox1.TabIndex = 999;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "快捷检索";
            // 
            // lyTable5
            // 
            this.lyTable5.ColumnCount = 4;
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lyTable5.Controls.Add(this.lyRadioButton1, 0, 0);
            this.lyTable5.Controls.Add(this.Txt_Seach, 0, 1);
            this.lyTable5.Controls.Add(this.lyRadioButton2, 1, 0);
            this.lyTable5.Controls.Add(this.lyRadioButton3, 2, 0);
            this.lyTable5.Controls.Add(this.dataHisRecordControl1, 2, 1);
            this.lyTable5.Controls.Add(this.lbMsg, 3, 1);
            this.lyTable5.Controls.Add(this.lyDateEdit1, 3, 0);
            this.lyTable5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable5.Location = new System.Drawing.Point(3, 17);
            this.lyTable5.Name = "lyTable5";
            this.lyTable5.RowCount = 2;
            this.lyTable5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable5.Size = new System.Drawing.Size(395, 52);
            this.lyTable5.TabIndex = 999;
            // 
            // lyRadioButton1
            // 
            this.lyRadioButton1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton1.AutoSize = true;
            this.lyRadioButton1.Location = new System.Drawing.Point(3, 5);
            this.lyRadioButton1.Name = "lyRadioButton1";
            this.lyRadioButton1.Size = new System.Drawing.Size(71, 16);
            this.lyRadioButton1.TabIndex = 104;
            this.lyRadioButton1.TabStop = true;
            this.lyRadioButton1.Text = "订单编号";
            this.lyRadioButton1.UseVisualStyleBackColor = true;
            // 
            // Txt_Seach
            // 
            this.Txt_Seach.AutoSize = false;
            this.Txt_Seach.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.Txt_Seach.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTable5.SetColumnSpan(this.Txt_Seach, 2);
            this.Txt_Seach.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.Txt_Seach.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.Txt_Seach.EapControlSet = eapControlSetting7;
            this.Txt_Seach.IsFormat = false;
            this.Txt_Seach.IsShowThousandSymbol = false;
            this.Txt_Seach.Location = new System.Drawing.Point(3, 29);
            this.Txt_Seach.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.Txt_Seach.Name = "Txt_Seach";
            this.Txt_Seach.Required = false;
            this.Txt_Seach.Size = new System.Drawing.Size(190, 20);
            this.Txt_Seach.TabIndex = 108;
            this.Txt_Seach.Tag = null;
            this.Txt_Seach.Value = "lyTextBox1";
            this.Txt_Seach.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.Txt_Seach.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyRadioButton2
            // 
            this.lyRadioButton2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton2.AutoSize = true;
            this.lyRadioButton2.Location = new System.Drawing.Point(101, 5);
            this.lyRadioButton2.Name = "lyRadioButton2";
            this.lyRadioButton2.Size = new System.Drawing.Size(71, 16);
            this.lyRadioButton2.TabIndex = 105;
            this.lyRadioButton2.TabStop = true;
            this.lyRadioButton2.Text = "合同编号";
            this.lyRadioButton2.UseVisualStyleBackColor = true;
            // 
            // lyRadioButton3
            // 
            this.lyRadioButton3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton3.AutoSize = true;
            this.lyRadioButton3.Location = new System.Drawing.Point(199, 5);
            this.lyRadioButton3.Name = "lyRadioButton3";
            this.lyRadioButton3.Size = new System.Drawing.Size(47, 16);
            this.lyRadioButton3.TabIndex = 106;
            this.lyRadioButton3.TabStop = true;
            this.lyRadioButton3.Text = "客户";
            this.lyRadioButton3.UseVisualStyleBackColor = true;
            // 
            // dataHisRecordControl1
            // 
            this.dataHisRecordControl1.Ctl_record = null;
            this.dataHisRecordControl1.Form_Name = "";
            this.dataHisRecordControl1.Location = new System.Drawing.Point(199, 29);
            this.dataHisRecordControl1.Name = "dataHisRecordControl1";
            this.dataHisRecordControl1.Size = new System.Drawing.Size(50, 20);
            this.dataHisRecordControl1.TabIndex = 1000;
            // 
            // lbMsg
            // 
            this.lbMsg.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbMsg.AutoSize = true;
            this.lbMsg.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lbMsg.EapControlSet = eapControlSetting8;
            this.lbMsg.Location = new System.Drawing.Point(297, 33);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lbMsg.Size = new System.Drawing.Size(0, 12);
            this.lbMsg.TabIndex = 999;
            this.lbMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbMsg.Value = "";
            // 
            // lyDateEdit1
            // 
            this.lyDateEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyDateEdit1.AutoSize = false;
            this.lyDateEdit1.Calendar.DayNameLength = 1;
            this.lyDateEdit1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyDateEdit1.EapControlSet = eapControlSetting9;
            this.lyDateEdit1.IsShowThousandSymbol = false;
            this.lyDateEdit1.Location = new System.Drawing.Point(297, 3);
            this.lyDateEdit1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyDateEdit1.Name = "lyDateEdit1";
            this.lyDateEdit1.Required = false;
            this.lyDateEdit1.Size = new System.Drawing.Size(95, 20);
            this.lyDateEdit1.TabIndex = 1001;
            this.lyDateEdit1.Tag = null;
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.lyTable1);
            this.groupBox5.Location = new System.Drawing.Point(3, 217);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(778, 72);
            this.groupBox5.TabIndex = 999;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "订单信息";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 8;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.lyTable1.Controls.Add(this.lyTextBox21, 5, 1);
            this.lyTable1.Controls.Add(this.lyLabel17, 0, 0);
            this.lyTable1.Controls.Add(this.lyTextBox20, 3, 1);
            this.lyTable1.Controls.Add(this.lyTextBox12, 1, 0);
            this.lyTable1.Controls.Add(this.lyTextBox19, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel23, 2, 0);
            this.lyTable1.Controls.Add(this.lyTextBox18, 7, 0);
            this.lyTable1.Controls.Add(this.lyTextBox16, 3, 0);
            this.lyTable1.Controls.Add(this.lyTextBox17, 5, 0);
            this.lyTable1.Controls.Add(this.lyLabel24, 4, 0);
            this.lyTable1.Controls.Add(this.lyLabel25, 6, 0);
            this.lyTable1.Controls.Add(this.lyLabel26, 0, 1);
            this.lyTable1.Controls.Add(this.lyLabel27, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel28, 4, 1);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 2;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.Size = new System.Drawing.Size(772, 52);
            this.lyTable1.TabIndex = 999;
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.AutoSize = false;
            this.lyTextBox21.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox21.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox21.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyTextBox21.EapControlSet = eapControlSetting10;
            this.lyTextBox21.IsFormat = false;
            this.lyTextBox21.IsShowThousandSymbol = false;
            this.lyTextBox21.Location = new System.Drawing.Point(471, 29);
            this.lyTextBox21.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.Required = false;
            this.lyTextBox21.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox21.TabIndex = 307;
            this.lyTextBox21.Tag = null;
            this.lyTextBox21.Value = "lyTextBox1";
            this.lyTextBox21.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox21.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel17
            // 
            this.lyLabel17.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel17.AutoSize = true;
            this.lyLabel17.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel17.EapControlSet = eapControlSetting11;
            this.lyLabel17.Location = new System.Drawing.Point(16, 7);
            this.lyLabel17.Name = "lyLabel17";
            this.lyLabel17.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel17.Size = new System.Drawing.Size(65, 12);
            this.lyLabel17.TabIndex = 999;
            this.lyLabel17.Text = "订单编号：";
            this.lyLabel17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel17.Value = "订单编号：";
            // 
            // lyTextBox20
            // 
            this.lyTextBox20.AutoSize = false;
            this.lyTextBox20.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox20.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox20.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox20.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.lyTextBox20.EapControlSet = eapControlSetting12;
            this.lyTextBox20.IsFormat = false;
            this.lyTextBox20.IsShowThousandSymbol = false;
            this.lyTextBox20.Location = new System.Drawing.Point(279, 29);
            this.lyTextBox20.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox20.Name = "lyTextBox20";
            this.lyTextBox20.Required = false;
            this.lyTextBox20.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox20.TabIndex = 306;
            this.lyTextBox20.Tag = null;
            this.lyTextBox20.Value = "lyTextBox1";
            this.lyTextBox20.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox20.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyTextBox12
            // 
            this.lyTextBox12.AutoSize = false;
            this.lyTextBox12.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox12.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyTextBox12.EapControlSet = eapControlSetting13;
            this.lyTextBox12.IsFormat = false;
            this.lyTextBox12.IsShowThousandSymbol = false;
            this.lyTextBox12.Location = new System.Drawing.Point(87, 3);
            this.lyTextBox12.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox12.Name = "lyTextBox12";
            this.lyTextBox12.Required = false;
            this.lyTextBox12.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox12.TabIndex = 301;
            this.lyTextBox12.Tag = null;
            this.lyTextBox12.Value = "V2321BU201403240001";
            this.lyTextBox12.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox12.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyTextBox19
            // 
            this.lyTextBox19.AutoSize = false;
            this.lyTextBox19.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox19.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox19.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox19.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyTextBox19.EapControlSet = eapControlSetting14;
            this.lyTextBox19.IsFormat = false;
            this.lyTextBox19.IsShowThousandSymbol = false;
            this.lyTextBox19.Location = new System.Drawing.Point(87, 29);
            this.lyTextBox19.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox19.Name = "lyTextBox19";
            this.lyTextBox19.Required = false;
            this.lyTextBox19.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox19.TabIndex = 305;
            this.lyTextBox19.Tag = null;
            this.lyTextBox19.Value = "lyTextBox1";
            this.lyTextBox19.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox19.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel23
            // 
            this.lyLabel23.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel23.AutoSize = true;
            this.lyLabel23.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.lyLabel23.EapControlSet = eapControlSetting15;
            this.lyLabel23.Location = new System.Drawing.Point(208, 7);
            this.lyLabel23.Name = "lyLabel23";
            this.lyLabel23.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel23.Size = new System.Drawing.Size(65, 12);
            this.lyLabel23.TabIndex = 999;
            this.lyLabel23.Text = "车型配置：";
            this.lyLabel23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel23.Value = "车型配置：";
            // 
            // lyTextBox18
            // 
            this.lyTextBox18.AutoSize = false;
            this.lyTextBox18.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox18.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox18.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.lyTextBox18.EapControlSet = eapControlSetting16;
            this.lyTextBox18.IsFormat = false;
            this.lyTextBox18.IsShowThousandSymbol = false;
            this.lyTextBox18.Location = new System.Drawing.Point(663, 3);
            this.lyTextBox18.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox18.Name = "lyTextBox18";
            this.lyTextBox18.Required = false;
            this.lyTextBox18.Size = new System.Drawing.Size(106, 20);
            this.lyTextBox18.TabIndex = 304;
            this.lyTextBox18.Tag = null;
            this.lyTextBox18.Value = "lyTextBox1";
            this.lyTextBox18.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox18.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyTextBox16
            // 
            this.lyTextBox16.AutoSize = false;
            this.lyTextBox16.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox16.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox16.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.lyTextBox16.EapControlSet = eapControlSetting17;
            this.lyTextBox16.IsFormat = false;
            this.lyTextBox16.IsShowThousandSymbol = false;
            this.lyTextBox16.Location = new System.Drawing.Point(279, 3);
            this.lyTextBox16.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox16.Name = "lyTextBox16";
            this.lyTextBox16.Required = false;
            this.lyTextBox16.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox16.TabIndex = 302;
            this.lyTextBox16.Tag = null;
            this.lyTextBox16.Value = "BLJULHAJ31EWAD-C-H";
            this.lyTextBox16.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox16.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyTextBox17
            // 
            this.lyTextBox17.AutoSize = false;
            this.lyTextBox17.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox17.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox17.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting18.FieldLength = -1;
            eapControlSetting18.FieldName = "";
            eapControlSetting18.FieldType = "";
            eapControlSetting18.TableName = "";
            this.lyTextBox17.EapControlSet = eapControlSetting18;
            this.lyTextBox17.IsFormat = false;
            this.lyTextBox17.IsShowThousandSymbol = false;
            this.lyTextBox17.Location = new System.Drawing.Point(471, 3);
            this.lyTextBox17.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox17.Name = "lyTextBox17";
            this.lyTextBox17.Required = false;
            this.lyTextBox17.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox17.TabIndex = 303;
            this.lyTextBox17.Tag = null;
            this.lyTextBox17.Value = "lyTextBox1";
            this.lyTextBox17.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox17.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel24
            // 
            this.lyLabel24.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel24.AutoSize = true;
            this.lyLabel24.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting19.FieldLength = -1;
            eapControlSetting19.FieldName = "";
            eapControlSetting19.FieldType = "";
            eapControlSetting19.TableName = "";
            this.lyLabel24.EapControlSet = eapControlSetting19;
            this.lyLabel24.Location = new System.Drawing.Point(400, 7);
            this.lyLabel24.Name = "lyLabel24";
            this.lyLabel24.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel24.Size = new System.Drawing.Size(65, 12);
            this.lyLabel24.TabIndex = 999;
            this.lyLabel24.Text = "车身颜色：";
            this.lyLabel24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel24.Value = "车身颜色：";
            // 
            // lyLabel25
            // 
            this.lyLabel25.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel25.AutoSize = true;
            this.lyLabel25.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting20.FieldLength = -1;
            eapControlSetting20.FieldName = "";
            eapControlSetting20.FieldType = "";
            eapControlSetting20.TableName = "";
            this.lyLabel25.EapControlSet = eapControlSetting20;
            this.lyLabel25.Location = new System.Drawing.Point(592, 7);
            this.lyLabel25.Name = "lyLabel25";
            this.lyLabel25.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel25.Size = new System.Drawing.Size(65, 12);
            this.lyLabel25.TabIndex = 999;
            this.lyLabel25.Text = "内饰颜色：";
            this.lyLabel25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel25.Value = "内饰颜色：";
            // 
            // lyLabel26
            // 
            this.lyLabel26.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel26.AutoSize = true;
            this.lyLabel26.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting21.FieldLength = -1;
            eapControlSetting21.FieldName = "";
            eapControlSetting21.FieldType = "";
            eapControlSetting21.TableName = "";
            this.lyLabel26.EapControlSet = eapControlSetting21;
            this.lyLabel26.Location = new System.Drawing.Point(34, 33);
            this.lyLabel26.Name = "lyLabel26";
            this.lyLabel26.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel26.Size = new System.Drawing.Size(47, 12);
            this.lyLabel26.TabIndex = 999;
            this.lyLabel26.Text = "VIN码：";
            this.lyLabel26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel26.Value = "VIN码：";
            // 
            // lyLabel27
            // 
            this.lyLabel27.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel27.AutoSize = true;
            this.lyLabel27.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting22.FieldLength = -1;
            eapControlSetting22.FieldName = "";
            eapControlSetting22.FieldType = "";
            eapControlSetting22.TableName = "";
            this.lyLabel27.EapControlSet = eapControlSetting22;
            this.lyLabel27.Location = new System.Drawing.Point(208, 33);
            this.lyLabel27.Name = "lyLabel27";
            this.lyLabel27.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel27.Size = new System.Drawing.Size(65, 12);
            this.lyLabel27.TabIndex = 999;
            this.lyLabel27.Text = "发动机号：";
            this.lyLabel27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel27.Value = "发动机号：";
            // 
            // lyLabel28
            // 
            this.lyLabel28.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel28.AutoSize = true;
            this.lyLabel28.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting23.FieldLength = -1;
            eapControlSetting23.FieldName = "";
            eapControlSetting23.FieldType = "";
            eapControlSetting23.TableName = "";
            this.lyLabel28.EapControlSet = eapControlSetting23;
            this.lyLabel28.Location = new System.Drawing.Point(424, 33);
            this.lyLabel28.Name = "lyLabel28";
            this.lyLabel28.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel28.Size = new System.Drawing.Size(41, 12);
            this.lyLabel28.TabIndex = 999;
            this.lyLabel28.Text = "仓库：";
            this.lyLabel28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel28.Value = "仓库：";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripButton5,
            this.toolStripButton6});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(784, 25);
            this.toolStrip1.TabIndex = 999;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(100, 22);
            this.toolStripButton1.Text = "导入销售订单";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(64, 22);
            this.toolStripButton2.Text = "风格一";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(80, 22);
            this.toolStripButton3.Text = "风格二(&A)";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(64, 22);
            this.toolStripButton4.Text = "风格三";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(64, 22);
            this.toolStripButton5.Text = "风格四";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(64, 22);
            this.toolStripButton6.Text = "风格五";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // lyFieldSet2
            // 
            this.lyFieldSet2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyFieldSet2.BackColor = System.Drawing.Color.White;
            this.lyFieldSet2.Controls.Add(this.splitContainer3);
            this.lyFieldSet2.Fold_Height = 30;
            this.lyFieldSet2.ImageHidden = ((System.Drawing.Image)(resources.GetObject("lyFieldSet2.ImageHidden")));
            this.lyFieldSet2.ImageShow = ((System.Drawing.Image)(resources.GetObject("lyFieldSet2.ImageShow")));
            this.lyFieldSet2.IS_WebStyle = true;
            this.lyFieldSet2.IsShowTitle = true;
            this.lyFieldSet2.Location = new System.Drawing.Point(3, 292);
            this.lyFieldSet2.Name = "lyFieldSet2";
            this.lyFieldSet2.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.lyFieldSet2.Size = new System.Drawing.Size(778, 191);
            this.lyFieldSet2.TabIndex = 1001;
            this.lyFieldSet2.Title = "订单详细信息";
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 15);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.groupBox4);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.groupBox7);
            this.splitContainer3.Size = new System.Drawing.Size(778, 176);
            this.splitContainer3.SplitterDistance = 373;
            this.splitContainer3.TabIndex = 999;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lyTable3);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(0, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(373, 176);
            this.groupBox4.TabIndex = 999;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "合同信息";
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 4;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.Controls.Add(this.lyLabel12, 0, 2);
            this.lyTable3.Controls.Add(this.lyCombox3, 1, 2);
            this.lyTable3.Controls.Add(this.lyLabel6, 0, 0);
            this.lyTable3.Controls.Add(this.lyTextBox13, 1, 0);
            this.lyTable3.Controls.Add(this.lyLabel7, 2, 0);
            this.lyTable3.Controls.Add(this.lyTextBox2, 3, 0);
            this.lyTable3.Controls.Add(this.lyLabel8, 0, 1);
            this.lyTable3.Controls.Add(this.lyCombox5, 1, 1);
            this.lyTable3.Controls.Add(this.lyLabel20, 2, 1);
            this.lyTable3.Controls.Add(this.lyCombox4, 3, 1);
            this.lyTable3.Controls.Add(this.lyTextBox6, 3, 3);
            this.lyTable3.Controls.Add(this.lyLabel11, 2, 3);
            this.lyTable3.Controls.Add(this.lyLabel19, 0, 3);
            this.lyTable3.Controls.Add(this.lyCombox6, 1, 3);
            this.lyTable3.Controls.Add(this.lyLabel21, 2, 2);
            this.lyTable3.Controls.Add(this.lyCombox12, 3, 2);
            this.lyTable3.Controls.Add(this.lyLabel18, 0, 4);
            this.lyTable3.Controls.Add(this.lyTextBox14, 1, 4);
            this.lyTable3.Controls.Add(this.lyLabel10, 2, 4);
            this.lyTable3.Controls.Add(this.lyTextBox5, 3, 4);
            this.lyTable3.Controls.Add(this.lyLabel9, 0, 5);
            this.lyTable3.Controls.Add(this.lyTextBox4, 1, 5);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 6;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.Size = new System.Drawing.Size(367, 156);
            this.lyTable3.TabIndex = 999;
            // 
            // lyLabel12
            // 
            this.lyLabel12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting24.FieldLength = -1;
            eapControlSetting24.FieldName = "";
            eapControlSetting24.FieldType = "";
            eapControlSetting24.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting24;
            this.lyLabel12.Location = new System.Drawing.Point(5, 59);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel12.Size = new System.Drawing.Size(65, 12);
            this.lyLabel12.TabIndex = 999;
            this.lyLabel12.Text = "购买方式：";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel12.Value = "购买方式：";
            // 
            // lyCombox3
            // 
            this.lyCombox3.AddItemSeparator = ';';
            this.lyCombox3.AutoSize = false;
            this.lyCombox3.Caption = "";
            this.lyCombox3.CaptionHeight = 17;
            this.lyCombox3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox3.ColumnCaptionHeight = 18;
            this.lyCombox3.ColumnFooterHeight = 18;
            this.lyCombox3.ContentHeight = 14;
            this.lyCombox3.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox3.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting25.FieldLength = -1;
            eapControlSetting25.FieldName = "";
            eapControlSetting25.FieldType = "";
            eapControlSetting25.TableName = "";
            this.lyCombox3.EapControlSet = eapControlSetting25;
            this.lyCombox3.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox3.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox3.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox3.EditorHeight = 14;
            this.lyCombox3.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox3.Images"))));
            this.lyCombox3.IsSetShowAreaCol = true;
            this.lyCombox3.ItemHeight = 15;
            this.lyCombox3.Location = new System.Drawing.Point(76, 55);
            this.lyCombox3.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox3.MatchEntryTimeout = ((long)(2000));
            this.lyCombox3.MaxDropDownItems = ((short)(5));
            this.lyCombox3.MaxLength = 32767;
            this.lyCombox3.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox3.Name = "lyCombox3";
            this.lyCombox3.Padding = new System.Windows.Forms.Padding(8, 5, 8, 2);
            this.lyCombox3.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox3.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox3.ShowColCount = 1;
            this.lyCombox3.ShowColIndex = 1;
            this.lyCombox3.Size = new System.Drawing.Size(104, 20);
            this.lyCombox3.TabIndex = 405;
            this.lyCombox3.Text = "lyCombox3";
            this.lyCombox3.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox3.PropBag = resources.GetString("lyCombox3.PropBag");
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting26.FieldLength = -1;
            eapControlSetting26.FieldName = "";
            eapControlSetting26.FieldType = "";
            eapControlSetting26.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting26;
            this.lyLabel6.Location = new System.Drawing.Point(5, 7);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(65, 12);
            this.lyLabel6.TabIndex = 999;
            this.lyLabel6.Text = "合同编号：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "合同编号：";
            // 
            // lyTextBox13
            // 
            this.lyTextBox13.AutoSize = false;
            this.lyTextBox13.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox13.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting27.FieldLength = -1;
            eapControlSetting27.FieldName = "";
            eapControlSetting27.FieldType = "";
            eapControlSetting27.TableName = "";
            this.lyTextBox13.EapControlSet = eapControlSetting27;
            this.lyTextBox13.IsFormat = false;
            this.lyTextBox13.IsShowThousandSymbol = false;
            this.lyTextBox13.Location = new System.Drawing.Point(76, 3);
            this.lyTextBox13.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox13.Name = "lyTextBox13";
            this.lyTextBox13.Required = false;
            this.lyTextBox13.Size = new System.Drawing.Size(104, 20);
            this.lyTextBox13.TabIndex = 401;
            this.lyTextBox13.Tag = null;
            this.lyTextBox13.Value = "V2321BU201403240001";
            this.lyTextBox13.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox13.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting28.FieldLength = -1;
            eapControlSetting28.FieldName = "";
            eapControlSetting28.FieldType = "";
            eapControlSetting28.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting28;
            this.lyLabel7.Location = new System.Drawing.Point(188, 7);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 999;
            this.lyLabel7.Text = "销售类型：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "销售类型：";
            // 
            // lyTextBox2
            // 
            this.lyTextBox2.AutoSize = false;
            this.lyTextBox2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting29.FieldLength = -1;
            eapControlSetting29.FieldName = "";
            eapControlSetting29.FieldType = "";
            eapControlSetting29.TableName = "";
            this.lyTextBox2.EapControlSet = eapControlSetting29;
            this.lyTextBox2.IsFormat = false;
            this.lyTextBox2.IsShowThousandSymbol = false;
            this.lyTextBox2.Location = new System.Drawing.Point(259, 3);
            this.lyTextBox2.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox2.Name = "lyTextBox2";
            this.lyTextBox2.Required = false;
            this.lyTextBox2.Size = new System.Drawing.Size(105, 20);
            this.lyTextBox2.TabIndex = 402;
            this.lyTextBox2.Tag = null;
            this.lyTextBox2.Value = "lyTextBox1";
            this.lyTextBox2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting30.FieldLength = -1;
            eapControlSetting30.FieldName = "";
            eapControlSetting30.FieldType = "";
            eapControlSetting30.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting30;
            this.lyLabel8.Location = new System.Drawing.Point(5, 33);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(65, 12);
            this.lyLabel8.TabIndex = 999;
            this.lyLabel8.Text = "购买形态：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "购买形态：";
            // 
            // lyCombox5
            // 
            this.lyCombox5.AddItemSeparator = ';';
            this.lyCombox5.AutoSize = false;
            this.lyCombox5.Caption = "";
            this.lyCombox5.CaptionHeight = 17;
            this.lyCombox5.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox5.ColumnCaptionHeight = 18;
            this.lyCombox5.ColumnFooterHeight = 18;
            this.lyCombox5.ContentHeight = 14;
            this.lyCombox5.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox5.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting31.FieldLength = -1;
            eapControlSetting31.FieldName = "";
            eapControlSetting31.FieldType = "";
            eapControlSetting31.TableName = "";
            this.lyCombox5.EapControlSet = eapControlSetting31;
            this.lyCombox5.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox5.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox5.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox5.EditorHeight = 14;
            this.lyCombox5.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox5.Images"))));
            this.lyCombox5.IsSetShowAreaCol = true;
            this.lyCombox5.ItemHeight = 15;
            this.lyCombox5.Location = new System.Drawing.Point(76, 29);
            this.lyCombox5.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox5.MatchEntryTimeout = ((long)(2000));
            this.lyCombox5.MaxDropDownItems = ((short)(5));
            this.lyCombox5.MaxLength = 32767;
            this.lyCombox5.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox5.Name = "lyCombox5";
            this.lyCombox5.Padding = new System.Windows.Forms.Padding(8, 5, 8, 2);
            this.lyCombox5.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox5.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox5.ShowColCount = 1;
            this.lyCombox5.ShowColIndex = 1;
            this.lyCombox5.Size = new System.Drawing.Size(104, 20);
            this.lyCombox5.TabIndex = 403;
            this.lyCombox5.Text = "lyCombox5";
            this.lyCombox5.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox5.PropBag = resources.GetString("lyCombox5.PropBag");
            // 
            // lyLabel20
            // 
            this.lyLabel20.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel20.AutoSize = true;
            this.lyLabel20.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting32.FieldLength = -1;
            eapControlSetting32.FieldName = "";
            eapControlSetting32.FieldType = "";
            eapControlSetting32.TableName = "";
            this.lyLabel20.EapControlSet = eapControlSetting32;
            this.lyLabel20.Location = new System.Drawing.Point(188, 33);
            this.lyLabel20.Name = "lyLabel20";
            this.lyLabel20.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel20.Size = new System.Drawing.Size(65, 12);
            this.lyLabel20.TabIndex = 999;
            this.lyLabel20.Text = "销售方式：";
            this.lyLabel20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel20.Value = "销售方式：";
            // 
            // lyCombox4
            // 
            this.lyCombox4.AddItemSeparator = ';';
            this.lyCombox4.AutoSize = false;
            this.lyCombox4.Caption = "";
            this.lyCombox4.CaptionHeight = 17;
            this.lyCombox4.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox4.ColumnCaptionHeight = 18;
            this.lyCombox4.ColumnFooterHeight = 18;
            this.lyCombox4.ContentHeight = 14;
            this.lyCombox4.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox4.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting33.FieldLength = -1;
            eapControlSetting33.FieldName = "";
            eapControlSetting33.FieldType = "";
            eapControlSetting33.TableName = "";
            this.lyCombox4.EapControlSet = eapControlSetting33;
            this.lyCombox4.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox4.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox4.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox4.EditorHeight = 14;
            this.lyCombox4.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox4.Images"))));
            this.lyCombox4.IsSetShowAreaCol = true;
            this.lyCombox4.ItemHeight = 15;
            this.lyCombox4.Location = new System.Drawing.Point(259, 29);
            this.lyCombox4.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox4.MatchEntryTimeout = ((long)(2000));
            this.lyCombox4.MaxDropDownItems = ((short)(5));
            this.lyCombox4.MaxLength = 32767;
            this.lyCombox4.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox4.Name = "lyCombox4";
            this.lyCombox4.Padding = new System.Windows.Forms.Padding(8, 5, 8, 2);
            this.lyCombox4.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox4.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox4.ShowColCount = 1;
            this.lyCombox4.ShowColIndex = 1;
            this.lyCombox4.Size = new System.Drawing.Size(105, 20);
            this.lyCombox4.TabIndex = 404;
            this.lyCombox4.Text = "lyCombox4";
            this.lyCombox4.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox4.PropBag = resources.GetString("lyCombox4.PropBag");
            // 
            // lyTextBox6
            // 
            this.lyTextBox6.AutoSize = false;
            this.lyTextBox6.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting34.FieldLength = -1;
            eapControlSetting34.FieldName = "";
            eapControlSetting34.FieldType = "";
            eapControlSetting34.TableName = "";
            this.lyTextBox6.EapControlSet = eapControlSetting34;
            this.lyTextBox6.IsFormat = false;
            this.lyTextBox6.IsShowThousandSymbol = false;
            this.lyTextBox6.Location = new System.Drawing.Point(259, 81);
            this.lyTextBox6.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox6.Name = "lyTextBox6";
            this.lyTextBox6.Required = false;
            this.lyTextBox6.Size = new System.Drawing.Size(105, 20);
            this.lyTextBox6.TabIndex = 408;
            this.lyTextBox6.Tag = null;
            this.lyTextBox6.Value = "lyTextBox1";
            this.lyTextBox6.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox6.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel11
            // 
            this.lyLabel11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting35.FieldLength = -1;
            eapControlSetting35.FieldName = "";
            eapControlSetting35.FieldType = "";
            eapControlSetting35.TableName = "";
            this.lyLabel11.EapControlSet = eapControlSetting35;
            this.lyLabel11.Location = new System.Drawing.Point(188, 85);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel11.Size = new System.Drawing.Size(65, 12);
            this.lyLabel11.TabIndex = 999;
            this.lyLabel11.Text = "按揭首付：";
            this.lyLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel11.Value = "按揭首付：";
            // 
            // lyLabel19
            // 
            this.lyLabel19.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel19.AutoSize = true;
            this.lyLabel19.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting36.FieldLength = -1;
            eapControlSetting36.FieldName = "";
            eapControlSetting36.FieldType = "";
            eapControlSetting36.TableName = "";
            this.lyLabel19.EapControlSet = eapControlSetting36;
            this.lyLabel19.Location = new System.Drawing.Point(5, 85);
            this.lyLabel19.Name = "lyLabel19";
            this.lyLabel19.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel19.Size = new System.Drawing.Size(65, 12);
            this.lyLabel19.TabIndex = 999;
            this.lyLabel19.Text = "按揭银行：";
            this.lyLabel19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel19.Value = "按揭银行：";
            // 
            // lyCombox6
            // 
            this.lyCombox6.AddItemSeparator = ';';
            this.lyCombox6.AutoSize = false;
            this.lyCombox6.Caption = "";
            this.lyCombox6.CaptionHeight = 17;
            this.lyCombox6.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox6.ColumnCaptionHeight = 18;
            this.lyCombox6.ColumnFooterHeight = 18;
            this.lyCombox6.ContentHeight = 14;
            this.lyCombox6.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox6.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting37.FieldLength = -1;
            eapControlSetting37.FieldName = "";
            eapControlSetting37.FieldType = "";
            eapControlSetting37.TableName = "";
            this.lyCombox6.EapControlSet = eapControlSetting37;
            this.lyCombox6.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox6.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox6.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox6.EditorHeight = 14;
            this.lyCombox6.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox6.Images"))));
            this.lyCombox6.IsSetShowAreaCol = true;
            this.lyCombox6.ItemHeight = 15;
            this.lyCombox6.Location = new System.Drawing.Point(76, 81);
            this.lyCombox6.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox6.MatchEntryTimeout = ((long)(2000));
            this.lyCombox6.MaxDropDownItems = ((short)(5));
            this.lyCombox6.MaxLength = 32767;
            this.lyCombox6.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox6.Name = "lyCombox6";
            this.lyCombox6.Padding = new System.Windows.Forms.Padding(8, 5, 8, 2);
            this.lyCombox6.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox6.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox6.ShowColCount = 1;
            this.lyCombox6.ShowColIndex = 1;
            this.lyCombox6.Size = new System.Drawing.Size(104, 20);
            this.lyCombox6.TabIndex = 407;
            this.lyCombox6.Text = "lyCombox6";
            this.lyCombox6.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox6.PropBag = resources.GetString("lyCombox6.PropBag");
            // 
            // lyLabel21
            // 
            this.lyLabel21.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel21.AutoSize = true;
            this.lyLabel21.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting38.FieldLength = -1;
            eapControlSetting38.FieldName = "";
            eapControlSetting38.FieldType = "";
            eapControlSetting38.TableName = "";
            this.lyLabel21.EapControlSet = eapControlSetting38;
            this.lyLabel21.Location = new System.Drawing.Point(188, 59);
            this.lyLabel21.Name = "lyLabel21";
            this.lyLabel21.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel21.Size = new System.Drawing.Size(65, 12);
            this.lyLabel21.TabIndex = 999;
            this.lyLabel21.Text = "销售渠道：";
            this.lyLabel21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel21.Value = "销售渠道：";
            // 
            // lyCombox12
            // 
            this.lyCombox12.AddItemSeparator = ';';
            this.lyCombox12.AutoSize = false;
            this.lyCombox12.Caption = "";
            this.lyCombox12.CaptionHeight = 17;
            this.lyCombox12.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox12.ColumnCaptionHeight = 18;
            this.lyCombox12.ColumnFooterHeight = 18;
            this.lyCombox12.ContentHeight = 14;
            this.lyCombox12.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox12.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting39.FieldLength = -1;
            eapControlSetting39.FieldName = "";
            eapControlSetting39.FieldType = "";
            eapControlSetting39.TableName = "";
            this.lyCombox12.EapControlSet = eapControlSetting39;
            this.lyCombox12.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox12.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox12.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox12.EditorHeight = 14;
            this.lyCombox12.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox12.Images"))));
            this.lyCombox12.IsSetShowAreaCol = true;
            this.lyCombox12.ItemHeight = 15;
            this.lyCombox12.Location = new System.Drawing.Point(259, 55);
            this.lyCombox12.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox12.MatchEntryTimeout = ((long)(2000));
            this.lyCombox12.MaxDropDownItems = ((short)(5));
            this.lyCombox12.MaxLength = 32767;
            this.lyCombox12.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox12.Name = "lyCombox12";
            this.lyCombox12.Padding = new System.Windows.Forms.Padding(8, 5, 8, 2);
            this.lyCombox12.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox12.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox12.ShowColCount = 1;
            this.lyCombox12.ShowColIndex = 1;
            this.lyCombox12.Size = new System.Drawing.Size(105, 20);
            this.lyCombox12.TabIndex = 406;
            this.lyCombox12.Text = "lyCombox12";
            this.lyCombox12.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox12.PropBag = resources.GetString("lyCombox12.PropBag");
            // 
            // lyLabel18
            // 
            this.lyLabel18.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel18.AutoSize = true;
            this.lyLabel18.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting40.FieldLength = -1;
            eapControlSetting40.FieldName = "";
            eapControlSetting40.FieldType = "";
            eapControlSetting40.TableName = "";
            this.lyLabel18.EapControlSet = eapControlSetting40;
            this.lyLabel18.Location = new System.Drawing.Point(17, 111);
            this.lyLabel18.Name = "lyLabel18";
            this.lyLabel18.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel18.Size = new System.Drawing.Size(53, 12);
            this.lyLabel18.TabIndex = 999;
            this.lyLabel18.Text = "按揭款：";
            this.lyLabel18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel18.Value = "按揭款：";
            // 
            // lyTextBox14
            // 
            this.lyTextBox14.AutoSize = false;
            this.lyTextBox14.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox14.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox14.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting41.FieldLength = -1;
            eapControlSetting41.FieldName = "";
            eapControlSetting41.FieldType = "";
            eapControlSetting41.TableName = "";
            this.lyTextBox14.EapControlSet = eapControlSetting41;
            this.lyTextBox14.IsFormat = false;
            this.lyTextBox14.IsShowThousandSymbol = false;
            this.lyTextBox14.Location = new System.Drawing.Point(76, 107);
            this.lyTextBox14.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox14.Name = "lyTextBox14";
            this.lyTextBox14.Required = false;
            this.lyTextBox14.Size = new System.Drawing.Size(104, 20);
            this.lyTextBox14.TabIndex = 409;
            this.lyTextBox14.Tag = null;
            this.lyTextBox14.Value = "lyTextBox1";
            this.lyTextBox14.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox14.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting42.FieldLength = -1;
            eapControlSetting42.FieldName = "";
            eapControlSetting42.FieldType = "";
            eapControlSetting42.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting42;
            this.lyLabel10.Location = new System.Drawing.Point(200, 105);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(53, 24);
            this.lyLabel10.TabIndex = 999;
            this.lyLabel10.Text = "按揭手续费：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "按揭手续费：";
            // 
            // lyTextBox5
            // 
            this.lyTextBox5.AutoSize = false;
            this.lyTextBox5.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting43.FieldLength = -1;
            eapControlSetting43.FieldName = "";
            eapControlSetting43.FieldType = "";
            eapControlSetting43.TableName = "";
            this.lyTextBox5.EapControlSet = eapControlSetting43;
            this.lyTextBox5.IsFormat = false;
            this.lyTextBox5.IsShowThousandSymbol = false;
            this.lyTextBox5.Location = new System.Drawing.Point(259, 107);
            this.lyTextBox5.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox5.Name = "lyTextBox5";
            this.lyTextBox5.Required = false;
            this.lyTextBox5.Size = new System.Drawing.Size(105, 20);
            this.lyTextBox5.TabIndex = 410;
            this.lyTextBox5.Tag = null;
            this.lyTextBox5.Value = "lyTextBox1";
            this.lyTextBox5.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox5.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting44.FieldLength = -1;
            eapControlSetting44.FieldName = "";
            eapControlSetting44.FieldType = "";
            eapControlSetting44.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting44;
            this.lyLabel9.Location = new System.Drawing.Point(5, 137);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(65, 12);
            this.lyLabel9.TabIndex = 999;
            this.lyLabel9.Text = "销售价格：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "销售价格：";
            // 
            // lyTextBox4
            // 
            this.lyTextBox4.AutoSize = false;
            this.lyTextBox4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.lyTextBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting45.FieldLength = -1;
            eapControlSetting45.FieldName = "";
            eapControlSetting45.FieldType = "";
            eapControlSetting45.TableName = "";
            this.lyTextBox4.EapControlSet = eapControlSetting45;
            this.lyTextBox4.IsFormat = false;
            this.lyTextBox4.IsShowThousandSymbol = false;
            this.lyTextBox4.Location = new System.Drawing.Point(76, 133);
            this.lyTextBox4.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox4.Name = "lyTextBox4";
            this.lyTextBox4.Required = false;
            this.lyTextBox4.Size = new System.Drawing.Size(104, 20);
            this.lyTextBox4.TabIndex = 411;
            this.lyTextBox4.Tag = null;
            this.lyTextBox4.Value = "lyTextBox1";
            this.lyTextBox4.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyTextBox4.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.lyFlexGrid1);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox7.Location = new System.Drawing.Point(0, 0);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(401, 176);
            this.groupBox7.TabIndex = 999;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "库存信息";
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(3, 17);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(395, 156);
            this.lyFlexGrid1.TabIndex = 599;
            this.lyFlexGrid1.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lyFlexGrid1_BeforeEdit);
            this.lyFlexGrid1.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lyFlexGrid1_AfterEdit);
            this.lyFlexGrid1.ChangeEdit += new System.EventHandler(this.lyFlexGrid1_ChangeEdit);
            // 
            // lyFieldSet1
            // 
            this.lyFieldSet1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyFieldSet1.BackColor = System.Drawing.Color.White;
            this.lyFieldSet1.Controls.Add(this.lyTable4);
            this.lyFieldSet1.Fold_Height = 49;
            this.lyFieldSet1.ImageHidden = ((System.Drawing.Image)(resources.GetObject("lyFieldSet1.ImageHidden")));
            this.lyFieldSet1.ImageShow = ((System.Drawing.Image)(resources.GetObject("lyFieldSet1.ImageShow")));
            this.lyFieldSet1.IsShowTitle = true;
            this.lyFieldSet1.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(180)))), ((int)(((byte)(166)))));
            this.lyFieldSet1.Location = new System.Drawing.Point(3, 106);
            this.lyFieldSet1.Name = "lyFieldSet1";
            this.lyFieldSet1.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.lyFieldSet1.Size = new System.Drawing.Size(778, 105);
            this.lyFieldSet1.TabIndex = 1000;
            this.lyFieldSet1.Tag = "";
            this.lyFieldSet1.Title = "客户信息";
            // 
            // lyTable4
            // 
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
            this.lyTable4.Location = new System.Drawing.Point(10, 20);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 3;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.Size = new System.Drawing.Size(758, 75);
            this.lyTable4.TabIndex = 1000;
            // 
            // lyCombox7
            // 
            this.lyCombox7.AddItemSeparator = ';';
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
            eapControlSetting46.FieldLength = -1;
            eapControlSetting46.FieldName = "";
            eapControlSetting46.FieldType = "";
            eapControlSetting46.TableName = "";
            this.lyCombox7.EapControlSet = eapControlSetting46;
            this.lyCombox7.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox7.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox7.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox7.EditorHeight = 16;
            this.lyCombox7.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox7.Images"))));
            this.lyCombox7.IsSetShowAreaCol = true;
            this.lyCombox7.ItemHeight = 15;
            this.lyCombox7.Location = new System.Drawing.Point(275, 3);
            this.lyCombox7.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox7.MatchEntryTimeout = ((long)(2000));
            this.lyCombox7.MaxDropDownItems = ((short)(5));
            this.lyCombox7.MaxLength = 32767;
            this.lyCombox7.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox7.Name = "lyCombox7";
            this.lyCombox7.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox7.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox7.ShowColCount = 1;
            this.lyCombox7.ShowColIndex = 1;
            this.lyCombox7.Size = new System.Drawing.Size(100, 20);
            this.lyCombox7.TabIndex = 202;
            this.lyCombox7.Text = "lyCombox7";
            this.lyCombox7.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox7.PropBag = resources.GetString("lyCombox7.PropBag");
            // 
            // lyTextBox8
            // 
            this.lyTextBox8.AutoSize = false;
            this.lyTextBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting47.FieldLength = -1;
            eapControlSetting47.FieldName = "";
            eapControlSetting47.FieldType = "";
            eapControlSetting47.TableName = "";
            this.lyTextBox8.EapControlSet = eapControlSetting47;
            this.lyTextBox8.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(220));
            this.lyTextBox8.IsFormat = false;
            this.lyTextBox8.IsShowThousandSymbol = false;
            this.lyTextBox8.Location = new System.Drawing.Point(86, 3);
            this.lyTextBox8.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox8.Name = "lyTextBox8";
            this.lyTextBox8.Required = false;
            this.lyTextBox8.Size = new System.Drawing.Size(100, 20);
            this.lyTextBox8.TabIndex = 201;
            this.lyTextBox8.Tag = null;
            this.lyTextBox8.Value = "lyTextBox1";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting48.FieldLength = -1;
            eapControlSetting48.FieldName = "";
            eapControlSetting48.FieldType = "";
            eapControlSetting48.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting48;
            this.lyLabel5.Location = new System.Drawing.Point(15, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 999;
            this.lyLabel5.Text = "客户姓名：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "客户姓名：";
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting49.FieldLength = -1;
            eapControlSetting49.FieldName = "";
            eapControlSetting49.FieldType = "";
            eapControlSetting49.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting49;
            this.lyLabel3.Location = new System.Drawing.Point(204, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 999;
            this.lyLabel3.Text = "客户性别：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "客户性别：";
            // 
            // lyLabel16
            // 
            this.lyLabel16.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel16.AutoSize = true;
            this.lyLabel16.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting50.FieldLength = -1;
            eapControlSetting50.FieldName = "";
            eapControlSetting50.FieldType = "";
            eapControlSetting50.TableName = "";
            this.lyLabel16.EapControlSet = eapControlSetting50;
            this.lyLabel16.Location = new System.Drawing.Point(15, 59);
            this.lyLabel16.Name = "lyLabel16";
            this.lyLabel16.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel16.Size = new System.Drawing.Size(65, 12);
            this.lyLabel16.TabIndex = 999;
            this.lyLabel16.Text = "联系地址：";
            this.lyLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel16.Value = "联系地址：";
            // 
            // lyCombox9
            // 
            this.lyCombox9.AddItemSeparator = ';';
            this.lyCombox9.AutoSize = false;
            this.lyCombox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox9.Caption = "";
            this.lyCombox9.CaptionHeight = 17;
            this.lyCombox9.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox9.ColumnCaptionHeight = 18;
            this.lyCombox9.ColumnFooterHeight = 18;
            this.lyCombox9.ContentHeight = 16;
            this.lyCombox9.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox9.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting51.FieldLength = -1;
            eapControlSetting51.FieldName = "";
            eapControlSetting51.FieldType = "";
            eapControlSetting51.TableName = "";
            this.lyCombox9.EapControlSet = eapControlSetting51;
            this.lyCombox9.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox9.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox9.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox9.EditorHeight = 16;
            this.lyCombox9.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox9.Images"))));
            this.lyCombox9.IsSetShowAreaCol = true;
            this.lyCombox9.ItemHeight = 15;
            this.lyCombox9.Location = new System.Drawing.Point(86, 55);
            this.lyCombox9.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox9.MatchEntryTimeout = ((long)(2000));
            this.lyCombox9.MaxDropDownItems = ((short)(5));
            this.lyCombox9.MaxLength = 32767;
            this.lyCombox9.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox9.Name = "lyCombox9";
            this.lyCombox9.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox9.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox9.ShowColCount = 1;
            this.lyCombox9.ShowColIndex = 1;
            this.lyCombox9.Size = new System.Drawing.Size(100, 20);
            this.lyCombox9.TabIndex = 209;
            this.lyCombox9.Text = "lyCombox9";
            this.lyCombox9.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox9.PropBag = resources.GetString("lyCombox9.PropBag");
            // 
            // lyCombox10
            // 
            this.lyCombox10.AddItemSeparator = ';';
            this.lyCombox10.AutoSize = false;
            this.lyCombox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox10.Caption = "";
            this.lyCombox10.CaptionHeight = 17;
            this.lyCombox10.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox10.ColumnCaptionHeight = 18;
            this.lyCombox10.ColumnFooterHeight = 18;
            this.lyCombox10.ContentHeight = 16;
            this.lyCombox10.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox10.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting52.FieldLength = -1;
            eapControlSetting52.FieldName = "";
            eapControlSetting52.FieldType = "";
            eapControlSetting52.TableName = "";
            this.lyCombox10.EapControlSet = eapControlSetting52;
            this.lyCombox10.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox10.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox10.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox10.EditorHeight = 16;
            this.lyCombox10.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox10.Images"))));
            this.lyCombox10.IsSetShowAreaCol = true;
            this.lyCombox10.ItemHeight = 15;
            this.lyCombox10.Location = new System.Drawing.Point(192, 55);
            this.lyCombox10.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox10.MatchEntryTimeout = ((long)(2000));
            this.lyCombox10.MaxDropDownItems = ((short)(5));
            this.lyCombox10.MaxLength = 32767;
            this.lyCombox10.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox10.Name = "lyCombox10";
            this.lyCombox10.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox10.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox10.ShowColCount = 1;
            this.lyCombox10.ShowColIndex = 1;
            this.lyCombox10.Size = new System.Drawing.Size(77, 20);
            this.lyCombox10.TabIndex = 210;
            this.lyCombox10.Text = "lyCombox10";
            this.lyCombox10.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox10.PropBag = resources.GetString("lyCombox10.PropBag");
            // 
            // lyTextBox11
            // 
            this.lyTextBox11.AutoSize = false;
            this.lyTextBox11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTable4.SetColumnSpan(this.lyTextBox11, 2);
            this.lyTextBox11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox11.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting53.FieldLength = -1;
            eapControlSetting53.FieldName = "";
            eapControlSetting53.FieldType = "";
            eapControlSetting53.TableName = "";
            this.lyTextBox11.EapControlSet = eapControlSetting53;
            this.lyTextBox11.IsFormat = false;
            this.lyTextBox11.IsShowThousandSymbol = false;
            this.lyTextBox11.Location = new System.Drawing.Point(381, 55);
            this.lyTextBox11.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox11.Name = "lyTextBox11";
            this.lyTextBox11.Required = false;
            this.lyTextBox11.Size = new System.Drawing.Size(183, 20);
            this.lyTextBox11.TabIndex = 212;
            this.lyTextBox11.Tag = null;
            this.lyTextBox11.Value = "lyTextBox1";
            // 
            // lyCombox11
            // 
            this.lyCombox11.AddItemSeparator = ';';
            this.lyCombox11.AutoSize = false;
            this.lyCombox11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyCombox11.Caption = "";
            this.lyCombox11.CaptionHeight = 17;
            this.lyCombox11.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.lyCombox11.ColumnCaptionHeight = 18;
            this.lyCombox11.ColumnFooterHeight = 18;
            this.lyCombox11.ContentHeight = 16;
            this.lyCombox11.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.lyCombox11.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting54.FieldLength = -1;
            eapControlSetting54.FieldName = "";
            eapControlSetting54.FieldType = "";
            eapControlSetting54.TableName = "";
            this.lyCombox11.EapControlSet = eapControlSetting54;
            this.lyCombox11.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox11.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox11.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox11.EditorHeight = 16;
            this.lyCombox11.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox11.Images"))));
            this.lyCombox11.IsSetShowAreaCol = true;
            this.lyCombox11.ItemHeight = 15;
            this.lyCombox11.Location = new System.Drawing.Point(275, 55);
            this.lyCombox11.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox11.MatchEntryTimeout = ((long)(2000));
            this.lyCombox11.MaxDropDownItems = ((short)(5));
            this.lyCombox11.MaxLength = 32767;
            this.lyCombox11.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox11.Name = "lyCombox11";
            this.lyCombox11.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox11.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox11.ShowColCount = 1;
            this.lyCombox11.ShowColIndex = 1;
            this.lyCombox11.Size = new System.Drawing.Size(100, 20);
            this.lyCombox11.TabIndex = 211;
            this.lyCombox11.Text = "lyCombox11";
            this.lyCombox11.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox11.PropBag = resources.GetString("lyCombox11.PropBag");
            // 
            // lyLabel14
            // 
            this.lyLabel14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel14.AutoSize = true;
            this.lyLabel14.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting55.FieldLength = -1;
            eapControlSetting55.FieldName = "";
            eapControlSetting55.FieldType = "";
            eapControlSetting55.TableName = "";
            this.lyLabel14.EapControlSet = eapControlSetting55;
            this.lyLabel14.Location = new System.Drawing.Point(393, 7);
            this.lyLabel14.Name = "lyLabel14";
            this.lyLabel14.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel14.Size = new System.Drawing.Size(65, 12);
            this.lyLabel14.TabIndex = 999;
            this.lyLabel14.Text = "证件类型：";
            this.lyLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel14.Value = "证件类型：";
            // 
            // lyLabel13
            // 
            this.lyLabel13.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting56.FieldLength = -1;
            eapControlSetting56.FieldName = "";
            eapControlSetting56.FieldType = "";
            eapControlSetting56.TableName = "";
            this.lyLabel13.EapControlSet = eapControlSetting56;
            this.lyLabel13.Location = new System.Drawing.Point(27, 33);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel13.Size = new System.Drawing.Size(53, 12);
            this.lyLabel13.TabIndex = 999;
            this.lyLabel13.Text = "手机号：";
            this.lyLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel13.Value = "手机号：";
            // 
            // lyCombox8
            // 
            this.lyCombox8.AddItemSeparator = ';';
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
            eapControlSetting57.FieldLength = -1;
            eapControlSetting57.FieldName = "";
            eapControlSetting57.FieldType = "";
            eapControlSetting57.TableName = "";
            this.lyCombox8.EapControlSet = eapControlSetting57;
            this.lyCombox8.EditorBackColor = System.Drawing.SystemColors.Window;
            this.lyCombox8.EditorFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lyCombox8.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.lyCombox8.EditorHeight = 16;
            this.lyCombox8.Images.Add(((System.Drawing.Image)(resources.GetObject("lyCombox8.Images"))));
            this.lyCombox8.IsSetShowAreaCol = true;
            this.lyCombox8.ItemHeight = 15;
            this.lyCombox8.Location = new System.Drawing.Point(464, 3);
            this.lyCombox8.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyCombox8.MatchEntryTimeout = ((long)(2000));
            this.lyCombox8.MaxDropDownItems = ((short)(5));
            this.lyCombox8.MaxLength = 32767;
            this.lyCombox8.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.lyCombox8.Name = "lyCombox8";
            this.lyCombox8.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.lyCombox8.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lyCombox8.ShowColCount = 1;
            this.lyCombox8.ShowColIndex = 1;
            this.lyCombox8.Size = new System.Drawing.Size(100, 20);
            this.lyCombox8.TabIndex = 203;
            this.lyCombox8.Text = "lyCombox8";
            this.lyCombox8.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lyCombox8.PropBag = resources.GetString("lyCombox8.PropBag");
            // 
            // lyTextBox9
            // 
            this.lyTextBox9.AutoSize = false;
            this.lyTextBox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox9.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting58.FieldLength = -1;
            eapControlSetting58.FieldName = "";
            eapControlSetting58.FieldType = "";
            eapControlSetting58.TableName = "";
            this.lyTextBox9.EapControlSet = eapControlSetting58;
            this.lyTextBox9.IsFormat = false;
            this.lyTextBox9.IsShowThousandSymbol = false;
            this.lyTextBox9.Location = new System.Drawing.Point(86, 29);
            this.lyTextBox9.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox9.Name = "lyTextBox9";
            this.lyTextBox9.Required = false;
            this.lyTextBox9.Size = new System.Drawing.Size(100, 20);
            this.lyTextBox9.TabIndex = 205;
            this.lyTextBox9.Tag = null;
            this.lyTextBox9.Value = "lyTextBox1";
            // 
            // lyLabel15
            // 
            this.lyLabel15.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel15.AutoSize = true;
            this.lyLabel15.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting59.FieldLength = -1;
            eapControlSetting59.FieldName = "";
            eapControlSetting59.FieldType = "";
            eapControlSetting59.TableName = "";
            this.lyLabel15.EapControlSet = eapControlSetting59;
            this.lyLabel15.Location = new System.Drawing.Point(582, 7);
            this.lyLabel15.Name = "lyLabel15";
            this.lyLabel15.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel15.Size = new System.Drawing.Size(65, 12);
            this.lyLabel15.TabIndex = 999;
            this.lyLabel15.Text = "证件号码：";
            this.lyLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel15.Value = "证件号码：";
            // 
            // lyTextBox10
            // 
            this.lyTextBox10.AutoSize = false;
            this.lyTextBox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting60.FieldLength = -1;
            eapControlSetting60.FieldName = "";
            eapControlSetting60.FieldType = "";
            eapControlSetting60.TableName = "";
            this.lyTextBox10.EapControlSet = eapControlSetting60;
            this.lyTextBox10.IsFormat = false;
            this.lyTextBox10.IsShowThousandSymbol = false;
            this.lyTextBox10.Location = new System.Drawing.Point(653, 3);
            this.lyTextBox10.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox10.Name = "lyTextBox10";
            this.lyTextBox10.Required = false;
            this.lyTextBox10.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox10.TabIndex = 204;
            this.lyTextBox10.Tag = null;
            this.lyTextBox10.Value = "lyTextBox1";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting61.FieldLength = -1;
            eapControlSetting61.FieldName = "";
            eapControlSetting61.FieldType = "";
            eapControlSetting61.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting61;
            this.lyLabel4.Location = new System.Drawing.Point(204, 33);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 999;
            this.lyLabel4.Text = "公司电话：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "公司电话：";
            // 
            // lyLabel29
            // 
            this.lyLabel29.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel29.AutoSize = true;
            this.lyLabel29.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting62.FieldLength = -1;
            eapControlSetting62.FieldName = "";
            eapControlSetting62.FieldType = "";
            eapControlSetting62.TableName = "";
            this.lyLabel29.EapControlSet = eapControlSetting62;
            this.lyLabel29.Location = new System.Drawing.Point(417, 33);
            this.lyLabel29.Name = "lyLabel29";
            this.lyLabel29.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel29.Size = new System.Drawing.Size(41, 12);
            this.lyLabel29.TabIndex = 999;
            this.lyLabel29.Text = "传真：";
            this.lyLabel29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel29.Value = "传真：";
            // 
            // lyLabel30
            // 
            this.lyLabel30.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel30.AutoSize = true;
            this.lyLabel30.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting63.FieldLength = -1;
            eapControlSetting63.FieldName = "";
            eapControlSetting63.FieldType = "";
            eapControlSetting63.TableName = "";
            this.lyLabel30.EapControlSet = eapControlSetting63;
            this.lyLabel30.Location = new System.Drawing.Point(600, 33);
            this.lyLabel30.Name = "lyLabel30";
            this.lyLabel30.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel30.Size = new System.Drawing.Size(47, 12);
            this.lyLabel30.TabIndex = 999;
            this.lyLabel30.Text = "Email：";
            this.lyLabel30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel30.Value = "Email：";
            // 
            // lyLabel31
            // 
            this.lyLabel31.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel31.AutoSize = true;
            this.lyLabel31.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            eapControlSetting64.FieldLength = -1;
            eapControlSetting64.FieldName = "";
            eapControlSetting64.FieldType = "";
            eapControlSetting64.TableName = "";
            this.lyLabel31.EapControlSet = eapControlSetting64;
            this.lyLabel31.Location = new System.Drawing.Point(606, 59);
            this.lyLabel31.Name = "lyLabel31";
            this.lyLabel31.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel31.Size = new System.Drawing.Size(41, 12);
            this.lyLabel31.TabIndex = 999;
            this.lyLabel31.Text = "邮编：";
            this.lyLabel31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel31.Value = "邮编：";
            // 
            // lyTextBox3
            // 
            this.lyTextBox3.AutoSize = false;
            this.lyTextBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting65.FieldLength = -1;
            eapControlSetting65.FieldName = "";
            eapControlSetting65.FieldType = "";
            eapControlSetting65.TableName = "";
            this.lyTextBox3.EapControlSet = eapControlSetting65;
            this.lyTextBox3.IsFormat = false;
            this.lyTextBox3.IsShowThousandSymbol = false;
            this.lyTextBox3.Location = new System.Drawing.Point(275, 29);
            this.lyTextBox3.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox3.Name = "lyTextBox3";
            this.lyTextBox3.Required = false;
            this.lyTextBox3.Size = new System.Drawing.Size(100, 20);
            this.lyTextBox3.TabIndex = 206;
            this.lyTextBox3.Tag = null;
            this.lyTextBox3.Value = "lyTextBox1";
            // 
            // lyTextBox7
            // 
            this.lyTextBox7.AutoSize = false;
            this.lyTextBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting66.FieldLength = -1;
            eapControlSetting66.FieldName = "";
            eapControlSetting66.FieldType = "";
            eapControlSetting66.TableName = "";
            this.lyTextBox7.EapControlSet = eapControlSetting66;
            this.lyTextBox7.IsFormat = false;
            this.lyTextBox7.IsShowThousandSymbol = false;
            this.lyTextBox7.Location = new System.Drawing.Point(464, 29);
            this.lyTextBox7.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox7.Name = "lyTextBox7";
            this.lyTextBox7.Required = false;
            this.lyTextBox7.Size = new System.Drawing.Size(100, 20);
            this.lyTextBox7.TabIndex = 207;
            this.lyTextBox7.Tag = null;
            this.lyTextBox7.Value = "lyTextBox1";
            // 
            // lyTextBox15
            // 
            this.lyTextBox15.AutoSize = false;
            this.lyTextBox15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox15.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox15.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting67.FieldLength = -1;
            eapControlSetting67.FieldName = "";
            eapControlSetting67.FieldType = "";
            eapControlSetting67.TableName = "";
            this.lyTextBox15.EapControlSet = eapControlSetting67;
            this.lyTextBox15.IsFormat = false;
            this.lyTextBox15.IsShowThousandSymbol = false;
            this.lyTextBox15.Location = new System.Drawing.Point(653, 29);
            this.lyTextBox15.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox15.Name = "lyTextBox15";
            this.lyTextBox15.Required = false;
            this.lyTextBox15.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox15.TabIndex = 208;
            this.lyTextBox15.Tag = null;
            this.lyTextBox15.Value = "lyTextBox1";
            // 
            // lyTextBox22
            // 
            this.lyTextBox22.AutoSize = false;
            this.lyTextBox22.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lyTextBox22.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyTextBox22.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting68.FieldLength = -1;
            eapControlSetting68.FieldName = "";
            eapControlSetting68.FieldType = "";
            eapControlSetting68.TableName = "";
            this.lyTextBox22.EapControlSet = eapControlSetting68;
            this.lyTextBox22.IsFormat = false;
            this.lyTextBox22.IsShowThousandSymbol = false;
            this.lyTextBox22.Location = new System.Drawing.Point(653, 55);
            this.lyTextBox22.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.CharacterHide;
            this.lyTextBox22.Name = "lyTextBox22";
            this.lyTextBox22.Required = false;
            this.lyTextBox22.Size = new System.Drawing.Size(102, 20);
            this.lyTextBox22.TabIndex = 213;
            this.lyTextBox22.Tag = null;
            this.lyTextBox22.Value = "lyTextBox1";
            // 
            // lyTable6
            // 
            this.lyTable6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTable6.ColumnCount = 8;
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable6.Controls.Add(this.lyButton5, 1, 0);
            this.lyTable6.Controls.Add(this.lyButton7, 2, 0);
            this.lyTable6.Controls.Add(this.lyButton9, 3, 0);
            this.lyTable6.Controls.Add(this.lyButton8, 4, 0);
            this.lyTable6.Controls.Add(this.lyButton1, 5, 0);
            this.lyTable6.Controls.Add(this.lyButton2, 6, 0);
            this.lyTable6.Location = new System.Drawing.Point(3, 483);
            this.lyTable6.Name = "lyTable6";
            this.lyTable6.RowCount = 1;
            this.lyTable6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable6.Size = new System.Drawing.Size(778, 26);
            this.lyTable6.TabIndex = 999;
            // 
            // lyButton5
            // 
            this.lyButton5.Click_date = new System.DateTime(((long)(0)));
            this.lyButton5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyButton5.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting69.FieldLength = -1;
            eapControlSetting69.FieldName = "";
            eapControlSetting69.FieldType = "";
            eapControlSetting69.TableName = "";
            this.lyButton5.EapControlSet = eapControlSetting69;
            this.lyButton5.Guid = "";
            this.lyButton5.Location = new System.Drawing.Point(92, 3);
            this.lyButton5.Name = "lyButton5";
            this.lyButton5.Size = new System.Drawing.Size(94, 20);
            this.lyButton5.TabIndex = 601;
            this.lyButton5.Text = "保存合同(&S)";
            this.lyButton5.UseVisualStyleBackColor = true;
            this.lyButton5.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton5.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton5.Click += new System.EventHandler(this.lyButton5_Click_1);
            // 
            // lyButton7
            // 
            this.lyButton7.Click_date = new System.DateTime(((long)(0)));
            this.lyButton7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyButton7.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting70.FieldLength = -1;
            eapControlSetting70.FieldName = "";
            eapControlSetting70.FieldType = "";
            eapControlSetting70.TableName = "";
            this.lyButton7.EapControlSet = eapControlSetting70;
            this.lyButton7.Guid = "";
            this.lyButton7.Location = new System.Drawing.Point(192, 3);
            this.lyButton7.Name = "lyButton7";
            this.lyButton7.Size = new System.Drawing.Size(94, 20);
            this.lyButton7.TabIndex = 602;
            this.lyButton7.Text = "打印合同(&P)";
            this.lyButton7.UseVisualStyleBackColor = true;
            this.lyButton7.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton7.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton7.Click += new System.EventHandler(this.lyButton7_Click);
            // 
            // lyButton9
            // 
            this.lyButton9.Click_date = new System.DateTime(((long)(0)));
            this.lyButton9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyButton9.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting71.FieldLength = -1;
            eapControlSetting71.FieldName = "";
            eapControlSetting71.FieldType = "";
            eapControlSetting71.TableName = "";
            this.lyButton9.EapControlSet = eapControlSetting71;
            this.lyButton9.Guid = "";
            this.lyButton9.Location = new System.Drawing.Point(292, 3);
            this.lyButton9.Name = "lyButton9";
            this.lyButton9.Size = new System.Drawing.Size(94, 20);
            this.lyButton9.TabIndex = 603;
            this.lyButton9.Text = "优惠申请";
            this.lyButton9.UseVisualStyleBackColor = true;
            this.lyButton9.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton9.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyButton8
            // 
            this.lyButton8.Click_date = new System.DateTime(((long)(0)));
            this.lyButton8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyButton8.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting72.FieldLength = -1;
            eapControlSetting72.FieldName = "";
            eapControlSetting72.FieldType = "";
            eapControlSetting72.TableName = "";
            this.lyButton8.EapControlSet = eapControlSetting72;
            this.lyButton8.Guid = "";
            this.lyButton8.Location = new System.Drawing.Point(392, 3);
            this.lyButton8.Name = "lyButton8";
            this.lyButton8.Size = new System.Drawing.Size(94, 20);
            this.lyButton8.TabIndex = 604;
            this.lyButton8.Text = "精品车务代办";
            this.lyButton8.UseVisualStyleBackColor = true;
            this.lyButton8.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton8.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyButton1
            // 
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting73.FieldLength = -1;
            eapControlSetting73.FieldName = "";
            eapControlSetting73.FieldType = "";
            eapControlSetting73.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting73;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(492, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(94, 20);
            this.lyButton1.TabIndex = 605;
            this.lyButton1.Text = "配车";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // lyButton2
            // 
            this.lyButton2.Click_date = new System.DateTime(((long)(0)));
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.NONE;
            this.lyButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting74.FieldLength = -1;
            eapControlSetting74.FieldName = "";
            eapControlSetting74.FieldType = "";
            eapControlSetting74.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting74;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(592, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(94, 20);
            this.lyButton2.TabIndex = 606;
            this.lyButton2.Text = "退出";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            // 
            // SaleContractManage2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.ControlBox = false;
            this.Controls.Add(this.lyFieldSet2);
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.lyFieldSet1);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.lyTable6);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.Name = "SaleContractManage2";
            this.Text = "SaleContractManage2";
            this.Load += new System.EventHandler(this.SaleContractManage2_Load);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.lyTable2.ResumeLayout(false);
            this.lyTable2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.lyTable5.ResumeLayout(false);
            this.lyTable5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Txt_Seach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyDateEdit1)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox17)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.lyFieldSet2.ResumeLayout(false);
            this.lyFieldSet2.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.lyTable3.ResumeLayout(false);
            this.lyTable3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox4)).EndInit();
            this.groupBox7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyFieldSet1.ResumeLayout(false);
            this.lyFieldSet1.PerformLayout();
            this.lyTable4.ResumeLayout(false);
            this.lyTable4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyCombox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lyTextBox22)).EndInit();
            this.lyTable6.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
