/*
 * Reads dealer account income and expense rows by merging records from T_VE_BU_DLR_ACCOUNT_R_INFO
 * with drafts from T_VE_BU_DLR_ACCOUNT_R_DRAFT into one DataTable, and separately lists enabled
 * VE-module fund accounts per dealer. QueryRecortDlrAccountDraftAduit builds a single UNION ALL
 * statement piece by piece in an EVRILIO.Tools.SqlQueryParser. It appends the same filter keys
 * from the caller's dictionary to each half and then runs the statement with Query. Both halves
 * must keep an identical column list in the same order, so ticket columns that only drafts carry
 * are padded with empty strings on the record side. Query_ACCOUNT_CODE is a standalone fixed join
 * with no filters of its own.
 */
using System.Collections.Generic;
using System.Data;
using System;
namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 车厂专营店获取账户收支明细草稿信息
        /// </summary>
        /// <param name="tran">数据连接</param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryRecortDlrAccountDraftAduit(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dic)
        {
            DataTable dtb = null;
            // dicParam gathers filter values by key. The draft half below repeats most filters but
            // only Adds keys that the first half never added, because Dictionary.Add throws
            // ArgumentException when a key is already present; adding MODEL_NAME a second time,
            // for example, would throw whenever that filter is set.
            System.Collections.Generic.IDictionary<string, string> dicParam = new System.Collections.Generic.Dictionary<string, string>();
            // One parser instance accumulates every fragment in call order, so the appends must
            // run in this sequence: first-half columns, first-half WHERE clauses, UNION ALL,
            // second-half columns, second-half WHERE clauses, then ORDER BY.
            EVRILIO.Tools.SqlQueryParser sqlQuery = new EVRILIO.Tools.SqlQueryParser();
            // First half: enabled rows of the record table. Column order here fixes the result's
            // column names and positions, which the draft half must mirror for UNION ALL to line
            // up; the record id is exposed as DLR_ACCOUNT_R_ID and the car brand code as
            // DLR_ACCOUNT_CODE.
            sqlQuery.Sql(@"SELECT R.DLR_ACCOUNT_R_INFO_ID AS DLR_ACCOUNT_R_ID, /*记录ID*/
                                          R.DLR_ID,/*专营店ID*/
                                          R.DLR_ACCOUNT,    /*专营店转出账户*/
                                          R.CREATOR,    /*创建人*/
                                          R.CREATED_DATE,   /*创建时间*/
                                          R.PURCASH_TYPE_ID,/*资金ID*/ 
                                          R.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,   /*账户编码*/
                        ");
            // The account display name is looked up by the row's brand code within the module
            // given by @MODEL_NAME, counting only enabled accounts; this fragment is handed to the
            // parser under the MODEL_NAME key.
            sqlQuery.Sql("MODEL_NAME", @"                  (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME=@MODEL_NAME AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,/*账户*/");
            // The fund type name comes from a union of enabled purchase fund types and enabled
            // VE0173 lookup values, matched on PURCASH_TYPE_ID; being a scalar subquery, it
            // expects at most one distinct name per id.
            sqlQuery.Sql(@"           
                                         (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0141' AND P.LOOKUP_VALUE_CODE=R.AUDIT_STATUS) AS AUDIT_STATUS_NAME,   /*审核状态名称*/
                                          (SELECT S.PURCASH_TYPE_NAME FROM(
                                                     SELECT
                                                      P.PURCASH_TYPE_ID,  /*资金类型ID*/
                                                      PURCASH_TYPE_NAME    /*资金类型名称*/
                                                      FROM T_VE_DB_PURCASH_TYPE P 
                                                      WHERE 1=1
                                                      AND IS_ENABLE='1'                                                    
                                                      UNION
                                                      SELECT
                                                      E.LOOKUP_VALUE_CODE AS  PURCASH_TYPE_ID,    /*值编码*/
                                                      LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME     /*值名称*/
                                                      FROM T_CYVATRA_LOOKUP_VALUE E 
                                                      WHERE LOOKUP_TYPE_CODE='VE0173'
                                                      AND IS_ENABLE='1'
                                                    ) S
                                           WHERE S.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) AS PURCASH_TYPE_ID_NAME,/*资金名称*/
                                           BUSINESS_CLASS,/*明细类别*/
                                          R.BUSINESS_TYPE, /*操作类型*/");
            // Only the exact value VE selects the F_DB_GETLOOKVALUE calls on VE0137 and VE0138;
            // any other MODEL_NAME, or a missing key, falls to the PA0032 and PA0036 lookup
            // subqueries. Both branches emit BUSINESS_TYPE_NAME and BUSINESS_CLASS_NAME, so the
            // column count is the same either way.
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString().Equals("VE"))
            {
                sqlQuery.Sql(@"   CYVATRA.F_DB_GETLOOKVALUE('VE0137',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*操作类型名称*/    ");
                sqlQuery.Sql(@"    CYVATRA.F_DB_GETLOOKVALUE('VE0138',R.BUSINESS_CLASS,'') BUSINESS_CLASS_NAME,/*明细类别名称*/");
            }
            else
            {
                sqlQuery.Sql(@"   (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0032' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_TYPE) BUSINESS_TYPE_NAME, /*操作类型名称*/    ");
                sqlQuery.Sql(@"    (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0036' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS) BUSINESS_CLASS_NAME,/*明细类别名称*/");
            }

            // The record table supplies no bill of exchange data, so the nine ticket columns are
            // returned as empty strings to match the real ticket columns the draft half selects in
            // the same positions. MODEL_NAME_CN is null for modules other than VE and PA.
            sqlQuery.Sql(@"      R.TRAN_AMOUNT,/*金额*/ 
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
                                       
                                         F_CYVATRA_GET_EMPNAME_BY_USERID(CREATOR) CREATORNAME,
                                         UPDATE_CONTROL_ID /*并发控制字段*/ 
                                         ,''   IS_OPEN_COMP   /*出票人*/ 
                                         FROM T_VE_BU_DLR_ACCOUNT_R_INFO  R
                                         WHERE 1=1 AND R.IS_ENABLE='1'
                        ");
            // InStringCondition turns the DLR_ID text into the contents of an IN list, which is
            // concatenated into the SQL rather than bound as a parameter; AUDIT_STATUS and
            // BUSINESS_TYPE_CN below work the same way.
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                sqlQuery.Sql(" AND R.DLR_ID IN (" + InStringCondition(dic["DLR_ID"].ToString()) + ")");
            }
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                sqlQuery.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dic["MODEL_NAME"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_TYPE") && dic["BUSINESS_TYPE"].ToString() != "")
            {
                sqlQuery.Sql("BUSINESS_TYPE", "  AND R.BUSINESS_TYPE =@BUSINESS_TYPE");
                dicParam.Add("BUSINESS_TYPE", dic["BUSINESS_TYPE"].ToString());
            }
            // When BUSINESS_TYPE and BUSINESS_TYPE_CN are both given, the conditions are ANDed, so
            // a row must equal the single type and also appear in the list.
            if (dic.ContainsKey("BUSINESS_TYPE_CN") && dic["BUSINESS_TYPE_CN"].ToString() != "")
            {
                sqlQuery.Sql("  AND R.BUSINESS_TYPE  IN (" + InStringCondition(dic["BUSINESS_TYPE_CN"].ToString()) + ")");
            }

            if (dic.ContainsKey("BUSINESS_CLASS") && dic["BUSINESS_CLASS"].ToString() != "")
            {
                sqlQuery.Sql("BUSINESS_CLASS", " AND R.BUSINESS_CLASS=@BUSINESS_CLASS ");
                dicParam.Add("BUSINESS_CLASS", dic["BUSINESS_CLASS"].ToString());
            }
            if (dic.ContainsKey("AUDIT_STATUS") && dic["AUDIT_STATUS"].ToString() != "")
            {
                sqlQuery.Sql(" AND R.AUDIT_STATUS IN (" + InStringCondition(dic["AUDIT_STATUS"].ToString()) + ")");
            }
            // The id filter narrows this half to one record; the draft half reuses the same key
            // against the draft id, so one value is tested against both tables.
            if (dic.ContainsKey("DLR_ACCOUNT_R_INFO_ID") && dic["DLR_ACCOUNT_R_INFO_ID"].ToString() != "")
            {
                sqlQuery.Sql("DLR_ACCOUNT_R_INFO_ID", " AND R.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_INFO_ID ");
                dicParam.Add("DLR_ACCOUNT_R_INFO_ID", dic["DLR_ACCOUNT_R_INFO_ID"].ToString());
            }
            // Dates arrive as text in the YYYY-MM-DD pattern and are converted by TO_DATE in the
            // database. The start bound is inclusive from midnight of that day.
            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                sqlQuery.Sql("BUSINESS_DATE_BEG", " AND R.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ");
                dicParam.Add("BUSINESS_DATE_BEG", dic["BUSINESS_DATE_BEG"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                // Adding 1 to the Oracle date moves the bound to midnight of the following day, so
                // the end day is included in full: with end day D, a row dated D at any time of
                // day matches, while one at the midnight after D does not.
                sqlQuery.Sql("BUSINESS_DATE_END", " AND R.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("BUSINESS_DATE_END", dic["BUSINESS_DATE_END"].ToString());
            }
            if (dic.ContainsKey("TICKET_BEG") && dic["TICKET_BEG"].ToString() != "")
            {
                // The amount range is half-open: with TICKET_BEG 100 and TICKET_END 500, an amount
                // of 100 matches and 500 does not.
                sqlQuery.Sql("TICKET_BEG", " AND R.TRAN_AMOUNT>= @TICKET_BEG ");
                dicParam.Add("TICKET_BEG", dic["TICKET_BEG"].ToString());

            }
            if (dic.ContainsKey("TICKET_END") && dic["TICKET_END"].ToString() != "")
            {
                sqlQuery.Sql("TICKET_END", " AND R.TRAN_AMOUNT< @TICKET_END ");
                dicParam.Add("TICKET_END", dic["TICKET_END"].ToString());
            }
            if (dic.ContainsKey("PV_ACCOUNT") && dic["PV_ACCOUNT"].ToString() != "")
            {
                // The receiving account, dealer account and bank serial filters go through the
                // parser's Like method rather than Sql, producing a LIKE comparison against the
                // supplied value.
                sqlQuery.Like("PV_ACCOUNT", @" AND R.PV_ACCOUNT LIKE @PV_ACCOUNT");
                dicParam.Add("PV_ACCOUNT", dic["PV_ACCOUNT"].ToString());
            }
            if (dic.ContainsKey("DLR_ACCOUNT") && dic["DLR_ACCOUNT"].ToString() != "")
            {
                sqlQuery.Like("DLR_ACCOUNT", @" AND R.DLR_ACCOUNT LIKE @DLR_ACCOUNT");
                dicParam.Add("DLR_ACCOUNT", dic["DLR_ACCOUNT"].ToString());
            }
            if (dic.ContainsKey("BANK_NUMBER") && dic["BANK_NUMBER"].ToString() != "")
            {
                sqlQuery.Like("BANK_NUMBER", @" AND R.BANK_NUMBER LIKE @BANK_NUMBER");
                dicParam.Add("BANK_NUMBER", dic["BANK_NUMBER"].ToString());
            }
            // Matching on UPDATE_CONTROL_ID, the concurrency control field, returns a row only
            // while it still holds the given value.
            if (dic.ContainsKey("UPDATE_CONTROL_ID") && dic["UPDATE_CONTROL_ID"].ToString() != "")
            {
                sqlQuery.Sql("UPDATE_CONTROL_ID", " AND R.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                dicParam.Add("UPDATE_CONTROL_ID", dic["UPDATE_CONTROL_ID"].ToString());
            }
            if (dic.ContainsKey("PURCASH_TYPE_ID") && dic["PURCASH_TYPE_ID"].ToString() != "") //采购资金名称
            {
                sqlQuery.Sql("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID");
                dicParam.Add("PURCASH_TYPE_ID", dic["PURCASH_TYPE_ID"].ToString());
            }
            if (dic.ContainsKey("DLR_ACCOUNT_CODE") && dic["DLR_ACCOUNT_CODE"].ToString() != "") //转出账户
            {
                // The account code filter compares against CAR_BRAND_CODE, the column that the
                // SELECT exposes as DLR_ACCOUNT_CODE.
                sqlQuery.Sql("DLR_ACCOUNT_CODE", " AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE");
                dicParam.Add("DLR_ACCOUNT_CODE", dic["DLR_ACCOUNT_CODE"].ToString());

            }


            // Ticket issue and due dates exist only on drafts, so either filter adds the
            // always-false 1=2 to this half, leaving only draft rows in the result; the real date
            // conditions are added in the draft half.
            if (dic.ContainsKey("OUT_TICKET_DATE") && dic["OUT_TICKET_DATE"].ToString() != "")
            {
                sqlQuery.Sql(@"  AND 1=2 ");
            }
            if (dic.ContainsKey("END_TICKET_DATE") && dic["END_TICKET_DATE"].ToString() != "")
            {
                sqlQuery.Sql(@"  AND 1=2");
            }
            // Only the presence of the PV_BANK key is checked here, so an empty value still adds
            // the equality to this half, while the draft half requires a non-empty value.
            if (dic.ContainsKey("PV_BANK"))     //专营店银行下拉
            {
                sqlQuery.Sql("PV_BANK", " AND R.PV_BANK = @PV_BANK ");
                dicParam.Add("PV_BANK", dic["PV_BANK"].ToString());
            }

            // Second half: enabled draft rows. UNION ALL keeps duplicates and takes column names
            // from the first half, so the DLR_ACCOUNT_R_IDD alias here still surfaces as
            // DLR_ACCOUNT_R_ID in the DataTable.
            sqlQuery.Sql(@" UNION ALL
                SELECT DLR_ACCOUNT_R_DRAFT_ID AS DLR_ACCOUNT_R_IDD, /*记录ID*/
                DLR_ID, /*专营店ID*/
                R.DLR_ACCOUNT,    /*专营店转出账户*/
                R.CREATOR,    /*创建人*/
                R.CREATED_DATE,   /*创建时间*/
                PURCASH_TYPE_ID, /*资金ID*/ 
                CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,   /*账户编码*/  ");
            sqlQuery.Sql("MODEL_NAME", @"      (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME=@MODEL_NAME AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,/*账户*/");
            // Unlike the first half, the purchase fund types considered for the name lookup here
            // are limited to FUND_GROUP values 1, 2 and 4.
            sqlQuery.Sql(@" (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0141' AND P.LOOKUP_VALUE_CODE=R.AUDIT_STATUS) AS AUDIT_STATUS_NAME,   /*审核状态名称*/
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
                 BUSINESS_CLASS,/*明细类别*/
                BUSINESS_TYPE, /*操作类型*/ ");
            // Same module test as in the first half, so both halves always choose the same pair of
            // lookups.
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString().Equals("VE"))
            {
                sqlQuery.Sql(@"   CYVATRA.F_DB_GETLOOKVALUE('VE0137',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*操作类型名称*/       ");
                sqlQuery.Sql(@"CYVATRA.F_DB_GETLOOKVALUE('VE0138',R.BUSINESS_CLASS,'') BUSINESS_CLASS_NAME,/*明细类别名称*/    ");
            }
            else
            {
                sqlQuery.Sql(@"   (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0032' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_TYPE) BUSINESS_TYPE_NAME, /*操作类型名称*/    ");
                sqlQuery.Sql(@"    (SELECT P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='PA0036' AND P.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS) BUSINESS_CLASS_NAME,/*明细类别名称*/");
            }
            // Drafts carry real ticket data. Dates are formatted as YYYY-MM-DD text, and
            // IS_OUT_TICKET_MAN maps 1 to 是 and anything else, null included, to 否. IS_OPEN_COMP
            // is filled from the draft table's own DLR_NAME column, where the first half returns
            // an empty string.
            sqlQuery.Sql(@" TRAN_AMOUNT, /*金额*/ 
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
                F_CYVATRA_GET_EMPNAME_BY_USERID(CREATOR) CREATORNAME,
                UPDATE_CONTROL_ID /*并发控制字段*/ 
                ,DLR_NAME   IS_OPEN_COMP   /*出票人*/ 
                FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT  R   
                WHERE 1=1 AND R.IS_ENABLE='1'");
            // The filters below repeat those of the first half against the draft table without
            // adding their keys to dicParam again, so both halves are narrowed by the same
            // criteria.
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                sqlQuery.Sql(" AND R.DLR_ID IN (" + InStringCondition(dic["DLR_ID"].ToString()) + ")");
            }
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                sqlQuery.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ");

            }
            if (dic.ContainsKey("BUSINESS_TYPE") && dic["BUSINESS_TYPE"].ToString() != "")
            {
                sqlQuery.Sql("BUSINESS_TYPE", "  AND R.BUSINESS_TYPE =@BUSINESS_TYPE");

            }
            if (dic.ContainsKey("BUSINESS_TYPE_CN") && dic["BUSINESS_TYPE_CN"].ToString() != "")
            {
                sqlQuery.Sql("  AND R.BUSINESS_TYPE  IN (" + InStringCondition(dic["BUSINESS_TYPE_CN"].ToString()) + ")");
            }

            if (dic.ContainsKey("BUSINESS_CLASS") && dic["BUSINESS_CLASS"].ToString() != "")
            {
                sqlQuery.Sql("BUSINESS_CLASS", " AND R.BUSINESS_CLASS=@BUSINESS_CLASS ");

            }
            if (dic.ContainsKey("AUDIT_STATUS") && dic["AUDIT_STATUS"].ToString() != "")
            {
                sqlQuery.Sql(" AND R.AUDIT_STATUS IN (" + InStringCondition(dic["AUDIT_STATUS"].ToString()) + ")");
            }
            if (dic.ContainsKey("DLR_ACCOUNT_R_INFO_ID") && dic["DLR_ACCOUNT_R_INFO_ID"].ToString() != "")
            {
                // The record id key is matched here against DLR_ACCOUNT_R_DRAFT_ID, so a single id
                // value can select a row from either table.
                sqlQuery.Sql("DLR_ACCOUNT_R_INFO_ID", " AND R.DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_INFO_ID ");

            }
            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                sqlQuery.Sql("BUSINESS_DATE_BEG", " AND R.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ");

            }
            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                sqlQuery.Sql("BUSINESS_DATE_END", " AND R.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ");

            }
            if (dic.ContainsKey("TICKET_BEG") && dic["TICKET_BEG"].ToString() != "")
            {
                sqlQuery.Sql("TICKET_BEG", " AND R.TRAN_AMOUNT>= @TICKET_BEG ");
            }
            if (dic.ContainsKey("TICKET_END") && dic["TICKET_END"].ToString() != "")
            {
                sqlQuery.Sql("TICKET_END", " AND R.TRAN_AMOUNT< @TICKET_END ");

            }
            // The issue date is an inclusive lower bound, and the due date an upper bound covering
            // its whole day, by the same +1 rule as BUSINESS_DATE_END.
            if (dic.ContainsKey("OUT_TICKET_DATE") && dic["OUT_TICKET_DATE"].ToString() != "")
            {
                sqlQuery.Sql("OUT_TICKET_DATE", "  AND  R.OUT_TICKET_DATE >=TO_DATE(@OUT_TICKET_DATE,'YYYY-MM-DD')   ");
                dicParam.Add("OUT_TICKET_DATE", dic["OUT_TICKET_DATE"].ToString());
            }
            if (dic.ContainsKey("END_TICKET_DATE") && dic["END_TICKET_DATE"].ToString() != "")
            {
                sqlQuery.Sql("END_TICKET_DATE", "  AND  R.END_TICKET_DATE< TO_DATE(@END_TICKET_DATE,'YYYY-MM-DD')+1 ");
                dicParam.Add("END_TICKET_DATE", dic["END_TICKET_DATE"].ToString());
            }
            if (dic.ContainsKey("PV_ACCOUNT") && dic["PV_ACCOUNT"].ToString() != "")
            {
                sqlQuery.Like("PV_ACCOUNT", @" AND R.PV_ACCOUNT LIKE @PV_ACCOUNT");

            }
            if (dic.ContainsKey("DLR_ACCOUNT") && dic["DLR_ACCOUNT"].ToString() != "")
            {
                sqlQuery.Like("DLR_ACCOUNT", @" AND R.DLR_ACCOUNT LIKE @DLR_ACCOUNT");

            }
            if (dic.ContainsKey("BANK_NUMBER") && dic["BANK_NUMBER"].ToString() != "")
            {
                sqlQuery.Like("BANK_NUMBER", @" AND R.BANK_NUMBER LIKE @BANK_NUMBER");
            }
            // Ticket number and issuing bank filters appear only in this half; rows from the
            // record table are not restricted by them.
            if (dic.ContainsKey("TICKET_NO") && dic["TICKET_NO"].ToString() != "")
            {
                sqlQuery.Like("TICKET_NO", @" AND R.TICKET_NO LIKE @TICKET_NO");
                dicParam.Add("TICKET_NO", dic["TICKET_NO"].ToString());
            }
            if (dic.ContainsKey("OUT_TICKET_BANK") && dic["OUT_TICKET_BANK"].ToString() != "")
            {
                sqlQuery.Like("OUT_TICKET_BANK", @" AND R.OUT_TICKET_BANK LIKE @OUT_TICKET_BANK");
                dicParam.Add("OUT_TICKET_BANK", dic["OUT_TICKET_BANK"].ToString());
            }
            if (dic.ContainsKey("UPDATE_CONTROL_ID") && dic["UPDATE_CONTROL_ID"].ToString() != "")
            {
                sqlQuery.Sql("UPDATE_CONTROL_ID", " AND R.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            }
            if (dic.ContainsKey("PURCASH_TYPE_ID") && dic["PURCASH_TYPE_ID"].ToString() != "") //采购资金名称
            {
                sqlQuery.Sql("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID");
            }

            if (dic.ContainsKey("DLR_ACCOUNT_CODE") && dic["DLR_ACCOUNT_CODE"].ToString() != "") //转出账户
            {
                sqlQuery.Sql("DLR_ACCOUNT_CODE", " AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE");
            }
            // RECEIVE_TICKET_DATE is an inclusive lower bound on the draft receipt date. Only
            // drafts are filtered by it, and the first half gets no matching 1=2, so record rows
            // still pass.
            if (dic.ContainsKey("RECEIVE_TICKET_DATE") && dic["RECEIVE_TICKET_DATE"].ToString() != "")
            {
                sqlQuery.Sql("RECEIVE_TICKET_DATE", " AND RECEIVE_TICKET_DATE>=TO_DATE(@RECEIVE_TICKET_DATE,'YYYY-MM-DD') ");
                dicParam.Add("RECEIVE_TICKET_DATE", dic["RECEIVE_TICKET_DATE"].ToString());
            }

            if (dic.ContainsKey("PV_BANK") && dic["PV_BANK"].ToString() != "")     //专营店银行下拉
            {
                sqlQuery.Sql("PV_BANK", " AND R.PV_BANK=@PV_BANK ");
            }

            // Appended after the second half, this ORDER BY sorts the whole union, newest creation
            // time first.
            sqlQuery.Sql(@"    ORDER BY  CREATED_DATE DESC");
            // tran is handed to Query unchanged, null included, together with the caller's dic.
            if (tran == null)
            {
                dtb = sqlQuery.Query(dic, null);
            }
            else
            {
                dtb = sqlQuery.Query(dic, tran);
            }
            return dtb;
        }

        /// <summary>
        /// 查询资金账户
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable Query_ACCOUNT_CODE(IDictionary<string, string> dicParam)
        {
            // Lists enabled VE-module accounts that are linked to enabled purchase fund brands,
            // joining on USED_CAR_BRAND_CODE equal to DLR_ACCOUNT_CODE and requiring both sides to
            // share module VE. DISTINCT collapses brand rows that map to the same code, dealer and
            // name into a single row.
            EVRILIO.Tools.SqlQueryParser sqlQuery = new EVRILIO.Tools.SqlQueryParser();
            sqlQuery.Sql(@"SELECT 
                        DISTINCT D.DLR_ACCOUNT_CODE AS CODE,
                        B.DLR_ID,
                        D.DLR_ACCOUNT_NAME AS NAME 
                        FROM
                        T_VE_DB_PURCASH_BRAND B ,T_VE_DB_DLR_ACCOUNT D 
                        WHERE B.IS_ENABLE='1'  /*是否可用*/
                         AND D.IS_ENABLE='1' 
                         AND B.USED_CAR_BRAND_CODE=D.DLR_ACCOUNT_CODE    /*帐户名*/
                         AND B.MODEL_NAME='VE'
                         AND B.MODEL_NAME=D.MODEL_NAME
                        ");
            // The statement takes no conditions from dicParam; it is passed to Query with a null
            // transaction.
            return sqlQuery.Query(dicParam, null);
        }
    }
}
