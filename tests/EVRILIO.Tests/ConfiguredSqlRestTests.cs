/*
 * Each test seeds the rows it needs with Execute and runs one data-access method, mostly inside
 * InTransaction, which hands back the method's result. It then reads the outcome with Query and,
 * in finally, deletes by the same ids whether or not the assertions pass. Seeded ids carry a
 * number of their own per test, such as 901 or 906. Values, from ConfiguredSqlTests, builds the
 * string dictionary these methods take from key, value arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.DataAccess.Vehicle.Report;
using EVRILIO.Tools;
using Xunit;
using static EVRILIO.Tests.ConfiguredSqlTests;

namespace EVRILIO.Tests
{
    /// <summary>The car config distribute modes, the purchase order confirm time ranges, adding to a dealer's credit and the business check of an other sales invoice, against the database test.sh starts.</summary>
    public class ConfiguredSqlRestTests
    {
        [Fact]
        public void CarConfigDistributeModesAreSavedInOneBlockAndCompared()
        {
            // Two configs of series S901 under brand B901, both at mode 0 with update control C1.
            Execute(@"insert into v_ve_base_cartypeconfig (car_brand_code, car_series_id, car_config_id, car_config_code) values ('B901', 'S901', 'CC901', 'C901'), ('B901', 'S901', 'CC902', 'C902');
                insert into t_ve_db_carconfig_dismode (carconfig_dismode_id, car_config_id, distribute_mode, update_control_id) values ('DM901', 'CC901', '0', 'C1'), ('DM902', 'CC902', '0', 'C1')");
            try
            {
                DCarAssign assign = new DCarAssign();
                DataTable modes = new DataTable();
                foreach (string column in new[] { "CAR_CONFIG_ID", "DISTRIBUTE_MODE", "CAR_CONFIG_IDS", "DISTRIBUTE_MODES", "CAR_SERIES_ID", "USER_ID" })
                    modes.Columns.Add(column);
                // One row carries the whole block: CC901 is asked to move to mode 1, and the group
                // is given as CAR_CONFIG_IDS CC901,CC902 with DISTRIBUTE_MODES 1,0, so CC902 stays
                // at 0.
                modes.Rows.Add("CC901", "1", "CC901,CC902", "1,0", "S901", "U001");
                // SaveAssignMode takes an object dictionary here, so the DataTable travels inside
                // it under its own key, next to an empty unique flag.
                InTransaction(tran => { assign.SaveAssignMode(tran, new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "#AssignModeConfigViaBaseSeries#", modes } }); });

                Assert.Equal("1", assign.QueryAssignModeToStr(null, Values("CAR_CONFIG_ID", "CC901")));
                Assert.Equal("0", assign.QueryAssignModeToStr(null, Values("CAR_CONFIG_ID", "CC902")));
                // After the save the two configs hold 1 and 0, so both the group check and the
                // pairwise check report them unequal.
                Assert.False(assign.CheckCarAssignModeGroupEqual(null, Values("CAR_BRAND_CODE", "B901", "CAR_CONFIG_IDS", "CC901,CC902")));
                Assert.False(assign.CheckCarAssignModeEqual(null, Values("CAR_BRAND_CODE", "B901", "CAR_CONFIG_ID", "CC901", "RP_CAR_CONFIG_ID", "CC902")));
                // The saving user is written as the modifier.
                Assert.Equal("U001", Query("select modifier from t_ve_db_carconfig_dismode where car_config_id = 'CC901'").Rows[0][0]);
            }
            finally
            {
                Execute("delete from v_ve_base_cartypeconfig where car_brand_code = 'B901'; delete from t_ve_db_carconfig_dismode where carconfig_dismode_id in ('DM901', 'DM902')");
            }
        }

        [Fact]
        public void CarConfigConfirmRangeIsAddedAndAnEditMovesTheOldOneToTheLog()
        {
            // Nothing is seeded; finally removes the range and its log rows for dealer D901.
            try
            {
                DPurchaseOrderConfirmConfigure confirm = new DPurchaseOrderConfirmConfigure();
                // A confirm window from 1 to 20 May and a limit window from 21 to 31 May, for one
                // car config of dealer D901.
                Dictionary<string, string> range = Values("BASE_SERIES_ID", "BS901", "CAR_CONFIG_ID", "CC903", "SMALL_CAR_TYPE_ID", "ST901", "DLR_ID", "D901", "CAR_BRAND_CODE", "B902",
                    "COMFIRM_BEGIN_DATE", "2024-05-01 08:00:00", "COMFIRM_END_DATE", "2024-05-20 18:00:00", "LIMIT_BEGIN_DATE", "2024-05-21 00:00:00",
                    "LIMIT_END_DATE", "2024-05-31 23:59:59", "IS_ENABLE", "1", "USER_ID", "U001");
                Assert.Equal("1", InTransaction(tran => confirm.SavePurOrderDurationViaCarConfig(tran, range))[MessageType.消息返回标记]);
                // Exactly one row is stored; saving through a car config gives set mode 1, and the
                // end date keeps its 18:00 time.
                DataRow row = Assert.Single(Query("select inordertime_set_id, set_mode, comfirm_end_date, update_control_id from t_ve_db_inordertime_set where dlr_id = 'D901'").Rows.Cast<DataRow>());
                Assert.Equal(new object[] { "1", new DateTime(2024, 5, 20, 18, 0, 0) }, new[] { row["SET_MODE"], row["COMFIRM_END_DATE"] });

                // The edit moves the confirm end to 25 May and carries the stored row's id and
                // update control id.
                Dictionary<string, string> edit = new Dictionary<string, string>(range) { ["COMFIRM_END_DATE"] = "2024-05-25 18:00:00",
                    ["INORDERTIME_SET_ID"] = row["INORDERTIME_SET_ID"].ToString(), ["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString() };
                // Each call gets its own copy of edit, so the second call below still sends the
                // original update control id even if the method changes its argument.
                InTransaction(tran => { confirm.UpdatePurOrderDuration(tran, new Dictionary<string, string>(edit)); });
                Assert.Equal(new DateTime(2024, 5, 25, 18, 0, 0), Assert.Single(Query("select comfirm_end_date from t_ve_db_inordertime_set where dlr_id = 'D901'").Rows.Cast<DataRow>())[0]);
                // The edit leaves one log row for the dealer, holding the id of the row it
                // changed.
                Assert.Equal(row["INORDERTIME_SET_ID"], Assert.Single(Query("select inordertime_set_id from t_ve_db_inordertime_set_log where dlr_id = 'D901'").Rows.Cast<DataRow>())[0]);
                // Repeating the edit with the update control id read before the first update is
                // rejected with ConcurrencyException.
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => { confirm.UpdatePurOrderDuration(tran, new Dictionary<string, string>(edit)); }));
            }
            finally
            {
                Execute("delete from t_ve_db_inordertime_set where dlr_id = 'D901'; delete from t_ve_db_inordertime_set_log where dlr_id = 'D901'");
            }
        }

        [Fact]
        public void DealerCashCreditIsAddedUnderTheFundRowLock()
        {
            // One fund row for dealer D902, cash type 1, brand 1, with a credit quota of 1000.
            Execute(@"insert into t_fi_nondlr (dlr_id, dlr_code) values ('D902', 'D902');
                insert into t_ve_db_dlr_oth_fund (dlr_fund_id, dlr_id, cash_type, car_brand_code, credit_quota, update_control_id) values ('F902', 'D902', '1', '1', 1000, 'C1')");
            try
            {
                // AddDlrCreditLimitAmount returns true and adds TRAN_AMOUNT 500 to the seeded
                // quota: 1000 + 500 = 1500.
                Assert.True(InTransaction(tran => new DFundHandle_Vnn().AddDlrCreditLimitAmount(tran, Values("DLR_ID", "D902", "DLR_ACCOUNT_CODE", "1", "CAR_BRAND_CODE", "1",
                    "CASH_TYPE", "1", "TRAN_AMOUNT", "500", "USER_ID", "U001"))));
                Assert.Equal(1500m, Query("select credit_quota from t_ve_db_dlr_oth_fund where dlr_id = 'D902'").Rows[0][0]);
                DataTable log = Query("select business_type, tran_amount from t_ve_bu_dlr_account_r_log where dlr_id = 'D902'");
                // Exactly one account log row records the change, typed TMP_ADD_CreditLimit with
                // the added 500.
                Assert.Equal(new object[] { "TMP_ADD_CreditLimit", 500m }, Assert.Single(log.Rows.Cast<DataRow>()).ItemArray);
            }
            finally
            {
                Execute(@"delete from t_fi_nondlr where dlr_id = 'D902'; delete from t_ve_db_dlr_oth_fund where dlr_id = 'D902';
                    delete from t_ve_bu_dlr_account_r_log where dlr_id = 'D902'");
            }
        }

        [Fact]
        public void OtherInvoiceBusinessCheckDeductsItsSumFromTheDealerCash()
        {
            // Dealer D903 has 1000 remaining in cash type 1, brand 1, and an other invoice OI903
            // of 300 in status 5 with update control C1.
            Execute(@"insert into t_fi_nondlr (dlr_id, dlr_code) values ('D903', 'D903');
                insert into t_mdm_org_dlr (dlr_id, dlr_code, old_dlr_id) values ('D903', 'D903', '903');
                insert into t_ve_db_purcash_type (purcash_type_id, purcash_type_name, fund_group, account_mark) values ('1', '现金', '1', '1');
                insert into t_ve_db_dlr_oth_fund (dlr_fund_id, dlr_id, cash_type, car_brand_code, remain_amount, update_control_id) values ('F903', 'D903', '1', '1', 1000, 'C1');
                insert into t_ve_bu_oth_inv (inv_oth_id, inv_oth_no, dlr_id, inv_oth_sum, car_brand_code, remark, inv_oth_status, update_control_id) values ('OI903', 'N903', 'D903', 300, '1', '广告费', 5, 'C1')");
            try
            {
                // Arguments go in as #NAME# keys, and the update control id sent matches the
                // invoice's C1.
                IDictionary<string, object> result = InTransaction(tran => new DHostInvoice().BusinessCheckOtherInvoiceApply(tran,
                    Values("#INV_OTH_ID#", "OI903", "#UPDATE_CONTROL_ID#", "C1", "#USER_ID#", "U001", "#CAR_BRAND_CODE#", "1")));
                Assert.Equal("1", result[MessageType.消息返回标记]);
                // Passing the check moves the invoice from status 5 to 14. It takes the 300 from
                // the dealer's remaining cash, 1000 - 300 = 700, and logs it as OTHOUT linked to
                // OI903.
                Assert.Equal(14m, Query("select inv_oth_status from t_ve_bu_oth_inv where inv_oth_id = 'OI903'").Rows[0][0]);
                Assert.Equal(700m, Query("select remain_amount from t_ve_db_dlr_oth_fund where dlr_id = 'D903'").Rows[0][0]);
                Assert.Equal(300m, Query("select tran_amount from t_ve_bu_dlr_account_r_log where dlr_id = 'D903' and business_type = 'OTHOUT' and link_order_id = 'OI903'").Rows[0][0]);
            }
            finally
            {
                // Cleanup also removes the cash type row seeded above and any
                // ls_t_vorg_dealeraccount_r row keyed by the invoice id.
                Execute(@"delete from t_fi_nondlr where dlr_id = 'D903'; delete from t_ve_db_dlr_oth_fund where dlr_id = 'D903';
                    delete from t_ve_bu_dlr_account_r_log where dlr_id = 'D903'; delete from t_ve_bu_oth_inv where inv_oth_id = 'OI903';
                    delete from t_mdm_org_dlr where dlr_id = 'D903'; delete from t_ve_db_purcash_type where purcash_type_id = '1'; delete from ls_t_vorg_dealeraccount_r where sc_id = 'OI903'");
            }
        }

        [Fact]
        public void HostCollectInvoiceIsIssuedWithItsInvoiceDate()
        {
            // A collect invoice CB904 in status 35, whose one detail points at application detail
            // AD904, itself in status 15 under AM904.
            Execute(@"insert into t_ve_bu_inv_collect_m (collect_invoice_m_id, collect_bill_no, astatus, update_control_id) values ('CM904', 'CB904', '35', 'C1');
                insert into t_ve_bu_inv_collect_d (collect_invoice_d_id, collect_invoice_m_id, inv_apply_d_id) values ('CD904', 'CM904', 'AD904');
                insert into t_ve_bu_inv_apply_m (inv_apply_m_id, invoice_apply_status) values ('AM904', '15');
                insert into t_ve_bu_inv_apply_d (inv_apply_d_id, inv_apply_m_id, invoice_apply_status) values ('AD904', 'AM904', '15')");
            try
            {
                // The money fields agree: 1000 without tax plus 130 tax gives the 1130 group and
                // car type amount.
                InTransaction(tran => { new DHostInvoice().IssueCollectInvoice(tran, Values("INVOICE_NO", "N904", "CAR_BRAND_CODE", "1", "COLLECT_BILL_NO", "CB904", "INVOICE_DATE", "2024-06-03",
                    "GROU_MONEY", "1130", "GROUP_NOTAX_MONEY", "1000", "GROUP_TAX", "130", "COLLECT_NUM", "1", "CREATOR", "U001", "MODIFIER", "U001", "RET_AMOUNT", "0",
                    "RET_AMOUNT_TAX", "0", "PNAME", "P904", "CAR_TYPE_PRICE", "1130", "CAR_TYPE_TAX", "130")); });
                // Issuing sets the collect invoice to status 40 with the given number and date,
                // and the linked application detail moves from 15 to 40 as well.
                Assert.Equal(new object[] { "40", "N904", new DateTime(2024, 6, 3) }, Query("select astatus, invoice_no, invoice_date from t_ve_bu_inv_collect_m where collect_invoice_m_id = 'CM904'").Rows[0].ItemArray);
                Assert.Equal("40", Query("select invoice_apply_status from t_ve_bu_inv_apply_d where inv_apply_d_id = 'AD904'").Rows[0][0]);
            }
            finally
            {
                Execute(@"delete from t_ve_bu_inv_collect_m where collect_invoice_m_id = 'CM904'; delete from t_ve_bu_inv_collect_d where collect_invoice_d_id = 'CD904';
                    delete from t_ve_bu_inv_apply_m where inv_apply_m_id = 'AM904'; delete from t_ve_bu_inv_apply_d where inv_apply_d_id = 'AD904';
                    delete from t_ve_db_invoice_import where collect_bill_no = 'CB904'");
            }
        }

        [Fact]
        public void RedBillCheckOfAHostInvoiceSetsTheDefaultStatusFromHashKeys()
        {
            Execute("insert into t_ve_bu_inv_apply_m (inv_apply_m_id, invoice_apply_status, invoice_apply_type, is_enable, update_control_id) values ('AM905', '2', '1', '1', 'C1')");
            try
            {
                // All arguments travel as #NAME# keys. After the check the application is in
                // status 4 and type 2, and its invoice log row records action code 4.
                InTransaction(tran => { new DHostInvoice_New().CheckRedBillOfHostInvoiceMain(tran, Values("#INV_APPLY_M_ID#", "AM905", "#UPDATE_CONTROL_ID#", "C1", "#CAR_BRAND_CODE#", "1", "#USER_ID#", "U001")); });
                Assert.Equal(new object[] { "4", "2" }, Query("select invoice_apply_status, invoice_apply_type from t_ve_bu_inv_apply_m where inv_apply_m_id = 'AM905'").Rows[0].ItemArray);
                Assert.Equal("4", Query("select ractioncode from t_ve_bu_inv_log where link_order_id = 'AM905'").Rows[0][0]);
            }
            finally
            {
                Execute("delete from t_ve_bu_inv_apply_m where inv_apply_m_id = 'AM905'; delete from t_ve_bu_inv_log where link_order_id = 'AM905'");
            }
        }

        [Fact]
        public void HostInvoiceApplicationsAreListedByCashTypeForPrintAndPagedInSortOrder()
        {
            // Two applications of customer D906 on the same route: AM9062 was last updated on 1
            // June and AM9061 on 2 June. Only AM9061 has a detail line, linked to a purchase order
            // detail of cash type CT906.
            Execute(@"insert into t_ve_bu_inv_apply_m (inv_apply_m_id, invoice_apply_no, cust_id, is_enable, transport_start_place, transport_arrive_place, last_updated_date)
                    values ('AM9062', 'IV9062', 'D906', '1', '襄阳', '广州', timestamp '2024-06-01 00:00:00'), ('AM9061', 'IV9061', 'D906', '1', '襄阳', '广州', timestamp '2024-06-02 00:00:00');
                insert into t_ve_bu_inv_apply_d (inv_apply_d_id, inv_apply_m_id, link_order_id, is_enable) values ('AD9061', 'AM9061', 'PD9061', '1');
                insert into t_ve_bu_pur_order_d (pur_order_d_id, make_cash_type_id) values ('PD9061', 'CT906')");
            try
            {
                DHostInvoice_New invoice = new DHostInvoice_New();
                // Filtering by CASH_TYPE_ID keeps only the application whose detail's purchase
                // order has that cash type.
                DataTable byCash = (DataTable)invoice.QueryApplyBill_Major(Values("CUST_ID", "D906", "CASH_TYPE_ID", "CT906"))[StaticConstant.DT_RESULT];
                Assert.Equal("AM9061", Assert.Single(byCash.Rows.Cast<DataRow>())["INV_APPLY_M_ID"]);
                // The print flag lists both applications, including AM9062, which has no detail
                // line.
                Assert.Equal(2, ((DataTable)invoice.QueryApplyBill_Major(Values("CUST_ID", "D906", "INVOICEAPPLYPRINT", "1"))[StaticConstant.DT_RESULT]).Rows.Count);
                // Sorted by INVOICE_APPLY_NO, page 1 of size 1 holds IV9061, which sorts before
                // IV9062.
                DataTable page = (DataTable)invoice.QueryApplyBill_Major(Values("CUST_ID", "D906", "ORDERBYFIELD", "INVOICE_APPLY_NO", StaticConstant.PAGE_NO, "1", StaticConstant.PAGE_NUM, "1"))[StaticConstant.DT_RESULT];
                Assert.Equal("IV9061", Assert.Single(page.Rows.Cast<DataRow>())["INVOICE_APPLY_NO"]);

                // QueryApplyBill pages without a sort field, and its first page of one also holds
                // IV9061, the application with the later last_updated_date.
                DataTable first = (DataTable)invoice.QueryApplyBill(null, Values("CUST_ID", "D906", StaticConstant.PAGE_NO, "1", StaticConstant.PAGE_NUM, "1"))[StaticConstant.DT_RESULT];
                // GENGIN_END_ADDR joins the start and arrival places with ->.
                Assert.Equal(new object[] { "IV9061", "襄阳->广州" }, new[] { Assert.Single(first.Rows.Cast<DataRow>())["INVOICE_APPLY_NO"], first.Rows[0]["GENGIN_END_ADDR"] });
            }
            finally
            {
                Execute(@"delete from t_ve_bu_inv_apply_m where inv_apply_m_id in ('AM9061', 'AM9062'); delete from t_ve_bu_inv_apply_d where inv_apply_d_id = 'AD9061';
                    delete from t_ve_bu_pur_order_d where pur_order_d_id = 'PD9061'");
            }
        }

        [Fact]
        public void InvoiceDatedOnTheSummaryDayIsImportedThoughTheSummaryHasATime()
        {
            // The summary's date carries a 10:30 time on 3 June, while the imported invoice date
            // is the bare day.
            Execute("insert into t_ve_bu_inv_collect_m (collect_invoice_m_id, collect_bill_no, collect_invoice_date, astatus, update_control_id) values ('CM907', 'CB907', timestamp '2024-06-03 10:30:00', '35', 'C1')");
            try
            {
                DataTable data = new DataTable();
                foreach (string column in new[] { "COLLECT_BILL_NO", "INVOICE_NO", "INVOICE_DATE", "GROUP_TAX" })
                    data.Columns.Add(column);
                data.Rows.Add("CB907", "N907", "2024-06-03", "130");
                InTransaction(tran => { new DHostInvoice_New().AlterCollectInvoiceInfo(tran, new Dictionary<string, object> { { "ALTERDATA", data }, { "USER_ID", "U001" }, { "REMARK", "导入" } }); });
                // Matching on the day alone lets the row through: the summary moves from status 35
                // to 40 and takes the invoice number and date.
                Assert.Equal(new object[] { "40", "N907", new DateTime(2024, 6, 3) }, Query("select astatus, invoice_no, invoice_date from t_ve_bu_inv_collect_m where collect_invoice_m_id = 'CM907'").Rows[0].ItemArray);
            }
            finally
            {
                // Cleanup also clears the import table and its backup by the summary's bill
                // number.
                Execute(@"delete from t_ve_bu_inv_collect_m where collect_invoice_m_id = 'CM907'; delete from t_ve_db_invoice_import_bak where collect_bill_no = 'CB907';
                    delete from t_ve_db_invoice_import where collect_bill_no = 'CB907'");
            }
        }

        [Fact]
        public void DealerInvoiceStatisticsCountARequestOfTwoCarsOnce()
        {
            // One application with two enabled detail lines of the same config, for cars V9081 and
            // V9082.
            Execute(@"insert into t_ve_bu_inv_apply_m (inv_apply_m_id, invoice_apply_no, cust_id, is_enable) values ('AM908', 'IV908', 'D908', '1');
                insert into t_ve_bu_inv_apply_d (inv_apply_d_id, inv_apply_m_id, car_config_id, vin, is_enable) values ('AD9081', 'AM908', 'CC908', 'V9081', '1'), ('AD9082', 'AM908', 'CC908', 'V9082', '1')");
            try
            {
                // Equal MIN and MAX application numbers restrict the statistics to IV908 alone.
                DataTable groups = (DataTable)new DHostInvoice_New().QueryDLRExtractStatistics2(Values("INVOICE_APPLY_NO_MIN", "IV908", "INVOICE_APPLY_NO_MAX", "IV908"))[StaticConstant.DT_RESULT];
                DataRow group = Assert.Single(groups.Rows.Cast<DataRow>());
                // The group counts the application once and its cars twice: 1 application, 2 cars.
                Assert.Equal(new[] { 1m, 2m }, new[] { Convert.ToDecimal(group["INVOICE_APPLY_NO_NUM"]), Convert.ToDecimal(group["CAR_NUM"]) });
            }
            finally
            {
                Execute("delete from t_ve_bu_inv_apply_m where inv_apply_m_id = 'AM908'; delete from t_ve_bu_inv_apply_d where inv_apply_d_id in ('AD9081', 'AD9082')");
            }
        }

        [Fact]
        public void HandcarReportCountsTheEndDayAndOnlySuppliedCarsOfBigCustomers()
        {
            // Dealer D911 delivered car V911 at 15:00 on 30 June under sale order SO911 of sale
            // type 4, for VIP customer intent CI911; its color combination has supply status NS.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_code, comp_type) values ('D911', 'D911', 'D');
                insert into v_ve_oem_product (car_config_id, car_color_id, car_incolor_id, is_enable) values ('CC911', 'CL911', 'IC911', '1');
                insert into v_ve_base_cartypeconfigcolor (car_config_id, car_color_id, car_incolor_id, supply_status) values ('CC911', 'CL911', 'IC911', 'NS');
                insert into t_ve_bu_deliver_feat_report (feat_id, dlr_id, delivery_date, feat_type, order_code, vin, car_color_id, car_incolor_id) values ('F911', 'D911', timestamp '2024-06-30 15:00:00', '1', 'SO911', 'V911', 'CL911', 'IC911');
                insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, sale_type_id, cust_intent_id) values ('SO911', 'SO911', '4', 'CI911');
                insert into t_ve_bu_sale_order_d (sale_order_id, car_config_id, car_color_id) values ('SO911', 'CC911', 'CL911');
                insert into t_mdm_dlr_cust_intent (intent_cust_no, is_vip, vip_type_code) values ('CI911', '1', '2A')");
            try
            {
                DHandcarBigCustomerQuery report = new DHandcarBigCustomerQuery();
                // END_DATE 2024-06-30 still counts the 15:00 delivery, so the end day is taken
                // whole: one car for the config and color.
                DataTable byColor = report.QueryHandcarBigCustomer(Values("SHOW_TYPE", "1", "IS_COLOR", "1", "DLR_ID", "D911", "CAR_CONFIG_ID", "CC911", "BEGIN_DATE", "2024-06-01", "END_DATE", "2024-06-30"));
                Assert.Equal(1m, Convert.ToDecimal(Assert.Single(byColor.Rows.Cast<DataRow>())["NUM"]));
                // With IS_SUPPLY 0, the big-customer view gives no row with a positive NUM for
                // this dealer.
                DataTable bigCustomers = report.QueryHandcarBigCustomer(Values("SHOW_TYPE", "2", "DLR_ID", "D911", "IS_SUPPLY", "0"));
                Assert.Empty(bigCustomers.Select("NUM > 0"));
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'D911'; delete from v_ve_oem_product where car_config_id = 'CC911'; delete from v_ve_base_cartypeconfigcolor where car_config_id = 'CC911';
                    delete from t_ve_bu_deliver_feat_report where feat_id = 'F911'; delete from t_ve_bu_sale_order where sale_order_id = 'SO911';
                    delete from t_ve_bu_sale_order_d where sale_order_id = 'SO911'; delete from t_mdm_dlr_cust_intent where intent_cust_no = 'CI911'");
            }
        }

        [Fact]
        public void StorageDetailOfADayHoldsOnlyThatDay()
        {
            // Two cars of config CC913 in storage, dated 3 and 4 June at 10:00.
            Execute(@"insert into v_ve_base_cartypeconfig_mv (car_config_id) values ('CC913');
                insert into t_ve_month_storage (car_config_id, vin, daily_time) values ('CC913', 'V9131', timestamp '2024-06-03 10:00:00'), ('CC913', 'V9132', timestamp '2024-06-04 10:00:00')");
            try
            {
                // QUERY_DATE_DETAIL is a yyyyMMdd day; 20240603 matches the 10:00 row of that day
                // and leaves out the 4 June one.
                DataTable detail = (DataTable)new DHistoryStorageQuery().QueryHistoryDeatil(Values("CAR_CONFIG_ID", "CC913", "QUERY_DATE_DETAIL", "20240603", "IS_ALL", "1"))[StaticConstant.DT_RESULT];
                Assert.Equal("V9131", Assert.Single(detail.Rows.Cast<DataRow>())["VIN"]);
            }
            finally
            {
                Execute("delete from v_ve_base_cartypeconfig_mv where car_config_id = 'CC913'; delete from t_ve_month_storage where car_config_id = 'CC913'");
            }
        }

        [Fact]
        public void KpiTrendTakesANullBrandAsAllBrandsAndCountsTheMonthsDays()
        {
            DKPITrend trend = new DKPITrend();
            // A null CAR_BRAND_CODE is accepted, and the far-off month 209901 gives no rows.
            Assert.Empty(trend.QueryComeTntentLevelData(Values("CAR_BRAND_CODE", null, "CALCULATE_DATE", "209901")).Rows);
            // The argument is yyyyMM: February 2014, not a leap year, gives 28, and March 2014
            // gives 31.
            Assert.Equal(new[] { 28, 31 }, new[] { trend.GetSelectMonthDayAndWeek("201402"), trend.GetSelectMonthDayAndWeek("201403") });
        }

        [Fact]
        public void SiteOnItsContractsFirstOrLastDayIsOperating()
        {
            // Two contracts of dealer D912: one starting today and running 30 days, and one that
            // began 30 days ago and ends today.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_code) values ('D912', 'D912');
                insert into t_ve_db_pact_company (pact_company_id, dlr_id, comp_short_name, pact_beg_date, pact_end_date, is_enable)
                    values ('P9121', 'D912', 'N9121', current_date, current_date + 30, '1'), ('P9122', 'D912', 'N9122', current_date - 30, current_date, '1')");
            try
            {
                DNetNotDirectDLRInfo info = new DNetNotDirectDLRInfo();
                // ORG_TYPE 2 finds nothing for this dealer.
                Assert.Empty(info.QueryNetNotDirectDLRInfo(Values("DLR_ID_LIST", "D912", "ORG_TYPE", "2")).Rows);
                DataTable operating = info.QueryNetNotDirectDLRInfo(Values("DLR_ID_LIST", "D912", "ORG_TYPE", "1"));
                // With ORG_TYPE 1, both contracts are reported in the operating state, so neither
                // the first nor the last day of a contract is excluded.
                Assert.Equal(new[] { "营业", "营业" }, operating.Rows.Cast<DataRow>().Select(r => r["ORG_STATE"].ToString()));
            }
            finally
            {
                Execute("delete from t_mdm_org_dlr where dlr_id = 'D912'; delete from t_ve_db_pact_company where dlr_id = 'D912'");
            }
        }
    }
}
