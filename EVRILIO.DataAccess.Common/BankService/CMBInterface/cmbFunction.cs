/*
 * Builds GBK-declared XML request packets for a bank's enterprise SDK and, for the
 * transaction-detail query, sends them over HTTP and returns the reply text. Login only assembles
 * a login packet string and never sends it. GetTransInfo and RunCMBTest build the same query
 * packet and read the server URL from the lookup table through the shared DataAccess.lyDB
 * instance. Both encode the body as GBK, POST it with a two-minute timeout and decode the reply as
 * GBK. GetTransInfo returns the reply and reports any failure through msg. RunCMBTest queries
 * today's range for the first configured account and returns only whether the round trip
 * completed.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using EVRILIO.DataAccess.Common.BankService.Public;
namespace EVRILIO.DataAccess.Common.BankService.CMBInterface
{
    /// <summary>
    /// 企业银行命令格式
    /// </summary>
    public class cmbFunction
    {
        /// <summary>
        /// Returns the packet as a string without sending it. Arguments go into the element text as
        /// given, the password argument fills both LGNPWD and ICCPWD, and CORKEY stays empty.
        /// </summary>
        public string Login(string LGNTYP, string LGNNAM, string LGNPWD)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version='1.0' encoding = 'GBK'?>");
            sb.Append("<CMBSDKPGK>");
            sb.Append("<INFO><FUNNAM>Login</FUNNAM><DATTYP>2</DATTYP></INFO>");
            sb.Append("<SDKUSRLNX>");
            sb.Append("<LGNTYP>" + LGNTYP + "</LGNTYP><LGNNAM>" + LGNNAM + "</LGNNAM><LGNPWD>" + LGNPWD + "</LGNPWD><ICCPWD>" + LGNPWD + "</ICCPWD><CORKEY></CORKEY>");
            sb.Append("</SDKUSRLNX>");
            sb.Append("</CMBSDKPGK>");
            return sb.ToString();
        }

        /// <summary>
        /// Fixes the login type to "0" and delegates to the three-argument overload.
        /// </summary>
        public string Login(string LGNNAM, string LGNPWD)
        {
           return Login("0", LGNNAM, LGNPWD);
        }
        /// <summary>
        /// 获取交易流水与账户信息
        /// </summary>
        /// <param name="accno">账户</param>
        /// <param name="branch_bank_name">开户行</param>
        /// <param name="begdate">开始日期</param>
        /// <param name="enddate">结束日期</param>
        /// <returns></returns>
        public string GetTransInfo(string accno, string branch_bank_name, string begdate, string enddate, out string msg)
        {
            // msg stays empty on success and receives the exception message on any failure, in
            // which case an empty string is returned, so callers must check msg rather than the
            // reply text.
            msg = string.Empty;
            string rediusinfo = string.Empty;
            try
            {
                // GetLookupValueName returns an empty string when no enabled row matches;
                // WebRequest.Create then throws on the empty URI, and the catch reports it through
                // msg.
                string url = Public.DataAccess.lyDB.GetLookupValueName("CMB", "SERVERURL_CMB");
                // The same GBK encoding is used to encode the request bytes and to decode the
                // response, matching the encoding named in the XML prolog.
                Encoding objcode = Encoding.GetEncoding("GBK");
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version='1.0' encoding = 'GBK'?>");
                sb.Append("<CMBSDKPGK>");
                sb.Append("<INFO>");
                sb.Append("<FUNNAM>GetTransInfo</FUNNAM>");//api名称
                sb.Append("<DATTYP>2</DATTYP>");//document数据类型
                sb.Append("<LGNNAM>示例操作员</LGNNAM>");//document(企业操作员)
                sb.Append("</INFO>");
                sb.Append("<SDKTSINFX>");
                sb.Append("<BBKNBR>59</BBKNBR>");
                sb.Append("<C_BBKNBR>" + branch_bank_name + "</C_BBKNBR>");//开户行
                sb.Append("<ACCNBR>" + accno + "</ACCNBR>");
                // Dates are inserted as the caller's strings with no formatting or checking;
                // RunCMBTest supplies them as yyyyMMdd.
                sb.Append("<BGNDAT>" + begdate + "</BGNDAT>");
                sb.Append("<ENDDAT>" + enddate + "</ENDDAT>");
                // The amount bounds and direction are sent as empty elements, so only the account
                // and the date range narrow the request.
                sb.Append("<LOWAMT></LOWAMT>");
                sb.Append("<HGHAMT></HGHAMT>");
                sb.Append("<AMTCDR></AMTCDR>");
                sb.Append("</SDKTSINFX>");
                sb.Append("</CMBSDKPGK>");
                string bcdBody = sb.ToString();
                // Removes line breaks and turns tabs into spaces so the body is a single line; the
                // literals contain none, so this only changes characters carried in the caller's
                // values.
                bcdBody = bcdBody.Replace("\n", "").Replace("\r", "");
                bcdBody = bcdBody.Replace('\t', ' ');
                bcdBody = bcdBody.Replace('\r', ' ');
                bcdBody = bcdBody.Replace('\n', ' ');

                // ContentLength must be the GBK byte count, not the string length, because each
                // Chinese character takes two bytes in GBK: a 10-character string with 4 Chinese
                // characters encodes to 14 bytes.
                byte[] byteRequest = objcode.GetBytes(bcdBody);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "INFOSEC_SIGN/1.0";
                req.ContentLength = byteRequest.Length;
                // Timeout is in milliseconds, so 120000 allows two minutes for GetRequestStream
                // and GetResponse; expiry raises a WebException that the catch turns into msg.
                req.Timeout = 120000;
                //写入请求
                Stream newStream = req.GetRequestStream();
                // The whole body must be written before GetResponse sends the request and blocks
                // for the reply. A non-success HTTP status also makes GetResponse throw, which
                // lands in the catch.
                newStream.Write(byteRequest, 0, byteRequest.Length);
                //读取响应
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                //正确读取
                StreamReader stmReader = new StreamReader(res.GetResponseStream(), objcode);
                // The reply is read in full and returned as raw text; no element in it is parsed
                // or checked here.
                rediusinfo = stmReader.ReadToEnd();
                stmReader.Close();
            }
            catch (Exception err)
            {
                msg = err.Message;
            }
            finally
            {
            }
            return rediusinfo;

        }


        /// <summary>
        /// Connectivity check that returns true only if the POST and the full read of the reply
        /// complete without an exception. The reply content is not examined, so an error message
        /// from the server still yields true.
        /// </summary>
        public bool RunCMBTest()
        {
            bool success = false;
            // Returns false without any network call when GetBankAccount yields null or no rows
            // for bank type "2".
            DataTable outdt = Public.DataAccess.lyDB.GetBankAccount("2");
            if (outdt == null || outdt.Rows.Count <= 0)
            {
                success = false;
                return success;
            }
            string msg = string.Empty;
            string rediusinfo = string.Empty;
            try
            {
                string url = Public.DataAccess.lyDB.GetLookupValueName("CMB", "SERVERURL_CMB");
                Encoding objcode = Encoding.GetEncoding("GBK");
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version='1.0' encoding = 'GBK'?>");
                sb.Append("<CMBSDKPGK>");
                sb.Append("<INFO>");
                sb.Append("<FUNNAM>GetTransInfo</FUNNAM>");//api名称
                sb.Append("<DATTYP>2</DATTYP>");//document数据类型
                sb.Append("<LGNNAM>示例操作员</LGNNAM>");//document(企业操作员)
                sb.Append("</INFO>");
                sb.Append("<SDKTSINFX>");
                sb.Append("<BBKNBR>59</BBKNBR>");
                // Only the first row is used; BRANCH_BANK and BANK_ACCOUNT are the column aliases
                // produced by the "2" case of GetBankAccount.
                sb.Append("<C_BBKNBR>" + outdt.Rows[0]["BRANCH_BANK"].ToString() + "</C_BBKNBR>");//开户行
                sb.Append("<ACCNBR>" + outdt.Rows[0]["BANK_ACCOUNT"].ToString() + "</ACCNBR>");
                // Begin and end dates are both today's date in yyyyMMdd, so the request covers the
                // current day only.
                sb.Append("<BGNDAT>" + DateTime.Now.ToString("yyyyMMdd") + "</BGNDAT>");
                sb.Append("<ENDDAT>" + DateTime.Now.ToString("yyyyMMdd") + "</ENDDAT>");
                sb.Append("<LOWAMT></LOWAMT>");
                sb.Append("<HGHAMT></HGHAMT>");
                sb.Append("<AMTCDR></AMTCDR>");
                sb.Append("</SDKTSINFX>");
                sb.Append("</CMBSDKPGK>");
                string bcdBody = sb.ToString();
                bcdBody = bcdBody.Replace("\n", "").Replace("\r", "");
                bcdBody = bcdBody.Replace('\t', ' ');
                bcdBody = bcdBody.Replace('\r', ' ');
                bcdBody = bcdBody.Replace('\n', ' ');

                byte[] byteRequest = objcode.GetBytes(bcdBody);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "INFOSEC_SIGN/1.0";
                req.ContentLength = byteRequest.Length;
                req.Timeout = 120000;
                //写入请求
                Stream newStream = req.GetRequestStream();
                newStream.Write(byteRequest, 0, byteRequest.Length);
                //读取响应
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                //正确读取
                StreamReader stmReader = new StreamReader(res.GetResponseStream(), objcode);
                rediusinfo = stmReader.ReadToEnd();
                stmReader.Close();
                // Set only after the reply has been read to the end, so a failure in any earlier
                // step leaves the result false.
                success = true;
            }
            catch (Exception err)
            {
                msg = err.Message;
                success = false;
            }
            finally
            {
            }
            return success;
        }
    }
}
