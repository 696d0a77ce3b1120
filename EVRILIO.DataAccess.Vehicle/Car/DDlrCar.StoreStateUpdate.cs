/*
 * Holds the stock-table write operations of the dealer car data class: licence back-fill, the
 * letter-of-credit flag, delivery, out-of-store, car allocation, returns and special price, plus
 * two reads. Most writes check the required dictionary keys, add fixed state values, and run a
 * configured SQL statement named by SQLPATH plus a path through DBHelper.UpdateDataInfo on the
 * caller's DbTransaction. Each write must report exactly one affected row, or a
 * ConcurrencyException is thrown; UPDATE_CONTROL_ID is the stamp the documentation calls the
 * optimistic lock. Many public methods are thin wrappers that set MOVE_STATE and delegate to a
 * shared private update. Several add keys to the caller's own dictionary with Add, so the same
 * dictionary cannot be reused for a second call that adds the same key.
 */
#region 引用
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Data.Common;
#endregion
namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 专营店车辆信息数据访问类
    /// </summary>
    public partial class DDlrCar
    {
        /// <summary>
        /// 车务回填车籍信息
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 		LICENSE_ADDR 车辆登记地点
        /// 		LICENSE_DATE 车辆登记日期
        /// 		CAR_LICENSE 车辆证件类型
        /// 		CAR_LICENSE_NO 车辆证件号
        /// 		CAR_LICENSE_FIRSTSECT 默牌首段
        /// 		CAR_ID 车辆编号
        /// 		USER_ID 当前用户
        /// 		UPDATE_CONTROL_ID 最后修改时间戳
        /// 		UPDATE_CONTROL_ID_SALE 最后修改时间戳(用于检查更新是否成功，客户车辆的最后修改时间戳)</param>
        public void UpdateDlrCarLicenseByBusiness(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Checks run in a fixed order and the first failure throws. A dictionary missing both
            // LICENSE_ADDR and CAR_ID therefore reports only LICENSE_ADDR. A key that is present
            // but null or empty counts as missing.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParameter.ContainsKey("LICENSE_ADDR") || string.IsNullOrEmpty(dicParameter["LICENSE_ADDR"]))
            {
                throw new DataAccessException("参数#LICENSE_ADDR#不能为空");
            }
            if (!dicParameter.ContainsKey("LICENSE_DATE") || string.IsNullOrEmpty(dicParameter["LICENSE_DATE"]))
            {
                throw new DataAccessException("参数#LICENSE_DATE#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_LICENSE") || string.IsNullOrEmpty(dicParameter["CAR_LICENSE"]))
            {
                throw new DataAccessException("参数#CAR_LICENSE#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_LICENSE_NO") || string.IsNullOrEmpty(dicParameter["CAR_LICENSE_NO"]))
            {
                throw new DataAccessException("参数#CAR_LICENSE_NO#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_LICENSE_FIRSTSECT") || string.IsNullOrEmpty(dicParameter["CAR_LICENSE_FIRSTSECT"]))
            {
                throw new DataAccessException("参数#CAR_LICENSE_FIRSTSECT#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            // The stock update below uses the caller's UPDATE_CONTROL_ID. The customer-car stamp
            // UPDATE_CONTROL_ID_SALE is not checked up front and is read only inside the branch
            // taken when the customer car is found.
            IDictionary<string, string> tmpDic = ObjectExtentions.DicConstruct(dicParameter);
            //查询客户车辆数据，更新客户车辆的上牌信息
            tmpDic.Add("CAR_ID", dicParameter["CAR_ID"]);
            // Looks up the customer car for this CAR_ID on the same transaction. Only whether any
            // row comes back matters; no column of the result is read.
            DataTable dt = DBHelper.QueryDataFromConfig(SQLPATH + "销售车表/单独查询销售车数据", tmpDic, tran);
            // A null table, null rows or zero rows all mean no customer car exists. In that case
            // only the stock record is updated, and UPDATE_CONTROL_ID_SALE is never read.
            if (dt != null && dt.Rows != null && dt.Rows.Count != 0)
            {
                // The customer-car update is checked against UPDATE_CONTROL_ID_SALE, because the
                // documentation gives the two tables separate stamps. Building it in tmpDic leaves
                // the caller's UPDATE_CONTROL_ID intact for the stock update that follows.
                tmpDic.Add("UPDATE_CONTROL_ID", dicParameter["UPDATE_CONTROL_ID_SALE"]);
                tmpDic.Add("USER_ID", dicParameter["USER_ID"]);
                // Copies the five licence fields that were validated above. The customer car is
                // updated before the stock record, and each update must affect exactly one row.
                // The stock update then receives the caller's whole dictionary, with its own
                // UPDATE_CONTROL_ID.
                foreach (string key in new[] { "LICENSE_ADDR", "LICENSE_DATE", "CAR_LICENSE", "CAR_LICENSE_NO", "CAR_LICENSE_FIRSTSECT" })
                    tmpDic.Add(key, dicParameter[key]);
                //更新客户车辆的上牌信息
                if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "销售车表/更新销售车上牌信息", tmpDic, tran)))
                    throw new ConcurrencyException("该车辆数据已经被修改");
            }
            //更新库存上牌信息
            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "车务回填更新车籍", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 更新专营店车辆表
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典</param>
        public void UpdateDlrCar(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }

        /// <summary>
        /// 选择是信用证车辆
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			DFDLC_FLAG 信用证标示
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        public void UpdateDlrCarStoreDLC(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Uses the same key-by-key checks as the other writes. No range check is made on
            // DFDLC_FLAG; it is passed through as given.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParameter.ContainsKey("DFDLC_FLAG") || string.IsNullOrEmpty(dicParameter["DFDLC_FLAG"]))
            {
                throw new DataAccessException("参数#DFDLC_FLAG#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            // After this check, DF_MOVE_FLAG is added to the caller's dictionary with Add, so a
            // caller that already supplied that key gets an exception. The update must then change
            // exactly one row.
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            //标志是否车辆移交的参数
            dicParameter.Add("DF_MOVE_FLAG", "1");
            //选择是否是信用证
            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "更新车籍选择东风信用证信息", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 车辆移交
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			CAR_SALE_ID 客户车辆编号1
        /// 			OWNER_CODE 客户编码
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID_STORE 库存表乐观锁
        /// 			UPDATE_CONTROL_ID_SALE  客户车表乐观锁
        /// 			HANDOVER_PERSON 移交人
        /// 			HANDOVER_DATE 移交日期
        /// 			VEH_HI_TYPE 交车方式
        /// 			VEH_CON_ID SVR 编号</param>
        public void UpdateDlrCarForDelivery(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            //-----------------------------------客户车业务--ADD-SALE-------------------------------------
            AddDlrCarSale(tran, dicParameter);
            //-------------------------------------库存业务--UPDATE-CAR-STORE-----------------------------
            IDictionary<string, string> tmpDic = ObjectExtentions.DicConstruct(dicParameter);

            // The stock update gets its own dictionary so that UPDATE_CONTROL_ID can carry the
            // stock stamp UPDATE_CONTROL_ID_STORE. The caller's dictionary was already used for
            // the customer-car insert.
            tmpDic.Add("CAR_ID", dicParameter["CAR_ID"]);
            tmpDic.Add("USER_ID", dicParameter["USER_ID"]);
            tmpDic.Add("UPDATE_CONTROL_ID", dicParameter["UPDATE_CONTROL_ID_STORE"]);
            // Runs after the customer-car insert on the same transaction. If the stock update's
            // row count is wrong, the exception is thrown after the insert has run, and this
            // method does not undo it; that is left to whoever owns tran.
            UpdateDlrCarStoreForDelivery(tran, tmpDic);
        }

        /// <summary>
        /// 增加客户车业务中的客户车辆的车辆信息。
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			CAR_SALE_ID 客户车辆编号
        /// 			OWNER_CODE 客户编码
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			HANDOVER_PERSON 移交人
        /// 			HANDOVER_DATE 移交日期
        /// 			VEH_HI_TYPE 交车方式
        /// 			VEH_CON_ID SVR 编号</param>
        private void AddDlrCarSale(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Only the transaction is checked here. The other documented fields go to the insert
            // statement exactly as supplied.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            // CAR_SALE_ID is always a fresh GUID from StringHelper, added with Add. The caller
            // must therefore not pass its own CAR_SALE_ID, or Add throws. After the call, the
            // caller's dictionary holds the generated id.
            string tmp_id = StringHelper.GetGUID();
            dicParameter.Add("CAR_SALE_ID", tmp_id);

            // The insert also goes through UpdateDataInfo and must report one row. Any other count
            // is thrown as a ConcurrencyException, the same as for the updates.
            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "销售车表/新增销售车数据", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 根据CAR_ID更新专营店车辆库存表中的信息.为交车更新库存信息
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        private void UpdateDlrCarStoreForDelivery(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Validates the three keys the stock update needs. MOVE_STATE is then set with the
            // indexer, so any caller value is overwritten with SM000 rather than causing an error.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            //-------新增参数-------
            dicParameter["MOVE_STATE"] = "SM000";

            //更新库存表中的流转状态和前置状态.
            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "更新库存表/只更新流转状态和前置状态", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 销售出库。修改专营店车辆库存中的车辆信息
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParameter"></param>
        public void UpdateDlrCarForOutSales(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            //---- 销售出库修改车辆库存信息
            dicParameter["MOVE_STATE"] = "SM062";
            // Sets MOVE_STATE with the indexer, overwriting any caller value. The out-of-store
            // update is shared with the transfer, transfer-delivery, sales-out and pause wrappers;
            // only the state code differs between them.
            UpdateDlrCarStoreForOutStore(tran, dicParameter);
        }

        /// <summary>
        /// 更新支持出库的车辆信息。
        /// </summary>
        /// <param name="tran">数据库事务对象</param>
        /// <param name="dicParameter">参数字典
        /// MOVE_STATE   车辆流转状态
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        private void UpdateDlrCarStoreForOutStore(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // MOVE_STATE is not checked here, because each wrapper sets it just before calling.
            // CAR_ID, USER_ID and UPDATE_CONTROL_ID are required, and the dictionary goes to the
            // statement as it is.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }

            // Any affected-row count other than one becomes a ConcurrencyException.
            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "更新库存表/出库修改车辆库存信息", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 调拨之后出库
        /// </summary>
        /// <param name="tran">数据库事务对象</param>
        /// <param name="dicParameter">参数字典</param>
        public void UpdateDlrCarForTransferOutSales(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            //---- 销售出库修改车辆库存信息
            dicParameter["MOVE_STATE"] = "SM062";
            // Uses the same state code, SM062, as ordinary sales out-store. At this layer the
            // transfer case differs only in its name.
            UpdateDlrCarStoreForOutStore(tran, dicParameter);
        }

        /// <summary>
        /// 【专营店-销售管理】调拨之后交车
        /// 更新支持交车的车辆信息。
        /// </summary>
        /// <param name="tran">数据库事务对象</param>
        /// <param name="dicParameter">参数字典
        /// MOVE_STATE   车辆流转状态
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        public void UpdateDlrCarForTransferDelivery(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Delivery after a transfer does not use the SM000 delivery path. It writes SM062
            // through the out-store statement, the same as the two out-sales methods.
            dicParameter["MOVE_STATE"] = "SM062";
            UpdateDlrCarStoreForOutStore(tran, dicParameter);
        }

        /// <summary>
        /// 配车申请修改库存表的流转状态
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 	MOVE_STATE 车辆流转状态
        /// 	UPDATE_CONTROL_ID 乐观锁控制符
        /// 	CAR_ID 车辆编号
        /// 	USER_ID 操作员</param>
        public void UpdateDlrCarForSalesAssign(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Runs up to two steps in order: first free the old car when OLD_CAR_ID is set, then
            // assign CAR_ID when it is set. If neither key is present, nothing is written and no
            // error is raised. tran is only checked inside the steps.
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            //取消配车操作
            if (dicParameter.ContainsKey("OLD_CAR_ID") && !string.IsNullOrEmpty(dicParameter["OLD_CAR_ID"]))
            {
                // A separate dictionary lets the freeing step use OLD_CAR_ID as its CAR_ID without
                // disturbing the CAR_ID meant for the assignment.
                IDictionary<string, string> tmpDic = ObjectExtentions.DicConstruct(dicParameter);
                tmpDic.Add("CAR_ID", dicParameter["OLD_CAR_ID"]);
                tmpDic.Add("USER_ID", dicParameter["USER_ID"]);
                tmpDic.Add("UPDATE_CONTROL_ID", dicParameter["UPDATE_CONTROL_ID"]);
                // FreeAssign returns the GUID it sent as the new stamp, and that GUID replaces
                // UPDATE_CONTROL_ID in the caller's dictionary. DoAssign below then sends this new
                // value, and the caller can read it back afterwards even when no assignment
                // follows. Example: stamp S comes in, the free step generates GUID G, and G is
                // what the assignment sends.
                dicParameter["UPDATE_CONTROL_ID"] = FreeAssign(tran, tmpDic);

            }
            //配车操作
            if (dicParameter.ContainsKey("CAR_ID") && !string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                // OLD_CAR_ID is removed so it is not passed to the assign statement. Remove does
                // nothing when the key is absent.
                dicParameter.Remove("OLD_CAR_ID");
                DoAssign(tran, dicParameter);
            }
        }

        /// <summary>
        /// 取消配车
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParameter">参数字典
        /// CAR_ID 车辆编号
        /// USER_ID操作员
        /// UPDATE_CONTROL_ID乐观锁</param>
        /// <returns>新的UPDATE_CONTROL_ID</returns>
        protected internal string FreeAssign(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Requires CAR_ID, USER_ID and UPDATE_CONTROL_ID. The old stamp stays in
            // UPDATE_CONTROL_ID, while its replacement travels as NEW_UPDATE_CONTROL_ID.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }

            // The new stamp is a GUID generated here, so it can be returned to the caller. Both
            // added keys use Add, so the dictionary must not already hold them; a second call with
            // the same dictionary throws.
            string timestamp = StringHelper.GetGUID();
            dicParameter.Add("NEW_UPDATE_CONTROL_ID", timestamp);
            dicParameter.Add("ASSIGN_STATE", "0"); //取消配车

            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "更新库存表/解除配车", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");

            // Reached only after exactly one row was updated. On failure the exception is thrown
            // instead, and no stamp is returned.
            return timestamp;
        }

        /// <summary>
        /// 配车
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParameter">参数字典
        /// string CAR_ID;更新库存表中专营店车辆信息用
        /// string ASSIGN_STATE;进行配车用
        /// string ASSIGN_ORDER_CODE;配车用的配车申请单编号
        /// string USER_ID;操作员
        /// string UPDATE_CONTROL_ID;原乐观锁</param>
        private void DoAssign(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // ASSIGN_STATE and ASSIGN_ORDER_CODE are required and must come from the caller. The
            // pre-assign wrapper must therefore supply them as well, whatever else its
            // documentation lists.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("ASSIGN_STATE") || string.IsNullOrEmpty(dicParameter["ASSIGN_STATE"]))
            {
                throw new DataAccessException("参数#ASSIGN_STATE#不能为空");
            }
            if (!dicParameter.ContainsKey("ASSIGN_ORDER_CODE") || string.IsNullOrEmpty(dicParameter["ASSIGN_ORDER_CODE"]))
            {
                throw new DataAccessException("参数#ASSIGN_ORDER_CODE#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            // OLD_ASSIGN_STATE is always 0, the same value FreeAssign sends as ASSIGN_STATE. It is
            // added with Add, so it must not already be in the dictionary.
            dicParameter.Add("OLD_ASSIGN_STATE", "0");

            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "更新库存表/进行配车", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 预先配车
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			CAR_ID 车辆编号
        /// 			ASSIGN_CODE 配车申请单编号
        /// 			ASSIGN_DATE 配车日期
        /// 			ASSIGN_PERSON 配车人
        /// 			ASSIGN_FLAG 配车标志(手工:5050000001 自动:5050000002)
        /// 			ASSIGN_PRO_FLAG 配车价格标志(有上限:5040000001 无上限:5040000002)
        /// 			DLR_CODE 专营店编码
        /// 			IS_ASSIGN 是否配车 是=1；否=2
        /// 			UPDATE_CONTROL_ID 最后修改时间戳
        /// 			USER_ID 用户ID
        /// 		    </param>
        public void UpdateDlrCarStoreForPreAssign(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Pure delegation: pre-assignment has the same checks, the same OLD_ASSIGN_STATE of 0
            // and the same statement as the assign step of UpdateDlrCarForSalesAssign, without the
            // freeing step.
            DoAssign(tran, dicParameter);
        }

        /// <summary>
        /// 更新库存表中车辆的认证状态、前置状态
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParameter">参数字典
        /// string CAR_ID;车辆的ID
        /// string USER_ID;操作人的ID
        /// string UPDATE_CONTROL_ID;车辆表的乐观锁
        /// SU325订单取消
        /// </param>
        public void UpdateDlrCarStoreForReturnApply(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Writes MOVE_STATE PR100 through the same statement the delivery path uses with
            // SM000. Unlike that path, the state is added with Add, so a caller-supplied
            // MOVE_STATE makes the call throw instead of being overwritten.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            dicParameter.Add("MOVE_STATE", "PR100"); //流转状态为反审核中 
            //流转状态为反审中上限车辆的前置状态为空。
            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "更新库存表/只更新流转状态和前置状态", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// DLR销退审核驳回
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        public void UpdateDlrCarStoreByBusinessReject(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Business rejection and finance rejection share one private update, and both end with
            // MOVE_STATE PR100.
            this.UpdateDlrCarStoreByRejectReturnApply(tran, dicParameter);
        }

        /// <summary>
        /// 因DLR销退审核驳回导致的更新车籍
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        private void UpdateDlrCarStoreByRejectReturnApply(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Same checks and the same PR100 state as the return-apply update, but a different
            // configured statement. MOVE_STATE is added with Add, so it must not already be
            // present.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }

            dicParameter.Add("MOVE_STATE", "PR100");//流转状态为反审核中 
            //更新专营店车辆库存表中车辆的状态，设置新的乐观锁和操作人
            if (!(1 == DBHelper.UpdateDataInfo(SQLPATH + "更新库存表/DLR销退审核驳回更新车籍", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 批售审批——审批驳回
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        public void UpdateDlrCarStoreByFinanceReject(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Has exactly the same effect as UpdateDlrCarStoreByBusinessReject.
            this.UpdateDlrCarStoreByRejectReturnApply(tran, dicParameter);
        }

        /// <summary>
        /// 更新支持出库的车辆信息。
        /// </summary>
        /// <param name="tran">数据库事务对象</param>
        /// <param name="dicParameter">参数字典
        /// MOVE_STATE   车辆流转状态
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        public void UpdateDlrCarForSalesOutStore(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // PR800 goes through the same out-store statement as SM062. MOVE_STATE is the only
            // value this wrapper contributes.
            dicParameter["MOVE_STATE"] = "PR800";
            UpdateDlrCarStoreForOutStore(tran, dicParameter);
        }

        /// <summary>
        /// 暂停出库
        /// </summary>
        /// <param name="tran">数据库事务对象</param>
        /// <param name="dicParameter">参数字典
        /// MOVE_STATE   车辆流转状态
        /// 			CAR_ID 车辆编号
        /// 			USER_ID 当前用户
        /// 			UPDATE_CONTROL_ID 最后修改时间戳</param>
        public void UpdateDlrCarStoreForBreakOutStore(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Pausing out-store differs from the PR800 out-store update only in its state code,
            // PR801.
            dicParameter["MOVE_STATE"] = "PR801";
            UpdateDlrCarStoreForOutStore(tran, dicParameter);
        }

        /// <summary>
        /// 厂端更新特价标志后通知车端重新查询车辆信息
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">参数字典 
        /// DLR_CODE 是专营店编码
        /// </param>
        public DataTable QueryDlrCarForPriceManage(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Only the transaction is checked. dicParameter is used as given, with DLR_CODE per
            // the documentation, and two fixed keys are added to it with Add.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            dicParameter.Add("MOVE_STATE", "DS001");
            // ASSIGN_STATE_LIST holds a ready-made list of three quoted values in one string, not
            // a single value. It is passed together with MOVE_STATE DS001. Calling twice with the
            // same dictionary throws on the duplicate keys.
            dicParameter.Add("ASSIGN_STATE_LIST", "'0','1','2'");
            return DBHelper.QueryDataFromConfig(SQLPATH + "查询专营店所有自由库存车辆", dicParameter, tran);
        }

        /// <summary>
        /// 更新特价标志
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParameter">参数字典
        /// string IS_SPECITAL_PRICE;特价标志
        /// string SPECITAL_PRICE;特价价格
        /// string CAR_ID;车辆编号
        /// string UPDATE_CONTROL_ID;
        /// string USER_ID;            
        /// </param>
        public void UpdateDlrCarForSpecitalPrice(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("IS_SPECITAL_PRICE") || string.IsNullOrEmpty(dicParameter["IS_SPECITAL_PRICE"]))
            {
                throw new DataAccessException("参数#IS_SPECITAL_PRICE#不能为空");
            }
            if (!dicParameter.ContainsKey("SPECITAL_PRICE") || string.IsNullOrEmpty(dicParameter["SPECITAL_PRICE"]))
            {
                throw new DataAccessException("参数#SPECITAL_PRICE#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            // Beyond being present, the flag and the price must agree. Flag 0 needs the exact text
            // 0, so 0.0 or 00 is rejected. Flag 1 needs text that double.TryParse reads, in the
            // current culture, as a number greater than zero. Any other flag is rejected,
            // including 1 with spaces, because Equals compares ordinally and is case-sensitive.
            if (dicParameter["IS_SPECITAL_PRICE"].Equals("0"))
            {
                if (!dicParameter["SPECITAL_PRICE"].Equals("0"))
                    throw new DataAccessException("参数IS_SPECITAL_PRICE为0时，#SPECITAL_PRICE#必须为0");
            }
            else if (dicParameter["IS_SPECITAL_PRICE"].Equals("1"))
            {
                double tmpDouble = -1;
                if (!double.TryParse(dicParameter["SPECITAL_PRICE"], out tmpDouble))
                    throw new DataAccessException("参数SPECITAL_PRICE必须为数字");
                // Only positivity is tested: 199 and 12.5 both pass, while 0 and -3 fail.
                if (tmpDouble <= 0)
                    throw new DataAccessException("参数SPECITAL_PRICE必须为整数");
            }
            else
                throw new DataAccessException("参数#IS_SPECITAL_PRICE#出现异常值");

            // Reached only after the flag and price pair has passed the checks above. The
            // single-row rule applies as for the other updates.
            if (!(1 == DBHelper.UpdateDataInfo(this.SQLPATH + "更新库存表/更新专营店车辆的特价信息", dicParameter, tran)))
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 查询专营店车辆库存表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">参数字典
        /// CAR_ID 车辆编号
        /// VIN 车辆底盘号
        /// UPDATE_CONTROL_ID 最后修改
        /// CAR_STOCK_HOUSE_ID 车间ID
        /// CAR_STOCK_AREA_ID 库位ID
        /// CAR_STOCK_PLACE_ID 车位ID
        /// DLR_CODE 专营店编码
        /// </param>
        /// <returns></returns>
        protected internal DataTable QueryDlrCarStoreOnly(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Builds the statement with SqlQueryParser: a fixed select of stock columns limited to
            // enabled rows, then one AND clause for each filter that is present and non-empty.
            // With no filters, every enabled row is returned.
            SqlQueryParser queryFct = new SqlQueryParser();
            // DECODE is Oracle syntax and turns IS_ENABLE into a display name: 启用 for 1 and 停用
            // otherwise. Because the WHERE clause keeps only IS_ENABLE = '1', every returned row
            // shows 启用.
            queryFct.Sql(@"SELECT 	 
                  A.VIN,	/*VIN码*/
	                A.PDI_LIMIT,	
	                A.DISCARD_TYPE,
	                A.DISCARD_DATE,	
	                A.DISCARD_SET,	
	                A.DISCARD_DESC,	
	                A.OVER_STORE_LIMIT,	
	                A.LOGISTICS_LIMIT,	
	                A.SHIFT_OUT_STOCK_LIMIT,	
	                A.LEASE_LIMIT,	
	                A.DLR_CODE,	
	                A.IS_ENABLE,	
	                DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	
	                A.UPDATE_CONTROL_ID,	
	                A.CAR_ID,	
	                A.CAR_STORE_ID,	
	                A.DLR_ID,	
	                A.CAR_STOCK_HOUSE_ID,	
	                A.CAR_STOCK_AREA_ID,	
	                A.CAR_STOCK_PLACE_ID,	
	                A.MOVE_STATE,	
	                A.PRE_MOVE_STATE,	
	                A.OFFLINE_PER_DATE,	
	                A.VLS_OFFLINE_DATE,	
	                A.DFDLC_FLAG,	
	                A.DF_MOVE_FLAG,	
	                A.HOST_QUALITY_STATE,	
	                A.HOST_LIMIT_STATE,	
	                A.HOST_LIMITR_EASON_ID,	
	                A.IF_ONLINE,	
	                A.FIRST_PRE_INSTOCK_DATE,	
	                A.LAST_PRE_INSTOCK_DATE,	
	                A.ASSING_CODE,	
	                A.ASSIGN_DATE,	
	                A.ASSING_PERSON,	
	                A.ASSIGN_FLAG,	
	                A.ASSIGN_PRO_FLAG,	
	                A.OUT_COMFIRM_DATE,	
	                A.FIRST_IN_HOSTSTOCK_DATE,	
	                A.LAST_IN_HOSTSTOCK_DATE,	
	                A.FIRST_OUT_HOSTSTOCK_DATE,	
	                A.LAST_OUT_HOSTSTOCK_DATE,	
	                A.FIRST_IN_DLRSTOCK_DATE,	
	                A.LAST_IN_DLRSTOCK_DATE,	
	                A.FIRST_OUT_DLRSTOCK_DATE,	
	                A.LAST_OUT_DLRSTOCK_DATE,	
	                A.ASSIGN_STATE,	
	                A.ASSIGN_ORDER_CODE,	
	                A.IS_SPECITAL_PRICE,	
	                A.SPECITAL_PRICE,	
	                A.WITH_TAX_COST,	
	                A.TAX_RATE,	
	                A.NO_TAX_COST,	
	                A.DLR_LIMIT_STATE,	
	                A.DLR_LIMIT_DESC,	
	                A.FI_STATE,	
	                A.DLR_QUALITY_STATE,	
	                A.REMARK	
                FROM  T_MDM_DLR_CAR_STORE A 	
                WHERE A.IS_ENABLE='1' ");

            #region 条件
            // Each filter adds an exact-match clause whose @ placeholder has the same name as its
            // dictionary key, typed NVarChar, and dicParameter is handed to Query at the end.
            // Filters combine with AND, so a CAR_ID with a VIN that belongs to another car returns
            // no rows.
            if (dicParameter.ContainsKey("CAR_ID") && !string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                queryFct.Sql("CAR_ID", @"     AND A.CAR_ID=@CAR_ID ", DbDataType.NVarChar);
            }
            if (dicParameter.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParameter["VIN"]))
            {
                queryFct.Sql("VIN", @"     AND A.VIN=@VIN", DbDataType.NVarChar);
            }
            // Filtering by UPDATE_CONTROL_ID lets a caller test whether the stamp it holds still
            // matches. An empty result means no enabled row has that stamp together with the other
            // filters.
            if (dicParameter.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                queryFct.Sql("UPDATE_CONTROL_ID", @"     AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.NVarChar);
            }
            if (dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                queryFct.Sql("CAR_STOCK_HOUSE_ID", @"     AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID          ", DbDataType.NVarChar);
            }
            if (dicParameter.ContainsKey("CAR_STOCK_AREA_ID") && !string.IsNullOrEmpty(dicParameter["CAR_STOCK_AREA_ID"]))
            {
                queryFct.Sql("CAR_STOCK_AREA_ID", @"     AND A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID        ", DbDataType.NVarChar);
            }
            if (dicParameter.ContainsKey("CAR_STOCK_PLACE_ID") && !string.IsNullOrEmpty(dicParameter["CAR_STOCK_PLACE_ID"]))
            {
                queryFct.Sql("CAR_STOCK_PLACE_ID", @"     AND A.CAR_STOCK_PLACE_ID=@CAR_STOCK_PLACE_ID         ", DbDataType.NVarChar);
            }
            #endregion

            return queryFct.Query(dicParameter);
        }
    }
}
