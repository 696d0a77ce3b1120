/*
 * Posts an XML packet to the front-end URL from appSettings ICBC_SERVERURL and returns the reply
 * text. The packet is encoded as GBK, and the reply is decoded with the same encoding. The request
 * times out after 120000 ms (two minutes). Network and HTTP errors surface as exceptions from
 * GetRequestStream or GetResponse.
 */
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace EVRILIO.DataAccess.Common.BankService.Public
{
    /// <summary>
    /// 工行前置机通讯：报文以GBK发往前置机，返回前置机的应答报文
    /// </summary>
    internal static class IcbcFrontEnd
    {
        public static string Send(string xmlPacket)
        {
            // 前置机地址取配置 ICBC_SERVERURL
            string url = ConfigurationManager.AppSettings["ICBC_SERVERURL"];
            Encoding objcode = Encoding.GetEncoding("GBK");
            byte[] byteRequest = objcode.GetBytes(xmlPacket);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "text/xml";
            // This is the byte count of the GBK bytes, not the string length; each Chinese
            // character takes two bytes.
            req.ContentLength = byteRequest.Length;
            req.Timeout = 120000;
            using (Stream newStream = req.GetRequestStream())
            {
                newStream.Write(byteRequest, 0, byteRequest.Length);
            }
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            using (StreamReader stmReader = new StreamReader(res.GetResponseStream(), objcode))
            {
                return stmReader.ReadToEnd();
            }
        }
    }
}
