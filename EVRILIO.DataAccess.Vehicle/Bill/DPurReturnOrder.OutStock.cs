/*
 * Records the stock-out step that finishes a purchase return for one vehicle, and searches for
 * vehicles that can be returned from the client side. SaveReturnOutStock works entirely inside the
 * caller's transaction and never commits or rolls it back. In order, it draws an out-stock code,
 * inserts the out-stock header, the detail row (through AddOutStoreOrder) and any reason rows,
 * then clears the car's storage location, moves the return header and detail from status 750 to
 * 800, and logs a vehicle change record. Every update is guarded by an UPDATE_CONTROL_ID token and
 * throws ConcurrencyException when it touches no row. QueryCarCanClientReturn builds its filtered
 * SQL with SqlQueryParser, using ToQuotedInList for comma-separated inputs.
 */
using System;
using System.Collections.Generic;
using EVRILIO.DataAccess.Vehicle.Car;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurReturnOrder
    {
        /// <summary>
        /// 保存采购退单出库
        /// dicParam out_store_type 出库类型
        /// link_id 来源订单明细id
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SaveReturnOutStock(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            // This one dictionary is refilled on every reason row. Its keys are overwritten rather
            // than cleared, and it is replaced by a fresh instance before the change record is
            // built.
            IDictionary<string, string> dicParamNew = new Dictionary<string, string>();
            // Holds the row count of whichever statement ran last. The value only matters to the
            // guards that follow each update.
            int rowCount = 0;
            //生成订单号
            string outCode = DBHelper.GetOrderCode(tran, OrderCodeType.整车出库单, dicParam["DLR_ID"].ToString());


            #region 出库主单，明细单，出库原因GUID
            // The three IDs chain the new rows together: the header id is stored on the detail
            // row, and the detail id is stored on each reason row.
            string outStoreId = StringHelper.GetGUID();
            string outStoreDId = StringHelper.GetGUID();
            // Only the first reason row uses this value; the loop draws a fresh GUID after each
            // insert.
            string outcastId = StringHelper.GetGUID();
            #endregion

            #region 拼接出库单主单参数
            IDictionary<string, string> dicOutMainParam = new Dictionary<string, string>();
            dicOutMainParam["OUT_STORE_ID"] = outStoreId;//订单Id
            dicOutMainParam["DLR_OUT_STOCK_CODE"] = outCode;//出库单编码
            dicOutMainParam["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicOutMainParam["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dicOutMainParam["USER_ID"] = dicParam["USER_ID"].ToString();
            dicOutMainParam["HANDOVER_EMP_NO"] = dicParam["HANDOVER_EMP_NO"].ToString();
            dicOutMainParam["WAREHOUSE_EMP_NAME"] = dicParam["WAREHOUSE_EMP_NAME"].ToString();
            // Only the calendar date is stored, taken from the application server's local clock as
            // a yyyy-MM-dd string, not the database SYSDATE.
            dicOutMainParam["OUT_STORE_DATE"] = System.DateTime.Now.ToString("yyyy-MM-dd");//日期
            // The header links to the return detail id (PUR_RETURN_D_ID), not to the return header
            // id.
            dicOutMainParam["LINK_ORDER_ID"] = dicParam["PUR_RETURN_D_ID"].ToString();
            #endregion

            #region 保存出库单主单
            //保存出库单主单
            dDlrCar.AddSaleOutOrder(tran, dicOutMainParam);
            #endregion

            #region 拼接出库单明细参数
            // These keys must match the parameter names that AddOutStoreOrder binds; a missing key
            // there surfaces as a failed or wrong insert rather than a compile error.
            IDictionary<string, string> dicOrderParam = new Dictionary<string, string>();
            dicOrderParam["OUT_STORE_D_ID"] = outStoreDId;//明细ID
            dicOrderParam["OUT_STORE_ID"] = outStoreId;//订单ID
            dicOrderParam["VIN"] = dicParam["VIN"].ToString();
            dicOrderParam["CAR_STOCK_PLACE_ID"] = dicParam["CAR_STOCK_PLACE_ID"].ToString();//储位ID
            dicOrderParam["CAR_STOCK_AREA_ID"] = dicParam["CAR_STOCK_AREA_ID"].ToString();//储区ID
            dicOrderParam["CAR_STOCK_HOUSE_ID"] = dicParam["CAR_STOCK_HOUSE_ID"].ToString();//仓库ID
            dicOrderParam["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicOrderParam["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dicOrderParam["USER_ID"] = dicParam["USER_ID"].ToString();
            dicOrderParam["INVOICE_INSTEAD"] = dicParam["INVOICE_INSTEAD"].ToString();
            dicOrderParam["INVOICE_NO"] = dicParam["INVOICE_NO"].ToString();
            dicOrderParam["OUT_STORE_TYPE"] = dicParam["OUT_STORE_TYPE"].ToString();
            dicOrderParam["OUT_STORE_STATUS"] = dicParam["OUT_STORE_STATUS"].ToString();
            // The detail row is tied back to the return document through its code, not its id.
            dicOrderParam["RELATE_ORDER_CODE"] = dicParam["PUR_RETURN_CODE"].ToString();//关联单据编码

            // The fuel level is always written as an empty string for return stock-outs.
            dicOrderParam["OUT_STORE_OIL"] = "";
            dicOrderParam["OUT_STOCK_PRICE"] = dicParam["OUT_STOCK_PRICE"].ToString();//车辆成本价
            dicOrderParam["OUT_SALE_PRICE"] = dicParam["OUT_SALE_PRICE"].ToString();//车辆单价
            #endregion

            #region 保存出库单明细
            //保存出库单明细
            rowCount = AddOutStoreOrder(tran, dicOrderParam);

            #endregion

            #region 保存出库原因
            //保存出库原因
            DataTable dtOutStoreDesc = dicParam["DT_OUT_STORE_DESC"] as DataTable;

            // Reasons are optional. If DT_OUT_STORE_DESC is null or not a DataTable, "as" yields
            // null; in that case, or with an empty table, no reason rows are written.
            if (dtOutStoreDesc != null && dtOutStoreDesc.Rows.Count > 0)
            {
                // Each row supplies its own reason type, code and description, and gets its own
                // OUT_STORE_CAST_ID.
                foreach (DataRow row in dtOutStoreDesc.Rows)
                {

                    dicParamNew["OUT_STORE_CAST_ID"] = outcastId;
                    dicParamNew["OUT_STORE_D_ID"] = outStoreDId;
                    dicParamNew["VIN"] = dicParam["VIN"].ToString();
                    dicParamNew["OUT_CASE_TYPE"] = row["OUT_CASE_TYPE"].ToString();
                    dicParamNew["OUT_CAST_CODE"] = row["OUT_CAST_CODE"].ToString();
                    dicParamNew["OUT_CASE_DESC"] = row["OUT_CASE_DESC"].ToString();
                    dicParamNew["USER_ID"] = dicParam["USER_ID"].ToString();
                    dDlrCar.AddOutStoreCast(tran, dicParamNew);
                    // The id for the next row is drawn only after the insert, so row one gets the
                    // id from the top of the method, row two gets the first new GUID, and so on.
                    outcastId = StringHelper.GetGUID();
                }
            }
            #endregion

            #region 修改车辆开窗状态 4 零售出库    ;7报废出库    ;35采购退单出库 19出库配车

            // The car leaves stock, so its house, area and place are set to NULL, and its move
            // state is set to whatever MOVE_STATE the caller supplies. The WHERE clause matches
            // the token the caller read, and SYS_GUID replaces that token, so a second call with
            // the same stale token updates nothing.
            string carOutStoreStatus = @"UPDATE T_MDM_DLR_CAR_STORE CS
                 SET MOVE_STATE         = @MOVE_STATE,
                     CAR_STOCK_HOUSE_ID = NULL,
                     CAR_STOCK_AREA_ID  = NULL,
                     CAR_STOCK_PLACE_ID = NULL,
                     LAST_OUT_DLRSTOCK_DATE = SYSDATE,
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER = @USER_ID,                     
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE CS.VIN = @VIN                 
                 AND CS.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
            // The trailing names are the @ placeholders used by the statement, and each is read
            // from dicParam.
            rowCount = SqlQueryParser.Update(carOutStoreStatus, dicParam, tran, "MOVE_STATE", "USER_ID", "VIN", "UPDATE_CONTROL_ID");
            // Zero rows means the VIN is unknown or its token has changed since it was read. The
            // exception stops the method before the return order statuses are touched.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion

            #region 修改退单主单销退状态 
            //采购退单的状态为800退单完成
            string sqlSaveReturnMainOrder = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                   SET A.RETURN_STATUS     = '800', /*销退状态*/
                       A.AUDIT_EMP_ID      = @USER_ID, /*审核人员ID*/
                       A.AUDIT_DATE        = SYSDATE, /*审核日期*/
                       A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                 WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '750'";
            // The header has its own token key, M_UPDATE_CONTROL_ID, separate from the car-store
            // token. It only matches while the status is still 750. For example, a return already
            // at 800 updates zero rows and throws.
            rowCount = SqlQueryParser.Update(sqlSaveReturnMainOrder, dicParam, tran, "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID");
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion
            #region 修改退单明细销退状态
            // The detail update filters by PUR_RETURN_ID and one shared D_UPDATE_CONTROL_ID token,
            // not by detail id. Every detail row of that return whose token matches and whose
            // status is 750 moves to 800, and one matching row is enough to pass the guard.
            string sqlSaveReturnDetailOrder = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                   SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.RETURN_STATUS     = '800' /*销退状态*/
                 WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '750'";
            rowCount = SqlQueryParser.Update(sqlSaveReturnDetailOrder, dicParam, tran, "USER_ID", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID");
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion

            #region 写入车辆调动表
            // A fresh dictionary is used so that reason keys such as OUT_CASE_TYPE do not leak
            // into the change record.
            dicParamNew = new Dictionary<string, string>();
            dicParamNew["DLR_ID"] = dicParam["DLR_ID"].ToString();
            // The employee comes from EMP_ID, while the creator fields below use USER_ID; the
            // caller has to supply both.
            dicParamNew["CHANGE_EMP_ID"] = dicParam["EMP_ID"].ToString();
            // Source and target are both the same dealer, each with place type "2", so the record
            // marks a status change rather than a transfer between places.
            dicParamNew["TAGET_PLACE_ID"] = dicParam["DLR_ID"].ToString();//目标地ID
            dicParamNew["SOURCE_PLACE_ID"] = dicParam["DLR_ID"].ToString();//源地点ID
            dicParamNew["SOURCE_PLACE_TYPE"] = "2";//源地点类型
            dicParamNew["TAGET_PLACE_TYPE"] = "2";//目标地类型
            dicParamNew["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();//品牌
            dicParamNew["CAR_ID"] = dicParam["CAR_ID"].ToString();//车籍ID
            dicParamNew["USER_ID"] = dicParam["USER_ID"].ToString();
            dicParamNew["CHANGE_BILL_ID"] = dicParam["PUR_RETURN_ID"].ToString();//订单PUR_RETURN_ID
            dicParamNew["CHANGE_BILL_CODE"] = dicParam["PUR_RETURN_CODE"].ToString();//订单编码
            dicParamNew["CHANGE_BILL_TYPE"] = "4";//调动单据类型
            dicParamNew["CHANGE_TYPE_ID"] = "RETDLROUTSTRO";//销退出库
            dCarChange.AddCarChangeRecord(tran, dicParamNew);
            #endregion
            // The generated out-stock code is returned, not a row count; failures surface only as
            // exceptions.
            return outCode;

        }



        /// <summary>
        /// AddOutStoreOrder
        /// 新增出库单明细
        /// </summary>
        /// <param name="tran"></param> 传入数据库连接对象
        /// <param name="dicParam"></param>传入参数字典
        /// <returns></returns>
        public int AddOutStoreOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts exactly one detail row. CREATOR and MODIFIER both take USER_ID, IS_ENABLE is
            // fixed at '1', and the timestamps and token come from SYSDATE and SYS_GUID, so those
            // columns are not in the bound name list.
            int rowCount = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_OUT_STORE_ORDER_D P
                (P.OUT_STORE_D_ID /*出库单明细ID*/,
                 P.OUT_STORE_ID /*出库单ID*/,
                 P.VIN /*VIN码*/,
                 P.CAR_STOCK_PLACE_ID /*整车储位ID*/,
                 P.CAR_STOCK_AREA_ID /*整车储区ID*/,
                 P.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
                 P.OUT_STORE_OIL /*出库油量*/,
                 P.OUT_STOCK_PRICE /*出库成本价*/,
                 P.OUT_SALE_PRICE /*出库销售价*/,
                 P.INVOICE_INSTEAD /*发票是否抵扣*/,
                 P.INVOICE_NO /*发票号*/,
                 P.DLR_ID /*专营店ID*/,
                 P.CAR_BRAND_CODE /*品牌编码*/,
                 P.OUT_STORE_TYPE /*出库类型*/,
                 P.RELATE_ORDER_CODE /*关联单据编码*/,
                 P.OUT_STORE_STATUS /*出库状态*/,
                 P.CREATOR /*创建人*/,
                 P.CREATED_DATE /*创建时间*/,
                 P.MODIFIER /*最后更新人员*/,
                 P.LAST_UPDATED_DATE /*最后更新时间*/,
                 P.IS_ENABLE /*是否可用*/,
                 P.UPDATE_CONTROL_ID /*并发控制字段*/)
              VALUES
                (@OUT_STORE_D_ID, /*出库单明细ID*/
                 @OUT_STORE_ID, /*出库单ID*/
                 @VIN, /*VIN码*/
                 @CAR_STOCK_PLACE_ID, /*整车储位ID*/
                 @CAR_STOCK_AREA_ID, /*整车储区ID*/
                 @CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                 @OUT_STORE_OIL, /*出库油量*/
                 @OUT_STOCK_PRICE, /*出库成本价*/
                 @OUT_SALE_PRICE, /*出库销售价*/
                 @INVOICE_INSTEAD, /*发票是否抵扣*/
                 @INVOICE_NO, /*发票号*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @OUT_STORE_TYPE, /*出库类型*/
                 @RELATE_ORDER_CODE, /*关联单据编码*/
                 @OUT_STORE_STATUS, /*出库状态*/
                 @USER_ID, /*创建人*/
                 SYSDATE, /*创建时间*/
                 @USER_ID, /*最后更新人员*/
                 SYSDATE, /*最后更新时间*/
                 '1', /*是否可用*/
                 SYS_GUID() /*并发控制字段*/)", dicParam, tran, "OUT_STORE_D_ID", "OUT_STORE_ID", "VIN", "CAR_STOCK_PLACE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_HOUSE_ID", "OUT_STORE_OIL", "OUT_STOCK_PRICE", "OUT_SALE_PRICE", "INVOICE_INSTEAD", "INVOICE_NO", "DLR_ID", "CAR_BRAND_CODE", "OUT_STORE_TYPE", "RELATE_ORDER_CODE", "OUT_STORE_STATUS", "USER_ID");
            // An insert that affects no row is reported as ConcurrencyException, the same as the
            // guarded updates, so callers handle one exception type.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            // The count is normally 1 on success.
            return rowCount;

        }

        /// <summary>
        /// 修改车辆移动状态：
        /// 调拨移动中--》调拨入库；主动外销移动中--》主动外销入库 
        /// 被动外销移动中--》被动外销入库     
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateCarMoveStatusToOld(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Puts the car back into the state saved in PRE_MOVE_STATE, without touching its
            // storage location. The token key UPDATE_CONTROL_CAR_STORE_ID matches the alias
            // returned by QueryCarCanClientReturn, so a grid row from that query can be passed in
            // directly. The row must also belong to RETURN_DLR_ID.
            int rowCount = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE CS
                 SET MOVE_STATE        = CS.PRE_MOVE_STATE,
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @USER_ID,       
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE CS.VIN = @VIN
                 AND CS.DLR_ID = @RETURN_DLR_ID
                 AND CS.UPDATE_CONTROL_ID = @UPDATE_CONTROL_CAR_STORE_ID",
                                  dicParam, tran, "USER_ID", "VIN", "RETURN_DLR_ID", "UPDATE_CONTROL_CAR_STORE_ID");
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return rowCount;
        }


        /// <summary>
        /// 客户端采购退单，车辆查询界面
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarCanClientReturn(IDictionary<string, string> dicParam)
        {
            // A new parser is created per call, so filters from one search never carry into
            // another.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // The inner joins drop any car that lacks a store row, a matching config/color view
            // row, a purchase detail, a customer, or a type '6' purchase. The query also excludes
            // move states PR102 and PL042, allows only purchase statuses 700, 910, 800 and 990,
            // and excludes VINs that appear on any type '5' purchase order or on any return order
            // in any status. "WHERE 1 = 1" lets every later filter start with AND.
            sqlParser.Sql(@"SELECT  0 IS_CHECKED,
                                 CUST.CUST_NAME,
                                   VPM.PUR_DATE_STR,
                                
                                   A.VIN /*VIN*/,
                                   A.CREATOR /*创建人*/,
                                   A.CREATED_DATE /*创建时间*/,
                                   A.MODIFIER /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE /*最后更新时间*/,
                                   A.IS_ENABLE /*是否可用*/,
                                   A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_CAR_STORE_ID /*并发控制字段*/,
                                   A.CAR_ID /*车籍ID*/,
                                   VPM.DLR_ID /*采购专营店ID*/,
                                   VPM.DLR_SHORT_NAME,
                                   VPM.PUR_ORDER_D_ID /*整车采购单明细ID*/,
                                   VPM.PURCHASE_ORDER_TYPE_ID /*采购单类型ID*/,
                                   VPM.ORDER_TYPE_NAME,       
                                   VPM.PUR_STATUS_DNAME,
                                   D.RECEIVE_SH_ID,
                                   (SELECT SH.CAR_HOUSE_NAME
                                        FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                        WHERE SH.ANSWER_CODE = D.RECEIVE_SH_ID) AS RECEIVE_SH_NAME,
                                   B.CAR_COLOR_ID, /* 颜色ID*/
                                   VPM.CAR_COLOR_PRICE, /*颜色价格*/
                                   B.CAR_INCOLOR_ID, /*内饰色ID*/
                                   VPM.CAR_INCOLOR_PRICE, /*内饰价格*/
                                   VPM.CAR_CONFIG_PRICE, /*车辆单价*/
                                   VPM.CAR_PRICE,
                                   VPM.CAR_PRODUCT_PRICE,
                                   B.CAR_CONFIG_ID /*车型ID*/,
                                   B.BASE_SERIES_ID, /* 基准车系ID*/
                                   B.CAR_SERIES_ID, /*车系ID*/
                                   B.BASE_SERIES_CNCODE, /* 基准车系名称*/
                                   B.CAR_SERIES_CNCODE /* 车系名称*/,
                                   B.CAR_INCOLOR_NAMECODE /*内饰色名称&编码*/,
                                   B.CAR_COLOR_NAMECODE /* 车身颜色名称&编码*/,
                                   B.CAR_BRAND_CODE, /* 品牌*/
                                   B.CAR_BRAND_CN /* 品牌中文名称*/,
                                   B.SMALL_CAR_TYPE_CN,
                                   B.CAR_CONFIG_CODE,
                                   M.ENGINE_NO,
                                   M.QUALIFIED_CERT_NO,
                                   VPM.PURCASH_TYPE_NAME /*采购单类型名称*/,
                                   VPM.PUR_ORDER_CODE /*采购单编码*/,
                                   A.MOVE_STATE,
                                    f_db_getlookvalue('VE0212',A.MOVE_STATE,'') AS MOVE_STATE_NAME,
                                   A.CAR_STOCK_HOUSE_ID,
       (SELECT CSH.CAR_HOUSE_NAME FROM T_VE_DB_CAR_STOCK_HOUSE CSH WHERE CSH.CAR_STOCK_HOUSE_ID=A.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME,
                                  D.DELIVERY_DLR_ID,
                                   '' AS DELIVER_MODE_CODE,
                                   '' AS PUR_RETURN_HOUSE_ID

                              FROM T_MDM_DLR_CAR M
                             INNER JOIN T_MDM_DLR_CAR_STORE A ON M.CAR_ID = A.CAR_ID
                                                             AND M.VIN = A.VIN
                             INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR B ON M.CAR_CONFIG_ID =
                                                                          B.CAR_CONFIG_ID
                                                                      AND M.CAR_COLOR_ID =
                                                                          B.CAR_COLOR_ID
                                                                      AND M.CAR_INCOLOR_ID =
                                                                          B.CAR_INCOLOR_ID
                             INNER JOIN T_VE_BU_PUR_ORDER_D D ON M.VIN = D.VIN
                              INNER JOIN t_mdm_dlr_cust_info cust ON   cust.Dlr_Cust_No=d.cust_id
                             INNER JOIN V_VE_PUR_ORDER VPM ON D.PUR_ORDER_D_ID = VPM.PUR_ORDER_D_ID
                                                          AND VPM.PURCHASE_ORDER_TYPE_ID = '6'
                             WHERE 1 = 1
                               AND A.MOVE_STATE<>'PR102'
                               AND A.MOVE_STATE<>'PL042' 
                               AND D.PUR_STATUS IN ('700', '910','800','990')  
                               AND  NOT EXISTS(SELECT 1
                                              FROM T_VE_BU_PUR_ORDER_D DD, T_VE_BU_PUR_ORDER MM
                                             WHERE MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
                                             AND DD.VIN=M.VIN
                                             AND MM.PURCHASE_ORDER_TYPE_ID='5')
                               AND NOT EXISTS
                                 (SELECT 1
                                          FROM T_VE_BU_PUR_RETURN_ORDER RM, T_VE_BU_PUR_RETURN_ORDER_D RD
                                         WHERE RM.PUR_RETURN_ID = RD.PUR_RETURN_ID
                                           AND RD.VIN = M.VIN
                                           )
                        ");
            // Filters are appended only when the key exists and its value is non-empty.
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString() != string.Empty)
            {
                // A comma after the first character switches from a LIKE match to an exact IN
                // list. For example, "V1, V2" becomes IN ('V1','V2'). A leading comma, as in
                // ",V1", gives IndexOf 0, so that value goes to the LIKE branch.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    sqlParser.Sql("   AND M.VIN IN (" + ToQuotedInList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    // A single VIN is passed to the parser's Like helper under the VIN key, which
                    // binds the value from dicParam when the query runs.
                    sqlParser.Like("VIN", "   AND M.VIN LIKE @VIN");
                }

            }

            // This is the only filter here appended without a ContainsKey test in this method. The
            // key name is handed to the parser together with the clause.
            sqlParser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // A brand list can be combined with the single brand above; when both are given, both
            // conditions must hold.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"].ToString() != string.Empty)
            {
                sqlParser.Sql(" AND M.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ")");
            }

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
            {
                // DLR_ID always goes through the IN path, so a single dealer id becomes a
                // one-element list.
                sqlParser.Sql("   AND VPM.dlr_id IN  (" + ToQuotedInList(dicParam["DLR_ID"].ToString()) + ")");

            }
            if (dicParam.ContainsKey("CUST_NAME") && dicParam["CUST_NAME"].ToString() != string.Empty)     //客户名称
            {
                sqlParser.Sql("CUST_NAME", "  AND cust.cust_name LIKE @CUST_NAME ");
            }

            if (dicParam.ContainsKey("START_DATE") && dicParam["START_DATE"].ToString() != string.Empty)
            {
                // Both date bounds are inclusive and compare whole days. PUR_DATE_STR and the
                // inputs must parse as YYYY-MM-DD, or the database rejects the query.
                sqlParser.Sql("START_DATE", @" AND  TO_DATE(VPM.PUR_DATE_STR,'YYYY-MM-DD')  >=  TO_DATE(@START_DATE,'YYYY-MM-DD')  ");
            }

            if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString() != string.Empty)
            {
                sqlParser.Sql("END_DATE", @" AND  TO_DATE(VPM.PUR_DATE_STR,'YYYY-MM-DD')  <=   TO_DATE(@END_DATE,'YYYY-MM-DD') ");
            }
            // ORDER BY must be appended last, after every optional filter; any new filter added
            // below this line would produce invalid SQL.
            sqlParser.Sql(@" ORDER BY B.CAR_BRAND_CODE,
                                  B.SERIES_ORDER_NO,
                                  B.BASE_SERIES_ORDER_NO,
                                  B.SMALL_CAR_TYPE_ORDER_NO,
                                  B.CAR_CONFIG_ORDER_NO");
            // The values for the @ placeholders are taken from the same dicParam that drove the
            // filters above.
            return sqlParser.Query(dicParam);

        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号的IN列表
        /// </summary>
        private static string ToQuotedInList(string list)
        {
            // Each comma-separated piece is trimmed, stripped of surrounding single quotes,
            // trimmed again, then has any inner quote doubled and is wrapped in quotes. For
            // example, " 'A', O'B " becomes 'A','O''B'. Empty pieces are kept, so "A,,B" gives
            // 'A','','B', and an empty input gives ''.
            List<string> items = new List<string>();
            foreach (string part in list.Split(','))
            {
                string item = part.Trim().Trim('\'').Trim();
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            // The quoted items are joined with bare commas, ready to sit inside IN ( ).
            return string.Join(",", items.ToArray());
        }

    }
}
