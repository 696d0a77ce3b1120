/*
 * Records receipt registrations against bills, totals them, and queries archived and current bill
 * data. AddBillReceipt checks its input and looks up the bill and any enabled receipt. It refuses
 * bills that already have a discount or endorsement row, then updates or inserts a T_FI_RECEIPT
 * row and sets the bill state through UpdateBillStatus. TotalBillReceipt either hands off to
 * BillReceiptCancel, or stamps a summary number on the receipt, sets the state and records an SAP
 * entry. Both methods write into the caller's dictionary and run their writes on the caller's
 * transaction. GetBillState builds the six-character state code that both methods pass on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.SqlClient;
using EVRILIO.DataAccess.Common.Interface;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DBillLedger
    {
        /// <summary>
        /// 新增票据收款登记
        /// 收款日期按日期类型保存
        /// </summary>
        /// <param name="dicData"></param>
        public IDictionary<string, object> AddBillReceipt(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> rtnDictionary = new Dictionary<string, object>();
            string sql = string.Empty;
            int n = 0;
            SqlQueryParser parser = new SqlQueryParser();
            DataTable dt = null;

            // Receipt date, bank serial number and operator are required; a missing or empty value
            // throws before any query runs.
            if (!dicData.ContainsKey("GATHERING_DATE") || string.IsNullOrEmpty(dicData["GATHERING_DATE"]))
            {
                throw new Exception("@收款日期为空！");
            }

            DateTime dt_GATHERING_DATE;
            if (!DateTime.TryParse(dicData["GATHERING_DATE"], out dt_GATHERING_DATE))
            {
                throw new Exception("@收款日期格式不对！");
            }
            // Normalising to yyyy-MM-dd drops any time of day, so the date fed to both the UPDATE
            // and the INSERT below is a bare calendar date.
            dicData["GATHERING_DATE"] = dt_GATHERING_DATE.ToString("yyyy-MM-dd");

            if (!dicData.ContainsKey("BANK_SERIAL_NO") || string.IsNullOrEmpty(dicData["BANK_SERIAL_NO"]))
            {
                throw new DataAccessException("银行流水号为空");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // The LEFT JOIN returns a row for an enabled bill even when it has no enabled receipt;
            // in that case the receipt columns come back null.
            parser.Clear();
            parser.Sql(@"SELECT B.BILL_INFO_ID /*票据ID,GUID*/,
                               A.BILL_RECEIPT_ID, /*BILL_RECEIPT_ID:票据收款登记单ID*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.TOTAL_NO /*汇总单号*/
                          FROM T_FI_BILL_INFO B
                          LEFT JOIN T_FI_RECEIPT A
                            ON A.BILL_INFO_ID = B.BILL_INFO_ID
                           AND A.IS_ENABLE = '1'
                         WHERE B.IS_ENABLE = '1'");
            parser.Condition("BILL_INFO_ID", " AND B.BILL_INFO_ID = @BILL_INFO_ID");
            parser.Condition("BILL_NO", "AND B.BILL_NO = @BILL_NO");
            parser.Condition("BILL_RECEIPT_ID", "AND A.BILL_RECEIPT_ID = @BILL_RECEIPT_ID");

            // This lookup passes no transaction, unlike the writes further down.
            DataTable dataTable = parser.Query(dicData);
            // No enabled bill matched the identifiers given, so nothing is written.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                throw new Exception("@获取票据信息失败！");
            }
            // Only the first row is used. The concurrency token is taken from the stored receipt
            // and overwrites any value the caller sent, so the UPDATE below compares against what
            // was just read.
            dicData["BILL_INFO_ID"] = dataTable.Rows[0]["BILL_INFO_ID"].ToString();
            dicData["UPDATE_CONTROL_ID"] = dataTable.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            // A null receipt id turns into an empty string, which means no receipt exists yet;
            // clearing the rows makes the count check further down choose the INSERT branch.
            if (dataTable.Rows[0]["BILL_RECEIPT_ID"].ToString() == "")
            {
                dataTable.Rows.Clear();
            }
            //是否收款过

            parser.Clear();
            // Any discount row for the bill blocks the receipt; this query does not filter on an
            // enable flag.
            parser.Sql(@"SELECT A.BILL_DISCOUNT_ID ID, /*票据贴现登记单ID*/
                               A.BILL_INFO_ID, /*票据ID*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.TOTAL_NO /*汇总单号*/
                          FROM T_FI_DISCOUNT A
                         WHERE 1 = 1 ");
            parser.Condition("BILL_INFO_ID", " AND A.BILL_INFO_ID = @BILL_INFO_ID");
            dt = parser.Query(dicData, null);
            if (dt == null)
            {
                throw new DataAccessException("查询票据贴现失败");
            }

            // The message names the bill number for a single-bill call, the row number for a batch
            // row, or neither when both are absent or empty.
            if (dt.Rows.Count >= 1)//已经贴现
            {
                if (dicData.ContainsKey("BILL_NO") && dicData["BILL_NO"] != "") //单笔操作
                {
                    throw new Exception("@票据号“" + dicData["BILL_NO"] + "”已做贴现操作，不能再做收款操作！");
                }
                else if (dicData.ContainsKey("ROWNO") && dicData["ROWNO"] != "")
                {
                    throw new Exception("@第“" + dicData["ROWNO"] + "”行数据已做贴现操作，不能再做收款操作！");
                }
                else
                {
                    throw new Exception("已做贴现操作，不能再做收款操作！");
                }
            }

            
            parser.Clear();
            // Endorsements are checked the same way. A supplied BILL_ENDORSEMENT_ID narrows the
            // match to that one endorsement.
            parser.Sql(@"SELECT A.BILL_ENDORSEMENT_ID ID, /*票据背书登记单ID*/
                               A.BILL_INFO_ID, /*票据ID*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.TOTAL_NO, /*汇总单号*/
                               A.ENDORSEMENT_REASON, /*背书原因*/
                               A.ENDORSER, /*背书人*/
                               A.DLR_ID /*背书专营店ID*/
                          FROM T_FI_ENDORSEMENT A
                         WHERE 1 = 1 ");
            parser.Condition("BILL_INFO_ID", "AND A.BILL_INFO_ID = @BILL_INFO_ID");
            parser.Condition("BILL_ENDORSEMENT_ID", "AND A.BILL_ENDORSEMENT_ID = @BILL_ENDORSEMENT_ID");
            dt = parser.Query(dicData, null);
            if (dt == null)
            {
                throw new DataAccessException("查询票据背书失败");
            }
            if (dt.Rows.Count >= 1)
            {
                if (dicData.ContainsKey("BILL_NO") && dicData["BILL_NO"] != "")//票据
                {
                    throw new Exception("@票据号“" + dicData["BILL_NO"] + "”已做背书操作，不能再做收款操作！");
                }
                else if (dicData.ContainsKey("ROWNO") && dicData["ROWNO"] != "")
                {
                    throw new Exception("@第“" + dicData["ROWNO"] + "”行数据已做背书操作，不能再做收款操作！");
                }
                else
                {
                    throw new Exception("@已做背书操作，不能再做收款操作！");
                }
            }
            // Removing the caller's receipt id means the id written below comes only from the
            // lookup or from a new GUID.
            if (dicData.ContainsKey("BILL_RECEIPT_ID")) //票据收款登记单ID
            {
                dicData.Remove("BILL_RECEIPT_ID");
            }

            // A receipt row survived the lookup, so the existing receipt is updated in place
            // rather than duplicated.
            if (dataTable.Rows.Count >= 1)
            {
                // This token was read from the receipt row, so it is empty only if that column is
                // empty in the database.
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("并发控制字段为空");
                }

                // The stored id is trimmed before it is used as a key and returned to the caller.
                dicData["BILL_RECEIPT_ID"] = dataTable.Rows[0]["BILL_RECEIPT_ID"].ToString().Trim(); 
                sql = @"UPDATE T_FI_RECEIPT A /*票据收款登记单*/
                               SET A.GATHERING_DATE    = TO_DATE(@GATHERING_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*收款日期*/
                                   A.BANK_SERIAL_NO    = @BANK_SERIAL_NO, /*银行流水号*/
                                   A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                   A.IS_ENABLE         = '1', /*是否可用*/
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.BILL_INFO_ID = @BILL_INFO_ID
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND A.TOTAL_NO IS NULL
                               AND A.SEND_FLAG = '0'";
                // The WHERE clause matches the token read above, and SET issues a new SYS_GUID().
                // If another writer changed the row in between, or the receipt is already totalled
                // or sent, zero rows match, and anything other than exactly one row raises
                // ConcurrencyException.
                n = SqlQueryParser.Update(sql, dicData, tran, "GATHERING_DATE", "BANK_SERIAL_NO", "USER_ID", "BILL_INFO_ID", "UPDATE_CONTROL_ID");

                if (n != 1)
                {
                    throw new ConcurrencyException("修改票据收款失败");
                }
            }
            else
            {
                // A new receipt gets a fresh GUID. Columns not listed in the INSERT, such as
                // TOTAL_NO, SEND_FLAG and UPDATE_CONTROL_ID, are left to the table.
                dicData["BILL_RECEIPT_ID"] = StringHelper.GetGUID();
                sql = @"INSERT INTO T_FI_RECEIPT /*票据收款登记单*/
                              (BILL_RECEIPT_ID,
                               BILL_INFO_ID,
                               GATHERING_DATE,
                               BANK_SERIAL_NO,
                               CREATOR,
                               MODIFIER)
                            VALUES
                              (@BILL_RECEIPT_ID, /*BILL_RECEIPT_ID:票据收款登记单ID*/
                               @BILL_INFO_ID, /*BILL_INFO_ID:票据ID*/
                               TO_DATE(@GATHERING_DATE, 'YYYY-MM-DD'), /*GATHERING_DATE:收款日期*/
                               @BANK_SERIAL_NO, /*BANK_SERIAL_NO:源*/
                               @USER_ID, /*CREATOR:创建人*/
                               @USER_ID /*MODIFIER:最后更新人员*/)";
                n = SqlQueryParser.Update(sql, dicData, tran, "BILL_RECEIPT_ID", "BILL_INFO_ID", "GATHERING_DATE", "BANK_SERIAL_NO", "USER_ID");

                // An insert that affects anything other than one row is reported through the same
                // exception type as an update conflict.
                if (n != 1)
                {
                    throw new ConcurrencyException("新增票据收款失败");
                }
            }
            //同步票据状态
            if (dicData.ContainsKey("BILL_STATE"))
            {
                // Any caller-supplied BILL_STATE is replaced. GetBillState("收款", "持有") yields
                // "430006": "4" for the type, then "6" for the handling stage.
                dicData.Remove("BILL_STATE");
            }
            dicData["BILL_STATE"] = GetBillState("收款", "持有");
            // UpdateBillStatus reads BILL_INFO_ID and BILL_STATE from dicData, so the bill id
            // written earlier must still be in place; any flag other than "1" aborts the
            // operation.
            IDictionary<string, object> rtnDic = this.UpdateBillStatus(tran, dicData);
            if (rtnDic[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            rtnDictionary[MessageType.消息返回标记] = "1";
            rtnDictionary[MessageType.用户提醒信息] = "票据收款维护成功！";
            // The caller gets back either the existing receipt id or the newly generated GUID.
            rtnDictionary["BILL_RECEIPT_ID"] = dicData["BILL_RECEIPT_ID"];
            return rtnDictionary;
        }

        /// <summary>
        /// 汇总票据收款
        /// </summary>
        /// <param name="dicData"></param>
        public IDictionary<string, object> TotalBillReceipt(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> rtnDictionary = new Dictionary<string, object>();
            string sql = string.Empty;
            int n = 0;

            // Receipt id, concurrency token and operator are required even for cancellation,
            // because those checks run before the cancel branch.
            if (!dicData.ContainsKey("BILL_RECEIPT_ID") || string.IsNullOrEmpty(dicData["BILL_RECEIPT_ID"]))
            {
                throw new DataAccessException("票据收款ID为空");
            }
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // Only the exact text "TRUE" selects cancellation; "true" or any other value goes on
            // to totalling.
            string iscancel = "FALSE";
            if (dicData.ContainsKey("ISCANCEL") && !string.IsNullOrEmpty(dicData["ISCANCEL"]))
            {
                iscancel = dicData["ISCANCEL"];
            }
            //当作废时
            if (iscancel == "TRUE")
            {
                //作废
                dicData["TOTAL_NO"] = string.Empty;
                // The cancel path clears TOTAL_NO and returns BillReceiptCancel's result directly,
                // skipping the status sync and SAP entry below.
                rtnDictionary = this.BillReceiptCancel(tran, dicData);
                return rtnDictionary;
            }
            // A caller-supplied summary number is reused as is; otherwise one is generated with
            // the main DLR_ID and the receipt-summary form type.
            if (!dicData.ContainsKey("TOTAL_NO") || string.IsNullOrEmpty(dicData["TOTAL_NO"]))
            {
                IDictionary<string, string> dicOrderCode = ObjectExtentions.DicConstruct(dicData);
                dicOrderCode["DLR_ID"] = StaticConstant.MAIN_ID;
                dicOrderCode["FORM_TYPE_ID"] = OrderCodeType.收款汇总单号;
                //动态取流水号得到汇总单号
                dicData["TOTAL_NO"] = DBHelper.GetOrderCode(dicOrderCode);

            }

            // The caller's token must match, and the receipt must not yet be totalled or sent; a
            // stale token or a second totalling updates zero rows.
            sql = @"UPDATE T_FI_RECEIPT A /*票据收款登记单*/
                               SET A.TOTAL_DATE        = SYSDATE, /*汇总日期*/
                                   A.TOTAL_NO          = @TOTAL_NO, /*汇总单号*/
                                   A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.BILL_RECEIPT_ID = @BILL_RECEIPT_ID
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND A.TOTAL_NO IS NULL
                               AND A.SEND_FLAG = '0'";
            n = SqlQueryParser.Update(sql, dicData, tran, "TOTAL_NO", "USER_ID", "BILL_RECEIPT_ID", "UPDATE_CONTROL_ID");

            // The update must hit exactly one row, or the whole totalling fails as a concurrency
            // conflict.
            if (n != 1)
            {
                throw new ConcurrencyException("汇总票据收款失败");
            }
            //同步票据状态
            if (dicData.ContainsKey("BILL_STATE"))
            {
                dicData.Remove("BILL_STATE");
            }
            // For a receipt being totalled the state becomes "430007": "4" for the type, then "7"
            // for the handling stage.
            dicData["BILL_STATE"] = GetBillState("收款", "汇总");
            //根据dicData["BILL_RECEIPT_ID"]取得票据id
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT BILL_INFO_ID FROM T_FI_RECEIPT A WHERE 1=1 ");
            parser.Condition("BILL_RECEIPT_ID", " AND A.BILL_RECEIPT_ID = @BILL_RECEIPT_ID ");
            // The bill id is read inside the same transaction. If this does not find exactly one
            // row, dicData keeps whatever BILL_INFO_ID the caller supplied.
            DataTable dtTemp = parser.Query(dicData, tran);
            if (dtTemp != null && dtTemp.Rows.Count == 1)
            {
                dicData["BILL_INFO_ID"] = dtTemp.Rows[0]["BILL_INFO_ID"].ToString();
            }
            IDictionary<string, object> rtnDic = this.UpdateBillStatus(tran, dicData);
            if (rtnDic[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }

            //记录发送SAP信息            
            IDictionary<string, string> paramDic = new Dictionary<string, string>();
            // The SAP entry is keyed by the receipt id under the name CASH_BILL_ID and is written
            // on the same transaction.
            paramDic["CASH_BILL_ID"] = dicData["BILL_RECEIPT_ID"];

            DSAPInterface dsapInterface = new DSAPInterface();
            dsapInterface.InsertSAPS002(tran, paramDic);

            rtnDictionary[MessageType.消息返回标记] = "1";
            rtnDictionary[MessageType.用户提醒信息] = "汇总票据收款成功！";
            rtnDictionary["BILL_RECEIPT_ID"] = dicData["BILL_RECEIPT_ID"];

            return rtnDictionary;
        }

        /// <summary>
        /// 查询历史票据数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBillHis(IDictionary<string, string> dicParam)
        {
            // Two branches are joined by UNION ALL: archived bills first, then current bills. Both
            // branches use the same column list, and every filter is registered separately for
            // each branch, so the two sets of filters must be kept in step.
            SqlQueryParser parser = new SqlQueryParser();

            // PV_COMP_CODE falls back to the dealer organisation's code when the bill has none.
            // AMOUNT is returned as formatted text: 1234567.5 becomes "1,234,567.50", padded with
            // leading spaces.
            parser.Sql(@"SELECT 
                        NVL(S.PV_COMP_CODE,(SELECT O.PV_COMP_CODE FROM MDM.T_MDM_ORG_DLR O WHERE O.DLR_ID=S.DLR_ID) 
                        ) PV_COMP_CODE,  /*所属公司代码*/
                        S.BILL_NO,   /*票据号码*/
                        S.BILL_OPEN_NAME,  /*出票人*/          
                        TO_CHAR(S.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE ,   /*出票日期*/
                        TO_CHAR(S.BILL_DUE_DATE,'YYYY-MM-DD') AS BILL_DUE_DATE,   /*到期日期*/
                        to_char(S.AMOUNT,'999,999,999,999,999,999,999,990.00')  as AMOUNT,/*金额-*/
                        S.BILL_OPEN_BANK,   /*出票人银行*/
                        TO_CHAR(S.SIGN_DATE,'YYYY-MM-DD') AS SIGN_DATE,   /*收票日期*/
                        S.DLR_ID,  /*专营店ID*/
                        (SELECT D.DLR_SHORT_NAME FROM  CYVATRA.V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=S.DLR_ID) DLR_NAME2, /*专营店名称*/
                        S.DISCARD_REMARK,  /*备注*/
                        S.PRE_SAP_DLR_ID AS SAP_DLR_CODE,   /*SAP客户号*/
                        S.IS_ELECTRO,  /*票据形式*/
                        (SELECT LOOKUP_VALUE_NAME FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=S.IS_ELECTRO) AS IS_ELECTRO_CN ,   /*票据形式名*/                     
                        S.CERTIFICATE_NO,    /*快计凭证号*/
                        S.CERTIFICATE_YEAR   /*会计年度*/
                        ,BILL_HOLD_ACCOUNT,
                        BILL_HOLD_BANK,
                        S.ARCHIVE_DATE
                        FROM   FI.T_FI_BILL_INFO_HIS S 
                        WHERE 1=1 ");

            // SIGN_DATE acts as a cut-off day d. Archived bills must have been archived after d
            // (ARCHIVE_DATE >= d+1) and signed no later than the end of d.
            parser.Sql("SIGN_DATE", " AND S.ARCHIVE_DATE >= TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1");

            // Comparing with d+1 (midnight at the start of the next day) using < includes bills
            // signed at any time during d.
            parser.Sql("SIGN_DATE", " AND S.SIGN_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1");

            // The three NOT EXISTS filters drop bills that have a receipt, discount or endorsement
            // dated no later than the end of d.
            parser.Sql("SIGN_DATE", @"AND NOT EXISTS
             (SELECT 1
                      FROM FI.T_FI_RECEIPT R
                     WHERE R.BILL_INFO_ID = S.BILL_INFO_ID
                       AND R.GATHERING_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1)");

            parser.Sql("SIGN_DATE", @"AND NOT EXISTS
             (SELECT 1
                      FROM FI.T_FI_DISCOUNT DT
                     WHERE DT.BILL_INFO_ID = S.BILL_INFO_ID
                       AND DT.ACCRUAL_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1)");

            parser.Sql("SIGN_DATE", @"AND NOT EXISTS
             (SELECT 1
                      FROM FI.T_FI_ENDORSEMENT ET
                     WHERE ET.BILL_INFO_ID = S.BILL_INFO_ID
                       AND ET.ENDORSEMENT_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1)");
            parser.Sql("IS_ELECTRO", "AND S.IS_ELECTRO=@IS_ELECTRO   /*票据形式*/");
            // These filters are applied through Like rather than Sql, for LIKE matching on bill
            // number, holder account and holder bank.
            parser.Like("BILL_NO", "AND S.BILL_NO LIKE @BILL_NO");
            parser.Like("BILL_HOLD_ACCOUNT", "AND S.BILL_HOLD_ACCOUNT LIKE @BILL_HOLD_ACCOUNT ");
            parser.Like("BILL_HOLD_BANK", "AND S.BILL_HOLD_BANK LIKE @BILL_HOLD_BANK");
            parser.Sql("BILL_OPEN_DATE_BEGIN", "AND S.BILL_OPEN_DATE >= TO_DATE(@BILL_OPEN_DATE_BEGIN,'YYYY-MM-DD')");
            // Adding one day makes the due-date end inclusive of that whole day.
            parser.Sql("BILL_DUE_DATE_END", "AND S.BILL_DUE_DATE < TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1 ");
            // The amount bounds apply to the stored number, not to the formatted text returned in
            // AMOUNT.
            parser.Sql("AMOUNT_BEGIN", "AND S.AMOUNT >= @AMOUNT_BEGIN");
            parser.Sql("AMOUNT_END", "AND S.AMOUNT <= @AMOUNT_END");
            // The current-bill branch returns NULL for ARCHIVE_DATE so its columns line up with
            // the archived branch.
            parser.Sql(@"
                 UNION ALL
                   SELECT 
                        NVL(S.PV_COMP_CODE,(SELECT O.PV_COMP_CODE FROM MDM.T_MDM_ORG_DLR O WHERE O.DLR_ID=S.DLR_ID) 
                        ) PV_COMP_CODE,  /*所属公司代码*/
                        S.BILL_NO,   /*票据号码*/
                        S.BILL_OPEN_NAME,  /*出票人*/          
                        TO_CHAR(S.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE ,   /*出票日期*/
                        TO_CHAR(S.BILL_DUE_DATE,'YYYY-MM-DD') AS BILL_DUE_DATE,   /*到期日期*/
                        to_char(S.AMOUNT,'999,999,999,999,999,999,999,990.00')  as AMOUNT,/*金额-*/
                        S.BILL_OPEN_BANK,   /*出票人银行*/
                        TO_CHAR(S.SIGN_DATE,'YYYY-MM-DD') AS SIGN_DATE,   /*收票日期*/
                        S.DLR_ID,  /*专营店ID*/
                        (SELECT D.DLR_SHORT_NAME FROM  CYVATRA.V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=S.DLR_ID) DLR_NAME2, /*专营店名称*/
                        S.DISCARD_REMARK,  /*备注*/
                        S.PRE_SAP_DLR_ID AS SAP_DLR_CODE,   /*SAP客户号*/
                        S.IS_ELECTRO,  /*票据形式*/
                        (SELECT LOOKUP_VALUE_NAME FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=S.IS_ELECTRO) AS IS_ELECTRO_CN ,   /*票据形式名*/                     
                        S.CERTIFICATE_NO,    /*快计凭证号*/
                        S.CERTIFICATE_YEAR   /*会计年度*/
                        ,BILL_HOLD_ACCOUNT,
                        BILL_HOLD_BANK,
                        NULL ARCHIVE_DATE
                        FROM   FI.T_FI_BILL_INFO S 
                        WHERE 1=1 ");

            // The current-bill branch has no archive-date filter; apart from that, its SIGN_DATE
            // rules match the archived branch.
            parser.Sql("SIGN_DATE", " AND S.SIGN_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1");

            parser.Sql("SIGN_DATE", @"AND NOT EXISTS
             (SELECT 1
                      FROM FI.T_FI_RECEIPT R
                     WHERE R.BILL_INFO_ID = S.BILL_INFO_ID
                       AND R.GATHERING_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1)");

            parser.Sql("SIGN_DATE", @"AND NOT EXISTS
             (SELECT 1
                      FROM FI.T_FI_DISCOUNT DT
                     WHERE DT.BILL_INFO_ID = S.BILL_INFO_ID
                       AND DT.ACCRUAL_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1)");

            parser.Sql("SIGN_DATE", @"AND NOT EXISTS
             (SELECT 1
                      FROM FI.T_FI_ENDORSEMENT ET
                     WHERE ET.BILL_INFO_ID = S.BILL_INFO_ID
                       AND ET.ENDORSEMENT_DATE < TO_DATE(@SIGN_DATE, 'YYYY-MM-DD') + 1)");
            parser.Sql("IS_ELECTRO", "AND S.IS_ELECTRO=@IS_ELECTRO   /*票据形式*/");
            parser.Like("BILL_NO", "AND S.BILL_NO LIKE @BILL_NO");
            parser.Like("BILL_HOLD_ACCOUNT", "AND S.BILL_HOLD_ACCOUNT LIKE @BILL_HOLD_ACCOUNT ");
            parser.Like("BILL_HOLD_BANK", "AND S.BILL_HOLD_BANK LIKE @BILL_HOLD_BANK");
            parser.Sql("BILL_OPEN_DATE_BEGIN", "AND S.BILL_OPEN_DATE >= TO_DATE(@BILL_OPEN_DATE_BEGIN,'YYYY-MM-DD')");
            parser.Sql("BILL_DUE_DATE_END", "AND S.BILL_DUE_DATE < TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1 ");
            parser.Sql("AMOUNT_BEGIN", "AND S.AMOUNT >= @AMOUNT_BEGIN");
            parser.Sql("AMOUNT_END", "AND S.AMOUNT <= @AMOUNT_END");
            // The query runs with no transaction.
            return parser.Query(dicParam, null);
        }

        /// <summary>
        /// 根据提示的票据形式、票据状态和票据处理类型，获得MDS内置的票据状态
        /// </summary>
        /// <param name="billtype">票据形式（贴现、收款、背书、贴息、托管）</param>
        /// <param name="billhandle">票据处理类型（持有、汇总、发送、历史、贴息、托管）</param>
        /// <returns></returns>
        private string GetBillState(string billtype, string billhandle)
        {
            // The code starts as "030006". Its first character is replaced by the bill-type digit
            // and its last character by the handling digit; an unmatched value leaves that default
            // digit in place.
            string billstate = "030006";
            // Both arguments are trimmed before matching, so surrounding spaces still match a
            // case; a null argument throws here.
            billtype = billtype.Trim();
            billhandle = billhandle.Trim();

            switch (billtype)
            {
                case "贴现":
                    // Substring(1, 5) keeps characters two to six, so only the first character
                    // changes. For "贴现" the default "030006" becomes "330006".
                    billstate = "3" + billstate.Substring(1, 5);
                    break;
                case "收款":
                    billstate = "4" + billstate.Substring(1, 5);
                    break;
                case "背书":
                    billstate = "5" + billstate.Substring(1, 5);
                    break;
                case "贴息":
                    billstate = "2" + billstate.Substring(1, 5);
                    break;
                case "托管":
                    billstate = "1" + billstate.Substring(1, 5);
                    break;
            }

            switch (billhandle)
            {
                case "持有":
                    // Substring(0, 5) keeps the first five characters, so only the last character
                    // changes. For "持有" "330006" stays "330006", and for "汇总" "430006" becomes
                    // "430007".
                    billstate = billstate.Substring(0, 5) + "6";
                    break;
                case "汇总":
                    billstate = billstate.Substring(0, 5) + "7";
                    break;
                case "发送":
                    billstate = billstate.Substring(0, 5) + "8";
                    break;
                case "历史":
                    billstate = billstate.Substring(0, 5) + "9";
                    break;
                case "贴息":
                    billstate = billstate.Substring(0, 5) + "2";
                    break;
                case "托管":
                    billstate = billstate.Substring(0, 5) + "1";
                    break;
            }
            // An unknown type and an unknown handling return "030006" unchanged.
            return billstate;
        }
    }
}
