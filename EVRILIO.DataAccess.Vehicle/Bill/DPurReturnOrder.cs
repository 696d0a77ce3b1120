/*
 * Records a dealer's whole-vehicle sales-return application inside a transaction the caller
 * supplies. AddReturnOrder checks the input dictionary and fills in a configuration link, a
 * generated return code and two GUIDs. It then inserts one header row and one detail row.
 * AddReturnOrderForDlrReturn runs that same insert and then sets MOVE_STATE to 'PR100' on the
 * vehicle's stock rows in two store tables, each update guarded by an update-control ID the caller
 * provides. AddReturnOrder writes its generated keys back into the shared input dictionary, so
 * later statements bind them; any failed check or zero-row write throws and leaves rollback to the
 * transaction owner.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Collections;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 功能描述：处理销退单功能。
    /// </summary>
    public partial class DPurReturnOrder
    {
        /// <summary>
        /// 功能描述：经销商整车销货退回申请单新增
        /// 参数数据：
        /// dicData：以Key-Value形式存在，key和数据库字段名保持一致,Value为要插入的值
        /// 返 回 值：IDictionary<string, object>，若插入成功：返回“SUCCEED”及消息，若失败：返回“FAIL”及消息
        /// </summary>
        public IDictionary<string, object> AddReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Stays empty when the configuration lookup finds no row, and that empty value is then
            // stored in dicData regardless.
            string ORG_CAR_CONFIG_ID = string.Empty;
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            int result = 0;

            // Each required key must exist with a non-empty value; a missing one throws
            // DataAccessException rather than producing a result dictionary, and a null dicData
            // throws as well.
            if (dicData != null)
            {
                //验证专营店ID
                if (!dicData.ContainsKey("RETURN_DLR_ID") || string.IsNullOrEmpty(dicData["RETURN_DLR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取销退专营店ID失败！");
                }
                //验证VIN码
                if (!dicData.ContainsKey("VIN") || string.IsNullOrEmpty(dicData["VIN"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取VIN失败！");
                }
                //验证 整车销退仓库ID
                if (!dicData.ContainsKey("PUR_RETURN_HOUSE_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_HOUSE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取销退仓库失败！");
                }
                //验证 品牌Code
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取品牌编码失败！");
                }
                //验证 整车采购ID
                if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取整车采购单明细ID失败！");
                }
                //验证 销退车款
                if (!dicData.ContainsKey("RETURN_AMOUNT") || string.IsNullOrEmpty(dicData["RETURN_AMOUNT"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取销退车款失败！");
                }
                //验证 创建人ID（当前登录用户ID）
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取数据输入参数失败！");
            }

            #region 根据车型配置ID取得
            // Finds the configuration-to-dealer link for the vehicle, binding CAR_CONFIG_ID and
            // DLR_ID from dicData; neither key is among those validated above.
            SqlQueryParser item = new SqlQueryParser();
            item.Sql(@"SELECT A.ORG_CAR_CONFIG_ID FROM T_VE_DB_VE_ORG_CAR_CONFIG A
                        ");
            item.Sql("CAR_CONFIG_ID", @"WHERE A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.CHAR);
            item.Sql("DLR_ID", @"AND A.DLR_ID=@DLR_ID", DbDataType.CHAR);

            DataTable tempTable = item.Query(dicData, null);

            // Only the first matching row is used; with no rows, ORG_CAR_CONFIG_ID stays empty.
            if (tempTable != null && tempTable.Rows.Count > 0)
            {
                ORG_CAR_CONFIG_ID = tempTable.Rows[0]["ORG_CAR_CONFIG_ID"].ToString();
            }

            // Add-or-overwrite keeps the looked-up value in dicData even when the caller already
            // supplied one, so the detail insert binds this value.
            if (!dicData.ContainsKey("ORG_CAR_CONFIG_ID"))
            {
                dicData.Add("ORG_CAR_CONFIG_ID", ORG_CAR_CONFIG_ID);
            }
            else
            {
                dicData["ORG_CAR_CONFIG_ID"] = ORG_CAR_CONFIG_ID;
            }
            #endregion


            #region 获得一个销退申请单号
            // The return number is drawn within the same transaction and keyed by the returning
            // dealer, so it is rolled back along with the rows if a later step throws.
            string purReturnCode = DBHelper.GetOrderCode(tran, OrderCodeType.汽车专营店销货退回单, dicData["RETURN_DLR_ID"]);
            // A PUR_RETURN_CODE passed in by the caller is replaced, never used.
            if (!dicData.ContainsKey("PUR_RETURN_CODE"))
            {
                dicData.Add("PUR_RETURN_CODE", purReturnCode);
            }
            else
            {
                dicData["PUR_RETURN_CODE"] = purReturnCode;
            }
            #endregion

            #region 产生一个销退ID
            // A new GUID on every call; the detail insert binds the same PUR_RETURN_ID from
            // dicData, which links the detail row to this header.
            string purReturnID = StringHelper.GetGUID();
            if (!dicData.ContainsKey("PUR_RETURN_ID"))
            {
                dicData.Add("PUR_RETURN_ID", purReturnID);
            }
            else
            {
                dicData["PUR_RETURN_ID"] = purReturnID;
            }
            #endregion

            #region 产生一个销退明细ID
            // Written into dicData before either insert because only the detail statement binds
            // PUR_RETURN_D_ID.
            string purReturnDID = StringHelper.GetGUID();
            if (!dicData.ContainsKey("PUR_RETURN_D_ID"))
            {
                dicData.Add("PUR_RETURN_D_ID", purReturnDID);
            }
            else
            {
                dicData["PUR_RETURN_D_ID"] = purReturnDID;
            }
            #endregion

            // RETURN_DATE comes from the database clock, and USER_ID fills both CREATOR and
            // MODIFIER; PURCHASE_DLR_ID, OUT_DLR_ID and the type and status fields are bound
            // without validation here.
            string strSql = @"INSERT INTO T_VE_BU_PUR_RETURN_ORDER /*销退申请单*/
                        (PUR_RETURN_ID,
                        PUR_RETURN_CODE,
                        PUR_RETURN_TYPE,
                        RETURN_DLR_ID,
                        PURCHASE_DLR_ID,
                        OUT_DLR_ID,
                        DELIVER_MODE_CODE,
                        RETURN_DATE,
                        RETURN_STATUS,
                        CAR_RETURN_TYPE,
                        CAR_BRAND_CODE,
                        CREATOR,
                        MODIFIER)
                        VALUES
                        (@PUR_RETURN_ID, /*PUR_RETURN_ID:专营店销退申请ID  GUID*/
                        @PUR_RETURN_CODE, /*PUR_RETURN_CODE:专营店销退申请单号  专营店编码+销退类型+日期+4位流水号：V2321BU2012030009*/
                        @PUR_RETURN_TYPE, /*PUR_RETURN_TYPE:销退类型*/
                        @RETURN_DLR_ID, /*RETURN_DLR_ID:销退专营店ID*/
                        @PURCHASE_DLR_ID, /*PURCHASE_DLR_ID:采购专营店ID*/
                        @OUT_DLR_ID, /*OUT_DLR_ID:出库专营店ID*/
                        @DELIVER_MODE_CODE, /*DELIVER_MODE_CODE:送货方式*/
                        SYSDATE, /*RETURN_DATE:销退日期*/
                        @RETURN_STATUS, /*RETURN_STATUS:销退状态*/
                        @CAR_RETURN_TYPE, /*CAR_RETURN_TYPE:车损退回类型*/
                        @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                        @USER_ID, /*CREATOR:创建人*/
                        @USER_ID /*MODIFIER:最后更新人员*/)";
            //执行申请单插入操作
            result = SqlQueryParser.Update(strSql, dicData, tran, "PUR_RETURN_ID", "PUR_RETURN_CODE", "RETURN_DLR_ID", "PURCHASE_DLR_ID", "OUT_DLR_ID", "DELIVER_MODE_CODE", "CAR_RETURN_TYPE", "CAR_BRAND_CODE", "USER_ID", "PUR_RETURN_TYPE", "RETURN_STATUS");

            //插入失败则抛出异常
            if (result <= 0)
            {
                // A zero or negative affected-row count counts as failure and aborts before the
                // detail row is written.
                throw new ConcurrencyException(/*更新销退申请单*/);
            }
            //执行销退申请明细单的插入操作
            string strSql2 = @"INSERT INTO T_VE_BU_PUR_RETURN_ORDER_D /*销退申请明细单*/
                (PUR_RETURN_D_ID,
                 PUR_RETURN_ID,
                 PUR_ORDER_D_ID,
                 CAR_ID,
                 VIN,
                 ORG_CAR_CONFIG_ID,
                 CAR_CONFIG_ID,
                 CAR_COLOR_ID,
                 CAR_INCOLOR_ID,
                 OUT_HOUSE_ID,
                 PUR_RETURN_HOUSE_ID,
                 RETURN_AMOUNT,
                 RETURN_QTY,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 RETURN_STATUS)
              VALUES
                (@PUR_RETURN_D_ID, /*PUR_RETURN_D_ID:专营店销退申请明细ID  GUID*/
                 @PUR_RETURN_ID, /*PUR_RETURN_ID:专营店销退申请ID*/
                 @PUR_ORDER_D_ID, /*PUR_ORDER_D_ID:整车采购单明细ID*/
                 @CAR_ID, /*CAR_ID:车籍ID*/
                 @VIN, /*VIN:VIN*/
                 @ORG_CAR_CONFIG_ID, /*ORG_CAR_CONFIG_ID:车型配置网点关系ID*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @CAR_COLOR_ID, /*CAR_COLOR_ID:车身颜色ID*/
                 @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID:内饰颜色ID*/
                 @OUT_HOUSE_ID, /*OUT_HOUSE_ID:出库仓库*/
                 @PUR_RETURN_HOUSE_ID, /*PUR_RETURN_HOUSE_ID:销退仓库*/
                 @RETURN_AMOUNT, /*RETURN_AMOUNT:销退车款*/
                 1, /*RETURN_QTY:销退数量  可重复*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 @RETURN_STATUS /*RETURN_STATUS:销退状态*/)";
            // RETURN_QTY is fixed at 1 in the SQL, so each application carries exactly one
            // vehicle, identified by VIN and PUR_ORDER_D_ID.
            result = SqlQueryParser.Update(strSql2, dicData, tran, "PUR_RETURN_D_ID", "PUR_RETURN_ID", "PUR_ORDER_D_ID", "CAR_ID", "VIN", "ORG_CAR_CONFIG_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "OUT_HOUSE_ID", "PUR_RETURN_HOUSE_ID", "RETURN_AMOUNT", "CAR_BRAND_CODE", "USER_ID", "RETURN_STATUS");

            //插入失败则抛出异常
            if (result <= 0)
            {
                // A header row already exists at this point, so a failure here relies on the
                // caller rolling back the transaction to remove it.
                throw new ConcurrencyException(/*更新销退申请单*/);
            }

            // Success is flagged with "1", and the generated code and ID are returned so the
            // caller can show or reuse the new application.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增采购销退单成功！";
            dicResult["PUR_RETURN_CODE"] = purReturnCode;
            dicResult["PUR_RETURN_ID"] = purReturnID;

            return dicResult;
        }


        /// <summary>
        /// 插入整车销退单(专营店自身使用销退申请表)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddReturnOrderForDlrReturn(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // This dictionary is replaced by the one AddReturnOrder returns, which is what this
            // method ultimately hands back.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            int result = 0;

            //新增申请单
            dicResult = this.AddReturnOrder(tran, dicData);

            //更新销退专营店车库存表
            string sql = @" UPDATE T_MDM_DLR_CAR_STORE CS
                  SET PRE_MOVE_STATE    = MOVE_STATE,
                      MOVE_STATE        = 'PR100',
                      LAST_UPDATED_DATE = SYSDATE,
                      MODIFIER          = @USER_ID,
                      UPDATE_CONTROL_ID = SYS_GUID()
                WHERE CS.VIN = @VIN
                  AND CS.DLR_ID = @RETURN_DLR_ID
                  AND CS.UPDATE_CONTROL_ID = @UPDATE_CONTROL_CAR_STORE_ID";
            // Optimistic locking: the row matches only while its UPDATE_CONTROL_ID still equals
            // the caller's UPDATE_CONTROL_CAR_STORE_ID. SYS_GUID() then rotates that ID, so a
            // stale or reused value matches zero rows and throws. PRE_MOVE_STATE keeps the prior
            // state before MOVE_STATE becomes 'PR100'.
            result = SqlQueryParser.Update(sql, dicData, tran, "USER_ID", "VIN", "RETURN_DLR_ID", "UPDATE_CONTROL_CAR_STORE_ID");

            //更新失败则抛出异常
            if (result <= 0)
            {
                // Both inserts have already run, so this throw depends on the caller rolling back
                // the whole transaction.
                throw new ConcurrencyException();
            }

            //更新采购专营店车库存表
            sql = @" UPDATE T_VE_DLR_CAR_STORE CS
                  SET PRE_MOVE_STATE    = MOVE_STATE,
                      MOVE_STATE        = 'PR100',
                      LAST_UPDATED_DATE = SYSDATE,
                      MODIFIER          = @USER_ID,
                      UPDATE_CONTROL_ID = SYS_GUID()
                WHERE CS.VIN = @VIN
                  AND CS.DLR_ID = @PURCHASE_DLR_ID
                  AND CS.UPDATE_CONTROL_ID = @VE_STORE_UPDATE_CONTROL_ID";
            // Same state change on the second store table, matched on the purchasing dealer and
            // guarded by its own control key, VE_STORE_UPDATE_CONTROL_ID; T_MDM_DLR_CAR_STORE is
            // matched on the returning dealer instead.
            result = SqlQueryParser.Update(sql, dicData, tran, "USER_ID", "VIN", "PURCHASE_DLR_ID", "VE_STORE_UPDATE_CONTROL_ID");

            //更新失败则抛出异常
            if (result <= 0)
            {
                // Reached only after the application rows and the first stock row have been
                // written, so everything before it rolls back only if the caller rolls back the
                // transaction.
                throw new ConcurrencyException();
            }

            // Returns AddReturnOrder's result unchanged; the two stock updates add nothing to it.
            return dicResult;
        }
    }
}
