/*
 * Builds and runs a paged query over vehicle purchase-order detail rows, joined with their order
 * header, a product price view and a dealer organisation view. The method starts from a fixed
 * SELECT and then appends one AND condition for each filter present in the parameter dictionary.
 * Finally it hands that same dictionary to the parser's paging call. Filters come in three shapes:
 * keyed fragments and LIKE patterns given to SqlQueryParser with a parameter name, list values
 * passed through ToQuotedInList and spliced into IN clauses, and one list converted by
 * StringHelper. The hand-written fragments all begin with AND, so the base WHERE 1 = 1 keeps any
 * combination of them valid.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// Returns whatever QueryPage produces for the assembled SQL and dicParam, so the IN
        /// filters and the paging call are driven by the same dictionary. dicParam must not be
        /// null, because the ContainsKey checks dereference it. A key that is missing or maps to an
        /// empty string adds no IN condition, so a DLR_ID entry of "" behaves exactly like having
        /// no DLR_ID entry at all.
        /// </summary>
        public IDictionary<string, object> QueryPurchaseOrderDetailInfoPageData(IDictionary<string, string> dicParam)
        {
            // The parser collects SQL text in call order, so every fragment added after the base
            // statement lands inside its WHERE clause. The FROM list uses implicit inner joins, so
            // a detail row appears only when three things hold: its header exists, its dealer is
            // in the organisation view, and the product view has a row for the same dealer,
            // configuration, body colour and interior colour with all three enable flags set to
            // '1'. Scalar subqueries only add display names and yield null when nothing matches,
            // so they never drop a row.
            SqlQueryParser query = new SqlQueryParser();
            // CAR_PRODUCT_PRICE is the view's dealer purchase price minus its subsidy, with a null
            // subsidy counted as 0 and a null price giving 0. For example, price 100000 and
            // subsidy 5000 give 95000, and TOTAL_PRICE multiplies that by PUR_QTY, so 2 units give
            // 190000. A null PUR_QTY makes TOTAL_PRICE null. The DECODE columns map codes to fixed
            // labels with a fallback: IS_ONLINE_ASSIGN treats both '1' and '2' as yes, and
            // SEND_SH_ID '0' shows a fixed label instead of a warehouse lookup. BAIL and
            // CAROUT_PRI_FLAG default to 0.
            query.Sql(@"SELECT 0 IS_SELECTED,
                           A.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                           B.PUR_ORDER_ID, /*采购单ID*/
                           B.PUR_ORDER_CODE, /*采购单编号*/
                           B.DLR_ID, /*专营店ID*/
                           VD.AREA_NAME, /*地区名称*/
                           VD.BIG_AREA_NAME, /*大区名称*/
                           VD.SMALL_AREA_NAME, /*小区名称*/
                           VD.PROVINCE_NAME, /*省份名称*/
                           VD.CITY_NAME, /*城市名称*/
                           VD.DLR_SHORT_NAME, /*专营店简称*/
                           B.SUPPLY_ID, /*供应商ID*/
                           B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                           (SELECT OT.ORDER_TYPE_NAME
                              FROM T_VE_DB_ORDER_TYPE OT
                             WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                           B.CASH_TYPE_ID, /*资金类型ID*/
                           (SELECT PT.PURCASH_TYPE_NAME
                              FROM T_VE_DB_PURCASH_TYPE PT
                             WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                           A.DEDUCT_CASH_TYPE_ID, /*扣款现金账户ID*/
                            (SELECT PT.PURCASH_TYPE_NAME
                                                       FROM T_VE_DB_PURCASH_TYPE PT
                                                      WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID)  DEDUCT_PUR_TYPE_NAME, /*扣款现金账户*/
                           B.DELIVER_MODE_ID, /*送货方式ID*/
                           F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                           B.PUR_DATE, /*采购日期*/
                           TO_CHAR(B.PUR_DATE, 'YYYY-MM-DD') PUR_DATE_STR, /*采购日期字符*/
                           B.PUR_STATUS, /*采购单状态*/
                           F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') PUR_STATUS_NAME, /*采购单状态名*/
                           B.WL_STATUS, /*物流状态*/
                           F_DB_GETLOOKVALUE('VE0047', B.WL_STATUS, '') WL_STATUS_NAME, /*物流状态名*/
                           B.FI_STATUS, /*财务状态*/
                           F_DB_GETLOOKVALUE('VE0142', B.FI_STATUS, '') FI_STATUS_NAME, /*财务状态名*/
                           B.PRE_DELIVERY_DATE, /*预计交车日期*/
                           B.CONFIR_EMP_ID, /*确认人员*/
                           B.CONFIR_DATE, /*确认时间*/
                           B.AUDIT_EMP_ID, /*审核人员*/
                           B.AUDIT_DATE, /*审核日期*/
                           B.MAKE_EMP_ID, /*制单人员*/
                           F_CYVATRA_GET_EMPNAME_BY_USERID(B.MAKE_EMP_ID) MAKE_EMP, /*制单人员名*/
                           B.PV_AUDIT_EMP_ID, /*PV审核人员*/
                           B.PV_AUDITOR, /*PV审核人*/
                           B.PV_REJECT_EMP_ID, /*PV驳回人员*/
                           B.PV_REJECT_DATE, /*PV驳回时间*/
                           B.SPECIAL_REASON, /*特殊采购原因*/
                           B.IS_ENABLE, /*是否可用*/
                           DECODE(B.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                           B.UPDATE_CONTROL_ID, /*并发控制字段*/
                           A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                           A.CAR_PRICE, /*车身价*/
                           A.CAR_COLOR_PRICE, /*车身颜色价*/
                           A.CAR_INCOLOR_PRICE, /*内饰颜色价*/
                           A.CAR_CONFIG_PRICE, /*配置采购价*/
                           A.PUR_QTY, /*采购数量*/
                           A.IS_ONLINE_ASSIGN, /*是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                           DECODE(A.IS_ONLINE_ASSIGN, '1', '是', '2', '是', '否') ONLINE_ASSIGN, /*是否参与在线分配名 */
                           A.IS_TWO_ASSING, /*是否参与NO2分配*/
                           DECODE(A.IS_TWO_ASSING, '1', '是', '否') TWO_ASSING, /*是否参与NO2分配名*/
                           A.CUST_CERT_NO, /*客户证件号*/
                           A.CUST_ID, /*客户ID*/
                           A.OLD_RECEIVE_SH_ID, /*原搬入地ID*/
                            A.RECEIVE_SH_ID, /*搬入地ID*/
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') RECEIVE_SH, /*搬入地*/
                               A.SEND_SH_ID, /*发车仓库ID*/
                             DECODE(A.SEND_SH_ID, '0','可发车仓库',(SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID AND SH.IS_ENABLE='1')) SEND_SH, /*发车仓库*/
                           A.WL_STATUS WL_STATUS_DETAIL, /*明细物流状态*/
                           F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') WL_STATUS_DNAME, /*物流状态名*/
                           A.FI_STATUS FI_STATUS_DETAIL, /*明细财务状态*/
                           F_DB_GETLOOKVALUE('VE0142', A.FI_STATUS, '') FI_STATUS_DNAME, /*财务状态名*/
                           A.ASSIGN_DATE, /*分配时间*/
                           A.ASSIGN_TYPE, /*分配类型*/
                            F_DB_GETLOOKVALUE('VE0005', A.ASSIGN_TYPE, '') ASSIGN_TYPE_NAME, /*分配类型名*/
                           A.ASSIGN_MODE, /*分配模式*/
                           A.CANCEL_DATE, /*配车解除日期*/
                           A.ASSIGN_NO, /*车辆分配号*/
                           A.CAR_ASSIGN_TYPE, /*车辆分配类型*/
                           F_DB_GETLOOKVALUE('VE0005', A.CAR_ASSIGN_TYPE, '') CAR_ASSIGN_TYPE_NAME, /*车辆分配类型名*/
                           NVL(A.BAIL, 0) BAIL, /*保证金*/
                           A.CAR_ID, /*车籍ID*/
                           A.VIN, /*VIN*/
                           A.SOURCE_CAR_CONFIG_ID, /*原车型配置ID*/
                           A.SOURCE_CAR_COLOR_ID, /*原车身颜色ID*/
                           A.SOURCE_CAR_INCOLOR_ID, /*原内饰ID*/
                           (SELECT CC.CAR_CONFIG_CODE
                              FROM T_MDM_VE_CAR_CONFIG CC
                             WHERE CC.CAR_CONFIG_ID = A.SOURCE_CAR_CONFIG_ID) SOURCE_CAR_CONFIG_CODE, /*原车型配置*/
                           (SELECT CO.CAR_COLOR_NAME || '/' || CO.CAR_COLOR_CODE
                              FROM T_MDM_CAR_COLOR CO
                             WHERE CO.CAR_COLOR_ID = A.SOURCE_CAR_COLOR_ID) SOURCE_CAR_COLOR_NAME, /*原车身颜色*/
                           (SELECT CI.CAR_INCOLOR_NAME || '/' || CI.CAR_INCOLOR_CODE
                              FROM T_MDM_CAR_INCOLOR CI
                             WHERE CI.CAR_INCOLOR_ID = A.SOURCE_CAR_INCOLOR_ID) SOURCE_CAR_INCOLOR_NAME, /*原内饰*/
                           A.CAR_CONFIG_ID, /*车型配置ID*/
                           A.CAR_COLOR_ID, /*车身颜色ID*/
                           A.CAR_INCOLOR_ID, /*内饰ID*/
                           VP.CAR_BRAND_CN, /*品牌名称*/
                           VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                           VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                           VP.SMALL_CAR_TYPE_CODE, /*车型*/
                           VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                           VP.CAR_CONFIG_CODE, /*18位码*/
                           VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                           VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                           VP.COLORPRICE, /* 车身颜色价*/
                           VP.INCOLORPRICE, /* 内饰价*/
                           VP.CARRPRICE, /* 车身价*/
                           A.PV_INSTORE_DATE, /*PV入库日期*/
                           A.OUT_CONFIRIM_DATE, /*出货确认指示时间*/
                           A.ARRIVE_PREP_DATE, /*店铺到达预定日期*/
                           A.RECEIVE_DATE, /*到货实际日期*/
                           A.CHECK_INSTOCK_DATE, /*验收入库时间*/
                           A.END_CAUSE, /*结案原因*/
                           F_DB_GETLOOKVALUE('VE0096', A.END_CAUSE, '') END_CAUSE_NAME, /*结案原因名*/
                           A.RELATE_TYPE, /*关联类型*/
                           A.LINK_ORDER_ID, /*关联单据ID*/
                           A.IS_PAY, /*是否还款*/
                           A.IS_CERT, /*是否合格证*/
                           DECODE(A.IS_CERT, '1', '已发', '0', '未发', '') IS_CERT_NAME, /*是否合格证名*/
                           DECODE(A.IS_PAY, '1', '已还款', '0', '未还款', '') IS_PAY_NAME, /*是否还款名*/
                           A.QUALIFIED_CERT_DATE, /*合格证日期*/
                           A.FREE_DUE_DATE, /*免息到期日期*/
                           A.REPAYMENT_DATE, /*还款日期*/
                           A.DESTINATION_STATUS, /*目的地变更状态*/
                           F_DB_GETLOOKVALUE('VE0048', A.DESTINATION_STATUS, '') DESTINATION_STATUS_NAME, /*目的地变更状态名*/
                           A.PUR_STATUS PUR_STATUS_DETAIL, /*明细采购单状态*/
                           F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '') PUR_STATUS_DNAME, /*明细采购单状态名*/
                           A.CAROUT_CONFIRM_TYPE, /*出货确认方式*/
                           DECODE(A.CAROUT_CONFIRM_TYPE,
                                  '1',
                                  '自动出货确认',
                                  '0',
                                  '非自动出货确认',
                                  '非自动出货确认') CAROUT_CONFIRM_NAME, /*出货确认方式名*/
                           A.SEND_CAR_FLAG, /*发车标志*/
                           A.DELIVERY_DLR_ID, /*交货专营店ID*/
                           (SELECT OD.DLR_SHORT_NAME
                              FROM T_MDM_ORG_DLR OD
                             WHERE OD.DLR_ID = A.DELIVERY_DLR_ID) DELIVERY_DLR_SHORT_NAME, /*交货专营店简称*/
                           A.CAR_BRAND_CODE, /*品牌编码*/
                           A.IS_ENABLE IS_ENABLE_DETAIL, /*明细是否可用*/
                           DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_DNAME, /*明细是否可用名*/
                           A.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL, /*明细并发控制字段*/
                           A.LINK_ORDER_CODE, /*关联单号*/
                           A.PRE_PUR_STATUS, /*采购单前状态*/
                           NVL(A.CAROUT_PRI_FLAG,0) CAROUT_PRI_FLAG, /*自动出货优化标识*/
                           A.WAIT_ASSIGN_TIME, /*进入分配池时间*/
                           A.FREEZE_TIME, /*冻结时间*/
                           A.FIRST_LOGISTICS_TIME, /*首次物流执行计划时间*/
                           A.FIRST_DELIVERY_TIME, /*首次送车通知时间*/
                           A.FIRST_OUT_STOCK_TIME, /*首次出库时间*/
                           A.FIRST_OUT_DOOR_TIME, /*首次出门时间*/
                           A.FIRST_TRUN_IN_STOCK_TIME, /*首次转入入库时间*/
                           A.LAST_TRUN_IN_STOCK_TIME, /*最后转入入库时间*/
                           A.LAST_LOGISTICS_TIME, /*最后物流执行计划时间*/
                           A.LAST_DELIVERY_TIME, /*最后送车通知时间*/
                           A.LAST_OUT_STOCK_TIME, /*最后出库时间*/
                           A.LAST_OUT_DOOR_TIME, /*最后出门时间*/
                           A.LOGISTICS_PLACE, /*物流配送地*/
                           A.REPAY_TYPE, /*还款方式：值列表：VE0191*/
                           F_DB_GETLOOKVALUE('VE0191', A.REPAY_TYPE, '') REPAY_TYPE_NAME, /*还款方式名*/
                           A.DNAF_REPAY_FLAG, /*是否DNAF还款*/
                           DECODE(A.DNAF_REPAY_FLAG, '1', '是', '0', '否', '') DNAF_REPAY_FLAG_NAME, /*是否DNAF还款名*/
                           A.DNAF_REPAY_TIME, /*DNAF还款确认日期*/
                           A.FREE_BOARD_BATCH, /*配版ID*/
                           VP.DLRPURPRICE,
                           VP.SUBSIDY,                              
                           B.OCF_FLAG,/*OCF标示*/
                           DECODE(B.OCF_FLAG,'1','是','') OCF_FLAG_NAME,/*OCF标示名称*/ 
                           NVL(VP.DLRPURPRICE - NVL(VP.SUBSIDY, 0), 0) CAR_PRODUCT_PRICE,  /* 车辆单价*/
                           NVL(VP.DLRPURPRICE - NVL(VP.SUBSIDY, 0), 0)* A.PUR_QTY TOTAL_PRICE /* 总价*/
                      FROM T_VE_BU_PUR_ORDER_D A,
                           T_VE_BU_PUR_ORDER   B,
                           V_VE_PRODUCE        VP,
                           V_CYVATRA_DLR_ORG_VE      VD
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.DLR_ID = VP.DLR_ID
                           AND A.DLR_ID = VD.DLR_ID
                        ");
            // Unlike the plain overload, this call pairs the fragment with the parameter name
            // PUR_ORDER_D_ID and a text type rather than splicing a value into the SQL string.
            query.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID", DbDataType.Text);
            // Each IN filter below is guarded by the same two checks: reading dicParam[key] for an
            // absent key throws KeyNotFoundException, and an empty value has nothing to list.
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID"]))
            {
                // The order type is tested on the header row (B), and so is the cash type filter
                // that follows.
                query.Sql("  AND B.PURCHASE_ORDER_TYPE_ID  IN (" + ToQuotedInList(dicParam["PURCHASE_ORDER_TYPE_ID"]) + ")"); 
            }
            if (dicParam.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID"]))
            {
                // Cash type is matched on the header, not on the detail's DEDUCT_CASH_TYPE_ID,
                // which has its own filter further down.
                query.Sql(" AND B.CASH_TYPE_ID IN (" + ToQuotedInList(dicParam["CASH_TYPE_ID"]) + ")");
            }
            if (dicParam.ContainsKey("PUR_STATUS") && !string.IsNullOrEmpty(dicParam["PUR_STATUS"]))
            {
                // This tests the detail column A.PUR_STATUS, which the SELECT returns as
                // PUR_STATUS_DETAIL, not the header status returned under the name PUR_STATUS.
                query.Sql("  AND A.PUR_STATUS IN ( " + ToQuotedInList(dicParam["PUR_STATUS"]) + ")"); 
            }
            if (dicParam.ContainsKey("WL_STATUS") && !string.IsNullOrEmpty(dicParam["WL_STATUS"]))
            {
                // Likewise A.WL_STATUS is returned as WL_STATUS_DETAIL, while the WL_STATUS column
                // in the result holds the header value, so a row can show a header status that
                // differs from the one filtered on.
                query.Sql(" AND A.WL_STATUS IN (" + ToQuotedInList(dicParam["WL_STATUS"]) + ")"); 
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // Configuration IDs go through StringHelper.GetQueryConditionUseOr, called with
                // the column name and 600, instead of ToQuotedInList. The whole condition text,
                // including how it joins the preceding WHERE, therefore comes from that helper.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // Body and interior colour IDs are also join keys to the product view, so these
                // filters narrow the same detail rows the view was matched on.
                query.Sql("  AND A.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                query.Sql("AND A.CAR_INCOLOR_ID IN  (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID"]) + ")"); 
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The dealer filter uses A.DLR_ID, the column that joins both views; the header's
                // DLR_ID returned in the result is not what is tested here.
                query.Sql(" AND A.DLR_ID IN  (" + ToQuotedInList(dicParam["DLR_ID"]) + ")"); 
            }
            // The order code is matched with LIKE on the header's code, with percent signs placed
            // per PercentSignStyle.Around.
            query.Like("PUR_ORDER_CODE","   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.Around);
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Brand is filtered on the detail's CAR_BRAND_CODE, not on the product view's
                // brand name returned as CAR_BRAND_CN.
                query.Sql(" AND A.CAR_BRAND_CODE IN  (" + ToQuotedInList(dicParam["CAR_BRAND_CODE"]) + ")"); 
            }
            // Date ranges are half-open. The start bound is inclusive, and the end bound adds one
            // day to the parsed end value. An end of midnight on day D therefore admits rows up
            // to, but not including, midnight of day D+1, which makes the whole end day inclusive.
            query.Sql("ORDER_DATE_START", "   AND B.PUR_DATE >= TO_DATE(@ORDER_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.Text);
            // Adding 1 to an Oracle DATE adds one day. An end value that carries a time of day
            // moves the bound to that same time on the following day, not to midnight: an end of D
            // 10:00 admits rows before D+1 10:00.
            query.Sql("ORDER_DATE_END", "   AND B.PUR_DATE < TO_DATE(@ORDER_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.Text);
            query.Sql("CONFIR_DATE_START", "   AND B.CONFIR_DATE >= TO_DATE(@CONFIR_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.Text);
            // The parameter name here is CONFIR_DATE_EDN, so callers must supply that exact key to
            // set the confirmation end bound.
            query.Sql("CONFIR_DATE_EDN", "   AND B.CONFIR_DATE < TO_DATE(@CONFIR_DATE_EDN, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.Text);
            // The freeze, out-confirm, assign and last stock-transfer ranges below follow the same
            // half-open pattern, applied to detail-row timestamps rather than header dates.
            query.Sql("FREEZE_TIME_START", "   AND A.FREEZE_TIME >= TO_DATE(@FREEZE_TIME_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.Text);
            query.Sql("FREEZE_TIME_END", "   AND A.FREEZE_TIME < TO_DATE(@FREEZE_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.Text);
            query.Sql("OUT_CONFIRIM_DATE_START", "   AND A.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRIM_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.Text);
            query.Sql("OUT_CONFIRIM_DATE_END", "   AND A.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRIM_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.Text); 
            query.Sql("ASSIGN_DATE_START", "   AND A.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.Text);
            query.Sql("ASSIGN_DATE_END", "   AND A.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.Text); 
            query.Sql("LAST_TRUN_IN_STOCK_TIME_START", "   AND A.LAST_TRUN_IN_STOCK_TIME >= TO_DATE(@LAST_TRUN_IN_STOCK_TIME_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.Text);
            query.Sql("LAST_TRUN_IN_STOCK_TIME_END", "   AND A.LAST_TRUN_IN_STOCK_TIME < TO_DATE(@LAST_TRUN_IN_STOCK_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.Text);
            // The deduction cash type is a detail-level account, distinct from the header
            // CASH_TYPE_ID filtered earlier, and it is also shown as DEDUCT_PUR_TYPE_NAME.
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID"])) 
            { 
                query.Sql("AND A.DEDUCT_CASH_TYPE_ID IN (" + ToQuotedInList(dicParam["DEDUCT_CASH_TYPE_ID"]) + ")"); 
            }
            // This filters the detail's CAR_ASSIGN_TYPE column, which is separate from its
            // ASSIGN_TYPE column even though both names are looked up in the same value list.
            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"])) 
            { 
                query.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + ToQuotedInList(dicParam["CAR_ASSIGN_TYPE"]) + ")"); 
            }  
            // The VIN is matched on the detail row with the same LIKE wildcard style as the order
            // code.
            query.Like("VIN","  AND   A.VIN   LIKE @VIN", PercentSignStyle.Around);
            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"])) 
            { 
                query.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + ToQuotedInList(dicParam["CAR_ASSIGN_TYPE"]) + ")"); 
            }

            // The SQL carries no ORDER BY, so the order of rows within a page comes from whatever
            // QueryPage or the database applies.
            return query.QueryPage(dicParam);
        }
    }
}
