/*
 * Builds and runs a vehicle stock query for one or more stock-type codes, returning either one row
 * per car or car counts grouped by warehouse, model and colour. InitStockCarDetailInfoPageByCopy
 * first checks three required selectors and picks a base SELECT by ORG_TYPE. It then builds one
 * shared string of optional filter clauses and, for each comma-separated stock-type code, joins a
 * base query, a type-specific condition fragment, an in-stock or online filter and the shared
 * filters, combining the arms with UNION. Filter values are never pasted into the SQL: each goes
 * into a bind dictionary under the name of its @ placeholder, and BuildInParams expands comma
 * lists into numbered placeholders. The finished SQL and bind dictionary go to DBVairable, unpaged
 * when IS_ALL is "1" and paged otherwise.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 整车主机库存
    /// </summary>
    public partial class DHostCar
    {
        /// <summary>
        /// 参考车型库存明细信息 复制
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitStockCarDetailInfoPageByCopy(IDictionary<string, object> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Collects the bind values for the query, keyed by placeholder name without the @, for
            // example "HOST" for @HOST. Despite its name it is the parameter set handed to
            // DBVairable, not the data returned to the caller. Keys are added only as each
            // optional filter is switched on, while HOST is added unconditionally at the end, so a
            // placeholder used by a clause gets its value only if that clause's own branch ran.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            //库存类型
            string strStockType = string.Empty;
            //显示方式
            string strShowType = string.Empty;
            //合并方式
            string strTotalType = string.Empty;

            //库存类型
            if (!dicParam.ContainsKey("STOCK_TYPE") || string.IsNullOrEmpty(dicParam["STOCK_TYPE"].ToString()))
            {
                // A missing key or an empty string stops the method before any SQL is built. A key
                // that is present but holds null fails differently: ToString throws
                // NullReferenceException before IsNullOrEmpty is reached.
                throw new Exception("请选择库存类型！");
            }
            else
            {
                // Kept as the raw comma list; it is split into strStockTypeArray below, and each
                // entry later becomes one UNION arm.
                strStockType = dicParam["STOCK_TYPE"].ToString();
            }

            //显示方式
            if (!dicParam.ContainsKey("SHOW_TYPE") || string.IsNullOrEmpty(dicParam["SHOW_TYPE"].ToString()))
            {
                // SHOW_TYPE is held to the same rule as STOCK_TYPE: it must be present with a
                // non-empty value, or an exception with a message is thrown.
                throw new Exception("请选择显示方式！");
            }
            else
            {
                strShowType = dicParam["SHOW_TYPE"].ToString();
            }

            //合并方式
            if (!dicParam.ContainsKey("TOTAL_TYPE") || string.IsNullOrEmpty(dicParam["TOTAL_TYPE"].ToString()))
            {
                throw new Exception("请选择显示方式！");
            }
            else
            {
                // Only the exact text "0" later selects the grouped count output; any other
                // non-empty value leaves the per-car union unwrapped.
                strTotalType = dicParam["TOTAL_TYPE"].ToString();
            }

            // Holds the SQL for the stock-type code being handled in the loop; the matching case
            // overwrites it before it is added to strSqlUnion.
            string strSql = string.Empty;
            // Accumulates the parenthesized per-type queries joined by UNION. This string,
            // possibly wrapped by the grouping query, is what gets executed.
            string strSqlUnion = string.Empty;
            // RemoveEmptyEntries drops blanks from doubled or trailing commas, so "2,,5," gives
            // "2" and "5". Entries are not trimmed, so "2, 5" gives " 5", which matches no case
            // label in the switch below.
            string[] strStockTypeArray = strStockType.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Base SELECT shared by most stock types. The dealer and non-dealer variants select
            // the same columns in the same order, as do strUnionSql, strUnionSql1 and
            // strUnionSql2, because all of them are combined with UNION and must match position by
            // position in count and type; a column added to one must be added to all.
            string strBaseSql = string.Empty;

            // ORG_TYPE "2" picks the dealer variant, which also joins the model-colour combination
            // table CC, so only enabled combinations with supply status SP or TP (NULL counted as
            // SP) are returned. Any other value, or no ORG_TYPE key at all, uses the plain variant
            // below.
            if (dicParam.ContainsKey("ORG_TYPE") && dicParam["ORG_TYPE"].ToString() == "2")//经销商组织类型
            {
                // Tables are listed comma-separated and every join condition lives in the WHERE
                // clause, so this string stops right after the FROM list; that leaves room to
                // append the optional table F before the WHERE text. Flag columns are returned
                // twice, raw and as display text through DECODE, where only '1' maps to the first
                // text and anything else, NULL included, maps to the second. Quality state is
                // shown as the NG text only for 'B'; NULL is first turned into 'A' and so displays
                // as normal.
                strBaseSql = @"SELECT M.CAR_ID /*车籍ID*/,
                                           M.VIN /*VIN*/,
                                           M.CAR_BRAND_CODE /*品牌编码*/,
                                           B.CAR_BRAND_CN /*品牌名称*/,
                                           M.ETPT_CAR, /*ETPT车*/
                                           DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                           M.TRAN_TYPE, /*变速箱类型*/
                                           M.PRDDUCE_ADDR, /*产地*/
                                           M.ENGINE_NO, /*发动机号*/
                                           M.QUALIFIED_CERT_NO, /*合格证号*/
                                           M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                                           M.OFFLINE_DATE, /*下线日期*/
                                           M.CAR_KEY_NO, /*钥匙号*/
                                           M.FACTORY_CODE, /*制造工厂*/
                                           M.CAR_LICENSE_NO, /*车牌号(全)*/
                                           B.CAR_SERIES_ID /*车系ID*/,
                                           B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                           B.CAR_SERIES_CODE /*车系编码*/,
                                           B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                           B.BASE_SERIES_ID /*基准车系ID*/,
                                           B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                           B.BASE_SERIES_CODE /*基准车系编码*/,
                                           B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                           M.CAR_COLOR_ID /*车身颜色ID*/,
                                           D.CAR_COLOR_CODE /*车身颜色编码*/,
                                           D.CAR_COLOR_NAME /*车身颜色名称*/,
                                           D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                           M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                           E.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                           E.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                           E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                           M.CAR_CONFIG_ID /*车型配置ID*/,
                                           B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                           B.SMALL_CAR_TYPE_CODE /*车型*/,
                                           nvl(B.SMALL_CAR_TYPE_CN ,' ')SMALL_CAR_TYPE_CN,
                                           A.CAR_STOCK_HOUSE_ID /*库存ID*/,
                                           C.CAR_HOUSE_NAME /*库存名称 */,
                                           A.PDI_LIMIT, /*主机厂PDI限制*/
                                           DECODE(A.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                                           A.DISCARD_TYPE, /*主机厂报废类型*/
                                           F_DB_GETLOOKVALUE('VE0211', A.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                                           A.DISCARD_DATE, /*主机厂报废日期*/
                                           A.DISCARD_SET, /*主机厂报废设置*/
                                           DECODE(A.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                                           A.DISCARD_DESC, /*主机厂报废原因*/
                                           A.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                                           DECODE(A.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                                           A.LOGISTICS_LIMIT, /*主机厂物流限制*/
                                           DECODE(A.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                                           A.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                                           DECODE(A.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                                           A.LEASE_LIMIT, /*主机厂租借限制*/
                                           DECODE(A.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                                           A.DLR_CODE, /*专营店编码*/
                                           A.UPDATE_CONTROL_ID, /*并发控制字段*/
                                           A.CAR_STORE_ID, /*库存车ID*/
                                           A.DLR_ID, /*专营店ID*/
                                           A.CAR_STOCK_AREA_ID, /*整车储区ID*/
                                           A.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                                           A.MOVE_STATE, /*流转状态*/
                                           F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                                           A.PRE_MOVE_STATE, /*前置流转状态*/
                                           A.OFFLINE_PER_DATE, /*下线预定日*/
                                           A.VLS_OFFLINE_DATE, /*流物下线日期(流物第一次在线变在库时间)*/
                                           A.DFDLC_FLAG, /*华远车辆采购标识*/
                                           DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*华远车辆采购标识名*/
                                           A.DF_MOVE_FLAG, /*华远流转标识*/
                                           DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*华远流转标识名*/
                                           A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                           DECODE(NVL(A.HOST_QUALITY_STATE, 'A'),
                                                  'B',
                                                  'NG车辆',
                                                  '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                                           A.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                           F_DB_GETLOOKVALUE('VE0213', A.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                           A.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                           (SELECT LE.LIMITR_EASON
                                              FROM T_VE_DB_LIMITR_EASON LE
                                             WHERE LE.LIMITR_EASON_ID = A.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                                           A.IF_ONLINE, /*库存类型*/
                                           F_DB_GETLOOKVALUE('VE0005', A.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                                           A.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                                           A.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                                           A.ASSING_CODE, /*采购分配号*/
                                           A.ASSIGN_DATE, /*采购配车时间*/
                                           A.ASSING_PERSON, /*采购分配人*/
                                           A.ASSIGN_FLAG, /*采购分配标志*/
                                           DECODE(A.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                                           A.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                                           A.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                                           A.FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
                                           A.LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                                           A.FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                           A.LAST_OUT_HOSTSTOCK_DATE, /*主机店最一次出库日期*/
                                           A.ASSIGN_STATE, /*专营店销售配车状态*/
                                           A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/               
                                           A.REMARK, /*专营店_备注*/
                                           A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                           DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                           C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                           C.ANSWER_CODE, /*ANSWER仓库编码*/
                                           A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                           A.CAR_COST_LIMIT, /*车辆成本限制*/
                                           DECODE(A.CAR_COST_LIMIT,
                                                  '1',
                                                  '车辆成本限制',
                                                  '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                           A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                           
                                           B.SERIES_ORDER_NO,
                                           B.BASE_SERIES_ORDER_NO,
                                           B.SMALL_CAR_TYPE_ORDER_NO,
                                           B.CAR_CONFIG_ORDER_NO,
                                           B.SUPPLY_STATUS
                                      FROM T_MDM_DLR_CAR           M,
                                           T_MDM_DLR_CAR_STORE     A,
                                           V_VE_BASE_CARTYPECONFIG B,
                                           T_VE_DB_CAR_STOCK_HOUSE C, 
                                           T_VE_DB_CAR_STOCK_PRIORITY cs,
                                           T_MDM_CAR_COLOR         D,
                                           T_MDM_CAR_INCOLOR       E,
                                           T_MDM_CAR_TYPE_COLOR    CC";
                // Adds the per-dealer model-configuration table only when a dealer ID is given and
                // DLR_TYPE is exactly "1". This test must stay identical to the one before the F
                // join conditions: if the table were added without its conditions, F would be
                // cross-joined and multiply every row, and if the conditions were added without
                // the table, the SQL would reference an alias missing from FROM.
                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty && dicParam.ContainsKey("DLR_TYPE") && dicParam["DLR_TYPE"].ToString() != string.Empty && dicParam["DLR_TYPE"].ToString() == "1")
                {
                    // Appended directly after the last FROM entry, so the leading comma is what
                    // continues the table list.
                    strBaseSql+=",T_VE_DB_VE_ORG_CAR_CONFIG F";
                }

                // WHERE 1 = 1 lets the rest of the query be built purely by appending fragments
                // that start with AND, with no check on whether a condition came before. All joins
                // are inner joins, so a car appears only if it has a stock record, a
                // configuration, a warehouse, a warehouse-priority row for its brand, body and
                // interior colour rows, and an enabled colour combination.
                strBaseSql+=@"      WHERE 1 = 1
                                       AND M.CAR_ID = A.CAR_ID
                                       AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                       AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                       AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                                       AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID                                       
                                       and c.car_stock_house_id=cs.car_stock_house_id
                                       and cs.car_brand_code=m.car_brand_code
                                       AND CC.CAR_CONFIG_ID=B.CAR_CONFIG_ID
                                       AND CC.CAR_COLOR_ID=D.CAR_COLOR_ID
                                       AND CC.CAR_INCOLOR_ID=E.CAR_INCOLOR_ID
                                       AND CC.IS_ENABLE='1'
                                       AND NVL(CC.SUPPLY_STATUS,'SP') IN ('SP','TP') ";

                // Restricts models to configurations enabled for the given dealer. @DLR_ID gets
                // its value later, when the shared filters add DLR_ID to dicResult under a check
                // that is true whenever this one is.
                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty && dicParam.ContainsKey("DLR_TYPE") && dicParam["DLR_TYPE"].ToString() != string.Empty && dicParam["DLR_TYPE"].ToString() == "1")
                {
                    // The trailing space keeps the next appended fragment's AND apart from
                    // @DLR_ID.
                    strBaseSql += @"AND F.CAR_CONFIG_ID=B.CAR_CONFIG_ID
                                       AND F.IS_ENABLE='1'
                                       and F.DLR_ID=@DLR_ID ";
                }
            }
            else
            {
                // Non-dealer variant: same columns and joins as the dealer variant but without the
                // CC colour-combination and F configuration restrictions, so any model and colour
                // combination in stock is eligible. Its WHERE clause is part of the same string,
                // so no table can be slipped into this FROM list afterwards.
                strBaseSql = @"SELECT M.CAR_ID /*车籍ID*/,
                                           M.VIN /*VIN*/,
                                           M.CAR_BRAND_CODE /*品牌编码*/,
                                           B.CAR_BRAND_CN /*品牌名称*/,
                                           M.ETPT_CAR, /*ETPT车*/
                                           DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                           M.TRAN_TYPE, /*变速箱类型*/
                                           M.PRDDUCE_ADDR, /*产地*/
                                           M.ENGINE_NO, /*发动机号*/
                                           M.QUALIFIED_CERT_NO, /*合格证号*/
                                           M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                                           M.OFFLINE_DATE, /*下线日期*/
                                           M.CAR_KEY_NO, /*钥匙号*/
                                           M.FACTORY_CODE, /*制造工厂*/
                                           M.CAR_LICENSE_NO, /*车牌号(全)*/
                                           B.CAR_SERIES_ID /*车系ID*/,
                                           B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                           B.CAR_SERIES_CODE /*车系编码*/,
                                           B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                           B.BASE_SERIES_ID /*基准车系ID*/,
                                           B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                           B.BASE_SERIES_CODE /*基准车系编码*/,
                                           B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                           M.CAR_COLOR_ID /*车身颜色ID*/,
                                           D.CAR_COLOR_CODE /*车身颜色编码*/,
                                           D.CAR_COLOR_NAME /*车身颜色名称*/,
                                           D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                           M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                           E.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                           E.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                           E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                           M.CAR_CONFIG_ID /*车型配置ID*/,
                                           B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                           B.SMALL_CAR_TYPE_CODE /*车型*/,
                                           nvl(B.SMALL_CAR_TYPE_CN ,' ')SMALL_CAR_TYPE_CN,
                                           A.CAR_STOCK_HOUSE_ID /*库存ID*/,
                                           C.CAR_HOUSE_NAME /*库存名称 */,
                                           A.PDI_LIMIT, /*主机厂PDI限制*/
                                           DECODE(A.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                                           A.DISCARD_TYPE, /*主机厂报废类型*/
                                           F_DB_GETLOOKVALUE('VE0211', A.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                                           A.DISCARD_DATE, /*主机厂报废日期*/
                                           A.DISCARD_SET, /*主机厂报废设置*/
                                           DECODE(A.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                                           A.DISCARD_DESC, /*主机厂报废原因*/
                                           A.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                                           DECODE(A.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                                           A.LOGISTICS_LIMIT, /*主机厂物流限制*/
                                           DECODE(A.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                                           A.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                                           DECODE(A.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                                           A.LEASE_LIMIT, /*主机厂租借限制*/
                                           DECODE(A.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                                           A.DLR_CODE, /*专营店编码*/
                                           A.UPDATE_CONTROL_ID, /*并发控制字段*/
                                           A.CAR_STORE_ID, /*库存车ID*/
                                           A.DLR_ID, /*专营店ID*/
                                           A.CAR_STOCK_AREA_ID, /*整车储区ID*/
                                           A.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                                           A.MOVE_STATE, /*流转状态*/
                                           F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                                           A.PRE_MOVE_STATE, /*前置流转状态*/
                                           A.OFFLINE_PER_DATE, /*下线预定日*/
                                           A.VLS_OFFLINE_DATE, /*流物下线日期(流物第一次在线变在库时间)*/
                                           A.DFDLC_FLAG, /*华远车辆采购标识*/
                                           DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*华远车辆采购标识名*/
                                           A.DF_MOVE_FLAG, /*华远流转标识*/
                                           DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*华远流转标识名*/
                                           A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                           DECODE(NVL(A.HOST_QUALITY_STATE, 'A'),
                                                  'B',
                                                  'NG车辆',
                                                  '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                                           A.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                           F_DB_GETLOOKVALUE('VE0213', A.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                           A.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                           (SELECT LE.LIMITR_EASON
                                              FROM T_VE_DB_LIMITR_EASON LE
                                             WHERE LE.LIMITR_EASON_ID = A.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                                           A.IF_ONLINE, /*库存类型*/
                                           F_DB_GETLOOKVALUE('VE0005', A.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                                           A.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                                           A.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                                           A.ASSING_CODE, /*采购分配号*/
                                           A.ASSIGN_DATE, /*采购配车时间*/
                                           A.ASSING_PERSON, /*采购分配人*/
                                           A.ASSIGN_FLAG, /*采购分配标志*/
                                           DECODE(A.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                                           A.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                                           A.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                                           A.FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
                                           A.LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                                           A.FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                           A.LAST_OUT_HOSTSTOCK_DATE, /*主机店最一次出库日期*/
                                           A.ASSIGN_STATE, /*专营店销售配车状态*/
                                           A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/               
                                           A.REMARK, /*专营店_备注*/
                                           A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                           DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                           C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                           C.ANSWER_CODE, /*ANSWER仓库编码*/
                                           A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                           A.CAR_COST_LIMIT, /*车辆成本限制*/
                                           DECODE(A.CAR_COST_LIMIT,
                                                  '1',
                                                  '车辆成本限制',
                                                  '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                           A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                           
                                           B.SERIES_ORDER_NO,
                                           B.BASE_SERIES_ORDER_NO,
                                           B.SMALL_CAR_TYPE_ORDER_NO,
                                           B.CAR_CONFIG_ORDER_NO,
                                           B.SUPPLY_STATUS
                                      FROM T_MDM_DLR_CAR           M,
                                           T_MDM_DLR_CAR_STORE     A,
                                           V_VE_BASE_CARTYPECONFIG B,
                                           T_VE_DB_CAR_STOCK_HOUSE C, 
                                           T_VE_DB_CAR_STOCK_PRIORITY cs,
                                           T_MDM_CAR_COLOR         D,
                                           T_MDM_CAR_INCOLOR       E
                                             WHERE 1 = 1
                                       AND M.CAR_ID = A.CAR_ID
                                       AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                       AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                       AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                                       AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID                                       
                                       and c.car_stock_house_id=cs.car_stock_house_id
                                       and cs.car_brand_code=m.car_brand_code ";

            }

        

            // Shared optional filters, appended to every arm so a filter applies equally to each
            // selected stock type. These clauses reference only the aliases M, A and cs, which
            // carry the same meaning in every base and union query, and that is why one string
            // fits them all. Each clause registers its own bind value, so any subset can be
            // combined.
            string strSqlBase = string.Empty;
            //经销商ID
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
            {
                // DLR_ID is bound as a single value here rather than expanded through
                // BuildInParams, so the IN list holds exactly one placeholder and the whole text
                // of DLR_ID is compared as one value.
                strSqlBase += @"  and cs.dlr_id  in (@DLR_ID)/*专营店ID*/";
                // Keeps cars whose area is one of the given dealer's areas in the tree of type
                // '1', or whose area is not set; without the IS NULL branch, cars with no area
                // would be dropped. @DLR_ID is used twice in the text but needs only one
                // dictionary entry.
                strSqlBase += @"  and (A.AREA_ID IN (SELECT DOI.AREA_ID
                         FROM V_CYVATRA_DLR_ORG_INFO DOI
                        WHERE DOI.DLR_ID = @DLR_ID AND DOI.TREE_TYPE = '1') OR A.AREA_ID IS NULL) /*传入专营店对应地区*/";
                // Stored as a string. This single entry also supplies F.DLR_ID in the dealer base
                // query, whose condition implies this one.
                dicResult.Add("DLR_ID", dicParam["DLR_ID"].ToString());

            }
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
            {
                // Brand codes may be a comma list. BuildInParams turns "'A','B'" into
                // @CAR_BRAND_CODE_IN_0_,@CAR_BRAND_CODE_IN_1_ and stores A and B in dicResult, so
                // the IN list is made only of bound values.
                strSqlBase += @"  AND M.CAR_BRAND_CODE IN (" + BuildInParams("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString(), dicResult) + @")/*品牌编码*/";
               
            }
            //车型配置
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {
                // Same expansion for configuration IDs. The placeholder prefix is the key name, so
                // the configuration list and the brand list never collide in the shared dictionary
                // even when both have an entry at index 0.
                strSqlBase += @"  AND M.CAR_CONFIG_ID IN (" + BuildInParams("CAR_CONFIG_ID", dicParam["CAR_CONFIG_ID"].ToString(), dicResult) + @")/*车型配置ID*/";


            }
            //车身颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
            {
                // Body colour IDs use the same expansion; a value like "X," yields one placeholder
                // because the empty tail is removed by the split.
                strSqlBase += @"  AND M.CAR_COLOR_ID IN (" + BuildInParams("CAR_COLOR_ID", dicParam["CAR_COLOR_ID"].ToString(), dicResult) + @")/*车身颜色ID*/";

            }
            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
            {
                // Interior colour IDs, expanded the same way, so a single ID becomes a one-element
                // IN list such as @CAR_INCOLOR_ID_IN_0_.
                strSqlBase += @"  AND M.CAR_INCOLOR_ID IN (" + BuildInParams("CAR_INCOLOR_ID", dicParam["CAR_INCOLOR_ID"].ToString(), dicResult) + @")/*内饰颜色ID*/";

            }
            //VIN
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString() != string.Empty)
            {
                //批量
                if (dicParam["VIN"].ToString().IndexOf(',') > 0)
                {
                    // A comma anywhere after the first character switches to an exact-match IN
                    // list. IndexOf returns 0 for a leading comma, which fails the > 0 test, so
                    // ",ABC" is not treated as a list and goes to the LIKE branch with its comma
                    // intact.
                    strSqlBase += @"  AND M.VIN IN (" + BuildInParams("VIN", dicParam["VIN"].ToString(), dicResult) + @")/*VIN*/";
                }
                else
                {
                    // A single VIN is matched with LIKE using the value exactly as supplied, so it
                    // acts as an exact match unless the caller includes % or _ wildcards.
                    strSqlBase += @"  AND M.VIN LIKE @VIN/*VIN*/";
                    // The original object is stored, not its string form as for DLR_ID.
                    dicResult.Add("VIN", dicParam["VIN"]);

                }
            }
            //库存
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString() != string.Empty)
            {
                // Filters on the stock record's warehouse, the same column every base query joins
                // to C, so it limits all arms alike; quoted lists such as "'W1','W2'" are accepted
                // because BuildInParams strips the quotes.
                strSqlBase += @"  AND A.CAR_STOCK_HOUSE_ID IN (" + BuildInParams("CAR_STOCK_HOUSE_ID", dicParam["CAR_STOCK_HOUSE_ID"].ToString(), dicResult) + @") /*整车仓库ID*/";

            }
            //库龄起
            if (dicParam.ContainsKey("BEGIN_DATE_NUM") && dicParam["BEGIN_DATE_NUM"].ToString() != string.Empty)
            {
                // Both sides go through a TO_CHAR/TO_DATE round trip that cuts off the time, so
                // the comparison is in whole days. Today minus BEGIN_DATE_NUM must not be later
                // than the first host stock-in day, so the car has been in stock at most
                // BEGIN_DATE_NUM days: with 5, a car first stocked 3 days ago passes and one
                // stocked 8 days ago fails. A NULL FIRST_IN_HOSTSTOCK_DATE makes the comparison
                // unknown and drops the row.
                strSqlBase += @"  AND TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD')- @BEGIN_DATE_NUM  <= TO_DATE(TO_CHAR(A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD'),'YYYY-MM-DD')/*主机店最一次入库日期*/";
                // Stored as supplied; the SQL subtracts it from a date, so the value has to be a
                // number of days.
                dicResult.Add("BEGIN_DATE_NUM", dicParam["BEGIN_DATE_NUM"]);
            }
            //库龄止
            if (dicParam.ContainsKey("END_DATE_NUM") && dicParam["END_DATE_NUM"].ToString() != string.Empty)
            {
                // Mirror bound: today minus END_DATE_NUM must be on or after the first stock-in
                // day, so the stock age is at least END_DATE_NUM days. With BEGIN_DATE_NUM 30 and
                // END_DATE_NUM 10, only cars aged 10 to 30 days remain.
                strSqlBase += @"    AND TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD')-@END_DATE_NUM >=  TO_DATE(TO_CHAR(A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD'),'YYYY-MM-DD') /*主机店最一次入库日期*/";
                dicResult.Add("END_DATE_NUM", dicParam["END_DATE_NUM"]);

            }
            //下线起
            if (dicParam.ContainsKey("BEGIN_MONTH") && dicParam["BEGIN_MONTH"].ToString() != string.Empty)
            {
                // Keeps cars taken off the line no earlier than BEGIN_MONTH months before now.
                // Unlike the day filters this uses SYSDATE with its time of day, so the boundary
                // falls at the current clock time. With BEGIN_MONTH 6 the window starts six months
                // back.
                strSqlBase += @"    AND M.OFFLINE_DATE >= ADD_MONTHS(SYSDATE, - @BEGIN_MONTH)";
                // Passed as text and negated inside ADD_MONTHS, so the value has to be a whole
                // number of months.
                dicResult.Add("BEGIN_MONTH", dicParam["BEGIN_MONTH"].ToString());

            }
            //下线止
            if (dicParam.ContainsKey("END_MONTH") && dicParam["END_MONTH"].ToString() != string.Empty)
            {
                // Strict upper bound: the car must have come off the line more than END_MONTH
                // months ago. BEGIN_MONTH 6 with END_MONTH 2 keeps cars between six and two months
                // off the line; END_MONTH must be smaller than BEGIN_MONTH or the two bounds leave
                // nothing.
                strSqlBase += @"    AND M.OFFLINE_DATE < ADD_MONTHS(SYSDATE, - @END_MONTH)";
                // Also passed as text; with both month filters present, both values are bound
                // separately under their own names.
                dicResult.Add("END_MONTH", dicParam["END_MONTH"].ToString());


            }


            // Grouping wrapper, opened here and closed by strUnionSql4: the union of per-car rows
            // becomes the inline view DT and is counted per warehouse, brand, series, base series,
            // model, configuration and colour pair, with the count in NUM. Every column listed
            // here besides NUM must also be in the GROUP BY and must exist under the same name in
            // all union arms.
            string strUnionSql3 = @"SELECT  DT.CAR_STOCK_HOUSE_ID,
                                       DT.CAR_HOUSE_NAME,
                                       DT.CAR_BRAND_CODE,
                                       DT.CAR_BRAND_CN,
                                       DT.SERIES_ORDER_NO,
                                       DT.CAR_SERIES_CNCODE,
                                       DT.BASE_SERIES_ORDER_NO,
                                       DT.BASE_SERIES_CNCODE,
                                       DT.SMALL_CAR_TYPE_ORDER_NO,
                                       DT.SMALL_CAR_TYPE_CN,
                                       DT.CAR_CONFIG_ORDER_NO,
                                       DT.CAR_CONFIG_CODE,
                                       DT.CAR_INCOLOR_NAMECODE,
                                       DT.CAR_COLOR_NAMECODE,
                                       DT.CAR_COLOR_ID,
                                       DT.CAR_INCOLOR_ID,
                                       DT.CAR_CONFIG_ID,
                                       DT.SUPPLY_STATUS,
                                       COUNT(DT.CAR_ID) AS NUM
                                  FROM ( ";

            // Closes DT, groups on the same columns selected above and orders by warehouse, then
            // brand, the series, base series and model sort numbers, and finally the configuration
            // code. The ORDER BY names are unqualified and resolve to the grouped columns of DT.
            string strUnionSql4 = @" ) DT
                        GROUP BY DT.CAR_STOCK_HOUSE_ID,
                                DT.CAR_HOUSE_NAME,
                                DT.CAR_BRAND_CODE,
                                DT.CAR_BRAND_CN,
                                DT.SERIES_ORDER_NO,
                                DT.CAR_SERIES_CNCODE,
                                DT.BASE_SERIES_ORDER_NO,
                                DT.BASE_SERIES_CNCODE,
                                DT.SMALL_CAR_TYPE_ORDER_NO,
                                DT.SMALL_CAR_TYPE_CN,
                                DT.CAR_CONFIG_ORDER_NO,
                                DT.CAR_CONFIG_CODE,
                                DT.CAR_INCOLOR_NAMECODE,
                                DT.CAR_COLOR_NAMECODE,
                                DT.CAR_COLOR_ID,
                                       DT.CAR_INCOLOR_ID,
                                       DT.CAR_CONFIG_ID,
                                DT.SUPPLY_STATUS
                        ORDER BY CAR_STOCK_HOUSE_ID,
                                CAR_BRAND_CODE,
                                SERIES_ORDER_NO,
                                BASE_SERIES_ORDER_NO,
                                SMALL_CAR_TYPE_ORDER_NO,
                                CAR_CONFIG_CODE";

            // Appended after the type fragment to keep in-stock cars only. IF_ONLINE NULL is read
            // as 0, so a car with no flag counts as in stock.
            string strbasesql = "AND NVL(A.IF_ONLINE,0)='0'";//在库
            // Alternative to strbasesql used by the online cases: only IF_ONLINE '1' passes, and a
            // NULL flag never does.
            string strbasesql1 = "AND NVL(A.IF_ONLINE,0)='1'";//在线

            //在途
            string strbasesql2 = @"AND A.CAR_STOCK_HOUSE_ID='0'
                        AND A.MOVE_STATE='PR980' /*车损退回或销退PV已财务确认[在途车]*/                        
                        AND A.DLR_ID=@HOST /*=主机厂*/";

            // Stock in a @HOST warehouse, owned by @HOST, in one of five move states, with quality
            // A, B or unset, and with no purchase-order line for the car at status '700'. The NOT
            // EXISTS subquery is correlated on M.CAR_ID, so it is checked per car.
            string strbasesql3 = @"AND C.DLR_ID=@HOST/*=主机厂*/
                      AND A.MOVE_STATE IN('HS001','PM400','PM600','HS081','HS082')
                      AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE='B' OR A.HOST_QUALITY_STATE IS NULL)
                      AND NOT EXISTS (SELECT 'X' FROM T_VE_BU_PUR_ORDER_D DD WHERE DD.CAR_ID=M.CAR_ID AND DD.PUR_STATUS='700')                      
                      AND A.DLR_ID=@HOST /*=主机厂*/";
            // Self-contained query for cars tied to a purchase-order line at status '600', in move
            // states PL040, PL041 or PL042, owned by @HOST in a @HOST warehouse. It joins the
            // purchase tables, so a car with several such lines yields several identical rows,
            // which UNION merges. It has its own FROM list, so the ORG_TYPE colour and
            // configuration restrictions do not reach it. Here D and E are purchase tables and F
            // and G the colour tables, unlike the base queries.
            string strUnionSql = @"SELECT M.CAR_ID /*车籍ID*/,
                                           M.VIN /*VIN*/,
                                           M.CAR_BRAND_CODE /*品牌编码*/,
                                           B.CAR_BRAND_CN /*品牌名称*/,
                                           M.ETPT_CAR, /*ETPT车*/
                                           DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                           M.TRAN_TYPE, /*变速箱类型*/
                                           M.PRDDUCE_ADDR, /*产地*/
                                           M.ENGINE_NO, /*发动机号*/
                                           M.QUALIFIED_CERT_NO, /*合格证号*/
                                           M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                                           M.OFFLINE_DATE, /*下线日期*/
                                           M.CAR_KEY_NO, /*钥匙号*/
                                           M.FACTORY_CODE, /*制造工厂*/
                                           M.CAR_LICENSE_NO, /*车牌号(全)*/
                                           B.CAR_SERIES_ID /*车系ID*/,
                                           B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                           B.CAR_SERIES_CODE /*车系编码*/,
                                           B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                           B.BASE_SERIES_ID /*基准车系ID*/,
                                           B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                           B.BASE_SERIES_CODE /*基准车系编码*/,
                                           B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                           M.CAR_COLOR_ID /*车身颜色ID*/,
                                           F.CAR_COLOR_CODE /*车身颜色编码*/,
                                           F.CAR_COLOR_NAME /*车身颜色名称*/,
                                           F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                           M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                           G.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                           G.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                           G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                           M.CAR_CONFIG_ID /*车型配置ID*/,
                                           B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                           B.SMALL_CAR_TYPE_CODE /*车型*/,
                                           B.SMALL_CAR_TYPE_CN,
                                           A.CAR_STOCK_HOUSE_ID /*库存ID*/,
                                           C.CAR_HOUSE_NAME /*库存名称 */,
                                           A.PDI_LIMIT, /*主机厂PDI限制*/
                                           DECODE(A.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                                           A.DISCARD_TYPE, /*主机厂报废类型*/
                                           F_DB_GETLOOKVALUE('VE0211', A.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                                           A.DISCARD_DATE, /*主机厂报废日期*/
                                           A.DISCARD_SET, /*主机厂报废设置*/
                                           DECODE(A.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                                           A.DISCARD_DESC, /*主机厂报废原因*/
                                           A.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                                           DECODE(A.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                                           A.LOGISTICS_LIMIT, /*主机厂物流限制*/
                                           DECODE(A.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                                           A.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                                           DECODE(A.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                                           A.LEASE_LIMIT, /*主机厂租借限制*/
                                           DECODE(A.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                                           A.DLR_CODE, /*专营店编码*/
                                           A.UPDATE_CONTROL_ID, /*并发控制字段*/
                                           A.CAR_STORE_ID, /*库存车ID*/
                                           A.DLR_ID, /*专营店ID*/
                                           A.CAR_STOCK_AREA_ID, /*整车储区ID*/
                                           A.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                                           A.MOVE_STATE, /*流转状态*/
                                           F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                                           A.PRE_MOVE_STATE, /*前置流转状态*/
                                           A.OFFLINE_PER_DATE, /*下线预定日*/
                                           A.VLS_OFFLINE_DATE, /*流物下线日期(流物第一次在线变在库时间)*/
                                           A.DFDLC_FLAG, /*华远车辆采购标识*/
                                           DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*华远车辆采购标识名*/
                                           A.DF_MOVE_FLAG, /*华远流转标识*/
                                           DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*华远流转标识名*/
                                           A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                           DECODE(NVL(A.HOST_QUALITY_STATE, 'A'),
                                                  'B',
                                                  'NG车辆',
                                                  '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                                           A.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                           F_DB_GETLOOKVALUE('VE0213', A.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                           A.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                           (SELECT LE.LIMITR_EASON
                                              FROM T_VE_DB_LIMITR_EASON LE
                                             WHERE LE.LIMITR_EASON_ID = A.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                                           A.IF_ONLINE, /*库存类型*/
                                           F_DB_GETLOOKVALUE('VE0005', A.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                                           A.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                                           A.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                                           A.ASSING_CODE, /*采购分配号*/
                                           A.ASSIGN_DATE, /*采购配车时间*/
                                           A.ASSING_PERSON, /*采购分配人*/
                                           A.ASSIGN_FLAG, /*采购分配标志*/
                                           DECODE(A.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                                           A.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                                           A.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                                           A.FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
                                           A.LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                                           A.FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                           A.LAST_OUT_HOSTSTOCK_DATE, /*主机店最一次出库日期*/
                                           A.ASSIGN_STATE, /*专营店销售配车状态*/
                                           A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/               
                                           A.REMARK, /*专营店_备注*/
                                           A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                           DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                           C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                           C.ANSWER_CODE, /*ANSWER仓库编码*/
                                           A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                           A.CAR_COST_LIMIT, /*车辆成本限制*/
                                           DECODE(A.CAR_COST_LIMIT,
                                                  '1',
                                                  '车辆成本限制',
                                                  '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                           A.LIMIT_EASON_REMARK /*限制原因备注*/,                                           
                                           B.SERIES_ORDER_NO,
                                           B.BASE_SERIES_ORDER_NO,
                                           B.SMALL_CAR_TYPE_ORDER_NO,
                                           B.CAR_CONFIG_ORDER_NO,
                                           B.SUPPLY_STATUS
                                      FROM T_MDM_DLR_CAR           M,
                                           T_MDM_DLR_CAR_STORE     A,
                                           V_VE_BASE_CARTYPECONFIG B,
                                           T_VE_DB_CAR_STOCK_HOUSE C,
                                           T_VE_DB_CAR_STOCK_PRIORITY cs,
                                           T_VE_BU_PUR_ORDER_D     D,
                                           T_VE_BU_PUR_ORDER       E,
                                           T_MDM_CAR_COLOR         F,
                                           T_MDM_CAR_INCOLOR       G
                                     WHERE 1 = 1
                                       AND M.CAR_ID = A.CAR_ID
                                       AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                       AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                       and c.car_stock_house_id=cs.car_stock_house_id
                                       and cs.car_brand_code=m.car_brand_code
                                       AND F.CAR_COLOR_ID = M.CAR_COLOR_ID
                                       AND G.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                       AND D.CAR_ID = M.CAR_ID
                                       AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                                       AND D.PUR_STATUS = '600'
                                       AND C.DLR_ID = @HOST /*=主机厂*/
                                       AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042')
                                       AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                           A.HOST_QUALITY_STATE IS NULL)
                                       --AND M.ETPT_CAR = 'ET/PT'
                                       AND A.DLR_ID = @HOST /*=主机厂*/
                        ";

            //在途业务单据已创建,正常车辆
            string strbasesql4 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                        AND A.MOVE_STATE='HS088'                        
                        AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE='B' OR A.HOST_QUALITY_STATE IS NULL)
                        AND A.DLR_ID=@HOST /*=主机厂*/ ";
            // The strictest in-stock filter: unassigned, host-owned, in a host warehouse, move
            // state HS001, quality A or unset ('B' excluded), not an ET/PT car, no transfer,
            // lease, PDI, over-stock or logistics limit and host limit state 0 or unset. NVL maps
            // NULL flags to 0, so a car with all flags NULL passes, while a single flag set to '1'
            // removes it.
            string strbasesql5 = @"
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'
                               AND C.DLR_ID=@HOST /*=主机厂*/
                               AND A.MOVE_STATE IN ('HS001')
                               AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                               AND M.ETPT_CAR IS NULL                               
                               AND NVL(A.SHIFT_OUT_STOCK_LIMIT,'0') <>'1'/*转库限制*/
                               AND NVL(A.LEASE_LIMIT,0)<>'1'/*租借限制*/
                               AND NVL(A.PDI_LIMIT,0)<>'1' /*PDI限制*/
                               AND NVL(A.OVER_STORE_LIMIT,0)<>'1'
                               AND NVL(A.LOGISTICS_LIMIT,0)<>'1'
                               AND NVL(A.HOST_LIMIT_STATE, '0') = '0'
                               AND A.DLR_ID=@HOST /*=主机厂*/ ";
            // Quality state exactly 'B', the value the select list labels NG, for unassigned host
            // cars in the same five move states as strbasesql3. NULL quality is not matched here
            // even though the select list shows it as normal.
            string strbasesql6 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                               AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'
                               AND A.HOST_QUALITY_STATE='B'
                               AND A.MOVE_STATE IN('HS001','PM400','PM600','HS081','HS082')";
            // Unassigned host cars in a host warehouse in move state HS081 with quality A or
            // unset; NVL makes a NULL assign flag count as unassigned.
            string strbasesql7 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                               AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'
                               AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                               AND A.MOVE_STATE IN ('HS081')";
            // Stock records in warehouse '0' with move state PR980 owned by @HOST. There is no
            // C.DLR_ID condition; the warehouse is fixed by ID instead. C and cs are still
            // inner-joined, so warehouse '0' must have rows in both, the priority row matching the
            // car's brand, for any car to come back.
            string strbasesql8 = @"AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND A.MOVE_STATE='PR980'
                               AND A.CAR_STOCK_HOUSE_ID='0'
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'";

            // Unassigned host cars in a host warehouse in move state HS082 with quality A or
            // unset.
            string strbasesql9 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                               AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND A.MOVE_STATE='HS082'
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'
                               AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            // Purchase-linked query like strUnionSql but without a move-state or quality
            // condition: any host car with a purchase line at status '600' qualifies when the
            // order's CASH_TYPE_ID is 1, 2, 4, 8 or NULL, or is 3 with DFDLC_FLAG '1'. A type-3
            // order thus counts only for flagged cars, and other cash types are excluded. Case 7
            // uses it with the in-stock filter and case 29 with the online filter.
            string strUnionSql1 = @"SELECT M.CAR_ID /*车籍ID*/,
                                       M.VIN /*VIN*/,
                                       M.CAR_BRAND_CODE /*品牌编码*/,
                                       B.CAR_BRAND_CN /*品牌名称*/,
                                       M.ETPT_CAR, /*ETPT车*/
                                       DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                       M.TRAN_TYPE, /*变速箱类型*/
                                       M.PRDDUCE_ADDR, /*产地*/
                                       M.ENGINE_NO, /*发动机号*/
                                       M.QUALIFIED_CERT_NO, /*合格证号*/
                                       M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                                       M.OFFLINE_DATE, /*下线日期*/
                                       M.CAR_KEY_NO, /*钥匙号*/
                                       M.FACTORY_CODE, /*制造工厂*/
                                       M.CAR_LICENSE_NO, /*车牌号(全)*/
                                       B.CAR_SERIES_ID /*车系ID*/,
                                       B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                       B.CAR_SERIES_CODE /*车系编码*/,
                                       B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                       B.BASE_SERIES_ID /*基准车系ID*/,
                                       B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                       B.BASE_SERIES_CODE /*基准车系编码*/,
                                       B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                       M.CAR_COLOR_ID /*车身颜色ID*/,
                                       F.CAR_COLOR_CODE /*车身颜色编码*/,
                                       F.CAR_COLOR_NAME /*车身颜色名称*/,
                                       F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                       M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                       G.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                       G.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                       G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                       M.CAR_CONFIG_ID /*车型配置ID*/,
                                       B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                       B.SMALL_CAR_TYPE_CODE /*车型*/,
                                       B.SMALL_CAR_TYPE_CN,
                                       A.CAR_STOCK_HOUSE_ID /*库存ID*/,
                                       C.CAR_HOUSE_NAME /*库存名称 */,
                                       A.PDI_LIMIT, /*主机厂PDI限制*/
                                       DECODE(A.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                                       A.DISCARD_TYPE, /*主机厂报废类型*/
                                       F_DB_GETLOOKVALUE('VE0211', A.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                                       A.DISCARD_DATE, /*主机厂报废日期*/
                                       A.DISCARD_SET, /*主机厂报废设置*/
                                       DECODE(A.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                                       A.DISCARD_DESC, /*主机厂报废原因*/
                                       A.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                                       DECODE(A.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                                       A.LOGISTICS_LIMIT, /*主机厂物流限制*/
                                       DECODE(A.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                                       A.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                                       DECODE(A.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                                       A.LEASE_LIMIT, /*主机厂租借限制*/
                                       DECODE(A.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                                       A.DLR_CODE, /*专营店编码*/
                                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                                       A.CAR_STORE_ID, /*库存车ID*/
                                       A.DLR_ID, /*专营店ID*/
                                       A.CAR_STOCK_AREA_ID, /*整车储区ID*/
                                       A.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                                       A.MOVE_STATE, /*流转状态*/
                                       F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                                       A.PRE_MOVE_STATE, /*前置流转状态*/
                                       A.OFFLINE_PER_DATE, /*下线预定日*/
                                       A.VLS_OFFLINE_DATE, /*流物下线日期(流物第一次在线变在库时间)*/
                                       A.DFDLC_FLAG, /*华远车辆采购标识*/
                                       DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*华远车辆采购标识名*/
                                       A.DF_MOVE_FLAG, /*华远流转标识*/
                                       DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*华远流转标识名*/
                                       A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                       DECODE(NVL(A.HOST_QUALITY_STATE, 'A'),
                                              'B',
                                              'NG车辆',
                                              '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                                       A.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                       F_DB_GETLOOKVALUE('VE0213', A.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                       A.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                       (SELECT LE.LIMITR_EASON
                                          FROM T_VE_DB_LIMITR_EASON LE
                                         WHERE LE.LIMITR_EASON_ID = A.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                                       A.IF_ONLINE, /*库存类型*/
                                       F_DB_GETLOOKVALUE('VE0005', A.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                                       A.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                                       A.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                                       A.ASSING_CODE, /*采购分配号*/
                                       A.ASSIGN_DATE, /*采购配车时间*/
                                       A.ASSING_PERSON, /*采购分配人*/
                                       A.ASSIGN_FLAG, /*采购分配标志*/
                                       DECODE(A.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                                       A.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                                       A.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                                       A.FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
                                       A.LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                                       A.FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                       A.LAST_OUT_HOSTSTOCK_DATE, /*主机店最一次出库日期*/
                                       A.ASSIGN_STATE, /*专营店销售配车状态*/
                                       A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/               
                                       A.REMARK, /*专营店_备注*/
                                       A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                       DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                       C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                       C.ANSWER_CODE, /*ANSWER仓库编码*/
                                       A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                       A.CAR_COST_LIMIT, /*车辆成本限制*/
                                       DECODE(A.CAR_COST_LIMIT,
                                              '1',
                                              '车辆成本限制',
                                              '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                       A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                       
                                       B.SERIES_ORDER_NO,
                                       B.BASE_SERIES_ORDER_NO,
                                       B.SMALL_CAR_TYPE_ORDER_NO,
                                       B.CAR_CONFIG_ORDER_NO,
                                       B.SUPPLY_STATUS
                                  FROM T_MDM_DLR_CAR           M,
                                       T_MDM_DLR_CAR_STORE     A,
                                       V_VE_BASE_CARTYPECONFIG B,
                                       T_VE_DB_CAR_STOCK_HOUSE C,
                                       T_VE_DB_CAR_STOCK_PRIORITY cs,
                                       T_VE_BU_PUR_ORDER_D     D,
                                       T_VE_BU_PUR_ORDER       E,
                                       T_MDM_CAR_COLOR         F,
                                       T_MDM_CAR_INCOLOR       G
                        WHERE 1 = 1
                        AND M.CAR_ID = A.CAR_ID
                        AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                        AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                        and c.car_stock_house_id=cs.car_stock_house_id
                        and cs.car_brand_code=m.car_brand_code
                        AND F.CAR_COLOR_ID=M.CAR_COLOR_ID
                        AND G.CAR_INCOLOR_ID=M.CAR_INCOLOR_ID  
                        AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                        AND M.CAR_ID = D.CAR_ID   
                        AND D.PUR_STATUS = '600' /*等待出货确认指示*/
                        AND ((E.CASH_TYPE_ID = '3' AND A.DFDLC_FLAG = '1') OR
                            (E.CASH_TYPE_ID = '1' OR E.CASH_TYPE_ID IS NULL) OR
                            (E.CASH_TYPE_ID = '8') OR E.CASH_TYPE_ID = '2' OR
                            E.CASH_TYPE_ID = '4')
                        AND C.DLR_ID = @HOST /*=主机厂*/
                        AND A.DLR_ID = @HOST /*=主机厂*/
";

            // Unassigned host cars in a host warehouse in move state HS019, with no quality
            // condition, so 'B' cars are included.
            string strbasesql12 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                               
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND A.MOVE_STATE IN ('HS019')";

            // HS001 unassigned host cars with quality A or unset whose host limit state is '1' or
            // '2'; NVL turns an unset state into 0, which is excluded.
            string strbasesql13 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND A.MOVE_STATE='HS001'
                                AND NVL(A.HOST_LIMIT_STATE,0) IN ('1','2')";

            // Host-owned, unassigned cars flagged ET/PT in one of the five move states. Only
            // A.DLR_ID is checked, not the warehouse owner C.DLR_ID, so the warehouse itself is
            // not restricted to the host.
            string strbasesql14 = @"AND A.DLR_ID=@HOST
                                
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND M.ETPT_CAR='ET/PT'
                                AND A.MOVE_STATE IN ('HS001','PM400','PM600','HS081','HS082')";


            // HS001 unassigned cars with quality A or unset in a @HOST warehouse, under limit
            // state '3' or flagged with the transfer limit. A.DLR_ID is not filtered, so stock
            // records in that warehouse owned by others also qualify.
            string strbasesql15 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND A.MOVE_STATE='HS001'
                                AND (NVL(A.HOST_LIMIT_STATE,0)='3'
                                   OR NVL(A.SHIFT_OUT_STOCK_LIMIT,0)='1')";



            // Cars on purchase orders of type '2' at status '910' in move state SM004 whose
            // delivery dealer differs from the ordering dealer and equals the delivery dealer of
            // some @HOST sale-order line that names a dealer other than @HOST. Cars with a
            // return-order line in status 70, 100 or 120 are dropped, and D.CAR_ID + 0 <> 0 drops
            // car ID 0 and NULL. @HOST appears only inside the EXISTS, so stock and warehouse
            // owners are not limited to the host.
            string strUnionSql2 = @"SELECT M.CAR_ID /*车籍ID*/,
                                       M.VIN /*VIN*/,
                                       M.CAR_BRAND_CODE /*品牌编码*/,
                                       B.CAR_BRAND_CN /*品牌名称*/,
                                       M.ETPT_CAR, /*ETPT车*/
                                       DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                       M.TRAN_TYPE, /*变速箱类型*/
                                       M.PRDDUCE_ADDR, /*产地*/
                                       M.ENGINE_NO, /*发动机号*/
                                       M.QUALIFIED_CERT_NO, /*合格证号*/
                                       M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                                       M.OFFLINE_DATE, /*下线日期*/
                                       M.CAR_KEY_NO, /*钥匙号*/
                                       M.FACTORY_CODE, /*制造工厂*/
                                       M.CAR_LICENSE_NO, /*车牌号(全)*/
                                       B.CAR_SERIES_ID /*车系ID*/,
                                       B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                       B.CAR_SERIES_CODE /*车系编码*/,
                                       B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                       B.BASE_SERIES_ID /*基准车系ID*/,
                                       B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                       B.BASE_SERIES_CODE /*基准车系编码*/,
                                       B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                       M.CAR_COLOR_ID /*车身颜色ID*/,
                                       F.CAR_COLOR_CODE /*车身颜色编码*/,
                                       F.CAR_COLOR_NAME /*车身颜色名称*/,
                                       F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                       M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                       G.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                       G.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                       G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                       M.CAR_CONFIG_ID /*车型配置ID*/,
                                       B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                       B.SMALL_CAR_TYPE_CODE /*车型*/,
                                       B.SMALL_CAR_TYPE_CN,
                                       A.CAR_STOCK_HOUSE_ID /*库存ID*/,
                                       C.CAR_HOUSE_NAME /*库存名称 */,
                                       A.PDI_LIMIT, /*主机厂PDI限制*/
                                       DECODE(A.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                                       A.DISCARD_TYPE, /*主机厂报废类型*/
                                       F_DB_GETLOOKVALUE('VE0211', A.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                                       A.DISCARD_DATE, /*主机厂报废日期*/
                                       A.DISCARD_SET, /*主机厂报废设置*/
                                       DECODE(A.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                                       A.DISCARD_DESC, /*主机厂报废原因*/
                                       A.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                                       DECODE(A.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                                       A.LOGISTICS_LIMIT, /*主机厂物流限制*/
                                       DECODE(A.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                                       A.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                                       DECODE(A.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                                       A.LEASE_LIMIT, /*主机厂租借限制*/
                                       DECODE(A.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                                       A.DLR_CODE, /*专营店编码*/
                                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                                       A.CAR_STORE_ID, /*库存车ID*/
                                       A.DLR_ID, /*专营店ID*/
                                       A.CAR_STOCK_AREA_ID, /*整车储区ID*/
                                       A.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                                       A.MOVE_STATE, /*流转状态*/
                                       F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                                       A.PRE_MOVE_STATE, /*前置流转状态*/
                                       A.OFFLINE_PER_DATE, /*下线预定日*/
                                       A.VLS_OFFLINE_DATE, /*流物下线日期(流物第一次在线变在库时间)*/
                                       A.DFDLC_FLAG, /*华远车辆采购标识*/
                                       DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*华远车辆采购标识名*/
                                       A.DF_MOVE_FLAG, /*华远流转标识*/
                                       DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*华远流转标识名*/
                                       A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                       DECODE(NVL(A.HOST_QUALITY_STATE, 'A'),
                                              'B',
                                              'NG车辆',
                                              '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                                       A.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                       F_DB_GETLOOKVALUE('VE0213', A.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                       A.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                       (SELECT LE.LIMITR_EASON
                                          FROM T_VE_DB_LIMITR_EASON LE
                                         WHERE LE.LIMITR_EASON_ID = A.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                                       A.IF_ONLINE, /*库存类型*/
                                       F_DB_GETLOOKVALUE('VE0005', A.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                                       A.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                                       A.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                                       A.ASSING_CODE, /*采购分配号*/
                                       A.ASSIGN_DATE, /*采购配车时间*/
                                       A.ASSING_PERSON, /*采购分配人*/
                                       A.ASSIGN_FLAG, /*采购分配标志*/
                                       DECODE(A.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                                       A.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                                       A.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                                       A.FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
                                       A.LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                                       A.FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                       A.LAST_OUT_HOSTSTOCK_DATE, /*主机店最一次出库日期*/
                                       A.ASSIGN_STATE, /*专营店销售配车状态*/
                                       A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/               
                                       A.REMARK, /*专营店_备注*/
                                       A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                       DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                       C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                       C.ANSWER_CODE, /*ANSWER仓库编码*/
                                       A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                       A.CAR_COST_LIMIT, /*车辆成本限制*/
                                       DECODE(A.CAR_COST_LIMIT,
                                              '1',
                                              '车辆成本限制',
                                              '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                       A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                       
                                       B.SERIES_ORDER_NO,
                                       B.BASE_SERIES_ORDER_NO,
                                       B.SMALL_CAR_TYPE_ORDER_NO,
                                       B.CAR_CONFIG_ORDER_NO,
                                       B.SUPPLY_STATUS
                          FROM T_MDM_DLR_CAR           M,
                               T_MDM_DLR_CAR_STORE     A,
                               V_VE_BASE_CARTYPECONFIG B,
                               T_VE_DB_CAR_STOCK_HOUSE C,
                               T_VE_DB_CAR_STOCK_PRIORITY cs,
                               T_VE_BU_PUR_ORDER_D     D,
                               T_VE_BU_PUR_ORDER       E,
                               T_MDM_CAR_COLOR         F,
                               T_MDM_CAR_INCOLOR       G
                         WHERE 1 = 1
                           AND M.CAR_ID = A.CAR_ID
                           AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                           AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                           and c.car_stock_house_id=cs.car_stock_house_id
                           and cs.car_brand_code=m.car_brand_code
                           AND F.CAR_COLOR_ID=M.CAR_COLOR_ID
                           AND G.CAR_INCOLOR_ID=M.CAR_INCOLOR_ID
                           AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                           AND M.CAR_ID = D.CAR_ID   
                           AND NVL(A.ASSIGN_FLAG, 0) <> '1'
                           AND EXISTS (SELECT 'X'
                                  FROM T_VE_BU_SALE_ORDER_D SD, T_VE_BU_SALE_ORDER SM
                                 WHERE 1=1
                                   AND SM.DLR_ID = @HOST
                                   AND SM.SALE_ORDER_ID = SD.SALE_ORDER_ID
                                   AND SD.DELIVERY_DLR_ID IS NOT NULL
                                   AND SD.DELIVERY_DLR_ID <> SM.DLR_ID
                                   AND D.DELIVERY_DLR_ID = SD.DELIVERY_DLR_ID)
                           AND E.PURCHASE_ORDER_TYPE_ID = '2'
                           AND D.PUR_STATUS = '910'
                           AND A.MOVE_STATE = 'SM004'
                           AND D.DELIVERY_DLR_ID <> D.DLR_ID
                           AND D.CAR_ID + 0 <> 0
                           AND NOT EXISTS (SELECT 'X'
                                  FROM T_VE_BU_PUR_RETURN_ORDER_D RD
                                 WHERE RD.RETURN_STATUS IN ('70', '100', '120')
                                   AND D.CAR_ID = RD.CAR_ID)
                        ";
            // HS001 or HS082 unassigned host cars, quality A or unset, not ET/PT, with limit state
            // 0 to 3 (NULL read as 0, so a state of 4 is excluded). The NOT EXISTS carries
            // A.MOVE_STATE = 'HS082' inside it, so it only removes HS082 cars that have a purchase
            // line at '600' or '700'; for an HS001 car the subquery finds nothing and the car
            // stays.
            string strbasesql16 = @"
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                AND A.MOVE_STATE IN ('HS001','HS082')
                                AND NVL(A.HOST_LIMIT_STATE,0) IN ('1','2','3','0')
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND M.ETPT_CAR IS NULL
                                AND NOT EXISTS (SELECT 'X'
                                FROM T_VE_BU_PUR_ORDER_D PD
                                WHERE PD.CAR_ID=A.CAR_ID
                                AND PD.PUR_STATUS IN ('600','700')
                                AND A.MOVE_STATE ='HS082')";

            // HS001 unassigned cars in a host warehouse, owned by @HOST, quality A or unset, that
            // are under limit state 4 or flagged with the lease limit. The 4 is written without
            // quotes, unlike the quoted comparisons in the other fragments.
            string strbasesql18 = @"AND A.MOVE_STATE='HS001'
                                AND (NVL(A.HOST_LIMIT_STATE,0)=4 OR NVL(A.LEASE_LIMIT,0)='1')
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                ";
            // Limit state exactly '2' on HS001 or HS082 unassigned host cars with quality A or
            // unset; a NULL limit state becomes 0 and is excluded.
            string strbasesql19 = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND A.MOVE_STATE IN ('HS001','HS082')
                                AND NVL(A.HOST_LIMIT_STATE,0) IN ('2')
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            // HS001 unassigned host-owned cars with the PDI limit set, not ET/PT, quality A or
            // unset; there is no C.DLR_ID condition, so the warehouse owner is not checked.
            string strbasesql21 = @"AND A.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND A.MOVE_STATE='HS001'
                                AND NVL(A.PDI_LIMIT,0)='1'
                                AND M.ETPT_CAR IS NULL
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            // HS001 unassigned host cars in a host warehouse with the over-stock limit set, not
            // ET/PT, quality A or unset.
            string strbasesql22 = @"AND A.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.MOVE_STATE IN ('HS001')
                                AND NVL(A.OVER_STORE_LIMIT,0)='1'
                                AND M.ETPT_CAR IS NULL
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            // HS001 unassigned host cars in a host warehouse with the lease limit set, not ET/PT,
            // quality A or unset.
            string strbasesql23 = @"AND A.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.MOVE_STATE='HS001'
                                AND NVL(A.LEASE_LIMIT,0)='1'
                                AND M.ETPT_CAR IS NULL
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            // HS001 unassigned host cars flagged long-store '1', not ET/PT, with no quality
            // condition. There is no NVL, but a NULL flag fails the equality anyway, so the result
            // is the same. The leading space keeps this fragment apart from the text before it.
            string strbasesql24 = @" AND C.DLR_ID=@HOST /*=主机厂*/
                                 AND A.DLR_ID=@HOST /*=主机厂*/
                                 AND A.MOVE_STATE='HS001'
                                 AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                 AND M.ETPT_CAR IS NULL
                                 AND A.LONG_STORE_LIMIT='1'";


            // When STOCK_TYPE holds only commas, the split is empty, the loop is skipped and
            // strSqlUnion stays empty.
            if (strStockTypeArray.Length > 0)
            {
                // Each selected code adds one parenthesized arm, in the order the codes were
                // given, though UNION itself guarantees no row order.
                for (int i = 0; i < strStockTypeArray.Length; i++)
                {
                    // Matches the raw entry exactly; Convert.ToString returns a string unchanged,
                    // so labels must come without spaces or quotes. Every case builds its arm from
                    // a base or union query, a condition fragment, the in-stock or online filter
                    // and then strSqlBase, in that order. The pieces are joined with no separator,
                    // so each fragment must start with AND after optional whitespace, with a space
                    // or a closed comment before it.
                    switch (Convert.ToString(strStockTypeArray[i]))
                    {
                        case "1"://主机库存
                            // Host stock combines four arms: strbasesql2 (warehouse '0', move
                            // state PR980, owned by @HOST), strbasesql3, the purchase-linked
                            // strUnionSql and strbasesql4, each limited to in-stock cars and the
                            // shared filters. UNION removes duplicates, so a car matched by two
                            // arms with identical values appears once.
                            strSql = strBaseSql + strbasesql2 + strbasesql + strSqlBase;
                            strSql += " UNION " + strBaseSql + strbasesql3 + strbasesql + strSqlBase;
                            strSql += " UNION " + strUnionSql + strbasesql + strSqlBase;
                            // strbasesql4 takes host-owned HS088 cars in a host warehouse with
                            // quality A, B or unset.
                            strSql += " UNION " + strBaseSql + strbasesql4 + strbasesql + strSqlBase;
                            strSql += strbasesql + strSqlBase;
                            break;
                        case "2"://主机在库正常车辆
                            // strbasesql5 narrows to unrestricted HS001 cars and strbasesql keeps
                            // only those with IF_ONLINE 0 or unset.
                            strSql = strBaseSql + strbasesql5 + strbasesql + strSqlBase;
                            break;
                        case "3"://主机NG车辆
                            // strbasesql6 takes quality 'B' cars in the five move states, in-stock
                            // only.
                            strSql = strBaseSql + strbasesql6 + strbasesql + strSqlBase;
                            break;
                        case "4"://报废车辆
                            // strbasesql7 takes HS081 cars with quality A or unset, in-stock only.
                            strSql = strBaseSql + strbasesql7 + strbasesql + strSqlBase;
                            break;
                        case "5"://在途
                            // strbasesql8 takes PR980 cars in warehouse '0', in-stock only.
                            strSql = strBaseSql + strbasesql8 + strbasesql + strSqlBase;
                            break;
                        case "6"://预计在途
                            // strbasesql9 takes HS082 cars with quality A or unset, in-stock only.
                            strSql = strBaseSql + strbasesql9 + strbasesql + strSqlBase;
                            break;
                        case "7"://进行中业务单据
                            // strUnionSql1 replaces strBaseSql here, so the ORG_TYPE restrictions
                            // do not apply to this arm; only the in-stock filter and shared
                            // filters are added.
                            strSql = strUnionSql1 + strbasesql + strSqlBase;
                            break;
                        case "10"://经销商在途
                            // strbasesql12 takes HS019 cars, in-stock only.
                            strSql = strBaseSql + strbasesql12 + strbasesql + strSqlBase;
                            break;
                        case "11"://待配车
                            // strbasesql13 takes HS001 cars under limit state 1 or 2, in-stock
                            // only.
                            strSql = strBaseSql + strbasesql13 + strbasesql + strSqlBase;
                            break;
                        case "12"://转库在途
                            // strbasesql14 takes ET/PT cars in the five move states, in-stock
                            // only.
                            strSql = strBaseSql + strbasesql14 + strbasesql + strSqlBase;
                            break;
                        case "13"://租借在途
                            // strbasesql15 takes HS001 cars under limit state 3 or the transfer
                            // limit, in-stock only.
                            strSql = strBaseSql + strbasesql15 + strbasesql + strSqlBase;
                            break;
                        case "14"://ETPT预计在途
                            // strUnionSql2 with the in-stock filter; like the other union queries
                            // it ignores ORG_TYPE.
                            strSql = strUnionSql2 + strbasesql + strSqlBase;

                            break;
                        case "15"://NG预计在途
                            // strbasesql16 takes HS001 and HS082 cars, excluding HS082 cars with
                            // purchase lines at '600' or '700'.
                            strSql = strBaseSql + strbasesql16 + strbasesql + strSqlBase;
                            strSql += " UNION " + strBaseSql + strbasesql16 + strbasesql + strSqlBase;
                            break;
                        case "16"://转库库存
                            // strbasesql18 takes HS001 cars under limit state 4 or the lease
                            // limit, in-stock only.
                            strSql = strBaseSql + strbasesql18 + strbasesql + strSqlBase;
                            break;
                        case "17"://正向锁定库存
                            // strbasesql19 takes cars under limit state '2', in-stock only.
                            strSql = strBaseSql + strbasesql19 + strbasesql + strSqlBase;
                            break;
                        case "19"://正向借车
                            // strbasesql21 takes PDI-limited cars, in-stock only.
                            strSql = strBaseSql + strbasesql21 + strbasesql + strSqlBase;
                            break;
                        case "20"://翻新在途
                            // strbasesql22 takes over-stock-limited cars, in-stock only.
                            strSql = strBaseSql + strbasesql22 + strbasesql + strSqlBase;
                            break;
                        case "21"://翻新库存
                            // strbasesql23 takes lease-limited cars, in-stock only.
                            strSql = strBaseSql + strbasesql23 + strbasesql + strSqlBase;
                            break;
                        case "22"://变改装在途
                            // strbasesql24 takes long-store-flagged cars, in-stock only.
                            strSql = strBaseSql + strbasesql24 + strbasesql + strSqlBase;
                            break;
                        case "24"://ETPT车辆
                            // Pairs strbasesql5, which requires ETPT_CAR to be NULL, with the
                            // online filter strbasesql1, so only online cars that also meet every
                            // strbasesql5 condition are returned.
                            strSql = strBaseSql + strbasesql5 + strbasesql1 + strSqlBase;

                            break;
                        case "29"://在线车辆
                            // strUnionSql1 with the online filter instead of the in-stock one used
                            // by case 7.
                            strSql = strUnionSql1 + strbasesql1 + strSqlBase;
                            break;

                        // The cases from here reuse earlier fragments with strbasesql1, so they
                        // return online cars where the matching earlier case returns in-stock
                        // ones; this one uses strbasesql13, like case 11.
                        case "33"://待配车
                            strSql = strBaseSql + strbasesql13 + strbasesql1 + strSqlBase;
                            break;
                        case "34"://转库在途
                            // strbasesql14 with the online filter, as case 12 uses it with the
                            // in-stock filter.
                            strSql = strBaseSql + strbasesql14 + strbasesql1 + strSqlBase;
                            break;
                        case "35"://租借在途
                            // strbasesql15 with the online filter, as case 13 uses it with the
                            // in-stock filter.
                            strSql = strBaseSql + strbasesql15 + strbasesql1 + strSqlBase;
                            break;
                        case "38"://正向锁定库存
                            // strbasesql18 with the online filter, the fragment case 16 uses for
                            // in-stock cars.
                            strSql = strBaseSql + strbasesql18 + strbasesql1 + strSqlBase;
                            break;
                        case "39"://正向借车
                            // strbasesql19 with the online filter, the fragment case 17 uses for
                            // in-stock cars.
                            strSql = strBaseSql + strbasesql19 + strbasesql1 + strSqlBase;
                            break;
                        case "41"://变改装在途
                            // strbasesql21 with the online filter, the fragment case 19 uses for
                            // in-stock cars.
                            strSql = strBaseSql + strbasesql21 + strbasesql1 + strSqlBase;
                            break;

                        case "42"://超长库存
                            // strbasesql22 with the online filter, the fragment case 20 uses for
                            // in-stock cars.
                            strSql = strBaseSql + strbasesql22 + strbasesql1 + strSqlBase;
                            break;
                        case "43"://长库存限制
                            // strbasesql23 with the online filter, the fragment case 21 uses for
                            // in-stock cars.
                            strSql = strBaseSql + strbasesql23 + strbasesql1 + strSqlBase;
                            break;
                    }
                    // The first arm starts the union and later arms are prefixed with UNION. With
                    // STOCK_TYPE "2,5" the result is "(query for 2) UNION   (query for 5)".
                    if (i > 0)
                    {
                        strSqlUnion += " UNION   (" + strSql + ")";
                    }
                    else
                    {
                        // Assigned rather than appended, which replaces the empty initial value
                        // with the first parenthesized arm.
                        strSqlUnion = "(" + strSql + ")";

                    }
                }

                // TOTAL_TYPE "0" wraps the union as DT and returns counts per group in NUM; any
                // other value sends the per-car union exactly as built, with no ORDER BY attached
                // to it.
                if (strTotalType=="0")
                {
                    // Because the union sits inside the inline view, rows identical across arms
                    // are merged before counting: a car returned with the same values by two
                    // selected types adds 1 to NUM, not 2.
                    strSqlUnion = strUnionSql3 + strSqlUnion + strUnionSql4;
                }
                else
                {
                    strUnionSql4 = @"ORDER BY  CAR_BRAND_CODE,
                                          SERIES_ORDER_NO,
                                          BASE_SERIES_ORDER_NO,
                                          SMALL_CAR_TYPE_ORDER_NO,
                                          CAR_CONFIG_CODE";
                    
                }
            }





            // HOST is read without a ContainsKey check, so a missing key throws
            // KeyNotFoundException only after all the SQL has been built. Most fragments and all
            // three union queries bind @HOST, so it is registered whatever stock types were
            // chosen.
            dicResult.Add("HOST",dicParam["HOST"].ToString());

            // IS_ALL "1" returns all matching rows in one result; any other value, or no key, goes
            // through the paged call.
            if (dicParam.ContainsKey("IS_ALL") && dicParam["IS_ALL"].ToString() == "1")
            {
                IDictionary<string, object> dicResultRet = new Dictionary<string, object>();
                // The unpaged result is placed in a new dictionary under StaticConstant.DT_RESULT,
                // its only key.
                dicResultRet[StaticConstant.DT_RESULT] = DBVairable.QueryDataByVairable(strSqlUnion, dicResult, string.Empty, null);
                return dicResultRet;
            }
            else
            {
                // PAGE_NO and PAGE_NUM are needed only on this path and parsed with
                // Convert.ToInt32, so a missing key throws KeyNotFoundException and non-numeric
                // text throws FormatException; the paged call's return is handed back as is.
                return DBVairable.QueryPageDataByVairable(strSqlUnion,
                                                Convert.ToInt32(dicParam[StaticConstant.PAGE_NO].ToString()),
                                                dicResult,
                                                 string.Empty,
                                                 null,
                                                Convert.ToInt32(dicParam[StaticConstant.PAGE_NUM].ToString()));

            }

           
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为绑定变量列表
        /// </summary>
        private string BuildInParams(string strName, string strValues, IDictionary<string, object> dicResult)
        {
            // Blank entries between commas are removed before numbering, so "A,,B" gives indexes 0
            // and 1, not 0 and 2.
            string[] arrValues = strValues.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> lstNames = new List<string>();
            for (int i = 0; i < arrValues.Length; i++)
            {
                // Trimmed per entry, so "A, B" binds "B" without its space; an entry of only
                // spaces survives the split and is bound as an empty string.
                string strValue = arrValues[i].Trim();
                // Strips one pair of enclosing single quotes so callers may send quoted lists such
                // as "'A','B'". The length test means a lone "'" is kept as is, while "''" becomes
                // an empty string.
                if (strValue.Length >= 2 && strValue.StartsWith("'") && strValue.EndsWith("'"))
                {
                    strValue = strValue.Substring(1, strValue.Length - 2);
                }
                // Names follow KEY_IN_i_, for example CAR_COLOR_ID_IN_2_ for the third value; the
                // key prefix keeps lists of different filters apart in the shared dictionary.
                string strParamName = strName + "_IN_" + i.ToString() + "_";
                // Uses the indexer rather than Add, so a name that already exists is overwritten
                // instead of throwing.
                dicResult[strParamName] = strValue;
                lstNames.Add("@" + strParamName);
            }
            // Returns the comma-joined placeholder list that goes inside IN ( ): for "'A', B" that
            // is "@KEY_IN_0_,@KEY_IN_1_", with A and B stored as the values.
            return string.Join(",", lstNames.ToArray());
        }
    }
}
