/*
 * Reads and writes vehicle transfer orders between two dealers. Each order has one header row in
 * T_VE_BU_TRANSFER_ORDER, detail rows keyed by the header ID, a sale order created for the
 * out-dealer, and monthly quota counters in T_VE_DB_ALLOTMAXTAGETINFO. The write methods take the
 * caller's DbTransaction and reject bad input by throwing DataAccessException. They treat a zero
 * row count as ConcurrencyException, so the caller must roll back on any exception. Status moves
 * through 10, 20, 30, 40, 50, 70 and 80, with exits to Z, R, 60 and C, and each step checks the
 * STATUS the caller passes. Most header updates match on UPDATE_CONTROL_ID and replace it with
 * SYS_GUID(), so callers must pass the token from their latest read. The read methods build SQL
 * from text fragments with SqlQueryParser, and several of them paste comma lists in as quoted
 * literals through ToQuotedList and ToQuotedInCondition.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Vehicle.Car;
using System.Data.SqlClient;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// This is the data access for transfer orders. Headers live in T_VE_BU_TRANSFER_ORDER and
    /// lines in T_VE_BU_TRANSFER_ORDER_D. The write methods expect the caller's transaction and
    /// throw instead of returning failures.
    /// </summary>
    public class DTransferOrder
    {
        #region 私有变量
        /// <summary>
        /// This is the configuration path prefix for queries loaded by name, as
        /// QueryTransferSaleOrder does.
        /// </summary>
        private string strPath = "CYVATRA/整车管理/单据/调拨单/";
        #endregion
        #region 写操作
        /// <summary>
        /// 调入申请单主表新增
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> AddTransferOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The returned map holds the success flag, the user message, and the new header ID and
            // code. AddTransferOrderDetail needs that ID and code later.
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            // dic is the dictionary that the insert binds from. DicConstruct builds it from the
            // input, and each bound key is then set on it explicitly below.
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            //判断调入商是否为空

            if (!(dicParam.ContainsKey("DLR_IN_ID")) || string.IsNullOrEmpty(dicParam["DLR_IN_ID"]))
            {
                // Each required key is checked both for absence and for empty text. Without these
                // checks, a missing key would surface later as KeyNotFoundException when it is
                // read for dic.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrder,调入专营店不能为空！");
            }
            // The out-dealer is required just like the in-dealer. Nothing here compares the two
            // IDs, so an order whose two dealers are the same is accepted at this layer.
            if (!(dicParam.ContainsKey("DLR_OUT_ID")) || string.IsNullOrEmpty(dicParam["DLR_OUT_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrder,调出专营店不能为空！");
            }
            // QTY is only tested for presence and non-empty text. It is never parsed here, so the
            // value reaches the insert exactly as the caller gave it.
            if (!(dicParam.ContainsKey("QTY")) || string.IsNullOrEmpty(dicParam["QTY"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrder,调拨数量不能为空！");
            }
            // USER_ID feeds three columns: the applicant (through APPLY_ID), the creator and the
            // modifier.
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrder,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;
            // The header key is a fresh GUID from StringHelper. The detail lines refer to this
            // value as TRANSFER_ORDER_ID.
            string t_transferGUID = StringHelper.GetGUID();//调出申请单ID新取GUID作为调拨
            //调出申请单号生成
            dicParam["DLR_ID"] = dicParam["DLR_IN_ID"];
            // DLR_ID (set just above) and FORM_TYPE_ID are written into the caller's dicParam,
            // which is the dictionary passed to GetOrderCode next. AddSaleOrder sets the same two
            // keys before its own GetOrderCode call. The numbering therefore runs under the
            // in-dealer and the in-request form type. The caller's dictionary still holds both
            // keys after this method returns.
            dicParam["FORM_TYPE_ID"] = OrderCodeType.汽车调入申请单;
            // The code comes from the same transaction, so a rollback here also covers the
            // numbering call made through tran.
            string t_transferCode = DBHelper.GetOrderCode(tran, dicParam);
            // The generated ID and code go into dic because the insert binds from dic, not from
            // dicParam.
            dic["TRANSFER_ORDER_ID"] = t_transferGUID;
            dic["TRANSFER_ORDER_CODE"] = t_transferCode;
            // Every new order starts at 10. Later steps require this value.
            dic["STATUS"] = "10";

            // The input key names are mapped to the parameter names used by the insert. DLR_IN_ID
            // becomes TRANSFER_IN_DLR_ID and DLR_OUT_ID becomes TRANSFER_OUT_DLR_ID.
            dic["QTY"] = dicParam["QTY"] ;
            dic["TRANSFER_IN_DLR_ID"] = dicParam["DLR_IN_ID"];
            dic["TRANSFER_OUT_DLR_ID"] = dicParam["DLR_OUT_ID"];
            // APPLY_ID is bound to the APPLY_EMP_ID column, so the applicant stored is the user
            // ID, not an employee ID.
            dic["APPLY_ID"] = dicParam["USER_ID"];
            dic["USER_ID"] = dicParam["USER_ID"];

            //插入SQL语句，调拨主表
            strSql = @"INSERT INTO T_VE_BU_TRANSFER_ORDER 
                            (TRANSFER_ORDER_ID,
                             TRANSFER_ORDER_CODE,
                             STATUS,
                             TRANSFER_IN_DLR_ID,
                             TRANSFER_OUT_DLR_ID,
                             QTY,
                             APPLY_EMP_ID,
                             APPLY_DATE,
                             CREATOR,
                             MODIFIER)
                          VALUES
                            (@TRANSFER_ORDER_ID, /*TRANSFER_ORDER_ID:调拔申请单ID*/
                             @TRANSFER_ORDER_CODE, /*TRANSFER_ORDER_CODE:调拔申请单号*/
                             @STATUS, /*STATUS:状态*/
                             @TRANSFER_IN_DLR_ID, /*TRANSFER_IN_DLR_ID:调入专营店ID*/
                             @TRANSFER_OUT_DLR_ID, /*TRANSFER_OUT_DLR_ID:调出专营店ID*/
                             @QTY, /*QTY:调拨数量*/
                             @APPLY_ID, /*APPLY_ID:申请人*/
                             SYSDATE, /*APPLY_DATE:申请时间*/
                             @USER_ID, /*CREATOR:创建人*/
                             @USER_ID /*MODIFIER:最后更新人员*/)";
            // Only the listed keys are bound as parameters. Keys in dic outside this list are not
            // passed to the statement.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "TRANSFER_ORDER_ID", "TRANSFER_ORDER_CODE", "STATUS", "TRANSFER_IN_DLR_ID", "TRANSFER_OUT_DLR_ID", "QTY", "APPLY_ID", "USER_ID" });

            // An insert that affects no row is reported as a concurrency failure, the same as the
            // updates.
            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            // The success flag "1" and the user message use the MessageType keys, the same way as
            // the status-changing methods in this class.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "新增调拨单主单成功！";
            // The caller needs ORDER_ID and ORDER_CODE to add detail lines with
            // AddTransferOrderDetail.
            resultDic["ORDER_ID"] = t_transferGUID;
            resultDic["ORDER_CODE"] = t_transferCode;

            // The order is not committed here. It becomes durable only when the caller commits
            // tran.
            return resultDic;
        }
        /// <summary>
        /// 调入申请单明细表新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddTransferOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            // DicConstruct supplies the base dictionary. Every value the insert needs is then
            // assigned explicitly, so the bound values come from the lines below.
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);
            // The header ID must come from an earlier AddTransferOrder call. This method does not
            // read the header table to confirm that the header exists.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrderDetail,调拨单主单ID不能为空！");
            }
            // The four car IDs and the brand code are required. TRANSFER_PRICE is not part of this
            // list of checks.
            if (!(dicParam.ContainsKey("CAR_SERIES_ID")) || string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrderDetail,车系ID不能为空！");
            }
            if (!(dicParam.ContainsKey("CAR_CONFIG_ID")) || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrderDetail,车型配置ID不能为空！");
            }
            if (!(dicParam.ContainsKey("CAR_INCOLOR_ID")) || string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrderDetail,内饰颜色ID不能为空！");
            }
            if (!(dicParam.ContainsKey("CAR_COLOR_ID")) || string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrderDetail,车身颜色ID不能为空！");
            }
            if (!(dicParam.ContainsKey("CAR_BRAND_CODE")) || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrderDetail,品牌编码不能为空！");
            }
            // USER_ID is used as both creator and modifier of the new line.
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.AddTransferOrderDetail,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;
            // Each line gets its own GUID. That GUID is returned to the caller under ORDER_ID.
            string t_dGuid = StringHelper.GetGUID();//调出申请单明细ID新取GUID作为调拨

            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            // TRANSFER_ORDER_CODE is not validated above. A missing key throws
            // KeyNotFoundException rather than DataAccessException.
            dic["TRANSFER_ORDER_CODE"] = dicParam["TRANSFER_ORDER_CODE"];
            dic["TRANSFER_ORDER_D_ID"] = t_dGuid;
            // These keys were checked as non-empty above, so ToString here never meets null and
            // simply returns the same text.
            dic["CAR_SERIES_ID"] = dicParam["CAR_SERIES_ID"].ToString();
            dic["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"].ToString();
            dic["CAR_INCOLOR_ID"] = dicParam["CAR_INCOLOR_ID"].ToString();
            dic["CAR_COLOR_ID"] = dicParam["CAR_COLOR_ID"].ToString();
            // TRANSFER_PRICE is read without a check, so the key must be present.
            dic["TRANSFER_PRICE"] = dicParam["TRANSFER_PRICE"];
            dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
            // New lines start at 10, the same as the header, and QueryTransferOrderApply lists
            // only rows where both are 10.
            dic["STATUS"] = "10";
            dic["USER_ID"] = dicParam["USER_ID"];

            //根据车型配置ID查询小车型ID
            if (!(dicParam.ContainsKey("CAR_CONFIG_ID")) || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入车型配置ID为空！");
            }
            // The small car type is resolved from the configuration table. The keyed fragment
            // reads CAR_CONFIG_ID from dic when the query runs.
            SqlQueryParser sp = new SqlQueryParser();
            // The small car type is looked up from the configuration. ROWNUM = 1 keeps at most one
            // row.
            sp.Sql("CAR_CONFIG_ID", "SELECT A.SMALL_CAR_TYPE_ID FROM T_MDM_VE_CAR_CONFIG A WHERE 1=1 AND  A.CAR_CONFIG_ID=@CAR_CONFIG_ID AND ROWNUM = 1");
            // No transaction is passed to this lookup. It reads the master configuration table
            // only.
            DataTable dtCarCode = sp.Query(dic);
            // With no matching configuration, SMALL_CAR_TYPE_ID is left as whatever DicConstruct
            // copied from the input.
            if (dtCarCode != null && dtCarCode.Rows.Count > 0)
            {
                // Only the first column of the first row is used. That column is the
                // SMALL_CAR_TYPE_ID selected above.
                dic["SMALL_CAR_TYPE_ID"] = dtCarCode.Rows[0][0].ToString();
            }
            //插入SQL语句，调拨明细表
            strSql = @"INSERT INTO T_VE_BU_TRANSFER_ORDER_D
                                            (TRANSFER_ORDER_ID,
                                             TRANSFER_ORDER_D_ID,
                                             TRANSFER_ORDER_CODE,
                                             CAR_SERIES_ID,
                                             CAR_CONFIG_ID,
                                             CAR_INCOLOR_ID,
                                             CAR_COLOR_ID,
                                             SMALL_CAR_TYPE_ID,
                                             CAR_BRAND_CODE,
                                             CREATOR,
                                             MODIFIER,
                                             STATUS,
                                               TRANSFER_PRICE)
                                          VALUES
                                            (@TRANSFER_ORDER_ID, /*TRANSFER_ORDER_ID:调拔申请单ID GUID*/
                                             @TRANSFER_ORDER_D_ID, /*TRANSFER_ORDER_D_ID:调拔申请单明ID*/                               
                                             @TRANSFER_ORDER_CODE, /*TRANSFER_ORDER_CODE:调拔申请单号 调拔申请单号  专营店编码+DA+日期+四位流水*/
                                             @CAR_SERIES_ID, /*CAR_SERIES_ID:车系ID*/
                                             @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                                             @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID:内饰颜色ID 内饰颜色ID  品牌内唯一*/
                                             @CAR_COLOR_ID, /*CAR_COLOR_ID:车身颜色ID 车身颜色ID  品牌内唯一*/
                                             @SMALL_CAR_TYPE_ID,
                                             @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                                             @USER_ID, /*CREATOR:创建人*/
                                             @USER_ID, /*MODIFIER:最后更新人员*/
                                             @STATUS ,/*STATUS:状态*/
                                             @TRANSFER_PRICE)";
            // Twelve names are bound. VIN and SALE_ORDER_ID are not set on insert:
            // UpdateOutTransferAudit fills SALE_ORDER_ID and UpdateTransferOrderVin fills VIN
            // later.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "TRANSFER_ORDER_ID", "TRANSFER_ORDER_D_ID", "TRANSFER_ORDER_CODE", "CAR_SERIES_ID", "CAR_CONFIG_ID", "CAR_INCOLOR_ID", "CAR_COLOR_ID", "SMALL_CAR_TYPE_ID", "CAR_BRAND_CODE", "USER_ID", "STATUS", "TRANSFER_PRICE" });

            // A zero row count on this insert raises ConcurrencyException, as in AddTransferOrder,
            // so the caller must roll back the header as well.
            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "新增调拨单明细成功！";
            // ORDER_ID here is the new detail line's ID, not the header ID, even though the key
            // name is the same one AddTransferOrder returns.
            resultDic["ORDER_ID"] = t_dGuid;

            return resultDic;
        }

        /// <summary>
        /// 调入申请单更新
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateInTransferConfirm(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // The token from the caller's last read is required, because the header update matches
            // on it. A token read before another user's change finds no row.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,并发控制ID不能为空！");
            }
            // The status check uses the value the caller passes in, not the one stored. The stored
            // state is guarded only by the UPDATE_CONTROL_ID match.
            if (!(dicParam.ContainsKey("STATUS")) || string.IsNullOrEmpty(dicParam["STATUS"]) || dicParam["STATUS"] != "10")
            {
                throw new DataAccessException("只能确认状态为申请已制定的调拨单！");
            }
            // The order ID and the token together pick the header row. Either one alone is not
            // enough for the update below.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // dic is filled with the exact names the two updates bind. CONFIRM_ID and MODIFIER
            // both receive the user ID.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // Confirmation moves the order from 10, the only status accepted above, to 20.
            dic["STATUS"] = "20";
            dic["CONFIRM_ID"] = dicParam["USER_ID"];
            dic["MODIFIER"] = dicParam["USER_ID"];

            //更新SQL语句，调拨主表
            //添加判断条件，校验时间戳
            strSql = @"  UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.CONFIRM_EMP_ID        = @CONFIRM_ID, /*确认人*/
                                         A.CONFIRM_DATE      = SYSDATE, /*确认日期*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                     AND A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // Five names are bound. After a successful update the header holds a new SYS_GUID()
            // token, so a second call with the same UPDATE_CONTROL_ID updates no row and throws
            // ConcurrencyException.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "CONFIRM_ID", "MODIFIER", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });

            // Zero rows means another user changed or removed the order after it was read. Rolling
            // back is left to the owner of tran.
            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            // The detail lines of the order get the same new status. A zero row count is treated
            // like a lock failure, so an order with no lines cannot be confirmed.
            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D AA
                 SET AA.STATUS            = @STATUS,
                     AA.MODIFIER          = @MODIFIER,
                     AA.LAST_UPDATED_DATE = SYSDATE
               WHERE AA.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID
                 AND AA.UPDATE_CONTROL_ID =
                     (SELECT BB.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D BB
                       WHERE BB.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)";
            // The line update binds only STATUS, MODIFIER and TRANSFER_ORDER_ID. Its token
            // condition compares the lines with a value read from the same table, so no caller
            // token is used for the lines.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "MODIFIER", "TRANSFER_ORDER_ID" });
            // This runs after the header update in the same transaction. If it throws, the header
            // change stays pending until the caller rolls tran back.
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // Only the flag and message are returned. The new token is not returned, so the caller
            // must read the order again before the next status change.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "调入确认通过！";

            return resultDic;
        }

        /// <summary>
        /// 调入申请单更新
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateTransferModifySave(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);



            // Only the order ID and user ID are validated with DataAccessException. No STATUS or
            // UPDATE_CONTROL_ID is read, so this method runs whatever the stored status is.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // Values are copied into dic under the names the two updates bind. DLR_OUT_ID becomes
            // TRANSFER_OUT_DLR_ID for the header.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"].ToString();
            dic["USER_ID"] = dicParam["USER_ID"].ToString();
            // DLR_OUT_ID, the car IDs and TRANSFER_PRICE are required keys, because a missing key
            // throws KeyNotFoundException.
            dic["TRANSFER_OUT_DLR_ID"] = dicParam["DLR_OUT_ID"].ToString();
            dic["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"].ToString();
            dic["CAR_INCOLOR_ID"] = dicParam["CAR_INCOLOR_ID"].ToString();
            dic["CAR_COLOR_ID"] = dicParam["CAR_COLOR_ID"].ToString();
            dic["CAR_SERIES_ID"] = dicParam["CAR_SERIES_ID"].ToString();
            dic["TRANSFER_PRICE"] = dicParam["TRANSFER_PRICE"].ToString();
            // The small car type is looked up again for the possibly changed CAR_CONFIG_ID, with
            // the same query AddTransferOrderDetail uses. A new configuration therefore also
            // changes SMALL_CAR_TYPE_ID on the lines.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql("CAR_CONFIG_ID", "SELECT A.SMALL_CAR_TYPE_ID FROM T_MDM_VE_CAR_CONFIG A WHERE 1=1 AND  A.CAR_CONFIG_ID=@CAR_CONFIG_ID AND ROWNUM = 1");
            DataTable dtCarCode = sp.Query(dic);
            // When the lookup finds no row, the value bound for SMALL_CAR_TYPE_ID is whatever dic
            // already held from DicConstruct.
            if (dtCarCode != null && dtCarCode.Rows.Count > 0)
            {
                dic["SMALL_CAR_TYPE_ID"] = dtCarCode.Rows[0][0].ToString();
            }
            //更新SQL语句，调拨主表
            strSql = @"  UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET 
                                        A.TRANSFER_OUT_DLR_ID=@TRANSFER_OUT_DLR_ID,
                                         A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // On the header only the out-dealer and the audit columns change. The in-dealer, QTY
            // and STATUS keep their stored values. The header token is still replaced with a new
            // SYS_GUID().
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] {"TRANSFER_OUT_DLR_ID", "USER_ID", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D AA
                 SET AA.SMALL_CAR_TYPE_ID=@SMALL_CAR_TYPE_ID,
                     AA.CAR_CONFIG_ID=@CAR_CONFIG_ID,
                     AA.CAR_INCOLOR_ID=@CAR_INCOLOR_ID,
                     AA.CAR_COLOR_ID=@CAR_COLOR_ID,
                     AA.MODIFIER          = @USER_ID,
                     AA.LAST_UPDATED_DATE = SYSDATE,
                     AA.CAR_SERIES_ID=@CAR_SERIES_ID,
                    AA.TRANSFER_PRICE=@TRANSFER_PRICE
               WHERE AA.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID
                 AND AA.UPDATE_CONTROL_ID =
                     (SELECT BB.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D BB
                       WHERE BB.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)";
            // The lines get the new configuration, both color IDs, series, small car type and
            // price. Their STATUS and token columns are left as they were.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "SMALL_CAR_TYPE_ID", "CAR_CONFIG_ID", "CAR_INCOLOR_ID", "CAR_COLOR_ID", "USER_ID", "CAR_SERIES_ID", "TRANSFER_PRICE", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // Success is reported with flag "1", the same as the other status-changing methods.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "调入确认通过！";

            return resultDic;
        }
        /// <summary>
        /// 验收入库更新调拨单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateTransferInStock(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // The token is required because the header update below matches on it. A token read
            // before UpdateTransferOutStock ran no longer matches.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,并发控制ID不能为空！");
            }
            // Goods receipt accepts only 70 (shipped out) and moves the order to 80.
            if (!(dicParam.ContainsKey("STATUS")) || string.IsNullOrEmpty(dicParam["STATUS"]) || dicParam["STATUS"] != "70")
            {
                throw new DataAccessException("只能更新状态为调拨已出库的调拨单！");
            }
            // The order ID narrows the update to one header together with the token.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // dic receives the values the update binds. MODIFIER carries the user ID into the
            // header and the lines.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // 80 is the receipt status. The lines are given the same value further down, so the
            // header and its lines show the same state.
            dic["STATUS"] = "80";
            dic["CONFIRM_ID"] = dicParam["USER_ID"];
            dic["MODIFIER"] = dicParam["USER_ID"];

            //更新SQL语句，调拨主表
            //添加判断条件，校验时间戳
            strSql = @"  UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                     AND A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // This update writes only status, modifier, date and a new token. No confirm or audit
            // columns are touched on receipt.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "MODIFIER", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D AA
                 SET AA.STATUS            = @STATUS,
                     AA.MODIFIER          = @MODIFIER,
                     AA.LAST_UPDATED_DATE = SYSDATE
               WHERE AA.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID
                 AND AA.UPDATE_CONTROL_ID =
                     (SELECT BB.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D BB
                       WHERE BB.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)";
            // The lines receive 80 and the same modifier. Their tokens are not replaced here.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "MODIFIER", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The result holds only the flag and message, with no new token.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "验收入库更新调拨单成功！";

            return resultDic;
        }

        /// <summary>
        /// 出库更新调拨单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateTransferOutStock(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // A token is required here too, because shipping out changes the header under the same
            // optimistic check.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,并发控制ID不能为空！");
            }
            // Shipping out accepts only 50 (manufacturer approved) and moves the order to 70.
            if (!(dicParam.ContainsKey("STATUS")) || string.IsNullOrEmpty(dicParam["STATUS"]) || dicParam["STATUS"] != "50")
            {
                throw new DataAccessException("只能更新主机厂已审核的调拨单！");
            }
            // The order ID and token together identify the header row to update.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // 70 is exactly the status UpdateTransferInStock requires, so shipping out must come
            // before receipt.
            dic["STATUS"] = "70";
            dic["CONFIRM_ID"] = dicParam["USER_ID"];
            dic["MODIFIER"] = dicParam["USER_ID"];

            //更新SQL语句，调拨主表
            //添加判断条件，校验时间戳
            strSql = @"  UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                     AND A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // PV approval replaces the header token. A token read before that approval therefore
            // finds no row here and throws ConcurrencyException.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "MODIFIER", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D AA
                 SET AA.STATUS            = @STATUS,
                     AA.MODIFIER          = @MODIFIER,
                     AA.LAST_UPDATED_DATE = SYSDATE
               WHERE AA.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID
                 AND AA.UPDATE_CONTROL_ID =
                     (SELECT BB.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D BB
                       WHERE BB.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)";
            // The lines take 70 and the modifier, with their tokens unchanged.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "MODIFIER", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The result map carries only the success flag and message.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "出库更新调拨单成功！";

            return resultDic;
        }

        #endregion
        #region 读操作


        /// <summary>
        /// 调拨类型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns>DataTable</returns>
        public DataTable QueryTransferType(IDictionary<string, string> dicParam)
        {
            // The query pairs dealer A, whose quota rows are in C, with dealer B. Nothing joins B
            // to A or C, so without DLR_ID1 each A row is repeated for every dealer in the B
            // subquery. The group names come through LEFT JOINs. When either group is NULL, both
            // CASE comparisons are not true and TYPE falls to 3, even when the areas match.
            SqlQueryParser sq = new SqlQueryParser();
            // TYPE is 1 when group and area both match, 2 when only the area matches, and 3
            // otherwise. Each TARGET is the target minus the amount used, so a target of 7 with 3
            // used gives 4.
            sq.Sql(@"SELECT 
                                       (CASE
                                         WHEN A.集团 = B.集团1 AND A.辖区 = B.辖区1 THEN
                                          1
                                         WHEN A.集团 != B.集团1 AND A.辖区 = B.辖区1 THEN
                                          2
                                         ELSE
                                          3
                                       END) TYPE,
                                       (C.TARGET_VALUEOLD1 - C.USETARGET_VALUES1) TARGET1,
                                       (C.TARGET_VALUEOLD2 - C.USETARGET_VALUES2) TARGET2,
                                       (C.TARGET_VALUEOLD3 - C.USETARGET_VALUES3) TARGET3
                                  FROM (SELECT A.DLR_ID,
                                       A.DLR_SHORT_NAME 专营店,
                                       B.GROUP_NAME 集团,
                                       A.CITY_NAME 城市,
                                       C.AREA_NAME 辖区
                                  FROM V_CYVATRA_DLR_ORG_VE A
                                 INNER JOIN T_VE_DB_AREAANDCITY D ON A.CITY_ID = D.CITY_ID
                                                                 AND A.IS_ENABLE = '1'
                                                                 AND A.ORG_TYPE = '1'
                                 INNER JOIN T_VE_DB_TRANSFERAREA C ON D.AREA_ID = C.AREA_ID
                                                                  AND C.IS_ENABLE = '1'
                                  LEFT JOIN T_MDM_ORG_GROUP_AREA_D T1 ON T1.DLR_ID = A.DLR_ID
                                                                     AND T1.IS_ENABLE = '1'
                                  LEFT JOIN T_MDM_ORG_GROUP B ON T1.REMARK = B.GROUP_ID) A,
                                       (SELECT A.DLR_ID DLR_ID1,
                                           A.DLR_SHORT_NAME 专营店1,
                                           B.GROUP_NAME 集团1,
                                           A.CITY_NAME 城市1,
                                           C.AREA_NAME 辖区1
                                      FROM V_CYVATRA_DLR_ORG_VE A
                                     INNER JOIN T_VE_DB_AREAANDCITY D ON A.CITY_ID = D.CITY_ID
                                                                     AND A.IS_ENABLE = '1'
                                                                     AND A.ORG_TYPE = '1'
                                     INNER JOIN T_VE_DB_TRANSFERAREA C ON D.AREA_ID = C.AREA_ID
                                                                      AND C.IS_ENABLE = '1'
                                      LEFT JOIN T_MDM_ORG_GROUP_AREA_D T1 ON T1.DLR_ID = A.DLR_ID
                                                                         AND T1.IS_ENABLE = '1'
                                      LEFT JOIN T_MDM_ORG_GROUP B ON T1.REMARK = B.GROUP_ID) B,
                                      T_VE_DB_ALLOTMAXTAGETINFO C
                                 WHERE  A.DLR_ID = C.DLR_ID
                                 AND C.IS_ENABLE='1'
                                AND C.TV_YEAR = (SELECT EXTRACT(YEAR FROM SYSDATE) FROM DUAL)
                        ");
            // The current-month condition exists only together with the DLR_ID filter. Without
            // DLR_ID, every month of the current year is returned.
            sq.Sql("DLR_ID", @"           AND C.TV_MONTH = (SELECT EXTRACT(MONTH FROM SYSDATE) FROM DUAL) AND A.DLR_ID=@DLR_ID");
            // DLR_ID1 limits the B side to the second dealer. That dealer's group and area then
            // decide TYPE against dealer A.
            sq.Sql("DLR_ID1", @"AND B.DLR_ID1=@DLR_ID1");
            // The DataTable is returned as is. The callers take TYPE and the three TARGET columns
            // from it.
            return sq.Query(dicParam);

        }

        /// <summary>
        /// 调入申请单主表作废
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> UpdateInTransferAbolish(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // A missing or empty token stops the abolish before any SQL runs.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferAbolish,没有需要作废的调拨单！");
            }
         
            //只能作废已制定的申请单
            if (!(dicParam.ContainsKey("STATUS")) || string.IsNullOrEmpty(dicParam["STATUS"]) || dicParam["STATUS"] != "10")
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferAbolish,只能作废状态为调入申请单已制定的采购单数据！");
            }
            // Like the token, the order ID must be non-empty, because the update matches on both.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferAbolish,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferAbolish,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // dic receives the ID and token that the WHERE clause binds.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // Abolishing is allowed only from 10, and the order becomes "Z". The detail lines are
            // not changed here.
            dic["STATUS"] = "Z";
            // CONFIRM_ID gets the user ID, so the user who abolishes the order is stored in
            // CONFIRM_EMP_ID and CONFIRM_DATE on the header.
            dic["CONFIRM_ID"] = dicParam["USER_ID"];
            dic["MODIFIER"] = dicParam["USER_ID"];

            //更新SQL语句，调拨主表
            //添加判断条件，校验时间戳
            strSql = @"  UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.CONFIRM_EMP_ID        = @CONFIRM_ID, /*确认人*/
                                         A.CONFIRM_DATE      = SYSDATE, /*确认日期*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                     AND A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // Only the header is updated, with the same token match as confirmation. The lines
            // keep status 10.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "CONFIRM_ID", "MODIFIER", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            // The flag and message are the only result. The header's new token is not returned.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "作废成功！";

            return resultDic;
        }

        /// <summary>
        /// 调出审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateOutTransferAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // The token is required because the approval must act on the header version the caller
            // read.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferAudit,没有需要审核的调拨单！");
            }
            // Approval requires the caller's STATUS to be 20, the value UpdateInTransferConfirm
            // writes.
            if (!(dicParam.ContainsKey("STATUS")) || string.IsNullOrEmpty(dicParam["STATUS"]) || dicParam["STATUS"] != "20")
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferAudit,只能审核状态为等待调出审核的调拨单！");
            }

            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferAudit,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferAudit,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // dic receives the ID and token that the header WHERE clause binds.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // Out-dealer approval moves the order from 20 to 30 and stores SALE_ORDER_ID on every
            // line. The sale order is created beforehand by AddSaleOrder.
            dic["STATUS"] = "30";
            // The user ID is stored as AUDIT_ID on the header together with AUDIT_DATE.
            // UpdateOutTransferReject and UpdateOutTransferEndCase later write the same two
            // columns.
            dic["AUDIT_ID"] = dicParam["USER_ID"];
            dic["MODIFIER"] = dicParam["USER_ID"];
            // SALE_ORDER_ID is read without a check and must be present. Its value links the lines
            // to the sale order and is used again by UpdateTransferOrderVin.
            dic["SALE_ORDER_ID"] = dicParam["SALE_ORDER_ID"];


            //更新SQL语句，调拨主表
            //添加判断条件，校验时间戳
            strSql = @"UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.AUDIT_ID        = @AUDIT_ID, /*审核人*/
                                         A.AUDIT_DATE      = SYSDATE, /*审核日期*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                   AND   A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // If the header token is stale, this throws before the lines receive SALE_ORDER_ID, so
            // no partial link is left inside a committed transaction.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "AUDIT_ID", "MODIFIER", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D AA
                 SET AA.STATUS            = @STATUS,
                     AA.MODIFIER          = @MODIFIER,
                     AA.LAST_UPDATED_DATE = SYSDATE,
                     AA.SALE_ORDER_ID=@SALE_ORDER_ID
               WHERE AA.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID
                 AND AA.UPDATE_CONTROL_ID =
                     (SELECT BB.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D BB
                       WHERE BB.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)";
            // SALE_ORDER_ID is bound only for the line update. The header has no sale order column
            // in this statement.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "MODIFIER","SALE_ORDER_ID", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The flag and message are returned. The sale order ID itself came from the caller.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "调出审核通过！";

            return resultDic;
        }
        /// <summary>
        /// 调拨销售单主单新增
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, string> AddSaleOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // dic is built from scratch, not with DicConstruct. Only the keys assigned below reach
            // the code generator, the dealer lookup and the insert.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // dicReturn carries only the new sale order ID and code.
            IDictionary<string, string> dicReturn = new Dictionary<string, string>();


            // These null checks come before the first dictionary read, so a null tran or dicParam
            // is reported as DataAccessException instead of a null reference.
            if (tran == null) throw new DataAccessException("数据库事务不能为空！");
            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空！");

            // The sale order ID and code are generated before the parameters are validated. A
            // later validation failure depends on the transaction rollback.
            string t_transferGUID = StringHelper.GetGUID();
            // The GUID is kept in t_transferGUID as well, so the same value is returned at the
            // end.
            dic["SALE_ORDER_ID"] = t_transferGUID;
            // The sale order belongs to the out-dealer, because that dealer sells the car to the
            // in-dealer.
            dic["DLR_ID"] = dicParam["TRANSFER_OUT_DLR_ID"].ToString();
            dic["FORM_TYPE_ID"] = OrderCodeType.销售订单;
            // The sale order code is taken inside tran, with the out-dealer as DLR_ID and the sale
            // order form type in dic.
            string t_transferCode = DBHelper.GetOrderCode(tran, dic);
            dic["SALE_ORDER_CODE"] = t_transferCode;
            // SALE_TYPE_ID "3" marks a transfer sale, as listed in the insert's column note.
            dic["SALE_TYPE_ID"] = "3";
            // TRANSFER_IN_DLR_ID is read with ToString before its emptiness check, so a missing
            // key throws KeyNotFoundException and never reaches the check below.
            dic["TRANSFER_IN_DLR_ID"] = dicParam["TRANSFER_IN_DLR_ID"].ToString();
            if (!(dic.ContainsKey("TRANSFER_IN_DLR_ID")) || string.IsNullOrEmpty(dic["TRANSFER_IN_DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数TRANSFER_IN_DLR_ID不能为空！");
            }
            // The dealer lookup keeps only enabled dealers. The keyed fragment takes the dealer ID
            // from dic.
            SqlQueryParser sq = new SqlQueryParser();
            sq.Sql(@"SELECT A.DLR_CODE
                          FROM T_MDM_ORG_DLR A
                         WHERE 1 = 1
                        AND A.IS_ENABLE='1'
                        ");
            sq.Sql("TRANSFER_IN_DLR_ID", @"   AND A.DLR_ID = @TRANSFER_IN_DLR_ID");
            // The first column of the result is DLR_CODE. Stored as BUY_CUST_ID, it records the
            // in-dealer as the buyer of the sale.
            System.Data.DataTable dtdlrCode = sq.Query(dic);
            // BUY_CUST_ID, the in-dealer's code, is set only when exactly one enabled dealer row
            // matches. Zero or several rows leave it unset, and the check below throws.
            if (dtdlrCode != null && dtdlrCode.Rows.Count == 1) { dic["BUY_CUST_ID"] = dtdlrCode.Rows[0][0].ToString(); }
           
            // SALE_CHANNELS_ID and CAR_BRAND_CODE are fixed at "1" here. They are not taken from
            // the transfer order or its lines.
            dic["SALE_CHANNELS_ID"] = "1";
            dic["CAR_BRAND_CODE"] = "1";
            // USER_ID is read without a check, so a missing key throws KeyNotFoundException.
            dic["USER_ID"] = dicParam["USER_ID"].ToString();
            //默认为现销
            dic["SALE_MODE_ID"] = "1";
            // STATUS is read before the validation, so a missing key throws KeyNotFoundException
            // first. The check below accepts only 20.
            dic["STATUS"] = dicParam["STATUS"].ToString();
            //校验参数
            if (!(dic.ContainsKey("SALE_ORDER_ID")) || string.IsNullOrEmpty(dic["SALE_ORDER_ID"].ToString()))
            {
                // SALE_ORDER_ID, SALE_ORDER_CODE and SALE_TYPE_ID were all set a few lines above.
                // These checks fail only if GetGUID or GetOrderCode returned empty text.
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            if (!(dic.ContainsKey("SALE_ORDER_CODE")) || string.IsNullOrEmpty(dic["SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_CODE不能为空！");
            }
            if (!(dic.ContainsKey("SALE_TYPE_ID")) || string.IsNullOrEmpty(dic["SALE_TYPE_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_TYPE_ID不能为空！");
            }
            // This is the check that fails when the dealer lookup did not return exactly one row,
            // for example when the in-dealer is disabled.
            if (!(dic.ContainsKey("BUY_CUST_ID")) || string.IsNullOrEmpty(dic["BUY_CUST_ID"].ToString()))
            {
                throw new DataAccessException("参数BUY_CUST_ID不能为空！");
            }
            if (!(dic.ContainsKey("CAR_BRAND_CODE")) || string.IsNullOrEmpty(dic["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }
            // The test reads dicParam rather than dic, but both hold the same STATUS text. The
            // order must be at 20, which matches what UpdateOutTransferAudit requires.
            if (!(dic.ContainsKey("STATUS")) || string.IsNullOrEmpty(dic["STATUS"]) || dicParam["STATUS"] != "20")
            {
                throw new DataAccessException("只能审核状态为等待调出审核的调拨单！");
            }

            //（调出专营店）销售订单新增
            int iRet = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_SALE_ORDER  	/*销售订单*/
                          (
                          	  SALE_ORDER_ID,
                          	  SALE_ORDER_CODE,   
                          	  SALE_TYPE_ID,
                          	  BUY_CUST_ID,
                          	  SALE_CHANNELS_ID,
                          	  SALE_MODE_ID,
                          	  CAR_BRAND_CODE,
                              SALE_ORDER_DATE,
                              DLR_ID,
                          	  CREATOR,
                          	  CREATED_DATE,
                          	  MODIFIER,
                          	  LAST_UPDATED_DATE,
                          	  IS_ENABLE,
                          	  UPDATE_CONTROL_ID,
                              BUY_TYPE_ID,
                              BUY_MODLE_ID,
                              BUY_USER_ID
                          )
                          VALUES
                          (
                          	@SALE_ORDER_ID,	/*SALE_ORDER_ID:销售单ID*/
                          	@SALE_ORDER_CODE,	/*SALE_ORDER_CODE:销售单编号*/
                          	@SALE_TYPE_ID,	/*SALE_TYPE_ID:销售类型ID  1.普通订单2.大客户订单3.调出单*/
                          	@BUY_CUST_ID,	/*BUY_CUST_ID:购车客户ID*/
                          	@SALE_CHANNELS_ID,	/*SALE_CHANNELS_ID:销售渠道ID  1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息*/
                          	@SALE_MODE_ID,	/*SALE_MODE_ID:销售方式ID*/
                          	@CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                            SYSDATE,/*销售订单日期*/
                          	@DLR_ID,	/*DLR_ID:专营店ID*/
                          	@USER_ID,	/*CREATOR:创建人*/
                          	SYSDATE,	/*CREATED_DATE:创建时间*/
                          	@USER_ID,	/*MODIFIER:最后更新人员*/
                          	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                          	'1',	/*IS_ENABLE:是否可用*/
                          	sys_guid(),
                            '1',
                            '3',
                           '3'
                          )", dic, tran, new string[] 
                          {"SALE_ORDER_ID",
                           "SALE_ORDER_CODE",
                           "SALE_TYPE_ID",
                           "BUY_CUST_ID",
                           "SALE_CHANNELS_ID",
                           "SALE_MODE_ID",
                           "CAR_BRAND_CODE",
                           "DLR_ID",
                           "USER_ID"});
            // A zero count here raises ConcurrencyException with its own message instead of the
            // default one.
            if (iRet < 1)
            {
                throw new ConcurrencyException("新增销售订单失败！");
            }
            //返回
            dicReturn["SALE_ORDER_ID"] = t_transferGUID;
            dicReturn["SALE_ORDER_CODE"] = t_transferCode;
            // AddSaleOrderDetail reads SALE_ORDER_ID and SALE_ORDER_CODE from its input, and
            // UpdateOutTransferAudit reads SALE_ORDER_ID. These returned values are the ones those
            // methods expect.
            return dicReturn;
        }
        /// <summary>
        /// 调拨销售单明细新增
        /// </summary>
        /// <returns></returns>
        public string AddSaleOrderDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // dic is built from dicData. Every value except VIN is read with ToString, so each of
            // those keys must be present, or KeyNotFoundException is thrown before any validation.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            string returnGUID = string.Empty;
            // The line ID is generated first. It is what the method returns on success.
            dic["SALE_ORDER_D_ID"] = StringHelper.GetGUID();
            dic["SALE_ORDER_ID"] = dicData["SALE_ORDER_ID"].ToString();
            // The detail line reuses the sale order code as its sub-order code.
            dic["SUB_SALE_ORDER_CODE"] = dicData["SALE_ORDER_CODE"].ToString();
            dic["CAR_CONFIG_ID"] = dicData["CAR_CONFIG_ID"].ToString();
            dic["CAR_COLOR_ID"] = dicData["CAR_COLOR_ID"].ToString();
            dic["CAR_INCOLOR_ID"] = dicData["CAR_INCOLOR_ID"].ToString();
            dic["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            // TRANSFER_PRICE becomes FACT_PRICE, the value compared with the car's cost below.
            dic["FACT_PRICE"] = dicData["TRANSFER_PRICE"].ToString();
            // LINK_ORDER_ID ties the sale line back to the transfer order.
            dic["LINK_ORDER_ID"] = dicData["TRANSFER_ORDER_ID"].ToString();
            //汽车销售订单明细增加字段
            dic["SALE_ORDER_STATE"] = "01";
            //销售专营店ID
            dic["SALE_DLR_ID"] = dicData["DLR_ID1"].ToString();
            // DLR_ID1 fills the selling dealer and DLR_ID fills the delivery dealer. Both are
            // required keys of dicData.
            dic["DELIVERY_DLR_ID"] = dicData["DLR_ID"].ToString();
            dic["USER_ID"] = dicData["USER_ID"].ToString();
            // The advice price is fixed at 0. The deposit and received-amount columns are written
            // as literals in the insert.
            dic["ADVICE_PRICE"] = "0";
            // VIN is optional. Without it the cost check below is skipped and no stock row is
            // read.
            if (dicData.ContainsKey("VIN")) { dic["VIN"] = dicData["VIN"]; }
            // DLR_ID in dic is overwritten with the selling dealer, so the stock lookup searches
            // the selling dealer's stock.
            dic["DLR_ID"] = dic["SALE_DLR_ID"];
            // IS_ENABLE "1" is placed in dic so it can be copied into the stock query's parameters
            // below.
            dic["IS_ENABLE"] = "1";

            // dicData has already been read above, so a null dicData fails earlier with
            // NullReferenceException before this line.
            if (tran == null) throw new DataAccessException("数据库事务不能为空！");
            if (dic == null) throw new DataAccessException("参数dicParam不能为空！");

            //销售订单明细校验
            if (!(dic.ContainsKey("SALE_ORDER_D_ID")) || string.IsNullOrEmpty(dic["SALE_ORDER_D_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空！");
            }
            if (!(dic.ContainsKey("SALE_ORDER_ID")) || string.IsNullOrEmpty(dic["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            if (!(dic.ContainsKey("SUB_SALE_ORDER_CODE")) || string.IsNullOrEmpty(dic["SUB_SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SUB_SALE_ORDER_CODE不能为空！");
            }
            if (!(dic.ContainsKey("CAR_CONFIG_ID")) || string.IsNullOrEmpty(dic["CAR_CONFIG_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CONFIG_ID不能为空！");
            }
            if (!(dic.ContainsKey("CAR_COLOR_ID")) || string.IsNullOrEmpty(dic["CAR_COLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_COLOR_ID不能为空！");
            }
            if (!(dic.ContainsKey("CAR_INCOLOR_ID")) || string.IsNullOrEmpty(dic["CAR_INCOLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_INCOLOR_ID不能为空！");
            }
            if (!(dic.ContainsKey("SALE_ORDER_STATE")) || string.IsNullOrEmpty(dic["SALE_ORDER_STATE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_STATE不能为空！");
            }
            if (!(dic.ContainsKey("SALE_DLR_ID")) || string.IsNullOrEmpty(dic["SALE_DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_DLR_ID不能为空！");
            }
            if (!(dic.ContainsKey("CAR_BRAND_CODE")) || string.IsNullOrEmpty(dic["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }

            //验证车辆价格是否低于成本价
            if (dic.ContainsKey("VIN") && !string.IsNullOrEmpty(dic["VIN"]))
            {
                // The cost check asks DDlrCar.QueryDlrCarStore for the selling dealer's stock row
                // for this VIN.
                DDlrCar dlrCar = new DDlrCar();
                IDictionary<string, string> dicVin = new Dictionary<string, string>();
                dicVin["DLR_ID"] = dic["DLR_ID"];
                dicVin["VIN"] = dic["VIN"];
                dicVin["IS_ENABLE"] = dic["IS_ENABLE"];
                DataTable dtCost = dlrCar.QueryDlrCarStore(dicVin);
                // Only the first row is used. With no stock row the price is not compared and the
                // insert goes ahead.
                if (dtCost.Rows.Count > 0)
                {
                    //销售渠道为调拨单的情况只要验证是否低于成本价
                    decimal withTaxCost = decimal.Parse(dtCost.Rows[0]["WITH_TAX_COST"].ToString());
                    // Both values go through decimal.Parse, which throws FormatException on empty
                    // or non-numeric text. A price equal to the cost passes. With a cost of
                    // 100000, a price of 99999 throws and 100000 is accepted.
                    if (decimal.Parse(dic["FACT_PRICE"].ToString()) < withTaxCost)
                    {
                        throw new DataAccessException("车辆销售价格不能低于成本价！");
                    }
                }
            }
            //（调出专营店）销售订单明细新增
            int iRet = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_D /*销售订单明细*/
              (SALE_ORDER_D_ID,
               SALE_ORDER_ID,   
               SUB_SALE_ORDER_CODE,
               CAR_CONFIG_ID,
               CAR_COLOR_ID,
               CAR_INCOLOR_ID,
               FACT_PRICE,
               ADVICE_PRICE,
               PRE_DESPOIST,   /*预收订金*/
               RECEIVED_DESPOIST, /* 已收订金*/
               RECEIVED_AMOUNT,  /* 已收金额*/
               SALE_ORDER_STATE,
               SALE_DLR_ID,
               DELIVERY_DLR_ID,
               CAR_BRAND_CODE,
               CREATOR,
               CREATED_DATE,
               MODIFIER,
               LAST_UPDATED_DATE,
               IS_ENABLE,
               UPDATE_CONTROL_ID,
               LINK_ORDER_ID
               )
            VALUES
              (@SALE_ORDER_D_ID, /*SALE_ORDER_D_ID:销售子单ID*/
               @SALE_ORDER_ID, /*SALE_ORDER_ID:销售单ID*/
               @SUB_SALE_ORDER_CODE, /*SUB_SALE_ORDER_CODE:销售子订单号*/
               @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
               @CAR_COLOR_ID, /*CAR_COLOR_ID:车身颜色ID*/
               @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID:内饰颜色ID*/
               @FACT_PRICE, /*FACT_PRICE:实际销售价*/
               @ADVICE_PRICE, /*ADVICE_PRICE:建议销售价*/
               '0', /*PRE_DESPOIST:预收订金*/
               '0',
               '0',
               '01' ,/*SALE_ORDER_STATE:子订单状态*/
               @SALE_DLR_ID, /*SALE_DLR_ID:销售专营店ID*/
               @DELIVERY_DLR_ID,
               @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
               @USER_ID, /*CREATOR:创建人*/
               SYSDATE, /*CREATED_DATE:创建时间*/
               @USER_ID, /*MODIFIER:最后更新人员*/
               SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
               '1', /*IS_ENABLE:是否可用*/
               SYS_GUID(), /*UPDATE_CONTROL_ID:并发控制字段*/
               @LINK_ORDER_ID)", dic, tran, new string[] 
               {
                   "SALE_ORDER_D_ID",
                   "SALE_ORDER_ID", 
                   "SUB_SALE_ORDER_CODE",
                   "CAR_CONFIG_ID",
                   "CAR_COLOR_ID",
                   "CAR_INCOLOR_ID",
                   "FACT_PRICE",
                   "ADVICE_PRICE",
                   "SALE_DLR_ID",
                   "DELIVERY_DLR_ID",
                   "CAR_BRAND_CODE",
                   "USER_ID",
                   "LINK_ORDER_ID"
               });
            // The return value is the new sale line ID.
            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }
            //返回
            returnGUID = dic["SALE_ORDER_D_ID"].ToString();
            // Only the new line ID is returned. The sale order ID the caller passed in stays the
            // key of the parent sale order.
            return returnGUID;
        }


        /// <summary>
        /// 调出驳回
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateOutTransferReject(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // The token is required because the rejection must act on the header version the
            // caller read.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,没有需要驳回的调拨单！");
            }
            // Rejection accepts the same state 20 that UpdateOutTransferAudit accepts, so an order
            // at 20 goes either to 30 or to R.
            if (!(dicParam.ContainsKey("STATUS")) || string.IsNullOrEmpty(dicParam["STATUS"]) || dicParam["STATUS"] != "20")
            {
                throw new DataAccessException("只能驳回状态为等待调出审核的调拨单！");
            }

            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // dic receives the ID and token bound in the header WHERE clause.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // Out-dealer rejection is allowed only from 20. The order and its lines become "R".
            dic["STATUS"] = "R";
            // The rejecting user is stored in AUDIT_ID, the column that approval fills.
            dic["AUDIT_ID"] = dicParam["USER_ID"];
            dic["MODIFIER"] = dicParam["USER_ID"];


            //更新SQL语句，调拨主表
            //添加判断条件，校验时间戳
            strSql = @"UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.AUDIT_ID        = @AUDIT_ID, /*审核人*/
                                         A.AUDIT_DATE      = SYSDATE, /*审核日期*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                   AND   A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // If the header token is stale, this throws before the lines change.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "AUDIT_ID", "MODIFIER", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D B
                 SET B.STATUS = @STATUS, B.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND B.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D A
                       WHERE A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)     
                 AND B.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // The line update binds only STATUS and TRANSFER_ORDER_ID. It replaces each line's
            // token and leaves MODIFIER and LAST_UPDATED_DATE unchanged.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The flag and message are returned.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "调出驳回成功！";

            return resultDic;
        }

        /// <summary>
        /// 调拨单结案
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateOutTransferEndCase(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // A token is required, as for the other header transitions.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,没有需要驳回的调拨单！");
            }
            // This is a substring test against "30,40,50", not a list lookup. It accepts any
            // status text that appears inside that string.
            if (!(dicParam.ContainsKey("STATUS")) || string.IsNullOrEmpty(dicParam["STATUS"]) || "30,40,50".IndexOf(dicParam["STATUS"]) < 0)
            {
                // For example, "40" is found at index 3 and passes, while "70" gives -1 and
                // reaches this throw.
                throw new DataAccessException("只能状态为调出审核通过、调入店督导已确认、PV审核通过的调拨单才能结案！");
            }

            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // dic receives the order ID and token for the header match.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // Closing sets the order and its lines to "C". This method does not touch the quota
            // counters.
            dic["STATUS"] = "C";
            // The closing user is written to AUDIT_ID and AUDIT_DATE. This overwrites the
            // out-dealer approver that UpdateOutTransferAudit stored there.
            dic["AUDIT_ID"] = dicParam["USER_ID"];
            dic["MODIFIER"] = dicParam["USER_ID"];

            //更新SQL语句，调拨主表
            //添加判断条件，校验时间戳
            strSql = @"UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.AUDIT_ID        = @AUDIT_ID, /*审核人*/
                                         A.AUDIT_DATE      = SYSDATE, /*审核日期*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                   AND   A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // The header match uses the caller's token, so an order changed after it was read is
            // not closed.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "AUDIT_ID", "MODIFIER", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D B
                 SET B.STATUS = @STATUS, B.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND B.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D A
                       WHERE A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)     
                 AND B.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // The lines get C and a new token, with the same two bound names as the rejection
            // path.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The flag and message are returned.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "结案操作成功！";

            return resultDic;
        }

        /// <summary>
        /// 删除调拨申请单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> DelTransferApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // Only the order ID and user ID are required for the soft delete.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,调拨单主单ID不能为空！");
            }

            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateOutTransferReject,用户ID不能为空！");
            }

            string strSql = string.Empty;
            int iRet = 0;

            // dic receives the ID used by both WHERE clauses.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            // This is a soft delete. The order and its lines become "Z" with IS_ENABLE '0', and
            // there is no status or token check.
            dic["STATUS"] = "Z";
            // MODIFIER records the deleting user on the header only. The line update does not bind
            // it.
            dic["MODIFIER"] = dicParam["USER_ID"];

            //更新SQL语句，调拨主表置为不可用
            strSql = @"UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/,
                                        A.IS_ENABLE='0'
                                   WHERE  A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // The header match is on TRANSFER_ORDER_ID alone, so the row is found at any status
            // and whether or not IS_ENABLE is already 0.
            iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "MODIFIER", "TRANSFER_ORDER_ID" });

            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D B
                 SET B.STATUS = @STATUS, B.UPDATE_CONTROL_ID = SYS_GUID(),B.IS_ENABLE='0'
               WHERE 1 = 1
                 AND B.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D A
                       WHERE A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)     
                 AND B.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // The lines get Z, IS_ENABLE "0" and a new token. QueryTransferOrderAudit and
            // UpdateTransferOrderVin filter on IS_ENABLE "1", so a deleted order drops out of
            // both.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The flag and message are returned.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "删除调拨单成功！";

            return resultDic;
        }

        /// <summary>
        /// PV审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateTransferPVAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // The order ID is the first required key of the PV approval.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("调拨单主单不能为空！");
            }
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("用户不能为空！");
            }
            if (!(dicParam.ContainsKey("IN_DEPT")) || string.IsNullOrEmpty(dicParam["IN_DEPT"]))
            {
                throw new DataAccessException("用户所属部门不能为空！");
            }
            // The token is required because the header update at the end matches on it.
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("没有需要审核的调拨单！");
            }
            // OLD_STATUS is checked only when given. If it is absent, the two-step branches below
            // read it directly and throw KeyNotFoundException.
            if (dicParam.ContainsKey("OLD_STATUS") && !string.IsNullOrEmpty(dicParam["OLD_STATUS"]))
            {
                if (dicParam["OLD_STATUS"] != "30" && dicParam["OLD_STATUS"] != "40")
                {
                    throw new DataAccessException("只能审核主机厂未审核通过的调拨单！");
                }
            }
            // TYPE must be present because UpdateTransferCount, called below with the same
            // dicParam, chooses the counter by it.
            if (!(dicParam.ContainsKey("TYPE")) || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("调拨类型不能为空！");
            }
            if (!(dicParam.ContainsKey("TRANSFER_NUM")) || string.IsNullOrEmpty(dicParam["TRANSFER_NUM"]))
            {
                throw new DataAccessException("调拨数不能为空！");
            }
            // YEAR and MONTH are copied further down into TV_YEAR and TV_MONTH, the keys that the
            // quota check and UpdateTransferCount read.
            if (!(dicParam.ContainsKey("YEAR")) || string.IsNullOrEmpty(dicParam["YEAR"]))
            {
                throw new DataAccessException("年份不能为空！");
            }
            if (!(dicParam.ContainsKey("MONTH")) || string.IsNullOrEmpty(dicParam["MONTH"]))
            {
                throw new DataAccessException("月份不能为空！");
            }

            // DTransferConfigure provides IsDlrTransferUnusedNum, which is used once for each
            // dealer below.
            DTransferConfigure dTransferConfigure = new DTransferConfigure();
            string strSql = string.Empty;
            // L_QX is read without a check, so callers must always pass it.
            string strQx = dicParam["L_QX"].ToString();
            string strDlrIds = string.Empty;
            // isAudit records whether any branch below chose a new status. The guard after the
            // switch depends on it.
            bool isAudit = false;
            //用户所管辖的专营店
            if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // The user's dealer list is looked up per brand. CAR_BRAND_CODE is read with
                // ToString and must be present in dicParam.
                IDictionary<string, string> dicUser = new Dictionary<string, string>();
                dicUser["USER_ID"] = dicParam["USER_ID"].ToString();
                dicUser["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
                DCommonRule dCommon = new DCommonRule();
                // The dealer list is wrapped as ",," + list + ",", so every id can be searched as
                // ",id,". The doubled leading comma puts even the first id at index 1 or later.
                // That is why the checks below treat a found id as iIndex > 0. For the list
                // "d1,d2" the text is ",,d1,d2,", and ",d1," is found at 1.
                strDlrIds = ",," + dCommon.QueryUserDealer(dicUser) + ",";
            }
            //根据调拨区域和审核权限确定审核后的状态
            if (dicParam.ContainsKey("IS_BIG_AREA") && !string.IsNullOrEmpty(dicParam["IS_BIG_AREA"]))
            {
                // The area label and the caller's permission level in L_QX together decide the new
                // status. It becomes 50 when the level covers the whole area. It becomes 40 or 50
                // step by step when the level is only one tier above the area. Any other
                // combination leaves isAudit false, and the method throws further down.
                int iIndex = 0;
                // IS_BIG_AREA must equal one of the four case labels exactly. A missing or empty
                // value skips the switch and leaves isAudit false.
                switch (dicParam["IS_BIG_AREA"])
                {
                    // In the same-小区 case all four levels, 全国, 地区, 大区 and 小区, move the order to 50
                    // in one step. The QX list that QueryTransferOrderAudit builds for this area
                    // names the same four levels.
                    case "同一小区":
                        if (dicParam.ContainsKey("L_QX") && strQx == "全国" || (strQx == "地区" || strQx == "大区") || strQx == "小区")
                        {
                            dic["STATUS"] = "50";
                            isAudit = true;
                        }
                        break;
                    // In the 同一大区不同小区 case, 全国, 地区 and 大区 approve in one step and 小区 takes the two
                    // steps below. This again follows the QX list the audit query builds for this
                    // area.
                    case "同一大区不同小区":
                        if (dicParam.ContainsKey("L_QX") && strQx == "全国" || strQx == "地区" || strQx == "大区")
                        {
                            dic["STATUS"] = "50";
                            isAudit = true;
                        }
                        else if (strQx == "小区")
                        {
                            // Here the approval runs in two steps. From 30, only a supervisor
                            // whose dealers include the in-dealer moves the order to 40. From 40,
                            // only one whose dealers include the out-dealer moves it to 50.
                            if (dicParam["OLD_STATUS"].ToString() == "30")
                            {
                                // With strDlrIds ",,d1,d2," and DLR_IN_ID "d2", the search for
                                // ",d2," returns 4, so the order moves to 40.
                                iIndex = strDlrIds.IndexOf("," + dicParam["DLR_IN_ID"].ToString() + ",");
                                if (iIndex > 0)
                                {
                                    dic["STATUS"] = "40";
                                    isAudit = true;
                                }
                                else if (iIndex < 0)
                                {
                                    throw new DataAccessException("调入店督导才能审核！");
                                }
                            }
                            // This is a separate if, not an else. After a 30 step sets 40 in dic,
                            // dicParam's OLD_STATUS is still 30, so this branch does not also run
                            // in the same call.
                            if (dicParam["OLD_STATUS"].ToString() == "40")
                            {
                                // The second step searches for the out-dealer. The same supervisor
                                // can complete both steps only if both dealers are in their list.
                                iIndex = strDlrIds.IndexOf("," + dicParam["DLR_OUT_ID"].ToString() + ",");
                                if (iIndex > 0)
                                {
                                    dic["STATUS"] = "50";
                                    isAudit = true;
                                }
                                else if (iIndex < 0)
                                {
                                    throw new DataAccessException("调出店督导才能审核！");
                                }
                            }
                        }
                        // After the 小区 branch, an OLD_STATUS other than 30 or 40 leaves isAudit
                        // false. The range check near the top admits only those two values.
                        break;
                    // In the 同一地区不同大区 case, 地区 approves in one step and 大区 goes through the two
                    // steps below. 小区 matches neither condition and leaves isAudit false.
                    case "同一地区不同大区":
                        if (dicParam.ContainsKey("QX") && strQx == "全国" || strQx == "地区")
                        {
                            dic["STATUS"] = "50";
                            isAudit = true;
                        }
                        else if (strQx == "大区")
                        {
                            // This is the same two-step rule one tier higher. The "大区" level first
                            // approves for the in-dealer (30 to 40) and then for the out-dealer
                            // (40 to 50).
                            if (dicParam["OLD_STATUS"].ToString() == "30")
                            {
                                // The list is searched for the in-dealer exactly as in the 小区
                                // two-step path, with the same ",id," pattern.
                                iIndex = strDlrIds.IndexOf("," + dicParam["DLR_IN_ID"].ToString() + ",");
                                if (iIndex > 0)
                                {
                                    dic["STATUS"] = "40";
                                    isAudit = true;
                                }
                                else if (iIndex < 0)
                                {
                                    throw new DataAccessException("调入店总监才能审核！");
                                }
                            }
                            if (dicParam["OLD_STATUS"].ToString() == "40")
                            {
                                // Here the out-dealer must be among the 大区 user's dealers for the
                                // order to reach 50.
                                iIndex = strDlrIds.IndexOf("," + dicParam["DLR_OUT_ID"].ToString() + ",");
                                if (iIndex > 0)
                                {
                                    dic["STATUS"] = "50";
                                    isAudit = true;
                                }
                                else if (iIndex < 0)
                                {
                                    throw new DataAccessException("调出店总监才能审核！");
                                }
                            }
                        }
                        break;
                    // In the 不同地区 case only strQx "全国" can set 50. No two-step path exists for
                    // this area.
                    case "不同地区":
                        if (dicParam.ContainsKey("QX") && strQx == "全国")
                        {
                            dic["STATUS"] = "50";
                            isAudit = true;
                        }
                        break;
                }
            }
            // isAudit is set only where a status was chosen. Reaching here without it means
            // dic["STATUS"] may still hold the caller's value, so the method stops before writing
            // anything.
            if (!isAudit)
            {
                throw new DataAccessException("调拨区域异常，审核失败！");
            }

            //调出专营店调拨量
            dicParam["DLR_ID"] = dicParam["DLR_OUT_ID"];
            // These keys are written into the caller's dicParam, because the quota methods take
            // dicParam. DLR_ID switches from the out-dealer to the in-dealer between the two
            // checks, so the caller's dictionary ends with the in-dealer. DLR_OUT_ID and DLR_IN_ID
            // are read without checks.
            dicParam["TV_YEAR"] = dicParam["YEAR"];
            dicParam["TV_MONTH"] = dicParam["MONTH"];
            // The out-dealer's quota is checked first. If it is full, the method stops before this
            // method writes any row.
            if (!dTransferConfigure.IsDlrTransferUnusedNum(tran, dicParam))
            {
                throw new DataAccessException("专营店调拨(调出)已达上限，请驳回该专营店调拨单！");
            }
            // Monthly usage is counted only when this approval completes the order at 50. An
            // intermediate step to 40 checks the quota but does not consume it.
            if (dic["STATUS"] == "50")
            {
                // UpdateTransferCount reads DLR_ID, TV_YEAR, TV_MONTH, TYPE, USER_ID and
                // CAR_BRAND_CODE from dicParam, which is why those keys were set just above.
                UpdateTransferCount(tran, dicParam);
            }
            //调入专营店调拨量
            dicParam["DLR_ID"] = dicParam["DLR_IN_ID"];
            // If this in-dealer check fails after the out-dealer count was raised, that raise is
            // undone only when the caller rolls tran back.
            if (!dTransferConfigure.IsDlrTransferUnusedNum(tran, dicParam))
            {
                throw new DataAccessException("专营店调拨（调入）已达上限，请驳回该专营店调拨单！");
            }
            if (dic["STATUS"] == "50")
            {
                // At 50 both dealers have now been counted once each, under the same TYPE.
                UpdateTransferCount(tran, dicParam);
            }

            // The values for the header update go into dic. STATUS was already chosen by the
            // switch.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            // EMP_ID, not USER_ID, is stored as the PV auditor. USER_ID is recorded only as the
            // modifier.
            dic["PV_AUDIT_ID"] = dicParam["EMP_ID"];
            dic["USER_ID"] = dicParam["USER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            dic["TYPE"] = dicParam["TYPE"];
            dic["TRANSFER_IN_DLR_ID"] = dicParam["DLR_IN_ID"];
            dic["TRANSFER_OUT_DLR_ID"] = dicParam["DLR_OUT_ID"];

            strSql = @" UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.Pv_Audit_Emp_Id        = @PV_AUDIT_ID, /*审核人*/
                                         A.PV_AUDIT_DATE      = SYSDATE, /*审核日期*/
                                         A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                   AND   A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // The PV approver and date are written on the header only. A second PV step needs the
            // token read after the first one.
            int iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "PV_AUDIT_ID", "USER_ID", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });
            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D B
                 SET B.STATUS = @STATUS, B.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND B.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D A
                       WHERE A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)     
                 AND B.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // The lines take the same status, 40 or 50, with a new token.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The same success message is returned for an intermediate 40 step and a final 50.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "审核通过！";

            return resultDic;
        }

        /// <summary>
        /// PV驳回
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateTransferPVReject(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            IDictionary<string, string> dic = ObjectExtentions.DicConstruct(dicParam);

            // The order ID and the token are both required because the header update matches on
            // them.
            if (!(dicParam.ContainsKey("TRANSFER_ORDER_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_ORDER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateTransferPVReject,调拨单主单ID不能为空！");
            }
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateTransferPVReject,用户ID不能为空！");
            }
            if (!(dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateTransferPVReject,没有需要审核的调拨单！");
            }
            if (!(dicParam.ContainsKey("TYPE")) || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateTransferPVReject,调拨类型不能为空！");
            }
            if (dicParam.ContainsKey("STATUS") && !string.IsNullOrEmpty(dicParam["STATUS"]))
            {
                if (dicParam["STATUS"] != "30" && dicParam["STATUS"] != "40")
                {
                    throw new DataAccessException("只能驳回主机厂未审核通过的调拨单！");
                }
            }

            string strSql = string.Empty;
            // A PV rejection sets 60 whatever the previous status. STATUS is checked only when the
            // caller supplies it.
            dic["STATUS"] = "60";
            // dic receives the values the header update binds.
            dic["TRANSFER_ORDER_ID"] = dicParam["TRANSFER_ORDER_ID"];
            // EMP_ID is read without a check and is stored as Pv_Reject_Emp_Id. USER_ID goes to
            // MODIFIER.
            dic["PV_REJECT_ID"] = dicParam["EMP_ID"];
            dic["USER_ID"] = dicParam["USER_ID"];
            dic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];

            strSql = @"UPDATE T_VE_BU_TRANSFER_ORDER A /**/
                                     SET A.STATUS            = @STATUS, /*状态*/
                                         A.Pv_Reject_Emp_Id        = @PV_REJECT_ID, /*审核人*/
                                         A.PV_REJECT_DATE      = SYSDATE, /*审核日期*/
                                         A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                   WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                   AND   A.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID";
            // A stale token finds no header row, and the method throws before the lines change.
            int iRet = SqlQueryParser.Update(strSql, dic, tran, new string[] { "STATUS", "PV_REJECT_ID", "USER_ID", "UPDATE_CONTROL_ID", "TRANSFER_ORDER_ID" });
            if (iRet <= 0)
            {
                throw new ConcurrencyException();
            }

            string strSqlSmall = @"UPDATE T_VE_BU_TRANSFER_ORDER_D AA
                 SET AA.STATUS            = @STATUS,
                     AA.MODIFIER          = @USER_ID,
                     AA.LAST_UPDATED_DATE = SYSDATE
               WHERE AA.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID
                 AND AA.UPDATE_CONTROL_ID =
                     (SELECT BB.UPDATE_CONTROL_ID
                        FROM T_VE_BU_TRANSFER_ORDER_D BB
                       WHERE BB.TRANSFER_ORDER_ID = @TRANSFER_ORDER_ID)";
            // The lines get 60 and the modifier. Their tokens are not replaced here.
            int iRetSmall = SqlQueryParser.Update(strSqlSmall, dic, tran, new string[] { "STATUS", "USER_ID", "TRANSFER_ORDER_ID" });
            if (iRetSmall <= 0)
            {
                throw new ConcurrencyException();
            }

            // The flag and message are returned. Quota counters are not touched by this method.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "PV驳回成功！";

            return resultDic;
        }


        /// <summary>
        /// 查询调拨单信息 区分 大区 地区 全国
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryTransferOrder(IDictionary<string, string> dicParam)
        {
            // The header is inner joined to its lines, so the query returns one row per detail
            // line. An order with no lines does not appear.
            SqlQueryParser sql = new SqlQueryParser();
            // DLRPURPRICE adds the configuration price and two color surcharges, each passed
            // through NVL to 0. For example, 100000 plus a missing interior surcharge plus 500
            // gives 100500. QTY is the literal '1' on every row.
            sql.Sql(@"SELECT A.TRANSFER_ORDER_ID,
                       B.TRANSFER_ORDER_D_ID,
                       A.TRANSFER_ORDER_CODE,
                       A.STATUS,
                       C.LOOKUP_VALUE_NAME AS STATUS_CN,
                       A.TRANSFER_OUT_DLR_ID,
                       D.DLR_SHORT_NAME,
                       A.TRANSFER_IN_DLR_ID,
                       J.DLR_SHORT_NAME AS DLR_SHORT_NAME_IN,
                       B.CAR_SERIES_ID,
                       E.CAR_SERIES_CN AS CAR_SERIES_CN,
                       B.SMALL_CAR_TYPE_ID,
                       F.SMALL_CAR_TYPE_CODE,
                       F.SMALL_CAR_TYPE_CN,
                       G.CAR_CONFIG_ID,
                       G.CAR_CONFIG_CODE,
                       H.CAR_COLOR_CODE,
                       H.CAR_COLOR_NAME,
                       I.CAR_INCOLOR_CODE,
                       I.CAR_INCOLOR_NAME,
                       F_CYVATRA_GET_EMPNAME_BY_USERID(A.APPLY_EMP_ID) AS APPLY_EMP_ID,
                        TO_CHAR(A.APPLY_DATE,'YYYY/MM/DD HH24:MI:SS') AS APPLY_DATE,
                       F_CYVATRA_GET_EMPNAME_BY_USERID(A.AUDIT_ID) AS AUDIT_ID,
                       B.TRANSFER_PRICE,
                       A.UPDATE_CONTROL_ID,
                       B.CAR_INCOLOR_ID,
                       B.CAR_COLOR_ID,
                       B.CAR_BRAND_CODE,
                       B.VIN,
                       NVL(T.DLR_PUR_PRICE, 0) + NVL(BB.SUPPLY_COLOR_PRICE, 0) +
                       NVL(DD.SUPPLY_COLOR_PRICE, 0) AS DLRPURPRICE,
                       '1' AS QTY
                  FROM T_VE_BU_TRANSFER_ORDER A
                 INNER JOIN T_VE_BU_TRANSFER_ORDER_D B ON A.TRANSFER_ORDER_ID =
                                                          B.TRANSFER_ORDER_ID
                  LEFT JOIN T_CYVATRA_LOOKUP_VALUE C ON A.STATUS = C.LOOKUP_VALUE_CODE
                                                AND C.LOOKUP_TYPE_CODE = 'VE0075'
                                                AND C.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_ORG_DLR D ON D.DLR_ID = A.TRANSFER_OUT_DLR_ID
                                           AND D.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_VE_CAR_SERIES E ON E.CAR_SERIES_ID = B.CAR_SERIES_ID
                                                 AND E.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_SMALL_CAR_TYPE F ON F.SMALL_CAR_TYPE_ID =
                                                      B.SMALL_CAR_TYPE_ID
                                                  AND F.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_VE_CAR_CONFIG G ON G.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                                 AND G.IS_ENABLE = '1'
                                       
                  LEFT JOIN T_MDM_CAR_COLOR H ON H.CAR_COLOR_ID = B.CAR_COLOR_ID
                                             AND H.IS_ENABLE = '1'                        
                  LEFT JOIN T_MDM_CAR_INCOLOR I ON I.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                                               AND I.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_ORG_DLR J ON J.DLR_ID = A.TRANSFER_IN_DLR_ID
                                           AND J.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE T ON T.CAR_CONFIG_ID =
                                                           B.CAR_CONFIG_ID
                                                       AND T.IS_ENABLE = '1'
                  LEFT JOIN T_MDM_CAR_TYPE_INCOLOR BB ON BB.CAR_CONFIG_ID=G.CAR_CONFIG_ID
                                                         AND I.CAR_INCOLOR_ID=BB.CAR_INCOLOR_ID
                                                         AND BB.IS_ENABLE='1'
                  LEFT JOIN T_MDM_CAR_TYPE_COLOR DD ON DD.CAR_CONFIG_ID=G.CAR_CONFIG_ID
                  AND H.CAR_COLOR_ID=DD.CAR_COLOR_ID
                  AND DD.CAR_INCOLOR_ID=I.CAR_INCOLOR_ID
                  AND DD.IS_ENABLE='1'                                                                       
                 WHERE 1 = 1
                        ");

            #region ... 条件 ...
            //是否为多选 车型 颜色 内饰颜色
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != null && dicParam["CAR_CONFIG_ID"].ToString() != "")
            {
                // Each comma-separated value becomes a quoted literal with inner quotes doubled,
                // giving a multi-select filter. The closing parenthesis is written with the last
                // item.
                string[] arr = dicParam["CAR_CONFIG_ID"].Split(',');

                // For CAR_CONFIG_ID "c1,c2" this emits "AND B.CAR_CONFIG_ID IN ( 'c1','c2')".
                sql.Sql(@"  AND B.CAR_CONFIG_ID IN ( ");
                // A trailing comma in the input yields an empty last item, which becomes the
                // literal ''.
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }

            // Body color and interior color use the same literal-list pattern as the configuration
            // filter.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"] != null && dicParam["CAR_COLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_COLOR_ID"].Split(',');
                sql.Sql(@"   AND B.CAR_COLOR_ID IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            // Each value is inlined with its single quotes doubled. No bound parameter is used for
            // these lists.
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"] != null && dicParam["CAR_INCOLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_INCOLOR_ID"].Split(',');
                sql.Sql(@"    AND B.CAR_INCOLOR_ID IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }

            }

            //调拨单号
            sql.Like("TRANSFER_ORDER_CODE", @"                             AND A.TRANSFER_ORDER_CODE LIKE @TRANSFER_ORDER_CODE");


            //状态
            if (dicParam.ContainsKey("STATUS") && dicParam["STATUS"] != null && dicParam["STATUS"].ToString() != "")
            {
                // STATUS may name several codes. For example, "30,40" gives "A.STATUS IN(
                // '30','40')".
                string[] arr = dicParam["STATUS"].Split(',');

                sql.Sql(@"   AND A.STATUS IN( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            // In this query DLR_ID filters on the in-dealer only. QueryTransferOrderNotPage
            // matches either side.
            sql.Sql("DLR_ID", @"AND  A.TRANSFER_IN_DLR_ID=@DLR_ID ");
            // TRANSFER_OUT_DLR_ID is a separate equality filter and can be combined with DLR_ID to
            // pick one dealer pair.
            sql.Sql("TRANSFER_OUT_DLR_ID", @" AND A.TRANSFER_OUT_DLR_ID=@TRANSFER_OUT_DLR_ID");
            // The end date is increased by one day with a strict <, so the whole END_DATE day is
            // included. An END_DATE of 2020-01-31 covers applications up to just before midnight
            // at the end of that day.
            sql.Sql("BEGIN_DATE", @"                            AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')");
            sql.Sql("END_DATE", @"                            AND A.APPLY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1");
            //VIN号
            //是否为多选 
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                //判断多选查询
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    // The list form is chosen when a comma appears after position 0. A value that
                    // begins with a comma fails IndexOf > 0 and falls through to the INSTR branch.
                    sql.Sql(@"AND B.VIN IN (" + ToQuotedList(dicParam["VIN"].ToString()) + ")");
                }
                else if (!dicParam["VIN"].Contains(",")
                    && dicParam["VIN"].ToString().Length == 17)
                {
                    // A single value of exactly 17 characters is matched by equality through a
                    // bound parameter.
                    sql.Sql("VIN", @"AND B.VIN = @VIN/*VIN*/");
                }
                else
                {
                    // Any other single value is searched as a substring with INSTR, inlined with
                    // quotes doubled. For example, "ABC12" matches every VIN containing ABC12.
                    sql.Sql(@"AND INSTR(B.VIN,'" + dicParam["VIN"].ToString().Replace("'", "''") + "')>0");
                }

            }

            #endregion
            // The newest lines come first, by detail creation date.
            sql.Sql(@"ORDER BY B.CREATED_DATE DESC");
            // This call returns one page through QueryPage. The page keys are expected in
            // dicParam.
            return sql.QueryPage(dicParam);
        }

        /// <summary>
        /// Returns line-level rows like QueryTransferOrder but without paging. DLRPURPRICE here is
        /// the configuration price alone, with no NVL or color surcharges. This query has neither a
        /// VIN column nor a VIN filter.
        /// </summary>
        public System.Data.DataTable QueryTransferOrderNotPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // APPLY_DATE comes back as a date value, not as the formatted text QueryTransferOrder
            // returns.
            sql.Sql(@"SELECT A.TRANSFER_ORDER_ID,
                                                        A.TRANSFER_ORDER_CODE,
                                                        A.STATUS,
                                                        C.LOOKUP_VALUE_NAME AS STATUS_CN,
                                                        A.TRANSFER_OUT_DLR_ID,
                                                        D.DLR_SHORT_NAME,
                                                        A.TRANSFER_IN_DLR_ID,
                                                        J.DLR_SHORT_NAME AS DLR_SHORT_NAME_IN,
                                                        B.CAR_SERIES_ID,
                                                        E.CAR_SERIES_CN AS CAR_SERIES_CN,
                                                        B.SMALL_CAR_TYPE_ID,
                                                        F.SMALL_CAR_TYPE_CODE,
                                                        F.SMALL_CAR_TYPE_CN,
                                                        G.CAR_CONFIG_ID,
                                                        G.CAR_CONFIG_CODE,
                                                        H.CAR_COLOR_CODE,
                                                        H.CAR_COLOR_NAME,
                                                        I.CAR_INCOLOR_CODE,
                                                        I.CAR_INCOLOR_NAME,
                                                        F_CYVATRA_GET_EMPNAME_BY_USERID(A.APPLY_EMP_ID) AS APPLY_EMP_ID,
                                                        A.APPLY_DATE,
                                                        F_CYVATRA_GET_EMPNAME_BY_USERID(A.AUDIT_ID) AS AUDIT_ID,
                                                        B.TRANSFER_PRICE,
                                                        A.UPDATE_CONTROL_ID,
                                                        B.CAR_INCOLOR_ID,
                                                        B.CAR_COLOR_ID,
                                                        B.CAR_BRAND_CODE,
                                                        T.DLR_PUR_PRICE AS DLRPURPRICE,
                                                        '1' AS QTY
                                                  FROM T_VE_BU_TRANSFER_ORDER A
                                                  INNER JOIN T_VE_BU_TRANSFER_ORDER_D B ON A.TRANSFER_ORDER_ID =
                                                                                          B.TRANSFER_ORDER_ID
                                                  LEFT JOIN T_CYVATRA_LOOKUP_VALUE C ON A.STATUS = C.LOOKUP_VALUE_CODE
                                                                                    AND C.LOOKUP_TYPE_CODE = 'VE0075'
                                                                                    AND C.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_ORG_DLR D ON D.DLR_ID = A.TRANSFER_OUT_DLR_ID
                                                                            AND D.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_VE_CAR_SERIES E ON E.CAR_SERIES_ID = B.CAR_SERIES_ID
                                                                                  AND E.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_SMALL_CAR_TYPE F ON F.SMALL_CAR_TYPE_ID =
                                                                                      B.SMALL_CAR_TYPE_ID
                                                                                  AND F.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_VE_CAR_CONFIG G ON G.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                                                                  AND G.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_CAR_COLOR H ON H.CAR_COLOR_ID = B.CAR_COLOR_ID
                                                                                  AND H.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_CAR_INCOLOR I ON I.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                                                                                  AND I.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_ORG_DLR J ON J.DLR_ID = A.TRANSFER_IN_DLR_ID
                                                                                  AND J.IS_ENABLE = '1'
                                                  LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE T ON T.CAR_CONFIG_ID =
                                                           B.CAR_CONFIG_ID
                                                       AND T.IS_ENABLE = '1'
                                                  WHERE 1 = 1
                        ");

            //是否为多选 车型 颜色 内饰颜色
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != null && dicParam["CAR_CONFIG_ID"].ToString() != "")
            {
                // The multi-select filters are built exactly as in QueryTransferOrder, with each
                // value inlined as a quoted literal.
                string[] arr = dicParam["CAR_CONFIG_ID"].Split(',');

                sql.Sql(@"  AND B.CAR_CONFIG_ID IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"] != null && dicParam["CAR_COLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_COLOR_ID"].Split(',');
                sql.Sql(@"   AND B.CAR_COLOR_ID IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"] != null && dicParam["CAR_INCOLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_INCOLOR_ID"].Split(',');
                sql.Sql(@"    AND B.CAR_INCOLOR_ID IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }

            }

            //调拨单号
            sql.Like("TRANSFER_ORDER_CODE", @"                             AND A.TRANSFER_ORDER_CODE LIKE @TRANSFER_ORDER_CODE");


            //状态
            if (dicParam.ContainsKey("STATUS") && dicParam["STATUS"] != null && dicParam["STATUS"].ToString() != "")
            {
                // STATUS accepts a comma list here too, for example "10,20".
                string[] arr = dicParam["STATUS"].Split(',');

                sql.Sql(@"   AND A.STATUS IN( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            // Here DLR_ID matches orders where the dealer is either the in-dealer or the
            // out-dealer.
            sql.Sql("DLR_ID", @"AND (A.TRANSFER_OUT_DLR_ID=@DLR_ID OR A.TRANSFER_IN_DLR_ID=@DLR_ID) ");
            // The out-dealer filter can narrow a DLR_ID match to one side.
            sql.Sql("TRANSFER_OUT_DLR_ID", @" AND A.TRANSFER_OUT_DLR_ID=@TRANSFER_OUT_DLR_ID");
            sql.Sql("BEGIN_DATE", @"                            AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')");
            sql.Sql("END_DATE", @"                            AND A.APPLY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1");
            // Rows are ordered by the line creation date, newest first.
            sql.Sql(@"ORDER BY B.CREATED_DATE DESC");
            // All matching rows come back in one DataTable, with no page keys needed.
            return sql.Query(dicParam);
        }
        /// <summary>
        /// 调入查询:调入专营店
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryTransferOrderApply(IDictionary<string, string> dicParam)
        {
            //通过销售区域控制分配经销商
            dicParam["HOST_DLR_ID"] = StaticConstant.MAIN_ID;
            // HOST_DLR_ID was written into the caller's dicParam just above, so the keyed price
            // fragment always has a value and the caller's dictionary keeps the key.
            SqlQueryParser sql = new SqlQueryParser();
          // Car names come from the V_VE_BASE_CARTYPECONFIG view instead of the separate master
          // tables that QueryTransferOrder joins.
          sql.Sql(@"SELECT  A.TRANSFER_ORDER_ID,
                   A.TRANSFER_ORDER_CODE,
                   A.STATUS,
                   C.LOOKUP_VALUE_NAME AS STATUS_CN,
                   A.TRANSFER_OUT_DLR_ID,
                   D.DLR_SHORT_NAME,
                   A.TRANSFER_IN_DLR_ID,
                   J.DLR_SHORT_NAME AS DLR_SHORT_NAME_IN,    
                   B.CAR_BRAND_CODE,
                   G.CAR_BRAND_CN,
                  G.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE,
                  G.BASE_CAR_SERIES_CN AS BASE_SERIES_CNCODE,
                   G.SMALL_CAR_TYPE_CN,
                   B.CAR_CONFIG_ID,
                   G.CAR_CONFIG_CODE,
                   H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                    I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                   B.TRANSFER_PRICE,
                   NVL(T.DLR_PUR_PRICE, 0) + NVL(BB.SUPPLY_COLOR_PRICE, 0) +
                   NVL(DD.SUPPLY_COLOR_PRICE, 0) AS DLRPURPRICE,
                   '1' AS QTY,
                    B.CAR_COLOR_ID,
                   B.CAR_INCOLOR_ID
              FROM T_VE_BU_TRANSFER_ORDER A
             INNER JOIN T_VE_BU_TRANSFER_ORDER_D B ON A.TRANSFER_ORDER_ID =
                                                      B.TRANSFER_ORDER_ID
              LEFT JOIN T_CYVATRA_LOOKUP_VALUE C ON A.STATUS = C.LOOKUP_VALUE_CODE
                                            AND C.LOOKUP_TYPE_CODE = 'VE0075'
                                            AND C.IS_ENABLE = '1'
              LEFT JOIN T_MDM_ORG_DLR D ON D.DLR_ID = A.TRANSFER_OUT_DLR_ID
                                       AND D.IS_ENABLE = '1'
             LEFT JOIN  V_VE_BASE_CARTYPECONFIG G ON B.CAR_CONFIG_ID=G.CAR_CONFIG_ID
              LEFT JOIN T_MDM_CAR_COLOR H ON H.CAR_COLOR_ID = B.CAR_COLOR_ID
                                         AND H.IS_ENABLE = '1'
              LEFT JOIN T_MDM_CAR_INCOLOR I ON I.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                                           AND I.IS_ENABLE = '1'
              LEFT JOIN T_MDM_ORG_DLR J ON J.DLR_ID = A.TRANSFER_IN_DLR_ID
                                       AND J.IS_ENABLE = '1'
              LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE T ON T.CAR_CONFIG_ID =
                                                       B.CAR_CONFIG_ID
                                                   AND T.IS_ENABLE = '1'
                        ");
            //经销商要等于选择的经销范围的经销商
            sql.Sql("HOST_DLR_ID", @"   AND T.DLR_ID=@HOST_DLR_ID  ");
            // The HOST_DLR_ID fragment is added before these joins, so it becomes part of the
            // price join's ON clause. It limits which price row joins; it does not drop result
            // rows.
            sql.Sql(@"
            LEFT JOIN T_MDM_CAR_TYPE_INCOLOR BB ON BB.CAR_CONFIG_ID=G.CAR_CONFIG_ID
            AND I.CAR_INCOLOR_ID=BB.CAR_INCOLOR_ID
            AND BB.IS_ENABLE='1'
              LEFT JOIN T_MDM_CAR_TYPE_COLOR DD ON DD.CAR_CONFIG_ID=G.CAR_CONFIG_ID
              AND H.CAR_COLOR_ID=DD.CAR_COLOR_ID
            AND DD.CAR_INCOLOR_ID=I.CAR_INCOLOR_ID
              AND DD.IS_ENABLE='1' 
                        ");
            // Only orders whose header and lines are both still at 10 are listed for the
            // in-dealer.
            sql.Sql(@" WHERE 1 = 1
                         AND A.STATUS='10'
                         AND B.STATUS='10'
                        ");
            // DLR_ID narrows the list to orders where that dealer is the in-dealer.
            sql.Sql("DLR_ID", @" AND A.TRANSFER_IN_DLR_ID=@DLR_ID");
            sql.Sql(@"ORDER BY B.CREATED_DATE DESC");
            // The result is not paged.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 查询调拨销售单信息
        /// </summary>
        /// <returns></returns>
        public DataTable QueryTransferSaleOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The query text is loaded from configuration under strPath plus its name.
            return DBHelper.QueryDataFromConfigNew(strPath + "查询调拨销售单", dicParam, tran);
        }

        /// <summary>
        /// Returns line-level rows for a dealer transfer report. It uses inner joins to the master
        /// tables, so a line whose configuration, small car type, colors, dealers or brand row is
        /// missing or disabled is left out. The tran argument is not passed to the query.
        /// </summary>
        public DataTable QueryDlrTransferOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // S_BIGAREA and TRANSFER_TYPE come from database functions called with the two dealer
            // IDs. STATUS is the result of F_DB_GETLOOKVALUE for lookup type VE0075, the type the
            // other queries join on for STATUS_CN.
            sql.Sql(@"SELECT A.TRANSFER_ORDER_CODE,
                               M.DLR_SHORT_NAME AS IN_DLR_NAME,
                               N.DLR_SHORT_NAME AS OUT_DLR_NAME,
                               C.CAR_CONFIG_CODE,
                               SC.SMALL_CAR_TYPE_CN,
                               C.SMALL_CAR_TYPE_ID,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS COLORNAME,
                               F.CAR_BRAND_CN,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS INNERCOLOR,
                               B.VIN,
                               F_VE_GETTRANSFERAREA(A.TRANSFER_IN_DLR_ID, A.TRANSFER_OUT_DLR_ID) S_BIGAREA,
                               F_VE_GETTRANSFERTYPE(A.TRANSFER_IN_DLR_ID, A.TRANSFER_OUT_DLR_ID,B.CAR_BRAND_CODE) TRANSFER_TYPE,
                               F_DB_GETLOOKVALUE('VE0075',A.STATUS, '') as STATUS,
                              /* DECODE(A.STATUS,
                                      '30',
                                      'PV未确认',
                                      '50',
                                      '调入店督导已确认',
                                      '60',
                                      '调出店督导已确认',
                                      '80',
                                      '调出已出库',
                                      '90',
                                      '调入已入库',
                                      'C',
                                      DECODE(A.PV_REJECT_RESULT,
                                             '1',
                                             '退回修改车型（驳回）',
                                             '2',
                                             '退回修改颜色（驳回）',
                                             '3',
                                             '退回修改车型颜色（驳回）',
                                             '4',
                                             '退回修改数量（驳回）',
                                             '5',
                                             '退回本单作废（驳回）',
                                             '6',
                                             '退回调拨量已达上限(驳回)',
                                             '7',
                                             '其它（驳回）')) AS STATUS, */
                               TO_CHAR( A.APPLY_DATE,'YYYY-MM-DD') AS APPLY_DATE 
                          FROM T_VE_BU_TRANSFER_ORDER A
                         INNER JOIN T_VE_BU_TRANSFER_ORDER_D B
                            ON A.TRANSFER_ORDER_ID = B.TRANSFER_ORDER_ID
                         INNER JOIN T_MDM_VE_CAR_CONFIG C
                            ON C.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND C.IS_ENABLE = '1'
                         INNER JOIN T_MDM_SMALL_CAR_TYPE SC
                            ON C.SMALL_CAR_TYPE_ID = SC.SMALL_CAR_TYPE_ID
                         INNER JOIN T_MDM_CAR_COLOR D
                            ON D.CAR_COLOR_ID = B.CAR_COLOR_ID
                           AND D.IS_ENABLE = '1'
                         INNER JOIN T_MDM_CAR_INCOLOR E
                            ON E.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                           AND E.IS_ENABLE = '1'
                         INNER JOIN T_MDM_ORG_DLR M
                            ON M.DLR_ID = A.TRANSFER_IN_DLR_ID
                           AND M.IS_ENABLE = '1'
                         INNER JOIN T_MDM_ORG_DLR N
                            ON N.DLR_ID = A.TRANSFER_OUT_DLR_ID
                           AND N.IS_ENABLE = '1'
                         INNER JOIN T_MDM_CAR_BRAND F
                            ON B.CAR_BRAND_CODE = F.CAR_BRAND_CODE
                           AND F.IS_ENABLE = '1' 
                         WHERE 1 = 1 
                        ");
            // The *_LIST keys are comma lists inlined through ToQuotedList. For example, "b1, b2"
            // yields "IN ( 'b1','b2' )".
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && (!StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"])))
            {
                sql.Sql(@"  AND B.CAR_BRAND_CODE IN ( " + ToQuotedList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("TRANSFER_IN_DLR_ID_LIST") && (!StringHelper.IsNullOrEmpty(dicParam["TRANSFER_IN_DLR_ID_LIST"])))
            {
                // The dealer lists go through ToQuotedInCondition with chunks of 600, so any
                // number of IDs gives IN lists of at most 600 entries each.
                sql.Sql(ToQuotedInCondition(dicParam["TRANSFER_IN_DLR_ID_LIST"], "A.TRANSFER_IN_DLR_ID", 600));
            }
            if (dicParam.ContainsKey("TRANSFER_OUT_DLR_ID_LIST") && (!StringHelper.IsNullOrEmpty(dicParam["TRANSFER_OUT_DLR_ID_LIST"])))
            {
                sql.Sql(ToQuotedInCondition(dicParam["TRANSFER_OUT_DLR_ID_LIST"], "A.TRANSFER_OUT_DLR_ID", 600));
            }
            // Configuration, color and interior color lists follow the same ToQuotedList pattern
            // as the brand list.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && (!StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"])))
            {
                sql.Sql(@"  AND B.CAR_CONFIG_ID IN ( " + ToQuotedList(dicParam["CAR_CONFIG_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && (!StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"])))
            {
                sql.Sql(@"  AND B.CAR_COLOR_ID IN (  " + ToQuotedList(dicParam["CAR_COLOR_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && (!StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"])))
            {
                sql.Sql(@"  AND B.CAR_INCOLOR_ID IN (  " + ToQuotedList(dicParam["CAR_INCOLOR_ID_LIST"]) + " ) ");
            }

            // ORG_TYPE is written into the caller's dictionary as ready-quoted SQL text and pasted
            // directly into both dealer filters. Only org types 1 and 3 pass.
            dicParam["ORG_TYPE"] = "'1','3'";
            sql.Sql(@" AND M.ORG_TYPE IN (" + dicParam["ORG_TYPE"] + ")  ");
            sql.Sql(@" AND N.ORG_TYPE IN (" + dicParam["ORG_TYPE"] + ")  ");
            // These single-value fragments bind the key as one parameter inside IN (...), so a
            // comma-separated value is compared as one string. The *_LIST keys above are the way
            // to pass several values.
            sql.Sql("TRANSFER_IN_DLR_ID", @"   AND A.TRANSFER_IN_DLR_ID IN (@TRANSFER_IN_DLR_ID)");
            sql.Sql("TRANSFER_OUT_DLR_ID", @"   AND A.TRANSFER_OUT_DLR_ID IN (@TRANSFER_OUT_DLR_ID)");
            sql.Like("TRANSFER_ORDER_CODE", @"   AND A.TRANSFER_ORDER_CODE LIKE @TRANSFER_ORDER_CODE");
            sql.Sql("CAR_CONFIG_ID", @"   AND B.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");
            sql.Sql("CAR_COLOR_ID", @"   AND B.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sql.Sql("CAR_INCOLOR_ID", @"   AND B.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");
            // BEGIN_DATE is parsed with the 'YYYY-MM-DD' format, so other date text fails in the
            // database.
            sql.Sql("BEGIN_DATE", @"   AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')");
            // This filter uses <= with +1, so it also includes rows stamped exactly at midnight
            // after END_DATE. The other queries use a strict <.
            sql.Sql("END_DATE", @"   AND A.APPLY_DATE <= TO_DATE(@END_DATE, 'YYYY-MM-DD') +1 ");
            // STATUS is an exact match on one code here, not the comma list that
            // QueryTransferOrder accepts.
            sql.Sql("STATUS", @" AND A.STATUS =@STATUS");
            
            // All rows come back unpaged in a DataTable.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 调拨单查询和调拨单审核分页（目前小于5000条数据）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryTransferOrderAudit(IDictionary<string, string> dicParam)
        {
            // The inner select keeps only enabled headers at 30 or 40 whose lines already carry
            // SALE_ORDER_ID, the states UpdateTransferPVAudit accepts. GROUP BY then folds lines
            // with equal car fields into one row per order and car.
            SqlQueryParser sql = new SqlQueryParser();
            // QX lists, for each area type, the permission levels the PV approval accepts for that
            // area. The final LIKE on QX compares the caller's level against this text.
            // TRANSFERAREA and TRANSFERTYPE are computed per row by database functions.
            sql.Sql(@" WITH TEMP AS 
                                (SELECT E.NUM,
                                      E.CAR_BRAND_CN,
                                      E.CAR_BRAND_CODE,
                                       E.TRANSFER_ORDER_ID,
                                       E.TRANSFER_ORDER_CODE,
                                       E.APPLY_DATE,
                                       E.INNAME,
                                       E.OUTNAME,
                                       E.SALE_ORDER_ID,
                                       TRANSFERAREA,
                                       TRANSFERTYPE,
                                       E.STATUS,
                                       f_db_getlookvalue('VE0075',E.STATUS,'') AS STATUSNAME,
                                       (CASE
                                         WHEN TRANSFERAREA = '同一小区' THEN
                                          '全国,地区,大区,小区'
                                         WHEN TRANSFERAREA = '同一大区不同小区' THEN
                                          '全国,地区,大区,小区'
                                         WHEN TRANSFERAREA = '同一地区不同大区' THEN
                                          '全国,地区,大区'
                                         WHEN TRANSFERAREA = '不同地区' THEN
                                          '全国'
                                       END) QX,
                                       E.SMALL_CAR_TYPE_CODE,
                               E.CAR_CONFIG_CODE,  
                               E.CAR_COLOR_NAME,
                               E.CAR_INCOLOR_NAME, 
                                       TRANSFER_IN_DLR_ID,
                                       TRANSFER_OUT_DLR_ID，
                                     E.UPDATE_CONTROL_ID  
                                  FROM (SELECT '1' AS NUM,
                                               E.CAR_BRAND_CN,
                                               B.CAR_BRAND_CODE,
                                               A.TRANSFER_ORDER_ID,
                                               A.TRANSFER_ORDER_CODE,
                                               A.APPLY_DATE,
                                               C.DLR_SHORT_NAME AS INNAME,
                                               D.DLR_SHORT_NAME AS OUTNAME,
                                               F_VE_GETTRANSFERAREA(A.TRANSFER_IN_DLR_ID,
                                                                    A.TRANSFER_OUT_DLR_ID) TRANSFERAREA,
                                               F_VE_GETTRANSFERTYPE(A.TRANSFER_IN_DLR_ID,
                                                                    A.TRANSFER_OUT_DLR_ID,
                                                                    B.CAR_BRAND_CODE) TRANSFERTYPE,
                                                                    E.SMALL_CAR_TYPE_CODE,
                               E.CAR_CONFIG_CODE,  
                               E.CAR_COLOR_NAME,
                               E.CAR_INCOLOR_NAME, 
                                               B.SALE_ORDER_ID,
                                               A.STATUS,
                                               A.TRANSFER_IN_DLR_ID,
                                               A.TRANSFER_OUT_DLR_ID，
                                              A.UPDATE_CONTROL_ID
                                          FROM T_VE_BU_TRANSFER_ORDER   A,
                                               T_VE_BU_TRANSFER_ORDER_D B,
                                               T_MDM_ORG_DLR            C,
                                               T_MDM_ORG_DLR            D,
                                               V_VE_BASE_CARTYPECONFIGCOLOR E
                                         WHERE A.STATUS IN ('30','40')
                                           AND A.IS_ENABLE = '1'
                                           AND A.TRANSFER_ORDER_ID = B.TRANSFER_ORDER_ID
                                           AND A.TRANSFER_IN_DLR_ID = C.DLR_ID
                                           AND B.SALE_ORDER_ID IS NOT NULL
                                           AND B.CAR_COLOR_ID=E.CAR_COLOR_ID
                                           AND B.CAR_INCOLOR_ID=E.CAR_INCOLOR_ID
                                           AND A.TRANSFER_OUT_DLR_ID = D.DLR_ID
                                          AND B.CAR_CONFIG_ID=E.CAR_CONFIG_ID
                        ");
            // CAR_BRAND_CODE may be a comma list here, but the user-dealer lookups below pass the
            // whole value as one brand code.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                string[] arr = dicParam["CAR_BRAND_CODE"].Split(',');

                sql.Sql(@"  AND B.CAR_BRAND_CODE IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            //调拨单号
            sql.Like("TRANSFER_ORDER_CODE", @"                   AND A.TRANSFER_ORDER_CODE LIKE @TRANSFER_ORDER_CODE");
            // With TRANSFER_IN_DLR_ID "d1", ToQuotedInCondition gives " AND (A.TRANSFER_IN_DLR_ID
            // IN ('d1')) ", and the Replace below turns it into " AND ((A.TRANSFER_IN_DLR_ID IN
            // ('d1')) ", leaving one group open.
            if (dicParam.ContainsKey("TRANSFER_IN_DLR_ID") && dicParam["TRANSFER_IN_DLR_ID"] != null && dicParam["TRANSFER_IN_DLR_ID"].ToString() != "")
            {
                // Replacing "AND" with "AND (" turns the leading " AND (" into " AND ((", which
                // opens an outer group. The out-dealer branch below closes that group, so the
                // in-dealer and out-dealer conditions always sit inside one pair of parentheses.
                // Both branches must keep emitting their halves.
                sql.Sql(ToQuotedInCondition(dicParam["TRANSFER_IN_DLR_ID"], "A.TRANSFER_IN_DLR_ID", 600).Replace("AND", "AND ("));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // The user's dealers are fetched per brand through DCommonRule.QueryUserDealer and
                // used as a comma list. CAR_BRAND_CODE is read with ToString and must be present.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"].ToString();
                //增加车品牌
                dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
                DCommonRule dCommon = new DCommonRule();
                string dlrId = dCommon.QueryUserDealer(dic);
                if (dicParam.ContainsKey("TRANSFER_OUT_DLR_ID") && dicParam["TRANSFER_OUT_DLR_ID"] != null && dicParam["TRANSFER_OUT_DLR_ID"].ToString() != "")
                {
                    // This is a placeholder that opens the outer group when an explicit out-dealer
                    // filter will follow. It keeps the parentheses balanced.
                    sql.Sql(@"AND ( A.TRANSFER_IN_DLR_ID IS NOT NULL");
                }
                else
                {
                    // The user's own dealers are used as the in-dealer set. The group opened here
                    // is closed by the out-dealer part.
                    sql.Sql(ToQuotedInCondition(dlrId, "A.TRANSFER_IN_DLR_ID", 600).Replace("AND", "AND ("));
                }
            }
            // With TRANSFER_OUT_DLR_ID "d9" the appended text is "  AND (A.TRANSFER_OUT_DLR_ID IN
            // ('d9')) )". That ANDs the out-dealer condition inside the group and then closes it.
            if (dicParam.ContainsKey("TRANSFER_OUT_DLR_ID") && dicParam["TRANSFER_OUT_DLR_ID"] != null && dicParam["TRANSFER_OUT_DLR_ID"].ToString() != "")
            {
                // The single closing ")" ends the outer group opened by the in-dealer part above.
                sql.Sql(ToQuotedInCondition(dicParam["TRANSFER_OUT_DLR_ID"], "A.TRANSFER_OUT_DLR_ID", 600).Replace("AND ", " AND ") + ")");
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // When neither dealer key is given, the two halves read " AND
                // ((A.TRANSFER_IN_DLR_ID IN (...)) " and "  OR   (A.TRANSFER_OUT_DLR_ID IN (...))
                // " followed by ")". A row then matches when either of its dealers belongs to the
                // user.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"].ToString();
                //增加车品牌
                dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
                DCommonRule dCommon = new DCommonRule();
                // The same QueryUserDealer lookup runs again here with the same inputs, because
                // this branch is independent of the in-dealer one.
                string dlrId = dCommon.QueryUserDealer(dic);
                if (dicParam.ContainsKey("TRANSFER_IN_DLR_ID") && dicParam["TRANSFER_IN_DLR_ID"] != null && dicParam["TRANSFER_IN_DLR_ID"].ToString() != "")
                {
                    // This condition pairs with an explicit in-dealer filter. It adds the closing
                    // parenthesis of the outer group.
                    sql.Sql(@" AND A.TRANSFER_OUT_DLR_ID IS NOT NULL");
                    sql.Sql(")");
                }
                else
                {
                    // "AND" becomes " OR  ", so the user's out-dealer set joins the in-dealer
                    // condition as an alternative. Orders where the user's dealers are on either
                    // side match, and the ")" after it closes the outer group.
                    sql.Sql(ToQuotedInCondition(dlrId, "A.TRANSFER_OUT_DLR_ID", 600).Replace("AND", " OR  "));
                    sql.Sql(")");
                }
            }
            //是否为多选 车型 颜色 内饰颜色
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != null && dicParam["CAR_CONFIG_ID"].ToString() != "")
            {
                // Configuration, color and interior color lists are inlined as quoted literals, as
                // in QueryTransferOrder.
                string[] arr = dicParam["CAR_CONFIG_ID"].Split(',');

                sql.Sql(@"    AND B.CAR_CONFIG_ID IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"] != null && dicParam["CAR_COLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_COLOR_ID"].Split(',');
                sql.Sql(@"     AND B.CAR_COLOR_ID IN (");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"] != null && dicParam["CAR_INCOLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_INCOLOR_ID"].Split(',');
                sql.Sql(@"     AND B.CAR_INCOLOR_ID IN (");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }

            }
            //状态通过查询条件进行限制
            if (dicParam.ContainsKey("TRANSFESTATUS") && dicParam["TRANSFESTATUS"] != null && dicParam["TRANSFESTATUS"].ToString() != "")
            {
                // TRANSFESTATUS narrows the 30/40 set to one of the two codes.
                sql.Sql("TRANSFESTATUS", @"                    AND A.STATUS=@TRANSFESTATUS");
            }
            //申请日期
            sql.Sql("BEGIN_DATE", @"                   AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')");
            // The end date plus one with a strict < includes the whole END_DATE day.
            sql.Sql("END_DATE", @"                   AND A.APPLY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1");
            //查询条件 调拨类型  调拨区域        
            sql.Sql(@"                 GROUP BY A.TRANSFER_ORDER_CODE,
                                                 E.CAR_BRAND_CN,
                                                   B.CAR_BRAND_CODE,
                                                  A.APPLY_DATE,
                                                  A.TRANSFER_ORDER_ID,
                                                  C.DLR_SHORT_NAME,
                                                  D.DLR_SHORT_NAME,
                                                  A.TRANSFER_IN_DLR_ID,
                                                  A.TRANSFER_OUT_DLR_ID,
                                                  B.SALE_ORDER_ID,
                                                  A.STATUS,
                                                  A.TRANSFER_IN_DLR_ID,
                                                  A.TRANSFER_OUT_DLR_ID,
                                                   A.UPDATE_CONTROL_ID,
                                                  E.SMALL_CAR_TYPE_CODE,
                               E.CAR_CONFIG_CODE,  
                               E.CAR_COLOR_NAME,
                               E.CAR_INCOLOR_NAME) E
                                 WHERE 1 = 1
                        ");
            // TRANSFERTYPE and TRANSFERAREA filter on the function results in the WHERE clause of
            // the derived table E, after grouping.
            sql.Sql("TRANSFERTYPE", @"           AND E.TRANSFERTYPE = @TRANSFERTYPE");
            sql.Sql("TRANSFERAREA", @"           AND E.TRANSFERAREA = @TRANSFERAREA");
            // The derived table is wrapped as TEMP so that QX, computed from TRANSFERAREA, can be
            // filtered in the final SELECT.
            sql.Sql(@"           )
                                   SELECT * FROM TEMP WHERE 1=1
                        ");

            //筛选大区 地区 全厂
            sql.Like("QX", @"AND QX LIKE @QX");

            // This returns all rows. QueryTransferOrderAuditPage is the paged twin and must be
            // kept in step with it.
            return sql.Query(dicParam);
        }
        /// <summary>
        /// 调拨单查询和调拨单审核分页（目前小于5000条数据）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTransferOrderAuditPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // The text must stay identical to QueryTransferOrderAudit, including the 30/40 filter
            // and the SALE_ORDER_ID condition, so that the paged and unpaged views agree.
            sql.Sql(@" WITH TEMP AS 
                                (SELECT E.NUM,
                                      E.CAR_BRAND_CN,
                                      E.CAR_BRAND_CODE,
                                       E.TRANSFER_ORDER_ID,
                                       E.TRANSFER_ORDER_CODE,
                                       E.APPLY_DATE,
                                       E.INNAME,
                                       E.OUTNAME,
                                       E.SALE_ORDER_ID,
                                       TRANSFERAREA,
                                       TRANSFERTYPE,
                                       E.STATUS,
                                       f_db_getlookvalue('VE0075',E.STATUS,'') AS STATUSNAME,
                                       (CASE
                                         WHEN TRANSFERAREA = '同一小区' THEN
                                          '全国,地区,大区,小区'
                                         WHEN TRANSFERAREA = '同一大区不同小区' THEN
                                          '全国,地区,大区,小区'
                                         WHEN TRANSFERAREA = '同一地区不同大区' THEN
                                          '全国,地区,大区'
                                         WHEN TRANSFERAREA = '不同地区' THEN
                                          '全国'
                                       END) QX,
                                       E.SMALL_CAR_TYPE_CODE,
                               E.CAR_CONFIG_CODE,  
                               E.CAR_COLOR_NAME,
                               E.CAR_INCOLOR_NAME, 
                                       TRANSFER_IN_DLR_ID,
                                       TRANSFER_OUT_DLR_ID，
                                     E.UPDATE_CONTROL_ID  
                                  FROM (SELECT '1' AS NUM,
                                               E.CAR_BRAND_CN,
                                               B.CAR_BRAND_CODE,
                                               A.TRANSFER_ORDER_ID,
                                               A.TRANSFER_ORDER_CODE,
                                               A.APPLY_DATE,
                                               C.DLR_SHORT_NAME AS INNAME,
                                               D.DLR_SHORT_NAME AS OUTNAME,
                                               F_VE_GETTRANSFERAREA(A.TRANSFER_IN_DLR_ID,
                                                                    A.TRANSFER_OUT_DLR_ID) TRANSFERAREA,
                                               F_VE_GETTRANSFERTYPE(A.TRANSFER_IN_DLR_ID,
                                                                    A.TRANSFER_OUT_DLR_ID,
                                                                    B.CAR_BRAND_CODE) TRANSFERTYPE,
                                                                    E.SMALL_CAR_TYPE_CODE,
                               E.CAR_CONFIG_CODE,  
                               E.CAR_COLOR_NAME,
                               E.CAR_INCOLOR_NAME, 
                                               B.SALE_ORDER_ID,
                                               A.STATUS,
                                               A.TRANSFER_IN_DLR_ID,
                                               A.TRANSFER_OUT_DLR_ID，
                                              A.UPDATE_CONTROL_ID
                                          FROM T_VE_BU_TRANSFER_ORDER   A,
                                               T_VE_BU_TRANSFER_ORDER_D B,
                                               T_MDM_ORG_DLR            C,
                                               T_MDM_ORG_DLR            D,
                                               V_VE_BASE_CARTYPECONFIGCOLOR E
                                         WHERE A.STATUS IN ('30','40')
                                           AND A.IS_ENABLE = '1'
                                           AND A.TRANSFER_ORDER_ID = B.TRANSFER_ORDER_ID
                                           AND A.TRANSFER_IN_DLR_ID = C.DLR_ID
                                           AND B.SALE_ORDER_ID IS NOT NULL
                                           AND B.CAR_COLOR_ID=E.CAR_COLOR_ID
                                           AND B.CAR_INCOLOR_ID=E.CAR_INCOLOR_ID
                                           AND A.TRANSFER_OUT_DLR_ID = D.DLR_ID
                                          AND B.CAR_CONFIG_ID=E.CAR_CONFIG_ID
                        ");
            // The brand list is inlined as quoted literals, as in the unpaged version.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                string[] arr = dicParam["CAR_BRAND_CODE"].Split(',');

                sql.Sql(@"  AND B.CAR_BRAND_CODE IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            //调拨单号
            sql.Like("TRANSFER_ORDER_CODE", @"                   AND A.TRANSFER_ORDER_CODE LIKE @TRANSFER_ORDER_CODE");
            if (dicParam.ContainsKey("TRANSFER_IN_DLR_ID") && dicParam["TRANSFER_IN_DLR_ID"] != null && dicParam["TRANSFER_IN_DLR_ID"].ToString() != "")
            {
                // Same grouping as in QueryTransferOrderAudit. This opens " AND ((" so the
                // out-dealer part below can close it.
                sql.Sql(ToQuotedInCondition(dicParam["TRANSFER_IN_DLR_ID"], "A.TRANSFER_IN_DLR_ID", 600).Replace("AND", "AND ("));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // The user's dealers are fetched per brand. CAR_BRAND_CODE must be present in
                // dicParam.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"].ToString();
                //增加车品牌
                dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
                DCommonRule dCommon = new DCommonRule();
                string dlrId = dCommon.QueryUserDealer(dic);
                if (dicParam.ContainsKey("TRANSFER_OUT_DLR_ID") && dicParam["TRANSFER_OUT_DLR_ID"] != null && dicParam["TRANSFER_OUT_DLR_ID"].ToString() != "")
                {
                    // This is a placeholder that opens the outer group when an explicit out-dealer
                    // filter follows.
                    sql.Sql(@"AND ( A.TRANSFER_IN_DLR_ID IS NOT NULL");
                }
                else
                {
                    // The user's dealers serve as the in-dealer set, and the out-dealer part below
                    // closes the group.
                    sql.Sql(ToQuotedInCondition(dlrId, "A.TRANSFER_IN_DLR_ID", 600).Replace("AND", "AND ("));
                }
            }
            if (dicParam.ContainsKey("TRANSFER_OUT_DLR_ID") && dicParam["TRANSFER_OUT_DLR_ID"] != null && dicParam["TRANSFER_OUT_DLR_ID"].ToString() != "")
            {
                // The closing ")" ends the group opened by the in-dealer part.
                sql.Sql(ToQuotedInCondition(dicParam["TRANSFER_OUT_DLR_ID"], "A.TRANSFER_OUT_DLR_ID", 600).Replace("AND ", " AND ") + ")");
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // This is the same out-dealer fallback as in QueryTransferOrderAudit. It closes
                // the group opened above with ")".
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"].ToString();
                //增加车品牌
                dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
                DCommonRule dCommon = new DCommonRule();
                string dlrId = dCommon.QueryUserDealer(dic);
                if (dicParam.ContainsKey("TRANSFER_IN_DLR_ID") && dicParam["TRANSFER_IN_DLR_ID"] != null && dicParam["TRANSFER_IN_DLR_ID"].ToString() != "")
                {
                    // This condition pairs with an explicit in-dealer filter and closes the outer
                    // group.
                    sql.Sql(@" AND A.TRANSFER_OUT_DLR_ID IS NOT NULL");
                    sql.Sql(")");
                }
                else
                {
                    // "AND" becomes " OR  ", so orders whose out-dealer is one of the user's
                    // dealers also match. The ")" after it closes the group.
                    sql.Sql(ToQuotedInCondition(dlrId, "A.TRANSFER_OUT_DLR_ID", 600).Replace("AND", " OR  "));
                    sql.Sql(")");
                }
            }
            //是否为多选 车型 颜色 内饰颜色
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != null && dicParam["CAR_CONFIG_ID"].ToString() != "")
            {
                // Car filters are built as in QueryTransferOrderAudit.
                string[] arr = dicParam["CAR_CONFIG_ID"].Split(',');

                sql.Sql(@"    AND B.CAR_CONFIG_ID IN ( ");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"] != null && dicParam["CAR_COLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_COLOR_ID"].Split(',');
                sql.Sql(@"     AND B.CAR_COLOR_ID IN (");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"] != null && dicParam["CAR_INCOLOR_ID"].ToString() != "")
            {
                string[] arr = dicParam["CAR_INCOLOR_ID"].Split(',');
                sql.Sql(@"     AND B.CAR_INCOLOR_ID IN (");
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i < arr.Length - 1)
                        sql.Sql("'" + arr[i].Replace("'", "''") + "',");
                    else
                        sql.Sql("'" + arr[i].Replace("'", "''") + "')");
                }

            }
            //状态通过查询条件进行限制
            if (dicParam.ContainsKey("TRANSFESTATUS") && dicParam["TRANSFESTATUS"] != null && dicParam["TRANSFESTATUS"].ToString() != "")
            {
                // TRANSFESTATUS selects 30 or 40 alone.
                sql.Sql("TRANSFESTATUS", @"                    AND A.STATUS=@TRANSFESTATUS");
            }
            //申请日期
            sql.Sql("BEGIN_DATE", @"                   AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')");
            sql.Sql("END_DATE", @"                   AND A.APPLY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1");
            //查询条件 调拨类型  调拨区域        
            sql.Sql(@"                 GROUP BY A.TRANSFER_ORDER_CODE,
                                                 E.CAR_BRAND_CN,
                                                   B.CAR_BRAND_CODE,
                                                  A.APPLY_DATE,
                                                  A.TRANSFER_ORDER_ID,
                                                  C.DLR_SHORT_NAME,
                                                  D.DLR_SHORT_NAME,
                                                  A.TRANSFER_IN_DLR_ID,
                                                  A.TRANSFER_OUT_DLR_ID,
                                                  B.SALE_ORDER_ID,
                                                  A.STATUS,
                                                  A.TRANSFER_IN_DLR_ID,
                                                  A.TRANSFER_OUT_DLR_ID,
                                                   A.UPDATE_CONTROL_ID,
                                                  E.SMALL_CAR_TYPE_CODE,
                               E.CAR_CONFIG_CODE,  
                               E.CAR_COLOR_NAME,
                               E.CAR_INCOLOR_NAME) E
                                 WHERE 1 = 1
                        ");
            // The type and area filters apply to the grouped rows, as in the unpaged version.
            sql.Sql("TRANSFERTYPE", @"           AND E.TRANSFERTYPE = @TRANSFERTYPE");
            sql.Sql("TRANSFERAREA", @"           AND E.TRANSFERAREA = @TRANSFERAREA");
            sql.Sql(@"           )
                                   SELECT * FROM TEMP WHERE 1=1
                        ");

            //筛选大区 地区 全厂
            sql.Like("QX", @"AND QX LIKE @QX");

            // Same query as QueryTransferOrderAudit, returned one page at a time.
            return sql.QueryPage(dicParam);
        }

        /// <summary>
        /// 查看调拨权限
        /// </summary>
        /// <returns></returns>
        public DataTable QueryTransferQX(IDictionary<string, string> dicParam)
        {
            // Returns the transfer approval level name through lookup type VE0261. Because of the
            // LEFT JOIN, an employee with no entry in T_VE_DB_TRANSFER_POPEDOM_SET still yields a
            // row, with a NULL type passed to the lookup function.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT
                               F_DB_GETLOOKVALUE('VE0261', C.TRANSFER_POPEDOM_TYPE, '') AS TRANSFER_POPEDOM_NAME /*调拨审核权限*/
                               
                          FROM T_MDM_ORG_EMPLOYEE A
                         INNER JOIN T_MDM_ORG_DEPT B ON A.DEPT_ID = B.DEPT_ID
                        ");
            // This fragment is added before the IS_ENABLE text, so it belongs to the INNER JOIN's
            // ON clause. Its position must stay the same.
            sql.Sql("DLR_ID", @"                    AND A.DLR_ID = @DLR_ID");
            sql.Sql(@"                            AND A.IS_ENABLE = '1'
                                                    AND B.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_TRANSFER_POPEDOM_SET C ON A.EMP_ID = C.EMP_ID
                          WHERE 1=1");
            // EMP_ID is added only when it is non-empty. Without it, every enabled employee that
            // passes the other conditions is returned.
            if (dicParam.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicParam["EMP_ID"]))
            {
                sql.Sql("EMP_ID", "AND A.EMP_ID=@EMP_ID");
            }

            // The DataTable is returned directly. It is not paged.
            return sql.Query(dicParam);
        }
        #endregion

        /// <summary>
        /// 调拨销售单工单发起后，更新调出单主表销售订单单VIN
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdateTransferOrderVin(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //合法性验证
            if (!(dicParam.ContainsKey("SALE_ORDER_ID")) || string.IsNullOrEmpty(dicParam["SALE_ORDER_ID"]))
            {
                throw new DataAccessException("销售单ID不能为空！");
            }
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("用户不能为空！");
            }
            // VIN is required and written as given. No length test is made here, unlike the
            // 17-character test in QueryTransferOrder.
            if (!(dicParam.ContainsKey("VIN")) || string.IsNullOrEmpty(dicParam["VIN"]))
            {
                throw new DataAccessException("VIN码为空！");
            }
            //更新销售订单明细
            int iRet = SqlQueryParser.Update(@"UPDATE T_VE_BU_TRANSFER_ORDER_D D
                 SET D.VIN               = @VIN, /*VIN码*/
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID(),
                     D.MODIFIER          = @USER_ID /* 用户ID*/
               WHERE 1 = 1
                 AND D.IS_ENABLE = '1'
                 AND D.SALE_ORDER_ID = @SALE_ORDER_ID  /*销售单ID*/", dicParam, tran, new string[] { "VIN", "USER_ID", "SALE_ORDER_ID" });
            // Lines are found by the SALE_ORDER_ID that UpdateOutTransferAudit wrote onto them.
            // Zero rows raise DataAccessException rather than ConcurrencyException, for example
            // before that approval or after DelTransferApply set IS_ENABLE "0". Every enabled line
            // of that sale order receives the same VIN.
            if (!(iRet > 0))
            {
                throw new DataAccessException("更新调拨单失败！");
            }

        }
        /// <summary>
        /// 更新调拨量
        /// 调拨量计算规则 
        /// 不同地区不受限制
        /// 同一地区不同大区和同一大区不同小区 专营店调拨量最大为7，备货量最大为4 其中小区调拨量为3
        /// 同一小区 专营店调拨量为4
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdateTransferCount(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // DTransferConfigure provides QueryMarketTransferNum and IsDlrTransferShare. Both
            // receive tran.
            DTransferConfigure dTransferConfigure = new DTransferConfigure();
            if (!(dicParam.ContainsKey("TV_YEAR")) || string.IsNullOrEmpty(dicParam["TV_YEAR"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨年份不能为空！");
            }
            if (!(dicParam.ContainsKey("TV_MONTH")) || string.IsNullOrEmpty(dicParam["TV_MONTH"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨月份不能为空！");
            }
            if (!(dicParam.ContainsKey("TYPE")) || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨类型不能为空！");
            }
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,用户ID不能为空！");
            }
            //验证专营店Id存在
            if (!(dicParam.ContainsKey("DLR_ID")) || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // CAR_BRAND_CODE is bound by every update below but is not validated among these
                // checks.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨专营店不能为空！");
            }
            //Book_Volume_1备货量 Book_Volume_2调拨量 Share_Volume实销量
            if (dicParam.ContainsKey("TYPE") && !string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                // An unknown TYPE matches no case, and the method returns without touching any
                // quota row.
                switch (dicParam["TYPE"])
                {
                    // Case 3 first reads the dealer's market number. NUM and the share test decide
                    // which counter is raised.
                    case "3":
                        //考虑备货量
                        DataTable _dtShare = dTransferConfigure.QueryMarketTransferNum(tran, dicParam);
                        // NUM is read from the first row of the market query. An empty result or a
                        // non-numeric value throws here, before any quota row changes.
                        int iCountShare = Convert.ToInt32(_dtShare.Rows[0]["NUM"].ToString().Trim());
                        int iCountShareRst = 0;
                        // Both halves require iCountShare > 0, so the condition holds exactly when
                        // NUM > 0. In that case USETARGET_VALUES1 is raised. With NUM <= 0 only
                        // the share case raises USETARGET_VALUES3. Otherwise nothing is updated
                        // and the check below throws.
                        if ((!dTransferConfigure.IsDlrTransferShare(tran, dicParam) && iCountShare > 0) || (dTransferConfigure.IsDlrTransferShare(tran, dicParam) && iCountShare > 0))
                        {
                            // NVL treats a NULL counter as 0, so a NULL USETARGET_VALUES1 ends at
                            // 1 and a value of 3 ends at 4. QueryTransferType reports TARGET1 as
                            // TARGET_VALUEOLD1 minus this counter, so each raise lowers it by one.
                            iCountShareRst = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                             SET A.USETARGET_VALUES1= NVL(A.USETARGET_VALUES1,0)+ 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                           WHERE 1 = 1
                             AND A.IS_ENABLE='1'
                             AND A.TV_YEAR = @TV_YEAR
                             AND A.TV_MONTH = @TV_MONTH
                             AND A.DLR_ID=@DLR_ID
                             AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "DLR_ID", "CAR_BRAND_CODE" });
                        }
                        else if (dTransferConfigure.IsDlrTransferShare(tran, dicParam) && iCountShare <= 0)
                        {
                            iCountShareRst = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                         SET A.USETARGET_VALUES3=NVL(A.USETARGET_VALUES3,0) + 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                       WHERE 1 = 1
                        AND A.IS_ENABLE='1'
                         AND A.TV_YEAR = @TV_YEAR
                         AND A.TV_MONTH = @TV_MONTH
                         AND A.DLR_ID=@DLR_ID
                        AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "DLR_ID", "CAR_BRAND_CODE" });
                        }
                        // Zero rows means no enabled quota row exists for this dealer, brand, year
                        // and month. The approval fails instead of going through uncounted.
                        if (!(iCountShareRst > 0))
                        {
                            throw new DataAccessException("更新调拨量失败！");
                        }
                        break;
                    // Type 1 consults neither the market number nor the share test.
                    case "1":
                        // Type "1" always consumes USETARGET_VALUES2 for this dealer, brand and
                        // month.
                        int iCountAllot = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                         SET A.USETARGET_VALUES2=NVL(A.USETARGET_VALUES2,0) + 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                       WHERE 1 = 1
                         AND A.IS_ENABLE='1'
                         AND A.TV_YEAR = @TV_YEAR
                         AND A.TV_MONTH = @TV_MONTH
                         AND A.DLR_ID=@DLR_ID
                         AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", dicParam, tran,new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "DLR_ID", "CAR_BRAND_CODE" });
                        if (!(iCountAllot > 0))
                        {
                            throw new DataAccessException("更新调拨量失败！");
                        }
                        break;
                    case "2":
                        //考虑备货量
                        DataTable _dt = dTransferConfigure.QueryMarketTransferNum(tran, dicParam);
                        // An empty market result makes Rows[0] throw IndexOutOfRangeException
                        // before any update. Text that is not a number makes Convert.ToInt32 throw
                        // FormatException.
                        int iCount = Convert.ToInt32(_dt.Rows[0]["NUM"].ToString().Trim());
                        int iCountRst = 0;
                        // This mirrors type "3" with the columns swapped. NUM > 0 raises
                        // USETARGET_VALUES3. NUM <= 0 with share raises USETARGET_VALUES1. No
                        // share and NUM <= 0 updates nothing and throws below.
                        if ((!dTransferConfigure.IsDlrTransferShare(tran, dicParam) && iCount > 0) || (dTransferConfigure.IsDlrTransferShare(tran, dicParam) && iCount > 0))
                        {
                            // With NUM > 0 the third counter rises by one, with NVL covering a
                            // NULL start.
                            iCountRst = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                         SET A.USETARGET_VALUES3=NVL(A.USETARGET_VALUES3,0) + 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                       WHERE 1 = 1
                        AND A.IS_ENABLE='1'
                         AND A.TV_YEAR = @TV_YEAR
                         AND A.TV_MONTH = @TV_MONTH
                         AND A.DLR_ID=@DLR_ID
                         AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "DLR_ID", "CAR_BRAND_CODE" });
                        }
                        else if (dTransferConfigure.IsDlrTransferShare(tran, dicParam) && iCount <= 0)
                        {
                            // This is the share branch with NUM <= 0, raising the first counter.
                            iCountRst = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                             SET A.USETARGET_VALUES1= NVL(A.USETARGET_VALUES1,0)+ 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                           WHERE 1 = 1
                             AND A.IS_ENABLE='1'
                             AND A.TV_YEAR = @TV_YEAR
                             AND A.TV_MONTH = @TV_MONTH
                             AND A.DLR_ID=@DLR_ID
                             AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "DLR_ID", "CAR_BRAND_CODE" });
                        }
                        if (!(iCountRst > 0))
                        {
                            throw new DataAccessException("更新调拨量失败！");
                        }
                        break;
                }
            }
        }

        /// <summary>
        ///驳回
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdateTransferOutNumReject(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!(dicParam.ContainsKey("TV_YEAR")) || string.IsNullOrEmpty(dicParam["TV_YEAR"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨年份不能为空！");
            }
            if (!(dicParam.ContainsKey("TV_MONTH")) || string.IsNullOrEmpty(dicParam["TV_MONTH"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨月份不能为空！");
            }
            if (!(dicParam.ContainsKey("TYPE")) || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨类型不能为空！");
            }
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,用户ID不能为空！");
            }
            // Only the in-dealer is required. The out-dealer's counters are not changed by this
            // method.
            if (!(dicParam.ContainsKey("TRANSFER_IN_DLR_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_IN_DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调入专营店不能为空！");
            }
            // Here rejection gives back one unit, for the in-dealer only. Type 3 returns it to
            // VALUES1, type 1 to VALUES2 and type 2 to VALUES3. These filters have no brand
            // condition, so every enabled row for that dealer and month is decremented.
            if (dicParam.ContainsKey("TYPE") && !string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                switch (dicParam["TYPE"])
                {
                    case "3":
                        // Without NVL a NULL counter stays NULL after subtracting 1, and the row
                        // still counts as updated.
                        int iCountShare = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                             SET A.USETARGET_VALUES1= A.USETARGET_VALUES1- 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                           WHERE 1 = 1
                             AND A.IS_ENABLE='1'
                             AND A.TV_YEAR = @TV_YEAR
                             AND A.TV_MONTH = @TV_MONTH
                             AND A.DLR_ID=@TRANSFER_IN_DLR_ID", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "TRANSFER_IN_DLR_ID" });
                        if (!(iCountShare > 0))
                        {
                            throw new DataAccessException("更新调拨量失败！");
                        }
                        break;
                    case "1":
                        // The counter's value is not tested, so a counter at 0 becomes -1 and one
                        // at 4 becomes 3.
                        int iCountAllot = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                         SET A.USETARGET_VALUES2=A.USETARGET_VALUES2 - 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                       WHERE 1 = 1
                         AND A.IS_ENABLE='1'
                         AND A.TV_YEAR = @TV_YEAR
                         AND A.TV_MONTH = @TV_MONTH
                         AND A.DLR_ID=@TRANSFER_IN_DLR_ID", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "TRANSFER_IN_DLR_ID" });
                        if (!(iCountAllot > 0))
                        {
                            throw new DataAccessException("更新调拨量失败！");
                        }
                        break;
                    case "2":
                        // Type 2 gives back the third counter for the in-dealer, with no NVL.
                        int iCountShareEnd = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                         SET A.USETARGET_VALUES3=A.USETARGET_VALUES3 - 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                       WHERE 1 = 1
                        AND A.IS_ENABLE='1'
                         AND A.TV_YEAR = @TV_YEAR
                         AND A.TV_MONTH = @TV_MONTH
                         AND A.DLR_ID=@TRANSFER_IN_DLR_ID", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "TRANSFER_IN_DLR_ID" });
                        if (!(iCountShareEnd > 0))
                        {
                            throw new DataAccessException("更新调拨量失败！");
                        }
                        break;
                }
            }
        }

        /// <summary>
        ///  专营店调拨（PV）驳回
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdateTransferCountPVReject(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!(dicParam.ContainsKey("TV_YEAR")) || string.IsNullOrEmpty(dicParam["TV_YEAR"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨年份不能为空！");
            }
            if (!(dicParam.ContainsKey("TV_MONTH")) || string.IsNullOrEmpty(dicParam["TV_MONTH"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨月份不能为空！");
            }
            if (!(dicParam.ContainsKey("TYPE")) || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调拨类型不能为空！");
            }
            if (!(dicParam.ContainsKey("USER_ID")) || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,用户ID不能为空！");
            }
            if (!(dicParam.ContainsKey("TRANSFER_IN_DLR_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_IN_DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调入专营店不能为空！");
            }
            // Both dealer IDs are required, because the give-back touches both dealers and only
            // when neither is online.
            if (!(dicParam.ContainsKey("TRANSFER_OUT_DLR_ID")) || string.IsNullOrEmpty(dicParam["TRANSFER_OUT_DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DTransferOrder.UpdateInTransferConfirm,调出专营店不能为空！");
            }
            //调入、调出专营店均未上线时才回退调拨量
            if (dicParam.ContainsKey("TYPE") && !string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                switch (dicParam["TYPE"])
                {
                    // The type gives back the column UpdateTransferCount counted: 1 to VALUES2,
                    // 2 to VALUES3 and 3 to VALUES1, as in UpdateTransferOutNumReject.
                    case "1":
                        // DLR_ID is written into the caller's dicParam before each IsDlrOnline
                        // call, so the caller's dictionary ends with whichever dealer was tested
                        // last.
                        dicParam["DLR_ID"] = dicParam["TRANSFER_IN_DLR_ID"];
                        // If the in-dealer is online, the empty branch does nothing and the case
                        // ends without giving anything back.
                        if (IsDlrOnline(dicParam))
                        {

                        }
                        else
                        {
                            dicParam["DLR_ID"] = dicParam["TRANSFER_OUT_DLR_ID"];
                            // The out-dealer is tested only when the in-dealer is not online. The
                            // counter changes only when both tests return false.
                            if (IsDlrOnline(dicParam))
                            {

                            }
                            else
                            {
                                // One statement decrements the rows of both dealers. The check
                                // that follows needs only one affected row to pass.
                                int iCountShare = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                             SET A.USETARGET_VALUES2= A.USETARGET_VALUES2- 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                           WHERE 1 = 1
                             AND A.IS_ENABLE='1'
                             AND A.TV_YEAR = @TV_YEAR
                             AND A.TV_MONTH = @TV_MONTH
                             AND (A.DLR_ID=@TRANSFER_IN_DLR_ID
                             OR A.DLR_ID=@TRANSFER_OUT_DLR_ID)", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "TRANSFER_IN_DLR_ID", "TRANSFER_OUT_DLR_ID" });
                                if (!(iCountShare > 0))
                                {
                                    throw new DataAccessException("更新调拨量失败！");
                                }
                            }
                        }
                        break;
                    // Case 2 uses the same online tests and gives back USETARGET_VALUES3 for both
                    // dealers.
                    case "2":
                        dicParam["DLR_ID"] = dicParam["TRANSFER_IN_DLR_ID"];
                        if (IsDlrOnline(dicParam))
                        {

                        }
                        else
                        {
                            dicParam["DLR_ID"] = dicParam["TRANSFER_OUT_DLR_ID"];
                            if (IsDlrOnline(dicParam))
                            {

                            }
                            else
                            {
                                int iCountAllot = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                         SET A.USETARGET_VALUES3=A.USETARGET_VALUES3 - 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                       WHERE 1 = 1
                         AND A.IS_ENABLE='1'
                         AND A.TV_YEAR = @TV_YEAR
                         AND A.TV_MONTH = @TV_MONTH
                         AND (A.DLR_ID=@TRANSFER_IN_DLR_ID
                         OR A.DLR_ID=@TRANSFER_OUT_DLR_ID)", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "TRANSFER_IN_DLR_ID", "TRANSFER_OUT_DLR_ID" });
                                // One affected row is enough to pass, even if only one of the two
                                // dealers has a quota row.
                                if (!(iCountAllot > 0))
                                {
                                    throw new DataAccessException("更新调拨量失败！");
                                }
                            }
                        }
                        break;
                    // Case 3 uses the same online tests and gives back USETARGET_VALUES1.
                    case "3":
                        dicParam["DLR_ID"] = dicParam["TRANSFER_IN_DLR_ID"];
                        if (IsDlrOnline(dicParam))
                        {

                        }
                        else
                        {
                            dicParam["DLR_ID"] = dicParam["TRANSFER_OUT_DLR_ID"];
                            if (IsDlrOnline(dicParam))
                            {

                            }
                            else
                            {
                                int iCountShare = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                         SET A.USETARGET_VALUES1=A.USETARGET_VALUES1 - 1,A.LAST_UPDATED_DATE=SYSDATE,A.MODIFIER=@USER_ID
                       WHERE 1 = 1
                        AND A.IS_ENABLE='1'
                         AND A.TV_YEAR = @TV_YEAR
                         AND A.TV_MONTH = @TV_MONTH
                         AND (A.DLR_ID=@TRANSFER_IN_DLR_ID
                         OR A.DLR_ID=@TRANSFER_OUT_DLR_ID)", dicParam, tran, new string[] { "USER_ID", "TV_YEAR", "TV_MONTH", "TRANSFER_IN_DLR_ID", "TRANSFER_OUT_DLR_ID" });
                                if (!(iCountShare > 0))
                                {
                                    throw new DataAccessException("更新调拨量失败！");
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 判断专营店是否已上线
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private bool IsDlrOnline(IDictionary<string, string> dicParam)
        {
            // Counts enabled dealer rows with ONLINE_FLAG "2" in the MDM schema. The caller
            // supplies the dealer in DLR_ID.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT COUNT(1)
                            FROM MDM.T_MDM_ORG_DLR D
                        ");
            // The WHERE keyword lives in this fragment, which is added only when DLR_ID is
            // present. Callers set DLR_ID before every call.
            sql.Sql("DLR_ID", "   WHERE D.DLR_ID = @DLR_ID");
            sql.Sql(@"     AND D.IS_ENABLE = '1'
                             AND D.ONLINE_FLAG = '2'
                        ");
            // No transaction is passed to this query, unlike the quota updates around its calls.
            DataTable dt = sql.Query(dicParam);
            // The dealer counts as online only when an enabled row with ONLINE_FLAG '2' exists. No
            // row and a zero count both give false.
            if (dt != null && dt.Rows.Count > 0)
            {
                // COUNT without GROUP BY yields one row, so the count value decides. A count of 1
                // gives true and 0 gives false.
                int iCount = int.Parse(dt.Rows[0][0].ToString());
                if (iCount > 0)
                {
                    return true;
                }
                else { return false; }
            }
            else { return false; }
        }

        /// <summary>
        /// 调拨单信息反馈
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpDataNewTransferOrderToDFI(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A new GUID is used as the unique flag for every procedure call.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            // resultDic is replaced by the procedure's result on the next lines.
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            // The descriptor string gives the procedure name, then each parameter as
            // name:type:direction:size, then the execution mode, separated by "-" and ",".
            string strProcedure = "P_DFI_IS_CAR_TRANSFER_FEEDBACK-V_DLR_ID:varchar2:INPUT:36,\r\n                                                      V_TRANSFER_ORDER_ID:varchar2:INPUT:50-executeNonQuery";
            // V_DLR_ID and V_TRANSFER_ORDER_ID are read without a check. They are passed in the
            // order the descriptor lists the parameters.
            string[] arrValues = new string[] { dicParam["V_DLR_ID"].ToString(), dicParam["V_TRANSFER_ORDER_ID"].ToString() };
            // tran is not passed to CallStoredProcedure, and null is given as its last argument.
            // The result is cast to Dictionary<string, object>, so a different returned type
            // throws InvalidCastException.
            resultDic = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strProcedure, arrValues, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return resultDic;
        }

        /// <summary>
        /// 将逗号分隔的值转为带引号的SQL列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToQuotedList(string values)
        {
            // Each entry is trimmed of spaces and of any surrounding single quotes, and inner
            // quotes are doubled before it is wrapped. Both " x , 'y' " and "x,y" become
            // "'x','y'". A trailing comma yields an extra "''" entry.
            string[] arr = values.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                // For example, " ab'c " becomes 'ab''c': it is trimmed, any surrounding quotes are
                // removed, and the inner quote is doubled.
                arr[i] = "'" + arr[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            // The entries are joined with commas and no spaces, ready to sit inside IN ( ... ).
            return string.Join(",", arr);
        }

        /// <summary>
        /// 将逗号分隔的值按指定数量分组，转为以OR连接的带引号IN条件
        /// </summary>
        /// <param name="values"></param>
        /// <param name="column"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static string ToQuotedInCondition(string values, string column, int size)
        {
            // The values are cut into chunks of at most size entries, and each chunk becomes its
            // own IN list. For "a,b,c" with size 2 the result is " AND (col IN ('a','b') OR col IN
            // ('c')) ". A long dealer list therefore never puts more than size literals into one
            // IN. The leading " AND (" is what the audit queries rewrite with Replace, so its
            // exact spelling matters to them.
            string[] arr = values.Split(',');
            List<string> parts = new List<string>();
            // size must be at least 1, because with 0 the index i never advances. The loop runs
            // once per chunk: 1300 IDs with size 600 give chunks of 600, 600 and 100.
            for (int i = 0; i < arr.Length; i += size)
            {
                // The last chunk is shorter when the count is not a multiple of size. With 5
                // values and size 2 the chunks hold 2, 2 and 1.
                string[] chunk = new string[Math.Min(size, arr.Length - i)];
                Array.Copy(arr, i, chunk, 0, chunk.Length);
                // Each chunk is joined back with commas and passed to ToQuotedList, which trims
                // and quotes every entry.
                parts.Add(column + " IN (" + ToQuotedList(string.Join(",", chunk)) + ")");
            }
            // An empty values string still yields one chunk holding one empty entry, which
            // produces " AND (col IN ('')) ".
            return " AND (" + string.Join(" OR ", parts.ToArray()) + ") ";
        }

    }
}
