/*
 * Builds and runs Oracle queries for summary invoice records of other sales and for the detail
 * lines under one summary, returning each result as a DataTable under the key "#QUERYDATA#". Each
 * method creates its own SqlQueryParser, appends a fixed SELECT that ends in "WHERE A.IS_ENABLE =
 * '1'", adds filter fragments, and passes the caller's parameter dictionary to Query. Filters are
 * added in two ways: some are built directly as SQL text from dictionary values, and others are
 * registered with Condition using @name placeholders. The detail query can also run a second query
 * on the same parser to look up a display name, which is returned under "HOSTNAME".
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no state, so each call is independent and builds its SQL from scratch on a fresh
    /// parser.
    /// </summary>
    public class DOtherCollectBalanceQuery
    {

        /// <summary>
        /// 其他销售汇总开票查询
        /// </summary>
        /// <param name="dicData">参数字典，key为参数名，value为参数值</param>
        /// <returns cref="Dictionary<string, object>">
        ///     返回结果字典，其中,
        ///     查询结果通过DataTable返回，字典key值为“#QUERYDATA#”
        /// </returns>
        public IDictionary<String, Object> QueryOtherCollectBalance(IDictionary<String, String> dicData)
        {
            IDictionary<String, Object> dicResult = new Dictionary<String, Object>();
            // A new parser per call keeps fragments from one query out of another, because the
            // calls below keep appending SQL text to it.
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region 查询主sql
            // The statement ends with an open WHERE clause on active rows, so every fragment added
            // later must begin with AND. All joins are LEFT JOINs on active rows, so a summary row
            // is kept even when it has no voucher, dealer, account or sale type match. ROWNUM is
            // assigned in retrieval order because there is no ORDER BY. COLLECT_TYPE_NAME maps '1'
            // and '2' to their tax labels and any other value to the discount-invoice label.
            // APPLY_DLR_NAME reads the customer name when CUST_TYPE is '2', and the dealer short
            // name otherwise.
            sqlParser.Sql(@"SELECT ROWNUM                   AS ROWNO, /*行号*/
                               A.TAX_AMT                as TAX_AMT /*税额*/,
                               A.EXPORT_DATE            as EXPORT_DATE /*导出日期*/,
                               A.INV_OTH_NUM            as INV_OTH_NUM /*数量*/,
                               A.PRICE                  as PRICE /*价格*/,
                               A.INV_OTH_SUM            as INV_OTH_SUM /*总金额*/,
                               A.INV_ZIP                as INV_ZIP /*发票邮寄编号*/,
                               A.POST_DATE              as POST_DATE /*发票邮寄日*/,
                               A.PRINT_TIMES            as PRINT_TIMES /*打印次数*/,
                               A.REMARK                 as REMARK /*备注*/,
                               A.COLLECT_SPAN_BEGIN     as COLLECT_SPAN_BEGIN /*汇总时段开始日期*/,
                               A.COLLECT_SPAN_END       as COLLECT_SPAN_END /*汇总时段结束日期*/,
                               A.CHECKDATE              as CHECKDATE /*复核日期*/,
                               A.ORDER_SERIAL           as ORDER_SERIAL /*发票流水号*/,
                               A.MODEL_NAME             as MODEL_NAME /*模块名称*/,
                               A.CAR_BRAND_CODE         as CAR_BRAND_CODE /*品牌编码*/,
                               A.CREATOR                as CREATOR /*创建人*/,
                               A.CREATED_DATE           as CREATED_DATE /*创建时间*/,
                               A.MODIFIER               as MODIFIER /*最后更新人员*/,
                               A.LAST_UPDATED_DATE      as LAST_UPDATED_DATE /*最后更新时间*/,
                               A.SDP_USER_ID            as SDP_USER_ID /*SDP用户ID*/,
                               A.SDP_ORG_ID             as SDP_ORG_ID /*SDP组织ID*/,
                               A.UPDATE_CONTROL_ID      as UPDATE_CONTROL_ID /*并发控制字段*/,
                               A.OTH_INV_COLLECT_ID     as OTH_INV_COLLECT_ID /*汇总开票单ID*/,
                               A.DLR_ID                 as DLR_ID /*PV组织ID*/,
                               A.OTH_INV_COLLECT_NO     as OTH_INV_COLLECT_NO /*汇总开票单编号*/,
                               A.INVOICE_NO             as INVOICE_NO /*发票号码*/,
                               A.APPLY_DLR_ID           as APPLY_DLR_ID /*客户ID（申请单位即专营店）*/,
                               A.COLLECT_TYPE           as COLLECT_TYPE /*汇总开票单类型 1 增值税  2 营业税*/,
                               A.SOURCE_COLLECT_ID      as SOURCE_COLLECT_ID /*源汇总开票单ID*/,
                               A.CUST_TYPE              as CUST_TYPE /*客户类别 1一般客户 2大客户*/,
                               A.INV_OTH_ITEM_ID        as INV_OTH_ITEM_ID /*单据种类ID*/,
                               A.INV_OTH_TYPE_ID        as INV_OTH_TYPE_ID /*单据项目ID*/,
                               A.INVOICETYPE            as INVOICETYPE /*发票类型*/,
                               A.TAX                    as TAX /*税率*/,
                               A.APPLY_COMP_SHORT_NAME  as APPLY_COMP_SHORT_NAME /*申请单位简称*/,
                               A.APPLICANT_NAME         as APPLICANT_NAME /*申请单位名称*/,
                               A.APPLICANT_ADDR         as APPLICANT_ADDR /*申请单位地址*/,
                               A.APPLICANT_BANK         as APPLICANT_BANK /*申请单位税号*/,
                               A.APPLICANT_TAX          as APPLICANT_TAX /*申请单位开户行*/,
                               A.APPLICANT_BANK_ACCOUNT as APPLICANT_BANK_ACCOUNT /*申请单位开户行账号*/,
                               A.ASTATUS                as ASTATUS /**/,
                               C.CREDENCENO             AS CREDENCENO /*会计凭证号*/,
                               D1.DLR_CODE              AS DLR_CODE, /*专营店编码*/
                               D.DLR_SHORT_NAME         AS DLR_SHORT_NAME,
                               E.DLR_ACCOUNT_NAME       AS DLR_ACCOUNT_NAME,
                               S.OTHER_SALE_TYPE_CN     AS INV_OTH_TYPE_NAME,
       
                               TO_CHAR(A.INVOICE_DATE, 'YYYY-MM-DD') INVOICE_DATE /*发票号码登记时间*/,
                               DECODE(A.COLLECT_TYPE, '1', '增值税', '2', '营业税','折扣开票') COLLECT_TYPE_NAME,
                               F_DB_GETLOOKVALUE('VE0147', A.ASTATUS, '') AS ASTATUS_NAME,
                               TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') as COLLECT_INVOICE_DATE /*汇总时间*/,
                               (TO_CHAR(A.COLLECT_SPAN_BEGIN, 'YYYY-MM-DD') || ' 至 ' ||
                               TO_CHAR(A.COLLECT_SPAN_END, 'YYYY-MM-DD')) AS COLLECT_SPAN,
                               DECODE(A.CUST_TYPE,
                                      '2',
                                      (SELECT CI.CUST_NAME
                                         FROM T_MDM_DLR_CUST_INFO CI
                                        WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
                                      (SELECT E.DLR_SHORT_NAME
                                         FROM T_MDM_ORG_DLR E
                                        WHERE E.DLR_ID = A.APPLY_DLR_ID)) APPLY_DLR_NAME

                          FROM T_VE_BU_OTH_INV_COLLECT A
                          LEFT JOIN T_VE_FI_SAPCREDENCE C
                            ON A.OTH_INV_COLLECT_NO = C.COLLECTNO
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_DLR_SALEINFO D
                            ON D.DLR_ID = A.DLR_ID
                           AND D.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_DLR_SALEINFO D1
                            ON D1.DLR_ID = A.Apply_Dlr_Id
                           AND D1.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_DLR_ACCOUNT E
                            ON E.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                           AND E.MODEL_NAME = 'VE'
                           AND E.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_OTHER_SALE_TYPE S
                            ON S.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
                           AND S.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'
                        ");
            #endregion

            #region 条件
            //专营店权限
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The dealer filter is added only when the key exists and is non-empty. The text
                // that StringHelper.GetQueryConditionUseOr builds for column A.DLR_ID is appended
                // as is.
                sqlParser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }

            if (dicData.ContainsKey("APPLY_DLR_ID") && !string.IsNullOrEmpty(dicData["APPLY_DLR_ID"]))
            {
                // Works like the DLR_ID filter above, but on the applying unit column
                // A.APPLY_DLR_ID.
                sqlParser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicData["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600));
            }
            //车辆品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Quotes are removed from the value and each comma becomes a quoted separator, so
                // an input of A,B becomes IN ('A','B').
                sqlParser.Sql(string.Format(" AND A.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //账号品牌
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                // This filter also tests A.CAR_BRAND_CODE. When both CAR_BRAND_CODE and
                // DLR_ACCOUNT_CODE are supplied, the two IN lists are ANDed, so only codes found
                // in both lists match.
                sqlParser.Sql(string.Format(" AND A.CAR_BRAND_CODE IN ('{0}') ", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //状态
            if (dicData.ContainsKey("ASTATUS") && !string.IsNullOrEmpty(dicData["ASTATUS"]))
            {
                // Uses the same comma-to-IN-list conversion on the status column. For example, 1,2
                // becomes A.ASTATUS IN ('1','2').
                sqlParser.Sql(string.Format(" AND A.ASTATUS IN ('{0}') ", dicData["ASTATUS"].Replace("'", "").Replace(",", "','")));
            }
            //单据种类
            if (dicData.ContainsKey("INV_OTH_TYPE_ID") && !string.IsNullOrEmpty(dicData["INV_OTH_TYPE_ID"]))
            {
                // Uses the same comma-to-IN-list conversion on the document type ID.
                sqlParser.Sql(string.Format(" AND A.INV_OTH_TYPE_ID IN ('{0}') ", dicData["INV_OTH_TYPE_ID"].Replace("'", "").Replace(",", "','")));
            }

            // Each Condition pairs a key in dicData with a fragment that uses @key, and the value
            // is supplied when Query receives dicData. Dates are parsed as YYYY-MM-DD.
            sqlParser.Condition("COLLECT_SPAN_BEGIN", " AND A.COLLECT_SPAN_BEGIN >= to_date(@COLLECT_SPAN_BEGIN, 'YYYY-MM-DD')");
            sqlParser.Condition("COLLECT_SPAN_END", " AND A.COLLECT_SPAN_END <= to_date(@COLLECT_SPAN_END, 'YYYY-MM-DD')");
            // These two fragments have no leading space and do not qualify the column with A.,
            // unlike the fragments around them.
            sqlParser.Condition("COLLECT_INVOICE_DATE_MIN", "AND COLLECT_INVOICE_DATE >= TO_DATE(@COLLECT_INVOICE_DATE_MIN,'YYYY-MM-DD')");
            sqlParser.Condition("COLLECT_INVOICE_DATE_MAX", "AND COLLECT_INVOICE_DATE <= TO_DATE(@COLLECT_INVOICE_DATE_MAX,'YYYY-MM-DD')");
            // The surrounding percent signs make this a substring match. For example, 123 matches
            // any collect number that contains 123.
            sqlParser.Condition("OTH_INV_COLLECT_NO", " AND A.OTH_INV_COLLECT_NO like '%' || @OTH_INV_COLLECT_NO || '%'");
            sqlParser.Condition("INVOICE_NO", " AND A.INVOICE_NO like '%' || @INVOICE_NO || '%'");
            sqlParser.Condition("INVOICE_DATE", " AND A.INVOICE_DATE = TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD')");
            sqlParser.Condition("INVOICE_DATE_MIN", " AND A.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_MIN, 'YYYY-MM-DD')");
            // Adding one day to the upper bound and using < keeps every time of day on the last
            // date. A value for day D matches rows up to midnight at the start of D+1.
            sqlParser.Condition("INVOICE_DATE_MAX", " AND A.INVOICE_DATE < TO_DATE(@INVOICE_DATE_MAX, 'YYYY-MM-DD')+1");
            // A summary matches when at least one of its detail rows in T_VE_BU_OTH_INV was
            // created on or after the minimum date.
            sqlParser.Condition("INV_CREATED_DATE_MIN", "AND EXISTS\r\n                                 (SELECT * FROM T_VE_BU_OTH_INV M\r\n                                         WHERE M.Oth_Inv_Collect_Id = A.Oth_Inv_Collect_Id\r\n                                           AND M.CREATED_DATE >= TO_DATE(@INV_CREATED_DATE_MIN, 'YYYY-MM-DD'))");
            // When both bounds are given, each bound has its own EXISTS check, so one detail row
            // can satisfy the minimum and a different detail row can satisfy the maximum.
            sqlParser.Condition("INV_CREATED_DATE_MAX", " AND EXISTS\r\n                                 (SELECT * FROM T_VE_BU_OTH_INV M\r\n                                         WHERE M.Oth_Inv_Collect_Id = A.Oth_Inv_Collect_Id\r\n                                           AND M.CREATED_DATE < TO_DATE(@INV_CREATED_DATE_MAX, 'YYYY-MM-DD')+1)");
            #endregion

            // No second argument is passed to Query. The table it returns is the only entry placed
            // in the result.
            DataTable dtQueryOtherCollectBalanceList = sqlParser.Query(dicData, null);
            dicResult["#QUERYDATA#"] = dtQueryOtherCollectBalanceList;
            return dicResult;
        }

        /// <summary>
        /// 其他销售汇总开票明细查询
        /// </summary>
        /// <param name="dicData">参数字典，key为参数名，value为参数值</param>
        /// <returns cref="Dictionary<string, object>">
        ///     返回结果字典，其中,
        ///     查询结果通过DataTable返回，字典key值为“#QUERYDATA#”
        /// </returns>
        public IDictionary<String, Object> QueryOtherCollectBalanceDetail(IDictionary<String, String> dicData)
        {
            // Uses a separate parser from the summary query, and it is later cleared and reused
            // for the optional name lookup.
            IDictionary<String, Object> dicResult = new Dictionary<String, Object>();
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region 查询主sql
            // The inner JOIN to the summary table drops detail rows whose summary ID has no
            // matching summary row. AMOUNT_NOTTAX divides the gross sum by one plus the summary's
            // tax rate, using 0.17 when that rate is null, and TRUNC cuts the result to two
            // decimals. For example, 100 / 1.17 = 85.4700..., which becomes 85.47.
            sqlParser.Sql(@"SELECT ROWNUM               AS ROWNO, /*行号*/
                       A.OTH_INV_COLLECT_ID AS OTH_INV_COLLECT_ID /*汇总开票单ID*/,
                       A.INV_OTH_ITEM_ID    AS INV_OTH_ITEM_ID /*单据项目ID*/,
                       A.INV_OTH_TYPE_ID    AS INV_OTH_TYPE_ID /*单据类别ID*/,
                       A.DLR_ID             AS DLR_ID /*专营店ID*/,
                       A.INV_OTH_NUM        AS INV_OTH_NUM /*数量*/,
                       A.PRICE              AS PRICE /*价格*/,
                       A.INV_OTH_SUM        AS INV_OTH_SUM /*总金额*/,
                       A.REMARK             AS REMARK /*备注*/,
                       A.CAR_BRAND_CODE     AS CAR_BRAND_CODE /*品牌编码*/,
                       A.IS_ENABLE          AS IS_ENABLE /*是否可用*/,
                       L.OTH_SALE_ITEM_NAME AS INV_OTH_ITEM_NAME,
                       S.OTHER_SALE_TYPE_CN AS INV_OTH_TYPE_NAME,
                       E.DLR_SHORT_NAME     AS DLR_SHORT_NAME,
                       E.DLR_CODE           AS DLR_CODE,
       
                       TRUNC(A.INV_OTH_SUM / (1 + NVL(C.Tax, 0.17)), 2) AMOUNT_NOTTAX

                  FROM T_VE_BU_OTH_INV A
                  JOIN T_VE_BU_OTH_INV_COLLECT C
                    ON C.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID
                  LEFT JOIN T_VE_DB_OTHER_SALE_ITEM L
                    ON L.IS_ENABLE = '1'
                   AND L.OTH_SALE_ITEM_ID = A.INV_OTH_ITEM_ID
                  LEFT JOIN T_VE_DB_OTHER_SALE_TYPE S
                    ON S.IS_ENABLE = '1'
                   AND S.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
                  LEFT JOIN T_MDM_ORG_DLR E
                    ON E.IS_ENABLE = '1'
                   AND E.DLR_ID = A.DLR_ID
                 WHERE A.IS_ENABLE = '1'

                        ");
            #endregion

            #region 条件
            // This is the only filter on the detail query. Without OTH_INV_COLLECT_ID, every
            // active detail row is returned.
            sqlParser.Condition("OTH_INV_COLLECT_ID", " AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID ");
            #endregion

            // The table is stored in the result before the name lookup, so later reuse of this
            // variable does not change "#QUERYDATA#".
            DataTable dtQueryOtherCollectBalanceDetailList = sqlParser.Query(dicData, null);
            dicResult["#QUERYDATA#"] = dtQueryOtherCollectBalanceDetailList;
            // The lookup runs only when GET_HOSTNAME is exactly "1". Any other value leaves
            // HOSTNAME out of the result.
            if (dicData.ContainsKey("GET_HOSTNAME") && dicData["GET_HOSTNAME"] == "1")
            {
                // This built-in name is returned when the lookup below finds no row.
                string HostName = "示例商贸集团";
                // Clear empties the parser so the new statement does not carry the detail SQL or
                // its condition.
                sqlParser.Clear();
                // The IN subquery is left open here so that the Condition fragments added next
                // land inside it, before the closing parenthesis. The outer query prefers the full
                // dealer name and falls back to the short name.
                sqlParser.Sql(@"SELECT NVL(DLR_FULL_NAME,DLR_SHORT_NAME) DLR_FULL_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID IN (
                 SELECT F_CYVATRA_GET_BRAND_OEM(PB.CAR_BRAND_CODE)
                      FROM T_VE_DB_PURCASH_BRAND PB
                     WHERE PB.IS_ENABLE = '1'");

                // Both conditions narrow the purchase brand rows that feed the IN list, and they
                // use the same dicData as the detail query.
                sqlParser.Condition("DLR_ID", " AND PB.DLR_ID = @DLR_ID ");
                sqlParser.Condition("ACCOUNT_CODE", "     AND PB.USED_CAR_BRAND_CODE = @ACCOUNT_CODE");
                // This fragment closes the subquery and must be appended after the Condition
                // calls. ROWNUM <= 1 limits the subquery to the first matching brand row.
                sqlParser.Sql(" AND PB.MODEL_NAME = 'VE'  AND ROWNUM <= 1) ");
                dtQueryOtherCollectBalanceDetailList = sqlParser.Query(dicData, null);
                // Only the first column of the first row is used. A null table or an empty result
                // keeps the built-in name.
                if (dtQueryOtherCollectBalanceDetailList != null && dtQueryOtherCollectBalanceDetailList.Rows.Count >= 1)
                {
                    HostName = dtQueryOtherCollectBalanceDetailList.Rows[0][0].ToString();
                }
                // HOSTNAME is set whenever the lookup ran, whether or not it found a row.
                dicResult["HOSTNAME"] = HostName;
            }
            // The result holds "#QUERYDATA#", plus "HOSTNAME" when the lookup was requested.
            return dicResult;
        }     
    }
}
