/*
 * Parses an XML bill-query response and records each returned bill operation in
 * T_FI_BILL_OPERATION. The constructor keeps the trimmed response and a packet ID. ReceiveData
 * loads the XML and reads header values into the shared transcode and fSeqno fields. It then calls
 * SaveData once per CMS/eb/out/rd node, and SaveData relies on those fields already being set.
 * Each SaveData call inserts a row or updates matching rows by bill number and transaction code,
 * then refreshes account detail rows. Header and per-record messages are joined with line breaks
 * into the out parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.DataAccess.Common.BankService.Public;
using EVRILIO.Tools;
using System.Xml;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// 工商银行电票接口：接收数据解析类
    /// </summary>
    public class IcbcInterfaceBillCanOP
    {
        private string resultXML = string.Empty;
        /// <summary>
        /// 数据包请求ID，同请求数据包
        /// </summary>
        private string fSeqno = string.Empty;
             /// <summary> 
        ///不做循环：交易代码TransCode
        /// </summary>
        private string transcode = string.Empty;
        public IcbcInterfaceBillCanOP(string resultXml,string fseqno)
        {
            // A null resultXml throws here, and an all-whitespace response becomes empty.
            resultXML = resultXml.Trim();
            fSeqno = fseqno;
        }

        /// <summary>
        /// 返回错误提示，
        /// 返回转义字符
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public string ReceiveData(out string msg)
        {
            string nextTag = string.Empty;
            msg = string.Empty;
            // Empty input returns an empty NextTag and an empty message, with no logging.
            if (resultXML == string.Empty)
                return nextTag;
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external entities or DTD references.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(resultXML);
            }
            catch (Exception ex)
            {
                // Malformed XML is logged and reported through msg without throwing, unlike
                // failures in the next block.
                msg = "解析XML结构异常";
                pubMethod.WriteFile("icbcbill_error",ErrorLevel.Emergency,"解析XML结构异常:" + ex.Message);
                return nextTag;
            }
            try
            {
                //返回交易代码
                XmlNode tNode = doc.SelectSingleNode("CMS/eb/pub/TransCode");
                // SaveData uses transcode in every query and insert. A missing header node raises
                // a NullReferenceException, which the catch below rethrows.
                transcode = tNode.InnerText.Trim();

                string retCode = doc.SelectSingleNode("CMS/eb/pub/RetCode").InnerText.Trim();
                string retMsg = doc.SelectSingleNode("CMS/eb/pub/RetMsg").InnerText.Trim();
                msg = msg + (msg == string.Empty ? "" : "\r\n") + retCode + " " + retMsg;
                //更新接口记录，有对方返回的记录
                fSeqno = doc.SelectSingleNode("CMS/eb/pub/fSeqno").InnerText.Trim();
                nextTag = doc.SelectSingleNode("CMS/eb/out/NextTag").InnerText.Trim();
                // For these two codes the NextTag is still returned, but no rd records are saved.
                if (retCode == "B0116" || retCode == "D0089")//数据返回异常或交易未处理完成.
                {
                    pubMethod.WriteFile("icbcbill_error", ErrorLevel.Emergency, "数据返回异常:" + retCode + " " + retMsg);
                    return nextTag;
                }
                //数据保存
                XmlNodeList nodelist = doc.SelectNodes("CMS/eb/out/rd");
                for (int i = 0; i < nodelist.Count; i++)
                {
                    XmlNode node = nodelist.Item(i);
                    msg = msg + (msg == string.Empty ? "" : "\r\n") + SaveData(node);
                }
            }
            catch (Exception e)
            {
                if (msg != "")
                    msg += "\r\n" + e.Message;
                else
                    msg += e.Message;
                // The rethrown exception carries all text gathered so far plus the error, so
                // header and per-record results still reach the caller.
                throw new Exception(msg);
            }

            return nextTag;
        }

        /// <summary>
        /// 保存操作数据
        /// </summary>
        /// <param name="opResult"></param>
        private string SaveData(XmlNode opResult)
        {
            SqlQueryParser sqlCom = new SqlQueryParser();
            IDictionary<string, string> dic = new Dictionary<string, string>();
            string opMsg = string.Empty;
            string billno = opResult.SelectSingleNode("BillNo").InnerText.Trim();
            string accNo = opResult.SelectSingleNode("SignAccNo").InnerText.Trim();
            //查询该操作是否存在
            string sql = "SELECT 1 FROM T_FI_BILL_OPERATION WHERE BILL_NO='" + SqlText(billno) + "' AND TRANS_CODE='" + SqlText(transcode) + "'";
            sqlCom.Clear();
            DataTable dt = sqlCom.Sql(sql).Query(dic);
            sqlCom.Clear();
            StringBuilder cmd = null;
            //不存在该记录，生成操作数据
            if (dt != null && dt.Rows.Count <= 0)
            {
                cmd = new StringBuilder(@"INSERT INTO T_FI_BILL_OPERATION 
 (BILL_OPEN_NAME, SIGN_FLAG, BILL_SIGN_CODE, ACCOUNT_NO, 
 BILL_OPEN_ACCOUNT,  OPERATE_DATE, AMOUNT, BILL_NO, TRANS_CODE, 
 RESULT,ACCEPT_ENSURE_ADDRESS,REC_LIST,REJECT_REMARK,
 CREATOR, MODIFIER) ");
                cmd.Append(" VALUES (");
                cmd.AppendFormat("'{0}'", SqlText(opResult.SelectSingleNode("BillOpenName").InnerText.Trim()));
                cmd.Append(",'1'");
                cmd.AppendFormat(",'{0}'", SqlText(fSeqno));
                cmd.AppendFormat(",'{0}'", SqlText(opResult.SelectSingleNode("SignAccNo").InnerText.Trim()));
                cmd.AppendFormat(",'{0}'", SqlText(opResult.SelectSingleNode("BillOpenAcc").InnerText.Trim()));
                cmd.Append(",SYSDATE");
                decimal amt = 0;
                // If parsing fails, amt stays 0. The value is divided by 100 and written with two
                // decimals, so "12345" becomes '123.45' and unparsable text becomes '0.00'.
                decimal.TryParse(opResult.SelectSingleNode("BillAmt").InnerText, out amt);
                amt = amt / 100;
                cmd.AppendFormat(",'{0}'", amt.ToString("0.00"));
                cmd.AppendFormat(",'{0}'", SqlText(billno));
                cmd.AppendFormat(",'{0}'", SqlText(transcode));
                cmd.Append(",'7'");
                cmd.AppendFormat(",'{0}'", SqlText(opResult.SelectSingleNode("BillOpenBank").InnerText.Trim()));
                cmd.AppendFormat(",'{0}'", SqlText(opResult.SelectSingleNode("BillHoldName").InnerText.Trim()));
                cmd.AppendFormat(",'{0}'", SqlText(opResult.SelectSingleNode("BillHoldAcc").InnerText.Trim()));
                cmd.Append(",'sys','sys')");
                int count = sqlCom.Sql(cmd.ToString()).Update(dic);
                // Any count other than 1 is reported as a failure. The message names the bill, the
                // code and the transaction name from GetTransName.
                if (count != 1)
                    opMsg = opMsg + (opMsg == string.Empty ? "" : "\r\n") + billno + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存失败！";
                else
                    opMsg = opMsg + (opMsg == string.Empty ? "" : "\r\n") + billno + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存成功";
            }
            else//更新操作状态=1,表示成功。
            {
                cmd = new StringBuilder(@"UPDATE T_FI_BILL_OPERATION  SET SIGN_FLAG='1' ");
                cmd.AppendFormat(",ACCOUNT_NO='{0}'", SqlText(opResult.SelectSingleNode("SignAccNo").InnerText.Trim()));
                cmd.AppendFormat(",OPERATE_DATE=SYSDATE,TRANS_CODE='{0}'", SqlText(transcode));
                cmd.Append(",LAST_UPDATED_DATE=sysdate ");
                cmd.AppendFormat(" WHERE BILL_NO='{0}'", SqlText(billno));
                // Rows that already hold this signing account are left unchanged. This branch adds
                // nothing to opMsg, so an empty string is returned.
                cmd.AppendFormat(" AND ACCOUNT_NO <>'{0}'", SqlText(opResult.SelectSingleNode("SignAccNo").InnerText.Trim()));
                cmd.AppendFormat(" AND TRANS_CODE='{0}'", SqlText(transcode));
                int i = sqlCom.Sql(cmd.ToString()).Update(dic);

            }
            //更新账号明细表BILL_NO
            UpdateBillDetail update = new UpdateBillDetail();
            // This runs after either branch, with this record's signing account and bill number.
            update.UpdateDetail(accNo, billno);
   
            return opMsg;
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling single quotes keeps a value inside its quoted SQL literal, so O'Brien
            // becomes O''Brien; null becomes empty.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

    }
}
