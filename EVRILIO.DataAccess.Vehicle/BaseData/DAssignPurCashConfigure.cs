/*
 * Reads and writes a brand's purchase-order fund-type assignment settings: a per-mode switch held
 * in a system-parameter row, and per-fund-type order and online/batch flags held in
 * T_VE_DB_DISCASHTYPE. The switch methods add the fixed parameter code and dealer ID to the
 * caller's dictionary before delegating to DSysInfoConfigure, so one dictionary carries both
 * inputs and lookup keys. CheckAssignModePurCashSwitch returns an UPDATE_CONTROL_ID that
 * UpdateAssignModePurCashSwitch demands back. QueryPurCashAssignConfig returns the DISCASHTYPE_ID
 * and UPDATE_CONTROL_ID that UpdatePurCashAssignConfig uses to choose between a logged update and
 * an insert.
 */
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DAssignPurCashConfigure
    {
        #region 成员变量
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/采购单资金类型分配设置/";
        #endregion

        #region 查询分配模式
        /// <summary>
        /// 查询分配模式
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数集</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, string> CheckAssignModePurCashSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            // ASSIGNMODE is only checked for presence here; its allowed values "0", "1" and "2"
            // are enforced after the lookup, so an unknown mode still runs the query before it
            // fails.
            if (!dicParameter.ContainsKey("ASSIGNMODE") || string.IsNullOrEmpty(dicParameter["ASSIGNMODE"]))
                throw new DataAccessException("参数ASSIGNMODE不能为空");

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");

            // The caller's dictionary is changed in place: DLR_ID, PARAMETER_CODE and ATTRIBUTE1
            // are overwritten and stay set after the call returns, and ATTRIBUTE1 carries the mode
            // into the lookup.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00044";
            dicParameter["ATTRIBUTE1"] = dicParameter["ASSIGNMODE"];

            DataTable dtSysInfo = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);

            // A null table or zero rows ends in the "empty result" exception; when several rows
            // come back, only the first is read.
            if (dtSysInfo != null && dtSysInfo.Rows != null && dtSysInfo.Rows.Count > 0)
            {
                IDictionary<string, string> dicResult = new Dictionary<string, string>();
                // The "1" return flag and the user message mark a successful lookup for the
                // caller; failures never reach here because they throw.
                dicResult[MessageType.消息返回标记] = "1";
                dicResult[MessageType.用户提醒信息] = "查询采购单资金类型优先顺序分配开关成功！";

                // The mode picks the column that holds the switch: "0" reads ATTRIBUTE1, "1" reads
                // ATTRIBUTE2, "2" reads ATTRIBUTE3. For example, ASSIGNMODE "1" returns the row's
                // ATTRIBUTE2 text as SWITCHVALUE, while "3" throws even though the row was found.
                if (dicParameter["ASSIGNMODE"] == "0")
                    dicResult["SWITCHVALUE"] = dtSysInfo.Rows[0]["ATTRIBUTE1"].ToString();
                else if (dicParameter["ASSIGNMODE"] == "1")
                    dicResult["SWITCHVALUE"] = dtSysInfo.Rows[0]["ATTRIBUTE2"].ToString();
                else if (dicParameter["ASSIGNMODE"] == "2")
                    dicResult["SWITCHVALUE"] = dtSysInfo.Rows[0]["ATTRIBUTE3"].ToString();
                else
                    throw new DataAccessException("未定义的分配模式");

                // UPDATE_CONTROL_ID is handed back so the caller can pass it to
                // UpdateAssignModePurCashSwitch, which refuses to run without it.
                dicResult["UPDATE_CONTROL_ID"] = dtSysInfo.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return dicResult;
            }
            else
                throw new DataAccessException("查询结果为空");
        }
        #endregion

        #region 更新分配模式
        /// <summary>
        /// 更新分配模式
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数集</param>
        public void UpdateAssignModePurCashSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParameter.ContainsKey("ASSIGNMODE") || string.IsNullOrEmpty(dicParameter["ASSIGNMODE"]))
            {
                throw new DataAccessException("参数ASSIGNMODE不能为空");
            }

            if (!dicParameter.ContainsKey("SWITCHVALUE") || string.IsNullOrEmpty(dicParameter["SWITCHVALUE"]))
            {
                throw new DataAccessException("参数SWITCHVALUE不能为空");
            }

            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            // This method never reads UPDATE_CONTROL_ID itself; the key travels inside
            // dicParameter to UpdateSysInfo.
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }            

            DCommonRule dcommonRule = new DCommonRule();

            // Any change is refused while a batch assignment is running, and the check comes
            // before anything is written. CheckIsBatchAssignRunning receives the dictionary but
            // not tran.
            if (dcommonRule.CheckIsBatchAssignRunning(dicParameter))
            {
                throw new DataAccessException("批次分配中，不可以进行设置！");
            }

            // As in the check method, the fixed keys are written into the caller's dictionary, and
            // every update forces PARAMETER_VALUE to "1".
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00044";
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            dicParameter["PARAMETER_VALUE"]="1";            

            // This is the check method's mode-to-column mapping in reverse: only the matching
            // ATTRIBUTE key is set from SWITCHVALUE. For example, mode "2" with SWITCHVALUE "0"
            // sets ATTRIBUTE3 to "0" and leaves ATTRIBUTE1 and ATTRIBUTE2 as the dictionary
            // already held them. An unknown mode throws before any write.
            if (dicParameter["ASSIGNMODE"] == "0")
            {
                dicParameter["ATTRIBUTE1"] = dicParameter["SWITCHVALUE"];
            }
            else if (dicParameter["ASSIGNMODE"] == "1")
            {
                dicParameter["ATTRIBUTE2"] = dicParameter["SWITCHVALUE"];
            }
            else if (dicParameter["ASSIGNMODE"] == "2")
            {
                dicParameter["ATTRIBUTE3"] = dicParameter["SWITCHVALUE"];
            }
            else
            {
                throw new DataAccessException("未定义的分配模式"); 
            }
            
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
        #endregion

        #region 获取配置采购单资金类型分配信息
        /// <summary>
        /// 获取配置采购单资金类型分配信息
        /// </summary>
        /// <param name="paraIn">参数</param>
        /// <returns>获取配置采购单资金类型分配信息</returns>
        public DataTable QueryPurCashAssignConfig(IDictionary<string, string> paraIn)
        {
            SqlQueryParser cmd = new SqlQueryParser();
            // The query starts from enabled fund types that have an enabled brand link and LEFT
            // JOINs assignment rows of the same brand. A fund type with no assignment row still
            // appears, with null DISCASHTYPE_ID, ORDER_NO and UPDATE_CONTROL_ID and both flags
            // defaulted to '0' by NVL. Those null IDs later route the row to the insert branch of
            // UpdatePurCashAssignConfig. WHERE 1 = 1 lets each appended condition begin with AND.
            cmd.Sql(@"SELECT A.DISCASHTYPE_ID,
                       B.PURCASH_TYPE_ID,
                       B.PURCASH_TYPE_NAME,
                       A.ORDER_NO,
                       NVL(A.IS_ONLINE_STATUS,'0') IS_ONLINE_STATUS,
                       NVL(A.IS_BATCH_STATUS,'0') IS_BATCH_STATUS,
                       PB.CAR_BRAND_CODE,
                       A.UPDATE_CONTROL_ID
                  FROM T_VE_DB_PURCASH_TYPE B
                 INNER JOIN T_VE_DB_PURCASH_TYPE_BRAND PB ON B.PURCASH_TYPE_ID =
                                                             PB.PURCASH_TYPE_ID
                                                         AND B.IS_ENABLE = '1'
                                                         AND PB.IS_ENABLE = '1'
                  LEFT JOIN T_VE_DB_DISCASHTYPE A ON B.PURCASH_TYPE_ID = A.PURCASH_TYPE_ID
                                                 AND A.IS_ENABLE = '1'
                                                 AND A.CAR_BRAND_CODE=PB.CAR_BRAND_CODE
                     WHERE 1 = 1 ");
            // This clause is tied to the CAR_BRAND_CODE key of paraIn, the same dictionary that
            // cmd.Query receives.
            cmd.Sql("CAR_BRAND_CODE", @"   AND PB.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            return cmd.Query(paraIn);
        }
        #endregion

        #region 保存配置采购单资金类型分配信息
        /// <summary>
        /// 保存配置采购单资金类型分配信息
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        public void UpdatePurCashAssignConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All five keys are required for both branches; DISCASHTYPE_ID then decides which
            // branch runs. ORDER_NO is bound in both statements but is not checked here.
            if (!dicParam.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_ID不能为空");
            }

            if (!dicParam.ContainsKey("IS_ONLINE_STATUS") || string.IsNullOrEmpty(dicParam["IS_ONLINE_STATUS"]))
            {
                throw new DataAccessException("参数IS_ONLINE_STATUS不能为空");
            }

            if (!dicParam.ContainsKey("IS_BATCH_STATUS") || string.IsNullOrEmpty(dicParam["IS_BATCH_STATUS"]))
            {
                throw new DataAccessException("参数IS_BATCH_STATUS不能为空");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }


            // A non-empty DISCASHTYPE_ID means an assignment row exists, so the current row is
            // first copied to the log table and then updated. An empty or absent ID means a new
            // row is inserted.
            if (dicParam.ContainsKey("DISCASHTYPE_ID") && !string.IsNullOrEmpty(dicParam["DISCASHTYPE_ID"]))
            {

                //记录采购单资金类型分配设置日志
                string strSqlLog = @"INSERT INTO T_VE_DB_DISCASHTYPE_LOG A
                (A.DISCASHTYPE_ID,
                 A.PURCASH_TYPE_ID,
                 A.ORDER_NO,
                 A.IS_ONLINE_STATUS,
                 A.IS_BATCH_STATUS,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.UPDATE_CONTROL_ID)
                SELECT SYS_GUID(), /*采购单资金类型分配顺序设置*/
                       A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                       A.ORDER_NO, /*排列顺序*/
                       A.IS_ONLINE_STATUS, /*是否参与实时分配*/
                       A.IS_BATCH_STATUS, /*是否参与批次分配*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       A.IS_ENABLE, /*是否可用*/
                       A.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_VE_DB_DISCASHTYPE A /*采购单资金类型分配顺序设置表*/
                 WHERE A.DISCASHTYPE_ID = @DISCASHTYPE_ID
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

                // The log row copies the stored values, with a new SYS_GUID() ID and USER_ID as
                // modifier, only if both DISCASHTYPE_ID and UPDATE_CONTROL_ID still match. Zero
                // rows means the control ID has changed or the row is gone; this is raised as a
                // ConcurrencyException before any update. The names after tran match the
                // statement's @ parameters.
                int ilogEffectRow = SqlQueryParser.Update(strSqlLog, dicParam, tran, "USER_ID", "DISCASHTYPE_ID", "UPDATE_CONTROL_ID");

                if (ilogEffectRow <= 0)
                {
                    throw new ConcurrencyException("记录采购单资金类型分配设置日志失败！");
                }

                //更新采购单资金类型分配设置
                string strSql = @"UPDATE T_VE_DB_DISCASHTYPE A
                 SET A.ORDER_NO          = @ORDER_NO, /*排列顺序*/
                     A.IS_ONLINE_STATUS  = @IS_ONLINE_STATUS, /*是否参与实时分配*/
                     A.IS_BATCH_STATUS   = @IS_BATCH_STATUS, /*是否参与批次分配*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.DISCASHTYPE_ID = @DISCASHTYPE_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID";

                // A successful update writes a fresh SYS_GUID() into UPDATE_CONTROL_ID, so a
                // second save carrying the old ID matches no row and throws. PURCASH_TYPE_ID must
                // also match. Both statements run in tran, so the log row stays unless that
                // transaction is rolled back.
                int iEffectRow = SqlQueryParser.Update(strSql, dicParam, tran, "ORDER_NO", "IS_ONLINE_STATUS", "IS_BATCH_STATUS", "USER_ID", "DISCASHTYPE_ID", "UPDATE_CONTROL_ID", "PURCASH_TYPE_ID");

                if (iEffectRow <= 0)
                {
                    throw new ConcurrencyException("更新采购单资金类型分配设置失败！");
                }

            }
            else
            {


                // The database generates both the row ID and the control ID. USER_ID fills both
                // CREATOR and MODIFIER, and the row starts enabled.
                string strSql = @"INSERT INTO T_VE_DB_DISCASHTYPE
                (DISCASHTYPE_ID,
                 PURCASH_TYPE_ID,
                 ORDER_NO,
                 IS_ONLINE_STATUS,
                 IS_BATCH_STATUS,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @PURCASH_TYPE_ID,
                 @ORDER_NO,
                 @IS_ONLINE_STATUS,
                 @IS_BATCH_STATUS,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID())";


                int iEffectRow = SqlQueryParser.Update(strSql, dicParam, tran, "PURCASH_TYPE_ID", "ORDER_NO", "IS_ONLINE_STATUS", "IS_BATCH_STATUS", "CAR_BRAND_CODE", "USER_ID");

                // A failed insert throws a plain Exception, not the ConcurrencyException used by
                // the update branch.
                if (iEffectRow < 1)
                {
                    throw new System.Exception("保存采购单资金类型分配设置失败");
                }

            }

        }
        #endregion


        #region 查询是否存在未分配的有效采购单
        /// <summary>
        /// 查询是否存在未分配的有效采购单
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>未分配的有效采购单数量</returns>
        public IDictionary<string, object> QueryEistAassiging(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The query counts purchase-order detail rows with PUR_STATUS '500' and is optionally
            // narrowed by brand. A fresh parameter dictionary is built so that only CAR_BRAND_CODE
            // is bound, and the count comes back as a one-row DataTable under DT_RESULT.
            StringBuilder strSql = new StringBuilder();
            IDictionary<string, string> parametersIn = new Dictionary<string, string>();
            strSql.Append("SELECT COUNT(1) FROM T_VE_BU_PUR_ORDER_D A WHERE A.PUR_STATUS = '500'");

            //品牌编码
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                strSql.Append("and CAR_BRAND_CODE=@CAR_BRAND_CODE");
                parametersIn.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
            }
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), parametersIn, default(Guid).ToString());
            if (dt.Rows.Count < 0)
            {
                throw new System.Exception("无数据!");
            }
            IDictionary<string, object> dicrResult = new Dictionary<string, object>();
            dicrResult["DT_RESULT"] = dt;
            return dicrResult;
        }
        #endregion

    }
}
