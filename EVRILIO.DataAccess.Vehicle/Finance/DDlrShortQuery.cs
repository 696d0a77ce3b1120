/*
 * Builds and runs Oracle SQL that lists dealers' bills with their enabled interest-discount rows.
 * The result is either a paged result for a screen or an unpaged DataTable for export. QueryData
 * and QueryDataExport read BILL_LIMITS from the caller's parameter map and pick one of three
 * private builders: current table only, history table only, or both joined by UNION ALL. Each
 * builder creates its own SqlQueryParser, appends a fixed SELECT, then appends filter fragments,
 * each paired with a key from the same map. It then hands that map to QueryPage or Query. The
 * class has no fields, so calls share no state.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// Query and export for dealers' accepted bills, joined with dealer interest-discount rows.
    /// Each public method picks a source from BILL_LIMITS and returns either a paged result or a
    /// DataTable for export. The SQL text is repeated in every private method, so a change to a
    /// column or join has to be made in all six.
    /// </summary>
    public class DDlrShortQuery
    { /// <summary>
        /// 经销商承兑票据一览表查询
        /// </summary> 
        public IDictionary<string, object> QueryData(IDictionary<string, string> dicParam)
        {
            // Starts empty so that a BILL_LIMITS value other than "1" or "2" returns an empty
            // dictionary instead of running a query.
            IDictionary<string, object> reMap = new Dictionary<string, object>();
            // A missing BILL_LIMITS key means both current and history records. If the key is
            // present, only "1" (current) and "2" (history) run a query. A null dicParam throws
            // here.
            if (dicParam.Keys.Contains("BILL_LIMITS"))
            {
                // The value is compared as exact text. " 1", "01" and an empty string match
                // neither case. A key that is present with a null value also matches no case and
                // returns the empty dictionary from above, while a missing key runs the combined
                // query.
                switch (dicParam["BILL_LIMITS"])
                {
                    // "1" sends the request to the current-table builder, whose inner join to the
                    // dealer table keeps only ORG_TYPE '1' or '3'.
                    case "1":
                        reMap = DataQueryHold(dicParam);
                        break;
                    // "2" sends the request to the history builder. It reads T_FI_BILL_INFO_HIS
                    // and has no ORG_TYPE join, so it can list bills of dealers that the
                    // current-table query would drop.
                    case "2":
                        reMap = DataQueryHistory(dicParam);
                        break;
                }
            }
            else
            {

                // Runs current plus history. This is the only path that reads both tables.
                reMap = DataQueryAll(dicParam);
            }

            // The dictionary comes back as the chosen builder's QueryPage returned it. This method
            // adds no keys of its own.
            return reMap;
        }

        /// <summary>
        /// Builds one statement with two branches joined by UNION ALL: current bills first, history
        /// bills second. Each filter call adds its fragment to the text written so far. The first
        /// block of filters therefore applies only to the current branch, and the second block only
        /// to the history branch. Moving a filter across the UNION ALL changes which records it
        /// narrows.
        /// </summary>
        private IDictionary<string, object> DataQueryAll(IDictionary<string, string> dicParam)
        {
            // The parser is local to this call and holds only this statement's text and fragments.
            // The order of the Sql and Like calls below fixes where each fragment lands in the
            // statement.
            var sql = new SqlQueryParser();


            // WHERE 1=1 lets every optional fragment start with AND, whichever ones are supplied.
            // A.IS_ENABLE='1' in WHERE drops the null-extended rows that the RIGHT JOIN to E would
            // give for discount rows with no matching bill, so only rows with a bill are returned.
            // The INNER JOIN to DLR keeps only bills whose dealer has ORG_TYPE '1' or '3'. DECODE
            // leaves a null SEND_FLAG null, shows '1' as sent, and shows any other value as not
            // sent.
            sql.Sql(@"SELECT
                           H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE/*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                         to_char(  A.AMOUNT,'999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           E.ACCRUAL_DAYS /*经销商贴息天数*/,
                           E.EXEMPT_DAYS /*经销商减免天数*/,
                           E.PREFERENCE_RATE /*经销商优惠利率*/,
                           E.ACCRUAL_RATE /*经销商贴现利率*/,
                        to_char(   E.ACCRUAL_AMOUNT,'999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT /*经销商贴息*/,
                           E.TOTAL_NO /*经销商贴息汇总单号*/,
                        A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO A   
                           INNER JOIN  T_MDM_ORG_DLR DLR ON DLR.DLR_ID=A.DLR_ID AND DLR.ORG_TYPE IN ('1','3')
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1'        
                        ");


            // Each fragment is bound to the parameter with the same name as its key, so the key
            // must match the @name in the text.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // The BILL_STATE parameter filters on A.IS_ELECTRO. The BILL_STATE output column comes
            // from the lookup of A.BILL_STATE, a different column.
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // DLR_ID is compared with the bill's own dealer. In this branch the inner join to DLR
            // has already removed dealers outside ORG_TYPE '1' and '3'. A DLR_ID of another type
            // can therefore only return rows from the history branch.
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            // BILL_OPEN_BANK and BILL_NO go through Like rather than Sql, and their SQL text holds
            // no '%'. The two holder filters further down build their wildcards in the SQL itself
            // with ||.
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            // BILL_NO is read from A, so a bill number found only on a discount row with no
            // enabled bill is not reachable here.
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            // A start date is parsed as YYYY-MM-DD at midnight and is inclusive.
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            // An end date compares with < date+1, so the whole end day is included. With end day
            // D, a bill due late in the afternoon of D is kept, and one due at midnight of D+1 is
            // not. A plain <= would drop every time of day after midnight on D.
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            // The open-date pair follows the same pattern as the due-date pair: the start is
            // inclusive at midnight and the end is exclusive at the day after. The two bounds are
            // separate fragments with separate keys.
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            // SIGN_DATE is read from A, the bill. With both bounds set to day D, the pair keeps
            // every bill signed at any time on D.
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            // CREATED_DATE comes from E, the discount row, not from the bill. A bill with two
            // enabled discount rows can have one kept and the other dropped by this range.
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // Both amount bounds are inclusive and compare the raw number, not the formatted text
            // in the output. A value that is not numeric makes TO_NUMBER fail the whole query.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            // With S_AMOUNT 1000 and E_AMOUNT 5000, bills of exactly 1000 and exactly 5000 are
            // both kept. A start larger than the end leaves this branch with no rows.
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            //经销商resultset 当前账户名称 出票银行 账号
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            // The holder values are wrapped in '%' by ||, so any stored value containing the given
            // text matches. A '%' or '_' inside the given text still acts as a LIKE wildcard.
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");


            // UNION ALL keeps duplicates, so a bill present in both tables appears twice. This
            // branch must list the same number of columns, in the same order and with compatible
            // types, as the first branch. Unlike the current branch, it has no ORG_TYPE join.
            sql.Sql(@"UNION ALL 
                        SELECT
                           H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE/*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                        to_char(   AMOUNT,'999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           E.ACCRUAL_DAYS /*经销商贴息天数*/,
                           E.EXEMPT_DAYS /*经销商减免天数*/,
                           E.PREFERENCE_RATE /*经销商优惠利率*/,
                           E.ACCRUAL_RATE /*经销商贴现利率*/,
                        to_char(   E.ACCRUAL_AMOUNT,'999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT /*经销商贴息*/,
                           E.TOTAL_NO /*经销商贴息汇总单号*/,
                        A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO_HIS A   
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1' 
                        ");
            // Repeats the first branch's filters for the history table. A new filter has to be
            // added in both blocks to narrow both sources.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // This branch again filters on A.IS_ELECTRO, now of the history table, so that table
            // has to carry the column for the statement to run.
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // With no ORG_TYPE join in this branch, a DLR_ID of any dealer type can still return
            // history rows.
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            // Each @name now appears twice in one statement, once per branch, because both blocks
            // use the same keys.
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            // The discount-order dates again test the LEFT JOINed I. On history rows, too, a
            // supplied bound drops rows whose discount row has no order.
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // Amount bounds on the history branch compare the raw A.AMOUNT, as in the current
            // branch, so the formatted text column plays no part.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            //经销商resultset 当前账户名称 出票银行 账号
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            // This is the last fragment before paging. Anything appended after it would narrow the
            // history branch only.
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");

            // A paged result over the whole union.
            return sql.QueryPage(dicParam);
        }

        /// <summary>
        /// Current bills only, restricted by the dealer ORG_TYPE join.
        /// </summary>
        private IDictionary<string, object> DataQueryHold(IDictionary<string, string> dicParam)
        {
            // This builder emits a single SELECT, so every fragment below narrows the whole
            // result, unlike the two-branch DataQueryAll.
            var sql = new SqlQueryParser();


            // AMOUNT and ACCRUAL_AMOUNT are returned as text through to_char. The leading 0 before
            // the decimal keeps a zero integer part, so 0.5 becomes "0.50" and 1234567.5 becomes
            // "1,234,567.50". Sorting or summing these columns in the caller works on strings.
            sql.Sql(@"SELECT
                           H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE/*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                          to_char( AMOUNT,'999,999,999,999,999,999,999,990.00') as AMOUNT /*票面金额*/,
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           E.ACCRUAL_DAYS /*经销商贴息天数*/,
                           E.EXEMPT_DAYS /*经销商减免天数*/,
                           E.PREFERENCE_RATE /*经销商优惠利率*/,
                           E.ACCRUAL_RATE /*经销商贴现利率*/,
                         to_char(  E.ACCRUAL_AMOUNT,'999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT /*经销商贴息*/,
                           E.TOTAL_NO /*经销商贴息汇总单号*/,
A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO A   
                          INNER JOIN  T_MDM_ORG_DLR DLR ON DLR.DLR_ID=A.DLR_ID AND DLR.ORG_TYPE IN ('1','3')
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1'        
                        ");


            // Same filter set as the current branch of DataQueryAll.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // As in the other builders, the BILL_STATE filter and the output column of the same
            // name read different source columns. A displayed state therefore need not match the
            // requested value.
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // A DLR_ID whose dealer has an ORG_TYPE other than '1' or '3' yields no rows here,
            // because the inner join drops the bill before this filter is tested.
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            // With S_BILL_DUE_DATE and E_BILL_DUE_DATE both set to day D, the range runs from D at
            // midnight up to, but not including, D+1 at midnight: one full day.
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            // A discount-date bound removes rows with no matching discount order, since
            // I.DISCOUNT_BEGIN_DATE is then null.
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // TO_NUMBER turns the dictionary string into a number before the comparison, so "1000"
            // and "1000.00" give the same bound.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            // The holder account and bank use contains-matching built in SQL. Given "12", an
            // account ending in "123" and one starting with "912" both match.
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");




            // QueryPage receives the same dicParam that supplied the filter values. The shape of
            // the returned dictionary is decided by the parser, not here.
            return sql.QueryPage(dicParam);
        }
        /// <summary>
        /// History bills only. There is no ORG_TYPE join here, so dealers of any type are included.
        /// </summary>
        private IDictionary<string, object> DataQueryHistory(IDictionary<string, string> dicParam)
        {
            // Another fresh parser; nothing from the other builders carries over.
            var sql = new SqlQueryParser();


            sql.Sql(@"SELECT
                           H.DLR_ACCOUNT_NAME /*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS BILL_STATE/*票据状态*/,
                           A.PV_COMP_CODE /*公司代码*/,
                           A.BILL_NO /*票据号码*/,
                           A.BILL_OPEN_NAME /*出票人*/,
                           A.BILL_OPEN_DATE /*出票日期*/,
                           A.BILL_DUE_DATE /*到期日期*/,
                          to_char( A.AMOUNT,'999,999,999,999,999,999,999,990.00') as AMOUNT ,/*票面金额*/
                           A.BILL_OPEN_BANK /*出票银行*/,
                           A.SIGN_DATE /*收票日期*/,
                           G.DLR_SHORT_NAME /*专营店*/,
                           A.DISCARD_REMARK /*备注*/,
                           G.SAP_DLR_ID /*SAP客户号*/,
                           E.ACCRUAL_DAYS /*经销商贴息天数*/,
                           E.EXEMPT_DAYS /*经销商减免天数*/,
                           E.PREFERENCE_RATE /*经销商优惠利率*/,
                           E.ACCRUAL_RATE /*经销商贴现利率*/,
                          to_char( E.ACCRUAL_AMOUNT,'999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT ,/*经销商贴息*/
                           E.TOTAL_NO /*经销商贴息汇总单号*/,
A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS SEND_FLAG/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO_HIS A   
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1' 
                        ");
            // Same filters as the history branch of DataQueryAll.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // On history rows, too, this filter reads A.IS_ELECTRO, while the displayed BILL_STATE
            // comes from the lookup.
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // Dealers of every ORG_TYPE pass here, so a DLR_ID that returns nothing under
            // BILL_LIMITS "1" can return rows under "2".
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            // BILL_NO goes through Like, as in the current-table builders, so the matching rule is
            // the same in both sources.
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // An inclusive upper bound, like the lower one above, so a bill equal to E_AMOUNT is
            // kept.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            // The holder filters search the history table's own holder columns, which may differ
            // from the bill's current holder.
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");

            // One page from the history table alone. No current-table rows are mixed in.
            return sql.QueryPage(dicParam);
        }
        #region 数据集导出

        /// <summary>
        /// Export counterpart of QueryData, with the same BILL_LIMITS rule. An unknown value
        /// returns an empty DataTable with no columns.
        /// </summary>
        public DataTable QueryDataExport(IDictionary<string, string> dicParam)
        {
            // Starts empty so an unmatched BILL_LIMITS value still returns a non-null table.
            DataTable reMap = new DataTable();
            // A null dicParam throws here as well, before any query is built.
            if (dicParam.Keys.Contains("BILL_LIMITS"))
            {
                // This is the same exact-text switch as QueryData. A present but unmatched value,
                // including null or empty, returns the column-less table created above.
                switch (dicParam["BILL_LIMITS"])
                {
                    // "1" exports current bills through DataExportHold, which keeps the ORG_TYPE
                    // join.
                    case "1":
                        reMap = DataExportHold(dicParam);
                        break;
                    // "2" exports history bills through DataExportHistory, with no ORG_TYPE join.
                    case "2":
                        reMap = DataExportHistory(dicParam);
                        break;
                }
            }
            else
            {
                // A missing key exports both sources in one table. This is the only export path
                // that reads both tables.
                reMap = DataExportAll(dicParam);
            }
            // The caller receives the table as the chosen builder produced it. No columns are
            // renamed or reordered in C#.
            return reMap;
        }

        /// <summary>
        /// Current plus history, unpaged. The Chinese aliases become the DataTable column names and
        /// are used as export headers. BILL_HOLD_BANK and BILL_HOLD_ACCOUNT keep their database
        /// names.
        /// </summary>
        private DataTable DataExportAll(IDictionary<string, string> dicParam)
        {
            DataTable reMap = new DataTable();


            // One parser collects both branches, because the single Query call below has to send
            // them as one statement.
            var sql = new SqlQueryParser();

            // Column order and aliases here must match the UNION ALL branch below. With a union,
            // the result takes its column names from the first branch.
            sql.Sql(@"SELECT
                           H.DLR_ACCOUNT_NAME AS 账户/*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态/*票据状态*/,
                           A.PV_COMP_CODE AS 公司代码/*公司代码*/,
                           A.BILL_NO AS 票据号码/*票据号码*/,
                           A.BILL_OPEN_NAME AS 出票人/*出票人*/,
                           A.BILL_OPEN_DATE AS 出票日期/*出票日期*/,
                           A.BILL_DUE_DATE AS 到期日期/*到期日期*/,
                         to_char(  A.AMOUNT,'999,999,999,999,999,999,999,990.00')  AS 票面金额/*票面金额*/,
                           A.BILL_OPEN_BANK AS 出票银行/*出票银行*/,
                           A.SIGN_DATE AS 收票日期/*收票日期*/,
                           G.DLR_SHORT_NAME AS 专营店/*专营店*/,
                           A.DISCARD_REMARK AS 备注/*备注*/,
                           G.SAP_DLR_ID AS SAP客户号/*SAP客户号*/,
                           E.ACCRUAL_DAYS AS 经销商贴息天数/*经销商贴息天数*/,
                           E.EXEMPT_DAYS AS 经销商减免天数/*经销商减免天数*/,
                           E.PREFERENCE_RATE AS 经销商优惠利率/*经销商优惠利率*/,
                           E.ACCRUAL_RATE AS 经销商贴现利率/*经销商贴现利率*/,
                        to_char(   E.ACCRUAL_AMOUNT,'999,999,999,999,999,999,999,990.00') AS 经销商贴息/*经销商贴息*/,
                           E.TOTAL_NO AS 经销商贴息汇总单号/*经销商贴息汇总单号*/,
A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 经销商贴息是否发送/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO A   
                                INNER JOIN  T_MDM_ORG_DLR DLR ON DLR.DLR_ID=A.DLR_ID AND DLR.ORG_TYPE IN ('1','3')
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1'        
                        ");


            // This block narrows only the current branch, because it is appended before the UNION
            // ALL.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // This filter and the output column 票据状态 read different source columns, as in the
            // paged queries.
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // Combined with the ORG_TYPE join, a DLR_ID of another dealer type contributes nothing
            // from this branch.
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            // The due-date range has the same full-day end as on screen, so an export and a screen
            // query with the same dates cover the same days.
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            // Discount-order dates still test the LEFT JOINed I, so a supplied bound drops rows
            // with no order from this branch.
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // The bounds compare the raw amount, while the exported 票面金额 column holds the
            // formatted text.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            // The next fragment is the UNION ALL, which closes this branch's WHERE. A filter added
            // after that call narrows only history rows.
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");

            // The history branch has no ORG_TYPE join, as in DataQueryAll.
            sql.Sql(@"UNION ALL 
                        SELECT
                           H.DLR_ACCOUNT_NAME AS 账户/*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态/*票据状态*/,
                           A.PV_COMP_CODE AS 公司代码/*公司代码*/,
                           A.BILL_NO AS 票据号码/*票据号码*/,
                           A.BILL_OPEN_NAME AS 出票人/*出票人*/,
                           A.BILL_OPEN_DATE AS 出票日期/*出票日期*/,
                           A.BILL_DUE_DATE AS 到期日期/*到期日期*/,
                         to_char(  A.AMOUNT,'999,999,999,999,999,999,999,990.00')  AS 票面金额/*票面金额*/,
                           A.BILL_OPEN_BANK AS 出票银行/*出票银行*/,
                           A.SIGN_DATE AS 收票日期/*收票日期*/,
                           G.DLR_SHORT_NAME AS 专营店/*专营店*/,
                           A.DISCARD_REMARK AS 备注/*备注*/,
                           G.SAP_DLR_ID AS SAP客户号/*SAP客户号*/,
                           E.ACCRUAL_DAYS AS 经销商贴息天数/*经销商贴息天数*/,
                           E.EXEMPT_DAYS AS 经销商减免天数/*经销商减免天数*/,
                           E.PREFERENCE_RATE AS 经销商优惠利率/*经销商优惠利率*/,
                           E.ACCRUAL_RATE AS 经销商贴现利率/*经销商贴现利率*/,
                          to_char( E.ACCRUAL_AMOUNT,'999,999,999,999,999,999,999,990.00') AS 经销商贴息/*经销商贴息*/,
                           E.TOTAL_NO AS 经销商贴息汇总单号/*经销商贴息汇总单号*/,
A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 经销商贴息是否发送/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO_HIS A   
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1' 
                        ");
            // Repeats the first branch's filters for the history table, so a PV_COMP_CODE value
            // narrows both branches.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // This filter and 票据状态 read different columns here too, now from the history table.
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // Without the ORG_TYPE join, this DLR_ID filter applies to dealers of every type in
            // the history branch.
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // The amount bounds narrow the history branch by the raw number, as in the branch
            // above.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            // This is the last fragment before Query. Anything added after it would narrow only
            // the history branch.
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");

            // Returns every matching row in one table, with no paging, so the size depends
            // entirely on the filters.
            reMap = sql.Query(dicParam);

            // Rows from the current table come first and history rows follow, in the order UNION
            // ALL produced them. There is no ORDER BY here.
            return reMap;
        }

        /// <summary>
        /// Current bills only, for export. It uses the same joins and filters as DataQueryHold.
        /// </summary>
        private DataTable DataExportHold(IDictionary<string, string> dicParam)
        {
            DataTable reMap = new DataTable();
            // This parser serves only the single current-table SELECT that follows.
            var sql = new SqlQueryParser();

            // Uses the same to_char formatting as the paged query, so exported amounts are text
            // with group separators.
            sql.Sql(@"SELECT
                           H.DLR_ACCOUNT_NAME AS 账户/*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态/*票据状态*/,
                           A.PV_COMP_CODE AS 公司代码/*公司代码*/,
                           A.BILL_NO AS 票据号码/*票据号码*/,
                           A.BILL_OPEN_NAME AS 出票人/*出票人*/,
                           A.BILL_OPEN_DATE AS 出票日期/*出票日期*/,
                           A.BILL_DUE_DATE AS 到期日期/*到期日期*/,
                         to_char(  A.AMOUNT,'999,999,999,999,999,999,999,990.00')  AS 票面金额/*票面金额*/,
                           A.BILL_OPEN_BANK AS 出票银行/*出票银行*/,
                           A.SIGN_DATE AS 收票日期/*收票日期*/,
                           G.DLR_SHORT_NAME AS 专营店/*专营店*/,
                           A.DISCARD_REMARK AS 备注/*备注*/,
                           G.SAP_DLR_ID AS SAP客户号/*SAP客户号*/,
                           E.ACCRUAL_DAYS AS 经销商贴息天数/*经销商贴息天数*/,
                           E.EXEMPT_DAYS AS 经销商减免天数/*经销商减免天数*/,
                           E.PREFERENCE_RATE AS 经销商优惠利率/*经销商优惠利率*/,
                           E.ACCRUAL_RATE AS 经销商贴现利率/*经销商贴现利率*/,
                        to_char(   E.ACCRUAL_AMOUNT ,'999,999,999,999,999,999,999,990.00') AS 经销商贴息/*经销商贴息*/,
                           E.TOTAL_NO AS 经销商贴息汇总单号/*经销商贴息汇总单号*/,
A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 经销商贴息是否发送/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO A   
                            INNER JOIN  T_MDM_ORG_DLR DLR ON DLR.DLR_ID=A.DLR_ID AND DLR.ORG_TYPE IN ('1','3')
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1'        
                        ");


            // The fragment set matches DataQueryHold's, so an export and a screen query with the
            // same dicParam apply the same filters to the current table.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // As on screen, a DLR_ID outside ORG_TYPE '1' and '3' yields an empty export, because
            // the inner join drops the bill first.
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            // A discount-order date bound drops rows whose discount row has no order, because I's
            // date is then null.
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // A non-numeric S_AMOUNT makes TO_NUMBER fail the whole export, not just this filter.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");

            // This method calls Query, not QueryPage, so it returns one DataTable instead of a
            // page dictionary.
            reMap = sql.Query(dicParam);

            // The column names are the Chinese aliases from the SELECT above, plus BILL_HOLD_BANK
            // and BILL_HOLD_ACCOUNT under their database names.
            return reMap;
        }
        /// <summary>
        /// History bills for export. As in DataQueryHistory, there is no ORG_TYPE join here, so the
        /// export lists the same bills as the screen.
        /// </summary>
        private DataTable DataExportHistory(IDictionary<string, string> dicParam)
        {
            DataTable reMap = new DataTable();

            // A parser local to this call, holding the single history SELECT and its fragments.
            var sql = new SqlQueryParser();


            // The aliases match the other export builders, so each export path yields the same
            // headers. Each row is one enabled E row, so a bill with several enabled discount rows
            // fills several rows in the export.
            sql.Sql(@"SELECT
                           H.DLR_ACCOUNT_NAME AS 账户/*账户*/,
                           F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''） AS 票据状态/*票据状态*/,
                           A.PV_COMP_CODE AS 公司代码/*公司代码*/,
                           A.BILL_NO AS 票据号码/*票据号码*/,
                           A.BILL_OPEN_NAME AS 出票人/*出票人*/,
                           A.BILL_OPEN_DATE AS 出票日期/*出票日期*/,
                           A.BILL_DUE_DATE AS 到期日期/*到期日期*/,
                         to_char(  A.AMOUNT,'999,999,999,999,999,999,999,990.00')  AS 票面金额/*票面金额*/,
                           A.BILL_OPEN_BANK AS 出票银行/*出票银行*/,
                           A.SIGN_DATE AS 收票日期/*收票日期*/,
                           G.DLR_SHORT_NAME AS 专营店/*专营店*/,
                           A.DISCARD_REMARK AS 备注/*备注*/,
                           G.SAP_DLR_ID AS SAP客户号/*SAP客户号*/,
                           E.ACCRUAL_DAYS AS 经销商贴息天数/*经销商贴息天数*/,
                           E.EXEMPT_DAYS AS 经销商减免天数/*经销商减免天数*/,
                           E.PREFERENCE_RATE AS 经销商优惠利率/*经销商优惠利率*/,
                           E.ACCRUAL_RATE AS 经销商贴现利率/*经销商贴现利率*/,
                        to_char(   E.ACCRUAL_AMOUNT ,'999,999,999,999,999,999,999,990.00') AS 经销商贴息/*经销商贴息*/,
                           E.TOTAL_NO AS 经销商贴息汇总单号/*经销商贴息汇总单号*/,
A.BILL_HOLD_BANK,
                        A.BILL_HOLD_ACCOUNT,
                           DECODE(E.SEND_FLAG,NULL,NULL,'1','已发送','未发送') AS 经销商贴息是否发送/*经销商贴息是否发送*/
                           FROM   T_FI_BILL_INFO_HIS A   
                               RIGHT JOIN T_FI_ACCURAL E   ON A.BILL_INFO_ID=E.BILL_INFO_ID AND E.IS_ENABLE='1'
                               LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                               LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H     ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                               LEFT JOIN T_CYVATRA_BU_DISCOUNT_ORDER I ON I.DISCOUNT_ORDER_ID=E.DISCOUNT_ORDER_ID
                               WHERE 1=1 AND A.IS_ENABLE='1' 
                        ");
            // Same filters as DataQueryHistory, applied to the single history branch.
            sql.Sql("PV_COMP_CODE", "      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // This filter reads A.IS_ELECTRO of the history table, while 票据状态 comes from the
            // lookup of A.BILL_STATE.
            sql.Sql("BILL_STATE", "      AND A.IS_ELECTRO = @BILL_STATE/*票据形式*/");
            // Dealers of every ORG_TYPE pass, so this export can hold rows that a BILL_LIMITS "1"
            // export would not.
            sql.Sql("DLR_ID", "      AND A.DLR_ID = @DLR_ID/*专营店*/");
            sql.Like("BILL_OPEN_BANK", "      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/");
            sql.Like("BILL_NO", "      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            sql.Sql("S_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            sql.Sql("E_BILL_DUE_DATE", "      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日结束*/");
            sql.Sql("S_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*开票开始*/");
            sql.Sql("E_BILL_OPEN_DATE", "      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*开票结束*/");
            sql.Sql("S_BILL_SIGN_DATE", "      AND A.SIGN_DATE >= TO_DATE(@S_BILL_SIGN_DATE,'YYYY-MM-DD')/*收票开始*/");
            sql.Sql("E_BILL_SIGN_DATE", "      AND A.SIGN_DATE < TO_DATE(@E_BILL_SIGN_DATE,'YYYY-MM-DD')+1/*收票结束*/");
            // A discount-order date bound drops history rows with no order, because I's date is
            // then null.
            sql.Sql("S_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE >= TO_DATE(@S_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')/*折扣单产生开始时间*/");
            sql.Sql("E_DISCOUNT_BEGIN_DATE", "      AND I.DISCOUNT_BEGIN_DATE < TO_DATE(@E_DISCOUNT_BEGIN_DATE,'YYYY-MM-DD')+1/*折扣单产生结束时间*/");
            sql.Sql("S_CREATED_DATE", "      AND E.CREATED_DATE >= TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD')/*贴息开始时间*/");
            sql.Sql("E_CREATED_DATE", "      AND E.CREATED_DATE < TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1/*贴息结束时间*/");
            // The bounds are inclusive and numeric. S_AMOUNT 1000 keeps a bill of exactly 1000.
            sql.Sql("S_AMOUNT", "      AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)/*票据开始金额*/");
            sql.Sql("E_AMOUNT", "      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)/*票据结束金额*/");
            sql.Sql("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            sql.Sql("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");
            // Unpaged, like the other export methods.
            reMap = sql.Query(dicParam);
            // Only history rows are in this table. Current-table rows need BILL_LIMITS "1" or no
            // key at all.
            return reMap;
        }

        #endregion
    }
}
