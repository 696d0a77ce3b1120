/*
 * Supports bringing vehicles that a dealer sold back into the dealer's stock.
 * QueryDLRReturnInStore lists the return applications that can be stocked, together with the
 * vehicle, cost and concurrency-token columns that the later writes need. InitFrmDLRReturnInStore
 * loads warehouses, then their areas, then free places, so a location can be chosen. The write
 * methods each take a caller-owned DbTransaction and insert the in-store header, its detail and a
 * situation note, move the stock car to its new place, and update the return application. Each
 * update of an existing row matches on UPDATE_CONTROL_ID and replaces it with SYS_GUID(), so a
 * token read earlier no longer matches once the row has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;


namespace EVRILIO.DataAccess.Vehicle.Inventory
{
    /// <summary>
    /// 经销商销退管理
    /// </summary>
    public class DDLRReturnInStore
    {
        #region 经销商销退管理
        /// <summary>
        /// 查询经销商销退词条
        /// </summary>
        /// <param name="dicparams"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDLRReturnInStore(IDictionary<string, Object> dicparams)
        {
            //返回值
            IDictionary<string, object> returnValue = new Dictionary<string, object>();

            SqlQueryParser sql = new SqlQueryParser();
            // The inner joins mean a return row appears only when its sale detail, sale order, car
            // record, config view row, both colour rows and a store-view row all exist. The
            // store-view row is matched on both VIN and the order's DLR_ID, so stock held under
            // another dealer is ignored. DCS and TVE are left joins, so a missing service record
            // or warehouse keeps the row, with SHOUHOUUPDATE or CAR_HOUSE_NAME null. ADD_TAX takes
            // the tax share out of a tax-inclusive cost: WITH_TAX_COST 113000 at TAX_RATE 0.13
            // gives 113000 / 1.13 * 0.13 = 13000.00.
            sql.Sql(@" select RO.SALE_ORDER_RETURN_CODE, /*专营店销退申请单号*/
       ro.sale_order_retrun_id,
       ro.update_control_id ro_update_control_id,
       V.SMALL_CAR_TYPE_CN, /*车型名称*/
       V.SMALL_CAR_TYPE_CODE, /*车型*/
       V.CAR_CONFIG_CODE, /*车型配置*/
       RO.VIN, /*VIN码*/
       COL.CAR_COLOR_NAME || '/' || COL.CAR_COLOR_CODE CAR_COLOR_NAMECODE, /*车身颜色*/
       CI.CAR_INCOLOR_NAME || '/' || CI.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰颜色*/
       DCAR.ENGINE_NO, /*发动机号*/
       DCAR.QUALIFIED_CERT_NO, /*合格证号*/
       DCAR.CAR_KEY_NO, /*钥匙号*/
       DCAR.PRDDUCE_ADDR, /*产地*/
       RO.CREATED_DATE, /*销退日期*/
       TVE.CAR_HOUSE_NAME, /*销售仓库*/
       OD.FACT_PRICE, /*销售价格*/
       DCAR.PRODUCE_DATE, /*生产日期*/
       CSTORE.TAX_RATE, /*税率*/
       CSTORE.WITH_TAX_COST, /*含税成本价*/
       CSTORE.NO_TAX_COST, /*不含税成本价*/
       CStore.Update_Control_Id, /*库存车的控制并发字段*/
       OD.SALE_ORDER_D_ID, /*销售明细单ID*/
       CStore.CAR_ID, /*车籍ID*/
       SO.BUY_CUST_ID, /*购车客户ID*/
       OD.LINK_ORDER_ID, /*关联单ID*/
       SO.SALE_ORDER_CODE, /*订单编号*/
       OD.CAR_CUST_ID, /*车主客户ID*/
       SO.SALE_ORDER_ID, /*销售单ID*/
       OD.SUB_SALE_ORDER_CODE, /*销售子单号*/
       OD.SALE_CONTRACT_CODE,
       od.sale_order_state,
       DCAR.CAR_CONFIG_ID, /*车型配置ID*/
       COL.CAR_COLOR_ID, /*车身颜色ID*/
       CI.CAR_INCOLOR_ID, /*内饰颜色ID*/
       dcar.car_brand_code, /*品牌编码*/
       SO.IS_ENABLE, /*是否可用*/
       DCS.UPDATE_CONTROL_ID SHOUHOUUPDATE, /*售后车控制并发字段*/
       /*FSALE.INVOICE_TYPE, 发票类型*/
       SO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_ORDER_D, /*订单更新标示*/
       round(CSTORE.WITH_TAX_COST / (1 + CSTORE.TAX_RATE) * CSTORE.TAX_RATE, 2) ADD_TAX /*增值税*/
  FROM t_ve_bu_sale_return_order RO
 inner join T_VE_BU_SALE_ORDER_D OD ON OD.SALE_ORDER_D_ID =
                                       RO.Sale_Order_d_Id /*销售单明细*/
 inner join T_VE_BU_SALE_ORDER SO on OD.SALE_ORDER_ID = SO.SALE_ORDER_ID /*销售单*/
 inner join t_mdm_dlr_car DCAR ON DCAR.VIN = RO.VIN /*车辆信息表*/
/*INNER JOIN T_MDM_DLR_CAR_SERVICE DCS*/
  LEFT JOIN T_MDM_DLR_CAR_SERVICE DCS ON DCS.VIN = RO.VIN
                                     and dcs.dlr_id = so.dlr_id
                                     AND DCS.IS_ENABLE = '1'
 INNER JOIN V_VE_BASE_CARTYPECONFIG V ON V.CAR_CONFIG_ID =
                                         DCAR.CAR_CONFIG_ID
 INNER JOIN T_MDM_CAR_COLOR COL ON COL.CAR_COLOR_ID = DCAR.CAR_COLOR_ID
 INNER JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID = DCAR.CAR_INCOLOR_ID
 inner join v_ve_dlr_car_store CStore
    ON CSTORE.VIN = RO.VIN /*库存车*/ and so.dlr_id= CStore.dlr_id
  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE TVE
    ON TVE.CAR_STOCK_HOUSE_ID = CSTORE.CAR_STOCK_HOUSE_ID /*整车仓库*/
    /*LEFT JOIN T_FI_BU_CAR_SALE_INVOICE FSALE  财务税表
    ON FSALE.VIN=RO.VIN*/ ");

            // The RFID join is added only for a present, non-empty value. Being an inner join, it
            // limits the result to VINs that have an enabled RFID row with exactly that tag.
            if (dicparams.ContainsKey("RFID") && !string.IsNullOrEmpty(dicparams["RFID"].ToString()))
            {
                // This must be appended before the WHERE clause below, because a join placed after
                // WHERE would not be valid SQL.
                sql.Sql("RFID", "INNER JOIN T_VE_BU_CAR_RFID RFID ON RFID.VIN=RO.VIN AND RFID.IS_ENABLE='1' AND RFID.RFID=@RFID ");
           }

            // Only returns in RETURN_STATE '3' qualify, and only if their sale detail is marked
            // abnormal and still in progress. NVL treats a null ABNORMAL_STATE as 'ING'. The sale
            // order must also already have an outbound store order linked to it, and the stock car
            // must be in one of the three listed move states.
            sql.Sql(" where CSTORE.MOVE_STATE IN('SM005','SM003','SM004')  \r\n" +
                   "   AND RO.RETURN_STATE = '3'\r\n" +
                   "   AND OD.ABNORMAL_TYPE <> '0' AND NVL(OD.ABNORMAL_STATE,'ING')='ING' /*当前正处于销退流程中的订单*/\r\n" +
                   "   and exists(select 1 from t_ve_bu_out_store_order oo where oo.link_order_id=od.sale_order_id) /*艹了，多加一个验证是否存在对应订单的出库单*/\r\n ");
                
            // VIN is compared with LIKE rather than equality, unlike the other filters, which all
            // use "=".
            sql.Like("VIN", "  AND  RO.VIN like (@VIN) ");
            // Each optional filter starts with AND, so it relies on the fixed WHERE clause above
            // having been appended first.
            sql.Sql("PUR_RETURN_CODE", "  AND  RO.PUR_RETURN_CODE=@PUR_RETURN_CODE");
            sql.Sql("RETURNORDER", " AND RO.SALE_ORDER_RETURN_CODE=@RETURNORDER");
            sql.Sql("CONTRACTCODE", "    AND OD.SALE_CONTRACT_CODE=@CONTRACTCODE ");
            sql.Sql("DLR_ID", " AND SO.DLR_ID=@DLR_ID");
            // ORDER BY comes after every filter so that it ends the statement; the newest sale
            // orders are listed first.
            sql.Sql("  ORDER BY SO.CREATED_DATE  DESC");

            // The same dictionary supplies the values for every @ name used above, and the table
            // is returned under the DT_RESULT key.
            returnValue["DT_RESULT"] = sql.Query(dicparams);

            return returnValue;
        }
        #endregion 经销商销退管理

        #region 经销商入库
        /// <summary>
        /// (整车入库单)DA  查询经销商仓库信息，储区信息，储位信息
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmDLRReturnInStore(IDictionary<string, string> dicParam)
        {
            // The three lookups run in a chain: warehouse IDs found here filter the areas, and the
            // area IDs found then filter the places. The caller's dicParam is changed along the
            // way, gaining the STOCK_HOUSE_ID_LIST and STOCK_AREA_ID_LIST keys.
            IDictionary<string, object> returnValue = new Dictionary<string, object>();
            DataTable dtHouse = QueryDlrStockHouseInfo(dicParam);
            returnValue.Add("HOUSE", dtHouse);

            string strHouseIDs = "";
            if (dtHouse != null && dtHouse.Rows.Count > 0)
            {
                foreach (DataRow dtR in dtHouse.Rows)
                {
                    // Builds a quoted, comma-separated list. For example, houses H1 and H2 give
                    // "'H1','H2',", and the trailing comma is cut off below.
                    strHouseIDs = strHouseIDs + "'" + dtR["CAR_STOCK_HOUSE_ID"] + "',";
                }
                // This only runs when at least one row was added, so the string is never empty
                // when the last character is removed.
                strHouseIDs = strHouseIDs.Substring(0, strHouseIDs.Length - 1);
            }
            // If no warehouse was found, the list stays empty and QueryDlrStockAreaInfo skips its
            // house filter, returning every enabled area.
            dicParam["STOCK_HOUSE_ID_LIST"] = strHouseIDs;
            DataTable dtArea = QueryDlrStockAreaInfo(dicParam);
            returnValue.Add("AREA", dtArea);

            string strAreaIDs = "";
            if (dtArea != null && dtArea.Rows.Count > 0)
            {
                foreach (DataRow dtR in dtArea.Rows)
                {
                    strAreaIDs = strAreaIDs + "'" + dtR["CAR_STOCK_AREA_ID"] + "',";
                }
                strAreaIDs = strAreaIDs.Substring(0, strAreaIDs.Length - 1);
            }
            // As above, an empty area list makes QueryDlrStockPlaceInfo skip its area filter.
            dicParam["STOCK_AREA_ID_LIST"] = strAreaIDs;
            DataTable dtPlace = QueryDlrStockPlaceInfo(dicParam);
            returnValue.Add("PLACE", dtPlace);
            return returnValue;
        }


        /// <summary>
        ///(整车入库单)新增入库单DA
        /// </summary>
        /// <param name="dicparams"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddSTOREORDER(DbTransaction tran, IDictionary<string, string> dicparams)
        {
            // These checks run before any SQL. SALE_ORDER_RETRUN_ID is bound into LINK_ORDER_ID
            // but is not among the checked keys.
            DictionaryCheck.CheckStringNoEmpty(dicparams, "IN_STORE_ID", "入库单ID");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "IN_STORE_CODE", "入库单号");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "COST_TOTAL", "成本价总额");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "IN_STORE_AMOUNT", "入库总金额");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "VAT", "增值税总额");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "WAREHOUSE_EMP_NAME", "仓库人员名称");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "DLR_ID", "专营店");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "USER_ID", "创建人");

            IDictionary<string, object> returnValue = new Dictionary<string, object>();
            // IN_STORE_QTY is fixed at '1', so each header covers one vehicle. The new header gets
            // its first UPDATE_CONTROL_ID from SYS_GUID(), and LINK_ORDER_ID ties it to the return
            // application.
            int Dt_Result = SqlQueryParser.Update(@" insert into  T_VE_BU_IN_STORE_ORDER /*整车入库单*/(
                                  IN_STORE_ID,/*入库单ID*/
                                  IN_STORE_CODE,/*入库单号*/
                                  COST_TOTAL,/*成本价总额*/
                                  IN_STORE_AMOUNT,/*入库总金额*/
                                  VAT,/*增值税总额*/
                                  WAREHOUSE_EMP_NAME,/*仓库人员名称*/
                                  IN_STORE_QTY,/*入库数量*/
                                  DLR_ID,/*专营店ID*/
                                  UPDATE_CONTROL_ID,/*控制并发字段*/
                                  CREATOR,/*创建人*/
                                  MODIFIER,/*最后更新人员*/
                                  LINK_ORDER_ID
                                  )values(
                                   @IN_STORE_ID,/*入库单ID*/
                                  @IN_STORE_CODE,/*入库单号*/
                                  @COST_TOTAL,/*成本价总额*/
                                  @IN_STORE_AMOUNT,/*入库总金额*/
                                  @VAT,/*增值税总额*/
                                  @WAREHOUSE_EMP_NAME,/*仓库人员名称*/
                                  '1',/*入库数量*/
                                  @DLR_ID,/*专营店ID*/
                                   SYS_GUID() ,/*控制并发字段*/
                                  @USER_ID,/*创建人*/
                                  @USER_ID,/*最后更新人员*/
                                  @SALE_ORDER_RETRUN_ID
                                  )", dicparams, tran, "IN_STORE_ID", "IN_STORE_CODE", "COST_TOTAL", "IN_STORE_AMOUNT", "VAT", "WAREHOUSE_EMP_NAME"
                            , "DLR_ID", "USER_ID", "SALE_ORDER_RETRUN_ID");
            // The affected-row count is returned as is; this method does not throw when it is
            // zero.
            returnValue["DT_RESULT"] = Dt_Result;
            return returnValue;
        }

        /// <summary>
        /// (整车入库单)新增入库单_明细
        /// </summary>
        /// <param name="dicparams"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddSTOREORDERD(DbTransaction tran, IDictionary<string, string> dicparams)
        {
            // No key is checked here, so a missing value reaches the insert directly. IN_STORE_ID
            // is the column that ties this detail row to the header written by AddSTOREORDER.
            IDictionary<string, object> returnValue = new Dictionary<string, object>();
            // IN_STOCK_DATE is taken from the database clock through SYSDATE, not from the caller,
            // and the row gets a fresh SYS_GUID() token.
            int Dt_Result = SqlQueryParser.Update(@"   /*新增销退入库明细*/
               insert into   T_VE_BU_IN_STORE_ORDER_D(
               IN_STORE_D_ID,  /*入库单明细ID*/
               IN_STORE_ID, /*入库单ID*/
               VIN, /*VIN码*/
               INSTOCK_TYPE, /*入库类型6*/
               NO_TAX_COST, /*不含税成本价*/
              WITH_TAX_COST ,  /*含税成本价*/ 
               TAX_RATE, /*税率*/
               QUALITY_STATE, /*质量状态*/
               LIMIT_STATE , /*限制状态0*/
               DLR_ID, /*专营店ID*/
               CAR_BRAND_CODE, /*品牌编码*/
               UPDATE_CONTROL_ID ,/*控制并发字段*/
   CAR_STOCK_PLACE_ID,
   CAR_STOCK_AREA_ID,
   CAR_STOCK_HOUSE_ID,
               CREATOR, /*创建人*/
               MODIFIER, /*最后更新人员*/
               IN_STOCK_DATE, /*入库日期*/
               CHECK_STATE  /*车辆验收状态*/
               )values(
                   @IN_STORE_D_ID,  /*入库单明细ID*/
               @IN_STORE_ID, /*入库单ID*/
               @VIN, /*VIN码*/
              @INSTOCK_TYPE, /*入库类型*/
               @NO_TAX_COST, /*不含税成本价*/
              @WITH_TAX_COST ,  /*含税成本价*/ 
               @TAX_RATE, /*税率*/
               @QUALITY_STATE, /*质量状态*/
               @LIMIT_STATE , /*限制状态0*/
               @DLR_ID, /*专营店ID*/
               @CAR_BRAND_CODE, /*品牌编码*/
               SYS_GUID() ,/*控制并发字段*/
   @CAR_STOCK_PLACE_ID,
   @CAR_STOCK_AREA_ID,
   @CAR_STOCK_HOUSE_ID,
               @USER_ID, /*创建人*/
               @USER_ID /*最后更新人员*/,
               SYSDATE, /*入库日期*/
               @CHECK_STATE /*车辆验收状态*/
               )", dicparams, tran, "IN_STORE_D_ID", "IN_STORE_ID", "VIN", "INSTOCK_TYPE", "NO_TAX_COST", "WITH_TAX_COST",
                                                                              "TAX_RATE", "QUALITY_STATE", "LIMIT_STATE", "DLR_ID", "CAR_BRAND_CODE",
                                                                              "CAR_STOCK_PLACE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_HOUSE_ID", "USER_ID", "CHECK_STATE");
            // As with the header, a zero row count is handed back rather than raised.
            returnValue["DT_RESULT"] = Dt_Result;
            return returnValue;
        }
        /// <summary>
        /// （车辆房源表）更新库存车信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicparams"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateCarStore(DbTransaction tran, IDictionary<string, string> dicparams)
        {
            // UPDATE_CONTROL_ID must be the token read with the stock car, such as the
            // Update_Control_Id column returned by QueryDLRReturnInStore.
            DictionaryCheck.CheckStringNoEmpty(dicparams, "CAR_STOCK_HOUSE_ID", "仓库");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "CAR_STOCK_AREA_ID", "储区");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "CAR_STOCK_PLACE_ID", "储位");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "USER_ID", "用户ID");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "UPDATE_CONTROL_ID", "控制并发字段");

            IDictionary<string, object> returnValue = new Dictionary<string, object>();
            try
            {
                // The row is matched by both VIN and the old token. The car moves to the new
                // house, area and place, and its assignment code and state are cleared.
                // PRE_MOVE_STATE is set to the fixed 'SM005' whatever the state was before,
                // MOVE_STATE becomes 'PM910', and a new token is issued.
                int Dt_Result = SqlQueryParser.Update(@"   UPDATE    t_Mdm_Dlr_Car_Store  SET  
                   CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID,  /*仓库id*/
                   CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID,  /*储区id*/
                   CAR_STOCK_PLACE_ID=@CAR_STOCK_PLACE_ID, /*储位id*/
                   ASSIGN_ORDER_CODE='', /*配车关联单号  空*/
                   ASSIGN_STATE='0' , /*配车状态*/
                  PRE_MOVE_STATE='SM005', /*前置流转状态*/    
                   MOVE_STATE='PM910' , /*流转状态PM910*/
                MODIFIER=@USER_ID, /*最后更新人员*/   
                UPDATE_CONTROL_ID=SYS_GUID() /*控制并发字段*/
                   where vin=@VIN 
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                 ", dicparams, tran, "CAR_STOCK_HOUSE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_PLACE_ID", "USER_ID", "VIN", "UPDATE_CONTROL_ID");
                // Zero rows means either the VIN is absent or the row changed after its token was
                // read; both cases are reported the same way.
                if (Dt_Result <= 0)
                    throw new Exception("无法更新库存车信息！");

                returnValue["DT_RESULT"] = Dt_Result;
                return returnValue;
            }
            catch (Exception ex)
            {
                // Every failure, including the zero-row one above, is rethrown as a plain
                // Exception that carries only the prefixed message, without the original exception
                // as its inner exception.
                throw new Exception("入库不成功！" + ex.Message);
            }
        }
        /// <summary>
        /// （车辆房源表）更新库存车信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicparams"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateCarStore_RenratorYS(DbTransaction tran, IDictionary<string, string> dicparams)
        {
            // This needs the same inputs as UpdateCarStore, and the token must likewise be one
            // read from the current row.
            DictionaryCheck.CheckStringNoEmpty(dicparams, "CAR_STOCK_HOUSE_ID", "仓库");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "CAR_STOCK_AREA_ID", "储区");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "CAR_STOCK_PLACE_ID", "储位");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "USER_ID", "用户ID");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicparams, "UPDATE_CONTROL_ID", "控制并发字段");

            IDictionary<string, object> returnValue = new Dictionary<string, object>();
            try
            {
                // Unlike UpdateCarStore, PRE_MOVE_STATE keeps the car's own previous state,
                // because cs.Move_state on the right-hand side is read from the row before this
                // update. The assignment fields are left untouched. For example, a car in state X
                // ends with PRE_MOVE_STATE X and MOVE_STATE 'PM910'.
                int Dt_Result = SqlQueryParser.Update(@"   UPDATE    t_Mdm_Dlr_Car_Store cs  SET  
                   CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID,  /*仓库id*/
                   CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID,  /*储区id*/
                   CAR_STOCK_PLACE_ID=@CAR_STOCK_PLACE_ID, /*储位id*/
                   PRE_MOVE_STATE= cs.Move_state, /*前置流转状态*/    
                   MOVE_STATE='PM910' , /*流转状态PM910*/
                   MODIFIER=@USER_ID, /*最后更新人员*/   
                   UPDATE_CONTROL_ID=SYS_GUID() /*控制并发字段*/
                   where vin=@VIN 
                       AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                 ", dicparams, tran, "CAR_STOCK_HOUSE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_PLACE_ID", "USER_ID", "VIN", "UPDATE_CONTROL_ID");
                // Zero rows means a wrong VIN or a stale token.
                if (Dt_Result <= 0)
                    throw new Exception("无法更新库存车信息！请检查VIN码及仓库信息是否正确！");

                returnValue["DT_RESULT"] = Dt_Result;
                return returnValue;
            }
            catch (Exception ex)
            {
                // The zero-row exception is caught here too, so the caller sees a single message
                // with the "入库失败！" prefix.
                throw new Exception("入库失败！" + ex.Message);
            }
        }
        /// <summary>
        /// (整车入库单)新增入库单_说明
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddInStoreCast(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // IN_CASE_DESC is bound but not checked, so the description may be empty while the
            // other fields may not.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IN_STORE_CAST_ID", "整车入库单_说明ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IN_STORE_D_ID", "入库单明细ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IN_CASE_TYPE", "情况类型");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IN_CAST_CODE", "入库情况类型");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");

            // The note is tied to a detail row through IN_STORE_D_ID and starts enabled, with its
            // own SYS_GUID() token.
            int result = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_IN_STORE_CAST
                (IN_STORE_CAST_ID, /*整车入库单_说明ID*/
                 IN_STORE_D_ID, /*入库单明细ID*/
                 VIN, /*VIN码*/
                 IN_CASE_TYPE, /*情况类型*/
                 IN_CAST_CODE, /*入库情况类型*/
                 IN_CASE_DESC, /*入库情况类型说明*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID /*并发控制字段*/
                )
              VALUES
                (@IN_STORE_CAST_ID, /*整车入库单_说明ID*/
                 @IN_STORE_D_ID, /*入库单明细ID*/
                 @VIN, /*VIN码*/
                 @IN_CASE_TYPE, /*情况类型*/
                 @IN_CAST_CODE, /*入库情况类型*/
                 @IN_CASE_DESC, /*入库情况类型说明*/
                 @USER_ID, /*创建人*/
                 @USER_ID, /*最后更新人员*/
                 '1', /*是否可用*/
                 SYS_GUID() /*并发控制字段*/
               )", dicParam, tran, "IN_STORE_CAST_ID", "IN_STORE_D_ID", "VIN", "IN_CASE_TYPE", "IN_CAST_CODE", "IN_CASE_DESC", "USER_ID");
            // An insert that affects no rows is raised as a ConcurrencyException, unlike the
            // header and detail inserts, which only return their count.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// 更新销退申请单加上前台传递的销退申请单结果
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleReturnOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Optimistic update: the row must still carry the UPDATE_CONTROL_ID the caller read,
            // for example the ro_update_control_id column returned by QueryDLRReturnInStore.
            // MODIFIER is filled from the USER_NAME key, not USER_ID as in the other methods.
            // LAST_UPDATED_DATE uses the database's SYSTIMESTAMP.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_RETURN_ORDER T
                 SET T.RETURN_STATE      = @RETURN_STATE,
                     T.MODIFIER          = @USER_NAME,
                     T.LAST_UPDATED_DATE = SYSTIMESTAMP,
                     T.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE T.SALE_ORDER_RETRUN_ID = @SALE_ORDER_RETRUN_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "RETURN_STATE", "USER_NAME", "SALE_ORDER_RETRUN_ID", "UPDATE_CONTROL_ID");
            // A stale token or an unknown return ID leaves zero rows, which surfaces as a
            // ConcurrencyException for the caller to handle.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// (车辆房源表)(视图)查询经销商仓库信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrStockHouseInfo(IDictionary<string, string> dicParam)
        {
			// Without a DLR_ID_LIST value, every enabled warehouse of every dealer is returned.
			SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT 	 
                                        A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
                        	              A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
                        	              A.CAR_HOUSE_NAME,	/*车辆仓库名称*/
                        	              A.CAR_HOUSE_ADDR,	/*仓库地址描述*/
                        	              A.CAR_HOUSE_TEL,	/*仓库电话*/
                        	              A.CAR_HOUSE_FAX,	/*仓库传真*/
                        	              A.CAR_HOUSE_MANAGER,	/*仓库管理者*/
                        	              A.ANSWER_CODE,	/*ANSWER仓库编码*/
                        	              A.COMPANY_CODE,	/*二级网店编码或者协议单位编码*/
                        	              A.CAR_HOUSE_TYPE,	/*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                        	              A.REMARK,	/*备注*/
                        	              A.CAR_STORE_USE,	/*仓库用途*/
                        	              A.CAR_STORE_CLASS,	/*仓库类别*/
                        	              A.DLR_ID,	/*专营店ID*/
                        	              A.IS_DEFAULT_ADDR,	/*是否默认搬入地*/
                        	              A.UPDATE_CONTROL_ID,	/*并发控制字段*/
                                        A.CITY_ID  /*城市ID*/
                                  FROM  T_VE_DB_CAR_STOCK_HOUSE A 	/*整车仓库*/
                                  WHERE A.IS_ENABLE = '1'
                        ");

            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // The condition over A.DLR_ID is built by StringHelper.GetQueryConditionUseOr from
                // the list string, and the result is appended after the IS_ENABLE filter.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }

            // NVL makes a null IS_DEFAULT_ADDR sort as 0, so warehouses flagged as the default
            // come before all others.
            sql.Sql(@"      ORDER BY NVL(A.IS_DEFAULT_ADDR, 0) DESC
                        ");

            return sql.Query(dicParam);
        }

        /// <summary>
        /// (车辆房源表)(视图)查询经销商储区信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrStockAreaInfo(IDictionary<string, string> dicParam)
        {
			// Called with the STOCK_HOUSE_ID_LIST that InitFrmDLRReturnInStore builds. An empty
			// list means no house filter.
			SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT 	 
                                        A.CAR_STOCK_AREA_ID,	/*整车储区ID*/
                        	              A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
                        	              A.CAR_AREA_CODE,	/*储区编码  储区名称*/
                        	              A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
                        	              A.CAR_AREA_NAME,	/*储区名称*/
                        	              A.REMARK,	/*备注*/
                        	              A.UPDATE_CONTROL_ID,	/*并发控制字段*/
                        	              A.AUTO_RECOVER_TAG,	/*自动恢复标识 0默认不能随仓库的启用而自动自用 1可以随仓库的启用而自动启用*/
                                        A.CAR_AREA_MANAGER  /*储区管理者*/
                                  FROM  T_VE_DB_CAR_STOCK_AREA A 	/*整车储区*/
                                  WHERE A.IS_ENABLE = '1'
                        ");

            if (dicParam.ContainsKey("STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["STOCK_HOUSE_ID_LIST"]))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["STOCK_HOUSE_ID_LIST"], "A.CAR_STOCK_HOUSE_ID", 600));
            }

            // Areas come back in creation order.
            sql.Sql(@"          ORDER BY A.CREATED_DATE
                        ");

            return sql.Query(dicParam);
        }

        /// <summary>
        /// (车辆房源表)(视图)查询经销商储位信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrStockPlaceInfo(IDictionary<string, string> dicParam)
        {
			// orderNo takes the trailing digits of the place name after to_single_byte has turned
			// full-width digits into ASCII ones, and groupCode takes the text before them. For
			// example, "A-07" gives orderNo 7 and groupCode "A-". A name with no trailing digits
			// gives orderNo 0, and regexp_instr returns 0, so substr gets length -1, yields null,
			// and groupCode becomes 'NG'.
			SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT 	 
                                        A.CAR_STOCK_PLACE_ID,	/*整车储位ID*/
                        	              A.CAR_STOCK_AREA_ID,	/*整车储区ID*/
                        	              A.CAR_PLACE_CODE,	/*储位编码  储位名称*/
                        	              A.CAR_AREA_CODE,	/*储区编码  储区名称*/
                        	              A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
                        	              A.CAR_PLACE_NAME,	/*储位名称*/
                        	              A.CAR_STOCK_HOUSE_ID,/*整车仓库ID*/
                                          A.CAR_PLACE_MANAGER,  /*储位管理者*/
                                          nvl(to_number(regexp_substr(to_single_byte(a.car_place_name),'\d+$')),0) orderNo,
                                          nvl(substr(a.car_place_name,0, regexp_instr(to_single_byte(a.car_place_name),'\d+$') -1 ),'NG') groupCode
                                  FROM  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                                  WHERE A.IS_ENABLE = '1'
                        ");

            if (dicParam.ContainsKey("STOCK_AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["STOCK_AREA_ID_LIST"]))
            {
                // Only places in the listed areas are kept when an area list is present.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["STOCK_AREA_ID_LIST"], "A.CAR_STOCK_AREA_ID", 600));
            }
            
            // 不返回已被占用储位
            sql.Sql(@"
                            AND NOT EXISTS (SELECT 1
                                        FROM T_VE_DLR_CAR_STORE T
                                        WHERE T.IS_ENABLE = '1'
                                        AND T.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID
                                        AND T.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID
                                        AND T.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                                        AND T.MOVE_STATE NOT IN ('SM003','SM004','SM005'))
                                AND NOT EXISTS
                                (SELECT 1
                                        FROM T_MDM_DLR_CAR_STORE T
                                        WHERE T.IS_ENABLE = '1'
                                        AND T.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID
                                        AND T.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID
                                        AND T.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                                        AND T.MOVE_STATE NOT IN ('SM003','SM004','SM005'))
                            ");

            // Sorting by groupCode and then the numeric orderNo puts "A2" before "A10", which a
            // plain text sort on the name would not.
            sql.Sql(@"          order by CAR_STOCK_AREA_ID, groupCode ,orderNo
                        ");

            return sql.Query(dicParam);
        }
        #endregion  经销商入库
    }
}
