/*
 * Lets the user split a bank-card transaction total across credit cards and records that split
 * through the member service. The parameterized constructor stores the payment parameters, scene
 * name and card table. Load defines the grid columns, binds the table and fills the header labels.
 * Save checks the entered amounts against CreditCardTradeAmount, copies rows with a positive
 * amount into a new table and passes it to AddCreditConsume. The outcome reaches the caller in Tag
 * as a UIInvokeResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Tools;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.DC
{
    public partial class CreditCardPayment : CYVATRA_BaseForm
    {
        /// <summary>
        /// State shared by Load and Save; all three are set only by the parameterized constructor.
        /// </summary>
        private CreditCardPaymentParams paymentParams;
        private string currentScenceName = string.Empty;
        private DataTable dtCreditCard;

        /// <summary>
        /// Leaves paymentParams and dtCreditCard null, so Load throws on dtCreditCard, its catch
        /// shows the error and the form closes.
        /// </summary>
        public CreditCardPayment()
        {
            InitializeComponent();
        }

        public CreditCardPayment(CreditCardPaymentParams paymentParams, string currentScenceName, DataTable creditCard)
        {
            this.InitializeComponent();
            this.paymentParams = paymentParams;
            this.currentScenceName = currentScenceName;
            this.dtCreditCard = creditCard;
        }

        /// <summary>
        /// setTag must run before binding, because it defines the CONSUME_AMOUNT column that the
        /// following lines look up by name.
        /// </summary>
        private void CreditCardPayment_Load(object sender, EventArgs e)
        {
            try
            {
                setTag();
                dtCreditCard.TableName = "CreditCardList";
                dtCreditCard.Columns["CONSUME_AMOUNT"].ExtendedProperties["验证属性"] = "14.2";
                lyFlexGrid1.Bind(dtCreditCard);
                lyFlexGrid1.Cols["CONSUME_AMOUNT"].DataType = typeof(decimal);
                // If the table is empty or every amount is null, Compute returns DBNull, whose
                // ToString gives an empty label.
                lblCurrentTotolValue.Text = dtCreditCard.Compute("sum(CONSUME_AMOUNT)", string.Empty).ToString();
                lblCreditTradeAmount.Text = paymentParams.CreditCardTradeAmount.ToString();
                lblCurrentScene.Text = currentScenceName;
                lblMemberCard.Text = paymentParams.MemberCardNo;
            }
            catch (Exception ex)
            {
                // Any failure while binding or filling labels shows the message and closes the
                // dialog without setting Tag.
                CYVATRA_FrmMsgBox.Show("信用卡邦定失败！" + ex.Message, "系统提示");
                this.Close();
            }
        }

        private void setTag()
        {
            // Declares the five grid columns; CONSUME_AMOUNT is the only column the rest of the
            // form reads or writes.
            this.lyFlexGrid1.NewColumnDefinition()
                                .AddColumn("信用卡编码", "BANK_CODE", FlexGridTextAlignment.CenterCenter, 130, false, true)
                                .AddColumn("信用卡名称", "CARD_NAME", FlexGridTextAlignment.CenterCenter, 130, false, true)
                                .AddColumn("信用卡级别", "CARD_DEGREE_NAME", FlexGridTextAlignment.CenterCenter, 120, false, true)
                                .AddColumn("本次消费额", "CONSUME_AMOUNT", FlexGridTextAlignment.RightCenter, 100, true, true)
                                .AddColumn("会员卡号", "IC_CARD_NO", FlexGridTextAlignment.CenterCenter, 45, false, false);
            this.lyFlexGrid1.Bind(null);
            this.lyFlexGrid1.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.lyFlexGrid1.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            // The standard "N" format shows amounts with group separators, such as 1234.5 as
            // 1,234.50 under a culture with two decimal digits.
            this.lyFlexGrid1.Cols["CONSUME_AMOUNT"].Format = "N";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {

                // Amounts are checked from the grid's fetched data, while the rows saved further
                // down come from dtCreditCard itself.
                DataTable dt = lyFlexGrid1.FetchData();
                double currentConsumedAmount = 0;
                foreach (DataRow row in dt.Rows)
                {
                    string rowConsumedAmount = row["CONSUME_AMOUNT"].ToString();
                    // Empty cells count as zero; text that double.Parse rejects throws into the
                    // catch, which reports failure and closes the dialog.
                    if (rowConsumedAmount.Length > 0)
                    {
                        double amount = double.Parse(rowConsumedAmount);
                        // The first negative amount stops the save and leaves the dialog open for
                        // correction.
                        if (amount < 0)
                        {
                            CYVATRA_FrmMsgBox.Show(string.Format("信用卡{0}的本次消费额不能小于0 ！", row["CARD_NAME"].ToString()), "信息提示");
                            return;
                        }
                        currentConsumedAmount += amount;
                    }
                }
                // With a trade amount of 500, entries of 300 and 250 sum to 550 and are rejected.
                if (currentConsumedAmount > paymentParams.CreditCardTradeAmount)
                {
                    CYVATRA_FrmMsgBox.Show("本次消费额之和不能大于银行卡交易总额 ！", "信息提示");
                    return;
                }
                // Reached when every amount is empty or zero, so at least one positive amount is
                // required.
                if (currentConsumedAmount <= 0)
                {
                    CYVATRA_FrmMsgBox.Show("请录入本次银行卡交易额 ！", "信息提示");
                    return;
                }

                DataTable dt2 = new DataTable();
                dt2.Columns.Add("BANK_CODE");
                dt2.Columns.Add("CARD_NAME");
                dt2.Columns.Add("CARD_DEGREE_NAME");
                dt2.Columns.Add("CONSUME_AMOUNT", typeof(decimal));

                // The filter drops rows whose amount is null or zero, so only cards actually
                // charged are sent.
                DataRow[] dr = this.dtCreditCard.Select("CONSUME_AMOUNT>0");
                foreach (DataRow item in dr)
                {
                    DataRow drCards = dt2.NewRow();
                    drCards["CARD_NAME"] = item["CARD_NAME"];
                    drCards["BANK_CODE"] = item["BANK_CODE"];
                    drCards["CARD_DEGREE_NAME"] = item["CARD_DEGREE_NAME"];
                    drCards["CONSUME_AMOUNT"] = item["CONSUME_AMOUNT"];
                    dt2.Rows.Add(drCards);
                    // SetAdded requires the Unchanged state, so AcceptChanges must come first; the
                    // row then ends up in the Added state.
                    drCards.AcceptChanges();
                    drCards.SetAdded();
                }
                IDictionary<string, object> inPutParams = new Dictionary<string, object>();
                inPutParams.Add("CARD_NO", paymentParams.MemberCardNo);
                //业务单据号
                inPutParams.Add("BALANCE_ORDER_CODE", paymentParams.BALANCE_ORDER_CODE);
                inPutParams.Add("BUSINESS_ORDER_CODE", paymentParams.BUSINESS_ORDER_CODE);
                inPutParams.Add("SCENE_CODE", paymentParams.CurrentSceneType);
                inPutParams.Add("DLR_ID", paymentParams.DlrId);
                inPutParams.Add("DLR_CODE", paymentParams.DlrCode);
                inPutParams.Add("USER_ID", UserBusiInfo.USER_ID);
                inPutParams.Add("信用卡消费", dt2);
                // The service is resolved from the container on every save.
                IMemberHelperService creditInfoService = ContainerContext.Container.Resolve<IMemberHelperService>();
                //调用Service服务
                IDictionary<string, object> outPutParams = creditInfoService.AddCreditConsume(inPutParams);
                // A flag other than "1" reports the failure, returns a failed result in Tag and
                // closes the dialog.
                if (outPutParams[MessageType.消息返回标记].ToString() == "1")
                {
                    this.DialogResult = DialogResult.OK;
                    CYVATRA_FrmMsgBox.Show("保存成功！", "系统提示");
                    // ConsumedAmount carries the sum validated above, so the caller can use it
                    // without recomputing.
                    UIInvokeResult result = new UIInvokeResult(ReturnResult.Success, "保存成功") {ConsumedAmount = currentConsumedAmount};
                    this.Tag = result;
                    this.Close();
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(outPutParams[MessageType.用户提醒信息].ToString(), "系统提示");
                    this.Tag = new UIInvokeResult(ReturnResult.Fail, "保存失败");
                    this.Close();
                }
            }
            catch (Exception)
            {
                // Any exception here, including a failed service call, gives a Fail result and
                // closes the dialog.
                CYVATRA_FrmMsgBox.Show("保存失败，如果需要填写银行卡信息，请反结算主单据！", "系统提示");
                UIInvokeResult result = new UIInvokeResult(ReturnResult.Fail, "保存失败");
                this.Tag = result;
                this.Close();
            }
        }

        /// <summary>
        /// Cancel returns a Cancel result with an empty message, so callers can tell it apart from
        /// a failed save.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                UIInvokeResult result = new UIInvokeResult(ReturnResult.Cancel, string.Empty);
                this.Tag = result;
                this.Close();
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }
    }
}
