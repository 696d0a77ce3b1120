/*
 * Runs the customer, showroom, follow-up, marketing, test-drive, purchase, invoice, bill-ledger
 * and report data-access classes against a live database and checks the rows they write or return.
 * Most tests run inside RolledBack, which opens one transaction, passes it to the test body and
 * rolls it back afterwards. Rows written through the classes under test and through the Run, Rows
 * and One helpers therefore never stay in the database. Tests whose query methods take no
 * transaction instead write their fixture rows with DBVairable.UpdateDataByVairable and delete
 * them in a finally block. Stateful flows follow one order: add a record, read its
 * UPDATE_CONTROL_ID token, pass that token to the next change, and read it again before a further
 * change, because a successful change can replace it (the stale-token assertions show this).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BigCustomer;
using EVRILIO.DataAccess.Vehicle.Customer;
using EVRILIO.DataAccess.Vehicle.Finance;
using CAP = EVRILIO.DataAccess.Vehicle.Report.CAP;
using EVRILIO.DataAccess.Vehicle.Sale.ExtBiz;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;
using static EVRILIO.Tests.ConfiguredSqlTests;

namespace EVRILIO.Tests
{
    /// <summary>The customer and finance jobs of 006 (intent customers, showroom visits, follow-ups, marketing activities, test drives, host invoices, bill ledger) through their configured SQL; each runs in a transaction that is rolled back.</summary>
    public class ConfiguredSqlVehicleCustomerTests
    {
        /// <summary>
        /// Rollback sits in finally, so the transaction is discarded whether the body finishes or
        /// throws. Nothing a test does through tran is committed, and a failed assertion still
        /// propagates once the rollback has run.
        /// </summary>
        private static void RolledBack(Action<DbTransaction> work)
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try { work(tran); }
            finally { tran.Rollback(); }
        }

        /// <summary>
        /// Runs raw SQL on the test's own transaction and returns only the first table of the data
        /// set. Reads therefore see the uncommitted rows written earlier in the same test.
        /// </summary>
        private static DataTable Rows(DbTransaction tran, string sql)
        {
            return Gateway.Default.FromCustomSql(sql).SetTransaction(tran).ToDataSet().Tables[0];
        }

        /// <summary>
        /// Formats today shifted by days as yyyy-MM-dd. For example, Today(-1) is yesterday and
        /// Today(3) is three days ahead. Callers append a time such as " 10:00:00" when a column
        /// needs date and time.
        /// </summary>
        private static string Today(int days = 0)
        {
            return DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
        }

        [Fact]
        public void IntentCustomerIsAddedListedByAdviserAndDateAndItsLevelChangedOnlyWithTheCurrentToken()
        {
            RolledBack(tran =>
            {
                DIntentCustomer intent = new DIntentCustomer();
                Dictionary<string, string> cust = Values("#DLR_ID#", "D8901", "#CA_EMP_ID#", "E8901", "#CUSTOMER_SOURCE#", "1", "#BUY_FORM#", "1", "#INTENT_LEVEL#", "A",
                    "#INTENT_CAR_TYPE#", "T1", "#INTENT_CAR_COLOR#", "C1", "#IS_RECOMMEND#", "0", "#IS_VIP#", "0", "#INTENT_CUST_TYPE#", "1", "#COME_ORDER_CODE#", "CO1", "#CREATOR#", "U001");
                // AddCustIntent returns the new intent number. It also leaves the generated dealer
                // customer number in cust under #DLR_CUST_NO#, which was not among the inputs, and
                // the next line reads that key.
                string id = intent.AddCustIntent(tran, cust);
                // The customer name asserted in the listing and in the info tables comes from this
                // hand-inserted row, linked to the intent through the generated customer number.
                Gateway.Default.FromCustomSql("INSERT INTO T_MDM_DLR_CUST_INFO (DLR_CUST_NO, CUST_NAME) VALUES ('" + cust["#DLR_CUST_NO#"] + "', '张三')").SetTransaction(tran).ExecuteNonQuery();

                // The adviser filter is a comma list holding a non-matching adviser and an empty
                // item as well as E8901. The row still comes back, and a creation range of today
                // to today includes a row created today.
                DataTable listed = intent.QueryIntentCust(tran, Values("#DLR_ID#", "D8901", "#CA_EMP_ID#", "E8902,,E8901", "#CREATED_DATE_BEGIN#", Today(), "#CREATED_DATE_END#", Today()));
                Assert.Equal(new object[] { id, "张三" }, new[] { Assert.Single(listed.Rows.Cast<DataRow>())["INTENT_CUST_NO"], listed.Rows[0]["CUST_NAME"] });
                // A begin date of tomorrow leaves out the row created today, so the date filter is
                // applied and not ignored.
                Assert.Empty(intent.QueryIntentCust(tran, Values("#DLR_ID#", "D8901", "#CREATED_DATE_BEGIN#", Today(1))).Rows);

                // The info call returns several tables keyed by caption. The token is read from
                // the intent table and the name from the dealer customer table.
                IDictionary<string, object> info = intent.QueryIntentCustInfo(tran, Values("#DLR_CUST_NO#", cust["#DLR_CUST_NO#"]));
                string token = ((DataTable)info["意向客户信息"]).Rows[0]["UPDATE_CONTROL_ID"].ToString();
                Assert.Equal("张三", ((DataTable)info["专营店客户信息"]).Rows[0]["CUST_NAME"]);
                // With the current token the level update returns "1". It also replaces the token,
                // which is why the next call with the same value throws ConcurrencyException
                // instead of updating.
                Assert.Equal("1", intent.UpdateCustIntentLevel(tran, Values("#INTENT_CUST_NO#", id, "#INTENT_LEVEL#", "H", "#MODIFIER#", "U001", "#UPDATE_CONTROL_ID#", token)));
                Assert.Throws<ConcurrencyException>(() => intent.UpdateCustIntent(tran, Values("#INTENT_CUST_NO#", id, "#MODIFIER#", "U001", "#UPDATE_CONTROL_ID#", token)));
                // The fresh token has to be read from the table here, because the old one was
                // spent by the level update.
                DataTable now = Rows(tran, "SELECT INTENT_LEVEL, UPDATE_CONTROL_ID FROM T_MDM_DLR_CUST_INTENT WHERE INTENT_CUST_NO = '" + id + "'");
                Assert.Equal("H", now.Rows[0]["INTENT_LEVEL"]);
                // This update carries only IS_VIP besides the keys. The next assertion shows that
                // the level H written earlier survives it.
                Assert.Equal("1", intent.UpdateCustIntent(tran, Values("#INTENT_CUST_NO#", id, "#IS_VIP#", "1", "#MODIFIER#", "U001", "#UPDATE_CONTROL_ID#", now.Rows[0]["UPDATE_CONTROL_ID"].ToString())));
                Assert.Equal(new object[] { "H", "1" }, Rows(tran, "SELECT INTENT_LEVEL, IS_VIP FROM T_MDM_DLR_CUST_INTENT WHERE INTENT_CUST_NO = '" + id + "'").Rows[0].ItemArray);

                // Logs a reassignment of the intent customer to adviser E8902. The log is keyed by
                // #INTENT_CUST_ID#, which holds the intent number returned above.
                intent.AddCustAssignLog(tran, Values("#INTENT_CUST_ID#", id, "#NEW_CA_EMP_ID#", "E8902", "#CAR_BRAND_CODE#", "1", "#DLR_ID#", "D8901", "#CREATOR#", "U001"));
                // An assign-date range of today to today returns exactly the one log entry written
                // just before.
                Assert.Equal("E8902", Assert.Single(intent.QueryCustAssignLog(tran, Values("#INTENT_CUST_ID#", id, "#ASSIGN_DATE_BEGIN#", Today(), "#ASSIGN_DATE_END#", Today())).Rows.Cast<DataRow>())["NEW_CA_EMP_ID"]);
                // An end date of yesterday excludes today's entry, so the end bound is applied.
                Assert.Empty(intent.QueryCustAssignLog(tran, Values("#INTENT_CUST_ID#", id, "#ASSIGN_DATE_END#", Today(-1))).Rows);
            });
        }

        [Fact]
        public void ShowroomVisitIsRegisteredListedByDayAndStateThenConfirmed()
        {
            RolledBack(tran =>
            {
                DToShop shop = new DToShop();
                Dictionary<string, string> come = Values("#DLR_ID#", "D8902", "#CREATOR#", "U001", "#HUMAN_QTY#", "2", "#CUST_SOURCE#", "1", "#COME_TIME#", Today() + " 10:00:00",
                    "#LEAVE_DATE#", Today() + " 11:00:00", "#COME_TYPE#", "1", "#COME_STATE#", "1", "#CAR_BRAND_CODE#", "1", "#SALE_ACTION_ID#", "A1", "#SALE_CLUE_ID#", "C1", "#COME_PURPOSE_ID#", "P1");
                string id = shop.AddComeOrder(tran, come);

                // The state filter is a comma list. State 1 of the new visit matches "1,3", and
                // the day range of today to today covers the 10:00 arrival.
                DataTable listed = shop.QueryComeOrder(tran, Values("#DLR_ID#", "D8902", "#COME_DATE_START#", Today(), "#COME_DATE_END#", Today(), "#COME_STATE#", "1,3"));
                DataRow row = Assert.Single(listed.Rows.Cast<DataRow>());
                Assert.Equal(come["#COME_CODE#"], row["COME_CODE"]);
                // With no date range, filtering by state 2 alone still finds nothing, since the
                // only visit for this dealer is in state 1.
                Assert.Empty(shop.QueryComeOrder(tran, Values("#DLR_ID#", "D8902", "#COME_STATE#", "2")).Rows);

                // The token taken from the listed row is still current because nothing has changed
                // the visit since it was read. State and purpose are both changed in the one call.
                shop.UpdateComeOrderStatus(tran, Values("#COME_ID#", id, "#COME_STATE#", "2", "#COME_PURPOSE_ID#", "P2", "#MODIFIER#", "U001", "#UPDATE_CONTROL_ID#", row["UPDATE_CONTROL_ID"].ToString()));
                Assert.Equal(new object[] { "2", "P2" }, Rows(tran, "SELECT COME_STATE, COME_PURPOSE_ID FROM T_MDM_BU_COME_ORDER WHERE COME_ID = '" + id + "'").Rows[0].ItemArray);

                shop.AddComeOrderIntentCar(tran, Values("#COME_ID#", id, "#INTENT_CAR_BRAND_CODE#", "1", "#INTENT_CAR_BRAND_NAME#", "品牌", "#INTENT_CAR_BASE_SERIES_CODE#", "S1",
                    "#INTENT_CAR_BASE_SERIES_NAME#", "车系", "#CREATOR#", "U001"));
                Assert.Equal("S1", Rows(tran, "SELECT INTENT_CAR_BASE_SERIES_CODE FROM T_MDM_BU_COME_INTENT_CAR WHERE COME_ID = '" + id + "'").Rows[0][0]);
            });
        }

        [Fact]
        public void FollowUpPlanIsAddedAndDoneItsResultRecordedAndTheGuideResultsReplaced()
        {
            RolledBack(tran =>
            {
                DVisitCustomer visit = new DVisitCustomer();
                // AddVisitAppointment returns only the plan id. The token for the state change is
                // therefore read straight from the table on the next line.
                string plan = visit.AddVisitAppointment(tran, Values("#VISIT_RESULT_ID#", "R0", "#CUST_INTENT_ID#", "I8903", "#DLR_ID#", "D8903", "#NEXT_VISIT_DATE#", Today(3) + " 09:00:00",
                    "#NEXT_TRACK_CONTENT#", "回访", "#NEXT_VISIT_MODE#", "1", "#CREATOR#", "U001"));
                string token = Rows(tran, "SELECT UPDATE_CONTROL_ID FROM T_MDM_BU_VISIT_APPOINTME WHERE VISIT_APPOINTME_ID = '" + plan + "'").Rows[0][0].ToString();
                // Marks the plan with ACTION_STATE 1 under the token just read. The following
                // query confirms that the state column changed.
                visit.UpdateVisitAppointmentState(tran, Values("#VISIT_APPOINTME_ID#", plan, "#ACTION_STATE#", "1", "#MODIFIER#", "U001", "#UPDATE_CONTROL_ID#", token));
                Assert.Equal("1", Rows(tran, "SELECT ACTION_STATE FROM T_MDM_BU_VISIT_APPOINTME WHERE VISIT_APPOINTME_ID = '" + plan + "'").Rows[0][0]);

                // Records a completed contact for intent I8903. AUDIT_STATUS is not among these
                // inputs, yet the result row reads back with "01", so AddVisitResult sets that
                // value itself.
                visit.AddVisitResult(tran, Values("#RESULT_TYPE#", "1", "#INTENT_CUST_ID#", "I8903", "#INTENT_CAR_TYPE_ID#", "T1", "#FACT_VISIT_BEGIN_DATE#", Today() + " 09:00:00",
                    "#FACT_VISIT_END_DATE#", Today() + " 09:30:00", "#INTENT_LEVEL#", "A", "#OLD_VISIT_DATE#", Today() + " 09:00:00", "#CONTACT_MODE_ID#", "1", "#VISIT_CONTENT#", "已联系",
                    "#DLR_ID#", "D8903", "#CA_EMP_ID#", "E8903", "#CREATOR#", "U001"));
                DataRow result = Assert.Single(visit.QueryVisitResult(tran, Values("#INTENT_CUST_ID#", "I8903")).Rows.Cast<DataRow>());
                Assert.Equal(new object[] { "已联系", "01" }, new[] { result["VISIT_CONTENT"], result["AUDIT_STATUS"] });

                // The same dictionary is used twice with only the guide id list changed. The first
                // call stores the two-item list "G1,G2".
                Dictionary<string, string> guide = Values("#SALING_GUID_ID#", "G1,G2", "#INTENT_CUST_ID#", "I8903", "#CAR_BRAND_CODE#", "1", "#DLR_ID#", "D8903", "#CREATOR#", "U001");
                visit.UpdateGuidResult(tran, guide);
                guide["#SALING_GUID_ID#"] = "G3";
                // After the second call only G3 is left. The update replaces the customer's
                // earlier guide results instead of adding to them.
                visit.UpdateGuidResult(tran, guide);
                Assert.Equal(new object[] { "G3" }, visit.QueryGuidResult(tran, Values("#INTENT_CUST_ID#", "I8903")).Rows.Cast<DataRow>().Select(r => r["SALING_GUID_ID"]).ToArray());
            });
        }

        [Fact]
        public void MarketingActivityIsAddedAuditedWithItsResourcesAndAdvisersThenDeleted()
        {
            RolledBack(tran =>
            {
                DMarketingActivity activity = new DMarketingActivity();
                // The activity runs from yesterday until five days ahead. This span decides which
                // of the queries below find it.
                string id = activity.AddActivity(tran, Values("#DLR_ID#", "D8904", "#SALE_ACTION_NAME#", "春季车展", "#SALE_ACTION_TYPE#", "1", "#BEGIN_DATE#", Today(-1) + " 00:00:00",
                    "#END_DATE#", Today(5) + " 00:00:00", "#SALE_ACTIVITY_LEVEL#", "1", "#CAR_BRAND_CODE#", "1", "#CREATOR#", "U001"));
                // A query whose begin and end are both today returns the activity, since today
                // lies inside its span. The row's token is needed for the audit that follows.
                DataRow row = Assert.Single(activity.QueryActivity(tran, Values("#DLR_ID#", "D8904", "#BEGIN_DATE#", Today() + " 00:00:00", "#END_DATE#", Today() + " 00:00:00")).Rows.Cast<DataRow>());
                // A begin date two days before the activity's start, with no end date, returns
                // nothing for this dealer.
                Assert.Empty(activity.QueryActivity(tran, Values("#DLR_ID#", "D8904", "#BEGIN_DATE#", Today(-2) + " 00:00:00")).Rows);

                // The audit takes the old token under #UPDATE_CONTROL_ID_OLD#, a different key
                // name from the #UPDATE_CONTROL_ID# used by the other classes here.
                activity.AuditActivity(tran, Values("#SALE_ACTION_ID#", id, "#PLAN_STATUS#", "1", "#AUDITOR#", "U001", "#LAST_UPDATED_DATE#", Today(), "#UPDATE_CONTROL_ID_OLD#", row["UPDATE_CONTROL_ID"].ToString()));
                // The row is read again after the audit. Its token is the one DeleteActivity uses
                // at the end of the test.
                row = activity.QueryActivity(tran, Values("#SALE_ACTION_ID#", id)).Rows[0];
                Assert.Equal("1", row["PLAN_STATUS"]);

                activity.AddActivityResource(tran, Values("#SALE_ACTION_ID#", id, "#RES_NAME#", "礼品", "#RES_QTY#", "10", "#RESOURCE_AMOUNT#", "500", "#PRINCIPAL#", "李四", "#RES_DESC#", "伞",
                    "#CAR_BRAND_CODE#", "1", "#DLR_ID#", "D8904", "#CREATOR#", "U001"));
                // The resource is linked to the activity by SALE_ACTION_ID, and the query by that
                // id returns exactly this one row.
                Assert.Equal("礼品", Assert.Single(activity.QueryActivityResource(tran, Values("#SALE_ACTION_ID#", id)).Rows.Cast<DataRow>())["RES_NAME"]);

                activity.AddActivityEmp(tran, Values("#SALE_ACTION_ID#", id, "#CA_EMP_ID#", "E8904", "#CREATOR#", "U001"));
                // DeleteActivityEmps returns "1" once the adviser added above is removed.
                Assert.Equal("1", activity.DeleteActivityEmps(tran, Values("#SALE_ACTION_ID#", id, "#MODIFIER#", "U001")));
                // A second call, with no advisers left, still returns "1". The value does not
                // reflect whether any rows were affected.
                Assert.Equal("1", activity.DeleteActivityEmps(tran, Values("#SALE_ACTION_ID#", id, "#MODIFIER#", "U001")));

                // The delete uses the token read after the audit. Afterwards, a query by the
                // activity id returns no rows.
                activity.DeleteActivity(tran, Values("#SALE_ACTION_ID#", id, "#MODIFIER#", "U001", "#UPDATE_CONTROL_ID_OLD#", row["UPDATE_CONTROL_ID"].ToString()));
                Assert.Empty(activity.QueryActivity(tran, Values("#SALE_ACTION_ID#", id)).Rows);
            });
        }

        [Fact]
        public void TestDriveIsRegisteredWithItsFeedbackAndTheCustomerReadByCode()
        {
            RolledBack(tran =>
            {
                DTestDrive drive = new DTestDrive();
                Dictionary<string, string> order = Values("#DLR_ID#", "D8905", "#CUST_INTENT_ID#", "I8905", "#CUST_NAME#", "王五", "#CUST_TEL#", "13800000001", "#CUST_LISENCE_CODE#", "L1",
                    "#ADDR_PROVINCE#", "粤", "#ADDR_CITY#", "广州", "#ADDR_COUNTY#", "天河", "#ADDR_STREET#", "一路", "#INTENT_CAR_TYPE_CODE#", "T1", "#CUST_LISENCE_TYPE#", "1",
                    "#CURRENT_LEVEL#", "A", "#DIRVER_REGISTER_DATE#", Today() + " 10:00:00", "#CAR_BRAND_CODE#", "1", "#DIRVER_TYPE_CODE#", "1", "#DLR_SHORT_NAME#", "店",
                    "#DRIVE_EMP_CODE#", "E8905", "#CAR_LICENSE#", "粤A00001", "#GIFT_QTY#", "1", "#CA_EMP_ID#", "E8905", "#CREATOR#", "U001", "#MODIFIER#", "U001");
                string id = drive.AddDriveOrder(tran, order);
                // The feedback option is tied to the drive through #DRIVER_ID#. The join on the
                // next line only finds it when that link holds.
                drive.AddDriveOption(tran, Values("#DRIVER_ID#", id, "#OPTION_CODE#", "O1", "#OPTION_VALUE#", "满意", "#CAR_BRAND_CODE#", "1", "#DLR_ID#", "D8905", "#CREATOR#", "U001"));
                Assert.Equal(new object[] { order["#DIRVER_CODE#"], "满意" }, Rows(tran, "SELECT D.DIRVER_CODE, O.OPTION_VALUE FROM T_MDM_BU_DRIVER_ORDER D JOIN T_MDM_BU_DRIVER_OPTION O ON O.DRIVER_ID = D.DRIVER_ID WHERE D.DRIVER_ID = '" + id + "'").Rows[0].ItemArray);

                // The customer-info row is inserted by hand because the drive order does not
                // create one. QuerySingleCustInfo looks customers up by DLR_CUST_NO.
                Gateway.Default.FromCustomSql("INSERT INTO T_MDM_DLR_CUST_INFO (DLR_CUST_NO, CUST_NAME) VALUES ('DC8905', '王五')").SetTransaction(tran).ExecuteNonQuery();
                // An extra "tran" entry in the parameters leaves the result unchanged. The next
                // line runs the same lookup without it and still gets one row.
                Assert.Equal("王五", Assert.Single(new DCustomerInfor().QuerySingleCustInfo(tran, Values("tran", "1", "#DLR_CUST_NO#", "DC8905")).Rows.Cast<DataRow>())["CUST_NAME"]);
                Assert.Single(new DCustomerInfor().QuerySingleCustInfo(tran, Values("#DLR_CUST_NO#", "DC8905")).Rows);
            });
        }

        [Fact]
        public void BigCustomerPurchaseInfoIsAddedListedByItsAuthorizationAndDeleted()
        {
            RolledBack(tran =>
            {
                // Seeds an enabled authorization and a car configuration. The purchase info links
                // to them by RELAT_BC_BILL_ID and CAR_CONFIG_ID, and the listing by authorization
                // code joins them back.
                Run(tran, @"INSERT INTO T_VE_BU_BC_AUTHORIZATION (AUTHORIZATION_ID, AUTHORIZATION_CODE, IS_ENABLE) VALUES ('AU8909', 'AC8909', '1');
                    INSERT INTO V_VE_BASE_CARTYPECONFIG (CAR_CONFIG_ID, CAR_CONFIG_CODE, CAR_BRAND_CN) VALUES ('CC8909', 'CODE8909', '日产')");
                DBCPurchaseInfo purchase = new DBCPurchaseInfo();
                // This class takes bare column names as keys, with no # wrappers, and the caller
                // supplies the primary key PI8909 itself.
                purchase.AddDBCPurchaseInfo(tran, Values("PURCHASE_INFO_ID", "PI8909", "RELATE_BC_BILL_TYPE", "1", "RELAT_BC_BILL_ID", "AU8909", "CAR_CONFIG_ID", "CC8909",
                    "ORIGINAL_PRICE", "150000", "PURCHASE_FACT_PRICE", "142000", "PUR_QTY", "10", "CREATOR", "U001", "MODIFIER", "U001", "DLR_SALE_PRICE", "145000", "LOCAL_TP_PRICE", "0"));
                DataRow row = Assert.Single(purchase.QueryDBCPurchaseInfoByAC(tran, Values("AUTHORIZATION_CODE", "AC8909", "IS_ENABLE", "1")).Rows.Cast<DataRow>());
                // The numeric columns come back as decimals. The fact price passed in as
                // PURCHASE_FACT_PRICE is returned under the column name PURCHASE_FACT_PRCIE, so
                // that spelling is what the assertion has to use.
                Assert.Equal(new object[] { "CODE8909", 142000m, 10m, 145000m }, new[] { row["CAR_CONFIG_CODE"], row["PURCHASE_FACT_PRCIE"], row["PUR_QTY"], row["DLR_SALE_PRICE"] });
                // The delete needs the token from the listed row. The same listing then comes back
                // empty for the authorization code.
                purchase.DeleteDBCPurchaseInfo(tran, Values("PURCHASE_INFO_ID", "PI8909", "UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString()));
                Assert.Empty(purchase.QueryDBCPurchaseInfoByAC(tran, Values("AUTHORIZATION_CODE", "AC8909", "IS_ENABLE", "1")).Rows);
            });
        }

        [Fact]
        public void IntentCustomerGivenUpEndsItsFollowUpPlans()
        {
            RolledBack(tran =>
            {
                // Seeds an intent customer and one enabled follow-up plan for it. The plan is
                // linked through CUST_INTENT_ID.
                Run(tran, @"INSERT INTO T_MDM_DLR_CUST_INTENT (INTENT_CUST_NO, INTENT_LEVEL) VALUES ('I8910', 'A');
                    INSERT INTO T_MDM_BU_VISIT_APPOINTME (VISIT_APPOINTME_ID, CUST_INTENT_ID, IS_ENABLE) VALUES ('VA8910', 'I8910', '1')");
                // Sets the intent level to O. The order date is taken from "order_date_new"
                // (today), and the assertions show that the enabled follow-up plan is switched off
                // by the same call.
                new DMdmDlrCustIntent().UpdateIntentLevel(tran, Values("INTENT_LEVEL", "O", "PRE_VISIT_DATE", Today() + " 10:00:00", "order_date_new", Today(), "INTENT_CUST_NO", "I8910"));
                // ORDER_DATE reads back as a DateTime equal to today at midnight, so the stored
                // value carries no time of day.
                Assert.Equal(new object[] { "O", DateTime.Today }, Rows(tran, "SELECT INTENT_LEVEL, ORDER_DATE FROM T_MDM_DLR_CUST_INTENT WHERE INTENT_CUST_NO = 'I8910'").Rows[0].ItemArray);
                Assert.Equal("0", One(tran, "SELECT IS_ENABLE FROM T_MDM_BU_VISIT_APPOINTME WHERE VISIT_APPOINTME_ID = 'VA8910'"));
            });
        }

        [Fact]
        public void DealersOfTheUsersBrandsAreListedWithTheirAreasAndKinds()
        {
            // QueryDLRInfo and QueryDLRCustInfo take no transaction, so these fixture rows are
            // written with DBVairable and removed in finally instead of being rolled back. The
            // chain runs from account admin to employee E001, then to brand NISSAN, then to dealer
            // D8911, and on to the big and small areas.
            DBVairable.UpdateDataByVairable(@"INSERT INTO T_MDM_ORG_ZONE (AREA_ID, AREA_NAME, ORDER_NO) VALUES ('Z8911', '华南', 1);
                INSERT INTO T_MDM_ORG_BIG_AREA (BIG_AREA_ID, AREA_ID, BIG_AREA_NAME, ORDER_NO) VALUES ('B8911', 'Z8911', '广东大区', 2);
                INSERT INTO T_MDM_ORG_SMALL_AREA (SMALL_AREA_ID, SMALL_AREA_NAME, ORDER_NO) VALUES ('S8911', '广州小区', 3);
                INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_CODE, DLR_SHORT_NAME, ORG_TYPE, COMP_TYPE, DLR_SORT, BIG_AREA_ID, SMALL_AREA_ID, CAR_BRAND_CODE, ORDER_NO)
                VALUES ('D8911', 'D8911', '广州店', '1', 'D', '1', 'B8911', 'S8911', 'NISSAN', 5);
                INSERT INTO V_CYVATRA_ORG_BRAND_RELATION (DLR_ID, CAR_BRAND_CODE, RELATION_TYPE) VALUES ('D8911', 'NISSAN', '0');
                INSERT INTO T_MDM_ORG_EMPLOYEE_BR (EMP_ID, CAR_BRAND_CODE) VALUES ('E001', 'NISSAN');
                INSERT INTO T_MDM_ORG_ACCOUNT (EMP_ID, LOGIN_ID) VALUES ('E001', 'admin')", new Dictionary<string, string>(), "");
            try
            {
                // D8912 has no data, and the count asked for under TOTAL_COUNT compares equal to
                // the integer 0.
                Assert.Equal(0, new DQueryDLRCustInfo().QueryDLRCustInfo(Values("DLR_ID", "D8912"))["TOTAL_COUNT"]);
                // The user is given by login id. The dealer is found through the account's
                // employee brand and the dealer brand relation, and IF_CONTAINS_PV is passed as
                // "0".
                DataRow row = Assert.Single(new DQueryDLRCustInfo().QueryDLRInfo(Values("CAR_BRAND_CODE", "NISSAN", "USER_ID", "admin", "IF_CONTAINS_PV", "0")).Rows.Cast<DataRow>());
                // The names come from the area tables, and the three order numbers come back as
                // decimals: 2 from the big area, 3 from the small area and 5 from the dealer.
                Assert.Equal(new object[] { "D8911", "广东大区", "广州小区", "D", "1", 2m, 3m, 5m },
                    new[] { row["DLR_ID"], row["BIG_AREA_NAME"], row["SMALL_AREA_NAME"], row["COMP_TYPE"], row["DLR_SORT"], row["BIG_AREA_ORDER_NO"], row["SMALL_AREA_ORDER_NO"], row["DLR_ORDER_NO"] });
            }
            finally
            {
                // Deletes every seeded row by its key even when an assertion above failed, so a
                // later run can insert the same ids again.
                DBVairable.UpdateDataByVairable(@"DELETE FROM T_MDM_ORG_ZONE WHERE AREA_ID = 'Z8911'; DELETE FROM T_MDM_ORG_BIG_AREA WHERE BIG_AREA_ID = 'B8911';
                    DELETE FROM T_MDM_ORG_SMALL_AREA WHERE SMALL_AREA_ID = 'S8911'; DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID = 'D8911';
                    DELETE FROM V_CYVATRA_ORG_BRAND_RELATION WHERE DLR_ID = 'D8911'; DELETE FROM T_MDM_ORG_EMPLOYEE_BR WHERE EMP_ID = 'E001'; DELETE FROM T_MDM_ORG_ACCOUNT WHERE LOGIN_ID = 'admin'",
                    new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// Runs a statement that returns no rows on the test transaction. It is used for fixture
        /// inserts, and a single call can hold several statements separated by semicolons.
        /// </summary>
        private static void Run(DbTransaction tran, string sql)
        {
            Gateway.Default.FromCustomSql(sql).SetTransaction(tran).ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the first column of the first row. When the query finds no row, Rows[0] throws
        /// IndexOutOfRangeException instead of returning null.
        /// </summary>
        private static object One(DbTransaction tran, string sql)
        {
            return Rows(tran, sql).Rows[0][0];
        }

        /// <summary>
        /// Adds an invoice application header through the class under test, then inserts one
        /// matching detail row by hand. It returns the header id.
        /// </summary>
        private static string AddHostInvoice(DbTransaction tran, DHostInvoice invoice, string amount)
        {
            Dictionary<string, string> main = Values("#INVOICE_APPLY_TYPE#", "1", "#DLR_ID#", "D8906", "#CUST_TYPE#", "A", "#APPLY_COMP_SHORT_NAME#", "店", "#APPLICANT_NAME#", "某专营店",
                "#APPLICANT_ADDR#", "广州", "#APPLICANT_BANK#", "银行", "#APPLICANT_TAX#", "T1", "#APPLICANT_BANK_ACCOUNT#", "A1", "#CAR_BRAND_CODE#", "NISSAN", "#USER_ID#", "U001",
                "#INV_APPLY_AMOUNT#", amount);
            // AddHostInvoiceMain_AllParameter returns a dictionary, and the new header id is read
            // from it under #INV_APPLY_M_ID#.
            string id = invoice.AddHostInvoiceMain_AllParameter(tran, main)["#INV_APPLY_M_ID#"].ToString();
            // The detail and car ids are made by prefixing the header id, so a header M1 gets
            // detail DM1 and car CM1. The amount is placed in the SQL unquoted and must be a plain
            // number. The detail starts in status 1 with token X.
            Run(tran, "INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, DLR_ID, CAR_ID, INVOICE_AMOUNT, INVOICE_APPLY_STATUS, UPDATE_CONTROL_ID) VALUES ('D" + id + "', '" + id + "', 'D8906', 'C" + id + "', " + amount + ", '1', 'X')");
            return id;
        }

        [Fact]
        public void HostInvoiceIsAppliedChangedOnlyWithItsTokenConfirmedAndLogged()
        {
            RolledBack(tran =>
            {
                DHostInvoice invoice = new DHostInvoice();
                string id = AddHostInvoice(tran, invoice, "100000");
                DataRow row = Rows(tran, "SELECT INVOICE_APPLY_NO, INVOICE_APPLY_STATUS, UPDATE_CONTROL_ID FROM T_VE_BU_INV_APPLY_M WHERE INV_APPLY_M_ID = '" + id + "'").Rows[0];
                // The application number is generated by AddHostInvoiceMain_AllParameter, because
                // none was passed in.
                Assert.NotEqual("", row["INVOICE_APPLY_NO"].ToString());
                string token = row["UPDATE_CONTROL_ID"].ToString();

                // The first update with the current token changes the amount to 98000 and replaces
                // the token.
                invoice.UpdateHostInvoiceMain(tran, Values("#INV_APPLY_M_ID#", id, "#UPDATE_CONTROL_ID#", token, "#USER_ID#", "U001", "#INV_APPLY_AMOUNT#", "98000", "#CAR_BRAND_CODE#", "NISSAN"));
                Assert.Throws<ConcurrencyException>(() => invoice.UpdateHostInvoiceMain(tran, Values("#INV_APPLY_M_ID#", id, "#UPDATE_CONTROL_ID#", token, "#USER_ID#", "U001",
                    "#INV_APPLY_AMOUNT#", "97000", "#CAR_BRAND_CODE#", "NISSAN")));
                token = One(tran, "SELECT UPDATE_CONTROL_ID FROM T_VE_BU_INV_APPLY_M WHERE INV_APPLY_M_ID = '" + id + "'").ToString();

                // Confirmation returns a message dictionary whose 消息返回标记 entry is "1". It moves
                // both the header and its hand-inserted detail to status 5.
                Assert.Equal("1", invoice.UpdateStatusConfirmOfHostInvoice(tran, Values("#INV_APPLY_M_ID#", id, "#UPDATE_CONTROL_ID#", token, "#USER_ID#", "U001", "#CAR_BRAND_CODE#", "NISSAN"))[MessageType.消息返回标记]);
                Assert.Equal(new object[] { 98000m, "5", "5" }, Rows(tran, "SELECT M.INV_APPLY_AMOUNT, M.INVOICE_APPLY_STATUS, D.INVOICE_APPLY_STATUS FROM T_VE_BU_INV_APPLY_M M JOIN T_VE_BU_INV_APPLY_D D ON D.INV_APPLY_M_ID = M.INV_APPLY_M_ID WHERE M.INV_APPLY_M_ID = '" + id + "'").Rows[0].ItemArray);
                // Confirmation also writes a log row for the header, with log type CarSell and
                // action code 5.
                Assert.Equal(new object[] { "CarSell", "5" }, Rows(tran, "SELECT LOG_TYPE, RACTIONCODE FROM T_VE_BU_INV_LOG WHERE LINK_ORDER_ID = '" + id + "'").Rows[0].ItemArray);

                Run(tran, "INSERT INTO T_VE_DB_DLR_SALEINFO (DLR_ID, DLR_SHORT_NAME, INV_NAME, IS_ENABLE) VALUES ('D8906', '店', '某专营店', '1')");
                // This variant takes bare keys for its inputs but returns the id under the
                // #-wrapped key #INV_APPLY_M_ID#.
                string plainId = invoice.AddHostInvoiceMain(tran, Values("INVOICE_APPLY_NO", "IV8906", "INVOICE_APPLY_TYPE", "1", "DLR_ID", "D8906", "CUST_TYPE", "A",
                    "CAR_BRAND_CODE", "NISSAN", "USER_ID", "U001", "INV_APPLY_AMOUNT", "60000"))["#INV_APPLY_M_ID#"].ToString();
                // Unlike the helper, which inserts its detail row by SQL, the detail here is added
                // through AddHostInvoiceDetail. The VIN is checked through the join on the next
                // line.
                invoice.AddHostInvoiceDetail(tran, Values("INV_APPLY_M_ID", plainId, "USER_ID", "U001", "DLR_ID", "D8906", "CAR_CONFIG_ID", "CC8906", "CAR_COLOR_ID", "CL8906",
                    "CAR_INCOLOR_ID", "IC8906", "CAR_PRICE", "60000", "VIN", "VIN8906", "INVOICE_AMOUNT", "60000", "SEND_CAR_DATE", Today(), "CAR_ID", "CAR8906", "LINK_ORDER_ID", "PO8906"));
                Assert.Equal(new object[] { "某专营店", 60000m, "VIN8906" }, Rows(tran, "SELECT M.APPLICANT_NAME, M.INV_APPLY_AMOUNT, D.VIN FROM T_VE_BU_INV_APPLY_M M JOIN T_VE_BU_INV_APPLY_D D ON D.INV_APPLY_M_ID = M.INV_APPLY_M_ID WHERE M.INV_APPLY_M_ID = '" + plainId + "'").Rows[0].ItemArray);
            });
        }

        [Fact]
        public void HostInvoicesAreCollectedAuditedExportedAndTheCollectCancelled()
        {
            RolledBack(tran =>
            {
                DHostInvoice invoice = new DHostInvoice();
                string id = AddHostInvoice(tran, invoice, "50000");
                // The id list ends with a trailing comma, and the one header is still collected.
                // The collect bill number CB8906 is how the collection row is found afterwards.
                invoice.ExeCollectInvoice(tran, Values("#INV_APPLY_M_ID_LIST#", id + ",", "#INVOICETYPE#", "1", "#CAR_BRAND_CODE#", "NISSAN", "#USER_ID#", "U001", "#TAX_RATE#", "0.13",
                    "#INV_AMOUNT#", "50000", "#COLLECT_BILL_NO#", "CB8906", "#COLLECT_SPAN_BEGIN#", Today(-30), "#COLLECT_SPAN_END#", Today()));
                DataRow collect = Rows(tran, "SELECT COLLECT_INVOICE_M_ID, UPDATE_CONTROL_ID, APPLY_DLR_ID FROM T_VE_BU_INV_COLLECT_M WHERE COLLECT_BILL_NO = 'CB8906'").Rows[0];
                string collectId = collect["COLLECT_INVOICE_M_ID"].ToString();
                // The collection takes its applying dealer from the invoice's dealer D8906.
                Assert.Equal("D8906", collect["APPLY_DLR_ID"]);
                // Collecting moves the application header to status 99.
                Assert.Equal("99", One(tran, "SELECT INVOICE_APPLY_STATUS FROM T_VE_BU_INV_APPLY_M WHERE INV_APPLY_M_ID = '" + id + "'"));

                // Each following step re-reads the collection token first, since the audit and the
                // export are separate changes made in sequence.
                invoice.UpdateStatusAuditOfHostCollectInv(tran, Values("#COLLECT_INVOICE_M_ID#", collectId, "#UPDATE_CONTROL_ID#", collect["UPDATE_CONTROL_ID"].ToString(), "#CAR_BRAND_CODE#", "NISSAN", "#USER_ID#", "U001"));
                Dictionary<string, string> export = Values("#COLLECT_INVOICE_M_ID#", collectId, "#CAR_BRAND_CODE#", "NISSAN", "#USER_ID#", "U001",
                    "#UPDATE_CONTROL_ID#", One(tran, "SELECT UPDATE_CONTROL_ID FROM T_VE_BU_INV_COLLECT_M WHERE COLLECT_INVOICE_M_ID = '" + collectId + "'").ToString());
                invoice.UpdateStatusExportOfHostCollectInv(tran, export);
                // After the export the collection has ASTATUS 15, and both the header and its
                // detail have status 6.
                Assert.Equal(new object[] { "15", "6", "6" }, Rows(tran, "SELECT C.ASTATUS, M.INVOICE_APPLY_STATUS, D.INVOICE_APPLY_STATUS FROM T_VE_BU_INV_COLLECT_M C, T_VE_BU_INV_APPLY_M M, T_VE_BU_INV_APPLY_D D WHERE C.COLLECT_INVOICE_M_ID = '" + collectId + "' AND M.INV_APPLY_M_ID = '" + id + "' AND D.INV_APPLY_M_ID = M.INV_APPLY_M_ID").Rows[0].ItemArray);

                // Seeds a discount order that points at the same collect bill number, in handle
                // status 30. The cancel step is expected to move it as well.
                Run(tran, "INSERT INTO T_VE_BU_DISCOUNT_ORDER (DISCOUNT_ORDER_ID, COLLECT_BILL_NO, HANDLE_STATUS) VALUES ('DO8906', 'CB8906', '30')");
                invoice.UpdateStatusCancelOfHostCollectInv(tran, Values("#COLLECT_INVOICE_M_ID#", collectId, "#CAR_BRAND_CODE#", "NISSAN", "#USER_ID#", "U001",
                    "#UPDATE_CONTROL_ID#", One(tran, "SELECT UPDATE_CONTROL_ID FROM T_VE_BU_INV_COLLECT_M WHERE COLLECT_INVOICE_M_ID = '" + collectId + "'").ToString()));
                // Cancelling resets the collection to ASTATUS 0, puts the header in status 88 and
                // the linked discount order in handle status 35.
                Assert.Equal(new object[] { "0", "88", "35" }, Rows(tran, "SELECT C.ASTATUS, M.INVOICE_APPLY_STATUS, O.HANDLE_STATUS FROM T_VE_BU_INV_COLLECT_M C, T_VE_BU_INV_APPLY_M M, T_VE_BU_DISCOUNT_ORDER O WHERE C.COLLECT_INVOICE_M_ID = '" + collectId + "' AND M.INV_APPLY_M_ID = '" + id + "' AND O.DISCOUNT_ORDER_ID = 'DO8906'").Rows[0].ItemArray);
            });
        }

        [Fact]
        public void OtherSaleInvoiceIsAppliedNumberedByItsKindAuditedAndCollected()
        {
            RolledBack(tran =>
            {
                Run(tran, "INSERT INTO T_VE_DB_VE_DISCOUNT_TYPE (DISCOUNT_TYPE_ID, DISCOUNT_TYPE_CODE) VALUES ('TY8907', 'QT')");
                Run(tran, "INSERT INTO T_VE_DB_VE_DISCOUNT_ITEM (DISCOUNT_ITEM_ID, DISCOUNT_ITEM_CODE) VALUES ('IT8907', 'FW')");
                DHostInvoice invoice = new DHostInvoice();
                Dictionary<string, string> apply = Values("#INV_OTH_ITEM_ID#", "IT8907", "#INV_OTH_TYPE_ID#", "TY8907", "#DLR_ID#", "D8907", "#BEGIN_DATE#", Today(-30), "#END_DATE#", Today(),
                    "#INV_OTH_NUM#", "2", "#PRICE#", "150", "#INV_OTH_SUM#", "300", "#CAR_BRAND_CODE#", "NISSAN", "#USER_ID#", "U001");
                // AddOtherInvoiceApply returns the id under #INV_OTH_ID# and writes the generated
                // number back into apply under #INV_OTH_NO#. That number starts with the type code
                // followed by the item code.
                string id = invoice.AddOtherInvoiceApply(tran, apply)["#INV_OTH_ID#"].ToString();
                Assert.StartsWith("QTFW", apply["#INV_OTH_NO#"]);

                invoice.BusinessAuditOtherInvoiceApply(tran, Values("#INV_OTH_ID#", id, "#USER_ID#", "U001", "#CAR_BRAND_CODE#", "NISSAN",
                    "#UPDATE_CONTROL_ID#", One(tran, "SELECT UPDATE_CONTROL_ID FROM T_VE_BU_OTH_INV WHERE INV_OTH_ID = '" + id + "'").ToString()));
                // INV_OTH_STATUS is numeric and reads back as 5m, while the log's RACTIONCODE for
                // the same step is the string "5".
                Assert.Equal(5m, One(tran, "SELECT INV_OTH_STATUS FROM T_VE_BU_OTH_INV WHERE INV_OTH_ID = '" + id + "'"));
                Assert.Equal("5", One(tran, "SELECT RACTIONCODE FROM T_VE_BU_INV_LOG WHERE LINK_ORDER_ID = '" + id + "'"));

                // Collecting takes a list of ids, here just one, and returns the new collection id
                // under #OTH_INV_COLLECT_ID#.
                string collectId = invoice.CollectOtherInvoiceApply(tran, Values("#INV_OTH_ID_LIST#", id, "#USER_ID#", "U001", "#CAR_BRAND_CODE#", "NISSAN"))["#OTH_INV_COLLECT_ID#"].ToString();
                DataRow collect = Rows(tran, "SELECT INV_OTH_SUM, ASTATUS, UPDATE_CONTROL_ID FROM T_VE_BU_OTH_INV_COLLECT WHERE OTH_INV_COLLECT_ID = '" + collectId + "'").Rows[0];
                // The collection total equals the invoice's INV_OTH_SUM: 2 units at 150 give 300.
                // Its ASTATUS starts at 20.
                Assert.Equal(new object[] { 300m, "20" }, new[] { collect["INV_OTH_SUM"], collect["ASTATUS"] });
                invoice.AuditCollectOtherInvoice(tran, Values("#OTH_INV_COLLECT_ID#", collectId, "#UPDATE_CONTROL_ID#", collect["UPDATE_CONTROL_ID"].ToString(), "#USER_ID#", "U001", "#CAR_BRAND_CODE#", "NISSAN"));
                // Auditing the collection moves both the collection and its member invoice to 25.
                // The string versus decimal types follow the two tables.
                Assert.Equal(new object[] { "25", 25m }, Rows(tran, "SELECT C.ASTATUS, O.INV_OTH_STATUS FROM T_VE_BU_OTH_INV_COLLECT C JOIN T_VE_BU_OTH_INV O ON O.OTH_INV_COLLECT_ID = C.OTH_INV_COLLECT_ID WHERE C.OTH_INV_COLLECT_ID = '" + collectId + "'").Rows[0].ItemArray);

                collect = Rows(tran, "SELECT OTH_INV_COLLECT_NO, UPDATE_CONTROL_ID FROM T_VE_BU_OTH_INV_COLLECT WHERE OTH_INV_COLLECT_ID = '" + collectId + "'").Rows[0];
                // Issuing addresses the collection by its number, not its id. The amounts stay
                // consistent: 265.49 net plus 34.51 tax equals the gross 300.
                invoice.IssueCollectOtherInvoice(tran, Values("#OTH_INV_COLLECT_NO#", collect["OTH_INV_COLLECT_NO"].ToString(), "#INVOICE_NO#", "N8907", "#INVOICE_DATE#", Today(),
                    "#GROU_MONEY#", "300", "#GROUP_NOTAX_MONEY#", "265.49", "#GROUP_TAX#", "34.51", "#CAR_BRAND_CODE#", "NISSAN", "#USER_ID#", "U001",
                    "#UPDATE_CONTROL_ID#", collect["UPDATE_CONTROL_ID"].ToString()));
                // After issuing, the collection and its invoice are both at 40, and the invoice
                // number N8907 is stored on the collection.
                Assert.Equal(new object[] { "40", "N8907", 40m }, Rows(tran, "SELECT C.ASTATUS, C.INVOICE_NO, O.INV_OTH_STATUS FROM T_VE_BU_OTH_INV_COLLECT C JOIN T_VE_BU_OTH_INV O ON O.OTH_INV_COLLECT_ID = C.OTH_INV_COLLECT_ID WHERE C.OTH_INV_COLLECT_ID = '" + collectId + "'").Rows[0].ItemArray);
            });
        }

        [Fact]
        public void DealerInvoiceQuotaReplacesTheEnabledOneAndBillsAreReadFromHeldOrHistory()
        {
            RolledBack(tran =>
            {
                DHostInvoice invoice = new DHostInvoice();
                // Two quotas are added one after the other for the same dealer. The later one,
                // covering today through thirty days ahead, becomes the only enabled row.
                invoice.AddDlrInvAmount(tran, Values("#DLR_ID#", "D8908", "#BEGIN_DATE#", Today(-30), "#END_DATE#", Today(), "#AMOUNT#", "100000", "#USER_ID#", "U001"));
                invoice.AddDlrInvAmount(tran, Values("#DLR_ID#", "D8908", "#BEGIN_DATE#", Today(), "#END_DATE#", Today(30), "#AMOUNT#", "200000", "#USER_ID#", "U001"));
                Assert.Equal(200000m, Assert.Single(invoice.QueryDlrInvAmount(tran, Values("#DLR_ID#", "D8908", "#IS_ENABLE#", "1")).Rows.Cast<DataRow>())["AMOUNT"]);
                Assert.Equal(2, invoice.QueryDlrInvAmount(tran, Values("#DLR_ID#", "D8908")).Rows.Count);

                // The same bill number exists in the current table and in the history table, with
                // different ids and amounts.
                Run(tran, "INSERT INTO T_FI_BILL_INFO (BILL_INFO_ID, BILL_NO, DLR_ID, AMOUNT) VALUES ('B8908', 'BN8908', 'D8908', 1000)");
                Run(tran, "INSERT INTO T_FI_BILL_INFO_HIS (BILL_INFO_ID, BILL_NO, DLR_ID, AMOUNT) VALUES ('H8908', 'BN8908', 'D8908', 900)");
                DBillLedger ledger = new DBillLedger();
                // Without #BILLSTATUS# the ledger reads the current bill table only.
                Assert.Equal("B8908", Assert.Single(ledger.QueryBill(tran, Values("#DLR_ID#", "D8908")).Rows.Cast<DataRow>())["BILL_INFO_ID"]);
                // With #BILLSTATUS# set to HIS, only the history row is returned.
                Assert.Equal("H8908", Assert.Single(ledger.QueryBill(tran, Values("#DLR_ID#", "D8908", "#BILLSTATUS#", "HIS")).Rows.Cast<DataRow>())["BILL_INFO_ID"]);
            });
        }

        [Fact]
        public void BigCustomersUserIsFoundByItsPersonId()
        {
            // The page query takes no transaction, so the fixture is committed and deleted in
            // finally. It seeds a VIP customer, a user related to it with type 01, an intent with
            // a brand, and the person P8912.
            DBVairable.UpdateDataByVairable(@"INSERT INTO T_MDM_DLR_CUST_INFO (DLR_CUST_NO, CUST_NAME, IS_VIP) VALUES ('C8912', '大客户', '1'), ('U8912', '用车人', '0');
                INSERT INTO T_MDM_DLR_CUST_RELATION (RELATION_NO, RELATION_TYPE_CODE, DLR_CUST_NO) VALUES ('C8912', '01', 'U8912');
                INSERT INTO T_MDM_DLR_CUST_INTENT (INTENT_CUST_NO, DLR_CUST_NO, CAR_BRAND_CODE) VALUES ('I8912', 'C8912', 'B8912');
                INSERT INTO T_MDM_CAR_BRAND (CAR_BRAND_CODE, CAR_BRAND_CN) VALUES ('B8912', '品牌8912');
                INSERT INTO T_MDM_DLR_CUST_PERSON (PERSON_ID, DLR_CUST_NO) VALUES ('P8912', 'C8912')", new Dictionary<string, string>(), "");
            try
            {
                // The person is looked up under the key ID. The result table is found under
                // StaticConstant.DT_RESULT in the returned dictionary.
                IDictionary<string, object> page = new DPVBigCust().QueryPersonPVBigCustInfoPage(Values("ID", "P8912"));
                Assert.Equal("P8912", Assert.Single(((DataTable)page[StaticConstant.DT_RESULT]).Rows.Cast<DataRow>())["PERSON_ID"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable(@"DELETE FROM T_MDM_DLR_CUST_INFO WHERE DLR_CUST_NO IN ('C8912', 'U8912'); DELETE FROM T_MDM_DLR_CUST_RELATION WHERE RELATION_NO = 'C8912';
                    DELETE FROM T_MDM_DLR_CUST_INTENT WHERE INTENT_CUST_NO = 'I8912'; DELETE FROM T_MDM_CAR_BRAND WHERE CAR_BRAND_CODE = 'B8912'; DELETE FROM T_MDM_DLR_CUST_PERSON WHERE PERSON_ID = 'P8912'",
                    new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void CustomerLevelReportListsADealerOnceForItsSalesTree()
        {
            // The dealer is linked into two organisation trees, of types 1 and 2. The report must
            // not repeat it once for each tree.
            DBVairable.UpdateDataByVairable(@"INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_CODE, DLR_SHORT_NAME) VALUES ('D8913', 'D8913', '东莞店');
                INSERT INTO T_MDM_ORG_RELATION_REAL (ORG_TREE_ID, LINK_ID, TREE_TYPE, ORG_BELONG_TYPE) VALUES ('T8913', 'D8913', '1', '1'), ('U8913', 'D8913', '2', '1')",
                new Dictionary<string, string>(), "");
            try
            {
                // The report expects its intent levels as a table with one LOOKUP_VALUE_CODE
                // column, passed in under LevelSource. Six codes are given here.
                DataTable levels = new DataTable();
                levels.Columns.Add("LOOKUP_VALUE_CODE");
                foreach (string level in new[] { "A", "B", "F", "H", "L", "O" })
                    levels.Rows.Add(level);
                // CAR_TYPE -1 and empty start and end dates are passed with the dealer id, and the
                // rows are read from DT_RESULT.
                DataTable report = (DataTable)new CAP.DCustomerFromQuery().QueryCustomerFromQuery(new Dictionary<string, object> { { "LevelSource", levels }, { "DLR_ID", "D8913" },
                    { "CAR_TYPE", "-1" }, { "START_DATE", "" }, { "END_DATE", "" } })["DT_RESULT"];
                // Exactly one row belongs to D8913, even though the dealer has two relation rows.
                Assert.Single(report.Rows.Cast<DataRow>().Where(r => r["DLR_ID"].ToString() == "D8913"));
            }
            finally
            {
                DBVairable.UpdateDataByVairable("DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID = 'D8913'; DELETE FROM T_MDM_ORG_RELATION_REAL WHERE LINK_ID = 'D8913'", new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void NationalKpi1ScheduleReadsTheStockOfTheMonthsLastDay()
        {
            // Takes the first day of the current month, adds a month and steps back one day. In a
            // month of 30 days this gives its 30th, the date the stock row is stamped with.
            string lastDay = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");
            DBVairable.UpdateDataByVairable(@"INSERT INTO T_MDM_VE_BASE_SERIES (BASE_SERIES_ID, BASE_SERIES_CODE, CAR_BRAND_CODE) VALUES ('BS8914', 'S8914', 'B8914');
                INSERT INTO V_VE_CAP_NEWKPIS_STORAGE (CAR_BRAND_CODE, BASE_CAR_SERIES_CODE, KPIS_DATE, KPIS_VALUE) VALUES ('B8914', 'S8914', TO_DATE('" + lastDay + "', 'YYYY-MM-DD'), 5)",
                new Dictionary<string, string>(), "");
            try
            {
                DataTable report = new CAP.DKPI1CompleteSchedule().QueryAllQG(Values("CAR_BRAND_CODE", "B8914", "KPIS_DATE", Today(), "KPIS_DATE_BEFOR", Today()));
                // The row whose TYPE1 is 实际库存 carries the seeded stock value 5 in SORDER when the
                // query date is today, in the same month as the stock row.
                Assert.Equal(5m, report.Rows.Cast<DataRow>().Single(r => r["TYPE1"].ToString() == "实际库存")["SORDER"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable("DELETE FROM T_MDM_VE_BASE_SERIES WHERE BASE_SERIES_ID = 'BS8914'; DELETE FROM V_VE_CAP_NEWKPIS_STORAGE WHERE CAR_BRAND_CODE = 'B8914'",
                    new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void BigAreaKpi1ScheduleCountsOnlyTheListedSeries()
        {
            // Gives the same last day of the current month as in the national test.
            string lastDay = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");
            DBVairable.UpdateDataByVairable(@"INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_CODE, CAR_BRAND_CODE, BIG_AREA_ID) VALUES ('D8915', 'D8915', 'B8915', 'A8915');
                INSERT INTO T_MDM_ORG_BIG_AREA (BIG_AREA_ID, BIG_AREA_NAME, ORDER_NO) VALUES ('A8915', '东区8915', '1');
                INSERT INTO T_VE_CAP_BASE_REFERDLR_INFO (REFERENCE_ID, DLR_ID) VALUES ('R8915', 'D8915');
                INSERT INTO T_VE_CAP_BASE_REFERENCE_SYS (REFERENCE_ID, REFERENCE_NAME) VALUES ('R8915', '参照8915');
                INSERT INTO T_MDM_VE_BASE_SERIES (BASE_SERIES_ID, BASE_SERIES_CODE, CAR_BRAND_CODE) VALUES ('BS8915', 'S8915', 'B8915'), ('BS8916', 'S8916', 'B8915');
                INSERT INTO V_VE_CAP_NEWKPIS_STORAGE (CAR_BRAND_CODE, BASE_CAR_SERIES_CODE, KPIS_DATE, KPIS_VALUE, BIG_AREA_NAME, ORDER_NO) VALUES
                ('B8915', 'S8915', TO_DATE('" + lastDay + "', 'YYYY-MM-DD'), 5, '东区8915', '1'), ('B8915', 'S8916', TO_DATE('" + lastDay + "', 'YYYY-MM-DD'), 7, '东区8915', '1')",
                new Dictionary<string, string>(), "");
            try
            {
                // BASE_SERIES_CODE_LIST names only S8915, so the stock row shows 5 and not the 12
                // the two series would give together.
                DataTable report = new CAP.DKPI1CompleteSchedule().QueryBigArea(Values("CAR_BRAND_CODE", "B8915", "KPIS_DATE", Today(), "KPIS_DATE_BEFOR", Today(), "BASE_SERIES_CODE_LIST", "S8915"));
                Assert.Equal(5m, report.Rows.Cast<DataRow>().Single(r => r["TYPE1"].ToString() == "实际库存")["SORDER"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable(@"DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID = 'D8915'; DELETE FROM T_MDM_ORG_BIG_AREA WHERE BIG_AREA_ID = 'A8915';
                    DELETE FROM T_VE_CAP_BASE_REFERDLR_INFO WHERE DLR_ID = 'D8915'; DELETE FROM T_VE_CAP_BASE_REFERENCE_SYS WHERE REFERENCE_ID = 'R8915';
                    DELETE FROM T_MDM_VE_BASE_SERIES WHERE BASE_SERIES_ID IN ('BS8915', 'BS8916'); DELETE FROM V_VE_CAP_NEWKPIS_STORAGE WHERE CAR_BRAND_CODE = 'B8915'",
                    new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void IntentCarTypeReportRunsOverSeveralMonths()
        {
            RolledBack(tran =>
            {
                // Each ARRAY_ key holds two comma-separated values. The entries at the same
                // position in the four lists form one period and its preceding period.
                Dictionary<string, object> months = new Dictionary<string, object> { { "ARRAY_PRE_START", "2024-01-01,2024-02-01" }, { "ARRAY_PRE_END", "2024-01-31,2024-02-29" },
                    { "ARRAY_START", "2024-02-01,2024-03-01" }, { "ARRAY_END", "2024-02-29,2024-03-31" }, { "CAR_BRAND_CODE", "B8915" } };
                // Brand B8915 has no intent data inside this transaction, so the report runs over
                // the periods and returns an empty table.
                Assert.Empty(((DataTable)new CAP.DCustLikeCarType().QueryCustLikeCarType(tran, months)["DT_RESULT"]).Rows);
            });
        }

        [Fact]
        public void DefeatSummaryCountsTheVisitsOfTheEndDay()
        {
            RolledBack(tran =>
            {
                // Seeds a defeat visit created today at 10:00. The car type tables link its intent
                // type through the middle and large types to base series BS8919 of brand B8919,
                // and link its lost-to type to competitor series 竞品8919.
                Run(tran, @"INSERT INTO T_MDM_BU_VISIT_RESULT (LOST_FAILER_REASON_ID, FAILER_CAR_TYPE_CODE, INTENT_CAR_TYPE_CODE, INTENT_LEVEL, DLR_ID, CREATED_DATE)
                    VALUES ('R8919', 'CT8919', 'SC8919', 'F', 'D8919', TO_DATE('" + Today() + @" 10:00:00', 'YYYY-MM-DD HH24:MI:SS'));
                    INSERT INTO T_MDM_COMP_CAR_TYPE (COMP_CARTYPE_CODE, COMP_CARSERIES_ID) VALUES ('CT8919', 'CS8919');
                    INSERT INTO T_MDM_COMP_CAR_SERIES (COMP_CARSERIES_ID, COMP_CARSERIES_CODE, IS_ENABLE) VALUES ('CS8919', '竞品8919', '1');
                    INSERT INTO T_MDM_SMALL_CAR_TYPE (SMALL_CAR_TYPE_CODE, STD_CAR_ID) VALUES ('SC8919', 'STD8919');
                    INSERT INTO T_MDM_MIDDLE_CAR_TYPE (STD_CAR_ID, LARGE_CAR_TYPE_ID) VALUES ('STD8919', 'L8919');
                    INSERT INTO T_MDM_LARGE_CAR_TYPE (LARGE_CAR_TYPE_ID, BASE_SERIES_ID) VALUES ('L8919', 'BS8919');
                    INSERT INTO T_MDM_VE_BASE_SERIES (BASE_SERIES_ID, CAR_BRAND_CODE) VALUES ('BS8919', 'B8919')");
                // Start and end are both today. The visit at 10:00 is still counted, so the end
                // day covers times after midnight.
                DataTable summary = (DataTable)new CAP.DDefeatedSummary().QueryDefeatedSummary(tran, new Dictionary<string, object> { { "CAR_BRAND_CODE", "B8919" },
                    { "START_DATE", Today() }, { "END_DATE", Today() } })["DT_RESULT"];
                // The one summary row names the competitor series by its COMP_CARSERIES_CODE,
                // returned as COMP_CARSERIES_NAME.
                Assert.Equal("竞品8919", Assert.Single(summary.Rows.Cast<DataRow>())["COMP_CARSERIES_NAME"]);
            });
        }

        [Fact]
        public void KpiScoreReportGivesAZeroTargetRateForAZeroTarget()
        {
            // Seeds a monthly target of 0 for the new intent customer target type, against an
            // actual count of 5 for the same month and dealer.
            DBVairable.UpdateDataByVairable(@"INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_SHORT_NAME, BIG_AREA_ID) VALUES ('D8920', '佛山店', 'BA8920');
                INSERT INTO T_MDM_ORG_BIG_AREA (BIG_AREA_ID, BIG_AREA_NAME) VALUES ('BA8920', '大区8920');
                INSERT INTO T_VE_CAP_BASE_REFERDLR_INFO (REFERENCE_ID, DLR_ID) VALUES ('R8920', 'D8920');
                INSERT INTO T_VE_CAP_BASE_REFERENCE_SYS (REFERENCE_ID, REFERENCE_NAME) VALUES ('R8920', '参照8920');
                INSERT INTO T_VE_DB_TARGET_TYPE (TARGET_TYPE_ID, TARGET_TYPE_NAME, CAR_BRAND_CODE) VALUES ('TT8920', '展厅新增意向客户数目标', 'B8920');
                INSERT INTO T_VE_BU_PUR_MONTH_TARGET (DLR_ID, TARGET_TYPE_ID, TARGET_MONTH, TARGET_VALUE, IS_ENABLE) VALUES ('D8920', 'TT8920', '202401', 0, '1');
                INSERT INTO T_VE_CAP_VOPR_DLRKPI_INFO (DLR_ID, CAR_BRAND_CODE, KPI_YEAR_AND_MONTH, ADD_NEW_CUSTOMER_NUM) VALUES ('D8920', 'B8920', '202401', 5)",
                new Dictionary<string, string>(), "");
            try
            {
                DataTable report = (DataTable)new CAP.DKpiScoreIntegrate().QueryKpiScoreIntegrate(new Dictionary<string, object> { { "CAR_BRAND_CODE", "B8920" },
                    { "START_DATE", "202401" }, { "END_DATE", "202401" } })["DT"];
                // The first row, named 全国, gives a target rate of 0m, so a zero target yields zero
                // instead of a division error.
                Assert.Equal(new object[] { "全国", 0m }, new[] { report.Rows[0]["NAME"], report.Rows[0]["展厅新增意向客户数目标达成率1"] });
            }
            finally
            {
                DBVairable.UpdateDataByVairable(@"DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID = 'D8920'; DELETE FROM T_MDM_ORG_BIG_AREA WHERE BIG_AREA_ID = 'BA8920';
                    DELETE FROM T_VE_CAP_BASE_REFERDLR_INFO WHERE DLR_ID = 'D8920'; DELETE FROM T_VE_CAP_BASE_REFERENCE_SYS WHERE REFERENCE_ID = 'R8920';
                    DELETE FROM T_VE_DB_TARGET_TYPE WHERE TARGET_TYPE_ID = 'TT8920'; DELETE FROM T_VE_BU_PUR_MONTH_TARGET WHERE DLR_ID = 'D8920';
                    DELETE FROM T_VE_CAP_VOPR_DLRKPI_INFO WHERE DLR_ID = 'D8920'", new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void KpiValueReportTotalsOnlyTheChosenDealers()
        {
            // Two dealers of the same brand and big area are seeded, with DEALER_FACT_NUM values 1
            // and 2.
            DBVairable.UpdateDataByVairable(@"INSERT INTO T_MDM_ORG_DLR (DLR_ID, PARENT_DLR_ID, DLR_SORT, CAR_BRAND_CODE, BIG_AREA_ID) VALUES ('D8921', 'D8921', '0', 'B8921', 'BA8921'), ('E8921', 'E8921', '0', 'B8921', 'BA8921');
                INSERT INTO T_MDM_ORG_BIG_AREA (BIG_AREA_ID, BIG_AREA_NAME) VALUES ('BA8921', '大区8921');
                INSERT INTO T_VE_CAP_VOPR_DLRKPI_INFO (DLR_ID, CAR_BRAND_CODE, KPI_YEAR_AND_MONTH, DEALER_FACT_NUM, TEST_DRIVE_CAR_NUM, ADD_NEW_CUSTOMER_NUM, ADD_INTENT_ORDER_NUM,
                LEAVE_INTENT_ORDER_NUM, ADD_INTENT_CUSTOMER_NUM, RETAIN_SALE_CAR_NUM, DELIVERY_QTY) VALUES ('D8921', 'B8921', '202401', 1, 0, 0, 0, 0, 0, 0, 0), ('E8921', 'B8921', '202401', 2, 0, 0, 0, 0, 0, 0, 0)",
                new Dictionary<string, string>(), "");
            try
            {
                // Only D8921 is chosen. Every row of the result, three in all, is expected to show
                // its value of 1, so E8921's 2 is kept out of the totals.
                DataTable report = (DataTable)new CAP.DKpiValueIntegrate().QueryKpiValueIntegrate(new Dictionary<string, object> { { "CAR_BRAND_CODE", "B8921" }, { "DLR_ID", "D8921" },
                    { "START_DATE", "2024-01-01" }, { "END_DATE", "2024-02-01" } })["DT"];
                Assert.Equal(new object[] { 1m, 1m, 1m }, report.Rows.Cast<DataRow>().Select(r => r["COME_NUM1"]).ToArray());
            }
            finally
            {
                DBVairable.UpdateDataByVairable(@"DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID IN ('D8921', 'E8921'); DELETE FROM T_MDM_ORG_BIG_AREA WHERE BIG_AREA_ID = 'BA8921';
                    DELETE FROM T_VE_CAP_VOPR_DLRKPI_INFO WHERE DLR_ID IN ('D8921', 'E8921')", new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void ProducedNotSoldReportCountsAnIntentOnceForACarTypeOfSeveralPlanCodes()
        {
            RolledBack(tran =>
            {
                // One intent points at configuration CFG8923, whose small car type SC8923 has two
                // plan rows with different codes. A join through plan codes could count the intent
                // twice.
                Run(tran, @"INSERT INTO T_MDM_DLR_CUST_INTENT (INTENT_CUST_NO, DLR_CUST_NO, INTENT_CAR_TYPE, INTENT_LEVEL) VALUES ('I8923', 'C8923', 'CFG8923', 'A');
                    INSERT INTO T_MDM_DLR_CUST_INFO (DLR_CUST_NO, DLR_ID) VALUES ('C8923', 'D8923');
                    INSERT INTO T_MDM_VE_CAR_CONFIG (CAR_CONFIG_CODE, SMALL_CAR_TYPE_ID) VALUES ('CFG8923', 'ST8923');
                    INSERT INTO T_MDM_SMALL_CAR_TYPE (SMALL_CAR_TYPE_ID, SMALL_CAR_TYPE_CODE, CAR_BRAND_CODE) VALUES ('ST8923', 'SC8923', 'B8923');
                    INSERT INTO T_VE_CAP_CARTYPE_PLAN (THIRTEEN_PNAME, EIGTEEN_CODE, CAR_BRAND_CODE) VALUES ('SC8923', 'SC8923AAAAA', 'B8923'), ('SC8923', 'SC8923BBBBB', 'B8923');
                    INSERT INTO T_MDM_ORG_DLR (DLR_ID, AREA_ID) VALUES ('D8923', 'SA8923');
                    INSERT INTO T_MDM_ORG_SMALL_AREA (SMALL_AREA_ID, BIG_AREA_ID) VALUES ('SA8923', 'BA8923');
                    INSERT INTO T_MDM_ORG_BIG_AREA (BIG_AREA_ID) VALUES ('BA8923')");
                DataTable report = (DataTable)new CAP.DProduceNotMarketNew().QueryProduceNotMarketNew(tran, new Dictionary<string, object> { { "DLR_ID", "D8923" } })["DT_RESULT"];
                // INTENT_COUNT is 1, so the intent is counted once even though its car type has
                // two plan codes.
                Assert.Equal(1, Convert.ToInt32(Assert.Single(report.Rows.Cast<DataRow>())["INTENT_COUNT"]));
            });
        }

        [Fact]
        public void DefeatedRecordsAreListedUpToTheEndDate()
        {
            RolledBack(tran =>
            {
                // Seeds a defeat result with lost reason R1 and result type S1. The lookup rows
                // under VE0069 and VE0062 let the report resolve those codes, and the dealer,
                // intent, customer and car type rows complete its joins.
                Run(tran, @"INSERT INTO T_MDM_BU_VISIT_RESULT (INTENT_LEVEL, DLR_ID, INTENT_CUST_ID, INTENT_CAR_TYPE_CODE, FAILER_CAR_TYPE_CODE, LOST_FAILER_REASON_ID, RESULT_TYPE)
                    VALUES ('F', 'D8924', 'I8924', 'SC8924', 'CT8924', 'R1', 'S1');
                    INSERT INTO T_MDM_ORG_DLR (DLR_ID) VALUES ('D8924');
                    INSERT INTO T_MDM_DLR_CUST_INTENT (INTENT_CUST_NO, DLR_CUST_NO) VALUES ('I8924', 'C8924');
                    INSERT INTO T_MDM_DLR_CUST_INFO (DLR_CUST_NO) VALUES ('C8924');
                    INSERT INTO T_MDM_SMALL_CAR_TYPE (SMALL_CAR_TYPE_CODE) VALUES ('SC8924');
                    INSERT INTO T_MDM_COMP_CAR_TYPE (COMP_CARTYPE_CODE, COMP_CARSERIES_ID) VALUES ('CT8924', 'CS8924');
                    INSERT INTO T_MDM_COMP_CAR_SERIES (COMP_CARSERIES_ID) VALUES ('CS8924');
                    INSERT INTO T_CYVATRA_LOOKUP_VALUE (LOOKUP_TYPE_CODE, LOOKUP_VALUE_CODE) VALUES ('VE0069', 'R1'), ('VE0062', 'S1')");
                CAP.DQuerySaleDefeatedRecord records = new CAP.DQuerySaleDefeatedRecord();
                // With an end date of yesterday the record is not listed.
                Assert.Empty(((DataTable)records.QuerySaleDefeatedRecord(tran, new Dictionary<string, object> { { "DLR_ID", "D8924" }, { "END_DATE", Today(-1) } })["DT_RESULT"]).Rows);
                // With an end date of today it is listed once, so the end date bounds which
                // records appear.
                Assert.Single(((DataTable)records.QuerySaleDefeatedRecord(tran, new Dictionary<string, object> { { "DLR_ID", "D8924" }, { "END_DATE", Today() } })["DT_RESULT"]).Rows);
            });
        }

        [Fact]
        public void ToShopReportIsEmptyWithoutDataAndTakesNoDealer()
        {
            // The report takes no transaction and no fixture is seeded, so both calls read
            // whatever data is committed.
            CAP.DQueryToShopData report = new CAP.DQueryToShopData();
            // A dealer id with no data gives an empty result table.
            Assert.Empty(((DataTable)report.QueryToShopData(new Dictionary<string, object> { { "DLR_ID", "D8925" } })["DT_RESULT"]).Rows);
            // Without any dealer id, a brand with no data still gives an empty table instead of
            // failing.
            Assert.Empty(((DataTable)report.QueryToShopData(new Dictionary<string, object> { { "CAR_BRAND_CODE", "B8925" } })["DT_RESULT"]).Rows);
        }

        [Fact]
        public void TestDriveReportCountsTheVisitsAndDrivesOfTheEndDay()
        {
            RolledBack(tran =>
            {
                // Seeds one showroom visit created today at 10:00 and one drive order with no date
                // column set, both for dealer D8926.
                Run(tran, @"INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_SHORT_NAME) VALUES ('D8926', '惠州店');
                    INSERT INTO T_MDM_BU_COME_ORDER (COME_ID, DLR_ID, CREATETIME) VALUES ('CO8926', 'D8926', TO_DATE('" + Today() + @" 10:00:00', 'YYYY-MM-DD HH24:MI:SS'));
                    INSERT INTO T_MDM_BU_DRIVER_ORDER (DRIVER_ID, DLR_ID, GIFT_QTY) VALUES ('DR8926', 'D8926', 1)");
                // The range runs from yesterday to today, and the dealer gets exactly one report
                // row.
                DataRow row = Assert.Single(((DataTable)new CAP.DTestDrive().QueryTestDrive(tran, new Dictionary<string, object> { { "DLR_ID", "D8926" }, { "START_DATE", Today(-1) },
                    { "END_DATE", Today() } })["DT_RESULT"]).Rows.Cast<DataRow>());
                // The visit and the drive are each counted once. The counts are converted to int
                // because their numeric type depends on the report's query.
                Assert.Equal(new[] { 1, 1 }, new[] { Convert.ToInt32(row["COME_AMOUNT"]), Convert.ToInt32(row["DRIVER_AMOUNT"]) });
            });
        }
    }
}
