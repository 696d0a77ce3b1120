/*
 * Reads and writes the credit parameter rows in T_VE_DB_CREDIT_PARA inside a transaction the
 * caller supplies, taking every input from a name-to-value dictionary. The query turns each
 * present key into an optional filter and returns the rows joined with their bank under DT_RESULT.
 * Each write method builds an INSERT, UPDATE or DELETE, checks the required values with
 * DCapRuleHelper.CheckValue, runs the statement through SqlQueryParser.Update, and raises
 * ConcurrencyException when no row is affected. Updates and deletes match on both CREDIT_PARA_ID
 * and UPDATE_CONTROL_ID, so a caller must send back the control value it last read.
 * SaveBankCreditParameter picks between the same insert and update statements that
 * AddBankCreditParameter and UpdateBankCreditParameter build on their own.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    /// <summary>
    /// Holds no fields, so calls share no state; the insert paths do write default entries into the
    /// dictionary the caller passes in.
    /// </summary>
    public class DBankCreditParameter
    {
        #region 工具提示
        /// <summary>
        /// 查询行贷款参数设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBankCreditParameter(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            // Gets a value only for filters that are actually appended, so the values handed to
            // Query stay in step with the placeholders in the SQL.
            IDictionary<string, object> dicParamValue = new Dictionary<string, object>();
            DataTable dtReturn = null;
            SqlQueryParser sp = new SqlQueryParser();
            // WHERE 1=1 lets every optional filter below begin with AND, and with no filter keys
            // it returns all rows. The INNER JOIN drops parameter rows whose BANK_ID has no
            // matching bank, and the CASE columns give null text for codes they do not list.
            sp.Sql(@"SELECT P.CREDIT_PARA_ID,/*贷款参数ID*/
                        P.CREDIT_TYPE,/*贷款方式  1:等额贷款 2:等息贷款 默认值:1*/
                        CASE CREDIT_TYPE 
                        WHEN '1' THEN '等额贷款'
                        WHEN '2' THEN '等息贷款'
                        END AS CREDIT_TYPE_CN,/*贷款方式 CN */
                        P.AGE_LIMIT,/*贷款年限*/
                        P.INTEREST_RATE,/*贷款利率*/
                        P.BANK_ID,/*银行ID*/
                        P.ORDER_NO,/*排列顺序*/
                        P.REMARK,/*备注*/
                        P.IS_ENABLE,/*是否可用 0:作废 1:正常 2:停用  默认值:1*/
                        CASE P.IS_ENABLE
                        WHEN '0' THEN '作废'
                        WHEN '1' THEN '正常'
                        WHEN '2' THEN '停用'
                        END AS IS_ENABLE_CN,/*是否可用CN  */ 
                        P.UPDATE_CONTROL_ID,/*并发控制字段*/
                        B.CBANK_SHORT_NAME/*银行简称*/
                        FROM T_VE_DB_CREDIT_PARA P
                        INNER JOIN T_VE_DB_CREDIT_BANK B ON B.CBANK_ID=P.BANK_ID
                        WHERE 1=1");
            // The filter depends on whether the key is present, not on its value: a present key
            // whose value is null or not a string still adds the condition, because the as cast
            // then yields null. For example {"CREDIT_TYPE":"1"} appends "AND
            // P.CREDIT_TYPE=@CREDIT_TYPE" bound to "1".
            if (dicParam.ContainsKey("CREDIT_PARA_ID"))
            {
                sp.Sql("CREDIT_PARA_ID", "AND P.CREDIT_PARA_ID=@CREDIT_PARA_ID", DbDataType.VarChar);
                dicParamValue.Add("CREDIT_PARA_ID", dicParam["CREDIT_PARA_ID"] as string);
            }
            if (dicParam.ContainsKey("CREDIT_TYPE"))
            {
                sp.Sql("CREDIT_TYPE", "AND P.CREDIT_TYPE=@CREDIT_TYPE", DbDataType.VarChar);
                dicParamValue.Add("CREDIT_TYPE", dicParam["CREDIT_TYPE"] as string);
            }
            // AGE_LIMIT, like every filter here, is bound as VarChar, so callers pass numbers as
            // strings; an int value would become null through the as cast.
            if (dicParam.ContainsKey("AGE_LIMIT"))
            {
                sp.Sql("AGE_LIMIT", "AND P.AGE_LIMIT=@AGE_LIMIT", DbDataType.VarChar);
                dicParamValue.Add("AGE_LIMIT", dicParam["AGE_LIMIT"] as string);
            }
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID"))
            {
                sp.Sql("UPDATE_CONTROL_ID", "AND P.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.VarChar);
                dicParamValue.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"] as string);
            }
            if (dicParam.ContainsKey("IS_ENABLE"))
            {
                sp.Sql("IS_ENABLE", "AND P.IS_ENABLE=@IS_ENABLE", DbDataType.VarChar);
                dicParamValue.Add("IS_ENABLE", dicParam["IS_ENABLE"] as string);
            }
            if (dicParam.ContainsKey("REMARK"))
            {
                // REMARK is matched with LIKE rather than equality, with wildcard placement set by
                // PercentSignStyle.LeftRight.
                sp.Like("REMARK", "AND P.REMARK LIKE @REMARK", PercentSignStyle.LeftRight);
                dicParamValue.Add("REMARK", dicParam["REMARK"] as string);
            }
            if (dicParam.ContainsKey("ORDER_NO"))
            {
                sp.Sql("ORDER_NO", "AND P.ORDER_NO=@ORDER_NO", DbDataType.VarChar);
                dicParamValue.Add("ORDER_NO", dicParam["ORDER_NO"] as string);
            }
            if (dicParam.ContainsKey("BANK_ID"))
            {
                sp.Sql("BANK_ID", "AND P.BANK_ID=@BANK_ID", DbDataType.VarChar);
                dicParamValue.Add("BANK_ID", dicParam["BANK_ID"] as string);
            }
            // INTEREST_RATE is also compared as text, so the caller's string must match the stored
            // value as text.
            if (dicParam.ContainsKey("INTEREST_RATE"))
            {
                sp.Sql("INTEREST_RATE", "AND P.INTEREST_RATE=@INTEREST_RATE", DbDataType.VarChar);
                dicParamValue.Add("INTEREST_RATE", dicParam["INTEREST_RATE"] as string);
            }
            // Runs inside the caller's transaction, so uncommitted changes made earlier in the
            // same transaction are visible.
            dtReturn = sp.Query(dicParamValue, tran);
            dicReturn.Add("DT_RESULT", dtReturn);

            return dicReturn;
        }
        /// <summary>
        /// 保存行贷款参数设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveBankCreditParameter(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            int rowCount = 0;

            string[] paraArray = null;
            string[] paraCN = null;

            // A non-empty UPDATE_CONTROL_ID selects the update path; a missing or empty one
            // selects insert. A key present with a null value makes ToString throw
            // NullReferenceException before either path runs.
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                //UPDATE T_VE_DB_CREDIT_PARA
                sb.Append(@"UPDATE T_VE_DB_CREDIT_PARA SET
                    CREDIT_TYPE=@CREDIT_TYPE,
                    AGE_LIMIT=@AGE_LIMIT,
                    INTEREST_RATE=@INTEREST_RATE,
                    BANK_ID=@BANK_ID,");
                // REMARK joins the SET list only when it is non-empty; otherwise the stored remark
                // stays as it was, so this path cannot blank out a remark.
                if (dicParam.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicParam["REMARK"].ToString()))
                {
                    sb.Append(@"REMARK=@REMARK,");
                    // paraArray and paraCN are parallel by position, each name paired with its
                    // display label, and each @ placeholder in the SQL has an entry here; a new
                    // column must be added to the SQL and to both arrays.
                    paraArray = new string[]{
                    "CREDIT_PARA_ID",
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "REMARK",
                    "IS_ENABLE",
                    "USER_ID",
                    "UPDATE_CONTROL_ID"
                    };
                    paraCN = new string[]{
                    "贷款参数ID",
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "备注",
                    "是否可用",
                    "创建人",
                    "更新控制ID"
                    };
                }
                else
                {
                    paraArray = new string[]{
                    "CREDIT_PARA_ID",
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "IS_ENABLE",
                    "USER_ID",
                    "UPDATE_CONTROL_ID"
                    };
                    paraCN = new string[]{
                    "贷款参数ID",
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "是否可用",
                    "创建人",
                    "更新控制ID"
                    };
                }
                // The WHERE clause requires the control value the caller read, and SET rewrites
                // that column to its database default, so a second writer holding the old value
                // affects zero rows.
                sb.Append(@"IS_ENABLE=@IS_ENABLE,
                    MODIFIER=@USER_ID,
                    UPDATE_CONTROL_ID=DEFAULT,
                    LAST_UPDATED_DATE=DEFAULT
                    WHERE CREDIT_PARA_ID=@CREDIT_PARA_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

            }
            else
            {
                // Insert defaults are written into the caller's dictionary: IS_ENABLE becomes "1"
                // when it is missing, empty, null or not a string, for example an int 1 fails the
                // as cast and is replaced.
                if (!dicParam.ContainsKey("IS_ENABLE"))
                {
                    dicParam.Add("IS_ENABLE", "1");
                }
                if (string.IsNullOrEmpty(dicParam["IS_ENABLE"] as string))
                {
                    dicParam["IS_ENABLE"] = "1";
                }
                // CAR_BRAND_CODE is filled the same way with "0"; it is not an UPDATE column, so
                // only inserts set it.
                if (!dicParam.ContainsKey("CAR_BRAND_CODE"))
                {
                    dicParam.Add("CAR_BRAND_CODE", "0");
                }
                if (string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"] as string))
                {
                    dicParam["CAR_BRAND_CODE"] = "0";
                }

                // CREDIT_PARA_ID comes from sys_guid() in the VALUES list, so no caller value is
                // used for it and it is absent from paraArray.
                sb.Append(@"INSERT INTO T_VE_DB_CREDIT_PARA(
              CREDIT_PARA_ID,/*贷款参数ID*/
              CREDIT_TYPE,/*贷款方式  1:等额贷款 2:等息贷款 默认值:1*/
              AGE_LIMIT,/*贷款年限*/
              INTEREST_RATE,/*贷款利率*/
              BANK_ID,/*银行ID*/");
                // This test and the one that adds @REMARK must agree, or the column list and
                // VALUES list would differ in length.
                if (dicParam.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicParam["REMARK"].ToString()))
                {
                    sb.Append(@"REMARK,/*备注*/");
                }
                sb.Append(@"IS_ENABLE,/*是否可用 0:作废 1:正常 2:停用  默认值:1*/
              CAR_BRAND_CODE,/*品牌编码*/
              CREATOR,/*创建人*/
              MODIFIER/*最后更新人员*/
              ) VALUES(
              sys_guid(),
              @CREDIT_TYPE,
              @AGE_LIMIT,
              @INTEREST_RATE,
              @BANK_ID,");
                if (dicParam.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicParam["REMARK"].ToString()))
                {
                    // No UPDATE_CONTROL_ID entry here; the insert leaves that column to its table
                    // default.
                    paraArray = new string[]{
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "REMARK",
                    "IS_ENABLE",
                    "USER_ID",
                    "CAR_BRAND_CODE"
                    };
                    paraCN = new string[]{
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "备注",
                    "是否可用",
                    "创建人",
                    "品牌编码"
                    };
                    sb.Append(@"@REMARK,");
                }
                else
                {
                    paraArray = new string[]{
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "IS_ENABLE",
                    "USER_ID",
                    "CAR_BRAND_CODE"
                    };
                    paraCN = new string[]{
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "是否可用",
                    "创建人",
                    "品牌编码"
                    };
                }
                // USER_ID fills both CREATOR and MODIFIER, so a new row starts with the same
                // person in both.
                sb.Append(@"@IS_ENABLE,
              @CAR_BRAND_CODE,
              @USER_ID,
              @USER_ID
              )");
            }
            // Validation runs after the SQL text is built but before anything executes; a
            // non-empty message is thrown as a plain Exception and nothing is written.
            string validateResult = DCapRuleHelper.CheckValue(dicParam, paraArray, paraCN);
            if (validateResult.Length > 0)
            {
                throw new System.Exception(validateResult);
            }
            // Update returns the affected row count; zero on the update path means the id or
            // control value no longer matches, and this branch raises ConcurrencyException on both
            // paths.
            rowCount = SqlQueryParser.Update(sb.ToString(), dicParam, tran, paraArray);
            if (rowCount <= 0)
            {
                throw new ConcurrencyException("新增行贷款参数设置失败！");
            }

            // Success is reported only through these two MessageType entries; failures always
            // surface as exceptions instead.
            dicReturn[MessageType.消息返回标记] = "1";
            dicReturn[MessageType.用户提醒信息] = "新增行贷款参数设置成功！";
            return dicReturn;
        }
        /// <summary>
        /// 新增银行贷款参数
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddBankCreditParameter(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            int rowCount = 0;

            // Same defaults as the insert path of SaveBankCreditParameter, also written back into
            // the caller's dictionary.
            if (!dicParam.ContainsKey("IS_ENABLE"))
            {
                dicParam.Add("IS_ENABLE", "1");
            }
            if (string.IsNullOrEmpty(dicParam["IS_ENABLE"] as string))
            {
                dicParam["IS_ENABLE"] = "1";
            }
            // An empty or non-string CAR_BRAND_CODE is replaced by "0" just like a missing one.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                dicParam.Add("CAR_BRAND_CODE", "0");
            }
            if (string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"] as string))
            {
                dicParam["CAR_BRAND_CODE"] = "0";
            }
            string[] paraArray = null;
            string[] paraCN = null;

            // The new row's id comes from sys_guid(), so the caller cannot pick CREDIT_PARA_ID and
            // receives no id back in dicReturn.
            sb.Append(@"INSERT INTO T_VE_DB_CREDIT_PARA(
              CREDIT_PARA_ID,/*贷款参数ID*/
              CREDIT_TYPE,/*贷款方式  1:等额贷款 2:等息贷款 默认值:1*/
              AGE_LIMIT,/*贷款年限*/
              INTEREST_RATE,/*贷款利率*/
              BANK_ID,/*银行ID*/");
            // Pairs with the test that appends @REMARK below; both must give the same answer to
            // keep the column and value lists aligned.
            if (dicParam.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicParam["REMARK"].ToString()))
            {
                sb.Append(@"REMARK,/*备注*/");
            }
            sb.Append(@"IS_ENABLE,/*是否可用 0:作废 1:正常 2:停用  默认值:1*/
              CAR_BRAND_CODE,/*品牌编码*/
              CREATOR,/*创建人*/
              MODIFIER/*最后更新人员*/
              ) VALUES(
              sys_guid(),
              @CREDIT_TYPE,
              @AGE_LIMIT,
              @INTEREST_RATE,
              @BANK_ID,");
            if (dicParam.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicParam["REMARK"].ToString()))
            {
                // With a remark, eight names are checked and bound; without one, seven.
                paraArray = new string[]{
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "REMARK",
                    "IS_ENABLE",
                    "USER_ID",
                    "CAR_BRAND_CODE"
                    };
                paraCN = new string[]{
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "备注",
                    "是否可用",
                    "创建人",
                    "品牌编码"
                    };
                sb.Append(@"@REMARK,");
            }
            else
            {
                paraArray = new string[]{
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "IS_ENABLE",
                    "USER_ID",
                    "CAR_BRAND_CODE"
                    };
                paraCN = new string[]{
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "是否可用",
                    "创建人",
                    "品牌编码"
                    };
            }
            sb.Append(@"@IS_ENABLE,
              @CAR_BRAND_CODE,
              @USER_ID,
              @USER_ID
              )");
            // Required names are checked against dicParam before the INSERT runs; a non-empty
            // result aborts the call.
            string validateResult = DCapRuleHelper.CheckValue(dicParam, paraArray, paraCN);
            if (validateResult.Length > 0)
            {
                throw new System.Exception(validateResult);
            }
            // A zero row count is reported as ConcurrencyException even for an insert.
            rowCount = SqlQueryParser.Update(sb.ToString(), dicParam, tran, paraArray);
            if (rowCount <= 0)
            {
                throw new ConcurrencyException("新增行贷款参数设置失败！");
            }

            dicReturn[MessageType.消息返回标记] = "1";
            dicReturn[MessageType.用户提醒信息] = "新增行贷款参数设置成功！";
            return dicReturn;
        }
        /// <summary>
        /// 更新新增银行贷款参数设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateBankCreditParameter(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            int rowCount = 0;

            string[] paraArray = null;
            string[] paraCN = null;
            // Unlike SaveBankCreditParameter, this method never falls back to insert; it always
            // issues the UPDATE whether or not a control value is given.
            sb.Append(@"UPDATE T_VE_DB_CREDIT_PARA SET
                    CREDIT_TYPE=@CREDIT_TYPE,
                    AGE_LIMIT=@AGE_LIMIT,
                    INTEREST_RATE=@INTEREST_RATE,
                    BANK_ID=@BANK_ID,");
            // A missing or empty REMARK keeps the stored remark, because the column is left out of
            // the SET list.
            if (dicParam.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicParam["REMARK"].ToString()))
            {
                sb.Append(@"REMARK=@REMARK,");
                paraArray = new string[]{
                    "CREDIT_PARA_ID",
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "REMARK",
                    "IS_ENABLE",
                    "USER_ID",
                    "UPDATE_CONTROL_ID"
                    };
                paraCN = new string[]{
                    "贷款参数ID",
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "备注",
                    "是否可用",
                    "创建人",
                    "更新控制ID"
                    };
            }
            else
            {
                paraArray = new string[]{
                    "CREDIT_PARA_ID",
                    "CREDIT_TYPE",
                    "AGE_LIMIT",
                    "INTEREST_RATE",
                    "BANK_ID",
                    "IS_ENABLE",
                    "USER_ID",
                    "UPDATE_CONTROL_ID"
                    };
                paraCN = new string[]{
                    "贷款参数ID",
                    "贷款方式",
                    "贷款年限",
                    "贷款利率",
                    "银行ID",
                    "是否可用",
                    "创建人",
                    "更新控制ID"
                    };
            }
            // CREDIT_PARA_ID and UPDATE_CONTROL_ID together pick the row; after success the
            // control column holds its default again, so the caller must re-query before another
            // update.
            sb.Append(@"IS_ENABLE=@IS_ENABLE,
                    MODIFIER=@USER_ID,
                    UPDATE_CONTROL_ID=DEFAULT,
                    LAST_UPDATED_DATE=DEFAULT
                    WHERE CREDIT_PARA_ID=@CREDIT_PARA_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // CheckValue receives UPDATE_CONTROL_ID among the names, so both keys must pass it
            // before the UPDATE can run.
            string validateResult = DCapRuleHelper.CheckValue(dicParam, paraArray, paraCN);
            if (validateResult.Length > 0)
            {
                throw new System.Exception(validateResult);
            }
            rowCount = SqlQueryParser.Update(sb.ToString(), dicParam, tran, paraArray);
            // Zero rows means the row was removed or its control value changed since it was read,
            // or the id does not exist.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException("更新行贷款参数设置失败！");
            }

            dicReturn[MessageType.消息返回标记] = "1";
            dicReturn[MessageType.用户提醒信息] = "更新行贷款参数设置成功！";
            return dicReturn;
        }
        /// <summary>
        /// 删除银行贷款参数设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> DeleteBankCreditParameter(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            int rowCount = 0;

            //物理删除
            string[] paraArray = new string[]{
                    "CREDIT_PARA_ID",
                    "UPDATE_CONTROL_ID"};
            string[] paraCN = new string[]{
                    "贷款参数ID",
                    "更新控制ID"};
            // Here validation comes before the SQL is built, so an invalid request does no further
            // work.
            string validateResult = DCapRuleHelper.CheckValue(dicParam, paraArray, paraCN);
            if (validateResult.Length > 0)
            {
                throw new System.Exception(validateResult);
            }
            // Physically removes the row; it matches only when the caller's control value is still
            // current.
            sb.Append(@"DELETE T_VE_DB_CREDIT_PARA
                  WHERE CREDIT_PARA_ID=@CREDIT_PARA_ID
                  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            rowCount = SqlQueryParser.Update(sb.ToString(), dicParam, tran, paraArray);
            // A stale control value or an unknown id deletes nothing and raises
            // ConcurrencyException, leaving rollback to the caller's transaction.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException("删除行贷款参数设置失败！");
            }

            dicReturn[MessageType.消息返回标记] = "1";
            dicReturn[MessageType.用户提醒信息] = "删除行贷款参数设置成功！";
            return dicReturn;
        }
        #endregion
    }
}
