/*
 * Builds and runs two read queries over collected invoice bills: a filtered list of bill headers
 * and the line items of bills. QueryBill starts from a fixed Oracle SELECT on the bill master
 * table and appends one AND clause for each non-empty filter key in dicData. It gathers the bind
 * values in a separate dictionary and hands the SQL text and those values to
 * DBVairable.QueryDataByVairable. BuildInParameters expands comma-separated filter values into
 * numbered bind names and writes them into that same dictionary. QueryCollectDetial registers two
 * conditions with SqlQueryParser, runs it against dicData and returns the table under
 * StaticConstant.DT_RESULT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{   
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// Each filter is applied only when its key is present with a non-empty value, so an empty
        /// dicData returns every enabled bill. dicData must contain StaticConstant.UNIQUE_FLAG,
        /// because that entry is read unconditionally before the query runs and a missing key makes
        /// the indexer throw. The caller's dictionary is also changed: the ASTATUS entry is removed
        /// once it has been used.
        /// </summary>
        public DataTable QueryBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sb = new StringBuilder();
            // Several columns are selected twice, once under a Chinese alias and once under the
            // plain column name, so the returned table carries both names for the same value. NVL
            // turns null amounts into 0. APPLY_DLR_NAME comes from customer info when CUST_TYPE is
            // '2' and from the dealer short name otherwise. INV_TAX_MONEY falls back to
            // A.TAX_MONEY when no import row matches, because MAX over zero rows is null. ROWNUM=1
            // keeps the CREDENCENO scalar subquery to a single row. A bill matching several
            // enabled express or sales-info rows appears once per match. The text ends with WHERE
            // A.IS_ENABLE = '1', so every filter appended below must begin with AND.
            sb.Append(
                @"SELECT 
                           0                       AS IS_SELECTED,
                           0                       AS CHECKED,
                           0                       AS CHECKBOX,
                           A.COLLECT_INVOICE_M_ID, /*主键*/
                           A.UPDATE_CONTROL_ID, /*并发控制字段*/
                           A.DLR_ID                专营店, /**/
                           A.APPLY_DLR_ID,
                           A.COLLECT_BILL_NO       汇总结算单编号, /*汇总结算单编号*/
                           A.COLLECT_BILL_NO,
                           A.INVOICE_NO            发票号码, /*发票号码*/
                           A.INVOICE_NO,
                           A.APPLY_COMP_SHORT_NAME, /**/
                           A.REMARK, /**/
                           A.COLLECT_SPAN_BEGIN, /**/
                           A.COLLECT_SPAN_END, /**/
                           A.INVOICETYPE           单据种类, /**/
                           A.INVOICETYPE           AS INVOICETYPE,
                           A.CHECKDATE, /**/
                           A.IFMODIFY, /**/
                           A.MODEL_NAME, /**/
                           A.CAR_BRAND_CODE, /**/
                           C.CAR_BRAND_CN, /*品牌名称*/
                           D.DLR_ACCOUNT_NAME, /*账户名称*/
                           A.SDP_USER_ID, /**/
                           A.SDP_ORG_ID, /**/
        
       
                           A.ASTATUS,
                           B.EXPRESS_NO, /*快递单号*/
                          (select DLR.DLR_SHORT_NAME from T_MDM_ORG_DLR DLR where DLR.DLR_ID=A.Dlr_Id) DLR_SHORT_NAME /*专营店简称*/,
       
                           A.TAX_RATE, /*税率*/
                           --A.APPLICANT_TAX,/*税号*/
                           E.TAX_NO as APPLICANT_TAX, /*税号(20151225devuser)*/

                           nvl(A.INV_AMOUNT, 0.00) 车款总额, /*车款总额*/
                           nvl(A.INV_AMOUNT, 0.00) INV_AMOUNT,
                           nvl(A.RET_AMOUNT, 0.00) 返利金额, /*返利金额*/
                           nvl(A.RET_AMOUNT, 0.00) RET_AMOUNT,
                           nvl(A.TOTAL_MONEY_ALL, 0.00) TOTAL_MONEY_ALL, /*车款总额*/
                           nvl(A.TOTAL_MONEY_NOTAX, 0.00) TOTAL_MONEY_NOTAX, /**/
                           nvl(A.TAX_MONEY, 0.00) 税额, /**/
                           nvl(A.TAX_MONEY, 0.00) TAX_MONEY, /*税额*/
       
                           TO_CHAR(A.EXPORTE_DATE, 'YYYY-MM-DD') AS EXPORTE_DATE, /*导出日期*/
                           TO_CHAR(B.EXPRESS_DATE, 'YYYY-MM-DD') EXPRESS_DATE /*快递日期*/,
                           TO_CHAR(A.INVOICE_DATE, 'YYYY-MM-DD') INVOICE_DATE, /**/
                           (TO_CHAR(A.COLLECT_SPAN_BEGIN, 'MMDD') || '-' ||
                           TO_CHAR(A.COLLECT_SPAN_END, 'MMDD')) COLLECT_SPAN, /*汇总时间段*/
                           TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') 汇总结算时间, /**/
                           TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') COLLECT_INVOICE_DATE,
                           TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') CREATED_DATE,
       
                           DECODE(A.IS_EDITED, '0', '未修改', '1', '已修改') IS_EDITED_CN, /*是否已修改金额*/
                           F_DB_GETLOOKVALUE('VE0269', A.CUST_TYPE, '') CUST_TYPE_NAME, /*客户类别*/
                           F_DB_GETLOOKVALUE('VE0146', A.ASTATUS, '') ASTATUS_NAME, /*状态名称*/
       
                           DECODE(A.CUST_TYPE,
                                  '2',
                                  (SELECT CI.CUST_NAME
                                     FROM T_MDM_DLR_CUST_INFO CI
                                    WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
                                  (SELECT E.DLR_SHORT_NAME
                                     FROM T_MDM_ORG_DLR E
                                    WHERE E.DLR_ID = A.APPLY_DLR_ID)) APPLY_DLR_NAME,
                           /*DECODE(A.CUST_TYPE,
                                  '2',
                                  (SELECT CI.CUST_NAME
                                     FROM T_MDM_DLR_CUST_INFO CI
                                    WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
                                  (SELECT E.DLR_FULL_NAME
                                     FROM T_MDM_ORG_DLR E
                                    WHERE E.DLR_ID = A.APPLY_DLR_ID)) */
                            --A.APPLICANT_NAME AS APPLY_DLR_FULL_NAME,
                            E.INV_NAME AS APPLY_DLR_FULL_NAME/*专营店全称(20151225devuser)*/,
                            NVL((SELECT MAX(I.GROUP_TAX)
                                 FROM T_VE_DB_INVOICE_IMPORT I
                                WHERE I.COLLECT_BILL_NO = A.COLLECT_BILL_NO),
                               A.TAX_MONEY) AS INV_TAX_MONEY,
                           (SELECT D.CREDENCENO
                              FROM T_VE_FI_SAPCREDENCE D
                             WHERE D.COLLECTNO = A.COLLECT_BILL_NO AND ROWNUM=1) CREDENCENO, /*会计凭证号码*/
                           (SELECT SUM(NVL(QTY, 0))
                              FROM T_VE_BU_INV_COLLECT_D CD
                             WHERE CD.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                               AND CD.IS_ENABLE = '1') SUMQTY, /*台数*/
                           (SELECT COUNT(1)
                              FROM T_VE_BU_INV_APPLY_M CD, T_VE_BU_INV_APPLY_D AD
                             WHERE CD.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID
                               AND CD.INV_APPLY_M_ID = AD.INV_APPLY_M_ID
                               AND CD.IS_ENABLE = '1'
                               AND AD.IS_ENABLE = '1') SUMBILL, /*单数*/
                          '' as FS_COLLECT_BILL_NO
                           /*(SELECT DISTINCT COLLECT_BILL_NO
                              FROM T_VE_BU_INV_COLLECT_M C
                             WHERE C.COLLECT_INVOICE_M_ID = A.SOURCE_COLLECT_ID) FS_COLLECT_BILL_NO /*甲品牌汇总编号*/

                      FROM T_VE_BU_INV_COLLECT_M A
                      LEFT JOIN T_VE_BU_INVO_EXPRESS B
                        ON A.COLLECT_BILL_NO = B.COLLECT_BILL_NO
                       AND B.IS_ENABLE = '1'
                      LEFT JOIN T_MDM_CAR_BRAND C
                        ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                       AND C.IS_ENABLE = '1'
                      LEFT JOIN T_VE_DB_DLR_ACCOUNT D
                        ON D.DLR_ACCOUNT_CODE = A.DLR_ACCOUNT_CODE
                       AND D.MODEL_NAME = 'VE'
                       AND D.IS_ENABLE = '1'
                      LEFT JOIN T_VE_DB_DLR_SALEINFO E
                        ON E.DLR_ID = A.APPLY_DLR_ID
                       AND E.IS_ENABLE = '1'
                     WHERE A.IS_ENABLE = '1'

                    ");

            // Holds only bind values, keyed by the names used after @ in the appended clauses. Add
            // throws on a duplicate key; each key is added at most once because the CUST_TYPE
            // branches exclude each other and every other key has its own block.
            IDictionary<string, string> dicInSql = new Dictionary<string, string>();
            #region 过滤条件

            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // A value of "X,Y" appends IN (@CAR_BRAND_CODE_IN_0,@CAR_BRAND_CODE_IN_1) and
                // stores X and Y under those two names.
                sb.Append(string.Format(" AND A.CAR_BRAND_CODE IN ({0})", BuildInParameters(dicInSql, "CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"])));
            }
            //客户类型
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                // "0" keeps only rows whose CUST_TYPE is '2', and "A" keeps rows that have a
                // source bill. Any other value that is one character after trimming matches the
                // dealer's DLR_RELEATION, and longer values match its PV_COMP_CODE. In both of
                // those last cases the bound value is the untrimmed original.
                if (dicData["CUST_TYPE"] == "0")     //销售终端
                {
                    sb.Append(" AND A.CUST_TYPE in ('2') ");
                }
                else if (dicData["CUST_TYPE"] == "A")//转单
                {
                    sb.Append(" AND A.SOURCE_COLLECT_ID IS NOT NULL ");
                }
                else if (dicData["CUST_TYPE"].Trim().Length == 1)
                {
                    sb.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.APPLY_DLR_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                    dicInSql.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }
                else
                {
                    sb.Append(" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.APPLY_DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                    dicInSql.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }

            }
            // The first two cases repeat the CUST_TYPE ones, so sending "0" in both keys appends
            // the same clause twice, which leaves the result unchanged. Any other value is read as
            // a comma list of applicant dealer ids.
            if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]))
            {
                if (dicData["DLR_TYPE"] == "0")     //销售终端
                {
                    sb.Append(" AND A.CUST_TYPE in ('2') ");
                }
                else if (dicData["DLR_TYPE"] == "A")//转单
                {
                    sb.Append(" AND A.SOURCE_COLLECT_ID IS NOT NULL ");
                }
                else
                {
                    sb.AppendFormat(" AND A.APPLY_DLR_ID IN ({0})", BuildInParameters(dicInSql, "DLR_TYPE", dicData["DLR_TYPE"]));
                }

            }
            //经销商名称              
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The condition text comes from StringHelper and is appended as returned, with no
                // bind value added to dicInSql. Both this filter and APPLY_DLR_ID constrain
                // A.APPLY_DLR_ID, so when both are sent a row must satisfy both.
                sb.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.APPLY_DLR_ID", 600));
            }
            //经销商名称              
            if (dicData.ContainsKey("APPLY_DLR_ID") && !string.IsNullOrEmpty(dicData["APPLY_DLR_ID"]))
            {
                sb.Append(StringHelper.GetQueryConditionUseOr(dicData["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600));
            }
            if (dicData.ContainsKey("INVOICETYPE") && !string.IsNullOrEmpty(dicData["INVOICETYPE"]))
            {
                dicInSql.Add("INVOICETYPE", dicData["INVOICETYPE"]);
                sb.Append(" AND a.INVOICETYPE = @INVOICETYPE");
            }
            //状态
            if (dicData.ContainsKey("ASTATUS") && !string.IsNullOrEmpty(dicData["ASTATUS"]))
            {
                sb.Append(string.Format("  AND A.ASTATUS IN ({0})", BuildInParameters(dicInSql, "ASTATUS", dicData["ASTATUS"])));
                // Removed from the caller's dictionary after its clause has been built, so a
                // second call with the same dictionary no longer filters by status.
                dicData.Remove("ASTATUS");
            }

            //汇总结算单号
            if (dicData.ContainsKey("COLLECT_BILL_NO") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"]))
            {
                // Substring match: the value is wrapped in % on both sides. Any % or _ inside the
                // value also acts as an SQL LIKE wildcard.
                sb.Append(" AND A.COLLECT_BILL_NO like '%'|| @COLLECT_BILL_NO ||'%'");
                dicInSql.Add("COLLECT_BILL_NO", dicData["COLLECT_BILL_NO"]);
            }
            //汇总结算单号起
            if (dicData.ContainsKey("COLLECT_BILL_NO_BEGIN") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO_BEGIN"]))
            {
                // Bill numbers are compared as strings, so the order is lexical: "B10" sorts
                // before "B9" and falls inside a range that ends at "B9".
                sb.Append(" AND A.COLLECT_BILL_NO >= @COLLECT_BILL_NO_BEGIN");
                dicInSql.Add("COLLECT_BILL_NO_BEGIN", dicData["COLLECT_BILL_NO_BEGIN"]);
            }
            //汇总结算单号止
            if (dicData.ContainsKey("COLLECT_BILL_NO_END") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO_END"]))
            {
                sb.Append(" AND A.COLLECT_BILL_NO <= @COLLECT_BILL_NO_END ");
                dicInSql.Add("COLLECT_BILL_NO_END", dicData["COLLECT_BILL_NO_END"]);
            }

            //发票号
            if (dicData.ContainsKey("INVOICE_NO") && !string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                sb.Append(" AND A.INVOICE_NO like '%'|| @INVOICE_NO ||'%'");
                dicInSql.Add("INVOICE_NO", dicData["INVOICE_NO"]);
            }
            //汇总结算时间//
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_BEGIN") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_BEGIN"]))
            {
                dicInSql.Add("COLLECT_INVOICE_DATE_BEGIN", dicData["COLLECT_INVOICE_DATE_BEGIN"]);
                // TO_DATE with only a date pattern gives midnight of that day, so the lower bound
                // includes the whole first day.
                sb.Append(" AND a.COLLECT_INVOICE_DATE >= to_date(@COLLECT_INVOICE_DATE_BEGIN,'YYYY-MM-DD')");
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_END") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_END"]))
            {
                dicInSql.Add("COLLECT_INVOICE_DATE_END", dicData["COLLECT_INVOICE_DATE_END"]);
                // Adding 1 to the midnight value and comparing with < covers every time of day on
                // the end date while excluding the following midnight. The export, creation,
                // express and invoice-date upper bounds below follow the same pattern.
                sb.Append(" AND a.COLLECT_INVOICE_DATE < TO_DATE(@COLLECT_INVOICE_DATE_END,'YYYY-MM-DD') + 1");
            }
            //导出时间//
            if (dicData.ContainsKey("S_EXPORTE_DATE") && !string.IsNullOrEmpty(dicData["S_EXPORTE_DATE"]))
            {
                dicInSql.Add("S_EXPORTE_DATE", dicData["S_EXPORTE_DATE"]);
                sb.Append(" AND A.EXPORTE_DATE >= to_date(@S_EXPORTE_DATE,'YYYY-MM-DD')");
            }
            if (dicData.ContainsKey("E_EXPORTE_DATE") && !string.IsNullOrEmpty(dicData["E_EXPORTE_DATE"]))
            {
                dicInSql.Add("E_EXPORTE_DATE", dicData["E_EXPORTE_DATE"]);
                sb.Append(" AND A.EXPORTE_DATE < TO_DATE(@E_EXPORTE_DATE,'YYYY-MM-DD') + 1");
            }

            //创建时间
            if (dicData.ContainsKey("CREATED_DATE_BEGIN") && !string.IsNullOrEmpty(dicData["CREATED_DATE_BEGIN"]))
            {
                dicInSql.Add("CREATED_DATE_BEGIN", dicData["CREATED_DATE_BEGIN"]);
                sb.Append(" AND a.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN,'YYYY-MM-DD')");
            }
            if (dicData.ContainsKey("CREATED_DATE_END") && !string.IsNullOrEmpty(dicData["CREATED_DATE_END"]))
            {
                dicInSql.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
                sb.Append(" AND a.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD') + 1");
            }

            //根据VIN很多单
            if (dicData.ContainsKey("VIN") && !string.IsNullOrEmpty(dicData["VIN"]))
            {
                // Matches a bill when any apply detail linked through its apply masters has a VIN
                // containing the value. These EXISTS conditions do not check IS_ENABLE, unlike the
                // SUMBILL count in the select list.
                sb.Append(@" AND EXISTS (SELECT IAD.VIN
                                  FROM T_VE_BU_INV_APPLY_D IAD, T_VE_BU_INV_APPLY_M IAM
                                 WHERE IAD.INV_APPLY_M_ID = IAM.INV_APPLY_M_ID
                                   AND IAM.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID
                                   AND IAD.VIN LIKE '%'|| @VIN ||'%')");
                dicInSql.Add("VIN", dicData["VIN"]);
            }

            if (dicData.ContainsKey("EXPRESS_NO") && !string.IsNullOrEmpty(dicData["EXPRESS_NO"]))
            {
                // Checks the express table independently of the B join, with no IS_ENABLE
                // condition. The three express conditions are separate EXISTS clauses, so the
                // begin and end dates can be satisfied by different express rows of the same bill.
                sb.Append(@" AND EXISTS(SELECT * FROM T_VE_BU_INVO_EXPRESS IE 
                    WHERE IE.COLLECT_BILL_NO=A.COLLECT_BILL_NO AND IE.EXPRESS_NO LIKE '%'|| @EXPRESS_NO ||'%') ");
                dicInSql.Add("EXPRESS_NO", dicData["EXPRESS_NO"]);
            }
            if (dicData.ContainsKey("EXPRESS_DATE_BEGIN") && !string.IsNullOrEmpty(dicData["EXPRESS_DATE_BEGIN"]))
            {
                sb.Append(@" AND EXISTS(SELECT * FROM T_VE_BU_INVO_EXPRESS IE 
                    WHERE IE.COLLECT_BILL_NO=A.COLLECT_BILL_NO AND IE.EXPRESS_DATE >= TO_DATE(@EXPRESS_DATE_BEGIN,'YYYY-MM-DD')) ");
                dicInSql.Add("EXPRESS_DATE_BEGIN", dicData["EXPRESS_DATE_BEGIN"]);
            }
            if (dicData.ContainsKey("EXPRESS_DATE_END") && !string.IsNullOrEmpty(dicData["EXPRESS_DATE_END"]))
            {
                sb.Append(@" AND EXISTS(SELECT * FROM T_VE_BU_INVO_EXPRESS IE 
                    WHERE IE.COLLECT_BILL_NO=A.COLLECT_BILL_NO AND IE.EXPRESS_DATE < TO_DATE(@EXPRESS_DATE_END,'YYYY-MM-DD')+1) ");
                dicInSql.Add("EXPRESS_DATE_END", dicData["EXPRESS_DATE_END"]);
            }

            //按返利明细查询
            if (dicData.ContainsKey("DISCOUNT_BILL_CODE") && !string.IsNullOrEmpty(dicData["DISCOUNT_BILL_CODE"]))
            {
                // Keeps bills that have at least one discount order whose code contains the value.
                sb.Append(@" AND EXISTS(SELECT * FROM T_CYVATRA_BU_DISCOUNT_ORDER DO 
                    WHERE DO.COLLECT_BILL_NO = A.COLLECT_BILL_NO AND DO.DISCOUNT_ORDER_CODE LIKE '%'|| @DISCOUNT_BILL_CODE ||'%')");
                dicInSql.Add("DISCOUNT_BILL_CODE", dicData["DISCOUNT_BILL_CODE"]);
            }

            //按品牌账户查询
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                dicInSql.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"]);
                sb.Append(" AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ");
            }

            //开票日期
            if (dicData.ContainsKey("INVOICE_DATE") && !string.IsNullOrEmpty(dicData["INVOICE_DATE"]))
            {
                // Compares with midnight of the given day, so it matches only rows whose
                // INVOICE_DATE carries no time part. Use INVOICE_DATE_MIN and INVOICE_DATE_MAX to
                // cover a whole day.
                sb.Append(" AND A.INVOICE_DATE = TO_DATE(@INVOICE_DATE,'YYYY-MM-DD') ");
                dicInSql.Add("INVOICE_DATE", dicData["INVOICE_DATE"]);
            }
            if (dicData.ContainsKey("INVOICE_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MIN"]))
            {
                sb.Append(" AND A.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_MIN,'YYYY-MM-DD') ");
                dicInSql.Add("INVOICE_DATE_MIN", dicData["INVOICE_DATE_MIN"]);
            }
            if (dicData.ContainsKey("INVOICE_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MAX"]))
            {
                sb.Append(" AND A.INVOICE_DATE < TO_DATE(@INVOICE_DATE_MAX,'YYYY-MM-DD')+1 ");
                dicInSql.Add("INVOICE_DATE_MAX", dicData["INVOICE_DATE_MAX"]);
            }

            if (dicData.ContainsKey("IS_EDITED") && !string.IsNullOrEmpty(dicData["IS_EDITED"]))
            {
                dicInSql.Add("IS_EDITED", dicData["IS_EDITED"]);
                sb.Append(" AND A.IS_EDITED = @IS_EDITED ");
            }

            if (dicData.ContainsKey("PV_COMP_CODE") && !string.IsNullOrEmpty(dicData["PV_COMP_CODE"]))
            {
                dicInSql.Add("PV_COMP_CODE", dicData["PV_COMP_CODE"]);
                sb.Append(" AND A.PV_COMP_CODE = @PV_COMP_CODE ");
            }
            if (dicData.ContainsKey("FS_STATUS") && !string.IsNullOrEmpty(dicData["FS_STATUS"]))
            {
                // Uses the same comma-list expansion as the brand and status filters, with bind
                // names starting FS_STATUS_IN_.
                sb.Append(string.Format(" AND A.FS_STATUS IN ({0})", BuildInParameters(dicInSql, "FS_STATUS", dicData["FS_STATUS"])));
            }
            #endregion
            // The most recently updated bills come first. The ordering is appended after all the
            // filters so it stays the last clause.
            sb.Append(" ORDER BY A.LAST_UPDATED_DATE DESC");
            // The finished SQL and the bind dictionary must agree: every @name in the text needs
            // an entry in dicInSql. The UNIQUE_FLAG value from dicData is passed along with them.
            DataTable dtResult = DBVairable.QueryDataByVairable(sb.ToString(), dicInSql, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtResult;
        }

        /// <summary>
        /// Removes all single quotes from the value, splits it on commas and returns the list of
        /// bind names to place inside IN (...). Items are not trimmed: "'X', 'Y'" becomes X and "
        /// Y" with a leading space, and "X,,Y" yields three names, the middle one holding an empty
        /// string. Each name is the key, then _IN_, then the item's position, and the indexer
        /// overwrites any entry already stored under that name.
        /// </summary>
        private static string BuildInParameters(IDictionary<string, string> dicInSql, string key, string value)
        {
            string[] items = value.Replace("'", "").Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string name = key + "_IN_" + i;
                dicInSql[name] = items[i];
                names.Add("@" + name);
            }
            return string.Join(",", names.ToArray());
        }

        /// <summary>
        /// Returns a dictionary rather than the table itself; the table is stored under
        /// StaticConstant.DT_RESULT.
        /// </summary>
        public IDictionary<string, object> QueryCollectDetial(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // ROWNUM is assigned as rows are fetched, and the text has no ORDER BY, so ROWNO
            // follows retrieval order. TAX_RATE is taken from the bill master and defaults to 0.17
            // when the master row is missing or its rate is null. WHERE 1 = 1 lets each registered
            // condition begin with AND.
            sqlParser.Sql(@"
                SELECT ROWNUM                 AS ROWNO, /*行号*/
                   A.IS_ENABLE            as IS_ENABLE /*是否可用*/,
                   A.UPDATE_CONTROL_ID    as UPDATE_CONTROL_ID /*并发控制字段*/,
                   A.COLLECT_INVOICE_M_ID as COLLECT_INVOICE_M_ID /*汇总开票单ID*/,
                   A.DETAIL_NO            as DETAIL_NO /*明细编号 为001到999*/,
                   A.CAR_CONFIG_CODE      as CAR_CONFIG_CODE /*车型配置编码*/,
                   A.CAR_SERIES_ID        as CAR_SERIES_ID /*车系*/,
                   --A.PNAME                as PNAME /*车型（国标码，13位码）*/,
                   A.QTY                  as QTY /*按车型汇总数量*/,
                   A.UNIT                 as UNIT /*单位*/,
                   A.CAR_PRICE            as CAR_PRICE /*单价（车价）*/,
                   A.TOTAL_MONEY_ALL      as TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
                   A.TOTAL_MONEY_NOTAX    as TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                   A.TAX_MONEY            as TAX_MONEY /*税额*/,
                   A.DISCOUNT_ITEM_FLAG   as DISCOUNT_ITEM_FLAG /*折扣项目标示  1为负数折项目*/,
                   A.DISCOUNT_ITEM        as DISCOUNT_ITEM /*折扣项目*/,
                   A.COLLECT_INVOICE_D_ID as COLLECT_INVOICE_D_ID /*发票申请单明细ID*/,
                   A.DLR_ID               as DLR_ID /*组织ID*/,
                   A.INV_APPLY_D_ID       as INV_APPLY_D_ID /*发票申请单ID*/,
                   A.CAR_CONFIG_ID        as CAR_CONFIG_ID /*车型配置ID*/,
                   A.CREATOR              as CREATOR /*创建人*/,
                   A.CREATED_DATE         as CREATED_DATE /*创建时间*/,
                   B.CAR_CONFIG_CN        as CAR_CONFIG_CN,
                   B.PNAME,
                   B.STD_CAR_TYPE,
                   B.SPECIAL_FLAG,
                   C.CAR_SERIES_CN,

                 NVL((SELECT MAX(M.TAX_RATE)
                          FROM T_VE_BU_INV_COLLECT_M M
                         WHERE M.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID),0.17) TAX_RATE

              FROM T_VE_BU_INV_COLLECT_D A
              LEFT JOIN T_MDM_VE_CAR_CONFIG B
                ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
              LEFT JOIN T_MDM_VE_CAR_SERIES C
                ON A.CAR_SERIES_ID = C.CAR_SERIES_ID
             WHERE 1 = 1
                ");
            // The first argument names the dicData key that supplies @COLLECT_INVOICE_M_ID, and
            // the value is typed as Char.
            sqlParser.Condition("COLLECT_INVOICE_M_ID", "AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID", DbDataType.Char);
            sqlParser.Condition("DISCOUNT_ITEM_FLAG", "AND A.DISCOUNT_ITEM_FLAG = @DISCOUNT_ITEM_FLAG", DbDataType.Char);
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // Runs the SQL built above with the registered conditions against dicData, passing
            // null as the second argument.
            DataTable dt = sqlParser.Query(dicData, null);
            dicResult[StaticConstant.DT_RESULT] = dt;
            return dicResult;
        }
    }
}
