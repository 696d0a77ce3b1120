/*
 * Reads and writes bank arrival records and dealer fund records through SqlQueryParser and
 * DBVairable. Each query method builds one SQL string per call, adds optional filters tied to
 * dictionary keys, and returns a DataTable or, for QueryDHInfoPage, a paged dictionary.
 * DLRTransferAdjust is the multi-step writer. It loads one enabled row of T_IFR_VE_FI_Y2V_YQ_HIS
 * and books its negated amount through DFundHandleV_New. It then inserts a draft or info record,
 * re-creates the row in T_IFR_VE_FI_Y2V_YQ under a new ID, and disables the history row, all on
 * the caller's transaction. UpdateXX runs only that last disabling statement.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using EVRILIO.DataAccess.Vehicle;
using System.Data.Common;
using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.Tools;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// Declares no fields; every method creates its own parser or helper objects, so an instance
    /// carries no state from one call to the next.
    /// </summary>
    public class DHostFinance
    {

        /******************************************************************
         * 功能说明：查询银企接口表
         * ***************************************************************/
        /// <summary>
        /// 查询到帐调账
        /// </summary>
        /// <returns></returns>
        public DataTable QueryTransferAdjust(IDictionary<string, string> dicParam)
        {

            SqlQueryParser parser = new SqlQueryParser();

            // The key passed with each Sql or Like fragment names the dictionary entry that feeds
            // that fragment's @parameter. MODEL_NAME is used twice: here to pick the account name
            // in the correlated subquery, and below as a row filter, so one entry drives both.
            // TRAN_AMOUNT is divided by 10000.0 for display (a stored 50000 shows as 5), while the
            // TRAN_AMOUNT_BEGIN and TRAN_AMOUNT_END filters compare against the stored, undivided
            // column.
            parser.Sql(@"/*到账调账的SQL*/
                        SELECT 
                        '0' AS SELECTED,
                        S.Y2V_YQ_ID,
                        S.DLR_ID,   /*专营店ID*/
                        (SELECT D.DLR_SHORT_NAME FROM  T_MDM_ORG_DLR D WHERE D.DLR_ID=S.DLR_ID) DLR_SHORT_NAME, /*专营店名称*/
                        S.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,  /*帐户ID*/
                        ")
            .Sql("MODEL_NAME", "(SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=S.CAR_BRAND_CODE AND T.MODEL_NAME=@MODEL_NAME) DLR_ACCOUNT_NAME /*帐户名称*/,")
            .Sql(@"
                        TO_CHAR(S.BUSINESS_DATE,'YYYY-MM-DD') AS BUSINESS_DATE,   /*到帐日期*/
                        S.TRAN_AMOUNT / 10000.0 TRAN_AMOUNT,   /*到帐金额*/
                        S.TICKET_NO,  /*票据号码*/
                        S.PV_BANK_NAME,  /*开户银行*/
                        S.INVUNAME,  /*开户名*/
                        S.PV_ACCOUNT,  /*开户帐号*/
                        S.MODEL_NAME,
                        S.HANDLE_FLAG,
                       DECODE( S.HANDLE_FLAG,'0','自动登账','1','手工对账','') HANDLE_FLAG_NAME, /*冲销标示名称*/
                        CASE S.MODEL_NAME WHEN 'VE' THEN '整车' WHEN 'PA' THEN '备件' END AS MODEL_NAME_CN,
                        S.REMARK   /*事由*/
                        FROM T_IFR_VE_FI_Y2V_YQ_HIS S
                        WHERE S.IS_ENABLE='1'
                        ");
            // ContainsKey is checked before indexing, so a missing DLR_ID does not throw, and an
            // empty value adds no dealer condition.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != "")
            {
                // The value is a comma-separated list, e.g. "A01, 'B02'", which splits into "A01"
                // and " 'B02'".
                string[] dlrIds = dicParam["DLR_ID"].ToString().Split(',');
                for (int k = 0; k < dlrIds.Length; k++)
                {
                    // Each item is trimmed of spaces, then of outer single quotes, then any inner
                    // quote is doubled before wrapping: " 'B02'" becomes "'B02'", "O'K" becomes
                    // "'O''K'".
                    dlrIds[k] = "'" + dlrIds[k].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                // The IDs are written into the SQL text rather than bound as parameters. An input
                // of "A01,B02" gives IN ('A01','B02'), and a trailing comma adds an empty ''
                // member.
                parser.Sql(@"AND S.DLR_ID IN (" + string.Join(",", dlrIds) + ")");
            }

            // These fragments follow the fixed S.IS_ENABLE='1' condition, so rows already disabled
            // by DLRTransferAdjust never appear. REMARK goes through Like, unlike the other
            // filters, which compare for equality or range.
            parser.Sql("MODEL_NAME", "AND S.MODEL_NAME=@MODEL_NAME")
            .Sql("DLR_ACCOUNT_CODE", "AND S.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE  /*帐户名称*/")
            .Like("REMARK", "AND S.REMARK LIKE @REMARK")
            .Sql("BUSINESS_DATE_BEGIN", "AND S.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEGIN,'YYYY-MM-DD')")
            .Sql("BUSINESS_DATE_END", "AND S.BUSINESS_DATE<=TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')")
            .Sql("TRAN_AMOUNT_BEGIN", "AND S.TRAN_AMOUNT >= @TRAN_AMOUNT_BEGIN")
            .Sql("TRAN_AMOUNT_END", "AND S.TRAN_AMOUNT <= @TRAN_AMOUNT_END")
            .Sql("HANDLE_FLAG", "AND S.HANDLE_FLAG =@HANDLE_FLAG   /*到帐状态，1--手动，2--自动*/");

            return parser.Query(dicParam);
        }

        /******************************************************************
         * 功能说明：到帐调账
         * ***************************************************************/
        /// <summary>
        /// <param name="tran">事务</param>
        /// <param name="dic">此参数为一个字典类型的泛型，包含如下键值对：<para />
        /// Y2V_YQ_ID 银企接口序号，USER_ID 用户</param>
        /// </summary>
        public IDictionary<string, object> DLRTransferAdjust(DbTransaction tran, IDictionary<string, string> dic)
        {
            DPubFunFinance df = new DPubFunFinance();
            DFundLog dl = new DFundLog();
            DFundHandleV_New dfn = new DFundHandleV_New();
            IDictionary<string, object> dic1 = new Dictionary<string, object>();

            SqlQueryParser parser = new SqlQueryParser();

            int i = 0;
            // Both required keys are checked before any database work, so a missing ID or user
            // fails without touching the transaction.
            if (!dic.ContainsKey("Y2V_YQ_ID") || string.IsNullOrEmpty(dic["Y2V_YQ_ID"]))
            {
                throw new DataAccessException("ID字段为空");
            }
            if (!dic.ContainsKey("USER_ID") || string.IsNullOrEmpty(dic["USER_ID"]))
            {
                throw new DataAccessException("账户字段为空");
            }
            //根据ID查询银企接口表的数据
            IDictionary<string, string> dicparam = dic.DicFilterToNew("Y2V_YQ_ID");
            // Only enabled rows are read. Because the final UPDATE in this method sets IS_ENABLE
            // to '0', a second call for the same Y2V_YQ_ID finds nothing here.
            parser.Sql(@"SELECT * FROM T_IFR_VE_FI_Y2V_YQ_HIS S 
                               WHERE 1=1 AND S.IS_ENABLE='1' ")
                .Sql("Y2V_YQ_ID", "  AND S.Y2V_YQ_ID=@Y2V_YQ_ID");
            DataTable dt = parser.Query(dicparam, tran);
            // Zero rows means the ID is unknown or already adjusted; either way the
            // ConcurrencyException stops the method before anything is written.
            if (dt.Rows.Count < 1)
            {
                throw new ConcurrencyException("该条记录不需进行到帐调帐！");
            }
            // This GUID becomes the key of the new draft or info record and also the Y2V_YQ_ID of
            // the row inserted into T_IFR_VE_FI_Y2V_YQ, linking the two.
            string r_id = StringHelper.GetGUID();
            // These assignments write into the caller's own dictionary, so after the call it holds
            // the row's values in place of whatever the caller passed under the same keys.
            dic["DLR_ACCOUNT_R_ID"] = r_id.Trim();
            dic["Y2V_YQ_ID"] = dt.Rows[0]["Y2V_YQ_ID"].ToString();
            dic["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
            dic["CASH_TYPE"] = dt.Rows[0]["CASH_TYPE"].ToString();
            // The sign is added by string concatenation, so a stored 5000 is passed on as "-5000",
            // reversing the original arrival.
            dic["TRAN_AMOUNT"] = "-" + dt.Rows[0]["TRAN_AMOUNT"];
            dic["DLR_ACCOUNT_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
            dic["BUSINESS_DATE"] = dt.Rows[0]["BUSINESS_DATE"].ToString();
            // A database null TICKET_NO becomes "" through DBNull.ToString, which sends the branch
            // below to the info-table path.
            dic["TICKET_NO"] = dt.Rows[0]["TICKET_NO"].ToString();
            // Receives the whole dictionary, including the negated amount and the new record ID,
            // and runs on the same transaction before any insert.
            dfn.AddDlrCreditLimitAmount(tran, dic);
            //修改到帐调账清除预留资金，添加动账信息


            //给出纳进度表的银企查询提供唯一字段
            dic["SENDID"] = dt.Rows[0]["SENDID"].ToString();
            // The same unique flag is passed to all three DBVairable inserts below.
            dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            //同步到账务表
            StringBuilder sb = new StringBuilder();
            IDictionary<string, object> dic2;

            // The ticket number picks the target table. Rows with a ticket go to the draft table
            // and then to the bill info step; rows without one go to the info table.
            if (dic.ContainsKey("TICKET_NO") && !string.IsNullOrEmpty(dic["TICKET_NO"]))
            {
                dicparam = dic.DicFilterToNew("DLR_ACCOUNT_R_ID,DLR_ID,TRAN_AMOUNT,DLR_ACCOUNT_CODE,USER_ID,Y2V_YQ_ID");
                // Copies the history row into the draft table with the negated amount. It fixes
                // BUSINESS_TYPE '10', TICKET_TYPE '1', AUDIT_STATUS '1' with the current date,
                // OFFSETSTATUS from HANDLE_FLAG and BUSINESS_CLASS 'P4'. The TICKET_NO IS NOT NULL
                // test matches this branch, so exactly one row is expected.
                sb.Append(@"              
                         INSERT INTO T_VE_BU_DLR_ACCOUNT_R_DRAFT
                          (DLR_ACCOUNT_R_DRAFT_ID,
                           DLR_ID,
                           PURCASH_TYPE_ID,
                           BUSINESS_TYPE,
                           TRAN_AMOUNT,
                           BUSINESS_DATE,
                           REMARK,
                           PV_BANK,
                           PV_ACCOUNT,
                           BANK_NUMBER,
                           DLR_NAME,
                           DLR_ACCOUNT,
                           OUT_TICKET_BANK,
                           COMP_CODE,
                           TICKET_NO,
                           RECEIVE_TICKET_DATE,
                           OUT_TICKET_DATE,
                           END_TICKET_DATE,
                           IS_OUT_TICKET_MAN,
                           TICKET_TYPE,
                           CAR_BRAND_CODE,
                           CREATOR,
                           MODIFIER,
                           AUDIT_STATUS,
                           AUDIT_DATE,
                           OFFSETSTATUS,    /*冲销标志*/
                           MODEL_NAME,
                           BUSINESS_CLASS)
                          SELECT @DLR_ACCOUNT_R_ID, /*序号*/
                                 @DLR_ID,
                                 '1',
                                 '10',
                                 @TRAN_AMOUNT, /*金额*/
                                 A.BUSINESS_DATE, /*交易日期*/
                                 A.REMARK, /*备注*/
                                 A.PV_BANK_NAME, /*PV银行名称*/
                                 A.PV_ACCOUNT, /*PV银行账号*/
                                 A.BANK_NUMBER, /*银行流水号*/
                                 A.BILLOPENNAME, /*出票人*/
                                 A.INVACCOUNT, /*转出银行账号*/
                                 A.INVBANKNAME, /*转出银行名称*/
                                 A.COMP_CODE, /*公司代码*/
                                 A.TICKET_NO, /*票据号码*/
                                 A.RECEIVE_TICKET_DATE, /*收票日期*/
                                 A.OUT_TICKET_DATE, /*出票日期*/
                                 A.END_TICKET_DATE, /*到期日*/
                                 A.IS_OUT_TICKET_MAN, /*是否出票人*/
                                 '1',
                                 @DLR_ACCOUNT_CODE, /*账户*/
                                 @USER_ID,
                                 @USER_ID,
                                 '1',
                                 sysdate,
                                 A.HANDLE_FLAG,   /*自动成功处理标识，1手动，0自动*/
                                 A.MODEL_NAME,
                                 'P4'
                            FROM T_IFR_VE_FI_Y2V_YQ_HIS A /*银企接口*/
                            WHERE A.TICKET_NO IS NOT NULL
                             AND A.Y2V_YQ_ID = @Y2V_YQ_ID
                ");
                i = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicparam, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                // Any count other than one, including zero when the history row no longer matches,
                // aborts the adjustment with a ConcurrencyException.
                if (i != 1)
                {
                    throw new ConcurrencyException("同步到资金记录表失败");
                }
                //生成别方支票表

                dic2 = df.UpdateToBillInfo(tran, dic);
                if (dic2[MessageType.消息返回标记].ToString() != "1")
                {
                    throw new DataAccessException(dic2[MessageType.用户提醒信息].ToString());
                }

            }
            else
            {
                #region 同步到账务表

                dicparam = dic.DicFilterToNew("DLR_ACCOUNT_R_ID,DLR_ID,TRAN_AMOUNT,DLR_ACCOUNT_CODE,USER_ID,Y2V_YQ_ID");
                sb = new StringBuilder();
                // Same copy as the draft branch, minus the ticket columns. BUSINESS_TYPE comes
                // from MODEL_NAME: 'VE' gives '10', 'PA' gives 'DH', and anything else gives an
                // empty value. The TICKET_NO IS NULL test mirrors the branch condition.
                sb.Append(@"           
                                      INSERT INTO T_VE_BU_DLR_ACCOUNT_R_INFO
                                     (DLR_ACCOUNT_R_INFO_ID,
                                      DLR_ID,
                                      PURCASH_TYPE_ID,
                                      BUSINESS_TYPE,
                                      TRAN_AMOUNT,
                                      BUSINESS_DATE,
                                      REMARK,
                                      PV_BANK,
                                      PV_ACCOUNT,
                                      BANK_NUMBER,
                                      DLR_NAME,
                                      DLR_ACCOUNT,
                                      DLR_BANK,
                                      COMP_CODE,
                                      CAR_BRAND_CODE,
                                      CREATOR,
                                      MODIFIER,
                                      AUDIT_STATUS,
                                      AUDIT_DATE,
                                      OFFSETSTATUS,    /*冲销标志*/
                                      MODEL_NAME,
                                      BUSINESS_CLASS)
                                     SELECT @DLR_ACCOUNT_R_ID, /*序号*/
                                            @DLR_ID,
                                            '1',
                                            DECODE(MODEL_NAME, 'VE', '10', 'PA', 'DH', ''),
                                            @TRAN_AMOUNT, /*金额*/
                                            A.BUSINESS_DATE, /*交易日期*/
                                            A.REMARK, /*备注*/
                                            A.PV_BANK_NAME, /*PV银行名称*/
                                            A.PV_ACCOUNT, /*PV银行账号*/
                                            A.BANK_NUMBER, /*银行流水号*/
                                            A.BILLOPENNAME, /*出票人*/
                                            A.INVACCOUNT, /*转出银行账号*/
                                            A.INVBANKNAME, /*转出银行名称*/
                                            A.COMP_CODE, /*公司代码*/
                                            @DLR_ACCOUNT_CODE, /*账户*/
                                            @USER_ID,
                                            @USER_ID,
                                            '1',
                                            sysdate,
                                            A.HANDLE_FLAG,   /*自动成功处理标识，1手动，0自动*/
                                            A.MODEL_NAME,
                                            'P4'
                                       FROM T_IFR_VE_FI_Y2V_YQ_HIS A /*银企接口*/
                                       WHERE A.TICKET_NO IS NULL
                                       AND A.Y2V_YQ_ID = @Y2V_YQ_ID
                           ");
                i = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicparam, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // As in the draft branch, only a single inserted row lets the method continue.
                if (i != 1)
                {
                    throw new ConcurrencyException("同步到资金记录表失败");
                }
               
            }
            #endregion



            #region 同步到银企接口
            // SENDID was copied from the history row, so the re-created interface row keeps the
            // same sender identifier.
            dicparam = dic.DicFilterToNew("SENDID,USER_ID,Y2V_YQ_ID,DLR_ACCOUNT_R_ID");
            sb = new StringBuilder();
            // Re-creates the history row in T_IFR_VE_FI_Y2V_YQ under the new ID, with HANDLE_FLAG
            // '1', IFSTATUS '0', IS_ENABLE '1' and a fresh SYS_GUID as update control. TRAN_AMOUNT
            // here is the row's own stored value, not the negated parameter used in the fund
            // record.
            sb.Append(@" 
                         INSERT INTO T_IFR_VE_FI_Y2V_YQ
                          (Y2V_YQ_ID,
                           SENDID,
                           BUSINESS_DATE,
                           REMARK,
                           TRAN_AMOUNT,
                           INVUNAME,
                           INVACCOUNT,
                           INVBANKNAME,
                           PV_BANK_NAME,
                           PV_ACCOUNT,
                           TICKET_NO,
                           RECEIVE_TICKET_DATE,
                           OUT_TICKET_DATE,
                           END_TICKET_DATE,
                           CAR_BRAND_CODE,
                           HANDLE_FLAG,
                           BANK_NUMBER,
                           TICKET_STATE,
                           IS_OUT_TICKET_MAN,
                           BILLOPENNAME,
                           COMP_CODE,
                           IFSTATUS,
                           CREATOR,
                           CREATED_DATE,
                           MODIFIER,
                           LAST_UPDATED_DATE,
                           IS_ENABLE,
                           UPDATE_CONTROL_ID,
                           MODEL_NAME)
                           SELECT 
                                  @DLR_ACCOUNT_R_ID, /*序号*/
                                  @SENDID, /*银企唯一字段*/
                                  A.BUSINESS_DATE, /*交易日期*/
                                  A.REMARK, /*备注*/
                                  A.TRAN_AMOUNT, /*金额*/
                                  A.INVUNAME, /**/
                                  A.INVACCOUNT, /*转出银行账号*/
                                  A.INVBANKNAME, /*转出银行名称*/
                                  A.PV_BANK_NAME, /*PV银行名称*/
                                  A.PV_ACCOUNT, /*PV银行账号*/
                                  A.TICKET_NO, /*票据号码*/
                                  A.RECEIVE_TICKET_DATE, /*收票日期*/
                                  A.OUT_TICKET_DATE, /*出票日期*/
                                  A.END_TICKET_DATE, /*到期日*/
                                  A.CAR_BRAND_CODE, /*账户*/
                                  '1',
                                  A.BANK_NUMBER, /*银行流水号*/
                                  A.TICKET_STATE,
                                  A.IS_OUT_TICKET_MAN,
                                  A.BILLOPENNAME,
                                  A.COMP_CODE,
                                  '0',
                                  @USER_ID,
                                  systimestamp,
                                  @USER_ID,
                                  systimestamp,
                                  '1',
                                  SYS_GUID(),
                                  A.MODEL_NAME
                                  FROM T_IFR_VE_FI_Y2V_YQ_HIS A 
                                  WHERE A.Y2V_YQ_ID=@Y2V_YQ_ID
                           ");
            i = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicparam, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // The count is kept in i and becomes the returned FLAG.
            if (i != 1)
            {
                throw new ConcurrencyException("同步银企接口表失败");
            }
            #endregion

            #region 更新银企接口表

            // Disabling the history row is the last write, so any earlier exception leaves the row
            // enabled and the method can be called again for it.
            dicparam = dic.DicFilterToNew("USER_ID,Y2V_YQ_ID");
            // The trailing names list the dictionary entries bound as parameters, and the filtered
            // dictionary supplies exactly those two.
            int i2 = SqlQueryParser.Update(@"UPDATE T_IFR_VE_FI_Y2V_YQ_HIS S
              SET S.IS_ENABLE='0',
              S.MODIFIER=@USER_ID,
              S.LAST_UPDATED_DATE=SYSTIMESTAMP
              WHERE 
              S.Y2V_YQ_ID=@Y2V_YQ_ID", dicparam, tran, "USER_ID", "Y2V_YQ_ID");
            // A count other than one throws, so the disable step cannot silently miss or hit
            // several rows.
            if (i2 != 1)
            {
                throw new ConcurrencyException("更新银企接口表状态失败！");
            }
            #endregion

            #region 构造返回字典
            // Reaching this line requires i to be 1 from the interface insert, so FLAG is always
            // "1" on a normal return.
            dic1["FLAG"] = i.ToString();
            dic1["MSG"] = "到帐调账成功";
            #endregion

            return dic1;

        }

        /// <summary>
        /// 更新银企接口
        /// </summary>
        /// <returns></returns>
        public int UpdateXX(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Runs the same disabling statement as the end of DLRTransferAdjust, without the row
            // count check. The caller gets the affected count and must supply USER_ID and
            // Y2V_YQ_ID in dicParam.
            int i = SqlQueryParser.Update(@"UPDATE T_IFR_VE_FI_Y2V_YQ_HIS S
              SET S.IS_ENABLE='0',
              S.MODIFIER=@USER_ID,
              S.LAST_UPDATED_DATE=SYSTIMESTAMP
              WHERE 
              S.Y2V_YQ_ID=@Y2V_YQ_ID", dicParam, tran, "USER_ID", "Y2V_YQ_ID");
            return i;
        }


        public DataTable QueryDraft(IDictionary<string, string> dicParam)
        {
            return null;
        }

        public void AuditDraft(IDictionary<string, object> dicParam)
        {

        }

        public void RejectDraft(IDictionary<string, object> dicParam)
        {

        }


        /******************************************************************
         * 功能说明：查询动账信息
         * ***************************************************************/
        public DataTable QueryXX(IDictionary<string, string> dicParam)
        {
            #region 根据传入条件查询数据
            SqlQueryParser parser = new SqlQueryParser();
            // Combines info records and draft records with UNION, which also drops exact duplicate
            // rows. Info rows get an empty TICKET_NO so both halves have the same columns. The
            // left join to the log table yields one row per matching log entry, and a record with
            // no log entry still appears with a null BUSINESS_TYPE.
            parser.Sql(@"SELECT ROWNUM, Z.*
                          FROM (SELECT A.DLR_ACCOUNT_R_INFO_ID AS ID,
                                       A.DLR_ID,
                                       A.BUSINESS_DATE,
                                       A.TRAN_AMOUNT / 10000.0 CASH,
                                       A.REMARK,
                                       B.DLR_SHORT_NAME,
                                       B.INV_ACCOUNT,
                                       B.INV_NAME,
                                       B.INV_BANK,
                                       C.BUSINESS_TYPE,
                                       '' AS TICKET_NO,
                                       (SELECT T.DLR_ACCOUNT_NAME
                                          FROM T_VE_DB_DLR_ACCOUNT T
                                         WHERE T.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                        ").Sql("MODEL_NAME", "                   AND T.MODEL_NAME = @MODEL_NAME")
            .Sql(@") DLR_ACCOUNT_NAME, /*账户*/               A.CAR_BRAND_CODE
                                  FROM T_VE_BU_DLR_ACCOUNT_R_INFO A
                                  LEFT JOIN T_VE_DB_DLR_SALEINFO B
                                    ON A.DLR_ID = B.DLR_ID
                                  LEFT JOIN T_VE_BU_DLR_ACCOUNT_R_LOG C
                                    ON A.DLR_ACCOUNT_R_INFO_ID = C.LINK_ORDER_ID
                                UNION
                                SELECT D.DLR_ACCOUNT_R_DRAFT_ID AS ID,
                                       D.DLR_ID,
                                       D.BUSINESS_DATE,
                                       D.TRAN_AMOUNT / 10000.0 CASH,
                                       D.REMARK,
                                       E.DLR_SHORT_NAME,
                                       E.INV_ACCOUNT,
                                       E.INV_NAME,
                                       E.INV_BANK,
                                       F.BUSINESS_TYPE,
                                       D.TICKET_NO,
                                       (SELECT T.DLR_ACCOUNT_NAME
                                          FROM T_VE_DB_DLR_ACCOUNT T
                                         WHERE T.DLR_ACCOUNT_CODE = D.CAR_BRAND_CODE
                        ").Sql("MODEL_NAME", "                   AND T.MODEL_NAME = @MODEL_NAME")
            .Sql(@") DLR_ACCOUNT_NAME, /*账户*/               D.CAR_BRAND_CODE
                                  FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT D
                                  LEFT JOIN T_VE_DB_DLR_SALEINFO E
                                    ON D.DLR_ID = E.DLR_ID
                                  LEFT JOIN T_VE_BU_DLR_ACCOUNT_R_LOG F
                                    ON D.DLR_ACCOUNT_R_DRAFT_ID = F.LINK_ORDER_ID) Z
                         WHERE 1 = 1
                        ")
                        #endregion
            ;
            // No condition follows WHERE 1 = 1, so the result covers every record in both tables,
            // numbered by ROWNUM.
            return parser.Query(dicParam);
        }

        /******************************************************************
         * 功能说明：根据条件查询帐户动账记录列表信息
         * @account_no :ACCOUNT_NO ,
         * @recipient_name :RECIPIENT_NAME ,
         * @S_AMOUNT, @E_AMOUNT :AMOUNT,
         * @system_code :SYSTEM_CODE,
         * @S_TIME, @E_TIME :DEAL_DATE
         * ***************************************************************/

        public IDictionary<string, object> QueryDHInfoPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // In_BANK uses GATHERING_BANK when it is present. Otherwise it falls back on the
            // length of account_no: 19 or more characters gives the first bank label, anything
            // shorter, such as 16 characters, gives the second.
            parser.Sql(@"select  C.recipient_name,
       NVL(C.GATHERING_BANK,CASE WHEN LENGTH(C.account_no)>=19 THEN '工商银行' ELSE '招商银行' END ) as In_BANK,
       C.account_no,
       C.amount,
       DECODE(C.system_code, 'VE', '整车', 'PA', '备件') as SYSTEMNAME,
       to_char(C.deal_date, 'yyyy/mm/dd') as deal_date,
       C.bank_serial_no,
      
       C.recipient_account,
       C.summary,
       C.add_info
       
  from (select a.deal_date        as deal_date,
               a.account_no       as account_no,
               a.amount           as amount,
               a.recipient_name   as recipient_name,
               a.recipient_account as recipient_account,
               b.system_code      as system_code,
               a.summary          as summary,
               a.add_info         as add_info,
               a.bank_serial_no   as bank_serial_no,
               a.GATHERING_BANK as GATHERING_BANK,
               a.electro_money_id as electro_money_id
               from T_FI_BANK_MSG a left join T_FI_MONEY_SEND b
                on a.electro_money_id = b.electro_money_id
               where 1=1
       ) C
    
 where 1=1");
            // The account filter is built by StringHelper.GetQueryConditionUseOr from the raw
            // input rather than through a bound parameter.
            if (dicParam.ContainsKey("account_no") && dicParam["account_no"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["account_no"], "C.account_no", 600));
            }
            // E_TIME is compared as strictly less than the next day's midnight, so records on the
            // end day itself are included. S_TIME is inclusive from that day's start.
            parser.Like("recipient_name", "AND C.recipient_name LIKE @recipient_name")
           .Sql("S_AMOUNT", "AND C.amount>=@S_AMOUNT")
           .Sql("E_AMOUNT", "AND C.amount<=@E_AMOUNT")
           .Like("system_code", "AND C.system_code LIKE @system_code")
           .Sql("S_TIME", " AND C.deal_date >= TO_DATE(@S_TIME, 'YYYY-MM-DD') ")
           .Sql("E_TIME", " AND C.deal_date < TO_DATE(@E_TIME, 'YYYY-MM-DD')+1 ");
            // QueryPage returns a dictionary for paged results, where the sibling QueryDHInfo
            // returns a plain DataTable.
            return parser.QueryPage(dicParam);
        }

        public DataTable QueryDHInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Same SQL and filters as QueryDHInfoPage, so a change to one query needs the same
            // change in the other.
            parser.Sql(@"select  C.recipient_name,
       NVL(C.GATHERING_BANK,CASE WHEN LENGTH(C.account_no)>=19 THEN '工商银行' ELSE '招商银行' END ) as In_BANK,
       C.account_no,
       C.amount,
       DECODE(C.system_code, 'VE', '整车', 'PA', '备件') as SYSTEMNAME,
       to_char(C.deal_date, 'yyyy/mm/dd') as deal_date,
       C.bank_serial_no,
      
       C.recipient_account,
       C.summary,
       C.add_info
       
  from (select a.deal_date        as deal_date,
               a.account_no       as account_no,
               a.amount           as amount,
               a.recipient_name   as recipient_name,
               a.recipient_account as recipient_account,
               b.system_code      as system_code,
               a.summary          as summary,
               a.add_info         as add_info,
               a.bank_serial_no   as bank_serial_no,
               a.GATHERING_BANK as GATHERING_BANK,
               a.electro_money_id as electro_money_id
               from T_FI_BANK_MSG a left join T_FI_MONEY_SEND b
                on a.electro_money_id = b.electro_money_id
               where 1=1
       ) C
    
 where 1=1");
            if (dicParam.ContainsKey("account_no") && dicParam["account_no"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["account_no"], "C.account_no", 600));
            }
            parser.Like("recipient_name", "AND C.recipient_name LIKE @recipient_name")
           .Sql("S_AMOUNT", "AND C.amount>=@S_AMOUNT")
           .Sql("E_AMOUNT", "AND C.amount<=@E_AMOUNT")
           .Like("system_code", "AND C.system_code LIKE @system_code")
           .Sql("S_TIME", " AND C.deal_date >= TO_DATE(@S_TIME, 'YYYY-MM-DD') ")
           .Sql("E_TIME", " AND C.deal_date < TO_DATE(@E_TIME, 'YYYY-MM-DD')+1 ");
            // Returns every matching row without paging.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询主机公司账户
        /// @BANK_NAME ：银行名称
        /// @COMPANY_NAME：公司名称
        /// @ACCOUNT：主机公司账户
        /// @PV_COMP_CODE: 选定的公司
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuereyHostAccount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // IS_ENABLE<>'2' also excludes rows whose IS_ENABLE is null, since a comparison with
            // null is never true in SQL.
            parser.Sql(@"select t.host_bank_name,
       t.host_account_name,
       t.host_account,
       t.TOPORGNO,
       t.IS_ENABLE
  from VE.T_VE_BU_HOST_ACCOUNTNO t 
  WHERE 1=1 AND T.IS_ENABLE<>'2' ")
            .Like("BANK_NAME", "AND T.host_bank_name LIKE @BANK_NAME")
            .Like("COMPANY_NAME", "AND T.host_account_name LIKE @COMPANY_NAME")
            .Like("ACCOUNT", "AND T.host_account LIKE @ACCOUNT")
            .Sql("PV_COMP_CODE", "AND T.TOPORGNO=@PV_COMP_CODE");
            return parser.Query(dicParam);
        }


    }
}
