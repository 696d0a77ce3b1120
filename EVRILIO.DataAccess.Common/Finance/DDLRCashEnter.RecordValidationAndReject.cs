/*
 * Validates a dealer account record dictionary before it is added, and rejects a pending record by
 * moving its audit status from "1" to "3". A reject goes one of two ways. An INFI-brand request
 * updates T_VORG_DEALERACCOUNT_R by CHANGEID. Any other request looks the record up, then updates
 * the draft table when BUSINESS_CLASS is P2, or the info table otherwise (with a PA variant that
 * also writes BUSINESS_DATE). Each update matches the caller's UPDATE_CONTROL_ID and writes a
 * fresh one, so a stale caller updates zero rows and gets a ConcurrencyException. All SQL runs on
 * the caller's transaction, and the caller's dictionary is left holding AUDIT_STATUS "3".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections;
using EVRILIO.CacheData.COMMON;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 校验新增账户记录数据
        /// </summary>
        /// <param name="dicData"></param>
        private void IsEnableData_AddDlrAmountRecort(IDictionary<string, string> dicData)
        {
            // The checks run in a fixed order and each throws DataAccessException at the first
            // failure, so a caller learns of one problem per call; the null check must come first
            // or the ContainsKey calls below would fail on a null dictionary.
            if (dicData == null)
            {
                throw new DataAccessException("传入参数为空，不合法");
            }

            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店为空，不合法");
            }

            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("账户类型为空，不合法");
            }

            if (!dicData.ContainsKey("MODEL_NAME") || string.IsNullOrEmpty(dicData["MODEL_NAME"]))
            {
                throw new DataAccessException("模块名称为空，不合法");
            }

            if (!dicData.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            {
                throw new DataAccessException("交易类型为空，不合法");
            }

            if (!dicData.ContainsKey("BUSINESS_CLASS") || string.IsNullOrEmpty(dicData["BUSINESS_CLASS"]))
            {
                throw new DataAccessException("明细类别为空，不合法");
            }
            // A missing BRAND key counts as non-INFI here. BUSINESS_TYPE and BUSINESS_CLASS are
            // checked against lookup lists only when the trimmed MODEL_NAME is exactly VE or PA;
            // other module names skip the lookup check. MODEL_NAME is known to be non-empty from
            // the earlier check, so Trim cannot fail on null.
            if (!dicData.ContainsKey("BRAND") || dicData["BRAND"] != "INFI")
            {
                if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
                {
                    throw new DataAccessException("账户为空，不合法");
                }
                if (dicData["MODEL_NAME"].Trim() == "VE")
                {
                    if (!CYVATRALookupValue.CheckValueList("VE0137", dicData["BUSINESS_TYPE"].ToString().Trim()))
                    {
                        throw new DataAccessException("交易类型不合法");
                    }
                    if (!CYVATRALookupValue.CheckValueList("VE0138", dicData["BUSINESS_CLASS"].ToString().Trim()))
                    {
                        throw new DataAccessException("操作明细不合法");
                    }
                }
                else if (dicData["MODEL_NAME"].Trim() == "PA")
                {
                    if (!CYVATRALookupValue.CheckValueList("PA0032", dicData["BUSINESS_TYPE"].ToString().Trim()))
                    {
                        throw new DataAccessException("交易类型不合法");
                    }
                    if (!CYVATRALookupValue.CheckValueList("PA0036", dicData["BUSINESS_CLASS"].ToString().Trim()))
                    {
                        throw new DataAccessException("操作明细不合法");
                    }
                }
            }
            // Presence and parsing are checked separately: an empty TRAN_AMOUNT passes the key
            // check but fails TryParse and gets the "illegal" message. Zero and negative amounts
            // parse and are accepted, and the parsed value is not used further.
            if (!dicData.ContainsKey("TRAN_AMOUNT"))
            {
                throw new DataAccessException("交易金额为空，不合法");
            }

            decimal amount = 0;

            if (!decimal.TryParse(dicData["TRAN_AMOUNT"], out amount))
            {
                throw new DataAccessException("交易金额非法");
            }
            if (!dicData.ContainsKey("BUSINESS_DATE"))
            {
                throw new DataAccessException("交易日期为空，不合法");
            }

            // The DateTime.Now initial value is always overwritten by TryParse, which parses with
            // the current culture. Only the success of each parse matters, and the same variable
            // later takes the ticket date parses.
            DateTime businessDate = DateTime.Now;

            if (!DateTime.TryParse(dicData["BUSINESS_DATE"], out businessDate))
            {
                throw new DataAccessException("交易日期非法");
            }
            // The finance-period check receives the raw BUSINESS_DATE string, not the parsed
            // value. VE and PA ask different classes and throw different exception types:
            // DataAccessException for VE, ConcurrencyException for PA. Callers that catch by type
            // will see the difference. Other module names skip the check.
            DPubFunFinance dfc = new DPubFunFinance();
            if (dicData["MODEL_NAME"].Trim() == "VE")
            {
                if (!dfc.IsFinancePeriod(dicData["BUSINESS_DATE"]))
                {
                    throw new DataAccessException("交易日期不在当前财务分期内");
                }
            }
            else if (dicData["MODEL_NAME"].Trim() == "PA")
            {
                DDLRAccountManage dam = new DDLRAccountManage();
                if (!dam.GetFIStages(dicData["BUSINESS_DATE"]))
                {
                    throw new ConcurrencyException("交易日期不在当前财务分期内");
                }
            }
            // For non-INFI records with trimmed BUSINESS_TYPE "10", PV_ACCOUNT and PV_BANK become
            // mandatory. A non-empty TICKET_NO then requires BUSINESS_CLASS P2 and every ticket
            // field. Without a ticket number, P2 is refused. So class P2 with an empty TICKET_NO
            // throws at the else branch, and any other class with a ticket number throws at the
            // first check.
            if (dicData["BUSINESS_TYPE"].ToString().Trim() == "10" && (!dicData.ContainsKey("BRAND") || dicData["BRAND"] != "INFI"))
            {
                if (!dicData.ContainsKey("PV_ACCOUNT") || string.IsNullOrEmpty(dicData["PV_ACCOUNT"]))
                {
                    throw new DataAccessException("到帐帐户为空，不合法");
                }
                if (!dicData.ContainsKey("PV_BANK") || string.IsNullOrEmpty(dicData["PV_BANK"]))
                {
                    throw new DataAccessException("到帐银行为空，不合法");
                }
                if (dicData.ContainsKey("TICKET_NO") && !string.IsNullOrEmpty(dicData["TICKET_NO"]))
                {
                    if (dicData["BUSINESS_CLASS"].ToString().Trim() != "P2")
                    {
                        throw new DataAccessException("汇票的明细类别必须为P2");
                    }
                    if (!dicData.ContainsKey("OUT_TICKET_BANK") || string.IsNullOrEmpty(dicData["OUT_TICKET_BANK"]))
                    {
                        throw new DataAccessException("汇票的出票银行为空，不合法");
                    }
                    if (!dicData.ContainsKey("RECEIVE_TICKET_DATE") || string.IsNullOrEmpty(dicData["RECEIVE_TICKET_DATE"]))
                    {
                        throw new DataAccessException("汇票的收票日期为空，不合法");
                    }
                    // The three ticket dates are only checked for being parseable; no ordering
                    // between receive, issue and due dates is enforced.
                    if (!DateTime.TryParse(dicData["RECEIVE_TICKET_DATE"], out businessDate))
                    {
                        throw new DataAccessException("汇票的收票日期非法");
                    }
                    if (!dicData.ContainsKey("OUT_TICKET_DATE") || string.IsNullOrEmpty(dicData["OUT_TICKET_DATE"]))
                    {
                        throw new DataAccessException("汇票的出票日期为空，不合法");
                    }
                    if (!DateTime.TryParse(dicData["OUT_TICKET_DATE"], out businessDate))
                    {
                        throw new DataAccessException("汇票的出票日期非法");
                    }
                    if (!dicData.ContainsKey("END_TICKET_DATE") || string.IsNullOrEmpty(dicData["END_TICKET_DATE"]))
                    {
                        throw new DataAccessException("汇票的到期日为空，不合法");
                    }
                    if (!DateTime.TryParse(dicData["END_TICKET_DATE"], out businessDate))
                    {
                        throw new DataAccessException("汇票的到期日非法");
                    }
                    if (!dicData.ContainsKey("IS_OUT_TICKET_MAN") || string.IsNullOrEmpty(dicData["IS_OUT_TICKET_MAN"]))
                    {
                        throw new DataAccessException("汇票的是否出票人为空，不合法");
                    }
                    if (!dicData.ContainsKey("TICKET_TYPE") || string.IsNullOrEmpty(dicData["TICKET_TYPE"]))
                    {
                        throw new DataAccessException("汇票的票据形式为空，不合法");
                    }
                }
                else
                {
                    if (dicData["BUSINESS_CLASS"].ToString().Trim() == "P2")
                    {
                        throw new DataAccessException("明细类别为P2,汇票号码需不空");
                    }
                }
            }
        }
        /// <summary>
        /// 更新DI表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private int AlterStatusOfDlrAmountRecor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbrSql;
            sbrSql = new StringBuilder();
            IDictionary<string, string> dic = dicData.DicFilterToNew("DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,AUDIT_STATUS,\r\n                                  USER_ID");
            // The WHERE clause matches only an enabled row still at AUDIT_STATUS '1' whose control
            // id equals the caller's. SYS_GUID() then replaces that id, so repeating the call with
            // the old UPDATE_CONTROL_ID updates zero rows. The new AUDIT_STATUS comes from the
            // dictionary, where RejectDlrAmountRecort has set it to "3".
            sbrSql.Append("UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO\r\n                                      SET AUDIT_STATUS= @AUDIT_STATUS,                                      \r\n                                      AUDIT_DATE=SYSDATE,\r\n                                      UPDATE_CONTROL_ID=SYS_GUID(),\r\n                                      MODIFIER=@USER_ID,\r\n                                      LAST_UPDATED_DATE=SYSDATE\r\n                                      WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID \r\n                                      AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
                );
            // Indexing dicData for StaticConstant.UNIQUE_FLAG throws KeyNotFoundException if the
            // caller did not supply that key. The affected row count is returned unchanged, and
            // the caller decides whether zero is an error.
            int rows = DBVairable.UpdateDataByVairableWithTrans(sbrSql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            return rows;
        }
        /// <summary>
        /// 更新DI表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private int AlterStatusOfDlrAmountRecorPA(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbrSql;
            sbrSql = new StringBuilder();
            IDictionary<string, string> dic = dicData.DicFilterToNew("DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,AUDIT_STATUS,\r\n                                  USER_ID,BUSINESS_DATE");
            // Same guarded update as the info-table version, but BUSINESS_DATE is also overwritten
            // by TO_DATE with the 'yyyy-MM-dd' mask. The supplied value must therefore be a
            // four-digit year, month and day joined by hyphens, or the database rejects the
            // conversion.
            sbrSql.Append("UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO\r\n                                      SET AUDIT_STATUS= @AUDIT_STATUS,\r\n                                      BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'yyyy-MM-dd'),\r\n                                      AUDIT_DATE=SYSDATE,\r\n                                      UPDATE_CONTROL_ID=SYS_GUID(),\r\n                                      MODIFIER=@USER_ID,\r\n                                      LAST_UPDATED_DATE=SYSDATE\r\n                                      WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID \r\n                                      AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            int rows = DBVairable.UpdateDataByVairableWithTrans(sbrSql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            return rows;
        }
        /// <summary>
        /// 更新DRAFT表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private int AlterStatusOfDlrAmountRecor_DRAFT(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbrSql;
            sbrSql = new StringBuilder();
            IDictionary<string, string> dic = dicData.DicFilterToNew("DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,AUDIT_STATUS,\r\n                                  USER_ID");
            // The draft row is matched on DLR_ACCOUNT_R_DRAFT_ID using the same DLR_ACCOUNT_R_ID
            // value the caller sent, and BUSINESS_DATE is set to the database time of the reject
            // rather than to any caller value.
            sbrSql.Append("UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT \r\n                SET AUDIT_STATUS= @AUDIT_STATUS,\r\n                  AUDIT_DATE=SYSDATE,\r\n                  BUSINESS_DATE=SYSDATE,\r\n                  UPDATE_CONTROL_ID=SYS_GUID(),\r\n                  MODIFIER=@USER_ID,\r\n                  LAST_UPDATED_DATE=SYSDATE \r\n                WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID\r\n                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
                );
            int rows = DBVairable.UpdateDataByVairableWithTrans(sbrSql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            return rows;
        }
        /// <summary>
        /// 驳回
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string RejectDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int rows = 0;
            bool flag = false;
            // The INFI branch is taken before any other validation, so INFI callers must supply
            // USER_NAME and CHANGEID instead of USER_ID, UPDATE_CONTROL_ID and DLR_ACCOUNT_R_ID.
            if (dicData.ContainsKey("BRAND") && !string.IsNullOrEmpty(dicData["BRAND"]) && dicData["BRAND"] == "INFI")
            {
                return RejectDlrAmountRecort_Infi(tran, dicData);
            }
            //更据是否为汇票记录判断是否更新DI DRAFT 表
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("驳回人为空");
            }
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空");
            }
            if (!dicData.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("ID字段为空");
            }
            // Remove followed by assignment has the same result as the assignment alone.
            // AUDIT_STATUS is "1" while the dictionary is passed to the lookup, then changed to
            // "3" before the update.
            if (dicData.ContainsKey("AUDIT_STATUS"))
            {
                dicData.Remove("AUDIT_STATUS");
            }
            dicData["AUDIT_STATUS"] = "1";
            //依据动态条件获取是否是草稿表还是正式表
            DataTable dt = QueryRecortDlrAccount(tran, dicData);
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new DataAccessException("获取相关值失败");
            }
            //判断是按照DRAFT表还是DI表更新
            if (dt.Rows[0]["BUSINESS_CLASS"].ToString().Trim() == "P2")
            {
                flag = true;
            }
            //组织审核值
            dicData["AUDIT_STATUS"] = "3";
            if (flag)
            {
                rows = AlterStatusOfDlrAmountRecor_DRAFT(tran, dicData);
            }
            else
            {
                //app接口也调用修改日期
                if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"] == "PA")
                {
                    rows = AlterStatusOfDlrAmountRecorPA(tran, dicData);
                }
                else
                {
                    rows = AlterStatusOfDlrAmountRecor(tran, dicData);
                }
            }
            // Zero rows means the row is disabled, no longer at status 1, or its control id has
            // changed since the caller read it. The exception leaves commit or rollback of the
            // transaction to the caller.
            if (!(rows > 0))
            {
                throw new ConcurrencyException("驳回失败");
            }
            // The id returned is the caller's own DLR_ACCOUNT_R_ID value, whichever table was
            // updated.
            return dicData["DLR_ACCOUNT_R_ID"];
        }
        /// <summary>
        /// Rejects an INFI record by CHANGEID alone, with no current-status or control-id
        /// condition, so a record can be rejected again. The rejecter's name is prefixed to the
        /// trimmed NOTE, e.g. USER_NAME "a'b" becomes [驳回者:a''b] inside the literal.
        /// </summary>
        public string RejectDlrAmountRecort_Infi(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int rows = 0;
            if (!dicData.ContainsKey("USER_NAME") || string.IsNullOrEmpty(dicData["USER_NAME"]))
            {
                throw new DataAccessException("驳回人为空");
            }
            if (!dicData.ContainsKey("CHANGEID") || string.IsNullOrEmpty(dicData["CHANGEID"]))
            {
                throw new DataAccessException("ID字段为空");
            }

            // AUDIT_STATUS is set in the dictionary as in the non-INFI path, although the
            // statement below writes AUSTATUS '3' as a literal.
            dicData["AUDIT_STATUS"] = "3";
            string sql = "UPDATE T_VORG_DEALERACCOUNT_R SET AUSTATUS='3',MDATE=SYSDATE,NOTE='[驳回者:"+ dicData["USER_NAME"].Replace("'", "''") + "]' || RTRIM(NOTE) WHERE CHANGEID='"+ dicData["CHANGEID"].Replace("'", "''") +"' ";
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(sql);
            rows = sp.Update(dicData, tran);
            // Zero rows here means no row has the given CHANGEID.
            if (!(rows > 0))
            {
                throw new ConcurrencyException("驳回失败");
            }
            return dicData["CHANGEID"];
        }
    }
}
