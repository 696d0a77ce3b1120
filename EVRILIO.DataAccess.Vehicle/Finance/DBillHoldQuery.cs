/*
 * Builds the Oracle statements for the bill (票据) list: a paged query for display and an unpaged
 * query for export. Both read T_FI_BILL_INFO joined to enabled receipt, discount, endorsement,
 * accrual, trusteeship, dealer and dealer-account rows. Each method creates its own
 * SqlQueryParser, appends a base SELECT, then appends filter fragments tied to keys in dicParam,
 * and finally runs it with QueryPage or Query on that same dictionary. No state is kept between
 * calls. The two methods work out the state column differently, and only the export gives its
 * columns Chinese headings.
 */
using System.Text;
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 票据查询
    /// </summary>
    public class DBillHoldQuery
    {
        #region 方法
        /// <summary>
        ///  票据查询结果（分页）
        /// </summary>
        public IDictionary<string, object> QueryData(IDictionary<string, string> dicParam)
        {
            //实例化SqlQueryParser
            SqlQueryParser pa = new SqlQueryParser();
            // The displayed state is worked out from related records in a fixed order: any enabled receipt
            // gives collection at maturity, then endorsement, then discount, otherwise held. The
            // stored BILL_STATE column is not used for display.
            pa.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*专营店账户*/,
                               A.PV_COMP_CODE /*公司代码*/,
                              CASE WHEN (SELECT COUNT(1) FROM FI.T_FI_RECEIPT R WHERE R.BILL_INFO_ID=A.BILL_INFO_ID AND R.IS_ENABLE = '1' )>=1 
                                THEN '到期收款' ELSE 
                                 CASE WHEN (SELECT COUNT(1) FROM FI.T_FI_ENDORSEMENT R WHERE R.BILL_INFO_ID=A.BILL_INFO_ID AND R.IS_ENABLE = '1' )>=1 
                                THEN '背书' ELSE CASE WHEN (SELECT COUNT(1) FROM FI.T_FI_DISCOUNT R WHERE R.BILL_INFO_ID=A.BILL_INFO_ID AND R.IS_ENABLE = '1' )>=1 
                                THEN '贴现' ELSE '持有' END END END AS BILL_STATE/*票据状态*/,
                               A.BILL_NO /*票据号码*/,
                               A.BILL_OPEN_NAME /*出票人*/,
                               A.BILL_ENDORSER_NAME /*背书人*/,
                               A.BILL_OPEN_DATE /*出票日期*/,
                               A.BILL_DUE_DATE /*票据到期日*/,
                             to_char(  A.AMOUNT,'999,999,999,999,999,999,999,990.00')  AS AMOUNT  /*票面金额*/,
                               A.BILL_OPEN_BANK /*出票银行*/,
                               A.SIGN_DATE /*收票日期*/,
                               G.DLR_SHORT_NAME /*专营店*/,
                               A.DISCARD_REMARK /*备注*/,
                               DECODE(A.SEND_FLAG, NULL,  '未发送', '1', '已发送', '未发送') AS SEND_FLAG/*是否已发送*/,
                               DECODE(A.IS_ELECTRO, '1', '电子票据', '2', '纸质票据') AS IS_ELECTRO/*票据形式*/,
                               F.TRUSTEESHIP_DATE /*托管日期*/,
                               F.COMMISSION_DATE /*托收日期*/,
                               A.CERTIFICATE_NO /*会计凭证号*/,
                               A.CERTIFICATE_YEAR /*会计年度*/,
                               A.BILL_HOLD_ACCOUNT,
                               A.BILL_HOLD_BANK
                          FROM T_FI_BILL_INFO A
                          LEFT JOIN T_FI_RECEIPT B
                            ON A.BILL_INFO_ID = B.BILL_INFO_ID
                           AND B.IS_ENABLE = '1'
                          LEFT JOIN T_FI_DISCOUNT C
                            ON A.BILL_INFO_ID = C.BILL_INFO_ID
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_FI_ENDORSEMENT D
                            ON A.BILL_INFO_ID = D.BILL_INFO_ID
                           AND D.IS_ENABLE = '1'
                          LEFT JOIN T_FI_ACCURAL E
                            ON A.BILL_INFO_ID = E.BILL_INFO_ID
                           AND E.IS_ENABLE = '1'
                          LEFT JOIN T_FI_TRUSTEESHIP F
                            ON A.BILL_INFO_ID = F.BILL_ID
                           AND F.IS_ENABLE = '1'
                          LEFT JOIN (SELECT O.DLR_ID,O.DLR_SHORT_NAME FROM MDM.T_MDM_ORG_DLR O
                          UNION SELECT N.DLR_ID,N.DLR_SHORT_NAME FROM FI.T_FI_NONDLR N) G
                            ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN T_VE_DB_DLR_ACCOUNT H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                           AND H.MODEL_NAME='VE'
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");
            // Keyed fragments like this one are appended only when dicParam supplies that key, and
            // the value for @PV_COMP_CODE comes from the dictionary later passed to QueryPage.
            pa.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // This filter compares the stored A.BILL_STATE code, while the BILL_STATE column in
            // the result is worked out from enabled receipt, endorsement and discount rows, so the
            // two can differ for the same bill.
            pa.Sql("BILL_STATE", @"      AND A.BILL_STATE = @BILL_STATE/*票据形式*/");
            // py only carries the dealer condition below; it is created even when no DLR_ID is
            // given.
            StringBuilder py = new StringBuilder();
            // The dealer condition is added only for a present, non-empty DLR_ID; a missing or
            // empty value leaves every dealer in the result.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // StringHelper.GetQueryConditionUseOr turns the DLR_ID value into a condition on
                // A.DLR_ID, and that text passes through AppendFormat as a format string with no
                // arguments.
                py.AppendFormat(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600), new object[] { });
                // This fragment has no key, so it goes in as built, with no presence check by the
                // parser.
                pa.Sql(py.ToString());
            }

            // PercentSignStyle.BothSides has the parser put % on both sides of the value, so the
            // bank name matches as a substring.
            pa.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/", PercentSignStyle.BothSides);

            // The paged list matches the bill number as a substring, whereas the export matches it
            // exactly.
            pa.Like("BILL_NO", @"      AND A.BILL_NO LIKE @BILL_NO/*票据号码*/", PercentSignStyle.BothSides);

            // The start string must be in YYYY-MM-DD form; TO_DATE gives midnight of that day, so
            // any due time on the start day passes.
            pa.Sql("S_BILL_DUE_DATE", @" AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日开始*/");
            // The end bound is the midnight after the given day and is exclusive: with an end of
            // day D, a bill due at 15:00 on D passes and one due at 00:00 on D+1 does not.
            pa.Sql("E_BILL_DUE_DATE", @"  AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD') + 1 /*到期日结束*/");
            // The S_/E_BILL_OPEN_DATE keys filter SIGN_DATE, the receipt date, not BILL_OPEN_DATE,
            // with the same inclusive start and exclusive next-midnight end.
            pa.Sql("S_BILL_OPEN_DATE", @"  AND A.SIGN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*收票开始*/");
            pa.Sql("E_BILL_OPEN_DATE", @"  AND A.SIGN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD') + 1/*收票结束*/");
            // AMOUNT - S_AMOUNT >= 0 keeps rows with AMOUNT >= S_AMOUNT: with S_AMOUNT 1000, a
            // bill of 1000 passes (0 >= 0) and 999.99 does not. A non-numeric S_AMOUNT makes
            // TO_NUMBER raise a database error.
            pa.Sql("S_AMOUNT", @"     AND A.AMOUNT - TO_NUMBER(@S_AMOUNT)>=0/*票据金额开始*/");
            // Inclusive upper bound: with E_AMOUNT 5000, a bill of 5000 gives 0 and passes, while
            // 5000.01 gives -0.01 and is dropped.
            pa.Sql("E_AMOUNT", @"     AND TO_NUMBER(@E_AMOUNT)-A.AMOUNT>=0/*票据金额结束*/");
            // IS_ELECTRO is compared to the raw code ('1' or '2', as decoded in the SELECT), not
            // to the displayed label.
            pa.Sql("IS_ELECTRO", @"     AND A.IS_ELECTRO = @IS_ELECTRO/*票据金额结束*/");
            // Here the wildcards are joined in SQL around the bound value, which gives a substring
            // match on the hold account without the Like helper.
            pa.Sql("BILL_HOLD_ACCOUNT", @" AND A.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT ||'%'");
            // The holding bank gets the same in-SQL substring match.
            pa.Sql("BILL_HOLD_BANK", @" AND A.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK ||'%'");

            //进行翻页查询
            return pa.QueryPage(dicParam);
        }

        /// <summary>
        ///  查询结果
        /// </summary>
        public DataTable QueryDataExport(IDictionary<string, string> dicParam)
        {
            // The export builds its own parser and statement; it reuses none of the paged method's
            // fragments.
            SqlQueryParser pa = new SqlQueryParser();
            // The export reads the stored BILL_STATE: the first character maps '0','3','4','5' to
            // 持有, 贴现, 到期收款, 背书, and the sixth adds 汇总, 发送 or 历史 for '7','8',9. For '300008' this
            // gives 贴现发送, and an unmatched or absent character adds nothing. AMOUNT comes back as
            // formatted text.
            pa.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 专营店账户,
                               A.PV_COMP_CODE AS 公司代码,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '持有',
                                      '3',
                                      '贴现',
                                      '4',
                                      '到期收款',
                                      '5',
                                      '背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '汇总',
                                                    '8',
                                                    '发送',
                                                    9,
                                                    '历史',
                                                    '') AS 票据状态,
                               A.BILL_NO AS 票据号码,
                               A.BILL_OPEN_NAME AS 出票人,
                               A.BILL_ENDORSER_NAME AS 背书人,
                               A.BILL_OPEN_DATE AS 出票日期,
                               A.BILL_DUE_DATE AS 票据到期日,
                              -- A.AMOUNT AS 票面金额,
      to_char( A.AMOUNT ,'999,999,999,999,999,999,999,990.00')  AS 票面金额,
                               A.BILL_OPEN_BANK AS 出票银行,
                               A.SIGN_DATE AS 收票日期,
                               G.DLR_SHORT_NAME AS 专营店,
                               A.DISCARD_REMARK AS 备注,
                               DECODE(A.SEND_FLAG, NULL,  '未发送', '1', '已发送', '未发送') AS 是否已发送,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', '2', '纸质票据') AS 票据形式,
                               F.TRUSTEESHIP_DATE AS 托管日期,
                               F.COMMISSION_DATE AS 托收日期,
                               A.CERTIFICATE_NO AS 会计凭证号,
                               A.CERTIFICATE_YEAR AS 会计年度
                          FROM T_FI_BILL_INFO A
                          LEFT JOIN T_FI_RECEIPT B
                            ON A.BILL_INFO_ID = B.BILL_INFO_ID
                           AND B.IS_ENABLE = '1'
                          LEFT JOIN T_FI_DISCOUNT C
                            ON A.BILL_INFO_ID = C.BILL_INFO_ID
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_FI_ENDORSEMENT D
                            ON A.BILL_INFO_ID = D.BILL_INFO_ID
                           AND D.IS_ENABLE = '1'
                          LEFT JOIN T_FI_ACCURAL E
                            ON A.BILL_INFO_ID = E.BILL_INFO_ID
                           AND E.IS_ENABLE = '1'
                          LEFT JOIN T_FI_TRUSTEESHIP F
                            ON A.BILL_INFO_ID = F.BILL_ID
                           AND F.IS_ENABLE = '1'
                          LEFT JOIN (SELECT O.DLR_ID,O.DLR_SHORT_NAME FROM MDM.T_MDM_ORG_DLR O
                          UNION SELECT N.DLR_ID,N.DLR_SHORT_NAME FROM FI.T_FI_NONDLR N) G
                            ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN T_VE_DB_DLR_ACCOUNT H
                            ON A.DLR_ACCOUNT_CODE = H.DLR_ACCOUNT_CODE
                           AND H.MODEL_NAME='VE'
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");
            pa.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            // As in the paged query, this compares the stored state code with the value given.
            pa.Sql("BILL_STATE", @"      AND A.BILL_STATE = @BILL_STATE/*票据形式*/");
            pa.Sql("BILL_STATE", @"      AND A.BILL_STATE = @BILL_STATE/*票据形式*/");
            // The export expands the dealer list into OR-joined conditions on A.DLR_ID, as the
            // paged query does.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The helper's result goes to pa.Sql directly here, without the StringBuilder and
                // AppendFormat step of the paged method.
                pa.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600));
            }

            pa.Like("BILL_OPEN_BANK", @"      AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK/*出票银行*/", PercentSignStyle.BothSides);
            

            // Exact match: a partial bill number that the paged list would find returns no rows
            // here.
            pa.Sql("BILL_NO", @"      AND A.BILL_NO = @BILL_NO/*票据号码*/");

            // The two +1 terms cancel, so this is FLOOR(BILL_DUE_DATE - start) >= 0, the same as
            // due >= start midnight. A due time of 10:00 on the start day gives FLOOR(0.42) = 0
            // and passes, while 23:00 the day before gives FLOOR(-0.04) = -1 and fails.
            pa.Sql("S_BILL_DUE_DATE", @"      AND FLOOR((A.BILL_DUE_DATE+1)-(TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')+1))>=0/*到期日开始*/");

            // The end date is exclusive at the following midnight, so the whole end day passes.
            pa.Sql("E_BILL_DUE_DATE", @"      AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD') + 1/*到期日结束*/");

           // The export filters the receipt range on SIGN_DATE, as the paged query does.
           pa.Sql("S_BILL_OPEN_DATE", @"      AND FLOOR((A.SIGN_DATE+1)-(TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')+1))>=0/*收票开始*/");

            // The receipt date uses the same exclusive next-midnight end as the due-date range.
            pa.Sql("E_BILL_OPEN_DATE", @"      AND A.SIGN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD') + 1/*收票结束*/");
                               
            // Both amount bounds are inclusive and built the same way as in the paged query.
            pa.Sql("S_AMOUNT", @"      AND A.AMOUNT - TO_NUMBER(@S_AMOUNT)>=0/*票据金额开始*/");

            pa.Sql("E_AMOUNT", @"      AND TO_NUMBER(@E_AMOUNT)-A.AMOUNT>=0/*票据金额结束*/");
            // Query returns every matching row as one DataTable with no paging. Unlike the paged
            // method, this export applies no IS_ELECTRO or hold-account filters.
            return pa.Query(dicParam);
        }
        #endregion
    }
}
