/*
 * Maintains vehicle-transfer settings inside a transaction supplied by the caller: global
 * auto-audit switches and transfer rates stored as system parameters, per-dealer audit settings,
 * the provinces and dealers assigned to a user, and a check on whether a dealer belongs to another
 * group. The global setters map each DataTable row's TYPE of 1, 2 or 3 to a fixed parameter code
 * and send it to DSysInfoConfigure.UpdateSysInfo, and the two query methods read those same
 * three-code groups back. The user methods can switch existing T_VE_DB_USERDEALER_SET rows off
 * before inserting fresh ones, so that disable step must come first. Missing input raises
 * DataAccessException, and a checked write that changes nothing raises ConcurrencyException. On
 * success a dictionary with flag "1" and a message is returned, and no method here commits or
 * rolls back the transaction.
 */
using EVRILIO.DataAccess;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 调拨参数设置DataAccess
    /// </summary>
    public partial class DTransferConfigure
    {
        /// <summary>
        /// 调拨参数设置
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">调拨基数维护参数</param>
        /// <returns>返回更新结果</returns>
        /// <remarks>2013-04-24 创建</remarks>
        public IDictionary<string, object> MaintainOverallTransferSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // result only ever receives the success flag and message, because every failure path
            // below throws instead of returning.
            IDictionary<string, object> result = new Dictionary<string, object>();
            // param is shared by all rows: modifier, brand and DLR_ID are set once before the
            // loop, and each row then replaces the code, name, value and concurrency id before the
            // update call.
            IDictionary<string, string> param = new Dictionary<string, string>();
            // The settings table entry must exist and be non-null; an empty table passes this
            // check, and its loop then does nothing while the method still reports success.
            if (!dicParam.ContainsKey("dtTransferSet") || dicParam["dtTransferSet"] == null)
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainOverallTransferSet,全局参数不能为空！");
            }
            // Brand code must be present and non-empty, since it is written into every parameter
            // update.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainOverallTransferSet,品牌编码不能为空！");
            }
            // User id must be present and non-empty; it is recorded as MODIFIER on every updated
            // parameter.
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainOverallTransferSet,用户ID不能为空！");
            }

            DataTable dttTransferSet = dicParam["dtTransferSet"] as DataTable;
            param.Add("MODIFIER", dicParam["USER_ID"].ToString());
            param["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            // DLR_ID is set to StaticConstant.MAIN_ID, so these global switches are written under
            // that one id rather than under a dealer.
            param["DLR_ID"] = StaticConstant.MAIN_ID;
            // Each row is one switch and gets its own update; the first rejected row throws, and
            // updates made for earlier rows remain in tran for the caller to handle.
            foreach (DataRow row in dttTransferSet.Rows)
            {
                // TYPE "1" maps to SYS_VE_PV_00029, "2" to SYS_VE_PV_00030 and "3" to
                // SYS_VE_PV_00031. Example: a row with TYPE "2", VALUE "1" and UPDATE_CONTROL_ID
                // "7" sends PARAMETER_CODE SYS_VE_PV_00030 with PARAMETER_VALUE "1" and
                // UPDATE_CONTROL_ID "7".
                if (row["TYPE"].ToString().Equals("1"))
                {
                    param["PARAMETER_CODE"] = "SYS_VE_PV_00029";
                    param["PARAMETER_NAME"] = "跨市占率考核辖区调拨自动审核设置";
                    // Both branches leave the key holding this row's value; the ContainsKey test
                    // only separates the first time the key is added from later overwrites.
                    if (!param.ContainsKey("UPDATE_CONTROL_ID")) param.Add("UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString());
                    else param["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                    if (!param.ContainsKey("PARAMETER_VALUE")) param.Add("PARAMETER_VALUE", row["VALUE"].ToString());
                    else param["PARAMETER_VALUE"] = row["VALUE"].ToString();

                }
                if (row["TYPE"].ToString().Equals("2"))
                {
                    param["PARAMETER_CODE"] = "SYS_VE_PV_00030";
                    param["PARAMETER_NAME"] = "同市占率考核辖区且同集团调拨自动审核设置";
                    if (!param.ContainsKey("UPDATE_CONTROL_ID")) param.Add("UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString());
                    else param["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                    if (!param.ContainsKey("PARAMETER_VALUE")) param.Add("PARAMETER_VALUE", row["VALUE"].ToString());
                    else param["PARAMETER_VALUE"] = row["VALUE"].ToString();
                }
                if (row["TYPE"].ToString().Equals("3"))
                {
                    param["PARAMETER_CODE"] = "SYS_VE_PV_00031";
                    param["PARAMETER_NAME"] = "同市占率考核辖区且非集团调拨自动审核设置";
                    if (!param.ContainsKey("UPDATE_CONTROL_ID")) param.Add("UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString());
                    else param["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                    if (!param.ContainsKey("PARAMETER_VALUE")) param.Add("PARAMETER_VALUE", row["VALUE"].ToString());
                    else param["PARAMETER_VALUE"] = row["VALUE"].ToString();
                }

                // A false result from UpdateSysInfo is raised as ConcurrencyException, the same
                // exception this class uses when a write changes no rows.
                bool isConcurrency = DSysInfoConfigure.UpdateSysInfo(tran, param);
                if (!isConcurrency)
                {
                    throw new ConcurrencyException("保存失败");
                }
            }
            // Success is signalled by flag "1" under MessageType.消息返回标记 plus a message for the
            // user under MessageType.用户提醒信息.
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "调拨自动审核设置成功！";
            return result;
        }

        /// <summary>
        /// 专营店自动审核设置
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">参数集合</param>
        /// <returns>成功返回结果</returns>
        /// <remarks>2013-08-12 创建</remarks>
        public IDictionary<string, object> SaveDlrAuditSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // As in the other save methods, result is filled only once every write has succeeded.
            IDictionary<string, object> result = new Dictionary<string, object>();
            //专营店如果存在参数，先删除
            SqlQueryParser parser = new SqlQueryParser();
            // The existence check reads T_VE_DB_AUTOOTHERINFO with the dealer and brand
            // conditions; only its row count matters, choosing between delete-then-insert and a
            // plain insert.
            parser.Sql(@"SELECT * FROM T_VE_DB_AUTOOTHERINFO A 
 WHERE 1 = 1 ");
            parser.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID ");
            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // The query runs on tran, so it sees rows written earlier in the same transaction.
            if (parser.Query(dicParam, tran).Rows.Count > 0)
            {
                string delSql = @" DELETE T_VE_DB_AUTOOTHERINFO 
                    WHERE DLR_ID=@DLR_ID  AND CAR_BRAND_CODE=@CAR_BRAND_CODE";
                // The delete binds DLR_ID and CAR_BRAND_CODE; because rows were just found,
                // deleting zero of them raises ConcurrencyException.
                int delResult = SqlQueryParser.Update(delSql, dicParam, tran, "DLR_ID", "CAR_BRAND_CODE");
                if (delResult == 0)
                {
                    throw new ConcurrencyException("删除专营店自动审核设置失败！");
                }
                //保存设置
                string orgSql = @" INSERT INTO T_VE_DB_AUTOOTHERINFO
                 (T_ID, /*ID*/
                  DLR_ID, /*参数所属专营店*/
                  ASSESS1, /*跨市占率考核辖区*/
                  ASSESS2, /*同市占率考核辖区且同集团*/
                  ASSESS3, /*同市占率考核辖区且非集团*/
                  CREATOR, /*创建人*/
                  MODIFIER, /*最后更新人员*/
                  UPDATE_CONTROL_ID, /*并发控制字段*/
                  CAR_BRAND_CODE /*参数所属品牌*/)
               VALUES
                ( SYS_GUID(),
                  @DLR_ID,
                  @ASSESS1,
                  @ASSESS2,
                  @ASSESS3, 
                  @USER_ID,
                  @USER_ID,
                  @UPDATE_CONTROL_ID,
                  @CAR_BRAND_CODE
                 ) ";
                // The insert adds one row keyed by SYS_GUID(), holding the three ASSESS values,
                // the caller's UPDATE_CONTROL_ID, and USER_ID as both CREATOR and MODIFIER;
                // dicParam has to carry all seven named entries.
                int result1 = SqlQueryParser.Update(orgSql, dicParam, tran, "DLR_ID",
                 "ASSESS1", "ASSESS2", "ASSESS3", "USER_ID", "UPDATE_CONTROL_ID", "CAR_BRAND_CODE");
                if (result1 == 0)
                {
                    throw new ConcurrencyException("保存专营店自动审核设置失败！");
                }
            }
            else
            {
                // Same insert as the replace branch, used when this dealer has no row for the
                // brand yet.
                string orgSql = @" INSERT INTO T_VE_DB_AUTOOTHERINFO
                 (T_ID, /*ID*/
                  DLR_ID, /*参数所属专营店*/
                  ASSESS1, /*跨市占率考核辖区*/
                  ASSESS2, /*同市占率考核辖区且同集团*/
                  ASSESS3, /*同市占率考核辖区且非集团*/
                  CREATOR, /*创建人*/
                  MODIFIER, /*最后更新人员*/
                  UPDATE_CONTROL_ID, /*并发控制字段*/
                  CAR_BRAND_CODE /*参数所属品牌*/)
               VALUES
                ( SYS_GUID(),
                  @DLR_ID,
                  @ASSESS1,
                  @ASSESS2,
                  @ASSESS3, 
                  @USER_ID,
                  @USER_ID,
                  @UPDATE_CONTROL_ID,
                  @CAR_BRAND_CODE
                 ) ";
                int result1 = SqlQueryParser.Update(orgSql, dicParam, tran, "DLR_ID",
                 "ASSESS1", "ASSESS2", "ASSESS3", "USER_ID", "UPDATE_CONTROL_ID", "CAR_BRAND_CODE");
                if (result1 == 0)
                {
                    throw new ConcurrencyException("保存专营店自动审核设置失败！");
                }
            }
            // Both branches end here only after their insert added a row.
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "专营店调拨自动审核设置成功！";
            return result;
        }

        /// <summary>
        /// 调拨率设置
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">调拨基数维护参数</param>
        /// <returns>返回更新结果</returns>
        /// <remarks>2013-04-25 创建</remarks>
        public IDictionary<string, object> MaintainOverallTransferRate(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            // param is built from dicParam through ObjectExtentions.DicConstruct and ToStringDict,
            // giving the string-valued dictionary UpdateSysInfo takes; the loop then overwrites
            // its parameter keys for each row.
            IDictionary<string, string> param = ObjectExtentions.ToStringDict((Dictionary<string, object>)ObjectExtentions.DicConstruct(dicParam));
            DataTable dttTransferRate = dicParam["dtTransferRate"] as DataTable;
            // The rate table must be non-null and hold at least one row; unlike
            // MaintainOverallTransferSet, an empty table is rejected here.
            if (!dicParam.ContainsKey("dtTransferRate") || dttTransferRate == null || dttTransferRate.Rows.Count == 0)
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainOverallTransferRate,全局参数不能为空！");
            }
            // Brand code and user id must be present and non-empty, as in
            // MaintainOverallTransferSet.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainOverallTransferRate,品牌编码不能为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainOverallTransferRate,用户ID不能为空！");
            }
            // Each row maps TYPE "1", "2" and "3" to SYS_VE_PV_00032, SYS_VE_PV_00033 and
            // SYS_VE_PV_00034. Example: TYPE "3" with VALUE "0.2" writes SYS_VE_PV_00034 = "0.2"
            // under StaticConstant.MAIN_ID.
            for (int i = 0; i < dttTransferRate.Rows.Count; i++)
            {
                if (dttTransferRate.Rows[i]["TYPE"].ToString().Equals("1"))
                {
                    param["PARAMETER_CODE"] = "SYS_VE_PV_00032";
                    param["PARAMETER_NAME"] = "跨市占率考核辖区调拨率";
                }
                if (dttTransferRate.Rows[i]["TYPE"].ToString().Equals("2"))
                {
                    param["PARAMETER_CODE"] = "SYS_VE_PV_00033";
                    param["PARAMETER_NAME"] = "同市占率考核辖区且同集团调拨率";
                }
                if (dttTransferRate.Rows[i]["TYPE"].ToString().Equals("3"))
                {
                    param["PARAMETER_CODE"] = "SYS_VE_PV_00034";
                    param["PARAMETER_NAME"] = "同市占率考核辖区且非集团调拨率";
                }
                // Value and concurrency id come from the current row, while brand, modifier and
                // dealer come from the request and the main id and are the same for every row.
                param["PARAMETER_VALUE"] = dttTransferRate.Rows[i]["VALUE"].ToString();
                param["UPDATE_CONTROL_ID"] = dttTransferRate.Rows[i]["UPDATE_CONTROL_ID"].ToString();
                param["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
                param["MODIFIER"] = dicParam["USER_ID"].ToString();
                param["DLR_ID"] = StaticConstant.MAIN_ID;

                // The first row UpdateSysInfo rejects throws ConcurrencyException; rows updated
                // before it stay in tran.
                bool isConcurrency = DSysInfoConfigure.UpdateSysInfo(tran, param);
                if (!isConcurrency)
                {
                    throw new ConcurrencyException("保存失败");
                }
            }
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "调拨率设置成功！";
            return result;
        }

        /// <summary>
        /// 获取调拨率设置
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">调拨基数参数</param>
        /// <returns>返回调拨基数</returns>
        /// <remarks>2013-04-25 创建</remarks>
        public DataTable QueryOverallTransferRate(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Replaces any caller-supplied PARAMETER_CODE_LIST with the three rate codes written
            // as quoted, comma-separated literals for QuerySysInfoByCodeList;
            // QueryOverallTransferSet uses unquoted codes because it splits them itself.
            dicParam["PARAMETER_CODE_LIST"] = "'SYS_VE_PV_00032','SYS_VE_PV_00033','SYS_VE_PV_00034'";
            // The table comes back unchanged from DSysInfoConfigure, one row per stored rate
            // parameter that matches the other filters in dicParam.
            DataTable dttResult = DSysInfoConfigure.QuerySysInfoByCodeList(tran, dicParam);
            return dttResult;
        }

        /// <summary>
        /// 查询调拨设置参数信息
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">调拨参数查询条件</param>
        /// <returns>返回调拨参数设置信息</returns>
        /// <remarks>2013-04-24 创建</remarks>
        public DataTable QueryOverallTransferSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A null transaction is rejected before any SQL is built.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            // The three auto-audit codes are stored unquoted because the split below turns each
            // into its own bind parameter.
            dicParam["PARAMETER_CODE_LIST"] = "SYS_VE_PV_00029,SYS_VE_PV_00030,SYS_VE_PV_00031";
            StringBuilder sb = new StringBuilder();
            // The base query reads every listed column of T_CYVATRA_SYS_INFO; WHERE 1 = 1 lets
            // each optional filter begin with AND.
            sb.Append(@" SELECT SYS_INFO_ID /*主键字段ID*/,
                               DLR_ID /*参数所属专营店*/,
                               BUSINESS_MODLE /*参数所属模块*/,
                               MODLE_SUBCLASS /*参数分类*/,
                               PARAMETER_CODE /*参数编号*/,
                               PARAMETER_NAME /*参数名称*/,
                               PARAMETER_VALUE /*参数值*/,
                               IS_ENABLE /*参数值是否可用*/,
                               REMARK /*备注*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人员*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               CAR_BRAND_CODE /*参数所属品牌*/,
                               ATTRIBUTE1 /*扩展字段1*/,
                               ATTRIBUTE2 /*扩展字段2*/,
                               ATTRIBUTE3 /*扩展字段3*/,
                               ATTRIBUTE4 /*扩展字段4*/,
                               ATTRIBUTE5 /*扩展字段5*/
                          FROM T_CYVATRA_SYS_INFO
                         WHERE 1 = 1   ");
            // paramList holds only the values referenced by the conditions actually appended, so
            // the bind list always matches the SQL text.
            IDictionary<string, string> paramList = new Dictionary<string, string>();
            // The dealer filter is added only when DLR_ID is present and non-empty; without it,
            // rows for every dealer with these codes come back.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null && dicParam["DLR_ID"].ToString() != "")
            {
                sb.Append("  AND DLR_ID = @DLR_ID ");
                paramList.Add("DLR_ID", dicParam["DLR_ID"].ToString());
            }
            // The brand filter follows the same rule; with neither filter, the query is limited
            // only by the parameter codes.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                sb.Append("   AND CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                paramList.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString());
            }
            // Each code gets its own placeholder. Example: the three codes build
            // "@PARAMETER_CODE_0,@PARAMETER_CODE_1,@PARAMETER_CODE_2,", and TrimEnd removes the
            // trailing comma before the list goes into IN (...).
            string[] Param = dicParam["PARAMETER_CODE_LIST"].Split(',');
            string ParamterCode = "";
            for (int i = 0; i < Param.Length; i++)
            {
                ParamterCode += "@PARAMETER_CODE_" + i + ",";
                paramList.Add("PARAMETER_CODE_" + i, Param[i]);
            }
            ParamterCode = ParamterCode.TrimEnd(',');
            sb.Append("   AND PARAMETER_CODE IN (" + ParamterCode + ")");
            // The query goes through DBVairable.QueryDataByVairable with
            // dicParam[StaticConstant.UNIQUE_FLAG], so the caller must supply that key or the
            // dictionary lookup fails.
            return DBVairable.QueryDataByVairable(sb.ToString(), paramList, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
        }

        /// <summary>
        /// 设置用户负责区域
        /// </summary>
        /// <param name="tran">数据连接对象</param>
        /// <param name="dicParam">组装参数</param>
        /// <returns>成功返回1</returns>
        /// <remarks>2013-05-02 创建</remarks>
        public IDictionary<string, object> MaintainUserAreaSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // Brand and user are rejected only when their key is present with an empty value; an
            // absent key passes both checks.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌不能为空");
            }
            if (dicParam.ContainsKey("USER_ID") && string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("用户不能为空");
            }

            // result holds the affected-row count of the latest write, and each write below must
            // change at least one row or ConcurrencyException ends the method.
            int result = 0;
            //失效
            if (dicParam.ContainsKey("PROVINCE_ID_OLD") && !string.IsNullOrEmpty(dicParam["PROVINCE_ID_OLD"]))
            {
                //失效专营店
                #region 专营店设置失效
                string updUserDlrSetBySql = @"UPDATE T_VE_DB_USERDEALER_SET T
                 SET T.IS_ENABLE = '0'
               WHERE 1 = 1
                 AND T.USER_ID = @USER_ID
                 AND T.DLR_ID IN (SELECT D.DLR_ID
                                    FROM T_MDM_ORG_BIG_AREA         A,
                                         T_MDM_ORG_PROVINCE         B,
                                         T_VE_DB_BIGAREAANDPROVINCE C,
                                         T_VE_DB_USERAREA_SET       B1,
                                         T_MDM_ORG_DLR              D
                                   WHERE A.IS_ENABLE = '1'
                                     AND B.IS_ENABLE = 1
                                     AND C.IS_ENABLE = '1'
                                     AND D.IS_ENABLE = '1'
                                     AND D.COMP_TYPE = 'D'
                                     AND B.PROVINCE_ID = C.PROVINCE_ID
                                     AND C.BIG_AREA_ID = A.BIG_AREA_ID
                                     AND C.BIGAREA_PROVINCE_ID = B1.BIGAREA_PROVINCE_ID
                                     AND D.BIG_AREA_ID = C.BIG_AREA_ID
                                     AND D.PROVINCE_ID = C.PROVINCE_ID
                                     AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE
                                     AND B.PROVINCE_ID IN (@PROVINCE_ID_OLD)
                                     AND B1.USER_ID = @USER_ID)";
                // The first disable switches off this user's dealer rows whose dealer lies in an
                // old province assigned to the user through T_VE_DB_USERAREA_SET, joined over
                // enabled big-area, province, mapping and type 'D' dealer records; if no row
                // changes, it throws.
                result = SqlQueryParser.Update(updUserDlrSetBySql, dicParam, tran, "USER_ID", "PROVINCE_ID_OLD", "CAR_BRAND_CODE");
                if (!(result > 0))
                {
                    throw new ConcurrencyException("保存失败");
                }
                #endregion

                //失效自定义的专营店
                #region 用户自设置的专营店失效
                string updUserDlrSetBySql1 = @"UPDATE T_VE_DB_USERDEALER_SET
                 SET IS_ENABLE = '0'
               WHERE 1 = 1
                 AND USER_ID = @USER_ID
                AND CAR_BRAND_CODE=@CAR_BRAND_CODE
                 AND DLR_ID IS NOT NULL";
                // The second disable switches off every remaining dealer row of this user with a
                // non-null DLR_ID, including dealers the user added by hand, and it too must
                // change at least one row.
                result = SqlQueryParser.Update(updUserDlrSetBySql1, dicParam, tran, "USER_ID");
                if (!(result > 0))
                {
                    throw new ConcurrencyException("保存失败");
                }
                #endregion

            }
            //设置须有的用户区域设置
            if (dicParam.ContainsKey("PROVINCE_ID_NEW") && !string.IsNullOrEmpty(dicParam["PROVINCE_ID_NEW"]))
            {
                #region 保存用户区域设置
                // PROVINCE_ID_NEW is a comma-separated list, and each element is looked up and
                // inserted one at a time.
                string[] proIdNewArry = dicParam["PROVINCE_ID_NEW"].Split(',');
                foreach (string provinceIdNew in proIdNewArry)
                {
                    // PROVINCE_ID in dicParam is overwritten on each pass so the lookup below
                    // binds the current province.
                    dicParam["PROVINCE_ID"] = provinceIdNew;//设置省份当前id

                    //获取省份与区域关系表provinceandarea_id
                    SqlQueryParser proAndAreaSql = new SqlQueryParser();
                    proAndAreaSql.Sql(@"SELECT BIGAREA_PROVINCE_ID
                          FROM T_VE_DB_BIGAREAANDPROVINCE
                         WHERE 1 = 1
                        ");
                    proAndAreaSql.Sql("PROVINCE_ID", "   AND PROVINCE_ID = @PROVINCE_ID");
                    // Only the first matching BIGAREA_PROVINCE_ID is used; if a province has no
                    // mapping, DataAccessException ends the method and the area rows inserted
                    // before it stay in tran.
                    DataTable proAndAreaDt = proAndAreaSql.Query(dicParam, tran);
                    if (proAndAreaDt.Rows.Count > 0)
                    {
                        dicParam["BIGAREA_PROVINCE_ID"] = proAndAreaDt.Rows[0]["BIGAREA_PROVINCE_ID"].ToString();
                    }
                    else
                    {
                        throw new DataAccessException("省份与区域关系不存在！");
                    }
                    string insertSql = @"INSERT INTO T_VE_DB_USERAREA_SET /**/
                (USERAREA_SET_ID,
                 USER_ID,
                 BIGAREA_PROVINCE_ID,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER)
              VALUES
                (SYS_GUID(), /*USERAREA_SET_ID:用户区域设置ID*/
                 @USER_ID, /*USER_ID:用户ID*/
                 @BIGAREA_PROVINCE_ID, /*BIGAREA_PROVINCE_ID:大区省份关系表ID*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/)";
                    // Each province adds one T_VE_DB_USERAREA_SET row, with the user as both
                    // creator and modifier.
                    result = SqlQueryParser.Update(insertSql, dicParam, tran, "USER_ID", "BIGAREA_PROVINCE_ID", "CAR_BRAND_CODE");
                    if (!(result > 0))
                    {
                        throw new ConcurrencyException("保存失败");
                    }
                }
                #endregion

                #region 保存用户专营店设置 同数据权限设置
                //保存用户专营店设置（作废的自动设置的专营店）
                DataTable userDlrSetDt = new DataTable();
                // queriedProvinceIds skips empty and repeated ids so each province's dealers are
                // fetched once; for "11,12,11", only 11 and 12 are queried.
                List<string> queriedProvinceIds = new List<string>();
                foreach (string provinceId in proIdNewArry)
                {
                    if (string.IsNullOrEmpty(provinceId) || queriedProvinceIds.Contains(provinceId))
                    {
                        continue;
                    }
                    queriedProvinceIds.Add(provinceId);
                    dicParam["PROVINCE_ID"] = provinceId;//省份ID
                    SqlQueryParser dlrSql = new SqlQueryParser();
                    dlrSql.Sql(@"SELECT A.DLR_ID
                          FROM T_MDM_ORG_DLR A
                         WHERE 1 = 1
                        ");
                    dlrSql.Sql("PROVINCE_ID", "   AND A.PROVINCE_ID = @PROVINCE_ID");
                    dlrSql.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                    // DataTable.Merge into the schema-less userDlrSetDt takes the DLR_ID column
                    // from the first result and appends the rows of later ones, gathering the
                    // dealers of all new provinces in one table.
                    userDlrSetDt.Merge(dlrSql.Query(dicParam, tran));
                }

                // If none of the new provinces has a dealer, DataAccessException is thrown after
                // the area rows were already inserted in tran.
                if (userDlrSetDt.Rows.Count > 0)
                {
                    for (int i = 0; i < userDlrSetDt.Rows.Count; i++)
                    {
                        // The current dealer id is placed in dicParam under "#DLR_ID#" before this
                        // dealer's insert runs.
                        dicParam["#DLR_ID#"] = userDlrSetDt.Rows[i]["DLR_ID"].ToString();
                        string insertSql1 = @"INSERT INTO T_VE_DB_USERDEALER_SET /**/
                (USERDEALER_SET_ID, USER_ID, DLR_ID, CAR_BRAND_CODE, CREATOR, MODIFIER)
              VALUES
                (SYS_GUID(), /*USERDEALER_SET_ID:用户专营店设置ID*/
                 @USER_ID, /*USER_ID:用户ID*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/)";
                        // Each dealer insert binds USER_ID, DLR_ID and CAR_BRAND_CODE and must add
                        // a row.
                        result = SqlQueryParser.Update(insertSql1, dicParam, tran, "USER_ID", "DLR_ID", "CAR_BRAND_CODE");
                        if (!(result > 0))
                        {
                            throw new ConcurrencyException("保存失败");
                        }
                    }

                }
                else
                {
                    throw new DataAccessException("省份所辖专营店不存在！");
                }
                #endregion

            }

            //保存成功
            dicResult[MessageType.消息返回标记] = "1";
            // Success is reported even when PROVINCE_ID_OLD and PROVINCE_ID_NEW are both absent,
            // in which case nothing was written.
            dicResult[MessageType.用户提醒信息] = "用户区域信息设置成功！";
            return dicResult;
        }

        /// <summary>
        /// 设置用户专营店信息
        /// </summary>
        /// <param name="tran">数据连接对象</param>
        /// <param name="dicParam">组装参数</param>
        /// <returns>成功返回1</returns>
        /// <remarks>2013-05-02 创建</remarks>
        public IDictionary<string, object> MaintainUserDlrSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // Unlike MaintainUserAreaSet, brand and user id must both be present and non-empty
            // here.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌不能为空");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("用户ID不能为空");
            }

            int result = 0;

            //失效并删除用户专营店信息(重置专营店信息)
            string updUserDlrSetBySql = @"UPDATE T_VE_DB_USERDEALER_SET
                 SET IS_ENABLE = '0'
               WHERE 1 = 1
                 AND USER_ID = @USER_ID
                 AND CAR_BRAND_CODE=@CAR_BRAND_CODE
                 AND DLR_ID IS NOT NULL";
            // Resets every dealer row of this user and brand with a non-null DLR_ID; its count is
            // not checked, so a user with no existing rows still proceeds.
            result = SqlQueryParser.Update(updUserDlrSetBySql, dicParam, tran, "USER_ID");

            //设置有效的用户自设置的专营店信息
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // DLR_ID is a comma-separated list of dealer ids, and the loop variable holds one
                // of them on each pass; an absent or empty DLR_ID leaves all of the user's dealer
                // rows disabled and none inserted.
                string[] proIdNewArry = dicParam["DLR_ID"].Split(',');
                foreach (string provinceIdNew in proIdNewArry)
                {
                    dicParam["#DLR_ID#"] = provinceIdNew;//当前专营店

                    string insertSql = @"INSERT INTO T_VE_DB_USERDEALER_SET /**/
                (USERDEALER_SET_ID, USER_ID, DLR_ID, CAR_BRAND_CODE, CREATOR, MODIFIER)
              VALUES
                (SYS_GUID(), /*USERDEALER_SET_ID:用户专营店设置ID*/
                 @USER_ID, /*USER_ID:用户ID*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/)";
                    // Each insert adds one enabled dealer row for the user and must change a row
                    // or ConcurrencyException is thrown.
                    result = SqlQueryParser.Update(insertSql, dicParam, tran, "USER_ID", "DLR_ID", "CAR_BRAND_CODE");
                    if (!(result > 0))
                    {
                        throw new ConcurrencyException("保存失败");
                    }
                }
            }


            //保存成功
            dicResult[MessageType.消息返回标记] = "1";
            // The result holds only the success flag and message, not the inserted ids.
            dicResult[MessageType.用户提醒信息] = "用户专营店信息设置成功！";
            return dicResult;
        }

        #region 辅助方法
        /// <summary>
        /// 检验集团下的专营店
        /// </summary>
        /// <param name="tran">数据连接对象</param>
        /// <param name="dicParam">组装参数</param>
        /// <returns>专营店属于其他集团返回true</returns>
        /// <remarks>2013-05-30 创建</remarks>
        public bool IsExistsDlrInGroup(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Group id and dealer id must both be present and non-empty before the query is built.
            if (!dicParam.ContainsKey("GROUP_ID") || string.IsNullOrEmpty(dicParam["GROUP_ID"]))
            {
                throw new DataAccessException("集团ID不能为空");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID不能为空");
            }

            SqlQueryParser checkExitsDlr = new SqlQueryParser();
            // The query joins enabled groups to their enabled dealers by GROUP_ID and selects only
            // the constant 1, since only whether a row exists matters.
            checkExitsDlr.Sql(@"SELECT 1
                          FROM T_MDM_ORG_GROUP A
                         INNER JOIN T_MDM_ORG_DLR B ON A.GROUP_ID = B.GROUP_ID
                                                   AND A.IS_ENABLE = '1'
                                                   AND B.IS_ENABLE = '1'
                        ");
            // The group condition excludes the caller's own group, so any row means the dealer
            // belongs to a different enabled group.
            checkExitsDlr.Sql("GROUP_ID", "                           AND A.GROUP_ID <> @GROUP_ID");
            checkExitsDlr.Sql("DLR_ID", "                           AND B.DLR_ID = @DLR_ID");
            DataTable dltCheckDt = checkExitsDlr.Query(dicParam, tran);
            // Example: a dealer in group G2 checked with GROUP_ID G1 finds a row, giving 1 and
            // true; checked with G2 it finds none, giving false.
            int isExitsDlrBln = dltCheckDt.Rows.Count == 0 ? 0 : 1;

            return isExitsDlrBln > 0 ? true : false;
        }
        #endregion
    }
}
