/*
 * 功能名: 采购管理
 * 文件名：DPurchaseOrder.cs
 */

using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public  partial class DPurchaseOrder
    {
        /// <summary>
        /// 订单信息查询Excel导出(采购审核条件子订单编号必有)，含【专营店扣款现金账户】【送货方式】【子采购单号】
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryPurchaseOrderDetailInfoForExcel(IDictionary<string, string> dicParam)
        {
            // The parser joins SQL fragments in the order of the Sql and Like calls. The base
            // SELECT with its WHERE 1 = 1 must go in first, because every later filter begins with
            // AND and is simply added to the end of the condition list.
            SqlQueryParser parser = new SqlQueryParser();
            // Each column alias is a Chinese heading, so those become the column names of the
            // returned DataTable. The lookup subqueries that return a type name give NULL when no
            // row matches. A detail row is kept only when V_VE_PRODUCE has a row for the same
            // config, body colour, interior colour and dealer whose three enable flags are all
            // '1'.
            parser.Sql(@"SELECT VP.CAR_BRAND_CN 品牌, /*品牌名称*/
       VD.AREA_NAME 区域, /*地区名称*/
       VD.BIG_AREA_NAME 大区, /*大区名称*/
       VD.SMALL_AREA_NAME 小区, /*小区名称*/
       VD.PROVINCE_NAME 省份, /*省份名称*/
       VD.CITY_NAME 城市, /*城市名称*/
       VD.DLR_SHORT_NAME 专营店, /*专营店简称*/
       (SELECT OT.ORDER_TYPE_NAME
          FROM T_VE_DB_ORDER_TYPE OT
         WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) 采购单类型, /*采购单类型*/
        B.PUR_ORDER_CODE  采购单号,
        A.PUR_ORDER_D_CODE  子订单编号,
       B.PUR_DATE 下单日期, /*采购日期*/
       (SELECT PT.PURCASH_TYPE_NAME
          FROM T_VE_DB_PURCASH_TYPE PT
         WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) 资金类型, /*资金类型*/
       (SELECT PT.PURCASH_TYPE_NAME
          FROM T_VE_DB_PURCASH_TYPE PT
         WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) 扣款现金账户, /*扣款现金账户*/
       F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '') 子采购单状态, /*明细采购单状态名*/
       VP.CAR_SERIES_CNCODE 车系, /*车系名称&编码*/
       VP.BASE_SERIES_CNCODE 基准车系, /*基准车系名称&编码*/
       VP.SMALL_CAR_TYPE_CODE 车型, /*车型*/
       VP.CAR_CONFIG_CODE ");
            // An Oracle identifier without quotes must start with a letter, so an alias that
            // starts with a digit has to go inside double quotes. This fragment closes the
            // preceding VP.CAR_CONFIG_CODE column by adding its alias in quotes.
            parser.Sql('"' + "18位码" + '"');
            // The unit price is the product price minus the subsidy, and a NULL subsidy counts as
            // 0. For example, 100000 with a subsidy of 5000 gives 95000, and then a PUR_QTY of 2
            // gives a purchase amount of 190000. A NULL product price gives 0. For the dispatch
            // warehouse, SEND_SH_ID '0' shows a fixed label; any other id shows the warehouse name
            // only if that warehouse is enabled, and NULL if it is not. For IS_ONLINE_ASSIGN, both
            // '1' and '2' map to 是, and every other value maps to 否.
            parser.Sql(@", /*18位码*/
       VP.CAR_COLOR_NAMECODE 车身颜色, /* 车身颜色名称&编码*/
        A.CAR_COLOR_PRICE  车身颜色价格,    
       VP.CAR_INCOLOR_NAMECODE 内饰色, /*内饰色名称&编码*/
           A.CAR_INCOLOR_PRICE  内饰色价格,
       A.VIN VIN码, /*VIN*/
        F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') 物流状态,
         DECODE(A.IS_ONLINE_ASSIGN, '1', '是', '2', '是', '否') 是否参与在线分配, /*是否参与在线分配名 */
         DECODE(A.IS_TWO_ASSING, '1', '是', '否') 是否参与NO2分配, /*是否参与NO2分配名*/
        VP.DLRPURPRICE 车型产品价格,
        VP.SUBSIDY  补贴价,
        NVL(VP.DLRPURPRICE - NVL(VP.SUBSIDY, 0), 0) 车辆单价, 
       A.PUR_QTY 采购数量, /*采购数量*/
        NVL(VP.DLRPURPRICE - NVL(VP.SUBSIDY, 0), 0)* A.PUR_QTY  采购金额,
       F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') 送货方式, /*送货方式*/
          DECODE(A.SEND_SH_ID, '0','可发车仓库',(SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID AND SH.IS_ENABLE='1')) 发车仓库, /*发车仓库*/
       (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') 搬入目的地, 
       B.CONFIR_DATE 确认时间, /*确认时间*/
       A.WAIT_ASSIGN_TIME 进入分配池时间, /*进入分配池时间*/
       A.FREEZE_TIME 冻结时间, /*冻结时间*/
       A.ASSIGN_DATE 分配时间, /*分配时间*/
       A.ASSIGN_NO 分配号, /*车辆分配号*/
       A.OUT_CONFIRIM_DATE 出货确认时间, /*出货确认指示时间*/
       A.CHECK_INSTOCK_DATE 验收入库时间, /*验收入库时间*/
       B.PV_REJECT_DATE PV驳回时间, /*PV驳回时间*/
       A.CANCEL_DATE 配车解除日期, /*配车解除日期*/
       A.FIRST_LOGISTICS_TIME 最早物流执行计划时间, /*首次物流执行计划时间*/
       A.FIRST_DELIVERY_TIME 最早送车通知时间, /*首次送车通知时间*/
       A.FIRST_OUT_STOCK_TIME 最早出库实绩时间, /*首次出库时间*/
       A.FIRST_OUT_DOOR_TIME 最早出门实绩时间, /*首次出门时间*/
       A.LAST_LOGISTICS_TIME 最后物流执行计划时间, /*最后物流执行计划时间*/
       A.LAST_DELIVERY_TIME 最后送车通知时间, /*最后送车通知时间*/
       A.LAST_OUT_STOCK_TIME 最后出库时间, /*最后出库时间*/
       A.LAST_OUT_DOOR_TIME 最后出门时间, /*最后出门时间*/
       A.LOGISTICS_PLACE 物流配送地, /*物流配送地*/
       DECODE(B.OCF_FLAG,'1','是','') OCF标示,
       A.FREE_DUE_DATE 免息到期日期, /*免息到期日期*/
       A.IS_PAY 是否还款, /*是否还款*/
       A.REPAYMENT_DATE 现金还款日期, /*还款日期*/
       DECODE(A.IS_CERT, '1', '已发', '0', '未发', '') 是发送合格证, /*是否合格证名*/
       A.QUALIFIED_CERT_DATE 发送合格证日, /*合格证日期*/
       A.FREE_BOARD_BATCH 配版ID, /*配版ID*/
       A.REPAY_TYPE 还款方式, /*还款方式：值列表：VE0191*/
       DECODE(A.DNAF_REPAY_FLAG, '1', '是', '0', '否', '') 是否DNAF还款, /*是否DNAF还款名*/
       A.DNAF_REPAY_TIME DNAF还款确认日期 /*DNAF还款确认日期*/
  FROM T_VE_BU_PUR_ORDER_D A,
       T_VE_BU_PUR_ORDER   B,
       V_VE_PRODUCE        VP,
       V_CYVATRA_DLR_ORG_VE      VD
 WHERE 1 = 1
   AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
   AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
   AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
   AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
   AND A.DLR_ID = VP.DLR_ID
   AND VP.IS_ENABLE = '1'
   AND VP.COLOR_IS_ENABLE = '1'
   AND VP.INCOLOR_IS_ENABLE = '1'
   AND A.DLR_ID = VD.DLR_ID

                        ");
            // This is a keyed fragment that uses a bound @ placeholder. Its value is taken from
            // dicParam when Query runs.
            parser.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID");
           
            //采购订单类型
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID"]))
            {
                // The value is pasted into IN (...) exactly as given, so it must already be a
                // valid SQL list, for example 1,2,3 or '1','2'. A value that is missing or empty
                // adds no filter.
                parser.Sql("  AND B.PURCHASE_ORDER_TYPE_ID  IN (" + dicParam["PURCHASE_ORDER_TYPE_ID"] + ")");
            }
            //资金类型
            if (dicParam.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID"]))
            {
                // This works the same way as the order-type filter: the text goes into the IN list
                // unchanged.
                parser.Sql(" AND B.CASH_TYPE_ID IN (" + dicParam["CASH_TYPE_ID"] + ")");
            }
            //子订单状态
            if (dicParam.ContainsKey("PUR_STATUS") && !string.IsNullOrEmpty(dicParam["PUR_STATUS"]))
            {
                // The status codes are the same stored values that the VE0074 lookup turns into
                // names in the select list.
                parser.Sql("  AND A.PUR_STATUS IN ( " + dicParam["PUR_STATUS"] + ")");
            }
            //物流状态
            if (dicParam.ContainsKey("WL_STATUS") && !string.IsNullOrEmpty(dicParam["WL_STATUS"]))
            {
                // The logistics status codes are the ones the VE0047 lookup turns into names.
                parser.Sql(" AND A.WL_STATUS IN (" + dicParam["WL_STATUS"] + ")");
            }

            //车型配置
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // Unlike the other ID filters, the config-ID condition is built by
                // StringHelper.GetQueryConditionUseOr, not by a plain IN list.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.CAR_CONFIG_ID", 600));
            }
            //车身颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // The body colour IDs are inserted as a literal list.
                parser.Sql("  AND A.CAR_COLOR_ID IN (" + dicParam["CAR_COLOR_ID"] + ")");
            }
            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                // This fragment has no space before AND, so it depends on the previous fragment
                // ending in whitespace.
                parser.Sql("AND A.CAR_INCOLOR_ID IN  (" + dicParam["CAR_INCOLOR_ID"] + ")");
            }

            
            //专营店
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The dealer filter is on the detail row's DLR_ID, which the joins also tie to
                // both views.
                parser.Sql(" AND A.DLR_ID IN  (" + dicParam["DLR_ID"] + ")");
            }
            //采购订单号
            parser.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.LeftAndRight);
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The brand filter checks the detail table's CAR_BRAND_CODE, not the brand name
                // shown from the product view.
                parser.Sql(" AND A.CAR_BRAND_CODE IN  (" + dicParam["CAR_BRAND_CODE"] + ")");
            }
            //采购日期
            parser.Sql("ORDER_DATE_START", "   AND B.PUR_DATE >= TO_DATE(@ORDER_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");
            // The end bound uses < TO_DATE(...) + 1. In Oracle, adding 1 to a DATE adds one day,
            // so an end value at midnight of day D includes every time on day D.
            parser.Sql("ORDER_DATE_END", "   AND B.PUR_DATE < TO_DATE(@ORDER_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");
            //确认日期
            parser.Sql("CONFIR_DATE_START", "   AND B.CONFIR_DATE >= TO_DATE(@CONFIR_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");
            // The parameter key is spelled CONFIR_DATE_EDN, so callers must use that exact key to
            // set the upper bound for the confirm date.
            parser.Sql("CONFIR_DATE_EDN", "   AND B.CONFIR_DATE < TO_DATE(@CONFIR_DATE_EDN, 'YYYY-MM-DD HH24:MI:SS') + 1");
            //冻结时间
            parser.Sql("FREEZE_TIME_START", "   AND A.FREEZE_TIME >= TO_DATE(@FREEZE_TIME_START, 'YYYY-MM-DD HH24:MI:SS')");
            // The freeze time range uses the same rule: inclusive start, and the end is pushed one
            // day later.
            parser.Sql("FREEZE_TIME_END", "   AND A.FREEZE_TIME < TO_DATE(@FREEZE_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1");
            //出货确认日期
            parser.Sql("OUT_CONFIRIM_DATE_START", "   AND A.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRIM_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");
            // This is the shipment-confirmation date range on the detail row. It uses the same +1
            // day end rule.
            parser.Sql("OUT_CONFIRIM_DATE_END", "   AND A.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRIM_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");
            //分配日期
            parser.Sql("ASSIGN_DATE_START", "   AND A.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");
            // This is the assignment date range. The end is exclusive after the one-day shift.
            parser.Sql("ASSIGN_DATE_END", "   AND A.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");
            //在途时间
            parser.Sql("LAST_TRUN_IN_STOCK_TIME_START", "   AND A.LAST_TRUN_IN_STOCK_TIME >= TO_DATE(@LAST_TRUN_IN_STOCK_TIME_START, 'YYYY-MM-DD HH24:MI:SS')");
            // The 在途时间 range filters on LAST_TRUN_IN_STOCK_TIME, a column that is not in the
            // select list.
            parser.Sql("LAST_TRUN_IN_STOCK_TIME_END", "   AND A.LAST_TRUN_IN_STOCK_TIME < TO_DATE(@LAST_TRUN_IN_STOCK_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1");
            //扣款现金账户
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID"]))
            {
                // The text goes into the IN list unchanged, and the fragment has no leading space,
                // like the interior colour filter.
                parser.Sql("AND A.DEDUCT_CASH_TYPE_ID IN (" + dicParam["DEDUCT_CASH_TYPE_ID"] + ")");
            }
            //配车方式
            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"]))
            {
                // The assignment-type filter matches the given codes against CAR_ASSIGN_TYPE, a
                // column that is not in the select list.
                parser.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + dicParam["CAR_ASSIGN_TYPE"] + ")");
            }
            //VIN 
            parser.Like("VIN", "  AND   A.VIN   LIKE @VIN", PercentSignStyle.LeftAndRight);
            //配车方式
            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"]))
            {
                // When CAR_ASSIGN_TYPE is present, this block adds the same IN condition that was
                // already added after the deduction-account filter.
                parser.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + dicParam["CAR_ASSIGN_TYPE"] + ")");
            }
            // The dictionary is passed again here so the @ placeholders in the keyed and Like
            // fragments can be bound. The result comes back as a DataTable.
            return parser.Query(dicParam, null);
        }
    }
}
