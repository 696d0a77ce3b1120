/*
 * Shows a dialog of dealer checkboxes grouped by province and city, lets the user tick them, and
 * hands back the chosen dealers as comma-joined strings. On load it fetches a province, city and
 * dealer table through IDealerInfo, and DrawControls builds inside panel1 one header strip and one
 * detail panel per province, each holding a city strip and a grid of dealer checkboxes per city.
 * Every built control is named as a prefix plus an id (CheckBox_, Button_, Panel_, sCheckBox_,
 * lyTable_, dlrCheckBox_), and the handlers find their targets again by rebuilding those names for
 * Controls.Find. Confirming rebuilds resText, resValue and resDlrCode from the ticked boxes, and
 * FormClosed strips their trailing commas. A text search walks the control tree and steps through
 * matches over repeated clicks, keeping its state in nameHis and three flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common;

namespace EVRILIO.UI.Common.Dialog
{
    public partial class CYVATRA_DealerProvince : Form
    {
        /// <summary>
        /// Name of the last province checkbox DrawControls created; ResetFocus moves focus to it
        /// each time the form is activated.
        /// </summary>
        private string focusID = "";
        /// <summary>
        /// Number of dealer columns in each city grid; it also sets the rows needed, for example 10
        /// dealers give 3 rows of 4.
        /// </summary>
        private int colDisplayNum = 4;
        /// <summary>
        /// Full result of GetProvinceDealer, kept after drawing so the check, confirm and collapse
        /// handlers can walk its rows again by province, city and dealer id.
        /// </summary>
        private DataTable dtSource = new DataTable();
        /// <summary>
        /// The three result strings are parallel lists of dealer short names, dealer ids and dealer
        /// codes, in the same order and joined with commas; a trailing comma stays until FormClosed
        /// trims it.
        /// </summary>
        public string resText = string.Empty;
        public string resDlrCode = string.Empty;
        public string resValue = string.Empty;
        /// <summary>
        /// Raw comma-separated brand codes from the constructor; an empty value means no BRAND_CODE
        /// filter is sent.
        /// </summary>
        private string brandCode=string.Empty;
        private string treeType=string.Empty;
        /// <summary>
        /// Dealer ids to show as already ticked; DrawControls compares each row's dlr_id against
        /// these strings exactly.
        /// </summary>
        private List<string> dlr_id_list = new List<string>();
        /// <summary>
        /// Name of the control the search last highlighted in red; the next hit resets it to black.
        /// </summary>
        private string uniName=string.Empty;//唯一标识符
        /// <summary>
        /// Names of controls the search has already visited, so each click moves on to a match not
        /// yet shown; cleared whenever the search text changes.
        /// </summary>
        private List<string> nameHis = new List<string>();//查找记录
        /// <summary>
        /// Set when the search text changes, so the next search takes the first match without
        /// looking at nameHis; lyButton4_Click clears it after each search.
        /// </summary>
        private bool sFlag = false;//查找非继续标识
        /// <summary>
        /// Stops ScanForm at every recursion level once a match has been taken.
        /// </summary>
        private bool endFlag = false;//查找的终止标识
        /// <summary>
        /// Tells lyButton4_Click whether the last ScanForm pass found a match that was not yet in
        /// nameHis.
        /// </summary>
        private bool findedNew = false;//是否查找到了新元素

        public CYVATRA_DealerProvince()
        {
            InitializeComponent();
        }

        /// <summary>
        /// dlrList is split on commas with no trimming, so "12,34" gives the ids "12" and "34",
        /// while "12, 34" would give " 34", which matches no dealer.
        /// </summary>
        public CYVATRA_DealerProvince(string sBrandCode,string dlrList=null)
        {
            InitializeComponent();
            brandCode = sBrandCode;
            if (dlrList != null)
            {
                string[] arrdlrlist = dlrList.Split(',');
                for (int i = 0; i < arrdlrlist.Length; i++)
                {
                    this.dlr_id_list.Add(arrdlrlist[i]);
                }
            }
        }

        /// <summary>
        /// Builds the query filter, loads the dealer table and draws it once; the result strings
        /// start being filled here by the preselected dealers.
        /// </summary>
        private void CYVATRA_DealerProvince_Load(object sender, EventArgs e)
        {
            IDictionary<string, string> param = new Dictionary<string, string>();
            if (brandCode != string.Empty)
            {
                // Turns "A,B" into A','B so that, wrapped in outer quotes below, BRAND_CODE
                // becomes 'A','B', a quoted list.
                string strNew = brandCode.Replace(",", "','");
                param["BRAND_CODE"] = "'"+strNew+"'";
            }
            // The dealer service is resolved from the shared container rather than created here.
            IDealerInfo dInfo = ContainerContext.Container.Resolve<IDealerInfo>();
            dtSource = dInfo.GetProvinceDealer(param);
            DrawControls(dtSource);            
        }

        /// <summary>
        /// Builds the whole tree in one pass and relies on rows arriving grouped: a province header
        /// is made only when province_id differs from the previous row's, and a further city block
        /// only when city_id differs from the last one drawn. Each city block takes its dealers
        /// with dt.Select on city_id, so it holds all rows of that city, not only the run being
        /// read. Preselected dealers are added to the result strings as they are drawn.
        /// </summary>
        private void DrawControls(DataTable dt)
        {
            try
            {
                string zero = string.Empty;
                string zerocity = string.Empty;
                string citysmall = string.Empty;
                for (int iRow = 0; iRow < dt.Rows.Count; iRow++)
                {
                    // zerocity holds the previous province id; a new id opens a new province, the
                    // same id falls to the else branch to add a further city to it.
                    if (zerocity != dt.Rows[iRow]["province_id"].ToString())
                    {
                        if (dt.Rows[iRow]["province_id"].ToString() != "")
                        {
                            //876 汇总省份
                            Panel panel = new Panel();
                            panel.BackColor = Color.FromArgb(201, 221, 246);
                            panel.Height = 24;
                            panel.Margin = new Padding(0);
                            panel.Padding = new Padding(0);
                            panel.Dock = DockStyle.Top;
                            CheckBox newCheckBox = new CheckBox();
                            newCheckBox.Name = "CheckBox_" + dt.Rows[iRow]["province_id"].ToString();
                            newCheckBox.Text = dt.Rows[iRow]["province_name"].ToString();
                            newCheckBox.CheckedChanged += bigCheck;
                            // Overwritten for each province, so focus later goes to the last
                            // province drawn.
                            focusID = newCheckBox.Name;
                            panel.Controls.Add(newCheckBox);
                            //877 添加下拉按钮
                            Button newButton = new Button();
                            newButton.Text = "折叠";
                            newButton.Name = "Button_" + dt.Rows[iRow]["province_id"].ToString();
                            // Places the collapse button just right of the checkbox on the same
                            // header strip.
                            newButton.Left = newCheckBox.Width;
                            newButton.Height = panel.Height;
                            newButton.Click += button_click;
                            panel.Controls.Add(newButton);
                            
                            //878 明细板块添加
                            Panel newPanel = new Panel();
                            newPanel.Visible = true;
                            newPanel.BackColor = Color.AliceBlue;
                            newPanel.Name = "Panel_" + dt.Rows[iRow]["province_id"].ToString();                            
                            newPanel.Dock = DockStyle.Top;
                            //823 添加城市标签
                            Panel newPanelCity = new Panel();
                            newPanelCity.BackColor = Color.CadetBlue;
                            newPanelCity.Width = newPanel.Width - 2;
                            newPanelCity.Height = 20;
                            newPanelCity.Margin = new Padding(0);
                            newPanelCity.Padding = new Padding(0);
                            newPanelCity.Dock = DockStyle.Top;

                            CheckBox subCheckBox = new CheckBox();
                            subCheckBox.Name = "sCheckBox_" + dt.Rows[iRow]["city_id"].ToString();
                            subCheckBox.Text = dt.Rows[iRow]["city_name"].ToString();
                            subCheckBox.CheckedChanged += smallCheck;
                            subCheckBox.ForeColor = Color.Blue;
                            newPanelCity.Controls.Add(subCheckBox);

                            //824 添加下经销商
                            DataRow[] newRows = dt.Select("city_id ='"+dt.Rows[iRow]["city_id"].ToString()+"'");
                            LYTable newTable = new LYTable();
                            newTable.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                            newTable.Name = "lyTable_" + dt.Rows[iRow]["city_id"].ToString();
                            newTable.Dock = DockStyle.Top;
                            newTable.ColumnCount = colDisplayNum;
                            for (int i = 0; i < colDisplayNum; i++) newTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));

                            //计算出行数
                            int finalcount = newRows.Length / colDisplayNum;
                            if (newRows.Length % colDisplayNum != 0) finalcount++;
                            newTable.RowCount = finalcount;
                            for (int i = 0; i < finalcount; i++) newTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));                            
                            //begin划分CheckBox并赋值
                            for (int i = 0; i < newRows.Length; i++)
                            {
                                CheckBox subCheck = new CheckBox();
                                // Fills row by row, for example dealer index 5 lands in row 1,
                                // column 1.
                                int row = i / colDisplayNum;
                                int col = i % colDisplayNum;

                                // A preselected dealer starts ticked and is added to all three
                                // result strings, so Cancel still returns the preselection.
                                if (dlr_id_list.Contains(newRows[i]["dlr_id"].ToString()))
                                {
                                    subCheck.Checked = true;
                                    resText += newRows[i]["dlr_short_name"].ToString() + ",";
                                    resValue += newRows[i]["dlr_id"].ToString() + ",";
                                    resDlrCode += newRows[i]["dlr_code"].ToString() + ",";
                                }

                                subCheck.Text = newRows[i]["dlr_short_name"].ToString();
                                subCheck.Tag = newRows[i]["dlr_id"].ToString();
                                subCheck.Name = "dlrCheckBox_" + newRows[i]["dlr_id"].ToString();
                                subCheck.Dock = DockStyle.Fill;
                                newTable.Controls.Add(subCheck, col, row);
                            }
                            //end
                            newTable.Height = 24 * finalcount + 5;
                            newPanel.Controls.Add(newTable);
                            // Table added before its city strip, so under the top-docking layout
                            // the city label sits above its grid.
                            newPanel.Controls.Add(newPanelCity);
                            // Detail panel height is the grid plus the city strip, for example 77
                            // + 24 = 101; later cities add to this in the else branch.
                            newPanel.Height = newTable.Height + 24;

                            citysmall = dt.Rows[iRow]["city_id"].ToString();
                            // The detail panel is added before its header strip, so with both
                            // docked to the top the header lands directly above its details.
                            panel1.Controls.Add(newPanel);
                            panel1.Controls.Add(panel);
                            // Recorded only after the province is fully built, so the next row of
                            // the same province goes to the else branch.
                            zerocity = dt.Rows[iRow]["province_id"].ToString();
                        }
                    }
                    else
                    {
                        //875 添加下城市对象
                        //823 添加城市标签
                        if (citysmall != dt.Rows[iRow]["city_id"].ToString() && dt.Rows[iRow]["city_id"].ToString() != "")
                        {
                            Panel newPanelCity = new Panel();
                            newPanelCity.BackColor = Color.CadetBlue;
                            newPanelCity.Height = 20;
                            newPanelCity.Margin = new Padding(0);
                            newPanelCity.Padding = new Padding(0);
                            newPanelCity.Dock = DockStyle.Top;

                            CheckBox subCheckBox = new CheckBox();
                            subCheckBox.Name = "sCheckBox_" + dt.Rows[iRow]["city_id"].ToString();
                            subCheckBox.Text = dt.Rows[iRow]["city_name"].ToString();
                            subCheckBox.CheckedChanged += smallCheck;
                            subCheckBox.ForeColor = Color.Blue;
                            newPanelCity.Controls.Add(subCheckBox);
                            citysmall = dt.Rows[iRow]["city_id"].ToString();
                            // Finds this province's detail panel among the direct children of
                            // panel1; if it is missing, the city strip is built but never shown.
                            Control[] cs = panel1.Controls.Find("Panel_" + dt.Rows[iRow]["province_id"].ToString(),false);
                            if (cs.Length > 0)
                            {
                                Panel panelSmall = (Panel)cs[0];
                                newPanelCity.Width = panelSmall.Width-2;
                                //875 添加下经销商
                                DataRow[] newRows = dt.Select("city_id ='" + dt.Rows[iRow]["city_id"].ToString() + "'");
                                LYTable newTable = new LYTable();
                                newTable.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                                newTable.Name = "lyTable_" + dt.Rows[iRow]["city_id"].ToString();
                                newTable.Dock = DockStyle.Top;
                                newTable.ColumnCount = colDisplayNum;
                                for (int i = 0; i < colDisplayNum; i++) newTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));

                                //计算出行数
                                int finalcount = newRows.Length / colDisplayNum;
                                if (newRows.Length % colDisplayNum != 0) finalcount++;
                                newTable.RowCount = finalcount;
                                for (int i = 0; i < finalcount; i++) newTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
                                //begin划分CheckBox并赋值
                                for (int i = 0; i < newRows.Length; i++)
                                {
                                    CheckBox subCheck = new CheckBox();
                                    if (dlr_id_list.Contains(newRows[i]["dlr_id"].ToString()))
                                    {
                                        subCheck.Checked = true;
                                        resText += newRows[i]["dlr_short_name"].ToString()+",";
                                        resValue += newRows[i]["dlr_id"].ToString() + ",";
                                        resDlrCode += newRows[i]["dlr_code"].ToString()+",";
                                    }
                                    subCheck.Text = newRows[i]["dlr_short_name"].ToString();
                                    subCheck.Tag = newRows[i]["dlr_id"].ToString();
                                    subCheck.Name = "dlrCheckBox_" + newRows[i]["dlr_id"].ToString();
                                    subCheck.Dock = DockStyle.Fill;
                                    int row = i / colDisplayNum;
                                    int col = i % colDisplayNum;
                                    newTable.Controls.Add(subCheck, col, row);
                                }
                                //end
                                newTable.Height = 24 * finalcount + 5;
                                // Grows the detail panel by this city's grid plus its strip, so
                                // all its cities stay visible.
                                panelSmall.Height += newTable.Height + 24;
                                panelSmall.Controls.Add(newTable); 
                                panelSmall.Controls.Add(newPanelCity);
                            }
                        }
                    }
                }
                // Scrolling is turned on only after all panels exist.
                panel1.AutoScroll = true;
            }
            catch (Exception er)
            {
                
            }
        }

        /// <summary>
        /// 当界面被激活时resetfocus
        /// </summary>
        private void ResetFocus()
        {
            // Searches all nested controls, because province checkboxes sit inside header panels,
            // not directly in panel1.
            if (!string.IsNullOrEmpty(focusID))
            {
                Control[] cs = panel1.Controls.Find(focusID, true);
                if (cs != null && cs.Length > 0) cs[0].Focus();
            }
        }

        /// <summary>
        /// 展开button点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_click(object sender, EventArgs e)
        {
            // The button's own text is the state: 展开 means it is collapsed and the click shows the
            // panel, any other text hides it.
            Button jz_button = ((Button)sender);
            if (jz_button.Text == "展开")
            {
                // The name is Button_ plus the province id, so index 1 after splitting on the
                // underscore is that id; ids that contain an underscore would be cut short here.
                string[] strButton = jz_button.Name.Split('_');
                string my_name_panel = "Panel_" + strButton[1];
                Control[] cs = panel1.Controls.Find(my_name_panel, false);
                if (cs.Length > 0)
                {
                    Panel myPanel = (Panel)cs[0];
                    myPanel.Visible = true;
                }
                jz_button.Text = "折叠";
            }
            else
            {
                string[] strButton = ((Button)sender).Name.Split('_');
                string my_name_panel = "Panel_" + strButton[1];
                Control[] cs = panel1.Controls.Find(my_name_panel, false);
                if (cs.Length > 0)
                {
                    Panel myPanel = (Panel)cs[0];
                    myPanel.Visible = false;
                }
                jz_button.Text = "展开";
            }
        }

        /// <summary>
        /// 省份选择后的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bigCheck(object sender, EventArgs e)
        {
            // Ticking a province shows its details and ticks every city and dealer in it;
            // unticking hides them and unticks all.
            CheckBox cs = (CheckBox)sender;
            string[] provinceid_type = cs.Name.Split('_');
            //875 获取本省市的市id
            string my_name_panel = "Panel_" + provinceid_type[1];
            // All rows of this province in dtSource, used to reach each city checkbox and dealer
            // checkbox by name.
            DataRow[] rows = dtSource.Select("province_id ='" + provinceid_type[1] + "'");
            string citysmall = string.Empty;
            // The detail panel is a direct child of panel1, while the collapse button sits inside
            // the header strip, hence the deep search for it.
            Control[] panelcs = panel1.Controls.Find("Panel_"+provinceid_type[1], false);
            Control[] buttoncs = panel1.Controls.Find("Button_"+provinceid_type[1], true);
            if (panelcs.Length > 0)
            {
                Panel myPanel = (Panel)panelcs[0];
                Button myButton = (Button)buttoncs[0];
                if (cs.Checked)
                {
                    myPanel.Visible = true;
                    myButton.Text = "折叠";
                }
                else
                {
                    myPanel.Visible = false;
                    myButton.Text = "展开";
                }
                for (int i = 0; i < rows.Length; i++)
                {
                    if (rows[i]["city_id"] != citysmall && rows[i]["city_id"] != "")
                    {
                        Control[] mycs = myPanel.Controls.Find("sCheckBox_" + rows[i]["city_id"].ToString(), true);
                        if (mycs.Length > 0)
                        {
                            // Changing a city checkbox also fires smallCheck, which sets the same
                            // dealers again within that city's grid.
                            if (cs.Checked) ((CheckBox)mycs[0]).Checked = true;
                            else ((CheckBox)mycs[0]).Checked = false;
                        }
                        citysmall = rows[i]["city_id"].ToString();
                    }
                    if (rows[i]["dlr_id"] != "")
                    {
                        Control[] dlrs = panel1.Controls.Find("dlrCheckBox_" + rows[i]["dlr_id"].ToString(), true);
                        if (dlrs.Length > 0)
                        {
                            if (cs.Checked) ((CheckBox)dlrs[0]).Checked = true;
                            else ((CheckBox)dlrs[0]).Checked = false;
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// 城市选择后的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void smallCheck(object sender, EventArgs e)
        {
            // The checkbox name is sCheckBox_ plus the city id, so index 1 is the city id even
            // though the variable name speaks of provinces.
            CheckBox cs = (CheckBox)sender;
            string[] provinceid_type = cs.Name.Split('_');
            //875 获取本省市的市id
            string my_name_panel = "Panel_" + provinceid_type[1];
            DataRow[] rows = dtSource.Select("city_id ='" + provinceid_type[1] + "'");
            string citysmall = string.Empty;
            // Deep search, because each city grid sits inside its province's detail panel.
            Control[] tablecs = panel1.Controls.Find("lyTable_"+provinceid_type[1], true);
            
            if (tablecs.Length > 0)
            {
                LYTable myTable = (LYTable)tablecs[0];
                for (int i = 0; i < rows.Length; i++)
                {
                    if (rows[i]["dlr_id"] != "")
                    {
                        Control[] cs2 = myTable.Controls.Find("dlrCheckBox_" + rows[i]["dlr_id"].ToString(), true);
                        if (cs2.Length > 0)
                        {
                            if (cs.Checked) ((CheckBox)cs2[0]).Checked = true;
                            else ((CheckBox)cs2[0]).Checked = false;
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Confirm: rebuilds the three strings from scratch so they reflect only the current ticks,
        /// in dtSource row order, then closes with OK.
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            resText = string.Empty;
            resValue = string.Empty;
            resDlrCode = string.Empty;
            for (int i = 0; i < dtSource.Rows.Count; i++)
            {
                // Each dealer checkbox is found by its id; a row whose checkbox was never drawn is
                // skipped.
                Control[] cs2 = panel1.Controls.Find("dlrCheckBox_" + dtSource.Rows[i]["dlr_id"].ToString(), true);
                if (cs2.Length > 0)
                {
                    CheckBox s = (CheckBox)cs2[0];
                    if (s.Checked)
                    {
                        resText += dtSource.Rows[i]["dlr_short_name"].ToString() + ",";
                        resValue += dtSource.Rows[i]["dlr_id"].ToString() + ",";
                        resDlrCode += dtSource.Rows[i]["dlr_code"].ToString() + ",";
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Closes without setting DialogResult to OK and without rebuilding the strings, so they
        /// keep only the preselected dealers gathered while drawing.
        /// </summary>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs after every close path; removes the single trailing comma, for example "A,B,"
        /// becomes "A,B", and empty strings stay empty.
        /// </summary>
        private void CYVATRA_DealerProvince_FormClosed(object sender, FormClosedEventArgs e)
        {
            if(resText!= string.Empty) resText = resText.Substring(0, resText.Length - 1);
            if (resValue != string.Empty) resValue = resValue.Substring(0, resValue.Length - 1);
            if (resDlrCode != string.Empty) resDlrCode = resDlrCode.Substring(0, resDlrCode.Length - 1);
        }

        /// <summary>
        /// Enter does the same as the confirm button.
        /// </summary>
        private void CYVATRA_DealerProvince_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                resText = string.Empty;
                resValue = string.Empty;
                resDlrCode = string.Empty;
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    Control[] cs2 = panel1.Controls.Find("dlrCheckBox_" + dtSource.Rows[i]["dlr_id"].ToString(), true);
                    if (cs2.Length > 0)
                    {
                        CheckBox s = (CheckBox)cs2[0];
                        if (s.Checked)
                        {
                            resText += dtSource.Rows[i]["dlr_short_name"].ToString() + ",";
                            resValue += dtSource.Rows[i]["dlr_id"].ToString() + ",";
                            resDlrCode += dtSource.Rows[i]["dlr_code"].ToString() + ",";
                        }
                    }
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }        

        /// <summary>
        /// Select all: sets every dealer checkbox, and the first time each province id appears it
        /// also sets that province checkbox, whose handler also shows or hides that province's
        /// details.
        /// </summary>
        private void lyCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            string zerocity = string.Empty;
            for (int i = 0; i < dtSource.Rows.Count; i++)
            {
                if (dtSource.Rows[i]["dlr_id"] != "")
                {
                    Control[] cs2 = panel1.Controls.Find("dlrCheckBox_" + dtSource.Rows[i]["dlr_id"].ToString(), true);
                    if (cs2.Length > 0)
                    {

                        if (lyCheckBox1.Checked) ((CheckBox)cs2[0]).Checked = true;
                        else ((CheckBox)cs2[0]).Checked = false;
                    }
                    // Rows are grouped by province, so comparing with the previous id reaches each
                    // province checkbox once per run.
                    if (zerocity != dtSource.Rows[i]["province_id"].ToString())
                    {
                        zerocity = dtSource.Rows[i]["province_id"].ToString();
                        Control[] province = panel1.Controls.Find("CheckBox_" + zerocity, true);
                        if (province.Length > 0)
                        {
                            if (lyCheckBox1.Checked) ((CheckBox)province[0]).Checked = true;
                            else ((CheckBox)province[0]).Checked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The button's text holds the mode: 全部折叠 collapses, 全部展开 expands, and the label is swapped
        /// after the loop.
        /// </summary>
        private void lyButton3_Click(object sender, EventArgs e)
        {
            Button jz = ((Button)sender);
            if (jz.Text == "全部折叠")
            {
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    if (dtSource.Rows[i]["province_id"] != "")
                    {
                        Control[] provinceCheck = panel1.Controls.Find("CheckBox_" + dtSource.Rows[i]["province_id"].ToString(), true);
                        if (provinceCheck.Length > 0)
                        {
                            CheckBox cs = (CheckBox)provinceCheck[0];
                            // Provinces whose checkbox is ticked stay open when collapsing all.
                            if (cs.Checked) continue;
                        }
                        Control[] cs2 = panel1.Controls.Find("Panel_" + dtSource.Rows[i]["province_id"].ToString(), false);
                        if (cs2.Length > 0)
                        {
                            Panel myPanel = (Panel)cs2[0];
                            myPanel.Visible = false;
                        }
                        Control[] cs3 = panel1.Controls.Find("Button_" + dtSource.Rows[i]["province_id"].ToString(), true);
                        if (cs3.Length > 0)
                        {
                            Button myButton = (Button)cs3[0];
                            myButton.Text = "展开";
                        }
                    }
                }
            }
            else if (jz.Text == "全部展开")
            {
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    if (dtSource.Rows[i]["province_id"] != "")
                    {
                        Control[] cs2 = panel1.Controls.Find("Panel_" + dtSource.Rows[i]["province_id"].ToString(), false);
                        if (cs2.Length > 0)
                        {
                            Panel myPanel = (Panel)cs2[0];
                            myPanel.Visible = true;
                        }
                        Control[] cs3 = panel1.Controls.Find("Button_" + dtSource.Rows[i]["province_id"].ToString(), true);
                        if (cs3.Length > 0)
                        {
                            Button myButton = (Button)cs3[0];
                            myButton.Text = "折叠";
                        }
                    }
                }
            }
            // Tested again after the loop because the text has not changed yet; this swaps the
            // label for the next click.
            if (jz.Text == "全部折叠")
            {
                jz.Text = "全部展开";
                
            }
            else
            {
                jz.Text = "全部折叠";
            }
        }

        /// <summary>
        /// Each click shows the next match: ScanForm highlights the first control whose text holds
        /// the search text and whose name is not yet in nameHis. With no hit at all it reports not
        /// found; with hits before but none new it highlights the last one again and reports the
        /// end. Both flags are reset afterwards, so later clicks skip names already shown.
        /// </summary>
        private void lyButton4_Click(object sender, EventArgs e)
        {
            try
            {
                //判断查询是否为空
                if (lyTextBox21.Text != string.Empty)
                {
                    findedNew = false;
                    //页面检索，输出结果
                    ScanForm(this.panel1, lyTextBox21.Text);
                    // nameHis is only cleared on text change, so an empty list means this text has
                    // never matched anything.
                    if (nameHis.Count == 0)
                    {
                        CYVATRA_FrmMsgBox.Show("未找到对应的专营店", "信息提示", "");                                    
                    }
                    else
                    {
                        if (!findedNew && !sFlag)
                        {
                            Control[] finded = panel1.Controls.Find(uniName,true);
                            if (finded.Length > 0)
                            {
                                finded[0].ForeColor = Color.Red;
                                finded[0].Focus();
                            }
                            CYVATRA_FrmMsgBox.Show("已搜索至结尾，未找到其它匹配元素", "信息提示", "");
                        }
                    }                    
                }
                sFlag = false;
                endFlag = false;
            }
            catch
            {
                //出现异常该干什么干什么去，不用处理啦
            }
           
        }

        /// <summary>
        /// Depth-first walk of the control tree under item; any control whose Text contains name
        /// can match, and a match first returns the previous highlight to black. The first eligible
        /// match sets endFlag, which stops the loops of all outer calls as well.
        /// </summary>
        private void ScanForm(Control item, string name)
        {
            foreach (Control it in item.Controls)
            {
                //查找到后不继续进行操作
                if (endFlag)
                {
                    break;
                }
                else
                {
                    //判断当前控价是否含有对应Name
                    if (it.Text.Contains(name))
                    {
                        if (uniName != string.Empty)
                        {
                            Control[] finded = panel1.Controls.Find(uniName, true);
                            if (finded.Length > 0)
                            {
                                finded[0].ForeColor = Color.Black;
                            }
                        }
                        //寻找另一个时不判断历史记录
                        if (sFlag)
                        {                            
                            uniName = it.Name;
                            nameHis.Add(uniName);
                            it.ForeColor = Color.Red;
                            it.Focus();
                            findedNew = true;//获取到了新元素
                            endFlag = true;
                            return;
                        }
                        else
                        {
                            //不为寻找另一个时，判断历史记录是否包含
                            if (!nameHis.Contains(it.Name))
                            {                               
                                uniName = it.Name;
                                nameHis.Add(uniName);
                                it.ForeColor = Color.Red;
                                it.Focus();
                                findedNew = true;//获取到了新元素
                                endFlag = true;
                                return;
                            }                            
                        }
                        
                    }
                    // Children are searched even when this control matched but was skipped, so
                    // dealers inside an already visited panel are still reached.
                    if (it.Controls.Count > 0)
                    {
                        ScanForm(it, name);
                    }
                }                
            }
        }

        private void lyTextBox21_TextChanged(object sender, EventArgs e)
        {
            // A new search text starts over from the top of the tree on the next search.
            sFlag = true;
            nameHis.Clear();
        }

        /// <summary>
        /// Restores focus to the last province checkbox whenever the dialog regains activation.
        /// </summary>
        private void CYVATRA_DealerProvince_Activated(object sender, EventArgs e)
        {
            ResetFocus();
        }
    }
}
