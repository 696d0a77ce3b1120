/*
 * Builds two Oracle queries over purchase-order detail rows (T_VE_BU_PUR_ORDER_D, alias A), joined
 * to their order header (B), a vehicle configuration and colour view (VP) and a dealer view (VD),
 * and runs them through SqlQueryParser. Each method starts from a fixed SELECT whose WHERE begins
 * with 1 = 1. It then appends AND fragments chosen from keys in dicParam, appends the closing
 * clauses, and hands the same dictionary to the parser to bind the @-named values and execute.
 * Comma-separated list parameters become quoted IN lists through ToSafeInList, except dealer-ID
 * and configuration-ID lists, which go through StringHelper.GetQueryConditionUseOr. The first
 * method returns a DataTable whose column names are Chinese labels; the second returns the
 * dictionary produced by QueryPage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// Returns one row per matching detail line, newest detail first by A.CREATED_DATE. The
        /// SELECT text is fixed, so the DataTable's column names are always the Chinese aliases
        /// below; only the WHERE tail varies with dicParam.
        /// </summary>
        public DataTable QueryPurchaseOrderDetailForExcel(IDictionary<string, string> dicParam)
        {
            // Fragments are added to this parser in call order, and the ORDER BY added last
            // depends on that, so new filters belong above it.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
             // The inner joins on config, colour and interior IDs, plus the three VP enable flags,
             // drop any detail whose combination is not enabled in VP; the VD join drops details
             // whose dealer is absent from VD. DECODE over NVL(CAROUT_PRI_FLAG, 0) shows 是 only
             // for flag '1', while null or any other value shows 否. The leading 1 = 1 lets every
             // later fragment start with AND.
             sqlQueryParser.Sql(@"SELECT DECODE(NVL(A.CAROUT_PRI_FLAG, 0), '1', '是', '否') 优先扣款,
                         TO_CHAR(A.CAN_OUT_CONFIRM_DATE,'YYYY-MM-DD')  允许出货确认时间, /*允许出货确认日期*/
                       VP.CAR_BRAND_CN 品牌, /*品牌名称*/
                       VD.DLR_SHORT_NAME 专营店, /*专营店简称*/
                       (SELECT PT.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE PT
                         WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) 资金类型, /*资金类型*/
                       VP.SMALL_CAR_TYPE_CN 车型, /*车型名称*/
                       VP.CAR_CONFIG_CODE ""18位码"", /*18位码*/
                       VP.CAR_COLOR_NAMECODE 车身颜色, /* 车身颜色名称&编码*/
                       VP.CAR_INCOLOR_NAMECODE 内饰色, /*内饰色名称&编码*/
                       A.VIN, /*VIN*/
                       A.CAR_PRODUCT_PRICE 车型产品价格, /*车身价*/
                       (SELECT OT.ORDER_TYPE_NAME
                          FROM T_VE_DB_ORDER_TYPE OT
                         WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) 采购单类型, /*采购单类型*/
                       B.PUR_ORDER_CODE 采购单单号, /*采购单编号*/
                       B.PUR_DATE 下单时间, /*采购日期*/
                       A.ASSIGN_DATE 分配时间, /*分配时间*/
                       B.CONFIR_DATE 确认时间, /*确认时间*/
                       F_DB_GETLOOKVALUE('VE0005', A.ASSIGN_TYPE, '') 库存类型, /*车辆分配类型名*/
                       F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') 采购单状态, /*采购单状态名*/
                       B.PUR_QTY 采购数量, /*采购数量*/
                       F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') 运货方式 /*送货方式*/
                          FROM T_VE_BU_PUR_ORDER_D A,
                               T_VE_BU_PUR_ORDER   B,
                               --V_VE_PRODUCE        VP,
                               V_VE_BASE_CARTYPECONFIGCOLOR VP,
                               V_CYVATRA_DLR_ORG_VE      VD
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                          -- AND A.DLR_ID = VP.DLR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.DLR_ID = VD.DLR_ID
                        ");
            // Keyed fragment: the first argument names the dicParam entry whose value is bound to
            // @PUR_ORDER_D_ID when Query runs.
            sqlQueryParser.Sql("PUR_ORDER_D_ID", @"   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID /*整车采购单明细ID*/");
            // LIKE match on the detail code with the Suffix percent-sign style; the VIN and
            // PUR_ORDER_CODE clauses below use the same style.
            sqlQueryParser.Like("PUR_ORDER_D_CODE", @"   AND A.PUR_ORDER_D_CODE LIKE @PUR_ORDER_D_CODE /*整车采购单明细ID*/", PercentSignStyle.Suffix);
            // List filters are added only when the key exists and its value is non-empty. Without
            // this guard, an empty value would still yield IN ('') through ToSafeInList, and since
            // Oracle treats '' as NULL, that clause would match no rows.
            if (dicParam.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID_LIST"]))
            {
                // List values are concatenated into the SQL text, not bound, so each goes through
                // ToSafeInList; for example, CASH_TYPE_ID_LIST = "1, 2" becomes AND B.CASH_TYPE_ID
                // IN ('1','2').
                sqlQueryParser.Sql(@"   AND B.CASH_TYPE_ID IN (" + ToSafeInList(dicParam["CASH_TYPE_ID_LIST"]) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID_LIST"]))
            {
                // Filters on the detail's deduction cash type in A, whereas the list above filters
                // on the header's cash type in B; both can apply at once.
                sqlQueryParser.Sql(@"   AND A.DEDUCT_CASH_TYPE_ID IN (" + ToSafeInList(dicParam["DEDUCT_CASH_TYPE_ID_LIST"]) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND B.PURCHASE_ORDER_TYPE_ID IN (" + ToSafeInList(dicParam["ORDER_TYPE_ID_LIST"]) + ") /*采购单类型ID*/");
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Dealer IDs go to GetQueryConditionUseOr with column A.DLR_ID and 600 instead of
                // ToSafeInList. The returned text is appended as-is, so it has to start with AND
                // itself to keep the 1 = 1 chain valid.
                sqlQueryParser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("PUR_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["PUR_STATUS_LIST"]))
            {
                // Filters on the detail status A.PUR_STATUS, not the header status.
                sqlQueryParser.Sql(@"   AND A.PUR_STATUS IN (" + ToSafeInList(dicParam["PUR_STATUS_LIST"]) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("WL_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["WL_STATUS_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND A.WL_STATUS IN (" + ToSafeInList(dicParam["WL_STATUS_LIST"]) + ") /*物流状态ID*/");
            }
            if (dicParam.ContainsKey("FI_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["FI_STATUS_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND A.FI_STATUS IN (" + ToSafeInList(dicParam["FI_STATUS_LIST"]) + ") /*财务状态ID*/");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // Same helper and 600 argument as the dealer list, applied to A.CAR_CONFIG_ID.
                sqlQueryParser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND A.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID_LIST"]) + ") /*颜色ID*/");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND A.CAR_INCOLOR_ID IN (" + ToSafeInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ") /*内饰ID*/");
            }

            //品牌编号
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND A.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }
            //供应状态
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                // SUPPLY_STATUS is read as a comma list even though its key has no _LIST suffix,
                // and it filters the VP view rather than the detail row.
                sqlQueryParser.Sql(@"   AND VP.SUPPLY_STATUS IN (" + ToSafeInList(dicParam["SUPPLY_STATUS"]) + ") ");
            }
            // Unlike the keyed LIKE near the top, this one is registered only when VIN is present
            // and non-empty.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                sqlQueryParser.Like("VIN", @"   AND A.VIN LIKE @VIN /*VIN*/", PercentSignStyle.Suffix);
            }
            if (dicParam.ContainsKey("Carout_Pri_Flag") && !string.IsNullOrEmpty(dicParam["Carout_Pri_Flag"])) {
                // Compared against NVL(..., 0), so a value of 0 also matches details whose flag is
                // null.
                sqlQueryParser.Sql("Carout_Pri_Flag", "   AND NVL(A.CAROUT_PRI_FLAG,0) = @Carout_Pri_Flag /*自动出货优先标示*/");
            }

            #region 额外条件值               
            // Single-value counterparts of the list filters. When both forms are given they are
            // ANDed: CASH_TYPE_ID = 2 together with CASH_TYPE_ID_LIST = "1,2" leaves only cash
            // type 2, and CASH_TYPE_ID = 3 with that list leaves no rows.
            sqlQueryParser.Sql("CASH_TYPE_ID", @"   AND B.CASH_TYPE_ID =@CASH_TYPE_ID/*资金类型ID*/");
            sqlQueryParser.Sql("PUR_STATUS", @"   AND A.PUR_STATUS =@PUR_STATUS /*明细采购单状态*/");
            sqlQueryParser.Sql("FI_STATUS", @"   AND A.FI_STATUS =@FI_STATUS /*明细财务状态*/");
            // Start bounds are inclusive and take the string through TO_DATE with the 'YYYY-MM-DD
            // HH24:MI:SS' mask.
            sqlQueryParser.Sql("CONFIR_DATE_START", @" AND  B.CONFIR_DATE>=TO_DATE(@CONFIR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            // The end bound adds one day and uses <. An end value at midnight of a day therefore
            // keeps every row from that whole day, while an end value with a time of 10:00 reaches
            // 10:00 of the following day.
            sqlQueryParser.Sql("CONFIR_DATE_END", @"AND B.CONFIR_DATE<TO_DATE(@CONFIR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            // Assignment and purchase dates below use the same inclusive-start and
            // day-extended-end pattern as the confirmation date.
            sqlQueryParser.Sql("ASSGIN_DATE_BEGIN", @" AND  A.ASSIGN_DATE>=TO_DATE(@ASSGIN_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlQueryParser.Sql("ASSGIN_DATE_END", @"AND A.ASSIGN_DATE<TO_DATE(@ASSGIN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlQueryParser.Sql("PUR_DATE_BEGIN", @" AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlQueryParser.Sql("PUR_DATE_END", @"AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlQueryParser.Sql("WL_STATUS", @"   AND A.WL_STATUS =@WL_STATUS /*物流状态*/");
            sqlQueryParser.Sql("CAR_ASSIGN_TYPE", @"AND  A.CAR_ASSIGN_TYPE=@CAR_ASSIGN_TYPE /*库存类型*/");
            sqlQueryParser.Sql("CAR_CONFIG_ID", @"   AND A.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
            sqlQueryParser.Sql("CAR_COLOR_ID", @"   AND A.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
            sqlQueryParser.Sql("CAR_INCOLOR_ID", @"   AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID /*内饰颜色ID*/");
            sqlQueryParser.Sql("DLR_ID", @"   AND A.DLR_ID =@DLR_ID /*专营店ID*/");
            // Header order-code match, separate from the detail-code LIKE near the top; both can
            // narrow the result together.
            sqlQueryParser.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE /*采购单编号*/", PercentSignStyle.Suffix);
            sqlQueryParser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            // ORDER BY must stay the last fragment, because any condition appended after it would
            // land after ORDER BY and break the statement.
            sqlQueryParser.Sql(@" ORDER BY A.CREATED_DATE DESC
                        ");
            #endregion
            // dicParam is used twice: above, to pick which list clauses to build, and here, to
            // bind the keyed @ values.
            return sqlQueryParser.Query(dicParam, null);
        }

        /// <summary>
        /// 查询PO单明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPurOrderMainPage(IDictionary<string, string> dicParam)
        {
            // Returns paged rows, one per distinct header-plus-detail combination, only for orders
            // having at least one detail in status '100' or '150'. Its filters mostly target
            // header columns (B), where the Excel query used detail columns (A).
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // SEND_SH shows a fixed label when SEND_SH_ID is '0' and otherwise looks up the
            // enabled warehouse by CAR_STOCK_HOUSE_ID, while RECEIVE_SH matches on ANSWER_CODE;
            // either lookup gives null when no enabled warehouse matches. ONLINE_ASSIGN shows 是
            // for '1' or '2'. TOTAL_PRICE is the unit price times the header quantity, with a null
            // price taken as 0: 120000 × 3 = 360000. The EXISTS test looks at all details of the
            // order, so an order qualifies even when the joined detail itself has another status.
            sqlQueryParser.Sql(@"SELECT 0 IS_SELECTED,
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
                               B.DELIVER_MODE_ID, /*送货方式ID*/
                               F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                               TO_CHAR(B.PUR_DATE, 'YYYY-MM-DD HH24:MI:SS') PUR_DATE, /*采购日期*/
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
                               B.IS_ENABLE, /*是否可用*/
                               DECODE(B.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                               B.UPDATE_CONTROL_ID, /*并发控制字段*/
                               B.PUR_QTY, /*采购数量*/
                               A.IS_ONLINE_ASSIGN, /*是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                               DECODE(A.IS_ONLINE_ASSIGN, '1', '是', '2', '是', '否') ONLINE_ASSIGN, /*是否参与在线分配名 */
                               A.IS_TWO_ASSING, /*是否参与NO2分配*/
                               DECODE(A.IS_TWO_ASSING, '1', '是', '否') TWO_ASSING, /*是否参与NO2分配名*/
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
                               A.CAR_CONFIG_ID, /*车型配置ID*/
                               A.CAR_COLOR_ID, /*车身颜色ID*/
                               A.CAR_INCOLOR_ID, /*内饰ID*/
                               VP.CAR_BRAND_CODE, /*品牌编码*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型小类名称*/
                               VP.CAR_CONFIG_CN,/*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                               A.CAR_COLOR_PRICE COLORPRICE, /* 车身颜色价*/
                               A.CAR_INCOLOR_PRICE INCOLORPRICE, /* 内饰价*/
                               A.CAR_PRICE CARRPRICE, /* 车身价*/
                               --A.CAR_PRODUCT_PRICE DLRPURPRICE,
                               A.CAR_CONFIG_PRICE SUBSIDY,
                               NVL(A.CAR_PRODUCT_PRICE, 0) CAR_PRODUCT_PRICE, /* 车辆单价*/
                               NVL(A.CAR_PRODUCT_PRICE, 0) *B.PUR_QTY TOTAL_PRICE /* 总价*/
                          FROM T_VE_BU_PUR_ORDER_D A,
                               T_VE_BU_PUR_ORDER   B,
                               --V_VE_PRODUCE        VP,
                               V_VE_BASE_CARTYPECONFIGCOLOR VP,
                               V_CYVATRA_DLR_ORG_VE      VD
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                          -- AND A.DLR_ID = VP.DLR_ID
                           AND A.DLR_ID = VD.DLR_ID
                           AND EXISTS (SELECT 1 FROM T_VE_BU_PUR_ORDER_D D WHERE D.PUR_ORDER_ID=B.PUR_ORDER_ID AND D.PUR_STATUS IN ('100','150'))
                        ");
            // Filters the header status, whereas the Excel query filters the detail status.
            sqlQueryParser.Sql("PUR_STATUS", @"   AND B.PUR_STATUS = @PUR_STATUS");//采购单状态
            sqlQueryParser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sqlQueryParser.Sql("DLR_ID", @"   AND B.DLR_ID = @DLR_ID /*专营店ID*/");
            sqlQueryParser.Like("PUR_ORDER_CODE", @"   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE /*整车采购单明细ID*/", PercentSignStyle.Suffix);
            // Same non-empty guards and IN-list building as the Excel query, except that the
            // status and dealer lists here apply to B instead of A.
            if (dicParam.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND B.CASH_TYPE_ID IN (" + ToSafeInList(dicParam["CASH_TYPE_ID_LIST"]) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND B.PURCHASE_ORDER_TYPE_ID IN (" + ToSafeInList(dicParam["ORDER_TYPE_ID_LIST"]) + ") /*采购单类型ID*/");
            }
            if (dicParam.ContainsKey("PUR_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["PUR_STATUS_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND B.PUR_STATUS IN (" + ToSafeInList(dicParam["PUR_STATUS_LIST"]) + ") /*采购单类型ID*/");
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // The dealer list is matched against B.DLR_ID, while the fixed join still ties
                // A.DLR_ID to VD.
                sqlQueryParser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "B.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQueryParser.Sql(@"   AND A.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }
            // GROUP BY has to follow every WHERE fragment and precede ORDER BY. It lists each
            // plain column the SELECT uses, so identical combinations collapse: three details of
            // one order with the same configuration, colours, warehouses and prices come back as
            // one row. A column added to the SELECT must also be added here, or Oracle rejects the
            // query. OLD_RECEIVE_SH_ID is grouped without being selected, so rows that differ only
            // in it stay separate.
            sqlQueryParser.Sql(@" GROUP BY B.PUR_ORDER_ID, /*采购单ID*/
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
                                  B.CASH_TYPE_ID, /*资金类型ID*/
                                  B.DELIVER_MODE_ID, /*送货方式ID*/
                                  B.PUR_DATE, /*采购日期*/
                                  B.PUR_STATUS, /*采购单状态*/
                                  B.WL_STATUS, /*物流状态*/
                                  B.FI_STATUS, /*财务状态*/
                                  B.PRE_DELIVERY_DATE, /*预计交车日期*/
                                  B.CONFIR_EMP_ID, /*确认人员*/
                                  B.CONFIR_DATE, /*确认时间*/
                                  B.AUDIT_EMP_ID, /*审核人员*/
                                  B.AUDIT_DATE, /*审核日期*/
                                  B.MAKE_EMP_ID, /*制单人员*/
                                  B.PV_AUDIT_EMP_ID, /*PV审核人员*/
                                  B.PV_AUDITOR, /*PV审核人*/
                                  B.PV_REJECT_EMP_ID, /*PV驳回人员*/
                                  B.PV_REJECT_DATE, /*PV驳回时间*/
                                  B.SPECIAL_REASON, /*特殊采购原因*/
                                  B.IS_ENABLE, /*是否可用*/
                                  B.UPDATE_CONTROL_ID, /*并发控制字段*/
                                  B.PUR_QTY, /*采购数量*/
                                  A.IS_ONLINE_ASSIGN, /*是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                                  A.IS_TWO_ASSING, /*是否参与NO2分配*/
                                  A.OLD_RECEIVE_SH_ID, /*原搬入地ID*/
                                  A.RECEIVE_SH_ID, /*搬入地ID*/
                                  A.SEND_SH_ID, /*发车仓库ID*/
                                  A.CAR_CONFIG_ID, /*车型配置ID*/
                                  A.CAR_COLOR_ID, /*车身颜色ID*/
                                  A.CAR_INCOLOR_ID, /*内饰ID*/
                                  VP.CAR_BRAND_CODE, /*品牌编码*/
                                  VP.CAR_BRAND_CN, /*品牌名称*/
                                  VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                  VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                  VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                  VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                   VP.CAR_CONFIG_CN,
                                  VP.CAR_CONFIG_CODE, /*18位码*/
                                  VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                                  VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                                  A.CAR_COLOR_PRICE, /* 车身颜色价*/
                                  A.CAR_INCOLOR_PRICE, /* 内饰价*/
                                  A.CAR_PRICE, /* 车身价*/
                                  A.CAR_PRODUCT_PRICE,
                                  A.CAR_CONFIG_PRICE,
                                  B.CREATED_DATE
                            ORDER BY B.CREATED_DATE DESC
                        ");
           // QueryPage gets the same dictionary, and its IDictionary result goes straight back to
           // the caller, unlike the DataTable returned by Query.
           return sqlQueryParser.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号且已转义的IN列表
        /// </summary>
        private static string ToSafeInList(string list)
        {
            // Splits on commas, trims each item, strips one pair of surrounding single quotes if
            // present, doubles any quotes that remain, then wraps the item in quotes again and
            // rejoins with commas. For example, "a, 'b',c'd" gives 'a','b','c''d'. Empty items
            // survive as '', so "1,,2" gives '1','','2'. A null list throws on Split, which the
            // callers' IsNullOrEmpty checks avoid.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length check keeps a lone "'" from counting as both opening and closing
                // quote, so it becomes ''''. Stripping first means input that is already quoted,
                // such as 'x', is not wrapped twice.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Doubling keeps an embedded quote inside the literal, so O'K becomes 'O''K'
                // instead of ending the string early.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }
    }
}
