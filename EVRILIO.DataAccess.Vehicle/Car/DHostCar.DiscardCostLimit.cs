/*
 * Reads and sets manufacturer scrap data for stock cars. Both query methods build one SELECT over
 * the car register (M), the stock-car table (A) and the configuration/colour view (B). Each then
 * appends an AND clause for every non-empty filter in dicParam. It returns either the full result
 * under DT_RESULT, when IS_ALL is "1", or one page from QueryPage. SaveCarCostLimit first
 * validates its input and writes default place and bill fields into that same dictionary. It then
 * updates the stock-car row, guarded by UPDATE_CONTROL_ID, and passes the filled dictionary and
 * transaction on to dCarChange.AddCarChangeRecord.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 主机厂报废管理
    /// </summary>
    public partial class DHostCar
    {
        /// <summary>
        /// 主机厂报废查询成本限制
        /// </summary>
        public IDictionary<string, object> QueryCarCostLimitPage(IDictionary<string, string> dicParam)
        {
            // A fresh parser per call keeps filters from one request out of the next; every later
            // Sql/Like call appends text after the base statement, which already ends inside its
            // WHERE clause.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // NVL turns a null limit into 0 both for display and for the lookup name, so unset
            // rows look like limit 0. CUST_NAME is a scalar subquery: it is null unless MOVE_STATE
            // is 'SM000', and it must match at most one sale row per car or the database rejects
            // the whole query.
            sqlQueryParser.Sql(@"SELECT
                                 0 IS_SELECTED,
                                 NVL(A.CAR_COST_LIMIT, 0) AS CAR_COST_LIMIT /*车辆成本限制*/,
                                 F_DB_GETLOOKVALUE('VE0247', NVL(A.CAR_COST_LIMIT, 0), '') AS CAR_COST_LIMIT_NAME /*主机厂报废类型名称*/,
                                 A.CAR_STORE_ID /*库存车ID*/,
                                 A.UPDATE_CONTROL_ID,
                                 M.CAR_ID /*车籍ID*/,
                                 M.VIN /*VIN*/,
                                 M.CAR_BRAND_CODE /*品牌编码*/,
                                 B.CAR_BRAND_CN /*品牌名称*/,
                                 M.PRDDUCE_ADDR /*产地*/,
                                 M.ENGINE_NO /*发动机号*/,
                                 M.PRODUCE_DATE /*生产日期(*/,
                                 M.CAR_CONFIG_ID /*车型配置ID*/,
                                 M.CAR_COLOR_ID /*车身颜色ID*/,
                                 M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                 M.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                 M.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                 B.CAR_INCOLOR_NAMECODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称编码*/,
                                 M.CAR_COLOR_CODE /*车身颜色编码*/,
                                 M.CAR_COLOR_NAME /*车身颜色名称*/,
                                 B.CAR_COLOR_NAMECODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                 B.CAR_SERIES_ID /*车系ID*/,
                                 B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                 B.CAR_SERIES_CODE /*车系编码*/,
                                 B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                 B.BASE_SERIES_ID /*基准车系ID*/,
                                 B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                 B.BASE_SERIES_CODE /*基准车系编码*/,
                                 B.BASE_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                 B.CAR_CONFIG_CODE /*车型配置ID*/,
                                 B.SMALL_CAR_TYPE_CODE /*车型*/,
                                 M.ETPT_CAR AS ETPT_CAR_NAME /*ET/PT*/,
                                 A.OUT_COMFIRM_DATE,
                                 A.REMARK,
                                 (SELECT H.CUST_NAME
                                    FROM T_MDM_DLR_CUST_INFO H
                                    JOIN T_MDM_DLR_CAR_SALE S ON S.CUST_ID = H.DLR_CUST_NO
                                   WHERE S.CAR_ID = M.CAR_ID
                                     AND A.MOVE_STATE = 'SM000') AS CUST_NAME
                                  FROM T_MDM_DLR_CAR M, T_MDM_DLR_CAR_STORE A, V_VE_BASE_CARTYPECONFIGCOLOR B
                                 WHERE M.CAR_ID = A.CAR_ID
                                   AND M.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                   AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = B.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                        ");
            // The VIN filter has two modes: a comma-separated list becomes an exact IN match, and
            // a single value becomes a LIKE match.
            if (dicParam.ContainsKey("VIN") && !String.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                // IndexOf > 0 needs the comma after the first character: "V1,V2" gives 2 and takes
                // the IN branch, while ",V1" gives 0 and falls through to LIKE.
                if (dicParam["VIN"].ToString().IndexOf(",") > 0)
                {
                    // The list text from ToSqlInList is concatenated into the SQL, not bound
                    // through a named parameter as the LIKE branch is.
                    sqlQueryParser.Sql("AND M.VIN IN (" + ToSqlInList(dicParam["VIN"].ToString()) + ")");//VIN
                }
                else 
                {
                    sqlQueryParser.Like("VIN", "AND M.VIN LIKE @VIN/*VIN*/");//VIN
                }
            }
            // The keyed Sql overload binds @CAR_BRAND_CODE by that key from the dictionary given
            // to Query/QueryPage.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                sqlQueryParser.Sql("CAR_BRAND_CODE", "AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌编码*/");//品牌编码
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !String.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                // Configuration IDs go through GetQueryConditionUseOr instead of a single IN list
                // as the colour filters use; the returned text is appended as is.
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));//车型配置ID1,车型配置ID2,...
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !String.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                // Supply status is checked on the view B, not on the car row, so it filters by the
                // configuration's status.
                sqlQueryParser.Sql("AND B.SUPPLY_STATUS IN (" + ToSqlInList(dicParam["SUPPLY_STATUS"].ToString()) + ")/*不供应车型*/");//供应状态
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !String.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                sqlQueryParser.Sql("AND M.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"].ToString()) + ")/*车身颜色ID*/");//车身颜色ID
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !String.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                sqlQueryParser.Sql("AND M.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")/*内饰颜色ID*/");//内饰颜色ID
            // Dates compare as YYYYMMDD strings, so BEGIN_DATE must be eight digits in that order;
            // the bound is inclusive and ignores the time of day.
            if (dicParam.ContainsKey("BEGIN_DATE") && !String.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
                sqlQueryParser.Sql("BEGIN_DATE", "AND TO_CHAR(A.OUT_COMFIRM_DATE,'YYYYMMDD') >= @BEGIN_DATE/*主机厂报废日期*/");//主机厂报废起始日期
            // Because only the day part is compared, every row confirmed on the END_DATE day is
            // kept, whatever its time.
            if (dicParam.ContainsKey("END_DATE") && !String.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
                sqlQueryParser.Sql("END_DATE", "AND TO_CHAR(A.OUT_COMFIRM_DATE,'YYYYMMDD') <=@END_DATE/*主机厂报废日期*/");//主机厂报废结束日期
            // With NVL on the column, a requested value "0" also returns rows whose limit is null.
            if (dicParam.ContainsKey("CAR_COST_LIMIT") && !String.IsNullOrEmpty(dicParam["CAR_COST_LIMIT"].ToString()))
                sqlQueryParser.Sql("CAR_COST_LIMIT", "AND NVL(A.CAR_COST_LIMIT,0) = @CAR_COST_LIMIT/*车辆成本限制*/");//车辆成本限制
            // Only the exact string "1" turns off paging; "true", " 1" or a missing key all keep
            // the paged branch.
            bool IsAll = false;
            if (dicParam.ContainsKey("IS_ALL") && !String.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    IsAll = true;
                }
            }
            if (IsAll)
            {
                // The unpaged rows are wrapped in a dictionary under StaticConstant.DT_RESULT, so
                // both branches return the same dictionary type.
                IDictionary<string, object> resultAll = new Dictionary<string, object>();
                resultAll[StaticConstant.DT_RESULT] = sqlQueryParser.Query(dicParam);
                return resultAll;
            }
            else 
            {
                // QueryPage gets the same dicParam, which supplies both the bound filter values
                // and any paging entries it reads.
                return sqlQueryParser.QueryPage(dicParam);
            }
        }

        /// <summary>
        /// 主机厂报废系统成本限制设定
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void SaveCarCostLimit(DbTransaction tran,IDictionary<string,string> dicData)
        {
            /*
            日志描述：
            T_MDM_DLR_CAR_STORE状态到达唯一，则为该车增加一条变更类型为【车辆成本限制解除】的变更日志,否则增加一条变更类型为【车辆成本限制】的变更日志
            输入参数:dicData:{ROWNO:简易资金库存车ID/行号,
                      USER_ID:当前登录用户ID,
                      CAR_COST_LIMIT:主机厂车辆成本限制
                      CAR_BRAND_CODE:品牌编码
                      CAR_ID:车籍ID
                      CAR_STORE_ID:库存车ID
                      UPDATE_CONTROL_ID:更新并发控制字段
                      DLR_ID:经销商ID
            输出参数:无
             */

            int result = 0;//保存成功处理行数
            // Every required key is checked before any write, so a rejected call leaves the
            // stock-car row and the change log untouched.
            if(dicData!=null)
            {
                if(!dicData.ContainsKey("CAR_ID")||string.IsNullOrEmpty(dicData["CAR_ID"].ToString()))
                {
                    // ROWNO is put into the message so the caller can tell which grid row carried
                    // the bad input.
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取"+dicData["ROWNO"]+"行车籍ID失败！");
                }
                if(!dicData.ContainsKey("USER_ID")||string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取当前登录用户ID失败！");
                }
                if(!dicData.ContainsKey("CAR_COST_LIMIT")||string.IsNullOrEmpty(dicData["CAR_COST_LIMIT"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取"+dicData["ROWNO"]+"行主机厂车辆成本限制失败！");
                }
                if(!dicData.ContainsKey("CAR_BRAND_CODE")||string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取品牌编码失败！");
                }
                if (!dicData.ContainsKey("CAR_STORE_ID") || string.IsNullOrEmpty(dicData["CAR_STORE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取" + dicData["ROWNO"] + "行库存车ID失败！");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取" + dicData["ROWNO"] + "行并发控制字段失败！");
                }
            }
            else
            {
                // A null dictionary is rejected here rather than failing later on the first key
                // access.
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.AddCarChangeRecord,获取数据输入参数失败！");
            }

            //添加保存数据来源地类型的默认值
            dicData["DLR_ID"] = StaticConstant.MAIN_ID;/*经销商ID*/
            // Defaults are written into the caller's own dictionary, so after the call it holds
            // these extra keys, and any values it had under them are replaced.
            dicData["CHANGE_EMP_ID"] = dicData["USER_ID"].ToString();/*操作人员ID*/
            dicData["TAGET_PLACE_ID"] = StaticConstant.MAIN_ID;/*目的地ID*/
            // Source and target place IDs and types are set to identical values for this change.
            dicData["SOURCE_PLACE_ID"] = StaticConstant.MAIN_ID;/*来源地ID*/
            dicData["SOURCE_PLACE_TYPE"] = "2";/*来源地类型:2库存点03DMS系统中,这里为主机厂*/
            dicData["TAGET_PLACE_TYPE"] = "2";/*目的地类型:2库存点03DMS系统中,这里为主机厂*/
            //变更日志添加传入参数
            dicData["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();/*品牌编码*/
            dicData["CAR_ID"] = dicData["CAR_ID"].ToString();/*车籍ID*/
            dicData["USER_ID"] = dicData["USER_ID"].ToString();/*操作人员ID*/
            // The bill fields are empty because this change is not tied to any bill.
            dicData["CHANGE_BILL_ID"] = string.Empty;/*变更单据ID*/
            dicData["CHANGE_BILL_CODE"] = string.Empty;/*变更单据号*/
            dicData["CHANGE_BILL_TYPE"] = string.Empty;/*变更单据类型*/
            //存储车籍表
            result = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A
              SET A.CAR_COST_LIMIT=@CAR_COST_LIMIT, 
              A.MODIFIER=@USER_ID,
              A.LAST_UPDATED_DATE=SYSDATE
              WHERE A.CAR_STORE_ID=@CAR_STORE_ID 
              AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
                                    ,dicData, tran, new string[] { "CAR_COST_LIMIT", "USER_ID", "CAR_STORE_ID", "UPDATE_CONTROL_ID" });
            // The update matches only when both CAR_STORE_ID and UPDATE_CONTROL_ID equal the
            // stored values. Zero affected rows means the row is gone or its control ID changed
            // since it was read, and the exception stops the method before any change log is
            // written.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            //添加一条变更日志
            if (dicData["CAR_COST_LIMIT"].ToString() == "0")
            {
                // This is a string comparison: "0" logs UNCOST, but "00" or "0.0" log COST even
                // though they are numerically zero.
                dicData["CHANGE_TYPE_ID"] = "UNCOST";
                // The same tran as the update is passed, so the row change and its log entry are
                // written in one transaction.
                this.dCarChange.AddCarChangeRecord(tran,dicData);
            }
            else 
            {
                dicData["CHANGE_TYPE_ID"] = "COST";
                // Any non-"0" limit, including one just changed from another non-zero value, logs
                // COST.
                this.dCarChange.AddCarChangeRecord(tran, dicData);
            }
        }
        /// <summary>
        ///  查询库存车VIN/发动机号,品牌名称，车系，车型配置，车身颜色，内饰颜色,生产日期，产地等
        /// </summary>
        /// <param name="dicParam"></param>
        public IDictionary<string, object> QueryDiscardSetPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // This query joins M and A on VIN rather than CAR_ID. DISCARD_DATE is returned as
            // formatted text, and any DISCARD_SET other than '1', null included, gets the unset
            // label. MOVE_STATE_CN takes its name only from enabled lookup values of type
            // 'VE0212', so a disabled or missing value yields null.
            sqlQueryParser.Sql(@"SELECT 0 IS_SELECTED,
                                   A.DISCARD_TYPE /*主机厂报废类型*/,
                                   F_DB_GETLOOKVALUE('VE0211', A.DISCARD_TYPE, '') AS DISCARD_TYPE_NAME /*主机厂报废类型名称*/,
                                   TO_CHAR(A.DISCARD_DATE, 'YYYY/MM/DD HH24:MI:SS') AS DISCARD_DATE /*主机厂报废日期*/,
                                   A.DISCARD_SET /*主机厂报废设置*/,
                                   CASE
                                     WHEN A.DISCARD_SET = '1' THEN
                                      '已设置'
                                     ELSE
                                      '未设置'
                                   END AS DISCARD_SET_NAME /*主机厂报废设置*/,
                                   A.DISCARD_DESC /*主机厂报废原因*/,
                                   A.CAR_STORE_ID /*库存车ID*/,
                                   A.UPDATE_CONTROL_ID,
                                   M.CAR_ID /*车籍ID*/,
                                   M.VIN /*VIN*/,
                                   M.CAR_BRAND_CODE /*品牌编码*/,
                                   B.CAR_BRAND_CN /*品牌名称*/,
                                   M.PRDDUCE_ADDR /*产地*/,
                                   M.ENGINE_NO /*发动机号*/,
                                   M.PRODUCE_DATE /*生产日期(*/,
                                   M.CAR_CONFIG_ID /*车型配置ID*/,
                                   M.CAR_COLOR_ID /*车身颜色ID*/,
                                   M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   M.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                   M.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                   B.CAR_INCOLOR_NAMECODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称编码*/,
                                   M.CAR_COLOR_CODE /*车身颜色编码*/,
                                   M.CAR_COLOR_NAME /*车身颜色名称*/,
                                   B.CAR_COLOR_NAMECODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                   B.CAR_SERIES_ID /*车系ID*/,
                                   B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                   B.CAR_SERIES_CODE /*车系编码*/,
                                   B.CAR_SERIES_CNCODE /*车系名称编码*/,
                                   B.BASE_SERIES_ID /*基准车系ID*/,
                                   B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                   B.BASE_SERIES_CODE /*基准车系编码*/,
                                   B.BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                   B.CAR_CONFIG_CODE,
                                   B.SMALL_CAR_TYPE_CODE,
                                   (SELECT LV.LOOKUP_VALUE_NAME
                                      FROM T_CYVATRA_LOOKUP_VALUE LV
                                     WHERE LV.LOOKUP_TYPE_CODE = 'VE0212'
                                       AND LV.IS_ENABLE = '1'
                                       AND LV.LOOKUP_VALUE_CODE = A.MOVE_STATE) MOVE_STATE_CN
                              FROM T_MDM_DLR_CAR                M,
                                   T_MDM_DLR_CAR_STORE          A,
                                   V_VE_BASE_CARTYPECONFIGCOLOR B
                             WHERE M.VIN = A.VIN
                               AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                               AND M.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                               AND M.CAR_COLOR_ID = B.CAR_COLOR_ID
                               AND M.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                               AND A.MOVE_STATE NOT IN ('SM003', 'SM005')/*排除掉已销售出库和已销售交车的数据 20160105*/
                        ");
            // Unlike the other filters, IF_ONLINE has no ContainsKey check here; the clause is
            // handed to the keyed Sql overload with its key, and its value is bound from dicParam.
            sqlQueryParser.Sql("IF_ONLINE", " AND A.IF_ONLINE = @IF_ONLINE");//IF_ONLINE 20150312 添加1，条件为：车辆在库
            if (dicParam.ContainsKey("DLR_ID") && !String.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Dealer IDs are expanded by SplitJointWhereStr against the qualified column
                // A.DLR_ID.
                sqlQueryParser.Sql(StringHelper.SplitJointWhereStr("A.DLR_ID", dicParam["DLR_ID"]));//经销商ID
            }
            // Here VIN always goes through SplitJointWhereStr, unlike the IN/LIKE split in
            // QueryCarCostLimitPage.
            if (dicParam.ContainsKey("VIN") && !String.IsNullOrEmpty(dicParam["VIN"].ToString()))
                sqlQueryParser.Sql(StringHelper.SplitJointWhereStr("M.VIN", dicParam["VIN"], 17));//VIN
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                sqlQueryParser.Sql("CAR_BRAND_CODE", "AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌编码*/");//品牌编码
            // The engine number is matched with LIKE, so partial input is accepted.
            if (dicParam.ContainsKey("ENGINE_NO") && !String.IsNullOrEmpty(dicParam["ENGINE_NO"].ToString())) 
                sqlQueryParser.Like("ENGINE_NO", "AND M.ENGINE_NO LIKE @ENGINE_NO/*发动机号*/");//发动机号
            // This uses the same YYYYMMDD inclusive string comparison as the cost-limit query, but
            // on DISCARD_DATE.
            if (dicParam.ContainsKey("BEGIN_DATE") && !String.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
                sqlQueryParser.Sql("BEGIN_DATE", "AND TO_CHAR(A.DISCARD_DATE,'YYYYMMDD') >= @BEGIN_DATE/*主机厂报废日期*/");//主机厂报废起始日期
            if (dicParam.ContainsKey("END_DATE") && !String.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
                sqlQueryParser.Sql("END_DATE", "AND TO_CHAR(A.DISCARD_DATE,'YYYYMMDD') <= @END_DATE/*主机厂报废日期*/");//主机厂报废结束日期
            // NVL makes a requested DISCARD_SET of "0" also match rows where the setting was never
            // stored.
            if (dicParam.ContainsKey("DISCARD_SET") && !String.IsNullOrEmpty(dicParam["DISCARD_SET"].ToString()))
                sqlQueryParser.Sql("DISCARD_SET", "AND NVL(A.DISCARD_SET,0) = @DISCARD_SET/*主机厂报废设置*/");//主机厂报废设置
            // ORDER BY must stay after every filter: an AND appended below it would fall behind
            // ORDER BY and break the statement, so new filters belong above this line.
            sqlQueryParser.Sql("ORDER BY B.CAR_BRAND_CODE");//匹配结果按照品牌排序
            // This is the same IS_ALL rule as in QueryCarCostLimitPage: only exact "1" returns all
            // rows.
            bool IsAll = false;
            if (dicParam.ContainsKey("IS_ALL") && !String.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    IsAll = true;
                }
            }
            if (IsAll)
            {
                IDictionary<string, object> resultAll = new Dictionary<string, object>();
                // The full result is wrapped under StaticConstant.DT_RESULT, matching the other
                // method's unpaged return.
                resultAll[StaticConstant.DT_RESULT] = sqlQueryParser.Query(dicParam);
                return resultAll;
            }
            else 
            {
                // The paged result keeps the brand ordering set above, since ORDER BY is part of
                // the statement handed to QueryPage.
                return sqlQueryParser.QueryPage(dicParam);
            }
        }
    }
}
