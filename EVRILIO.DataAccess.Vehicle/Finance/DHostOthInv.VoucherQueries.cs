/*
 * Builds the database work for other-sales invoicing in this partial class. Four read methods each
 * start a fresh SqlQueryParser, append a fixed SELECT, add optional filter clauses driven by the
 * caller's string dictionary, and run it. One write method validates and defaults an
 * invoice-application header dictionary and inserts it inside a transaction the caller supplies.
 * The read methods share no state, so clauses from one call never reach another. Three of them
 * return either a paged result from QueryPage or a dictionary holding a DataTable under
 * StaticConstant.DT_RESULT, chosen by a page-number key, and the insert throws before touching the
 * database when a required '#'-wrapped key is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Data.SqlClient;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostOthInv
    {  

         /// <summary>
        /// 查询其他销售开票列表
        /// </summary>
        /// <returns></returns>
         public DataTable QueryInvoiceVoucher(IDictionary<string, string> dicParam)
         {

             // A new parser per call keeps the appended SQL text and conditions local to this
             // query.
             SqlQueryParser parse = new SqlQueryParser();

             // Lists enabled collect invoices and left joins the voucher, dealer, account, item
             // and type tables, so a collect row with no match in one of them still appears with
             // those columns empty. IS_SELECTED is a constant 0 on each row, and CAR_BRAND_CODE is
             // exposed a second time as DLR_ACCOUNT_CODE. DIFF_AMT is voucher total minus invoice
             // sum: 1000 - 950 gives 50, and with no voucher row the subtraction yields null. The
             // status-name subquery uses ROWNUM = 1 so it returns at most one lookup row.
             parse.Sql(@"SELECT 0                    IS_SELECTED,
                               A.OTH_INV_COLLECT_ID, /*汇总开票单ID*/
                               A.DLR_ID, /*PV组织ID*/
                               C.DLR_SHORT_NAME,
                               A.OTH_INV_COLLECT_NO, /*汇总开票单编号*/
                               A.INVOICE_NO, /*发票号码*/
                               A.INV_OTH_TYPE_ID, /*单据项目ID*/
                               T.OTHER_SALE_TYPE_CN AS INV_OTH_TYPE_NAME,
                               I.OTH_SALE_ITEM_NAME AS INV_OTH_ITEM_NAME,
                               A.INVOICETYPE, /*发票类型*/
                               A.ASTATUS,
                               A.INV_OTH_NUM, /*数量*/
                               A.PRICE, /*价格*/
                               A.INV_OTH_SUM, /*总金额*/
                               A.INV_ZIP, /*发票邮寄编号*/
                               A.POST_DATE, /*发票邮寄日*/
                               A.PRINT_TIMES, /*打印次数*/
                               A.REMARK, /*备注*/
                               A.MODEL_NAME, /*模块名称*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.CAR_BRAND_CODE     DLR_ACCOUNT_CODE,
                               F.DLR_ACCOUNT_NAME, /*账户*/
                               A.IS_ENABLE, /*是否可用*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
                               B.TOTALMONEY, /*金额*/
                               B.ACCOUNTYEAR, /*会计年度*/
                               B.CREDENCENO, /*会计凭证号*/
                               B.CREDENCEDATE, /*凭证日期*/
                               B.DETAILNUM /*行项目数量*/,
       
                               (B.TOTALMONEY - A.INV_OTH_SUM) DIFF_AMT /*差异*/,
       
                               TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') COLLECT_INVOICE_DATE, /*汇总时间*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
       
                               (SELECT LV.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE LV
                                 WHERE LV.LOOKUP_TYPE_CODE = 'VE0147'
                                   AND LV.LOOKUP_VALUE_CODE = A.ASTATUS
                                   AND ROWNUM = 1) ASTATUS_NAME, /*状态*/
                               (SELECT E.DLR_SHORT_NAME
                                  FROM T_VE_DB_DLR_SALEINFO E
                                 WHERE E.DLR_ID = A.APPLY_DLR_ID) APPLY_DLR_NAME

                          FROM T_VE_BU_OTH_INV_COLLECT A /*其他销售发票汇总表*/
                          LEFT JOIN T_VE_FI_SAPCREDENCE B
                            ON A.OTH_INV_COLLECT_NO = B.COLLECTNO
                           AND B.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_DLR_SALEINFO C
                            ON C.DLR_ID = A.DLR_ID
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_DLR_ACCOUNT F
                            ON F.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                           AND F.MODEL_NAME = 'VE'
                           AND F.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_OTHER_SALE_ITEM I
                            ON I.OTH_SALE_ITEM_ID = A.INV_OTH_ITEM_ID
                           AND I.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_OTHER_SALE_TYPE T
                            ON T.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
                           AND T.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'");

             // An empty DLR_ID string counts the same as a missing key, so no dealer filter is
             // added.
             if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
             {
                 // The dealer ID list and column name go to StringHelper, and the text it returns
                 // is appended as-is after the base WHERE.
                 parse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600));
             }
             // Follows the same rule as the dealer filter, applied to the applying-dealer column.
             if (dicParam.ContainsKey("APPLY_DLR_ID") && dicParam["APPLY_DLR_ID"].ToString() != "")
             {
                 parse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600));
             }
             // Comma-separated codes become an IN list after single quotes are stripped. An input
             // of 1,2 yields AND A.ASTATUS IN ('1','2'), and a value of a'b becomes 'ab'.
             if (dicParam.ContainsKey("ASTATUS") && !string.IsNullOrEmpty(dicParam["ASTATUS"])) parse.Sql(" AND A.ASTATUS IN ('" + dicParam["ASTATUS"].Replace("'", "").Replace(",", "','") + "') ");

             // Each clause names its parameter after a key of dicParam, the dictionary later
             // passed to Query. The LIKE clauses wrap the value in % on both sides, so an
             // INVOICE_NO of 123 matches any invoice number containing 123.
             parse.Condition("DLR_ACCOUNT_CODE", " AND A.CAR_BRAND_CODE = @DLR_ACCOUNT_CODE ", DbDataType.CHAR);
             parse.Condition("INVOICE_NO", " AND A.INVOICE_NO LIKE '%' || @INVOICE_NO || '%'", DbDataType.CHAR);
             parse.Condition("OTH_INV_COLLECT_NO", " AND A.OTH_INV_COLLECT_NO LIKE '%' || @OTH_INV_COLLECT_NO || '%'", DbDataType.CHAR);
             parse.Condition("INV_OTH_TYPE_ID", " AND A.INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID", DbDataType.CHAR);
             parse.Condition("COLLECT_INVOICE_DATE_BEG", " AND A.COLLECT_INVOICE_DATE >= TO_DATE(@COLLECT_INVOICE_DATE_BEG,'YYYY-MM-DD')", DbDataType.CHAR);
             // Adding one day to the end date and using strict less-than keeps every time on the
             // end day. An end of day D admits rows up to, but not including, the midnight that
             // starts day D+1.
             parse.Condition("COLLECT_INVOICE_DATE_END", " AND A.COLLECT_INVOICE_DATE < TO_DATE(@COLLECT_INVOICE_DATE_END,'YYYY-MM-DD') + 1", DbDataType.CHAR);
             // Filters on the left-joined voucher table B compare against null when no voucher
             // matched, so setting any of them drops collect rows that have no voucher.
             parse.Condition("ACCOUNTYEAR", " AND B.ACCOUNTYEAR = @ACCOUNTYEAR", DbDataType.CHAR);
             parse.Condition("CREDENCENO", " AND B.CREDENCENO LIKE '%' || @CREDENCENO || '%'", DbDataType.CHAR);
             // Unlike the collect-date filters, these voucher-date bounds compare the column to
             // the parameter directly, with no TO_DATE and no extra day on the upper bound.
             parse.Condition("CREDENCEDATE_MIN", " AND B.CREDENCEDATE >= @CREDENCEDATE_MIN", DbDataType.CHAR);
             parse.Condition("CREDENCEDATE_MAX", " AND B.CREDENCEDATE <= @CREDENCEDATE_MAX", DbDataType.CHAR);
             // Returns the result as a bare DataTable; this method has no paging path.
             DataTable dt = parse.Query(dicParam, null);
             return dt;
         }


        /// <summary>
        /// 查询AI其他销售费用信息
        /// </summary>
        /// <returns></returns>
         public IDictionary<string, object> QueryOthSalBillDet(IDictionary<string, string> paras)
         {
             // A fresh parser again keeps this query's clauses separate from every other call.
             SqlQueryParser parse = new SqlQueryParser();

             // Two common table expressions feed the scalar subqueries. T_EMP maps a login ID to
             // an employee name for the creator and three reviewer columns, and T_STA maps status
             // codes of lookup type 'VE0147' to display names. The INNER JOIN to
             // V_CYVATRA_DLR_ORG_VE drops any bill whose dealer ID has no row in that view, while
             // the other LEFT joins keep the bill. WHERE 1 = 1 lets every optional filter below
             // begin with AND.
             parse.Sql(@"
            WITH T_EMP AS
             (SELECT OE.EMP_NAME, OA.LOGIN_ID
                FROM T_MDM_ORG_ACCOUNT OA, T_MDM_ORG_EMPLOYEE OE
               WHERE OA.EMP_ID = OE.EMP_ID),
            T_STA AS
             (SELECT LV.LOOKUP_VALUE_NAME AS VAL_NAME, LV.LOOKUP_VALUE_CODE AS VAL_CODE
                FROM T_CYVATRA_LOOKUP_VALUE LV
               WHERE LV.LOOKUP_TYPE_CODE = 'VE0147')
            SELECT A.INV_OTH_ID             as INV_OTH_ID /*单据ID*/,
                   A.INV_OTH_ITEM_ID        AS INV_OTH_ITEM_ID /*单据项目ID*/,
                   A.INV_OTH_TYPE_ID        AS INV_OTH_TYPE_ID /*单据类别ID*/,
                   A.INV_OTH_NO             AS INV_OTH_NO /*单据号*/,
                   A.DLR_ID                 AS DLR_ID /*专营店ID*/,
                   A.LINK_ORDER_ID          AS LINK_ORDER_ID /*关联单据ID 关联AI汇总单号*/,
                   A.INV_OTH_NUM            AS INV_OTH_NUM /*数量*/,
                   A.PRICE                  AS PRICE /*价格*/,
                   A.INV_OTH_SUM            AS INV_OTH_SUM /*总金额*/,
                   A.REMARK                 AS REMARK /*备注*/,
                   A.MODEL_NAME             AS MODEL_NAME /*模块名称*/,
                   A.CAR_BRAND_CODE         AS CAR_BRAND_CODE /*品牌编码*/,
                   A.INV_OTH_STATUS         AS INV_OTH_STATUS /*状态，VE0147*/,
                   A.INPUT_TYPE             AS INPUT_TYPE /*输入类别 1.批量导入 0 手工输入*/,
                   A.BU_CHECKER             AS BU_CHECKER /*业务审核人*/,
                   A.BUSINESS_DOUBLE_PERSON AS BUSINESS_DOUBLE_PERSON /*业务复核人*/,
                   A.FI_ADUIT_PERSON        AS FI_ADUIT_PERSON /*财务审核人*/,
                   A.CREATOR                AS CREATOR /*创建人*/,
                   A.MODIFIER               AS MODIFIER /*最后更新人员*/,
                   A.IS_ENABLE              AS IS_ENABLE /*是否可用*/,
                   A.UPDATE_CONTROL_ID      AS UPDATE_CONTROL_ID /*并发控制字段*/,
                   A.OTH_INV_COLLECT_ID     AS OTH_INV_COLLECT_ID /*汇总开票单ID*/,
                   B.OTH_INV_COLLECT_NO     AS OTH_INV_COLLECT_NO,
                   C.DLR_ACCOUNT_NAME       AS DLR_ACCOUNT_NAME, /*账户*/
                   DLR.DLR_SHORT_NAME       AS DLR_SHORT_NAME,
                   L.OTH_SALE_ITEM_NAME     AS INV_OTH_ITEM_NAME,
                   T.OTHER_SALE_TYPE_CN     AS INV_OTH_TYPE_NAME,
       
                   TO_CHAR(B.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') COLLECT_INVOICE_DATE,
                   TO_CHAR(A.BEGIN_DATE, 'YYYY-MM-DD') AS BEGIN_DATE /*所属时段开始日期*/,
                   TO_CHAR(A.END_DATE, 'YYYY-MM-DD') AS END_DATE /*所属时段结束日期*/,
                   TO_CHAR(A.BU_CHECK_DATE, 'YYYY-MM-DD') AS BU_CHECK_DATE /*业务审核时间*/,
                   TO_CHAR(A.BUSINESS_DOUBLE_DATE, 'YYYY-MM-DD') AS BUSINESS_DOUBLE_DATE /*业务复核时间*/,
                   TO_CHAR(A.FI_ADUIT_DATE, 'YYYY-MM-DD') AS FI_ADUIT_DATE /*财务审核日期*/,
                   TO_CHAR(A.DEDUCT_DATE, 'YYYY-MM-DD') AS DEDUCT_DATE /*扣款日期*/,
                   TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE /*创建时间*/,
                   TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD') AS LAST_UPDATED_DATE /*最后更新时间*/,
       
                   (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = A.CREATOR) AS CREATOR_N,
                   (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = A.BU_CHECKER) AS BU_CHECKER_N,
                   (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = A.FI_ADUIT_PERSON) AS FI_ADUIT_PERSON_N,
                   (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = A.BUSINESS_DOUBLE_PERSON) AS BUSINESS_DOUBLE_PERSON_N,
                   (SELECT T_STA.VAL_NAME FROM T_STA WHERE T_STA.VAL_CODE = A.INV_OTH_STATUS) AS INV_OTH_STATUS_CN

              FROM T_VE_BU_OTH_INV A
              LEFT JOIN T_VE_BU_OTH_INV_COLLECT B
                ON B.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID
             INNER JOIN V_CYVATRA_DLR_ORG_VE DLR
                ON DLR.DLR_ID = A.DLR_ID
              LEFT JOIN T_VE_DB_DLR_ACCOUNT C
                ON C.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
               AND C.MODEL_NAME = 'VE'
               AND C.IS_ENABLE = '1'
              LEFT JOIN T_VE_DB_OTHER_SALE_ITEM L
                ON L.OTH_SALE_ITEM_ID = A.INV_OTH_ITEM_ID
               AND L.IS_ENABLE = '1'
              LEFT JOIN T_VE_DB_OTHER_SALE_TYPE T
                ON T.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
               AND T.IS_ENABLE = '1'
             WHERE 1 = 1
                "); 
             // Here the three-argument Sql overload pairs a parameter key with its clause, in the
             // same form that Condition takes in the other queries; the clause refers to
             // @INV_OTH_NO by the key's name.
             parse.Sql("INV_OTH_NO", " AND A.INV_OTH_NO LIKE '%' || @INV_OTH_NO || '%'", DbDataType.CHAR);
             parse.Sql("BEGIN_DATE", " AND A.BEGIN_DATE >= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')", DbDataType.CHAR);
             // Each upper bound adds one day and uses strict less-than, so the whole named end day
             // is included. Each lower bound uses >= from midnight of the start day.
             parse.Sql("END_DATE", " AND A.END_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.CHAR);
             parse.Sql("CREATED_DATE_MIN", " AND A.CREATED_DATE >= TO_DATE(@CREATED_DATE_MIN,'YYYY-MM-DD')", DbDataType.CHAR);
             parse.Sql("CREATED_DATE_MAX", " AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_MAX,'YYYY-MM-DD')+1", DbDataType.CHAR);
             parse.Sql("DEDUCT_DATE_MIN", " AND A.DEDUCT_DATE >= TO_DATE(@DEDUCT_DATE_MIN,'YYYY-MM-DD')", DbDataType.CHAR);
             parse.Sql("DEDUCT_DATE_MAX", " AND A.DEDUCT_DATE < TO_DATE(@DEDUCT_DATE_MAX,'YYYY-MM-DD')+1", DbDataType.CHAR);

             // DLR_ID goes through StringHelper as in QueryInvoiceVoucher, while the four filters
             // after it build their own IN lists.
             if (paras.ContainsKey("DLR_ID") && paras["DLR_ID"].ToString() != "")
             {
                 parse.Sql(StringHelper.GetQueryConditionUseOr(paras["DLR_ID"].ToString(), "A.DLR_ID", 600));
             }
             if (paras.ContainsKey("DLR_ACCOUNT_CODE") && paras["DLR_ACCOUNT_CODE"].ToString() != "")
             {
                 // Quotes are removed and commas become quote-comma-quote, so a DLR_ACCOUNT_CODE
                 // of A,B becomes AND A.CAR_BRAND_CODE in ('A','B').
                 parse.Sql(string.Format(" AND A.CAR_BRAND_CODE in ('{0}')", paras["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
             }
             if (paras.ContainsKey("INV_OTH_TYPE_ID") && paras["INV_OTH_TYPE_ID"].ToString() != "")
             {
                 parse.Sql(string.Format(" AND A.INV_OTH_TYPE_ID in ('{0}')", paras["INV_OTH_TYPE_ID"].Replace("'", "").Replace(",", "','")));
             }
             if (paras.ContainsKey("INV_OTH_ITEM_ID") && paras["INV_OTH_ITEM_ID"].ToString() != "")
             {
                 parse.Sql(string.Format(" AND A.INV_OTH_ITEM_ID in ('{0}')", paras["INV_OTH_ITEM_ID"].Replace("'", "").Replace(",", "','")));
             }
             if (paras.ContainsKey("INV_OTH_STATUS") && paras["INV_OTH_STATUS"].ToString() != "")
             {
                 parse.Sql(string.Format(" AND A.INV_OTH_STATUS in ('{0}')", paras["INV_OTH_STATUS"].Replace("'", "").Replace(",", "','")));
             }
             // Only the presence of the page-number key is tested here, so even an empty value
             // takes the paged path. The two list queries below also require a non-empty value.
             if (paras.ContainsKey(StaticConstant.PAGE_NUM))
                 return parse.QueryPage(paras, null);
             // Without paging, the full DataTable is wrapped under DT_RESULT so both paths return
             // the same dictionary type.
             IDictionary<string, object> dicP = new Dictionary<string, object>();
             DataTable dt = parse.Query(paras, null);
             dicP[StaticConstant.DT_RESULT] = dt;
             return dicP;
         }



        //查询其他销售业务类别列表
         public IDictionary<string, object> QuerryOtherSaleType(IDictionary<string, string> dicData)
         {
             SqlQueryParser parse = new SqlQueryParser();

             // Returns every column of each enabled sale type with no filter clause, so dicData
             // matters only for paging.
             parse.Sql("SELECT * " +
                            "FROM T_VE_DB_OTHER_SALE_TYPE A " +
                           "WHERE A.IS_ENABLE = '1'");
             // Paging runs only when the page-number key exists and holds a non-empty value;
             // otherwise the full table is placed under DT_RESULT.
             if (dicData.ContainsKey(StaticConstant.PAGE_NUM) && !string.IsNullOrEmpty(dicData[StaticConstant.PAGE_NUM]))
                 return parse.QueryPage(dicData, null);
             IDictionary<string, object> dicP = new Dictionary<string, object>();
             dicP[StaticConstant.DT_RESULT] = parse.Query(dicData, null);
             return dicP;
             
         }


        //查询其他销售业务项目列表
         public IDictionary<string, object> QuerryOtherSaleItem(IDictionary<string, string> dicData)
         {
             SqlQueryParser parse = new SqlQueryParser();

             // The inner JOIN keeps only items whose type ID matches a type row. Only the item's
             // IS_ENABLE is tested, so the joined type row is matched whatever its own flag.
             // CHECKED is a constant 0 on each row.
             parse.Sql(@"SELECT 0 as CHECKED,
                               A.OTH_SALE_ITEM_ID,
                               A.OTH_SALE_ITEM_CODE,
                               A.OTH_SALE_ITEM_NAME,
                               B.OTHER_SALE_TYPE_ID,
                               B.OTHER_SALE_TYPE_CODE,
                               B.OTHER_SALE_TYPE_CN
                          FROM T_VE_DB_OTHER_SALE_ITEM A
                          JOIN T_VE_DB_OTHER_SALE_TYPE B
                            ON A.OTHER_SALE_TYPE_ID = B.OTHER_SALE_TYPE_ID

                         WHERE A.IS_ENABLE = '1'
                        ");


             // The type filter is an exact match, while the name filter below is a contains match,
             // so a name of abc matches any item name holding abc.
             parse.Condition("OTHER_SALE_TYPE_ID", " AND A.OTHER_SALE_TYPE_ID = @OTHER_SALE_TYPE_ID", DbDataType.CHAR);

             parse.Condition("OTH_SALE_ITEM_NAME", " AND A.OTH_SALE_ITEM_NAME LIKE '%' || @OTH_SALE_ITEM_NAME || '%'", DbDataType.CHAR);

             // Uses the same paging choice as QuerryOtherSaleType, so an empty page number falls
             // through to the unpaged query.
             if (dicData.ContainsKey(StaticConstant.PAGE_NUM) && !string.IsNullOrEmpty(dicData[StaticConstant.PAGE_NUM]))
                 return parse.QueryPage(dicData, null);
             IDictionary<string, object> dicP = new Dictionary<string, object>();
             dicP[StaticConstant.DT_RESULT] = parse.Query(dicData, null);
             return dicP;

         }


        /// <summary>
        /// 新增主机厂发票的主单
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
         public IDictionary<string, object> AddHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
         {
             // dicP carries the result flag, the user message and the header ID back to the
             // caller.
             IDictionary<string, object> dicP = new Dictionary<string, object>();
             // Holds the affected-row count from the insert, which must come back as exactly 1.
             int cout = 0;
             

             #region 发票ID不能为空
             // The caller may supply the header ID; a missing key gets a new GUID.
             if (!dicData.ContainsKey("#INV_APPLY_M_ID#"))
             {
                 dicData["#INV_APPLY_M_ID#"] = StringHelper.GetGUID();
             }

             // A key that is present but empty is also replaced with a new GUID, removing the old
             // entry first.
             if (string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
             {
                 dicData.Remove("#INV_APPLY_M_ID#");
                 dicData["#INV_APPLY_M_ID#"] = StringHelper.GetGUID();
             }

             if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
             {
                 throw new DataAccessException("发票ID为空");
             }

             #endregion

             #region 发票编号不能为空 格式：IV+八位日期+四位流水(含字母)

             // Generates an application number when none is given. DBHelper.GetOrderCode receives
             // the dictionary from DicConstruct with #DLR_ID# set to StaticConstant.MAIN_ID and
             // #FORM_TYPE_ID# set to the invoice-application form type, and its result is written
             // back into dicData.
             if (!dicData.ContainsKey("#INVOICE_APPLY_NO#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_NO#"]))
             {
                 IDictionary<string, string> dicParams = dicData.DicConstruct();
                 dicParams["#DLR_ID#"] = StaticConstant.MAIN_ID;
                 dicParams["#FORM_TYPE_ID#"] = OrderCodeType.发票申请单;
                 dicData["#INVOICE_APPLY_NO#"] = DBHelper.GetOrderCode(dicParams);
             }
             #endregion

             #region 发票申请类别不能为空

             // From here on, each required key that is missing or empty throws
             // DataAccessException. Nothing has been written yet, so the transaction is untouched
             // when validation fails.
             if (!dicData.ContainsKey("#INVOICE_APPLY_TYPE#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_TYPE#"]))
             {
                 throw new DataAccessException("发票申请类别为空");
             }
             #endregion

             #region 专营店ID或客户ID不能为空

             if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
             {
                 throw new DataAccessException("专营店ID或客户ID为空");
             }
             #endregion

             #region 客户类别不能为空

             if (!dicData.ContainsKey("#CUST_TYPE#") || string.IsNullOrEmpty(dicData["#CUST_TYPE#"]))
             {
                 throw new DataAccessException("客户类别为空");
             }
             #endregion

             #region 处理可为空的值
             // Absent optional text fields default to empty strings. Unlike the two flags below, a
             // key that is present with an empty value is left as it is.
             if (!dicData.ContainsKey("#TRANSPORT_ARRIVE_PLACE#"))
             {
                 dicData["#TRANSPORT_ARRIVE_PLACE#"] = "";
             }
             if (!dicData.ContainsKey("#TRANSPORT_START_PLACE#"))
             {
                 dicData["#TRANSPORT_START_PLACE#"] = "";
             }
             if (!dicData.ContainsKey("#PV_SEND_CAR_NO#"))
             {
                 dicData["#PV_SEND_CAR_NO#"] = "";
             }
             if (!dicData.ContainsKey("#CREDIT_CONTRACT_ID#"))
             {
                 dicData["#CREDIT_CONTRACT_ID#"] = "";
             }
             // The state flag defaults to "0" whether the key is missing or empty; the
             // remove-then-set pair leaves the key holding "0".
             if (!dicData.ContainsKey("#DFDLC_INV_STATE#"))
             {
                 dicData["#DFDLC_INV_STATE#"] = "0";
             }
             if (string.IsNullOrEmpty(dicData["#DFDLC_INV_STATE#"]))
             {
                 dicData.Remove("#DFDLC_INV_STATE#");
                 dicData["#DFDLC_INV_STATE#"] = "0";
             }
             if (!dicData.ContainsKey("#RED_INV_APPLY_TYPE#"))
             {
                 dicData["#RED_INV_APPLY_TYPE#"] = "0";
             }
             if (string.IsNullOrEmpty(dicData["#RED_INV_APPLY_TYPE#"]))
             {
                 dicData.Remove("#RED_INV_APPLY_TYPE#");
                 dicData["#RED_INV_APPLY_TYPE#"] = "0";
             }
             // Brand and operator are required even though they sit in this defaults region; an
             // empty value throws.
             if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
             {
                 throw new DataAccessException("品牌为空");
             }
             if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
             {
                 throw new DataAccessException("操作人为空");
             }


             // A missing transport cost defaults to "0" so the non-negative check below has a
             // value to convert.
             if (!dicData.ContainsKey("#TRANSPORT_COST#"))
             {
                 dicData["#TRANSPORT_COST#"] = "0";
             }

             #endregion

             #region 检查数据

             // The total amount must be present and non-empty before any numeric test.
             if (!dicData.ContainsKey("#INV_APPLY_AMOUNT#") || string.IsNullOrEmpty(dicData["#INV_APPLY_AMOUNT#"]))
             {
                 throw new DataAccessException("发票申请单总金额为空");
             }
             // Transport cost must be zero or more: -5 throws, while 0 passes.
             if (NumberHelper.ToDecimal(dicData["#TRANSPORT_COST#"]) < 0)
             {
                 throw new DataAccessException("运费小于0");
             }
             // Only an exact zero total is rejected; a negative total such as -100 passes these
             // checks.
             if (NumberHelper.ToDecimal(dicData["#INV_APPLY_AMOUNT#"]) == 0)
             {
                 throw new DataAccessException("发票申请单总金额等于0");
             }
             #endregion

             #region 插入主表

                 StringBuilder sbSql = new StringBuilder();
                 // Inserts fifteen columns. The applicant fields and INVOICE_APPLY_STATUS receive
                 // no default in this method, so they are bound from dicData as the caller left
                 // it.
                 sbSql.Append(@"Insert into T_VE_BU_INV_APPLY_M(INV_APPLY_M_ID,
                INVOICE_APPLY_NO,
                INVOICE_APPLY_TYPE,
                DLR_ID,
                APPLICANT_NAME,
                APPLICANT_ADDR,
                APPLICANT_BANK,
                APPLICANT_TAX,
                APPLICANT_BANK_ACCOUNT,
                TRANSPORT_COST,
                TRANSPORT_ARRIVE_PLACE,
                TRANSPORT_START_PLACE,
                INV_APPLY_AMOUNT,
                INVOICE_APPLY_STATUS,
                CAR_BRAND_CODE
                )
                values(@INV_APPLY_M_ID,/*发票申请单ID*/
                @INVOICE_APPLY_NO,/*发票申请单号  IV+八位日期+四位流水(含字母)*/
                @INVOICE_APPLY_TYPE,/*发票申请单类别  1.销售发票2.增值税发票3.红票*/
                @DLR_ID,/*专营店ID*/
                @APPLICANT_NAME,/*申请单位名称*/
                @APPLICANT_ADDR,/*申请单位地址*/
                @APPLICANT_BANK,/*申请单位开户行*/
                @APPLICANT_TAX,/*申请单位税号*/
                @APPLICANT_BANK_ACCOUNT,/*申请单位开户行账号*/
                @TRANSPORT_COST,/*运费*/
                @TRANSPORT_ARRIVE_PLACE,/*运输送达地*/
                @TRANSPORT_START_PLACE,/*运输起始地*/
                @INV_APPLY_AMOUNT,/*发票申请单总金额*/
                @INVOICE_APPLY_STATUS,/*发票申请单状态*/
                @CAR_BRAND_CODE/*品牌编码*/
                )");
                 // Split on commas into strArray, these names match the statement's fifteen @
                 // parameters one to one. They are passed to SqlQueryParser.Update with dicData
                 // and the caller's transaction, so adding a column means adding it to both the
                 // statement and this list.
                 string strWhere = "INV_APPLY_M_ID,INVOICE_APPLY_NO,INVOICE_APPLY_TYPE,DLR_ID,APPLICANT_NAME,APPLICANT_ADDR,APPLICANT_BANK,APPLICANT_TAX,APPLICANT_BANK_ACCOUNT,TRANSPORT_COST,TRANSPORT_ARRIVE_PLACE,TRANSPORT_START_PLACE,INV_APPLY_AMOUNT,INVOICE_APPLY_STATUS,CAR_BRAND_CODE";
                 string[] strArray = strWhere.Split(',');
                 cout = SqlQueryParser.Update(sbSql.ToString(), dicData, tran, strArray);
                 // Any count other than one is treated as failure and raises ConcurrencyException.
                 // Commit or rollback is left to whoever owns tran.
                 if (cout != 1)
                 {
                     throw new ConcurrencyException("新增主机厂发票的主单失败");
                 }
             #endregion

               

             // On success the caller receives the flag "1", a user message and the header ID,
             // which is the generated GUID when none was supplied.
             dicP[MessageType.消息返回标记] = "1";
             dicP[MessageType.用户提醒信息] = "新增主机厂发票的主单成功！";
             dicP["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
             return dicP;
         }


    }
}
