/*
 * Builds one SQL query over invoice application headers (T_VE_BU_INV_APPLY_M, alias A), filters it
 * by whichever keys are present in dicData, runs it through DBVairable.QueryDataByVairable and
 * returns the rows plus totals in a dictionary. Control runs in a fixed order. First one of two
 * SELECT texts is chosen, then filter clauses are appended to its WHERE. The whole text is wrapped
 * in an outer query that numbers rows, and last come outer filters and ordering. The caller then
 * gets either one page with a count and optional column sums, or every row with a money total.
 * Each @name placeholder is added to the text together with an entry in the shared parasters
 * dictionary, and both are passed to every query run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 主机厂统计发票申请信息
        /// </summary>
        /// <param name="dicData">
        /// 条件：
        /// 1.INV_APPLY_D_ID:发票关联单据ID
        /// 2.DLR_ID:专卖店ID
        /// 3.CUST_TYPE:客户类别
        /// 4.CUST_ID:客户
        /// 5.Creator：申请人
        /// 6.SMALL_CAR_TYPE_ID：车型
        /// 7.APPLICANT_NAME:申请人名称
        /// 8.INVOICE_APPLY_TYPE:申请类型
        /// 9.INVOICE_APPLY_NO:发票申请单号
        /// 10.INVOICE_APPLY_NO_BEGIN:发票申请单区间
        /// 11.CREATED_DATE_BEG:发票申请单时间start
        /// 12.CREATED_DATE_END:发票申请单时间End
        /// 13.INVOICE_APPLY_STATUS:发票申请单状态
        /// 15.VIN:底盘号
        /// 16.INVOICE_NO:发票号
        /// 21.CAR_BRAND_CODE 品牌编码
        /// 22.DLR_SHORT_NAME 专营店简称
        /// 24.CASH_TYPE_ID 车价类型
        /// 25.EMP_ID 车管员
        /// 28.ORDERBYFIELD 排序字段        
        /// </param>
        /// <returns></returns>
        public Dictionary<string, object> QueryApplyBill_Major(IDictionary<string, string> dicData)
        {
            // Holds everything handed back. The paged branch fills TOTAL_COUNT, TOTAL_PAGE,
            // DT_RESULT, FLAG, USER_MSG and any requested sums. The unpaged branch fills
            // TOTAL_COUNT, DT_RESULT and a formatted INV_APPLY_AMOUNT.
            Dictionary<string, object> dicResult = new Dictionary<string, object>();
            // Accumulates the inner query and its filters. It is later cleared and refilled with
            // the wrapped outer query, so the same builder holds two different texts over its
            // life.
            StringBuilder sbSql = new StringBuilder();
            //parasters变量，用于存放IDataAccess带出的原paraCollection
            IDictionary<string, string> parasters = new Dictionary<string, string>();

            // Only the unpaged branch assigns this. The paged branch uses its own dtHead and
            // dtBody tables.
            DataTable dt = null;

            #region sql拼接

            //发票申请单表
            string INV_APPLY_MSql = @"SELECT 0                    as CHECKBOX,
                           0                    AS IS_SELECTED,
                           A.INV_APPLY_M_ID, /*发票申请单ID*/
                           A.INVOICE_APPLY_NO, /*发票申请单号  IV+八位日期+四位流水(含字母)*/
                           A.INVOICE_APPLY_TYPE, /*发票申请单类别  1.销售发票2.增值税发票3.红票*/
                           A.APPLICANT_NAME, /*单位名称*/
                           A.APPLICANT_ADDR, /*申请单位地址*/
                           A.DLR_ID, /*专营店ID*/
                           A.CUST_ID, /*客户ID*/
                           A.CUST_TYPE, /*客户类别*/
                           D.CONTRACT_CODE CREDIT_CONTRACT_ID, /*国内信用证合同信息表ID   名称待定*/
                           A.CAR_BRAND_CODE, /*品牌编码*/
                           C.CAR_BRAND_CN, /*品牌名称*/
                           B.DLR_ACCOUNT_NAME, /*账户*/
                           A.MODEL_NAME, /*模块名称*/
                           DECODE(A.CREATOR,'SYS','系统管理', F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR)) 业务员,
                           F_CYVATRA_GET_EMPNAME_BY_EMPID(A.CUST_ID) 客户姓名,
                           A.RED_INV_APPLY_TYPE, /*红票申请单开票类型*/
                           A.PRINT_TIMES, /*打印次数*/
                           F_CYVATRA_GET_EMPNAME_BY_EMPID(A.CHECK_EMP_ID) VERIFIER /*审核人*/,
                           F_DB_GETLOOKVALUE('VE0004', A.INVOICE_APPLY_TYPE, '') INVOICE_APPLY_TYPE_NAME,
                           F_DB_GETLOOKVALUE('VE0146', A.INVOICE_APPLY_STATUS, '') INVOICE_APPLY_STATUS_NAME,
                           A.INVOICE_APPLY_STATUS, /*发票申请状态*/
                           A.TRANSPORT_COST FREIGHT /*运费*/,
                           '' GHDW /*购货单位*/,
                           '' ORGAN_CODE /*机构代码*/,
                           '' CHUKU_BILL_NO /*出库单号码*/,
                           A.APPLICANT_TAX TAX_NO /*税号*/,
                           '' STORAGE_CN /*仓库名称*/,
                           A.APPLICANT_BANK BANK_CN /*开户行*/,
                           A.APPLICANT_BANK_ACCOUNT BANK_NO /*帐号*/,
                           '' CHUKU_DATE /*出库日期*/,
                           (A.TRANSPORT_START_PLACE || '->' || A.TRANSPORT_ARRIVE_PLACE) GENGIN_END_ADDR /*运输地址起讫*/,
                           '' DISCOUNT_ITEM /*折扣项目*/,
                           '' DISCOUNT_MONEY /*折扣金额*/,
                           A.REMARK REMARK /*备注*/,
                           A.UPDATE_CONTROL_ID /*控制并发字段*/,
                           TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') APPLY_DATE, /*发票申请单日期*/
                           F_DB_GETLOOKVALUE('VE0269', A.CUST_TYPE, '') CUST_TYPE_CN, /*客户类别名称*/
                           NVL(A.INV_APPLY_AMOUNT, 0) + NVL(A.TRANSPORT_COST, 0) INV_APPLY_AMOUNT, /*发票申请单总金额*/
                           DECODE(A.RED_INV_APPLY_TYPE, '1', '是' ， '否') 单独开红票,
                           DECODE(A.INVOICE_APPLY_TYPE,
                                  '1',
                                  '销售发票',
                                  '2',
                                  '增值税发票',
                                  '3',
                                  '红票') INVOICE_APPLY_TYPE_CN,
                           DECODE(A.CUST_TYPE,
                                  '2',
                                  (SELECT T.CUST_NAME
                                     FROM T_MDM_DLR_CUST_INFO T
                                    WHERE T.DLR_CUST_NO = A.CUST_ID
                                      AND ROWNUM <= 1),
                                  (SELECT E.DLR_SHORT_NAME
                                     FROM T_VE_DB_DLR_SALEINFO E
                                    WHERE E.DLR_ID = A.CUST_ID
                                      AND ROWNUM = 1)) DLR_SHORT_NAME,
                           DECODE(A.CUST_TYPE,
                                  '2',
                                  (SELECT T.CUST_NAME
                                     FROM T_MDM_DLR_CUST_INFO T
                                    WHERE T.DLR_CUST_NO = A.CUST_ID
                                      AND ROWNUM <= 1),
                                  (SELECT E.Inv_Name
                                     FROM T_VE_DB_DLR_SALEINFO E
                                    WHERE E.DLR_ID = A.CUST_ID
                                      AND ROWNUM = 1)) DLR_FULL_NAME,
                           NVL((SELECT COUNT(1)
                                 FROM T_VE_BU_INV_APPLY_D D
                                WHERE D.IS_ENABLE = '1'
                                  AND D.INV_APPLY_M_ID = A.INV_APPLY_M_ID),
                               0) QTY,

                           (SELECT OT.ORDER_TYPE_NAME
                              FROM T_VE_BU_PUR_ORDER_D OD,
                                   T_VE_BU_PUR_ORDER   O,
                                   T_VE_BU_INV_APPLY_D AD,
                                   T_VE_DB_ORDER_TYPE  OT
                             WHERE O.PUR_ORDER_ID = OD.PUR_ORDER_ID
                               AND AD.LINK_ORDER_ID = OD.PUR_ORDER_D_ID
                               AND OT.ORDER_TYPE_ID = O.PURCHASE_ORDER_TYPE_ID
                               and A.INV_APPLY_M_ID = AD.INV_APPLY_M_ID AND ROWNUM<=1 ) ORDER_TYPE_NAME /*采购单类别*/

                      FROM T_VE_BU_INV_APPLY_M A /*发票申请单*/
                      LEFT JOIN T_VE_DB_DLR_ACCOUNT B
                        ON B.DLR_ACCOUNT_CODE = A.DLR_ACCOUNT_CODE
                       AND B.MODEL_NAME = 'VE'
                       AND B.IS_ENABLE = '1'
                      LEFT JOIN T_MDM_CAR_BRAND C
                        ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                       AND C.IS_ENABLE = '1'
                      LEFT JOIN T_VE_BU_CREDIT_CONTRACT D
                        ON D.CREDIT_CONTRACT_ID = A.CREDIT_CONTRACT_ID
                       AND D.IS_ENABLE = '1'

                    WHERE A.IS_ENABLE = '1'";

            //发票申请单打印
            if (dicData.ContainsKey("INVOICEAPPLYPRINT") && dicData["INVOICEAPPLYPRINT"] == "1")
            {
                // With INVOICEAPPLYPRINT set to "1", this print layout replaces the default
                // SELECT. It adds a CHECKED column and takes ORGAN_CODE from the dealer code. It
                // reuses the apply number as CHUKU_BILL_NO and reads STORAGE_CN and CHUKU_DATE
                // from the first purchase-order line whose send warehouse belongs to A.DLR_ID. It
                // has no QTY, ORDER_TYPE_NAME or INV_APPLY_AMOUNT columns, and the salesman column
                // is called EMP_NAME.
                INV_APPLY_MSql = @"SELECT 
                           0 AS CHECKBOX,
                           0 AS IS_SELECTED,
                           0 AS CHECKED,
                           A.INV_APPLY_M_ID, /*发票申请单ID*/
                           A.INVOICE_APPLY_NO, /*发票申请单号  IV+八位日期+四位流水(含字母)*/
                           A.INVOICE_APPLY_TYPE, /*发票申请单类别  1.销售发票2.增值税发票3.红票*/
                           A.APPLICANT_NAME, /*单位名称*/
                           A.APPLICANT_ADDR, /*申请单位地址*/
                           A.DLR_ID, /*专营店ID*/
                           A.APPLICANT_TAX TAX_NO /*税号*/,
                           A.APPLICANT_BANK BANK_CN /*开户行*/,
                           A.APPLICANT_BANK_ACCOUNT BANK_NO /*帐号*/,
                           '' GHDW /*购货单位*/,
                           B.Dlr_Code ORGAN_CODE /*机构代码*/,
                           A.INVOICE_APPLY_NO CHUKU_BILL_NO /*出库单号码*/,
                           '' DISCOUNT_ITEM /*折扣项目*/,
                           '' DISCOUNT_MONEY /*折扣金额*/,
                           A.TRANSPORT_COST FREIGHT /*运费*/,
                           A.REMARK /*备注*/,
                           A.UPDATE_CONTROL_ID, /*控制并发字段*/

                           A.CREATED_DATE /*创建日期*/,
                           A.CUST_ID, /*客户ID*/
                           A.CUST_TYPE, /*客户类别*/
                           A.CAR_BRAND_CODE, /*品牌编码*/
                           A.MODEL_NAME, /*模块名称*/
                           A.RED_INV_APPLY_TYPE, /*红票申请单开票类型*/
                           A.PRINT_TIMES, /*打印次数*/
                           A.INVOICE_APPLY_STATUS, /*发票申请状态*/
                           D.CAR_BRAND_CN, /*品牌名称*/
                           E.DLR_ACCOUNT_NAME, /*账户*/
                           F.CONTRACT_CODE        AS CREDIT_CONTRACT_ID, /*国内信用证合同信息表ID   名称待定*/

                           TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') APPLY_DATE, /*发票申请单日期*/
                           F_CYVATRA_GET_EMPNAME_BY_EMPID(A.CHECK_EMP_ID) VERIFIER /*审核人*/,

                           (A.TRANSPORT_START_PLACE || '->' || A.TRANSPORT_ARRIVE_PLACE) GENGIN_END_ADDR /*运输地址起讫*/,

                           (SELECT H.CAR_HOUSE_NAME
                              FROM T_VE_BU_PUR_ORDER_D D, T_VE_DB_CAR_STOCK_HOUSE H
                             WHERE D.SEND_SH_ID = H.CAR_STOCK_HOUSE_ID
                               and H.Dlr_Id = a.dlr_id
                               and rownum = 1) STORAGE_CN /*仓库名称*/,
                           (SELECT D.OUT_CONFIRM_PRE_DATE
                              FROM T_VE_BU_PUR_ORDER_D D, T_VE_DB_CAR_STOCK_HOUSE H
                             WHERE D.SEND_SH_ID = H.CAR_STOCK_HOUSE_ID
                               and H.Dlr_Id = a.dlr_id
                               and rownum = 1) CHUKU_DATE /*出库日期*/,

                           DECODE(A.CUST_TYPE,
                                  '2',
                                  (SELECT T.CUST_NAME
                                     FROM T_MDM_DLR_CUST_INFO T
                                    WHERE T.DLR_CUST_NO = A.CUST_ID
                                      AND ROWNUM <= 1),
                                  (SELECT E.DLR_SHORT_NAME
                                     FROM T_VE_DB_DLR_SALEINFO E
                                    WHERE E.DLR_ID = A.CUST_ID
                                      AND ROWNUM = 1)) DLR_SHORT_NAME,
                           DECODE(A.CUST_TYPE,
                                  '2',
                                  (SELECT T.CUST_NAME
                                     FROM T_MDM_DLR_CUST_INFO T
                                    WHERE T.DLR_CUST_NO = A.CUST_ID
                                      AND ROWNUM <= 1),
                                  (SELECT E.Inv_Name
                                     FROM T_VE_DB_DLR_SALEINFO E
                                    WHERE E.DLR_ID = A.CUST_ID
                                      AND ROWNUM = 1)) DLR_FUll_NAME,

                            DECODE(A.CREATOR,'SYS','系统管理', F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR)) EMP_NAME /*业务员*/

                      FROM T_VE_BU_INV_APPLY_M A /*发票申请单*/
                      LEFT JOIN T_MDM_ORG_DLR B
                        ON B.DLR_ID = A.DLR_ID
                       AND B.IS_ENABLE = '1'
                      LEFT JOIN T_MDM_CAR_BRAND D
                        ON D.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                       AND D.IS_ENABLE = '1'
                      LEFT JOIN T_VE_DB_DLR_ACCOUNT E
                        ON E.DLR_ACCOUNT_CODE = A.DLR_ACCOUNT_CODE
                       AND E.MODEL_NAME = 'VE'
                       AND E.IS_ENABLE = '1'
                      LEFT JOIN T_VE_BU_CREDIT_CONTRACT F
                        ON F.CREDIT_CONTRACT_ID = A.CREDIT_CONTRACT_ID
                       AND F.IS_ENABLE = '1'

                     WHERE A.IS_ENABLE = '1'";
            }

            // Both SELECT variants end in "WHERE A.IS_ENABLE = '1'" and use the alias A. That is
            // why every filter below can be appended as " AND ..." against A's columns.
            sbSql.Append(INV_APPLY_MSql);

            //发票关联单据
            if (dicData.ContainsKey("INV_APPLY_D_ID") && !string.IsNullOrEmpty(dicData["INV_APPLY_D_ID"]))
            {
                // The placeholder and its dictionary entry are added together, as in every
                // parameterised filter below. Each key is added at most once per call, because
                // each condition block runs at most once.
                parasters.Add("INV_APPLY_D_ID", dicData["INV_APPLY_D_ID"]);
                // Keeps a header only when it owns the given detail row. EXISTS avoids the
                // duplicate header rows a join to the detail table would produce.
                sbSql.Append(@" AND EXISTS(SELECT * FROM T_VE_BU_INV_APPLY_D IAD 
                    WHERE IAD.INV_APPLY_M_ID=A.INV_APPLY_M_ID AND IAD.INV_APPLY_D_ID=@INV_APPLY_D_ID)");
            }

            //专卖店
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The raw value, the column A.CUST_ID and 600 go to
                // StringHelper.GetQueryConditionUseOr, and whatever text it returns is appended.
                // The CUST_ID filter below targets the same column, so when both keys are given,
                // both conditions apply together.
                sbSql.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.CUST_ID", 600));
            }

            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Turns a comma list into an IN list by text substitution. For example, "A,B"
                // loses any quotes, becomes "A','B", and is wrapped to give IN ('A','B'). A single
                // value "A" gives IN ('A').
                sbSql.Append(string.Format(" AND A.CAR_BRAND_CODE in ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //账户
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                parasters.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"]);
                sbSql.Append(" AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ");
            }

            //订单类型
            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"]))
            {
                // Keeps a header when any of its detail rows links to a purchase-order line whose
                // order type is in the given list. The list is built by the same quote-and-comma
                // substitution as the brand filter.
                string sqlTemplate = @"
                    AND EXISTS (SELECT OT.ORDER_TYPE_NAME
                          FROM T_VE_BU_INV_APPLY_D AD,
                               T_VE_BU_PUR_ORDER_D OD,
                               T_VE_BU_PUR_ORDER   OM,
                               T_VE_DB_ORDER_TYPE  OT
                         WHERE OD.PUR_ORDER_ID = OM.PUR_ORDER_ID
                           AND OD.PUR_ORDER_D_ID = AD.LINK_ORDER_ID
                           AND OM.PURCHASE_ORDER_TYPE_ID = OT.ORDER_TYPE_ID
                           AND AD.INV_APPLY_M_ID = A.INV_APPLY_M_ID
                           AND OM.PURCHASE_ORDER_TYPE_ID IN ('{0}'))";

                sbSql.AppendFormat(sqlTemplate, dicData["PURCHASE_ORDER_TYPE_ID"].Replace("'", "").Replace(",", "','"));
            }

            //客户类型
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                // The CUST_TYPE value picks one of three tests. "0" keeps only headers whose own
                // CUST_TYPE is '2'. Any other single character is matched against the dealer's
                // DLR_RELEATION. Anything longer is matched against the dealer's PV_COMP_CODE.
                // Only the last two add a CUST_TYPE parameter.
                if (dicData["CUST_TYPE"] == "0")
                {
                    sbSql.Append(" AND A.CUST_TYPE in ('2') ");
                }
                //客户为专营店
                else if (dicData["CUST_TYPE"].Trim().Length == 1)
                {
                    //专营店角色：0-公司，1-事业部,2-省代,3-专营店
                    sbSql.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.CUST_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                    parasters.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }
                else
                {
                    sbSql.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.CUST_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                    parasters.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }

            }

            //客户
            if (dicData.ContainsKey("CUST_ID") && !string.IsNullOrEmpty(dicData["CUST_ID"]))
            {
                // Goes through the same helper and column as the DLR_ID filter above.
                sbSql.Append(StringHelper.GetQueryConditionUseOr(dicData["CUST_ID"], "A.CUST_ID", 600));
            }

            //申请人
            if (dicData.ContainsKey("CREATOR") && !string.IsNullOrEmpty(dicData["CREATOR"]))
            {
                sbSql.Append(" AND A.CREATOR = @CREATOR");
                parasters.Add("CREATOR", dicData["CREATOR"]);
            }

            //车系
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                sbSql.Append(" AND A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
                parasters.Add("SMALL_CAR_TYPE_ID", dicData["SMALL_CAR_TYPE_ID"]);
            }

            //申请单名称
            if (dicData.ContainsKey("APPLICANT_NAME") && !string.IsNullOrEmpty(dicData["APPLICANT_NAME"]))
            {
                // The value is wrapped in % on both sides through SQL concatenation, so any header
                // whose applicant name contains the given text matches.
                sbSql.Append(" AND A.APPLICANT_NAME LIKE '%' ||  @APPLICANT_NAME || '%'");
                parasters.Add("APPLICANT_NAME", dicData["APPLICANT_NAME"]);
            }

            //发票类型
            if (dicData.ContainsKey("INVOICE_APPLY_TYPE") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_TYPE"]))
            {
                // Builds the invoice type list the same way as the brand filter: quotes are
                // stripped and commas become "','".
                sbSql.Append(string.Format(" AND A.INVOICE_APPLY_TYPE in ('{0}')", dicData["INVOICE_APPLY_TYPE"].Replace("'", "").Replace(",", "','")));
            }

            //发票申请单号
            if (dicData.ContainsKey("INVOICE_APPLY_NO") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"]))
            {
                sbSql.Append(" AND A.INVOICE_APPLY_NO like '%'|| @INVOICE_APPLY_NO ||'%'");
                parasters.Add("INVOICE_APPLY_NO", dicData["INVOICE_APPLY_NO"]);
            }

            //发票申请单号区间开始
            if (dicData.ContainsKey("INVOICE_APPLY_NO_BEGIN") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO_BEGIN"]))
            {
                // The bound is compared as text, so the range follows character order. Together
                // with INVOICE_APPLY_NO_END below, it selects apply numbers between the two bounds
                // inclusive.
                sbSql.Append(" AND A.INVOICE_APPLY_NO >= @INVOICE_APPLY_NO_BEGIN ");
                parasters.Add("INVOICE_APPLY_NO_BEGIN", dicData["INVOICE_APPLY_NO_BEGIN"]);
            }
            //发票申请单号区间结束
            if (dicData.ContainsKey("INVOICE_APPLY_NO_END") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO_END"]))
            {
                sbSql.Append(" AND A.INVOICE_APPLY_NO <= @INVOICE_APPLY_NO_END ");
                parasters.Add("INVOICE_APPLY_NO_END", dicData["INVOICE_APPLY_NO_END"]);
            }

            //发票申请日期
            if (dicData.ContainsKey("CREATED_DATE_BEG") && !string.IsNullOrEmpty(dicData["CREATED_DATE_BEG"]))
            {
                // The value must be a YYYY-MM-DD string for TO_DATE. The start bound includes the
                // whole start day from midnight.
                sbSql.Append(" AND A.CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD')");
                parasters.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"]);
            }

            if (dicData.ContainsKey("CREATED_DATE_END") && !string.IsNullOrEmpty(dicData["CREATED_DATE_END"]))
            {
                // Adding 1 to the parsed end date and using < keeps every row created on the end
                // day, whatever its time. An end day D keeps rows up to just before midnight that
                // starts D+1.
                sbSql.Append(" AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD') + 1");
                parasters.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
            }

            //发票申请状态
            if (dicData.ContainsKey("INVOICE_APPLY_STATUS") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_STATUS"]))
            {
                // The status list is built by the same quote and comma substitution as the other
                // IN lists.
                sbSql.Append(string.Format("AND A.INVOICE_APPLY_STATUS in ('{0}')", dicData["INVOICE_APPLY_STATUS"].Replace("'", "").Replace(",", "','")));
            }

            //VIN是模糊查询还是批量查询  根据长度判断 大于17位是批量查询
            if (dicData.ContainsKey("VIN") && !string.IsNullOrEmpty(dicData["VIN"]))
            {
                // The trimmed length decides the mode. More than 17 characters, for example two
                // VINs joined by a comma, is treated as a comma list for an exact IN match.
                // Seventeen or fewer becomes a bound substring LIKE match against any detail row's
                // VIN.
                if (dicData["VIN"].ToString().Trim().Length > 17)
                {
                    sbSql.Append(string.Format(" AND exists(select 1 from T_VE_BU_INV_APPLY_D t2 where A.inv_apply_m_id=t2.inv_apply_m_id and t2.vin IN ('{0}')) ", dicData["VIN"].Replace("'", "").Replace(",", "','")));
                }
                else
                {
                    parasters.Add("VIN", dicData["VIN"]);
                    sbSql.Append("  AND exists(select 1 from T_VE_BU_INV_APPLY_D t2 where A.inv_apply_m_id=t2.inv_apply_m_id and t2.vin like '%' || @VIN || '%') ");//按VIN查询
                }
            }

            //发票号
            if (dicData.ContainsKey("INVOICE_NO") && !string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                parasters.Add("INVOICE_NO", dicData["INVOICE_NO"]);
                // Follows detail rows of this header into invoice collection details and their
                // collection headers. The header is kept if any collected invoice number contains
                // the given text.
                sbSql.Append(@"  and exists
                             (select *
                                      from T_VE_BU_INV_COLLECT_M icm,
                                           T_VE_BU_INV_COLLECT_D icd,
                                           T_VE_BU_INV_APPLY_D   iad
                                     where icd.inv_apply_d_id = iad.inv_apply_d_id
                                       and iad.inv_apply_m_id = A.INV_APPLY_M_ID
                                       and icm.collect_invoice_m_id = icd.collect_invoice_m_id
                                       and icm.INVOICE_NO like '%' || @INVOICE_NO || '%')");

            }

            //车价类型
            if (dicData.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicData["CASH_TYPE_ID"]))
            {
                parasters.Add("CASH_TYPE_ID", dicData["CASH_TYPE_ID"]);
                // NVL uses DEDUCT_CASH_TYPE_ID when it is not null and falls back to
                // MAKE_CASH_TYPE_ID. The header matches when any linked purchase-order line's
                // effective cash type equals the value.
                sbSql.Append(@" AND EXISTS(SELECT 1 FROM T_VE_BU_PUR_ORDER_D OD, T_VE_BU_INV_APPLY_D AD WHERE AD.INV_APPLY_M_ID = A.INV_APPLY_M_ID AND OD.PUR_ORDER_D_ID= AD.LINK_ORDER_ID
                                 AND NVL(OD.DEDUCT_CASH_TYPE_ID,OD.MAKE_CASH_TYPE_ID)=@CASH_TYPE_ID) ");

            }

            if (dicData.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicData["EMP_ID"]))
            {
                // Keeps headers where some detail row links to a VIP order line whose VIP order
                // has the given ORDER_EMP_ID.
                sbSql.Append(@" AND EXISTS (SELECT VO.ORDER_EMP_ID
                                  FROM T_VE_BU_VIP_ORDER   VO,
                                       T_VE_BU_VIP_ORDER_D VOD,
                                       T_VE_BU_INV_APPLY_D AD
                                 WHERE VO.VIP_ORDER_ID = VOD.VIP_ORDER_ID
                                   AND A.INV_APPLY_M_ID = AD.INV_APPLY_M_ID
                                   AND VOD.PUR_ORDER_D_ID = AD.LINK_ORDER_ID
                                   AND VO.ORDER_EMP_ID = @EMP_ID)");
                parasters.Add("EMP_ID", dicData["EMP_ID"]);
            }

            // ORDERBYFIELD is used only when it matches ^[A-Za-z0-9_]+$, and it is prefixed with
            // the outer alias OT. INV_APPLY_M_ID is added as a tie-breaker. Otherwise the row
            // numbering orders by the constant 0, which follows no column.
            string rowOrder = (dicData.ContainsKey("ORDERBYFIELD") && !string.IsNullOrEmpty(dicData["ORDERBYFIELD"])
                && Regex.IsMatch(dicData["ORDERBYFIELD"], @"^[A-Za-z0-9_]+$")) ? "OT." + dicData["ORDERBYFIELD"] + ", OT.INV_APPLY_M_ID" : "0";
            // Wraps the filtered query as OT and numbers its rows into ROWNO, which the paging
            // query later slices. Every clause added after this point must refer to OT's columns
            // rather than A's.
            string subsql = string.Format(@"SELECT ROW_NUMBER() OVER(ORDER BY {1}) AS ROWNO , OT.* FROM({0}) OT WHERE  1=1 ", sbSql, rowOrder);
            sbSql.Clear();
            // From here sbSql holds the wrapped query instead of the inner one.
            sbSql.Append(subsql);

            #endregion

            //专卖店简称
            if (dicData.ContainsKey("DLR_SHORT_NAME") && !string.IsNullOrEmpty(dicData["DLR_SHORT_NAME"]))
            {
                // DLR_SHORT_NAME is a computed alias in the SELECT list, so it cannot be
                // referenced in the inner WHERE. It is filtered here on the wrapped OT instead.
                sbSql.Append(" AND OT.DLR_SHORT_NAME LIKE '%' ||  @DLR_SHORT_NAME || '%'");
                parasters.Add("DLR_SHORT_NAME", dicData["DLR_SHORT_NAME"]);
            }

            // Applies the same pattern check as the row numbering, so the output order matches the
            // ROWNO order apart from the tie-breaker.
            if (dicData.ContainsKey("ORDERBYFIELD") && !string.IsNullOrEmpty(dicData["ORDERBYFIELD"])
                && Regex.IsMatch(dicData["ORDERBYFIELD"], @"^[A-Za-z0-9_]+$"))
            {
                sbSql.Append(string.Format(" ORDER BY OT.{1}", sbSql, dicData["ORDERBYFIELD"]));
            }

            // Paging needs both PAGE_NO and PAGE_NUM keys. Without either one, the unpaged branch
            // returns every row.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                string FOOTER_STAT_SQL = "";
                string[] sumFieldArry = new string[] { };
                if (dicData.ContainsKey("SUMFIELD"))
                {
                    // Names that fail the pattern are dropped. Each kept name adds a SUM over the
                    // whole filtered set to the count query. For example, "INV_APPLY_AMOUNT,QTY"
                    // appends ",SUM(INV_APPLY_AMOUNT) AS INV_APPLY_AMOUNT,SUM(QTY) AS QTY".
                    sumFieldArry = dicData["SUMFIELD"].Split(',').Where(f => Regex.IsMatch(f, @"^[A-Za-z0-9_]+$")).ToArray();
                    foreach (string item in sumFieldArry)
                    {
                        FOOTER_STAT_SQL += string.Format(",SUM({0}) AS {0}", item);
                    }
                }

                int pageNums = 0; int pages = 0;
                // A value that does not parse leaves 0, which is then replaced by the defaults of
                // 20 rows per page and page 1.
                int.TryParse(dicData[StaticConstant.PAGE_NUM], out pageNums);
                int.TryParse(dicData[StaticConstant.PAGE_NO], out pages);
                if (pageNums == 0)
                    pageNums = 20;
                if (pages == 0)
                    pages = 1;

                // Converts the page number into a row window. Page 3 at 20 per page gives startRow
                // 40 and endRow 60, so the body query keeps ROWNO 41 through 60.
                int startRow = (pages - 1) * pageNums;//开始行
                int endRow = startRow + pageNums;//结束行

                // Counts, and optionally sums, every row of the wrapped query rather than just one
                // page, so the totals cover the full result.
                string headerSql = string.Format(@"SELECT COUNT(1) TOTALCOUNT {0} FROM ({1})", FOOTER_STAT_SQL, sbSql);
                string bodySql = @"SELECT TT.* FROM({0}) TT WHERE TT.ROWNO > {1} AND TT.ROWNO <={2}";

                bodySql = string.Format(bodySql, sbSql.ToString(), startRow, endRow);

                DataTable dtHead = null;
                DataTable dtBody = null;
                // Both queries receive the same parasters, because both embed the same filter
                // text. Both branches read UNIQUE_FLAG by direct indexing, so dicData must contain
                // that key.
                dtHead = DBVairable.QueryDataByVairable(headerSql, parasters, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                dtBody = DBVairable.QueryDataByVairable(bodySql, parasters, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);

                int totalCount = 0;
                // The count query has no GROUP BY, so it returns exactly one row and Rows[0]
                // exists even when nothing matched, with TOTALCOUNT 0.
                int.TryParse(dtHead.Rows[0]["TOTALCOUNT"].ToString(), out totalCount);
                // Rounds the page count up. For example, 45 rows at 20 per page gives 45 / 20 = 2
                // with a remainder of 5, so totalPage is 3. Zero rows gives 0 pages.
                int totalPage = totalCount % pageNums == 0 ? totalCount / pageNums : totalCount / pageNums + 1;
                dicResult[StaticConstant.TOTAL_COUNT] = totalCount;
                dicResult[StaticConstant.TOTAL_PAGE] = totalPage;
                dicResult[StaticConstant.DT_RESULT] = dtBody;
                // FLAG and USER_MSG are set only on the paged path.
                dicResult["FLAG"] = 1;
                dicResult["USER_MSG"] = "查询成功";
                foreach (var item in sumFieldArry)
                {
                    // Each sum is returned under the same key as its column name, read from the
                    // single count row.
                    dicResult[item] = dtHead.Rows[0][item];
                }

                return dicResult;
            }
            else
            {
                // Returns every matching row at once. TOTAL_COUNT is simply the number of rows
                // returned, and no TOTAL_PAGE is set.
                dt = DBVairable.QueryDataByVairable(sbSql.ToString(), parasters, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                decimal totalMoney = 0;
                dicResult[StaticConstant.TOTAL_COUNT] = dt.Rows.Count;
                dicResult[StaticConstant.DT_RESULT] = dt;
                // Only the default SELECT has an INV_APPLY_AMOUNT column (amount plus freight).
                // With the print layout, the loop is skipped and the total stays 0. This if has no
                // braces, so it covers only the foreach, and the next two statements run either
                // way.
                if (dt.Columns.Contains("INV_APPLY_AMOUNT"))
                foreach (DataRow dr in dt.Rows)
                {
                    totalMoney += Convert.ToDecimal(dr["INV_APPLY_AMOUNT"]);
                }

                // The total is returned as a formatted string, not a number. For example,
                // 1234567.5 gives "￥1,234,567.50", and 0 gives "￥0.00".
                dicResult["INV_APPLY_AMOUNT"] = totalMoney.ToString("￥###,###,##0.00");
                return dicResult;
            }

        }
    }
}
