/*
 * Builds and runs one paged query listing vehicles a host plant can still hand out to dealers,
 * choosing among three SQL shapes from the request dictionary. When IF_ONLINE is "2", it reads
 * catalogue rows from V_VE_PRODUCE and fills the stock columns with placeholders. Otherwise
 * DLR_TYPE "P" or "D" selects real stock rows joined across car, store, warehouse and price
 * tables, screened by restriction flags. Each branch appends its SELECT to one SqlQueryParser,
 * then fixed and optional conditions, and the same dictionary is finally handed to QueryPage.
 * ToSqlInList turns comma-separated request values into quoted SQL IN lists for the concatenated
 * fragments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 主机厂车辆库存
    /// </summary>
    public partial class DHostCar
    {
        /// <summary>
        /// 主机厂车辆库存信息(分页查询)可发明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryHostCanAssignStorePage(IDictionary<string, string> dicParam)
        {
            // One parser instance accumulates every fragment in call order. The SELECT text must
            // therefore be appended before any condition, and the ORDER BY of the D branch after
            // all of them. Its QueryPage also produces the return value.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // All three keys are demanded up front, whichever branch runs. ContainsKey is checked
            // before the indexer because a Dictionary indexer throws on a missing key. An empty
            // value is rejected the same way as an absent one.
            if (!dicParam.ContainsKey("IF_ONLINE") || string.IsNullOrEmpty(dicParam["IF_ONLINE"]))
            {
                // Thrown when IF_ONLINE is missing or empty, before any SQL text exists, so
                // nothing is queried.
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.QueryHostCanAssignStorePage,获取库存类型失败!");
            }
            // DLR_IDS must be present even for IF_ONLINE "2" and for DLR_TYPE "P", whose SQL never
            // reads it; only the D branch turns it into a condition.
            if (!dicParam.ContainsKey("DLR_IDS") || string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                // The message text names this method so the failing call can be located from the
                // exception alone.
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.QueryHostCanAssignStorePage,获取专营店失败!");
            }
            // DLR_TYPE decides between the P and D stock queries below; the IF_ONLINE "2" branch
            // ignores it but still requires it.
            if (!dicParam.ContainsKey("DLR_TYPE") || string.IsNullOrEmpty(dicParam["DLR_TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.QueryHostCanAssignStorePage,获取专营店类型失败!");
            }

            //如果是在图
            if (dicParam["IF_ONLINE"].ToString() == "2")
            {
                # region 图  在图不需要判断特殊采购单
                // IF_ONLINE "2" lists configuration and colour combinations from V_VE_PRODUCE
                // instead of stock cars. Stock-only columns are constants under the same names the
                // stock branches return: VIN '0', IF_ONLINE '2', a fixed warehouse name and empty
                // ids. Only enabled configuration, body colour and interior colour rows qualify.
                // CAR_PRODUCT_PRICE reads a null DLRPURPRICE or SUBSIDY as 0, e.g. 100000 and null
                // gives 100000, while 100000 and 8000 gives 92000.
                sqlQueryParser.Sql(@"      SELECT 0 IS_SELECTED,
                                     VP.CAR_BRAND_CODE,
                                     VP.CAR_BRAND_CN, /*品牌名称*/
                                     VP.CAR_SERIES_CNCODE, /*车系*/
                                     VP.BASE_SERIES_CNCODE, /*基准车系*/
                                     VP.BASE_SERIES_ID, /*基准车系ID*/
                                     VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                     VP.CAR_CONFIG_CODE, /*18位码*/
                                     VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                                     VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                                     VP.CAR_CONFIG_ID, /*18位码ID*/
                                     VP.CAR_COLOR_ID, /*车身颜色ID*/
                                     VP.CAR_INCOLOR_ID, /*内饰颜色ID*/
                                     VP.COLORPRICE, /*颜色价格*/
                                     VP.INCOLORPRICE, /*内饰价格*/
                                     VP.CARRPRICE, /*车身单价*/
                                     VP.DLRPURPRICE, /*车辆单价*/
                                     VP.SUBSIDY, /*补贴价*/
                                     NVL(VP.DLRPURPRICE, 0) - NVL(VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /*总价*/
                                     '' ETPT_CAR, /*ETPT车*/
                                     '' ETPT_CAR_NAME, /*ETPT车名*/
                                     '' CAR_STOCK_HOUSE_ID, /*仓库ID*/
                                     '可发车仓库' CAR_HOUSE_NAME,
                                     '0' VIN, /*VIN码*/
                                     '' CAR_ID, /*车籍ID*/
                                     '' LIMITR_EASON, /*主机厂限制原因*/
                                     '' HOST_LIMIT_STATE_NAME, /*主机厂限制状态*/
                                     '2' IF_ONLINE, /*库存类型*/
                                     '' FIRST_IN_HOSTSTOCK_DATE,
                                     VP.CAR_COST, /*车辆成本价*/
                                    '1' DELIVER_MODE,
                                    '1' PURCASH_TYPE_NAME1,
                                    '1' INTERVENE_WAY,
                                    '' AREA_NAME,
                                    '' LIMIT_EASON_REMARK
                                FROM V_VE_PRODUCE VP
                               WHERE 1=1
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                        ");
                // With no store table in this branch, the dealer filter applies to VP.DLR_ID. Each
                // keyed call passes the parameter name that matches its @ placeholder, and the
                // three single-id filters below use the same key and placeholder pattern.
                sqlQueryParser.Sql("DLR_ID", @"   AND VP.DLR_ID = @DLR_ID /*属于主机厂*/");
                sqlQueryParser.Sql("CAR_CONFIG_ID", @"   AND VP.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
                sqlQueryParser.Sql("CAR_COLOR_ID", @"   AND VP.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
                sqlQueryParser.Sql("CAR_INCOLOR_ID", @"   AND VP.CAR_INCOLOR_ID =@CAR_INCOLOR_ID /*内饰颜色ID*/");
                //颜色
                if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
                {
                    // CAR_CONFIG_ID_LIST goes through StringHelper.GetQueryConditionUseOr with the
                    // column VP.CAR_CONFIG_ID instead of ToSqlInList, so its text is produced
                    // differently from the IN fragments that follow.
                    sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "VP.CAR_CONFIG_ID",600));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
                {

                    // The colour list is spliced into the SQL as text. ToSqlInList quotes each
                    // comma-separated id, e.g. "11,12" becomes AND VP.CAR_COLOR_ID IN ('11','12').
                    sqlQueryParser.Sql(@"   AND VP.CAR_COLOR_ID IN ("+ ToSqlInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) +") /*颜色ID*/");
                }
                //内饰
                if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
                {

                    // Same pattern for interior colour ids. A value made only of commas or spaces
                    // yields IN (NULL), which matches no row.
                    sqlQueryParser.Sql(@"   AND VP.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"].ToString()) + ") /*内饰ID*/");
                }
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    // Brand codes are matched against VP.CAR_BRAND_CODE here, whereas the stock
                    // branches match them against DC.CAR_BRAND_CODE.
                    sqlQueryParser.Sql(@"   AND VP.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
                }


                // iNum is only assigned when NUM parses as an int, so a missing or non-numeric NUM
                // adds no row cap.
                int iNum;
                // The null check runs before ToString, since a key may be present with a null
                // value.
                if (dicParam.ContainsKey("NUM") && dicParam["NUM"] != null && int.TryParse(dicParam["NUM"].ToString(), out iNum))
                {
                    // The parsed integer is concatenated, not the raw text, e.g. NUM " 50" is
                    // parsed and adds ROWNUM <=50. Oracle numbers rows from 1, so 0 or a negative
                    // value returns no rows.
                    sqlQueryParser.Sql("AND ROWNUM <=" + iNum);
                }
                #endregion
            }
            else
            {
                // Purchase query for DLR_TYPE "P": stock cars of the host plant, priced from the
                // V_VE_PRODUCE row of the same dealer that owns the stock. A DLR_TYPE other than P
                // or D matches neither branch and adds no SQL before QueryPage is called.
                if (dicParam["IF_ONLINE"].ToString() != "2" && dicParam["DLR_TYPE"].ToString() == "P") //是采购
                {
                    // Stock rows come from four tables joined in the WHERE clause: car master DC
                    // is joined to store DCS by CAR_ID, DCS to warehouse SH, and only MOVE_STATE
                    // 'HS001' qualifies. Flags are paired with display names through DECODE, where
                    // only '1' gives the positive wording and null or any other value gives the
                    // negative one. A null HOST_QUALITY_STATE is read as 'A'.
                    // FIRST_IN_HOSTSTOCK_DATE is switched: IF_ONLINE '0' gives that date, '1'
                    // gives LAST_PRE_INSTOCK_DATE, and anything else gives null.
                    sqlQueryParser.Sql(@"SELECT 0 IS_SELECTED,
                               DC.CAR_BRAND_CODE, /*品牌编码*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.BASE_SERIES_ID, /*基准车系ID*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               VP.COLORPRICE, /*颜色价格*/
                               VP.INCOLORPRICE, /*内饰价格*/
                               VP.CARRPRICE, /*车身单价*/
                               VP.DLRPURPRICE, /*车辆单价*/
                               DC.ETPT_CAR, /*ETPT车*/
                               DECODE(DC.ETPT_CAR, 'ET/PT', 'ETPT', '非ETPT') ETPT_CAR_NAME, /*ETPT车名*/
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
                               TO_CHAR(DCS.OFFLINE_PER_DATE,'YYYY/MM/DD') AS OFFLINE_PER_DATE, /*下线预定日*/
                               DCS.VLS_OFFLINE_DATE, /*流物下线日期(流物第一次在线变在库时间)*/
                               DCS.DFDLC_FLAG, /*甲厂车辆采购标识*/
                               DECODE(DCS.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*甲厂车辆采购标识名*/
                               DCS.DF_MOVE_FLAG, /*甲厂流转标识*/
                               DECODE(DCS.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*甲厂流转标识名*/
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
                               DCS.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                               DCS.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                               DCS.ASSING_CODE, /*采购分配号*/
                               DCS.ASSIGN_DATE, /*采购配车时间*/
                               DCS.ASSING_PERSON, /*采购分配人*/
                               DCS.ASSIGN_FLAG, /*采购分配标志*/
                               DECODE(DCS.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                               DCS.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                               DCS.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                                DECODE(DCS.IF_ONLINE,
                                '0',
                                DCS.FIRST_IN_HOSTSTOCK_DATE,
                                '1',
                                DCS.LAST_PRE_INSTOCK_DATE) FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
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
                               VP.CAR_COST, /*车辆成本价*/
                               VP.SUBSIDY, /*补贴价*/
                               NVL(VP.DLRPURPRICE, 0) - NVL(VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /*总价*/
                               DCS.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                               DCS.CAR_COST_LIMIT, /*车辆成本限制*/
                               DECODE(DCS.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                               DCS.LIMIT_EASON_REMARK, /*限制原因备注*/
                               '1' DELIVER_MODE,
                               '1' PURCASH_TYPE_NAME1,
                               '1' INTERVENE_WAY,
                                (SELECT VAB.AREA_NAME
                                  FROM V_CYVATRA_VE_AREA_BRAND VAB
                                 WHERE VAB.AREA_ID = DCS.AREA_ID AND VAB.CAR_BRAND_CODE=DC.CAR_BRAND_CODE) AREA_NAME
                          FROM T_MDM_DLR_CAR           DC, /*车辆信息*/
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               V_VE_PRODUCE            VP
                         WHERE DC.CAR_ID = DCS.CAR_ID
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                           AND DCS.MOVE_STATE IN ('HS001') /*库存车*/
                        ");
                    // The stock owner filter is placed between the base WHERE and the remaining
                    // join conditions. Every fragment after the base WHERE starts with AND,
                    // because they are chained onto the conditions already written.
                    sqlQueryParser.Sql("DLR_ID", @"   AND DCS.DLR_ID = @DLR_ID /*属于主机厂*/");
                    // Fixed rules for P. The VP row must match the car's configuration, colour and
                    // interior colour and belong to the same dealer as the stock. The stock must
                    // be unassigned and not pre-assigned, have quality state 'A' or null, and
                    // carry no PDI, over-stock, logistics, transfer, lease or discard flag. It
                    // must also not be ETPT, must have a warehouse, must not be OCF-flagged, and
                    // must be enabled in all three tables. Each flag test also accepts NULL, so a
                    // never-set flag counts as clear, and HOST_LIMIT_STATE passes when below 3 or
                    // null.
                    sqlQueryParser.Sql(@"
                           AND VP.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND VP.CAR_COLOR_ID = DC.CAR_COLOR_ID
                           AND VP.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND VP.DLR_ID = DCS.DLR_ID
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
                           AND (DC.ETPT_CAR = '0' OR DC.ETPT_CAR IS NULL) /*ETPT车*/
                           AND DCS.CAR_STOCK_HOUSE_ID IS NOT NULL /*整车仓库ID不为空*/
                           AND (DCS.DISCARD_SET = '0' OR DCS.DISCARD_SET IS NULL) /*无报废设置*/
                              /*AND DC.CAR_INCOLOR_NAME IS NOT NULL /*内饰颜色不为空:测试先注释*/
                           AND DCS.IS_ENABLE = '1'
                           AND DC.IS_ENABLE = '1'
                           AND SH.IS_ENABLE = '1'
                           AND NVL(DCS.OCF_FLAG, 0) <> '1' /*没有OCF分配*/
                        ");
                    // Area scoping is opt-in: only USER_AREA exactly "1" limits stock to the areas
                    // set for USER_ID and brand in t_ve_db_zone_user_set. In that case USER_ID
                    // becomes mandatory.
                    if (dicParam.ContainsKey("USER_AREA") && dicParam["USER_AREA"] == "1")
                    {
                        if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
                        {
                            // USER_ID and CAR_BRAND_CODE are inlined with each single quote
                            // doubled, e.g. ab'c is written as 'ab''c', and a null CAR_BRAND_CODE
                            // value becomes an empty string. nvl maps a store row with no area to
                            // '1', so such cars pass only when area '1' is set for that user and
                            // brand.
                            sqlQueryParser.Sql(string.Format(@"   and nvl(dcs.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code='{1}') /*用户区域权限关联*/", dicParam["USER_ID"].Replace("'", "''"), (dicParam["CAR_BRAND_CODE"] ?? string.Empty).Replace("'", "''")));
                        }
                        else
                        {
                            // Raised when area scoping is requested without a usable USER_ID, so
                            // the query is not run without the area condition.
                            throw new DataAccessException("USER_ID没有传入！");
                        }
                    }
                    // A single AREA_ID can be combined with the user-area condition above,
                    // narrowing the rows further.
                    sqlQueryParser.Sql("AREA_ID", @"   AND DCS.AREA_ID = @AREA_ID /*地区*/");
                    // A VIN value holding more than one comma-separated entry becomes an exact IN
                    // list, while a single entry becomes a LIKE filter.
                    if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
                    {
                        //VIN码查询
                        string sVIN = dicParam["VIN"].ToString().Trim();
                        // Leading and trailing commas are stripped only for counting: ",A1,"
                        // counts as one entry and goes to LIKE, while "A1,B2," counts as two.
                        string sVIN1 = sVIN.Trim(',');
                        if (sVIN1.Split(',').Length > 1)
                        {
                            // The IN list is built from the untrimmed VIN text. ToSqlInList trims
                            // each part and drops empty ones, so "A1, B2," gives IN ('A1','B2').
                            sqlQueryParser.Sql("AND DCS.VIN IN (" + ToSqlInList(dicParam["VIN"].ToString()) + ")");
                        }
                        else
                        {
                            // The single-VIN fragment is registered under the VIN key through the
                            // parser's Like method rather than Sql.
                            sqlQueryParser.Like("VIN", "   AND DCS.VIN LIKE @VIN /*VIN码*/");
                        }
                    }
                    // Reaching this branch means IF_ONLINE is not "2", so this equality compares
                    // against the other stock types the caller sends.
                    sqlQueryParser.Sql("IF_ONLINE", "   AND DCS.IF_ONLINE = @IF_ONLINE /*库存类型*/");
                    sqlQueryParser.Sql("CAR_STOCK_HOUSE_ID", @"   AND DCS.CAR_STOCK_HOUSE_ID =@CAR_STOCK_HOUSE_ID /*仓库ID*/");
                    sqlQueryParser.Sql("CAR_BRAND_CODE", @"   AND DC.CAR_BRAND_CODE =@CAR_BRAND_CODE /*品牌编码*/");
                    // Single ids filter the DC columns here rather than VP, although the join
                    // forces VP to carry the same ids.
                    sqlQueryParser.Sql("CAR_CONFIG_ID", @"   AND DC.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
                    sqlQueryParser.Sql("CAR_COLOR_ID", @"   AND DC.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
                    sqlQueryParser.Sql("CAR_INCOLOR_ID", @"   AND DC.CAR_INCOLOR_ID =@CAR_INCOLOR_ID /*内饰颜色ID*/");
                    // The date window follows the same switch as the selected
                    // FIRST_IN_HOSTSTOCK_DATE: "0" filters on FIRST_IN_HOSTSTOCK_DATE and "1" on
                    // LAST_PRE_INSTOCK_DATE. Any other IF_ONLINE adds no date filter, even if
                    // BEGIN_DATE or END_DATE is sent.
                    if (dicParam.ContainsKey("IF_ONLINE") && dicParam["IF_ONLINE"].ToString() == "0")
                    {
                        //入库日期
                        sqlQueryParser.Sql("BEGIN_DATE", @"         AND DCS.FIRST_IN_HOSTSTOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                        // Adding 1 to an Oracle DATE adds one day, so an END_DATE at midnight
                        // keeps records up to and including midnight of the next day. Both bounds
                        // are parsed with the YYYY-MM-DD HH24:MI:SS mask given to TO_DATE.
                        sqlQueryParser.Sql("END_DATE", @"           AND DCS.FIRST_IN_HOSTSTOCK_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
                    }
                    if (dicParam.ContainsKey("IF_ONLINE") && dicParam["IF_ONLINE"].ToString() == "1")
                    {
                        //入库日期
                        sqlQueryParser.Sql("BEGIN_DATE", @"         AND DCS.LAST_PRE_INSTOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                        // Same inclusive end-plus-one-day rule, applied to the latest expected
                        // arrival date.
                        sqlQueryParser.Sql("END_DATE", @"           AND DCS.LAST_PRE_INSTOCK_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
                    }

                    // NVL maps an unset limit to 0, so LONG_STORE_LIMIT "0" also finds rows where
                    // the column is null.
                    sqlQueryParser.Sql("LONG_STORE_LIMIT", @"   AND NVL(DCS.LONG_STORE_LIMIT,0) = @LONG_STORE_LIMIT /*长库存限制*/");
                    // ETPT_CAR uses the same NVL rule. The fixed condition above already keeps
                    // only '0' or null, so only "0" here can return rows.
                    sqlQueryParser.Sql("ETPT_CAR", @"   AND NVL(DC.ETPT_CAR,0) = @ETPT_CAR /*ETPT车*/");
                    //颜色
                    if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
                    {
                        // The list filters from here repeat those of the IF_ONLINE "2" branch, but
                        // they target DC columns.
                        sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "DC.CAR_CONFIG_ID",600));
                    }
                    if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
                    {
                        // Colour ids are compared as quoted text against DC.CAR_COLOR_ID.
                        sqlQueryParser.Sql(@"   AND DC.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) + ") /*颜色ID*/");
                    }
                    //内饰
                    if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
                    {
                        // An interior colour list that reduces to no items becomes IN (NULL) and
                        // empties the result.
                        sqlQueryParser.Sql(@"   AND DC.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"].ToString()) + ") /*内饰ID*/");
                    }
                    if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                    {
                        sqlQueryParser.Sql(@"   AND DC.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
                    }
                    // Warehouse, stock-type and limit-reason lists exist only in the stock
                    // branches, because the catalogue query has no store columns.
                    if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST"]))
                    {
                        sqlQueryParser.Sql(@"   AND DCS.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["CAR_STOCK_HOUSE_ID_LIST"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("IF_ONLINE_LIST") && !string.IsNullOrEmpty(dicParam["IF_ONLINE_LIST"]))
                    {
                        // IF_ONLINE_LIST is inlined as quoted text and applies alongside any
                        // single IF_ONLINE condition.
                        sqlQueryParser.Sql(@"   AND DCS.IF_ONLINE IN (" + ToSqlInList(dicParam["IF_ONLINE_LIST"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("HOST_LIMITR_EASON_ID_LIST") && !string.IsNullOrEmpty(dicParam["HOST_LIMITR_EASON_ID_LIST"]))
                    {
                        // Here limit reason ids are compared against the raw column, so rows with
                        // a null reason never match. The D branch wraps the same column in
                        // NVL(...,0).
                        sqlQueryParser.Sql(@"   AND DCS.HOST_LIMITR_EASON_ID IN (" + ToSqlInList(dicParam["HOST_LIMITR_EASON_ID_LIST"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                    {
                        // SUPPLY_STATUS is a comma list matched against VP.SUPPLY_STATUS of the
                        // dealer row joined above.
                        sqlQueryParser.Sql("AND VP.SUPPLY_STATUS IN (" + ToSqlInList(dicParam["SUPPLY_STATUS"].ToString()) + ")/*不供应车型*/");
                    }
                    int iNum;
                    // Same NUM parsing as in the IF_ONLINE "2" branch.
                    if (dicParam.ContainsKey("NUM") && dicParam["NUM"] != null && int.TryParse(dicParam["NUM"].ToString(), out iNum))
                    {
                        // The P query adds no ORDER BY, so this SQL does not fix which qualifying
                        // rows fall inside the cap.
                        sqlQueryParser.Sql("AND ROWNUM <=" + iNum);
                    }
                }
                else if (dicParam["IF_ONLINE"].ToString() != "2" && dicParam["DLR_TYPE"].ToString() == "D") //非采购（MD，CR，CS...）
                {
                    // The columns match the P query with two differences: OFFLINE_PER_DATE is
                    // returned raw, and FIRST_IN_HOSTSTOCK_DATE is converted to text in yyyy-mm-dd
                    // hh24:mi:ss form. A fifth table, T_VE_DB_VE_ORG_CAR_CONFIG, is joined so that
                    // only configurations enabled for the stock's dealer qualify.
                    sqlQueryParser.Sql(@"SELECT 0 IS_SELECTED,
                               DC.CAR_BRAND_CODE, /*品牌编码*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.BASE_SERIES_ID, /*基准车系ID*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               VP.COLORPRICE, /*颜色价格*/
                               VP.INCOLORPRICE, /*内饰价格*/
                               VP.CARRPRICE, /*车身单价*/
                               VP.DLRPURPRICE, /*车辆单价*/
                               DC.ETPT_CAR, /*ETPT车*/
                               DECODE(DC.ETPT_CAR, 'ET/PT', 'ETPT', '非ETPT') ETPT_CAR_NAME, /*ETPT车名*/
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
                               DCS.DFDLC_FLAG, /*甲厂车辆采购标识*/
                               DECODE(DCS.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*甲厂车辆采购标识名*/
                               DCS.DF_MOVE_FLAG, /*甲厂流转标识*/
                               DECODE(DCS.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*甲厂流转标识名*/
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
                               DCS.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                               DCS.LAST_PRE_INSTOCK_DATE, /*最新预计入库日期*/
                               DCS.ASSING_CODE, /*采购分配号*/
                               DCS.ASSIGN_DATE, /*采购配车时间*/
                               DCS.ASSING_PERSON, /*采购分配人*/
                               DCS.ASSIGN_FLAG, /*采购分配标志*/
                               DECODE(DCS.ASSIGN_FLAG, '1', '是', '否') ASSIGN_FLAG_NAME, /*采购分配标志名*/
                               DCS.ASSIGN_PRO_FLAG, /*采购分配过程中标志*/
                               DCS.OUT_COMFIRM_DATE, /*主机厂出货确认时间*/
                                DECODE(DCS.IF_ONLINE,
                                '0',
                               TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'yyyy-mm-dd hh24:mi:ss'),
                                '1',
                               TO_CHAR(DCS.LAST_PRE_INSTOCK_DATE,'yyyy-mm-dd hh24:mi:ss')) FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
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
                               VP.CAR_COST, /*车辆成本价*/
                               VP.SUBSIDY, /*补贴价*/
                               NVL(VP.DLRPURPRICE, 0) - NVL(VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /*总价*/
                               DCS.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                               DCS.CAR_COST_LIMIT, /*车辆成本限制*/
                               DECODE(DCS.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                               DCS.LIMIT_EASON_REMARK, /*限制原因备注*/
                               '1' DELIVER_MODE,
                               '1' PURCASH_TYPE_NAME1,
                               '1' INTERVENE_WAY,
                                (SELECT VAB.AREA_NAME
                                  FROM V_CYVATRA_VE_AREA_BRAND VAB
                                 WHERE VAB.AREA_ID = DCS.AREA_ID AND VAB.CAR_BRAND_CODE=DC.CAR_BRAND_CODE) AREA_NAME
                          FROM T_MDM_DLR_CAR           DC, /*车辆信息*/
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               V_VE_PRODUCE            VP,
                               T_VE_DB_VE_ORG_CAR_CONFIG OCC
                         WHERE DC.CAR_ID = DCS.CAR_ID
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                           AND DCS.MOVE_STATE IN ('HS001') /*库存车*/
                                            ");
                    // As in P, DLR_ID restricts the stock owner through DCS.DLR_ID.
                    sqlQueryParser.Sql("DLR_ID", @"   AND DCS.DLR_ID = @DLR_ID /*属于主机厂*/");
                    // The fixed rules match the P query with three exceptions. VP is not tied to
                    // DCS.DLR_ID, the enabled OCC configuration link is required, and the ETPT
                    // exclusion is commented out with --, so ETPT cars are eligible here.
                    sqlQueryParser.Sql(@"
                           AND VP.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND VP.CAR_COLOR_ID = DC.CAR_COLOR_ID
                           AND VP.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND DC.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID
                           AND DCS.DLR_ID = OCC.DLR_ID
                           AND OCC.IS_ENABLE = '1'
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
                           AND DCS.CAR_STOCK_HOUSE_ID IS NOT NULL /*整车仓库ID不为空*/
                           AND (DCS.DISCARD_SET = '0' OR DCS.DISCARD_SET IS NULL) /*无报废设置*/
                              /*AND DC.CAR_INCOLOR_NAME IS NOT NULL /*内饰颜色不为空:测试先注释*/
                           AND DCS.IS_ENABLE = '1'
                           AND DC.IS_ENABLE = '1'
                           AND SH.IS_ENABLE = '1'
                           AND NVL(DCS.OCF_FLAG, 0) <> '1' /*没有OCF分配*/
                        ");
                    // Area scoping behaves exactly as in the P branch, including the mandatory
                    // USER_ID.
                    if (dicParam.ContainsKey("USER_AREA") && dicParam["USER_AREA"] == "1")
                    {
                        if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
                        {
                            // Same quote doubling as in the P branch, e.g. x'y is written as
                            // 'x''y'.
                            sqlQueryParser.Sql(string.Format(@"   and nvl(dcs.area_id,'1') in (select area_id from 
                        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code='{1}') /*用户区域权限关联*/", dicParam["USER_ID"].Replace("'", "''"), (dicParam["CAR_BRAND_CODE"] ?? string.Empty).Replace("'", "''")));
                        }
                        else
                        {
                            throw new DataAccessException("USER_ID没有传入！");
                        }
                    }
                    // AREA_ID narrows by one area on top of any user-area condition.
                    sqlQueryParser.Sql("AREA_ID", @"   AND DCS.AREA_ID = @AREA_ID /*地区*/");
                    // VIN handling matches the P branch: several entries give an exact IN list and
                    // one entry gives LIKE.
                    if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
                    {
                        //VIN码查询
                        string sVIN = dicParam["VIN"].ToString().Trim();
                        string sVIN1 = sVIN.Trim(',');
                        if (sVIN1.Split(',').Length > 1)
                        {
                            sqlQueryParser.Sql("AND DCS.VIN IN (" + ToSqlInList(dicParam["VIN"].ToString()) + ")");
                        }
                        else
                        {
                            sqlQueryParser.Like("VIN", "   AND DCS.VIN LIKE @VIN /*VIN码*/");
                        }
                    }

                   
                    // Stock-type equality on the store table, registered under the IF_ONLINE key.
                    sqlQueryParser.Sql("IF_ONLINE", "   AND DCS.IF_ONLINE = @IF_ONLINE /*库存类型*/");
                    ////取专营店
                    sqlQueryParser.Sql("DLR_IDS", "   AND VP.DLR_ID = @DLR_IDS /*专营店：很重要必填*/");
                    // DLR_IDS ties the price view to the receiving dealer through @DLR_IDS, so
                    // prices, cost and supply status come from that dealer's VP rows.
                    if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
                    {
                        sqlQueryParser.Sql("DLR_IDS", "   AND VP.DLR_ID = @DLR_IDS /*专营店：很重要必填*/");             
                    }
                    else
                    {
                        // With no DLR_IDS but a USER_ID, the dealer scope would come from the
                        // user's dealers; with neither, this block adds no dealer condition.
                        if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                        {
                            // The lookup gets a dictionary holding only USER_ID, so no other
                            // request key reaches DCommonRule.
                            Dictionary<string, string> dCommonParam = new Dictionary<string, string>();
                            dCommonParam["USER_ID"] = dicParam["USER_ID"];
                            DCommonRule dcr = new DCommonRule();
                            //取专营店权限
                            string sSessionDealerId = dcr.QueryUserDealer(dCommonParam);
                            // The string from QueryUserDealer becomes a condition on VP.DLR_ID
                            // through GetQueryConditionUseOr.
                            sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(sSessionDealerId, "VP.DLR_ID",600));
                        }
                    }
                    // The single-value and list filters from here mirror the P branch, except for
                    // the limit state and limit reason handling.
                    sqlQueryParser.Sql("CAR_STOCK_HOUSE_ID", @"   AND DCS.CAR_STOCK_HOUSE_ID =@CAR_STOCK_HOUSE_ID /*仓库ID*/");
                    sqlQueryParser.Sql("CAR_BRAND_CODE", @"   AND DC.CAR_BRAND_CODE =@CAR_BRAND_CODE /*品牌编码*/");
                    sqlQueryParser.Sql("CAR_CONFIG_ID", @"   AND DC.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
                    sqlQueryParser.Sql("CAR_COLOR_ID", @"   AND DC.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
                    sqlQueryParser.Sql("CAR_INCOLOR_ID", @"   AND DC.CAR_INCOLOR_ID =@CAR_INCOLOR_ID /*内饰颜色ID*/");
                    // The date window uses the same IF_ONLINE switch and end-plus-one-day rule as
                    // in P.
                    if (dicParam.ContainsKey("IF_ONLINE") && dicParam["IF_ONLINE"].ToString() == "0")
                    {
                        //入库日期
                        sqlQueryParser.Sql("BEGIN_DATE", @"         AND DCS.FIRST_IN_HOSTSTOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                        sqlQueryParser.Sql("END_DATE", @"           AND DCS.FIRST_IN_HOSTSTOCK_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
                    }
                    if (dicParam.ContainsKey("IF_ONLINE") && dicParam["IF_ONLINE"].ToString() == "1")
                    {
                        //入库日期
                        sqlQueryParser.Sql("BEGIN_DATE", @"         AND DCS.LAST_PRE_INSTOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
                        sqlQueryParser.Sql("END_DATE", @"           AND DCS.LAST_PRE_INSTOCK_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
                    }

                    // As in P, a null long-stock flag is read as 0.
                    sqlQueryParser.Sql("LONG_STORE_LIMIT", @"   AND NVL(DCS.LONG_STORE_LIMIT,0) = @LONG_STORE_LIMIT /*长库存限制*/");
                    // No fixed ETPT exclusion exists in this branch, so ETPT_CAR can select either
                    // value here.
                    sqlQueryParser.Sql("ETPT_CAR", @"   AND NVL(DC.ETPT_CAR,0) = @ETPT_CAR /*ETPT车*/");
                    //颜色
                    if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
                    {
                        // Configuration ids go through GetQueryConditionUseOr with
                        // DC.CAR_CONFIG_ID, as in P.
                        sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "DC.CAR_CONFIG_ID", 600));
                    }
                    if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
                    {
                        sqlQueryParser.Sql(@"   AND DC.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) + ") /*颜色ID*/");
                    }
                    //内饰
                    if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
                    {
                        sqlQueryParser.Sql(@"   AND DC.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"].ToString()) + ") /*内饰ID*/");
                    }
                    if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                    {
                        sqlQueryParser.Sql(@"   AND DC.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST"]))
                    {
                        sqlQueryParser.Sql(@"   AND DCS.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["CAR_STOCK_HOUSE_ID_LIST"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("IF_ONLINE_LIST") && !string.IsNullOrEmpty(dicParam["IF_ONLINE_LIST"]))
                    {
                        // Stock-type list is inlined as quoted text, as in P.
                        sqlQueryParser.Sql(@"   AND DCS.IF_ONLINE IN (" + ToSqlInList(dicParam["IF_ONLINE_LIST"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("HOST_LIMIT_STATE") && !string.IsNullOrEmpty(dicParam["HOST_LIMIT_STATE"]))
                    {
                        // The HOST_LIMIT_STATE list exists only in D. NVL makes a null state count
                        // as 0, so including '0' also returns cars never limited. The fixed rule
                        // still keeps only states below 3 or null, so listed values of 3 or more
                        // match nothing.
                        sqlQueryParser.Sql(@"   AND NVL(DCS.HOST_LIMIT_STATE,0) IN (" + ToSqlInList(dicParam["HOST_LIMIT_STATE"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("HOST_LIMITR_EASON_ID_LIST") && !string.IsNullOrEmpty(dicParam["HOST_LIMITR_EASON_ID_LIST"]))
                    {
                        // Unlike P, a null limit reason is read as 0 here, so '0' in the list
                        // selects cars that have no reason.
                        sqlQueryParser.Sql(@"   AND NVL(DCS.HOST_LIMITR_EASON_ID,0) IN (" + ToSqlInList(dicParam["HOST_LIMITR_EASON_ID_LIST"].ToString()) + ") ");
                    }
                    if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
                    {
                        // SUPPLY_STATUS is checked on the receiving dealer's VP row.
                        sqlQueryParser.Sql("AND VP.SUPPLY_STATUS IN (" + ToSqlInList(dicParam["SUPPLY_STATUS"].ToString()) + ")/*不供应车型*/");
                    }
                    int iNum;
                    if (dicParam.ContainsKey("NUM") && dicParam["NUM"] != null && int.TryParse(dicParam["NUM"].ToString(), out iNum))
                    {
                        // The cap sits in the WHERE clause, and Oracle assigns ROWNUM before ORDER
                        // BY is applied. The first N qualifying rows are therefore taken, and only
                        // those are then sorted.
                        sqlQueryParser.Sql("AND ROWNUM <=" + iNum);
                    }

                    // Rows are ordered by the same date the SELECT shows as
                    // FIRST_IN_HOSTSTOCK_DATE, using the raw DATE value rather than the text. The
                    // key is first host stock-in for IF_ONLINE '0' and latest expected arrival for
                    // '1'; for any other value it is null, which Oracle places last in ascending
                    // order.
                    sqlQueryParser.Sql(@"     ORDER BY DECODE(DCS.IF_ONLINE,
                                '0',
                                DCS.FIRST_IN_HOSTSTOCK_DATE,
                                '1',
                                DCS.LAST_PRE_INSTOCK_DATE)   ");
                }
            }
            
            // All branches meet here. The whole request dictionary is passed to QueryPage together
            // with the assembled SQL, and its result is returned directly.
            return sqlQueryParser.QueryPage(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为带引号的SQL IN列表
        /// </summary>
        private static string ToSqlInList(string value)
        {
            // Collects the quoted items; parts that end up empty are skipped rather than becoming
            // ''.
            List<string> items = new List<string>();
            // Split on ',' ignores quoting, so a quoted value containing a comma is cut into two
            // parts.
            foreach (string part in value.Split(','))
            {
                string item = part.Trim();
                // An item already wrapped in single quotes is unwrapped and its doubled quotes
                // collapsed, so 'a''b' is not quoted twice. A lone ' has length 1 and is left as
                // it is.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // This check runs after unwrapping, so an empty quoted item '' is dropped too.
                if (item.Length == 0)
                {
                    continue;
                }
                // Every single quote is doubled before wrapping: raw a'b and pre-quoted 'a''b'
                // both become 'a''b'.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            // With no items the result is NULL, giving IN (NULL), which no row satisfies because a
            // comparison with NULL is never true. For example, "A, ,'B'" returns 'A','B'.
            return items.Count == 0 ? "NULL" : string.Join(",", items.ToArray());
        }

    }
}
