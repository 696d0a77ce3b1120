/*
 * Writes manufacturer-side settings for stock vehicles inside a transaction the caller owns: the
 * scrap flag, the long-stock limit, the vehicle limit state, the water-car flag, the move status,
 * and assign and release data. Most methods take a string dictionary and check that the required
 * keys are present and non-empty, throwing DataAccessException before any database work. The
 * inline SQL uses optimistic concurrency: the row must be enabled and still carry the caller's
 * UPDATE_CONTROL_ID, the statement replaces that token with SYS_GUID(), and a zero row count
 * raises ConcurrencyException. The Save methods add change-record fields to the same dictionary
 * and pass it to dCarChange.AddCarChangeRecord. The methods from UpdateCarMoveStatus on use
 * '#'-wrapped keys and run statements that DBHelper identifies by strPath plus a name.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    ///  网络车籍管理
    /// </summary>
    public partial class DHostCar
    {
        /// <summary>
        /// 主机厂报废设置
        /// </summary>
        /// <param name="tran">外部事务</param>
        /// <param name="dicData">外部传入参数</param>
        public void SaveDiscardSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Holds the affected-row count from whichever update branch runs; each branch treats
            // zero or less as a lost concurrency race.
            int iResult = 0;
            if (dicData != null)
            {
                // The checks run in this order, so the first missing or empty key names the error.
                // DISCARD_SET is not checked here, but it is read by indexer further down, so a
                // dictionary without it throws KeyNotFoundException after these checks pass.
                if (!dicData.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicData["CAR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取" + dicData["ROWNO"] + "行车籍ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveDiscardSet,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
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
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.AddCarChangeRecord,获取数据输入参数失败！");
            }
            // From here the caller's dictionary is changed in place, and these keys stay in
            // dicData after the call returns. The dealer and both places are set to
            // StaticConstant.MAIN_ID with place type "2", so the source and target of the change
            // are the same.
            dicData["DLR_ID"] = StaticConstant.MAIN_ID;
            dicData["CHANGE_EMP_ID"] = dicData["USER_ID"].ToString();
            dicData["TAGET_PLACE_ID"] = StaticConstant.MAIN_ID;
            dicData["SOURCE_PLACE_ID"] = StaticConstant.MAIN_ID;
            dicData["SOURCE_PLACE_TYPE"] = "2";
            dicData["TAGET_PLACE_TYPE"] = "2";
            dicData["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            dicData["CAR_ID"] = dicData["CAR_ID"].ToString();
            dicData["USER_ID"] = dicData["USER_ID"].ToString();
            // Blanking the bill fields overwrites any bill values the caller left in the
            // dictionary.
            dicData["CHANGE_BILL_ID"] = string.Empty; //单据ID
            dicData["CHANGE_BILL_CODE"] = string.Empty; //单据号
            dicData["CHANGE_BILL_TYPE"] = string.Empty; //单据类型 主机厂不需要单据
            // DISCARD_SET holds the current state. "0" means not yet scrapped, so the row gets
            // DISCARD_SET = '1' with the type, reason and SYSDATE, and the change is logged as
            // DISCARD. Any other value, such as "1", clears the type, date and reason, resets the
            // flag to '0' and logs CDISCARD.
            if (dicData["DISCARD_SET"].ToString() == "0")
            {
                //库存车
                iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                                  SET A.DISCARD_TYPE      = @DISCARD_TYPE, /*主机厂报废类型*/
                                  A.DISCARD_DATE      = SYSDATE, /*主机厂报废日期*/
                                  A.DISCARD_SET       = '1', /*主机厂报废设置*/
                                  A.DISCARD_DESC      = @DISCARD_DESC, /*主机厂报废原因*/
                                  A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                  A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                  A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                  WHERE A.IS_ENABLE = '1'
                                  AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                  AND A.CAR_ID = @CAR_ID /*车籍ID*/
                                  AND A.CAR_STORE_ID = @CAR_STORE_ID /*库存车ID*/", dicData, tran, "DISCARD_TYPE", "DISCARD_DESC", "USER_ID", "UPDATE_CONTROL_ID", "CAR_ID", "CAR_STORE_ID");
                // The WHERE clause matches only when the row is enabled and its UPDATE_CONTROL_ID
                // still equals the caller's token, and the statement then replaces that token with
                // SYS_GUID(). A stale or already-used token therefore matches zero rows and ends
                // up here.
                if (iResult <= 0)
                { throw new ConcurrencyException(); }
                // The change type is set only after the update matched a row, and the record is
                // written in the same transaction, so a change is never logged for an update that
                // did nothing.
                dicData["CHANGE_TYPE_ID"] = "DISCARD";
                dCarChange.AddCarChangeRecord(tran, dicData);
            }
            else
            {
                //库存车
                iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                                  SET A.DISCARD_TYPE      = NULL, /*主机厂报废类型*/
                                  A.DISCARD_DATE      = '', /*主机厂报废日期*/
                                  A.DISCARD_SET       = '0', /*主机厂报废设置*/
                                  A.DISCARD_DESC      = '', /*主机厂报废原因*/
                                  A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                  A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                  
                                  A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                  WHERE A.IS_ENABLE = '1'
                                  AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                  AND A.CAR_ID = @CAR_ID /*车籍ID*/
                                  AND A.CAR_STORE_ID = @CAR_STORE_ID /*库存车ID*/", dicData, tran, "USER_ID", "UPDATE_CONTROL_ID", "CAR_ID", "CAR_STORE_ID");
                // This is the same token check as in the scrap branch. Repeating a cancel with the
                // token read before the first cancel also fails here.
                if (iResult <= 0)
                {
                    throw new ConcurrencyException();
                }
                // CDISCARD logs the cancellation, the counterpart of DISCARD above.
                dicData["CHANGE_TYPE_ID"] = "CDISCARD";
                dCarChange.AddCarChangeRecord(tran, dicData);
            }
        }

        /// <summary>
        ///主机厂库存关系设置
        /// </summary>
        /// <param name="tran">外部事务</param>
        /// <param name="dicData">输入参数</param>
        public void SaveLongStoreSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int iResult = 0;
            //输入条件验证
            if (dicData != null)
            {
                // LONG_STORE_LIMIT is required along with the key fields because it is both
                // written to the row and used afterwards to choose the change type.
                if (!dicData.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicData["CAR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveLongStoreSet,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveLongStoreSet,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("LONG_STORE_LIMIT") || string.IsNullOrEmpty(dicData["LONG_STORE_LIMIT"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveLongStoreSet,获取主机厂长库存限制失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveLongStoreSet,获取品牌编码失败！");
                }
                if (!dicData.ContainsKey("CAR_STORE_ID") || string.IsNullOrEmpty(dicData["CAR_STORE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveLongStoreSet,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveLongStoreSet,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveLongStoreSet,获取数据输入参数失败！");
            }
            //sql语句执行
            iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                      SET A.LONG_STORE_LIMIT  = @LONG_STORE_LIMIT, /*主机厂超库存限制*/
                      A.MODIFIER          = @USER_ID, /*最后更新人员*/
                      A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                      A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                      WHERE A.IS_ENABLE = '1'
                      AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                      AND A.CAR_ID = @CAR_ID /*车籍ID*/
                      AND A.CAR_STORE_ID = @CAR_STORE_ID /*库存车ID*/", dicData, tran, "LONG_STORE_LIMIT", "USER_ID", "UPDATE_CONTROL_ID", "CAR_ID", "CAR_STORE_ID");
            // Unlike in SaveDiscardSet, the change-record fields are added only after the update
            // has matched a row, so a concurrency failure leaves dicData without them.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }
            // These are the same change-record values as in SaveDiscardSet: the dealer and both
            // places are StaticConstant.MAIN_ID with place type "2".
            dicData["DLR_ID"] = StaticConstant.MAIN_ID;
            dicData["CHANGE_EMP_ID"] = dicData["USER_ID"].ToString();
            dicData["TAGET_PLACE_ID"] = StaticConstant.MAIN_ID;
            dicData["SOURCE_PLACE_ID"] = StaticConstant.MAIN_ID;
            dicData["SOURCE_PLACE_TYPE"] = "2";
            dicData["TAGET_PLACE_TYPE"] = "2";
            dicData["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            dicData["CAR_ID"] = dicData["CAR_ID"].ToString();
            dicData["USER_ID"] = dicData["USER_ID"].ToString();
            dicData["CHANGE_BILL_ID"] = string.Empty; //单据ID
            dicData["CHANGE_BILL_CODE"] = string.Empty; //单据号
            dicData["CHANGE_BILL_TYPE"] = string.Empty; //单据类型 主机厂不需要单据
            // Only the exact string "0" counts as removing the limit and logs NLSLIMIT. Any other
            // non-empty value, for example "1" or "30", logs LSLIMIT.
            if (dicData["LONG_STORE_LIMIT"].ToString() == "0")
            {
                dicData["CHANGE_TYPE_ID"] = "NLSLIMIT";
                dCarChange.AddCarChangeRecord(tran, dicData);
            }
            else
            {
                dicData["CHANGE_TYPE_ID"] = "LSLIMIT";
                dCarChange.AddCarChangeRecord(tran, dicData);
            }
        }

        /// <summary>
        /// 主机厂车辆上限设置
        /// </summary>
        /// <param name="tran">外部事务</param>
        /// <param name="dicData">输入参数</param>
        public void SaveCarLimitSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int iResult = 0;
            //输入条件验证
            if (dicData != null)
            {
                // DLR_ID, EMP_ID and IS_WATER_CAR are not checked here. DLR_ID and EMP_ID are read
                // by indexer below, so callers must supply them or a KeyNotFoundException follows.
                if (!dicData.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicData["CAR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveCarLimitSet,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveCarLimitSet,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("HOST_LIMIT_STATE") || string.IsNullOrEmpty(dicData["HOST_LIMIT_STATE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveCarLimitSet,获取主机厂限制状态失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveCarLimitSet,获取品牌编码失败！");
                }
                if (!dicData.ContainsKey("CAR_STORE_ID") || string.IsNullOrEmpty(dicData["CAR_STORE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveCarLimitSet,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveCarLimitSet,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveCarLimitSet,获取数据输入参数失败！");
            }
            // Unlike the other Save methods, the change record here uses the caller's dealer and
            // employee. The source is DLR_ID with place type "2", the target is EMP_ID with place
            // type "4", and the changing employee is EMP_ID rather than USER_ID.
            dicData["DLR_ID"] = dicData["DLR_ID"].ToString();
            //变动人员
            dicData["CHANGE_EMP_ID"] = dicData["EMP_ID"].ToString();
            dicData["EMP_ID"] = dicData["EMP_ID"].ToString();
            //变动目标地点
            dicData["TAGET_PLACE_ID"] = dicData["EMP_ID"].ToString();
            //变动来源地点
            dicData["SOURCE_PLACE_ID"] = dicData["DLR_ID"].ToString();
            //变动来源地点类型
            dicData["SOURCE_PLACE_TYPE"] = "2";
            //变动目标地点类型
            dicData["TAGET_PLACE_TYPE"] = "4";
            // As in the other Save methods, any bill values already in the dictionary are
            // overwritten with empty strings.
            dicData["CHANGE_BILL_ID"] = string.Empty; //单据ID
            dicData["CHANGE_BILL_CODE"] = string.Empty; //单据号
            dicData["CHANGE_BILL_TYPE"] = string.Empty; //单据类型 主机厂不需要单据
            // HOST_LIMIT_STATE "0" removes the limit: the state is forced to '0', the reason ID is
            // emptied and CCARLIMIT is logged. Any other value is stored together with
            // HOST_LIMITR_EASON_ID and logged as CARLIMIT. Both branches write REMARK.
            if (dicData["HOST_LIMIT_STATE"].ToString() == "0")
            {
                //库存车
                iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                  SET A.HOST_LIMIT_STATE     = '0', /*主机厂限制状态*/
                      A.HOST_LIMITR_EASON_ID = '', /*主机厂限制原因ID*/
                      A.MODIFIER             = @USER_ID, /*最后更新人员*/
                      A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                      A.REMARK               =@REMARK,
                      A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                WHERE A.IS_ENABLE = '1'
                  AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                  AND A.CAR_ID = @CAR_ID /*车籍ID*/
                  AND A.CAR_STORE_ID = @CAR_STORE_ID /*库存车ID*/", dicData, tran, "USER_ID", "UPDATE_CONTROL_ID", "CAR_ID", "CAR_STORE_ID", "REMARK");
                // This is the token check on the stock-car row, the same rule as in
                // SaveDiscardSet.
                if (iResult <= 0)
                {
                    throw new ConcurrencyException();
                }
                dicData["CHANGE_TYPE_ID"] = "CCARLIMIT";
                dCarChange.AddCarChangeRecord(tran, dicData);
            }
            else
            {
                //库存车
                iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                 SET A.HOST_LIMIT_STATE     = @HOST_LIMIT_STATE, /*主机厂限制状态*/
                     A.HOST_LIMITR_EASON_ID = @HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                     A.MODIFIER             = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                     A.REMARK               =@REMARK,                     
                     A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1'
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.CAR_ID = @CAR_ID /*车籍ID*/
                 AND A.CAR_STORE_ID = @CAR_STORE_ID /*库存车ID*/", dicData, tran, "HOST_LIMITR_EASON_ID", "USER_ID", "UPDATE_CONTROL_ID", "CAR_ID", "CAR_STORE_ID", "REMARK", "HOST_LIMIT_STATE");
                // Zero rows means the token was stale, or the row is disabled or does not match
                // CAR_ID and CAR_STORE_ID.
                if (iResult <= 0)
                {
                    throw new ConcurrencyException();
                }
                dicData["CHANGE_TYPE_ID"] = "CARLIMIT";
                dCarChange.AddCarChangeRecord(tran, dicData);            //纳入上限
            }
            //sql语句执行
            iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR D
                SET D.IS_WATER_CAR=@IS_WATER_CAR,
                    D.UPDATE_CONTROL_ID=SYS_GUID(),
                    D.LAST_UPDATED_DATE=SYSDATE,
                    D.MODIFIER=@USER_ID
               WHERE D.CAR_ID = @CAR_ID
                 AND D.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_MDM_DLR_CAR A
                       WHERE A.CAR_ID = @CAR_ID)", dicData, tran, "IS_WATER_CAR", "USER_ID", "CAR_ID");
            // The second update runs after either branch and sets IS_WATER_CAR on the car row. Its
            // UPDATE_CONTROL_ID condition compares against a subquery on the same table and
            // CAR_ID, not against a token from the caller, so zero rows here means no car row
            // matched CAR_ID. The stock-car update and change record are already written in tran
            // by then, and undoing them is left to whoever owns the transaction.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }
        }


        /// <summary>
        /// 更新车籍信息是否水车
        /// </summary>
        /// <param name="tran">外部事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>受影响行数</returns>
        public int UpdateXX(DbTransaction tran,IDictionary<string, string> dicParam)
        { //sql语句执行
            // This runs the same IS_WATER_CAR statement as the end of SaveCarLimitSet, but with no
            // input checks and no zero-row exception. It returns the affected row count, and the
            // caller decides what zero means.
            int iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR D
                SET D.IS_WATER_CAR=@IS_WATER_CAR,
                    D.UPDATE_CONTROL_ID=SYS_GUID(),
                    D.LAST_UPDATED_DATE=SYSDATE,
                    D.MODIFIER=@USER_ID
               WHERE D.CAR_ID = @CAR_ID
                 AND D.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_MDM_DLR_CAR A
                       WHERE A.CAR_ID = @CAR_ID)", dicParam, tran, "IS_WATER_CAR", "USER_ID", "CAR_ID");
            return iResult;
        }

        /// <summary>
        /// 更新车籍流转状态
        /// </summary>
        /// <param name="tran">外部事务</param>
        /// <param name="dicData">外部数据</param>
        public void UpdateCarMoveStatus(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int iResult = 0;
            //参数验证
            if (dicData != null)
            {
                // From this method on, keys are wrapped in '#', and the whole dictionary is passed
                // to statements named by strPath plus a fixed name instead of inline SQL.
                if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#CAR_STORE_ID#") || string.IsNullOrEmpty(dicData["#CAR_STORE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,获取数据输入参数失败！");
            }
            // A non-empty #BILL_STATUS# takes precedence: the move state is looked up from it and
            // overwrites any #MOVE_STATE# the caller passed. Without a bill status, the caller's
            // #MOVE_STATE# is used and must be non-empty.
            if (dicData.ContainsKey("#BILL_STATUS#") && !string.IsNullOrEmpty(dicData["#BILL_STATUS#"]))
            {
                DataTable dttAreaNormMainten = DBHelper.QueryDataFromConfig(strPath + "查询单据状态对应流转状态", dicData, tran);
                if (dttAreaNormMainten.Rows.Count > 0)
                {
                    // Only the first column of the first row is used, and extra rows are ignored.
                    // An empty result is an error rather than a silent skip.
                    dicData["#MOVE_STATE#"] = dttAreaNormMainten.Rows[0][0].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,获取单据状态对应流转状态失败！");
                }
            }
            else
            {
                if (!dicData.ContainsKey("#MOVE_STATE#") || string.IsNullOrEmpty(dicData["#MOVE_STATE#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,没有传单据状态时,流转状态不能为空！");
                }
            }

            //sql语句执行
            iResult = DBHelper.UpdateDataInfo(strPath + "更新车籍流转状态", dicData, tran);
            // Zero affected rows from the configured update is reported as a concurrency conflict,
            // as with the inline statements.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        #region 更新车籍配车信息

        /// <summary>
        /// 更新车籍配车信息
        /// </summary>
        /// <param name="tran">外部事务</param>
        /// <param name="dicData">外部数据</param>
        void UpdateAssignCar(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // There is no access modifier, so this is private and can be called only from within
            // DHostCar, including its other partial parts.
            int iResult = 0;
            //参数验证
            if (dicData != null)
            {
                // Requires #ASSING_CODE# alongside the car ID, user ID, stock-car ID and
                // concurrency token.
                if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignCar,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignCar,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#ASSING_CODE#") || string.IsNullOrEmpty(dicData["#ASSING_CODE#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignCar,获取采购分配号失败！");
                }
                if (!dicData.ContainsKey("#CAR_STORE_ID#") || string.IsNullOrEmpty(dicData["#CAR_STORE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignCar,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignCar,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignCar,获取数据输入参数失败！");
            }
            // #BILL_STATUS# is forced to "600" before QueryCarMoveState runs with the same
            // dictionary, and that call's result becomes #MOVE_STATE#. Both values overwrite
            // whatever the caller put there and stay in dicData afterwards.
            dicData["#BILL_STATUS#"] = "600";
            dicData["#MOVE_STATE#"] = QueryCarMoveState(tran, dicData);
            //sql语句执行
            iResult = DBHelper.UpdateDataInfo(strPath + "更新车籍配车信息", dicData, tran);
            // Zero affected rows throws ConcurrencyException, as in the other writers.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }
        }

        #endregion

        #region 更新车籍解配信息

        /// <summary>
        /// 更新车籍解配信息
        /// </summary>
        /// <param name="tran">外部事务</param>
        /// <param name="dicData">外部数据</param>
        void UpdateReleaseCar(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int iResult = 0;
            //参数验证
            if (dicData != null)
            {
                // Besides the IDs and the token, a release needs #WL_STATUS#, #CASH_TYPE_ID# and
                // #MOVE_STATE#. The first two choose one of four configured statements below.
                if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#WL_STATUS#") || string.IsNullOrEmpty(dicData["#WL_STATUS#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取采购单物流状态失败！");
                }
                if (!dicData.ContainsKey("#CASH_TYPE_ID#") || string.IsNullOrEmpty(dicData["#CASH_TYPE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取采购单资金类型失败！");
                }
                if (!dicData.ContainsKey("#MOVE_STATE#") || string.IsNullOrEmpty(dicData["#MOVE_STATE#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取流转状态失败！");
                }
                if (!dicData.ContainsKey("#CAR_STORE_ID#") || string.IsNullOrEmpty(dicData["#CAR_STORE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCar,获取数据输入参数失败！");
            }
            // Cash type "3" branches on the logistics status: "1" to "3" run the not-yet-outbound
            // statement, and "4" or "5" run the outbound one. Any other status under cash type "3"
            // runs no update and returns without error. For example, cash type "3" with status "2"
            // runs the 物流状态未出库 statement.
            if (dicData["#CASH_TYPE_ID#"].ToString() == "3")
            {
                //物流状态为:要车中(1)、车在途(2)、到物流(3)
                if (dicData["#WL_STATUS#"].ToString() == "1" || dicData["#WL_STATUS#"].ToString() == "2" || dicData["#WL_STATUS#"].ToString() == "3")
                {
                    //sql语句执行
                    iResult = DBHelper.UpdateDataInfo(strPath + "更新车籍解配信息/物流状态未出库", dicData, tran);
                    if (iResult <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
                //物流状态为从物流出库(4)、离厂放行(5)
                if (dicData["#WL_STATUS#"].ToString() == "4" || dicData["#WL_STATUS#"].ToString() == "5")
                {
                    //sql语句执行
                    iResult = DBHelper.UpdateDataInfo(strPath + "更新车籍解配信息/物流状态已出库", dicData, tran);
                    if (iResult <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
            }
            else
            {
                //物流状态为HM082
                if (dicData["#WL_STATUS#"].ToString() == "HM082")
                {
                    //sql语句执行
                    iResult = DBHelper.UpdateDataInfo(strPath + "更新车籍解配信息/流转状态PV出库", dicData, tran);
                    if (iResult <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
                else
                {
                    //其他状态
                    iResult = DBHelper.UpdateDataInfo(strPath + "更新车籍解配信息/流转状态非PV出库", dicData, tran);
                    // Every cash type other than "3" runs exactly one statement: the PV-outbound
                    // one for status "HM082" and the non-PV one for any other value, including "1"
                    // to "5".
                    if (iResult <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
            }
        }
        #endregion


    }
}
