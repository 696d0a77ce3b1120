/*
 * Creates a special vehicle purchase order inside the caller's transaction, in the order the steps
 * must run. It checks required keys in the input dictionary, gets an order code for the dealer
 * from DBHelper.GetOrderCode and a new GUID, inserts one header row into T_VE_BU_PUR_ORDER and one
 * detail row into T_VE_BU_PUR_ORDER_D, then writes a change record through dBillChange. The
 * caller's dictionary is the shared parameter bag: each step writes derived keys into it (codes,
 * IDs, order type, BILL_* fields) that later steps bind as SQL parameters, so the order of those
 * assignments matters. AddSpecialPurchaseOrder chooses the order type from the customer data.
 * AddSpecialOCFPurchaseOrder fixes the type at "2", stamps confirm and audit dates, sets an OCF
 * flag and stores OCF_ORDER_NO on the detail. Both return the new header ID, header code and
 * detail ID in a result dictionary.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    ///数据库操作类
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 数据库操作方法：整车特殊采购单制单
        /// </summary>
        public System.Collections.Generic.IDictionary<string, object> AddSpecialPurchaseOrder(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dicData)
        {
            // No commit or rollback appears in this method; every insert runs on tran, which the
            // caller owns, so the caller decides what happens to earlier inserts when a later step
            // throws.
            System.Collections.Generic.IDictionary<string, object> dicRes = new System.Collections.Generic.Dictionary<string, object>();
            int iRes = 0;

            #region 参数验证
            // Each check requires the key to be present and non-empty; the first one that fails
            // throws DataAccessException with a message naming the field, before any order code is
            // generated or row written. Keys not checked here, such as SUPPLY_ID or the price
            // fields, are bound as the caller sent them.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("CASH_TYPE_ID") || string.IsNullOrEmpty(dicData["CASH_TYPE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取资金类型ID失败！");
                }
                if (!dicData.ContainsKey("DELIVER_MODE_ID") || string.IsNullOrEmpty(dicData["DELIVER_MODE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取送货方式ID失败！");
                }
                if (!dicData.ContainsKey("SEND_SH_ID") || string.IsNullOrEmpty(dicData["SEND_SH_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取发车仓库ID失败！");
                }
                if (!dicData.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取车型配置ID失败！");
                }
                if (!dicData.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicData["CAR_COLOR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取车身颜色ID失败！");
                }
                if (!dicData.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取内饰ID失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取品牌编码失败！");
                }
            }
            #endregion

            #region 参数准备
            //采购单号
            string purOrderCode = DBHelper.GetOrderCode(tran, OrderCodeType.特殊采购单, dicData["DLR_ID"].ToString());
            // The code is written back into dicData because the header insert, the detail insert
            // and the detail code all read it from there under PUR_ORDER_CODE.
            dicData["PUR_ORDER_CODE"] = purOrderCode;

            //采购单ID
            string purOrderID = StringHelper.GetGUID();
            // The header ID is a fresh GUID; the same value links the detail row to the header
            // through PUR_ORDER_ID and is returned to the caller.
            dicData["PUR_ORDER_ID"] = purOrderID;

            //采购单类型
            if (dicData.ContainsKey("CUST_ID") && !string.IsNullOrEmpty(dicData["CUST_ID"].ToString()))
            {
                // With a non-empty CUST_ID the type stays "5" only when the caller already sent
                // "5", otherwise it becomes "6"; without a customer it is always "2", overwriting
                // whatever the caller sent. Example: CUST_ID set and type "3" gives "6"; CUST_ID
                // empty and type "5" gives "2".
                if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && dicData["PURCHASE_ORDER_TYPE_ID"].ToString() == "5")
                {
                    dicData["PURCHASE_ORDER_TYPE_ID"] = "5";
                }
                else
                {
                    dicData["PURCHASE_ORDER_TYPE_ID"] = "6";
                }
            }
            else
            {
                dicData["PURCHASE_ORDER_TYPE_ID"] = "2";
            }
            #endregion

            #region 保存采购单

            // WL_STATUS '1', FI_STATUS '10', PUR_STATUS '400' and a quantity of '1' are literals
            // in the SQL, and PUR_DATE comes from the database clock through SYSDATE; only the
            // named @ parameters are taken from dicData.
            string sqlPurOrder = @"INSERT INTO T_VE_BU_PUR_ORDER
                (PUR_ORDER_ID,
                 PUR_ORDER_CODE,
                 DLR_ID,
                 SUPPLY_ID,
                 PURCHASE_ORDER_TYPE_ID,
                 CASH_TYPE_ID,
                 OLD_CASH_TYPE_ID,
                 DELIVER_MODE_ID,
                 WL_STATUS,
                 FI_STATUS,
                 PUR_DATE,
                 PUR_STATUS,
                 MAKE_EMP_ID,
                 PUR_QTY,
                 SPECIAL_REASON,
                 CREATOR,
                 MODIFIER
              )
              VALUES
                (@PUR_ORDER_ID, /*PUR_ORDER_ID:采购单ID  GUID*/
                 @PUR_ORDER_CODE, /*PUR_ORDER_CODE:采购单编号  专营店编码+采购单类型+日期+4位流水号：V2321BU2012030009*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @SUPPLY_ID, /*SUPPLY_ID:供应商ID*/
                 @PURCHASE_ORDER_TYPE_ID, /*PURCHASE_ORDER_TYPE_ID:采购单类型ID*/
                 @CASH_TYPE_ID, /*CASH_TYPE_ID:资金类型ID*/
                 @OLD_CASH_TYPE_ID, /*OLD_CASH_TYPE_ID:原资金类型ID*/
                 @DELIVER_MODE_ID, /*DELIVER_MODE_ID:送货方式ID*/
                 '1',	/*WL_STATUS:物流状态*/
                 '10',	/*FI_STATUS:财务状态*/
                 SYSDATE, /*PUR_DATE:采购日期*/
                 '400', /*PUR_STATUS:采购单状态*/
                 @MAKE_EMP_ID, /*MAKE_EMP_ID:制单人员*/
                 '1', /*采购数量*/
                 @SPECIAL_REASON, /*SPECIAL_REASON:特殊采购原因*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/
              )";

            // The binding names follow tran; USER_ID appears once in the list and the SQL uses it
            // for both CREATOR and MODIFIER.
            iRes = SqlQueryParser.Update(sqlPurOrder, dicData, tran,
                "PUR_ORDER_ID",
                "PUR_ORDER_CODE",
                "DLR_ID",
                "SUPPLY_ID",
                "PURCHASE_ORDER_TYPE_ID",
                "CASH_TYPE_ID",
                "OLD_CASH_TYPE_ID",
                "DELIVER_MODE_ID",
                "MAKE_EMP_ID",
                "SPECIAL_REASON",
                "USER_ID");

            // A result of zero or less is treated as a failed insert and raised as
            // ConcurrencyException, which stops the method before any detail row is written.
            if (iRes <= 0)
            {
                throw new ConcurrencyException();
            }

            #endregion

            #region 保存采购单明细
            // The quantity is fixed at one, matching the literal '1' PUR_QTY in both inserts, so
            // the loop below runs exactly once.
            int iPurQty = 1;//采购车辆数量
            // The SOURCE_CAR_CONFIG_ID, SOURCE_CAR_COLOR_ID and SOURCE_CAR_INCOLOR_ID columns
            // receive the same parameters as the current configuration, body color and interior,
            // so a new detail starts with its source spec equal to its current spec. ASSIGN_DATE
            // is stamped with SYSDATE.
            string sqlPurOrderDetail = @"INSERT INTO T_VE_BU_PUR_ORDER_D(
                    PUR_ORDER_D_ID,
                    PUR_ORDER_ID,
                    PUR_ORDER_CODE,
                    PUR_ORDER_D_CODE,
                    CAR_PRODUCT_PRICE,
                    CAR_PRICE,
                    CAR_COLOR_PRICE,
                    CAR_INCOLOR_PRICE,
                    CAR_CONFIG_PRICE,
                    PUR_QTY,
                    IS_ONLINE_ASSIGN,
                    IS_TWO_ASSING,
                    CUST_CERT_NO,
                    CUST_ID,
                    RECEIVE_SH_ID,
                    SEND_SH_ID,
                    WL_STATUS,
                    FI_STATUS,
                    ASSIGN_DATE,
                    ASSIGN_TYPE,
                    ASSIGN_MODE,
                    CAR_ASSIGN_TYPE,
                    CAR_CONFIG_ID,
                    CAR_COLOR_ID,
                    CAR_INCOLOR_ID,
                    SOURCE_CAR_CONFIG_ID,
                    SOURCE_CAR_COLOR_ID,
                    SOURCE_CAR_INCOLOR_ID,
                    PUR_STATUS,
                    CAR_BRAND_CODE,
                    MAKE_CASH_TYPE_ID,
                    CREATOR,
                    MODIFIER,
                    DLR_ID,
                    DELIVERY_DLR_ID)
                  VALUES
                  (
                    @PUR_ORDER_D_ID,  /*PUR_ORDER_D_ID:整车采购单明细ID  SE_VE_BU_PUR_ORDER_D_ID*/
                    @PUR_ORDER_ID,  /*PUR_ORDER_ID:采购单ID  GUID*/
                    @PUR_ORDER_CODE,  /*PUR_ORDER_CODE:采购单编号  专营店编码(5位)+单据编码('BU')+时间戳(YYYYMMDD)+5位流水号(00001)*/
                    @PUR_ORDER_D_CODE,  /*PUR_ORDER_D_CODE:采购单明细单号*/
                    @CAR_PRODUCT_PRICE,  /*CAR_PRODUCT_PRICE:产品采购价*/
                    @CAR_PRICE,  /*CAR_PRICE:车身价*/
                    @CAR_COLOR_PRICE,  /*CAR_COLOR_PRICE:车身颜色价*/
                    @CAR_INCOLOR_PRICE,  /*CAR_INCOLOR_PRICE:内饰颜色价*/
                    @CAR_CONFIG_PRICE,  /*CAR_CONFIG_PRICE:配置采购价*/
                    '1',  /*PUR_QTY:1.一般采购单和大宗采购单可手填，二级网点需求采购和订单余量采购由来源单据中车辆数量带出且不能更改，订单生产车型采购只能为1辆，不可更改2、二网采购需求类型可手填，采购数量须大于0小于或等于50*/
                    @IS_ONLINE_ASSIGN,  /*IS_ONLINE_ASSIGN:是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                    @IS_TWO_ASSING,  /*IS_TWO_ASSING:是否参与NO2分配*/
                    @CUST_CERT_NO,  /*CUST_CERT_NO:客户证件号*/
                    @CUST_ID,  /*CUST_ID:客户ID*/
                    @RECEIVE_SH_ID,  /*RECEIVE_SH_ID:搬入地ID*/
                    @SEND_SH_ID,  /*SEND_SH_ID:发车仓库ID*/
                    '1',  /*WL_STATUS:物流状态*/
                    '10',  /*FI_STATUS:财务状态*/
                    SYSDATE,  /*ASSIGN_DATE:分配时间*/
                    @ASSIGN_TYPE,  /*ASSIGN_TYPE:分配类型*/
                    @ASSIGN_MODE,  /*ASSIGN_MODE:分配模式*/
                    @CAR_ASSIGN_TYPE,  /*CAR_ASSIGN_TYPE:车辆分配类型*/
                    @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                    @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                    @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰ID*/
                    @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                    @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                    @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰ID*/
                    '400',  /*PUR_STATUS:采购单状态*/
                    @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                    @MAKE_CASH_TYPE_ID,
                    @USER_ID,  /*CREATOR:创建人*/
                    @USER_ID,  /*MODIFIER:最后更新人员*/
                    @DLR_ID,  /*DLR_ID:专营店ID*/
                    @DELIVERY_DLR_ID)";

            // The detail ID is generated once, before the loop, so the same value can be returned
            // as PUR_ORDER_D_ID after it.
            string purOrderDID = StringHelper.GetGUID();
            for (int i = 0; i < iPurQty; i++)
            {
                #region 采购明细
                //采购单明细code新规则 采购单号+4位（0001）
                dicData["PUR_ORDER_D_CODE"] = dicData["PUR_ORDER_CODE"].ToString() + (i + 1).ToString("0000");                
                // The detail code set just above appends the one-based loop index, padded to four
                // digits, to the header code; for i = 0 an order code C becomes C0001.
                dicData["PUR_ORDER_D_ID"] = purOrderDID;
                // ASSIGN_TYPE, ASSIGN_MODE and CAR_ASSIGN_TYPE are bound as separate keys here,
                // and DELIVERY_DLR_ID is its own key, all read from the caller's dictionary.
                iRes = SqlQueryParser.Update(sqlPurOrderDetail, dicData, tran,
                    "PUR_ORDER_D_ID",
                    "PUR_ORDER_ID",
                    "PUR_ORDER_CODE",
                    "PUR_ORDER_D_CODE",
                    "CAR_PRODUCT_PRICE",
                    "CAR_PRICE",
                    "CAR_COLOR_PRICE",
                    "CAR_INCOLOR_PRICE",
                    "CAR_CONFIG_PRICE",
                    "IS_ONLINE_ASSIGN",
                    "IS_TWO_ASSING",
                    "CUST_CERT_NO",
                    "CUST_ID",
                    "RECEIVE_SH_ID",
                    "SEND_SH_ID",
                    "ASSIGN_TYPE",
                    "ASSIGN_MODE",
                    "CAR_ASSIGN_TYPE",
                    "CAR_CONFIG_ID",
                    "CAR_COLOR_ID",
                    "CAR_INCOLOR_ID",
                    "CAR_BRAND_CODE",
                    "MAKE_CASH_TYPE_ID",
                    "USER_ID",
                    "DLR_ID",
                    "DELIVERY_DLR_ID"
                    );

                // Same failure rule as the header: a non-positive result throws
                // ConcurrencyException, and the header insert already made stays in tran for the
                // caller to handle.
                if (iRes <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                #region 变更记录
                // The change record fields are written into dicData itself because
                // AddBillChangeRecord receives that same dictionary, so they have to be set before
                // the call; they also remain in the caller's dictionary afterwards.
                dicData["BILL_CODE"] = dicData["PUR_ORDER_D_CODE"].ToString();
                dicData["BILL_TYPE"] = "1";//单据类型（1表示采购单明细）
                dicData["BILL_ID"] = dicData["PUR_ORDER_D_ID"];
                // BEFORE_STATUS is empty because the detail did not exist before this call.
                dicData["BEFORE_STATUS"] = string.Empty;
                // The change record logs "400" as the new status, the same PUR_STATUS that the
                // header and detail rows are stored with.
                dicData["AFTER_STATUS"] = "400";
                // This remark marks the record as a plain special order; the OCF method logs a
                // different text.
                dicData["REMARK"] = "新建特殊采购单";
                // The change record uses the same tran, so it belongs to the same unit of work as
                // the header and detail inserts.
                dBillChange.AddBillChangeRecord(tran, dicData);
                #endregion
            }
            #endregion

            // Every failure check above throws, so reaching this point means both inserts returned
            // a positive result; the flag "1" and the user message are the success fields of the
            // result.
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "新建特殊采购单成功！";
            // These are the same values written into dicData earlier, so the caller can read them
            // from either dictionary.
            dicRes["PUR_ORDER_ID"] = purOrderID;
            dicRes["PUR_ORDER_CODE"] = purOrderCode;
            dicRes["PUR_ORDER_D_ID"] = purOrderDID;
            return dicRes;
        }

        /// <summary>
        /// 数据库操作方法：整车特殊采购单制单(OCF系统)
        /// </summary>
        public System.Collections.Generic.IDictionary<string, object> AddSpecialOCFPurchaseOrder(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dicData)
        {
            // Follows the same steps as AddSpecialPurchaseOrder, with the same required keys and
            // the same flow of derived keys through dicData, but with no customer-based order type
            // choice.
            System.Collections.Generic.IDictionary<string, object> dicRes = new System.Collections.Generic.Dictionary<string, object>();
            int iRes = 0;

            #region 参数验证
            // Same checks as the other method, with this method's name in each message; the first
            // missing or empty key throws before anything is written.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("CASH_TYPE_ID") || string.IsNullOrEmpty(dicData["CASH_TYPE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取资金类型ID失败！");
                }
                if (!dicData.ContainsKey("DELIVER_MODE_ID") || string.IsNullOrEmpty(dicData["DELIVER_MODE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取送货方式ID失败！");
                }
                if (!dicData.ContainsKey("SEND_SH_ID") || string.IsNullOrEmpty(dicData["SEND_SH_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取发车仓库ID失败！");
                }
                if (!dicData.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取车型配置ID失败！");
                }
                if (!dicData.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicData["CAR_COLOR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取车身颜色ID失败！");
                }
                if (!dicData.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取内饰ID失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialOCFPurchaseOrder,获取品牌编码失败！");
                }
            }
            #endregion

            #region 参数准备
            //采购单号
            string purOrderCode = DBHelper.GetOrderCode(tran, OrderCodeType.特殊采购单, dicData["DLR_ID"].ToString());
            // Written back for the same reason as in the other method: both inserts and the detail
            // code read PUR_ORDER_CODE from dicData.
            dicData["PUR_ORDER_CODE"] = purOrderCode;

            //采购单ID
            string purOrderID = StringHelper.GetGUID();
            // The GUID header ID is shared by the header and detail rows and returned to the
            // caller.
            dicData["PUR_ORDER_ID"] = purOrderID;
            #endregion

            #region 保存采购单

            // Unlike the other header insert, PURCHASE_ORDER_TYPE_ID is the literal '2' whatever
            // the caller sends, CONFIR_DATE and AUDIT_DATE are both stamped with SYSDATE at
            // creation, and OCF_FLAG is set to '1'.
            string sqlPurOrder = @"INSERT INTO T_VE_BU_PUR_ORDER
                (PUR_ORDER_ID,
                 PUR_ORDER_CODE,
                 DLR_ID,
                 SUPPLY_ID,
                 PURCHASE_ORDER_TYPE_ID,
                 CASH_TYPE_ID,
                 OLD_CASH_TYPE_ID,
                 DELIVER_MODE_ID,
                 WL_STATUS,
                 FI_STATUS,
                 PUR_DATE,
                 PUR_STATUS,
                 MAKE_EMP_ID,
                 PUR_QTY,
                 SPECIAL_REASON,
                 CREATOR,
                 MODIFIER,
                 CONFIR_DATE,
                 AUDIT_DATE,
                 OCF_FLAG
              )
              VALUES
                (@PUR_ORDER_ID, /*PUR_ORDER_ID:采购单ID  GUID*/
                 @PUR_ORDER_CODE, /*PUR_ORDER_CODE:采购单编号  专营店编码+采购单类型+日期+4位流水号：V2321BU2012030009*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @SUPPLY_ID, /*SUPPLY_ID:供应商ID*/
                 '2', /*PURCHASE_ORDER_TYPE_ID:采购单类型ID*/
                 @CASH_TYPE_ID, /*CASH_TYPE_ID:资金类型ID*/
                 @OLD_CASH_TYPE_ID, /*OLD_CASH_TYPE_ID:原资金类型ID*/
                 @DELIVER_MODE_ID, /*DELIVER_MODE_ID:送货方式ID*/
                 '1',	/*WL_STATUS:物流状态*/
                 '10',	/*FI_STATUS:财务状态*/
                 SYSDATE, /*PUR_DATE:采购日期*/
                 '400', /*PUR_STATUS:采购单状态*/
                 @MAKE_EMP_ID, /*MAKE_EMP_ID:制单人员*/
                 '1', /*采购数量*/
                 @SPECIAL_REASON, /*SPECIAL_REASON:特殊采购原因*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/,
                 SYSDATE,
                 SYSDATE,
                 '1'
              )";

            // PURCHASE_ORDER_TYPE_ID is left out of this binding list because the SQL supplies a
            // literal for it; USER_ID again fills both CREATOR and MODIFIER.
            iRes = SqlQueryParser.Update(sqlPurOrder, dicData, tran,
                "PUR_ORDER_ID",
                "PUR_ORDER_CODE",
                "DLR_ID",
                "SUPPLY_ID",
                "CASH_TYPE_ID",
                "OLD_CASH_TYPE_ID",
                "DELIVER_MODE_ID",
                "MAKE_EMP_ID",
                "SPECIAL_REASON",
                "USER_ID");

            // A non-positive result throws ConcurrencyException before the detail insert runs.
            if (iRes <= 0)
            {
                throw new ConcurrencyException();
            }

            #endregion

            #region 保存采购单明细

            // The quantity is fixed at one, so the loop below writes a single detail row.
            int iPurQty = 1;//采购车辆数量
            // Unlike the other detail insert, CAR_ASSIGN_TYPE is filled from @ASSIGN_TYPE,
            // DELIVERY_DLR_ID from @DLR_ID, there is no ASSIGN_DATE column, and OCF_ORDER_NO is
            // stored from the caller's dictionary. The source columns again copy the current
            // configuration, body color and interior.
            string sqlPurOrderDetail = @"INSERT INTO T_VE_BU_PUR_ORDER_D(
                    PUR_ORDER_D_ID,
                    PUR_ORDER_ID,
                    PUR_ORDER_CODE,
                    PUR_ORDER_D_CODE,
                    CAR_PRODUCT_PRICE,
                    CAR_PRICE,
                    CAR_COLOR_PRICE,
                    CAR_INCOLOR_PRICE,
                    CAR_CONFIG_PRICE,
                    PUR_QTY,
                    IS_ONLINE_ASSIGN,
                    IS_TWO_ASSING,
                    CUST_CERT_NO,
                    CUST_ID,
                    RECEIVE_SH_ID,
                    SEND_SH_ID,
                    WL_STATUS,
                    FI_STATUS,
                    ASSIGN_TYPE,
                    CAR_ASSIGN_TYPE,
                    ASSIGN_MODE,
                    CAR_CONFIG_ID,
                    CAR_COLOR_ID,
                    CAR_INCOLOR_ID,
                    SOURCE_CAR_CONFIG_ID,
                    SOURCE_CAR_COLOR_ID,
                    SOURCE_CAR_INCOLOR_ID,
                    PUR_STATUS,
                    CAR_BRAND_CODE,
                    MAKE_CASH_TYPE_ID,
                    CREATOR,
                    MODIFIER,
                    DLR_ID,
                    DELIVERY_DLR_ID,
                    OCF_ORDER_NO)
                  VALUES
                  (
                    @PUR_ORDER_D_ID,  /*PUR_ORDER_D_ID:整车采购单明细ID  SE_VE_BU_PUR_ORDER_D_ID*/
                    @PUR_ORDER_ID,  /*PUR_ORDER_ID:采购单ID  GUID*/
                    @PUR_ORDER_CODE,  /*PUR_ORDER_CODE:采购单编号  专营店编码(5位)+单据编码('BU')+时间戳(YYYYMMDD)+5位流水号(00001)*/
                    @PUR_ORDER_D_CODE,  /*PUR_ORDER_D_CODE:采购单明细单号*/
                    @CAR_PRODUCT_PRICE,  /*CAR_PRODUCT_PRICE:产品采购价*/
                    @CAR_PRICE,  /*CAR_PRICE:车身价*/
                    @CAR_COLOR_PRICE,  /*CAR_COLOR_PRICE:车身颜色价*/
                    @CAR_INCOLOR_PRICE,  /*CAR_INCOLOR_PRICE:内饰颜色价*/
                    @CAR_CONFIG_PRICE,  /*CAR_CONFIG_PRICE:配置采购价*/
                    '1',  /*PUR_QTY:1.一般采购单和大宗采购单可手填，二级网点需求采购和订单余量采购由来源单据中车辆数量带出且不能更改，订单生产车型采购只能为1辆，不可更改2、二网采购需求类型可手填，采购数量须大于0小于或等于50*/
                    @IS_ONLINE_ASSIGN,  /*IS_ONLINE_ASSIGN:是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                    @IS_TWO_ASSING,  /*IS_TWO_ASSING:是否参与NO2分配*/
                    @CUST_CERT_NO,  /*CUST_CERT_NO:客户证件号*/
                    @CUST_ID,  /*CUST_ID:客户ID*/
                    @RECEIVE_SH_ID,  /*RECEIVE_SH_ID:搬入地ID*/
                    @SEND_SH_ID,  /*SEND_SH_ID:发车仓库ID*/
                    '1',  /*WL_STATUS:物流状态*/
                    '10',  /*FI_STATUS:财务状态*/
                    @ASSIGN_TYPE,  /*ASSIGN_TYPE:分配类型*/
                    @ASSIGN_TYPE,  /*CAR_ASSIGN_TYPE:车辆分配类型*/
                    @ASSIGN_MODE,  /*ASSIGN_MODE:分配模式*/
                    @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                    @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                    @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰ID*/
                    @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                    @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                    @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰ID*/
                    '400',  /*PUR_STATUS:采购单状态*/
                    @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                    @MAKE_CASH_TYPE_ID,
                    @USER_ID,  /*CREATOR:创建人*/
                    @USER_ID,  /*MODIFIER:最后更新人员*/
                    @DLR_ID,  /*DLR_ID:专营店ID*/
                    @DLR_ID,  /*DLR_ID:专营店ID*/
                    @OCF_ORDER_NO)";

            // Generated before the loop so it can be returned as PUR_ORDER_D_ID afterwards.
            string purOrderDID = StringHelper.GetGUID();
            for (int i = 0; i < iPurQty; i++)
            {
                #region 采购明细
                //采购单明细code新规则 采购单号+4位（0001）
                dicData["PUR_ORDER_D_CODE"] = dicData["PUR_ORDER_CODE"].ToString() + (i + 1).ToString("0000");
                // The detail code follows the same rule as before: header code plus the one-based
                // index padded to four digits, so the single row gets the suffix 0001.
                dicData["PUR_ORDER_D_ID"] = purOrderDID;
                // No CAR_ASSIGN_TYPE or DELIVERY_DLR_ID key is bound, since the SQL reuses
                // ASSIGN_TYPE and DLR_ID for those columns; OCF_ORDER_NO is bound in their place.
                iRes = SqlQueryParser.Update(sqlPurOrderDetail, dicData, tran,
                    "PUR_ORDER_D_ID",
                    "PUR_ORDER_ID",
                    "PUR_ORDER_CODE",
                    "PUR_ORDER_D_CODE",
                    "CAR_PRODUCT_PRICE",
                    "CAR_PRICE",
                    "CAR_COLOR_PRICE",
                    "CAR_INCOLOR_PRICE",
                    "CAR_CONFIG_PRICE",
                    "IS_ONLINE_ASSIGN",
                    "IS_TWO_ASSING",
                    "CUST_CERT_NO",
                    "CUST_ID",
                    "RECEIVE_SH_ID",
                    "SEND_SH_ID",
                    "ASSIGN_TYPE",
                    "ASSIGN_MODE",
                    "CAR_CONFIG_ID",
                    "CAR_COLOR_ID",
                    "CAR_INCOLOR_ID",
                    "CAR_BRAND_CODE",
                    "MAKE_CASH_TYPE_ID",
                    "USER_ID",
                    "DLR_ID",
                    "OCF_ORDER_NO"
                    );

                // A non-positive result throws ConcurrencyException, leaving the header insert in
                // tran for the caller to handle.
                if (iRes <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                #region 变更记录
                // The change record fields go into the shared dictionary that AddBillChangeRecord
                // reads, so they have to be set before the call below.
                dicData["BILL_CODE"] = dicData["PUR_ORDER_D_CODE"].ToString();
                dicData["BILL_TYPE"] = "1";//单据类型（1表示采购单明细）
                dicData["BILL_ID"] = dicData["PUR_ORDER_D_ID"];
                dicData["BEFORE_STATUS"] = string.Empty;
                // AFTER_STATUS "400" matches the PUR_STATUS literal in both inserts, and
                // BEFORE_STATUS is empty because the detail is newly created.
                dicData["AFTER_STATUS"] = "400";
                // This remark separates OCF-created orders from plain special orders in the change
                // log.
                dicData["REMARK"] = "新建OCF特殊采购单";
                // Runs on the same tran as both inserts, so the change record is part of the same
                // unit of work.
                dBillChange.AddBillChangeRecord(tran, dicData);
                #endregion
            }
            #endregion

            // Same result shape and user message as the other method, so callers can handle both
            // results alike.
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "新建特殊采购单成功！";
            dicRes["PUR_ORDER_ID"] = purOrderID;
            dicRes["PUR_ORDER_CODE"] = purOrderCode;
            // The detail ID returned here is the GUID generated before the loop and written to the
            // single detail row.
            dicRes["PUR_ORDER_D_ID"] = purOrderDID;
            return dicRes;
        }
    }
}
