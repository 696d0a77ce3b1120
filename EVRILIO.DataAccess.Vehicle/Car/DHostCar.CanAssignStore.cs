/*
 * Builds and runs an Oracle query that lists in-stock vehicles whose host-level flags leave them
 * free to assign, and also runs a config-stored query for limit-set stock. QueryHostCanAssignStore
 * joins vehicle, stock, warehouse, configuration-colour, org-configuration and price data. It
 * keeps only stock rows whose limit, assignment, quality and scrap flags are clear, then appends
 * optional filters chosen from keys in dicParam, and finally orders and executes the query.
 * Comma-separated lists become quoted IN lists through BuildQuotedInList. Fragment order matters:
 * fixed joins, optional filters, the replacement-configuration group, and ORDER BY last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        #region 查询主机厂限制设置库存
        /// <summary>
        /// The tran argument is not passed on to the query call at the end. Parameter values are
        /// taken from dicParam, both through @ placeholders and, in some filters, by splicing them
        /// into the SQL text.
        /// </summary>
        public DataTable QueryHostCanAssignStore(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Each Query.Sql call appends a fragment in call order. Every filter fragment starts
            // with AND, so fragments can follow one another in any order within the WHERE clause.
            var Query = new SqlQueryParser();

            // Uses comma joins, with the join conditions split between this fragment and the one
            // two calls later. IS_SELECTED is a constant 0 column. DLRPURPRICE adds the
            // price-table body price and both colour prices with NVL, so a missing part counts as
            // zero; for example, 100000 + null + 500 gives 100500. DECODE turns '1' flags into
            // labels, and any other value, including null, gets the second label. Only rows whose
            // MOVE_STATE is HS001 are kept.
            Query.Sql(@"SELECT 0 IS_SELECTED,
                               DC.CAR_BRAND_CODE, /*品牌编码*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.BASE_SERIES_ID,
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               VP.COLORPRICE, /*颜色价格*/
                               VP.INCOLORPRICE, /*内饰价格*/
                               --VP.CARRPRICE, /*车身单价*/
                               --VP.DLRPURPRICE, /*车辆单价*/
                               CP.DLR_PUR_PRICE CARRPRICE, /*车身单价*/
                               NVL(CP.DLR_PUR_PRICE, 0) + NVL(VP.COLORPRICE, 0) +
                               NVL(VP.INCOLORPRICE, 0) DLRPURPRICE, /*车辆单价*/
                               NVL(DC.ETPT_CAR, 0) ETPT_CAR, /*ETPT车*/
                               DECODE(DC.ETPT_CAR, 'ET/PT', 'ETPT车', '') ETPT_CAR_NAME, /*ETPT车名*/
                               DC.TRAN_TYPE, /*变速箱类型*/
                               F_DB_GETLOOKVALUE('VE0182', DC.TRAN_TYPE, '') TRAN_TYPE_NAME, /*变速箱类型名*/
                               DC.PRDDUCE_ADDR, /*产地*/
                               DC.ENGINE_NO, /*发动机号*/
                               DC.ENGINE_CARPUSH, /*发动机排量*/
                               DC.QUALIFIED_CERT_NO, /*合格证号*/
                               DC.QUALIFIED_CERT_DATE, /*合格证日期*/
                               DC.FUEL_TYPE, /*燃油类型*/
                               DC.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                               DC.OFFLINE_DATE, /*下线日期*/
                               DC.CAR_KEY_NO, /*钥匙号*/
                               DC.FACTORY_CODE, /*制造工厂*/
                               DC.UNDERPAN_NO, /*底盘号*/
                               DC.LICENSE_ADDR, /*上牌地址*/
                               DC.LICENSE_DATE, /*上牌日期*/
                               DC.CAR_LICENSE, /*车牌号*/
                               DC.CAR_LICENSE_NO, /*车牌号(全)*/
                               DC.CAR_LICENSE_FIRSTSECT, /*车牌区号*/
                               DC.SALE_DATE, /*销售日期*/
                               DC.CAR_CONFIG_ID, /*车型配置ID*/
                               DC.CAR_COLOR_ID, /*车身颜色ID*/
                               DC.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               DC.CAR_INCOLOR_NAME, /*内饰颜色名称*/
                               DC.SUPPLIER_ID, /*供应商ID*/
                               DCS.VIN, /*VIN码*/
                               DCS.PDI_LIMIT, /*主机厂PDI限制*/
                               DECODE(DCS.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                               DCS.DISCARD_TYPE, /*主机厂报废类型*/
                               F_DB_GETLOOKVALUE('VE0211', DCS.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                               DCS.DISCARD_DATE, /*主机厂报废日期*/
                               DCS.DISCARD_SET, /*主机厂报废设置*/
                               DECODE(DCS.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                               DCS.DISCARD_DESC, /*主机厂报废原因*/
                               DCS.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                               DECODE(DCS.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                               DCS.LOGISTICS_LIMIT, /*主机厂物流限制*/
                               DECODE(DCS.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                               DCS.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                               DECODE(DCS.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                               DCS.LEASE_LIMIT, /*主机厂租借限制*/
                               DECODE(DCS.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                               DCS.DLR_CODE, /*专营店编码*/
                               DCS.UPDATE_CONTROL_ID, /*并发控制字段*/
                               DCS.CAR_ID, /*车籍ID*/
                               DCS.CAR_STORE_ID, /*库存车ID*/
                               DCS.DLR_ID, /*专营店ID*/
                               DCS.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                               DCS.CAR_STOCK_AREA_ID, /*整车储区ID*/
                               DCS.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                               DCS.MOVE_STATE, /*流转状态*/
                               F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                               DCS.PRE_MOVE_STATE, /*前置流转状态*/
                               DCS.OFFLINE_PER_DATE, /*下线预定日*/
                               DCS.VLS_OFFLINE_DATE, /*流物下线日期(流物第一次在线变在库时间)*/
                               DCS.DFDLC_FLAG, /*东风车辆采购标识*/
                               DECODE(DCS.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*东风车辆采购标识名*/
                               DCS.DF_MOVE_FLAG, /*东风流转标识*/
                               DECODE(DCS.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*东风流转标识名*/
                               DCS.HOST_QUALITY_STATE, /*主机厂质量状态*/
                               DECODE(NVL(DCS.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                               DCS.HOST_LIMIT_STATE, /*主机厂限制状态*/
                               F_DB_GETLOOKVALUE('VE0213', DCS.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                               DCS.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                               (SELECT LE.LIMITR_EASON
                                  FROM T_VE_DB_LIMITR_EASON LE
                                 WHERE LE.LIMITR_EASON_ID = DCS.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                               DCS.IF_ONLINE, /*库存类型*/
                               F_DB_GETLOOKVALUE('VE0005', DCS.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                               TO_CHAR(DCS.FIRST_PRE_INSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                               DCS.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                               DCS.ASSING_CODE, /*采购分配号*/
                               DCS.ASSIGN_DATE, /*采购配车时间*/
                               DCS.ASSING_PERSON, /*采购分配人*/
                               DCS.ASSIGN_FLAG, /*采购分配标志*/
                               DECODE(DCS.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                               DCS.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                               DCS.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                               TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
                               DCS.LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                               DCS.FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                               DCS.LAST_OUT_HOSTSTOCK_DATE, /*主机店最一次出库日期*/
                               DCS.FIRST_IN_DLRSTOCK_DATE, /*专营店第一次入库日期*/
                               DCS.LAST_IN_DLRSTOCK_DATE, /*专营店最一次入库日期*/
                               DCS.FIRST_OUT_DLRSTOCK_DATE, /*专营店第一次出库日期*/
                               DCS.LAST_OUT_DLRSTOCK_DATE, /*专营店最一次出库日期*/
                               DCS.ASSIGN_STATE, /*专营店销售配车状态*/
                               DCS.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/
                               DCS.IS_SPECITAL_PRICE, /*专营店是否特价车*/
                               DCS.SPECITAL_PRICE, /*专营店销售特价*/
                               DCS.WITH_TAX_COST, /*专营店含税成本价*/
                               DCS.TAX_RATE, /*专营店税率*/
                               DCS.NO_TAX_COST, /*专营店不含税成本价*/
                               DCS.DLR_LIMIT_STATE, /*专营店限制状态*/
                               F_DB_GETLOOKVALUE('VE0008', DCS.DLR_LIMIT_STATE, '') DLR_LIMIT_STATE_NAME, /*专营店限制状态名*/
                               DCS.DLR_LIMIT_DESC, /*专营店限制说明*/
                               DCS.FI_STATE, /*专营店财务状态*/
                               DCS.DLR_QUALITY_STATE, /*专营店质量状态 专营店财务状态*/
                               DCS.REMARK, /*专营店_备注*/
                               DCS.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                               DECODE(DCS.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                               SH.CAR_HOUSE_CODE, /*车辆仓库编码*/
                               SH.CAR_HOUSE_NAME, /*车辆仓库名称*/
                               SH.ANSWER_CODE, /*ANSWER仓库编码*/
                               --VP.CAR_COST, /*车辆成本价*/
                               CP.CAR_COST, /*车辆成本价*/
                               DCS.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                               DCS.CAR_COST_LIMIT, /*车辆成本限制*/
                               DECODE(DCS.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                               DCS.LIMIT_EASON_REMARK, /*限制原因备注*/
                               DCS.REMARK,
       nvl( dcs.area_id,'1') area_id,
       nvl((select area_name from V_CYVATRA_VE_AREA_BRAND where car_brand_code =dc.car_brand_code and area_id = dcs.area_id and rownum = 1), '未关联区域信息') as area_name
                          FROM T_MDM_DLR_CAR           DC, /*车辆信息*/
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               --V_VE_PRODUCE            VP
                               V_VE_BASE_CARTYPECONFIGCOLOR VP,
                               T_VE_DB_VE_ORG_CAR_CONFIG    OCC,
                               T_MDM_VE_CAR_CONFIG_PRICE    CP
                         WHERE DC.CAR_ID = DCS.CAR_ID
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                           AND DCS.MOVE_STATE IN ('HS001') /*库存车*/
                                            ");

            // The brand subquery must match at most one ORG_TYPE '1' row. With more than one row,
            // Oracle raises an error, and with none, the comparison is unknown and no rows come
            // back.
            Query.Sql("CAR_BRAND_CODE", @"   AND DCS.DLR_ID = (SELECT T.ORG_ID FROM V_CYVATRA_ORG_BRAND_RELATION T WHERE T.ORG_TYPE = '1' AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE)");

            // Completes the joins, so VP must match the car's configuration and both colours,
            // while OCC and CP must exist and be enabled for the stock's DLR_ID. Each limit flag
            // must be '0' or null. HOST_LIMIT_STATE must be below 3 or null, HOST_QUALITY_STATE
            // must be 'A' or null, and an OCF_FLAG of '1' excludes the row.
            Query.Sql(@"
                           AND VP.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND VP.CAR_COLOR_ID = DC.CAR_COLOR_ID
                           AND VP.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                           AND VP.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID
                           AND DCS.DLR_ID = OCC.DLR_ID
                           AND CP.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND CP.DLR_ID = DCS.DLR_ID
                           AND CP.IS_ENABLE = '1'
                           AND OCC.IS_ENABLE = '1'
                           --AND VP.DLR_ID = DCS.DLR_ID
                           AND (DCS.HOST_LIMIT_STATE < 3 OR DCS.HOST_LIMIT_STATE IS NULL) /*正常手动限制或者配车解除限制??参考特殊采购单*/
                           AND (DCS.ASSIGN_FLAG = '0' OR DCS.ASSIGN_FLAG IS NULL) /*未分配*/
                           AND (DCS.ASSIGN_PRO_FLAG = '0' OR DCS.ASSIGN_PRO_FLAG IS NULL) /*未预分配*/
                           AND (DCS.HOST_QUALITY_STATE = 'A' OR DCS.HOST_QUALITY_STATE IS NULL) /*质量状态正常*/
                           AND (DCS.PDI_LIMIT = '0' OR DCS.PDI_LIMIT IS NULL) /*无PDI限制*/
                           AND (DCS.OVER_STORE_LIMIT = '0' OR DCS.OVER_STORE_LIMIT IS NULL) /*无超库存限制*/
                           AND (DCS.LOGISTICS_LIMIT = '0' OR DCS.LOGISTICS_LIMIT IS NULL) /*无物流限制*/
                           AND (DCS.SHIFT_OUT_STOCK_LIMIT = '0' OR
                               DCS.SHIFT_OUT_STOCK_LIMIT IS NULL) /*无转库限制*/
                           AND (DCS.LEASE_LIMIT = '0' OR DCS.LEASE_LIMIT IS NULL) /*无租借限制*/
                          -- AND (DC.ETPT_CAR = '0' OR DC.ETPT_CAR IS NULL) /*ETPT车*/
                           AND NVL(DCS.ASSIGN_FLAG,'0') = '0'
                           AND DCS.CAR_STOCK_HOUSE_ID IS NOT NULL /*整车仓库ID不为空*/
                           AND (DCS.DISCARD_SET = '0' OR DCS.DISCARD_SET IS NULL) /*无报废设置*/
                              /*AND DC.CAR_INCOLOR_NAME IS NOT NULL /*内饰颜色不为空:测试先注释*/
                           AND DCS.IS_ENABLE = '1'
                           AND DC.IS_ENABLE = '1'
                           AND SH.IS_ENABLE = '1'
                           AND NVL(DCS.OCF_FLAG, 0) <> '1' /*没有OCF分配*/
                        ");

            //------------------区域权限 Start---------------------
            if (dicParam.ContainsKey("USER_AREA") && dicParam["USER_AREA"] == "1")
            {
                // Area restriction applies only when USER_AREA is exactly "1". In that case a
                // non-empty USER_ID is required.
                if(!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
                {
                    // The values are spliced into the SQL text, so each single quote is doubled to
                    // stay inside the literal; for example, ab'c becomes 'ab''c'. A null area_id
                    // counts as area '1', the same default the SELECT list shows.
                    Query.Sql(string.Format(@"   and nvl(dcs.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code='{1}') /*用户区域权限关联*/", dicParam["USER_ID"].Replace("'", "''"), (dicParam["CAR_BRAND_CODE"] ?? "").Replace("'", "''")));
                }
                else
                {
                    // Stops the query rather than running it without the user's area limit.
                    throw new DataAccessException("USER_ID没有传入！");
                }
             
            }
            // Uses the same NVL default of '1', so AREA_ID "1" also matches stock with no area
            // set.
            Query.Sql("AREA_ID", " and nvl(dcs.area_id,'1') = @AREA_ID");

            //------------------区域权限 END -----------------------

            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A 17-character value is treated as a whole VIN and compared for equality.
                if (dicParam["VIN"].ToString().Length == 17)
                {
                    Query.Sql("VIN", @" AND  DCS.VIN  = @VIN");
                }
                else
                {
                    // Any other length is handed to SplitQueryConditionUseLike together with
                    // DCS.VIN, and the fragment it returns is appended as it stands.
                    Query.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN"],"DCS.VIN"));
                }
            }
            // A second brand condition on the vehicle table, next to the dealer-by-brand condition
            // appended earlier under the same key.
            Query.Sql("CAR_BRAND_CODE", @" AND  DC.CAR_BRAND_CODE  = @CAR_BRAND_CODE");


            // These keyed filters compare one column each against the placeholder of the same
            // name.
            Query.Sql("IF_ONLINE", @"   AND DCS.IF_ONLINE = @IF_ONLINE /*库存类型*/");
            Query.Sql("CAR_STOCK_HOUSE_ID", @"   AND DCS.CAR_STOCK_HOUSE_ID =@CAR_STOCK_HOUSE_ID /*仓库ID*/");
            Query.Sql("CAR_CONFIG_ID", @"   AND DC.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
            Query.Sql("CAR_COLOR_ID", @"   AND DC.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
            Query.Sql("CAR_INCOLOR_ID", @"   AND DC.CAR_INCOLOR_ID =@CAR_INCOLOR_ID /*内饰颜色ID*/");
            // Each _LIST_N key is passed to GetQueryConditionUseOr with its column and the number
            // 600. The returned fragment is appended, and none is appended when the key is absent
            // or empty.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST_N") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST_N"]))
            {
                Query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST_N"], "DC.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST_N") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST_N"]))
            {
                Query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST_N"], "DC.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST_N") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST_N"]))
            {
                Query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST_N"], "DC.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST_N") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST_N"]))
            {
                Query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID_LIST_N"], "DCS.CAR_STOCK_HOUSE_ID", 600));
            }

            // The value is used as the LIKE pattern as given, since no wildcards are added here.
            if (dicParam.ContainsKey("LIMIT_EASON_REMARK") && dicParam["LIMIT_EASON_REMARK"].ToString() != "")
            {
                Query.Sql("LIMIT_EASON_REMARK", @" AND DCS.LIMIT_EASON_REMARK LIKE @LIMIT_EASON_REMARK");
            }
            /*如果选择是，只查询ETPT车辆，如果选择否，查询除ETPT车辆以外的车辆*/
            if (dicParam.ContainsKey("ETPT_CAR") && !string.IsNullOrEmpty(dicParam["ETPT_CAR"]))
            {
                // A null ETPT_CAR compares as 0, so passing the no-choice value also picks up rows
                // that never had the flag set.
                Query.Sql("ETPT_CAR", @"   AND NVL(DC.ETPT_CAR,0) = @ETPT_CAR /*ETPT车型*/");
            }

            //新增车型配置查询
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // Can be present alongside CAR_CONFIG_ID_LIST_N and CAR_CONFIG_ID; each appends
                // its own condition, so a row must satisfy all of them.
                Query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "DC.CAR_CONFIG_ID", 600));
            }

            //------------库存类型：//0:流物 1:在途/在库 2:实时强电------------
            if (dicParam.ContainsKey("IF_ONLINE") && dicParam["IF_ONLINE"].ToString() == "0")
            {
                // With IF_ONLINE "0", the date range is applied to FIRST_IN_HOSTSTOCK_DATE.
                Query.Sql("BEGIN_DATE", @"         AND DCS.FIRST_IN_HOSTSTOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                // In Oracle date arithmetic, +1 adds one day. The upper bound is therefore
                // END_DATE plus 24 hours, inclusive, so an END_DATE at midnight covers that whole
                // day and the next midnight.
                Query.Sql("END_DATE", @"           AND DCS.FIRST_IN_HOSTSTOCK_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
            }
            
            // With IF_ONLINE "1", the range is applied to FIRST_PRE_INSTOCK_DATE. Any other
            // IF_ONLINE value, such as "2", matches none of these four blocks and gets no date
            // filter.
            if (dicParam.ContainsKey("IF_ONLINE") && dicParam["IF_ONLINE"].ToString() == "1")
            {
                Query.Sql("BEGIN_DATE", @"         AND DCS.FIRST_PRE_INSTOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                Query.Sql("END_DATE", @"           AND DCS.FIRST_PRE_INSTOCK_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
            }

            // With no IF_ONLINE but with a BIG key, each row picks its own date: host stock-in for
            // rows whose IF_ONLINE is '0', and pre-instock for all others.
            if (!dicParam.ContainsKey("IF_ONLINE")&&dicParam.ContainsKey("BIG"))
            {
                Query.Sql("BEGIN_DATE", @"         AND DECODE(DCS.IF_ONLINE,'0',DCS.FIRST_IN_HOSTSTOCK_DATE,DCS.FIRST_PRE_INSTOCK_DATE) >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                Query.Sql("END_DATE", @"           AND DECODE(DCS.IF_ONLINE,'0',DCS.FIRST_IN_HOSTSTOCK_DATE,DCS.FIRST_PRE_INSTOCK_DATE) <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
            }
            
            // With neither IF_ONLINE nor BIG present, the range falls back to
            // FIRST_PRE_INSTOCK_DATE.
            if (!dicParam.ContainsKey("IF_ONLINE") && !dicParam.ContainsKey("BIG"))
            {
                Query.Sql("BEGIN_DATE", @"         AND DCS.FIRST_PRE_INSTOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                Query.Sql("END_DATE", @"           AND DCS.FIRST_PRE_INSTOCK_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
            }

            // A null LONG_STORE_LIMIT compares as 0.
            Query.Sql("LONG_STORE_LIMIT", @"   AND NVL(DCS.LONG_STORE_LIMIT,0) = @LONG_STORE_LIMIT /*长库存限制*/");
            if (dicParam.ContainsKey("HOST_LIMIT_STATE") && !string.IsNullOrEmpty(dicParam["HOST_LIMIT_STATE"].ToString()))
            {
                // A null HOST_LIMIT_STATE compares as 0, and the list is also bounded by the fixed
                // "below 3 or null" rule. For example, "1,5" can only ever return state 1 or
                // null-state rows, and the null-state rows match because null counts as 0 here
                // only if 0 is in the list.
                Query.Sql("   AND NVL(DCS.HOST_LIMIT_STATE,0) IN (" + BuildQuotedInList(dicParam["HOST_LIMIT_STATE"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("HOST_LIMITR_EASON_ID_LIST") && !string.IsNullOrEmpty(dicParam["HOST_LIMITR_EASON_ID_LIST"].ToString()))
            {
                // A null reason ID compares as 0, so including 0 in the list selects rows without
                // a reason.
                Query.Sql("   AND NVL(DCS.HOST_LIMITR_EASON_ID,0) IN (" + BuildQuotedInList(dicParam["HOST_LIMITR_EASON_ID_LIST"].ToString()) + ") ");
            }

            /*--------------------财务岗位查询需求---------------*/

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                // These list filters build a quoted IN list with BuildQuotedInList and apply it to
                // a single column.
                Query.Sql(@"   AND DC.CAR_COLOR_ID IN (" + BuildQuotedInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) + ") /*颜色ID*/");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                Query.Sql(@"   AND DC.CAR_INCOLOR_ID IN (" + BuildQuotedInList(dicParam["CAR_INCOLOR_ID_LIST"].ToString()) + ") /*内饰ID*/");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                Query.Sql(@"   AND DC.CAR_BRAND_CODE IN (" + BuildQuotedInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST"]))
            {
                Query.Sql(@"   AND DCS.CAR_STOCK_HOUSE_ID IN (" + BuildQuotedInList(dicParam["CAR_STOCK_HOUSE_ID_LIST"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("IF_ONLINE_LIST") && !string.IsNullOrEmpty(dicParam["IF_ONLINE_LIST"]))
            {
                Query.Sql(@"   AND DCS.IF_ONLINE IN (" + BuildQuotedInList(dicParam["IF_ONLINE_LIST"].ToString()) + ") ");
            }
            // Adds one parenthesised OR group that accepts either the requested configuration or
            // configurations that can replace it.
            if (dicParam.ContainsKey("REPLACE_CAR") && !string.IsNullOrEmpty(dicParam["REPLACE_CAR"]) && dicParam["REPLACE_CAR"].ToString() == "1")
            {
                // Opens two parentheses that are closed only by the last fragment of this block,
                // so these calls must stay together and in this order.
                Query.Sql("RP_CAR_CONFIG_ID", @"      AND (DC.CAR_CONFIG_ID = @RP_CAR_CONFIG_ID OR");
                // CA and CB are two rows of the replacement table for the same configuration. The
                // subquery returns CA's replacement configuration, which must also have an enabled
                // org-configuration row.
                Query.Sql(@"          (DC.CAR_CONFIG_ID IN
                                    (SELECT CA.RP_CAR_CONFIG_ID
                                       FROM VE.T_VE_DB_REPLACE_CAR_CONFIG CA,
                                            VE.T_VE_DB_REPLACE_CAR_CONFIG CB,
                                            VE.T_VE_DB_VE_ORG_CAR_CONFIG  OG
                                      WHERE CA.CAR_CONFIG_ID = CB.CAR_CONFIG_ID
                                        AND OG.CAR_CONFIG_ID = CA.RP_CAR_CONFIG_ID
                        ");
                // Ties the comparison row CB to the requested configuration.
                Query.Sql("RP_CAR_CONFIG_ID", @"             AND   CB.RP_CAR_CONFIG_ID = @RP_CAR_CONFIG_ID");
                // Limits the accepted replacements to configurations enabled for the purchasing
                // dealer.
                Query.Sql("PUR_DLR_ID", @"             AND   OG.DLR_ID = @PUR_DLR_ID");
                // Keeps only replacements whose level is strictly higher than the requested
                // configuration's level, with all three rows enabled. For example, level 2
                // qualifies against level 1, while an equal level does not.
                Query.Sql(@"                 AND CA.REPLACE_LEVEL > CB.REPLACE_LEVEL
                                                AND CA.IS_ENABLE = '1'
                                                AND CB.IS_ENABLE = '1'  AND OG.IS_ENABLE = '1')))
                        ");
            }
            // Appended last because every filter must come before ORDER BY. Rows group by
            // IF_ONLINE first, then by the two dates, oldest first.
            Query.Sql("ORDER BY IF_ONLINE,DCS.FIRST_IN_HOSTSTOCK_DATE, DCS.FIRST_PRE_INSTOCK_DATE ASC");
           // The whole dictionary is passed, and it supplies the values for the @ placeholders
           // used above.
           return Query.Query(dicParam, null);
        }

        /// <summary>
        /// Turns a comma-separated string into a safely quoted SQL list. For example, "A, 'B', C'D"
        /// becomes 'A','B','C''D'. The value must not be null, so callers check for empty values
        /// before calling.
        /// </summary>
        private static string BuildQuotedInList(string value)
        {
            // Splits on every comma, including commas inside quotes, and keeps empty entries. For
            // example, "A,,B" gives 'A','','B'.
            return string.Join(",", value.Split(',').Select(v =>
            {
                // Trimming lets "A, B" and "A,B" give the same list.
                var item = v.Trim();
                // Only a pair of surrounding quotes on an item of two or more characters is
                // removed. A lone ' is kept as a character and becomes ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Undoes doubled quotes inside a pre-quoted item, so 'O''K' becomes O'K before
                    // it is escaped again.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Doubles every single quote and wraps the item, so each item yields exactly one
                // string literal.
                return "'" + item.Replace("'", "''") + "'";
            }).ToArray());
        }

       

        #endregion

        #region 查询限制设置库存
        /// <summary>
        /// 查询限制设置库存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryLimitCarStore(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The SQL for this query is not in this method. The key passed on is strPath followed
            // by the query's label.
            string strSql = strPath + "查询限制设置库存";
            // The configured query runs with the caller's transaction and parameter dictionary.
            return DBHelper.QueryDataFromConfig(strSql, dicParam, tran);
        }
        #endregion


    }
}
