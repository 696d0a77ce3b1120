/*
 * A dealer lookup dialog that lets the user filter by brand, big area, province, short name and
 * code, then pick one dealer, or several in mode "2". Load builds the grid columns, fills the
 * province list and brand combo, and binds big areas filtered by tree type and brand. The query
 * button turns the filters into a string dictionary for the resolved dealer service, binds the
 * returned DataTable and keeps a copy in dtDealerInfo. Confirm or double-click writes resTxt,
 * resValue and resCode as comma-joined short names, IDs and codes, filters dtDealerInfo into
 * resTable, and closes with DialogResult.OK. Callers set public fields such as UserCarBrandCode,
 * notIncludeDlrID, parentDlrID and excludeChild before showing the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Common;
using EVRILIO.Tools;
using EVRILIO.Interface.Common;
using UIHelper = EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common
{
    public partial class CYVATRA_DealerQuery : CYVATRA_BaseForm
    {
        /// <summary>
        /// 返回值txt
        /// </summary>
        public string resTxt = string.Empty;
        /// <summary>
        /// 返回值value
        /// </summary>
        public string resValue = string.Empty;
        /// <summary>
        /// 返回值Code
        /// </summary>
        public string resCode = string.Empty;

        /// <summary>
        /// mode ==1 单选模式  mode ==2 多选模式
        /// </summary>
        public string mode = "1";

        /// <summary>
        /// 用户登录品牌
        /// </summary>
        public string UserCarBrandCode = string.Empty;

        /// <summary>
        /// 不包含专营店
        /// </summary>
        public string notIncludeDlrID = string.Empty;

        /// <summary>
        /// 父级专营店
        /// </summary>
        public string parentDlrID = string.Empty;

        /// <summary>
        /// 专营店基本信息
        /// </summary>
        public DataTable resTable = null;

        /// <summary>
        /// 专营店基本信息
        /// </summary>
        DataTable dtDealerInfo = null;

        /// <summary>
        /// 默认品牌
        /// </summary>
        public string StrCarBrandCode = string.Empty;

        /// <summary>
        /// 排除子节点
        /// </summary>
        public bool excludeChild = false;

        /// <summary>
        /// VS树类型 
        ///   人员组织树 = '0'
        ///	  大客户组织树 = '1'
        ///	  财务组织树 = '2'
        ///	  整车物流组织树 = '3'
        ///	  备件物流组织树 = '4'
        ///	  售后服务组织树 = '5'	
        /// </summary>
        public string treeType = string.Empty;

        /// <summary>
        /// 经销商是否有效
        /// </summary>
        private string validateFlag = string.Empty;

        /// <summary>
        /// Leaves mode at "1" (single select) and treeType empty, which Load replaces with "0".
        /// </summary>
        public CYVATRA_DealerQuery()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load adds the checkbox column only for "2"; the query adds a SELECT data column for any
        /// value other than "1".
        /// </summary>
        public CYVATRA_DealerQuery(string modeType)
        {
            InitializeComponent();
            this.mode = modeType;
        }

        /// <summary>
        /// 构造函数，modeType区分单选还是多选模式 carBrandCode默认品牌
        /// </summary>
        /// <param name="modeType"></param>
        /// <param name="carBrandCode"></param>
        /// <param name="treeType"></param>
        /// <param name="enabled"></param>
        public CYVATRA_DealerQuery(string modeType, string carBrandCode,string treeType,bool enabled = false)
        {
            // Same setup as the other constructors, plus the default brand and tree type.
            InitializeComponent();
            this.mode = modeType;
            this.StrCarBrandCode = carBrandCode;
            this.treeType = treeType;
            // A preset brand locks the combo, so the brand Load selects cannot be changed by the
            // user.
            if (!string.IsNullOrEmpty(this.StrCarBrandCode))
            {
                lyCombox22.Enabled = false;
            }
            // With enabled true, validateFlag becomes "1" and the query sends it as IS_ENABLE;
            // otherwise the key is left out.
            if(enabled)
                this.validateFlag = "1";
        }

        private void CYVATRA_DealerQuery_Load(object sender, EventArgs e)
        {
            // A null or blank tree type falls back to "0" before big-area filtering or the query
            // reads it.
            if (this.treeType == null || this.treeType.Trim() == "")
            {
                this.treeType = "0";
            }
            if (this.mode == "2")
            {
                // The field names here must match the columns of the dealer service's table and
                // the names read back in the confirm and double-click handlers.
                lyFlexGrid1.NewColumnDefinition()
                    .AddColumn("请选择", "SELECT",FlexGridTextAlignment.Center, 60, true)
                    .AddColumn("专营店ID", "DLR_ID", FlexGridTextAlignment.Center, 100, false, false)
                    .AddColumn("专营店简称", "DLR_SHORT_NAME", FlexGridTextAlignment.Center, 100, false)
                    .AddColumn("专营店全称", "DLR_FULL_NAME", FlexGridTextAlignment.Center, 200, false)
                    .AddColumn("专营店编码", "DLR_CODE", FlexGridTextAlignment.Center, 100, false)
                    .AddColumn("专营店地址", "LINK_ADDR", FlexGridTextAlignment.Center, 300, false)
                    .AddColumn("负责人", "MANAGER_NAME", FlexGridTextAlignment.Center, 100, false)
                    .AddColumn("负责人联系方式", "MANAGER_TEL", FlexGridTextAlignment.Center, 100, false);
                // Shows SELECT as a checkbox; the query supplies a matching SELECT data column
                // whose default is 0, so each row starts unchecked.
                lyFlexGrid1.AddCheckBoxCol("SELECT", true);
            }
            else
            {
                lyFlexGrid1.NewColumnDefinition()
                    .AddColumn("专营店ID", "DLR_ID", FlexGridTextAlignment.Center, 100, false, false)
                    .AddColumn("专营店简称", "DLR_SHORT_NAME", FlexGridTextAlignment.Center, 100, false)
                    .AddColumn("专营店全称", "DLR_FULL_NAME", FlexGridTextAlignment.Center, 200, false)
                    .AddColumn("专营店编码", "DLR_CODE", FlexGridTextAlignment.Center, 100, false)
                    .AddColumn("专营店地址", "LINK_ADDR", FlexGridTextAlignment.Center, 300, false)
                    .AddColumn("负责人", "MANAGER_NAME", FlexGridTextAlignment.Center, 100, false)
                    .AddColumn("负责人联系方式", "MANAGER_TEL", FlexGridTextAlignment.Center, 100, false);
            }
            // Binding null shows the empty column layout until the first query.
            lyFlexGrid1.Bind(null);

            // Area info is fetched here for provinces and again inside BindAreaInfo for big areas.
            var hInfo = LoadAreaInfo();
            lyDropDownList22.DisplayMember = "PROVINCE_NAME";
            lyDropDownList22.ValueMember = "PROVINCE_CODE";
            lyDropDownList22.DataSource = (DataTable)hInfo["Province"];


            // UserCarBrandCode may hold several codes joined by commas. For example, "A,B" becomes
            // "'A','B'", giving the filter CAR_BRAND_CODE IN ('A','B'). At least one brand row
            // must match, because CopyToDataTable throws on an empty array.
            if (UserCarBrandCode != "")
            {
                DataTable dtBrand = LoadBrandInfo();
                string brandCodeStr = "'" + UserCarBrandCode + "'";
                brandCodeStr = brandCodeStr.Replace(",", "','");
                string Expression = " CAR_BRAND_CODE IN (" + brandCodeStr + ")";
                DataRow[] rows = dtBrand.Select(Expression);

                DataTable dt = rows.CopyToDataTable();
                BindCombox(lyCombox22, dt, false, "全部");
            }
            else
            {
                BindCombox(lyCombox22, LoadBrandInfo(), true, "全部");
            }
            // With a preset brand, the big areas are left to the combo's SelectedValueChanged
            // handler. Otherwise they are bound here, filtered only by tree type.
            if (!string.IsNullOrEmpty(StrCarBrandCode))
            {
                lyCombox22.SelectedValue = this.StrCarBrandCode;
            }
            else
            {
                BindAreaInfo("");
            }

        }

        /// <summary>
        /// Setting both flags to "1" requests both tables; callers read the result by the keys
        /// "Province" and "BigArea" and cast each value to DataTable.
        /// </summary>
        private IDictionary<string, object> LoadAreaInfo()
        {
            IDictionary<string, string> reqParameters = UIHelper.DictionaryNew.CreateStringDictionary(false);
            reqParameters["Province"] = "1";
            reqParameters["BigArea"] = "1";
            IAreaInfo msgService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IAreaInfo>();
            IDictionary<string, object> areaInfo = msgService.GetAreaInfo(reqParameters);
            return areaInfo;
        }

        /// <summary>
        /// An empty carBrandCode skips the brand condition, so only the tree type filters the big
        /// areas.
        /// </summary>
        private void BindAreaInfo(string carBrandCode)
        {
            IDictionary<string, object> hInfo = LoadAreaInfo();
            lyDropDownList21.DisplayMember = "BIG_AREA_NAME";
            lyDropDownList21.ValueMember = "BIG_AREA_ID";
            DataTable dt = (DataTable)hInfo["BigArea"];

            // " 1=1 " lets each optional condition be appended with "and". For example, tree type
            // "0" and brand "X" give " 1=1  and tree_type='0'  and car_brand_code='X' ".
            string strW = " 1=1 ";
            if (treeType != "")
            {
                strW = strW + " and tree_type='" + treeType + "' ";
            }
            if (carBrandCode != "")
            {
                strW = strW + " and car_brand_code='" + carBrandCode + "' ";
                // Also records the brand in StrCarBrandCode as a side effect.
                StrCarBrandCode = carBrandCode;
            }
            DataRow[] dr = dt.Select(strW);
            // With no matching rows, Clone keeps the schema but no rows. This avoids
            // CopyToDataTable throwing on an empty array, so the list still binds with
            // BIG_AREA_NAME and BIG_AREA_ID.
            if (dr.Length > 0)
                dt = dr.CopyToDataTable<DataRow>();
            else
                dt = dt.Clone();
            lyDropDownList21.DataSource = dt;

        }

        private DataTable LoadBrandInfo()
        {
            // This empty dictionary is replaced by the service result, whose brand table sits
            // under the key "dt".
            IDictionary<string, object> reqParameters = new Dictionary<string, object>();
            IBrandInfo msgService = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IBrandInfo>();
            reqParameters = msgService.GetBrandInfo();
            DataTable dtResWholesaleInfo = (DataTable)reqParameters["dt"];
            // Columns.Remove throws if the service table has no car_brand_en column.
            dtResWholesaleInfo.Columns.Remove("car_brand_en");//删除无用的品牌英文列
            return dtResWholesaleInfo;
        }


        /// <summary>
        /// Builds the service parameters from every filter; only BrandCode and TREE_TYPE are always
        /// present.
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            try {
                Dictionary<string, string> parmas = new Dictionary<string, string>();
                // With no selected brand, BrandCode is still sent, as an empty string.
                if (lyCombox22.SelectedValue != null && lyCombox22.SelectedValue.ToString() != "")
                {
                    parmas["BrandCode"] = lyCombox22.SelectedValue.ToString();
                }
                else
                {
                    parmas["BrandCode"] = "";
                }
                if (this.validateFlag != string.Empty)
                    parmas["IS_ENABLE"] = this.validateFlag;

                StringBuilder sbProvinceId = new StringBuilder();
                if (lyDropDownList22.CheckedItems != null)
                {
                    // Each checked province value is quoted and followed by a comma. For example,
                    // 11 and 12 give "'11','12',". The trailing comma is then cut, so ProvinceID
                    // becomes "'11','12'". With nothing checked, the key is omitted.
                    for (int i = 0; i < lyDropDownList22.CheckedValues.Count; i++)
                    {
                        sbProvinceId.Append("'" + lyDropDownList22.CheckedValues[i].ToString() + "',");
                    }
                }
                if (sbProvinceId.ToString().Length > 0)
                    parmas["ProvinceID"] = sbProvinceId.ToString().Substring(0, sbProvinceId.ToString().Length - 1);

                // Same quoting and trimming as for provinces, producing BigAreaID.
                StringBuilder sbBigAreaId = new StringBuilder();
                if (lyDropDownList21.CheckedItems != null)
                {
                    for (int i = 0; i < lyDropDownList21.CheckedValues.Count; i++)
                    {
                        sbBigAreaId.Append("'" + lyDropDownList21.CheckedValues[i].ToString() + "',");
                    }
                }
                if (sbBigAreaId.ToString().Length > 0)
                    parmas["BigAreaID"] = sbBigAreaId.ToString().Substring(0, sbBigAreaId.ToString().Length - 1);
                if (lyTextBox21.Text != "")
                {
                    parmas["DLRName"] = lyTextBox21.Text;
                }
                if (lyTextBox22.Text != "")
                {
                    parmas["DLRCODE"] = lyTextBox22.Text;
                }

                //实体带不过去，所以用string过去，
                //实体带的两个boolean，默认为False，会造成修改未更新下面的代码执行
                if (!string.IsNullOrEmpty(notIncludeDlrID))
                {
                    parmas["NOT_INCLUDE_DLR_ID"] = notIncludeDlrID;
                }

                if (!string.IsNullOrEmpty(parentDlrID))
                {
                    parmas["PARENT_DLR_ID"] = parentDlrID;
                }

                // The key is sent only when excludeChild is true; false leaves EXCLUDE_CHILD out.
                if (excludeChild)
                {
                    parmas["EXCLUDE_CHILD"] = "1";
                }

                // Always sent; Load has already replaced an empty value with "0".
                parmas["TREE_TYPE"] = treeType;

                IDealerInfo ser = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IDealerInfo>();
                DataTable dt = ser.GetDealerInfo(parmas);
                // A null result clears the grid and leaves dtDealerInfo as it was after the
                // previous query.
                if (dt == null)
                {
                    lyFlexGrid1.Bind(dt);
                    return;
                }
                // Adds the column the checkbox binds to; its default of 0 leaves each row
                // unchecked.
                if (this.mode != "1")
                {
                    DataColumn dm = new DataColumn();
                    dm.ColumnName = "SELECT";
                    dm.DefaultValue = 0;
                    dt.Columns.Add(dm);
                }
                lyFlexGrid1.Bind(dt);
                // dtDealerInfo is a separate copy, which the confirm and double-click handlers
                // filter to build resTable.
                this.dtDealerInfo = dt.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            try
            {

                // In mode "2", the checked state is read from the select column of the table
                // FetchData returns.
                DataTable dtReturn = this.lyFlexGrid1.FetchData();
                //获取选择的值集合
                StringBuilder sbWHTxt = new StringBuilder();
                StringBuilder sbWHValue = new StringBuilder();
                StringBuilder sbWHCode = new StringBuilder();
                // When RowSel is not above 0, the result fields stay as they were, DialogResult is
                // not set to OK and the dialog just closes. In mode "2", a row must be selected as
                // well as checked.
                int rowSelect = this.lyFlexGrid1.RowSel;
                if (rowSelect > 0)
                {
                    if (dtReturn.Columns.Contains("select") && this.mode == "2")
                    {
                        for (int i = 0; i < dtReturn.Rows.Count; i++)
                        {
                            // A checked cell may read as "True" or "1".
                            if (dtReturn.Rows[i]["select"].ToString() == "True" || dtReturn.Rows[i]["select"].ToString() == "1")
                            {
                                sbWHTxt.Append(dtReturn.Rows[i]["DLR_SHORT_NAME"].ToString() + ",");
                                sbWHValue.Append(dtReturn.Rows[i]["DLR_ID"].ToString() + ",");
                                sbWHCode.Append(dtReturn.Rows[i]["DLR_CODE"].ToString() + ",");
                            }
                        }
                    }
                    else
                    {
                        // Single select takes the three values from the highlighted grid row only.
                        sbWHTxt.Append(this.lyFlexGrid1.Rows[this.lyFlexGrid1.RowSel]["DLR_SHORT_NAME"].ToString());
                        sbWHValue.Append(this.lyFlexGrid1.Rows[this.lyFlexGrid1.RowSel]["DLR_ID"].ToString());//值
                        sbWHCode.Append(this.lyFlexGrid1.Rows[this.lyFlexGrid1.RowSel]["DLR_CODE"].ToString());//编码
                    }
                    // Removes the trailing comma left by the multi-select loop, so "A,B," becomes
                    // "A,B"; single-select text has none.
                    if (sbWHTxt.Length > 0 && sbWHTxt.ToString().EndsWith(","))
                        this.resTxt = sbWHTxt.ToString().Substring(0, sbWHTxt.ToString().Length - 1);
                    else
                        this.resTxt = sbWHTxt.ToString();

                    if (sbWHValue.Length > 0 && sbWHTxt.ToString().EndsWith(","))
                        this.resValue = sbWHValue.ToString().Substring(0, sbWHValue.ToString().Length - 1);
                    else
                        this.resValue = sbWHValue.ToString();

                    if (sbWHCode.Length > 0 && sbWHTxt.ToString().EndsWith(","))
                        this.resCode = sbWHCode.ToString().Substring(0, sbWHCode.ToString().Length - 1);
                    else
                        this.resCode = sbWHCode.ToString();

                    if (this.resValue.Length > 0)
                    {
                        // For example, resValue "7,9" becomes DLR_ID IN ('7','9'), picking the
                        // full rows for the chosen dealers from the last query's snapshot.
                        DataRow[] dr = dtDealerInfo.Select("DLR_ID IN ('" + this.resValue.Replace(",", "','") + "')");
                        this.resTable = dr.CopyToDataTable<DataRow>();
                    }
                    // Set only after a row was selected, so callers can test for OK before reading
                    // the result fields.
                    this.DialogResult = DialogResult.OK;
                }
                this.Close();
            }
            catch (Exception ex) 
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }

        private void lyButton4_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {

            // Double-click returns just the clicked row, even in mode "2", and ignores any
            // checkboxes.
            int rowSelect = this.lyFlexGrid1.RowSel;
            if (rowSelect > 0)
            {
                this.resTxt = this.lyFlexGrid1[rowSelect, "DLR_SHORT_NAME"].ToString();
                this.resValue = this.lyFlexGrid1[rowSelect, "DLR_ID"].ToString();//值
                this.resCode = this.lyFlexGrid1[rowSelect, "DLR_CODE"].ToString();//编码
                if (this.resValue.Length > 0)
                {
                    // Exact match on one ID. resTable holds every snapshot row with that DLR_ID.
                    DataRow[] dr = dtDealerInfo.Select("DLR_ID ='" + this.resValue + "'");
                    this.resTable = dr.CopyToDataTable<DataRow>();
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Clears all filters; the big-area and province lists show their default prompt text
        /// again.
        /// </summary>
        private void lyButton3_Click(object sender, EventArgs e)
        {
            lyDropDownList21.UnCheckAll();
            lyDropDownList22.UnCheckAll();
            lyDropDownList22.Text = "--请选择--";
            lyDropDownList21.Text = "--请选择--";
            lyTextBox21.Text = string.Empty;
            lyTextBox22.Text = string.Empty;
            lyCombox22.Reset();
        }

        private void lyCombox22_SelectedValueChanged(object sender, EventArgs e)
        {
            string brandCode = string.Empty;
            // With no selection, the empty brand leaves the big areas filtered only by tree type.
            if (lyCombox22.SelectedIndex >= 0)
            {
                brandCode = lyCombox22.SelectedValue.ToString();
            }
            BindAreaInfo(brandCode);
            // The big-area list was just rebound for the new brand, so earlier checks are cleared
            // and the prompt text is restored.
            lyDropDownList21.UnCheckAll();
            lyDropDownList21.Text = "--请选择--";
        }
    }
}
