/*
 * Reads and writes vehicle resource settings. Two per-brand switches are kept as system parameters
 * under fixed codes, and rows of T_VE_DB_ASSGIN_CAR_RES limit resources per base series. The
 * switch methods hand a caller's dictionary to DSysInfoConfigure after stamping the parameter
 * code. The row methods build Oracle SQL with SqlQueryParser and bind @-named values from that
 * same dictionary. Writes and the switch read take a DbTransaction from the caller, while the two
 * list queries and the week lookup run without one. The two list queries share one SELECT and
 * filter set and differ only in returning a paged result or a full DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// 车辆资源限制分类数据库控制类
    /// </summary>
    public class DCarResouresSet
    {
        //OCF资源控制
        public readonly string ocfLimitSet = "SYS_VE_PV_00079";

        //车辆资源保留
        public readonly string carReourseSet = "SYS_VE_PV_00078";


        /// <summary>
        /// 查询车辆资源限制开关
        /// </summary>
        /// <param name="brandCode"></param>
        /// <returns></returns>
        public IDictionary<string, Object> QueryCarResouresControlSet(DbTransaction tran, string brandCode)
        {
            // A null or empty brand is rejected before any lookup, so both switches are read for a
            // concrete brand.
            if (string.IsNullOrEmpty(brandCode)) throw new DataAccessException("参数值非空异常");
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam.Add("PARAMETER_CODE", ocfLimitSet);//OCF资源控制开关
            dicParam.Add("CAR_BRAND_CODE", brandCode);
            // The same dictionary serves both lookups; only PARAMETER_CODE is overwritten between
            // them, so CAR_BRAND_CODE stays the same for the second read.
            DataTable result = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParam);
            //车辆资源显示
            dicParam["PARAMETER_CODE"] = carReourseSet;
            // PARAMETER_CODE now holds the resource-retention code, so this reads the second
            // switch for the same brand.
            DataTable result1 = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParam);
            // Both parameters must return at least one row; if either is missing the method throws
            // rather than returning a partial result, so callers get both tables or an exception.
            if (result != null && result.Rows.Count > 0 && result1 != null && result1.Rows.Count > 0)
            {
                IDictionary<string, Object> dicReturn = new Dictionary<string, Object>();
                // The two DataTables are returned whole under "OCF" and "CARSET", next to the
                // success flag "1" and a user message.
                dicReturn[MessageType.消息返回标记] = "1";
                dicReturn[MessageType.用户提醒信息] = "查询车辆资源限制开关成功！";
                dicReturn["OCF"] = result;
                dicReturn["CARSET"] = result1;
                return dicReturn;
            }
            else
            {
                throw new DataAccessException("查询结果为空");
            }
        }
        /// <summary>
        /// 保存车辆资源限制开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void SaveCarResouresSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            var paramName = new string[] { "PARAMETER_VALUE", "MODIFIER", "CAR_BRAND_CODE", "DLR_ID", "UPDATE_CONTROL_ID" };
            if (dicParam == null) throw new DataAccessException("Dic参数null异常");
            // Only the strings "1" and "0" pass; the dictionary must carry a PARAMETER_VALUE entry
            // for this check to run.
            if (dicParam["PARAMETER_VALUE"].ToString()!="1"&& dicParam["PARAMETER_VALUE"].ToString() != "0")
            {
                throw new DataAccessException("参数值超出定义范围");
            }
            // PARAMETER_CODE is written into the caller's dictionary and overrides any value it
            // held, so this method can only update the resource-retention switch; CAR_BRAND_CODE,
            // UPDATE_CONTROL_ID and the other entries go to UpdateSysInfo as given.
            dicParam["PARAMETER_CODE"] = carReourseSet;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParam);
        }
        /// <summary>
        /// 保存OCF限制开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void SaveOCFLimitSwitch(DbTransaction tran, IDictionary<string, string> dicParam) {
            var paramName = new string[] { "PARAMETER_VALUE", "MODIFIER", "CAR_BRAND_CODE", "DLR_ID", "UPDATE_CONTROL_ID" };
            if (dicParam == null) throw new DataAccessException("Dic参数null异常");
            // Same 0/1 rule as SaveCarResouresSwitch.
            if (dicParam["PARAMETER_VALUE"].ToString() != "1" && dicParam["PARAMETER_VALUE"].ToString() != "0")
            {
                throw new DataAccessException("参数值超出定义范围");
            }
            // Forces the OCF control code into the caller's dictionary, so this method only ever
            // updates that switch.
            dicParam["PARAMETER_CODE"] = ocfLimitSet;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParam);
        }



        /// <summary>
        /// 车辆资源信息配置查询分布
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, Object> QueryCarResouresLimitDataPage(IDictionary<string, string> dicParam)
        {
            //构建查询参数
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // WHERE 1 = 1 lets each appended filter start with AND. The aliases keep the column
            // names, so SET_TYPE_CODE and STOCK_TYPE carry text from F_DB_GETLOOKVALUE rather than
            // the stored codes, while IS_ENABLE is returned both raw and as a 启用/停用 label.
            sqlQuery.Sql(
                        @"SELECT B.CAR_BRAND_CODE, /*品牌编码*/
                               B.CAR_BRAND_CN, /*品牌名称*/
                               T.ASSGIN_CAR_RES_ID, /*车辆分配资源限制ID*/
                               B.CAR_SERIES_ID, /*车系ID*/
                               B.CAR_SERIES_CNCODE, /*车系名称+车系编码*/
                               B.BASE_CAR_SERIES_CNCODE, /*基准车系名称+编码*/
                               B.BASE_SERIES_ID, /*基准车系ID*/
                               F_DB_GETLOOKVALUE('VE0251', T.SET_TYPE_CODE, '') SET_TYPE_CODE, /*类型*/
                               F_DB_GETLOOKVALUE('VE0005', T.STOCK_TYPE, '') STOCK_TYPE, /*库存类型*/
                               (CASE T.IS_ENABLE
                                 WHEN '1' THEN
                                  '启用'
                                 ELSE
                                  '停用'
                               END) AS IS_ENABLENAME, /*是否启用*/
                                T.IS_ENABLE,
                               T.LIMIT_BEGIN_DATE, /*I限制开始时间*/
                                     T.LIMIT_END_DATE ,/*限制结束时间*/
                                T.UPDATE_CONTROL_ID/*并发控制ID*/
                          FROM T_VE_DB_ASSGIN_CAR_RES T
                         INNER JOIN V_VE_BASE_BASESERIES B ON T.BASE_SERIES_ID = B.BASE_SERIES_ID
                         WHERE 1 = 1
                        ");
            //查询条件
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !String.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
            {

                // The list is rewritten in the caller's dictionary before binding: spaces and
                // single quotes are stripped from each item, so an input of 'A1', 'B2' is bound as
                // A1,B2.
                dicParam["BASE_SERIES_IDS"] = ToIdList(dicParam["BASE_SERIES_IDS"]);
                // Wrapping both sides in commas makes this an exact membership test: ",A1,B2,"
                // contains ",B2," but not ",B,", so an id that is a prefix of another does not
                // match.
                sqlQuery.Sql("BASE_SERIES_IDS", "   AND INSTR(',' || @BASE_SERIES_IDS || ',', ',' || T.BASE_SERIES_ID || ',') > 0");
            }
            //查询条件
            sqlQuery.Sql("SET_TYPE_CODE", "   AND T.SET_TYPE_CODE = @SET_TYPE_CODE");
            sqlQuery.Sql("STOCK_TYPE", "   AND T.STOCK_TYPE = @STOCK_TYPE");
            sqlQuery.Sql("IS_ENABLE", "   AND T.IS_ENABLE = @IS_ENABLE");
            // Oracle date arithmetic subtracts one day, so rows whose start is later than one day
            // before the given moment match.
            sqlQuery.Sql("LIMIT_BEGIN_DATE", "AND T.LIMIT_BEGIN_DATE>TO_DATE(@LIMIT_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')-1");
            // Adding one day puts the upper bound one day after the given moment, so a midnight
            // value still admits rows ending later that day.
            sqlQuery.Sql("LIMIT_END_DATE", "AND T.LIMIT_END_DATE<TO_DATE(@LIMIT_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // Sorts by series, then base series, then newest change first within each base series.
            sqlQuery.Sql(" ORDER BY B.CAR_SERIES_EN, B.BASE_SERIES_CODE, T.LAST_UPDATED_DATE DESC\r\n                        ");
            //查询数据库
            return sqlQuery.QueryPage(dicParam);
        }
        /// <summary>
        /// 车辆资源信息配置查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarResouresLimitData(IDictionary<string, string> dicParam)
        {
            //构建查询参数
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(
                        @"SELECT B.CAR_BRAND_CODE, /*品牌编码*/
                               B.CAR_BRAND_CN, /*品牌名称*/
                               T.ASSGIN_CAR_RES_ID, /*车辆分配资源限制ID*/
                               B.CAR_SERIES_ID, /*车系ID*/
                               B.CAR_SERIES_CNCODE, /*车系名称+车系编码*/
                               B.BASE_CAR_SERIES_CNCODE, /*基准车系名称+编码*/
                               B.BASE_SERIES_ID, /*基准车系ID*/
                               F_DB_GETLOOKVALUE('VE0251', T.SET_TYPE_CODE, '') SET_TYPE_CODE, /*类型*/
                               F_DB_GETLOOKVALUE('VE0005', T.STOCK_TYPE, '') STOCK_TYPE, /*库存类型*/
                               (CASE T.IS_ENABLE
                                 WHEN '1' THEN
                                  '启用'
                                 ELSE
                                  '停用'
                               END) AS IS_ENABLENAME, /*是否启用*/
                                T.IS_ENABLE,
                               T.LIMIT_BEGIN_DATE, /*I限制开始时间*/
                                     T.LIMIT_END_DATE ,/*限制结束时间*/
                                T.UPDATE_CONTROL_ID/*并发控制ID*/
                          FROM T_VE_DB_ASSGIN_CAR_RES T
                         INNER JOIN V_VE_BASE_BASESERIES B ON T.BASE_SERIES_ID = B.BASE_SERIES_ID
                         WHERE 1 = 1
                        ");
            //查询条件
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !String.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
            {

                // Same list normalisation and membership test as in the paged query.
                dicParam["BASE_SERIES_IDS"] = ToIdList(dicParam["BASE_SERIES_IDS"]);
                sqlQuery.Sql("BASE_SERIES_IDS", "   AND INSTR(',' || @BASE_SERIES_IDS || ',', ',' || T.BASE_SERIES_ID || ',') > 0");
            }
            //查询条件
            sqlQuery.Sql("SET_TYPE_CODE", "   AND T.SET_TYPE_CODE = @SET_TYPE_CODE");
            sqlQuery.Sql("STOCK_TYPE", "   AND T.STOCK_TYPE = @STOCK_TYPE");
            sqlQuery.Sql("IS_ENABLE", "   AND T.IS_ENABLE = @IS_ENABLE");
            sqlQuery.Sql("LIMIT_BEGIN_DATE", "AND T.LIMIT_BEGIN_DATE>TO_DATE(@LIMIT_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')-1");
            sqlQuery.Sql("LIMIT_END_DATE", "AND T.LIMIT_END_DATE<TO_DATE(@LIMIT_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            // Same ordering as the paged query, so both return rows in the same sequence; here the
            // full match set comes back as one DataTable.
            sqlQuery.Sql(" ORDER BY B.CAR_SERIES_EN, B.BASE_SERIES_CODE, T.LAST_UPDATED_DATE DESC\r\n                        ");
            //查询数据库
            return sqlQuery.Query(dicParam);
        }

        /// <summary>
        ///新增车辆资源配置
        /// </summary>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int InsertCarResouresLimitData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The row key ASSGIN_CAR_RES_ID and the concurrency token UPDATE_CONTROL_ID both get
            // fresh SYS_GUID() values in the database, so the caller supplies neither. USER_ID
            // fills both CREATOR and MODIFIER, and both dates must be in YYYY-MM-DD HH24:MI:SS
            // form.
            var sqlStrBase = @"  
                INSERT INTO T_VE_DB_ASSGIN_CAR_RES
                  (ASSGIN_CAR_RES_ID,
                   BASE_SERIES_ID,
                   LIMIT_BEGIN_DATE,
                   LIMIT_END_DATE,
                   SET_TYPE_CODE,
                   STOCK_TYPE,
                   CREATOR,
                   CREATED_DATE,
                   MODIFIER,
                   LAST_UPDATED_DATE,
                   IS_ENABLE,
                   UPDATE_CONTROL_ID,
                   CAR_CONFIG_ID)
                VALUES
                  (SYS_GUID(),
                   @BASE_SERIES_ID,
                   TO_DATE(@LIMIT_BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS'),
                   TO_DATE(@LIMIT_END_DATE, 'YYYY-MM-DD HH24:MI:SS'),
                   @SET_TYPE_CODE,
                   @STOCK_TYPE,
                   @USER_ID,
                   SYSDATE,
                   @USER_ID,
                   SYSDATE,
                   @IS_ENABLE,
                   SYS_GUID(),
                   '')";
            // The trailing names match the @ placeholders in the statement.
            int sqlResult = SqlQueryParser.Update(sqlStrBase, dicParam, tran, "BASE_SERIES_ID", "LIMIT_BEGIN_DATE", "LIMIT_END_DATE", "SET_TYPE_CODE", "STOCK_TYPE", "USER_ID", "IS_ENABLE");
            // Zero affected rows is raised as a plain Exception carrying the base series id, so
            // the caller does not go on as if the row exists.
            if (sqlResult < 1)
            {
                throw new Exception("基准车系为" + dicParam["BASE_SERIES_ID"] + "的");
            }
            return sqlResult;
        }

        /// <summary>
        ///删除车辆资源配置
        /// </summary>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int DeleteCarResouresLimitData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            var sqlStrBase = @" delete  from T_VE_DB_ASSGIN_CAR_RES  T   where T.ASSGIN_CAR_RES_ID=@ASSGIN_CAR_RES_ID";
            // The count is returned unchecked: an id that matches no row yields 0 without an
            // exception, unlike insert and update.
            int sqlResult = SqlQueryParser.Update(sqlStrBase, dicParam, tran, "ASSGIN_CAR_RES_ID");
            return sqlResult;
        }

        /// <summary>
        ///更新车辆资源配置
        /// </summary>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int UpdateCarResouresLimitData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Optimistic concurrency: the row matches only while its UPDATE_CONTROL_ID still
            // equals the caller's copy, and each successful update replaces it with a new
            // SYS_GUID(). If two callers hold the same token, the first update succeeds and the
            // second finds no row. BASE_SERIES_ID must match too, so the base series, set type and
            // stock type stay as inserted.
            var sqlStrBase = @"UPDATE T_VE_DB_ASSGIN_CAR_RES
                 SET IS_ENABLE         = @IS_ENABLE,
                     LIMIT_BEGIN_DATE  = TO_DATE(@LIMIT_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),
                     LIMIT_END_DATE    = TO_DATE(@LIMIT_END_DATE,'YYYY-MM-DD HH24:MI:SS'),
                     MODIFIER          = @USER_ID,
                     LAST_UPDATED_DATE = SYSDATE,
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE ASSGIN_CAR_RES_ID = @ASSGIN_CAR_RES_ID
              AND  UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
              AND  BASE_SERIES_ID = @BASE_SERIES_ID";
            int sqlResult = SqlQueryParser.Update(sqlStrBase, dicParam, tran, "IS_ENABLE", "LIMIT_BEGIN_DATE", "LIMIT_END_DATE", "USER_ID", "ASSGIN_CAR_RES_ID", "UPDATE_CONTROL_ID", "BASE_SERIES_ID");
            // Zero rows means the id, token or base series did not match, and this is reported as
            // a concurrency error.
            if (sqlResult < 1)
            {
                throw new Exception("并发错误");
            }
            return sqlResult;
        }

        /// <summary>
        /// 查询当前周对象编码
        /// </summary>
        /// <returns></returns>
        public string QueryObjectWeekToDate()
        {
            // Finds today's day row D and its week row W through PASS_COUNT_WEEK. It then collects
            // the day rows DD in W's OBJECT_WEEK whose master MM has JOB_YEAR equal to W's
            // OBJECT_YEAR. The earliest of those dates is returned as YYYY-MM-DD. All five joined
            // rows must have IS_ENABLE = '1'.
            var sql = @"SELECT TO_CHAR(MIN(DD.JOB_DATE), 'YYYY-MM-DD')
                                  FROM T_VE_BU_EMP_W W,
                                       T_VE_BU_EMP_D D,
                                       T_VE_BU_EMP_M M, 
                                       T_VE_BU_EMP_D DD,
                                       T_VE_BU_EMP_M MM
                                 WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                   AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                                   AND M.EMP_M_ID = D.EMP_M_ID
                                   AND W.EMP_M_ID = M.EMP_M_ID
                                   AND MM.EMP_M_ID = DD.EMP_M_ID
                                   AND DD.PASS_COUNT_WEEK = W.Object_Week
                                   AND MM.JOB_YEAR = W.OBJECT_YEAR
                                   AND W.IS_ENABLE = '1'
                                   AND M.IS_ENABLE = '1'
                                   AND D.IS_ENABLE = '1'
                                   AND DD.IS_ENABLE = '1'
                                   AND MM.IS_ENABLE = '1'";

            var sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(sql);
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // MIN without GROUP BY yields exactly one row, so Rows[0] exists even when nothing
            // matches, in which case the value is null. The dictionary is empty because the
            // statement binds no parameters.
            return sqlQuery.Query(dicParam).Rows[0][0].ToString();
        }

        /// <summary>
        /// Normalises a comma-separated id list for the INSTR filters by cleaning each item and
        /// joining the items again with bare commas.
        /// </summary>
        private static string ToIdList(string value)
        {
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // The trim order matters: outer spaces go first, then quotes, then spaces that
                // were inside the quotes, so " ' B2 ' " becomes "B2". Empty items are kept, so
                // "A,,B" stays "A,,B".
                items[i] = items[i].Trim().Trim('\'').Trim();
            }
            return string.Join(",", items);
        }
    }
}
