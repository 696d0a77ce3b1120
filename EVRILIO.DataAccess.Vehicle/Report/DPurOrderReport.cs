/*
 * Builds the purchase allocation detail report. Each row is one purchase-order detail line joined
 * to its order header, the product view, the dealer car and the car store record, with lookup
 * names, formatted dates and a deduction status. Optional filters are appended from dicParam in a
 * fixed sequence before the final ORDER BY. The result either holds the whole DataTable under
 * DT_RESULT for Excel export or is the dictionary returned by QueryPage.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 采购分配明细报表查询
    /// </summary>
    public class DPurOrderReport
    {
        /// <summary>
        /// 采购分配明细报表查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDistributeDetail(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            SqlQueryParser query = new SqlQueryParser();
            // The joins are written as WHERE equalities, so they act as inner joins. A detail line
            // appears only when its VIN has rows in both T_MDM_DLR_CAR and T_MDM_DLR_CAR_STORE,
            // and when its config, color, interior color and dealer match a V_VE_PRODUCE row.
            // FI_STATUS_NAME reads 已扣款 whenever OUT_CONFIRIM_DATE is set and 未扣款 otherwise.
            query.Sql(@"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                               TO_CHAR(A.ASSIGN_DATE,'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE,     /*分配时间*/
                               B.PUR_ORDER_CODE, /*采购单编号*/
                               B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                               B.CASH_TYPE_ID, /*资金类型ID*/
                               (SELECT PT.PURCASH_TYPE_NAME
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                               CASE WHEN A.OUT_CONFIRIM_DATE IS NOT NULL THEN '已扣款' ELSE  '未扣款' END FI_STATUS_NAME,/*业务测试修改*/
                               --DECODE(B.FI_STATUS, '40', '已扣款', '未扣款') FI_STATUS_NAME,
                               DC.VIN, /*VIN*/
                               DC.ENGINE_NO, /*发动机号*/
                               TO_CHAR(DCS.LAST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS')  AS PV_INSTORE_DATE,  /*入库日期*/
                               TO_CHAR(A.OUT_CONFIRIM_DATE,'YYYY-MM-DD HH24:MI:SS')  AS OUT_CONFIRIM_DATE, /*出货确认指示时间*/
                             TO_CHAR(  DCS.OFFLINE_PER_DATE,'YYYY-MM-DD') AS OFFLINE_PER_DATE, /*受入预定日期*/
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE  SH.ANSWER_CODE = A.RECEIVE_SH_ID) RECEIVE_SH, /*搬入地*/
                               VP.DLRPURPRICE /* 车辆单价*/
                          FROM T_VE_BU_PUR_ORDER_D A,
                               T_VE_BU_PUR_ORDER   B,
                               V_VE_PRODUCE        VP,
                               T_MDM_DLR_CAR       DC,
                               T_MDM_DLR_CAR_STORE DCS
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND A.DLR_ID = VP.DLR_ID
                           AND A.VIN = DC.VIN
                           AND DC.VIN = DCS.VIN
                        ");
            // Each two-argument Sql call pairs a dicParam key with a fragment that uses the same
            // name as an @ placeholder. The values for these placeholders come from the dictionary
            // passed later to Query or QueryPage.
            query.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID");
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID_LIST"]))
            {
                // The list text is inserted verbatim inside IN ( ), so it must already be a
                // comma-separated SQL list, such as 1,2 or 'A','B'. An empty or absent value skips
                // the filter.
                query.Sql("  AND B.PURCHASE_ORDER_TYPE_ID  IN (" + dicParam["PURCHASE_ORDER_TYPE_ID_LIST"] + " )  ");
            }
            if (dicParam.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID_LIST"]))
            {
                query.Sql("  AND B.CASH_TYPE_ID  IN (" + dicParam["CASH_TYPE_ID_LIST"] + " )  ");
            }
            query.Sql("PUR_STATUS", "   AND A.PUR_STATUS = @PUR_STATUS");
            query.Sql("WL_STATUS", "   AND A.WL_STATUS = @WL_STATUS");
            // The single-key filters and the matching _LIST filters further down can both apply.
            // They are joined by AND, so a row has to satisfy each one.
            query.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");
            query.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            query.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                query.Sql(" AND  A.CAR_BRAND_CODE  IN (" + dicParam["CAR_BRAND_CODE_LIST"] + " )  ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                query.Sql(" AND A.CAR_CONFIG_ID  IN (" + dicParam["CAR_CONFIG_ID_LIST"] + " )  ");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                query.Sql(" AND A.CAR_COLOR_ID  IN (" + dicParam["CAR_COLOR_ID_LIST"] + " )  ");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                query.Sql(" AND A.CAR_INCOLOR_ID  IN (" + dicParam["CAR_INCOLOR_ID_LIST"] + " )  ");
            }
            query.Sql("DLR_ID", "   AND A.DLR_ID IN (@DLR_ID)");
            // PUR_ORDER_CODE is matched with LIKE through the parser's Like call, not through Sql.
            query.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE");
            if (dicParam.ContainsKey("Pur_Status") && !string.IsNullOrEmpty(dicParam["Pur_Status"]))
            {
                // Pur_Status is a separate key from PUR_STATUS above. It takes a raw list for IN,
                // while PUR_STATUS supplies a single @ value.
                query.Sql(" AND A.Pur_Status  IN (" + dicParam["Pur_Status"] + " )  ");
            }
            // NVL maps a null A.CAR_ASSIGN_TYPE to 'XX', so passing CAR_ASSIGN_TYPE = 'XX' selects
            // lines that have no assign type.
            query.Sql("CAR_ASSIGN_TYPE", " AND NVL(A.CAR_ASSIGN_TYPE,'XX')=@CAR_ASSIGN_TYPE ");
            // Each date range includes its start and ends just before midnight after the end day.
            // Because the end bound is to_date(end)+1, an end of day D covers all of D up to, but
            // not including, 00:00 of D+1.
            query.Sql("ASSIGN_DATE_START", " and  A.ASSIGN_DATE>=to_date(@ASSIGN_DATE_START,'yyyy-MM-dd ') ");
            query.Sql("ASSIGN_DATE_END", " and A.ASSIGN_DATE <to_date(@ASSIGN_DATE_END,'yyyy-MM-dd') +1 ");
            query.Sql("OFFLINE_PER_DATE_START", " and  DCS.Last_Pre_Instock_Date>=to_date(@OFFLINE_PER_DATE_START,'yyyy-MM-dd ') ");
            query.Sql("OFFLINE_PER_DATE_END", " and DCS.Last_Pre_Instock_Date <to_date(@OFFLINE_PER_DATE_END,'yyyy-MM-dd') +1");
            query.Sql("OUT_CONFIRIM_DATE_START", " and  A.OUT_CONFIRIM_DATE>=to_date(@OUT_CONFIRIM_DATE_START,'yyyy-MM-dd ') ");
            query.Sql("OUT_CONFIRIM_DATE_END", "  and A.OUT_CONFIRIM_DATE <to_date(@OUT_CONFIRIM_DATE_END,'yyyy-MM-dd') +1");
            query.Sql("PV_INSTORE_DATE_START", " and  A.PV_INSTORE_DATE>=to_date(@PV_INSTORE_DATE_START,'yyyy-MM-dd ') ");
            query.Sql("PV_INSTORE_DATE_END", "  and A.PV_INSTORE_DATE <to_date(@PV_INSTORE_DATE_END,'yyyy-MM-dd') +1");
            // ORDER BY must remain the last append; any filter appended after it would land behind
            // the ORDER BY clause.
            query.Sql(" ORDER BY  A.LAST_UPDATED_DATE DESC");
            //查询出现明细，导出Excel使用普通查询
            if (dicParam.ContainsKey("dtExcel") && !string.IsNullOrEmpty(dicParam["dtExcel"]))
            {
                // Any non-empty dtExcel value returns every matching row, unpaged, under
                // DT_RESULT.
                result["DT_RESULT"] = query.Query(dicParam);
            }
            else
            {
                // This replaces the dictionary created at the start, so the keys returned are
                // whatever QueryPage provides.
                result = query.QueryPage(dicParam);
            }
            return result;
        }
    }
}
