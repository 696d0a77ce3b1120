/*
 * Builds and runs an Oracle query (ROWNUM, NVL, DECODE, TO_DATE) that lists invoice application
 * headers, joined to their enabled detail lines, the cars, brands, dealer accounts and credit
 * contracts. QueryApplyBill starts from a fixed SELECT ending in WHERE 1=1 and appends one AND
 * condition for each filter key that is present and non-empty in dicData. Filter values go into
 * the shared parma dictionary under the names used in the SQL. BuildInList turns comma-separated
 * values into one parameter per item for IN lists. After the filters come the ORDER BY clause and
 * then one of two paths: a paged path that runs a count query and a page query, or an unpaged path
 * that runs the whole query once.
 */
using System.Collections.Generic;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public  partial class DHostInvoice_New
    {
        /**<summary>
		* 描述：查询发票申请单清单信息
		* </summary>
		* <param name="tran">数据库事务处理</param>
		* <param name="dicData">查询条件</param>
		* <returns>
		* 发票申请单清单信息
		* </returns>
		*/
        public IDictionary<string, object> QueryApplyBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Result bag returned to the caller; the keys it receives depend on whether the paged
            // or the unpaged path runs.
            IDictionary<string, object> sm_ret = new Dictionary<string, object>();

            StringBuilder sqlSearch = new StringBuilder();//查询SQL
            // Every parameter added here must have a distinct name, because Add throws on a
            // repeated key; each name below is added in one branch only.
            IDictionary<string, string> parma = new Dictionary<string, string>();//参数
            DataTable dtResult = null;
            // RN numbers the rows before sorting; the paging query numbers the sorted rows anew. The
            // CHECKBOX, IS_SELECTED and CHECKED columns are fixed at 0.
            sqlSearch.Append(@"SELECT ROWNUM AS RN,
                       0 AS CHECKBOX,
                       0 AS IS_SELECTED,
                       0 AS CHECKED,
                       A.INV_APPLY_M_ID, /*发票申请单ID*/
                       A.INVOICE_APPLY_NO, /*发票申请单号  IV+八位日期+四位流水(含字母)*/
                       A.INVOICE_APPLY_TYPE, /*发票申请单类别  1.销售发票2.增值税发票3.红票*/
                       A.APPLICANT_NAME, /*单位名称*/
                       A.APPLICANT_ADDR, /*申请单位地址*/
                       A.DLR_ID, /*专营店ID*/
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
                       A.TRANSPORT_COST FREIGHT /*运费*/,
                       A.REMARK REMARK /*备注*/,
                       A.UPDATE_CONTROL_ID, /*控制并发字段*/
                       B.VIN VIN,
                       B.INVOICE_AMOUNT, /*开票价*/
                       C.CAR_TYPE_CODE /*车型*/,
                       C.CAR_CONFIG_CODE /*车型配置*/,
                       C.ENGINE_NO /*发动机号*/,
                       C.CAR_COLOR_NAME /*车身颜色*/,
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
                       F.CONTRACT_CODE AS CREDIT_CONTRACT_ID, /*国内信用证合同信息表ID   名称待定*/
       
                       TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') APPLY_DATE, /*发票申请单日期*/
       
                       F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) 业务员,
                       F_CYVATRA_GET_EMPNAME_BY_EMPID(A.CUST_ID) 客户姓名,
                       F_CYVATRA_GET_EMPNAME_BY_EMPID(A.CHECK_EMP_ID) VERIFIER /*审核人*/,
                       F_DB_GETLOOKVALUE('VE0146', A.INVOICE_APPLY_STATUS, '') INVOICE_APPLY_STATUS_NAME,
                       F_DB_GETLOOKVALUE('VE0171', A.INVOICE_APPLY_TYPE, '') INVOICE_APPLY_TYPE_CN,
                       F_DB_GETLOOKVALUE('VE0269', A.CUST_TYPE, '') CUST_TYPE_CN, /*客户类别名称*/
       
                       NVL(A.INV_APPLY_AMOUNT, 0) + NVL(A.TRANSPORT_COST, 0) INV_APPLY_AMOUNT, /*发票申请单总金额*/
       
                       DECODE(A.IS_ENABLE, '1', '是', '否') IS_ENABLE,
                       DECODE(A.RED_INV_APPLY_TYPE, '1', '是' ， '否') 单独开红票,
                       DECODE(A.INVOICE_APPLY_TYPE,
                              '1',
                              '销售发票',
                              '2',
                              '增值税发票',
                              '3',
                              '红票',
                              '4',
                              '蓝票',
                              '') INVOICE_APPLY_TYPE_NAME,
                       DECODE(A.INVOICE_APPLY_TYPE,
                              '2',
                              '汇总开发票',
                              '3',
                              '单独开红票',
                              '') INVOICE_APPLY_TYPE_NAME2,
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
                       (SELECT OT.ORDER_TYPE_NAME
                          FROM T_VE_BU_PUR_ORDER_D OD,
                               T_VE_BU_PUR_ORDER   OM,
                               T_VE_DB_ORDER_TYPE  OT
                         WHERE OD.PUR_ORDER_ID = OM.PUR_ORDER_ID
                           AND OD.PUR_ORDER_D_ID = B.LINK_ORDER_ID
                           AND OM.PURCHASE_ORDER_TYPE_ID = OT.ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类别*/
                       NVL((SELECT COUNT(1)
                             FROM T_VE_BU_INV_APPLY_D D
                            WHERE D.IS_ENABLE = '1'
                              AND D.INV_APPLY_M_ID = A.INV_APPLY_M_ID),
                           0) QTY

                  FROM T_VE_BU_INV_APPLY_M A /*发票申请单*/
                  LEFT JOIN T_VE_BU_INV_APPLY_D B
                    ON A.INV_APPLY_M_ID = B.INV_APPLY_M_ID AND B.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_DLR_CAR C
                    ON C.VIN = B.VIN
                   AND C.IS_ENABLE = '1'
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
                 WHERE 1=1
                      ");
            //发票申请单状态是否有效-- 1有效，0无效
            string enable = "1";
            // Without an IS_ENABLE key only enabled headers are listed; a value such as "1,0"
            // widens the filter to both states through the IN list.
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
                enable = dicData["IS_ENABLE"];
            // The alias A is the header table; because B is LEFT JOINed per enabled detail line, a
            // header with several detail lines yields several rows, and a header with none yields
            // one row whose detail columns are null.
            sqlSearch.AppendFormat(" AND A.IS_ENABLE IN ({0})", BuildInList(enable, "IS_ENABLE", parma));
            //主键查询条件
            if (dicData.ContainsKey("INV_APPLY_D_ID") && !string.IsNullOrEmpty(dicData["INV_APPLY_D_ID"]))
            {
                // Keeps a header when any of its detail rows, enabled or not, has the given detail
                // ID; the joined row B is not restricted by this.
                parma.Add("INV_APPLY_D_ID", dicData["INV_APPLY_D_ID"]);
                sqlSearch.Append(@" AND EXISTS(SELECT * FROM T_VE_BU_INV_APPLY_D IAD 
                    WHERE IAD.INV_APPLY_M_ID=A.INV_APPLY_M_ID AND IAD.INV_APPLY_D_ID=@INV_APPLY_D_ID)");
            }

            // The helper's returned text is appended as it is and adds nothing to parma; DLR_ID
            // and CUST_ID both filter A.CUST_ID, so when both are given both conditions apply.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlSearch.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.CUST_ID ", 600));

            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Several brand codes may be given comma-separated, for example "X,Y", which
                // becomes IN (@CAR_BRAND_CODE0000,@CAR_BRAND_CODE0001).
                sqlSearch.Append(string.Format(" AND A.CAR_BRAND_CODE in ({0})", BuildInList(dicData["CAR_BRAND_CODE"], "CAR_BRAND_CODE", parma)));
            }
            //账户
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                parma.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"]);
                sqlSearch.Append(" AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ");
            }
            //客户类别 1为集团内分店 2为往来单位（扫描单发票金额为0的客户类别2) A-10为专营店
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                // A CUST_TYPE of "0" does not filter on "0" but on customer type 2 and adds no
                // parameter.
                if (dicData["CUST_TYPE"] == "0")
                {
                    sqlSearch.Append(" AND A.CUST_TYPE in ('2') ");
                }
                else if (dicData["CUST_TYPE"].Trim().Length == 1) //专营店1级分类
                {
                    // A code of one character, judged after Trim, is matched against the dealer
                    // relation of the customer's dealer record.
                    sqlSearch.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.CUST_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                    parma.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }
                else
                {
                    // Any longer code is matched against the dealer's PV_COMP_CODE instead,
                    // through the same @CUST_TYPE parameter.
                    sqlSearch.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.CUST_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                    parma.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }

            }

            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                sqlSearch.Append(" AND A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
                parma.Add("SMALL_CAR_TYPE_ID", dicData["SMALL_CAR_TYPE_ID"]);
            }
            //发票申请单类别
            if (dicData.ContainsKey("INVOICE_APPLY_TYPE") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_TYPE"]))
            {
                sqlSearch.Append(string.Format(" AND A.INVOICE_APPLY_TYPE in ({0})", BuildInList(dicData["INVOICE_APPLY_TYPE"], "INVOICE_APPLY_TYPE", parma)));
            }
            //发票申请单编号-模糊查询
            if (dicData.ContainsKey("INVOICE_APPLY_NO") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"]))
            {
                // Substring match: the bound value is wrapped in '%' on both sides, so "0012"
                // matches any number containing it.
                sqlSearch.Append(" AND A.INVOICE_APPLY_NO like '%'|| @INVOICE_APPLY_NO ||'%'");
                parma.Add("INVOICE_APPLY_NO", dicData["INVOICE_APPLY_NO"]);
            }
            //发票申请单编号-区间查询
            if (dicData.ContainsKey("INVOICE_APPLY_NO_BEGIN") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO_BEGIN"]))
            {
                // Both range bounds are inclusive and compare the numbers as text, which orders
                // them by character, not by value.
                sqlSearch.Append(" AND A.INVOICE_APPLY_NO >= @INVOICE_APPLY_NO_BEGIN ");
                parma.Add("INVOICE_APPLY_NO_BEGIN", dicData["INVOICE_APPLY_NO_BEGIN"]);
            }
            if (dicData.ContainsKey("INVOICE_APPLY_NO_END") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO_END"]))
            {
                sqlSearch.Append(" AND A.INVOICE_APPLY_NO <= @INVOICE_APPLY_NO_END ");
                parma.Add("INVOICE_APPLY_NO_END", dicData["INVOICE_APPLY_NO_END"]);
            }
            //日期 - 大于
            if (dicData.ContainsKey("CREATED_DATE_BEG") && !string.IsNullOrEmpty(dicData["CREATED_DATE_BEG"]))
            {
                // The value must be in YYYY-MM-DD form for TO_DATE; the lower bound starts at
                // midnight of that day.
                sqlSearch.Append(" AND A.CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD')");
                parma.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"]);
            }
            //日期 -小于等于传入日期
            if (dicData.ContainsKey("CREATED_DATE_END") && !string.IsNullOrEmpty(dicData["CREATED_DATE_END"]))
            {
                // Adding one day and using "<" keeps every time on the end date itself, so a row
                // created late on the end date still matches.
                sqlSearch.Append(" AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD') + 1");
                parma.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
            }

            //发票申请单状态
            if (dicData.ContainsKey("INVOICE_APPLY_STATUS") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_STATUS"]))
            {
                // Status values come comma-separated and are bound one parameter each.
                sqlSearch.Append(string.Format(" AND A.INVOICE_APPLY_STATUS in ({0})", BuildInList(dicData["INVOICE_APPLY_STATUS"], "INVOICE_APPLY_STATUS", parma)));
            }





            //所属发票号
            if (dicData.ContainsKey("INVOICE_NO") && !string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                // Keeps a header when any of its detail lines belongs to a collected invoice whose
                // number contains the given text.
                parma.Add("INVOICE_NO", dicData["INVOICE_NO"]);
                sqlSearch.Append("  and exists\r\n                             (select *\r\n                                      from T_VE_BU_INV_COLLECT_M icm,\r\n                                           T_VE_BU_INV_COLLECT_D icd,\r\n                                           T_VE_BU_INV_APPLY_D   iad\r\n                                     where icd.inv_apply_d_id = iad.inv_apply_d_id\r\n                                       and iad.inv_apply_m_id = A.INV_APPLY_M_ID\r\n                                       and icm.collect_invoice_m_id = icd.collect_invoice_m_id\r\n                                       and icm.INVOICE_NO like '%' || @INVOICE_NO || '%')");
            }
            //付款方式
            if (dicData.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicData["CASH_TYPE_ID"]))
            {
                // The payment type is taken from the deduct field of the linked purchase order
                // line, falling back to the make field when that is null; the check runs per
                // joined detail row B.
                parma.Add("CASH_TYPE_ID", dicData["CASH_TYPE_ID"]);

                sqlSearch.Append(@" AND EXISTS(SELECT 1 FROM T_VE_BU_PUR_ORDER_D OD WHERE OD.PUR_ORDER_D_ID= B.LINK_ORDER_ID
                                 AND NVL(OD.DEDUCT_CASH_TYPE_ID,OD.MAKE_CASH_TYPE_ID)=@CASH_TYPE_ID) ");
            }


            //Vin
            if (dicData.ContainsKey("VIN") && !string.IsNullOrEmpty(dicData["VIN"]))
            {
                // Up to 17 characters after Trim is treated as one VIN, or part of one, and
                // matched as a substring against any detail line of the header.
                if (dicData["VIN"].ToString().Trim().Length <= 17 )//VIN
                {
                    sqlSearch.Append(@"  AND EXISTS(SELECT IAD.VIN FROM T_VE_BU_INV_APPLY_D IAD
                    WHERE IAD.INV_APPLY_M_ID=A.INV_APPLY_M_ID AND IAD.VIN LIKE '%'|| @VIN ||'%')");
                    parma.Add("VIN", dicData["VIN"]);

                }
                else
                {
                    // Longer input is treated as a comma-separated list of full VINs, for example
                    // two VINs joined by a comma, and matched exactly through an IN list with
                    // VIN_LIST0000, VIN_LIST0001 and so on.
                    sqlSearch.Append(string.Format(" AND EXISTS(SELECT IAD.VIN FROM T_VE_BU_INV_APPLY_D IAD WHERE IAD.INV_APPLY_M_ID=A.INV_APPLY_M_ID AND IAD.VIN in ({0})) ", BuildInList(dicData["VIN"], "VIN_LIST", parma)));
                }
            }

            //业务员
            if (dicData.ContainsKey("EMP_NAME") && !string.IsNullOrEmpty(dicData["EMP_NAME"]))
            {
                // This filter also limits the result to customer type 'A' and matches the text
                // against the dealer short name of the customer.
                sqlSearch.Append(" AND A.CUST_TYPE = 'A'");
                sqlSearch.Append(@" AND EXISTS
                                (SELECT 1
                                   FROM T_VE_DB_DLR_SALEINFO DLR
                                  WHERE DLR.DLR_ID = A.CUST_ID
                                    AND DLR.DLR_SHORT_NAME LIKE '%' || @EMP_NAME || '%')");
                parma.Add("EMP_NAME", dicData["EMP_NAME"]);

            }
            //是否编辑
            if (dicData.ContainsKey("IS_EDITED") && !string.IsNullOrEmpty(dicData["IS_EDITED"]))
            {
                parma.Add("IS_EDITED", dicData["IS_EDITED"]);
                sqlSearch.Append(" AND A.IS_EDITED = @IS_EDITED ");
            }

            //采购单类别
            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"]))
            {
                // Matches the purchase order type of the order line linked from the joined detail
                // row B.
                string sql = @" AND EXISTS (SELECT OM.PURCHASE_ORDER_TYPE_ID
                      FROM T_VE_BU_PUR_ORDER_D OD, T_VE_BU_PUR_ORDER OM
                     WHERE OD.PUR_ORDER_ID = OM.PUR_ORDER_ID
                       AND OD.PUR_ORDER_D_ID = B.LINK_ORDER_ID
                       AND OM.PURCHASE_ORDER_TYPE_ID = @PURCHASE_ORDER_TYPE_ID)";
                parma.Add("PURCHASE_ORDER_TYPE_ID", dicData["PURCHASE_ORDER_TYPE_ID"]);
                sqlSearch.Append(sql);
            }

            //库存采购联络单ID
            if (dicData.ContainsKey("LINK_ORDER_ID") && !string.IsNullOrEmpty(dicData["LINK_ORDER_ID"]))
            {
                parma.Add("LINK_ORDER_ID", dicData["LINK_ORDER_ID"]);
                // Applies to the joined detail row B, so only the detail rows linked to this order
                // line remain in the result.
                sqlSearch.Append(" AND B.LINK_ORDER_ID = @LINK_ORDER_ID ");
            }

            //汇总开票笔号
            if (dicData.ContainsKey("COLLECT_INVOICE_ID") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_ID"]))
            {
                // Substring match on the header's collect invoice ID.
                parma.Add("COLLECT_INVOICE_ID", dicData["COLLECT_INVOICE_ID"]);
                sqlSearch.Append(" AND A.COLLECT_INVOICE_ID LIKE '%' || @COLLECT_INVOICE_ID || '%'");
            }
            //汇总开票笔号为空  自动生成汇总开票笔号的查询条件
            if (dicData.ContainsKey("COLLECT_INVOICE_ID_ISNULL") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_ID_ISNULL"]))
            {
                // "1" keeps headers without a collect invoice ID; any other non-empty value keeps
                // headers that have one.
                if (dicData["COLLECT_INVOICE_ID_ISNULL"] == "1")
                    sqlSearch.Append(" AND A.COLLECT_INVOICE_ID IS NULL");
                else
                    sqlSearch.Append(" AND A.COLLECT_INVOICE_ID IS NOT NULL");
            }

            //开票日期-大于(20150915)
            if (dicData.ContainsKey("INVOICE_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MIN"]))
            {
                parma.Add("INVOICE_DATE_MIN", dicData["INVOICE_DATE_MIN"]);
                // The parameter is compared with B.INVOICE_DATE as passed, with no TO_DATE
                // conversion as the creation date filters use.
                sqlSearch.Append(" AND B.INVOICE_DATE >= @INVOICE_DATE_MIN ");
            }
            //开票日期-小于(20150915)
            if (dicData.ContainsKey("INVOICE_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MAX"]))
            {
                parma.Add("INVOICE_DATE_MAX", dicData["INVOICE_DATE_MAX"]);
                sqlSearch.Append(" AND B.INVOICE_DATE <= @INVOICE_DATE_MAX ");
            }


            if (dicData.ContainsKey("CUST_ID") && !string.IsNullOrEmpty(dicData["CUST_ID"]))
            {
                sqlSearch.Append(StringHelper.GetQueryConditionUseOr(dicData["CUST_ID"], "A.CUST_ID", 600));
            }
            if (dicData.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicData["EMP_ID"]))
            {
                // Keeps a header when any of its detail lines, enabled or not, links to a VIP
                // order line whose order employee is the given ID.
                sqlSearch.Append(@" AND EXISTS (SELECT VO.ORDER_EMP_ID
                                  FROM T_VE_BU_VIP_ORDER   VO,
                                       T_VE_BU_VIP_ORDER_D VOD,
                                       T_VE_BU_INV_APPLY_D AD
                                 WHERE VO.VIP_ORDER_ID = VOD.VIP_ORDER_ID
                                   AND A.INV_APPLY_M_ID = AD.INV_APPLY_M_ID
                                   AND VOD.PUR_ORDER_D_ID = AD.LINK_ORDER_ID
                                   AND VO.ORDER_EMP_ID = @EMP_ID)");
                parma.Add("EMP_ID", dicData["EMP_ID"]);
            }

            //红票申请单--开票类型：1.单独申请2.与蓝票合并申请
            if (dicData.ContainsKey("RED_INV_APPLY_TYPE") && !string.IsNullOrEmpty(dicData["RED_INV_APPLY_TYPE"]))
            {
                parma.Add("RED_INV_APPLY_TYPE", dicData["RED_INV_APPLY_TYPE"]);
                // Exact match on the red invoice application type of the header.
                sqlSearch.Append(" AND A.RED_INV_APPLY_TYPE = @RED_INV_APPLY_TYPE");
            }

            // The sort text is used only when it consists solely of letters, digits, underscores,
            // dots and commas; anything else falls back to the last update date.
            if (dicData.ContainsKey("ORDERBYFIELD") && !string.IsNullOrEmpty(dicData["ORDERBYFIELD"])
                && Regex.IsMatch(dicData["ORDERBYFIELD"], @"^[\w.,]+$"))
            {
                // " desc" is added after the whole text, so in a list such as "A.X,A.Y" only the
                // last column sorts descending.
                sqlSearch.Append(" ORDER BY " + dicData["ORDERBYFIELD"] + " desc");
            }
            else
            {
                sqlSearch.Append(" ORDER BY A.LAST_UPDATED_DATE DESC");
            }
            //分页查询
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                string sqlsum = "";
                string[] sumarr = new string[0];
                //根据参数，代表需要设置合计数的字段名
                if (dicData.ContainsKey("SUMFIELD"))
                {
                    // SUMFIELD names are split on commas and only those made of word characters
                    // are kept; "QTY,FREIGHT" becomes ",SUM(QTY) AS QTY,SUM(FREIGHT) AS FREIGHT"
                    // in the count query.
                    sumarr = dicData["SUMFIELD"].Split(',').Where(field => Regex.IsMatch(field, @"^\w+$")).ToArray();
                    foreach (string item in sumarr)
                    {
                        sqlsum += string.Format(",SUM({0}) AS {0}", item);
                    }
                }
                int pagecount;
                int pageNow;
                // A missing or non-numeric value leaves 0 from TryParse, which the checks below
                // replace with the defaults.
                int.TryParse(dicData[StaticConstant.PAGE_NUM], out pagecount);
                int.TryParse(dicData[StaticConstant.PAGE_NO], out pageNow);
                // Defaults are a page size of 20 and the first page.
                if (pagecount == 0)
                    pagecount = 20;
                if (pageNow == 0)
                    pageNow = 1;
                // Rows are taken by RN_PAGE, numbered after sorting, as a half-open range: page 3 of
                // size 20 gives minRow 40 and maxRow 60, so RN_PAGE 41 to 60 is returned.
                int m_int_minRow = (pageNow - 1) * pagecount;
                int m_int_maxRow = m_int_minRow + pagecount;

                // The count and sums run over the full filtered query, so they count joined
                // header-detail rows, not distinct headers.
                string sqlCount = string.Format("SELECT COUNT(1) TOTALCOUNT {0} FROM ({1})", sqlsum, sqlSearch.ToString());
                // The outer ROWNUM is assigned after the inner ORDER BY, so RN_PAGE follows the
                // sorted order, unlike RN in the inner query.
                string sqldata = string.Format("SELECT TT.*  FROM (SELECT T0.*, ROWNUM AS RN_PAGE FROM ({0}) T0) TT WHERE TT.RN_PAGE > {1} AND TT.RN_PAGE <={2}", sqlSearch.ToString(), m_int_minRow, m_int_maxRow);
                // Both queries reuse the same parma, since they embed the same filtered SQL; the
                // UNIQUE_FLAG key must be present in dicData or the lookup throws.
                DataTable dtCount = DBVairable.QueryDataByVairable(sqlCount, parma, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                DataTable dtData = DBVairable.QueryDataByVairable(sqldata, parma, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                int totalCount;
                int totalPage;
                // A count that fails to parse leaves totalCount at 0, which gives zero pages.
                int.TryParse(dtCount.Rows[0]["TOTALCOUNT"].ToString(), out totalCount);
                // Rounds up: 45 rows at 20 per page gives 2 full pages plus a remainder of 5, so 3
                // pages.
                totalPage = totalCount % pagecount == 0 ? totalCount / pagecount : totalCount / pagecount + 1;
                sm_ret[StaticConstant.TOTAL_COUNT] = totalCount;
                sm_ret[StaticConstant.TOTAL_PAGE] = totalPage;
                sm_ret[StaticConstant.DT_RESULT] = dtData;
                // FLAG and USER_MSG are set only on the paged path.
                sm_ret["FLAG"] = 1;
                sm_ret["USER_MSG"] = "查询成功";
                // Each sum is copied from the single count row into the result under its own field
                // name.
                foreach (string item in sumarr)
                {
                    sm_ret[item] = dtCount.Rows[0][item];
                }
                return sm_ret;
            }
            else
            {
                // The unpaged path runs the filtered and sorted query once, with no row limit.
                dtResult = DBVairable.QueryDataByVairable(sqlSearch.ToString(), parma, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                // This path stores the table under its own key and sets no count, page, flag or
                // message entries.
                sm_ret["#发票申请单信息#"] = dtResult;
                return sm_ret;
            }
        } 

        private static string BuildInList(string values, string prefix, IDictionary<string, string> parma)
        {
            // Single quotes are stripped, so a quoted list such as "'1','2'" yields the same items
            // as "1,2"; an empty string still yields one empty item and one parameter.
            string[] items = values.Replace("'", "").Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                // The four-digit index keeps names distinct within one prefix; repeated values
                // still get separate parameters.
                string name = prefix + i.ToString("D4");
                // The indexer overwrites an existing entry with the same name instead of throwing
                // as Add would.
                parma[name] = items[i];
                names.Add("@" + name);
            }
            // Placeholders are joined with commas, in the same order as the input items.
            return string.Join(",", names.ToArray());
        }

    }


}
