/*
 * Records a vehicle leaving dealer stock after a sale, and looks up and lists those out-of-stock
 * records. Every write runs inside the caller's DbTransaction, so a sequence of these calls
 * commits or rolls back as one unit. Most updates filter on an UPDATE_CONTROL_ID token the caller
 * read earlier and set a fresh SYS_GUID(), so a row changed by someone else in between matches
 * nothing. Several methods turn a zero row count into a ConcurrencyException. The visual sale-out
 * path creates an out-store header from a sale order detail, then a detail row under it, then
 * marks the sale detail as state '03'. QueryOutStoreOrder builds a paged listing whose list
 * filters are expanded into numbered bind parameters by AppendInCondition.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DDlrCar
    {
        /// <summary>
        /// 2012-07-16
        /// 销售单出库,新增出库说明
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int AddOutStoreCast(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //i.通过参数获取调用的参数，并做非空判断  
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_CAST_ID", "整车出库单_说明ID");
            // Each required key is validated before any SQL runs, so a missing value fails without
            // touching the database. OUT_CASE_DESC is not checked here even though the insert
            // binds it.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_D_ID", "出库单明细ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_CASE_TYPE", "情况类型");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_CAST_CODE", "出库情况类型");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");

            // CREATOR and MODIFIER both take USER_ID, IS_ENABLE is fixed to '1', and the
            // concurrency token starts as a new SYS_GUID(), so later updates can use it for their
            // control-id check.
            int num = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_OUT_STORE_CAST
                (OUT_STORE_CAST_ID, /*整车出库单_说明ID*/
                 OUT_STORE_D_ID, /*出库单明细ID*/
                 VIN, /*VIN码*/
                 OUT_CASE_TYPE, /*情况类型*/
                 OUT_CAST_CODE, /*出库情况类型*/
                 OUT_CASE_DESC, /*出库情况类型说明*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID /*并发控制字段*/
                )
              VALUES
                (@OUT_STORE_CAST_ID, /*整车出库单_说明ID*/
                 @OUT_STORE_D_ID, /*出库单明细ID*/
                 @VIN, /*VIN码*/
                 @OUT_CASE_TYPE, /*情况类型*/
                 @OUT_CAST_CODE, /*出库情况类型*/
                 @OUT_CASE_DESC, /*出库情况类型说明*/
                 @USER_ID, /*创建人*/
                 @USER_ID, /*最后更新人员*/
                 '1', /*是否可用*/
                 SYS_GUID() /*并发控制字段*/
               )",
               dicParam,
               tran,
               "OUT_STORE_CAST_ID",/*整车出库单_说明ID*/
               "OUT_STORE_D_ID",/*出库单明细ID*/
               "VIN",/*VIN码*/
               "OUT_CASE_TYPE", /*情况类型*/
               "OUT_CAST_CODE",/*出库情况类型*/
               "OUT_CASE_DESC",/*出库情况类型说明*/
               "USER_ID"/*创建人*/);

            // A single-row INSERT that reports no affected row is treated as a concurrency
            // failure, so the caller's transaction is abandoned instead of carrying on without the
            // note.
            if (num <= 0)
            {
                throw new Tools.ConcurrencyException();
            }

            return num;
        }

        /// <summary>
        /// 2012-07-16
        /// 销售出库，更新专营店库存
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">修改条件</param> 
        /// <returns></returns>
        public int UpdateStockCarBySaleOutStock(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //i.通过参数获取调用的参数，并做非空判断  
            DictionaryCheck.CheckStringNoEmpty(dicParam, "MOVE_STATE", "流转状态");
            // USER_ID is not validated here but is bound as MODIFIER, so callers must still supply
            // it.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "STOCK_CAR_UPDATE_CONTROL_ID", "并发控制字段_UpdateStockCarBySaleOutStock");

            // In an SQL SET clause the right-hand MOVE_STATE is the value before the update.
            // PRE_MOVE_STATE therefore keeps the old state while MOVE_STATE takes the new one.
            // Warehouse, area and place are cleared because the car has left the store. The WHERE
            // clause matches on both VIN and the caller's copy of UPDATE_CONTROL_ID.
            int num = SqlQueryParser.Update("UPDATE T_MDM_DLR_CAR_STORE\r\n                 SET MODIFIER = @USER_ID, /*最后更新人员*/\r\n                                LAST_UPDATED_DATE = SYSDATE ,/*最后更新时间*/\r\n                                UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/\r\n                                CAR_STOCK_HOUSE_ID = NULL, /*整车仓库ID*/\r\n                                CAR_STOCK_AREA_ID =NULL , /*整车储区ID*/\r\n                                CAR_STOCK_PLACE_ID = NULL, /*整车储位ID*/\r\n                                 LAST_OUT_DLRSTOCK_DATE = SYSDATE, /*专营店最一次出库日期*/\r\n                                PRE_MOVE_STATE = MOVE_STATE, /*前置流转状态*/\r\n                                MOVE_STATE = @MOVE_STATE /*流转状态*/\r\n                              \r\n               WHERE 1 = 1\r\n                 AND VIN = @VIN /*VIN码*/ \r\n                  AND UPDATE_CONTROL_ID = @STOCK_CAR_UPDATE_CONTROL_ID /*并发控制字段*/",
              dicParam,
              tran,
              "USER_ID",
              "MOVE_STATE",
              "VIN",
              "STOCK_CAR_UPDATE_CONTROL_ID");

            // A stale STOCK_CAR_UPDATE_CONTROL_ID matches zero rows because the token is replaced
            // on every update. That case becomes a ConcurrencyException instead of a silent no-op.
            if (num <= 0)
            {
                throw new Tools.ConcurrencyException();
            }

            return num;
        }


        /// <summary>
        /// 2012-07-16
        /// 销售出库，修改销售单状态
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">修改条件</param> 
        /// <returns></returns>
        public int UpdateSaleOrderState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //i.通过参数获取调用的参数，并做非空判断   
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SALE_ORDER_ID", "销售单ID");
            // REPAIR_ORDER_CODE is bound into ASSIGN_WORK_CODE but is not among the checked keys.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "UPDATE_CONTROL_ID_DETAIL", "控制并发字段_UpdateSaleOrderState");

            // The detail row is found by sale order id plus VIN, and the optimistic-lock token
            // UPDATE_CONTROL_ID_DETAIL must still match. The state is hard-set to '03' and the
            // token is rotated so a second caller holding the old token fails.
            int num = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D T
                 SET T.SALE_ORDER_STATE='03',
                     T.LAST_UPDATED_DATE = SYSDATE ,
                       T.ASSIGN_WORK_CODE=@REPAIR_ORDER_CODE,
                        T.UPDATE_CONTROL_ID= SYS_GUID()
                 WHERE 1=1 
                 AND T.SALE_ORDER_ID=@SALE_ORDER_ID
                 AND T.VIN = @VIN 
                 AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_DETAIL",
              dicParam,
              tran,
              "REPAIR_ORDER_CODE",
              "SALE_ORDER_ID",
              "VIN",
              "UPDATE_CONTROL_ID_DETAIL");

            // Zero rows means the detail was missing, had another VIN, or was changed since the
            // caller read its token. All three cases raise the same ConcurrencyException.
            if (num <= 0)
            {
                throw new Tools.ConcurrencyException();
            }

            return num;
        }

        /// <summary>
        /// 2012-07-16
        /// 销售出库，修改车辆服务表
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">修改条件</param> 
        /// <returns></returns>
        public int UpdateCarService(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //i.通过参数获取调用的参数，并做非空判断  
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");
            // Only USER_ID and VIN are checked; IS_ENABLE and the SHOUHOUUPDATE token are bound
            // without validation.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN");
            

            // Matching on the SHOUHOUUPDATE token makes this an optimistic-lock update of the
            // service row for the VIN, setting IS_ENABLE to whatever the caller passes.
            int num = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SERVICE T
                 SET t.MODIFIER=@USER_ID , /*最后更新人员*/
                 t.UPDATE_CONTROL_ID=SYS_GUID(),
                 t.IS_ENABLE=@IS_ENABLE
                 WHERE 1=1 
                 AND  t.UPDATE_CONTROL_ID=@SHOUHOUUPDATE
                 AND T.VIN = @VIN ",
               dicParam,
               tran,
               "USER_ID",
               "IS_ENABLE",
               "SHOUHOUUPDATE",
                "VIN");
            // Unlike the neighbouring writes, a zero row count is returned, not thrown, so the
            // caller decides whether a missing or stale service row is an error.
            return num;
        }




        /// <summary>
        /// 2012-07-16
        /// 销售出库，新增车辆服务信息
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int AddSaleCarService(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //i.通过参数获取调用的参数，并做非空判断  
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            // The labels passed for DLR_CODE and CAR_ID are only the names used in the check's
            // error text; the keys themselves are what the insert binds.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_CODE", "出库单ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_ID", "专营店出库主单号");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");

            // DLR_CODE is written into both SEC_DLR_CODE and DLR_CODE, so a new service row starts
            // with the same code in both columns.
            int num = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CAR_SERVICE(
                VIN,
                 SEC_DLR_CODE,
                 DLR_CODE,
                 CAR_ID,
                 DLR_ID,
                 CREATOR, /*创建人*/
                 MODIFIER  /*最后更新人员*/
                 )VALUES(
                  @VIN,
                   @DLR_CODE,
                  @DLR_CODE,
                 @CAR_ID,
                 @DLR_ID,
                 @USER_ID,
                 @USER_ID
                 )",
             dicParam,
             tran,
             "VIN",
             "DLR_CODE",
             "CAR_ID",
              "DLR_ID",
             "USER_ID");
            // An insert that affects no row is reported as a ConcurrencyException so the enclosing
            // transaction is not committed half done.
            if (num <= 0)
            {
                throw new Tools.ConcurrencyException();
            }

            return num;
        }




        /// <summary>
        /// 2012-07-16
        /// 修改车辆服务车型
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateDLRCAR(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //i.通过参数获取调用的参数，并做非空判断  
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SERVICE_CAR_TYPE", "服务车型");
            // VIN is not validated but is part of the WHERE clause, so it must be present for the
            // update to match anything.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_UPDATE_CONTROL_ID", "车辆信息表控制并发ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");




            // Optimistic-lock update of the car record's service car type: the row must still
            // carry CAR_UPDATE_CONTROL_ID, and a new SYS_GUID() replaces it.
            int num = SqlQueryParser.Update(@"UPDATE t_mdm_dlr_car T
                 SET T.SERVICE_CAR_TYPE=@SERVICE_CAR_TYPE,
                       T.UPDATE_CONTROL_ID=SYS_GUID(),
                       T.LAST_UPDATED_DATE=SYSDATE,
                       MODIFIER=@USER_ID  /*最后更新人员*/
                 WHERE 1=1 
                 AND T.VIN = @VIN
                 AND T.UPDATE_CONTROL_ID=@CAR_UPDATE_CONTROL_ID ",
              dicParam,
              tran,
              "SERVICE_CAR_TYPE",
               "USER_ID",
              "VIN",
              "CAR_UPDATE_CONTROL_ID");

            // A zero count is returned to the caller without an exception, so a stale token here
            // does not stop the transaction by itself.
            return num;
        }



        /// <summary>
        /// 2012-07-16
        /// 可视化销售出库,车辆查询
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">查询条件</param> 
        /// <returns></returns>
        public DataTable QuerySaleContractForVisualSaleOut(DbTransaction tran, IDictionary<string, string> dicParam)
        {


            // Both joins are INNER, so a sale detail whose VIN has no row in T_MDM_DLR_CAR_STORE
            // produces no result row. The stock location columns come from that store row.
            SqlQueryParser queryHandle = new SqlQueryParser();
            queryHandle.Sql(@"SELECT OD.SALE_ORDER_D_ID,
                               O.SALE_ORDER_ID,
                               OD.SUB_SALE_ORDER_CODE,
                               OD.FACT_PRICE,
                               O.CA_EMP_ID,
                               OD.CAR_BRAND_CODE,
                               O.DLR_ID,
                               CS.CAR_STOCK_HOUSE_ID,
                               CS.CAR_STOCK_AREA_ID,
                               CS.CAR_STOCK_PLACE_ID,
                               O.BUY_CUST_ID
                          FROM T_VE_BU_SALE_ORDER_D OD
                         INNER JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                         INNER JOIN T_MDM_DLR_CAR_STORE CS ON CS.VIN = OD.VIN
                        WHERE 1=1
                        ");


            //2012-08-02 选中的合同号
            queryHandle.Sql("SALE_ORDER_D_ID", @"AND OD.SALE_ORDER_D_ID=@SALE_ORDER_D_ID", DbDataType.VARCHAR);
            // The filter fragment is keyed to SALE_ORDER_D_ID, and its value is taken from
            // dicParam when the query runs under the caller's transaction.
            return queryHandle.Query(dicParam, tran);
        }


        /// <summary>
        /// 2012-07-16
        /// 可视化销售出库，新增出库单
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="sale_order_d_id">销售单明细ID</param>
        /// <param name="out_order_id">出库单ID</param>
        /// <param name="out_order_code">出库单号</param>
        /// <returns></returns>
        public int AddVisualSaleOutOrder(DbTransaction tran, string sale_order_d_id, string out_order_id, string out_order_code)
        {
            // INSERT ... SELECT builds the out-store header from the sale order header and the
            // chosen detail. DLR_ID, customer and sale order id come from the header, and brand
            // comes from the detail. The date is SYSDATE and the creator and modifier are 'SYS'.
            // One inserted row is expected for one matching detail.
            string sql = @"insert into VE.T_VE_BU_OUT_STORE_ORDER
    (OUT_STORE_ID,
     DLR_OUT_STOCK_CODE,
     DLR_ID,
     CUST_ID,
     LINK_ORDER_ID,
     OUT_STORE_DATE,
     HANDOVER_EMP_NO,
     CAR_BRAND_CODE,
     CREATOR,
     CREATED_DATE,
     MODIFIER,
     LAST_UPDATED_DATE,
     IS_ENABLE)
    SELECT @OUT_ORDER_ID,
           @OUT_ORDER_CODE,
           M.DLR_ID,
           M.BUY_CUST_ID,
           M.SALE_ORDER_ID,
           SYSDATE,
           CA_EMP_ID,
           D.CAR_BRAND_CODE,
           'SYS',
           SYSDATE,
           'SYS',
           SYSDATE,
           '1'
      from VE.T_VE_BU_SALE_ORDER M, VE.T_VE_BU_SALE_ORDER_D D
     where M.SALE_ORDER_ID = D.SALE_ORDER_ID
       AND D.SALE_ORDER_D_ID=@SALE_ORDER_D_ID";

            // The dictionary is built locally from the three arguments, so callers pass plain
            // strings and never see the parameter names.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["OUT_ORDER_ID"] = out_order_id;
            dicParam["OUT_ORDER_CODE"] = out_order_code;
            dicParam["SALE_ORDER_D_ID"] = sale_order_d_id;

            int num = SqlQueryParser.Update(sql, dicParam, tran, "OUT_ORDER_ID", "OUT_ORDER_CODE", "SALE_ORDER_D_ID");

            // The check is != 1 rather than <= 0: an id that matches no detail inserts nothing,
            // and the exception then stops the transaction. A join that yields more than one row
            // is rejected in the same way.
            if (num != 1)
                throw new Tools.ConcurrencyException();



            return num;
        }




        /// <summary>
        /// 2012-07-16
        /// 可视化销售出库，新增出库单明细
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="out_order_id">出库单ID</param>
        /// <param name="out_order_d_id">出库单明细ID</param>
        /// <param name="sale_order_d_id">销售单明细ID</param>
        /// <returns></returns>
        public int AddVisualSaleOutOrderDetail(DbTransaction tran, string out_order_id, string out_order_d_id, string sale_order_d_id)
        {
            // Copies VIN, dealer, brand, sale order code and buyer from the sale order into a new
            // out-store detail under OUT_ORDER_ID. Delivery address is left NULL and the part flag
            // is 0. Fixed literals are written for out-store type, status and warehouse id, with
            // 'SYS' as creator and modifier.
            string sql = @"INSERT INTO VE.T_VE_BU_OUT_STORE_ORDER_D
    (OUT_STORE_D_ID,
     OUT_STORE_ID,
     VIN,
     DELIVERY_ADDR,
     IS_HAVE_PART,
     DLR_ID,
     CAR_BRAND_CODE,
     RELATE_ORDER_CODE,
     OUT_STORE_TYPE,
     OUT_STORE_STATUS,
     CREATOR,
     CREATED_DATE,
     MODIFIER,
     LAST_UPDATED_DATE,
     IS_ENABLE,
     DLR_CUST_NO,
     CAR_STOCK_HOUSE_ID)
    SELECT @OUT_ORDER_D_ID,
           @OUT_ORDER_ID,
           D.VIN,
           NULL,
           0,
           M.DLR_ID,
           D.CAR_BRAND_CODE,
           M.SALE_ORDER_CODE,
           '4',
           '2',
           'SYS',
           SYSDATE,
           'SYS',
           SYSDATE,
           '1',
           M.BUY_CUST_ID,
           'R1'
      from VE.T_VE_BU_SALE_ORDER M, VE.T_VE_BU_SALE_ORDER_D D
     where M.SALE_ORDER_ID = D.SALE_ORDER_ID
       AND D.SALE_ORDER_D_ID=@SALE_ORDER_D_ID";

            // OUT_ORDER_ID must be the header id already inserted by AddVisualSaleOutOrder in the
            // same transaction, because it becomes this detail's OUT_STORE_ID.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["OUT_ORDER_D_ID"] = out_order_d_id;
            dicParam["OUT_ORDER_ID"] = out_order_id;
            dicParam["SALE_ORDER_D_ID"] = sale_order_d_id;

            int num = SqlQueryParser.Update(sql, dicParam, tran, "OUT_ORDER_D_ID", "OUT_ORDER_ID", "SALE_ORDER_D_ID");

            
            // As with the header, exactly one row must be inserted; zero or several matching sale
            // details raise ConcurrencyException.
            if (num != 1)
                throw new Tools.ConcurrencyException();

            return num;
        }




        /// <summary>
        /// 2012-07-16
        /// 可视化销售出库，修改車使用状态
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="sale_order_d_id">销售单明细ID</param> 
        /// <returns></returns>
        public int UpdateSaleOrderState_VisualSaleOut(DbTransaction tran, string sale_order_d_id)
        {
            // Only the detail id is bound. Unlike UpdateSaleOrderState there is no control-token
            // or VIN condition, so the state is set to '03' whatever the row's current token.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["SALE_ORDER_D_ID"] = sale_order_d_id;

            int num = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D T
                 SET T.SALE_ORDER_STATE='03',
                     T.LAST_UPDATED_DATE = SYSDATE ,
                     T.UPDATE_CONTROL_ID= SYS_GUID()
                 WHERE 1=1 
                 AND T.SALE_ORDER_D_ID=@SALE_ORDER_D_ID",
              dicParam,
              tran,
              "SALE_ORDER_D_ID"); 


            // The exception fires only when no detail row has this id. The token is still rotated,
            // so a later optimistic update holding an old token will fail.
            if (num <= 0)
            {
                throw new Tools.ConcurrencyException();
            }

            return num;
        }





        /// <summary>
        /// 2012-07-16
        /// 新车上牌，修改車使用状态
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="sale_order_id">销售单ID</param> 
        /// <returns></returns>
        public int UpdateSaleOrderState_TriUp(DbTransaction tran, string sale_order_id)
        {
            // The id is matched against AGENT_DELIVERY_LINK, not SALE_ORDER_ID, so this touches
            // the detail rows that link to the given sale order.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["SALE_ORDER_ID"] = sale_order_id;

            // CREATOR = CREATOR leaves the data unchanged. The statement serves to count the
            // linked detail rows and, as any Oracle UPDATE does, to lock them until the
            // transaction ends.
            int num = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D T
                 SET T.CREATOR=T.CREATOR
                 WHERE 1=1 
                 AND T.AGENT_DELIVERY_LINK=@SALE_ORDER_ID",
              dicParam,
              tran,
              "SALE_ORDER_ID"); 


            // When no detail links to the sale order the count is zero and a ConcurrencyException
            // is raised.
            if (num <= 0)
            {
                throw new Tools.ConcurrencyException();
            }

            return num;
        }





        /// <summary>
        /// 查询销售单对应的出库单ID
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="sale_order_id">销售单ID</param>
        /// <returns></returns>
        public string IsSaleOutOrderExists(DbTransaction tran, string sale_order_id)
        {
            // A null or empty id short-circuits to "" without a database round trip. Callers read
            // "" as no out-store order.
            if (string.IsNullOrEmpty(sale_order_id))
            {
                return "";
            }

            // Only sale orders whose sale_type_id is '5' or '7' qualify. The out-store header is
            // found through its LINK_ORDER_ID pointing at the sale order.
            string str = @"SELECT t.OUT_STORE_ID
FROM T_VE_BU_OUT_STORE_ORDER t
join t_ve_bu_sale_order o on t.link_order_id=o.sale_order_id
where 1=1
and o.sale_type_id in ('5','7')
";

            SqlQueryParser queryHandle = new SqlQueryParser();
            queryHandle.Sql(str);
            queryHandle.Sql("SALE_ORDER_ID", " and o.sale_order_id=@SALE_ORDER_ID", DbDataType.VARCHAR);

            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["SALE_ORDER_ID"] = sale_order_id;

            // The lookup uses the caller's transaction, so it sees a header inserted earlier in
            // that same transaction.
            DataTable dt = queryHandle.Query(dicParam, tran);

            if (dt == null || dt.Rows.Count == 0)
            {
                return "";
            }
            else
            {
                // With several matching headers the first returned row wins; there is no ORDER BY,
                // so which one is not fixed.
                return dt.Rows[0][0].ToString();
            }


        }




        /// <summary>
        /// 查询出库单中对应销售单的出库明细ID
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="out_order_id">出库单ID</param>
        /// <param name="sale_order_code">销售单号</param>
        /// <returns></returns>
        public string IsSaleOutOrderDExists(DbTransaction tran, string out_order_id, string sale_order_code)
        {
            // Both inputs are required; if either is null or empty the method returns "" instead
            // of running an unfiltered query.
            if (string.IsNullOrEmpty(out_order_id) || string.IsNullOrEmpty(sale_order_code))
            {
                return "";
            }

            string str = @"select d.out_store_d_id from t_ve_bu_out_store_order_d d where 1=1";

            SqlQueryParser queryHandle = new SqlQueryParser();
            queryHandle.Sql(str);
            // Each filter fragment is keyed to its own parameter name, and both values are set
            // just below. The lookup is therefore limited to one out-store header and one related
            // sale order code.
            queryHandle.Sql("OUT_ORDER_ID", " and d.out_store_id=@OUT_ORDER_ID", DbDataType.VARCHAR);
            queryHandle.Sql("SALE_ORDER_CODE", " and d.relate_order_code=@SALE_ORDER_CODE", DbDataType.VARCHAR);

            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["OUT_ORDER_ID"] = out_order_id;
            dicParam["SALE_ORDER_CODE"] = sale_order_code;

            DataTable dt = queryHandle.Query(dicParam, tran);

            if (dt == null || dt.Rows.Count == 0)
            {
                return "";
            }
            else
            {
                // Returns the first matching out_store_d_id as text, or "" when none exists. This
                // lets a caller decide whether to reuse an existing detail or call
                // AddVisualSaleOutOrderDetail.
                return dt.Rows[0][0].ToString();
            }


        }



        /// <summary>
        /// 2012-07-16
        /// 调拨车辆，更新车辆变更记录的车辆ID
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateCarRForTransferCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // First pass: change records of type 'DASK' are re-pointed to CAR_ID. They are found
            // through the transfer order details of the transfer order that the sale order's
            // details link to via LINK_ORDER_ID.
            string str = @"UPDATE VE.T_VE_DB_CAR_R R
                SET R.CAR_ID = @CAR_ID
               WHERE R.CHANGE_TYPE_ID = 'DASK'
                 AND R.CHANGE_BILL_ID IN
                     (SELECT D.TRANSFER_ORDER_D_ID
                        FROM VE.T_VE_BU_SALE_ORDER_D BB,VE.T_VE_BU_TRANSFER_ORDER C, VE.T_VE_BU_TRANSFER_ORDER_D D
                       WHERE 1 = 1
                       AND BB.LINK_ORDER_ID=C.TRANSFER_ORDER_ID
                       AND C.TRANSFER_ORDER_ID=D.TRANSFER_ORDER_ID
                         AND BB.SALE_ORDER_ID = @SALE_ORDER_ID)";

            int num = SqlQueryParser.Update(str,
              dicParam,
              tran,
              "CAR_ID",
              "SALE_ORDER_ID");

            // Second pass: change records of type 'DSURE' whose bill id is one of the sale order's
            // own detail ids get the same CAR_ID.
            string str_1 = @"UPDATE VE.T_VE_DB_CAR_R R
  SET R.CAR_ID = @CAR_ID
WHERE R.CHANGE_TYPE_ID = 'DSURE'
  AND R.CHANGE_BILL_ID IN
	  (SELECT BB.SALE_ORDER_D_ID
		 FROM VE.T_VE_BU_SALE_ORDER_D BB
		WHERE 1 = 1
		  AND BB.SALE_ORDER_ID = @SALE_ORDER_ID)";
            // num is overwritten here, so the returned count reflects only this second update.
            // Neither pass throws on zero rows.
            num = SqlQueryParser.Update(str_1,
              dicParam,
              tran,
              "CAR_ID",
              "SALE_ORDER_ID");

            return num;
        }



        #region [PV端出库查询]

        /// <summary>
        /// 2012-07-20
        /// PV端出库查询
        /// 专营店ID和经销商ID区别
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>分页查询的数据集</returns>
        public IDictionary<string, Object> QueryOutStoreOrder(IDictionary<string, string> dicParam)
        {
            // DLR_ID is mandatory; a missing or empty value raises DataAccessException before any
            // SQL is built.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店id为空");
            }
            // A copy of dicParam is used for binding, so the numbered IN parameters added by
            // AppendInCondition do not leak into the caller's dictionary.
            IDictionary<string, string> queryParam = new Dictionary<string, string>(dicParam);
            SqlQueryParser sqlHandle = new SqlQueryParser();
            // The inner select joins out-store headers to their details and keeps enabled headers
            // only. The dealer IN condition is appended while this subquery is still open, and the
            // next Sql call then closes it as OUTSTOREINFO.
            sqlHandle.Sql(@"SELECT ROWNUM,
                                to_char(OUTSTOREINFO.OUT_STORE_DATE,'yyyy-mm-dd hh24:mi:ss') OUT_STORE_DATE, 
                               OUTSTOREINFO.DLR_OUT_STOCK_CODE,
                               OUTSTOREINFO.DLR_ID,
                               f_db_getlookvalue('VE0050', OUTSTOREINFO.OUT_STORE_TYPE, '') OUT_STORE_TYPE,
                               OUTSTOREINFO.VIN,
                               DLR.DLR_SHORT_NAME,
                               /* OUTSTOREINFO.CAR_PRICE, */
                                CAR_STORE.NO_TAX_COST as CAR_PRICE,
                               CFG.SMALL_CAR_TYPE_CODE,
                               CFG.CAR_CONFIG_CN SMALL_CAR_TYPE_CN,
                               CAR.CAR_CONFIG_ID,
                               CAR.CAR_CONFIG_CODE,
                               CAR.CAR_INCOLOR_CODE,
                               INCOLOR.CAR_INCOLOR_NAME,
                               CAR.CAR_COLOR_CODE,
                               CAR.CAR_COLOR_NAME,
                               CAR.ENGINE_NO,
                               CAR.CAR_KEY_NO,
                               CAR.QUALIFIED_CERT_NO,
                               CAR.OFFLINE_DATE,
                               CAR.PRDDUCE_ADDR,
                               OUTSTOREINFO.CAR_STOCK_HOUSE_ID,
                               HUS.CAR_HOUSE_NAME,
                               OUTSTOREINFO.CAR_STOCK_AREA_ID,
                               AREA.CAR_AREA_NAME,
                               OUTSTOREINFO.CAR_STOCK_PLACE_ID,
                               PLA.CAR_PLACE_NAME,
                               f_db_getlookvalue('VE0212', CAR_STORE.MOVE_STATE, '') MOVE_STATE,
                              /* CAR_STORE.LAST_PRE_INSTOCK_DATE INSTOCK_DATE */
                               to_char(CAR_STORE.LAST_IN_DLRSTOCK_DATE,'yyyy-mm-dd hh24:mi:ss') INSTOCK_DATE
                          FROM (SELECT OUTSTORE.OUT_STORE_DATE OUT_STORE_DATE,
                                       OUTSTORE.DLR_OUT_STOCK_CODE DLR_OUT_STOCK_CODE,
                                       OUTSTORE.DLR_ID DLR_ID,
                                       DETAIL.OUT_STORE_TYPE OUT_STORE_TYPE,
                                       DETAIL.VIN VIN,
                                       DETAIL.OUT_SALE_PRICE CAR_PRICE,
                                       DETAIL.CAR_STOCK_AREA_ID CAR_STOCK_AREA_ID,
                                       DETAIL.CAR_STOCK_HOUSE_ID CAR_STOCK_HOUSE_ID,
                                       DETAIL.CAR_STOCK_PLACE_ID CAR_STOCK_PLACE_ID,
                                       DETAIL.OUT_STORE_STATUS
                                  FROM T_VE_BU_OUT_STORE_ORDER OUTSTORE,
                                       T_VE_BU_OUT_STORE_ORDER_D DETAIL
                                 WHERE OUTSTORE.OUT_STORE_ID = DETAIL.OUT_STORE_ID
                                   AND OUTSTORE.IS_ENABLE = '1'");

            //[经销商的相关处理
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // DLR_ID may hold a comma-separated list, and each entry becomes its own bind
                // parameter in an IN list on the header's dealer.
                AppendInCondition(sqlHandle, queryParam, "OUTSTORE.DLR_ID", "DLR_ID_IN_", dicParam["DLR_ID"].ToString());
            }
            //]

            sqlHandle.Sql(@"
   and detail.out_store_type in (select lookup_value_code from t_cyvatra_lookup_value where lookup_type_code='VE0050' and dlr_id='DLR') /*出库明细中不查询和 PV端扯上关系的出库类型*/
   AND DETAIL.IS_ENABLE = '1') OUTSTOREINFO
                          INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = OUTSTOREINFO.DLR_ID
                          LEFT JOIN T_MDM_DLR_CAR CAR ON OUTSTOREINFO.VIN = CAR.VIN
                          LEFT JOIN T_MDM_CAR_INCOLOR INCOLOR ON INCOLOR.CAR_INCOLOR_ID = CAR.CAR_INCOLOR_ID
                          LEFT JOIN v_ve_dlr_car_store CAR_STORE ON OUTSTOREINFO.VIN = CAR_STORE.VIN AND CAR_STORE.IS_ENABLE = 1 AND OUTSTOREINFO.DLR_ID=CAR_STORE.DLR_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON CAR.CAR_CONFIG_ID =
                                                                   CFG.CAR_CONFIG_ID
                          LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HUS ON OUTSTOREINFO.CAR_STOCK_HOUSE_ID =
                                                                   HUS.CAR_STOCK_HOUSE_ID
                                                               /*AND HUS.IS_ENABLE = 1 整车仓库*/
                          LEFT JOIN T_VE_DB_CAR_STOCK_AREA AREA ON OUTSTOREINFO.CAR_STOCK_AREA_ID =
                                                                   AREA.CAR_STOCK_AREA_ID
                                                               /*AND AREA.IS_ENABLE = 1 整车储区*/
                          LEFT JOIN T_VE_DB_CAR_STOCK_PLACE PLA ON OUTSTOREINFO.CAR_STOCK_PLACE_ID =
                                                                   PLA.CAR_STOCK_PLACE_ID
                                                               /*AND PLA.IS_ENABLE = 1 整车储位*/
                         WHERE CAR.IS_ENABLE = '1'
                        ");
             

            //[车系、车型、颜色
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // The car configuration, colour and interior colour lists are applied to the
                // joined CAR row after the subquery. Each list is expanded in the same way as the
                // dealer list.
                AppendInCondition(sqlHandle, queryParam, "CAR.CAR_CONFIG_ID", "CAR_CONFIG_ID_IN_", dicParam["CAR_CONFIG_ID_LIST"].ToString());
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                AppendInCondition(sqlHandle, queryParam, "CAR.CAR_COLOR_ID", "CAR_COLOR_ID_IN_", dicParam["CAR_COLOR_ID_LIST"].ToString());
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                AppendInCondition(sqlHandle, queryParam, "CAR.CAR_INCOLOR_ID", "CAR_INCOLOR_ID_IN_", dicParam["CAR_INCOLOR_ID_LIST"].ToString());
            }
            //]

            sqlHandle.Sql("OUT_STORE_TYPE", @"   AND OUTSTOREINFO.OUT_STORE_TYPE = @OUT_STORE_TYPE", DbDataType.VARCHAR);//出库类型

            // DLR_ID_LIST narrows the outer result further. It uses its own prefix so its
            // parameter names cannot collide with the DLR_ID_IN_ ones.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                AppendInCondition(sqlHandle, queryParam, "OUTSTOREINFO.DLR_ID", "DLR_ID_LIST_IN_", dicParam["DLR_ID_LIST"].ToString());
            }

            // VIN is matched with LIKE, and the percent-sign style is passed as Both.
            sqlHandle.Like("VIN", @"   AND OUTSTOREINFO.VIN LIKE @VIN", Tools.PercentSignStyle.Both);//VIN
            // Dates are bound as YYYYMMDD strings and converted with TO_DATE.
            sqlHandle.Sql("OUTSTORE_BEGIN_DATE", "   AND OUTSTOREINFO.OUT_STORE_DATE >= TO_DATE(@OUTSTORE_BEGIN_DATE, 'YYYYMMDD')", DbDataType.VARCHAR);//出库日期 始
            // Adding 1 to the end date and using < keeps the whole end day: any time on that day
            // falls before midnight of the next day.
            sqlHandle.Sql("OUTSTORE_END_DATE", "   AND OUTSTOREINFO.OUT_STORE_DATE < TO_DATE(@OUTSTORE_END_DATE, 'YYYYMMDD') + 1", DbDataType.VARCHAR);//出库日期 止

            // Paging uses queryParam, the copy holding the generated IN parameters, and runs
            // without a transaction.
            return sqlHandle.QueryPage(queryParam);
        }

        private static void AppendInCondition(SqlQueryParser sqlHandle, IDictionary<string, string> queryParam, string column, string paramPrefix, string idList)
        {
            int index = 0;
            foreach (string item in idList.Split(','))
            {
                // Spaces and single quotes are stripped in that order, so both quoted and unquoted
                // entries become the same bare value for binding.
                string value = item.Trim().Trim('\'').Trim();
                if (value.Length == 0)
                {
                    continue;
                }
                // index only grows for kept values, so parameter names stay contiguous even when
                // empty entries are skipped.
                string name = paramPrefix + index;
                queryParam[name] = value;
                // The value is stored before the keyed fragment is added, so the parameter exists
                // when the fragment is tied to it. The first entry opens "AND column IN (" and
                // later ones add ", ".
                sqlHandle.Sql(name, (index == 0 ? "   AND " + column + " IN (" : ", ") + "@" + name, DbDataType.VARCHAR);
                index++;
            }
            // The IN list is closed only when it was opened. Otherwise the always-false condition
            // keeps an all-blank list from silently dropping the filter.
            sqlHandle.Sql(index > 0 ? ")" : "   AND 1 = 0");
        }
        #endregion
    }
}
