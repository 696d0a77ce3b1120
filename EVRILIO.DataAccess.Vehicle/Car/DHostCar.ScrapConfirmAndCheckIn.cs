/*
 * Writes and reads stock-car, purchase-car and related rows through SqlQueryParser, as part of the
 * partial DHostCar class. The writing methods take the caller's DbTransaction and a string
 * dictionary, and each of them throws ConcurrencyException when no row is affected. Every UPDATE
 * matches on an UPDATE_CONTROL_ID and replaces it with SYS_GUID(), so a caller holding an old id
 * matches nothing instead of overwriting newer data. CarScrapConfirm moves a stock car into or out
 * of scrap-finance confirmation and then logs the change through dCarChange on the same
 * transaction. AddPurCar inserts a purchase-car row, and the two check-in updates set a stock car
 * to state PM910. The queries return DataTables with the current control id for a VIN, replacement
 * configs, and host org ids for a brand.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        #region 报废财务确认
        /// <summary>
        ///  报废财务确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int CarScrapConfirm(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检验数据
            // A null dictionary is rejected at once. Otherwise each of the six keys must be
            // present with a non-empty value, and the first failing key raises DataAccessException
            // with its own message, so nothing is written for incomplete input. A value made only
            // of spaces still passes.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("MOVE_STATE") || string.IsNullOrEmpty(dicParam["MOVE_STATE"].ToString()))
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CarScrapConfirm,获取流转状态失败！");
                if (!dicParam.ContainsKey("CAR_STORE_ID") || string.IsNullOrEmpty(dicParam["CAR_STORE_ID"].ToString()))
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CarScrapConfirm,获取库存车ID失败！");
                if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CarScrapConfirm,获取并发控制ID失败！");
                if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CarScrapConfirm,获取用户ID失败！");
                if (!dicParam.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParam["CAR_ID"].ToString()))
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CarScrapConfirm,获取车籍ID失败！");
                if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CarScrapConfirm,获取品牌CODE失败！");

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CarScrapConfirm,获取传入参数失败！");
            }

            #endregion

            int affected = 0;

            // The change record is built before the branch because both branches log the same
            // fields and differ only in CHANGE_TYPE_ID. Source and target are both
            // StaticConstant.MAIN_ID with place type 2, so the record shows a state change with no
            // movement, and the bill fields stay empty.
            IDictionary<string, string> dicCarChange = new Dictionary<string, string>();
            //构建 车辆车籍变更
            dicCarChange["DLR_ID"] = StaticConstant.MAIN_ID;//专营店ID
            dicCarChange["CHANGE_EMP_ID"] = dicParam["USER_ID"].ToString();//变更人
            dicCarChange["TAGET_PLACE_ID"] = StaticConstant.MAIN_ID;//目标位置ID
            dicCarChange["SOURCE_PLACE_ID"] = StaticConstant.MAIN_ID;//来源位置ID
            dicCarChange["SOURCE_PLACE_TYPE"] = "2";//来源位置类型：1仓库区域2总部3工厂4专营店5采购车
            dicCarChange["TAGET_PLACE_TYPE"] = "2";//目标位置类型：1仓库区域2总部3工厂4专营店5采购车
            dicCarChange["CAR_ID"] = dicParam["CAR_ID"].ToString();//车籍ID
            dicCarChange["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();//品牌CODE
            dicCarChange["USER_ID"] = dicParam["USER_ID"].ToString();//操作人
            dicCarChange["CHANGE_BILL_ID"] = string.Empty;
            dicCarChange["CHANGE_BILL_CODE"] = string.Empty;
            dicCarChange["CHANGE_BILL_TYPE"] = string.Empty;

            // The passed MOVE_STATE picks the branch by exact comparison. With "HS018", scrap
            // confirmation is undone: the row goes back to HS001 with quality A, limit 1 and
            // DISCARD_SET 0, and the discard date and type are cleared. Any other value, e.g.
            // "HS001", confirms instead, setting HS018, quality C and the database time as
            // DISCARD_DATE.
            if (dicParam["MOVE_STATE"] == "HS018")//取消报废确认
            {
                #region 库存车

                //T_MDM_DLR_CAR_STORE 库存车

                affected = SqlQueryParser.Update(
                         @"UPDATE T_MDM_DLR_CAR_STORE A
                          SET A.MOVE_STATE='HS001',A.HOST_QUALITY_STATE='A',A.HOST_LIMIT_STATE='1',A.DISCARD_SET='0',
                          A.DISCARD_DATE=NULL,A.DISCARD_TYPE=NULL,A.UPDATE_CONTROL_ID=SYS_GUID()
                          WHERE A.CAR_STORE_ID=@CAR_STORE_ID
                          /*AND A.DISCARD_SET='1'*/
                          AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                         dicParam, tran, new string[] { "CAR_STORE_ID", "UPDATE_CONTROL_ID" });

                // The row must match both CAR_STORE_ID and the caller's UPDATE_CONTROL_ID, and the
                // update gives it a fresh SYS_GUID(). Zero rows therefore means the store id is
                // unknown or another write changed the id first. Throwing here also keeps the
                // change record below from being logged.
                if (!(affected > 0))
                {
                    throw new ConcurrencyException("取消报废财务确认操作并发，请重新选择！");
                }

                //插入车辆车籍变更记录

                dicCarChange["CHANGE_TYPE_ID"] = "CDISCARDFICONFIRM";//取消报废财务确认
                // CHANGE_TYPE_ID was set just above, and the rest of the record comes from the
                // shared dictionary built before the branch. It is written on the same transaction
                // as the update.
                dCarChange.AddCarChangeRecord(tran, dicCarChange);

                #endregion
            }
            else
            {
                #region 库存车

                //T_MDM_DLR_CAR_STORE 库存车
                affected = SqlQueryParser.Update(
                        @"UPDATE T_MDM_DLR_CAR_STORE A
                      SET A.MOVE_STATE='HS018',A.HOST_QUALITY_STATE='C',A.DISCARD_DATE=SYSDATE,A.DISCARD_SET='1',A.UPDATE_CONTROL_ID=SYS_GUID()
                      WHERE A.CAR_STORE_ID=@CAR_STORE_ID
                      AND A.DISCARD_SET='1'
                      AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                        dicParam, tran, new string[] { "CAR_STORE_ID", "UPDATE_CONTROL_ID" });

                // Unlike the cancel branch, this update also requires DISCARD_SET to be '1'
                // already. A car not yet marked for scrap matches zero rows and gets the same
                // concurrency exception as a stale UPDATE_CONTROL_ID.
                if (!(affected > 0))
                {
                    throw new ConcurrencyException("报废财务确认操作并发，请重新选择！");
                }

                //插入车辆车籍变更记录

                dicCarChange["CHANGE_TYPE_ID"] = "DISCARDFICONFIRM";//报废财务确认
                dCarChange.AddCarChangeRecord(tran, dicCarChange);

                #endregion
            }

            // This is the row count from whichever branch ran, and it is at least 1 here, since
            // zero threw above.
            return affected;
        }
        #endregion

        /// <summary>
        /// 新建采购车
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public void AddPurCar(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Every @ name in the statement appears once in the key array, and USER_ID fills both
            // CREATOR and MODIFIER. The database supplies ARRIVE_DATE and the created and updated
            // times via SYSDATE, and both CAR_PUR_ID and UPDATE_CONTROL_ID via SYS_GUID(), so the
            // new ids are not handed back to the caller. INVOICE_DATE goes through TO_DATE with
            // 'YYYY-MM-DD', so the string must be in year-month-day form or the database rejects
            // the insert.
            int intTmp = SqlQueryParser.Update(
                                @"INSERT INTO  T_MDM_DLR_CAR_PUR A 	/*采购车*/
        (
	         A.VIN,
	         A.PUR_DLR_CODE,
	         A.DISPATCH_HOUSE_ID,
	         A.PUR_FREEZE_BAIL,
	         A.RECEIVE_HOUSE_ID,
	         A.DEDUCT_AMOUNT,
	         A.ARRIVE_DATE,
	         A.INVOICE_CODE,
	         A.INVOICE_DATE,
	         A.INVOICE_AMOUNT,
	         A.CREATOR,
	         A.CREATED_DATE,
	         A.MODIFIER,
	         A.LAST_UPDATED_DATE,
	         A.IS_ENABLE,
	         A.UPDATE_CONTROL_ID,
	         A.CAR_ID,
	         A.CAR_PUR_ID,
	         A.PUR_DLR_ID,
	         A.PUR_ORDER_D_ID,
	         A.ORDER_TYPE_ID,
	         A.PUR_TOTAL_PRICE,
	         A.CAR_CONFIG_PRICE,
	         A.CAR_COLOR_PRICE,
	         A.CAR_INCOLOR_PRICE
        )
        VALUES
        (
	        @VIN,	/*VIN:VIN*/
	        @PUR_DLR_CODE,	/*PUR_DLR_CODE:采购专营店*/
	        @DISPATCH_HOUSE_ID,	/*DISPATCH_HOUSE_ID:发车仓库ID*/
	        @PUR_FREEZE_BAIL,	/*PUR_FREEZE_BAIL:采购冻结金额*/
	        @RECEIVE_HOUSE_ID,	/*RECEIVE_HOUSE_ID:接收仓库*/
	        @DEDUCT_AMOUNT,	/*DEDUCT_AMOUNT:扣款金额*/
	        SYSDATE,	/*ARRIVE_DATE:到店日期*/
	        @INVOICE_CODE,	/*INVOICE_CODE:开票号*/
	        TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),	/*INVOICE_DATE:开票日期*/
	        @INVOICE_AMOUNT,	/*INVOICE_AMOUNT:开票金额*/
	        @USER_ID,	/*CREATOR:创建人*/
	        SYSDATE,	/*CREATED_DATE:创建时间*/
	        @USER_ID,	/*MODIFIER:最后更新人员*/
	        SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	        1,	/*IS_ENABLE:是否可用*/
	        SYS_GUID(),	/*UPDATE_CONTROL_ID:并发控制字段*/
	        @CAR_ID,	/*CAR_ID:车籍ID  T_MDM_DLR_CAR CAR_ID*/
	        SYS_GUID(),	/*CAR_PUR_ID:采购车ID*/
	        @PUR_DLR_ID,	/*PUR_DLR_ID:采购专营店ID*/
	        @PUR_ORDER_D_ID,	/*PUR_ORDER_D_ID:整车采购单明细ID*/
	        @ORDER_TYPE_ID,	/*ORDER_TYPE_ID:采购单类型ID*/
	        @PUR_TOTAL_PRICE,	/*PUR_TOTAL_PRICE:采购总价*/
	        @CAR_CONFIG_PRICE,	/*CAR_CONFIG_PRICE:车型配置价*/
	        @CAR_COLOR_PRICE,	/*CAR_COLOR_PRICE:车身颜色价*/
	        @CAR_INCOLOR_PRICE	/*CAR_INCOLOR_PRICE:内饰颜色价*/
        )
        ",
                             dicParam, tran,
                             new string[]{
                                "VIN",//VIN
                                "PUR_DLR_CODE",	//采购专营店
                                "DISPATCH_HOUSE_ID",	//发车仓库ID
                                "PUR_FREEZE_BAIL",	//采购冻结金额
                                "RECEIVE_HOUSE_ID",	//接收仓库
                                "DEDUCT_AMOUNT",	//扣款金额
                                "INVOICE_CODE",	//开票号
                                "INVOICE_DATE",	//开票日期
                                "INVOICE_AMOUNT",	//开票金额
                                "USER_ID",	//创建人
                                "CAR_ID",	//车籍ID
                                "PUR_DLR_ID",	//采购专营店ID
                                "PUR_ORDER_D_ID",	//整车采购单明细ID
                                "ORDER_TYPE_ID",	//采购单类型ID
                                "PUR_TOTAL_PRICE",	//采购总价
                                "CAR_CONFIG_PRICE",	//车型配置价
                                "CAR_COLOR_PRICE",	//车身颜色价
                                "CAR_INCOLOR_PRICE"	//内饰颜色价

                            });
            // An insert that affects no rows is reported as ConcurrencyException, the same type
            // the updates use for a failed match.
            if (intTmp == 0)
                throw new ConcurrencyException();
        }

        /// <summary>
        /// 入库时更新库存车(供EKP接口专用)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdateStoreCarForCheckIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // PRE_MOVE_STATE = A.MOVE_STATE takes the value from before this update, because SQL
            // evaluates every SET expression against the old row. The prior state is therefore
            // kept while MOVE_STATE becomes PM910. The stale-row check reads the key
            // UPDATE_CONTROL_ID_CAR, not UPDATE_CONTROL_ID, so callers must fill that key. Only an
            // enabled row (IS_ENABLE '1') of the given CAR_ID can match. ASSIGN_STATE is reset to
            // '0', and both store-entry dates take the same database time.
            int intTmp = SqlQueryParser.Update(
                                @"  UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                    SET A.MOVE_STATE         = 'PM910', /*流转状态*/
                        A.PRE_MOVE_STATE     = A.MOVE_STATE, /*前置流转状态*/
                        A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID,
                        A.CAR_STOCK_AREA_ID  = @CAR_STOCK_AREA_ID,
                        A.CAR_STOCK_PLACE_ID = @CAR_STOCK_PLACE_ID,
                        A.DLR_QUALITY_STATE  = @DLR_QUALITY_STATE,
                        A.ASSIGN_STATE       = '0',
                        A.FIRST_IN_DLRSTOCK_DATE = SYSDATE, /*专营店第一次入库日期*/
                        A.LAST_IN_DLRSTOCK_DATE = SYSDATE, /*专营店最一次入库日期*/
                        A.WITH_TAX_COST      = @WITH_TAX_COST,
                        A.TAX_RATE           = @TAX_RATE,
                        A.NO_TAX_COST        = @NO_TAX_COST,
                        A.DLR_ID             = @DLR_ID,
                        A.DLR_CODE           = @DLR_CODE,
                        A.MODIFIER           = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE  = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                  WHERE A.IS_ENABLE = '1'
                    AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_CAR
                    AND A.CAR_ID = @CAR_ID /*车籍ID*/",
                                dicParam,
                                tran,
                                new string[] { "CAR_STOCK_HOUSE_ID",//库房
                                               "CAR_STOCK_AREA_ID",//库区
                                               "CAR_STOCK_PLACE_ID",//库位
                                               "DLR_QUALITY_STATE",//品质状态
                                               "WITH_TAX_COST",//含税成本价
                                               "TAX_RATE",//税率
                                               "NO_TAX_COST",//无税成本价
                                               "DLR_ID",//专营店ID
                                               "DLR_CODE",//专营店CODE
                                               "USER_ID",//操作人
                                               "UPDATE_CONTROL_ID_CAR",//库存车
                                               "CAR_ID"}
                               );
            // Zero rows means the car is unknown or disabled, or UPDATE_CONTROL_ID_CAR is stale.
            // Nothing was changed.
            if (!(intTmp > 0))
                throw new ConcurrencyException();
        }

        /// <summary>
        /// 其它入库更新库存车(供EKP接口专用)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdateStoreCarForOtherCheckIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This is the same as UpdateStoreCarForCheckIn, except that ASSIGN_STATE keeps its
            // value and HOUSE_DLR_ID is written from its own key. DLR_ID and HOUSE_DLR_ID can
            // therefore be set to different dealers. The stale-row check again reads
            // UPDATE_CONTROL_ID_CAR.
            int intTmp = SqlQueryParser.Update(
                                @"  UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                    SET A.MOVE_STATE         = 'PM910', /*流转状态*/
                        A.PRE_MOVE_STATE     = A.MOVE_STATE, /*前置流转状态*/
                        A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID,
                        A.CAR_STOCK_AREA_ID  = @CAR_STOCK_AREA_ID,
                        A.CAR_STOCK_PLACE_ID = @CAR_STOCK_PLACE_ID,
                        A.DLR_QUALITY_STATE  = @DLR_QUALITY_STATE,
                        A.FIRST_IN_DLRSTOCK_DATE = SYSDATE, /*专营店第一次入库日期*/
                        A.LAST_IN_DLRSTOCK_DATE = SYSDATE, /*专营店最一次入库日期*/
                        A.WITH_TAX_COST      = @WITH_TAX_COST,
                        A.TAX_RATE           = @TAX_RATE,
                        A.NO_TAX_COST        = @NO_TAX_COST,
                        A.DLR_ID             = @DLR_ID,
                        A.HOUSE_DLR_ID       = @HOUSE_DLR_ID,
                        A.DLR_CODE           = @DLR_CODE,
                        A.MODIFIER           = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE  = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                  WHERE A.IS_ENABLE = '1'
                    AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_CAR
                    AND A.CAR_ID = @CAR_ID /*车籍ID*/",
                                dicParam,
                                tran,
                                new string[] { "CAR_STOCK_HOUSE_ID",//库房
                                               "CAR_STOCK_AREA_ID",//库区
                                               "CAR_STOCK_PLACE_ID",//库位
                                               "DLR_QUALITY_STATE",//品质状态
                                               "WITH_TAX_COST",//含税成本价
                                               "TAX_RATE",//税率
                                               "NO_TAX_COST",//无税成本价
                                               "DLR_ID",//来源库专营店ID
                                               "HOUSE_DLR_ID",//所属库专营店ID
                                               "DLR_CODE",//专营店CODE
                                               "USER_ID",//操作人
                                               "UPDATE_CONTROL_ID_CAR",//库存车
                                               "CAR_ID"}
                               );
            // Zero rows has the same causes as in UpdateStoreCarForCheckIn, and the row is left
            // unchanged.
            if (!(intTmp > 0))
                throw new ConcurrencyException();
        }

        /// <summary>
        /// Reads the current UPDATE_CONTROL_ID of enabled stock-car rows for a VIN, running inside
        /// the caller's transaction, so it sees writes already made in that transaction. This is
        /// the column the check-in updates compare with UPDATE_CONTROL_ID_CAR.
        /// </summary>
        public DataTable QueryCarUCID(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser spr = new SqlQueryParser();

            spr.Sql(@"    SELECT DCS.UPDATE_CONTROL_ID
                              FROM T_MDM_DLR_CAR_STORE DCS
                        ");
            // The WHERE clause comes through the keyed overload tied to the VIN key with a VARCHAR
            // type. The fixed enabled-row condition is then appended after it with AND.
            spr.Sql("VIN", "     WHERE DCS.VIN = @VIN", DbDataType._VARCHAR);
            spr.Sql(@"       AND DCS.IS_ENABLE = '1'
                        ");

            // The result can hold no row if the VIN is not found, or several rows if more than one
            // enabled row shares the VIN.
            return spr.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询车辆替代配置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarReplaceConfig(IDictionary<string, string> dicParam)
        {
            SqlQueryParser spr = new SqlQueryParser();

            // WHERE 1=1 lets every later fragment start with AND.
            spr.Sql(@" SELECT A.RP_CAR_CONFIG_ID FROM T_VE_DB_REPLACE_CAR_CONFIG A WHERE 1=1
                        ");

            spr.Sql("CAR_CONFIG_ID", "AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType._VARCHAR);

            spr.Sql(@"
                        AND A.IS_ENABLE='1'
                       
                        ");
            // Both filters are keyed fragments bound as VARCHAR, and the fixed IS_ENABLE condition
            // sits between them.
            spr.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType._VARCHAR);

            // This query runs with a null transaction, unlike QueryCarUCID.
            return spr.Query(dicParam, null);
        }

        /// <summary>
        /// 获取主机厂ID
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryHostID(IDictionary<string, string> dicParam)
        {
            SqlQueryParser spr = new SqlQueryParser();

            // The LEFT JOINs act as inner joins here, because the WHERE tests on T2.ORG_TYPE and
            // T1.DLR_ID drop any relation row without matching org-info and dealer rows.
            // RELATION_TYPE '0' and ORG_TYPE '1' are fixed filters that the caller cannot change.
            spr.Sql(@" SELECT T.ORG_ID
                           FROM T_MDM_ORG_BRAND_R T
                           LEFT JOIN T_MDM_ORG_DLR T1 ON T.ORG_ID = T1.DLR_ID
                           LEFT JOIN T_MDM_ORG_INFO T2 ON T.ORG_ID = T2.ORG_ID
                          WHERE T.RELATION_TYPE = '0'
                            AND T2.ORG_TYPE = '1'
                            AND T.IS_ENABLE = '1'
                            AND T1.DLR_ID IS NOT NULL
                        ");
            // The brand condition is added through the keyed overload. Several ORG_ID rows can
            // come back if several organisations satisfy all the conditions.
            spr.Sql("CAR_BRAND_CODE", @"    AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType._VARCHAR);

            return spr.Query(dicParam, null);
        }
    }
}
