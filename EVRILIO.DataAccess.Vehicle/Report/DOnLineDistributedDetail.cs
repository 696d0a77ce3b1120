/*
 * Builds two Oracle report queries over purchase order detail rows (T_VE_BU_PUR_ORDER_D), joined
 * to their order header, product view, dealer organisation, car and car store records, and
 * narrowed by optional filters read from a string dictionary. Each method creates its own
 * SqlQueryParser and appends a base SELECT ending in WHERE 1=1. It then appends AND fragments in a
 * fixed order and runs the query with the same dictionary that supplies the @ parameter values.
 * The full query returns a DataTable with dates as text. The paged one returns QueryPage's
 * dictionary, keeps raw dates and adds a dealer organisation type filter.
 */
using EVRILIO.Tools;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields, so calls share no state; the two queries repeat the same joins and filter
    /// sequence in separate text, so a change in one is not carried into the other.
    /// </summary>
    public class DOnLineDistributedDetail
    {
        /// <summary>
        /// 在线车辆分派明细查询统计
        /// </summary>
        public DataTable QueryOnLineDistributedDetailData(IDictionary<string, string> dicParam)
        {
            
            // A new parser per call keeps fragments from one request out of the next. The base
            // text ends in WHERE 1=1 so the fixed fragments below, each starting with AND, can be
            // appended in any combination.
            SqlQueryParser dc = new SqlQueryParser();
            // ROWNO is Oracle ROWNUM, numbering rows as produced; with no ORDER BY it is a running
            // count, not a sort rank. OFFLINE_PER_DATE takes the car store's planned offline date
            // and, only when that is null, the feedback date with BACK_TIME_TYPE '3'. H_NAME takes
            // the first warehouse name via ROWNUM = 1, so several matching rows still yield one
            // value. Inner joins drop detail rows lacking a car, a car store row matched by VIN, a
            // product or a dealer; M.PUR_STATUS <> 'Z' also drops headers whose status is null.
            dc.Sql(@"SELECT
                              ROWNUM ROWNO,
                              PRODUCT.CAR_BRAND_CN,
                              DLR.AREA_NAME,
                              DLR.BIG_AREA_NAME,
                              DLR.SMALL_AREA_NAME,
                              DLR.PROVINCE_NAME,
                              DLR.CITY_NAME,
                              DLR.DLR_SHORT_NAME,/*专营店名称*/
                              PRODUCT.CAR_SERIES_CNCODE,/*车系*/
                              PRODUCT.BASE_SERIES_CNCODE,/*基准车系*/
                              PRODUCT.SMALL_CAR_TYPE_CN,/*车型*/
                              PRODUCT.CAR_CONFIG_CODE,/*车型配置*/
                              PRODUCT.CAR_COLOR_NAMECODE,/*颜色*/            
                              PRODUCT.CAR_INCOLOR_NAMECODE,/*内饰色*/
                              D.PUR_ORDER_CODE,/*采购单号*/
                              DECODE(D.CAR_ASSIGN_TYPE,'1', '是', '否') AS ASSIGN_TYPE,
                              DECODE(D.CAR_ASSIGN_TYPE,'2', '是', '否') AS ASSIGN_TYPE1,
                              DECODE(M.CASH_TYPE_ID, '1', '现金', '2', '国内信用证', '3', '北辰信用证', '4', 'BCAF', '未知') AS CASH_TYPE,/*资金类型*/
                              D.PUR_STATUS,
                              M.PURCHASE_ORDER_TYPE_ID,
                              F_DB_GETLOOKVALUE('VE0004',M.PURCHASE_ORDER_TYPE_ID,'') AS PURCHASE_ORDER_TYPE_NAME,
                              DECODE(D.PUR_STATUS, '600', '未扣款', '700', '已扣款', '910', '已扣款') CAR_STATUS,/*车辆状态*/
                              CAR.VIN,/*VIN码*/
                              CAR.ENGINE_NO,/*发动机号*/
                              DECODE(D.ASSIGN_TYPE,'0', '在库', '1',  '在线', 'NO.2','未知') AS STORAGE,/*库存类型*/
                           to_char(D.PV_INSTORE_DATE,'yyyy-mm-dd')  AS PV_INSTORE_DATE , /*入库时间*/
     to_char(D.OUT_CONFIRIM_DATE,'yyyy-mm-dd') AS OUT_CONFIRIM_DATE , /*出货指示时间*/
     TO_CHAR(D.ASSIGN_DATE,'yyyy-mm-dd') AS ASSIGN_DATE ,
       
       CASE
         WHEN CAR_STORE.OFFLINE_PER_DATE IS NULL THEN
          (SELECT to_char(DTD.FEEDBACK_DATE,'yyyy-mm-dd')
             FROM T_VE_BU_DELIVERY_TIME_D DTD, T_VE_BU_DELIVERY_TIME DT
            WHERE DT.DELIVERY_TIME_ID = DTD.DELIVERY_TIME_ID
              AND DT.LINK_ORDER_ID = D.PUR_ORDER_D_ID
              AND DTD.BACK_TIME_TYPE = '3' /*首次预计车辆下线日*/
           )
         ELSE
    to_char(CAR_STORE.OFFLINE_PER_DATE,'yyyy-mm-dd')
       END AS OFFLINE_PER_DATE, /*下线预定日期*/
                              D.RECEIVE_SH_ID,
                              (SELECT HOUSE.CAR_HOUSE_NAME FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE WHERE HOUSE.ANSWER_CODE = D.RECEIVE_SH_ID AND ROWNUM = 1) AS H_NAME,/*搬入地*/
                              D.CAR_PRODUCT_PRICE FACT_PRICE/*经销价*/
                        FROM T_VE_BU_PUR_ORDER_D D
                        INNER JOIN  T_VE_BU_PUR_ORDER M ON D.PUR_ORDER_ID = M.PUR_ORDER_ID AND M.PUR_STATUS <> 'Z'
                        INNER JOIN V_VE_PRODUCE PRODUCT ON D.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                                                         AND D.CAR_COLOR_ID = PRODUCT.CAR_COLOR_ID
                                                         AND D.CAR_INCOLOR_ID = PRODUCT.CAR_INCOLOR_ID
                                                         AND D.DLR_ID = PRODUCT.DLR_ID
                                                         AND PRODUCT.CAR_BRAND_CODE=D.CAR_BRAND_CODE
                        INNER JOIN T_MDM_DLR_CAR CAR ON  CAR.CAR_ID = D.CAR_ID AND CAR.CAR_BRAND_CODE=D.CAR_BRAND_CODE
                        INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = D.DLR_ID
                        INNER JOIN T_MDM_DLR_CAR_STORE CAR_STORE ON CAR_STORE.VIN = D.VIN 
                        LEFT JOIN (SELECT DTD.FEEDBACK_DATE, DT.LINK_ORDER_ID FROM T_VE_BU_DELIVERY_TIME_D DTD,
                              T_VE_BU_DELIVERY_TIME DT WHERE DTD.DELIVERY_TIME_ID = DT.DELIVERY_TIME_ID AND DTD.BACK_TIME_TYPE = '3') DELEVIRY ON DELEVIRY.LINK_ORDER_ID = D.PUR_ORDER_D_ID
                        WHERE 1=1
                        ");
            // Each list filter is applied only when its key exists with a non-empty value; an
            // absent or empty value leaves that column unfiltered. The raw value, the qualified
            // column and 600 go to StringHelper.GetQueryConditionUseOr, and its returned text is
            // appended as is.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "PRODUCT.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "PRODUCT.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "PRODUCT.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "PRODUCT.DLR_ID", 600));
            }
            // Two-argument Sql calls pair a dictionary key with a fragment that refers to its
            // value as @KEY; here @CAR_BRAND_CODE sits inside IN (...).
            dc.Sql(@"CAR_BRAND_CODE", @"   AND D.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");

            // PUR_STATUS is read without a ContainsKey check, so the dictionary has to contain it.
            // This block picks detail statuses: "0", "3" and "4" keep 600, 700 and 910; "1" and
            // "5" keep 700 and 910, which the CAR_STATUS DECODE labels 已扣款; "2" and "6" keep 600,
            // labelled 未扣款. Any other value adds no status condition.
            if (dicParam["PUR_STATUS"] == "0" || dicParam["PUR_STATUS"] == "3" || dicParam["PUR_STATUS"] == "4")
            {
                dc.Sql(@"   AND D.PUR_STATUS IN ('600', '700', '910')/*车辆状态*/");
            }
            else if (dicParam["PUR_STATUS"] == "1" || dicParam["PUR_STATUS"] == "5")
            {
                dc.Sql(@"   AND D.PUR_STATUS IN ('700', '910')/*车辆状态*/");
            }
            else if (dicParam["PUR_STATUS"] == "2" || dicParam["PUR_STATUS"] == "6")
            {
                dc.Sql(@"   AND D.PUR_STATUS IN ('600')/*车辆状态*/");
            }

            // A second, independent test on the same value picks the assignment type: "0" to "2"
            // require CAR_ASSIGN_TYPE '1' and "4" to "6" require '2', matching the ASSIGN_TYPE and
            // ASSIGN_TYPE1 columns that show 是; "3" adds nothing. So "5" gives statuses 700 and
            // 910 with type '2', and "3" gives all three statuses with either type.
            if (dicParam["PUR_STATUS"] == "0" || dicParam["PUR_STATUS"] == "1" || dicParam["PUR_STATUS"] == "2")
            {
                dc.Sql(@"   AND D.CAR_ASSIGN_TYPE = '1' ");
            }
            else if (dicParam["PUR_STATUS"] == "4" || dicParam["PUR_STATUS"] == "5" || dicParam["PUR_STATUS"] == "6")
            {
                dc.Sql(@"   AND D.CAR_ASSIGN_TYPE = '2' ");
            }
            // CASH_TYPE_ID is compared for equality, while PURCHASE_ORDER_TYPE_ID is placed inside
            // IN (...).
            dc.Sql(@"CASH_TYPE_ID", "   AND M.CASH_TYPE_ID = @CASH_TYPE_ID /*资金类型*/");
            dc.Sql(@"PURCHASE_ORDER_TYPE_ID", "   AND M.PURCHASE_ORDER_TYPE_ID IN (@PURCHASE_ORDER_TYPE_ID) /*采购单类型*/");
            // Every date range compares against TO_DATE with format YYYY-MM-DD, so the parameter
            // text has to follow that format. The start bound is inclusive from midnight of that
            // day.
            dc.Sql(@"ASSIGN_DATE_START", @"   AND D.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_START, 'YYYY-MM-DD') /*分配时间*/");
            // The end bound is TO_DATE(end) + 1 with a strict less-than, so rows stamped at any
            // time on the end day itself still match; for an end day D the cut-off is midnight at
            // the start of D + 1.
            dc.Sql(@"ASSIGN_DATE_END", @"   AND D.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_END, 'YYYY-MM-DD') +1");
            dc.Sql(@"OUT_CONFIRM_DATE_START", @"   AND D.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRM_DATE_START, 'YYYY-MM-DD') /*出货确认时间*/");
            dc.Sql(@"OUT_CONFIRM_DATE_END", @"   AND D.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRM_DATE_END, 'YYYY-MM-DD') +1");
            dc.Sql(@"PV_INSTORE_DATE_START", @"   AND D.PV_INSTORE_DATE >= TO_DATE(@PV_INSTORE_DATE_START, 'YYYY-MM-DD')/*入库日期*/");
            dc.Sql(@"PV_INSTORE_DATE_END", @"   AND D.PV_INSTORE_DATE < TO_DATE(@PV_INSTORE_DATE_END, 'YYYY-MM-DD') +1");
            // The offline-date range repeats the CASE from the SELECT list but takes its fallback
            // from the DELEVIRY left join instead of the scalar subquery; when an offline bound is
            // applied, rows with neither date compare against null and are excluded.
            dc.Sql(@"OFF_LINE_DATE_START", @"   AND CASE WHEN CAR_STORE.OFFLINE_PER_DATE IS NULL THEN DELEVIRY.FEEDBACK_DATE ELSE CAR_STORE.OFFLINE_PER_DATE END >= TO_DATE( @OFF_LINE_DATE_START,'YYYY-MM-DD') /*受入预定日*/");
            dc.Sql(@"OFF_LINE_DATE_END", @"   AND CASE WHEN CAR_STORE.OFFLINE_PER_DATE IS NULL THEN DELEVIRY.FEEDBACK_DATE ELSE CAR_STORE.OFFLINE_PER_DATE END < TO_DATE( @OFF_LINE_DATE_END,'YYYY-MM-DD') +1");

            // The same dictionary that decided which fragments were added is passed to Query to
            // supply the @ parameter values.
            return dc.Query(dicParam);
        }

        /// <summary>
        /// 在线车辆分派明细查询统计(分页)
        /// </summary>
        public IDictionary<string, object> QueryOnLineDistributedDetailDataPage(IDictionary<string, string> dicParam)
        {
            // Same shape as the full query with separate text: no ROWNO column, date columns come
            // back as date values rather than yyyy-mm-dd strings, and STORAGE uses the longer
            // labels 在库车辆 and 在线车辆.
            SqlQueryParser dc = new SqlQueryParser();
            dc.Sql(@"SELECT
                              PRODUCT.CAR_BRAND_CN,
                              DLR.AREA_NAME,
                              DLR.BIG_AREA_NAME,
                              DLR.SMALL_AREA_NAME,
                              DLR.PROVINCE_NAME,
                              DLR.CITY_NAME,
                              DLR.DLR_SHORT_NAME,/*专营店名称*/
                              PRODUCT.CAR_SERIES_CNCODE,/*车系*/
                              PRODUCT.BASE_SERIES_CNCODE,/*基准车系*/
                              PRODUCT.SMALL_CAR_TYPE_CN,/*车型*/
                              PRODUCT.CAR_CONFIG_CODE,/*车型配置*/
                              PRODUCT.CAR_COLOR_NAMECODE,/*颜色*/            
                              PRODUCT.CAR_INCOLOR_NAMECODE,/*内饰色*/
                              D.PUR_ORDER_CODE,/*采购单号*/
                              DECODE(D.CAR_ASSIGN_TYPE,'1', '是', '否') AS ASSIGN_TYPE,
                              DECODE(D.CAR_ASSIGN_TYPE,'2', '是', '否') AS ASSIGN_TYPE1,
                              DECODE(M.CASH_TYPE_ID, '1', '现金', '2', '国内信用证', '3', '北辰信用证', '4', 'BCAF', '未知') AS CASH_TYPE,/*资金类型*/
                              D.PUR_STATUS,
                              M.PURCHASE_ORDER_TYPE_ID,
                              F_DB_GETLOOKVALUE('VE0004',M.PURCHASE_ORDER_TYPE_ID,'') AS PURCHASE_ORDER_TYPE_NAME,
                              DECODE(D.PUR_STATUS, '600', '未扣款', '700', '已扣款', '910', '已扣款') CAR_STATUS,/*车辆状态*/
                              CAR.VIN,/*VIN码*/
                              CAR.ENGINE_NO,/*发动机号*/
                              DECODE(D.ASSIGN_TYPE,'0', '在库车辆', '1',  '在线车辆', 'NO.2','未知') AS STORAGE,/*库存类型*/
                              D.PV_INSTORE_DATE,/*入库时间*/
                              D.OUT_CONFIRIM_DATE,/*出货指示时间*/
                              D.ASSIGN_DATE,
                              
                              CASE WHEN CAR_STORE.OFFLINE_PER_DATE IS NULL THEN (SELECT DTD.FEEDBACK_DATE FROM  T_VE_BU_DELIVERY_TIME_D DTD,
                              T_VE_BU_DELIVERY_TIME DT
                            WHERE DT.DELIVERY_TIME_ID=DTD.DELIVERY_TIME_ID
                           AND DT.LINK_ORDER_ID= D.PUR_ORDER_D_ID
                           AND DTD.BACK_TIME_TYPE='3' /*首次预计车辆下线日*/) ELSE CAR_STORE.OFFLINE_PER_DATE END AS OFFLINE_PER_DATE,/*下线预定日期*/
                              D.RECEIVE_SH_ID,
                              (SELECT HOUSE.CAR_HOUSE_NAME FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE WHERE HOUSE.ANSWER_CODE = D.RECEIVE_SH_ID AND ROWNUM = 1) AS H_NAME,/*搬入地*/
                              D.CAR_PRODUCT_PRICE FACT_PRICE/*经销价*/
                        FROM T_VE_BU_PUR_ORDER_D D
                        INNER JOIN T_MDM_ORG_DLR ORG_DLR ON ORG_DLR.DLR_ID=D.DLR_ID
                        INNER JOIN  T_VE_BU_PUR_ORDER M ON D.PUR_ORDER_ID = M.PUR_ORDER_ID AND M.PUR_STATUS <> 'Z'
                        INNER JOIN V_VE_PRODUCE PRODUCT ON D.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                                                         AND D.CAR_COLOR_ID = PRODUCT.CAR_COLOR_ID
                                                         AND D.CAR_INCOLOR_ID = PRODUCT.CAR_INCOLOR_ID
                                                         AND D.DLR_ID = PRODUCT.DLR_ID
                                                         AND PRODUCT.CAR_BRAND_CODE=D.CAR_BRAND_CODE
                        INNER JOIN T_MDM_DLR_CAR CAR ON  CAR.CAR_ID = D.CAR_ID AND CAR.CAR_BRAND_CODE=D.CAR_BRAND_CODE
                        INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = D.DLR_ID 
                        INNER JOIN T_MDM_DLR_CAR_STORE CAR_STORE ON CAR_STORE.VIN = D.VIN
                        LEFT JOIN (SELECT DTD.FEEDBACK_DATE, DT.LINK_ORDER_ID FROM T_VE_BU_DELIVERY_TIME_D DTD,
                              T_VE_BU_DELIVERY_TIME DT WHERE DTD.DELIVERY_TIME_ID = DT.DELIVERY_TIME_ID AND DTD.BACK_TIME_TYPE = '3') DELEVIRY ON DELEVIRY.LINK_ORDER_ID = D.PUR_ORDER_D_ID
                        WHERE 1=1
                        ");
            // Same list filters as the full query, under the same rule that an absent or empty
            // value adds nothing.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "PRODUCT.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "PRODUCT.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "PRODUCT.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                dc.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "PRODUCT.DLR_ID", 600));
            }

            // Appended on every call and only in the paged query: it uses the T_MDM_ORG_DLR join
            // from the base text to keep dealers with ORG_TYPE '1'. For the same filters the paged
            // results can therefore hold fewer rows than the full query.
            dc.Sql(@"   AND ORG_DLR.ORG_TYPE='1' ");

            dc.Sql(@"CAR_BRAND_CODE", @"   AND D.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");

            // Same status mapping as the full query; PUR_STATUS again has to be present in the
            // dictionary.
            if (dicParam["PUR_STATUS"] == "0" || dicParam["PUR_STATUS"] == "3" || dicParam["PUR_STATUS"] == "4")
            {
                dc.Sql(@"   AND D.PUR_STATUS IN ('600', '700', '910')/*车辆状态*/");
            }
            else if (dicParam["PUR_STATUS"] == "1" || dicParam["PUR_STATUS"] == "5")
            {
                dc.Sql(@"   AND D.PUR_STATUS IN ('700', '910')/*车辆状态*/");
            }
            else if (dicParam["PUR_STATUS"] == "2" || dicParam["PUR_STATUS"] == "6")
            {
                dc.Sql(@"   AND D.PUR_STATUS IN ('600')/*车辆状态*/");
            }

            // Same assignment-type mapping, so "3" or an unlisted value leaves CAR_ASSIGN_TYPE
            // unfiltered.
            if (dicParam["PUR_STATUS"] == "0" || dicParam["PUR_STATUS"] == "1" || dicParam["PUR_STATUS"] == "2")
            {
                dc.Sql(@"   AND D.CAR_ASSIGN_TYPE = '1' ");
            }
            else if (dicParam["PUR_STATUS"] == "4" || dicParam["PUR_STATUS"] == "5" || dicParam["PUR_STATUS"] == "6")
            {
                dc.Sql(@"   AND D.CAR_ASSIGN_TYPE = '2' ");
            }
            dc.Sql(@"CASH_TYPE_ID", "   AND M.CASH_TYPE_ID = @CASH_TYPE_ID /*资金类型*/");
            dc.Sql(@"PURCHASE_ORDER_TYPE_ID", "   AND M.PURCHASE_ORDER_TYPE_ID IN (@PURCHASE_ORDER_TYPE_ID) /*采购单类型*/");
            // Date ranges keep the inclusive start and end-plus-one-day rule of the full query.
            dc.Sql(@"ASSIGN_DATE_START", @"   AND D.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_START, 'YYYY-MM-DD') /*分配时间*/");
            dc.Sql(@"ASSIGN_DATE_END", @"   AND D.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_END, 'YYYY-MM-DD') +1");
            dc.Sql(@"OUT_CONFIRM_DATE_START", @"   AND D.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRM_DATE_START, 'YYYY-MM-DD') /*出货确认时间*/");
            dc.Sql(@"OUT_CONFIRM_DATE_END", @"   AND D.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRM_DATE_END, 'YYYY-MM-DD')+1");
            dc.Sql(@"PV_INSTORE_DATE_START", @"   AND D.PV_INSTORE_DATE >= TO_DATE(@PV_INSTORE_DATE_START, 'YYYY-MM-DD')/*入库日期*/");
            dc.Sql(@"PV_INSTORE_DATE_END", @"   AND D.PV_INSTORE_DATE < TO_DATE(@PV_INSTORE_DATE_END, 'YYYY-MM-DD')+1");
            // The offline range again falls back to the DELEVIRY join's feedback date when the
            // store's planned offline date is null.
            dc.Sql(@"OFF_LINE_DATE_START", @"   AND CASE WHEN CAR_STORE.OFFLINE_PER_DATE IS NULL THEN DELEVIRY.FEEDBACK_DATE ELSE CAR_STORE.OFFLINE_PER_DATE END >= TO_DATE( @OFF_LINE_DATE_START,'YYYY-MM-DD') /*受入预定日*/");
            dc.Sql(@"OFF_LINE_DATE_END", @"   AND CASE WHEN CAR_STORE.OFFLINE_PER_DATE IS NULL THEN DELEVIRY.FEEDBACK_DATE ELSE CAR_STORE.OFFLINE_PER_DATE END < TO_DATE( @OFF_LINE_DATE_END,'YYYY-MM-DD')+1");

            // QueryPage gets the same dictionary for the @ parameter values, and its result is
            // returned to the caller as it comes back.
            return dc.QueryPage(dicParam);
        }

    }
}
