/*
 * Builds and runs the Oracle query behind the other-invoicing detail report in two forms. One form
 * returns every matching row as a DataTable for export. The other returns a single page as the
 * dictionary produced by the paged helper. Both methods first write default date entries into the
 * caller's condition dictionary, then append an AND clause and a bound value for each filter key
 * that is present and non-empty, and finally hand the SQL and values to DBVairable. The two SQL
 * texts share the same joins and filters, so a change made to only one leaves the export and the
 * page out of step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 描  述：其他开票明细表
    /// </summary>
    public class DOthSalDOcDet
    {
        /// <summary>
        /// 其他开票明细表 （导出全部）
        /// </summary>
        /// <param name="dicData">条件集合</param>
        /// <returns>DataTable</returns>
        public DataTable QueryOthSalDOcDet(DbTransaction tran, IDictionary<String, String> dicData)
        {
            // Returned unchanged from the helper at the end; it stays null only if the helper
            // itself returns null.
            DataTable dataTable = null;
            // When a #-wrapped date key is absent or empty, a DateHelper default is written into
            // the caller's dictionary itself, so these entries remain after the call returns; an
            // existing non-empty value is left as it is.
            if (!dicData.ContainsKey("#S_CREATED_DATE#") || String.IsNullOrEmpty(dicData["#S_CREATED_DATE#"]))
            {
                dicData["#S_CREATED_DATE#"] = DateHelper.HandleBeginDate("");
            }
            if (!dicData.ContainsKey("#BEGIN_DATE#") || String.IsNullOrEmpty(dicData["#BEGIN_DATE#"]))
            {
                dicData["#BEGIN_DATE#"] =  DateHelper.HandleEndDate("");
            }
            if (!dicData.ContainsKey("#S_DEDUCT_DATE#") || String.IsNullOrEmpty(dicData["#S_DEDUCT_DATE#"]))
            {
                dicData["#S_DEDUCT_DATE#"] = DateHelper.HandleEndDate("");
            }
            // Holds only the filters actually applied, keyed by the same names as the @
            // placeholders appended below, so each key added here must match its placeholder text
            // exactly.
            IDictionary<String, String> dicVal = new Dictionary<String, String>();
            // The base query ends inside its WHERE clause, so each optional filter below can
            // simply append another AND condition.
            StringBuilder strSql = new StringBuilder();
            // Oracle SQL in which rownum numbers rows as they are returned; with no ORDER BY, that
            // numbering follows whatever order the database yields. B, C, D, E and G are inner
            // joins, so an invoice drops out if it lacks a dealer, sale type, sale item, status
            // lookup under type 'VE0147', or an enabled 'VE' account whose code equals
            // CAR_BRAND_CODE. Only H is an outer join via (+), so invoices without a collect
            // record stay in, with OTH_INV_COLLECT_NO and HZ_DATE null. User-id columns pass
            // through the database function F_CYVATRA_GET_EMPNAME_BY_USERID for display.
            strSql.Append(@"SELECT 
       rownum as  序号,
       G.DLR_ACCOUNT_NAME,
       B.DLR_SHORT_NAME,
       A.INV_OTH_NO,
       C.OTHER_SALE_TYPE_CN,
       D.OTH_SALE_ITEM_NAME,
       TO_CHAR(A.BEGIN_DATE, 'YYYYMMDD') || '-' ||
       TO_CHAR(A.END_DATE, 'YYYYMMDD') AS SS_DATE,
       A.INV_OTH_NUM,
       A.INV_OTH_SUM,
       E.LOOKUP_VALUE_NAME,
       A.REMARK,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CREATED_PERSON,
       TO_CHAR(A.CREATED_DATE,'YYYY/MM/DD') AS CREATED_DATE,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.BU_CHECKER) BU_CHECK_PERSON,
       TO_CHAR(A.BU_CHECK_DATE,'YYYY/MM/DD') AS BU_CHECK_DATE,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.BUSINESS_DOUBLE_PERSON) BUSINESS_DOUBLE_PERSON,
       TO_CHAR(A.BUSINESS_DOUBLE_DATE,'YYYY/MM/DD') AS BUSINESS_DOUBLE_DATE,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.FI_ADUIT_PERSON) FI_ADUIT_PERSON,
       TO_CHAR(A.FI_ADUIT_DATE,'YYYY/MM/DD') AS FI_ADUIT_DATE,
       TO_CHAR(A.END_DATE,'YYYY/MM/DD') AS END_DATE,
       H.OTH_INV_COLLECT_NO,
       TO_CHAR((SELECT F.COLLECT_INVOICE_DATE
          FROM T_VE_BU_OTH_INV_COLLECT F
         WHERE A.OTH_INV_COLLECT_ID = F.OTH_INV_COLLECT_ID),'YYYY/MM/DD') AS HZ_DATE
  FROM T_VE_BU_OTH_INV A,
       T_MDM_ORG_DLR B,
       T_VE_DB_OTHER_SALE_TYPE C,
       T_VE_DB_OTHER_SALE_ITEM D,
       T_CYVATRA_LOOKUP_VALUE E,
       (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
          FROM T_VE_DB_DLR_ACCOUNT X
         WHERE X.IS_ENABLE = '1'
           AND X.MODEL_NAME = 'VE') G,
       T_VE_BU_OTH_INV_COLLECT H
 WHERE A.IS_ENABLE = '1'
   AND A.DLR_ID = B.DLR_ID
   AND C.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
   AND D.OTH_SALE_ITEM_ID = A.INV_OTH_ITEM_ID
   AND E.LOOKUP_VALUE_CODE = A.INV_OTH_STATUS
   AND E.LOOKUP_TYPE_CODE = 'VE0147'
   AND G.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
   AND H.OTH_INV_COLLECT_ID(+) = A.OTH_INV_COLLECT_ID");
            // The pattern is bound as given, with no wildcards added, so unless the caller
            // includes % or _ the LIKE acts as an exact match. Here and in every filter below, a
            // key that is present but holds null throws on ToString.
            if (dicData.ContainsKey("INV_OTH_NO") && dicData["INV_OTH_NO"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_NO LIKE @INV_OTH_NO ");
                dicVal.Add("INV_OTH_NO", dicData["INV_OTH_NO"].ToString());
            }
            // The whole DLR_ID string goes in as one entry for the single placeholder inside IN
            // (...).
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                strSql.Append(" AND A.DLR_ID in (@DLR_ID) ");
                dicVal.Add("DLR_ID", dicData["DLR_ID"].ToString());
            }
            // Inclusive lower bound on creation time; the value must be in YYYY-MM-DD form or
            // TO_DATE fails when the query runs.
            if (dicData.ContainsKey("S_CREATED_DATE") && dicData["S_CREATED_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.CREATED_DATE>=TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD') ");
                dicVal.Add("S_CREATED_DATE", dicData["S_CREATED_DATE"].ToString());
            }
            // Adding 1 to the parsed date and using < keeps the whole end day: for an end value of
            // day D, a row created at D 23:59 passes, while one at D+1 00:00 does not.
            if (dicData.ContainsKey("E_CREATED_DATE") && dicData["E_CREATED_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.CREATED_DATE<TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1 ");
                dicVal.Add("E_CREATED_DATE", dicData["E_CREATED_DATE"].ToString());
            }
            // Same inclusive lower bound as the creation date, applied to the invoice's BEGIN_DATE
            // column.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.BEGIN_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD') ");
                dicVal.Add("BEGIN_DATE", dicData["BEGIN_DATE"].ToString());
            }
            // Whole-day upper bound on END_DATE, using the same +1 and < pattern as
            // E_CREATED_DATE.
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.END_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1 ");
                dicVal.Add("END_DATE", dicData["END_DATE"].ToString());
            }
            // Inclusive lower bound on DEDUCT_DATE in YYYY-MM-DD form.
            if (dicData.ContainsKey("S_DEDUCT_DATE") && dicData["S_DEDUCT_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.DEDUCT_DATE>=TO_DATE(@S_DEDUCT_DATE,'YYYY-MM-DD') ");
                dicVal.Add("S_DEDUCT_DATE", dicData["S_DEDUCT_DATE"].ToString());
            }
            // Whole-day upper bound on DEDUCT_DATE; combined with S_DEDUCT_DATE it selects the
            // closed range of days.
            if (dicData.ContainsKey("E_DEDUCT_DATE") && dicData["E_DEDUCT_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.DEDUCT_DATE<TO_DATE(@E_DEDUCT_DATE,'YYYY-MM-DD')+1 ");
                dicVal.Add("E_DEDUCT_DATE", dicData["E_DEDUCT_DATE"].ToString());
            }
            // Exact match on sale type id, compared with the same column that the join to C uses.
            if (dicData.ContainsKey("INV_OTH_TYPE_ID") && dicData["INV_OTH_TYPE_ID"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_TYPE_ID=@INV_OTH_TYPE_ID ");
                dicVal.Add("INV_OTH_TYPE_ID", dicData["INV_OTH_TYPE_ID"].ToString());
            }
            // As with DLR_ID, the whole string is bound to one placeholder inside IN (...).
            if (dicData.ContainsKey("INV_OTH_ITEM_ID") && dicData["INV_OTH_ITEM_ID"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_ITEM_ID in (@INV_OTH_ITEM_ID) ");
                dicVal.Add("INV_OTH_ITEM_ID", dicData["INV_OTH_ITEM_ID"].ToString());
            }
            // Exact match on the status code; the same column also picks the display name from
            // lookup E.
            if (dicData.ContainsKey("INV_OTH_STATUS") && dicData["INV_OTH_STATUS"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_STATUS=@INV_OTH_STATUS ");
                dicVal.Add("INV_OTH_STATUS", dicData["INV_OTH_STATUS"].ToString());
            }
            // Narrows to one account code; since G is joined on this column, only codes with an
            // enabled 'VE' account can return rows.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString() != "")
            {
                strSql.Append(" AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                dicVal.Add("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"].ToString());
            }
            // UNIQUE_FLAG must be present in dicData or the indexer throws KeyNotFoundException
            // before any query runs.
            dataTable = DBVairable.QueryDataByVairable(strSql.ToString(), dicVal, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dataTable; 
        }
        /// <summary>
        /// 其他开票明细表 （页面数据查询）
        /// </summary>
        /// <param name="dicData">条件集合</param>
        /// <returns>分页结果集合</returns>
        public IDictionary<String, object> QueryOthSalDOcDetPage(DbTransaction tran, IDictionary<String, String> dicData)
        {
            DataTable dataTable = null;
             // Fills the same caller-visible default entries as the export method, under the same
             // conditions.
             if (!dicData.ContainsKey("#S_CREATED_DATE#") || String.IsNullOrEmpty(dicData["#S_CREATED_DATE#"]))
            {
                dicData["#S_CREATED_DATE#"] = DateHelper.HandleBeginDate("");
            }
            if (!dicData.ContainsKey("#BEGIN_DATE#") || String.IsNullOrEmpty(dicData["#BEGIN_DATE#"]))
            {
                dicData["#BEGIN_DATE#"] =  DateHelper.HandleEndDate("");
            }
            if (!dicData.ContainsKey("#S_DEDUCT_DATE#") || String.IsNullOrEmpty(dicData["#S_DEDUCT_DATE#"]))
            {
                dicData["#S_DEDUCT_DATE#"] = DateHelper.HandleEndDate("");
            }

            // Filters are collected as Parameter objects here, because QueryPageDataByVairable
            // takes them as a list rather than a dictionary; each parameterName must match its @
            // placeholder.
            List<Parameter> parameters = new List<Parameter>();
            StringBuilder strSql = new StringBuilder();
            // Joins and filters match the export query. The only difference in the select list is
            // that G.DLR_ACCOUNT_NAME comes last here instead of second, so column positions
            // differ between page results and the export.
            strSql.Append(@"SELECT 
       rownum as 序号,
       B.DLR_SHORT_NAME,
       A.INV_OTH_NO,
       C.OTHER_SALE_TYPE_CN,
       D.OTH_SALE_ITEM_NAME,
       TO_CHAR(A.BEGIN_DATE, 'YYYYMMDD') || '-' ||
       TO_CHAR(A.END_DATE, 'YYYYMMDD') AS SS_DATE,
       A.INV_OTH_NUM,
       A.INV_OTH_SUM,
       E.LOOKUP_VALUE_NAME,
       A.REMARK,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CREATED_PERSON,
       TO_CHAR(A.CREATED_DATE,'YYYY/MM/DD') AS CREATED_DATE ,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.BU_CHECKER) BU_CHECK_PERSON,
       TO_CHAR(A.BU_CHECK_DATE,'YYYY/MM/DD') AS BU_CHECK_DATE,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.BUSINESS_DOUBLE_PERSON) BUSINESS_DOUBLE_PERSON,
       TO_CHAR(A.BUSINESS_DOUBLE_DATE,'YYYY/MM/DD') AS BUSINESS_DOUBLE_DATE,
       F_CYVATRA_GET_EMPNAME_BY_USERID(A.FI_ADUIT_PERSON) FI_ADUIT_PERSON,
       TO_CHAR(A.FI_ADUIT_DATE,'YYYY/MM/DD') AS FI_ADUIT_DATE,
       TO_CHAR(A.END_DATE,'YYYY/MM/DD') AS END_DATE,
       H.OTH_INV_COLLECT_NO,
       TO_CHAR((SELECT F.COLLECT_INVOICE_DATE
          FROM T_VE_BU_OTH_INV_COLLECT F
         WHERE A.OTH_INV_COLLECT_ID = F.OTH_INV_COLLECT_ID),'YYYY/MM/DD') AS HZ_DATE,
       G.DLR_ACCOUNT_NAME
  FROM T_VE_BU_OTH_INV A,
       T_MDM_ORG_DLR B,
       T_VE_DB_OTHER_SALE_TYPE C,
       T_VE_DB_OTHER_SALE_ITEM D,
       T_CYVATRA_LOOKUP_VALUE E,
       (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
          FROM T_VE_DB_DLR_ACCOUNT X
         WHERE X.IS_ENABLE = '1'
           AND X.MODEL_NAME = 'VE') G,
       T_VE_BU_OTH_INV_COLLECT H
 WHERE A.IS_ENABLE = '1'
   AND A.DLR_ID = B.DLR_ID
   AND C.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
   AND D.OTH_SALE_ITEM_ID = A.INV_OTH_ITEM_ID
   AND E.LOOKUP_VALUE_CODE = A.INV_OTH_STATUS
   AND E.LOOKUP_TYPE_CODE = 'VE0147'
   AND G.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
   AND H.OTH_INV_COLLECT_ID(+) = A.OTH_INV_COLLECT_ID");
            // Bound as given with no wildcards added, so unless the caller includes them this acts
            // as an exact match.
            if (dicData.ContainsKey("INV_OTH_NO") && dicData["INV_OTH_NO"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_NO LIKE @INV_OTH_NO ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "INV_OTH_NO";
                paramt.parameterValue = dicData["INV_OTH_NO"].ToString();
                parameters.Add(paramt);
            }

            // The whole DLR_ID string becomes one Parameter for the single placeholder inside IN
            // (...).
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                strSql.Append(" AND A.DLR_ID in (@DLR_ID) ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "DLR_ID";
                paramt.parameterValue = dicData["DLR_ID"].ToString();
                parameters.Add(paramt);
            }
            
            // Inclusive lower bound on creation time, expecting YYYY-MM-DD text.
            if (dicData.ContainsKey("S_CREATED_DATE") && dicData["S_CREATED_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.CREATED_DATE>=TO_DATE(@S_CREATED_DATE,'YYYY-MM-DD') ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "S_CREATED_DATE";
                paramt.parameterValue = dicData["S_CREATED_DATE"].ToString();
                parameters.Add(paramt);
            }
            // Whole-day upper bound: TO_DATE(...)+1 with < keeps every row created on the given
            // day.
            if (dicData.ContainsKey("E_CREATED_DATE") && dicData["E_CREATED_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.CREATED_DATE<TO_DATE(@E_CREATED_DATE,'YYYY-MM-DD')+1 ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "E_CREATED_DATE";
                paramt.parameterValue = dicData["E_CREATED_DATE"].ToString();
                parameters.Add(paramt);
            }
            // Inclusive lower bound on BEGIN_DATE.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.BEGIN_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD') ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "BEGIN_DATE";
                paramt.parameterValue = dicData["BEGIN_DATE"].ToString();
                parameters.Add(paramt);
            }
            // Whole-day upper bound on END_DATE, using the same +1 pattern.
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.END_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1 ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "END_DATE";
                paramt.parameterValue = dicData["END_DATE"].ToString();
                parameters.Add(paramt);
            }

            // Inclusive lower bound on DEDUCT_DATE.
            if (dicData.ContainsKey("S_DEDUCT_DATE") && dicData["S_DEDUCT_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.DEDUCT_DATE>=TO_DATE(@S_DEDUCT_DATE,'YYYY-MM-DD') ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "S_DEDUCT_DATE";
                paramt.parameterValue = dicData["S_DEDUCT_DATE"].ToString();
                parameters.Add(paramt);
            }
            // Whole-day upper bound on DEDUCT_DATE.
            if (dicData.ContainsKey("E_DEDUCT_DATE") && dicData["E_DEDUCT_DATE"].ToString() != "")
            {
                strSql.Append(" AND A.DEDUCT_DATE<TO_DATE(@E_DEDUCT_DATE,'YYYY-MM-DD')+1 ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "E_DEDUCT_DATE";
                paramt.parameterValue = dicData["E_DEDUCT_DATE"].ToString();
                parameters.Add(paramt);
            }
            // Exact match on sale type id.
            if (dicData.ContainsKey("INV_OTH_TYPE_ID") && dicData["INV_OTH_TYPE_ID"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_TYPE_ID=@INV_OTH_TYPE_ID ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "INV_OTH_TYPE_ID";
                paramt.parameterValue = dicData["INV_OTH_TYPE_ID"].ToString();
                parameters.Add(paramt);
            }
            // The whole string is bound to one placeholder inside IN (...), as with DLR_ID.
            if (dicData.ContainsKey("INV_OTH_ITEM_ID") && dicData["INV_OTH_ITEM_ID"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_ITEM_ID in (@INV_OTH_ITEM_ID) ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "INV_OTH_ITEM_ID";
                paramt.parameterValue = dicData["INV_OTH_ITEM_ID"].ToString();
                parameters.Add(paramt);
            }
            // Exact match on the status code that also drives lookup E.
            if (dicData.ContainsKey("INV_OTH_STATUS") && dicData["INV_OTH_STATUS"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_STATUS=@INV_OTH_STATUS ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "INV_OTH_STATUS";
                paramt.parameterValue = dicData["INV_OTH_STATUS"].ToString();
                parameters.Add(paramt);
            }

            // Exact match on the account code that links to G.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString() != "")
            {
                strSql.Append(" AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                Parameter paramt = new Parameter();
                paramt.parameterName = "CAR_BRAND_CODE";
                paramt.parameterValue = dicData["CAR_BRAND_CODE"].ToString();
                parameters.Add(paramt);
            }
            // PAGE_NO and PAGE_NUM must both be present and hold integer text, or this throws
            // KeyNotFoundException or FormatException; UNIQUE_FLAG must also be present. The
            // helper's dictionary is returned unchanged.
            return DBVairable.QueryPageDataByVairable(strSql.ToString(), int.Parse(dicData[StaticConstant.PAGE_NO]), parameters, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null, int.Parse(dicData[StaticConstant.PAGE_NUM]));
           
        }
       
    }
}
