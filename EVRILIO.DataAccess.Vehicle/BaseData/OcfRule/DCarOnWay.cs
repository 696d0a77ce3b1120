/*
 * Lists vehicles that have left on a purchase order and are in transit to a dealer, showing brand,
 * model, colours, order number and status name. Both query methods build the same SQL and filters:
 * the first returns every row as a DataTable and the second hands the query to QueryPage. Colour,
 * configuration and brand filters arrive as comma lists and are turned into quoted IN lists by
 * ToInList. The dealer filter comes from DLR_ID_LIST or, when that is absent, from the dealers
 * assigned to USER_ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// 综合系统收车在途
    /// </summary>
    public class DCarOnWay
    {
        /// <summary>
        /// 查询综合系统收车在途数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarOnWayData(IDictionary<String, String> dicParam)
        {
            // A row qualifies only when the order line has an outbound confirmation date and
            // status '700'. Its stock record's move state must also be one of the five listed, or
            // be 'PR009' with the dealer id 'HOST'. The status name is looked up under 'VE0212'
            // from the move state, and OUTDATE is formatted as text on a 24-hour clock.
            var parser = new SqlQueryParser().Sql(@"SELECT PRODUCT.CAR_BRAND_CN,
                                   CAR.VIN,
                                   CAR.ENGINE_NO,
                                   PRODUCT.CAR_SERIES_CNCODE,
                                   PRODUCT.BASE_SERIES_CNCODE,
                                   PRODUCT.SMALL_CAR_TYPE_CN,
                                   PRODUCT.CAR_CONFIG_CODE, /*车型配置*/
                                   PRODUCT.CAR_COLOR_NAMECODE,
                                   PRODUCT.CAR_INCOLOR_NAMECODE,
                                   D.PUR_ORDER_CODE, /*采购单号*/
                                   f_db_getlookvalue('VE0212', CAR_STORE.MOVE_STATE, null) STATUSNAME, /*状态名称*/                                   
                                   DLR.DLR_SHORT_NAME, /*专营店名称*/
                               to_char(D.OUT_CONFIRIM_DATE,'yyyy-mm-dd hh24:mi:ss' )AS OUTDATE /*出门日期*/
                              FROM T_VE_BU_PUR_ORDER            M,
                                   T_VE_BU_PUR_ORDER_D          D,
                                   V_VE_BASE_CARTYPECONFIGCOLOR PRODUCT,
                                   T_MDM_DLR_CAR                CAR,
                                   V_CYVATRA_DLR_ORG_VE               DLR,
                                   T_MDM_DLR_CAR_STORE          CAR_STORE
                             WHERE D.PUR_ORDER_ID = M.PUR_ORDER_ID
                               AND D.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                               AND D.CAR_COLOR_ID = PRODUCT.CAR_COLOR_ID
                               AND D.CAR_INCOLOR_ID = PRODUCT.CAR_INCOLOR_ID
                               AND CAR.VIN = D.VIN
                               AND DLR.DLR_ID = D.DLR_ID
                               AND CAR.VIN = CAR_STORE.VIN
                            /*   AND ((M.PUR_STATUS = '700' AND
                                   CAR_STORE.MOVE_STATE IN
                                   ('PM700', 'PM800', 'PM990', 'PL040', 'PL041', 'PL042')) OR
                                   (CAR_STORE.MOVE_STATE = 'PR009' AND
                                   d.pur_order_d_id in
                                   (select rtn.pur_order_d_id from t_Ve_Bu_Pur_Return_Order_D rtn)))
                               AND M.PURCHASE_ORDER_TYPE_ID IN
                                   (SELECT TPE.ORDER_TYPE_ID FROM T_VE_DB_ORDER_TYPE TPE) */
                               AND D.OUT_CONFIRIM_DATE IS NOT NULL
                               AND D.PUR_STATUS = '700'
                               AND ((CAR_STORE.MOVE_STATE IN
                                   ('PM700', 'PM800', 'PL040', 'PL041', 'PL042')) OR
                                   (CAR_STORE.MOVE_STATE = 'PR009' AND CAR_STORE.DLR_ID = 'HOST'))

                        ");
            //验证车身颜色是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !String.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // The raw comma list is requoted by ToInList, so C1, C2 gives IN ('C1','C2').
                parser.Sql(@"   AND PRODUCT.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID"]) + ")");
            }

            //验证车型配置是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !String.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // Configuration ids are requoted the same way as colours.
                parser.Sql(@"   AND PRODUCT.CAR_CONFIG_ID IN (" + ToInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }

            //验证专营店是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("DLR_ID_LIST") && !String.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                //如果专营店不为空 则加入查询条件
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "D.DLR_ID", 600));
            }
            else
            {
                // With no DLR_ID_LIST, dicParam must contain USER_ID, and the dealer list assigned
                // to it is passed to the helper exactly as returned.
                IDictionary<string, string> iDic = new Dictionary<string, string>();
                //赋值当前USER_ID
                iDic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string sDlrCodeList = dCommonRule.QueryUserDealer(iDic);

                //将查询到的专营店列表加入车型车型查询条件
                parser.Sql(StringHelper.GetQueryConditionUseOr(sDlrCodeList, "D.DLR_ID", 600));

            }

            //验证品牌是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The brand filter applies to the vehicle record's brand, not to the product
                // view's brand.
                parser.Sql(@"   AND CAR.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            // Ordering follows the product hierarchy from brand down to configuration and is
            // appended after all filters.
            parser.Sql(@"   ORDER BY PRODUCT.CAR_BRAND_CODE,
                                      PRODUCT.SERIES_ORDER_NO,
                                      PRODUCT.BASE_SERIES_ORDER_NO,
                                      PRODUCT.SMALL_CAR_TYPE_ORDER_NO,
                                      PRODUCT.CAR_CONFIG_ORDER_NO
                        ");
            // Every matching row is returned at once, with no paging.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// Builds the same SQL and filters as QueryCarOnWayData and differs only in returning the
        /// dictionary from QueryPage; keep the two texts and filter blocks in step when changing
        /// either.
        /// </summary>
        public IDictionary<string, object> QueryCarOnWayDataPage(IDictionary<String, String> dicParam)
        {
            var parser = new SqlQueryParser().Sql(@"SELECT PRODUCT.CAR_BRAND_CN,
                                   CAR.VIN,
                                   CAR.ENGINE_NO,
                                   PRODUCT.CAR_SERIES_CNCODE,
                                   PRODUCT.BASE_SERIES_CNCODE,
                                   PRODUCT.SMALL_CAR_TYPE_CN,
                                   PRODUCT.CAR_CONFIG_CODE, /*车型配置*/
                                   PRODUCT.CAR_COLOR_NAMECODE,
                                   PRODUCT.CAR_INCOLOR_NAMECODE,
                                   D.PUR_ORDER_CODE, /*采购单号*/
                                   f_db_getlookvalue('VE0212', CAR_STORE.MOVE_STATE, null) STATUSNAME, /*状态名称*/                                   
                                   DLR.DLR_SHORT_NAME, /*专营店名称*/
                                  to_char(D.OUT_CONFIRIM_DATE,'yyyy-mm-dd hh24:mi:ss' )AS OUTDATE /*出门日期*/
                              FROM T_VE_BU_PUR_ORDER            M,
                                   T_VE_BU_PUR_ORDER_D          D,
                                   V_VE_BASE_CARTYPECONFIGCOLOR PRODUCT,
                                   T_MDM_DLR_CAR                CAR,
                                   V_CYVATRA_DLR_ORG_VE               DLR,
                                   T_MDM_DLR_CAR_STORE          CAR_STORE
                             WHERE D.PUR_ORDER_ID = M.PUR_ORDER_ID
                               AND D.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                               AND D.CAR_COLOR_ID = PRODUCT.CAR_COLOR_ID
                               AND D.CAR_INCOLOR_ID = PRODUCT.CAR_INCOLOR_ID
                               AND CAR.VIN = D.VIN
                               AND DLR.DLR_ID = D.DLR_ID
                               AND CAR.VIN = CAR_STORE.VIN
                           /*    AND ((M.PUR_STATUS = '700' AND
                                   CAR_STORE.MOVE_STATE IN
                                   ('PM700', 'PM800', 'PM990', 'PL040', 'PL041', 'PL042')) OR
                                   (CAR_STORE.MOVE_STATE = 'PR009' AND
                                   d.pur_order_d_id in
                                   (select rtn.pur_order_d_id from t_Ve_Bu_Pur_Return_Order_D rtn)))
                               AND M.PURCHASE_ORDER_TYPE_ID IN
                                   (SELECT TPE.ORDER_TYPE_ID FROM T_VE_DB_ORDER_TYPE TPE) */
                               AND D.OUT_CONFIRIM_DATE IS NOT NULL
                               AND D.PUR_STATUS = '700'
                               AND ((CAR_STORE.MOVE_STATE IN
                                   ('PM700', 'PM800', 'PL040', 'PL041', 'PL042')) OR
                                   (CAR_STORE.MOVE_STATE = 'PR009' AND CAR_STORE.DLR_ID = 'HOST'))
                        ");
            //验证车身颜色是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !String.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // Same colour filter as the unpaged query.
                parser.Sql(@"   AND PRODUCT.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID"]) + ")");
            }

            //验证车型配置是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !String.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                parser.Sql(@"   AND PRODUCT.CAR_CONFIG_ID IN (" + ToInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }

            //验证专营店是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("DLR_ID_LIST") && !String.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                //如果专营店不为空 则加入查询条件
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "D.DLR_ID", 600));
            }
            else
            {
                // With no DLR_ID_LIST, USER_ID must be present in dicParam.
                IDictionary<string, string> iDic = new Dictionary<string, string>();
                //赋值当前USER_ID
                iDic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string sDlrCodeList = dCommonRule.QueryUserDealer(iDic);

                //将查询到的专营店列表加入车型车型查询条件
                parser.Sql(StringHelper.GetQueryConditionUseOr(sDlrCodeList, "D.DLR_ID", 600));

            }

            //验证品牌是否为空或者是NULL,如果不是才进行查询
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                parser.Sql(@"   AND CAR.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            parser.Sql(@"   ORDER BY PRODUCT.CAR_BRAND_CODE,
                                      PRODUCT.SERIES_ORDER_NO,
                                      PRODUCT.BASE_SERIES_ORDER_NO,
                                      PRODUCT.SMALL_CAR_TYPE_ORDER_NO,
                                      PRODUCT.CAR_CONFIG_ORDER_NO
                        ");
            // Paging is delegated to QueryPage using the same dicParam.
            return parser.QueryPage(dicParam);
        }

        /// <summary>
        /// Turns a comma list into SQL string literals. Each item is trimmed, one pair of
        /// surrounding single quotes is removed, inner quotes are doubled and the item is quoted
        /// again. For example, " A ,'B',O'K" gives 'A','B','O''K'. An empty item, as in A,,B,
        /// becomes '' rather than being dropped.
        /// </summary>
        private static string ToInList(string value)
        {
            var items = value.Split(',')
                .Select(s => s.Trim())
                .Select(s => s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'") ? s.Substring(1, s.Length - 2) : s)
                .Select(s => "'" + s.Replace("'", "''") + "'");
            return String.Join(",", items);
        }
    }
}
