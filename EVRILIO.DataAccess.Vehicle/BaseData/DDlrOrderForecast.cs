/*
 * Runs one Oracle query that reports rows for dealer and enabled car-configuration pairs that have
 * a stock-cycle setting. Each row gives average monthly deliveries over a caller-given month
 * range, current stock and current-month deliveries, and derives a stock ratio and a theoretical
 * order count. The query text is built in call order through a SqlQueryParser: fixed SQL pieces
 * are interleaved with pieces bound to BEGIN_MONTH and END_MONTH, followed by optional dealer,
 * configuration and brand filters, and then the close of the derived table. The resulting
 * DataTable is returned under a single key in a new dictionary.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Has no fields; QueryDlrOrderForecast creates a fresh parser and result dictionary on every
    /// call, so nothing is shared between calls.
    /// </summary>
    public class DDlrOrderForecast
    {
        /// <summary>
        /// 订单预测
        /// </summary>
        public IDictionary<string, object> QueryDlrOrderForecast(IDictionary<string, string> dicParam)
        {
            // The returned dictionary carries only one entry, DT_RESULT, which holds the query's
            // DataTable, and callers read the rows from that key.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // The parser accumulates SQL in the order of the Sql calls below, so the fragments
            // must stay in sequence: the derived table opened after FROM in the first string is
            // closed only by the final " )  t" call, which comes after the optional filters.
            SqlQueryParser sbSql = new SqlQueryParser();

            // The outer SELECT reads the derived table and adds two computed columns. STOCK is
            // MONTHSTOCK divided by UPMONTHDELIVERY, rounded to two decimals, and DECODE returns 0
            // when UPMONTHDELIVERY is 0, so no division by zero occurs. LIORDER is STOCK_CYCLE
            // minus that ratio, times UPMONTHCONFIGDELIVERY, rounded to a whole number and also 0
            // when UPMONTHDELIVERY is 0. Example: STOCK_CYCLE 1.5, MONTHSTOCK 20 and
            // UPMONTHDELIVERY 40 give STOCK 0.5; with UPMONTHCONFIGDELIVERY 30, LIORDER is
            // (1.5-0.5)*30 = 30. No lower bound applies, so a STOCK of 2 would give -15.
            sbSql.Sql(" SELECT CAR_BRAND_CN, /*品牌*/\r\n" +
                      "                                   DLR_ID,\r\n" +
                      "                                   DLR_SHORT_NAME, /*专营店*/\r\n" +
                      "                                   CAR_SERIES_CNCODE, /*车系*/\r\n" +
                      "                                   BASE_SERIES_CNCODE, /*基准车系*/\r\n" +
                      "                                   SMALL_CAR_TYPE_CN, /*车型中文*/\r\n" +
                      "                                   CAR_CONFIG_CODE,\r\n" +
                      "                                   SMALL_AREA_NAME, /*小区*/\r\n" +
                      "                                   BIG_AREA_NAME, /*大区*/\r\n" +
                      "                                   AREA_NAME, /*地区*/\r\n" +
                      "                                   PROVINCE_NAME, /*省份*/\r\n" +
                      "                                   CITY_NAME, /*城市*/\r\n" +
                      "                                   STOCK_CYCLE /*理论库存周期*/,\r\n" +
                      "                                   UPMONTHDELIVERY, /*上月交车实绩*/\r\n" +
                      "                                   UPMONTHCONFIGDELIVERY, /*上月车型交车实绩*/\r\n" +
                      "                                   MONTHSTOCK, /*本月实时库存*/\r\n" +
                      "                                   THISCONFIGDELIVERY,/*本月交车实绩*/\r\n" +
                      "                                   DECODE(UPMONTHDELIVERY,\r\n" +
                      "                                          0,\r\n" +
                      "                                          0,\r\n" +
                      "                                          ROUND(NVL(MONTHSTOCK / UPMONTHDELIVERY, 0), 2)) AS STOCK, /*库存周期*/\r\n" +
                      "                                   DECODE(UPMONTHDELIVERY,\r\n" +
                      "                                          0,\r\n" +
                      "                                          0,\r\n" +
                      "                                          ROUND(NVL((STOCK_CYCLE -\r\n" +
                      "                                                    ROUND(NVL(MONTHSTOCK / UPMONTHDELIVERY, 0), 2)) *\r\n" +
                      "                                                    TO_NUMBER(UPMONTHCONFIGDELIVERY),\r\n" +
                      "                                                    0))) AS LIORDER /*理论订单预测数*/\r\n" +
                      "                              FROM (SELECT CC.CAR_BRAND_CN, /*品牌*/\r\n" +
                      "                                           DLR.DLR_ID,\r\n" +
                      "                                           DLR.DLR_SHORT_NAME, /*专营店*/\r\n" +
                      "                                           CC.CAR_CONFIG_CODE,\r\n" +
                      "                                           CC.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE,/*车系*/\r\n" +
                      "                                           CC.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,/*基准车系*/\r\n" +
                      "                                           CC.SMALL_CAR_TYPE_CN,/*车型中文*/\r\n" +
                      "                                           SAREA.SMALL_AREA_NAME, /*小区*/\r\n" +
                      "                                           BAREA.BIG_AREA_NAME, /*大区*/\r\n" +
                      "                                           ZONES.AREA_NAME, /*地区*/\r\n" +
                      "                                           PROVINCE.PROVINCE_NAME, /*省份*/\r\n" +
                      "                                           CITY.CITY_NAME, /*城市*/\r\n" +
                      "                                           CY.STOCK_CYCLE /*理论库存周期*/,               \r\n" +
                      "                                        ROUND((SELECT NVL(SUM(DF.DELIVERY_QTY), 0)\r\n" +
                      "                                                FROM V_VE_BU_DELIVER_FEAT_REPORT DF\r\n" +
                      "                                               WHERE 1 = 1\r\n" +
                      "                                                 AND DF.DLR_ID = DLR.DLR_ID\r\n" +
                      "                                                 AND DF.CAR_CONFIG_ID=CC.CAR_CONFIG_ID    /*增加车型配置ID devuser 20160222*/\r\n" +
                      "                                                 AND DF.CAR_BRAND_CODE = CY.CAR_BRAND_CODE\r\n" +
                      "                                                 AND TO_CHAR(DF.DELIVERY_DATE, 'YYYY-MM') >=\r\n" +
                      "                        ");
            // These calls finish the first delivery subquery, UPMONTHDELIVERY. It sums deliveries
            // for this dealer, configuration and stock-cycle brand whose YYYY-MM month lies
            // between BEGIN_MONTH and END_MONTH, then divides the sum by the number of months in
            // the range. The month comparison is done on TO_CHAR strings, which works because
            // YYYY-MM is zero-padded, so the parameters must use that same format; they are also
            // turned into dates by appending '-01'.
            sbSql.Sql("BEGIN_MONTH", "                             @BEGIN_MONTH", DbDataType.String);
            sbSql.Sql("                         AND TO_CHAR(DF.DELIVERY_DATE, 'YYYY-MM') <=\r\n                        ");
            // The closing parenthesis in this fragment ends the SUM subquery, and the slash starts
            // the division by the month count built over the next three calls.
            sbSql.Sql("END_MONTH", "                             @END_MONTH) /", DbDataType.String);
            // MONTHS_BETWEEN of the first days of END_MONTH and BEGIN_MONTH, plus 1, counts both
            // end months inclusively: equal months give 1, and a begin month two months before the
            // end gives 3, so 90 deliveries over that range average to 30.
            sbSql.Sql("END_MONTH", "                     (MONTHS_BETWEEN(TO_DATE(@END_MONTH || '-01',", DbDataType.String);
            sbSql.Sql("                                             'YYYY-MM-DD'),\r\n                        ");
            sbSql.Sql("BEGIN_MONTH", "                                     TO_DATE(@BEGIN_MONTH || '-01',", DbDataType.String);
            // UPMONTHCONFIGDELIVERY repeats the same averaged sum but matches the configuration
            // through OCC and has no brand condition, unlike UPMONTHDELIVERY. LIORDER multiplies
            // by this value, while STOCK divides by the other.
            sbSql.Sql("                                             'YYYY-MM-DD')) + 1)) AS UPMONTHDELIVERY, /*参考月交车实绩*/\r\n" +
                      "                                       ROUND((SELECT NVL(SUM(DF.DELIVERY_QTY), 0)\r\n" +
                      "                                                FROM V_VE_BU_DELIVER_FEAT_REPORT DF\r\n" +
                      "                                               WHERE 1 = 1\r\n" +
                      "                                                 AND DF.DLR_ID = DLR.DLR_ID\r\n" +
                      "                                                 AND DF.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID\r\n" +
                      "                                                 AND TO_CHAR(DF.DELIVERY_DATE, 'YYYY-MM') >=\r\n" +
                      "                        ");
            // These are the same month-range fragments as above, bound to the same parameter
            // names, so the two averages cover the same period.
            sbSql.Sql("BEGIN_MONTH", "                             @BEGIN_MONTH", DbDataType.String);
            sbSql.Sql("                         AND TO_CHAR(DF.DELIVERY_DATE, 'YYYY-MM') <=\r\n                        ");
            sbSql.Sql("END_MONTH", "                             @END_MONTH) /", DbDataType.String);
            sbSql.Sql("END_MONTH", "                     (MONTHS_BETWEEN(TO_DATE(@END_MONTH || '-01',", DbDataType.String);
            sbSql.Sql("                                             'YYYY-MM-DD'),\r\n                        ");
            sbSql.Sql("BEGIN_MONTH", "                                     TO_DATE(@BEGIN_MONTH || '-01',", DbDataType.String);
            // THISCONFIGDELIVERY sums deliveries for the configuration in the current calendar
            // month, taken from SYSDATE. MONTHSTOCK counts rows from a UNION ALL of dealer store
            // records in one set of move states and purchase-order lines with PUR_STATUS '700' in
            // another set, attributed to the parent dealer, and adds the brand-filtered
            // current-month delivery sum. The inner FROM joins stock-cycle settings to dealers,
            // enabled configurations and the area hierarchy. These inner joins drop any dealer
            // lacking a matching small area, big area, zone, province or city, and only ORG_TYPE
            // '1' or '3' dealers remain.
            sbSql.Sql("                                             'YYYY-MM-DD')) + 1)) AS UPMONTHCONFIGDELIVERY, /*参考月车型交车实绩*/\r\n" +
                      "                            ROUND((SELECT NVL(SUM(DF.DELIVERY_QTY), 0)\r\n" +
                      "                                                FROM V_VE_BU_DELIVER_FEAT_REPORT DF\r\n" +
                      "                                               WHERE 1 = 1\r\n" +
                      "                                                 AND DF.DLR_ID = DLR.DLR_ID\r\n" +
                      "                                                 AND DF.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID\r\n" +
                      "                                                 AND TO_CHAR(DF.DELIVERY_DATE, 'YYYY-MM')=TO_CHAR(SYSDATE,'YYYY-MM')))    THISCONFIGDELIVERY,/*本月交车实绩*/\r\n" +
                      "                                       (SELECT COUNT(1)\r\n" +
                      "                                          FROM (SELECT O.PARENT_DLR_ID DLR_ID,\r\n" +
                      "                                                       M.CAR_BRAND_CODE,\r\n" +
                      "                                                       M.CAR_CONFIG_ID,\r\n" +
                      "                                                       M.CAR_COLOR_ID,\r\n" +
                      "                                                       M.CAR_INCOLOR_ID,\r\n" +
                      "                                                       O.ORG_TYPE,\r\n" +
                      "                                                       A.MOVE_STATE\r\n" +
                      "                                                  FROM VE.T_MDM_DLR_CAR           M,\r\n" +
                      "                                                       VE.T_MDM_DLR_CAR_STORE     A,\r\n" +
                      "                                                       VE.V_VE_BASE_CARTYPECONFIG B,\r\n" +
                      "                                                       VE.T_MDM_ORG_DLR           O\r\n" +
                      "                                                 WHERE M.VIN = A.VIN\r\n" +
                      "                                                   AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID\r\n" +
                      "                                                   AND A.DLR_ID = O.DLR_ID\r\n" +
                      "                                                   AND A.MOVE_STATE IN\r\n" +
                      "                                                       ('PM910', 'DS012', 'SM003', 'DS063', 'DS065',\r\n" +
                      "                                                        'PR100', 'PR800', 'PR801', 'PR009')\r\n" +
                      "                                                   AND A.DLR_ID NOT IN ('HOST')\r\n" +
                      "                                                   AND M.IS_ENABLE = '1'\r\n" +
                      "                                                   AND A.IS_ENABLE = '1'\r\n" +
                      "                                                UNION ALL\r\n" +
                      "                                                SELECT O.PARENT_DLR_ID DLR_ID,\r\n" +
                      "                                                       PD.CAR_BRAND_CODE,\r\n" +
                      "                                                       PD.CAR_CONFIG_ID,\r\n" +
                      "                                                       PD.CAR_COLOR_ID,\r\n" +
                      "                                                       PD.CAR_INCOLOR_ID,\r\n" +
                      "                                                       O.ORG_TYPE,\r\n" +
                      "                                                       CS.MOVE_STATE\r\n" +
                      "                                                  FROM T_MDM_DLR_CAR_STORE CS,\r\n" +
                      "                                                       T_VE_BU_PUR_ORDER_D PD,\r\n" +
                      "                                                       T_MDM_ORG_DLR       O\r\n" +
                      "                                                 WHERE CS.VIN = PD.VIN\r\n" +
                      "                                                   AND CS.IS_ENABLE = '1'\r\n" +
                      "                                                   AND PD.IS_ENABLE = '1'\r\n" +
                      "                                                   AND PD.PUR_STATUS = '700'\r\n" +
                      "                                                   AND PD.DLR_ID = O.DLR_ID\r\n" +
                      "                                                   AND CS.MOVE_STATE IN\r\n" +
                      "                                                       ('PM700', 'PM800', 'PL040', 'PL041', 'PL042',\r\n" +
                      "                                                        'PR009', 'HS001', 'HS082')) A\r\n" +
                      "                                         WHERE A.DLR_ID = DLR.DLR_ID\r\n" +
                      "                                           AND A.CAR_CONFIG_ID=CC.CAR_CONFIG_ID    /*增加车型配置ID devuser 20160222*/\r\n" +
                      "                                           AND A.CAR_BRAND_CODE = CY.CAR_BRAND_CODE) +\r\n" +
                      "                                       (SELECT NVL(SUM(DF.DELIVERY_QTY), 0)\r\n" +
                      "                                          FROM V_VE_BU_DELIVER_FEAT_REPORT DF\r\n" +
                      "                                         WHERE 1 = 1\r\n" +
                      "                                           AND DF.DLR_ID = DLR.DLR_ID\r\n" +
                      "                                           AND DF.CAR_CONFIG_ID=CC.CAR_CONFIG_ID    /*增加车型配置ID devuser 20160222*/\r\n" +
                      "                                           AND DF.CAR_BRAND_CODE = CY.CAR_BRAND_CODE\r\n" +
                      "                                           AND TO_CHAR(DF.DELIVERY_DATE, 'YYYY-MM') =\r\n" +
                      "                                               TO_CHAR(SYSDATE, 'YYYY-MM')) AS MONTHSTOCK /*本月实时库存*/\r\n" +
                      "          FROM T_VE_DB_DLR_STOCK_CYCLE CY /*专营店理论库存周期设置*/\r\n" +
                      "         INNER JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = CY.DLR_ID /*专营店*/\r\n" +
                      "         INNER JOIN T_VE_DB_VE_ORG_CAR_CONFIG OCC ON DLR.DLR_ID = OCC.DLR_ID\r\n" +
                      "                                                 AND OCC.IS_ENABLE = '1'\r\n" +
                      "         /*INNER JOIN T_MDM_VE_CAR_CONFIG CC ON OCC.CAR_CONFIG_ID =\r\n" +
                      "                                              CC.CAR_CONFIG_ID\r\n" +
                      "                                          AND CC.IS_ENABLE = '1'*/\r\n" +
                      "         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV CC ON CC.CAR_CONFIG_ID=OCC.CAR_CONFIG_ID\r\n" +
                      "                                               AND CC.IS_ENABLE='1'\r\n" +
                      "         /*INNER JOIN T_MDM_CAR_BRAND BRAND ON BRAND.CAR_BRAND_CODE =\r\n" +
                      "                                             CY.CAR_BRAND_CODE \\*品牌*\\*/\r\n" +
                      "         INNER JOIN T_MDM_ORG_SMALL_AREA SAREA ON SAREA.SMALL_AREA_ID =\r\n" +
                      "                                                  DLR.SMALL_AREA_ID /*小区*/\r\n" +
                      "         INNER JOIN T_MDM_ORG_BIG_AREA BAREA ON BAREA.BIG_AREA_ID =\r\n" +
                      "                                                SAREA.BIG_AREA_ID /*大区*/\r\n" +
                      "         INNER JOIN T_MDM_ORG_ZONE ZONES ON ZONES.AREA_ID = BAREA.AREA_ID /*地区*/\r\n" +
                      "         INNER JOIN T_MDM_ORG_PROVINCE PROVINCE ON PROVINCE.PROVINCE_ID =\r\n" +
                      "                                                   DLR.PROVINCE_ID /*省份*/\r\n" +
                      "         INNER JOIN T_MDM_ORG_CITY CITY ON CITY.CITY_ID = DLR.CITY_ID /*城市*/\r\n" +
                      "         WHERE 1 = 1\r\n" +
                      "           AND DLR.ORG_TYPE IN ('1', '3')");

            // A dealer filter is added only when DLR_ID is present and non-empty; otherwise every
            // dealer that passes the joins is returned. The fragment built by
            // GetQueryConditionUseOr on CY.DLR_ID is appended inside the derived table, after the
            // ORG_TYPE condition.
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sbSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "CY.DLR_ID", 600));
            }

            // This follows the same pattern for CAR_CONFIG_ID_LIST, applied to CC.CAR_CONFIG_ID
            // with the same third argument as the dealer filter. An absent or empty list leaves
            // all enabled configurations in.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sbSql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "CC.CAR_CONFIG_ID", 600));
            }
            // The brand condition is written against CY, the stock-cycle table, so it narrows
            // which setting rows drive the result. It sits before the closing parenthesis, so it
            // filters the derived table rather than the outer query.
            sbSql.Sql("CAR_BRAND_CODE", " AND cy.car_brand_code = @CAR_BRAND_CODE", DbDataType.String);
            // Closes the derived table opened after FROM in the outer query and names it t, so any
            // filter has to be appended before this call.
            sbSql.Sql(" )  t");

            // dicParam supplies the values for the @ placeholders as well as the filter keys read
            // above; the second argument is passed as null.
            DataTable dt = sbSql.Query(dicParam, null);

            // The table is stored even when it has no rows, so DT_RESULT is present in every
            // dictionary this method returns.
            dicResult["DT_RESULT"] = dt;

            return dicResult;
        }

    }
}
