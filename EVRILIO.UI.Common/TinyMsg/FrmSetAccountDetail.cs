/*
 * Backs a dialog for adding or editing one account settings record (official-account name, code,
 * token, app id and secret, pay account and key, remark, enable flag) for a dealer. The caller
 * sets reDr and IsAdd before showing the form; Load reads them to choose between filling the
 * fields from the row (edit) or from the logged-in user's dealer (add). On save, the input is
 * validated in order, then an enable check may ask the user whether the dealer's other enabled
 * records should be switched off, recording the answer in IsBackAll. Finally a dictionary of field
 * values goes to the ITinyMsgBaseUserSet service's update or add call, and the form closes with
 * DialogResult.OK only when RES_TYPE comes back "0".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using EVRILIO.UI.Common;
using VELTALIX.Framework.Controls;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using EVRILIO.Interface.Common.TinyMsg;
using EVRILIO.Tools;

namespace EVRILIO.UI.Common.TinyMsg
{
    public partial class FrmSetAccountDetail : CYVATRA_BaseForm
    {
        #region 构造
        /// <summary>
        /// Row of the record being edited; it must carry every column read in Load and
        /// SaveBtn_Click. Edit mode needs both this row and IsAdd set to false; if either is
        /// missing, the form takes the add path.
        /// </summary>
        public System.Data.DataRow reDr = null;     // 选中集合
        public bool IsAdd = true;                   // 设置页：true 新增   false修改功能

        /// <summary>
        /// Holds "1" or "0" and is sent to the service as ISBACKALL. Every path in SaveBtn_Click
        /// that reaches the save call assigns it first, so no value carries over from an earlier
        /// click.
        /// </summary>
        private string IsBackAll;

        private ITinyMsgBaseUserSet _msgBaseUserSet = null;
        /// <summary>
        /// Resolved on first use from the component container under the name "ITinyMsgBaseUserSet",
        /// then cached for the form's lifetime, so the form builds the service only when a save
        /// needs it.
        /// </summary>
        private ITinyMsgBaseUserSet ImsgBaseUserSet
        {
            get
            {
                if (_msgBaseUserSet == null)
                    _msgBaseUserSet = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<ITinyMsgBaseUserSet>("ITinyMsgBaseUserSet");

                return _msgBaseUserSet;
            }
        }
        public FrmSetAccountDetail()
        {
            InitializeComponent();
        }

        #endregion

        #region 窗体加载事件Load

        private void FrmSetAccountDetail_Load(object sender, EventArgs e)
        {
            // The combo shows NAME and stores CODE, so SelectedValue is "1" or "0", the strings
            // that SaveBtn_Click compares against and sends as IS_ENABLE.
            DataTable DT_Comb = CreateComBoxDataSource();

            BindCombox(com_Is_Enable, DT_Comb, "CODE", "NAME", false,
                DDL_First_Item_Type.All, ComboStyleEnum.DropdownList);


            if (reDr != null && !IsAdd) //新增时没有reDr值，避免报错
            {
                this.TXTDLR_NAME.Text = reDr["DLR_SHORT_NAME"].ToString();
                this.TXTDLR_PHONE.Text = reDr["DLR_PHONE"].ToString();
                this.TXTWECHATNAME.Text = reDr["WECHATNAME"].ToString();
                this.TXTDLR_ADDRESS.Text = reDr["DLR_ADDRESS"].ToString();
                this.TXTWECHATCODE.Text = reDr["WECHATCODE"].ToString();
                this.TXTAPPID.Text = reDr["APPID"].ToString();
                this.TXTAPPSECRET_KEY.Text = reDr["APPSECRET"].ToString();
                this.TXTWECHATTOKEN.Text = reDr["WECHATTOKEN"].ToString();
                this.TEXTPAY_ACCOUNT.Text = reDr["PAY_ACCOUNT"].ToString();
                this.TEXTPAY_KEY.Text = reDr["PAY_SAFETY_KEY"].ToString();
                this.TXTREMARK.Text = reDr["REMARK"].ToString();
                // Both confirmation boxes are filled from the same columns as their key boxes, so
                // an unchanged edit passes the mismatch checks in SaveBtn_Click.
                this.TEXTPAY_KEY_S.Text = reDr["PAY_SAFETY_KEY"].ToString();
                this.TXTAPPSECRET_KEY_S.Text = reDr["APPSECRET"].ToString();
                com_Is_Enable.SelectedValue = reDr["IS_ENABLE"].ToString();

                // An ORG_TYPE of "2" unlocks editing. Any other value leaves the loaded data
                // read-only and disables SaveBtn, so that user cannot save the record.
                if (UserBusiInfo.ORG_TYPE == "2")
                {
                    //总部
                    TXTDLR_NAME.Enabled = true;
                    TXTDLR_PHONE.Enabled = true;
                    TXTDLR_ADDRESS.Enabled = true;
                    TXTWECHATCODE.Enabled = true;
                    TXTAPPID.Enabled = true;
                    TXTWECHATTOKEN.Enabled = true;
                    TXTWECHATNAME.Enabled = true;
                    TXTAPPSECRET_KEY.Enabled = true;
                    TEXTPAY_ACCOUNT.Enabled = true;
                    TEXTPAY_KEY.Enabled = true;
                    TXTREMARK.Enabled = true;
                    com_Is_Enable.Enabled = true;
                    SaveBtn.Enabled = true;
                }
                else
                {
                    TXTDLR_NAME.Enabled = false;
                    TXTDLR_PHONE.Enabled = false;
                    TXTDLR_ADDRESS.Enabled = false;
                    TXTWECHATCODE.Enabled = false;
                    TXTAPPID.Enabled = false;
                    TXTWECHATTOKEN.Enabled = false;
                    TXTWECHATNAME.Enabled = false;
                    TXTAPPSECRET_KEY.Enabled = false;
                    TEXTPAY_ACCOUNT.Enabled = false;
                    TEXTPAY_KEY.Enabled = false;
                    TXTREMARK.Enabled = false;
                    com_Is_Enable.Enabled = false;
                    SaveBtn.Enabled = false;
                }
            }
            else
            {
                // In add mode only the dealer name is filled, from the logged-in user. The add
                // path in SaveBtn_Click also takes the dealer code and id from UserBusiInfo.
                this.TXTDLR_NAME.Text = UserBusiInfo.DLR_NAME;
            }
        }

        #endregion

        #region 按钮点击事件（保存、取消）

        /// <summary>
        /// 设置页：保存
        /// </summary>

        private void SaveBtn_Click(object sender, EventArgs e)
        {
            #region 非空验证

            // The checks stop at the first failure and show one message. They test the raw text,
            // so a value made only of spaces passes here even though the saved values are trimmed
            // below.
            if (string.IsNullOrEmpty(this.TXTWECHATNAME.Text))
            {
                CYVATRA_FrmMsgBox.Show("微信公众号名称不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TXTDLR_PHONE.Text))
            {
                CYVATRA_FrmMsgBox.Show("专营店联系电话不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TXTAPPID.Text))
            {
                CYVATRA_FrmMsgBox.Show("微信APPID不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TXTDLR_ADDRESS.Text))
            {
                CYVATRA_FrmMsgBox.Show("专营店地址不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TXTWECHATTOKEN.Text))
            {
                CYVATRA_FrmMsgBox.Show("微信令牌不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TXTAPPSECRET_KEY.Text))
            {
                CYVATRA_FrmMsgBox.Show("微信APP秘钥不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TEXTPAY_ACCOUNT.Text))
            {
                CYVATRA_FrmMsgBox.Show("微信支付账户不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TEXTPAY_KEY.Text))
            {
                CYVATRA_FrmMsgBox.Show("微信支付秘钥不能为空！", "信息提示", "");
                return;
            }
            if (string.IsNullOrEmpty(this.TXTWECHATCODE.Text))
            {
                CYVATRA_FrmMsgBox.Show("公众号编码不能为空！", "信息提示", "");
                return;
            }
            // Convert.ToString turns a null SelectedValue into an empty string, so an unselected
            // combo is reported here. That also makes the later SelectedValue.ToString() calls
            // safe.
            if (string.IsNullOrEmpty(Convert.ToString(this.com_Is_Enable.SelectedValue)))
            {
                CYVATRA_FrmMsgBox.Show("启用状态不能为空！", "信息提示", "");
                return;
            }
            // The confirmation boxes are trimmed only for this emptiness test. The match tests
            // below compare the untrimmed text exactly, so "abc " and "abc" count as different.
            if (string.IsNullOrEmpty(this.TEXTPAY_KEY_S.Text.Trim()))
            {
                CYVATRA_FrmMsgBox.Show("支付秘钥确认不能为空！", "信息提示", "");
                return;
            }

            if (string.IsNullOrEmpty(this.TXTAPPSECRET_KEY_S.Text.Trim()))
            {
                CYVATRA_FrmMsgBox.Show("APP秘钥不能为空！", "信息提示", "");
                return;
            }
            if (this.TXTAPPSECRET_KEY_S.Text != this.TXTAPPSECRET_KEY.Text)
            {
                CYVATRA_FrmMsgBox.Show("两次输入的APP秘钥不一致，请重新输入！", "信息提示", "");
                return;
            }

            if (this.TEXTPAY_KEY_S.Text != this.TEXTPAY_KEY.Text)
            {
                CYVATRA_FrmMsgBox.Show("两次输入的支付秘钥不一致，请重新输入！", "信息提示", "");
                return;
            }

            #endregion

            #region 校验查询，如果修改启用状态为启用时 同一时间一个专营店只能有一个公众号为启用状态：当前记录查询需排除


            // "1" is the enabled code from CreateComBoxDataSource. Choosing "0" skips the service
            // query entirely and saves with IsBackAll "0".
            if (com_Is_Enable.SelectedValue.ToString() == "1")
            {
                //如果是修改状态为启用
                IDictionary<string, string> IsEnableOnlyOneByDlrParms = new Dictionary<string, string>();
                // When a row exists, its WEIXIN_SET_ID is sent so the query can leave out the
                // record being saved. A new record has no id, so none is sent.
                if (reDr!=null)
                {
                    IsEnableOnlyOneByDlrParms["WEIXIN_SET_ID"] = reDr["WEIXIN_SET_ID"].ToString();
                }
                
               
                // The dealer id chosen here matches the one the save below will use: the row's
                // dealer when editing, and the user's dealer when adding.
                IsEnableOnlyOneByDlrParms["DLR_ID"] = reDr != null && !IsAdd ? reDr["DLR_ID"].ToString() : UserBusiInfo.DLR_ID;
                IDictionary<string, object> IsEnableOnlyOneByDlr = ImsgBaseUserSet.IsEnableOnlyOneByDlr(IsEnableOnlyOneByDlrParms);
                // RES_TYPE "0" means the query ran and DT holds the dealer's other enabled
                // records. Any other value shows the service's MSG and aborts the save.
                if (IsEnableOnlyOneByDlr["RES_TYPE"].ToString() == "0")
                {
                    DataTable db = IsEnableOnlyOneByDlr["DT"] as DataTable;
                    if (db.Rows.Count > 0)
                    {
                        string str = string.Empty;
                        foreach (DataRow dr in db.Rows)
                        {
                            str = str + dr["WECHATNAME"].ToString() + ",";
                        }
                        // The loop runs only when there is at least one row, so str always ends in
                        // a comma. Substring drops that comma, turning rows "A" and "B" from
                        // "A,B," into "A,B".
                        str = str.Substring(0, str.Length - 1);
                        string msg = @"当前系统已存在状态为启用的公众号【" + str + @"】,如需继续保存，需将这些公众号重置为停用状态，确认要继续保存吗？";
                        DialogResult dr1 = CYVATRA_FrmMsgBox.Show(msg, "温馨提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "");
                        // Both OK and Yes count as consent, setting IsBackAll to "1". Any other
                        // answer returns without saving and leaves the form open.
                        if (dr1 == DialogResult.OK || dr1 == DialogResult.Yes)
                        {
                            IsBackAll = "1";
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // With no other enabled records for this dealer, the record can be enabled
                        // without changing any of them.
                        IsBackAll = "0";
                    }
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(IsEnableOnlyOneByDlr["MSG"].ToString(), "信息提示", "");
                    return;
                }
            }
            else
            {
                IsBackAll = "0";
            }
            #endregion

            if (reDr != null && !IsAdd)
            {
                #region 修改
                IDictionary<string, string> editValues = new Dictionary<string, string>();
                // Dealer code, id and names are taken from reDr, so an edit keeps the record's
                // own dealer.
                editValues["DLR_CODE"] = reDr["DLR_CODE"].ToString();
                editValues["DLR_ID"] = reDr["DLR_ID"].ToString();
                editValues["DLR_SHORT_NAME"] = reDr["DLR_SHORT_NAME"].ToString();
                // DLR_FULL_NAME is filled from the row's DLR_SHORT_NAME column.
                editValues["DLR_FULL_NAME"] = reDr["DLR_SHORT_NAME"].ToString();
                editValues["APPID"] = TXTAPPID.Text.Trim();
                editValues["WECHATCODE"] = TXTWECHATCODE.Text.Trim();
                editValues["WECHATTOKEN"] = TXTWECHATTOKEN.Text.Trim();
                editValues["WECHATNAME"] = TXTWECHATNAME.Text.Trim();
                editValues["DLR_PHONE"] = TXTDLR_PHONE.Text.Trim();
                editValues["DLR_ADDRESS"] = TXTDLR_ADDRESS.Text.Trim();
                editValues["APPSECRET"] = TXTAPPSECRET_KEY.Text.Trim();
                editValues["PAY_ACCOUNT"] = TEXTPAY_ACCOUNT.Text.Trim();
                editValues["PAY_SAFETY_KEY"] = TEXTPAY_KEY.Text.Trim();
                editValues["REMARK"] = TXTREMARK.Text.Trim();
                editValues["MODIFIER"] = UserBusiInfo.EMP_NAME;
                editValues["WEIXIN_SET_ID"] = reDr["WEIXIN_SET_ID"].ToString();
                // UPDATE_CONTROL_ID and WEIXIN_SET_ID are passed back unchanged from the loaded
                // row, so the update refers to the same stored record.
                editValues["UPDATE_CONTROL_ID"] = reDr["UPDATE_CONTROL_ID"].ToString();
                editValues["ISBACKALL"] = IsBackAll;
                editValues["IS_ENABLE"] = com_Is_Enable.SelectedValue.ToString();

                IDictionary<string, object> EditDt = ImsgBaseUserSet.UpdateTinyMsgBaseUserSetInfo(editValues);
                if (EditDt["RES_TYPE"].ToString() == "0")
                {
                    CYVATRA_FrmMsgBox.Show("修改成功！", "信息提示", "");
                    // Setting DialogResult before Close lets a caller that used ShowDialog see OK
                    // only after a successful save. On failure, the form stays open with the
                    // user's input intact.
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(EditDt["MSG"].ToString(), "信息提示", "");

                    return;
                }
                #endregion

            }
            else
            {
                #region 新增
                IDictionary<string, string> addInfoDic = new Dictionary<string, string>();
                // A new record always belongs to the logged-in user's dealer. The current employee
                // is written as both CREATOR and MODIFIER, and IS_DELETE starts at "0".
                addInfoDic["DLR_CODE"] = UserBusiInfo.DLR_CODE;
                addInfoDic["DLR_ID"] = UserBusiInfo.DLR_ID;
                addInfoDic["DLR_SHORT_NAME"] = UserBusiInfo.DLR_NAME;
                addInfoDic["DLR_FULL_NAME"] = UserBusiInfo.DLR_NAME;
                addInfoDic["WECHATNAME"] = TXTWECHATNAME.Text.Trim();
                addInfoDic["WECHATCODE"] = TXTWECHATCODE.Text.Trim();
                addInfoDic["WECHATTOKEN"] = TXTWECHATTOKEN.Text.Trim();
                addInfoDic["APPID"] = TXTAPPID.Text.Trim();
                addInfoDic["WECHATNAME"] = TXTWECHATNAME.Text.Trim();
                addInfoDic["DLR_PHONE"] = TXTDLR_PHONE.Text.Trim();
                addInfoDic["DLR_ADDRESS"] = TXTDLR_ADDRESS.Text.Trim();
                addInfoDic["APPSECRET"] = TXTAPPSECRET_KEY.Text.Trim();
                addInfoDic["PAY_ACCOUNT"] = TEXTPAY_ACCOUNT.Text.Trim();
                addInfoDic["PAY_SAFETY_KEY"] = TEXTPAY_KEY.Text.Trim();
                addInfoDic["REMARK"] = TXTREMARK.Text.Trim();
                addInfoDic["CREATOR"] = UserBusiInfo.EMP_NAME;
                addInfoDic["MODIFIER"] = UserBusiInfo.EMP_NAME;
                addInfoDic["IS_ENABLE"] = com_Is_Enable.SelectedValue.ToString();
                addInfoDic["ISBACKALL"] = IsBackAll;
                addInfoDic["IS_DELETE"] = "0";

                IDictionary<string, object> InsertDt = ImsgBaseUserSet.AddTinyMsgBaseUserSetInfo(addInfoDic);

                if (InsertDt["RES_TYPE"].ToString() == "0")
                {
                    CYVATRA_FrmMsgBox.Show("新增成功！", "信息提示", "");
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(InsertDt["MSG"].ToString(), "信息提示", "");

                    return;
                }

                #endregion

            }
        }

        /// <summary>
        /// 设置页：取消按钮
        /// </summary>

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            // Closing without setting DialogResult leaves it at its default, so a caller checking
            // for OK treats Cancel as no change.
            Close();
        }
        #endregion

        #region 设置页：创建启用状态数据源

        /// <summary>
        /// 设置页：创建启用状态数据源
        /// </summary>
        private DataTable CreateComBoxDataSource()
        {
            // Builds the two-row source for the enable combo: code "1" shown as 启用 and code "0"
            // shown as 停用. These codes are the values the enable check and the saved IS_ENABLE
            // depend on.
            DataTable comboDT = new DataTable();
            comboDT.Columns.Add("CODE");
            comboDT.Columns.Add("NAME");
            DataRow r = comboDT.NewRow();
            r["CODE"] = "1";
            r["NAME"] = "启用";
            comboDT.Rows.Add(r);
            DataRow r1 = comboDT.NewRow();
            r1["CODE"] = "0";
            r1["NAME"] = "停用";
            comboDT.Rows.Add(r1);
            return comboDT;
        }

        #endregion
    }
}
