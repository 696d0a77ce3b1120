/*
 * Writes and reads the per-vehicle stock record for a sale order as two private Oracle SQL helpers
 * on the partial DSaleOrder class. InsertStoreCarLogSQL writes one row into T_VE_DLR_CAR_STORE,
 * taking every bound value from a string-keyed dictionary. QueryStoreCarInfoByVIN reads rows from
 * T_MDM_DLR_CAR_STORE that match a VIN, a car id or a store id. Both take the caller's
 * DbTransaction and dictionary, so a caller can run them inside one unit of work, and neither
 * opens, commits nor rolls back that transaction. Failures reach the caller as exceptions: an
 * empty VIN before querying, and an insert that reports no affected rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    ///销售订单数据访问
    /// </summary>
    public partial class DSaleOrder
    {

        #region 插入车辆SQL
        /// <summary>
        ///  插入车辆SQL
        /// </summary>
        private int InsertStoreCarLogSQL(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Columns and VALUES entries are paired by position, so a column added, removed or
            // moved in one list must change the same way in the other. Four columns come from the
            // database rather than the dictionary. CREATED_DATE and LAST_UPDATED_DATE both take
            // SYSDATE, and UPDATE_CONTROL_ID and CAR_STORE_ID each get their own SYS_GUID(). The
            // new store row's id is therefore generated here and is not handed back, because the
            // method returns only a row count. Every date column goes through to_date with a
            // year-month-day, 24-hour-clock mask; the lower- and upper-case masks mean the same to
            // Oracle. Those dictionary values must be text in that layout, and text in another
            // layout makes Oracle reject the statement.
            string sql = @"INSERT INTO T_VE_DLR_CAR_STORE
              (
              VIN   ,/*VIN码*/
              PDI_LIMIT   ,/*主机厂PDI限制*/
              DISCARD_TYPE   ,/*主机厂报废类型*/
              DISCARD_DATE   ,/*主机厂报废日期*/
              DISCARD_SET   ,/*主机厂报废设置*/
              DISCARD_DESC   ,/*主机厂报废原因*/
              OVER_STORE_LIMIT   ,/*主机厂超库存限制*/
              LOGISTICS_LIMIT   ,/*主机厂物流限制*/
              SHIFT_OUT_STOCK_LIMIT   ,/*主机厂转库限制*/
              LEASE_LIMIT   ,/*主机厂租借限制*/
              DLR_CODE   ,/*专营店编码*/
              CREATOR   ,/*创建人*/
              CREATED_DATE   ,/*创建时间*/
              MODIFIER   ,/*最后更新人员*/
              LAST_UPDATED_DATE   ,/*最后更新时间*/
              IS_ENABLE   ,/*是否可用*/
              SDP_USER_ID   ,/*SDP用户ID*/
              SDP_ORG_ID   ,/*SDP组织ID*/
              UPDATE_CONTROL_ID   ,/*并发控制字段*/
              CAR_ID   ,/*车籍ID  T_VE_DLR_CAR CAR_ID*/
              CAR_STORE_ID   ,/*库存车ID*/
              DLR_ID   ,/*专营店ID*/
              CAR_STOCK_HOUSE_ID   ,/*整车仓库ID*/
              CAR_STOCK_AREA_ID   ,/*整车储区ID*/
              CAR_STOCK_PLACE_ID   ,/*整车储位ID*/
              MOVE_STATE   ,/*流转状态*/
              PRE_MOVE_STATE   ,/*前置流转状态*/
              OFFLINE_PER_DATE   ,/*下线预定日*/
              VLS_OFFLINE_DATE   ,/*流物下线日期 (流物第一次在线变在库时间)*/
              DFDLC_FLAG   ,/*华辰车辆采购标识*/
              DF_MOVE_FLAG   ,/*华辰流转标识*/
              HOST_QUALITY_STATE   ,/*主机厂质量状态*/
              HOST_LIMIT_STATE   ,/*主机厂限制状态*/
              HOST_LIMITR_EASON_ID   ,/*主机厂限制原因ID*/
              IF_ONLINE   ,/*是否在线*/
              FIRST_PRE_INSTOCK_DATE   ,/*第一次预计入库日期*/
              LAST_PRE_INSTOCK_DATE   ,/*最新预计入库日期*/
              ASSING_CODE   ,/*采购分配号*/
              ASSIGN_DATE   ,/*采购配车时间*/
              ASSING_PERSON   ,/*采购分配人*/
              ASSIGN_FLAG   ,/*采购分配标志*/
              ASSIGN_PRO_FLAG   ,/*采购分配过程中标志*/
              OUT_COMFIRM_DATE   ,/*主机厂出货确认时间*/
              FIRST_IN_HOSTSTOCK_DATE   ,/*主机店第一次入库日期*/
              LAST_IN_HOSTSTOCK_DATE   ,/*主机店最一次入库日期*/
              FIRST_OUT_HOSTSTOCK_DATE   ,/*主机店第一次出库日期*/
              LAST_OUT_HOSTSTOCK_DATE   ,/*主机店最一次出库日期*/
              FIRST_IN_DLRSTOCK_DATE   ,/*专营店第一次入库日期*/
              LAST_IN_DLRSTOCK_DATE   ,/*专营店最一次入库日期*/
              FIRST_OUT_DLRSTOCK_DATE   ,/*专营店第一次出库日期*/
              LAST_OUT_DLRSTOCK_DATE   ,/*专营店最一次出库日期*/
              ASSIGN_STATE   ,/*专营店销售配车状态*/
              ASSIGN_ORDER_CODE   ,/*专营店销售配车关联单号*/
              IS_SPECITAL_PRICE   ,/*专营店是否特价车*/
              SPECITAL_PRICE   ,/*专营店销售特价*/
              WITH_TAX_COST   ,/*专营店含税成本价*/
              TAX_RATE   ,/*专营店税率*/
              NO_TAX_COST   ,/*专营店不含税成本价*/
              DLR_LIMIT_STATE   ,/*专营店限制状态*/
              DLR_LIMIT_DESC   ,/*专营店限制说明*/
              FI_STATE   ,/*专营店财务状态*/
              DLR_QUALITY_STATE   ,/*专营店质量状态 专营店财务状态*/
              REMARK   ,/*专营店_备注*/
              LONG_STORE_LIMIT   ,/*主机厂长库存限制*/
              DLR_CHECK_DATE   ,/*DLR选择时间*/
              CAR_COST_LIMIT   ,/*车辆成本限制*/
              LIMIT_EASON_REMARK   ,/*限制原因备注*/
              OCF_FLAG   ,/*OCF标识*/
              ACT_FLAG   ,/*ACT标记*/
              HOUSE_DLR_ID   ,/*仓库专营店ID*/
              AREA_ID   ,/*地区ID*/
              DISSIGN   ,/*车籍固化状态*/
              ETPT_CAR   ,/**/
              SALE_CHANNELS   /*销售渠道1本店展厅2、3 直营二级网点*/
              )
              VALUES
              (
              @VIN,/*VIN码*/
              @PDI_LIMIT,/*主机厂PDI限制*/
              @DISCARD_TYPE,/*主机厂报废类型*/
              to_date(@DISCARD_DATE,'yyyy-mm-dd hh24:mi:ss'),/*主机厂报废日期*/
              @DISCARD_SET,/*主机厂报废设置*/
              @DISCARD_DESC,/*主机厂报废原因*/
              @OVER_STORE_LIMIT,/*主机厂超库存限制*/
              @LOGISTICS_LIMIT,/*主机厂物流限制*/
              @SHIFT_OUT_STOCK_LIMIT,/*主机厂转库限制*/
              @LEASE_LIMIT,/*主机厂租借限制*/
              @DLR_CODE,/*专营店编码*/
              @CREATOR,/*创建人*/
              SYSDATE,/*创建时间*/
              @MODIFIER,/*最后更新人员*/
              SYSDATE ,/*最后更新时间*/
              @IS_ENABLE,/*是否可用*/
              @SDP_USER_ID,/*SDP用户ID*/
              @SDP_ORG_ID,/*SDP组织ID*/
              SYS_GUID(),/*并发控制字段*/
              @CAR_ID,/*车籍ID  T_VE_DLR_CAR CAR_ID*/
              SYS_GUID() , /*库存车ID*/
              @DLR_ID,/*专营店ID*/
              @CAR_STOCK_HOUSE_ID,/*整车仓库ID*/
              @CAR_STOCK_AREA_ID,/*整车储区ID*/
              @CAR_STOCK_PLACE_ID,/*整车储位ID*/
              @MOVE_STATE,/*流转状态*/
              @PRE_MOVE_STATE,/*前置流转,状态*/
              to_date(@OFFLINE_PER_DATE,'yyyy-mm-dd hh24:mi:ss'),/*下线预定日*/
              to_date(@VLS_OFFLINE_DATE,'yyyy-mm-dd HH24:MI:SS'),/*流物下线日期 (流物第一次在线变在库时间)*/
              @DFDLC_FLAG,/*华辰车辆采购标识*/
              @DF_MOVE_FLAG,/*华辰流转标识*/
              @HOST_QUALITY_STATE,/*主机厂质量状态*/
              @HOST_LIMIT_STATE,/*主机厂限制状态*/
              @HOST_LIMITR_EASON_ID,/*主机厂限制原因ID*/
              @IF_ONLINE,/*是否在线*/
              to_date(@FIRST_PRE_INSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*第一次预计入库日期*/
              to_date(@LAST_PRE_INSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*最新预计入库日期*/
              @ASSING_CODE,/*采购分配号*/
              to_date(@ASSIGN_DATE,'yyyy-mm-dd HH24:MI:SS'),/*采购配车时间*/
              @ASSING_PERSON,/*采购分配人*/
              @ASSIGN_FLAG,/*采购分配标志*/
              @ASSIGN_PRO_FLAG,/*采购分配过程中标志*/
              to_date(@OUT_COMFIRM_DATE,'yyyy-mm-dd HH24:MI:SS'),/*主机厂出货确认时间*/
              to_date(@FIRST_IN_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*主机店第一次入库日期*/
              to_date(@LAST_IN_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*主机店最一次入库日期*/
              to_date(@FIRST_OUT_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*主机店第一次出库日期*/
              to_date(@LAST_OUT_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*主机店最一次出库日期*/
              to_date(@FIRST_IN_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*专营店第一次入库日期*/
              to_date(@LAST_IN_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*专营店最一次入库日期*/
              to_date(@FIRST_OUT_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*专营店第一次出库日期*/
              to_date(@LAST_OUT_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*专营店最一次出库日期*/
              @ASSIGN_STATE,/*专营店销售配车状态*/
              @ASSIGN_ORDER_CODE,/*专营店销售配车关联单号*/
              @IS_SPECITAL_PRICE,/*专营店是否特价车*/
              @SPECITAL_PRICE,/*专营店销售特价*/
              @WITH_TAX_COST,/*专营店含税成本价*/
              @TAX_RATE,/*专营店税率*/
              @NO_TAX_COST,/*专营店不含税成本价*/
              @DLR_LIMIT_STATE,/*专营店限制状态*/
              @DLR_LIMIT_DESC,/*专营店限制说明*/
              @FI_STATE,/*专营店财务状态*/
              @DLR_QUALITY_STATE,/*专营店质量状态 专营店财务状态*/
              @REMARK,/*专营店_备注*/
              @LONG_STORE_LIMIT,/*主机厂长库存限制*/
              to_date(@DLR_CHECK_DATE,'yyyy-mm-dd HH24:MI:SS'),/*DLR选择时间*/
              @CAR_COST_LIMIT,/*车辆成本限制*/
              @LIMIT_EASON_REMARK,/*限制原因备注*/
              @OCF_FLAG,/*OCF标识*/
              @ACT_FLAG,/*ACT标记*/
              @HOUSE_DLR_ID,/*仓库专营店ID*/
              @AREA_ID,/*地区ID*/
              @DISSIGN,/*车籍固化状态*/
              @ETPT_CAR,/**/
              @SALE_CHANNELS /*销售渠道1本店展厅2、3 直营二级网点*/
              )";
            // The trailing names tell SqlQueryParser.Update which dictionary keys feed the
            // statement's @ parameters. They match the @ names in the VALUES list one for one and
            // in the same order, and they leave out the four database-filled columns. Adding a
            // bound column therefore means editing three places: the column list, the VALUES list
            // and this name list. The caller's transaction is passed straight through, so the
            // insert becomes part of the caller's pending work rather than a separate commit.
            int rowAffected = SqlQueryParser.Update(sql, dicParam, tran, "VIN", "PDI_LIMIT"
                                                                           , "DISCARD_TYPE", "DISCARD_DATE", "DISCARD_SET"
                                                                           , "DISCARD_DESC", "OVER_STORE_LIMIT"
                                                                           , "LOGISTICS_LIMIT", "SHIFT_OUT_STOCK_LIMIT"
                                                                           , "LEASE_LIMIT", "DLR_CODE", "CREATOR"
                                                                           , "MODIFIER", "IS_ENABLE", "SDP_USER_ID"
                                                                           , "SDP_ORG_ID"
                                                                           , "CAR_ID"
                                                                           , "DLR_ID", "CAR_STOCK_HOUSE_ID"
                                                                           , "CAR_STOCK_AREA_ID", "CAR_STOCK_PLACE_ID"
                                                                           , "MOVE_STATE", "PRE_MOVE_STATE"
                                                                           , "OFFLINE_PER_DATE", "VLS_OFFLINE_DATE"
                                                                           , "DFDLC_FLAG", "DF_MOVE_FLAG"
                                                                           , "HOST_QUALITY_STATE", "HOST_LIMIT_STATE"
                                                                           , "HOST_LIMITR_EASON_ID", "IF_ONLINE"
                                                                           , "FIRST_PRE_INSTOCK_DATE", "LAST_PRE_INSTOCK_DATE"
                                                                           , "ASSING_CODE", "ASSIGN_DATE", "ASSING_PERSON"
                                                                           , "ASSIGN_FLAG", "ASSIGN_PRO_FLAG"
                                                                           , "OUT_COMFIRM_DATE", "FIRST_IN_HOSTSTOCK_DATE"
                                                                           , "LAST_IN_HOSTSTOCK_DATE"
                                                                           , "FIRST_OUT_HOSTSTOCK_DATE"
                                                                           , "LAST_OUT_HOSTSTOCK_DATE"
                                                                           , "FIRST_IN_DLRSTOCK_DATE"
                                                                           , "LAST_IN_DLRSTOCK_DATE"
                                                                           , "FIRST_OUT_DLRSTOCK_DATE"
                                                                           , "LAST_OUT_DLRSTOCK_DATE", "ASSIGN_STATE"
                                                                           , "ASSIGN_ORDER_CODE", "IS_SPECITAL_PRICE"
                                                                           , "SPECITAL_PRICE", "WITH_TAX_COST", "TAX_RATE"
                                                                           , "NO_TAX_COST", "DLR_LIMIT_STATE"
                                                                           , "DLR_LIMIT_DESC", "FI_STATE"
                                                                           , "DLR_QUALITY_STATE", "REMARK"
                                                                           , "LONG_STORE_LIMIT", "DLR_CHECK_DATE"
                                                                           , "CAR_COST_LIMIT", "LIMIT_EASON_REMARK"
                                                                           , "OCF_FLAG", "ACT_FLAG", "HOUSE_DLR_ID"
                                                                           , "AREA_ID", "DISSIGN"
                                                                           , "ETPT_CAR"
                                                                           , "SALE_CHANNELS");
            // A single-row INSERT ... VALUES affects exactly one row when it succeeds, so a count
            // of zero or less is read as the row not having been written.
            if (rowAffected <= 0)
            {
                // The exception carries no message and does not roll anything back; the caller
                // that owns tran decides what happens to the rest of its work.
                throw new ConcurrencyException();
            }
            // When the check above passes, this count is the single inserted row. Callers get no
            // key back, so finding the new row later means querying by VIN or CAR_ID.
            return rowAffected;
        }
        #endregion

        #region 根据VIN查询车辆SQL
        /// <summary>
        ///  根据VIN查询车辆SQL
        /// </summary>
        private DataTable QueryStoreCarInfoByVIN(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // VIN is the one required key. A null or empty VIN is rejected before any SQL is
            // built, even when CAR_ID or CAR_STORE_ID is supplied. The parenthesised condition
            // below opens with the VIN fragment and the later fragments start with OR, so the
            // group depends on a VIN being present.
            if (StringHelper.IsNullOrEmpty(dicParam.SafeGet("VIN")))
            {
                // Thrown as DataAccessException rather than ConcurrencyException, so callers can
                // tell bad input apart from a failed insert.
                throw new DataAccessException("车辆VIN不能为空!");
            }
            // The query text and its parameters are assembled step by step on this parser and run
            // once at the end against the same dictionary and transaction.
            SqlQueryParser parser = new SqlQueryParser();
            // The fixed text selects every stored column under alias B, including CAR_STORE_ID and
            // UPDATE_CONTROL_ID. It reads T_MDM_DLR_CAR_STORE, not the T_VE_DLR_CAR_STORE table
            // the insert writes. It ends with WHERE 1=1 AND ( so the keyed fragments can be
            // appended inside an open parenthesis that the call after them closes. The 1=1 gives
            // the AND something to attach to without a special first case.
            parser.Sql(@"SELECT 
                        B.VIN   /*VIN码*/,
                        B.PDI_LIMIT   /*主机厂PDI限制*/,
                        B.DISCARD_TYPE   /*主机厂报废类型*/,
                        B.DISCARD_DATE   /*主机厂报废日期*/,
                        B.DISCARD_SET   /*主机厂报废设置*/,
                        B.DISCARD_DESC   /*主机厂报废原因*/,
                        B.OVER_STORE_LIMIT   /*主机厂超库存限制*/,
                        B.LOGISTICS_LIMIT   /*主机厂物流限制*/,
                        B.SHIFT_OUT_STOCK_LIMIT   /*主机厂转库限制*/,
                        B.LEASE_LIMIT   /*主机厂租借限制*/,
                        B.DLR_CODE   /*专营店编码*/,
                        B.CREATOR   /*创建人*/,
                        B.CREATED_DATE   /*创建时间*/,
                        B.MODIFIER   /*最后更新人员*/,
                        B.LAST_UPDATED_DATE   /*最后更新时间*/,
                        B.IS_ENABLE   /*是否可用*/,
                        B.SDP_USER_ID   /*SDP用户ID*/,
                        B.SDP_ORG_ID   /*SDP组织ID*/,
                        B.UPDATE_CONTROL_ID   /*并发控制字段*/,
                        B.CAR_ID   /*车籍ID  T_VE_DLR_CAR CAR_ID*/,
                        B.CAR_STORE_ID   /*库存车ID*/,
                        B.DLR_ID   /*专营店ID*/,
                        B.CAR_STOCK_HOUSE_ID   /*整车仓库ID*/,
                        B.CAR_STOCK_AREA_ID   /*整车储区ID*/,
                        B.CAR_STOCK_PLACE_ID   /*整车储位ID*/,
                        B.MOVE_STATE   /*流转状态*/,
                        B.PRE_MOVE_STATE   /*前置流转状态*/,
                        B.OFFLINE_PER_DATE   /*下线预定日*/,
                        B.VLS_OFFLINE_DATE   /*流物下线日期 (流物第一次在线变在库时间)*/,
                        B.DFDLC_FLAG   /*华辰车辆采购标识*/,
                        B.DF_MOVE_FLAG   /*华辰流转标识*/,
                        B.HOST_QUALITY_STATE   /*主机厂质量状态*/,
                        B.HOST_LIMIT_STATE   /*主机厂限制状态*/,
                        B.HOST_LIMITR_EASON_ID   /*主机厂限制原因ID*/,
                        B.IF_ONLINE   /*是否在线*/,
                        B.FIRST_PRE_INSTOCK_DATE   /*第一次预计入库日期*/,
                        B.LAST_PRE_INSTOCK_DATE   /*最新预计入库日期*/,
                        B.ASSING_CODE   /*采购分配号*/,
                        B.ASSIGN_DATE   /*采购配车时间*/,
                        B.ASSING_PERSON   /*采购分配人*/,
                        B.ASSIGN_FLAG   /*采购分配标志*/,
                        B.ASSIGN_PRO_FLAG   /*采购分配过程中标志*/,
                        B.OUT_COMFIRM_DATE   /*主机厂出货确认时间*/,
                        B.FIRST_IN_HOSTSTOCK_DATE   /*主机店第一次入库日期*/,
                        B.LAST_IN_HOSTSTOCK_DATE   /*主机店最一次入库日期*/,
                        B.FIRST_OUT_HOSTSTOCK_DATE   /*主机店第一次出库日期*/,
                        B.LAST_OUT_HOSTSTOCK_DATE   /*主机店最一次出库日期*/,
                        B.FIRST_IN_DLRSTOCK_DATE   /*专营店第一次入库日期*/,
                        B.LAST_IN_DLRSTOCK_DATE   /*专营店最一次入库日期*/,
                        B.FIRST_OUT_DLRSTOCK_DATE   /*专营店第一次出库日期*/,
                        B.LAST_OUT_DLRSTOCK_DATE   /*专营店最一次出库日期*/,
                        B.ASSIGN_STATE   /*专营店销售配车状态*/,
                        B.ASSIGN_ORDER_CODE   /*专营店销售配车关联单号*/,
                        B.IS_SPECITAL_PRICE   /*专营店是否特价车*/,
                        B.SPECITAL_PRICE   /*专营店销售特价*/,
                        B.WITH_TAX_COST   /*专营店含税成本价*/,
                        B.TAX_RATE   /*专营店税率*/,
                        B.NO_TAX_COST   /*专营店不含税成本价*/,
                        B.DLR_LIMIT_STATE   /*专营店限制状态*/,
                        B.DLR_LIMIT_DESC   /*专营店限制说明*/,
                        B.FI_STATE   /*专营店财务状态*/,
                        B.DLR_QUALITY_STATE   /*专营店质量状态 专营店财务状态*/,
                        B.REMARK   /*专营店_备注*/,
                        B.LONG_STORE_LIMIT   /*主机厂长库存限制*/,
                        B.DLR_CHECK_DATE   /*DLR选择时间*/,
                        B.CAR_COST_LIMIT   /*车辆成本限制*/,
                        B.LIMIT_EASON_REMARK   /*限制原因备注*/,
                        B.OCF_FLAG   /*OCF标识*/,
                        B.ACT_FLAG   /*ACT标记*/,
                        B.HOUSE_DLR_ID   /*仓库专营店ID*/,
                        B.AREA_ID   /*地区ID*/,
                        B.DISSIGN   /*车籍固化状态*/,
                        B.ETPT_CAR   /**/,
                        B.SALE_CHANNELS   /*销售渠道1本店展厅2、3 直营二级网点*/
                        FROM T_MDM_DLR_CAR_STORE B
                        WHERE 1=1
                        AND (
                        ");
            // The VIN fragment goes first and has no leading OR, because it is the only condition
            // guaranteed by the check above to have a value. Each fragment is tied to its
            // dictionary key and typed as a string.
            parser.Sql("VIN", "B.VIN=@VIN", DbDataType.String);
            // This and the next fragment begin with OR, so they widen the match rather than narrow
            // it. A row is returned when any one of the identifiers matches, not only when all of
            // them do.
            parser.Sql("CAR_ID", "OR B.CAR_ID=@CAR_ID", DbDataType.String);
            // With all three fragments included, the group reads (B.VIN=@VIN OR B.CAR_ID=@CAR_ID
            // OR B.CAR_STORE_ID=@CAR_STORE_ID). For example, a VIN of one car together with the
            // CAR_ID of another returns both cars' rows.
            parser.Sql("CAR_STORE_ID", "OR B.CAR_STORE_ID=@CAR_STORE_ID", DbDataType.String);
            // Closes the parenthesis left open by the fixed text. It has to come after every keyed
            // fragment, or the later conditions would fall outside the group and the AND would no
            // longer cover them.
            parser.Sql(") ");
            // Runs the assembled query with the dictionary's values inside the caller's
            // transaction and returns the raw DataTable. Because the conditions are joined by OR,
            // the table can hold zero, one or several rows, and this method does not choose among
            // them or raise an error when nothing matches.
            return parser.Query(dicParam, tran);
        }
        #endregion

    }
}
