/*
 * Validates and saves three kinds of settings, then reads them back: periods when car
 * configurations are kept out of IMS vehicle assignment, deduction time limits per cash type and
 * base series, and five on/off switches kept as system parameters. The time-period and
 * deduction-limit writes share one pattern. Each checks the required dictionary keys in turn,
 * passes the whole dictionary to DBHelper.UpdateDataInfo inside the caller's transaction under
 * strPath plus an operation name, and turns a non-positive count into ConcurrencyException. The
 * switch methods map a type 1 to 5 onto a parameter code and go through DSysInfoConfigure, writing
 * and reading under the same dealer ID and brand. The paged query joins enabled car configurations
 * to their optional assignment-exclusion rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 不参与车辆IMS分配时间段、扣款时限设置数据操作
    /// </summary>
    public class DNoAssignTimeSet
    {
        /// <summary>
        /// 更新不参与车辆IMS分配时间段
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">提交的信息</param>
        /// <returns>处理结果</returns>
        public IDictionary<string, object> UpdateNoAssignTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Filled only on success; every failure path in this class throws instead of returning
            // a failure flag.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // 不参与分配时间段ID
            if (!dicParam.ContainsKey("#NO_PARTAKE_ASSIGN_TIME_ID#") || string.IsNullOrEmpty(dicParam["#NO_PARTAKE_ASSIGN_TIME_ID#"]))
            {
                // A key that is missing, null or empty fails alike; checks run in order, so only
                // the first missing field is reported.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.UpdateNoAssignTime,不参与分配时间段ID不能为空！");
            }

            // 并发控制ID
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.UpdateNoAssignTime,并发控制ID不能为空！");
            }

            // 状态
            if (!dicParam.ContainsKey("#STATUS#") || string.IsNullOrEmpty(dicParam["#STATUS#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.UpdateNoAssignTime,状态不能为空！");
            }

            // 用户
            if (!dicParam.ContainsKey("#USERID#") || string.IsNullOrEmpty(dicParam["#USERID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.UpdateNoAssignTime,用户不能为空！");
            }

            // 不参与分配开始时间
            if (!dicParam.ContainsKey("#NO_PARTAKE_BEGIN_DATE#") || string.IsNullOrEmpty(dicParam["#NO_PARTAKE_BEGIN_DATE#"]))
            {
                // Only presence is checked; begin and end dates pass through as strings with no
                // parsing and no check that begin precedes end.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.UpdateNoAssignTime,不参与分配开始时间不能为空！");
            }

            // 不参与分配结束时间
            if (!dicParam.ContainsKey("#NO_PARTAKE_END_DATE#") || string.IsNullOrEmpty(dicParam["#NO_PARTAKE_END_DATE#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.UpdateNoAssignTime,不参与分配结束时间不能为空！");
            }

            // The whole dicParam is handed over, extra keys included; the statement name is
            // strPath plus the operation text, e.g. CYVATRA/整车管理/基础数据/车辆分配/更新不参与分配时间段.
            int r = DBHelper.UpdateDataInfo(dicParam, strPath + "更新不参与分配时间段", tran);
            // A count of zero or less counts as not saved and is thrown as ConcurrencyException,
            // so the caller gets no result dictionary.
            if (r <= 0)
            {
                throw new ConcurrencyException("保存失败");
            }
            // Flag 1 plus a user message is the success result shared by every write method here.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "更新不参与分配时间段成功！";
            return dicResult;
        }

        /// <summary>
        /// 新增扣款时限设置
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">提交的信息</param>
        /// <returns>处理结果</returns>
        public IDictionary<string, object> AddDeductLimit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // 资金类型ID
            if (!dicParam.ContainsKey("#CASH_TYPE_ID#") || string.IsNullOrEmpty(dicParam["#CASH_TYPE_ID#"]))
            {
                // An insert needs no record ID or control ID, unlike ModifyDeductLimit, which
                // requires both on top of these four fields.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.AddDeductLimit,资金类型ID不能为空！");
            }

            // 基准车系ID
            if (!dicParam.ContainsKey("#BASE_SERIES_ID#") || string.IsNullOrEmpty(dicParam["#BASE_SERIES_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.AddDeductLimit,基准车系ID不能为空！");
            }

            // 扣款时限
            if (!dicParam.ContainsKey("#DEDUCT_DAY#") || string.IsNullOrEmpty(dicParam["#DEDUCT_DAY#"]))
            {
                // The deduction limit is only checked for presence, not parsed as a number or
                // range-checked.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.AddDeductLimit,扣款时限不能为空！");
            }

            // 用户ID
            if (!dicParam.ContainsKey("#USERID#") || string.IsNullOrEmpty(dicParam["#USERID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.AddDeductLimit,用户ID不能为空！");
            }

            // The insert uses the same UpdateDataInfo call as the updates; only the operation name
            // appended to strPath differs.
            int r = DBHelper.UpdateDataInfo(dicParam, strPath + "新增扣款时限设置", tran);
            if (r <= 0)
            {
                // Same rule as the updates: a non-positive count aborts with ConcurrencyException.
                throw new ConcurrencyException("保存失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增扣款时限成功！";
            return dicResult;
        }

        /// <summary>
        /// 更新扣款时限设置
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">提交的信息</param>
        /// <returns>处理结果</returns>
        public IDictionary<string, object> ModifyDeductLimit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // 扣款时限设置ID
            if (!dicParam.ContainsKey("#DEDUCT_LIMIT_ID#") || string.IsNullOrEmpty(dicParam["#DEDUCT_LIMIT_ID#"]))
            {
                // Requires the record ID and control ID in addition to every field AddDeductLimit
                // checks.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimit,扣款时限设置ID不能为空！");
            }

            // 并发控制ID
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimit,并发控制ID不能为空！");
            }

            // 资金类型ID
            if (!dicParam.ContainsKey("#CASH_TYPE_ID#") || string.IsNullOrEmpty(dicParam["#CASH_TYPE_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimit,资金类型ID不能为空！");
            }

            // 基准车系ID
            if (!dicParam.ContainsKey("#BASE_SERIES_ID#") || string.IsNullOrEmpty(dicParam["#BASE_SERIES_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimit,基准车系ID不能为空！");
            }

            // 扣款时限
            if (!dicParam.ContainsKey("#DEDUCT_DAY#") || string.IsNullOrEmpty(dicParam["#DEDUCT_DAY#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimit,扣款时限不能为空！");
            }

            // 用户ID
            if (!dicParam.ContainsKey("#USERID#") || string.IsNullOrEmpty(dicParam["#USERID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimit,用户ID不能为空！");
            }

            // The statement name is strPath plus 更新扣款时限设置.
            int r = DBHelper.UpdateDataInfo(dicParam, strPath + "更新扣款时限设置", tran);
            if (r <= 0)
            {
                throw new ConcurrencyException("保存失败");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "更新扣款时限成功！";
            return dicResult;
        }

        /// <summary>
        /// 开关采集数据
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">提交的信息</param>
        /// <returns>处理结果</returns>
        public IDictionary<string, object> ModifyDeductLimitSwitch(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // The input is copied into a string dictionary for DSysInfoConfigure, with every value
            // converted by ToString and nulls kept as null; the loop below reuses this copy and
            // overwrites its keys for each row.
            IDictionary<string, string> dicParams = dicParam.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.ToString());
            //全局参数

            if (!dicParam.ContainsKey("#dtDeduct#") || dicParam["#dtDeduct#"] == null)
            {
                // The switch table must be present; the loop reads the TYPE, VALUE and
                // UPDATE_CONTROL_ID columns from each of its rows.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimitSwitch,全局参数不能为空！");

            }

            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimitSwitch,品牌编码不能为空！");

            }

            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DNoAssignTimeSet.ModifyDeductLimitSwitch,用户ID不能为空！");

            }
            DataTable dtSysInfo = dicParam["#dtDeduct#"] as DataTable;
            // Each row gets one system parameter update, all inside tran; if a row fails, earlier
            // rows are already written in that transaction, and their fate depends on how the
            // caller ends tran.
            for (int i = 0; i < dtSysInfo.Rows.Count; i++)
            {
                //锁库
                if (dtSysInfo.Rows[i]["TYPE"].ToString().Equals("1"))
                {
                    // Types 1 to 5 map to the same parameter codes QueryDeductLimitSwitch reads.
                    // For example, a row with TYPE 2 and VALUE 1 writes 1 to SYS_VE_PV_00046, and
                    // a later query with TYPE 2 returns true.
                    dicParams["#PARAMETER_CODE#"] = "SYS_VE_PV_00045";
                }
                //结算
                if (dtSysInfo.Rows[i]["TYPE"].ToString().Equals("2"))
                {
                    dicParams["#PARAMETER_CODE#"] = "SYS_VE_PV_00046";
                }
                //上牌
                if (dtSysInfo.Rows[i]["TYPE"].ToString().Equals("3"))
                {
                    dicParams["#PARAMETER_CODE#"] = "SYS_VE_PV_00047";
                }
                   //领取移动证
                if (dtSysInfo.Rows[i]["TYPE"].ToString().Equals("4"))
                {
                    dicParams["#PARAMETER_CODE#"] = "SYS_VE_PV_00048";
                }
                //领取出库单
                if (dtSysInfo.Rows[i]["TYPE"].ToString().Equals("5"))
                {
                    dicParams["#PARAMETER_CODE#"] = "SYS_VE_PV_00049";
                }

                // The value and control ID come from each row; brand and modifier are copied from
                // the input on every pass.
                dicParams["#PARAMETER_VALUE#"] = dtSysInfo.Rows[i]["VALUE"].ToString();
                dicParams["#UPDATE_CONTROL_ID#"] = dtSysInfo.Rows[i]["UPDATE_CONTROL_ID"].ToString();
                dicParams["#CAR_BRAND_CODE#"] = dicParam["#CAR_BRAND_CODE#"].ToString();
                dicParams["#MODIFIER#"] = dicParam["#USER_ID#"].ToString();
                // DLR_ID is fixed to StaticConstant.MAIN_ID, the same scope QueryDeductLimitSwitch
                // uses, so the value written here is the one read back there.
                dicParams["#DLR_ID#"] = StaticConstant.MAIN_ID;
                //修改系统参数
                bool isTrue = DSysInfoConfigure.UpdateSysInfo(tran, dicParams);
                // A false result stops the loop with ConcurrencyException, and the remaining rows
                // are not processed.
                if (!isTrue)
                {
                    throw new ConcurrencyException("保存失败");
                }
               
            }
            // Reached only after every row updates; an empty table also reaches here, with no
            // updates made.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "保存成功！";
            return dicResult;
            
        }

        /// <summary>
        /// 查询开关采集数据
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">提交的信息</param>
        /// <returns>开关采集数据</returns>
        public Boolean QueryDeductLimitSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, string> dicParams = dicParam.DicConstruct();
            //全局
            dicParams["#DLR_ID#"] = StaticConstant.MAIN_ID;
            // The dealer ID and brand select the parameter row and match the keys
            // ModifyDeductLimitSwitch writes.
            dicParams["#CAR_BRAND_CODE#"] = dicParam["#CAR_BRAND_CODE#"];
            DataTable dtResult = null;
            //锁库
            if (dicParam["#TYPE#"] == "1")
            {
                // Each branch sets one code wrapped in single quotes because it is passed as a
                // code list; only one code is ever queried.
                dicParams["#PARAMETER_CODE_LIST#"] = "'SYS_VE_PV_00045'";
            }
            //结算
            else if (dicParam["#TYPE#"] == "2")
            {
                dicParams["#PARAMETER_CODE_LIST#"] = "'SYS_VE_PV_00046'";
            }
            //上牌
            else if (dicParam["#TYPE#"] == "3")
            {
                dicParams["#PARAMETER_CODE_LIST#"] = "'SYS_VE_PV_00047'";
            }

            //领取移动证
            else if (dicParam["#TYPE#"] == "4")
            {
                dicParams["#PARAMETER_CODE_LIST#"] = "'SYS_VE_PV_00048'";
            }
            //领取出库单
            else if (dicParam["#TYPE#"] == "5")
            {
                dicParams["#PARAMETER_CODE_LIST#"] = "'SYS_VE_PV_00049'";
            }
            else
            {
                // Any TYPE other than the strings 1 to 5 is rejected before the query runs.
                throw new DataAccessException("不支持的开关类型");
            }
            // The result is true only when a row exists and the first row's PARAMETER_VALUE is
            // exactly 1; a null or empty table, or any other value such as 0, gives false.
            dtResult = DSysInfoConfigure.QuerySysInfoByCodeList(tran, dicParams);
            //根据参数值判断是否有扣款时限设置
            if (dtResult != null && dtResult.Rows.Count > 0 && dtResult.Rows[0]["PARAMETER_VALUE"].ToString().Equals("1"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 查询不参与车辆IMS分配时间段
        /// </summary>
        /// <param name="dicParam">提交的信息</param>
        /// <returns>不参与车辆IMS分配时间段</returns>
        public IDictionary<string, object> QueryNotAssignTimeSetPage(IDictionary<string, string> dicParam)
        {
            // The paged query is built from a fixed base statement plus optional filter fragments.
            SqlQueryParser sql = new SqlQueryParser();            
            // The Oracle (+) outer join keeps every enabled car configuration even without an
            // exclusion row, and the A columns then come back null; DECODE gives 停用 for anything
            // but 1, including null.
            sql.Sql(@"  SELECT BC.CAR_BRAND_CODE, /*品牌编码*/
                                 BC.CAR_BRAND_CN, /*品牌名称*/
                                 BC.CAR_SERIES_CNCODE, /*车系*/
                                 BC.BASE_SERIES_ID, /*基准车系ID*/
                                 BC.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                 BC.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                 BC.CAR_CONFIG_ID /*车型配置ID*/,
                                 BC.CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
                                 A.NO_PARTAKE_ASSIGN_TIME_ID, /*不参与车辆分配时间段设置ID*/
                                 A.NO_PARTAKE_BEGIN_DATE, /*不参与分配开始日期*/
                                 A.NO_PARTAKE_END_DATE, /*不参与分配结束日期*/
                                 A.IS_ONLINE, /*是否在线*/
                                 F_DB_GETLOOKVALUE('VE0005', A.IS_ONLINE, '') IS_ONLINE_NAME, /*库存类型名*/
                                 A.IS_ENABLE, /*是否可用*/
                                 DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                                 A.UPDATE_CONTROL_ID /*并发控制字段*/
                            FROM V_VE_BASE_CARTYPECONFIG BC, T_VE_DB_NO_PARTAKE_ASSIGN_TIME A
                           WHERE BC.CAR_CONFIG_ID = A.CAR_CONFIG_ID(+)
                             AND BC.IS_ENABLE = '1'
                        ");
            // Each fragment is registered under the parameter name it binds, with text type; the
            // ID lists are bound into IN clauses.
            sql.Sql("CAR_CONFIG_IDS", @"     AND BC.CAR_CONFIG_ID IN (@CAR_CONFIG_IDS) /*车型配置ID*/", DbDataType.文本);
            sql.Sql("BASE_SERIES_IDS", @"     AND BC.BASE_SERIES_ID IN (@BASE_SERIES_IDS) /*基准车系ID*/", DbDataType.文本);
            // These filters compare A columns outside the outer join, so configurations without an
            // exclusion row drop out whenever IS_ONLINES or IS_ENABLE is applied.
            sql.Sql("IS_ONLINES", @"     AND A.IS_ONLINE IN (@IS_ONLINES) /*库存类型ID*/", DbDataType.文本);
            sql.Sql("IS_ENABLE", @"     AND A.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.文本);
            // The sort runs from series down to configuration code, so rows of one series stay
            // together.
            sql.Sql(@"   ORDER BY BC.CAR_SERIES_CODE,
                                    BC.BASE_SERIES_CODE,
                                    BC.SMALL_CAR_TYPE_CODE,
                                    BC.CAR_CONFIG_CODE
                        ");
            // Paging and filter values both come from dicParam.
            return sql.QueryPage(dicParam);
        }

        /// <summary>
        /// 路径信息
        /// </summary>
        private string strPath = "CYVATRA/整车管理/基础数据/车辆分配/";
    }
}
