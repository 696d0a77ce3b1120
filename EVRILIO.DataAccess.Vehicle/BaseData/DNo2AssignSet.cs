/*
 * Reads and updates the No.2 vehicle assignment switches in two places: per-order-type rows in
 * T_VE_DB_NO2_ASSIGN_SET, and a brand-level value kept as a system parameter through
 * DSysInfoConfigure under a fixed parameter code. Every method takes a string dictionary of named
 * parameters and throws DataAccessException when required keys are absent or empty. Each query
 * hands back an UPDATE_CONTROL_ID, and the matching update requires that value, so a read must
 * come before a write.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Text;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DNo2AssignSet
    {

        #region >> 采购单No2车辆分配开关配置查询<<
        /// <summary>
        /// 采购单No2车辆分配开关配置查询
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">传入参数</param>
        /// <returns>查询结果</returns>
        public DataTable QueryOrderTypeNo2AssignSet(DbTransaction tran, IDictionary<string, string> dicParam)

        {
            // Brand code is mandatory here, while ORDER_TYPE_ID is an optional narrowing filter;
            // the caller's tran is not passed to this query.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入品牌编码为空！");
            }
            SqlQueryParser sql = new SqlQueryParser();
            // The inner join keeps only rows whose ORDER_TYPE_ID exists in T_VE_DB_ORDER_TYPE, and
            // only enabled rows (IS_ENABLE = '1') are returned.
            sql.Sql(@"
                SELECT T.NO2_ASSIGN_ID,  /*No.2车辆分配ID*/
               T.ORDER_TYPE_ID,   /* 采购单类型*/
               B.ORDER_TYPE_NAME,  /* 采购单类型名称*/
               T.CAR_BRAND_CODE,   /* 车辆品牌编码*/
               T.SWITCH_SET,  /* 开关设置*/
               T.UPDATE_CONTROL_ID /*并发控制字段*/
          from t_ve_db_no2_assign_set t
         INNER JOIN T_VE_DB_ORDER_TYPE B ON T.ORDER_TYPE_ID = B.ORDER_TYPE_ID
         WHERE 1 = 1
            AND T.IS_ENABLE = '1' ");


            // Each extra clause is registered with the dictionary key that supplies its bound
            // parameter.
            sql.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            sql.Sql("ORDER_TYPE_ID", "  AND T.ORDER_TYPE_ID = @ORDER_TYPE_ID ");
            DataTable dt = sql.Query(dicParam);
            return dt;
        }
        #endregion

        #region >> 更新采购单No2车辆分配开关配置 <<
        /// <summary>
        /// 更新采购单No2车辆分配开关配置
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">传入参数</param>
        public void UpdateOrderTypeNo2AssignSet(DbTransaction tran, IDictionary<string, string> dicParam)

        {
            // All missing keys are collected before throwing, one message per line, so a call
            // lacking both SWITCH_SET and USER_ID reports both at once.
            StringBuilder errorMessage = new StringBuilder();
            if (!dicParam.ContainsKey("NO2_ASSIGN_ID") || string.IsNullOrEmpty(dicParam["NO2_ASSIGN_ID"]))
            {
                errorMessage.Append("传入参数NO2_ASSIGN_ID为空！");
                errorMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("SWITCH_SET") || string.IsNullOrEmpty(dicParam["SWITCH_SET"]))
            {
                errorMessage.Append("传入参数SWITCH_SET为空！");
                errorMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                errorMessage.Append("传入参数USER_ID为空！");
                errorMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorMessage.Append("传入参数UPDATE_CONTROL_ID为空！");
                errorMessage.Append("\n");
            }
            if (errorMessage.Length > 0)
            {
                throw new DataAccessException(errorMessage.ToString());
            }
            // Optimistic concurrency: the row is matched on both its ID and the UPDATE_CONTROL_ID
            // the caller last read, and SYS_GUID() then stamps a new control value. A second
            // writer holding the old value therefore matches no row.
            int ret = SqlQueryParser.Update(@"  UPDATE T_VE_DB_NO2_ASSIGN_SET A
                                 SET A.SWITCH_SET        = @SWITCH_SET,   /* 开关设置*/
                                     A.MODIFIER          = @USER_ID, /* 操作人*/
                                     A.UPDATE_CONTROL_ID = SYS_GUID()      /*并发控制字段*/
                                     WHERE 1=1
                                     AND A.NO2_ASSIGN_ID=@NO2_ASSIGN_ID 
                                     AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 
                                  ", dicParam, tran, "SWITCH_SET", "USER_ID", "NO2_ASSIGN_ID", "UPDATE_CONTROL_ID");
            // A zero result means the row was changed since it was read or the ID does not exist;
            // both cases are reported as a ConcurrencyException rather than being silently
            // ignored.
            if (ret <= 0)
            {
                throw new ConcurrencyException("更新采购单是否参与No.2车辆分配状态失败！");
            }
        }
        #endregion

        #region >> 更新No.2车辆分配开关状态 <<
        /// <summary>
        /// 更新No.2车辆分配开关状态
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">传入的参数</param>
        public void UpdateNo2AssignSwitchSet(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region >> 参数效验
            // Unlike UpdateOrderTypeNo2AssignSet, validation here stops at the first missing key.
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"]))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            #endregion
            // These assignments write into the caller's dictionary, so the caller sees the fixed
            // parameter code, DLR_ID and blanked attributes after the call. The parameter code
            // must match the one used in QueryNo2AssignSwitch.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00040";
            // The brand-level switch is stored against StaticConstant.MAIN_ID, not against a
            // dealer supplied by the caller.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            dicParameter["ATTRIBUTE1"] = "";
            dicParameter["ATTRIBUTE2"] = "";
            dicParameter["ATTRIBUTE3"] = "";
            dicParameter["ATTRIBUTE4"] = "";
            dicParameter["ATTRIBUTE5"] = "";
            // The UPDATE_CONTROL_ID check, and any failure it raises, are handled inside
            // DSysInfoConfigure.UpdateSysInfo.
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }

        /// <summary>
        /// 查询No.2车辆分配开关状态
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">传入的参数</param>
        /// <returns>开关状态信息</returns>
        public IDictionary<string, string> QueryNo2AssignSwitch(DbTransaction tran, IDictionary<string,string> dicParameter)
        {
            #region >> 参数效验 <<
            if(dicParameter==null) throw new DataAccessException("参数dicParameter不能为空");
            // The caller's dictionary is also modified here, gaining PARAMETER_CODE.
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))  throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            #endregion
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00040";
            DataTable dt = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);
            // Only the first row is read. A null or empty result throws instead of returning a
            // default switch value.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                IDictionary<string, string> dicParamRet = new Dictionary<string, string>();
                dicParamRet[MessageType.消息返回标记] = "1";
                dicParamRet[MessageType.用户提醒信息] = "获取参与No.2车辆分配开关信息成功！";
                // SwitchValue holds the stored PARAMETER_VALUE as text, and UPDATE_CONTROL_ID is
                // the value UpdateNo2AssignSwitchSet expects back.
                dicParamRet["SwitchValue"] = dt.Rows[0]["PARAMETER_VALUE"].ToString();
                dicParamRet["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return dicParamRet;
            }else throw new DataAccessException("查询结果为空");
        }
        #endregion
        /// <summary>
        /// SQL路径
        /// </summary>
        private readonly string SQLpath
            = @"CYVATRA/整车管理/基础数据/No2车辆参与分配设置/";
    }
}
