/*
 * Checks vehicle data-access classes, mostly through the argument and transaction checks that
 * throw before any SQL runs. The assertions compare exact message text, so rewording a message
 * breaks them. The order in which fields are checked matters too: only the first failed check's
 * message, or the messages joined in check order, are expected. One query test inserts its own
 * fund and invoice rows through ConfiguredSqlTests.Execute and deletes them in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Vehicle;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Vehicle.BigCustomer;
using EVRILIO.DataAccess.Vehicle.CapRule;
using EVRILIO.DataAccess.Vehicle.Customer;
using EVRILIO.DataAccess.Vehicle.Interface;
using EVRILIO.DataAccess.Vehicle.Sale.ExtBiz;
using EVRILIO.Tools;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>
    /// Vehicle data access (root, BaseData, BigCustomer, CapRule, Customer, Sale, Interface):
    /// the rules checked before the database is touched.
    /// </summary>
    public class VehicleBaseTests
    {
        [Fact]
        public void BillAccrualDetailNeedsDetailType()
        {
            // An empty dictionary fails with KeyNotFoundException, so the detail-type key is read
            // by indexer before any check that has its own message.
            Assert.Throws<KeyNotFoundException>(() => new DFrmBillAccrual().QueryDlrAmountMoneyDetail2(new Dictionary<string, string>()));
        }

        [Fact]
        public void BillAccrualOpeningUninvoicedIsWhatWasCreatedBeforeThePeriod()
        {
            // One fund row links dealer HOST to account A8979. Two invoice applications follow:
            // 30, created before the period's minimum date, and 100, created inside the period.
            ConfiguredSqlTests.Execute("INSERT INTO T_VE_DB_DLR_OTH_FUND (DLR_FUND_ID, DLR_ID, CASH_TYPE, CAR_BRAND_CODE, MODEL_NAME) VALUES ('F8979', 'HOST', '1', 'A8979', 'VE')");
            ConfiguredSqlTests.Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, CUST_ID, DLR_ACCOUNT_CODE, INV_APPLY_AMOUNT, CREATED_DATE) VALUES ('M8979A', 'HOST', 'A8979', 30, TO_DATE('2024-03-01', 'YYYY-MM-DD'))");
            ConfiguredSqlTests.Execute("INSERT INTO T_VE_BU_INV_APPLY_M (INV_APPLY_M_ID, CUST_ID, DLR_ACCOUNT_CODE, INV_APPLY_AMOUNT, CREATED_DATE) VALUES ('M8979B', 'HOST', 'A8979', 100, TO_DATE('2024-03-10', 'YYYY-MM-DD'))");
            try
            {
                DataTable dt = (DataTable)new DFrmBillAccrual().QueryDlrAmountMoney2(ConfiguredSqlTests.Values("DLR_ID", "HOST", "DLR_ACCOUNT_CODE", "A8979",
                    "CREATED_DATE_MIN", "2024-03-05", "CREATED_DATE_MAX", "2024-03-20"))[StaticConstant.DT_RESULT];
                // The opening uninvoiced amount is 30, the bill created before the period. The
                // current amount is 100, the bill created inside the period.
                Assert.Equal("30|100", dt.Rows[0]["INV_START_AMOUNT"] + "|" + dt.Rows[0]["INV_CURR_AMOUNT"]);
            }
            finally
            {
                ConfiguredSqlTests.Execute("DELETE FROM T_VE_BU_INV_APPLY_M WHERE INV_APPLY_M_ID IN ('M8979A', 'M8979B')");
                ConfiguredSqlTests.Execute("DELETE FROM T_VE_DB_DLR_OTH_FUND WHERE DLR_FUND_ID = 'F8979'");
            }
        }

        [Fact]
        public void BankInfoAddDefaultsEnableAndNamesMissingFields()
        {
            var dic = new Dictionary<string, object> { { "BANK_CODE", "B01" } };
            // The null transaction is never reached, because the field checks fail first.
            // IS_ENABLE is written into the caller's dictionary as "1" before the throw.
            Exception ex = Assert.Throws<Exception>(() => new DBankInfo().AddBankInfo(null, dic));
            Assert.Equal("1", dic["IS_ENABLE"]);
            // Only fields that are actually missing are named: the bank name is reported, while
            // the supplied code and the defaulted enable flag are not.
            Assert.Contains("参数：银行名称为空", ex.Message);
            Assert.DoesNotContain("银行编码", ex.Message);
            Assert.DoesNotContain("是否可用", ex.Message);
        }

        [Fact]
        public void CreditBankSaveChoosesUpdateByControlId()
        {
            var insert = new Dictionary<string, object> { { "CBANK_SHORT_NAME", "S" }, { "DLR_ID", "1" }, { "USER_ID", "u" } };
            // Without UPDATE_CONTROL_ID the insert path runs, and it requires the full name. The
            // message ends with CRLF, and IS_ENABLE is defaulted to "1" in the caller's
            // dictionary.
            Exception ins = Assert.Throws<Exception>(() => new DBank().SaveBank(null, insert));
            Assert.Equal("参数：贷款银行全称为空\r\n", ins.Message);
            Assert.Equal("1", insert["IS_ENABLE"]);

            // With UPDATE_CONTROL_ID present the update path runs instead. It complains about the
            // missing bank ID even though every insert field is filled.
            var update = new Dictionary<string, object> { { "UPDATE_CONTROL_ID", "x" }, { "CBANK_FULL_NAME", "F" },
                { "CBANK_SHORT_NAME", "S" }, { "DLR_ID", "1" }, { "USER_ID", "u" }, { "IS_ENABLE", "1" } };
            Exception upd = Assert.Throws<Exception>(() => new DBank().SaveBank(null, update));
            Assert.Equal("参数：贷款银行ID为空\r\n", upd.Message);
        }

        [Fact]
        public void CheckedMethodsRefuseMissingTransactionOrKeys()
        {
            // Each class rejects a null transaction with the same message.
            Assert.Equal("数据库事务不能为空",
                Assert.Throws<DataAccessException>(() => new DBCPolicy().QueryBasicPolicyType(null)).Message);
            Assert.Equal("数据库事务不能为空",
                Assert.Throws<DataAccessException>(() => new DDNAFInterface().AddDNAFAllot(null, new Dictionary<string, string>())).Message);
            // A VIN key that is present but empty is rejected like a missing one.
            Assert.Equal("获取售后车信息未传入VIN码！",
                Assert.Throws<DataAccessException>(() => new DMdmDlrCarService().GetDlrCarServiceByVin(new Dictionary<string, string> { { "VIN", "" } })).Message);
            // Both missing keys are reported in one message, modifier first and then the
            // concurrency ID, each ending with ";$". This shows that all keys are checked before
            // the throw.
            Assert.Equal("最后更新人员[#MODIFIER#]不能为空;$并发控制字段[#UPDATE_CONTROL_ID#]不能为空;$",
                Assert.Throws<DataAccessException>(() => new DIntentCustomer().UpdateCustIntent(null,
                    new Dictionary<string, string> { { "#INTENT_CUST_NO#", "C1" } })).Message);
        }
    }
}
