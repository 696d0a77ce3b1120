/*
 * Reads and writes per-brand delivery settings: three on/off switches kept as system parameters,
 * and per-dealer day limits kept in T_VE_DB_DELIVERY_SET. Each switch reader and writer puts a
 * fixed PARAMETER_CODE into the caller's dictionary and passes that dictionary to
 * DSysInfoConfigure, so the brand code, new value and UPDATE_CONTROL_ID travel with it. The
 * day-limit queries left-join the dealer sale-brand view to the settings table, so dealer-brand
 * pairs with no saved row still appear, with IS_ENABLE defaulted to '0'. Saving checks both day
 * counts, looks up any existing row for the dealer and brand, then either deletes and reinserts or
 * only inserts, all inside the caller's transaction.
 */
#region 命名空间引用
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
#endregion

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 预交车跟交车天数限制未单车建立关系，所以取消对DCarOut的引用.
    /// </summary>
    public class DCarDeliveryDaySet
    {
        
        #region 查询客户资料修改开关
        /// <summary>
        /// 查询客户资料修改开关
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数</param>
        /// <returns>客户资料修改开关查询结果</returns>
        public IDictionary<string, string> QueryCustSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验

            // A transaction is required even though this lookup only reads; the same dictionary is
            // then passed to QuerySysInfoByCode together with the transaction.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            // The brand code must be present and non-empty before the lookup; the dictionary that
            // goes to QuerySysInfoByCode carries it unchanged.
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");

            #endregion

            // This writes into the caller's own dictionary, so PARAMETER_CODE is still set after
            // the call. UpdateCustSwitch uses the same code, which pairs this reader with that
            // writer.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00092";
            DataTable dt=DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);

            // Only the first row is read. A null or empty table is treated as a missing setting
            // and raises DataAccessException instead of returning a default value.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                IDictionary<string, string> result = new Dictionary<string, string>();
                // The result is a fresh dictionary, so the caller's input keys, including the
                // PARAMETER_CODE written above, do not leak into it.
                result[MessageType.消息返回标记] = "1";
                result[MessageType.用户提醒信息] = "查询客户资料修改开关成功！";
                // UPDATE_CONTROL_ID is returned with the value so the caller can pass it back to
                // UpdateCustSwitch, which refuses to run without it.
                result["SwitchValue"] = dt.Rows[0]["PARAMETER_VALUE"].ToString();
                result["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return result;
            }
            else
                throw new DataAccessException("查询结果为空");
        }
        #endregion

        #region 查询预交车转交车作业时间间隔开关
        /// <summary>
        /// 查询预交车转交车作业时间间隔开关
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数</param>
        /// <returns>预交车转交车作业时间间隔开关查询结果</returns>
        public IDictionary<string, string> QueryPreDeliveryTimeSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验

            // Same checks as QueryCustSwitch: transaction, dictionary and brand code must all be
            // present before the lookup.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");

            #endregion

            // UpdatePreDeliveryTimeSwitch writes under this same code, so the two methods read and
            // write one parameter.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00093";
            DataTable dt = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);

            // An empty or null result throws instead of returning a default, as in
            // QueryCustSwitch.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                IDictionary<string, string> result = new Dictionary<string, string>();
                result[MessageType.消息返回标记] = "1";
                result[MessageType.用户提醒信息] = "查询预交车转交车作业时间间隔开关！";
                // Both the value and its UPDATE_CONTROL_ID are returned. The caller needs the
                // latter to save a change through UpdatePreDeliveryTimeSwitch.
                result["SwitchValue"] = dt.Rows[0]["PARAMETER_VALUE"].ToString();
                result["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return result;
            }
            else
                throw new DataAccessException("查询结果为空");
        }
        #endregion

        #region 查询交车发票上传开关
        /// <summary>
        /// 查询交车发票上传开关
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数</param>
        /// <returns>交车发票上传开关查询结果</returns>
        public IDictionary<string, string> QueryDeliveryInvoiceUploadSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验

            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            #endregion

            // UpdateDeliveryInvoiceUploadSwitch writes under this same code. This key overwrites
            // whatever PARAMETER_CODE the caller passed in.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00094";
            DataTable dt = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);

            // Only the first row is used. No row raises DataAccessException.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                IDictionary<string, string> result = new Dictionary<string, string>();
                result[MessageType.消息返回标记] = "1";
                result[MessageType.用户提醒信息] = "查询交车发票上传开关！";
                result["SwitchValue"] = dt.Rows[0]["PARAMETER_VALUE"].ToString();
                result["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return result;
            }
            else
                throw new DataAccessException("查询结果为空");
        }
        #endregion

        #region 预交车和交车天数限制查询
        /// <summary>
        /// 预交车和交车天数限制查询
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">查询条件</param>
        /// <returns>预交车和交车天数限制查询</returns>
        public IDictionary<string, object> QueryCarDeliveryDaySet(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            //查询所有专营店销售品牌，然后跟T_VE_DB_DELIVERY_SET进行LEFT JOIN 查询
            #region SQL

            SqlQueryParser sqlQ = new SqlQueryParser();

                // The inner select renames CAR_SALE_BRAND_CODE to CAR_BRAND_CODE and replaces a
                // null IS_ENABLE with '0'. Wrapping it as T lets the filters below use those
                // derived columns. WHERE 1=1 lets every appended clause begin with AND. For a
                // dealer-brand pair with no settings row, every A column is null, IS_ENABLE is '0'
                // and IS_ENABLE_NAME gets the label for '0'.
                sqlQ.Sql(@"SELECT T.* FROM (SELECT B.CAR_SALE_BRAND_CODE CAR_BRAND_CODE, /*品牌编码*/
                                                           B.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                                           A.CAROUT_SET_ID /*预交车天数设置ID*/,
                                                           B.AREA_NAME,
                                                           B.BIG_AREA_NAME,
                                                           B.SMALL_AREA_NAME,
                                                           B.PROVINCE_NAME,
                                                           B.CITY_NAME,
                                                           B.DLR_ID /*专营店ID*/,
                                                           B.DLR_CODE /*专营店CODE*/,
                                                           B.DLR_SHORT_NAME /*专营店名称*/,
                                                           A.PRE_DELIVERY_DYAS,
                                                           A.DELIVERY_NUM,
                                                           DECODE(NVL(A.IS_ENABLE, '0'),'0','停用','1','启用') AS IS_ENABLE_NAME,
                                                           NVL(A.IS_ENABLE, '0') IS_ENABLE /*参数值是否可用*/,
                                                           A.CREATED_DATE /*创建时间*/,
                                                           A.CREATOR /*创建人*/,
                                                           A.LAST_UPDATED_DATE /*最后更新时间*/,
                                                           A.MODIFIER /*最后更新人员*/,
                                                           A.SDP_USER_ID /*SDP用户ID*/,
                                                           A.SDP_ORG_ID /*SDP组织ID*/,
                                                           A.UPDATE_CONTROL_ID /*并发控制字段*/
                                                      FROM V_CYVATRA_DLR_SALE_BRAND_INFO B
                                                      LEFT JOIN T_VE_DB_DELIVERY_SET A ON A.DLR_ID = B.DLR_ID
                                                                                             AND B.CAR_SALE_BRAND_CODE =
                                                                                                 A.CAR_BRAND_CODE)T
                                                                                                 WHERE 1=1 
                        ");

            // This clause is bound to the CAR_BRAND_CODE entry of dicParameter as a VarChar
            // parameter. It matches the renamed outer column, not the settings table's own column.
            sqlQ.Sql("CAR_BRAND_CODE", @"                                                                         AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VarChar);

            // The dealer filter is added only when DLR_ID_LIST is present and non-empty.
            // GetQueryConditionUseOr builds that condition on T.DLR_ID from the list text.
            if (dicParameter.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"])) //专营店ID列表
            {
                sqlQ.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "T.DLR_ID", 600));
            }

            // This compares against the NVL'd outer IS_ENABLE, so asking for '0' also returns
            // dealers that have never saved a setting.
            sqlQ.Sql("IS_ENABLE", @"    AND T.IS_ENABLE=@IS_ENABLE", DbDataType.VarChar);



            #endregion

            // Returns the paged result as a dictionary. QueryCarDeliveryDaySetNotPage runs the
            // same SQL and returns every matching row as a DataTable.
            return sqlQ.QueryPage(dicParameter, null);
        }

        /// <summary>
        /// 预交车和交车天数限制查询
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">查询条件</param>
        /// <returns>预交车和交车天数限制查询</returns>
        public DataTable QueryCarDeliveryDaySetNotPage(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            //查询所有专营店销售品牌，然后跟T_VE_DB_DELIVERY_SET进行LEFT JOIN 查询
            #region SQL

            SqlQueryParser sqlQ = new SqlQueryParser();

                // This is the same statement as in QueryCarDeliveryDaySet. Keep the two in step,
                // or paged and unpaged results will disagree on columns or rows.
                sqlQ.Sql(@"SELECT T.* FROM (SELECT B.CAR_SALE_BRAND_CODE CAR_BRAND_CODE, /*品牌编码*/
                                                           B.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                                           A.CAROUT_SET_ID /*预交车天数设置ID*/,
                                                           B.AREA_NAME,
                                                           B.BIG_AREA_NAME,
                                                           B.SMALL_AREA_NAME,
                                                           B.PROVINCE_NAME,
                                                           B.CITY_NAME,
                                                           B.DLR_ID /*专营店ID*/,
                                                           B.DLR_CODE /*专营店CODE*/,
                                                           B.DLR_SHORT_NAME /*专营店名称*/,
                                                           A.PRE_DELIVERY_DYAS,
                                                           A.DELIVERY_NUM,
                                                           DECODE(NVL(A.IS_ENABLE, '0'),'0','停用','1','启用') AS IS_ENABLE_NAME,
                                                           NVL(A.IS_ENABLE, '0') IS_ENABLE /*参数值是否可用*/,
                                                           A.CREATED_DATE /*创建时间*/,
                                                           A.CREATOR /*创建人*/,
                                                           A.LAST_UPDATED_DATE /*最后更新时间*/,
                                                           A.MODIFIER /*最后更新人员*/,
                                                           A.SDP_USER_ID /*SDP用户ID*/,
                                                           A.SDP_ORG_ID /*SDP组织ID*/,
                                                           A.UPDATE_CONTROL_ID /*并发控制字段*/
                                                      FROM V_CYVATRA_DLR_SALE_BRAND_INFO B
                                                      LEFT JOIN T_VE_DB_DELIVERY_SET A ON A.DLR_ID = B.DLR_ID
                                                                                             AND B.CAR_SALE_BRAND_CODE =
                                                                                                 A.CAR_BRAND_CODE)T
                                                                                                 WHERE 1=1 
                        ");

            // Same brand filter as the paged query, bound from dicParameter.
            sqlQ.Sql("CAR_BRAND_CODE", @"                                                                         AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VarChar);

            // The dealer filter is applied only when a non-empty DLR_ID_LIST is supplied.
            if (dicParameter.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"])) //专营店ID列表
            {
                sqlQ.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "T.DLR_ID", 600));
            }

            // As in the paged query, filtering on '0' includes pairs with no stored settings row.
            sqlQ.Sql("IS_ENABLE", @"    AND T.IS_ENABLE=@IS_ENABLE", DbDataType.VarChar);

            #endregion

            // Returns all matching rows with no paging.
            return sqlQ.Query(dicParameter, null);
        }
        #endregion

        #region 保存车辆预交车和交车天数设置
        /// <summary>
        /// 保存车辆预交车和交车天数设置
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">保存条件</param>
        public void SaveCarDeliveryDaySet(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验

            // All checks run before any SQL, so bad input never leaves a half-done delete inside
            // the transaction.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }

            if (!dicParameter.ContainsKey("DLR_SHORT_NAME") || string.IsNullOrEmpty(dicParameter["DLR_SHORT_NAME"]))
            {
                throw new DataAccessException("参数DLR_SHORT_NAME不能为空");
            }

            // PRE_DELIVERY_DYAS and DELIVERY_NUM only need to be present here. A blank value is
            // caught by IsSignlessInter below, which returns false for empty text.
            if (!dicParameter.ContainsKey("PRE_DELIVERY_DYAS"))
            {
                throw new DataAccessException("参数PRE_DELIVERY_DYAS必须包含");
            }

            if (!dicParameter.ContainsKey("DELIVERY_NUM"))
            {
                throw new DataAccessException("参数DELIVERY_NUM必须包含");
            }

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }

            // Only this trimmed copy is validated. The insert binds the value stored in
            // dicParameter under PRE_DELIVERY_DYAS.
            string strPRE_DELIVERY_DYAS = dicParameter["PRE_DELIVERY_DYAS"].ToString().Trim();
            // For example, " 3 " passes, while "-1", "2.5" and "" fail. The error names the dealer
            // using DLR_SHORT_NAME, which is why that key is required above.
            if (!IsSignlessInter(strPRE_DELIVERY_DYAS))
            {
                throw new DataAccessException("专营店[" + dicParameter["DLR_SHORT_NAME"].ToString().Trim() + "]修改客户资料天数必须是非负整数");
            }

            // Same check for the second count: "0" is accepted, and negatives or non-integers
            // raise DataAccessException with the dealer's short name.
            string strDELIVERY_NUM = dicParameter["DELIVERY_NUM"].ToString().Trim();
            if (!IsSignlessInter(strDELIVERY_NUM))
            {
                throw new DataAccessException("专营店[" + dicParameter["DLR_SHORT_NAME"].ToString().Trim() + "]预交车转交车间隔天数必须是非负整数");
            }

            #endregion
            // The lookup gets its own dictionary holding the dealer and brand. Because
            // QueryDeliveryDaySetOnly receives queryPar and not dicParameter, only those keys from
            // the save request reach its filters.
            IDictionary<string, string> queryPar = dicParameter.DicConstruct();
            queryPar.Add("DLR_ID", dicParameter["DLR_ID"]);
            queryPar.Add("CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE"]);

            // The lookup result only decides which branch runs. Its row values are not used by the
            // delete or the insert.
            DataTable dt = QueryDeliveryDaySetOnly(tran, queryPar);

            int count1;
            int count2;
            // An existing row is replaced rather than updated: delete, then insert, in the same
            // transaction.
            if (dt != null && dt.Rows != null && dt.Rows.Count != 0 && dt.Rows[0] != null)//如果有数据，先删除已有数据，再重新插入数据
            {
                // The delete matches both the row id and its UPDATE_CONTROL_ID. The caller must
                // put the CAROUT_SET_ID and UPDATE_CONTROL_ID it last read into dicParameter. If
                // the row was saved again in the meantime, its control id has changed and the
                // delete matches 0 rows.
                string strSql1 = @"DELETE FROM T_VE_DB_DELIVERY_SET
               WHERE CAROUT_SET_ID = @CAROUT_SET_ID /*交车时间限制ID*/
                 AND UPDATE_CONTROL_ID =@UPDATE_CONTROL_ID";
                // The returned count is the number of rows the delete affected, checked together
                // with the insert count below.
                count1 = SqlQueryParser.Update(strSql1, dicParameter, tran, "CAROUT_SET_ID", "UPDATE_CONTROL_ID");

                // The new row gets fresh SYS_GUID values for both CAROUT_SET_ID and
                // UPDATE_CONTROL_ID. After a save, any earlier read of either id no longer
                // matches. IS_ENABLE is always written as '1', so saving also enables the setting.
                string strSql = @"INSERT INTO T_VE_DB_DELIVERY_SET T
                (CAROUT_SET_ID /*交车时间限制设置ID*/,
                 DLR_ID /*专营店ID*/,
                 PRE_DELIVERY_DYAS /*交车开始时间*/,
                 DELIVERY_NUM /*交车结束时间*/,
                 IS_ENABLE /*参数值是否可用*/,
                 CREATED_DATE /*创建时间*/,
                 CREATOR /*创建人*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 MODIFIER /*最后更新人员*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/,
                 CAR_BRAND_CODE /*品牌编码 */)
              VALUES
                (SYS_GUID() /*交车时间限制设置ID*/,
                 @DLR_ID /*专营店ID*/,
                 @PRE_DELIVERY_DYAS /*交车开始时间*/,
                 @DELIVERY_NUM /*交车结束时间*/,
                 '1' /*是否可用*/,
                 SYSDATE /*创建时间*/,
                 @USER_ID /*创建人*/,
                 SYSDATE /*最后更新时间*/,
                 @USER_ID /*最后更新人员*/,
                 SYS_GUID() /*并发控制字段*/,
                 @CAR_BRAND_CODE /*品牌编码*/)";
                // The insert runs even when the delete matched no row. The check below then
                // throws, and the caller must roll back the transaction to discard the inserted
                // row.
                count2 = SqlQueryParser.Update(strSql, dicParameter, tran, "DLR_ID", "PRE_DELIVERY_DYAS", "DELIVERY_NUM", "USER_ID", "CAR_BRAND_CODE");
                // Each statement must affect exactly one row. For example, count1 = 0 (stale
                // UPDATE_CONTROL_ID) with count2 = 1 still raises ConcurrencyException.
                if (count1 != 1 || count2 != 1)
                {
                    throw new ConcurrencyException("保存失败");
                }
            }
            else
            {
                // With no row for this dealer and brand, a plain insert runs. No control id is
                // needed from the caller in this branch.
                string strSql = @"INSERT INTO T_VE_DB_DELIVERY_SET T
                (CAROUT_SET_ID /*交车时间限制设置ID*/,
                 DLR_ID /*专营店ID*/,
                 PRE_DELIVERY_DYAS /*交车开始时间*/,
                 DELIVERY_NUM /*交车结束时间*/,
                 IS_ENABLE /*参数值是否可用*/,
                 CREATED_DATE /*创建时间*/,
                 CREATOR /*创建人*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 MODIFIER /*最后更新人员*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/,
                 CAR_BRAND_CODE /*品牌编码 */)
              VALUES
                (SYS_GUID() /*交车时间限制设置ID*/,
                 @DLR_ID /*专营店ID*/,
                 @PRE_DELIVERY_DYAS /*交车开始时间*/,
                 @DELIVERY_NUM /*交车结束时间*/,
                 '1' /*是否可用*/,
                 SYSDATE /*创建时间*/,
                 @USER_ID /*创建人*/,
                 SYSDATE /*最后更新时间*/,
                 @USER_ID /*最后更新人员*/,
                 SYS_GUID() /*并发控制字段*/,
                 @CAR_BRAND_CODE /*品牌编码*/)";
                // Binds the same five keys as the insert in the replace branch.
                count2=SqlQueryParser.Update(strSql, dicParameter, tran, "DLR_ID", "PRE_DELIVERY_DYAS", "DELIVERY_NUM", "USER_ID", "CAR_BRAND_CODE");
                // Anything other than one inserted row is reported as ConcurrencyException, the
                // same as the replace branch.
                if (count2 != 1)
                {
                    throw new ConcurrencyException("保存失败");
                }
            }
        }
        #endregion

        #region 查询是否已经有次预交和交车的天数
        /// <summary>
        /// Finds settings rows for the dealer and brand given in dicParameter.
        /// SaveCarDeliveryDaySet only checks whether the first row exists.
        /// </summary>
        private DataTable QueryDeliveryDaySetOnly(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region SQL

            SqlQueryParser sqlQ = new SqlQueryParser();

            // IS_ENABLE IN (0, 1) keeps only rows whose flag is 0 or 1, and it holds even when no
            // IS_ENABLE filter is supplied.
            sqlQ.Sql(@"SELECT *
                          FROM T_VE_DB_DELIVERY_SET
                         WHERE IS_ENABLE IN (0, 1)
                        ");
            // Each optional clause binds its own key from dicParameter. SaveCarDeliveryDaySet
            // supplies DLR_ID and CAR_BRAND_CODE.
            sqlQ.Sql("DLR_ID", @"   AND DLR_ID = @DLR_ID", DbDataType.VarChar);
            sqlQ.Sql("CAR_BRAND_CODE", @"   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);
            sqlQ.Sql("IS_ENABLE", @"   AND IS_ENABLE = @IS_ENABLE", DbDataType.VarChar);

            #endregion

            // Returns a DataTable of all matching rows.
            return sqlQ.Query(dicParameter, null);
        }
        #endregion

        #region 保存修改客户资料设置
        /// <summary>
        /// 保存修改客户资料设置
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">保存条件</param>
        public void UpdateCustSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验

            // All four keys below are required. UPDATE_CONTROL_ID is normally the one returned by
            // QueryCustSwitch, and MODIFIER records who changed the value.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            // PARAMETER_VALUE is the new switch value and must not be empty.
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

            // Without UPDATE_CONTROL_ID the update cannot be tied to the version that was read, so
            // it is rejected here.
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }

            #endregion

            // PARAMETER_CODE and DLR_ID are written into the caller's dictionary, overwriting any
            // DLR_ID the caller passed. The switch is stored under StaticConstant.MAIN_ID, not
            // under a particular dealer.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00092";
            dicParameter["DLR_ID"] = EVRILIO.Tools.StaticConstant.MAIN_ID;
            // The brand code, value, modifier and control id all reach UpdateSysInfo through this
            // one dictionary.
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
        #endregion

        #region 保存预交车转交车作业时间间隔开关设置
        /// <summary>
        /// 保存预交车转交车作业时间间隔开关
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">保存条件</param>
        public void UpdatePreDeliveryTimeSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验

            // Same four required keys as UpdateCustSwitch. The control id comes from
            // QueryPreDeliveryTimeSwitch.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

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

            // Uses the same code that QueryPreDeliveryTimeSwitch reads, and forces DLR_ID to
            // MAIN_ID in the caller's dictionary.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00093";
            dicParameter["DLR_ID"] = EVRILIO.Tools.StaticConstant.MAIN_ID;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
        #endregion

        #region 保存交车发票上传开关设置
        /// <summary>
        /// 保存交车发票上传开关设置
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">保存条件</param>
        public void UpdateDeliveryInvoiceUploadSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验

            // Same required keys as the other switch writers. The control id comes from
            // QueryDeliveryInvoiceUploadSwitch.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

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

            // Uses the same code that QueryDeliveryInvoiceUploadSwitch reads. DLR_ID is
            // overwritten with MAIN_ID before the update.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00094";
            dicParameter["DLR_ID"] = EVRILIO.Tools.StaticConstant.MAIN_ID;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
        #endregion

        /// <summary>
        /// 是否是非负整数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool IsSignlessInter(string str)
        {
            // Returns true only for text that parses as an int of zero or more after trimming.
            // int.Parse throws FormatException for "2.5" or "abc" and OverflowException for
            // "3000000000". A null str throws at Trim. Every one of these exceptions is caught and
            // yields false.
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    int intStr = int.Parse(str.Trim());
                    // Zero is accepted, so "0" days passes the check.
                    if (intStr >= 0)
                        return true;
                }
            }
            catch
            {
                //不是数字
            }
            // Reached for empty or whitespace text, negative numbers, and any caught exception.
            return false;
        }
    }
}
