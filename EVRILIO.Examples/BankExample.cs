using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Xml;
using EVRILIO.DataAccess.Common.BankService.CMBInterface;
using EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill;
using static EVRILIO.DataAccess.Common.BankService.Public.DataAccess;

namespace EVRILIO.Examples
{
    /// <summary>005: a CMB transaction query and an ICBC bill query for the bank accounts of t_fi_lookup_value, answered by the
    /// bank front-end stand-in (stubs/BankFrontEnd, from its bank book bank.xml) that examples.sh starts.</summary>
    public static class BankExample
    {
        public static void Run()
        {
            // CMB: the front end is the lookup value CMB/SERVERURL_CMB, the account and its branch the CMB ACCOUNT_NO rows.
            DataRow cmb = lyDB.GetBankAccount("2").Rows[0];
            string from = "20240101", to = DateTime.Today.ToString("yyyyMMdd"), msg;
            Console.WriteLine("CMB " + lyDB.GetLookupValueName("CMB", "SERVERURL_CMB") + ": transactions of " + cmb["BANK_ACCOUNT"]
                + " (" + cmb["BRANCH_BANK"] + ") from " + from + " to " + to);
            string answer = new cmbFunction().GetTransInfo(cmb["BANK_ACCOUNT"].ToString(), cmb["BRANCH_BANK"].ToString(), from, to, out msg);
            if (answer == "") throw new InvalidOperationException(msg);
            XmlDocument reply = new XmlDocument();
            reply.LoadXml(answer);
            Console.WriteLine("  RETCOD " + reply.SelectSingleNode("CMBSDKPGK/INFO/RETCOD").InnerText);
            foreach (XmlNode t in reply.SelectNodes("CMBSDKPGK/NTQTSINFZ"))
                Console.WriteLine("  " + t["ETYDAT"].InnerText + " " + t["REFNBR"].InnerText + " " + t["AMTCDR"].InnerText + " " + t["TRSAMT"].InnerText
                    + " from " + t["RPYNAM"].InnerText + " " + t["RPYACC"].InnerText + " (" + t["RPYBNK"].InnerText + "): " + t["NARYUR"].InnerText);

            // ICBC e-bills (QBSINFO): CIS, bank code and user id are the ICBCBILL lookup rows; the front end is appSettings ICBC_SERVERURL.
            DataRow icbc = lyDB.GetBankAccount("3").Rows[0];
            IcbcResultBill bills = new IcbcResultBill(new IcbcCommandBillQbsinfo(icbc["CIS"].ToString(), icbc["BANKCODE"].ToString(), icbc["ID"].ToString(), ""));
            Console.WriteLine("ICBC " + ConfigurationManager.AppSettings["ICBC_SERVERURL"] + ": bills of CIS " + icbc["CIS"] + " (bank " + icbc["BANKCODE"]
                + ", user " + icbc["ID"] + "), account " + icbc["BANK_ACCOUNT"] + ": sent " + bills.SendCommand());
            reply.LoadXml(bills.ErrData);
            Console.WriteLine("  " + reply.SelectSingleNode("CMS/eb/pub/RetCode").InnerText + " " + reply.SelectSingleNode("CMS/eb/pub/RetMsg").InnerText);
            foreach (XmlNode b in reply.SelectNodes("CMS/eb/out[BillNo]"))
                Console.WriteLine("  " + b["BillNo"].InnerText + " " + b["BillType"].InnerText + " "
                    + (decimal.Parse(b["BillAmt"].InnerText, CultureInfo.InvariantCulture) / 100).ToString("0.00") + " due " + b["BillDueDate"].InnerText
                    + ", drawn by " + b["BillOpenName"].InnerText + " (" + b["BillOpenBank"].InnerText + "), to sign on " + b["SignAccNo"].InnerText);

            Console.WriteLine("Not stored: CmbXml.TransInfoXml (T_FI_BANK_MSG) and IcbcInterfaceBillQbsinfo.ReceiveData (T_FI_BILL_SIMPLE) store through"
                + " OLE DB (BankService/Public/DB.cs), which Mono does not implement.");
        }
    }
}
