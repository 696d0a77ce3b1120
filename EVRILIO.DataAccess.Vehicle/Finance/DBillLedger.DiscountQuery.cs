/*
 * Builds Oracle queries over bill records (T_FI_BILL_INFO) and their discount rows (T_FI_DISCOUNT)
 * for a bill-discount ledger. QueryDiscount starts from every enabled bill and left-joins its
 * discount row. It then narrows the rows by filters drawn from dicParam, drops bills that have a
 * receipt or endorsement record, and returns one DataTable. QueryDiscountPage starts from discount
 * rows and joins them to current bills and, through a UNION, to archived bills in
 * T_FI_BILL_INFO_HIS, then hands the same dicParam to the parser's paging query. In both methods
 * the fixed SELECT is given first and each filter is appended after it, so the order of calls
 * builds the WHERE clause text.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 贴现台账查询
    /// </summary>
    public partial class DBillLedger
    {
        /// <summary>
        /// 贴现查询
        /// </summary>
        public DataTable QueryDiscount(IDictionary<string, string> dicParam)
        {
            // A new parser is created on each call, so SQL text appended for one query never
            // carries over into another.
            SqlQueryParser parser = new SqlQueryParser();
            // The base statement ends with WHERE F.IS_ENABLE='1', so every later fragment must
            // begin with AND. The LEFT JOIN keeps bills that have no discount row, and their T
            // columns read as null. Such a bill still shows the not-sent label, because DECODE
            // maps every value other than '1', null included, to it. Amounts go through to_char
            // with a grouping mask, so 1234567.5 comes back as the text 1,234,567.50 rather than a
            // number. Each lookup subquery may match at most one row, or Oracle raises an error.
            parser.Sql(@"SELECT 
                       '0' SELECTED,
                        F.BILL_STATE,  /*票据状态*/
                        F.DLR_ID,  /*专营店ID*/
                        (SELECT D.DLR_SHORT_NAME FROM  V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=F.DLR_ID) DLR_NAME, /*专营店名称*/
                        (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=F.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                        F.PV_COMP_CODE,  /*公司代码*/
                        F.IS_ELECTRO,  /*票据形式*/
                        (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=F.IS_ELECTRO) AS IS_ELECTRO_CN ,   /*票据形式名*/
                        F.BILL_NO,  /*票据号码*/
                        F.BILL_INFO_ID,   /*票据ID*/
                        F.RECEIVE_BANK, /*到款银行*/
                        F.RECEIVE_ACCOUNT, /*到款帐号*/
                        TO_CHAR(F.BILL_OPEN_DATE,'YYYY-MM-DD') BILL_OPEN_DATE,   /*出票日期*/
                        TO_CHAR(F.BILL_DUE_DATE,'YYYY-MM-DD') BILL_DUE_DATE,  /*到期日期*/
                        to_char(F.AMOUNT,   '999,999,999,999,999,999,999,990.00') as  AMOUNT, /*票面金额*/
                        TO_CHAR(F.SIGN_DATE,'YYYY-MM-DD') SIGN_DATE,  /*收票日期*/
                        F.BILL_OPEN_BANK,  /*出票银行*/
                        T.DEAL_DATE,  /*交票日期*/
                        T.ACCRUAL_BANK,  /*贴现行*/
                        (SELECT DISTINCT HOST_BANK_NAME FROM T_VE_BU_HOST_ACCOUNTNO H WHERE H.HOST_ACCOUNTNO_ID=T.ACCRUAL_BANK) AS ACCRUAL_BANK_CN,
                        T.TOTAL_NO,    /*汇总单号*/
                        T.ACCRUAL_DATE,   /*贴现日期*/
                        T.ACCRUAL_RATE,   /*贴现率*/
                        T.ACCRUAL_AMOUNT,  /*银行实收贴现率*/
                        T.DISCOUNT_DAYS,  /*银行计息贴现期*/
                        T.RECEIPT_DATE,  /*到帐日期*/
                        F.DLR_ACCOUNT_CODE,  /*帐户*/
                        (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=F.DLR_ACCOUNT_CODE AND T.MODEL_NAME='VE') DLR_ACCOUNT_NAME,/*账户*/
                        T.BANK_SERIAL_NO , /*银行浪水*/
                        T.SEND_FLAG,   /*发送标记*/
                        DECODE(T.SEND_FLAG,'1','已发送','未发送') SENDFLAGNAME,  /*发送状态*/
                        T.BILL_DISCOUNT_ID,   /*ID*/
                      to_char(  T.ACCRUAL_AMOUNT,  '999,999,999,999,999,999,999,990.00') as  ACCRUAL_AMOUNT,  /*贴息金额*/
                        T.UPDATE_CONTROL_ID,  /*并发*/
                        BILL_HOLD_BANK, /*持票银行*/
                        BILL_HOLD_ACCOUNT
                        FROM 
                       T_FI_BILL_INFO F
                        LEFT JOIN T_FI_DISCOUNT T
                        ON F.BILL_INFO_ID=T.BILL_INFO_ID
                        WHERE F.IS_ENABLE='1'
                        ");
            // The dealer filter is text built by StringHelper from the DLR_ID value for column
            // F.DLR_ID, not a bound @ parameter, and it is added only when that key is present.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "F.DLR_ID"));
            }
            // Here the wildcards are joined in SQL around the bound value, so a value of ABC
            // matches any receive bank that contains ABC anywhere.
            parser.Condition("RECEIVE_BANK", "AND F.RECEIVE_BANK LIKE '%' || @RECEIVE_BANK || '%'");
            parser.Condition("RECEIVE_ACCOUNT", "AND F.RECEIVE_ACCOUNT LIKE '%' || @RECEIVE_ACCOUNT || '%'");
            parser.Sql("IS_ELECTRO", " AND F.IS_ELECTRO=@IS_ELECTRO");
            parser.Sql("PV_COMP_CODE", @"      AND F.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            parser.Like("BILL_OPEN_BANK", " AND F.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
            // Date values must be strings in YYYY-MM-DD form, because each one is turned into a
            // date by TO_DATE with that mask.
            parser.Sql("BILL_OPEN_DATE", " AND F.BILL_OPEN_DATE >= TO_DATE(@BILL_OPEN_DATE,'YYYY-MM-DD') /*出票日*/");
            parser.Sql("BILL_DUE_DATE_BEGIN", " AND F.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD') ");
            // End bounds use < TO_DATE(end)+1 so the whole end day counts. With an end value D, a
            // bill due at 15:30 on D is before midnight of D+1 and is kept, while one at 00:00 on
            // D+1 is not. The sign-date and discount-date end bounds below follow the same
            // pattern.
            parser.Sql("BILL_DUE_DATE_END", " AND F.BILL_DUE_DATE < TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1 ");
            parser.Sql("SIGN_DATE_BEGIN", " AND F.SIGN_DATE >= TO_DATE(@SIGN_DATE_BEGIN,'YYYY-MM-DD')  /*收票日*/");
            parser.Sql("SIGN_DATE_BEG", " AND F.SIGN_DATE >= TO_DATE(@SIGN_DATE_BEG,'YYYY-MM-DD')  /*收票日*/");
            parser.Sql("SIGN_DATE_END", " AND F.SIGN_DATE < TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')+1 ");
            // These conditions test T columns. Once either is applied, bills with no discount row
            // drop out, because a null ACCRUAL_DATE fails any comparison.
            parser.Sql("ACCRUAL_DATE_BEGIN", " AND T.ACCRUAL_DATE >= TO_DATE(@ACCRUAL_DATE_BEGIN,'YYYY-MM-DD') /*贴现开始时间*/");
            parser.Sql("ACCRUAL_DATE_END", " AND T.ACCRUAL_DATE < TO_DATE(@ACCRUAL_DATE_END,'YYYY-MM-DD')+1 /*贴现开始时间*/");
            // Both amount bounds are inclusive: AMOUNT_BEGIN 100 with AMOUNT_END 500 keeps a bill
            // of exactly 500.
            parser.Sql("AMOUNT_BEGIN", " AND F.AMOUNT >= @AMOUNT_BEGIN");
            parser.Sql("AMOUNT_END", " AND F.AMOUNT <= @AMOUNT_END");
            parser.Like("BILL_NO", " AND F.BILL_NO LIKE @BILL_NO");
            parser.Like("BILL_HOLD_BANK", " AND F.BILL_HOLD_BANK LIKE @BILL_HOLD_BANK");
            parser.Like("BILL_HOLD_ACCOUNT", " AND F.BILL_HOLD_ACCOUNT LIKE @BILL_HOLD_ACCOUNT");
            parser.Sql("BILL_STATE", " AND F.BILL_STATE=@BILL_STATE");
            // BILL_STATES '0' keeps rows whose discount has no summary number, and this includes
            // bills with no discount row at all. '1' keeps only rows that have a summary number.
            // Any other value, or a missing key, adds no condition.
            if (dicParam.ContainsKey("BILL_STATES") && dicParam["BILL_STATES"] == "0")
            {
                parser.Sql(" AND T.TOTAL_NO IS NULL");
            }
            else if (dicParam.ContainsKey("BILL_STATES") && dicParam["BILL_STATES"] == "1")
            {
                parser.Sql(" AND T.TOTAL_NO IS NOT  NULL");
            }
            // With BILL_INPUT '1', a bill qualifies when it has no discount row yet, or when its
            // discount row still has no summary number.
            if (dicParam.ContainsKey("BILL_INPUT") && dicParam["BILL_INPUT"] == "1")
            {
                parser.Sql(" AND (T.BILL_DISCOUNT_ID IS  NULL OR (T.BILL_DISCOUNT_ID IS NOT NULL AND T.TOTAL_NO IS NULL))");
            }
            parser.Like("TOTAL_NO", " AND T.TOTAL_NO LIKE @TOTAL_NO");
            // These two exclusions are appended on every call, whatever dicParam holds, so a bill
            // with any receipt or endorsement record never appears in this result.
            parser.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_RECEIPT S WHERE S.BILL_INFO_ID=F.BILL_INFO_ID)  /*收款*/");
            parser.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_ENDORSEMENT N WHERE N.BILL_INFO_ID=F.BILL_INFO_ID)   /**/");
            // dicParam is passed again here so the @ names in the fragments above can be bound
            // from its entries.
            return parser.Query(dicParam);
        }

        #region 贴现汇总查询

        /// <summary>
        /// Lists discount records with their bill details for a paged result, covering both held
        /// bills and history bills, and tags each row through BILL_LIMITS_N. The same dicParam keys
        /// feed both halves of the UNION, and the returned dictionary comes straight from the
        /// parser's QueryPage.
        /// </summary>
        public IDictionary<string, object> QueryDiscountPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The driving table is T_FI_DISCOUNT through the RIGHT JOIN, and only enabled discount
            // rows are joined. The WHERE on A.IS_ENABLE='1' then keeps only rows whose bill is
            // enabled. ACCRUAL_MONEY is the face amount minus the bank discount amount: 100000
            // minus 1250 gives 98,750.00, and the result is null if either value is null. Unlike
            // QueryDiscount, SEND_FLAG stays null here when the flag is null.
            parser.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                                   F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''）BILL_STATE /*票据状态*/,
                                   A.PV_COMP_CODE /*公司代码*/,
                                   A.BILL_NO /*票据号码*/,
                                   A.BILL_OPEN_NAME /*出票人*/,
                                   A.BILL_ENDORSER_NAME /*前手背书人*/,
                                   A.BILL_OPEN_DATE /*出票日期*/,
                                   A.BILL_DUE_DATE /*到期日期*/,
                                 to_char(  A.AMOUNT,   '999,999,999,999,999,999,999,990.00') as  AMOUNT /*票面金额*/,
                                   A.BILL_OPEN_BANK /*出票银行*/,
                                   A.SIGN_DATE /*收票日期*/,
                                A.BILL_HOLD_BANK,
                                A.BILL_HOLD_ACCOUNT,
                                   G.DLR_SHORT_NAME /*专营店*/,
                                   A.DISCARD_REMARK /*备注*/,
                                   G.SAP_DLR_ID /*SAP客户号*/,
                                   DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据')  IS_ELECTRO /*票据形式*/,
                                 (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P 
                                 WHERE P.LOOKUP_TYPE_CODE='VE0158'
                                 AND P.LOOKUP_VALUE_CODE=A.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                                   C.DEAL_DATE /*贴现交票日期*/,
                                   C.ACCRUAL_BANK /*贴现行*/,
                                   C.ACCRUAL_DATE /*贴现日期*/,
                                   C.ACCRUAL_RATE /*贴现率_年率*/,
                                  to_char(   C.ACCRUAL_AMOUNT  ,  '999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT /*银行实收贴现*/,
                                 to_char(  (A.AMOUNT-C.ACCRUAL_AMOUNT)   ,  '999,999,999,999,999,999,999,990.00') as  ACCRUAL_MONEY /*贴现金额*/,
                                   C.DISCOUNT_DAYS /*银行计息贴现期*/,
                                   C.RECEIPT_DATE /*贴现到帐时间*/,
                                   C.BANK_SERIAL_NO /*贴现到款流水号*/,
                                   C.TOTAL_NO /*贴现汇总单号*/,
                                   DECODE(C.SEND_FLAG,NULL,NULL,'1','已发送','未发送') SEND_FLAG /*贴现是否已发送*/,
                                   C.CERTIFICATE_NO /*贴现会计凭证号*/,
                                   C.CERTIFICATE_YEAR /*贴现会计年度*/,
                                   '持有票据' BILL_LIMITS_N
                                   FROM   T_FI_BILL_INFO A   
                                       RIGHT JOIN T_FI_DISCOUNT C ON A.BILL_INFO_ID=C.BILL_INFO_ID AND C.IS_ENABLE='1'
                                       LEFT JOIN V_VORG_ORGANIZATION_ALL G ON A.DLR_ID=G.DLR_ID
                                       LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                               FROM T_VE_DB_DLR_ACCOUNT X
                                              WHERE X.IS_ENABLE = '1'
                                                AND X.MODEL_NAME = 'VE') H
                                    ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                                       WHERE 1=1 AND A.IS_ENABLE='1'
                                                        ");
            // These filters must be appended before the UNION text so they attach to the held-bill
            // SELECT. They are repeated after the UNION because a condition written once
            // constrains only one side of it.
            parser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            parser.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            parser.Sql("DLR_SHORT_ID", @"      AND A.DLR_ID = @DLR_SHORT_ID");
            parser.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK", PercentSignStyle.Both);
            parser.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Both);
            parser.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            // As in QueryDiscount, the +1 on an end date makes the whole end day count.
            parser.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            parser.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            parser.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            parser.Sql("S_RECEIPT_DATE", @"      AND C.RECEIPT_DATE >= TO_DATE(@S_RECEIPT_DATE,'YYYY-MM-DD')");
            parser.Sql("E_RECEIPT_DATE", @"      AND C.RECEIPT_DATE < TO_DATE(@E_RECEIPT_DATE,'YYYY-MM-DD')+1");
            // TO_NUMBER turns the bound amount text into a number, so a value with non-numeric
            // characters makes the statement fail.
            parser.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            parser.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            parser.Sql("BILL_HOLD_BANK", @"       AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK || '%'");
            parser.Sql("BILL_HOLD_ACCOUNT", @"      AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT || '%'");
            parser.Sql("S_SIGN_DATE", @"      AND A.SIGN_DATE >= TO_DATE(@S_SIGN_DATE,'YYYY-MM-DD')");
            parser.Sql("E_SIGN_DATE", @"      AND A.SIGN_DATE < TO_DATE(@E_SIGN_DATE,'YYYY-MM-DD')+1");
            // BILL_LIMITS decides which half can return rows. A value of '1' passes only this
            // test, and '2' passes only the test in the history half, so either value limits the
            // result to one source table.
            parser.Sql("BILL_LIMITS", " AND '1'= @BILL_LIMITS");
            // UNION removes duplicate rows. BILL_LIMITS_N is a different constant in each half, so
            // a row from one table never merges with a row from the other. This half reads the
            // archive table and takes dealer names from T_MDM_ORG_DLR rather than the organisation
            // view. Its column list must match the first half in count, order and type.
            parser.Sql(@"UNION  
                                 SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                                   F_DB_GETLOOKVALUE('VE0158',A.BILL_STATE,''）BILL_STATE /*票据状态*/,
                                   A.PV_COMP_CODE /*公司代码*/,
                                   A.BILL_NO /*票据号码*/,
                                   A.BILL_OPEN_NAME /*出票人*/,
                                   A.BILL_ENDORSER_NAME /*前手背书人*/,
                                   A.BILL_OPEN_DATE /*出票日期*/,
                                   A.BILL_DUE_DATE /*到期日期*/,
                                  to_char( A.AMOUNT,  '999,999,999,999,999,999,999,990.00') as  AMOUNT /*票面金额*/,
                                   A.BILL_OPEN_BANK /*出票银行*/,
                                   A.SIGN_DATE /*收票日期*/,
                                A.BILL_HOLD_BANK,
                                A.BILL_HOLD_ACCOUNT,
                                   G.DLR_SHORT_NAME /*专营店*/,
                                   A.DISCARD_REMARK /*备注*/,
                                   G.SAP_DLR_ID /*SAP客户号*/,
                                   DECODE(A.IS_ELECTRO,1,'电子票据',2,'纸质票据') IS_ELECTRO /*票据形式*/,
                                  (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P 
                                 WHERE P.LOOKUP_TYPE_CODE='VE0158'
                                 AND P.LOOKUP_VALUE_CODE=A.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                                   C.DEAL_DATE /*贴现交票日期*/,
                                   C.ACCRUAL_BANK /*贴现行*/,
                                   C.ACCRUAL_DATE /*贴现日期*/,
                                   C.ACCRUAL_RATE /*贴现率_年率*/,
      to_char(   C.ACCRUAL_AMOUNT  ,  '999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT /*银行实收贴现*/,
                                  -- C.ACCRUAL_AMOUNT /*银行实收贴现*/,
                                 to_char(  (A.AMOUNT-C.ACCRUAL_AMOUNT), '999,999,999,999,999,999,999,990.00') as ACCRUAL_MONEY /* 贴现金额*/,
                                   C.DISCOUNT_DAYS /*银行计息贴现期*/,
                                   C.RECEIPT_DATE /*贴现到帐时间*/,
                                   C.BANK_SERIAL_NO /*贴现到款流水号*/,
                                   C.TOTAL_NO /*贴现汇总单号*/,
                                   DECODE(C.SEND_FLAG,NULL,NULL,'1','已发送','未发送') SEND_FLAG /*贴现是否已发送*/,
                                   C.CERTIFICATE_NO /*贴现会计凭证号*/,
                                   C.CERTIFICATE_YEAR /*贴现会计年度*/,
                                   '历史票据' BILL_LIMITS_N
                                   FROM   T_FI_BILL_INFO_HIS A   
                                       RIGHT JOIN T_FI_DISCOUNT C ON A.BILL_INFO_ID=C.BILL_INFO_ID AND C.IS_ENABLE='1'
                                       LEFT JOIN T_MDM_ORG_DLR G ON A.DLR_ID=G.DLR_ID
                                       LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                               FROM T_VE_DB_DLR_ACCOUNT X
                                              WHERE X.IS_ENABLE = '1'
                                                AND X.MODEL_NAME = 'VE') H
                                    ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                                       WHERE 1=1 AND A.IS_ENABLE='1'  ");
            // These conditions repeat the held-bill filters for the history half. A filter changed
            // above must be changed here too, or the two halves will filter differently.
            parser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            parser.Sql("BILL_STATE", @"      AND A.IS_ELECTRO = @BILL_STATE");
            parser.Sql("DLR_SHORT_ID", @"      AND A.DLR_ID = @DLR_SHORT_ID");
            parser.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK", PercentSignStyle.Both);
            parser.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO", PercentSignStyle.Both);
            parser.Sql("S_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')");
            parser.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1");
            parser.Sql("S_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')");
            parser.Sql("E_BILL_OPEN_DATE", @"      AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1");
            parser.Sql("S_RECEIPT_DATE", @"      AND C.RECEIPT_DATE >= TO_DATE(@S_RECEIPT_DATE,'YYYY-MM-DD')");
            parser.Sql("E_RECEIPT_DATE", @"      AND C.RECEIPT_DATE < TO_DATE(@E_RECEIPT_DATE,'YYYY-MM-DD')+1");
            parser.Sql("S_AMOUNT", @"       AND A.AMOUNT >= TO_NUMBER(@S_AMOUNT)");
            parser.Sql("E_AMOUNT", @"      AND A.AMOUNT <= TO_NUMBER(@E_AMOUNT)");
            parser.Sql("BILL_HOLD_BANK", @"       AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK || '%'");
            parser.Sql("BILL_HOLD_ACCOUNT", @"      AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT || '%'");
            parser.Sql("S_SIGN_DATE", @"      AND A.SIGN_DATE >= TO_DATE(@S_SIGN_DATE,'YYYY-MM-DD')");
            parser.Sql("E_SIGN_DATE", @"      AND A.SIGN_DATE < TO_DATE(@E_SIGN_DATE,'YYYY-MM-DD')+1");
            // This is the history-half counterpart of the '1' test before the UNION.
            parser.Sql("BILL_LIMITS", " AND '2'= @BILL_LIMITS");

            // Unlike QueryDiscount, this returns the parser's paging dictionary rather than a
            // DataTable, with dicParam supplying the bound values for both halves.
            return parser.QueryPage(dicParam);
        }


        #endregion
    }
}
