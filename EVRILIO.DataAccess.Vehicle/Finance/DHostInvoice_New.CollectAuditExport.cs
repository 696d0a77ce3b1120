/*
 * Handles the finance steps for collected vehicle invoices: staging adjustment orders into a
 * temporary table under a batch guid, approving or exporting one collected invoice, reading its
 * detail lines, and bulk-exporting every approved collected invoice that matches a filter. Approve
 * and single export update the collected-invoice master first. They then copy the same status to
 * the apply masters and apply details linked through COLLECT_INVOICE_ID, all inside the caller's
 * transaction. The bulk export builds one filter and reuses it for two reads and two updates.
 * Because that filter requires status 25, the reads must run before the updates that move those
 * masters to 35. A failed optimistic check raises ConcurrencyException so the caller can roll
 * back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 根据Discount_Order_ID LIST获取数据
        /// </summary>
        /// <param name="Dis_ID_LIST"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        private string GetSqlByDiscountID_Blue(string Dis_ID_LIST, string guid)
        {
            // Stays empty unless the loop reaches at least one non-blank id and the commit
            // succeeds. A returned guid means the batch ran, not that rows were inserted, because
            // an id that fails the source filters inserts nothing.
            string guidR = string.Empty;
            StringBuilder Sqlstr = new StringBuilder();
            // A list such as "a, ,b" splits into three entries; the blank one is skipped below, so
            // only "a" and "b" are inserted.
            string[] lst = Dis_ID_LIST.Split(',');

            DbTransaction tran = null;
            try
            {
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                SqlQueryParser sqlQuery = new SqlQueryParser();
                // Purges staging rows older than one day before the new batch is written. This
                // runs with a null transaction, so it is not undone by the rollback below, and if
                // it throws, the catch returns an empty guid.
                sqlQuery.Sql("DELETE T_VE_BU_DISCOUNT_ORDER_TMP WHERE CREATED_DATE<SYSDATE-1");
                sqlQuery.Update(dicParam, null);


                // The inserts share one transaction, so a failure on any id discards the whole
                // batch.
                tran = Gateway.Default.BeginTransaction();

                //批量插入数据到调整单临时表
                for (int i = 0; i < lst.Length; i++)
                {
                    if (lst[i].Trim() == string.Empty) continue;

                    dicParam = new Dictionary<string, string>();

                    dicParam["DISCOUNT_ORDER_ID"] = lst[i].Trim();//调整单ID 上条作为数组传进来的单个值
                    dicParam["UPDATE_CONTROL_ID"] = guid;

                    sqlQuery = new SqlQueryParser();
                    // Copies one adjustment order into the staging table. Only enabled VE orders
                    // that are finance-checked, not locked and not yet on a collect bill are
                    // copied. Brand '4' is mapped to '1' only while lookup VE0254/20 is enabled
                    // with value '1'. The CREATOR column receives the dealer account code for the
                    // brand, or a fixed literal when the function yields null.
                    sqlQuery.Sql(@"INSERT INTO T_VE_BU_DISCOUNT_ORDER_TMP
                      (DISCOUNT_ORDER_ID,
                       DISCOUNT_ORDER_CODE,
                       DLR_ID,
                       DISCOUNT_AMOUNT,
                       MODEL_NAME,
                       CAR_BRAND_CODE,
                       CAR_SERIES_ID,
                       CREATOR,
                       MODIFIER,
                       UPDATE_CONTROL_ID)
                      SELECT DISCOUNT_ORDER_ID,
                             DISCOUNT_ORDER_CODE,
                             DLR_ID,
                             DISCOUNT_AMOUNT,
                             MODULE_ID,
                             (CASE WHEN (SELECT COUNT(1) FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0254'
                      AND V.LOOKUP_VALUE_CODE='20' AND V.IS_ENABLE='1' AND V.LOOKUP_VALUE_NAME='1')>=1 
                        THEN DECODE(D.BRAND_CODE,'4','1',D.BRAND_CODE) ELSE D.BRAND_CODE END) AS BRAND_CODE, 
                             BELONG_SERIES_ID,
                             NVL(PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND(DLR_ID, BRAND_CODE, 'VE'),'　'),         
                             MODIFIER");
                    // Appends the batch guid as the last selected value, which fills
                    // UPDATE_CONTROL_ID. Callers later find the batch by this value.
                    sqlQuery.Sql("UPDATE_CONTROL_ID", ",@UPDATE_CONTROL_ID ", DbDataType.VarChar);
                    // The FROM and WHERE clause is appended last, so the INSERT…SELECT is only
                    // complete after this call.
                    sqlQuery.Sql("DISCOUNT_ORDER_ID", @" FROM T_CYVATRA_BU_DISCOUNT_ORDER D WHERE D.IS_ENABLE='1' AND MODULE_ID='VE' 
                         AND D.FI_CHECK_FLAG='1' AND NVL(D.IS_LOCK,'0')='0' AND D.COLLECT_BILL_NO IS NULL 
                         AND D.DISCOUNT_ORDER_ID= @DISCOUNT_ORDER_ID", DbDataType.VarChar);

                    sqlQuery.Update(dicParam, tran);

                    // Set inside the loop, so an input with only blank entries leaves the result
                    // empty.
                    guidR = guid;

                }


                tran.Commit();
            }
            catch (Exception)
            {
                // Any failure, including the purge above, yields an empty string. The exception is
                // swallowed, so callers must test for an empty result.
                guidR = string.Empty;
                if (tran != null)
                    tran.Rollback();
            }
            finally
            { 
                if (tran!=null)
                    tran.Dispose();
            }

            // Returns the batch guid rather than SQL text.
            return guidR;
        }

        /// <summary>
        /// 审核通过操作
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string CollectInvAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both keys are checked with ContainsKey first, so a missing key gives this message
            // instead of a key lookup error.
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new Exception("操作人不能为空！");
            }

            if (!dicParam.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicParam["COLLECT_INVOICE_M_ID"]))
            {
                throw new Exception("汇总ID不能为空！");
            }


            //审批发票申请汇总单状态
            dicParam["ASTATUS"] = "25";
            // Writes status 25 to the collected-invoice master through ASTATUS, which is added to
            // the caller's dictionary. Zero affected rows is treated as a concurrent change.
            int iResult = Up_T_VE_BU_INV_COLLECT_Status(tran, dicParam);
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }



            //同时更新原来的单据的状态
            dicParam["INVOICE_APPLY_STATUS"] = "25";

            // The apply tables name the collect id COLLECT_INVOICE_ID, so the master id is copied
            // under that key. The caller's dictionary keeps these added keys after return.
            dicParam["COLLECT_INVOICE_ID"] = dicParam["COLLECT_INVOICE_M_ID"];
            // Affected-row counts from this call and the detail update are not checked, so a
            // collected invoice with no linked applications still succeeds.
            iResult = Up_T_VE_BU_INV_APPLY_M(tran, dicParam,
                new string[] { "INVOICE_APPLY_STATUS" },
                new string[] { "COLLECT_INVOICE_ID" });



            // Updates detail rows through their apply master's COLLECT_INVOICE_ID. Each touched
            // row gets a fresh UPDATE_CONTROL_ID, so version values read earlier become stale.
            string sqlstr = @"UPDATE T_VE_BU_INV_APPLY_D D
                                       SET D.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*状态*/,
                                           D.MODIFIER             = @USER_ID /*最后更新人员*/,
                                           D.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                           D.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                                     WHERE 1 = 1
                                       AND D.IS_ENABLE = '1'
                                       AND EXISTS (SELECT *
                                              FROM T_VE_BU_INV_APPLY_M M
                                             WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                               AND M.COLLECT_INVOICE_ID = @COLLECT_INVOICE_ID)
                                    ";

            iResult = SqlQueryParser.Update(sqlstr, dicParam, tran,
                new string[] { "INVOICE_APPLY_STATUS", "USER_ID", "COLLECT_INVOICE_ID" });


            // Always returns an empty string; failures surface only as exceptions.
            return string.Empty;
        }



        /// <summary>
        /// 开票导出数据。
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string CollectInvExport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new Exception("操作人不能为空！");
            }

            if (!dicParam.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicParam["COLLECT_INVOICE_M_ID"]))
            {
                throw new Exception("汇总ID不能为空！");
            }


            // ASTATUS must be supplied by the caller. It is read without a ContainsKey check, and
            // its value is copied to the master, apply masters and apply details alike.
            string ASTATUS = dicParam["ASTATUS"];

            //汇总开票 状态修改为【导出待开具发票】
            string sqlstr = @"UPDATE T_VE_BU_INV_COLLECT_M A
                               SET A.MODIFIER           = @USER_ID /*最后更新人员*/,
                                   A.EXPORTE_DATE       = NVL(A.EXPORTE_DATE,SYSDATE) /*导出日期*/,
                                   A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   A.ASTATUS            = @ASTATUS /*汇总开票单状态 */
                             WHERE A.IS_ENABLE = '1'
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";

            // Optimistic concurrency: the row matches only while UPDATE_CONTROL_ID still equals
            // the caller's value. EXPORTE_DATE is filled only on the first export and kept on
            // repeats.
            int iResult = SqlQueryParser.Update(sqlstr, dicParam, tran,
                new string[] { "COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID", "USER_ID", "ASTATUS" });

            // Zero rows means the master changed since it was read, is disabled, or the id is
            // wrong; all of these are reported as ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }


            //同时更新原来的单据的状态
            //现在的状态就不是审批通过了，而是写死状态为待开票
            dicParam["INVOICE_APPLY_STATUS"] = ASTATUS;

            // Same cascade as in CollectInvAudit, but with the caller's ASTATUS instead of a fixed
            // 25.
            dicParam["COLLECT_INVOICE_ID"] = dicParam["COLLECT_INVOICE_M_ID"];
            iResult = Up_T_VE_BU_INV_APPLY_M(tran, dicParam,
                new string[] { "INVOICE_APPLY_STATUS" },
                new string[] { "COLLECT_INVOICE_ID" });




            sqlstr = @"UPDATE T_VE_BU_INV_APPLY_D D
                                       SET D.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*状态*/,
                                           D.MODIFIER             = @USER_ID /*最后更新人员*/,
                                           D.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                           D.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                                     WHERE 1 = 1
                                       AND D.IS_ENABLE = '1'
                                       AND EXISTS (SELECT *
                                              FROM T_VE_BU_INV_APPLY_M M
                                             WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                               AND M.COLLECT_INVOICE_ID = @COLLECT_INVOICE_ID)
                                    ";

            // This count is overwritten and never checked, so an export with no linked details
            // still succeeds.
            iResult = SqlQueryParser.Update(sqlstr, dicParam, tran,
                new string[] { "INVOICE_APPLY_STATUS", "USER_ID", "COLLECT_INVOICE_ID" });

            // Returns an empty string whenever no exception is thrown.
            return string.Empty;
        }


        /// <summary>
        /// 导出开票详细记录。
        /// </summary>
        /// <param name="COLLECT_INVOICE_M_ID_List"></param>
        /// <returns></returns>
        public DataTable QueryDetailExportData(IList<String> COLLECT_INVOICE_M_ID_List)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
           
            // Returns one row per non-discount detail line, with its bill number and the master's
            // INV_AMOUNT. PNAME takes the first matching car-type code, or null when none matches.
            sqlQuery.Sql(@"SELECT B.COLLECT_BILL_NO,
                       (SELECT BC.SMALL_CAR_TYPE_CODE
                          FROM VE.V_VE_BASE_CARTYPECONFIG BC
                         WHERE BC.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND ROWNUM <= 1) AS PNAME,
                       A.QTY,
                       A.TOTAL_MONEY_ALL,
                       B.INV_AMOUNT
                  FROM T_VE_BU_INV_COLLECT_D A
                  LEFT JOIN T_VE_BU_INV_COLLECT_M B
                    ON B.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                 WHERE A.IS_ENABLE = '1'
                   AND A.DISCOUNT_ITEM_FLAG = '0'
                ");

            // Ids are embedded as literals with single quotes doubled and nulls turned empty. For
            // example, ["a1","b'2"] gives IN ('a1','b''2'). An empty list gives IN (''), which
            // Oracle reads as NULL, so no rows match.
            sqlQuery.Sql(string.Format(" AND A.COLLECT_INVOICE_M_ID IN ('{0}')", String.Join("','", COLLECT_INVOICE_M_ID_List.Select(id => (id ?? string.Empty).Replace("'", "''")))));

            IDictionary<string, object> dicParam = new Dictionary<string, object>();
           
            // Runs with no bound parameters and no transaction.
            return sqlQuery.Query(dicParam,null);
        }


        /// <summary>
        /// 开票导出数据。
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string,object> CollectInvExportAll(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // This one WHERE fragment is appended to all four statements below. Each statement
            // aliases the collected-invoice master as A so the fragment binds to it.
            StringBuilder sbWhere = new StringBuilder();
            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            //审核通过
            sbWhere.Append(" AND A.ASTATUS = '25'");

            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Quotes are removed and commas turn into an IN list. For example, "01,02" becomes
                // IN ('01','02'). The account-code filter below works the same way.
                sbWhere.Append(string.Format(" AND A.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //会计账户代码（单位）
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                sbWhere.Append(string.Format(" AND A.DLR_ACCOUNT_CODE IN ('{0}')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //申请单位
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // DLR_ID and APPLY_DLR_ID both filter A.APPLY_DLR_ID; when both are given, both
                // conditions are applied.
                sbWhere.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.APPLY_DLR_ID", 600));
            }
            if (dicData.ContainsKey("APPLY_DLR_ID") && !string.IsNullOrEmpty(dicData["APPLY_DLR_ID"]))
            {
                sbWhere.Append(StringHelper.GetQueryConditionUseOr(dicData["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600));
            }

            //客户群组
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                // "0" and "A" are compared untrimmed. Any other one-character value after trimming
                // matches dealer relation, and longer values match PV_COMP_CODE. In both of those
                // cases the untrimmed value is bound as CUST_TYPE.
                if (dicData["CUST_TYPE"] == "0")//终端客户
                {
                    sbWhere.Append(" AND A.CUST_TYPE in ('2') ");
                }
                else if (dicData["CUST_TYPE"] == "A")
                {
                    // Limits the result to masters that have a source collect id.
                    sbWhere.Append(" AND A.SOURCE_COLLECT_ID IS NOT NULL ");
                }
                else if (dicData["CUST_TYPE"].Trim().Length == 1)    
                {
                    // Filters on the dealer relation of the applying dealer.
                    sbWhere.Append(@" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O 
                       WHERE O.DLR_ID=A.APPLY_DLR_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                    dicParam.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }
                else
                {
                    // Filters on the dealer's PV_COMP_CODE.
                    sbWhere.Append(@" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O 
                       WHERE O.DLR_ID=A.APPLY_DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                    dicParam.Add("CUST_TYPE", dicData["CUST_TYPE"]);
                }
            }

            //发票类型
            if (dicData.ContainsKey("INVOICETYPE") && !string.IsNullOrEmpty(dicData["INVOICETYPE"]))
            {
                sbWhere.Append(" AND a.INVOICETYPE = @INVOICETYPE");
                dicParam.Add("INVOICETYPE", dicData["INVOICETYPE"]);
            }
            //开票流水号 
            if (dicData.ContainsKey("COLLECT_BILL_NO") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"]))
            {
                // Substring match on the bill number; the BEGIN/END bounds below compare strings,
                // not numbers.
                sbWhere.Append(" AND A.COLLECT_BILL_NO like '%'|| @COLLECT_BILL_NO ||'%'");
                dicParam.Add("COLLECT_BILL_NO", dicData["COLLECT_BILL_NO"]);
            }
            if (dicData.ContainsKey("COLLECT_BILL_NO_BEGIN") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO_BEGIN"]))
            {
                sbWhere.Append(" AND A.COLLECT_BILL_NO >= @COLLECT_BILL_NO_BEGIN");
                dicParam.Add("COLLECT_BILL_NO_BEGIN", dicData["COLLECT_BILL_NO_BEGIN"]);
            }
            if (dicData.ContainsKey("COLLECT_BILL_NO_END") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO_END"]))
            {
                sbWhere.Append(" AND A.COLLECT_BILL_NO <= @COLLECT_BILL_NO_END ");
                dicParam.Add("COLLECT_BILL_NO_END", dicData["COLLECT_BILL_NO_END"]);
            }

            //开票时间 ( COLLECT_INVOICE_DATE 汇总单据日期 )
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_BEGIN") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_BEGIN"]))
            {
                sbWhere.Append(" AND a.COLLECT_INVOICE_DATE >= to_date(@COLLECT_INVOICE_DATE_BEGIN,'YYYY-MM-DD')");
                dicParam.Add("COLLECT_INVOICE_DATE_BEGIN", dicData["COLLECT_INVOICE_DATE_BEGIN"]);
            }
            if (dicData.ContainsKey("COLLECT_INVOICE_DATE_END") && !string.IsNullOrEmpty(dicData["COLLECT_INVOICE_DATE_END"]))
            {
                // The end bound adds one day and uses <, so the whole end day is included: an end
                // of day D matches everything before midnight at the start of D+1. The export-date
                // and created-date ranges below follow the same pattern.
                sbWhere.Append(" AND a.COLLECT_INVOICE_DATE < TO_DATE(@COLLECT_INVOICE_DATE_END,'YYYY-MM-DD') + 1");
                dicParam.Add("COLLECT_INVOICE_DATE_END", dicData["COLLECT_INVOICE_DATE_END"]);
            }

            //导出时间范围
            if (dicData.ContainsKey("S_EXPORTE_DATE") && !string.IsNullOrEmpty(dicData["S_EXPORTE_DATE"]))
            {
                sbWhere.Append(" AND A.EXPORTE_DATE >= to_date(@S_EXPORTE_DATE,'YYYY-MM-DD')");
                dicParam.Add("S_EXPORTE_DATE", dicData["S_EXPORTE_DATE"]);
            }
            if (dicData.ContainsKey("E_EXPORTE_DATE") && !string.IsNullOrEmpty(dicData["E_EXPORTE_DATE"]))
            {
                sbWhere.Append(" AND A.EXPORTE_DATE < TO_DATE(@E_EXPORTE_DATE,'YYYY-MM-DD') + 1");
                dicParam.Add("E_EXPORTE_DATE", dicData["E_EXPORTE_DATE"]);
            }

            //发票申请时间（发票申请开始时间）    CREATED_DATE申请单日期
            if (dicData.ContainsKey("CREATED_DATE_BEGIN") && !string.IsNullOrEmpty(dicData["CREATED_DATE_BEGIN"]))
            {
                sbWhere.Append(" AND a.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN,'YYYY-MM-DD')");
                dicParam.Add("CREATED_DATE_BEGIN", dicData["CREATED_DATE_BEGIN"]);
            }
            if (dicData.ContainsKey("CREATED_DATE_END") && !string.IsNullOrEmpty(dicData["CREATED_DATE_END"]))
            {
                sbWhere.Append(" AND a.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD') + 1");
                dicParam.Add("CREATED_DATE_END", dicData["CREATED_DATE_END"]);
            }

            SqlQueryParser sqlQuery = new SqlQueryParser();
            StringBuilder sbSql = new StringBuilder();
            // Each header row is one comma-joined INFO string. Customer type '2' takes the name
            // from customer info; any other type takes the dealer short name. A null part adds an
            // empty field and keeps the comma.
            sbSql.Append(@"
            SELECT (A.COLLECT_BILL_NO || ',' ||
                   TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') || ',' ||
                   A.APPLICANT_NAME || ',' ||
                   DECODE(A.CUST_TYPE,
                          '2',
                          (SELECT CI.CUST_NAME
                             FROM T_MDM_DLR_CUST_INFO CI
                            WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
                          (SELECT E.DLR_SHORT_NAME
                             FROM T_MDM_ORG_DLR E
                            WHERE E.DLR_ID = A.APPLY_DLR_ID)) || ',' ||
       
                   A.APPLICANT_TAX || ',' || a.RET_AMOUNT || ',' || a.INV_AMOUNT) INFO

              FROM T_VE_BU_INV_COLLECT_M A
             WHERE A.IS_ENABLE = '1'");

            // The shared filter always includes ASTATUS = '25', so this read must happen before
            // the status updates below.
            sbSql.Append(sbWhere);

            // dicData must contain the StaticConstant.UNIQUE_FLAG entry; it is read without a
            // ContainsKey check.
            DataTable dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString());

            //===================查询明细===================
            sbSql.Clear();
            // Detail lines for the same masters. The subquery re-aliases the master as A so the
            // shared filter applies to the master and not to the detail alias.
            sbSql.Append(@"
            SELECT (B.COLLECT_BILL_NO || ',' ||
                   (SELECT BC.SMALL_CAR_TYPE_CODE
                      FROM VE.V_VE_BASE_CARTYPECONFIG BC
                     WHERE BC.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                       AND ROWNUM <= 1) || ',' || A.QTY || ',' || A.TOTAL_MONEY_ALL) INFO
              FROM T_VE_BU_INV_COLLECT_D A
              LEFT JOIN T_VE_BU_INV_COLLECT_M B
                ON B.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
             WHERE A.IS_ENABLE = '1'
               AND A.DISCOUNT_ITEM_FLAG = '0'
               AND A.COLLECT_INVOICE_M_ID IN
                   (select COLLECT_INVOICE_M_ID
                      FROM T_VE_BU_INV_COLLECT_M A
                     WHERE A.IS_ENABLE = '1'");

            // The closing parenthesis ends the IN subquery opened above; the two updates below
            // rely on the same closing.
            sbSql.Append(sbWhere).Append(")");

            DataTable dtDet = DBVairable.QueryDataByVairable(sbSql.ToString(), dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString());

            //同时更新原来的单据的状态
            //现在的状态就不是审批通过了，而是写死状态为待开票
            sbSql.Clear();
            // Sets linked apply details to 35. This must run before the master update below,
            // because its subquery still requires the masters to be at status 25.
            sbSql.Append(@"
            UPDATE T_VE_BU_INV_APPLY_D D
               SET D.INVOICE_APPLY_STATUS = '35' /*状态*/,
                   D.MODIFIER             = @USER_ID /*最后更新人员*/,
                   D.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                   D.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
             WHERE 1 = 1
               AND D.IS_ENABLE = '1'
               and D.INV_APPLY_M_ID IN
                   (SELECT M.INV_APPLY_M_ID
                      FROM T_VE_BU_INV_APPLY_M M, T_VE_BU_INV_COLLECT_M A
                     WHERE A.IS_ENABLE = '1'
                       AND M.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID");

            sbSql.Append(sbWhere).Append(")");

            // dicParam now serves only as the list of parameter names, and USER_ID is added to
            // that list. Values are taken from dicData under the same keys, so dicData must hold
            // USER_ID. The indexer is used so the key can be added without a duplicate-key error.
            dicParam["USER_ID"] = "";
            // The count from this update is overwritten and never checked.
            int iResult = SqlQueryParser.Update(sbSql.ToString(), dicData, tran, dicParam.Keys.ToArray<String>());

            //======================修改状态=========================
            sbSql.Clear();

            // Moves the matching masters to 35 and sets EXPORTE_DATE only when it is still empty.
            sbSql.Append(@"
            UPDATE T_VE_BU_INV_COLLECT_M A
               SET A.MODIFIER          = @USER_ID /*最后更新人员*/,
                   A.EXPORTE_DATE      = NVL(A.EXPORTE_DATE, SYSDATE) /*导出日期*/,
                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/,
                   A.ASTATUS           = '35' /*汇总开票单状态 */
             WHERE A.IS_ENABLE = '1'
               AND A.COLLECT_INVOICE_M_ID IN
                   (select COLLECT_INVOICE_M_ID
                      FROM T_VE_BU_INV_COLLECT_M A
                     WHERE A.IS_ENABLE = '1'
            ");

            sbSql.Append(sbWhere).Append(")");

            // Binds the same names and values as the detail update above.
            iResult = SqlQueryParser.Update(sbSql.ToString(), dicData, tran, dicParam.Keys.ToArray<String>());

            // Fewer updated masters than exported header rows means some left status 25 between
            // the read and the update. For example, 5 exported and 4 updated throws, so the caller
            // can roll back.
            if (iResult < dt.Rows.Count)
            {
                throw new ConcurrencyException();
            }


            // DATA holds the header lines, DATA_DET the detail lines, and the flag marks success.
            IDictionary<string, object> result = new Dictionary<string, object>();

            result["DATA"] = dt;
            result["DATA_DET"] = dtDet;

            result[MessageType.消息返回标记] = 1;
             
            return result;
        }

    }
}
