/*
 * Reads and writes rows of T_VE_DB_CREDIT_BANK inside a DbTransaction that the caller supplies,
 * taking inputs from a string-keyed parameter dictionary and returning a new dictionary. QueryBank
 * builds a filtered SELECT through a SqlQueryParser instance and returns the resulting DataTable
 * under DT_RESULT. Each write method first assembles Oracle SQL text and parallel key and label
 * arrays. It then passes the arrays to DCapRuleHelper.CheckValue, throws if that returns any text,
 * and finally runs the statement with SqlQueryParser.Update. SaveBank picks between the INSERT
 * that AddBank builds and the UPDATE that UpdateBank builds, depending on whether
 * UPDATE_CONTROL_ID holds a value. Updates and deletes also match on UPDATE_CONTROL_ID, so when no
 * row is affected the method throws ConcurrencyException.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    /// <summary>
    /// 贷款银行
    /// </summary>
    public class DBank
    {
        #region 贷款银行
         /// <summary>
        ///查询贷款银行
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public System.Collections.Generic.IDictionary<string, object> QueryBank(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //返回值
            IDictionary<string, object> dtReturnMsg = new Dictionary<string, object>();
            // Holds only the parameters whose filters are added below; dicParam itself is never
            // handed to the query.
            IDictionary<string, object> dicParams = new Dictionary<string, object>();//查询条件参数
            DataTable dtData = null;
            SqlQueryParser queryParser = new SqlQueryParser();

            // The inner joins keep only banks whose MODIFIER matches an account LOGIN_ID that has
            // an employee row, so a bank last saved under an unmatched login is left out.
            // IS_ENABLE_CN comes out NULL for any code other than '0', '1' or '2'. The closing
            // WHERE 1=1 lets every optional filter below start with AND.
            queryParser.Sql(@"SELECT   B.CBANK_ID,/*贷款银行ID*/
                        B.CBANK_FULL_NAME,/*贷款银行全称*/
                        B.CBANK_SHORT_NAME,/*贷款银行简称*/
                        B.CBANK_PHONE,/*贷款银行电话 */
                        B.DLR_ID,/*专营店ID*/
                        B.MODIFIER,/*最后更新人员*/
                        TO_CHAR(B.LAST_UPDATED_DATE,'YYYY-MM-DD') LAST_UPDATED_DATE,/* 最后更新时间*/ 
                        E.EMP_ID,/*员工ID*/
                        E.EMP_NAME,/*员工NAME*/
                        B.IS_ENABLE,/*是否可用*/
                        CASE B.IS_ENABLE
                        WHEN '0' THEN '作废'
                        WHEN '1' THEN '正常'
                        WHEN '2' THEN '停用'
                        END AS IS_ENABLE_CN,/*是否可用CN  */ 
                        B.UPDATE_CONTROL_ID /*并发控制字段*/
                        FROM T_VE_DB_CREDIT_BANK B
                        INNER JOIN T_MDM_ORG_ACCOUNT A ON A.LOGIN_ID=B.MODIFIER --AND A.IS_ENABLE='1'
                        INNER JOIN T_MDM_ORG_EMPLOYEE E ON E.EMP_ID=A.EMP_ID 
                        WHERE 1=1 ");

            // Each filter is added only when its key is present. The value is read with as string,
            // so a non-string value, such as a boxed int, is bound as null.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                queryParser.Sql("DLR_ID", "AND B.DLR_ID=@DLR_ID");
                dicParams.Add("DLR_ID", dicParam["DLR_ID"] as string);
            }
            if (dicParam.ContainsKey("CBANK_ID"))
            {
                queryParser.Sql("CBANK_ID", "AND B.CBANK_ID=@CBANK_ID");
                dicParams.Add("CBANK_ID", dicParam["CBANK_ID"] as string);
            }
            // When ISEXACT equals "1", both name filters use equality. Any other value, or a
            // missing ISEXACT key, uses the LIKE forms built through queryParser.Like instead.
            if (dicParam.ContainsKey("ISEXACT") && dicParam["ISEXACT"].ToString()=="1")
            {
                if (dicParam.ContainsKey("CBANK_FULL_NAME"))
                {
                    queryParser.Sql("CBANK_FULL_NAME", "AND B.CBANK_FULL_NAME = @CBANK_FULL_NAME");
                    dicParams.Add("CBANK_FULL_NAME", dicParam["CBANK_FULL_NAME"] as string);
                }
                if (dicParam.ContainsKey("CBANK_SHORT_NAME"))
                {
                    queryParser.Sql("CBANK_SHORT_NAME", "AND B.CBANK_SHORT_NAME = @CBANK_SHORT_NAME");
                    dicParams.Add("CBANK_SHORT_NAME", dicParam["CBANK_SHORT_NAME"] as string);
                }
            }
            else
            {
                if (dicParam.ContainsKey("CBANK_FULL_NAME"))
                {    queryParser.Like("CBANK_FULL_NAME", "AND B.CBANK_FULL_NAME LIKE @CBANK_FULL_NAME");
                    dicParams.Add("CBANK_FULL_NAME", dicParam["CBANK_FULL_NAME"] as string);
                }
                if (dicParam.ContainsKey("CBANK_SHORT_NAME"))
                {   queryParser.Like("CBANK_SHORT_NAME", "AND B.CBANK_SHORT_NAME LIKE @CBANK_SHORT_NAME");
                    dicParams.Add("CBANK_SHORT_NAME", dicParam["CBANK_SHORT_NAME"] as string);
                }
            }
            if (dicParam.ContainsKey("CBANK_PHONE"))
            {
                queryParser.Sql("CBANK_PHONE", "AND B.CBANK_PHONE=@CBANK_PHONE");
                dicParams.Add("CBANK_PHONE", dicParam["CBANK_PHONE"] as string);
            }
            if (dicParam.ContainsKey("USER_ID"))
            {
                // USER_ID filters on MODIFIER, the last person to save the row, and not on any
                // creator column.
                queryParser.Sql("USER_ID", "AND B.MODIFIER=@USER_ID");
                dicParams.Add("USER_ID", dicParam["USER_ID"] as string);
            }
            if (dicParam.ContainsKey("LAST_UPDATED_DATE"))
            {
                queryParser.Sql("LAST_UPDATED_DATE", "AND B.LAST_UPDATED_DATE=@LAST_UPDATED_DATE");
                dicParams.Add("LAST_UPDATED_DATE", dicParam["LAST_UPDATED_DATE"] as string);
            }
            if (dicParam.ContainsKey("IS_ENABLE"))
            {
                queryParser.Sql("IS_ENABLE", "AND B.IS_ENABLE=@IS_ENABLE");
                dicParams.Add("IS_ENABLE", dicParam["IS_ENABLE"] as string);
            }
            // The collected dicParams and the transaction go to the parser together. The result
            // table is the only entry in the returned dictionary, under DT_RESULT.
            dtData = queryParser.Query(dicParams, tran);
            dtReturnMsg.Add("DT_RESULT", dtData);
            return dtReturnMsg;
        }

        /// <summary>
        ///银行保存
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public System.Collections.Generic.IDictionary<string, object> SaveBank(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //返回值
            IDictionary<string, object> dtReturnMsg = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            int iret = 0;
            string[] sKeys = null;
            string[] sItem = null;
            //判断是否为修改或保存
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                ////修改
                sbSql.Append(@"UPDATE T_VE_DB_CREDIT_BANK SET
                    CBANK_FULL_NAME=@CBANK_FULL_NAME,
                    CBANK_SHORT_NAME=@CBANK_SHORT_NAME,");
                // A phone value adds a SET clause and puts CBANK_PHONE into both arrays. Without a
                // phone the column is left untouched, so saving with an empty phone keeps the
                // stored one instead of clearing it.
                if (dicParam.ContainsKey("CBANK_PHONE") && !string.IsNullOrEmpty(dicParam["CBANK_PHONE"].ToString()))
                {
                    sbSql.Append(@"CBANK_PHONE=@CBANK_PHONE,");
                    // sKeys and sItem are kept the same length and order so each key lines up with
                    // its label: 8 entries with a phone, 7 without.
                    sKeys = new string[] { "UPDATE_CONTROL_ID"
                    ,"CBANK_ID"
                    ,"CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"CBANK_PHONE"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};

                    sItem = new string[] {"并发控制字段"
                    ,"贷款银行ID"
                    ,"贷款银行全称"
                    ,"贷款银行简称"
                    ,"贷款银行电话"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
                }
                else
                {
                    sKeys = new string[] { "UPDATE_CONTROL_ID"
                    ,"CBANK_ID"
                    ,"CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};
                    sItem = new string[] {"并发控制字段"
                    ,"贷款银行ID"
                    ,"贷款银行全称"
                    ,"贷款银行简称"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
                }
                // UPDATE_CONTROL_ID=DEFAULT and LAST_UPDATED_DATE=DEFAULT reset both columns to
                // their column defaults. The WHERE clause still matches the old control value, so
                // a row changed since it was read matches nothing and the update affects zero
                // rows.
                sbSql.Append(@"DLR_ID=@DLR_ID,
                    MODIFIER=@USER_ID,
                    IS_ENABLE=@IS_ENABLE,
                    UPDATE_CONTROL_ID=DEFAULT,
                    LAST_UPDATED_DATE=DEFAULT
                    WHERE CBANK_ID=@CBANK_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            }
            else
            {
                ////新增
                if (!dicParam.ContainsKey("IS_ENABLE"))
                {
                    // This Add, and the overwrite below, change the caller's own dictionary, which
                    // is then bound as parameters. A non-string IS_ENABLE fails the as string cast
                    // and is also replaced with "1".
                    dicParam.Add("IS_ENABLE", "1");//默认可用
                }
                if (string.IsNullOrEmpty(((dicParam["IS_ENABLE"]) as string)))
                {
                    dicParam["IS_ENABLE"] = "1";
                }
                // CBANK_ID is filled by SYS_GUID() in the VALUES list, so an insert needs no
                // CBANK_ID key.
                sbSql.Append(@"INSERT INTO T_VE_DB_CREDIT_BANK(
                  CBANK_ID,/*贷款银行ID*/
                  CBANK_FULL_NAME,/*贷款银行全称*/
                  CBANK_SHORT_NAME,/*贷款银行简称*/");
                if (dicParam.ContainsKey("CBANK_PHONE") && !string.IsNullOrEmpty(dicParam["CBANK_PHONE"].ToString()))
                {
                    sbSql.Append(@"CBANK_PHONE,/*贷款银行电话 */");
                }
                sbSql.Append(@"DLR_ID,/*专营店ID*/
                  CREATOR,/*创建人*/
                  MODIFIER,/*最后更新人员*/
                  IS_ENABLE/*是否可用*/
                  )VALUES(
                  SYS_GUID(),
                  @CBANK_FULL_NAME,
                  @CBANK_SHORT_NAME,");
                // The phone column and @CBANK_PHONE are added under the same test at matching
                // positions. With a phone, 8 columns meet 8 values (SYS_GUID, full name, short
                // name, phone, DLR_ID, USER_ID twice, IS_ENABLE). Without one, 7 columns meet 7
                // values.
                if (dicParam.ContainsKey("CBANK_PHONE") && !string.IsNullOrEmpty(dicParam["CBANK_PHONE"].ToString()))
                {
                    sKeys = new string[] { "CBANK_PHONE"
                    ,"CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};
                    sItem = new string[] { "银行电话"
                    ,"贷款银行全称"
                    ,"贷款银行简称"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
                    sbSql.Append(@"@CBANK_PHONE,");
                }
                else {
                    sKeys = new string[] { "CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};
                    sItem = new string[] {"贷款银行全称"
                    ,"贷款银行简称"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
                }
                // @USER_ID fills both CREATOR and MODIFIER, so a new row starts with the same
                // person in both columns.
                sbSql.Append(@"@DLR_ID,
                  @USER_ID,
                  @USER_ID,
                  @IS_ENABLE)");
            }
            //前台数据检验
            string strResult = "";
            // CheckValue runs after the SQL text is built but before any database call. A
            // non-empty message is thrown as a plain Exception, so nothing is written on that
            // call.
            strResult = DCapRuleHelper.CheckValue(dicParam, sKeys, sItem);
            if (strResult.Length > 0)
            {
                throw new Exception(strResult);
            }
            // sKeys is passed to Update along with the whole dicParam. Every parameter named in
            // the SQL text for either branch appears in sKeys.
            iret = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, sKeys);

            // Zero affected rows means no row was written. In the update branch this happens when
            // CBANK_ID and UPDATE_CONTROL_ID do not match together. ConcurrencyException is thrown
            // for this case in both branches, inserts included.
            if (iret <= 0)
            {
                throw new ConcurrencyException("保存银行数据设置失败！");
            }
            else
            {
                // On success the result carries the flag "1" under MessageType.消息返回标记 and a user
                // message under MessageType.用户提醒信息.
                dtReturnMsg[MessageType.消息返回标记] = "1";
                dtReturnMsg[MessageType.用户提醒信息] = "保存银行数据设置成功！";
            }
            return dtReturnMsg;
        }

        /// <summary>
        ///银行新增
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public System.Collections.Generic.IDictionary<string, object> AddBank(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //返回值
            IDictionary<string, object> dtReturnMsg = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            int iret = 0;
            // Defaults IS_ENABLE to "1" in the same way as SaveBank's insert branch, writing into
            // the caller's dictionary.
            if (!dicParam.ContainsKey("IS_ENABLE"))
            {
                dicParam.Add("IS_ENABLE", "1");//默认可用
            }
            if (string.IsNullOrEmpty(((dicParam["IS_ENABLE"]) as string)))
            {
                dicParam["IS_ENABLE"] = "1";
            }
            string[] sKeys = null;
            string[] sItem = null;
            sbSql.Append(@"INSERT INTO T_VE_DB_CREDIT_BANK(
              CBANK_ID,/*贷款银行ID*/
              CBANK_FULL_NAME,/*贷款银行全称*/
              CBANK_SHORT_NAME,/*贷款银行简称*/");
            // Phone handling matches SaveBank: the column and the value are added together, giving
            // 8 columns and 8 values with a phone and 7 of each without.
            if (dicParam.ContainsKey("CBANK_PHONE") && !string.IsNullOrEmpty(dicParam["CBANK_PHONE"].ToString()))
            {
                sbSql.Append(@"CBANK_PHONE,/*贷款银行电话 */");
            }
            sbSql.Append(@"DLR_ID,/*专营店ID*/
              CREATOR,/*创建人*/
              MODIFIER,/*最后更新人员*/
              IS_ENABLE/*是否可用*/
              )VALUES(
              SYS_GUID(),
              @CBANK_FULL_NAME,
              @CBANK_SHORT_NAME,");
            if (dicParam.ContainsKey("CBANK_PHONE") && !string.IsNullOrEmpty(dicParam["CBANK_PHONE"].ToString()))
            {
                // Neither array contains CBANK_ID or UPDATE_CONTROL_ID. The key comes from
                // SYS_GUID(), and a new row has no control value to match.
                sKeys = new string[] { "CBANK_PHONE"
                    ,"CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};
                sItem = new string[] { "银行电话"
                    ,"贷款银行全称"
                    ,"贷款银行简称"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
                sbSql.Append(@"@CBANK_PHONE,");
            }
            else {
                sKeys = new string[] { "CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};
                sItem = new string[] { "贷款银行全称"
                    ,"贷款银行简称"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
            }
            sbSql.Append(@"@DLR_ID,
              @USER_ID,
              @USER_ID,
              @IS_ENABLE)");
            //前台数据检验
            string strResult = "";
            strResult = DCapRuleHelper.CheckValue(dicParam, sKeys, sItem);
            if (strResult.Length > 0)
            {
                throw new Exception(strResult);
            }
            // Update returns a count. Any count not above zero is reported as
            // ConcurrencyException, even though an insert has no version condition.
            iret = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, sKeys);

            if (iret <= 0)
            {
                throw new ConcurrencyException("新增银行数据设置失败！");
            }
            else
            {
                dtReturnMsg[MessageType.消息返回标记] = "1";
                dtReturnMsg[MessageType.用户提醒信息] = "新增银行数据设置成功！";                
            }
            return dtReturnMsg;
        }

        /// <summary>
        ///银行修改
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public System.Collections.Generic.IDictionary<string, object> UpdateBank(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //返回值
            IDictionary<string, object> dtReturnMsg = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            int iret = 0;
            string[] sKeys = null;
            string[] sItem = null;
            // Builds the same statement as SaveBank's update branch, but without testing for
            // UPDATE_CONTROL_ID first. That value and CBANK_ID reach CheckValue below as the first
            // two keys.
            sbSql.Append(@"UPDATE T_VE_DB_CREDIT_BANK SET
                    CBANK_FULL_NAME=@CBANK_FULL_NAME,
                    CBANK_SHORT_NAME=@CBANK_SHORT_NAME,");
            // Without a phone, CBANK_PHONE is neither set nor listed in the arrays, so the stored
            // phone stays as it was.
            if (dicParam.ContainsKey("CBANK_PHONE") && !string.IsNullOrEmpty(dicParam["CBANK_PHONE"].ToString()))
            {
                sbSql.Append(@"CBANK_PHONE=@CBANK_PHONE,");
                sKeys = new string[] { "UPDATE_CONTROL_ID"
                    ,"CBANK_ID"
                    ,"CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"CBANK_PHONE"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};

                sItem = new string[] {"并发控制字段"
                    ,"贷款银行ID"
                    ,"贷款银行全称"
                    ,"贷款银行简称"
                    ,"贷款银行电话"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
            }
            else
            {
                sKeys = new string[] { "UPDATE_CONTROL_ID"
                    ,"CBANK_ID"
                    ,"CBANK_FULL_NAME"
                    ,"CBANK_SHORT_NAME"
                    ,"DLR_ID"
                    ,"USER_ID"
                    ,"IS_ENABLE"};
                sItem = new string[] {"并发控制字段"
                    ,"贷款银行ID"
                    ,"贷款银行全称"
                    ,"贷款银行简称"
                    ,"专营店ID"
                    ,"创建人"
                    ,"是否可用"};
            }
            sbSql.Append(@"DLR_ID=@DLR_ID,
                    MODIFIER=@USER_ID,
                    IS_ENABLE=@IS_ENABLE,
                    UPDATE_CONTROL_ID=DEFAULT,
                    LAST_UPDATED_DATE=DEFAULT
                    WHERE CBANK_ID=@CBANK_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            //前台数据检验
            string strResult = "";
            // Validation failures are thrown before the UPDATE runs, so the row is left unchanged.
            strResult = DCapRuleHelper.CheckValue(dicParam, sKeys, sItem);
            if (strResult.Length > 0)
            {
                throw new Exception(strResult);
            }
            iret = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, sKeys);

            // A count of zero means CBANK_ID and UPDATE_CONTROL_ID no longer match together, for
            // example after another save has reset the control column through DEFAULT.
            if (iret <= 0)
            {
                throw new ConcurrencyException("更新银行数据设置失败！");
            }
            else
            {
                dtReturnMsg[MessageType.消息返回标记] = "1";
                dtReturnMsg[MessageType.用户提醒信息] = "更新银行数据设置成功！";
            }
            return dtReturnMsg;
        }

        /// <summary>
        ///银行删除
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public System.Collections.Generic.IDictionary<string, object> DeleteBank(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //返回值
            IDictionary<string, object> dtReturnMsg = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            int iret = 0;
            // A delete needs only the row id and the control value, and both are checked before
            // any SQL is built.
            string[] sKeys = new string[] { "UPDATE_CONTROL_ID"
                    ,"CBANK_ID"};
            string[] sItem = new string[] {"并发控制字段"
                    ,"贷款银行ID"};
            //前台数据检验
            string strResult = "";
            strResult = DCapRuleHelper.CheckValue(dicParam, sKeys, sItem);
            if (strResult.Length > 0)
            {
                throw new Exception(strResult);
            }
            // The UPDATE_CONTROL_ID condition means a row saved again since it was read is not
            // deleted.
            sbSql.Append(@"DELETE T_VE_DB_CREDIT_BANK 
                    WHERE CBANK_ID=@CBANK_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            iret = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, sKeys);

            // Zero deleted rows raises ConcurrencyException, whether the row is already gone or
            // its control value has changed.
            if (iret <= 0)
            {
                throw new ConcurrencyException("删除银行数据设置失败！");
            }
            else
            {
                dtReturnMsg[MessageType.消息返回标记] = "1";
                dtReturnMsg[MessageType.用户提醒信息] = "删除银行数据设置成功！";
            }
            return dtReturnMsg;
        }
        #endregion
    }
}
