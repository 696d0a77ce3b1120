/*
 * Builds and runs three Oracle SELECT searches over invoice application and collected-invoice
 * tables. Each starts from a fixed query and adds AND clauses only for filter keys that are
 * present and non-empty in the caller's string dictionary. QueryRedInvoice builds its SQL in a
 * StringBuilder with a separate parameter dictionary and runs it through DBVairable. When both
 * page keys are present, it pages the rows itself with ROWNUM and a COUNT query.
 * QueryInvoiceVoucher and QueryDLRExtractStatistics pass the text and keyed conditions to a
 * SqlQueryParser, whose query calls receive the caller's dictionary. The methods share no state,
 * and each returns a new dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;




namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {

        /// <summary>
        /// 查询红冲开票发票信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public Dictionary<string, object> QueryRedInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {

            // In the paged branch this receives the total count, the page count, the page table,
            // FLAG, the message and any sums; otherwise it receives only the "#QUERYDATA#" table.
            Dictionary<string, object> result = new Dictionary<string, object>();

            // The finished text is later wrapped as the inner query of the count and page
            // statements, so every filter and the ORDER BY must be appended before the paging
            // region.
            StringBuilder sbSql = new StringBuilder();

            //参数化的新查询
            IDictionary<string, string> dicParaData = new Dictionary<string, string>();

            // Only the unpaged branch assigns this.
            DataTable dtQuery = null;


            #region 根据发票查询红票开票的发票，没有考虑里面的汇总发票
            // Because of the detail and return joins, one application with several detail lines
            // yields several rows. RN is taken from ROWNUM before the ORDER BY appended later, so
            // it does not follow the final sort. RED_INV_APPLY_TYPE is reported as '0' whenever
            // INVOICE_APPLY_TYPE is '2'. The customer name comes from the customer table when
            // CUST_TYPE is '2' and from the dealer sale info otherwise, one row at most. A return
            // detail matches only when its VIN equals the line's VIN and its PUR_ORDER_D_ID equals
            // the LINK_ORDER_ID of the detail linked through BB.
            sbSql.Append(@"SELECT 0 AS CHECKBOX,
                           ROWNUM AS RN,
                           DECODE(A.INVOICE_APPLY_TYPE,'2','0',A.RED_INV_APPLY_TYPE) RED_INV_APPLY_TYPE,
                           A.INV_APPLY_M_ID, /*发票申请单ID*/
                           A.INVOICE_APPLY_TYPE,
                           A.CAR_BRAND_CODE, /*品牌编码*/
                           D.CAR_BRAND_CN, /*品牌名称*/
                           E.DLR_ACCOUNT_NAME, /*账户*/
                           A.DLR_ID, /*专营店ID*/
                           A.INVOICE_APPLY_NO 发票申请单,
                           B.VIN VIN,
                           C.CAR_TYPE_CODE 车型,
                           C.CAR_CONFIG_CODE 车型配置,
                           C.ENGINE_NO 发动机号,
                           C.CAR_COLOR_NAME 车身颜色,
                           A.INV_APPLY_AMOUNT 发票金额,
                           A.UPDATE_CONTROL_ID /*并发字段*/,
                           '' 消退单号,
                           '' 采购状态,
                           '' 采购单类型,
                           RO.PUR_RETURN_CODE,
                           ROD.PUR_RETURN_D_ID,
                           TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') CREATED_DATE,
       
                           DECODE(DECODE(A.INVOICE_APPLY_TYPE,'2','0',A.RED_INV_APPLY_TYPE), '1', '是' ， '否') 单独开红票,
                           DECODE(A.CUST_TYPE,
                                  '2',
                                  (SELECT T.CUST_NAME
                                     FROM T_MDM_DLR_CUST_INFO T
                                    WHERE T.DLR_CUST_NO = A.CUST_ID
                                      AND ROWNUM <= 1),
                                  (SELECT E.DLR_SHORT_NAME
                                     FROM T_VE_DB_DLR_SALEINFO E
                                    WHERE E.DLR_ID = A.CUST_ID
                                      AND ROWNUM = 1)) DLR_SHORT_NAME

                      FROM T_VE_BU_INV_APPLY_M A
                      LEFT JOIN T_VE_BU_INV_APPLY_D B
                        ON A.INV_APPLY_M_ID = B.INV_APPLY_M_ID
                       AND B.IS_ENABLE = '1'
                       LEFT JOIN VE.T_VE_BU_INV_APPLY_D BB 
                         ON BB.INV_APPLY_D_ID=B.LINK_ORDER_ID
                      LEFT JOIN VE.T_VE_BU_PUR_RETURN_ORDER_D ROD
                        ON ROD.VIN = B.VIN
                       AND ROD.IS_ENABLE = '1' AND BB.LINK_ORDER_ID=ROD.PUR_ORDER_D_ID
                       AND ROD.RETURN_STATUS = '990'
                      LEFT JOIN T_VE_BU_PUR_RETURN_ORDER RO
                        ON RO.PUR_RETURN_ID = ROD.PUR_RETURN_ID
                       AND RO.IS_ENABLE = '1'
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

                     WHERE A.IS_ENABLE = '1'
                       AND A.RED_INV_APPLY_TYPE='1' 
                            ");
            //发票申请状态
            if (dicData.ContainsKey("INVOICE_APPLY_STATUS") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_STATUS"]))
            {
                // Exact match, bound by name from dicParaData.
                sbSql.Append(" AND A.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS");
                dicParaData.Add("INVOICE_APPLY_STATUS", dicData["INVOICE_APPLY_STATUS"]);
            }
            // 品牌编号
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))               
            {
                // Takes a comma-separated list and removes quotes first, so "A,B" becomes IN
                // ('A','B') written directly into the text.
                sbSql.Append(String.Format(" AND A.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //账号
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                // Parameters are bound by name, so adding the value before the clause has no
                // effect on the result.
                dicParaData.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"]);
                sbSql.Append(" AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ");
            }
            //专营店
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The DLR_ID key filters the A.CUST_ID column, not A.DLR_ID. The clause text comes
                // from StringHelper, with 600 passed as the third argument.
                sbSql.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.CUST_ID", 600));
            }
            //采购类型
            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"]))
            {
                // Keeps applications that have at least one detail line linked to a purchase order
                // detail whose header has the requested type.
                string subsql = @"AND EXISTS(SELECT 1 FROM T_VE_BU_PUR_ORDER_D L,T_VE_BU_PUR_ORDER F,T_VE_BU_INV_APPLY_D G
             WHERE L.PUR_ORDER_ID=F.PUR_ORDER_ID 
             AND L.PUR_ORDER_D_ID=G.LINK_ORDER_ID 
             AND G.INV_APPLY_M_ID=A.INV_APPLY_M_ID
             AND F.PURCHASE_ORDER_TYPE_ID=@PURCHASE_ORDER_TYPE_ID)";
                dicParaData.Add("PURCHASE_ORDER_TYPE_ID", dicData["PURCHASE_ORDER_TYPE_ID"]);
                sbSql.Append(subsql);
            }

            //专营店类型
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                // A value of '0' or 'A' adds no filter here. A trimmed length of one, such as '1',
                // filters on DLR_RELEATION, and anything longer filters on PV_COMP_CODE. In both
                // cases the untrimmed value is bound.
                if (dicData["CUST_TYPE"] != "0" && dicData["CUST_TYPE"] != "A")
                {
                    if (dicData["CUST_TYPE"].Trim().Length == 1)
                    {
                        sbSql.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID= A.CUST_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                        dicParaData.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                    }
                    else
                    {
                        sbSql.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID= A.CUST_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                        dicParaData.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                    }

                }

            }
            //小车车型
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                // Exact match on the application's small car type.
                sbSql.Append(" AND A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
                dicParaData.Add("SMALL_CAR_TYPE_ID", dicData["SMALL_CAR_TYPE_ID"]);
            }
            //发票申请类型
            if (dicData.ContainsKey("INVOICE_APPLY_TYPE") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_TYPE"]))
            {
                // Same comma-list-to-IN expansion as the brand filter.
                sbSql.Append(String.Format(" AND A.INVOICE_APPLY_TYPE IN ('{0}')", dicData["INVOICE_APPLY_TYPE"].Replace("'", "").Replace(",", "','")));
            }
            //发票申请单号
            if (dicData.ContainsKey("INVOICE_APPLY_NO") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"]))
            {
                // Matches the number anywhere inside INVOICE_APPLY_NO by concatenating % on both
                // sides in SQL.
                sbSql.Append(" AND A.INVOICE_APPLY_NO like '%'|| @INVOICE_APPLY_NO ||'%'");
                dicParaData.Add("INVOICE_APPLY_NO", dicData["INVOICE_APPLY_NO"]);
            }
            //VIN
            if (dicData.ContainsKey("VIN") && !string.IsNullOrEmpty(dicData["VIN"]))
            {
                // More than 17 characters after trimming is treated as a comma-separated VIN list.
                // Two VINs joined by a comma are 35 characters, so they become IN ('v1','v2').
                // Seventeen characters or fewer is a substring LIKE.
                if (dicData["VIN"].ToString().Trim().Length > 17)
                {
                    sbSql.Append(String.Format(" AND B.VIN in ('{0}') ", dicData["VIN"].Replace("'", "").Replace(",", "','")));
                }
                else
                {
                    sbSql.Append(" AND B.VIN like '%'|| @VIN ||'%'");
                    dicParaData.Add("VIN", dicData["VIN"]);
                }
            }
            //创建时间
            if (dicData.ContainsKey("CREATED_DATE_BEG") && !string.IsNullOrEmpty(dicData["CREATED_DATE_BEG"]))
            {
                // Inclusive from midnight of the start day; the value must be in YYYY-MM-DD form
                // for TO_DATE.
                sbSql.Append(" AND A.CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD')");
                dicParaData.Add("CREATED_DATE_BEG", dicData["CREATED_DATE_BEG"]);
            }
            if (dicData.ContainsKey("CREATED_DATE_END") && !string.IsNullOrEmpty(dicData["CREATED_DATE_END"]))
            {
                // Adding one day and using < includes the whole end day. An end value D keeps rows
                // up to, but not including, midnight of the day after D.
                sbSql.Append(" AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD') + 1");
                dicParaData.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
            }
            // A caller sort is used only when every character is a word character, whitespace,
            // comma or period, as in "A.CREATED_DATE DESC, RN". Anything else falls back to the
            // default order.
            if (dicData.ContainsKey("ORDERBYFIELD") && !string.IsNullOrEmpty(dicData["ORDERBYFIELD"])
                && Regex.IsMatch(dicData["ORDERBYFIELD"], @"^[\w\s,.]+$"))
            {
                sbSql.AppendFormat(" order by {0}", dicData["ORDERBYFIELD"]);
            }
            else
            {

                // Default order is most recently updated first.
                sbSql.Append(" ORDER BY A.LAST_UPDATED_DATE DESC"); ;
            }
            #endregion

            #region 分页

            // Paging needs both keys. If either is missing, the whole result is returned unpaged
            // under a different key.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                string sumField = "";
                string[] sum = new string[] { };
                if (dicData.ContainsKey("SUMFIELD"))
                {
                    // Keeps only comma-separated names made purely of word characters. "X,Y" adds
                    // ",SUM(X) AS X,SUM(Y) AS Y" to the count query, so each name must be a column
                    // of the inner query's output.
                    sum = dicData["SUMFIELD"].Split(',').Where(f => Regex.IsMatch(f, @"^\w+$")).ToArray();
                    foreach (var item in sum)
                    {
                        sumField += string.Format(",SUM({0}) AS {0}", item);
                    }
                }

                int PageNum;
                // A failed parse leaves 0, which the defaults below replace.
                int.TryParse(dicData[StaticConstant.PAGE_NUM], out PageNum);
                int PageNo;
                int.TryParse(dicData[StaticConstant.PAGE_NO], out PageNo);

                // Only zero is replaced: page size becomes 20 and page number becomes 1.
                if (PageNum == 0)
                    PageNum = 20;
                if (PageNo == 0)
                    PageNo = 1;

                // PageNo 1 with PageNum 50 gives start 0 and end 50, which is rows 1 to 50.
                int intStart = (PageNo - 1) * PageNum;
                int intEnd = intStart + PageNum;

                // The count wraps the same SQL and parameters as the page query, so totals and
                // sums cover every filtered row, not just the page.
                string sqlCount = string.Format("SELECT COUNT(1) TOTALCOUNT {0} FROM ({1})", sumField, sbSql);

                // PAGE_RN is numbered after the inner query is sorted, so a page keeps the rows where
                // intStart < PAGE_RN <= intEnd. With PageNo 3 and PageNum 20, that is PAGE_RN 41 through 60.
                string sqlResult = string.Format("SELECT TT.*  FROM (SELECT T0.*, ROWNUM AS PAGE_RN FROM ({0}) T0) TT WHERE TT.PAGE_RN > {1} AND TT.PAGE_RN <={2}",
                      sbSql.ToString(), intStart, intEnd);
                // Both statements need dicData to contain the UNIQUE_FLAG key; the dictionary
                // indexer throws KeyNotFoundException otherwise.
                DataTable dtCount = DBVairable.QueryDataByVairable(sqlCount, dicParaData, dicData[StaticConstant.UNIQUE_FLAG].ToString());
                DataTable dt = DBVairable.QueryDataByVairable(sqlResult, dicParaData, dicData[StaticConstant.UNIQUE_FLAG].ToString());
                int totalCount;
                // A count that cannot be parsed leaves totalCount at 0.
                int.TryParse(dtCount.Rows[0]["TOTALCOUNT"].ToString(), out totalCount);

                // Rounds up: 41 rows at 20 per page give 3 pages, 40 give 2, and 0 gives 0.
                int totalPages = totalCount % PageNum == 0 ? totalCount / PageNum : totalCount / PageNum + 1;
                result[StaticConstant.TOTAL_COUNT] = totalCount;
                result[StaticConstant.TOTAL_PAGE] = totalPages;
                result[StaticConstant.DT_RESULT] = dt;
                // FLAG and USER_MSG are only set on the paged path.
                result["FLAG"] = 1;
                result["USER_MSG"] = "查询成功";
                // Each requested sum is copied from the single count row into the result under its
                // own column name.
                foreach (var item in sum)
                {
                    result[item] = dtCount.Rows[0][item];
                }
                return result;
            }
            #endregion

            else
            {
                // The unpaged result is stored under "#QUERYDATA#", not DT_RESULT, so callers must
                // read the key that matches the path taken.
                dtQuery = DBVairable.QueryDataByVairable(sbSql.ToString(), dicParaData, dicData[StaticConstant.UNIQUE_FLAG].ToString());
                result["#QUERYDATA#"] = dtQuery;
            }
            return result;
        }
        /// <summary>
        /// 开票汇总条件查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryInvoiceVoucher(IDictionary<string, string> dicParam)
        {
            // Fragments passed to Sql and Condition accumulate on this parser in call order after
            // the base query.
            SqlQueryParser queryParser = new SqlQueryParser();
            // BILL_NUM counts the bill's detail rows, and FS_COLLECT_BILL_NO is the bill number of
            // the row named by SOURCE_COLLECT_ID. INV_AMOUNT_TOATAL is the amount less returns,
            // with a null return read as 0. DIFF_AMT compares the voucher total with that net:
            // total 1000, amount 1200 and return 200 give 0. With no matching voucher row,
            // TOTALMONEY and DIFF_AMT are null. ASTATUS_NAME takes the first lookup row for the
            // status code.
            queryParser.Sql(@"SELECT 0 IS_SELECTED,
                       A.COLLECT_INVOICE_M_ID, /*汇总开票单ID*/
                       A.DLR_ID, /*PV组织ID*/
                       C.DLR_SHORT_NAME,
                       A.COLLECT_BILL_NO, /*汇总开票单编号*/
                       A.INVOICE_NO, /*发票号码*/
                       A.INVOICETYPE, /*发票类型*/
                       A.ASTATUS,
                       (SELECT COUNT(0)
                          FROM T_VE_BU_INV_COLLECT_D CD
                         WHERE CD.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID) BILL_NUM, /*汇总子单数量*/
                       (SELECT DISTINCT COLLECT_BILL_NO
                          FROM T_VE_BU_INV_COLLECT_M C
                         WHERE C.COLLECT_INVOICE_M_ID = A.SOURCE_COLLECT_ID) FS_COLLECT_BILL_NO,
                       A.INV_AMOUNT, /*总金额*/
                       NVL(A.RET_AMOUNT,0)  RET_AMOUNT,
                       A.INV_AMOUNT -NVL(A.RET_AMOUNT,0) INV_AMOUNT_TOATAL,
                       A.INV_ZIP, /*发票邮寄编号*/
                       A.POST_DATE, /*发票邮寄日*/
                       A.PRINT_TIMES, /*打印次数*/
                       A.REMARK, /*备注*/
                       A.MODEL_NAME, /*模块名称*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.DLR_ACCOUNT_CODE,
                       D.CAR_BRAND_CN,
                       F.DLR_ACCOUNT_NAME, /*账户*/
                       A.IS_ENABLE, /*是否可用*/
                       A.UPDATE_CONTROL_ID /*并发控制字段*/,
                       B.TOTALMONEY, /*金额*/
                       B.ACCOUNTYEAR, /*会计年度*/
                       B.CREDENCENO, /*会计凭证号*/
                       B.CREDENCEDATE, /*凭证日期*/
                       B.DETAILNUM /*行项目数量*/,
       
                       (B.TOTALMONEY - A.INV_AMOUNT + NVL(A.RET_AMOUNT,0)) DIFF_AMT /*差异*/,
       
                       TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') COLLECT_INVOICE_DATE, /*汇总时间*/
                       DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
       
                       (SELECT LV.LOOKUP_VALUE_NAME
                          FROM T_CYVATRA_LOOKUP_VALUE LV
                         WHERE LV.LOOKUP_TYPE_CODE = 'VE0146'
                           AND LV.LOOKUP_VALUE_CODE = A.ASTATUS
                           AND ROWNUM = 1) ASTATUS_NAME, /*状态*/
                       APPLICANT_NAME as APPLY_DLR_NAME

                  FROM T_VE_BU_INV_COLLECT_M A /**/
                  LEFT JOIN T_VE_FI_SAPCREDENCE B
                    ON A.COLLECT_BILL_NO = B.COLLECTNO
                   AND B.IS_ENABLE = '1'
                  LEFT JOIN T_VE_DB_DLR_SALEINFO C
                    ON C.DLR_ID = A.DLR_ID
                   AND C.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_CAR_BRAND D
                    ON D.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                   AND D.IS_ENABLE = '1'
                  LEFT JOIN T_VE_DB_DLR_ACCOUNT F
                    ON F.DLR_ACCOUNT_CODE = A.DLR_ACCOUNT_CODE
                   AND F.MODEL_NAME = 'VE'
                   AND F.IS_ENABLE = '1'

                 WHERE A.IS_ENABLE = '1'
                ");

            //限制营销模式查询看到资料
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // Restricts the bill's own DLR_ID through the StringHelper clause; the next block
                // does the same for the applying dealer.
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("APPLY_DLR_ID") && dicParam["APPLY_DLR_ID"].ToString() != "")
            {
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600));
            }
            //专营店类型
            if (dicParam.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicParam["CUST_TYPE"]))
            {
                // Here '0' keeps customer type '2' and 'A' keeps bills that have a source bill. A
                // one-character value checks the applying dealer's DLR_RELEATION, and a longer one
                // checks PV_COMP_CODE. QueryRedInvoice adds no clause for '0' or 'A'.
                if (dicParam["CUST_TYPE"] == "0")//经销商
                {
                    queryParser.Sql(" AND A.CUST_TYPE in ('2') ");
                }
                else if (dicParam["CUST_TYPE"] == "A")//红冲申请
                {
                    queryParser.Sql(" AND A.SOURCE_COLLECT_ID IS NOT NULL ");
                }
                else if (dicParam["CUST_TYPE"].Trim().Length == 1)//直属申请
                {
                    // This overload is given the dictionary key and VarChar type along with the
                    // fragment that uses @CUST_TYPE.
                    queryParser.Sql("CUST_TYPE", " AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.APPLY_DLR_ID AND O.DLR_RELEATION=@CUST_TYPE)", DbDataType.VarChar);
                }
                else
                {
                    queryParser.Sql("CUST_TYPE", " AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.APPLY_DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE)", DbDataType.VarChar);
                }
            }
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The comma-separated brand list becomes an IN list, with quotes removed first.
                queryParser.Sql(String.Format(" AND A.CAR_BRAND_CODE IN ('{0}')", dicParam["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //状态
            if (dicParam.ContainsKey("ASTATUS") && !string.IsNullOrEmpty(dicParam["ASTATUS"]))
                queryParser.Sql(" AND A.ASTATUS IN ('" + dicParam["ASTATUS"].Replace("'", "").Replace(",", "','") + "') ");

            // Each Condition pairs a dictionary key with a fragment that uses a parameter of the
            // same name, declared as VarChar. Whether a fragment applies is left to
            // SqlQueryParser.
            queryParser.Condition("DLR_ACCOUNT_CODE", " AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ", DbDataType.VarChar);
            queryParser.Condition("INVOICE_NO", " AND A.INVOICE_NO LIKE '%' || @INVOICE_NO || '%'", DbDataType.VarChar);
            queryParser.Condition("COLLECT_BILL_NO", " AND A.COLLECT_BILL_NO LIKE '%' || @COLLECT_BILL_NO || '%'", DbDataType.VarChar);
            queryParser.Condition("INV_OTH_TYPE_ID", " AND A.INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID", DbDataType.VarChar);
            queryParser.Condition("COLLECT_INVOICE_DATE_BEG", " AND A.COLLECT_INVOICE_DATE >= TO_DATE(@COLLECT_INVOICE_DATE_BEG,'YYYY-MM-DD')", DbDataType.VarChar);
            // The end date gets one day added and is compared with <, so the whole end day is
            // included, as with the other date ranges.
            queryParser.Condition("COLLECT_INVOICE_DATE_END", " AND A.COLLECT_INVOICE_DATE < TO_DATE(@COLLECT_INVOICE_DATE_END,'YYYY-MM-DD') + 1", DbDataType.VarChar);
            queryParser.Condition("ACCOUNTYEAR", " AND B.ACCOUNTYEAR = @ACCOUNTYEAR", DbDataType.VarChar);
            queryParser.Condition("CREDENCENO", " AND B.CREDENCENO LIKE '%' || @CREDENCENO || '%'", DbDataType.VarChar);
            // The voucher date bounds are compared as given, without TO_DATE, and both ends are
            // inclusive.
            queryParser.Condition("CREDENCEDATE_MIN", " AND B.CREDENCEDATE >= @CREDENCEDATE_MIN", DbDataType.VarChar);
            queryParser.Condition("CREDENCEDATE_MAX", " AND B.CREDENCEDATE <= @CREDENCEDATE_MAX", DbDataType.VarChar);
            IDictionary<string, object> dic;
            // A non-empty SUMSTRING selects the page query with totals and passes that string
            // through; otherwise the plain page query runs.
            if (dicParam.ContainsKey("SUMSTRING") && !string.IsNullOrEmpty(dicParam["SUMSTRING"]))
            {
                dic = queryParser.QueryPageForTotal(dicParam, dicParam["SUMSTRING"], null);
            }
            else
            {
                dic = queryParser.QueryPage(dicParam, null);
            }
            return dic;
        }

        /// <summary>
        /// 专营店开票量统计
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDLRExtractStatistics(IDictionary<string, string> dicData)
        {
            // The inner join drops applications with no enabled detail line. The C.IS_ENABLE
            // filter in WHERE also drops rows with no matching organisation view row. Each row is
            // one detail line with INVOICE_APPLY_NO_NUM and CAR_NUM fixed at 1, so summing them
            // counts lines. TOTAL_MONEY_ALL is 0 when the line has no enabled collect detail.
            string sqlresult = @"SELECT ROWNUM AS ROWNO, /*行号*/
                       C.AREA_ID,
                       C.AREA_NAME, /*地区*/
                       C.BIG_AREA_ID,
                       C.BIG_AREA_NAME, /*大区*/
                       C.SMALL_AREA_ID,
                       C.SMALL_AREA_NAME, /*小区*/
                       C.PROVINCE_ID,
                       C.PROVINCE_NAME, /*省份*/
                       C.CITY_ID,
                       C.CITY_NAME, /*城市*/
                       C.DLR_ID, /*专营店ID*/
                       C.DLR_SHORT_NAME, /*专营店简称*/
                       D.CAR_CONFIG_ID,
                       D.CAR_CONFIG_CODE,
                       NVL(D.CAR_CONFIG_CN, D.CAR_CONFIG_CODE) AS CAR_CONFIG_CN, /*车型配置*/
                       D.SMALL_CAR_TYPE_ID,
                       D.SMALL_CAR_TYPE_CODE,
                       NVL(D.SMALL_CAR_TYPE_CN, SMALL_CAR_TYPE_CODE) SMALL_CAR_TYPE_CN, /*车型*/
                       A.INVOICE_APPLY_NO,
                       1 as INVOICE_APPLY_NO_NUM,
                       1 as CAR_NUM,
                       nvl(F.TOTAL_MONEY_ALL,0) TOTAL_MONEY_ALL,
                       B.VIN
                  FROM VE.T_VE_BU_INV_APPLY_M A
                  JOIN VE.T_VE_BU_INV_APPLY_D B
                    ON A.INV_APPLY_M_ID = B.INV_APPLY_M_ID
                   AND B.IS_ENABLE = '1'
                  LEFT JOIN CYVATRA.V_CYVATRA_DLR_ORG_VE C
                    ON A.CUST_ID = C.DLR_ID
                  LEFT JOIN VE.V_VE_BASE_CARTYPECONFIG D
                    ON B.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                  LEFT JOIN VE.T_VE_BU_INV_COLLECT_D F
                    ON F.INV_APPLY_D_ID=B.INV_APPLY_D_ID
                   AND F.IS_ENABLE = '1'
                 WHERE 1 = 1
                   AND A.IS_ENABLE = '1'
                   AND C.IS_ENABLE = '1'
                ";
            SqlQueryParser queryParser = new SqlQueryParser();
            queryParser.Sql(sqlresult);

            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // Unlike QueryRedInvoice, DLR_ID here filters A.DLR_ID. The customer is filtered
                // separately through the CUST_ID key below.
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID ", 600));
            }
            //录入会员账号
            if (dicData.ContainsKey("CUST_ID") && !string.IsNullOrEmpty(dicData["CUST_ID"]))
            {
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CUST_ID"], "A.CUST_ID ", 600));
            }
            //品牌编码
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                queryParser.Sql(string.Format(" AND A.CAR_BRAND_CODE in ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //账户
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                // Here the account is a comma-separated IN list, whereas the other two methods
                // match a single account exactly.
                queryParser.Sql(string.Format(" AND A.DLR_ACCOUNT_CODE in ('{0}')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //发票申请单号模糊查询
            queryParser.Condition("INVOICE_APPLY_NO", " AND A.INVOICE_APPLY_NO LIKE '%' || @INVOICE_APPLY_NO || '%'", DbDataType.VarChar);
            // The MIN and MAX bounds are inclusive string comparisons on the application number.
            queryParser.Condition("INVOICE_APPLY_NO_MIN", " AND A.INVOICE_APPLY_NO >= @INVOICE_APPLY_NO_MIN", DbDataType.VarChar);
            queryParser.Condition("INVOICE_APPLY_NO_MAX", " AND A.INVOICE_APPLY_NO <= @INVOICE_APPLY_NO_MAX", DbDataType.VarChar);
            //发票号码
            queryParser.Condition("INVOICE_NO", " AND B.INVOICE_NO LIKE '%' || @INVOICE_NO || '%'", DbDataType.VarChar);
            // Invoice number filters apply to the detail row, not the application header.
            queryParser.Condition("INVOICE_NO_MIN", " AND B.INVOICE_NO >= @INVOICE_NO_MIN", DbDataType.VarChar);
            queryParser.Condition("INVOICE_NO_MAX", " AND B.INVOICE_NO <= @INVOICE_NO_MAX", DbDataType.VarChar);
            //发票申请日
            if (dicData.ContainsKey("INVOICE_APPLY_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_DATE_MIN"]))
            {
                // Rewrites the caller's dictionary value to yyyy-MM-dd so it matches the TO_DATE
                // format when the dictionary is passed to the query call. Convert.ToDateTime
                // throws FormatException on text it cannot parse.
                dicData["INVOICE_APPLY_DATE_MIN"] = Convert.ToDateTime(dicData["INVOICE_APPLY_DATE_MIN"]).ToString("yyyy-MM-dd");
                queryParser.Condition("INVOICE_APPLY_DATE_MIN", " AND B.INVOICE_APPLY_DATE >= TO_DATE(@INVOICE_APPLY_DATE_MIN,'YYYY-MM-DD')", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("INVOICE_APPLY_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_DATE_MAX"]))
            {
                dicData["INVOICE_APPLY_DATE_MAX"] = Convert.ToDateTime(dicData["INVOICE_APPLY_DATE_MAX"]).ToString("yyyy-MM-dd");
                // Plus one day with < includes the whole final application day.
                queryParser.Condition("INVOICE_APPLY_DATE_MAX", " AND B.INVOICE_APPLY_DATE < TO_DATE(@INVOICE_APPLY_DATE_MAX,'YYYY-MM-DD')+1", DbDataType.VarChar);
            }

            //发票日期
            if (dicData.ContainsKey("INVOICE_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MIN"]))
            {
                dicData["INVOICE_DATE_MIN"] = Convert.ToDateTime(dicData["INVOICE_DATE_MIN"]).ToString("yyyy-MM-dd");
                // This range uses the header's INVOICE_DATE, while the range above uses the
                // detail's INVOICE_APPLY_DATE.
                queryParser.Condition("INVOICE_DATE_MIN", " AND A.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_MIN,'YYYY-MM-DD')", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("INVOICE_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MAX"]))
            {
                dicData["INVOICE_DATE_MAX"] = Convert.ToDateTime(dicData["INVOICE_DATE_MAX"]).ToString("yyyy-MM-dd");
                queryParser.Condition("INVOICE_DATE_MAX", " AND A.INVOICE_DATE < TO_DATE(@INVOICE_DATE_MAX,'YYYY-MM-DD')+1", DbDataType.VarChar);
            }
            IDictionary<string, object> dic;
            // Paging needs both keys, as in QueryRedInvoice.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                dic = queryParser.QueryPage(dicData);
            }
            else
            {
                // Unpaged results go under DT_RESULT here, not under "#QUERYDATA#" as in
                // QueryRedInvoice.
                dic = new Dictionary<string, object>();
                dic[StaticConstant.DT_RESULT] = queryParser.Query(dicData);
            }
            return dic;

        }
    }
}
