/*
 * Data access for two groups of per-dealer, per-brand warning settings, plus counts of overdue
 * pre-delivery orders. The first group is the undelivered-vehicle warning days in
 * T_VE_DB_PRE_DELIVERY_WARNING, and edits to it are versioned: the enabled row is set to
 * IS_ENABLE=0 and a new enabled row is inserted with fresh GUIDs. The second group is the three
 * overdue-day thresholds in T_VE_DB_PRE_DELIVERY_DAY_SET, and those rows are edited in place,
 * guarded by UPDATE_CONTROL_ID. Write methods need a non-null transaction and build SQL through
 * SqlQueryParser with named @ parameters taken from the string dictionary. The private helpers at
 * the end turn comma-separated dictionary values into numbered parameters and IN lists, and they
 * add entries to the caller's dictionary as they go.
 */
namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    using EVRILIO.DataAccess.Common;
    using EVRILIO.Tools;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Text;

    /// <summary>
    ///  title:销售规则
    /// </summary>
    public class DSaleRule
    {
        /// <summary>
        /// 查询未交车预警
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryPreHandOverWarningrSet(IDictionary<string, string> dicData)
        {
            return new DataTable("TABLE");
        }

        /// <summary>
        /// 预交车未交车预警天数-插入一条数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public string AddPreDeliveryWarning(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Each required key must be present and non-empty before anything is written, so a bad
            // call throws DataAccessException without touching the table.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("ALERT_DAYS") || string.IsNullOrEmpty(dicParameter["ALERT_DAYS"]))
            {
                throw new DataAccessException("参数ALERT_DAYS不能为空");
            }
            if (!dicParameter.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParameter["CREATOR"]))
            {
                throw new DataAccessException("参数CREATOR不能为空");
            }
            // The same GUID is used as the row id and as the first concurrency token, so a caller
            // holding the returned id also knows the token a later update must match.
            string strUUID = System.Guid.NewGuid().ToString();
            //配置的方式都是新增数据
            dicParameter["PRE_DELIVERY_WARNING_ID"] = strUUID;
            // These assignments write into the caller's dictionary, so after the call it holds the
            // new id, token and modifier.
            dicParameter["UPDATE_CONTROL_ID"] = strUUID;
            // MODIFIER comes from the current user context here, not from the dictionary.
            // UpdatePreDeliveryWarning instead requires MODIFIER to be supplied.
            dicParameter["MODIFIER"] = UserBusiInfo.USER_ID;
            // CREATED_DATE and LAST_UPDATED_DATE both come from the database clock, and the new
            // row always starts enabled (IS_ENABLE=1).
            int rows = SqlQueryParser.Update(
                   @"
                    INSERT INTO T_VE_DB_PRE_DELIVERY_WARNING
                          (PRE_DELIVERY_WARNING_ID /*预交车未交车预警设置ID*/,
                           DLR_ID /*专营店ID*/,
                           ALERT_DAYS /*预警天数*/,
                           CREATOR /*创建人*/,
                           CREATED_DATE /*创建时间*/,
                           MODIFIER /*最后更新人员*/,
                           LAST_UPDATED_DATE /*最后更新时间*/,
                           IS_ENABLE /*是否可用*/,
                           UPDATE_CONTROL_ID /*并发控制字段*/,
                            CAR_BRAND_CODE)
                        VALUES(@PRE_DELIVERY_WARNING_ID,@DLR_ID,@ALERT_DAYS,@CREATOR,SYSDATE,@MODIFIER,SYSDATE,1,@UPDATE_CONTROL_ID,@CAR_BRAND_CODE)
                ", dicParameter, tran, 
                   "PRE_DELIVERY_WARNING_ID"	//预交车未交车预警设置ID
                  , "DLR_ID"	//专营店ID
                  , "ALERT_DAYS"	//预警天数
                  , "CREATOR"	//创建人
                  , "MODIFIER"	//最后更新人员
                  , "UPDATE_CONTROL_ID"	//并发控制字段
                  , "CAR_BRAND_CODE"
            );
            // The new id is returned only when a row was actually inserted. Otherwise the result
            // is the empty string and no exception is thrown.
            if (rows > 0)
            {
                return strUUID;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 预交车未交车预警天数-更新一条数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public string UpdatePreDeliveryWarning(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The row is identified by PRE_DELIVERY_WARNING_ID and UPDATE_CONTROL_ID. Both must be
            // the values most recently read, or the existence check below fails.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            if (!dicParameter.ContainsKey("PRE_DELIVERY_WARNING_ID") || string.IsNullOrEmpty(dicParameter["PRE_DELIVERY_WARNING_ID"].ToString()))
            {
                throw new DataAccessException("参数PRE_DELIVERY_WARNING_ID不能为空");
            }
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("ALERT_DAYS") || string.IsNullOrEmpty(dicParameter["ALERT_DAYS"].ToString()))
            {
                throw new DataAccessException("参数ALERT_DAYS不能为空");
            }
            if (!dicParameter.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParameter["CREATOR"].ToString()))
            {
                throw new DataAccessException("参数CREATOR不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"].ToString()))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"].ToString()))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            // ALERT_DAYS must parse as an int: for example, "3.5" or "abc" raises the integer-only
            // error, and "-1" passes this step but is rejected just below.
            int aleartday = 0;
            try
            {
                aleartday = int.Parse(dicParameter["ALERT_DAYS"].ToString());
            }
            catch
            {
                throw new DataAccessException("预警天数只能输入整数");
            }
            if(int.Parse(dicParameter["ALERT_DAYS"].ToString())<0)
            {
                throw new DataAccessException("预警天数不能设置为负数");
            }
            //判断数据是否更新了
            SqlQueryParser sp=new SqlQueryParser();
            // Optimistic check: only the enabled row whose id and concurrency token both match
            // counts. If another user has already replaced the row, its token or enabled flag no
            // longer matches and nothing is found.
            sp.Sql("SELECT * FROM T_VE_DB_PRE_DELIVERY_WARNING WHERE IS_ENABLE=1");
            sp.Sql("PRE_DELIVERY_WARNING_ID"," AND  PRE_DELIVERY_WARNING_ID=@PRE_DELIVERY_WARNING_ID",DbDataType.NVarChar);  
            sp.Sql("UPDATE_CONTROL_ID"," AND  UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",DbDataType.NVarChar);  
            DataTable dtData=sp.Query(dicParameter,tran);
            // No matching row means the caller's copy is stale or missing, so the method stops
            // before disabling anything.
            if(!(dtData.Rows.Count>0))
            {
                throw new DataAccessException("要更新的数据不存在，请重新查询！");
            }
            //数据存在，将原数据置为历史数据
            int listHis=SqlQueryParser.Update(@"UPDATE T_VE_DB_PRE_DELIVERY_WARNING SET IS_ENABLE=0
                                                WHERE PRE_DELIVERY_WARNING_ID=@PRE_DELIVERY_WARNING_ID
                                                AND IS_ENABLE=1 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParameter, tran, 
                                                "PRE_DELIVERY_WARNING_ID"	//预交车未交车预警设置ID
                                                , "UPDATE_CONTROL_ID");

            // The matching row is kept as history with IS_ENABLE=0. If no row changed here, for
            // example because a concurrent update disabled it after the check above, the method
            // throws rather than inserting a second enabled row.
            if(listHis<=0)
            {
                throw new DataAccessException("生成历史数据失败！");
            }
            // The replacement row gets a new id and a new token, both the same GUID. Any other
            // holder of the old token will now fail the check above.
            string strUUID = System.Guid.NewGuid().ToString();
            //配置的方式都是新增数据
            dicParameter["PRE_DELIVERY_WARNING_ID"] = strUUID;
            dicParameter["UPDATE_CONTROL_ID"] = strUUID;
            // Unlike AddPreDeliveryWarning, MODIFIER here is the value the caller supplied, and
            // CREATED_DATE is reset to the database time of this update.
            int rows = SqlQueryParser.Update(
                   @"
                    INSERT INTO T_VE_DB_PRE_DELIVERY_WARNING
                          (PRE_DELIVERY_WARNING_ID /*预交车未交车预警设置ID*/,
                           DLR_ID /*专营店ID*/,
                           ALERT_DAYS /*预警天数*/,
                           CREATOR /*创建人*/,
                           CREATED_DATE /*创建时间*/,
                           MODIFIER /*最后更新人员*/,
                           LAST_UPDATED_DATE /*最后更新时间*/,
                           IS_ENABLE /*是否可用*/,
                           UPDATE_CONTROL_ID /*并发控制字段*/,
                            CAR_BRAND_CODE)
                        VALUES(@PRE_DELIVERY_WARNING_ID,@DLR_ID,@ALERT_DAYS,@CREATOR,SYSDATE,
                        @MODIFIER,SYSDATE,1,@UPDATE_CONTROL_ID,@CAR_BRAND_CODE) "
                , dicParameter, tran, 
                   "PRE_DELIVERY_WARNING_ID"	//预交车未交车预警设置ID
                  , "DLR_ID"	//专营店ID
                  , "ALERT_DAYS"	//预警天数
                  , "CREATOR"	//创建人
                  , "MODIFIER"	//最后更新人员
                  , "UPDATE_CONTROL_ID"	//并发控制字段
                  , "CAR_BRAND_CODE"
            );
            // The new row's id is returned, or the empty string if the insert reported no rows.
            // The disabled history row stays in either case.
            if (rows > 0)
            {
                return strUUID;
            }
            else
            {
                return "";
            }
            
        }

        /// <summary>
        /// 预交车未交车预警天数-更新多条数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdatePreDeliveryWarningALL(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //过滤：预警天数是否存在
            if (!dicParam.ContainsKey("ALERT_DAYS"))
            {
                // Only the presence of ALERT_DAYS is checked here, not whether it is a valid
                // number.
                throw new DataAccessException("全部更新同步代码中天数不存在！");
            }
            //更新历史数据的标志位
            string strUpdate = @"           UPDATE T_VE_DB_PRE_DELIVERY_WARNING T
                                                     SET T.IS_ENABLE = '0',
                                                     T.MODIFIER=@USER_ID,
                                                     T.LAST_UPDATED_DATE=SYSDATE
                                                   WHERE 1 = 1";
            // Parameter names bound for the bulk disable. The generated brand and dealer item
            // names are appended as their filters are added.
            List<string> updKeys = new List<string> { "USER_ID" };
            // Without a brand or dealer filter, the UPDATE has no restriction beyond WHERE 1 = 1
            // and disables every row in the table.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The value is split into CAR_BRAND_CODE_ITEM0, CAR_BRAND_CODE_ITEM1, and so on,
                // which are stored back into dicParam so they can be bound as ordinary parameters.
                List<string> brandNames = SplitToParameters(dicParam, "CAR_BRAND_CODE");
                strUpdate = strUpdate + "AND T.CAR_BRAND_CODE IN (" + ToPlaceholders(brandNames) + ")";
                updKeys.AddRange(brandNames);
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Dealer ids are bound in IN groups of at most 600 joined by OR. For example, 1300
                // ids give three groups of 600, 600 and 100.
                List<string> dlrNames = SplitToParameters(dicParam, "DLR_ID");
                strUpdate = strUpdate + "AND " + ToChunkedInList("T.DLR_ID", dlrNames, 600);
                updKeys.AddRange(dlrNames);
                //通用处理方法，将多个ID处理为多个SQL语句加OR方式
                strUpdate += StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "T.DLR_ID", 600);
            }

            //更新
            int updTemp = SqlQueryParser.Update(strUpdate, dicParam, tran, updKeys.ToArray());

            //新增
            StringBuilder strAdd = new StringBuilder();
            // Inserts one enabled row for each dealer-brand pair in the sales-brand view that
            // passes the filters below. Each row gets its own SYS_GUID for the id and the token,
            // and every row shares the same ALERT_DAYS and USER_ID.
            strAdd.Append(@"INSERT INTO  T_VE_DB_PRE_DELIVERY_WARNING A 	/*预交车未交车预警设置*/
              (
              	 A.PRE_DELIVERY_WARNING_ID,
              	 A.DLR_ID,
              	 A.ALERT_DAYS,
              	 A.CREATOR,
              	 A.CREATED_DATE,
              	 A.MODIFIER,
              	 A.LAST_UPDATED_DATE,
              	 A.IS_ENABLE,
              	 A.UPDATE_CONTROL_ID,
                 A.CAR_BRAND_CODE
              )
              SELECT 
              	SYS_GUID() AS PRE_DELIVERY_WARNING_ID,	/*PRE_DELIVERY_WARNING_ID:预交车未交车预警设置ID*/
              	T.DLR_ID AS DLR_ID,	/*DLR_ID:专营店ID*/
              	@ALERT_DAYS AS ALERT_DAYS,	/*ALERT_DAYS:预警天数*/
              	@USER_ID AS CREATOR,	/*CREATOR:创建人*/
              	SYSDATE AS CREATED_DATE,	/*CREATED_DATE:创建时间*/
              	@USER_ID AS MODIFIER,	/*MODIFIER:最后更新人员*/
              	SYSDATE AS LAST_UPDATED_DATE,	/*LAST_UPDATED_DATE:最后更新时间*/
              	'1' AS IS_ENABLE,	/*IS_ENABLE:是否可用*/
              	SYS_GUID() AS UPDATE_CONTROL_ID	/*UPDATE_CONTROL_ID:并发控制字段*/,
               T.CAR_SALE_BRAND_CODE
            FROM V_CYVATRA_DLR_SALE_BRAND_INFO T
            WHERE 1=1
            ");
            // This dealer filter on the source view should select the same dealers that the UPDATE
            // above disabled, so each dealer-brand pair is left with one new enabled row.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strAdd.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "T.DLR_ID", 600));
            }
            // ALERT_DAYS is bound only for the insert, because the UPDATE above does not use it.
            List<string> addKeys = new List<string> { "USER_ID", "ALERT_DAYS" };
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The brand list is split a second time, which produces the same _ITEMn names and
                // values as the first split, so the earlier dictionary entries are simply
                // rewritten.
                List<string> brandNames = SplitToParameters(dicParam, "CAR_BRAND_CODE");
                strAdd.Append(" AND T.CAR_SALE_BRAND_CODE in (" + ToPlaceholders(brandNames) + ")");
                addKeys.AddRange(brandNames);
            }

            // Both statements run in the caller's transaction, so a failure later in the caller
            // can still roll back the disable and the insert together.
            int addTemp = SqlQueryParser.Update(strAdd.ToString(), dicParam, tran, addKeys.ToArray());
            // Failure is reported only when neither statement touched a row. A run that disables
            // nothing but inserts new rows still counts as success.
            if (updTemp + addTemp <= 0)
            {
                throw new EVRILIO.Tools.ConcurrencyException("更新失败！");
            }
            // Success is signalled by the fixed string "1" rather than by a count.
            return "1";
        }

        /// <summary>
        ///查询预交车未交车预警天数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPreDeliveryWarning(IDictionary<string, string> dicParam)
        {
            // Lists every dealer-brand pair from the sales-brand view with its warning setting, if
            // one exists. The LEFT JOIN keeps dealers that have no setting, with the warning
            // columns returned as null.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            //QueryPreDeliveryWarning 获取预警天数
            sqlQueryParser.Sql(@"SELECT DLR.CAR_SALE_BRAND_CODE  CAR_BRAND_CODE,
                                DLR.CAR_SALE_BRAND_CN  CAR_BRAND_CN,
                                AREA_ID /*区域ID*/,
                               AREA_CODE /*区域编码*/,
                               AREA_NAME /*区域名称*/,
                               BIG_AREA_ID /*大区ID*/,
                               BIG_AREA_CODE /*大区编码*/,
                               BIG_AREA_NAME /*大区名称*/,
                               SMALL_AREA_ID /*小区ID*/,
                               SMALL_AREA_CODE /*小区编码*/,
                               SMALL_AREA_NAME /*小区名称*/,
                               PROVINCE_ID /*省份ID*/,
                               PROVINCE_CODE /*省份编码*/,
                               PROVINCE_NAME /*省份名称*/,
                               CITY_ID /*城市ID*/,
                               CITY_CODE /*城市编码*/,
                               CITY_NAME /*城市名称*/,
                               DLR_CODE /*专营店编码*/,
                               DLR_SHORT_NAME /*专营店简称*/,
                               DLR_FULL_NAME /*专营店全称*/ ,
                               PRE_DELIVERY_WARNING_ID /*预交车未交车预警设置ID*/,
                               DLR.DLR_ID /*专营店ID*/,
                               ALERT_DAYS /*预警天数*/,
                               CREATOR /*创建人*/,
                               CREATED_DATE /*创建时间*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               WRN.IS_ENABLE
                        FROM V_CYVATRA_DLR_SALE_BRAND_INFO DLR
                         LEFT JOIN T_VE_DB_PRE_DELIVERY_WARNING WRN ON DLR.DLR_ID = WRN.DLR_ID
                                            AND DLR.CAR_SALE_BRAND_CODE =
                                                WRN.CAR_BRAND_CODE
                                            AND DLR.IS_ENABLE = '1'");
            //只取正在使用的
            sqlQueryParser.Sql("IS_ENABLE", " AND WRN.IS_ENABLE=@IS_ENABLE ", DbDataType.NVarChar);
            // The IS_ENABLE fragment is appended before this WHERE, so when present it becomes
            // part of the join condition. It limits which setting rows attach and does not remove
            // dealers from the result.
            sqlQueryParser.Sql(@"
                         WHERE 1 = 1
                        ");
            // CAR_BRAND_CODE filters on a single brand. CAR_BRAND_CODE_LIST below takes a
            // comma-separated list, and both can apply together.
            sqlQueryParser.Sql("CAR_BRAND_CODE", "AND DLR.CAR_SALE_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.NVarChar);
            // The list becomes one placeholder per code. An empty list after trimming becomes IN
            // (NULL), which matches no rows.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                AppendInList(sqlQueryParser, "AND DLR.CAR_SALE_BRAND_CODE IN (", SplitToParameters(dicParam, "CAR_BRAND_CODE_LIST"));
            }

            // For example, DLR_ID "a,b" becomes (DLR.DLR_ID IN (@DLR_ID_ITEM0,@DLR_ID_ITEM1)),
            // with both values stored in dicParam.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlQueryParser.Sql(" AND " + ToChunkedInList("DLR.DLR_ID", SplitToParameters(dicParam, "DLR_ID"), 600));
            }
            //排序
            sqlQueryParser.Sql(" ORDER BY DLR.CAR_SALE_BRAND_CODE,AREA_NAME,BIG_AREA_NAME,SMALL_AREA_NAME,PROVINCE_NAME,CITY_NAME,DLR_SHORT_NAME");
            // Paging is handled by QueryPage, which reads its settings from the same dictionary.
            return sqlQueryParser.QueryPage(dicParam);
        }
        /// <summary>
        /// 全部更新--查询所有
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPreDeliveryWarningALL(IDictionary<string, string> dicParam)
        {
            // Same query as QueryPreDeliveryWarning, but unpaged. It is wrapped in an outer SELECT
            // so that ROWNUM numbers the rows after the inner ORDER BY has sorted them.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            //QueryPreDeliveryWarning 获取预警天数
            sqlQueryParser.Sql(@"SELECT ROWNUM,T.* FROM (SELECT DLR.CAR_SALE_BRAND_CODE  CAR_BRAND_CODE,
                                DLR.CAR_SALE_BRAND_CN  CAR_BRAND_CN,
                                AREA_ID /*区域ID*/,
                               AREA_CODE /*区域编码*/,
                               AREA_NAME /*区域名称*/,
                               BIG_AREA_ID /*大区ID*/,
                               BIG_AREA_CODE /*大区编码*/,
                               BIG_AREA_NAME /*大区名称*/,
                               SMALL_AREA_ID /*小区ID*/,
                               SMALL_AREA_CODE /*小区编码*/,
                               SMALL_AREA_NAME /*小区名称*/,
                               PROVINCE_ID /*省份ID*/,
                               PROVINCE_CODE /*省份编码*/,
                               PROVINCE_NAME /*省份名称*/,
                               CITY_ID /*城市ID*/,
                               CITY_CODE /*城市编码*/,
                               CITY_NAME /*城市名称*/,
                               DLR_CODE /*专营店编码*/,
                               DLR_SHORT_NAME /*专营店简称*/,
                               DLR_FULL_NAME /*专营店全称*/ ,
                               PRE_DELIVERY_WARNING_ID /*预交车未交车预警设置ID*/,
                               DLR.DLR_ID /*专营店ID*/,
                               ALERT_DAYS /*预警天数*/,
                               CREATOR /*创建人*/,
                               CREATED_DATE /*创建时间*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               WRN.IS_ENABLE
                        FROM V_CYVATRA_DLR_SALE_BRAND_INFO DLR
                         LEFT JOIN T_VE_DB_PRE_DELIVERY_WARNING WRN ON DLR.DLR_ID = WRN.DLR_ID
                                            AND DLR.CAR_SALE_BRAND_CODE =
                                                WRN.CAR_BRAND_CODE
                                            AND DLR.IS_ENABLE = '1'");
            //只取正在使用的
            sqlQueryParser.Sql("IS_ENABLE", " AND WRN.IS_ENABLE=@IS_ENABLE ", DbDataType.NVarChar);
            sqlQueryParser.Sql(@"
                         WHERE 1 = 1
                        ");
            sqlQueryParser.Sql("CAR_BRAND_CODE", "AND DLR.CAR_SALE_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.NVarChar);
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                AppendInList(sqlQueryParser, "AND DLR.CAR_SALE_BRAND_CODE IN (", SplitToParameters(dicParam, "CAR_BRAND_CODE_LIST"));
            }

            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlQueryParser.Sql(" AND " + ToChunkedInList("DLR.DLR_ID", SplitToParameters(dicParam, "DLR_ID"), 600));
            }
            //排序
            sqlQueryParser.Sql(" ORDER BY DLR.CAR_SALE_BRAND_CODE,AREA_NAME,BIG_AREA_NAME,SMALL_AREA_NAME,PROVINCE_NAME,CITY_NAME,DLR_SHORT_NAME) T");
            // Returns every matching row as a DataTable. The trailing ") T" in the ORDER BY
            // fragment closes the subquery opened in the first fragment.
            return sqlQueryParser.Query(dicParam);
        }


        /// <summary>
        /// 保存未交车预警
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable SavePreHandOverWarningrSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            return new DataTable("TABLE");
        }

        /// <summary>
        /// 查询专营店预交车超期预警天数设置(分页)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDLRPreOveDaysWarning(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // Starts from enabled dealers that have a brand relation of type 0 and a row in the
            // org view, then attaches that dealer and brand's day settings. Pairs without settings
            // come back with null D columns.
            sqlQueryParser.Sql(@"SELECT D.DELIVERY_DAY_SET_ID,
       D.CA_WARING_DAY,
       D.SALE_MANAGE_WARING_DAY,
       D.MANAGER_WARING_DAY,
       D.CAR_BRAND_CODE,
       F_CYVATRA_GET_BRANDNAME_BY_CODE(D.CAR_BRAND_CODE) AS CAR_BRAND, /*所属品牌*/
       E.DLR_ID,
       D.IS_ENABLE,
       E.DLR_CODE,
       D.UPDATE_CONTROL_ID,
       E.DLR_SHORT_NAME /*专营店简称*/
  FROM t_Mdm_Org_Dlr E
 INNER JOIN v_cyvatra_org_brand_relation R ON E.DLR_ID = R.DLR_ID
 INNER JOIN v_Cyvatra_Dlr_Org_Ve V ON E.DLR_ID = V.DLR_ID
  LEFT JOIN T_VE_DB_PRE_DELIVERY_DAY_SET D ON E.DLR_ID = D.DLR_ID
                                          AND R.CAR_BRAND_CODE =
                                              D.CAR_BRAND_CODE
 WHERE 1 = 1
 AND E.IS_ENABLE='1' 
 AND R.RELATION_TYPE = 0 ");
            // Dealer ids go through StringHelper.GetQueryConditionUseOr with a group size of 50
            // here, not the 600 used by the warning-days queries.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "E.DLR_ID", 50));
            }
            // This filter tests D.CAR_BRAND_CODE, so when it is given, dealer-brand pairs with no
            // day-set row drop out of the result.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlQueryParser.Sql("AND D.CAR_BRAND_CODE IN('" + dicParam["CAR_BRAND_CODE"].ToString().Replace("'", "").Replace(",", "','") + "')");
            }
            if (dicParam.ContainsKey("ORG_TYPE_LIST") && dicParam["ORG_TYPE_LIST"].ToString() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["ORG_TYPE_LIST"], "V.ORG_TYPE", 600));
            }
            // The key D_IS_ENABLE is used so that this filter on the settings table is kept apart
            // from any other IS_ENABLE value in the dictionary. Like the brand filter, it drops
            // pairs that have no setting.
            sqlQueryParser.Sql("D_IS_ENABLE", " AND D.IS_ENABLE=@D_IS_ENABLE", DbDataType.NVarChar);
            // Paged result, with paging settings read from dicParam.
            return sqlQueryParser.QueryPage(dicParam);
        }
        /// <summary>
        /// 查询预交车超期预警天数设置(查询唯一一条数据)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRPreOveDaysWarningOnly(IDictionary<string, string> dicParam)
        {
            // Reads the day-set table alone, with no dealer or brand join. Any enabled state is
            // accepted, so a disabled setting is still returned.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            //QueryDLRPreOveDaysWarningOnly  获取详细信息
            sqlQueryParser.Sql(@"SELECT D.DELIVERY_DAY_SET_ID,
       D.CA_WARING_DAY,
       D.SALE_MANAGE_WARING_DAY,
       D.MANAGER_WARING_DAY,
       D.CAR_BRAND_CODE,
       
       D.DLR_ID,
       D.IS_ENABLE,
      
       D.UPDATE_CONTROL_ID
       
  FROM T_VE_DB_PRE_DELIVERY_DAY_SET D
  WHERE 1 = 1
  ");
            // With no DLR_ID and no CAR_BRAND_CODE, every day-set row is returned.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "D.DLR_ID", 50));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlQueryParser.Sql("AND D.CAR_BRAND_CODE IN('" + dicParam["CAR_BRAND_CODE"].ToString().Replace("'", "").Replace(",", "','") + "')");
            }
            return sqlQueryParser.Query(dicParam);
        }
        /// <summary>
        /// 全部更新--查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRPreOveDaysWarningALL(IDictionary<string, string> dicParam)
        {
            // The inner join to enabled dealers means only settings that already exist, and belong
            // to an enabled dealer, are listed. Dealers without a setting do not appear.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            sqlQueryParser.Sql(@"SELECT D.DELIVERY_DAY_SET_ID,
       D.CA_WARING_DAY,
       D.SALE_MANAGE_WARING_DAY,
       D.MANAGER_WARING_DAY,
       D.CAR_BRAND_CODE,
       F_CYVATRA_GET_BRANDNAME_BY_CODE(D.CAR_BRAND_CODE) AS CAR_BRAND, /*所属品牌*/
       D.DLR_ID,
       D.IS_ENABLE,
       E.DLR_CODE,
       E.DLR_SHORT_NAME/*专营店简称*/
  FROM T_VE_DB_PRE_DELIVERY_DAY_SET D
 INNER JOIN T_MDM_ORG_DLR E ON E.DLR_ID = D.DLR_ID
                           AND E.Is_Enable = '1'
WHERE 1=1 ");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "D.DLR_ID", 50));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlQueryParser.Sql("AND D.CAR_BRAND_CODE IN('" + dicParam["CAR_BRAND_CODE"].ToString().Replace("'", "").Replace(",", "','") + "')");
            }

            return sqlQueryParser.Query(dicParam);
        }
        /// <summary>
        /// 修改DLRPreOveDaysWarning信息
        /// </summary>
        /// <param name="dicParameter">参数</param>
        /// <param name="tran">事务对象,如果为null,抛出参数为空异常</param>
        /// <returns> 受影响的的行数</returns>
        public int UpdateDLRPreOveDaysWarning(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlQueryParser=new SqlQueryParser();
            // Validation runs before any SQL. UPDATE_CONTROL_ID is not checked here, but the
            // statement below matches on it.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            if (!dicParameter.ContainsKey("DELIVERY_DAY_SET_ID") || string.IsNullOrEmpty(dicParameter["DELIVERY_DAY_SET_ID"].ToString()))
            {
                throw new DataAccessException("参数DELIVERY_DAY_SET_ID不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"].ToString()))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }

            // Optimistic update: the row must still carry the caller's UPDATE_CONTROL_ID, and the
            // token is replaced with a new SYS_GUID, so a second edit based on the same read
            // matches no rows.
            int rows = SqlQueryParser.Update(@"UPDATE T_VE_DB_PRE_DELIVERY_DAY_SET D
   SET D.CA_WARING_DAY          = @CA_WARING_DAY,
       D.SALE_MANAGE_WARING_DAY = @SALE_MANAGE_WARING_DAY,
       D.MANAGER_WARING_DAY     = @MANAGER_WARING_DAY, 
       D.UPDATE_CONTROL_ID = SYS_GUID(),
       D.MODIFIER =     @USER_ID,
       D.IS_ENABLE=   @IS_ENABLE,
       D.LAST_UPDATED_DATE = SYSDATE
       WHERE D.DELIVERY_DAY_SET_ID = @DELIVERY_DAY_SET_ID 
              AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParameter, tran, 
                 "CA_WARING_DAY"
               , "SALE_MANAGE_WARING_DAY"
               , "MANAGER_WARING_DAY"
               , "IS_ENABLE"
               , "USER_ID"
               , "UPDATE_CONTROL_ID"
               , "DELIVERY_DAY_SET_ID");
            // Zero rows means the id is unknown or the token is stale. Both cases raise
            // ConcurrencyException, which aborts the caller's work.
            if (rows <= 0)
            {
                throw new EVRILIO.Tools.ConcurrencyException();
            }
            return rows;
        }

        /// <summary>
        /// 全部更新--修改DLRPreOveDaysWarning信息
        /// </summary>
        /// <param name="dicParameter">参数</param>
        /// <param name="tran">事务对象</param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateDLRPreOveDaysWarningALL(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlQueryParser=new SqlQueryParser();
            return sqlQueryParser.QueryPage(dicParameter);
        }

        /// <summary>
        /// 新增DLRPreOveDaysWarning
        /// </summary>
        /// <param name="dicParameter"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int AddDLRPreOveDaysWarning(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // DLR_ID, USER_ID and CAR_BRAND_CODE are required. The three warning-day values and
            // IS_ENABLE are bound as given and not checked.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }

            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"].ToString()))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            // The row id is generated by the database with SYS_GUID() and is not returned. To find
            // the new row, callers must query by dealer and brand.
            int rows = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_PRE_DELIVERY_DAY_SET
              (
              DELIVERY_DAY_SET_ID,
              DLR_ID  ,	/*专营店ID*/
              CAR_BRAND_CODE,
              CA_WARING_DAY  ,	
              SALE_MANAGE_WARING_DAY,
              MANAGER_WARING_DAY,
              IS_ENABLE,
              CREATOR,	/*创建人*/
              MODIFIER	/*修改人*/
              )
              VALUES
              (
              SYS_GUID(),
              @DLR_ID,
              @CAR_BRAND_CODE,
              @CA_WARING_DAY,
              @SALE_MANAGE_WARING_DAY,
              @MANAGER_WARING_DAY,
              @IS_ENABLE,
              @USER_ID,
              @USER_ID
              )", dicParameter, tran, 
                 "DLR_ID"	//专营店ID
               , "CAR_BRAND_CODE"
               , "CA_WARING_DAY"
               , "SALE_MANAGE_WARING_DAY"
               , "USER_ID"
               , "MANAGER_WARING_DAY"
               , "IS_ENABLE");
            // An insert that reports no rows is treated like a concurrency failure.
            if (rows <= 0)
            {
                throw new EVRILIO.Tools.ConcurrencyException();
            }
            return rows;
        }

        /// <summary>
        /// 员工工作桌面预警天数表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int GetCAOverDueCount(IDictionary<string, string> dicParam)
        {
            // The three overdue counts share one query shape and differ only in which threshold
            // column they compare and in their employee filter.
            try
            {
                SqlQueryParser sqlQueryParser = new SqlQueryParser();
                // Today is truncated to midnight before subtracting PRE_DELIVER_DATE, and TRUNC
                // keeps whole days. For example, a date three days ago at 10:00 gives 2.58, which
                // becomes 2; with a threshold of 2 the order is not counted, because the test is
                // strictly greater. A null threshold counts as 0.
                sqlQueryParser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_BU_SALE_ORDER M
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                                                          AND M.IS_ENABLE = '1'
                                                          AND D.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_ORG_EMPLOYEE B ON B.EMP_ID = M.CA_EMP_ID
                                                        AND B.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_DLR_CUST_INFO C ON M.BUY_CUST_ID = C.DLR_CUST_NO
                                                         AND C.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_CAR_BRAND F ON M.CAR_BRAND_CODE = F.CAR_BRAND_CODE
                          INNER JOIN T_VE_DB_PRE_DELIVERY_DAY_SET T ON M.DLR_ID=T.DLR_ID
                           AND T.IS_ENABLE='1' AND M.CAR_BRAND_CODE=T.CAR_BRAND_CODE
                         WHERE TRUNC(TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD'), 'YYYY-MM-DD') -
                                     D.PRE_DELIVER_DATE) > NVL(T.CA_WARING_DAY,0)
                           AND D.ABNORMAL_TYPE = '0' /*异常类型 VE0021 正常*/
                           AND D.SALE_ORDER_STATE IN ('01', '02', '03', '04') /*子订单状态 VE0020 依次为已做订单、已做合同、车辆已出库、预交车*/
                        ");
                // When EMP_ID is present, this version also requires the employee to be the
                // order's sales consultant (CA_EMP_ID), on top of the dealer restriction in the
                // next fragment.
                sqlQueryParser.Sql("EMP_ID", "   AND B.EMP_ID=@EMP_ID", DbDataType.NVarChar);
                sqlQueryParser.Sql("EMP_ID", "   AND M.DLR_ID IN (SELECT BB.DLR_ID FROM T_MDM_ORG_EMPLOYEE BB WHERE 1=1 AND BB.IS_ENABLE='1' AND  BB.EMP_ID=@EMP_ID)", DbDataType.NVarChar);
                // COUNT(1) always yields one row, so only the first cell is read.
                DataTable dt = sqlQueryParser.Query(dicParam);
                int Num = 0;
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The count value is read through its string form and parsed as a 32-bit
                    // integer.
                    Num = Int32.Parse(dt.Rows[0][0].ToString());
                }
                return Num;
            }
            catch (Exception ex)
            {
                // Errors go to ExceptionHelper.ExceptioinManage together with the parameters. If
                // that call returns, the method reports 0.
                ExceptionHelper.ExceptioinManage(ex, dicParam);
            }
            return 0;
        }

        /// <summary>
        /// 员工工作桌面预警天数表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int GetSaleManageOverDueCount(IDictionary<string, string> dicParam)
        {
            // Same count as GetCAOverDueCount, compared against SALE_MANAGE_WARING_DAY.
            try
            {
                SqlQueryParser sqlQueryParser = new SqlQueryParser();
                sqlQueryParser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_BU_SALE_ORDER M
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                                                          AND M.IS_ENABLE = '1'
                                                          AND D.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_ORG_EMPLOYEE B ON B.EMP_ID = M.CA_EMP_ID
                                                        AND B.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_DLR_CUST_INFO C ON M.BUY_CUST_ID = C.DLR_CUST_NO
                                                         AND C.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_CAR_BRAND F ON M.CAR_BRAND_CODE = F.CAR_BRAND_CODE
                          INNER JOIN T_VE_DB_PRE_DELIVERY_DAY_SET T ON M.DLR_ID=T.DLR_ID
                           AND T.IS_ENABLE='1' AND M.CAR_BRAND_CODE=T.CAR_BRAND_CODE
                         WHERE TRUNC(TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD'), 'YYYY-MM-DD') -
                                     D.PRE_DELIVER_DATE) > NVL(T.SALE_MANAGE_WARING_DAY,0)
                           AND D.ABNORMAL_TYPE = '0' /*异常类型 VE0021 正常*/
                           AND D.SALE_ORDER_STATE IN ('01', '02', '03', '04') /*子订单状态 VE0020 依次为已做订单、已做合同、车辆已出库、预交车*/
                        ");
                // Only the dealer restriction applies: every order at the employee's enabled
                // dealers is counted, whoever the consultant is.
                sqlQueryParser.Sql("EMP_ID", "   AND M.DLR_ID IN (SELECT BB.DLR_ID FROM T_MDM_ORG_EMPLOYEE BB WHERE 1=1 AND BB.IS_ENABLE='1' AND  BB.EMP_ID=@EMP_ID)", DbDataType.NVarChar);
                DataTable dt = sqlQueryParser.Query(dicParam);
                int Num = 0;
                if (dt != null && dt.Rows.Count > 0)
                {
                    Num = Int32.Parse(dt.Rows[0][0].ToString());
                }
                return Num;
            }
            catch (Exception ex)
            {
                ExceptionHelper.ExceptioinManage(ex, dicParam);
            }
            return 0;
        }

        /// <summary>
        /// 员工工作桌面预警天数表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int GetManageOverDueCount(IDictionary<string, string> dicParam)
        {
            // Same count again, compared against MANAGER_WARING_DAY.
            try
            {
                SqlQueryParser sqlQueryParser = new SqlQueryParser();
                sqlQueryParser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_BU_SALE_ORDER M
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                                                          AND M.IS_ENABLE = '1'
                                                          AND D.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_ORG_EMPLOYEE B ON B.EMP_ID = M.CA_EMP_ID
                                                        AND B.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_DLR_CUST_INFO C ON M.BUY_CUST_ID = C.DLR_CUST_NO
                                                         AND C.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_CAR_BRAND F ON M.CAR_BRAND_CODE = F.CAR_BRAND_CODE
                          INNER JOIN T_VE_DB_PRE_DELIVERY_DAY_SET T ON M.DLR_ID=T.DLR_ID
                           AND T.IS_ENABLE='1' AND M.CAR_BRAND_CODE=T.CAR_BRAND_CODE
                         WHERE TRUNC(TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD'), 'YYYY-MM-DD') -
                                     D.PRE_DELIVER_DATE) > NVL(T.MANAGER_WARING_DAY,0)
                           AND D.ABNORMAL_TYPE = '0' /*异常类型 VE0021 正常*/
                           AND D.SALE_ORDER_STATE IN ('01', '02', '03', '04') /*子订单状态 VE0020 依次为已做订单、已做合同、车辆已出库、预交车*/
                        ");
                // As in GetSaleManageOverDueCount, the employee only selects the dealers, not the
                // consultant.
                sqlQueryParser.Sql("EMP_ID", "   AND M.DLR_ID IN (SELECT BB.DLR_ID FROM T_MDM_ORG_EMPLOYEE BB WHERE 1=1 AND BB.IS_ENABLE='1' AND  BB.EMP_ID=@EMP_ID)", DbDataType.NVarChar);
                DataTable dt = sqlQueryParser.Query(dicParam);
                int Num = 0;
                if (dt != null && dt.Rows.Count > 0)
                {
                    Num = Int32.Parse(dt.Rows[0][0].ToString());
                }
                return Num;
            }
            catch (Exception ex)
            {
                ExceptionHelper.ExceptioinManage(ex, dicParam);
            }
            return 0;
        }

        /// <summary>
        /// 根据经销商编号获取经销商ID
        /// </summary>
        /// <param name="dlr_code">专营店编号</param>
        /// <returns></returns>
        public  string GetDlrID(string dlr_code)
        {
            // Null or empty input returns the empty string without querying.
            if (string.IsNullOrEmpty(dlr_code))
                return "";
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // A private dictionary is used, so the caller has nothing to supply and nothing is
            // changed on its side.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["DLR_CODE"] = dlr_code;
            sqlQueryParser.Sql("select dlr_id from t_mdm_org_dlr where 1=1");
            sqlQueryParser.Sql("DLR_CODE", " and dlr_code=@DLR_CODE", DbDataType.NVarChar);
            DataTable dt = sqlQueryParser.Query(dicParam);
            // If more than one dealer matches, the first row's dlr_id is returned. If none match,
            // the result is the empty string.
            if (dt.Rows.Count > 0)
                return dt.Rows[0][0].ToString();

            return "";
        }

        /// <summary>
        /// Precondition: dicParam[key] exists and is not null, which callers check first. Adds each
        /// cleaned item to dicParam under key_ITEMn and returns the names in order.
        /// </summary>
        private static List<string> SplitToParameters(IDictionary<string, string> dicParam, string key)
        {
            List<string> names = new List<string>();
            // For example, "'a', b,,c" splits into "'a'", " b", "" and "c", which become
            // DLR_ID_ITEM0=a, DLR_ID_ITEM1=b and DLR_ID_ITEM2=c.
            foreach (string item in dicParam[key].Split(','))
            {
                // Spaces are trimmed first, then single quotes, so values quoted by callers, such
                // as 'X', become X.
                string value = item.Trim().Trim('\'');
                if (value.Length == 0)
                {
                    continue;
                }
                // The suffix is the count of items kept so far, so skipped empty items leave no
                // gaps. Repeated values are kept as separate parameters.
                string name = key + "_ITEM" + names.Count;
                dicParam[name] = value;
                names.Add(name);
            }
            return names;
        }

        private static string ToPlaceholders(List<string> names)
        {
            // ["A_ITEM0","A_ITEM1"] becomes "@A_ITEM0,@A_ITEM1". An empty list becomes "NULL", so
            // IN (NULL) matches nothing instead of producing invalid SQL.
            return names.Count == 0 ? "NULL" : "@" + string.Join(",@", names);
        }

        /// <summary>
        /// Builds an OR of IN lists, each holding at most size placeholders, and wraps the whole
        /// condition in parentheses so the OR stays inside the surrounding AND.
        /// </summary>
        private static string ToChunkedInList(string column, List<string> names, int size)
        {
            // With no names left after cleaning, the condition is IN (NULL), which matches no
            // rows.
            if (names.Count == 0)
            {
                return column + " IN (NULL)";
            }
            List<string> parts = new List<string>();
            // GetRange takes the smaller of size and the names that remain. For example, with 7
            // names and size 3, the groups are 3, 3 and 1.
            for (int i = 0; i < names.Count; i += size)
            {
                parts.Add(column + " IN (" + ToPlaceholders(names.GetRange(i, Math.Min(size, names.Count - i))) + ")");
            }
            // The result is, for example, "(T.DLR_ID IN (@D_ITEM0,@D_ITEM1) OR T.DLR_ID IN
            // (@D_ITEM2))".
            return "(" + string.Join(" OR ", parts) + ")";
        }

        /// <summary>
        /// Writes an IN list straight into the parser as separate fragments. prefix must end with
        /// "IN (", because this method supplies the closing parenthesis.
        /// </summary>
        private static void AppendInList(SqlQueryParser parser, string prefix, List<string> names)
        {
            parser.Sql(prefix);
            // An empty list gives "IN (NULL)", which matches nothing.
            if (names.Count == 0)
            {
                parser.Sql("NULL");
            }
            for (int i = 0; i < names.Count; i++)
            {
                // Each fragment is keyed by the generated parameter name that SplitToParameters
                // just stored in dicParam. Only the first fragment omits the comma, so two names
                // give "@X_ITEM0,@X_ITEM1".
                parser.Sql(names[i], (i == 0 ? "@" : ",@") + names[i], DbDataType.NVarChar);
            }
            parser.Sql(")");
        }
    }
}
