// Stand-in for the DCRM member web service: answers the SOAP calls GetMemberPointDetail and Get_Point_DC from a member book.
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace BankFrontEnd
{
    /// <summary>
    /// Listens on a 127.0.0.1 prefix. The member book (see dcrm.xml) holds &lt;Card&gt; elements (a member card at a dealer,
    /// its attributes the columns of the card table) and &lt;Point&gt; elements (its virtual points by scene); Get_Point_DC
    /// books each settlement it takes as a &lt;Balance&gt; element.
    /// </summary>
    public class DcrmServer : StandInServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private readonly XElement book;

        public DcrmServer(string prefix, XElement memberBook) : base(prefix)
        {
            book = memberBook;
        }

        protected override string Reply(HttpListenerContext ctx)
        {
            try
            {
                return Answer(Body(ctx));
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                return new XElement(Soap + "Envelope", new XElement(Soap + "Body", new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message)))).ToString(SaveOptions.DisableFormatting);
            }
        }

        /// <summary>
        /// Answers one SOAP request envelope.
        /// </summary>
        public string Answer(string request)
        {
            XElement call = XElement.Parse(request).Element(Soap + "Body").Elements().First();
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", Soap.NamespaceName);
                w.WriteStartElement("soap", "Body", Soap.NamespaceName);
                w.WriteStartElement(call.Name.LocalName + "Response", Tempuri.NamespaceName);
                w.WriteStartElement(call.Name.LocalName + "Result", Tempuri.NamespaceName);
                string error = "";
                lock (book)
                {
                    if (call.Name.LocalName == "GetMemberPointDetail")
                    {
                        DataSet ds = PointDetail(Arg(call, "DLR_CODE"), Arg(call, "IC_CARD_NO"), Arg(call, "SCENE_CODE"), Arg(call, "SMTYPE"), Arg(call, "CARTYPE"));
                        ds.WriteXmlSchema(w);
                        ds.WriteXml(w, XmlWriteMode.DiffGram);
                    }
                    else if (call.Name.LocalName == "Get_Point_DC")
                    {
                        w.WriteString(GetPoint(call.Element(Tempuri + "Balance_Tab"), out error));
                    }
                    else
                    {
                        throw new InvalidOperationException("unsupported operation " + call.Name.LocalName);
                    }
                }
                w.WriteEndElement();
                w.WriteElementString("Error_Msg", Tempuri.NamespaceName, error);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        private static string Arg(XElement call, string name)
        {
            return (string)call.Element(Tempuri + name) ?? "";
        }

        /// <summary>
        /// The card's points at the dealer, and its virtual points for the scene (narrowed by service type and car type when given).
        /// </summary>
        private DataSet PointDetail(string dlrCode, string cardNo, string scene, string smType, string carType)
        {
            DataSet ds = new DataSet("MemberPoint");
            ds.Tables.Add(Table("Card", book.Elements("Card").Where(c => (string)c.Attribute("IC_CARD_NO") == cardNo && (string)c.Attribute("DLR_CODE") == dlrCode)));
            ds.Tables.Add(Table("Point", book.Elements("Point").Where(p => (string)p.Attribute("IC_CARD_NO") == cardNo && (string)p.Attribute("SCENE_CODE") == scene
                && (smType == "" || ((string)p.Attribute("S_TYPE_CODE") ?? "").Contains(smType))
                && (carType == "" || (string)p.Attribute("CARTYPESN") == carType))));
            return ds;
        }

        private static DataTable Table(string name, System.Collections.Generic.IEnumerable<XElement> rows)
        {
            DataTable dt = new DataTable(name);
            foreach (XElement row in rows)
            {
                foreach (XAttribute a in row.Attributes().Where(a => !dt.Columns.Contains(a.Name.LocalName))) dt.Columns.Add(a.Name.LocalName);
                DataRow dr = dt.NewRow();
                foreach (XAttribute a in row.Attributes()) dr[a.Name.LocalName] = a.Value;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Books each settlement row (DLR_CODE, BALANCE_CODE, BUSINESS_KEY, SCENE) of a dealer with member cards: "1", else "0" and why.
        /// A settlement already booked is taken again without a second booking.
        /// </summary>
        private string GetPoint(XElement table, out string error)
        {
            XNamespace diffgr = "urn:schemas-microsoft-com:xml-diffgram-v1";
            XElement diffgram = table == null ? null : table.Element(diffgr + "diffgram");
            XElement[] rows = diffgram == null ? new XElement[0] : diffgram.Elements().Elements().ToArray();
            error = rows.Length == 0 ? "没有结算单" : "";
            foreach (XElement row in rows)
            {
                string dlr = (string)row.Element("DLR_CODE"), balance = (string)row.Element("BALANCE_CODE");
                if (string.IsNullOrEmpty(balance) || !book.Elements("Card").Any(c => (string)c.Attribute("DLR_CODE") == dlr))
                {
                    error = "专营店" + dlr + "结算单" + balance + "无法送分";
                    continue;
                }
                if (!book.Elements("Balance").Any(b => (string)b.Attribute("BALANCE_CODE") == balance && (string)b.Attribute("DLR_CODE") == dlr))
                    book.Add(new XElement("Balance", new XAttribute("DLR_CODE", dlr), new XAttribute("BALANCE_CODE", balance),
                        new XAttribute("BUSINESS_KEY", (string)row.Element("BUSINESS_KEY") ?? ""), new XAttribute("SCENE", (string)row.Element("SCENE") ?? "")));
            }
            return error == "" ? "1" : "0";
        }
    }
}
