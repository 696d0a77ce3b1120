/*
 * Builds the GBK-declared XML request for a bill operation sent to the bank. The header is filled
 * from constructor values and the body from bill rows read when the XML is built. The constructor
 * takes one clock reading for the transaction date, transaction time and send time, and a new GUID
 * for the sequence number. getXMLCommand picks the body by transaction code: BIPPAY reads
 * T_FI_BILL_OPERATION and falls back to T_FI_BILL_SIMPLE, while BSPCOL and BSENDO read
 * T_FI_BILL_OPERATION together with the bill type and emit sign or reject fields. Any other code,
 * or a bill with no row, yields an empty string.
 */
using System;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{

    public class IcbcCommandBillOperate : Command
    {
        /// <summary>
        /// Selects the body branch in getXMLCommand; only BIPPAY, BSPCOL and BSENDO produce a
        /// request, and any other value gives an empty string.
        /// </summary>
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

        //div签收签付拒付操作标识
        private string _singstate = string.Empty;

        public string GetTransCode()
        {
            return this.transCode;
        }

        public string GetCIS()
        {
            return this.cis;
        }

        public string GetBankCode()
        {
            return this.bankCode;
        }

        public string GetId()
        {
            return this.id;
        }

        public string GetFSeqno()
        {
            return this.fSeqno;
        }

        public string GetBillNo()
        {
            return this.billNo;
        }

        public string GetSendTime()
        {
            return this.sendTime;
        }

        public IcbcCommandBillOperate(string TransCode, string CIS, string BankCode, string ID, string pvaccount, string billno, string singstate)
        {
            this.transCode = TransCode;
            this.cis = CIS;
            this.bankCode = BankCode;
            this.id = ID;
            // pvaccount is used only as the BIPPAY AccNo when the looked-up holder account comes
            // back empty.
            this.accNo = pvaccount;
            this.billNo = billno;
            // _singstate is compared with "1" when the XML is built: "1" gives SU00 with empty
            // reject fields, and any other value gives SU01 with reject reason DC09 and a reject
            // remark.
            this._singstate = singstate;

            // All timestamps come from this single reading so they agree: tranDate has 8 digits,
            // tranTime has 12 (hours, minutes, seconds, six fractional digits), and sendTime is
            // the 14-digit date-time plus the first 3 of the 6 fractional digits, 17 digits in
            // all.
            DateTime currTime = DateTime.Now;

            this.tranDate = currTime.ToString("yyyyMMdd");

            this.tranTime = currTime.ToString("HHmmssffffff");

            // fSeqno is a new 32-character hexadecimal GUID without hyphens, made once per command
            // object, so each object carries its own.
            this.fSeqno = SetPackageID();

            //发送工行时间
            this.sendTime = currTime.ToString("yyyyMMddHHmmss")+ currTime.ToString("ffffff").Substring(0, 3);
        }

        private string SetPackageID()
        {
            string currTime = Guid.NewGuid().ToString("N");
            return currTime;
        }

        private string sendTime;

        /// <summary>
        /// Runs its queries on every call, so the XML reflects the database at that moment; the
        /// BSPCOL/BSENDO branch can also overwrite _singstate, which then stays changed for later
        /// calls.
        /// </summary>
        public string getXMLCommand()
        {
            EVRILIO.Tools.SqlQueryParser sqlMCS = new EVRILIO.Tools.SqlQueryParser();
            System.Collections.Generic.IDictionary<string, string> dicParam = new System.Collections.Generic.Dictionary<string, string>();
            string xmlCommand = string.Empty;
            // The bill number is spliced into the SQL by string.Format, so single quotes are
            // doubled to keep it inside the literal, e.g. AB'1 becomes AB''1; a null bill number
            // becomes an empty string. The XML body still uses the raw billNo.
            string safeBillNo = (this.GetBillNo() ?? string.Empty).Replace("'", "''");

            //签收银票
            if (this.GetTransCode() == "BIPPAY")
            {
                string sql = @"SELECT TRANS_CODE,ACCOUNT_NO,BILL_NO,BILL_OPEN_NAME,BILL_OPEN_ACCOUNT,ACCEPT_ENSURE_ADDRESS AS BILLOPENBANK,AMOUNT,REJECT_REMARK AS BILLHOLDACC";
                sql += " FROM T_FI_BILL_OPERATION ";
                // ROWNUM<=1 limits the lookup to at most one QBPCOLS or QBENDOS operation row for
                // the bill.
                sql += " WHERE TRANS_CODE IN ('QBPCOLS','QBENDOS') AND ROWNUM<=1 ";
                sql +=@" AND BILL_NO='{0}'";
                sql = string.Format(sql, safeBillNo);
                sqlMCS.Clear();
                System.Data.DataTable dt = sqlMCS.Sql(sql)
                    .Query(dicParam);
                // With no operation row, the simple bill table is tried; there the holder account
                // fills both ACCOUNT_NO and BILLHOLDACC.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    sql = "SELECT BS.HOLD_ACCOUNT AS ACCOUNT_NO,BS.BILL_NO,BS.BILL_OPEN_NAME,BS.BILL_OPEN_ACCOUNT,BS.BILL_OPEN_BANK AS BILLOPENBANK,BS.AMOUNT, BS.HOLD_ACCOUNT AS BILLHOLDACC FROM T_FI_BILL_SIMPLE BS WHERE 1=1 ";
                    sql += @" AND BILL_NO='{0}'";
                    sql = string.Format(sql, safeBillNo);
                    sqlMCS.Clear();
                    dt = sqlMCS.Sql(sql)
                    .Query(dicParam);
                }
                // If the fallback also finds no row, no request can be built for this bill.
                if (dt == null || dt.Rows.Count <= 0)
                    return "";
                // In the operation-table query BILLHOLDACC is the REJECT_REMARK column; a NULL
                // there turns into an empty string, which makes AccNo fall back to the
                // constructor's pvaccount.
                string acc = dt.Rows[0]["BILLHOLDACC"].ToString();
                // OnlineFlag is SM01 when the open-bank text contains 工商银行 and SM00 otherwise;
                // SignTime uses the 17-digit sendTime, unlike the other branch.
                xmlCommand = "<?xml version=\"1.0\" encoding=\"GBK\"?><CMS><eb><pub><TransCode>" + this.GetTransCode() + "</TransCode><CIS>" +
                        this.GetCIS() + "</CIS><BankCode>" + this.bankCode + "</BankCode><ID>" + this.GetId() + "</ID><TranDate>" + this.tranDate +
                        "</TranDate><TranTime>" + this.tranTime + "</TranTime><fSeqno>" + this.GetFSeqno() + "</fSeqno></pub><in><BillNo>" +
                        this.billNo + "</BillNo><BillOpenName>" + dt.Rows[0]["BILL_OPEN_NAME"].ToString() + "</BillOpenName><BillOpenAcc>" +
                        dt.Rows[0]["BILL_OPEN_ACCOUNT"].ToString() + "</BillOpenAcc><AccNo>" + ((acc == string.Empty) ? this.accNo : acc) + "</AccNo><BillAmt>" +
                        dt.Rows[0]["AMOUNT"].ToString() + "</BillAmt><DueFlag>0</DueFlag><ValueDate></ValueDate><OnlineFlag>" +
                        (dt.Rows[0]["BILLOPENBANK"].ToString().IndexOf("工商银行") >= 0 ? "SM01" : "SM00") + "</OnlineFlag><Reason></Reason><SMSFlag></SMSFlag>"
                        + "<RecList></RecList><PhoneList></PhoneList>"
                         + "<SignTime>" + this.sendTime + "</SignTime><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2></in></eb></CMS>";
            }
            else if (this.GetTransCode() == "BSPCOL" || this.GetTransCode() == "BSENDO")
            {
                string sql = @"SELECT TRANS_CODE,ACCOUNT_NO,BILL_NO,BILL_OPEN_NAME,BILL_OPEN_ACCOUNT,ACCEPT_ENSURE_ADDRESS AS BILLOPENBANK,AMOUNT";
                // BILL_TYPE comes from a scalar subquery on T_FI_BILL_DETAIL by bill number.
                sql += ",PHONE_LIST AS ACCEPTNAME,(SELECT BD.BILL_TYPE FROM T_FI_BILL_DETAIL BD WHERE BD.BILL_NO=BO.BILL_NO) AS BILL_TYPE  FROM T_FI_BILL_OPERATION BO ";
                sql += " WHERE TRANS_CODE IN ('QBPCOLS','QBENDOS') AND ROWNUM<=1 ";
                sql +=@" AND BILL_NO='{0}'";
                sql = string.Format(sql, safeBillNo);
                sqlMCS.Clear();
                System.Data.DataTable dt = sqlMCS.Sql(sql)
                    .Query(dicParam);
                // This branch has no fallback table: no operation row means an empty result.
                if (dt == null || dt.Rows.Count <= 0)
                    return "";

                // Any bill type other than AC01, including the empty string from a missing detail
                // row, forces _singstate to "0", so the request is built as a rejection whatever
                // the caller passed.
                string type = dt.Rows[0]["BILL_TYPE"].ToString();
                //组票不允许签收或拒付
                if (type != "AC01")
                {
                    this._singstate = "0";
                }
                // Here the header carries the literal bank code 102 instead of the constructor's
                // BankCode, AccNo comes straight from ACCOUNT_NO, and SignTime is tranDate
                // followed by tranTime, 20 digits.
                xmlCommand = "<?xml version=\"1.0\" encoding = \"GBK\"?><CMS><eb><pub><TransCode>" + this.GetTransCode() + "</TransCode><CIS>" +
                        this.GetCIS() + "</CIS><BankCode>102</BankCode><ID>" + this.GetId() + "</ID><TranDate>" + this.tranDate +
                        "</TranDate><TranTime>" + this.tranTime + "</TranTime><fSeqno>" + this.GetFSeqno() + "</fSeqno></pub><in><BillNo>" +
                        this.billNo + "</BillNo><BillOpenName>" + dt.Rows[0]["BILL_OPEN_NAME"].ToString() + "</BillOpenName><BillOpenAcc>" +
                        dt.Rows[0]["BILL_OPEN_ACCOUNT"].ToString() + "</BillOpenAcc><AccNo>" + dt.Rows[0]["ACCOUNT_NO"].ToString() + "</AccNo><BillAmt>" +
                        dt.Rows[0]["AMOUNT"].ToString() + "</BillAmt><SignFlag>" + (this._singstate == "1" ? "SU00" : "SU01") + "</SignFlag><Addr></Addr><RejectReason>"
                        + (this._singstate == "1" ? "" : "DC09") + "</RejectReason><RejectRemark>" +
                    (this._singstate == "1" ? "" : "拒签商业承兑汇票") + "</RejectRemark><SMSFlag>0</SMSFlag><RecList></RecList><PhoneList></PhoneList><SignTime>" + this.tranDate + this.tranTime + "</SignTime><ReqReserved1></ReqReserved1><ReqReserved2></ReqReserved2></in></eb></CMS>";
                return xmlCommand;
            }
            // Reached by BIPPAY with its built XML, or by any other code with the initial empty
            // string.
            return xmlCommand;
        }

    }

}
