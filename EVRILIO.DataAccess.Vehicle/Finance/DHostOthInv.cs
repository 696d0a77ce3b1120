/*
 * Builds and runs Oracle-dialect queries for two finance lists: other-sales invoice requests
 * (T_VE_BU_OTH_INV) and collected invoice sheets (T_VE_BU_OTH_INV_COLLECT), whose ID can also
 * filter the request query. Each query method takes a dictionary of filter values. When the caller
 * gave no date bounds, it fills in defaults through DateHelper. It then appends one AND clause per
 * non-empty filter to a fixed SELECT and records the matching bind value in a second dictionary.
 * Comma-separated multi-value filters go through BuildInListCondition, which adds one bind
 * variable per item to that same dictionary, so the SQL text and its bindings are always built
 * together. The finished text, the bindings and the caller's UNIQUE_FLAG value go to
 * DBVairable.QueryDataByVairable, and rows come back with the most recently updated first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostOthInv
    {
        /// <summary>
        /// 查询其他销售业务信息
        /// </summary>
        /// <param name="tran">外层事务</param>
        /// <param name="dicData">查询条件</param>
        public DataTable QueryOtherApplyInvoice(DbTransaction tran, IDictionary<string, object> dicData)
        {
            DataTable dtTemp = null;
            // Missing or empty creation-date bounds are replaced with DateHelper defaults written
            // back into the caller's dictionary, so the caller sees them after the call and the
            // date filters below apply unless the helpers return empty text. A key that is present
            // with a null value throws on ToString.
            if (!dicData.ContainsKey("CREATED_DATE_BEG") || string.IsNullOrEmpty(dicData["CREATED_DATE_BEG"].ToString()))
            {
                dicData["CREATED_DATE_BEG"] = DateHelper.HandleBeginDate("");
            }
            if (!dicData.ContainsKey("CREATED_DATE_END") || string.IsNullOrEmpty(dicData["CREATED_DATE_END"].ToString()))
            {
                dicData["CREATED_DATE_END"] = DateHelper.HandleEndDate("");
            }
            //按照权限查询
            if (dicData.ContainsKey("QUERYFLOWOPTIONAUTHORITY") && dicData["QUERYFLOWOPTIONAUTHORITY"].ToString() == "1")
            {
                // When QUERYFLOWOPTIONAUTHORITY is "1", every other filter is ignored. Only
                // USER_ID and FUN_AUTH are copied, and both keys must exist. The table is read
                // from QueryFlowOptionAuthority's returned collection under
                // StaticConstant.DT_RESULT.
                Dictionary<string, string> dicTemp = new Dictionary<string, string>();
                dicTemp["USER_ID"] = dicData["USER_ID"].ToString();
                dicTemp["FUN_AUTH"] = dicData["FUN_AUTH"].ToString();
                // The as-cast gives null instead of throwing if that entry is not a DataTable, so
                // callers of this branch may receive null.
                dtTemp = QueryFlowOptionAuthority(dicTemp)[StaticConstant.DT_RESULT] as DataTable;
                return dtTemp;
            }
            else
            {
                // Holds only bind values. Each key must match an @name written into sql, and
                // Dictionary.Add throws on a repeated key; the distinct names used below avoid
                // that.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                StringBuilder sql = new StringBuilder();
                // The base query keeps only rows with A.IS_ENABLE = '1' and inner-joins the dealer
                // organisation view, so a request whose DLR_ID has no row there never appears. The
                // other joins are left joins on enabled reference rows, which leave the item, type
                // and account names null when nothing matches. IS_SELECTED is a constant 0 in
                // every row. The account code is the brand code column itself, matched against
                // C.DLR_ACCOUNT_CODE.
                sql.Append(@"SELECT 0                        AS IS_SELECTED,
                           A.INV_OTH_ID, /*单据ID*/
                           A.INV_OTH_ITEM_ID, /*单据项目ID*/
                           A.INV_OTH_TYPE_ID, /*单据类别ID*/
                           L.OTH_SALE_ITEM_NAME     AS INV_OTH_ITEM_NAME,
                           T.OTHER_SALE_TYPE_CN     AS INV_OTH_TYPE_NAME,
                           A.INV_OTH_NO, /*单据号*/
                           A.DLR_ID, /*专营店ID*/
                           DLR.DLR_SHORT_NAME         AS DLR_SHORT_NAME,
                           DLR.DLR_CODE,
                           A.CAR_BRAND_CODE         DLR_ACCOUNT_CODE,
                           C.DLR_ACCOUNT_NAME, /*账户*/
                           A.LINK_ORDER_ID, /*关联单据ID 关联AI汇总单号*/
                           A.INVOIECES_ID, /*产品ID*/
                           A.INV_OTH_NUM, /*数量*/
                           A.PRICE, /*价格*/
                           A.INV_OTH_SUM, /*总金额*/
                           A.REMARK, /*备注*/
                           A.MODEL_NAME, /*模块名称*/
                           A.CAR_BRAND_CODE, /*品牌编码*/
                           A.INV_OTH_STATUS, /*状态*/
                           A.INPUT_TYPE, /*输入类别 1.批量导入 0 手工输入*/
                           A.BU_CHECKER, /*业务审核人*/
                           A.BU_CHECK_DATE, /*业务审核时间*/
                           A.BUSINESS_DOUBLE_PERSON, /*业务复核人*/
                           A.BUSINESS_DOUBLE_DATE, /*业务复核时间*/
                           A.FI_ADUIT_PERSON, /*财务审核人*/
                           A.SPARE_COLUMN1, /*备份字段*/
                           A.SPARE_COLUMN2, /*备份字段*/
                           A.SPARE_COLUMN3, /*备份字段*/
                           A.IS_ENABLE, /*是否可用*/
                           A.UPDATE_CONTROL_ID /*并发控制字段*/,
       
                           TO_CHAR(A.DEDUCT_DATE,'YYYY-MM-DD') DEDUCT_DATE, /*扣款时间*/
                           TO_CHAR(A.BEGIN_DATE, 'YYYY-MM-DD') BEGIN_DATE, /*所属时段开始日期*/
                           TO_CHAR(A.END_DATE, 'YYYY-MM-DD') END_DATE, /*所属时段结束日期*/
                           TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') CREATED_DATE, /*创建日期*/
                           TO_CHAR(A.FI_ADUIT_DATE, 'YYYY-MM-DD') FI_ADUIT_DATE, /*财务审核日期*/
       
                           DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
       
                           (SELECT LV.LOOKUP_VALUE_NAME
                              FROM T_CYVATRA_LOOKUP_VALUE LV
                             WHERE LV.LOOKUP_TYPE_CODE = 'VE0147'
                               AND LV.LOOKUP_VALUE_CODE = A.INV_OTH_STATUS) INV_OTH_STATUS_CN /*状态*/

                      FROM T_VE_BU_OTH_INV A
                       INNER JOIN V_CYVATRA_DLR_ORG_VE DLR
                        ON DLR.DLR_ID=A.DLR_ID
                      LEFT JOIN T_VE_DB_DLR_SALEINFO B
                        ON B.DLR_ID = A.DLR_ID
                       AND B.IS_ENABLE = '1'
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
                     WHERE A.IS_ENABLE = '1'
                    ");
                // Exact-match filters bind the caller's text as a parameter, and an empty string
                // counts as not given.
                if (dicData.ContainsKey("OTH_INV_COLLECT_ID") && dicData["OTH_INV_COLLECT_ID"].ToString() != "")
                {
                    sql.Append(" AND A.OTH_INV_COLLECT_ID=@OTH_INV_COLLECT_ID ");
                    dic.Add("OTH_INV_COLLECT_ID", dicData["OTH_INV_COLLECT_ID"].ToString());
                }
                if (dicData.ContainsKey("INV_OTH_ID") && dicData["INV_OTH_ID"].ToString() != "")
                {
                    sql.Append(" AND A.INV_OTH_ID=@INV_OTH_ID ");
                    dic.Add("INV_OTH_ID", dicData["INV_OTH_ID"].ToString());
                }
                if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
                {
                    // The dealer condition text comes entirely from
                    // StringHelper.GetQueryConditionUseOr and nothing is added to dic, so whatever
                    // values it holds are part of the SQL text rather than bound.
                    sql.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"].ToString(),"A.DLR_ID",600));
                }

                // Appended every time, limiting the inner-joined organisation rows to ORG_TYPE '1'
                // or '3'.
                sql.Append("  AND DLR.ORG_TYPE IN ('1','3') ");
                if (dicData.ContainsKey("CREATED_DATE_BEG") && dicData["CREATED_DATE_BEG"].ToString() != "")
                {
                    // Dates must be YYYY-MM-DD text, or TO_DATE fails in the database. The begin
                    // bound is inclusive from midnight of that day.
                    sql.Append(" AND A.CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD') ");
                    dic.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"].ToString());
                }
                if (dicData.ContainsKey("CREATED_DATE_END") && dicData["CREATED_DATE_END"].ToString() != "")
                {
                    // Using < day + 1 includes the whole end day: a row created at 23:59 on the
                    // end day passes, while one at 00:00 the next day does not.
                    sql.Append(" AND A.CREATED_DATE<TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')+1 ");
                    dic.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"].ToString());
                }
                if (dicData.ContainsKey("INV_OTH_ITEM_ID") && dicData["INV_OTH_ITEM_ID"].ToString() != "")
                {
                    // Item, type, status and account filters accept comma-separated lists, each
                    // turned into a bound IN clause by BuildInListCondition.
                    sql.Append(BuildInListCondition("A.INV_OTH_ITEM_ID", "INV_OTH_ITEM_ID", dicData["INV_OTH_ITEM_ID"].ToString(), dic));
                }
                if (dicData.ContainsKey("INV_OTH_TYPE_ID") && dicData["INV_OTH_TYPE_ID"].ToString() != "")
                {
                    sql.Append(BuildInListCondition("A.INV_OTH_TYPE_ID", "INV_OTH_TYPE_ID", dicData["INV_OTH_TYPE_ID"].ToString(), dic));
                }
                if (dicData.ContainsKey("INV_OTH_STATUS") && dicData["INV_OTH_STATUS"].ToString() != "")
                {
                    sql.Append(BuildInListCondition("A.INV_OTH_STATUS", "INV_OTH_STATUS", dicData["INV_OTH_STATUS"].ToString(), dic));
                }
                if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
                {
                    sql.Append(" AND A.MODEL_NAME=@MODEL_NAME ");
                    dic.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString() != "")
                {
                    // CAR_BRAND_CODE and DLR_ACCOUNT_CODE both filter A.CAR_BRAND_CODE, so when
                    // both are given, both conditions must hold.
                    sql.Append(" AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                    dic.Add("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"].ToString());
                }
                if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
                {
                    sql.Append(BuildInListCondition("A.CAR_BRAND_CODE", "DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"].ToString(), dic));
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString() != "")
                {
                    // BEGIN_DATE and END_DATE bound the record's own period rather than its
                    // creation time.
                    sql.Append(" AND A.BEGIN_DATE >= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD') ");
                    dic.Add("BEGIN_DATE", dicData["BEGIN_DATE"].ToString());
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString() != "")
                {
                    // Unlike the creation-date end bound, there is no + 1 here, so the value is
                    // compared with midnight at the start of the given day.
                    sql.Append(" AND A.END_DATE <= TO_DATE(@END_DATE,'YYYY-MM-DD') ");
                    dic.Add("END_DATE", dicData["END_DATE"].ToString());
                }
                if (dicData.ContainsKey("INV_OTH_NO") && dicData["INV_OTH_NO"].ToString() != "")
                {
                    // Substring match. The number is bound, but a % or _ inside it still acts as a
                    // LIKE wildcard.
                    sql.Append(" AND A.INV_OTH_NO like '%'|| @INV_OTH_NO || '%' ");
                    dic.Add("INV_OTH_NO", dicData["INV_OTH_NO"].ToString());
                }

                // Most recently updated rows come first.
                sql.Append("  ORDER BY A.LAST_UPDATED_DATE DESC");
                // dicData must contain StaticConstant.UNIQUE_FLAG; it is read with the indexer, so
                // a missing key throws. Its text is passed to DBVairable together with the SQL and
                // the bindings.
                dtTemp = DBVairable.QueryDataByVairable(sql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(),null);

                return dtTemp;
            }
        }

        /// <summary>
        /// 查询其他汇总开票单信息
        /// </summary>
        /// <param name="tran">外层事务</param>
        /// <param name="dicData">查询条件</param>
        public DataTable QueryOtherCollectInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DataTable dtTemp = null;
            // Only the collection-date bounds get defaults here, again written back into the
            // caller's dictionary. The CREATED_DATE filters below apply only when the caller
            // supplies them.
            if (!dicData.ContainsKey("COLLECT_INVOICE_DATE_BEG") || string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_BEG"]))
            {
                dicData["COLLECT_INVOICE_DATE_BEG"] = DateHelper.HandleBeginDate("");
            }
            if (!dicData.ContainsKey("COLLECT_INVOICE_DATE_END") || string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_END"]))
            {
                dicData["COLLECT_INVOICE_DATE_END"] = DateHelper.HandleEndDate("");
            }

            // Bind values for this query. The caller's keys reach the database only through the
            // entries copied in here.
            IDictionary<string, string> dic = new Dictionary<string, string>();

            StringBuilder sb = new StringBuilder();
            // IS_SELECTED is a constant 0, and only enabled sheets are kept. Every join is a left
            // join, so a missing dealer, account, item or type row leaves those columns null
            // instead of dropping the sheet. COLLECT_TYPE_NAME and ASTATUS_NAME come from
            // F_DB_GETLOOKVALUE, given a lookup code and a value. APPLY_DLR_NAME comes from a
            // per-row subquery on the applying dealer's ID.
            sb.Append(@"SELECT 0                        IS_SELECTED,
                               A.OTH_INV_COLLECT_ID, /*汇总开票单ID*/
                               A.DLR_ID, /*PV组织ID*/
                               A.OTH_INV_COLLECT_NO, /*汇总开票单编号*/
                               A.INVOICE_NO, /*发票号码*/
                               A.INVOICE_DATE, /*发票号码登记时间*/
                               A.APPLY_DLR_ID, /*客户ID（申请单位即专营店）*/
                               A.COLLECT_TYPE, /*汇总开票单类型 1 增值税  2 营业税*/
                               A.SOURCE_COLLECT_ID, /*源汇总开票单ID*/
                               A.CUST_TYPE, /*客户类别 1一般客户 2大客户*/
                               A.INV_OTH_ITEM_ID, /*单据项目ID*/
                               I.OTH_SALE_ITEM_NAME     INV_OTH_ITEM_NAME, /*其它销售项目名称*/
                               A.INV_OTH_TYPE_ID, /*单据种类ID*/
                               T.OTHER_SALE_TYPE_CN     INV_OTH_TYPE_NAME,
                               A.INVOICETYPE, /*发票类型*/
                               A.TAX, /*税率*/
                               A.TAX_AMT                AS TAX_AMT /*税额*/,
                               A.APPLY_COMP_SHORT_NAME, /*申请单位简称*/
                               A.APPLICANT_NAME, /*申请单位名称*/
                               A.APPLICANT_ADDR, /*申请单位地址*/
                               A.APPLICANT_BANK, /*申请单位税号*/
                               A.APPLICANT_TAX, /*申请单位开户行*/
                               A.APPLICANT_BANK_ACCOUNT, /*申请单位开户行账号*/
                               A.ASTATUS, /**/
                               A.INV_OTH_NUM, /*数量*/
                               A.PRICE, /*价格*/
                               A.INV_OTH_SUM, /*总金额*/
                               A.INV_ZIP, /*发票邮寄编号*/
                               A.POST_DATE, /*发票邮寄日*/
                               A.PRINT_TIMES, /*打印次数*/
                               A.REMARK, /*备注*/
                               A.CHECKDATE, /*复核日期*/
                               A.IFMODIFY, /*汇总修改标志*/
                               A.ORDER_SERIAL, /*发票流水号*/
                               A.MODEL_NAME, /*模块名称*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.CAR_BRAND_CODE         DLR_ACCOUNT_CODE,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
                               A.IS_ENABLE /*是否可用*/,
                               B.Dlr_Short_Name,
                               C.DLR_ACCOUNT_NAME, /*账户*/
                               T.INVOICE_TYPE,
                               TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') CREATED_DATE,
                               TO_CHAR(A.EXPORT_DATE, 'YYYY-MM-DD') EXPORT_DATE, /*导出时间*/
                               TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') COLLECT_INVOICE_DATE, /*汇总时间*/
                               TO_CHAR(A.COLLECT_SPAN_BEGIN, 'YYYY-MM-DD') COLLECT_SPAN_BEGIN, /*汇总时段开始日期*/
                               TO_CHAR(A.COLLECT_SPAN_END, 'YYYY-MM-DD') COLLECT_SPAN_END, /*汇总时段结束日期*/
       
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               
                               F_DB_GETLOOKVALUE('VE0225',T.INVOICE_TYPE,'') COLLECT_TYPE_NAME, /*发票类型*/
                               F_DB_GETLOOKVALUE('VE0147',A.ASTATUS,'') ASTATUS_NAME, /*状态*/
   
                               (SELECT E.DLR_SHORT_NAME
                                  FROM T_VE_DB_DLR_SALEINFO E
                                 WHERE E.DLR_ID = A.APPLY_DLR_ID) APPLY_DLR_NAME

                          FROM T_VE_BU_OTH_INV_COLLECT A
                          LEFT JOIN T_VE_DB_DLR_SALEINFO B
                            ON B.DLR_ID = A.DLR_ID
                           AND B.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_DLR_ACCOUNT C
                            ON C.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                           AND C.MODEL_NAME = 'VE'
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_OTHER_SALE_ITEM I
                            ON I.OTH_SALE_ITEM_ID = A.INV_OTH_ITEM_ID
                           AND I.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_OTHER_SALE_TYPE T
                            ON T.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
                           AND T.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'
                         
                        ");
            // The owning-dealer and applying-dealer filters both come from
            // StringHelper.GetQueryConditionUseOr and bind nothing.
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                sb.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }
            if (dicData.ContainsKey("APPLY_DLR_ID") && dicData["APPLY_DLR_ID"].ToString() != "")
            {
                sb.Append(StringHelper.GetQueryConditionUseOr(dicData["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600));
            }
            if (dicData.ContainsKey("OTH_INV_COLLECT_NO") && dicData["OTH_INV_COLLECT_NO"].ToString() != "")
            {
                // Sheet numbers and invoice numbers match as substrings.
                sb.Append(" AND A.OTH_INV_COLLECT_NO LIKE '%' || @OTH_INV_COLLECT_NO || '%'");
                dic.Add("OTH_INV_COLLECT_NO", dicData["OTH_INV_COLLECT_NO"].ToString());
            }
            if (dicData.ContainsKey("INVOICE_NO") && dicData["INVOICE_NO"].ToString() != "")
            {
                sb.Append(" AND A.INVOICE_NO LIKE '%' || @INVOICE_NO || '%'");
                dic.Add("INVOICE_NO", dicData["INVOICE_NO"].ToString());
            }
            if (dicData.ContainsKey("INVOICE_NO_MIN") && dicData["INVOICE_NO_MIN"].ToString() != "")
            {
                // Invoice-number bounds compare text, not numbers: with an INVOICE_NO_MAX of
                // '200', the value '1999' passes because '1' sorts before '2'.
                sb.Append(" AND A.INVOICE_NO >= @INVOICE_NO_MIN ");
                dic.Add("INVOICE_NO_MIN", dicData["INVOICE_NO_MIN"].ToString());
            }
            if (dicData.ContainsKey("INVOICE_NO_MAX") && dicData["INVOICE_NO_MAX"].ToString() != "")
            {
                sb.Append(" AND A.INVOICE_NO <= @INVOICE_NO_MAX ");
                dic.Add("INVOICE_NO_MAX", dicData["INVOICE_NO_MAX"].ToString());
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_BEG") && dicData["COLLECT_INVOICE_DATE_BEG"].ToString() != "")
            {
                // Every date range in this method follows one rule: the begin bound is inclusive
                // from midnight, and the end bound uses < day + 1 so the whole end day is
                // included.
                sb.Append(" AND A.COLLECT_INVOICE_DATE >= TO_DATE(@COLLECT_INVOICE_DATE_BEG,'YYYY-MM-DD') ");
                dic.Add("COLLECT_INVOICE_DATE_BEG", dicData["COLLECT_INVOICE_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_END") && dicData["COLLECT_INVOICE_DATE_END"].ToString() != "")
            {
                sb.Append(" AND A.COLLECT_INVOICE_DATE < TO_DATE(@COLLECT_INVOICE_DATE_END,'YYYY-MM-DD')+1 ");
                dic.Add("COLLECT_INVOICE_DATE_END", dicData["COLLECT_INVOICE_DATE_END"].ToString());
            }
            if (dicData.ContainsKey("INVOICE_DATE_BEG") && dicData["INVOICE_DATE_BEG"].ToString() != "")
            {
                sb.Append(" AND A.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_BEG,'YYYY-MM-DD') ");
                dic.Add("INVOICE_DATE_BEG", dicData["INVOICE_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("INVOICE_DATE_END") && dicData["INVOICE_DATE_END"].ToString() != "")
            {
                sb.Append(" AND A.INVOICE_DATE < TO_DATE(@INVOICE_DATE_END,'YYYY-MM-DD')+1 ");
                dic.Add("INVOICE_DATE_END", dicData["INVOICE_DATE_END"].ToString());
            }
            if (dicData.ContainsKey("COLLECT_SPAN_BEGIN") && dicData["COLLECT_SPAN_BEGIN"].ToString() != "")
            {
                // The collection span filters require the sheet's span to lie within the given
                // days.
                sb.Append(" AND A.COLLECT_SPAN_BEGIN >= TO_DATE(@COLLECT_SPAN_BEGIN,'YYYY-MM-DD') ");
                dic.Add("COLLECT_SPAN_BEGIN", dicData["COLLECT_SPAN_BEGIN"].ToString());
            }
            if (dicData.ContainsKey("COLLECT_SPAN_END") && dicData["COLLECT_SPAN_END"].ToString() != "")
            {
                sb.Append(" AND A.COLLECT_SPAN_END < TO_DATE(@COLLECT_SPAN_END,'YYYY-MM-DD')+1 ");
                dic.Add("COLLECT_SPAN_END", dicData["COLLECT_SPAN_END"].ToString());
            }
            if (dicData.ContainsKey("CREATED_DATE_BEG") && dicData["CREATED_DATE_BEG"].ToString() != "")
            {
                // Creation-date filters get no default in this method, so leaving them out
                // searches all creation dates within the collection-date window.
                sb.Append(" AND A.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD') ");
                dic.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("CREATED_DATE_END") && dicData["CREATED_DATE_END"].ToString() != "")
            {
                sb.Append(" AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')+1 ");
                dic.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"].ToString());
            }
            if (dicData.ContainsKey("ORDER_SERIAL_MIN") && dicData["ORDER_SERIAL_MIN"].ToString() != "")
            {
                // Serial bounds convert the stored serial to a number and treat a null serial as
                // 0. A minimum of 0, or any maximum of 0 or more, therefore still lets sheets
                // without a serial through; NULL_ORDER_SERIAL can exclude them.
                sb.Append(" AND TO_NUMBER(nvl(A.ORDER_SERIAL,0)) >= @ORDER_SERIAL_MIN ");
                dic.Add("ORDER_SERIAL_MIN", dicData["ORDER_SERIAL_MIN"].ToString());
            }
            if (dicData.ContainsKey("ORDER_SERIAL_MAX") && dicData["ORDER_SERIAL_MAX"].ToString() != "")
            {
                sb.Append(" AND TO_NUMBER(nvl(A.ORDER_SERIAL,0)) <= @ORDER_SERIAL_MAX ");
                dic.Add("ORDER_SERIAL_MAX", dicData["ORDER_SERIAL_MAX"].ToString());
            }
            if (dicData.ContainsKey("INV_OTH_ITEM_ID") && dicData["INV_OTH_ITEM_ID"].ToString() != "")
            {
                // As in the request query, each comma-separated INV_OTH_ITEM_ID is bound as its
                // own parameter inside the IN list.
                sb.Append(BuildInListCondition("A.INV_OTH_ITEM_ID", "INV_OTH_ITEM_ID", dicData["INV_OTH_ITEM_ID"].ToString(), dic));
            }
            // Unlike the request query, the type here is one exact value, not a list.
            if (dicData.ContainsKey("INV_OTH_TYPE_ID") && dicData["INV_OTH_TYPE_ID"].ToString() != "")
            {
                sb.Append(" AND A.INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID ");
                dic.Add("INV_OTH_TYPE_ID", dicData["INV_OTH_TYPE_ID"].ToString());
            }
            if (dicData.ContainsKey("COLLECT_TYPE") && dicData["COLLECT_TYPE"].ToString() != "")
            {
                // COLLECT_TYPE is compared with the sheet's own column as given, with no list
                // splitting.
                sb.Append(" AND A.COLLECT_TYPE = @COLLECT_TYPE ");
                dic.Add("COLLECT_TYPE", dicData["COLLECT_TYPE"].ToString());
            }
            if (dicData.ContainsKey("INVOICE_TYPE") && dicData["INVOICE_TYPE"].ToString() != "")
            {
                // INVOICE_TYPE filters the joined sale type's column, not A.INVOICETYPE. Because T
                // is left-joined, once this filter is set, sheets with no enabled type row drop
                // out.
                sb.Append(" AND T.INVOICE_TYPE = @INVOICE_TYPE ");
                dic.Add("INVOICE_TYPE", dicData["INVOICE_TYPE"].ToString());
            }
            if (dicData.ContainsKey("ASTATUS") && dicData["ASTATUS"].ToString() != "")
            {
                // Status accepts a comma-separated list, bound item by item.
                sb.Append(BuildInListCondition("A.ASTATUS", "ASTATUS", dicData["ASTATUS"].ToString(), dic));
            }
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
            {
                sb.Append(" AND A.MODEL_NAME = @MODEL_NAME ");
                dic.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString() != "")
            {
                sb.Append(" AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                dic.Add("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"].ToString());
            }
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                // DLR_ACCOUNT_CODE is bound under its own name but compared with A.CAR_BRAND_CODE,
                // matching the alias in the select list.
                sb.Append(" AND A.CAR_BRAND_CODE = @DLR_ACCOUNT_CODE ");
                dic.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"].ToString());
            }
            if (dicData.ContainsKey("INVOICETYPE") && dicData["INVOICETYPE"].ToString() != "")
            {
                sb.Append(" AND A.INVOICETYPE = @INVOICETYPE ");
                dic.Add("INVOICETYPE", dicData["INVOICETYPE"].ToString());
            }
            if (dicData.ContainsKey("NULL_ORDER_SERIAL") && dicData["NULL_ORDER_SERIAL"].ToString() != "")
            {
                // "0" keeps only sheets without a serial and "1" only sheets with one; any other
                // non-empty value adds no condition.
                if (dicData["NULL_ORDER_SERIAL"].ToString() == "0")
                    sb.Append(" AND A.ORDER_SERIAL IS NULL ");
                else if (dicData["NULL_ORDER_SERIAL"].ToString() == "1")
                    sb.Append(" AND A.ORDER_SERIAL IS NOT NULL ");
            }

            // Newest updates first, as in the request query.
            sb.Append("  ORDER BY A.LAST_UPDATED_DATE DESC");

            // As in the request query, UNIQUE_FLAG must be present in dicData or the indexer
            // throws.
            dtTemp = DBVairable.QueryDataByVairable(sb.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(),null);

            return dtTemp;
        }

        /// <summary>
        /// 将逗号分隔的值拆分为绑定变量并生成 IN 条件
        /// </summary>
        internal static string BuildInListCondition(string column, string paramName, string values, IDictionary<string, string> dic)
        {
            // Single quotes are removed before splitting, so "'A','B'" and "A,B" both yield the
            // items A and B. Items are not trimmed and empty items are kept: "A, B" binds " B",
            // and "A,," binds two empty strings. A null values argument throws here.
            string[] items = values.Replace("'", "").Split(',');
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                // Names take the form paramName_IN_index, for example ASTATUS_IN_0 and
                // ASTATUS_IN_1. They cannot collide with the plain keys the callers add, but
                // calling twice with the same paramName on one dic would make Add throw.
                string name = paramName + "_IN_" + i;
                if (i > 0)
                {
                    names.Append(",");
                }
                // A comma goes only between items, so n items give exactly n placeholders, each
                // bound to its own item.
                names.Append("@").Append(name);
                dic.Add(name, items[i]);
            }
            // For "'A','B'" on A.ASTATUS this returns " AND A.ASTATUS IN
            // (@ASTATUS_IN_0,@ASTATUS_IN_1) ", and dic gains ASTATUS_IN_0=A and ASTATUS_IN_1=B.
            // The leading and trailing spaces let the result follow any other condition directly.
            return string.Format(" AND {0} IN ({1}) ", column, names.ToString());
        }
    }
}
