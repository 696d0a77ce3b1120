/*
 * Builds and runs one Oracle query that lists or counts host-plant stock cars for the stock-type
 * codes a caller selects. InitStockCarDetailInfoPage first checks the required keys of dicParam.
 * It then turns the optional filters into one shared text of AND conditions (PubSql_Brand),
 * collecting their bound values in dicValue as it goes. Next it picks one SQL text for each code
 * in STOCK_TYPE and joins those texts with UNION, and when TOTAL_TYPE is "0" it wraps that union
 * in a GROUP BY that counts cars. BuildInList turns a comma list into numbered @ placeholders and
 * writes their values into the same dicValue, so the filter text and its values stay in step. The
 * finished SQL text and dicValue go to DBVairable together, either for the whole result or for one
 * page.
 */
using System;
using System.Collections.Generic;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        /// <summary>
        /// 主机厂 -- 库存车详细信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitStockCarDetailInfoPage(IDictionary<string, object> dicParam)
        {        
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Collects every value bound to an @ placeholder in the SQL text. Each filter below
            // adds its key at the same moment it appends the matching placeholder, and HOST is
            // added after the loop, so the keys must match the placeholder names exactly.
            // Dictionary.Add throws ArgumentException on a key that is already present, while
            // BuildInList writes through the indexer and overwrites instead.
            IDictionary<string, object> dicValue = new Dictionary<string, object>();

            // Receives the raw comma-separated list of stock-type codes from STOCK_TYPE, for
            // example "2,6". It is split further down into stockArray, and each element there
            // selects one branch of the union.
            string stockType = string.Empty;
            string showType = string.Empty;
            string totalType = string.Empty;

            //库存类型
            if (!dicParam.ContainsKey("STOCK_TYPE") || string.IsNullOrEmpty(dicParam["STOCK_TYPE"].ToString()))
            {
                // A missing key or an empty value stops the method before any SQL is built. A key
                // whose value is null is not caught by this check: calling ToString on it throws a
                // NullReferenceException first, and the same holds for every other required key
                // below.
                throw new Exception("请选择库存类型！");
            }
            else
            {
                // Kept exactly as sent, without trimming, so spaces around the codes survive into
                // the split items and can make a code miss its case label.
                stockType = dicParam["STOCK_TYPE"].ToString();
            }

            //显示方式
            if (!dicParam.ContainsKey("SHOW_TYPE") || string.IsNullOrEmpty(dicParam["SHOW_TYPE"].ToString()))
            {
                // The display mode is required in the same way as the stock type: a missing key or
                // an empty value aborts with an exception before any query text exists.
                throw new Exception("请选择显示方式！");
            }
            else
            {
                showType = dicParam["SHOW_TYPE"].ToString();
            }
            //合计方式
            if (!dicParam.ContainsKey("TOTAL_TYPE") || string.IsNullOrEmpty(dicParam["TOTAL_TYPE"].ToString()))
            {
                // TOTAL_TYPE is required as well. Only the exact string "0" turns on the grouped
                // count query later on. Any other non-empty value keeps one row per car.
                throw new Exception("请选择显示方式！");
            }
            else
            {
                totalType = dicParam["TOTAL_TYPE"].ToString();
            }


            // ExeSql accumulates the full union of all selected stock types and is what finally
            // gets executed. Only the loop over stockArray writes it, so it stays an empty string
            // when STOCK_TYPE splits into no codes at all.
            string ExeSql = string.Empty;
            // ExeSql1 holds the SQL for the code handled in the current loop pass. Each recognised
            // case reassigns it, but nothing resets it between passes. An unrecognised code
            // therefore keeps the text of the code before it, or the empty string on the first
            // pass.
            string ExeSql1 = string.Empty;

            // Splits on commas and drops empty entries but does not trim. "1,,3" yields {"1","3"},
            // while "1, 3" yields {"1"," 3"}, and " 3" then matches no case label in the switch.
            string[] stockArray = stockType.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            #region 公共sql
            // Base SELECT shared by most stock types. It joins the car master M to its store row A
            // on VIN, and also joins the configuration view B, the warehouse C, body colour D and
            // interior colour E. The derived purchase-order set F is outer-joined on VIN, so a car
            // without a match still appears, with null ASSGIN_ columns. The text ends inside the
            // WHERE clause, so every fragment appended to it must begin with AND. ROWNUM = 1 in
            // the two scalar subqueries keeps each to at most one warehouse name per VIN. The
            // column list must match ExeSql_all, OUTCONFIRMSTOCK and DSBYZSTOCK in count and
            // order, because these texts are combined with UNION.
            string PubSql = @"SELECT M.CAR_ID /*车籍ID*/,
                                           M.VIN /*VIN*/,

   （ 
      SELECT   RR.CAR_HOUSE_NAME FROM  t_Ve_Bu_In_Store_Order_d  UU INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE RR
      
      ON UU.CAR_STOCK_HOUSE_ID=RR.CAR_STOCK_HOUSE_ID      
       where  1=1 and instock_type='H4'  AND  ROWNUM =1 and  m.vin = uu.vin    
   )  INCAR_HOUSE_NAME /*预定转入仓库*/,
   
   
        （   
      SELECT TT.CAR_HOUSE_NAME FROM  t_Ve_Bu_Out_Store_Order_d
      YY INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE  TT
      ON YY.CAR_STOCK_HOUSE_ID=TT.CAR_STOCK_HOUSE_ID      
       where  1=1 and out_store_type='H11'  AND  ROWNUM =1 and  m.vin = YY.vin    
   )OUTCAR_HOUSE_NAME /*转出仓库*/,
   (C.CAR_HOUSE_NAME) as  LCAR_HOUSE_NAME /*当前仓库 */,
                                           M.CAR_BRAND_CODE /*品牌编码*/,
                                           B.CAR_BRAND_CN /*品牌名称*/,
                                           M.ETPT_CAR, /*ETPT车*/
                                           DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                           M.TRAN_TYPE, /*变速箱类型*/
                                           M.PRDDUCE_ADDR, /*产地*/
                                           M.ENGINE_NO, /*发动机号*/
                                           M.QUALIFIED_CERT_NO, /*合格证号*/
                                           M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                                        TO_CHAR(   M.OFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')OFFLINE_DATE, /*下线日期*/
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
                                           A.DFDLC_FLAG, /*东风车辆采购标识*/
                                           DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*东风车辆采购标识名*/
                                           A.DF_MOVE_FLAG, /*东风流转标识*/
                                           DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*东风流转标识名*/
                                           A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                           DECODE(NVL(A.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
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
TO_CHAR( A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE
                                          , /*主机店第一次入库日期*/
TO_CHAR( A.LAST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                                         
                                        TO_CHAR( A.FIRST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS')FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                         TO_CHAR( A.LAST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_OUT_HOSTSTOCK_DATE,/*主机店最一次出库日期*/
                                           A.ASSIGN_STATE, /*专营店销售配车状态*/
                                           A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/
                                           A.REMARK, /*专营店_备注*/
                                           A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                           DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                           C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                           C.ANSWER_CODE, /*ANSWER仓库编码*/
                                           A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                           A.CAR_COST_LIMIT, /*车辆成本限制*/
                                           DECODE(A.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                           A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                           A.AREA_ID,
                                           (SELECT VA.AREA_NAME
                                              FROM V_CYVATRA_VE_AREA_BRAND VA
                                             WHERE VA.AREA_ID = A.AREA_ID
                                               AND VA.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME,
                                           F.AREA_ID AS ASSGIN_AREA_ID,
                                           F.AREA_NAME AS ASSGIN_AREA_NAME,
                                           F.DLR_NAME AS ASSGIN_DLR_NAME,
                                           B.SERIES_ORDER_NO,
                                           B.BASE_SERIES_ORDER_NO,
                                           B.SMALL_CAR_TYPE_ORDER_NO,
                                           B.CAR_CONFIG_ORDER_NO
                                      FROM T_MDM_DLR_CAR M,
                                           T_MDM_DLR_CAR_STORE A,
                                           VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                           T_VE_DB_CAR_STOCK_HOUSE C,
                                           T_MDM_CAR_COLOR D,
                                           T_MDM_CAR_INCOLOR E,
                                           (SELECT POD.VIN, POM.DLR_ID, DLR.DLR_SHORT_NAME AS DLR_NAME, DLR.AREA_ID, DLR.AREA_NAME
                                              FROM T_VE_BU_PUR_ORDER   POM,
                                                   T_VE_BU_PUR_ORDER_D POD,
                                                   V_CYVATRA_DLR_ORG_VE  DLR
                                             WHERE POM.PUR_ORDER_ID = POD.PUR_ORDER_ID
                                               AND DLR.TREE_TYPE = '1'
                                               AND DLR.DLR_ID = POM.DLR_ID
                                               AND POD.PUR_STATUS <>'Z'
                                               AND ROWNUM<1) F
                                     WHERE 1 = 1
                                       AND M.VIN = A.VIN
                                       AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                       AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                       AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                                       AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                       AND A.VIN = F.VIN(+)  
                                ";

            // Gathers the optional filters as AND conditions. It is complete before the stock-type
            // loop runs because every branch of the union appends the same text, so a filter here
            // narrows all selected stock types alike. It remains empty when none of the optional
            // keys is given.
            string PubSql_Brand = string.Empty;
            // Keeps the placeholder list built for CAR_BRAND_CODE so the USER_ID filter can reuse
            // the same brand placeholders without binding any new values. It stays null when no
            // brand is given.
            string brandInList = null;

            #region 根据条件拼接固定sql
            // Each optional filter is skipped when its key is absent or its value prints as an
            // empty string. The filters are independent of one another and are simply ANDed
            // together in the order they appear here.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
            {
                // Each brand code becomes its own bound placeholder. "A,B" gives
                // "@BRAND_CODE_0_,@BRAND_CODE_1_", with dicValue["BRAND_CODE_0_"] = "A" and
                // dicValue["BRAND_CODE_1_"] = "B".
                brandInList = BuildInList(dicParam["CAR_BRAND_CODE"].ToString(), "BRAND_CODE_", dicValue);
                // Only placeholder names are placed inside the IN list; the brand codes themselves
                // travel separately in dicValue. The result is kept in brandInList for the zone
                // subquery further down.
                PubSql_Brand += "  AND M.CAR_BRAND_CODE IN (" + brandInList + ")/*品牌编码*/";
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {

                // Configuration IDs are handed to StringHelper.GetQueryConditionUseOr together
                // with the column text M.CAR_CONFIG_ID and the number 600, and whatever text it
                // returns is appended unchanged. Unlike the brand filter, nothing is added to
                // dicValue here, so any values the returned text needs are carried inside the text
                // itself.
                PubSql_Brand += StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "M.CAR_CONFIG_ID",600);
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
            {

                // Body colour IDs use the same helper and the same number, compared against
                // M.CAR_COLOR_ID. As with the configuration filter, no value is added to dicValue.
                PubSql_Brand += StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"].ToString(), "M.CAR_COLOR_ID",600);
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
            {

                // Interior colour IDs use the same helper in the same way, against
                // M.CAR_INCOLOR_ID.
                PubSql_Brand += StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"].ToString(), "M.CAR_INCOLOR_ID",600);
            }
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString() != string.Empty)
            {
                // A VIN value whose first comma comes after its first character is treated as a
                // list. "V1,V2" has IndexOf(',') = 2, so it goes to IN with the placeholders
                // VIN_LIST_0_ and VIN_LIST_1_. A single VIN, or a value whose only comma is at
                // position 0, falls through to the LIKE branch.
                if (dicParam["VIN"].ToString().IndexOf(',') > 0)
                {
                    // The list branch reuses BuildInList with its own prefix, VIN_LIST_, so its
                    // keys cannot collide with the BRAND_CODE_ keys written earlier into the same
                    // dicValue.
                    PubSql_Brand += "  AND M.VIN IN (" + BuildInList(dicParam["VIN"].ToString(), "VIN_LIST_", dicValue) + ")/*VIN*/";
                }
                else {
                    // The single VIN is compared with LIKE against the value exactly as given. No
                    // wildcards are added, so the condition only matches a wider set of VINs if
                    // the caller includes % or _ in the value.
                    PubSql_Brand += "  AND M.VIN LIKE @VIN/*VIN*/";
                    // Binds the original object from dicParam, not its string form, under the key
                    // VIN, which matches the @VIN placeholder just written.
                    dicValue.Add("VIN", dicParam["VIN"]);

                }
               
            }

            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString() != string.Empty)
            {

                // Warehouse IDs are tested against the store row's A.CAR_STOCK_HOUSE_ID through
                // the same helper, so this filter reads the store table and not the joined
                // warehouse alias C.
                PubSql_Brand += StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), "A.CAR_STOCK_HOUSE_ID",600);
            }

            if (dicParam.ContainsKey("BEGIN_DATE_NUM") && dicParam["BEGIN_DATE_NUM"].ToString() != string.Empty)
            {
                // The date compared depends on IF_ONLINE: '1' takes the store's OFFLINE_PER_DATE
                // and '0' takes the car's OFFLINE_DATE. For any other value, null included, DECODE
                // returns null, the comparison is not true, and the row drops out. The bound
                // string must fit the mask 'yyyy-mm-dd hh24:mi:ss.ff6', or TO_TIMESTAMP raises an
                // error when the query runs.
                PubSql_Brand += @"   AND ((DECODE(A.IF_ONLINE,'1',A.OFFLINE_PER_DATE,'0', M.OFFLINE_DATE) >=
                                       TO_TIMESTAMP(@BEGIN_DATE_NUM, 'yyyy-mm-dd hh24:mi:ss.ff6')))";
                // Binds the raw object from dicParam, whereas the month filters below bind the
                // result of ToString().
                dicValue.Add("BEGIN_DATE_NUM", dicParam["BEGIN_DATE_NUM"]);
            }
            if (dicParam.ContainsKey("END_DATE_NUM") && dicParam["END_DATE_NUM"].ToString() != string.Empty)
            {
                // Adding 1 to the timestamp moves the bound one day later, and the comparison is
                // strict. An END_DATE_NUM at midnight of day D therefore keeps cars up to the last
                // instant of day D and excludes midnight of day D+1.
                PubSql_Brand += @"  AND ((DECODE(A.IF_ONLINE,'1',A.OFFLINE_PER_DATE,'0', M.OFFLINE_DATE) <
                                       TO_TIMESTAMP(@END_DATE_NUM, 'yyyy-mm-dd hh24:mi:ss.ff6')+1))";

                // Bound under END_DATE_NUM, which matches the placeholder in the condition just
                // appended.
                dicValue.Add("END_DATE_NUM", dicParam["END_DATE_NUM"]);
            }
            if (dicParam.ContainsKey("BEGIN_MONTH") && dicParam["BEGIN_MONTH"].ToString() != string.Empty)
            {
                // Uses the same DECODE choice of date as the day filters. When both the day pair
                // and the month pair are supplied, all four conditions apply together, so the
                // effective range is the overlap of the two ranges.
                PubSql_Brand += @"    AND DECODE(A.IF_ONLINE,
                         '1',
                         A.OFFLINE_PER_DATE,
                         '0',
                         M.OFFLINE_DATE) >=  TO_TIMESTAMP(@BEGIN_MONTH, 'yyyy-mm-dd hh24:mi:ss.ff6')";
                // The month start is bound as a string and must follow the same timestamp mask as
                // the day filters.
                dicValue.Add("BEGIN_MONTH", dicParam["BEGIN_MONTH"].ToString());
            }
            if (dicParam.ContainsKey("END_MONTH") && dicParam["END_MONTH"].ToString() != string.Empty)
            {
                // Same one-day shift as the END_DATE_NUM filter: the strict comparison against the
                // end value plus 1 keeps the whole last day inside the range.
                PubSql_Brand += @"    AND DECODE(A.IF_ONLINE,
                         '1',
                         A.OFFLINE_PER_DATE,
                         '0',
                         M.OFFLINE_DATE) < TO_TIMESTAMP(@END_MONTH, 'yyyy-mm-dd hh24:mi:ss.ff6')+1";
                // Bound as a string under END_MONTH, matching the placeholder just appended.
                dicValue.Add("END_MONTH", dicParam["END_MONTH"].ToString());
            }

            // 根据当前登录的用户ID  获取对应的 区域ID 进行查询
            if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
            {
                // When brands were filtered, the user's zone settings are narrowed to those same
                // brands by reusing the existing @BRAND_CODE_ placeholders, so no further values
                // need binding. If brandInList is null, or the brand input held only commas and
                // produced an empty list, the extra condition is left out entirely.
                string userBrandList = string.IsNullOrEmpty(brandInList) ? string.Empty : " and us.car_brand_code IN (" + brandInList + ")";
                // The {0} slot receives the brand condition. NVL maps a missing area to '1' on
                // both sides, so a car with no AREA_ID passes when the user has a setting row
                // whose AREA_ID is null or '1'. A car whose area has no setting row for this user
                // is excluded.
                PubSql_Brand = PubSql_Brand + string.Format(@" AND NVL(A.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
from t_ve_db_zone_user_set us  where 1=1
AND us.USER_ID=@USER_ID{0})", userBrandList);
                // Bound as a string under USER_ID, which is the placeholder used inside the zone
                // subquery.
                dicValue.Add("USER_ID", dicParam["USER_ID"].ToString());
            }

            if (dicParam.ContainsKey("AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["AREA_ID_LIST"].ToString()))
            {
                // Area IDs go to the same helper with the expression nvl(A.area_id,'1') as the
                // column text. Cars without an area are therefore compared as area '1', the same
                // way the USER_ID filter treats them.
                PubSql_Brand += EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["AREA_ID_LIST"].ToString(), "nvl(A.area_id,'1')",600);
            }

            #endregion

            #region 页面外部sql

            // ConstSqlTop and ConstSqlBottom wrap the union as the inline view DT and count CAR_ID
            // per group, giving NUM. The columns named here must exist in the first member of the
            // union, since a UNION takes its column names from its first SELECT. Every
            // non-aggregate expression selected here appears again in the GROUP BY below.
            string ConstSqlTop = @"SELECT  DT.AREA_ID,
                                       NVL(DT.AREA_NAME,'未配置区域') AS AREA_NAME,
                                       DT.CAR_STOCK_HOUSE_ID,
                                       DT.CAR_HOUSE_NAME,
                                       DT.CAR_BRAND_CODE,
                                       DT.CAR_BRAND_CN,
                                       DT.SERIES_ORDER_NO,
                                       DT.CAR_SERIES_CNCODE,
                                       DT.BASE_SERIES_ORDER_NO,
                                       DT.BASE_SERIES_CNCODE,
                                       DT.SMALL_CAR_TYPE_ORDER_NO,
                                       DT.SMALL_CAR_TYPE_CODE,
                                       DT.SMALL_CAR_TYPE_CN,
                                       DT.CAR_CONFIG_ORDER_NO,
                                       DT.CAR_CONFIG_CODE,
                                       DT.CAR_INCOLOR_NAMECODE,
                                       DT.CAR_COLOR_NAMECODE,                                                                                                               
                                       COUNT(DT.CAR_ID) AS NUM
                                  FROM ( ";


            // Each distinct combination of the grouping keys yields one row whose NUM is the
            // number of cars in it. Two cars that differ in any key, even only in interior colour,
            // land in separate rows. A null area name is grouped under the fixed label that is
            // also displayed.
            string ConstSqlBottom = @" ) DT
                        GROUP BY DT.AREA_ID, 
                                NVL(DT.AREA_NAME,'未配置区域'),    
                                DT.CAR_STOCK_HOUSE_ID,
                                DT.CAR_HOUSE_NAME,
                                DT.CAR_BRAND_CODE,
                                DT.CAR_BRAND_CN,                                                                
                                DT.SERIES_ORDER_NO,
                                DT.CAR_SERIES_CNCODE,
                                DT.BASE_SERIES_ORDER_NO,
                                DT.BASE_SERIES_CNCODE,
                                DT.SMALL_CAR_TYPE_ORDER_NO,
                                DT.SMALL_CAR_TYPE_CODE,
                                DT.SMALL_CAR_TYPE_CN,
                                DT.CAR_CONFIG_ORDER_NO,
                                DT.CAR_CONFIG_CODE,
                                DT.CAR_INCOLOR_NAMECODE,
                                DT.CAR_COLOR_NAMECODE                                                        
                        
                                ";

            //库存显示合并到库存类型下
            if (dicParam.ContainsKey("STOCK_SHOW") && dicParam["STOCK_SHOW"].ToString() == "1")
            {
                // With STOCK_SHOW "1", rows are ordered by warehouse directly after area, so each
                // warehouse's rows stay together. Every ORDER BY column is also a GROUP BY key,
                // which the grouped query requires.
                ConstSqlBottom = ConstSqlBottom + @"ORDER BY DT.AREA_ID,
                                 DT.CAR_STOCK_HOUSE_ID,
                                 DT.SERIES_ORDER_NO,
                                 DT.BASE_SERIES_ORDER_NO, 
                                 DT.SMALL_CAR_TYPE_ORDER_NO,
                                 DT.CAR_CONFIG_ORDER_NO";
            }
            else {
                // Any other STOCK_SHOW value, or none, orders by area and then by the series, base
                // series, type and configuration order numbers. Rows from different warehouses can
                // therefore interleave within one area.
                ConstSqlBottom = ConstSqlBottom + @"ORDER BY DT.AREA_ID,
                                 DT.SERIES_ORDER_NO,
                                 DT.BASE_SERIES_ORDER_NO, 
                                 DT.SMALL_CAR_TYPE_ORDER_NO,
                                 DT.CAR_CONFIG_ORDER_NO";
            }
            #endregion

            #endregion

            // PubSql_T keeps cars whose IF_ONLINE is '0' or null, since NVL turns null into 0.
            // Every code from 1 to 22 appends it after its own fragment.
            string PubSql_T = "AND NVL(A.IF_ONLINE,0)='0'";
            // PubSql_I keeps only IF_ONLINE '1'. The codes 24 and above reuse fragments of lower
            // codes with this condition instead of PubSql_T: 24 pairs with 2, 29 with 7, 33 with
            // 11, 34 with 12, 35 with 13, 38 with 16, 39 with 17, 41 with 19, 42 with 20 and 43
            // with 21.
            string PubSql_I = "AND NVL(A.IF_ONLINE,0)='1'";

            #region 库存类型

            //入库车
            string MOVE_STATE_INSTOCK =
            @"AND C.DLR_ID=@HOST/*=主机厂*/
                      AND A.MOVE_STATE IN('HS001','PM400','PM600','HS081','HS082')
                      AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE='B' OR A.HOST_QUALITY_STATE IS NULL)
                      AND NOT EXISTS (SELECT 'X' FROM T_VE_BU_PUR_ORDER_D DD WHERE DD.CAR_ID=M.CAR_ID AND DD.PUR_STATUS='700')                      
                      AND A.DLR_ID=@HOST /*=主机厂*/";





            #endregion

            #region 库存筛选
            //库存筛选sql
            string ExeSql_all = @"SELECT M.CAR_ID /*车籍ID*/,
                                       M.VIN /*VIN*/,
  （ 
      SELECT   RR.CAR_HOUSE_NAME FROM  t_Ve_Bu_In_Store_Order_d  UU INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE RR
      
      ON UU.CAR_STOCK_HOUSE_ID=RR.CAR_STOCK_HOUSE_ID      
       where  1=1 and instock_type='H4'  AND  ROWNUM =1 and  m.vin = uu.vin    
   )  INCAR_HOUSE_NAME /*预定转入仓库*/,
   
   
        （   
      SELECT TT.CAR_HOUSE_NAME FROM  t_Ve_Bu_Out_Store_Order_d
      YY INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE  TT
      ON YY.CAR_STOCK_HOUSE_ID=TT.CAR_STOCK_HOUSE_ID      
       where  1=1 and out_store_type='H11'  AND  ROWNUM =1 and  m.vin = YY.vin    
   )OUTCAR_HOUSE_NAME /*转出仓库*/,
   (C.CAR_HOUSE_NAME) as  LCAR_HOUSE_NAME /*当前仓库 */,
                                       M.CAR_BRAND_CODE /*品牌编码*/,
                                       B.CAR_BRAND_CN /*品牌名称*/,
                                       M.ETPT_CAR, /*ETPT车*/
                                       DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                       M.TRAN_TYPE, /*变速箱类型*/
                                       M.PRDDUCE_ADDR, /*产地*/
                                       M.ENGINE_NO, /*发动机号*/
                                       M.QUALIFIED_CERT_NO, /*合格证号*/
                                       M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
   TO_CHAR(   M.OFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')OFFLINE_DATE, /*下线日期*/
                                      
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
                                       A.DFDLC_FLAG, /*东风车辆采购标识*/
                                       DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*东风车辆采购标识名*/
                                       A.DF_MOVE_FLAG, /*东风流转标识*/
                                       DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*东风流转标识名*/
                                       A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                       DECODE(NVL(A.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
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

TO_CHAR( A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE
                                          , /*主机店第一次入库日期*/
TO_CHAR( A.LAST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                                         
                                        TO_CHAR( A.FIRST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS')FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                         TO_CHAR( A.LAST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_OUT_HOSTSTOCK_DATE,/*主机店最一次出库日期*/
                                    
                                    
                                    
                                    
                                       A.ASSIGN_STATE, /*专营店销售配车状态*/
                                       A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/
                                       A.REMARK, /*专营店_备注*/
                                       A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                       DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                       C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                       C.ANSWER_CODE, /*ANSWER仓库编码*/
                                       A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                       A.CAR_COST_LIMIT, /*车辆成本限制*/
                                       DECODE(A.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                       A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                       A.AREA_ID,
                                       (SELECT VA.AREA_NAME
                                          FROM V_CYVATRA_VE_AREA_BRAND VA
                                         WHERE VA.AREA_ID = A.AREA_ID
                                           AND VA.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME,
                                       H.AREA_ID AS ASSGIN_AREA_ID,
                                       H.AREA_NAME AS ASSGIN_AREA_NAME,
                                       H.DLR_SHORT_NAME AS ASSGIN_DLR_NAME,
                                       B.SERIES_ORDER_NO,
                                       B.BASE_SERIES_ORDER_NO,
                                       B.SMALL_CAR_TYPE_ORDER_NO,
                                       B.CAR_CONFIG_ORDER_NO
                                  FROM T_MDM_DLR_CAR           M,
                                       T_MDM_DLR_CAR_STORE     A,
                                       VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                       T_VE_DB_CAR_STOCK_HOUSE C,
                                       T_VE_BU_PUR_ORDER_D     D,
                                       T_VE_BU_PUR_ORDER       E,
                                       T_MDM_CAR_COLOR         F,
                                       T_MDM_CAR_INCOLOR       G,
                                       V_CYVATRA_DLR_ORG_VE        H
                                 WHERE 1 = 1
                                   AND M.VIN = A.VIN
                                   AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                   AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                   AND F.CAR_COLOR_ID = M.CAR_COLOR_ID
                                   AND G.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                   AND D.CAR_ID = M.CAR_ID
                                   AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                                   AND D.PUR_STATUS = '600'
                                   AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042')
                                   AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE = 'B' OR
                                       A.HOST_QUALITY_STATE IS NULL)
                                  -- AND M.ETPT_CAR = 'ET/PT'
                                   AND E.DLR_ID = H.DLR_ID(+)
                                   AND A.DLR_ID = @HOST /*=主机厂*/
                                   AND C.DLR_ID = @HOST /*=主机厂*/
                        ";



            //一般库存
            string GENERAL_STOCK =
            @"AND C.DLR_ID=@HOST /*=主机厂*/
                        AND A.MOVE_STATE='HS088'                        
                        AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE='B' OR A.HOST_QUALITY_STATE IS NULL)
                        AND A.DLR_ID=@HOST /*=主机厂*/ ";

            //普通库存
            string ORDINARY_STOCK = @"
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



            // Keeps cars with HOST_QUALITY_STATE 'B' that are in one of five move states and not
            // assigned (ASSIGN_FLAG not '1', null counting as 0). Both the store row and its
            // warehouse must belong to @HOST. Codes 3 is the only one that uses it.
            string NQSTOCK = @"AND C.DLR_ID=@HOST /*=主机厂*/
                               AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'
                               AND A.HOST_QUALITY_STATE='B'
                               AND A.MOVE_STATE IN('HS001','PM400','PM600','HS081','HS082')";

            // Uses the same ownership and assignment conditions as NQSTOCK, but requires quality
            // 'A' or null and the single move state 'HS081'. Code 4 uses it.
            string NPSTOCK = @"AND C.DLR_ID=@HOST /*=主机厂*/
                               AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'
                               AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                               AND A.MOVE_STATE IN ('HS081')";



            //在途库存
            string PRSTOCK = @"AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND A.MOVE_STATE IN ('PR800','PR801','PR009')
                               AND A.CAR_STOCK_HOUSE_ID IS NULL
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'";

            //已销车-待开票
            string DKPSTOCK = @"AND C.DLR_ID=@HOST /*=主机厂*/
                               AND A.DLR_ID=@HOST /*=主机厂*/
                               
                               AND A.MOVE_STATE='HS082'
                               AND NVL(A.ASSIGN_FLAG,0)<>'1'
                               AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            //等待出货确认车辆
            string OUTCONFIRMSTOCK = @"SELECT M.CAR_ID /*车籍ID*/,
                                       M.VIN /*VIN*/,

（ 
      SELECT   RR.CAR_HOUSE_NAME FROM  t_Ve_Bu_In_Store_Order_d  UU INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE RR
      
      ON UU.CAR_STOCK_HOUSE_ID=RR.CAR_STOCK_HOUSE_ID      
       where  1=1 and instock_type='H4'  AND  ROWNUM =1 and  m.vin = uu.vin    
   )  INCAR_HOUSE_NAME /*预定转入仓库*/,
   
   
        （   
      SELECT TT.CAR_HOUSE_NAME FROM  t_Ve_Bu_Out_Store_Order_d
      YY INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE  TT
      ON YY.CAR_STOCK_HOUSE_ID=TT.CAR_STOCK_HOUSE_ID      
       where  1=1 and out_store_type='H11'  AND  ROWNUM =1 and  m.vin = YY.vin    
   )OUTCAR_HOUSE_NAME /*转出仓库*/,
   (C.CAR_HOUSE_NAME) as  LCAR_HOUSE_NAME /*当前仓库 */,

                                       M.CAR_BRAND_CODE /*品牌编码*/,
                                       B.CAR_BRAND_CN /*品牌名称*/,
                                       M.ETPT_CAR, /*ETPT车*/
                                       DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                       M.TRAN_TYPE, /*变速箱类型*/
                                       M.PRDDUCE_ADDR, /*产地*/
                                       M.ENGINE_NO, /*发动机号*/
                                       M.QUALIFIED_CERT_NO, /*合格证号*/
                                       M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                                         TO_CHAR(   M.OFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')OFFLINE_DATE, /*下线日期*/
                                      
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
                                       A.DFDLC_FLAG, /*东风车辆采购标识*/
                                       DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*东风车辆采购标识名*/
                                       A.DF_MOVE_FLAG, /*东风流转标识*/
                                       DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*东风流转标识名*/
                                       A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                       DECODE(NVL(A.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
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


TO_CHAR( A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE
                                          , /*主机店第一次入库日期*/
TO_CHAR( A.LAST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
   
                TO_CHAR( A.FIRST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS')FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                         TO_CHAR( A.LAST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_OUT_HOSTSTOCK_DATE,/*主机店最一次出库日期*/                                      
                        
                                     
                                       A.ASSIGN_STATE, /*专营店销售配车状态*/
                                       A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/
                                       A.REMARK, /*专营店_备注*/
                                       A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                       DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                       C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                       C.ANSWER_CODE, /*ANSWER仓库编码*/
                                       A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                       A.CAR_COST_LIMIT, /*车辆成本限制*/
                                       DECODE(A.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                       A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                       A.AREA_ID,
                                       (SELECT VA.AREA_NAME
                                          FROM V_CYVATRA_VE_AREA_BRAND VA
                                         WHERE VA.AREA_ID = A.AREA_ID
                                           AND VA.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME,
                                       H.AREA_ID AS ASSGIN_AREA_ID,
                                       H.AREA_NAME AS ASSGIN_AREA_NAME,
                                       H.DLR_SHORT_NAME AS ASSGIN_DLR_NAME,
                                       B.SERIES_ORDER_NO,
                                       B.BASE_SERIES_ORDER_NO,
                                       B.SMALL_CAR_TYPE_ORDER_NO,
                                       B.CAR_CONFIG_ORDER_NO
                                  FROM T_MDM_DLR_CAR           M,
                                       T_MDM_DLR_CAR_STORE     A,
                                       VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                       T_VE_DB_CAR_STOCK_HOUSE C,
                                       T_VE_BU_PUR_ORDER_D     D,
                                       T_VE_BU_PUR_ORDER       E,
                                       T_MDM_CAR_COLOR         F,
                                       T_MDM_CAR_INCOLOR       G,
                                       V_CYVATRA_DLR_ORG_VE      H
                                 WHERE 1 = 1
                                   AND M.CAR_ID = A.CAR_ID
                                   AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                   AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                   AND F.CAR_COLOR_ID = M.CAR_COLOR_ID
                                   AND G.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                   AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                                   AND M.CAR_ID = D.CAR_ID
                                   AND D.PUR_STATUS = '600' /*等待出货确认指示*/
                                   AND E.DLR_ID=H.DLR_ID(+)    
                                   AND C.DLR_ID = @HOST /*=主机厂*/
                                   AND A.DLR_ID = @HOST /*=主机厂*/";

            //配送车
            string PSSTOCK = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                               
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND A.MOVE_STATE IN ('HS019')";

            //限制库存
            string LIMITSTOCK = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND A.MOVE_STATE='HS001'
                                AND NVL(A.HOST_LIMIT_STATE,0) IN ('1','2')";

            //ETPT库存
            string ETPTSTOCK = @"AND A.DLR_ID=@HOST
                                
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND M.ETPT_CAR='ET/PT'
                                AND A.MOVE_STATE IN ('HS001','PM400','PM600','HS081','HS082')";


            //转库限制
            string ZKSTOCK = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND A.MOVE_STATE='HS001'
                                AND (NVL(A.HOST_LIMIT_STATE,0)='3'
                                   OR NVL(A.SHIFT_OUT_STOCK_LIMIT,0)='1')";

            //经销商不一致车辆
            string DSBYZSTOCK = @"SELECT M.CAR_ID /*车籍ID*/,
                                           M.VIN /*VIN*/,
（ 
      SELECT   RR.CAR_HOUSE_NAME FROM  t_Ve_Bu_In_Store_Order_d  UU INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE RR
      
      ON UU.CAR_STOCK_HOUSE_ID=RR.CAR_STOCK_HOUSE_ID      
       where  1=1 and instock_type='H4'  AND  ROWNUM =1 and  m.vin = uu.vin    
   )  INCAR_HOUSE_NAME /*预定转入仓库*/,
   
   
        （   
      SELECT TT.CAR_HOUSE_NAME FROM  t_Ve_Bu_Out_Store_Order_d
      YY INNER  JOIN T_VE_DB_CAR_STOCK_HOUSE  TT
      ON YY.CAR_STOCK_HOUSE_ID=TT.CAR_STOCK_HOUSE_ID      
       where  1=1 and out_store_type='H11'  AND  ROWNUM =1 and  m.vin = YY.vin    
   )OUTCAR_HOUSE_NAME /*转出仓库*/,
   (C.CAR_HOUSE_NAME) as  LCAR_HOUSE_NAME /*当前仓库 */,

                                           M.CAR_BRAND_CODE /*品牌编码*/,
                                           B.CAR_BRAND_CN /*品牌名称*/,
                                           M.ETPT_CAR, /*ETPT车*/
                                           DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                           M.TRAN_TYPE, /*变速箱类型*/
                                           M.PRDDUCE_ADDR, /*产地*/
                                           M.ENGINE_NO, /*发动机号*/
                                           M.QUALIFIED_CERT_NO, /*合格证号*/
                                           M.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/

   TO_CHAR(   M.OFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')OFFLINE_DATE, /*下线日期*/
                                          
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
                                           A.DFDLC_FLAG, /*东风车辆采购标识*/
                                           DECODE(A.DFDLC_FLAG, '1', '是', '否') FDLC_FLAG_NAME, /*东风车辆采购标识名*/
                                           A.DF_MOVE_FLAG, /*东风流转标识*/
                                           DECODE(A.DF_MOVE_FLAG, '1', '是', '否') DF_MOVE_FLAG_NAME, /*东风流转标识名*/
                                           A.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                           DECODE(NVL(A.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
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


TO_CHAR( A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE
                                          , /*主机店第一次入库日期*/
TO_CHAR( A.LAST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
   
                TO_CHAR( A.FIRST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS')FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                                         TO_CHAR( A.LAST_OUT_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_OUT_HOSTSTOCK_DATE,/*主机店最一次出库日期*/                                      
                        
                                         
                                           A.ASSIGN_STATE, /*专营店销售配车状态*/
                                           A.ASSIGN_ORDER_CODE, /*专营店销售配车关联单号*/
                                           A.REMARK, /*专营店_备注*/
                                           A.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                                           DECODE(A.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                                           C.CAR_HOUSE_CODE, /*车辆仓库编码*/
                                           C.ANSWER_CODE, /*ANSWER仓库编码*/
                                           A.DLR_CHECK_DATE, /*专营店DLC选择时间*/
                                           A.CAR_COST_LIMIT, /*车辆成本限制*/
                                           DECODE(A.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                                           A.LIMIT_EASON_REMARK /*限制原因备注*/,
                                           A.AREA_ID,
                                           (SELECT VA.AREA_NAME
                                              FROM V_CYVATRA_VE_AREA_BRAND VA
                                             WHERE VA.AREA_ID = A.AREA_ID
                                               AND VA.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME,
                                           H.AREA_ID AS ASSGIN_AREA_ID,
                                           H.AREA_NAME AS ASSGIN_AREA_NAME,
                                           H.DLR_SHORT_NAME AS ASSGIN_DLR_NAME,
                                           B.SERIES_ORDER_NO,
                                           B.BASE_SERIES_ORDER_NO,
                                           B.SMALL_CAR_TYPE_ORDER_NO,
                                           B.CAR_CONFIG_ORDER_NO
                                      FROM T_MDM_DLR_CAR           M,
                                           T_MDM_DLR_CAR_STORE     A,
                                           VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                           T_VE_DB_CAR_STOCK_HOUSE C,
                                           T_VE_BU_PUR_ORDER_D     D,
                                           T_VE_BU_PUR_ORDER       E,
                                           T_MDM_CAR_COLOR         F,
                                           T_MDM_CAR_INCOLOR       G,
                                           V_CYVATRA_DLR_ORG_VE      H
                                     WHERE 1 = 1
                                       AND M.VIN = A.VIN
                                       AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                       AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                       AND F.CAR_COLOR_ID = M.CAR_COLOR_ID
                                       AND G.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                       AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                                       AND M.VIN = D.VIN
                                       AND NVL(A.ASSIGN_FLAG, 0) <> '1'
                                       AND E.DLR_ID=H.DLR_ID(+)
                                       AND EXISTS (SELECT 'X'
                                              FROM T_VE_BU_SALE_ORDER_D SD, T_VE_BU_SALE_ORDER SM
                                             WHERE 1 = 1
                                               AND SM.DLR_ID = @HOST
                                               AND SM.SALE_ORDER_ID = SD.SALE_ORDER_ID
                                               AND SD.DELIVERY_DLR_ID IS NOT NULL
                                               AND SD.DELIVERY_DLR_ID <> SM.DLR_ID
                                               AND D.DELIVERY_DLR_ID = SD.DELIVERY_DLR_ID)
                                       AND E.PURCHASE_ORDER_TYPE_ID = '2'
                                       AND D.PUR_STATUS = '910'
                                       AND A.MOVE_STATE = 'SM004'
                                       AND D.DELIVERY_DLR_ID <> D.DLR_ID
                                       --AND D.CAR_ID + 0 <> 0
                                       AND NOT EXISTS (SELECT 'X'
                                              FROM T_VE_BU_PUR_RETURN_ORDER_D RD
                                             WHERE RD.RETURN_STATUS IN ('101', '600')
                                               AND D.VIN = RD.VIN)
                        ";


            // Accepts unassigned, non-ETPT cars of quality 'A' or null in move state HS001 or
            // HS082. HOST_LIMIT_STATE must be 0 to 3, with null counting as 0, or '10' with no
            // ASSING_CODE. The NOT EXISTS subquery also requires A.MOVE_STATE = 'HS082', so it can
            // only exclude HS082 cars that have a purchase detail in status 600 or 700. An HS001
            // car is never excluded by it.
            string ASSIGNABLESTOCK = @"
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                AND A.MOVE_STATE IN ('HS001','HS082')
                                AND (NVL(A.HOST_LIMIT_STATE,0) IN ('1','2','3','0') OR (NVL(A.HOST_LIMIT_STATE,0)='10' AND A.ASSING_CODE IS NULL))
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND M.ETPT_CAR IS NULL
                                AND NOT EXISTS (SELECT 'X'
                                FROM T_VE_BU_PUR_ORDER_D PD
                                WHERE PD.CAR_ID=A.CAR_ID
                                AND PD.PUR_STATUS IN ('600','700')
                                AND A.MOVE_STATE ='HS082')";

            //租借限制
            string LEASESTOCK = @"AND A.MOVE_STATE='HS001'
                                AND (NVL(A.HOST_LIMIT_STATE,0)=4 OR NVL(A.LEASE_LIMIT,0)='1')
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                ";

            // Passes only HOST_LIMIT_STATE '2'. A null limit state becomes 0 through NVL and is
            // therefore excluded here, unlike in ASSIGNABLESTOCK. Move states HS001 and HS082 and
            // quality 'A' or null are required, and codes 17 and 39 use it.
            string ETPTDFSTOCK = @"AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND A.MOVE_STATE IN ('HS001','HS082')
                                AND NVL(A.HOST_LIMIT_STATE,0) IN ('2')
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            #region 高级筛选库存

            //PDI限制
            string PDILIMIT = @"
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND A.MOVE_STATE='HS001'
                                AND NVL(A.PDI_LIMIT,0)='1'
                                AND M.ETPT_CAR IS NULL
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            //超库存限制
            string OBOVEKCXZ = @"
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.MOVE_STATE IN ('HS001')
                                AND NVL(A.OVER_STORE_LIMIT,0)='1'
                                AND M.ETPT_CAR IS NULL
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            //租赁借限制
            string OBZLJXZ = @"
                                AND A.DLR_ID=@HOST /*=主机厂*/
                                AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                AND C.DLR_ID=@HOST /*=主机厂*/
                                AND A.MOVE_STATE='HS001'
                                AND NVL(A.LEASE_LIMIT,0)='1'
                                AND M.ETPT_CAR IS NULL
                                AND (A.HOST_QUALITY_STATE='A' OR A.HOST_QUALITY_STATE IS NULL)";

            //长库存
            string OBZKC = @" AND C.DLR_ID=@HOST /*=主机厂*/
                                 AND A.DLR_ID=@HOST /*=主机厂*/
                                 AND A.MOVE_STATE='HS001'
                                 AND NVL(A.ASSIGN_FLAG,0)<>'1'
                                 AND M.ETPT_CAR IS NULL
                                 AND A.LONG_STORE_LIMIT='1'";

            #endregion



            #endregion

            // The loop index is also read after each switch to decide whether the current text
            // opens the union or is appended to it.
            int i;





            // With no codes, the whole block is skipped. ExeSql then stays empty, and the grouped
            // wrapper is not applied either.
            if (stockArray.Length > 0)
            {
                // Codes are handled in the order given. That order changes only the text order of
                // the union members, not which rows come back, because UNION removes duplicate
                // rows whatever their order.
                for (i = 0; i < stockArray.Length; i++)
                {
                    // Matching is exact on the string. Codes such as "8", "9", "18" or "23" have
                    // no case label and fall to default.
                    switch (stockArray[i])
                    {
                        // Code 1 is itself a three-member union. The first member is PubSql with
                        // MOVE_STATE_INSTOCK: five move states, quality A, B or null, and no
                        // purchase detail for the car in status 700. The second is the standalone
                        // ExeSql_all query, and the third is PubSql with GENERAL_STOCK, which
                        // requires move state HS088. Each member carries PubSql_T and the shared
                        // filters, so none of them escapes the optional filters.
                        case "1":
                            ExeSql1 = PubSql + MOVE_STATE_INSTOCK + PubSql_T + PubSql_Brand;
                            // ExeSql_all is a complete SELECT with its own FROM and WHERE. It
                            // needs purchase detail status 600 and move states PL040 to PL042, and
                            // it names its colour, order and dealer tables F, G, D, E and H. The
                            // shared filters can be appended to it only because they refer solely
                            // to the aliases M and A, which every standalone SELECT defines the
                            // same way.
                            ExeSql1 = ExeSql1 + @" UNION " + ExeSql_all + PubSql_T + PubSql_Brand;
                            // GENERAL_STOCK requires both the warehouse and the store row to
                            // belong to @HOST, but it adds no assignment condition.
                            ExeSql1 = ExeSql1 + @" UNION " + PubSql + GENERAL_STOCK + PubSql_T + PubSql_Brand;
                            ExeSql1 = ExeSql1 + PubSql_T + PubSql_Brand; ;
                            break;
                        case "2":
                            // Code 2 uses ORDINARY_STOCK: unassigned cars in move state HS001 with
                            // quality 'A' or null and no ETPT mark. Each of the transfer, lease,
                            // PDI, over-store and logistics flags must be other than '1', and
                            // HOST_LIMIT_STATE must be '0' or null.
                            ExeSql1 = PubSql + ORDINARY_STOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "3":
                            // Code 3 uses NQSTOCK, so it returns only quality 'B' cars, combined
                            // here with IF_ONLINE '0' or null.
                            ExeSql1 = PubSql + NQSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "4":
                            // Code 4 uses NPSTOCK, combined with IF_ONLINE '0' or null.
                            ExeSql1 = PubSql + NPSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "5":
                            // Cars selected by PRSTOCK have a null CAR_STOCK_HOUSE_ID, so an inner
                            // join to C would drop every one of them. Replace turns that join into
                            // an Oracle outer join (+), so these cars stay with null C columns.
                            // The match is on exact text, so any change to the spacing of that
                            // join in PubSql leaves the inner join in place and this code returns
                            // no rows. PRSTOCK checks only A.DLR_ID, because a C.DLR_ID condition
                            // would be null for these rows.
                            ExeSql1 = PubSql.Replace("AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID", "AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID(+)") + PRSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "6":
                            // DKPSTOCK takes unassigned cars in move state HS082 with quality 'A'
                            // or null, where both the warehouse and the store row belong to @HOST.
                            ExeSql1 = PubSql + DKPSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "7":
                            // OUTCONFIRMSTOCK is a complete SELECT that joins A to M on CAR_ID
                            // rather than VIN, and joins purchase detail D with status '600'. It
                            // has no move-state condition, so it returns each such car of @HOST
                            // whatever its move state. A car with several matching detail rows
                            // yields several rows, and the UNION collapses the identical ones.
                            ExeSql1 = OUTCONFIRMSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "10":
                            // PSSTOCK takes unassigned cars in move state HS019 whose store row
                            // and warehouse both belong to @HOST.
                            ExeSql1 = PubSql + PSSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "11":
                            // LIMITSTOCK takes HS001 cars with HOST_LIMIT_STATE '1' or '2'. A null
                            // limit state becomes 0 through NVL and is excluded.
                            ExeSql1 = PubSql + LIMITSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "12":
                            // ETPTSTOCK requires ETPT_CAR 'ET/PT' and one of five move states. It
                            // checks only A.DLR_ID and not the warehouse owner, so the warehouse
                            // of a car it returns can belong to another dealer.
                            ExeSql1 = PubSql + ETPTSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "13":
                            // ZKSTOCK takes HS001 cars with quality 'A' or null whose
                            // HOST_LIMIT_STATE is '3' or whose SHIFT_OUT_STOCK_LIMIT is '1'.
                            // Ownership is checked only through the warehouse's C.DLR_ID.
                            ExeSql1 = PubSql + ZKSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "14":
                            // DSBYZSTOCK is a complete SELECT. It requires purchase order type
                            // '2', detail status '910', move state 'SM004' and a delivery dealer
                            // different from the ordering dealer. A sale order of @HOST with the
                            // same delivery dealer must exist, and no return detail in status 101
                            // or 600 may exist for the VIN. @HOST appears only inside the EXISTS
                            // subquery, not on A or C.
                            ExeSql1 = DSBYZSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "15":
                            // Code 15 selects the assignable set described with ASSIGNABLESTOCK,
                            // under IF_ONLINE '0' or null.
                            ExeSql1 = PubSql + ASSIGNABLESTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "16":
                            // LEASESTOCK accepts HS001 cars whose HOST_LIMIT_STATE is 4 or whose
                            // LEASE_LIMIT is '1'. Either condition is enough.
                            ExeSql1 = PubSql + LEASESTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "17":
                            // Code 17 selects the limit-state-2 set of ETPTDFSTOCK under IF_ONLINE
                            // '0' or null.
                            ExeSql1 = PubSql + ETPTDFSTOCK + PubSql_T + PubSql_Brand;
                            break;
                        case "19":
                            // PDILIMIT takes unassigned, non-ETPT HS001 cars with PDI_LIMIT '1'
                            // and quality 'A' or null. Like ETPTSTOCK, it checks ownership only on
                            // A.DLR_ID.
                            ExeSql1 = PubSql + PDILIMIT + PubSql_T + PubSql_Brand;
                            break;
                        case "20":
                            // OBOVEKCXZ is the same shape as PDILIMIT but tests OVER_STORE_LIMIT
                            // '1', and it also requires the warehouse to belong to @HOST.
                            ExeSql1 = PubSql + OBOVEKCXZ + PubSql_T + PubSql_Brand;
                            break;
                        case "21":
                            // OBZLJXZ tests only LEASE_LIMIT '1'. LEASESTOCK, used by code 16,
                            // also accepts HOST_LIMIT_STATE 4, so code 21 can return fewer cars
                            // than code 16.
                            ExeSql1 = PubSql + OBZLJXZ + PubSql_T + PubSql_Brand;
                            break;
                        case "22":
                            // OBZKC requires LONG_STORE_LIMIT '1' and sets no quality condition,
                            // so quality 'B' cars are included too.
                            ExeSql1 = PubSql + OBZKC + PubSql_T + PubSql_Brand;
                            break;
                        case "24":
                            // Same ordinary-stock fragment as code 2, but limited to IF_ONLINE
                            // '1'.
                            ExeSql1 = PubSql + ORDINARY_STOCK + PubSql_I + PubSql_Brand;
                            break;
                        case "29":
                            // Same standalone out-confirm query as code 7, but limited to
                            // IF_ONLINE '1'.
                            ExeSql1 = OUTCONFIRMSTOCK + PubSql_I + PubSql_Brand;
                            break;
                        case "33":
                            // LIMITSTOCK again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + LIMITSTOCK + PubSql_I + PubSql_Brand;
                            break;
                        case "34":
                            // ETPTSTOCK again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + ETPTSTOCK + PubSql_I + PubSql_Brand;
                            break;
                        case "35":
                            // ZKSTOCK again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + ZKSTOCK + PubSql_I + PubSql_Brand;
                            break;
                        case "38":
                            // LEASESTOCK again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + LEASESTOCK + PubSql_I + PubSql_Brand;
                            break;
                        case "39":
                            // ETPTDFSTOCK again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + ETPTDFSTOCK + PubSql_I + PubSql_Brand;
                            break;
                        case "41":
                            // PDILIMIT again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + PDILIMIT + PubSql_I + PubSql_Brand;
                            break;
                        case "42":
                            // OBOVEKCXZ again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + OBOVEKCXZ + PubSql_I + PubSql_Brand;
                            break;
                        case "43":
                            // OBZLJXZ again, with IF_ONLINE '1'.
                            ExeSql1 = PubSql + OBZLJXZ + PubSql_I + PubSql_Brand;
                            break;
                        // An unrecognised code leaves ExeSql1 untouched, and the union step below
                        // still runs for it.
                        default:
                            break;
                    }

                    if (i > 0)
                    {
                        // From the second code on, each text is appended as " UNION   (...)". For
                        // "2,6", ExeSql ends as "(ordinary stock) UNION   (pending-invoice
                        // stock)". UNION, not UNION ALL, removes identical rows, so a car that
                        // matches two selected types is listed once, and in the grouped form it is
                        // counted once.
                        ExeSql = ExeSql + " UNION   (" + ExeSql1 + ")";
                    }
                    else
                    {
                        // The first code starts ExeSql fresh, replacing its empty initial value,
                        // and wraps it in parentheses like every later member.
                        ExeSql = "(" + ExeSql1 + ")";
                    }
                }

                // Only the exact value "0" produces the counting query. Its ORDER BY comes from
                // ConstSqlBottom as chosen by STOCK_SHOW.
                if (totalType == "0")
                {
                    // The union becomes the inline view DT between the grouped SELECT head and the
                    // GROUP BY/ORDER BY tail, so the columns selected from DT must exist in the
                    // union's first member.
                    ExeSql = ConstSqlTop + ExeSql + ConstSqlBottom;
                }
                else
                {
                    ConstSqlBottom = @"ORDER BY  CAR_BRAND_CODE,
                                          SERIES_ORDER_NO,
                                          BASE_SERIES_ORDER_NO,
                                          SMALL_CAR_TYPE_ORDER_NO,
                                          CAR_CONFIG_CODE";
                } 
            }

            //经销商ID
            dicValue.Add("HOST", dicParam["HOST"].ToString());

            // HOST must be in dicParam: the line just above reads it without a check, and every
            // stock fragment compares against @HOST. For IS_ALL, only the exact string "1" returns
            // every row without paging.
            if (dicParam.ContainsKey("IS_ALL") && dicParam["IS_ALL"].ToString() == "1")
            {
                IDictionary<string, object> dicresult = new Dictionary<string, object>();
                // The whole result is stored under StaticConstant.DT_RESULT in a new dictionary,
                // which is the only entry the caller receives on this path.
                dicresult[StaticConstant.DT_RESULT] = DBVairable.QueryDataByVairable(ExeSql, dicValue, string.Empty, null);
                return dicresult;
            }
            else if (dicParam.ContainsKey("IS_EXCEL"))
            {
                // IS_EXCEL only needs to be present, whatever its value, so IS_EXCEL "0" still
                // returns every row. This branch builds the same unpaged result as the IS_ALL
                // branch.
                IDictionary<string, object> dicresult = new Dictionary<string, object>();
                dicresult[StaticConstant.DT_RESULT] = DBVairable.QueryDataByVairable(ExeSql, dicValue, string.Empty, null);
                return dicresult;
            }
            else
            {
                // Paged path: both PAGE_NO and PAGE_NUM are required. A missing key throws
                // KeyNotFoundException, and a non-numeric value makes Convert.ToInt32 throw
                // FormatException. Unlike the other two branches, the dictionary from
                // QueryPageDataByVairable is returned as it comes.
                return DBVairable.QueryPageDataByVairable(ExeSql, Convert.ToInt32(dicParam[StaticConstant.PAGE_NO].ToString()), dicValue, string.Empty, null, Convert.ToInt32(dicParam[StaticConstant.PAGE_NUM].ToString()));
            }
        }

        /// <summary>
        /// Turns a comma list into bound placeholders. Each item is trimmed and stripped of one
        /// enclosing pair of single quotes, then stored in dicValue under prefix + index + "_". The
        /// placeholder names come back joined by commas for use inside IN (...). Because it writes
        /// through the indexer rather than Add, a second call with the same prefix overwrites
        /// earlier values instead of throwing.
        /// </summary>
        private static string BuildInList(string values, string prefix, IDictionary<string, object> dicValue)
        {
            // Empty entries are removed before numbering, so "A,,B" gives indexes 0 and 1, not 0
            // and 2. An item made only of spaces survives the split and becomes an empty string
            // after trimming, which is still bound as a value.
            string[] items = values.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> names = new List<string>();
            // The index k counts items after the split, so placeholder numbers are always
            // consecutive from 0.
            for (int k = 0; k < items.Length; k++)
            {
                // Trimming lets "A, B" bind "B" rather than " B".
                string item = items[k].Trim();
                // The Length >= 2 test keeps a lone "'" from being treated as both the opening and
                // the closing quote; Substring(1, -1) would throw on it. "'A'" becomes "A", "''"
                // becomes an empty string, and "'A" keeps its single quote.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // For prefix "VIN_LIST_", the third item is named VIN_LIST_2_ and appears in the
                // SQL text as @VIN_LIST_2_.
                string name = prefix + k + "_";
                // Stores the item as a string under the bare name, without the @, which is how the
                // other keys in dicValue are written too.
                dicValue[name] = item;
                names.Add("@" + name);
            }
            // Returns the names joined by commas, for example "@VIN_LIST_0_,@VIN_LIST_1_". When
            // every entry was empty, the result is an empty string.
            return string.Join(",", names.ToArray());
        }
    }
}
