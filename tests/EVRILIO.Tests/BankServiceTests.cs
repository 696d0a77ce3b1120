using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BankFrontEnd;
using EVRILIO.DataAccess.Common.BankService.CMBInterface;
using EVRILIO.DataAccess.Common.BankService.ICBCInterface;
using EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill;
using EVRILIO.DataAccess.Common.BankService.IcbcBillClass;
using EVRILIO.DataAccess.Common.BankService.Public;
using EVRILIO.Tools;
using Xunit;
using static EVRILIO.DataAccess.Common.BankService.Public.DataAccess;

namespace EVRILIO.Tests
{
    public class BankServiceTests
    {
        private const string Bill = "130758100901320100913000461213";

        /// <summary>
        /// Wraps the given elements in one Bank root and starts listening; the caller must dispose
        /// the server to stop it.
        /// </summary>
        private static BankServer StartBank(params XElement[] bills)
        {
            BankServer server = new BankServer("http://127.0.0.1:18890/", new XElement("Bank", bills));
            server.Start();
            return server;
        }

        [Fact]
        public void BillQueryIsSentToTheFrontEndAndItsEmptyAnswerParsed()
        {
            using (StartBank())
            {
                IcbcCommandBillQbsinfo command = new IcbcCommandBillQbsinfo("CIS01", "102", "user.y.0200", "");
                IcbcResultBill result = new IcbcResultBill(command);
                Assert.True(result.SendCommand());

                XmlDocument reply = new XmlDocument();
                reply.LoadXml(result.ErrData);
                // The bank's reply is kept in ErrData even when SendCommand succeeds, and it
                // echoes the request's fSeqno.
                Assert.Equal(command.GetFSeqno(), reply.SelectSingleNode("CMS/eb/pub/fSeqno").InnerText);

                string msg;
                // With no bills seeded, the bank answers B0116; ReceiveData then returns an empty
                // tag and a message that begins with that code and a space.
                string nextTag = new IcbcInterfaceBillQbsinfo(result.ErrData, command.GetFSeqno()).ReceiveData(out msg);
                Assert.Equal("", nextTag);
                Assert.StartsWith("B0116 ", msg);
            }
        }

        [Fact]
        public void SingleBillQueryCarriesItsBillNumber()
        {
            using (StartBank(new XElement("Bill", new XAttribute("BillNo", Bill), new XAttribute("BillAmt", "10000000"))))
            {
                IcbcResultBill found = new IcbcResultBill(new IcbcCommandBillQbiinfo("CIS01", "102", "user.y.0200", Bill));
                // Bill number "000" is not among the seeded bills, yet the send still succeeds;
                // the miss shows only as RetCode B0116 in the reply.
                IcbcResultBill missing = new IcbcResultBill(new IcbcCommandBillQbiinfo("CIS01", "102", "user.y.0200", "000"));
                Assert.True(found.SendCommand());
                Assert.True(missing.SendCommand());

                XmlDocument reply = new XmlDocument();
                reply.LoadXml(found.ErrData);
                Assert.Equal("0", reply.SelectSingleNode("CMS/eb/pub/RetCode").InnerText);
                Assert.Equal(Bill, reply.SelectSingleNode("CMS/eb/out/BillNo").InnerText);
                reply.LoadXml(missing.ErrData);
                Assert.Equal("B0116", reply.SelectSingleNode("CMS/eb/pub/RetCode").InnerText);
            }
        }

        [Fact]
        public void BillDetailIsAskedOfTheBankForTheConfiguredAccount()
        {
            using (StartBank())
                Assert.StartsWith("B0116 ", new UpdateBillDetail().UpdateDetail(" 6222000000000001 ", "000"));
        }

        [Fact]
        public void CanOperateQueryAsksForTheOperationTypeOfItsTransCode()
        {
            IcbcCommandBillQCanOP command = new IcbcCommandBillQCanOP("QBENDOS", "CIS01", "102", "user.y.0200", "");
            XmlDocument packet = new XmlDocument();
            packet.LoadXml(command.getXMLCommand());
            // QBENDOS maps to OpType 12, while a trans code GetOptype does not know falls back to
            // 11.
            Assert.Equal("12", packet.SelectSingleNode("CMS/eb/in/OpType").InnerText);
            Assert.Equal("11", lyDB.GetOptype("UNKNOWN"));
        }

        private static XElement Trans(string account, DateTime date, string serial)
        {
            // Builds one transaction of 150000.00 on the given day at 09:30:15; the serial is also
            // used as the reference, as R plus the serial.
            return new XElement("Trans", new XAttribute("Account", account), new XAttribute("Date", date.ToString("yyyyMMdd")), new XAttribute("Time", "093015"),
                new XAttribute("Amount", "150000.00"), new XAttribute("PayerAcc", "6222000000000009"), new XAttribute("PayerName", "示例汽车销售服务有限公司"),
                new XAttribute("PayerBank", "工商银行"), new XAttribute("Summary", "购车款"), new XAttribute("Serial", serial), new XAttribute("Ref", "R" + serial));
        }

        [Fact]
        public void CmbTransactionsOfTheLookupAccountAreQueriedFromTheFrontEndItNames()
        {
            // The CMB front-end address is read from this lookup value, so it is pointed at the
            // local server for the test and restored in finally for later tests.
            string seeded = lyDB.GetLookupValueName("CMB", "SERVERURL_CMB");
            Assert.True(lyDB.UpdateLookupValueName("CMB", "SERVERURL_CMB", "http://127.0.0.1:18890/cmb/"));
            try
            {
                using (StartBank(Trans("6226000000000001", DateTime.Today, "CMB0001")))
                {
                    Assert.True(new cmbFunction().RunCMBTest());
                    // Single requires exactly one account of type 2 in the database, or the test
                    // fails here.
                    DataRow account = lyDB.GetBankAccount("2").Rows.Cast<DataRow>().Single();
                    string msg;
                    XmlDocument reply = new XmlDocument();
                    reply.LoadXml(new cmbFunction().GetTransInfo(account["BANK_ACCOUNT"].ToString(), account["BRANCH_BANK"].ToString(), DateTime.Today.ToString("yyyyMMdd"), DateTime.Today.ToString("yyyyMMdd"), out msg));
                    Assert.Equal("", msg);
                    // The seeded serial comes back as the transaction's REFNBR.
                    Assert.Equal("CMB0001", reply.SelectSingleNode("CMBSDKPGK/NTQTSINFZ/REFNBR").InnerText);
                }
            }
            finally
            {
                lyDB.UpdateLookupValueName("CMB", "SERVERURL_CMB", seeded);
            }
        }

        [Fact]
        public void IcbcHistoryGoesBackTheLookupDaysAndBillsThatCanBeSignedAreKeptThenSigned()
        {
            XElement bill = new XElement("Bill", new XAttribute("BillNo", "B901"), new XAttribute("BillAmt", "10000000"), new XAttribute("BillOpenName", "示例汽车销售服务有限公司"),
                new XAttribute("BillOpenAcc", "6222000000000009"), new XAttribute("BillOpenBank", "工商银行示例支行"), new XAttribute("SignAccNo", "6222000000000001"),
                new XAttribute("BillHoldName", "示例汽车销售服务有限公司"), new XAttribute("BillHoldAcc", "6222000000000009"), new XAttribute("OpType", "12"));
            // Two transactions, three and four days back, plus one bill that can be signed, held
            // by account 6222000000000001.
            using (StartBank(Trans("6222000000000001", DateTime.Today.AddDays(-3), "ICBC0001"), Trans("6222000000000001", DateTime.Today.AddDays(-4), "ICBC0002"), bill))
            {
                Assert.True(new IcbcRunTest().RuICBCTest());
                DataRow account = lyDB.GetBankAccount("1").Rows.Cast<DataRow>().Single();
                IcbcResultAll history = new IcbcResultAll(new IcbcCommandAll("QHISD", account["CIS"].ToString(), account["BANKCODE"].ToString(), account["ID"].ToString(),
                    account["BANK_ACCOUNT"].ToString(), account["AREA_CODE"].ToString(), ""));
                Assert.True(history.SendCommand());
                XmlDocument reply = new XmlDocument();
                reply.LoadXml(history.ErrData);
                // Only ICBC0001 comes back, so the history reaches three days back but not four.
                Assert.Equal(new[] { "ICBC0001" }, reply.SelectNodes("CMS/eb/out/rd/VouhNo").Cast<XmlNode>().Select(n => n.InnerText).ToArray());

                // ReceiveOperate stores B901 with sign flag 1; its BillAmt of 10000000 is stored
                // as 100000, a hundredth of it.
                new QueryCanOP().ReceiveOperate("QBENDOS");
                DataRow op = ConfiguredSqlTests.Query("select account_no, amount, sign_flag, bill_sign_code from t_fi_bill_operation where bill_no = 'B901'").Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { "6222000000000001", 100000m, "1" }, new[] { op["ACCOUNT_NO"], op["AMOUNT"], op["SIGN_FLAG"] });

                // Seeds a detail row of type AC01 for B901 before the sign call.
                DBVairable.UpdateDataByVairable("insert into t_fi_bill_detail (bill_detail_id, bill_no, bill_type) values ('BD901', 'B901', 'AC01')", new Dictionary<string, string>(), "");
                // The sign code that ReceiveOperate saved is sent back with the operation.
                new QueryCanOP().OpertatorBIll("BSENDO", "6222000000000001", "B901", op["BILL_SIGN_CODE"].ToString(), "1");
                // Both operation rows are read back. When their dates match, trans_code desc puts
                // QBENDOS before BSENDO. The first row's sign flag has moved from 1 to 2, and the
                // signing row carries SU00.
                Assert.Equal(new object[] { "QBENDOS", "2", "BSENDO", "SU00" }, ConfiguredSqlTests.Query("select trans_code, sign_flag from t_fi_bill_operation where bill_no = 'B901' order by operate_date, trans_code desc")
                    .Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).ToArray());
                // Signing also records B901 in t_fi_bill_send under system code VE.
                Assert.Equal("VE", ConfiguredSqlTests.Query("select system_code from t_fi_bill_send where bill_id = 'B901'").Rows.Cast<DataRow>().Single()[0]);
            }
        }

        [Fact]
        public void PubMethodSplitsAndCutsByDisplayWidth()
        {
            int count = 0;
            // ParseString returns the pieces and writes their number, 3, to count.
            string[] parts = pubMethod.ParseString("a|b|c", "|", ref count);
            Assert.Equal(3, count);
            Assert.Equal(new[] { "a", "b", "c" }, new[] { parts[0], parts[1], parts[2] });
            // Width counts each Chinese character as two: a and b plus two characters of two each
            // gives 6. getString with width 3 stops at ab, since 中 would need widths 3 to 4.
            Assert.Equal(6, pubMethod.getLength("ab中文"));
            Assert.Equal("ab", pubMethod.getString("ab中", 3));
            // RMBParseCent reads the text as cents: 1234 becomes 12.34, and text that is not a
            // number gives a fixed message instead of an exception.
            Assert.Equal("12.34", pubMethod.RMBParseCent("1234"));
            Assert.Equal("无效的金额", pubMethod.RMBParseCent("x"));
        }
    }
}
