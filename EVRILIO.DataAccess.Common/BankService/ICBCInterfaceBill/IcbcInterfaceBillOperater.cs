/*
 * Turns one bank bill-notification XML reply into database rows and a status text. ReceiveData
 * parses the XML and reads the header codes. Unless the reply code marks an error, it checks
 * T_FI_BILL_OPERATION for the sequence number. Only a new sequence number gets an operation row,
 * an SMS-reminder row in T_FI_BILL_SEND for two transaction codes, and a SIGN_FLAG update on
 * earlier query rows for the same bill. Every statement is built as SQL text with values passed
 * through EscapeSql, and one SqlQueryParser is reused and cleared between statements.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common.BankService.Public;
namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// Built once per reply. ReceiveData fills the sequence, transaction-code and account fields as
    /// it reads the XML, so after a call they hold the values of the last parsed reply.
    /// </summary>
    public class IcbcInterfaceBillOperater
    {
        /// <summary>
        /// Holds the trimmed reply text; an empty value makes ReceiveData return an empty string
        /// without touching the database.
        /// </summary>
        private string resultXML = "";
        /// <summary>
        /// Bank sequence number from pub/fSeqno. It is the duplicate key checked against
        /// BILL_SIGN_CODE and is also written as DEL_REP_ID in T_FI_BILL_SEND.
        /// </summary>
        private string fSeqno = "";
        private string transcode="";
        private string accno="";
        private string _preid="";
        public IcbcInterfaceBillOperater(string resultXml,  string preid)
        {
            // Trim is called on the argument directly, so a null reply throws here.
            resultXML = resultXml.Trim();

            _preid = preid;

        }
        /// <summary>
        /// 银行返回数据处理
        /// </summary>
        /// <returns></returns>
        public string ReceiveData()
        {
            string SignResult = string.Empty ; 
            // Discards the sign result and returns only the status text.
            return ReceiveData(out SignResult );
        
        }
        /// <summary>
        /// Returns CRLF-joined status lines: first "RetCode RetMsg", then a saved or not-saved line
        /// if an insert was tried, then any exception message. SignResult gets the raw out/Result
        /// text only when the insert branch is reached; otherwise it stays empty.
        /// </summary>
        public string ReceiveData(out string SignResult)
        {
            SqlQueryParser dba = new SqlQueryParser();
            // Stays empty for every statement because all values are written into the SQL text
            // rather than bound as parameters.
            IDictionary<string, string> iDic = new Dictionary<string, string>();
            SignResult = string.Empty ;
           
            string retVal = string.Empty;
            if (resultXML == "") return retVal;
            XmlDocument objXmlDoc = new XmlDocument();
            // Malformed XML is logged and reported as a parse-error text, and no database work
            // happens.
            try
            {
                objXmlDoc.LoadXml(resultXML);
            }
            catch (Exception ex)
            {
               
                retVal = "解析XML结构异常";
                pubMethod.WriteFile("icbcbill_error", 2, "解析XML结构异常:"+ex.Message);
                return retVal;
            }
            // A missing required node (TransCode, RetCode, RetMsg, fSeqno, BillNo, AccNo, BillAmt,
            // Result) makes SelectSingleNode return null and InnerText throw. The catch below then
            // appends that message to whatever status text exists.
            try
            {
                 transcode = objXmlDoc.SelectSingleNode("CMS/eb/pub/TransCode").InnerText.Trim();

                string retCode = objXmlDoc.SelectSingleNode("CMS/eb/pub/RetCode").InnerText.Trim();//通讯返回码
                string retMsg = objXmlDoc.SelectSingleNode("CMS/eb/pub/RetMsg").InnerText.Trim();//通讯返回提示
                retVal += (retVal == "" ? "" : "\r\n") + retCode + " " + retMsg;
                fSeqno = objXmlDoc.SelectSingleNode("CMS/eb/pub/fSeqno").InnerText.Trim();//流水
                //有错误提示 退出
                if (retCode == "B0116" || retCode == "D0089")
                {
                    pubMethod.WriteFile("icbcbill_error", 2, "数据返回异常:" + retCode + " " + retMsg);
                    return retVal;
                }
                // Read only after the error-code check, so B0116 and D0089 replies never reach the
                // insert or UpdateBillDetail.
                string BillNo = objXmlDoc.SelectSingleNode("CMS/eb/out/BillNo").InnerText.Trim();//票据号码
                 accno = objXmlDoc.SelectSingleNode("CMS/eb/out/AccNo").InnerText.Trim();//账号
                //                SignFlag 标记【1 出票 2.签收 3.票据合同 4.托收 5.托付返回 6.兑付 7.贴现 8.拒绝 9.追索 10.承兑 11.背书 12.撤票               13.背书 14.解挂 15.挂失 16.行内贴现 17.保证 18.票据修改 19.部分承兑】                   


                //查询是否重复的fSeqno
                string sqlstr = "SELECT 1 FROM T_FI_BILL_OPERATION WHERE BILL_SIGN_CODE='" + EscapeSql(fSeqno) + "'";
               // Any returned row means the sequence number is already stored. A null table also
               // skips the insert, because the check below needs a non-null table with zero rows.
               DataTable  dt = dba.Sql(sqlstr).Query(iDic);
              
                //没有重复的fSeqno 就执行插入
                if (dt != null && dt.Rows.Count <= 0)
                {
                    // Values are appended in the same order as this column list. Absent optional
                    // nodes become empty strings, while BillNo, AccNo, BillAmt and Result must
                    // exist.
                    StringBuilder sqlBuilder = new StringBuilder("INSERT INTO T_FI_BILL_OPERATION  (BILL_OPEN_NAME, SIGN_FLAG, BILL_SIGN_CODE, ACCOUNT_NO,  BILL_OPEN_ACCOUNT,  OPERATE_DATE, AMOUNT, BILL_NO, TRANS_CODE,  RESULT,ACCEPT_ENSURE_ADDRESS,REJECT_REASON,REJECT_REMARK, CREATOR, MODIFIER) ");
                    sqlBuilder.Append(" VALUES (");
                    string strandValue = string.Empty ;
                    if (objXmlDoc.SelectSingleNode("CMS/eb/out/BillOpenName") == null)
                    {
                        strandValue = string.Empty;
                    }
                    else
                    {
                        strandValue = objXmlDoc.SelectSingleNode("CMS/eb/out/BillOpenName").InnerText.Trim();
                    }
                    sqlBuilder.AppendFormat("'{0}'",
                                            EscapeSql(strandValue)); //承兑企业名称

                    if (objXmlDoc.SelectSingleNode("CMS/eb/out/SignFlag") == null)
                    {
                        strandValue = string.Empty;
                    }
                    else
                    {
                        strandValue = objXmlDoc.SelectSingleNode("CMS/eb/out/SignFlag").InnerText.Trim();
                    }
                    sqlBuilder.AppendFormat(",'{0}'",
                                            EscapeSql(strandValue)); //标记
                    sqlBuilder.AppendFormat(",'{0}'", EscapeSql(fSeqno)); //流水编号
                    sqlBuilder.AppendFormat(",'{0}'", EscapeSql(accno)); //主账号
                    if (objXmlDoc.SelectSingleNode("CMS/eb/out/BillOpenAcc") == null)
                    {
                        strandValue = string.Empty;
                    }
                    else
                    {
                        strandValue = objXmlDoc.SelectSingleNode("CMS/eb/out/BillOpenAcc").InnerText.Trim();
                    }

                    sqlBuilder.AppendFormat(",'{0}'", EscapeSql(strandValue)); //承兑企业账号
                    // OPERATE_DATE comes from the database server clock, not from the reply.
                    sqlBuilder.Append(",SYSDATE");
                    decimal dclAmt = 0;
                    // BillAmt is in hundredths: "123456" becomes 1234.56 and is written as
                    // '1234.56'. Text that fails to parse leaves 0 and writes '0.00'.
                    decimal.TryParse(objXmlDoc.SelectSingleNode("CMS/eb/out/BillAmt").InnerText, out dclAmt);
                    dclAmt = dclAmt / 100;
                    sqlBuilder.AppendFormat(",'{0}'", dclAmt.ToString("0.00")); //票面金额
                    sqlBuilder.AppendFormat(",'{0}'", EscapeSql(BillNo)); //票据号码
                    sqlBuilder.AppendFormat(",'{0}'", EscapeSql(transcode)); //交易代码
                    // Handed to the caller untrimmed and stored untrimmed in RESULT.
                    SignResult = objXmlDoc.SelectSingleNode("CMS/eb/out/Result").InnerText;
                    sqlBuilder.AppendFormat(",'{0}'",
                                            EscapeSql(objXmlDoc.SelectSingleNode("CMS/eb/out/Result").InnerText)); //签收结果
                    if (objXmlDoc.SelectSingleNode("CMS/eb/out/Addr") == null)
                    {
                        strandValue = string.Empty;
                    }
                    else
                    {
                        strandValue = objXmlDoc.SelectSingleNode("CMS/eb/out/Addr").InnerText.Trim();
                    }
                    sqlBuilder.AppendFormat(",'{0}'",
                                            EscapeSql(strandValue));


                    if (objXmlDoc.SelectSingleNode("CMS/eb/out/RejectReason") == null)
                    {
                        strandValue = string.Empty;
                    }
                    else
                    {
                        strandValue = objXmlDoc.SelectSingleNode("CMS/eb/out/RejectReason").InnerText.Trim();
                    }
                    sqlBuilder.AppendFormat(",'{0}'",
                                            EscapeSql(strandValue));

                    if (objXmlDoc.SelectSingleNode("CMS/eb/out/RejectRemark") == null)
                    {
                        strandValue = string.Empty;
                    }
                    else
                    {
                        strandValue = objXmlDoc.SelectSingleNode("CMS/eb/out/RejectRemark").InnerText.Trim();
                    }
                    sqlBuilder.AppendFormat(",'{0}'",
                                          EscapeSql(strandValue));

                    sqlBuilder.Append(",'sys','sys')");

                    // Resets the shared parser before the next statement is built on it.
                    dba.Clear();
                    int a = dba.Sql(sqlBuilder.ToString()).Update(iDic);
                    // Only exactly one affected row counts as saved. The transaction name shown
                    // comes from the lyDB lookup on the transaction code.
                    if (a != 1)
                    {
                        retVal += (retVal == "" ? "" : "\r\n") + BillNo + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存失败！";
                    }
                    else
                    {
                        retVal += (retVal == "" ? "" : "\r\n") + BillNo + " " + transcode + " " + Public.DataAccess.lyDB.GetTransName(transcode) + " 保存成功";
                    }



                    //如果是扣款通知 则需要记录商户发送扣款提醒短信 加入T_FI_bill_send表
                    if (transcode == "BSPCOL" || transcode == "BSENDO")
                    {
                        // INSERT ... SELECT writes one row per enabled ICBCBILL lookup value whose
                        // code starts with ACCOUNT_NO and whose name equals the reply account,
                        // taking SYSTEM_CODE from ATTRIBUTE4. With no matching lookup row, nothing
                        // is inserted, and the row count is not checked.
                        StringBuilder sqlBuilder_send = new StringBuilder("INSERT INTO T_FI_BILL_SEND(DEL_REP_ID, SYSTEM_CODE, DEAL_DATE, BILL_ID, SEND_COUNT, SEND_FLAG, CREATOR, MODIFIER)");
                        sqlBuilder_send.Append("SELECT '" + EscapeSql(fSeqno) + "',");
                        sqlBuilder_send.Append("ATTRIBUTE4,");
                        sqlBuilder_send.Append("SYSDATE,");
                        sqlBuilder_send.Append("'" + EscapeSql(BillNo) + "',");
                        sqlBuilder_send.Append("0,");
                        sqlBuilder_send.Append("NULL,");
                        sqlBuilder_send.Append("'sys','sys'");

                        sqlBuilder_send.Append(@" FROM T_FI_LOOKUP_VALUE WHERE IS_ENABLE='1' AND LOOKUP_TYPE_CODE='ICBCBILL' AND LOOKUP_VALUE_CODE LIKE 'ACCOUNT_NO%' AND LOOKUP_VALUE_NAME='" + EscapeSql(accno) + "'");
                        dba.Clear();
                        dba.Sql(sqlBuilder_send.ToString()).Update(iDic);
                    }

                    //对应查询时的发送标记为“2”
                    sqlstr = "UPDATE T_FI_BILL_OPERATION SET SIGN_FLAG='2'  WHERE BILL_NO='" + EscapeSql(BillNo) + "' ";
                    // BIPPAY targets QBPPAYL/QBPPAYS rows of the same bill, and BSPCOL or BSENDO
                    // target QBPCOLS/QBENDOS rows.
                    if (transcode == "BIPPAY")
                    {
                        sqlstr += " AND TRANS_CODE IN ('QBPPAYL','QBPPAYS')"; //出账回议返回
                    }
                    else if (transcode == "BSPCOL" || transcode == "BSENDO")
                    {
                        sqlstr += " AND TRANS_CODE IN ('QBPCOLS','QBENDOS')";
                    }
                    else //其他交易0没有相关交易 不需要标记
                    {
                        // The always-false condition keeps the UPDATE valid but matches no rows.
                        sqlstr += " AND 1=2 ";
                    }

                    dba.Clear();
                    dba.Sql(sqlstr.ToString()).Update(iDic);
                }
                //无论fSeqno是否重复 都会去更新发送标记
                UpdateBillDetail ub = new UpdateBillDetail();
                // Reached for new and repeated sequence numbers alike, but not on the early
                // error-code return or after an exception.
                ub.UpdateDetail(accno, BillNo);

            }
            catch (Exception oe)
            {
                // Exceptions are not rethrown; the caller sees them only as the last line of the
                // returned text.
                if (retVal != "")
                    retVal = retVal + "\r\n" + oe.Message;
                else
                    retVal += oe.Message;
            
            }

            return retVal;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>可放入单引号内的值</returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value fits inside a quoted SQL literal, for example
            // a'b becomes a''b; null becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

    }
}
