/*
 * Reads and writes the per-brand switch parameters and the time-range rows that keep car
 * configurations out of vehicle assignment. The switch methods pass a brand and parameter codes to
 * DSysInfoConfigure. QueryNotAssginTimeSetSwitch returns the rows under SWITCH_DT, and
 * UpdateSwitch_base takes that same key back to write each row. The two grid queries cross every
 * configuration in the view with every lookup value of one type, then left join the saved time
 * ranges onto that grid. The save methods validate, update or insert single rows inside a
 * transaction the caller supplies. The class holds only readonly strings, so instances share no
 * changing state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
    /// <summary>
    /// 不参与车辆分配时间段设置 
    /// </summary>
    public class DNotAssginTimeSet
    {
        /// <summary>
        /// 废弃,功能调到系统参数节点
        /// </summary>
        private readonly string strPath = "CYVATRA/整车管理/基础数据/车辆分配/不参与车辆分配的时间段设置/";
        //不参与车辆分配时间段设置节点
        private readonly string m_NotAssginTimeSetSwitchCode = "'SYS_VE_PV_00045','SYS_VE_PV_00046','SYS_VE_PV_00047','SYS_VE_PV_00048','SYS_VE_PV_00049'";
        /// <summary>
        /// 根据品牌查询不参与车辆分配时间段设置节点开关
        /// </summary>
        /// <param name="car_brand">品牌编码</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryNotAssginTimeSetSwitch(string car_brand)
        {
            // The method opens its own transaction from the default gateway instead of taking one
            // from the caller, and commits it right after the read.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            IDictionary<string, string> _paramIn = new Dictionary<string, string>();
            // The field holds several already quoted codes joined by commas, and they travel as
            // one string value under a single key.
            _paramIn.Add("PARAMETER_CODE_LIST", m_NotAssginTimeSetSwitchCode);
            _paramIn.Add("CAR_BRAND_CODE", car_brand);
            DataTable dt = DSysInfoConfigure.QuerySysInfoByCodeList(tran, _paramIn);
            _paramIn.Clear();

            tran.Commit();

            // A null table or a table with no rows means the brand has no switch rows, and this is
            // reported only by the DataAccessException below. Success always returns flag "1", the
            // message and the table.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                IDictionary<string, object> _paramOut = new Dictionary<string, object>();
                _paramOut[MessageType.消息返回标记] = "1";
                _paramOut[MessageType.用户提醒信息] = "查询不参与车辆分配时间段设置节点总开关成功！";
                // UpdateSwitch_base reads the table back under this same key. A caller can edit
                // PARAMETER_VALUE in these rows and hand the table back together with
                // CAR_BRAND_CODE and USER_ID.
                _paramOut["SWITCH_DT"] = dt;

                return _paramOut;
            }
            else
                throw new DataAccessException("当前品牌还未设置开关！");
        }
        /// <summary>
        /// 修改不参与车辆分配时间段设置节点开关
        /// </summary>
        /// <param name="dicParam"></param>
        public void UpdateSwitch_base(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // One dictionary is reused for every row. Brand, modifier and DLR_ID are set once, and
            // the three per-row keys are overwritten on each pass. A missing SWITCH_DT,
            // CAR_BRAND_CODE or USER_ID key throws KeyNotFoundException. A SWITCH_DT value that is
            // not a DataTable becomes null through "as", and the loop then fails on dt.Rows.
            IDictionary<string, string> _paramIn = new Dictionary<string, string>();
            DataTable dt = dicParam["SWITCH_DT"] as DataTable;
            _paramIn["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();//品牌
            _paramIn["MODIFIER"] = dicParam["USER_ID"].ToString();              //当前登录系统的用户        
            _paramIn["DLR_ID"] = StaticConstant.MAIN_ID;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row must carry PARAMETER_CODE, PARAMETER_VALUE and UPDATE_CONTROL_ID
                // columns, or the DataRow indexer throws. A DBNull value turns into an empty
                // string.
                _paramIn["PARAMETER_CODE"] = dt.Rows[i]["PARAMETER_CODE"].ToString();
                _paramIn["PARAMETER_VALUE"] = dt.Rows[i]["PARAMETER_VALUE"].ToString();
                _paramIn["UPDATE_CONTROL_ID"] = dt.Rows[i]["UPDATE_CONTROL_ID"].ToString();

                // PARAMETER_VALUE was assigned two lines above, so in practice this check rejects
                // only an empty value, for example a DBNull cell.
                if (!_paramIn.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(_paramIn["PARAMETER_VALUE"].ToString()))
                {
                    throw new DataAccessException("参数值非空异常");
                }
                // Only the exact strings "0" and "1" pass, so "2", " 1" or "true" throw. Rows
                // earlier in the table have already been written through the same transaction when
                // a later row fails. Whether those writes are kept is up to the caller's commit or
                // rollback.
                if (_paramIn["PARAMETER_VALUE"].ToString() != "0" && _paramIn["PARAMETER_VALUE"].ToString() != "1")
                {
                    throw new DataAccessException("参数值超出定义范围");
                }
                //保存设置结果
                DSysInfoConfigure.UpdateSysInfo(tran, _paramIn);
            }
        }
        /// <summary>
        /// 字典类型名
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private string GetCode(IDictionary<string, string> dic)
        {
            // Returns the display name of one enabled value under the fixed lookup type, matched
            // by the LOOKUP_VALUE_CODE entry of dic.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT 
                                    LOOKUP_VALUE_NAME
                                    FROM T_CYVATRA_LOOKUP_VALUE E
                                    WHERE E.LOOKUP_TYPE_CODE = 'VE0203'
                                    AND E.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("LOOKUP_VALUE_CODE", @"   AND E.LOOKUP_VALUE_CODE=@LOOKUP_VALUE_CODE", DbDataType.Char);
            // When no enabled value matches, the table is empty and Rows[0] below throws
            // IndexOutOfRangeException instead of returning an empty name.
            DataTable dt = sqlParser.Query(dic);
            //字典名
            return dt.Rows[0]["LOOKUP_VALUE_NAME"].ToString();

        }

        /// <summary>
        /// 根据查询条件显示品牌、车系、能否被车辆分配等属性信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryNotAssginTimeSet(IDictionary<string, string> dicParam)
        {
            
            // The inner query joins the lookup subquery with ON 1=1, which pairs every
            // configuration row with every lookup value. The saved settings are then left joined
            // on both the config ID and IS_ONLINE equal to the lookup code. With 3 configs and 2
            // lookup values the grid has 6 rows. A config that has a setting for only one code
            // shows dates in that row and null C columns in the other. The AA wrapper with WHERE
            // 1=1 lets each filter below be appended as a plain AND clause.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT * FROM (SELECT 
					'0' AS IS_SELECTED,
						A.CAR_BRAND_CN, /*品牌名称*/
						A.CAR_BRAND_CODE, /*品牌*/
						A.CAR_SERIES_CNCODE, /*车系*/
						A.BASE_SERIES_ID, /*基准车系ID*/
						A.BASE_CAR_SERIES_CNCODE, /*基准车系*/
						A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
						A.CAR_CONFIG_ID /*车型配置ID*/,
						A.CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
						C.NO_PARTAKE_ASSIGN_TIME_ID, /*不参与车辆分配时间段设置ID*/
                        TO_DATE(TO_CHAR(C.NO_PARTAKE_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') NO_PARTAKE_BEGIN_DATE, /*不参与分配开始日期*/
                        TO_DATE(TO_CHAR(C.NO_PARTAKE_END_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') NO_PARTAKE_END_DATE, /*不参与分配结束日期*/
						C.IS_ONLINE, /*是否在线*/
						--F_DB_GETLOOKVALUE('VE0005', A.IS_ONLINE, '') IS_ONLINE_NAME, /*库存类型名*/
						C.IS_ENABLE, /*是否可用*/
						DECODE(C.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
						C.UPDATE_CONTROL_ID /*并发控制字段*/,
						B.LOOKUP_VALUE_CODE,
						B.LOOKUP_VALUE_NAME  
						FROM V_VE_BASE_CARTYPECONFIG A  
						FULL JOIN (SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME 
								FROM T_CYVATRA_LOOKUP_VALUE T 
								WHERE T.LOOKUP_TYPE_CODE='VE0005' ) B ON 1=1
						LEFT JOIN T_VE_DB_NO_PARTAKE_ASSIGN_TIME C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID AND C.IS_ONLINE=B.LOOKUP_VALUE_CODE
	                    ORDER BY A.CAR_BRAND_CODE,A.CAR_SERIES_CODE,
                                    A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,
									A.CAR_CONFIG_CODE,B.LOOKUP_VALUE_CODE  ) AA WHERE 1=1");
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                // Each filter is appended only when its key exists and is not empty. The comma
                // list or other value is turned into a condition on the named AA column by
                // StringHelper.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "AA.CAR_BRAND_CODE", 600));
            }
            //车型配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString(), "AA.CAR_CONFIG_ID", 600));
            }
            //基准车系ID
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"].ToString(), "AA.BASE_SERIES_ID", 600));
            }
            //分配属性
            if (dicParam.ContainsKey("IS_ONLINES") && !string.IsNullOrEmpty(dicParam["IS_ONLINES"].ToString()))
            {
                // IS_ONLINE here is the column from the saved settings table, not the lookup code.
                // Grid rows with no saved setting have it null.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["IS_ONLINES"].ToString(), "AA.IS_ONLINE", 600));
            }
            //库存类型
            if (dicParam.ContainsKey("LOOKUP_VALUE_CODE_LIST") && !string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_CODE_LIST"].ToString()))
            {
                // LOOKUP_VALUE_CODE comes from the lookup side of the grid, so this filter keeps
                // rows that have no saved setting yet.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["LOOKUP_VALUE_CODE_LIST"].ToString(), "AA.LOOKUP_VALUE_CODE", 600));
            }
            //是否可用
            sqlParser.Sql("IS_ENABLE", @"     AND AA.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.Char);
            // This outer order decides the final row order, by configuration code and then lookup
            // code. The ordering inside AA does not carry over to it.
            sqlParser.Sql(@"  ORDER BY AA.CAR_CONFIG_CODE,AA.LOOKUP_VALUE_CODE");

            // The SQL is identical in QueryNotAssginTimeSet_prot. The two methods differ only in
            // this call: a paged result dictionary here, and a full DataTable there. Any change to
            // the statement or filters has to be made in both.
            return sqlParser.QueryPage(dicParam);
        }
        /// <summary>
        /// 根据查询条件显示品牌、车系、能否被车辆分配等属性信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryNotAssginTimeSet_prot(IDictionary<string, string> dicParam)
        {

            // Same grid and filters as QueryNotAssginTimeSet, built again from scratch.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT * FROM (SELECT 
					'0' AS IS_SELECTED,
						A.CAR_BRAND_CN, /*品牌名称*/
						A.CAR_BRAND_CODE, /*品牌*/
						A.CAR_SERIES_CNCODE, /*车系*/
						A.BASE_SERIES_ID, /*基准车系ID*/
						A.BASE_CAR_SERIES_CNCODE, /*基准车系*/
						A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
						A.CAR_CONFIG_ID /*车型配置ID*/,
						A.CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
						C.NO_PARTAKE_ASSIGN_TIME_ID, /*不参与车辆分配时间段设置ID*/
                        TO_DATE(TO_CHAR(C.NO_PARTAKE_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') NO_PARTAKE_BEGIN_DATE, /*不参与分配开始日期*/
                        TO_DATE(TO_CHAR(C.NO_PARTAKE_END_DATE,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') NO_PARTAKE_END_DATE, /*不参与分配结束日期*/
						C.IS_ONLINE, /*是否在线*/
						--F_DB_GETLOOKVALUE('VE0005', A.IS_ONLINE, '') IS_ONLINE_NAME, /*库存类型名*/
						C.IS_ENABLE, /*是否可用*/
						DECODE(C.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
						C.UPDATE_CONTROL_ID /*并发控制字段*/,
						B.LOOKUP_VALUE_CODE,
						B.LOOKUP_VALUE_NAME  
						FROM V_VE_BASE_CARTYPECONFIG A  
						FULL JOIN (SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME 
								FROM T_CYVATRA_LOOKUP_VALUE T 
								WHERE T.LOOKUP_TYPE_CODE='VE0005' ) B ON 1=1
						LEFT JOIN T_VE_DB_NO_PARTAKE_ASSIGN_TIME C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID AND C.IS_ONLINE=B.LOOKUP_VALUE_CODE
	                    ORDER BY A.CAR_BRAND_CODE,A.CAR_SERIES_CODE,
                                    A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,
									A.CAR_CONFIG_CODE,B.LOOKUP_VALUE_CODE  ) AA WHERE 1=1");
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "AA.CAR_BRAND_CODE", 600));
            }
            //车型配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString(), "AA.CAR_CONFIG_ID", 600));
            }
            //基准车系ID
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"].ToString(), "AA.BASE_SERIES_ID", 600));
            }
            //分配属性
            if (dicParam.ContainsKey("IS_ONLINES") && !string.IsNullOrEmpty(dicParam["IS_ONLINES"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["IS_ONLINES"].ToString(), "AA.IS_ONLINE", 600));
            }
            //库存类型
            if (dicParam.ContainsKey("LOOKUP_VALUE_CODE_LIST") && !string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_CODE_LIST"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["LOOKUP_VALUE_CODE_LIST"].ToString(), "AA.LOOKUP_VALUE_CODE", 600));
            }
            //是否可用
            sqlParser.Sql("IS_ENABLE", @"     AND AA.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.Char);
            sqlParser.Sql(@"  ORDER BY AA.CAR_CONFIG_CODE,AA.LOOKUP_VALUE_CODE");

            // Returns every matching row as one DataTable through Query, with no paging.
            return sqlParser.Query(dicParam);
        }
        /// <summary>
        /// 校验待保存的不参与车辆分配时间段设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        public void SaveNotAssginTimeSet(DbTransaction tran, IDictionary<string, object> dicPurOrderDuration)
        {
            // The method only validates and writes nothing. It stops at the first failure with a
            // DataAccessException.
            if (tran == null)
                throw new DataAccessException("事务为空！");
            // A null #USER_ID# value makes ToString throw NullReferenceException before the
            // emptiness check runs.
            if (!dicPurOrderDuration.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicPurOrderDuration["#USER_ID#"].ToString()))
            {
                throw new DataAccessException("#USER_ID#为空！");
            }
            // A direct cast: a missing key throws KeyNotFoundException, a value of another type
            // throws InvalidCastException, and null gets through to the check below.
            DataTable dt = (DataTable)dicPurOrderDuration["#DT_PARAIN#"];
            if (dt == null || dt.Rows.Count == 0)
                throw new DataAccessException("采购单车型确认时间范围DataTable不存在");
            string state = string.Empty;
            string id = string.Empty;
            string createDT = string.Empty;
            //操作的记录总数
            int Num = 0;
            //每次拼接的条数
            int intcount = 200;
            StringBuilder updatestr = new StringBuilder("BEGIN ");
            StringBuilder addstr = new StringBuilder("BEGIN ");
            StringBuilder delstr = new StringBuilder("BEGIN ");

            IDictionary<string, string> dicOut = dicPurOrderDuration.DicConstructWithChange();
            // Each row needs all four columns to exist and to be non-empty. DBNull counts as
            // empty, so a row with a null IS_ENABLE is rejected just like a blank one.
            foreach (DataRow dr in dt.Rows)
            {
                if (string.IsNullOrEmpty(dr["BASE_SERIES_ID"].ToString()))
                {
                    throw new DataAccessException("BASE_SERIES_ID不存在");
                }
                if (string.IsNullOrEmpty(dr["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("CAR_BRAND_CODE参数不存在");
                }
                if (string.IsNullOrEmpty(dr["IS_ENABLE"].ToString()))
                {
                    throw new DataAccessException("IS_ENABLE参数不存在");
                }
                if (string.IsNullOrEmpty(dr["DLR_IDS"].ToString()))
                {
                    throw new DataAccessException("DLR_IDS参数不存在");
                }
            }
        }
        /// <summary>
        /// 保存不包含在车辆分配当中的车型设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        public int SaveNotAssginTimeSet_Save(DbTransaction tran, IDictionary<string, string> dicPurOrderDuration)
        {
            #region 保存
            // This is an optimistic concurrency update. The WHERE clause needs both the row ID and
            // the UPDATE_CONTROL_ID the caller read earlier, and SET replaces that token with a
            // fresh SYS_GUID. If another save changed the row after it was read, the old token no
            // longer matches and no row is updated. Both dates must be strings in the YYYY-MM-DD
            // HH24:MI:SS pattern, or TO_DATE raises a database error.
            string _SQLSave = @"      
                UPDATE 
                T_VE_DB_NO_PARTAKE_ASSIGN_TIME T
                SET
                    T.NO_PARTAKE_BEGIN_DATE=TO_DATE(@NO_PARTAKE_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),  /*开始时间*/
                    T.NO_PARTAKE_END_DATE=TO_DATE(@NO_PARTAKE_END_DATE,'YYYY-MM-DD HH24:MI:SS'),  /*结束时间*/
                    T.IS_ONLINE=@IS_ONLINE,
                    T.MODIFIER=@USER_ID,
                    T.LAST_UPDATED_DATE=SYSDATE,
                    T.UPDATE_CONTROL_ID=SYS_GUID(),
                    T.IS_ENABLE=@IS_ENABLE   /*状态*/
                    WHERE
                    T.NO_PARTAKE_ASSIGN_TIME_ID=@NO_PARTAKE_ASSIGN_TIME_ID
                    AND
                    T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID   /*车型配制ID*/";

            // The name list matches the seven @ placeholders of the statement one for one. USER_ID
            // fills MODIFIER, so a placeholder added to the SQL needs its name added here as well.
            int result = SqlQueryParser.Update(_SQLSave, dicPurOrderDuration, tran, new string[] { "NO_PARTAKE_BEGIN_DATE", "NO_PARTAKE_END_DATE", "IS_ENABLE", "IS_ONLINE", "NO_PARTAKE_ASSIGN_TIME_ID", "UPDATE_CONTROL_ID", "USER_ID" });
            return result;
            #endregion
        }

        /// <summary>
        /// 保存不包含在车辆分配当中的车型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicPurOrderDuration"></param>
        public int SaveNotAssginTimeSet_Add(DbTransaction tran, IDictionary<string, string> dicPurOrderDuration)
        {
            #region 保存
            // The database creates the row ID and the concurrency token with SYS_GUID, so the
            // caller supplies neither. USER_ID fills both CREATOR and MODIFIER. The SDP columns
            // fall back to fixed literals when the session context has no value. The grid query
            // picks up the new row when its CAR_CONFIG_ID and IS_ONLINE match a configuration and
            // a lookup code.
            string _SQLSave = @"   
                                            INSERT INTO
                                           T_VE_DB_NO_PARTAKE_ASSIGN_TIME T
                                           (
                                           NO_PARTAKE_ASSIGN_TIME_ID,  /*ID*/
                                           CAR_CONFIG_ID,  /*基准车系ID*/
                                           NO_PARTAKE_BEGIN_DATE, /*开始时间*/
                                           NO_PARTAKE_END_DATE,
                                           IS_ONLINE,   /*是否在线*/
                                           CAR_BRAND_CODE, /*品牌编码*/
                                           CREATOR, 
                                           CREATED_DATE, 
                                           MODIFIER,
                                           LAST_UPDATED_DATE,
                                           IS_ENABLE,
                                           SDP_USER_ID,
                                           SDP_ORG_ID,
                                           UPDATE_CONTROL_ID
                                           )
                                           VALUES
                                           (
                                           SYS_GUID(),/*待修改*/
                                           @CAR_CONFIG_ID,
                                           TO_DATE(@NO_PARTAKE_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),
                                           TO_DATE(@NO_PARTAKE_END_DATE,'YYYY-MM-DD HH24:MI:SS'),
                                           @IS_ONLINE,
                                           @CAR_BRAND_CODE,
                                           @USER_ID,
                                           SYSTIMESTAMP,
                                           @USER_ID,
                                           SYSTIMESTAMP,
                                           @IS_ENABLE,
                                           NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),
                                           NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),
                                           SYS_GUID()
                                           )";

            // The list names the seven distinct placeholders. USER_ID is listed once even though
            // the statement uses it twice.
            int result = SqlQueryParser.Update(_SQLSave, dicPurOrderDuration, tran, new string[] { "CAR_CONFIG_ID", "NO_PARTAKE_BEGIN_DATE", "NO_PARTAKE_END_DATE", "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE", "IS_ONLINE" });

            return result;
            #endregion
        }

        /// <summary>
        /// Validates the caller's dictionary and then writes one system parameter for the brand
        /// through DSysInfoConfigure. Unlike UpdateSwitch_base, it does not limit the value to "0"
        /// or "1".
        /// </summary>
        public void SaveNotAssginTimeSetSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            // The dictionary holds strings, so a null value under any checked key throws
            // NullReferenceException at ToString rather than producing the message.
            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"].ToString()))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"].ToString()))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            // UPDATE_CONTROL_ID is required here, and it is passed on to UpdateSysInfo along with
            // the other entries.
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"].ToString()))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }

            // These two assignments overwrite the caller's dictionary, so any PARAMETER_CODE or
            // DLR_ID passed in is replaced and stays changed after the call. This code is not in
            // the list QueryNotAssginTimeSetSwitch reads, so that query does not return the value
            // written here.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00056";
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }


    }
}
