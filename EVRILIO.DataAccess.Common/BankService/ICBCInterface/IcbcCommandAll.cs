/*
 * Builds the GBK-declared XML request text for three bank transaction kinds: the history detail
 * query (QHISD), the electronic receipt download (DownEBill), and the same-day detail query for
 * any other code. A constructor copies the caller's identifiers into private fields and then calls
 * initValue. initValue stamps the request date and time, the sign time, default begin and end
 * dates, and a fresh serial number. getXMLCommand later picks a template by the stored transaction
 * code and splices those fields in. An instance keeps one serial number, which every getXMLCommand
 * call on it reuses.
 */
using System;
using System.Linq;
using EVRILIO.DataAccess.Common.BankService.Public;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterface
{
    /// <summary>
    /// 1.	查询签约交易
    /// 2.	读取企业专门指定的客户当日交易明细
    /// </summary>
    public class IcbcCommandAll
    {

        /// <summary>
        /// Used for the detail queries. NextTag goes into the packet unchanged, and TransCode is
        /// trimmed before it is stored, so the template choice in getXMLCommand ignores surrounding
        /// spaces.
        /// </summary>
        public IcbcCommandAll(string TransCode, string CIS, string BankCode, string ID, string Account, string AreaCode, string Next_Tag)
        {
            transCode = TransCode.Trim();
            cis = CIS;
            bankCode = BankCode;
            id = ID;
            accNo = Account;            
            area_code = AreaCode;
            nextTag = Next_Tag;
            initValue();
            // This must follow initValue, which sets beginDate to today; run before it, the
            // backdated value would be overwritten. With a lookup of 3 days, beginDate becomes
            // three days before today while endDate stays today.
            if (TransCode == "QHISD")
            {
                this.beginDate =DateTime.Now.AddDays(GetDays()).ToString("yyyyMMdd");
            }
        }
        /// <summary>
        /// 电子回单下载
        /// </summary>
        public IcbcCommandAll(string TransCode, string CIS, string BankCode, string ID, string Account, string Area_Code, string AreaCode, string NetCode, string TellerNo, string WorkDate, string TranSerialNo)
        {
            transCode = TransCode.Trim();
            cis = CIS;
            bankCode = BankCode;
            id = ID;
            accNo = Account;
            // The two area parameters go to different fields: Area_Code feeds the same-day query
            // template and AreaCode feeds the receipt download template. NextTag is not set here
            // and stays empty.
            area_code = Area_Code;
            areaCode = AreaCode;
            netCode = NetCode;
            tellerNo = TellerNo;
            workDate = WorkDate;
            tranSerialNo = TranSerialNo;
            initValue();
        }
        private string beginDate = string.Empty;
        private string endDate = string.Empty;
        private DateTime specificDate = new DateTime(1990, 1, 1);
        private string transCode = string.Empty;
        private string cis = string.Empty;
        private string bankCode = string.Empty;
        private string id = string.Empty;
        private string tranDate = string.Empty;
        private string tranTime = string.Empty;
        private string fSeqno = string.Empty;
        private string accNo = string.Empty;
        private string area_code = string.Empty;
        private string minAmt = "1";
        private string maxAmt = "10000000000";
        private string beginTime = "010101";
        private string endTime = "235959";
        private string nextTag = string.Empty;

        private string signTime = string.Empty;
        private string areaCode = string.Empty;
        private string netCode = string.Empty;
        private string tellerNo = string.Empty;
        private string workDate = string.Empty;
        private string tranSerialNo = string.Empty;
        private void initValue()
        {
            fSeqno = SetPackageID();
            DateTime dt = DateTime.Now;
            this.tranDate = dt.ToString("yyyyMMdd");
            this.tranTime = dt.ToString("HHmmssffffff");
            this.beginDate = dt.ToString("yyyyMMdd");
            this.endDate = dt.ToString("yyyyMMdd");
            // Seventeen characters: the date and time to the second, followed by the first three
            // fractional digits, i.e. milliseconds. Only the receipt download template sends it.
            this.signTime = dt.ToString("yyyyMMddHHmmss") + dt.ToString("ffffff").Substring(0, 3);
        }
        /// <summary>
        /// 设置报文流水号
        /// </summary>
        private string SetPackageID()
        {
            // Format N gives 32 hex digits with no hyphens, so each instance gets its own fSeqno.
            string strPackageID = Guid.NewGuid().ToString("N");
            return strPackageID;
        }
        private int GetDays()
        {
            int days = 1;
            // Reads the ICBC DAYS lookup value. Text that does not parse as an integer, or a value
            // of zero or below, falls back to one day. The result is negated so it can go straight
            // into AddDays: "5" gives -5, while "abc" or "0" gives -1.
            string iLookupValueName = BankService.Public.DataAccess.lyDB.GetLookupValueName("ICBC", "DAYS");
            if (!Int32.TryParse(iLookupValueName, out days))
            {
                days = 1;
            }
            if (days <= 0)
            {
                days = 1;
            }
            return -days;
        }

        /// <summary>
        /// 获取传入查询命令
        /// </summary>
        public string getXMLCommand()
        {
            string xmlPacket = string.Empty;

            switch (transCode)
            {
                case "QHISD"://历史明细查询
                    #region  历史明细查询
                    // The history query sends the date range from beginDate to endDate, the fixed
                    // amount bounds and the paging NextTag. It does not send the area code or the
                    // time window.
                    xmlPacket = string.Concat(@"<?xml version=""1.0"" encoding = ""GBK""?><CMS><eb><pub><TransCode>", transCode, "</TransCode><CIS>", cis, "</CIS><BankCode>",
                        bankCode, "</BankCode><ID>", id, "</ID><TranDate>", tranDate, "</TranDate><TranTime>", tranTime, "</TranTime><fSeqno>", fSeqno, "</fSeqno></pub><in><AccNo>",
                        accNo, "</AccNo><BeginDate>", beginDate, "</BeginDate><EndDate>", endDate, "</EndDate><MinAmt>",
                        minAmt, "</MinAmt><MaxAmt>", maxAmt, "</MaxAmt><NextTag>", nextTag, "</NextTag><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2></in></eb></CMS>");
                    #endregion
                    break;

                case "DownEBill"://电子回单下载
                    #region  电子回单下载
                    // Receipt download trims the account number and sends a fixed currency type
                    // and the signTime stamp. Its area code comes from the AreaCode argument, not
                    // from area_code.
                    xmlPacket = string.Concat(@"<?xml version=""1.0"" encoding = ""GBK""?><CMS><eb><pub><TransCode>", transCode, "</TransCode><CIS>", cis, "</CIS><BankCode>",
                        bankCode, "</BankCode><ID>", id, "</ID><TranDate>", tranDate, "</TranDate><TranTime>", tranTime, "</TranTime><fSeqno>", fSeqno, "</fSeqno></pub><in><AreaCode>",
                        areaCode, "</AreaCode><NetCode>", netCode, "</NetCode><TellerNo>", tellerNo, "</TellerNo><WorkDate>", workDate, "</WorkDate><TranSerialNo>",
                        tranSerialNo, "</TranSerialNo><AcctNo>", accNo.Trim(), "</AcctNo><CurrencyType>001</CurrencyType><SignTime>", signTime,
                        "</SignTime><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2><ReqReserved3></ReqReserved3><ReqReserved4></ReqReserved4></in></eb></CMS>");
                    #endregion
                    break;
                 
                default://当日明细查询
                    #region  当日明细查询
                    // Any code other than the two above lands here, including an empty one. This
                    // packet uses the fixed time window from beginTime to endTime instead of a
                    // date range.
                    xmlPacket = string.Concat(@"<?xml version=""1.0"" encoding = ""GBK""?><CMS><eb><pub><TransCode>", transCode, "</TransCode><CIS>", cis, "</CIS><BankCode>",
                      bankCode, "</BankCode><ID>", id, "</ID><TranDate>", tranDate, "</TranDate><TranTime>", tranTime, "</TranTime><fSeqno>", fSeqno, "</fSeqno></pub><in><AccNo>",
                      accNo, "</AccNo><AreaCode>", area_code, "</AreaCode><MinAmt>", minAmt, "</MinAmt><MaxAmt>", maxAmt, "</MaxAmt><BeginTime>", beginTime, "</BeginTime><EndTime>"
                      , endTime, "</EndTime><NextTag>", nextTag, "</NextTag><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2></in></eb></CMS>");

                    #endregion
                    break;
                    
            }
            return xmlPacket;
        }

        #region property
        /// <summary>
        /// Read-only accessors; FSeqno and SignTime expose the values generated in initValue, so
        /// callers can read the serial and timestamp that went into the packet.
        /// </summary>
        public string TransCode
        {
            get { return transCode; }
        }
        public string CIS
        {
            get { return cis; }
        }
        public string BankCode
        {
            get { return bankCode; }
        }
        public string Id
        {
            get { return id; }
        }
        public string FSeqno
        {
            get { return fSeqno; }
        }
        public string NextTag
        {
            get { return nextTag; }
        }
        public string SignTime
        {
            get { return signTime; }
        }
        #endregion
    }
}
