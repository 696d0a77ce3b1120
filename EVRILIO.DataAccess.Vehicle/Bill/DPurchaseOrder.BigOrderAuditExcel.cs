/*
 * Builds and runs one Oracle query that returns big-order audit rows as a DataTable whose column
 * names are the Chinese aliases in the SELECT list. Each row is one purchase-order detail line
 * (A), joined to its order header (B), the product price view (VP) and the dealer view (VD). Every
 * filter comes from dicParam: list keys are spliced into IN clauses or handed to StringHelper, and
 * single keys are bound as @-parameters. The ORDER BY must be appended after all filters, and
 * Query then receives the same dictionary to supply parameter values.
 */
using System;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Collections.Generic;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        #region 大订单审核 大订单审核导出Excel
        
        /// <summary>
        /// Returns the filtered detail lines, newest created first; if the filters set nothing,
        /// every detail line that matches the joins is returned.
        /// </summary>
        public DataTable QueryBigOrderAuditForExcel(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryDt = new SqlQueryParser();

            // WHERE 1 = 1 lets each later fragment start with AND. A.DLR_ID must match both VP and
            // VD, so the prices come from the VP row for that line's own dealer. Only enabled
            // configuration, colour and interior rows in VP qualify, so a line whose product row
            // is disabled drops out. 意向发车仓库 shows a fixed label when SEND_SH_ID is '0' and
            // otherwise looks up an enabled warehouse by ID; with no match it is null. 搬入地 is
            // matched on ANSWER_CODE, not on the warehouse ID. 经销总价 is (DLRPURPRICE − subsidy,
            // null subsidy as 0) × PUR_QTY, and becomes 0 when the price is null. For example,
            // 100000 − 5000 with a quantity of 2 gives 190000. 是否可分配在线库存 is 是 for '1' or '2' and 否
            // for anything else, null included.
            sqlQueryDt.Sql(@"SELECT VP.CAR_BRAND_CN 品牌, /*品牌名称*/
                                   VD.DLR_SHORT_NAME 专营店, /*专营店简称*/
                                   B.PUR_ORDER_CODE 采购单号, /*采购单编号*/
                                   B.SPECIAL_REASON 特殊需求原因, /*特殊采购原因*/
                                   '下载' 附件下载, /*下载附件*/
                                   VP.CAR_SERIES_CNCODE 车系, /*车系名称&编码*/
                                   VP.BASE_SERIES_CNCODE 基准车系, /*基准车系名称&编码*/
                                   VP.SMALL_CAR_TYPE_CODE 车型, /*车型*/
                                   VP.CAR_CONFIG_CODE""18位码"", /*18位码*/
                                   VP.CAR_COLOR_NAMECODE 车身颜色, /* 车身颜色名称&编码*/
                                   VP.COLORPRICE 颜色价格, /* 车身颜色价*/
                                   VP.CAR_INCOLOR_NAMECODE 内饰颜色, /*内饰色名称&编码*/
                                   VP.INCOLORPRICE 内饰价格, /* 内饰价*/
                                   DECODE(A.SEND_SH_ID,
                                          '0',
                                          '可发车仓库',
                                          (SELECT SH.CAR_HOUSE_NAME
                                             FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                            WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID AND SH.IS_ENABLE='1')) 意向发车仓库, /*发车仓库*/
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') 搬入地, /*搬入地*/
                                   B.CONFIR_DATE 采购单确认日期, /*确认时间*/
                                   (SELECT PT.PURCASH_TYPE_NAME
                                      FROM T_VE_DB_PURCASH_TYPE PT
                                     WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) 资金类型, /*资金类型*/
                                   F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') 采购单状态, /*采购单状态名*/
                                   VP.DLRPURPRICE 经销价,
                                   VP.CAR_PUSH 排量, /*排量*/
                                   NVL(VP.DLRPURPRICE - NVL(VP.SUBSIDY, 0), 0) * A.PUR_QTY 经销总价, /* 总价*/
                                   DECODE(A.IS_ONLINE_ASSIGN, '1', '是', '2', '是', '否') 是否可分配在线库存 /*是否参与在线分配名 */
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
                               AND A.DLR_ID = VD.DLR_ID ");

            // Two-argument Sql and Like calls tie a fragment to the dictionary key named first,
            // and the fragment binds the @-parameter of that same name.
            sqlQueryDt.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID /*整车采购单明细ID*/");
            sqlQueryDt.Like("PUR_ORDER_D_CODE", "   AND A.PUR_ORDER_D_CODE LIKE @PUR_ORDER_D_CODE /*整车采购单明细ID*/");

            // List filters run only when their key holds a non-empty string. The value goes
            // through ToSafeInList and is concatenated into the SQL text, not bound as a
            // parameter.
            if (dicParam.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID_LIST"]))
            {
                sqlQueryDt.Sql("   AND B.CASH_TYPE_ID IN (" + ToSafeInList(dicParam["CASH_TYPE_ID_LIST"]) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID_LIST"]))
            {
                sqlQueryDt.Sql("   AND A.DEDUCT_CASH_TYPE_ID IN (" + ToSafeInList(dicParam["DEDUCT_CASH_TYPE_ID_LIST"]) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"]))
            {
                sqlQueryDt.Sql("   AND B.PURCHASE_ORDER_TYPE_ID IN (" + ToSafeInList(dicParam["ORDER_TYPE_ID_LIST"]) + ") /*采购单类型ID*/");
            }
            // An explicit DLR_ID_LIST takes priority. Without it, the dealers are looked up for
            // USER_ID. If neither key is set, these branches add no dealer restriction, and only
            // the single DLR_ID key further down can narrow dealers.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Unlike the IN lists, dealer IDs go through StringHelper.GetQueryConditionUseOr
                // with a limit argument of 600.
                sqlQueryDt.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }
            else
            {
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    IDictionary<string, string> dicOrgParam1 = new Dictionary<string, string>();

                    dicOrgParam1["USER_ID"] = dicParam["USER_ID"];

                    DCommonRule dCommonRule = new DCommonRule();

                    // QueryUserDealer receives a new dictionary that holds only USER_ID, so no
                    // other caller keys reach it.
                    string dealerList = dCommonRule.QueryUserDealer(dicOrgParam1);

                    sqlQueryDt.Sql(StringHelper.GetQueryConditionUseOr(dealerList, "A.DLR_ID", 600));
                }
            }

            // This filter is on the detail status A.PUR_STATUS, while the 采购单状态 column shows the
            // header status B.PUR_STATUS.
            if (dicParam.ContainsKey("PUR_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["PUR_STATUS_LIST"]))
            {
                sqlQueryDt.Sql("   AND A.PUR_STATUS IN (" + ToSafeInList(dicParam["PUR_STATUS_LIST"]) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("WL_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["WL_STATUS_LIST"]))
            {
                sqlQueryDt.Sql("   AND A.WL_STATUS IN (" + ToSafeInList(dicParam["WL_STATUS_LIST"]) + ") /*物流状态ID*/");
            }
            if (dicParam.ContainsKey("FI_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["FI_STATUS_LIST"]))
            {
                sqlQueryDt.Sql("   AND A.FI_STATUS IN (" + ToSafeInList(dicParam["FI_STATUS_LIST"]) + ") /*财务状态ID*/");
            }
            // Configuration IDs use the same OR-condition helper as dealers, whereas colour and
            // interior IDs use plain IN lists.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sqlQueryDt.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "A.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                sqlQueryDt.Sql("   AND A.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID_LIST"]) + ") /*颜色ID*/");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                sqlQueryDt.Sql("   AND A.CAR_INCOLOR_ID IN (" + ToSafeInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ") /*内饰ID*/");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQueryDt.Sql("   AND A.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                sqlQueryDt.Sql("   AND VP.SUPPLY_STATUS IN (" + ToSafeInList(dicParam["SUPPLY_STATUS"]) + ") ");
            }

            // The VIN fragment is added only after checking that the value is non-empty, and it
            // matches by pattern through Like.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                sqlQueryDt.Like("VIN", "   AND A.VIN LIKE @VIN /*VIN*/");
            }
            if (dicParam.ContainsKey("Carout_Pri_Flag") && !string.IsNullOrEmpty(dicParam["Carout_Pri_Flag"]))
            {
                sqlQueryDt.Sql("Carout_Pri_Flag", "   AND A.Carout_Pri_Flag = @Carout_Pri_Flag /*自动出货优先标示*/");
            }


            // The single-value keys below are ANDed with any list filter on the same column. For
            // example, CASH_TYPE_ID_LIST and CASH_TYPE_ID together return only rows that satisfy
            // both.
            sqlQueryDt.Sql("CASH_TYPE_ID", "   AND B.CASH_TYPE_ID =@CASH_TYPE_ID/*资金类型ID*/");
            sqlQueryDt.Sql("PUR_STATUS", "   AND A.PUR_STATUS =@PUR_STATUS /*明细采购单状态*/");
            sqlQueryDt.Sql("FI_STATUS", "   AND A.FI_STATUS =@FI_STATUS /*明细财务状态*/");
            // Each date value is parsed with a 'YYYY-MM-DD HH24:MI:SS' mask, so callers must
            // supply strings in that form.
            sqlQueryDt.Sql("CONFIR_DATE_START", " AND  B.CONFIR_DATE>=TO_DATE(@CONFIR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            // Adding 1 to an Oracle date adds one day, so an end value at midnight takes in that
            // whole day. Start bounds are inclusive with >=.
            sqlQueryDt.Sql("CONFIR_DATE_END", "AND B.CONFIR_DATE<TO_DATE(@CONFIR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlQueryDt.Sql("ASSGIN_DATE_BEGIN", " AND  A.ASSIGN_DATE>=TO_DATE(@ASSGIN_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlQueryDt.Sql("ASSGIN_DATE_END", "AND A.ASSIGN_DATE<TO_DATE(@ASSGIN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlQueryDt.Sql("PUR_DATE_BEGIN", " AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlQueryDt.Sql("PUR_DATE_END", "AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlQueryDt.Sql("WL_STATUS", "   AND A.WL_STATUS =@WL_STATUS /*物流状态*/");
            sqlQueryDt.Sql("CAR_ASSIGN_TYPE", "AND  A.CAR_ASSIGN_TYPE=@CAR_ASSIGN_TYPE /*库存类型*/");
            sqlQueryDt.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
            sqlQueryDt.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
            sqlQueryDt.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID /*内饰颜色ID*/");
            sqlQueryDt.Sql("DLR_ID", "   AND A.DLR_ID =@DLR_ID /*专营店ID*/");
            sqlQueryDt.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE /*采购单编号*/");
            sqlQueryDt.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");


            // Sorting is always by detail creation date, newest first, and this clause has to stay
            // the last SQL appended.
            sqlQueryDt.Sql(@" ORDER BY A.CREATED_DATE DESC
                        ");

            // The whole dicParam is passed again so the parser can bind every @-parameter that the
            // keyed fragments added.
            return sqlQueryDt.Query(dicParam);
        }

        #endregion

    }
}
