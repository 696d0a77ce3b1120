/*
 * Sums collected-invoice amounts per applying dealer or customer and brand, with vehicle-model
 * quantities from the detail table. Filters are built once as literal SQL text in strWhere and
 * spliced into every statement's {0} placeholder. That way the master and detail queries apply the
 * same conditions and need no bound parameters. GROUP_BY "DLR_ID" or "INVOICE_NO" clears the
 * default statement and returns separate DT_MAJOR and DT_DETAIL tables. Any other value runs the
 * combined statement, paged when both page keys are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DCollectInvoiceReport
    {
        public IDictionary<string, object> QueryCollectInvoiceReport(IDictionary<string, string> dicData)
        {
            StringBuilder strWhere = new StringBuilder();

            #region 条件
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                strWhere.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "M.APPLY_DLR_ID", 600));
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Brand codes have quotes stripped and commas replaced, so "A,B" becomes IN
                // ('A','B'); spaces are kept, so "A, B" compares with ' B'.
                strWhere.AppendFormat(" AND M.CAR_BRAND_CODE IN ('{0}') \n", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','"));
            }
            if (dicData.ContainsKey("ASTATUS") && !string.IsNullOrEmpty(dicData["ASTATUS"]))
            {
                // Status is matched as a single literal with quotes doubled.
                strWhere.AppendFormat(" AND M.ASTATUS ='{0}' \n", dicData["ASTATUS"].Replace("'", "''"));
            }
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                // Type "0" selects master rows with CUST_TYPE 2. The name lookup below treats
                // their APPLY_DLR_ID as a dealer customer number.
                if (dicData["CUST_TYPE"] == "0")
                {
                    strWhere.Append(" AND M.CUST_TYPE in ('2') ");
                }
                else if(dicData["CUST_TYPE"]=="A")
                {
                    // Type "A" keeps rows that carry a source collect id, whatever their customer
                    // type.
                    strWhere.Append(" AND M.SOURCE_COLLECT_ID IS NOT NULL ");
                }
                else if (dicData["CUST_TYPE"].Trim().Length == 1)
                {
                    // Any other code that is one character after trimming is matched against the
                    // dealer's DLR_RELEATION; longer codes fall through to PV_COMP_CODE.
                    strWhere.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=M.APPLY_DLR_ID AND O.DLR_RELEATION='" + dicData["CUST_TYPE"].Replace("'", "''") + "')");
                }
                else 
                {
                    strWhere.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=M.APPLY_DLR_ID AND O.PV_COMP_CODE='" + dicData["CUST_TYPE"].Replace("'", "''") + "')");
                }
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_MIN") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_MIN"]))
            {
                // The minimum date is inclusive and must be YYYY-MM-DD text.
                strWhere.AppendFormat(" AND M.COLLECT_INVOICE_DATE >= TO_DATE('{0}','YYYY-MM-DD') \n", dicData["COLLECT_INVOICE_DATE_MIN"].Replace("'", "''"));
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_MAX") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_MAX"]))
            {
                // Using "< date + 1" includes every time on the maximum day and excludes the next
                // midnight.
                strWhere.AppendFormat(" AND M.COLLECT_INVOICE_DATE < TO_DATE('{0}','YYYY-MM-DD') + 1 \n", dicData["COLLECT_INVOICE_DATE_MAX"].Replace("'", "''"));
            }
            #endregion

            SqlQueryParser parser = new SqlQueryParser();

            // A sums amounts per dealer and brand, and B sums quantities per dealer, brand,
            // configuration and PNAME. The left join repeats each A row once per B row, so the
            // same totals appear on every model line, while a group with no detail rows keeps one
            // row with empty B columns. APPLY_DLR_NAME reads the customer name when the group's
            // MAX(CUST_TYPE) is '2' and the dealer short name otherwise.
            parser.Sql(string.Format(@"
select A.*,
       B.CAR_CONFIG_CODE,
       B.PNAME,
       B.QTY,
       C.CAR_BRAND_CN,
       DECODE(A.CUST_TYPE,
              '2',
              (SELECT CI.CUST_NAME
                 FROM T_MDM_DLR_CUST_INFO CI
                WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
              (SELECT E.DLR_SHORT_NAME
                 FROM T_MDM_ORG_DLR E
                WHERE E.DLR_ID = A.APPLY_DLR_ID)) APPLY_DLR_NAME
  FROM (SELECT M.APPLY_DLR_ID AS APPLY_DLR_ID,
               M.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
               MAX(M.CUST_TYPE) AS CUST_TYPE,
               SUM(M.INV_AMOUNT) AS INV_AMOUNT /*总金额*/,
               SUM(M.RET_AMOUNT) AS RET_AMOUNT /*折扣返利金额*/,
               SUM(M.TOTAL_MONEY_ALL) AS TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
               SUM(M.TOTAL_MONEY_NOTAX) AS TOTAL_MONEY_NOTAX /*金额（不含税）*/
          FROM T_VE_BU_INV_COLLECT_M M
         WHERE M.IS_ENABLE = '1'  {0}
         GROUP BY M.APPLY_DLR_ID, M.CAR_BRAND_CODE) A
  LEFT JOIN (SELECT M.APPLY_DLR_ID AS APPLY_DLR_ID,
                    M.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
                    D.CAR_CONFIG_CODE AS CAR_CONFIG_CODE /**/,
                    D.PNAME AS PNAME /*车型（国标码，13位码）*/,
                    SUM(D.QTY) AS QTY /*按车型汇总数量*/
               FROM T_VE_BU_INV_COLLECT_M M, T_VE_BU_INV_COLLECT_D D
              WHERE M.COLLECT_INVOICE_M_ID = D.COLLECT_INVOICE_M_ID
                AND M.IS_ENABLE = '1'  {0}
              GROUP BY M.APPLY_DLR_ID,
                       M.CAR_BRAND_CODE,
                       D.CAR_CONFIG_CODE,
                       D.PNAME) B
    ON A.APPLY_DLR_ID = B.APPLY_DLR_ID
   AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
  LEFT JOIN T_MDM_CAR_BRAND C
    ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE
", strWhere.ToString()));
            IDictionary<string, object> jret = new Dictionary<string, object>();
            // "DLR_ID" replaces the default text and returns unpaged totals and model quantities
            // as two tables sharing APPLY_DLR_ID and CAR_BRAND_CODE.
            if (dicData.ContainsKey("GROUP_BY") && dicData["GROUP_BY"] == "DLR_ID")
            {
                parser.Clear();
                parser.Sql(string.Format(@"
SELECT A.*,
       C.CAR_BRAND_CN,
       DECODE(A.CUST_TYPE,
              '2',
              (SELECT CI.CUST_NAME
                 FROM T_MDM_DLR_CUST_INFO CI
                WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
              (SELECT E.DLR_SHORT_NAME
                 FROM T_MDM_ORG_DLR E
                WHERE E.DLR_ID = A.APPLY_DLR_ID)) APPLY_DLR_NAME
  FROM (SELECT M.APPLY_DLR_ID AS APPLY_DLR_ID,
               M.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
               MAX(M.CUST_TYPE) AS CUST_TYPE,
               SUM(M.INV_AMOUNT) AS INV_AMOUNT /*总金额*/,
               SUM(M.RET_AMOUNT) AS RET_AMOUNT /*折扣返利金额*/,
               SUM(M.TOTAL_MONEY_ALL) AS TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
               SUM(M.TOTAL_MONEY_NOTAX) AS TOTAL_MONEY_NOTAX /*金额（不含税）*/
          FROM T_VE_BU_INV_COLLECT_M M
         WHERE M.IS_ENABLE = '1'  {0}
         GROUP BY M.APPLY_DLR_ID, M.CAR_BRAND_CODE) A
  LEFT JOIN T_MDM_CAR_BRAND C
    ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE", strWhere.ToString()));
                // An empty dictionary is enough here because every filter is already literal text
                // in the SQL.
                DataTable dtMajor = parser.Query(new Dictionary<string, string>());
                jret["DT_MAJOR"] = dtMajor;
                parser.Clear();
                parser.Sql(string.Format(@"
SELECT M.APPLY_DLR_ID AS APPLY_DLR_ID,
       M.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
       D.CAR_CONFIG_CODE AS CAR_CONFIG_CODE /**/,
       D.PNAME AS PNAME /*车型（国标码，13位码）*/,
       SUM(D.QTY) AS QTY /*按车型汇总数量*/
  FROM T_VE_BU_INV_COLLECT_M M, T_VE_BU_INV_COLLECT_D D
 WHERE M.COLLECT_INVOICE_M_ID = D.COLLECT_INVOICE_M_ID
   AND M.IS_ENABLE = '1'  {0}
 GROUP BY M.APPLY_DLR_ID, M.CAR_BRAND_CODE, D.CAR_CONFIG_CODE, D.PNAME", strWhere.ToString()));
                DataTable dtDetail = parser.Query(new Dictionary<string, string>());
                jret["DT_DETAIL"] = dtDetail;
                return jret;
            }
            else if (dicData.ContainsKey("GROUP_BY") && dicData["GROUP_BY"] == "INVOICE_NO")
            {
                parser.Clear();
                parser.Sql(string.Format(@"
SELECT A.*,
       C.CAR_BRAND_CN,
       DECODE(A.CUST_TYPE,
              '2',
              (SELECT CI.CUST_NAME
                 FROM T_MDM_DLR_CUST_INFO CI
                WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
              (SELECT E.DLR_SHORT_NAME
                 FROM T_MDM_ORG_DLR E
                WHERE E.DLR_ID = A.APPLY_DLR_ID)) APPLY_DLR_NAME
  FROM (SELECT M.APPLY_DLR_ID AS APPLY_DLR_ID,
               M.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
               M.INVOICE_NO AS INVOICE_NO,
               MAX(M.CUST_TYPE) AS CUST_TYPE,
               TO_CHAR(MAX(M.COLLECT_INVOICE_DATE),'YYYY-MM-DD') COLLECT_INVOICE_DATE,
               SUM(M.INV_AMOUNT) AS INV_AMOUNT /*总金额*/,
               SUM(M.RET_AMOUNT) AS RET_AMOUNT /*折扣返利金额*/,
               SUM(M.TOTAL_MONEY_ALL) AS TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
               SUM(M.TOTAL_MONEY_NOTAX) AS TOTAL_MONEY_NOTAX /*金额（不含税）*/
          FROM T_VE_BU_INV_COLLECT_M M
         WHERE M.IS_ENABLE = '1'  {0}
         GROUP BY M.APPLY_DLR_ID, M.CAR_BRAND_CODE,M.INVOICE_NO) A
  LEFT JOIN T_MDM_CAR_BRAND C
    ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE", strWhere.ToString()));
                DataTable dtMajor = parser.Query(new Dictionary<string, string>());
                jret["DT_MAJOR"] = dtMajor;
                parser.Clear();
                parser.Sql(string.Format(@"
SELECT M.APPLY_DLR_ID AS APPLY_DLR_ID,
       M.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
       M.INVOICE_NO AS INVOICE_NO,
       D.CAR_CONFIG_CODE AS CAR_CONFIG_CODE /**/,
       D.PNAME AS PNAME /*车型（国标码，13位码）*/,
       SUM(D.QTY) AS QTY /*按车型汇总数量*/
  FROM T_VE_BU_INV_COLLECT_M M, T_VE_BU_INV_COLLECT_D D
 WHERE M.COLLECT_INVOICE_M_ID = D.COLLECT_INVOICE_M_ID
   AND M.IS_ENABLE = '1' {0}
 GROUP BY M.APPLY_DLR_ID,
          M.CAR_BRAND_CODE,
          M.Invoice_No,
          D.CAR_CONFIG_CODE,
          D.PNAME", strWhere.ToString()));
                DataTable dtDetail = parser.Query(new Dictionary<string, string>());
                jret["DT_DETAIL"] = dtDetail;
                return jret;
            }
            else
            {
                // Paging applies only when both page keys are present; otherwise the whole table
                // is wrapped under DT_RESULT, so both paths return a dictionary.
                if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
                {
                    return parser.QueryPage(dicData);
                }
                else
                {
                    jret = new Dictionary<string, object>();
                    // The combined statement text contains no @ parameters; dicData is passed as
                    // is.
                    jret[StaticConstant.DT_RESULT] = parser.Query(dicData);
                    return jret;
                }
            }
        }
    }
}
