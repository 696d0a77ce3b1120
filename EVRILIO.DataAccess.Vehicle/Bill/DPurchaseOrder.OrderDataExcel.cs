/*
 * Builds and runs one Oracle query that exports purchase order detail lines as a DataTable whose
 * column aliases are Chinese captions for a spreadsheet. Each row combines the line with its
 * header, vehicle configuration, dealer organisation, store and delivery-time data.
 * QueryPurchaseOrderDataForExcel starts from a fixed SELECT whose WHERE clause opens with 1 = 1,
 * then appends filter fragments that begin with AND, based on the values in dicParam. Dealer scope
 * comes from an explicit DLR_ID value or, when that is absent or empty, from the dealers
 * DCommonRule returns for USER_ID. The ORDER BY goes last, and the same dictionary is passed to
 * the query call so the @-named placeholders take their values from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// Excel导出 查询采购单
        /// </summary>
        public DataTable QueryPurchaseOrderDataForExcel(IDictionary<string, string> dicParam)
        {
            // The parser collects SQL text in the order of the calls below, so the base statement
            // must be added first and the ORDER BY last. A new local instance per call keeps one
            // export's fragments out of the next.
            SqlQueryParser parser = new SqlQueryParser();
            // TEMP gives one row per linked order: only feedback rows with IS_LAST_BACK = '1'
            // count, BACK_TIME_TYPE is prefixed with TYPE to pick a pivot column, and MAX keeps
            // one date per type, so BACK_TIME_TYPE 5 ends up in TYPE5 (最新预计到库日期). TEMP, L and CS
            // are outer joined with (+), so lines without such rows stay and show empty values.
            // The header, configuration-colour view and dealer view joins are inner and drop
            // unmatched lines. VIN is blanked when OUT_CONFIRIM_DATE is null and L has
            // DISPLAY_BEFORE_PAY '0', or DISPLAY_BEFORE_STORE '0' with no PV_INSTORE_DATE.
            parser.Sql(@" WITH TEMP AS (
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
                    SELECT VP.CAR_BRAND_CN 品牌, /*品牌名称*/
                           VD.AREA_NAME 区域, /*地区名称*/
                           VD.BIG_AREA_NAME 大区, /*大区名称*/
                           VD.SMALL_AREA_NAME 小区, /*小区名称*/
                           VD.PROVINCE_NAME 省份, /*省份名称*/
                           VD.CITY_NAME 城市, /*城市名称*/
                           VD.DLR_SHORT_NAME 专营店, /*专营店简称*/
                           (SELECT OT.ORDER_TYPE_NAME
                              FROM T_VE_DB_ORDER_TYPE OT
                             WHERE OT.ORDER_TYPE_ID =
                                   B.PURCHASE_ORDER_TYPE_ID) 采购单类型, /*采购单类型*/
                           (SELECT PT.PURCASH_TYPE_NAME
                              FROM T_VE_DB_PURCASH_TYPE PT
                             WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) 资金类型, /*资金类型*/
                          (SELECT PT.PURCASH_TYPE_NAME
                              FROM T_VE_DB_PURCASH_TYPE PT
                             WHERE PT.PURCASH_TYPE_ID =
                                   A.MAKE_CASH_TYPE_ID) 冻结资金类型, /*冻结资金类型*/
                           (SELECT PT.PURCASH_TYPE_NAME
                              FROM T_VE_DB_PURCASH_TYPE PT
                             WHERE PT.PURCASH_TYPE_ID =
                                   A.DEDUCT_CASH_TYPE_ID) 扣款现金账号, /*扣款现金账户*/
                           DECODE(A.MAKE_CASH_TYPE_ID,
                       '3',
                       (SELECT PT.PURCASH_TYPE_NAME
                          FROM T_VE_BU_DLR_USABLE_AMOUNT_SNAP SAA,
                               T_VE_DB_PURCASH_TYPE           PT
                         WHERE PT.PURCASH_TYPE_ID = SAA.PRE_DEDUCT_CASH_TYPE
                           AND SAA.PUR_ORDER_D_ID = A.PUR_ORDER_D_ID
                           AND ROWNUM <= 1),
                       '') 华通DLC资金类型,
                           B.PUR_ORDER_CODE 采购单号, /*采购单编号*/
                           A.PUR_ORDER_D_CODE 子采购单号, /*采购单明细单号*/
                           VP.CAR_SERIES_CNCODE 车系, /*车系名称&编码*/
                           VP.BASE_SERIES_CNCODE 基准车系, /*基准车系名称&编码*/
                           VP.SMALL_CAR_TYPE_CODE 车型, /*车型名称*/
                           VP.CAR_CONFIG_CODE ""18位码"", /*18位码*/
                           VP.CAR_COLOR_NAMECODE 车身颜色, /* 车身颜色名称&编码*/
                           VP.CAR_INCOLOR_NAMECODE 内饰色, /*内饰色名称&编码*/
                           CASE
                             when a.assign_date is not null and
                                  a.pur_status <> 'Z' and a.pur_status>=600 THEN
                              (SELECT GG.SMALL_CAR_TYPE_CODE FROM V_VE_BASE_CARTYPECONFIG_MV GG WHERE GG.CAR_CONFIG_ID=A.CAR_CONFIG_ID )  
                             ELSE
                              ''
                           END 分配到车型,
                           case
                             when a.assign_date is not null and
                                  a.pur_status <> 'Z' and a.pur_status>=600 then
                              DECODE(A.SEND_SH_ID,
                                     '0',
                                     '可发车仓库',
                                     (SELECT SH.CAR_HOUSE_NAME
                                        FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                       WHERE SH.CAR_STOCK_HOUSE_ID =
                                             A.SEND_SH_ID))
                             else
                              ''
                           end 实际分配仓库, /*发车仓库*/
                           DECODE(A.SEND_SH_ID,
                                  '0',
                                  '可发车仓库',
                                  (SELECT SH.CAR_HOUSE_NAME
                                     FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                    WHERE SH.CAR_STOCK_HOUSE_ID =
                                          A.SEND_SH_ID)) 意向发车仓库, /*意向发车仓库*/
                           DECODE(A.IS_ONLINE_ASSIGN,
                                  '1',
                                  '是',
                                  '2',
                                  '是',
                                  '否') 是否参与在线分配, /*是否参与在线分配名 */
                           DECODE(A.IS_TWO_ASSING, '1', '是', '否') 是否参与OCF分配, /*是否参与NO2分配名*/
                           DECODE(A.PUR_STATUS,
                                  'Z',
                                  DECODE(A.END_CAUSE,
                                         '',
                                         F_DB_GETLOOKVALUE('VE0074',
                                                           A.PUR_STATUS,
                                                           ''),
                                         F_DB_GETLOOKVALUE('VE0096',
                                                           A.END_CAUSE,
                                                           '')),
                                  F_DB_GETLOOKVALUE('VE0074',
                                                    A.PUR_STATUS,
                                                    '')) 子采购单状态, /*明细采购单状态名*/
                           F_DB_GETLOOKVALUE('VE0005', A.CAR_ASSIGN_TYPE, '') 库存类型, /*分配类型名*/
                           (CASE
                             WHEN A.OUT_CONFIRIM_DATE IS NULL AND
                                  (L.DISPLAY_BEFORE_PAY = '0' OR
                                  (L.DISPLAY_BEFORE_STORE = '0' AND
                                  A.PV_INSTORE_DATE IS NULL)) THEN
                              ''
                             ELSE
                              A.VIN
                           END) VIN码, /*VIN*/
                           /*B.PUR_DATE 下单时间,*/ /*采购日期*/
                           /*B.CONFIR_DATE 确认时间,*/ /*确认时间*/
                           (SELECT SOD.FIRST_GATHERING_DATE
                              FROM T_VE_BU_SALE_ORDER_D SOD
                             WHERE SOD.SALE_ORDER_D_ID = A.LINK_ORDER_ID) 客户订单确认时间, /*客户订单确认时间*/
                           B.CONFIR_DATE 采购单确认日期, /*确认时间*/
                           A.WAIT_ASSIGN_TIME 进入分配池时间, /*进入分配池时间*/
                           A.FREEZE_TIME 冻结时间, /*冻结时间*/
                           A.BAIL 冻结金额,/*冻结金额*/
                           A.ASSIGN_DATE 分配时间, /*分配时间*/
                           NVL(CS.FIRST_PRE_INSTOCK_DATE,TEMP.TYPE3) 首次受入预定日, /*首次受入预定日*/
                           NVL(CS.LAST_PRE_INSTOCK_DATE,TEMP.TYPE6) 最新受入预定日, /*最新受入预定日*/
                           CS.FIRST_IN_HOSTSTOCK_DATE PV入库日期, /*PV入库日期*/
                           CS.DLR_CHECK_DATE  华通DLC确认时间,/*华通DLC确认时间*/
                           A.OUT_CONFIRIM_DATE 出货确认时间, /*出货确认指示时间*/
                           A.ASSIGN_NO 分配号, /*车辆分配号*/
                           A.CAR_PRODUCT_PRICE 车型产品价格,
                           A.CAR_CONFIG_PRICE 补贴价,                           
                           A.CAR_COLOR_PRICE 车身颜色价格, /*车身颜色价*/
                           A.CAR_INCOLOR_PRICE 内饰色价格, /*内饰颜色价*/
                           A.PUR_QTY 采购数量, /*采购数量*/
                           NVL(A.CAR_PRODUCT_PRICE, 0) * A.PUR_QTY 采购总金额, /* 总价*/
                           '' 排量,
                           F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') 物流状态, /*物流状态名*/
                           F_DB_GETLOOKVALUE('VE0079',
                                             B.DELIVER_MODE_ID,
                                             '') 送货方式, /*送货方式*/
                           (SELECT SH.CAR_HOUSE_NAME
                              FROM T_VE_DB_CAR_STOCK_HOUSE SH
                             WHERE SH.ANSWER_CODE = A.OLD_RECEIVE_SH_ID AND SH.IS_ENABLE='1') 原搬入地, /*原搬入地*/
                           (SELECT SH.CAR_HOUSE_NAME
                              FROM T_VE_DB_CAR_STOCK_HOUSE SH
                             WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') 搬入目的地, /*搬入地*/
                           F_DB_GETLOOKVALUE('VE0048',
                                             A.DESTINATION_STATUS,
                                             '') 搬入地变更状态,
                           A.CHECK_INSTOCK_DATE 车辆验收入库时间, /*验收入库时间*/
                           DECODE(A.PUR_STATUS, 'Z', A.LAST_UPDATED_DATE) 作废时间, /*PV驳回时间*/
                           F_DB_GETLOOKVALUE('VE0096', A.END_CAUSE, '') 驳回原因, /*结案原因名*/
                           A.CANCEL_DATE 配车解除时间, /*配车解除日期*/
                           A.FIRST_LOGISTICS_TIME 最早物流执行计划时间, /*首次物流执行计划时间*/
                           A.FIRST_DELIVERY_TIME 最早送车通知时间, /*首次送车通知时间*/
                           A.FIRST_OUT_STOCK_TIME 最早出库实绩时间, /*首次出库时间*/
                           A.FIRST_OUT_DOOR_TIME 最早出门实绩时间, /*首次出门时间*/
                           TEMP.TYPE2 首次到库预计日期 /*首次到库预计日期*/,
                           TEMP.TYPE5 最新预计到库日期 /*预计到库日期*/,
                           TEMP.TYPE8 实际到库日期 /*实际到库日期*/,
                           A.LAST_LOGISTICS_TIME 最后物流执行时间, /*最后物流执行计划时间*/
                           A.LAST_DELIVERY_TIME 最后送车通知时间, /*最后送车通知时间*/
                           A.LAST_OUT_STOCK_TIME 最后出库实绩时间, /*最后出库时间*/
                           A.LAST_OUT_DOOR_TIME 最后出门实绩时间, /*最后出门时间*/
                           TEMP.TYPE1 首次到店预计日期 /*首次到店预计日期*/,
                           TEMP.TYPE4 最新预计到店日期 /*预计到店日期*/,
                           TEMP.TYPE7 实际到店日期 /*实际到店日期*/,
                           A.LOGISTICS_PLACE 物流配送地, /*物流配送地*/
                           A.FREE_DUE_DATE 免息到期日, /*免息到期日期*/
                           DECODE(B.CASH_TYPE_ID,
                                  '8',
                                  DECODE(A.IS_PAY, '1', '已还款', '未还款'),
                                  '') 是否已还款,
                           A.REPAYMENT_DATE 现金还款日, /*还款日期*/
                           DECODE(B.CASH_TYPE_ID,
                                  '8',
                                  DECODE(A.IS_CERT, '1', '已发', '未发'),
                                  '') 是否发送合格证,
                           A.QUALIFIED_CERT_DATE 发送合格证日, /*合格证日期*/
                           TO_CHAR(A.FREE_BOARD_BATCH) 配板ID, /*配版ID*/
                           F_DB_GETLOOKVALUE('VE0191', A.REPAY_TYPE, '') 还款方式, /*还款方式名*/
                           DECODE(A.DNAF_REPAY_FLAG,
                                  '1',
                                  '是',
                                  '0',
                                  '否',
                                  '') 是否DNAF还款, /*是否DNAF还款名*/
                           A.DNAF_REPAY_TIME DNAF还款确认日期, /*DNAF还款确认日期*/
                           TO_CHAR(A.OCF_ORDER_NO) OCF顺序,
                           (SELECT CC.CAR_CONFIG_CODE
                              FROM T_MDM_VE_CAR_CONFIG CC
                             WHERE CC.CAR_CONFIG_ID = A.SOURCE_CAR_CONFIG_ID) 原车型,
                           A.SOURCE_VIN 原VIN码, /*原VIN码*/
                           A.SOURCE_PUR_ORDER_CODE 原采购单号,
                           A.SOURCE_PRE_OFF_DATE 原受入预定日,
                           A.FREE_BOARD_DATE 免息配板日期
                      FROM T_VE_BU_PUR_ORDER_D A,
                           T_VE_BU_PUR_ORDER B,
                           v_ve_base_cartypeconfigcolor vp,
                           MV_CYVATRA_DLR_ORG_VE VD,
                           T_VE_DB_VIN_DISPLAY_SWITCH L,
                           T_MDM_DLR_CAR_STORE CS,
                           TEMP
                     WHERE 1 = 1
                       AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                       AND A.SOURCE_CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                       AND A.SOURCE_CAR_COLOR_ID = VP.CAR_COLOR_ID
                       AND A.SOURCE_CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                          /* AND VP.IS_ENABLE = '1'*/
                          /*AND VP.COLOR_IS_ENABLE = '1'*/
                          /*AND VP.INCOLOR_IS_ENABLE = '1'*/
                       AND A.DLR_ID = VD.DLR_ID
                       AND A.CAR_BRAND_CODE = L.CAR_BRAND_CODE(+)
                       AND A.DLR_ID = L.DLR_ID(+)
                       AND A.VIN = CS.VIN(+)
                       AND A.PUR_ORDER_D_ID = TEMP.LINK_ORDER_ID(+)");
            // 采购单ID
            parser.Sql("PUR_ORDER_ID", "   AND B.PUR_ORDER_ID = @PUR_ORDER_ID");

            // 采购单明细ID
            parser.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID");



            // OCF类型
            parser.Sql("OCF_TYPE", " AND A.ASSIGN_TYPE = '2' AND NVL(A.OCF_TYPE,0) = @OCF_TYPE");

            // The list filters below share one guard: the key must exist and hold a non-empty
            // string, otherwise no condition is added and that column stays unrestricted. The
            // value is passed through ToInList, and the result is concatenated as the text inside
            // the IN parentheses.
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID"]))
            {
                // 采购单类型   
                parser.Sql("  AND B.PURCHASE_ORDER_TYPE_ID  IN (" + ToInList(dicParam["PURCHASE_ORDER_TYPE_ID"]) + ")");
            }

            // Filters on the header's CASH_TYPE_ID, the id that 资金类型 is looked up from. The frozen
            // and deduction cash types on the detail line are not touched by this condition.
            if (dicParam.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID"]))
            {
                // 资金类型
                parser.Sql(" AND B.CASH_TYPE_ID IN (" + ToInList(dicParam["CASH_TYPE_ID"]) + ")");
            }

            // A chosen value matches either the line status or its END_CAUSE. This mirrors the
            // 子采购单状态 column, which shows the VE0096 end-cause label instead of the VE0074 status
            // label for lines in status 'Z' that have an end cause. One list can therefore mix
            // status codes and end-cause codes.
            if (dicParam.ContainsKey("PUR_STATUS") && !string.IsNullOrEmpty(dicParam["PUR_STATUS"]))
            {
                // 子采购单状态
                parser.Sql("  AND (A.PUR_STATUS IN ( " + ToInList(dicParam["PUR_STATUS"]) + ")  OR A.END_CAUSE IN (" + ToInList(dicParam["PUR_STATUS"]) + ")) ");
            }

            if (dicParam.ContainsKey("WL_STATUS") && !string.IsNullOrEmpty(dicParam["WL_STATUS"]))
            {
                // 物流状态
                parser.Sql(" AND A.WL_STATUS IN (" + ToInList(dicParam["WL_STATUS"]) + ")");

                // Whenever a logistics status is chosen, lines whose PUR_STATUS is '910' are also
                // left out. Without the WL_STATUS key, such lines are kept.
                parser.Sql(" AND (A.PUR_STATUS  <> '910')");
            }

            // The configuration ids go through StringHelper.GetQueryConditionUseOr on
            // SOURCE_CAR_CONFIG_ID, the column the configuration view is joined on, with 600
            // passed through unchanged. Unlike the dealer filter below, the fragment is appended
            // exactly as returned, with no AND removed.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // 车型
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.SOURCE_CAR_CONFIG_ID", 600));

            }

            // Colour filters use the SOURCE_ ids, the same columns joined to the
            // configuration-colour view. They therefore filter on the configuration shown under
            // 车型, 车身颜色 and 内饰色, not on the model behind 分配到车型, which comes from A.CAR_CONFIG_ID.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // 颜色
                parser.Sql("  AND A.SOURCE_CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                // 内饰色
                parser.Sql("AND A.SOURCE_CAR_INCOLOR_ID IN  (" + ToInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }

            // With an explicit dealer, a line matches when either its ordering dealer or its
            // delivery dealer is in the list. Both helper outputs are wrapped in one parenthesized
            // group because OR binds looser than AND, and without the parentheses the OR would let
            // rows bypass every other filter.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // 经销商
                parser.Sql(" AND (");
                // Removes the AND text from the helper's fragment so it can open the parenthesized
                // group. String.Replace is case-sensitive and replaces every occurrence in the
                // fragment.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600).Replace("AND", " "));
                parser.Sql(" OR ");
                // The same dealer list, tested against DELIVERY_DLR_ID as the second half of the
                // OR.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DELIVERY_DLR_ID", 600).Replace("AND", " "));
                parser.Sql(" ) ");

            }
            else
            {
                // 用户权限
                IDictionary<string, string> dicUserParams = new Dictionary<string, string>();

                // Without an explicit dealer, the user's scope applies, so USER_ID must be present
                // in dicParam here. A missing key makes the indexer throw KeyNotFoundException
                // before any SQL runs.
                dicUserParams["USER_ID"] = dicParam["USER_ID"];

                // Only USER_ID is copied into the new dictionary, so the export's other filter
                // values do not reach the dealer lookup.
                DCommonRule dCommonRule = new DCommonRule();

                // The user's dealer scope comes back as one string and is fed to the same helper
                // that handles an explicit DLR_ID value.
                string userDlr = dCommonRule.QueryUserDealer(dicUserParams);
                // An empty scope skips the OR group and hands the empty string straight to the
                // helper against A.DLR_ID alone. The fragment appended in that case is whatever
                // StringHelper builds from an empty value.
                if (string.IsNullOrEmpty(userDlr))
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(userDlr, "A.DLR_ID", 600));

                }
                else
                {
                    // A non-empty scope builds the same two-column group as the explicit-dealer
                    // branch. The user gets lines where one of their dealers is either the
                    // ordering dealer or the delivery dealer.
                    parser.Sql(" AND (");
                    parser.Sql(StringHelper.GetQueryConditionUseOr(userDlr, "A.DLR_ID", 600).Replace("AND", " "));
                    parser.Sql(" OR ");
                    // Keep this DELIVERY_DLR_ID half in step with the explicit-dealer branch so
                    // both ways of scoping return the same kind of rows.
                    parser.Sql(StringHelper.GetQueryConditionUseOr(userDlr, "A.DELIVERY_DLR_ID", 600).Replace("AND", " "));
                    parser.Sql(" ) ");
                }

            }

            // For purchase order codes, a comma in the value switches from one LIKE match to an
            // exact IN list.
            if (dicParam.ContainsKey("PUR_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"].ToString()))
            {
                // 采购单号

                string[] codeArray = dicParam["PUR_ORDER_CODE"].ToString().Split(',');
                // For example, "PO1,PO2" splits into two parts, so the condition becomes IN
                // ('PO1','PO2'): single quotes are doubled first so a quote inside a code stays in
                // the literal, then each comma becomes ','. "PO1," also splits into two and gives
                // IN ('PO1',''). A value with no comma, such as "PO1", goes to parser.Like with
                // the @PUR_ORDER_CODE placeholder instead of being concatenated.
                if (codeArray.Length > 1)
                {
                    // 批量查询
                    parser.Sql("   AND B.PUR_ORDER_CODE IN ('" + dicParam["PUR_ORDER_CODE"].ToString().Replace("'", "''").Replace(",", "','") + "')");
                }
                else
                {
                    // 精确查询
                    parser.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE");
                }

            }

            // Filters on the detail line's CAR_BRAND_CODE, the same column that joins the VIN
            // display switch L.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // 品牌
                parser.Sql(" AND A.CAR_BRAND_CODE IN  (" + ToInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }

            // 采购单 下单日期 起
            parser.Sql("ORDER_DATE_START", "   AND B.PUR_DATE >= TO_DATE(@ORDER_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 采购单 下单日期 止
            parser.Sql("ORDER_DATE_END", "   AND B.PUR_DATE < TO_DATE(@ORDER_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");




            // 采购单 确认日期 起
            parser.Sql("CONFIR_DATE_START", "   AND B.CONFIR_DATE >= TO_DATE(@CONFIR_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 采购单 确认日期 止
            parser.Sql("CONFIR_DATE_EDN", "   AND B.CONFIR_DATE < TO_DATE(@CONFIR_DATE_EDN, 'YYYY-MM-DD HH24:MI:SS') + 1");


            // 冻结日期 起
            parser.Sql("FREEZE_TIME_START", "   AND A.FREEZE_TIME >= TO_DATE(@FREEZE_TIME_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 冻结时间 止  
            parser.Sql("FREEZE_TIME_END", "   AND A.FREEZE_TIME < TO_DATE(@FREEZE_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1");

            // 出货确认指示时间 起
            parser.Sql("OUT_CONFIRIM_DATE_START", "   AND A.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRIM_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 出货确认指示时间 止
            parser.Sql("OUT_CONFIRIM_DATE_END", "   AND A.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRIM_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");

            // 分配日期 起
            parser.Sql("ASSIGN_DATE_START", "   AND A.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 分配日期 止
            parser.Sql("ASSIGN_DATE_END", "   AND A.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");


            // 最新到库日期 起
            parser.Sql("LAST_TRUN_IN_STOCK_TIME_START", "   AND A.LAST_TRUN_IN_STOCK_TIME >= TO_DATE(@LAST_TRUN_IN_STOCK_TIME_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 最新到库日期 止
            parser.Sql("LAST_TRUN_IN_STOCK_TIME_END", "   AND A.LAST_TRUN_IN_STOCK_TIME < TO_DATE(@LAST_TRUN_IN_STOCK_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1");


            // 实际到库日期 起
            parser.Sql("PV_INSTORE_DATE_START", "   AND A.PV_INSTORE_DATE >= TO_DATE(@PV_INSTORE_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 实际到库日期 止
            parser.Sql("PV_INSTORE_DATE_END", "   AND A.PV_INSTORE_DATE < TO_DATE(@PV_INSTORE_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");



            // 车辆验收入库时间 起
            parser.Sql("CHECK_INSTOCK_DATE_START", "   AND A.CHECK_INSTOCK_DATE >= TO_DATE(@CHECK_INSTOCK_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");

            // 车辆验收入库时间 止
            parser.Sql("CHECK_INSTOCK_DATE_END", "   AND A.CHECK_INSTOCK_DATE < TO_DATE(@CHECK_INSTOCK_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");


            // Filters on the detail line's deduction cash type, the id whose name appears under
            // 扣款现金账号.
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID"]))
            {
                // 扣款账户
                parser.Sql("AND A.DEDUCT_CASH_TYPE_ID IN (" + ToInList(dicParam["DEDUCT_CASH_TYPE_ID"]) + ")");
            }

            // Filters on CAR_ASSIGN_TYPE, the code shown through lookup VE0005 as 库存类型.
            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"]))
            {
                // 库存类型
                parser.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + ToInList(dicParam["CAR_ASSIGN_TYPE"]) + ")");
            }


            // VIN
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A single VIN is 17 characters long, so any longer value is taken as a list and
                // matched exactly through ToInList. A value of 17 characters or fewer goes to a
                // LIKE match with the @VIN placeholder. For example, "ABC" or one full VIN uses
                // LIKE, while two VINs joined by a comma (35 characters) use IN.
                if (dicParam["VIN"].Length > 17)
                {
                    parser.Sql(" AND A.VIN IN (" + ToInList(dicParam["VIN"]) + ")");
                }
                else
                {
                    parser.Like("VIN", "  AND   A.VIN   LIKE @VIN");
                }

            }

            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"]))
            {
                // 库存类型
                parser.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + ToInList(dicParam["CAR_ASSIGN_TYPE"]) + ")");
            }


            // 分配方式(主机厂:0,经销商:1,系统:2)
            if (dicParam.ContainsKey("ASSIGN_MODE") && !string.IsNullOrEmpty(dicParam["ASSIGN_MODE"]))
            {
                // The assigning employee id, or 0 when it is null, is passed to
                // F_CYVATRA_GET_EMPNAME_BY_EMPID. A null result keeps the stored ASSIGN_MODE, any
                // other result counts as '2', and that effective mode is compared with
                // @ASSIGN_MODE. So a line stored with ASSIGN_MODE '1' whose employee id resolves
                // to a name matches only when '2' is requested.
                parser.Sql("ASSIGN_MODE", " AND DECODE(CYVATRA.F_CYVATRA_GET_EMPNAME_BY_EMPID(NVL(A.ASSIGN_EMP_ID, 0)),null,A.ASSIGN_MODE,'2')=@ASSIGN_MODE");
            }

            //order
            parser.Sql(@" ORDER BY B.PURCHASE_ORDER_TYPE_ID,
                                  A.DEDUCT_CASH_TYPE_ID,
                                  B.PUR_ORDER_CODE,
                                  VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                  VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                  VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                  VP.CAR_CONFIG_CODE, /*18位码*/
                                  VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                                  VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                                  A.ASSIGN_TYPE,
                                  A.SEND_SH_ID,
                                  A.PUR_STATUS");

            // The ORDER BY must stay after every filter because the fragments are joined in call
            // order. dicParam supplies the values for the @ placeholders, and the resulting rows
            // are returned to the caller as a DataTable.
            return parser.Query(dicParam);



        }
    }
}
