/*
 * Runs an Oracle query over car purchase order details, each joined to its order header, the car
 * configuration and colour view, the dealer organisation view and, when one exists, the dealer
 * stock record for the same VIN. The fixed SELECT comes first, then filter fragments are appended
 * to one SqlQueryParser in a set order, and ORDER BY is appended last before QueryPage runs the
 * text with the caller's dictionary. List filters are spliced into IN clauses or into OR
 * conditions built by StringHelper, while single-value filters use named placeholders. Dealer
 * scope comes from an explicit list or, failing that, from the user's dealers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {

        /// <summary>
        /// Returns the dictionary produced by QueryPage for the built query. Each row carries a
        /// constant IS_SELECTED of 0, raw codes next to their looked-up names, and derived prices.
        /// DLRPURPRICE adds product price and configuration price with nulls read as 0, so 100000
        /// and 5000 give 105000, and a null product price with 5000 gives 5000. TOTAL_PRICE
        /// multiplies the product price, null read as 0, by the detail quantity, so 100000 times 2
        /// gives 200000; a null quantity leaves it null. dicParam is read by key throughout, so it
        /// must not be null.
        /// </summary>
        public IDictionary<string, Object> QueryPurchaseOrderDetailInfoPageForAssignNew(IDictionary<string, string> dicParam)
        {
            // The parser accumulates SQL text in call order, so each fragment lands after the ones
            // before it; being local, it carries no filters from one call into the next.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // WHERE 1 = 1 lets every appended fragment start with AND. Details join headers by
            // PUR_ORDER_ID and must match an enabled configuration, body colour and interior
            // colour row in VP and a dealer in VD, so details without such matches are left out.
            // Only CS is outer-joined with Oracle's (+), so details without a stock record still
            // appear with CS columns null. Each scalar subquery must yield at most one row or
            // Oracle fails the query; SEND_SH shows a fixed label instead of a lookup when
            // SEND_SH_ID is '0'.
            sqlQueryParser.Sql(@"SELECT 0 IS_SELECTED,
                           A.CAN_OUT_CONFIRM_DATE, /*允许出货确认日期*/
                           A.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                           B.PUR_ORDER_ID, /*采购单ID*/
                           B.PUR_ORDER_CODE, /*采购单编号*/
                           B.DLR_ID, /*专营店ID*/
VD.AREA_NAME AS PUR_AREA_NAME, /*采购单区域权限内对应区域*/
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
                            A.MAKE_CASH_TYPE_ID, /*资金类型ID*/
                           (SELECT PT.PURCASH_TYPE_NAME
                              FROM T_VE_DB_PURCASH_TYPE PT
                             WHERE PT.PURCASH_TYPE_ID = A.MAKE_CASH_TYPE_ID) MAKE_PURCASH_TYPE_NAME, /*资金类型*/
                           A.DEDUCT_CASH_TYPE_ID, /*扣款现金账户ID*/
                           (SELECT PT.PURCASH_TYPE_NAME
                              FROM T_VE_DB_PURCASH_TYPE PT
                             WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) DEDUCT_PUR_TYPE_NAME, /*扣款现金账户*/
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
                           F_CYVATRA_GET_EMPNAME_BY_EMPID(B.MAKE_EMP_ID) MAKE_EMP, /*制单人员名*/
                           B.PV_AUDIT_EMP_ID, /*PV审核人员*/
                           B.PV_AUDITOR, /*PV审核人*/
                           B.PV_REJECT_EMP_ID, /*PV驳回人员*/
                           B.PV_REJECT_DATE, /*PV驳回时间*/
                           B.SPECIAL_REASON, /*特殊采购原因*/
                           '下载' DOWNLOAD, /*下载附件*/
                           B.IS_ENABLE, /*是否可用*/
                           DECODE(B.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                           B.UPDATE_CONTROL_ID, /*并发控制字段*/
                           A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                           A.CAR_PRICE, /*车身价*/
                           A.CAR_COLOR_PRICE, /*车身颜色价*/
                           A.CAR_INCOLOR_PRICE, /*内饰颜色价*/
                           A.CAR_CONFIG_PRICE, /*配置采购价*/
                           B.PUR_QTY, /*采购数量*/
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
                           DECODE(A.SEND_SH_ID,
                                  '0',
                                  '可发车仓库',
                                  (SELECT SH.CAR_HOUSE_NAME
                                     FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                    WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID AND SH.IS_ENABLE='1')) SEND_SH, /*发车仓库*/
                           A.WL_STATUS WL_STATUS_DETAIL, /*明细物流状态*/
                           F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') WL_STATUS_DNAME, /*物流状态名*/
                           A.FI_STATUS FI_STATUS_DETAIL, /*明细财务状态*/
                           F_DB_GETLOOKVALUE('VE0142', A.FI_STATUS, '') FI_STATUS_DNAME, /*财务状态名*/
                           A.ASSIGN_DATE, /*分配时间*/
                           A.ASSIGN_TYPE, /*分配类型*/
                           F_DB_GETLOOKVALUE('VE0005', A.ASSIGN_TYPE, '') ASSIGN_TYPE_NAME, /*车辆分配类型名*/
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
                           VP.CAR_PUSH, /*排量*/
                           A.CAR_COLOR_PRICE COLORPRICE, /* 车身颜色价*/
                           A.CAR_INCOLOR_PRICE INCOLORPRICE, /* 内饰价*/
                           A.CAR_PRICE CARRPRICE, /* 车身价*/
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
                           NVL(A.CAROUT_PRI_FLAG, 0) CAROUT_PRI_FLAG, /*自动出货优化标识*/
                           DECODE(A.CAROUT_PRI_FLAG, '1', '优先', '非优先') CAROUT_PRI_FLAG_NAME, /*自动出货优化标识名*/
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
                           NVL(A.CAR_PRODUCT_PRICE, 0) + NVL(A.CAR_CONFIG_PRICE, 0) DLRPURPRICE,
                           A.CAR_CONFIG_PRICE SUBSIDY,
                           A.PUR_QTY PUR_QTY_D, /*采购子单数量*/
                           B.OCF_FLAG, /*OCF标示*/
                           DECODE(B.OCF_FLAG, '1', '是', '') OCF_FLAG_NAME, /*OCF标示名称*/
                           A.CAR_PRODUCT_PRICE, /* 车辆单价*/
                           NVL(A.CAR_PRODUCT_PRICE, 0) * A.PUR_QTY TOTAL_PRICE /* 总价*/,
                           CS.OFFLINE_PER_DATE, /*受入预定日*/
                           CS.FIRST_IN_HOSTSTOCK_DATE, /*入库日期*/
                           F_DB_GETLOOKVALUE('VE0213', CS.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*车辆限制状态*/
                           (SELECT LE.LIMITR_EASON
                              FROM T_VE_DB_LIMITR_EASON LE
                             WHERE LE.LIMITR_EASON_ID = CS.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                           CS.LIMIT_EASON_REMARK /*限制原因备注*/
                      FROM T_VE_BU_PUR_ORDER_D A,
                           T_VE_BU_PUR_ORDER   B,
                           T_MDM_DLR_CAR_STORE          CS,
                           V_VE_BASE_CARTYPECONFIGCOLOR VP,
                           V_CYVATRA_DLR_ORG_VE               VD
                     WHERE 1 = 1
                       AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                       AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                       AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                       AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                       AND VP.IS_ENABLE = '1'
                          AND A.VIN = CS.VIN(+)
                       AND VP.COLOR_IS_ENABLE = '1'
                       AND VP.INCOLOR_IS_ENABLE = '1'
                       AND A.DLR_ID = VD.DLR_ID ");
            // Keyed fragments pair a key with text whose placeholder carries the same name;
            // PUR_ORDER_D_ID is an exact match on the detail row.
            sqlQueryParser.Sql("PUR_ORDER_D_ID", @"   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID /*整车采购单明细ID*/", DbDataType.Query);
            // The detail code is matched with LIKE, with the wildcard placement left to
            // PercentSignStyle.Right.
            sqlQueryParser.Like("PUR_ORDER_D_CODE", @"   AND A.PUR_ORDER_D_CODE LIKE @PUR_ORDER_D_CODE /*整车采购单明细ID*/", PercentSignStyle.Right);
            // List filters run only when the key is present and its value non-empty, so a missing
            // or empty list leaves the column unrestricted.
            if (dicParam.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID_LIST"]))
            {
                // The text returned by ToSafeInList is concatenated straight into the IN
                // parentheses, unlike the keyed fragments, which carry values through named
                // placeholders.
                sqlQueryParser.Sql("   AND B.CASH_TYPE_ID IN (" + ToSafeInList(dicParam["CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("MAKE_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["MAKE_CASH_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql("   AND A.MAKE_CASH_TYPE_ID IN (" + ToSafeInList(dicParam["MAKE_CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            // NO_DNAF excludes headers whose cash type equals the given value; it is ANDed with
            // any CASH_TYPE_ID_LIST condition above, so a type that is both listed and excluded
            // yields no rows.
            sqlQueryParser.Sql("NO_DNAF", "   AND B.CASH_TYPE_ID <> @NO_DNAF /*除掉DNAF的数据*/", DbDataType.Query);
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql("   AND A.DEDUCT_CASH_TYPE_ID IN (" + ToSafeInList(dicParam["DEDUCT_CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql("   AND B.PURCHASE_ORDER_TYPE_ID IN (" + ToSafeInList(dicParam["ORDER_TYPE_ID_LIST"].ToString()) + ") /*采购单类型ID*/");
            }
            // Dealer scope: an explicit DLR_ID_LIST wins, and only when it is missing or empty is
            // the user's dealer list looked up; when neither is given, no dealer list condition is
            // added, leaving only the single DLR_ID filter further down.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // GetQueryConditionUseOr builds the condition for A.DLR_ID from the list string,
                // with 600 passed as given; configuration and interior colour lists use the same
                // helper and number.
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }
            else
            {
                // USER_ID is copied into a fresh dictionary, so QueryUserDealer receives only that
                // key and none of the page's filters.
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    IDictionary<string, string> inParam = new Dictionary<string, string>();
                    inParam["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dCommonRule = new DCommonRule();
                    // The dealer list string returned for the user feeds the same condition
                    // builder as an explicit list; no empty or null check is made on it here.
                    string dealerList = dCommonRule.QueryUserDealer(inParam);
                    sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dealerList, "A.DLR_ID", 600));
                }
            }
            // Status, logistics and finance lists filter the detail row's own columns on A, not
            // the header's, even though B carries columns of the same names.
            if (dicParam.ContainsKey("PUR_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["PUR_STATUS_LIST"]))
            {
                sqlQueryParser.Sql("   AND A.PUR_STATUS IN (" + ToSafeInList(dicParam["PUR_STATUS_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("WL_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["WL_STATUS_LIST"]))
            {
                sqlQueryParser.Sql("   AND A.WL_STATUS IN (" + ToSafeInList(dicParam["WL_STATUS_LIST"].ToString()) + ") /*物流状态ID*/");
            }
            if (dicParam.ContainsKey("FI_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["FI_STATUS_LIST"]))
            {
                sqlQueryParser.Sql("   AND A.FI_STATUS IN (" + ToSafeInList(dicParam["FI_STATUS_LIST"].ToString()) + ") /*财务状态ID*/");
            }
            // Configuration and interior colour lists go through the OR condition builder, while
            // body colour and brand lists use ToSafeInList inside IN; both routes take the raw
            // list string from dicParam.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                sqlQueryParser.Sql("   AND A.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) + ") /*颜色ID*/");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"], "A.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQueryParser.Sql("   AND A.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }
            // SUPPLY_STATUS filters the VP view rather than the detail, so it restricts rows by
            // the status held for the configuration and colour combination.
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                sqlQueryParser.Sql("   AND VP.SUPPLY_STATUS IN (" + ToSafeInList(dicParam["SUPPLY_STATUS"].ToString()) + ") ");
            }
            // The VIN text and the A.VIN column go to SplitQueryConditionUseLike, and the
            // condition it returns is appended as is.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                sqlQueryParser.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN"], "A.VIN"));
            }

            if (dicParam.ContainsKey("Carout_Pri_Flag") && !string.IsNullOrEmpty(dicParam["Carout_Pri_Flag"]))
            {
                // NVL turns a null flag into 0, so asking for 0 also returns details whose flag
                // was never set; the SELECT applies the same NVL to the CAROUT_PRI_FLAG column it
                // shows.
                sqlQueryParser.Sql("Carout_Pri_Flag", "   AND NVL(A.CAROUT_PRI_FLAG,0)  = @Carout_Pri_Flag /*自动出货优先标示*/", DbDataType.Query);
            }

            // Single-value filters from here on sit beside the list filters above; where a list
            // and a single value both target one column, the conditions are ANDed, so the single
            // value must also be in the list for rows to come back.
            sqlQueryParser.Sql("CASH_TYPE_ID", "   AND B.CASH_TYPE_ID =@CASH_TYPE_ID/*资金类型ID*/", DbDataType.Query);
            sqlQueryParser.Sql("PUR_STATUS", "   AND A.PUR_STATUS =@PUR_STATUS /*明细采购单状态*/", DbDataType.Query);
            sqlQueryParser.Sql("FI_STATUS", "   AND A.FI_STATUS =@FI_STATUS /*明细财务状态*/", DbDataType.Query);
            sqlQueryParser.Sql("SEND_SH_ID", "   AND A.SEND_SH_ID =@SEND_SH_ID /*发车仓库*/", DbDataType.Query);
            // Start bounds are inclusive and read with the format 'YYYY-MM-DD HH24:MI:SS'.
            sqlQueryParser.Sql("CONFIR_DATE_START", @" AND  B.CONFIR_DATE>=TO_DATE(@CONFIR_DATE_START,'YYYY-MM-DD HH24:MI:SS')", DbDataType.Query);
            // End bounds are exclusive of the parsed value plus 1, and adding 1 to an Oracle DATE
            // adds one day, so an end given at midnight admits the whole of that day, while an end
            // carrying a time reaches that time on the next day. Assignment and purchase dates
            // below follow the same pattern.
            sqlQueryParser.Sql("CONFIR_DATE_END", @"AND B.CONFIR_DATE<TO_DATE(@CONFIR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.Query);
            sqlQueryParser.Sql("ASSGIN_DATE_BEGIN", @" AND  A.ASSIGN_DATE>=TO_DATE(@ASSGIN_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')", DbDataType.Query);
            sqlQueryParser.Sql("ASSGIN_DATE_END", @"AND A.ASSIGN_DATE<TO_DATE(@ASSGIN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.Query);
            sqlQueryParser.Sql("PUR_DATE_BEGIN", @" AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')", DbDataType.Query);
            sqlQueryParser.Sql("PUR_DATE_END", @"AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.Query);
            sqlQueryParser.Sql("WL_STATUS", "   AND A.WL_STATUS =@WL_STATUS /*物流状态*/", DbDataType.Query);
            // The key CAR_ASSIGN_TYPE is compared with A.ASSIGN_TYPE; the SELECT exposes both
            // ASSIGN_TYPE and CAR_ASSIGN_TYPE, and this filter touches only the first.
            sqlQueryParser.Sql("CAR_ASSIGN_TYPE", "AND  A.ASSIGN_TYPE=@CAR_ASSIGN_TYPE /*库存类型*/", DbDataType.Query);
            sqlQueryParser.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/", DbDataType.Query);
            sqlQueryParser.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/", DbDataType.Query);
            sqlQueryParser.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID /*内饰颜色ID*/", DbDataType.Query);
            // This single DLR_ID filter is added apart from the dealer scope above, so when both
            // apply, a row must match this dealer and also lie within the dealer list.
            sqlQueryParser.Sql("DLR_ID", "   AND A.DLR_ID =@DLR_ID /*专营店ID*/", DbDataType.Query);
            // The header order code uses LIKE with PercentSignStyle.Right, the same style as the
            // detail code above.
            sqlQueryParser.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE /*采购单编号*/", PercentSignStyle.Right);
            sqlQueryParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/", DbDataType.Query);
            
            // ORDER BY has to be appended after every filter, because any fragment added later
            // would follow it and no longer belong to the WHERE clause; rows come newest detail
            // first by creation date.
            sqlQueryParser.Sql(@" ORDER BY A.CREATED_DATE DESC
                        ");
            // The same dicParam that chose the fragments also goes to QueryPage, and its result
            // dictionary is returned unchanged.
            return sqlQueryParser.QueryPage(dicParam);
        }
    }
}
