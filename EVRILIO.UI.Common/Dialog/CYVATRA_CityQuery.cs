/*
 * Shows a city picker: the cities are grouped under their provinces, each city has a checkbox, and
 * the choices come back as comma-terminated name and id strings. On Load, an IAreaInfo service
 * resolved from the container fills the province and city tables. DrawControls then builds, for
 * each province, a title strip and a content panel. The strip holds a province checkbox and a
 * collapse button, and the panel holds a grid of city checkboxes. Handlers find these controls
 * again only through their names: a prefix, an underscore, then the province or city id. Confirm
 * rescans every city checkbox into resText and resValue and closes with OK, and a text search
 * highlights one match in red per press.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.Dialog
{
    public partial class CYVATRA_CityQuery : Form
    {
        #region 定义变量
        System.Data.DataTable dtProvince = new DataTable();
        System.Data.DataTable dtCity = new DataTable();
        /// <summary>
        /// Holds city names, each followed by a comma, so a non-empty value always ends with a
        /// comma; resValue holds the ids of the same cities in the same order.
        /// </summary>
        public string resText = string.Empty;
        public string resValue = string.Empty;
        /// <summary>
        /// Sent as the BrandCode search parameter when the city table is loaded.
        /// </summary>
        private string brandCode = string.Empty;
        /// <summary>
        /// City ids whose checkboxes start checked, taken from the constructor's comma-separated
        /// list.
        /// </summary>
        List<string> dlr_id_list = new List<string>();
        /// <summary>
        /// Columns per province grid; the grid's row count and height are derived from it.
        /// </summary>
        private int colDisplayNum = 5;
        /// <summary>
        /// Name of the control the search last highlighted, so the next press can turn it back to
        /// black.
        /// </summary>
        string uniName = string.Empty;
        /// <summary>
        /// Names already matched for the current search text, so that repeated presses step to
        /// further matches; it is cleared whenever the text changes.
        /// </summary>
        List<string> nameHis = new List<string>();
        bool sFlag = false; //搜索框变化标志位
        /// <summary>
        /// Set by ScanForm after it highlights a match, so that every recursion level stops
        /// walking; each search press resets it afterwards.
        /// </summary>
        bool endFlag = false;
        /// <summary>
        /// Counts the matches found in sequential mode during one press; it stays zero in
        /// first-match mode.
        /// </summary>
        int counts = 0;
        /// <summary>
        /// Name of the last province checkbox DrawControls created; ResetFocus focuses it.
        /// </summary>
        private string focusID = "";
        #endregion 定义变量
        public CYVATRA_CityQuery()
        {
            InitializeComponent();
        }
        public CYVATRA_CityQuery(string cityList = null)
        {
            InitializeComponent();
            // A null list leaves the preselection empty. The split does not trim, so a space after
            // a comma becomes part of the next id.
            if (cityList != null)
            {
                string[] strcityList = cityList.Split(',');
                for (int i = 0; i < strcityList.Length; i++)
                    dlr_id_list.Add(strcityList[i]);
            }
        }

        #region 行政区域
        /// <summary>
        /// Both tables must be filled before DrawControls runs, and every later handler reads them
        /// again to rebuild control names.
        /// </summary>
        private void CYVATRA_CityQuery_Load(object sender, System.EventArgs e)
        {
            System.Collections.Generic.IDictionary<string, string> paramsSearch = new Dictionary<string, string>();
            paramsSearch.Add("BrandCode", brandCode);
            IAreaInfo MyProxy = ContainerContext.Container.Resolve<IAreaInfo>();
            dtProvince = MyProxy.GetProvinceInfo();
            dtCity = MyProxy.GetCityInfo(paramsSearch);
            DrawControls();
        }
        #endregion
        /// <summary>
        /// Builds the groups in province-table order. Rows with an empty province id are skipped.
        /// Because newID holds the previous row's id, two adjacent rows with the same id produce
        /// only one group. Any exception ends the build silently, so the groups built so far are
        /// all that is shown.
        /// </summary>
        private void DrawControls()
        {
            try
            {
                string strID = string.Empty;
                string newID = string.Empty;
                string displayName = string.Empty;
                for (int i = 0; i < dtProvince.Rows.Count; i++)
                {
                    if (newID != dtProvince.Rows[i]["province_id"].ToString())
                    {
                        if (dtProvince.Rows[i]["province_id"].ToString() != "")
                        {
                            Panel ThepanelTitle = new Panel();
                            ThepanelTitle.BackColor = Color.FromArgb(201, 221, 246);
                            ThepanelTitle.Height = 24;
                            ThepanelTitle.Margin = new Padding(0,0,0,0);
                            ThepanelTitle.Padding = new Padding(0,0,0,0);
                            ThepanelTitle.Dock = DockStyle.Top;

                            CheckBox SinglecheckBox = new CheckBox();
                            SinglecheckBox.Name = "CheckBox_" + dtProvince.Rows[i]["province_id"].ToString();
                            SinglecheckBox.Text = dtProvince.Rows[i]["province_name"].ToString();
                            // Overwritten for each province, so it ends up naming the last group's
                            // checkbox.
                            focusID = SinglecheckBox.Name;
                            // The province checkbox also drives expand or collapse and checks or
                            // unchecks all of its cities through bigCheck.
                            SinglecheckBox.CheckedChanged += bigCheck;
                            ThepanelTitle.Controls.Add(SinglecheckBox);

                            Button btn = new Button();
                            btn.Text = "折叠";
                            btn.Name = "Button_" + dtProvince.Rows[i]["province_id"].ToString();
                            // Placed just right of the checkbox inside the title strip; the
                            // strip's height is reused so the button fills it vertically.
                            btn.Left = SinglecheckBox.Width;
                            btn.Height = ThepanelTitle.Height;
                            btn.Click += button_click;
                            ThepanelTitle.Controls.Add(btn);

                            Panel ThepanelContent = new Panel();
                            ThepanelContent.Visible = true;
                            ThepanelContent.BackColor = Color.AliceBlue;
                            // The id after the underscore is what button_click, bigCheck and
                            // lyButton3_Click split out to find this panel again.
                            ThepanelContent.Name = "Panel_" + dtProvince.Rows[i]["province_id"].ToString();
                            ThepanelContent.Dock = DockStyle.Top;

                            DataRow[] dr = dtCity.Select("province_id ='" + dtProvince.Rows[i]["province_id"].ToString() + "'");

                            VELTALIX.Framework.Controls.LYTable control4 = new VELTALIX.Framework.Controls.LYTable();
                            control4.Name = "lyTable_" + dtProvince.Rows[i]["province_id"].ToString();
                            control4.Dock = DockStyle.Top;
                            control4.ColumnCount = colDisplayNum;
                            for (int kk = 0; kk < colDisplayNum; kk++)
                                control4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160));
                            // Ceiling division. For example, 12 cities in 5 columns give 12 / 5 =
                            // 2 rows, plus 1 for the remainder, so 3 rows and a height of 72
                            // pixels.
                            int rownum = dr.Length / colDisplayNum;
                            if (dr.Length % colDisplayNum != 0)
                                rownum++;
                            control4.RowCount = rownum;
                            for (int jj = 0; jj < rownum; jj++)
                                control4.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));


                            for (int j = 0; j < dr.Length; j++)
                            {
                                CheckBox subCheckBox = new CheckBox();
                                // Fills row by row: city j = 6 goes to row 6 / 5 = 1, column 6 % 5
                                // = 1.
                                int rowIndex = j / colDisplayNum;
                                int colIndex = j % colDisplayNum;
                                // Preselected cities are checked and appended to the result
                                // strings here, so a dialog closed without confirm still reports
                                // them.
                                if (dlr_id_list.Contains(dr[j]["city_id"].ToString()))
                                {
                                    subCheckBox.Checked = true;
                                    resText = resText + dr[j]["city_name"].ToString() + ",";
                                    resValue = resValue + dr[j]["city_id"].ToString() + ",";
                                }

                                subCheckBox.Text = dr[j]["city_name"].ToString();
                                // The city id is kept in Tag and also in the name; confirm looks
                                // checkboxes up by name, not by Tag.
                                subCheckBox.Tag = dr[j]["city_id"].ToString();
                                subCheckBox.Name = "dlrCheckBox_" + dr[j]["city_id"].ToString();
                                subCheckBox.Dock = DockStyle.Fill;
                                control4.Controls.Add(subCheckBox, colIndex, rowIndex);
                            }


                            control4.Height = 24 * rownum;
                            ThepanelContent.Height = 24 * rownum;
                            ThepanelContent.Controls.Add(control4);

                            // The content panel is added before its title so that, with both
                            // docked to the top, the title sits above its cities.
                            this.panel1.Controls.Add(ThepanelContent);
                            this.panel1.Controls.Add(ThepanelTitle);
                            newID = dtProvince.Rows[i]["province_id"].ToString();
                        }
                    }

                }
                // Turned on only after all groups are added, so the outer panel can scroll through
                // groups taller than the dialog.
                this.panel1.AutoScroll = true;
            }
            catch (Exception)
            {

            }
            finally
            {

            }
        }

        /// <summary>
        /// Toggles one province's content panel, using the button's label as its state. The
        /// province id is the second segment of the button name split on underscores. The panel
        /// search covers only direct children, because content panels are added straight to panel1.
        /// </summary>
        private void button_click(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Text == "展开")
            {
                string[] sname = btn.Name.Split('_');
                string tableLayoutPanelName = "Panel_" + sname[1];
                Control[] controls = panel1.Controls.Find(tableLayoutPanelName, false);
                if (controls.Length > 0)
                {
                    Panel cityTable = (Panel)controls[0];
                    cityTable.Visible = true;
                }
                btn.Text = "折叠";
            }
            else
            {
                string[] sname = btn.Name.Split('_');
                string tableLayoutPanelName = "Panel_" + sname[1];
                Control[] controls = panel1.Controls.Find(tableLayoutPanelName, false);
                if (controls.Length > 0)
                {
                    Panel cityTable = (Panel)controls[0];
                    cityTable.Visible = false;
                }
                btn.Text = "展开";
            }
        }

        /// <summary>
        /// Checking a province checkbox shows its group, sets its button to the collapse label and
        /// checks every city in it; unchecking does the reverse. Cities are looked up from dtCity
        /// rows rather than by walking the grid. The button search is recursive because buttons sit
        /// inside the title strips.
        /// </summary>
        private void bigCheck(object sender, System.EventArgs e)
        {
            CheckBox bigCheckBox = (CheckBox)sender;
            string[] sname = bigCheckBox.Name.Split('_');
            string tableLayoutPanelName = "Panel_" + sname[1];
            Control[] controls = panel1.Controls.Find("Panel_" + sname[1], false);
            Control[] controlsButton = panel1.Controls.Find("Button_" + sname[1], true);
            if (controls.Length > 0)
            {
                Panel cityTable = (Panel)controls[0];
                // Every content panel has a matching button created with it in DrawControls.
                Button btn = (Button)controlsButton[0];
                if (bigCheckBox.Checked)
                {
                    cityTable.Visible = true;
                    btn.Text = "折叠";
                }
                else
                {
                    cityTable.Visible = false;
                    btn.Text = "展开";
                }
                DataRow[] dr = dtCity.Select("province_id ='" + sname[1] + "'");
                for (int j = 0; j < dr.Length; j++)
                {
                    Control[] controls2 = cityTable.Controls.Find("dlrCheckBox_" + dr[j]["city_id"].ToString(), true);
                    if (controls2.Length > 0)
                    {
                        if (bigCheckBox.Checked)
                            ((CheckBox)controls2[0]).Checked = true;
                        else
                            ((CheckBox)controls2[0]).Checked = false;
                    }
                }
            }
        }

        #region 全选没桶
        /// <summary>
        /// Sets each province checkbox, which fires bigCheck for each, so select-all also expands
        /// every group and unselect-all collapses every group.
        /// </summary>
        private void lyCheckBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox AllCheckbox = (CheckBox)sender;
            for (int i = 0; i < dtProvince.Rows.Count; i++)
            {
                if (dtProvince.Rows[i]["province_id"].ToString() != "")
                {
                    Control[] controls = panel1.Controls.Find("CheckBox_" + dtProvince.Rows[i]["province_id"], true);
                    CheckBox currentCheckBox = (CheckBox)controls[0];
                    if (AllCheckbox.Checked)
                        currentCheckBox.Checked = true;
                    else
                        currentCheckBox.Checked = false;
                }
            }
        }
        #endregion
        /// <summary>
        /// The button's own label is its state. The collapse-all label hides every content panel
        /// and gives each group button the expand label, and the expand-all label does the reverse.
        /// The label swaps only after the loop has finished.
        /// </summary>
        private void lyButton3_Click(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Text == "全部折叠")
            {
                for (int i = 0; i < dtProvince.Rows.Count; i++)
                {
                    if (dtProvince.Rows[i]["province_id"].ToString() != "")
                    {
                        Control[] controls = panel1.Controls.Find("Panel_" + dtProvince.Rows[i]["province_id"].ToString(), false);
                        if (controls.Length > 0)
                        {
                            Panel cityTable = (Panel)controls[0];
                            cityTable.Visible = false;
                        }
                        Control[] controlsButton = panel1.Controls.Find("Button_" + dtProvince.Rows[i]["province_id"].ToString(), true);
                        if (controlsButton.Length > 0)
                        {
                            Button btnS = (Button)controlsButton[0];
                            btnS.Text = "展开";
                        }
                    }
                }
            }
            else if (btn.Text == "全部展开")
            {
                for (int i = 0; i < dtProvince.Rows.Count; i++)
                {
                    if (dtProvince.Rows[i]["province_id"].ToString() != "")
                    {
                        Control[] controls = panel1.Controls.Find("Panel_" + dtProvince.Rows[i]["province_id"].ToString(), false);
                        if (controls.Length > 0)
                        {
                            Panel cityTable = (Panel)controls[0];
                            cityTable.Visible = true;
                        }
                        Control[] controlsButton = panel1.Controls.Find("Button_" + dtProvince.Rows[i]["province_id"].ToString(), true);
                        if (controlsButton.Length > 0)
                        {
                            Button btnS = (Button)controlsButton[0];
                            btnS.Text = "折叠";
                        }
                    }
                }
            }

            if (btn.Text == "全部折叠")
                btn.Text = "全部展开";
            else
                btn.Text = "全部折叠";
        }

        #region 确定
        /// <summary>
        /// Rebuilds both strings from the current checkbox states in city-table order, so the
        /// preselection counts only if it is still checked. A city with no checkbox is skipped. If
        /// no box is checked, both strings stay empty.
        /// </summary>
        private void lyButton1_Click(object sender, System.EventArgs e)
        {
            resText = string.Empty;
            resValue = string.Empty;

            for (int i = 0; i < dtCity.Rows.Count; i++)
            {

                Control[] controls = panel1.Controls.Find("dlrCheckBox_" + dtCity.Rows[i]["city_id"].ToString(), true);
                if (controls.Length > 0)
                {
                    CheckBox dlrCheckBox = (CheckBox)controls[0];
                    if (dlrCheckBox.Checked)
                    {
                        resText = resText + dtCity.Rows[i]["city_name"].ToString() + ",";
                        resValue = resValue + dtCity.Rows[i]["city_id"].ToString() + ",";
                    }
                }
            }
            // Set before Close so that a caller using ShowDialog receives OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion
        /// <summary>
        /// Closes without touching the result strings, so they still hold the preselection built in
        /// DrawControls.
        /// </summary>
        private void lyButton2_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        //**查询部分**
        /// <summary>
        /// Form查询
        /// </summary>
        /// <param name="item">窗体对象</param>
        /// <param name="name">输入查找的字段</param>
        private void ScanForm(Control item, string name)
        {
            // Walks the tree depth first in collection order. It compares the term against every
            // control's Text with a case-sensitive Contains, so province checkboxes and group
            // buttons can match as well as cities.
            foreach (Control cs in item.Controls)
            {
                if (endFlag) //遍历查询已经结束，直接跳出foreach循环
                {
                    break;
                }
                if (cs.Text.Contains(name))//利用Text的Contains方法，判断控件的Text中是否包含输入字符
                {
                    if (sFlag) //如果输入框中的文本是在搜索过程中被重新填写的，则在开始查找到的第一个控件，即跳出遍历，然后结束查询
                    {
                        // In first-match mode counts is not raised, which lyButton4_Click relies
                        // on to tell the two modes apart.
                        uniName = cs.Name;
                        cs.ForeColor = Color.Red;
                        cs.Focus();
                        nameHis.Add(uniName);
                        endFlag = true;
                        break;
                    }
                    else //如果搜索之后再次单击“查找”按钮，即sFlag为False，则进行顺序遍历查询
                    {
                        if (!nameHis.Contains(cs.Name))//nameHis中保存查询过的控件都会保存对应Name值，若nameHis中没有当前控件的Name，则进行判断
                        {
                            uniName = cs.Name;
                            nameHis.Add(uniName);
                            cs.ForeColor = Color.Red;
                            cs.Focus();
                            endFlag = true;
                            counts++;
                            break;
                        }
                    }
                }
                if (cs.Controls.Count > 0) //如果控件中含有子控件，即使用递归
                {
                    ScanForm(cs, name);
                }
            }
        }

        /// <summary>
        /// The first press after the text changes highlights the first match in tree order. Later
        /// presses skip names already in nameHis, so they highlight the next match, and once all
        /// matches are used up a press changes nothing. An empty search box skips the scan but
        /// still resets both flags.
        /// </summary>
        private void lyButton4_Click(object sender, EventArgs e)
        {
            try
            {
                counts = 0;
                if (txtCondition.Text != string.Empty)
                {
                    string lastName = uniName;
                    ScanForm(panel1, txtCondition.Text); //执行方法
                    // nameHis is empty only if nothing has matched since the text last changed.
                    if (nameHis.Count == 0)
                    {
                        CYVATRA_FrmMsgBox.Show("未找到对应的城市名", "信息提示", "");
                    }
                    // counts is zero after a first-match press and after a sequential press that
                    // found nothing new. In both cases the previous highlight keeps its red color.
                    if (nameHis.Count > 0 && counts == 0)
                    {
                    }
                    else
                    {
                        if (lastName != string.Empty) //将上次查询控件还原
                        {
                            Control[] cc = panel1.Controls.Find(lastName, true);
                            if (cc.Length > 0)
                            {
                                cc[0].ForeColor = Color.Black;
                            }
                        }
                    }
                }
                // Clearing sFlag puts the next press for the same text into sequential mode.
                sFlag = false;
                endFlag = false;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Any edit restarts the search: the next press takes the first match again, and the match
        /// history is dropped.
        /// </summary>
        private void txtCondition_TextChanged(object sender, EventArgs e)
        {
            sFlag = true;
            nameHis.Clear();
        }


        #region 定位
        /// <summary>
        /// 如果鼠标没有控制定位后，可通过此方法重新定位
        /// </summary>
        private void ResetFocus()
        {
            // Does nothing when no province group was built.
            if (!string.IsNullOrEmpty(focusID))
            {
                Control[] cc = this.panel1.Controls.Find(focusID, true);
                Control a = cc[0];
                a.Focus();
            }
        }
        #endregion

        /// <summary>
        /// Runs on every activation, so focus moves back to the last province checkbox each time
        /// the dialog regains focus.
        /// </summary>
        private void CYVATRA_CityQuery_Activated(object sender, EventArgs e)
        {
            ResetFocus();
        }
    }
}
