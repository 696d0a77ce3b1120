/*
 * Builds and runs one Oracle query that returns purchase-order detail lines for an Excel export,
 * with one row per order line and columns aliased to the sheet's Chinese headers. The query joins
 * order lines to their header, vehicle configuration, dealer, stock record and stock house, and
 * adds two expected roll-off dates taken from the latest delivery-time feedback. Each filter in
 * the parameter dictionary is turned into an AND clause. Multi-value filters are written into the
 * SQL as quoted IN lists through QuotePurOrderInList, or through StringHelper. Single-value
 * filters use @ placeholders that get their values from the same dictionary when the query runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Collections;
using System.Data.Common;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 采购单订单导出EXCEL
        /// </summary>
        /// <param name="dicParam">查询用Dictionary</param>
        /// <returns>查询结果</returns>
        public DataTable QueryPurOrderCancelForExcel(IDictionary<string, string> dicParam)
        {
            // The parser gathers SQL fragments in the order of the calls, so the WITH clause must
            // be added first, every AND filter after the base WHERE, and ORDER BY last; moving a
            // fragment after ORDER BY would make the SQL invalid.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // TEMP keeps only feedback rows with IS_LAST_BACK = '1' and turns BACK_TIME_TYPE into
            // a column name. For example, type 3 becomes 'TYPE3', and PIVOT lays these out as one
            // row per LINK_ORDER_ID with nine date columns. MAX picks one date if several rows
            // share a type. The (+) join on TEMP keeps lines with no feedback, whose dates come
            // back null. The join on DCS by VIN is inner, so lines with no stock record for their
            // VIN are not returned.
            sqlParser.Sql(@"WITH TEMP AS (
                            SELECT TYPE1 /*首次到店预计日期*/,
                                   TYPE2 /*首次到库预计日期*/,
                                   TYPE3 /*首次预计车辆下线日*/,
                                   TYPE4 /*预计到店日期*/,
                                   TYPE5 /*预计到库日期*/,
                                   TYPE6 /*预计车辆下线日期*/,
                                   TYPE7 /*实际到店日期*/,
                                   TYPE8 /*实际到库日期*/,
                                   TYPE9 /*实际车辆下线日期*/,
                                   LINK_ORDER_ID
                              FROM (SELECT DTD.FEEDBACK_DATE,
                                           'TYPE' || DTD.BACK_TIME_TYPE DELIVERY_NOTE_TYPE,
                                           DT.LINK_ORDER_ID
                                      FROM T_VE_BU_DELIVERY_TIME_D DTD, T_VE_BU_DELIVERY_TIME DT
                                     where 1 = 1
                                       AND DT.DELIVERY_TIME_ID = DTD.DELIVERY_TIME_ID
                                       AND DTD.IS_LAST_BACK = '1'
                                    ) X PIVOT(MAX(FEEDBACK_DATE) FOR DELIVERY_NOTE_TYPE IN ('TYPE1' TYPE1, 'TYPE2' TYPE2, 'TYPE3' TYPE3, 'TYPE4' TYPE4, 'TYPE5' TYPE5, 'TYPE6' TYPE6, 'TYPE7' TYPE7, 'TYPE8' TYPE8, 'TYPE9' TYPE9)) PVT
                    ) 
                            SELECT VP.CAR_BRAND_CN 品牌,
                                       VD.DLR_SHORT_NAME 专营店,
                                       B.PUR_ORDER_CODE 采购单号, /*采购单编号*/
                                       A.PUR_ORDER_D_CODE 子订单编号, /*采购单明细单号*/
                                       (SELECT OT.ORDER_TYPE_NAME
                                          FROM T_VE_DB_ORDER_TYPE OT
                                         WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) 采购单类型, /*采购单类型*/
                                       (SELECT PT.PURCASH_TYPE_NAME
                                          FROM T_VE_DB_PURCASH_TYPE PT
                                         WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) 采购资金类型, /*资金类型*/
                                       (SELECT PT.PURCASH_TYPE_NAME
                                          FROM T_VE_DB_PURCASH_TYPE PT
                                         WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) 扣款现金账户, /*扣款现金账户*/
                                       A.ASSIGN_NO 分配号, /*车辆分配号*/
                                       VP.CAR_SERIES_CNCODE 车系, /*车系名称&编码*/
                                       VP.BASE_SERIES_CNCODE 基准车系, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE 车型, /*车型*/
                                       VP.CAR_CONFIG_CODE""18位码"", /*18位码*/
                                       A.VIN VIN码, /*VIN*/
                                       VP.CAR_COLOR_NAMECODE 车身颜色, /* 车身颜色名称&编码*/
                                       VP.CAR_INCOLOR_NAMECODE 内饰色, /*内饰色名称&编码*/
                                       A.CAR_COLOR_PRICE 颜色价格, /*车身颜色价*/
                                       A.CAR_INCOLOR_PRICE 内饰价格, /*内饰颜色价*/
                                       A.CAR_CONFIG_PRICE 补贴价,
                                       A.CAR_PRODUCT_PRICE 车型产品价格, /* 车辆单价*/
                                       DCS.OFFLINE_PER_DATE 受入预定日期,
                                        TEMP.TYPE3 首次预计车辆下线日期,/*首次预计车辆下线日期*/
                                        TEMP.TYPE6 预计车辆下线日期,/*预计车辆下线日期*/
                                       DCS.FIRST_IN_HOSTSTOCK_DATE 入库时间,
                                       B.PUR_DATE 下单时间
                                  FROM T_VE_BU_PUR_ORDER_D          A,
                                       T_VE_BU_PUR_ORDER            B,
                                       MV_VE_BASE_CARTYPECONFIGCOLOR VP,
                                       T_MDM_DLR_CAR_STORE          DCS, /*库存车*/
                                       T_VE_DB_CAR_STOCK_HOUSE      SH,
                                       MV_CYVATRA_DLR_ORG_VE               VD,
                                       T_VE_DB_CAR_STOCK_BRAND_RF   SBR,
                                        TEMP
                                 WHERE 1 = 1
                                   AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                   AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                   AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                   AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                   AND A.SEND_SH_ID = SBR.CAR_STOCK_HOUSE_ID(+)
                                   AND A.CAR_BRAND_CODE = SBR.CAR_BRAND_CODE(+)
                                   AND A.VIN = DCS.VIN
                                   AND A.PUR_ORDER_D_ID = TEMP.LINK_ORDER_ID(+)
                                   AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                                   AND A.DLR_ID = VD.DLR_ID ");
            // Keyed calls name the dictionary entry that supplies the value of the fragment's @
            // placeholder.
            sqlParser.Sql("DELIVER_MODE_ID", @"   AND B.DELIVER_MODE_ID = @DELIVER_MODE_ID");
            // Both a missing key and an empty value skip the filter, so an empty string never
            // turns into an IN ('') clause.
            if (dicParam.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID_LIST"]))
            {
                // The values are written into the SQL text rather than bound, so every item is
                // quoted and its apostrophes are doubled by QuotePurOrderInList.
                sqlParser.Sql(@"   AND B.CASH_TYPE_ID IN (" + QuotePurOrderInList(dicParam["CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("MAKE_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["MAKE_CASH_TYPE_ID_LIST"]))
            {
                sqlParser.Sql(@"   AND A.MAKE_CASH_TYPE_ID IN (" + QuotePurOrderInList(dicParam["MAKE_CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID_LIST"]))
            {
                sqlParser.Sql(@"   AND A.DEDUCT_CASH_TYPE_ID IN (" + QuotePurOrderInList(dicParam["DEDUCT_CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"]))
            {
                sqlParser.Sql(@"   AND B.PURCHASE_ORDER_TYPE_ID IN (" + QuotePurOrderInList(dicParam["ORDER_TYPE_ID_LIST"].ToString()) + ") /*采购单类型ID*/");
            }
            //绑定专营店
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Dealer ids go through StringHelper with the column name and 600 rather than
                // through QuotePurOrderInList. An explicit dealer list takes priority over the
                // user's own dealers.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                // Only USER_ID is copied into a new dictionary, so the dealer lookup receives none
                // of the export's other filters.
                IDictionary<string, string> dicParamTemp = new Dictionary<string, string>();
                dicParamTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrIDList = dCommonRule.QueryUserDealer(dicParamTemp);
                // The dealers found for the user limit the rows in the same way an explicit
                // DLR_ID_LIST would.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dlrIDList, "A.DLR_ID", 600));
            }

            // The comment inside this fragment names the cash type, but the filter is on the
            // line's purchase status.
            if (dicParam.ContainsKey("PUR_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["PUR_STATUS_LIST"]))
            {
                sqlParser.Sql(@"   AND A.PUR_STATUS IN (" + QuotePurOrderInList(dicParam["PUR_STATUS_LIST"].ToString()) + ") /*资金类型ID*/");
            }

            if (dicParam.ContainsKey("WL_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["WL_STATUS_LIST"]))
            {
                sqlParser.Sql(@"   AND A.WL_STATUS IN (" + QuotePurOrderInList(dicParam["WL_STATUS_LIST"].ToString()) + ") /*物流状态ID*/");
            }

            if (dicParam.ContainsKey("FI_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["FI_STATUS_LIST"]))
            {
                sqlParser.Sql(@"   AND A.FI_STATUS IN (" + QuotePurOrderInList(dicParam["FI_STATUS_LIST"].ToString()) + ") /*财务状态ID*/");
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // Like dealer ids, configuration ids go through StringHelper instead of being
                // quoted here.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                sqlParser.Sql(@"   AND A.CAR_COLOR_ID IN (" + QuotePurOrderInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) + ") /*颜色ID*/");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                sqlParser.Sql(@"   AND A.CAR_INCOLOR_ID IN (" + QuotePurOrderInList(dicParam["CAR_INCOLOR_ID_LIST"].ToString()) + ") /*内饰ID*/");
            }

            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlParser.Sql(@"   AND A.CAR_BRAND_CODE IN (" + QuotePurOrderInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }

            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST"]))
            {
                // This filters on the stock record's warehouse, not on A.SEND_SH_ID.
                sqlParser.Sql(@"   AND DCS.CAR_STOCK_HOUSE_ID IN (" + QuotePurOrderInList(dicParam["CAR_STOCK_HOUSE_ID_LIST"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                // SUPPLY_STATUS is a comma list on the configuration view even though its key has
                // no _LIST suffix.
                sqlParser.Sql(@"   AND VP.SUPPLY_STATUS IN (" + QuotePurOrderInList(dicParam["SUPPLY_STATUS"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("IF_ONLINE_LIST") && !string.IsNullOrEmpty(dicParam["IF_ONLINE_LIST"]))
            {
                sqlParser.Sql(@"  AND DCS.IF_ONLINE IN (" + QuotePurOrderInList(dicParam["IF_ONLINE_LIST"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // VIN is turned into a LIKE condition on A.VIN by StringHelper instead of an exact
                // match.
                sqlParser.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN"], "A.VIN"));
            }
            //销售类型
            if (dicParam.ContainsKey("DLR_RELATION_LIST") && !string.IsNullOrEmpty(dicParam["DLR_RELATION_LIST"]))
            {
                // Relation codes pick dealers through T_VE_DB_DLR_RELATION, so the sale-type
                // filter works on A.DLR_ID through a subquery.
                sqlParser.Sql(@"  AND A.DLR_ID IN (SELECT DR.DLR_ID FROM T_VE_DB_DLR_RELATION DR WHERE DR.RELATE_CODE IN (" + QuotePurOrderInList(dicParam["DLR_RELATION_LIST"].ToString()) + ")) ");
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"].Length > 0)
            {
                IDictionary<string, string> dicParamTemp = new Dictionary<string, string>();
                dicParamTemp["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrIDList = dCommonRule.QueryUserDealer(dicParamTemp);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dlrIDList, "A.DLR_ID", 600));
            }
            // From here on, each single-value filter uses a bound parameter named like its
            // dictionary key.
            sqlParser.Sql("CASH_TYPE_ID", @"   AND B.CASH_TYPE_ID =@CASH_TYPE_ID/*资金类型ID*/");
            sqlParser.Sql("PUR_STATUS", @"   AND A.PUR_STATUS =@PUR_STATUS /*明细采购单状态*/");
            sqlParser.Sql("FI_STATUS", @"   AND A.FI_STATUS =@FI_STATUS /*明细财务状态*/");
            sqlParser.Sql("WL_STATUS", @"   AND A.WL_STATUS =@WL_STATUS /*物流状态*/");
            // Each end bound is exclusive and adds one day to the parsed date. With an end date at
            // midnight, the whole of that day is included, and the next day is not.
            sqlParser.Sql("CONFIR_DATE_START", @" AND  B.CONFIR_DATE>=TO_DATE(@CONFIR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("CONFIR_DATE_END", @"AND B.CONFIR_DATE<TO_DATE(@CONFIR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlParser.Sql("ASSGIN_DATE_BEGIN", @" AND  A.ASSIGN_DATE>=TO_DATE(@ASSGIN_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("ASSGIN_DATE_END", @"AND A.ASSIGN_DATE<TO_DATE(@ASSGIN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlParser.Sql("OUT_CONFIRM_START", @"AND  A.OUT_CONFIRIM_DATE>=TO_DATE(@OUT_CONFIRM_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("OUT_CONFIRM_END", @"AND  A.OUT_CONFIRIM_DATE<TO_DATE(@OUT_CONFIRM_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlParser.Sql("PUR_DATE_BEGIN", @" AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("PUR_DATE_END", @"AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            // NVL treats a missing logistics status as 0. Such lines therefore match whenever
            // WL_STATUS_SPECIAL is greater than 0.
            sqlParser.Sql("WL_STATUS_SPECIAL", @"   AND NVL(A.WL_STATUS,0) <@WL_STATUS_SPECIAL /*物流状态特殊*/");
            sqlParser.Sql("CAR_CONFIG_ID", @"   AND A.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
            sqlParser.Sql("CAR_COLOR_ID", @"   AND A.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
            sqlParser.Sql("CAR_INCOLOR_ID", @"   AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID /*内饰颜色ID*/");
            if (dicParam.ContainsKey("PUR_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"].ToString()))
            {
                // A comma in PUR_ORDER_CODE switches from a single LIKE match to an exact IN list.
                string[] sArray = dicParam["PUR_ORDER_CODE"].ToString().Split(',');
                if (sArray.Length > 1)
                {
                    // Apostrophes are doubled and each comma becomes a quote-comma-quote. For
                    // example, "P1,P2" gives IN ('P1','P2'). Items are not trimmed, so "P1, P2"
                    // would look for " P2" with its leading space.
                    sqlParser.Sql(@"   AND B.PUR_ORDER_CODE IN ('" + dicParam["PUR_ORDER_CODE"].ToString().Replace("'", "''").Replace(",", "','") + "')");
                }
                else
                {
                    // A single code is matched with LIKE through the parser, bound from the same
                    // PUR_ORDER_CODE entry.
                    sqlParser.Like("PUR_ORDER_CODE", @"   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE");
                }
            }
            sqlParser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sqlParser.Sql("IF_ONLINE", @"   AND DCS.IF_ONLINE =@IF_ONLINE/*库存类型*/");
            sqlParser.Sql("DNAF_REPAY_FLAG", @" AND  A.DNAF_REPAY_FLAG=@DNAF_REPAY_FLAG");
            sqlParser.Sql("IS_CERT", @" AND  A.IS_CERT=@IS_CERT");
            sqlParser.Sql("FREE_DUE_DATE_START", @"AND A.FREE_DUE_DATE>=TO_DATE(@FREE_DUE_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("FREE_DUE_DATE_END", @"AND A.FREE_DUE_DATE <TO_DATE(@FREE_DUE_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            // Lines with no IS_PAY value count as '0', so IS_PAY = '0' also returns lines that
            // were never marked.
            sqlParser.Sql("IS_PAY", @" AND  NVL(A.IS_PAY,'0')=@IS_PAY");
            sqlParser.Sql("PUR_DATE_START", @"AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("PUR_DATE_END", @"AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            // Newest lines come first, ordered by the detail line's creation time.
            sqlParser.Sql(@" ORDER BY A.CREATED_DATE DESC
                        ");

            // The whole dictionary is passed so that every @ placeholder added above can get its
            // value. The returned column names are the Chinese aliases from the SELECT list.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// Turns a comma-separated list into a quoted SQL list. Items that already have single
        /// quotes are first unwrapped, so they are not quoted twice. For example, "A, 'B', C'D"
        /// becomes 'A','B','C''D'.
        /// </summary>
        private static string QuotePurOrderInList(string list)
        {
            List<string> items = new List<string>();
            // Splitting ignores quotes, so a value that itself contains a comma is split into two
            // items. An empty entry, as in "A,,B", becomes ''.
            foreach (string part in list.Split(','))
            {
                string item = part.Trim();
                // Only an item both starting and ending with an apostrophe counts as already
                // quoted. A lone "'" has length 1 and is treated as plain text.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    // Doubled apostrophes inside a quoted item are reduced to single ones first,
                    // so the escaping on the next line does not double them twice.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Every apostrophe is doubled before the item is wrapped, so no item can close the
                // SQL string early.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            // Items are joined in their input order. Duplicates are kept, which makes no
            // difference inside IN.
            return string.Join(",", items.ToArray());
        }
    }
}
