/*
 * Builds Oracle SQL for dealer distribution-rate reports and runs it through SqlQueryParser, with
 * a fresh parser for each call, returning either a paged dictionary or a DataTable. Each method
 * appends three kinds of text: fixed text, keyed fragments that bind dictionary entries as
 * @parameters, and conditions built by StringHelper. It then passes the same dictionary to Query
 * or QueryPage for binding. Outside QueryDistributionRate, the keys InCloudDisApplyCar,
 * InCloudDisCar and InCloudDisDlr act by presence alone: when a key is absent, its supply-status
 * or enable filter is added, whatever the value. The target and count queries group by car series
 * or base series, and by dealer or big area, as ShowType and DLR_SHOWTYPE choose.
 * QueryDistributionRate pivots five tagged quantities into one row per dealer and series.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// The class has no fields. Each method creates its own SqlQueryParser, and its own DCommonRule
    /// when it needs a dealer lookup, so no state carries over between calls. The one exception is
    /// that QueryDistributionRate writes DLR_ID back into the caller's dictionary.
    /// </summary>
    public class DDistributionOfRate
    {
        /// <summary>
        /// 经销商分配率明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDistributionOfRateDetail(IDictionary<string, string> dicParam)
        {
            // Builds an outer SELECT over a UNION ALL of two row sources aliased X. The inner
            // select also exposes SID, BID and CDATE; the outer column list drops them, but the
            // final ORDER BY still sorts on them.
            SqlQueryParser sql = new SqlQueryParser();
            // First branch: an inventory-apply detail D joins to its purchase-order line DD
            // through D.LINK_ORDER_ID, and to the car through CC.CAR_ID; the dealer comes from
            // D.DLR_ID. The '--' comment inside this literal runs only to the end of its own line,
            // so the conditions on the following lines stay active. Moving any of them onto that
            // line would turn them into comment text.
            sql.Sql(@"SELECT CAR_BRAND_CN,
                               BIG_AREA_NAME,
                               SMALL_AREA_NAME,
                               PROVINCE_NAME,
                               DLR_SHORT_NAME,
                               PUR_ORDER_CODE,
                               CAR_SERIES_CN,
                               BASE_CAR_SERIES_CN,
                               CAR_CONFIG_CODE,
                               CAR_COLOR_NAME,
                               CAR_INCOLOR_NAME,
                               PUR_DATE,
                               ASSDATE,
                               PUR_STATUS,
                               PUR_STATUS_CODE,
                               VIN,
                               CHDATE,
                               PRDDATE,
                               PREINDATE,
                               INHOUSEDATE
                          FROM (SELECT N.CAR_BRAND_CN,
                                       N.BIG_AREA_NAME,
                                       N.SMALL_AREA_ID,
                                       N.SMALL_AREA_NAME,
                                       N.PROVINCE_NAME,
                                       N.DLR_SHORT_NAME,
                                       MM.PUR_ORDER_CODE,
                                       MM.CASH_TYPE_ID,
                                       G.CAR_SERIES_ID,
                                       G.CAR_SERIES_CN,
                                       G.BASE_CAR_SERIES_CN,
                                       G.CAR_CONFIG_ID,
                                       G.CAR_CONFIG_CODE,
                                       G.CAR_COLOR_NAME,
                                       G.CAR_INCOLOR_NAME,
                                       TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE,
                                       TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSDATE,
                                       F_DB_GETLOOKVALUE('VE0074', DD.PUR_STATUS, '') PUR_STATUS,
                                       DD.PUR_STATUS PUR_STATUS_CODE,
                                       DD.END_CAUSE,
                                       DD.VIN,
                                       TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS CHDATE,
                                       TO_CHAR(CM.FIRST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PRDDATE,
                                       TO_CHAR(CM.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PREINDATE,
                                       TO_CHAR(CM.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD') AS INHOUSEDATE,
                                       N.SMALL_AREA_ID AS SID,
                                       G.BASE_SERIES_ID AS BID,
                                       DD.CREATED_DATE AS CDATE
                                  FROM T_VE_BU_INV_APPLY_M          M,
                                       T_VE_BU_INV_APPLY_D          D,
                                       V_CYVATRA_DLR_ORG_VE               N,
                                       T_MDM_DLR_CAR_STORE          CM,
                                       T_MDM_DLR_CAR                CC,
                                       V_VE_BASE_CARTYPECONFIGCOLOR G,
                                       T_VE_BU_PUR_ORDER_D          DD,
                                       T_VE_BU_PUR_ORDER            MM
                                 WHERE M.INV_APPLY_M_ID = D.INV_APPLY_M_ID
                                AND CC.VIN=DD.VIN
                                 AND MM.PUR_ORDER_ID=DD.PUR_ORDER_ID
                                 AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                                   AND DD.CAR_COLOR_ID = G.CAR_COLOR_ID
                                   AND DD.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                                   AND DD.PUR_ORDER_D_ID = D.LINK_ORDER_ID --关联ID
                                   AND CC.CAR_ID = D.CAR_ID
                                   AND CC.CAR_ID = CM.CAR_ID
                                   AND N.DLR_ID = D.DLR_ID 
                                   AND N.ORG_TYPE IN ('1','3')");
            // CAR_BRAND_CODE is used here to exclude the single dealer id that the database
            // function returns for that brand, not to match a brand column. The same keyed
            // exclusion recurs in every method except the two series lists.
            sql.Sql("CAR_BRAND_CODE", "AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            // CDATE_START and CDATE_END bound D.CREATED_DATE as a half-open month range, both
            // parsed with 'YYYY-MM'. For example, a start and end in the same month M select from
            // the first day of M inclusive to the first day of M+1 exclusive, so the whole end
            // month is included.
            sql.Sql("CDATE_START", @"           AND D.CREATED_DATE >= TO_DATE(@CDATE_START, 'YYYY-MM')");
            sql.Sql("CDATE_END", @"           AND D.CREATED_DATE <  ADD_MONTHS(TO_DATE(@CDATE_END, 'YYYY-MM'), 1)");
            // These presence checks add supply-status and enable filters on the car view G and the
            // dealer view N to the first branch only. The second branch repeats them
            // independently, so changing one set does not change the other.
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"   AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"                      AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1' ");
            }
            // dlrFilter is computed once and appended to both branches, so the user's dealer
            // lookup runs once per call and both halves of the union use the same dealer set.
            string dlrFilter;
            // A non-empty DLR_ID takes precedence; otherwise the dealers tied to USER_ID are
            // looked up. USER_ID is read through the indexer, so a call with neither a non-empty
            // DLR_ID nor a USER_ID key throws KeyNotFoundException before any SQL runs.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                dlrFilter = StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "N.DLR_ID");
            }
            else
            {
                IDictionary<string, string> dicQueryDealer = new Dictionary<string, string>();
                dicQueryDealer["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dealerCodeList = commonRule.QueryUserDealer(dicQueryDealer);
                dlrFilter = StringHelper.GetQueryConditionUseOr(dealerCodeList, "N.DLR_ID");
            }
            sql.Sql(dlrFilter);
            // A non-empty CAR_CONFIG_ID restricts the first branch by G.CAR_CONFIG_ID. The second
            // branch applies the same restriction separately, further down.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "G.CAR_CONFIG_ID"));
            }
            // MONTH_START and MONTH_END filter the same D.CREATED_DATE column as CDATE_START and
            // CDATE_END. When both pairs are supplied, the first branch keeps only rows inside
            // both ranges.
            sql.Sql("MONTH_START", @"      AND D.CREATED_DATE>=TO_DATE(@MONTH_START,'YYYY-MM')");
            sql.Sql("MONTH_END", @"      AND D.CREATED_DATE<add_months(TO_DATE(@MONTH_END,'YYYY-MM'),1)");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"   AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            // Second branch: purchase-order lines with PUR_STATUS '600' whose VIN has an enabled
            // car-store row, with the dealer taken from DD.DLR_ID. UNION ALL keeps every row from
            // both branches, so a VIN that satisfies both appears twice. This column list must
            // match the first branch in count, order and type.
            sql.Sql(@"        UNION ALL
                            SELECT N.CAR_BRAND_CN,
                                   N.BIG_AREA_NAME,
                                   N.SMALL_AREA_ID,
                                   N.SMALL_AREA_NAME,
                                   N.PROVINCE_NAME,
                                   N.DLR_SHORT_NAME,
                                   MM.PUR_ORDER_CODE,
                                   MM.CASH_TYPE_ID,
                                   G.CAR_SERIES_ID,
                                   G.CAR_SERIES_CN,
                                   G.BASE_CAR_SERIES_CN,
                                   G.CAR_CONFIG_ID,
                                   G.CAR_CONFIG_CODE,
                                   G.CAR_COLOR_NAME,
                                   G.CAR_INCOLOR_NAME,
                                   TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE,
                                   TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSDATE,
                                   F_DB_GETLOOKVALUE('VE0074', DD.PUR_STATUS, '') PUR_STATUS,
                                   DD.PUR_STATUS PUR_STATUS_CODE,
                                   DD.END_CAUSE,
                                   DD.VIN,
                                   TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS CHDATE,
                                   TO_CHAR(CM.FIRST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PRDDATE,
                                   TO_CHAR(CM.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PREINDATE,
                                   TO_CHAR(CM.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD') AS INHOUSEDATE,
                                   N.SMALL_AREA_ID AS SID,
                                   G.BASE_SERIES_ID AS BID,
                                   DD.CREATED_DATE AS CDATE
                              FROM T_VE_BU_PUR_ORDER_D          DD,
                                   V_CYVATRA_DLR_ORG_VE               N,
                                   V_VE_BASE_CARTYPECONFIGCOLOR G,
                                   T_VE_BU_PUR_ORDER            MM,
                                    T_MDM_DLR_CAR_STORE          CM
                             WHERE DD.PUR_ORDER_ID = MM.PUR_ORDER_ID
                               AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                               AND DD.CAR_COLOR_ID = G.CAR_COLOR_ID
                               AND DD.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                               AND DD.PUR_STATUS='600'
                               AND DD.VIN=CM.VIN
                               AND CM.IS_ENABLE='1'
                               AND DD.DLR_ID = N.DLR_ID 
                               AND N.ORG_TYPE IN ('1','3')");
            sql.Sql("CAR_BRAND_CODE", @"AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"   AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"                      AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1' ");
            }
            // Same dealer condition text as the first branch, built once above.
            sql.Sql(dlrFilter);
            // The second branch has no CDATE filter. Its MONTH_START/MONTH_END range applies to
            // CM.FIRST_PRE_INSTOCK_DATE rather than to the apply-detail creation date.
            sql.Sql("MONTH_START", @"   AND CM.FIRST_PRE_INSTOCK_DATE >=TO_DATE(@MONTH_START, 'YYYY-MM')");
            sql.Sql("MONTH_END", @"   AND CM.FIRST_PRE_INSTOCK_DATE < add_months(TO_DATE(@MONTH_END, 'YYYY-MM'),1)");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "G.CAR_CONFIG_ID"));
            }
            // Closes the derived table X. The '--' comment ends at the literal's line break, which
            // keeps ') X' and ORDER BY active. Rows are ordered by small-area id, then base series
            // id, then the purchase-order line's creation date; none of these are output columns.
            sql.Sql(@"        --查询条件
                                ) X
                         ORDER BY SID, BID, CDATE
                        ");
            // QueryPage returns an IDictionary instead of the DataTable that the Excel variant
            // gets from Query. The same dicParam supplies every bound @ value.
            return sql.QueryPage(dicParam);
        }

        /// <summary>
        /// 经销商分配率明细（excel导出专用）性能较高）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDistributionOfRateDetailForExcel(IDictionary<string, string> dicParam)
        {
            // Builds the same SQL text as QueryDistributionRateDetail, fragment for fragment, but
            // runs it with Query, so all matching rows come back in one DataTable instead of a
            // page. A change to either query has to be repeated in the other, or the export and
            // the screen will disagree.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT CAR_BRAND_CN,
                               BIG_AREA_NAME,
                               SMALL_AREA_NAME,
                               PROVINCE_NAME,
                               DLR_SHORT_NAME,
                               PUR_ORDER_CODE,
                               CAR_SERIES_CN,
                               BASE_CAR_SERIES_CN,
                               CAR_CONFIG_CODE,
                               CAR_COLOR_NAME,
                               CAR_INCOLOR_NAME,
                               PUR_DATE,
                               ASSDATE,
                               PUR_STATUS,
                               PUR_STATUS_CODE,
                               VIN,
                               CHDATE,
                               PRDDATE,
                               PREINDATE,
                               INHOUSEDATE
                          FROM (SELECT N.CAR_BRAND_CN,
                                       N.BIG_AREA_NAME,
                                       N.SMALL_AREA_ID,
                                       N.SMALL_AREA_NAME,
                                       N.PROVINCE_NAME,
                                       N.DLR_SHORT_NAME,
                                       MM.PUR_ORDER_CODE,
                                       MM.CASH_TYPE_ID,
                                       G.CAR_SERIES_ID,
                                       G.CAR_SERIES_CN,
                                       G.BASE_CAR_SERIES_CN,
                                       G.CAR_CONFIG_ID,
                                       G.CAR_CONFIG_CODE,
                                       G.CAR_COLOR_NAME,
                                       G.CAR_INCOLOR_NAME,
                                       TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE,
                                       TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSDATE,
                                       F_DB_GETLOOKVALUE('VE0074', DD.PUR_STATUS, '') PUR_STATUS,
                                       DD.PUR_STATUS PUR_STATUS_CODE,
                                       DD.END_CAUSE,
                                       DD.VIN,
                                       TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS CHDATE,
                                       TO_CHAR(CM.FIRST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PRDDATE,
                                       TO_CHAR(CM.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PREINDATE,
                                       TO_CHAR(CM.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD') AS INHOUSEDATE,
                                       N.SMALL_AREA_ID AS SID,
                                       G.BASE_SERIES_ID AS BID,
                                       DD.CREATED_DATE AS CDATE
                                  FROM T_VE_BU_INV_APPLY_M          M,
                                       T_VE_BU_INV_APPLY_D          D,
                                       V_CYVATRA_DLR_ORG_VE               N,
                                       T_MDM_DLR_CAR_STORE          CM,
                                       T_MDM_DLR_CAR                CC,
                                       V_VE_BASE_CARTYPECONFIGCOLOR G,
                                       T_VE_BU_PUR_ORDER_D          DD,
                                       T_VE_BU_PUR_ORDER            MM
                                 WHERE M.INV_APPLY_M_ID = D.INV_APPLY_M_ID
                                AND CC.VIN=DD.VIN
                                 AND MM.PUR_ORDER_ID=DD.PUR_ORDER_ID
                                 AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                                   AND DD.CAR_COLOR_ID = G.CAR_COLOR_ID
                                   AND DD.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                                   AND DD.PUR_ORDER_D_ID = D.LINK_ORDER_ID --关联ID
                                   AND CC.CAR_ID = D.CAR_ID
                                   AND CC.CAR_ID = CM.CAR_ID
                                   AND N.DLR_ID = D.DLR_ID 
                                   AND N.ORG_TYPE IN ('1','3')");
            sql.Sql("CAR_BRAND_CODE", "AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            sql.Sql("CDATE_START", @"           AND D.CREATED_DATE >= TO_DATE(@CDATE_START, 'YYYY-MM')");
            sql.Sql("CDATE_END", @"           AND D.CREATED_DATE <  ADD_MONTHS(TO_DATE(@CDATE_END, 'YYYY-MM'), 1)");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"   AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"                      AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1' ");
            }
            // As in the paged version, the dealer condition is built once and reused in both
            // branches of the union.
            string dlrFilter;
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                dlrFilter = StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "N.DLR_ID");
            }
            else
            {
                IDictionary<string, string> dicQueryDealer = new Dictionary<string, string>();
                dicQueryDealer["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dealerCodeList = commonRule.QueryUserDealer(dicQueryDealer);
                dlrFilter = StringHelper.GetQueryConditionUseOr(dealerCodeList, "N.DLR_ID");
            }
            sql.Sql(dlrFilter);
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "G.CAR_CONFIG_ID"));
            }
            sql.Sql("MONTH_START", @"      AND D.CREATED_DATE>=TO_DATE(@MONTH_START,'YYYY-MM')");
            sql.Sql("MONTH_END", @"      AND D.CREATED_DATE<add_months(TO_DATE(@MONTH_END,'YYYY-MM'),1)");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"   AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            sql.Sql(@"        UNION ALL
                            SELECT N.CAR_BRAND_CN,
                                   N.BIG_AREA_NAME,
                                   N.SMALL_AREA_ID,
                                   N.SMALL_AREA_NAME,
                                   N.PROVINCE_NAME,
                                   N.DLR_SHORT_NAME,
                                   MM.PUR_ORDER_CODE,
                                   MM.CASH_TYPE_ID,
                                   G.CAR_SERIES_ID,
                                   G.CAR_SERIES_CN,
                                   G.BASE_CAR_SERIES_CN,
                                   G.CAR_CONFIG_ID,
                                   G.CAR_CONFIG_CODE,
                                   G.CAR_COLOR_NAME,
                                   G.CAR_INCOLOR_NAME,
                                   TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE,
                                   TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSDATE,
                                   F_DB_GETLOOKVALUE('VE0074', DD.PUR_STATUS, '') PUR_STATUS,
                                   DD.PUR_STATUS PUR_STATUS_CODE,
                                   DD.END_CAUSE,
                                   DD.VIN,
                                   TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS CHDATE,
                                   TO_CHAR(CM.FIRST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PRDDATE,
                                   TO_CHAR(CM.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD') AS PREINDATE,
                                   TO_CHAR(CM.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD') AS INHOUSEDATE,
                                   N.SMALL_AREA_ID AS SID,
                                   G.BASE_SERIES_ID AS BID,
                                   DD.CREATED_DATE AS CDATE
                              FROM T_VE_BU_PUR_ORDER_D          DD,
                                   V_CYVATRA_DLR_ORG_VE               N,
                                   V_VE_BASE_CARTYPECONFIGCOLOR G,
                                   T_VE_BU_PUR_ORDER            MM,
                                    T_MDM_DLR_CAR_STORE          CM
                             WHERE DD.PUR_ORDER_ID = MM.PUR_ORDER_ID
                               AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                               AND DD.CAR_COLOR_ID = G.CAR_COLOR_ID
                               AND DD.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                               AND DD.PUR_STATUS='600'
                               AND DD.VIN=CM.VIN
                               AND CM.IS_ENABLE='1'
                               AND DD.DLR_ID = N.DLR_ID 
                               AND N.ORG_TYPE IN ('1','3')");
            sql.Sql("CAR_BRAND_CODE", @"AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"   AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"                      AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1' ");
            }
            sql.Sql(dlrFilter);
            sql.Sql("MONTH_START", @"   AND CM.FIRST_PRE_INSTOCK_DATE >=TO_DATE(@MONTH_START, 'YYYY-MM')");
            sql.Sql("MONTH_END", @"   AND CM.FIRST_PRE_INSTOCK_DATE < add_months(TO_DATE(@MONTH_END, 'YYYY-MM'),1)");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "G.CAR_CONFIG_ID"));
            }
            sql.Sql(@"        --查询条件
                                ) X
                         ORDER BY SID, BID, CDATE
                        ");
            // Query returns the full result as a DataTable, with no page size limiting it.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 查询大区
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBigArea(IDictionary<string, string> dicParam)
        {
            // Reads a sale-brand dealer view instead of the org view the other methods use.
            // DLR_SHOWTYPE is read through the indexer without a check, so it must be present. The
            // value '1' selects dealer-level rows with small-area and dealer order keys; any other
            // value selects one row per big area.
            SqlQueryParser sql = new SqlQueryParser();
            if (dicParam["DLR_SHOWTYPE"] == "1")
            {
                sql.Sql(@"SELECT DISTINCT N.AREA_NAME,N.BIG_AREA_NAME,N.SMALL_AREA_NAME,N.DLR_SHORT_NAME,N.DLR_ID,N.ZONE_ORDER_NO, N.BIG_AREA_ORDER_NO,N.SMALL_AREA_ORDER_NO,N.DLR_ORDER_NO");
            }
            else
            {
                sql.Sql(@"SELECT DISTINCT  N.AREA_NAME,N.BIG_AREA_NAME, N.BIG_AREA_ID,N.ZONE_ORDER_NO, N.BIG_AREA_ORDER_NO");
            }
            // WHERE 1=1 lets every appended fragment begin with AND.
            sql.Sql(@"
                          FROM V_CYVATRA_DLR_SALE_BRAND_INFO N
                         WHERE 1=1 
                             AND N.ORG_TYPE IN ('1','3')");
            // CAR_BRAND_CODE is bound twice in this method. Here it drops the dealer id the
            // function returns for the brand; further down it keeps only rows whose
            // CAR_SALE_BRAND_CODE equals it.
            sql.Sql("CAR_BRAND_CODE", "AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@" AND N.IS_ENABLE = '1'");
            }
            // Dealer scope works as in the detail query: an explicit DLR_ID list, otherwise the
            // dealers of USER_ID.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "N.DLR_ID"));
            }
            else
            {
                IDictionary<string, string> dicQueryDealer = new Dictionary<string, string>();
                dicQueryDealer["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dealerCodeList = commonRule.QueryUserDealer(dicQueryDealer);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerCodeList, "N.DLR_ID"));
            }
            sql.Sql("CAR_BRAND_CODE", @" AND N.CAR_SALE_BRAND_CODE =@CAR_BRAND_CODE");
            // Every ORDER BY column is in the SELECT DISTINCT list of the matching branch, which
            // Oracle requires when DISTINCT is used. Adding an order key means adding it to that
            // branch's select list as well.
            if (dicParam["DLR_SHOWTYPE"] == "1")
            {
                sql.Sql(@"  ORDER BY N.ZONE_ORDER_NO, N.BIG_AREA_ORDER_NO,N.SMALL_AREA_ORDER_NO,N.DLR_ORDER_NO
                        ");
            }
            else
            {
                sql.Sql(@" ORDER BY N.ZONE_ORDER_NO, N.BIG_AREA_ORDER_NO
                        ");
            }
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 查询车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarSeries(IDictionary<string, string> dicParam)
        {
            // Lists car series from the config view. Spaces are removed from CAR_SERIES_CN before
            // DISTINCT, so for one CAR_SERIES_ID, names such as 'A 1' and 'A1' collapse into one
            // row. Names that still differ after removing spaces give one row each.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT DISTINCT replace(G.CAR_SERIES_CN,' ','') CAR_SERIES_CN,  G.CAR_SERIES_ID
                          FROM V_VE_BASE_CARTYPECONFIG G
                         WHERE 1=1 ");
            // Without the InCloudDisApplyCar key, only SUPPLY_STATUS 'SP' or 'TP' rows are listed;
            // without InCloudDisCar, only enabled configs are listed.
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"          AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"             AND G.IS_ENABLE = '1'");
            }
            sql.Sql("CAR_BRAND_CODE", @"AND G.CAR_BRAND_CODE =@CAR_BRAND_CODE");
            // A non-empty CAR_CONFIG_ID narrows the list to the series that contain the given
            // configs.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "G.CAR_CONFIG_ID"));
            }
            sql.Sql(@" ORDER BY G.CAR_SERIES_ID
                        ");
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 查询基本车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBaseSeries(IDictionary<string, string> dicParam)
        {
            // Same shape as QueryCarSeries, one level down: distinct base series ids with spaces
            // stripped from the name, filtered the same way and ordered by id.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT DISTINCT G.BASE_SERIES_ID, replace(G.BASE_CAR_SERIES_CN,' ','') BASE_CAR_SERIES_CN
                          FROM V_VE_BASE_CARTYPECONFIG G
                         WHERE 1=1");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"          AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"             AND G.IS_ENABLE = '1'");
            }
            sql.Sql("CAR_BRAND_CODE", @"AND G.CAR_BRAND_CODE =@CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "G.CAR_CONFIG_ID"));
            }
            // BASE_SERIES_ID is unqualified here. It resolves to the select-list column, which is
            // also in the DISTINCT list, as ORDER BY requires.
            sql.Sql(@"  ORDER BY BASE_SERIES_ID
                        ");
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 目标
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryGoal(IDictionary<string, string> dicParam)
        {
            // A missing DLR_SHOWTYPE raises a plain Exception with a fixed message. ShowType is
            // read directly, so a missing ShowType surfaces as KeyNotFoundException at the first
            // branch below.
            if (!dicParam.ContainsKey("DLR_SHOWTYPE"))
            {
                throw new Exception("参数专营店显示方式不存在!");
            }
            // The SQL is an outer SUM over an inner SELECT DISTINCT. The join to the config-color
            // view G can yield several G rows for one target row, and DISTINCT on
            // ASSGIN_TARGET_IMPORT_ID keeps each target once. For example, in the base-series
            // shape, a target of 5 that matches 3 G rows gives 3 identical tuples; DISTINCT leaves
            // 1, so QTY adds 5 rather than 15.
            SqlQueryParser sql = new SqlQueryParser();
            // ShowType '1' groups by CAR_SERIES_ID and any other value by BASE_SERIES_ID.
            // DLR_SHOWTYPE '1' groups by DLR_ID and any other value by BIG_AREA_ID. The four
            // select heads here must stay paired with the four GROUP BY clauses at the end.
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT DLR_ID, CAR_SERIES_ID, SUM(TARGET_NUM) AS QTY
  FROM (SELECT DISTINCT M.ASSGIN_TARGET_IMPORT_ID,
                        N.DLR_ID,
                        G.CAR_SERIES_ID,
                        M.TARGET_NUM");
                }
                else
                {
                    sql.Sql(@"SELECT BIG_AREA_ID, CAR_SERIES_ID, SUM(TARGET_NUM) AS QTY
                           FROM (SELECT DISTINCT M.ASSGIN_TARGET_IMPORT_ID,
                                                 N.BIG_AREA_ID,
                                                 G.CAR_SERIES_ID,
                                                 M.TARGET_NUM");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT DLR_ID, BASE_SERIES_ID, SUM(TARGET_NUM) AS QTY
  FROM (SELECT DISTINCT M.ASSGIN_TARGET_IMPORT_ID,
                        N.DLR_ID,
                        G.BASE_SERIES_ID,
                        M.TARGET_NUM");
                }
                else
                {
                    sql.Sql(@"SELECT BIG_AREA_ID, BASE_SERIES_ID, SUM(TARGET_NUM) AS QTY
                           FROM (SELECT DISTINCT M.ASSGIN_TARGET_IMPORT_ID,
                                                 N.BIG_AREA_ID,
                                                 G.BASE_SERIES_ID,
                                                 M.TARGET_NUM");
                }
            }

            // M.CAR_CONFIG_ID is compared with G.BASE_SERIES_ID, so target rows are matched at
            // base-series level, not per config.
            sql.Sql(@"       FROM T_VE_DB_ASSGIN_TARGET   M,
                                        V_VE_BASE_CARTYPECONFIGCOLOR G,
                                        V_CYVATRA_DLR_ORG_VE          N
                                  WHERE M.DLR_ID = N.DLR_ID
                                        AND N.ORG_TYPE  IN ('1','3')
                                    AND G.BASE_SERIES_ID = M.CAR_CONFIG_ID");
            sql.Sql("CAR_BRAND_CODE", "AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            // Month bounds are parsed as 'YYYYMM' here, against M.YEAR_MONTH in the same format.
            // The end month is included by adding one month and using a strict less-than.
            sql.Sql("MONTH_START", @"AND TO_DATE(M.YEAR_MONTH, 'YYYYMM') >=TO_DATE(@MONTH_START, 'YYYYMM')
                        ");
            sql.Sql("MONTH_END", @"            AND TO_DATE(M.YEAR_MONTH, 'YYYYMM') < add_months(TO_DATE(@MONTH_END, 'YYYYMM'),1)
                        ");
            // Dealer scope applies to M.DLR_ID, the target's dealer, which the join equates with
            // N.DLR_ID.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            }
            else
            {
                IDictionary<string, string> dicQueryDealer = new Dictionary<string, string>();
                dicQueryDealer["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dealerCodeList = commonRule.QueryUserDealer(dicQueryDealer);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerCodeList, "M.DLR_ID"));
            }
            // The config restriction uses EXISTS on T_VE_DB_VE_ORG_CAR_CONFIG: a target row counts
            // only if its dealer has a row for a G config in the CAR_CONFIG_ID list. The
            // StringHelper condition is placed inside the EXISTS, before its closing parenthesis.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sql.Sql(@"            AND EXISTS(SELECT 'X' FROM T_VE_DB_VE_ORG_CAR_CONFIG OG WHERE
                                                       N.DLR_ID = OG.DLR_ID
                                                   AND G.CAR_CONFIG_ID = OG.CAR_CONFIG_ID
                                                   " + StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "OG.CAR_CONFIG_ID") + ")");
            }
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"          AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"             AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1'");
            }
            // This parenthesis closes the inner DISTINCT subquery opened in the select head. Every
            // inner filter must be appended before it, and only GROUP BY after it.
            sql.Sql(@"                     AND M.IS_ENABLE = '1')");
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"GROUP BY DLR_ID, CAR_SERIES_ID ");
                }
                else
                {
                    sql.Sql(@"GROUP BY BIG_AREA_ID, CAR_SERIES_ID ");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"GROUP BY DLR_ID, BASE_SERIES_ID ");
                }
                else
                {
                    sql.Sql(@"GROUP BY BIG_AREA_ID, BASE_SERIES_ID ");
                }
            }

            // Returns one row per group, with QTY summed from distinct targets. Groups with no
            // target rows are absent rather than returned with zero.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 移库出库量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryYKK(IDictionary<string, string> dicParam)
        {
            // Counts inventory-apply detail rows per series and per dealer or big area. The G row
            // is selected by the car's config, color and interior color in CC, not by the apply
            // detail's own columns.
            SqlQueryParser sql = new SqlQueryParser();
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT G.CAR_SERIES_ID, N.DLR_ID, COUNT(1) AS QTY");
                }
                else
                {
                    sql.Sql(@"SELECT G.CAR_SERIES_ID, N.BIG_AREA_ID, COUNT(1) AS QTY");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT G.BASE_SERIES_ID, N.DLR_ID, COUNT(1) AS QTY");
                }
                else
                {
                    sql.Sql(@"SELECT G.BASE_SERIES_ID, N.BIG_AREA_ID, COUNT(1) AS QTY");
                }
            }

            sql.Sql(@"
                          FROM T_VE_BU_INV_APPLY_M     M,
                               T_VE_BU_INV_APPLY_D     D,
                               T_MDM_DLR_CAR_STORE     CM,
                               T_MDM_DLR_CAR           CC,
                               V_VE_BASE_CARTYPECONFIGCOLOR G,
                               V_CYVATRA_DLR_ORG_VE          N
                         WHERE M.INV_APPLY_M_ID = D.INV_APPLY_M_ID
                           AND CC.CAR_ID = D.CAR_ID
                           AND CC.CAR_ID = CM.CAR_ID
                            AND CC.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                                AND CC.CAR_COLOR_ID = G.CAR_COLOR_ID
                                    AND CC.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                            AND N.ORG_TYPE IN ('1','3')
                        ");
            // Month bounds use 'YYYY-MM' on D.CREATED_DATE, and the end month is included through
            // the add-one-month, strict less-than pattern.
            sql.Sql("MONTH_START", @"      AND D.CREATED_DATE>=TO_DATE(@MONTH_START,'YYYY-MM')");
            sql.Sql("MONTH_END", @"      AND D.CREATED_DATE<add_months(TO_DATE(@MONTH_END,'YYYY-MM'),1)");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"          AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"             AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1'");
            }
            // This is the join between the dealer view and the apply detail, appended after the
            // optional filters. Without it, every apply row would pair with every dealer in N.
            sql.Sql(@"            AND N.DLR_ID = D.DLR_ID ");
            // No DLR_ID or USER_ID scope is applied in this method, so counts cover every dealer
            // that passes the view filters.
            sql.Sql("CAR_BRAND_CODE", @"AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            // The group keys must match the select head chosen above for the same ShowType and
            // DLR_SHOWTYPE; a mismatch makes Oracle reject the statement.
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"    GROUP BY G.CAR_SERIES_ID, N.DLR_ID");
                }
                else
                {
                    sql.Sql(@"    GROUP BY G.CAR_SERIES_ID, N.BIG_AREA_ID");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"    GROUP BY G.BASE_SERIES_ID, N.DLR_ID");
                }
                else
                {
                    sql.Sql(@"    GROUP BY G.BASE_SERIES_ID, N.BIG_AREA_ID");
                }
            }
            // Groups with no matching apply rows are absent from the table rather than returned
            // with zero.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 网客出库量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryWKK(IDictionary<string, string> dicParam)
        {
            // Counts purchase-order lines with PUR_STATUS '600' whose VIN has a dealer-car row and
            // a car-store row, grouped the same four ways as QueryYKK. As in QueryYKK, no dealer
            // or user scope is added.
            SqlQueryParser sql = new SqlQueryParser();
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT G.CAR_SERIES_ID, N.DLR_ID, COUNT(1) AS QTY");
                }
                else
                {
                    sql.Sql(@"SELECT G.CAR_SERIES_ID, N.BIG_AREA_ID, COUNT(1) AS QTY");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT G.BASE_SERIES_ID, N.DLR_ID, COUNT(1) AS QTY");
                }
                else
                {
                    sql.Sql(@"SELECT G.BASE_SERIES_ID, N.BIG_AREA_ID, COUNT(1) AS QTY");
                }
            }


            sql.Sql(@" FROM T_VE_BU_PUR_ORDER_D     D,
                               V_CYVATRA_DLR_ORG_VE          N,
                               V_VE_BASE_CARTYPECONFIGCOLOR G,
                               T_MDM_DLR_CAR_STORE     CM,
                               T_MDM_DLR_CAR           CC
                         WHERE CM.CAR_ID = CC.CAR_ID
                          AND CC.VIN=D.VIN
                          AND N.ORG_TYPE IN ('1','3')
                           AND CC.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                          AND CC.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                             AND CC.CAR_COLOR_ID = G.CAR_COLOR_ID
                            AND CC.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                           AND D.DLR_ID = N.DLR_ID
                           AND D.PUR_STATUS = '600'");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"          AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"             AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1'");
            }
            sql.Sql("CAR_BRAND_CODE", @"AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            // The period is taken from the car-store row's FIRST_PRE_INSTOCK_DATE, parsed as
            // 'YYYY-MM'. This is the same column and format as the second branch of the detail
            // query.
            sql.Sql("MONTH_START", @"   AND CM.FIRST_PRE_INSTOCK_DATE >=TO_DATE(@MONTH_START, 'YYYY-MM')");
            sql.Sql("MONTH_END", @"   AND CM.FIRST_PRE_INSTOCK_DATE < add_months(TO_DATE(@MONTH_END, 'YYYY-MM'),1)");
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@" GROUP BY G.CAR_SERIES_ID, N.DLR_ID
                        ");
                }
                else
                {
                    sql.Sql(@" GROUP BY G.CAR_SERIES_ID, N.BIG_AREA_ID
                        ");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@" GROUP BY G.BASE_SERIES_ID, N.DLR_ID
                        ");
                }
                else
                {
                    sql.Sql(@" GROUP BY G.BASE_SERIES_ID, N.BIG_AREA_ID
                        ");
                }
            }
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 大区或者专卖店OCF出库量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOCF(IDictionary<string, string> dicParam)
        {
            // Counts purchase-order lines with PUR_STATUS '400', OCF_TYPE '1' and a non-null
            // OCF_ORDER_NO, grouped the same four ways as QueryYKK. No month or dealer condition
            // is added, so the counts are not limited to a period.
            SqlQueryParser sql = new SqlQueryParser();
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT G.CAR_SERIES_ID, N.DLR_ID, COUNT(1) AS QTY");
                }
                else
                {
                    sql.Sql(@"SELECT G.CAR_SERIES_ID, N.BIG_AREA_ID, COUNT(1) AS QTY");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"SELECT G.BASE_SERIES_ID, N.DLR_ID, COUNT(1) AS QTY");
                }
                else
                {
                    sql.Sql(@"SELECT G.BASE_SERIES_ID, N.BIG_AREA_ID, COUNT(1) AS QTY");
                }
            }

            // T links each line to a dealer-config row on both CAR_CONFIG_ID and DLR_ID, so a line
            // counts only where its dealer has a row for its config in T_VE_DB_VE_ORG_CAR_CONFIG.
            sql.Sql(@" FROM T_VE_BU_PUR_ORDER_D       D,
                               V_CYVATRA_DLR_ORG_VE            N,
                               T_VE_DB_VE_ORG_CAR_CONFIG T,
                               V_VE_BASE_CARTYPECONFIGCOLOR   G
                         WHERE D.DLR_ID = N.DLR_ID
                           AND D.PUR_STATUS = '400'
                           AND N.ORG_TYPE IN ('1','3')
                           AND D.CAR_CONFIG_ID = T.CAR_CONFIG_ID
                           AND T.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                            AND D.CAR_COLOR_ID=G.CAR_COLOR_ID
                           AND D.CAR_INCOLOR_ID=G.CAR_INCOLOR_ID
                           and d.dlr_id = t.dlr_id
                           AND D.OCF_TYPE = '1'
                           AND D.OCF_ORDER_NO IS NOT NULL");
            if (!dicParam.ContainsKey("InCloudDisApplyCar"))
            {
                sql.Sql(@"          AND G.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (!dicParam.ContainsKey("InCloudDisCar"))
            {
                sql.Sql(@"             AND G.IS_ENABLE = '1'");
            }
            if (!dicParam.ContainsKey("InCloudDisDlr"))
            {
                sql.Sql(@"                  AND N.IS_ENABLE = '1'");
            }
            sql.Sql("CAR_BRAND_CODE", @"AND N.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            if (dicParam["ShowType"] == "1")
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"
                         GROUP BY G.CAR_SERIES_ID, N.DLR_ID
                        ");
                }
                else
                {
                    sql.Sql(@"
                         GROUP BY G.CAR_SERIES_ID, N.BIG_AREA_ID
                        ");
                }
            }
            else
            {
                if (dicParam["DLR_SHOWTYPE"] == "1")
                {
                    sql.Sql(@"
                         GROUP BY G.BASE_SERIES_ID, N.DLR_ID
                        ");
                }
                else
                {
                    sql.Sql(@"
                         GROUP BY G.BASE_SERIES_ID, N.BIG_AREA_ID
                        ");
                }
            }
            return sql.Query(dicParam);
        }



        /// <summary>
        /// 查询分配率
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDistributionRate(IDictionary<string, string> paras)
        {
            // When DLR_ID is missing or empty and a USER_ID is given, the user's dealers are
            // looked up, narrowed by CAR_BRAND_CODE if that key exists, and written into
            // paras["DLR_ID"], changing the caller's dictionary. With neither value, DLR_ID stays
            // unset and the final dealer filter is skipped.
            if (
                !paras.ContainsKey("DLR_ID") ||
                string.IsNullOrEmpty(paras["DLR_ID"])
                )
            {
                if (paras.ContainsKey("USER_ID") && !string.IsNullOrEmpty(paras["USER_ID"]))
                {
                    IDictionary<string, string> dicQueryDealer = new Dictionary<string, string>();
                    dicQueryDealer["USER_ID"] = paras["USER_ID"];
                    if (paras.ContainsKey("CAR_BRAND_CODE"))
                    {
                        dicQueryDealer["CAR_BRAND_CODE"] = paras["CAR_BRAND_CODE"];
                    }
                    DCommonRule commonRule = new DCommonRule();
                    paras["DLR_ID"] = commonRule.QueryUserDealer(dicQueryDealer);
                }
            }
            

            SqlQueryParser sql = new SqlQueryParser();

            // Starts from the dealer view A and LEFT JOINs B, a union of five tagged sources,
            // pivoting each tag into its own column with SUM(CASE). A dealer with no B rows still
            // appears once, with null series names and zeros, because a null C_TYPE falls to ELSE
            // 0. For example, rows MBL 10, YKK 3 and DFP 2 for one dealer and series give MBL_NUM
            // 10, YKK_NUM 3, WKK_NUM 0, OCF_NUM 0 and DFP_NUM 2. NVL replaces null area names with
            // a fixed label. YFP_NUM and RATE are constant 0; this query computes neither.
            sql.Sql(@"
            SELECT NVL(A.AREA_NAME,'其它') AS AREA_NAME,
                   NVL(A.BIG_AREA_NAME,'其它') AS BIG_AREA_NAME,
                   NVL(A.SMALL_AREA_NAME,'其它') AS SMALL_AREA_NAME,
                   A.PROVINCE_NAME,
                   A.CITY_NAME,
                   A.DLR_SHORT_NAME,
                   C.CAR_SERIES_CN,
                   D.BASE_CAR_SERIES_CN,
                   SUM((CASE B.C_TYPE WHEN 'MBL' THEN B.QTY ELSE 0 END)) AS MBL_NUM,
                   SUM((CASE B.C_TYPE WHEN 'YKK' THEN B.QTY ELSE 0 END)) AS YKK_NUM,
                   SUM((CASE B.C_TYPE WHEN 'WKK' THEN B.QTY ELSE 0 END)) AS WKK_NUM,
                   SUM((CASE B.C_TYPE WHEN 'OCF' THEN B.QTY ELSE 0 END)) AS OCF_NUM,
                   SUM((CASE B.C_TYPE WHEN 'DFP' THEN B.QTY ELSE 0 END)) AS DFP_NUM,
                   0 AS YFP_NUM,
                   0 AS RATE
            FROM V_CYVATRA_DLR_ORG_VE A
            LEFT JOIN (");

            // MBL sums TARGET_NUM from assignment targets per dealer and series, matched to
            // T_MDM_VE_BASE_SERIES through M.CAR_CONFIG_ID, as in QueryGoal. Its months use
            // 'YYYYMM' against YEAR_MONTH. Unlike the other four sources, it takes no
            // CAR_CONFIG_ID, SUPPLY_STATUS or IS_ENABLE_CAR_CONFIG filter.
            sql.Sql(@"
            SELECT 'MBL' AS C_TYPE,
                   M.DLR_ID,
                   G.CAR_SERIES_ID,
                   G.BASE_SERIES_ID,
                   SUM(M.TARGET_NUM) AS QTY
              FROM T_VE_DB_ASSGIN_TARGET M, T_MDM_VE_BASE_SERIES G
             WHERE G.BASE_SERIES_ID = M.CAR_CONFIG_ID
               AND M.IS_ENABLE = '1'");

            sql.Sql("CAR_BRAND_CODE", " AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sql.Sql("S_MONTH", " AND TO_DATE(M.YEAR_MONTH, 'YYYYMM') >=TO_DATE(@S_MONTH, 'YYYYMM')");
            sql.Sql("E_MONTH", " AND TO_DATE(M.YEAR_MONTH, 'YYYYMM') < ADD_MONTHS(TO_DATE(@E_MONTH, 'YYYYMM'),1)");
            sql.Sql(" GROUP BY M.DLR_ID, G.CAR_SERIES_ID, G.BASE_SERIES_ID");
            // Each source ends with its own GROUP BY before UNION ALL, and each has a distinct
            // constant tag, so B holds at most one row per tag, dealer, car series and base
            // series.
            sql.Sql("UNION ALL");

            // YKK counts inventory-apply details, taking the dealer from M.CUST_ID. Its period is
            // D.CREATED_DATE, with S_MONTH and E_MONTH parsed as 'YYYYMM'.
            sql.Sql(@"
            SELECT 'YKK' AS C_TYPE,
                   M.CUST_ID AS DLR_ID,
                   G.CAR_SERIES_ID,
                   G.BASE_SERIES_ID,
                   COUNT(1) AS QTY
              FROM T_VE_BU_INV_APPLY_M           M,
                   T_VE_BU_INV_APPLY_D           D,
                   VE.V_VE_BASE_CARTYPECONFIG_MV G
             WHERE M.INV_APPLY_M_ID = D.INV_APPLY_M_ID
               AND G.CAR_CONFIG_ID = D.CAR_CONFIG_ID
               AND M.IS_ENABLE = '1'");

            // IS_ENABLE_CAR_CONFIG is bound as a value, so the caller chooses which enable state
            // to match, unlike the presence flags used by the other methods.
            sql.Sql("IS_ENABLE_CAR_CONFIG", " AND G.IS_ENABLE = @IS_ENABLE_CAR_CONFIG");
            sql.Sql("CAR_BRAND_CODE", " AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sql.Sql("S_MONTH", " AND D.CREATED_DATE >=TO_DATE(@S_MONTH, 'YYYYMM')");
            sql.Sql("E_MONTH", " AND D.CREATED_DATE < ADD_MONTHS(TO_DATE(@E_MONTH, 'YYYYMM'),1)");

            if (paras.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(paras["CAR_CONFIG_ID"]))
            {
                sql.Sql(StringHelper.SplitJointWhereStr("G.CAR_CONFIG_ID", paras["CAR_CONFIG_ID"]));
            }
            // SUPPLY_STATUS is a comma list turned into an IN list: single quotes are removed
            // first, then each comma becomes quote-comma-quote. For example, "SP,TP" becomes AND
            // G.SUPPLY_STATUS IN ('SP','TP'), and "SP" becomes IN ('SP').
            if (paras.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(paras["SUPPLY_STATUS"]))
            {
                sql.Sql(" AND G.SUPPLY_STATUS IN ('" + paras["SUPPLY_STATUS"].Replace("'", "").Replace(",", "','") + "')");
            }


            sql.Sql(" GROUP BY M.CUST_ID, G.CAR_SERIES_ID, G.BASE_SERIES_ID");
            sql.Sql("UNION ALL");

            // WKK counts enabled purchase-order lines with PUR_STATUS '600', matched to car-store
            // rows by VIN. Its period is the store row's FIRST_PRE_INSTOCK_DATE.
            sql.Sql(@"
            SELECT 'WKK' AS C_TYPE,
                   D.DLR_ID,
                   G.CAR_SERIES_ID,
                   G.BASE_SERIES_ID,
                   COUNT(1) AS QTY
              FROM T_VE_BU_PUR_ORDER_D           D,
                   VE.V_VE_BASE_CARTYPECONFIG_MV G,
                   T_MDM_DLR_CAR_STORE           C
             WHERE D.CAR_CONFIG_ID = G.CAR_CONFIG_ID
               AND C.VIN = D.VIN
               AND D.IS_ENABLE = '1'
               AND D.PUR_STATUS = '600'");

            sql.Sql("IS_ENABLE_CAR_CONFIG", " AND G.IS_ENABLE = @IS_ENABLE_CAR_CONFIG");
            sql.Sql("CAR_BRAND_CODE", " AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sql.Sql("S_MONTH", " AND C.FIRST_PRE_INSTOCK_DATE >=TO_DATE(@S_MONTH, 'YYYYMM')");
            sql.Sql("E_MONTH", " AND C.FIRST_PRE_INSTOCK_DATE < ADD_MONTHS(TO_DATE(@E_MONTH, 'YYYYMM'),1)");

            if (paras.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(paras["SUPPLY_STATUS"]))
            {
                sql.Sql(" AND G.SUPPLY_STATUS IN ('" + paras["SUPPLY_STATUS"].Replace("'", "").Replace(",", "','") + "')");
            }
            if (paras.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(paras["CAR_CONFIG_ID"]))
            {
                sql.Sql(StringHelper.SplitJointWhereStr("G.CAR_CONFIG_ID", paras["CAR_CONFIG_ID"]));
            }

            sql.Sql(" GROUP BY D.DLR_ID, G.CAR_SERIES_ID, G.BASE_SERIES_ID");
            sql.Sql("UNION ALL");

            // DFP counts lines of enabled purchase orders whose PUR_STATUS or END_CAUSE is '400'.
            // Its period is the order's CONFIR_DATE.
            sql.Sql(@"
            SELECT 'DFP' AS C_TYPE,
                   D.DLR_ID,
                   G.CAR_SERIES_ID,
                   G.BASE_SERIES_ID,
                   COUNT(1) AS QTY
              FROM T_VE_BU_PUR_ORDER_D           D,
                   T_VE_BU_PUR_ORDER             M,
                   VE.V_VE_BASE_CARTYPECONFIG_MV G
             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
               AND D.CAR_CONFIG_ID = G.CAR_CONFIG_ID
               AND M.IS_ENABLE = '1'
               AND (D.PUR_STATUS = '400' OR D.END_CAUSE = '400')  ");

            sql.Sql("IS_ENABLE_CAR_CONFIG", " AND G.IS_ENABLE = @IS_ENABLE_CAR_CONFIG");
            sql.Sql("CAR_BRAND_CODE", " AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sql.Sql("S_MONTH", " AND M.CONFIR_DATE >=TO_DATE(@S_MONTH, 'YYYYMM')");
            sql.Sql("E_MONTH", " AND M.CONFIR_DATE < ADD_MONTHS(TO_DATE(@E_MONTH, 'YYYYMM'),1)");
            if (paras.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(paras["SUPPLY_STATUS"]))
            {
                sql.Sql(" AND G.SUPPLY_STATUS IN ('" + paras["SUPPLY_STATUS"].Replace("'", "").Replace(",", "','") + "')");
            }
            if (paras.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(paras["CAR_CONFIG_ID"]))
            {
                sql.Sql(StringHelper.SplitJointWhereStr("G.CAR_CONFIG_ID", paras["CAR_CONFIG_ID"]));
            }
            sql.Sql("GROUP BY D.DLR_ID, G.CAR_SERIES_ID, G.BASE_SERIES_ID");
            sql.Sql("UNION ALL");

            // OCF counts lines with PUR_STATUS '400', OCF_TYPE '1' and an OCF_ORDER_NO, with
            // G.IS_ENABLE fixed to '1'. No S_MONTH or E_MONTH condition is added, so this count
            // spans all dates while the other sources are limited to the period.
            sql.Sql(@"
            SELECT 'OCF' AS C_TYPE,
                   D.DLR_ID,
                   G.CAR_SERIES_ID,
                   G.BASE_SERIES_ID,
                   COUNT(1) AS QTY
              FROM T_VE_BU_PUR_ORDER_D D, VE.V_VE_BASE_CARTYPECONFIG_MV G
             WHERE D.CAR_CONFIG_ID = G.CAR_CONFIG_ID
               AND D.PUR_STATUS = '400'
               AND D.OCF_TYPE = '1'
               AND D.OCF_ORDER_NO IS NOT NULL
               AND G.IS_ENABLE = '1'");

            sql.Sql("IS_ENABLE_CAR_CONFIG", " AND G.IS_ENABLE = @IS_ENABLE_CAR_CONFIG");
            sql.Sql("CAR_BRAND_CODE", " AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (paras.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(paras["SUPPLY_STATUS"]))
            {
                sql.Sql(" AND G.SUPPLY_STATUS IN ('" + paras["SUPPLY_STATUS"].Replace("'", "").Replace(",", "','") + "')");
            }
            if (paras.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(paras["CAR_CONFIG_ID"]))
            {
                sql.Sql(StringHelper.SplitJointWhereStr("G.CAR_CONFIG_ID", paras["CAR_CONFIG_ID"]));
            }
            sql.Sql("GROUP BY D.DLR_ID, G.CAR_SERIES_ID, G.BASE_SERIES_ID");
            // B joins the dealers on DLR_ID only, so B rows whose dealer is not in A, or is
            // filtered out below, are dropped. Series names come from the MDM series tables by id;
            // an id missing there leaves its name null.
            sql.Sql(@") B
                ON B.DLR_ID = A.DLR_ID
              LEFT JOIN MDM.T_MDM_VE_CAR_SERIES C
                ON C.CAR_SERIES_ID = B.CAR_SERIES_ID
              LEFT JOIN MDM.T_MDM_VE_BASE_SERIES D
                ON D.BASE_SERIES_ID = B.BASE_SERIES_ID
            WHERE 1=1 AND A.ORG_TYPE IN ('1','3')");

            // These dealer filters act on A after the join. They limit which dealers appear, not
            // what each source counted.
            sql.Sql("CAR_BRAND_CODE", " AND A.DLR_ID <> F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE)");
            sql.Sql("IS_ENABLE_DLR", " AND A.IS_ENABLE = @IS_ENABLE_DLR");
            
            // DLR_ID here is either the caller's value or the list filled in from USER_ID at the
            // top of the method.
            if (paras.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(paras["DLR_ID"]))
            {
                sql.Sql(StringHelper.SplitJointWhereStr("A.DLR_ID", paras["DLR_ID"]));
            }

            // DLR_ORDER_NO and the two ORDER_NO columns are in GROUP BY because Oracle requires
            // ORDER BY keys of an aggregated query to be grouped. As a result, rows are grouped by
            // the names plus these order numbers.
            sql.Sql(@"
            GROUP BY A.AREA_NAME,
                      A.BIG_AREA_NAME,
                      A.SMALL_AREA_NAME,
                      A.PROVINCE_NAME,
                      A.CITY_NAME,
                      A.DLR_SHORT_NAME,
                      C.CAR_SERIES_CN,
                      D.BASE_CAR_SERIES_CN,
                      A.DLR_ORDER_NO,
                      C.ORDER_NO,
                      D.ORDER_NO
             ORDER BY A.DLR_ORDER_NO, C.ORDER_NO, D.ORDER_NO");

            // The DataTable is returned inside a dictionary under the StaticConstant.DT_RESULT
            // key, with no paging or count entries beside it.
            Dictionary<string, object> result = new Dictionary<string, object>();
            DataTable dt = sql.Query(paras);
            result[StaticConstant.DT_RESULT] = dt;

            return result;
        }
    }
}
