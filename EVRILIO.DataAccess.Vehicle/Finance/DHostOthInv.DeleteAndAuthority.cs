/// <summary>
/// 文件名：DHostOthInv.cs
/// 功能描述：经销商非销售发票维护
/// 生成时间: 2014/7/30 9:24:47
/// </summary>

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostOthInv
    {
        #region  方法三：汇总发票状态修改
        /// <summary>
        /// 汇总发票状态修改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParas"></param>
        /// <returns></returns>
        private int UpdateOtherCollectInvoiceStatus(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            // All four keys must be present and non-empty. They are checked in this order, so only
            // the first missing one is reported, each with its own DataAccessException message.
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"])) throw new DataAccessException("并发控制值为空！");
            if (!dicParas.ContainsKey("OTH_INV_COLLECT_ID") || string.IsNullOrEmpty(dicParas["OTH_INV_COLLECT_ID"])) throw new DataAccessException("其他销售发票汇总单ID为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"])) throw new DataAccessException("操作人为空！");
            if (!dicParas.ContainsKey("ASTATUS") || string.IsNullOrEmpty(dicParas["ASTATUS"])) throw new DataAccessException("发票状态为空！");
            // MODIFIER is copied from USER_ID into the caller's dictionary because the SQL binds
            // @MODIFIER, not @USER_ID.
            dicParas["MODIFIER"] = dicParas["USER_ID"];
            var sql = new StringBuilder();
            // Optimistic concurrency: the row matches only while its UPDATE_CONTROL_ID still
            // equals the value the caller read, and SET replaces it with a new SYS_GUID(), so a
            // second call with the same old token matches no row. Rows whose IS_ENABLE is not '1'
            // are never touched.
            sql.Append(@"UPDATE T_VE_BU_OTH_INV_COLLECT
                               SET MODIFIER           = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   ASTATUS            = @ASTATUS /*汇总开票单状态 */
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID");
            // The array names exactly the @ parameters used in the statement, so a parameter added
            // to the SQL needs its key added here as well.
            string[] strTargetCol = new string[] { "OTH_INV_COLLECT_ID", "UPDATE_CONTROL_ID", "MODIFIER", "ASTATUS" };
            // The count of updated rows is returned as is. Unlike the two delete methods, zero
            // rows raises no ConcurrencyException, so a stale token shows up only as a return
            // value of 0.
            var code = SqlQueryParser.Update(sql.ToString(), dicParas, tran, strTargetCol);
            return code;
        }
        #endregion

        #region  方法四：发票申请单删除
        /// <summary>
        /// 发票申请单删除
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParas"></param>
        /// <returns></returns>
        private String DeleteOtherApplyInvoice(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            // Same precondition pattern as the status update, keyed on INV_OTH_ID for the
            // application row; ASTATUS is not needed here.
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"])) throw new DataAccessException("并发控制值为空！");
            if (!dicParas.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicParas["INV_OTH_ID"])) throw new DataAccessException("其他销售发票申请单ID为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"])) throw new DataAccessException("操作人为空！");

            dicParas["MODIFIER"] = dicParas["USER_ID"];
            var sql = new StringBuilder();
            // Deletion is logical: IS_ENABLE becomes '0' and the row stays in the table. The token
            // is checked and refreshed as in the status update, and an already disabled row does
            // not match.
            sql.Append(@"UPDATE T_VE_BU_OTH_INV
                               SET IS_ENABLE         = '0' /**/,
                                   MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_OTH_ID = @INV_OTH_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            var strUpdateKeyCols = new string[] { "INV_OTH_ID", "UPDATE_CONTROL_ID", "MODIFIER" };
            var rowAffected = SqlQueryParser.Update(sql.ToString(), dicParas, tran, strUpdateKeyCols);
            // Zero rows means the ID is unknown, the row is already disabled, or the token is
            // stale. All three cases raise the same ConcurrencyException, and this method does not
            // roll back tran itself.
            if (rowAffected == 0)
            {
                throw new ConcurrencyException();
            }
            // An empty string is the only result on success; every failure path throws instead.
            return string.Empty;
        }
        #endregion

        #region  方法五：汇总发票删除
        /// <summary>
        /// 汇总发票删除
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParas"></param>
        /// <returns></returns>
        private String DeleteOtherCollectInvoice(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            // Validates the summary ID, the token and the user in the same way as the application
            // delete.
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"])) throw new DataAccessException("并发控制值为空！");
            if (!dicParas.ContainsKey("OTH_INV_COLLECT_ID") || string.IsNullOrEmpty(dicParas["OTH_INV_COLLECT_ID"])) throw new DataAccessException("其他销售发票汇总单ID为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"])) throw new DataAccessException("操作人为空！");

            dicParas["MODIFIER"] = dicParas["USER_ID"];
            var sql = new StringBuilder();
            // Disables the summary row with the same token refresh; this WHERE filters on token
            // and ID only, with no IS_ENABLE condition. Linked application rows in T_VE_BU_OTH_INV
            // are not changed by this statement.
            sql.Append(@"UPDATE T_VE_BU_OTH_INV_COLLECT
                               SET MODIFIER           = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   IS_ENABLE          = '0' /*是否启用 */
                             WHERE 1 = 1
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID");
            var strUpdateKeyCols = new string[] { "OTH_INV_COLLECT_ID", "UPDATE_CONTROL_ID", "MODIFIER" };
            var rowAffected = SqlQueryParser.Update(sql.ToString(), dicParas, tran, strUpdateKeyCols);
            // As in the application delete, zero updated rows is reported as ConcurrencyException.
            if (rowAffected == 0)
            {
                throw new ConcurrencyException();
            }
            return string.Empty;
        }
        #endregion

        #region 方法六：查询权限
        /// <summary>
        /// 查询权限
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryFlowOptionAuthority(IDictionary<string, string> paras)
        {
            // Each Condition pairs a SQL fragment with the parameter key whose value fills its @
            // placeholder. The base query already limits rows to IS_ENABLE = '1', and paras is not
            // checked for null.
            var sps = new SqlQueryParser();
            sps.Sql(@"SELECT * FROM T_VE_DB_OTHINV_POPEDOM  WHERE IS_ENABLE='1'");
            sps.Condition("USER_ID", " AND USER_ID = @USER_ID");
            sps.Condition("EMP_ID", " AND EMP_ID = @EMP_ID");
            sps.Condition("FUN_AUTH", " AND FUN_AUTH = @FUN_AUTH");
            var retDict = new Dictionary<string, object>();
            // The result table is wrapped under StaticConstant.DT_RESULT, the same key
            // QueryOthSalSumSet uses for its unpaged result.
            retDict[StaticConstant.DT_RESULT] = sps.Query(paras, null);//主信息
            return retDict;
        }
        #endregion
        #region 6，查询当前用户拥有的经销商ID
        /// <summary>
        /// 查询当前用户拥有的经销商ID
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryUserDlr(IDictionary<string, string> paras)
        {
            // This check throws a plain Exception, not the DataAccessException used by the other
            // methods here.
            if (!paras.ContainsKey("USER_ID") || string.IsNullOrEmpty(paras["USER_ID"])) throw new Exception("没有传入用户ID。");
            var sqlPara = new SqlQueryParser();
            // Only accounts whose employee belongs to an enabled dealer with COMP_TYPE P or D and
            // has an enabled brand row can appear. Dealer IDs come through the two LEFT JOINs on
            // T_VE_DB_USERDEALER_SET, matched by login ID and brand, so an employee with no such
            // setting rows still yields one row with a null DLR_ID.
            sqlPara.Sql(@"SELECT DISTINCT DD.DLR_ID

                  FROM T_MDM_ORG_ACCOUNT A
                 INNER JOIN T_MDM_ORG_EMPLOYEE B
                    ON A.EMP_ID = B.EMP_ID
                   AND A.IS_ENABLE = '1'
                   AND B.IS_ENABLE = '1'
                 INNER JOIN T_MDM_ORG_EMPLOYEE_BR EBR
                    ON B.EMP_ID = EBR.EMP_ID
                   AND EBR.IS_ENABLE = '1'
                 INNER JOIN T_MDM_ORG_DLR D
                    ON B.DLR_ID = D.DLR_ID
                   AND D.IS_ENABLE = '1'
                   AND D.COMP_TYPE IN ('P', 'D')
                   INNER JOIN T_MDM_CAR_BRAND BR
                    ON EBR.CAR_BRAND_CODE = BR.CAR_BRAND_CODE
                   AND BR.IS_ENABLE = '1'
                  LEFT JOIN T_VE_DB_USERDEALER_SET C
                    ON A.LOGIN_ID = C.USER_ID
                   AND C.IS_ENABLE = '1'
                   AND EBR.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                  LEFT JOIN T_MDM_ORG_DLR DD
                    ON C.DLR_ID = DD.DLR_ID
                 WHERE 1 = 1");
            if (paras.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(paras["CAR_BRAND_CODE"]))
            {
                // The comma list becomes an IN list after single quotes are removed: "A,B" turns
                // into IN ('A','B'), and "A',B" turns into the same clause.
                sqlPara.Sql(string.Format(" AND EBR.CAR_BRAND_CODE IN ('{0}')", paras["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            // Restricts the rows to the login given by USER_ID, which was required above.
            sqlPara.Sql("USER_ID", " AND A.LOGIN_ID = @USER_ID");
            DataTable dataTable = sqlPara.Query(paras);
            List<string> lsDlrID = new List<string>();
            // DISTINCT leaves one row per dealer ID. A null DLR_ID reads as an empty string, so it
            // adds an empty entry: rows D1 and null join to "D1," or ",D1", depending on row
            // order.
            foreach (DataRow dr in dataTable.Rows)
            {
                lsDlrID.Add(dr["DLR_ID"].ToString());
            }
            Dictionary<string, object> tmpD = new Dictionary<string, object>();
            // The IDs are returned as one comma-separated string under DLR_ID_LIST; with no rows
            // the string is empty.
            tmpD["DLR_ID_LIST"] = String.Join(",", lsDlrID);
            return tmpD;
        }
        #endregion

        #region  其他销售发票汇总设置
        /// <summary>
        /// 其他销售发票汇总设置
        /// </summary>
        /// <param name="dicData"></param>
        public IDictionary<string, object> QueryOthSalSumSet(IDictionary<string, string> dicData)
        {
            var sqlPara = new SqlQueryParser();
            // Two correlated subqueries add values per summary. CREDENCENO takes the first
            // matching voucher row Oracle returns (ROWNUM = 1 with no ORDER BY), and COUNT_NO
            // counts the enabled application rows that point to this summary. The account join G
            // compares the account code with the summary's CAR_BRAND_CODE.
            sqlPara.Sql(@"SELECT A.OTH_INV_COLLECT_ID,
                       G.DLR_ACCOUNT_NAME /*账户*/,
                       A.OTH_INV_COLLECT_NO /*汇总结算编号*/,
                       A.INVOICE_NO /*发票号码*/,
                       B.DLR_SHORT_NAME /*专营店*/,
                       B.DLR_CODE,
                       C.OTHER_SALE_TYPE_CN /*单据种类*/,
                       A.INV_OTH_NUM /*数量*/,
                       A.PV_TAXNO,
                       A.INV_OTH_SUM /*金额*/,
                       A.TAX_AMT /*税额*/,
       
                       F_DB_GETLOOKVALUE('VE0147', A.ASTATUS, '') STATUS_DES /*状态*/,
                       F_DB_GETLOOKVALUE('VE0225', A.COLLECT_TYPE, '') COLLECT_TYPE_NAME, /*发票类型*/
       
                       TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') COLLECT_INVOICE_DATE, /*汇总时间*/
                       TO_CHAR(A.COLLECT_SPAN_BEGIN, 'YYYYMMDD') || '-' ||
                       TO_CHAR(A.COLLECT_SPAN_END, 'YYYYMMDD') COLLECT_SPAN /*汇总时间段*/,
                       TO_CHAR(A.INVOICE_DATE, 'YYYY-MM-DD') INVOICE_DATE /*发票日期*/,
       
                       (SELECT FS.CREDENCENO
                          FROM T_VE_FI_SAPCREDENCE FS
                         WHERE FS.COLLECTNO = A.OTH_INV_COLLECT_NO
                           AND ROWNUM = 1) CREDENCENO, /*会计凭证号码*/
                       (SELECT COUNT(1)
                          FROM T_VE_BU_OTH_INV X
                         WHERE X.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID
                           AND X.IS_ENABLE = '1') COUNT_NO /*单数*/

                  FROM T_VE_BU_OTH_INV_COLLECT A
                  LEFT JOIN T_MDM_ORG_DLR B
                    ON A.APPLY_DLR_ID = B.DLR_ID
                  LEFT JOIN T_VE_DB_OTHER_SALE_TYPE C
                    ON A.INV_OTH_TYPE_ID = C.OTHER_SALE_TYPE_ID
                  LEFT JOIN T_VE_DB_DLR_ACCOUNT G
                    ON G.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                   AND G.IS_ENABLE = '1'
                   AND G.MODEL_NAME = 'VE' 
                 WHERE A.IS_ENABLE = '1'");
            // The list filters take comma-separated values: quotes are stripped and each comma
            // becomes "','", so "1,2" filters A.CAR_BRAND_CODE IN ('1','2').
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString() != "")
            {
                sqlPara.Sql(string.Format(" AND A.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                // DLR_ID is the one list filter built by StringHelper.GetQueryConditionUseOr
                // rather than by an inline IN list.
                sqlPara.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }
            if (dicData.ContainsKey("INV_OTH_TYPE_ID") && dicData["INV_OTH_TYPE_ID"].ToString() != "")
            {
                sqlPara.Sql(string.Format(" AND A.INV_OTH_TYPE_ID IN ('{0}')", dicData["INV_OTH_TYPE_ID"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("INV_OTH_ITEM_ID") && dicData["INV_OTH_ITEM_ID"].ToString() != "")
            {
                sqlPara.Sql(string.Format(" AND A.INV_OTH_ITEM_ID IN ('{0}')", dicData["INV_OTH_ITEM_ID"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("INV_OTH_STATUS") && dicData["INV_OTH_STATUS"].ToString() != "")
            {
                // The INV_OTH_STATUS key filters on ASTATUS, the column that
                // UpdateOtherCollectInvoiceStatus writes.
                sqlPara.Sql(string.Format(" AND A.ASTATUS IN ('{0}')", dicData["INV_OTH_STATUS"].Replace("'", "").Replace(",", "','")));
            }

            // Both number filters are substring matches: "123" matches any number that contains
            // 123.
            sqlPara.Sql("OTH_INV_COLLECT_NO", " AND A.OTH_INV_COLLECT_NO LIKE '%' || @OTH_INV_COLLECT_NO || '%'");
            sqlPara.Sql("INVOICE_NO", " AND A.INVOICE_NO LIKE '%' || @INVOICE_NO || '%'");
            sqlPara.Sql("S_INVOICE_DATE", " AND A.INVOICE_DATE >= TO_DATE(@S_INVOICE_DATE,'YYYY-MM-DD')");
            // Start dates are inclusive from midnight. The end date adds one day and uses <, so
            // records at any time on the end date itself are included and the next day is not. All
            // dates are parsed as YYYY-MM-DD.
            sqlPara.Sql("E_INVOICE_DATE", " AND A.INVOICE_DATE < TO_DATE(@E_INVOICE_DATE,'YYYY-MM-DD')+1");
            sqlPara.Sql("S_COLLECT_INVOICE_DATE", " AND A.COLLECT_INVOICE_DATE >= TO_DATE(@S_COLLECT_INVOICE_DATE,'YYYY-MM-DD')");
            sqlPara.Sql("E_COLLECT_INVOICE_DATE", " AND A.COLLECT_INVOICE_DATE < TO_DATE(@E_COLLECT_INVOICE_DATE,'YYYY-MM-DD')+1");
            // The presence of the page-number key alone selects paging, and its value is not
            // checked here. Without it, all matching rows are returned under
            // StaticConstant.DT_RESULT.
            if (dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                return sqlPara.QueryPage(dicData);
            }
            else
            {
                var retd = new Dictionary<string, object>();
                DataTable dt = sqlPara.Query(dicData);
                retd[StaticConstant.DT_RESULT] = dt;
                return retd;
            }
        }
        #endregion
    }
}
