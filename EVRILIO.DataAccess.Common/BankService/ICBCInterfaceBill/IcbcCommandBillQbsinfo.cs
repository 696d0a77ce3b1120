/*
 * Builds the XML request for the QBSINFO bill query and returns its header values through the
 * Command interface. The constructor sets the transaction code, caller fields, date, time and a
 * new packet ID once. Every later getXMLCommand call on the same object therefore produces the
 * same header. Only GetSendTime reads the clock again.
 */
using System;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// 工商交易代码 
    /// QBSINFO 票据查询
    /// </summary>
    public class IcbcCommandBillQbsinfo:Command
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
        private string billNo = string.Empty;

        public IcbcCommandBillQbsinfo(string CIS, string BankCode,string ID,string NextTag)
        {
            transCode = "QBSINFO";
            cis = CIS;
            bankCode = BankCode;
            id = ID;
            this.nextTag = NextTag;
            // The clock is read once so that date and time describe the same instant; for example,
            // 14:03:05.123456 gives tranTime "140305123456".
            DateTime dt = DateTime.Now;
            tranDate = dt.ToString("yyyyMMdd");
            tranTime = dt.ToString("HHmmssffffff");
            fSeqno = SetPackageID();
        }

        /// <summary>
        /// 返回GUID
        /// </summary>
        /// <returns></returns>
        private string SetPackageID()
        {
            // Format "N" yields 32 hex digits with no hyphens or braces, and each instance gets a
            // new value.
            string requestID = Guid.NewGuid().ToString("N");
            return requestID;
        }
        /// <summary>
        /// 交易代码
        /// </summary>
        /// <returns></returns>
        public string getXMLCommand()
        {
            string requestXML = string.Empty;
            // Values are joined into the string as they are. Fixed elements such as AccType are
            // written literally, and unused filters are still sent as empty elements.
            requestXML = "<?xml version=\"1.0\" encoding = \"GBK\"?>"
                        + "<CMS>" + "<eb>" + "<pub>" + "<TransCode>" + this.GetTransCode() + "</TransCode>" //必输字段
                        + "<CIS>" + this.GetCIS() + "</CIS>" + "<BankCode>" + bankCode + "</BankCode>" + "<ID>" + this.GetId() + "</ID>"
                        + "<TranDate>" + tranDate + "</TranDate>" + "<TranTime>" + tranTime + "</TranTime>"
                        + "<fSeqno>" + this.GetFSeqno() + "</fSeqno>" + "</pub>" + "<in>" + "<BillStat></BillStat>" + "<DateType></DateType>"
                        + "<BeginDate></BeginDate>" + "<EndDate></EndDate>" + "<BillNo>" + billNo + "</BillNo>"
                        + "<AccType>3</AccType>" + "<AccNo></AccNo>" + "<MinAmt></MinAmt>" + "<MaxAmt></MaxAmt>"
                        + "<NextTag>" + nextTag + "</NextTag>" + "<ReqReserved1></ReqReserved1>"
                        + "<ReqReserved2></ReqReserved2>" + "</in>" + "</eb>" + "</CMS>";         
            return requestXML;
        }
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
        public string GetSendTime()
        {
            // Unlike TranDate and TranTime, this reads the clock on every call and uses a dashed,
            // seconds-precision format.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
