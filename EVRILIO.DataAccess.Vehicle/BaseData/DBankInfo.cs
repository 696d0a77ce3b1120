/*
 * Reads and writes dealer bank records in T_VE_DB_DLR_BANK and their accounts in
 * T_VE_DB_DLR_BANK_ACCOUNTS, all inside the caller's DbTransaction and driven by a string-keyed
 * parameter dictionary. Queries build SQL on a SqlQueryParser instance, add one filter for each
 * non-empty key, and return the DataTable under "DT_RESULT". Writes build SQL text in a
 * StringBuilder and run it through the static SqlQueryParser.Update, binding the keys named in a
 * parameter-name array. Add and update methods first check required fields with
 * DCapRuleHelper.CheckValue. Updates and deletes match on the row id plus UPDATE_CONTROL_ID, so a
 * stale token touches no row and raises ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.DataAccess.Vehicle.CapRule;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 银行信息
    /// </summary>
    public class DBankInfo
    {
        #region 银行信息
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBankInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The result holds one entry, "DT_RESULT", with the DataTable. Callers read the rows
            // from there rather than from a bare return value.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, string> dicPara = new Dictionary<string, string>();

            DataTable dtResult = null;
            SqlQueryParser sqlB = new SqlQueryParser();
            // The two scalar subqueries turn BANK_TYPE_ID and FINANCE_ORG_TYPE_ID into display
            // names. Each picks the enabled lookup value of type DB0069 or DB0070 whose code
            // equals the stored id, and gives null when none matches. The base filter
            // IS_ENABLE='1' always applies.
            sqlB.Sql(@"SELECT ROWNUM ,
                             B.BANK_ID /*银行ID*/,
                             B.BANK_CODE /*银行编码*/,
                             B.BANK_NAME /*银行名称*/,
                             B.BANK_ADDR /*银行地址*/,
                             B.ORDER_NO /*顺序号*/,
                             B.BANK_TYPE_ID /*银行类型ID*/,
                             B.FINANCE_ORG_TYPE_ID /*金融机构类型ID*/,
                            (SELECT BTV.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE BTV 
                                WHERE BTV.IS_ENABLE='1' AND BTV.LOOKUP_TYPE_CODE= 'DB0069' 
                                AND BTV.LOOKUP_VALUE_CODE=B.BANK_TYPE_ID) BANK_TYPE_CN,
                             (SELECT FTV.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE FTV 
                                WHERE FTV.IS_ENABLE='1' AND FTV.LOOKUP_TYPE_CODE= 'DB0070' 
                                AND FTV.LOOKUP_VALUE_CODE=B.FINANCE_ORG_TYPE_ID) FINANCE_ORG_TYPE_CN,
                             B.DLR_ID /*专营店ID*/,
                             TO_CHAR(B.LAST_UPDATED_DATE,'YYYY-MM-DD') LAST_UPDATED_DATE /*最后更新时间*/,
                             B.MODIFIER /*最后更新人员*/,
                             B.IS_ENABLE /*是否可用*/,
                             B.UPDATE_CONTROL_ID /*并发控制字段*/
                         FROM T_VE_DB_DLR_BANK B
                         WHERE 1=1 AND B.IS_ENABLE='1'");

            // Each optional filter is added only when the key is present and its value is
            // non-empty, so an empty string means "no filter". A key that is present but holds
            // null throws NullReferenceException from ToString.
            if (dicParam.ContainsKey("BANK_ID") && !string.IsNullOrEmpty(dicParam["BANK_ID"].ToString()))
            {
                sqlB.Sql("BANK_ID", @"     AND B.BANK_ID=@BANK_ID ");
                dicPara.Add("BANK_ID", dicParam["BANK_ID"].ToString());
            }
            // This condition is ANDed with the fixed B.IS_ENABLE='1' above. IS_ENABLE="1" changes
            // nothing, and IS_ENABLE="0" returns no rows at all, so disabled banks cannot be
            // listed through this method.
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"].ToString()))
            {
                sqlB.Sql("IS_ENABLE", @"     AND B.IS_ENABLE=@IS_ENABLE ");
                dicPara.Add("IS_ENABLE", dicParam["IS_ENABLE"].ToString());
            }
            if (dicParam.ContainsKey("BANK_CODE") && !string.IsNullOrEmpty(dicParam["BANK_CODE"].ToString()))
            {
                sqlB.Sql("BANK_CODE", @"     AND B.BANK_CODE=@BANK_CODE ");
                dicPara.Add("BANK_CODE", dicParam["BANK_CODE"].ToString());
            }
            // Any non-empty USELIKE value switches the bank name filter from exact equality to
            // LIKE. Without USELIKE the name must match exactly. In both branches BANK_NAME is
            // only applied when it is itself non-empty.
            if (dicParam.ContainsKey("USELIKE") && !string.IsNullOrEmpty(dicParam["USELIKE"].ToString()))
            {
                if (dicParam.ContainsKey("BANK_NAME") && !string.IsNullOrEmpty(dicParam["BANK_NAME"].ToString()))
                {
                    // The PercentSignStyle value picks where the builder places the percent sign
                    // around the bound name. The raw value is stored in dicPara without percent
                    // signs.
                    sqlB.Like("BANK_NAME", @"     AND B.BANK_NAME LIKE @BANK_NAME ", PercentSignStyle.后侧);
                    dicPara.Add("BANK_NAME", dicParam["BANK_NAME"].ToString());
                }
            }
            else
            {
                // Exact-match branch. For example, BANK_NAME "Central" matches only a bank named
                // exactly "Central", while with USELIKE set it is handed to the LIKE form instead.
                if (dicParam.ContainsKey("BANK_NAME") && !string.IsNullOrEmpty(dicParam["BANK_NAME"].ToString()))
                {
                    sqlB.Sql("BANK_NAME", @"     AND B.BANK_NAME=@BANK_NAME ");
                    dicPara.Add("BANK_NAME", dicParam["BANK_NAME"].ToString());
                }
            }
            if (dicParam.ContainsKey("BANK_ADDR") && !string.IsNullOrEmpty(dicParam["BANK_ADDR"].ToString()))
            {
                sqlB.Sql("BANK_ADDR", @"     AND B.BANK_ADDR=@BANK_ADDR ");
                dicPara.Add("BANK_ADDR", dicParam["BANK_ADDR"].ToString());
            }
            if (dicParam.ContainsKey("ORDER_NO") && !string.IsNullOrEmpty(dicParam["ORDER_NO"].ToString()))
            {
                sqlB.Sql("ORDER_NO", @"     AND B.ORDER_NO=@ORDER_NO ");
                dicPara.Add("ORDER_NO", dicParam["ORDER_NO"].ToString());
            }
            if (dicParam.ContainsKey("BANK_TYPE_ID") && !string.IsNullOrEmpty(dicParam["BANK_TYPE_ID"].ToString()))
            {
                sqlB.Sql("BANK_TYPE_ID", @"     AND B.BANK_TYPE_ID=@BANK_TYPE_ID ");
                dicPara.Add("BANK_TYPE_ID", dicParam["BANK_TYPE_ID"].ToString());
            }
            if (dicParam.ContainsKey("FINANCE_ORG_TYPE_ID") && !string.IsNullOrEmpty(dicParam["FINANCE_ORG_TYPE_ID"].ToString()))
            {
                sqlB.Sql("FINANCE_ORG_TYPE_ID", @"     AND B.FINANCE_ORG_TYPE_ID=@FINANCE_ORG_TYPE_ID ");
                dicPara.Add("FINANCE_ORG_TYPE_ID", dicParam["FINANCE_ORG_TYPE_ID"].ToString());
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlB.Sql("DLR_ID", @"AND B.DLR_ID=@DLR_ID");
                dicPara.Add("DLR_ID", dicParam["DLR_ID"].ToString());
            }
            // The ORDER BY must come after every optional AND fragment, because the fragments are
            // appended in call order.
            sqlB.Sql(@" ORDER BY B.ORDER_NO ASC");

            // Only the filters that were actually added have entries in dicPara. Their keys line
            // up with the @names in those fragments.
            dtResult = sqlB.Query(dicPara, tran);

            dicResult.Add("DT_RESULT", dtResult);

            return dicResult;
        }

        /// <summary>
        /// 导出银行信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> ExportBankInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, string> dicPara = new Dictionary<string, string>();

            DataTable dtResult = null;
            SqlQueryParser sqlB = new SqlQueryParser();
            // The Chinese column aliases become the DataTable column names, so they act as the
            // export headers. The LEFT JOIN yields one row per enabled account of the bank under
            // the same dealer. A bank with no such account still gives one row, with the account
            // columns null.
            sqlB.Sql(@"SELECT ROWNUM 序号,
                             B.BANK_CODE 银行编码,
                             B.BANK_NAME 银行名称,
                             B.BANK_ADDR 银行地址,
                             (SELECT BTV.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE BTV 
                                WHERE BTV.IS_ENABLE='1' AND BTV.LOOKUP_TYPE_CODE= 'DB0069' 
                                AND BTV.LOOKUP_VALUE_CODE=B.BANK_TYPE_ID) 银行类型,
                            F_DB_GETLOOKVALUE('DB0070',B.FINANCE_ORG_TYPE_ID,'') 金融机构类型,
                             B.ORDER_NO 银行信息顺序号,
                            F_DB_GETLOOKVALUE('DB0071',A.ACCOUNT_TYPE_ID,'') 账户类型,
                             A.ACCOUNT_CODE 账户,
                             A.ACCOUNT_USE 用途,
                             A.ORDER_NO 账户顺序号
                         FROM T_VE_DB_DLR_BANK B 
                        LEFT JOIN T_VE_DB_DLR_BANK_ACCOUNTS A ON A.BANK_ID=B.BANK_ID AND A.IS_ENABLE='1' AND A.DLR_ID=B.DLR_ID 
                         WHERE 1=1 AND B.IS_ENABLE='1' ");

            // DLR_ID is the only filter the export accepts. Without it, every enabled bank of
            // every dealer is exported.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlB.Sql("DLR_ID", @"AND B.DLR_ID=@DLR_ID ");
                dicPara.Add("DLR_ID", dicParam["DLR_ID"].ToString());
            }
           
            // In Oracle, ROWNUM is assigned as rows are fetched, before ORDER BY runs. Sorting on
            // it therefore keeps the fetch order and does not sort by bank or account order
            // numbers.
            sqlB.Sql(@"ORDER BY ROWNUM ASC");

            dtResult = sqlB.Query(dicPara, tran);

            dicResult.Add("DT_RESULT", dtResult);

            return dicResult;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public IDictionary<string, object> AddBankInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            StringBuilder sbSql = new StringBuilder();

            int iRet = 0;
            // When IS_ENABLE is missing or empty, it defaults to "1" by writing into the caller's
            // dictionary. The caller sees the added key after the call returns.
            if (
                    !dicParam.ContainsKey(VehicleBaseData.IS_ENABLE) || string.IsNullOrEmpty(dicParam[VehicleBaseData.IS_ENABLE].ToString())
                )
            {
                dicParam[VehicleBaseData.IS_ENABLE] = "1";
            }

            // strPara names the dictionary keys that are validated and bound to @parameters.
            // strCol gives their display names in the same order, for CheckValue's message.
            // USER_ID fills both CREATOR and MODIFIER below.
            string[] strPara = new string[] { 
				VehicleBaseData.BANK_CODE,VehicleBaseData.BANK_NAME,VehicleBaseData.BANK_ADDR,VehicleBaseData.ORDER_NO,VehicleBaseData.BANK_TYPE_ID,VehicleBaseData.FINANCE_ORG_TYPE_ID,VehicleBaseData.DLR_ID,VehicleData.USER_ID,
				VehicleData.IS_ENABLE
			};
            string[] strCol = new string[] { 
				"银行编码","银行名称","银行地址","顺序号","银行类型ID","金融机构类型ID","专营店ID","修改人",
				"是否可用"
			};

            // A non-empty message from CheckValue is thrown as a plain Exception before any SQL
            // runs. The bank is not written in that case.
            string strInfo = DCapRuleHelper.CheckValue(dicParam, strPara, strCol);
            if (strInfo.Length > 0)
            {
                throw new Exception(strInfo);
            }
            // BANK_ID comes from SYS_GUID() in the database, so the caller supplies no id. The new
            // id is not returned; to get it, the caller must query again, for example by BANK_CODE
            // and DLR_ID.
            sbSql.Append(@"INSERT INTO T_VE_DB_DLR_BANK (
                   BANK_ID /*银行ID*/,
                   BANK_CODE /*银行编码*/,
                   BANK_NAME /*银行名称*/,
                   BANK_ADDR /*银行地址*/,
                   ORDER_NO /*顺序号*/,
                   BANK_TYPE_ID /*银行类型ID*/,
                   FINANCE_ORG_TYPE_ID /*金融机构类型ID*/,
                   DLR_ID /*专营店ID*/,
                   CREATOR /*创建人*/,
                   MODIFIER /*最后更新人员*/,
                   IS_ENABLE /*是否可用*/
              )VALUES(
                   SYS_GUID(),
                   @BANK_CODE,
                   @BANK_NAME,
                   @BANK_ADDR,
                   @ORDER_NO,
                   @BANK_TYPE_ID,
                   @FINANCE_ORG_TYPE_ID,
                   @DLR_ID,
                   @USER_ID,
                   @USER_ID,
                   @IS_ENABLE)");

            // Only the keys in strPara are passed as parameters. Other entries in dicParam do not
            // reach the statement.
            iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strPara);

            // A row count of zero or less is reported as ConcurrencyException even for an insert.
            // Callers handle every write failure in this class through the same exception type.
            if (iRet <= 0)
            {
                throw new ConcurrencyException("新增银行信息失败！");
            }

            // The flag "1" with a user message is the success contract shared by all the write
            // methods here. Failures never reach this point, because they throw.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增银行信息成功！";
            return dicResult;
        }

        

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateBankInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            StringBuilder sbSql = new StringBuilder();

            int iRet = 0;

            // Unlike the add method, IS_ENABLE gets no default here. BANK_ID and UPDATE_CONTROL_ID
            // join the validated keys, because the WHERE clause needs both.
            string[] strPara = new string[] { 
                VehicleBaseData.BANK_ID,VehicleBaseData.BANK_CODE,VehicleBaseData.BANK_NAME,VehicleBaseData.BANK_ADDR,VehicleBaseData.ORDER_NO,
                VehicleBaseData.BANK_TYPE_ID,VehicleBaseData.FINANCE_ORG_TYPE_ID,VehicleBaseData.DLR_ID,VehicleData.USER_ID,
                VehicleData.IS_ENABLE,VehicleData.UPDATE_CONTROL_ID
			};
            string[] strCol = new string[] { 
				"银行ID","银行编码","银行名称","银行地址","顺序号","银行类型ID","金融机构类型ID","专营店ID",
				"修改人","是否可用","UPDATE_CONTROL_ID"
			};

            string strInfo = DCapRuleHelper.CheckValue(dicParam, strPara, strCol);
            if (strInfo.Length > 0)
            {
                throw new Exception(strInfo);
            }
            
            // The statement is wrapped in an anonymous PL/SQL BEGIN…END block so that the account
            // update below can run in the same round trip. LAST_UPDATED_DATE=DEFAULT takes the
            // column's default value. A fresh SYS_GUID() in UPDATE_CONTROL_ID makes the caller's
            // token stale once the update succeeds.
            sbSql.Append(@"BEGIN UPDATE T_VE_DB_DLR_BANK SET 
                   BANK_CODE= @BANK_CODE,
                   BANK_NAME= @BANK_NAME,
                   BANK_ADDR= @BANK_ADDR,
                   ORDER_NO= @ORDER_NO,
                   BANK_TYPE_ID= @BANK_TYPE_ID,
                   FINANCE_ORG_TYPE_ID= @FINANCE_ORG_TYPE_ID,
                   DLR_ID= @DLR_ID,
                   LAST_UPDATED_DATE= DEFAULT,
                   MODIFIER= @USER_ID,
                   IS_ENABLE= @IS_ENABLE,
                   UPDATE_CONTROL_ID= SYS_GUID()
               WHERE  BANK_ID=@BANK_ID 
                   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
            // Reads IS_ENABLE directly after validation. Only the exact string "0" takes the
            // cascade branch. For example, "0" disables the bank and every account row with that
            // BANK_ID, while "1" closes the block with END and leaves the accounts untouched.
            // Re-enabling a bank does not re-enable its accounts.
            if (dicParam["IS_ENABLE"].ToString() == "0")
                sbSql.Append(@";UPDATE T_VE_DB_DLR_BANK_ACCOUNTS SET 
                   LAST_UPDATED_DATE= SYSDATE,
                   MODIFIER= @USER_ID,
                   IS_ENABLE='0',
                   UPDATE_CONTROL_ID= SYS_GUID()
               WHERE 1=1 AND  BANK_ID= @BANK_ID;END;");//银行改为无效时，把下面的账户也失效
            else
                sbSql.Append(@";END;");
            
            // The block binds the same strPara keys in both branches. @USER_ID and @BANK_ID appear
            // twice in the cascade form and are filled from the same dictionary entries.
            iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strPara);

            // Zero or less means no row matched BANK_ID together with the supplied
            // UPDATE_CONTROL_ID, so the bank was changed or removed since it was read. The caller
            // must query again to get the current token.
            if (iRet <= 0)
            {
                throw new ConcurrencyException("修改银行信息失败！");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改银行信息成功！";
            return dicResult;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public IDictionary<string, object> DelBankInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            StringBuilder sbSql = new StringBuilder();

            int iRet = 0;

            // This is a physical delete with no field validation, and it matches on the id plus
            // the concurrency token. Account rows for the bank are not touched here.
            sbSql.Append(@"DELETE T_VE_DB_DLR_BANK
               WHERE   BANK_ID=@BANK_ID 
                   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
            string[] strPara = new string[] { VehicleBaseData.BANK_ID,
                VehicleData.UPDATE_CONTROL_ID};
            // Only BANK_ID and UPDATE_CONTROL_ID are bound. Both must be present in dicParam for
            // the statement to match a row.
            iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strPara);

            // A wrong or outdated token deletes nothing and lands here as a ConcurrencyException.
            if (iRet <= 0)
            {
                throw new ConcurrencyException("删除银行信息失败！");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "删除银行信息成功！";
            return dicResult;
        }
        #endregion

        #region 银行账户 -----------------------------------------

        /// <summary>
        /// 添加银行账户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddBankAccount(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            StringBuilder sbSql = new StringBuilder();

            int iRet = 0;
            // Same default as for banks: a missing or empty IS_ENABLE becomes "1" in the caller's
            // dictionary.
            if (
                    !dicParam.ContainsKey(VehicleBaseData.IS_ENABLE) || string.IsNullOrEmpty(dicParam[VehicleBaseData.IS_ENABLE].ToString())
                )
            {
                dicParam[VehicleBaseData.IS_ENABLE] = "1";
            }

            // This list drives validation. ACCOUNT_USE is optional, so it is left out and goes
            // unchecked.
            string[] strPara = new string[] { 
				VehicleBaseData.BANK_ID,VehicleBaseData.ACCOUNT_CODE,VehicleBaseData.BANK_CODE,VehicleBaseData.ACCOUNT_TYPE_ID,VehicleBaseData.ORDER_NO,
                VehicleBaseData.DLR_ID,VehicleData.USER_ID,VehicleData.IS_ENABLE
			};
            string[] strCol = new string[] { 
				"银行ID","账户","银行编码","账户类型ID","顺序号","专营店ID","修改人",
				"是否可用"
			};

            string strInfo = DCapRuleHelper.CheckValue(dicParam, strPara, strCol);
            if (strInfo.Length > 0)
            {
                throw new Exception(strInfo);
            }
            sbSql.Append(@"INSERT INTO T_VE_DB_DLR_BANK_ACCOUNTS (
                   BANK_ACCOUNT_ID /*银行账户ID*/,
                   BANK_ID /*银行ID*/,
                   ACCOUNT_CODE /*账户*/,
                   BANK_CODE /*银行编码*/,
                   ACCOUNT_TYPE_ID /*账户类型ID*/,");
            // The column list and the VALUES list are built in two halves. The same ACCOUNT_USE
            // test guards both, so the column and its value are added together or not at all.
            // Without ACCOUNT_USE, the column gets its database default.
            if (dicParam.ContainsKey("ACCOUNT_USE") && !string.IsNullOrEmpty(dicParam["ACCOUNT_USE"].ToString()))
            {
                sbSql.Append(@"ACCOUNT_USE /*账户用途*/,");
            }

            sbSql.Append(@"ORDER_NO /*顺序号*/,
                   DLR_ID /*专营店ID*/,
                   CREATOR /*创建人*/,
                   MODIFIER /*最后更新人员*/,
                   IS_ENABLE /*是否可用*/
              )VALUES(
                   SYS_GUID(),
                   @BANK_ID,
                   @ACCOUNT_CODE,
                   @BANK_CODE,
                   @ACCOUNT_TYPE_ID,");
            // The same condition repeats here so that @ACCOUNT_USE sits in the same position as
            // the ACCOUNT_USE column added above.
            if (dicParam.ContainsKey("ACCOUNT_USE") && !string.IsNullOrEmpty(dicParam["ACCOUNT_USE"].ToString()))
            {
                sbSql.Append(@"@ACCOUNT_USE,");
                // strPara is replaced after validation so that ACCOUNT_USE is bound, in the same
                // relative order as the SQL. The check above has already run on the shorter list.
                strPara = new string[] { 
				VehicleBaseData.BANK_ID,VehicleBaseData.ACCOUNT_CODE,VehicleBaseData.BANK_CODE,VehicleBaseData.ACCOUNT_TYPE_ID,VehicleBaseData.ACCOUNT_USE,VehicleBaseData.ORDER_NO,
                VehicleBaseData.DLR_ID,VehicleData.USER_ID,VehicleData.IS_ENABLE
			            };
            }

            sbSql.Append(@"@ORDER_NO,
                   @DLR_ID,
                   @USER_ID,
                   @USER_ID,
                   @IS_ENABLE)");

            // strPara holds either eight or nine keys, depending on whether ACCOUNT_USE was
            // included.
            iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strPara);

            if (iRet <= 0)
            {
                throw new ConcurrencyException("新增银行账户信息失败！");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增银行账户信息成功！";
            return dicResult;
        }

        /// <summary>
        /// 修改银行账户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateBankAccount(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            StringBuilder sbSql = new StringBuilder();

            int iRet = 0;

            // BANK_ACCOUNT_ID and UPDATE_CONTROL_ID are validated along with the editable fields,
            // because the WHERE clause matches on both.
            string[] strPara = new string[] { 
				VehicleBaseData.BANK_ID,VehicleBaseData.ACCOUNT_CODE,VehicleBaseData.BANK_CODE,VehicleBaseData.ACCOUNT_TYPE_ID,VehicleBaseData.ORDER_NO,
                VehicleBaseData.DLR_ID,VehicleData.USER_ID,VehicleData.IS_ENABLE,VehicleBaseData.BANK_ACCOUNT_ID,VehicleData.UPDATE_CONTROL_ID
			};
            string[] strCol = new string[] { 
				"银行ID","账户","银行编码","账户类型ID","顺序号","专营店ID","修改人",
				"是否可用"
			};

            string strInfo = DCapRuleHelper.CheckValue(dicParam, strPara, strCol);
            if (strInfo.Length > 0)
            {
                throw new Exception(strInfo);
            }
            sbSql.Append(@"UPDATE T_VE_DB_DLR_BANK_ACCOUNTS SET 
                   BANK_ID= @BANK_ID,
                   ACCOUNT_CODE= @ACCOUNT_CODE,
                   BANK_CODE= @BANK_CODE,
                   ACCOUNT_TYPE_ID= @ACCOUNT_TYPE_ID,");
            // Unlike the insert, ACCOUNT_USE is always written here. It is set from whatever the
            // dictionary holds, so the caller must pass the current value to keep it.
            sbSql.Append(@"ACCOUNT_USE= @ACCOUNT_USE,");
            // Widens the bound keys after validation so that ACCOUNT_USE is supplied as a
            // parameter. The order follows the SET list, followed by the two WHERE keys.
            strPara = new string[] { 
				VehicleBaseData.BANK_ID,VehicleBaseData.ACCOUNT_CODE,VehicleBaseData.BANK_CODE,VehicleBaseData.ACCOUNT_TYPE_ID,VehicleBaseData.ACCOUNT_USE,VehicleBaseData.ORDER_NO,
                VehicleBaseData.DLR_ID,VehicleData.USER_ID,VehicleData.IS_ENABLE,VehicleBaseData.BANK_ACCOUNT_ID,VehicleData.UPDATE_CONTROL_ID
			            };
            sbSql.Append(@"ORDER_NO= @ORDER_NO,
                   DLR_ID= @DLR_ID ,
                   LAST_UPDATED_DATE= SYSDATE,
                   MODIFIER= @USER_ID,
                   IS_ENABLE= @IS_ENABLE,
                   UPDATE_CONTROL_ID= SYS_GUID()
               WHERE   BANK_ACCOUNT_ID=@BANK_ACCOUNT_ID 
                   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // SYSDATE stamps the change time, and a new SYS_GUID() replaces the token. A
            // successful update therefore makes the caller's UPDATE_CONTROL_ID stale.
            iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strPara);

            if (iRet <= 0)
            {
                throw new ConcurrencyException("修改银行账户信息失败！");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改银行账户信息成功！";
            return dicResult;
        }

        /// <summary>
        /// 删除银行账户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> DelBankAccount(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            StringBuilder sbSql = new StringBuilder();

            int iRet = 0;

            // This is a physical delete of one account, matched by id and concurrency token, with
            // no validation beyond the two bound keys.
            sbSql.Append(@"DELETE T_VE_DB_DLR_BANK_ACCOUNTS 
               WHERE   BANK_ACCOUNT_ID=@BANK_ACCOUNT_ID 
                   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            string[] strPara = new string[] { VehicleBaseData.BANK_ACCOUNT_ID,
                VehicleData.UPDATE_CONTROL_ID};
            // A missing or outdated token affects no row. That ends in the ConcurrencyException
            // below rather than in an error from the database.
            iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strPara);

            if (iRet <= 0)
            {
                throw new ConcurrencyException("删除银行账户信息失败！");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "删除银行账户信息成功！";
            return dicResult;
        }

         /// <summary>
        /// 查询银行账户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBankAccount(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, string> dicPara = new Dictionary<string, string>();

            DataTable dtResult = null;
            SqlQueryParser sqlB = new SqlQueryParser();
            // The scalar subquery turns ACCOUNT_TYPE_ID into a display name from enabled lookup
            // values of type DB0071, and gives null when none matches. Only enabled accounts are
            // ever returned.
            sqlB.Sql(@"SELECT ROWNUM ,
                             A.BANK_ACCOUNT_ID /*银行账户ID*/,
                             A.BANK_ID /*银行ID*/,
                             A.ACCOUNT_CODE /*账户*/,
                             A.BANK_CODE /*银行编码*/,
                             A.ACCOUNT_TYPE_ID /*账户类型ID*/,
                            (SELECT FTV.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE FTV 
                                WHERE FTV.IS_ENABLE='1' AND FTV.LOOKUP_TYPE_CODE= 'DB0071' 
                                AND FTV.LOOKUP_VALUE_CODE=A.ACCOUNT_TYPE_ID) ACCOUNT_TYPE_CN,
                             A.ACCOUNT_USE /*账户用途*/,
                             A.ORDER_NO /*顺序号*/,
                             A.DLR_ID /*专营店ID*/,
                             A.LAST_UPDATED_DATE /*最后更新时间*/,
                             A.MODIFIER /*最后更新人员*/,
                             A.IS_ENABLE /*是否可用*/,
                             A.UPDATE_CONTROL_ID /*并发控制字段*/
                         FROM T_VE_DB_DLR_BANK_ACCOUNTS A
                         WHERE 1=1 AND A.IS_ENABLE='1' ");

            // Filters are ANDed in the order they are added. Each one is skipped when its key is
            // absent or its value is empty.
            if (dicParam.ContainsKey("BANK_ACCOUNT_ID") && !string.IsNullOrEmpty(dicParam["BANK_ACCOUNT_ID"].ToString()))
            {
                sqlB.Sql("BANK_ACCOUNT_ID", @"     AND A.BANK_ACCOUNT_ID=@BANK_ACCOUNT_ID ");
                dicPara.Add("BANK_ACCOUNT_ID", dicParam["BANK_ACCOUNT_ID"].ToString());
            }
            if (dicParam.ContainsKey("BANK_ID") && !string.IsNullOrEmpty(dicParam["BANK_ID"].ToString()))
            {
                sqlB.Sql("BANK_ID", @"     AND A.BANK_ID=@BANK_ID ");
                dicPara.Add("BANK_ID", dicParam["BANK_ID"].ToString());
            }
            if (dicParam.ContainsKey("ACCOUNT_CODE") && !string.IsNullOrEmpty(dicParam["ACCOUNT_CODE"].ToString()))
            {
                sqlB.Sql("ACCOUNT_CODE", @"     AND A.ACCOUNT_CODE=@ACCOUNT_CODE ");
                dicPara.Add("ACCOUNT_CODE", dicParam["ACCOUNT_CODE"].ToString());
            }
            if (dicParam.ContainsKey("BANK_CODE") && !string.IsNullOrEmpty(dicParam["BANK_CODE"].ToString()))
            {
                sqlB.Sql("BANK_CODE", @"     AND A.BANK_CODE=@BANK_CODE ");
                dicPara.Add("BANK_CODE", dicParam["BANK_CODE"].ToString());
            }
            if (dicParam.ContainsKey("ACCOUNT_TYPE_ID") && !string.IsNullOrEmpty(dicParam["ACCOUNT_TYPE_ID"].ToString()))
            {
                sqlB.Sql("ACCOUNT_TYPE_ID", @"     AND A.ACCOUNT_TYPE_ID=@ACCOUNT_TYPE_ID ");
                dicPara.Add("ACCOUNT_TYPE_ID", dicParam["ACCOUNT_TYPE_ID"].ToString());
            }
            if (dicParam.ContainsKey("ACCOUNT_USE") && !string.IsNullOrEmpty(dicParam["ACCOUNT_USE"].ToString()))
            {
                sqlB.Sql("ACCOUNT_USE", @"     AND A.ACCOUNT_USE=@ACCOUNT_USE ");
                dicPara.Add("ACCOUNT_USE", dicParam["ACCOUNT_USE"].ToString());
            }
            if (dicParam.ContainsKey("ORDER_NO") && !string.IsNullOrEmpty(dicParam["ORDER_NO"].ToString()))
            {
                sqlB.Sql("ORDER_NO", @"     AND A.ORDER_NO=@ORDER_NO ");
                dicPara.Add("ORDER_NO", dicParam["ORDER_NO"].ToString());
            }
            // As with banks, this condition is combined with the fixed A.IS_ENABLE='1', so
            // IS_ENABLE="0" returns an empty table.
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"].ToString()))
            {
                sqlB.Sql("IS_ENABLE", @"     AND A.IS_ENABLE=@IS_ENABLE ");
                dicPara.Add("IS_ENABLE", dicParam["IS_ENABLE"].ToString());
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlB.Sql("DLR_ID", @"AND A.DLR_ID=@DLR_ID ");
                dicPara.Add("DLR_ID", dicParam["DLR_ID"].ToString());
            }
            // Appended last, after every optional fragment. Rows come back by each account's
            // ORDER_NO.
            sqlB.Sql(@"ORDER BY A.ORDER_NO ASC");

            // Returns a DataTable that may be empty. The wrapping dictionary always has the
            // "DT_RESULT" key.
            dtResult = sqlB.Query(dicPara, tran);

            dicResult.Add("DT_RESULT", dtResult);

            return dicResult;
        }

       


        #endregion
    }
}
