/*
 * Data access for the rules that decide when a purchase order may be confirmed. Three kinds of
 * rule are kept: a per-brand confirmation timing row in T_VE_DB_ORDER_CONFIRM, a per-brand range
 * switch stored as a system parameter, and per-dealer date windows in T_VE_DB_INORDERTIME_SET,
 * keyed either by base series or by car configuration. Most writes guard a row with its
 * UPDATE_CONTROL_ID and copy the old values into a matching _LOG table before changing or removing
 * it. CheckPurOrderCanConfirm reads all three kinds through the query methods here and turns them
 * into a yes/no flag with a tip. Every method uses the caller's DbTransaction, and none of them
 * commits, so the caller decides whether a run of writes is kept or rolled back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Apart from two readonly string fields, the class holds no state. One instance can therefore
    /// serve any number of calls, and no method depends on another having been called first on the
    /// same instance.
    /// </summary>
    public class DPurchaseOrderConfirmConfigure
    {
        /// <summary>
        /// This is the statement-key prefix that DBHelper.UpdateDataInfo joins with a statement
        /// name to find a stored SQL text.
        /// </summary>
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/采购类/";
        /// <summary>
        /// This is the system-parameter code under which each brand's on/off switch for range
        /// limits is stored.
        /// </summary>
        private readonly string m_PurchaseOrderDurationSwitchCode = "SYS_VE_PV_00037";

         /// <summary>
        /// 功能描述:查询采购单总开关,限制时间类型，及限制时间范围
        /// 创建日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurOrderConfirmSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only rows with IS_ENABLE '1' or '0' are returned. CAR_BRAND_CODE is applied only
            // when the caller supplies it, so without it every brand's rows come back.
            SqlQueryParser spa = new SqlQueryParser();
            // BEGIN_DATE and END_DATE are returned twice. They come once as text split into date,
            // hour, minute, second and time columns, and once as the raw column.
            // CheckPurOrderCanConfirm compares DateTime.Now against the raw columns, so the raw
            // columns must stay in this select list.
            spa.Sql(@"SELECT 	 A.ORDER_CONFIRM_ID,	/*采购单确认时机ID*/
	                     A.TIME_TYPE,	/*时机类型*/
                       TO_CHAR(A.BEGIN_DATE, 'YYYY-MM-DD') BDATE,
                       TO_CHAR(A.BEGIN_DATE, 'HH24') BHOUR,
                       TO_CHAR(A.BEGIN_DATE, 'MI') BMINUTE,
                       TO_CHAR(A.BEGIN_DATE, 'SS') BSECOND,
                       TO_CHAR(A.BEGIN_DATE, 'HH24:MI:SS') BTIME,
	                     A.BEGIN_DATE,   /*开始日期*/
                       TO_CHAR(A.END_DATE, 'YYYY-MM-DD') EDATE,
                       TO_CHAR(A.END_DATE, 'HH24') EHOUR,
                       TO_CHAR(A.END_DATE, 'MI') EMINUTE,
                       TO_CHAR(A.END_DATE, 'SS') ESECOND,
                       TO_CHAR(A.END_DATE, 'HH24:MI:SS') ETIME,
	                     A.END_DATE,	/*结束日期*/
	                     A.CAR_BRAND_CODE,	/*品牌编码*/
                       A.IS_ENABLE,
	                     A.UPDATE_CONTROL_ID	/*并发控制字段*/
                      FROM  T_VE_DB_ORDER_CONFIRM A 	WHERE  IS_ENABLE IN ('1','0')   	
          ");
            // The fragment begins with AND because it is appended after the fixed WHERE clause.
            // Any further optional filter added here must also start with AND and come after the
            // base text.
            spa.Sql("CAR_BRAND_CODE", " AND  A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar); //品牌编码;              
            // Keys in dicParam that have no registered fragment are not used by this query.
            // CheckPurOrderCanConfirm passes its whole parameter dictionary here, so that brand
            // filter is applied only when that dictionary carries CAR_BRAND_CODE.
            return spa.Query(dicParam, tran);
        }

        /// <summary>
        /// 功能描述:保存采购单总开关，限制时间类型及时间范围
        /// 创建日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, string> SavePurOrderConfirmSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only the ADD branch assigns this count. In the MODIFY branch the row counts are
            // tested directly where each statement runs.
            int rowNumber = 0;
            // USER_ID is required for every operation type. It is written as MODIFIER on a modify
            // and as both CREATOR and MODIFIER on an add, and it is bound into the log copy.
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("用户ID参数为空！");
            }
            // IS_ENABLE is required for every operation type. For MODIFY, its value picks which
            // update statement runs. For ADD, it is inserted exactly as given, with no check that
            // it is "1" or "0".
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("启用/禁用参数为空！");
            }

            // OPERATE_TYPE is read without a key check, so a missing key throws
            // KeyNotFoundException. Values other than "MODIFY" and "ADD" pass validation and write
            // nothing, yet still report success.
            if (dicParam["OPERATE_TYPE"].ToString() == "MODIFY" && (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"])))
            {
                // MODIFY needs the control ID because both the log copy and the update match on
                // it. Without it neither statement could find the row. This check runs before
                // anything is written.
                throw new DataAccessException("被更新数据的并发控制ID参数为空！");
            }
            // Only MODIFY needs the row ID. ADD generates its own IDs with SYS_GUID inside the
            // insert, so any ORDER_CONFIRM_ID passed with ADD is ignored.
            if (dicParam["OPERATE_TYPE"].ToString() == "MODIFY" && (!dicParam.ContainsKey("ORDER_CONFIRM_ID") || string.IsNullOrEmpty(dicParam["ORDER_CONFIRM_ID"])))
            {
                throw new DataAccessException("采购单确认时机ID参数为空！");
            }
            // The result dictionary is built before any write. IDs that the database generates
            // during this call, such as a new ORDER_CONFIRM_ID, are therefore not placed into it
            // by this method.
            IDictionary<string, string> dicRow = dicParam.DicConstruct();
            //对于修改，应先将原来的数据移到历史表中，然后修改
            if (dicParam["OPERATE_TYPE"].ToString() == "MODIFY")
            {
                // The current row is copied into the log before it is updated, inside the same
                // transaction. The copy matches on both the ID and UPDATE_CONTROL_ID, so a stale
                // control ID copies nothing and the save stops here, before any change is made.
                string sql = @"INSERT INTO  T_VE_DB_ORDER_CONFIRM_LOG
                                    (
	           	                        ORDER_CONFIRM_ID,
	                                    TIME_TYPE,
	                                    BEGIN_DATE,
	                                    END_DATE,
	                                    CAR_BRAND_CODE,
	                                    CREATOR,
	                                    CREATED_DATE,
	                                    MODIFIER,
	                                    LAST_UPDATED_DATE,
	                                    IS_ENABLE,
                                      SDP_USER_ID,
	                                    SDP_ORG_ID,	
	                                    UPDATE_CONTROL_ID
                                    )
	                                    SELECT
                                           SYS_GUID(),	/*采购单确认时机ID*/
	                                       A.TIME_TYPE,	/*时机类型*/
	                                       A.BEGIN_DATE,	/*开始日期*/
	                                       A.END_DATE,	/*结束日期*/
	                                       A.CAR_BRAND_CODE,	/*品牌编码*/
	                                       A.CREATOR,	/*创建人*/
	                                       A.CREATED_DATE,	/*创建时间*/
	                                       @USER_ID,	/*最后更新人员*/
	                                        SYSDATE,	/*最后更新时间*/
	                                       A.IS_ENABLE,	/*是否可用*/
	                                       A.SDP_USER_ID,	/*SDP用户ID*/
	                                       A.SDP_ORG_ID,	/*SDP组织ID*/
	                                       A.UPDATE_CONTROL_ID	/*并发控制字段*/
                                      FROM  T_VE_DB_ORDER_CONFIRM A 	/*采购单确认时机*/
                                      WHERE
                                      A.ORDER_CONFIRM_ID  =@ORDER_CONFIRM_ID  
                                      AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ";

                // A result of zero rows means the record was changed or removed by someone else
                // since it was read. This is treated as a concurrency conflict.
                if (SqlQueryParser.Update(sql, dicParam, tran,
                    new string[] {"USER_ID", "ORDER_CONFIRM_ID", "UPDATE_CONTROL_ID" }) <= 0)
                {
                    // Input problems throw DataAccessException, while a write that touches zero
                    // rows throws ConcurrencyException. Callers can tell a bad request from stale
                    // data by the exception type.
                    throw new ConcurrencyException("记录采购单确认时机设置日志失败！");
                }

                // When enabling, the start and end dates are replaced. The strings must parse as
                // 'YYYY-MM-DD HH24:MI:SS'.
                if (dicParam["IS_ENABLE"] == "1")
                {
                    // ORDER_CONFIRM_ID is replaced with a new SYS_GUID, but UPDATE_CONTROL_ID is
                    // not in the SET list and keeps its old value. After a successful modify, the
                    // caller's old ORDER_CONFIRM_ID matches nothing. The next MODIFY must use the
                    // ID from a fresh QueryPurOrderConfirmSetting.
                    string sqlUpdate = @"UPDATE  T_VE_DB_ORDER_CONFIRM A 	/**/
                                      SET 
                                       A.BEGIN_DATE=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),	/*开始日期*/
                                       A.END_DATE=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS'),	/*结束日期*/
                                       A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                       A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                       A.ORDER_CONFIRM_ID=SYS_GUID(), /*采购单确认时机ID:保证日志表插入没有问题*/
                                       A.IS_ENABLE=@IS_ENABLE	/*是否可用*/
                                      WHERE  A.ORDER_CONFIRM_ID=@ORDER_CONFIRM_ID  AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                                      ";
                    // Each name in this array has a matching @ placeholder in sqlUpdate, and these
                    // are the dictionary entries bound as parameters. A placeholder added to the
                    // SQL needs its key added here too.
                    if (SqlQueryParser.Update(sqlUpdate, dicParam, tran,
                    new string[] {"BEGIN_DATE",
                                    "END_DATE",
                                    "USER_ID",
                                    "IS_ENABLE",
                                    "ORDER_CONFIRM_ID",
                                    "UPDATE_CONTROL_ID"         
                    }) <= 0)
                    {
                        // By this point the log copy has already been inserted in the same
                        // transaction. Throwing lets the caller roll that log row back together
                        // with the failed update.
                        throw new ConcurrencyException("保存采购单确认时机设置失败！");
                    }
                }

                // When disabling, the stored dates are kept and only the flag and audit fields
                // change. If IS_ENABLE is neither "1" nor "0", the row is logged but never
                // updated.
                if (dicParam["IS_ENABLE"] == "0")
                {
                    // Like the enabling update, this one gives the row a fresh ORDER_CONFIRM_ID
                    // and leaves UPDATE_CONTROL_ID unchanged. A record that is disabled and then
                    // re-enabled therefore needs a requery in between.
                    string sqlUpdate = @"UPDATE  T_VE_DB_ORDER_CONFIRM A 	/**/
                                      SET 
                                       A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                       A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                       A.ORDER_CONFIRM_ID=SYS_GUID(), /*采购单确认时机ID:保证日志表插入没有问题*/
                                       A.IS_ENABLE=@IS_ENABLE	/*是否可用*/
                                      WHERE  A.ORDER_CONFIRM_ID=@ORDER_CONFIRM_ID  AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                                      ";
                    // BEGIN_DATE and END_DATE are not in this key list. Any dates the caller sends
                    // with a disable request are ignored, and the stored window stays as it was.
                    if (SqlQueryParser.Update(sqlUpdate, dicParam, tran,
                    new string[] {
                                    "USER_ID",
                                    "IS_ENABLE",
                                    "ORDER_CONFIRM_ID",
                                    "UPDATE_CONTROL_ID"         
                    }) <= 0)
                    {
                        throw new ConcurrencyException("保存采购单确认时机设置失败！");
                    }
                }
            }
            else if (dicParam["OPERATE_TYPE"].ToString() =="ADD")//新增
            {
                // TIME_TYPE is inserted as given. CheckPurOrderCanConfirm acts only on "1" and
                // "2". Nothing here looks for an existing row for the same brand, so ADD can
                // create another one. The confirm check then uses whichever enabled row the query
                // returns first.
                string sql = @"INSERT INTO  T_VE_DB_ORDER_CONFIRM A 	/*采购单确认时机*/
                        (
	                         A.ORDER_CONFIRM_ID,
	                         A.TIME_TYPE,
	                         A.BEGIN_DATE,
	                         A.END_DATE,
	                         A.CAR_BRAND_CODE,
	                         A.CREATOR,
	                         A.CREATED_DATE,
	                         A.MODIFIER,
	                         A.LAST_UPDATED_DATE,
	                         A.IS_ENABLE,
	                         A.UPDATE_CONTROL_ID
                        )
                        VALUES
                        (
	                        SYS_GUID(),	/*ORDER_CONFIRM_ID:采购单确认时机ID*/
	                        @TIME_TYPE,	/*TIME_TYPE:时机类型*/
	                        TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),	/*BEGIN_DATE:开始日期*/
	                        TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS'),	/*END_DATE:结束日期*/
	                        @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                        @USER_ID,	/*CREATOR:创建人*/
	                        SYSDATE,	/*CREATED_DATE:创建时间*/
	                        @USER_ID,	/*MODIFIER:最后更新人员*/
	                        SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                        @IS_ENABLE,	/*IS_ENABLE:是否可用*/
	                        SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                        )
                        ";

                // An ADD writes the row and an identical log row, each with its own SYS_GUID. If
                // either insert affects no rows, the method throws so the caller's transaction can
                // roll both back.
                rowNumber = SqlQueryParser.Update(sql, dicParam, tran,
                new string[] {"TIME_TYPE",
                                "BEGIN_DATE",
                                "END_DATE",
                                "CAR_BRAND_CODE",
                                "USER_ID",
                                "IS_ENABLE"         
                });
                // A count of zero or below after the main insert stops the method before the log
                // row is written.
                if (rowNumber <= 0)
                {
                    // This exception carries no message text, unlike the MODIFY path. Callers
                    // showing the message to a user get only the exception's default.
                    throw new ConcurrencyException();
                }


                // The log row gets its own SYS_GUID for both ORDER_CONFIRM_ID and
                // UPDATE_CONTROL_ID. It cannot be joined to the main row by either ID, only by
                // brand, type, dates and audit fields.
                string sqlLog = @"INSERT INTO  T_VE_DB_ORDER_CONFIRM_LOG A 	/*采购单确认时机*/
                        (
	                         A.ORDER_CONFIRM_ID,
	                         A.TIME_TYPE,
	                         A.BEGIN_DATE,
	                         A.END_DATE,
	                         A.CAR_BRAND_CODE,
	                         A.CREATOR,
	                         A.CREATED_DATE,
	                         A.MODIFIER,
	                         A.LAST_UPDATED_DATE,
	                         A.IS_ENABLE,
	                         A.UPDATE_CONTROL_ID
                        )
                        VALUES
                        (
	                        SYS_GUID(),	/*ORDER_CONFIRM_ID:采购单确认时机ID*/
	                        @TIME_TYPE,	/*TIME_TYPE:时机类型*/
	                        TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),	/*BEGIN_DATE:开始日期*/
	                        TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS'),	/*END_DATE:结束日期*/
	                        @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                        @USER_ID,	/*CREATOR:创建人*/
	                        SYSDATE,	/*CREATED_DATE:创建时间*/
	                        @USER_ID,	/*MODIFIER:最后更新人员*/
	                        SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                        @IS_ENABLE,	/*IS_ENABLE:是否可用*/
	                        SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                        )
                        ";
                // The key list matches the main insert's list, so both rows receive the same
                // TIME_TYPE, dates, brand, user and flag values from dicParam.
                rowNumber = SqlQueryParser.Update(sqlLog, dicParam, tran,
                new string[] {"TIME_TYPE",
                                "BEGIN_DATE",
                                "END_DATE",
                                "CAR_BRAND_CODE",
                                "USER_ID",
                                "IS_ENABLE"         
                });
                if (rowNumber <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            // The returned dictionary is rebuilt from the input by DicConstruct, with the success
            // flag and message added on top.
            dicRow[MessageType.消息返回标记] = "1";
            // The success flag is set only after every write for the chosen operation has gone
            // through. Any failure above leaves the method by an exception instead of a "0" flag.
            dicRow[MessageType.用户提醒信息] = "保存采购单确认时机设置成功！";
            return dicRow;
        }
         /// <summary>
        /// 功能描述:查询采购单时间限制范围设置开关状态
        /// 创建日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="car_brand"></param>
        /// <returns></returns>
        public IDictionary<string, string> QueryPurOrderDurationSwitch(DbTransaction tran, string car_brand)
        {
            // A new dictionary is built here so that nothing the caller passes in is changed by
            // this lookup.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam.Add("PARAMETER_CODE", m_PurchaseOrderDurationSwitchCode);
            dicParam.Add("CAR_BRAND_CODE", car_brand);
            // The lookup is keyed by both the fixed parameter code and the brand, so each brand
            // has its own switch value.
            DataTable dt = Common.DSysInfoConfigure.QuerySysInfoByCode(tran,dicParam);
            // The dictionary is only a query key holder and is cleared once the lookup has run.
            dicParam.Clear();
            // The first row is taken as the switch for the brand. No row at all is an error, not
            // an "off" value.
            if (dt!=null&&dt.Rows!=null&&dt.Rows.Count>0)
            {
                    IDictionary<string, string> dicRow = new Dictionary<string, string>();
                    dicRow[MessageType.消息返回标记] = "1";
                    dicRow[MessageType.用户提醒信息] = "查询采购单车型确认时间范围总开关设置成功！";
                    // SavePurOrderDurationSwitch writes only "1" or "0" here. A database null
                    // turns into an empty string through ToString, and CheckPurOrderCanConfirm
                    // throws on any value other than "1" or "0".
                    dicRow["SwitchValue"] = dt.Rows[0]["PARAMETER_VALUE"].ToString();
                    dicRow["ATTRIBUTE1"] = dt.Rows[0]["ATTRIBUTE1"].ToString();
                    // ATTRIBUTE1 and UPDATE_CONTROL_ID are passed through as text from the same
                    // first row. A null in either becomes an empty string.
                    dicRow["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return dicRow;
            }
            else
            {
                // This exception propagates out of CheckPurOrderCanConfirm. A brand with no switch
                // parameter makes the whole confirm check fail instead of being treated as
                // switched off.
                throw new DataAccessException("查询结果为空");
            }
        }

        /// <summary>
        /// 功能描述:保存采购单时间限制范围设置开关状态
        //日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool SavePurOrderDurationSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The switch value accepts only "1" (on) and "0" (off). Anything else is rejected
            // before the database is touched.
            if (!dicParam.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParam["PARAMETER_VALUE"]))
            {
                // A missing key and an empty string both fail here, before the range check below
                // runs.
                throw new DataAccessException("参数值非空异常");
            }
            // The comparison is exact. For example, "2", " 1" or "true" fail here, while "1" and
            // "0" pass.
            if (dicParam["PARAMETER_VALUE"].ToString()!="1"&&dicParam["PARAMETER_VALUE"].ToString()!= "0")
            {
                // This check runs before PARAMETER_CODE is added, so a rejected call leaves the
                // caller's dictionary unchanged.
                throw new DataAccessException("参数值超出定义范围");
            }
            // The parameter code defaults to the range-switch code. A caller-supplied
            // PARAMETER_CODE is kept as given.
            if (!dicParam.ContainsKey("PARAMETER_CODE"))
            {
                // The default is added to the caller's own dictionary, so the key is still there
                // after the call returns.
                dicParam.Add("PARAMETER_CODE", m_PurchaseOrderDurationSwitchCode);
            }

            // The boolean comes straight from UpdateSysInfo. This method adds no control-ID check
            // or log copy of its own.
            return Common.DSysInfoConfigure.UpdateSysInfo(tran, dicParam);
            }
        
        /// <summary>
        /// 功能描述:查询允许采购单确认的日期区间
        //日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurOrderDuration(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // SET_MODE is indexed directly, so the key must exist even though its value may be
            // empty. An empty value throws.
            if (!string.IsNullOrEmpty(dicParam["SET_MODE"]))
            {
                    // SET_MODE "1" selects per-model (car configuration) rows. Any other non-empty
                    // value selects per-base-series rows.
                    if (dicParam["SET_MODE"] == "1")
                    {//车型

                        // Each branch builds its own parser. Fragments are joined in the order of
                        // the Sql calls, so any new filter must be registered before the GROUP BY
                        // call.
                        SqlQueryParser spa = new SqlQueryParser();
                        // IS_SELECTED is a constant 0 in every row. IS_ENABLE_NAME is null when a
                        // model has no matching setting row, because B.IS_ENABLE is then null.
                        spa.Sql(@"SELECT 0 IS_SELECTED,
                                B.SET_MODE, /*设置模式*/
                                A.BASE_SERIES_ID, /*基准车系ID*/
                                A.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                A.CAR_CONFIG_ID, /*车型配置ID*/
                                A.CAR_SERIES_ID, /*车系ID*/
                                A.CAR_SERIES_CNCODE, /*车系*/
                                A.CAR_CONFIG_CODE, /*18位码*/
                                B.COMFIRM_BEGIN_DATE, /*确认开始时间*/
                                B.COMFIRM_END_DATE, /*确认结束时间*/
                                TO_DATE(TO_CHAR(B.LIMIT_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') LIMIT_BEGIN_DATE, /*限制开始时间*/
                                TO_DATE(TO_CHAR(B.LIMIT_END_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') LIMIT_END_DATE, /*限制结束时间*/
                                A.SMALL_CAR_TYPE_ID, /*车型小类*/
                                A.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                                A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                A.CAR_BRAND_CN, /*品牌名称*/
                                A.CAR_BRAND_CODE, /*品牌编码*/
                                B.IS_ENABLE, /*是否可用*/
                                DECODE(B.IS_ENABLE, '1', '启用', '0', '停用') IS_ENABLE_NAME, /*是否可用*/
                                WMSYS.WM_CONCAT(B.DLR_ID) AS DLR_IDS,
                                WMSYS.WM_CONCAT(C.DLR_SHORT_NAME) AS CUST_NAME
                            FROM V_VE_BASE_CARTYPECONFIG A
                            LEFT JOIN T_VE_DB_INORDERTIME_SET B ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                                                AND B.IS_ENABLE IN ('0', '1')");
                        // The SET_MODE filter sits inside the LEFT JOIN condition, not in WHERE.
                        // Models with no setting in this mode still appear, with empty setting
                        // columns.
                        spa.Sql("SET_MODE", " AND B.SET_MODE = @SET_MODE  ", DbDataType.VarChar);
                        // The per-model query joins dealer names from T_MDM_ORG_DLR, while the
                        // per-series query uses a different dealer view. Dealers that are missing
                        // or disabled there add nothing to CUST_NAME but still count in DLR_IDS.
                        // The WHERE clause filters only the catalog view A, which keeps the outer
                        // joins intact.
                        spa.Sql(@"LEFT JOIN T_MDM_ORG_DLR C ON B.DLR_ID = C.DLR_ID
                                                    AND C.IS_ENABLE = '1'
                            WHERE A.IS_ENABLE = '1'");
                        // A copy is used so the numbered ID keys added below do not leak back into
                        // the caller's dictionary.
                        IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicParam);
                        // BASE_SERIES_IDS is a comma list. For example, "S1,S2" adds the condition
                        // AND (A.BASE_SERIES_ID = @BASE_SERIES_IDS_0 OR A.BASE_SERIES_ID =
                        // @BASE_SERIES_IDS_2-style numbered keys), with values bound from
                        // dicQuery.
                        if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
                        {
                            AppendIdCondition(spa, dicQuery, dicParam["BASE_SERIES_IDS"], "A.BASE_SERIES_ID", "BASE_SERIES_IDS_");
                        }
                        // CAR_CONFIG_IDS works the same way with its own key prefix. When both
                        // lists are given, the two groups are joined by AND, so a model must match
                        // one ID from each list.
                        if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
                        {
                            AppendIdCondition(spa, dicQuery, dicParam["CAR_CONFIG_IDS"], "A.CAR_CONFIG_ID", "CAR_CONFIG_IDS_");
                        }
                        // This is the only LIKE filter. The wildcard placement follows the
                        // PercentSignStyle value passed, as SqlQueryParser applies it.
                        spa.Like("CAR_CONFIG_CODE", " AND A.CAR_CONFIG_CODE LIKE @CAR_CONFIG_CODE ", PercentSignStyle.边左);
                        // The brand filter is on catalog view A, not on the settings. Models of
                        // other brands drop out even when they have setting rows.
                        spa.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar); //品牌编码;       
                        // WM_CONCAT collapses the one-row-per-dealer settings that share the same
                        // dates and flag into a single row. DLR_IDS and CUST_NAME become
                        // comma-joined lists.
                        spa.Sql(@" GROUP BY 0,
                                    B.SET_MODE, /*设置模式*/
                                    A.BASE_SERIES_ID, /*基准车系ID*/
                                    A.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                    A.CAR_CONFIG_ID, /*车型配置ID*/
                                    A.CAR_SERIES_ID, /*车系ID*/
                                    A.CAR_SERIES_CNCODE, /*车系*/
                                    A.CAR_CONFIG_CODE, /*18位码*/
                                    B.COMFIRM_BEGIN_DATE, /*确认开始时间*/
                                    B.COMFIRM_END_DATE, /*确认结束时间*/
                                    B.LIMIT_BEGIN_DATE, /*限制开始时间*/
                                    B.LIMIT_END_DATE, /*限制结束时间*/
                                    A.SMALL_CAR_TYPE_ID, /*车型小类*/
                                    A.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                                    A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                    A.CAR_BRAND_CN, /*品牌名称*/
                                    A.CAR_BRAND_CODE, /*品牌编码*/
                                    B.IS_ENABLE, /*是否可用*/
                                    DECODE(B.IS_ENABLE, '1', '启用', '停用')
                                    ORDER BY COMFIRM_BEGIN_DATE
                                    ");
                       
                        // The query runs against dicQuery, which holds the caller's keys plus the
                        // numbered ID keys. Passing dicParam instead would leave the numbered
                        // placeholders unbound.
                        return spa.Query(dicQuery, tran);
                    }
                    else
                    { //基准车系
                        // The base-series branch has no CAR_CONFIG_IDS or CAR_CONFIG_CODE filter.
                        // Those keys are ignored when SET_MODE is anything other than "1".
                        SqlQueryParser spa = new SqlQueryParser();
                        // CAR_CONFIG_ID is returned empty so this result has the same column set
                        // as the per-model query.
                        spa.Sql(@" SELECT 0 IS_SELECTED,'' CAR_CONFIG_ID,
                                B.SET_MODE, /*设置模式*/
                                A.BASE_SERIES_ID, /*基准车系ID*/
                                A.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                A.CAR_SERIES_ID, /*车系ID*/
                                A.CAR_SERIES_CNCODE, /*车系*/
                                B.COMFIRM_BEGIN_DATE, /*确认开始时间*/
                                B.COMFIRM_END_DATE, /*确认结束时间*/
                                TO_DATE(TO_CHAR(B.LIMIT_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') LIMIT_BEGIN_DATE, /*限制开始时间*/
                                TO_DATE(TO_CHAR(B.LIMIT_END_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') LIMIT_END_DATE, /*限制结束时间*/
                                A.CAR_BRAND_CN, /*品牌名称*/
                                A.CAR_BRAND_CODE, /*品牌编码*/
                                B.IS_ENABLE, /*是否可用*/
                                DECODE(B.IS_ENABLE, '1', '启用', '0', '停用') IS_ENABLE_NAME, /*是否可用*/
                                WMSYS.WM_CONCAT(B.DLR_ID) AS DLR_IDS,
                                WMSYS.WM_CONCAT(C.DLR_SHORT_NAME) AS CUST_NAME
                           FROM V_VE_BASE_BASESERIES A
                           LEFT JOIN T_VE_DB_INORDERTIME_SET B ON A.BASE_SERIES_ID =
                                                                  B.BASE_SERIES_ID
                                                              AND B.IS_ENABLE IN ('0', '1')");
                        // As in the per-model branch, the mode filter sits in the join. Series
                        // that have no setting in the requested mode still come back, with null
                        // dates.
                        spa.Sql("SET_MODE", " AND B.SET_MODE = @SET_MODE ", DbDataType.VarChar);
                        // Dealer names for series mode come from this view, filtered to enabled
                        // rows, so CUST_NAME can differ from what the per-model query shows for
                        // the same dealer.
                        spa.Sql(@" LEFT JOIN V_CYVATRA_DLR_SALE_BRAND_INFO C ON B.DLR_ID = C.DLR_ID
                                                    AND C.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'");
                        // The copy is taken before AppendIdCondition adds its numbered keys, so
                        // the caller's dictionary gets none of them.
                        IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicParam);
                        if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
                        {
                            // Only the base-series ID list applies in this branch. Its numbered
                            // keys use the same prefix as in the per-model branch.
                            AppendIdCondition(spa, dicQuery, dicParam["BASE_SERIES_IDS"], "A.BASE_SERIES_ID", "BASE_SERIES_IDS_");
                        }
                        spa.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar); //品牌编码;       
                        // In an Oracle ascending sort, rows with a null COMFIRM_BEGIN_DATE (series
                        // or models with no setting) come after all dated rows.
                        // CheckPurOrderCanConfirm relies on this when it reads only the first row.
                        spa.Sql(@"GROUP BY 0,
                                   B.SET_MODE, /*设置模式*/
                                   A.BASE_SERIES_ID, /*基准车系ID*/
                                   A.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                   A.CAR_SERIES_ID, /*车系ID*/
                                   A.CAR_SERIES_CNCODE, /*车系*/
                                   B.COMFIRM_BEGIN_DATE, /*确认开始时间*/
                                   B.COMFIRM_END_DATE, /*确认结束时间*/
                                   B.LIMIT_BEGIN_DATE, /*限制开始时间*/
                                   B.LIMIT_END_DATE, /*限制结束时间*/
                                   A.CAR_BRAND_CN, /*品牌名称*/
                                   A.CAR_BRAND_CODE, /*品牌编码*/
                                   B.IS_ENABLE, /*是否可用*/
                                   DECODE(B.IS_ENABLE, '1', '启用', '停用')
                          ORDER BY COMFIRM_BEGIN_DATE
                                  ");

                        // As in the other branch, the copied dictionary is the one that carries
                        // the numbered ID values.
                        return spa.Query(dicQuery, tran);
                    }
                }
                else
                {
                    // Both an empty string and a null SET_MODE end here. A missing SET_MODE key
                    // throws earlier, when it is indexed.
                    throw new DataAccessException("限制类型为空");
                }
            
        }

        /// <summary>
        /// 批量采购单确认时间进行限制
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        public void SaveBatchPurOrderDurationViaBaseSeries(DbTransaction tran, IDictionary<string, object> dicPurOrderDuration)
        {
            // Each row may log, delete and insert several records. The check is made up front so
            // that no statement runs outside a transaction the caller can roll back.
            if (tran == null)
                throw new DataAccessException("事务为空！");
            // The parameter dictionary must also carry "DT_PARAIN" as a DataTable of rows to save.
            // The transaction is required because each row is logged, deleted and reinserted as
            // one unit.
            if (!dicPurOrderDuration.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicPurOrderDuration["USER_ID"].ToString()))
            {
                throw new DataAccessException("USER_ID为空！");
            }
            // A missing DT_PARAIN key throws KeyNotFoundException, and a value of another type
            // throws InvalidCastException. Neither of these is a DataAccessException.
            DataTable dt = (DataTable)dicPurOrderDuration["DT_PARAIN"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("采购单车型确认时间范围DataTable不存在");
            }
            // dicRow is shared by every row and every dealer below. Each key is overwritten per
            // insert, so a key set for one row and not set again would carry over to the next.
            IDictionary<string, string> dicRow = dicPurOrderDuration.DicConstructWithChange();
            // These working variables are declared once and reused across all rows. Their values
            // from an earlier row are replaced before each use.
            string[] updateIDS = null; string[] updateControlIDS = null;
            SqlQueryParser spa = null;
            DataTable dtSearch = null;
            IDictionary<string, string> dicLog = null;
            int i = 0;
            // Rows are processed one at a time, and each row is validated only when it is reached.
            // If row 2 fails validation, row 1's log, delete and insert have already run, and only
            // the caller's rollback undoes them.
            foreach (DataRow row in dt.Rows)
            {
                // All four row fields must be non-empty. The ID lists are optional and decide
                // whether old records are replaced.
                if (string.IsNullOrEmpty(row["BASE_SERIES_ID"].ToString()))
                {
                    throw new DataAccessException("BASE_SERIES_ID不存在");
                }
                if (string.IsNullOrEmpty(row["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("CAR_BRAND_CODE参数不存在");
                }
                if (string.IsNullOrEmpty(row["IS_ENABLE"].ToString()))
                {
                    throw new DataAccessException("IS_ENABLE参数不存在");
                }
                if (string.IsNullOrEmpty(row["DLR_IDS"].ToString()))
                {
                    throw new DataAccessException("DLR_IDS参数不存在");
                }

                // A row with existing IDs and control IDs is an edit of settings already saved. A
                // row without them is new, and the old-data step is skipped.
                if (!string.IsNullOrEmpty(row["INORDERTIME_SET_IDS"].ToString()) && !string.IsNullOrEmpty(row["UPDATE_CONTROL_IDS"].ToString()))
                {
                    // Split does not trim. "a, b" gives "a" and " b", and the leading space stops
                    // the second ID from matching its stored row.
                    updateIDS = row["INORDERTIME_SET_IDS"].ToString().Split(',');
                    updateControlIDS = row["UPDATE_CONTROL_IDS"].ToString().Split(',');
                    // The two lists pair by position. For example, "a,b" with "x,y" means record a
                    // expects control ID x and record b expects y.
                    if (updateIDS.Length != updateControlIDS.Length)
                    {
                        throw new DataAccessException("主键ID与控制ID个数不一致");
                    }

                    // These four keys are both the lookup filters and part of the data for the
                    // later inserts. SET_MODE here comes from the row, even though the inserts
                    // below force base-series mode.
                    dicRow["BASE_SERIES_ID"] = row["BASE_SERIES_ID"].ToString();
                    dicRow["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();
                    dicRow["USER_ID"] = dicPurOrderDuration["USER_ID"].ToString();
                    dicRow["SET_MODE"] = row["SET_MODE"].ToString();

                    // The lookup counts the stored rows for this series, brand and row mode. Only
                    // the count is compared with the sent IDs. The log and delete statements then
                    // check each ID with its control ID.
                    spa = new SqlQueryParser();
                    spa.Sql(@"SELECT  B.INORDERTIME_SET_ID,B.CREATOR,B.CREATED_DATE  ,B.UPDATE_CONTROL_ID
                                FROM T_VE_DB_INORDERTIME_SET B 
                                WHERE B.IS_ENABLE IN('1','0' ) ");
                    spa.Sql("BASE_SERIES_ID", "AND B.BASE_SERIES_ID =@BASE_SERIES_ID", DbDataType.VarChar);
                    spa.Sql("CAR_BRAND_CODE", "AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
                    spa.Sql("SET_MODE", " AND B.SET_MODE = @SET_MODE", DbDataType.VarChar);
                    // dicRow still holds values left from the previous row's inserts. Only keys
                    // with a registered fragment (BASE_SERIES_ID, CAR_BRAND_CODE, SET_MODE) affect
                    // this query.
                    dtSearch = spa.Query(dicRow, tran);
                    // The number of stored rows for this series, brand and mode must equal the
                    // number of IDs sent. A mismatch means someone else added or removed dealer
                    // rows since the screen was read, and the save is rejected.
                    if (dtSearch != null && dtSearch.Rows.Count > 0 && dtSearch.Rows.Count == updateIDS.Length)
                    {
                        // One dictionary is reused for every old record. It is cleared at the top
                        // of each pass, so only the three keys added below are bound.
                        dicLog = new Dictionary<string, string>();
                        for (i = 0; i < updateIDS.Length; i++)
                        {
                            dicLog.Clear();
                            dicLog.Add("INORDERTIME_SET_ID", updateIDS[i].ToString());
                            dicLog.Add("UPDATE_CONTROL_ID", updateControlIDS[i].ToString());
                            dicLog.Add("USER_ID", dicPurOrderDuration["USER_ID"].ToString());

                            // In base-series mode the log row gets a fresh SYS_GUID as its ID, so
                            // it does not keep the original INORDERTIME_SET_ID. The per-model
                            // batch keeps the original ID in its log copy.
                            string sqlLog = @"INSERT INTO  T_VE_DB_INORDERTIME_SET_LOG A 	/*采购单确认时间范围设置日志表*/
                                                        (
	                                                         A.INORDERTIME_SET_ID,
	                                                         A.SET_MODE,
	                                                         A.BASE_SERIES_ID,
	                                                         A.CAR_CONFIG_ID,
	                                                         A.DLR_ID,
	                                                         A.COMFIRM_BEGIN_DATE,
	                                                         A.COMFIRM_END_DATE,
	                                                         A.LIMIT_BEGIN_DATE,
	                                                         A.LIMIT_END_DATE,
	                                                         A.CAR_BRAND_CODE,
	                                                         A.CREATOR,
	                                                         A.CREATED_DATE,
	                                                         A.MODIFIER,
	                                                         A.LAST_UPDATED_DATE,
	                                                         A.IS_ENABLE,
	                                                         A.SDP_USER_ID,
	                                                         A.SDP_ORG_ID,
	                                                         A.UPDATE_CONTROL_ID
                                                        )
                                                        SELECT 	 SYS_GUID(),	/*采购单确认时间范围设置ID*/
	                                                         A.SET_MODE,	/*设置模式*/
	                                                         A.BASE_SERIES_ID,	/*基准车系ID*/
	                                                         A.CAR_CONFIG_ID,	/*车型配置ID*/
	                                                         A.DLR_ID,	/*专营店ID*/
	                                                         A.COMFIRM_BEGIN_DATE,	/*确认开始时间*/
	                                                         A.COMFIRM_END_DATE,	/*确认结束时间*/
	                                                         A.LIMIT_BEGIN_DATE,	/*限制开始时间*/
	                                                         A.LIMIT_END_DATE,	/*限制结束时间*/
	                                                         A.CAR_BRAND_CODE,	/*品牌编码*/
	                                                         A.CREATOR,	/*创建人*/
	                                                         A.CREATED_DATE,	/*创建时间*/
                                                                  @USER_ID,	/*最后更新人员*/
	                                                                   SYSDATE,	/*最后更新时间*/
	                                                         A.IS_ENABLE,	/*是否可用*/
	                                                         A.SDP_USER_ID,	/*SDP用户ID*/
	                                                         A.SDP_ORG_ID,	/*SDP组织ID*/
	                                                         A.UPDATE_CONTROL_ID	/*并发控制字段*/
                                                        FROM  T_VE_DB_INORDERTIME_SET A 	/*采购单确认时间范围设置*/
                                                        WHERE A.INORDERTIME_SET_ID=@INORDERTIME_SET_ID AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 

          ";//插入到日志表
                            // Each old record is copied to the log under a fresh ID and then
                            // deleted. Both statements match on the control ID, so any concurrent
                            // change makes one of them hit zero rows and throw.
                            if (SqlQueryParser.Update(sqlLog, dicLog, tran,
                            new string[] { "USER_ID" ,
                                           "INORDERTIME_SET_ID",
                                            "UPDATE_CONTROL_ID"
                            }) <= 0)
                            {
                                throw new ConcurrencyException("记录采购单车型限制时间范围日志失败！");
                            }

                            // The delete runs after the log copy within the same pass. Each old
                            // record is therefore in the log before it leaves the settings table.
                            string sqlDelete = @"   DELETE FROM T_VE_DB_INORDERTIME_SET A 
           WHERE A.INORDERTIME_SET_ID=@INORDERTIME_SET_ID AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";//删除旧的数据

                            if (SqlQueryParser.Update(sqlDelete, dicLog, tran,
                            new string[] { "INORDERTIME_SET_ID",
                                            "UPDATE_CONTROL_ID"
                            }) <= 0)
                            {
                                throw new ConcurrencyException("删除采购单车型限制时间范围失败！");
                            }
                        }
                    }
                    else
                    {
                        // This covers two cases: no stored rows at all when IDs were sent, and a
                        // count different from the number of IDs sent. For example, three IDs sent
                        // against two stored rows ends here before anything is written for this
                        // row.
                        throw new ConcurrencyException("保存采购单车型限制时间范围失败！");
                    }
                }

                // One setting row is written per dealer in the comma list. For example, "D1,D2,D3"
                // becomes three rows with the same dates.
                string[] dlrIds = row["DLR_IDS"].ToString().Split(',');

                foreach (string dlrID in dlrIds)
                {
                    // The ID is generated in the application, so it is known before the insert
                    // runs. The per-dealer rows for one batch row each get a different ID.
                    dicRow["INORDERTIME_SET_ID"] = StringHelper.GetGUID();
                    // DateTime.Now.ToString() follows the current culture, while the SQL parses it
                    // as 'YYYY-MM-DD HH24:MI:SS', so the server culture has to produce that
                    // layout.
                    dicRow["CREATED_DATE"] = DateTime.Now.ToString();
                    // COMFIRM_BEGIN_DATE and COMFIRM_END_DATE are passed as the row's text with no
                    // TO_DATE in the SQL. Only the LIMIT pair is parsed with an explicit format.
                    dicRow["DLR_ID"] = dlrID;
                    dicRow["COMFIRM_BEGIN_DATE"] = row["COMFIRM_BEGIN_DATE"].ToString();
                    dicRow["COMFIRM_END_DATE"] = row["COMFIRM_END_DATE"].ToString();
                    dicRow["LIMIT_BEGIN_DATE"] = row["LIMIT_BEGIN_DATE"].ToString();
                    dicRow["LIMIT_END_DATE"] = row["LIMIT_END_DATE"].ToString();
                    // The mode is forced to base series whatever the row's SET_MODE says.
                    dicRow["SET_MODE"] = ((int)PurchaseOrderConfirmType.BaseSeries).ToString();
                    dicRow["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();
                    dicRow["USER_ID"] = dicPurOrderDuration["USER_ID"].ToString();
                    dicRow["IS_ENABLE"] = row["IS_ENABLE"].ToString();
                    if (row.ContainsColumn("BASE_SERIES_ID")) { dicRow["BASE_SERIES_ID"] = row["BASE_SERIES_ID"].ToString(); }
                    // This insert has no CAR_CONFIG_ID column, so series-mode rows get whatever
                    // the table supplies for it. AddTimeRangeCarConfigLog and
                    // DeleteTimeRangeCarConfig match on CAR_CONFIG_ID and so do not reach these
                    // rows.
                    string sql = @"  INSERT INTO  T_VE_DB_INORDERTIME_SET	/**/
                                              (
	                                              INORDERTIME_SET_ID,
	                                              SET_MODE,
	                                              BASE_SERIES_ID,
	                                              DLR_ID,
	                                              COMFIRM_BEGIN_DATE,
	                                              COMFIRM_END_DATE,
	                                              LIMIT_BEGIN_DATE,
	                                              LIMIT_END_DATE,
	                                              CAR_BRAND_CODE,
	                                              CREATOR,
	                                              CREATED_DATE,
	                                              MODIFIER,
	                                              LAST_UPDATED_DATE,
	                                              IS_ENABLE,
	                                              UPDATE_CONTROL_ID
                                              )
                                              VALUES
                                              (
	                                              @INORDERTIME_SET_ID,	/*INORDERTIME_SET_ID:采购单确认时间范围设置ID*/
	                                              @SET_MODE,	/*SET_MODE:设置模式*/
	                                              @BASE_SERIES_ID,	/*BASE_SERIES_ID:基准车系ID*/
	                                              @DLR_ID,	/*DLR_ID:专营店ID*/
	                                              @COMFIRM_BEGIN_DATE,	/*COMFIRM_BEGIN_DATE:确认开始时间*/
	                                              @COMFIRM_END_DATE,	/*COMFIRM_END_DATE:确认结束时间*/
	                                              TO_DATE(@LIMIT_BEGIN_DATE,'YYYY-MM-DD  HH24:mi:ss'),	/*LIMIT_BEGIN_DATE:限制开始时间*/
	                                              TO_DATE(@LIMIT_END_DATE,'YYYY-MM-DD  HH24:mi:ss'),	/*LIMIT_END_DATE:限制结束时间*/
	                                              @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                                              @USER_ID,	/*CREATOR:创建人*/
	                                                TO_DATE(@CREATED_DATE,'YYYY-MM-DD HH24:MI:SS'),	            /*CREATED_DATE:创建时间*/
	                                              @USER_ID,	/*MODIFIER:最后更新人员*/
	                                              SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                                              @IS_ENABLE,	/* 0:停用 1：启用*/
	                                              SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                                              ) ";
                    // CREATED_DATE is in this key list, so the TO_DATE conversion of the
                    // DateTime.Now text is bound here.
                    if (SqlQueryParser.Update(sql, dicRow, tran,  new string[] {
                        "INORDERTIME_SET_ID",
	                    "SET_MODE", 
	                     "BASE_SERIES_ID",
	                     "DLR_ID", 
	                     "COMFIRM_BEGIN_DATE", 
	                     "COMFIRM_END_DATE", 
	                     "LIMIT_BEGIN_DATE", 
	                     "LIMIT_END_DATE", 
	                     "CAR_BRAND_CODE", 
                          "USER_ID",
	                     "CREATED_DATE",
                          "IS_ENABLE"
                    }) <= 0)
                    {
                        // A failed insert for one dealer stops the whole batch. Earlier dealers
                        // and earlier rows stay written until the caller rolls back.
                        throw new ConcurrencyException("保存采购单车型确认时间范围设置失败！");
                    }
                }
            }
        }
        /// <summary>
        /// 功能描述:采购单确认时间范围设置，以基准车系维度
        //日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        /// <returns></returns>
        public IDictionary<string, object> SavePurOrderDurationViaBaseSeries(DbTransaction tran, IDictionary<string, string> dicPurOrderDuration)
        {
            // The returned dictionary carries only the success flag and message, not the generated
            // INORDERTIME_SET_ID.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            // Every check below tests both key presence and non-empty value. CAR_BRAND_CODE,
            // CAR_CONFIG_ID and the date fields are not checked, so missing values reach the
            // insert as they are.
            if (!dicPurOrderDuration.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicPurOrderDuration["BASE_SERIES_ID"]))
            {
                throw new DataAccessException("基准ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicPurOrderDuration["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicPurOrderDuration["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID参数不存在");
            }
            // SMALL_CAR_TYPE_ID must be present and non-empty, although the insert below does not
            // write it.
            if (!dicPurOrderDuration.ContainsKey("SMALL_CAR_TYPE_ID") || string.IsNullOrEmpty(dicPurOrderDuration["SMALL_CAR_TYPE_ID"]))
            {
                throw new DataAccessException("车型小类参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicPurOrderDuration["IS_ENABLE"]))
            {
                throw new DataAccessException("启用/停用参数不存在");
            }

            // Any incoming ID is replaced so that every insert gets a new key.
            if (dicPurOrderDuration.ContainsKey("INORDERTIME_SET_ID")) dicPurOrderDuration.Remove("INORDERTIME_SET_ID");
            // Both this ID and the forced SET_MODE are written into the caller's dictionary, so
            // the caller can read them after the call.
            dicPurOrderDuration["INORDERTIME_SET_ID"] = StringHelper.GetGUID();
            // Base-series mode is forced whatever SET_MODE the caller sent.
            dicPurOrderDuration["SET_MODE"] = ((int)PurchaseOrderConfirmType.BaseSeries).ToString();

            // Unlike the batch insert, this statement includes CAR_CONFIG_ID, so a base-series row
            // made here can carry a model ID if the caller supplies one.
            string sql = @"INSERT INTO  T_VE_DB_INORDERTIME_SET	/**/
                                        (
	                                        INORDERTIME_SET_ID,
	                                        SET_MODE,
	                                        BASE_SERIES_ID,
	                                        CAR_CONFIG_ID,
	                                        DLR_ID,
	                                        COMFIRM_BEGIN_DATE,
	                                        COMFIRM_END_DATE,
	                                        LIMIT_BEGIN_DATE,
	                                        LIMIT_END_DATE,
	                                        CAR_BRAND_CODE,
	                                        CREATOR,
	                                        CREATED_DATE,
	                                        MODIFIER,
	                                        LAST_UPDATED_DATE,
	                                        IS_ENABLE,
	                                        UPDATE_CONTROL_ID
                                        )
                                        VALUES
                                        (
	                                        @INORDERTIME_SET_ID,	/*INORDERTIME_SET_ID:采购单确认时间范围设置ID*/
	                                        @SET_MODE,	/*SET_MODE:设置模式*/
	                                        @BASE_SERIES_ID,	/*BASE_SERIES_ID:基准车系ID*/
	                                        @CAR_CONFIG_ID,	/*CAR_CONFIG_ID:车型配置ID*/
	                                        @DLR_ID,	/*DLR_ID:专营店ID*/
	                                        @COMFIRM_BEGIN_DATE,	/*COMFIRM_BEGIN_DATE:确认开始时间*/
	                                        @COMFIRM_END_DATE,	/*COMFIRM_END_DATE:确认结束时间*/
	                                        TO_DATE(@LIMIT_BEGIN_DATE,'YYYY-MM-DD  HH24:mi:ss'),	/*LIMIT_BEGIN_DATE:限制开始时间*/
	                                        TO_DATE(@LIMIT_END_DATE,'YYYY-MM-DD  HH24:mi:ss'),	/*LIMIT_END_DATE:限制结束时间*/
	                                        @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                                        @USER_ID,	/*CREATOR:创建人*/
	                                        TO_DATE(@CREATED_DATE,'YYYY-MM-DD HH24:MI:SS'),	            /*CREATED_DATE:创建时间*/
	                                        @USER_ID,	/*MODIFIER:最后更新人员*/
	                                        SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                                        @IS_ENABLE,	/* 0:停用 1：启用*/
	                                        SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                                        )

          ";
            // CREATED_DATE is not in the bound key list even though the SQL uses @CREATED_DATE.
            if (SqlQueryParser.Update(sql, dicPurOrderDuration, tran, new string[] {"INORDERTIME_SET_ID",
	                                        "SET_MODE",
	                                        "BASE_SERIES_ID",
	                                        "CAR_CONFIG_ID",
	                                        "DLR_ID",
	                                        "COMFIRM_BEGIN_DATE",
	                                        "COMFIRM_END_DATE",
	                                        "LIMIT_BEGIN_DATE",
	                                        "LIMIT_END_DATE",
	                                        "CAR_BRAND_CODE",
	                                          "USER_ID",
	                                              "IS_ENABLE"	}) <= 0)
            {
                // Zero rows from a plain insert is reported with the same exception type as a
                // concurrency conflict.
                throw new ConcurrencyException("新增采购单车型确认时间范围设置失败！");
            }
            // Success is reported only after the insert has affected at least one row.
            dicRow[MessageType.消息返回标记] = "1";
            dicRow[MessageType.用户提醒信息] = "新增采购单车型确认时间范围设置成功！";
            return dicRow;
        }

        /// <summary>
        /// 批量修改采购单确认时间进行限制
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        public void SaveBatchPurOrderDurationCarConfig(DbTransaction tran, IDictionary<string, object> dicPurOrderDuration)
        {
            // This mirrors the base-series batch. It differs in its lookup filters, in how old
            // records are retired and in the forced SET_MODE.
            if (tran == null)
                throw new DataAccessException("事务为空！");
            if (!dicPurOrderDuration.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicPurOrderDuration["USER_ID"].ToString()))
            {
                throw new DataAccessException("USER_ID为空！");
            }
            // As in the base-series batch, a missing key or a value of the wrong type throws a
            // system exception here, not a DataAccessException.
            DataTable dt = (DataTable)dicPurOrderDuration["DT_PARAIN"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("采购单车型确认时间范围DataTable不存在");
            }
            IDictionary<string, string> dicRow = dicPurOrderDuration.DicConstructWithChange();
            string[] updateIDS = null; string[] updateControlIDS = null;
            SqlQueryParser spa = null;
            DataTable dtSearch = null;
            IDictionary<string, string> dicLog = null;
            int i = 0;
            foreach (DataRow row in dt.Rows)
            {
                // CAR_CONFIG_ID is required here, while BASE_SERIES_ID is not validated. An empty
                // series ID is inserted as it comes, but the column itself must exist because it
                // is read further down.
                if (string.IsNullOrEmpty(row["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("CAR_CONFIG_ID不存在");
                }
                if (string.IsNullOrEmpty(row["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("CAR_BRAND_CODE不存在");
                }
                if (string.IsNullOrEmpty(row["IS_ENABLE"].ToString()))
                {
                    throw new DataAccessException("IS_ENABLE不存在");
                }
                if (string.IsNullOrEmpty(row["DLR_IDS"].ToString()))
                {
                    throw new DataAccessException("DLR_IDS不存在");
                }

                if (!string.IsNullOrEmpty(row["INORDERTIME_SET_IDS"].ToString()) && !string.IsNullOrEmpty(row["UPDATE_CONTROL_IDS"].ToString()))
                {
                    // Entries are not trimmed, and "x, y" leaves a leading space on the second ID.
                    updateIDS = row["INORDERTIME_SET_IDS"].ToString().Split(',');
                    updateControlIDS = row["UPDATE_CONTROL_IDS"].ToString().Split(',');
                    if (updateIDS.Length != updateControlIDS.Length)
                    {
                        throw new DataAccessException("主键ID与控制ID个数不一致");
                    }

                    // SET_MODE is set on dicRow, but the lookup below registers no SET_MODE
                    // fragment, so it has no effect on this query.
                    dicRow["CAR_CONFIG_ID"] = row["CAR_CONFIG_ID"].ToString();
                    dicRow["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();
                    dicRow["USER_ID"] = dicPurOrderDuration["USER_ID"].ToString();
                    dicRow["SET_MODE"] = row["SET_MODE"].ToString();
                    spa = new SqlQueryParser();
                    spa.Sql(@"SELECT  B.INORDERTIME_SET_ID,B.CREATOR,B.CREATED_DATE  ,B.UPDATE_CONTROL_ID
                                FROM T_VE_DB_INORDERTIME_SET B 
                                WHERE B.IS_ENABLE IN('1','0' ) ");
                    // The count is over every enabled or disabled row for this model and brand, in
                    // any mode. Model rows created in another mode still count against the IDs
                    // sent.
                    spa.Sql("CAR_CONFIG_ID", " AND B.CAR_CONFIG_ID =@CAR_CONFIG_ID  ", DbDataType.VarChar);
                    spa.Sql("CAR_BRAND_CODE", "AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VarChar);
                    dtSearch = spa.Query(dicRow, tran);
                    // As in the base-series batch, only the count is compared. The per-ID
                    // statements then match each record on its ID and control ID.
                    if (dtSearch != null && dtSearch.Rows.Count > 0 && dtSearch.Rows.Count == updateIDS.Length)
                    {
                        // The dictionary built here is cleared at the start of every pass, so only
                        // the three keys added there are bound.
                        dicLog = dicPurOrderDuration.DicConstructWithChange();
                        for (i = 0; i < updateIDS.Length; i++)
                        {
                            dicLog.Clear();
                            dicLog.Add("INORDERTIME_SET_ID", updateIDS[i].ToString());
                            dicLog.Add("UPDATE_CONTROL_ID", updateControlIDS[i].ToString());
                            dicLog.Add("USER_ID", dicPurOrderDuration["USER_ID"].ToString());
                            // In this per-model batch, each old record is first disabled and given
                            // a new control ID. It is then copied to the log, keeping its own ID,
                            // and it is never deleted.
                            string sqlLog = @" UPDATE  T_VE_DB_INORDERTIME_SET A 	/*保留原纪录为业务日志纪录*/
                                                    SET  
                                                     A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                                     A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                                       A.IS_ENABLE='0' ,
                                                    A.UPDATE_CONTROL_ID  =SYS_GUID()  /*并发控制字段*/
                                                    WHERE A.INORDERTIME_SET_ID=@INORDERTIME_SET_ID 
                                                    AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 
                                                  ";

                            // The old record is switched to disabled and given a new control ID
                            // instead of being deleted. It stays in the settings table, and it is
                            // still counted by this method's lookup on the next save.
                            if (SqlQueryParser.Update(sqlLog, dicLog, tran,
                            new string[] { "USER_ID" ,
                                           "INORDERTIME_SET_ID",
                                            "UPDATE_CONTROL_ID"
                            }) <= 0)
                            {
                                throw new ConcurrencyException("删除采购单车型限制时间范围失败！");
                            }
                            // This log copy keeps the original INORDERTIME_SET_ID, so log and
                            // current row share the ID, unlike the base-series batch.
                            string sqlDelete = @"INSERT INTO  T_VE_DB_INORDERTIME_SET_LOG A 	/*采购单确认时间范围设置日志表*/
                                                        (
	                                                         A.INORDERTIME_SET_ID,
	                                                         A.SET_MODE,
	                                                         A.BASE_SERIES_ID,
	                                                         A.CAR_CONFIG_ID,
	                                                         A.DLR_ID,
	                                                         A.COMFIRM_BEGIN_DATE,
	                                                         A.COMFIRM_END_DATE,
	                                                         A.LIMIT_BEGIN_DATE,
	                                                         A.LIMIT_END_DATE,
	                                                         A.CAR_BRAND_CODE,
	                                                         A.CREATOR,
	                                                         A.CREATED_DATE,
	                                                         A.MODIFIER,
	                                                         A.LAST_UPDATED_DATE,
	                                                         A.IS_ENABLE,
	                                                         A.SDP_USER_ID,
	                                                         A.SDP_ORG_ID,
	                                                         A.UPDATE_CONTROL_ID
                                                        )
                                                        SELECT 	 A.INORDERTIME_SET_ID,	/*采购单确认时间范围设置ID*/
	                                                         A.SET_MODE,	/*设置模式*/
	                                                         A.BASE_SERIES_ID,	/*基准车系ID*/
	                                                         A.CAR_CONFIG_ID,	/*车型配置ID*/
	                                                         A.DLR_ID,	/*专营店ID*/
	                                                         A.COMFIRM_BEGIN_DATE,	/*确认开始时间*/
	                                                         A.COMFIRM_END_DATE,	/*确认结束时间*/
	                                                         A.LIMIT_BEGIN_DATE,	/*限制开始时间*/
	                                                         A.LIMIT_END_DATE,	/*限制结束时间*/
	                                                         A.CAR_BRAND_CODE,	/*品牌编码*/
	                                                         A.CREATOR,	/*创建人*/
	                                                         A.CREATED_DATE,	/*创建时间*/
                                                                  @USER_ID,	/*最后更新人员*/
	                                                                   SYSDATE,	/*最后更新时间*/
	                                                         A.IS_ENABLE,	/*是否可用*/
	                                                         A.SDP_USER_ID,	/*SDP用户ID*/
	                                                         A.SDP_ORG_ID,	/*SDP组织ID*/
	                                                         A.UPDATE_CONTROL_ID	/*并发控制字段*/
                                                        FROM  T_VE_DB_INORDERTIME_SET A 	/*采购单确认时间范围设置*/
                                                        WHERE A.INORDERTIME_SET_ID=@INORDERTIME_SET_ID AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";
                            // The log copy matches on the original UPDATE_CONTROL_ID, which the
                            // update just above has already replaced, so this insert finds no row.
                            if (SqlQueryParser.Update(sqlDelete, dicLog, tran,
                            new string[] { "USER_ID",
                                            "INORDERTIME_SET_ID",
                                            "UPDATE_CONTROL_ID"
                            }) <= 0)
                            {
                                throw new ConcurrencyException("记录采购单车型限制时间范围日志失败！");
                            }
                        }
                    }
                    else
                    {
                        // This is reached when no stored rows match, or when the stored count
                        // differs from the number of IDs sent.
                        throw new ConcurrencyException("保存采购单车型限制时间范围失败！");
                    }
                }
                // One setting row is inserted for each entry, empty entries included, as in the
                // base-series batch.
                string[] dlrIds = row["DLR_IDS"].ToString().Split(',');

                foreach (string dlrID in dlrIds)
                {
                    dicRow["INORDERTIME_SET_ID"] = StringHelper.GetGUID();
                    dicRow["CREATED_DATE"] = DateTime.Now.ToString();
                    dicRow["DLR_ID"] = dlrID;
                    // Both the series ID and the model ID come from the row, so this row can be
                    // found by series and by model.
                    dicRow["BASE_SERIES_ID"] = row["BASE_SERIES_ID"].ToString();
                    dicRow["CAR_CONFIG_ID"] = row["CAR_CONFIG_ID"].ToString();
                    dicRow["COMFIRM_BEGIN_DATE"] = row["COMFIRM_BEGIN_DATE"].ToString();
                    dicRow["COMFIRM_END_DATE"] = row["COMFIRM_END_DATE"].ToString();
                    dicRow["LIMIT_BEGIN_DATE"] = row["LIMIT_BEGIN_DATE"].ToString();
                    dicRow["LIMIT_END_DATE"] = row["LIMIT_END_DATE"].ToString();
                    // The mode is forced to car configuration. BASE_SERIES_ID and CAR_CONFIG_ID
                    // are both taken from the row.
                    dicRow["SET_MODE"] = ((int)PurchaseOrderConfirmType.CarConfig).ToString();
                    dicRow["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();
                    dicRow["USER_ID"] = dicPurOrderDuration["USER_ID"].ToString();
                    dicRow["IS_ENABLE"] = row["IS_ENABLE"].ToString();
                    // Apart from CAR_CONFIG_ID and the forced mode, this statement has the same
                    // columns and conversions as the base-series batch insert.
                    string sql = @"INSERT INTO  T_VE_DB_INORDERTIME_SET	/**/
                                                  (
	                                                  INORDERTIME_SET_ID,
	                                                  SET_MODE,
	                                                  BASE_SERIES_ID,
	                                                  CAR_CONFIG_ID,
	                                                  DLR_ID,
	                                                  COMFIRM_BEGIN_DATE,
	                                                  COMFIRM_END_DATE,
	                                                  LIMIT_BEGIN_DATE,
	                                                  LIMIT_END_DATE,
	                                                  CAR_BRAND_CODE,
	                                                  CREATOR,
	                                                  CREATED_DATE,
	                                                  MODIFIER,
	                                                  LAST_UPDATED_DATE,
	                                                  IS_ENABLE,
	                                                  UPDATE_CONTROL_ID
                                                  )
                                                  VALUES
                                                  (
	                                                  @INORDERTIME_SET_ID,	/*INORDERTIME_SET_ID:采购单确认时间范围设置ID*/
	                                                  @SET_MODE,	/*SET_MODE:设置模式*/
	                                                  @BASE_SERIES_ID,	/*BASE_SERIES_ID:基准车系ID*/
	                                                  @CAR_CONFIG_ID,	/*CAR_CONFIG_ID:车型配置ID*/
	                                                  @DLR_ID,	/*DLR_ID:专营店ID*/
	                                                  @COMFIRM_BEGIN_DATE,	/*COMFIRM_BEGIN_DATE:确认开始时间*/
	                                                  @COMFIRM_END_DATE,	/*COMFIRM_END_DATE:确认结束时间*/
	                                                  TO_DATE(@LIMIT_BEGIN_DATE,'YYYY-MM-DD  HH24:mi:ss'),	/*LIMIT_BEGIN_DATE:限制开始时间*/
	                                                  TO_DATE(@LIMIT_END_DATE,'YYYY-MM-DD  HH24:mi:ss'),	/*LIMIT_END_DATE:限制结束时间*/
	                                                  @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                                                  @USER_ID,	/*CREATOR:创建人*/
	                                                    TO_DATE(@CREATED_DATE,'YYYY-MM-DD HH24:MI:SS'),	            /*CREATED_DATE:创建时间*/
	                                                  @USER_ID,	/*MODIFIER:最后更新人员*/
	                                                  SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                                                  @IS_ENABLE,	/* 0:停用 1：启用*/
	                                                  SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                                                  )

                                                  ";
                    // The trailing comma after the last key is legal in a C# array initializer and
                    // does not add an entry.
                    if (SqlQueryParser.Update(sql, dicRow, tran, new string[] {
                        "INORDERTIME_SET_ID",
	                    "SET_MODE",
	                     "BASE_SERIES_ID",
	                    "CAR_CONFIG_ID",
	                     "DLR_ID",
	                     "COMFIRM_BEGIN_DATE",
	                     "COMFIRM_END_DATE",
	                     "LIMIT_BEGIN_DATE",
	                     "LIMIT_END_DATE",
	                     "CAR_BRAND_CODE",
                          "USER_ID",
                          "IS_ENABLE",
                           "CREATED_DATE",
                    }) <= 0)
                    {
                        throw new ConcurrencyException("保存采购单车型确认时间范围设置失败！");
                    }
                }
            }
        }
        /// <summary>
        /// 功能描述:采购单确认时间范围设置，以车型维度
        //日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        /// <returns></returns>
        public IDictionary<string, object> SavePurOrderDurationViaCarConfig(DbTransaction tran, IDictionary<string, string> dicPurOrderDuration)
        {
            // The checks match SavePurOrderDurationViaBaseSeries, including the required
            // SMALL_CAR_TYPE_ID. CAR_CONFIG_ID itself is not checked here.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            if (!dicPurOrderDuration.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicPurOrderDuration["BASE_SERIES_ID"]))
            {
                throw new DataAccessException("基准ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicPurOrderDuration["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicPurOrderDuration["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("SMALL_CAR_TYPE_ID") || string.IsNullOrEmpty(dicPurOrderDuration["SMALL_CAR_TYPE_ID"]))
            {
                throw new DataAccessException("车型小类参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicPurOrderDuration["IS_ENABLE"]))
            {
                throw new DataAccessException("启用/停用参数不存在");
            }


            // Any caller-supplied ID is dropped, and a new GUID takes its place in the caller's
            // dictionary.
            if (dicPurOrderDuration.ContainsKey("INORDERTIME_SET_ID")) dicPurOrderDuration.Remove("INORDERTIME_SET_ID");
            dicPurOrderDuration["INORDERTIME_SET_ID"] = StringHelper.GetGUID();
            // Car-configuration mode is forced whatever SET_MODE the caller sent.
            dicPurOrderDuration["SET_MODE"] = ((int)PurchaseOrderConfirmType.CarConfig).ToString();
            // The insert SQL comes from the statement stored under this key rather than from
            // inline text.
            if (DBHelper.UpdateDataInfo(strSqlPre + "新增采购单车型确认时间范围设置", dicPurOrderDuration, tran) <= 0)
            {
                // A stored statement that affects no rows is reported as a concurrency failure,
                // the same as the inline inserts.
                throw new ConcurrencyException("新增采购单车型确认时间范围设置失败！");
            }
            // Only the flag and message are returned. The new ID is left in the caller's
            // dictionary.
            dicRow[MessageType.消息返回标记] = "1";
            dicRow[MessageType.用户提醒信息] = "新增采购单车型确认时间范围设置成功！";
            return dicRow;
        }
        /// <summary>
        /// 功能描述:采购单确认时间范围编辑操作
        //日期：2013.06.27
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        public void UpdatePurOrderDuration(DbTransaction tran, IDictionary<string, string> dicPurOrderDuration)
        {
            // dicLog is derived from the input before validation runs. If validation fails,
            // nothing has been written.
            IDictionary<string, string> dicLog = dicPurOrderDuration.DicConstruct();
            // The ID and control ID identify the record being replaced. Together with dealer,
            // brand and flag, they must all be non-empty before anything runs.
            if (!dicPurOrderDuration.ContainsKey("INORDERTIME_SET_ID") || string.IsNullOrEmpty(dicPurOrderDuration["INORDERTIME_SET_ID"]))
            {
                throw new DataAccessException("采购单确认时间范围设置ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicPurOrderDuration["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("原有的并发控制ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicPurOrderDuration["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicPurOrderDuration["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码参数不存在");
            }
            if (!dicPurOrderDuration.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicPurOrderDuration["IS_ENABLE"]))
            {
                throw new DataAccessException("启用/停用参数不存在");
            }

            // Trimmed copies of the ID and control ID go to the log statement. The caller's
            // dictionary keeps the untrimmed values for the later insert.
            dicLog.Add("INORDERTIME_SET_ID", dicPurOrderDuration["INORDERTIME_SET_ID"].ToString().Trim());
            dicLog.Add("UPDATE_CONTROL_ID", dicPurOrderDuration["UPDATE_CONTROL_ID"].ToString().Trim());
            // USER_ID is not among the checked keys. A missing key throws KeyNotFoundException
            // here, after validation but before any write.
            dicLog.Add("USER_ID", dicPurOrderDuration["USER_ID"].ToString().Trim());
            // The log step runs first. Zero rows means the record was not found under the given ID
            // and control ID, and the method stops before inserting the replacement.
            if (DBHelper.UpdateDataInfo(strSqlPre + "记录采购单车型确认时间范围设置日志", dicLog, tran) <= 0)
            {
                throw new ConcurrencyException("删除原有采购单车型确认时间范围设置失败！");
            }
            // An edit logs the old record through the stored statement and then inserts a
            // replacement under a new ID. It never updates the row in place.
            dicPurOrderDuration["INORDERTIME_SET_ID"] = StringHelper.GetGUID();
            // The replacement is inserted from the caller's dictionary, which now holds the new
            // ID. That dictionary is also where the caller finds the new ID afterwards.
            if (DBHelper.UpdateDataInfo(strSqlPre + "新增采购单车型确认时间范围设置", dicPurOrderDuration, tran) <= 0)
            {
                throw new ConcurrencyException("修改采购单车型确认时间范围设置失败！");
            }

        }
        /// <summary>
        /// 功能描述:检查当前时间是否可进行采购单确认
        //日期：2013.06.28
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, string> CheckPurOrderCanConfirm(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // dicParameter must also carry CAR_BRAND_CODE and SET_MODE. The switch lookup indexes
            // CAR_BRAND_CODE directly, and QueryPurOrderDuration throws when SET_MODE is empty.
            if (dicParameter == null)
                throw new DataAccessException("Dic参数null异常");
            // The dictionary returned holds only the flag and the tip. No dates or matched rows
            // are passed back.
            IDictionary<string, string> dicRow = new Dictionary<string, string>();
            // Checks run in three stages: the global confirm time window, then the brand's range
            // switch, then, only if the switch is on, the per-series or per-model windows. Each
            // later stage can overwrite the result of the one before.
            bool canConfirm = true;
            // The tip starts empty. Each stage below either sets it or leaves the one from the
            // stage before.
            string tip = string.Empty;
            // The switch starts off. Only a stored value of exactly "1" turns on the third stage.
            bool switchOn = false;
            //1：核查是否满足采购单总开关配置
            DataTable dt = QueryPurOrderConfirmSetting(tran, dicParameter);
            // With no timing row at all, confirmation is refused at this stage. A range switch
            // that is on can still overturn that in stage three.
            if (dt == null || dt.Rows == null || dt.Rows.Count == 0)
            {
                canConfirm = false;
                tip = "未找到采购单确认时机设置配置";
            }
            else
            {
                // If rows exist but none is enabled, the method keeps this negative result and its
                // tip.
                canConfirm = false;
                // These defaults stand if every row is disabled or the first enabled row has a
                // TIME_TYPE other than "1" or "2".
                tip = "未包含合法的采购单确认时机设置";
                // Disabled rows are skipped. The loop stops at the first row with IS_ENABLE "1".
                foreach (DataRow row in dt.Rows)
                {
                    if (row["IS_ENABLE"].ToString() == "1")
                    {//设置为启用状态
                        // For example, with BEGIN_DATE 08:00 and END_DATE 18:00, a check at 12:00
                        // allows confirmation and one at 19:00 refuses it.
                        if (row["TIME_TYPE"].ToString() == "1")
                        {//起始->终止时间
                            // In the start-to-end window mode (TIME_TYPE "1"), confirming is
                            // allowed only when now falls inside [BEGIN_DATE, END_DATE]. Both ends
                            // are inclusive. The comparison works on the DateTime values in the
                            // row, not on the formatted BTIME/ETIME strings.
                            if (DateTime.Now.CompareTo(row["BEGIN_DATE"]) >= 0 && DateTime.Now.CompareTo(row["END_DATE"]) <= 0)
                            {
                                // A moment equal to either bound counts as inside, because both
                                // comparisons include equality.
                                canConfirm = true;
                                tip = "当前时间采购单可以确认";
                            }
                            else
                            {
                                canConfirm = false;
                                tip = "当前时间采购单不可以确认";
                            }
                        }
                        else if (row["TIME_TYPE"].ToString() == "2")
                        {//当设置为明细值为2：终止->合理值
                            // TIME_TYPE "2" inverts the window: now inside [BEGIN_DATE, END_DATE]
                            // blocks confirmation and now outside allows it. Any other TIME_TYPE
                            // leaves the "not valid" result set before the loop.
                            if (DateTime.Now.CompareTo(row["BEGIN_DATE"]) >= 0 && DateTime.Now.CompareTo(row["END_DATE"]) <= 0)
                            {
                                // With the same 08:00 to 18:00 window under TIME_TYPE "2", a check
                                // at 12:00 refuses confirmation and one at 19:00 allows it.
                                canConfirm = false;
                                tip = "当前时间采购单不可以确认";
                            }
                            else
                            {
                                canConfirm = true;
                                tip = "当前时间采购单可以确认";
                            }
                        }
                        // Only the first enabled row is evaluated and later rows are ignored, so
                        // with several enabled rows the row order returned by the query decides
                        // the result.
                        break;
                    }
                    else
                    { //设置为停用状态
                        // Disabled timing rows have no effect on the result.
                        continue;
                    }
                }

            }
            //2：检查是否满足采购单范围限制总开关设置
            IDictionary<string, string> dicPurOrderDurationSwitch = QueryPurOrderDurationSwitch(tran, dicParameter["CAR_BRAND_CODE"].ToString());
            if (!dicPurOrderDurationSwitch.ContainsKey("SwitchValue"))
            {
                canConfirm = false;
                tip = "默认关闭采购单时间范围设置总开关";
            }

            // Only "1" turns the range stage on, and "0" leaves the stage-one result as the final
            // answer.
            if (dicPurOrderDurationSwitch.ContainsKey("SwitchValue") && dicPurOrderDurationSwitch["SwitchValue"].Equals("1"))
            {
                switchOn = true;
            }
            else if (dicPurOrderDurationSwitch["SwitchValue"].Equals("0"))
            {
                switchOn = false;
            }
            else
            {
                // Any other stored value stops the whole check with an exception instead of
                // returning a flag. An empty string from a null parameter value is one such case.
                throw new DataAccessException("采购单时间范围设置数据异常");
            }
            //  <T_VE_DB_INORDERTIME_SET, 采购单确认时机设置表,TIMETYPE, 数字,2,,采购单确认类型 1:限制时间  ２:优先时间
            // 3:根据设置的时间范围(主要包括限制时间开始和结束，确认时间开始和结束)检查当前时间是否可以采购单确认
            if (switchOn)
            {//1:开关已打开，检查采购单确认时间范围配置
                // The same parameter dictionary is reused, so its SET_MODE picks series or model
                // mode and any BASE_SERIES_IDS or CAR_CONFIG_IDS narrow the rows. Without ID
                // lists, every series or model of the brand comes back.
                dt = QueryPurOrderDuration(tran, dicParameter);
                // If the first row holds a database null in a compared date, DateTime.CompareTo
                // throws ArgumentException, because DBNull is not a DateTime. Because nulls sort
                // last, this happens only when no returned row has dates.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first row returned by QueryPurOrderDuration is used. That query
                    // orders by COMFIRM_BEGIN_DATE, so the row with the earliest confirm start
                    // wins. If no rows come back, the result from the global setting stands.
                    if (DateTime.Now.CompareTo(dt.Rows[0]["COMFIRM_BEGIN_DATE"]) >= 0 && DateTime.Now.CompareTo(dt.Rows[0]["COMFIRM_END_DATE"]) <= 0)
                    {//限制时间内
                        // For example, with a confirm window of 08:00 to 18:00 and now at 12:30,
                        // this first test sets the result to allowed.
                        canConfirm = true;
                        tip = "当前时间采购单可以确认";
                    }
                    else
                    {
                        canConfirm = false;
                        tip = "当前时间采购单不可以确认";
                    }
                    //优先考虑不让采购单确认 
                    if (DateTime.Now.CompareTo(dt.Rows[0]["LIMIT_END_DATE"]) <= 0 && DateTime.Now.CompareTo(dt.Rows[0]["LIMIT_BEGIN_DATE"]) >= 0)
                    {
                        // Continuing the example, with a limit window of 12:00 to 13:00 and now at
                        // 12:30, this test sets the result to refused. At 20:00 the first test
                        // refuses and this one allows, so the limit window test decides the final
                        // result.
                        canConfirm = false;
                        tip = "当前时间采购单不可以确认";
                    }
                    else
                    {
                        canConfirm = true;
                        tip = "当前时间采购单可以确认";

                    }

                }

            }
            // The return flag is "1" when confirmation is allowed and "0" when it is not. The tip
            // always describes the last stage that set the result.
            dicRow[MessageType.消息返回标记] = canConfirm ? "1" : "0";
            // The tip is always one of the fixed texts set above. It is never empty after stage
            // one runs, because that stage assigns a tip on every branch.
            dicRow[MessageType.用户提醒信息] = tip;
            return dicRow;
        }
        /// <summary>
        /// 功能描述:采购单确认时间范围设置
        //日期：2013.06.27
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public void SaveBatchPurOrderDuration(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // The argument order here is dictionary then transaction, the reverse of every other
            // method. Both IDs come from SYS_GUID and CREATED_DATE from SYSDATE, and nothing is
            // validated or logged beforehand.
            int rowCount = SqlQueryParser.Update(@"INSERT INTO  T_VE_DB_INORDERTIME_SET A 	/*采购单确认时间范围设置*/
                (
	                 A.INORDERTIME_SET_ID,
	                 A.SET_MODE,
	                 A.BASE_SERIES_ID,
	                 A.CAR_CONFIG_ID,
	                 A.DLR_ID,
	                 A.COMFIRM_BEGIN_DATE,
	                 A.COMFIRM_END_DATE,
	                 A.LIMIT_BEGIN_DATE,
	                 A.LIMIT_END_DATE,
	                 A.CAR_BRAND_CODE,
	                 A.CREATOR,
	                 A.CREATED_DATE,
	                 A.MODIFIER,
	                 A.LAST_UPDATED_DATE,
	                 A.IS_ENABLE,
	                 A.UPDATE_CONTROL_ID
                )
                VALUES
                (
	                SYS_GUID(),	/*INORDERTIME_SET_ID:采购单确认时间范围设置ID*/
	                @SET_MODE,	/*SET_MODE:设置模式*/
	                @BASE_SERIES_ID,	/*BASE_SERIES_ID:基准车系ID*/
	                @CAR_CONFIG_ID,	/*CAR_CONFIG_ID:车型配置ID*/
	                @DLR_ID,	/*DLR_ID:专营店ID*/
	                @COMFIRM_BEGIN_DATE,	/*COMFIRM_BEGIN_DATE:确认开始时间*/
	                @COMFIRM_END_DATE,	/*COMFIRM_END_DATE:确认结束时间*/
	                TO_DATE(@LIMIT_BEGIN_DATE,'YYYY-MM-DD HH24:mi:ss'),	/*LIMIT_BEGIN_DATE:限制开始时间*/
	                TO_DATE(@LIMIT_END_DATE,'YYYY-MM-DD HH24:mi:ss'),	/*LIMIT_END_DATE:限制结束时间*/
	                @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                @USER_ID,	/*CREATOR:创建人*/
	                SYSDATE,	/*CREATED_DATE:创建时间*/
	                @USER_ID,	/*MODIFIER:最后更新人员*/
	                SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                @IS_ENABLE,	/* 0:停用 1：启用*/
	                SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                )
", dicParam, tran, new string[] {
	                "SET_MODE",
	                "BASE_SERIES_ID",
	                "CAR_CONFIG_ID",
	                "DLR_ID",
	                "COMFIRM_BEGIN_DATE",
	                "COMFIRM_END_DATE",
	                "LIMIT_BEGIN_DATE",
	                "LIMIT_END_DATE",
	                "CAR_BRAND_CODE",
	                "IS_ENABLE",
                    "USER_ID"
                });
            // Only a count of zero is treated as a failure here.
            if (rowCount == 0)
            {
                // A negative count would not be caught by this check. Only an exact zero throws.
                throw new ConcurrencyException();
            }
        }


        /// <summary>
        /// This copies every stored row matching the mode, series and model into the log under new
        /// IDs. Zero matches is not an error.
        /// </summary>
        public void AddTimeRangeCarConfigLog(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            // The log copy keeps the row's own MODIFIER and LAST_UPDATED_DATE, unlike the per-ID
            // log copies that write the current user and SYSDATE. SDP_USER_ID and SDP_ORG_ID are
            // not copied.
            int rowCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_INORDERTIME_SET_LOG A /*采购单确认限制时间设置日志表*/
                (A.INORDERTIME_SET_ID,
                 A.SET_MODE,
                 A.BASE_SERIES_ID,
                 A.CAR_CONFIG_ID,
                 A.DLR_ID,
                 A.COMFIRM_BEGIN_DATE,
                 A.COMFIRM_END_DATE,
                 A.LIMIT_BEGIN_DATE,
                 A.LIMIT_END_DATE,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.UPDATE_CONTROL_ID)
                SELECT SYS_GUID(),
                       A.SET_MODE, /*设置模式*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       A.CAR_CONFIG_ID, /*车型配置ID*/
                       A.DLR_ID, /*专营店ID*/
                       A.COMFIRM_BEGIN_DATE, /*确认开始时间*/
                       A.COMFIRM_END_DATE, /*确认结束时间*/
                       A.LIMIT_BEGIN_DATE, /*限制开始时间*/
                       A.LIMIT_END_DATE, /*限制结束时间*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR,
                       A.CREATED_DATE,
                       A.MODIFIER,
                       A.LAST_UPDATED_DATE,
                       A.IS_ENABLE,
                       A.UPDATE_CONTROL_ID
                  FROM T_VE_DB_INORDERTIME_SET A
                 WHERE A.SET_MODE = @SET_MODE
                   AND A.BASE_SERIES_ID = @BASE_SERIES_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID", dicParam, tran, new string[] {"SET_MODE",
	                "BASE_SERIES_ID",
	                "CAR_CONFIG_ID"
                });
        }


        /// <summary>
        /// This copies every row with the given mode and series into the log under new IDs. In
        /// car-configuration mode that covers every model of the series. The row count is not
        /// checked, so zero matches raises no error.
        /// </summary>
        public void AddTimeRangeBaseSeriesLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only SET_MODE and BASE_SERIES_ID are bound. Any CAR_CONFIG_ID in the dictionary is
            // not used here.
            int rowCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_INORDERTIME_SET_LOG A /*采购单确认限制时间设置日志表*/
                (A.INORDERTIME_SET_ID,
                 A.SET_MODE,
                 A.BASE_SERIES_ID,
                 A.CAR_CONFIG_ID,
                 A.DLR_ID,
                 A.COMFIRM_BEGIN_DATE,
                 A.COMFIRM_END_DATE,
                 A.LIMIT_BEGIN_DATE,
                 A.LIMIT_END_DATE,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.UPDATE_CONTROL_ID)
                SELECT SYS_GUID(),
                       A.SET_MODE, /*设置模式*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       A.CAR_CONFIG_ID, /*车型配置ID*/
                       A.DLR_ID, /*专营店ID*/
                       A.COMFIRM_BEGIN_DATE, /*确认开始时间*/
                       A.COMFIRM_END_DATE, /*确认结束时间*/
                       A.LIMIT_BEGIN_DATE, /*限制开始时间*/
                       A.LIMIT_END_DATE, /*限制结束时间*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR,
                       A.CREATED_DATE,
                       A.MODIFIER,
                       A.LAST_UPDATED_DATE,
                       A.IS_ENABLE,
                       A.UPDATE_CONTROL_ID
                  FROM T_VE_DB_INORDERTIME_SET A
                 WHERE A.SET_MODE = @SET_MODE
                   AND A.BASE_SERIES_ID = @BASE_SERIES_ID", dicParam, tran, new string[] {"SET_MODE",
	                "BASE_SERIES_ID"
                });
        }


        /// <summary>
        /// This removes all dealer rows for the mode, series and model with no control-ID check.
        /// Run the matching log method first if history is wanted.
        /// </summary>
        public void DeleteTimeRangeCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Rows with a null CAR_CONFIG_ID never match this equality test, so series-mode rows
            // inserted without a model ID are not removed here.
            int rowCount = SqlQueryParser.Update(@"DELETE FROM T_VE_DB_INORDERTIME_SET TS
               WHERE TS.SET_MODE = @SET_MODE AND TS.BASE_SERIES_ID = @BASE_SERIES_ID AND
               TS.CAR_CONFIG_ID = @CAR_CONFIG_ID", dicParam, tran, new string[] {"SET_MODE", "BASE_SERIES_ID", "CAR_CONFIG_ID" });
        }
        /// <summary>
        /// This removes every row with the given mode and series, with no control-ID check and no
        /// count check. To keep history, call AddTimeRangeBaseSeriesLog with the same dictionary
        /// first.
        /// </summary>
        public void DeleteTimeRangeBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // In car-configuration mode this removes the rows of every model under the series, not
            // just one model.
            int rowCount = SqlQueryParser.Update(@"DELETE FROM T_VE_DB_INORDERTIME_SET TS
               WHERE TS.SET_MODE = @SET_MODE AND TS.BASE_SERIES_ID = @BASE_SERIES_ID",dicParam,tran,new string[]{"SET_MODE", "BASE_SERIES_ID"});
        }

        private static void AppendIdCondition(SqlQueryParser spa, IDictionary<string, string> dicQuery, string ids, string column, string keyPrefix)
        {
            // Values are not trimmed, so a space after a comma stays part of the ID that is
            // compared.
            string[] idArray = ids.Split(',');
            bool first = true;
            for (int n = 0; n < idArray.Length; n++)
            {
                // Empty entries, such as those from ",," or a trailing comma, add neither a key
                // nor a condition.
                if (string.IsNullOrEmpty(idArray[n]))
                {
                    continue;
                }
                // The key uses the split index, not a running count. Skipped entries leave gaps in
                // the numbering, but the keys stay unique within one list.
                string key = keyPrefix + n.ToString();
                // The value goes into dicQuery, and the fragment is registered under the same key.
                // The query must therefore run against this dictionary for the placeholder to be
                // bound.
                dicQuery[key] = idArray[n];
                // Only the first kept entry opens the group with " AND (", and every later entry
                // joins it with " OR ". This keeps the group bound to the rest of the WHERE clause
                // by a single AND.
                spa.Sql(key, (first ? " AND (" : " OR ") + column + " = @" + key + " ", DbDataType.VarChar);
                first = false;
            }
            // The closing parenthesis is added only if at least one ID opened the group. An
            // all-empty list adds no condition at all.
            if (!first)
            {
                // This fragment is registered without a key.
                spa.Sql(") ");
            }
        }
    }
}
