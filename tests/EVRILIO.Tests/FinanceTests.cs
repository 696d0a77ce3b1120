using System.Collections.Generic;
using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.Tools;
using Xunit;

namespace EVRILIO.Tests
{
    public class FinanceTests
    {
        [Fact]
        public void CashEntryIsRefusedWithoutOperatorBeforeAnyDatabaseWork()
        {
            DDLRCashEnter cash = new DDLRCashEnter();
            var ex = Assert.Throws<DataAccessException>(() => cash.AddDlrAmountRecort(null, new Dictionary<string, string> { { "DLR_ID", "D1" } }));
            Assert.Equal("操作人为空，不合法", ex.Message);
        }

        [Fact]
        public void UnAuditNeedsTheCashBillThenTheOperator()
        {
            DDLRCashEnter cash = new DDLRCashEnter();
            var noBill = Assert.Throws<DataAccessException>(() => cash.DlrUnAuditRecordHandle(null, new Dictionary<string, string> { { "USER_ID", "U1" } }));
            Assert.Equal("收款单ID字段为空", noBill.Message);
            var noUser = Assert.Throws<DataAccessException>(() => cash.DlrUnAuditRecordHandle(null, new Dictionary<string, string> { { "CASH_BILL_ID", "C1" } }));
            Assert.Equal("操作人字段为空", noUser.Message);
        }
    }
}
