/*
 * Drives the payment screens the way a user would and checks their return values, the message-box
 * texts collected in messages, and database rows. The member-point tests serve an XML member book
 * from a DcrmServer on a local port. The SMS check-sync test uses a WxPayServer. Private controls
 * and handlers are reached by name through Field and Click. Dialogs scripts the modal forms that a
 * blocking call opens. Most tests that insert rows delete them in a finally block so that a rerun
 * finds the same data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BankFrontEnd;
using C1.Win.C1FlexGrid;
using EVRILIO.UI.Common;
using EVRILIO.UI.Common.DC;
using EVRILIO.UI.Common.Dialog;
using EVRILIO.UI.Common.TinyMsg;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>
    /// The pay dialogs as the screens that settle a bill open them: member points (PayFormHelper), credit cards
    /// (UICreditCardHelper), WeChat pay of SMS (FrmTinyMsgPay); the member card M0000001 of the signed-in dealer PV.
    /// </summary>
    public partial class ScreensTests
    {
        /// <summary>The card in the DCRM member book: password 123456 (DES under DcrmDesKey), not frozen.</summary>
        private const string MemberBook = "<Dcrm><Card IC_CARD_NO='M0000001' DLR_CODE='PV' PAY_PASSWORD='YN0XakI2bHw=' IS_FREEZING_CARD='1' PV_CAN_USE_POINT='300'"
            + " PV_POINT_LOWLIMIT='0' DLR_CAN_USE_POINT='800' DLR_POINT_LOWLIMIT='0' MEMBER_CARD_BALANCE='50' CARD_BALANCE_LOWLIMIT='0' END_DATE='2030-12-31' /></Dcrm>";

        /// <summary>
        /// Paying 200 of the 1000 bill in dealer points leaves 800 to collect, and one point detail
        /// row is produced.
        /// </summary>
        [Fact]
        public void MemberSignedInByPasswordPaysWithTheDealerPointsEntered()
        {
            // Disposing the server at the end of the using block releases port 18891 for the next
            // test that starts one.
            using (Dcrm(XElement.Parse(MemberBook)))
            {
                MemberOutInfo paid = Dialogs(() => PayFormHelper.showPayForm(MemberBill("101")),
                    login => { Field<Control>(login, "txtMemberPWD").Text = "123456"; Click(login, "btnOK_Click"); },
                    list => { C1FlexGrid grid = Field<C1FlexGrid>(list, "lyFlexGrid1"); grid[grid.Rows.Fixed + 1, "AMOUNT"] = 200; Click(list, "btnOK_Click"); });
                Assert.True(paid.Result, paid.ErroMsg);
                // The dealer money is the 200 entered, and the money to receive is 1000 − 200 =
                // 800.
                Assert.Equal(new[] { "200", "800" }, new[] { paid.DealerMoney, paid.ReceiveMoney });
                Assert.Equal("DLR", Assert.Single(paid.PointDetailOut.Rows.Cast<DataRow>())["POINT_CODE"]);
            }
            // An empty list shows that neither dialog raised a message box.
            Assert.Empty(messages);
        }

        [Fact]
        public void MemberPaymentIsRefusedForAnUnknownSceneAndAWrongPassword()
        {
            using (Dcrm(XElement.Parse(MemberBook)))
            {
                // Scene 999 is refused before any dialog opens, so this call needs no Dialogs
                // wrapper.
                Assert.Equal("当前场景不存在", PayFormHelper.showPayForm(MemberBill("999")).ErroMsg);
                MemberOutInfo refused = Dialogs(() => PayFormHelper.showPayForm(MemberBill("101")),
                    login => { Field<Control>(login, "txtMemberPWD").Text = "654321"; Click(login, "btnOK_Click"); Click(login, "btnCancel_Click"); });
                Assert.False(refused.Result);
            }
            Assert.Equal(new[] { "密码不正确，请重试" }, messages);
        }

        [Fact]
        public void SettlementTheMemberServiceMissedIsSentFirstAndOneItRefusesStopsThePayment()
        {
            // W40 has a main key (JS40) and W41 has none. This difference is what the two halves
            // of the test depend on.
            Execute("insert into t_fi_bu_member_waitbill (waitbill_id, scene_code, business_key, main_key, dlr_id, dlr_code) values ('W40', '101', 'RO40', 'JS40', 'HOST', 'PV'), ('W41', '101', 'RO41', null, 'HOST', 'PV')");
            try
            {
                XElement book = XElement.Parse(MemberBook);
                using (Dcrm(book))
                {
                    MemberEnterInfo bill = MemberBill("101");
                    bill.BusinessKey = "RO40";
                    Assert.Equal("", Dialogs(() => PayFormHelper.showPayForm(bill), login => Click(login, "btnCancel_Click")).ErroMsg);
                    // The server records what it received as a Balance element in the book, so the
                    // element's BALANCE_CODE proves that JS40 was sent.
                    Assert.Equal("JS40", (string)Assert.Single(book.Elements("Balance")).Attribute("BALANCE_CODE"));
                    // After it is sent, the waiting row for RO40 is no longer enabled, so it would
                    // not be sent again.
                    Assert.Equal(0, Count("select count(1) from t_fi_bu_member_waitbill where business_key = :U and is_enable = '1'", "RO40"));

                    bill.BusinessKey = "RO41";
                    // RO41's waiting row has no main key. It is refused with an error before any
                    // dialog opens, so no step is given.
                    Assert.Equal("存在异常结算单据，此次积分抵扣失败，请重试", PayFormHelper.showPayForm(bill).ErroMsg);
                }
            }
            finally
            {
                Execute("delete from t_fi_bu_member_waitbill where waitbill_id in ('W40', 'W41')");
            }
            Assert.Empty(messages);
        }

        [Fact]
        public void CreditCardSpendIsSavedForTheBillAndShownWhenItReopens()
        {
            try
            {
                // 300 is written into the first data row. This is within the 1000 trade amount
                // that CardBill sets.
                UIInvokeResult saved = Dialogs(() => UICreditCardHelper.InvokeCreditCardPaymentForm(CardBill("M0000001", "JS50")), pay =>
                {
                    C1FlexGrid grid = Field<C1FlexGrid>(pay, "lyFlexGrid1");
                    grid[grid.Rows.Fixed, "CONSUME_AMOUNT"] = 300m;
                    Click(pay, "btnSave_Click");
                });
                Assert.Equal(ReturnResult.Success, saved.Result);
                Assert.Equal(300, saved.ConsumedAmount);
                Assert.Equal(new[] { "保存成功！" }, messages);

                // The label is read inside the step because the form is already closed by the time
                // the call returns.
                string total = null;
                UIInvokeResult reopened = Dialogs(() => UICreditCardHelper.InvokeCreditCardPaymentForm(CardBill("M0000001", "JS50")),
                    pay => { total = Field<Control>(pay, "lblCurrentTotolValue").Text; Click(pay, "btnCancel_Click"); });
                Assert.Equal(ReturnResult.Cancel, reopened.Result);
                // On reopening, the saved 300 for JS50 is loaded as the current total, even though
                // this visit is cancelled.
                Assert.Equal(300m, decimal.Parse(total));
            }
            finally
            {
                // The saved spend is removed so that the next run does not start with JS50 already
                // at 300.
                Execute("delete from t_fi_bu_credit_consume where balance_order_code = 'JS50'");
            }
        }

        [Fact]
        public void CreditCardPaymentIsRefusedForAnUnknownCardAndASpendAboveTheTradeTotal()
        {
            // An unknown card is refused before the payment form is shown, so no dialog step is
            // needed.
            Assert.Equal("会员卡号M9无效", UICreditCardHelper.InvokeCreditCardPaymentForm(CardBill("M9", "JS51")).Message);
            UIInvokeResult refused = Dialogs(() => UICreditCardHelper.InvokeCreditCardPaymentForm(CardBill("M0000001", "JS51")), pay =>
            {
                C1FlexGrid grid = Field<C1FlexGrid>(pay, "lyFlexGrid1");
                // 1200 is above CardBill's CreditCardTradeAmount of 1000, so Save is refused with
                // a message. The form stays open, and the step then cancels it.
                grid[grid.Rows.Fixed, "CONSUME_AMOUNT"] = 1200m;
                Click(pay, "btnSave_Click");
                Click(pay, "btnCancel_Click");
            });
            Assert.Equal(ReturnResult.Cancel, refused.Result);
            Assert.Equal(new[] { "本次消费额之和不能大于银行卡交易总额 ！" }, messages);
            // The refused save wrote no consume rows for JS51.
            Assert.Equal(0, Count("select count(1) from t_fi_bu_credit_consume where balance_order_code = :U", "JS51"));
        }

        [Fact]
        public void SmsPayShowsTheQrCodeOfTheBillAndRecordsItsOrder()
        {
            try
            {
                // By the time Open returns, the form has built the QR image for the bill and
                // stored a pay record.
                using (FrmTinyMsgPay pay = Open(SmsPay("DX60")))
                {
                    Assert.NotNull(Field<PictureBox>(pay, "picQRCode").Image);
                }
                Assert.Empty(messages);
                // SmsPay puts the bill code into the business code, bill id and product id, and
                // the record is then found by wei_no = DX60.
                Assert.Equal(1, Count("select count(1) from t_cyvatra_wxpay_record where wei_no = :U and is_enable = '1'", "DX60"));
            }
            finally
            {
                Execute("delete from t_cyvatra_wxpay_record where busi_no = 'DX60'");
            }
        }

        [Fact]
        public void SmsPayOfAPaidBillIsRefused()
        {
            // These two rows make DX61 look paid: a pay record plus a wastebook entry with status
            // '1'.
            Execute("insert into t_cyvatra_wxpay_record (wei_no, busi_no, amount, jsonqrcode) values ('DX61', 'DX61', 100000, 'http://127.0.0.1:8892/wxpay/pay?product_id=DX61')");
            Execute("insert into t_cyvatra_wxpay_wastebook (pay_no, busi_no, status) values ('DX61', 'DX61', '1')");
            try
            {
                using (FrmTinyMsgPay pay = Open(SmsPay("DX61")))
                {
                    // Finding the bill already paid, the form shows the message and disposes
                    // itself instead of showing a code.
                    Assert.True(pay.IsDisposed);
                }
                Assert.Equal(new[] { "订单已经支付，请勿重复发起支付！" }, messages);
            }
            finally
            {
                Execute("delete from t_cyvatra_wxpay_record where busi_no = 'DX61'");
                Execute("delete from t_cyvatra_wxpay_wastebook where pay_no = 'DX61'");
            }
        }

        private static MemberEnterInfo MemberBill(string scene)
        {
            // The dealer and card match the Card element in MemberBook; a different card or dealer
            // code would not find the member.
            return new MemberEnterInfo { DlrId = "HOST", DlrCode = "PV", Ic_card_no = "M0000001", Scene = scene, ReceiveMoney = "1000", MaintainMoney = "0" };
        }

        private static CreditCardPaymentParams CardBill(string card, string bill)
        {
            return new CreditCardPaymentParams { DlrId = "HOST", DlrCode = "PV", MemberCardNo = card, CurrentSceneType = "SE001", BALANCE_ORDER_CODE = bill, CreditCardTradeAmount = 1000 };
        }

        private static FrmTinyMsgPay SmsPay(string bill)
        {
            return new FrmTinyMsgPay { CustName = "乘用车公司", BusinessCode = bill, BIIL_ID = bill, PRODUCT_ID = bill, PayMoney = "1000", GOODS_BODY = "短信充值", SENCE = "SE001", GatheringObjectCode = string.Empty };
        }

        /// <summary>
        /// Returns the started server, which the caller must dispose to stop it.
        /// </summary>
        private static DcrmServer Dcrm(XElement book)
        {
            DcrmServer server = new DcrmServer("http://127.0.0.1:18891/dcrm/", book);
            server.Start();
            return server;
        }

        /// <summary>
        /// Runs <paramref name="call"/>, which shows modal dialogs: each, as it opens, is handed to the next of <paramref name="steps"/>
        /// (all of them must be used); message boxes are answered and recorded.
        /// </summary>
        private T Dialogs<T>(Func<T> call, params Action<Form>[] steps)
        {
            // Steps are taken in queue order, so they must be listed in the order the dialogs
            // appear.
            Queue<Action<Form>> next = new Queue<Action<Form>>(steps);
            // The timer keeps ticking while a form stays open. Recording each handled form keeps a
            // step or an answer from being applied to it twice.
            HashSet<Form> seen = new HashSet<Form>();
            T result;
            using (Timer answer = new Timer { Interval = 100 })
            {
                answer.Tick += (s, e) =>
                {
                    // The open forms are copied first, because closing or opening forms during the
                    // loop would change the collection being enumerated.
                    foreach (Form open in new List<Form>(OpenForms()))
                    {
                        // Non-modal forms are left alone. So is any modal form already handled,
                        // because Add returns false for a form it already holds.
                        if (!open.Modal || !seen.Add(open)) continue;
                        if (open is CYVATRA_FrmMsgBox)
                        {
                            // Only label texts are kept, with leading '?', '×' and spaces trimmed,
                            // so that the assertions compare the bare message text.
                            foreach (Control c in open.Controls)
                                if (c is Label) messages.Add(c.Text.TrimStart('?', '×', ' '));
                            open.Close();
                        }
                        else if (next.Count > 0)
                        {
                            Action<Form> step = next.Dequeue();
                            // BeginInvoke runs the step on the form's message loop after this tick
                            // returns, instead of nesting it inside the timer handler.
                            open.BeginInvoke(new Action(() => step(open)));
                        }
                        else
                        {
                            // An unscripted dialog is recorded by type name and caption and then
                            // closed. Its entry makes any messages assertion fail.
                            messages.Add(open.GetType().Name + ": " + open.Text);
                            open.Close();
                        }
                    }
                };
                answer.Start();
                // The Windows Forms timer ticks on this thread inside the modal loops that call
                // starts, which is how a blocking ShowDialog still gets answered.
                result = call();
            }
            // A step left over means an expected dialog never appeared.
            Assert.Empty(next);
            return result;
        }

        [Fact]
        public void SmsAccountOfAnotherDealerEditedKeepsItsDealerAndDisablesThatDealersOther()
        {
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, is_enable) values ('DH39', 'H39', '账号店H39', '1')");
            // WX39 is disabled and WX39B is enabled for the same dealer. Enabling WX39 must
            // therefore meet the rule that a dealer has one enabled account.
            Execute("insert into t_cyvatra_db_weixin_set (weixin_set_id, wechatcode, wechatname, dlr_id, dlr_code, is_enable, is_delete, appid, appsecret, wechattoken, pay_account, pay_safety_key, dlr_phone, dlr_address, update_control_id)"
                + " values ('WX39', 'gh_39', '公众号39', 'DH39', 'H39', '0', '0', 'A39', 'S39', 'T39', 3939, 'K39', '039', '地址39', 'UC39'), ('WX39B', 'gh_39b', '旧号39', 'DH39', 'H39', '1', '0', 'B39', 'S39', 'T39', 3940, 'K39', '039', '地址39', 'UC39B')");
            try
            {
                DataRow row;
                using (FrmTinyMsgBaseUserSet list = Open(new FrmTinyMsgBaseUserSet()))
                {
                    Field<Control>(list, "txtPublicAccount").Text = "公众号39";
                    Click(list, "QueryBtn_Click");
                    row = Assert.Single(Field<VELTALIX.Framework.Controls.LYFlexGrid>(list, "lyFlexGrid_TinyMsgList").FetchData().Rows.Cast<DataRow>());
                }
                using (FrmSetAccountDetail detail = Open(new FrmSetAccountDetail { reDr = row, IsAdd = false }, true))
                {
                    Field<VELTALIX.Framework.Controls.LYCombox2>(detail, "com_Is_Enable").SelectedValue = "1";
                    Click(detail, "SaveBtn_Click");
                }
                // The confirmation names the other enabled account of dealer H39, and the success
                // message follows once it is accepted.
                Assert.Equal(new[] { "当前系统已存在状态为启用的公众号【旧号39】,如需继续保存，需将这些公众号重置为停用状态，确认要继续保存吗？", "修改成功！" }, messages);
                // WX39 keeps dealer DH39, because the edit was of another dealer's account and not
                // of the signed-in one.
                Assert.Equal(1, Count("select count(1) from t_cyvatra_db_weixin_set where weixin_set_id = 'WX39' and is_enable = '1' and dlr_id = :U", "DH39"));
                // Accepting the confirmation disabled the dealer's other account.
                Assert.Equal(1, Count("select count(1) from t_cyvatra_db_weixin_set where weixin_set_id = 'WX39B' and is_enable = :U", "0"));
            }
            finally
            {
                Execute("delete from t_cyvatra_db_weixin_set where weixin_set_id in ('WX39', 'WX39B')");
            }
        }

        [Fact]
        public void SmsPayCheckSyncSendsOnlyTheTickedPayment()
        {
            // The sync's service address is pointed at the local WxPayServer on port 18893.
            Execute("update t_cyvatra_sys_info set parameter_value = 'http://127.0.0.1:18893/wxpay/' where parameter_code = 'SYS_CYVATRA_WXPAY_CIP_URL'");
            Execute("insert into t_cyvatra_wxpay_record (unique_id, wei_no, busi_no, busi_type, dlr_id, dlr_wei_account, amount, status, begin_time, is_enable)"
                + " values ('WR29A', 'WN29A', 'BN29A', 'VE101', 'HOST', 'gh_pv', 500, '0', localtimestamp, '1'), ('WR29B', 'WN29B', 'BN29B', 'VE101', 'HOST', 'gh_pv', 600, '0', localtimestamp, '1')");
            using (WxPayServer server = new WxPayServer("http://127.0.0.1:18893/wxpay/"))
            using (FrmTinyMsgPayCheck screen = Open(new FrmTinyMsgPayCheck()))
            {
                server.Start();
                // Both orders are marked paid on the server, so only the ticked one reaching the
                // wastebook shows that selection matters.
                server.SetPaid("WN29A", "wx-buyer29", 500);
                server.SetPaid("WN29B", "wx-buyer29", 600);
                Field<Control>(screen, "TXT_BUSICODE").Text = "BN29";
                Click(screen, "QueryBtn_Click");
                DataTable rows = Field<VELTALIX.Framework.Controls.LYFlexGrid>(screen, "lyFlexGrid_PayList").FetchData();
                Assert.Equal(2, rows.Rows.Count);
                // The tick is set on the grid's data table row, not through the grid UI.
                rows.Select("WEI_NO = 'WN29A'")[0]["ISCHECK"] = 1;
                Click(screen, "BTN_REFURBISH_Click");
            }
            Assert.Equal(new[] { "同步成功！" }, messages);
            // Only WN29A was written to the wastebook; WN29B, paid but not ticked, was not.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_wxpay_wastebook where pay_no = :U", "WN29A"));
            Assert.Equal(0, Count("select count(1) from t_cyvatra_wxpay_wastebook where pay_no = :U", "WN29B"));
        }

        [Fact]
        public void PrepaymentTransferAmountChangedReplacesTheOldAmountInTheBalanceAndTheTotal()
        {
            // Both the account and its balance row start at 300. That is the limit each edit is
            // checked against.
            Execute("insert into t_fi_bu_collect_account (account_id, account_code, account_name, account_balance, dlr_id) values ('AA55', 'ACA55', '预收款A55', 300, 'HOST')");
            Execute("insert into t_fi_bu_collect_cust (cust_account_id, cust_id, cust_name, account_id, dlr_id) values ('CAA55', 'CUA55', '客户A55', 'AA55', 'HOST')");
            Execute("insert into t_fi_bu_collect_balance (balance_id, account_id, business_type, account_balance, dlr_id) values ('BA55', 'AA55', '1', 300, 'HOST')");
            IDictionary<string, string> input = new Dictionary<string, string> { { "Cust_ID", "CUA55" }, { "Gathering_Item_Code", "1" }, { "ShouldAmount", "1000" }, { "DLR_ID", "HOST" }, { "BillNo", "BILLA55" } };
            using (CYVATRA_PreGatherMoneyTransfer dialog = Open(new CYVATRA_PreGatherMoneyTransfer(input)))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(dialog, "lyFlexGrid1");
                int row = grid.Rows.Fixed;
                // 100, then 250 on the same row (within its 300), then 400, which is refused and cleared.
                foreach (string amount in new[] { "100", "250" })
                {
                    // BeforeEdit is raised before the value is written, with column index 4 passed
                    // as the edited cell, so the dialog sees the prior amount that AfterEdit
                    // replaces.
                    Click(dialog, "lyFlexGrid1_BeforeEdit", new RowColEventArgs(row, 4));
                    grid[row, "SHOULD_BALANCE"] = amount;
                    Click(dialog, "lyFlexGrid1_AfterEdit", new RowColEventArgs(row, 4));
                }
                Assert.Empty(messages);
                // 300 − 250 = 50, not 300 − 100 − 250. The second amount replaces the first rather
                // than adding to it.
                Assert.Equal("50", grid[row, "ACCOUNT_BALANCE"].ToString());
                Click(dialog, "lyFlexGrid1_BeforeEdit", new RowColEventArgs(row, 4));
                grid[row, "SHOULD_BALANCE"] = "400";
                Click(dialog, "lyFlexGrid1_AfterEdit", new RowColEventArgs(row, 4));
                // 400 exceeds 300, so the entry is refused and the balance goes back to the full
                // 300.
                Assert.Equal("300", grid[row, "ACCOUNT_BALANCE"].ToString());
                Click(dialog, "lyButtonSave_Click");
                // After the refused entry, nothing on the row is left to transfer, so saving
                // returns no rows and a zero amount.
                Assert.Empty(dialog.Result.Rows);
                Assert.Equal(0.0, dialog.Amount);
            }
            Assert.Equal(new[] { "该子帐户余额不足，请重新输入" }, messages);
        }

        [Fact]
        public void PrepaymentTransferQuitDeclinedKeepsTheDialogOpen()
        {
            IDictionary<string, string> input = new Dictionary<string, string> { { "Cust_ID", "CUA73" }, { "Gathering_Item_Code", "1" }, { "ShouldAmount", "1" }, { "DLR_ID", "HOST" } };
            using (CYVATRA_PreGatherMoneyTransfer dialog = Open(new CYVATRA_PreGatherMoneyTransfer(input)))
            {
                Field<Button>(dialog, "lyButtonQuit").PerformClick();
                Assert.Equal(new[] { "确定放弃么，所做操作将不会保存" }, messages);
                // DialogResult staying None shows that the quit was declined and the dialog kept
                // open.
                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }
        }
    }
}
