/*
 * Builds the XML request text for a bank transaction. A constructor fixes every value once,
 * through initClass, and getXMLCommand later joins them into a CMS/eb/pub/in document. The general
 * constructor accepts any transaction code and sets the begin date to today, while the second
 * always uses QHISD with a begin date chosen by the caller. Date, time, serial number and end date
 * are stamped at construction rather than when the XML is produced, so a new object is needed for
 * a new timestamp and serial number. getXMLCommand picks one of two field layouts based on the
 * transaction code.
 */
using System;
using System.Security.Cryptography;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterface
{
    public class IcbcCommand
    {
        /// <summary>
        /// 初始化数据类的信息
        /// </summary>
        /// <param name="TransCode"></param> 交易代码
        /// <param name="CIS"></param> 客户识别码代码
        /// <param name="BankCode"></param>银行代码
        /// <param name="UserID"></param> 用户身份标识
        /// <param name="Account"></param> 用户账户
        /// <param name="AreaCode"></param> 核心分配地区代码
        public IcbcCommand(string TransCode, string CIS, string BankCode, string UserID, string Account, string AreaCode, string Next_Tag)
        {
            // Passing the current time as specDate makes BeginDate today's date, the same day that
            // EndDate gets.
            initClass(TransCode, CIS, BankCode, UserID, Account, AreaCode, Next_Tag, System.DateTime.Now);
        }

        /// <summary>
        /// 针对交易明细的类，不用再传入交易代码
        /// </summary>
        /// <param name="CIS"></param>
        /// <param name="BankCode"></param>
        /// <param name="UserID"></param>
        /// <param name="Account"></param>
        /// <param name="AreaCode"></param>
        /// <param name="Next_Tag"></param>
        public IcbcCommand(string CIS, string BankCode, string UserID, string Account, string AreaCode, string Next_Tag, DateTime specDate)
        {
            // The code is fixed to QHISD, which also selects the date-range layout in
            // getXMLCommand. specDate only sets BeginDate.
            initClass("QHISD", CIS, BankCode, UserID, Account, AreaCode, Next_Tag, specDate);
        }

        private void initClass(string TransCode, string CIS, string BankCode, string UserID, string Account, string AreaCode, string Next_Tag, System.DateTime specDate)
        {
            this.transCode = TransCode;
            this.cis = CIS;
            this.bankCode = BankCode;
            this.id = UserID;
            this.accNo = Account;
            this.area_code = AreaCode;
            // Reading the clock once keeps TranDate, TranTime and EndDate consistent with each
            // other.
            System.DateTime now = System.DateTime.Now;
            this.tranDate = now.ToString("yyyyMMdd");
            // Hours, minutes, seconds and six fractional digits: 14:05:09.123456 gives
            // "140509123456".
            this.tranTime = now.ToString("HHmmssffffff");
            // Each object gets a new GUID, so every command carries its own serial number.
            this.fSeqno = SetPackageID();
            this.nextTag = Next_Tag;
            // The begin date comes from the argument, but the end date is always the construction
            // day.
            this.beginDate = specDate.ToString("yyyyMMdd");
            this.endDate = now.ToString("yyyyMMdd");
        }

        #region PublicArea 业务流水因子

        private string beginDate = string.Empty;
        private string endDate = string.Empty;
        private System.DateTime specificDate = new System.DateTime(1990, 1, 1);
        private string transCode = string.Empty;
        private string cis = string.Empty;
        private string bankCode = string.Empty;
        private string id = string.Empty;
        private string tranDate = string.Empty;
        private string tranTime = string.Empty;
        private string fSeqno = string.Empty;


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

        public string TranDate
        {
            get { return tranDate; }
        }

        public string TranTime
        {
            get { return tranTime; }
        }

        public string FSeqno
        {
            get { return fSeqno; }
        }
        #endregion

        /// <summary>
        /// 已经进入交易明细的下次请求流程
        /// </summary>
        string nextTag = string.Empty;

        public string NextTag
        {
            get { return nextTag; }
        }


        #region 验证登陆中，一级交易的账户信息
        /// <summary>
        /// 账户，地区验证因子
        /// </summary>

        string accNo = string.Empty;
        /// <summary>
        /// initClass always replaces this default with the AreaCode argument. The value is only
        /// sent in the non-QHISD layout.
        /// </summary>
        string area_code = "3602";
        /// <summary>
        /// The amount filter and the time window below are never changed by either constructor, so
        /// every request sends these same values.
        /// </summary>
        string minAmt = "1";
        string maxAmt = "10000000000";
        string beginTime = "010101";
        string endTime = "235959";

        public string BeginTime
        {
            get { return beginTime; }
        }

        public string EndTime
        {
            get { return endTime; }
        }

        /// <summary>
        /// Always empty, and getXMLCommand does not use it.
        /// </summary>
        public string AccType
        {
            get { return string.Empty; }
        }

        public string AccNo
        {
            get { return accNo; }
        }

        public string MinAmt
        {
            get { return minAmt; }
        }

        public string MaxAmt
        {
            get { return maxAmt; }
        }
        #endregion

        #region 通用工具因子

        /// <summary>
        /// 生成32字符唯一标识以表示报文
        /// </summary>
        /// <returns></returns>
        private string SetPackageID()
        {

            // The "N" format yields 32 hex digits without hyphens, which gives the 32-character
            // identifier.
            string uniqueStr = System.Guid.NewGuid().ToString("N");
            return uniqueStr;
        }

        /// <summary>
        /// 获取格式化的XML命令
        /// </summary>
        /// <returns></returns>
        public string getXMLCommand()
        {
            string phrase = string.Empty;
            // The QHISD layout sends BeginDate, EndDate and a fixed BankType instead of AreaCode
            // and the BeginTime/EndTime window.
            if (this.transCode == "QHISD")
            {
                phrase =
                "<?xml version=\"1.0\" encoding = \"GBK\"?>"
                + "<CMS>"
                + "<eb>"
                + "<pub>"
                + "<TransCode>" + transCode + "</TransCode>"
                + "<CIS>" + CIS + "</CIS>"
                + "<BankCode>" + bankCode + "</BankCode>"
                + "<ID>" + Id + "</ID>"
                + "<TranDate>" + TranDate + "</TranDate>"
                + "<TranTime>" + TranTime + "</TranTime>"
                + "<fSeqno>" + FSeqno + "</fSeqno>"
                + "</pub>"
                + "<in>"
                + "<AccNo>" + accNo + "</AccNo>"
                + "<BeginDate>" + beginDate + "</BeginDate>"
                + "<EndDate>" + endDate + "</EndDate>"
                + "<MinAmt>" + MinAmt + "</MinAmt>"
                + "<MaxAmt>" + MaxAmt + "</MaxAmt>"
                + "<BankType>" + "102" + "</BankType>"
                + "<NextTag>" + NextTag + "</NextTag>"
                + "<ReqReserved1></ReqReserved1>"
                + "<ReqReserved2></ReqReserved2>"
                + "</in>"
                + "</eb>"
                + "</CMS>";
            }
            else
            {
                // Any other code sends AreaCode and the fixed intraday time window, with no date
                // range.
                phrase =
                   "<?xml version=\"1.0\" encoding = \"GBK\"?>"
                   + "<CMS>"
                   + "<eb>"
                   + "<pub>"
                   + "<TransCode>" + transCode + "</TransCode>"
                   + "<CIS>" + CIS + "</CIS>"
                   + "<BankCode>" + bankCode + "</BankCode>"
                   + "<ID>" + Id + "</ID>"
                   + "<TranDate>" + TranDate + "</TranDate>"
                   + "<TranTime>" + TranTime + "</TranTime>"
                   + "<fSeqno>" + FSeqno + "</fSeqno>"
                   + "</pub>"
                   + "<in>"
                   + "<AccNo>" + accNo + "</AccNo>"
                   + "<AreaCode>" + area_code + "</AreaCode>"
                   + "<MinAmt>" + MinAmt + "</MinAmt>"
                   + "<MaxAmt>" + MaxAmt + "</MaxAmt>"
                   + "<BeginTime>" + beginTime + "</BeginTime>"
                   + "<EndTime>" + endTime + "</EndTime>"
                   + "<NextTag>" + NextTag + "</NextTag>"
                   + "<ReqReserved1></ReqReserved1>"
                   + "<ReqReserved2></ReqReserved2>"
                   + "</in>"
                   + "</eb>"
                   + "</CMS>";
            }
            return phrase;
        }


        #endregion
    }
}
