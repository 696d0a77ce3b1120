/*
 * Builds and runs two Oracle queries over enabled, checked and audited discount orders for the VE
 * module: a per-dealer, per-car-series summary of balances for a period, and a list of the orders
 * behind one chosen summary figure. Both methods turn optional entries in the same parameter
 * dictionary into SQL filter text, fill in missing period bounds, and splice these into a SQL
 * template. The finished text goes to a SqlQueryParser. The presence of the PAGE_NUM key chooses a
 * paged result; otherwise a DataTable is returned under DT_RESULT. EscapeSqlValue doubles single
 * quotes in most values before they are placed inside quoted literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    ///  专营店折扣查询
    /// </summary>
    public class DDlrDiscountQuery
    {
        /// <summary>
        /// 财务月结——专营店折扣查询
        /// </summary>
        public IDictionary<string, object> QueryDlrDiscount(IDictionary<string, string> paras)
        {
            // The filter text collected here goes into placeholder {2} of every summary branch,
            // and each of those branches names the discount order table A. Every piece must
            // therefore start with AND and refer to alias A.
            StringBuilder strSb = new StringBuilder();
            // Each filter is applied only when its key is present and its value is non-empty. A
            // missing or empty entry leaves that column unrestricted.
            if (paras.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(paras["DLR_ID"]))
            {
                strSb.Append(StringHelper.GetQueryConditionUseOr(paras["DLR_ID"], "A.DLR_ID", 600));
            }
            if (paras.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(paras["DLR_TYPE"]))
            {
                // The length test uses the trimmed value, but the untrimmed value is compared. A
                // one-character value such as "1" matches DLR_RELEATION. A longer value such as
                // "AB12" matches PV_COMP_CODE instead.
                if (paras["DLR_TYPE"].Trim().Length == 1)
                {
                    // EXISTS acts as a semi-join, so a dealer with several matching rows in
                    // T_MDM_ORG_DLR does not multiply the discount rows being summed.
                    strSb.AppendFormat(@" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O  
                    WHERE O.DLR_ID=A.DLR_ID AND O.DLR_RELEATION='{0}')", EscapeSqlValue(paras["DLR_TYPE"]));
                }
                else
                {
                    strSb.AppendFormat(@" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O 
                       WHERE O.DLR_ID=A.DLR_ID AND O.PV_COMP_CODE='{0}')", EscapeSqlValue(paras["DLR_TYPE"]));
                }
            }
            if (paras.ContainsKey("BRAND_CODE") && !string.IsNullOrEmpty(paras["BRAND_CODE"]))
            {
                // Turns a comma list into a quoted IN list. Quotes are stripped first, then each
                // comma becomes ','. For example, "a'b,c" becomes IN ('ab','c'), and an empty
                // entry such as "a,,b" adds an '' element.
                strSb.AppendFormat(" AND A.BRAND_CODE IN ('{0}')", paras["BRAND_CODE"].Replace("'", "").Replace(",", "','"));
            }
            if (paras.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(paras["CAR_SERIES_ID"]))
            {
                strSb.Append(StringHelper.GetQueryConditionUseOr(paras["CAR_SERIES_ID"], "A.BELONG_SERIES_ID", 600));
            }
            if (paras.ContainsKey("DISCOUNT_ORDER_CODE") && !string.IsNullOrEmpty(paras["DISCOUNT_ORDER_CODE"]))
            {
                // Substring match: the given text may appear anywhere in the discount order code.
                strSb.AppendFormat(" AND A.DISCOUNT_ORDER_CODE LIKE '%{0}%'", EscapeSqlValue(paras["DISCOUNT_ORDER_CODE"]));
            }
            if (paras.ContainsKey("DISCOUNT_TYPE_ID") && !string.IsNullOrEmpty(paras["DISCOUNT_TYPE_ID"]))
            {
                strSb.AppendFormat(" AND A.DISCOUNT_TYPE_ID = '{0}'", EscapeSqlValue(paras["DISCOUNT_TYPE_ID"]));
            }
            if (paras.ContainsKey("DISCOUNT_PROJECT_ID") && !string.IsNullOrEmpty(paras["DISCOUNT_PROJECT_ID"]))
            {
                strSb.AppendFormat(StringHelper.GetQueryConditionUseOr(paras["DISCOUNT_PROJECT_ID"], "A.DISCOUNT_PROJECT_ID", 600));
            }

            // Defaults are applied only when the key is absent; an empty string is kept as it is.
            // The defaults are written back into the caller's dictionary, which is also the one
            // later passed to Query or QueryPage.
            if (!paras.ContainsKey("S_DATE"))
            {
                paras["S_DATE"] = "0001-01-01";
            }
            if (!paras.ContainsKey("E_DATE"))
            {
                paras["E_DATE"] = "9999-01-01";
            }
            // Each UNION ALL branch sums DISCOUNT_AMOUNT for a single measure per dealer and
            // series, with zeros in the other columns. The outer SUM then merges them into one row
            // per dealer and series. Every upper bound is "< end + 1", which includes the whole
            // end day; the start bound is inclusive. NOTBACKMONEY adds two amounts, both for
            // orders audited by the end day. The first is orders with no enabled collect bill
            // carrying an invoice date. The IS_ENABLE test sits in the LEFT JOIN's ON clause, so a
            // disabled bill counts as no bill. The second is orders invoiced after the end day.
            string strSql = @"
SELECT dd.DLR_ID,
       dd.CAR_SERIES_ID,
       cc.car_series_cn||'/'||cc.car_series_code as CAR_SERIES_CN,
       e.DLR_SHORT_NAME,
       sum(begin_money) as begin_money /*期初金额*/,
       sum(this_term_make) as TOTALMONEY /*this_term_make本期发生额*/,
       sum(end_money) as end_money /*期末金额*/,
       sum(this_term_back) as BACKMONEY /*this_term_back本期返还额*/,
       sum(all_back) as all_back /*累计返还额*/,
       sum(end_noback + end_back) as NOTBACKMONEY /*end_noback未返还余额*/
  from (SELECT A.BELONG_SERIES_ID AS CAR_SERIES_ID,
               A.DLR_ID,
               SUM(A.DISCOUNT_AMOUNT) AS end_noback, /*期末未返回余额*/
               0 AS end_back,
               0 as all_back,
               0 as this_term_back,
               0 as this_term_make,
               0 as end_money,
               0 as begin_money
          FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A
          LEFT JOIN VE.T_VE_BU_INV_COLLECT_M M -- 增加
            ON A.COLLECT_BILL_NO = M.COLLECT_BILL_NO -- 增加
           AND M.IS_ENABLE = '1' -- 增加
         WHERE A.BU_CHECK_FLAG = '1' -- 增加
           AND A.FI_CHECK_FLAG = '1' -- 增加
           AND A.BU_AUDIT_FLAG = '1' -- 增加
           AND A.BU_AUDIT_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
           AND M.INVOICE_DATE IS NULL -- 增加
           AND A.IS_ENABLE = '1'
           AND A.MODULE_ID = 'VE'
           {2}
         GROUP BY A.DLR_ID, A.BELONG_SERIES_ID
        union all
        SELECT A.BELONG_SERIES_ID AS CAR_SERIES_ID,
               A.DLR_ID,
               0 as end_noback,
               SUM(A.DISCOUNT_AMOUNT) AS end_back, /*期末前发生，期末后返还*/
               0 as all_back,
               0 as this_term_back,
               0 as this_term_make,
               0 as end_money,
               0 as begin_money
          FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A, VE.T_VE_BU_INV_COLLECT_M M
         WHERE M.COLLECT_BILL_NO = A.COLLECT_BILL_NO
           AND A.BU_CHECK_FLAG = '1' -- 增加
           AND A.FI_CHECK_FLAG = '1' -- 增加
           AND A.BU_AUDIT_FLAG = '1' -- 增加
           AND M.INVOICE_DATE >= to_date('{1}', 'YYYY-MM-DD') + 1
           AND A.BU_AUDIT_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
           AND A.IS_ENABLE = '1'
           AND M.IS_ENABLE = '1' -- 增加
           AND A.MODULE_ID = 'VE'
           {2}
         GROUP BY A.DLR_ID, A.BELONG_SERIES_ID
        union all
        SELECT A.BELONG_SERIES_ID AS CAR_SERIES_ID,
               A.DLR_ID,
               0 AS end_noback,
               0 AS end_back,
               SUM(A.DISCOUNT_AMOUNT) as all_back, /*累计返还额*/
               0 as this_term_back,
               0 as this_term_make,
               0 as end_money,
               0 as begin_money
          FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A, VE.T_VE_BU_INV_COLLECT_M M
         WHERE M.COLLECT_BILL_NO = A.COLLECT_BILL_NO
           AND A.BU_CHECK_FLAG = '1' -- 增加
           AND A.FI_CHECK_FLAG = '1' -- 增加
           AND A.BU_AUDIT_FLAG = '1' -- 增加
           and M.INVOICE_DATE < to_date('{1}', 'YYYY-MM-DD') + 1 --代码错误的
           AND A.MODULE_ID = 'VE'
           AND A.IS_ENABLE = '1'
           AND A.BU_AUDIT_DATE IS NOT NULL
           AND M.IS_ENABLE = '1' -- 增加
           {2}
         GROUP BY A.DLR_ID, A.BELONG_SERIES_ID
        union all
        SELECT A.BELONG_SERIES_ID AS CAR_SERIES_ID,
               A.DLR_ID,
               0 AS end_noback,
               0 AS end_back,
               0 as all_back,
               SUM(A.DISCOUNT_AMOUNT) AS this_term_back, /*本期返还额*/
               0 as this_term_make,
               0 as end_money,
               0 as begin_money
          FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A, VE.T_VE_BU_INV_COLLECT_M M
         WHERE M.COLLECT_BILL_NO = A.COLLECT_BILL_NO
           AND A.BU_CHECK_FLAG = '1' -- 增加
           AND A.FI_CHECK_FLAG = '1' -- 增加
           AND A.BU_AUDIT_FLAG = '1' -- 增加
           AND A.MODULE_ID = 'VE'
           and M.INVOICE_DATE >= to_date('{0}', 'YYYY-MM-DD')
           AND M.INVOICE_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
           AND A.IS_ENABLE = '1'
           AND M.IS_ENABLE = '1' -- 增加
           {2}
         GROUP BY A.DLR_ID, A.BELONG_SERIES_ID
        union all
        SELECT A.BELONG_SERIES_ID AS CAR_SERIES_ID,
               A.DLR_ID,
               0 AS end_noback,
               0 AS end_back,
               0 as all_back,
               0 AS this_term_back,
               SUM(A.DISCOUNT_AMOUNT) AS this_term_make, /*本期发生额*/
               0 as end_money,
               0 as begin_money
          FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A
         WHERE A.BU_CHECK_FLAG = '1' --增加
           AND A.FI_CHECK_FLAG = '1' --增加
           AND A.BU_AUDIT_FLAG = '1' --增加
           AND A.MODULE_ID = 'VE'
           and a.BU_AUDIT_DATE >= to_date('{0}', 'YYYY-MM-DD')
           and a.BU_AUDIT_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
           AND A.IS_ENABLE = '1'
           {2}
         GROUP BY  A.DLR_ID, A.BELONG_SERIES_ID
        union all
        SELECT A.BELONG_SERIES_ID AS CAR_SERIES_ID,
               A.DLR_ID,
               0 AS end_noback,
               0 AS end_back,
               0 as all_back,
               0 AS this_term_back,
               0 AS this_term_make,
               SUM(A.DISCOUNT_AMOUNT) AS end_money, /*期末金额*/
               0 as begin_money
          FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A
         WHERE A.BU_CHECK_FLAG = '1' --增加
           AND A.FI_CHECK_FLAG = '1' --增加
           AND A.BU_AUDIT_FLAG = '1' --增加
           AND A.MODULE_ID = 'VE'
           and A.BU_AUDIT_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
           AND A.IS_ENABLE = '1'
           {2}
         GROUP BY A.DLR_ID, A.BELONG_SERIES_ID
        union all
        SELECT A.BELONG_SERIES_ID AS CAR_SERIES_ID,
               A.DLR_ID,
               0 AS end_noback,
               0 AS end_back,
               0 as all_back,
               0 AS this_term_back,
               0 AS this_term_make,
               0 AS end_money,
               SUM(A.DISCOUNT_AMOUNT) AS begin_money /*期初金额*/
          FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A
         WHERE A.BU_CHECK_FLAG = '1' --增加
           AND A.FI_CHECK_FLAG = '1' --增加
           AND A.BU_AUDIT_FLAG = '1' --增加
           AND A.MODULE_ID = 'VE'
           and A.BU_AUDIT_DATE < to_date('{0}', 'YYYY-MM-DD')
           AND A.IS_ENABLE = '1'
           {2}
         GROUP BY A.DLR_ID, A.BELONG_SERIES_ID) dd,
       MDM.T_MDM_VE_CAR_SERIES CC,
       CYVATRA.V_CYVATRA_DLR_INFO e
 where 1 = 1
   and cc.CAR_SERIES_ID = dd.CAR_SERIES_ID
   and e.DLR_ID = dd.DLR_ID
 group by dd.DLR_ID,
          dd.CAR_SERIES_ID,
          cc.car_series_cn,
          cc.car_series_code,
          E.DLR_SHORT_NAME,
          E.BIG_AREA_ORDER_NO,
          E.PROVINCE_ORDER_NO,
          E.ORDER_NO
 order by E.BIG_AREA_ORDER_NO, E.PROVINCE_ORDER_NO, E.ORDER_NO


";
            // The outer query inner-joins the car series and dealer info. A dealer/series pair
            // missing from either source drops out of the summary. The ORDER BY columns come from
            // the dealer view, so they are also listed in GROUP BY.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // {0} is the start date, {1} the end date, and {2} the filter text. Worked example: an
            // order of 100 audited before the start and invoiced within the period counts 100 in
            // begin_money, end_money, BACKMONEY and all_back. It counts 0 in TOTALMONEY and
            // NOTBACKMONEY, because it was neither audited in the period nor unreturned at its
            // end.
            sqlParser.Sql(string.Format(strSql, EscapeSqlValue(paras["S_DATE"]), EscapeSqlValue(paras["E_DATE"]), strSb.ToString()));
            // The paging choice depends only on whether the PAGE_NUM key exists, not on its value.
            if (paras.ContainsKey(StaticConstant.PAGE_NUM))
            {
                 return sqlParser.QueryPage(paras);
             }
            else
            {
                // The non-paged path wraps the plain DataTable in a new dictionary under
                // DT_RESULT.
                IDictionary<string, object> resultDict = new Dictionary<string, object>();
                DataTable dt = sqlParser.Query(paras);
                resultDict[StaticConstant.DT_RESULT] = dt;
                return resultDict;
            }
        }

        /// <summary>
        /// 查询明细数据
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrDiscountDetail(IDictionary<string, string> paras)
        {
            // These filters are placed inside whichever subquery DETAIL_TYPE selects, again on
            // alias A. Unlike the summary, DLR_ID and DISCOUNT_PROJECT_ID are exact matches on one
            // value, and there is no DLR_TYPE filter.
            StringBuilder strSb = new StringBuilder();
            if (paras.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(paras["DLR_ID"]))
            {
                strSb.AppendFormat(" AND A.DLR_ID = '{0}'", EscapeSqlValue(paras["DLR_ID"]));
            }
            if (paras.ContainsKey("BRAND_CODE") && !string.IsNullOrEmpty(paras["BRAND_CODE"]))
            {
                strSb.AppendFormat(" AND A.BRAND_CODE IN ('{0}')", paras["BRAND_CODE"].Replace("'", "").Replace(",", "','"));
            }
            if (paras.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(paras["CAR_SERIES_ID"]))
            {
                strSb.AppendFormat(StringHelper.GetQueryConditionUseOr(paras["CAR_SERIES_ID"], "A.BELONG_SERIES_ID", 600));         
            }
            if (paras.ContainsKey("DISCOUNT_ORDER_CODE") && !string.IsNullOrEmpty(paras["DISCOUNT_ORDER_CODE"]))
            {
                strSb.AppendFormat(" AND A.DISCOUNT_ORDER_CODE LIKE '%{0}%'", EscapeSqlValue(paras["DISCOUNT_ORDER_CODE"]));
            }
            if (paras.ContainsKey("DISCOUNT_TYPE_ID") && !string.IsNullOrEmpty(paras["DISCOUNT_TYPE_ID"]))
            {
                strSb.AppendFormat(" AND A.DISCOUNT_TYPE_ID = '{0}'", EscapeSqlValue(paras["DISCOUNT_TYPE_ID"]));
              
            }
            if (paras.ContainsKey("DISCOUNT_PROJECT_ID") && !string.IsNullOrEmpty(paras["DISCOUNT_PROJECT_ID"]))
            {
                strSb.AppendFormat(" AND A.DISCOUNT_PROJECT_ID = '{0}'", EscapeSqlValue(paras["DISCOUNT_PROJECT_ID"]));
            }

            // Same period defaults as the summary, and they are also written back into the
            // caller's dictionary.
            if (!paras.ContainsKey("S_DATE"))
            {
                paras["S_DATE"] = "0001-01-01";
            }
            if (!paras.ContainsKey("E_DATE"))
            {
                paras["E_DATE"] = "9999-01-01";
            }
            SqlQueryParser sqlParser = new SqlQueryParser();

            // DETAIL_TYPE must be present. Reading a missing key through the indexer throws
            // KeyNotFoundException.
            String type = paras["DETAIL_TYPE"];
            StringBuilder sb = new StringBuilder();
            // The LEFT JOINs keep every order even when it has no collect bill, series, type or
            // project row; those columns are then null. T_EMP maps login IDs to employee names for
            // the creator and the finance checker. Each scalar subquery needs at most one matching
            // row per login. The statement ends with WHERE 1 = 1 so that the type-specific filter
            // can begin with AND.
            sqlParser.Sql(@"
WITH T_EMP AS
 (SELECT OE.EMP_NAME, OA.LOGIN_ID
    FROM MDM.T_MDM_ORG_ACCOUNT OA, MDM.T_MDM_ORG_EMPLOYEE OE
   WHERE OA.EMP_ID = OE.EMP_ID)
SELECT O.DISCOUNT_ORDER_ID     AS DISCOUNT_ORDER_ID,
       O.DISCOUNT_ORDER_CODE   as DISCOUNT_ORDER_CODE /*折扣编号*/,
       O.DLR_ID                as DLR_ID /*专营店ID*/,
       O.DISCOUNT_TYPE_ID      as DISCOUNT_TYPE_ID /*折扣种类ID*/,
       O.DISCOUNT_PROJECT_ID   as DISCOUNT_PROJECT_ID /*折扣项目ID*/,
       O.PERIOD                as PERIOD /*所属期间*/,
       O.DISCOUNT_AMOUNT       as DISCOUNT_AMOUNT /*折扣金额*/,
       O.CREATOR               as CREATOR, /*创建人*/
       O.FI_CHECK_PERSON       as FI_CHECK_PERSON /*财务审核人*/,
       O.REMARK                as REMARK /*备注*/,
       O.CAR_SERIES_ID         as CAR_SERIES_ID /*车系*/,
       O.COLLECT_BILL_NO       as COLLECT_BILL_NO /*汇总单号*/,
       M.INVOICE_NO            as INVOICE_NO /*发票号*/,
       C.CAR_SERIES_CN         as CAR_SERIES_CN/*车系*/,
       C.CAR_SERIES_EN         as CAR_SERIES_EN/*车系*/,
       D.DISCOUNT_TYPE_NAME    as DISCOUNT_TYPE_NAME, /*折扣种类*/
       E.DISCOUNT_PROJECT_NAME as DISCOUNT_PROJECT_NAME, /*折扣项目*/
       
       TO_CHAR(O.DISCOUNT_END_DATE, 'YYYY-MM-DD') as DISCOUNT_END_DATE /*折扣所属截止时间*/,
       TO_CHAR(O.DISCOUNT_BEGIN_DATE, 'YYYY-MM-DD') as DISCOUNT_BEGIN_DATE /*折扣所属起始时间*/,
       TO_CHAR(O.FI_CHECK_DATE, 'YYYY-MM-DD') as FI_CHECK_DATE /*财务审核时间*/,
       TO_CHAR(M.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') as COLLECT_INVOICE_DATE /*汇总时间*/,
       TO_CHAR(O.DISCOUNT_END_DATE, 'YYYYMMDD')||'-'||TO_CHAR(O.DISCOUNT_BEGIN_DATE, 'YYYYMMDD') DIS_TIME_SPAN,
       (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = O.CREATOR) AS CREATOR_N,
       (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = O.FI_CHECK_PERSON) AS FI_CHECK_PERSON_N
       

  FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER O
  LEFT JOIN VE.T_VE_BU_INV_COLLECT_M M
    ON M.COLLECT_BILL_NO = O.COLLECT_BILL_NO
  LEFT JOIN MDM.T_MDM_VE_CAR_SERIES C
    ON C.CAR_SERIES_ID = O.BELONG_SERIES_ID
  LEFT JOIN CYVATRA.T_CYVATRA_DB_DISCOUNT_TYPE D
    ON O.DISCOUNT_TYPE_ID = D.DISCOUNT_TYPE_ID
  LEFT JOIN CYVATRA.T_CYVATRA_DB_DISCOUNT_PROJECT E
    ON O.DISCOUNT_PROJECT_ID = E.DISCOUNT_PROJECT_ID
 WHERE 1 = 1
");
            // The detail type chooses which summary column the listed orders explain. Any other
            // value leaves sb empty. The strSb filters appear only inside these subqueries, so
            // they are not applied either.
            switch (type)
            {
                // Same conditions as the summary's this_term_make branch: the audit date falls
                // within the period, end day included.
                case "BQFSE"://本期发生额
                    sb.AppendFormat(@"and o.discount_order_id in
                           (SELECT A.DISCOUNT_ORDER_ID
                              FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A
                             WHERE 1 = 1
                               AND A.BU_CHECK_FLAG = '1' --增加
                               AND A.FI_CHECK_FLAG = '1' --增加
                               AND A.BU_AUDIT_FLAG = '1' --增加
                               AND A.MODULE_ID = 'VE'
                               AND A.BU_AUDIT_DATE >= TO_DATE('{0}', 'YYYY-MM-DD')
                               AND A.BU_AUDIT_DATE < TO_DATE('{1}', 'YYYY-MM-DD') + 1
                               AND A.IS_ENABLE = '1'
                               {2})", EscapeSqlValue(paras["S_DATE"]), EscapeSqlValue(paras["E_DATE"]), strSb);
                    break;
                // Same conditions as the summary's this_term_back branch: the invoice date of an
                // enabled collect bill falls within the period.
                case "BQHKE"://本期返还额
                    sb.AppendFormat(@"AND O.DISCOUNT_ORDER_ID IN
                           (SELECT A.DISCOUNT_ORDER_ID
                              FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A, VE.T_VE_BU_INV_COLLECT_M B
                             WHERE 1 = 1
                               and B.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                               AND A.BU_CHECK_FLAG = '1' -- 增加
                               AND A.FI_CHECK_FLAG = '1' -- 增加
                               AND A.BU_AUDIT_FLAG = '1' -- 增加
                               AND A.MODULE_ID = 'VE'
                               and B.INVOICE_DATE >= to_date('{0}', 'YYYY-MM-DD')
                               AND B.INVOICE_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
                               AND A.IS_ENABLE = '1'
                               AND B.IS_ENABLE = '1'
                              {2})", EscapeSqlValue(paras["S_DATE"]), EscapeSqlValue(paras["E_DATE"]), strSb);
                    break;
                // Same two parts as the summary's NOTBACKMONEY: orders invoiced after the end day,
                // joined by UNION with orders that have no enabled invoiced bill. Only the end
                // date {1} is used here, although the start date is also passed in.
                case "WHKYE"://未返还余额

                    sb.AppendFormat(@"AND O.DISCOUNT_ORDER_ID IN
                           (SELECT A.DISCOUNT_ORDER_ID
                              FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A, VE.T_VE_BU_INV_COLLECT_M M
                             WHERE M.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                               AND A.BU_CHECK_FLAG = '1' -- 增加
                               AND A.FI_CHECK_FLAG = '1' -- 增加
                               AND A.BU_AUDIT_FLAG = '1' -- 增加
                               AND M.INVOICE_DATE >= to_date('{1}', 'YYYY-MM-DD') + 1
                               AND A.BU_AUDIT_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
                               AND A.IS_ENABLE = '1'
                               AND M.IS_ENABLE = '1' -- 增加 
                               AND A.MODULE_ID = 'VE'
                               {2}
                            union
                            SELECT A.DISCOUNT_ORDER_ID
                              FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER A
                              LEFT JOIN VE.T_VE_BU_INV_COLLECT_M M -- 增加
                                ON A.COLLECT_BILL_NO = M.COLLECT_BILL_NO -- 增加
                               AND M.IS_ENABLE = '1' -- 增加
                             WHERE A.BU_CHECK_FLAG = '1' -- 增加
                               AND A.FI_CHECK_FLAG = '1' -- 增加
                               AND A.BU_AUDIT_FLAG = '1' -- 增加
                               AND A.BU_AUDIT_DATE < to_date('{1}', 'YYYY-MM-DD') + 1
                               AND M.INVOICE_DATE IS NULL -- 增加
                               AND A.IS_ENABLE = '1' 
                               AND A.MODULE_ID = 'VE'
                              {2})", EscapeSqlValue(paras["S_DATE"]), EscapeSqlValue(paras["E_DATE"]), strSb);
                    break;
            }
            // Hands the type-specific filter text to the parser after the base statement.
            sqlParser.Sql(sb.ToString());
            // Same paging rule as the summary: the PAGE_NUM key selects QueryPage.
            if (paras.ContainsKey(StaticConstant.PAGE_NUM))
            {
                return sqlParser.QueryPage(paras);
            }
            else
            {
                IDictionary<string, object> resultDict = new Dictionary<string, object>();
                DataTable dt = sqlParser.Query(paras);

                resultDict[StaticConstant.DT_RESULT] = dt;
                return resultDict;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal; for example,
        /// a'b becomes a''b. A null value is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
