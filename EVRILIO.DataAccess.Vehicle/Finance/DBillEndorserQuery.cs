/*
 * Runs dealer bill endorsement searches and exports through SqlQueryParser, using Oracle SQL
 * functions, over the current table T_FI_BILL_INFO, the archive table T_FI_BILL_INFO_HIS, or both
 * joined by UNION ALL. Each method creates its own parser, appends a fixed SELECT for a branch and
 * then a chain of key-tagged AND fragments for that branch. It ends with QueryPage for a paged
 * dictionary or Query for a DataTable. The class holds no fields, so calls share no state and can
 * run in any order. Inside one method the text must be appended in reading order, since each AND
 * fragment extends the WHERE clause appended just before it.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// Builds the dealer bill endorsement queries. Each query lists one row per enabled
    /// endorsement, and the search keys in dicParam add optional filters. Search methods return a
    /// paged result. Export methods return a full DataTable whose column headings are the Chinese
    /// aliases.
    /// </summary>
    public class DBillEndorserQuery
    {
        #region 单位票据背书信息查询
        /// <summary>
        /// 条件查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPageData(IDictionary<string, string> dicParam)
        {
            // UNION ALL pairs columns by position, so both SELECT lists must keep the same number
            // of columns, in the same order and with compatible types. The result takes its column
            // names from this first branch. The base WHERE always ends with a fixed condition, so
            // every optional fragment can start with AND whichever subset of keys is present,
            // including none. Neither branch has an ORDER BY, so this SQL does not set the row
            // order of the paged result.
            SqlQueryParser query = new SqlQueryParser();
            // "D.BILL_INFO_ID IS NOT NULL" turns the LEFT JOIN to T_FI_ENDORSEMENT into an inner
            // match. Bills with no enabled endorsement are dropped. A bill with several enabled
            // endorsements appears once per endorsement. The H subquery keeps only enabled
            // accounts with MODEL_NAME 'VE'. If two such rows share a DLR_ACCOUNT_CODE, each bill
            // row is repeated.
            query.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                          to_char( A.AMOUNT,  '999,999,999,999,999,999,999,990.00') as AMOUNT  /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           D.ENDORSER /*被背书人*/,
                           D.ENDORSEMENT_DATE /*背书日期*/,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS ENDORSEMENT_REASON /*背书原因*/,
                           D.CERTIFICATE_NO /*背书会计凭证号*/,
                           D.CERTIFICATE_YEAR /*背书会计年度*/,
                          A.BILL_HOLD_BANK,
                          A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*背书是否发送*/ 
                           FROM   T_FI_BILL_INFO A     
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL ");
            // These filters belong to the current-table branch only, so they must be added before
            // the UNION ALL text is appended. After that point, conditions attach to the archive
            // branch. The same key set is repeated after the archive SELECT so both halves filter
            // alike. Keep the two chains identical, or the current and archived rows will answer
            // different searches.
            query.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'")
                .Sql(@"UNION ALL
                        SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                        to_char(   A.AMOUNT,  '999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           D.ENDORSER /*被背书人*/,
                           D.ENDORSEMENT_DATE /*背书日期*/,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS ENDORSEMENT_REASON /*背书原因*/,
                           D.CERTIFICATE_NO /*背书会计凭证号*/,
                           D.CERTIFICATE_YEAR /*背书会计年度*/,
                           A.BILL_HOLD_BANK,
                           A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*背书是否发送*/ 
                           FROM   T_FI_BILL_INFO_HIS A     
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL 
                        ");
            // Archive-branch copy of the filter chain. It must stay the same as the current-branch
            // one above.
            query.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // UNION ALL does not remove duplicates. A bill present in both T_FI_BILL_INFO and
            // T_FI_BILL_INFO_HIS is listed twice. Paging counts over the combined rows.
            return query.QueryPage(dicParam);
        }
        /// <summary>
        /// Paged search over current bills only. It filters by DLR_ACCOUNT_CODE where the other
        /// searches use PV_COMP_CODE. A PV_COMP_CODE key passed here has no effect.
        /// </summary>
        public IDictionary<string, object> QueryPageData1(IDictionary<string, string> dicParam)
        {
             // The first fragment in this chain is keyed DLR_ACCOUNT_CODE and tests
             // A.DLR_ACCOUNT_CODE for equality, where the other methods start with PV_COMP_CODE.
             // Every later fragment is the same as elsewhere. The condition is on the bill's own
             // code rather than on H, so it still selects bills whose account code the H subquery
             // drops. Only T_FI_BILL_INFO is read, so a bill held only in the archive table never
             // appears in this search.
             SqlQueryParser query = new SqlQueryParser();
            // AMOUNT comes back as text from to_char, with a grouping mask of 24 integer digits
            // and two decimals. An amount of 1234567.5 becomes '1,234,567.50', padded with leading
            // spaces to the mask width. An amount of 0.5 becomes '0.50', because the last integer
            // place in the mask is 0 rather than 9. An amount with more than 24 integer digits
            // prints as a run of '#'. The amount filters compare the numeric A.AMOUNT column, not
            // this text, so the returned AMOUNT is a string and sorts as one.
            query.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                          to_char( A.AMOUNT ,  '999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           D.ENDORSER /*被背书人*/,
                           D.ENDORSEMENT_DATE /*背书日期*/,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS ENDORSEMENT_REASON /*背书原因*/,
                           D.CERTIFICATE_NO /*背书会计凭证号*/,
                           D.CERTIFICATE_YEAR /*背书会计年度*/,
                          A.BILL_HOLD_BANK,
                          A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*背书是否发送*/ 
                           FROM   T_FI_BILL_INFO A     
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL ");
            // Single-branch filter chain, so there is no second copy to keep in step.
            query.Sql("DLR_ACCOUNT_CODE", @"      AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // For the same keys, the result holds only rows from the current table, so it pages
            // through the current half of what QueryPageData covers, apart from the different
            // company filter. Counting and paging run over this single SELECT. Page totals here
            // and in QueryPageData therefore differ whenever archived bills match the search.
            return query.QueryPage(dicParam);
        }
        /// <summary>
        /// Paged search over archived bills only, from T_FI_BILL_INFO_HIS. It takes the same keys
        /// as QueryPageData.
        /// </summary>
        public IDictionary<string, object> QueryPageData2(IDictionary<string, string> dicParam)
        {
            // Reads only T_FI_BILL_INFO_HIS, but the endorsement, organization and account joins
            // use the same T_FI_ENDORSEMENT, v_Vorg_Organization_All and T_VE_DB_DLR_ACCOUNT
            // sources as the current-table searches. An archived bill is listed only while
            // T_FI_ENDORSEMENT still holds an enabled row for its BILL_INFO_ID.
            SqlQueryParser query = new SqlQueryParser();
            // DECODE maps A.IS_ELECTRO 1 to '电子票据' (electronic bill) and 2 to '纸质票据' (paper bill),
            // and maps any other value, null included, to null. For SEND_FLAG, DECODE treats a
            // null flag as equal to the NULL search value, so a null stays null. A flag of '1'
            // becomes '已发送' (sent), and every other non-null value becomes '未发送' (not sent). WHERE
            // requires only D.BILL_INFO_ID to be non-null, so SEND_FLAG, ENDORSER and the other D
            // columns can still be null on a listed row.
            query.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                         to_char(  A.AMOUNT,  '999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           D.ENDORSER /*被背书人*/,
                           D.ENDORSEMENT_DATE /*背书日期*/,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS ENDORSEMENT_REASON /*背书原因*/,
                           D.CERTIFICATE_NO /*背书会计凭证号*/,
                           D.CERTIFICATE_YEAR /*背书会计年度*/,
                          A.BILL_HOLD_BANK,
                          A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*背书是否发送*/ 
                           FROM   T_FI_BILL_INFO_HIS A     
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL 
                        ");
            // Filters apply to the archive table alone.
            query.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // The BILL_STATE key is compared with A.IS_ELECTRO, so its value must be a code held
            // in that column, such as the 1 or 2 decoded above. No fragment in this chain tests
            // A.BILL_STATE. The ENDORSERO key binds D.ENDORSER by exact equality.
            // ENDORSEMENT_REASON compares the raw D.ENDORSEMENT_REASON code, not the text that
            // F_DB_GETLOOKVALUE returns for the select list. DLR_ID and PV_COMP_CODE are exact
            // matches too.
            return query.QueryPage(dicParam);
        }
        #endregion
        #region 明细导出
        /// <summary>
        /// Export of current and archived bills together, with no paging. The Chinese aliases
        /// become the DataTable column names. BILL_HOLD_BANK and BILL_HOLD_ACCOUNT keep their raw
        /// names.
        /// </summary>
        public DataTable QueryOutData(IDictionary<string, string> dicParam)
        {
            // Export counterpart of QueryPageData: the tables, joins and filter keys are the same
            // in both branches, and only the column aliases change. There is no paging, so every
            // row the paged search would spread across pages lands in one DataTable. UNION ALL
            // takes names from the first branch, so the archive branch's aliases need to match
            // only by position. Keeping them identical still makes the two SELECTs easy to compare
            // when one is edited.
            SqlQueryParser query = new SqlQueryParser();
            // v_Vorg_Organization_All is joined on DLR_ID alone. A bill whose DLR_ID has no row in
            // that view is still exported, with null 专营店 and SAP客户号 cells. A DLR_ID that appears
            // on several rows of the view repeats the bill once per row, in both branches. The D
            // join keeps its IS_ENABLE='1' test inside ON, so a disabled endorsement is never
            // paired with a bill, and only enabled endorsement rows can pass the non-null test in
            // WHERE.
            query.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                          to_char( A.AMOUNT ,  '999,999,999,999,999,999,999,990.00') AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           D.ENDORSER AS 被背书人,
                           D.ENDORSEMENT_DATE AS 背书日期,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS 背书原因,
                           D.CERTIFICATE_NO AS 背书会计凭证号,
                           D.CERTIFICATE_YEAR AS 背书会计年度,
                          A.BILL_HOLD_BANK,
                          A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 背书是否发送 
                           FROM   T_FI_BILL_INFO A     
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL 
                               
                        ");
            // The export chain carries the same filters as the search, including BILL_HOLD_ACCOUNT
            // and BILL_HOLD_BANK, so it exports the rows the search showed on screen.
            query.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'")
                .Sql(@"UNION ALL
                        SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                         to_char(  A.AMOUNT,  '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           D.ENDORSER AS 被背书人,
                           D.ENDORSEMENT_DATE AS 背书日期,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS 背书原因,
                           D.CERTIFICATE_NO AS 背书会计凭证号,
                           D.CERTIFICATE_YEAR AS 背书会计年度,
                          A.BILL_HOLD_BANK,
                          A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 背书是否发送 
                           FROM   T_FI_BILL_INFO_HIS A    
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL 
                        ");
            // Archive-branch copy of the export filters. Keep it the same as the chain above so
            // both halves of the UNION ALL are filtered alike.
            query.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // Query returns every matching row at once. Wide date or amount ranges produce the
            // full result set in memory.
            return query.Query(dicParam);
        }
        /// <summary>
        /// Export of current bills only, matching the rows that QueryPageData1 covers, but filtered
        /// by PV_COMP_CODE rather than DLR_ACCOUNT_CODE.
        /// </summary>
        public DataTable QueryOutData1(IDictionary<string, string> dicParam)
        {
            // Reads T_FI_BILL_INFO only. Its filter chain starts with PV_COMP_CODE and has no
            // DLR_ACCOUNT_CODE fragment, so to narrow this export by company, the value must
            // arrive under PV_COMP_CODE. A new parser per call keeps the text and values of one
            // export apart from any other call.
            SqlQueryParser query = new SqlQueryParser();
            // Each Chinese alias becomes a DataTable column name. Renaming one changes the heading
            // and breaks any reader that looks the column up by that name. Apart from the aliases,
            // this SELECT is the same as the one in QueryPageData1, so the same join rules hold:
            // one row per enabled endorsement, with extra repeats when H or G matches more than
            // one row.
            query.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                          to_char( A.AMOUNT,  '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           D.ENDORSER AS 被背书人,
                           D.ENDORSEMENT_DATE AS 背书日期,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS 背书原因,
                           D.CERTIFICATE_NO AS 背书会计凭证号,
                           D.CERTIFICATE_YEAR AS 背书会计年度,
                          A.BILL_HOLD_BANK,
                          A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 背书是否发送 
                           FROM   T_FI_BILL_INFO A     
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL 
                               
                        ");
            // Start dates are inclusive from midnight of the given day. End dates add one day to
            // TO_DATE and compare with <, so an end value of day D admits every time on D and
            // stops at midnight of D+1. A start and an end on the same day therefore select that
            // whole day. Date values must be in YYYY-MM-DD form, or TO_DATE fails in the database.
            // S_AMOUNT and E_AMOUNT are both inclusive and pass through TO_NUMBER, so a
            // non-numeric value fails there as well.
            query.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // With the same dicParam, this table holds exactly the rows that QueryOutData takes
            // from its T_FI_BILL_INFO branch, because the SELECT and filter chain match that
            // branch text for text apart from spacing. Query returns every row in one call, so the
            // size of the export grows with the date and amount ranges supplied.
            return query.Query(dicParam);
        }
        /// <summary>
        /// Export of archived bills only, the export counterpart of QueryPageData2, with its holding
        /// bank and holding account filters.
        /// </summary>
        public DataTable QueryOutData2(IDictionary<string,string> dicParam)
        {
            // The SELECT and filter chain repeat the archive half of QueryOutData, so the same
            // dicParam gives the rows QueryOutData takes from T_FI_BILL_INFO_HIS. A bill present
            // in both tables shows up once in this export and once in QueryOutData1.
            SqlQueryParser query = new SqlQueryParser();
            // The H subquery filters accounts before the join rather than in the outer WHERE. A
            // bill whose DLR_ACCOUNT_CODE has no enabled account with MODEL_NAME 'VE' is therefore
            // still exported, with a null 账户 cell, instead of being dropped.
            query.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,'') AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                        to_char( A.AMOUNT,  '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           D.ENDORSER AS 被背书人,
                           D.ENDORSEMENT_DATE AS 背书日期,
                           F_DB_GETLOOKVALUE('VE0217',D.ENDORSEMENT_REASON,'') AS 背书原因,
                           D.CERTIFICATE_NO AS 背书会计凭证号,
                           D.CERTIFICATE_YEAR AS 背书会计年度,
                          A.BILL_HOLD_BANK,
                          A.BILL_HOLD_ACCOUNT,
                           DECODE(D.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 背书是否发送 
                           FROM   T_FI_BILL_INFO_HIS A     
                               LEFT JOIN T_FI_ENDORSEMENT D  ON A.BILL_INFO_ID=D.BILL_INFO_ID AND D.IS_ENABLE='1'
                               LEFT JOIN v_Vorg_Organization_All G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1' AND D.BILL_INFO_ID IS NOT NULL 
                        ");
            // BILL_HOLD_ACCOUNT and BILL_HOLD_BANK wrap the bound value in '%' inside the SQL
            // itself, so they match anywhere in the column, and a % or _ typed in the value also
            // acts as a wildcard. Under SQL LIKE a null column never matches, so either filter
            // leaves out bills with no holding account or bank. BILL_OPEN_BANK and BILL_NO go
            // through Like instead: BILL_NO passes PercentSignStyle.Right, and BILL_OPEN_BANK uses
            // the default style.
            query.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/").Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE").Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID").Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK").Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right).Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')")
                .Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1").Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')").Sql("E_BILL_OPEN_DATE", @"       AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1").Sql("S_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE >= TO_DATE(@S_ENDORSEMENT_DATE,'YYYY-MM-DD')").Sql("E_ENDORSEMENT_DATE", @"      AND D.ENDORSEMENT_DATE < TO_DATE(@E_ENDORSEMENT_DATE,'YYYY-MM-DD')+1")
                .Sql("ENDORSERO", @"      AND D.ENDORSER = @ENDORSERO").Sql("ENDORSEMENT_REASON", @"      AND D.ENDORSEMENT_REASON = @ENDORSEMENT_REASON").Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)").Sql("E_AMOUNT", @"       AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)").Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'").Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // Each @ placeholder has the same name as the key that tags its fragment; for example,
            // ENDORSERO tags AND D.ENDORSER = @ENDORSERO. A new filter needs its key and
            // placeholder kept equal. It must also be added to every chain that should honour it,
            // since this method and each of the other five build their own separate chains.
            return query.Query(dicParam);
        }
        #endregion
    }
}
