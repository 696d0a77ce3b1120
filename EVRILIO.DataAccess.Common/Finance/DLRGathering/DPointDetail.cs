/*
 * Stores member point-consumption records in T_FI_BU_POINT_DETAIL, reads them back, and moves them
 * through settle, reverse-settle, disable and sent states. Each public method takes the caller's
 * transaction and a string dictionary, and first checks its required keys. Every missing key adds
 * a message, and the method throws one DataAccessException before touching the database. The
 * settle, reverse-settle and send methods call QueryPointDetail inside the same transaction, keyed
 * on POINT_DETAIL_ID and UPDATE_CONTROL_ID, and check the row's flag columns. They then hand the
 * write to DBHelper.UpdateDataInfo under a named statement key. A write that affects zero rows
 * raises ConcurrencyException, and the class holds no fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance.DLRGathering
{
    /// <summary>
    ///@DESCRIPTION:新增客户体系会员积分消费明细
    ///@FUNCTION: 
    ///@DATE:2014-9-10
    ///@VERSION:Cyvatra.Dlr
    /// </summary>
    public class DPointDetail
    {

        /// <summary>
        ///@DESCRIPTION:新增会员积分消费明细 
        ///@FUNCTION: 
        ///@DATE:2014-9-10
        ///@VERSION:Cyvatra.Dlr
        /// </summary>
        public string AddPointDetail(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new GUID becomes the row's primary key and is bound as @POINT_DETAIL_ID. It is
            // written into the caller's dictionary before validation, so any POINT_DETAIL_ID the
            // caller passed is overwritten even when validation then fails.
            string strResult = StringHelper.GetGUID();
            dicParam["POINT_DETAIL_ID"] = strResult;
            //非空验证
            StringBuilder strErr = new StringBuilder();

            // Each check treats a missing key, a null value and an empty string alike, but a
            // whitespace-only value passes. All ten checks run, so one exception lists every gap,
            // with each message followed by "$". For example, missing IC_CARD_NO and CREATOR
            // yields "卡号[IC_CARD_NO]不能为空;$创建人[CREATOR]不能为空;$".
            if (!dicParam.ContainsKey("DLR_CUST_NO") || string.IsNullOrEmpty(dicParam["DLR_CUST_NO"]))
            {
                strErr.Append("专营店客户编码[DLR_CUST_NO]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("IC_CARD_NO") || string.IsNullOrEmpty(dicParam["IC_CARD_NO"]))
            {
                strErr.Append("卡号[IC_CARD_NO]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("POINT_CODE") || string.IsNullOrEmpty(dicParam["POINT_CODE"]))
            {
                strErr.Append("积分编码[POINT_CODE]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("AMOUNT") || string.IsNullOrEmpty(dicParam["AMOUNT"]))
            {
                strErr.Append("积分数量[AMOUNT]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("AMOUNT_MONEY") || string.IsNullOrEmpty(dicParam["AMOUNT_MONEY"]))
            {
                strErr.Append("积分抵扣金额[AMOUNT_MONEY]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("SEND_STATUS") || string.IsNullOrEmpty(dicParam["SEND_STATUS"]))
            {
                strErr.Append("发送标志[SEND_STATUS]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("IS_DMS_BALANCE") || string.IsNullOrEmpty(dicParam["IS_DMS_BALANCE"]))
            {
                strErr.Append("是否参与结算 [IS_DMS_BALANCE]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strErr.Append("专营店ID[DLR_ID]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                strErr.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                strErr.Append("创建人[CREATOR]不能为空;");
                strErr.Append("$");

            }

            // Throwing here, ahead of the INSERT, means a record with any required field missing
            // is never written.
            if (strErr.Length > 0)
            {
                throw new DataAccessException(strErr.ToString());
            }

            // The array names the 20 dictionary keys bound as parameters. MODIFIER has no key of
            // its own and takes @CREATOR, so creator and last modifier start equal. BALANCE_DATE
            // goes through TO_DATE with 'yyyy-MM-dd hh24:mi:ss', so a supplied value must look
            // like "2014-09-10 13:05:00". Columns not listed, such as CREATED_DATE, IS_ENABLE and
            // UPDATE_CONTROL_ID, get whatever the table supplies for omitted columns.
            int strResultCount = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_POINT_DETAIL (
              								 POINT_DETAIL_ID /*积分消费ID*/,
              								 IC_CARD_NO /*卡号*/,
              								 MAIN_KEY /*业务单据类别*/,
              								 BUSSINISS_KEY /*业务单据ID*/,
              								 POINT_CODE /*积分编码*/,
              								 IS_OTHER_POINT /*是否虚拟积分*/,
              								 AMOUNT /*积分数量*/,
              								 AMOUNT_MONEY /*积分抵扣金额*/,
              								 SEND_STATUS /*发送标志*/,
              								 SCENE /*场景码*/,
              								 BALANCE_TYPE /*参与结算类型 */,
              								 IS_DMS_BALANCE /*是否参与结算 */,
              								 POINT_NAME /*积分名称*/,
              								 DLR_ID /*专营店ID*/,
              								 CAR_BRAND_CODE /*品牌编码*/,
              								 BALANCE_STATE /*结算标志*/,
              								 BALANCE_MAN /*结算人员*/,
              								 BALANCE_DATE /*结算日期*/,
              								 DLR_CUST_NO /*专营店客户编码*/,
              								 CREATOR /*创建人*/,
              								 MODIFIER /*最后更新人员*/
              							)
              							 VALUES(
              								 @POINT_DETAIL_ID,
              								 @IC_CARD_NO,
              								 @MAIN_KEY,
              								 @BUSSINISS_KEY,
              								 @POINT_CODE,
              								 @IS_OTHER_POINT,
              								 @AMOUNT,
              								 @AMOUNT_MONEY,
              								 @SEND_STATUS,
              								 @SCENE,
              								 @BALANCE_TYPE,
              								 @IS_DMS_BALANCE,
              								 @POINT_NAME,
              								 @DLR_ID,
              								 @CAR_BRAND_CODE,
              								 @BALANCE_STATE,
              								 @BALANCE_MAN,
              								 TO_DATE(@BALANCE_DATE,'yyyy-MM-dd hh24:mi:ss'),
              								 @DLR_CUST_NO,
              								 @CREATOR,
              								 @CREATOR
              							)", dicParam, tran, new string[] { "POINT_DETAIL_ID", 
              								 "IC_CARD_NO", 
              								 "MAIN_KEY", 
              								 "BUSSINISS_KEY", 
              								 "POINT_CODE", 
              								 "IS_OTHER_POINT", 
              								 "AMOUNT", 
              								 "AMOUNT_MONEY", 
              								 "SEND_STATUS", 
              								 "SCENE", 
              								 "BALANCE_TYPE", 
              								 "IS_DMS_BALANCE", 
              								 "POINT_NAME", 
              								 "DLR_ID", 
              								 "CAR_BRAND_CODE", 
              								 "BALANCE_STATE", 
              								 "BALANCE_MAN", 
              								 "BALANCE_DATE", 
              								 "DLR_CUST_NO", 
              								 "CREATOR"});

            // An INSERT that reports zero affected rows is raised as ConcurrencyException, tagged
            // with the statement path. Otherwise the generated GUID is returned so the caller can
            // refer to the new row.
            if (strResultCount == 0)
            {
                throw new ConcurrencyException(@"[CYVATRA/系统公共/专营店收款/会员积分消费明细/新增会员积分消费明细]影响行数为0.");
            }
            return strResult;

        }


        /// <summary>
        ///@DESCRIPTION:查询会员积分消费明细 
        ///@FUNCTION: 
        ///@DATE:2014-9-10
        ///@VERSION:Cyvatra.Dlr
        /// </summary>
        public DataTable QueryPointDetail(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // The base SELECT ends in "WHERE 1=1" so every keyed fragment below can begin with
            // AND. The base SELECT also returns UPDATE_CONTROL_ID, the version value the update
            // methods need.
            SqlQueryParser sqlParser = new SqlQueryParser();

            sqlParser.Sql(@"SELECT 
                        						 POINT_DETAIL_ID /*积分消费ID*/,
                        						 IC_CARD_NO /*卡号*/,
                        						 MAIN_KEY /*业务单据类别*/,
                        						 BUSSINISS_KEY /*业务单据ID*/,
                        						 POINT_CODE /*积分编码*/,
                        						 IS_OTHER_POINT /*是否虚拟积分*/,
                        						 AMOUNT /*积分数量*/,
                        						 AMOUNT_MONEY /*积分抵扣金额*/,
                        						 SEND_STATUS /*发送标志*/,
                        						 SCENE /*场景码*/,
                        						 BALANCE_TYPE /*参与结算类型 */,
                        						 IS_DMS_BALANCE /*是否参与结算 */,
                        						 POINT_NAME /*积分名称*/,
                        						 DLR_ID /*专营店ID*/,
                        						 CAR_BRAND_CODE /*品牌编码*/,
                        						 BALANCE_STATE /*结算标志*/,
                        						 BALANCE_MAN /*结算人员*/,
                        						 BALANCE_DATE /*结算日期*/,
                        						 DLR_CUST_NO /*专营店客户编码*/,
                        						 CREATOR /*创建人*/,
                        						 CREATED_DATE /*创建时间*/,
                        						 MODIFIER /*最后更新人员*/,
                        						 LAST_UPDATED_DATE /*最后更新时间*/,
                        						 IS_ENABLE /*是否可用*/,
                        						 SDP_USER_ID /*SDP用户ID*/,
                        						 SDP_ORG_ID /*SDP组织ID*/,
                        						 UPDATE_CONTROL_ID /*并发控制字段*/
                        					 FROM T_FI_BU_POINT_DETAIL
                        					 WHERE 1=1 
                        ");
            // Each keyed call pairs a dictionary key with an AND condition on the parameter of the
            // same name, typed as a string. The update methods rely on the POINT_DETAIL_ID and
            // UPDATE_CONTROL_ID pair to pin one row version.
            sqlParser.Sql("POINT_DETAIL_ID", @"						 AND POINT_DETAIL_ID=@POINT_DETAIL_ID ", DbDataType.String);
            sqlParser.Sql("IC_CARD_NO", @"						 AND IC_CARD_NO=@IC_CARD_NO ", DbDataType.String);
            sqlParser.Sql("MAIN_KEY", @"						 AND MAIN_KEY=@MAIN_KEY ", DbDataType.String);
            sqlParser.Sql("BUSSINISS_KEY", @"						 AND BUSSINISS_KEY=@BUSSINISS_KEY ", DbDataType.String);
            sqlParser.Sql("POINT_CODE", @"						 AND POINT_CODE=@POINT_CODE ", DbDataType.String);
            sqlParser.Sql("IS_OTHER_POINT", @"						 AND IS_OTHER_POINT=@IS_OTHER_POINT ", DbDataType.String);
            sqlParser.Sql("SEND_STATUS", @"						 AND SEND_STATUS=@SEND_STATUS ", DbDataType.String);
            sqlParser.Sql("SCENE", @"						 AND SCENE=@SCENE ", DbDataType.String);
            sqlParser.Sql("BALANCE_TYPE", @"						 AND BALANCE_TYPE=@BALANCE_TYPE ", DbDataType.String);
            sqlParser.Sql("IS_DMS_BALANCE", @"						 AND IS_DMS_BALANCE=@IS_DMS_BALANCE ", DbDataType.String);
            sqlParser.Sql("DLR_ID", @"						 AND DLR_ID=@DLR_ID ", DbDataType.String);
            sqlParser.Sql("CAR_BRAND_CODE", @"						 AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.String);
            sqlParser.Sql("DLR_CUST_NO", @"						 AND DLR_CUST_NO=@DLR_CUST_NO ", DbDataType.String);
            sqlParser.Sql("BALANCE_STATE", @"						 AND BALANCE_STATE=@BALANCE_STATE", DbDataType.String);
            sqlParser.Sql("IS_ENABLE", @"						 AND IS_ENABLE=@IS_ENABLE", DbDataType.String);
            // The query runs in the caller's transaction, so the status checks in the update
            // methods see rows written earlier in that same transaction.
            return sqlParser.Query(dicParam, tran);


        }


        /// <summary>
        ///@DESCRIPTION:更新会员积分消费明细_结算信息 
        ///@FUNCTION: 
        ///@DATE:2014-9-10
        ///@VERSION:Cyvatra.Dlr
        /// </summary>
        public string UpdatePointDetail_Balance(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //非空验证
            StringBuilder strErr = new StringBuilder();

            // Settling needs five keys: modifier, settling user, settlement date, control ID and
            // record ID. Messages are collected the same way as on insert and thrown together.
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                strErr.Append("最后更新人员[MODIFIER]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("BALANCE_MAN") || string.IsNullOrEmpty(dicParam["BALANCE_MAN"]))
            {
                strErr.Append("结算人员[BALANCE_MAN]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("BALANCE_DATE") || string.IsNullOrEmpty(dicParam["BALANCE_DATE"]))
            {
                strErr.Append("结算日期[BALANCE_DATE]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                strErr.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("POINT_DETAIL_ID") || string.IsNullOrEmpty(dicParam["POINT_DETAIL_ID"]))
            {
                strErr.Append("积分消费ID[POINT_DETAIL_ID]不能为空;");
                strErr.Append("$");

            }

            if (strErr.Length > 0)
            {
                throw new DataAccessException(strErr.ToString());
            }

            // The lookup dictionary is the result of DicConstruct on the caller's dictionary, with
            // the record ID and control ID then set explicitly. This makes the query target
            // exactly the row version the caller last read.
            Dictionary<string, string> dicPrama = new Dictionary<string, string>();

            dicPrama = dicParam.DicConstruct();

            dicPrama["POINT_DETAIL_ID"] = dicParam["POINT_DETAIL_ID"];
            dicPrama["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // Because the control ID is part of the filter, a caller holding a stale control ID
            // finds no row. That caller fails below with "未找到符合条件的记录." rather than with a
            // concurrency error.
            DataTable dt = QueryPointDetail(tran, dicPrama);


            // Exactly one matching row is required; zero rows and several rows both throw. The row
            // must then have IS_DMS_BALANCE "1" and BALANCE_STATE "0", so only unsettled rows that
            // take part in settlement can be settled. A DBNull column turns into "" through
            // ToString and fails these tests.
            if (dt.Rows.Count == 1)
            {
                if (dt.Rows[0]["IS_DMS_BALANCE"].ToString() != "1") { throw new DataAccessException("该记录不参与结算."); }
                if (dt.Rows[0]["BALANCE_STATE"].ToString() != "0") { throw new DataAccessException("该记录已结算过."); }
            }
            else
            {
                throw new DataAccessException("未找到符合条件的记录.");
            }
            // The write goes through the named statement key and receives the caller's full
            // dicParam, not the lookup dictionary. Zero affected rows is treated as a concurrency
            // failure, and "1" is the success marker returned to callers.
            int strResultCount = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/专营店收款/会员积分消费明细/更新会员积分消费明细_结算信息", tran);
            if (strResultCount == 0)
            {
                throw new ConcurrencyException(@"[CYVATRA/系统公共/专营店收款/会员积分消费明细/更新会员积分消费明细_结算信息]影响行数为0.");
            }
            return "1";

        }


        /// <summary>
        ///@DESCRIPTION:更新会员积分消费明细_反结算 
        ///@FUNCTION: 
        ///@DATE:2014-9-10
        ///@VERSION:Cyvatra.Dlr
        /// </summary>
        public string UpdatePointDetail_UnBalance(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //非空验证
            StringBuilder strErr = new StringBuilder();

            // Reverse settlement needs the same five keys as settlement, so the caller still
            // supplies a settling user and date for the reversal.
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                strErr.Append("最后更新人员[MODIFIER]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("BALANCE_MAN") || string.IsNullOrEmpty(dicParam["BALANCE_MAN"]))
            {
                strErr.Append("结算人员[BALANCE_MAN]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("BALANCE_DATE") || string.IsNullOrEmpty(dicParam["BALANCE_DATE"]))
            {
                strErr.Append("结算日期[BALANCE_DATE]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                strErr.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("POINT_DETAIL_ID") || string.IsNullOrEmpty(dicParam["POINT_DETAIL_ID"]))
            {
                strErr.Append("积分消费ID[POINT_DETAIL_ID]不能为空;");
                strErr.Append("$");

            }

            if (strErr.Length > 0)
            {
                throw new DataAccessException(strErr.ToString());
            }

            Dictionary<string, string> dicPrama = new Dictionary<string, string>();

            dicPrama = dicParam.DicConstruct();

            dicPrama["POINT_DETAIL_ID"] = dicParam["POINT_DETAIL_ID"];
            dicPrama["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // The record is read with the same two-key lookup as settlement, so the flags are
            // checked on the row version the caller holds.
            DataTable dt = QueryPointDetail(tran, dicPrama);


            // These checks mirror settlement but need BALANCE_STATE "1", meaning already settled,
            // and add IS_ENABLE "1". They run in order, so a row failing several of them reports
            // only the first. For example, an unsettled disabled row gives "该记录不能反结算.", not the
            // disabled message.
            if (dt.Rows.Count == 1)
            {
                if (dt.Rows[0]["IS_DMS_BALANCE"].ToString() != "1") { throw new DataAccessException("该记录不参与结算."); }
                if (dt.Rows[0]["BALANCE_STATE"].ToString() != "1") { throw new DataAccessException("该记录不能反结算."); }
                if (dt.Rows[0]["IS_ENABLE"].ToString() != "1") { throw new DataAccessException("该记录已作废,不能反结算."); }
            }
            else
            {
                throw new DataAccessException("未找到符合条件的记录.");
            }
            // A different statement key from settlement selects the reversal write. Zero affected
            // rows again raises ConcurrencyException, and "1" is returned on success.
            int strResultCount = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/专营店收款/会员积分消费明细/更新会员积分消费明细_反结算", tran);
            if (strResultCount == 0)
            {
                throw new ConcurrencyException(@"[CYVATRA/系统公共/专营店收款/会员积分消费明细/更新会员积分消费明细_反结算]影响行数为0.");
            }
            return "1";

        }


        /// <summary>
        ///@DESCRIPTION:更新会员积分消费明细_作废 
        ///@FUNCTION: 
        ///@DATE:2014-9-10
        ///@VERSION:Cyvatra.Dlr
        /// </summary>
        public string UpdatePointDetail_Disable(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //非空验证
            StringBuilder strErr = new StringBuilder();

            // Disabling takes USER_ID instead of MODIFIER; the statement below writes it into the
            // MODIFIER column.
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                strErr.Append("最后更新人员[USER_ID]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                strErr.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("POINT_DETAIL_ID") || string.IsNullOrEmpty(dicParam["POINT_DETAIL_ID"]))
            {
                strErr.Append("积分消费ID[POINT_DETAIL_ID]不能为空;");
                strErr.Append("$");

            }

            if (strErr.Length > 0)
            {
                throw new DataAccessException(strErr.ToString());
            }

            // There is no read beforehand; the WHERE clause does all the checking, testing only
            // IS_ENABLE='1', the record ID and the control ID. The settlement and send flags are
            // not tested. UPDATE_CONTROL_ID is replaced with SYS_GUID(), so any later call
            // carrying the old control ID no longer matches this row.
            int strResultCount = SqlQueryParser.Update(@"UPDATE T_FI_BU_POINT_DETAIL SET 
              							 IS_ENABLE= '0' /*是否可用*/,
              							 MODIFIER= @USER_ID /*最后更新人员*/,
              							 UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
              						 WHERE IS_ENABLE='1'  
              							 AND POINT_DETAIL_ID=@POINT_DETAIL_ID 
              							 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", dicParam, tran, new string[] { "USER_ID", 
              							 "POINT_DETAIL_ID", 
              							 "UPDATE_CONTROL_ID"});

            // Zero rows covers an already-disabled row, an unknown ID and a stale control ID
            // alike. All three are reported as the same ConcurrencyException.
            if (strResultCount == 0)
            {
                throw new ConcurrencyException(@"[CYVATRA/系统公共/专营店收款/会员积分消费明细/更新会员积分消费明细_作废]影响行数为0.");
            }
            return "1";

        }


        /// <summary>
        ///@DESCRIPTION:更新会员积分消费明细_发送标志
        ///@FUNCTION: 
        ///@DATE:2014-9-10
        ///@VERSION:Cyvatra.Dlr
        /// </summary>
        public string UpdatePointDetail_SendStatus(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //非空验证
            StringBuilder strErr = new StringBuilder();

            // Marking a record as sent needs the modifier, control ID and record ID; no status
            // value is required by this check.
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                strErr.Append("最后更新人员[MODIFIER]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                strErr.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                strErr.Append("$");

            }

            if (!dicParam.ContainsKey("POINT_DETAIL_ID") || string.IsNullOrEmpty(dicParam["POINT_DETAIL_ID"]))
            {
                strErr.Append("积分消费ID[POINT_DETAIL_ID]不能为空;");
                strErr.Append("$");

            }

            if (strErr.Length > 0)
            {
                throw new DataAccessException(strErr.ToString());
            }

            Dictionary<string, string> dicPrama = new Dictionary<string, string>();

            dicPrama = dicParam.DicConstruct();

            dicPrama["POINT_DETAIL_ID"] = dicParam["POINT_DETAIL_ID"];
            dicPrama["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // The current row is read by ID and control ID so its send and enable flags can be
            // checked before the write.
            DataTable dt = QueryPointDetail(tran, dicPrama);


            // The row must still be unsent, with SEND_STATUS "0", and enabled. SEND_STATUS is
            // tested first, so a row that is both sent and disabled reports "该记录已发送上传过.".
            // IS_DMS_BALANCE is not checked here, unlike in the settlement paths.
            if (dt.Rows.Count == 1)
            {
                if (dt.Rows[0]["SEND_STATUS"].ToString() != "0") { throw new DataAccessException("该记录已发送上传过."); }
                if (dt.Rows[0]["IS_ENABLE"].ToString() != "1") { throw new DataAccessException("该记录已作废,不能发送."); }
            }
            else
            {
                throw new DataAccessException("未找到符合条件的记录.");
            }
            // The write uses the send-status statement key with the caller's dictionary. Zero
            // affected rows raises ConcurrencyException, and "1" is returned on success.
            int strResultCount = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/专营店收款/会员积分消费明细/更新会员积分消费明细_发送标志", tran);
            if (strResultCount == 0)
            {
                throw new ConcurrencyException(@"[CYVATRA/系统公共/专营店收款/会员积分消费明细/更新会员积分消费明细_发送标志]影响行数为0.");
            }
            return "1";

        }

    }
}
