/*
 * Disables or deletes dealer fund-posting records and lists posted and draft records, building
 * every statement with SqlQueryParser. DelDlrAmountRecort picks a path from the BRAND entry. The
 * default path disables each comma-listed record in the posting-info table, or else in its draft
 * table, matching on a per-record concurrency ID. The "INFI" path deletes rows from an
 * organization account table for each change ID. Both paths run on the caller's transaction and
 * throw ConcurrencyException for a record that changes nothing. QueryRecortDlrAccount_PA joins
 * enabled info rows and enabled draft rows with UNION ALL, adds a filter to both halves for each
 * non-empty condition entry, and binds the condition dictionary itself as parameters; both methods
 * write back into the dictionary they receive.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.Tools;
using EVRILIO.CacheData;
using EVRILIO.DataAccess.Common;




namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 专营店资金账管理
    /// </summary>
    public partial class DDLRCashEnter 
    {
 

        /// <summary>
        /// 删除专营店资金账(上账记录表)
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">dicParam["BRAND"]品牌，dicParam["DLR_ACCOUNT_R_ID"]记录ID</param>
        /// <returns>大于0删除成功</returns>
        public int DelDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Every statement below runs on this transaction, so a null one is rejected before any
            // SQL is issued, reported as a ConcurrencyException rather than an argument error.
            if (tran == null)
            {
                throw new ConcurrencyException("事物为空！");
            }
            //删除专营店导入资金账
            string brand = "this";
            // Only an exact, case-sensitive "INFI" in BRAND selects the second path; a missing key
            // or any other value keeps the default path.
            if (dicParam.ContainsKey("BRAND") && dicParam["BRAND"] == "INFI")
            {
                brand = "infi";
            }
            // Holds the affected-row count of the last statement run; it stays 0 when the ID list
            // has no non-empty entry, e.g. an empty DLR_ACCOUNT_R_ID splits into one empty entry
            // that is skipped.
            int result = 0;//0更新没有成功，其它则更新成功

            string[] strID, strControlID;
            #region 默认品牌
            if (brand == "this")
            {
                strID = dicParam["DLR_ACCOUNT_R_ID"].Split(',');
                // Both lists are split before the loop overwrites UPDATE_CONTROL_ID, so the array
                // keeps every control ID while the dictionary entry is replaced per record. The
                // control list needs an entry at every index the ID list reaches, or indexing it
                // throws.
                strControlID = dicParam["UPDATE_CONTROL_ID"].Split(',');


                for (int i = 0; i < strID.Length; i++)
                {
                    // Empty entries from leading, trailing or doubled commas are skipped, but the
                    // shared index keeps advancing, so positions stay paired: IDs "A,,B" with
                    // control IDs "1,2,3" process A with 1 and B with 3.
                    if (string.IsNullOrEmpty(strID[i]))
                    {
                        continue;
                    }
                    // The caller's dictionary is reused as the parameter source and written in
                    // place, so after the call it holds the last processed record's ID and control
                    // ID.
                    dicParam["DLR_ACCOUNT_R_INFO_ID"] = strID[i];
                    dicParam["UPDATE_CONTROL_ID"] = strControlID[i];
                    // A soft delete: the row stays in the table with IS_ENABLE set to '0'.
                    // Matching UPDATE_CONTROL_ID as well means a row whose concurrency value
                    // differs from the supplied one matches nothing.
                    string sql = @"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO INFO
                           SET INFO.IS_ENABLE = '0' /*是否可用*/
                         WHERE INFO.DLR_ACCOUNT_R_INFO_ID = @DLR_ACCOUNT_R_INFO_ID /*ID*/
                           AND INFO.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发ID*/";
                    result = SqlQueryParser.Update(sql, dicParam, tran, new string[] { "DLR_ACCOUNT_R_INFO_ID", "UPDATE_CONTROL_ID" });
                    // Exactly one row is expected. Any other count, including 0 when the ID
                    // belongs to a draft or the control ID no longer matches, falls through to the
                    // draft table, whose own key column is compared with the same ID parameter.
                    if (result != 1)
                    {
                        string sql_draft = @"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT RAFT
                               SET RAFT.IS_ENABLE = '0'
                             WHERE RAFT.DLR_ACCOUNT_R_DRAFT_ID = @DLR_ACCOUNT_R_INFO_ID
                               AND RAFT.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                        //删除草稿表
                        result = SqlQueryParser.Update(sql_draft, dicParam, tran, new string[] { "DLR_ACCOUNT_R_INFO_ID", "UPDATE_CONTROL_ID" });
                        // If neither table had exactly one match, the loop stops here; statements
                        // already run for earlier IDs remain in the transaction for the caller to
                        // commit or roll back.
                        if (result != 1)
                        {
                            throw new ConcurrencyException("删除上账表信息失败！");
                        }
                    }
                }
            }
            #endregion

            #region 其他品牌
            else
            {
                //上账类型 证券转入A IN_A, 转账C DFRIND_C , 转账B TRANSFOR_B , 调整 ADJUST , 贷项通知C CRD_C , 应收账款保险金 INS_AMOUNT , 贷项通知A CRD_A , 贷项通知B CRD_B ,应收账款进口车资金 ARC
                strID = dicParam["CHANGEID"].Split(',');
                // The same skip-empty loop over the CHANGEID list; each pass writes one ID back
                // into dicParam["CHANGEID"], so the original list is no longer in the dictionary
                // after the call.
                for (int i = 0; i < strID.Length; i++)
                {
                    if (string.IsNullOrEmpty(strID[i]))
                    {
                        continue;
                    }
                    dicParam["CHANGEID"] = strID[i];
                    // A new builder for each ID, so each DELETE is built only from this pass's
                    // fragments.
                    SqlQueryParser sqlbuider = new SqlQueryParser();
                    // A physical delete restricted to rows with AUSTATUS and STATUS both '1' and
                    // an OPERTYPE in the listed set; rows of other types or states under the same
                    // change ID are left in place. The CHANGEID condition goes through the keyed
                    // overload and binds the single ID set above.
                    sqlbuider.Sql(@"DELETE T_VORG_DEALERACCOUNT_R A
                             WHERE 1 = 1
                               AND A.AUSTATUS = '1'
                               AND A.STATUS = '1'
                               AND A.OPERTYPE IN
                                   ('IN_A', 'CRD_A', 'CRD_B', 'ADJUST', 'CRD_C', 'DNAF_A', 'CRD_D') ")
                        .Sql("CHANGEID", " AND CHANGEID=@CHANGEID");
                    result = sqlbuider.Update(dicParam, tran);
                    // Unlike the default path, any positive count is accepted, so one change ID
                    // may remove several rows; zero matches throws with no message.
                    if (!(result > 0))
                    {
                        throw new ConcurrencyException();
                    }
                }
            }
            #endregion
            // Returns the count from the last processed ID only, not a total: three IDs on the
            // default path return 1.
            return result;
        }

           /// <summary>
        /// 根据条件取得上账管理
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dic">查询条件字典</param>
        /// <returns>上账记录及上账草稿记录</returns>
        public DataTable QueryRecortDlrAccount_PA(DbTransaction tran, IDictionary<string, string> dic)
        {
            DataTable dt = null;
            IDictionary<string, string> paramDic = new Dictionary<string, string>();
            SqlQueryParser sqlbuider = new SqlQueryParser();
            // First half of a UNION ALL over enabled posting-info rows. Its columns must match the
            // draft half in count and order, which is why ticket columns this table lacks are
            // filled with '' constants. The combined result takes its column names from this half,
            // so the draft half's DLR_ACCOUNT_R_IDD surfaces as DLR_ACCOUNT_R_ID. WHERE 1=1 lets
            // every later filter start with AND. The account-name subquery is added through the
            // MODEL_NAME-keyed overload and reads @MODEL_NAME.
            sqlbuider.Sql(@"SELECT R.DLR_ACCOUNT_R_INFO_ID AS DLR_ACCOUNT_R_ID, /*记录ID*/
                  R.DLR_ID,/*专营店ID*/
                  R.DLR_ACCOUNT,    /*专营店转出账户*/
                  R.CREATOR,    /*创建人*/
                  R.CREATED_DATE,   /*创建时间*/
                  R.PURCASH_TYPE_ID,/*资金ID*/ 
                  R.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,   /*账户编码*/")
                .Sql("MODEL_NAME", @"                (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME=@MODEL_NAME AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,/*账户*/")
                .Sql(@"    (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0139' AND P.LOOKUP_VALUE_CODE=R.PV_BANK) AS PV_BANK_NAME,   /*到款银行名称*/
                    (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0141' AND P.LOOKUP_VALUE_CODE=R.AUDIT_STATUS) AS AUDIT_STATUS_NAME,   /*审核状态名称*/
                    (SELECT S.PURCASH_TYPE_NAME FROM(
                             SELECT
                              P.PURCASH_TYPE_ID,  /*资金类型ID*/
                              PURCASH_TYPE_NAME    /*资金类型名称*/
                              FROM T_VE_DB_PURCASH_TYPE P 
                              WHERE 1=1
                              AND IS_ENABLE='1'
                              AND  FUND_GROUP IN ('1','2','4')
                              UNION
                              SELECT
                              E.LOOKUP_VALUE_CODE AS  PURCASH_TYPE_ID,    /*值编码*/
                              LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME     /*值名称*/
                              FROM T_CYVATRA_LOOKUP_VALUE E 
                              WHERE LOOKUP_TYPE_CODE='VE0173'
                              AND IS_ENABLE='1'
                            ) S
                   WHERE S.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) AS PURCASH_TYPE_ID_NAME,/*资金名称*/
                  R.BUSINESS_TYPE, /*操作类型*/
                  (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0032' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_TYPE) BUSINESS_TYPE_NAME, /*操作类型名称*/               
                 BUSINESS_CLASS,/*明细类别*/
                 (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0036' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS) BUSINESS_CLASS_NAME,/*明细类别名称*/
                  R.TRAN_AMOUNT,/*金额*/ 
                  TO_CHAR( R.BUSINESS_DATE,'YYYY-MM-DD') AS BUSINESS_DATE, /*日期*/
                  R.REMARK, /*备注*/
                  R.PV_BANK, /*到账银行*/
                  R.PV_ACCOUNT, /*到账账号*/
                  R.BANK_NUMBER, /*银行流水号*/
                  (SELECT D.DLR_SHORT_NAME FROM  T_MDM_ORG_DLR D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
                 '' AS   OUT_TICKET_BANK,/*出票银行*/
                 '' AS TICKET_NO, /*汇票号码*/
                 '' AS RECEIVE_TICKET_DATE,/*收票日期*/
                 '' AS OUT_TICKET_DATE, /*出票日期*/
                 '' AS END_TICKET_DATE, /*到期日*/
                 '' AS IS_OUT_TICKET_MAN, /*是否出票人*/
                 '' AS IS_OUT_TICKET_MAN_NAME,/*是否出票人名称*/
                 '' AS TICKET_TYPE,/*票据类型*/
                 '' AS TICKET_TYPE_NAME, /*票据类型名称*/
                 OFFSETSTATUS,/*冲销标示*/
                 DECODE(OFFSETSTATUS,'0','正常','1','冲销','') OFFSETSTATUS_NAME, /*冲销标示名称*/
                 AUDIT_STATUS,/*审核状态*/
                 CYVATRA.F_DB_GETLOOKVALUE('VE0141',R.AUDIT_STATUS,'') AUDIT_STATUS_NAME,/*审核状态名称*/
                 MODEL_NAME,/*模块名称*/
                 CASE MODEL_NAME WHEN 'VE' THEN '整车' WHEN 'PA' THEN '备件' END AS MODEL_NAME_CN,
                 f_cyvatra_get_empname_by_userid(CREATOR) CREATOR,
                 UPDATE_CONTROL_ID /*并发控制字段*/ 
                 ,''   IS_OPEN_COMP   /*出票人*/ 
                 FROM T_VE_BU_DLR_ACCOUNT_R_INFO  R
                 WHERE 1=1 AND R.IS_ENABLE='1'
                 ");
            // Filters from here to the UNION apply only to the info half; the draft half repeats
            // most of them below, so a filter meant for both halves has to be added in both
            // places.
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                // The trimmed value is written back into dic, which is also the parameter source
                // for the query, so @DLR_ID binds the trimmed ID in both halves.
                dic["DLR_ID"] = dic["DLR_ID"].ToString().Trim();
                // A leading single quote marks a quoted list, which is passed to InStringCondition
                // and concatenated into an IN clause; otherwise one ID is bound as @DLR_ID.
                if (dic["DLR_ID"].Substring(0, 1) == "'")
                {
                    sqlbuider.Sql(" AND R.DLR_ID IN (" + InStringCondition(dic["DLR_ID"].ToString()) + ")");
                }
                else
                {
                    sqlbuider.Sql("DLR_ID", " AND R.DLR_ID = @DLR_ID");
                }
            }
            if (dic.ContainsKey("BUSINESS_TYPE") && dic["BUSINESS_TYPE"].ToString() != "")
            {
                sqlbuider.Sql("BUSINESS_TYPE", "  AND R.BUSINESS_TYPE =@BUSINESS_TYPE");
                paramDic.Add("BUSINESS_TYPE", dic["BUSINESS_TYPE"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_CLASS") && dic["BUSINESS_CLASS"].ToString() != "")
            {
                sqlbuider.Sql("BUSINESS_CLASS", " AND R.BUSINESS_CLASS=@BUSINESS_CLASS ");
                paramDic.Add("BUSINESS_CLASS", dic["BUSINESS_CLASS"].ToString());
            }
            if (dic.ContainsKey("AUDIT_STATUS") && dic["AUDIT_STATUS"].ToString() != "")
            {
                // Audit status is always treated as a list and concatenated through
                // InStringCondition instead of being bound as a parameter.
                sqlbuider.Sql(" AND R.AUDIT_STATUS IN (" + InStringCondition(dic["AUDIT_STATUS"].ToString()) + ")");
            }
            if (dic.ContainsKey("DLR_ACCOUNT_R_INFO_ID") && dic["DLR_ACCOUNT_R_INFO_ID"].ToString() != "")
            {
                sqlbuider.Sql("DLR_ACCOUNT_R_INFO_ID", " AND R.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_INFO_ID ");
                paramDic.Add("DLR_ACCOUNT_R_INFO_ID", dic["DLR_ACCOUNT_R_INFO_ID"].ToString());
            }
            // The MODEL_NAME entry feeds both this filter and the account-name subquery in the
            // select list of each half.
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                sqlbuider.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ");
                paramDic.Add("MODEL_NAME", dic["MODEL_NAME"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                // Lower bound on the business date, inclusive, parsed in YYYY-MM-DD form.
                sqlbuider.Sql("BUSINESS_DATE_BEG"," AND R.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ");
                paramDic.Add("BUSINESS_DATE_BEG", dic["BUSINESS_DATE_BEG"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                // Adding one day to the parsed end date and comparing with < keeps every time of
                // day on the end date: a row at 23:59 on that day matches, one at midnight of the
                // next day does not.
                sqlbuider.Sql("BUSINESS_DATE_END"," AND R.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ");
                paramDic.Add("BUSINESS_DATE_END", dic["BUSINESS_DATE_END"].ToString());
            }
            if (dic.ContainsKey("TICKET_BEG") && dic["TICKET_BEG"].ToString() != "")
            {
                    // These two entries bound TRAN_AMOUNT as a half-open range: with TICKET_BEG
                    // 100 and TICKET_END 200, an amount of 100 matches and 200 does not.
                    sqlbuider.Sql("TICKET_BEG"," AND R.TRAN_AMOUNT>= @TICKET_BEG "); 
                    paramDic.Add("TICKET_BEG",dic["TICKET_BEG"].ToString());
            }
            if (dic.ContainsKey("TICKET_END") && dic["TICKET_END"].ToString() != "")
            {
                    sqlbuider.Sql("TICKET_END"," AND R.TRAN_AMOUNT< @TICKET_END "); 
                    paramDic.Add("TICKET_END",dic["TICKET_END"].ToString());
            }
            if (dic.ContainsKey("PV_BANK") && dic["PV_BANK"].ToString() != "")
            {
                // Receiving bank, receiving account, dealer account and bank number are added
                // through the builder's Like method with a LIKE comparison rather than equality.
                sqlbuider.Like("PV_BANK", @" AND R.PV_BANK LIKE @PV_BANK ");
                paramDic.Add("PV_BANK", dic["PV_BANK"].ToString());
            }
            if (dic.ContainsKey("PV_ACCOUNT") && dic["PV_ACCOUNT"].ToString() != "")
            {
                sqlbuider.Like("PV_ACCOUNT", @" AND R.PV_ACCOUNT LIKE @PV_ACCOUNT");
                paramDic.Add("PV_ACCOUNT", dic["PV_ACCOUNT"].ToString());
            }
            if (dic.ContainsKey("DLR_ACCOUNT") && dic["DLR_ACCOUNT"].ToString() != "")
            {
                sqlbuider.Like("DLR_ACCOUNT", @" AND R.DLR_ACCOUNT LIKE @DLR_ACCOUNT");
                paramDic.Add("DLR_ACCOUNT", dic["DLR_ACCOUNT"].ToString());
            }
            if (dic.ContainsKey("BANK_NUMBER") && dic["BANK_NUMBER"].ToString() != "")
            {
                sqlbuider.Like("BANK_NUMBER", @" AND R.BANK_NUMBER LIKE @BANK_NUMBER");
                paramDic.Add("BANK_NUMBER",dic["BANK_NUMBER"].ToString());
            }
            // Returns only rows whose concurrency value equals the one supplied.
            if (dic.ContainsKey("UPDATE_CONTROL_ID") && dic["UPDATE_CONTROL_ID"].ToString() != "")
            {
                sqlbuider.Sql("UPDATE_CONTROL_ID", " AND R.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                paramDic.Add("UPDATE_CONTROL_ID", dic["UPDATE_CONTROL_ID"].ToString());
            }
            if (dic.ContainsKey("PURCASH_TYPE_ID") && dic["PURCASH_TYPE_ID"].ToString() != "")
            {
                sqlbuider.Sql("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID");
                paramDic.Add("PURCASH_TYPE_ID", dic["PURCASH_TYPE_ID"].ToString());
            }
            if (dic.ContainsKey("DLR_ACCOUNT_CODE") && dic["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                // The code entry is compared with CAR_BRAND_CODE, the column the select list
                // exposes under the alias DLR_ACCOUNT_CODE.
                sqlbuider.Sql("DLR_ACCOUNT_CODE", " AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE");
                paramDic.Add("DLR_ACCOUNT_CODE", dic["DLR_ACCOUNT_CODE"].ToString());
            }

            #region 上账草稿表
            //start 上账草稿
            sqlbuider.Sql(@"    UNION ALL 
              SELECT DLR_ACCOUNT_R_DRAFT_ID AS DLR_ACCOUNT_R_IDD, /*记录ID*/
                                        DLR_ID, /*专营店ID*/
                                        R.DLR_ACCOUNT,    /*专营店转出账户*/
                                        R.CREATOR,    /*创建人*/
                                        R.CREATED_DATE,   /*创建时间*/
                                        PURCASH_TYPE_ID, /*资金ID*/ 
                                        CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,   /*账户编码*/
                        ")
      .Sql("MODEL_NAME", @"          (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME=@MODEL_NAME AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,/*账户*/")
                        .Sql(@"              (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0139' AND P.LOOKUP_VALUE_CODE=R.PV_BANK) AS PV_BANK_NAME,   /*到款银行名称*/
                                        (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0141' AND P.LOOKUP_VALUE_CODE=R.AUDIT_STATUS) AS AUDIT_STATUS_NAME,   /*审核状态名称*/
                                     
                                           (SELECT S.PURCASH_TYPE_NAME FROM(
                                                     SELECT
                                                      P.PURCASH_TYPE_ID,  /*资金类型ID*/
                                                      PURCASH_TYPE_NAME    /*资金类型名称*/
                                                      FROM T_VE_DB_PURCASH_TYPE P 
                                                      WHERE 1=1
                                                      AND IS_ENABLE='1'
                                                      AND  FUND_GROUP IN ('1','2','4')
                                                      UNION
                                                      SELECT
                                                      E.LOOKUP_VALUE_CODE AS  PURCASH_TYPE_ID,    /*值编码*/
                                                      LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME     /*值名称*/
                                                      FROM T_CYVATRA_LOOKUP_VALUE E 
                                                      WHERE LOOKUP_TYPE_CODE='VE0173'
                                                      AND IS_ENABLE='1'
                                                    ) S
                                         WHERE S.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) AS PURCASH_TYPE_ID_NAME,/*资金名称*/
                                        BUSINESS_TYPE, /*操作类型*/
                                        (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0032' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_TYPE) BUSINESS_TYPE_NAME, /*操作类型名称*/               
                                        BUSINESS_CLASS,/*明细类别*/
                                         (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0036' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS) BUSINESS_CLASS_NAME,/*明细类别名称*/                
                                        TRAN_AMOUNT, /*金额*/ 
                                        TO_CHAR(BUSINESS_DATE,'YYYY-MM-DD') AS BUSINESS_DATE, /*日期*/
                                        REMARK, /*备注*/
                                        PV_BANK, /*到账银行*/
                                        PV_ACCOUNT, /*到账账号*/
                                        BANK_NUMBER, /*银行流水号*/
                                         (SELECT D.DLR_SHORT_NAME FROM  T_MDM_ORG_DLR D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
                                        OUT_TICKET_BANK, /*出票银行*/
                                        TICKET_NO,/*汇票号码*/ 
                                        TO_CHAR(RECEIVE_TICKET_DATE,'YYYY-MM-DD') RECEIVE_TICKET_DATE,/*收票日期*/ 
                                        TO_CHAR(OUT_TICKET_DATE,'YYYY-MM-DD') OUT_TICKET_DATE, /*出票日期*/
                                        TO_CHAR(END_TICKET_DATE,'YYYY-MM-DD')  END_TICKET_DATE, /*到期日*/
                                        IS_OUT_TICKET_MAN,  /*是否出票人*/
                                        DECODE(IS_OUT_TICKET_MAN,'1','是','否') IS_OUT_TICKET_MAN_NAME,/*是否出票人名称*/
                                        TICKET_TYPE,/*票据类型*/
                                        CYVATRA.F_DB_GETLOOKVALUE('VE0143',TICKET_TYPE,'') TICKET_TYPE_NAME, /*票据类型名称,电子票据或纸质票据*/ 
                                        OFFSETSTATUS, /*冲销标示*/
                                        DECODE(OFFSETSTATUS,'0','正常','1','冲销','') OFFSETSTATUS_NAME,/*冲销标示名称*/
                                        AUDIT_STATUS,/*审核状态*/
                                        CYVATRA.F_DB_GETLOOKVALUE('VE0141',R.AUDIT_STATUS,'') AUDIT_STATUS_NAME,/*审核状态名称*/                
                                        MODEL_NAME,/*模块名称*/
                                        CASE MODEL_NAME WHEN 'VE' THEN '整车' WHEN 'PA' THEN '备件' END AS MODEL_NAME_CN,
                                        F_CYVATRA_GET_EMPNAME_BY_USERID(CREATOR) CREATOR,
                                        UPDATE_CONTROL_ID /*并发控制字段*/ 
                                        ,DLR_NAME   IS_OPEN_COMP   /*出票人*/ 
                                        FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT  R   
                                        WHERE 1=1 AND R.IS_ENABLE='1'
                        ");

            // Draft-half filters. Here the dealer filter always goes through InStringCondition
            // into an IN clause, without the single-quote test used in the info half.
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                sqlbuider.Sql(" AND R.DLR_ID IN (" + InStringCondition(dic["DLR_ID"].ToString()) + ")");
            }
            if (dic.ContainsKey("BUSINESS_TYPE") && dic["BUSINESS_TYPE"].ToString() != "")
            {
                sqlbuider.Sql("BUSINESS_TYPE", "  AND R.BUSINESS_TYPE =@BUSINESS_TYPE");
            }
            if (dic.ContainsKey("BUSINESS_CLASS") && dic["BUSINESS_CLASS"].ToString() != "")
            {
                sqlbuider.Sql("BUSINESS_CLASS", " AND R.BUSINESS_CLASS=@BUSINESS_CLASS ");
            }
            if (dic.ContainsKey("AUDIT_STATUS") && dic["AUDIT_STATUS"].ToString() != "")
            {
                sqlbuider.Sql(" AND R.AUDIT_STATUS IN (" + InStringCondition(dic["AUDIT_STATUS"].ToString()) + ")");
            }
            if (dic.ContainsKey("DLR_ACCOUNT_R_INFO_ID") && dic["DLR_ACCOUNT_R_INFO_ID"].ToString() != "")
            {
                // The same DLR_ACCOUNT_R_INFO_ID value is compared with the draft table's own key,
                // so one ID can match a row in either half.
                sqlbuider.Sql("DLR_ACCOUNT_R_INFO_ID", " AND R.DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_INFO_ID ");
            }
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                sqlbuider.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ");
            }
            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                sqlbuider.Sql("BUSINESS_DATE_BEG", " AND R.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ");
            }
            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                sqlbuider.Sql("BUSINESS_DATE_END", " AND R.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ");
            }
            if (dic.ContainsKey("TICKET_BEG") && dic["TICKET_BEG"].ToString() != "")
            {
                   sqlbuider.Sql("TICKET_BEG"," AND R.TRAN_AMOUNT>= @TICKET_BEG ");
            }
            if (dic.ContainsKey("TICKET_END") && dic["TICKET_END"].ToString() != "")
            {
                   sqlbuider.Sql("TICKET_END"," AND R.TRAN_AMOUNT< @TICKET_END ");
            }
            if (dic.ContainsKey("PV_BANK") && dic["PV_BANK"].ToString() != "")
            {
                   // In this half the receiving bank is compared with equality through Sql, not
                   // through Like as in the info half.
                   sqlbuider.Sql("PV_BANK"," AND R.PV_BANK=@PV_BANK ");
            }
            if (dic.ContainsKey("OUT_TICKET_DATE") && dic["OUT_TICKET_DATE"].ToString() != "")
            {
                // Ticket dates, ticket number and issuing bank are filtered only in this half,
                // since only draft rows carry ticket data; supplying them narrows the draft rows
                // while info rows are still returned under the other filters. Rows with no issue
                // date are excluded, and the supplied date is an inclusive lower bound.
                sqlbuider.Sql("OUT_TICKET_DATE", " AND R.OUT_TICKET_DATE  IS NOT NULL  AND  R.OUT_TICKET_DATE >=TO_DATE(@OUT_TICKET_DATE,'YYYY-MM-DD') ");
                paramDic.Add("OUT_TICKET_DATE", dic["OUT_TICKET_DATE"].ToString());
            }
            if (dic.ContainsKey("END_TICKET_DATE") && dic["END_TICKET_DATE"].ToString() != "")
            {
                // Inclusive upper bound on the ticket due date; rows with no due date are
                // excluded.
                sqlbuider.Sql("END_TICKET_DATE", " AND R.END_TICKET_DATE   IS NOT NULL AND  R.END_TICKET_DATE<= TO_DATE(@END_TICKET_DATE,'YYYY-MM-DD')");
                paramDic.Add("END_TICKET_DATE", dic["END_TICKET_DATE"].ToString());
            }
            if (dic.ContainsKey("PV_ACCOUNT") && dic["PV_ACCOUNT"].ToString() != "")
            {
                   sqlbuider.Like("PV_ACCOUNT"," AND R.PV_ACCOUNT LIKE @PV_ACCOUNT");
            }
            if (dic.ContainsKey("DLR_ACCOUNT") && dic["DLR_ACCOUNT"].ToString() != "")
            {
                   sqlbuider.Like("DLR_ACCOUNT"," AND R.DLR_ACCOUNT LIKE @DLR_ACCOUNT");
            }
            if (dic.ContainsKey("BANK_NUMBER") && dic["BANK_NUMBER"].ToString() != "")
            {
                   sqlbuider.Like("BANK_NUMBER"," AND R.BANK_NUMBER LIKE @BANK_NUMBER");
            }
            if (dic.ContainsKey("TICKET_NO") && dic["TICKET_NO"].ToString() != "")
            {
                   sqlbuider.Like("TICKET_NO"," AND R.TICKET_NO LIKE @TICKET_NO");
                   paramDic.Add("TICKET_NO", dic["TICKET_NO"].ToString());
            }
            if (dic.ContainsKey("OUT_TICKET_BANK") && dic["OUT_TICKET_BANK"].ToString() != "")
            {
                   sqlbuider.Like("OUT_TICKET_BANK"," AND R.OUT_TICKET_BANK LIKE @OUT_TICKET_BANK");
                   paramDic.Add("OUT_TICKET_BANK", dic["OUT_TICKET_BANK"].ToString());
            }
            if (dic.ContainsKey("UPDATE_CONTROL_ID") && dic["UPDATE_CONTROL_ID"].ToString() != "")
            {
                   sqlbuider.Sql("UPDATE_CONTROL_ID"," AND R.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            }
            if (dic.ContainsKey("PURCASH_TYPE_ID") && dic["PURCASH_TYPE_ID"].ToString() != "")
            {
                   sqlbuider.Sql("PURCASH_TYPE_ID"," AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID");
            }
            if (dic.ContainsKey("DLR_ACCOUNT_CODE") && dic["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                   sqlbuider.Sql("DLR_ACCOUNT_CODE"," AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE");
            }
            if (dic.ContainsKey("RECEIVE_TICKET_DATE") && dic["RECEIVE_TICKET_DATE"].ToString() != "")
            {
                // The unqualified column here is the draft table's RECEIVE_TICKET_DATE, used as an
                // inclusive lower bound.
                sqlbuider.Sql("RECEIVE_TICKET_DATE", " AND RECEIVE_TICKET_DATE>=TO_DATE(@RECEIVE_TICKET_DATE,'YYYY-MM-DD') ");
                paramDic.Add("RECEIVE_TICKET_DATE", dic["RECEIVE_TICKET_DATE"].ToString());
            }
            //end 上账草稿
            #endregion

            sqlbuider.Sql("    ORDER BY  CREATED_DATE DESC");
            // The ORDER BY appended just above follows the whole UNION ALL, so info and draft rows
            // are interleaved, newest CREATED_DATE first. Parameters are bound from dic, the
            // caller's condition dictionary, and the query runs with a null transaction when none
            // is given.
            if (tran == null)
            {
                 dt = sqlbuider.Query(dic, null);
            }
            else
            {
                 dt = sqlbuider.Query(dic, tran);
            }
            return dt;
        }
    }
}
