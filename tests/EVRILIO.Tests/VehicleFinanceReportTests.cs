/*
 * Tests for the vehicle finance and report data-access classes, in three kinds. Some pass
 * incomplete dictionaries, often with a null transaction, and check the exact message of the first
 * rule broken. Others seed rows, run a write method inside a transaction that RolledBack always
 * rolls back, and read the effect through Rows in that same transaction. Report tests query and
 * compare selected columns through Cells. Rows seeded with Execute outside the transaction are
 * deleted in finally blocks, detail tables before their masters, and each test keys its rows with
 * its own number such as 8951.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.DataAccess.Vehicle.Report;
using EVRILIO.DataAccess.Vehicle.Report.CAP;
using EVRILIO.DataAccess.Vehicle.Report.Inventory;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;
using static EVRILIO.Tests.ConfiguredSqlTests;

namespace EVRILIO.Tests
{
    /// <summary>
    /// Vehicle data access (Finance, Report): the rules checked before the database is touched.
    /// </summary>
    public class VehicleFinanceReportTests
    {
        /// <summary>
        /// AddInvoiceExpress must reject a bad express date before it looks at the invoice number,
        /// and its message carries the number given in ROWNO.
        /// </summary>
        [Fact]
        public void InvoiceExpressChecksDateThenInvoiceNo()
        {
            var bad = new Dictionary<string, string> { { "ROWNO", "3" }, { "EXPRESS_DATE", "x" }, { "INVOICE_NO", "N1" } };
            // Assert.Throws<Exception> matches the exact type, so a NullReferenceException from
            // the null transaction would fail here; the date check therefore has to throw before
            // the transaction is touched.
            Assert.Equal("@第3行，快递日期时间格式不对，操作已终止！",
                Assert.Throws<Exception>(() => new DInvoiceExpress().AddInvoiceExpress(null, bad)).Message);
            // The failed call still changed the caller's dictionary: CAR_BRAND_CODE and MODEL_NAME
            // were added as empty strings before the date check threw.
            Assert.Equal("", bad["CAR_BRAND_CODE"]);
            Assert.Equal("", bad["MODEL_NAME"]);

            // A valid leap-day date gets past the date check, so the missing INVOICE_NO is the
            // only fault left to report.
            var noInvoice = new Dictionary<string, string> { { "EXPRESS_DATE", "2024-02-29" } };
            Assert.Equal("发票号码为空.",
                Assert.Throws<Exception>(() => new DInvoiceExpress().AddInvoiceExpress(null, noInvoice)).Message);
        }

        /// <summary>
        /// Each method checks its keys in a fixed order, so supplying one key moves the message on
        /// to the next missing one.
        /// </summary>
        [Fact]
        public void CollectInvoiceStopsAtFirstMissingKey()
        {
            DHostInvoice_New invoice = new DHostInvoice_New();
            // With an empty dictionary the collect ID is reported first; the operator check only
            // follows once COLLECT_INVOICE_M_ID is present.
            Assert.Equal("汇总ID为空。",
                Assert.Throws<Exception>(() => invoice.AuditSendCollectInvoice(null, new Dictionary<string, string>())).Message);
            Assert.Equal("操作人为空。", Assert.Throws<Exception>(() => invoice.AuditSendCollectInvoice(null,
                new Dictionary<string, string> { { "COLLECT_INVOICE_M_ID", "1" } })).Message);

            // The red collect method throws DataAccessException rather than plain Exception, and
            // with the bill number and ID list present it reports the missing brand.
            var red = new Dictionary<string, string> { { "COLLECT_BILL_NO", "C1" }, { "INV_APPLY_M_ID_LIST", "1" } };
            Assert.Equal("品牌为空",
                Assert.Throws<DataAccessException>(() => invoice.ExeCollectInvoice_RED_NEW(null, red)).Message);
            // Removing INV_APPLY_M_ID_LIST changes the message, so the ID list is checked before
            // the brand.
            red.Remove("INV_APPLY_M_ID_LIST");
            Assert.Equal("发票申请ID为空",
                Assert.Throws<DataAccessException>(() => invoice.ExeCollectInvoice_RED_NEW(null, red)).Message);
        }

        /// <summary>
        /// Report queries refuse a request without their required keys before running any SQL.
        /// </summary>
        [Fact]
        public void ReportsRefuseMissingRequiredKeys()
        {
            // GetDLR_Dable checks CAR_BRAND_CODE first and EMP_ID only once a brand is given.
            Assert.Equal("品牌不能为空", Assert.Throws<DataAccessException>(() =>
                new DKPI1CompleteSchedule().GetDLR_Dable(new Dictionary<string, string>())).Message);
            Assert.Equal("EMP_ID不能为空", Assert.Throws<DataAccessException>(() =>
                new DKPI1CompleteSchedule().GetDLR_Dable(new Dictionary<string, string> { { "CAR_BRAND_CODE", "B" } })).Message);
            // An empty TYPE counts as missing, not only an absent key.
            Assert.Equal("类型为空！", Assert.Throws<DataAccessException>(() =>
                new DDLRReturnDetailReport().QueryDLRRrturn(new Dictionary<string, string> { { "TYPE", "" } })).Message);
            // QueryAllDlr throws plain Exception naming COUNT_TYPE when that key is absent.
            Assert.Equal("参数COUNT_TYPE不存在!", Assert.Throws<Exception>(() =>
                new DDlrStoreAndOrdersMactingRate().QueryAllDlr(new Dictionary<string, string>())).Message);
        }

        /// <summary>
        /// Runs work inside a new transaction from Gateway.Default and rolls it back in finally, so
        /// writes made through tran never persist, even when an assertion inside work fails; that
        /// failure still propagates after the rollback.
        /// </summary>
        private static void RolledBack(Action<DbTransaction> work)
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try { work(tran); }
            finally { tran.Rollback(); }
        }

        /// <summary>
        /// Reads through the same transaction so uncommitted writes are visible; only the first
        /// result table is used, and each row becomes its values joined by "|", e.g. brand 1,
        /// amount -200 and count 2 give "1|-200|2".
        /// </summary>
        private static string[] Rows(DbTransaction tran, string sql)
        {
            return Gateway.Default.FromCustomSql(sql).SetTransaction(tran).ToDataSet().Tables[0].Rows.Cast<DataRow>()
                .Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        /// <summary>
        /// Two applications of one dealer in different brands: M8951A is brand 1, 200, with two
        /// vehicle lines; M8951B is brand 2, 50, with one line.
        /// </summary>
        [Fact]
        public void SummaryRedInvoiceIsOnePerBrandWithEveryVehicle()
        {
            Execute("INSERT INTO T_VE_DB_DLR_SALEINFO (DLR_ID, DLR_SHORT_NAME, INV_NAME, IS_ENABLE) VALUES ('D8951', '店', '某专营店', '1')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, INVOICE_APPLY_NO, CUST_ID, CUST_TYPE, INV_APPLY_AMOUNT, TRANSPORT_COST, CAR_BRAND_CODE) VALUES ('M8951A', 'IV8951A', 'D8951', 'A', 200, 0, '1')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, INVOICE_APPLY_NO, CUST_ID, CUST_TYPE, INV_APPLY_AMOUNT, TRANSPORT_COST, CAR_BRAND_CODE) VALUES ('M8951B', 'IV8951B', 'D8951', 'A', 50, 0, '2')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8951A1', 'M8951A', 100)");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8951A2', 'M8951A', 100)");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8951B1', 'M8951B', 50)");
            try
            {
                RolledBack(tran =>
                {
                    // OLD_INV_APPLY_M_ID_LIST holds invoice apply numbers (IV...), not the M...
                    // IDs, and DK_LIST and RED_LIST give one entry per number in the same order.
                    new DHostInvoice_New().AddRedInvoice_Disenable(tran, Values("OLD_INV_APPLY_M_ID_LIST", "IV8951A,IV8951B", "DK_LIST", "0,0", "RED_LIST", "2,2", "USER_ID", "U001"));
                    // Red applications are those with INVOICE_APPLY_TYPE '3'; one per brand is
                    // expected, with the amount negated and every vehicle line copied: "1|-200|2"
                    // and "2|-50|1".
                    Assert.Equal(new[] { "1|-200|2", "2|-50|1" }, Rows(tran, "SELECT M.CAR_BRAND_CODE, M.INV_APPLY_AMOUNT, (SELECT COUNT(1) FROM T_VE_BU_INV_APPLY_D D WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID) FROM T_VE_BU_INV_APPLY_M M WHERE M.CUST_ID = 'D8951' AND M.INVOICE_APPLY_TYPE = '3' ORDER BY M.CAR_BRAND_CODE"));
                });
            }
            finally
            {
                // Cleanup runs even after a failed assertion, removing detail lines before their
                // masters.
                Execute("DELETE FROM T_VE_BU_INV_APPLY_D WHERE INV_APPLY_M_ID IN ('M8951A', 'M8951B')");
                Execute("DELETE FROM T_VE_BU_INV_APPLY_M WHERE INV_APPLY_M_ID IN ('M8951A', 'M8951B')");
                Execute("DELETE FROM T_VE_DB_DLR_SALEINFO WHERE DLR_ID = 'D8951'");
                Execute("DELETE FROM T_CYVATRA_FORM_CODE WHERE DLR_ID = 'HOST' AND FORM_TYPE_ID = '1513'");
            }
        }

        /// <summary>
        /// Four applications: A (dealer D8952, brand 1, 200, two lines), B (same dealer and brand,
        /// 50, one line), E (same dealer, brand 2, 30, one line) and C (customer C8952, type 2,
        /// brand 1, 80, one line).
        /// </summary>
        [Fact]
        public void RedApplicationIsOnePerGroupOrOnePerInvoice()
        {
            Execute("INSERT INTO T_VE_DB_DLR_SALEINFO (DLR_ID, DLR_SHORT_NAME, INV_NAME, IS_ENABLE) VALUES ('D8952', '店', '某专营店', '1')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, INVOICE_APPLY_NO, CUST_ID, CUST_TYPE, INV_APPLY_AMOUNT, TRANSPORT_COST, CAR_BRAND_CODE) VALUES ('M8952A', 'IV8952A', 'D8952', 'A', 200, 0, '1')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, INVOICE_APPLY_NO, CUST_ID, CUST_TYPE, INV_APPLY_AMOUNT, TRANSPORT_COST, CAR_BRAND_CODE) VALUES ('M8952B', 'IV8952B', 'D8952', 'A', 50, 0, '1')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, INVOICE_APPLY_NO, CUST_ID, CUST_TYPE, APPLICANT_NAME, INV_APPLY_AMOUNT, TRANSPORT_COST, CAR_BRAND_CODE) VALUES ('M8952C', 'IV8952C', 'C8952', '2', '张三', 80, 0, '1')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8952A1', 'M8952A', 100)");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8952A2', 'M8952A', 100)");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8952B1', 'M8952B', 50)");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8952C1', 'M8952C', 80)");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, INVOICE_APPLY_NO, CUST_ID, CUST_TYPE, INV_APPLY_AMOUNT, TRANSPORT_COST, CAR_BRAND_CODE) VALUES ('M8952E', 'IV8952E', 'D8952', 'A', 30, 0, '2')");
            Execute("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, CAR_PRICE) VALUES ('D8952E1', 'M8952E', 30)");
            // An earlier red application of the same dealer, staged under its own batch.
            Execute("INSERT INTO T_VE_BU_INV_APPLY_M_TMP (INV_APPLY_M_ID, CUST_ID, CUST_TYPE, CAR_BRAND_CODE, RED_INV_APPLY_TYPE, CREATOR, INV_APPLY_AMOUNT, TRANSPORT_COST, UPDATE_CONTROL_ID, CREATED_DATE) VALUES ('M8952X', 'D8952', 'A', '1', '2', '1', 999, 0, 'B8952', SYSDATE)");
            try
            {
                RolledBack(tran =>
                {
                    // DK_LIST and RED_LIST align with INV_APPLY_M_ID_LIST by position, so C alone
                    // has DK 0 and RED 1.
                    new DHostInvoice_New().AddRedInvoice(tran, Values("INV_APPLY_M_ID_LIST", "M8952A,M8952B,M8952C,M8952E", "DK_LIST", "1,1,0,1", "RED_LIST", "2,2,1,2", "USER_ID", "U001", "INV_APPLY_M_ID", ""));
                    // A and B merge into one red application, -(200+50) = -250 with 2+1 = 3 lines;
                    // E stays apart by brand at -30; C gets its own at -80 with its applicant name
                    // kept. The staged M8952X row of 999 is not summed into -250.
                    Assert.Equal(new[] { "C8952|1|张三|-80|1", "D8952|1|某专营店|-250|3", "D8952|2|某专营店|-30|1" }, Rows(tran, "SELECT M.CUST_ID, M.CAR_BRAND_CODE, M.APPLICANT_NAME, M.INV_APPLY_AMOUNT, (SELECT COUNT(1) FROM T_VE_BU_INV_APPLY_D D WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID) FROM T_VE_BU_INV_APPLY_M M WHERE M.CUST_ID IN ('D8952', 'C8952') AND M.INVOICE_APPLY_TYPE = '3' ORDER BY M.CUST_ID, M.CAR_BRAND_CODE"));
                });
            }
            finally
            {
                // The temporary-table cleanup covers the four application IDs as well as the
                // staged M8952X row.
                Execute("DELETE FROM T_VE_BU_INV_APPLY_M_TMP WHERE INV_APPLY_M_ID IN ('M8952A', 'M8952B', 'M8952C', 'M8952E', 'M8952X')");
                Execute("DELETE FROM T_VE_BU_INV_APPLY_D WHERE INV_APPLY_M_ID IN ('M8952A', 'M8952B', 'M8952C', 'M8952E')");
                Execute("DELETE FROM T_VE_BU_INV_APPLY_M WHERE INV_APPLY_M_ID IN ('M8952A', 'M8952B', 'M8952C', 'M8952E')");
                Execute("DELETE FROM T_VE_DB_DLR_SALEINFO WHERE DLR_ID = 'D8952'");
                Execute("DELETE FROM T_CYVATRA_FORM_CODE WHERE DLR_ID = 'HOST' AND FORM_TYPE_ID = '1513'");
            }
        }

        /// <summary>
        /// No rows are seeded for D8953, yet the single collect must still report success with "1"
        /// under the return-flag key; it takes no transaction, only the dictionary and a fresh
        /// GUID.
        /// </summary>
        [Fact]
        public void SingleCollectFlagsSuccessWithOne()
        {
            IDictionary<string, object> result = new DHostInvoice_New().ExeCollectInvoice_Single(Values("CUST_ID", "D8953", "INVOICE_APPLY_TYPE", "2"), StringHelper.GetGUID());
            Assert.Equal("1", result[MessageType.消息返回标记]);
        }

        /// <summary>
        /// The import table uses the collect's bill number and tax (13) and today's date, so the
        /// only fault in its single row is the empty invoice number.
        /// </summary>
        [Fact]
        public void InvoiceImportRefusesARowWithoutInvoiceNumber()
        {
            RolledBack(tran =>
            {
                // The collect master is written through tran so it disappears with the rollback
                // and needs no cleanup.
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_COLLECT_M (COLLECT_INVOICE_M_ID, COLLECT_BILL_NO, TAX_MONEY, COLLECT_INVOICE_DATE, UPDATE_CONTROL_ID) VALUES ('C8954', 'CB8954', 13, TRUNC(SYSDATE), 'X')").SetTransaction(tran).ExecuteNonQuery();
                DataTable import = new DataTable();
                foreach (string column in new[] { "INVOICE_NO", "COLLECT_BILL_NO", "INVOICE_DATE", "GROUP_TAX", "PNAME" })
                    import.Columns.Add(column);
                import.Rows.Add("", "CB8954", DateTime.Today.ToString("yyyy-MM-dd"), "13", "P1");
                // Row numbers in the message start at 1 for the first data row.
                Assert.Equal("@第1行，发票号码不能为空！", Assert.Throws<Exception>(() => new DHostInvoice_New().IssueCollectInvoice_2(tran,
                    new Dictionary<string, object> { { "IMPORTDATA", import }, { "USER_ID", "U001" } })).Message);
            });
        }

        /// <summary>
        /// Exporting by bill number moves the collect from status 25 to 35, and with it the
        /// application lines reached through T_VE_BU_INV_APPLY_M.COLLECT_INVOICE_ID.
        /// </summary>
        [Fact]
        public void ExportAllMovesTheCollectAndItsApplicationLinesTo35()
        {
            RolledBack(tran =>
            {
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_COLLECT_M (COLLECT_INVOICE_M_ID, COLLECT_BILL_NO, ASTATUS) VALUES ('C8956', 'CB8956', '25')").SetTransaction(tran).ExecuteNonQuery();
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, COLLECT_INVOICE_ID) VALUES ('M8956', 'C8956')").SetTransaction(tran).ExecuteNonQuery();
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, INVOICE_APPLY_STATUS) VALUES ('D8956', 'M8956', '25')").SetTransaction(tran).ExecuteNonQuery();
                new DHostInvoice_New().CollectInvExportAll(tran, Values("COLLECT_BILL_NO", "CB8956", "USER_ID", "U001"));
                // A single joined row "35|35" shows the collect status and the line status both
                // moved.
                Assert.Equal(new[] { "35|35" }, Rows(tran, "SELECT C.ASTATUS, D.INVOICE_APPLY_STATUS FROM T_VE_BU_INV_COLLECT_M C, T_VE_BU_INV_APPLY_D D WHERE C.COLLECT_INVOICE_M_ID = 'C8956' AND D.INV_APPLY_D_ID = 'D8956'"));
            });
        }

        /// <summary>
        /// A red collect at status 20 with matching UPDATE_CONTROL_ID is rolled back; both the
        /// application master and its line must end at status 4.
        /// </summary>
        [Fact]
        public void RedCollectRollbackStepsTheApplicationLinesBackToo()
        {
            RolledBack(tran =>
            {
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_COLLECT_M (COLLECT_INVOICE_M_ID, COLLECT_BILL_NO, ASTATUS, UPDATE_CONTROL_ID) VALUES ('C8970', 'CB8970', '20', 'X8970')").SetTransaction(tran).ExecuteNonQuery();
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_COLLECT_D (COLLECT_INVOICE_D_ID, COLLECT_INVOICE_M_ID) VALUES ('CD8970', 'C8970')").SetTransaction(tran).ExecuteNonQuery();
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, COLLECT_INVOICE_ID, INVOICE_APPLY_STATUS) VALUES ('M8970', 'C8970', '20')").SetTransaction(tran).ExecuteNonQuery();
                Gateway.Default.FromCustomSql("INSERT INTO T_VE_BU_INV_APPLY_D (INV_APPLY_D_ID, INV_APPLY_M_ID, INVOICE_APPLY_STATUS) VALUES ('D8970', 'M8970', '20')").SetTransaction(tran).ExecuteNonQuery();
                // STATUS and UPDATE_CONTROL_ID repeat the seeded values '20' and 'X8970'.
                new DHostInvoice_New().CollectInvoiceRollback(tran, Values("COLLECT_INVOICE_M_ID", "C8970", "STATUS", "20", "INVOICE_TYPE", "red", "UPDATE_CONTROL_ID", "X8970", "USER_ID", "U001"));
                Assert.Equal(new[] { "4|4" }, Rows(tran, "SELECT M.INVOICE_APPLY_STATUS, D.INVOICE_APPLY_STATUS FROM T_VE_BU_INV_APPLY_M M, T_VE_BU_INV_APPLY_D D WHERE M.INV_APPLY_M_ID = 'M8970' AND D.INV_APPLY_D_ID = 'D8970'"));
            });
        }

        /// <summary>
        /// Two ungrouped collects (FS_STATUS '0') of company 4000 are merged; the new row is found
        /// by DLR_ID, so the FS_ID value D8971 is expected to land there.
        /// </summary>
        [Fact]
        public void CollectGroupSavesTheGivenCompanyCodeWithTheSums()
        {
            Execute("INSERT INTO T_VE_BU_INV_COLLECT_M (COLLECT_INVOICE_M_ID, FS_STATUS, PV_COMP_CODE, INV_AMOUNT, TOTAL_MONEY_ALL) VALUES ('C8971A', '0', '4000', 100, 113)");
            Execute("INSERT INTO T_VE_BU_INV_COLLECT_M (COLLECT_INVOICE_M_ID, FS_STATUS, PV_COMP_CODE, INV_AMOUNT, TOTAL_MONEY_ALL) VALUES ('C8971B', '0', '4000', 50, 56)");
            try
            {
                RolledBack(tran =>
                {
                    new DHostInvoice_New().ExeCollectInvoiceGroup(tran, Values("COLLECT_INVOICE_M_ID", "C8971A,C8971B", "PV_COMP_CODE", "4000", "USER_ID", "U001", "FS_ID", "D8971"));
                    // The sums follow from the seeds: 100+50 = 150 and 113+56 = 169, with the
                    // company code kept as given.
                    Assert.Equal(new[] { "4000|150|169" }, Rows(tran, "SELECT PV_COMP_CODE, INV_AMOUNT, TOTAL_MONEY_ALL FROM T_VE_BU_INV_COLLECT_M WHERE DLR_ID = 'D8971'"));
                });
            }
            finally
            {
                Execute("DELETE FROM T_VE_BU_INV_COLLECT_M WHERE COLLECT_INVOICE_M_ID IN ('C8971A', 'C8971B')");
            }
        }

        /// <summary>
        /// Joins the named columns of each row with "|", in the order given; DataRow throws
        /// ArgumentException for an unknown column name, so a renamed output column fails the test.
        /// </summary>
        private static string[] Cells(DataTable table, params string[] columns)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join("|", columns.Select(c => r[c]))).ToArray();
        }

        /// <summary>
        /// Nothing is seeded here, so this relies on brand and dealer data already present for
        /// HOST; exactly one row per brand is expected.
        /// </summary>
        [Fact]
        public void NationalDealerListIsOneRowPerBrand()
        {
            Assert.Equal(new[] { "NISSAN|日产" }, Cells(new DDlrStoreAndOrdersMactingRate().QueryAllDlr(Values("COUNT_TYPE", "0", "DLR_ID_LIST", "HOST")), "CAR_BRAND_CODE", "CAR_BRAND_CN"));
        }

        /// <summary>
        /// One audited income record R8960 is linked by two cash bills sharing CASH_BILL_NO CB8960;
        /// the report must list it once, not once per bill.
        /// </summary>
        [Fact]
        public void PAIncomeListsARecordWithTwoCashBillsOnce()
        {
            Execute("INSERT INTO V_CYVATRA_DLR_ORG_PA (DLR_ID, DLR_SHORT_NAME, CAR_BRAND_CODE) VALUES ('D8960', '店', 'NISSAN')");
            Execute("INSERT INTO T_VE_BU_DLR_ACCOUNT_R_INFO (DLR_ACCOUNT_R_INFO_ID, DLR_ID, CAR_BRAND_CODE, AUDIT_STATUS, MODEL_NAME, TRAN_AMOUNT) VALUES ('R8960', 'D8960', 'NISSAN', '2', 'PA', 100)");
            Execute("INSERT INTO T_VE_FI_FINANCE_CASH_BILL (CASH_BILL_ID, CASH_BILL_NO, LINK_ORDER_ID) VALUES ('B8960A', 'CB8960', 'R8960')");
            Execute("INSERT INTO T_VE_FI_FINANCE_CASH_BILL (CASH_BILL_ID, CASH_BILL_NO, LINK_ORDER_ID) VALUES ('B8960B', 'CB8960', 'R8960')");
            try
            {
                Assert.Equal(new[] { "D8960|100|CB8960" }, Cells((DataTable)new DFrmStorageReport().QueryFrmDlrDailyIncomePA(Values("DLR_ID", "D8960"))[StaticConstant.DT_RESULT], "DLR_ID", "TRAN_AMOUNT", "CASH_BILL_NO"));
            }
            finally
            {
                Execute("DELETE FROM T_VE_FI_FINANCE_CASH_BILL WHERE LINK_ORDER_ID = 'R8960'");
                Execute("DELETE FROM T_VE_BU_DLR_ACCOUNT_R_INFO WHERE DLR_ACCOUNT_R_INFO_ID = 'R8960'");
                Execute("DELETE FROM V_CYVATRA_DLR_ORG_PA WHERE DLR_ID = 'D8960'");
            }
        }

        /// <summary>
        /// The order line's RECEIVE_SH_ID is A8961, the receiving house's ANSWER_CODE, not its ID
        /// R8961; the city group M8961 sits on the sending house S8961 with the receiving house as
        /// its detail.
        /// </summary>
        [Fact]
        public void FreeBoardShowsTheCityGroupAndOnlyTheUsersDealers()
        {
            Execute("INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_SHORT_NAME, CAR_BRAND_CODE) VALUES ('D8961', '看板店', 'NISSAN')");
            Execute("INSERT INTO T_VE_DB_CAR_STOCK_HOUSE (CAR_STOCK_HOUSE_ID, CAR_HOUSE_NAME) VALUES ('S8961', '发车库')");
            Execute("INSERT INTO T_VE_DB_CAR_STOCK_HOUSE (CAR_STOCK_HOUSE_ID, CAR_HOUSE_NAME, ANSWER_CODE) VALUES ('R8961', '收车库', 'A8961')");
            Execute("INSERT INTO T_VE_BU_PUR_ORDER (PUR_ORDER_ID, DLR_ID, CASH_TYPE_ID) VALUES ('P8961', 'D8961', '8')");
            Execute("INSERT INTO T_VE_BU_PUR_ORDER_D (PUR_ORDER_D_ID, PUR_ORDER_ID, SEND_SH_ID, RECEIVE_SH_ID, PUR_STATUS, CAR_BRAND_CODE) VALUES ('PD8961', 'P8961', 'S8961', 'A8961', '400', 'NISSAN')");
            Execute("INSERT INTO T_VE_DB_CITY_HOUSE_M (CITY_HOUSE_M_ID, CAR_STOCK_HOUSE_ID, CITY_DLR_GROUP_NAME, MATCHING_BOARD_NUM, IS_ENABLE) VALUES ('M8961', 'S8961', '城市组', 6, '1')");
            Execute("INSERT INTO T_VE_DB_CITY_HOUSE_D (CITY_HOUSE_M_ID, CAR_STOCK_HOUSE_ID, IS_ENABLE) VALUES ('M8961', 'R8961', '1')");
            try
            {
                // Returns the dealer name, CONTAIN_CNT and group name from the DT_RESULT table.
                Func<Dictionary<string, string>, string[]> board = v => Cells((DataTable)new DFreeBorad().QueryFreeBorad(v)[StaticConstant.DT_RESULT], "DLR_SHORT_NAME", "CONTAIN_CNT", "CITY_DLR_GROUP_NAME");
                // CONTAIN_CNT is expected to equal the group's MATCHING_BOARD_NUM of 6.
                Assert.Equal(new[] { "看板店|6|城市组" }, board(Values("USER_ID", "U001", "DLR_IDS", "D8961")));
                // Without DLR_IDS the same user sees none of the seeded dealer's rows.
                Assert.Empty(board(Values("USER_ID", "U001")));
            }
            finally
            {
                Execute("DELETE FROM T_VE_DB_CITY_HOUSE_D WHERE CITY_HOUSE_M_ID = 'M8961'");
                Execute("DELETE FROM T_VE_DB_CITY_HOUSE_M WHERE CITY_HOUSE_M_ID = 'M8961'");
                Execute("DELETE FROM T_VE_BU_PUR_ORDER_D WHERE PUR_ORDER_ID = 'P8961'");
                Execute("DELETE FROM T_VE_BU_PUR_ORDER WHERE PUR_ORDER_ID = 'P8961'");
                Execute("DELETE FROM T_VE_DB_CAR_STOCK_HOUSE WHERE CAR_STOCK_HOUSE_ID IN ('S8961', 'R8961')");
                Execute("DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID = 'D8961'");
            }
        }

        /// <summary>
        /// Two configurations share one series but differ in base series; each has one car at
        /// PUR_STATUS '600' in both car tables.
        /// </summary>
        [Fact]
        public void DistributeSubtotalIsOnePerDealerAndSeries()
        {
            Execute("INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_SHORT_NAME, CAR_BRAND_CODE) VALUES ('D8962', '分配店', 'NISSAN')");
            Execute("INSERT INTO T_VE_BU_PUR_ORDER (PUR_ORDER_ID, DLR_ID) VALUES ('P8962', 'D8962')");
            foreach (string k in new[] { "A", "B" })
            {
                // Appending k gives each pass its own config, line, VIN and base series, e.g.
                // C8962A and 基准A.
                Execute("INSERT INTO V_VE_BASE_CARTYPECONFIGCOLOR (CAR_CONFIG_ID, CAR_COLOR_ID, CAR_INCOLOR_ID, CAR_SERIES_CNCODE, BASE_SERIES_CNCODE, IS_ENABLE) VALUES ('C8962" + k + "', 'X', 'Y', '系/S8962', '基准" + k + "', '1')");
                Execute("INSERT INTO T_VE_BU_PUR_ORDER_D (PUR_ORDER_D_ID, PUR_ORDER_ID, DLR_ID, VIN, CAR_CONFIG_ID, CAR_COLOR_ID, CAR_INCOLOR_ID, PUR_STATUS) VALUES ('PD8962" + k + "', 'P8962', 'D8962', 'V8962" + k + "', 'C8962" + k + "', 'X', 'Y', '600')");
                Execute("INSERT INTO T_MDM_DLR_CAR_STORE (VIN) VALUES ('V8962" + k + "')");
                Execute("INSERT INTO T_MDM_DLR_CAR (VIN) VALUES ('V8962" + k + "')");
            }
            try
            {
                // With SHOWMODE 2 each base series gives one row of count 1, followed by a
                // subtotal row of 1+1 = 2.
                Assert.Equal(new[] { "基准A|1", "基准B|1", "小计|2" }, Cells(new DDlrDistributeStat().QueryDlrDistributeStat(Values("SHOWMODE", "2", "CARSTATE", "0", "DLR_TYPE", "", "DLR_IDS", "D8962")), "BASE_SERIES_CNCODE", "CARSERIESTOT"));
            }
            finally
            {
                Execute("DELETE FROM T_MDM_DLR_CAR WHERE VIN IN ('V8962A', 'V8962B')");
                Execute("DELETE FROM T_MDM_DLR_CAR_STORE WHERE VIN IN ('V8962A', 'V8962B')");
                Execute("DELETE FROM T_VE_BU_PUR_ORDER_D WHERE PUR_ORDER_ID = 'P8962'");
                Execute("DELETE FROM T_VE_BU_PUR_ORDER WHERE PUR_ORDER_ID = 'P8962'");
                Execute("DELETE FROM V_VE_BASE_CARTYPECONFIGCOLOR WHERE CAR_CONFIG_ID IN ('C8962A', 'C8962B')");
                Execute("DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID = 'D8962'");
            }
        }

        /// <summary>
        /// D8971 is its own parent and D8972 sits under it; KPI 9 has value 3 for D8972 on a day
        /// inside the queried month.
        /// </summary>
        [Fact]
        public void SeriesKpiOfASecondaryDealerPickedAloneShowsOnItsParentsRow()
        {
            Execute("INSERT INTO T_MDM_ORG_DLR (DLR_ID, DLR_SHORT_NAME, PARENT_DLR_ID) VALUES ('D8971', '一网', 'D8971'), ('D8972', '二网', 'D8971')");
            Execute("INSERT INTO T_VE_CAP_KPIS_DATE_SUM (KPIS_ID, DLR_ID, BASE_CAR_SERIES_CODE, KPIS_DATE, KPIS_VALUE) VALUES ('9', 'D8972', 'S8971', DATE '2024-03-05', 3)");
            try
            {
                DataTable dt = (DataTable)new DKpiReportBySeries().QueryDlr(new Dictionary<string, object> { { "DLR_ID", "D8972" }, { "CAR_SERIES_CODE", "S8971" },
                    { "START_DATE", "2024-03-01" }, { "END_DATE", "2024-03-31" } }, "9")["DT_RESULT"];
                // Querying the secondary dealer alone still shows its value on the parent's row,
                // under the parent's short name.
                Assert.Equal(new[] { "一网|3" }, Cells(dt, "DLR_SHORT_NAME", "AMOUNT"));
            }
            finally
            {
                Execute("DELETE FROM T_VE_CAP_KPIS_DATE_SUM WHERE DLR_ID = 'D8972'");
                Execute("DELETE FROM T_MDM_ORG_DLR WHERE DLR_ID IN ('D8971', 'D8972')");
            }
        }

        /// <summary>
        /// The catalogue has three enabled configurations for brand B8974, but the dealer stocks
        /// only CC8974A, with colour and inner colour.
        /// </summary>
        [Fact]
        public void ZeroStockCarTypesOfTheCatalogueCarryNoColour()
        {
            // One Execute call carries several statements separated by semicolons; the car_store
            // row uses move state PM910.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, parent_dlr_id, car_brand_code) values ('D8974', '店', 'D8974', 'B8974');
                insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state) values ('S8974', 'C8974', 'V8974', 'D8974', 'PM910');
                insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_config_id, car_color_id, car_incolor_id) values ('V8974', 'C8974', 'D8974', 'CC8974A', 'COL8974', 'IN8974');
                insert into v_ve_base_cartypeconfig_mv (car_config_id, car_config_code, car_brand_code, is_enable, supply_status) values ('CC8974A', 'F8974A', 'B8974', '1', 'SP'), ('CC8974B', 'F8974B', 'B8974', '1', 'SP'), ('CC8974C', 'F8974C', 'B8974', '1', 'SP');
                insert into t_mdm_car_color (car_color_id, car_color_code, car_color_name) values ('COL8974', 'C4', '白');
                insert into t_mdm_car_incolor (car_incolor_id, car_incolor_code, car_incolor_name) values ('IN8974', 'I4', '米')");
            try
            {
                // CONTAIN_ZERO_FLAG TRUE asks for catalogue types with no stock as well.
                DataTable dt = new DDLRStockCarConfig().QueryDLRStockCarConfig(Values("STOCKTYPE", "2", "DLR_IDS", "D8974", "CAR_BRAND_CODE", "B8974", "CONTAIN_ZERO_FLAG", "TRUE"));
                // Rows for the stocked F8974A are filtered out and the rest sorted, so only the
                // two zero-stock types are checked, each with empty colour columns.
                Assert.Equal(new[] { "F8974B||", "F8974C||" }, Cells(dt, "CAR_CONFIG_CODE", "CAR_COLOR_NAMECODE", "CAR_INCOLOR_NAMECODE").Where(r => !r.StartsWith("F8974A")).OrderBy(r => r));
            }
            finally
            {
                // Cleanup uses the same multi-statement form, matching the car rows by car_id and
                // the configurations by their CC8974 prefix.
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'D8974'; delete from t_mdm_dlr_car_store where car_id = 'C8974'; delete from t_mdm_dlr_car where car_id = 'C8974';
                    delete from v_ve_base_cartypeconfig_mv where car_config_id like 'CC8974%'; delete from t_mdm_car_color where car_color_id = 'COL8974'; delete from t_mdm_car_incolor where car_incolor_id = 'IN8974'");
            }
        }
    }
}
