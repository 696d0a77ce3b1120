/*
 * Counts dealer-to-dealer vehicle transfers in two halves joined by UNION ALL. The first half
 * takes in-store detail lines of INSTOCK_TYPE '3' and labels them 调入统计; the second takes out-store
 * detail lines of OUT_STORE_TYPE '3' and labels them 调出统计. Each half groups by brand, area
 * hierarchy, province, city, dealer and the LB value from F_VE_GETTRANSFERTYPE, with COUNT(1) as
 * AA. The same optional filters are appended to each half after its fixed WHERE text and before
 * its GROUP BY, so any filter change must be made in both blocks. The combined table is returned
 * under DT_RESULT.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// The class holds no fields; its only state is the SqlQueryParser built inside the method.
    /// </summary>
    public class DTransferStatReport
    {

        /// <summary>
        /// The method reads the keys DLR_ID, CAR_BRAND_CODE_LIST, DLR_IDS, USER_ID and the three
        /// CAR_*_ID_LIST keys directly. The same dictionary is then passed to Query to fill the @
        /// placeholders.
        /// </summary>
        public IDictionary<string, object> QueryTransferStatReport(DbTransaction tran, IDictionary<string, string> dicParam)
        {


            IDictionary<string, object> result = new Dictionary<string, object>();
            SqlQueryParser query = new SqlQueryParser();

            // In this inbound half, B.SUPPLY_ID is the second argument to F_VE_GETTRANSFERTYPE.
            // All joins are inner, so a line is kept only when its dealer is in
            // V_CYVATRA_DLR_ORG_VE, its stock house is in T_VE_DB_CAR_STOCK_HOUSE and its VIN is
            // in T_MDM_DLR_CAR.
            query.Sql(@"SELECT CAR_BRAND_CN,
                               AREA_NAME,
                               BIG_AREA_NAME, SMALL_AREA_NAME,
                               PROVINCE_NAME,
                               CITY_NAME,
                               DLR_SHORT_NAME,
                               DLR_ID,
                               LB,
                               COUNT(1) AS AA,
                               '调入统计' LX
                          FROM (SELECT 
                                       D.CAR_BRAND_CN,
                                       D.AREA_NAME,
                                       D.BIG_AREA_NAME,
                                       D.SMALL_AREA_NAME,
                                       D.PROVINCE_NAME,
                                       D.CITY_NAME,
                                       D.DLR_SHORT_NAME,
                                       B.DLR_ID,
                                       F_VE_GETTRANSFERTYPE(B.DLR_ID, B.SUPPLY_ID,B.CAR_BRAND_CODE) LB
                                  FROM T_VE_BU_IN_STORE_ORDER   A,
                                       T_VE_BU_IN_STORE_ORDER_D B,
                                       V_CYVATRA_DLR_ORG_VE           D,
                                       T_VE_DB_CAR_STOCK_HOUSE  E,
                                       T_MDM_DLR_CAR            F
                                 WHERE A.IN_STORE_ID = B.IN_STORE_ID
                                   AND B.DLR_ID = D.DLR_ID
                                   AND B.INSTOCK_TYPE='3'
                                   AND B.CAR_STOCK_HOUSE_ID = E.CAR_STOCK_HOUSE_ID
                                   AND F.VIN = B.VIN ");
            // When DLR_ID is set, that dealer's own lines are excluded with <> rather than
            // selected.
            query.Sql("DLR_ID", "  AND B.DLR_ID <> @DLR_ID ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null
                   && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // The brand, config, color and interior color filters all go through
                // StringHelper.GetQueryConditionUseOr. Brand is matched on the detail line B,
                // while config and both colors are matched on the car record F.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            // DLR_IDS takes precedence over USER_ID. If neither key is filled, no dealer
            // restriction is added apart from the DLR_ID exclusion.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "B.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> dicDealerParam = new Dictionary<string, string>();
                dicDealerParam["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule baseData = new DCommonRule();
                // The USER_ID dealer list comes from DCommonRule.QueryUserDealer and is applied to
                // B.DLR_ID in the same way as DLR_IDS. This call happens once per half, so it runs
                // twice per report.
                string sDealerList = baseData.QueryUserDealer(dicDealerParam);
                query.Sql(StringHelper.GetQueryConditionUseOr(sDealerList, "B.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"] != null && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "F.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"] != null && dicParam["CAR_COLOR_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"], "F.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"] != null && dicParam["CAR_INCOLOR_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"], "F.CAR_INCOLOR_ID", 600));
            }
            // Inbound dates filter on the detail line's B.IN_STOCK_DATE. The end bound is <=
            // to_date(END_DATE)+1, so an END_DATE of day D with no time keeps rows up to and
            // including 00:00:00 of D+1.
            query.Sql("BEGIN_DATE", " AND B.IN_STOCK_DATE >=  to_date(@BEGIN_DATE, 'yyyy-mm-dd HH24:mi:ss') ");
            query.Sql("END_DATE", " AND B.IN_STOCK_DATE <=  to_date(@END_DATE, 'yyyy-mm-dd HH24:mi:ss') +1 ");
            // This closes and groups the inbound subquery. The text after UNION ALL opens the
            // outbound half, which uses the header's A.cust_id as the second argument to
            // F_VE_GETTRANSFERTYPE. Its select list must keep the same column order and types as
            // the inbound one for UNION ALL to line up.
            query.Sql(@"  ) A
                         GROUP BY CAR_BRAND_CN,
                                  BIG_AREA_NAME,
                                  SMALL_AREA_NAME,
                                  AREA_NAME,
                                  PROVINCE_NAME,
                                  CITY_NAME,
                                  DLR_SHORT_NAME,
                                  DLR_ID,
                                  LB
                        UNION ALL
                        SELECT CAR_BRAND_CN,
                               AREA_NAME,
                               BIG_AREA_NAME,
                               SMALL_AREA_NAME,
                               PROVINCE_NAME,
                               CITY_NAME,
                               DLR_SHORT_NAME,
                               DLR_ID,
                               LB,
                               COUNT(1) AS AA,
                               '调出统计' LX
                          FROM (SELECT D.CAR_BRAND_CN,
                                       D.AREA_NAME,
                                       D.BIG_AREA_NAME,
                                       D.SMALL_AREA_NAME,
                                       D.PROVINCE_NAME,
                                       D.CITY_NAME,
                                       D.DLR_SHORT_NAME,
                                       B.DLR_ID,
                                       F_VE_GETTRANSFERTYPE(B.DLR_ID, A.cust_id,B.CAR_BRAND_CODE) LB
                                  FROM T_VE_BU_OUT_STORE_ORDER   A,
                                       T_VE_BU_OUT_STORE_ORDER_D B,
                                       V_CYVATRA_DLR_ORG_VE            D,
                                       T_VE_DB_CAR_STOCK_HOUSE   E,
                                       T_MDM_DLR_CAR             F
                                 WHERE A.OUT_STORE_ID = B.OUT_STORE_ID
                                   AND B.DLR_ID = D.DLR_ID
                                   AND B.OUT_STORE_TYPE='3' 
                                   AND B.CAR_STOCK_HOUSE_ID = E.CAR_STOCK_HOUSE_ID
                                   AND F.VIN = B.VIN ");
            // The outbound filters repeat the inbound ones against the out-store tables, starting
            // with the same exclusion of the DLR_ID dealer.
            query.Sql("DLR_ID", " AND B.DLR_ID <> @DLR_ID ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null
                && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "B.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> dicDealerParam = new Dictionary<string, string>();
                dicDealerParam["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule baseData = new DCommonRule();
                string sDealerList = baseData.QueryUserDealer(dicDealerParam);
                query.Sql(StringHelper.GetQueryConditionUseOr(sDealerList, "B.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"] != null && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "F.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"] != null && dicParam["CAR_COLOR_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"], "F.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"] != null && dicParam["CAR_INCOLOR_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"], "F.CAR_INCOLOR_ID", 600));
            }
            // Outbound dates filter on the header's A.OUT_STORE_DATE, not on a detail-line date.
            // They use the same +1 end bound as the inbound half.
            query.Sql("BEGIN_DATE", " AND A.OUT_STORE_DATE >= to_date(@BEGIN_DATE, 'yyyy-mm-dd HH24:mi:ss')");
            query.Sql("END_DATE", " AND A.OUT_STORE_DATE <= to_date(@END_DATE, 'yyyy-mm-dd HH24:mi:ss') +1 ");
            // This is the final GROUP BY of the outbound half. Its columns are listed in a
            // different order from the inbound GROUP BY, which does not change the groups.
            query.Sql(@"  ) A
                         GROUP BY CAR_BRAND_CN,
                                  BIG_AREA_NAME,
                                  AREA_NAME,
                                  SMALL_AREA_NAME,
                                  PROVINCE_NAME,
                                  CITY_NAME,
                                  DLR_SHORT_NAME,
                                  DLR_ID,
                                  LB  ");
            // Query receives dicParam itself, so @DLR_ID, @BEGIN_DATE and @END_DATE each take the
            // same value in both halves.
            result["DT_RESULT"] = query.Query(dicParam);

            return result;
        }
    }
}
