/*
 * Shows a dialog that loads dealer rows from the IDealerInfo service when the form loads and
 * reduces them to distinct area, big-area and province tables. From these it builds a scrollable
 * stack of tables: a header row with a select-all check box for each group, and a grid of dealer
 * check boxes for each province. Each check box is named by its chain of IDs joined with
 * underscores: the area ID or "X", then big area, province and dealer. The select-all handlers,
 * the confirm step and the search all locate boxes by splitting these names, so this naming scheme
 * is the state they share. Confirming gathers the checked dealer boxes into comma-separated public
 * result fields and closes with DialogResult.OK. Searching focuses and highlights one matching
 * dealer box, and steps to the next match each time the same text is searched again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.Dialog
{
    /// <summary>
    /// 专营店选择，按省份分页布局
    /// </summary>
    public partial class CYVATRA_DealerQueryByProvince : CYVATRA_BaseForm
    {
        /// <summary>
        /// Leaves every option at its field default, so the load queries with an empty brand code,
        /// four columns of 200 pixels and no area level.
        /// </summary>
        public CYVATRA_DealerQueryByProvince()
        {
            InitializeComponent();
        }

        #region [私有属性、方法]
        //专营店信息列多，容纳省份数量；专营店 > 大区 > 区域
        private int colCount = 4;
        //专营店信息列宽
        private int columnWidth = 200;
        //是否显示区域
        private bool showZone = false;
        //是否显示仓库
        private bool showWareHouse = false;
        //品牌代码集合
        private string carBrandCode = "";
        //专营店排序方法
        private string dlrSort = "0";
        //获取焦点的控件ID
        private string focusID = "";

        //专营店信息
        private DataTable dtDlrList;
        //查找结果的当前位置
        private int findIndex;
        //上次查找的内容
        private string findStr;
        //上次查找到的控件ID
        private string control_ID;

        //选中的专营店ID
        public string resDlrID = string.Empty;
        //选中的专营店编码
        public string resDlrCode = string.Empty;
        //选中的专营店简称
        public string resDlrName = string.Empty;
        //选中的专营店类型
        public string resType = string.Empty;
        //选中的品牌代码
        public string resBrandCode = string.Empty;
        //选中的品牌名称
        public string resBrandCN = string.Empty;
        //停用标识
        public string isEnable = string.Empty;
        //检索类型【1：物流商；2：专营店】
        public string TREE_TYPE = "2";

        /// <summary> 初始化界面
        /// <para>专营店信息列多（容纳省份数量）</para>
        /// <para>专营店列排序方式（默认按大区、省份排序，可修改为DLR_CODE）</para>
        /// <para>传入项目品牌代码可以按多品牌系统查看专营店信息</para>
        /// </summary>
        /// <param name="strCarBrandCode">品牌代码集合</param>
        /// <param name="boolShowWareHouse">是否显示仓库</param>
        /// <param name="boolShowZone">是否显示区域</param>
        /// <param name="intColCount">专营店列数</param>
        /// <param name="intColumnWidth">专营店列宽</param>
        /// <param name="strDlrSort">专营店排序方法 [0（跟随省份、大区、区域）, 1（跟随区域、省份、大区）, DLR_CODE（跟随代码）]</param>
        /// <param name="isEnable">停用标识，如果有此入参则专营店信息为为停用为Y的状态</param>
        public CYVATRA_DealerQueryByProvince(string strCarBrandCode,
            bool boolShowWareHouse = false,
            bool boolShowZone = false,
            int intColCount = 4,
            int intColumnWidth = 200,
            string strDlrSort = "0",
            string isEnable = "")
        {
            InitializeComponent();

            // The options are only stored here and are read when Load fires, so they must be set
            // before the form is shown; changing the fields afterwards does not rebuild the
            // layout.
            carBrandCode = strCarBrandCode;
            showZone = boolShowZone;
            showWareHouse = boolShowWareHouse;
            colCount = intColCount;
            columnWidth = intColumnWidth;
            dlrSort = strDlrSort;
            // Sent to the service as IS_ENABLE_EN; when the caller gives no value, an empty string
            // is passed on.
            this.isEnable = isEnable;
        }

        private void CYVATRA_DealerQueryByProvince_Load(object sender, EventArgs e)
        {
            // An exception from sizing or from the service is shown in a message box and the form
            // stays open; because InitDlrList attaches its generated panel only at the end, a
            // failure part way leaves the dealer area empty.
            try
            {
                //设置窗体宽度
                SetTableColumn();
                //初始化省份专营店布局
                InitDlrList();
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex.Message);
            }
        }

        /// <summary>
        /// 设置窗体宽度
        /// </summary>
        private void SetTableColumn()
        {
            // Width is columns times column width, plus 17, plus one per column; with the defaults
            // that is 4 * 200 + 17 + 4 = 821 pixels. The designer height is kept.
            this.Size = new Size(this.colCount * this.columnWidth + 17 + this.colCount, this.Size.Height);
        }

        /// <summary>
        /// 初始化省份专营店分页布局
        /// </summary>
        private void InitDlrList()
        {
            // Every generated table goes into this intermediate panel, which is added to
            // Panel_DlrChoose only after the whole tree has been built.
            LYPanel panelParent = new LYPanel();
            //专营店接口类
            IDealerInfo dealer = ContainerContext.Container.Resolve<IDealerInfo>();
            // A new GUID goes in as the unique flag on every call; the remaining keys carry the
            // constructor options, TREE_TYPE as it stands at load time, and the user's
            // organisation ID.
            IDictionary<string, object> inPut = new Dictionary<string, object>();
            //查询专营店的唯一性，用于多次查询时的并发处理
            inPut[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            inPut["CAR_BRAND_CODE"] = this.carBrandCode;
            inPut["SHOW_WAREHOUSE"] = this.showWareHouse;
            inPut["DLR_SORT"] = this.dlrSort;
            //停用标识
            inPut["IS_ENABLE_EN"] = isEnable;
            //检索类型【1：物流商；2：专营店】
            inPut["TREE_TYPE"] = TREE_TYPE;
            //组织ID
            inPut["COMPANY_ID"] = UserBusiInfo.ORG_ID;

            //存放专营店信息集合
            this.dtDlrList = dealer.GetProvinceDealerInfo(inPut);

            //区域、大区、省份列表
            //【AREA：区域，BIG_AREA：大区，PROVINCE：省份】
            IDictionary<string, DataTable> dicLoopList = GetLoopList(this.dtDlrList);
            // GetLoopList fills all three keys in both modes, so these lookups do not throw;
            // without areas the AREA table is empty and only the other two are read.
            DataTable areaList = dicLoopList["AREA"];
            DataTable bigAreaList = dicLoopList["BIG_AREA"];
            DataTable provinceList = dicLoopList["PROVINCE"];

            //放置专营店的横向纵向基准位置
            int tableRow = 0;
            //展示区域
            if (this.showZone)
            {
                // Area mode builds four levels: area header, big-area header, province header and
                // dealer grid, each one a separate table docked to the top of panelParent.
                foreach (DataRow zone in areaList.Rows)
                {
                    //区域层布局
                    LYTable a_parent = new LYTable();
                    a_parent.RowCount = 1;
                    a_parent.ColumnCount = this.colCount;
                    //设置区域层面板的初始长款
                    a_parent.Height = 26;
                    // Fixed to columns times column width, so every level lines up with the dealer
                    // grid columns beneath it.
                    a_parent.Width = this.columnWidth * this.colCount;
                    for (int colIndex = 0; colIndex < this.colCount; colIndex++)
                    {
                        a_parent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, this.columnWidth));
                    }
                    a_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                    a_parent.BackColor = Color.BlueViolet;
                    a_parent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                    //区域名称
                    //区域名称占据 总列数-1  列（第1，2，3，4列），全选占据1列（第5列）
                    Label areaName = new Label();
                    areaName.Dock = DockStyle.Fill;
                    areaName.Text = zone["AREA_NAME"].ToString();
                    a_parent.Controls.Add(areaName, 0, 0);
                    // The name spans all but the last column; with the default four columns it
                    // covers three.
                    a_parent.SetColumnSpan(areaName, this.colCount - 1);
                    areaName.TextAlign = ContentAlignment.MiddleLeft;

                    string areaID = zone["AREA_ID"].ToString();
                    // Overwritten for each area, so after the loop it holds the last area box's
                    // name, which ResetFocus then focuses.
                    this.focusID = areaID;

                    //区域全选按钮
                    CheckBox chkArea = new CheckBox();
                    chkArea.Dock = DockStyle.Fill;
                    // The area box is named by the bare area ID, which is also the first segment
                    // of every box name below it; ChooseArea matches on that segment.
                    chkArea.Name = areaID;
                    chkArea.Text = "全选";
                    chkArea.CheckedChanged += new EventHandler(AreaCheckChanged);
                    a_parent.Controls.Add(chkArea, this.colCount, 0);

                    //大区层布局
                    DataRow[] areas = bigAreaList.Select("AREA_ID = '" + areaID + "'");
                    foreach (DataRow bigArea in areas)
                    {
                        DataRow ba = bigArea;

                        LYTable b_parent = new LYTable();
                        b_parent.RowCount = 1;
                        b_parent.ColumnCount = this.colCount;
                        //设置大区层面板的初始长款
                        b_parent.Height = 26;
                        b_parent.Width = this.columnWidth * this.colCount;
                        for (int colIndex = 0; colIndex < this.colCount; colIndex++)
                        {
                            b_parent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, this.columnWidth));
                        }
                        b_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                        b_parent.BackColor = Color.CadetBlue;
                        b_parent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                        //大区名称
                        //大区名称占据 总列数-1  列（第1，2，3，4列），全选占据1列（第5列）
                        Label bigAreaName = new Label();
                        bigAreaName.Dock = DockStyle.Fill;
                        bigAreaName.Text = ba["BIG_AREA_NAME"].ToString();
                        b_parent.Controls.Add(bigAreaName, 0, 0);
                        b_parent.SetColumnSpan(bigAreaName, this.colCount - 1);
                        bigAreaName.TextAlign = ContentAlignment.MiddleLeft;

                        string bigAreaID = ba["BIG_AREA_ID"].ToString();
                        // Gives names such as A1_B2; BigAreaCheckChanged reads the second segment.
                        string chkBigAreaID = areaID + "_" + ba["BIG_AREA_ID"].ToString();

                        //大区全选按钮
                        CheckBox chkBigArea = new CheckBox();
                        chkBigArea.Dock = DockStyle.Fill;
                        chkBigArea.Name = chkBigAreaID;
                        chkBigArea.Text = "全选";
                        chkBigArea.CheckedChanged += new EventHandler(BigAreaCheckChanged);
                        b_parent.Controls.Add(chkBigArea, this.colCount, 0);

                        //省份层录入
                        DataRow[] bigAreas = provinceList.Select("BIG_AREA_ID = '" + bigAreaID + "'");
                        foreach (DataRow province in bigAreas)
                        {
                            DataRow p = province;

                            //省份布局
                            LYTable c_parent = new LYTable();
                            c_parent.RowCount = 1;
                            c_parent.ColumnCount = this.colCount;
                            //设置省份层面板的初始长款
                            c_parent.Height = 26;
                            c_parent.Width = this.columnWidth * this.colCount;
                            for (int colIndex = 0; colIndex < this.colCount; colIndex++)
                            {
                                c_parent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, this.columnWidth));
                            }
                            b_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                            c_parent.BackColor = Color.LightBlue;
                            c_parent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                            //省份名称
                            Label provinceName = new Label();
                            provinceName.Dock = DockStyle.Fill;
                            provinceName.Text = p["PROVINCE_NAME"].ToString();
                            c_parent.Controls.Add(provinceName, 0, 0);
                            c_parent.SetColumnSpan(provinceName, this.colCount - 1);
                            provinceName.TextAlign = ContentAlignment.MiddleLeft;

                            string provinceID = p["PROVINCE_ID"].ToString();
                            // Gives names such as A1_B2_P3; ProvinceCheckChanged reads the second
                            // and third segments.
                            string chkProvinceID = chkBigAreaID + "_" + provinceID;

                            //省份全选按钮
                            CheckBox chkProvince = new CheckBox();
                            chkProvince.Dock = DockStyle.Fill;
                            chkProvince.Name = chkProvinceID;
                            chkProvince.Text = "全选";
                            chkProvince.CheckedChanged += new EventHandler(ProvinceCheckChanged);
                            c_parent.Controls.Add(chkProvince, this.colCount, 0);

                            //专营店录入
                            DataRow[] dataRowDlrList = this.dtDlrList.Select("BIG_AREA_ID = '" + bigAreaID + "' AND  PROVINCE_ID= '" + provinceID + "'");
                            // A province with no dealers gets only its header row and no grid.
                            if (dataRowDlrList != null && dataRowDlrList.Length > 0)
                            {

                                int remainder;      //余数
                                int rowSpan;        //行数

                                LYTable d_parent = new LYTable();
                                remainder = dataRowDlrList.Length % this.colCount;
                                // Rounds up. For example, 9 dealers in 4 columns leave remainder
                                // 1, giving 9 / 4 + 1 = 3 rows and a height of 3 * 25 + 1 = 76
                                // pixels. A colCount of zero makes the modulo throw, and Load
                                // reports the exception.
                                rowSpan = remainder == 0 ? dataRowDlrList.Length / this.colCount : dataRowDlrList.Length / this.colCount + 1;

                                d_parent.RowCount = rowSpan;
                                d_parent.ColumnCount = this.colCount;
                                //设置省份层面板的初始长款
                                d_parent.Height = rowSpan * 25 + 1;
                                d_parent.Width = this.columnWidth * this.colCount;
                                for (int colIndex = 0; colIndex < this.colCount; colIndex++)
                                {
                                    d_parent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, this.columnWidth));
                                }
                                d_parent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                                // The row counter restarts for each province grid.
                                tableRow = 0;
                                //录入专营店
                                for (int dlrIndex = 0; dlrIndex < dataRowDlrList.Length; dlrIndex++)
                                {
                                    // Dealers fill the grid row by row. With 4 columns, index 5
                                    // lands in column 1 of row 1, because the row advanced when
                                    // index 4 wrapped back to column 0.
                                    int dlrCol = dlrIndex % this.colCount;
                                    if (dlrIndex == 0)
                                    {
                                        d_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                                    }

                                    // A new row starts each time the column wraps to 0, except for
                                    // the first dealer, whose row was added just above.
                                    if (dlrIndex != 0 && dlrCol == 0)
                                    {
                                        tableRow++;
                                        d_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                                    }

                                    // Produces a four-segment name such as A1_B2_P3_D4.
                                    // GetCheckList recognises dealer boxes by exactly four
                                    // segments and takes the fourth as the dealer ID, so the
                                    // layout assumes none of these IDs contains an underscore.
                                    string chkDlrName = chkProvinceID + "_" + dataRowDlrList[dlrIndex]["DLR_ID"].ToString();

                                    CheckBox chkDlrList = new CheckBox();
                                    chkDlrList.Dock = DockStyle.Fill;
                                    chkDlrList.Name = chkDlrName;
                                    chkDlrList.Text = dataRowDlrList[dlrIndex]["DLR_SHORT_NAME"].ToString();
                                    // The Tag packs DLR_CODE, TYPE, CAR_BRAND_CODE and
                                    // CAR_BRAND_CN joined by underscores, and GetCheckList splits
                                    // them back out by position; the same no-underscore assumption
                                    // applies to these values.
                                    chkDlrList.Tag = dataRowDlrList[dlrIndex]["DLR_CODE"].ToString() + "_" + dataRowDlrList[dlrIndex]["TYPE"].ToString() + "_" + dataRowDlrList[dlrIndex]["CAR_BRAND_CODE"].ToString() + "_" + dataRowDlrList[dlrIndex]["CAR_BRAND_CN"].ToString(); ;
                                    d_parent.Controls.Add(chkDlrList, dlrCol, tableRow);
                                }
                                d_parent.Dock = DockStyle.Top;
                                panelParent.Controls.Add(d_parent);
                            }
                            // A top-docked control added later sits above the ones added before
                            // it. Adding the dealer grid first and the header afterwards therefore
                            // places each header above its content, and for the same reason groups
                            // added later appear above earlier ones.
                            c_parent.Dock = DockStyle.Top;
                            panelParent.Controls.Add(c_parent);
                        }
                        b_parent.Dock = DockStyle.Top;
                        panelParent.Controls.Add(b_parent);
                    }
                    a_parent.Dock = DockStyle.Top;
                    panelParent.Controls.Add(a_parent);
                }
            }
            else
            {
                // Without areas, the top level is the big area and every box name starts with a
                // fixed X segment instead of an area ID. This keeps dealer names at four segments,
                // so GetCheckList and the search treat both modes alike.
                foreach (DataRow area in bigAreaList.Rows)
                {
                    DataRow a = area;

                    //大区层布局
                    LYTable a_parent = new LYTable();
                    a_parent.RowCount = 1;
                    a_parent.ColumnCount = this.colCount;
                    //设置区域层面板的初始长款
                    a_parent.Height = 26;
                    a_parent.Width = this.columnWidth * this.colCount;
                    for (int colIndex = 0; colIndex < this.colCount; colIndex++)
                    {
                        a_parent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, this.columnWidth));
                    }
                    a_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                    a_parent.BackColor = Color.CadetBlue;
                    a_parent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                    //大区名称
                    //大区名称占据 总列数-1  列（第1，2，3，4列），全选占据1列（第5列）
                    Label areaName = new Label();
                    areaName.Dock = DockStyle.Fill;
                    areaName.Text = a["BIG_AREA_NAME"].ToString();
                    a_parent.Controls.Add(areaName, 0, 0);
                    a_parent.SetColumnSpan(areaName, this.colCount - 1);
                    areaName.TextAlign = ContentAlignment.MiddleLeft;

                    string areaID = a["BIG_AREA_ID"].ToString();
                    // Gives names such as X_B2, which shares BigAreaCheckChanged with area mode
                    // because that handler reads only the second segment.
                    string chkAreaID = "X_" + a["BIG_AREA_ID"].ToString();

                    //大区全选按钮
                    CheckBox chkArea = new CheckBox();
                    chkArea.Dock = DockStyle.Fill;
                    chkArea.Name = chkAreaID;
                    chkArea.Text = "全选";
                    chkArea.CheckedChanged += new EventHandler(BigAreaCheckChanged);
                    a_parent.Controls.Add(chkArea, this.colCount, 0);

                    // Overwritten for each big area, so the last big-area box built receives focus
                    // from ResetFocus.
                    this.focusID = chkAreaID;
                    //省份层录入
                    DataRow[] areas = provinceList.Select("BIG_AREA_ID = '" + areaID + "'");
                    foreach (DataRow province in areas)
                    {
                        DataRow p = province;

                        //省份布局
                        LYTable b_parent = new LYTable();
                        b_parent.RowCount = 1;
                        b_parent.ColumnCount = this.colCount;
                        //设置省份层面板的初始长款
                        b_parent.Height = 26;
                        b_parent.Width = this.columnWidth * this.colCount;
                        for (int colIndex = 0; colIndex < this.colCount; colIndex++)
                        {
                            b_parent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, this.columnWidth));
                        }
                        a_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                        b_parent.BackColor = Color.LightBlue;
                        b_parent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                        //省份名称
                        Label provinceName = new Label();
                        provinceName.Dock = DockStyle.Fill;
                        provinceName.Text = p["PROVINCE_NAME"].ToString();
                        b_parent.Controls.Add(provinceName, 0, 0);
                        b_parent.SetColumnSpan(provinceName, this.colCount - 1);
                        provinceName.TextAlign = ContentAlignment.MiddleLeft;

                        string provinceID = p["PROVINCE_ID"].ToString();
                        // Gives names such as X_B2_P3, the same shape as in area mode.
                        string chkProvinceID = chkAreaID + "_" + provinceID;

                        //省份全选按钮
                        CheckBox chkProvince = new CheckBox();
                        chkProvince.Dock = DockStyle.Fill;
                        chkProvince.Name = chkProvinceID;
                        chkProvince.Text = "全选";
                        chkProvince.CheckedChanged += new EventHandler(ProvinceCheckChanged);
                        b_parent.Controls.Add(chkProvince, this.colCount, 0);
                        //经销商录入（第一位置录入）
                        DataRow[] dataRowDlrList = this.dtDlrList.Select("BIG_AREA_ID = '" + areaID + "' AND  PROVINCE_ID= '" + provinceID + "'");


                        if (dataRowDlrList != null && dataRowDlrList.Length > 0)
                        {

                            int remainder;      //余数
                            int rowSpan;        //行数

                            LYTable c_parent = new LYTable();
                            remainder = dataRowDlrList.Length % this.colCount;
                            // Same rounding up as in area mode: 5 dealers in 4 columns give 2 rows
                            // and a height of 51 pixels.
                            rowSpan = remainder == 0 ? dataRowDlrList.Length / this.colCount : dataRowDlrList.Length / this.colCount + 1;

                            c_parent.RowCount = rowSpan;
                            c_parent.ColumnCount = this.colCount;
                            //设置省份层面板的初始长款
                            c_parent.Height = rowSpan * 25 + 1;
                            c_parent.Width = this.columnWidth * this.colCount;
                            for (int colIndex = 0; colIndex < this.colCount; colIndex++)
                            {
                                c_parent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, this.columnWidth));
                            }
                            c_parent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                            tableRow = 0;
                            //录入专营店
                            for (int dlrIndex = 0; dlrIndex < dataRowDlrList.Length; dlrIndex++)
                            {
                                int dlrCol = dlrIndex % this.colCount;
                                if (dlrIndex == 0)
                                {
                                    c_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                                }

                                if (dlrIndex != 0 && dlrCol == 0)
                                {
                                    tableRow++;
                                    c_parent.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
                                }
                                // Gives names such as X_B2_P3_D4, still four segments.
                                string chkDlrName = chkProvinceID + "_" + dataRowDlrList[dlrIndex]["DLR_ID"].ToString();

                                CheckBox chkDlrList = new CheckBox();
                                chkDlrList.Dock = DockStyle.Fill;
                                chkDlrList.Name = chkDlrName;
                                chkDlrList.Text = dataRowDlrList[dlrIndex]["DLR_SHORT_NAME"].ToString();
                                chkDlrList.Tag = dataRowDlrList[dlrIndex]["DLR_CODE"].ToString() + "_" + dataRowDlrList[dlrIndex]["TYPE"].ToString() + "_" + dataRowDlrList[dlrIndex]["CAR_BRAND_CODE"].ToString() + "_" + dataRowDlrList[dlrIndex]["CAR_BRAND_CN"].ToString(); ;
                                c_parent.Controls.Add(chkDlrList, dlrCol, tableRow);
                            }
                            // Docking order as in area mode: the dealer grid goes in before its
                            // province header, so the header appears above it.
                            c_parent.Dock = DockStyle.Top;
                            panelParent.Controls.Add(c_parent);
                        }
                        b_parent.Dock = DockStyle.Top;
                        panelParent.Controls.Add(b_parent);
                    }
                    a_parent.Dock = DockStyle.Top;
                    panelParent.Controls.Add(a_parent);
                }
            }
            // With AutoScroll on, the stacked tables scroll when they are taller than
            // Panel_DlrChoose.
            panelParent.Dock = DockStyle.Fill;
            panelParent.AutoScroll = true;
            this.Panel_DlrChoose.Controls.Add(panelParent);
            // Focuses the last group box built, if there is one.
            ResetFocus();
        }

        /// <summary>
        /// 获取省份、大区、区域List
        /// </summary>
        /// <param name="dtDlrList">专营店信息</param>
        private IDictionary<string, DataTable> GetLoopList(DataTable dtDlrList)
        {
            // Builds the lists that drive the nested loops in InitDlrList, one table per level,
            // stored under fixed keys.
            IDictionary<string, DataTable> dicLoopData = new Dictionary<string, DataTable>();

            DataTable areaList = new DataTable();
            DataTable bigAreaDataTable = new DataTable();
            DataTable provinceList = new DataTable();

            if (this.showZone)
            {
                areaList.Columns.Add("AREA_ID");
                areaList.Columns.Add("AREA_NAME");
                bigAreaDataTable.Columns.Add("AREA_ID");
                bigAreaDataTable.Columns.Add("BIG_AREA_ID");
                bigAreaDataTable.Columns.Add("BIG_AREA_NAME");
                provinceList.Columns.Add("BIG_AREA_ID");
                provinceList.Columns.Add("PROVINCE_ID");
                provinceList.Columns.Add("PROVINCE_NAME");
                DataView DataView = dtDlrList.DefaultView;
                // With distinct set, ToTable keeps one row per combination. For example, dealer
                // rows (A1,B2,P3), (A1,B2,P3) and (A1,B2,P4) give one big-area row A1,B2 and the
                // province rows B2,P3 and B2,P4.
                areaList = DataView.ToTable(true, new string[] { "AREA_ID", "AREA_NAME" });
                bigAreaDataTable = DataView.ToTable(true, new string[] { "AREA_ID", "BIG_AREA_ID", "BIG_AREA_NAME" });
                provinceList = DataView.ToTable(true, new string[] { "BIG_AREA_ID", "PROVINCE_ID", "PROVINCE_NAME" });
            }
            else
            {
                bigAreaDataTable.Columns.Add("BIG_AREA_ID");
                bigAreaDataTable.Columns.Add("BIG_AREA_NAME");
                provinceList.Columns.Add("BIG_AREA_ID");
                provinceList.Columns.Add("PROVINCE_ID");
                provinceList.Columns.Add("PROVINCE_NAME");
                DataView DataView = dtDlrList.DefaultView;

                // Here the AREA table stays empty; InitDlrList does not read it in this mode.
                bigAreaDataTable = DataView.ToTable(true, new string[] { "BIG_AREA_ID", "BIG_AREA_NAME" });
                provinceList = DataView.ToTable(true, new string[] { "BIG_AREA_ID", "PROVINCE_ID", "PROVINCE_NAME" });
            }

            // All three keys are set whichever branch ran.
            dicLoopData["AREA"] = areaList;
            dicLoopData["BIG_AREA"] = bigAreaDataTable;
            dicLoopData["PROVINCE"] = provinceList;

            return dicLoopData;
        }

        /// <summary>
        /// 保存选中的专营店信息，关闭窗体
        /// </summary>
        private void btn_Choose_Click(object sender, EventArgs e)
        {
            try
            {
                // Each checked dealer adds a comma followed by its value, so every non-empty
                // result starts with a comma.
                GetCheckList(Panel_DlrChoose);
                // Strips that leading comma: checked dealers 11 and 12 give ",11,12" and then
                // "11,12". A field with no selection stays empty.
                if (!string.IsNullOrEmpty(this.resDlrID))
                {
                    this.resDlrID = this.resDlrID.Substring(1);
                }
                if (!string.IsNullOrEmpty(this.resDlrCode))
                {
                    this.resDlrCode = this.resDlrCode.Substring(1);
                }
                if (!string.IsNullOrEmpty(this.resDlrName))
                {
                    this.resDlrName = this.resDlrName.Substring(1);
                }
                if (!string.IsNullOrEmpty(this.resType))
                {
                    this.resType = this.resType.Substring(1);
                }
                if (!string.IsNullOrEmpty(this.resBrandCode))
                {
                    this.resBrandCode = this.resBrandCode.Substring(1);
                }
                if (!string.IsNullOrEmpty(this.resBrandCN))
                {
                    this.resBrandCN = this.resBrandCN.Substring(1);
                }
                // Callers read the public result fields after seeing DialogResult.OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex.Message);
            }
        }

        /// <summary>
        /// 获取选中的专营店
        /// </summary>
        /// <param name="ctr"></param>
        private void GetCheckList(Control ctr)
        {
            // Recurses through every container and inspects only leaf controls; the check boxes
            // built here have no children, so they are reached as leaves.
            if (ctr.Controls.Count > 0)
            {
                foreach (Control c in ctr.Controls)
                {
                    GetCheckList(c);
                }
            }
            else if (ctr is CheckBox && ctr.Name.Split(new char[] { '_' }).Length == 4)
            {
                // Only dealer boxes have four name segments; area, big-area and province boxes
                // have one, two or three.
                CheckBox ckDlr = (CheckBox)ctr;
                if (ckDlr.Checked)
                {
                    // Values are appended in control-collection order and only for checked boxes,
                    // so position n in each of the six lists refers to the same dealer.
                    this.resDlrID = this.resDlrID + "," + ctr.Name.Split(new char[] { '_' })[3];
                    this.resDlrCode = this.resDlrCode + "," + ckDlr.Tag.ToString().Split(new char[] { '_' })[0];
                    this.resType = this.resType + "," + ckDlr.Tag.ToString().Split(new char[] { '_' })[1];
                    this.resBrandCode = this.resBrandCode + "," + ckDlr.Tag.ToString().Split(new char[] { '_' })[2];
                    this.resBrandCN = this.resBrandCN + "," + ckDlr.Tag.ToString().Split(new char[] { '_' })[3];
                    this.resDlrName = this.resDlrName + "," + ckDlr.Text;
                }
            }
        }

        /// <summary>
        /// 清除选中的专营店信息
        /// </summary>
        private void btn_Clear_Click(object sender, EventArgs e)
        {
            try
            {
                // Unchecking a select-all box fires its handler, which unchecks its descendants
                // again, so the result is every box cleared.
                ClearCheckBox(Panel_DlrChoose, false);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex.Message);
            }
        }

        /// <summary>
        /// 清除多选框
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="flag"></param>
        private void ClearCheckBox(Control ctr, bool flag)
        {
            // Sets every check box reached as a leaf to flag; true would check them all.
            if (ctr.Controls.Count > 0)
            {
                foreach (Control c in ctr.Controls)
                {
                    ClearCheckBox(c, flag);
                }
            }
            else if (ctr is CheckBox)
            {
                CheckBox check = (CheckBox)ctr;
                check.Checked = flag;
            }
        }

        /// <summary>
        /// 区域全选
        /// </summary>
        private void AreaCheckChanged(object sender, EventArgs e)
        {
            try
            {
                //选中的复选框
                CheckBox ck = (CheckBox)sender;
                // Clears or sets every box whose first name segment equals the area ID: the area
                // box itself and all big-area, province and dealer boxes below it.
                ChooseArea(this.Panel_DlrChoose, ck.Name, ck.Checked);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex.Message);
            }
        }

        /// <summary>
        /// 所有区域全选
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="AreaID"></param>
        /// <param name="flag"></param>
        private void ChooseArea(Control ctr, string AreaID, bool flag)
        {
            // Changing a nested select-all box fires its own handler, which repeats the change for
            // its subtree. The sender box already equals flag, so setting it again raises no
            // event.
            if (ctr.Controls.Count > 0)
            {
                foreach (Control c in ctr.Controls)
                {
                    ChooseArea(c, AreaID, flag);
                }
            }
            else if ((ctr is CheckBox) && ctr.Name.Split(new char[] { '_' })[0] == AreaID)
            {
                CheckBox check = (CheckBox)ctr;
                check.Checked = flag;
            }
        }

        /// <summary>
        /// 大区全选
        /// </summary>
        private void BigAreaCheckChanged(object sender, EventArgs e)
        {
            try
            {

                //选中的复选框
                CheckBox ck = (CheckBox)sender;

                // For A1_B2 or X_B2, the second segment B2 is the big-area ID in both modes.
                string[] arrConcatArea = ck.Name.Split(new char[] { '_' });

                string bigAreaID = arrConcatArea[1];

                ChooseBigArea(this.Panel_DlrChoose, bigAreaID, ck.Checked);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex.Message);
            }
        }

        /// <summary>
        /// 所有大区全选
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="bigAreaID"></param>
        /// <param name="flag"></param>
        private void ChooseBigArea(Control ctr, string bigAreaID, bool flag)
        {
            // Matches names with at least three segments whose second segment is the big-area ID,
            // which are its province and dealer boxes; the big-area box itself has only two
            // segments.
            if (ctr.Controls.Count > 0)
            {
                foreach (Control c in ctr.Controls)
                {
                    ChooseBigArea(c, bigAreaID, flag);
                }
            }
            else if ((ctr is CheckBox) && ctr.Name.Split(new char[] { '_' }).Length > 2 && ctr.Name.Split(new char[] { '_' })[1] == bigAreaID)
            {
                CheckBox check = (CheckBox)ctr;
                check.Checked = flag;
            }
        }

        /// <summary>
        /// 省份全选
        /// </summary>
        private void ProvinceCheckChanged(object sender, EventArgs e)
        {
            try
            {
                //选中的复选框
                CheckBox ck = (CheckBox)sender;

                // For A1_B2_P3 or X_B2_P3, these are B2 and P3.
                string[] arrConcatProvince = ck.Name.Split(new char[] { '_' });

                string bigAreaID = arrConcatProvince[1];
                string provinceID = arrConcatProvince[2];
                ChooseProvince(Panel_DlrChoose, bigAreaID, provinceID, ck.Checked);

            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex.Message);
            }
        }

        /// <summary>
        /// 所有省份全选
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="bigAreaID"></param>
        /// <param name="provinceID"></param>
        /// <param name="flag"></param>
        private void ChooseProvince(Control ctr, string bigAreaID, string provinceID, bool flag)
        {
            // Matches the province box itself, which already equals flag and so raises no event,
            // and the four-segment dealer boxes under it.
            if (ctr.Controls.Count > 0)
            {
                foreach (Control c in ctr.Controls)
                {
                    ChooseProvince(c, bigAreaID, provinceID, flag);
                }
            }
            else if ((ctr is CheckBox) && ctr.Name.Split(new char[] { '_' }).Length > 2 && ctr.Name.Split(new char[] { '_' })[1] == bigAreaID && ctr.Name.Split(new char[] { '_' })[2] == provinceID)
            {
                CheckBox check = (CheckBox)ctr;
                check.Checked = flag;
            }
        }

        /// <summary>
        /// 查找专营店
        /// </summary>
        private void btn_Search_Click(object sender, EventArgs e)
        {
            try
            {
                //非空验证
                if (this.txt_CodeOrName.Text.Trim().Length <= 0
                    || this.dtDlrList == null
                    || this.dtDlrList.Rows.Count <= 0)
                {
                    // Clearing the remembered text makes the next non-empty search start again at
                    // the first match.
                    this.findStr = "";
                    ResetFocus();
                    return;
                }

                // Single quotes are doubled so the text stays inside the quoted literal of the
                // DataTable filter.
                string searchText = this.txt_CodeOrName.Text.Trim().Replace("'", "''");
                // Brackets, * and % have special meaning in a LIKE pattern, so each is wrapped in
                // brackets to match literally. For example, A%1 becomes A[%]1 and is filtered as
                // LIKE '%A[%]1%'.
                string likeText = Regex.Replace(searchText, @"([\[\]\*%])", "[$1]");
                // Matches an exact dealer code or any short name that contains the text.
                DataRow[] dataRows = this.dtDlrList.Select("DLR_CODE='" + searchText + "' OR DLR_SHORT_NAME LIKE '%" + likeText + "%'");

                if (dataRows != null && dataRows.Length > 0)
                {
                    // Searching the same trimmed text again moves on to the next match; new text
                    // starts over at the first match.
                    if (!string.IsNullOrEmpty(this.findStr) && this.findStr == this.txt_CodeOrName.Text.Trim())
                    {
                        // Increments and wraps: with 3 matches, repeated searches visit 0, 1, 2,
                        // then 0 again.
                        this.findIndex = (this.findIndex += 1) >= dataRows.Length ? 0 : this.findIndex;
                    }
                    else
                    {
                        this.findStr = this.txt_CodeOrName.Text.Trim();
                        findIndex = 0;
                    }
                    // Restores a white background on the box highlighted by the previous search
                    // before another is highlighted.
                    if (!string.IsNullOrEmpty(this.control_ID))
                    {
                        Control[] oldCtrl = this.Controls.Find(this.control_ID, true);
                        if (oldCtrl != null && oldCtrl.Length > 0)
                        {
                            oldCtrl[0].Focus();
                            oldCtrl[0].BackColor = Color.White;
                        }
                    }
                    // Rebuilds the dealer box name from the matched row, using X as the first
                    // segment when areas are hidden, exactly as InitDlrList named it.
                    this.control_ID = (this.showZone ? dataRows[this.findIndex]["AREA_ID"].ToString() : "X") + "_" + dataRows[this.findIndex]["BIG_AREA_ID"].ToString() + "_" + dataRows[this.findIndex]["PROVINCE_ID"].ToString() + "_" + dataRows[this.findIndex]["DLR_ID"].ToString();
                    Control[] arrNewCtrl = this.Controls.Find(this.control_ID, true);
                    if (arrNewCtrl != null && arrNewCtrl.Length > 0)
                    {
                        arrNewCtrl[0].Focus();
                        arrNewCtrl[0].BackColor = Color.Yellow;
                    }
                }
                else
                {
                    // With no match, focus returns to the last group box; the remembered text is
                    // left unchanged.
                    ResetFocus();
                }
            }
            catch
            {

            }
        }
        /// <summary> 恢复默认
        /// <para>设置最后一个区域或大区全选框的焦点</para>
        /// </summary>
        private void ResetFocus()
        {
            // Does nothing when no group was built, because focusID then stays empty.
            if (!string.IsNullOrEmpty(this.focusID))
            {
                Control tmpCtrl = this.Panel_DlrChoose.Controls.Find(this.focusID, true)[0];
                tmpCtrl.Focus();
            }
        }

        /// <summary> 按回车键后触发查询方法
        /// </summary>
        private void CYVATRA_DealerQueryByProvince_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Enter arrives as a carriage return; the search handler uses neither its sender
                // nor its arguments, so nulls are passed.
                if (e.KeyChar.ToString() == "\r")
                {
                    btn_Search_Click(null, null);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
