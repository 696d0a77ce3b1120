/*
 * Queries and maintains per-dealer account settings (public account, pay account, enable state) in
 * a paged grid. On load it fills the enable-state combo, defaults the creation-date range to the
 * last month, sets the grid's column spec, and sets button access and the dealer filter from
 * UserBusiInfo.ORG_TYPE. Query hands PageDataQuery to the pager, which builds a filter dictionary
 * from the inputs and calls the ITinyMsgBaseUserSet service. Add and modify open
 * FrmSetAccountDetail modally and re-query on OK; delete sends a soft-delete request to the same
 * service, then re-queries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1List;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.TinyMsg;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Tools;
using EVRILIO.UI.Common.Dialog;
using System.Data;

namespace EVRILIO.UI.Common.TinyMsg
{
    public partial class FrmTinyMsgBaseUserSet : CYVATRA_BaseForm
    {
        /// <summary>
        /// Cache for the service; stays null until ImsgBaseUserSet is first read.
        /// </summary>
        ITinyMsgBaseUserSet _msgBaseUserSet = null;
        private ITinyMsgBaseUserSet ImsgBaseUserSet
        {
            get
            {
                // Resolves from the container by the name "ITinyMsgBaseUserSet" on first use;
                // later reads reuse the cached instance.
                if (_msgBaseUserSet == null)
                   _msgBaseUserSet = ContainerContext.Container.Resolve<ITinyMsgBaseUserSet>("ITinyMsgBaseUserSet");
                return _msgBaseUserSet;
            }
        }

        public FrmTinyMsgBaseUserSet()
        {
            InitializeComponent();
        }
        private void FrmTinyMsgBaseUserSet_Load(object sender, EventArgs e)
        {
            DataTable dt = CreateComBoxDataSource();
            // Binds CODE as value and NAME as text, with an "All" item first, so no enable-state
            // filter is chosen by default.
            BindCombox(com_Is_Enable, dt, "CODE", "NAME", true, DDL_First_Item_Type.All, ComboStyleEnum.DropdownList);
            CreateDateBegin.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            CreateDateEnd.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
            // Sets the grid's column spec before any query, so paged results map onto the named
            // columns.
            SetGridTag();

            // ORG_TYPE "2" users can add, edit and delete, and the dealer filter is locked to
            // their own dealer.
            if (UserBusiInfo.ORG_TYPE == "2")//专营店
            {
                AddBtn.Enabled = true;
                ModifiBtn.Text = "修改(&E)";
                DeleteBtn.Enabled = true;
                qryDlr_Id.ReadOnly = true;
                qryDlr_Id.Value = UserBusiInfo.DLR_ID;
                qryDlr_Id.Text = UserBusiInfo.DLR_NAME;

            }
            else if (UserBusiInfo.ORG_TYPE == "1")
            {
                AddBtn.Enabled = false;
                DeleteBtn.Enabled = false;
                ModifiBtn.Text = "查看(&S)";
                qryDlr_Id.ReadOnly = false;
            }
            else
            {
                AddBtn.Enabled = false;
                DeleteBtn.Enabled = false;
                ModifiBtn.Text = "查看(&S)";
                qryDlr_Id.ReadOnly = false;
                qryDlr_Id.Value = UserBusiInfo.DLR_ID;
                qryDlr_Id.Text = UserBusiInfo.DLR_NAME;
            }
        }
      

        private void QueryBtn_Click(object sender, EventArgs e)
        {
            // Resets to page 1 so a new filter never opens on a page left over from an earlier
            // result.
            lyGridPager1.CurrentPageNumer = 1;
            lyGridPager1.PageDataQuery = new PageDataQueryHandler(PageDataQuery);
            lyGridPager1.BindGrid();
            // Sorting is turned off after each bind.
            lyFlexGrid_TinyMsgList.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
        }

        private void ResetBtn_Click(object sender, EventArgs e)
        {
            // Type "1" users get an empty dealer filter; everyone else gets their own dealer back,
            // matching the defaults set on load.
            if (UserBusiInfo.ORG_TYPE == "1")
            {
                qryDlr_Id.Value = string.Empty;
                qryDlr_Id.Text = string.Empty;
            }
            else //如果是专营店人员
            {
                qryDlr_Id.Value = UserBusiInfo.DLR_ID;
                qryDlr_Id.Text = UserBusiInfo.DLR_NAME;
            }
            txtPublicAccount.Text = string.Empty;
            com_Is_Enable.SelectedValue = string.Empty;
            txtPayAccount.Text = string.Empty;
            // Restores the same one-month default range as on load.
            CreateDateBegin.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            CreateDateEnd.Text = System.DateTime.Now.ToString("yyyy-MM-dd");           
            txtCREATOR.Text = string.Empty;
        }

        private void AddBtn_Click(object sender, EventArgs e)
        {
            FrmSetAccountDetail popForm = new FrmSetAccountDetail();
            popForm.IsAdd = true;
            // Re-queries only when the detail form returns OK, so a cancelled add leaves the grid
            // unchanged.
            if(popForm.ShowDialog() == DialogResult.OK)
            {
                QueryBtn_Click(null, null);
            }
            
        }

        private void ModifiBtn_Click(object sender, EventArgs e)
        {
            //修改
            if (lyFlexGrid_TinyMsgList.RowSel < 0) return;
            // A null or empty table means nothing was queried yet, so the user is asked to pick a
            // row.
            DataTable dest = lyFlexGrid_TinyMsgList.FetchData();
            if (dest == null || dest.Rows.Count == 0)
            {
                CYVATRA_FrmMsgBox.Show("请选择一行数据！", "信息提示", string.Empty);
                return;
            }
            // Finds the selected grid row in the fetched data by matching its ROWNUM as a string
            // filter; this needs the ROWNUM column that SetGridTag declares.
            DataRow[] dataRow = dest.Select(string.Format(" ROWNUM ='{0}'", lyFlexGrid_TinyMsgList.Rows[lyFlexGrid_TinyMsgList.RowSel]["ROWNUM"].ToString()));
            FrmSetAccountDetail popForm = new FrmSetAccountDetail();
            // The first match is handed to the detail form for editing.
            popForm.reDr = dataRow[0];
            popForm.IsAdd = false;
            if (popForm.ShowDialog() == DialogResult.OK)
            {
                QueryBtn_Click(null, null);
            }

        }

        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            if (lyFlexGrid_TinyMsgList.RowSel < 0) return;
            DataTable dest = lyFlexGrid_TinyMsgList.FetchData();
            if (dest == null || dest.Rows.Count == 0)
            {
                CYVATRA_FrmMsgBox.Show("请选择一行数据！", "信息提示", string.Empty);
                return;
            }

            // Same ROWNUM lookup as ModifiBtn_Click; nothing happens when no row matches.
            DataRow[] dataRow = dest.Select(string.Format(" ROWNUM ='{0}'", lyFlexGrid_TinyMsgList.Rows[lyFlexGrid_TinyMsgList.RowSel]["ROWNUM"].ToString()));
            if (dataRow.Length > 0)
            {
                DialogResult result = CYVATRA_FrmMsgBox.Show("是否确认删除？", "温馨提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, string.Empty);
                // Either OK or Yes counts as confirmation.
                if (result != DialogResult.OK && result != DialogResult.Yes)
                { return; }
                // A soft delete: the request sets IS_DELETE to "1" and sends back the row's
                // WEIXIN_SET_ID, UPDATE_CONTROL_ID and MODIFIER as read from the grid.
                IDictionary<string, string> reSetInfo = new Dictionary<string, string>();
                reSetInfo["WEIXIN_SET_ID"] = dataRow[0]["WEIXIN_SET_ID"].ToString();
                reSetInfo["UPDATE_CONTROL_ID"] = dataRow[0]["UPDATE_CONTROL_ID"].ToString();
                reSetInfo["IS_DELETE"] = "1";
                reSetInfo["MODIFIER"] = dataRow[0]["MODIFIER"].ToString(); //修改人
                IDictionary<string, object> BackDic = ImsgBaseUserSet.DeteleTinyMsgBaseUserSetInfo(reSetInfo);
                // RES_TYPE "0" means success; for any other value the service's MSG text is shown.
                if (BackDic["RES_TYPE"].ToString() == "0")
                {
                    CYVATRA_FrmMsgBox.Show("删除成功！", "信息提示", string.Empty);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(BackDic["MSG"].ToString(), "信息提示", string.Empty);
                }
                // Re-queries whether the delete succeeded or not.
                QueryBtn_Click(null, null); //执行查询
            }
        }
        private void qryDlr_Id_Click(object sender, EventArgs e)
        {
            // Only ORG_TYPE "1" users get the dealer dialog; for all other types a click does
            // nothing.
            if (UserBusiInfo.ORG_TYPE == "1")
            {
                //用户对应的DpCode
                List<string> list = UserBusiInfo.IUserBrand as List<string>;
                string DpCide = string.Empty;
                if (list != null)
                {
                    foreach (string item in list)
                    {
                        DpCide = DpCide + item + ",";
                    }
                }
                if (DpCide.Length > 0)
                {
                    // Drops the trailing comma, e.g. items "A" and "B" build "A,B," and become
                    // "A,B".
                    DpCide = DpCide.Substring(0, DpCide.Length - 1);
                }
                string DealerId = string.Empty;
                // The current dealer id is passed only when the picker shows text.
                if (qryDlr_Id.Text.ToString().Trim().Length > 0)
                {
                    DealerId = qryDlr_Id.Value.ToString();
                }
                CYVATRA_DealerQueryByArea qryDlr = new CYVATRA_DealerQueryByArea(DpCide, DealerId);
                qryDlr.ShowDialog();
                // The dialog's result overwrites the filter after it closes, however it was
                // closed.
                qryDlr_Id.Value = qryDlr.resValue;
                qryDlr_Id.Text = qryDlr.resText;
            }

        }

        /// <summary>
        /// Builds the enable-state options: CODE "1" and "0" go to the query as IS_ENABLE, and NAME
        /// is the displayed text.
        /// </summary>
        private DataTable CreateComBoxDataSource()
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("CODE");
            dt.Columns.Add("NAME");

            DataRow dr = dt.NewRow();
            dr["CODE"] = "1";
            dr["NAME"] = "启用";

            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CODE"] = "0";
            dr["NAME"] = "停用";

            dt.Rows.Add(dr);

            return dt;

        }

        /// <summary>
        /// Builds the grid's column spec as comma-terminated entries of caption and field name
        /// followed by colon-separated settings, then binds with no data to show the empty columns.
        /// </summary>
        private void SetGridTag()
        {
            StringBuilder assetInfoListSb = new StringBuilder();
            // ROWNUM must stay in this spec: modify and delete use it to find the selected record.
            assetInfoListSb.Append("序号:ROWNUM         :false:left:80:true,");
            assetInfoListSb.Append("专营店编码:DLR_CODE  :false:center:100:true,");
            assetInfoListSb.Append("专营店名称:DLR_SHORT_NAME   :false:center:100:true,");
            assetInfoListSb.Append("专营店电话:DLR_PHONE   :false:center:100:true,");
            assetInfoListSb.Append("专营店地址:DLR_ADDRESS   :false:center:100:true,");
            assetInfoListSb.Append("公众号:WECHATNAME            :false:left:100:true,");
            assetInfoListSb.Append("支付账户:PAY_ACCOUNT                       :false:center:100:true,");
            assetInfoListSb.Append("启用状态:ENABLE_STATE          :false:center:80:true,");
            assetInfoListSb.Append("备注:REMARK          :false:center:80:true,");
            assetInfoListSb.Append("创建时间:CREATED_DATE         :false:center:120:true,");
            assetInfoListSb.Append("创建人:CREATOR      :false:center:100:true,");
            assetInfoListSb.Append("最后更新时间:LAST_UPDATED_DATE      :false:center:120:true,");
            assetInfoListSb.Append("修改人:MODIFIER      :false:center:100:true,");
            lyFlexGrid_TinyMsgList.Tag = assetInfoListSb.ToString();
            lyFlexGrid_TinyMsgList.Bind(null);
        }

        /// <summary>
        /// Called by the pager for each page it loads; a filter is added only when its input is
        /// non-empty, so blank inputs do not narrow the query.
        /// </summary>
        private IDictionary<string, object> PageDataQuery()
        {
            IDictionary<string, string> dic = new Dictionary<string,string>();

            if (qryDlr_Id.Value != null && !string.IsNullOrEmpty(qryDlr_Id.Value.ToString()))
            {
                dic["DLR_ID"] = qryDlr_Id.Value.ToString();
            }
            if (!string.IsNullOrEmpty(txtPublicAccount.Text.Trim()))
            {
                dic["WECHATNAME"] = txtPublicAccount.Text.Trim();
            }
            if (!string.IsNullOrEmpty(com_Is_Enable.SelectedValue.ToString()))
            {
                dic["IS_ENABLE"] = com_Is_Enable.SelectedValue.ToString();
            }
            if (!string.IsNullOrEmpty(txtPayAccount.Text))
            {
                dic["PAY_ACCOUNT"] = txtPayAccount.Text.Trim();
            }
            if (!string.IsNullOrEmpty(CreateDateBegin.Text))
            {
                // Parses and reformats to yyyy-MM-dd; text that DateTime.Parse cannot read throws
                // here.
                dic["CREATED_DATE_BEGIN"] = System.DateTime.Parse(CreateDateBegin.Text.Trim()).ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrEmpty(CreateDateEnd.Text))
            {
                dic["CREATED_DATE_END"] = System.DateTime.Parse(CreateDateEnd.Text.Trim()).ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrEmpty(txtCREATOR.Text))
            {
                dic["CREATOR"] = txtCREATOR.Text.Trim();
            }
            // PAGE_NUM gets the pager's page size and PAGE_NO the current page number.
            dic[StaticConstant.PAGE_NUM] = lyGridPager1.PageSize.ToString();
            dic[StaticConstant.PAGE_NO] = lyGridPager1.CurrentPageNumer.ToString();
            // The service's result dictionary is passed to the pager unchanged.
            IDictionary<string, object> qryResultDic = ImsgBaseUserSet.QueryTinyMsgBaseUserSetInfo(dic);
            return qryResultDic;
        }

    }
}
