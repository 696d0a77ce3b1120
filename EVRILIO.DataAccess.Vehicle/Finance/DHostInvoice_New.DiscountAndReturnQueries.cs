/*
 * Read-only Oracle queries for vehicle invoicing: the lines of one invoice application (optionally
 * with the name of the brand's OEM dealer), the discount orders of the VE module, and
 * purchase-return lines that are linked to invoice applications. Each method starts from a fixed
 * SELECT and appends AND clauses built from entries in dicData. QueryApplyBill_Detail and
 * QueryPurchaseReturn use SqlQueryParser, whose Condition calls bind named parameters from
 * dicData. QueryDiscount collects its own parameter dictionary and runs the query through
 * DBVairable. Some list filters are written into the SQL text as quoted IN lists instead of being
 * bound.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// Returns a dictionary holding the detail DataTable under a fixed key and, only when
        /// GET_HOSTNAME is "1", a HOSTNAME string. One parser is used for both queries; it is
        /// cleared between them so the second query does not inherit the first one's SQL or
        /// conditions.
        /// </summary>
        public IDictionary<string, object> QueryApplyBill_Detail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> ReturnValue = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            #region DETAIL 
            // Every join is a LEFT JOIN, so each enabled application line is returned even when
            // its car, colour, interior colour, configuration or purchase order line is missing or
            // disabled; those columns are then null. RN comes from ROWNUM and there is no ORDER
            // BY, so the numbering follows the order in which Oracle returns the rows.
            parser.Sql(@"SELECT ROWNUM AS RN,
                   A.INV_APPLY_M_ID,
                   A.INV_APPLY_D_ID,
                   A.INVOICE_AMOUNT, /*开票价？？*/
                   A.CAR_CONFIG_ID, /*车型配置ID*/
                   E.CAR_CONFIG_CODE,
                   A.VIN, /**/
                   B.CAR_INCOLOR_CODE CAR_INCOLOR_CODE, /*内饰颜色编码*/
                   PD.CAR_COLOR_PRICE 颜色价格,
                   PD.CAR_INCOLOR_PRICE 内饰价格,
                   D.CAR_INCOLOR_NAME 内饰,
                   B.CAR_COLOR_CODE,
                   A.CAR_PRICE 车价,
                   B.CAR_TYPE_CODE, /*车型*/
                   B.ENGINE_NO, /*发动机号*/
                   B.QUALIFIED_CERT_NO, /*合格证*/
                   B.QUALIFIED_CERT_NO 合格证号,
                   A.CAR_COLOR_ID, /*车身颜色ID*/
                   B.CAR_COLOR_NAME, /*车身颜色*/
                   TO_CHAR(A.SEND_CAR_DATE, 'YYYY-MM-DD') SEND_CAR_DATE, /*出库日期？？*/
                   A.UPDATE_CONTROL_ID
              FROM T_VE_BU_INV_APPLY_D A
              LEFT JOIN T_VE_BU_PUR_ORDER_D PD
                ON A.LINK_ORDER_ID = PD.PUR_ORDER_D_ID
              LEFT JOIN T_MDM_DLR_CAR B
                ON B.VIN = A.VIN
               AND B.IS_ENABLE = '1'
              LEFT JOIN T_MDM_CAR_COLOR C
                ON C.CAR_COLOR_ID = A.CAR_COLOR_ID
               AND C.IS_ENABLE = '1'
              LEFT JOIN T_MDM_CAR_INCOLOR D
                ON D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
               AND D.IS_ENABLE = '1'
              Left join T_MDM_VE_CAR_CONFIG E
                on E.Car_Config_Id = A.Car_Config_Id
               and E.Is_Enable = '1'

             WHERE A.IS_ENABLE = '1'");
            // Limits the lines to one application header; the ID is bound as a character
            // parameter.
            parser.Condition("INV_APPLY_M_ID", " AND A.INV_APPLY_M_ID = @INV_APPLY_M_ID", DbDataType.Char);


            // Runs the detail query, with dicData supplying the parameter values.
            DataTable tbl_Detail = parser.Query(dicData, null);
            // Callers must read the lines back under this exact key.
            ReturnValue["#发票申请单详情信息#"] = tbl_Detail;
            // Dispose on a DataTable does not remove its rows or columns, so the table already
            // stored in ReturnValue still holds the result.
            tbl_Detail.Dispose();
            // Any value other than "1", or a missing key, skips the lookup, and HOSTNAME is then
            // absent from the result.
            if (dicData.ContainsKey("GET_HOSTNAME") && dicData["GET_HOSTNAME"] == "1")
            {
                // Fallback name, returned when the lookup below finds no row.
                string hostName = "示范企业总部";
                /*获取当前品牌的OEM*/
                parser.Clear();
                // The inner query reads enabled brand rows and maps each brand code to a dealer ID
                // through the database function F_CYVATRA_GET_BRAND_OEM. The outer query returns
                // that dealer's full name, or its short name when the full name is null. The IN
                // subquery is left open here and is closed by a later Sql call, so the conditions
                // must be added between the two calls.
                parser.Sql(@"SELECT NVL(DLR_FULL_NAME,DLR_SHORT_NAME) DLR_FULL_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID IN (
                 SELECT F_CYVATRA_GET_BRAND_OEM(PB.CAR_BRAND_CODE)
                      FROM T_VE_DB_PURCASH_BRAND PB
                     WHERE PB.IS_ENABLE = '1'");

                // DLR_ID picks the dealer's brand rows, and ACCOUNT_CODE is compared with the
                // USED_CAR_BRAND_CODE column.
                parser.Condition("DLR_ID", " AND PB.DLR_ID = @DLR_ID ", DbDataType.Char);
                parser.Condition("ACCOUNT_CODE", @"     AND PB.USED_CAR_BRAND_CODE = @ACCOUNT_CODE", DbDataType.Char);
                // ROWNUM <= 1 keeps a single brand row, so at most one OEM dealer is looked up. If
                // several rows match, the one Oracle returns first decides the name.
                parser.Sql(@" AND PB.MODEL_NAME = 'VE'  AND ROWNUM <= 1) ");
                // Reuses the variable; the detail table was already stored under its own key.
                tbl_Detail = parser.Query(dicData, null);
                // Only the first column of the first row is used. If there is no table or no row,
                // for example because no brand row matches DLR_ID, the fallback name is kept.
                if (tbl_Detail != null && tbl_Detail.Rows.Count >= 1)
                {
                    hostName = tbl_Detail.Rows[0][0].ToString();
                }
                // Set whenever the lookup runs, either to the dealer name or to the fallback.
                ReturnValue["HOSTNAME"] = hostName;

            }
            #endregion
            return ReturnValue;
        }
        /// <summary>
        /// 查询折扣.
        /// </summary>
        public DataTable QueryDiscount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // SQL text and named parameters are built side by side. A key is added to dic_Variable
            // only together with the clause that uses it. Each key is added at most once per call;
            // CUST_TYPE is added in only one of two exclusive branches. Because of this,
            // Dictionary.Add never sees a duplicate.
            StringBuilder sb_Sql = new StringBuilder();
            IDictionary<string, string> dic_Variable = new Dictionary<string, string>();
            DataTable dataTable = null;
            sb_Sql.Clear();
            // Base query over enabled VE discount orders. The inner join to the dealer table drops
            // orders whose dealer is missing or disabled. The account name is found in two steps:
            // the brand row for the order's brand and dealer, then the account whose code equals
            // that row's USED_CAR_BRAND_CODE. IS_SELECTED is always 0.
            sb_Sql.Append(@"SELECT ROWNUM                AS ROWNO, /*行号*/
                                   0                     AS IS_SELECTED,
                                   A.DISCOUNT_ORDER_ID   AS DISCOUNT_ORDER_ID /*ID*/,
                                   A.DISCOUNT_ORDER_CODE AS DISCOUNT_ORDER_CODE /*折扣编号*/,
                                   A.PREPAY_AMOUNT       AS PREPAY_AMOUNT /*上账金额*/,
                                   A.COLLECT_BILL_NO     AS COLLECT_BILL_NO /*汇总单号*/,
                                   A.DLR_ID              AS DLR_ID /*专营店ID*/,
                                   B.DLR_SHORT_NAME      as DLR_SHORT_NAME /**专营店简称*/,
                                   A.DISCOUNT_TYPE_ID    AS DISCOUNT_TYPE_ID /*折扣种类ID*/,
                                   A.DISCOUNT_AMOUNT     AS DISCOUNT_AMOUNT /*折扣金额*/,
                                   A.MODULE_ID           AS MODULE_ID /*模块*/,
                                   A.BRAND_CODE          AS BRAND_CODE /*所属品牌*/,
                                   A.BRAND_CODE          AS CAR_BRAND_CODE /*所属品牌*/,
                                   C.CAR_BRAND_CN        as CAR_BRAND_CN, /*品牌名称*/
                                   D.DLR_ACCOUNT_NAME    as DLR_ACCOUNT_NAME /*账户*/,
                                   A.REMARK              AS REMARK /*备注*/,
                                   A.CAR_SERIES_ID       AS CAR_SERIES_ID /*车系*/,
                                   A.UPDATE_CONTROL_ID   AS UPDATE_CONTROL_ID /*并发控制字段*/,
                                   E.CAR_SERIES_CODE     AS CAR_SERIES_CODE,
                                   A.PERIOD              AS PERIOD /*所属期间*/,
                                   V.LOOKUP_VALUE_NAME   AS PERIOD_CN,
       
                                   NVL(E.CAR_SERIES_CN, E.CAR_SERIES_CODE) AS CAR_SERIES_CN,
                                   TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE /*创建时间*/,
                                   TO_CHAR(A.DISCOUNT_BEGIN_DATE, 'YYYY-MM-DD') AS DISCOUNT_BEGIN_DATE ,
                                   TO_CHAR(A.DISCOUNT_END_DATE, 'YYYY-MM-DD') AS DISCOUNT_END_DATE 

                              FROM T_CYVATRA_BU_DISCOUNT_ORDER A
                             INNER JOIN MDM.T_MDM_ORG_DLR B
                                ON B.DLR_ID = A.DLR_ID
                                AND B.IS_ENABLE=1
                              LEFT JOIN T_MDM_CAR_BRAND C
                                ON C.CAR_BRAND_CODE = A.BRAND_CODE
                               AND C.IS_ENABLE = '1'
                              LEFT JOIN T_VE_DB_PURCASH_BRAND R 
                                   ON R.MODEL_NAME='VE'                                 
                                    AND R.CAR_BRAND_CODE=A.BRAND_CODE
                                    AND R.DLR_ID=A.DLR_ID
                                    AND R.IS_ENABLE = '1'
                              LEFT JOIN T_VE_DB_DLR_ACCOUNT D
                                ON D.DLR_ACCOUNT_CODE = R.USED_CAR_BRAND_CODE
                               AND D.MODEL_NAME =  R.MODEL_NAME
                               AND D.IS_ENABLE = '1'
                              LEFT JOIN T_MDM_VE_CAR_SERIES E
                                ON E.CAR_SERIES_ID = A.CAR_SERIES_ID
                              LEFT JOIN T_CYVATRA_LOOKUP_VALUE V
                                ON V.LOOKUP_VALUE_CODE = A.PERIOD
                               AND V.LOOKUP_TYPE_CODE = 'PA0060'
                               AND V.IS_ENABLE = '1'
                             WHERE 1 = 1 AND A.IS_ENABLE='1'
                               AND A.MODULE_ID = 'VE'");
            // A comma-separated list becomes a quoted IN list. Single quotes are stripped and each
            // comma becomes ','. For example, "X,Y" gives IN ('X','Y').
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sb_Sql.Append(string.Format("AND A.BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }

            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The DLR_ID value is turned into a condition on A.DLR_ID by
                // StringHelper.GetQueryConditionUseOr. Its result is appended directly to the SQL
                // text.
                sb_Sql.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }
            if (dicData.ContainsKey("INVOICE_NO") && !string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                // Partial match: keeps orders whose collect bill has a header row with an invoice
                // number containing the given text.
                dic_Variable.Add("INVOICE_NO", dicData["INVOICE_NO"]);
                sb_Sql.Append(@" AND EXISTS(SELECT * FROM T_VE_BU_INV_COLLECT_M ICM 
                            WHERE ICM.COLLECT_BILL_NO= A.COLLECT_BILL_NO AND ICM.INVOICE_NO LIKE '%' || @INVOICE_NO || '%')");
            }
            // The presence of NO_BILL_NO alone, with any value including empty, selects the second
            // branch, and COLLECT_BILL_NO is then ignored.
            if (!dicData.ContainsKey("NO_BILL_NO"))
            {
                if (dicData.ContainsKey("COLLECT_BILL_NO") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"]))
                {

                    dic_Variable.Add("COLLECT_BILL_NO", dicData["COLLECT_BILL_NO"]);
                    // NVL lets the value "0" match orders whose COLLECT_BILL_NO is null, as well
                    // as any order whose number is literally "0".
                    sb_Sql.Append(" AND NVL(A.COLLECT_BILL_NO, '0') = @COLLECT_BILL_NO");
                }
            }
            else
            {
                // Keeps orders with a null COLLECT_BILL_NO, since a null never equals
                // M.COLLECT_BILL_NO. It also keeps orders whose bill number has no enabled collect
                // header.
                sb_Sql.Append(@" AND NOT EXISTS (SELECT 'X' FROM VE.T_VE_BU_INV_COLLECT_M M WHERE M.COLLECT_BILL_NO = A.COLLECT_BILL_NO AND M.IS_ENABLE = '1')");
            }

            if (dicData.ContainsKey("DISCOUNTISNULL") && !string.IsNullOrEmpty(dicData["DISCOUNTISNULL"]))
            {
                // Any non-empty value, even "0", adds this null test.
                sb_Sql.Append(@" AND A.COLLECT_BILL_NO IS NULL  ");
            }
            if (dicData.ContainsKey("FI_CHECK_FLAG") && !string.IsNullOrEmpty(dicData["FI_CHECK_FLAG"]))
            {

                dic_Variable.Add("FI_CHECK_FLAG", dicData["FI_CHECK_FLAG"]);
                sb_Sql.Append(" AND a.FI_CHECK_FLAG = @FI_CHECK_FLAG");
            }
            if (dicData.ContainsKey("IS_LOCK") && !string.IsNullOrEmpty(dicData["IS_LOCK"]))
            {
                dic_Variable.Add("IS_LOCK", dicData["IS_LOCK"]);
                // With NVL, a filter of "0" also includes orders whose IS_LOCK is null.
                sb_Sql.Append(" AND NVL(a.IS_LOCK,'0') = @IS_LOCK");
            }

            #region 经销商权限过滤
            // "A" adds no dealer filter, and "0" forces an empty result. A value of one character
            // after trimming is matched against DLR_RELEATION, and a longer value against
            // PV_COMP_CODE. Trim is used only for the length check, so " X " takes the
            // one-character branch but is bound with its spaces.
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                if (dicData["CUST_TYPE"] != "0" && dicData["CUST_TYPE"] != "A")
                {
                    if (dicData["CUST_TYPE"].Trim().Length == 1)
                    {
                        sb_Sql.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                        dic_Variable.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                    }
                    else
                    {
                        sb_Sql.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                        dic_Variable.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                    }
                }
                // This test is separate because the branch above excludes "0".
                if (dicData["CUST_TYPE"] == "0")
                {
                    // 1=2 is always false, so the query returns no rows.
                    sb_Sql.Append(" AND 1=2 ");
                }
            }
            #endregion

            // dicData must contain the UNIQUE_FLAG entry; its indexer is read without a
            // ContainsKey check.
            dataTable = DBVairable.QueryDataByVairable(sb_Sql.ToString(), dic_Variable, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dataTable;
        }
        /// <summary>
        /// Lists purchase-return detail lines whose invoice handling method is 2, 3 or 4. Inner
        /// joins go through the purchase order line to an enabled invoice application line and its
        /// header. Return lines with no application are left out, and a line linked to several
        /// application lines appears once for each of them. The result is one page from the
        /// parser's QueryPage.
        /// </summary>
        public IDictionary<string, object> QueryPurchaseReturn(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> ReturnValue = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            // IS_REDINV is '1' only for handling method '4'. DLR_ACCOUNT_NAME uses MAX so the
            // subquery yields one value even when several brand rows match; those rows are matched
            // by brand only, not by dealer. DLR_SHORT_NAME is the customer name when H.CUST_TYPE
            // is '2' and the dealer short name otherwise, and ROWNUM keeps each of those
            // subqueries to one row. IS_DEDUCT shows null as '0', and the DECODE gives unknown
            // values the same label as '0'.
            parser.Sql(@"SELECT 0                   AS IS_SELECT,
                               DECODE(B.INVOICE_HANDLE_METHOD,'4','1','0')   AS IS_REDINV,
                               A.PUR_RETURN_ID,
                               B.PUR_RETURN_D_ID,
                               A.CAR_BRAND_CODE,
                               D.CAR_BRAND_CN, /*汽车品牌名称*/
                               B.VIN,
                               A.PURCHASE_DLR_ID, /*采购专营店ID*/
                               A.PUR_RETURN_CODE, /*消退单*/
                               C.CAR_TYPE_CODE, /*车型*/
                               C.CAR_CONFIG_CODE, /*车型配置*/
                               C.ENGINE_NO, /*发动机号*/
                               C.CAR_COLOR_NAME, /*车身颜色*/
                               A.PUR_RETURN_TYPE, /*消退类型*/
                               A.UPDATE_CONTROL_ID,
                               B.INVOICE_NO, /*发票号*/
                               H.INVOICE_APPLY_NO,
                               H.INV_APPLY_M_ID,
       
                               NVL(B.IS_DEDUCT, '0') IS_DEDUCT,
       
                               DECODE(B.IS_DEDUCT, '0', '未抵扣', '1', '抵扣', '未抵扣') AS IS_DEDUCT_NAME,
                               (SELECT MAX(E.DLR_ACCOUNT_NAME)
                                  FROM T_VE_DB_PURCASH_BRAND PB, T_VE_DB_DLR_ACCOUNT E
                                 WHERE PB.USED_CAR_BRAND_CODE = E.DLR_ACCOUNT_CODE
                                   AND PB.MODEL_NAME = E.MODEL_NAME
                                   AND E.IS_ENABLE='1'
                                   AND PB.MODEL_NAME = 'VE'
                                   AND PB.CAR_BRAND_CODE = A.Car_Brand_Code) DLR_ACCOUNT_NAME,
       
                               (SELECT LV.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE LV
                                 WHERE LV.LOOKUP_TYPE_CODE = 'VE0039'
                                   AND LV.LOOKUP_VALUE_CODE = A.PUR_RETURN_TYPE) PUR_RETURN_TYPE_NAME,
                               DECODE(H.CUST_TYPE,
                                      '2',
                                      (SELECT T.CUST_NAME
                                         FROM T_MDM_DLR_CUST_INFO T
                                        WHERE T.DLR_CUST_NO = H.CUST_ID
                                          AND ROWNUM <= 1),
                                      (SELECT E.DLR_SHORT_NAME
                                         FROM T_VE_DB_DLR_SALEINFO E
                                        WHERE E.DLR_ID = H.CUST_ID
                                          AND ROWNUM = 1)) DLR_SHORT_NAME

                          FROM T_VE_BU_PUR_RETURN_ORDER A
                          INNER JOIN T_VE_BU_PUR_RETURN_ORDER_D B
                            ON B.PUR_RETURN_ID = A.PUR_RETURN_ID                           
                           AND B.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_DLR_CAR C
                            ON C.VIN = B.VIN
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_CAR_BRAND D
                            ON D.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                           AND D.IS_ENABLE = '1'
                         INNER JOIN T_VE_BU_INV_APPLY_D G
                            ON G.LINK_ORDER_ID = B.PUR_ORDER_D_ID
                           AND G.IS_ENABLE = '1'
                         INNER JOIN T_VE_BU_INV_APPLY_M H
                            ON H.INV_APPLY_M_ID = G.INV_APPLY_M_ID
                           AND H.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'
                           AND B.PUR_RETURN_ID = A.PUR_RETURN_ID  
                           AND B.INVOICE_HANDLE_METHOD IN ('2','3', '4') /*4单独红票*/
                           AND H.INV_APPLY_M_ID = G.INV_APPLY_M_ID
                           AND G.LINK_ORDER_ID = B.PUR_ORDER_D_ID
                        ");

            // Uses the same IN-list splicing as the discount query, so "X,Y" becomes IN ('X','Y').
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                parser.Sql(string.Format(" AND A.CAR_BRAND_CODE in ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                // Filters on the return header's account code, using the same list format.
                parser.Sql(string.Format(" AND A.DLR_ACCOUNT_CODE in ('{0}')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("PURCHASE_DLR_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_DLR_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["PURCHASE_DLR_ID"], "A.PURCHASE_DLR_ID", 600));

            }
            if (dicData.ContainsKey("RETURN_STATUS") && !string.IsNullOrEmpty(dicData["RETURN_STATUS"]))
            {
                // Accepts several statuses as a comma-separated list.
                parser.Sql(string.Format(" AND A.RETURN_STATUS IN ('{0}')", dicData["RETURN_STATUS"].Replace("'", "").Replace(",", "','")));
            }
            // Return code, application number and VIN are contains-matches built with LIKE '%' ||
            // value || '%'.
            parser.Condition("PUR_RETURN_CODE", " AND A.PUR_RETURN_CODE like '%'|| @PUR_RETURN_CODE ||'%'", DbDataType.Char);
            parser.Condition("INVOICE_APPLY_NO", " AND H.INVOICE_APPLY_NO LIKE '%'|| @INVOICE_APPLY_NO || '%'", DbDataType.Char);
            parser.Condition("VIN", " AND B.VIN LIKE '%' || @VIN || '%'", DbDataType.Char);
            // With NVL, a filter of "0" also includes lines whose IS_DEDUCT is null.
            parser.Condition("IS_DEDUCT", " AND NVL(B.IS_DEDUCT, '0') = @IS_DEDUCT", DbDataType.Char);

            // The parser's paged result replaces the empty dictionary created at the start of the
            // method and is returned as it is.
            ReturnValue = parser.QueryPage(dicData, tran);

            return ReturnValue;
        }



    }
}
