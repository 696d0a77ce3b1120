/*
 * Provides two data-access operations on dealer vehicle stock: a filtered listing of stock-move
 * orders, and an update of one stock record's dealer-limit state. The listing builds one query
 * with SqlQueryParser, appends optional conditions taken from the caller's dictionary, and returns
 * the rows as a DataTable. The update reads the record by VIN first to get its concurrency token.
 * It writes that token and the record ID back into the caller's dictionary. It then updates under
 * the caller's transaction and passes that same transaction to the vehicle log write.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using VELTALIX.TEC.Data;
using EVRILIO.Tools;    
namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DDlrCar
    {
        /// <summary>
        /// 查询车辆移库记录
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryMoveStoreOrderAll(IDictionary<string, string> dicParam)
        {
            // A null dictionary fails before any SQL is built; an empty dictionary is allowed and
            // leaves only the base query's own filtering.
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam不存在！");
            }
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Only the dealer view is inner joined, so a move whose DLR_ID has no row there is
            // dropped. Every other join is a left join, with IS_ENABLE in the ON clause, so a
            // missing or disabled car, configuration, warehouse, area, place or employee yields
            // null name columns rather than losing the row. NEW_DATE is stored as YYYYMMDDhh24miss
            // text and reformatted for display. Oracle assigns ROWNUM before ORDER BY, so the
            // numbers need not run in order after sorting. WHERE 1 = 1 lets every later fragment
            // start with AND.
            sqlQuery.Sql(@"SELECT ROWNUM,
                            MV.DLR_ID, /*专营店ID*/
                           DLR.DLR_SHORT_NAME,
                           MV.MOVESTOCK_ORDER_ID, /*移库单ID*/
                           MV.MOVESTOCK_ORDER_CODE, /*移库单号*/
                           --MV.NEW_DATE   ,/*移库日期*/
                           TO_CHAR(TO_timestamp(MV.NEW_DATE,'YYYYMMDDhh24miss'), 'YYYY-MM-DD HH24:Mi:ss') NEW_DATE,/*移库日期*/               
                           F_DB_GETLOOKVALUE('VE0051', MV.MOVE_TYPE, '') MOVE_TYPE, /*移库类型*/
                           CFG.BASE_SERIES_ID,
                           CFG.BASE_SERIES_CODE,
                           CFG.SMALL_CAR_TYPE_CODE,
                           CFG.SMALL_CAR_TYPE_CN,
                           CFG.CAR_CONFIG_ID,
                           CFG.CAR_CONFIG_CODE,
                           MV.VIN, /*VIN码*/
                           OLD_PLACE_ID, /*源整车储位ID*/
                           OLDPLA.CAR_PLACE_NAME OLD_PLACE_NAME,
                           OLD_AREA_ID, /*源整车储区ID*/
                           OLDAREA.CAR_AREA_NAME OLD_AREA_NAME,
                           OLD_HOUSE_ID, /*源整车仓库ID*/
                           OLDHUS.CAR_HOUSE_NAME OLD_HOUSE_NAME,
                           NEW_PLACE_ID, /*新整车储位ID*/
                           PLA.CAR_PLACE_NAME NEW_PLACE_NAME,
                           NEW_AREA_ID, /*新整车储区ID*/
                           AREA.CAR_AREA_NAME NEW_AREA_NAME,
                           NEW_HOUSE_ID, /*新整车仓库ID*/
                           HUS.CAR_HOUSE_NAME NEW_HOUSE_NAME,
                           MV.AUDIT_EMP_ID, /*审核人员*/
                           EMPLOYEE.EMP_NAME,
                           MV.REMARK /*备注*/
                      FROM T_VE_BU_MOVESTOCK_ORDER MV
                     INNER JOIN V_CYVATRA_DLR_ORG_VE DLR
                        ON DLR.DLR_ID = MV.DLR_ID
                      LEFT JOIN T_MDM_DLR_CAR CAR
                        ON MV.VIN = CAR.VIN
                      LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG
                        ON CAR.CAR_CONFIG_ID = CFG.CAR_CONFIG_ID
                      LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HUS
                        ON MV.NEW_HOUSE_ID = HUS.CAR_STOCK_HOUSE_ID
                       AND HUS.IS_ENABLE = 1 /*整车仓库*/
                      LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE OLDHUS
                        ON MV.OLD_HOUSE_ID = OLDHUS.CAR_STOCK_HOUSE_ID
                       AND OLDHUS.IS_ENABLE = 1 /*整车仓库*/
                      LEFT JOIN T_VE_DB_CAR_STOCK_AREA AREA
                        ON MV.NEW_AREA_ID = AREA.CAR_STOCK_AREA_ID
                       AND AREA.IS_ENABLE = 1 /*整车储区*/
                      LEFT JOIN T_VE_DB_CAR_STOCK_AREA OLDAREA
                        ON MV.OLD_AREA_ID = OLDAREA.CAR_STOCK_AREA_ID
                       AND OLDAREA.IS_ENABLE = 1 /*整车储区*/
                      LEFT JOIN T_VE_DB_CAR_STOCK_PLACE PLA
                        ON MV.NEW_PLACE_ID = PLA.CAR_STOCK_PLACE_ID
                       AND PLA.IS_ENABLE = 1 /*整车储位*/
                      LEFT JOIN T_VE_DB_CAR_STOCK_PLACE OLDPLA
                        ON MV.OLD_PLACE_ID = OLDPLA.CAR_STOCK_PLACE_ID
                       AND OLDPLA.IS_ENABLE = 1 /*整车储位*/
                      LEFT JOIN T_MDM_ORG_EMPLOYEE EMPLOYEE
                        ON MV.AUDIT_EMP_ID = EMPLOYEE.EMP_ID
                        /*AND EMPLOYEE.IS_ENABLE = '1'*/
                     WHERE 1 = 1");
            // Each list filter is added only when its key exists and its value is non-empty, so
            // passing an empty string for a key means no filter on that column rather than
            // matching nothing.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "MV.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("AUDIT_EMP_ID_LIST") && !string.IsNullOrEmpty(dicParam["AUDIT_EMP_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["AUDIT_EMP_ID_LIST"], "AUDIT_EMP_ID", 600));
            }
            if (dicParam.ContainsKey("MOVE_TYPE_LIST") && !string.IsNullOrEmpty(dicParam["MOVE_TYPE_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_TYPE_LIST"], "MOVE_TYPE", 600));
            }
            if (dicParam.ContainsKey("OLD_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["OLD_HOUSE_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["OLD_HOUSE_ID_LIST"], "OLD_HOUSE_ID", 600));
            }
            if (dicParam.ContainsKey("OLD_AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["OLD_AREA_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["OLD_AREA_ID_LIST"], "OLD_AREA_ID", 600));
            }
            if (dicParam.ContainsKey("OLD_PLACE_ID_LIST") && !string.IsNullOrEmpty(dicParam["OLD_PLACE_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["OLD_PLACE_ID_LIST"], "OLD_PLACE_ID", 600));
            }
            if (dicParam.ContainsKey("NEW_PLACE_ID_LIST") && !string.IsNullOrEmpty(dicParam["NEW_PLACE_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["NEW_PLACE_ID_LIST"], "NEW_PLACE_ID", 600));
            }
            if (dicParam.ContainsKey("NEW_AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["NEW_AREA_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["NEW_AREA_ID_LIST"], "NEW_AREA_ID", 600));
            }
            if (dicParam.ContainsKey("NEW_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["NEW_HOUSE_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["NEW_HOUSE_ID_LIST"], "NEW_HOUSE_ID", 600));
            }

            // Both bounds parse NEW_DATE text as a timestamp. The end bound adds one day, so an
            // end value at midnight of a day keeps moves through the next day's midnight.
            sqlQuery.Sql("MOVE_BEGIN_DATE", "   AND TO_timestamp(NEW_DATE,'YYYYMMDDhh24miss') >= TO_timestamp(@MOVE_BEGIN_DATE, 'YYYYMMDDhh24miss')/*移库开始日期*/");
            sqlQuery.Sql("MOVE_END_DATE", "  AND TO_timestamp(NEW_DATE,'YYYYMMDDhh24miss') <= TO_timestamp(@MOVE_END_DATE, 'YYYYMMDDhh24miss')+1/*移库结束日期*/");
            // The order ID and order code are bound as parameters from the dictionary instead of
            // being pasted into the SQL text.
            sqlQuery.Sql("MOVESTOCK_ORDER_ID", "  AND MOVESTOCK_ORDER_ID = @MOVESTOCK_ORDER_ID/*移库单ID*/");
            sqlQuery.Like("MOVESTOCK_ORDER_CODE", "  AND MOVESTOCK_ORDER_CODE LIKE @MOVESTOCK_ORDER_CODE/*移库单号*/");
            // NEW_DATE is fixed-width YYYYMMDDhh24miss text, so sorting the raw text gives
            // chronological order. The ORDER BY must be appended after every condition.
            sqlQuery.Sql(" ORDER BY MV.NEW_DATE ASC ");

            // The same dictionary supplies the values for the named parameters used in the
            // conditions above.
            return sqlQuery.Query(dicParam);

        }

        /// <summary>
        /// 更新车辆经销商限制
        /// </summary>
        public int UpdateDlrCarStoreLimit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();

            sqlQuery.Clear();
            // Reads the stock record for the VIN so that its ID, dealer and current
            // UPDATE_CONTROL_ID are known before the update.
            sqlQuery.Sql(@"SELECT 
                            S.CAR_STORE_ID,
                            S.VIN,
                            S.DLR_ID,
                            S.UPDATE_CONTROL_ID
                            FROM T_MDM_DLR_CAR_STORE S
                            WHERE 1=1 ");
            sqlQuery.Sql("VIN", " AND S.VIN=@VIN");
            DataTable dt = sqlQuery.Query(dicParam);
            // No row for the VIN aborts with an exception before anything is written. If several
            // rows share the VIN, only the first row's values are used.
            if (dt == null || dt.Rows.Count < 1) throw new DataAccessException("车辆信息中无此VIN码！");
            // These writes change the caller's dictionary, which then carries CAR_STORE_ID and the
            // token just read. The UPDATE statement matches on that token.
            dicParam["CAR_STORE_ID"] = dt.Rows[0]["CAR_STORE_ID"].ToString();
            dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();

            // This is an optimistic concurrency update. It matches only if the row is still
            // enabled and its UPDATE_CONTROL_ID equals the value read above. It then stamps a
            // fresh SYS_GUID token, so any other writer holding the old token matches nothing. A
            // lost race or a disabled row leaves res at 0 instead of throwing. The array names the
            // five dictionary keys the statement references.
            int res = SqlQueryParser.Update(@" UPDATE T_MDM_DLR_CAR_STORE A 
                                                    SET
                                                      A.DLR_LIMIT_STATE=@DLR_LIMIT_STATE             /*专营店限制状态*/
                                                      ,A.DLR_LIMIT_DESC=@DLR_LIMIT_DESC              /*专营店限制说明*/
                                                      ,A.LAST_UPDATED_DATE=SYSDATE                      /*最后更新时间*/
                                                      ,A.MODIFIER=@USER_ID                          /*最后更新人员*/
                                                      ,A.UPDATE_CONTROL_ID=SYS_GUID()                   /*并发控制字段*/
                                                    WHERE A.IS_ENABLE='1'
                                                      AND A.VIN=@VIN 	                        /*VIN*/
                                                      AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID     /*并发控制字段*/",
                                                       dicParam, tran, new string[] { "DLR_LIMIT_STATE", "DLR_LIMIT_DESC", "USER_ID", "VIN", "UPDATE_CONTROL_ID" });
            //保存车辆日志信息
            Bill.DSaleOrder dso = new Bill.DSaleOrder();
            // The log entry uses the dealer ID from the row read above and receives the same
            // transaction as the update. It is written whether or not the update changed a row.
            dso.SaveStoreCarLog(tran, dicParam["VIN"], dt.Rows[0]["DLR_ID"].ToString(), "", "");

            // Callers must check the count: 0 means the limit state was not saved, even though no
            // exception occurred.
            return res;
        }

    }
}
