/*
 * Writes and queries the database records for a dealer's vehicle check-in against purchase orders.
 * Each method runs its SQL through SqlQueryParser, taking values from a shared string dictionary.
 * A check-in header is created first and stores its generated IN_STORE_ID and IN_STORE_CODE back
 * into that dictionary. Detail and remark inserts then read their keys from the same dictionary,
 * and the purchase order line moves to status '910' under an update-control token. Helper queries
 * report whether a storage place is occupied and what amount a dealer can still use, and a private
 * routine returns one unit to the dealer's current-month series quota and logs it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 更新车系商品车额度并记录日志
        /// </summary>
        /// <param name="tran">DB事物</param>
        /// <param name="dicParam">参数</param>
        private static void BaseCarCancel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            try
            {

                #region 更新整车汇总已配量

                SqlQueryParser query = new SqlQueryParser();

                # region 取得采购单对应的专营店、车系及采购日期比较值

                // The order and order line keys in dicParam decide which order line is read; only
                // the first row is used for the dealer, series and date comparison.
                query.Sql(@"SELECT B.DLR_ID,
                               VP.BASE_SERIES_ID,
                               TRUNC((B.PUR_DATE - TRUNC(SYSDATE, 'MM')), 2) AS ISBIG
                          FROM T_VE_BU_PUR_ORDER_D A, T_VE_BU_PUR_ORDER B, V_VE_PRODUCE VP
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND A.DLR_ID = VP.DLR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.PUR_STATUS = '400'
                           AND A.OCF_TYPE = '1'
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                        ");
                // Joining the product view requires the line's configuration, exterior colour,
                // interior colour and dealer to match an enabled product row. A line with no such
                // row, or whose status is not '400', counts as missing just like an unknown order.
                query.Sql("PUR_ORDER_ID", @"   AND B.PUR_ORDER_ID = @PUR_ORDER_ID", DbDataType.VarChar);
                query.Sql("PUR_ORDER_D_ID", @"   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID", DbDataType.VarChar);

                // This lookup is run with a null transaction argument, while the quota update and
                // log insert below are passed tran.
                DataTable dbTable = query.Query(dicParam, null);
                // When no matching order line is found, the routine throws before any quota row is
                // read or changed.
                if (dbTable.Rows.Count == 0)
                {
                    throw new Exception("对应的采购单不存在！");
                }

                string dlrId = dbTable.Rows[0]["DLR_ID"].ToString();
                string baseSeriesId = dbTable.Rows[0]["BASE_SERIES_ID"].ToString();
                // ISBIG is the number of days from the first day of the current month to the
                // purchase date, truncated to two decimals. For example, a purchase on the 10th at
                // 12:00 gives 9.5, and one at 18:00 on the last day of the previous month gives
                // -0.25.
                decimal isBig = decimal.Parse(dbTable.Rows[0]["ISBIG"].ToString());


                # endregion
                #region 取得车辆配比商品车额度表中的ID


                SqlQueryParser query3 = new SqlQueryParser();

                // Looks up the dealer's quota row for this series in the current month; CUR_MONTH
                // is compared with today's date formatted as YYYYMM.
                query3.Sql(@"SELECT ASSING_QUOTA_ID
                          FROM T_VE_DB_BASE_SERIES_QUOTA M
                        ");
                // The DLR_ID and BASE_SERIES_ID bound here come from dicParam as passed in, not
                // from the values read from the order line above.
                query3.Sql("DLR_ID", @" WHERE M.DLR_ID = @DLR_ID", DbDataType.VarChar);
                query3.Sql("BASE_SERIES_ID", @"   AND M.BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.VarChar);//车系ID
                query3.Sql(@"   AND M.IS_ENABLE = '1'
                           AND M.CUR_MONTH = TO_CHAR(SYSDATE, 'YYYYMM')
                        ");
                DataTable dbTable3 = query3.Query(dicParam, null);
                // Without a quota row for the current month the routine returns quietly: nothing
                // is updated and no log row is written.
                if (dbTable3.Rows.Count == 0)
                {
                    return;
                }
                // Stored in dicParam because both the update and the log insert below bind
                // @ASSING_QUOTA_ID from it; only the first matching row's ID is used.
                dicParam["ASSING_QUOTA_ID"] = dbTable3.Rows[0][0].ToString();

                #endregion

                #region 更新车辆配比商品车额度信息表,可用数量增加1

                int rrr = 0;
                // A purchase dated in the current month or later (ISBIG >= 0, e.g. 9.5) only
                // restores the usable count. An earlier one (ISBIG < 0, e.g. -0.25) also raises
                // ASSIGN_QUOTA by one.
                if (isBig >= 0)
                {
                    rrr = SqlQueryParser.Update(@"   UPDATE T_VE_DB_BASE_SERIES_QUOTA M
                    SET M.CAN_USE_SECTION = M.CAN_USE_SECTION + 1
                  WHERE ASSING_QUOTA_ID = @ASSING_QUOTA_ID", dicParam, tran, "ASSING_QUOTA_ID");
                }
                else
                {
                    rrr = SqlQueryParser.Update(@"UPDATE T_VE_DB_BASE_SERIES_QUOTA M
                 SET M.CAN_USE_SECTION = M.CAN_USE_SECTION + 1,
                     M.ASSIGN_QUOTA    = M.ASSIGN_QUOTA + 1
               WHERE ASSING_QUOTA_ID = @ASSING_QUOTA_ID", dicParam, tran, "ASSING_QUOTA_ID");
                }


                #endregion

                // The log insert filters on BASE_SERIES_ID from dicParam, so the series read from
                // the order line overwrites the caller's value before it runs.
                dicParam["BASE_SERIES_ID"] = baseSeriesId;

                #region 插入车辆配比商品车额度信息表日志表

                // Runs after the update, so the logged ASSIGN_QUOTA is the value after this
                // change, with NULL logged as 0. Each call adds one log row with a fresh SYS_GUID
                // key and the quota's CUR_MONTH as its month.
                int r2 = SqlQueryParser.Update(@"  INSERT INTO T_VE_DB_BASE_SERIES_QUOTA_LOG /*分配数量设置日志*/
                  (ASSING_QUOTA_ID,
                   DLR_ID,
                   BASE_SERIES_ID,
                   EXPROT_MONTH,
                   ASSIGN_QUOTA,
                   CAR_BRAND_CODE,
                   CREATOR,
                   MODIFIER)
                  SELECT SYS_GUID(),
                         A.DLR_ID,
                         A.BASE_SERIES_ID,
                         A.CUR_MONTH,
                         NVL(A.ASSIGN_QUOTA, 0),
                         A.CAR_BRAND_CODE,
                         @USER_ID,
                         @USER_ID
                    FROM T_VE_DB_BASE_SERIES_QUOTA A
                   WHERE A.DLR_ID = @DLR_ID
                     AND A.BASE_SERIES_ID = @BASE_SERIES_ID
                     AND A.ASSING_QUOTA_ID = @ASSING_QUOTA_ID", dicParam, tran, "USER_ID", "DLR_ID", "BASE_SERIES_ID", "ASSING_QUOTA_ID");

                #endregion
                #endregion
            }
            catch (Exception exp)
            {
                // Any failure from the lookups or updates reaches the caller; nothing is rolled
                // back here, so the caller's transaction handling decides what is kept.
                throw exp;
            }
        }

        /// <summary>
        /// 查询储位是否被占用
        /// </summary>
        /// <param name="tran">
        /// DB事物 
        /// </param>
        /// <param name="dicParam">
        /// 参数字典
        /// </param>
        /// <returns>
        /// 占用该储位的记录（无记录--可用）
        /// </returns>
        public DataTable QueryStorePlaceCanUse(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Checks both the dealer vehicle stock table and the master-data dealer store table. A
            // place counts as taken if an enabled row in either table has a move state other than
            // SM003, SM004 or SM005.
            SqlQueryParser query = new SqlQueryParser();

            //专营店车库存表
            query.Sql(@"SELECT 1
                          FROM T_VE_DLR_CAR_STORE CS
                         WHERE CS.IS_ENABLE = '1'
                           AND CS.MOVE_STATE NOT IN ('SM003','SM004','SM005')
                        ");
            query.Sql("CAR_STOCK_HOUSE_ID", "   AND CS.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.VarChar);
            query.Sql("CAR_STOCK_AREA_ID", "   AND CS.CAR_STOCK_AREA_ID = @CAR_STOCK_AREA_ID", DbDataType.VarChar);
            query.Sql("CAR_STOCK_PLACE_ID", "   AND CS.CAR_STOCK_PLACE_ID = @CAR_STOCK_PLACE_ID", DbDataType.VarChar);
            // UNION merges the two constant selects, so the result has at most one row no matter
            // how many rows match in either table.
            query.Sql(" UNION ");

            //专营店车主储位表
            query.Sql(@"SELECT 1
                          FROM T_MDM_DLR_CAR_STORE CS
                         WHERE CS.IS_ENABLE = '1'
                           AND CS.MOVE_STATE NOT IN ('SM003','SM004','SM005')
                        ");
            // The same house, area and place filters are repeated so that both branches test the
            // same storage location.
            query.Sql("CAR_STOCK_HOUSE_ID", "   AND CS.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.VarChar);
            query.Sql("CAR_STOCK_AREA_ID", "   AND CS.CAR_STOCK_AREA_ID = @CAR_STOCK_AREA_ID", DbDataType.VarChar);
            query.Sql("CAR_STOCK_PLACE_ID", "   AND CS.CAR_STOCK_PLACE_ID = @CAR_STOCK_PLACE_ID", DbDataType.VarChar);

            // Unlike the lookups in BaseCarCancel, this query is given the caller's transaction.
            return query.Query(dicParam, tran);
        }

        /// <summary>
        /// 自己的服务
        /// 新增入库单 
        /// 包括：
        ///      验收
        ///      特采订单入库
        ///      电商返利单入库
        ///      跨店订单入库
        ///      反向调拨单入库
        /// </summary>
        /// <param name="dicParam">
        /// 参数字典
        /// </param>
        /// <param name="tran">
        /// DB事物
        /// </param>
        /// <returns>
        /// 获取入库ID
        /// </returns>
        public string AddDlrCheckInStore(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            IDictionary<string, string> outParam = new Dictionary<string, string>();

            //CODE_ID(专营店ID)
            string code = DBHelper.GetOrderCode(tran, OrderCodeType.汽车验收入库单, dicParam["DLR_ID"]);
            // The order code comes from DBHelper using the check-in order type and the dealer ID,
            // so DLR_ID must be in dicParam. The code and the new ID are written into the caller's
            // dictionary, so passing the same dictionary to AddDlrCheckInStoreDetail binds this
            // header's IN_STORE_ID there.
            dicParam["IN_STORE_CODE"] = code;

            // The header ID is generated here in C# so it can be returned to the caller and placed
            // on detail rows.
            string inStoreId = StringHelper.GetGUID();
            dicParam["IN_STORE_ID"] = inStoreId;

            //新增入库
            int result = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_IN_STORE_ORDER A 	/*整车入库单*/
                    (
	                     A.IN_STORE_ID,
	                     A.IN_STORE_CODE,
	                     A.CAR_SOURCE,
	                     A.COST_TOTAL,
	                     A.IN_STORE_AMOUNT,
	                     A.VAT,
	                     A.WAREHOUSE_EMP_NAME,
	                     A.IN_STORE_QTY,
	                     A.DLR_ID,
	                     A.LINK_ORDER_ID,
	                     A.CREATOR,
	                     A.CREATED_DATE,
	                     A.MODIFIER,
	                     A.LAST_UPDATED_DATE,
	                     A.IS_ENABLE,
	                     A.UPDATE_CONTROL_ID,
	                     A.LINK_ORDER_TYPE
                    )
                    VALUES
                    (
	                    @IN_STORE_ID,	/*IN_STORE_ID:入库单ID*/
	                    @IN_STORE_CODE,	/*IN_STORE_CODE:入库单号  专营店编码+入库类型+日期+四位流水*/
	                    @CAR_SOURCE,	/*CAR_SOURCE:车辆来源*/
	                    @COST_TOTAL,	/*COST_TOTAL:成本价总额*/
	                    @IN_STORE_AMOUNT,	/*IN_STORE_AMOUNT:入库总金额*/
	                    @VAT,	/*VAT:增值税总额*/
	                    @WAREHOUSE_EMP_NAME,	/*WAREHOUSE_EMP_NAME:仓库人员名称*/
	                    1,	/*IN_STORE_QTY:入库数量*/
	                    @DLR_ID,	/*DLR_ID:专营店ID*/
	                    @LINK_ORDER_ID,	/*LINK_ORDER_ID:关联单据ID  销售单号，需求单号*/
	                    @USER_ID,	/*CREATOR:创建人*/
	                    SYSDATE,	/*CREATED_DATE:创建时间*/
	                    @USER_ID,	/*MODIFIER:最后更新人员*/
	                    SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                    1,	/*IS_ENABLE:是否可用*/
	                    SYS_GUID(),	/*UPDATE_CONTROL_ID:并发控制字段*/
	                    @LINK_ORDER_TYPE	/*LINK_ORDER_TYPE:关联单据ID*/
                    )
                    ", dicParam, tran, "IN_STORE_ID", "IN_STORE_CODE", "CAR_SOURCE", "COST_TOTAL", "IN_STORE_AMOUNT", "VAT", "WAREHOUSE_EMP_NAME", "DLR_ID", "LINK_ORDER_ID", "USER_ID", "LINK_ORDER_TYPE");
            // IN_STORE_QTY and IS_ENABLE are fixed at 1. An insert that reports zero affected rows
            // becomes a ConcurrencyException, which stops the check-in before any ID is returned.
            if (result == 0)
            {
                throw new ConcurrencyException();
            }

            // The returned value equals dicParam["IN_STORE_ID"] after the call.
            return inStoreId;
        }
        /// <summary>
        /// 自己的服务
        /// 新增入库单明细
        /// </summary>
        /// <param name="dicParam">
        /// 参数字典
        /// </param>
        /// <param name="tran">
        /// DB事物
        /// </param>
        public void AddDlrCheckInStoreDetail(IDictionary<string, string> dicParam, DbTransaction tran)
        {

            //新增入库单明细
            int result3 = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_IN_STORE_ORDER_D A 	/*整车入库单_明细单*/
                (
	                 A.IN_STORE_D_ID,
	                 A.IN_STORE_ID,
	                 A.VIN,
	                 A.INSTOCK_TYPE,
	                 A.NO_TAX_COST,
	                 A.WITH_TAX_COST,
	                 A.TAX_RATE,
	                 A.CAR_STOCK_PLACE_ID,
	                 A.CAR_STOCK_AREA_ID,
	                 A.CAR_STOCK_HOUSE_ID,
	                 A.CERT_PLACE,
	                 A.QUALITY_STATE,
	                 A.LIMIT_STATE,
                     A.SUPPLY_ID,
	                 A.IN_STOCK_DATE,
	                 A.CHECK_STATE,
	                 A.CHECK_DESC,
	                 A.INSTOCK_PERSON_NAME,
	                 A.INV_TAX,
	                 A.DLR_ID,
	                 A.CAR_BRAND_CODE,
	                 A.CREATOR,
	                 A.CREATED_DATE,
	                 A.MODIFIER,
	                 A.LAST_UPDATED_DATE,
	                 A.IS_ENABLE,
	                 A.UPDATE_CONTROL_ID
                )
                VALUES
                (
	                @IN_STORE_D_ID,	/*IN_STORE_D_ID:入库单明细ID*/
	                @IN_STORE_ID,	/*IN_STORE_ID:入库单ID  T_VE_BU_IN_STORE_ORDER IN_STORE_ID*/
	                @VIN,	/*VIN:VIN码*/
	                @INSTOCK_TYPE,	/*INSTOCK_TYPE:入库类型  11-一般采购入库12-特殊采购入库13-调拨入库14-虚拟入库20:代交车入库单30:临时入库单40:客户销退入库单*/
	                @NO_TAX_COST,	/*NO_TAX_COST:不含税成本价*/
	                @WITH_TAX_COST,	/*WITH_TAX_COST:含税成本价*/
	                @TAX_RATE,	/*TAX_RATE:税率*/
	                @CAR_STOCK_PLACE_ID,	/*CAR_STOCK_PLACE_ID:整车储位ID*/
	                @CAR_STOCK_AREA_ID,	/*CAR_STOCK_AREA_ID:整车储区ID*/
	                @CAR_STOCK_HOUSE_ID,	/*CAR_STOCK_HOUSE_ID:整车仓库ID*/
	                @CERT_PLACE,	/*CERT_PLACE:合格证存放地*/
	                @QUALITY_STATE,	/*QUALITY_STATE:质量状态*/
	                '0',	/*LIMIT_STATE:限制状态*/
                    @SUPPLY_ID,	/*SUPPLY_ID:供应商ID*/
	                SYSDATE,	/*IN_STOCK_DATE:入库日期*/
	                @CHECK_STATE,	/*CHECK_STATE:车辆验收状态*/
	                @CHECK_DESC,	/*CHECK_DESC:验收说明*/
	                @INSTOCK_PERSON_NAME,	/*INSTOCK_PERSON_NAME:入库人名称*/
	                @INV_TAX,	/*INV_TAX:增值税*/
	                @DLR_ID,	/*DLR_ID:专营店ID*/
	                @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                @USER_ID,	/*CREATOR:创建人*/
	                SYSDATE,	/*CREATED_DATE:创建时间*/
	                @USER_ID,	/*MODIFIER:最后更新人员*/
	                SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                1,	/*IS_ENABLE:是否可用*/
	                SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                )
                ", dicParam, tran, "IN_STORE_D_ID", "IN_STORE_ID", "VIN", "INSTOCK_TYPE", "NO_TAX_COST", "WITH_TAX_COST", "TAX_RATE", "CAR_STOCK_PLACE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_HOUSE_ID", "CERT_PLACE", "QUALITY_STATE", "SUPPLY_ID", "CHECK_STATE", "CHECK_DESC", "INSTOCK_PERSON_NAME", "INV_TAX", "DLR_ID", "CAR_BRAND_CODE", "USER_ID");
            // IN_STORE_D_ID is not generated here, so the caller must put it in dicParam.
            // IN_STOCK_DATE is taken from the database clock and LIMIT_STATE is always '0'. Zero
            // affected rows raises ConcurrencyException.
            if (result3 == 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// 自己的服务
        /// 新增说明
        /// </summary>
        /// <param name="dicParam">
        /// 参数字典
        /// </param>
        /// <param name="tran">
        /// DB事物
        /// </param>
        public void AddDlrCheckInCast(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            //新增入库单说明
            int result4 = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_IN_STORE_CAST A 	/*整车入库单_说明*/
                (
	                 A.IN_STORE_CAST_ID,
	                 A.IN_STORE_D_ID,
	                 A.VIN,
	                 A.IN_CASE_TYPE,
	                 A.IN_CAST_CODE,
	                 A.IN_CASE_DESC,
	                 A.CREATOR,
	                 A.CREATED_DATE,
	                 A.MODIFIER,
	                 A.LAST_UPDATED_DATE,
	                 A.IS_ENABLE,
	                 A.UPDATE_CONTROL_ID
                )
                VALUES
                (
	                SYS_GUID(),	/*IN_STORE_CAST_ID:整车入库单_说明ID*/
	                @IN_STORE_D_ID,	/*IN_STORE_D_ID:入库单明细ID*/
	                @VIN,	/*VIN:VIN码*/
	                @IN_CASE_TYPE,	/*IN_CASE_TYPE:情况类型  1： 验收2： 损伤代码*/
	                @IN_CAST_CODE,	/*IN_CAST_CODE:入库情况类型*/
	                @IN_CASE_DESC,	/*IN_CASE_DESC:入库情况类型说明*/
	                @USER_ID,	/*CREATOR:创建人*/
	                SYSDATE,	/*CREATED_DATE:创建时间*/
	                @USER_ID,	/*MODIFIER:最后更新人员*/
	                SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                1,	/*IS_ENABLE:是否可用*/
	                SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                )
                ", dicParam, tran, "IN_STORE_D_ID", "VIN", "IN_CASE_TYPE", "IN_CAST_CODE", "IN_CASE_DESC", "USER_ID");
            // The remark row gets its own SYS_GUID key and points at its detail through the
            // IN_STORE_D_ID and VIN in dicParam. Those should be the values the detail row was
            // inserted with. Zero affected rows raises ConcurrencyException.
            if (result4 == 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// 入库验收修改采购单明细：状态改为已入库，记录验收入库时间，清除多次运输标志
        /// </summary>
        /// <param name="tran">
        /// DB事物
        /// </param>
        /// <param name="dicParam">
        /// 参数字典
        /// </param>
        public void UpdatePurOrderCheckIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //修改采购单明细    
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_ORDER_D PD
                 SET PD.PUR_STATUS         = '910',
                     PD.CHECK_INSTOCK_DATE = SYSDATE,
                     PD.MULTI_TRAN_FLAG    = '0',
                     PD.MODIFIER           = @USER_ID,
                     PD.LAST_UPDATED_DATE  = SYSDATE,
                     PD.UPDATE_CONTROL_ID  = SYS_GUID()
               WHERE PD.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND PD.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_DETAIL", dicParam, tran, "USER_ID", "PUR_ORDER_D_ID", "UPDATE_CONTROL_ID_DETAIL");
            // The WHERE clause matches only while UPDATE_CONTROL_ID still equals the token the
            // caller read, and the update replaces it with a new SYS_GUID. A second update with
            // the same token therefore affects no rows and throws ConcurrencyException.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// 查询可用额度
        /// </summary>
        /// <param name="tran">
        /// DB事物
        /// </param>
        /// <param name="dicParam">
        /// 参数字典
        /// </param>
        /// <returns></returns>
        public DataTable QueryDlrCanUseAmount(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();

            // The four Sql calls are joined in this order to form one call of the package
            // function, with DLR_ID, CAR_BRAND_CODE, CASH_TYPE_ID and PRICE as its arguments.
            // Their order, the commas and the closing parenthesis must stay together. PRICE is
            // bound as VarChar like the other three.
            query.Sql("DLR_ID", "  SELECT PACK_DLR_ACCOUNT.FUN_GET_CANUSEDAMT_BYBRAND(@DLR_ID,", DbDataType.VarChar);
            query.Sql("CAR_BRAND_CODE", "                                                     @CAR_BRAND_CODE,", DbDataType.VarChar);
            query.Sql("CASH_TYPE_ID", "                                                     @CASH_TYPE_ID,", DbDataType.VarChar);
            query.Sql("PRICE", "                                                     @PRICE)", DbDataType.VarChar);
            // Selecting from DUAL yields a single row whose only column holds the function's
            // result.
            query.Sql(@"    FROM DUAL
                        ");

            return query.Query(dicParam, tran);
        }
    }
}
