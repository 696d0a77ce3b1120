/*
 * Provides the data-access steps for a dealer's car stock: temporary out-storage, return to
 * storage and moves between storage locations, all built through SqlQueryParser with string
 * dictionaries as parameter bags. Every write method takes a caller-supplied DbTransaction and
 * reports a zero-row result by throwing ConcurrencyException, leaving rollback to the caller.
 * Store-row updates use UPDATE_CONTROL_ID as an optimistic lock. Each matching UPDATE replaces
 * that value with SYS_GUID() or the column default, so a stale token matches no row. Several
 * methods write derived values back into the passed dictionary, such as generated IDs, MOVE_STATE
 * and the looked-up CAR_STORE_ID, and callers see these after the call.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DDlrCar
    {
        #region 车辆入库

        /// <summary>
        /// 更新专营店库存车状态
        /// </summary>
        public void UpdateDlrCarStoreForTempIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both arguments are checked before any work. Each location and key entry must then be
            // present and non-empty, with its own message, so an empty string fails the same way
            // as a missing key.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParam.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParam["CAR_ID"]))
            {
                throw new DataAccessException("参数CAR_ID不能为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }

            if (!dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_HOUSE_ID不能为空");
            }
            if (!dicParam.ContainsKey("CAR_STOCK_AREA_ID") || string.IsNullOrEmpty(dicParam["CAR_STOCK_AREA_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_AREA_ID不能为空");
            }
            if (!dicParam.ContainsKey("CAR_STOCK_PLACE_ID") || string.IsNullOrEmpty(dicParam["CAR_STOCK_PLACE_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_PLACE_ID不能为空");
            }

            // Written into the caller's dictionary before the lookup, so the UPDATE below binds it
            // and the caller sees the changed value afterwards.
            dicParam["MOVE_STATE"] = "PM910";//还原为库存状态
            #region 获取车籍信息
            SqlQueryParser parser = new SqlQueryParser();
            #region SQL
            parser.Sql(@"SELECT 
                S.VIN,
                S.CAR_ID,
                S.CAR_STORE_ID,
                S.UPDATE_CONTROL_ID
                FROM T_MDM_DLR_CAR_STORE S
                WHERE 1=1 ");
            // Filters are registered under the VIN and CAR_ID parameter names; however many rows
            // come back, only the first one is used below.
            parser.Sql("VIN", "  AND S.VIN=@VIN", DbDataType.CHAR);
            parser.Sql("CAR_ID", "       AND S.CAR_ID=@CAR_ID", DbDataType.CHAR);

            #endregion
            DataTable dt = parser.Query(dicParam, null);
            //没有获取到车辆数据
            if (dt == null || dt.Rows.Count < 1) throw new DataAccessException("该VIN码在库存车中不存在！");
            // Only CAR_STORE_ID is copied back. The UPDATE_CONTROL_ID used by the UPDATE still
            // comes from the caller, so the caller's token must equal the value currently stored
            // for the row.
            dicParam["CAR_STORE_ID"] = dt.Rows[0]["CAR_STORE_ID"].ToString();

            #endregion
            #region 更新库存车信息
            #region SQL

            // A row is changed only if it is enabled, has the given CAR_ID, still carries the
            // caller's UPDATE_CONTROL_ID and is in CURRENT_MOVE_STATE. The previous MOVE_STATE is
            // kept in PRE_MOVE_STATE, and the token is replaced with SYS_GUID(), so a second call
            // with the same token matches nothing.
            string sql = @"UPDATE T_MDM_DLR_CAR_STORE A 
                      SET
                        A.PRE_MOVE_STATE=A.MOVE_STATE                           /*前置流转状态*/
                        ,A.MOVE_STATE=@MOVE_STATE                            /*流转状态*/
                        ,A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID            /*整车仓库ID*/
                        ,A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID              /*整车储区ID*/
                        ,A.CAR_STOCK_PLACE_ID=@CAR_STOCK_PLACE_ID            /*整车储位ID*/
                        ,A.LAST_UPDATED_DATE=SYSDATE                            /*最后更新时间*/
                        ,A.MODIFIER=@USER_ID                                /*最后更新人员*/
                        ,A.UPDATE_CONTROL_ID=SYS_GUID()                         /*并发控制字段*/
                        ,A.LAST_IN_DLRSTOCK_DATE=SYSDATE /*专营店最后一次入库日期*/
                      WHERE A.IS_ENABLE='1'
                        AND A.CAR_ID=@CAR_ID                             /*CAR_ID*/
                        AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID       /*并发控制字段*/
                        AND A.MOVE_STATE=@CURRENT_MOVE_STATE           /*当前状态必须是临时出库的*/";

            #endregion
            // CURRENT_MOVE_STATE is bound here but is not one of the entries checked above, so the
            // caller must supply it. A result of 0 means one of the WHERE conditions failed, and
            // that is reported as a concurrent change.
            int result = SqlQueryParser.Update(sql, dicParam, tran, "MOVE_STATE", "CAR_STOCK_HOUSE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_PLACE_ID", "USER_ID", "CAR_ID", "UPDATE_CONTROL_ID", "CURRENT_MOVE_STATE");
            if (result < 1) throw new ConcurrencyException("该车辆数据已经被修改");
            #endregion

        }

        /// <summary>
        /// 新增出库单
        /// </summary>
        public int AddOutStoreOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // OUT_STORE_ID is not generated here, unlike in the detail method. The caller supplies
            // it and must pass the same value to AddOutStoreOrderDetail so the detail rows join to
            // this header.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            #region SQL
            // OUT_STORE_DATE comes from the database clock, and USER_ID fills both CREATOR and
            // MODIFIER.
            string sql = @"INSERT INTO 
              T_VE_BU_OUT_STORE_ORDER
              (
              OUT_STORE_ID   ,/*出库单ID*/
              OUT_STORE_DATE   ,/*出库日期*/
              DLR_OUT_STOCK_CODE   ,/*专营店出库主单号*/
              CAR_BRAND_CODE   ,/*品牌编码*/
              DLR_ID   ,/*专营店ID*/
              CREATOR   ,/*创建人*/
              MODIFIER /*最后更新人员*/
              )
              VALUES
              (
              @OUT_STORE_ID,/*出库单ID*/
              sysdate,/*出库日期*/
              @DLR_OUT_STOCK_CODE,/*专营店出库主单号*/
              @CAR_BRAND_CODE,/*品牌编码*/
              @DLR_ID,/*专营店ID*/
              @USER_ID,/*创建人*/
              @USER_ID/*最后更新人员*/
              )";

            #endregion
            // Returns the inserted-row count, so a successful call returns 1 for this single-row
            // INSERT; 0 becomes a ConcurrencyException without a message.
            int result = SqlQueryParser.Update(sql, dicParam, tran, "OUT_STORE_ID", "DLR_OUT_STOCK_CODE", "CAR_BRAND_CODE", "DLR_ID", "USER_ID");
            if (result < 1)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// 新增出库单明细
        /// </summary>
        public int AddOutStoreOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 设置必传参数
            //临时ID
            if (!dicParam.ContainsKey("OUT_STORE_D_ID") || string.IsNullOrEmpty(dicParam["OUT_STORE_D_ID"]))
            {
                // Defaults are written into the caller's dictionary, so after the call it holds
                // the generated detail ID.
                dicParam["OUT_STORE_D_ID"] = StringHelper.GetGUID();
            }
            //临时状态
            if (!dicParam.ContainsKey("OUT_STORE_STATUS") || string.IsNullOrEmpty(dicParam["OUT_STORE_STATUS"]))
            {
                // Example: a missing or empty OUT_STORE_STATUS becomes "2", while a supplied "1"
                // is kept as given.
                dicParam["OUT_STORE_STATUS"] = "2";
            }
            #endregion

            #region SQL
            // The detail is always inserted with type '7', the value QueryTempOutOrder filters on,
            // so that query's type filter matches rows from this method.
            string sql = @"INSERT INTO 
              T_VE_BU_OUT_STORE_ORDER_D
              (
              OUT_STORE_D_ID   ,/*出库单明细ID*/
              OUT_STORE_ID   ,/*出库单ID*/
              VIN   ,/*VIN码*/
              CAR_STOCK_PLACE_ID   ,/*整车储位ID*/
              CAR_STOCK_AREA_ID   ,/*整车储区ID*/
              CAR_STOCK_HOUSE_ID   ,/*整车仓库ID*/
              REMARK   ,/*备注*/
              DLR_ID   ,/*专营店ID*/
              CAR_BRAND_CODE   ,/*品牌编码*/
              OUT_STORE_TYPE   ,/*出库类型*/
              OUT_STORE_STATUS,/*出库状态*/
              CREATOR   ,/*创建人*/
              MODIFIER /*最后更新人员*/
              )
              VALUES(
              @OUT_STORE_D_ID,/*出库单明细ID*/
              @OUT_STORE_ID,/*出库单ID*/
              @VIN,/*VIN码*/
              @CAR_STOCK_PLACE_ID,/*整车储位ID*/
              @CAR_STOCK_AREA_ID,/*整车储区ID*/
              @CAR_STOCK_HOUSE_ID,/*整车仓库ID*/
              @REMARK,/*备注*/
              @DLR_ID,/*专营店ID*/
              @CAR_BRAND_CODE,/*品牌编码*/
              '7',/*出库类型：7临时出库*/
                @OUT_STORE_STATUS,/*出库状态*/
              @USER_ID,/*创建人*/
              @USER_ID/*最后更新人员*/
              )";

            #endregion
            // OUT_STORE_TYPE is a literal in the SQL and is not bound; a zero-row result throws
            // ConcurrencyException.
            int result = SqlQueryParser.Update(sql, dicParam, tran, "OUT_STORE_D_ID", "OUT_STORE_ID", "VIN", "CAR_STOCK_PLACE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_HOUSE_ID", "REMARK", "DLR_ID", "OUT_STORE_STATUS", "CAR_BRAND_CODE", "USER_ID");
            if (result < 1)
            {
                throw new ConcurrencyException();
            }
            return result;


        }

        #endregion

        #region 车辆临时出库
        /// <summary>
        /// 更新专营店库存车状态
        /// </summary>
        public void UpdateDlrCarStoreForTempOut(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // No argument checks run here. The MOVE_STATE value is set in the caller's dictionary
            // before the lookup, so the caller sees it after the call.
            dicParam["MOVE_STATE"] = "DS012";//还原为已临时出库状态
            #region 获取车籍信息
            SqlQueryParser parser = new SqlQueryParser();
            #region SQL
            parser.Sql(@"SELECT 
                S.VIN,
                S.CAR_ID,
                S.CAR_STORE_ID,
                S.UPDATE_CONTROL_ID
                FROM T_MDM_DLR_CAR_STORE S
                WHERE 1=1 ");
            parser.Sql("VIN", "  AND S.VIN=@VIN", DbDataType.CHAR);
            parser.Sql("CAR_ID", "       AND S.CAR_ID=@CAR_ID", DbDataType.CHAR);

            #endregion
            DataTable dt = parser.Query(dicParam, null);
            //没有获取到车辆数据
            if (dt == null || dt.Rows.Count < 1) throw new DataAccessException("该VIN码在库存车中不存在！");
            dicParam["CAR_STORE_ID"] = dt.Rows[0]["CAR_STORE_ID"].ToString();
            // Here the token is read from the row just found and overwrites any value the caller
            // passed, so the optimistic check only detects a change between this SELECT and the
            // UPDATE below. Example: the caller passes an old token 'A' and the row holds 'B'; 'B'
            // is used, and the update can succeed.
            dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();

            #endregion
            #region 更新库存车信息
            #region SQL

            // The car leaves its storage location: house, area and place are set to NULL, the
            // prior state goes to PRE_MOVE_STATE and a new SYS_GUID() token is stored. Unlike the
            // return-to-stock UPDATE, there is no condition on the current MOVE_STATE.
            string sql = @" UPDATE T_MDM_DLR_CAR_STORE A 
                      SET
                        A.PRE_MOVE_STATE=A.MOVE_STATE        /*前置流转状态*/
                        ,A.MOVE_STATE=@MOVE_STATE         /*流转状态*/
                        ,A.CAR_STOCK_HOUSE_ID=NULL           /*整车仓库ID*/
                        ,A.CAR_STOCK_AREA_ID=NULL            /*整车储区ID*/
                        ,A.CAR_STOCK_PLACE_ID=NULL           /*整车储位ID*/
                        ,A.LAST_UPDATED_DATE=SYSDATE         /*最后更新时间*/
                        ,A.MODIFIER=@USER_ID             /*最后更新人员*/
                        ,A.UPDATE_CONTROL_ID=SYS_GUID()      /*并发控制字段*/
                        ,LAST_OUT_DLRSTOCK_DATE=SYSDATE /*专营店最后一次出库日期*/
                      WHERE A.IS_ENABLE='1'
                        AND A.CAR_ID=@CAR_ID                       /*CAR_ID*/
                        AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID /*并发控制字段*/";

            #endregion


            // The location columns are set to NULL in the SQL itself and need no binding, so only
            // four keys are passed.
            int result = SqlQueryParser.Update(sql, dicParam, tran, "MOVE_STATE", "USER_ID", "CAR_ID", "UPDATE_CONTROL_ID");
            if (result < 1) throw new ConcurrencyException("该车辆数据已经被修改");
            #endregion

        }

        /// <summary>
        /// 查询待出库的临时出库单
        /// </summary>
        public DataTable QueryTempOutOrder(IDictionary<string, string> dicParam)
        {
            // Returns one row per matching detail line, with the header columns repeated on each
            // line of the same order.
            SqlQueryParser parser = new SqlQueryParser();
            // Only enabled headers and enabled lines are returned; the filter on
            // OUT_STORE_TYPE uses the literal '7'.
            parser.Sql(@"SELECT
                        A.OUT_STORE_ID   /*出库单ID*/,
                        A.HANDOVER_EMP_NO   /*交接人员*/,
                        A.OUT_STORE_DATE   /*出库日期*/,
                        A.DLR_OUT_STOCK_CODE   /*专营店出库主单号*/,
                        A.WAREHOUSE_EMP_NAME   /*仓库人员名称*/,
                        A.LINK_ORDER_ID   /*关联单据ID*/,
                        A.DLR_ID   /*专营店ID*/,
                        B.OUT_STORE_D_ID   /*出库单明细ID*/,
                        B.VIN   /*VIN码*/,
                        B.CAR_STOCK_PLACE_ID   /*整车储位ID*/,
                        B.CAR_STOCK_AREA_ID   /*整车储区ID*/,
                        B.CAR_STOCK_HOUSE_ID   /*整车仓库ID*/,
                        B.OUT_STORE_OIL   /*出库油量*/,
                        B.OUT_STOCK_PRICE   /*出库成本价*/,
                        B.OUT_SALE_PRICE   /*出库销售价*/,
                        B.INVOICE_INSTEAD   /*发票是否抵扣*/,
                        B.INVOICE_NO   /*发票号*/,
                        B.ADD_OIL_QTY   /*加油升数*/,
                        B.DELIVERY_ADDR   /*交货地点*/,
                        B.IS_HAVE_PART   /*有无配件*/,
                        B.REMARK   /*备注*/,
                        B.CAR_BRAND_CODE   /*品牌编码*/,
                        B.OUT_STORE_TYPE   /*出库类型*/,
                        B.RELATE_ORDER_CODE   /*关联单据编码*/,
                        B.OUT_STORE_STATUS   /*出库状态*/,
                        B.OUT_CAST_CODE   /*出库情况类型*/,
                        B.OUT_CASE_DESC   /*出库情况类型说明*/,
                        B.IS_ENABLE   /*是否可用*/
                        FROM
                        T_VE_BU_OUT_STORE_ORDER A
                        INNER JOIN T_VE_BU_OUT_STORE_ORDER_D B ON A.OUT_STORE_ID=B.OUT_STORE_ID
                        WHERE B.OUT_STORE_TYPE='7' AND A.IS_ENABLE=1 AND B.IS_ENABLE=1
                        ");


            // The VIN condition is the only optional filter; it is registered under the VIN key.
            parser.Sql("VIN", "AND B.VIN=@VIN", DbDataType.CHAR);
            
            return parser.Query(dicParam,null);
        }
        #endregion

        #region 车辆移库

        /// <summary>
        /// 新增车辆移库信息
        /// </summary>
        public int AddMoveStoreOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The steps run in a fixed order inside the caller's transaction: insert the move
            // order, update the store row in T_VE_DLR_CAR_STORE, update the one in
            // T_MDM_DLR_CAR_STORE, then record a house change. When a later step throws, the
            // earlier statements have already run in the same transaction.
            DataTable dt = null;
            SqlQueryParser parser = new SqlQueryParser();
            //移库单Id
            if (!dicParam.ContainsKey("MOVESTOCK_ORDER_ID") || string.IsNullOrEmpty(dicParam["MOVESTOCK_ORDER_ID"]))
            {
                // Generated IDs and codes are written back into the caller's dictionary, so the
                // caller can read them after the call.
                dicParam["MOVESTOCK_ORDER_ID"] = StringHelper.GetGUID();
            }

            if (!dicParam.ContainsKey("MOVESTOCK_ORDER_CODE") || string.IsNullOrEmpty(dicParam["MOVESTOCK_ORDER_CODE"]))
            {
                // The order code is obtained through the same transaction and depends on DLR_ID,
                // which must be present as a key at this point. A supplied non-empty code is kept.
                dicParam["MOVESTOCK_ORDER_CODE"] =DBHelper.GetOrderCode(tran, OrderCodeType.整车移库单, dicParam["DLR_ID"]);
            }

            #region 新增移库信息
            // NEW_DATE is bound from the caller rather than taken from SYSDATE, and IS_ENABLE is
            // always inserted as '1'.
            string sql = @"INSERT INTO T_VE_BU_MOVESTOCK_ORDER
              (
              MOVESTOCK_ORDER_ID   ,/*移库单ID*/
              MOVESTOCK_ORDER_CODE   ,/*移库单号*/
              CAR_ID   ,/*车籍ID*/
              VIN   ,/*VIN码*/
              OLD_PLACE_ID   ,/*源整车储位ID*/
              OLD_AREA_ID   ,/*源整车储区ID*/
              OLD_HOUSE_ID   ,/*源整车仓库ID*/
              NEW_PLACE_ID   ,/*新整车储位ID*/
              NEW_AREA_ID   ,/*新整车储区ID*/
              NEW_HOUSE_ID   ,/*新整车仓库ID*/
              NEW_DATE   ,/*移库日期*/
              WAREHOUSE_EMP_NAME   ,/*仓库人员名称*/
              DUTE_EMP_ID   ,/*责任人编码*/
              AUDIT_EMP_ID   ,/*审核人员*/
              REMARK   ,/*备注*/
              MOVE_TYPE   ,/*移库类型*/
              DLR_ID   ,/*专营店ID*/
              CAR_BRAND_CODE   ,/*品牌编码*/
              CREATOR   ,/*创建人*/
              MODIFIER   ,/*最后更新人员*/
              IS_ENABLE   /*是否可用*/
              )
              VALUES
              (
              @MOVESTOCK_ORDER_ID,/*移库单ID*/
              @MOVESTOCK_ORDER_CODE,/*移库单号*/
              @CAR_ID,/*车籍ID*/
              @VIN,/*VIN码*/
              @OLD_PLACE_ID,/*源整车储位ID*/
              @OLD_AREA_ID,/*源整车储区ID*/
              @OLD_HOUSE_ID,/*源整车仓库ID*/
              @NEW_PLACE_ID,/*新整车储位ID*/
              @NEW_AREA_ID,/*新整车储区ID*/
              @NEW_HOUSE_ID,/*新整车仓库ID*/
              @NEW_DATE,/*移库日期*/
              @WAREHOUSE_EMP_NAME,/*仓库人员名称*/
              @DUTE_EMP_ID,/*责任人编码*/
              @AUDIT_EMP_ID,/*审核人员*/
              @REMARK,/*备注*/
              @MOVE_TYPE,/*移库类型*/
              @DLR_ID,/*专营店ID*/
              @CAR_BRAND_CODE,/*品牌编码*/
              @USER_ID,/*创建人*/
              @USER_ID,/*最后更新人员*/
              '1'/*是否可用*/
              )
               ";
            // Nineteen keys are bound, and USER_ID fills both CREATOR and MODIFIER.
            int result = SqlQueryParser.Update(sql, dicParam, tran, "MOVESTOCK_ORDER_ID", "MOVESTOCK_ORDER_CODE", "CAR_ID", "VIN", "OLD_PLACE_ID", "OLD_AREA_ID", "OLD_HOUSE_ID", "NEW_PLACE_ID", "NEW_AREA_ID", "NEW_HOUSE_ID", "NEW_DATE", "WAREHOUSE_EMP_NAME", "DUTE_EMP_ID", "AUDIT_EMP_ID", "REMARK", "MOVE_TYPE", "DLR_ID", "CAR_BRAND_CODE", "USER_ID");
            if (result < 1)
            {
                throw new ConcurrencyException("新增移库信息失败！");
            }
            #endregion
            #region 更新车辆对应储位
            dt = null;
            // The same parser object is reused, with Clear called before each new query text.
            parser.Clear();
            #region 获取厂家库存车信息
            #region SQL
            // Only a row in state 'PM910' with the given VIN is eligible. A car in any other state
            // makes the lookup return nothing, and the method throws.
            parser.Sql(@"SELECT 
                S.CAR_STORE_ID,
                S.VIN,
                S.UPDATE_CONTROL_ID
                FROM T_VE_DLR_CAR_STORE S
                WHERE 1=1 AND S.MOVE_STATE='PM910' ");
            parser.Sql("VIN", " AND S.VIN=@VIN", DbDataType.CHAR);

            #endregion
            dt = parser.Query(dicParam, null);
            //没有获取到车辆数据
            if (dt == null || dt.Rows.Count < 1) throw new ConcurrencyException();
            // These two values are replaced again by the second lookup, so each UPDATE uses the
            // key and token read from its own table.
            dicParam["CAR_STORE_ID"] = dt.Rows[0]["CAR_STORE_ID"].ToString();
            dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();



            #endregion
            #region SQL
            // Matches on CAR_STORE_ID, VIN and the token just read. LAST_UPDATED_DATE and
            // UPDATE_CONTROL_ID are reset to their column defaults, and DLR_ID is overwritten with
            // the caller's value.
            sql = @"UPDATE T_VE_DLR_CAR_STORE S
                    SET S.DLR_ID=@DLR_ID,
                        S.CAR_STOCK_HOUSE_ID=@NEW_HOUSE_ID,
                        S.CAR_STOCK_AREA_ID=@NEW_AREA_ID,
		                    S.CAR_STOCK_PLACE_ID=@NEW_PLACE_ID,
		                    S.MODIFIER=@USER_ID,
		                    S.LAST_UPDATED_DATE=DEFAULT,
		                    S.UPDATE_CONTROL_ID=DEFAULT
		                    WHERE 1=1
		                    AND S.CAR_STORE_ID=@CAR_STORE_ID
		                    AND S.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
		                    AND S.VIN=@VIN";
            #endregion
            result = SqlQueryParser.Update(sql, dicParam, tran, "DLR_ID", "NEW_HOUSE_ID", "NEW_AREA_ID",
                "NEW_PLACE_ID", "USER_ID", "VIN", "UPDATE_CONTROL_ID", "CAR_STORE_ID");
            if (result < 1)
            {
                throw new ConcurrencyException("更新库存车信息失败！");
            }
            #endregion

            #region 获取专营店库存车信息
            dt = null;
            parser.Clear();
            #region SQL
            // The second table is looked up the same way, again requiring state 'PM910'. Its row
            // is found by VIN independently of the first table's row.
            parser.Sql(@"SELECT 
                            S.CAR_STORE_ID,
                            S.VIN,
                            S.UPDATE_CONTROL_ID
                            FROM T_MDM_DLR_CAR_STORE S
                            WHERE 1=1 AND S.MOVE_STATE='PM910' ");
            parser.Sql("VIN", " AND S.VIN=@VIN", DbDataType.CHAR);

            #endregion
            dt = parser.Query(dicParam, null);
            //没有获取到车辆数据
            if (dt == null || dt.Rows.Count < 1) throw new ConcurrencyException();
            dicParam["CAR_STORE_ID"] = dt.Rows[0]["CAR_STORE_ID"].ToString();
            dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();



            #endregion
            #region SQL
            sql = @"UPDATE T_MDM_DLR_CAR_STORE S
                 SET S.CAR_STOCK_HOUSE_ID = @NEW_HOUSE_ID,
                     S.CAR_STOCK_AREA_ID  = @NEW_AREA_ID,
                     S.CAR_STOCK_PLACE_ID = @NEW_PLACE_ID,
                     S.MODIFIER           = @USER_ID,
                     S.DLR_ID           = @DLR_ID,
                     S.LAST_UPDATED_DATE  = DEFAULT,
                     S.UPDATE_CONTROL_ID  = DEFAULT
               WHERE 1 = 1
                 AND S.CAR_STORE_ID = @CAR_STORE_ID
                 AND S.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND S.VIN = @VIN";
            #endregion
            // Its row count becomes the method's return value, so a successful call returns this
            // UPDATE's count, not the INSERT's.
            result = SqlQueryParser.Update(sql, dicParam, tran, "NEW_HOUSE_ID", "NEW_AREA_ID", "NEW_PLACE_ID",
                "USER_ID", "DLR_ID", "CAR_STORE_ID", "UPDATE_CONTROL_ID", "VIN");
            if (result < 1)
            {
                throw new ConcurrencyException("更新库存车信息失败！");
            }

            #region 增加车辆随车变化消息
            // Only a change of house is recorded. If OLD_HOUSE_ID and NEW_HOUSE_ID are both "H1"
            // and only the area or place differs, the procedure is not called. Both keys must be
            // present in the dictionary.
            if (dicParam["OLD_HOUSE_ID"].ToString() != dicParam["NEW_HOUSE_ID"].ToString())
            {
                string CHANGE_BILL_ID = dicParam["MOVESTOCK_ORDER_ID"].ToString();//移库单Id
                string CHANGE_BILL_TYPE = "12"; //移库
                string CHANGE_TYPE_ID = "MOVESTOCK";
                string CAR_ID = dicParam["CAR_ID"].ToString();
                string DLR_ID = dicParam["DLR_ID"].ToString();
                string USER_ID = dicParam["USER_ID"].ToString();
                string SOURCE_PLACE_ID = dicParam["OLD_HOUSE_ID"].ToString();
                string TAGET_PLACE_ID = dicParam["NEW_HOUSE_ID"].ToString();
                Dictionary<string, string> mydic = new Dictionary<string, string>();
                mydic.Add("CHANGE_BILL_ID", CHANGE_BILL_ID);
                mydic.Add("CHANGE_BILL_TYPE", CHANGE_BILL_TYPE);
                mydic.Add("CHANGE_TYPE_ID", CHANGE_TYPE_ID);
                mydic.Add("CAR_ID", CAR_ID);
                mydic.Add("DLR_ID", DLR_ID);
                mydic.Add("USER_ID", USER_ID);
                mydic.Add("SOURCE_PLACE_ID", SOURCE_PLACE_ID);
                mydic.Add("TAGET_PLACE_ID", TAGET_PLACE_ID);

                // A fresh GUID under UNIQUE_FLAG is passed as the third argument of the procedure
                // call.
                mydic.Add(StaticConstant.UNIQUE_FLAG, StringHelper.GetGUID());

                // The ten values match, position by position, the ten parameters in the
                // specification string below. The two literal "1" entries fill the source and
                // target place-type slots.
                string[] mybjs ={  
                                   mydic["DLR_ID"],
                                   mydic["CAR_ID"],
                                   mydic["CHANGE_TYPE_ID"],
                                   mydic["CHANGE_BILL_ID"],
                                   mydic["CHANGE_BILL_TYPE"],
                                   mydic["SOURCE_PLACE_ID"],
                                   "1",
                                   mydic["TAGET_PLACE_ID"],
                                   "1",
                                   mydic["USER_ID"]
                                   };
                // Each parameter entry in this string carries a name, a database type, a direction
                // and a length. Reordering either this string or the array above breaks the
                // pairing.
                string mydata = @"VE.P_VE_INSERT_CAR_R-V_DLR_ID:VARCHAR2:INPUT:36,V_CAR_ID:VARCHAR2:INPUT:50,V_CHANGE_TYPE_ID:VARCHAR2:INPUT:36,V_CHANGE_BILL_ID:VARCHAR2:INPUT:36,V_CHANGE_BILL_TYPE:VARCHAR2:INPUT:10,V_SOURCE_PLACE_ID:VARCHAR2:INPUT:50,V_SOURCE_PLACE_TYPE:VARCHAR2:INPUT:10,V_TAGET_PLACE_ID:VARCHAR2:INPUT:50,V_TAGET_PLACE_TYPE:VARCHAR2:INPUT:10,V_USERID:VARCHAR2:INPUT:36-ExecuteNonQuery";

                Dictionary<string, object> mydtOutParams = new Dictionary<string, object>();
                // The call runs in the same transaction as the updates above.
                mydtOutParams = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(mydata,
                    mybjs, mydic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            }
            #endregion
            return result;
        }
        #endregion
    }
}
