/*
 * Builds and runs a partial UPDATE of one row in T_VE_DLR_CAR_STORE, and offers two lookups that
 * each answer yes or no from a row count. UpdateStoreCarLog turns a string dictionary into a SET
 * list: each key with a non-empty value adds one column and one parameter name, and three
 * storage-location keys can also clear their column. The row is matched by CAR_STORE_ID together
 * with UPDATE_CONTROL_ID, and the statement writes a fresh update_control_id, so a caller holding
 * a stale control id matches no row and gets a ConcurrencyException. IsDLRUseNewSys and
 * IsExistsCustIntent each put one id into literal SQL and report whether any row came back; only
 * the second turns a query failure into false.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DSaleOrder
    {
        /// <summary>
        /// Runs inside the caller's transaction tran and updates only the columns whose keys carry
        /// values, so callers can send just the fields they change. dicParam must also hold
        /// CAR_STORE_ID and the UPDATE_CONTROL_ID the caller last read, because both are always
        /// bound in the WHERE clause. It returns the affected row count, or throws
        /// ConcurrencyException when no row matched.
        /// </summary>
        private int UpdateStoreCarLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbSql = new StringBuilder();
            // Collects the dictionary keys handed to SqlQueryParser.Update in the order their
            // fragments are appended. A column written as a literal NULL or with
            // sysdate/sys_guid() adds no name here.
            List<string> paramterList = new List<string>();

            // last_updated_date is set from the database clock on every call, whatever the
            // dictionary holds. The trailing comma is there because the fixed update_control_id
            // assignment always closes the SET list. With no optional keys at all the statement is
            // still valid: SET last_updated_date=sysdate, update_control_id=sys_guid().
            sbSql.Append("UPDATE T_VE_DLR_CAR_STORE SET last_updated_date=sysdate, ");
            // Every optional block follows one pattern: a value that StringHelper.IsNullOrEmpty
            // rejects leaves the column out of the SET list, so the stored value is kept and
            // cannot be blanked through this path. For example, {"PDI_LIMIT":"1"} appends
            // "PDI_LIMIT = @PDI_LIMIT," and adds "PDI_LIMIT" to paramterList.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("PDI_LIMIT")))
            {
                sbSql.Append(@"              PDI_LIMIT = @PDI_LIMIT/*主机厂PDI限制*/,");
                paramterList.Add("PDI_LIMIT");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DISCARD_TYPE")))
            {
                sbSql.Append(@"              DISCARD_TYPE = @DISCARD_TYPE/*主机厂报废类型*/,");
                paramterList.Add("DISCARD_TYPE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DISCARD_DATE")))
            {
                sbSql.Append(@"              DISCARD_DATE = @DISCARD_DATE/*主机厂报废日期*/,");
                paramterList.Add("DISCARD_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DISCARD_SET")))
            {
                sbSql.Append(@"              DISCARD_SET = @DISCARD_SET/*主机厂报废设置*/,");
                paramterList.Add("DISCARD_SET");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DISCARD_DESC")))
            {
                sbSql.Append(@"              DISCARD_DESC = @DISCARD_DESC/*主机厂报废原因*/,");
                paramterList.Add("DISCARD_DESC");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("OVER_STORE_LIMIT")))
            {
                sbSql.Append(@"              OVER_STORE_LIMIT = @OVER_STORE_LIMIT/*主机厂超库存限制*/,");
                paramterList.Add("OVER_STORE_LIMIT");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LOGISTICS_LIMIT")))
            {
                sbSql.Append(@"              LOGISTICS_LIMIT = @LOGISTICS_LIMIT/*主机厂物流限制*/,");
                paramterList.Add("LOGISTICS_LIMIT");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("SHIFT_OUT_STOCK_LIMIT")))
            {
                sbSql.Append(@"              SHIFT_OUT_STOCK_LIMIT = @SHIFT_OUT_STOCK_LIMIT/*主机厂转库限制*/,");
                paramterList.Add("SHIFT_OUT_STOCK_LIMIT");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LEASE_LIMIT")))
            {
                sbSql.Append(@"              LEASE_LIMIT = @LEASE_LIMIT/*主机厂租借限制*/,");
                paramterList.Add("LEASE_LIMIT");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_CODE")))
            {
                sbSql.Append(@"              DLR_CODE = @DLR_CODE/*专营店编码*/,");
                paramterList.Add("DLR_CODE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("MODIFIER")))
            {
                sbSql.Append(@"              MODIFIER = @MODIFIER/*最后更新人员*/,");
                paramterList.Add("MODIFIER");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("IS_ENABLE")))
            {
                sbSql.Append(@"              IS_ENABLE = @IS_ENABLE/*是否可用*/,");
                paramterList.Add("IS_ENABLE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_ID")))
            {
                sbSql.Append(@"              CAR_ID = @CAR_ID/*车籍ID  T_VE_DLR_CAR CAR_ID*/,");
                paramterList.Add("CAR_ID");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_ID")))
            {
                sbSql.Append(@"              DLR_ID = @DLR_ID/*专营店ID*/,");
                paramterList.Add("DLR_ID");
            }
            // The three storage-location columns have three outcomes. A non-empty value binds the
            // parameter, a key present with exactly string.Empty clears the column, and an absent
            // key leaves it alone.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_STOCK_HOUSE_ID")))
            {
                sbSql.Append(@"              CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID/*整车仓库ID*/,");
                paramterList.Add("CAR_STOCK_HOUSE_ID");
            }
            else if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"] == string.Empty)
            {
                // Writes a literal NULL and adds no parameter name. For example,
                // {"CAR_STOCK_HOUSE_ID":""} appends "CAR_STOCK_HOUSE_ID =NULL,". A key whose value
                // is null fails the == string.Empty test, so it changes nothing.
                sbSql.Append(@"              CAR_STOCK_HOUSE_ID =NULL/*整车仓库ID*/,");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_STOCK_AREA_ID")))
            {
                sbSql.Append(@"              CAR_STOCK_AREA_ID = @CAR_STOCK_AREA_ID/*整车储区ID*/,");
                paramterList.Add("CAR_STOCK_AREA_ID");
            }
            else if (dicParam.ContainsKey("CAR_STOCK_AREA_ID") && dicParam["CAR_STOCK_AREA_ID"] == string.Empty)
            {
                // Same clearing rule as the warehouse column: an empty string for
                // CAR_STOCK_AREA_ID sets the area to NULL, and nothing is bound.
                sbSql.Append(@"              CAR_STOCK_AREA_ID =NULL/*整车仓库ID*/,");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_STOCK_PLACE_ID")))
            {
                sbSql.Append(@"              CAR_STOCK_PLACE_ID = @CAR_STOCK_PLACE_ID/*整车储位ID*/,");
                paramterList.Add("CAR_STOCK_PLACE_ID");
            }
            else if (dicParam.ContainsKey("CAR_STOCK_PLACE_ID") && dicParam["CAR_STOCK_PLACE_ID"] == string.Empty)
            {
                // Same clearing rule for CAR_STOCK_PLACE_ID. Clearing one location level does not
                // clear the others; each of the three keys must be sent on its own.
                sbSql.Append(@"              CAR_STOCK_PLACE_ID =NULL/*整车仓库ID*/,");
            }
            // MOVE_STATE and PRE_MOVE_STATE are written independently. No ordering or consistency
            // between them is enforced here, so callers must send both when both change.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("MOVE_STATE")))
            {
                sbSql.Append(@"              MOVE_STATE = @MOVE_STATE/*流转状态*/,");
                paramterList.Add("MOVE_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("PRE_MOVE_STATE")))
            {
                sbSql.Append(@"              PRE_MOVE_STATE = @PRE_MOVE_STATE/*前置流转状态*/,");
                paramterList.Add("PRE_MOVE_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("OFFLINE_PER_DATE")))
            {
                // Date columns are converted in SQL with TO_DATE, so the value must be a string
                // with year, month and day separated by hyphens, followed by a 24-hour time with
                // seconds. A string in any other shape makes the database reject the statement.
                sbSql.Append(@"              OFFLINE_PER_DATE = TO_DATE( @OFFLINE_PER_DATE,'yyyy-mm-dd HH24:MI:SS')/*下线预定日*/,");
                paramterList.Add("OFFLINE_PER_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("VLS_OFFLINE_DATE")))
            {
                sbSql.Append(@"              VLS_OFFLINE_DATE = TO_DATE(@VLS_OFFLINE_DATE,'yyyy-mm-dd HH24:MI:SS')/*流物下线日期 (流物第一次在线变在库时间)*/,");
                paramterList.Add("VLS_OFFLINE_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DFDLC_FLAG")))
            {
                sbSql.Append(@"              DFDLC_FLAG = @DFDLC_FLAG/*星河车辆采购标识*/,");
                paramterList.Add("DFDLC_FLAG");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DF_MOVE_FLAG")))
            {
                sbSql.Append(@"              DF_MOVE_FLAG = @DF_MOVE_FLAG/*星河流转标识*/,");
                paramterList.Add("DF_MOVE_FLAG");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("HOST_QUALITY_STATE")))
            {
                sbSql.Append(@"              HOST_QUALITY_STATE = @HOST_QUALITY_STATE/*主机厂质量状态*/,");
                paramterList.Add("HOST_QUALITY_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("HOST_LIMIT_STATE")))
            {
                sbSql.Append(@"              HOST_LIMIT_STATE = @HOST_LIMIT_STATE/*主机厂限制状态*/,");
                paramterList.Add("HOST_LIMIT_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("HOST_LIMITR_EASON_ID")))
            {
                sbSql.Append(@"              HOST_LIMITR_EASON_ID = @HOST_LIMITR_EASON_ID/*主机厂限制原因ID*/,");
                paramterList.Add("HOST_LIMITR_EASON_ID");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("if_ONLINE")))
            {
                sbSql.Append(@"              IF_ONLINE = @IF_ONLINE/*是否在线*/,");
                paramterList.Add("if_ONLINE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("FIRST_PRE_PRE_INSTOCK_DATE")))
            {
                sbSql.Append(@"              FIRST_PRE_INSTOCK_DATE =TO_DATE( @FIRST_PRE_INSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*第一次预计入库日期*/,");
                paramterList.Add("FIRST_PRE_PRE_INSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LAST_PRE_PRE_INSTOCK_DATE")))
            {
                sbSql.Append(@"              LAST_PRE_INSTOCK_DATE = TO_DATE(@LAST_PRE_INSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*最新预计入库日期*/,");
                paramterList.Add("LAST_PRE_PRE_INSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ASSING_CODE")))
            {
                sbSql.Append(@"              ASSING_CODE = @ASSING_CODE/*采购分配号*/,");
                paramterList.Add("ASSING_CODE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ASSIGN_DATE")))
            {
                sbSql.Append(@"              ASSIGN_DATE = TO_DATE(@ASSIGN_DATE,'yyyy-mm-dd HH24:MI:SS')/*采购配车时间*/,");
                paramterList.Add("ASSIGN_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ASSING_PERSON")))
            {
                sbSql.Append(@"              ASSING_PERSON = @ASSING_PERSON/*采购分配人*/,");
                paramterList.Add("ASSING_PERSON");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ASSIGN_FLAG")))
            {
                sbSql.Append(@"              ASSIGN_FLAG = @ASSIGN_FLAG/*采购分配标志*/,");
                paramterList.Add("ASSIGN_FLAG");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ASSIGN_PRO_FLAG")))
            {
                sbSql.Append(@"              ASSIGN_PRO_FLAG = @ASSIGN_PRO_FLAG/*采购分配过程中标志*/,");
                paramterList.Add("ASSIGN_PRO_FLAG");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("OUT_COMFIRM_DATE")))
            {
                sbSql.Append(@"              OUT_COMFIRM_DATE = TO_DATE(@OUT_COMFIRM_DATE,'yyyy-mm-dd HH24:MI:SS')/*主机厂出货确认时间*/,");
                paramterList.Add("OUT_COMFIRM_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("FIRST_IN_IN_HOSTSTOCK_DATE")))
            {
                sbSql.Append(@"              FIRST_IN_HOSTSTOCK_DATE = TO_DATE(@FIRST_IN_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*主机店第一次入库日期*/,");
                paramterList.Add("FIRST_IN_IN_HOSTSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LAST_IN_IN_HOSTSTOCK_DATE")))
            {
                sbSql.Append(@"              LAST_IN_HOSTSTOCK_DATE = TO_DATE(@LAST_IN_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*主机店最一次入库日期*/,");
                paramterList.Add("LAST_IN_IN_HOSTSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("FIRST_OUT_OUT_HOSTSTOCK_DATE")))
            {
                sbSql.Append(@"              FIRST_OUT_HOSTSTOCK_DATE = TO_DATE(@FIRST_OUT_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*主机店第一次出库日期*/,");
                paramterList.Add("FIRST_OUT_OUT_HOSTSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LAST_OUT_OUT_HOSTSTOCK_DATE")))
            {
                sbSql.Append(@"              LAST_OUT_HOSTSTOCK_DATE = TO_DATE(@LAST_OUT_HOSTSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*主机店最一次出库日期*/,");
                paramterList.Add("LAST_OUT_OUT_HOSTSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("FIRST_IN_IN_DLRSTOCK_DATE")))
            {
                sbSql.Append(@"              FIRST_IN_DLRSTOCK_DATE = TO_DATE(@FIRST_IN_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*专营店第一次入库日期*/,");
                paramterList.Add("FIRST_IN_IN_DLRSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LAST_IN_IN_DLRSTOCK_DATE")))
            {
                sbSql.Append(@"              LAST_IN_DLRSTOCK_DATE = TO_DATE(@LAST_IN_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*专营店最一次入库日期*/,");
                paramterList.Add("LAST_IN_IN_DLRSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("FIRST_OUT_OUT_DLRSTOCK_DATE")))
            {
                sbSql.Append(@"              FIRST_OUT_DLRSTOCK_DATE = TO_DATE(@FIRST_OUT_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*专营店第一次出库日期*/,");
                paramterList.Add("FIRST_OUT_OUT_DLRSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LAST_OUT_OUT_DLRSTOCK_DATE")))
            {
                sbSql.Append(@"              LAST_OUT_DLRSTOCK_DATE = TO_DATE(@LAST_OUT_DLRSTOCK_DATE,'yyyy-mm-dd HH24:MI:SS')/*专营店最一次出库日期*/,");
                paramterList.Add("LAST_OUT_OUT_DLRSTOCK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ASSIGN_STATE")))
            {
                sbSql.Append(@"              ASSIGN_STATE = @ASSIGN_STATE/*专营店销售配车状态*/,");
                paramterList.Add("ASSIGN_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ASSIGN_ORDER_CODE")))
            {
                sbSql.Append(@"              ASSIGN_ORDER_CODE = @ASSIGN_ORDER_CODE/*专营店销售配车关联单号*/,");
                paramterList.Add("ASSIGN_ORDER_CODE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("IS_SPECITAL_PRICE")))
            {
                sbSql.Append(@"              IS_SPECITAL_PRICE = @IS_SPECITAL_PRICE/*专营店是否特价车*/,");
                paramterList.Add("IS_SPECITAL_PRICE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("SPECITAL_PRICE")))
            {
                sbSql.Append(@"              SPECITAL_PRICE = @SPECITAL_PRICE/*专营店销售特价*/,");
                paramterList.Add("SPECITAL_PRICE");
            }
            // WITH_TAX_COST, TAX_RATE and NO_TAX_COST are each stored exactly as given. Nothing
            // here derives one from the others, so the caller is responsible for keeping them
            // consistent.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("WITH_TAX_COST")))
            {
                sbSql.Append(@"              WITH_TAX_COST = @WITH_TAX_COST/*专营店含税成本价*/,");
                paramterList.Add("WITH_TAX_COST");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("TAX_RATE")))
            {
                sbSql.Append(@"              TAX_RATE = @TAX_RATE/*专营店税率*/,");
                paramterList.Add("TAX_RATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("NO_TAX_COST")))
            {
                sbSql.Append(@"              NO_TAX_COST = @NO_TAX_COST/*专营店不含税成本价*/,");
                paramterList.Add("NO_TAX_COST");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_LIMIT_STATE")))
            {
                sbSql.Append(@"              DLR_LIMIT_STATE = @DLR_LIMIT_STATE/*专营店限制状态*/,");
                paramterList.Add("DLR_LIMIT_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_LIMIT_DESC")))
            {
                sbSql.Append(@"              DLR_LIMIT_DESC = @DLR_LIMIT_DESC/*专营店限制说明*/,");
                paramterList.Add("DLR_LIMIT_DESC");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("FI_STATE")))
            {
                sbSql.Append(@"              FI_STATE = @FI_STATE/*专营店财务状态*/,");
                paramterList.Add("FI_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_QUALITY_STATE")))
            {
                sbSql.Append(@"              DLR_QUALITY_STATE = @DLR_QUALITY_STATE/*专营店质量状态 专营店财务状态*/,");
                paramterList.Add("DLR_QUALITY_STATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("REMARK")))
            {
                sbSql.Append(@"              REMARK = @REMARK/*专营店_备注*/,");
                paramterList.Add("REMARK");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LONG_STORE_LIMIT")))
            {
                sbSql.Append(@"              LONG_STORE_LIMIT = @LONG_STORE_LIMIT/*主机厂长库存限制*/,");
                paramterList.Add("LONG_STORE_LIMIT");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_CHECK_DATE")))
            {
                // This date uses slashes in its TO_DATE mask, unlike the hyphenated mask used by
                // the other date columns, so its input string must follow that pattern.
                sbSql.Append(@"              DLR_CHECK_DATE = to_date(@DLR_CHECK_DATE,'yyyy/mm/dd hh24:mi:ss')/*DLR选择时间*/,");
                paramterList.Add("DLR_CHECK_DATE");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_COST_LIMIT")))
            {
                sbSql.Append(@"              CAR_COST_LIMIT = @CAR_COST_LIMIT/*车辆成本限制*/,");
                paramterList.Add("CAR_COST_LIMIT");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("LIMIT_EASON_REMARK")))
            {
                sbSql.Append(@"              LIMIT_EASON_REMARK = @LIMIT_EASON_REMARK/*限制原因备注*/,");
                paramterList.Add("LIMIT_EASON_REMARK");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("OCF_FLAG")))
            {
                sbSql.Append(@"              OCF_FLAG = @OCF_FLAG/*OCF标识*/,");
                paramterList.Add("OCF_FLAG");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ACT_FLAG")))
            {
                sbSql.Append(@"              ACT_FLAG = @ACT_FLAG/*ACT标记*/,");
                paramterList.Add("ACT_FLAG");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("HOUSE_DLR_ID")))
            {
                sbSql.Append(@"              HOUSE_DLR_ID = @HOUSE_DLR_ID/*仓库专营店ID*/,");
                paramterList.Add("HOUSE_DLR_ID");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("AREA_ID")))
            {
                sbSql.Append(@"              AREA_ID = @AREA_ID/*地区ID*/,");
                paramterList.Add("AREA_ID");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DISSIGN")))
            {
                sbSql.Append(@"              DISSIGN = @DISSIGN/*车籍固化状态*/,");
                paramterList.Add("DISSIGN");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("ETPT_CAR")))
            {
                sbSql.Append(@"              ETPT_CAR = @ETPT_CAR/**/,");
                paramterList.Add("ETPT_CAR");
            }
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("SALE_CHANNELS")))
            {
                // This is the last optional column. Anything appended after it must still end with
                // a comma, because the fixed update_control_id assignment follows.
                sbSql.Append(@"              SALE_CHANNELS = @SALE_CHANNELS/*销售渠道1本店展厅2、3 直营二级网点*/,");
                paramterList.Add("SALE_CHANNELS");
            }

            // Must stay the final SET item, since it carries no trailing comma. The new sys_guid()
            // value changes the row's control id on every successful update, which is what
            // invalidates any other copy of the old id.
            sbSql.Append("update_control_id=sys_guid() ");
            // 1=1 is always true and lets the following conditions all start with AND.
            sbSql.Append(" where 1=1 ");
            // Matching on UPDATE_CONTROL_ID as well as the key gives optimistic concurrency. The
            // row is updated only if no one has changed it since the caller read its control id.
            sbSql.Append("AND CAR_STORE_ID = @CAR_STORE_ID/*库存车ID*/\r\n              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            // Both WHERE parameters are always added, even when no optional column was set, so
            // these two keys must be present in dicParam on every call.
            paramterList.Add("CAR_STORE_ID");
            paramterList.Add("UPDATE_CONTROL_ID");

            // The SQL text, the full dictionary, the transaction and the ordered parameter names
            // go to SqlQueryParser.Update, which returns the number of rows changed.
            int iCount = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, paramterList.ToArray());
            // Zero rows means either the id does not exist or the control id is stale. For
            // example, if two callers read control id A and the first commits, the row now holds a
            // new GUID, so the second caller's WHERE on A matches nothing and it gets
            // ConcurrencyException. The exception leaves tran with the caller.
            if (iCount <= 0)
            {
                // 抛出并发异常
                throw new ConcurrencyException();
            }
            // Reaching this line means at least one row was updated.
            return iCount;
        }


        /// <summary>
        /// Returns true when t_mdm_org_dlr has at least one row with this dlr_id and online_flag
        /// '2'. Any exception from the query reaches the caller, unlike IsExistsCustIntent below.
        /// </summary>
        public bool IsDLRUseNewSys(string dlr_id)
        {
            SqlQueryParser spUse = new SqlQueryParser();
            // The id is concatenated into the SQL rather than bound. Single quotes are doubled so
            // that a quote in the id stays inside the literal. A null id is treated as an empty
            // string.
            spUse.Sql("select dlr_id from t_mdm_org_dlr where online_flag='2' and dlr_id='" + (dlr_id ?? string.Empty).Replace("'", "''") + "'");
            // An empty dictionary is passed because the id is already inside the SQL text and
            // nothing is bound.
            DataTable dtUse = spUse.Query(new Dictionary<string, string>(), null);
            // A null table and an empty table are both treated as "not found".
            if (dtUse == null || dtUse.Rows.Count == 0)
            {
                return false;
            }
            else
            {
                return true;

            }
        }


        /// <summary>
        /// 判断客户意向是否存在
        /// </summary>
        /// <param name="sDlrCustNo"></param>
        /// <returns></returns>
        public bool IsExistsCustIntent(string sDlrCustNo)
        {
            // The catch covers both building and running the query, so any failure reads as "no
            // intent", the same as a missing customer.
            try
            {
                SqlQueryParser qp = new SqlQueryParser();
                // The customer number is written into the SQL literal with single quotes doubled,
                // so a quote in it stays part of the string. A null number is searched as an empty
                // string. The selected columns are never read; only the row count matters.
                qp.Sql("select t.intent_cust_no,t.update_control_id from t_mdm_dlr_cust_intent t where t.dlr_cust_no = '" + (sDlrCustNo ?? string.Empty).Replace("'", "''") + "'");
                DataTable dt = qp.Query(new Dictionary<string, string>(), null);

                // True when at least one intent row exists for the customer number; several rows
                // give the same answer as one.
                return dt != null && dt.Rows.Count > 0;
            }
            catch
            {
                // Every exception type ends up here, so callers cannot tell a query failure apart
                // from a customer with no intent.
                return false;
            }
        }
    }
}
