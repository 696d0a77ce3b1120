/*
 * Runs the finance data-access classes against a live database and checks their writes, their
 * refusals and the rows their queries return. Each test seeds its own rows under ids unique to
 * that test, calls the class under test, reads the result back, and clears its rows in a finally
 * block. Tests that use InTransaction or Execute leave data in the database until that cleanup
 * runs. Tests that open one DbTransaction themselves pass it to every call and read, and end with
 * Rollback, so they need no delete statements. Updates carry an UPDATE_CONTROL_ID read from the
 * current row, and a stale value is expected to raise ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.DataAccess.Common.Finance.DLRGathering;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.DataAccess.Vehicle.Finance.DLRFinance.Gathering;
using EVRILIO.DataAccess.Vehicle.Report;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;
using static EVRILIO.Tests.ConfiguredSqlTests;

namespace EVRILIO.Tests
{
    /// <summary>The finance jobs whose SQL stands in the config (专营店收款, 专营店销售收款单), through their 005 classes, against the database test.sh starts.</summary>
    public class ConfiguredSqlFinanceTests
    {
        /// <summary>
        /// Walks a gathering item through add, duplicate refusal, rename, optimistic-lock refusal
        /// and disabling, all under dealer D8811.
        /// </summary>
        [Fact]
        public void GatheringItemIsAddedRefusedTwiceRenamedAndDisabled()
        {
            DGatheringItem items = new DGatheringItem();
            try
            {
                // The first add's return value is the generated item code, which later steps use
                // to query, rename and disable that same item.
                string code = InTransaction(tran => items.AddGatheringItem(tran, Values("GATHERING_ITEM_NAME", "订金", "BUSINESS_TYPE", "VE", "DLR_ID", "D8811", "CAR_BRAND_CODE", "1", "CREATOR", "U001")));
                // A second item is added so the rename below has an existing name to collide with.
                InTransaction(tran => items.AddGatheringItem(tran, Values("GATHERING_ITEM_NAME", "尾款", "BUSINESS_TYPE", "VE", "DLR_ID", "D8811", "CAR_BRAND_CODE", "1", "CREATOR", "U001")));
                // Same name, business type, dealer and brand as the first add, so the add must be
                // refused with the duplicate-item message rather than create a second row.
                var twice = Assert.Throws<DataAccessException>(() => InTransaction(tran => items.AddGatheringItem(tran,
                    Values("GATHERING_ITEM_NAME", "订金", "BUSINESS_TYPE", "VE", "DLR_ID", "D8811", "CAR_BRAND_CODE", "1", "CREATOR", "U001"))));
                Assert.Equal("相同的收款项目已存在.", twice.Message);

                // The current UPDATE_CONTROL_ID is read from the stored row because the update
                // methods need it to match the row they change.
                DataRow row = Assert.Single(items.QueryGatheringItem(null, Values("GATHERING_ITEM_CODE", code)).Rows.Cast<DataRow>());
                Dictionary<string, string> item = Values("GATHERING_ITEM_CODE", code, "GATHERING_ITEM_NAME", "尾款", "BUSINESS_TYPE", "VE", "DLR_ID", "D8811", "CAR_BRAND_CODE", "1",
                    "MODIFIER", "U001", "UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString());
                // Renaming the first item to the second item's name must hit the same duplicate
                // check as an add, with the same message.
                Assert.Equal("相同的收款项目已存在.", Assert.Throws<DataAccessException>(() => InTransaction(tran => items.UpdateGatheringItem(tran, item))).Message);
                item["GATHERING_ITEM_NAME"] = "整车订金";
                // The update returns "1" as text. The same dictionary is kept, so it still carries
                // the control id read before this update.
                Assert.Equal("1", InTransaction(tran => items.UpdateGatheringItem(tran, item)));
                // Replaying the update with that now stale control id must raise
                // ConcurrencyException, and the name set above must stay.
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => items.UpdateGatheringItem(tran, item)));

                row = Assert.Single(items.QueryGatheringItem(null, Values("GATHERING_ITEM_CODE", code)).Rows.Cast<DataRow>());
                Assert.Equal("整车订金", row["GATHERING_ITEM_NAME"]);
                // Disabling needs a fresh control id, which is why the row is read again just
                // before.
                Assert.Equal("1", InTransaction(tran => items.UpdateGatheringItemState(tran, Values("GATHERING_ITEM_CODE", code, "IS_ENABLE", "0", "MODIFIER", "U001",
                    "UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString()))));
                // With IS_ENABLE "1" the list for the dealer holds only the second item, which
                // shows the disabled one is filtered out and the other is untouched.
                Assert.Equal(new object[] { "尾款" }, items.QueryGatheringItem(null, Values("DLR_ID", "D8811", "IS_ENABLE", "1")).Rows.Cast<DataRow>().Select(r => r["GATHERING_ITEM_NAME"]).ToArray());
            }
            finally
            {
                // These rows were written by separate transactions and are already saved, so they
                // have to be deleted here even when an assertion fails.
                Execute("delete from t_fi_db_gathering_item where dlr_id = 'D8811'");
            }
        }

        /// <summary>
        /// Covers pay types and their links to gathering items for dealer D8812: add, duplicate
        /// refusal, change, link, unlink and disable.
        /// </summary>
        [Fact]
        public void PayTypeIsAddedChangedAndPairedWithAGatheringItem()
        {
            DPayType payTypes = new DPayType();
            DGetheringPayRel pairs = new DGetheringPayRel();
            try
            {
                // The dictionary is passed straight to AddPayType. The duplicate attempt below
                // builds its own copy with the same values.
                Dictionary<string, string> payType = Values("PAY_TYPE_P_CODE", "1", "PAY_TYPE_C_CODE", "11", "PAY_TYPE_NAME", "现金", "DLR_ID", "D8812", "CAR_BRAND_CODE", "1", "CREATOR", "U001");
                string code = InTransaction(tran => payTypes.AddPayType(tran, payType));
                // Same parent code, child code, name, dealer and brand, so the second add must
                // fail with the duplicate pay type message.
                Assert.Equal("相同的付款方式已存在.", Assert.Throws<DataAccessException>(() => InTransaction(tran => payTypes.AddPayType(tran,
                    Values("PAY_TYPE_P_CODE", "1", "PAY_TYPE_C_CODE", "11", "PAY_TYPE_NAME", "现金", "DLR_ID", "D8812", "CAR_BRAND_CODE", "1", "CREATOR", "U001")))).Message);

                DataRow row = Assert.Single(payTypes.QueryPayType(null, Values("DLR_ID", "D8812")).Rows.Cast<DataRow>());
                // The code returned by AddPayType must be the PAY_TYPE_CODE stored on the row.
                Assert.Equal(code, row["PAY_TYPE_CODE"]);
                // The update changes the child code from 11 to 12 and the name. The next read
                // confirms both were stored.
                Assert.Equal("1", InTransaction(tran => payTypes.UpdatePayType(tran, Values("PAY_TYPE_CODE", code, "PAY_TYPE_P_CODE", "1", "PAY_TYPE_C_CODE", "12", "PAY_TYPE_NAME", "刷卡",
                    "DLR_ID", "D8812", "CAR_BRAND_CODE", "1", "IS_ENABLE", "1", "MODIFIER", "U001", "UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString()))));
                row = Assert.Single(payTypes.QueryPayType(null, Values("PAY_TYPE_CODE", code)).Rows.Cast<DataRow>());
                Assert.Equal(new object[] { "12", "刷卡" }, new[] { row["PAY_TYPE_C_CODE"], row["PAY_TYPE_NAME"] });

                // The pair uses gathering item code "0" with the new pay type code. No gathering
                // item row is seeded for it.
                Dictionary<string, string> pair = Values("DLR_ID", "D8812", "GATHERING_ITEM_CODE", "0", "PAY_TYPE_CODE", code, "CAR_BRAND_CODE", "1", "CREATOR", "U001");
                string pairCode = InTransaction(tran => pairs.AddGatheringPayRel(tran, pair));
                // Adding the same dealer, item and pay type pair again must be refused with the
                // duplicate mapping message.
                Assert.Equal("相同的对应信息已存在.", Assert.Throws<DataAccessException>(() => InTransaction(tran => pairs.AddGatheringPayRel(tran,
                    Values("DLR_ID", "D8812", "GATHERING_ITEM_CODE", "0", "PAY_TYPE_CODE", code, "CAR_BRAND_CODE", "1", "CREATOR", "U001")))).Message);
                row = Assert.Single(pairs.QueryGatheringPayRel(null, Values("PAY_TYPE_CODE", code)).Rows.Cast<DataRow>());
                Assert.Equal(pairCode, row["GATHERING_PAY_REL_CODE"]);
                // Disabling the link uses the control id read from the link row on the line
                // before.
                Assert.Equal("1", InTransaction(tran => pairs.UpdateGatheringPayRelState(tran, Values("DLR_ID", "D8812", "GATHERING_PAY_REL_CODE", pairCode, "IS_ENABLE", "0",
                    "MODIFIER", "U001", "UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString()))));
                // With IS_ENABLE "1" the disabled link must no longer appear for this pay type.
                Assert.Empty(pairs.QueryGatheringPayRel(null, Values("PAY_TYPE_CODE", code, "IS_ENABLE", "1")).Rows);

                row = Assert.Single(payTypes.QueryPayType(null, Values("PAY_TYPE_CODE", code)).Rows.Cast<DataRow>());
                // The pay type row is read again so its control id is current for the state
                // change.
                Assert.Equal("1", InTransaction(tran => payTypes.UpdatePayTypeState(tran, Values("PAY_TYPE_CODE", code, "IS_ENABLE", "0", "MODIFIER", "U001",
                    "UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString()))));
                // Querying without an IS_ENABLE filter still returns the disabled pay type, now
                // with IS_ENABLE "0".
                Assert.Equal("0", Assert.Single(payTypes.QueryPayType(null, Values("PAY_TYPE_CODE", code)).Rows.Cast<DataRow>())["IS_ENABLE"]);
            }
            finally
            {
                // Both tables are cleared by dealer id because the pay type and the link each went
                // into their own table.
                Execute("delete from t_fi_db_pay_type where dlr_id = 'D8812'");
                Execute("delete from t_fi_db_gathering_pay_rel where dlr_id = 'D8812'");
            }
        }

        /// <summary>
        /// Runs one point detail row through settle, refused second settle, reverse settle and mark
        /// sent.
        /// </summary>
        [Fact]
        public void PointDetailIsSettledReversedAndMarkedSent()
        {
            DPointDetail points = new DPointDetail();
            // read asserts that exactly one row exists and returns it, so each step sees the
            // latest state and control id.
            Func<DataRow> read = () => Assert.Single(points.QueryPointDetail(null, Values("POINT_DETAIL_ID", "PD8813")).Rows.Cast<DataRow>());
            // The row starts with balance state "0", send status "0" and control id C1, the values
            // the first update expects.
            Execute(@"insert into t_fi_bu_point_detail (point_detail_id, ic_card_no, amount, amount_money, send_status, is_dms_balance, balance_state, dlr_id, car_brand_code, creator, update_control_id)
                values ('PD8813', 'M0000001', 100, 10, '0', '1', '0', 'D8813', '1', 'U001', 'C1')");
            try
            {
                // The balance date is passed as text and read back below as a DateTime, so the
                // column must keep both the date and the time.
                Dictionary<string, string> balance = Values("POINT_DETAIL_ID", "PD8813", "MODIFIER", "U001", "BALANCE_MAN", "U001", "BALANCE_DATE", "2024-03-05 15:30:00", "UPDATE_CONTROL_ID", "C1");
                Assert.Equal("1", InTransaction(tran => points.UpdatePointDetail_Balance(tran, balance)));
                DataRow row = read();
                Assert.Equal(new object[] { "1", new DateTime(2024, 3, 5, 15, 30, 0) }, new[] { row["BALANCE_STATE"], row["BALANCE_DATE"] });

                // The control id is refreshed so the second settle reaches the already-settled
                // check and is not stopped by the lock check.
                balance["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                // A row whose balance state is already "1" must be refused with the
                // already-settled message.
                Assert.Equal("该记录已结算过.", Assert.Throws<DataAccessException>(() => InTransaction(tran => points.UpdatePointDetail_Balance(tran, balance))).Message);
                // UnBalance reuses the same dictionary and control id, because the refused settle
                // left the row unchanged.
                Assert.Equal("1", InTransaction(tran => points.UpdatePointDetail_UnBalance(tran, balance)));
                row = read();
                Assert.Equal("0", row["BALANCE_STATE"]);

                // The send status update takes only id, modifier and control id, and must set
                // SEND_STATUS to "1".
                Assert.Equal("1", InTransaction(tran => points.UpdatePointDetail_SendStatus(tran, Values("POINT_DETAIL_ID", "PD8813", "MODIFIER", "U001",
                    "UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString()))));
                Assert.Equal("1", read()["SEND_STATUS"]);
            }
            finally
            {
                Execute("delete from t_fi_bu_point_detail where point_detail_id = 'PD8813'");
            }
        }

        /// <summary>
        /// Applies each gathering order line update in order to one seeded line and checks the
        /// combined result at the end.
        /// </summary>
        [Fact]
        public void GatheringOrderLineIsRepaidSettledInvoicedCheckedAndVouchered()
        {
            DGatheringOrder orders = new DGatheringOrder();
            Func<DataRow> read = () => Assert.Single(orders.QueryGatheringOrderD(null, Values("GATHERING_ORDER_D_ID", "GD8814")).Rows.Cast<DataRow>());
            // line builds a fresh dictionary on every call, reading the current control id,
            // because each successful update makes the old id stale.
            Func<Dictionary<string, string>> line = () => Values("GATHERING_ORDER_D_ID", "GD8814", "MODIFIER", "U001", "UPDATE_CONTROL_ID", read()["UPDATE_CONTROL_ID"].ToString());
            // The line starts with pay type "1" and check, voucher and voucher check states all
            // "0".
            Execute(@"insert into t_fi_bu_gathering_order_d (gathering_order_d_id, gathering_order_id, pay_type, fact_received_amount, check_state, voucher_state, voucher_check_state, dlr_id, car_brand_code, creator, update_control_id)
                values ('GD8814', 'G8814', '1', 5000, '0', '0', '0', 'D8814', '1', 'U001', 'C1')");
            try
            {
                Dictionary<string, string> dic = line();
                // Changes the pay type from 1 to 2. The final row check confirms it.
                dic["PAY_TYPE"] = "2";
                Assert.Equal("1", InTransaction(tran => orders.UpdateGatheringOrderD_PayType(tran, dic)));

                dic = line();
                // Settlement amount 5000 equals the line's received amount, and bill number B001
                // must come back on the row.
                dic["BALANCE_AMOUNT"] = "5000"; dic["BALANCE_TYPE"] = "1"; dic["BALANCE_BILL_NO"] = "B001"; dic["BALANCE_BILL_TYPE"] = "1";
                Assert.Equal("1", InTransaction(tran => orders.UpdateGatheringOrderD_Balance(tran, dic)));

                dic = line();
                // The invoice date is text here and is expected back as a DateTime on the final
                // read.
                dic["BILL_TYPE"] = "1"; dic["INVOICE_DATE"] = "2024-03-05"; dic["BILL_AMOUNT"] = "5000"; dic["BILL_NO"] = "F001";
                Assert.Equal("1", InTransaction(tran => orders.UpdateGatheringOrderD_Invoice(tran, dic)));

                dic = line();
                // CHECK_EMP_NAME is set here, and the final row must show U002 with CHECK_STATE
                // "1".
                dic["CHECK_EMP_NAME"] = "U002";
                Assert.Equal("1", InTransaction(tran => orders.UpdateGatheringOrderD_Checked(tran, dic)));
                dic = line();
                dic["CHECK_EMP_NAME"] = "U002";
                // Once the line is checked, UpdateGatheringOrderD_CheckState must refuse to check
                // it again with its own message.
                Assert.Equal("已核对的收款明细不能重复核对", Assert.Throws<DataAccessException>(() => InTransaction(tran => orders.UpdateGatheringOrderD_CheckState(tran, dic))).Message);

                // Voucher check is tried before any voucher exists, and with voucher state still
                // "0" it must be refused.
                Assert.Equal("未转凭证的收款明细不能做转凭证核对", Assert.Throws<DataAccessException>(() => InTransaction(tran => orders.UpdateGatheringOrderD_VoucherCheck(tran, line()))).Message);
                // Marking the voucher first is what lets the voucher check below succeed.
                Assert.Equal("1", InTransaction(tran => orders.UpdateGatheringOrderD_Voucher(tran, line())));
                dic = line();
                dic["VOUCHER_CHECK_STATE"] = "1";
                Assert.Equal("1", InTransaction(tran => orders.UpdateGatheringOrderD_VoucherCheck(tran, dic)));

                DataRow row = read();
                // One read checks every field the steps above set. Amounts come back as decimals
                // (5000m) and the invoice date as a DateTime with no time part.
                Assert.Equal(new object[] { "2", 5000m, "B001", 5000m, "F001", new DateTime(2024, 3, 5), "1", "U002", "1", "1" },
                    new[] { row["PAY_TYPE"], row["BALANCE_AMOUNT"], row["BALANCE_BILL_NO"], row["BILL_AMOUNT"], row["BILL_NO"], row["INVOICE_DATE"],
                        row["CHECK_STATE"], row["CHECK_EMP_NAME"], row["VOUCHER_STATE"], row["VOUCHER_CHECK_STATE"] });
            }
            finally
            {
                Execute("delete from t_fi_bu_gathering_order_d where gathering_order_d_id = 'GD8814'");
            }
        }

        /// <summary>
        /// Adds a prepayment account and links a customer to it inside one transaction that is
        /// rolled back at the end.
        /// </summary>
        [Fact]
        public void PrepaymentAccountIsAddedWithItsCustomerAndReadBack()
        {
            DDLRCustAccount accounts = new DDLRCustAccount();
            // Every call and query below gets this transaction, so each sees the uncommitted rows
            // of the steps before it.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                // AddCollectAccount returns the new account id, which the customer link refers to.
                string id = accounts.AddCollectAccount(tran, Values("ACCOUNT_CODE", "YS8816", "ACCOUNT_TYPE", "1", "ACCOUNT_NAME", "张三预收款", "DLR_ID", "D8816", "CREATOR", "U001"));
                // A second account with the same ACCOUNT_CODE must be refused with the code-exists
                // message.
                Assert.Equal("账户编码已存在.", Assert.Throws<DataAccessException>(() => accounts.AddCollectAccount(tran,
                    Values("ACCOUNT_CODE", "YS8816", "ACCOUNT_TYPE", "1", "ACCOUNT_NAME", "张三预收款", "DLR_ID", "D8816", "CREATOR", "U001"))).Message);
                accounts.AddCollectCust(tran, Values("CUST_ID", "C8816", "CUST_NAME", "张三", "CUST_CLASS", "0", "ACCOUNT_ID", id, "DLR_ID", "D8816", "CREATOR", "U001"));
                // Querying the customer returns the link joined with the account's code, name and
                // balance. A new account is expected to read back a balance of 0m.
                DataRow row = Assert.Single(accounts.QueryCollectCust(tran, Values("CUST_ID", "C8816")).Rows.Cast<DataRow>());
                Assert.Equal(new object[] { id, "YS8816", "张三预收款", 0m, "张三" }, new[] { row["ACCOUNT_ID"], row["ACCOUNT_CODE"], row["ACCOUNT_NAME"], row["ACCOUNT_BALANCE"], row["CUST_NAME"] });
                // A customer that already has an account link must be refused a second one.
                Assert.Equal("该客户已关联预收款账户，不能重复关联.", Assert.Throws<DataAccessException>(() => accounts.AddCollectCust(tran,
                    Values("CUST_ID", "C8816", "CUST_NAME", "张三", "CUST_CLASS", "0", "ACCOUNT_ID", id, "DLR_ID", "D8816", "CREATOR", "U001"))).Message);
            }
            finally
            {
                // Rollback discards the account and the link, so no delete statements are needed.
                tran.Rollback();
            }
        }

        /// <summary>
        /// Lists a gathering order with the sum of the coupons used on it.
        /// </summary>
        [Fact]
        public void GatheringOrderIsListedWithTheCouponsItTook()
        {
            // Three coupon rows point at order code SK8817. Only two have isenable "1".
            Execute(@"insert into t_fi_bu_gathering_order (gathering_order_id, gathering_order_code, cust_name, gathering_amount, fact_received_amount, gatering_date, dlr_id, is_enable)
                values ('GO8817', 'SK8817', '张三', 5000, 4800, '2024-03-05', 'D8817', '1');
                insert into t_ve_bu_coupon_use (gathering_order_code, coupon_amount, isenable) values ('SK8817', 150, '1'), ('SK8817', 50, '1'), ('SK8817', 100, '0')");
            try
            {
                DataRow row = Assert.Single(new DGathering().QueryGatheringOrder(Values("DLR_ID", "D8817")).Rows.Cast<DataRow>());
                // COUPON_AMOUNT must be 150 + 50 = 200. The 100 coupon with isenable "0" is left
                // out, and the order amounts pass through unchanged.
                Assert.Equal(new object[] { "SK8817", 5000m, 4800m, 200m }, new[] { row["GATHERING_ORDER_CODE"], row["GATHERING_AMOUNT"], row["FACT_RECEIVED_AMOUNT"], row["COUPON_AMOUNT"] });
            }
            finally
            {
                // The coupon rows are deleted by order code because they carry no dealer id.
                Execute("delete from t_fi_bu_gathering_order where dlr_id = 'D8817'; delete from t_ve_bu_coupon_use where gathering_order_code = 'SK8817'");
            }
        }

        /// <summary>
        /// Sets a dealer's cash credit quota for one cash type and checks the change log and the
        /// stale control id refusal.
        /// </summary>
        [Fact]
        public void DealerCashCreditIsSetAndLogged()
        {
            // Two fund rows exist for the dealer, cash types 1 and 3, both with quota 1000 and
            // control id C1.
            Execute(@"insert into t_fi_nondlr (dlr_id, dlr_code) values ('D8815', 'D8815');
                insert into t_ve_db_dlr_oth_fund (dlr_fund_id, dlr_id, cash_type, car_brand_code, credit_quota, update_control_id) values ('F8815', 'D8815', '1', '1', 1000, 'C1'), ('F8816', 'D8815', '3', '1', 1000, 'C1')");
            try
            {
                // DLR_ACCOUNT_CODE "1" picks cash type 1, and DLR_UPDATE_CONTROL_ID must match the
                // fund row's C1 for the update to go through.
                Dictionary<string, string> credit = Values("DLR_ID", "D8815", "DLR_ACCOUNT_CODE", "1", "TRAN_AMOUNT", "5000", "USER_ID", "U001", "DLR_UPDATE_CONTROL_ID", "C1");
                Assert.True(InTransaction(tran => new DFundHandle_Vnn().UpdateDlrCreditLimitAmount(tran, credit)));
                DataTable fund = DBVairable.QueryDataByVairable("select cash_type, credit_quota from t_ve_db_dlr_oth_fund where dlr_id = 'D8815' order by cash_type", new Dictionary<string, string>(), "");
                // Ordered by cash type, the quotas must read 5000 then 1000, so only the type 1
                // row took the new amount.
                Assert.Equal(new object[] { 5000m, 1000m }, fund.Rows.Cast<DataRow>().Select(r => r["CREDIT_QUOTA"]).ToArray());
                DataTable log = DBVairable.QueryDataByVairable("select purcash_type_id, business_type, tran_amount from t_ve_bu_dlr_account_r_log where dlr_id = 'D8815'", new Dictionary<string, string>(), "");
                // Exactly one log row is written, with type id "1", business type
                // TMP_UPDATE_CreditLimit and the amount 5000.
                Assert.Equal(new object[] { "1", "TMP_UPDATE_CreditLimit", 5000m }, Assert.Single(log.Rows.Cast<DataRow>()).ItemArray);

                // The same dictionary still carries C1, which no longer matches, so a second call
                // must raise ConcurrencyException with the failed-update message.
                var stale = Assert.Throws<ConcurrencyException>(() => InTransaction(tran => new DFundHandle_Vnn().UpdateDlrCreditLimitAmount(tran, credit)));
                Assert.Equal("更新专营店现金信用额失败", stale.Message);
            }
            finally
            {
                Execute(@"delete from t_fi_nondlr where dlr_id = 'D8815'; delete from t_ve_db_dlr_oth_fund where dlr_id = 'D8815';
                    delete from t_ve_bu_dlr_account_r_log where dlr_id = 'D8815'");
            }
        }

        /// <summary>
        /// Exports invoice collections for a dealer, one row per collection, each with its own
        /// amount and sub-invoice count.
        /// </summary>
        [Fact]
        public void AccountVoucherExportListsEachCollectOnceWithItsOwnAmountAndCount()
        {
            // CRVD1 has two sub-invoices and total 100, CRVD2 one sub-invoice and total 300. Both
            // have status 40.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DRVD1', '甲店');
                insert into t_ve_bu_oth_inv_collect (oth_inv_collect_id, oth_inv_collect_no, dlr_id, astatus) values ('CRVD1', 'NRVD1', 'DRVD1', '40'), ('CRVD2', 'NRVD2', 'DRVD1', '40');
                insert into t_ve_bu_inv_collect_m (collect_invoice_m_id, collect_bill_no, total_money_all) values ('CRVD1', 'NRVD1', 100), ('CRVD2', 'NRVD2', 300);
                insert into t_ve_bu_oth_inv (oth_inv_id, oth_inv_collect_id, inv_oth_status) values ('ORVD1', 'CRVD1', 1), ('ORVD2', 'CRVD1', 1), ('ORVD3', 'CRVD2', 1)");
            try
            {
                DataTable dt = new DAccountVoucher().QueryDataExport(Values("DLR_ID", "DRVD1"));
                // Expected rows are CRVD1 with 100 and 2, then CRVD2 with 300 and 1. Counts go
                // through Convert.ToDecimal so the assertion does not depend on which numeric type
                // the count column has.
                Assert.Equal(new object[] { "CRVD1", 100m, 2m, "CRVD2", 300m, 1m },
                    dt.Rows.Cast<DataRow>().SelectMany(r => new[] { r["汇总结算编号"], r["汇总金额"], Convert.ToDecimal(r["汇总子单数量"]) }).ToArray());
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVD1'; delete from t_ve_bu_oth_inv_collect where dlr_id = 'DRVD1';
                    delete from t_ve_bu_inv_collect_m where collect_invoice_m_id in ('CRVD1', 'CRVD2'); delete from t_ve_bu_oth_inv where oth_inv_collect_id in ('CRVD1', 'CRVD2')");
            }
        }

        /// <summary>
        /// Exports held bills for a comma-separated list of dealers and checks that the due-date
        /// upper bound covers the whole end day.
        /// </summary>
        [Fact]
        public void BillHoldExportTakesTheDealerListAndEndsTheDueRangeAtTheEndDay()
        {
            // NRVD1 is due at 10:00 on the end day. NRVD2 is due at midnight of the next day and
            // has no send flag or voucher number.
            Execute(@"insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount, bill_due_date, sign_date, bill_state, send_flag, certificate_no) values
                ('BRVD1', 'NRVD1', 'DRVD2', 1000, '2024-03-05 10:00:00', '2024-03-01', '030006', '1', 'V1'),
                ('BRVD2', 'NRVD2', 'DRVD3', 2000, '2024-03-06 00:00:00', '2024-03-01', '030006', null, null)");
            try
            {
                DBillHoldQuery query = new DBillHoldQuery();
                // The two dealer ids in one DLR_ID string both apply, so both bills come back. The
                // numbers are sorted before comparing because row order is not checked.
                Assert.Equal(new object[] { "NRVD1", "NRVD2" }, query.QueryDataExport(Values("DLR_ID", "DRVD2,DRVD3")).Rows.Cast<DataRow>().Select(r => r["票据号码"]).OrderBy(n => n).ToArray());
                // With the end date set, the 10:00 bill on that day is kept and the bill at the
                // next midnight is dropped.
                DataRow row = Assert.Single(query.QueryDataExport(Values("DLR_ID", "DRVD2,DRVD3", "E_BILL_DUE_DATE", "2024-03-05")).Rows.Cast<DataRow>());
                // Send flag "1" must come out as the sent label, and certificate V1 as the
                // accounting voucher number.
                Assert.Equal(new object[] { "NRVD1", "已发送", "V1" }, new[] { row["票据号码"], row["是否已发送"], row["会计凭证号"] });
            }
            finally
            {
                Execute("delete from t_fi_bill_info where bill_info_id in ('BRVD1', 'BRVD2')");
            }
        }

        /// <summary>
        /// Reads one bill's details and checks how its endorsement-restriction flag is labelled.
        /// </summary>
        [Fact]
        public void BillInfoShowsATransferableBillAsTransferable()
        {
            // The lookup row of type VE0158 supplies the name for bill state SRVD1. The detail row
            // carries recite flag EM00.
            Execute(@"insert into t_fi_bill_detail (bill_detail_id, bill_no, bill_state, recite_flag) values ('BDRVD1', 'NRVD3', 'SRVD1', 'EM00');
                insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name) values ('VE0158', 'SRVD1', '持有')");
            try
            {
                DataTable dt = (DataTable)new DBillInfoQuery().QueryBillInfo(Values("BILL_NO", "NRVD3"))[StaticConstant.DT_RESULT];
                // QueryBillInfo returns a dictionary, and its table sits under
                // StaticConstant.DT_RESULT. Recite flag EM00 must read as the transferable label.
                Assert.Equal("可再转让", Assert.Single(dt.Rows.Cast<DataRow>())["禁止背书标识"]);
            }
            finally
            {
                Execute("delete from t_fi_bill_detail where bill_detail_id = 'BDRVD1'; delete from t_cyvatra_lookup_value where lookup_value_code = 'SRVD1'");
            }
        }

        /// <summary>
        /// Lists discounts and checks that each one names its own discount bank.
        /// </summary>
        [Fact]
        public void DiscountListNamesTheDiscountBankOfEachDiscount()
        {
            // Two bank rows exist, but the discount points only at HRVD1, so a join that matched
            // the wrong bank would show up as the other name.
            Execute(@"insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount) values ('BRVD4', 'NRVD4', 'DRVD4', 1000);
                insert into t_fi_discount (bill_discount_id, bill_info_id, accrual_bank, is_enable) values ('TRVD4', 'BRVD4', 'HRVD1', '1');
                insert into t_ve_bu_host_accountno (host_accountno_id, host_bank_name) values ('HRVD1', '甲银行'), ('HRVD2', '乙银行')");
            try
            {
                DataRow row = Assert.Single(new DBillLedger().QueryDiscount(Values("DLR_ID", "DRVD4")).Rows.Cast<DataRow>());
                // ACCRUAL_BANK_CN must be the name of HRVD1.
                Assert.Equal("甲银行", row["ACCRUAL_BANK_CN"]);
            }
            finally
            {
                Execute("delete from t_fi_bill_info where bill_info_id = 'BRVD4'; delete from t_fi_discount where bill_discount_id = 'TRVD4'; delete from t_ve_bu_host_accountno where host_accountno_id in ('HRVD1', 'HRVD2')");
            }
        }

        /// <summary>
        /// Cancels the grouping of a discount by its own id and checks that the bill goes back to
        /// its held state, all inside one rolled-back transaction.
        /// </summary>
        [Fact]
        public void DiscountIsUngroupedByItsOwnIdAndItsBillHeldAgain()
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                // The seed rows go through the same transaction, so the method under test sees
                // them before anything is committed.
                Gateway.Default.FromCustomSql(@"insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount, bill_state, update_control_id) values ('BRVD5', 'NRVD5', 'DRVD5', 1000, '330007', 'C1');
                    insert into t_fi_discount (bill_discount_id, bill_info_id, total_no, send_flag, is_enable, update_control_id) values ('TRVD5', 'BRVD5', 'ZRVD5', '0', '1', 'C1')").SetTransaction(tran).ExecuteNonQuery();
                // TOTAL_NO is passed empty, so the discount is found by BILL_DISCOUNT_ID and the
                // control id C1 given at seeding.
                IDictionary<string, object> done = new DBillLedger().DiscountGatherCancel(tran, Values("BILL_DISCOUNT_ID", "TRVD5", "UPDATE_CONTROL_ID", "C1", "USER_ID", "U001", "TOTAL_NO", ""));
                // Success is reported through the returned dictionary under MessageType.消息返回标记
                // with the value "1".
                Assert.Equal("1", done[MessageType.消息返回标记]);
                // The bill state must move from 330007 to 330006, read back through the same
                // transaction.
                Assert.Equal("330006", Gateway.Default.FromCustomSql("select bill_state from t_fi_bill_info where bill_info_id = 'BRVD5'").SetTransaction(tran).ToDataSet().Tables[0].Rows[0][0]);
            }
            finally
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Totals vehicle put-in invoices for a supplier code and confirms one invoice under an
        /// optimistic lock.
        /// </summary>
        [Fact]
        public void PutInInvoiceTotalsFilterBySupplierCodeAndCountEveryInvoice()
        {
            // Two check rows for supplier PRVD6, each with invoice amount 100, link through store
            // order lines to store orders with amounts 40 and 60.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DRVD6', '丙店');
                insert into t_fi_bu_car_in_check (car_in_check_id, dlr_id, instock_order_d_id, supplier_code, invoice_amount, fi_audit_statue, is_enable, update_control_id) values
                    ('KRVD1', 'DRVD6', 'SDRVD1', 'PRVD6', 100, '1', '1', 'C1'), ('KRVD2', 'DRVD6', 'SDRVD2', 'PRVD6', 100, '1', '1', 'C1');
                insert into t_ve_bu_in_store_order_d (in_store_d_id, in_store_id, vin, supply_id, is_enable) values ('SDRVD1', 'SRVD1', 'VRVD1', 'SUPRVD', '1'), ('SDRVD2', 'SRVD2', 'VRVD2', 'SUPRVD', '1');
                insert into t_ve_bu_in_store_order (in_store_id, in_store_amount, is_enable) values ('SRVD1', 40, '1'), ('SRVD2', 60, '1');
                insert into t_mdm_dlr_car (vin, is_enable) values ('VRVD1', '1'), ('VRVD2', '1')");
            try
            {
                DDLRBusinessCheck check = new DDLRBusinessCheck();
                // The put-in total must be 40 + 60 = 100 in a single summary row.
                Assert.Equal(100m, Assert.Single(check.QueryVehiclePutInInvoiceTotalAmount(Values("SUPPLIER_CODE", "PRVD6")).Rows.Cast<DataRow>())["IN_STORE_AMOUNT"]);
                // The invoice total must be 100 + 100 = 200, so every invoice is counted.
                Assert.Equal(200m, Assert.Single(check.QueryVehiclePutInInvoiceAmount(Values("SUPPLIER_CODE", "PRVD6")).Rows.Cast<DataRow>())["INVOICE_AMOUNT"]);

                Dictionary<string, string> confirm = Values("CAR_IN_CHECK_ID", "KRVD1", "INVOICE_AUDITOR", "U001", "INVOICE_AUDIT_STATUE", "1", "INVOICE_CODE", "F001", "INVOICE_AMOUNT", "100", "MODIFIER", "U001", "UPDATE_CONTROL_ID", "C1");
                // Confirming KRVD1 with control id C1 returns the int 1.
                Assert.Equal(1, InTransaction(tran => check.CheckVehiclePutInInvoiceOK(tran, confirm)));
                // Sending the same dictionary again with the old C1 must raise
                // ConcurrencyException.
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => check.CheckVehiclePutInInvoiceOK(tran, confirm)));
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVD6'; delete from t_fi_bu_car_in_check where dlr_id = 'DRVD6';
                    delete from t_ve_bu_in_store_order_d where in_store_d_id in ('SDRVD1', 'SDRVD2'); delete from t_ve_bu_in_store_order where in_store_id in ('SRVD1', 'SRVD2');
                    delete from t_mdm_dlr_car where vin in ('VRVD1', 'VRVD2')");
            }
        }

        /// <summary>
        /// Disables and re-enables a customer's prepayment link, then lists an account's
        /// sub-accounts without passing a status, all in one rolled-back transaction.
        /// </summary>
        [Fact]
        public void PrepaymentLinkIsDisabledAndEnabledAgainAndSubAccountsListedWithoutAStatus()
        {
            DDLRCustAccount accounts = new DDLRCustAccount();
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                string id = accounts.AddCollectAccount(tran, Values("ACCOUNT_CODE", "YSRVD7", "ACCOUNT_TYPE", "1", "ACCOUNT_NAME", "李四预收款", "DLR_ID", "DRVD7", "CREATOR", "U001"));
                accounts.AddCollectCust(tran, Values("CUST_ID", "CRVD7", "CUST_NAME", "李四", "CUST_CLASS", "0", "ACCOUNT_ID", id, "DLR_ID", "DRVD7", "CREATOR", "U001"));
                // The link's control id is forced to C1 so the first status change starts from a
                // known value.
                Gateway.Default.FromCustomSql("update t_fi_bu_collect_cust set update_control_id = 'C1' where cust_id = 'CRVD7'").SetTransaction(tran).ExecuteNonQuery();
                DataRow link = Assert.Single(accounts.QueryCollectCust(tran, Values("CUST_ID", "CRVD7")).Rows.Cast<DataRow>());
                // status reads the control id from the table each time it is called, so the second
                // change gets the id left by the first.
                Func<string, Dictionary<string, string>> status = state => Values("CUST_ACCOUNT_ID", link["CUST_ACCOUNT_ID"].ToString(), "IS_ENABLE", state, "MODIFIER", "U001",
                    "UPDATE_CONTROL_ID", Gateway.Default.FromCustomSql("select update_control_id from t_fi_bu_collect_cust where cust_id = 'CRVD7'").SetTransaction(tran).ToDataSet().Tables[0].Rows[0][0].ToString());
                Assert.Equal("1", accounts.UpdateCollectCustStatus(tran, status("0")));
                // Once disabled, the link drops out of QueryCollectCust.
                Assert.Empty(accounts.QueryCollectCust(tran, Values("CUST_ID", "CRVD7")).Rows);
                Assert.Equal("1", accounts.UpdateCollectCustStatus(tran, status("1")));
                // After re-enabling, the link is listed again.
                Assert.Single(accounts.QueryCollectCust(tran, Values("CUST_ID", "CRVD7")).Rows);

                // Only checks that a result object comes back when no status filter is given.
                Assert.NotNull(accounts.QueryCollectBalanceList(tran, Values("ACCOUNT_ID", id)));
            }
            finally
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Registers a numbered invoice batch, checks that leading zeros survive, and checks that
        /// an overlapping range is refused.
        /// </summary>
        [Fact]
        public void InvoiceBatchKeepsLeadingZerosAndRefusesARangeInsideAnother()
        {
            DDLRInvoice invoices = new DDLRInvoice();
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                // The range 00100 to 00199 is passed as text, and the add returns "1" as text.
                Assert.Equal("1", invoices.AddInvoiceInfo(tran, Values("REGISTER_DATE", "2024-03-05", "INVOICE_TYPE", "1", "DLR_ID", "DRVD8", "BEGIN_NO", "00100", "END_NO", "00199", "CREATOR", "U001")));
                DataTable batch = Gateway.Default.FromCustomSql(@"select m.next_invoice_no, d.invoice_no from t_fi_bu_invoice m join t_fi_bu_invoice_d d on d.invoice_id = m.invoice_id
                    where m.dlr_id = 'DRVD8' order by d.invoice_no").SetTransaction(tran).ToDataSet().Tables[0];
                // The next number and the first two detail numbers must read 00100, 00100 and
                // 00101, so the numbers are not stored or incremented as integers that would lose
                // the zeros.
                Assert.Equal(new object[] { "00100", "00100", "00101" }, new[] { batch.Rows[0]["NEXT_INVOICE_NO"], batch.Rows[0]["INVOICE_NO"], batch.Rows[1]["INVOICE_NO"] });
                // 00150 to 00160 lies inside the batch already stored, so the add must fail with
                // the invoice-number-exists message.
                Assert.Equal("新增的发票号已存在.", Assert.Throws<DataAccessException>(() => invoices.AddInvoiceInfo(tran,
                    Values("REGISTER_DATE", "2024-03-05", "INVOICE_TYPE", "1", "DLR_ID", "DRVD8", "BEGIN_NO", "00150", "END_NO", "00160", "CREATOR", "U001"))).Message);
            }
            finally
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Lists host account moves with no filters at all and checks that the account name is
        /// filled in.
        /// </summary>
        [Fact]
        public void HostFinanceListsAccountMovesWithoutAModule()
        {
            // The draft carries ARVD9 in car_brand_code, the same value as the account row's code,
            // and the test expects that account's name on the draft's row.
            Execute(@"insert into t_ve_bu_dlr_account_r_draft (dlr_account_r_draft_id, dlr_id, tran_amount, car_brand_code) values ('RRVD9', 'DRVD9', 50000, 'ARVD9');
                insert into t_ve_db_dlr_account (dlr_account_code, dlr_account_name, model_name) values ('ARVD9', '整车账户', 'VE')");
            try
            {
                // Values() with no pairs means no module or other filter. The row is picked out by
                // its ID because other data may be present.
                Assert.Equal("整车账户", new DHostFinance().QueryXX(Values()).Rows.Cast<DataRow>().Single(r => r["ID"].Equals("RRVD9"))["DLR_ACCOUNT_NAME"]);
            }
            finally
            {
                Execute("delete from t_ve_bu_dlr_account_r_draft where dlr_account_r_draft_id = 'RRVD9'; delete from t_ve_db_dlr_account where dlr_account_code = 'ARVD9'");
            }
        }

        /// <summary>
        /// Exports endorsements with the same holding-account filter the search uses.
        /// </summary>
        [Fact]
        public void EndorsementExportKeepsTheHoldingAccountFilterOfTheSearch()
        {
            // Two bills for the same dealer differ only in holding account, HA-001 and HA-002, and
            // each has an endorsement.
            Execute(@"insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount, bill_hold_account) values ('BRVD10', 'NRVD10', 'DRVD10', 1000, 'HA-001'), ('BRVD11', 'NRVD11', 'DRVD10', 2000, 'HA-002');
                insert into t_fi_endorsement (bill_endorsement_id, bill_info_id, endorser, is_enable) values ('ERVD10', 'BRVD10', '甲公司', '1'), ('ERVD11', 'BRVD11', '乙公司', '1')");
            try
            {
                DataTable dt = new DBillEndorserQuery().QueryOutData(Values("DLR_ID", "DRVD10", "BILL_HOLD_ACCOUNT", "001"));
                // The filter "001" must match only HA-001, so a part of the account number is
                // enough to select the bill.
                Assert.Equal("NRVD10", Assert.Single(dt.Rows.Cast<DataRow>())["票据号码"]);
            }
            finally
            {
                Execute("delete from t_fi_bill_info where dlr_id = 'DRVD10'; delete from t_fi_endorsement where bill_endorsement_id in ('ERVD10', 'ERVD11')");
            }
        }

        /// <summary>
        /// Exports bill history filtered by company code.
        /// </summary>
        [Fact]
        public void ShortQueryExportFiltersHistoryByCompanyCode()
        {
            // Two history bills for one dealer with company codes P100 and P200, each with an
            // accrual row.
            Execute(@"insert into t_fi_bill_info_his (bill_info_id, bill_no, dlr_id, amount, pv_comp_code, is_enable) values ('BRVD12', 'NRVD12', 'DRVD12', 1000, 'P100', '1'), ('BRVD13', 'NRVD13', 'DRVD12', 2000, 'P200', '1');
                insert into t_fi_accural (dlr_accrual_id, bill_info_id, is_enable) values ('URVD12', 'BRVD12', '1'), ('URVD13', 'BRVD13', '1')");
            try
            {
                DataTable dt = new DDlrShortQuery().QueryDataExport(Values("DLR_ID", "DRVD12", "PV_COMP_CODE", "P100"));
                // Filtering on P100 must keep NRVD12 only.
                Assert.Equal("NRVD12", Assert.Single(dt.Rows.Cast<DataRow>())["票据号码"]);
            }
            finally
            {
                Execute("delete from t_fi_bill_info_his where dlr_id = 'DRVD12'; delete from t_fi_accural where dlr_accrual_id in ('URVD12', 'URVD13')");
            }
        }

        /// <summary>
        /// Checks that the history export keeps a bill whose dealer has org type 2 when BILL_LIMITS
        /// is "2".
        /// </summary>
        [Fact]
        public void ShortQueryHistoryExportKeepsBillsOfDealersOfEveryOrgType()
        {
            // One dealer with org type "2" and one history bill with its accrual row.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, org_type) values ('DRVD14', '癸店', '2');
                insert into t_fi_bill_info_his (bill_info_id, bill_no, dlr_id, amount, is_enable) values ('BRVD14', 'NRVD14', 'DRVD14', 1000, '1');
                insert into t_fi_accural (dlr_accrual_id, bill_info_id, is_enable) values ('URVD14', 'BRVD14', '1')");
            try
            {
                // With BILL_LIMITS "2" the bill of the org type 2 dealer must still come out.
                DataTable dt = new DDlrShortQuery().QueryDataExport(Values("DLR_ID", "DRVD14", "BILL_LIMITS", "2"));
                Assert.Equal("NRVD14", Assert.Single(dt.Rows.Cast<DataRow>())["票据号码"]);
            }
            finally
            {
                Execute("delete from t_mdm_org_dlr where dlr_id = 'DRVD14'; delete from t_fi_bill_info_his where dlr_id = 'DRVD14'; delete from t_fi_accural where dlr_accrual_id = 'URVD14'");
            }
        }

        /// <summary>
        /// Checks that both the held-bill query and its export filter on a part of the holding bank
        /// name.
        /// </summary>
        [Fact]
        public void ShortQueryHeldBillsAndTheExportFilterByHoldingBank()
        {
            // Two held bills for one dealer, with different bank names that share no leading
            // character.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, org_type) values ('DRVD18', '子店', '1');
                insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount, bill_hold_bank, is_enable) values ('BRVD18', 'NRVD18', 'DRVD18', 1000, '甲银行', '1'), ('BRVD19', 'NRVD19', 'DRVD18', 2000, '乙银行', '1');
                insert into t_fi_accural (dlr_accrual_id, bill_info_id, is_enable) values ('URVD18', 'BRVD18', '1'), ('URVD19', 'BRVD19', '1')");
            try
            {
                // QueryData wraps its table under StaticConstant.DT_RESULT, while QueryDataExport
                // below returns the table directly.
                DataTable held = (DataTable)new DDlrShortQuery().QueryData(Values("DLR_ID", "DRVD18", "BILL_LIMITS", "1", "BILL_HOLD_BANK", "甲"))[StaticConstant.DT_RESULT];
                // The part of the name passed in must match the bank of BRVD18 only.
                Assert.Equal("NRVD18", Assert.Single(held.Rows.Cast<DataRow>())["BILL_NO"]);
                DataTable export = new DDlrShortQuery().QueryDataExport(Values("DLR_ID", "DRVD18", "BILL_HOLD_BANK", "甲"));
                // The export ignores BILL_LIMITS here, yet must apply the same bank filter and
                // return the same bill.
                Assert.Equal("NRVD18", Assert.Single(export.Rows.Cast<DataRow>())["票据号码"]);
            }
            finally
            {
                Execute("delete from t_mdm_org_dlr where dlr_id = 'DRVD18'; delete from t_fi_bill_info where dlr_id = 'DRVD18'; delete from t_fi_accural where dlr_accrual_id in ('URVD18', 'URVD19')");
            }
        }

        /// <summary>
        /// Checks that the trusteeship list sorts by the field named under the 排序字段 key.
        /// </summary>
        [Fact]
        public void BillTrusteeshipListFollowsTheSortFieldAsked()
        {
            // The bill with the higher number, NRVD15B, is inserted first, so insert order cannot
            // pass for a sort by number.
            Execute("insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount) values ('BRVD15', 'NRVD15B', 'DRVD15', 1000), ('BRVD15A', 'NRVD15A', 'DRVD15', 2000)");
            try
            {
                DataTable dt = new DBillLedger().QueryBillTrusteeship(null, Values("DLR_ID", "DRVD15", "排序字段", "BILL_NO"));
                // Sorting by BILL_NO puts NRVD15A before NRVD15B.
                Assert.Equal(new object[] { "NRVD15A", "NRVD15B" }, dt.Rows.Cast<DataRow>().Select(r => r["BILL_NO"]).ToArray());
            }
            finally
            {
                Execute("delete from t_fi_bill_info where dlr_id = 'DRVD15'");
            }
        }

        /// <summary>
        /// Checks that a receipt that already belongs to a total is not written again.
        /// </summary>
        [Fact]
        public void ReceiptThatIsTotalledIsNotRewritten()
        {
            // The receipt already has total number ZRVD16, and the bill is in state 430007.
            Execute(@"insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount, bill_state, update_control_id) values ('BRVD16', 'NRVD16', 'DRVD16', 1000, '430007', 'C1');
                insert into t_fi_receipt (bill_receipt_id, bill_info_id, total_no, send_flag, is_enable, update_control_id) values ('RRVD16', 'BRVD16', 'ZRVD16', '0', '1', 'C1')");
            try
            {
                // AddBillReceipt must raise ConcurrencyException for a bill whose receipt is
                // already totalled.
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => new DBillLedger().AddBillReceipt(tran,
                    Values("BILL_INFO_ID", "BRVD16", "GATHERING_DATE", "2024-03-05", "BANK_SERIAL_NO", "LS001", "USER_ID", "U001"))));
                // The failed call must leave the bill state at 430007.
                Assert.Equal("430007", Query("select bill_state from t_fi_bill_info where bill_info_id = 'BRVD16'").Rows[0][0]);
            }
            finally
            {
                Execute("delete from t_fi_bill_info where bill_info_id = 'BRVD16'; delete from t_fi_receipt where bill_receipt_id = 'RRVD16'");
            }
        }

        /// <summary>
        /// Imports a returned endorsement for the dealer whose bill came back, inside one
        /// rolled-back transaction.
        /// </summary>
        [Fact]
        public void ReturnedEndorsementIsImportedForTheDealerWhoseBillCameBack()
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                // The dealer row carries a sap_dlr_id alongside the bill, both seeded through the
                // test's own transaction.
                Gateway.Default.FromCustomSql(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, sap_dlr_id) values ('DRVD17', '丁店', 'SAP17');
                    insert into t_fi_bill_info (bill_info_id, bill_no, dlr_id, amount) values ('BRVD17', 'NRVD17', 'DRVD17', 1000)").SetTransaction(tran).ExecuteNonQuery();
                // EndorseImport returns the int 1 when the endorsement is written.
                Assert.Equal(1, new DBillLedger().EndorseImport(tran, Values("BILL_NO", "NRVD17", "BILL_INFO_ID", "BRVD17", "ENDORSER", "戊公司", "ENDORSEMENT_DATE", "2024-03-05",
                    "ENDORSEMENT_REASON", "背书退票", "USER_ID", "U001")));
                // The endorser must be stored on a t_fi_endorsement row that points at the bill,
                // read through the same transaction.
                Assert.Equal("戊公司", Gateway.Default.FromCustomSql("select endorser from t_fi_endorsement where bill_info_id = 'BRVD17'").SetTransaction(tran).ToDataSet().Tables[0].Rows[0][0]);
            }
            finally
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Lists invoice collections in a report, then filters the same collection through the
        /// balance query by account code.
        /// </summary>
        [Fact]
        public void CollectInvoiceReportListsTheCollectionsAndTheBalanceQueryFiltersThemByAccount()
        {
            // One collection row carries the dealer as both owner and applicant, a brand with its
            // own row, and account ARVD20.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DRVD20', '己店');
                insert into t_mdm_car_brand (car_brand_code, car_brand_cn) values ('BRVD20', '甲品牌');
                insert into t_ve_bu_inv_collect_m (collect_invoice_m_id, collect_bill_no, dlr_id, apply_dlr_id, car_brand_code, dlr_account_code, model_name, inv_amount)
                    values ('CRVD20', 'NRVD20', 'DRVD20', 'DRVD20', 'BRVD20', 'ARVD20', 'VE', 1000)");
            try
            {
                // The report's table sits under StaticConstant.DT_RESULT, and its one row must
                // carry the inv_amount of 1000.
                DataTable report = (DataTable)new DCollectInvoiceReport().QueryCollectInvoiceReport(Values("DLR_ID", "DRVD20"))[StaticConstant.DT_RESULT];
                Assert.Equal(1000m, Assert.Single(report.Rows.Cast<DataRow>())["INV_AMOUNT"]);
                // DLR_ACCOUNT_CODE ARVD20 matches the seeded collection, so its bill number comes
                // back.
                DataTable balance = new DCollectBalanceQuery().QueryCollectBalance(Values("DLR_ID", "DRVD20", "DLR_ACCOUNT_CODE", "ARVD20"));
                Assert.Equal("NRVD20", Assert.Single(balance.Rows.Cast<DataRow>())["COLLECT_BILL_NO"]);
            }
            finally
            {
                Execute("delete from t_mdm_org_dlr where dlr_id = 'DRVD20'; delete from t_mdm_car_brand where car_brand_code = 'BRVD20'; delete from t_ve_bu_inv_collect_m where collect_invoice_m_id = 'CRVD20'");
            }
        }

        /// <summary>
        /// Checks that a sale order with two detail lines counts as one order in the city
        /// distribution.
        /// </summary>
        [Fact]
        public void CityNewOrderDistributionCountsAnOrderOfTwoLinesOnce()
        {
            // The order ORVD21 has detail rows SDRVD21 and SDRVD22. A join on the detail lines
            // without grouping would count it twice.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DRVD21', '庚店');
                insert into t_ve_bu_sale_feat_report (sale_feat_id, dlr_id, sale_order_code, sale_order_date, pur_qty) values ('FRVD21', 'DRVD21', 'ORVD21', timestamp '2024-03-05 10:00:00', 1);
                insert into t_ve_bu_sale_order (sale_order_id, sale_order_code) values ('SRVD21', 'ORVD21');
                insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id) values ('SDRVD21', 'SRVD21'), ('SDRVD22', 'SRVD21')");
            try
            {
                // DLR_ID_LIST is passed with its own quotes, and ORDER_MONTH picks the month of
                // the feature report's sale date.
                DataTable dt = new DCityNewOrderDistribution().QueryCityNewOrder(Values("DLR_ID_LIST", "'DRVD21'", "ORDER_MONTH", "2024-03"));
                // COUNT must be 1, not 2, in the only row.
                Assert.Equal(1m, Assert.Single(dt.Rows.Cast<DataRow>())["COUNT"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVD21'; delete from t_ve_bu_sale_feat_report where sale_feat_id = 'FRVD21';
                    delete from t_ve_bu_sale_order where sale_order_id = 'SRVD21'; delete from t_ve_bu_sale_order_d where sale_order_id = 'SRVD21'");
            }
        }

        /// <summary>
        /// Counts car turns up to and including the end day, and checks that the export is limited
        /// to the user's dealers.
        /// </summary>
        [Fact]
        public void CarTurnSummaryCountsTheEndDayAndItsExportKeepsToTheUsersDealers()
        {
            // PDRVD22 was created at 15:00 on the end day and names PDRVD23 as its source. PDRVD23
            // has no source and no created date.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, org_type) values ('DRVD22', '辛店', '1');
                insert into t_ve_bu_pur_order (pur_order_id, pur_order_code, dlr_id) values ('PRVD22', 'NRVD22', 'DRVD22'), ('PRVD23', 'NRVD23', 'DRVD22');
                insert into t_ve_bu_pur_order_d (pur_order_d_id, pur_order_id, car_id, car_config_id, car_color_id, car_incolor_id, source_pur_order_d_id, created_date) values
                    ('PDRVD22', 'PRVD22', 'CRVD22', 'KRVD22', 'YRVD22', 'IRVD22', 'PDRVD23', timestamp '2024-03-05 15:00:00'), ('PDRVD23', 'PRVD23', 'CRVD23', 'KRVD22', 'YRVD22', 'IRVD22', null, null);
                insert into t_mdm_dlr_car (car_id, vin) values ('CRVD22', 'VRVD22'), ('CRVD23', 'VRVD23');
                insert into v_ve_base_cartypeconfig (car_config_id) values ('KRVD22');
                insert into v_ve_base_cartypeconfigcolor (car_config_id, car_color_id, car_incolor_id) values ('KRVD22', 'YRVD22', 'IRVD22');
                insert into t_mdm_car_color (car_color_id) values ('YRVD22'); insert into t_mdm_car_incolor (car_incolor_id) values ('IRVD22')");
            try
            {
                DDLRCarTurnReport report = new DDLRCarTurnReport();
                // TRUN_DATE_END is a bare day, so the 15:00 record has to fall inside it.
                DataTable summary = report.QueryDLRCarTurnReport_BaseSeries(Values("DLR_ID", "DRVD22", "TRUN_DATE_END", "2024-03-05"));
                // QTY must be 1 in a single row. Convert.ToInt32 makes the check independent of
                // the column's numeric type.
                Assert.Equal(1, Convert.ToInt32(Assert.Single(summary.Rows.Cast<DataRow>())["QTY"]));
                // Exporting by dealer must give one row, for purchase order NRVD22.
                Assert.Equal("NRVD22", Assert.Single(report.QueryDLRCarTurnReportForExcel(Values("DLR_ID", "DRVD22")).Rows.Cast<DataRow>())["采购单单号"]);
                // With a user id for which no dealer rows are set up here and no dealer id, the
                // export must return no rows.
                Assert.Empty(report.QueryDLRCarTurnReportForExcel(Values("USER_ID", "URVD22")).Rows);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVD22'; delete from t_ve_bu_pur_order where dlr_id = 'DRVD22'; delete from t_ve_bu_pur_order_d where pur_order_d_id in ('PDRVD22', 'PDRVD23');
                    delete from t_mdm_dlr_car where car_id in ('CRVD22', 'CRVD23'); delete from v_ve_base_cartypeconfig where car_config_id = 'KRVD22';
                    delete from v_ve_base_cartypeconfigcolor where car_config_id = 'KRVD22'; delete from t_mdm_car_color where car_color_id = 'YRVD22'; delete from t_mdm_car_incolor where car_incolor_id = 'IRVD22'");
            }
        }

        /// <summary>
        /// Checks that the sale return report filters on the car config id.
        /// </summary>
        [Fact]
        public void SaleReturnReportFiltersByCarConfig()
        {
            // The return row's VIN, config and color each have a matching master row so the
            // report's joins can find them.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DRVD25', '壬店');
                insert into t_ve_bu_sale_return_order (sale_order_retrun_id, vin, order_dlr_id, car_config_id, car_color_id) values ('RRVD25', 'VRVD25', 'DRVD25', 'KRVD25', 'YRVD25');
                insert into t_mdm_dlr_car (vin) values ('VRVD25'); insert into v_ve_base_cartypeconfig_mv (car_config_id) values ('KRVD25'); insert into t_mdm_car_color (car_color_id) values ('YRVD25')");
            try
            {
                // DLR_ID_LIST takes the id here without quotes, unlike the city order query above.
                DataTable dt = new DDLRReturnDetailReport().QuerySaleReturn(Values("DLR_ID_LIST", "DRVD25", "CAR_CONFIG_ID", "KRVD25"));
                // With CAR_CONFIG_ID KRVD25 the one return comes back with its VIN.
                Assert.Equal("VRVD25", Assert.Single(dt.Rows.Cast<DataRow>())["VIN"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVD25'; delete from t_ve_bu_sale_return_order where sale_order_retrun_id = 'RRVD25';
                    delete from t_mdm_dlr_car where vin = 'VRVD25'; delete from v_ve_base_cartypeconfig_mv where car_config_id = 'KRVD25'; delete from t_mdm_car_color where car_color_id = 'YRVD25'");
            }
        }
    }
}
