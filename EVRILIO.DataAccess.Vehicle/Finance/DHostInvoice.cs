/*
 * Reads and writes host-factory invoice data for vehicle sales: summary bills, invoice
 * applications and their details, red applications, other-sales documents and their summaries, and
 * dealer invoice quotas. Query methods build Oracle SELECT text in a StringBuilder and add one AND
 * clause, with its bound parameters, for each non-empty filter key. They run it through
 * DBVairable.QueryDataByVairable, or they run a configured node under strPath through
 * QueryFunction. Write methods check the caller's dictionary and write defaults into it. They then
 * run inline SQL through SqlQueryParser.Update or a configured node through
 * DBHelper.UpdateDataInfo, inside the caller's DbTransaction. An unexpected result throws
 * DataAccessException or ConcurrencyException and leaves the rollback to the caller. Workflow
 * methods chain these steps in a fixed order. UpdateStatusOfHostInvoiceMain and the other-sales
 * audit, review and summary steps finish by writing a log row through AddInvoiceLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Collections;
using System.Data;
using EVRILIO.DataAccess.Common.Finance;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 车辆管理模块-主机厂发票数据访问
    /// </summary>
    public class DHostInvoice
    {
        /// <summary>
        /// Prefix for every configured SQL node this class runs. Each lookup joins it with a node
        /// name, such as strPath + "修改主机厂发票主单状态", so renaming it moves every node at once.
        /// </summary>
        string strPath = "CYVATRA/整车管理/车辆/主机厂发票/";


        /// <summary>
        /// 主机厂发票-构造函数
        /// </summary>
        public DHostInvoice()
        {
        }

        /// <summary>
        /// Runs the configured query found under strPath + nodeText, inside the caller's
        /// transaction. The node decides which keys of dicData it reads.
        /// </summary>
        private System.Data.DataTable QueryFunction(System.Data.Common.DbTransaction tran, string nodeText, IDictionary<string, string> dicData)
        {
            System.Data.DataTable dtResult = null;
            // The full node path and the whole caller dictionary are handed over, and the
            // configured node picks the keys it needs. The table comes back as
            // QueryDataFromConfigNew returned it, so callers such as GetOtherInvoiceNo and
            // CollectOtherInvoiceApply test it for null and for zero rows themselves.
            dtResult = EVRILIO.Tools.DBHelper.QueryDataFromConfigNew(strPath + nodeText, dicData, tran);
            return dtResult;
        }

        #region 车辆管理-财务结算-发票查询
        /// <summary>
        /// 车辆管理-财务结算-发票查询-查询
        /// </summary>
        /// <param name="dicParam">SQL参数字典</param>
        /// <returns></returns>
        public DataTable QueryBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Builds the summary-invoice query text. Only enabled rows (is_enable = '1') are
            // returned, and every optional filter below is added with AND.
            StringBuilder sbSql = new StringBuilder();
            // The query has no ORDER BY, so ROWNUM, returned as ROWNO, numbers the rows in the
            // order Oracle returns them. IS_SELECTED is a constant 0 in every row and DLR_NAME is
            // a constant empty text. Both columns exist for the result shape only and are not read
            // from any table.
            sbSql.Append(@"select ROWNUM                  ROWNO,
                   0 as IS_SELECTED,
                   a.collect_invoice_m_id, /*主键*/
                   a.update_control_id,/*并发控制字段*/
                   a.collect_invoice_date  汇总结算时间, /**/
                   a.dlr_id                专营店, /**/
                  (SELECT E.DLR_SHORT_NAME FROM T_VE_DB_DLR_SALEINFO  E WHERE E.DLR_ID=A.DLR_ID) DLR_SHORT_NAME,  
                   '' DLR_NAME,
                   a.APPLY_DLR_ID,
                   a.collect_bill_no       汇总结算单编号, /*汇总结算单编号*/
                   a.invoice_no            发票号码, /*发票号码*/
                   a.invoice_date, /**/
                   a.apply_comp_short_name, /**/
                   a.remark, /**/
                   a.collect_span_begin, /**/
                   a.collect_span_end, /**/
                   a.invoicetype           单据种类, /**/
                   a.checkdate, /**/
                   a.ifmodify, /**/
                   a.model_name, /**/
                   a.car_brand_code, /**/
                   (SELECT N.CAR_BRAND_CN FROM T_MDM_CAR_BRAND N WHERE N.CAR_BRAND_CODE=A.CAR_BRAND_CODE) CAR_BRAND_CN,  /*品牌名称*/
                   a.sdp_user_id, /**/
                   a.sdp_org_id, /**/
                   a.update_control_id, /**/
                   a.INV_AMOUNT            车款总额, /*车款总额*/
                   a.Ret_Amount            返利金额, /*返利金额*/
                   a.total_money_notax, /**/
                   a.tax_money             税额, /**/
                   a.tax_rate, /**/
                   a.exporte_date /**/
              from T_VE_BU_INV_COLLECT_M a
             where a.is_enable = '1'"
            );

            // Holds only the parameters for filters that are actually appended. A key is added
            // here only together with its placeholder in the SQL.
            IDictionary<string, string> dbParam = new Dictionary<string, string>();
            // A comma-separated value becomes one bind parameter per item. For example, "A,B,C"
            // gives "in (@CAR_BRAND_CODE_0,@CAR_BRAND_CODE_1,@CAR_BRAND_CODE_2)" with one value
            // each. Items are not trimmed, so "A, B" binds " B" with its leading space.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && (!string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"])))
            {
                string strValues = dicData["CAR_BRAND_CODE"];
                // A value with no comma still gives a one-item array, so a single brand code goes
                // through the loop once and is bound as @CAR_BRAND_CODE_0.
                string[] vArray = strValues.Split(',');
                string strParamKeys = "";
                // The loop index is also the placeholder suffix, so the n-th item in the list
                // always binds to the n-th placeholder inside the IN list.
                for (int i = 0; i < vArray.Length; i++)
                {
                    // The index suffix keeps the names unique inside this one statement. The same
                    // prefix must not be added twice to dbParam, or Add throws.
                    strParamKeys = strParamKeys + "@CAR_BRAND_CODE_" + i + ",";
                    dbParam.Add("CAR_BRAND_CODE_" + i, vArray[i]);
                }
                // Drops the trailing comma left by the loop. "@X_0,@X_1," becomes "@X_0,@X_1".
                strParamKeys = strParamKeys.TrimEnd(',');
                // Only the generated placeholder names are concatenated into the SQL text. The
                // caller's values reach the database through dbParam alone.
                sbSql.Append(" AND a.CAR_BRAND_CODE in (" + strParamKeys + ")");
            }
            // Same expansion as the brand filter. Each customer type in the list is bound as its
            // own parameter.
            if (dicData.ContainsKey("CUST_TYPE") && (!string.IsNullOrEmpty(dicData["CUST_TYPE"])))
            {
                string strValues = dicData["CUST_TYPE"];
                // With CUST_TYPE = "1,2" the array holds "1" and "2". The loop below adds
                // CUST_TYPE_0 and CUST_TYPE_1 to dbParam.
                string[] vArray = strValues.Split(',');
                string strParamKeys = "";
                for (int i = 0; i < vArray.Length; i++)
                {
                    strParamKeys = strParamKeys + "@CUST_TYPE_" + i + ",";
                    dbParam.Add("CUST_TYPE_" + i, vArray[i]);
                }
                strParamKeys = strParamKeys.TrimEnd(',');
                // With the example "1,2" this appends " AND a.CUST_TYPE in
                // (@CUST_TYPE_0,@CUST_TYPE_1)". The CUST_TYPE_ prefix differs from the brand
                // prefix, so the two lists cannot collide in dbParam.
                sbSql.Append(" AND a.CUST_TYPE in (" + strParamKeys + ")");
            }
            // Same expansion for dealer ids. A trailing comma such as "D1," yields an extra empty
            // item, which is bound as an empty value.
            if (dicData.ContainsKey("DLR_ID") && (!string.IsNullOrEmpty(dicData["DLR_ID"])))
            {
                string strValues = dicData["DLR_ID"];
                // Dealer ids are split the same way. A list such as "D1,D2,D3" becomes three
                // parameters, DLR_ID_0 to DLR_ID_2.
                string[] vArray = strValues.Split(',');
                string strParamKeys = "";
                for (int i = 0; i < vArray.Length; i++)
                {
                    strParamKeys = strParamKeys + "@DLR_ID_" + i + ",";
                    dbParam.Add("DLR_ID_" + i, vArray[i]);
                }
                strParamKeys = strParamKeys.TrimEnd(',');
                // Appends the dealer IN list after any brand and customer-type clauses. AND makes
                // the order of these clauses irrelevant to the result.
                sbSql.Append(" AND a.DLR_ID in (" + strParamKeys + ")");
            }
            // INVOICETYPE is a single-value filter compared with =. A comma inside the value is
            // taken as part of the value and is not split into a list.
            if (dicData.ContainsKey("INVOICETYPE") && (!string.IsNullOrEmpty(dicData["INVOICETYPE"])))
            {
                dbParam.Add("INVOICETYPE", dicData["INVOICETYPE"]);
                sbSql.Append(" AND a.INVOICETYPE = @INVOICETYPE");
            }

            // ASTATUS is also matched exactly as one value. A list such as "5,10" matches only a
            // row whose status is literally that text.
            if (dicData.ContainsKey("ASTATUS") && (!string.IsNullOrEmpty(dicData["ASTATUS"])))
            {
                dbParam.Add("ASTATUS", dicData["ASTATUS"]);
                sbSql.Append(" AND a.ASTATUS = @ASTATUS");
            }
            if (dicData.ContainsKey("COLLECT_BILL_NO") && (!string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"])))
            {
                // Substring match. The value is concatenated inside SQL with '%', so it stays a
                // bound parameter and is not pasted into the text.
                sbSql.Append(" AND A.COLLECT_BILL_NO like '%'|| @COLLECT_BILL_NO ||'%'");
                // The SQL text is appended before the parameter is added here. The order does not
                // matter, because binding goes by name and not by position in dbParam.
                dbParam.Add("COLLECT_BILL_NO", dicData["COLLECT_BILL_NO"]);
            }
            if (dicData.ContainsKey("INVOICE_NO") && (!string.IsNullOrEmpty(dicData["INVOICE_NO"])))
            {
                sbSql.Append(" AND A.INVOICE_NO like '%'|| @INVOICE_NO ||'%'");
                // Same substring match for the invoice number. An empty value never reaches this
                // point, so a blank filter never turns into a match-everything pattern.
                dbParam.Add("INVOICE_NO", dicData["INVOICE_NO"]);
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_BEGIN") && (!string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_BEGIN"])))
            {
                dbParam.Add("COLLECT_INVOICE_DATE_BEGIN", dicData["COLLECT_INVOICE_DATE_BEGIN"]);
                // Strictly greater than midnight of the begin day. A row stamped exactly at
                // 00:00:00 on that day is not returned.
                sbSql.Append(" AND a.COLLECT_INVOICE_DATE > to_date(@COLLECT_INVOICE_DATE_BEGIN,'YYYY-MM-DD')");
            }
            // Both date bounds may be given at once. For example, begin D1 and end D2 select rows
            // after midnight of D1 and before midnight of D2.
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_END") && (!string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_END"])))
            {
                dbParam.Add("COLLECT_INVOICE_DATE_END", dicData["COLLECT_INVOICE_DATE_END"]);
                // Strictly less than midnight of the end day, so rows from the end day itself are
                // excluded. To include day D, pass D+1.
                sbSql.Append(" AND a.COLLECT_INVOICE_DATE < to_date(@COLLECT_INVOICE_DATE_END,'YYYY-MM-DD')");
            }
            // CREATED_DATE uses the same strict bounds as the collect date. The begin bound
            // excludes midnight exactly, and the end day itself is left out.
            if (dicData.ContainsKey("CREATED_DATE_BEGIN") && (!string.IsNullOrEmpty(dicData["CREATED_DATE_BEGIN"])))
            {
                dbParam.Add("CREATED_DATE_BEGIN", dicData["CREATED_DATE_BEGIN"]);
                sbSql.Append(" AND a.CREATED_DATE > to_date(@CREATED_DATE_BEGIN,'YYYY-MM-DD')");
            }
            // Pass the day after the last wanted day as the end value. For example, to include D,
            // send D+1.
            if (dicData.ContainsKey("CREATED_DATE_END") && (!string.IsNullOrEmpty(dicData["CREATED_DATE_END"])))
            {
                dbParam.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
                sbSql.Append(" AND a.CREATED_DATE < to_date(@CREATED_DATE_END,'YYYY-MM-DD')");
            }
            if (dicData.ContainsKey("VIN") && (!string.IsNullOrEmpty(dicData["VIN"])))
            {
                // Matches a summary if any of its linked application details has a VIN containing
                // the text. Summaries are reached through T_VE_BU_INV_COLLECT_D.
                sbSql.Append(@" AND exists(select iad.vin from T_VE_BU_INV_APPLY_D iad,T_VE_BU_INV_COLLECT_D b  
                    where iad.inv_apply_d_id=b.inv_apply_d_id and b.collect_invoice_m_id=a.collect_invoice_m_id and iad.vin like '%'|| @VIN ||'%')");
                // The VIN is bound once and used inside the EXISTS subquery. A partial VIN of a
                // few characters can match many summaries.
                dbParam.Add("VIN", dicData["VIN"]);
            }

            if (dicData.ContainsKey("EXPRESS_NO") && (!string.IsNullOrEmpty(dicData["EXPRESS_NO"])))
            {
                // EXISTS keeps one row per summary even when several express records match.
                sbSql.Append(@" AND exists(select * from T_VE_BU_INVO_EXPRESS ie 
                    where ie.invoice_no=a.invoice_no and ie.express_no like '%'|| @EXPRESS_NO ||'%') ");
                // The express number is matched against express records linked by invoice number.
                // A summary with no invoice number has no such link and is dropped when this
                // filter is set.
                dbParam.Add("EXPRESS_NO", dicData["EXPRESS_NO"]);
            }

            // Links to discount orders through COLLECT_BILL_NO and not through the summary id. A
            // summary matches when any discount order on its bill number has a code containing the
            // text.
            if (dicData.ContainsKey("DISCOUNT_BILL_CODE") && (!string.IsNullOrEmpty(dicData["DISCOUNT_BILL_CODE"])))
            {
                sbSql.Append(@" AND exists(select * from T_VE_BU_DISCOUNT_ORDER do 
                    where do.collect_bill_no=a.collect_bill_no and do.discount_bill_code like '%'|| @DISCOUNT_BILL_CODE ||'%')");
                dbParam.Add("DISCOUNT_BILL_CODE", dicData["DISCOUNT_BILL_CODE"]);
            }

            // The begin and end express-date filters are separate EXISTS clauses. With both set,
            // two different express records may satisfy them, so they are not required to be one
            // record inside the range.
            if (dicData.ContainsKey("EXPRESS_DATE_BEGIN") && (!string.IsNullOrEmpty(dicData["EXPRESS_DATE_BEGIN"])))
            {
                sbSql.Append(@" AND exists(select * from T_VE_BU_INVO_EXPRESS ie 
                    where ie.invoice_no=a.invoice_no and ie.EXPRESS_DATE > to_date(@EXPRESS_DATE_BEGIN,'YYYY-MM-DD')) ");
                // The begin filter passes when at least one express record of the invoice was sent
                // after midnight of the begin day.
                dbParam.Add("EXPRESS_DATE_BEGIN", dicData["EXPRESS_DATE_BEGIN"]);
            }

            if (dicData.ContainsKey("EXPRESS_DATE_END") && (!string.IsNullOrEmpty(dicData["EXPRESS_DATE_END"])))
            {
                sbSql.Append(@" AND exists(select * from T_VE_BU_INVO_EXPRESS ie 
                    where ie.invoice_no=a.invoice_no and ie.EXPRESS_DATE < to_date(@EXPRESS_DATE_END,'YYYY-MM-DD')) ");
                // The end filter passes when at least one express record was sent before midnight
                // of the end day. The end day itself is excluded.
                dbParam.Add("EXPRESS_DATE_END", dicData["EXPRESS_DATE_END"]);
            }

            // dicData must contain StaticConstant.UNIQUE_FLAG. With a Dictionary implementation a
            // missing key throws KeyNotFoundException before any query runs.
            DataTable dtResult = DBVairable.QueryDataByVairable(sbSql.ToString(), dbParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            // The tran argument is not passed on. The query is sent with null as the last argument
            // of QueryDataByVairable.
            return dtResult;
        }
        #endregion

        #region 主机厂开票-主机厂发票查询
        /// <summary>
        /// 主机厂开票-发票申请管理-查询
        /// </summary>
        /// <param name="tran">DB事物对象</param>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public DataTable QueryApplyBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // One builder serves three result shapes: return orders, discount orders, or invoice
            // applications. Which one is chosen depends on "action" and "QUERYDISCOUNT".
            StringBuilder sbSql = new StringBuilder();
            // A fresh dictionary is built for each call. Only the branch that runs adds keys to
            // it, so the three result shapes never share parameters.
            IDictionary<string, string> dbParam = new Dictionary<string, string>();
            // Stays null when QUERYDISCOUNT is "0". Otherwise the branch that runs the query
            // assigns it.
            System.Data.DataTable dtResult = null;
            // The "财务结算" action switches to return-order lines instead of invoice applications. It
            // returns here and never reaches the other branch.
            if (dicData.ContainsKey("action") && dicData["action"] == "财务结算")
            {
                // The inner join on INVOICE_HANDLE_METHOD = '1' keeps only return lines handled
                // that way. A return order with no such line produces no row.
                sbSql.Append(@"select 0 as COLUMN1,0 as COLUMN2,
                a.PUR_RETURN_ID,
                a.car_brand_code,
                (select v.Car_Brand_Cn from V_VE_BASE_CARTYPECONFIG v 
                where v.CAR_BRAND_CODE =A.Car_Brand_Code AND ROWNUM=1 ) as Car_Brand_Cn,/*汽车品牌名称*/
                b.vin,
                a.PURCHASE_DLR_ID ,/*采购专营店ID*/    
                (select zyd.dlr_short_name from T_VE_DB_DLR_SALEINFO ZYD where zyd.dlr_id=a.purchase_dlr_id) 专营店,
                (SELECT MAX(M.INVOICE_APPLY_NO) FROM T_VE_BU_INV_APPLY_M M,T_VE_BU_INV_APPLY_D D 
                WHERE M.INV_APPLY_M_ID=D.INV_APPLY_M_ID AND D.LINK_ORDER_ID=B.PUR_RETURN_D_ID) 发票申请单,
                a.PUR_RETURN_CODE,/*消退单*/    
                c.car_type_code,/*车型*/
                c.car_config_code,/*车型配置*/
                c.engine_no,/*发动机号*/
                c.car_color_name,/*车身颜色*/
                a.PUR_RETURN_TYPE,/*消退类型*/
                b.invoice_no,/*发票号*/
                DECODE(b.IS_DEDUCT, '0', '未抵扣', '1', '抵扣') AS 发票状态
                from T_VE_BU_PUR_RETURN_ORDER a
                join T_VE_BU_PUR_RETURN_ORDER_D b on a.pur_return_id=b.pur_return_id and b.INVOICE_HANDLE_METHOD='1'
                left join T_MDM_CAR c on c.vin=b.vin where a.is_enable='1' ");

                // Same comma expansion as in QueryBill, here on the return order's brand through
                // alias A.
                if (dicData.ContainsKey("CAR_BRAND_CODE") && (!string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"])))
                {
                    string strValues = dicData["CAR_BRAND_CODE"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@CAR_BRAND_CODE_" + i + ",";
                        dbParam.Add("CAR_BRAND_CODE_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    sbSql.Append(" AND A.CAR_BRAND_CODE in (" + strParamKeys + ")");
                }
                // Filters on the purchasing dealer of the return order. The list is expanded into
                // PURCHASE_DLR_ID_0, PURCHASE_DLR_ID_1 and so on.
                if (dicData.ContainsKey("PURCHASE_DLR_ID") && (!string.IsNullOrEmpty(dicData["PURCHASE_DLR_ID"])))
                {
                    string strValues = dicData["PURCHASE_DLR_ID"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@PURCHASE_DLR_ID_" + i + ",";
                        dbParam.Add("PURCHASE_DLR_ID_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    // With "D1,D2" this appends " AND A.PURCHASE_DLR_ID in
                    // (@PURCHASE_DLR_ID_0,@PURCHASE_DLR_ID_1)".
                    sbSql.Append(" AND A.PURCHASE_DLR_ID in (" + strParamKeys + ")");
                }
                if (dicData.ContainsKey("PUR_RETURN_CODE") && (!string.IsNullOrEmpty(dicData["PUR_RETURN_CODE"])))
                {
                    // Substring match on the return-order code, bound as one parameter and wrapped
                    // in '%' inside the SQL.
                    sbSql.Append(" AND A.PUR_RETURN_CODE like '%'|| @PUR_RETURN_CODE ||'%'");
                    dbParam.Add("PUR_RETURN_CODE", dicData["PUR_RETURN_CODE"]);
                }
                if (dicData.ContainsKey("INVOICE_APPLY_NO") && (!string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"])))
                {
                    // Filters by application number through the detail's LINK_ORDER_ID. It matches
                    // a return line only if some application detail points at that line.
                    sbSql.Append(@"and exists(SELECT M.INVOICE_APPLY_NO FROM T_VE_BU_INV_APPLY_M M,T_VE_BU_INV_APPLY_D D 
                    WHERE M.INV_APPLY_M_ID=D.INV_APPLY_M_ID 
                    AND D.LINK_ORDER_ID=B.PUR_RETURN_D_ID 
                    AND M.Invoice_Apply_No like '%'|| @INVOICE_APPLY_NO ||'%')");
                    // The value is bound once and used only inside the EXISTS subquery, so return
                    // lines never linked to an application are dropped when this filter is set.
                    dbParam.Add("INVOICE_APPLY_NO", dicData["INVOICE_APPLY_NO"]);
                }
                // IS_DEDUCT takes a list such as "0,1" and is expanded like the other IN filters.
                // The display column maps '0' and '1' to text, and any other value shows as null.
                if (dicData.ContainsKey("IS_DEDUCT") && (!string.IsNullOrEmpty(dicData["IS_DEDUCT"])))
                {
                    string strValues = dicData["IS_DEDUCT"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@IS_DEDUCT_" + i + ",";
                        dbParam.Add("IS_DEDUCT_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    sbSql.Append(" AND b.IS_DEDUCT in (" + strParamKeys + ")");
                }
                // The return-order result is returned here. The application filters further down
                // never apply to it, even if their keys are present in dicData.
                dtResult = DBVairable.QueryDataByVairable(sbSql.ToString(), dbParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                return dtResult;
            }
            else
            {
                // The key's presence alone enters this branch. "0" returns null, and callers must
                // handle a null table. "1" returns discount orders. Any other value falls through
                // to the application query below.
                if (dicData.ContainsKey("QUERYDISCOUNT"))
                {
                    // Clear is harmless here because nothing has been appended yet on this path.
                    sbSql.Clear();
                    // The comparison is exact on the string, so a value such as " 0" with a space
                    // is not treated as "0" and goes on to the next test.
                    if (dicData["QUERYDISCOUNT"] == "0")
                    {
                        return null;
                    }
                    // Only "1" runs the discount-order query. Any other value leaves sbSql empty
                    // and falls through to the application query below.
                    if (dicData["QUERYDISCOUNT"] == "1")
                    {
                        // The 'where 1 = 1' lets every optional filter start with AND. Each lookup
                        // subquery carries rownum = 1, so a duplicate dealer, brand or series row
                        // cannot make Oracle raise a more-than-one-row error for a scalar
                        // subquery.
                        sbSql.Append(@"select rownum                as rowno, /*行号*/
                                           A.DISCOUNT_ORDER_ID   as DISCOUNT_ORDER_ID /*ID*/,
                                           A.DISCOUNT_ORDER_CODE as DISCOUNT_ORDER_CODE /*折扣编号*/,
                                           A.PREPAY_AMOUNT       as PREPAY_AMOUNT /*上账金额*/,
                                           A.CREATED_DATE        as CREATED_DATE /*创建时间*/,
                                           A.COLLECT_BILL_NO     as COLLECT_BILL_NO /*汇总单号*/,
       
                                           A.DLR_ID as DLR_ID /*专营店ID*/,
                                           (select dlr.dlr_short_name
                                              from T_VE_DB_DLR_SALEINFO dlr
                                             where dlr.dlr_id = a.dlr_id
                                               and rownum = 1) dlr_short_name,
                                           A.DISCOUNT_TYPE_ID as DISCOUNT_TYPE_ID /*折扣种类ID*/,
                                           A.DISCOUNT_AMOUNT as DISCOUNT_AMOUNT /*折扣金额*/,
                                           A.MODULE_ID as MODULE_ID /*模块*/,
                                           A.BRAND_CODE as BRAND_CODE /*所属品牌*/,
                                           (select CB.Car_Brand_Cn
                                              from T_MDM_CAR_BRAND CB
                                             where cb.car_brand_code = a.brand_code
                                               and rownum = 1) Car_Brand_Cn,
                                           A.REMARK as REMARK /*备注*/,
                                           A.PERIOD as PERIOD /*所属期间*/,
                                           A.CAR_SERIES_ID as CAR_SERIES_ID /*车系*/,
                                           (select CBS.CAR_SERIES_CODE
                                              from V_VE_BASE_BASESERIES CBS
                                             where CBS.CAR_SERIES_ID = A.CAR_SERIES_ID
                                               and rownum = 1) CAR_SERIES_CODE,
                                           A.UPDATE_CONTROL_ID as UPDATE_CONTROL_ID /*并发控制字段*/
                                      from T_CYVATRA_BU_DISCOUNT_ORDER A
                                     where 1 = 1");
                        if (dicData.ContainsKey("INVOICE_NO") && (!string.IsNullOrEmpty(dicData["INVOICE_NO"])))
                        {
                            // Finds discount orders whose bill number belongs to a summary whose
                            // invoice number contains the given text.
                            dbParam.Add("INVOICE_NO", dicData["INVOICE_NO"]);
                            sbSql.Append(@" AND exists(select * from T_VE_BU_INV_COLLECT_M icm 
                            where icm.collect_bill_no= a.collect_bill_no and icm.INVOICE_NO like '%' || @INVOICE_NO || '%')");
                        }

                        // Exact match on the summary bill number, unlike the substring matches
                        // used elsewhere.
                        if (dicData.ContainsKey("COLLECT_BILL_NO") && (!string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"])))
                        {
                            dbParam.Add("COLLECT_BILL_NO", dicData["COLLECT_BILL_NO"]);
                            sbSql.Append(" AND a.COLLECT_BILL_NO = @COLLECT_BILL_NO");
                        }
                        // No ROWNUM or other filter limits this result beyond INVOICE_NO and
                        // COLLECT_BILL_NO, so without them every discount order is returned.
                        dtResult = DBVairable.QueryDataByVairable(sbSql.ToString(), dbParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                        return dtResult;
                    }
                }
                // Red invoices (INVOICE_APPLY_TYPE '3') are excluded here. QueryRedInvoice returns
                // only type '3', so the two queries split the applications between them.
                sbSql.Append(@"SELECT    
            0 as checkbox,
            A.INV_APPLY_M_ID,  /*发票申请单ID*/
              A.INVOICE_APPLY_NO,  /*发票申请单号  IV+八位日期+四位流水(含字母)*/
              A.INVOICE_APPLY_TYPE,  /*发票申请单类别  1.销售发票2.增值税发票3.红票*/
              decode(a.INVOICE_APPLY_TYPE,'1','销售发票','2','增值税发票','3','红票') INVOICE_APPLY_TYPE_CN,
              A.APPLICANT_NAME,/*单位名称*/
              A.APPLICANT_ADDR,/*申请单位地址*/
              A.DLR_ID,  /*专营店ID*/
             (SELECT E.DLR_SHORT_NAME FROM T_VE_DB_DLR_SALEINFO  E WHERE E.DLR_ID=A.DLR_ID) DLR_SHORT_NAME,  
             A.CUST_ID,  /*客户ID*/
             A.CUST_TYPE,  /*客户类别*/
             (select lv.lookup_value_name from T_CYVATRA_lookup_value lv 
             where lv.LOOKUP_type_CODE='SE0121' and lv.lookup_value_code=a.cust_type  and rownum=1)  CUST_TYPE_CN,/*客户类别名称*/
             (SELECT CC.CONTRACT_CODE FROM T_VE_BU_CREDIT_CONTRACT CC 
             WHERE CC.CREDIT_CONTRACT_ID=A.CREDIT_CONTRACT_ID) CREDIT_CONTRACT_ID,  /*国内信用证合同信息表ID   名称待定*/
             TO_CHAR(A.CREATED_DATE,'YYYY-MM-DD') APPLY_DATE,/*发票申请单日期*/
             A.CAR_BRAND_CODE,/*品牌编码*/
             (SELECT N.CAR_BRAND_CN FROM T_MDM_CAR_BRAND N WHERE N.CAR_BRAND_CODE=A.CAR_BRAND_CODE) CAR_BRAND_CN,  /*品牌名称*/
             A.MODEL_NAME,  /*模块名称*/
             F_CYVATRA_GET_EMPNAME_BY_USERID(A.Creator) 业务员,
             F_CYVATRA_GET_EMPNAME_BY_EMPID(A.Cust_Id) 客户姓名,
             NVL(A.INV_APPLY_AMOUNT,0) + NVL(A.TRANSPORT_COST,0) INV_APPLY_AMOUNT,/*发票申请单总金额*/
             A.RED_INV_APPLY_TYPE,/*红票申请单开票类型*/
             decode(A.RED_INV_APPLY_TYPE,'1','是'，'否') 单独开红票,
             A.PRINT_TIMES,/*打印次数*/
             F_CYVATRA_GET_EMPNAME_BY_EMPID(A.Check_Emp_Id) VERIFIER/*审核人*/,
             F_DB_GETLOOKVALUE('VE0004',A.INVOICE_APPLY_TYPE,'') INVOICE_APPLY_TYPE_NAME,/*采购单类别*/
             F_DB_GETLOOKVALUE('VE0146',A.INVOICE_APPLY_STATUS,'') INVOICE_APPLY_STATUS_NAME,
             A.INVOICE_APPLY_STATUS,/*发票申请状态*/
             NVL((SELECT COUNT(1) FROM T_VE_BU_INV_APPLY_D D WHERE D.IS_ENABLE='1' AND D.INV_APPLY_M_ID=A.INV_APPLY_M_ID),0) QTY,
             '' GHDW/*购货单位*/,
             '' ORGAN_CODE/*机构代码*/,
             '' CHUKU_BILL_NO/*出库单号码*/,
             A.APPLICANT_TAX TAX_NO/*税号*/,
             '' STORAGE_CN/*仓库名称*/,
             A.APPLICANT_BANK BANK_CN/*开户行*/,
             A.APPLICANT_BANK_ACCOUNT BANK_NO/*帐号*/,
             '' CHUKU_DATE/*出库日期*/,
             (A.TRANSPORT_START_PLACE||'->'||A.TRANSPORT_ARRIVE_PLACE) GENGIN_END_ADDR/*运输地址起讫*/,
             '' DISCOUNT_ITEM/*折扣项目*/,
             '' DISCOUNT_MONEY/*折扣金额*/,
             A.TRANSPORT_COST FREIGHT/*运费*/,
             '' REMARK/*备注*/,
            A.UPDATE_CONTROL_ID,/*控制并发字段*/
            b.VIN VIN,
            b.INVOICE_AMOUNT,/*开票价*/
            c.car_type_code /*车型*/,
            c.car_config_code /*车型配置*/,
            c.engine_no /*发动机号*/,
            c.car_color_name /*车身颜色*/
            FROM   T_VE_BU_INV_APPLY_M A   /*发票申请单*/
            left join T_VE_BU_INV_APPLY_D B on A.INV_APPLY_M_ID=B.INV_APPLY_M_ID
            left join T_MDM_CAR c on c.vin=b.vin
            WHERE A.IS_ENABLE='1' AND INVOICE_APPLY_TYPE<>'3'");
                // Finds the parent application of one detail id. EXISTS keeps every detail row of
                // that parent, because the join to B below is not narrowed.
                if (dicData.ContainsKey("INV_APPLY_D_ID") && (!string.IsNullOrEmpty(dicData["INV_APPLY_D_ID"])))
                {
                    // The detail id is an exact match, bound as one parameter.
                    dbParam.Add("INV_APPLY_D_ID", dicData["INV_APPLY_D_ID"]);
                    sbSql.Append(@" AND exists(select * from T_VE_BU_INV_APPLY_D iad 
                    where iad.inv_apply_m_id=a.inv_apply_m_id and iad.inv_apply_d_id=@INV_APPLY_D_ID)");
                }

                if (dicData.ContainsKey("DLR_ID") && (!string.IsNullOrEmpty(dicData["DLR_ID"])))
                {
                    // Dealer list expansion for applications. Each id becomes DLR_ID_n, and the
                    // clause applies to the application's DLR_ID.
                    string strValues = dicData["DLR_ID"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@DLR_ID_" + i + ",";
                        dbParam.Add("DLR_ID_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    sbSql.Append(" AND A.DLR_ID in (" + strParamKeys + ")");
                }

                // Brand list for applications, expanded in the same way as in QueryBill.
                if (dicData.ContainsKey("CAR_BRAND_CODE") && (!string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"])))
                {
                    string strValues = dicData["CAR_BRAND_CODE"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@CAR_BRAND_CODE_" + i + ",";
                        dbParam.Add("CAR_BRAND_CODE_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    sbSql.Append(" AND A.CAR_BRAND_CODE in (" + strParamKeys + ")");
                }

                // 联动查询
                // 经销商采购单类型
                if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && (!string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"])))
                {
                    // Compares lookup display names, not codes. The purchase-order type code is
                    // turned into its VE0004 name and matched against the name of the application
                    // type.
                    string SqlStr = @"and F_DB_GETLOOKVALUE('VE0004',A.INVOICE_APPLY_TYPE,'')=
                (select LOOKUP_VALUE_NAME from T_CYVATRA_lookup_value where LOOKUP_type_CODE='VE0004' 
                and LOOKUP_VALUE_CODE=@PURCHASE_ORDER_TYPE_ID)";
                    // If the code has no VE0004 row, the subquery returns null. The = comparison
                    // is then never true, and no application matches.
                    dbParam.Add("PURCHASE_ORDER_TYPE_ID", dicData["PURCHASE_ORDER_TYPE_ID"]);
                    sbSql.Append(SqlStr);
                }
                // 客户类别
                if (dicData.ContainsKey("CUST_TYPE") && (!string.IsNullOrEmpty(dicData["CUST_TYPE"])))
                {
                    // Customer-type list on the application. For example, "1,2" gives CUST_TYPE_0
                    // and CUST_TYPE_1.
                    string strValues = dicData["CUST_TYPE"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@CUST_TYPE_" + i + ",";
                        dbParam.Add("CUST_TYPE_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    sbSql.Append(" AND A.CUST_TYPE in (" + strParamKeys + ")");
                }
                //小车类别 小车类型
                if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && (!string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"])))
                {
                    // Small-car type is an exact single-value match.
                    sbSql.Append(" AND A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
                    dbParam.Add("SMALL_CAR_TYPE_ID", dicData["SMALL_CAR_TYPE_ID"]);
                }
                //发票申请单类别
                if (dicData.ContainsKey("INVOICE_APPLY_TYPE") && (!string.IsNullOrEmpty(dicData["INVOICE_APPLY_TYPE"])))
                {
                    // The base WHERE already excludes type '3', so putting "3" in this list adds
                    // no rows. A list of only "3" returns nothing.
                    string strValues = dicData["INVOICE_APPLY_TYPE"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@INVOICE_APPLY_TYPE_" + i + ",";
                        dbParam.Add("INVOICE_APPLY_TYPE_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    sbSql.Append(" AND A.INVOICE_APPLY_TYPE in (" + strParamKeys + ")");
                }
                //发票申请单号code
                if (dicData.ContainsKey("INVOICE_APPLY_NO") && (!string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"])))
                {
                    // Substring match on the application number.
                    sbSql.Append(" AND A.INVOICE_APPLY_NO like '%'|| @INVOICE_APPLY_NO ||'%'");
                    dbParam.Add("INVOICE_APPLY_NO", dicData["INVOICE_APPLY_NO"]);
                }

                //发票申请时间 起始日期
                if (dicData.ContainsKey("CREATED_DATE_BEG") && (!string.IsNullOrEmpty(dicData["CREATED_DATE_BEG"])))
                {
                    // Begin is inclusive (>=) here, unlike QueryBill, which uses strict >. End
                    // stays exclusive, so day D needs D+1.
                    sbSql.Append(" AND A.CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD')");
                    // For example, a begin of D keeps rows created at or after midnight of D.
                    dbParam.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"]);
                }
                if (dicData.ContainsKey("CREATED_DATE_END") && (!string.IsNullOrEmpty(dicData["CREATED_DATE_END"])))
                {
                    sbSql.Append(" AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')");
                    dbParam.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
                }

                // Status list. For example, "1,5" keeps applications in either status.
                if (dicData.ContainsKey("INVOICE_APPLY_STATUS") && (!string.IsNullOrEmpty(dicData["INVOICE_APPLY_STATUS"])))
                {
                    string strValues = dicData["INVOICE_APPLY_STATUS"];
                    string[] vArray = strValues.Split(',');
                    string strParamKeys = "";
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        strParamKeys = strParamKeys + "@INVOICE_APPLY_STATUS_" + i + ",";
                        dbParam.Add("INVOICE_APPLY_STATUS_" + i, vArray[i]);
                    }
                    strParamKeys = strParamKeys.TrimEnd(',');
                    sbSql.Append(" AND A.INVOICE_APPLY_STATUS in (" + strParamKeys + ")");
                }



                // The invoice number is on the summary header, so the filter walks summary,
                // summary detail, application detail, then back to this application.
                if (dicData.ContainsKey("INVOICE_NO") && (!string.IsNullOrEmpty(dicData["INVOICE_NO"])))
                {
                    // The invoice number is bound once. One application can match through any of
                    // its details that belongs to a summary with that invoice number.
                    dbParam.Add("INVOICE_NO", dicData["INVOICE_NO"]);
                    sbSql.Append(@"  and exists
                             (select *
                                      from T_VE_BU_INV_COLLECT_M icm,
                                           T_VE_BU_INV_COLLECT_D icd,
                                           T_VE_BU_INV_APPLY_D   iad
                                     where icd.inv_apply_d_id = iad.inv_apply_d_id
                                       and icm.collect_invoice_m_id = icd.collect_invoice_m_id
                                       and iad.inv_apply_m_id = a.inv_apply_m_id
                                       and icm.INVOICE_NO like '%' || @INVOICE_NO || '%')");
                }
                // The field name is sent as a bind value. Oracle compares a bound value as a
                // constant, so the column to sort by is not taken from it.
                if (dicData.ContainsKey("ORDERBYFIELD") && (!string.IsNullOrEmpty(dicData["ORDERBYFIELD"])))
                {
                    sbSql.Append(" order by @ORDERBYFIELD");
                    dbParam.Add("ORDERBYFIELD", dicData["ORDERBYFIELD"]);
                }
                // The result has one row per application detail because of the left join to B. An
                // application with no details still appears once, with a null VIN and amount.
                dtResult = DBVairable.QueryDataByVairable(sbSql.ToString(), dbParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                return dtResult;
            }
        }


        /// <summary>
        /// 主机厂开票-发票申请管理-查询明细
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public DataTable QueryApplyBill_Detail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Builds the detail query for the application screen.
            StringBuilder sbSql = new StringBuilder();
            // Detail rows for one application. Columns shown as '' are placeholders kept for the
            // screen layout.
            sbSql.Append(@"select 
            ROWNUM as RN,
            A.Inv_Apply_m_Id,
            A.INV_APPLY_D_ID,
            A.INVOICE_AMOUNT,/*开票价？？*/
            A.Car_Config_Id,/*车型配置ID*/
            A.VIN,/**/
            '' 合格证号,
            '' 颜色价格,
            '' 内饰,
            '' 内饰价格,
            '' 车价,
            B.Car_Type_Code,/*车型*/
            B.Engine_No,/*发动机号*/
            B.Qualified_Cert_No,/**/
            A.Car_Color_Id,/*车身颜色ID*/
            B.Car_Color_Name,/*车身颜色*/
            to_char(A.Send_Car_Date,'YYYY-MM-DD') Send_Car_Date,/*出库日期？？*/
            A.UPDATE_CONTROL_ID
            from T_VE_BU_INV_APPLY_D A 
            left join T_MDM_CAR B on a.vin=b.vin
            where A.is_enable='1'
            " );

            // Only INV_APPLY_M_ID is bound. Any other key in dicData is ignored by this query.
            IDictionary<string, string> dbParam = new Dictionary<string, string>();
            // Without INV_APPLY_M_ID every enabled detail row of every application is returned.
            if (dicData.ContainsKey("INV_APPLY_M_ID") && (!string.IsNullOrEmpty(dicData["INV_APPLY_M_ID"])))
            {
                dbParam.Add("INV_APPLY_M_ID", dicData["INV_APPLY_M_ID"]);
                // For example, INV_APPLY_M_ID = "m1" returns the enabled details of application
                // m1, in the order Oracle returns them and numbered by RN.
                sbSql.Append(" AND A.INV_APPLY_M_ID = @INV_APPLY_M_ID");
            }
            
            // Send_Car_Date is returned as 'YYYY-MM-DD' text and not as a date, so callers that
            // sort or compare it work on strings.
            DataTable dtResult = DBVairable.QueryDataByVairable(sbSql.ToString(), dbParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtResult;
        }
        #endregion
        #region 其他销售发票申请单
        /// <summary>
        /// 其他销售发票申请单查询
        /// </summary>
        public DataTable QueryOtherApplyInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Stays null until the query below assigns it.
            System.Data.DataTable dtResult = null;
            // This writes default dates into the caller's dictionary under the "#...#" keys. The
            // filters below read the keys without '#', so these defaults do not narrow this query.
            if (!dicData.ContainsKey("#CREATED_DATE_BEG#") || string.IsNullOrEmpty(dicData["#CREATED_DATE_BEG#"]))
            {
                dicData["#CREATED_DATE_BEG#"] = DateHelper.HandleBeginDate("");
            }
            if (!dicData.ContainsKey("#CREATED_DATE_END#") || string.IsNullOrEmpty(dicData["#CREATED_DATE_END#"]))
            {
                dicData["#CREATED_DATE_END#"] = DateHelper.HandleEndDate("");
            }
            // dicParam holds only the bound values. dicData itself is not passed to the query.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 	 A.INV_OTH_ID,	/*单据ID*/
	 A.INV_OTH_ITEM_ID,	/*单据项目ID*/
	 A.INV_OTH_TYPE_ID,	/*单据类别ID*/
   (SELECT I.DISCOUNT_ITEM_NAME FROMO FROM T_VE_DB_VE_DISCOUNT_ITEM I WHERE I.DISCOUNT_ITEM_ID=A.INV_OTH_ITEM_ID) INV_OTH_ITEM_NAME,
   (SELECT OST.OTHER_SALE_TYPE_CN FROM T_VE_DB_OTHER_SALE_TYPE OST WHERE OST.OTHER_SALE_TYPE_CODE=A.INV_OTH_TYPE_ID) INV_OTH_TYPE_NAME,
	 A.INV_OTH_NO,	/*单据号*/
	 A.DLR_ID,	/*专营店ID*/
         (SELECT E.DLR_SHORT_NAME FROM T_VE_DB_DLR_SALEINFO  E WHERE E.DLR_ID=A.DLR_ID) DLR_SHORT_NAME, 
	 A.LINK_ORDER_ID,	/*关联单据ID 关联AI汇总单号*/
	 A.BEGIN_DATE,	/*所属时段开始日期*/
	 A.END_DATE,	/*所属时段结束日期*/
	 A.INVOIECES_ID,	/*产品ID*/
	 A.INV_OTH_NUM,	/*数量*/
	 A.PRICE,	/*价格*/
	 A.INV_OTH_SUM,	/*总金额*/
	 A.REMARK,	/*备注*/
	 A.MODEL_NAME,	/*模块名称*/
	 A.CAR_BRAND_CODE,	/*品牌编码*/
	 A.INV_OTH_STATUS,	/*状态*/
   DECODE( A.INV_OTH_STATUS, '1', '启用', '停用') INV_OTH_STATUS_CN，/*状态*/
	 A.INPUT_TYPE,	/*输入类别 1.批量导入 0 手工输入*/
	 A.BU_CHECKER,	/*业务审核人*/
	 A.BU_CHECK_DATE,	/*业务审核时间*/
	 A.BUSINESS_DOUBLE_PERSON,	/*业务复核人*/
	 A.BUSINESS_DOUBLE_DATE,	/*业务复核时间*/
	 A.FI_ADUIT_PERSON,	/*财务审核人*/
	 A.FI_ADUIT_DATE,	/*财务审核日期*/
	 A.SPARE_COLUMN1,	/*备份字段*/
	 A.SPARE_COLUMN2,	/*备份字段*/
	 A.SPARE_COLUMN3,	/*备份字段*/
   A.CREATED_DATE,	/*创建日期*/
	 A.IS_ENABLE,	/*是否可用*/
	 DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	 A.UPDATE_CONTROL_ID	/*并发控制字段*/
       FROM 	T_VE_BU_OTH_INV A 	/*其他销售发票*/
       WHERE A.IS_ENABLE='1'");
            // These filters test ToString() != "" and not IsNullOrEmpty. A key that is present
            // with a null value therefore throws NullReferenceException instead of being skipped.
            if (dicData.ContainsKey("INV_OTH_ID") && dicData["INV_OTH_ID"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_ID=@INV_OTH_ID ");
                // INV_OTH_ID narrows the result to one document. The other filters still apply on
                // top of it.
                dicParam.Add("INV_OTH_ID", dicData["INV_OTH_ID"].ToString());
            }
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                // A single parameter inside IN binds the whole string as one value. "D1,D2"
                // matches only a dealer whose id is literally "D1,D2", so pass one id here.
                strSql.Append(" AND A.DLR_ID in (@DLR_ID) ");
                dicParam.Add("DLR_ID", dicData["DLR_ID"].ToString());
            }
            if (dicData.ContainsKey("CREATED_DATE_BEG") && dicData["CREATED_DATE_BEG"].ToString() != "")
            {
                // CREATED_DATE is unqualified. It resolves to A because T_VE_BU_OTH_INV is the
                // only table in FROM.
                strSql.Append(" AND CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD') ");
                // For example, a begin of D keeps documents created at or after midnight of D.
                dicParam.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("CREATED_DATE_END") && dicData["CREATED_DATE_END"].ToString() != "")
            {
                // The +1 makes the end day inclusive. An end of D accepts everything before
                // midnight of D+1.
                strSql.Append(" AND CREATED_DATE<TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"].ToString());
            }
            if (dicData.ContainsKey("INV_OTH_ITEM_ID") && dicData["INV_OTH_ITEM_ID"].ToString() != "")
            {
                // Same single-value IN as DLR_ID. A comma list is not split.
                strSql.Append(" AND A.INV_OTH_ITEM_ID in (@INV_OTH_ITEM_ID) ");
                dicParam.Add("INV_OTH_ITEM_ID", dicData["INV_OTH_ITEM_ID"].ToString());
            }
            if (dicData.ContainsKey("INV_OTH_TYPE_ID") && dicData["INV_OTH_TYPE_ID"].ToString() != "")
            {
                // Type id, status, module name and brand below are each exact single-value
                // matches.
                strSql.Append(" AND A.INV_OTH_TYPE_ID=@INV_OTH_TYPE_ID ");
                dicParam.Add("INV_OTH_TYPE_ID", dicData["INV_OTH_TYPE_ID"].ToString());
            }
            if (dicData.ContainsKey("INV_OTH_STATUS") && dicData["INV_OTH_STATUS"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_STATUS=@INV_OTH_STATUS ");
                // The base WHERE already limits rows to IS_ENABLE = '1'. INV_OTH_STATUS is a
                // separate column and is filtered only when given.
                dicParam.Add("INV_OTH_STATUS", dicData["INV_OTH_STATUS"].ToString());
            }
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
            {
                strSql.Append(" AND A.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString() != "")
            {
                strSql.Append(" AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                // The brand here is one code. A comma-separated list would be compared as one
                // literal value.
                dicParam.Add("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"].ToString());
            }
            // The tran argument is not used. The query runs with null as the last argument.
            dtResult = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtResult;
        }
        /// <summary>
        /// 其他销售汇总单查询
        /// </summary>
        public DataTable QueryOtherCollectInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            System.Data.DataTable dtResult = null;
            // These are defaults under "#...#" keys in the caller's dictionary. The WHERE clauses
            // below read the plain keys.
            if (!dicData.ContainsKey("#COLLECT_INVOICE_DATE_BEG#") || string.IsNullOrEmpty(dicData["#COLLECT_INVOICE_DATE_BEG#"]))
            {
                dicData["#COLLECT_INVOICE_DATE_BEG#"] = EVRILIO.Tools.DateHelper.HandleBeginDate("");
            }
            if (!dicData.ContainsKey("#COLLECT_INVOICE_DATE_END#") || string.IsNullOrEmpty(dicData["#COLLECT_INVOICE_DATE_END#"]))
            {
                dicData["#COLLECT_INVOICE_DATE_END#"] = EVRILIO.Tools.DateHelper.HandleEndDate("");
            }
            // This method binds its own parameters, including any added through
            // BuildInListCondition, into dicParam.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 	 A.OTH_INV_COLLECT_ID,	/*汇总开票单ID*/
	 A.COLLECT_INVOICE_DATE,	/*汇总时间*/
	 A.DLR_ID,	/*PV组织ID*/
   (SELECT E.DLR_SHORT_NAME FROM T_VE_DB_DLR_SALEINFO  E WHERE E.DLR_ID=A.DLR_ID) DLR_SHORT_NAME, 
	 A.OTH_INV_COLLECT_NO,	/*汇总开票单编号*/
	 A.INVOICE_NO,	/*发票号码*/
	 A.INVOICE_DATE,	/*发票号码登记时间*/
	 A.APPLY_DLR_ID,	/*客户ID（申请单位即专营店）*/
	 A.COLLECT_TYPE,	/*汇总开票单类型 1 增值税  2 营业税*/
	 A.SOURCE_COLLECT_ID,	/*源汇总开票单ID*/
	 A.CUST_TYPE,	/*客户类别 1一般客户 2大客户*/
	 A.INV_OTH_ITEM_ID,	/*单据种类ID*/
   (SELECT I.DISCOUNT_ITEM_NAME FROMO FROM T_VE_DB_VE_DISCOUNT_ITEM I WHERE I.DISCOUNT_ITEM_ID=A.INV_OTH_ITEM_ID) INV_OTH_ITEM_NAME,
	 A.INV_OTH_TYPE_ID,	/*单据项目ID*/
   (SELECT T.DISCOUNT_TYPE_NAME FROM T_VE_DB_VE_DISCOUNT_TYPE T WHERE T.DISCOUNT_TYPE_ID=A.INV_OTH_TYPE_ID) INV_OTH_TYPE_NAME,
	 A.INVOICETYPE,	/*发票类型*/
	 A.TAX,	/*税率*/
	 A.APPLY_COMP_SHORT_NAME,	/*申请单位简称*/
	 A.APPLICANT_NAME,	/*申请单位名称*/
	 A.APPLICANT_ADDR,	/*申请单位地址*/
	 A.APPLICANT_BANK,	/*申请单位税号*/
	 A.APPLICANT_TAX,	/*申请单位开户行*/
	 A.APPLICANT_BANK_ACCOUNT,	/*申请单位开户行账号*/
	 A.ASTATUS,	/*汇总开票单状态 1 已汇总；5 已审核；10 反审核;15 销售数据已导出;20 增值税发票已登记;22 增值税发票已复核;25 已提交;35 已发送;40 返回凭证;30是取消SAP发送状态*/
	 A.INV_OTH_NUM,	/*数量*/
	 A.PRICE,	/*价格*/
	 A.INV_OTH_SUM,	/*总金额*/
	 A.INV_ZIP,	/*发票邮寄编号*/
	 A.POST_DATE,	/*发票邮寄日*/
	 A.PRINT_TIMES,	/*打印次数*/
	 A.REMARK,	/*备注*/
	 A.COLLECT_SPAN_BEGIN,	/*汇总时段开始日期*/
	 A.COLLECT_SPAN_END,	/*汇总时段结束日期*/
	 A.CHECKDATE,	/*复核日期*/
	 A.IFMODIFY,	/*汇总修改标志*/
	 A.ORDER_SERIAL,	/*发票流水号*/
	 A.MODEL_NAME,	/*模块名称*/
	 A.CAR_BRAND_CODE,	/*品牌编码*/
	 A.IS_ENABLE,	/*是否可用*/
	 DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	 A.UPDATE_CONTROL_ID	/*并发控制字段*/
FROM 	T_VE_BU_OTH_INV_COLLECT A 	/*其他销售发票汇总表*/
       WHERE A.IS_ENABLE='1' ");
            // A comma list of dealers is bound item by item, as in DHostOthInv.
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                strSql.Append(DHostOthInv.BuildInListCondition("A.DLR_ID", "DLR_ID", dicData["DLR_ID"].ToString(), dicParam));
            }
            if (dicData.ContainsKey("OTH_INV_COLLECT_NO") && dicData["OTH_INV_COLLECT_NO"].ToString() != "")
            {
                // The summary number is an exact match here, not a substring match as in
                // QueryBill.
                strSql.Append(" AND A.OTH_INV_COLLECT_NO = @OTH_INV_COLLECT_NO ");
                dicParam.Add("OTH_INV_COLLECT_NO", dicData["OTH_INV_COLLECT_NO"].ToString());
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_BEG") && dicData["COLLECT_INVOICE_DATE_BEG"].ToString() != "")
            {
                // The begin bound is inclusive, so a summary stamped at midnight of the begin day
                // is returned.
                strSql.Append(" AND A.COLLECT_INVOICE_DATE >= TO_DATE(@COLLECT_INVOICE_DATE_BEG,'YYYY-MM-DD') ");
                dicParam.Add("COLLECT_INVOICE_DATE_BEG", dicData["COLLECT_INVOICE_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_END") && dicData["COLLECT_INVOICE_DATE_END"].ToString() != "")
            {
                // Inclusive end day through +1, as in QueryOtherInvoiceApply.
                strSql.Append(" AND A.COLLECT_INVOICE_DATE < TO_DATE(@COLLECT_INVOICE_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("COLLECT_INVOICE_DATE_END", dicData["COLLECT_INVOICE_DATE_END"].ToString());
            }
            if (dicData.ContainsKey("INV_OTH_ITEM_ID") && dicData["INV_OTH_ITEM_ID"].ToString() != "")
            {
                // The document kind list is bound item by item through the same helper as the
                // dealer list.
                strSql.Append(DHostOthInv.BuildInListCondition("A.INV_OTH_ITEM_ID", "INV_OTH_ITEM_ID", dicData["INV_OTH_ITEM_ID"].ToString(), dicParam));
            }
            if (dicData.ContainsKey("INV_OTH_TYPE_ID") && dicData["INV_OTH_TYPE_ID"].ToString() != "")
            {
                strSql.Append(" AND A.INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID ");
                dicParam.Add("INV_OTH_TYPE_ID", dicData["INV_OTH_TYPE_ID"].ToString());
            }
            if (dicData.ContainsKey("ASTATUS") && dicData["ASTATUS"].ToString() != "")
            {
                // ASTATUS is one exact value. For example, "25" keeps audited summaries only if
                // that is their stored status.
                strSql.Append(" AND A.ASTATUS = @ASTATUS ");
                dicParam.Add("ASTATUS", dicData["ASTATUS"].ToString());
            }
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
            {
                strSql.Append(" AND A.MODEL_NAME = @MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString() != "")
            {
                strSql.Append(" AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                dicParam.Add("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"].ToString());
            }
            // The result includes every enabled summary when no filter key is given.
            dtResult = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtResult;
        }

        #endregion

        #region 主机厂发票-主机厂发票申请管理
        /// <summary>
        /// 主机厂发票-主机厂发票管理-程序员A1-主机厂发票申请单的增加
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> AddHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 赋值初期化
            if (!dicData.ContainsKey("INV_APPLY_M_ID"))
            {
                // A missing id gets a new GUID. The next check handles a key that is present with
                // an empty value.
                dicData["INV_APPLY_M_ID"] = StringHelper.GetGUID();
            }
            if (string.IsNullOrEmpty(dicData["INV_APPLY_M_ID"]))
            {
                // Removing before assigning has the same effect as assigning through the indexer
                // alone. The key ends up holding a new GUID.
                dicData.Remove("INV_APPLY_M_ID");
                dicData["INV_APPLY_M_ID"] = StringHelper.GetGUID();
            }
            // After the two steps above, this check fails only if GetGUID returns an empty string.
            if (!dicData.ContainsKey("INV_APPLY_M_ID") || string.IsNullOrEmpty(dicData["INV_APPLY_M_ID"]))
            {
                throw new DataAccessException("发票ID为空");
            }
            // An application number is generated only when none was given. It is requested under
            // StaticConstant.MAIN_ID with the 发票申请单 form type, so numbering does not depend on the
            // applying dealer.
            if (!dicData.ContainsKey("INVOICE_APPLY_NO") || string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"]))
            {
                // DLR_ID and FORM_TYPE_ID are set on the dictionary returned by DicConstruct, and
                // that dictionary is what GetOrderCode receives.
                IDictionary<string, string> dicParam = ObjectExtentions.DicConstruct(dicData);
                dicParam["DLR_ID"] = StaticConstant.MAIN_ID;
                dicParam["FORM_TYPE_ID"] = OrderCodeType.发票申请单;
                // 申请单号登记
                dicData["INVOICE_APPLY_NO"] = DBHelper.GetOrderCode(dicParam);
            }
            // The application number is requested before INVOICE_APPLY_TYPE, DLR_ID and the other
            // required fields are checked. A request that fails below has therefore already drawn
            // a number.
            if (!dicData.ContainsKey("INVOICE_APPLY_TYPE") || string.IsNullOrEmpty(dicData["INVOICE_APPLY_TYPE"]))
            {
                throw new DataAccessException("发票申请类别为空");
            }
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // DLR_ID is needed twice: the insert's WHERE selects the dealer's sales-info row
                // with it, and the same row supplies CUST_ID.
                throw new DataAccessException("专营店ID或客户ID为空");
            }
            if (!dicData.ContainsKey("CUST_TYPE") || string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                // The customer type is bound into CUST_TYPE as given and is not checked against
                // any lookup here.
                throw new DataAccessException("客户类别为空");
            }
            // Optional text fields get "" so every bind name in the statement has a value.
            if (!dicData.ContainsKey("TRANSPORT_ARRIVE_PLACE"))
            {
                dicData["TRANSPORT_ARRIVE_PLACE"] = "";
            }
            if (!dicData.ContainsKey("TRANSPORT_START_PLACE"))
            {
                dicData["TRANSPORT_START_PLACE"] = "";
            }
            if (!dicData.ContainsKey("PV_SEND_CAR_NO"))
            {
                dicData["PV_SEND_CAR_NO"] = "";
            }
            if (!dicData.ContainsKey("CREDIT_CONTRACT_ID"))
            {
                dicData["CREDIT_CONTRACT_ID"] = "";
            }
            // DFDLC_INV_STATE defaults to "0" both when absent and when empty. Only an explicit
            // non-empty value is kept.
            if (!dicData.ContainsKey("DFDLC_INV_STATE"))
            {
                dicData["DFDLC_INV_STATE"] = "0";
            }
            if (string.IsNullOrEmpty(dicData["DFDLC_INV_STATE"]))
            {
                dicData.Remove("DFDLC_INV_STATE");
                dicData["DFDLC_INV_STATE"] = "0";
            }
            
            // RED_INV_APPLY_TYPE defaults to "0" for a missing or empty value. This matters only
            // for red applications.
            if (!dicData.ContainsKey("RED_INV_APPLY_TYPE"))
            {
                dicData["RED_INV_APPLY_TYPE"] = "0";
            }
            if (string.IsNullOrEmpty(dicData["RED_INV_APPLY_TYPE"]))
            {
                dicData.Remove("RED_INV_APPLY_TYPE");
                dicData["RED_INV_APPLY_TYPE"] = "0";
            }
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // The brand is stored in CAR_BRAND_CODE. Later status methods also require
                // #CAR_BRAND_CODE#.
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                // USER_ID fills both CREATOR and MODIFIER in the insert.
                throw new DataAccessException("操作人为空");
            }
            // End 校验

            if (!dicData.ContainsKey("TRANSPORT_COST"))
            {
                // The default applies only when the key is absent. A present empty string stays
                // and is passed to NumberHelper.ToDecimal as it stands.
                dicData["TRANSPORT_COST"] = "0";
            }
            if (!dicData.ContainsKey("INV_APPLY_AMOUNT") || string.IsNullOrEmpty(dicData["INV_APPLY_AMOUNT"]))
            {
                // The total must be present before the numeric checks below read it.
                throw new DataAccessException("发票申请单总金额为空");
            }
            // Freight may be zero but not negative.
            if (NumberHelper.ToDecimal(dicData["TRANSPORT_COST"]) < 0)
            {
                throw new DataAccessException("运费小于0");
            }
            // Only exactly zero is rejected. A negative total passes this check.
            if (NumberHelper.ToDecimal(dicData["INV_APPLY_AMOUNT"]) == 0)
            {
                throw new DataAccessException("发票申请单总金额等于0");
            }
            // 主机厂发票主单增加的SQLServer
            strSql = @"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
           (
	      INV_APPLY_M_ID,
	      INVOICE_APPLY_NO,
	      INVOICE_APPLY_TYPE,
	      DLR_ID,
	      CUST_ID,
	      CUST_TYPE,
	      APPLY_COMP_SHORT_NAME,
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
	      PRINT_TIMES,
	      PV_SEND_CAR_NO,
	      CREDIT_CONTRACT_ID,
	      DFDLC_INV_STATE,
	      RED_INV_APPLY_TYPE,
	      CAR_BRAND_CODE,
	      MODEL_NAME,
	      CREATOR,
	      MODIFIER
            )";
            // Applicant name, address, bank and tax number come from the dealer's sales-info row,
            // not from dicData. A dealer with no enabled row selects nothing and inserts nothing.
            strSql += @" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
	    @INVOICE_APPLY_NO,	/*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
	    @INVOICE_APPLY_TYPE,	/*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票*/
            A.DLR_ID, /*DLR_ID*/
            A.DLR_ID,  /*CUST_ID*/
            @CUST_TYPE,	/*CUST_TYPE:客户类别*/
            A.DLR_SHORT_NAME,	/*专营店简称*/
            A.INV_NAME,	/*开票名称*/
	    A.INV_ADDR,	/*开票地址*/   	
	    A.INV_BANK,	/*开户银行*/
            A.TAX_NO,	/*增值税号*/
	    A.INV_ACCOUNT,	/*开户银行帐号*/
            @TRANSPORT_COST,	/*TRANSPORT_COST:运费*/
	    @TRANSPORT_ARRIVE_PLACE,	/*TRANSPORT_ARRIVE_PLACE:运输送达地*/
	    @TRANSPORT_START_PLACE,	/*TRANSPORT_START_PLACE:运输起始地*/
	    @INV_APPLY_AMOUNT,	/*INV_APPLY_AMOUNT:发票申请单总金额*/
	    '1',	/*INVOICE_APPLY_STATUS:发票申请单状态*/	
	    '0',	/*PRINT_TIMES:打印次数*/
            @PV_SEND_CAR_NO,	/*PV_SEND_CAR_NO:PV发车单号*/	
	    @CREDIT_CONTRACT_ID,	/*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/	
            @DFDLC_INV_STATE,	/*DFDLC_INV_STATE:北辰信用证发票标志  0: 非北辰信用证发票；1：北辰信用证发票*/
	    @RED_INV_APPLY_TYPE,	/*RED_INV_APPLY_TYPE:红票申请单开票类型  1:单独开红票；0：合开发票NULL:发票申请单的值只对红票申请单有效*/
            @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
            'VE',
	    @USER_ID,	/*CREATOR:创建人*/
	    @USER_ID	/*MODIFIER:最后更新人员*/
          FROM T_VE_DB_DLR_SALEINFO A 
         WHERE  A.IS_ENABLE='1' 
         AND A.DLR_ID=@DLR_ID";
            // The names match the @ placeholders in the statement one for one, including DLR_ID
            // for the WHERE. CUST_ID and the applicant fields are not bound because the SELECT
            // copies them from the dealer row.
            string[] paraArray = { "INV_APPLY_M_ID", "INVOICE_APPLY_NO", "INVOICE_APPLY_TYPE", "CUST_TYPE", "TRANSPORT_COST", "TRANSPORT_ARRIVE_PLACE", "TRANSPORT_START_PLACE", "INV_APPLY_AMOUNT", "PV_SEND_CAR_NO", "CREDIT_CONTRACT_ID", "DFDLC_INV_STATE", "RED_INV_APPLY_TYPE", "CAR_BRAND_CODE", "USER_ID", "DLR_ID" };
            resultValue = SqlQueryParser.Update(strSql, dicData, tran, paraArray);
            // Any result other than StaticConstant.DBEXEC_OK becomes a ConcurrencyException. The
            // row written so far stays in the caller's transaction until the caller rolls back.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增主机厂发票的主单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增主机厂发票的主单成功！";
            // The id is returned under the "#...#" key form, while this method and
            // AddHostInvoiceDetail read the plain "INV_APPLY_M_ID" key.
            dicResult["#INV_APPLY_M_ID#"] = dicData["INV_APPLY_M_ID"];
            return dicResult;
        }

        /// <summary>
        /// V:OtherInvoiceApply-查询其他销售发票中需要绑定的ID
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public System.Data.DataTable QueryOtherInvoiceApplyBindID(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This dictionary stays empty because neither lookup statement has placeholders.
            // dicParam is used only for QUERYFLAG and StaticConstant.UNIQUE_FLAG.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();
            // QUERYFLAG "CAR_BRAND_CODE" lists every enabled brand with its Chinese name.
            if (dicParam.ContainsKey("QUERYFLAG") && dicParam["QUERYFLAG"] == "CAR_BRAND_CODE")
            {
                strSql.Append(@"SELECT BR.CAR_BRAND_CODE,
                        BR.CAR_BRAND_CN  FROM T_MDM_CAR_BRAND BR WHERE BR.IS_ENABLE='1'");
            }
            // Both tests compare the same value for equality, so at most one SELECT is appended.
            // Any other flag leaves strSql empty, and that empty text is what QueryDataByVairable
            // receives.
            if (dicParam.ContainsKey("QUERYFLAG") && dicParam["QUERYFLAG"] == "INV_OTH_TYPE_ID")
            {
                // Maps the other-sale type code and name to the INV_OTH_TYPE_ID and
                // INV_OTH_TYPE_NAME column names used by the other-sales queries.
                strSql.Append(@"select st.other_sale_type_code AS INV_OTH_TYPE_ID,st.other_sale_type_cn as INV_OTH_TYPE_NAME,st.invoice_item as INV_OTH_TYPE_ID 
                       from T_VE_DB_OTHER_SALE_TYPE st
                       where st.is_enable='1'");
            }
            System.Data.DataTable dtResult = DBVairable.QueryDataByVairable(strSql.ToString(), dicData, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票管理-程序员A1-主机厂发票主单的增加
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> AddHostInvoiceMain_AllParameter(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 赋值初期化
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#"))
            {
                // Every key here is wrapped in '#', the key form used by the other UpdateDataInfo
                // calls in this class. AddHostInvoiceMain uses plain keys instead.
                dicData["#INV_APPLY_M_ID#"] = StringHelper.GetGUID();
            }
            if (string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                dicData.Remove("#INV_APPLY_M_ID#");
                dicData["#INV_APPLY_M_ID#"] = StringHelper.GetGUID();
            }
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                throw new DataAccessException("发票ID为空");
            }
            // The order-code request gets a copy with the main id and form type overwritten, so
            // dicData itself keeps the caller's DLR_ID.
            if (!dicData.ContainsKey("#INVOICE_APPLY_NO#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_NO#"]))
            {
                IDictionary<string, string> dicParam = ObjectExtentions.DicConstruct(dicData);
                dicParam["DLR_ID"] = StaticConstant.MAIN_ID;
                dicParam["FORM_TYPE_ID"] = OrderCodeType.发票申请单;
                // 申请单号登记
                dicData["#INVOICE_APPLY_NO#"] = DBHelper.GetOrderCode(dicParam);
            }
            if (!dicData.ContainsKey("#INVOICE_APPLY_TYPE#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_TYPE#"]))
            {
                throw new DataAccessException("发票申请类别为空");
            }

            // At least one of dealer or customer is required. Both are trimmed before the check,
            // so whitespace-only values count as empty.
            if (!dicData.ContainsKey("#DLR_ID#"))
            {
                // A missing dealer gets "" so the combined check below can read the key.
                dicData["#DLR_ID#"] = "";
            }

            // A missing or empty CUST_ID is normalised to "" so the combined check below can read
            // it without a key error.
            if (!dicData.ContainsKey("#CUST_ID#") || string.IsNullOrEmpty(dicData["#CUST_ID#"]))
            {
                dicData["#CUST_ID#"] = "";
            }

            // #DLR_ID# is defaulted only when absent, so a key that is present with a null value
            // reaches Trim and throws NullReferenceException.
            if (dicData["#DLR_ID#"].Trim() == "" && dicData["#CUST_ID#"].Trim() == string.Empty)
            {
                throw new DataAccessException("专营店ID和客户ID不能同时为空");
            }

            if (!dicData.ContainsKey("#CUST_TYPE#") || string.IsNullOrEmpty(dicData["#CUST_TYPE#"]))
            {
                throw new DataAccessException("客户类别为空");
            }
            // Applicant name, address, bank, tax number and account must all come from the caller
            // here. AddHostInvoiceMain reads the same fields from the dealer's sales-info row.
            if (!dicData.ContainsKey("#APPLY_COMP_SHORT_NAME#") || string.IsNullOrEmpty(dicData["#APPLY_COMP_SHORT_NAME#"]))
            {
                throw new DataAccessException("申请单位简称为空");
            }
            if (!dicData.ContainsKey("#APPLICANT_NAME#") || string.IsNullOrEmpty(dicData["#APPLICANT_NAME#"]))
            {
                throw new DataAccessException("申请单位名称为空");
            }
            if (!dicData.ContainsKey("#APPLICANT_ADDR#") || string.IsNullOrEmpty(dicData["#APPLICANT_ADDR#"]))
            {
                throw new DataAccessException("申请单位地址为空");
            }
            if (!dicData.ContainsKey("#APPLICANT_BANK#") || string.IsNullOrEmpty(dicData["#APPLICANT_BANK#"]))
            {
                throw new DataAccessException("申请单位开户行为空");
            }
            if (!dicData.ContainsKey("#APPLICANT_TAX#") || string.IsNullOrEmpty(dicData["#APPLICANT_TAX#"]))
            {
                throw new DataAccessException("申请单位税号为空");
            }
            if (!dicData.ContainsKey("#APPLICANT_BANK_ACCOUNT#") || string.IsNullOrEmpty(dicData["#APPLICANT_BANK_ACCOUNT#"]))
            {
                throw new DataAccessException("申请单位开户行账号为空");
            }
            // Transport places, sending number and credit contract default to "" only when absent,
            // as in AddHostInvoiceMain.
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
            if (!dicData.ContainsKey("#DFDLC_INV_STATE#"))
            {
                // DFDLC_INV_STATE becomes "0" when absent. The next test also replaces an empty
                // value.
                dicData["#DFDLC_INV_STATE#"] = "0";
            }
            if (string.IsNullOrEmpty(dicData["#DFDLC_INV_STATE#"]))
            {
                dicData.Remove("#DFDLC_INV_STATE#");
                dicData["#DFDLC_INV_STATE#"] = "0";
            }

            if (!dicData.ContainsKey("#RED_INV_APPLY_TYPE#"))
            {
                // RED_INV_APPLY_TYPE is normalised to "0" in the same two steps.
                dicData["#RED_INV_APPLY_TYPE#"] = "0";
            }
            if (string.IsNullOrEmpty(dicData["#RED_INV_APPLY_TYPE#"]))
            {
                dicData.Remove("#RED_INV_APPLY_TYPE#");
                dicData["#RED_INV_APPLY_TYPE#"] = "0";
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // End 校验

            if (!dicData.ContainsKey("#TRANSPORT_COST#"))
            {
                // Freight defaults to "0" only when the key is absent. A present empty value goes
                // to ToDecimal as it stands.
                dicData["#TRANSPORT_COST#"] = "0";
            }
            if (!dicData.ContainsKey("#INV_APPLY_AMOUNT#") || string.IsNullOrEmpty(dicData["#INV_APPLY_AMOUNT#"]))
            {
                throw new DataAccessException("发票申请单总金额为空");
            }
            // Negative freight is refused. Zero freight is accepted.
            if (NumberHelper.ToDecimal(dicData["#TRANSPORT_COST#"]) < 0)
            {
                throw new DataAccessException("运费小于0");
            }
            // Zero total is rejected. Negative totals are allowed by this overload.
            if (NumberHelper.ToDecimal(dicData["#INV_APPLY_AMOUNT#"]) == 0)
            {
                throw new DataAccessException("发票申请单总金额等于0");
            }
            // Success means the node reports exactly StaticConstant.DBEXEC_OK. Any other count
            // throws, and the caller's transaction decides what is rolled back.
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "新增主机厂发票的主单-全参数", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增主机厂发票的主单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增主机厂发票的主单成功！";
            // The id returned is the one generated or given at the start of this method.
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票管理-程序员A1-主机厂发票明细单的新增
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> AddHostInvoiceDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("INV_APPLY_D_ID") || string.IsNullOrEmpty(dicData["INV_APPLY_D_ID"]))
            {
                // A missing id and an empty id are both replaced in this one step, because the
                // test covers both cases.
                dicData["INV_APPLY_D_ID"] = StringHelper.GetGUID();
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The detail carries its own DLR_ID. Nothing here checks it against the dealer of
                // the parent application.
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicData.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("车型配置为空");
            }
            if (!dicData.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("车身颜色为空");
            }
            if (!dicData.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"]))
            {
                // Configuration, body colour and interior colour ids are all required and bound as
                // given.
                throw new DataAccessException("内饰颜色为空");
            }
            // The apply date defaults to today as "yyyy-MM-dd", matching the
            // TO_DATE(...,'YYYY-MM-DD') format in the insert.
            if (!dicData.ContainsKey("INVOICE_APPLY_DATE"))
            {
                // DateTime.Now uses the application server's clock. This date can therefore differ
                // from the SYSDATE written into CREATED_DATE when the two servers are on different
                // days.
                dicData["INVOICE_APPLY_DATE"] = System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            if (string.IsNullOrEmpty(dicData["INVOICE_APPLY_DATE"]))
            {
                dicData.Remove("INVOICE_APPLY_DATE");
                // A present empty date is replaced by today in the same "yyyy-MM-dd" form.
                dicData["INVOICE_APPLY_DATE"] =System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            if (!dicData.ContainsKey("CAR_PRICE") || string.IsNullOrEmpty(dicData["CAR_PRICE"]))
            {
                // The car price is only checked for presence. It is not checked against
                // INVOICE_AMOUNT.
                throw new DataAccessException("新车价格为空");
            }
            if (!dicData.ContainsKey("VIN") || string.IsNullOrEmpty(dicData["VIN"]))
            {
                // The VIN is stored as given. Other queries later join it to T_MDM_CAR.
                throw new DataAccessException("VIN为空");
            }
            if (!dicData.ContainsKey("INVOICE_AMOUNT") || string.IsNullOrEmpty(dicData["INVOICE_AMOUNT"]))
            {
                throw new DataAccessException("发票金额为空");
            }
            // Zero is allowed for a detail amount. Only negative amounts are rejected.
            if (NumberHelper.ToDecimal(dicData["INVOICE_AMOUNT"]) <0)
            {
                throw new DataAccessException("发票金额小于0");
            }
            // SEND_CAR_DATE must be in 'YYYY-MM-DD' form for the TO_DATE in the insert.
            if (!dicData.ContainsKey("SEND_CAR_DATE") || string.IsNullOrEmpty(dicData["SEND_CAR_DATE"]))
            {
                throw new DataAccessException("发出日期为空");
            }
            if (!dicData.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicData["CAR_ID"]))
            {
                // CAR_ID and LINK_ORDER_ID are both required. LINK_ORDER_ID is what the
                // return-order and red-invoice queries use to reach a detail.
                throw new DataAccessException("车籍ID为空");
            }
            if (!dicData.ContainsKey("LINK_ORDER_ID") || string.IsNullOrEmpty(dicData["LINK_ORDER_ID"]))
            {
                throw new DataAccessException("关联单据ID为空");
            }
            // End 校验
            // 主机厂发票明细单增加的SQLServer
            strSql = @"INSERT INTO  T_VE_BU_INV_APPLY_D	/*主机厂发票明细单*/
            (
	      INV_APPLY_D_ID,
	      INV_APPLY_M_ID,
	      DLR_ID,
	      CAR_CONFIG_ID,
	      CAR_COLOR_ID,
	      CAR_INCOLOR_ID,
	      INVOICE_APPLY_DATE,
	      CAR_PRICE,
	      INVOICE_APPLY_STATUS,
	      VIN,
	      INVOICE_AMOUNT,
	      INVOICE_NO,
	      INV_APPLY_PERSON_ID,
	      SEND_CAR_DATE,
	      CAR_ID,
	      LINK_ORDER_ID,
	      CREATOR,
	      CREATED_DATE,
	      MODIFIER,
	      LAST_UPDATED_DATE,
	      IS_ENABLE,
	      UPDATE_CONTROL_ID
            )
            VALUES
            (
	      @INV_APPLY_D_ID,	/*INV_APPLY_D_ID:发票申请单明细ID*/
	      @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/	      
	      @DLR_ID,	/*DLR_ID:专营店ID*/
	      @CAR_CONFIG_ID,	/*CAR_CONFIG_ID:车型配置ID*/
	      @CAR_COLOR_ID,	/*CAR_COLOR_ID:车身颜色ID*/
	      @CAR_INCOLOR_ID,	/*CAR_INCOLOR_ID:内饰颜色ID*/
	      TO_DATE(@INVOICE_APPLY_DATE,'YYYY-MM-DD'),	/*INVOICE_APPLY_DATE:发票申请日期*/
	      @CAR_PRICE,	/*CAR_PRICE:新车价格*/
	      '1',	/*INVOICE_APPLY_STATUS:发票申请单状态*/
	      @VIN,	/*VIN:VIN码*/
	      @INVOICE_AMOUNT,	/*INVOICE_AMOUNT:发票金额*/
	      'INV',	/*INVOICE_NO:发票号  可重复*/
	      @USER_ID,	/*INV_APPLY_PERSON_ID:发票申请人ID*/
	      TO_DATE(@SEND_CAR_DATE,'YYYY-MM-DD'),	/*SEND_CAR_DATE:发车日期*/
	      @CAR_ID,	/*CAR_ID:车籍ID*/
	      @LINK_ORDER_ID,	/*LINK_ORDER_ID:关联单据ID*/
	      @USER_ID,	/*CREATOR:创建人*/
	      SYSDATE,	/*CREATED_DATE:创建时间*/
	      @USER_ID,	/*MODIFIER:最后更新人员*/
	      SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	      1,	/*IS_ENABLE:是否可用*/
	      SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
            )";
            // INV_APPLY_M_ID is bound from dicData without a presence check in this method.
            string[] paraArray = { "INV_APPLY_D_ID", "INV_APPLY_M_ID", "DLR_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "INVOICE_APPLY_DATE", "CAR_PRICE", "VIN", "INVOICE_AMOUNT", "USER_ID", "SEND_CAR_DATE", "CAR_ID", "LINK_ORDER_ID" };
            resultValue = SqlQueryParser.Update(strSql, dicData, tran, paraArray);
            // Any result other than DBEXEC_OK is reported as a ConcurrencyException.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增主机厂发票明细单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增主机厂发票明细单成功！";
            // Returns the parent id and not the new detail id. The detail id stays in
            // dicData["INV_APPLY_D_ID"] for the caller.
            dicResult["#INV_APPLY_M_ID#"] = dicData["INV_APPLY_M_ID"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票管理-程序员A2-主机厂发票主单的修改
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>修改结果</returns>
        public IDictionary<string, object> UpdateHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // The update identifies the main record by #INV_APPLY_M_ID#. The control id
                // checked next is passed in dicData for the node to use.
                throw new DataAccessException("发票主单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                // #USER_ID# is required, though the node decides which column records it.
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("#TRANSPORT_COST#"))
            {
                // Freight defaults to "0" only when absent, as in the create methods.
                dicData["#TRANSPORT_COST#"] = "0";
            }
            // Zero is rejected and negative is allowed, the same rule as the create methods.
            if (!dicData.ContainsKey("#INV_APPLY_AMOUNT#") || string.IsNullOrEmpty(dicData["#INV_APPLY_AMOUNT#"]))
            {
                throw new DataAccessException("发票金额为空");
            }
            if (NumberHelper.ToDecimal(dicData["#INV_APPLY_AMOUNT#"]) == 0)
            {
                throw new DataAccessException("发票金额等于0");
            }
            if (NumberHelper.ToDecimal(dicData["#TRANSPORT_COST#"]) < 0)
            {
                throw new DataAccessException("运费金额小于0");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                // The brand is required on every main-record edit.
                throw new DataAccessException("品牌为空");
            }
            // End 校验
            // 存储过程调用
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主机厂发票的主单", tran);
            // Only an exact DBEXEC_OK counts as success. Any other result throws, and the caller's
            // transaction keeps nothing from this call once it rolls back.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票的主单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改主机厂发票的主单成功！";
            // Returns the id that was passed in. An edit does not create a new id.
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票管理-程序员A2-主机厂发票明细单的修改
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateHostInvoiceDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // The detail edit needs both the parent id and the detail id.
                throw new DataAccessException("发票主单ID为空");
            }
            if (!dicData.ContainsKey("#INV_APPLY_D_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_D_ID#"]))
            {
                throw new DataAccessException("发票明细单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                // The control id is required so the node can match the detail row's version.
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("#INVOICE_AMOUNT#") || string.IsNullOrEmpty(dicData["#INVOICE_AMOUNT#"]))
            {
                throw new DataAccessException("发票金额为空");
            }
            // Detail edits reject zero and negative amounts, stricter than the detail create,
            // which allows zero.
            if (NumberHelper.ToDecimal(dicData["#INVOICE_AMOUNT#"]) <= 0)
            {
                throw new DataAccessException("发票金额等于0");
            }
            // End 校验
            // 存储过程调用
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主机厂发票的明细单", tran);
            // Any result other than DBEXEC_OK throws a ConcurrencyException with the detail
            // message.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票的明细单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改主机厂发票的明细单成功！";
            // Returns the detail id, unlike the main-record edit, which returns the main id.
            dicResult["#INV_APPLY_D_ID#"] = dicData["#INV_APPLY_D_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票申请管理-程序员A3-主机厂发票主单状态的UPDATE操作（增加日志）
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusOfHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // Red-invoice processing, confirm and check all pass through this method, so they
                // share these required keys.
                throw new DataAccessException("发票主单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_STATUS#"]))
            {
                // The status value is required here. It is also used as the log's action code
                // further down.
                throw new DataAccessException("发票主单状态为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                // The brand is required because AddInvoiceLog also requires #CAR_BRAND_CODE#.
                throw new DataAccessException("品牌为空");
            }
            // End 校验
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主机厂发票主单状态", tran);
            // A count other than DBEXEC_OK, including a stale UPDATE_CONTROL_ID, throws before any
            // log is written.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票主单状态失败");
            }

            // Begin 主机厂发票日志插入
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            // The log keys below go into a new dictionary with null values turned into "". They
            // are not written into the caller's dicData.
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }
            // The log links to the main application. The status code becomes the action code, and
            // AddInvoiceLog turns it into text through lookup VE0146 because the type is
            // "CarSell".
            dicParam["#LINK_ORDER_ID#"] = dicParam["#INV_APPLY_M_ID#"];
            // "CarSell" passes AddInvoiceLog's first check, because its first seven characters
            // upper-cased are "CARSELL".
            dicParam["#LOG_TYPE#"] = "CarSell";
            dicParam["#RACTIONCODE#"] = dicData["#INVOICE_APPLY_STATUS#"];
            // AddInvoiceLog throws on failure, so this method throws too and the status change is
            // not reported as a success without its log row. The dictionary AddInvoiceLog returns
            // is ignored.
            AddInvoiceLog(tran, dicParam);
            // End 主机厂发票日志插入

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改主机厂发票主单状态成功！";
            // Returns the main id that was validated at the start.
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票申请管理-程序员A4-主机厂发票明细单状态的UPDATE操作(不增加日志)
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusOfHostInvoiceDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // Only the main id is required. Detail id and control id may be absent.
                throw new DataAccessException("发票主单ID为空");
            }
            // Detail id and control id may be absent and are passed as "". The configured node
            // then decides whether "" means all details of the main id.
            if (!dicData.ContainsKey("#INV_APPLY_D_ID#"))
            {
                dicData["#INV_APPLY_D_ID#"] = "";
            }
             if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#"))
            {
                 dicData["#UPDATE_CONTROL_ID#"] = "";
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                // USER_ID is required even for a bulk detail update.
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_STATUS#"]))
            {
                // The status the details move to must be given by the caller or by the confirm,
                // audit and export methods that call this one.
                throw new DataAccessException("发票申请明细单状态为空");
            }
            // End 校验
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主机厂发票明细单状态", tran);
            // Unlike UpdateStatusOfHostInvoiceMain, this method writes no log row.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票明细单状态失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改主机厂发票明细单状态成功！";
            // Returns the detail id, which is "" when the caller gave none.
            dicResult["#INV_APPLY_D_ID#"] = dicData["#INV_APPLY_D_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票申请管理-程序员A5-主机厂发票的确认操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusConfirmOfHostInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            // Tracks whether both steps returned the success flag "1".
            bool boValueResult = true; // 此方法判别统计

            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // The main id is needed by both the detail step and the main step.
                throw new DataAccessException("发票主单ID为空");
            }

            // An absent detail id is passed as "", so the detail status update is driven by the
            // main id.
            if (!dicData.ContainsKey("#INV_APPLY_D_ID#"))
            {
                dicData["#INV_APPLY_D_ID#"] = "";
            }

            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                // The same #UPDATE_CONTROL_ID# is later handed to both the detail node and the
                // main node.
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Defaults to status "5" only when the key is absent. An existing empty value is kept
            // and then rejected by UpdateStatusOfHostInvoiceMain.
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#"))
            {
                dicData["#INVOICE_APPLY_STATUS#"] = "5";
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                // The brand is required because the main-status step and its log both read it.
                throw new DataAccessException("品牌为空");
            }
            // End 校验
            IDictionary<string, object> dicRe = UpdateStatusOfHostInvoiceDetail(tran, dicData);
            // Details are updated before the main record. Each helper sets the flag to "1" on
            // success and throws on failure, so an exception leaves this method and nothing below
            // runs.
            if (dicRe[MessageType.消息返回标记].ToString() == "1")
            {
                // This main update also writes the log row with the same status, so a confirm
                // produces one log row.
                dicRe = UpdateStatusOfHostInvoiceMain(tran, dicData);
                if (dicRe[MessageType.消息返回标记].ToString() != "1")
                {
                    boValueResult = false;
                }
            }
            else
            {
                boValueResult = false;
            }
            if (boValueResult == true)
            {
                dicResult[MessageType.消息返回标记] = "1";
                dicResult[MessageType.用户提醒信息] = "主机厂发票确认成功！";
            }
            else
            {
                dicResult[MessageType.消息返回标记] = "0";
                dicResult[MessageType.用户提醒信息] = "主机厂发票确认失败！";
            }
            // The main id is returned whether the flag is "1" or "0".
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票申请管理-程序员A6-主机厂发票的审核操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusAuditOfHostInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            bool boValueResult = true; // 此方法判别统计

            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                throw new DataAccessException("发票主单ID为空");
            }

            if (!dicData.ContainsKey("#INV_APPLY_D_ID#"))
            {
                // As in confirm, an absent detail id becomes "" for the detail-status node.
                dicData["#INV_APPLY_D_ID#"] = "";
            }

            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                // The control id is handed to the audit node and then to the detail-status node.
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Audit requires a mailing number and post date, which the audit node stores.
            if (!dicData.ContainsKey("#INV_ZIP#") || string.IsNullOrEmpty(dicData["#INV_ZIP#"]))
            {
                throw new DataAccessException("发票邮寄编号为空");
            }
            if (!dicData.ContainsKey("#INV_POST_DATE#") || string.IsNullOrEmpty(dicData["#INV_POST_DATE#"]))
            {
                throw new DataAccessException("邮寄日期为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                // The brand is required on audit just as on confirm.
                throw new DataAccessException("品牌为空");
            }
            // Audit defaults the status to "2", both for the main record and for the detail update
            // that follows.
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#"))
            {
                dicData["#INVOICE_APPLY_STATUS#"] = "2";
            }
            // End 校验
            // 存储过程调用
            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "审核主机厂发票主单", tran);
            // The audit node runs directly and not through UpdateStatusOfHostInvoiceMain, so audit
            // writes no log row.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("审核主机厂发票主单失败");
            }


            // Details follow the main record here, the reverse of the confirm order. Both use the
            // same status value from dicData.
            IDictionary<string, object> dicTemp = UpdateStatusOfHostInvoiceDetail(tran, dicData);
            if (dicTemp[MessageType.消息返回标记].ToString() != "1")
            {
                boValueResult = false;
            }
            if (boValueResult == true)
            {
                dicResult[MessageType.消息返回标记] = "1";
                dicResult[MessageType.用户提醒信息] = "主机厂发票审核成功！";
            }
            else
            {
                dicResult[MessageType.消息返回标记] = "0";
                dicResult[MessageType.用户提醒信息] = "主机厂发票审核失败！";
            }

            // Returns the main id, as confirm does.
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }
        #endregion
        #region 主机厂发票-主机厂发票汇总管理
        /// <summary>
        /// 主机厂开票-发票汇总管理-审核操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusAuditOfHostCollectInv(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            bool boValueResult = true; // 此方法判别统计
            // Begin 校验
            if (!dicData.ContainsKey("#COLLECT_INVOICE_M_ID#") || string.IsNullOrEmpty(dicData["#COLLECT_INVOICE_M_ID#"]))
            {
                // The summary id is the only identifier this method needs. It makes exactly one
                // node call.
                throw new DataAccessException("发票汇总单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                // The control id is needed so the node can match the summary row's version.
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Summary audit sets ASTATUS "5" unless the caller supplies a status.
            if (!dicData.ContainsKey("#ASTATUS#"))
            {
                dicData["#ASTATUS#"] = "5";
            }
            // End 校验
            // 存储过程调用

            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主主机厂汇总发票状态", tran);
            // Success must be exactly DBEXEC_OK. Any other result throws before a result
            // dictionary is built.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("审核主机厂发票汇总单失败");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "主机厂发票汇总审核成功！";
            // Returns the summary id that was passed in.
            dicResult["#COLLECT_INVOICE_M_ID#"] = dicData["#COLLECT_INVOICE_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂开票-发票汇总管理-反审核操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusUnAuditOfHostCollectInv(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            bool boValueResult = true; // 此方法判别统计
            // Begin 校验
            if (!dicData.ContainsKey("#COLLECT_INVOICE_M_ID#") || string.IsNullOrEmpty(dicData["#COLLECT_INVOICE_M_ID#"]))
            {
                // Unaudit requires the same four keys as audit.
                throw new DataAccessException("发票汇总单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Unaudit reuses the same configured node as audit and only changes the default status
            // to "10".
            if (!dicData.ContainsKey("#ASTATUS#"))
            {
                dicData["#ASTATUS#"] = "10";
            }
            // End 校验
            // 存储过程调用

            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主主机厂汇总发票状态", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                // The failure message is the same text as audit's, so the message alone does not
                // tell which of the two failed.
                throw new ConcurrencyException("审核主机厂发票汇总单失败");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "主机厂发票汇总反审核成功！";
            // Returns the summary id. The success message says the operation was an unaudit.
            dicResult["#COLLECT_INVOICE_M_ID#"] = dicData["#COLLECT_INVOICE_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂开票-发票汇总管理-导出汇总销售发票操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusExportOfHostCollectInv(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            bool boValueResult = true; // 此方法判别统计
            // Begin 校验
            if (!dicData.ContainsKey("#COLLECT_INVOICE_M_ID#") || string.IsNullOrEmpty(dicData["#COLLECT_INVOICE_M_ID#"]))
            {
                // Export needs the summary id. The detail and main nodes later read the same
                // dictionary.
                throw new DataAccessException("发票汇总单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Export sets the summary to ASTATUS "15". The same dictionary then drives the detail
            // and main status updates below.
            if (!dicData.ContainsKey("#ASTATUS#"))
            {
                dicData["#ASTATUS#"] = "15";
            }
            // End 校验
            // 存储过程调用
            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主主机厂发票状态", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                // The summary change must succeed before any application status is touched.
                throw new ConcurrencyException("发票销售数据导出失败");
            }
            // Application status defaults to "6" for the export. It is added after the summary
            // update, so that update does not see it when it is absent.
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#"))
            {
                dicData["#INVOICE_APPLY_STATUS#"] = "6";
            }
        
            // Order here is summary, then details, then main. Each must report DBEXEC_OK or the
            // method throws and leaves the rollback to the caller.
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主机厂发票明细单状态", tran);
            // These are the nodes that UpdateStatusOfHostInvoiceDetail and
            // UpdateStatusOfHostInvoiceMain use. They are called directly, so neither method's key
            // checks run and no log row is written.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票明细单状态失败");
            }

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主机厂发票主单状态", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票主单状态失败");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "发票销售数据导出成功！";
            // Returns the summary id. Nothing from the two status updates is returned.
            dicResult["#COLLECT_INVOICE_M_ID#"] = dicData["#COLLECT_INVOICE_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// Records an issued invoice for a summary bill. It inserts an import row and then marks
        /// the summary, its applications and its details as status '40'.
        /// </summary>
        public IDictionary<string, object> IssueCollectInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // This dictionary is returned empty. Success carries no flag or message, unlike most
            // methods here.
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            StringBuilder strSql = new StringBuilder();
            int resultValue = 0;  // 此方法DB增删改查操作结果
            //写入发票导入表
            strSql.Append(@"Insert into t_Ve_Db_Invoice_Import(IMPORT_ID,                    
                            CAR_BRAND_CODE,
                            INVOICE_NO,
                            COLLECT_BILL_NO,
                            INVOICE_DATE,
                            GROU_MONEY,
                            GROUP_NOTAX_MONEY,
                            GROUP_TAX,
                            COLLECT_NUM,
                            CREATOR,
                            CREATED_DATE,
                            MODIFIER,
                            LAST_UPDATED_DATE,
                            UPDATE_CONTROL_ID,
                            RET_AMOUNT,
	                        RET_AMOUNT_TAX	,
	                        PNAME,	
	                        CAR_TYPE_PRICE	,
	                        CAR_TYPE_TAX
                            )
                            values(sys_guid(),/*导入记录ID*/
                            @CAR_BRAND_CODE,/*品牌编码*/
                            @INVOICE_NO,/*发票号 8位发票号*/
                            @COLLECT_BILL_NO,/*申请单号*/
                            to_date(@INVOICE_DATE, 'YYYY-MM-DD'),/*开票日期*/
                            @GROU_MONEY,/*总金额*/
                            @GROUP_NOTAX_MONEY,/*不含税金额*/
                            @GROUP_TAX,/*税额*/
                            @COLLECT_NUM,/*数量*/
                            @CREATOR,/*创建人*/
                            sysdate,/*创建时间*/
                            @MODIFIER,/*最后更新人员*/
                            sysdate,/*最后更新时间*/
                            sys_guid(), /*并发控制字段*/
                            @RET_AMOUNT,/*折扣返利金额*/
	                        @RET_AMOUNT_TAX	,/*折扣返利税额*/
	                        @PNAME	,/*14位车型码*/
	                        @CAR_TYPE_PRICE	,/*车型金额*/
	                        @CAR_TYPE_TAX /*车型税额*/

                            )");
            // Only these keys are bound from dicData, and each must be present. SqlQueryParser
            // receives the names without '@'.
            string[] paraArray = { "INVOICE_NO", "CAR_BRAND_CODE", "COLLECT_BILL_NO","INVOICE_DATE", "GROU_MONEY", "GROUP_NOTAX_MONEY", "GROUP_TAX", "COLLECT_NUM", "CREATOR", "MODIFIER", "RET_AMOUNT", "RET_AMOUNT_TAX", "PNAME", "CAR_TYPE_PRICE","CAR_TYPE_TAX" };
            // The insert result is kept and tested only after the status updates below have also
            // run.
            resultValue = SqlQueryParser.Update(strSql.ToString(), dicData, tran, paraArray);

            //修改汇总开票单状态
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // The status updates use a fresh dictionary with just these four keys. The indexer
            // throws if any of them is missing from dicData.
            dicParam["MODIFIER"] = dicData["MODIFIER"];
            // Each of these four reads throws KeyNotFoundException, with a Dictionary
            // implementation, if the key is absent from dicData.
            dicParam["INVOICE_NO"] = dicData["INVOICE_NO"];
            dicParam["COLLECT_BILL_NO"] = dicData["COLLECT_BILL_NO"];
            dicParam["INVOICE_DATE"] = dicData["INVOICE_DATE"];

            // INVOICE_DATE is listed here because the summary update uses @INVOICE_DATE.
            string[] paraArrayCommon = { "MODIFIER", "INVOICE_NO", "COLLECT_BILL_NO", "INVOICE_DATE" };
            // The same builder is reused. Clear drops the insert text before the update statements
            // are appended.
            strSql.Clear();
            // Three updates are sent as one command separated by semicolons: summary header, then
            // applications, then details, all keyed by COLLECT_BILL_NO.
            strSql.Append(@"update T_VE_BU_INV_COLLECT_M a
                   set a.ASTATUS           = '40', /*汇总开票单状态 25,待发送SAP  35,已发送到SAP  40,SAP已返回凭证*/
                       a.MODIFIER          = @MODIFIER, /*最后更新人员*/
                       a.LAST_UPDATED_DATE = sysdate, /*最后更新时间*/
                       a.UPDATE_CONTROL_ID = sys_guid(), /*并发控制字段*/
                       a.INVOICE_NO        = @INVOICE_NO, /*发票号码*/
                       a.INVOICE_DATE      = to_date(@INVOICE_DATE, 'YYYY-MM-DD') /*发票号码登记时间*/
                 where a.COLLECT_BILL_NO = @COLLECT_BILL_NO;   
                
");
            //修改申请单状态
            strSql.Append(@"update T_VE_BU_INV_APPLY_M a
                   set a.UPDATE_CONTROL_ID    = sys_guid(), /*并发控制字段*/
                       a.INVOICE_APPLY_STATUS = '40', /*发票申请单状态*/
                       a.MODIFIER             = @MODIFIER, /*最后更新人员*/
                       a.LAST_UPDATED_DATE    = sysdate /*最后更新时间*/
                 where a.inv_apply_m_id in
                       (select d.inv_apply_m_id
                          from T_VE_BU_INV_COLLECT_M b,
                               T_VE_BU_INV_COLLECT_D c,
                               T_VE_BU_INV_APPLY_D   d
                         where b.collect_invoice_m_id =
                               c.collect_invoice_m_id
                           and d.inv_apply_d_id = c.inv_apply_d_id
                           and b.collect_bill_no = @COLLECT_BILL_NO);  
                
");
            //根据临时表修改分单表的状态
            strSql.Append(@"update T_VE_BU_INV_APPLY_D a
                   set a.INVOICE_APPLY_STATUS = '40', /*发票申请单状态*/
                       a.MODIFIER             = @MODIFIER, /*最后更新人员*/
                       a.LAST_UPDATED_DATE    = sysdate, /*最后更新时间*/
                       a.UPDATE_CONTROL_ID    = sys_guid() /*并发控制字段*/
                 where a.inv_apply_d_id in
                       (select c.inv_apply_d_id
                          from T_VE_BU_INV_COLLECT_M b,
                               T_VE_BU_INV_COLLECT_D c
                         where b.collect_invoice_m_id =
                               c.collect_invoice_m_id
                           and b.collect_bill_no = @COLLECT_BILL_NO);");
            // dicParam holds only the four keys in paraArrayCommon, so no other value in dicData
            // reaches these updates.
            int resultValue1 = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paraArrayCommon);
            // Fails only when the insert or the combined update reports zero. How a
            // multi-statement command reports its count depends on SqlQueryParser.
            if (resultValue == 0 || resultValue1 == 0)
            {
                // The exception carries no message, so the caller cannot tell which of the two
                // steps returned zero.
                throw new ConcurrencyException();
                
            }
            // The caller receives an empty dictionary on success.
            return dicResult;
        }
         /// <summary>
        /// 主机厂开票-发票汇总管理-发票汇总取消操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> UpdateStatusCancelOfHostCollectInv(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            bool boValueResult = true; // 此方法判别统计
            // Begin 校验
            if (!dicData.ContainsKey("#COLLECT_INVOICE_M_ID#") || string.IsNullOrEmpty(dicData["#COLLECT_INVOICE_M_ID#"]))
            {
                // Cancel requires the same four keys as the summary audit.
                throw new DataAccessException("发票汇总单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Cancel sets the summary ASTATUS to "0" through the same node the export uses.
            if (!dicData.ContainsKey("#ASTATUS#"))
            {
                dicData["#ASTATUS#"] = "0";
            }
            // End 校验
            // 存储过程调用
            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改主主机厂发票状态", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                // The failure message is the export text because this node is shared with export.
                throw new ConcurrencyException("发票销售数据导出失败");
            }
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#"))
            {
                // Applications of a cancelled summary get status "88" unless the caller passes
                // one.
                dicData["#INVOICE_APPLY_STATUS#"] = "88";
            }
            if (!dicData.ContainsKey("#COLLECT_INVOICE_M_ID#"))
            {
                dicData["#COLLECT_INVOICE_M_ID#"] = "";
            }
            // The applications of the summary are updated through the same node ExeCollectInvoice
            // uses, with the status defaulting to "88".
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "发票汇总修改主机厂发票主单状态", tran);
            // Success here must be exactly DBEXEC_OK. ExeCollectInvoice instead compares this
            // node's result with the number of listed ids.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票主单状态失败");
            }

            //导出发票时，需要修改相关联的折扣和返利单的状态--不控制为NULL的状况
            if (!dicData.ContainsKey("#HANDLE_STATUS#"))
            {
                // #HANDLE_STATUS# "35" is passed to the discount-order node unless the caller
                // supplied a status.
                dicData["#HANDLE_STATUS#"] = "35";
            }
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改折扣单状态", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改主机厂发票明细单状态失败");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "发票汇总取消成功！";
            // Returns the summary id that was validated at the start.
            dicResult["#COLLECT_INVOICE_M_ID#"] = dicData["#COLLECT_INVOICE_M_ID#"];
            return dicResult;
        }
       
        /// <summary>
        /// 新增发票日志
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>结果</returns>
        public IDictionary<string, object> AddInvoiceLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句

            // Begin 字段赋值初期化
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            // The method works on a copy with nulls turned into "", so defaults such as
            // #INV_LOG_ID# and #RACTION# are never written back into the caller's dictionary.
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }
            // A new log id is created when it is absent or empty.
            if (!dicParam.ContainsKey("#INV_LOG_ID#"))
            {
                dicParam["#INV_LOG_ID#"] = StringHelper.GetGUID();
            }
            if (string.IsNullOrEmpty(dicParam["#INV_LOG_ID#"]))
            {
                dicParam["#INV_LOG_ID#"] = StringHelper.GetGUID();
            }
            // End 字段赋值
            // Begin 校验
            if (!dicParam.ContainsKey("#LINK_ORDER_ID#") || string.IsNullOrEmpty(dicParam["#LINK_ORDER_ID#"]))
            {
                // #LINK_ORDER_ID# ties the log row to the record it describes. Callers set it to
                // an application, other-sales document or summary id.
                throw new DataAccessException("发票ID为空");
            }
            if (!dicParam.ContainsKey("#LOG_TYPE#") || string.IsNullOrEmpty(dicParam["#LOG_TYPE#"]))
            {
                throw new DataAccessException("记录类型为空");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParam.ContainsKey("#RACTIONCODE#") || string.IsNullOrEmpty(dicParam["#RACTIONCODE#"]))
            {
                // The action code is required. The action text below is derived from it when
                // absent.
                throw new DataAccessException("异动操作代码为空");
            }
            // When no action text is given, the code is turned into text. "CarSell" types use
            // lookup VE0146 and "OtherSell" types use VE0147. Substring(0, 7) throws for a type
            // shorter than 7 characters. Substring(0, 9) throws for a 7- or 8-character type that
            // is not CARSELL.
            if (!dicParam.ContainsKey("#RACTION#") || string.IsNullOrEmpty(dicParam["#RACTION#"]))
            {
                // DPubFunFinance is created only when a lookup is needed, that is, when no action
                // text was supplied.
                DPubFunFinance dpub = new DPubFunFinance();
                if (dicParam["#LOG_TYPE#"].Trim().Substring(0, 7).ToUpper() == "CARSELL")
                {
                    dicParam["#RACTION#"] = dpub.GetLookupValue("VE0146", dicParam["#RACTIONCODE#"], 0, dicParam);
                }
                else if (dicParam["#LOG_TYPE#"].Trim().Substring(0, 9).ToUpper() == "OTHERSELL")
                {
                    dicParam["#RACTION#"] = dpub.GetLookupValue("VE0147", dicParam["#RACTIONCODE#"], 0, dicParam);
                }
            }
            // When the lookup finds nothing, the raw code is stored as the action text.
            if (!dicParam.ContainsKey("#RACTION#") || string.IsNullOrEmpty(dicParam["#RACTION#"]))
            {
                dicParam["#RACTION#"] = dicParam["#RACTIONCODE#"];
            }
            // The module defaults to "VE", the same value the host-invoice insert writes.
            if (!dicParam.ContainsKey("#MODEL_NAME#") || string.IsNullOrEmpty(dicParam["#MODEL_NAME#"]))
            {
                dicParam["#MODEL_NAME#"] = "VE";
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                // Status methods that call this one check the brand themselves, but direct callers
                // must still provide it.
                throw new DataAccessException("品牌编码为空");
            }
            if (!dicParam.ContainsKey("#REMARK#"))
            {
                // REMARK defaults to "" only when absent. A present value is kept even if empty.
                dicParam["#REMARK#"] = "";
            }
            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "新增主机厂发票日志", tran);
            // A log failure throws, and the calling status method fails with it.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增主机厂发票日志失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增主机厂发票日志成功！";
            // Returns the log id, whether generated here or given by the caller.
            dicResult["#INV_LOG_ID#"] = dicParam["#INV_LOG_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 执行发票汇总
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>汇总结果</returns>
        public IDictionary<string, object> ExeCollectInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句

            // Begin 专营店新增校验
            // 汇总开票单号
            if (!dicData.ContainsKey("#COLLECT_BILL_NO#") || string.IsNullOrEmpty(dicData["#COLLECT_BILL_NO#"]))
            {
                // The default is today's date in yyyyMMdd form with no sequence part. Two calls on
                // the same day that both omit the number therefore receive the same value.
                dicData["#COLLECT_BILL_NO#"] =System.DateTime.Now.ToString("yyyyMMdd");
            }

            if (!dicData.ContainsKey("#INV_APPLY_M_ID_LIST#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID_LIST#"]))
            {
                // At least one application id is required. The list is normalised on the next
                // line.
                throw new DataAccessException("发票申请ID为空");
            }
            // Normalises the id list for an IN (...) built by the node. " a,'b',," becomes
            // "'a','b'".
            dicData["#INV_APPLY_M_ID_LIST#"] = StringSingleQuotationMark(dicData["#INV_APPLY_M_ID_LIST#"]);
            if (!dicData.ContainsKey("#INVOICETYPE#") || string.IsNullOrEmpty(dicData["#INVOICETYPE#"]))
            {
                throw new DataAccessException("发票类型为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                // The brand, user, tax rate and amount below are required by the summary nodes and
                // are bound as given.
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("#TAX_RATE#") || string.IsNullOrEmpty(dicData["#TAX_RATE#"]))
            {
                throw new DataAccessException("发票税率为空");
            }
            if (!dicData.ContainsKey("#INV_AMOUNT#") || string.IsNullOrEmpty(dicData["#INV_AMOUNT#"]))
            {
                throw new DataAccessException("发票金额为空");
            }
            // The collect type falls back to the invoice type.
            if (!dicData.ContainsKey("#COLLECT_TYPE#") || string.IsNullOrEmpty(dicData["#COLLECT_TYPE#"]))
            {
                dicData["#COLLECT_TYPE#"] = dicData["#INVOICETYPE#"];
            }
            if (!dicData.ContainsKey("#RET_AMOUNT#") || string.IsNullOrEmpty(dicData["#RET_AMOUNT#"]))
            {
                // The rebate amount defaults to "0" when absent or empty.
                dicData["#RET_AMOUNT#"] = "0";
            }            
            if (!dicData.ContainsKey("#COLLECT_SPAN_BEGIN#") || string.IsNullOrEmpty(dicData["#COLLECT_SPAN_BEGIN#"]))
            {
                // Both span dates are required. Their order is not checked here.
                throw new DataAccessException("汇总开始日期区间为空");
            }
            if (!dicData.ContainsKey("#COLLECT_SPAN_END#") || string.IsNullOrEmpty(dicData["#COLLECT_SPAN_END#"]))
            {
                throw new DataAccessException("汇总结束日期区间为空");
            }

            // A new summary id is always generated, overwriting any value the caller passed.
            dicData["#COLLECT_INVOICE_M_ID#"] = StringHelper.GetGUID();
            // End 专营店新增检验

            //新增发票主单_委托汇总发票号
            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "新增发票汇总主单", tran);
            // A failure on the main summary throws DataAccessException. The detail failure below
            // throws ConcurrencyException.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new DataAccessException("汇总发票主单失败");
            }

            //新增汇总发票明细单
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "新增发票汇总明细单", tran);
            // The detail node reads the same #INV_APPLY_M_ID_LIST# and the new
            // #COLLECT_INVOICE_M_ID#.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增发票汇总明细单失败");
            }

            //修改申请单状态
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_STATUS#"]))
            {
                // Listed applications move to "99" unless a status is given.
                dicData["#INVOICE_APPLY_STATUS#"] = "99";
            }
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "发票汇总修改主机厂发票主单状态", tran);
            // The update must touch exactly one row per listed id. "'a','b'" must update 2 rows. A
            // repeated id such as "'a','a'" counts 2 and updates 1, so it throws.
            if (resultValue != StringCount(dicData["#INV_APPLY_M_ID_LIST#"]))
            {
                throw new DataAccessException("批量修改主机厂发票主单状态失败");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "发票汇总成功！";
            // Returns the normalised quoted list, not the list as the caller sent it.
            dicResult["#INV_APPLY_M_ID_LIST#"] = dicData["#INV_APPLY_M_ID_LIST#"];
            return dicResult;
        }

        /// <summary>
        /// 统计多少张发票汇总，空返回0
        /// </summary>
        private int StringCount(string values)
        {
            // Counts comma-separated items after removing quotes. "'a','b'" gives 2. "" or "''"
            // gives 0.
            string strValues = values.Replace("'", "");
            if (strValues.Trim() == "")
            {
                // An empty or quote-only list returns 0. Otherwise the count is the number of
                // commas plus one, so "'a','b','c'" gives 3.
                return 0;
            }
            else
                return values.Replace("'", "").Split(',').Length;
        }

        /// <summary>
        /// 逗号分隔符加单引号分隔符
        /// </summary>
        private string StringSingleQuotationMark(string values)
        {
            // Trims each item, strips one outer quote at each end, doubles inner quotes, and wraps
            // the result in quotes. " O'Neil " becomes "'O''Neil'". Empty items are dropped.
            string strValues = string.Empty;
            // Splits on commas only. Spaces around items are removed on the next step.
            string[] arrayValues = values.Split(',');
            for (int i = 0; i < arrayValues.Length; i++)
            {
                // A blank item, such as the gap in "a,,b", is skipped entirely.
                string strValue = arrayValues[i].Trim();
                if (strValue != "")
                {
                    // Only one leading quote is removed, so "''a" becomes "'a", and the quote that
                    // remains is doubled below.
                    if (strValue.StartsWith("'"))
                    {
                        strValue = strValue.Substring(1);
                    }
                    if (strValue.EndsWith("'"))
                    {
                        // An item that is a single quote "'" becomes "" after the leading strip
                        // and is still emitted as the empty quoted item ''.
                        strValue = strValue.Substring(0, strValue.Length - 1);
                    }
                    // The separator is added only after the first item: "a,b" gives "'a'" and then
                    // "'a','b'". Doubling inner quotes is the SQL way to write a literal quote.
                    strValues = strValues + (strValues == string.Empty ? "" : ",") + "'" + strValue.Replace("'", "''") + "'";
                }
            }
            // An input made only of commas or spaces returns "".
            return strValues;
        }    

        /// <summary>
        /// 主机厂发票-红票申请单的管理-红票残值始处理-主机厂发票主单状态UPDATE操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> CheckRedBillOfHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // These checks repeat those of UpdateStatusOfHostInvoiceMain, so missing keys fail
                // here first with the same messages.
                throw new DataAccessException("发票主单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Red-invoice processing moves the main record to status "4" when no status is given.
            // It goes through UpdateStatusOfHostInvoiceMain, so it also writes a log row.
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_STATUS#"]))
            {
                dicData["#INVOICE_APPLY_STATUS#"] = "4";
            }
            // End 校验
           UpdateStatusOfHostInvoiceMain(tran, dicData);
            
            // The helper's result is ignored. It throws on any failure, so reaching this line
            // means the status and its log row were written.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改主机厂发票主单状态成功！";
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-红票申请单的管理-红票结算操作-主机厂发票主单状态UPDATE操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>UPDATE结果</returns>
        public IDictionary<string, object> BalanceRedBillOfHostInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // The settlement path requires the same four keys as the red-invoice check.
                throw new DataAccessException("发票主单ID为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // Same default status "4" and the same path as CheckRedBillOfHostInvoiceMain.
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_STATUS#"]))
            {
                dicData["#INVOICE_APPLY_STATUS#"] = "4";
            }
            // End 校验
            UpdateStatusOfHostInvoiceMain(tran, dicData);
            
            // As in CheckRedBillOfHostInvoiceMain, success is assumed once the helper returns.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改主机厂发票主单状态成功！";
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-红票申请单的管理-主机厂发票主单的增加
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> AddRedInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 赋值初期化
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#"))
            {
                // The id is generated in the same two steps as in AddHostInvoiceMain.
                dicData["#INV_APPLY_M_ID#"] = StringHelper.GetGUID();
            }
            if (string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                dicData.Remove("#INV_APPLY_M_ID#");
                dicData["#INV_APPLY_M_ID#"] = StringHelper.GetGUID();
            }
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                throw new DataAccessException("发票ID为空");
            }
            if (!dicData.ContainsKey("#INV_APPLY_M_ID_LIST#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID_LIST#"]))
            {
                // The original ids are required. A red application always reverses existing
                // applications.
                throw new DataAccessException("原发票ID为空");
            }
            // The original application ids are quoted into a list for the red-invoice node.
            dicData["#INV_APPLY_M_ID_LIST#"] = StringSingleQuotationMark(dicData["#INV_APPLY_M_ID_LIST#"]);
            if (!dicData.ContainsKey("#INVOICE_APPLY_NO#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_NO#"]))
            {
                IDictionary<string, string> dicParam = ObjectExtentions.DicConstruct(dicData);
                dicParam["DLR_ID"] = StaticConstant.MAIN_ID;
                // Red applications get numbers from the 红票申请单 form type, separate from ordinary
                // applications.
                dicParam["FORM_TYPE_ID"] = OrderCodeType.红票申请单;
                // 申请单号登记
                dicData["#INVOICE_APPLY_NO#"] = DBHelper.GetOrderCode(dicParam);
            }
            if (!dicData.ContainsKey("#HOST_ID#") || string.IsNullOrEmpty(dicData["#HOST_ID#"]))
            {
                // HOST_ID is required and passed to the node as given.
                throw new DataAccessException("主机厂ID为空");
            }
            if (!dicData.ContainsKey("#CUST_TYPE#") || string.IsNullOrEmpty(dicData["#CUST_TYPE#"]))
            {
                // The customer type is required as for other applications.
                throw new DataAccessException("客户类别为空");
            }            
            // RED_INV_APPLY_TYPE defaults to "0" only when absent. An empty value is passed
            // through as it stands.
            if (!dicData.ContainsKey("#RED_INV_APPLY_TYPE#"))
            {
                dicData["#RED_INV_APPLY_TYPE#"] = "0";
            }           
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("#TRANSPORT_COST#"))
            {
                // Freight defaults to "0" when absent. Unlike the normal create, it is not checked
                // for a negative value here.
                dicData["#TRANSPORT_COST#"] = "0";
            }
            if (!dicData.ContainsKey("#INV_APPLY_AMOUNT#") || string.IsNullOrEmpty(dicData["#INV_APPLY_AMOUNT#"]))
            {
                throw new DataAccessException("发票申请单总金额为空");
            }
            // Red applications require a strictly positive total, unlike the normal create, which
            // allows negatives.
            if (NumberHelper.ToDecimal(dicData["#INV_APPLY_AMOUNT#"]) <= 0)
            {
                throw new DataAccessException("发票申请单总金额小于或等于0");
            }
            
            // End 校验
            // 存储过程调用
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "新增红票申请主单", tran);
            // The red main record is written through its own configured node.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增红票申请主单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增红票申请主单成功！";
            // Returns the red application's id for the detail calls that follow.
            dicResult["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂发票-红票申请单的管理-主机厂发票明细单的新增
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> AddRedInvoiceDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                // Each red detail must name its parent red application.
                throw new DataAccessException("发票申请单主单ID为空");
            }
            if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"]))
            {
                // CAR_ID identifies the vehicle whose invoice is being reversed.
                throw new DataAccessException("车籍ID为空");
            }
            // Each red detail must name the application it reverses.
            if (!dicData.ContainsKey("#INVOICE_APPLY_ID_OLD#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_ID_OLD#"]))
            {
                throw new DataAccessException("原申请单编号ID为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                // The node's result must be exactly DBEXEC_OK.
                throw new DataAccessException("操作人为空");
            }
            // End 校验
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "新增红票申请明细单", tran);
            
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增红票申请明细单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增红票申请明细单成功！";
            // No id is returned. The result holds only the flag and the message.
            return dicResult;
        }

        #endregion
        #region
        /// <summary>
        /// 其他销售发票申请-新增
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> AddOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            if (!dicData.ContainsKey("#INV_OTH_ITEM_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_ITEM_ID#"]))
            {
                // Item and type ids are required first because GetOtherInvoiceNo needs both to
                // build the number.
                throw new DataAccessException("单据项目ID为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_TYPE_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_TYPE_ID#"]))
            {
                throw new DataAccessException("单据类别ID为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_ID#"]))
            {
                // A new document id is generated when absent or empty.
                dicData["#INV_OTH_ID#"] = StringHelper.GetGUID();
            }
            // The document number is generated before DLR_ID is checked. A request that then fails
            // on DLR_ID has still used an order code.
            if (!dicData.ContainsKey("#INV_OTH_NO#") || string.IsNullOrEmpty(dicData["#INV_OTH_NO#"]))
            {
                dicData["#INV_OTH_NO#"] = GetOtherInvoiceNo(tran, dicData);

            }
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                // The dealer is required after the number has been drawn.
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicData.ContainsKey("#LINK_ORDER_ID#") || string.IsNullOrEmpty(dicData["#LINK_ORDER_ID#"]))
            {
                // The link id defaults to "" when absent or empty.
                dicData["#LINK_ORDER_ID#"] = "";
            }
            if (!dicData.ContainsKey("#BEGIN_DATE#") || string.IsNullOrEmpty(dicData["#BEGIN_DATE#"]))
            {
                // Both period dates are required. Their order is not checked.
                throw new DataAccessException("所属时段开始日期为空");
            }
            if (!dicData.ContainsKey("#END_DATE#") || string.IsNullOrEmpty(dicData["#END_DATE#"]))
            {
                throw new DataAccessException("所属时段结束日期为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_NUM#") || string.IsNullOrEmpty(dicData["#INV_OTH_NUM#"]))
            {
                // The quantity is checked for presence only.
                throw new DataAccessException("数量为空");
            }
            // PRICE, INV_OTH_NUM and INV_OTH_SUM are only checked for presence. The total is not
            // recomputed from quantity × price.
            if (!dicData.ContainsKey("#PRICE#") || string.IsNullOrEmpty(dicData["#PRICE#"]))
            {
                throw new DataAccessException("数量为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_SUM#") || string.IsNullOrEmpty(dicData["#INV_OTH_SUM#"]))
            {
                throw new DataAccessException("金额为空");
            }
            if (!dicData.ContainsKey("#REMARK#") || string.IsNullOrEmpty(dicData["#REMARK#"]))
            {
                // REMARK defaults to "" when absent or empty.
                dicData["#REMARK#"] = "";
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                // The brand is required. BusinessCheckOtherInvoiceApply later uses the stored
                // brand as the account code.
                throw new DataAccessException("品牌为空");
            }
            // INPUT_TYPE defaults to "0", manual entry, as opposed to "1" for batch import.
            if (!dicData.ContainsKey("#INPUT_TYPE#") || string.IsNullOrEmpty(dicData["#INPUT_TYPE#"]))
            {
                dicData["#INPUT_TYPE#"] = "0";
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                // USER_ID is checked last, after the number has been drawn.
                throw new DataAccessException("操作人为空");
            }
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "新增其他销售单发票申请单", tran);

            // The insert must report exactly DBEXEC_OK.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增其他销售单发票申请单失败");

            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增其他销售单发票申请单成功！";
            // Returns the document id, generated or given.
            dicResult["#INV_OTH_ID#"] = dicData["#INV_OTH_ID#"];
            return dicResult;
        }
        /// <summary>
        /// 其他销售发票申请-修改
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            if (!dicData.ContainsKey("#INV_OTH_ITEM_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_ITEM_ID#"]))
            {
                throw new DataAccessException("单据项目ID为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_TYPE_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_TYPE_ID#"]))
            {
                throw new DataAccessException("单据类别ID为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_ID#"]))
            {
                // An edit must name the document. No new id is generated here.
                throw new DataAccessException("其他销售单发票ID为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_NO#") || string.IsNullOrEmpty(dicData["#INV_OTH_NO#"]))
            {
                // The number must also be given. An edit never draws a new order code.
                throw new DataAccessException("单据号为空");

            }
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicData.ContainsKey("#LINK_ORDER_ID#") || string.IsNullOrEmpty(dicData["#LINK_ORDER_ID#"]))
            {
                dicData["#LINK_ORDER_ID#"] = "";
            }
            if (!dicData.ContainsKey("#BEGIN_DATE#") || string.IsNullOrEmpty(dicData["#BEGIN_DATE#"]))
            {
                throw new DataAccessException("所属时段开始日期为空");
            }
            if (!dicData.ContainsKey("#END_DATE#") || string.IsNullOrEmpty(dicData["#END_DATE#"]))
            {
                throw new DataAccessException("所属时段结束日期为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_NUM#") || string.IsNullOrEmpty(dicData["#INV_OTH_NUM#"]))
            {
                throw new DataAccessException("数量为空");
            }
            if (!dicData.ContainsKey("#PRICE#") || string.IsNullOrEmpty(dicData["#PRICE#"]))
            {
                throw new DataAccessException("数量为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_SUM#") || string.IsNullOrEmpty(dicData["#INV_OTH_SUM#"]))
            {
                throw new DataAccessException("金额为空");
            }
            if (!dicData.ContainsKey("#REMARK#") || string.IsNullOrEmpty(dicData["#REMARK#"]))
            {
                dicData["#REMARK#"] = "";
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#INPUT_TYPE#") || string.IsNullOrEmpty(dicData["#INPUT_TYPE#"]))
            {
                // INPUT_TYPE defaults to "0" on edit as on create.
                dicData["#INPUT_TYPE#"] = "0";
            }
            // Editing re-enables the record unless IS_ENABLE is passed.
            if (!dicData.ContainsKey("#IS_ENABLE#") || string.IsNullOrEmpty(dicData["#IS_ENABLE#"]))
            {
                dicData["#IS_ENABLE#"] = "1";
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改其他销售单发票申请单", tran);
            
            // Any result other than DBEXEC_OK throws a ConcurrencyException.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改其他销售单发票申请单失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改其他销售单发票申请单成功！";
            // Returns the id that was edited.
            dicResult["#INV_OTH_ID#"] = dicData["#INV_OTH_ID#"];
            return dicResult;
        } /// <summary>
        /// 返回新的单据号
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        private string GetOtherInvoiceNo(DbTransaction tran, IDictionary<string, string> dicData)
        {

            string strVal = string.Empty;
            string strSql = string.Empty; // 当前SQL语句
            // These checks repeat the caller's, so the method also works when called on its own.
            if (!dicData.ContainsKey("#INV_OTH_ITEM_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_ITEM_ID#"]))
            {
                throw new DataAccessException("单据项目ID为空");
            }
            if (!dicData.ContainsKey("#INV_OTH_TYPE_ID#") || string.IsNullOrEmpty(dicData["#INV_OTH_TYPE_ID#"]))
            {
                throw new DataAccessException("单据类别ID为空");
            }
            string strKind = string.Empty;
            string strType = string.Empty;
            // The number is built as type code + item code + order code. A missing lookup row
            // contributes "", so the number shrinks to the order code alone.
            System.Data.DataTable dtResult = QueryFunction(tran, "查询单据类别的编码", dicData);
            if (dtResult != null && dtResult.Rows.Count >= 1)
            {
                // Only the first row's code is used, trimmed of spaces.
                strType = dtResult.Rows[0]["DISCOUNT_TYPE_CODE"].ToString().Trim();
            }
            dtResult = QueryFunction(tran, "查询单据项目的编码", dicData);
            if (dtResult != null && dtResult.Rows.Count >= 1)
            {
                // The item code is taken from the first row in the same way.
                strKind = dtResult.Rows[0]["DISCOUNT_ITEM_CODE"].ToString().Trim();
            }

            IDictionary<string, string> dicParam = ObjectExtentions.DicConstruct(dicData);
            dicParam["DLR_ID"] = StaticConstant.MAIN_ID;
            // The order code is requested under StaticConstant.MAIN_ID with the 其他销售单 form type.
            dicParam["FORM_TYPE_ID"] = OrderCodeType.其他销售单;
            // 申请单号登记
            strVal = strType + strKind + DBHelper.GetOrderCode(dicParam);
            // With type code "T1" and item code "I2", the result is "T1I2" followed by the order
            // code.
            return strVal;

        }
          /// <summary>
        /// 其他销售发票申请-业务审核
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> BusinessAuditOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            // A copy with null values mapped to "", so the log keys added below stay out of the
            // caller's dictionary.
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }

            if (!dicParam.ContainsKey("#INV_OTH_ID#") || string.IsNullOrEmpty(dicParam["#INV_OTH_ID#"]))
            {
                // The document id, control id and user are the only required keys.
                throw new DataAccessException("其他销售单ID为空");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // End 校验
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "业务审核其他销售单", tran);

            // The log is written only after the audit node succeeds.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("业务审核其他销售单失败");
            }
            //Begin 日志插入
            dicParam["#LINK_ORDER_ID#"] = dicParam["#INV_OTH_ID#"];
            // #RACTION# is set before the call, so AddInvoiceLog stores this text and skips the
            // VE0147 lookup.
            dicParam["#LOG_TYPE#"] = "OtherSell";
            dicParam["#RACTION#"] = "其它销售单业务审核";
            // Business audit is logged with code "5".
            dicParam["#RACTIONCODE#"] = "5";

            AddInvoiceLog(tran, dicParam);

            //End 日志插入
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "业务审核其他销售单成功！";
            // The id is read from the caller's dicData, which holds the same value as the
            // validated copy.
            dicResult["#INV_OTH_ID#"] = dicData["#INV_OTH_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 其他销售发票申请-业务复核
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> BusinessCheckOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                // Null values become "" in the copy, the same as in the other other-sales steps.
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }

            if (!dicParam.ContainsKey("#INV_OTH_ID#") || string.IsNullOrEmpty(dicParam["#INV_OTH_ID#"]))
            {
                throw new DataAccessException("其他销售单ID为空");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // End 校验
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "业务复核其他销售单", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                // Any failure of the review node throws before any log is written.
                throw new ConcurrencyException("业务审核其他销售单失败");
            }
            //Begin 日志插入
            dicParam["#LINK_ORDER_ID#"] = dicParam["#INV_OTH_ID#"];
            dicParam["#LOG_TYPE#"] = "OtherSell";
            dicParam["#RACTION#"] = "其它销售单业务复核";
            dicParam["#RACTIONCODE#"] = "12";
            // First log row: the review itself, with code "12".
            AddInvoiceLog(tran, dicParam);
            //End 日志插入
            //Begin 其他销售扣除预存款处理            
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "业务复核扣款其他销售单", tran);
            // The deduction node runs after the first log row and must also report DBEXEC_OK.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("业务审核其他销售单失败");
            }
            //Begin 日志插入
            dicParam["#LINK_ORDER_ID#"] = dicParam["#INV_OTH_ID#"];
            dicParam["#LOG_TYPE#"] = "OtherSell";
            dicParam["#RACTION#"] = "其它销售单业务复核扣款";
            dicParam["#RACTIONCODE#"] = "14";
            // Each AddInvoiceLog call keeps its generated log id in its own copy, so these two
            // rows get different ids. A #INV_LOG_ID# supplied by the caller would be reused for
            // both.
            AddInvoiceLog(tran, dicParam);
            //End 日志插入

            // Begin 账户扣减金额
            DataTable dtDiscountOrder = QueryFunction(tran, "查询其他销售单发票申请单_INV_OTH_ID", dicParam);
            // The document is read back after the deduction node, so the values below come from
            // the stored row.
            if (dtDiscountOrder == null || dtDiscountOrder.Rows.Count <= 0)
            {
                throw new DataAccessException("查询其他销售单发票申请单失败");
            }
            IDictionary<string, string> dicParam_new = ObjectExtentions.DicConstruct(dicParam);
            dicParam_new["OTHER_ORDER_ID"] = dicParam["#INV_OTH_ID#"]; // 其他销售损单ID
            // RELATE_TYPE "9" tags the account movement as an other-sales deduction.
            dicParam_new["RELATE_TYPE"] = "9";//关联单据类型 9：其他销售单扣款
            // Only the first row is read.
            dicParam_new["DLR_ID"] = dtDiscountOrder.Rows[0]["DLR_ID"].ToString();
            // The deduction amount is the stored INV_OTH_SUM and not a value from the request.
            dicParam_new["DEDUCT_PRICE"] = dtDiscountOrder.Rows[0]["INV_OTH_SUM"].ToString(); // 扣款金额
            dicParam_new["USER_ID"] = dicParam["#USER_ID#"];
            // The brand code of the document is used as the dealer account code.
            dicParam_new["DLR_ACCOUNT_CODE"] = dtDiscountOrder.Rows[0]["CAR_BRAND_CODE"].ToString();
            // PURCASH_TYPE_ID and CASH_TYPE are fixed at "1".
            dicParam_new["PURCASH_TYPE_ID"] = "1";
            dicParam_new["CASH_TYPE"] = "1";
            dicParam_new["REMARK"] = dtDiscountOrder.Rows[0]["REMARK"].ToString();
            DDLRAccount dlrAccount = new DDLRAccount();
            // The dealer account change runs in the same transaction, so a failure here rolls back
            // with the review when the caller aborts.
            dlrAccount.DeductAmountByOtherOrder(tran, dicParam_new);
            // End 账户扣减金额
            //End 其他销售扣除预存款处理
           
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "业务审核其他销售单成功！";
            // Returns the document id. The account result is not included.
            dicResult["#INV_OTH_ID#"] = dicData["#INV_OTH_ID#"];
            return dicResult;
        }
        /// <summary>
        /// 其他销售发票申请-财务审核
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> FinanceAuditOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                // The copy again keeps the log keys out of the caller's dictionary.
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }

            if (!dicParam.ContainsKey("#INV_OTH_ID#") || string.IsNullOrEmpty(dicParam["#INV_OTH_ID#"]))
            {
                throw new DataAccessException("其他销售单ID为空");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // End 校验
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "财务审核其他销售单", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                // Failure throws before the log row is written.
                throw new ConcurrencyException("业务审核其他销售单失败");
            }
            //Begin 日志插入
            dicParam["#LINK_ORDER_ID#"] = dicParam["#INV_OTH_ID#"];
            dicParam["#LOG_TYPE#"] = "OtherSell";
            // Fixed action text, so AddInvoiceLog does no lookup.
            dicParam["#RACTION#"] = "其它销售单财务审核";
            // Finance audit is logged with code "15".
            dicParam["#RACTIONCODE#"] = "15";

            AddInvoiceLog(tran, dicParam);

            //End 日志插入
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "其它销售单财务审核成功！";
            // Returns the audited document's id.
            dicResult["#INV_OTH_ID#"] = dicData["#INV_OTH_ID#"];
            return dicResult;
        }
        /// <summary>
        /// 其他销售发票申请-财务反审核
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> FinanceUnAuditOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                // The same copy step as the finance audit.
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }

            if (!dicParam.ContainsKey("#INV_OTH_ID#") || string.IsNullOrEmpty(dicParam["#INV_OTH_ID#"]))
            {
                throw new DataAccessException("其他销售单ID为空");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // End 校验
            // 存储过程调用

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "财务反审核其他销售单", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                // The unaudit node must report DBEXEC_OK before anything is logged.
                throw new ConcurrencyException("业务审核其他销售单失败");
            }
            //Begin 日志插入
            dicParam["#LINK_ORDER_ID#"] = dicParam["#INV_OTH_ID#"];
            dicParam["#LOG_TYPE#"] = "OtherSell";
            dicParam["#RACTION#"] = "其它销售单财务反审核";
            // Finance unaudit is logged with code "14", the same code the review deduction uses.
            dicParam["#RACTIONCODE#"] = "14";

            // The log row records the unaudit text with code "14".
            AddInvoiceLog(tran, dicParam);

            //End 日志插入
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "其它销售单财务反审核成功！";
            // Returns the document id.
            dicResult["#INV_OTH_ID#"] = dicData["#INV_OTH_ID#"];
            return dicResult;
        }
        /// <summary>
        /// 其他销售发票申请-汇总结算
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> CollectOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 赋值初期化
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                // The copy carries every caller key. The keys generated below are added to it
                // only.
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }
            if (!dicParam.ContainsKey("#INV_OTH_ID_LIST#") || string.IsNullOrEmpty(dicParam["#INV_OTH_ID_LIST#"]))
            {
                throw new DataAccessException("其他销售单ID为空");
            }
            // Quoted for the IN list used by the summary nodes.
            dicParam["#INV_OTH_ID_LIST#"] = StringSingleQuotationMark(dicParam["#INV_OTH_ID_LIST#"]);
            if (!dicParam.ContainsKey("#OTH_INV_COLLECT_ID#") || string.IsNullOrEmpty(dicParam["#OTH_INV_COLLECT_ID#"]))
            {
                // A new summary id is generated when absent or empty.
                dicParam["#OTH_INV_COLLECT_ID#"] = StringHelper.GetGUID();
            }
            if (!dicParam.ContainsKey("#OTH_INV_COLLECT_NO#") || string.IsNullOrEmpty(dicParam["#OTH_INV_COLLECT_NO#"]))
            {
                // The order code is taken for the 其他销售发票汇总单 form type, using a copy of dicData
                // with the main dealer id.
                IDictionary<string, string> dicParam1 = ObjectExtentions.DicConstruct(dicData);
                dicParam1["DLR_ID"] = StaticConstant.MAIN_ID;
                dicParam1["FORM_TYPE_ID"] = OrderCodeType.其他销售发票汇总单;
                // 申请单号登记
                dicParam["#OTH_INV_COLLECT_NO#"] = DBHelper.GetOrderCode(dicParam1);
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                // USER_ID is checked after the order code has been taken.
                throw new DataAccessException("操作人为空");
            }
            // End 赋值
            //查询发票申请单中的种类与专营店，一次可能选中多个发票单号
            DataTable dtDiscount = QueryFunction(tran, "查询其他销售单发票申请单_汇总区分", dicParam);
            if (dtDiscount == null)
            {
                // A null table means the query failed. An empty table means the ids match no
                // document. Each case has its own message.
                throw new DataAccessException("查询其他销售单出错");
            }
            if (!(dtDiscount.Rows.Count > 0))
            {
                throw new DataAccessException("传入的其他销售单无效");
            }
            // The message states the rule: one summary covers one dealer and one kind, so the node
            // must return exactly one row.
            if (dtDiscount.Rows.Count != 1)
            {
                throw new DataAccessException("其他销售发票汇总结算，一次只能汇总一个专营店和一个种类");
            }
            // The summary is created only after the checks pass.
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "结算其他销售单", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("其他销售发票汇总结算失败");
            }
            // End 校验
            dicParam["#INV_OTH_STATUS#"] = "20";
            // 修改单据状态

            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "其他销售单结算修改申请单状态和对应列", tran);
            // Any positive count is accepted, since one summary covers one or more documents.
            if (resultValue <= 0)
            {
                throw new ConcurrencyException("其他销售单结算修改申请单失败");
            }
            //Begin 日志插入
            dicParam["#LINK_ORDER_ID#"] = dicParam["#OTH_INV_COLLECT_ID#"];
            // "OtherSellCollect" begins with "OtherSell", so AddInvoiceLog looks up code "20" in
            // lookup VE0147.
            dicParam["#LOG_TYPE#"] = "OtherSellCollect";
            dicParam["#RACTIONCODE#"] = dicParam["#INV_OTH_STATUS#"];

            AddInvoiceLog(tran, dicParam);

            //End 日志插入
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "其他销售发票汇总结算成功！";
            // Returns the summary id from the copy, generated or given.
            dicResult["#OTH_INV_COLLECT_ID#"] = dicParam["#OTH_INV_COLLECT_ID#"];
            return dicResult;
        }
        /// <summary>
        /// 其他销售发票申请-通过汇总单修改汇总单状态业务状态
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        private IDictionary<string, object> UpdateStatusOfCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            // Begin 校验
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                // The copy keeps the status and log keys added below out of the caller's
                // dictionary.
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                // The control id is required so the summary node can match the row version.
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParam.ContainsKey("#OTH_INV_COLLECT_ID#") || string.IsNullOrEmpty(dicParam["#OTH_INV_COLLECT_ID#"]))
            {
                throw new DataAccessException("其他销售发票汇总单ID为空");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                // The brand is required because the log call needs it.
                throw new DataAccessException("品牌编码为空");
            }
            // End 校验
            // 修改汇总状态
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "修改其他销售汇总单状态", tran);
            // The summary row is updated before its documents.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改其他销售汇总单状态失败");
            }
            // 同步修改业务子单状态
            dicParam["#INV_OTH_STATUS#"] = dicParam["#ASTATUS#"];
            // Child documents take the summary's status. #ASTATUS# must already be present, or the
            // indexer above throws KeyNotFoundException.
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "通过汇总单号业务其他销售单状态", tran);
            if (resultValue <= 0)
            {
                throw new ConcurrencyException("通过汇总单号业务其他销售单状态失败");
            }
            //Begin 日志插入
            dicParam["#LINK_ORDER_ID#"] = dicParam["#OTH_INV_COLLECT_ID#"];
            dicParam["#LOG_TYPE#"] = "OtherSellCollect";
            // The status code is logged under "OtherSellCollect", so its text comes from VE0147.
            dicParam["#RACTIONCODE#"] = dicParam["#ASTATUS#"];

            AddInvoiceLog(tran, dicParam);

            //End 日志插入
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "其他销售汇总状态修改成功！";
            // The id is read from dicData. It passed validation in the copy, so it is present.
            dicResult["#OTH_INV_COLLECT_ID#"] = dicData["#OTH_INV_COLLECT_ID#"];
            return dicResult;
        }
        /// <summary>
        /// 其他销售汇总单审核
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> AuditCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {

            // Audit of an other-sales summary sets "25". The helper also updates the children and
            // logs the change.
            dicData["#ASTATUS#"] = "25";
            return UpdateStatusOfCollectOtherInvoice(tran, dicData);
        }
        /// <summary>
        /// 其他销售汇总单反审核
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public IDictionary<string, object> UnAuditCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Unaudit sets "30" through the same helper.
            dicData["#ASTATUS#"] = "30";
            return UpdateStatusOfCollectOtherInvoice(tran, dicData);
        }
        /// <summary>
        /// Export sets "35" in the caller's dictionary before any check. The dictionary is changed
        /// even when the id check below throws.
        /// </summary>
        public IDictionary<string, object> ExportCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Export sets "35". The invoice type is written from lookup VE0148 before the status
            // change.
            dicData["#ASTATUS#"] = "35";
            // 查询业务类别
            if (!dicData.ContainsKey("#OTH_INV_COLLECT_ID#") || string.IsNullOrEmpty(dicData["#OTH_INV_COLLECT_ID#"]))
            {
                throw new DataAccessException("其他销售发票汇总单ID为空");
            }
            // The kind code is looked up from the summary id.
            System.Data.DataTable dtResult = QueryFunction(tran, "通过其他销售汇总单查询单据类别的编码", dicData);
            if (dtResult == null || dtResult.Rows.Count <= 0)
            {
                throw new DataAccessException("通过其他销售汇总单查询单据类别的编码出错");
            }

            IDictionary<string, string> dicData1 = ObjectExtentions.DicConstruct(dicData);

            dicData1["#LOOKUP_TYPE_CODE#"] = "VE0148"; //单据类别标示		
            // Only the first row's DISCOUNT_TYPE_CODE is used.
            dicData1["#LOOKUP_VALUE_CODE#"] = dtResult.Rows[0]["DISCOUNT_TYPE_CODE"].ToString();
            DPubFunFinance dpub = new DPubFunFinance();
            // The kind code is translated through lookup type VE0148 into the invoice type stored
            // by the export node.
            dicData["#INVOICETYPE#"] = dpub.GetLookupValue(1, dicData1);
            // The export-field node must succeed before the status helper runs. Both write in the
            // caller's transaction.
            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改其他销售单的导出字段", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改其他销售单的导出字段失败");
            }

            return UpdateStatusOfCollectOtherInvoice(tran, dicData);
        }
        /// <summary>
        /// Registers an invoice number on an other-sales summary, then moves the summary and its
        /// documents to "40" through the shared helper.
        /// </summary>
        public IDictionary<string, object> IssueCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, string> dicParam = ObjectExtentions.DicConstruct(dicData);
            if (!dicData.ContainsKey("#OTH_INV_COLLECT_NO#") || string.IsNullOrEmpty(dicData["#OTH_INV_COLLECT_NO#"]))
            {
                // The summary number is required because the lookup below finds the summary by it.
                throw new DataAccessException("汇总开票单编号为空");
            }
            if (!dicData.ContainsKey("#INVOICE_NO#") || string.IsNullOrEmpty(dicData["#INVOICE_NO#"]))
            {
                throw new DataAccessException("发票号码为空");
            }
            if (!dicData.ContainsKey("#INVOICE_DATE#") || string.IsNullOrEmpty(dicData["#INVOICE_DATE#"]))
            {
                throw new DataAccessException("发票号码登记日期为空");
            }
            // The total, untaxed amount and tax are only checked for presence.
            if (!dicData.ContainsKey("#GROU_MONEY#") || string.IsNullOrEmpty(dicData["#GROU_MONEY#"]))
            {
                throw new DataAccessException("总金额为空");
            }
            if (!dicData.ContainsKey("#GROUP_NOTAX_MONEY#") || string.IsNullOrEmpty(dicData["#GROUP_NOTAX_MONEY#"]))
            {
                throw new DataAccessException("不含税金额为空");
            }
            if (!dicData.ContainsKey("#GROUP_TAX#") || string.IsNullOrEmpty(dicData["#GROUP_TAX#"]))
            {
                throw new DataAccessException("税额为空");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // End 赋值
            dicParam["#OTH_INV_COLLECT_NO#"] = dicData["#OTH_INV_COLLECT_NO#"];
            // The summary is looked up with the caller's dicData. The id, brand and module it
            // returns then replace the caller's values in dicParam.
            System.Data.DataTable dtResult = QueryFunction(tran, "查询其他销售发票汇总单_查询ID", dicData);
            if (dtResult == null || dtResult.Rows.Count <= 0)
            {
                throw new DataAccessException("查询其他销售发票汇总单出错");
            }
            // Overlays all caller values onto the copy, with null turned into "", before the fixed
            // values below are set.
            foreach (KeyValuePair<string, string> kvp in dicData)
            {
                dicParam[kvp.Key] = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }
            //增加日志需要的两个参数
            dicParam["#OTH_INV_COLLECT_ID#"] = dtResult.Rows[0]["OTH_INV_COLLECT_ID"].ToString();
            // Brand and module come from the stored summary and override what the caller sent, so
            // the log matches the summary.
            dicParam["#CAR_BRAND_CODE#"] = dtResult.Rows[0]["CAR_BRAND_CODE"].ToString();
            dicParam["#MODEL_NAME#"] = dtResult.Rows[0]["MODEL_NAME"].ToString();
            // Issuing an invoice sets "40" for the registration node and for the final helper
            // call, which takes dicParam.
            dicParam["#ASTATUS#"] = "40";
            int resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, strPath + "登记其他销售单的发票号码", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("登记其他销售单的发票号码失败");
            }

            // The helper receives dicParam, which includes the looked-up summary id its checks
            // require.
            return UpdateStatusOfCollectOtherInvoice(tran, dicParam);

        }
        public IDictionary<string, object> CheckCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Check sets "45" through the shared status helper.
            dicData["#ASTATUS#"] = "45";
            // The shared helper performs the update and the log.
            return UpdateStatusOfCollectOtherInvoice(tran, dicData);
        }
        #endregion
        #region 折扣单新增开票调整的SQLServer
        /// <summary>
        /// Sets a summary's ASTATUS to the caller's value, guarded by the control-id check.
        /// </summary>
        public IDictionary<string, object> AuditSendCollectInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"update T_VE_BU_INV_COLLECT_M set 
            LAST_UPDATED_DATE = SYSDATE,
            MODIFIER = @MODIFIER,
            ASTATUS=@ASTATUS,
            UPDATE_CONTROL_ID=sys_guid()
            where COLLECT_INVOICE_M_ID=@COLLECT_INVOICE_M_ID and UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // The row is updated only when UPDATE_CONTROL_ID still matches. A stale value updates
            // zero rows and throws, and a success stores a new sys_guid().
            string[] paraArray =
                                { 
                                "COLLECT_INVOICE_M_ID",          
                                "UPDATE_CONTROL_ID",                   
                                "MODIFIER",
                                "ASTATUS"
                                };
            // The four names in paraArray must be in dicData with these plain keys.
            int resultValue = SqlQueryParser.Update(strSql.ToString(), dicData, tran, paraArray);

            if (resultValue == 0)
            {
                throw new ConcurrencyException();
            }

            // The result is null on success.
            return null;
        }
        /// <summary>
        /// Writes new amounts to a summary under the same control-id check.
        /// </summary>
        public IDictionary<string, object> AlterCollectInvoiceAmt(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"update T_VE_BU_INV_COLLECT_M a set
            a.MODIFIER = @MODIFIER,/*最后更新人员*/
            a.LAST_UPDATED_DATE = sysdate,/*最后更新时间*/
            a.UPDATE_CONTROL_ID = sys_guid(),/*并发控制字段*/
            a.TOTAL_MONEY_NOTAX = @TOTAL_MONEY_NOTAX,/*金额（不含税）*/
            a.TOTAL_MONEY_ALL = @TOTAL_MONEY_ALL,/*总金额*/
            a.TAX_MONEY = @TAX_MONEY/*税额*/
            where COLLECT_INVOICE_M_ID=@COLLECT_INVOICE_M_ID and UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // Amounts are written as given. No check ties TOTAL_MONEY_ALL to TOTAL_MONEY_NOTAX +
            // TAX_MONEY.
            string[] paraArray =
                                { 
                                "COLLECT_INVOICE_M_ID",          
                                "UPDATE_CONTROL_ID",                    
                                "MODIFIER",
                                "TOTAL_MONEY_NOTAX",
                                "TOTAL_MONEY_ALL",
                                "TAX_MONEY"
                                };
            int resultValue = SqlQueryParser.Update(strSql.ToString(), dicData, tran, paraArray);

            // A result of zero means the row or its control id did not match.
            if (resultValue == 0)
            {
                throw new ConcurrencyException();
            }

            // An empty dictionary is returned on success.
            return new Dictionary<string, object>();
        }
        public IDictionary<string, object> CollectInvoiceCheck(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Any failure shows as a ConcurrencyException from UpdateCollectInvStatus. The
            // returned dictionary is always empty.
            UpdateCollectInvStatus(tran, dicData);
            return new Dictionary<string, object>();

        }
        public IDictionary<string, object> CollectInvoiceRollback(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // 5 回滚
            return new Dictionary<string, object>();

        }
        public IDictionary<string, object> ExeCollectInvoiceGroup(DbTransaction tran, IDictionary<string, string> dicData)
        {
            return new Dictionary<string, object>();

        }
        #endregion
        #region 主机厂开票-专营店发票开票金额管理
        /// <summary>
        ///  主机厂开票-专营店发票开票金额管理程序员P3-专营店开票金额的增加
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> AddDlrInvAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            #region 输入校验、初期化
            // A new quota id is always generated, replacing any value in dicData.
            dicData["#INV_AMOUNT_ID#"] = StringHelper.GetGUID();
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                // Dealer, dates, amount and user are all required.
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicData.ContainsKey("#BEGIN_DATE#") || string.IsNullOrEmpty(dicData["#BEGIN_DATE#"]))
            {
                throw new DataAccessException("开始日期为空");
            }
            if (!dicData.ContainsKey("#END_DATE#") || string.IsNullOrEmpty(dicData["#END_DATE#"]))
            {
                throw new DataAccessException("结束日期为空");
            }
            if (!dicData.ContainsKey("#AMOUNT#") || string.IsNullOrEmpty(dicData["#AMOUNT#"]))
            {
                throw new DataAccessException("金额为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("当前登录用户ID为空");
            }
            #endregion
            // 存储过程调用
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "作废专营店所有发票额度", tran);
            // Voiding accepts zero rows, so a dealer with no earlier quota passes. Only a negative
            // result fails.
            if (resultValue < 0)
            {
                throw new ConcurrencyException("作废专营店所有发票额度失败");
            }
            // The void and the insert run in the same transaction, so a failed insert rolls back
            // with the void when the caller aborts.
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "新增专营店发票额度", tran);
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("新增专营店发票额度失败");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增专营店发票额度成功！";
            // Returns the new quota id.
            dicResult["#INV_AMOUNT_ID#"] = dicData["#INV_AMOUNT_ID#"];
            return dicResult;
        }

        /// <summary>
        /// 主机厂开票-专营店发票开票金额管理程序员P3-专营店开票金额查询
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public DataTable QueryDlrInvAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DataTable dtResult = null; //结果集
            // Runs the configured quota query inside the caller's transaction.
            dtResult = QueryFunction(tran, "查询专营店所有发票额度", dicData);
            return dtResult;
        }
        #endregion
        #region 主机厂开票-专营店发票开票金额管理程序员P2-专营店发票折扣项目明细查询
        /// <summary>
        /// 主机厂开票-专营店发票开票金额管理程序员P2-专营店发票折扣项目明细查询
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public DataTable QueryDlrInvItemOfDiscont(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DataTable dtResult = null; //结果集
            // Runs the configured discount-item query.
            dtResult = QueryFunction(tran, "查询发票折扣项目明细", dicData);
            return dtResult;
        }
        #endregion
        #region 主机厂开票-专营店发票开票金额管理程序员P7-专营店发票折扣项目明细修改
        /// <summary>
        /// 主机厂开票-专营店发票开票金额管理程序员P7-专营店发票折扣项目明细修改
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> AddyDlrInvItemOfDiscont(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            string strSql = string.Empty; // 当前SQL语句
            int resultValue = 0;  // 此方法DB增删改查操作结果
            #region 输入校验、初期化
            // The detail id, item name, control id and user are required before the node runs.
            if (!dicData.ContainsKey("#COLLECT_INVOICE_D_ID#") || string.IsNullOrEmpty(dicData["#COLLECT_INVOICE_D_ID#"]))
            {
                throw new DataAccessException("汇总开票明细单ID为空");
            }
            if (!dicData.ContainsKey("#DISCOUNT_ITEM#") || string.IsNullOrEmpty(dicData["#DISCOUNT_ITEM#"]))
            {
                throw new DataAccessException("发票折扣项目名称为空");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制为空");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("当前登录用户ID为空");
            }
            #endregion
            // 存储过程调用
            resultValue = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicData, strPath + "修改发票折扣项目名称", tran);
            // The node must report exactly DBEXEC_OK.
            if (resultValue != StaticConstant.DBEXEC_OK)
            {
                throw new ConcurrencyException("修改发票折扣项目名称失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改发票折扣项目名称成功！";
            // Returns the detail id that was edited.
            dicResult["#COLLECT_INVOICE_D_ID#"] = dicData["#COLLECT_INVOICE_D_ID#"];
            return dicResult;
        }
        #endregion
        #region 财务审核其他销售发票汇总单
        /// <summary>
        /// 财务审核其他销售发票汇总单
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>增加结果</returns>
        public IDictionary<string, object> FinanceOtherInvoiceRollback(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>(); //结果集
            return dicResult;
        }
        #endregion
        #region 主机厂开票-发票申请批次导入
        /// <summary>
        /// 主机厂开票-发票申请批次导入查询VIN
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public DataTable QueryInvoiceAppBatch(DbTransaction tran, IDictionary<string, string> dicData)
        {
            System.Data.DataTable dtResult = null; //结果集
            // Runs the configured batch-import query.
            dtResult = QueryFunction(tran, "查询发票申请单批次导入", dicData);
            return dtResult;
        }
        #endregion
        #region 工作流
        /// <summary>
        /// 工作流-其他销售汇总单导出的工作流操作
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, object> QueryOtherInvhFlowOpt(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            return dicResult;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Runs the brand node without a transaction, unlike QueryFunction.
        /// </summary>
        public DataTable QueryBrand(System.Collections.Generic.IDictionary<string, string> dicData)
        {
            DataTable dtResult = EVRILIO.Tools.DBHelper.QueryDataFromConfigNew(strPath + "品牌查询", dicData);
            return dtResult;
        }

        /// <summary>
        /// 主机厂发票-主机厂发票管理-程序员A5-主机厂发票申请单的审核
        /// </summary>
        /// <param name="tran">DB事物对象</param>
        /// <param name="dicParam">主单审核相关参数</param>
        /// <returns>审核结果</returns>
        public string ApplyBillAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The audit sets status '5' and stamps CHECK_DATE and LAST_UPDATED_DATE with SYSDATE.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@" update  T_VE_BU_INV_APPLY_M set
             CHECK_EMP_ID=@CHECK_EMP_ID,
             CHECK_DATE=SYSDATE,
             MODIFIER=@MODIFIER,
             INVOICE_APPLY_STATUS='5',/*审核状态*/
             LAST_UPDATED_DATE=SYSDATE
             where INV_APPLY_M_ID in "
            );
            string[] strKey = { "" };
            // Ids are bound one by one, for example "m1,m2" as @INV_APPLY_M_ID_0 and
            // @INV_APPLY_M_ID_1. dicParam.Add throws if the caller's dictionary already holds
            // those keys from an earlier call.
            string[] arrayKeys = dicParam["INV_APPLY_M_ID"].Split(',');
            // Collects the placeholder list for the IN clause.
            string temp = "";
            // Lists every key name that Update binds.
            List<string> paramKeys = new List<string>();
            // CHECK_EMP_ID and MODIFIER must be in dicParam along with the indexed ids.
            paramKeys.AddRange(new string[] { "CHECK_EMP_ID", "MODIFIER" });
            for (int i = 0; i < arrayKeys.Length; i++)
            {
                // For two ids this builds "@INV_APPLY_M_ID_0,@INV_APPLY_M_ID_1,". The trailing
                // comma is removed next.
                temp = temp + "@INV_APPLY_M_ID_" + i + ",";
                paramKeys.Add("INV_APPLY_M_ID_" + i);
                dicParam.Add("INV_APPLY_M_ID_" + i, arrayKeys[i]);
            }
            temp = temp.TrimEnd(',');
            // Appends "(...)" after "in", which completes the WHERE clause.
            strSql.Append("(" + temp + ")");
            strKey = paramKeys.ToArray();
            // strKey holds CHECK_EMP_ID, MODIFIER and one key per id, all read from dicParam.
            int resultValue = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, strKey);
            // Only a total of zero rows fails. If some listed ids are missing, the rest are still
            // audited.
            if (resultValue == 0)
            {
                throw new ConcurrencyException();
            }

            // An empty string is returned on success.
            return string.Empty;

        }

        /// <summary>
        /// 主机厂发票-主机厂发票管理-程序员A5-主机厂发票主单的审核操作抵用控制
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>审核抵用控制是否成功</returns>
        public string ApplyBillBalance(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return null;
        }
        /// <summary>
        /// 其他销售发票申请-删除
        /// </summary>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns></returns>
        public string DeleteOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder strSql = new StringBuilder();
            // Physical delete, not a disable flag. Any row count of zero or less throws.
            strSql.Append(@"Delete T_VE_BU_OTH_INV
                        where INV_OTH_ID=@INV_OTH_ID");
            string[] paraArray =
                                { 
                                    "INV_OTH_ID"
                                };
            // The id must be present in dicParam under the plain key.
            int result = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paraArray);
            if (result <= 0)
            {
                throw new ConcurrencyException("删除失败！");
            }
            // An empty string is returned on success.
            return string.Empty;
        }
        #endregion
        #region 主机厂开票-红票申请单的管理
        /// <summary>
        /// 主机厂开票-红票申请单的管理-查询
        /// </summary>
        /// <param name="tran">DB事物对象</param>
        /// <param name="dicData">SQL参数字典</param>
        /// <returns>查询结果</returns>
        public DataTable QueryRedInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder strSql = new StringBuilder();
            // Holds only the parameters of the filters that are appended.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            System.Data.DataTable dtResult = null;
            // The inner join to details drops red applications that have no detail rows.
            strSql.Append(@"select 
            0 as checkbox,
            a.INV_APPLY_M_ID,  /*发票申请单ID*/
            a.INVOICE_APPLY_TYPE,
            a.CAR_BRAND_CODE,/*品牌编码*/
             (SELECT N.CAR_BRAND_CN FROM T_MDM_CAR_BRAND N WHERE N.CAR_BRAND_CODE=A.CAR_BRAND_CODE) CAR_BRAND_CN,  /*品牌名称*/
             a.DLR_ID,  /*专营店ID*/
             (SELECT E.DLR_SHORT_NAME FROM T_VE_DB_DLR_SALEINFO  E WHERE E.DLR_ID=A.DLR_ID) DLR_SHORT_NAME,
            a.INVOICE_APPLY_NO 发票申请单,
            '' 消退单号,
            b.VIN VIN,
            c.car_type_code 车型,
            c.car_config_code 车型配置,
            c.engine_no 发动机号,
            c.car_color_name 车身颜色,
            a.INV_APPLY_AMOUNT 发票金额,
            decode(A.RED_INV_APPLY_TYPE,'1','是'，'否') 单独开红票,
            '' 采购状态,
            '' 采购单类型,
            TO_CHAR(a.CREATED_DATE,'YYYY-MM-DD') 发票日期,
            a.UPDATE_CONTROL_ID/*并发字段*/
            from T_VE_BU_INV_APPLY_M a join T_VE_BU_INV_APPLY_D b on a.INV_APPLY_M_ID=b.INV_APPLY_M_ID
            left join T_MDM_CAR c on c.vin=b.vin where a.is_enable='1' and a.INVOICE_APPLY_TYPE='3'");
            if (dicData.ContainsKey("INVOICE_APPLY_STATUS") && (!string.IsNullOrEmpty(dicData["INVOICE_APPLY_STATUS"])))
            {
                // The status is an exact single-value match.
                strSql.Append(" AND A.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS");
                dicParam.Add("INVOICE_APPLY_STATUS", dicData["INVOICE_APPLY_STATUS"]);
            }
            // Brand list expansion, the same as in QueryApplyBill.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && (!string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"])))
            {
                string strValues = dicData["CAR_BRAND_CODE"];
                string[] vArray = strValues.Split(',');
                string strParamKeys = "";
                for (int i = 0; i < vArray.Length; i++)
                {
                    strParamKeys = strParamKeys + "@CAR_BRAND_CODE_" + i + ",";
                    dicParam.Add("CAR_BRAND_CODE_" + i, vArray[i]);
                }
                strParamKeys = strParamKeys.TrimEnd(',');
                strSql.Append(" AND A.CAR_BRAND_CODE in (" + strParamKeys + ")");
            }
            // 联动查询
            // 经销商采购单类型
            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && (!string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"])))
            {
                // Red applications are matched to purchase-order type through detail LINK_ORDER_ID
                // and purchase lines.
                string strJionSql = @"and exists(select 1 from T_VE_BU_PUR_ORDER_D L,T_VE_BU_PUR_ORDER F,T_VE_BU_INV_APPLY_D G
             where L.PUR_ORDER_ID=F.Pur_Order_Id 
             and L.Pur_Order_d_Id=g.Link_Order_Id 
             and G.inv_apply_m_id=a.inv_apply_m_id
             and F.Purchase_Order_Type_Id=@PURCHASE_ORDER_TYPE_ID)";
                // The type id is bound once and used inside the EXISTS subquery.
                dicParam.Add("PURCHASE_ORDER_TYPE_ID", dicData["PURCHASE_ORDER_TYPE_ID"]);
                strSql.Append(strJionSql);
            }
            // 客户类别
            if (dicData.ContainsKey("CUST_TYPE") && (!string.IsNullOrEmpty(dicData["CUST_TYPE"])))
            {
                // Customer-type list expansion.
                string strValues = dicData["CUST_TYPE"];
                string[] vArray = strValues.Split(',');
                string strParamKeys = "";
                for (int i = 0; i < vArray.Length; i++)
                {
                    strParamKeys = strParamKeys + "@CUST_TYPE_" + i + ",";
                    dicParam.Add("CUST_TYPE_" + i, vArray[i]);
                }
                strParamKeys = strParamKeys.TrimEnd(',');
                strSql.Append(" AND A.CUST_TYPE in (" + strParamKeys + ")");
            }
            //小车类别 小车类型
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && (!string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"])))
            {
                strSql.Append(" AND A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
                dicParam.Add("SMALL_CAR_TYPE_ID", dicData["SMALL_CAR_TYPE_ID"]);
            }
            //发票申请单类别
            if (dicData.ContainsKey("INVOICE_APPLY_TYPE") && (!string.IsNullOrEmpty(dicData["INVOICE_APPLY_TYPE"])))
            {
                // Type '3' is already forced by the base WHERE, so a list without "3" returns no
                // rows.
                string strValues = dicData["INVOICE_APPLY_TYPE"];
                string[] vArray = strValues.Split(',');
                string strParamKeys = "";
                for (int i = 0; i < vArray.Length; i++)
                {
                    strParamKeys = strParamKeys + "@INVOICE_APPLY_TYPE_" + i + ",";
                    dicParam.Add("INVOICE_APPLY_TYPE_" + i, vArray[i]);
                }
                strParamKeys = strParamKeys.TrimEnd(',');
                strSql.Append(" AND A.INVOICE_APPLY_TYPE in (" + strParamKeys + ")");
            }
            //发票申请单号code
            if (dicData.ContainsKey("INVOICE_APPLY_NO") && (!string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"])))
            {
                // Substring match on the application number.
                strSql.Append(" AND A.INVOICE_APPLY_NO like '%'|| @INVOICE_APPLY_NO ||'%'");
                dicParam.Add("INVOICE_APPLY_NO", dicData["INVOICE_APPLY_NO"]);
            }
            //发票申请时间 起始日期
            if (dicData.ContainsKey("CREATED_DATE_BEG") && (!string.IsNullOrEmpty(dicData["CREATED_DATE_BEG"])))
            {
                // The begin bound is inclusive and the end bound exclusive. To include day D, pass
                // D+1.
                strSql.Append(" AND A.CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD')");
                dicParam.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"]);
            }
            if (dicData.ContainsKey("CREATED_DATE_END") && (!string.IsNullOrEmpty(dicData["CREATED_DATE_END"])))
            {
                strSql.Append(" AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')");
                dicParam.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
            }
            if (dicData.ContainsKey("ORDERBYFIELD") && (!string.IsNullOrEmpty(dicData["ORDERBYFIELD"])))
            {
                strSql.Append(" order by @ORDERBYFIELD");
                dicParam.Add("ORDERBYFIELD", dicData["ORDERBYFIELD"]);
            }
            // The tran argument is not used. The query runs with null as the last argument.
            dtResult = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtResult;
        }
        #endregion

        #region 汇总发票状态
        /// <summary>
        /// 主机厂开票-发票汇总管理-更改状态
        /// </summary>
        /// <param name="dicParam">更改状态需要的参数</param>
        /// <returns>汇总发票状态更改结果</returns>
        public string UpdateCollectInvStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder strSql = new StringBuilder();
            // Optimistic update: the row must still carry UPDATE_CONTROL_ID, and each success
            // issues a new control id.
            strSql.Append(@" update  T_VE_BU_INV_COLLECT_M set
             MODIFIER=@MODIFIER,
             ASTATUS=@ASTATUS,/*审核状态*/
             LAST_UPDATED_DATE=SYSDATE,
             UPDATE_CONTROL_ID=sys_guid()
             where COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID 
             and UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
            // All four keys must be in dicParam under plain names.
            string[] strKey = { "ASTATUS", "MODIFIER", "COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID"};
            int resultValue = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, strKey);
            if (resultValue == 0)
            {
                // Zero rows means the id or the control id did not match.
                throw new ConcurrencyException();
            }
            // An empty string is returned on success.
            return string.Empty;
        }

        public string FrmCollectInvGroup(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return null;
        }
        #endregion
    }
}
