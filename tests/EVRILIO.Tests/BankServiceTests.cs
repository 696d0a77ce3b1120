using System;
using System.Xml;
using System.Xml.Linq;
using BankFrontEnd;
using EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill;
using EVRILIO.DataAccess.Common.BankService.Public;
using Xunit;

namespace EVRILIO.Tests
{
    public class BankServiceTests
    {
        private const string Bill = "130758100901320100913000461213";

        private static BankServer StartBank(params XElement[] bills)
        {
            BankServer server = new BankServer("http://127.0.0.1:18890/icbc/", new XElement("Bank", bills));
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
                Assert.Equal(command.GetFSeqno(), reply.SelectSingleNode("CMS/eb/pub/fSeqno").InnerText);

                string msg;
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
            EVRILIO.Tools.DBVairable.UpdateDataByVairable("insert into t_fi_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name) values"
                + " ('ICBCBILL', 'ACCOUNT_NO1', '4000'), ('ICBCBILL', 'CIS', 'CIS01'), ('ICBCBILL', 'BANKCODE', '102'), ('ICBCBILL', 'ID', 'user.y.0200')", new System.Collections.Generic.Dictionary<string, string>(), "");
            using (StartBank())
                Assert.StartsWith("B0116 ", new UpdateBillDetail().UpdateDetail(" 4000 ", "000"));
        }

        [Fact]
        public void CanOperateQueryAsksForTheOperationTypeOfItsTransCode()
        {
            IcbcCommandBillQCanOP command = new IcbcCommandBillQCanOP("QBENDOS", "CIS01", "102", "user.y.0200", "");
            XmlDocument packet = new XmlDocument();
            packet.LoadXml(command.getXMLCommand());
            Assert.Equal("12", packet.SelectSingleNode("CMS/eb/in/OpType").InnerText);
            Assert.Equal("11", EVRILIO.DataAccess.Common.BankService.Public.DataAccess.lyDB.GetOptype("UNKNOWN"));
        }

        [Fact]
        public void PubMethodSplitsAndCutsByDisplayWidth()
        {
            int count = 0;
            string[] parts = pubMethod.ParseString("a|b|c", "|", ref count);
            Assert.Equal(3, count);
            Assert.Equal(new[] { "a", "b", "c" }, new[] { parts[0], parts[1], parts[2] });
            Assert.Equal(6, pubMethod.getLength("ab中文"));
            Assert.Equal("ab", pubMethod.getString("ab中", 3));
            Assert.Equal("12.34", pubMethod.RMBParseCent("1234"));
            Assert.Equal("无效的金额", pubMethod.RMBParseCent("x"));
        }
    }
}
