/*
 * Reads and maintains per-dealer entrusted-loan institution settings for a car brand. Each record
 * holds a main bank and a co-operating bank with their contacts, a financing number and an
 * effective date range. Most statements live in external SQL configuration, addressed by appending
 * a statement name to SQLpath, and run through DBHelper with the caller's transaction and a
 * dictionary whose keys are #NAME# placeholders. Adding validates every field, rejects a dealer
 * whose check count is above zero, then inserts under a fresh GUID. Updating validates the same
 * way, voids the dealer's current rows, then inserts a replacement under another new GUID. One
 * count query is written inline and runs without a transaction.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 专营店委托贷款机构设置
    /// </summary>
    public class DDlrTrustCredit
    {
        /// <summary>
        /// SQL语法路径
        /// </summary>
        private readonly string SQLpath = "CYVATRA/整车管理/基础数据/专营店委托贷款设置/";

        /// <summary>
        /// 查询专营店委托贷款机构
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrTrustCredit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only the brand code is required for this query; every other entry in dicData goes to
            // the configured statement unchecked.
            if (string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }
            DataTable dtResult = null;
            string sqlKey = SQLpath + "查询专营店委托贷款机构";
            // The read runs inside tran, so it sees rows written earlier in that same transaction.
            // The columns are whatever the configured statement selects.
            dtResult = DBHelper.QueryDataFromConfig(sqlKey, dicData, tran);
            return dtResult;
        }

        /// <summary>
        /// 查询专营店委托贷款机构变更记录
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryHistoryDlrTrustCredit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Change records are looked up by dealer rather than by brand, so DLR_ID is the only
            // key checked here.
            if (string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            DataTable dtResult = null;
            // A different statement name under the same prefix; the dictionary is passed through
            // whole, exactly as in QueryDlrTrustCredit.
            string sqlKey = SQLpath + "查询专营店委托贷款机构变更记录";
            dtResult = DBHelper.QueryDataFromConfig(sqlKey, dicData, tran);
            return dtResult;
        }

        /// <summary>
        /// 新增专营店委托贷款机构
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public string AddDlrTrustCredit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 非空校验

            // The ID is generated and written into the caller's dictionary before any validation,
            // so dicData is changed even when the method later throws. The insert statement reads
            // it from #TRUST_CREDIT_ID#.
            string trustCreditID = StringHelper.GetGUID();
            dicData["#TRUST_CREDIT_ID#"] = trustCreditID;

            // Messages are collected rather than thrown one at a time, so the caller sees every
            // problem in a single exception, one message per line.
            StringBuilder strCheckSB = new StringBuilder();

            // A required field fails when its key is absent or its value is null or empty;
            // whitespace-only values pass this check.
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                strCheckSB.Append("传入参数CAR_BRAND_CODE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                strCheckSB.Append("传入参数DLR_ID为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#TRUST_CRE_NUM#") || string.IsNullOrEmpty(dicData["#TRUST_CRE_NUM#"]))
            {
                strCheckSB.Append("传入参数TRUST_CRE_NUM为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#BANK_NAME#") || string.IsNullOrEmpty(dicData["#BANK_NAME#"]))
            {
                strCheckSB.Append("传入参数BANK_NAME为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#BANK_ADDR#") || string.IsNullOrEmpty(dicData["#BANK_ADDR#"]))
            {
                strCheckSB.Append("传入参数BANK_ADDR为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#ZIP#") || string.IsNullOrEmpty(dicData["#ZIP#"]))
            {
                strCheckSB.Append("传入参数ZIP为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#LINK_MAN#") || string.IsNullOrEmpty(dicData["#LINK_MAN#"]))
            {
                strCheckSB.Append("传入参数LINK_MAN为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#LINK_TEL#") || string.IsNullOrEmpty(dicData["#LINK_TEL#"]))
            {
                strCheckSB.Append("传入参数LINK_TEL为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#SIGN_MAN#") || string.IsNullOrEmpty(dicData["#SIGN_MAN#"]))
            {
                strCheckSB.Append("传入参数SIGN_MAN为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#TRUST_CRE_NO#") || string.IsNullOrEmpty(dicData["#TRUST_CRE_NO#"]))
            {
                strCheckSB.Append("传入参数TRUST_CRE_NO为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_BANK_NAME#") || string.IsNullOrEmpty(dicData["#X_BANK_NAME#"]))
            {
                strCheckSB.Append("传入参数X_BANK_NAME为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_BANK_ADDR#") || string.IsNullOrEmpty(dicData["#X_BANK_ADDR#"]))
            {
                strCheckSB.Append("传入参数X_BANK_ADDR为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_POST_CODE#") || string.IsNullOrEmpty(dicData["#X_POST_CODE#"]))
            {
                strCheckSB.Append("传入参数X_POST_CODE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_LINK_MAN#") || string.IsNullOrEmpty(dicData["#X_LINK_MAN#"]))
            {
                strCheckSB.Append("传入参数X_LINK_MAN为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_PHONE#") || string.IsNullOrEmpty(dicData["#X_PHONE#"]))
            {
                strCheckSB.Append("传入参数X_PHONE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#START_EFFECT_DATE#") || string.IsNullOrEmpty(dicData["#START_EFFECT_DATE#"]))
            {
                strCheckSB.Append("传入参数START_EFFECT_DATE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#END_EFFECT_DATE#") || string.IsNullOrEmpty(dicData["#END_EFFECT_DATE#"]))
            {
                strCheckSB.Append("传入参数END_EFFECT_DATE为空！");
                strCheckSB.Append("\n");
            }

            // Limits are counted in characters: a 6-character ZIP passes, while a 7-character one
            // adds the postcode message. Main and co-operating fields differ, e.g. BANK_ADDR
            // allows 100 but X_BANK_ADDR 50, and LINK_TEL allows 60 but X_PHONE 30.
            if (dicData["#TRUST_CRE_NUM#"].Length > 4)
            {
                strCheckSB.Append("当前序号错误!");
                strCheckSB.Append("\n");
            }
            if (dicData["#BANK_NAME#"].Length > 40)
            {
                strCheckSB.Append("银行名称长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#BANK_ADDR#"].Length > 100)
            {
                strCheckSB.Append("银行地址长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#ZIP#"].Length > 6)
            {
                strCheckSB.Append("当前银行邮编长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#LINK_MAN#"].Length > 16)
            {
                strCheckSB.Append("联系人长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#LINK_TEL#"].Length > 60)
            {
                strCheckSB.Append("联系电话长度过长!");
                strCheckSB.Append("\n");
            }
            // SIGN_MAN allows up to 200 characters, the widest limit in this method.
            if (dicData["#SIGN_MAN#"].Length > 200)
            {
                strCheckSB.Append("有效签收人长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#TRUST_CRE_NO#"].Length > 20)
            {
                strCheckSB.Append("融资编号长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_BANK_NAME#"].Length > 40)
            {
                strCheckSB.Append("协办行名称长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_BANK_ADDR#"].Length > 50)
            {
                strCheckSB.Append("协办行地址长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_POST_CODE#"].Length > 6)
            {
                strCheckSB.Append("协办行邮编长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_LINK_MAN#"].Length > 16)
            {
                strCheckSB.Append("协办行联系人长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_PHONE#"].Length > 30)
            {
                strCheckSB.Append("协办行电话长度过长!");
                strCheckSB.Append("\n");
            }

            // The order check runs only when both dates are present, because missing dates have
            // already been reported above.
            if (!string.IsNullOrEmpty(dicData["#START_EFFECT_DATE#"]) && !string.IsNullOrEmpty(dicData["#END_EFFECT_DATE#"]))
            {
                // A false result from CompareDateTime is reported as the start date being later
                // than the end date.
                if (!StringHelper.CompareDateTime(dicData["#START_EFFECT_DATE#"].ToString(), dicData["#END_EFFECT_DATE#"].ToString()))
                {
                    strCheckSB.Append("起始有效日期大于终止有效日期！");
                    strCheckSB.Append("\n");
                }
            }
            // Any collected message aborts here, before any database access, so neither the
            // existence check nor the insert runs on rejected input.
            if (strCheckSB.Length > 0)
            {
                throw new DataAccessException(strCheckSB.ToString());
            }

            #endregion

            // Duplicates are caught by a separate count query rather than by the insert itself. A
            // dealer that already has a record must go through UpdateDlrTrustCredit instead.
            if (CheckDlrTrustCreditExists(tran, dicData))
            {
                throw new DataAccessException("该专营店数据已存在，请进行修改即可！");
            }

            // This same statement is reused by UpdateDlrTrustCredit to write the replacement row.
            string sqlKey = SQLpath + "新增专营店委托贷款机构";
            // Zero affected rows counts as a failed insert and surfaces as ConcurrencyException,
            // not DataAccessException.
            int iResult = DBHelper.UpdateDataInfo(dicData, sqlKey, tran);
            if (iResult == 0)
            {
                throw new ConcurrencyException("新增专营店委托贷款机构失败！");
            }
            // The returned ID is the same GUID stored in dicData at the start, so the caller can
            // also read it from the dictionary.
            return trustCreditID;
        }
        //校验该专营店委托贷款机构是否已存在
        private bool CheckDlrTrustCreditExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sqlKey = SQLpath + "校验新增专营店委托贷款机构是否存在";
            DataTable dataTable = DBHelper.QueryDataFromConfig(sqlKey, dicData, tran);
            return int.Parse(dataTable.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// 修改专营店委托贷款机构
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void UpdateDlrTrustCredit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 非空校验

            // Validation matches AddDlrTrustCredit field for field. No ID is set beforehand and no
            // existence check follows, because this path expects a record to exist already.
            StringBuilder strCheckSB = new StringBuilder();

            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                strCheckSB.Append("传入参数CAR_BRAND_CODE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                strCheckSB.Append("传入参数DLR_ID为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#TRUST_CRE_NUM#") || string.IsNullOrEmpty(dicData["#TRUST_CRE_NUM#"]))
            {
                strCheckSB.Append("传入参数TRUST_CRE_NUM为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#BANK_NAME#") || string.IsNullOrEmpty(dicData["#BANK_NAME#"]))
            {
                strCheckSB.Append("传入参数BANK_NAME为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#BANK_ADDR#") || string.IsNullOrEmpty(dicData["#BANK_ADDR#"]))
            {
                strCheckSB.Append("传入参数BANK_ADDR为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#ZIP#") || string.IsNullOrEmpty(dicData["#ZIP#"]))
            {
                strCheckSB.Append("传入参数ZIP为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#LINK_MAN#") || string.IsNullOrEmpty(dicData["#LINK_MAN#"]))
            {
                strCheckSB.Append("传入参数LINK_MAN为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#LINK_TEL#") || string.IsNullOrEmpty(dicData["#LINK_TEL#"]))
            {
                strCheckSB.Append("传入参数LINK_TEL为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#SIGN_MAN#") || string.IsNullOrEmpty(dicData["#SIGN_MAN#"]))
            {
                strCheckSB.Append("传入参数SIGN_MAN为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#TRUST_CRE_NO#") || string.IsNullOrEmpty(dicData["#TRUST_CRE_NO#"]))
            {
                strCheckSB.Append("传入参数TRUST_CRE_NO为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_BANK_NAME#") || string.IsNullOrEmpty(dicData["#X_BANK_NAME#"]))
            {
                strCheckSB.Append("传入参数X_BANK_NAME为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_BANK_ADDR#") || string.IsNullOrEmpty(dicData["#X_BANK_ADDR#"]))
            {
                strCheckSB.Append("传入参数X_BANK_ADDR为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_POST_CODE#") || string.IsNullOrEmpty(dicData["#X_POST_CODE#"]))
            {
                strCheckSB.Append("传入参数X_POST_CODE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_LINK_MAN#") || string.IsNullOrEmpty(dicData["#X_LINK_MAN#"]))
            {
                strCheckSB.Append("传入参数X_LINK_MAN为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#X_PHONE#") || string.IsNullOrEmpty(dicData["#X_PHONE#"]))
            {
                strCheckSB.Append("传入参数X_PHONE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#START_EFFECT_DATE#") || string.IsNullOrEmpty(dicData["#START_EFFECT_DATE#"]))
            {
                strCheckSB.Append("传入参数START_EFFECT_DATE为空！");
                strCheckSB.Append("\n");
            }
            if (!dicData.ContainsKey("#END_EFFECT_DATE#") || string.IsNullOrEmpty(dicData["#END_EFFECT_DATE#"]))
            {
                strCheckSB.Append("传入参数END_EFFECT_DATE为空！");
                strCheckSB.Append("\n");
            }
            // Same character limits as on insert, so a value accepted by one method is accepted by
            // the other.
            if (dicData["#TRUST_CRE_NUM#"].Length > 4)
            {
                strCheckSB.Append("当前序号错误!");
                strCheckSB.Append("\n");
            }
            if (dicData["#BANK_NAME#"].Length > 40)
            {
                strCheckSB.Append("银行名称长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#BANK_ADDR#"].Length > 100)
            {
                strCheckSB.Append("银行地址长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#ZIP#"].Length > 6)
            {
                strCheckSB.Append("当前银行邮编长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#LINK_MAN#"].Length > 16)
            {
                strCheckSB.Append("联系人长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#LINK_TEL#"].Length > 60)
            {
                strCheckSB.Append("联系电话长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#SIGN_MAN#"].Length > 200)
            {
                strCheckSB.Append("有效签收人长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#TRUST_CRE_NO#"].Length > 20)
            {
                strCheckSB.Append("融资编号长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_BANK_NAME#"].Length > 40)
            {
                strCheckSB.Append("协办行名称长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_BANK_ADDR#"].Length > 50)
            {
                strCheckSB.Append("协办行地址长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_POST_CODE#"].Length > 6)
            {
                strCheckSB.Append("协办行邮编长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_LINK_MAN#"].Length > 16)
            {
                strCheckSB.Append("协办行联系人长度过长!");
                strCheckSB.Append("\n");
            }
            if (dicData["#X_PHONE#"].Length > 30)
            {
                strCheckSB.Append("协办行电话长度过长!");
                strCheckSB.Append("\n");
            }
            if (!string.IsNullOrEmpty(dicData["#START_EFFECT_DATE#"]) && !string.IsNullOrEmpty(dicData["#END_EFFECT_DATE#"]))
            {
                if (!StringHelper.CompareDateTime(dicData["#START_EFFECT_DATE#"].ToString(), dicData["#END_EFFECT_DATE#"].ToString()))
                {
                    strCheckSB.Append("起始有效日期大于终止有效日期！");
                    strCheckSB.Append("\n");
                }
            }
            // Rejected input stops here, before the dealer's current rows are voided.
            if (strCheckSB.Length > 0)
            {
                throw new DataAccessException(strCheckSB.ToString());
            }
            #endregion

            // Rows are not edited in place: this statement voids the dealer's current settings
            // first. It must affect at least one row, otherwise there is nothing to replace and
            // ConcurrencyException is thrown.
            string sqlKey = SQLpath + "作废专营店以前设置的委贷数据";
            int iResult = DBHelper.UpdateDataInfo(dicData, sqlKey, tran);
            if (!(iResult > 0))
            {
                throw new ConcurrencyException("更新专营店委托贷款机构失败!");
            }
            else
            {
                // A new GUID replaces any #TRUST_CREDIT_ID# the caller passed, so the replacement
                // is a new row written by the insert statement AddDlrTrustCredit uses. Voiding and
                // inserting share tran, so a rollback of that transaction undoes both.
                dicData["#TRUST_CREDIT_ID#"] = StringHelper.GetGUID();
                sqlKey = SQLpath + "新增专营店委托贷款机构";
                DBHelper.UpdateDataInfo(dicData, sqlKey, tran);
            }

        }

        /// <summary>
        /// 获取专营店委托贷款机构是否有数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int GetDlrEntrusCreditNum(IDictionary<string, string> dicParam)
        {
            // Counts enabled settings for the dealers of employee @EMP_ID whose END_EFFECT_DATE is
            // already before SYSDATE, that is, expired settings. Only rows whose purchase type and
            // dealer are also enabled are counted.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
              FROM T_VE_DB_ENTRUST_CREDIT A
             INNER JOIN T_VE_DB_PURCASH_TYPE B ON A.PURCASH_TYPE_ID = B.PURCASH_TYPE_ID
                                              AND A.IS_ENABLE = '1'
                                              AND B.IS_ENABLE='1'
                                              INNER JOIN T_MDM_ORG_DLR C ON A.DLR_ID=C.DLR_ID AND C.IS_ENABLE='1'
             WHERE 1 = 1
             AND A.DLR_ID  IN (SELECT A.DLR_ID FROM t_mdm_org_employee A WHERE 1=1 AND A.IS_ENABLE='1' AND  A.EMP_ID=@EMP_ID)
             AND A.END_EFFECT_DATE<SYSDATE");
            // Runs with no transaction, so it does not see uncommitted writes from the methods
            // above.
            DataTable dtPurSale = parser.Query(dicParam, (DbTransaction)null);
            // COUNT always returns one row, so the first cell is the count; 0 means no expired
            // settings for that employee's dealers.
            return NumberHelper.ToInt(dtPurSale.Rows[0][0]);
        }
    }
}
