/*
 * Parses a bank bill-query response and writes each bill it reports into two tables. ReceiveData
 * loads the XML held since construction, goes on only for QBSINFO or QBIINFO responses, records
 * the return code and message, and passes every CMS/eb/out node to SaveData. For each bill,
 * SaveData looks the bill number up in T_FI_BILL_SIMPLE and then in T_FI_BILL_DETAIL. Where no row
 * exists it inserts a full row; otherwise it updates only the state and holder fields. ReceiveData
 * sets the transcode field and SaveData reads it for its status lines, so SaveData must run after
 * that assignment. Both methods build status text joined by CRLF, and ReceiveData returns the
 * response's NextTag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common.BankService.Public;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// 功能描述：票据信息查询
    /// </summary>
    public class IcbcInterfaceBillQbsinfo
    {
        #region 私有变量
        /// <summary>
        /// Response XML. The constructor trims it, so a whitespace-only response counts as empty in
        /// ReceiveData.
        /// </summary>
        string resultXML = string.Empty;
        /// <summary>
        /// Starts as the caller's sequence number. ReceiveData overwrites it with the response's
        /// fSeqno once the transaction-code check passes.
        /// </summary>
        string fSeqno = string.Empty;
        /// <summary>
        /// Trimmed transaction code from the response. SaveData puts it and its looked-up name on
        /// every status line, so it only carries a value after ReceiveData has set it.
        /// </summary>
        string transcode = string.Empty;
        string accno = string.Empty;
        #endregion

        #region 构造函数
        public IcbcInterfaceBillQbsinfo(string resultXml, string fseqno)
        {
            // Trim throws NullReferenceException on a null resultXml, so callers must pass at
            // least an empty string.
            resultXML = resultXml.Trim();
            fSeqno = fseqno;
        }
        #endregion

        #region 返回数据
        /// <summary>
        /// 解析票据信息查询的返回报文并保存票据信息
        /// </summary>
        /// <param name="msg">处理结果信息</param>
        /// <returns>下页标志</returns>
        public string ReceiveData(out string msg)
        {
            // Every exit that happens before NextTag is read returns this empty value.
            string nextTag = string.Empty;

            msg = string.Empty;

            // An empty response returns at once with both the tag and msg empty, touching neither
            // the fields nor the database.
            if (resultXML == string.Empty) return nextTag;

            XmlDocument xd = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities referenced by
            // the response while loading it.
            xd.XmlResolver = null;
            try
            {
                xd.LoadXml(resultXML);
            }
            catch (Exception ex)
            {
                msg = "解析XML结构异常";
                // Malformed XML is logged and reported through msg instead of being thrown.
                // Failures after loading are rethrown below.
                pubMethod.WriteFile("icbcbill_error", 2, "解析XML结构异常:" + ex.Message);
                return nextTag;
            }

            try
            {
                XmlNode tranNode = xd.SelectSingleNode("CMS/eb/pub/TransCode");
                // A missing TransCode node makes SelectSingleNode return null, so InnerText throws
                // here. The catch below turns that into an exception carrying msg.
                transcode = tranNode.InnerText.Trim();

                //检查是否是票据信息查询交易，若是则解析报文，非则返回""
                if (tranNode.InnerText != "QBSINFO" && tranNode.InnerText != "QBIINFO")
                {
                    // A response for any other transaction returns an empty tag and an empty msg
                    // without saving anything.
                    return "";
                }

                string RetCode = xd.SelectSingleNode("CMS/eb/pub/RetCode").InnerText.Trim();
                string RetMsg = xd.SelectSingleNode("CMS/eb/pub/RetMsg").InnerText.Trim();
                // A CRLF separator is added only when msg already has text. Here msg is empty, so
                // RetCode "X1" and RetMsg "ok" give just "X1 ok". The same idiom joins each
                // SaveData result below.
                msg = msg + (msg == string.Empty ? "" : "\r\n") + RetCode + " " + RetMsg;
                fSeqno = xd.SelectSingleNode("CMS/eb/pub/fSeqno").InnerText.Trim();
                // NextTag is read before the return-code check so that those codes still hand the
                // caller a tag. A missing out/NextTag node throws here.
                nextTag = xd.SelectSingleNode("CMS/eb/out/NextTag").InnerText.Trim();

                // For these two return codes the response is logged and no bill is saved. msg then
                // holds only the code and message.
                if (RetCode == "B0116" || RetCode == "D0089")
                {
                    pubMethod.WriteFile("icbcbill_error", 2, "数据返回异常:" + RetCode + " " + RetMsg);
                    return nextTag;
                }

                // Each out element is handled as one bill. If any SaveData call throws, the
                // remaining elements are skipped.
                XmlNodeList out_node = xd.SelectNodes("CMS/eb/out");
                for (int i = 0; i < out_node.Count; i++)
                {
                    XmlNode opResult = out_node.Item(i);
                    msg = msg + (msg == string.Empty ? "" : "\r\n") + SaveData(opResult);
                }
            }
            catch (Exception e)
            {
                // Any failure after loading, such as a missing node or a database error, is
                // rethrown as a plain Exception. Its text is the msg gathered so far plus the
                // error's message, and the original exception is not kept as InnerException.
                if (msg != "")
                    msg = msg + "\r\n" + e.Message;
                else
                    msg = msg + e.Message;
                throw new Exception(msg);
            }

            // Reached only after every out node has been saved. The tag comes from the response,
            // not from the number of bills saved.
            return nextTag;
        }

        #region 数据保存

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal: A'B becomes
        /// A''B. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Saves one bill from an out node into the simple table and then the detail table, and
        /// returns one status line per table joined by CRLF. Both tables follow the same rule: no
        /// row with this bill number means insert, and anything else means update.
        /// </summary>
        private string SaveData(XmlNode opResult)
        {
            SqlQueryParser db = new SqlQueryParser();
            // Passed empty to every Query and Update call below, because all values are written
            // straight into the SQL text.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            string msg = string.Empty;
            string llSql = string.Empty;
            StringBuilder sql = null;


            // Both values are read up front because the insert and update branches of each table
            // need them. A missing BillNo or BillStat node throws NullReferenceException, which
            // ReceiveData rethrows.
            string billNo = opResult.SelectSingleNode("BillNo").InnerText.Trim();
            string billState = opResult.SelectSingleNode("BillStat").InnerText.Trim();

            #region 保存票据简表

            llSql = "SELECT 1 FROM T_FI_BILL_SIMPLE WHERE BILL_NO='" + EscapeSql(billNo) + "' ";
            DataTable myData = DB.myDB.getDataTableFromSql(llSql);
            // Only a non-null table with zero rows leads to an insert. A null result falls through
            // to the update branch.
            if (myData != null && myData.Rows.Count <= 0)
            {
                sql = new StringBuilder("INSERT INTO T_FI_BILL_SIMPLE ");
                // Values are appended below in the same order as these 38 columns and bind by
                // position. Adding or moving a column means moving its value as well.
                sql.Append(" (BILL_ID, BILL_NO, SIGN_DATE, BILL_OPEN_DATE, BILL_DUE_DATE, AMOUNT, BILL_OPEN_BANK, BILL_OPEN_NAME, BILL_OPEN_ACCOUNT, ");
                sql.Append(" BILL_ENDORSER_NAME, OPENER_LEVEL, OPENER_CORP, OPENER_DUE_DATE, ACCEPT_BANK, ACCEPT_ENSURE_ADDRESS, ACCEPT_NAME,  ");
                sql.Append(" ACCEPT_LEVEL, ACCEPT_BANK_NO, ACCEPT_ACCOUNT,   ");
                sql.Append(" BILL_HOLD_NAME, BILL_TYPE, BILL_FLAG, SIGN_ACCOUNT, BILL_HOLD_BANK, RECEIVE_BANK,  ");
                sql.Append("  BANK_SERIAL_NO, BILL_STATE, RECITE_FLAG, CONTRACT_FLAG,  ");
                sql.Append(" RECEIVE_ACCOUNT, RECEIVE_NAME,  HOLD_ACCOUNT, ACCOUNT_NO, BILL_HOLD_ACCOUNT, CONTRACT_CODE, INVOICE_NO,  ");
                sql.Append(" CREATOR, MODIFIER) VALUES (");
                // The row key and SIGN_DATE come from the database at insert time, not from the
                // response.
                sql.Append("sys_guid()");
                sql.AppendFormat(",'{0}'", EscapeSql(billNo));//票号
                sql.Append(",SYSDATE");//签发日期
                // Dates must arrive as YYYYMMDD text; any other form makes TO_DATE fail when the
                // statement runs.
                sql.AppendFormat(",TO_DATE('{0}','YYYYMMDD')", EscapeSql(opResult.SelectSingleNode("BillOpenDate").InnerText.Trim()));//出票日
                sql.AppendFormat(",TO_DATE('{0}','YYYYMMDD')", EscapeSql(opResult.SelectSingleNode("BillDueDate").InnerText.Trim()));//到期日
                decimal amt = new decimal(0);
                // A TryParse failure leaves the amount at 0. Otherwise the parsed value is divided
                // by 100, so "123456" becomes 1234.56 and is written as '1234.56'.
                decimal.TryParse(opResult.SelectSingleNode("BillAmt").InnerText, out amt);
                amt = amt / 100;
                sql.AppendFormat(",'{0}'", amt.ToString("0.00"));//金额
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillOpenBank").InnerText.Trim()));//出票人开户行
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillOpenName").InnerText.Trim()));//出票人名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillOpenAcc").InnerText.Trim()));//出票人账号
                // The endorser name here and the opener due date two values later are written
                // empty on every insert.
                sql.Append(",''");//票据背书人名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("OpenerLevel").InnerText.Trim()));//出票人级别
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("OpenerCorp").InnerText.Trim()));//出票人法人代表
                sql.Append(",''");//出票人到期日
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptBank").InnerText.Trim()));//承兑保证人开户行
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcptEnsureAddr").InnerText.Trim()));//承兑保证人地址
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptName").InnerText.Trim()));//承兑保证人
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcptLevel").InnerText.Trim()));//承兑保证人级别
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptBankNo").InnerText.Trim()));//承兑行行号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptAccNo").InnerText.Trim()));//承兑帐号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldName").InnerText.Trim()));//票据持票人名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillType").InnerText.Trim()));//票据类型
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillFlag").InnerText.Trim()));//票据标志
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("SignAccNo").InnerText.Trim()));//签发行行号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldBank").InnerText.Trim()));//持票人行名
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("RecvBankName").InnerText.Trim()));//收款人开户行名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BankTranSerial").InnerText.Trim()));//银行交易流水号
                sql.AppendFormat(",'{0}'", EscapeSql(billState));//票据状态
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("ReciteFlag").InnerText.Trim()));//再贴现标志
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("ContractFlag").InnerText.Trim()));//有无交易合同标志
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("RecvAccNo").InnerText.Trim()));//收款人账号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("RecvAccName").InnerText.Trim()));//收款人名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldAcc").InnerText.Trim()));//票据持票人账号
                // By position, this second RecvAccNo fills ACCOUNT_NO and the BillHoldAcc on the
                // next line fills BILL_HOLD_ACCOUNT. The earlier BillHoldAcc fills HOLD_ACCOUNT.
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("RecvAccNo").InnerText.Trim()));//收款人账号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldAcc").InnerText.Trim()));//票据持票人账号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("ContractNo").InnerText.Trim()));//合同编号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("InvoiceNo").InnerText.Trim()));//发票号
                // CREATOR and MODIFIER are both written as 'sys'.
                sql.Append(",'sys','sys')");
            }
            else
            {
                // For an existing bill only the state and the three holder fields change, plus the
                // modifier, update time and a new UPDATE_CONTROL_ID. Every other column keeps its
                // value from the insert.
                sql = new StringBuilder("UPDATE T_FI_BILL_SIMPLE SET BILL_STATE=");
                sql.AppendFormat("'{0}'", EscapeSql(billState));
                sql.AppendFormat(",BILL_HOLD_ACCOUNT='{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldAcc").InnerText.Trim()));//票据持票人账号
                sql.AppendFormat(",BILL_HOLD_NAME='{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldName").InnerText.Trim()));//票据持票人名称
                sql.AppendFormat(",BILL_HOLD_BANK='{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldBank").InnerText.Trim()));//持票人行名
                sql.Append(",MODIFIER='sys',LAST_UPDATED_DATE=SYSDATE,UPDATE_CONTROL_ID=SYS_GUID() ");
                // Matches on BILL_NO alone, so every row carrying this number is updated.
                sql.AppendFormat(" WHERE BILL_NO='{0}'", EscapeSql(billNo));
            }

            db.Clear();
            int i = db.Sql(sql.ToString()).Update(dic, null);

            // Any count other than exactly one, including zero or several rows sharing the bill
            // number, yields a 保存失败 line. No exception is raised, so the detail table is still
            // processed.
            if (i != 1)
                msg = msg + (msg == string.Empty ? "" : "\r\n") + billNo + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存失败！";
            else
                msg = msg + (msg == string.Empty ? "" : "\r\n") + billNo + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存成功";

            #endregion


            #region 保存票据详情

            // Same existence check for the detail table, this time run through the parser instance
            // rather than DB.myDB.
            llSql = "SELECT 1 FROM T_FI_BILL_DETAIL WHERE BILL_NO='" + EscapeSql(billNo) + "' ";

            myData = db.Sql(llSql).Query(dic, null);

            // Same branch rule as the simple table: a null result also leads to the update branch.
            if (myData != null && myData.Rows.Count <= 0)
            {
                // The 34 columns listed here match the values appended below one-for-one and in
                // order. The tail of this list differs from the simple table's.
                sql = new StringBuilder("INSERT INTO T_FI_BILL_DETAIL ");
                sql.Append(" (BILL_DETAIL_ID, BILL_NO, SIGN_DATE, BILL_OPEN_DATE, BILL_DUE_DATE, AMOUNT,  ");
                sql.Append(" BILL_OPEN_NAME,  BILL_OPEN_ACCOUNT, BILL_OPEN_BANK,  ");
                sql.Append(" ACCEPT_NAME, ACCEPT_BANK_NO,   ");
                sql.Append("  ACCEPT_ACCOUNT,  ACCEPT_BANK,  ");
                sql.Append("  BILL_HOLD_NAME, BILL_TYPE, RECEIVE_ACCOUNT, BILL_FLAG, SIGN_ACCOUNT, BILL_HOLD_BANK,  ");
                sql.Append("  RECEIVE_BANK, BILL_STATE, RECITE_FLAG, CONTRACT_FLAG, RECEIVE_NAME, HOLD_ACCOUNT,  ");
                sql.Append("  BILL_HOLD_ACCOUNT, CONTRACT_CODE, INVOICE_NO,   ");
                sql.Append("  OPENER_CORP,OPEN_ENSURE_NAME,ACCEPT_ENSURE_NAME,");
                sql.Append("  COMPANY_CODE,CREATOR, MODIFIER) VALUES (");
                sql.Append("sys_guid()");
                sql.AppendFormat(",'{0}'", EscapeSql(billNo));//票号
                sql.Append(",SYSDATE");//签发日期
                sql.AppendFormat(",TO_DATE('{0}','YYYYMMDD')", EscapeSql(opResult.SelectSingleNode("BillOpenDate").InnerText.Trim()));//出票日
                sql.AppendFormat(",TO_DATE('{0}','YYYYMMDD')", EscapeSql(opResult.SelectSingleNode("BillDueDate").InnerText.Trim()));//到期日
                decimal amt = new decimal(0);
                decimal.TryParse(opResult.SelectSingleNode("BillAmt").InnerText, out amt);
                // Same amount conversion as the simple table, so both tables receive the same
                // formatted figure.
                amt = amt / 100;
                sql.AppendFormat(",'{0}'", amt.ToString("0.00"));//金额
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillOpenName").InnerText.Trim()));//出票人名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillOpenAcc").InnerText.Trim()));//出票人账号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillOpenBank").InnerText.Trim()));//出票人开户行
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptName").InnerText.Trim()));//承兑保证人
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptBankNo").InnerText.Trim()));//承兑行行号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptAccNo").InnerText.Trim()));//承兑帐号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("AcceptBank").InnerText.Trim()));//承兑保证人开户行
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldName").InnerText.Trim()));//票据持票人名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillType").InnerText.Trim()));//票据类型
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("RecvAccNo").InnerText.Trim()));//收款人账号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillFlag").InnerText.Trim()));//票据标志
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("SignAccNo").InnerText.Trim()));//签发行行号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldBank").InnerText.Trim()));//持票人行名
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("RecvBankName").InnerText.Trim()));//收款人开户行名称
                sql.AppendFormat(",'{0}'", EscapeSql(billState));//票据状态
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("ReciteFlag").InnerText.Trim()));//再贴现标志
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("ContractFlag").InnerText.Trim()));//有无交易合同标志
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("RecvAccName").InnerText.Trim()));//收款人名称
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldAcc").InnerText.Trim()));//票据持票人账号
                // By position, the BillHoldAcc on the line above fills HOLD_ACCOUNT and this one
                // fills BILL_HOLD_ACCOUNT.
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldAcc").InnerText.Trim()));//票据持票人账号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("ContractNo").InnerText.Trim()));//合同编号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("InvoiceNo").InnerText.Trim()));//发票号
                // By position, NextAccName, NextAccNo and NextAccBank fill OPENER_CORP,
                // OPEN_ENSURE_NAME and ACCEPT_ENSURE_NAME.
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("NextAccName").InnerText.Trim()));//下打款人开户名
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("NextAccNo").InnerText.Trim()));//下打款人帐号
                sql.AppendFormat(",'{0}'", EscapeSql(opResult.SelectSingleNode("NextAccBank").InnerText.Trim()));//下打款人开户行行号
                // COMPANY_CODE comes from the ICBCBILL lookup keyed by the signing account number.
                // Its result is escaped like the response fields.
                sql.AppendFormat(",'{0}'", EscapeSql(Public.DataAccess.lyDB.GetLookupValueSelfName("ICBCBILL", "ACCOUNT_NO", opResult.SelectSingleNode("SignAccNo").InnerText.Trim(), "ATTRIBUTE3")));//公司
                sql.Append(" ,'sys','sys')");
            }
            else
            {
                // Same partial update as the simple table, again keyed only by BILL_NO.
                sql = new StringBuilder("UPDATE T_FI_BILL_DETAIL SET BILL_STATE=");
                sql.AppendFormat("'{0}'", EscapeSql(billState));
                sql.AppendFormat(",BILL_HOLD_ACCOUNT='{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldAcc").InnerText.Trim()));//票据持票人账号
                sql.AppendFormat(",BILL_HOLD_NAME='{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldName").InnerText.Trim()));//票据持票人名称
                sql.AppendFormat(",BILL_HOLD_BANK='{0}'", EscapeSql(opResult.SelectSingleNode("BillHoldBank").InnerText.Trim()));//持票人行名
                sql.Append(",MODIFIER='sys',LAST_UPDATED_DATE=SYSDATE,UPDATE_CONTROL_ID=SYS_GUID() ");
                sql.AppendFormat(" WHERE BILL_NO='{0}'", EscapeSql(billNo));
            }

            db.Clear();
            i = db.Sql(sql.ToString()).Update(dic, null);

            // Second status line for the bill. When both saves hit one row each, the returned text
            // holds two 保存成功 lines for this bill.
            if (i != 1)
                msg = msg + (msg == string.Empty ? "" : "\r\n") + billNo + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存失败！";
            else
                msg = msg + (msg == string.Empty ? "" : "\r\n") + billNo + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存成功";

            #endregion

            return msg;
        }
        #endregion

        #endregion
    }
}
