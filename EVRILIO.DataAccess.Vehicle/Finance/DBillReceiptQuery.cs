/*
 * Builds Oracle SQL that searches received bills joined to their receipt records, and runs it
 * either as a paged search or as a full table for export. Every method creates its own
 * SqlQueryParser and appends a fixed SELECT over bills, receipts, the organization view and
 * enabled 'VE' dealer accounts. It then appends keyed filter fragments and passes dicParam to
 * QueryPage or Query. The paged and export methods come in matching sets of three: one unions the
 * current table T_FI_BILL_INFO with the history table T_FI_BILL_INFO_HIS, one reads the current
 * table only, and one reads the history table only. The class keeps no fields, so calls share no
 * state and can come in any order.
 */
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using EVRILIO.DataAccess.Vehicle;
    using EVRILIO.Tools;
    
    /// <summary>
    /// Each method stands alone and differs from its siblings in four ways: which bill table it
    /// reads, which filters it adds, its column aliases, and whether it pages. Only QueryPageData
    /// adds the holder-account, holder-bank and RECEIPT filters. The paged methods return
    /// database-style column names such as DLR_ACCOUNT_NAME and AMOUNT. The export methods alias
    /// the same values to Chinese headings and leave out BILL_HOLD_ACCOUNT and BILL_HOLD_BANK.
    /// </summary>
    public class DBillReceiptQuery
    {
      /// <summary>
      /// 票据分页查询(带已汇总）
      /// </summary>
      /// <param name="dicParam">传入参数</param>
      /// <returns>返回结果集合</returns>
        public IDictionary<string, object> QueryPageData(IDictionary<string, string> dicParam)
        {
            // The parser is local to the call, so nothing built for one request carries over to
            // another.
            SqlQueryParser sqlQP = new SqlQueryParser();
            // This first branch of the union reads current bills. A row reaches the result only
            // when a receipt with B.IS_ENABLE='1' matches an enabled bill. The right join keeps
            // every receipt but leaves A columns null for receipts that fail the ON test, and
            // WHERE A.IS_ENABLE='1' then removes those rows. The account subquery keeps only
            // enabled rows whose MODEL_NAME is 'VE'. Both left joins give null G or H columns when
            // nothing matches, and they repeat the bill row when several rows share its DLR_ID or
            // DLR_ACCOUNT_CODE.
            sqlQP.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                           to_char(A.AMOUNT,  '999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           B.GATHERING_DATE /*到账时间*/,
                           B.BANK_SERIAL_NO /*到款流水号*/,
                           B.TOTAL_NO /*汇总单号*/,
                               A.BILL_HOLD_ACCOUNT,
                               A.BILL_HOLD_BANK,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*是否已发送*/,
                           B.CERTIFICATE_NO /*会计凭证号*/,
                           B.CERTIFICATE_YEAR /*会计年度*/
                           FROM   T_FI_BILL_INFO A    
                               RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1'
                        ");
            // Each keyed fragment carries the same name as its @ parameter, which is also the
            // dicParam key. Every fragment begins with AND because the base WHERE already holds
            // A.IS_ENABLE='1'. PV_COMP_CODE must match exactly.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // The BILL_STATE key is compared with A.IS_ELECTRO, the form code that the select list
            // decodes from 1 or 2. It is not compared with the A.BILL_STATE column that feeds the
            // BILL_STATE output.
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            // DLR_ID is an exact match on the bill's dealer, the same column that joins the
            // organization view G.
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // The bank and bill-number searches use the parser's Like call instead of Sql. The
            // paged methods call the overload without a style argument, while the export methods
            // pass PercentSignStyle.Left for the bank.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
            // Bill number goes through the same Like overload in every method in the class.
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // Start bounds begin at midnight of the given day and are inclusive. The text must be
            // in YYYY-MM-DD form, or TO_DATE raises an error and the whole query fails.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            // Adding 1 to an Oracle DATE moves it forward one day, so this strict bound falls at
            // the next midnight. If E_BILL_DUE_DATE names day D, a bill due at 15:00 on D passes
            // and one due at 00:00 on D+1 does not. The end day is therefore fully included
            // whatever the time stored.
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            // The issue date uses the same pattern: an inclusive start at midnight and an end
            // bound at the next midnight.
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            // Arrival-date bounds filter on the receipt column B.GATHERING_DATE, not on a bill
            // column. They therefore follow the receipt side of the join.
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // Amount bounds compare the numeric A.AMOUNT, not the formatted text in the select
            // list, and both ends are inclusive. With S_AMOUNT=100 and E_AMOUNT=500, bills of
            // exactly 100.00 and 500.00 are kept. A value that TO_NUMBER cannot parse makes the
            // query fail.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // The holder filters wrap the value in % inside the SQL itself, so they match anywhere
            // in the column: 1234 matches 99123456. They are plain Sql calls and do not go through
            // Like.
            sqlQP.Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            sqlQP.Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // ContainsKey is checked first because the IDictionary indexer throws
            // KeyNotFoundException for an absent key.
            if (dicParam.ContainsKey("RECEIPT"))
            {
                // Only the exact string "1" appends the receipt clause. Any other value, such as
                // "0" or an empty string, skips it.
                if (dicParam["RECEIPT"] == "1")
                {
                    // This clause is appended inside the first branch's WHERE, before UNION ALL,
                    // so it only applies to current-table rows. The second branch repeats it.
                    sqlQP.Sql(@" AND B.IS_ENABLE='1' ");
                }
            }
            // UNION ALL keeps duplicate rows and needs both SELECTs to return the same number of
            // columns in the same order. Any column added or moved in the first branch must be
            // mirrored here. This branch reads T_FI_BILL_INFO_HIS with identical joins, so a bill
            // present in both tables appears twice.
            sqlQP.Sql(@"UNION ALL 
                        SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                         to_char(  A.AMOUNT, '999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           B.GATHERING_DATE /*到账时间*/,
                           B.BANK_SERIAL_NO /*到款流水号*/,
                           B.TOTAL_NO /*汇总单号*/,
                               A.BILL_HOLD_ACCOUNT,
                               A.BILL_HOLD_BANK,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*是否已发送*/,
                           B.CERTIFICATE_NO /*会计凭证号*/,
                           B.CERTIFICATE_YEAR /*会计年度*/
                           FROM   T_FI_BILL_INFO_HIS A 
                                 RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'  
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1'
                        ");
            // Each SELECT in the union has its own WHERE, so every filter is repeated for the
            // history branch. A filter added to only one branch would let that branch's rows
            // through unfiltered.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // These are the same Like calls as the first branch, so current and history rows are
            // searched the same way.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // The date filters mirror the first branch exactly, so both halves of the union cover
            // the same ranges.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // The amount bounds are repeated with the same inclusive ends.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // The holder filters are also repeated here, so the whole union respects them.
            sqlQP.Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            sqlQP.Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // The RECEIPT check is repeated for the history branch for the same reason as the
            // other filters.
            if (dicParam.ContainsKey("RECEIPT"))
            {
                if (dicParam["RECEIPT"] == "1")
                {
                    sqlQP.Sql(@" AND B.IS_ENABLE='1' ");
                }
            }
            // QueryPage receives the whole dicParam, the dictionary whose keys the filter
            // fragments above are named after. Its dictionary result is returned unchanged.
            return sqlQP.QueryPage(dicParam);
        }
        /// <summary>
        /// 票据分页查询(未汇总）
        /// </summary>
        /// <param name="dicParam">传入参数</param>
        /// <returns>返回结果集合</returns>
        public IDictionary<string, object> QueryPageData1(IDictionary<string, string> dicParam)
        {
            // Current-table-only paged search: no union, no holder filters and no RECEIPT check.
            SqlQueryParser sqlQP = new SqlQueryParser();
            // AMOUNT comes back as text. The to_char mask groups thousands with commas, the 0
            // before the point keeps a leading zero, and .00 fixes two decimals. So 1234.5 becomes
            // 1,234.50 and 0.5 becomes 0.50, padded with spaces on the left. DECODE on IS_ELECTRO
            // gives the electronic label for 1, the paper label for 2, and null for any other
            // value.
            sqlQP.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                          to_char( A.AMOUNT, '999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           B.GATHERING_DATE /*到账时间*/,
                           B.BANK_SERIAL_NO /*到款流水号*/,
                           B.TOTAL_NO /*汇总单号*/,
                               A.BILL_HOLD_ACCOUNT,
                               A.BILL_HOLD_BANK,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*是否已发送*/,
                           B.CERTIFICATE_NO /*会计凭证号*/,
                           B.CERTIFICATE_YEAR /*会计年度*/
                           FROM   T_FI_BILL_INFO A     
                               RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1'
                        ");
            // The filters match QueryPageData's first branch. BILL_HOLD_ACCOUNT and BILL_HOLD_BANK
            // are selected but never filtered, and this method never reads a RECEIPT key.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // The bank search uses the style-less Like overload, as in the other paged methods.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // The dates use the inclusive-start, next-midnight-end pattern.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // The amount bounds stay inclusive and compare the numeric column.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // Results come from the same QueryPage call that QueryPageData uses, so both return
            // the same dictionary type.
            return sqlQP.QueryPage(dicParam);
        }
        /// <summary>
        /// 票据分页查询(已汇总）
        /// </summary>
        /// <param name="dicParam">传入参数</param>
        /// <returns>返回结果集合</returns>
        public IDictionary<string, object> QueryPageData2(IDictionary<string, string> dicParam)
        {
            // History-table-only paged search, with the same filter set as QueryPageData1.
            SqlQueryParser sqlQP = new SqlQueryParser();
            // The holder columns sit at the end of this select list rather than before SEND_FLAG.
            // With no union here, that only changes the column order of the result. DECODE treats
            // null as matching null, so SEND_FLAG stays null when B.SEND_FLAG is null. It becomes
            // the sent label for '1' and the not-sent label for any other value, such as '0'.
            sqlQP.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE /*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_ENDORSER_NAME /*前手背书人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                          to_char( A.AMOUNT, '999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS IS_ELECTRO /*票据形式*/,
                           B.GATHERING_DATE /*到账时间*/,
                           B.BANK_SERIAL_NO /*到款流水号*/,
                           B.TOTAL_NO /*汇总单号*/,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG /*是否已发送*/,
                           B.CERTIFICATE_NO /*会计凭证号*/,
                           B.CERTIFICATE_YEAR /*会计年度*/,
                           A.BILL_HOLD_ACCOUNT,
                               A.BILL_HOLD_BANK
                           FROM   T_FI_BILL_INFO_HIS A   
                               RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'  
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1'
                        ");
            // The filter keys are identical to QueryPageData1, so the same request dictionary can
            // drive either variant.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // The Like calls match the current-table variant, so both tables are searched alike.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // The same date-bound pattern applies, with the end day fully included.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // The amount bounds stay inclusive on A.AMOUNT.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // Paged result from the history table only.
            return sqlQP.QueryPage(dicParam);
        }
        /// <summary>
        /// 导出票据(已汇总）
        /// </summary>
        /// <param name="dicParam">传入参数</param>
        /// <returns>返回结果表</returns>
        public DataTable QueryOutData(IDictionary<string, string> dicParam)
        {
            // Export version of QueryPageData's union. It has no holder columns, no holder filters
            // and no RECEIPT check, and it returns every match instead of a page.
            SqlQueryParser sqlQP = new SqlQueryParser();
            // The aliases are Chinese headings, so they become the column names of the returned
            // DataTable. Code that reads this table by column name must use the headings. The
            // extra 1=1 only changes the WHERE text, because A.IS_ENABLE='1' follows it anyway.
            sqlQP.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                          to_char( A.AMOUNT , '999,999,999,999,999,999,999,990.00') AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           B.GATHERING_DATE AS 到账时间,
                           B.BANK_SERIAL_NO AS 到款流水号,
                           B.TOTAL_NO AS 汇总单号,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 是否已发送,
                           B.CERTIFICATE_NO AS 会计凭证号,
                           B.CERTIFICATE_YEAR AS 会计年度
                           FROM   T_FI_BILL_INFO A    
                               RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE 1=1 AND A.IS_ENABLE='1'
                        ");
            // The filters mirror QueryPageData's first branch, keyed by the same dicParam names.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // Unlike the paged methods, the bank search passes PercentSignStyle.Left to Like. This
            // is the one filter whose call differs between an export and the paged search it
            // accompanies.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK", PercentSignStyle.Left);
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // The dates keep the inclusive start and the next-midnight end.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // Amount bounds are inclusive on the numeric column, as in the paged search.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // This second branch reads the history table. Its columns must line up by position
            // with the first branch, because UNION ALL takes the result column names from the
            // first SELECT.
            sqlQP.Sql(@"UNION ALL 
                        SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                          to_char( A.AMOUNT, '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           B.GATHERING_DATE AS 到账时间,
                           B.BANK_SERIAL_NO AS 到款流水号,
                           B.TOTAL_NO AS 汇总单号,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 是否已发送,
                           B.CERTIFICATE_NO AS 会计凭证号,
                           B.CERTIFICATE_YEAR AS 会计年度
                           FROM   T_FI_BILL_INFO_HIS A  
                               RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'  
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1'
                        ");
            // Every filter is repeated for the history branch, including the Left style on the
            // bank search.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // The Left style is repeated here so history rows match the bank search the same way
            // as current rows.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK", PercentSignStyle.Left);
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // The history branch uses the same date-bound pattern.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // The amount bounds match the first branch.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // Query takes the same dicParam but returns every matching row as a DataTable without
            // paging. A broad set of filters exports every bill that matches.
            return sqlQP.Query(dicParam);
        }
        /// <summary>
        /// 导出票据(未汇总）
        /// </summary>
        /// <param name="dicParam">传入参数</param>
        /// <returns>返回结果表</returns>
        public DataTable QueryOutData1(IDictionary<string, string> dicParam)
        {
            // Export counterpart of QueryPageData1, reading the current table only.
            SqlQueryParser sqlQP = new SqlQueryParser();
            // The joins and the formatted AMOUNT are the same as in the paged queries. The first
            // rule still applies: only bills matched by an enabled receipt survive the WHERE.
            sqlQP.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                         to_char(  A.AMOUNT, '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           B.GATHERING_DATE AS 到账时间,
                           B.BANK_SERIAL_NO AS 到款流水号,
                           B.TOTAL_NO AS 汇总单号,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 是否已发送,
                           B.CERTIFICATE_NO AS 会计凭证号,
                           B.CERTIFICATE_YEAR AS 会计年度
                           FROM   T_FI_BILL_INFO A    
                               RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE 1=1 AND A.IS_ENABLE='1'
                        ");
            // The filters follow the export pattern, with the same keys as the paged search.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // The bank search again passes PercentSignStyle.Left, as in every export method.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK", PercentSignStyle.Left);
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // Dates are bounded from midnight of the start day up to midnight after the end day.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // The amount range is inclusive on the numeric A.AMOUNT.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // All matching current-table rows are returned as one DataTable.
            return sqlQP.Query(dicParam);
        }
        /// <summary>
        /// 导出票据(已汇总）
        /// </summary>
        /// <param name="dicParam">传入参数</param>
        /// <returns>返回结果表</returns>
        public DataTable QueryOutData2(IDictionary<string, string> dicParam)
        {
            // Export counterpart of QueryPageData2, reading the history table only.
            SqlQueryParser sqlQP = new SqlQueryParser();
            // Same Chinese aliases as the other exports, here over T_FI_BILL_INFO_HIS. The
            // enabled-receipt and enabled-bill rules from the joins and WHERE still apply.
            sqlQP.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态,
                           A.PV_COMP_CODE AS 公司代码,
                           A.BILL_NO AS 票据号码,
                           A.BILL_OPEN_NAME AS 出票人,
                           A.BILL_ENDORSER_NAME AS 前手背书人,
                           A.BILL_OPEN_DATE AS 出票日期,
                           A.BILL_DUE_DATE AS 到期日期,
                          to_char( A.AMOUNT, '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                           A.BILL_OPEN_BANK AS 出票银行,
                           A.SIGN_DATE AS 收票日期,
                           G.DLR_SHORT_NAME AS 专营店,
                           A.DISCARD_REMARK AS 备注,
                           G.SAP_DLR_ID AS SAP客户号,
                           DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') AS 票据形式,
                           B.GATHERING_DATE AS 到账时间,
                           B.BANK_SERIAL_NO AS 到款流水号,
                           B.TOTAL_NO AS 汇总单号,
                           DECODE(B.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 是否已发送,
                           B.CERTIFICATE_NO AS 会计凭证号,
                           B.CERTIFICATE_YEAR AS 会计年度
                           FROM   T_FI_BILL_INFO_HIS A   
                               RIGHT JOIN T_FI_RECEIPT B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'  
                               LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               WHERE  A.IS_ENABLE='1'
                        ");
            // The filter keys match QueryOutData1, so one request dictionary serves both exports.
            sqlQP.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sqlQP.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            sqlQP.Sql("DLR_ID", @"      AND A.DLR_ID = @DLR_ID");
            // PercentSignStyle.Left on the bank search keeps this export consistent with the other
            // two.
            sqlQP.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK", PercentSignStyle.Left);
            sqlQP.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO");
            // The same inclusive-start, next-midnight-end date bounds apply.
            sqlQP.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            sqlQP.Sql("S_GATHERING_DATE", @"      AND B.GATHERING_DATE >= TO_DATE(@S_GATHERING_DATE,'YYYY-MM-DD')");
            sqlQP.Sql("E_GATHERING_DATE", @"      AND B.GATHERING_DATE < TO_DATE(@E_GATHERING_DATE,'YYYY-MM-DD')+1");
            // Amount bounds compare numbers, not the formatted 票面金额 text.
            sqlQP.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            sqlQP.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            // Returns every matching history row as a DataTable without paging.
            return sqlQP.Query(dicParam);
        }
    }
}
