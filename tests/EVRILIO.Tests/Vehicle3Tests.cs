using System;
using System.Collections.Generic;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.DataAccess.Vehicle.Report;
using EVRILIO.DataAccess.Vehicle.Report.CAP;
using EVRILIO.Tools;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>
    /// Vehicle data access, group 3 (Finance, Report): the rules checked before the database is touched.
    /// </summary>
    public class Vehicle3Tests
    {
        [Fact]
        public void InvoiceExpressChecksDateThenInvoiceNo()
        {
            var bad = new Dictionary<string, string> { { "ROWNO", "3" }, { "EXPRESS_DATE", "x" }, { "INVOICE_NO", "N1" } };
            Assert.Equal("@第3行，快递日期时间格式不对，操作已终止！",
                Assert.Throws<Exception>(() => new DInvoiceExpress().AddInvoiceExpress(null, bad)).Message);
            Assert.Equal("", bad["CAR_BRAND_CODE"]);
            Assert.Equal("", bad["MODEL_NAME"]);

            var noInvoice = new Dictionary<string, string> { { "EXPRESS_DATE", "2024-02-29" } };
            Assert.Equal("发票号码为空.",
                Assert.Throws<Exception>(() => new DInvoiceExpress().AddInvoiceExpress(null, noInvoice)).Message);
        }

        [Fact]
        public void CollectInvoiceStopsAtFirstMissingKey()
        {
            DHostInvoice_New d = new DHostInvoice_New();
            Assert.Equal("汇总ID为空。",
                Assert.Throws<Exception>(() => d.AuditSendCollectInvoice(null, new Dictionary<string, string>())).Message);
            Assert.Equal("操作人为空。", Assert.Throws<Exception>(() => d.AuditSendCollectInvoice(null,
                new Dictionary<string, string> { { "COLLECT_INVOICE_M_ID", "1" } })).Message);

            var red = new Dictionary<string, string> { { "COLLECT_BILL_NO", "C1" }, { "INV_APPLY_M_ID_LIST", "1" } };
            Assert.Equal("品牌为空",
                Assert.Throws<DataAccessException>(() => d.ExeCollectInvoice_RED_NEW(null, red)).Message);
            red.Remove("INV_APPLY_M_ID_LIST");
            Assert.Equal("发票申请ID为空",
                Assert.Throws<DataAccessException>(() => d.ExeCollectInvoice_RED_NEW(null, red)).Message);
        }

        [Fact]
        public void ReportsRefuseMissingRequiredKeys()
        {
            Assert.Equal("品牌不能为空", Assert.Throws<DataAccessException>(() =>
                new DKPI1CompleteSchedule().GetDLR_Dable(new Dictionary<string, string>())).Message);
            Assert.Equal("EMP_ID不能为空", Assert.Throws<DataAccessException>(() =>
                new DKPI1CompleteSchedule().GetDLR_Dable(new Dictionary<string, string> { { "CAR_BRAND_CODE", "B" } })).Message);
            Assert.Equal("类型为空！", Assert.Throws<DataAccessException>(() =>
                new DDLRReturnDetailReport().QueryDLRRrturn(new Dictionary<string, string> { { "TYPE", "" } })).Message);
            Assert.Equal("参数COUNT_TYPE不存在!", Assert.Throws<Exception>(() =>
                new DDlrStoreAndOrdersMactingRate().QueryAllDlr(new Dictionary<string, string>())).Message);
        }
    }
}
