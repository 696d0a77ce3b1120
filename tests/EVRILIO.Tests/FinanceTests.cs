/*
 * Runs the finance data-access classes against a configured database: cash entry and bank
 * postings, the other-invoice apply, check, export and rollback steps, invoice express records,
 * and several report queries. The first tests pass a null transaction and expect argument errors
 * with exact messages. Most others either seed rows with Execute and delete the same keys in
 * finally, or do their inserts and calls inside RolledBack, which always undoes them. Query reads
 * through the same transaction, so it sees uncommitted test rows. The bank-record test commits its
 * postings, because its follow-up queries run outside any transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Threading;
using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.DataAccess.Common.Finance.DLRGathering;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.DataAccess.Vehicle.Finance.DLRFinance.Gathering;
using EVRILIO.DataAccess.Vehicle.Finance.DLRFinance.Refund;
using EVRILIO.DataAccess.Vehicle.Report;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;
using static EVRILIO.Tests.ConfiguredSqlTests;

namespace EVRILIO.Tests
{
    public class FinanceTests
    {
        [Fact]
        public void CashEntryIsRefusedWithoutOperatorBeforeAnyDatabaseWork()
        {
            DDLRCashEnter cash = new DDLRCashEnter();
            // The refusal comes with a null transaction and only DLR_ID given, and the exact
            // message text is asserted.
            var ex = Assert.Throws<DataAccessException>(() => cash.AddDlrAmountRecort(null, new Dictionary<string, string> { { "DLR_ID", "D1" } }));
            Assert.Equal("操作人为空，不合法", ex.Message);
        }

        [Fact]
        public void UnAuditNeedsTheCashBillThenTheOperator()
        {
            DDLRCashEnter cash = new DDLRCashEnter();
            // The checks run in order. With only USER_ID, the missing cash bill is reported first;
            // with only CASH_BILL_ID, the missing operator is reported.
            var noBill = Assert.Throws<DataAccessException>(() => cash.DlrUnAuditRecordHandle(null, new Dictionary<string, string> { { "USER_ID", "U1" } }));
            Assert.Equal("收款单ID字段为空", noBill.Message);
            var noUser = Assert.Throws<DataAccessException>(() => cash.DlrUnAuditRecordHandle(null, new Dictionary<string, string> { { "CASH_BILL_ID", "C1" } }));
            Assert.Equal("操作人字段为空", noUser.Message);
        }

        [Fact]
        public void BankRecordIsFoundByItsSerialThenPostedToTheDealerPartsAccount()
        {
            // Seeds transfer Y901 of 100 and dealer D904 with its org, PA view and brand rows.
            // These rows are committed and not removed afterwards.
            DBVairable.UpdateDataByVairable(@"insert into t_ifr_ve_fi_y2v_yq (y2v_yq_id, sendid, business_date, tran_amount, invuname, pv_account, bank_number, handle_flag, ifstatus, model_name, update_control_id)
                  values ('Y901', 'S901', date '2024-01-05', 100, '示例汽车销售服务有限公司', '6222000000000001', 'ICBC0901', '1', '0', 'PA', 'C1');
                insert into t_mdm_org_dlr (dlr_id, dlr_code, car_brand_code) values ('D904', 'D904', 'NISSAN');
                insert into v_cyvatra_dlr_org_pa (dlr_id, dlr_code) values ('D904', 'D904');
                insert into t_ve_db_purcash_brand (dlr_id, used_car_brand_code, car_brand_code, model_name) values ('D904', 'NISSAN', 'NISSAN', 'PA')", new Dictionary<string, string>(), "");
            DDLRCashEnter cash = new DDLRCashEnter();
            // The query's end date equals the transfer's own business date, and BANK_NUMBER gives
            // only the tail of the stored number. Single demands exactly one match.
            Dictionary<string, string> query = new Dictionary<string, string> { { StaticConstant.UNIQUE_FLAG, "" }, { "BUSINESS_DATE_BEG", "2024-01-01" }, { "BUSINESS_DATE_END", "2024-01-05" }, { "BANK_NUMBER", "0901" } };
            DataRow record = cash.QueryBankRecord(null, query).Rows.Cast<DataRow>().Single();

            // Passes the record's id, control id and amount back in; the test expects "1" under
            // MessageType.消息返回标记.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            Assert.Equal("1", cash.IncreaseAmountByBank(tran, new Dictionary<string, string> { { StaticConstant.UNIQUE_FLAG, "" }, { "CUST_TYPE", "A" }, { "DLR_ID", "D904" },
                { "DLR_ACCOUNT_CODE", "NISSAN" }, { "PURCASH_TYPE_ID", "1" }, { "USER_ID", "U001" }, { "USER_NAME", "admin" }, { "Y2V_YQ_ID", record["Y2V_YQ_ID"].ToString() },
                { "UPDATE_CONTROL_ID", record["UPDATE_CONTROL_ID"].ToString() }, { "TRAN_AMOUNT", record["TRAN_AMOUNT"].ToString() }, { "MODEL_NAME", "PA" }, { "TICKET_NO", "" } })[MessageType.消息返回标记]);
            // The commit is needed because QueryBankRecord and QueryDlrAccountByDlrID below run
            // without this transaction.
            tran.Commit();
            // Once posted, the record no longer matches the bank-record query.
            Assert.Empty(cash.QueryBankRecord(null, query).Rows);
            // The dealer's usable balance now holds the 100 just posted.
            Assert.Equal(100m, new DDLRAccountManage().QueryDlrAccountByDlrID(new Dictionary<string, string> { { "DLR_ID", "D904" } }).Rows[0]["CAN_USE_MONEY"]);

            // A transfer posted without a ticket number key at all is posted the same way.
            DBVairable.UpdateDataByVairable(@"insert into t_ifr_ve_fi_y2v_yq (y2v_yq_id, sendid, business_date, tran_amount, invuname, pv_account, bank_number, handle_flag, ifstatus, model_name, update_control_id)
                  values ('Y902', 'S902', date '2024-01-05', 50, '示例汽车销售服务有限公司', '6222000000000001', 'ICBC0902', '1', '0', 'PA', 'C2')", new Dictionary<string, string>(), "");
            // A second transfer of 50, posted the same way, brings the balance to 100 + 50 = 150.
            tran = Gateway.Default.BeginTransaction();
            Assert.Equal("1", cash.IncreaseAmountByBank(tran, new Dictionary<string, string> { { StaticConstant.UNIQUE_FLAG, "" }, { "CUST_TYPE", "A" }, { "DLR_ID", "D904" },
                { "DLR_ACCOUNT_CODE", "NISSAN" }, { "PURCASH_TYPE_ID", "1" }, { "USER_ID", "U001" }, { "USER_NAME", "admin" }, { "Y2V_YQ_ID", "Y902" },
                { "UPDATE_CONTROL_ID", "C2" }, { "TRAN_AMOUNT", "50" }, { "MODEL_NAME", "PA" } })[MessageType.消息返回标记]);
            tran.Commit();
            Assert.Equal(150m, new DDLRAccountManage().QueryDlrAccountByDlrID(new Dictionary<string, string> { { "DLR_ID", "D904" } }).Rows[0]["CAN_USE_MONEY"]);
        }

        /// <summary>Runs the work in a transaction that is rolled back when it ends.</summary>
        private static void RolledBack(Action<DbTransaction> work)
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                work(tran);
            }
            finally
            {
                // Rollback sits in finally, so it runs even when an assertion inside work throws,
                // and no seeded row persists.
                tran.Rollback();
            }
        }

        private static DataTable Query(DbTransaction tran, string sql)
        {
            // Runs the select inside the given transaction, so it sees rows inserted there but not
            // yet committed.
            return DBVairable.QueryDataByVairableWithTrans(sql, new Dictionary<string, string>(), "", tran);
        }

        [Fact]
        public void OtherCollectInvoicesAreFilteredBySeveralItems()
        {
            // Seeds three collects for dealer DF01, one per item from IF01 to IF03, all within the
            // queried range; finally deletes them by dealer.
            Execute(@"insert into t_ve_bu_oth_inv_collect (oth_inv_collect_id, oth_inv_collect_no, dlr_id, inv_oth_item_id, collect_invoice_date, is_enable)
                values ('FC01', 'HZF01', 'DF01', 'IF01', date '2024-03-05', '1'), ('FC02', 'HZF02', 'DF01', 'IF02', date '2024-03-05', '1'), ('FC03', 'HZF03', 'DF01', 'IF03', date '2024-03-05', '1')");
            try
            {
                // The item filter takes a comma list, so exactly the collects for IF01 and IF02
                // come back.
                DataTable dt = new DHostOthInv().QueryOtherCollectInvoice(null, Values("DLR_ID", "DF01", "INV_OTH_ITEM_ID", "IF01,IF02",
                    "COLLECT_INVOICE_DATE_BEG", "2024-03-01", "COLLECT_INVOICE_DATE_END", "2024-03-31"));
                Assert.Equal(new[] { "HZF01", "HZF02" }, dt.Rows.Cast<DataRow>().Select(r => r["OTH_INV_COLLECT_NO"].ToString()).OrderBy(n => n).ToArray());
                // DHostInvoice's version also takes a comma list of dealers, and it must return
                // the same two collects.
                dt = new DHostInvoice().QueryOtherCollectInvoice(null, Values("DLR_ID", "DF01,DF02", "INV_OTH_ITEM_ID", "IF01,IF02",
                    "COLLECT_INVOICE_DATE_BEG", "2024-03-01", "COLLECT_INVOICE_DATE_END", "2024-03-31"));
                Assert.Equal(new[] { "HZF01", "HZF02" }, dt.Rows.Cast<DataRow>().Select(r => r["OTH_INV_COLLECT_NO"].ToString()).OrderBy(n => n).ToArray());
            }
            finally
            {
                Execute("delete from t_ve_bu_oth_inv_collect where dlr_id = 'DF01'");
            }
        }

        [Fact]
        public void OtherInvoiceApplyEditKeepsTheNewPrice()
        {
            RolledBack(tran =>
            {
                // Seeds the invoice with quantity 1 at price 100, total 100, under control id C1.
                DBVairable.UpdateDataByVairableWithTrans(@"insert into t_ve_bu_oth_inv (inv_oth_id, inv_oth_no, dlr_id, inv_oth_num, price, inv_oth_sum, inv_oth_status, is_enable, update_control_id)
                    values ('FI02', 'NF02', 'DF02', 1, 100, 100, 1, '1', 'C1')", new Dictionary<string, string>(), "", tran);
                new DHostOthInv().UpdateOtherInvoiceApply(tran, new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "INV_OTH_ID", "FI02" },
                    { "INV_OTH_ITEM_ID", "IF02" }, { "INV_OTH_TYPE_ID", "TF02" }, { "INV_OTH_NO", "NF02" }, { "DLR_ID", "DF02" }, { "BEGIN_DATE", "2024-03-01" },
                    { "END_DATE", "2024-03-31" }, { "INV_OTH_NUM", "2" }, { "PRICE", "120" }, { "INV_OTH_SUM", "240" }, { "CAR_BRAND_CODE", "1" }, { "USER_ID", "U001" },
                    { "UPDATE_CONTROL_ID", "C1" } });
                // The edit to 2 × 120 = 240 must be stored in all three columns, which read back
                // as decimals.
                Assert.Equal(new object[] { 2m, 120m, 240m }, Query(tran, "select inv_oth_num, price, inv_oth_sum from t_ve_bu_oth_inv where inv_oth_id = 'FI02'").Rows[0].ItemArray);
            });
        }

        [Fact]
        public void OtherInvoiceBusinessCheckTakesKeysDecoratedWithHashes()
        {
            // Seeds a dealer, a purchase cash type, an other-fund balance of 1000 and invoice FI03
            // for 300. All are committed, and finally deletes each by its key.
            Execute(@"insert into t_fi_nondlr (dlr_id, dlr_code) values ('DF03', 'DF03');
                insert into t_mdm_org_dlr (dlr_id, dlr_code, old_dlr_id) values ('DF03', 'DF03', 'F03');
                insert into t_ve_db_purcash_type (purcash_type_id, purcash_type_name, fund_group, account_mark) values ('1', '现金', '1', '1');
                insert into t_ve_db_dlr_oth_fund (dlr_fund_id, dlr_id, cash_type, car_brand_code, remain_amount, update_control_id) values ('FF03', 'DF03', '1', '1', 1000, 'C1');
                insert into t_ve_db_other_sale_type (other_sale_type_id, other_sale_type_cn, is_enable) values ('TF03', '广告费', '1');
                insert into t_ve_bu_oth_inv (inv_oth_id, inv_oth_no, inv_oth_type_id, dlr_id, inv_oth_sum, car_brand_code, remark, inv_oth_status, is_enable, update_control_id)
                  values ('FI03', 'NF03', 'TF03', 'DF03', 300, '1', '广告费', 5, '1', 'C1')");
            try
            {
                RolledBack(tran =>
                {
                    // Every key is wrapped in # marks and must still be read under its plain name.
                    IDictionary<string, object> result = new DHostOthInv().BusinessCheckOtherInvoiceApply(tran,
                        Values("#INV_OTH_ID#", "FI03", "#UPDATE_CONTROL_ID#", "C1", "#USER_ID#", "U001", "#DLR_ACCOUNT_CODE#", "1"));
                    // Expects the result flag "1", the invoice id echoed back, and IS_DEDUCT as
                    // the integer 1.
                    Assert.Equal(new object[] { "1", "FI03", 1 }, new[] { result[MessageType.消息返回标记], result["INV_OTH_ID"], result["IS_DEDUCT"] });
                    // The invoice's 300 is taken from the fund: 1000 − 300 = 700. The transaction
                    // is then rolled back, so the committed balance stays 1000 until cleanup.
                    Assert.Equal(700m, Query(tran, "select remain_amount from t_ve_db_dlr_oth_fund where dlr_id = 'DF03'").Rows[0][0]);
                });
            }
            finally
            {
                Execute(@"delete from t_fi_nondlr where dlr_id = 'DF03'; delete from t_mdm_org_dlr where dlr_id = 'DF03'; delete from t_ve_db_purcash_type where purcash_type_id = '1';
                    delete from t_ve_db_dlr_oth_fund where dlr_id = 'DF03'; delete from t_ve_db_other_sale_type where other_sale_type_id = 'TF03'; delete from t_ve_bu_oth_inv where inv_oth_id = 'FI03'");
            }
        }

        [Fact]
        public void OtherCollectExportWithAStaleControlIdIsRefused()
        {
            RolledBack(tran =>
            {
                // The collect and the invoice both carry control id C2, while the call passes C1.
                DBVairable.UpdateDataByVairableWithTrans(@"insert into t_ve_bu_oth_inv_collect (oth_inv_collect_id, astatus, is_enable, update_control_id) values ('FC04', '30', '1', 'C2');
                    insert into t_ve_bu_oth_inv (inv_oth_id, oth_inv_collect_id, inv_oth_status, is_enable, update_control_id) values ('FI04', 'FC04', 30, '1', 'C2')", new Dictionary<string, string>(), "", tran);
                // The stale control id makes the export-status change throw ConcurrencyException.
                Assert.Throws<ConcurrencyException>(() => new DHostOthInv().UpOtherCollectInvExportStatus(tran, Values("OTH_INV_COLLECT_ID", "FC04", "UPDATE_CONTROL_ID", "C1", "USER_ID", "U001")));
            });
        }

        [Fact]
        public void OtherCollectRolledBackFromExportedKeepsItsInvoices()
        {
            RolledBack(tran =>
            {
                DBVairable.UpdateDataByVairableWithTrans(@"insert into t_ve_bu_oth_inv_collect (oth_inv_collect_id, astatus, is_enable, update_control_id) values ('FC41', '25', '1', 'C1');
                    insert into t_ve_bu_oth_inv (inv_oth_id, oth_inv_collect_id, inv_oth_status, is_enable, update_control_id) values ('FI41', 'FC41', 25, '1', 'C1')", new Dictionary<string, string>(), "", tran);
                new DHostOthInv().FinanceOtherInvoiceRollback(tran, Values("OTH_INV_COLLECT_ID", "FC41", "STATUS", "25", "UPDATE_CONTROL_ID", "C1", "USER_ID", "U001", "DLR_ACCOUNT_CODE", "1"));
                // After the rollback from status 25, invoice status reads as the decimal 20 and
                // collect status as the string "20", and the invoice stays attached to FC41.
                Assert.Equal(new object[] { 20m, "FC41", "20" }, Query(tran, @"select i.inv_oth_status, i.oth_inv_collect_id, c.astatus from t_ve_bu_oth_inv i, t_ve_bu_oth_inv_collect c
                    where i.inv_oth_id = 'FI41' and c.oth_inv_collect_id = 'FC41'").Rows[0].ItemArray);
            });
        }

        [Fact]
        public void OtherInvoiceRollbackWithAStaleControlIdIsRefused()
        {
            RolledBack(tran =>
            {
                // FI42 belongs to collect FC42, and FI43 stands alone with status 5; all three
                // rows carry C2.
                DBVairable.UpdateDataByVairableWithTrans(@"insert into t_ve_bu_oth_inv_collect (oth_inv_collect_id, astatus, is_enable, update_control_id) values ('FC42', '25', '1', 'C2');
                    insert into t_ve_bu_oth_inv (inv_oth_id, oth_inv_collect_id, inv_oth_status, is_enable, update_control_id) values ('FI42', 'FC42', 25, '1', 'C2'), ('FI43', null, 5, '1', 'C2')", new Dictionary<string, string>(), "", tran);
                DHostOthInv invoices = new DHostOthInv();
                // The call passes a stale C1 when rolling back by collect id, so it is refused.
                Assert.Throws<ConcurrencyException>(() => invoices.FinanceOtherInvoiceRollback(tran, Values("OTH_INV_COLLECT_ID", "FC42", "STATUS", "25", "UPDATE_CONTROL_ID", "C1", "USER_ID", "U001", "DLR_ACCOUNT_CODE", "1")));
                // It is also refused when rolling back the lone invoice by its own id.
                Assert.Throws<ConcurrencyException>(() => invoices.FinanceOtherInvoiceRollback(tran, Values("INV_OTH_ID", "FI43", "STATUS", "5", "UPDATE_CONTROL_ID", "C1", "USER_ID", "U001", "DLR_ACCOUNT_CODE", "1")));
            });
        }

        [Fact]
        public void InvoiceExpressIsAddedUnderItsCollectBillWhateverTheCulture()
        {
            // The committed master row links invoice FP05 to bill HZF05 and dealer DF05; finally
            // deletes it.
            Execute("insert into t_ve_bu_inv_collect_m (collect_invoice_m_id, collect_bill_no, apply_dlr_id, invoice_no, car_brand_code, is_enable) values ('FM05', 'HZF05', 'DF05', 'FP05', '1', '1')");
            // Saves the thread culture so finally can restore it for later tests on the same
            // thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A server on an English-US locale writes dates month first, with AM/PM.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                RolledBack(tran =>
                {
                    // The call is expected to return an empty string.
                    Assert.Equal("", new DInvoiceExpress().AddInvoiceExpress(tran, Values("INVOICE_NO", "FP05", "EXPRESS_NO", "KD05", "EXPRESS_DATE", "2024-03-05 18:30:00", "USER_ID", "U001")));
                    DataRow row = Assert.Single(Query(tran, "select collect_bill_no, dlr_id, express_date from t_ve_bu_invo_express where invoice_no = 'FP05'").Rows.Cast<DataRow>());
                    // The bill number and dealer are taken from the master row matched by invoice
                    // number. The date text is stored as 18:30 on the stated day, not misread
                    // under en-US.
                    Assert.Equal(new object[] { "HZF05", "DF05", new DateTime(2024, 3, 5, 18, 30, 0) }, row.ItemArray);
                });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Execute("delete from t_ve_bu_inv_collect_m where collect_invoice_m_id = 'FM05'");
            }
        }

        [Fact]
        public void SaleReceiveSubtotalKeepsOrdersLaterOnTheEndDay()
        {
            Execute(@"insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, sale_type_id, sale_order_date, dlr_id, is_enable) values ('FS06', 'XSF06', '1', timestamp '2024-03-05 18:00:00', 'DF06', '1');
                insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, sub_sale_order_code, pre_despoist, sale_order_state, dlr_id, is_enable) values ('FD06', 'FS06', 'XSF06-1', 2000, '01', 'DF06', '1')");
            try
            {
                // Start and end date are the same day, so the end date must cover the whole day
                // for the 18:00 order to count.
                Dictionary<string, string> endDay = Values("DLR_ID", "DF06", "SALE_ORDER_DATE_START", "2024-03-05", "SALE_ORDER_DATE_END", "2024-03-05");
                // The line's 2000 deposit appears as SHOULD_AMOUNT in the subtotal, and the order
                // is the single row in the detailed list.
                Assert.Equal(2000m, new DGathering().QuerySaleReceiveInfoSum(endDay).Rows[0]["SHOULD_AMOUNT"]);
                Assert.Single(((DataTable)new DGatheringOrder().QuerySaleReceiveInfo(endDay)[StaticConstant.DT_RESULT]).Rows);
            }
            finally
            {
                Execute("delete from t_ve_bu_sale_order where sale_order_id = 'FS06'; delete from t_ve_bu_sale_order_d where sale_order_d_id = 'FD06'");
            }
        }

        [Fact]
        public void RefundOfACustomerWithTwoIntentsIsListedOnce()
        {
            // Customer FC07 has two intents: FN07A, named on the order, and FN07B.
            Execute(@"insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, sale_type_id, cust_intent_id, dlr_id, is_enable) values ('FS07', 'XSF07', '2', 'FN07A', 'DF07', '1');
                insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, sub_sale_order_code, is_enable, created_date) values ('FD07', 'FS07', 'XSF07-1', '1', timestamp '2024-03-05 10:00:00');
                insert into t_ve_bu_sale_return_order (sale_order_retrun_id, sale_order_return_code, sale_order_d_id, buy_cust_id, sale_emp_id, sale_order_fee, return_state, is_enable)
                  values ('FR07', 'TDF07', 'FD07', 'FC07', 'FE07', 1000, '5', '1');
                insert into t_mdm_dlr_cust_info (dlr_cust_no, cust_name) values ('FC07', '张三');
                insert into t_mdm_org_employee (emp_id, emp_name) values ('FE07', '李四');
                insert into t_mdm_dlr_cust_intent (intent_cust_no, dlr_cust_no, ic_card_no) values ('FN07A', 'FC07', 'KF07A'), ('FN07B', 'FC07', 'KF07B')");
            try
            {
                // The refund must appear once, with the card of the order's own intent, KF07A,
                // rather than once per intent.
                DataRow row = Assert.Single(((DataTable)new DRefund().QuerySaleRefund(Values("DLR_ID", "DF07"))[StaticConstant.DT_RESULT]).Rows.Cast<DataRow>());
                Assert.Equal("KF07A", row["CUST_CARD_NO"]);
            }
            finally
            {
                Execute(@"delete from t_ve_bu_sale_order where sale_order_id = 'FS07'; delete from t_ve_bu_sale_order_d where sale_order_d_id = 'FD07';
                    delete from t_ve_bu_sale_return_order where sale_order_retrun_id = 'FR07'; delete from t_mdm_dlr_cust_info where dlr_cust_no = 'FC07';
                    delete from t_mdm_org_employee where emp_id = 'FE07'; delete from t_mdm_dlr_cust_intent where dlr_cust_no = 'FC07'");
            }
        }

        [Fact]
        public void FirstSpecialAdjustItemIsAdded()
        {
            RolledBack(tran =>
            {
                // Adds lookup item code 1 inside the rolled-back transaction, and a non-empty id
                // must come back.
                string id = new DSpecialAdjust().AddSpecialAdjustItem(tran, Values("LOOKUP_VALUE_CODE", "1", "LOOKUP_VALUE_NAME", "运费补差", "USER_ID", "U001"));
                Assert.False(string.IsNullOrEmpty(id));
                // Afterwards exactly one row of lookup type VE0175 exists, holding the given code
                // and name.
                Assert.Equal(new object[] { "1", "运费补差" }, Assert.Single(Query(tran, "select lookup_value_code, lookup_value_name from t_cyvatra_lookup_value where lookup_type_code = 'VE0175'").Rows.Cast<DataRow>()).ItemArray);
            });
        }

        [Fact]
        public void TransfersAreFilteredByCustomerName()
        {
            // Seeds two transfers on the same account, for 100 and 200, each with a send-flag row.
            Execute(@"insert into t_fi_bank_msg (electro_money_id, account_no, deal_date, amount, recipient_name) values ('FB09A', '6222F09', date '2024-03-05', 100, '甲公司'), ('FB09B', '6222F09', date '2024-03-05', 200, '乙公司');
                insert into t_fi_money_send (electro_money_id, system_code, send_flag) values ('FB09A', 'VE', 'Y'), ('FB09B', 'VE', 'Y')");
            try
            {
                // Filtering by recipient name keeps only the 100 transfer.
                DataRow row = Assert.Single(((DataTable)new DTransferAccountQuery().QueryData(Values("RECIPIENT_NAME", "甲公司"))[StaticConstant.DT_RESULT]).Rows.Cast<DataRow>());
                Assert.Equal(100m, row["AMOUNT"]);
            }
            finally
            {
                Execute("delete from t_fi_bank_msg where electro_money_id in ('FB09A', 'FB09B'); delete from t_fi_money_send where electro_money_id in ('FB09A', 'FB09B')");
            }
        }

        [Fact]
        public void OnLineDistributedDetailPageRuns()
        {
            // The paged query must run for PUR_STATUS 0 and report TOTAL_COUNT 0.
            Assert.Equal(0, new DOnLineDistributedDetail().QueryOnLineDistributedDetailDataPage(Values("PUR_STATUS", "0"))["TOTAL_COUNT"]);
        }

        [Fact]
        public void OleOrderCompareIsFilteredByColourAndDatesWithoutADealer()
        {
            // Seeds three order lines for one dealer: colours R1 and W1 inside the queried range,
            // and R1 again a month after it.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, car_brand_code, big_area_id, province_id) values ('FG10', '甲店', '1', 'FGA10', 'FGP10');
                insert into t_mdm_org_big_area (big_area_id, big_area_name) values ('FGA10', '华南'); insert into t_mdm_org_province (province_id, province_name) values ('FGP10', '广东');
                insert into t_mdm_car_color (car_color_id, car_color_code, car_color_name) values ('FGC1', 'R1', '红'), ('FGC2', 'W1', '白');
                insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, dlr_id, car_brand_code) values ('FGS10', 'XSFG10', 'FG10', '1');
                insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, car_config_id, car_color_id, first_gathering_date) values ('FGD1', 'FGS10', 'K1', 'FGC1', timestamp '2024-03-05 10:00:00'),
                  ('FGD2', 'FGS10', 'K1', 'FGC2', timestamp '2024-03-05 11:00:00'), ('FGD3', 'FGS10', 'K1', 'FGC1', timestamp '2024-04-05 10:00:00')");
            try
            {
                // Filters by colour code R1 and the date range, with no dealer given, and must
                // leave only the first line. The string values are copied into an object
                // dictionary for this method.
                IDictionary<string, object> page = new DOleOrderCompare().QueryOleOrderCompare(Values("CAR_BRAND_CODE", "1", "CAR_COLOR", "R1",
                    "CHA_START_DATE", "2024-03-01 00:00:00", "CHA_END_DATE", "2024-03-31 23:59:59").ToDictionary(p => p.Key, p => (object)p.Value));
                Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0), Assert.Single(((DataTable)page[StaticConstant.DT_RESULT]).Rows.Cast<DataRow>())["FIRST_GATHERING_DATE"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'FG10'; delete from t_mdm_org_big_area where big_area_id = 'FGA10'; delete from t_mdm_org_province where province_id = 'FGP10';
                    delete from t_mdm_car_color where car_color_id in ('FGC1', 'FGC2'); delete from t_ve_bu_sale_order where sale_order_id = 'FGS10'; delete from t_ve_bu_sale_order_d where sale_order_id = 'FGS10'");
            }
        }

        [Fact]
        public void NetStockIsCountedOnTheSecondLevelOutlet()
        {
            // FG20 is its own parent and FG21 is an outlet under it; the storage row belongs to
            // FG21.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, parent_dlr_id, comp_type) values ('FG20', '一网', 'FG20', 'D'), ('FG21', '二网', 'FG20', 'D');
                insert into v_cyvatra_org_brand_relation (dlr_id, car_brand_code, relation_type) values ('FG20', '1', '0');
                insert into v_ve_base_cartypeconfig_mv (car_config_id, car_series_code, base_series_code) values ('FGK20', 'S20', 'B20');
                insert into t_ve_daily_dlr_storage (dlr_id, car_config_id, car_brand_code) values ('FG21', 'FGK20', '1')");
            try
            {
                // Querying FG20 must count FG21's storage row on FG21's own line, with NUM "1"
                // under CHILD_NAME 二网.
                DataTable dt = new DNetStockStatistics().QueryNetStockStatistics(Values("SHOW_TYPE", "1", "IS_PARNET", "0", "DLR_ID", "FG20", "CAR_BRAND_CODE", "1"));
                Assert.Equal("1", dt.Rows.Cast<DataRow>().Single(r => r["CHILD_NAME"].ToString() == "二网")["NUM"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id in ('FG20', 'FG21'); delete from v_cyvatra_org_brand_relation where dlr_id = 'FG20';
                    delete from v_ve_base_cartypeconfig_mv where car_config_id = 'FGK20'; delete from t_ve_daily_dlr_storage where dlr_id = 'FG21'");
            }
        }

        [Fact]
        public void OtherCollectBalanceKeepsInvoicesCreatedLaterOnTheEndDay()
        {
            // Invoice FGI30 is created at 15:00 on the day later passed as the upper bound.
            Execute(@"insert into t_ve_bu_oth_inv_collect (oth_inv_collect_id, oth_inv_collect_no, dlr_id, is_enable) values ('FGC30', 'HZFG30', 'FG30', '1');
                insert into t_ve_bu_oth_inv (inv_oth_id, oth_inv_collect_id, created_date, is_enable) values ('FGI30', 'FGC30', timestamp '2024-03-05 15:00:00', '1')");
            try
            {
                // INV_CREATED_DATE_MAX names that same day, so the whole day must count, and
                // collect HZFG30 must be listed exactly once; the rows sit under #QUERYDATA#.
                DataTable dt = (DataTable)new DOtherCollectBalanceQuery().QueryOtherCollectBalance(Values("DLR_ID", "FG30", "INV_CREATED_DATE_MAX", "2024-03-05"))["#QUERYDATA#"];
                Assert.Equal("HZFG30", Assert.Single(dt.Rows.Cast<DataRow>())["OTH_INV_COLLECT_NO"]);
            }
            finally
            {
                Execute("delete from t_ve_bu_oth_inv_collect where oth_inv_collect_id = 'FGC30'; delete from t_ve_bu_oth_inv where inv_oth_id = 'FGI30'");
            }
        }
    }
}
