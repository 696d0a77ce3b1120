// Stand-in for the CMB and ICBC bank front-end servers: answers their XML packets from a bank book of transactions and bills.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace BankFrontEnd
{
    /// <summary>
    /// Listens on a 127.0.0.1 prefix; a CMBSDKPGK packet is answered as the CMB front end, a CMS packet as the ICBC one.
    /// The bank book is an XML file of &lt;Trans&gt; and &lt;Bill&gt; elements (see bank.xml).
    /// </summary>
    public class BankServer : StandInServer
    {
        private const int PageSize = 20;
        private static readonly string[] BillFields = { "BillNo", "BillStat", "BillType", "BillAmt", "BillOpenDate", "BillDueDate", "BillOpenName", "BillOpenAcc",
            "BillOpenBank", "SignAccNo", "BillHoldName", "BillHoldAcc", "BillHoldBank", "AcceptName", "AcceptAccNo", "AcceptBank", "AcceptBankNo", "AcptEnsureAddr",
            "AcptLevel", "OpenerCorp", "OpenerLevel", "RecvAccName", "RecvAccNo", "RecvBankName", "NextAccName", "NextAccNo", "NextAccBank", "BankTranSerial",
            "BillFlag", "ContractFlag", "ContractNo", "InvoiceNo", "ReciteFlag" };
        private static readonly Encoding Gbk = Encoding.GetEncoding("GBK");
        private readonly XElement book;

        public BankServer(string prefix, XElement bankBook) : base(prefix)
        {
            book = bankBook;
        }

        protected override Encoding ReplyEncoding { get { return Gbk; } }

        protected override string ContentType { get { return "text/xml"; } }

        protected override string Reply(HttpListenerContext ctx)
        {
            try
            {
                return Answer(Body(ctx));
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 400;
                return ex.Message;
            }
        }

        /// <summary>
        /// Answers one request packet.
        /// </summary>
        public string Answer(string request)
        {
            XElement req = XElement.Parse(request);
            lock (book)
            {
                XElement reply = req.Name == "CMBSDKPGK" ? Cmb(req) : Icbc(req);
                return "<?xml version=\"1.0\" encoding=\"GBK\"?>" + reply.ToString(SaveOptions.DisableFormatting);
            }
        }

        private XElement Cmb(XElement req)
        {
            string fun = (string)req.Element("INFO").Element("FUNNAM");
            XElement reply = new XElement("CMBSDKPGK");
            XElement info = new XElement("INFO", new XElement("FUNNAM", fun), new XElement("DATTYP", "2"));
            reply.Add(info);
            if (fun == "Login")
            {
                info.Add(new XElement("RETCOD", "0"), new XElement("ERRMSG", ""));
            }
            else if (fun == "GetTransInfo")
            {
                XElement q = req.Element("SDKTSINFX");
                string acc = (string)q.Element("ACCNBR");
                string from = (string)q.Element("BGNDAT"), to = (string)q.Element("ENDDAT");
                info.Add(new XElement("RETCOD", "0"), new XElement("ERRMSG", ""));
                foreach (XElement t in Trans(acc, from, to))
                {
                    decimal amt = Amount(t);
                    reply.Add(new XElement("NTQTSINFZ",
                        new XElement("ETYDAT", (string)t.Attribute("Date")), new XElement("ETYTIM", (string)t.Attribute("Time") ?? "000000"),
                        new XElement("TRSAMTC", Math.Abs(amt).ToString("0.00", CultureInfo.InvariantCulture)),
                        new XElement("TRSAMT", amt.ToString("0.00", CultureInfo.InvariantCulture)),
                        new XElement("AMTCDR", amt < 0 ? "D" : "C"),
                        new XElement("RPYACC", (string)t.Attribute("PayerAcc")), new XElement("RPYNAM", (string)t.Attribute("PayerName")),
                        new XElement("RPYBNK", (string)t.Attribute("PayerBank")), new XElement("NARYUR", (string)t.Attribute("Summary")),
                        new XElement("REFNBR", (string)t.Attribute("Serial")), new XElement("YURREF", (string)t.Attribute("Ref"))));
                }
            }
            else
            {
                info.Add(new XElement("RETCOD", "-9"), new XElement("ERRMSG", "unsupported FUNNAM " + fun));
            }
            return reply;
        }

        private XElement Icbc(XElement req)
        {
            XElement pub = req.Element("eb").Element("pub");
            XElement input = req.Element("eb").Element("in");
            string code = (string)pub.Element("TransCode");
            XElement eb = new XElement("eb");
            XElement outPub = new XElement("pub", new XElement("TransCode", code), new XElement("CIS", (string)pub.Element("CIS")),
                new XElement("BankCode", (string)pub.Element("BankCode")), new XElement("ID", (string)pub.Element("ID")),
                new XElement("TranDate", DateTime.Now.ToString("yyyyMMdd")), new XElement("TranTime", DateTime.Now.ToString("HHmmssffffff")),
                new XElement("fSeqno", (string)pub.Element("fSeqno")));
            eb.Add(outPub);
            string retCode = "0", retMsg = "交易成功";
            int start;
            int.TryParse((string)input.Element("NextTag"), out start);

            if (code == "QHISD" || code == "QPD")
            {
                string from = code == "QHISD" ? (string)input.Element("BeginDate") : DateTime.Now.ToString("yyyyMMdd");
                string to = code == "QHISD" ? (string)input.Element("EndDate") : from;
                List<XElement> rows = Trans((string)input.Element("AccNo"), from, to).ToList();
                XElement o = new XElement("out", new XElement("AccNo", (string)input.Element("AccNo")), new XElement("NextTag", Next(start, rows.Count)));
                foreach (XElement t in rows.Skip(start).Take(PageSize))
                {
                    decimal amt = Amount(t);
                    o.Add(new XElement("rd", new XElement("Drcrf", amt < 0 ? "1" : "2"), new XElement("VouhNo", (string)t.Attribute("Serial")),
                        new XElement("Amount", ((long)Math.Round(Math.Abs(amt) * 100)).ToString(CultureInfo.InvariantCulture)),
                        new XElement("RecipAccNo", (string)t.Attribute("PayerAcc")), new XElement("RecipName", (string)t.Attribute("PayerName")),
                        new XElement("Summary", (string)t.Attribute("Summary")), new XElement("Date", (string)t.Attribute("Date")),
                        new XElement("Time", (string)t.Attribute("Time"))));
                }
                if (rows.Count == 0) { retCode = "B0116"; retMsg = "没有符合条件的记录"; }
                eb.Add(o);
            }
            else if (code == "QBSINFO" || code == "QBIINFO")
            {
                string billNo = (string)input.Element("BillNo");
                List<XElement> bills = book.Elements("Bill").Where(b => string.IsNullOrEmpty(billNo) || (string)b.Attribute("BillNo") == billNo).ToList();
                string next = Next(start, bills.Count);
                foreach (XElement b in bills.Skip(start).Take(PageSize))
                {
                    XElement o = new XElement("out", new XElement("NextTag", next));
                    foreach (string f in BillFields) o.Add(new XElement(f, (string)b.Attribute(f) ?? string.Empty));
                    eb.Add(o);
                }
                if (bills.Count == 0) { retCode = "B0116"; retMsg = "没有符合条件的记录"; eb.Add(new XElement("out", new XElement("NextTag", ""))); }
            }
            else if (input.Element("OpType") != null)
            {
                string opType = (string)input.Element("OpType");
                List<XElement> bills = book.Elements("Bill").Where(b => (string)b.Attribute("OpType") == opType).ToList();
                XElement o = new XElement("out", new XElement("NextTag", Next(start, bills.Count)));
                foreach (XElement b in bills.Skip(start).Take(PageSize))
                {
                    XElement rd = new XElement("rd");
                    foreach (string f in new[] { "BillNo", "SignAccNo", "BillOpenName", "BillOpenAcc", "BillAmt", "BillOpenBank", "BillHoldName", "BillHoldAcc" })
                        rd.Add(new XElement(f, (string)b.Attribute(f)));
                    o.Add(rd);
                }
                if (bills.Count == 0) { retCode = "B0116"; retMsg = "没有符合条件的记录"; }
                eb.Add(o);
            }
            else if (code == "BIPPAY" || code == "BSPCOL" || code == "BSENDO")
            {
                string billNo = (string)input.Element("BillNo");
                XElement bill = book.Elements("Bill").FirstOrDefault(b => (string)b.Attribute("BillNo") == billNo);
                string signFlag = (string)input.Element("SignFlag") ?? "SU00";
                XElement o = new XElement("out", new XElement("BillNo", billNo), new XElement("AccNo", (string)input.Element("AccNo")),
                    new XElement("BillOpenName", (string)input.Element("BillOpenName")), new XElement("BillOpenAcc", (string)input.Element("BillOpenAcc")),
                    new XElement("BillAmt", (string)input.Element("BillAmt")), new XElement("SignFlag", signFlag),
                    new XElement("RejectReason", (string)input.Element("RejectReason")));
                if (bill == null)
                {
                    retCode = "B0201"; retMsg = "票据不存在";
                    o.Add(new XElement("Result", "1"));
                }
                else
                {
                    // The operation is booked: the bill leaves the can-operate list and carries the sign flag.
                    bill.SetAttributeValue("OpType", null);
                    bill.SetAttributeValue("SignFlag", signFlag);
                    o.Add(new XElement("Result", "0"));
                }
                eb.Add(o);
            }
            else
            {
                retCode = "B0001"; retMsg = "不支持的交易 " + code;
                eb.Add(new XElement("out", new XElement("NextTag", "")));
            }
            outPub.Add(new XElement("RetCode", retCode), new XElement("RetMsg", retMsg));
            return new XElement("CMS", eb);
        }

        private IEnumerable<XElement> Trans(string account, string from, string to)
        {
            return book.Elements("Trans").Where(t => (string)t.Attribute("Account") == account
                && string.CompareOrdinal((string)t.Attribute("Date"), from) >= 0 && string.CompareOrdinal((string)t.Attribute("Date"), to) <= 0);
        }

        private static decimal Amount(XElement t)
        {
            return decimal.Parse((string)t.Attribute("Amount"), CultureInfo.InvariantCulture);
        }

        private static string Next(int start, int count)
        {
            return start + PageSize < count ? (start + PageSize).ToString(CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
