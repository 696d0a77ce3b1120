/*
 * A demo form that shows how shared controls and dialogs are used. On load it fills a dealer grid
 * and a search box's autocomplete list from the IDealerInfo service, and gives a second grid an
 * empty column layout. Button handlers open message boxes, a waiting box and modal query windows,
 * and bind hand-built one-row DataTables into a group of input controls. The ilist field is filled
 * once during load and read both by the search box and by the dealer grid's in-cell autocomplete,
 * so it is shared state between the load handler and later edits.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.Tools;
using EVRILIO.UI.Common.Dialog;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using EVRILIO.CacheData;
using VELTALIX.TEC.Framework.Component.Container;


namespace EVRILIO.UI.Common.SystemManage
{
    public partial class FrmExample : CYVATRA_BaseForm
    {
        #region 构造函数

        /// <summary>
        /// InitializeComponent builds every control field below; the ilist field initializer has
        /// already run by then, so ilist is never null when handlers use it.
        /// </summary>
        public FrmExample()
        {
            InitializeComponent();
        }


        #endregion

        #region 页面加载

        /// <summary>
        /// Filled once in FrmExample_Load with one "code name" string per dealer row. The same
        /// instance becomes Txt_Seach's custom source and is passed to lyFlexGrid1.DoAutoComplete,
        /// so adding entries here affects both.
        /// </summary>
        AutoCompleteStringCollection ilist = new AutoCompleteStringCollection();
        private void FrmExample_Load(object sender, EventArgs e)
        {
            // Gives the history-record control groupBox2 and this form's Name; these must be set
            // in Load, after InitializeComponent has created groupBox2.
            dataHisRecordControl1.Ctl_record = groupBox2;
            dataHisRecordControl1.Form_Name = this.Name;

            // Mode and source are set here, but the list itself is attached only after the loop
            // below has filled ilist.
            Txt_Seach.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            Txt_Seach.AutoCompleteSource = AutoCompleteSource.CustomSource;

            // The dealer service comes from the shared container rather than being created here,
            // so any registered IDealerInfo implementation is used.
            IDealerInfo bll = ContainerContext.Container.Resolve<IDealerInfo>();

            // An empty Dictionary is passed; the same DataTable then feeds both the autocomplete
            // list and lyFlexGrid1.
            DataTable dt = bll.GetDealerInfo(new Dictionary<string, string>());
            // The table name is set before BindControl receives dt further down.
            dt.TableName = "专营店信息";
            foreach (DataRow dr in dt.Rows)
            {
                // Each dealer becomes "code name" joined by one space, e.g. DLR_CODE "A01" and
                // DLR_SHORT_NAME "East" give "A01 East"; a DBNull field turns into an empty
                // string, so a missing name gives "A01 " with the trailing space.
                string s = dr["DLR_CODE"].ToString()+" "+ dr["DLR_SHORT_NAME"].ToString();
                ilist.Add(s);
            }

            // Assigned after the loop, so the text box gets the complete list at once.
            Txt_Seach.AutoCompleteCustomSource = ilist;

            // The column spec is comma-separated entries of six colon-separated parts: a caption,
            // a DataTable column name, a flag, an alignment word, a number and a flag. It names
            // two of dt's columns, DLR_CODE and DLR_SHORT_NAME, and must be in place before
            // BindControl runs.
            lyFlexGrid1.Tag = "专营店编码:DLR_CODE:true:left:200:true,专营店名称:DLR_SHORT_NAME:true:left:200:true";

            // Binds the dealer table into lyFlexGrid1 using the Tag set just above.
            BindControl(dt, lyFlexGrid1);


            #region 回退件查询
            // Builds an 18-entry column spec in the same six-part format; only the last entry
            // lacks a trailing comma, so the joined string does not end with a separator.
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("序号:ROWNO:false:center:50:true,");
            // PART_ID and, at the end, UPDATE_CONTROL_ID are the only entries whose last flag is
            // false; every other entry ends in true.
            sb1.Append("PART_ID:PART_ID:false:center:80:false,");
            sb1.Append("备件品牌:PART_BRAND_CODE_NAME:false:center:80:true,");
            sb1.Append("备件编码:PART_NO:false:center:80:true,");
            sb1.Append("备件名称:ELEMENT_NAME_CN:false:left:100:true,");
            sb1.Append("备件状态:PART_STATE_NAME:false:center:80:true,");
            sb1.Append("备件类别:PART_TYPE_NAME:false:center:80:true,");
            sb1.Append("技术摘要:PART_TECH_SUMMARY:false:left:100:true,");
            sb1.Append("SC:SC_CODE:false:center:80:true,");
            sb1.Append("库存开关:STOCK_STATE_NAME:false:center:80:true,");
            sb1.Append("采购开关:PUR_STATE_NAME:false:center:80:true,");
            sb1.Append("销售开关:SALE_STATE_NAME:false:center:80:true,");
            sb1.Append("限制:HAS_LIMIT_NAME:false:center:80:true,");
            sb1.Append("替换件号:REPLACE_PART_NO:false:center:80:true,");
            sb1.Append("互换码:REPLACE_CODE:false:center:80:true,");
            sb1.Append("适用车型:FIT_CAR_TYPE_NAME:false:center:80:true,");
            sb1.Append("支给件:ASS_PART_NO:false:center:80:true,");
            sb1.Append("UPDATE_CONTROL_ID:UPDATE_CONTROL_ID:false:center:80:false");
            // The Tag must hold the spec before Bind is called so the grid can read its columns.
            lyFlexGrid2.Tag = sb1.ToString();
            // The cast gives null the DataTable type so the call goes to the DataTable-taking
            // Bind; the grid gets its layout with no rows.
            lyFlexGrid2.Bind(null as DataTable);
            #endregion

            #region 备件查询

            // Builds a spec with the same 18 entries as sb1, entry for entry.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("序号:ROWNO:false:center:50:true,");
            sb.Append("PART_ID:PART_ID:false:center:80:false,");
            sb.Append("备件品牌:PART_BRAND_CODE_NAME:false:center:80:true,");
            sb.Append("备件编码:PART_NO:false:center:80:true,");
            sb.Append("备件名称:ELEMENT_NAME_CN:false:left:100:true,");
            sb.Append("备件状态:PART_STATE_NAME:false:center:80:true,");
            sb.Append("备件类别:PART_TYPE_NAME:false:center:80:true,");
            sb.Append("技术摘要:PART_TECH_SUMMARY:false:left:100:true,");
            sb.Append("SC:SC_CODE:false:center:80:true,");
            sb.Append("库存开关:STOCK_STATE_NAME:false:center:80:true,");
            sb.Append("采购开关:PUR_STATE_NAME:false:center:80:true,");
            sb.Append("销售开关:SALE_STATE_NAME:false:center:80:true,");
            sb.Append("限制:HAS_LIMIT_NAME:false:center:80:true,");
            sb.Append("替换件号:REPLACE_PART_NO:false:center:80:true,");
            sb.Append("互换码:REPLACE_CODE:false:center:80:true,");
            sb.Append("适用车型:FIT_CAR_TYPE_NAME:false:center:80:true,");
            sb.Append("支给件:ASS_PART_NO:false:center:80:true,");
            sb.Append("UPDATE_CONTROL_ID:UPDATE_CONTROL_ID:false:center:80:false");
            // This replaces the Tag set from sb1; because both strings are identical, lyFlexGrid2
            // ends load with the same layout either way.
            lyFlexGrid2.Tag = sb.ToString();
            // Binds null again, so after load lyFlexGrid2 still shows the columns and no rows.
            lyFlexGrid2.Bind(null as DataTable);

            #endregion


        }

        /// <summary>
        /// 参数绑定文本框或马克斯编辑控件
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="list"></param>
        private void demo_AutoComplete(LYTextBox textBox, AutoCompleteStringCollection list)
        {
           
            // Applies the same three settings that FrmExample_Load gives Txt_Seach, in the same
            // order: mode, then source, then the list that backs it.
            textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            textBox.AutoCompleteCustomSource = list;
        }

        #endregion

        #region MessageBox使用

        private void lyButton1_Click(object sender, EventArgs e)
        {
            // The delegate runs the waiting box's work, here a 5000 ms sleep; the other arguments
            // are the number 5, the displayed text and two false flags.
            CYVATRA_WaitingBox w = new CYVATRA_WaitingBox((obj, args) =>
            {
                System.Threading.Thread.Sleep(5000);
            }, 5, "Please Wait...", false, false);

            // ShowDialog is modal, so this handler does not continue until the waiting box closes.
            w.ShowDialog(this);

            // Message is read only after the dialog has returned, so it reflects the finished
            // work.
            string message = w.Message;
        }

        private void lyButton2_Click(object sender, EventArgs e)
        {
            // The plain overload with text, caption and an empty final string.
            CYVATRA_FrmMsgBox.Show("保存成功!", "信息提示", "");
        }

        private void lyButton6_Click(object sender, EventArgs e)
        {
            // Same text and caption as lyButton2, but through the overload that takes an int, here
            // 1000, before the text.
            CYVATRA_FrmMsgBox.Show(1000, "保存成功!", "信息提示", "");
        }

        private void lyButton16_Click(object sender, EventArgs e)
        {
            // Uses the overload that takes explicit button and icon enums: OK with Information.
            CYVATRA_FrmMsgBox.Show("请输入姓名!", "系统警告", CYVATRA_FrmMsgBox.MyButtons.OK, CYVATRA_FrmMsgBox.MyIcon.Information, "");
        }

        private void lyButton3_Click(object sender, EventArgs e)
        {
            // OKCancel with the Question icon.
            CYVATRA_FrmMsgBox.Show("请确认信息？", "信息提示", CYVATRA_FrmMsgBox.MyButtons.OKCancel, CYVATRA_FrmMsgBox.MyIcon.Question, "");
        }

        private void lyButton5_Click(object sender, EventArgs e)
        {
            // YesNo with the Question icon.
            CYVATRA_FrmMsgBox.Show("是否提交？", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "");
        }

        private void lyButton4_Click(object sender, EventArgs e)
        {
            // The dictionary overload of Show takes several message parts keyed by MessageType
            // values.
            IDictionary<string, string> dict = new Dictionary<string, string>();
            
            // Uses the indexer rather than Add, so setting a key twice overwrites it instead of
            // throwing.
            dict[MessageType.用户提醒信息] = "系统出现异常,请联系管理员!";
            // A second entry under a different MessageType key, so the dictionary holds two parts.
            dict[MessageType.原始异常信息] = "ORA-0001:字符转换失败";
            CYVATRA_FrmMsgBox.Show(dict, "信息提示", "");
        }


        //失去焦点执行的方法
        static EventHandler<EventArgs> fu;
        /// <summary>
        /// Commits an in-place editor's text into lyFlexGrid1. The editor's Tag must be "row,col";
        /// e.g. Tag "3,2" writes the text into row 3, column 2. A null Tag throws
        /// NullReferenceException, and a non-numeric part makes int.Parse throw FormatException,
        /// after the editor has already been hidden.
        /// </summary>
        private void tbx_LostFocus(object sender, EventArgs e)
        {

            // Restores the grid's look first, before the editor is hidden and the value written.
            this.lyFlexGrid1.BackColor = System.Drawing.Color.Empty;
            this.lyFlexGrid1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            Control cr = (Control)sender;
            // Hides the editor before its text is copied; the text is still readable after hiding.
            cr.Visible = false;
            // Splitting on ',' gives the row at index 0 and the column at index 1; a Tag without a
            // comma makes strs[1] throw IndexOutOfRangeException.
            string[] strs = cr.Tag.ToString().Split(new char[] { ',' });
            this.lyFlexGrid1[int.Parse(strs[0]), int.Parse(strs[1])] = cr.Text;
            // The grid is enabled again only once the value is in the cell.
            this.lyFlexGrid1.Enabled = true;
        }

        //可编辑控件执行方法
        private void lyFlexGrid1_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            //实现文本自动填充操作
            lyFlexGrid1.DoAutoComplete(ilist);
        }



        /// <summary>
        /// Opens the dealer query with three values taken from text boxes and copies its results
        /// into lySelectWindow2.
        /// </summary>
        private void lySelectWindow2_Click(object sender, EventArgs e)
        {
            // The dealer name is not trimmed, unlike the two values below, so a name of only
            // spaces is passed as is.
            String dlrName = this.lyTextBox217.Text;
            String cgCode = this.txtCBCode.Text.Trim();
            String type = this.txtTType.Text.Trim();
            // An empty name is replaced by "1" before the query is created; e.g. a blank
            // lyTextBox217 sends "1".
            if (dlrName == string.Empty)
                dlrName = "1";
            // Replacing an empty string with "" leaves cgCode and type unchanged, so these two
            // values pass through as typed, after trimming.
            if (cgCode == string.Empty)
                cgCode = "";
            if (type == string.Empty)
                type = "";
            CYVATRA_DealerQuery ppi = new CYVATRA_DealerQuery(dlrName, cgCode,type,false);
            // Set after construction and before ShowDialog, so the dialog sees it when it opens.
            ppi.excludeChild = true;
            // Modal call; the two lines below run only after the dialog closes and read whatever
            // resTxt and resValue hold then.
            ppi.ShowDialog();
            this.lySelectWindow2.Text = ppi.resTxt;
            this.lySelectWindow2.Value = ppi.resValue;
        }

        private void lySelectWindow3_Click(object sender, EventArgs e)
        {
            // The four arguments come from lyTextBox23, lyTextBox21, lyTextBox24 and lyTextBox213,
            // in that order, untrimmed.
            CYVATRA_QueryEmployee tp = new CYVATRA_QueryEmployee(this.lyTextBox23.Text, this.lyTextBox21.Text, 
                this.lyTextBox24.Text, this.lyTextBox213.Text);
            // Modal, as in lySelectWindow2_Click; the results are copied into lySelectWindow3
            // after it closes.
            tp.ShowDialog();
            this.lySelectWindow3.Text = tp.resTxt;
            this.lySelectWindow3.Value = tp.resValue;
        }

        #endregion

        #region 柔性域

        /// <summary>
        /// Sets the controls' Tag keys, binds a one-row mock table into lyGroupBox1, then
        /// configures the lookup control and the dealer combo. The Tags are assigned before
        /// BindControl is called so they are already in place when it runs.
        /// </summary>
        private void lyButton7_Click(object sender, EventArgs e)
        {
            // A chained assignment gives both text boxes the same Tag string.
            this.txtUserName1.Tag = this.txtUserName2.Tag = "UserName";
            // Three controls share the SalePrice key, including lyMoneyEdit1.
            this.txtSalePrice1.Tag = this.txtSalePrice2.Tag = this.lyMoneyEdit1.Tag = "SalePrice";
            this.txtSaleDate1.Tag = this.txtSaleDate2.Tag = "SaleDate";
            // The select windows get a two-part "code:name" key, matching the DLR_CODE and
            // DLR_NAME columns of MockData.
            this.txtSelect1.Tag = this.txtSelect2.Tag = "DLR_CODE:DLR_NAME";
            // Each call builds a fresh table, so repeated clicks bind new values, with
            // DateTime.Now taken again.
            DataTable dt = MockData();
            BindControl(dt, lyGroupBox1);

            this.lookupValueControl1.LookupTypeCode = "SE0001";

            // ValueMember and DisplayMember are set before BindCombox so the bound items use these
            // two columns.
            cbxNetList.ValueMember="DLR_CODE";
            cbxNetList.DisplayMember="DLR_NAME";
            // Passes true and the text 全部 along with the list from MockNetList.
            BindCombox(cbxNetList,MockNetList(),true,"全部");
        }

        private void lyButton8_Click(object sender, EventArgs e)
        {
            // Binds the same kind of mock table as lyButton7, but through the data-bind extender
            // with its flag set to true instead of BindControl.
            DataTable dt = MockData();
            this.lyDataBindExtender1.BindData(dt,true);
            
        }

        private void lyButton9_Click(object sender, EventArgs e)
        {
            // Calls the group box's Reset on the controls that lyButton7 and lyButton8 filled.
            this.lyGroupBox1.Reset();
        }

        /// <summary>
        /// Builds a table of seven columns and one row. The columns come from
        /// DataColumnCollection.Add(string) and are therefore string-typed, so 999999.99 is stored
        /// as the string "999999.99" and DateTime.Now as its text in the current culture.
        /// </summary>
        private System.Data.DataTable MockData()
        {
            return new System.Data.DataTable
            {
                TableName = "数据绑定",
                Columns = { "USERNAME", "SALEPRICE", "SALEDATE", "DLR_CODE", "DLR_NAME", "DLR_Area", "DLR_Phone" },
                Rows = { new object[] { "李四光", 999999.99, DateTime.Now, "V2321", "广州广大", "020", "68868888" } }
            };
        }

        /// <summary>
        /// Five string columns but a row of four values; DataRowCollection.Add fills the missing
        /// trailing column, FORMSELECT, with DBNull, while ISPRESENT holds an empty string.
        /// </summary>
        private System.Data.DataTable MockGridData()
        {
            return new System.Data.DataTable
            {
                TableName = "网格绑定",
                Columns = { "USERNAME", "DLR_CODE", "DLR_NAME", "ISPRESENT", "FORMSELECT" },
                Rows = { new object[] { "张三疯", "V2321", "广州广大", "" } }
            };
        }
        #endregion

        #region 字段与控件

        private VELTALIX.Framework.Controls.LYBarCode _c1BarCode;
        private System.Data.DataTable _dt;
        private int _item;
        /// <summary>
        /// Starts as an empty DataTable when the form is created, unlike _dt, which starts as null.
        /// </summary>
        private System.Data.DataTable DT_MUTILHEAD = new System.Data.DataTable();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Used by lyButton8_Click to bind MockData through BindData.
        /// </summary>
        private VELTALIX.Framework.Controls.LYDataBindExtender lyDataBindExtender1;
        private VELTALIX.Framework.Controls.LYTabControl lyTabControl2;
        private System.Windows.Forms.TabPage tabPage9;
        private System.Windows.Forms.TabPage tabPage10;
        private System.Windows.Forms.TabPage tabPage11;
        private VELTALIX.Framework.Controls.LYButton lyButton18;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox211;
        private VELTALIX.Framework.Controls.LYButton lyButton17;
        private VELTALIX.Framework.Controls.LYButton lyButton19;
        private VELTALIX.Framework.Controls.LYButton lyButton20;
        private VELTALIX.Framework.Controls.LYButton lyButton22;
        private VELTALIX.Framework.Controls.LYButton lyButton21;
        /// <summary>
        /// Receives its column spec and an empty binding in FrmExample_Load.
        /// </summary>
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid2;
        private System.Windows.Forms.TabPage tabPage12;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid3;
        private VELTALIX.Framework.Controls.LYFloatPager lyFloatPager1;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.TabPage tabPage13;
        private VELTALIX.Framework.Controls.LYAutoIndent lyAutoIndent1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TabPage tabPage14;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox4;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid4;
        private VELTALIX.Framework.Controls.LYFieldSet lyFieldSet3;
        private VELTALIX.Framework.Controls.LYButton lyButton23;
        private VELTALIX.Framework.Controls.LYButton lyButton24;
        private System.Windows.Forms.TabPage tabPage16;
        private VELTALIX.Framework.Controls.LYButton lyButton27;
        private VELTALIX.Framework.Controls.LYButton lyButton26;
        private VELTALIX.Framework.Controls.LYButton lyButton25;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox212;
        private VELTALIX.ReportTool.Winform.ReportControl.ReportGrid reportGrid1;
        private VELTALIX.Framework.Controls.LYButton lyButton28;
        private VELTALIX.Framework.Controls.LYButton lyButton29;
        private VELTALIX.Framework.Controls.LYButton lyButton30;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox214;
        private VELTALIX.Framework.Controls.LYButton lyButton31;
        private System.Windows.Forms.TabPage tabPage17;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox216;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox215;
        private VELTALIX.Framework.Controls.LYBarCode lyBarCode1;
        private VELTALIX.Framework.Controls.LYQRCode lyqrCode1;
        private VELTALIX.Framework.Controls.LYButton lyButton32;
        private System.Windows.Forms.TabPage tabPage15;
        private System.Windows.Forms.Splitter splitter1;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid5;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCalculate;
        private System.Windows.Forms.TextBox txtHorizontal;
        private System.Windows.Forms.TextBox txtVertical;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStrip miniToolStrip;
        private System.Windows.Forms.TabPage tabDataBind;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox phonetextTest;
        private VELTALIX.Framework.Controls.LYPhoneNoBlock phoneText;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox3;
        private VELTALIX.Framework.Controls.LYGridPager lyGridPager1;
        private VELTALIX.Framework.Controls.LYFlexGrid gridPage;
        private VELTALIX.Framework.Controls.LYButton lyButton14;
        /// <summary>
        /// Target of BindControl in lyButton7_Click and of Reset in lyButton9_Click.
        /// </summary>
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
        private VELTALIX.Framework.Controls.LYButton lyButton10;
        private VELTALIX.Framework.Controls.LYButton lyButton9;
        private VELTALIX.Framework.Controls.LYButton lyButton8;
        private VELTALIX.Framework.Controls.LYButton lyButton7;
        private VELTALIX.Framework.Controls.LYTable lyTable7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel45;
        /// <summary>
        /// This field and txtUserName2 carry the "UserName" Tag set in lyButton7_Click.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 txtUserName1;
        private VELTALIX.Framework.Controls.LYTextBox2 txtUserName2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel46;
        private VELTALIX.Framework.Controls.LYLabel lyLabel47;
        private VELTALIX.Framework.Controls.LYLabel lyLabel48;
        private VELTALIX.Framework.Controls.LYMoneyEdit txtSalePrice2;
        private VELTALIX.Framework.Controls.LYMoneyEdit txtSalePrice1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel49;
        private VELTALIX.Framework.Controls.LYLabel lyLabel50;
        /// <summary>
        /// This field and txtSaleDate2 carry the "SaleDate" Tag.
        /// </summary>
        private VELTALIX.Framework.Controls.LYDateEdit2 txtSaleDate1;
        private VELTALIX.Framework.Controls.LYDateEdit2 txtSaleDate2;
        /// <summary>
        /// This field and txtSelect2 carry the two-part "DLR_CODE:DLR_NAME" Tag.
        /// </summary>
        private VELTALIX.Framework.Controls.LYSelectWindow txtSelect1;
        private VELTALIX.Framework.Controls.LYSelectWindow txtSelect2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel51;
        private VELTALIX.Framework.Controls.LYLabel lyLabel52;
        private VELTALIX.Framework.Controls.LYLabel lyLabel53;
        private VELTALIX.Framework.Controls.LYLabel lyLabel54;
        /// <summary>
        /// Gets LookupTypeCode "SE0001" in lyButton7_Click.
        /// </summary>
        private EVRILIO.UI.Common.Controls.LookupValueControl lookupValueControl1;
        /// <summary>
        /// Bound through BindCombox with DLR_CODE as its value and DLR_NAME as its display text.
        /// </summary>
        private VELTALIX.Framework.Controls.LYCombox2 cbxNetList;
        private VELTALIX.Framework.Controls.LYLabel lyLabel55;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox210;
        private VELTALIX.Framework.Controls.LYLabel lyLabel56;
        /// <summary>
        /// Shares the SalePrice Tag with the two sale-price edits.
        /// </summary>
        private VELTALIX.Framework.Controls.LYMoneyEdit lyMoneyEdit1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYFlexGrid gridNoPage;
        private VELTALIX.Framework.Controls.LYButton lyButton12;
        private VELTALIX.Framework.Controls.LYButton lyButton11;
        private System.Windows.Forms.TabPage tabPage7;
        private VELTALIX.Framework.Controls.LYTable lyTable12;
        private VELTALIX.Framework.Controls.LYLabel lyLabel62;
        private VELTALIX.Framework.Controls.LYLabel lyLabel63;
        /// <summary>
        /// Its text becomes the first argument of the dealer query; if empty, "1" is sent instead.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox217;
        private VELTALIX.Framework.Controls.LYLabel lyLabel64;
        private VELTALIX.Framework.Controls.LYLabel lyLabel24;
        /// <summary>
        /// Holds the text and value returned by the dealer query after its dialog closes.
        /// </summary>
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel59;
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel65;
        private VELTALIX.Framework.Controls.LYLabel lyLabel66;
        private VELTALIX.Framework.Controls.LYLabel lyLabel67;
        private VELTALIX.Framework.Controls.LYLabel lyLabel68;
        /// <summary>
        /// Second argument to the employee query in lySelectWindow3_Click.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        /// <summary>
        /// First argument to the employee query.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox23;
        private VELTALIX.Framework.Controls.LYLabel lyLabel43;
        private VELTALIX.Framework.Controls.LYLabel lyLabel41;
        /// <summary>
        /// Third argument to the employee query.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox24;
        private VELTALIX.Framework.Controls.LYLabel lyLabel42;
        private VELTALIX.Framework.Controls.LYLabel lyLabel60;
        /// <summary>
        /// Fourth argument to the employee query.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox213;
        private VELTALIX.Framework.Controls.LYLabel lyLabel61;
        private VELTALIX.Framework.Controls.LYLabel lyLabel44;
        /// <summary>
        /// Holds the text and value returned by the employee query.
        /// </summary>
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel69;
        private VELTALIX.Framework.Controls.LYLabel lyLabel70;
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow5;
        private System.Windows.Forms.TabPage tabPage5;
        private VELTALIX.Framework.Controls.LYTable lyTable10;
        private VELTALIX.Framework.Controls.LYLabel lyLabel58;
        private VELTALIX.Framework.Controls.LYLabel lyLabel57;
        /// <summary>
        /// Its autocomplete uses SuggestAppend with the shared ilist, filled in FrmExample_Load.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox Txt_Seach;
        /// <summary>
        /// Bound to the dealer table on load; tbx_LostFocus writes edited cell values into it and
        /// re-enables it.
        /// </summary>
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private System.Windows.Forms.TabPage tabPage4;
        /// <summary>
        /// Handed to dataHisRecordControl1 as its Ctl_record during load.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel23;
        /// <summary>
        /// Receives groupBox2 and the form's Name in FrmExample_Load.
        /// </summary>
        private EVRILIO.UI.Common.Controls.DataHisRecordControl dataHisRecordControl1;
        private VELTALIX.Framework.Controls.LYDateEdit lyDateEdit1;
        private VELTALIX.Framework.Controls.LYTextBox Txt_Cust;
        private VELTALIX.Framework.Controls.LYLabel lyLabel18;
        private VELTALIX.Framework.Controls.LYCombox lyCombox6;
        private VELTALIX.Framework.Controls.LYCombox lyCombox12;
        private VELTALIX.Framework.Controls.LYLabel lyLabel19;
        private VELTALIX.Framework.Controls.LYLabel lyLabel21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel20;
        private VELTALIX.Framework.Controls.LYLabel lyLabel22;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton1;
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow1;
        private VELTALIX.Framework.Controls.LYCheckBox lyCheckBox1;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton3;
        private System.Windows.Forms.TabPage tabPage2;
        private VELTALIX.Framework.Controls.LYTable lyTable9;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYButton lyButton4;
        private VELTALIX.Framework.Controls.LYButton lyButton5;
        private VELTALIX.Framework.Controls.LYButton lyButton6;
        private VELTALIX.Framework.Controls.LYButton lyButton3;
        private VELTALIX.Framework.Controls.LYButton lyButton16;
        private System.Windows.Forms.TabPage tabPage3;
        private VELTALIX.Framework.Controls.LYFieldSet lyFieldSet2;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYCombox lyCombox1;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYCombox lyCombox2;
        private VELTALIX.Framework.Controls.LYCombox lyCombox3;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox2;
        private VELTALIX.Framework.Controls.LYCombox lyCombox4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYCombox lyCombox5;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYLabel lyLabel11;
        private VELTALIX.Framework.Controls.LYLabel lyLabel12;
        private VELTALIX.Framework.Controls.LYLabel lyLabel17;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox6;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox12;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox13;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox14;
        private VELTALIX.Framework.Controls.LYFieldSet lyFieldSet4;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYCombox lyCombox16;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox25;
        private VELTALIX.Framework.Controls.LYLabel lyLabel28;
        private VELTALIX.Framework.Controls.LYLabel lyLabel32;
        private VELTALIX.Framework.Controls.LYLabel lyLabel33;
        private VELTALIX.Framework.Controls.LYCombox lyCombox17;
        private VELTALIX.Framework.Controls.LYCombox lyCombox18;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox26;
        private VELTALIX.Framework.Controls.LYCombox lyCombox19;
        private VELTALIX.Framework.Controls.LYLabel lyLabel34;
        private VELTALIX.Framework.Controls.LYLabel lyLabel35;
        private VELTALIX.Framework.Controls.LYCombox lyCombox20;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox27;
        private VELTALIX.Framework.Controls.LYLabel lyLabel36;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox28;
        private VELTALIX.Framework.Controls.LYLabel lyLabel37;
        private VELTALIX.Framework.Controls.LYLabel lyLabel38;
        private VELTALIX.Framework.Controls.LYLabel lyLabel39;
        private VELTALIX.Framework.Controls.LYLabel lyLabel40;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox29;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox30;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox31;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox32;
        private VELTALIX.Framework.Controls.LYFieldSet lyFieldSet1;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYCombox lyCombox7;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel16;
        private VELTALIX.Framework.Controls.LYCombox lyCombox9;
        private VELTALIX.Framework.Controls.LYCombox lyCombox10;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox11;
        private VELTALIX.Framework.Controls.LYCombox lyCombox11;
        private VELTALIX.Framework.Controls.LYLabel lyLabel14;
        private VELTALIX.Framework.Controls.LYLabel lyLabel13;
        private VELTALIX.Framework.Controls.LYCombox lyCombox8;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox9;
        private VELTALIX.Framework.Controls.LYLabel lyLabel15;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox10;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel29;
        private VELTALIX.Framework.Controls.LYLabel lyLabel30;
        private VELTALIX.Framework.Controls.LYLabel lyLabel31;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox3;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox7;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox15;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox22;
        private System.Windows.Forms.TabPage tabPage1;
        private VELTALIX.Framework.Controls.LYTable lyTable8;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private System.Windows.Forms.TabPage tabPage6;
        private VELTALIX.Framework.Controls.LYTable lyTable11;
        private VELTALIX.Framework.Controls.LYButton lyButton15;
        private VELTALIX.Framework.Controls.LYButton lyButton13;
        private VELTALIX.Framework.Controls.LYTabControl lyTabControl1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel25;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox218;
        private VELTALIX.Framework.Controls.LYLabel lyLabel26;
        private VELTALIX.Framework.Controls.LYLabel lyLabel27;
        private VELTALIX.Framework.Controls.LYSelectWindow lySw_ShowProvinceDlr;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_Dlr_Brand;
        private VELTALIX.Framework.Controls.LYLabel lyLabel71;
        private VELTALIX.Framework.Controls.LYRadioButton lyShowWareHouse;
        private VELTALIX.Framework.Controls.LYRadioButton lyShowZone;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_ColCount;
        private VELTALIX.Framework.Controls.LYLabel lyLabel72;
        private VELTALIX.Framework.Controls.LYLabel lyLabel73;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox219;
        private VELTALIX.Framework.Controls.LYLabel lyLabel74;
        private VELTALIX.Framework.Controls.LYLabel lyLabel75;
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow6;
        private VELTALIX.Framework.Controls.LYButton btn_attachment_download;
        private VELTALIX.Framework.Controls.LYButton btn_attachment_upload;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel76;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_att_scene_code;
        private VELTALIX.Framework.Controls.LYLabel lyLabel78;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_att_link_code;
        private VELTALIX.Framework.Controls.LYLabel lyLabel77;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_att_brand_code;
        private VELTALIX.Framework.Controls.LYLabel lyLabel79;
        /// <summary>
        /// Trimmed and passed as the third dealer-query argument.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 txtTType;
        private VELTALIX.Framework.Controls.LYLabel lyLabel80;
        private VELTALIX.Framework.Controls.LYLabel lyLabel81;
        /// <summary>
        /// Trimmed and passed as the second dealer-query argument.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 txtCBCode;
        private VELTALIX.Framework.Controls.LYLabel lyLabel82;
        private VELTALIX.Framework.Controls.LYTextBox2 txtTType2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel83;
        private VELTALIX.Framework.Controls.LYLabel lyLabel84;
        private VELTALIX.Framework.Controls.LYTextBox2 tbxOrgType;
        private VELTALIX.Framework.Controls.LYLabel lyLabel85;

        #endregion



    }
}
