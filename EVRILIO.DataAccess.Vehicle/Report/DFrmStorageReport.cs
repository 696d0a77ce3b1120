/*
 * Builds Oracle report queries over dealer account records for the VE and PA models and runs them
 * through EVRILIO.Tools.SqlQueryParser. Each public method embeds a fixed SELECT as an inline view
 * T. It then appends AND filters chosen from the keys present in the incoming string dictionary.
 * Finally it either runs a paged query or stores a plain query result in a new dictionary under
 * the DT_RESULT key. The two methods share no state and each call creates its own parser, so the
 * only ordering rule is that the base SQL goes in before any filter.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 报表数据访问类DFrmStorageReport。
    /// </summary>
    public class DFrmStorageReport
    {
        /// <summary>
        /// 查询经销商到款记录数据源
        /// </summary>
        /// <param name="dicData">参数字典</param>
        /// <returns>动态数据集</returns>
        public IDictionary<string, object> QueryFrmDlrDailyIncome(IDictionary<string, string> dicData)
        {
            // Three UNION ALL branches: posted records from T_VE_BU_DLR_ACCOUNT_R_INFO, draft
            // records from T_VE_BU_DLR_ACCOUNT_R_DRAFT, and discount log rows from
            // T_VE_BU_DLR_ACCOUNT_R_LOG. UNION ALL matches columns by position, so any column
            // added, removed or reordered must change all three branches the same way. The first
            // two branches drop audit statuses '1' and '3'. The third instead requires R.TREE_TYPE
            // = '1', an enabled row and one of three discount business types, and it reports a
            // constant AUDIT_STATUS of '9'. string.Format gets no arguments here, so a literal
            // brace in this SQL would make it throw.
            string sqlUnion = string.Format(@"
SELECT F_MDM_GET_CARBRAND_BY_CODE(R.CAR_BRAND_CODE) BRAND_NAME,
       R.AREA_NAME,
       F.CAR_BRAND_CODE,
       R.DLR_ID,
       F.LINK_ORDER_ID,
       R.BIG_AREA_NAME,
       R.SMALL_AREA_NAME,
       R.PROVINCE_NAME,
       R.CITY_NAME,
       R.DLR_CODE,
       R.DLR_SHORT_NAME,
       F.PURCASH_TYPE_ID,
       (SELECT P.PURCASH_TYPE_NAME /*资金类型名称*/
          FROM T_VE_DB_PURCASH_TYPE P
         WHERE 1 = 1
           AND P.PURCASH_TYPE_ID = F.PURCASH_TYPE_ID
        UNION
        SELECT E.LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME /*值名称*/
          FROM T_CYVATRA_LOOKUP_VALUE E
         WHERE LOOKUP_TYPE_CODE = 'VE0173'
           AND E.LOOKUP_VALUE_CODE = F.PURCASH_TYPE_ID
           AND E.LOOKUP_VALUE_CODE = F.PURCASH_TYPE_ID
           AND IS_ENABLE = '1') ASPURCASH_TYPE_NAME,
       (SELECT CB.CASH_BILL_NO
          FROM T_VE_FI_FINANCE_CASH_BILL CB
         WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_INFO_ID
           AND ROWNUM = 1) CASH_BILL_NO /*收款单编号*/,
       F.TRAN_AMOUNT,
       F.BUSINESS_TYPE,
       DECODE(F.BUSINESS_TYPE,
              'EC',
              '到款',
              'AI',
              '到款',
              CYVATRA.F_DB_GETLOOKVALUE('VE0137', F.BUSINESS_TYPE, '')) BUSINESS_TYPE_NAME,
       F.BUSINESS_CLASS,
       CYVATRA.f_db_getlookvalue('VE0138', F.BUSINESS_CLASS, '') BUSINESS_CLASS_CN,
       F.AUDIT_STATUS,
       DECODE((SELECT CB.GATHER_BILL_NO
                FROM T_VE_FI_FINANCE_CASH_BILL CB
               WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_INFO_ID
                 AND ROWNUM = 1),
              '',
              F_DB_GETLOOKVALUE('VE0141', F.AUDIT_STATUS, ''),
              '汇总') AUDIT_STATUS_NAME,
       F.PV_BANK,
       
       F.PV_ACCOUNT,
       
       F.REMARK || DECODE(F.BUSINESS_CLASS,'35','['||F_CYVATRA_GET_EMPNAME_BY_USERID(F.CREATOR)||']', '36','['||F_CYVATRA_GET_EMPNAME_BY_USERID(F.CREATOR)||']','') AS REMARK,
       F.REMARK || DECODE(F.BUSINESS_CLASS,'35','['||F_CYVATRA_GET_EMPNAME_BY_USERID(F.CREATOR)||']', '36','['||F_CYVATRA_GET_EMPNAME_BY_USERID(F.CREATOR)||']','') AS REMARK1,
       F.AUDIT_DATE AS AUDIT_DATE,
       F.BUSINESS_DATE AS BUSINESS_DATE,
       NULL OUT_TICKET_DATE,
       NULL END_TICKET_DATE,
       '' TICKET_NO,
       
       (SELECT CB.SEND_TIME
          FROM T_VE_FI_FINANCE_CASH_BILL CB
         WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_INFO_ID
           AND ROWNUM = 1) SEND_TIME,
       DECODE(F.CAR_BRAND_CODE,
              '　',
              '公用账户',
              (SELECT DLR_ACCOUNT_NAME
                 FROM T_VE_DB_DLR_ACCOUNT DA
                WHERE DA.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
                  AND DA.MODEL_NAME = 'VE')) DLR_ACCOUNT_NAME, /*账户*/
       (select LV.LOOKUP_VALUE_NAME
          from T_VE_DB_DLR_RELATION DR, T_CYVATRA_LOOKUP_VALUE LV
         where DR.DLR_ID = R.Dlr_Id
           and lv.lookup_type_code = 'VE0133'
           and LV.LOOKUP_VALUE_CODE = DR.Relate_Code
           and LV.Is_Enable = '1'
           and DR.Is_Enable = '1') DLR_TYPE_CN,
       DECODE(F.BUSINESS_TYPE,
              '10',
              '手工输入',
              '20',
              '手工输入',
              '30',
              '手工输入',
              '40',
              '手工输入',
              '50',
              '手工输入',
              '60',
              '手工输入',
              'AI',
              '自动上账',
              'EC',
              '手工上账',
              'AT',
              '大客户上账',
              
              '其它') Pay_way_CN,
       '' CREDIT_CODE,
       '' CREDIT_TIME_LIMIT
  FROM V_CYVATRA_DLR_ORG_VE R, T_VE_BU_DLR_ACCOUNT_R_INFO F
 WHERE R.DLR_ID = F.DLR_ID
   AND F.AUDIT_STATUS NOT IN ('1', '3')
   AND F.MODEL_NAME = 'VE'
UNION ALL
SELECT F_MDM_GET_CARBRAND_BY_CODE(R.CAR_BRAND_CODE) BRAND_NAME,
       R.AREA_NAME,
       F.Car_Brand_Code,
       R.DLR_ID,
       F.LINK_ORDER_ID,
       R.BIG_AREA_NAME,
       R.SMALL_AREA_NAME,
       R.PROVINCE_NAME,
       R.CITY_NAME,
       R.DLR_CODE,
       R.DLR_SHORT_NAME,
       F.PURCASH_TYPE_ID,
       (SELECT P.PURCASH_TYPE_NAME
          FROM T_VE_DB_PURCASH_TYPE P
         WHERE P.PURCASH_TYPE_ID = F.PURCASH_TYPE_ID
        UNION
        SELECT E.LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME /*值名称*/
          FROM T_CYVATRA_LOOKUP_VALUE E
         WHERE LOOKUP_TYPE_CODE = 'VE0173'
           AND E.LOOKUP_VALUE_CODE = F.PURCASH_TYPE_ID
           AND IS_ENABLE = '1') ASPURCASH_TYPE_NAME,
       (SELECT CB.CASH_BILL_NO
          FROM T_VE_FI_FINANCE_CASH_BILL CB
         WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_DRAFT_ID
           AND ROWNUM = 1) CASH_BILL_NO /*收款单编号*/,
       F.TRAN_AMOUNT,
       F.BUSINESS_TYPE,
       DECODE(F.BUSINESS_TYPE,
              'EC',
              '到款',
              'AI',
              '到款',
              CYVATRA.F_DB_GETLOOKVALUE('VE0137', F.BUSINESS_TYPE, '')) BUSINESS_TYPE_NAME,
       F.BUSINESS_CLASS,
       DECODE(F.BUSINESS_CLASS,
              'P4',
              '银行承兑汇票',
              CYVATRA.f_db_getlookvalue('VE0138', F.BUSINESS_CLASS, '')) BUSINESS_CLASS_CN,
       F.AUDIT_STATUS,
       DECODE((SELECT CB.GATHER_BILL_NO
                FROM T_VE_FI_FINANCE_CASH_BILL CB
               WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_DRAFT_ID
                 AND ROWNUM = 1),
              '',
              F_DB_GETLOOKVALUE('VE0141', F.AUDIT_STATUS, ''),
              '汇总') AUDIT_STATUS_NAME,
       F.PV_BANK,
       
       F.PV_ACCOUNT,
       
       F.REMARK,
       F.OUT_TICKET_BANK REMARK1,
       F.AUDIT_DATE AS AUDIT_DATE,
       F.BUSINESS_DATE AS BUSINESS_DATE,
       TO_CHAR(F.OUT_TICKET_DATE, 'YYYY-MM-DD') OUT_TICKET_DATE,
       TO_CHAR(F.END_TICKET_DATE, 'YYYY-MM-DD') END_TICKET_DATE,
       F.TICKET_NO,
       
       (SELECT CB.SEND_TIME
          FROM T_VE_FI_FINANCE_CASH_BILL CB
         WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_DRAFT_ID
           AND ROWNUM = 1) SEND_TIME,
       DECODE(F.CAR_BRAND_CODE,
              '　',
              '公用账户',
              (SELECT DLR_ACCOUNT_NAME
                 FROM T_VE_DB_DLR_ACCOUNT DA
                WHERE DA.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
                  AND DA.MODEL_NAME = 'VE')) DLR_ACCOUNT_NAME, /*账户*/
       (select LV.LOOKUP_VALUE_NAME
          from T_VE_DB_DLR_RELATION DR, T_CYVATRA_LOOKUP_VALUE LV
         where DR.DLR_ID = R.Dlr_Id
           and lv.lookup_type_code = 'VE0133'
           and LV.LOOKUP_VALUE_CODE = DR.Relate_Code
           and LV.Is_Enable = '1'
           and DR.Is_Enable = '1') DLR_TYPE_CN,
       DECODE(F.BUSINESS_TYPE,
              '10',
              '手工输入',
              'AI',
              '自动上账',
              'EC',
              '手工上账',
              'AT',
              '大客户上账',
              '其它') Pay_way_CN,
       '' CREDIT_CODE,
       '' CREDIT_TIME_LIMIT
  FROM V_CYVATRA_DLR_ORG_VE R, T_VE_BU_DLR_ACCOUNT_R_DRAFT F
 WHERE R.DLR_ID = F.DLR_ID
   AND F.AUDIT_STATUS NOT IN ('1', '3')
   AND F.MODEL_NAME = 'VE'
UNION ALL
SELECT F_MDM_GET_CARBRAND_BY_CODE(R.CAR_BRAND_CODE) BRAND_NAME,
       R.AREA_NAME,
       F.Car_Brand_Code,
       R.DLR_ID,
       F.LINK_ORDER_ID,
       R.BIG_AREA_NAME,
       R.SMALL_AREA_NAME,
       R.PROVINCE_NAME,
       R.CITY_NAME,
       R.DLR_CODE,
       R.DLR_SHORT_NAME,
       F.PURCASH_TYPE_ID,
       (SELECT P.PURCASH_TYPE_NAME
          FROM T_VE_DB_PURCASH_TYPE P
         WHERE P.PURCASH_TYPE_ID = F.PURCASH_TYPE_ID
        UNION
        SELECT E.LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME /*值名称*/
          FROM T_CYVATRA_LOOKUP_VALUE E
         WHERE LOOKUP_TYPE_CODE = 'VE0173'
           AND E.LOOKUP_VALUE_CODE = F.PURCASH_TYPE_ID
           AND IS_ENABLE = '1') ASPURCASH_TYPE_NAME,
       (SELECT DR.DISCOUNT_ORDER_CODE
          FROM T_CYVATRA_BU_DISCOUNT_ORDER DR
         WHERE DR.DISCOUNT_ORDER_ID = F.LINK_ORDER_ID
           AND ROWNUM = 1) CASH_BILL_NO /*折扣单编号*/,
       F.TRAN_AMOUNT,
      CASE WHEN F.BUSINESS_TYPE IN ('IN_CADD', 'CADD_8', 'CADD') THEN 'INCADD' ELSE F.BUSINESS_TYPE END AS BUSINESS_TYPE,
       DECODE(F.BUSINESS_TYPE,
              'IN_CADD',
              '折扣',
              'CADD_8',
              '折扣',
              'CADD',
              '折扣',
              F.BUSINESS_TYPE) BUSINESS_TYPE_NAME,
       F.BUSINESS_TYPE AS BUSINESS_CLASS,
       DECODE(F.BUSINESS_TYPE,
              'IN_CADD',
              '折扣汇总',
              'CADD_8',
              '折扣上账',
              'CADD',
              '折扣上账撤销',
              F.BUSINESS_TYPE) BUSINESS_CLASS_CN,
       '9' AUDIT_STATUS,
       '返回凭证' AUDIT_STATUS_NAME,
       '' PV_BANK,
       '' PV_ACCOUNT,
       F.REMARK,
       F.REMARK AS REMARK1,
       F.BUSINESS_DATE AUDIT_DATE,
       F.BUSINESS_DATE AS BUSINESS_DATE,
       NULL OUT_TICKET_DATE,
       NULL END_TICKET_DATE,
       '' TICKET_NO,
       NULL SEND_TIME,
       DECODE(F.CAR_BRAND_CODE,
              '　',
              '公用账户',
              (SELECT DLR_ACCOUNT_NAME
                 FROM T_VE_DB_DLR_ACCOUNT DA
                WHERE DA.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
                  AND DA.MODEL_NAME = 'VE')) DLR_ACCOUNT_NAME, /*账户*/
       (select LV.LOOKUP_VALUE_NAME
          from T_VE_DB_DLR_RELATION DR, T_CYVATRA_LOOKUP_VALUE LV
         where DR.DLR_ID = R.Dlr_Id
           and lv.lookup_type_code = 'VE0133'
           and LV.LOOKUP_VALUE_CODE = DR.Relate_Code
           and LV.Is_Enable = '1'
           and DR.Is_Enable = '1') DLR_TYPE_CN,
       '其它' Pay_way_CN,
       '' CREDIT_CODE,
       '' CREDIT_TIME_LIMIT
  FROM V_CYVATRA_DLR_ORG_VE R, T_VE_BU_DLR_ACCOUNT_R_LOG F
 WHERE R.TREE_TYPE = '1'
   AND R.DLR_ID = F.DLR_ID
   AND F.IS_ENABLE = '1'
   AND F.MODEL_NAME = 'VE'
   AND F.BUSINESS_TYPE IN ('IN_CADD', 'CADD_8', 'CADD')

                        ");

            // A fresh parser per call, so SQL fragments and conditions from one request never
            // carry into another.
            EVRILIO.Tools.SqlQueryParser sqlQueryParser = new EVRILIO.Tools.SqlQueryParser();
            // Wrapping the union as T lets every filter below start with AND and refer to derived
            // aliases such as PAY_WAY_CN and the remapped BUSINESS_TYPE, not only to raw table
            // columns.
            sqlQueryParser.Sql("SELECT * FROM (" + sqlUnion + ") T WHERE 1=1 ");
            // The filter is added only when the key exists and its value is non-empty; a missing
            // or empty DLR_ID means all dealers.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // StringHelper builds the whole condition on T.DLR_ID from the raw DLR_ID string,
                // and its result is appended as is.
                sqlQueryParser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "T.DLR_ID", 600));
            }
            //账户
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                sqlQueryParser.Sql(string.Format(" AND T.CAR_BRAND_CODE in ('{0}','　')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //审核状态
            sqlQueryParser.Condition("AUDIT_STATUS", " AND T.AUDIT_STATUS = @AUDIT_STATUS ", EVRILIO.Tools.DbDataType.CHAR);
            //当条件为10时，除折扣外的
            if (dicData.ContainsKey("BUSINESS_TYPE") && !string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            {
                // Only the exact string "10" triggers the grouped filter; any other non-empty
                // value is matched as a single business type.
                if (dicData["BUSINESS_TYPE"] == "10")
                {
                    // "10" widens to four codes, so discount rows, whose BUSINESS_TYPE is remapped
                    // to INCADD in the third branch, are left out, as are codes 20 to 60.
                    sqlQueryParser.Sql(" AND T.BUSINESS_TYPE IN ('10','AI','EC','AT') ");
                }
                else
                {
                    // Matches T.BUSINESS_TYPE after the CASE remapping, so passing INCADD selects
                    // all three discount log types together.
                    sqlQueryParser.Condition("BUSINESS_TYPE", " AND T.BUSINESS_TYPE = @BUSINESS_TYPE ", EVRILIO.Tools.DbDataType.CHAR);
                }
            }
            // PAY_WAY filters on the Chinese label built by the Pay_way_CN DECODE (Oracle folds
            // the unquoted alias to PAY_WAY_CN), not on a code.
            if (dicData.ContainsKey("PAY_WAY") && !string.IsNullOrEmpty(dicData["PAY_WAY"]))
            {
                // LIKE is used with the value as given, so any wildcard has to come from the
                // caller; without one it acts as an equality match.
                sqlQueryParser.Condition("PAY_WAY", " AND T.PAY_WAY_CN LIKE @PAY_WAY ", EVRILIO.Tools.DbDataType.CHAR);//支付类型
            }
            //业务类型
            sqlQueryParser.Condition("BUSINESS_CLASS", " AND T.BUSINESS_CLASS = @BUSINESS_CLASS ", EVRILIO.Tools.DbDataType.CHAR);

            // Parameterised bank match keyed by PV_BANK_CN; if PV_BANK is also supplied further
            // down, a row must satisfy both.
            sqlQueryParser.Condition("PV_BANK_CN", " AND T.PV_BANK = @PV_BANK_CN ", EVRILIO.Tools.DbDataType.CHAR);//打款银行
            //入账日期
            sqlQueryParser.Condition("BUSINESS_DATE_MIN", " AND T.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN,'YYYY-MM-DD') ", EVRILIO.Tools.DbDataType.CHAR);
            // The upper bound is exclusive at the start of the next day. A max of day D keeps rows
            // with a business date anywhere inside day D, including times after midnight, but none
            // from day D+1.
            sqlQueryParser.Condition("BUSINESS_DATE_MAX", " AND T.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX,'YYYY-MM-DD') + 1 ", EVRILIO.Tools.DbDataType.CHAR);
            //审核日期
            sqlQueryParser.Condition("AUDIT_DATE_MIN", " AND T.AUDIT_DATE >= TO_DATE(@AUDIT_DATE_MIN,'YYYY-MM-DD') ", EVRILIO.Tools.DbDataType.CHAR);
            // Same inclusive-day rule for audit dates. In the discount branch AUDIT_DATE is copied
            // from BUSINESS_DATE, so for those rows this acts on the business date.
            sqlQueryParser.Condition("AUDIT_DATE_MAX", " AND T.AUDIT_DATE < TO_DATE(@AUDIT_DATE_MAX,'YYYY-MM-DD') + 1 ", EVRILIO.Tools.DbDataType.CHAR);
            //新增快捷功能 打款银行快速查询
            if (dicData.ContainsKey("PV_BANK") && !string.IsNullOrEmpty(dicData["PV_BANK"]))
            {
                // The value is trimmed and each single quote is doubled before being placed inside
                // a string literal, so an input of "A'B " becomes T.PV_BANK='A''B'.
                sqlQueryParser.Sql(" AND T.PV_BANK='" + dicData["PV_BANK"].Trim().Replace("'", "''") + "'");
            }

            //新增快捷功能 经销商类型快速查询
            if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]))
            {
                // After trimming, "1" selects dealers that have an enabled relation row with
                // RELATE_CODE '1' (the code comment calls it the general account). Any other
                // non-empty value selects dealers without one.
                if (dicData["DLR_TYPE"].Trim() == "1")//总账户
                {
                    // EXISTS keeps a dealer's rows when at least one enabled relation with code
                    // '1' exists, no matter how many such rows there are.
                    sqlQueryParser.Sql(
                        @" AND EXISTS (SELECT 1
                              FROM T_VE_DB_DLR_RELATION DR
                             WHERE DR.DLR_ID = T.DLR_ID
                               AND DR.IS_ENABLE = '1'
                               AND DR.RELATE_CODE = '1')");
                }
                else
                {
                    // Exact complement of the EXISTS branch, so "1" and any other value together
                    // split the dealers into two disjoint sets.
                    sqlQueryParser.Sql(
                        @" AND NOT EXISTS (SELECT 1
                              FROM T_VE_DB_DLR_RELATION DR
                             WHERE DR.DLR_ID = T.DLR_ID
                               AND DR.IS_ENABLE = '1'
                               AND DR.RELATE_CODE = '1')");
                }
            }
            //判断页码
            IDictionary<string, object> dicResult = null;
            // Paging is chosen only by the presence of both PAGE_NO and PAGE_NUM keys; their
            // values are not checked here, and the whole dictionary is handed to the parser.
            if (dicData.ContainsKey(EVRILIO.Tools.StaticConstant.PAGE_NO) && dicData.ContainsKey(EVRILIO.Tools.StaticConstant.PAGE_NUM))
            {
                //有页码进行分页查询
                dicResult = sqlQueryParser.QueryPage(dicData);
            }
            else
            {
                // Without paging the result dictionary is built here and holds just the query
                // result under DT_RESULT, so callers read that key in both modes.
                dicResult = new Dictionary<string, object>();
                dicResult[EVRILIO.Tools.StaticConstant.DT_RESULT] = sqlQueryParser.Query(dicData);
            }
            return dicResult;
        }

        /// <summary>
        /// 查询经销商到款记录数据源(PA)
        /// </summary>
        /// <param name="dicData">参数字典</param>
        /// <returns>动态数据集</returns>
        public IDictionary<string, object> QueryFrmDlrDailyIncomePA(IDictionary<string, string> dicData)
        {
            // Single SELECT for the PA model with the same leading column order as the VE union.
            // It differs in several ways: purchase type names come only from types with
            // ACCOUNT_MARK = '1', and labels come from the PA0032 and PA0036 lookups, with P4
            // shown as 手工上账. AUDIT_DATE is returned as 'YYYY-MM-DD' text, there is no REMARK1, and
            // account names use MODEL_NAME 'PA'.
            string sqlUnion = string.Format(@"SELECT F_MDM_GET_CARBRAND_BY_CODE(R.CAR_BRAND_CODE) BRAND_NAME, R.AREA_NAME,
       F.CAR_BRAND_CODE,
       R.DLR_ID,
       F.LINK_ORDER_ID,
       R.BIG_AREA_NAME,
       R.SMALL_AREA_NAME,
       R.PROVINCE_NAME,
       R.CITY_NAME,
       R.DLR_CODE,
       R.DLR_SHORT_NAME,
       F.PURCASH_TYPE_ID,
       (SELECT P.PURCASH_TYPE_NAME /*资金类型名称*/
          FROM T_VE_DB_PURCASH_TYPE P
         WHERE 1 = 1
           AND ACCOUNT_MARK = '1'
           AND P.PURCASH_TYPE_ID = F.PURCASH_TYPE_ID
        UNION
        SELECT E.LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME /*值名称*/
          FROM T_CYVATRA_LOOKUP_VALUE E
         WHERE LOOKUP_TYPE_CODE = 'VE0173'
           AND E.LOOKUP_VALUE_CODE = F.PURCASH_TYPE_ID
           AND E.LOOKUP_VALUE_CODE = F.PURCASH_TYPE_ID
           AND IS_ENABLE = '1') ASPURCASH_TYPE_NAME,
       (SELECT CB.CASH_BILL_NO
          FROM T_VE_FI_FINANCE_CASH_BILL CB
         WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_INFO_ID
           AND ROWNUM = 1) CASH_BILL_NO /*收款单编号*/,
       F.TRAN_AMOUNT,
        F.BUSINESS_TYPE,
                          DECODE(F.BUSINESS_TYPE,'EC','到款','AI','到款', CYVATRA.F_DB_GETLOOKVALUE('PA0032', F.BUSINESS_TYPE, '')) BUSINESS_TYPE_NAME,
               F.BUSINESS_CLASS,
             DECODE(F.BUSINESS_CLASS,'P4','手工上账', CYVATRA.f_db_getlookvalue('PA0036', F.BUSINESS_CLASS, '')) BUSINESS_CLASS_CN,
       F.AUDIT_STATUS,
       F_DB_GETLOOKVALUE('VE0141', F.AUDIT_STATUS, '') AUDIT_STATUS_NAME,
       F.PV_BANK,
       
       F.PV_ACCOUNT,
       
       F.REMARK,
       TO_CHAR(F.AUDIT_DATE, 'YYYY-MM-DD') AUDIT_DATE,
       F.BUSINESS_DATE AS BUSINESS_DATE,
       NULL OUT_TICKET_DATE,
       NULL END_TICKET_DATE,
       '' TICKET_NO,
       
       (SELECT CB.SEND_TIME
          FROM T_VE_FI_FINANCE_CASH_BILL CB
         WHERE CB.LINK_ORDER_ID = F.DLR_ACCOUNT_R_INFO_ID
           AND ROWNUM = 1) SEND_TIME,
       (SELECT DLR_ACCOUNT_NAME
          FROM T_VE_DB_DLR_ACCOUNT DA
         WHERE DA.DLR_ACCOUNT_CODE = F.CAR_BRAND_CODE
           AND DA.MODEL_NAME = 'PA') DLR_ACCOUNT_NAME, /*账户*/
       (SELECT LV.LOOKUP_VALUE_NAME
          FROM T_VE_DB_DLR_RELATION DR, T_CYVATRA_LOOKUP_VALUE LV
         WHERE DR.DLR_ID = R.DLR_ID
           AND LV.LOOKUP_TYPE_CODE = 'VE0133'
           AND LV.LOOKUP_VALUE_CODE = DR.RELATE_CODE
           AND LV.IS_ENABLE = '1'
           AND DR.IS_ENABLE = '1') DLR_TYPE_CN,
       DECODE(F.BUSINESS_TYPE,
              '10',
              '手工输入',
              '20',
              '手工输入',
              '30',
              '手工输入',
              '40',
              '手工输入',
              '50',
              '手工输入',
              '60',
              '手工输入',
              'AI',
              '自动上账',
              'EC',
              '手工上账',
              'AT',
              '大客户上账',
              
              '其它') PAY_WAY_CN,
       '' CREDIT_CODE,
       '' CREDIT_TIME_LIMIT
  FROM V_CYVATRA_DLR_ORG_PA R, T_VE_BU_DLR_ACCOUNT_R_INFO F
 WHERE R.DLR_ID = F.DLR_ID
   AND F.AUDIT_STATUS NOT IN ('1', '3')
   AND F.MODEL_NAME = 'PA' ");

            // Same flow as the VE query: a new parser, the base view T, then filters appended in
            // order.
            EVRILIO.Tools.SqlQueryParser sqlQueryParser = new EVRILIO.Tools.SqlQueryParser();
            // As above, the WHERE 1=1 wrapper lets every appended fragment begin with AND.
            sqlQueryParser.Sql("SELECT * FROM (" + sqlUnion + ") T WHERE 1=1 ");
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // Same DLR_ID condition builder as the VE query, with the same arguments.
                sqlQueryParser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "T.DLR_ID", 600));
            }

            //账户
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                // Unlike the VE query, no full-width-space account code is added, so only the
                // listed account codes match: "A,B" gives in ('A','B').
                sqlQueryParser.Sql(string.Format(" AND T.CAR_BRAND_CODE in ('{0}')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //审核状态
            sqlQueryParser.Condition("AUDIT_STATUS", " AND T.AUDIT_STATUS = @AUDIT_STATUS ", EVRILIO.Tools.DbDataType.CHAR);

            // Only applied when PAY_WAY has a non-empty value.
            if (dicData.ContainsKey("PAY_WAY") && !string.IsNullOrEmpty(dicData["PAY_WAY"]))
            {
                // Here PAY_WAY is compared for equality with the raw BUSINESS_TYPE code, not with
                // the label column as in the VE query.
                sqlQueryParser.Condition("PAY_WAY", " AND T.BUSINESS_TYPE = @PAY_WAY ", EVRILIO.Tools.DbDataType.CHAR);//支付类型
            }
            //业务类型
            sqlQueryParser.Condition("BUSINESS_CLASS", " AND T.BUSINESS_CLASS = @BUSINESS_CLASS ", EVRILIO.Tools.DbDataType.CHAR);

            // Parameterised bank match; a non-empty PV_BANK below adds a second condition on the
            // same column.
            sqlQueryParser.Condition("PV_BANK_CN", " AND T.PV_BANK = @PV_BANK_CN ", EVRILIO.Tools.DbDataType.CHAR);//打款银行
            //入账日期
            sqlQueryParser.Condition("BUSINESS_DATE_MIN", " AND T.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN,'YYYY-MM-DD') ", EVRILIO.Tools.DbDataType.CHAR);
            // Exclusive next-day bound, as in the VE query. There are no audit date filters here,
            // since AUDIT_DATE is text in this SELECT.
            sqlQueryParser.Condition("BUSINESS_DATE_MAX", " AND T.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX,'YYYY-MM-DD') + 1 ", EVRILIO.Tools.DbDataType.CHAR);

            //新增快捷功能 打款银行快速查询
            if (dicData.ContainsKey("PV_BANK") && !string.IsNullOrEmpty(dicData["PV_BANK"]))
            {
                // Trimmed value with single quotes doubled, embedded as a literal in the same way
                // as the VE query.
                sqlQueryParser.Sql(" AND T.PV_BANK='" + dicData["PV_BANK"].Trim().Replace("'", "''") + "'");
            }

            //新增快捷功能 经销商类型快速查询
            if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]))
            {
                // "1" after trimming means dealers with an enabled relation of code '1'; any other
                // non-empty value means dealers without one.
                if (dicData["DLR_TYPE"].Trim() == "1")//总账户
                {
                    sqlQueryParser.Sql(
                        @" AND EXISTS (SELECT 1
                              FROM T_VE_DB_DLR_RELATION DR
                             WHERE DR.DLR_ID = T.DLR_ID
                               AND DR.IS_ENABLE = '1'
                               AND DR.RELATE_CODE = '1')");
                }
                else
                {
                    sqlQueryParser.Sql(
                        @" AND NOT EXISTS (SELECT 1
                              FROM T_VE_DB_DLR_RELATION DR
                             WHERE DR.DLR_ID = T.DLR_ID
                               AND DR.IS_ENABLE = '1'
                               AND DR.RELATE_CODE = '1')");
                }

                // The descending business date sort sits inside the DLR_TYPE block, so results are
                // ordered only when DLR_TYPE is given. It must stay the last fragment appended,
                // because any AND added after it would follow ORDER BY.
                sqlQueryParser.Sql(" ORDER BY  T.BUSINESS_DATE DESC ");
            }
            //判断页码
            IDictionary<string, object> dicResult = null;
            // Same paging switch as the VE query: both page keys present selects QueryPage.
            if (dicData.ContainsKey(EVRILIO.Tools.StaticConstant.PAGE_NO) && dicData.ContainsKey(EVRILIO.Tools.StaticConstant.PAGE_NUM))
            {
                //有页码进行分页查询
                dicResult = sqlQueryParser.QueryPage(dicData);
            }
            else
            {
                // The unpaged result goes under DT_RESULT so both modes expose the same key to
                // callers.
                dicResult = new Dictionary<string, object>();
                dicResult[EVRILIO.Tools.StaticConstant.DT_RESULT] = sqlQueryParser.Query(dicData);
            }
            return dicResult;
        }
    }
}
