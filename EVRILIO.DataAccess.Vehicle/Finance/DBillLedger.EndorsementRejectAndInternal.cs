/*
 * Runs bill-ledger steps for endorsement reject, endorsement to an internal company and re-import
 * by bill number, all through SqlQueryParser queries and updates against the T_FI_* tables.
 * EndorsementRejectOfBill checks the endorsement record and books a negative cash entry through
 * DDLRCashEnter before it archives the bill. EndorsementCompOfBill gathers the target company, its
 * previous SAP org and its default host account, then archives and logs the bill. It then rewrites
 * the ledger row under a new ID with state 030006. The three QueryBILL_INFO variants resolve
 * BILL_INFO_ID from BILL_NO, write it back into the caller's dictionary and delete that bill's
 * existing rows in one side table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using EVRILIO.Tools;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Common.Finance;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 票据管理模块数据访问层类
    /// </summary>
    public partial class DBillLedger
    {
        /// <summary>
        /// 背书退票
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool EndorsementRejectOfBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The method never returns false: each failure path throws, so a true result means the
            // cash entry and the archive both went through.
            bool state = false;

            //检测操作人是否为空
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            //检测票据ID是否为空
            if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
            {
                throw new DataAccessException("票据ID为空");
            }

            // Builds a separate working dictionary so that the entry fields added below do not
            // reach dicData, which is later passed to HistoryOfBill; null values are stored as
            // empty strings.
            IDictionary<string, string> helpParam = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                helpParam[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            //查询票据背书
            var sqlParser = new SqlQueryParser();
            // Only Rows[0] is used below. When BILL_ENDORSEMENT_ID is supplied, the extra
            // condition ties the read to that endorsement record.
            sqlParser.Sql(@"  SELECT A.BILL_ENDORSEMENT_ID ID,/*票据背书登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO,/*汇总单号*/
                                    A.ENDORSEMENT_REASON,/*背书原因*/
                                    A.ENDORSER,/*背书人*/
                                    A.DLR_ID /*背书专营店ID*/
                        ")
            .Sql("BILL_INFO_ID", @"              FROM T_FI_ENDORSEMENT A WHERE A.BILL_INFO_ID=@BILL_INFO_ID")
            .Sql("BILL_ENDORSEMENT_ID", @"              AND A.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID");

            var dtEndorsementSelect = sqlParser.Query(helpParam, tran);

            if (dtEndorsementSelect == null || dtEndorsementSelect.Rows.Count <= 0)
            {
                throw new DataAccessException("查询票据背书失败");
            }

            // DBNull columns turn into empty strings through ToString, so a missing DLR_ID falls
            // into the empty check below instead of failing here.
            string endorsementReason = dtEndorsementSelect.Rows[0]["ENDORSEMENT_REASON"].ToString().Trim();//背书原因
            string endorser = dtEndorsementSelect.Rows[0]["ENDORSER"].ToString().Trim();//背书人
            string dlrId = dtEndorsementSelect.Rows[0]["DLR_ID"].ToString().Trim();//背书

            // Only reason code "2" is accepted here; any other reason stops before money or bill
            // state is touched.
            if (endorsementReason != "2")
            {
                throw new DataAccessException("此处只能处理背书退票的数据");
            }

            // The company ID comes from the endorsement row, not the bill row, and the cash entry
            // below is booked against this company.
            if (dlrId == string.Empty)
            {
                throw new DataAccessException("获取退票专营店信息异常");
            }

            //查询票据信息
            sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT 	 A.BILL_INFO_ID,	/*GUID*/
                        	 A.BILL_NO,	/*源*/
                        	 A.AMOUNT,	/*金额*/
                          A.CREATED_DATE,
                          A.MODIFIER,
                          A.LAST_UPDATED_DATE,
                          A.IS_ENABLE,
                          A.UPDATE_CONTROL_ID, /*并发控制字段*/
                          A.DLR_ACCOUNT_CODE,
                          A.ACCOUNT_TYPE
                                FROM T_FI_BILL_INFO A   /*票据台账信息单*/
                        ")
            .Sql("BILL_INFO_ID", "  WHERE 1=1 AND A.BILL_INFO_ID=@BILL_INFO_ID")
            .Sql("BILL_NO", "          AND A.BILL_NO=@BILL_NO  ");

            // Same key set as the endorsement query, so the bill read here is the one the
            // endorsement row points to.
            var dtBillInfoSelect = sqlParser.Query(helpParam, tran);

            if (dtBillInfoSelect == null || dtBillInfoSelect.Rows.Count <= 0)
            {
                throw new DataAccessException("查询票据信息失败");
            }

            #region 分录数据组装

            if (helpParam.ContainsKey("TRAN_AMOUNT"))
            {
                helpParam.Remove("TRAN_AMOUNT");
            }
            // Books the reverse of the bill amount; for AMOUNT 50000 the value sent is "-50000".
            // An empty or non-numeric AMOUNT makes Convert.ToDecimal throw a FormatException.
            helpParam["TRAN_AMOUNT"] = (-1 * Convert.ToDecimal(dtBillInfoSelect.Rows[0]["AMOUNT"].ToString())).ToString();//交易金额
            helpParam["PURCASH_TYPE_ID"] = dtBillInfoSelect.Rows[0]["ACCOUNT_TYPE"].ToString().Trim();//采购方式(普通整车，批售)
            helpParam["DLR_ID"] = dlrId;//背书公司ID
            helpParam["DLR_ACCOUNT_CODE"] = dtBillInfoSelect.Rows[0]["DLR_ACCOUNT_CODE"].ToString().Trim();//背书公司账套代码
            helpParam["IS_DLR_ACCOUNT_CODE"] = "Y";//背书公司账套代码
            // Read straight from dicData, so the caller must supply BILL_ENDORSEMENT_ID; together
            // with RELATE_TYPE "7" it links the entry to the endorsement record.
            helpParam["OTHER_ORDER_ID"] = dicData["BILL_ENDORSEMENT_ID"];//其他单据
            helpParam["RELATE_TYPE"] = "7";//关联类型
            helpParam["MODIFIER"] = dicData["USER_ID"];//操作人ID
            helpParam["MODEL_NAME"] = "VE";//模块英文名

            //背书退票回退分录
            DDLRCashEnter dDLRCashEnter = new DDLRCashEnter();
            // The cash entry runs inside the same transaction; a return flag other than "1" throws
            // before the bill is archived.
            var result = dDLRCashEnter.IncreaseAmountByOtherOrder(tran, helpParam);
            if (result[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("退票扣款失败");
            }
            #endregion

            #region 更新票据状态及把数据归档
            if (dicData.ContainsKey("BILL_STATE"))
            {
                dicData.Remove("BILL_STATE");
            }
            // Writes the archive state into the caller's own dictionary, so the caller sees
            // BILL_STATE changed after this call.
            dicData["BILL_STATE"] = GetBillState("背书", "历史");
            if (!HistoryOfBill(tran, dicData))
            {
                throw new DataAccessException("票据归档失败");
            }
            #endregion

            state = true;
            return state;
        }

        /// <summary>
        /// 背书内部
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool EndorsementCompOfBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // As in the reject path, failures throw and only full success reaches the true result.
            bool state = false;
            #region 检测参数
            //检测操作人是否为空
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            //检测票据ID是否为空
            if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
            {
                throw new DataAccessException("票据ID为空");
            }
            #endregion

            // helpParam gathers the values this method derives; the lookups below read from
            // dicData, and the target-company lookup and the final update read from helpParam.
            IDictionary<string, string> helpParam = dicData.DicConstruct();
            
            #region 查询票据背书

            //查询票据背书
            var sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT A.BILL_ENDORSEMENT_ID ID,/*票据背书登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO,/*汇总单号*/
                                    A.ENDORSEMENT_REASON,/*背书原因*/
                                    A.ENDORSER,/*背书人*/
                                    A.DLR_ID /*背书专营店ID*/
                            FROM T_FI_ENDORSEMENT A WHERE 1=1 
                        ")
            .Sql("BILL_INFO_ID", @"   AND    A.BILL_INFO_ID=@BILL_INFO_ID")
            .Sql("BILL_ENDORSEMENT_ID", @"              AND A.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID");

            // Filtered by the caller's keys from dicData; only the first matching endorsement row
            // is used.
            var dtEndorsementSelect = sqlParser.Query(dicData, tran);

            if (dtEndorsementSelect == null || dtEndorsementSelect.Rows.Count <= 0)
            {
                throw new DataAccessException("查询票据背书失败");
            }

            string endorsementReason = dtEndorsementSelect.Rows[0]["ENDORSEMENT_REASON"].ToString().Trim();//背书原因
            string endorser = dtEndorsementSelect.Rows[0]["ENDORSER"].ToString().Trim();//背书人


            //处理票据状态变量”030001-已提交/030002-已接收/030003-背书/030004-退票/030005-贴现/030006-背书内部公司/030007-保兑仓
            helpParam["DLR_SHORT_NAME"] = endorser;//背书的公司简称
            // The endorser name goes into both the short-name and endorser-name keys.
            helpParam["BILL_ENDORSER_NAME"] = endorser;//背书人
            // The target internal company is carried in DLR_ID, which the T_FI_NONDLR lookup and
            // the final update both use.
            helpParam["DLR_ID"] = dtEndorsementSelect.Rows[0]["DLR_ID"].ToString().Trim();//处理背书转到公司信息只能放在专营店ID中
            #endregion


            #region 只能检测背书的类型
            // Accepts the reason either as its text or as code "4"; any other reason throws.
            if (endorsementReason != "背书内部公司" && endorsementReason != "4")
            {
                throw new DataAccessException("此处只能处理背书内部公司的数据");
            }
            #endregion

            #region 获取背书之前的公司的SAP_ORGID
            sqlParser = new SqlQueryParser();
            // Finds the company that held the bill before this endorsement by matching DLR_CODE to
            // 'R' joined with the trimmed PV_COMP_CODE (Oracle ||), so a code "ABC " matches
            // DLR_CODE "RABC".
            sqlParser.Sql(@"          SELECT B.SAP_ORGID
                                    FROM T_FI_BILL_INFO A, T_FI_NONDLR B
                                    WHERE B.IS_ENABLE='1'
                                    AND B.DLR_CODE ='R' || RTRIM(A.PV_COMP_CODE)
                        ")
            .Sql("BILL_INFO_ID", @"            AND A.BILL_INFO_ID  =@BILL_INFO_ID   ")
            .Sql("BILL_NO", @"            AND A.BILL_NO=@BILL_NO  ");

            var dtDlrSelect = sqlParser.Query(dicData, tran);

            if (dtDlrSelect == null || dtDlrSelect.Rows.Count <= 0)
            {
                throw new DataAccessException("查询票据背书失败");
            }

            // More than one enabled match would make the previous SAP org ambiguous, so exactly
            // one row is required.
            if (dtDlrSelect.Rows.Count != 1)
            {
                throw new DataAccessException("背书内部公司前的SAP ORGID不唯一");
            }
            // Saved so that the update below records the previous holder's SAP org on the ledger
            // row.
            helpParam["PRE_SAP_DLR_ID"] = dtDlrSelect.Rows[0]["SAP_ORGID"].ToString().Trim();

            #endregion


            #region 查询票据信息

            //查询票据信息
            sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"       SELECT    A.BILL_INFO_ID,  /*GUID*/
                           A.BILL_NO,  /*源*/
                           A.IS_ELECTRO,  /*区分电子票（1）据和纸票（0）*/
                           A.IS_OPENER,  /*区分是否出票人（0）还是是背书人（1）*/
                           A.SIGN_DATE,  /*签收日期*/
                           A.BILL_OPEN_DATE,  /*出票日期*/
                           A.BILL_DUE_DATE,  /*到期日*/
                           A.AMOUNT,  /*金额*/
                           A.DLR_ID,  /*专营店ID*/
                           A.BILL_ENDORSER_NAME,  /*背书人名称*/
                           A.BILL_OPEN_NAME,  /*出票人名称*/
                           A.OPENER_LEVEL,  /*出票人评级等级*/
                           A.OPENER_CORP,  /*出票人评级主体*/
                           A.BILL_OPEN_ACCOUNT,  /*出票人账号*/
                           A.BILL_OPEN_BANK,  /*出票人银行名称*/
                           A.OPEN_ENSURE_DATE,  /*出票保证日期*/
                           A.OPEN_ENSURE_ADDRESS,  /*出票保证人地址*/
                           A.OPEN_ENSURE_NAME,  /*出票保证人名称*/
                           A.ACCEPT_NAME,  /*承兑人/承兑行名称*/
                           A.ACCEPT_LEVEL,  /*承兑人/承兑行评级等级*/
                           A.ACCEPT_BANK_NO,  /*承兑行行号/承兑人开户行行号*/
                           A.ACCEPT_ENSURE_ADDRESS,  /*承兑保证人地址*/
                           A.ACCEPT_ENSURE_DATE,  /*承兑保证日期*/
                           A.ACCEPT_ACCOUNT,  /*承兑人账号*/
                           A.ACCEPT_DATE,  /*承兑日期*/
                           A.ACCEPT_CORP,  /*承兑人/承兑行评级主体*/
                           A.ACCEPT_DUE_DATE,  /*承兑人/承兑行评级到期日*/
                           A.ACCEPT_BANK,  /*承兑人银行名称*/
                           A.ACCEPT_ENSURE_NAME,  /*承兑保证人名称*/
                           A.BILL_HOLD_NAME,  /*当前持票人名称*/
                           A.BILL_TYPE,  /*票据种类*/
                           A.OPENER_DUE_DATE,  /*出票人评级到期日*/
                           A.RECEIVE_ACCOUNT,  /*收款人账号名称*/
                           A.BILL_FLAG,  /*付款票据通标志*/
                           A.SIGN_ACCOUNT,  /*待签收人账号*/
                           A.BILL_HOLD_BANK,  /*当前持票人银行*/
                           A.RECEIVE_BANK,  /*收款人银行名称*/
                           A.BILL_STATE,  /*票据状态*/
                           A.RECITE_FLAG,  /*禁止背书标志（不得转让标志）*/
                           A.CONTRACT_FLAG,  /*合同使用标识*/
                           A.RECEIVE_NAME,  /*收款人名称*/
                           A.REFERENCE_NO,  /*业务参考号*/
                           A.HOLD_ACCOUNT,  /*持票人收款账号*/
                           A.BILL_HOLD_ACCOUNT,  /*当前持票人账号*/
                           A.CONTRACT_CODE,  /*合同编号*/
                           A.INVOICE_NO,  /*发票号*/
                           A.DISCARD_REMARK,  /*报废备注*/
                                 SYSDATE,
                                 A.CREATOR,
                          A.CREATED_DATE,
                          A.MODIFIER,
                          A.LAST_UPDATED_DATE,
                          A.IS_ENABLE,
                          A.UPDATE_CONTROL_ID /*并发控制字段*/
                          ,PV_COMP_CODE,
                          PRE_SAP_DLR_ID ,
                          CERTIFICATE_NO,
                          CERTIFICATE_YEAR,
                          CERTIFICATE_DATE,
                          PAYMENT_TERM,
                          DLR_ACCOUNT_CODE,
                          MODEL_NAME,
                          ACCOUNT_TYPE,
                          TOTAL_NO
                                FROM T_FI_BILL_INFO A   /*票据台账信息单*/
                          WHERE 1=1
                        ")
            .Sql("BILL_INFO_ID", "   AND A.BILL_INFO_ID=@BILL_INFO_ID ")
            .Sql("BILL_NO", "          AND A.BILL_NO=@BILL_NO       ");

            // The full ledger row is read, but only its UPDATE_CONTROL_ID is carried forward into
            // helpParam.
            var dtBillInfoSelect = sqlParser.Query(dicData, tran);

            if (dtBillInfoSelect == null || dtBillInfoSelect.Rows.Count <= 0)
            {
                throw new DataAccessException("查询票据信息失败");
            }
            helpParam["UPDATE_CONTROL_ID"] = dtBillInfoSelect.Rows[0]["UPDATE_CONTROL_ID"].ToString().Trim();//串发控制ID

            #endregion

            #region 查询公司信息把”背书内部公司转换为专营店“

            //查询公司信息
            sqlParser = new SqlQueryParser();
            // Looks up the enabled company record for the DLR_ID taken from the endorsement row.
            sqlParser.Sql(@"  SELECT DLR_ID,/*专营店ID*/
                                    DLR_CODE,/*专营店代码*/
                                    UPDATE_CONTROL_ID,/*并发控制字段*/
                                    DEALER_TYPE,/*专营店类型*/
                                    DLR_SHORT_NAME /*专营店简称*/
                                    FROM T_FI_NONDLR  WHERE IS_ENABLE='1'
                        ")
            .Sql("DLR_ID", "   AND DLR_ID=@DLR_ID ");

            var dtDlrInfo = sqlParser.Query(helpParam, tran);

            if (dtDlrInfo == null || dtDlrInfo.Rows.Count <= 0)
            {
                throw new DataAccessException("校验内部公司失败");
            }

            // DEALER_TYPE becomes the bill's new PV_COMP_CODE and is also the key for the host
            // account lookup.
            string dealerType = dtDlrInfo.Rows[0]["DEALER_TYPE"].ToString().Trim();//公司代码
            string dlrId = dtDlrInfo.Rows[0]["DLR_ID"].ToString().Trim();//公司ID
            if (dlrId == string.Empty)
            {
                throw new DataAccessException("背书后的公司ID为空");
            }
            if (dealerType == string.Empty)
            {
                throw new DataAccessException("背书后的公司代码为空");
            }
            helpParam["PV_COMP_CODE"] = dealerType;//背书后的公司代码

            //获取背书后的公司的账号
            string host_account = GetHostAccount(dealerType);//背书后的公司的账号
            if (host_account == string.Empty)
            {
                throw new DataAccessException("背书后的公司账号为空");
            }
            helpParam["BILL_HOLD_ACCOUNT"] = host_account;
            helpParam["USER_ID"] = dicData["USER_ID"];
            helpParam["BILL_INFO_ID"] = dicData["BILL_INFO_ID"];
            // A fresh GUID that replaces the ledger row's BILL_INFO_ID in the update; the WHERE
            // clause still matches the old ID set on the line before.
            helpParam["NEW_BILL_INFO_ID"] = StringHelper.GetGUID();
            #endregion

            //背书后把对应票据归档
            dicData["ISNOT_DELETE_BILL"] = "Y";//归档时不删除票据
            // Archiving and logging run before the ID is replaced, so both refer to the old
            // BILL_INFO_ID.
            if (!HistoryOfBill(tran, dicData))
            {
                throw new ConcurrencyException("票据归档失败");
            }

            #region 同步更新票据状态及可操作状态

            //记录票据状态变更
            var addBill = AddBillLog(tran, dicData);
            if (addBill[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            #endregion

          
            #region 修改票据台账
            // Reuses the parser from the company query after clearing its built SQL.
            sqlParser.Clear();
            // After "BILL_STATE = '030006'," the first SET item has no leading comma, so the
            // NEW_BILL_INFO_ID assignment must come first. The ID is always set above, and the
            // remaining items each begin with a comma.
            sqlParser.Sql(@"UPDATE T_FI_BILL_INFO SET BILL_STATE = '030006',")//背书内部公司
           .Sql("NEW_BILL_INFO_ID", @"BILL_INFO_ID=@NEW_BILL_INFO_ID")//重新生成新的ID覆盖之前老的那个记录
           .Sql("DLR_ID", @",DLR_ID=@DLR_ID")
           .Sql("PRE_SAP_DLR_ID", @",PRE_SAP_DLR_ID=@PRE_SAP_DLR_ID")
           .Sql("BILL_HOLD_ACCOUNT", @",BILL_HOLD_ACCOUNT=@BILL_HOLD_ACCOUNT")
           .Sql("PV_COMP_CODE", @",PV_COMP_CODE=@PV_COMP_CODE")
           .Sql("USER_ID", @",LAST_UPDATED_DATE=SYSDATE,MODIFIER=@USER_ID ")
           .Sql(@" WHERE 1=1 ")
           .Condition("BILL_INFO_ID", @" AND BILL_INFO_ID=@BILL_INFO_ID");

            sqlParser.Update(helpParam,tran);//更新票据台账
            #endregion


            state = true;
            return state;
        }

        /// <summary>
        /// 根据pv_comp_code获取host_account
        /// </summary>
        /// <param name="pv_comp_code"></param>
        /// <returns></returns>
        public string GetHostAccount(string pv_comp_code)
        {
            // Returns an empty string when no row matches, which callers use as the "no account"
            // signal.
            string host_account = string.Empty;
            IDictionary<string, string> paramDic = new Dictionary<string, string>();
            paramDic["PV_COMP_CODE"] = pv_comp_code;
            var sqlParser = new SqlQueryParser();
            // Only enabled accounts marked as default are considered; with several matches the
            // first returned row wins, untrimmed.
            sqlParser.Sql("select A.HOST_ACCOUNT from T_VE_BU_HOST_ACCOUNTNO A WHERE IS_ENABLE='1' AND A.IS_DEFAULT='1' ");
            sqlParser.Sql("PV_COMP_CODE", " AND A.TOPORGNO=@PV_COMP_CODE");
            // Passes a null transaction, so this read is not bound to any transaction the caller
            // holds.
            var dt = sqlParser.Query(paramDic, null);
            if (dt != null && dt.Rows.Count >= 1)
            {
                host_account = dt.Rows[0]["HOST_ACCOUNT"].ToString();
            }
            return host_account;
        }



        /// <summary>
        /// Resolves BILL_INFO_ID for a bill number that has no receipt or discount rows, then
        /// clears that bill's endorsement rows so they can be written again.
        /// </summary>
        public string QueryBILL_INFO(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            //查询票据信息是否存在
            var sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT F.BILL_INFO_ID FROM T_FI_BILL_INFO F  
                               WHERE  1=1
                        ");
            sqlParser.Sql("BILL_NO", "AND F.BILL_NO=@BILL_NO");
            // Bills already taken into receipt or discount are excluded, so they count as not
            // found.
            sqlParser.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_RECEIPT S WHERE S.BILL_INFO_ID=F.BILL_INFO_ID)  /*收款*/");
            sqlParser.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_DISCOUNT N WHERE N.BILL_INFO_ID=F.BILL_INFO_ID)   /*贴息*/");



            // Reads with a null transaction, while the count and delete below run in tran.
            var dt = sqlParser.Query(dicParam, null);

            // Zero matches, several matches and a bill excluded by the filters all raise the same
            // exception.
            if (dt.Rows.Count != 1)
            {
                throw new ConcurrencyException("票据号码在台账中不存在，请确认后在操作！！");
            }
            // A BILL_INFO_ID the caller already supplied is kept and returned instead of the one
            // just found.
            if (!dicParam.ContainsKey("BILL_INFO_ID"))
            {
                dicParam["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();
            }


            //查询背书表里是否已有该票据的数据
            //如果有先删除重复数据
            sqlParser = new SqlQueryParser();
            sqlParser.Sql(" SELECT COUNT(1) COUNT FROM T_FI_ENDORSEMENT T WHERE 1=1 ");
            sqlParser.Sql("BILL_INFO_ID", "  AND  T.BILL_INFO_ID=@BILL_INFO_ID");

            var dtCount = sqlParser.Query(dicParam, tran);
            // COUNT comes back as a single row, so Rows[0] always exists here.
            if (Convert.ToInt32(dtCount.Rows[0]["COUNT"].ToString()) >= 1)
            {
                //先删除重复数据
                sqlParser = new SqlQueryParser();
                sqlParser.Sql("  DELETE T_FI_ENDORSEMENT T WHERE 1=1");
                sqlParser.Sql("BILL_INFO_ID", "AND T.BILL_INFO_ID=@BILL_INFO_ID");

                // The count just saw at least one row, so deleting none is treated as a concurrent
                // change and throws.
                int number = sqlParser.Update(dicParam, tran);
                if (number < 1)
                {
                    throw new ConcurrencyException("删除背书表重复数据异常！");
                }
            }
            return dicParam["BILL_INFO_ID"].ToString();
        }


        /// <summary>
        /// Same pattern as QueryBILL_INFO, but it excludes bills with receipt or endorsement rows,
        /// clears the discount table and throws plain Exception.
        /// </summary>
        public string QueryBILL_INFOS(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            DataTable dt = new DataTable();
            SqlQueryParser sqlParser;
            DataTable dtCount;
            int number;

            //查询票据信息是否存在
            sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT F.BILL_INFO_ID FROM T_FI_BILL_INFO F  
                               WHERE  1=1
                        ");
            sqlParser.Sql("BILL_NO", "AND F.BILL_NO=@BILL_NO");
            sqlParser.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_RECEIPT S WHERE S.BILL_INFO_ID=F.BILL_INFO_ID)  /*收款*/");
            sqlParser.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_ENDORSEMENT N WHERE N.BILL_INFO_ID=F.BILL_INFO_ID)   /*背书*/");

            // Unlike QueryBILL_INFO, this lookup runs inside the caller's transaction.
            dt = sqlParser.Query(dicParam, tran);

            // Any count other than exactly one matching bill stops before the discount table is
            // touched.
            if (dt.Rows.Count != 1)
            {
                throw new Exception("票据号码异常！");
            }
            if (!dicParam.ContainsKey("BILL_INFO_ID"))
            {
                dicParam["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();
            }


            //查询贴现表里是否已有该票据的数据
            //如果有先删除重复数据
            sqlParser = new SqlQueryParser();
            sqlParser.Sql(" SELECT COUNT(1) COUNT FROM T_FI_DISCOUNT T WHERE 1=1 ");
            sqlParser.Sql("BILL_INFO_ID", "  AND  T.BILL_INFO_ID=@BILL_INFO_ID");

            dtCount = sqlParser.Query(dicParam, tran);
            // Existing discount rows for the bill are removed so the caller can insert fresh ones.
            if (Convert.ToInt32(dtCount.Rows[0]["COUNT"].ToString()) >= 1)
            {
                //先删除重复数据
                sqlParser = new SqlQueryParser();
                sqlParser.Sql("  DELETE T_FI_DISCOUNT T WHERE 1=1");
                sqlParser.Sql("BILL_INFO_ID", "AND T.BILL_INFO_ID=@BILL_INFO_ID");

                // Deleting zero rows after a positive count throws instead of continuing.
                number = sqlParser.Update(dicParam, tran);
                if (number < 1)
                {
                    throw new Exception("删除贴现表重复数据异常！");
                }
            }

            return dicParam["BILL_INFO_ID"].ToString();
        }

        /// <summary>
        /// 贴息导入公共方法
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public string QueryBILL_INFO_Accural(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            //查询票据信息是否存在
            var sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT F.BILL_INFO_ID FROM T_FI_BILL_INFO F  
                               WHERE  1=1
                        ");
            sqlParser.Sql("BILL_NO", "AND F.BILL_NO=@BILL_NO");



            // Reads with a null transaction, as in QueryBILL_INFO.
            var dt = sqlParser.Query(dicParam, null);

            // Zero or several ledger rows for the bill number both throw, asking for the import to
            // be redone.
            if (dt.Rows.Count != 1)
            {
                throw new ConcurrencyException("票据号码在台账中不存在，请确认后重新导入！");
            }
            // As in the other variants, a caller-supplied BILL_INFO_ID takes precedence over the
            // looked-up one.
            if (!dicParam.ContainsKey("BILL_INFO_ID"))
            {
                dicParam["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();
            }


            //查询息费表里是否已有该票据的数据
            //如果有先删除重复数据
            sqlParser = new SqlQueryParser();
            sqlParser.Sql(" SELECT COUNT(1) COUNT FROM T_FI_ACCURAL T WHERE 1=1 ");
            sqlParser.Sql("BILL_INFO_ID", "  AND  T.BILL_INFO_ID=@BILL_INFO_ID");

            var dtCount = sqlParser.Query(dicParam, tran);
            // Existing T_FI_ACCURAL rows for the bill are deleted before re-import.
            if (Convert.ToInt32(dtCount.Rows[0]["COUNT"].ToString()) >= 1)
            {
                //先删除重复数据
                sqlParser = new SqlQueryParser();
                sqlParser.Sql("  DELETE T_FI_ACCURAL T WHERE 1=1");
                sqlParser.Sql("BILL_INFO_ID", "AND T.BILL_INFO_ID=@BILL_INFO_ID");

                int number = sqlParser.Update(dicParam, tran);
                // A count above zero followed by a delete of zero rows is reported as a
                // ConcurrencyException.
                if (number < 1)
                {
                    throw new ConcurrencyException("删除贴息表重复数据失败！");
                }
            }
            // Returns the ID that the count and delete above used.
            return dicParam["BILL_INFO_ID"].ToString();
        }
    }
}
