/*
 * Builds Oracle report queries for bill discount interest and for dealer fund accounts, runs them
 * through SqlQueryParser, and returns either a DataTable or a dictionary holding a table under
 * DT_RESULT or a paged result. Several methods build one statement as an ordered run of fragments
 * on a single parser. Keyed fragments carry @ parameters bound from the caller's dictionary, while
 * unkeyed fragments carry text built in C#. Each fund summary method has a detail method that uses
 * the same business-type codes, cash-type ranges and date-bound style, so a drill-down lists the
 * movements behind a summary column. The two legacy fund methods first look up OLD_DLR_ID, because
 * the old ledger is keyed by it, and write normalised period bounds back into the caller's
 * dictionary before querying. Two private helpers double single quotes for literals and turn comma
 * lists into quoted IN lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using VELTALIX.TEC.Data.Data2;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle
{
    /// <summary>
    /// The class has no fields, and every method creates its own SqlQueryParser, so two calls never
    /// share statement text. State can still pass between calls through the caller's dictionary.
    /// QueryDlrAmountMoney writes MDATE_MIN and MDATE_MAX into it, and QueryDlrAmountMoneyDetail
    /// also writes OLD_DLR_ID. The summary and detail methods are paired by business-type codes,
    /// cash-type lists and date rules. A change to a code list in one of them normally needs the
    /// same change in its partner, or drill-down totals stop matching the summary columns.
    /// </summary>
    public class DFrmBillAccrual
    {
        /// <summary>
        /// 获取票据贴息报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryFrmBillAccrual(IDictionary<string, string> dicData)
        {
            // Both branches return directly, so this variable is never assigned.
            DataTable dtresult = null;
            // Each branch assigns its own new parser before adding any fragment, so the choice of
            // source table is made once and no text from one branch reaches the other. A
            // BILLSTATUS value other than HIS, or a missing BILLSTATUS key, selects the held-bill
            // branch. Comparing with == against the literal is case-sensitive, so a lowercase his
            // also falls through to the held-bill source.
            SqlQueryParser sqlParser;
            // The HIS branch reads the history table and also restricts dealers to ORG_TYPE 1 or
            // 3. The other branch reads bills currently held and has no org-type filter.
            if (dicData.ContainsKey("BILLSTATUS") && dicData["BILLSTATUS"] == "HIS")
            {
                // The dealer master is LEFT JOINed, but the ORG_TYPE condition sits in the WHERE
                // clause. A history bill whose dealer has no master row therefore has a null
                // ORG_TYPE and is dropped. The held-bill branch has no such condition and keeps
                // such bills with a null DLR_FULL_NAME. The static BILL_SOURCE text column lets a
                // caller that combines results from both branches tell which table each row came
                // from.
                sqlParser = new SqlQueryParser();

                // Accrual days are the whole-day difference between due date and sign date. The
                // amount charges 0.4 percent per 30 days, rounded to cents. Example: 100000 over
                // 60 days gives 100000 * 60 / 30 * 0.4 / 100 = 800.00.
                sqlParser.Sql(@"SELECT 0 IS_SELECTED,
                               A.PV_COMP_CODE, /*公司代码*/
                               A.PRE_SAP_DLR_ID, /*SAP*/
                               A.BILL_NO, /*票据号码*/
                               TO_CHAR(A.SIGN_DATE, 'YYYY-MM-DD') AS SIGN_DATE, /*签收日期*/
                               TO_CHAR(A.BILL_DUE_DATE, 'YYYY-MM-DD') AS BILL_DUE_DATE, /*到期日*/
                               TO_CHAR(A.BILL_OPEN_DATE, 'YYYY-MM-DD') AS BILL_OPEN_DATE, /*出票日期*/
                               A.BILL_DUE_DATE - A.SIGN_DATE AS ACCRUAL_DAYS, /*贴息天数*/
                               ROUND(A.AMOUNT * (A.BILL_DUE_DATE - A.SIGN_DATE) / 30 * 0.4 / 100, 2) AS ACCRUAL_AMOUNT, /*金额*/
                               A.AMOUNT, /*金额*/
                               A.BILL_INFO_ID, /*票据ID*/
                               A.IS_ELECTRO, /*票据形式ID*/
                               A.BILL_STATE, /*票据状态*/
                               (SELECT LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE P
                                 WHERE P.LOOKUP_TYPE_CODE = 'VE0143'
                                   AND P.LOOKUP_VALUE_CODE = A.IS_ELECTRO) AS IS_ELECTRO_CN, /*区分电子票（1）据和纸票（0）*/
                               (SELECT LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE P
                                 WHERE P.LOOKUP_TYPE_CODE = 'VE0158'
                                   AND P.LOOKUP_VALUE_CODE = A.BILL_STATE) AS BILL_STATE_CN, /*票据状态*/
                               A.BILL_OPEN_BANK, /*出票银行*/
                               A.DLR_ID,
                               B.DLR_FULL_NAME, /*专营店全称*/
                               '历史票据' BILL_SOURCE
                          FROM T_FI_BILL_INFO_HIS A
                          LEFT JOIN T_MDM_ORG_DLR B
                            ON A.DLR_ID = B.DLR_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                            AND B.ORG_TYPE IN ('1','3')
                        ");

                

                //签收日期(开始)
                sqlParser.Sql("SIGN_DATE_BEGIN", "   AND A.SIGN_DATE >= TO_DATE(@SIGN_DATE_BEGIN,'YYYY-MM-DD')");

                //签收日期(结束)
                sqlParser.Sql("SIGN_DATE_END", "   AND A.SIGN_DATE <= TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')+1");

                //票据类型
                sqlParser.Sql("IS_ELECTRO", "   AND A.IS_ELECTRO =@IS_ELECTRO");

                //到期日(开始)
                sqlParser.Sql("BILL_DUE_DATE_BEGIN", "   AND A.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')");

                //到期日(结束)
                sqlParser.Sql("BILL_DUE_DATE_END", "   AND A.BILL_DUE_DATE <= TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1   /*到期日*/");

                //票据号码
                sqlParser.Like("BILL_NO", "   AND A.BILL_NO LIKE @BILL_NO");

                //专营店编码
                if (dicData.ContainsKey("DLR_ID"))
                {
                    // DLR_ID may hold several comma-separated codes, which are turned into a
                    // quoted IN list rather than bound as one parameter.
                    sqlParser.Sql("   AND A.DLR_ID IN (" + ToQuotedInList(dicData["DLR_ID"].ToString()) + ")");
                }

                //金额(从)
                sqlParser.Sql("AMOUNT_BEGIN", "   AND A.AMOUNT >= @AMOUNT_BEGIN");

                //金额(至)
                sqlParser.Sql("AMOUNT_END", "    AND A.AMOUNT <= @AMOUNT_END");

                //出票银行
                sqlParser.Like("BILL_OPEN_BANK", "   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");

                // Each keyed fragment names the dicData entry its @ parameter comes from. The date
                // and amount filters use the same names in both branches, so callers send one
                // parameter set for either source.
                return sqlParser.Query(dicData);
            }
            else
            {
                // The fragments below follow the history branch one for one: the same keys, the
                // same @ parameter names and the same order. The only differences are the source
                // table T_FI_BILL_INFO and the missing ORG_TYPE filter. A filter added to one
                // branch normally needs adding to the other as well, or the two bill sources
                // accept different parameter sets.
                sqlParser = new SqlQueryParser();

                // This is the same column list and accrual formula as the history branch. Both
                // must stay aligned because callers read the same columns and BILL_SOURCE tells
                // the two sources apart.
                sqlParser.Sql(@"SELECT 0 IS_SELECTED,
                               A.PV_COMP_CODE, /*公司代码*/
                               A.PRE_SAP_DLR_ID, /*SAP*/
                               A.BILL_NO, /*票据号码*/
                               TO_CHAR(A.SIGN_DATE, 'YYYY-MM-DD') AS SIGN_DATE, /*签收日期*/
                               TO_CHAR(A.BILL_DUE_DATE, 'YYYY-MM-DD') AS BILL_DUE_DATE, /*到期日*/
                               TO_CHAR(A.BILL_OPEN_DATE, 'YYYY-MM-DD') AS BILL_OPEN_DATE, /*出票日期*/
                               A.BILL_DUE_DATE - A.SIGN_DATE AS ACCRUAL_DAYS, /*贴息天数*/
                               ROUND(A.AMOUNT * (A.BILL_DUE_DATE - A.SIGN_DATE) / 30 * 0.4 / 100, 2) AS ACCRUAL_AMOUNT, /*金额*/
                               A.AMOUNT, /*金额*/
                               A.BILL_INFO_ID, /*票据ID*/
                               A.IS_ELECTRO, /*票据形式ID*/
                               A.BILL_STATE, /*票据状态*/
                               (SELECT LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE P
                                 WHERE P.LOOKUP_TYPE_CODE = 'VE0143'
                                   AND P.LOOKUP_VALUE_CODE = A.IS_ELECTRO) AS IS_ELECTRO_CN, /*区分电子票（1）据和纸票（0）*/
                               (SELECT LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE P
                                 WHERE P.LOOKUP_TYPE_CODE = 'VE0158'
                                   AND P.LOOKUP_VALUE_CODE = A.BILL_STATE) AS BILL_STATE_CN, /*票据状态*/
                               A.BILL_OPEN_BANK, /*出票银行*/
                               A.DLR_ID,
                               B.DLR_FULL_NAME ,/*专营店全称*/
                               '持有票据' BILL_SOURCE
                          FROM T_FI_BILL_INFO A
                          LEFT JOIN T_MDM_ORG_DLR B
                            ON A.DLR_ID = B.DLR_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");

                //签收日期(开始)
                sqlParser.Sql("SIGN_DATE_BEGIN", "   AND A.SIGN_DATE >= TO_DATE(@SIGN_DATE_BEGIN,'YYYY-MM-DD')");

                //签收日期(结束)
                sqlParser.Sql("SIGN_DATE_END", "   AND A.SIGN_DATE <= TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')+1");

                //票据类型
                sqlParser.Sql("IS_ELECTRO", "   AND A.IS_ELECTRO=@IS_ELECTRO");

                //到期日(开始)
                sqlParser.Sql("BILL_DUE_DATE_BEGIN", "   AND A.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')");

                //到期日(结束)
                sqlParser.Sql("BILL_DUE_DATE_END", "   AND A.BILL_DUE_DATE <= TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1   /*到期日*/");

                //票据号码
                sqlParser.Like("BILL_NO", "   AND A.BILL_NO LIKE @BILL_NO");

                //专营店编码
                if (dicData.ContainsKey("DLR_ID"))
                {
                    // This is the same IN-list construction as the history branch. For example, a
                    // DLR_ID of 10,20 appends AND A.DLR_ID IN ('10','20'). The check here is only
                    // ContainsKey, so a key that is present with an empty value still adds the
                    // condition. A key present with a null value throws at ToString before any
                    // query runs.
                    sqlParser.Sql("   AND A.DLR_ID IN (" + ToQuotedInList(dicData["DLR_ID"].ToString()) + ")");
                }

                //金额(从)
                sqlParser.Sql("AMOUNT_BEGIN", "   AND A.AMOUNT >= @AMOUNT_BEGIN");

                //金额(至)
                sqlParser.Sql("AMOUNT_END", "    AND A.AMOUNT <= @AMOUNT_END");

                //出票银行
                sqlParser.Like("BILL_OPEN_BANK", "   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");

                // The end-date fragments compare with <= and add one day. A bill signed or due at
                // any time on the end day is included, and so is a value exactly at midnight at
                // the start of the following day. The start-date fragments have no such offset, so
                // they include the whole start day from midnight onward.
                return sqlParser.Query(dicData);
            }
            
        }


        /// <summary>
        /// 获取专营店账户资金情况报表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryFrmDlrAmountMoneyReport(IDictionary<string, string> dicParam) 
        {
            //查询
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The select is built from fragments that open correlated subqueries. Each
            // BUSINESS_DATE_END fragment closes one subquery and supplies its column alias, so
            // that parameter must be present for the statement to be complete.
            sqlParser.Sql(@" SELECT O.CAR_BRAND_CODE, /*品牌编码*/
       (SELECT T.DLR_ACCOUNT_NAME
          FROM T_VE_DB_DLR_ACCOUNT T
         WHERE T.DLR_ACCOUNT_CODE = C.CAR_BRAND_CODE
           AND T.MODEL_NAME = 'VE') DLR_ACCOUNT_NAME, /*账户*/
       O.AREA_NAME, /*地区*/
       O.BIG_AREA_NAME, /*大区*/
       O.SMALL_AREA_NAME, /*小区*/
       O.PROVINCE_NAME, /*省份*/
       O.CITY_NAME, /*城市*/
       O.DLR_ID,
       O.DLR_CODE, /*专营店代码*/
       O.DLR_SHORT_NAME, /*专营店简称*/
       C.CASH_TYPE, /*资金类型*/
       (SELECT P.PURCASH_TYPE_NAME
          FROM T_VE_DB_PURCASH_TYPE P
         WHERE P.PURCASH_TYPE_ID = C.CASH_TYPE) ASPURCASH_TYPE_NAME, /*资金类型名*/
      (NVL(C.REMAIN_AMOUNT,0) + DECODE(C.CASH_TYPE,'1',NVL(C.CREDIT_QUOTA,0),0) - NVL(C.FREEZE_BAIL,0)) AS MX_USMAIN, /*期末可用金额*/  
      NVL(C.FREEZE_BAIL, 0) REMAIN, /*期末冻结金额*/
      (SELECT SUM(D.INVOICE_AMOUNT)
          FROM T_VE_BU_INV_APPLY_D D,T_VE_BU_PUR_ORDER_D OD 
         WHERE D.LINK_ORDER_ID=OD.PUR_ORDER_D_ID
           AND OD.DLR_ID=C.DLR_ID
           AND OD.DEDUCT_CASH_TYPE_ID=C.CASH_TYPE
           AND OD.DLR_ACCOUNT_ID=C.CAR_BRAND_CODE
           AND  D.INVOICE_APPLY_DATE < LAST_DAY(TRUNC(SYSDATE, 'MONTH')) + 1
           AND (D.INVOICE_DATE IS NULL OR
               D.INVOICE_DATE >TRUNC(SYSDATE, 'MONTH'))
           )  LASTMON_AMT, /*未开票金额*/
       NVL(C.CREDIT_QUOTA, 0) ADJUSTTOTAL, /*期末信用额度*/
       NVL(C.REMAIN_AMOUNT, 0) ENABLE_LAST_AMT, /*期末账户余额*/
      B.REMAIN_AMOUNT HAVEIN, /*期初账户余额*/
      0 INIT_REMAIN_DEPO,/*期初保证金余额*/
      0 LAST_REMIAN_DEPO,/*期末保证金余额*/
      0 REMIAN_DEPO,
      (SELECT SUM(NVL(L.TRAN_AMOUNT, 0))
          FROM T_VE_BU_DLR_ACCOUNT_R_INFO L
         WHERE L.IS_ENABLE = '1'
           AND L.PURCASH_TYPE_ID = C.CASH_TYPE
           AND L.DLR_ID=C.DLR_ID
           AND L.CAR_BRAND_CODE=C.CAR_BRAND_CODE
           AND L.BUSINESS_CLASS = 'P1'
           AND L.AUDIT_STATUS NOT IN ('1','3')
                        ");

            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_BEGIN", "                         AND L.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_BEGIN,'YYYY-MM-DD')  ");

            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_END", "                         AND L.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1) HAVEOUT, /*电汇*/    ");


            // This fragment starts right after the previous column and its comma, so fragment
            // order here is column order in the select.
            sqlParser.Sql(@" (SELECT SUM(NVL(L.TRAN_AMOUNT, 0))
          FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT L
         WHERE L.IS_ENABLE = '1'
           AND L.PURCASH_TYPE_ID = C.CASH_TYPE
            AND L.DLR_ID=C.DLR_ID
           AND L.CAR_BRAND_CODE=C.CAR_BRAND_CODE
           AND L.BUSINESS_CLASS = 'P2'
           AND L.AUDIT_STATUS NOT IN ('1','3') 
                        ");

            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_BEGIN", "                         AND L.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_BEGIN,'YYYY-MM-DD') ");

            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_END", "                          AND L.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ) AMOUNT,/*银承*/  ");

            // This is a fixed zero column kept so the result has the column the report reads.
            sqlParser.Sql("  0 DE_CREDIT, /* 信用证到款*/  ");


            // Manual transfers are the business classes whose lookup attribute is '30'. The next
            // block uses attribute '20' for manual deductions.
            sqlParser.Sql(@" (SELECT SUM(NVL(L.TRAN_AMOUNT, 0))
          FROM T_VE_BU_DLR_ACCOUNT_R_INFO L
         WHERE L.IS_ENABLE = '1'
           AND L.PURCASH_TYPE_ID = C.CASH_TYPE
            AND L.DLR_ID=C.DLR_ID
           AND L.CAR_BRAND_CODE=C.CAR_BRAND_CODE
           AND L.BUSINESS_CLASS IN (SELECT V.LOOKUP_VALUE_CODE FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0138' AND V.ATTRIBUTE1='30') 
                        ");

            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_BEGIN", " AND L.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_BEGIN,'YYYY-MM-DD') ");

            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_END", "  AND L.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ) BAIL, /*手工转款*/ ");

            // The fragment sequence continues from BAIL's closing alias and comma. This subquery
            // opens and is later closed by its own BUSINESS_DATE_END fragment, which aliases it
            // CANUSER_AMT. Like the other ledger columns, it sums TRAN_AMOUNT for the dealer, cash
            // type and brand of the current C row. A dealer with several fund rows in C therefore
            // gets one separate sum on each row, not one total per dealer.
            sqlParser.Sql(@"    (SELECT SUM(NVL(L.TRAN_AMOUNT, 0))
          FROM T_VE_BU_DLR_ACCOUNT_R_INFO L
         WHERE L.IS_ENABLE = '1'
           AND L.PURCASH_TYPE_ID = C.CASH_TYPE
            AND L.DLR_ID=C.DLR_ID
           AND L.CAR_BRAND_CODE=C.CAR_BRAND_CODE
           AND L.BUSINESS_CLASS IN (SELECT V.LOOKUP_VALUE_CODE FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0138' AND V.ATTRIBUTE1='20')
                        ");

            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_BEGIN", "                         AND L.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_BEGIN,'YYYY-MM-DD')  ");

            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_END", "                         AND L.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD') +1) CANUSER_AMT,  /* 手工扣款*/  ");

            // After-sales settlement is read from the log table by business type 70. Its end bound
            // uses <= date+1, unlike the < date+1 used by the other columns.
            sqlParser.Sql(@"                         
                                                 (SELECT SUM(NVL(L.TRAN_AMOUNT,0)) FROM T_VE_BU_DLR_ACCOUNT_R_LOG L 
                                                WHERE L.IS_ENABLE='1' AND L.PURCASH_TYPE_ID=C.CASH_TYPE 
     AND L.DLR_ID=C.DLR_ID
           AND L.CAR_BRAND_CODE=C.CAR_BRAND_CODE
           AND L.BUSINESS_TYPE IN ('70')
                        ");

            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_BEGIN", "                         AND L.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_BEGIN,'YYYY-MM-DD')  ");

            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_END", "                         AND L.BUSINESS_DATE <= TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ) MX_REMAIN, /*售后结算*/  ");


            // The invoiced amount covers invoice applications dated within the current calendar
            // month by SYSDATE, regardless of the requested dates.
            sqlParser.Sql(@" (SELECT SUM(D.INVOICE_AMOUNT)
          FROM T_VE_BU_INV_APPLY_D D,T_VE_BU_PUR_ORDER_D OD
         WHERE D.LINK_ORDER_ID=OD.PUR_ORDER_D_ID
            AND OD.DLR_ID=C.DLR_ID
            AND OD.DEDUCT_CASH_TYPE_ID=C.CASH_TYPE
           AND OD.DLR_ACCOUNT_ID=C.CAR_BRAND_CODE
           AND D.INVOICE_APPLY_DATE >= TRUNC(SYSDATE, 'MONTH')
           AND D.INVOICE_APPLY_DATE <= TRUNC(ADD_MONTHS(SYSDATE,1), 'MONTH') ) MX_USED /* 开票金额*/
           FROM V_CYVATRA_DLR_ORG_VE O 
                                                LEFT JOIN (SELECT * FROM T_VE_DB_DLR_OTH_FUND_HIS F  --期末
                                                 WHERE 1=1 
                                                   AND F.OTH_FUND_HIS_ID IN (
                                                 SELECT MAX(FS.OTH_FUND_HIS_ID) FROM  T_VE_DB_DLR_OTH_FUND_HIS FS
                                                 WHERE F.DLR_ID=FS.DLR_ID
                                                AND F.CASH_TYPE=FS.CASH_TYPE
                                                AND F.CAR_BRAND_CODE=FS.CAR_BRAND_CODE
                                                AND F.MODEL_NAME=FS.MODEL_NAME
                                                AND FS.ARCHIVES_DATE IN 
                                                (SELECT MAX(FF.ARCHIVES_DATE) FROM T_VE_DB_DLR_OTH_FUND_HIS FF
                                                WHERE FF.DLR_ID=FS.DLR_ID
                                                AND FF.CASH_TYPE=FS.CASH_TYPE
                                                AND FF.CAR_BRAND_CODE=FS.CAR_BRAND_CODE
                                                AND FF.MODEL_NAME=FS.MODEL_NAME ");

            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_END", "   AND FF.ARCHIVES_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1  )  AND ROWNUM<=1 )) C  ON O.DLR_ID=C.DLR_ID ");

            //账户
            sqlParser.Sql("CAR_BRAND_CODE", "                        AND C.CAR_BRAND_CODE=@CAR_BRAND_CODE  /*帐户*/ ");

            // B is the balance row for the latest YEAR_MONTH up to the current month, per dealer,
            // cash type and brand. It supplies the opening balance column HAVEIN.
            sqlParser.Sql(@"   LEFT JOIN 
                                                (SELECT * FROM T_VE_DB_FUND_BALANCE BB
                                                   WHERE 1=1
                                                    AND BB.YEAR_MONTH IN 
                                                   (SELECT MAX(BBB.YEAR_MONTH) FROM T_VE_DB_FUND_BALANCE BBB
                                                       WHERE BBB.DLR_ID=BB.DLR_ID
                                                         AND BBB.CASH_TYPE=BB.CASH_TYPE
                                                         AND BBB.CAR_BRAND_CODE=BB.CAR_BRAND_CODE
                                                         AND BBB.MODEL_NAME=BB.MODEL_NAME
                                                         AND BBB.YEAR_MONTH<=TO_CHAR(SYSDATE,'YYYYMM'))
                                                 ) B  --期初金额                                              
                                                ON C.DLR_ID=B.DLR_ID AND C.CASH_TYPE=B.CASH_TYPE 
                                                AND C.CAR_BRAND_CODE=B.CAR_BRAND_CODE
                                               /* AND B.YEAR_MONTH=TO_CHAR(SYSDATE,'YYYYMM')  SYSDATE 替换成开始日期*/
                                                
                                                WHERE O.IS_ENABLE='1' AND  O.TREE_TYPE='1' 
                        ");

            // The comma list of dealers is turned into a condition on O.DLR_ID by the shared
            // helper.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null)
            {
                //专营店
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].Trim(), "O.DLR_ID", 600));
            }

            // Single quotes are stripped from the raw value and each comma is replaced by ','
            // inside one pair of quotes, giving a quoted IN list. Unlike ToQuotedInList, items are
            // not trimmed, so an input of 1, 2 produces IN ('1',' 2') and the second item matches
            // nothing. Because C is LEFT JOINed, this WHERE condition on C also removes dealers
            // that have no fund row at all.
            if (dicParam.ContainsKey("CASH_TYPE") && dicParam["CASH_TYPE"] != null)
            {
                //资金类型
                sqlParser.Sql(string.Format("AND C.CASH_TYPE IN ('{0}')", dicParam["CASH_TYPE"].Replace("'", "").Replace(",", "','")));
            }

            // This keyed fragment appends after the WHERE clause of the outer query, while the one
            // at 330 attaches to the C join condition.
            sqlParser.Sql("CAR_BRAND_CODE", "  AND C.CAR_BRAND_CODE=@CAR_BRAND_CODE  /*帐户*/ ");
            // The same dictionary binds every @BUSINESS_DATE_BEGIN and @BUSINESS_DATE_END in the
            // statement. All ledger columns and the archive cutoff in the C join therefore use one
            // period. The opening-balance join B and the invoice columns use SYSDATE and are not
            // moved by these parameters.
            return sqlParser.Query(dicParam);
        }


        /// <summary>
        /// This builds the fund report from CTEs, one row per dealer fund record. It returns a
        /// paged result or a single table under DT_RESULT.
        /// </summary>
        public IDictionary<string, object> QueryDlrAmountMoney2(IDictionary<string, string> dicParam) 
        {

            #region SQL
            // One parser holds the whole WITH statement. Each CTE's GROUP BY, and the header of
            // the next CTE, arrive in the fragment after its date filters, so the filters land
            // inside the right CTE's WHERE clause. START_MONTH orders ARCHIVES_DATE ascending, so
            // RN 1 is the earliest archive from day one of the current month. LAST_MONTH orders it
            // descending, so RN 1 is the latest archive before tomorrow. A dealer with no archive
            // this month gets nulls from START_MONTH.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Month-start and month-end snapshots use the server clock rather than the requested
            // dates. The CTE text therefore changes with the current day and month.
            sqlParser.Sql(@"WITH START_MONTH AS
 (SELECT *
    FROM (SELECT A.*,
                 ROW_NUMBER() OVER(PARTITION BY DLR_ID, CASH_TYPE, CAR_BRAND_CODE, MODEL_NAME ORDER BY ARCHIVES_DATE, ROWID DESC) AS RN
            FROM T_VE_DB_DLR_OTH_FUND_HIS A
           WHERE  ARCHIVES_DATE >= TO_DATE('" + DateTime.Now.ToString("yyyy-MM") + @"-01', 'YYYY-MM-DD'))
   WHERE RN = 1), --月初
LAST_MONTH AS
 (SELECT *
    FROM (SELECT A.*,
                 ROW_NUMBER() OVER(PARTITION BY DLR_ID, CASH_TYPE, CAR_BRAND_CODE, MODEL_NAME ORDER BY ARCHIVES_DATE DESC, ROWID DESC) AS RN
            FROM T_VE_DB_DLR_OTH_FUND_HIS A
           WHERE ARCHIVES_DATE < TO_DATE('" + DateTime.Now.ToString("yyyy-MM-dd") + @"', 'YYYY-MM-DD') + 1)
   WHERE RN = 1), /*月末*/");

            //--电汇费用
            sqlParser.Sql(@"BANK_MSG AS
 (SELECT AF.DLR_ID,
         AF.PURCASH_TYPE_ID,
         AF.CAR_BRAND_CODE,
         AF.MODEL_NAME,
         SUM(AF.TRAN_AMOUNT) SUM_BANK_AMOUNT
    FROM T_VE_BU_DLR_ACCOUNT_R_INFO AF
   WHERE AF.BUSINESS_TYPE IN ('AI', 'EC', '10')
     AND AF.IS_ENABLE = '1'
     AND AF.PURCASH_TYPE_ID NOT IN
         ('101', '102', '103', '104', '105', '106', '107', '108', '109')");
            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_MIN", " AND AF.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");
            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_MAX", " AND AF.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD') + 1");

            //--票据
            sqlParser.Sql(@"GROUP BY AF.DLR_ID, AF.PURCASH_TYPE_ID, AF.CAR_BRAND_CODE, AF.MODEL_NAME), --电汇
BAND_BILL AS
 (SELECT AD.DLR_ID,
         AD.PURCASH_TYPE_ID,
         AD.CAR_BRAND_CODE,
         AD.MODEL_NAME,
         SUM(AD.TRAN_AMOUNT) SUM_BILL_AMOUNT
    FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT AD
   WHERE AD.BUSINESS_TYPE IN ('AI', 'EC', '10')
     AND AD.IS_ENABLE = '1'");
            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_MIN", " AND AD.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");
            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_MAX", "AND AD.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD') + 1");

            //--保证金费用
            sqlParser.Sql(@"GROUP BY AD.DLR_ID, AD.PURCASH_TYPE_ID, AD.CAR_BRAND_CODE, AD.MODEL_NAME), --票据
BAIL_MSG AS
 (SELECT AF.DLR_ID,
         AF.PURCASH_TYPE_ID,
         AF.CAR_BRAND_CODE,
         AF.MODEL_NAME,
         SUM(AF.TRAN_AMOUNT) SUM_BAIL_AMOUNT
    FROM T_VE_BU_DLR_ACCOUNT_R_INFO AF
   WHERE AF.BUSINESS_TYPE IN ('AI', 'EC', '10', '60')
     AND AF.IS_ENABLE = '1'
     AND AF.PURCASH_TYPE_ID IN
         ('101', '102', '103', '104', '105', '106', '107', '108', '109')");
            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_MIN", " AND AF.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");
            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_MAX", "AND AF.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD') + 1");

            //--手工扣款费用
            sqlParser.Sql(@"GROUP BY AF.DLR_ID, AF.PURCASH_TYPE_ID, AF.CAR_BRAND_CODE, AF.MODEL_NAME), --保证金
DEDUCT_MSG AS
 (SELECT AF.DLR_ID,
         AF.PURCASH_TYPE_ID,
         AF.CAR_BRAND_CODE,
         AF.MODEL_NAME,
         SUM(AF.TRAN_AMOUNT) SUM_DEDUCT_AMOUNT
    FROM T_VE_BU_DLR_ACCOUNT_R_INFO AF
   WHERE AF.BUSINESS_TYPE IN ('20')
     AND AF.IS_ENABLE = '1'");
            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_MIN", " AND AF.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");
            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_MAX", "AND AF.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD') + 1");

            //--手工转款费用
            sqlParser.Sql(@"GROUP BY AF.DLR_ID, AF.PURCASH_TYPE_ID, AF.CAR_BRAND_CODE, AF.MODEL_NAME), --手工扣款
TURN_MSG AS
 (SELECT AF.DLR_ID,
         AF.PURCASH_TYPE_ID,
         AF.CAR_BRAND_CODE,
         AF.MODEL_NAME,
         SUM(AF.TRAN_AMOUNT) SUM_TURN_AMOUNT
    FROM T_VE_BU_DLR_ACCOUNT_R_INFO AF
   WHERE AF.BUSINESS_TYPE IN ('30')
     AND AF.IS_ENABLE = '1'");
            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_MIN", " AND AF.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");
            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_MAX", "AND AF.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD') + 1");

            //--售后费用
            sqlParser.Sql(@"GROUP BY AF.DLR_ID, AF.PURCASH_TYPE_ID, AF.CAR_BRAND_CODE, AF.MODEL_NAME), --手工转款

SERVICE_MSG AS
 (SELECT AR.DLR_ID,
         AR.PURCASH_TYPE_ID,
         AR.CAR_BRAND_CODE,
         AR.MODEL_NAME,
         SUM(AR.TRAN_AMOUNT) SUM_SERIVCE_AMOUNT
    FROM T_VE_BU_DLR_ACCOUNT_R_LOG AR
   WHERE AR.BUSINESS_TYPE IN
         ('L03', 'L04', 'L05', 'L06', 'L07', 'L08', 'L09', 'L10')
     AND AR.IS_ENABLE = '1'");
            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_MIN", " AND AR.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");
            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_MAX", "AND AR.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD') + 1");

            //--现金信用额度费用
            sqlParser.Sql(@"GROUP BY AR.DLR_ID, AR.PURCASH_TYPE_ID, AR.CAR_BRAND_CODE, AR.MODEL_NAME), --售后
CREDIT_MSG AS
 (SELECT AR.DLR_ID,
         AR.PURCASH_TYPE_ID,
         AR.CAR_BRAND_CODE,
         AR.MODEL_NAME,
         SUM(AR.TRAN_AMOUNT) SUM_CREDIT_AMOUNT
    FROM T_VE_BU_DLR_ACCOUNT_R_LOG AR
   WHERE AR.BUSINESS_TYPE IN ('CADD_8', 'CADD')
     AND AR.IS_ENABLE = '1'");
            //交易日期(开始)
            sqlParser.Sql("BUSINESS_DATE_MIN", " AND AR.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");
            //交易日期(结束)
            sqlParser.Sql("BUSINESS_DATE_MAX", "AND AR.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD') + 1");

            //--期初未开票
            sqlParser.Sql(@"GROUP BY AR.DLR_ID, AR.PURCASH_TYPE_ID, AR.CAR_BRAND_CODE, AR.MODEL_NAME), --现金信用额度
START_INV AS
 (SELECT DLR_ID, DLR_ACCOUNT_CODE, SUM(INV_AMOUNT) INV_START_AMOUNT
    FROM (SELECT M.CUST_ID AS DLR_ID,
                 M.DLR_ACCOUNT_CODE,
                 SUM(M.INV_APPLY_AMOUNT) INV_AMOUNT
            FROM T_VE_BU_INV_APPLY_M M
           WHERE M.IS_ENABLE = '1'
             AND M.COLLECT_INVOICE_ID IS NULL");

            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND M.CREATED_DATE < TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");


            // UNION removes identical rows across the four sources. A dealer and account with the
            // same amount from two sources is counted once in INV_START_AMOUNT.
            sqlParser.Sql(@" GROUP BY M.CUST_ID, M.DLR_ACCOUNT_CODE
          UNION
          SELECT MM.APPLY_DLR_ID AS DLR_ID,
                 MM.DLR_ACCOUNT_CODE,
                 SUM(MM.INV_AMOUNT) INV_AMOUNT
            FROM T_VE_BU_INV_COLLECT_M MM
           WHERE MM.IS_ENABLE = '1'
             
             AND MM.ASTATUS < '45' /*发票复核*/");

            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND MM.COLLECT_INVOICE_DATE < TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");


            // This third START_INV branch reads other invoices not yet attached to a collection
            // and uses CAR_BRAND_CODE as the account code, so it joins the fund row on the same
            // column as the other branches. Every START_INV branch keeps only records strictly
            // before CREATED_DATE_MIN, so START_INV is the uninvoiced amount carried into the
            // period. If CREATED_DATE_MIN is absent, the filters are not in the text and the sum
            // covers all dates.
            sqlParser.Sql(@"GROUP BY MM.APPLY_DLR_ID, MM.DLR_ACCOUNT_CODE
          UNION
          SELECT OM.DLR_ID,
                 OM.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,
                 SUM(OM.INV_OTH_SUM) INV_AMOUNT
            FROM T_VE_BU_OTH_INV OM
           WHERE OM.IS_ENABLE = '1'
             AND OM.OTH_INV_COLLECT_ID IS NULL");

            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND OM.CREATED_DATE < TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");


            // This branch's sum has no alias; UNION takes column names from the first branch, so
            // it still lands in INV_AMOUNT.
            sqlParser.Sql(@"GROUP BY OM.DLR_ID, OM.CAR_BRAND_CODE
          UNION
          SELECT CM.APPLY_DLR_ID AS DLR_ID,
                 CM.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,
                 SUM(CM.INV_OTH_SUM)
            FROM T_VE_BU_OTH_INV_COLLECT CM
           WHERE CM.IS_ENABLE = '1'
             AND CM.ASTATUS < '45'");

            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND CM.CREATED_DATE < TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");

            //--期末未开票
            sqlParser.Sql(@" GROUP BY CM.APPLY_DLR_ID, CM.CAR_BRAND_CODE) AA
   GROUP BY DLR_ID, DLR_ACCOUNT_CODE), --期初未开票
CURR_INV AS
 (SELECT DLR_ID, DLR_ACCOUNT_CODE, SUM(INV_AMOUNT) INV_CURR_AMOUNT
    FROM (SELECT M.CUST_ID AS DLR_ID,
                 M.DLR_ACCOUNT_CODE,
                 SUM(M.INV_APPLY_AMOUNT) INV_AMOUNT
            FROM T_VE_BU_INV_APPLY_M M
           WHERE M.IS_ENABLE = '1'
             AND M.COLLECT_INVOICE_ID IS NULL");
            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND M.CREATED_DATE >= TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");


            //交易日期(结束)
            sqlParser.Sql("CREATED_DATE_MAX", " AND M.CREATED_DATE < TO_DATE(@CREATED_DATE_MAX, 'YYYY-MM-DD') + 1");


            // Unlike the matching START_INV branch, this collection branch has no ASTATUS
            // threshold. CURR_INV therefore counts collection invoices of any status dated inside
            // the period. The period bounds are >= CREATED_DATE_MIN and < CREATED_DATE_MAX plus
            // one day, so the whole end day is included.
            sqlParser.Sql(@" GROUP BY M.CUST_ID, M.DLR_ACCOUNT_CODE
          UNION
          SELECT MM.APPLY_DLR_ID AS DLR_ID,
                 MM.DLR_ACCOUNT_CODE,
                 SUM(MM.INV_AMOUNT) INV_AMOUNT
            FROM T_VE_BU_INV_COLLECT_M MM
           WHERE MM.IS_ENABLE = '1'");
            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND MM.COLLECT_INVOICE_DATE >= TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");


            //交易日期(结束)
            sqlParser.Sql("CREATED_DATE_MAX", " AND MM.COLLECT_INVOICE_DATE <TO_DATE(@CREATED_DATE_MAX, 'YYYY-MM-DD') + 1 /*发票复核*/");



            // The third CURR_INV branch reads uncollected other invoices like its START_INV
            // counterpart, but it bounds CREATED_DATE by the period on both sides instead of
            // keeping only dates before the start.
            sqlParser.Sql(@"  GROUP BY MM.APPLY_DLR_ID, MM.DLR_ACCOUNT_CODE
          UNION
          SELECT OM.DLR_ID,
                 OM.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,
                 SUM(OM.INV_OTH_SUM) INV_AMOUNT
            FROM T_VE_BU_OTH_INV OM
           WHERE OM.IS_ENABLE = '1'
             AND OM.OTH_INV_COLLECT_ID IS NULL");
            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND OM.CREATED_DATE >= TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");


            //交易日期(结束)
            sqlParser.Sql("CREATED_DATE_MAX", " AND OM.CREATED_DATE < TO_DATE(@CREATED_DATE_MAX, 'YYYY-MM-DD') + 1");


            // This fourth branch bounds COLLECT_INVOICE_DATE, while the matching START_INV branch
            // bounds CREATED_DATE. A collection record created before the period but collected
            // inside it can therefore appear in both the opening and the current invoice sums.
            sqlParser.Sql(@"  GROUP BY OM.DLR_ID, OM.CAR_BRAND_CODE
          UNION
          SELECT CM.APPLY_DLR_ID AS DLR_ID,
                 CM.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,
                 SUM(CM.INV_OTH_SUM) INV_AMOUNT
            FROM T_VE_BU_OTH_INV_COLLECT CM
           WHERE CM.IS_ENABLE = '1'");
            //交易日期(开始)
            sqlParser.Sql("CREATED_DATE_MIN", " AND CM.COLLECT_INVOICE_DATE >= TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");


            //交易日期(结束)
            sqlParser.Sql("CREATED_DATE_MAX", " AND CM.COLLECT_INVOICE_DATE <TO_DATE(@CREATED_DATE_MAX, 'YYYY-MM-DD') + 1 ");

            // T_CASH unions purchase cash types with VE0173 lookup values, which get empty group
            // and mark, so CASH_NAME resolves for both kinds of code. In the outer select, a cash
            // type of length 3 is treated as bail. For example, type 101 gives START_REMAIN_AMOUNT
            // 0 and START_BAIL_AMOUNT equal to REMAIN_AMOUNT, while type 1 keeps the remainder as
            // the amount and puts CREDIT_QUOTA in START_REMAIN_QUOT. A blank brand code shows the
            // shared-account label. The trailing zero columns reuse column names from
            // QueryFrmDlrAmountMoneyReport.
            sqlParser.Sql(@"  GROUP BY CM.APPLY_DLR_ID, CM.CAR_BRAND_CODE) AA
   GROUP BY DLR_ID, DLR_ACCOUNT_CODE), --开票金额
T_CASH AS
    (SELECT T.PURCASH_TYPE_NAME AS CASH_NAME,
           T.PURCASH_TYPE_ID   AS TYPE_ID,
           T.FUND_GROUP        AS FUND_GROUP,
           T.ACCOUNT_MARK      AS ACCOUNT_MARK
      FROM T_VE_DB_PURCASH_TYPE T
     WHERE T.IS_ENABLE = '1'
    UNION
    SELECT LV.LOOKUP_VALUE_NAME AS CASH_NAME,
           LV.LOOKUP_VALUE_CODE as TYPE_ID,
           '' as FUND_GROUP,
           '' as ACCOUNT_MARK
      FROM T_CYVATRA_LOOKUP_VALUE LV
     WHERE LOOKUP_TYPE_CODE = 'VE0173'
       AND IS_ENABLE = '1')
SELECT O.DLR_ID,
       O.DLR_CODE,
       O.DLR_SHORT_NAME,
       F.CAR_BRAND_CODE,
       DECODE(F.CAR_BRAND_CODE,
              '　',
              '公用账户',
              (SELECT TT.DLR_ACCOUNT_NAME
                 FROM T_VE_DB_DLR_ACCOUNT TT
                WHERE TT.MODEL_NAME = 'VE'
                  AND TT.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE)) DLR_ACCOUNT_NAME,
       F.CASH_TYPE,
       (SELECT CASH_NAME FROM T_CASH WHERE T_CASH.TYPE_ID = F.CASH_TYPE) AS CASH_NAME,
       (SELECT FUND_GROUP FROM T_CASH WHERE T_CASH.TYPE_ID = F.CASH_TYPE) AS FUND_GROUP,
       (SELECT ACCOUNT_MARK FROM T_CASH WHERE T_CASH.TYPE_ID = F.CASH_TYPE) AS ACCOUNT_MARK,
       --F.REMAIN_AMOUNT,F.CREDIT_QUOTA,F.FREEZE_BAIL,F.TEMP_CREDIT_LIMIT,
       --期初金额 
       DECODE(LENGTH(SM.CASH_TYPE), 3, 0, SM.REMAIN_AMOUNT) AS START_REMAIN_AMOUNT, --期初金额 
       DECODE(SM.CASH_TYPE, '1', SM.CREDIT_QUOTA, 0) AS START_REMAIN_QUOT, --期初现金信用额度
       DECODE(LENGTH(SM.CASH_TYPE), 3, SM.REMAIN_AMOUNT, 0) AS START_BAIL_AMOUNT, --期初保证金
       DECODE(SM.CASH_TYPE, '3', SM.CREDIT_QUOTA, 0) AS START_DFDLC_AMOUNT, --DF DLC
       DECODE(SM.CASH_TYPE, '4', SM.CREDIT_QUOTA, 0) AS START_DNAF_REMAIN_QUOT,
       --期末金额  
       DECODE(LENGTH(LM.CASH_TYPE), 3, 0, LM.REMAIN_AMOUNT) AS LAST_REMAIN_AMOUNT, --期末金额 
       DECODE(LM.CASH_TYPE, '1', LM.CREDIT_QUOTA, 0) AS LAST_REMAIN_AMOUNT, --期末现金信用额度
       DECODE(LENGTH(LM.CASH_TYPE), 3, LM.REMAIN_AMOUNT, 0) AS LAST_BAIL_AMOUNT, --期末保证金
       DECODE(LM.CASH_TYPE, '3', LM.CREDIT_QUOTA, 0) AS LAST_DFDLC_AMOUNT, --DF DLC
       BM.SUM_BANK_AMOUNT, /*电汇金额*/
       BB.SUM_BILL_AMOUNT, /*票据金额*/
       AM.SUM_BAIL_AMOUNT, /*保证金*/
       DM.SUM_DEDUCT_AMOUNT, /*扣款*/
       TM.SUM_TURN_AMOUNT, /*转款*/
       VM.SUM_SERIVCE_AMOUNT, /*售后*/
       RM.SUM_CREDIT_AMOUNT, /*现金信用额度*/
       SI.INV_START_AMOUNT, /*发票期初*/
       CI.INV_CURR_AMOUNT, /*开票金额*/


0 MX_USMAIN,
0 REMAIN,
0 LASTMON_AMT,
0 ADJUSTTOTAL

  FROM V_CYVATRA_DLR_ORG_VE O
  LEFT JOIN T_VE_DB_DLR_OTH_FUND F
    ON O.TREE_TYPE = '1'
   AND O.DLR_ID = F.DLR_ID
  LEFT JOIN START_MONTH SM
    ON SM.DLR_ID = F.DLR_ID
   AND SM.CASH_TYPE = F.CASH_TYPE
   AND SM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND SM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN LAST_MONTH LM
    ON LM.DLR_ID = F.DLR_ID
   AND LM.CASH_TYPE = F.CASH_TYPE
   AND LM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND LM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN BANK_MSG BM
    ON BM.DLR_ID = F.DLR_ID
   AND BM.PURCASH_TYPE_ID = F.CASH_TYPE
   AND BM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND BM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN BAND_BILL BB
    ON BB.DLR_ID = F.DLR_ID
   AND BB.PURCASH_TYPE_ID = F.CASH_TYPE
   AND BB.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND BB.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN BAIL_MSG AM
    ON AM.DLR_ID = F.DLR_ID
   AND AM.PURCASH_TYPE_ID = F.CASH_TYPE
   AND AM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND AM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN DEDUCT_MSG DM
    ON DM.DLR_ID = F.DLR_ID
   AND DM.PURCASH_TYPE_ID = F.CASH_TYPE
   AND DM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND DM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN TURN_MSG TM
    ON TM.DLR_ID = F.DLR_ID
   AND TM.PURCASH_TYPE_ID = F.CASH_TYPE
   AND TM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND TM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN SERVICE_MSG VM
    ON VM.DLR_ID = F.DLR_ID
   AND VM.PURCASH_TYPE_ID = F.CASH_TYPE
   AND VM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND VM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN CREDIT_MSG RM
    ON RM.DLR_ID = F.DLR_ID
   AND RM.PURCASH_TYPE_ID = F.CASH_TYPE
   AND RM.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND RM.MODEL_NAME = F.MODEL_NAME
  LEFT JOIN START_INV SI
    ON SI.DLR_ID = F.DLR_ID
   AND SI.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
  LEFT JOIN CURR_INV CI
    ON CI.DLR_ID = F.DLR_ID
   AND CI.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
 WHERE O.TREE_TYPE = '1'
");


            // The dealer filter is skipped when DLR_ID is absent or empty, which leaves every
            // tree-type-1 dealer in the result.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // This is the same helper and size argument as the older report. Here the value is
                // passed without Trim, so surrounding spaces reach the helper unchanged. The
                // condition is unkeyed text, so it is added right after WHERE O.TREE_TYPE = '1'
                // and before the keyed account and cash-type filters.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "O.DLR_ID", 600));
            }

            //账户
            sqlParser.Sql("DLR_ACCOUNT_CODE", " AND F.CAR_BRAND_CODE = @DLR_ACCOUNT_CODE ");

            //资金类型
            sqlParser.Sql("CASH_TYPE", " AND F.CASH_TYPE = @CASH_TYPE ");
            #endregion
            

            // The presence of the page-number key alone selects paging; otherwise the full table
            // is wrapped under DT_RESULT so both paths return the same dictionary shape.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NUM))
            {
                // QueryPage receives the whole dictionary, so the paging keys it reads sit next to
                // the filter parameters. A caller must keep those key names distinct from the
                // filter keys used above.
                return sqlParser.QueryPage(dicParam);
            }
            else
            {
                // The non-paged path puts the full table under the DT_RESULT constant only. A
                // caller that switches between paged and non-paged calls reads the rows from the
                // same key, though any paging metadata exists only on the QueryPage path.
                IDictionary<string, object> reslut = new Dictionary<string, object>();
                DataTable rdata = sqlParser.Query(dicParam);
                reslut[StaticConstant.DT_RESULT] = rdata;
                return reslut;
            }

           
        }
        



        /// <summary>
        /// 查询详情
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrAmountMoneyDetail2(IDictionary<string, string> dicParam) 
        {
            //共用SQL
            SqlQueryParser sqlParser = new SqlQueryParser();
            // DETAIL_TYPE is required; a missing key throws. An unrecognised value matches no case
            // and adds no statement to the parser before it is run.
            string detailType = dicParam["DETAIL_TYPE"];
            // Each case appends its SELECT to this empty builder once and passes the text to the
            // parser right away, so the builder never holds more than one case's base query. Every
            // base query ends inside its WHERE clause, which is why each filter that follows
            // starts with AND.
            StringBuilder commonSql = new StringBuilder();
            // The case codes select the source: DH for wire transfers, KK for business type 20, ZK
            // for type 30, BZ for bail, YC for drafts, SH for after-sales log entries, and KP for
            // invoices. The six ledger cases add the same five keyed filters. KP filters only by
            // dealer, account and creation dates, because its unioned rows have no cash type or
            // business date.
            switch (detailType)
            {
                case "DH":
                    // Wire-transfer detail uses the same business types and the 101–109 exclusion
                    // as BANK_MSG, so a drill-down total matches the summary column.
                    commonSql.Append(@"SELECT A.TRAN_AMOUNT as TRAN_AMOUNT,
                               A.REMARK        AS REMARK /*备注*/,
                               A.PV_BANK       AS PV_BANK /*PV到账银行*/,
                               A.PV_ACCOUNT    AS PV_ACCOUNT /*PV到账账户*/,
                               A.CREATOR       AS CREATOR /*创建人*/,
                               C.EMP_NAME      AS EMP_NAME /*创建人*/,

                               TO_CHAR(A.BUSINESS_DATE, 'YYYY-MM-DD') AS BUSINESS_DATE /*交易日期*/,
                               TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE /*创建时间*/,
                               TO_CHAR(A.AUDIT_DATE, 'YYYY-MM-DD') AS AUDIT_DATE /*审核时间*/
                          FROM T_VE_BU_DLR_ACCOUNT_R_INFO A
                          LEFT JOIN T_MDM_ORG_ACCOUNT B
                            ON B.LOGIN_ID = A.CREATOR
                          LEFT JOIN T_MDM_ORG_EMPLOYEE C
                            ON B.EMP_ID = C.EMP_ID
                         WHERE 1 = 1
                           AND A.BUSINESS_TYPE IN ('AI', 'EC', '10')
                           AND A.IS_ENABLE = '1'
                           AND A.PURCASH_TYPE_ID NOT IN
                               ('101', '102', '103', '104', '105', '106', '107', '108', '109')");

                    // Account is matched on CAR_BRAND_CODE, the column the summary joins as the
                    // account, and cash type on PURCASH_TYPE_ID, which corresponds to F.CASH_TYPE
                    // in the summary. Passing the summary row's three keys with the same period
                    // therefore lists exactly the rows that BANK_MSG summed for that row.
                    sqlParser.Sql(commonSql.ToString());

                    //专营店ID
                    sqlParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID");

                    //账户
                    sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                    //资金类型
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");

                    //交易日期(开始)
                    sqlParser.Sql("BUSINESS_DATE_MIN", " AND A.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");

                    //交易日期(结束)
                    sqlParser.Sql("BUSINESS_DATE_MAX", " AND A.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD')+1");

                    break;
                // KK reads the same INFO table as DH, but only business type 20 and without the
                // 101 to 109 exclusion, matching DEDUCT_MSG. Its SELECT adds the type name through
                // F_DB_GETLOOKVALUE with lookup VE0137 and the dealer short name by scalar
                // subquery, so its column set differs from DH's.
                case "KK":
                    commonSql.Append(@"SELECT A.TRAN_AMOUNT as TRAN_AMOUNT,
                               A.REMARK        AS REMARK /*备注*/,
                               A.PV_BANK       AS PV_BANK /*PV到账银行*/,
                               A.PV_ACCOUNT    AS PV_ACCOUNT /*PV到账账户*/,
                               A.CREATOR       AS CREATOR /*创建人*/,
                               C.EMP_NAME      AS EMP_NAME /*创建人*/,
       
                               TO_CHAR(A.BUSINESS_DATE, 'YYYY-MM-DD') AS BUSINESS_DATE /*交易日期*/,
                               TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE /*创建时间*/,
                               TO_CHAR(A.AUDIT_DATE, 'YYYY-MM-DD') AS AUDIT_DATE /*审核时间*/,
                               CYVATRA.F_DB_GETLOOKVALUE('VE0137', A.BUSINESS_TYPE, '') BUSINESS_TYPE_NAME, /*操作类型名称*/
                               (SELECT D.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR D
                                 WHERE D.DLR_ID = A.DLR_ID) DLR_NAME /*专营店名称*/

                          FROM T_VE_BU_DLR_ACCOUNT_R_INFO A
                          LEFT JOIN T_MDM_ORG_ACCOUNT B
                            ON B.LOGIN_ID = A.CREATOR
                          LEFT JOIN T_MDM_ORG_EMPLOYEE C
                            ON B.EMP_ID = C.EMP_ID
                         WHERE 1 = 1
                           AND A.BUSINESS_TYPE IN ('20')
                           AND A.IS_ENABLE = '1'");

                    // The filters are the same as DH's. Because the base query has no cash-type
                    // restriction, the PURCASH_TYPE_ID filter alone decides which cash type is
                    // listed. When that key is absent, the list covers every cash type of the
                    // dealer.
                    sqlParser.Sql(commonSql.ToString());
                    //专营店ID
                    sqlParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID");

                    //账户
                    sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                    //资金类型
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");

                    //交易日期(开始)
                    sqlParser.Sql("BUSINESS_DATE_MIN", " AND A.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");

                    //交易日期(结束)
                    sqlParser.Sql("BUSINESS_DATE_MAX", " AND A.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD')+1");
                    break;
                // ZK differs from KK only in business type 30, matching TURN_MSG. The two lists
                // therefore never contain the same row, and their column layouts are identical.
                case "ZK":
                    commonSql.Append(@"SELECT A.TRAN_AMOUNT as TRAN_AMOUNT,
                               A.REMARK        AS REMARK /*备注*/,
                               A.PV_BANK       AS PV_BANK /*PV到账银行*/,
                               A.PV_ACCOUNT    AS PV_ACCOUNT /*PV到账账户*/,
                               A.CREATOR       AS CREATOR /*创建人*/,
                               C.EMP_NAME      AS EMP_NAME /*创建人*/,
       
                               TO_CHAR(A.BUSINESS_DATE, 'YYYY-MM-DD') AS BUSINESS_DATE /*交易日期*/,
                               TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE /*创建时间*/,
                               TO_CHAR(A.AUDIT_DATE, 'YYYY-MM-DD') AS AUDIT_DATE /*审核时间*/,
                               CYVATRA.F_DB_GETLOOKVALUE('VE0137', A.BUSINESS_TYPE, '') BUSINESS_TYPE_NAME, /*操作类型名称*/
                               (SELECT D.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR D
                                 WHERE D.DLR_ID = A.DLR_ID) DLR_NAME /*专营店名称*/

                          FROM T_VE_BU_DLR_ACCOUNT_R_INFO A
                          LEFT JOIN T_MDM_ORG_ACCOUNT B
                            ON B.LOGIN_ID = A.CREATOR
                          LEFT JOIN T_MDM_ORG_EMPLOYEE C
                            ON B.EMP_ID = C.EMP_ID
                         WHERE 1 = 1
                           AND A.BUSINESS_TYPE IN ('30')
                           AND A.IS_ENABLE = '1'");

                    // Without DLR_ID the list is not limited to one dealer, since the base query
                    // has no dealer condition of its own.
                    sqlParser.Sql(commonSql.ToString());
                    //专营店ID
                    sqlParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID");

                    //账户
                    sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                    //资金类型
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");

                    //交易日期(开始)
                    sqlParser.Sql("BUSINESS_DATE_MIN", " AND A.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");

                    //交易日期(结束)
                    sqlParser.Sql("BUSINESS_DATE_MAX", " AND A.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD')+1");
                    break;
                case "BZ":
                    // Bail detail mirrors BAIL_MSG, including business type 60 and only the
                    // 101–109 cash types.
                    commonSql.Append(@"SELECT A.TRAN_AMOUNT as TRAN_AMOUNT,
                               A.REMARK        AS REMARK /*备注*/,
                               A.PV_BANK       AS PV_BANK /*PV到账银行*/,
                               A.PV_ACCOUNT    AS PV_ACCOUNT /*PV到账账户*/,
                               A.CREATOR       AS CREATOR /*创建人*/,
                               C.EMP_NAME      AS EMP_NAME /*创建人*/,
       
                               TO_CHAR(A.BUSINESS_DATE, 'YYYY-MM-DD') AS BUSINESS_DATE /*交易日期*/,
                               TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE /*创建时间*/,
                               TO_CHAR(A.AUDIT_DATE, 'YYYY-MM-DD') AS AUDIT_DATE /*审核时间*/
                          FROM T_VE_BU_DLR_ACCOUNT_R_INFO A
                          LEFT JOIN T_MDM_ORG_ACCOUNT B
                            ON B.LOGIN_ID = A.CREATOR
                          LEFT JOIN T_MDM_ORG_EMPLOYEE C
                            ON B.EMP_ID = C.EMP_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.BUSINESS_TYPE IN ('AI', 'EC', '10', '60')
                           AND A.PURCASH_TYPE_ID IN
                                 ('101', '102', '103', '104', '105', '106', '107', '108', '109')
                           ");

                    // The base query admits only cash types 101 to 109. Passing a PURCASH_TYPE_ID
                    // outside that range makes the two conditions exclude each other, and the
                    // result is empty rather than an error.
                    sqlParser.Sql(commonSql.ToString());
                    //专营店ID
                    sqlParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID");

                    //账户
                    sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                    //资金类型
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");

                    //交易日期(开始)
                    sqlParser.Sql("BUSINESS_DATE_MIN", " AND A.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");

                    //交易日期(结束)
                    sqlParser.Sql("BUSINESS_DATE_MAX", " AND A.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD')+1");
                    break;
                case "YC":
                    // Bank-acceptance detail reads the draft table, as BAND_BILL does, and adds
                    // the ticket dates.
                    commonSql.Append(@"SELECT A.TRAN_AMOUNT as TRAN_AMOUNT /*异动金额*/,
                               A.REMARK      AS REMARK /*备注*/,
                               A.PV_BANK     AS PV_BANK /*PV到账银行*/,
                               A.PV_ACCOUNT  AS PV_ACCOUNT /*PV到账账户*/,
                               A.CREATOR     AS CREATOR /*创建人*/,
                               C.EMP_NAME    AS EMP_NAME,
       
                               TO_CHAR(A.BUSINESS_DATE, 'YYYY-MM-DD') AS BUSINESS_DATE /*交易日期*/,
                               TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE /*创建时间*/,
                               TO_CHAR(A.AUDIT_DATE, 'YYYY-MM-DD') AS AUDIT_DATE, /*审核时间*/
                               TO_CHAR(A.OUT_TICKET_DATE, 'YYYY-MM-DD') AS OUT_TICKET_DATE /*出票日期*/,
                               TO_CHAR(A.RECEIVE_TICKET_DATE, 'YYYY-MM-DD') AS RECEIVE_TICKET_DATE /*收票日期*/,
                               TO_CHAR(A.END_TICKET_DATE, 'YYYY-MM-DD') AS END_TICKET_DATE /*到期日期*/

                          FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT A
                          LEFT JOIN T_MDM_ORG_ACCOUNT B
                            ON B.LOGIN_ID = A.CREATOR
                          LEFT JOIN T_MDM_ORG_EMPLOYEE C
                            ON B.EMP_ID = C.EMP_ID
                         WHERE 1 = 1
                           AND A.BUSINESS_TYPE IN ('AI', 'EC', '10')
                           AND A.IS_ENABLE = '1'");

                    // The date filters apply to BUSINESS_DATE, as in BAND_BILL, so the drill-down
                    // covers the same rows as the summary's draft column. OUT_TICKET_DATE,
                    // RECEIVE_TICKET_DATE and END_TICKET_DATE are display columns only and never
                    // narrow the result.
                    sqlParser.Sql(commonSql.ToString());
                    //专营店ID
                    sqlParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID");

                    //账户
                    sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                    //资金类型
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");

                    //交易日期(开始)
                    sqlParser.Sql("BUSINESS_DATE_MIN", " AND A.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");

                    //交易日期(结束)
                    sqlParser.Sql("BUSINESS_DATE_MAX", " AND A.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD')+1");
                    break;
                // SH reads the log table like SERVICE_MSG, with the same eight business types. It
                // returns DLR_ID and BUSINESS_TYPE in place of the bank fields. AUDIT_DATE is an
                // empty literal because the log rows are selected without an audit date, so the
                // column still exists for the display.
                case "SH":
                    commonSql.Append(@"SELECT 
                               A.DLR_ID        as DLR_ID /*专营店ID*/,
                               A.BUSINESS_TYPE as BUSINESS_TYPE /*交易类型*/,
                               A.TRAN_AMOUNT   as TRAN_AMOUNT /*异动金额*/,
                               C.EMP_NAME      AS EMP_NAME,
                               A.REMARK        as REMARK /*备注*/,
       
                               '' as AUDIT_DATE,
                               TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') as CREATED_DATE /*创建时间*/,
                               TO_CHAR(A.BUSINESS_DATE, 'YYYY-MM-DD') as BUSINESS_DATE /*交易日期*/,
       
                               CYVATRA.F_DB_GETLOOKVALUE('VE0137', A.BUSINESS_TYPE, '') BUSINESS_TYPE_NAME, /*操作类型名称*/
                               (SELECT D.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR D
                                 WHERE D.DLR_ID = A.DLR_ID) DLR_NAME /*专营店名称*/

                          FROM T_VE_BU_DLR_ACCOUNT_R_LOG A
                          LEFT JOIN T_MDM_ORG_ACCOUNT B
                            ON B.LOGIN_ID = A.CREATOR
                          LEFT JOIN T_MDM_ORG_EMPLOYEE C
                            ON B.EMP_ID = C.EMP_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.BUSINESS_TYPE IN
                               ('L03', 'L04', 'L05', 'L06', 'L07', 'L08', 'L09', 'L10')
                        ");

                    // The account and cash-type filters use the same @ keys as the other cases, so
                    // one drill-down dictionary works for every ledger case.
                    sqlParser.Sql(commonSql.ToString());
                    //专营店ID
                    sqlParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID");

                    //账户
                    sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                    //资金类型
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");

                    //交易日期(开始)
                    sqlParser.Sql("BUSINESS_DATE_MIN", " AND A.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN, 'YYYY-MM-DD')");

                    //交易日期(结束)
                    sqlParser.Sql("BUSINESS_DATE_MAX", " AND A.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX, 'YYYY-MM-DD')+1");
                    break;
                case "KP":
                    // Invoice detail unions four sources into T so one set of filters applies to
                    // all. UNION also drops rows that are identical across sources.
                    commonSql.Append(@"SELECT T.INVOICE_NO,
                           T.COLLECT_BILL_NO,
                           T.COLLECT_DATE,
                           T.CREATOR,
                           TO_CHAR(T.CREATED_DATE,'YYYY-MM-DD')  CREATED_DATE,
                           TO_CHAR(T.LAST_UPDATED_DATE,'YYYY-MM-DD') LAST_UPDATED_DATE,
                           nvl(T.TOTAL_MONEY_ALL,0) TOTAL_MONEY_ALL,
                           nvl(T.RET_AMOUNT,0) RET_AMOUNT,
                           nvl(T.INV_AMOUNT,0) INV_AMOUNT,
                           T.DLR_ID,
                           T.DLR_ACCOUNT_CODE,
                           T.STATUS_NAME
                        FROM (
                        SELECT M.INVOICE_APPLY_NO AS INVOICE_NO,
                               '' as COLLECT_BILL_NO ,
                               '' as COLLECT_DATE,
                               M.Creator as Creator,
                               M.CREATED_DATE as CREATED_DATE,
                               M.Last_Updated_Date as Last_Updated_Date,
                               M.INV_APPLY_AMOUNT as TOTAL_MONEY_ALL,
                               M.RET_AMOUNT as RET_AMOUNT,
                               M.INV_APPLY_AMOUNT as INV_AMOUNT,
                               M.CUST_ID AS DLR_ID,
                               M.Dlr_Account_Code as Dlr_Account_Code,
                               F_DB_GETLOOKVALUE('VE0146', M.INVOICE_APPLY_STATUS, '') as STATUS_NAME

                          FROM T_VE_BU_INV_APPLY_M M
                         WHERE M.IS_ENABLE = '1'
                           AND M.COLLECT_INVOICE_ID IS NULL

                        UNION
                        SELECT MM.Invoice_No           AS INVOICE_NO,
                               MM.Collect_Bill_No      as COLLECT_BILL_NO,
                               to_char(MM.Collect_Invoice_Date,'YYYY-MM-DD') as COLLECT_DATE,
                               MM.Creator              as Creator,
                               MM.CREATED_DATE         as CREATED_DATE,
                               MM.Last_Updated_Date    as Last_Updated_Date,
                               MM.TOTAL_MONEY_ALL      as TOTAL_MONEY_ALL,
                               MM.RET_AMOUNT           as RET_AMOUNT,
                               MM.INV_AMOUNT           as INV_AMOUNT,
                               MM.APPLY_DLR_ID         AS DLR_ID,
                               MM.Dlr_Account_Code     as Dlr_Account_Code,
                               F_DB_GETLOOKVALUE('VE0146', MM.Astatus, '') as STATUS_NAME
                          FROM T_VE_BU_INV_COLLECT_M MM
                         WHERE MM.IS_ENABLE = '1'

                        UNION
                        SELECT OM.INV_OTH_NO AS INVOICE_NO,
                               '' as COLLECT_BILL_NO,
                               '' as COLLECT_DATE,
                               OM.Creator as Creator,
                               OM.CREATED_DATE as CREATED_DATE,
                               OM.Last_Updated_Date as Last_Updated_Date,
                               OM.INV_OTH_SUM as TOTAL_MONEY_ALL,
                               0 as RET_AMOUNT,
                               OM.INV_OTH_SUM as INV_AMOUNT,
                               OM.DLR_ID as DLR_ID,
                               OM.Car_Brand_Code  as Dlr_Account_Code,
                               F_DB_GETLOOKVALUE('VE0147', OM.INV_OTH_STATUS, '') as STATUS_NAME
                          FROM T_VE_BU_OTH_INV OM
                         WHERE OM.IS_ENABLE = '1'
                           AND OM.OTH_INV_COLLECT_ID IS NULL
                           AND OM.CREATED_DATE >= TO_DATE('2015-07-01', 'YYYY-MM-DD')

                        UNION
                        SELECT CM.INVOICE_NO           AS INVOICE_NO,
                               CM.OTH_INV_COLLECT_NO   as COLLECT_BILL_NO,
                              TO_CHAR(CM.Collect_Invoice_Date,'YYYY-MM-DD') as COLLECT_DATE,
                               CM.Creator              as Creator,
                               CM.CREATED_DATE         as CREATED_DATE,
                               CM.Last_Updated_Date    as Last_Updated_Date,
                               CM.INV_OTH_SUM          as TOTAL_MONEY_ALL,
                               0                       as RET_AMOUNT,
                               CM.INV_OTH_SUM          as INV_AMOUNT,
                               CM.APPLY_DLR_ID         AS DLR_ID,
                               CM.Car_Brand_Code       as Dlr_Account_Code,
                               F_DB_GETLOOKVALUE('VE0147', CM.Astatus, '') as STATUS_NAME
                          FROM T_VE_BU_OTH_INV_COLLECT CM
                         WHERE CM.IS_ENABLE = '1'
                         ) T WHERE 1=1");
                    // The filters run on T's aliased columns. The account filter compares
                    // DLR_ACCOUNT_CODE with @CAR_BRAND_CODE, so callers use the same key as in the
                    // other cases. Dates bound CREATED_DATE from all four sources, including
                    // collection records, whose collection date is only displayed. The uncollected
                    // other-invoice branch also carries a fixed creation-date floor in its base
                    // text.
                    sqlParser.Sql(commonSql.ToString());
                    //专营店ID
                    sqlParser.Sql("DLR_ID", " AND T.DLR_ID = @DLR_ID");



                    //账户
                    sqlParser.Sql("CAR_BRAND_CODE", " AND T.DLR_ACCOUNT_CODE = @CAR_BRAND_CODE");

                    //创建时间(开始)
                    sqlParser.Sql("CREATED_DATE_MIN", " AND T.CREATED_DATE >= TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD')");

                    //创建时间(结束)
                    sqlParser.Sql("CREATED_DATE_MAX", " AND T.CREATED_DATE < TO_DATE(@CREATED_DATE_MAX, 'YYYY-MM-DD') + 1");

                    break;
            }


            // The same paging rule applies as in the summary: the page-number key selects
            // QueryPage, otherwise a single table is returned.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NUM))
            {
                return sqlParser.QueryPage(dicParam);
            }
            else
            {
                // This gives the same result shape as the non-paged path of QueryDlrAmountMoney2,
                // so one caller routine can read either method's result.
                IDictionary<string, object> retult = new Dictionary<string, object>();
                DataTable ret = sqlParser.Query(dicParam);
                retult[StaticConstant.DT_RESULT] = ret;
                return retult;
            }
        }




        /// <summary>
        /// 查询专营店账户资金报表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrAmountMoney(IDictionary<string, string> dicParam)
        {
            // MDATE_MIN and MDATE_MAX are written into the caller's own dictionary. They remain
            // there after the call and are also in the dictionary handed to every Query below. The
            // BUSINESS_DATE keys themselves are left unchanged.
            if (dicParam.ContainsKey("BUSINESS_DATE_MIN") && !string.IsNullOrEmpty(dicParam["BUSINESS_DATE_MIN"]))
            {
                // The date is normalised to yyyy-MM-dd because it is embedded in to_date with that
                // mask. Convert.ToDateTime throws on text it cannot parse, so a bad date fails
                // here rather than in Oracle.
                dicParam["MDATE_MIN"] = Convert.ToDateTime(dicParam["BUSINESS_DATE_MIN"]).ToString("yyyy-MM-dd");
            }
            else
            {
                // With no start date the lower bound becomes the earliest representable day, so
                // every movement up to the end date is counted.
                dicParam["MDATE_MIN"] = "0001-01-01";
            }

            // Convert.ToDateTime parses using the current culture, so which input forms are
            // accepted depends on the server's culture settings. Both bounds are re-formatted from
            // parsed dates, so the text later formatted into the SQL holds only digits and dashes.
            if (dicParam.ContainsKey("BUSINESS_DATE_MAX") && !string.IsNullOrEmpty(dicParam["BUSINESS_DATE_MAX"]))
            {
                dicParam["MDATE_MAX"] = Convert.ToDateTime(dicParam["BUSINESS_DATE_MAX"]).ToString("yyyy-MM-dd");
            }
            else
            {
                // With no end date the period runs to the current day. The SQL adds 23:59:59 or +1
                // so the whole day is included.
                dicParam["MDATE_MAX"] = DateTime.Now.ToString("yyyy-MM-dd");
            }

            // One row per dealer. Each computed column combines two ledger aggregates (A filtered
            // on MDATE with AUSTATUS 2, C filtered on CDATE excluding change ids audited in the
            // same window), invoiced totals D, frozen bail on open orders, and several uninvoiced
            // invoice sums. The literal 0 columns for credit quota and opening balance are
            // placeholders overwritten later from sqlJQ.
            const string sql = @"
              SELECT B.Dlr_Id,
                     B.dlr_code       AS 专营店编码,
                     B.dlr_shorT_name AS 专营店名称,
                     0 当前信用额度,
                     0 期初账户余额,
                     C.ATM + C.TM + A.ATM + A.TM + C.HANDADJUST + A.HANDADJUST + C.BP + A.BP + C.CP + A.CP +
                     C.HANDIN + C.INCANCEL + C.ADJUST + C.OTHER + C.DFDLCMONEY + A.DFDLCMONEY + A.HANDIN +
                     A.INCANCEL + A.ADJUST + A.OTHER + A.SHJSMONEY + C.SHJSMONEY +
                     C.HANDOUT + C.SMARTMONEY + A.HANDOUT + A.SMARTMONEY -
                     (D.OUTALL - C.DISCOUNT - C.FORBACKMONEY) -
                     NVL((select bail
                           from (select sum(D.BAIL) as bail
                                   FROM  VE.T_VE_BU_PUR_ORDER_D D,VE.T_VE_DB_PURCASH_TYPE T
                                  WHERE D.PUR_STATUS IN ('400', '600')
                                    and D.DLR_ID = '{0}'  
                                     AND D.MAKE_CASH_TYPE_ID = T.PURCASH_TYPE_ID
                                    AND T.FUND_GROUP IN ('1','2'))),
                         0) - (select nvl(sum(INV_AMOUNT), 0)
                                 from VE.T_VE_BU_INV_COLLECT_M M
                                where APPLY_DLR_ID = '{0}'
                                  and TO_NUMBER(M.ASTATUS) < 45
                                  and M.IS_ENABLE = '1'
                                  and M.CREATED_DATE >= to_date('{1}','YYYY-MM-DD')
                                  and M.CREATED_DATE < to_date('{2}','YYYY-MM-DD')+1 ) -
                     (select nvl(sum(INV_APPLY_AMOUNT), 0)
                        from VE.T_VE_BU_INV_APPLY_M M
                       where M.CUST_ID = '{0}'
                         and M.IS_ENABLE = '1'
                         and (INVOICE_APPLY_STATUS = '15' or INVOICE_APPLY_STATUS = '1')
                         and M.INVOICE_APPLY_TYPE = '2'
                         and M.COLLECT_INVOICE_ID IS NULL
                         and M.CREATED_DATE >= to_date('{1}','YYYY-MM-DD')
                         and M.CREATED_DATE < to_date('{2}','YYYY-MM-DD')+1 ) -
                     (select nvl(sum(l.INV_OTH_SUM), 0)
                        from VE.T_VE_BU_OTH_INV l
                       where (l.INV_OTH_STATUS = '14' or l.INV_OTH_STATUS = '15')
                         and l.Is_Enable = '1'
                         and l.DLR_ID = '{0}'
                         and l.Created_Date >= to_date('{1}','YYYY-MM-DD')
                         and l.Created_Date < to_date('{2}','YYYY-MM-DD')+1 ) -
                     (select nvl(sum(INV_OTH_SUM), 0)
                        from VE.T_VE_BU_OTH_INV_COLLECT
                       where APPLY_DLR_ID = '{0}'
                         and to_number(ASTATUS) < 45
                         and Is_Enable = '1'
                         and CREATED_DATE >= to_date('{1}','YYYY-MM-DD')
                         and CREATED_DATE < to_date('{2}','YYYY-MM-DD')+1) -
                       (select nvl(sum(a.inv_oth_sum), 0)
                        from VE.T_VE_BU_OTH_INV A
                        left join VE.T_VE_BU_OTH_INV_COLLECT b
                          on a.oth_inv_collect_id = b.oth_inv_collect_id  and b.is_enable = '1'
                       where a.is_enable = '1'          
                         and a.dlr_id = '{0}'
                         and (b.invoice_date is null or
                             b.invoice_date >= to_date('{2}', 'YYYY-MM-DD')+1)
                         and a.deduct_date < to_date('{2}', 'YYYY-MM-DD')+1)
                       AS 期末可用金额计算数据,       
                     NVL((select bail
                           from (select sum(D.BAIL) as bail
                                   FROM  VE.T_VE_BU_PUR_ORDER_D D,VE.T_VE_DB_PURCASH_TYPE T
                                  WHERE D.PUR_STATUS IN ('400', '600')
                                    and D.DLR_ID = '{0}'  
                                     AND D.MAKE_CASH_TYPE_ID = T.PURCASH_TYPE_ID
                                    AND T.FUND_GROUP IN ('1','2')                    
                                    )),
                         0) AS 期末冻结金额,
                       
                     (select nvl(sum(INV_AMOUNT), 0)
                        from VE.T_VE_BU_INV_COLLECT_M M
                       where APPLY_DLR_ID = '{0}'
                         and to_number(ASTATUS) < 22
                         and M.IS_ENABLE = '1'
                         and M.CREATED_DATE >= to_date('{1}','YYYY-MM-DD')
                         and M.CREATED_DATE < to_date('{2}','YYYY-MM-DD')+1) +
                     (select nvl(sum(INV_APPLY_AMOUNT), 0)
                        from VE.T_VE_BU_INV_APPLY_M M
                       where CUST_ID = '{0}'
                         and IS_ENABLE = '1'
                         and (INVOICE_APPLY_STATUS = '15' or INVOICE_APPLY_STATUS = '1')
                         and M.INVOICE_APPLY_TYPE = '2'
                         and M.COLLECT_INVOICE_ID IS NULL
                         and M.CREATED_DATE >= to_date('{1}','YYYY-MM-DD')
                         and M.CREATED_DATE < to_date('{2}','YYYY-MM-DD')+1) +
                     (select nvl(sum(l.INV_OTH_SUM), 0)
                        from VE.T_VE_BU_OTH_INV l
                       where (l.INV_OTH_STATUS = '14' or l.INV_OTH_STATUS = '15')
                         and l.Is_Enable = '1'
                         and l.DLR_ID = '{0}'
                         and l.Created_Date >= to_date('{1}','YYYY-MM-DD')
                         and l.Created_Date < to_date('{2}','YYYY-MM-DD')+1) +
                     (select nvl(sum(INV_OTH_SUM), 0)
                        from VE.T_VE_BU_OTH_INV_COLLECT
                       where APPLY_DLR_ID = '{0}'
                         and to_number(ASTATUS) < 45
                         and Is_Enable = '1'
                         and CREATED_DATE >= to_date('{1}','YYYY-MM-DD')
                         and CREATED_DATE < to_date('{2}','YYYY-MM-DD')+1 ) as 未开票金额,
                     (select nvl(sum(a.inv_oth_sum), 0)
                        from VE.T_VE_BU_OTH_INV A
                        left join VE.T_VE_BU_OTH_INV_COLLECT b
                          on a.oth_inv_collect_id = b.oth_inv_collect_id  and b.is_enable = '1'
                       where a.is_enable = '1'          
                         and a.dlr_id = '{0}'
                         and (b.invoice_date is null or
                             b.invoice_date >= to_date('{2}', 'YYYY-MM-DD')+1)
                         and a.deduct_date < to_date('{2}', 'YYYY-MM-DD')+1)  as 未开票金额1,
                      
                     C.ATM + C.TM + A.ATM + A.TM + C.HANDADJUST + A.HANDADJUST + C.BP + A.BP + C.CP + A.CP +
                     C.HANDIN + C.INCANCEL + C.ADJUST + C.OTHER + C.DFDLCMONEY + A.DFDLCMONEY + A.HANDIN +
                     A.INCANCEL + A.ADJUST + A.OTHER + A.SHJSMONEY + C.SHJSMONEY +
                     C.HANDOUT + C.SMARTMONEY + A.HANDOUT + A.SMARTMONEY -
                     (D.OUTALL - C.DISCOUNT - C.FORBACKMONEY) -
                      (select nvl(sum(a.inv_oth_sum), 0)
                        from VE.T_VE_BU_OTH_INV A
                        left join VE.T_VE_BU_OTH_INV_COLLECT b
                          on a.oth_inv_collect_id = b.oth_inv_collect_id  and b.is_enable = '1'
                       where a.is_enable = '1'          
                         and a.dlr_id = '{0}'
                         and (b.invoice_date is null or
                             b.invoice_date >= to_date('{2}', 'YYYY-MM-DD')+1)
                         and a.deduct_date < to_date('{2}', 'YYYY-MM-DD')+1)
                    AS 期末账户余额计算数据,
                       
                     C.ATM + C.TM + A.ATM + A.TM + C.HANDADJUST + A.HANDADJUST AS 电汇,
                     C.BP + A.BP AS 银承,
                     C.CP + A.CP AS 信用证到款,
                     C.HANDIN + C.INCANCEL + C.ADJUST + C.OTHER + A.DFDLCMONEY + A.HANDIN +
                     C.DFDLCMONEY + A.INCANCEL + A.ADJUST + A.OTHER AS 手工转款,
                     C.HANDOUT + C.SMARTMONEY + A.HANDOUT + A.SMARTMONEY AS 手工扣款,
                     A.SHJSMONEY + C.SHJSMONEY AS 售后结算,
                     D.OUTALL - C.DISCOUNT - C.FORBACKMONEY AS 开票金额,
                     C.MXOUT AS 已使用免息额度
                FROM (SELECT NVL(SUM(DECODE(OPERTYPE,
                                            'OUT',
                                            CASH,
                                            'OTHER',
                                            CASH,
                                            'MXBACK',
                                            CASH,
                                            0)),
                                 0) AS OUTALL,
                             NVL(SUM(DECODE(OPERTYPE,
                                            'OUT',
                                            0,
                                            'OTHER',
                                            0,
                                            'FROZEN',
                                            0,
                                            'DEFROZEN',
                                            0,
                                            CASH)),
                                 0) AS INALL,
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'AI6', CASH, 0)), 0) AS ATM, /*自动汇款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO,
                                            'IN1P1',
                                            CASH,
                                            0)),
                                 0) AS TM, /*电汇*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO,
                                            'IN1P2',
                                            CASH,
                                            0)),
                                 0) AS BP, /*银承*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO,
                                            'IN1P3',
                                            CASH,
                                            0)),
                                 0) AS CP, /*国内信用证*/
                             NVL(SUM(DECODE(OPERTYPE, 'REPID', CASH, 0)), 0) AS FORBACKMONEY, /*销货退回返款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN2', CASH, 0)), 0) AS DISCOUNT, /*折扣*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN4', CASH, 0)), 0) AS OTHER, /*其它*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'CAD5', CASH, 0)), 0) AS ADJUST, /*调帐*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'ECA', CASH, 0)), 0) AS HANDADJUST, /*手工对帐*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN50', CASH, 0)), 0) AS INCANCEL, /*到帐冲销*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN30', CASH, 0)), 0) AS HANDIN, /*手工转款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN3', CASH, 0)), 0) AS SMARTMONEY, /*罚款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN10', CASH, 0)), 0) AS HANDOUT, /*手工扣款*/
                             NVL(sum(DECODE(OPERTYPE || PAYTYPE, 'DNAF60', CASH, 0)), 0) as DFDLCMONEY /*DNAF款项  add by user01*/,
                             NVL(sum(DECODE(OPERTYPE, 'SHJS', CASH, 0)), 0) as SHJSMONEY /*售后结算  user02 2011-11-29*/
                        FROM VE.LS_T_VORG_DEALERACCOUNT_R R
                       WHERE ORGID = '{3}'
                         AND STATUS = '1'
                         AND ((OPERTYPE = 'IN' AND PAYTYPE = '1') OR /*到款*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '2') OR /*折扣*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '3') OR /*罚款*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '4') OR /*其它*/
                             (OPERTYPE = 'AI' AND PAYTYPE = '6') OR /*自动汇款*/
                             (OPERTYPE = 'CRD' AND PAYTYPE = '5') OR /*调整上月底余额*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '10') OR /*手工扣款*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '30') OR /*手工转款*/
                             (OPERTYPE = 'REPID') OR /*销货退回返款*/
                             (OPERTYPE = 'EC' AND PAYTYPE = 'A') OR /*手工对帐*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '50') OR /*到帐冲销*/
                             (OPERTYPE = 'OUT') OR (OPERTYPE = 'OTHER') OR /*扣车款*/
                             (OPERTYPE = 'FROZEN') OR /*冻结车款*/
                             (OPERTYPE = 'DEFROZEN') /*解冻车款*/
                             OR (OPERTYPE = 'DNAF' AND PAYTYPE = '60') /*DNAF款 add by user01*/
                             OR (OPERTYPE = 'SHJS') /*售后结算 user02 2011-11-29*/
                             )
                         AND MDATE BETWEEN to_date('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
                         AND OPERTYPE IN
                             ('AT', 'CI', 'EC', 'AI', 'CI', 'IN', 'DNAF', 'SHJS') /* alert by user01*/
                         AND AUSTATUS = '2'
                         AND NOT EXISTS(SELECT 1 FROM VE.T_VE_BU_DLR_ACCOUNT_R_LOG L
                              WHERE L.LINK_ORDER_ID=R.SC_ID AND LENGTH(L.PURCASH_TYPE_ID)>=3)
                    ) A,
                     MDM.T_MDM_ORG_DLR B,
                     (SELECT NVL(SUM(DECODE(OPERTYPE,
                                            'OUT',
                                            CASH,
                                            'OTHER',
                                            CASH,
                                            'MXBACK',
                                            CASH,
                                            0)),
                                 0) AS OUTALL,
                             NVL(SUM(DECODE(OPERTYPE,
                                            'OUT',
                                            0,
                                            'OTHER',
                                            0,
                                            'MXBACK',
                                            0,
                                            'MXOUT',
                                            0,
                                            'FROZEN',
                                            0,
                                            'DEFROZEN',
                                            0,
                                            CASH)),
                                 0) AS INALL,
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'AI6', CASH, 0)), 0) AS ATM, /*自动汇款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO,
                                            'IN1P1',
                                            CASH,
                                            0)),
                                 0) AS TM, /*电汇*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO,
                                            'IN1P2',
                                            CASH,
                                            0)),
                                 0) AS BP, /*银承*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO,
                                            'IN1P3',
                                            CASH,
                                            0)),
                                 0) AS CP, /*国内信用证*/
                             NVL(SUM(DECODE(OPERTYPE, 'REPID', CASH, 0)), 0) AS FORBACKMONEY, /*销货退回返款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN2', CASH, 0)), 0) AS DISCOUNT, /*折扣*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN4', CASH, 0)), 0) AS OTHER, /*其它*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'CAD5', CASH, 0)), 0) AS ADJUST, /*调帐*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'ECA', CASH, 0)), 0) AS HANDADJUST, /*手工对帐*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN50', CASH, 0)), 0) AS INCANCEL, /*到帐冲销*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN30', CASH, 0)), 0) AS HANDIN, /*手工转款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN3', CASH, 0)), 0) AS SMARTMONEY, /*罚款*/
                             NVL(SUM(DECODE(OPERTYPE || PAYTYPE, 'IN10', CASH, 0)), 0) AS HANDOUT /*手工扣款*/,
                             NVL(sum(DECODE(OPERTYPE || PAYTYPE, 'DNAF60', CASH, 0)), 0) as DFDLCMONEY /*DNAF款项  user02 2011-11-29*/,
                             NVL(sum(DECODE(OPERTYPE, 'SHJS', CASH, 0)), 0) as SHJSMONEY /*售后结算  user02 2011-11-29*/,
                             NVL(sum(DECODE(OPERTYPE, 'MXOUT', CASH, 0)), 0) as MXOUT /*已使用免息额度  user02 2013-7-2*/,
                             NVL(sum(DECODE(OPERTYPE, 'MXBACK', CASH, 0)), 0) as MXBACK /*免息还款  user02 2013-7-2*/
                        FROM VE.LS_T_VORG_DEALERACCOUNT_R R
                       WHERE STATUS = '1'
                         AND ORGID = '{3}'
                         AND ((OPERTYPE = 'IN' AND PAYTYPE = '1') OR /*到款*/
                             (OPERTYPE = 'AI' AND PAYTYPE = '6') OR /*自动汇款*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '2') OR /*折扣*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '4') OR /*其它*/
                             (OPERTYPE = 'CRD' AND PAYTYPE = '5') OR /*调整上月底余额*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '10') OR /*手工扣款*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '30') OR /*手工转款*/
                             (OPERTYPE = 'REPID') OR /*销货退回返款*/
                             (OPERTYPE = 'EC' AND PAYTYPE = 'A') OR /*手工对帐*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '50') OR /*到帐冲销*/
                             (OPERTYPE = 'IN' AND PAYTYPE = '3') OR /*罚款*/
                             (OPERTYPE = 'OUT') OR (OPERTYPE = 'OTHER') /*扣车款*/
                             OR (OPERTYPE = 'DNAF' AND PAYTYPE = '60') /*DNAF款 user02 2011-11-29*/
                             OR (OPERTYPE = 'SHJS') /*售后结算 user02 2011-11-29*/
                             OR (OPERTYPE = 'MXOUT') /*已使用免息额度 user02 2013-7-2*/
                             OR (OPERTYPE = 'MXBACK') /*免息还款 user02 2013-7-2*/
                             )
                         AND CDATE BETWEEN to_date('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
                         AND CHANGEID NOT IN (SELECT CHANGEID
                                                FROM VE.LS_T_VORG_DEALERACCOUNT_R
                                               WHERE CDATE BETWEEN to_date('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
                                                 AND ORGID = '{3}'
                                                 AND OPERTYPE IN ('AT',
                                                                  'CI',
                                                                  'EC',
                                                                  'AI',
                                                                  'CI',
                                                                  'IN',
                                                                  'DNAF',
                                                                  'SHJS',
                                                                  'MXOUT',
                                                                  'MXBACK')
                                                 AND AUSTATUS = '2')
                         AND NOT EXISTS(SELECT 1 FROM VE.T_VE_BU_DLR_ACCOUNT_R_LOG L
                  WHERE L.LINK_ORDER_ID=R.SC_ID AND LENGTH(L.PURCASH_TYPE_ID)>=3)
                     ) C,
                     (select nvl(sum(aa.OUTALL), 0) as OUTALL
                        from (select nvl(sum(B.INV_APPLY_AMOUNT), 0) as OUTALL
                                from VE.T_VE_BU_INV_COLLECT_M A, VE.T_VE_BU_INV_APPLY_M B
                               where A.IS_ENABLE = '1'
                                 AND A.APPLY_DLR_ID = '{0}'
                                 and TO_NUMBER(A.astatus) >= 45
                                 AND A.COLLECT_INVOICE_DATE BETWEEN to_date('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
                                 AND B.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID
                                 and b.INVOICE_APPLY_TYPE = '2'
              AND TRIM(B.RED_INV_APPLY_TYPE) IN ('2','0')
                              union all
                              select nvl(sum(b.INV_OTH_SUM), 0) as OUTALL
                                from VE.T_VE_BU_OTH_INV_COLLECT A, VE.T_VE_BU_OTH_INV B
                               where A.IS_ENABLE = '1'
                                 AND A.APPLY_DLR_ID = '{0}'
                                 and TO_NUMBER(A.astatus) >= 45
                                 AND A.COLLECT_INVOICE_DATE BETWEEN to_date('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
                                 AND B.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID) aa) D
               WHERE B.DLR_ID = '{0}'
                 AND B.IS_ENABLE = '1'

              ";


            // Opening balance is the sum, over cash types whose ACCOUNT_MARK is '1', of each
            // type's archived REMAIN_AMOUNT on its latest archive day before the start date. The
            // credit quota is the largest cash-type-'1' quota across the rows.
            const string sqlJQ = @"
              SELECT DLR_ID,SUM(AA.REMAIN_AMOUNT) 期初账户余额,
              MAX(CREDIT_QUOTA) 当前信用额度
              FROM (
              SELECT D.DLR_ID,
                   D.CASH_TYPE,
                     D.REMAIN_AMOUNT AS REMAIN_AMOUNT,
                     D.CAR_BRAND_CODE,
                    D.ARCHIVES_DATE,
                     D.SDP_ORG_ID,
                    NVL((SELECT NVL(CREDIT_QUOTA,0) CREDIT_QUOTA
                           FROM VE.T_VE_DB_DLR_OTH_FUND FD
                          WHERE FD.DLR_ID = D.DLR_ID
                            AND FD.CAR_BRAND_CODE = D.CAR_BRAND_CODE
                            AND FD.CASH_TYPE = '1'),0) CREDIT_QUOTA
                  FROM VE.T_VE_DB_DLR_OTH_FUND_HIS D,VE.T_VE_DB_PURCASH_TYPE T
                 WHERE D.DLR_ID = '{0}'  AND D.CASH_TYPE=T.PURCASH_TYPE_ID
                 AND T.ACCOUNT_MARK='1' 
                   AND D.ARCHIVES_DATE< TO_DATE('{1}', 'YYYY-MM-DD')    
                  AND (D.ARCHIVES_DATE,D.SDP_ORG_ID) IN (
                  SELECT MAX(DD.ARCHIVES_DATE),MAX(DD.SDP_ORG_ID)
                  FROM VE.T_VE_DB_DLR_OTH_FUND_HIS DD
                  WHERE DD.DLR_ID='{0}'
                  AND DD.CASH_TYPE=D.CASH_TYPE
                  AND DD.ARCHIVES_DATE< TO_DATE('{1}', 'YYYY-MM-DD')
                  AND DD.ARCHIVES_DATE IN (SELECT MAX(DDD.ARCHIVES_DATE)
                  FROM VE.T_VE_DB_DLR_OTH_FUND_HIS DDD
                  WHERE DDD.DLR_ID='{0}'
                  AND DDD.CASH_TYPE=D.CASH_TYPE
                  AND DDD.ARCHIVES_DATE< TO_DATE('{1}', 'YYYY-MM-DD') )
                  )    ) AA   
                  GROUP BY DLR_ID
                ";

            // jq maps each dealer id returned by sqlJQ to a small dictionary with two entries,
            // keyed by the same Chinese names as the report columns. The adjustment loop after all
            // queries reads both values by dealer id.
            Dictionary<string, Dictionary<string, double>> jq = new Dictionary<string, Dictionary<string, double>>();

            // dt collects every dealer's report rows. It stays null until the first non-null
            // report result, and the null check after the loop depends on that.
            DataTable dt = null;

            // One parser serves all three statements of each loop pass. The report and
            // opening-balance texts contain no @ parameters, because every value is formatted into
            // them. Passing dicParam to Query therefore only supplies bindings that the text does
            // not reference.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // DLR_ID is required: a missing key throws before any query runs. The value is a
            // comma-separated list, and each dealer is queried on its own because the SQL text
            // embeds one id per run.
            string[] allDlrID = dicParam["DLR_ID"].Split(',');
            // Items are not trimmed. An input of 10, 20 looks up a second id with a leading space,
            // which normally has no master row and is skipped by the continue below. An empty
            // DLR_ID value gives one empty item, which is likewise skipped when no master row has
            // an empty id.
            foreach (string dlrAllInfo in allDlrID)
            {
                // The same parser is reused for three statements per dealer. Clear must come
                // first, or the previous statement's text would be appended to.
                sqlQueryParser.Clear();
                // The escaped id sits inside a single-quoted literal, so the lookup matches the
                // stored DLR_ID exactly.
                sqlQueryParser.Sql(" select OLD_DLR_ID from  MDM.T_MDM_ORG_DLR WHERE DLR_ID ='" + EscapeLiteral(dlrAllInfo) + "'");
                // An empty dictionary is passed because the id is already in the text. The first
                // row's OLD_DLR_ID is used, so if several master rows share the id, the rest are
                // ignored.
                DataTable dtoldID = sqlQueryParser.Query(new Dictionary<string, string>());
                // Dealers without a master row are skipped completely. They get neither a report
                // row nor an opening balance, so the output can have fewer rows than the input
                // list.
                if (dtoldID == null || dtoldID.Rows.Count <= 0)
                {
                    continue;
                }
                
                sqlQueryParser.Clear();
                // The four placeholders are filled in this order: the escaped dealer id, the start
                // date, the end date, and the old dealer id read from the master row. The ledger
                // subqueries A and C filter on ORGID = '{3}', so ledger rows are matched by the
                // old id. The invoice subqueries and the dealer row B are matched by the new id.
                sqlQueryParser.Sql(string.Format(sql, EscapeLiteral(dlrAllInfo), dicParam["MDATE_MIN"], dicParam["MDATE_MAX"], dtoldID.Rows[0]["OLD_DLR_ID"]));
                // Subquery B keeps this dealer only when IS_ENABLE is 1. A, C and D are aggregates
                // without GROUP BY, so each always yields exactly one row. The cross join
                // therefore returns one row per enabled master row. A dealer that exists but is
                // disabled passes the lookup yet contributes no report row.
                DataTable newdt = sqlQueryParser.Query(dicParam);

                // The first non-null result becomes the target table. Later results are merged
                // into it, which relies on every run returning the same column set, as it does
                // since the SQL text is the same.
                if (dt == null) dt = newdt;
                else if (dt != null && newdt != null) dt.Merge(newdt);

                // Clear runs again so the opening-balance statement does not follow the report
                // text in the same parser.
                sqlQueryParser.Clear();
                // Only the start date is passed, because the opening balance is the latest archive
                // strictly before that day.
                sqlQueryParser.Sql(string.Format(sqlJQ, EscapeLiteral(dlrAllInfo), dicParam["MDATE_MIN"]));
                // sqlJQ keeps, for each cash type, the archive rows on the latest ARCHIVES_DATE
                // before the start. Among those it keeps the one with the largest SDP_ORG_ID. For
                // example, with archives for cash type 1 on days 3 and 9 before the start, only
                // day 9 counts. Cash types whose ACCOUNT_MARK is not 1 are left out of the opening
                // balance.
                newdt = sqlQueryParser.Query(dicParam);

                // A dealer with no archive before the start has no base rows. Grouping by DLR_ID
                // then returns no row at all, and jq gets no entry for that dealer.
                if (newdt != null && newdt.Rows.Count > 0)
                {
                    // The key is the DLR_ID text returned by sqlJQ, which is the input id matched
                    // in SQL. It therefore equals the DLR_ID that the report row for the same
                    // dealer carries.
                    string different_Q = newdt.Rows[0]["DLR_ID"].ToString();
                    // sqlJQ groups by DLR_ID, so each query returns at most one row. The key check
                    // keeps the first value if the same dealer id appears twice in the input list.
                    if (!jq.ContainsKey(different_Q))
                    {
                        jq[different_Q] = new Dictionary<string, double>();
                        // Both values are stored as double, so the adjustments below use
                        // floating-point arithmetic on the report's numeric columns rather than
                        // decimal.
                        jq[different_Q]["期初账户余额"] = Convert.ToDouble(newdt.Rows[0]["期初账户余额"]);
                        jq[different_Q]["当前信用额度"] = Convert.ToDouble(newdt.Rows[0]["当前信用额度"]);
                    }
                }
            }

            // The adjustment runs only after every dealer has been queried, because a dealer's
            // report row and its opening row come from separate statements.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // DLR_ID is read as text so it can be looked up against jq's string keys.
                    string dlr_id = dr["DLR_ID"].ToString();
                    // Adjustment only happens when at least one dealer produced an opening row. If
                    // none did, every row keeps the zero placeholders for opening balance and
                    // credit quota, and the computed columns stay period-only.
                    if (jq.Count > 0)
                    {
                        // A dealer with no archived balance before the start date is left
                        // unadjusted while other dealers are adjusted. Such rows still show
                        // period-only figures and zero opening balance.
                        if (!jq.ContainsKey(dlr_id))
                        {
                            continue;
                        }
                        // The ledger query only returns movements inside the period, so the
                        // opening balance from sqlJQ is added here to turn the period net into a
                        // closing balance. Example: period net -12000 plus an opening balance of
                        // 50000 gives 38000.
                        dr["期末账户余额计算数据"] = Convert.ToDouble(dr["期末账户余额计算数据"]) + jq[dlr_id]["期初账户余额"];
                        // Available funds add both the opening balance and the credit quota to the
                        // period figure. Example: -12000 + 50000 + 20000 = 58000.
                        dr["期末可用金额计算数据"] = Convert.ToDouble(dr["期末可用金额计算数据"]) + jq[dlr_id]["期初账户余额"] + jq[dlr_id]["当前信用额度"];
                        // The placeholder columns are overwritten after the computed columns, so
                        // each adjusted row shows the same opening balance and quota that were
                        // added into its sums.
                        dr["当前信用额度"] = jq[dlr_id]["当前信用额度"];
                        dr["期初账户余额"] = jq[dlr_id]["期初账户余额"];
                    }
                }
            }
                       


            // dt stays null when no dealer in the list has a master row, and callers receive a
            // null table under DT_RESULT.
            IDictionary<string, object> result = new Dictionary<string, object>();
            result[StaticConstant.DT_RESULT] = dt;
            return result;
        }


        /// <summary>
        /// 查询详情
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrAmountMoneyDetail(IDictionary<string, string> dicParam)
        {

            // Dates are used as passed, not normalised, so they must already be yyyy-MM-dd for the
            // to_date masks below.
            if (dicParam.ContainsKey("BUSINESS_DATE_MIN") && !string.IsNullOrEmpty(dicParam["BUSINESS_DATE_MIN"]))
            {
                // Unlike the summary method, the value is not parsed and re-formatted. It is
                // written as given and escaped only when it is formatted into each statement.
                dicParam["MDATE_MIN"] = dicParam["BUSINESS_DATE_MIN"];
            }
            else
            {
                // With no start date the lower bound is the earliest representable day.
                dicParam["MDATE_MIN"] = "0001-01-01";
            }

            if (dicParam.ContainsKey("BUSINESS_DATE_MAX") && !string.IsNullOrEmpty(dicParam["BUSINESS_DATE_MAX"]))
            {
                dicParam["MDATE_MAX"] = dicParam["BUSINESS_DATE_MAX"];
            }
            else
            {
                // The current date comes from the server clock at call time. Each statement then
                // adds 23:59:59 to it, so movements later today are included.
                dicParam["MDATE_MAX"] = DateTime.Now.ToString("yyyy-MM-dd");
            }

            // result starts as an empty DataTable. The ledger cases replace it with the first
            // query's table and then merge the second set into it, while BZ leaves this empty
            // table as the answer.
            DataTable result = new DataTable();

            // This parser is reused by every case. Each case calls Clear first, so the lookup text
            // below does not remain in front of the case's statement.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The ledger is keyed by the old dealer id, so it is looked up first from the master
            // table.
            sqlParser.Sql(" select OLD_DLR_ID from  MDM.T_MDM_ORG_DLR WHERE DLR_ID ='" + EscapeLiteral(dicParam["DLR_ID"]) + "'");
            // An empty dictionary is passed because the escaped id is already in the text. The
            // first row's OLD_DLR_ID is used.
            DataTable dtCount = sqlParser.Query(new Dictionary<string, string>());
            if (dtCount != null && dtCount.Rows.Count > 0)
            {
                // If the dealer has no master row, OLD_DLR_ID is not set here. Unless the caller
                // supplied it, the format call below throws for a missing key.
                dicParam["OLD_DLR_ID"] = dtCount.Rows[0]["OLD_DLR_ID"].ToString();
            }

            //查询类型
            string detailType = dicParam["DETAIL_TYPE"];
            //共用SQL
            string commonSql = string.Format(@"SELECT CHANGEID,
       NVL(DECODE(OPERTYPE, 'OUT', CASH, 'OTHER', CASH, 'MXBACK', CASH, 0),
           0) AS OUTALL,
       NVL(DECODE(OPERTYPE,
                  'OUT',
                  0,
                  'OTHER',
                  0,
                  'FROZEN',
                  0,
                  'DEFROZEN',
                  0,
                  CASH),
           0) AS INALL,
       NVL(DECODE(OPERTYPE || PAYTYPE, 'AI6', CASH, 0), 0) AS ATM, /*自动汇款*/
       NVL(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO, 'IN1P1', CASH, 0), 0) AS TM, /*电汇*/
       NVL(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO, 'IN1P2', CASH, 0), 0) AS BP, /*银承*/
       NVL(DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO, 'IN1P3', CASH, 0), 0) AS CP, /*国内信用证*/
       NVL(DECODE(OPERTYPE, 'REPID', CASH, 0), 0) AS FORBACKMONEY, /*销货退回返款*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'IN2', CASH, 0), 0) AS DISCOUNT, /*折扣*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'IN4', CASH, 0), 0) AS OTHER, /*其它*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'CAD5', CASH, 0), 0) AS ADJUST, /*调帐*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'ECA', CASH, 0), 0) AS HANDADJUST, /*手工对帐*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'IN50', CASH, 0), 0) AS INCANCEL, /*到帐冲销*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'IN30', CASH, 0), 0) AS HANDIN, /*手工转款*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'IN3', CASH, 0), 0) AS SMARTMONEY, /*罚款*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'IN10', CASH, 0), 0) AS HANDOUT, /*手工扣款*/
       NVL(DECODE(OPERTYPE || PAYTYPE, 'DNAF60', CASH, 0), 0) as DFDLCMONEY /*DNAF款项  add by user01*/,
       NVL(DECODE(OPERTYPE, 'SHJS', CASH, 0), 0) as SHJSMONEY /*售后结算  user02 2011-11-29*/
  FROM VE.LS_T_VORG_DEALERACCOUNT_R R
 WHERE ORGID = '{0}'
   AND STATUS = '1'
   AND ((OPERTYPE = 'IN' AND PAYTYPE = '1') OR /*到款*/
       (OPERTYPE = 'IN' AND PAYTYPE = '2') OR /*折扣*/
       (OPERTYPE = 'IN' AND PAYTYPE = '3') OR /*罚款*/
       (OPERTYPE = 'IN' AND PAYTYPE = '4') OR /*其它*/
       (OPERTYPE = 'AI' AND PAYTYPE = '6') OR /*自动汇款*/
       (OPERTYPE = 'CRD' AND PAYTYPE = '5') OR /*调整上月底余额*/
       (OPERTYPE = 'IN' AND PAYTYPE = '10') OR /*手工扣款*/
       (OPERTYPE = 'IN' AND PAYTYPE = '30') OR /*手工转款*/
       (OPERTYPE = 'REPID') OR /*销货退回返款*/
       (OPERTYPE = 'EC' AND PAYTYPE = 'A') OR /*手工对帐*/
       (OPERTYPE = 'IN' AND PAYTYPE = '50') OR /*到帐冲销*/
       (OPERTYPE = 'OUT') OR (OPERTYPE = 'OTHER') OR /*扣车款*/
       (OPERTYPE = 'FROZEN') OR /*冻结车款*/
       (OPERTYPE = 'DEFROZEN') /*解冻车款*/
       OR (OPERTYPE = 'DNAF' AND PAYTYPE = '60') /*DNAF款 add by user01*/
       OR (OPERTYPE = 'SHJS') /*售后结算 user02 2011-11-29*/
       )
      AND MDATE BETWEEN TO_DATE('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
   AND OPERTYPE IN ('AT', 'CI', 'EC', 'AI', 'CI', 'IN', 'DNAF', 'SHJS') /* alert by user01*/
   AND AUSTATUS = '2'
   AND NOT EXISTS(SELECT 1 FROM VE.T_VE_BU_DLR_ACCOUNT_R_LOG L
WHERE L.LINK_ORDER_ID=R.SC_ID AND LENGTH(L.PURCASH_TYPE_ID)>=3)
", EscapeLiteral(dicParam["OLD_DLR_ID"]), EscapeLiteral(dicParam["MDATE_MIN"]), EscapeLiteral(dicParam["MDATE_MAX"]));

            // The second ledger set selects rows by CDATE and excludes change ids that were
            // audited in the same window. This matches subquery C of the summary so detail and
            // summary cover the same movements.
            string commonSql2 = string.Format(@"SELECT CHANGEID,
       NVL((DECODE(OPERTYPE, 'OUT', CASH, 'OTHER', CASH, 'MXBACK', CASH, 0)),
           0) AS OUTALL,
       NVL((DECODE(OPERTYPE,
                   'OUT',
                   0,
                   'OTHER',
                   0,
                   'MXBACK',
                   0,
                   'MXOUT',
                   0,
                   'FROZEN',
                   0,
                   'DEFROZEN',
                   0,
                   CASH)),
           0) AS INALL,
       NVL((DECODE(OPERTYPE || PAYTYPE, 'AI6', CASH, 0)), 0) AS ATM, /*自动汇款*/
       NVL((DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO, 'IN1P1', CASH, 0)),
           0) AS TM, /*电汇*/
       NVL((DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO, 'IN1P2', CASH, 0)),
           0) AS BP, /*银承*/
       NVL((DECODE(OPERTYPE || PAYTYPE || CASH_TYPE_NO, 'IN1P3', CASH, 0)),
           0) AS CP, /*国内信用证*/
       NVL((DECODE(OPERTYPE, 'REPID', CASH, 0)), 0) AS FORBACKMONEY, /*销货退回返款*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'IN2', CASH, 0)), 0) AS DISCOUNT, /*折扣*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'IN4', CASH, 0)), 0) AS OTHER, /*其它*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'CAD5', CASH, 0)), 0) AS ADJUST, /*调帐*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'ECA', CASH, 0)), 0) AS HANDADJUST, /*手工对帐*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'IN50', CASH, 0)), 0) AS INCANCEL, /*到帐冲销*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'IN30', CASH, 0)), 0) AS HANDIN, /*手工转款*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'IN3', CASH, 0)), 0) AS SMARTMONEY, /*罚款*/
       NVL((DECODE(OPERTYPE || PAYTYPE, 'IN10', CASH, 0)), 0) AS HANDOUT /*手工扣款*/,
       NVL((DECODE(OPERTYPE || PAYTYPE, 'DNAF60', CASH, 0)), 0) as DFDLCMONEY /*DNAF款项  user02 2011-11-29*/,
       NVL((DECODE(OPERTYPE, 'SHJS', CASH, 0)), 0) as SHJSMONEY /*售后结算  user02 2011-11-29*/,
       NVL((DECODE(OPERTYPE, 'MXOUT', CASH, 0)), 0) as MXOUT /*已使用免息额度  user02 2013-7-2*/,
       NVL((DECODE(OPERTYPE, 'MXBACK', CASH, 0)), 0) as MXBACK /*免息还款  user02 2013-7-2*/
  FROM VE.LS_T_VORG_DEALERACCOUNT_R R
 WHERE STATUS = '1'
   AND ORGID = '{0}'
   AND ((OPERTYPE = 'IN' AND PAYTYPE = '1') OR /*到款*/
       (OPERTYPE = 'AI' AND PAYTYPE = '6') OR /*自动汇款*/
       (OPERTYPE = 'IN' AND PAYTYPE = '2') OR /*折扣*/
       (OPERTYPE = 'IN' AND PAYTYPE = '4') OR /*其它*/
       (OPERTYPE = 'CRD' AND PAYTYPE = '5') OR /*调整上月底余额*/
       (OPERTYPE = 'IN' AND PAYTYPE = '10') OR /*手工扣款*/
       (OPERTYPE = 'IN' AND PAYTYPE = '30') OR /*手工转款*/
       (OPERTYPE = 'REPID') OR /*销货退回返款*/
       (OPERTYPE = 'EC' AND PAYTYPE = 'A') OR /*手工对帐*/
       (OPERTYPE = 'IN' AND PAYTYPE = '50') OR /*到帐冲销*/
       (OPERTYPE = 'IN' AND PAYTYPE = '3') OR /*罚款*/
       (OPERTYPE = 'OUT') OR (OPERTYPE = 'OTHER') /*扣车款*/
       OR (OPERTYPE = 'DNAF' AND PAYTYPE = '60') /*DNAF款 user02 2011-11-29*/
       OR (OPERTYPE = 'SHJS') /*售后结算 user02 2011-11-29*/
       OR (OPERTYPE = 'MXOUT') /*已使用免息额度 user02 2013-7-2*/
       OR (OPERTYPE = 'MXBACK') /*免息还款 user02 2013-7-2*/
       )
   AND CDATE BETWEEN TO_DATE('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
   AND CHANGEID NOT IN (SELECT CHANGEID
                          FROM VE.LS_T_VORG_DEALERACCOUNT_R
                         WHERE 1 = 1
                           AND CDATE BETWEEN TO_DATE('{1}','YYYY-MM-DD') AND to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
                           AND ORGID = '{0}'
                           AND OPERTYPE IN ('AT',
                                            'CI',
                                            'EC',
                                            'AI',
                                            'CI',
                                            'IN',
                                            'DNAF',
                                            'SHJS',
                                            'MXOUT',
                                            'MXBACK')
                           AND AUSTATUS = '2')
         AND NOT EXISTS(SELECT 1 FROM VE.T_VE_BU_DLR_ACCOUNT_R_LOG L
WHERE L.LINK_ORDER_ID=R.SC_ID AND LENGTH(L.PURCASH_TYPE_ID)>=3)
", EscapeLiteral(dicParam["OLD_DLR_ID"]), EscapeLiteral(dicParam["MDATE_MIN"]), EscapeLiteral(dicParam["MDATE_MAX"]));

            // Movement attributes are joined to amounts by CHANGEID. Creator names are matched by
            // the text form of CUSERID against login ids.
            string infoSql = @"SELECT T.CHANGEID,
       T.OPERTYPE,
       T.PAYTYPE,
       T.CASH_TYPE_NO,
       T.PV_BANK_NAME,
       T.PV_ACCOUNT,
       C.EMP_NAME,
       
       TO_CHAR(T.TICKET_RECEIVE_DATE, 'YYYY-MM-DD') TICKET_RECEIVE_DATE,
       TO_CHAR(T.EXECUTE_DATE, 'YYYY-MM-DD') EXECUTE_DATE,
       TO_CHAR(T.INDATE, 'YYYY-MM-DD') INDATE,
       TO_CHAR(T.OUT_DATE, 'YYYY-MM-DD') OUT_DATE,
       TO_CHAR(T.END_DATE, 'YYYY-MM-DD') END_DATE,
       TO_CHAR(T.CDATE, 'YYYY-MM-DD') CDATE,
       TO_CHAR(T.MDATE, 'YYYY-MM-DD') MDATE,
       '' as AUDIT_DATE,
       '' as REMARK

  FROM VE.LS_T_VORG_DEALERACCOUNT_R T
  LEFT JOIN T_MDM_ORG_ACCOUNT B
    ON B.LOGIN_ID = TO_CHAR(T.CUSERID)
  LEFT JOIN T_MDM_ORG_EMPLOYEE C
    ON B.EMP_ID = C.EMP_ID
 WHERE 1 = 1";

            // Each ledger case joins an amount set, commonSql or commonSql2, with infoSql on
            // CHANGEID. It takes TRAN_AMOUNT from the part columns and adds a code filter on B. KP
            // and WKP instead query invoice tables by the new DLR_ID. DQXYED joins the dealer
            // master to reach the ledger through OLD_DLR_ID itself, so it does not use the
            // looked-up value.
            switch (detailType)
            {
                //到款
                case "DH":
                    // Clear discards the OLD_DLR_ID lookup text still held by the parser.
                    sqlParser.Clear();
                    // Each ledger case runs the MDATE set, then the CDATE set, and merges the two.
                    // The amounts sum to the same parts as the summary column; here wire transfer
                    // is ATM + TM + HANDADJUST.
                    sqlParser.Sql(string.Format(@"SELECT (A.ATM + A.TM + A.HANDADJUST) AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql, infoSql));

                    // The filter keeps only rows whose codes feed those three parts, so other
                    // movement types do not appear with a zero amount.
                    sqlParser.Sql("AND (B.OPERTYPE || B.PAYTYPE || B.CASH_TYPE_NO='IN1P1' OR B.OPERTYPE || B.PAYTYPE IN ('AI6','ECA'))");

                    // This first query returns the MDATE set. Its table becomes result and later
                    // receives the CDATE rows.
                    result = sqlParser.Query(dicParam);
                    sqlParser.Clear();
                    // The second statement differs from the first only in taking its amounts from
                    // commonSql2.
                    sqlParser.Sql(string.Format(@"SELECT (A.ATM + A.TM + A.HANDADJUST) AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql2, infoSql));

                    sqlParser.Sql("AND (B.OPERTYPE || B.PAYTYPE || B.CASH_TYPE_NO='IN1P1' OR B.OPERTYPE || B.PAYTYPE IN ('AI6','ECA'))");
                    // preResult is declared in this case section but is in scope for the whole
                    // switch. The later cases assign to it without declaring it again.
                    DataTable preResult = sqlParser.Query(dicParam);

                    //预收转现

                    result.Merge(preResult);
                    // Merge adds the CDATE rows to the MDATE rows already in result, so the
                    // returned table lists the first set's rows ahead of the second's.
                    break;

                //扣款
                case "KK":
                    sqlParser.Clear();
                    // Deductions combine manual deductions and penalties, matching the summary's
                    // HANDOUT + SMARTMONEY.
                    sqlParser.Sql(string.Format(@"SELECT (A.HANDOUT + A.SMARTMONEY) AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql, infoSql));

                    // The two codes, IN10 and IN3, are exactly the two parts summed into
                    // TRAN_AMOUNT, so no row shows a zero amount.
                    sqlParser.Sql(" AND (B.OPERTYPE || B.PAYTYPE='IN10' OR B.OPERTYPE || B.PAYTYPE='IN3')");

                    result = sqlParser.Query(dicParam);
                    sqlParser.Clear();
                    sqlParser.Sql(string.Format(@"SELECT (A.HANDOUT + A.SMARTMONEY) AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql2, infoSql));

                    // The CDATE set gets the same code filter, so both halves of the merged table
                    // cover the same movement types.
                    sqlParser.Sql(" AND (B.OPERTYPE || B.PAYTYPE='IN10' OR B.OPERTYPE || B.PAYTYPE='IN3')");
                    preResult = sqlParser.Query(dicParam);

                    //预收转现

                    result.Merge(preResult);
                    break;

                //转款
                case "ZK":

                    // Clear removes the OLD_DLR_ID lookup text before this case builds its
                    // statement.
                    sqlParser.Clear();
                    // Transfers sum the five parts the summary adds for A. The summary transfer
                    // column also includes C.DFDLCMONEY, which this query takes from the second
                    // set.
                    sqlParser.Sql(string.Format(@"
                        SELECT (A.DFDLCMONEY + A.HANDIN + A.INCANCEL + A.ADJUST + A.OTHER) AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql, infoSql));

                    // There is one code for each part in TRAN_AMOUNT: DNAF60, IN30, IN50, CAD5 and
                    // IN4. Concatenating OPERTYPE and PAYTYPE must give exactly one of these
                    // strings for a row to be kept.
                    sqlParser.Sql(@" AND 
                        (B.OPERTYPE || B.PAYTYPE='DNAF60' OR
                         B.OPERTYPE || B.PAYTYPE='IN30' OR
                         B.OPERTYPE || B.PAYTYPE='IN50' OR 
                         B.OPERTYPE || B.PAYTYPE='CAD5' OR 
                         B.OPERTYPE || B.PAYTYPE='IN4')");

                    result = sqlParser.Query(dicParam);
                    sqlParser.Clear();
                    sqlParser.Sql(string.Format(@"
                        SELECT (A.DFDLCMONEY + A.HANDIN + A.INCANCEL + A.ADJUST + A.OTHER) AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql2, infoSql));

                    sqlParser.Sql(@" AND 
                        (B.OPERTYPE || B.PAYTYPE='DNAF60' OR
                         B.OPERTYPE || B.PAYTYPE='IN30' OR
                         B.OPERTYPE || B.PAYTYPE='IN50' OR 
                         B.OPERTYPE || B.PAYTYPE='CAD5' OR 
                         B.OPERTYPE || B.PAYTYPE='IN4')");
                    // The CDATE half of the transfer list is read with the same five codes and
                    // merged below.
                    preResult = sqlParser.Query(dicParam);

                    //预收转现

                    result.Merge(preResult);
                    break;

                //冻结
                case "BZ":
                    // No query is run, so the result is the empty table created above.
                    sqlParser.Clear();
                    
                    break;

                //信用证
                case "XY":
                    sqlParser.Clear();
                    // XY lists the CP part, whose code also takes CASH_TYPE_NO into account, so
                    // IN1P3 matches only receipts of that cash-type number. The layout and merge
                    // follow DH.
                    sqlParser.Sql(string.Format(@"SELECT A.CP AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql, infoSql));

                    // The unqualified column names resolve to B because the amount set A exposes
                    // only CHANGEID and amount columns.
                    sqlParser.Sql(" AND (OPERTYPE || PAYTYPE || CASH_TYPE_NO='IN1P3')");

                    result = sqlParser.Query(dicParam);
                    sqlParser.Clear();
                    sqlParser.Sql(string.Format(@"SELECT A.CP AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql2, infoSql));

                    // The CDATE set uses the same unqualified code filter, resolved against B as
                    // in the first query.
                    sqlParser.Sql(" AND (OPERTYPE || PAYTYPE || CASH_TYPE_NO='IN1P3')");
                    preResult = sqlParser.Query(dicParam);

                    //预收转现

                    result.Merge(preResult);
                    break;

                //银承
                case "YC":
                    sqlParser.Clear();
                    // YC is the same layout as XY, but with the BP part and code IN1P2.
                    sqlParser.Sql(string.Format(@"SELECT A.BP AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql, infoSql));

                    sqlParser.Sql(" AND (OPERTYPE || PAYTYPE || CASH_TYPE_NO='IN1P2')");

                    result = sqlParser.Query(dicParam);
                    sqlParser.Clear();
                    sqlParser.Sql(string.Format(@"SELECT A.BP AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID", commonSql2, infoSql));

                    // This is the same code filter on the CDATE set, so both halves hold only
                    // IN1P2 rows.
                    sqlParser.Sql(" AND (OPERTYPE || PAYTYPE || CASH_TYPE_NO='IN1P2')");
                    preResult = sqlParser.Query(dicParam);

                    //预收转现

                    result.Merge(preResult);
                    break;

                //售后
                case "SH":
                    sqlParser.Clear();
                    // The OPERTYPE condition is written into the join's WHERE clause instead of a
                    // separate fragment. SHJSMONEY is the only part with a value for that
                    // operation type.
                    sqlParser.Sql(string.Format(@"SELECT A.SHJSMONEY AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID AND OPERTYPE='SHJS'", commonSql, infoSql));

                    result = sqlParser.Query(dicParam);
                    sqlParser.Clear();
                    sqlParser.Sql(string.Format(@"SELECT A.SHJSMONEY AS TRAN_AMOUNT,B.*  
                        FROM ({0}) A , ({1}) B 
                        WHERE A.CHANGEID=B.CHANGEID AND OPERTYPE='SHJS'", commonSql2, infoSql));

                    // The CDATE after-sales rows are merged into the MDATE rows below, just as in
                    // the other ledger cases.
                    preResult = sqlParser.Query(dicParam);

                    //预收转现

                    result.Merge(preResult);


                    break;

                //已开票
                case "KP":
                    sqlParser.Clear();
                    // Regular invoices are grouped per collection bill number, with the header
                    // figures taken by MAX and the lines summed. Other invoices stay one row per
                    // line.
                    sqlParser.Sql(string.Format(@"
                        select T.*,
                               TO_CHAR(T.COLLECT_DATE, 'YYYY-MM-DD') COLLECT_DATE,
                               TO_CHAR(T.LAST_UPDATED_DATE, 'YYYY-MM-DD') LAST_UPDATED_DATE,
                               CYVATRA.F_DB_GETLOOKVALUE('VE0146', T.ASTATUS, '') AS STATUS_NAME,
                               CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(T.CREATOR) as CREATOR_N,
                               CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(T.CHECK_UID) as CHECK_UN

                          from (SELECT '1' as INV_TYPE,
                                       MAX(NVL(A.TOTAL_MONEY_ALL, 0)) AS TOTAL_MONEY_ALL,
                                       MAX(NVL(A.RET_AMOUNT, 0)) AS RET_AMOUNT,
                                       SUM(NVL(B.INV_APPLY_AMOUNT, 0)) AS INV_AMOUNT,
                                       max(A.INVOICE_NO) AS INVOICE_NO,
                                       max(A.CREATOR) AS CREATOR,
                                       max(B.CHECK_EMP_ID) AS CHECK_UID,
                                       max(A.APPLY_DLR_ID) AS DLR_ID,
                                       max(A.COLLECT_INVOICE_DATE) as COLLECT_DATE,
                                       max(A.LAST_UPDATED_DATE) as LAST_UPDATED_DATE,
                                       max(A.ASTATUS) AS ASTATUS,
                                       A.COLLECT_BILL_NO as COLLECT_NO
                                  FROM VE.T_VE_BU_INV_COLLECT_M A, VE.T_VE_BU_INV_APPLY_M B
                                 WHERE A.IS_ENABLE = '1'
                                   and B.IS_ENABLE = '1'
                                   AND TO_NUMBER(A.ASTATUS) >= 45
                                   AND B.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID
                                   AND A.APPLY_DLR_ID = '{0}'
                                   AND A.COLLECT_INVOICE_DATE BETWEEN
                                       TO_DATE('{1}', 'YYYY-MM-DD') AND
                                       to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')
                                 GROUP BY A.COLLECT_BILL_NO
                                UNION ALL
                                SELECT '2' as INV_TYPE,
                                       NVL(B.INV_OTH_SUM, 0) AS TOTAL_MONEY_ALL,
                                       0 AS RET_AMOUNT,
                                       NVL(B.INV_OTH_SUM, 0) AS INV_AMOUNT,
                                       A.INVOICE_NO AS INVOICE_NO,
                                       B.CREATOR AS CREATOR,
                                       B.BUSINESS_DOUBLE_PERSON AS CHECK_UID,
                                       A.APPLY_DLR_ID AS DLR_ID,
                                       A.COLLECT_INVOICE_DATE as COLLECT_DATE,
                                       A.LAST_UPDATED_DATE as LAST_UPDATED_DATE,
                                       A.ASTATUS AS ASTATUS,
                                       A.OTH_INV_COLLECT_NO AS COLLECT_NO
                                  FROM VE.T_VE_BU_OTH_INV_COLLECT A, VE.T_VE_BU_OTH_INV B
                                 WHERE A.IS_ENABLE = '1'
                                   and B.is_enable = '1'
                                   AND TO_NUMBER(A.ASTATUS) >= 45
                                   AND B.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID
                                   AND A.APPLY_DLR_ID = '{0}'
                                   AND A.COLLECT_INVOICE_DATE BETWEEN
                                       TO_DATE('{1}', 'YYYY-MM-DD') AND
                                       to_date('{2} 23:59:59','YYYY-MM-DD HH24:MI:SS')) T", EscapeLiteral(dicParam["DLR_ID"]), EscapeLiteral(dicParam["MDATE_MIN"]), EscapeLiteral(dicParam["MDATE_MAX"])));

                    // KP binds nothing from the dictionary, since dealer and dates are formatted
                    // in. It uses the new DLR_ID and the MDATE range on COLLECT_INVOICE_DATE, with
                    // the same >= 45 status threshold as subquery D of the summary. The result is
                    // one row per regular collection bill and one row per other-invoice line.
                    result = sqlParser.Query(dicParam);
                    break;

                //待开票
                case "WKP":
                    sqlParser.Clear();
                    // The pending list uses only the end date: deductions before the end of that
                    // day whose collection was not yet invoiced by then.
                    sqlParser.Sql(string.Format(@"
                        WITH T_EMP AS
                         (SELECT OE.EMP_NAME, OA.LOGIN_ID
                            FROM T_MDM_ORG_ACCOUNT OA, T_MDM_ORG_EMPLOYEE OE
                           WHERE OA.EMP_ID = OE.EMP_ID)
                        SELECT NVL(A.inv_oth_sum, 0) AS INV_AMOUNT,
                               B.OTH_INV_COLLECT_NO AS COLLECT_NO,
                               B.INVOICE_NO AS INVOICE_NO,
                               B.CREATOR AS CREATOR,
       
                               A.Dlr_Id AS DLR_ID,
                               TO_CHAR(B.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') as COLLECT_DATE,
                               TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD') as LAST_UPDATED_DATE,
       
                               F_DB_GETLOOKVALUE('VE0147', A.Inv_Oth_Status, '') AS STATUS_NAME,
                               (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = A.CREATOR) AS CREATOR_N,
                               (SELECT T_EMP.EMP_NAME
                                  FROM T_EMP
                                 WHERE T_EMP.LOGIN_ID = A.FI_ADUIT_PERSON) AS CHECK_UN

                          from T_VE_BU_OTH_INV A
                          left join T_VE_BU_OTH_INV_COLLECT b
                            on a.oth_inv_collect_id = b.oth_inv_collect_id and b.is_enable = '1'
                         where a.is_enable = '1'                           
                           and a.dlr_id = '{0}'
                           and (b.invoice_date is null or
                               b.invoice_date >= to_date('{1} 23:59:59', 'YYYY-MM-DD HH24:MI:SS'))
                           and a.deduct_date < to_date('{1} 23:59:59', 'YYYY-MM-DD HH24:MI:SS')", EscapeLiteral(dicParam["DLR_ID"]), EscapeLiteral(dicParam["MDATE_MAX"])));

                    // The summary's matching subquery compares with the end date plus one day.
                    // This list uses 23:59:59 on the end date for both the invoice-date and
                    // deduct-date bounds, so only a record at exactly that final second can fall
                    // differently between the two.
                    result = sqlParser.Query(dicParam);

                    break;
                case "DQXYED":
                    sqlParser.Clear();
                    // This query ignores the date range and returns every credit accumulation and
                    // discount movement for the dealer, ordered by name and date.
                    sqlParser.Sql(@"SELECT O.DLR_SHORT_NAME as 专营店简称,O.DLR_CODE as 专营店代码,R.CASH as 金额,DECODE(R.OPERTYPE,'CRDB','信用额度累计','折扣') as 到款类型,  R.NOTE as 明细类别,
                        R.INDATE as 交易日期,(SELECT OD.DISCOUNT_ORDER_CODE FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER OD
                        WHERE OD.DISCOUNT_ORDER_ID ='N' || TO_CHAR(R.BILLID) OR OD.DISCOUNT_ORDER_ID =R.SC_ID ) AS 折扣单号
                        FROM VE.LS_T_VORG_DEALERACCOUNT_R R,MDM.T_MDM_ORG_DLR O
                        WHERE 1=1 AND R.ORGID=O.OLD_DLR_ID
                          AND R.OPERTYPE  IN ('CADD','CRDB')");

                    

                    //专营店 DLR_ID
                    sqlParser.Sql("DLR_ID", " AND O.DLR_ID = @DLR_ID");

                    //排序
                    sqlParser.Sql(" ORDER BY O.DLR_SHORT_NAME,R.INDATE");

                    // DLR_ID is always present when this runs, because the master lookup at the
                    // start of the method reads it. The ORDER BY is the last fragment, so it
                    // follows the dealer filter in the text.
                    result = sqlParser.Query(dicParam);
                    break;
            }

            //返回结果集
            IDictionary<string, object> retult = new Dictionary<string, object>();
            // Every path returns the table under DT_RESULT. For BZ and unmatched types the table
            // is empty.
            retult[StaticConstant.DT_RESULT] = result;
            return retult;
        }

        /// <summary>
        /// 计算 当前信用额度
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private string QueryXYED(IDictionary<string, string> dicParam,double def)
        {
            // Sums TRAN_AMOUNT in the log table for business types CADD, CADD_8 and CRDB, and
            // returns the total as text. The join to the dealer master means only entries whose
            // dealer has a master row are counted.
            try
            {
                SqlQueryParser sqlQueryParser = new SqlQueryParser();
                // The date fragments use the MDATE_MIN and MDATE_MAX keys, the same ones the two
                // legacy public methods write into the dictionary. A dictionary prepared by either
                // of them can therefore be passed here unchanged.
                sqlQueryParser.Sql(@"
            SELECT SUM(L.TRAN_AMOUNT) TRAN_AMOUNT
              FROM VE.T_VE_BU_DLR_ACCOUNT_R_LOG L, MDM.T_MDM_ORG_DLR O
             WHERE 1 = 1
               AND L.BUSINESS_TYPE IN ('CADD', 'CADD_8', 'CRDB')
               AND L.DLR_ID = O.DLR_ID");

                //专营店 DLR_ID
                sqlQueryParser.Sql("DLR_ID", " AND L.DLR_ID = @DLR_ID");

                //交易日期(开始)
                sqlQueryParser.Sql("MDATE_MIN", " AND L.BUSINESS_DATE >= TO_DATE(@MDATE_MIN, 'YYYY-MM-DD')");

                //交易日期(结束)
                sqlQueryParser.Sql("MDATE_MAX", " AND L.BUSINESS_DATE < TO_DATE(@MDATE_MAX, 'YYYY-MM-DD') + 1");

                // The end bound adds one day to MDATE_MAX, so movements on the end day are
                // counted.
                DataTable dt = sqlQueryParser.Query(dicParam);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // SUM over no matching rows still returns one row holding DBNull, and
                    // DBNull.ToString() is an empty string, so this path can return "" rather than
                    // "0".
                    return dt.Rows[0]["TRAN_AMOUNT"].ToString();
                }
                // This is reached only when Query returns null or a table with no rows.
                return "0";
            }
            catch (Exception)
            {
                // Any failure, whether connection or SQL, is swallowed and the caller's default is
                // returned as text.
                return def.ToString();
            }
            
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            // A null value passes through unchanged. Doubling each quote keeps the value inside a
            // single-quoted Oracle literal; example: O'Neil becomes O''Neil.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的编码转成带引号的IN列表
        /// </summary>
        private static string ToQuotedInList(string ids)
        {
            // Quotes are stripped, then each comma-separated item is trimmed and wrapped. Example:
            // "A01, B02" gives 'A01','B02'. An empty input gives '' and so matches only an empty
            // id, and a trailing comma adds an empty item.
            return "'" + string.Join("','", ids.Replace("'", "").Split(',').Select(x => x.Trim())) + "'";
        }
    }
}
