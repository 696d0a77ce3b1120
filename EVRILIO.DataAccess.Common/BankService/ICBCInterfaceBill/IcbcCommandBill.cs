/*
 * Builds XML query packets for two bill transaction codes, QBSINFO and QBIINFO. A constructor
 * stores the caller's codes and stamps the transaction date, time, send time and a new sequence
 * number, all taken from one reading of the clock. getXMLCommand then switches on the stored
 * transaction code and joins the stored fields into a pub header and an in body. Nothing changes
 * the fields after construction, so every packet built from one instance carries the same
 * timestamps and sequence number.
 */
using System;
using EVRILIO.DataAccess.Common.BankService.Public;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    public class IcbcCommandBill : Command
    {
        /// <summary>
        /// Leaves billno empty, so a QBSINFO packet from this overload has an empty BillNo element.
        /// </summary>
        public IcbcCommandBill(string TransCode, string CIS, string BankCode, string ID, string Next_Tag)
        {
            transCode = TransCode;
            cis = CIS;
            bankCode = BankCode;
            id = ID;
            // The clock is read once so that tranDate, tranTime and sendTime describe the same
            // instant; separate reads just before midnight could give a date and a time from
            // different days.
            DateTime dt = DateTime.Now;
            tranDate = dt.ToString("yyyyMMdd");
            // Twelve digits with no separators, for example 14:05:09.123456 becomes
            // "140509123456".
            tranTime = dt.ToString("HHmmssffffff");
            // Each instance gets a fresh sequence number, and repeated getXMLCommand calls on the
            // same instance reuse it.
            fSeqno = SetPackageID();
            nextTag = Next_Tag;
            // Same 17-digit send time as elsewhere: the time to the second followed by
            // milliseconds.
            sendTime = dt.ToString("yyyyMMddHHmmss") + dt.ToString("ffffff").Substring(0, 3);
        }


        /// <summary>
        /// Same as the first overload, but it also keeps the bill number that the QBSINFO case
        /// writes into BillNo.
        /// </summary>
        public IcbcCommandBill(string TransCode, string CIS, string BankCode, string ID, string Next_Tag, string BillNo)
        {
            transCode = TransCode;
            cis = CIS;
            bankCode = BankCode;
            id = ID;
            DateTime dt = DateTime.Now;
            tranDate = dt.ToString("yyyyMMdd");
            tranTime = dt.ToString("HHmmssffffff");
            fSeqno = SetPackageID();
            nextTag = Next_Tag;
            this.billno = BillNo;
            // For 14:05:09.123456 the time part is "140509" followed by "123", giving a
            // 17-character string once the 8-digit date is in front.
            sendTime = dt.ToString("yyyyMMddHHmmss") + dt.ToString("ffffff").Substring(0, 3);
        }

        /// <summary>
        /// This overload leaves nextTag and billno empty, so both NextTag and BillNo are empty in
        /// its packets.
        /// </summary>
        public IcbcCommandBill(string TransCode, string CIS, string BankCode, string ID)
        {
            transCode = TransCode;
            cis = CIS;
            bankCode = BankCode;
            id = ID;
            DateTime dt = DateTime.Now;
            tranDate = dt.ToString("yyyyMMdd");
            tranTime = dt.ToString("HHmmssffffff");
            fSeqno = SetPackageID();
            // This overload writes the send time as "yyyy-MM-dd HH:mm:ss", unlike the compact form
            // used by the other two.
            sendTime =dt.Year+"-"+dt.Month.ToString("00")+"-"+dt.Day.ToString("00")+" "+dt.Hour.ToString("00")+":"+dt.Minute.ToString("00")+":"+dt.Second.ToString("00");
        }

        #region value
        private string sendTime;//---发送通知时间
        private string transCode = string.Empty;
        private string cis = string.Empty;
        private string bankCode = string.Empty;
        private string id = string.Empty;
        private string tranDate = string.Empty;
        private string tranTime = string.Empty;
        private string fSeqno = string.Empty;
        private string accNo = string.Empty;
        private string nextTag = string.Empty;
        private string billno = string.Empty;

        #endregion


        #region GetValue
        /// <summary>
        /// 返回发送时间
        /// </summary>
        public string GetSendTime()
        {
            return sendTime;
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
        public string GetTranDate()
        {
            return tranDate;
        }
        public string GetTranTime()
        {
            return tranTime;
        }
        public string GetFSeqno()
        {
            return fSeqno;
        }

        public string GetBillNo()
        {
            return billno;
        }

        public string GetNextTag()
        {
            return nextTag;
        }

        #endregion




        #region 
        public string AccType
        {
            // The QBSINFO packet writes its own AccType value and does not read this property.
            get { return string.Empty; }
        }
        public string AccNo
        {
            get { return accNo; }
        }

        /// <summary>
        /// 设置报文流水号
        /// </summary>
        private string SetPackageID()
        {
            // The "N" format gives 32 hex digits with no hyphens or braces.
            string strPackageID = Guid.NewGuid().ToString("N");
            return strPackageID;
        }

        /// <summary>
        /// Passes an empty bill number, so QBIINFO built this way has an empty BillNo element.
        /// </summary>
        public string getXMLCommand()
        {
            return getXMLCommand(string.Empty);
        }

        /// <summary>
        /// 获取传入查询命令
        /// </summary>
        public string getXMLCommand(string strbi1lno)
        {
            // Stays empty when the switch matches no case.
            string xmlPacket = string.Empty;
            // Codes other than QBSINFO and QBIINFO return an empty string.
            switch (this.transCode)
            {
                case "QBSINFO":
                    #region  查询单笔签约信息
                    // BankCode is fixed at 102 in the packet; the value passed to the constructor
                    // is not used here.
                    xmlPacket = @"<?xml version=""1.0"" encoding = ""GBK""?><CMS><eb><pub><TransCode>" + this.transCode
                        + "</TransCode><CIS>" + this.cis
                        + "</CIS><BankCode>102</BankCode><ID>" + this.id
                        + "</ID><TranDate>" + this.tranDate
                        + "</TranDate><TranTime>" + this.tranTime
                        + "</TranTime><fSeqno>" + this.fSeqno
                        + "</fSeqno></pub><in><BillStat></BillStat><DateType></DateType><BeginDate></BeginDate><EndDate></EndDate><BillNo>" + this.billno
                        + "</BillNo><AccType>3</AccType><AccNo></AccNo><MinAmt></MinAmt><MaxAmt></MaxAmt><NextTag>" + this.nextTag
                        + "</NextTag><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2></in></eb></CMS>";
                    #endregion

                    break;

                // This case takes the bill number from the argument and ignores the billno field
                // set by the constructor.
                case "QBIINFO":
                    #region Bi1[查询电子合同协议编号信息]
                    // The declaration only names GBK; this method returns a .NET string and does
                    // no byte encoding itself.
                    xmlPacket = @"<?xml version=""1.0"" encoding=""GBK""?><CMS><eb><pub><TransCode>" + this.transCode
                        + "</TransCode><CIS>" + this.cis
                        + "</CIS><BankCode>102</BankCode><ID>" + this.id
                        + "</ID><TranDate>" + this.tranDate
                        + "</TranDate><TranTime>" + this.tranTime
                        + "</TranTime><fSeqno>" + this.fSeqno
                        + "</fSeqno></pub><in><BillNo>" + strbi1lno
                        + "</BillNo><NextTag>" + this.nextTag
                        + "</NextTag><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2></in></eb></CMS>";
                    #endregion
                    break;
            };
            // The result is plain concatenation of the stored values, so a field that is still
            // empty gives an empty element rather than leaving the element out.
            return xmlPacket;
        }



        

        #endregion
    }
}
