/*
 * Reads and writes the voucher financial-subject configuration rows in T_FI_DB_VOUCHER_SUBJECT. It
 * also reads related lookup tables for voucher columns, cash-flow items and account subjects, and
 * most methods work through SqlQueryParser. Each method takes a transaction and a string-keyed
 * parameter dictionary. The query methods add a WHERE condition only for filter keys the caller
 * supplies and return the resulting DataTable under "DT_RESULT"; the add, update and delete
 * methods bind a fixed list of keys and return a success flag with a message. Update and delete
 * match on both VOUCHER_SUBJECT_ID and UPDATE_CONTROL_ID, so a caller first reads a row to obtain
 * its current control value, and any write that touches no row raises ConcurrencyException.
 * Subject initialisation is handed to a stored procedure, and an expression check lets the
 * database evaluate a filtered arithmetic string.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.DataAccess.Vehicle.CapRule;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Instances keep no fields. Every call builds its own parser, SQL text and result dictionary,
    /// so one instance can serve any sequence of calls, and no call depends on an earlier one.
    /// </summary>
    public class DFinanceSubject
    {
        public DFinanceSubject()
        {
        }
        /// <summary>
        /// 查询指定单据的财务科目配置
        /// </summary> 
        public IDictionary<string, object> QueryFinanceSubjectConfiguration(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // Collects only the filter values actually used, so the bound parameters line up with
            // the conditions appended below.
            IDictionary<string, string> dicParamPara = new Dictionary<string, string>();
            DataTable dt = null;

            SqlQueryParser pa = new SqlQueryParser();

            // LAST_UPDATED_DATE is converted by TO_CHAR to a year-month-day string, so its time of
            // day is dropped, while CREATED_DATE keeps its native type. UPDATE_CONTROL_ID is
            // returned so that a later update or delete can pass it back unchanged.
            pa.Sql(@"SELECT
                        S.VOUCHER_SUBJECT_ID  /*VOUCHER_SUBJECT_ID*/,
                        S.CERTIFICATE_TYPE  /*凭证类型*/,
                        S.SUBJECT_DIRE  /*科目方向*/,
                        S.SUMMARY_ASSEMBLE  /*摘要组合*/,
                        S.SUMMARY_ASSEMBLE_CODE  /*摘要组合编码*/,
                        S.SUBJECT_CODE  /*科目编码*/,
                        S.SUBJECT_NAME  /*科目名称*/,
                        S.AMOUNT_CONFIG  /*金额配置*/,
                        S.CHECK_TYPE_CODE  /*核算类型*/,
                        S.DEPT_AIDE_CHECK  /*部门辅助核算*/,
                        S.EMP_AIDE_CHECK  /*个人辅助核算*/,
                        S.CUST_AIDE_CHECK  /*客户辅助核算*/,
                        S.SUPPLY_AIDE_CHECK  /*供应商辅助核算*/,
                        S.BUSINESS_ADIT_CHECK  /*业务员辅助核算*/,
                        S.ITEM_ADIT_CHECK  /*项目辅助核算*/,
                        S.JOUR_ITEM_1  /*分录自由项1*/,
                        S.JOUR_ITEM_2  /*分录自由项2*/,
                        S.JOUR_ITEM_3  /*分录自由项3*/,
                        S.JOUR_ITEM_4  /*分录自由项4*/,
                        S.JOUR_ITEM_5  /*分录自由项5*/,
                        S.JOUR_ITEM_6  /*分录自由项6*/,
                        S.JOUR_ITEM_7  /*分录自由项7*/,
                        S.JOUR_ITEM_8  /*分录自由项8*/,
                        S.JOUR_ITEM_9  /*分录自由项9*/,
                        S.JOUR_ITEM_10  /*分录自由项10*/,
                        S.JOUR_ITEM_11  /*分录自由项11*/,
                        S.JOUR_ITEM_12  /*分录自由项12*/,
                        S.JOUR_ITEM_13  /*分录自由项13*/,
                        S.JOUR_ITEM_14  /*分录自由项14*/,
                        S.JOUR_ITEM_15  /*分录自由项15*/,
                        S.JOUR_ITEM_16  /*分录自由项16*/,
                        S.IS_ENABLE  /*是否可用*/,
                        S.CREATED_DATE  /*创建时间*/,
                        S.CREATOR  /*创建人*/,
                        TO_CHAR(S.LAST_UPDATED_DATE,'YYYY-MM-DD') LAST_UPDATED_DATE  /*最后更新时间*/,
                        S.MODIFIER  /*最后更新人*/,
                        S.DLR_ID  /*网点编码*/ ,
                        S.BILL_TYPE,/*单据类型*/S.PAY_TYPE,/*支付类型*/
                        S.UPDATE_CONTROL_ID/*并发控制字段*/
                        FROM T_FI_DB_VOUCHER_SUBJECT S /*M09_凭证财务科目设置信息*/
                        WHERE 1=1 
                        -- xyz 249604 查询出所有的  AND S.IS_ENABLE='1' /*是否可用*/
                        ");

            // A key counts only when it is present and its value's text is non-empty. A present
            // key holding null throws on ToString rather than being skipped. For example, DLR_ID
            // set to an empty string adds no dealer condition, and rows of all dealers come back.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                pa.Sql("DLR_ID", "AND S.DLR_ID=@DLR_ID");
                dicParamPara.Add("DLR_ID", dicParam["DLR_ID"].ToString());
            }
            if (dicParam.ContainsKey("CERTIFICATE_TYPE") && !string.IsNullOrEmpty(dicParam["CERTIFICATE_TYPE"].ToString()))
            {
                pa.Sql("CERTIFICATE_TYPE", "AND S.CERTIFICATE_TYPE=@CERTIFICATE_TYPE");
                dicParamPara.Add("CERTIFICATE_TYPE", dicParam["CERTIFICATE_TYPE"].ToString());
            }
            if (dicParam.ContainsKey("SUBJECT_DIRE") && !string.IsNullOrEmpty(dicParam["SUBJECT_DIRE"].ToString()))
            {
                pa.Sql("SUBJECT_DIRE", "AND S.SUBJECT_DIRE=@SUBJECT_DIRE");
                dicParamPara.Add("SUBJECT_DIRE", dicParam["SUBJECT_DIRE"].ToString());
            }
            if (dicParam.ContainsKey("SUMMARY_ASSEMBLE") && !string.IsNullOrEmpty(dicParam["SUMMARY_ASSEMBLE"].ToString()))
            {
                pa.Sql("SUMMARY_ASSEMBLE", "AND S.SUMMARY_ASSEMBLE=@SUMMARY_ASSEMBLE");
                dicParamPara.Add("SUMMARY_ASSEMBLE", dicParam["SUMMARY_ASSEMBLE"].ToString());
            }
            if (dicParam.ContainsKey("SUMMARY_ASSEMBLE_CODE") && !string.IsNullOrEmpty(dicParam["SUMMARY_ASSEMBLE_CODE"].ToString()))
            {
                pa.Sql("SUMMARY_ASSEMBLE_CODE", "AND S.SUMMARY_ASSEMBLE_CODE=@SUMMARY_ASSEMBLE_CODE");
                dicParamPara.Add("SUMMARY_ASSEMBLE_CODE", dicParam["SUMMARY_ASSEMBLE_CODE"].ToString());
            }
            if (dicParam.ContainsKey("SUBJECT_CODE") && !string.IsNullOrEmpty(dicParam["SUBJECT_CODE"].ToString()))
            {
                pa.Sql("SUBJECT_CODE", "AND S.SUBJECT_CODE=@SUBJECT_CODE");
                dicParamPara.Add("SUBJECT_CODE", dicParam["SUBJECT_CODE"].ToString());
            }
            if (dicParam.ContainsKey("SUBJECT_NAME") && !string.IsNullOrEmpty(dicParam["SUBJECT_NAME"].ToString()))
            {
                pa.Sql("SUBJECT_NAME", "AND S.SUBJECT_NAME=@SUBJECT_NAME");
                dicParamPara.Add("SUBJECT_NAME", dicParam["SUBJECT_NAME"].ToString());
            }
            if (dicParam.ContainsKey("AMOUNT_CONFIG") && !string.IsNullOrEmpty(dicParam["AMOUNT_CONFIG"].ToString()))
            {
                pa.Sql("AMOUNT_CONFIG", "AND S.AMOUNT_CONFIG=@AMOUNT_CONFIG");
                dicParamPara.Add("AMOUNT_CONFIG", dicParam["AMOUNT_CONFIG"].ToString());
            }

            if (dicParam.ContainsKey("CHECK_TYPE_CODE ") && !string.IsNullOrEmpty(dicParam["CHECK_TYPE_CODE "].ToString()))
            {
                pa.Sql("CHECK_TYPE_CODE ", "AND S.CHECK_TYPE_CODE =@CHECK_TYPE_CODE  ");
                dicParamPara.Add("CHECK_TYPE_CODE ", dicParam["CHECK_TYPE_CODE "].ToString());
            }
            if (dicParam.ContainsKey("DEPT_AIDE_CHECK ") && !string.IsNullOrEmpty(dicParam["DEPT_AIDE_CHECK "].ToString()))
            {
                pa.Sql("DEPT_AIDE_CHECK ", "AND S.DEPT_AIDE_CHECK =@DEPT_AIDE_CHECK");
                dicParamPara.Add("DEPT_AIDE_CHECK ", dicParam["DEPT_AIDE_CHECK "].ToString());
            }
            if (dicParam.ContainsKey("EMP_AIDE_CHECK ") && !string.IsNullOrEmpty(dicParam["EMP_AIDE_CHECK "].ToString()))
            {
                pa.Sql("EMP_AIDE_CHECK ", "AND S.EMP_AIDE_CHECK =@EMP_AIDE_CHECK  ");
                dicParamPara.Add("EMP_AIDE_CHECK ", dicParam["EMP_AIDE_CHECK "].ToString());
            }




            // Runs the assembled statement in the caller's transaction, binding only the filter
            // values collected above.
            dt = pa.Query(dicParamPara, tran);

            // Callers read the table from the DT_RESULT key, which is the only entry placed in the
            // result.
            dicResult.Add("DT_RESULT", dt);

            return dicResult;
        }
        /// <summary>
        /// 新增一条指定单据的财务科目配置
        /// </summary>
        public IDictionary<string, object> AddFinanceSubjectConfiguration(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // Inserts one configuration row. Optional text columns that are missing or empty are
            // first written into dicParam as defaults so that every bound key has a value, and
            // then the row is inserted with an ID generated by the database.
            StringBuilder sb = new StringBuilder();
            //返回影响行数
            int row = 0;
            //设置默认的值
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"].ToString()))
            {
                // IS_ENABLE defaults to "1", so a new row is enabled unless the caller sends some
                // other non-empty value. This default and the blank ones below are written into
                // the caller's own dictionary, so the caller sees the added keys after the call
                // returns.
                dicParam["IS_ENABLE"] = "1";
            }

            // Each free item, the amount configuration and each auxiliary check flag becomes an
            // empty string when missing or empty, so a caller may leave them out.
            // CERTIFICATE_TYPE, SUBJECT_DIRE, SUMMARY_ASSEMBLE, SUMMARY_ASSEMBLE_CODE,
            // SUBJECT_CODE, SUBJECT_NAME, CHECK_TYPE_CODE, DLR_ID, BILL_TYPE, PAY_TYPE and USER_ID
            // get no default and are passed exactly as the caller gives them.
            if (!dicParam.ContainsKey("JOUR_ITEM_1") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_1"].ToString()))
            {
                dicParam["JOUR_ITEM_1"] = "";
            }

            if (!dicParam.ContainsKey("JOUR_ITEM_2") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_2"].ToString()))
            {
                dicParam["JOUR_ITEM_2"] = "";
            }

            if (!dicParam.ContainsKey("JOUR_ITEM_3") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_3"].ToString()))
            {
                dicParam["JOUR_ITEM_3"] = "";
            }

            if (!dicParam.ContainsKey("JOUR_ITEM_4") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_4"].ToString()))
            {
                dicParam["JOUR_ITEM_4"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_5") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_5"].ToString()))
            {
                dicParam["JOUR_ITEM_5"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_6") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_6"].ToString()))
            {
                dicParam["JOUR_ITEM_6"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_7") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_7"].ToString()))
            {
                dicParam["JOUR_ITEM_7"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_8") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_8"].ToString()))
            {
                dicParam["JOUR_ITEM_8"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_9") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_9"].ToString()))
            {
                dicParam["JOUR_ITEM_9"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_10") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_10"].ToString()))
            {
                dicParam["JOUR_ITEM_10"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_11") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_11"].ToString()))
            {
                dicParam["JOUR_ITEM_11"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_12") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_12"].ToString()))
            {
                dicParam["JOUR_ITEM_12"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_13") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_13"].ToString()))
            {
                dicParam["JOUR_ITEM_13"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_14") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_14"].ToString()))
            {
                dicParam["JOUR_ITEM_14"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_15") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_15"].ToString()))
            {
                dicParam["JOUR_ITEM_15"] = "";
            }
            if (!dicParam.ContainsKey("JOUR_ITEM_16") || string.IsNullOrEmpty(dicParam["JOUR_ITEM_16"].ToString()))
            {
                dicParam["JOUR_ITEM_16"] = "";
            }
            if (!dicParam.ContainsKey("AMOUNT_CONFIG") || string.IsNullOrEmpty(dicParam["AMOUNT_CONFIG"].ToString()))
            {
                dicParam["AMOUNT_CONFIG"] = "";
            }
            if (!dicParam.ContainsKey("DEPT_AIDE_CHECK") || string.IsNullOrEmpty(dicParam["DEPT_AIDE_CHECK"].ToString()))
            {
                dicParam["DEPT_AIDE_CHECK"] = "";
            }
            if (!dicParam.ContainsKey("EMP_AIDE_CHECK") || string.IsNullOrEmpty(dicParam["EMP_AIDE_CHECK"].ToString()))
            {
                dicParam["EMP_AIDE_CHECK"] = "";
            }
            if (!dicParam.ContainsKey("CUST_AIDE_CHECK") || string.IsNullOrEmpty(dicParam["CUST_AIDE_CHECK"].ToString()))
            {
                dicParam["CUST_AIDE_CHECK"] = "";
            }
            if (!dicParam.ContainsKey("SUPPLY_AIDE_CHECK") || string.IsNullOrEmpty(dicParam["SUPPLY_AIDE_CHECK"].ToString()))
            {
                dicParam["SUPPLY_AIDE_CHECK"] = "";
            }
            if (!dicParam.ContainsKey("ITEM_ADIT_CHECK") || string.IsNullOrEmpty(dicParam["ITEM_ADIT_CHECK"].ToString()))
            {
                dicParam["ITEM_ADIT_CHECK"] = "";
            }
            if (!dicParam.ContainsKey("BUSINESS_ADIT_CHECK") || string.IsNullOrEmpty(dicParam["BUSINESS_ADIT_CHECK"].ToString()))
            {
                dicParam["BUSINESS_ADIT_CHECK"] = "";
            }

            // VOUCHER_SUBJECT_ID comes from SYS_GUID() in the database, so the caller supplies no
            // ID and this method does not hand the new one back. CREATOR and MODIFIER both take
            // @USER_ID. UPDATE_CONTROL_ID, CREATED_DATE and LAST_UPDATED_DATE are not listed, so
            // their values on the new row come from the table itself.
            sb.Append(@"INSERT INTO T_FI_DB_VOUCHER_SUBJECT  /*M09_凭证财务科目设置信息*/ 
                        (
                        VOUCHER_SUBJECT_ID,
                        CERTIFICATE_TYPE,
                        SUBJECT_DIRE,
                        SUMMARY_ASSEMBLE,
                        SUMMARY_ASSEMBLE_CODE,
                        SUBJECT_CODE,
                        SUBJECT_NAME,
                        AMOUNT_CONFIG,
                        CHECK_TYPE_CODE,
                        DEPT_AIDE_CHECK,
                        EMP_AIDE_CHECK,
                        CUST_AIDE_CHECK,
                        SUPPLY_AIDE_CHECK,
                        BUSINESS_ADIT_CHECK,
                        ITEM_ADIT_CHECK,
                        JOUR_ITEM_1,
                        JOUR_ITEM_2,
                        JOUR_ITEM_3,
                        JOUR_ITEM_4,
                        JOUR_ITEM_5,
                        JOUR_ITEM_6,
                        JOUR_ITEM_7,
                        JOUR_ITEM_8,
                        JOUR_ITEM_9,
                        JOUR_ITEM_10,
                        JOUR_ITEM_11,
                        JOUR_ITEM_12,
                        JOUR_ITEM_13,
                        JOUR_ITEM_14,
                        JOUR_ITEM_15,
                        JOUR_ITEM_16,
                        IS_ENABLE,
                        CREATOR,
                        MODIFIER,
                        DLR_ID,BILL_TYPE,PAY_TYPE 
                        )VALUES(
                        SYS_GUID(),
                        @CERTIFICATE_TYPE,
                        @SUBJECT_DIRE,
                        @SUMMARY_ASSEMBLE,
                        @SUMMARY_ASSEMBLE_CODE,
                        @SUBJECT_CODE,
                        @SUBJECT_NAME,
                        @AMOUNT_CONFIG,
                        @CHECK_TYPE_CODE,
                        @DEPT_AIDE_CHECK,
                        @EMP_AIDE_CHECK,
                        @CUST_AIDE_CHECK,
                        @SUPPLY_AIDE_CHECK,
                        @BUSINESS_ADIT_CHECK,
                        @ITEM_ADIT_CHECK,
                        @JOUR_ITEM_1,
                        @JOUR_ITEM_2,
                        @JOUR_ITEM_3,
                        @JOUR_ITEM_4,
                        @JOUR_ITEM_5,
                        @JOUR_ITEM_6,
                        @JOUR_ITEM_7,
                        @JOUR_ITEM_8,
                        @JOUR_ITEM_9,
                        @JOUR_ITEM_10,
                        @JOUR_ITEM_11,
                        @JOUR_ITEM_12,
                        @JOUR_ITEM_13,
                        @JOUR_ITEM_14,
                        @JOUR_ITEM_15,
                        @JOUR_ITEM_16,
                        @IS_ENABLE,
                        @USER_ID,
                        @USER_ID,
                        @DLR_ID,@BILL_TYPE,@PAY_TYPE 
                        )");

            //执行Sql


            string[] colName = new string[] { "CERTIFICATE_TYPE", "BILL_TYPE","SUBJECT_DIRE", "SUMMARY_ASSEMBLE", "SUMMARY_ASSEMBLE_CODE",
                "SUBJECT_CODE", "SUBJECT_NAME", "AMOUNT_CONFIG", "CHECK_TYPE_CODE", "DEPT_AIDE_CHECK",
                "EMP_AIDE_CHECK", "CUST_AIDE_CHECK", "SUPPLY_AIDE_CHECK", "BUSINESS_ADIT_CHECK", "ITEM_ADIT_CHECK",
                "JOUR_ITEM_1", "JOUR_ITEM_2", "JOUR_ITEM_3", "JOUR_ITEM_4", "JOUR_ITEM_5", "JOUR_ITEM_6", "JOUR_ITEM_7",
                "JOUR_ITEM_8", "JOUR_ITEM_9", "JOUR_ITEM_10", "JOUR_ITEM_11", "JOUR_ITEM_12", "JOUR_ITEM_13", "JOUR_ITEM_14",
                "JOUR_ITEM_15", "JOUR_ITEM_16", "IS_ENABLE","USER_ID" , "DLR_ID" ,"PAY_TYPE" };

            // colName names the 35 dictionary keys handed to the statement, one for each distinct
            // placeholder. USER_ID appears once in the list even though it fills both CREATOR and
            // MODIFIER.
            row = SqlQueryParser.Update(sb.ToString(), dicParam, tran, colName);

            //判断是否成功执行
            if (!(row > 0))
            {
                // An insert that affects no row is reported with the same exception type that
                // update and delete use for a stale row, so callers can catch one type for all
                // three writes.
                throw new ConcurrencyException("新增一条指定单据的财务科目配置失败！");
            }
            // The result holds only the success flag "1" and a user message; no ID or table is
            // returned.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增一条指定单据的财务科目配置成功！";

            return dicResult;
        }
        /// <summary>
        /// 更新一条指定单据的财务科目配置
        /// </summary>
        public IDictionary<string, object> UpdateFinanceSubjectConfiguration(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // Overwrites every editable column of the one row identified by VOUCHER_SUBJECT_ID
            // together with its current UPDATE_CONTROL_ID. Unlike the add method, this method
            // fills in no blank defaults, so every key listed below is passed exactly as the
            // caller gives it.
            StringBuilder sb = new StringBuilder();
            //返回影响行数
            int row = 0;

            // UPDATE_CONTROL_ID and LAST_UPDATED_DATE are set from their column defaults rather
            // than from bound values. CREATOR is left as it was, and only MODIFIER takes the
            // caller's USER_ID. Because the WHERE clause requires the caller's control value, a
            // row whose control value has changed since it was read is not updated.
            sb.Append(@"UPDATE T_FI_DB_VOUCHER_SUBJECT  SET
                        CERTIFICATE_TYPE=@CERTIFICATE_TYPE,
                        SUBJECT_DIRE=@SUBJECT_DIRE,
                        SUMMARY_ASSEMBLE=@SUMMARY_ASSEMBLE,
                        SUMMARY_ASSEMBLE_CODE=@SUMMARY_ASSEMBLE_CODE,
                        SUBJECT_CODE=@SUBJECT_CODE,
                        SUBJECT_NAME=@SUBJECT_NAME,
                        AMOUNT_CONFIG=@AMOUNT_CONFIG,
                        CHECK_TYPE_CODE=@CHECK_TYPE_CODE,
                        DEPT_AIDE_CHECK=@DEPT_AIDE_CHECK,
                        EMP_AIDE_CHECK=@EMP_AIDE_CHECK,
                        CUST_AIDE_CHECK=@CUST_AIDE_CHECK,
                        SUPPLY_AIDE_CHECK=@SUPPLY_AIDE_CHECK,
                        BUSINESS_ADIT_CHECK=@BUSINESS_ADIT_CHECK,
                        ITEM_ADIT_CHECK=@ITEM_ADIT_CHECK,
                        JOUR_ITEM_1=@JOUR_ITEM_1,
                        JOUR_ITEM_2=@JOUR_ITEM_2,
                        JOUR_ITEM_3=@JOUR_ITEM_3,
                        JOUR_ITEM_4=@JOUR_ITEM_4,
                        JOUR_ITEM_5=@JOUR_ITEM_5,
                        JOUR_ITEM_6=@JOUR_ITEM_6,
                        JOUR_ITEM_7=@JOUR_ITEM_7,
                        JOUR_ITEM_8=@JOUR_ITEM_8,
                        JOUR_ITEM_9=@JOUR_ITEM_9,
                        JOUR_ITEM_10=@JOUR_ITEM_10,
                        JOUR_ITEM_11=@JOUR_ITEM_11,
                        JOUR_ITEM_12=@JOUR_ITEM_12,
                        JOUR_ITEM_13=@JOUR_ITEM_13,
                        JOUR_ITEM_14=@JOUR_ITEM_14,
                        JOUR_ITEM_15=@JOUR_ITEM_15,
                        JOUR_ITEM_16=@JOUR_ITEM_16,
                        IS_ENABLE=@IS_ENABLE,
                        UPDATE_CONTROL_ID=DEFAULT,
                        LAST_UPDATED_DATE=DEFAULT,
                        MODIFIER=@USER_ID,
                        DLR_ID=@DLR_ID,
                        BILL_TYPE=@BILL_TYPE,
                        PAY_TYPE=@PAY_TYPE
                        WHERE VOUCHER_SUBJECT_ID=@VOUCHER_SUBJECT_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                        ");

            //执行Sql

            string[] colName = new string[] { 
                "VOUCHER_SUBJECT_ID",
                "CERTIFICATE_TYPE", "SUBJECT_DIRE", "SUMMARY_ASSEMBLE", "SUMMARY_ASSEMBLE_CODE",
                "SUBJECT_CODE", "SUBJECT_NAME", "AMOUNT_CONFIG", "CHECK_TYPE_CODE", "DEPT_AIDE_CHECK",
                "EMP_AIDE_CHECK", "CUST_AIDE_CHECK", "SUPPLY_AIDE_CHECK", "BUSINESS_ADIT_CHECK", "ITEM_ADIT_CHECK",
                "JOUR_ITEM_1", "JOUR_ITEM_2", "JOUR_ITEM_3", "JOUR_ITEM_4", "JOUR_ITEM_5", "JOUR_ITEM_6", "JOUR_ITEM_7",
                "JOUR_ITEM_8", "JOUR_ITEM_9", "JOUR_ITEM_10", "JOUR_ITEM_11", "JOUR_ITEM_12", "JOUR_ITEM_13", "JOUR_ITEM_14",
                "JOUR_ITEM_15", "JOUR_ITEM_16", "IS_ENABLE","USER_ID", "DLR_ID" , "BILL_TYPE", "PAY_TYPE", "UPDATE_CONTROL_ID" };

            // colName names 37 keys: the 35 values of the SET list plus the row ID and the control
            // value matched by the WHERE clause.
            row = SqlQueryParser.Update(sb.ToString(), dicParam, tran, colName);

            //判断是否成功执行
            if (!(row > 0))
            {
                // Zero rows means either that no row has this ID or that its control value no
                // longer matches, for example because another user saved the row first. Both cases
                // end here with the same exception.
                throw new ConcurrencyException("更新一条指定单据的财务科目配置失败！");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "更新一条指定单据的财务科目配置成功！";

            return dicResult;
        }
        /// <summary>
        /// 删除一条指定单据的财务科目配置
        /// </summary>
        public IDictionary<string, object> DeleteAddFinanceSubjectConfiguration(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // Deletes one configuration row, matched again on both its ID and its control value,
            // after checking that both keys are supplied.
            StringBuilder sb = new StringBuilder();
            //返回影响行数
            int row = 0;

            //验证必要参数
            string[] col = { "VOUCHER_SUBJECT_ID", "UPDATE_CONTROL_ID" };
            // The display names pair with col by position and are used only to build the
            // validation text.
            string[] colAlias = { "ID", "更新控制ID" };
            // Any non-empty text returned by CheckValue is thrown as a plain Exception before any
            // SQL runs, so no statement reaches the database in that case.
            string str = DCapRuleHelper.CheckValue(dicParam, col, colAlias);
            if (str.Length > 0)
            {
                throw new Exception(str);
            }

            // The same col array serves as the bind list, so only the ID and the control value are
            // passed to the statement.
            sb.Append(@"DELETE T_FI_DB_VOUCHER_SUBJECT   
                        WHERE
                        VOUCHER_SUBJECT_ID=@VOUCHER_SUBJECT_ID
                        AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                        ");

            //执行Sql
            row = SqlQueryParser.Update(sb.ToString(), dicParam, tran, col);

            //判断是否成功执行
            if (!(row > 0))
            {
                // A stale control value and an ID that no longer exists both affect zero rows and
                // end here.
                throw new ConcurrencyException("删除单据的一条财务科目配置失败！");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "删除单据的一条财务科目配置成功！";

            return dicResult;
        }
        /// <summary>
        /// 初始化购销科目
        /// </summary>  
        public IDictionary<string, object> InitFinanceSubject(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, string> dicParamPara = new Dictionary<string, string>();
            DataTable dt = null;

            SqlQueryParser pa = new SqlQueryParser();

            // The string names the procedure P_FI_INIT_VOUCHER_SUBJECT and describes its two
            // VARCHAR2 input parameters, SUBJECT_TYPE and DLR_ID, followed by executeNonQuery. obj
            // supplies their values in the same order.
            string strName = @"P_FI_INIT_VOUCHER_SUBJECT-SUBJECT_TYPE:VARCHAR2:INPUT:36,
                                                                   DLR_ID:VARCHAR2:INPUT:36:1024-executeNonQuery";
            // The caller's CERTIFICATE_TYPE is passed as the procedure's SUBJECT_TYPE. Both keys
            // must be present with non-null values, because the indexer and ToString run here
            // without a guard.
            string[] obj = new string[] { dicParam["CERTIFICATE_TYPE"].ToString(), dicParam["DLR_ID"].ToString() };
            // tran is not passed to this call; it receives the UNIQUE_FLAG value and null instead.
            // The cast requires the returned object to be a Dictionary<string, object> and throws
            // InvalidCastException if it is anything else.
            dicResult = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strName, obj, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            // DT_RESULT is added with a null table so that callers reading that key find it
            // present. Add throws if the procedure result already contains DT_RESULT.
            dicResult.Add("DT_RESULT", dt);
            return dicResult;
        }
        /// <summary>
        /// 根据条件查询财务科目配置信息
        /// </summary> 
        public IDictionary<string, object> QueryVoucherConfigSubject(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, Object> dicParamPara = new Dictionary<string, Object>();
            DataTable dt = null;

            SqlQueryParser pa = new SqlQueryParser();

            // Reads only enabled voucher column configuration rows. The aliases rename
            // VOUCHER_COLUMN_CODE, VOUCHER_COLUMN_NAME and IS_OTHER_FLAG to COLUMN_CODE,
            // COLUMN_NAME and IS_OTHER_SANCTION, and callers read the table by those names.
            pa.Sql(@"SELECT 
                VOUCHER_CONFIG_ID /*财务科目配置ID*/,
                VOUCHER_TYPE_ID /*科目类别ID*/,
                VOUCHER_COLUMN_CODE as COLUMN_CODE /*列编码*/,
                VOUCHER_COLUMN_NAME as COLUMN_NAME /*列名称*/,
                IS_SUMMARY_CONFIG /*摘要配置标识*/,
                IS_PRICE_CONFIG /*金额配置标识*/,
                IS_DEPART_SANCTION /*部门辅助核算标识*/,
                IS_PERSON_SANCTION /*个人辅助核算标识*/,
                IS_CUSTOMER_SANCTION /*客户辅助核算标识*/,
                IS_SUPPLY_SANCTION /*供应商辅助核算标识*/,
                IS_BUSINESS_SANCTION /*业务员辅助核算标识*/,
                IS_ITEM_SANCTION /*项目辅助核算标识*/,
                IS_OTHER_FLAG as IS_OTHER_SANCTION /*自定义标识*/,
                REMARK /*备注*/,
                DLR_ID /*专营店ID*/,
                LOOKUP_TYPE_CODE /*值列表类型编码*/,
                MODIFIER /*最后更新人员*/,
                IS_ENABLE /*是否可用*/,
                LENGTH(VOUCHER_COLUMN_CODE) COLNAME_LEN,/*列名称长度*/
                LENGTH(VOUCHER_COLUMN_CODE) COLCODE_LEN,/*列编码长度*/
                UPDATE_CONTROL_ID /*并发控制字段*/
                FROM T_FI_BU_VOUCHER_CONFIG
                WHERE 1=1 AND IS_ENABLE='1' 
            ");

            // Unlike the first query, these filters test only that the key exists, not that its
            // value is non-empty, and they read the value with as string. A present key whose
            // value is not a string, such as a boxed number, is therefore bound as null. The
            // caller's VOUCHER_TYPE key feeds the VOUCHER_TYPE_ID condition.
            if (dicParam.ContainsKey("VOUCHER_TYPE"))
            {
                pa.Sql("VOUCHER_TYPE_ID", "AND VOUCHER_TYPE_ID=@VOUCHER_TYPE_ID");
                dicParamPara.Add("VOUCHER_TYPE_ID", dicParam["VOUCHER_TYPE"] as string);
            }
            if (dicParam.ContainsKey("IS_SUMMARY_CONFIG"))
            {
                pa.Sql("IS_SUMMARY_CONFIG", "AND IS_SUMMARY_CONFIG=@IS_SUMMARY_CONFIG");
                dicParamPara.Add("IS_SUMMARY_CONFIG", dicParam["IS_SUMMARY_CONFIG"] as string);
            }
            if (dicParam.ContainsKey("IS_PRICE_CONFIG"))
            {
                pa.Sql("IS_PRICE_CONFIG", "AND IS_PRICE_CONFIG=@IS_PRICE_CONFIG");
                dicParamPara.Add("IS_PRICE_CONFIG", dicParam["IS_PRICE_CONFIG"] as string);
            }
            if (dicParam.ContainsKey("IS_DEPART_SANCTION"))
            {
                pa.Sql("IS_DEPART_SANCTION", "AND IS_DEPART_SANCTION=@IS_DEPART_SANCTION");
                dicParamPara.Add("IS_DEPART_SANCTION", dicParam["IS_DEPART_SANCTION"] as string);
            }
            if (dicParam.ContainsKey("IS_PERSON_SANCTION"))
            {
                pa.Sql("IS_PERSON_SANCTION", "AND IS_PERSON_SANCTION=@IS_PERSON_SANCTION");
                dicParamPara.Add("IS_PERSON_SANCTION", dicParam["IS_PERSON_SANCTION"] as string);
            }
            if (dicParam.ContainsKey("IS_CUSTOMER_SANCTION"))
            {
                pa.Sql("IS_CUSTOMER_SANCTION", "AND IS_CUSTOMER_SANCTION=@IS_CUSTOMER_SANCTION");
                dicParamPara.Add("IS_CUSTOMER_SANCTION", dicParam["IS_CUSTOMER_SANCTION"] as string);
            }
            if (dicParam.ContainsKey("IS_SUPPLY_SANCTION"))
            {
                pa.Sql("IS_SUPPLY_SANCTION", "AND IS_SUPPLY_SANCTION=@IS_SUPPLY_SANCTION");
                dicParamPara.Add("IS_SUPPLY_SANCTION", dicParam["IS_SUPPLY_SANCTION"] as string);
            }
            if (dicParam.ContainsKey("IS_BUSINESS_SANCTION"))
            {
                pa.Sql("IS_BUSINESS_SANCTION", "AND IS_BUSINESS_SANCTION=@IS_BUSINESS_SANCTION");
                dicParamPara.Add("IS_BUSINESS_SANCTION", dicParam["IS_BUSINESS_SANCTION"] as string);
            }
            if (dicParam.ContainsKey("IS_ITEM_SANCTION"))
            {
                pa.Sql("IS_ITEM_SANCTION", "AND IS_ITEM_SANCTION=@IS_ITEM_SANCTION");
                dicParamPara.Add("IS_ITEM_SANCTION", dicParam["IS_ITEM_SANCTION"] as string);
            }
            if (dicParam.ContainsKey("IS_OTHER_SANCTION"))
            {
                // Callers filter on the IS_OTHER_FLAG column by the name IS_OTHER_SANCTION, which
                // matches the alias used in the select list.
                pa.Sql("IS_OTHER_SANCTION", "AND IS_OTHER_FLAG=@IS_OTHER_SANCTION");
                dicParamPara.Add("IS_OTHER_SANCTION", dicParam["IS_OTHER_SANCTION"] as string);
            }

            // Executes the query in the caller's transaction with only the filters added above.
            dt = pa.Query(dicParamPara, tran);

            // As in the other queries, the table is the single DT_RESULT entry.
            dicResult.Add("DT_RESULT", dt);

            return dicResult;
        }
        /// <summary>
        /// 根据条件查询现金流量科目信息
        /// </summary> 
        public IDictionary<string, object> QueryCashFlowSubject(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, Object> dicParamPara = new Dictionary<string, Object>();
            DataTable dt = null;

            SqlQueryParser pa = new SqlQueryParser();

            // Reads only enabled cash-flow items. FLOWCODE_LEN and FLOWNAME_LEN are the lengths of
            // the parent code and parent name, for example 4 for a parent code of ABCD, and they
            // are null wherever the parent value is null.
            pa.Sql(@" SELECT 
                     CASH_FLOW_ID /*现金流量ID*/,
                     CASH_FLOW_CODE /*现金流量编码*/,
                     CASH_FLOW_NAME /*现金流量名称*/,
                     PARENT_FLOW_CODE /*现金流量父级编码*/,
                     PARENT_FLOW_NAME /*现金流量父级名称*/,
                     DLR_ID /*专营店ID*/,
                     MODIFIER /*最后更新人员*/,
                     IS_ENABLE /*是否可用*/,
                     LENGTH(PARENT_FLOW_CODE) FLOWCODE_LEN /*现金流量父级编码长度*/,
                     LENGTH(PARENT_FLOW_NAME) FLOWNAME_LEN /*现金流量父级名称长度*/,
                     UPDATE_CONTROL_ID /*并发控制字段*/
                 FROM T_FI_DB_CASH_FLOW
                 WHERE 1=1 AND IS_ENABLE='1'");

            // Like the first query's filters, these skip a key whose value has empty text and bind
            // the value's ToString result.
            if (dicParam.ContainsKey("CASH_FLOW_ID") && !string.IsNullOrEmpty(dicParam["CASH_FLOW_ID"].ToString()))
            {
                pa.Sql("CASH_FLOW_ID", " AND CASH_FLOW_ID=@CASH_FLOW_ID");
                dicParamPara.Add("CASH_FLOW_ID", (dicParam["CASH_FLOW_ID"].ToString()));
            }

            if (dicParam.ContainsKey("CASH_FLOW_CODE") && !string.IsNullOrEmpty(dicParam["CASH_FLOW_CODE"].ToString()))
            {
                pa.Sql("CASH_FLOW_CODE", " AND CASH_FLOW_CODE=@CASH_FLOW_CODE");
                dicParamPara.Add("CASH_FLOW_CODE", (dicParam["CASH_FLOW_CODE"].ToString()));
            }

            if (dicParam.ContainsKey("CASH_FLOW_NAME") && !string.IsNullOrEmpty(dicParam["CASH_FLOW_NAME"].ToString()))
            {
                pa.Sql("CASH_FLOW_NAME", " AND CASH_FLOW_NAME=@CASH_FLOW_NAME");
                dicParamPara.Add("CASH_FLOW_NAME", (dicParam["CASH_FLOW_NAME"].ToString()));
            }
            if (dicParam.ContainsKey("PARENT_FLOW_CODE") && !string.IsNullOrEmpty(dicParam["PARENT_FLOW_CODE"].ToString()))
            {
                pa.Sql("PARENT_FLOW_CODE", " AND PARENT_FLOW_CODE=@PARENT_FLOW_CODE");
                dicParamPara.Add("PARENT_FLOW_CODE", (dicParam["PARENT_FLOW_CODE"].ToString()));
            }


            if (dicParam.ContainsKey("PARENT_FLOW_NAME") && !string.IsNullOrEmpty(dicParam["PARENT_FLOW_NAME"].ToString()))
            {
                pa.Sql("PARENT_FLOW_NAME", " AND PARENT_FLOW_NAME=@PARENT_FLOW_NAME");
                dicParamPara.Add("PARENT_FLOW_NAME", (dicParam["PARENT_FLOW_NAME"].ToString()));
            }

            // The base query already requires IS_ENABLE='1', so this filter can only narrow the
            // result: a value of 1 changes nothing, and any other value returns no rows.
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"].ToString()))
            {
                pa.Sql("IS_ENABLE", "  AND IS_ENABLE=@IS_ENABLE");
                dicParamPara.Add("IS_ENABLE", (dicParam["IS_ENABLE"].ToString()));
            }

            if (dicParam.ContainsKey("SDP_USER_ID") && !string.IsNullOrEmpty(dicParam["SDP_USER_ID"].ToString()))
            {
                pa.Sql("SDP_USER_ID", " AND SDP_USER_ID=@SDP_USER_ID");
                dicParamPara.Add("SDP_USER_ID", dicParam["SDP_USER_ID"].ToString());
            }

            // Filtering on UPDATE_CONTROL_ID lets a caller check whether a row still carries the
            // control value it read earlier; if the value has changed, the table comes back empty.
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                pa.Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                dicParamPara.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"].ToString());
            }


            // Runs with only the filter values collected above, inside the caller's transaction.
            dt = pa.Query(dicParamPara, tran);

            dicResult.Add("DT_RESULT", dt);

            return dicResult;
        }
        /// <summary>
        /// 根据条件查询财务科目信息
        /// </summary> 
        public IDictionary<string, object> QueryAccountSubject(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, Object> dicParamPara = new Dictionary<string, Object>();
            DataTable dt = null;

            SqlQueryParser pa = new SqlQueryParser();

            // Reads only enabled account subjects, along with their level, type and control value.
            pa.Sql(@" SELECT 
                             SUBJECT_ID /*财务科目ID*/,
                             SUBJECT_CODE /*财务科目编码*/,
                             SUBJECT_NAME /*财务科目名称*/,
                             SUBJECT_LEVEL /*财务科目等级*/,
                             SUBJECT_TYPE /*财务科目类别*/,
                             DLR_ID /*专营店ID*/,
                             IS_ENABLE /*是否可用*/,
                             UPDATE_CONTROL_ID /*并发控制字段*/
                         FROM T_FI_DB_SUBJECT
                         WHERE 1=1 AND IS_ENABLE='1'
                        ");
            // These filters test only that the key exists and read the value with as string, so a
            // present key holding a non-string value becomes a null parameter.
            if (dicParam.ContainsKey("SUBJECT_ID"))
            {
                pa.Sql("SUBJECT_ID", " AND SUBJECT_ID=@SUBJECT_ID ");
                dicParamPara.Add("SUBJECT_ID", dicParam["SUBJECT_ID"] as string);
            }

            // Combined with the fixed IS_ENABLE='1' in the base query, any value other than 1
            // returns no rows.
            if (dicParam.ContainsKey("IS_ENABLE"))
            {
                pa.Sql("IS_ENABLE", "  AND IS_ENABLE=@IS_ENABLE ");
                dicParamPara.Add("IS_ENABLE", dicParam["IS_ENABLE"] as string);
            }

            if (dicParam.ContainsKey("SUBJECT_TYPE"))
            {
                pa.Sql("SUBJECT_TYPE", "  AND SUBJECT_TYPE=@SUBJECT_TYPE ");
                dicParamPara.Add("SUBJECT_TYPE", dicParam["SUBJECT_TYPE"] as string);
            }
            if (dicParam.ContainsKey("SUBJECT_LEVEL"))
            {
                pa.Sql("SUBJECT_LEVEL", " AND SUBJECT_LEVEL=@SUBJECT_LEVEL ");
                dicParamPara.Add("SUBJECT_LEVEL", dicParam["SUBJECT_LEVEL"] as string);
            }
            if (dicParam.ContainsKey("SUBJECT_NAME"))
            {
                // Name and code are compared with LIKE and registered through pa.Like rather than
                // pa.Sql, while the other filters in this method test for equality.
                pa.Like("SUBJECT_NAME", " AND SUBJECT_NAME LIKE @SUBJECT_NAME ");
                dicParamPara.Add("SUBJECT_NAME", dicParam["SUBJECT_NAME"] as string);
            }
            if (dicParam.ContainsKey("SUBJECT_CODE"))
            {
                pa.Like("SUBJECT_CODE", " AND SUBJECT_CODE LIKE @SUBJECT_CODE ");
                dicParamPara.Add("SUBJECT_CODE", dicParam["SUBJECT_CODE"] as string);
            }

            if (dicParam.ContainsKey("UPDATE_CONTROL_ID"))
            {
                pa.Sql("UPDATE_CONTROL_ID", "  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
                dicParamPara.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"] as string);
            }

            // Executes the assembled query in the caller's transaction and returns the table under
            // DT_RESULT.
            dt = pa.Query(dicParamPara, tran);

            dicResult.Add("DT_RESULT", dt);

            return dicResult;
        }
        /// <summary>
        /// 根据条件查询 验证 表达式
        /// </summary> 
        public IDictionary<string, object> CheckExpressionSubject(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //定义返回结果
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            IDictionary<string, Object> dicParamPara = new Dictionary<string, Object>();
            DataTable dt = null;

            SqlQueryParser pa = new SqlQueryParser();

            // An expression cannot be bound as a parameter, so only digits, operators and brackets go into the SQL.
            if (!System.Text.RegularExpressions.Regex.IsMatch(dicParam["EXPRESSNUM"].ToString(), @"^[0-9.+\-*/()\s]*$"))
            {
                // A letter, a quote or any other character outside the allowed set stops the check
                // here with DataAccessException, before any SQL text is built.
                throw new DataAccessException("表达式不正确！");
            }
            // The checked text is placed inside CAST(... as number(14,2)) and selected from DUAL,
            // so the database evaluates it. For example, 1+2*3 gives 7 and 10/4 gives 2.5, both
            // kept to two decimals. Text that does not parse as an expression, or a result too
            // large for 14 digits, fails when the query runs rather than at the check above.
            pa.Sql(" SELECT CAST(" + dicParam["EXPRESSNUM"].ToString() + " as number(14,2)) FROM DUAL");
            dt = pa.Query(dicParam, tran);

            // The evaluated value comes back as the single row of the DT_RESULT table.
            dicResult.Add("DT_RESULT", dt);

            return dicResult;
        }
    }
}
