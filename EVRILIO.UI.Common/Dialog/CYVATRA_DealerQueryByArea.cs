/*
 * Shows a modal picker of dealers ("专营店") grouped by big area and small area, and returns the
 * ticked dealers to the caller through public string fields. On load, and again on each re-query,
 * a parameter dictionary is sent to IDealerInfo.GetMutiBrandDealerInfo, and DrawControls turns the
 * resulting rows into nested panels of checkboxes inside panel1. The controls it creates are named
 * with a fixed prefix plus an area or dealer id ("CheckBox_", "Button_", "Panel_", "sCheckBox_",
 * "lyTable_", "dlrCheckBox_"), and every event handler finds them again through Controls.Find on
 * those names, so the names are the contract between the drawing code and the handlers. Confirming
 * with the button or Enter fills resText, resValue and resDlrCode as comma-terminated lists, and
 * FormClosed strips the last comma, so callers should read them after the dialog closes. The
 * search button and ScanForm share the uniName, nameHis, sFlag, endFlag and findedNew fields to
 * step through matches one at a time and wrap around.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRILIO.Interface.Common;
using EVRILIO.Interface.Vehicle;
using VELTALIX.TEC.Framework.Component.Container;
using System.Collections;
using VELTALIX.TEC.Public.Common;
using VELTALIX.TEC.Framework.Common;
using VELTALIX.Framework.Controls;
using EVRILIO.UI.Common;

namespace EVRILIO.UI.Common.Dialog
{
    /// <summary>
    /// 专营店选择框
    /// </summary>
    public partial class CYVATRA_DealerQueryByArea : Form
    {
        /// <summary>
        /// Name of the most recently created big-area checkbox, set in DrawControls; ResetFocus
        /// gives it focus each time the form is activated, so after drawing it points at the last
        /// big area drawn.
        /// </summary>
        private string focusID = "";
        /// <summary>
        /// 显示的列数
        /// </summary>
        int colDisplayNum = 4;
        /// <summary>
        /// One row per dealer with big/small area ids and names plus dlr_id, dlr_short_name and
        /// dlr_code; the click handlers walk these rows to find checkboxes by id, and
        /// lyButton5_Click replaces the whole table.
        /// </summary>
        DataTable dtSource = new DataTable();
        /// <summary>
        /// 选择的名称
        /// </summary>
        public string resText = string.Empty;
        /// <summary>
        /// 选择的专营店代码
        /// </summary>
        public string resDlrCode = string.Empty;
        /// <summary>
        /// 选择的Value
        /// </summary>
        public string resValue = string.Empty;
        /// <summary> 品牌 </summary>
        private string brandCode = string.Empty;
        /// <summary> 区域类型 </summary>
        private string treeType = string.Empty;
        /// <summary> 专营店类型 </summary>
        private string orgType = string.Empty;
        /// <summary> 已选的专营店ID集合 </summary>
        private List<string> dlr_id_list = new List<string>();

        /// <summary>
        /// Name of the control currently highlighted red by the search; ScanForm turns it back to
        /// black before highlighting the next hit.
        /// </summary>
        string uniName = string.Empty;
        /// <summary>
        /// 保存已经查找后的历史记录
        /// </summary>
        List<string> nameHis = new List<string>();

        /// <summary> 首次查找标识 </summary>
        bool sFlag = false;
        /// <summary> 搜索结束标识 </summary>
        bool endFlag = false;
        /// <summary> 是否发现新的数据 </summary>
        bool findedNew = false;

        /// <summary> 是否只查询有效的专营店 </summary>
        private string validateFlag = string.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CYVATRA_DealerQueryByArea()
        {
            // Parameterless form uses brand code "1" as the query filter and as the filter for the
            // brand drop-down.
            InitializeComponent();

            brandCode = "1";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CYVATRA_DealerQueryByArea(string sBrandCode, string dlrList=null)
        {
            // Controls must exist before the fields below are used by the Load handler.
            InitializeComponent();

            brandCode = sBrandCode;

            // dlrList is a comma-separated list of dealer ids to tick in advance, e.g. "12,34"
            // adds "12" and "34"; empty pieces such as those from "12,,34" are added as "" too.
            if (dlrList != null)
            {
                string[] listDlrIdArr = dlrList.Split(',');
                for (int i = 0; i < listDlrIdArr.Length; i++)
                {
                    this.dlr_id_list.Add(listDlrIdArr[i]);
                }
            }
        }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public CYVATRA_DealerQueryByArea(string sBrandCode, string sTreeType ,string dlrList=null,string orgTypeList=null,bool enabled=false)
        {
            // Same as the two-argument form, plus an area tree type, a dealer-type filter and the
            // enabled-only switch, all read by the Load handler.
            InitializeComponent();

            brandCode = sBrandCode;
            treeType = sTreeType;

            if (dlrList != null)
            {
                string[] listDlrIdArr = dlrList.Split(',');
                for (int i = 0; i < listDlrIdArr.Length; i++)
                {
                    dlr_id_list.Add(listDlrIdArr[i]);
                }
            }
            // Builds a quoted, comma-separated list for the ORG_TYPE query parameter: "A,B" gives
            // "'A','B',", then the last comma is cut, giving "'A','B'"; empty pieces are skipped.
            orgType = string.Empty;
            if (orgTypeList != null)
            {
                string[] listOrgTypeArr = orgTypeList.Split(',');
                for (int i = 0; i < listOrgTypeArr.Length; i++)
                {
                    if (listOrgTypeArr[i] != "")
                        orgType += "'" + listOrgTypeArr[i] + "',";
                }
            }
            // Any kept piece makes the string at least three characters long ("'A',"), so the
            // length test only skips the trim when nothing was added and orgType stays empty.
            if (orgType.Length > 2)
            {
                orgType = orgType.Substring(0, orgType.Length - 1);
            }

            // The string "1" in IS_ENABLE limits the query to enabled dealers; when enabled is
            // false the key is not sent at all.
            if (enabled)
                validateFlag = "1";
        }

        /// <summary>
        /// Runs once when the form loads: builds the query dictionary, draws the dealer tree, then
        /// fills the brand drop-down and the dealer-type combo.
        /// </summary>
        private void CYVATRA_DealerQueryByArea__Load(object sender, System.EventArgs e)
        {
            // A missing or blank tree type is sent as "0".
            if (treeType == null || treeType.Trim() =="")
            {
                treeType = "0";
            }
            IDictionary<string, object> dict = new Dictionary<string, object>();
            dict["BrandCode"] = brandCode;

            if (treeType.Trim() == "")
            {
                treeType = "0";
            }
            dict["TREE_TYPE"] = treeType;
            // ORG_TYPE and IS_ENABLE are only added when the constructor supplied them, so the
            // service sees no key rather than an empty value.
            if (orgType != string.Empty)
                dict["ORG_TYPE"] = orgType;
            if (validateFlag != string.Empty)
                dict["IS_ENABLE"] = validateFlag;
            // Services are resolved from the shared container each time rather than held in
            // fields.
            IDealerInfo dealerInfo = ContainerContext.Container.Resolve<IDealerInfo>();
            dtSource = dealerInfo.GetMutiBrandDealerInfo(dict);
            DrawControls(dtSource);

            //设置品牌
             IBrandInfo brand = ContainerContext.Container.Resolve<IBrandInfo>();           
            IDictionary<string,object> dictBrand = brand.GetBrandInfo();
            DataTable dt = (DataTable)dictBrand["dt"];
            // Keeps only brands whose car_brand_code occurs inside brandCode as a substring: with
            // brandCode "1,2" the codes "1" and "2" stay, and with "12" the codes "1" and "2" also
            // stay; an empty brandCode keeps every brand.
            if (brandCode != string.Empty)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (brandCode.Contains(dt.Rows[i]["car_brand_code"].ToString()) == false)
                    {
                       dt.Rows.RemoveAt(i);
                       // RemoveAt moves the next row into slot i, so the index is stepped back to
                       // test that row as well.
                       i--;
                    }
                }
            }         
            // The brand list shows car_brand_cn and yields car_brand_code as SelectedValue, which
            // lyButton5_Click uses in place of brandCode.
            car_brand_code.BindingData(dt, "car_brand_cn", "car_brand_code");

            ILookupValue iv = ContainerContext.Container.Resolve<ILookupValue>();
            // Dealer types come from lookup list "DB0062", shown by NAME with CODE as value;
            // lyButton5_Click ignores selected index 0, the first item of the bound list.
            DataTable dtLk = iv.QuerySingleValueList("DB0062");
            dlrType.DisplayMember = "NAME";
            dlrType.ValueMember="CODE";
            FormHelper.BindCombox(dlrType, dtLk, true, "请选择");
            // Starts with the type whose CODE is "1" selected; this only affects later re-queries,
            // not the initial load.
            dlrType.SelectedValue = "1";
        }

        /// <summary>
        /// 重新绘制界面控件
        /// </summary>
        /// <param name="dt"></param>
        private void DrawControls(DataTable dt)
        {
            // Groups rows by comparing each row with the previous one: a change of big_area_id
            // opens a new big-area block, and a change of small_area_id within the same big area
            // appends a small-area block; grouping therefore depends on rows of one area arriving
            // together. Any exception stops drawing and leaves whatever was already added.
            try
            {
                string strBigID = string.Empty;
                string strBigVal = string.Empty;
                string strSmallVal = string.Empty;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //大区只没有变化时 则复制上一个。
                    if (strBigVal != dt.Rows[i]["big_area_id"].ToString())
                    {
                        // A row with an empty big_area_id starts no block, and since strBigVal is
                        // not updated the following rows are compared with the last real big area.
                        if (dt.Rows[i]["big_area_id"].ToString() != "")
                        {                           
                            // Header strip for the big area, holding its select-all checkbox and
                            // its collapse button; it stays visible when the area is collapsed.
                            Panel mpanel = new System.Windows.Forms.Panel();
                            mpanel.BackColor = Color.FromArgb(201, 221, 246);
                            mpanel.Height = 24;
                            mpanel.Margin = new System.Windows.Forms.Padding(0);
                            mpanel.Padding = new System.Windows.Forms.Padding(0);
                            mpanel.Dock = DockStyle.Top;


                            System.Windows.Forms.CheckBox cb = new CheckBox();
                            // Handlers split this name on '_' and take names[1] as the big area
                            // id, so the id is whatever sits between the first and second
                            // underscore.
                            cb.Name = "CheckBox_" + dt.Rows[i]["big_area_id"].ToString();
                            cb.Text = dt.Rows[i]["Big_Area_Name"].ToString();
                            cb.CheckedChanged += new EventHandler(bigCheck);
                            focusID = cb.Name; //获取焦点
                            mpanel.Controls.Add(cb);

                            Button mBtn = new Button();
                            mBtn.Text = "折叠";
                            mBtn.Name = "Button_" + dt.Rows[i]["big_area_id"].ToString();
                            // The button is placed just to the right of the checkbox's default
                            // width.
                            mBtn.Left = cb.Width;
                            mBtn.Height = mpanel.Height;
                            mBtn.Click += new EventHandler(button_click);
                            mpanel.Controls.Add(mBtn);

                            // Body panel "Panel_<big id>" that holds every small-area header and
                            // grid of this big area; collapse hides it, and the else branch below
                            // finds it by this name to add more small areas.
                            Panel spanel = new Panel();
                            spanel.Visible = true;
                            spanel.BackColor = Color.AliceBlue;
                            spanel.Name = "Panel_" + dt.Rows[i]["big_area_id"].ToString();
                            spanel.Dock = DockStyle.Top;

                            // Header strip for the first small area of the new big area.
                            Panel panel = new System.Windows.Forms.Panel();
                            panel.BackColor = Color.CadetBlue;
                            panel.Width = spanel.Width - 2;
                            panel.Height = 20;
                            panel.Margin = new System.Windows.Forms.Padding(0);
                            panel.Padding = new System.Windows.Forms.Padding(0);
                            panel.Dock = DockStyle.Top;

                            // Ticking it runs smallCheck, which sets every dealer in the grid
                            // "lyTable_<small id>".
                            System.Windows.Forms.CheckBox scb = new CheckBox();
                            scb.Name = "sCheckBox_" + dt.Rows[i]["small_area_id"].ToString();
                            scb.Text = dt.Rows[i]["Small_Area_Name"].ToString();
                            scb.CheckedChanged += new EventHandler(smallCheck);
                            scb.ForeColor = Color.Blue;
                            panel.Controls.Add(scb);

                            if (dt.Rows[i]["SMALL_AREA_ID"].ToString() == "99918") //待定
                                strBigID = "";


                            // Collects every dealer row of this small area from the whole table,
                            // not only the rows that follow, and fills the grid from them.
                            DataRow[] drs = dt.Select("small_area_id ='" + dt.Rows[i]["small_area_id"].ToString() + "'");

                            LYTable smallTable = new LYTable();
                            smallTable.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                            smallTable.Name = "lyTable_" + dt.Rows[i]["small_area_id"].ToString();
                            smallTable.Dock = DockStyle.Top;
                            smallTable.ColumnCount = colDisplayNum;
                            for (int j = 0; j < colDisplayNum; j++)
                                smallTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
                            // Row count is the number of dealer rows rounded up, plus one extra
                            // row: 9 dealers with 4 columns give 9/4 = 2, remainder 1 makes 3,
                            // plus 1 makes 4 rows.
                            int rowsDNum = drs.Length / colDisplayNum;
                            if (drs.Length % colDisplayNum != 0)
                                rowsDNum += 1;
                            rowsDNum += 1;
                            smallTable.RowCount = rowsDNum;
                            for (int j = 0; j < rowsDNum; j++)
                                smallTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));

                            for (int j = 0; j < drs.Length; j++)
                            {
                                //建立专营店
                                CheckBox dcb = new CheckBox();
                                // cs is the grid row and rs the grid column (Controls.Add takes
                                // column first): dealer j = 5 goes to row 1, column 1.
                                int cs = j / colDisplayNum;
                                int rs = j % colDisplayNum;
                                 //记录已选的专营店
                                if (dlr_id_list.Contains(drs[j]["dlr_id"].ToString()))
                                {
                                    dcb.Checked = true;
                                    resText += drs[j]["dlr_short_name"].ToString() + ",";
                                    resValue += drs[j]["dlr_id"].ToString() + ",";
                                    resDlrCode += drs[j]["dlr_code"].ToString() + ",";
                                }
                                dcb.Text = drs[j]["dlr_short_name"].ToString();
                                // Tag keeps the dealer id; the handlers find the checkbox by its
                                // Name "dlrCheckBox_<dlr_id>".
                                dcb.Tag = drs[j]["dlr_id"].ToString();
                                dcb.Name = "dlrCheckBox_" + drs[j]["dlr_id"].ToString();
                                dcb.Dock = DockStyle.Fill;

                                smallTable.Controls.Add(dcb, rs, cs);
                            }
                            // 24 pixels per row plus 5: with 4 rows the grid is 101 high and the
                            // body panel 125.
                            smallTable.Height = 24 * rowsDNum + 5;
                            // The grid is added before its header so that, with top docking, the
                            // header is laid out above the grid.
                            spanel.Controls.Add(smallTable);
                            spanel.Controls.Add(panel);
                            spanel.Height = smallTable.Height + 24;

                            strSmallVal = dt.Rows[i]["small_area_id"].ToString();
                            // The body is added before the big-area header for the same docking
                            // reason, putting the header above its body.
                            this.panel1.Controls.Add(spanel);
                            this.panel1.Controls.Add(mpanel);
                            // Remembering the ids sends later rows of the same big area to the
                            // else branch.
                            strBigVal = dt.Rows[i]["big_area_id"].ToString();
                        }

                    }
                    else
                    {
                        // Same big area, new non-empty small area: add another header and grid to
                        // the existing body panel instead of a new big-area block.
                        if (strSmallVal != dt.Rows[i]["small_area_id"].ToString() && dt.Rows[i]["small_area_id"].ToString() != "")
                        {
                            if (dt.Rows[i]["SMALL_AREA_ID"].ToString() == "99918") //待定
                                strBigID = "";

                            Panel panel = new System.Windows.Forms.Panel();
                            panel.BackColor = Color.CadetBlue;
                            panel.Height = 20;
                            panel.Margin = new System.Windows.Forms.Padding(0);
                            panel.Padding = new System.Windows.Forms.Padding(0);
                            panel.Dock = DockStyle.Top;

                            System.Windows.Forms.CheckBox scb = new CheckBox();
                            scb.Name = "sCheckBox_" + dt.Rows[i]["small_area_id"].ToString();
                            scb.Text = dt.Rows[i]["Small_Area_Name"].ToString();
                            scb.CheckedChanged += new EventHandler(smallCheck);
                            scb.ForeColor = Color.Blue;
                            panel.Controls.Add(scb);

                            strSmallVal = dt.Rows[i]["small_area_id"].ToString();
                            // Non-recursive search is enough because every body panel is a direct
                            // child of panel1; if it is missing, this small area is not drawn.
                            Control[] parents_item = this.panel1.Controls.Find("Panel_" + dt.Rows[i]["big_area_id"].ToString(), false);
                            if (parents_item.Length > 0)
                            {
                                Panel parents_panel = (Panel)parents_item[0];
                                panel.Width = parents_panel.Width - 2;

                                DataRow[] drs = dt.Select("small_area_id ='" + dt.Rows[i]["small_area_id"].ToString() + "'");

                                LYTable smallTable = new LYTable();
                                smallTable.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                                smallTable.Name = "lyTable_" + dt.Rows[i]["small_area_id"].ToString();
                                smallTable.Dock = DockStyle.Top;
                                smallTable.ColumnCount = colDisplayNum;
                                for (int j = 0; j < colDisplayNum; j++)
                                    smallTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
                                int rowsDNum = drs.Length / colDisplayNum;
                                if (drs.Length % colDisplayNum != 0)
                                    rowsDNum += 1;
                                rowsDNum += 1;
                                smallTable.RowCount = rowsDNum;
                                for (int j = 0; j < rowsDNum; j++)
                                    smallTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));

                                // Same cell layout, pre-ticking and result appending as in the
                                // first small area above.
                                for (int j = 0; j < drs.Length; j++)
                                {
                                    //建立专营
                                    CheckBox dcb = new CheckBox();
                                    if (dlr_id_list.Contains(drs[j]["dlr_id"].ToString())) //记录已选的专营店
                                    {
                                        dcb.Checked = true;
                                        resText += drs[j]["dlr_short_name"].ToString() + ",";
                                        resValue += drs[j]["dlr_id"].ToString() + ",";
                                        resDlrCode += drs[j]["dlr_code"].ToString() + ",";
                                    }
                                    dcb.Text = drs[j]["dlr_short_name"].ToString();
                                    dcb.Tag = drs[j]["dlr_id"].ToString();
                                    dcb.Name = "dlrCheckBox_" + drs[j]["dlr_id"].ToString();
                                    dcb.Dock = DockStyle.Fill;

                                    int cs = j / colDisplayNum;
                                    int rs = j % colDisplayNum;
                                    smallTable.Controls.Add(dcb, rs, cs);
                                }
                                smallTable.Height = 24 * rowsDNum + 5;
                                // The body panel grows by the new grid plus 24 pixels for its
                                // header, matching the sizing of the first small area.
                                parents_panel.Height += smallTable.Height + 24;
                                parents_panel.Controls.Add(smallTable);
                                parents_panel.Controls.Add(panel);
                            }

                        }
                    }
                }
                // Scrolling is switched on once all blocks exist, since their total height can
                // exceed panel1.
                this.panel1.AutoScroll = true;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 重设窗体焦点
        /// </summary>
        private void ResetFocus()
        {
            // Focus goes to the last big-area checkbox drawn, if it still exists.
            if (!string.IsNullOrEmpty(focusID))
            {
                Control[] found = this.panel1.Controls.Find(focusID, true);
                if (found.Length > 0)
                    found[0].Focus();
            }
        }

        /// <summary>
        /// 大区的展开折叠事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_click(object sender, EventArgs e)
        {
            // Toggles one big area: text "展开" means it is collapsed, so its body panel is shown
            // and the text becomes "折叠"; any other text hides the body and sets "展开".
            Button b = (Button)sender;

            if (b.Text == "展开")
            {
                // "Button_<id>" split on '_' gives the big area id used to rebuild the body
                // panel's name.
                string[] names = b.Name.Split('_');
                string parentName = "Panel_" + names[1];
                Control[] parents_item = this.panel1.Controls.Find(parentName, false);
                if (parents_item.Length > 0)
                {
                    Panel parents_panel = (Panel)parents_item[0];
                    parents_panel.Visible = true;
                }
                b.Text = "折叠";
            }
            else
            {
                string[] names = b.Name.Split('_');
                string parentName = "Panel_" + names[1];
                Control[] parents_item = this.panel1.Controls.Find(parentName, false);
                if (parents_item.Length > 0)
                {
                    Panel parents_panel = (Panel)parents_item[0];
                    parents_panel.Visible = false;
                }
                b.Text = "展开";
            }
        }

        /// <summary>
        /// 大区标签 选择时 影响到的内容
        /// </summary>
        void bigCheck(object sender, EventArgs e)
        {
            // Copies the big-area tick to every small-area checkbox and every dealer checkbox that
            // dtSource lists under this big area.
            CheckBox cb = (CheckBox)sender;
            string[] names = cb.Name.Split('_');
            string parentName = "Panel_" + names[1];
            DataRow[] drRows = dtSource.Select("big_area_id ='" + names[1] +"'");
            string tempSmallAreaID = string.Empty;

            Control[] parents_item = this.panel1.Controls.Find("Panel_" + names[1], false);
            Control[] buttons_item = this.panel1.Controls.Find("Button_" + names[1], true);
            if (parents_item.Length > 0)
            {
                Panel parents_panel = (Panel)parents_item[0];
                Button mButton = (Button)buttons_item[0];
                for (int i = 0; i < drRows.Length; i++)
                {
                    //当小区域编码不存 在时就不进入该循环体中了。
                    if (drRows[i]["small_area_id"] != tempSmallAreaID && drRows[i]["small_area_id"] != "")
                    {
                        // Setting a small-area checkbox also fires smallCheck when its state
                        // changes, so its dealers are set a second time below with the same value.
                        Control[] smallCB = parents_panel.Controls.Find("sCheckBox_" + drRows[i]["small_area_id"].ToString(), true);

                        if (smallCB.Length > 0)
                        {
                            if (cb.Checked)
                                ((CheckBox)smallCB[0]).Checked = true;
                            else
                                ((CheckBox)smallCB[0]).Checked = false;
                        }
                        tempSmallAreaID = drRows[i]["small_area_id"].ToString();
                    }

                    if (drRows[i]["dlr_id"] != "")
                    {
                        // Dealer checkboxes are searched across the whole of panel1 by id.
                        Control[] dlrCB = this.panel1.Controls.Find("dlrCheckBox_" + drRows[i]["dlr_id"].ToString(), true);
                        if (dlrCB.Length > 0)
                        {
                            if (cb.Checked)
                                ((CheckBox)dlrCB[0]).Checked = true;
                            else
                                ((CheckBox)dlrCB[0]).Checked = false;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// 小区的选择事件
        /// </summary>
        void smallCheck(object sender, EventArgs e)
        {
            // Copies the small-area tick to each dealer in its grid, found through dtSource rows
            // with the same small_area_id.
            CheckBox cb = (CheckBox)sender;
            string[] names = cb.Name.Split('_');
            string parentName = "Panel_" + names[1];
            DataRow[] drRows = dtSource.Select("small_area_id ='" + names[1] + "'");
            string tempSmallAreaID = string.Empty;

            // The grid is located by name; if no grid with this id exists nothing changes.
            Control[] tableList = this.panel1.Controls.Find("lyTable_" + names[1], true);   
            if (tableList.Length > 0)
            {
                LYTable lyT = (LYTable)tableList[0];
                for (int i = 0; i < drRows.Length; i++)
                {
                    if (drRows[i]["dlr_id"] != "")
                    {
                        Control[] dlrCB = lyT.Controls.Find("dlrCheckBox_" + drRows[i]["dlr_id"].ToString(), true);
                        if (dlrCB.Length > 0)
                        {
                            if (cb.Checked)
                                ((CheckBox)dlrCB[0]).Checked = true;
                            else
                                ((CheckBox)dlrCB[0]).Checked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            // Rebuilds the results from scratch from the checkboxes' current state, in dtSource
            // row order; two ticked dealers "A" and "B" give "A,B," here and "A,B" after
            // FormClosed.
            resText = string.Empty;
            resValue = string.Empty;
            resDlrCode = string.Empty;
            for (int i = 0; i < this.dtSource.Rows.Count; i++)
            {
                Control[] cbControl = this.panel1.Controls.Find("dlrCheckBox_" + dtSource.Rows[i]["dlr_id"].ToString(), true);
                if(cbControl.Length >0)
                {
                    CheckBox cb = (CheckBox)cbControl[0];
                    if (cb.Checked)
                    {
                        resText += dtSource.Rows[i]["dlr_short_name"].ToString() + ",";
                        resValue += dtSource.Rows[i]["dlr_id"].ToString() + ",";
                        resDlrCode += dtSource.Rows[i]["dlr_code"].ToString() + ",";
                    }
                }
            }
            
            // Setting DialogResult before Close lets a ShowDialog caller tell confirmation from
            // the exit button, which closes without setting it.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void CYVATRA_DealerQueryByArea_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removes the single trailing comma left by the builders; an empty result stays empty.
            if (resText != string.Empty)
                resText = resText.Substring(0, resText.Length - 1);
            if (resValue != string.Empty)
                resValue = resValue.Substring(0, resValue.Length - 1);
            if (resDlrCode != string.Empty)
                resDlrCode = resDlrCode.Substring(0, resDlrCode.Length - 1);
        }

        /// <summary>
        ///  键盘点击回车事件完成后
        /// </summary>
        private void CYVATRA_DealerQueryByArea_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Enter pressed in any child control reaches this handler and
            // confirms the same way as the OK button.
            if (e.KeyCode == Keys.Enter)
            {
                resText = string.Empty;
                resValue = string.Empty;
                resDlrCode = string.Empty;
                for (int i = 0; i < this.dtSource.Rows.Count; i++)
                {
                    Control[] cbControl = this.panel1.Controls.Find("dlrCheckBox_" + dtSource.Rows[i]["dlr_id"].ToString(), true);
                    if (cbControl.Length > 0)
                    {
                        CheckBox cb = (CheckBox)cbControl[0];
                        if (cb.Checked)
                        {
                            resText += dtSource.Rows[i]["dlr_short_name"].ToString() + ",";
                            resValue += dtSource.Rows[i]["dlr_id"].ToString() + ",";
                            resDlrCode += dtSource.Rows[i]["dlr_code"].ToString() + ",";
                        }
                    }
                }

                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// 用于全部选择框的功能
        /// </summary>
        private void lyCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Sets every dealer checkbox and, once for each run of rows with the same big_area_id,
            // that big area's checkbox, which in turn cascades to its small areas through
            // bigCheck.
            string bigID = string.Empty;
            for (int i = 0; i < dtSource.Rows.Count; i++)
            {

                if (dtSource.Rows[i]["dlr_id"] != "")
                {
                    Control[] dlrCB = this.panel1.Controls.Find("dlrCheckBox_" + dtSource.Rows[i]["dlr_id"].ToString(), true);
                    if (dlrCB.Length > 0)
                    {
                        if (lyCheckBox1.Checked)
                            ((CheckBox)dlrCB[0]).Checked = true;
                        else
                            ((CheckBox)dlrCB[0]).Checked = false;
                    }

                    if (bigID != dtSource.Rows[i]["big_area_id"].ToString())
                    {
                        bigID = dtSource.Rows[i]["big_area_id"].ToString();
                        Control[] bigCB = this.panel1.Controls.Find("CheckBox_" + bigID, true);
                        if (bigCB.Length > 0)
                        {
                            if (lyCheckBox1.Checked)
                                ((CheckBox)bigCB[0]).Checked = true;
                            else
                                ((CheckBox)bigCB[0]).Checked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 全部展开折叠
        /// </summary>
        private void lyButton3_Click(object sender, EventArgs e)
        {
            // The button's own text is the state: "全部折叠" hides every big-area body and labels each
            // area button "展开"; "全部展开" does the reverse.
            Button b = (Button)sender;
            if (b.Text == "全部折叠")
            {
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    if (dtSource.Rows[i]["big_area_id"] != "")
                    {
                        //折叠面板
                        Control[] parents_item = this.panel1.Controls.Find("Panel_" + dtSource.Rows[i]["big_area_id"].ToString(), false);
                        if (parents_item.Length > 0)
                        {
                            Panel parents_panel = (Panel)parents_item[0];
                            parents_panel.Visible = false;
                        }

                        //对应的大区展开按钮
                        Control[] smallButton = this.panel1.Controls.Find("Button_" + dtSource.Rows[i]["big_area_id"].ToString(), true);
                        if (smallButton.Length > 0)
                        {
                            Button nButton = (Button)smallButton[0];
                            nButton.Text = "展开";
                        }
                    }
                }
            }
            else if (b.Text == "全部展开")
            {
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    if (dtSource.Rows[i]["big_area_id"] != "")
                    {
                        //展开面板
                        Control[] parents_item = this.panel1.Controls.Find("Panel_" + dtSource.Rows[i]["big_area_id"].ToString(), false);
                        if (parents_item.Length > 0)
                        {
                            Panel parents_panel = (Panel)parents_item[0];
                            parents_panel.Visible = true;
                        }
                        //对应的区域折叠按钮
                        Control[] smallButton = this.panel1.Controls.Find("Button_" + dtSource.Rows[i]["big_area_id"].ToString(), true);
                        if (smallButton.Length > 0)
                        {
                            Button nButton = (Button)smallButton[0];
                            nButton.Text = "折叠";
                        }
                    }
                }
            }
            // The label is flipped after the loop so the next click does the opposite action.
            if (b.Text == "全部折叠")
            {
                b.Text = "全部展开";
            }
            else
            {
                b.Text = "全部折叠";
            }
        }

        /// <summary>
        /// 查找专营店
        /// </summary>
        private void lyButton4_Click(object sender, EventArgs e)
        {
            // Each click highlights the next control under panel1 whose Text contains the search
            // term, including area checkboxes and collapse buttons, and wraps to the first match
            // once all have been visited; errors are swallowed.
            try
            {
                if (this.lyTextBox21.Text != string.Empty)
                {
                    // ScanForm sets findedNew when it highlights a control not yet in nameHis.
                    findedNew = false;
                    ScanForm(this.panel1, this.lyTextBox21.Text);

                    // An empty history after scanning means the term matched nothing at all.
                    if (nameHis.Count == 0)
                    {
                        CYVATRA_FrmMsgBox.Show("未找到对应的专营店", "信息提示", "");
                    }
                    else
                    {
                        // No new hit on a continued search means every match has been visited:
                        // re-mark the last hit, announce the restart, then search again with sFlag
                        // set and an empty history so the first match is taken.
                        if (!findedNew && !sFlag)
                        {
                            Control[] eventCB = this.panel1.Controls.Find(uniName, true);
                            if (eventCB.Length > 0)
                            {
                                eventCB[0].ForeColor = Color.Red;
                                eventCB[0].Focus();
                            }
                            CYVATRA_FrmMsgBox.Show("已搜索完成，将从头再次开始进行查找....", "信息提示", "");
                            sFlag = true;
                            nameHis.Clear();
                            // The nested call clears sFlag and endFlag itself when it finishes;
                            // the lines below clear them again for the outer call.
                            lyButton4_Click(null, null);
                        }
                    }
                }
                // Clearing sFlag makes the next click skip names already in nameHis; clearing
                // endFlag lets ScanForm descend again.
                sFlag = false;
                endFlag = false;
            }
            catch
            { }
        }
        /// <summary>
        /// 扫描窗体
        /// </summary>
        /// <param name="item">要扫描的容器</param>
        /// <param name="name">要查找的内容</param>
        private void ScanForm(Control item, string name)
        {
            // Depth-first walk in collection order; endFlag is shared by every recursion level, so
            // after one hit the remaining loops stop as well.
            foreach (Control control in item.Controls)
            {

                if (endFlag) //查询结束
                {
                    break;
                }

                // string.Contains is an ordinal, case-sensitive substring test.
                if (control.Text.Contains(name)) //包含需要查找的内容
                {
                    if (uniName != string.Empty) //存在已被搜索的 先去掉背景色
                    {
                        Control[] eventCB = this.panel1.Controls.Find(uniName, true);
                        if (eventCB.Length > 0)
                        {
                            eventCB[0].ForeColor = Color.Black;
                        }
                    }
                    // On the first search after the text changed, or after a wrap, the first match
                    // is taken without consulting the history.
                    if (sFlag) //不去判断历史 首次查找
                    {
                        uniName = control.Name;
                        nameHis.Add(uniName);
                        control.ForeColor = Color.Red;
                        control.Focus();
                        findedNew = true;
                        endFlag = true;
                        return;
                    }
                    // Otherwise only a control whose name was not highlighted before is taken,
                    // which moves the search forward one match per click.
                    if (!nameHis.Contains(control.Name)) //的历史记录中 查找历史中是否存在。
                    {
                        uniName = control.Name;
                        nameHis.Add(uniName);
                        control.ForeColor = Color.Red;
                        control.Focus();
                        findedNew = true;
                        endFlag = true;
                        return;
                    }
                }
                if (control.Controls.Count > 0)
                {
                    ScanForm(control, name);
                }
            }
        }

        /// <summary>
        /// 查找时 改变首次查找标识为true
        /// </summary>
        private void lyTextBox21_TextChanged(object sender, EventArgs e)
        {
            // Any edit to the search text restarts the search from the top on the next click.
            sFlag = true;
            nameHis.Clear();
        }

        /// <summary>
        /// Runs every time the form becomes active, not only on first display.
        /// </summary>
        private void CYVATRA_DealerQueryByArea_Activated(object sender, EventArgs e)
        {
            this.ResetFocus();
        }

        /// <summary>
        /// 按选择的参数，查询相关的专营店
        /// </summary>
        private void lyButton5_Click(object sender, EventArgs e)
        {
            // Re-queries with the brand and dealer type picked on the form, then clears panel1 and
            // redraws the whole tree; errors are swallowed and leave the previous tree or an empty
            // panel.
            try
            {
                 IDictionary<string, object> dict = new Dictionary<string, object>();
                dict["BrandCode"] = brandCode;
                // SelectedValue is null when no brand is picked, so the constructor's brand code
                // is kept.
                if(car_brand_code.SelectedValue!=null)
                    dict["BrandCode"] = car_brand_code.SelectedValue.ToString();
                if (validateFlag != string.Empty)
                    dict["IS_ENABLE"] = validateFlag;
                if (treeType.Trim() == "")
                {
                    treeType = "0";
                }
                dict["TREE_TYPE"] = treeType;
                if (orgType != string.Empty)
                    dict["ORG_TYPE"] = orgType;
                // Index 0 is the first bound item and is ignored; any later choice replaces the
                // constructor's quoted list with the combo's single SelectedValue.
                if (dlrType.SelectedIndex > 0)
                    dict["ORG_TYPE"] = dlrType.SelectedValue;
                IDealerInfo dealerInfo = ContainerContext.Container.Resolve<IDealerInfo>();
                dtSource = dealerInfo.GetMutiBrandDealerInfo(dict);
                // Old checkboxes are removed before drawing so the name lookups find only the new
                // tree; ticks made before the re-query are lost, and only constructor ids are
                // ticked again.
                this.panel1.Controls.Clear();
                DrawControls(dtSource);
            }
            catch(Exception ex)
            {
            }
        }
    }
}
