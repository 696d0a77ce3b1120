/*
 * Records a big-client sales return inside the caller's transaction. The single method validates
 * the input dictionary and fills it with defaults, generated IDs, a return code and looked-up
 * values. It then inserts a return header and one detail row, moves the VIN's dealer stock record
 * to state PR102 and writes a vehicle transfer record. The same dicData object serves as both
 * input and shared parameter bag, so each step adds keys that later statements read. When a
 * matching type 4 sale order is not in state 10, its detail and the linked VIP order are flagged
 * too, and each write that changes no row raises ConcurrencyException without committing or
 * rolling back tran.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

using EVRILIO.Tools;

using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurReturnOrder
    {
        #region 大客户非PV中DCC付款，回退派车和销售订单时销退申请单新增数据
        /// <summary>
        /// 大客户非PV中DCC付款，回退派车和销售订单时销退申请单新增数据
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicData">新销退订单参数</param>
        /// <returns>IDictionary<string,object>数据字典</returns>
        public IDictionary<string, object> AddReturnOrderForBigClientReturn(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Never filled in below, so every path that returns gives back an empty dictionary.
            // Results reach the caller only through the keys written into dicData.
            IDictionary<string, object> dicRtn = new Dictionary<string, object>();
            // These defaults are written before validation and overwrite any caller value.
            // RETURN_STATUS 102 is stored in both the header and the detail row.
            dicData["RETURN_STATUS"] = "102"; //主表通知专营店状态：默认值
            dicData["PUR_RETURN_TYPE"] = "11"; //销退类型：默认值，大客户销退
            string strRtnMsg = string.Empty;
            int iRes = 0;
            string strOrgCarConfigID = string.Empty;
            //数据验证
            if (dicData != null)
            {
                // Each required key must be present and non-empty, and a failed check stops the
                // method before any SQL runs. Keys used later, such as MOVE_STATE, DLR_ID, CAR_ID
                // and UPDATE_CONTROL_CAR_STORE_ID, are not checked here.
                if (!dicData.ContainsKey("RETURN_DLR_ID") || string.IsNullOrEmpty(dicData["RETURN_DLR_ID"].ToString()))
                {
                    throw (new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取销退专营店ID失败！"));
                }
                if (!dicData.ContainsKey("VIN") || string.IsNullOrEmpty(dicData["VIN"].ToString()))
                {
                    throw (new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取VIN失败！"));
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw (new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取品牌编码失败！"));
                }
                if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"].ToString()))
                {
                    throw (new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取整车采购单明细ID失败！"));
                }
                if (!dicData.ContainsKey("RETURN_AMOUNT") || string.IsNullOrEmpty(dicData["RETURN_AMOUNT"].ToString()))
                {
                    throw (new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取销退车款失败！"));
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw (new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取当前登录用户ID失败！"));
                }
            }
            else
            {
                throw (new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AddReturnOrder,获取数据输入参数失败！"));
            }

            //获取车型配置网点关系ID
            SqlQueryParser sqlQry = new SqlQueryParser();
            // Looks up the configuration-to-dealer link using the CAR_CONFIG_ID and DLR_ID
            // fragments, with parameters read from dicData. This query is not given tran.
            sqlQry.Sql(@"SELECT A.ORG_CAR_CONFIG_ID FROM T_VE_DB_VE_ORG_CAR_CONFIG A
                        ");
            sqlQry.Sql("CAR_CONFIG_ID", @"WHERE A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.CHAR);
            sqlQry.Sql("DLR_ID", @"AND A.DLR_ID=@DLR_ID", DbDataType.CHAR);
            DataTable dtb = sqlQry.Query(dicData);
            // Only the first matching row is used. With no match, ORG_CAR_CONFIG_ID is stored as
            // an empty string and the detail insert still goes ahead with it.
            if (dtb != null && dtb.Rows.Count > 0)
            {
                strOrgCarConfigID = dtb.Rows[0]["ORG_CAR_CONFIG_ID"].ToString();
            }
            dicData["ORG_CAR_CONFIG_ID"] = strOrgCarConfigID;

            //RETURN_DLR_ID:汽车专营店库存所属专营店ID,ORDER_CODE:汽车专营店整车入库单,出库单，焊装上线单，整车销售日报单，销售订单，销货退回单，销退入库单，大客户代垫增补，退补车，赊销开票单
            string strPurReturnCode = DBHelper.GetOrderCode(tran, OrderCodeType.汽车专营店销货退回单, dicData["RETURN_DLR_ID"]);
            dicData["PUR_RETURN_CODE"] = strPurReturnCode;

            // Header and detail get separate GUIDs. The detail row links to the header through
            // PUR_RETURN_ID.
            string strPurReturnId = StringHelper.GetGUID();
            dicData["PUR_RETURN_ID"] = strPurReturnId;

            string strPurReturnDId = StringHelper.GetGUID();
            dicData["PUR_RETURN_D_ID"] = strPurReturnDId;

            // A separate dictionary keeps the lookup query bound to MOVE_STATE alone. MOVE_STATE
            // is read straight from dicData, so it must be present.
            IDictionary<string, string> dicAllData = new Dictionary<string, string>();
            dicAllData["MOVE_STATE"] = dicData["MOVE_STATE"].ToString();

            SqlQueryParser sqlQryAllot = new SqlQueryParser();
            sqlQryAllot.Sql(@"SELECT A.ATTRIBUTE1
                          FROM T_CYVATRA_LOOKUP_VALUE A
                         WHERE A.LOOKUP_TYPE_CODE = 'VE0276'
                        ");
            sqlQryAllot.Sql("MOVE_STATE", @"   AND A.LOOKUP_VALUE_CODE = @MOVE_STATE", DbDataType.CHAR);
            DataTable dtRes = sqlQryAllot.Query(dicAllData);
            // The VE0276 lookup maps the vehicle's move state to the big-client return type. With
            // no match, a plain Exception is thrown after the order code is drawn but before any
            // insert.
            if (dtRes != null && dtRes.Rows.Count > 0)
            {
                dicData["BIG_CUS_RETURN_TYPE"] = dtRes.Rows[0]["ATTRIBUTE1"].ToString();
            }
            else
            {
                throw new Exception("获取PV大客户销退类型失败！");
            }
            
            //新增T_VE_BU_PUR_RETURN_ORDER一行数据
            string strSqlAdd = @"INSERT INTO T_VE_BU_PUR_RETURN_ORDER /*销退申请单*/
                        (PUR_RETURN_ID,
                        PUR_RETURN_CODE,
                        PUR_RETURN_TYPE,
                        RETURN_DLR_ID,
                        PURCHASE_DLR_ID,
                        OUT_DLR_ID,                        
                        RETURN_DATE,
                        RETURN_STATUS,
                        DELIVER_MODE_CODE,
                        BIG_CUS_RETURN_TYPE,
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
                        SYSDATE, /*RETURN_DATE:销退日期*/
                        @RETURN_STATUS, /*RETURN_STATUS:销退状态*/
                        @DELIVER_MODE_CODE,
                        @BIG_CUS_RETURN_TYPE,
                        @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                        @USER_ID, /*CREATOR:创建人*/
                        @USER_ID /*MODIFIER:最后更新人员*/)";
            // Only the listed keys are bound as parameters. USER_ID fills both CREATOR and
            // MODIFIER, and RETURN_DATE comes from the database clock. Zero affected rows is
            // treated as a concurrency failure.
            iRes = SqlQueryParser.Update(strSqlAdd, dicData, tran, "PUR_RETURN_ID", "PUR_RETURN_CODE", "RETURN_DLR_ID", "PURCHASE_DLR_ID", "OUT_DLR_ID", "CAR_BRAND_CODE", "USER_ID",
                "PUR_RETURN_TYPE", "RETURN_STATUS", "DELIVER_MODE_CODE", "BIG_CUS_RETURN_TYPE");
            if (!(iRes > 0))
            {
                throw new ConcurrencyException();
            }
            //新增T_VE_BU_PUR_RETURN_ORDER_D一行数据
            string strDlrPurRtnDAdd = @"INSERT INTO T_VE_BU_PUR_RETURN_ORDER_D /*销退申请明细单*/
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
                 @CAR_STOCK_HOUSE_ID,                 
                 @RETURN_AMOUNT, /*RETURN_AMOUNT:销退车款*/
                 1, /*RETURN_QTY:销退数量  可重复*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 @RETURN_STATUS /*RETURN_STATUS:销退状态*/)";
            // The detail row always carries quantity 1 and stores CAR_STOCK_HOUSE_ID in
            // PUR_RETURN_HOUSE_ID. It has to follow the header insert because it references the
            // new PUR_RETURN_ID.
            iRes = SqlQueryParser.Update(strDlrPurRtnDAdd, dicData, tran, "PUR_RETURN_D_ID", "PUR_RETURN_ID", "PUR_ORDER_D_ID", "CAR_ID", "VIN", "ORG_CAR_CONFIG_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID",
                "CAR_INCOLOR_ID", "OUT_HOUSE_ID", "RETURN_AMOUNT", "CAR_BRAND_CODE", "USER_ID", "RETURN_STATUS", "CAR_STOCK_HOUSE_ID");            
            if (!(iRes > 0))
            {
                throw new ConcurrencyException();
            }

            //修改销退申请单主表状态：销退状态,大客户PV销退类型
            string strUpdatePurRtnAll = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A
                 SET A.RETURN_STATUS       = A.RETURN_STATUS,
                     A.BIG_CUS_RETURN_TYPE = A.BIG_CUS_RETURN_TYPE 
               WHERE A.PUR_RETURN_ID=@PUR_RETURN_ID";
            // Each column is set to its current value, so the stored status and type stay as
            // inserted. The method relies only on the row count, which must be positive for the
            // header just inserted.
            iRes = SqlQueryParser.Update(strUpdatePurRtnAll, dicData, tran, "PUR_RETURN_ID");
            if (!(iRes > 0))
            {
                throw new ConcurrencyException();
            }            
            #region [库存表]
            // Optimistic locking: the stock row is updated only if its UPDATE_CONTROL_ID still
            // equals the token the caller read. The old MOVE_STATE moves to PRE_MOVE_STATE, the
            // state becomes PR102 and a new token is issued. A second call with the same token
            // therefore matches no row and throws.
            string updateStoreStateSql = @" UPDATE T_MDM_DLR_CAR_STORE CS
                  SET PRE_MOVE_STATE    = MOVE_STATE,
                      MOVE_STATE        = 'PR102',
                      LAST_UPDATED_DATE = SYSDATE,
                      MODIFIER          = @USER_ID,
                      UPDATE_CONTROL_ID = SYS_GUID()
                WHERE CS.VIN = @VIN                  
                  AND CS.UPDATE_CONTROL_ID = @UPDATE_CONTROL_CAR_STORE_ID";
            iRes = SqlQueryParser.Update(updateStoreStateSql, dicData, tran, "USER_ID", "VIN", "UPDATE_CONTROL_CAR_STORE_ID");
            if (!(iRes > 0))
            {
                throw new ConcurrencyException();
            }
            #endregion          
            
            //插入车籍履历,转移日期不传
            dicData["DLR_ID"] = dicData["DLR_ID"];
            // DLR_ID must already be in dicData, since the line above reads it. The transfer runs
            // from RETURN_DLR_ID to DLR_ID, both place type 2, and points at the new return bill
            // by ID and code with bill type 4. The whole dicData, with every key added above, is
            // passed on.
            dicData["CHANGE_EMP_ID"] = dicData["USER_ID"].ToString();
            dicData["TAGET_PLACE_ID"] = dicData["DLR_ID"];
            dicData["TAGET_PLACE_TYPE"] = "2";                 //专营店
            dicData["SOURCE_PLACE_ID"] = dicData["RETURN_DLR_ID"];
            dicData["SOURCE_PLACE_TYPE"] = "2";                //专营店
            dicData["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"];
            dicData["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"];
            dicData["CHANGE_BILL_TYPE"] = "4";                 //销退单
            dicData["CHANGE_TYPE_ID"] = "PVBIGCUS";            //PV大客户申请车辆转移
            dCarChange.AddCarChangeRecord(tran, dicData);

            //当存在销售订单时，要做的事情
            DataTable SalDt = QuerySaleOrder(dicData);
            // Only the first sale order row is examined. If its state is 10, or its sale type is
            // anything but 4, the method returns with the return order, stock and transfer writes
            // already done. Only type 4 orders in another state get the three updates below.
            if (SalDt.Rows.Count > 0)
            {
                IDictionary<string, string> dicNewData = new Dictionary<string, string>();
                if (SalDt.Rows[0]["SALE_ORDER_STATE"].ToString() == "10")
                {
                    return dicRtn;
                }
                else if (SalDt.Rows[0]["SALE_TYPE_ID"].ToString() != "4")
                {
                    return dicRtn;
                }
                // Parameters for the sale and VIP updates come from the first row, including each
                // table's UPDATE_CONTROL_ID token. Each update below therefore matches only rows
                // unchanged since QuerySaleOrder read them.
                dicNewData["USER_ID"] = dicData["USER_ID"];
                dicNewData["UPDATE_CONTROL_ID_SALE_D"] = SalDt.Rows[0]["UPDATE_CONTROL_D_ID"].ToString();//销售订单明细表的UPDATE_CONTROL_ID
                dicNewData["SALE_ORDER_ID"] = SalDt.Rows[0]["SALE_ORDER_ID"].ToString();                 //销售订单ID
                dicNewData["VIP_ORDER_ID"] = SalDt.Rows[0]["VIP_ORDER_ID"].ToString();                   //VIP订单ID
                dicNewData["UPDATE_CONTROL_ID_VIP_M"] = SalDt.Rows[0]["UPDATE_CONTROL_ID_VIP_M"].ToString();//VIP订单主表的UPDATE_CONTROL_ID
                dicNewData["UPDATE_CONTROL_ID_VIP_D"] = SalDt.Rows[0]["UPDATE_CONTROL_ID_VIP_D"].ToString();//VIP订单明细表的UPDATE_CONTROL_ID

                //1、修改销售订单明细表中的异常状态，异常类型
                string upSaleOrd = @"UPDATE T_VE_BU_SALE_ORDER_D A
                 SET A.ABNORMAL_STATE  = DECODE(A.SALE_ORDER_STATE,'03','11','02','11','01','11','15'),
                     A.ABNORMAL_TYPE=DECODE(A.SALE_ORDER_STATE,'03','1','02','1','01','1','2'),
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE A.SALE_ORDER_ID = @SALE_ORDER_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_SALE_D";
                // The DECODE maps sale order states 01, 02 and 03 to abnormal state 11 and type 1.
                // Any other state, for example 05, gives state 15 and type 2. Zero rows means the
                // detail changed after it was read.
                iRes = SqlQueryParser.Update(upSaleOrd, dicNewData, tran, "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID_SALE_D");
                if (!(iRes > 0))
                {
                    throw (new ConcurrencyException());
                }
                //2、修改VIP订单主表状态
                string upVipOrdMst = @"UPDATE T_VE_BU_VIP_ORDER B
                 SET B.VIP_ORDER_STATUS  = 'Z1',
                     B.MODIFIER          = @USER_ID,
                     B.LAST_UPDATED_DATE = SYSDATE,
                     B.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE B.VIP_ORDER_ID = @VIP_ORDER_ID
                 AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_VIP_M";
                // The VIP order header is set to status Z1, guarded by its own token. A failure
                // throws and leaves every earlier write in tran for the caller to roll back.
                iRes = SqlQueryParser.Update(upVipOrdMst, dicNewData, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_M");
                if (!(iRes > 0))
                {
                    throw new ConcurrencyException();
                }
                //3、修改VIP明细订单表状态
                string upVvipOrdDtl = @"UPDATE T_VE_BU_VIP_ORDER_D D
                 SET D.VIP_ORDER_STATUS  = 'Z1',
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE D.VIP_ORDER_ID = @VIP_ORDER_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_VIP_D";
                // The detail update matches by VIP_ORDER_ID plus the one token taken from the
                // first sale row, so it reaches only detail rows still holding that token.
                iRes = SqlQueryParser.Update(upVvipOrdDtl, dicNewData, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_D");
                if (!(iRes > 0))
                {
                    throw new ConcurrencyException();
                }
            }
            // Reached when no sale order row is found, or after all three sale and VIP updates
            // succeed.
            return dicRtn;
        }
        #endregion
    }
}
