/*
 * Builds the XML query command for a bill-operation inquiry whose pub header values are fixed when
 * the object is constructed. The constructor stamps the date and time from a single clock reading
 * and gives the package a new GUID sequence number. It also looks up the operation type for the
 * transaction code through DataAccess.lyDB.GetOptype. getXMLCommand then writes those values, plus
 * the caller's NextTag, into a GBK-declared CMS packet.
 */
using System;
using EVRILIO.DataAccess.Common.BankService.Public;
namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    public class IcbcCommandBillQCanOP : Command
    {
        private string transCode = string.Empty;
        private string cis = string.Empty;
        private string bankCode = string.Empty;
        private string id = string.Empty;
        private string tranDate = string.Empty;
        private string tranTime = string.Empty;
        private string fSeqno = string.Empty;
        private string accNo = string.Empty;
        private string nextTag = string.Empty;
        private string optype = string.Empty;
        private string billNo = string.Empty;
        public string GetTransCode()
        {
            return transCode;
        }

        public string GetCIS()
        {
            return cis;
        }
        public string GetBankCode()
        {
            return bankCode;
        }
        public string GetId()
        {
            return id;
        }
        public string GetFSeqno()
        {
            return fSeqno;
        }

        public string GetBillNo()
        {
            return billNo;
        }
        private string sendTime;
        /// <summary>
        /// Formats the clock at call time, so successive calls differ and none matches the
        /// timestamp taken in the constructor.
        /// </summary>
        public string GetSendTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// TransCode must not be null, because GetOptype trims it. An unrecognised code still gets
        /// OpType "11" through GetOptype's default case.
        /// </summary>
        public IcbcCommandBillQCanOP(string TransCode, string CIS, string BankCode, string ID, string Next_Tag)
        {
            transCode = TransCode;
            cis = CIS;
            bankCode = BankCode;
            id = ID;
            // One clock reading feeds TranDate, TranTime and sendTime, so the date and the time
            // always describe the same instant, even around midnight.
            DateTime n = DateTime.Now;
            tranDate = n.ToString("yyyyMMdd");
            // Hours, minutes, seconds and microseconds with no separators: 14:05:09.123456 becomes
            // "140509123456".
            tranTime = n.ToString("HHmmssffffff");
            fSeqno = SetPackageID();
            nextTag = Next_Tag;
            sendTime = n.ToString("yyyyMMddHHmmss") + n.ToString("ffffff").Substring(0, 3);

            optype = Public.DataAccess.lyDB.GetOptype(transCode);//操作类型
        }
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, and each instance gets a new value.
        /// </summary>
        private string SetPackageID()
        {

            string uid = Guid.NewGuid().ToString("N"); 
            return uid;
        }

        public  string getXMLCommand()
        {
            string cmdXML = string.Empty;
            cmdXML = "<?xml version=\"1.0\" encoding = \"GBK\"?>";
            cmdXML += "<CMS><eb><pub><TransCode>" + transCode + "</TransCode><CIS>" + cis + "</CIS><BankCode>" + bankCode + "</BankCode><ID>" + id + "</ID><TranDate>" + tranDate + "</TranDate><TranTime>" + tranTime + "</TranTime><fSeqno>" + fSeqno + "</fSeqno></pub>";
            // Only OpType and NextTag carry values; the date, account and amount filters and both
            // reserved fields are sent as empty elements.
            cmdXML += "<in><OpType>" + optype + "</OpType><DateType></DateType><BeginDate></BeginDate><EndDate></EndDate><AccNo></AccNo><MinAmt></MinAmt><MaxAmt></MaxAmt><NextTag>" + nextTag + "</NextTag><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2></in>";
            cmdXML += "</eb></CMS>";
            return cmdXML;
        }
    }
}
