/*
 * Shows a member's point balances in an editable grid, lets the cashier enter deduction amounts
 * per row, and totals them against the amount due. On load, setTag defines the grid columns and
 * GetPointDetail builds the rows. It puts three built-in rows (PV, DLR, CARD_AMOUNT) from
 * Tables[0] of the member dataset ahead of the point rows in Tables[1], then locks rows that do
 * not apply to the current scene. CheckPointItem validates every row and GetAllPoint sums the
 * AMOUNT column into the four total labels; both run on load, after each edit and on OK. On OK,
 * GetOutDataTable turns the rows with a positive amount into the result table, which is returned
 * through Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.Interface.Common;
using VELTALIX.Framework.Controls;
using System.Drawing;
using C1.Win.C1FlexGrid;

namespace EVRILIO.UI.Common.DC
{
    public partial class MemberPointPayList : CYVATRA_BaseForm
    {
        /// <summary>
        /// Caller's input: scene, amount due, maintenance money, business keys and the detail rows
        /// used to decide which points apply; Load dereferences it, so it must be set before the
        /// form is shown.
        /// </summary>
        private MemberEnterInfo _EnterInfo;
        /// <summary>
        /// Member dataset: Tables[0] must have at least one row holding card number, balances and
        /// lower limits; Tables[1] holds the member's other point rows and may be empty.
        /// </summary>
        private DataSet _dsMemberPoint;
        private MemberOutInfo _OutInfo;
        /// <summary>
        /// Resolved on first use; in this class it is only called from GetPointDetail, when the
        /// scene is "201".
        /// </summary>
        private Lazy<IMemberHelperService> BLLComm = FormHelper.LazyResolve<IMemberHelperService>();

        /// <summary>
        /// Leaves EnterInfo and dsMemberPointInfo null; both must be assigned through the
        /// properties before Load runs.
        /// </summary>
        public MemberPointPayList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 会员积分抵扣综合查询构造函数
        /// </summary>
        /// <param name="m"></param>
        /// <param name="dsmemberPoint"></param>
        public MemberPointPayList(MemberEnterInfo m, DataSet dsmemberPoint)
        {
            // Stored before InitializeComponent, but nothing reads them until the Load event.
            _EnterInfo = m;
            _dsMemberPoint = dsmemberPoint;

            InitializeComponent();
        }
        /// <summary>
        /// 会员传过来的参数值
        /// </summary>
        public MemberEnterInfo EnterInfo
        {
            // Read throughout loading and by GetOutDataTable for the keys copied into every result
            // row.
            get { return _EnterInfo; }
            set { _EnterInfo = value; }

        }
        /// <summary>
        /// 会员信息
        /// </summary>
        public DataSet dsMemberPointInfo
        {
            // GetPointDetail adds columns and rows to Tables[1] of this dataset, so the caller's
            // DataSet is changed in place.
            get { return _dsMemberPoint; }
            set { _dsMemberPoint = value; }
        }
        /// <summary>
        /// 抵扣返回值
        /// </summary>
        public MemberOutInfo OutInfo
        {
            // Nothing in this class assigns this property; btnOK_Click hands its MemberOutInfo
            // back through Tag.
            get { return _OutInfo; }
            set { _OutInfo = value; }

        }
        #region 窗体加载
        /// <summary>
        /// The order matters: columns must exist before GetPointDetail binds data, and the totals
        /// need the bound amounts.
        /// </summary>
        private void MemberPointPayList_Load(object sender, EventArgs e)
        {
            try
            {
                setTag();
                this.lblPayScene.Text = this.EnterInfo.SceneName;
                this.lblMayPay.Text = GetMayPayStr();
                GetPointDetail();
                string ErroMsg = "";
                // Amounts loaded from history or preset for maintenance rows may already break the
                // rules, so they are checked once up front.
                bool result = CheckPointItem(out ErroMsg);
                if (!result)
                {
                    // Only a warning: loading goes on and the totals are still computed.
                    CYVATRA_FrmMsgBox.Show(ErroMsg, "抵扣验证信息", "");
                }
                     GetAllPoint();
                }
            catch (Exception ex)
            {
                // Any failure during load, such as a missing Tables[0] row or column, is shown in
                // a message box and leaves the form open with whatever was filled in.
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }
        #endregion
        #region 确定
        /// <summary>
        /// Checks every row, recomputes the totals from the grid and packs the label values into a
        /// MemberOutInfo; the dialog closes only when the check passes and the customer's remaining
        /// cash is not negative.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string erroMsg = "";
            bool result = CheckPointItem(out erroMsg);
            if (!result)
            {
                CYVATRA_FrmMsgBox.Show(erroMsg, "抵扣验证信息", "");
                return;
            }
            // Recomputed here so the labels copied below match the grid as it now stands, not an
            // earlier edit.
            GetAllPoint();
            MemberOutInfo o= new MemberOutInfo();
            // All four amounts are passed on as the label strings that GetAllPoint wrote.
            o.ReceiveMoney = this.lblCustomerPayMoney.Text.Trim();
            o.FactoryMoney = this.lblPvPointPay.Text.Trim();
            o.DealerMoney = this.lblDlrPointPay.Text.Trim();
            o.CardMoney= this.lblCardAmountPay.Text.Trim();
            // A negative remainder means the deductions exceed the amount due, e.g. due 300 with
            // deductions of 350 leaves -50, so the dialog stays open.
            if (ToDecimal(o.ReceiveMoney) < 0)
            {
                CYVATRA_FrmMsgBox.Show("积分抵扣额不能大于应付！请重新调整！", "信息提示", "");
                return;
            }
            else
            {
                // The result travels in Tag; setting DialogResult to Yes closes the modal form.
                o.PointDetailOut = this.GetOutDataTable();
                this.Tag = o;
                this.DialogResult = DialogResult.Yes;
            }
        }
        #endregion
        #region 取消
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Also called from GetMayPayStr during load, which closes the dialog before it is
            // used.
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
        #region 列头设置
        /// <summary>
        /// 设置Grid
        /// </summary>
        private void setTag()
        {
            #region 设置flexGrid
            // Column keys here must match the DataTable column names GetPointDetail builds,
            // because later code reads and writes cells by these keys. AMOUNT is the only column
            // given true as a fifth argument.
            lyFlexGrid1.NewColumnDefinition()
                .AddColumn("积分编码", "POINT_CODE", FlexGridTextAlignment.LEFT, 45, false, false)
                .AddColumn("积分名称", "POINT_NAME", FlexGridTextAlignment.LEFT, 100)
                .AddColumn("是否参与结算", "IS_DMS_BALANCE_DESC", FlexGridTextAlignment.CENTER, 90)
                .AddColumn("参与结算类型", "IS_DMS_B_TYPE_DESC", FlexGridTextAlignment.LEFT, 90)
                .AddColumn("可用额", "INVENTED_POIOT", FlexGridTextAlignment.RIGHT, 70)
                .AddColumn("抵扣额", "AMOUNT", FlexGridTextAlignment.RIGHT, 70, true)
                .AddColumn("失效时间", "END_DATE", FlexGridTextAlignment.LEFT, 90)
                .AddColumn("最低限额", "POINT_LOWLIMIT", FlexGridTextAlignment.RIGHT, 80)
                .AddColumn("一次性结算", "IS_TIME_CONSUMPTION", FlexGridTextAlignment.LEFT, 100, false, false)
                .AddColumn("场景小类码", "S_TYPE_CODE", FlexGridTextAlignment.LEFT, 100, false, false)
                .AddColumn("是否参与结算", "IS_DMS_BALANCE", FlexGridTextAlignment.LEFT, 100, false, false)
                .AddColumn("参与结算类别", "IS_DMS_B_TYPE", FlexGridTextAlignment.LEFT, 100, false, false)
                .AddColumn("工时编码", "WI_CODE", FlexGridTextAlignment.LEFT, 100, false, false)
                .AddColumn("备件精品编码", "PART", FlexGridTextAlignment.LEFT, 100, false, false)
                .AddColumn("车型编码", "CARTYPESN", FlexGridTextAlignment.LEFT, 100, false, false);
            this.lyFlexGrid1.Bind(null);
            lyFlexGrid1.AllowSorting = AllowSortingEnum.None;
            lyFlexGrid1.AllowDragging = AllowDraggingEnum.None;
            // Number format for the money columns; GetPointDetail later gives AMOUNT a different
            // format and an int data type.
            lyFlexGrid1.Cols["INVENTED_POIOT"].Format = "N";
            lyFlexGrid1.Cols["AMOUNT"].Format = "N";
            lyFlexGrid1.Cols["POINT_LOWLIMIT"].Format = "N";
            #endregion
        }
        #endregion
        #region 得到应付金钱
        /// <summary>
        /// 得到应付金钱
        /// </summary>
        /// <returns></returns>
        private string GetMayPayStr()
        {

            // Builds the header text from ReceiveMoney and, for scene "201", adds the maintenance
            // amount with a label chosen by business type. Returns an empty string when EnterInfo
            // is null.
            System.Text.StringBuilder strmay = new System.Text.StringBuilder();
            if (this.EnterInfo != null)
            {
                strmay.AppendFormat("应收金额：{0}元", this.EnterInfo.ReceiveMoney.ToString());

                // Only scene "201" adds the extra maintenance part to the text.
                if (this.EnterInfo.Scene == "201")
                {
                    DataTable dtTempDetail = this.EnterInfo.PointDetail;
                    if (dtTempDetail != null && dtTempDetail.Rows.Count > 0)
                    {
                        // Only the first row with PAY_MODE '31302' decides which label goes with
                        // the maintenance amount; other matching rows are ignored.
                        DataRow[] drrMaintain = dtTempDetail.Select("PAY_MODE='31302'");
                        if (drrMaintain.Length > 0)
                        {
                            string strMaintainMoney = this.EnterInfo.MaintainMoney.ToString();
                            // Business type "30705" and "30706" each get their own label text; any
                            // other value adds nothing.
                            switch (drrMaintain[0]["BUSINESS_TYPE"].ToString())
                            {
                                case "30705":
                                    strmay.AppendFormat("；首保应收：{0}元", strMaintainMoney);
                                    break;
                                case "30706":
                                    strmay.AppendFormat("；二保应收：{0}元", strMaintainMoney);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // With scene "201" and no detail rows, the form cancels itself during
                        // load; the text is still returned and assigned.
                        this.btnCancel_Click(null, null);
                    }
                }

            }
            return strmay.ToString();
        }
        #endregion
        #region 得到相应的积分信息

        /// <summary>
        /// 得到相应的积分信息
        /// </summary>
        private void GetPointDetail()
        {
            #region 准备对Grid要求进行初始化
            // Tables[1] is changed in place and becomes the grid's data source.
            DataTable dtMemberPointDetail = this.dsMemberPointInfo.Tables[1];
            // A filled table already carries its source columns, so only the display and working
            // columns are added; an empty one gets the full set so the three built-in rows below
            // can be written.
            if (dtMemberPointDetail != null && dtMemberPointDetail.Rows.Count>0)
            {                
                dtMemberPointDetail.Columns.AddRange(new DataColumn[]{ new DataColumn("IS_DMS_B_TYPE_DESC"),
                                                                     new DataColumn("IS_DMS_BALANCE_DESC"),
                                                                     new DataColumn("NUM"),
                                                                     new DataColumn("AMOUNT"),
                                                                     new DataColumn("POINT_LOWLIMIT")
                });
            }
            else
            {
                // Column names must stay in line with those written below and with the setTag
                // keys.
                dtMemberPointDetail.Columns.AddRange(new DataColumn[]{ new DataColumn("NUM"),
                                                                     new DataColumn("IC_CARD_NO"),
                                                                     new DataColumn("POINT_CODE"),
                                                                     new DataColumn("POINT_NAME"),
                                                                     new DataColumn("S_TYPE_CODE"),
                                                                     new DataColumn("INVENTED_POIOT"),
                                                                     new DataColumn("END_DATE"),
                                                                     new DataColumn("IS_TIME_CONSUMPTION"),
                                                                     new DataColumn("IS_DMS_B_TYPE"),
                                                                     new DataColumn("IS_DMS_BALANCE"),
                                                                     new DataColumn("IS_DMS_B_TYPE_DESC"),
                                                                     new DataColumn("IS_DMS_BALANCE_DESC"),
                                                                     new DataColumn("WI_CODE"),
                                                                     new DataColumn("PART"),
                                                                     new DataColumn("CARTYPESN"),
                                                                     new DataColumn("AMOUNT"),
                                                                     new DataColumn("POINT_LOWLIMIT")
                });
            }
            #endregion
            // Every built-in row is read from Tables[0].Rows[0], so that table needs at least one
            // row or the code throws.
            DataTable dtOutPoint = this.dsMemberPointInfo.Tables[0];
            //PV积分
            DataRow drPV = dtMemberPointDetail.NewRow();
            // PV row: the available value comes from PV_CAN_USE_POINT and the lower limit from
            // PV_POINT_LOWLIMIT; its IS_DMS_B_TYPE of "1" sends its amount into the PV total in
            // GetAllPoint.
            drPV["IC_CARD_NO"] = dtOutPoint.Rows[0]["IC_CARD_NO"].ToString();
            drPV["POINT_CODE"] = "PV";
            drPV["POINT_NAME"] = "厂家积分";
            drPV["IS_DMS_B_TYPE"] = "1";
            drPV["INVENTED_POIOT"] = dtOutPoint.Rows[0]["PV_CAN_USE_POINT"].ToString();
            drPV["END_DATE"] = dtOutPoint.Rows[0]["END_DATE"].ToString();
            drPV["IS_TIME_CONSUMPTION"] = "0";
            drPV["IS_DMS_BALANCE"] = "1";
            drPV["POINT_LOWLIMIT"] = dtOutPoint.Rows[0]["PV_POINT_LOWLIMIT"].ToString();

            // Inserting at 0, 1 and 2 keeps the three built-in rows first, so they become grid
            // rows 1 to 3 ahead of any point rows from Tables[1].
            dtMemberPointDetail.Rows.InsertAt(drPV, 0);

            //专营店积分
            DataRow drDLR = dtMemberPointDetail.NewRow();
            // DLR row: same pattern as PV, but with DLR columns and balance type "2".
            drDLR["IC_CARD_NO"] = dtOutPoint.Rows[0]["IC_CARD_NO"].ToString();
            drDLR["POINT_CODE"] = "DLR";
            drDLR["POINT_NAME"] = "专营店积分";
            drDLR["IS_DMS_B_TYPE"] = "2";
            drDLR["INVENTED_POIOT"] = dtOutPoint.Rows[0]["DLR_CAN_USE_POINT"].ToString();
            drDLR["END_DATE"] = dtOutPoint.Rows[0]["END_DATE"].ToString();
            drDLR["IS_TIME_CONSUMPTION"] = "0";
            drDLR["IS_DMS_BALANCE"] = "1";
            drDLR["POINT_LOWLIMIT"] = dtOutPoint.Rows[0]["DLR_POINT_LOWLIMIT"].ToString();
            dtMemberPointDetail.Rows.InsertAt(drDLR, 1);

            //CARD_AMOUNT卡金额
            DataRow drCARD_AMOUNT = dtMemberPointDetail.NewRow();
            // Card-balance row: available value from MEMBER_CARD_BALANCE and balance type "3",
            // which GetAllPoint adds to the card total.
            drCARD_AMOUNT["IC_CARD_NO"] = dtOutPoint.Rows[0]["IC_CARD_NO"].ToString();
            drCARD_AMOUNT["POINT_CODE"] = "CARD_AMOUNT";
            drCARD_AMOUNT["POINT_NAME"] = "卡金额";
            drCARD_AMOUNT["IS_DMS_B_TYPE"] = "3";
            drCARD_AMOUNT["INVENTED_POIOT"] = dtOutPoint.Rows[0]["MEMBER_CARD_BALANCE"].ToString();
            drCARD_AMOUNT["END_DATE"] = dtOutPoint.Rows[0]["END_DATE"].ToString();
            drCARD_AMOUNT["IS_TIME_CONSUMPTION"] = "0";
            drCARD_AMOUNT["IS_DMS_BALANCE"] = "1";
            drCARD_AMOUNT["POINT_LOWLIMIT"] = dtOutPoint.Rows[0]["CARD_BALANCE_LOWLIMIT"].ToString();
            dtMemberPointDetail.Rows.InsertAt(drCARD_AMOUNT, 2);

            dtMemberPointDetail.TableName = "PointDetail";
            int i = 0;
            // Numbers the rows 1, 2, 3… in their new order and turns blank AMOUNT, INVENTED_POIOT
            // and POINT_LOWLIMIT to "0", so the later decimal conversions get a number.
            foreach (DataRow dr in dtMemberPointDetail.Rows)
            {
                i++;
                dr["NUM"] = i.ToString();
                if (string.IsNullOrEmpty(dr["AMOUNT"].ToString()))
                {
                    dr["AMOUNT"] = "0";
                }
                if (string.IsNullOrEmpty(dr["INVENTED_POIOT"].ToString()))
                {
                    dr["INVENTED_POIOT"] = "0";
                }
                if (string.IsNullOrEmpty(dr["POINT_LOWLIMIT"].ToString()))
                {
                    dr["POINT_LOWLIMIT"] = "0";
                }
            }
           
            
            // Binding happens after all rows exist; the code below reads and writes the grid rows,
            // not the DataTable.
            this.BindControl(dtMemberPointDetail, new Control[] { this.lyFlexGrid1 });
            this.lyFlexGrid1.Cols["INVENTED_POIOT"].Format = "N";
            this.lyFlexGrid1.Cols["AMOUNT"].Format = ",##";
            // AMOUNT is typed as int in the grid, so amounts are edited as whole numbers.
            this.lyFlexGrid1.Cols["AMOUNT"].DataType = typeof(int);
            // Stays empty except in scene "201", so the group-flag loop further down does nothing
            // in other scenes.
            DataTable dtGroupFlag = new DataTable();
            if (EnterInfo.Scene == "201")
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters["DLR_ID"] = EnterInfo.DlrId;
                parameters["REPAIR_ORDER_CODE"] = EnterInfo.BusinessKey;
                // Looks up the repair order's group flags by DLR_ID and REPAIR_ORDER_CODE; the
                // result table is read from the DT_RESULT entry.
                IDictionary<string, object> oo = BLLComm.Value.QueryMaintainGroupFlag(parameters);
                dtGroupFlag = oo[StaticConstant.DT_RESULT] as DataTable;

            }
            DataTable dtTempDetail = this.EnterInfo.PointDetail;
            // Decides for each data row whether it may be used (strCanUse "1"), presets its amount
            // and fills the description columns; rows that stay "0" are zeroed, greyed and locked
            // at the end.
            foreach (Row vDetailRow in this.lyFlexGrid1.Rows)
            {
                string strCanUse = "0";
                // Row 0 is the grid's header row, so data starts at index 1; every other grid loop
                // in this class starts at 1 for the same reason.
                if (vDetailRow.Index <=0)
                { continue; }
                // The three built-in rows apply in every scene.
                if (vDetailRow["POINT_CODE"].ToString().Trim() == "PV"
                    || vDetailRow["POINT_CODE"].ToString().Trim() == "DLR"
                    || vDetailRow["POINT_CODE"].ToString().Trim() == "CARD_AMOUNT")
                {
                    strCanUse = "1";
                }
                else
                {
                    switch (EnterInfo.Scene)
                    {
                        case "201":
                            // Repair items split by TYPE (0 and 1), with the PAY_MODE '31302' row
                            // left out of both sets.
                            DataRow[] drrAllFixItem = dtTempDetail.Select("TYPE=0 AND PAY_MODE<>'31302'");
                            DataRow[] drrAllAccessItem = dtTempDetail.Select("TYPE=1 AND PAY_MODE<>'31302'");
                            // In WI_CODE, "1" and "0" are handled as flags; any other value is a
                            // comma list matched against WIPART_CODE, e.g. "A1,B2" applies if any
                            // TYPE 0 item has code A1 or B2.
                            if (vDetailRow["WI_CODE"].ToString().Trim() != "0" && vDetailRow["WI_CODE"].ToString().Trim() != "1")
                            {
                                string[] wiCodeArr = vDetailRow["WI_CODE"].ToString().Split(',');
                                bool findSelFlag = false; 
                                if (drrAllFixItem.Length > 0)
                                {
                                 
                                    foreach (string workCode in wiCodeArr)
                                    {
                                        foreach (DataRow drFittInfo in drrAllFixItem)
                                        {
                                            if (drFittInfo["WIPART_CODE"].ToString().Trim() == workCode)
                                            {
                                                findSelFlag = true;
                                                strCanUse = "1";
                                                break;
                                            }
                                        }
                                        if(findSelFlag)
                                        {break;}
                                    }
                                }
                            }

                            // Same rule for PART against the TYPE 1 items.
                            if (vDetailRow["PART"].ToString().Trim() != "0" && vDetailRow["PART"].ToString().Trim() != "1")
                            {
                                string[] partArr = vDetailRow["PART"].ToString().Split(',');
                                bool findSelFlag = false;
                                if (drrAllAccessItem.Length > 0)
                                {

                                    foreach (string partCode in partArr)
                                    {

                                        foreach (DataRow drFittInfo in drrAllAccessItem)
                                        {
                                            if (drFittInfo["WIPART_CODE"].ToString().Trim() == partCode)
                                            {
                                                findSelFlag = true;
                                                strCanUse = "1";
                                                break;
                                            }
                                        }
                                        if (findSelFlag)
                                        { break; }
                                    }
                                }
                            }
                            // A code of "1" makes the row apply as soon as there is at least one
                            // item of the matching type.
                            if ((drrAllFixItem.Length > 0 && vDetailRow["WI_CODE"].ToString().Trim() == "1")
                                || ((drrAllAccessItem.Length > 0 && vDetailRow["PART"].ToString().Trim() == "1")))
                            {
                                strCanUse = "1";
                            }
                            // Rows whose S_TYPE_CODE contains "2011" or "2012" apply only when the
                            // first PAY_MODE '31302' row's business type pairs with them: "30705"
                            // with "2011", "30706" with "2012".
                            if (vDetailRow["S_TYPE_CODE"].ToString().Contains("2011")
                                || vDetailRow["S_TYPE_CODE"].ToString().Contains("2012"))
                            {
                                DataRow[] drPay = dtTempDetail.Select("PAY_MODE='31302'");
                                if (drPay.Length > 0)
                                {
                                    if ((drPay[0]["Business_Type"].ToString().Trim() == "30705") && (vDetailRow["S_TYPE_CODE"].ToString().Contains("2011")))
                                    {
                                        strCanUse = "1";
                                    }

                                    else if ((drPay[0]["Business_Type"].ToString().Trim() == "30706") && (vDetailRow["S_TYPE_CODE"].ToString().Contains("2012")))
                                    {
                                        strCanUse = "1";
                                    }
                                }
                            }
                            break;
                        // In scene "601" only PART is used: "1" applies to all, otherwise the
                        // comma list is matched against PART_CODE in every detail row.
                        case "601":
                            string strRoleId = vDetailRow["PART"].ToString().Trim();
                            #region 备件项目
                            if (strRoleId == "1")
                            {
                                strCanUse = "1";
                            }
                            else
                            {
                                string[] roleIdArr = strRoleId.Split(',');
                                bool findSelFlag = false;
                                foreach (string roleId in roleIdArr)
                                {
                                    foreach (DataRow drFittInfo in dtTempDetail.Rows)
                                    {
                                        if (drFittInfo["PART_CODE"].ToString().Trim() == roleId)
                                        {
                                            findSelFlag = true;
                                            strCanUse = "1";
                                            break;
                                        }
                                    }
                                    if (findSelFlag)
                                    { break; }
                                }
                            }
                            #endregion
                            break;
                        // Scenes "104" and "106" compare CARTYPESN: "1" applies to all, otherwise
                        // it must equal the value in the first detail row, which must therefore
                        // exist.
                        case "104":
                        case "106":
                            string strCarTypeSN = vDetailRow["CARTYPESN"].ToString().Trim();
                            if (strCarTypeSN == "1")
                            {
                                strCanUse = "1";
                            }
                            else
                            {
                                if (dtTempDetail.Rows[0]["CARTYPESN"].ToString() == strCarTypeSN)
                                {
                                    strCanUse = "1";
                                }
                            }
                            break;
                        // In any other scene only the three built-in rows apply.
                        default :
                            break;
                    }
                }
                // Starts each row from the amounts already recorded for its point code in
                // PointDetail_His; later steps may override it.
                vDetailRow["AMOUNT"] = GetAmountByPointCode(vDetailRow["POINT_CODE"].ToString());
                // A positive UnPureAccessory makes the PV row unusable by zeroing both its
                // available value and its amount.
                if (EnterInfo.UnPureAccessory > 0 && vDetailRow["POINT_CODE"].ToString().ToUpper() == "PV")
                {
                    vDetailRow["INVENTED_POIOT"] = "0";
                    vDetailRow["AMOUNT"] = "0";
                }
                // Lower limits are kept only for the built-in rows; every other row gets 0, so for
                // those rows CheckPointItem only compares the amount with the available value.
                if (vDetailRow["POINT_CODE"].ToString().Trim() != "PV" 
                    && vDetailRow["POINT_CODE"].ToString().Trim() != "DLR" 
                    && vDetailRow["POINT_CODE"].ToString().Trim() != "CARD_AMOUNT")
                {
                    vDetailRow["POINT_LOWLIMIT"] = "0";

                }
                if(vDetailRow["S_TYPE_CODE"].ToString().Contains("2011") 
                   || vDetailRow["S_TYPE_CODE"].ToString().Contains("2012"))
                {

                    // Maintenance rows are preset to MaintainMoney and locked.
                    vDetailRow["AMOUNT"] = Convert.ToDouble(this.EnterInfo.MaintainMoney.ToString());
                    vDetailRow.AllowEditing = false;
                }

                // A row whose WI_CODE appears in the group flags is preset to its full available
                // value and highlighted.
                foreach (DataRow vGroupRow in dtGroupFlag.Rows)
                {
                    if (vDetailRow["WI_CODE"].ToString().Trim() == vGroupRow["WI_CODE"].ToString().Trim())
                    {
                        vDetailRow["AMOUNT"] = vDetailRow["INVENTED_POIOT"].ToString().Trim();
                        vDetailRow.StyleNew.BackColor = Color.Silver;
                        vDetailRow.StyleNew.ForeColor = Color.Red;
                    }
                }
                switch (vDetailRow["IS_DMS_BALANCE"].ToString().Trim())
                {
                    case "0":
                        vDetailRow["IS_DMS_BALANCE_DESC"] = "否";
                        break;
                    case "1":
                        vDetailRow["IS_DMS_BALANCE_DESC"] = "是";
                        break;
                    default:
                        break;
                }
                switch (vDetailRow["IS_DMS_B_TYPE"].ToString().Trim())
                {
                    case "1":
                        vDetailRow["IS_DMS_B_TYPE_DESC"] = "厂家积分";
                        break;
                    case "2":
                        vDetailRow["IS_DMS_B_TYPE_DESC"] = "专营店积分";
                        break;
                    case "3":
                        vDetailRow["IS_DMS_B_TYPE_DESC"] = "卡金额";
                        break;
                    default:
                        break;
                }
                // Runs last, so an unusable row ends at 0 and locked even if an earlier step gave
                // it an amount.
                if (strCanUse != "1")
                {
                    vDetailRow["AMOUNT"] = "0";
                    vDetailRow.StyleNew.BackColor = Color.Silver;
                    vDetailRow.StyleNew.ForeColor = Color.Red;
                    vDetailRow.AllowEditing = false;
                }
            }
        }

        /// <summary>
        /// 通过积分类型得到已抵扣额
        /// </summary>
        /// <param name="point_code"></param>
        /// <returns></returns>
        private string GetAmountByPointCode(string point_code)
        {
            // Sums the AMOUNT of every history row with this POINT_CODE and rounds to two places,
            // e.g. 10.256 and 5 give 15.26; with no history table, or no matching rows, it returns
            // "0".
            decimal dAmount = 0;
            DataTable dtpointdetail_his = (EnterInfo.PointDetail_His == null) ? null : EnterInfo.PointDetail_His;
            if (dtpointdetail_his != null)
            {
                DataRow[] drPVPoint = dtpointdetail_his.Select("POINT_CODE = '" + point_code + "'");
                for (int k = 0; k < drPVPoint.Length; k++)
                {
                    dAmount += ToDecimal(drPVPoint[k]["AMOUNT"]);
                }
            }

            return decimal.Round(dAmount,2).ToString();
        }

        /// <summary>
        /// 转换为decimal，空值为0
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private decimal ToDecimal(object obj)
        {
            // Null and DBNull give 0; anything else goes through Convert.ToDecimal, so a string
            // must parse as a number.
            if (obj == DBNull.Value || obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToDecimal(obj);
            }
        }
        #endregion
        #region 保存时的验证 以及得到所有的积分抵扣额
        /// <summary>
        /// 保存时的验证 
        /// </summary>
        /// <param name="erroMsg"></param>
        /// <returns></returns>
        private bool CheckPointItem(out string erroMsg)
        {
            // Checks every data row and gathers one message per failing row; returns false if any
            // row fails.
            bool boolflag = true;
            StringBuilder vmsg = new StringBuilder();
            for (int i = 1; i < this.lyFlexGrid1.Rows.Count; i++)
            {
                // A row fails when its amount exceeds the available value, or when it has a
                // positive amount and its available value is at or below the lower limit. With
                // available 100 and limit 50, an amount of 120 fails; with available 100 and limit
                // 100, any amount above 0 fails; an amount of 0 passes the second test.
                if ((ToDecimal(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString()) > ToDecimal(this.lyFlexGrid1.Rows[i]["INVENTED_POIOT"].ToString())) ||
                    (ToDecimal(this.lyFlexGrid1.Rows[i]["INVENTED_POIOT"].ToString()) <= ToDecimal(this.lyFlexGrid1.Rows[i]["POINT_LOWLIMIT"].ToString()) && ToDecimal(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString()) > 0))
                {
                    boolflag = false;
                    // The row is named by its ROWNO cell value.
                    vmsg.AppendFormat("第{0}行：抵扣额不能大于可用额并且可用额必须大于最低消费限额；\r\n", this.lyFlexGrid1.Rows[i]["ROWNO"].ToString());
                }
            }
            erroMsg = vmsg.ToString();
            return boolflag;
        }
        /// <summary>
        /// 得到所有的积分抵扣额
        /// </summary>
        private void GetAllPoint()
        {
            // Running totals per balance type; a row counts only if its IS_DMS_B_TYPE is "1", "2"
            // or "3".
            decimal CardAmountPay = 0;//卡金额支付额 3
            decimal DlrAmountPay = 0;//专营店支付额 2
            decimal PVAmountPay = 0;//厂家支付额 1
            for (int i = 1; i < this.lyFlexGrid1.Rows.Count; i++)
            {
                // Writes "0" into blank cells so later reads, including GetOutDataTable, see a
                // number.
                if (string.IsNullOrEmpty(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString().Trim()))
                {
                    this.lyFlexGrid1.Rows[i]["AMOUNT"] = "0";
                }
                if (this.lyFlexGrid1.Rows[i]["IS_DMS_B_TYPE"].ToString() == "1")
                {
                    PVAmountPay += ToDecimal(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString());
                }
                if (this.lyFlexGrid1.Rows[i]["IS_DMS_B_TYPE"].ToString() == "2")
                {
                    DlrAmountPay += ToDecimal(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString());
                }
                if (this.lyFlexGrid1.Rows[i]["IS_DMS_B_TYPE"].ToString() == "3")
                {
                    CardAmountPay += ToDecimal(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString());
                }
                
            }
            this.lblCardAmountPay.Text = CardAmountPay.ToString();
            this.lblDlrPointPay.Text = DlrAmountPay.ToString();
            this.lblPvPointPay.Text = PVAmountPay.ToString();
            // Cash still owed is the amount due less all three totals, e.g. 500 - (100 + 50 + 200)
            // = 150; it goes negative when deductions exceed the amount due, which btnOK_Click
            // rejects.
            decimal EntermMoneyBalance = ToDecimal(EnterInfo.ReceiveMoney) - (PVAmountPay + DlrAmountPay + CardAmountPay);
            this.lblCustomerPayMoney.Text = EntermMoneyBalance.ToString();
        }
        #endregion
        #region 返回抵扣处理
        private DataTable GetOutDataTable()
        {
            // Result table handed back in MemberOutInfo.PointDetailOut, with one row per grid row
            // whose amount is above 0.
            DataTable vDtPoint = new DataTable();
            vDtPoint.TableName = "dtOutPointDetail";
            vDtPoint.Columns.AddRange(new DataColumn[] {    new DataColumn("IC_CARD_NO"),
                                                            new DataColumn("SCENE"),
                                                            new DataColumn("MAIN_KEY"),
                                                            new DataColumn("BUSSINISS_KEY"),
                                                            new DataColumn("POINT_CODE"),
                                                            new DataColumn("POINT_NAME"),
                                                            new DataColumn("IS_OTHER_POINT"),
                                                            new DataColumn("AMOUNT",Type.GetType("System.Double")),
                                                            new DataColumn("NET_CODE"),
                                                             new DataColumn("IS_DMS_BALANCE"),
                                                             new DataColumn("BALANCE_TYPE"),
                                                               new DataColumn("IS_DMS_BALANCE_DESC"),
                                                            new DataColumn("IS_DMS_B_TYPE_DESC")
                                                            });
            for (int i = 1; i < this.lyFlexGrid1.Rows.Count; i++)
            {
                if (ToDecimal(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString().Trim()) > 0)
                {
                    DataRow vDrPoint = vDtPoint.NewRow();

                    vDrPoint["IC_CARD_NO"] = EnterInfo.Ic_card_no;
                    vDrPoint["SCENE"] = EnterInfo.Scene;
                    vDrPoint["MAIN_KEY"] = EnterInfo.Mainkey;
                    vDrPoint["BUSSINISS_KEY"] = EnterInfo.BusinessKey;
                    vDrPoint["POINT_CODE"] = this.lyFlexGrid1.Rows[i]["POINT_CODE"].ToString().Trim();
                    // IS_OTHER_POINT is "0" for the three built-in codes, compared
                    // case-insensitively, and "1" for every point row that came from Tables[1].
                    switch (this.lyFlexGrid1.Rows[i]["POINT_CODE"].ToString().Trim().ToUpper())
                    {
                        case "PV":
                            vDrPoint["IS_OTHER_POINT"] = "0";
                            break;
                        case "DLR":
                            vDrPoint["IS_OTHER_POINT"] = "0";
                            break;
                        case "CARD_AMOUNT":
                            vDrPoint["IS_OTHER_POINT"] = "0";
                            break;
                        default:
                            vDrPoint["IS_OTHER_POINT"] = "1";
                            break;
                    }
                    // AMOUNT is the only typed column (double); the rest are strings.
                    vDrPoint["AMOUNT"] =  ToDecimal(this.lyFlexGrid1.Rows[i]["AMOUNT"].ToString().Trim());
                    vDrPoint["NET_CODE"] = EnterInfo.DlrCode;
                    vDrPoint["IS_DMS_BALANCE"] = this.lyFlexGrid1.Rows[i]["IS_DMS_BALANCE"].ToString().Trim();
                    // BALANCE_TYPE carries the row's IS_DMS_B_TYPE, the same value GetAllPoint
                    // uses to choose a total.
                    vDrPoint["BALANCE_TYPE"] = this.lyFlexGrid1.Rows[i]["IS_DMS_B_TYPE"].ToString().Trim();
                    vDrPoint["POINT_NAME"] = this.lyFlexGrid1.Rows[i]["POINT_NAME"].ToString().Trim();
                    vDrPoint["IS_DMS_BALANCE_DESC"] = this.lyFlexGrid1.Rows[i]["IS_DMS_BALANCE_DESC"].ToString().Trim();
                    vDrPoint["IS_DMS_B_TYPE_DESC"] = this.lyFlexGrid1.Rows[i]["IS_DMS_B_TYPE_DESC"].ToString().Trim();
                    vDtPoint.Rows.Add(vDrPoint);
                }
            }
            return vDtPoint;
        }
        #endregion
        #region lyFlexGrid AfterEdit
        private void lyFlexGrid1_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                // Checks the currently selected row rather than the event's row index, then
                // refreshes the totals.
                MoneyCheckTextBox(this.lyFlexGrid1.Rows[this.lyFlexGrid1.RowSel].Index);
                GetAllPoint();
            }
            catch (Exception)
            {
            }
            
        }
        #region 只支持数字
        /// <summary>
        /// 只支持数字保存的时候验证
        /// </summary>
        /// <param name="itemNo"></param>
        private void MoneyCheckTextBox(int itemNo)
        {
            // Digits and commas are trimmed from both ends only; anything left over means an
            // invalid value. "1,200" leaves nothing and passes, while "12.5" leaves "." and "1a2"
            // leaves "a", so both are reset to 0.
            char[] charToTrimMoney = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ',' };
            if (string.IsNullOrEmpty(this.lyFlexGrid1.Rows[itemNo]["AMOUNT"].ToString().Trim()))
            {
                this.lyFlexGrid1.Rows[itemNo]["AMOUNT"] = "0";
            }
            //验证是否不是一个小数
            string strTxtVaule = this.lyFlexGrid1.Rows[itemNo]["AMOUNT"].ToString().Trim(charToTrimMoney);
            if (strTxtVaule != "")
            {
                MessageBox.Show("此项只能为数字！", "提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.lyFlexGrid1.Rows[itemNo]["AMOUNT"] = "0";
            }
            string ErroMsg = "";
            // Runs the check over all rows after each edit, and if any row fails, the edited row's
            // amount is set back to 0.
            bool result = CheckPointItem(out ErroMsg);
            if (!result)
            {
                MessageBox.Show(ErroMsg, "提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.lyFlexGrid1.Rows[itemNo]["AMOUNT"] = "0";
            }
        }
        #endregion

        #endregion
        /// <summary>
        /// KeyPressEdit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyFlexGrid1_KeyPressEdit(object sender, KeyPressEditEventArgs e)
        {
            // Row 0 is the header, so only data cells in the AMOUNT column are affected.
            if (e.Row > 0)
            {
                if (e.Col == lyFlexGrid1.Cols["AMOUNT"].Index)
                {
                    // A typed minus sign is replaced and the key marked handled, which stops
                    // negative amounts from being typed into the cell.
                    if (e.KeyChar == '-')
                    {
                        e.KeyChar = '+';
                        e.Handled = true;
                    }

                }
            }
        }

        
        
    }
}
