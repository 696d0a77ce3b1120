/*
 * Builds read-only Oracle SELECT text for two vehicle-stock reports, runs it through
 * SqlQueryParser and returns the rows in a dictionary. QueryStorageReport validates STOCK_TYPE and
 * gathers the optional filters from the request into one shared WHERE suffix. It appends that
 * suffix and a shared ORDER BY to one of nine SELECT templates, or two for type "1", then runs a
 * paged or unpaged query. QueryStorageRecord reads the monthly record table instead and feeds
 * every filter, in the same order, to a counting parser and a row parser, so it can work out its
 * own page window from ROW_NUMBER. ToQuotedInList turns comma lists into quoted IN-list bodies for
 * the first method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using VELTALIX.TEC.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// Holds no fields, so every value a call needs comes from its dictionary argument, and each
    /// query object is created inside the call that uses it.
    /// </summary>
    public class DStorageReport
    {
        /// <summary>
        /// Turns a comma-separated value into the body of an SQL IN list. It removes any single
        /// quotes in the input, splits the text on commas, trims each piece and wraps it in quotes.
        /// For example " A01, B02 " gives 'A01','B02'. Empty pieces are kept, so "A,,B" gives
        /// 'A','','B'. A null value throws NullReferenceException at Replace; the callers here only
        /// pass values they have checked are non-empty.
        /// </summary>
        private static string ToQuotedInList(string value)
        {
            List<string> quoted = new List<string>();
            foreach (string item in value.Replace("'", "").Split(','))
            {
                // Trimming happens after the split, so spaces around commas never reach the SQL,
                // while spaces inside an item are kept.
                quoted.Add("'" + item.Trim() + "'");
            }
            // With a single item no comma is added, so "X" becomes 'X'.
            return string.Join(",", quoted.ToArray());
        }
        /// <summary>
        /// 库存状态报表查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryStorageReport(IDictionary<string, string> dicParam)
        {
            // Returns one of two things. If the request carries StaticConstant.PAGE_NUM, it
            // returns whatever SqlQueryParser.QueryPage produces. Otherwise it returns a new
            // dictionary holding the DataTable under StaticConstant.DT_RESULT, with a success flag
            // and a message. strStokType selects the template, and strSqlAllWhereCondition
            // collects every optional filter. strSql stays empty unless the switch below
            // recognises the stock type, which is how an unknown type is detected.
            string strStokType = string.Empty;
            string strSql = string.Empty;
            string strSqlAllWhereCondition = string.Empty;

            #region 参数验证

            // STOCK_TYPE must be present and non-empty. A missing key and an empty string both
            // stop the call here with a plain Exception before any SQL is built. A null value
            // throws NullReferenceException from ToString instead of this message.
            if (!dicParam.ContainsKey("STOCK_TYPE") || string.IsNullOrEmpty(dicParam["STOCK_TYPE"].ToString()))
            {
                throw new Exception("请选择库存类型");
            }

            if (!dicParam.ContainsKey("STOCK_TYPE") || string.IsNullOrEmpty(dicParam["STOCK_TYPE"].ToString()))
            {
                throw new DataAccessException("库存类型为空");
            }

            // The value is used exactly as given, without trimming, so " 1" matches no case in the
            // switch and ends in the DataAccessException raised after it.
            strStokType = dicParam["STOCK_TYPE"].ToString();
            #endregion

            #region 当前库存SQL

            //在途库存
            string strCurrentStockZT = @"/*实物库存*/
                            SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                   VD.AREA_NAME, /*地区名称*/
                                   VD.BIG_AREA_NAME, /*大区名称*/
                                   VD.SMALL_AREA_NAME, /*小区名称*/
                                   VD.PROVINCE_NAME, /*省份名称*/
                                   VD.CITY_NAME, /*城市名称*/
                                   VD.DLR_SHORT_NAME, /*专营店简称*/
                                   DC.VIN, /*VIN*/
                                   DC.ENGINE_NO, /*发动机号*/
                                   VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                   VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                   VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                   VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                   VP.CAR_CONFIG_CODE, /*18位码*/
                                   D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS  CAR_COLOR, /* 车身颜色名称&编码*/
                                   E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                   TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                   TO_CHAR(A.OUT_CONFIRIM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                   TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                   F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                   (SELECT HOUSE.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                     WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                   (SELECT PLACE.CAR_PLACE_NAME
                                      FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                     WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                   (SELECT AREA.CAR_AREA_NAME
                                      FROM T_VE_DB_CAR_STOCK_AREA AREA
                                     WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                   DCS.REMARK /*备注*/
                              FROM VE.T_VE_BU_PUR_ORDER_D A
                             INNER JOIN VE.T_VE_BU_PUR_ORDER B ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                             INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = A.DLR_ID
                             INNER JOIN VE.V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = Q.PARENT_DLR_ID
                             INNER JOIN VE.T_MDM_DLR_CAR DC ON A.VIN = DC.VIN
                             INNER JOIN VE.T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                             INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON A.CAR_CONFIG_ID =
                                                                            VP.CAR_CONFIG_ID
                             INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DC.CAR_COLOR_ID
                             INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                             WHERE 1 = 1
                               AND A.PUR_STATUS = '700'
                               AND DCS.MOVE_STATE IN
                                   ('PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'PR009','HS001','HS082')";

            // The in-transit text above, strCurrentStockZT, starts from purchase-order lines with
            // PUR_STATUS '700'. It takes the dealer and configuration from the order line and
            // keeps one fixed move-state list. This in-store text starts from the dealer car and
            // its store record instead. It takes the dealer from DCS.DLR_ID, joins configuration
            // from DC.CAR_CONFIG_ID through V_VE_BASE_CARTYPECONFIG, and keeps a different
            // move-state list. Every template selects the same columns in the same order, which
            // the UNION in case "1" depends on.
            string strCurrentStock01 =
                            @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                           VD.AREA_NAME, /*地区名称*/
                                           VD.BIG_AREA_NAME, /*大区名称*/
                                           VD.SMALL_AREA_NAME, /*小区名称*/
                                           VD.PROVINCE_NAME, /*省份名称*/
                                           VD.CITY_NAME, /*城市名称*/
                                           VD.DLR_SHORT_NAME, /*专营店简称*/
                                           DC.VIN, /*VIN*/
                                           DC.ENGINE_NO, /*发动机号*/
                                           VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                           VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                           VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                           VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                           VP.CAR_CONFIG_CODE, /*18位码*/
                                           D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                                           E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                           TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                           TO_CHAR(DCS.OUT_COMFIRM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                           TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                           F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                           (SELECT HOUSE.CAR_HOUSE_NAME
                                              FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                             WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                           (SELECT PLACE.CAR_PLACE_NAME
                                              FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                             WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                           (SELECT AREA.CAR_AREA_NAME
                                              FROM T_VE_DB_CAR_STOCK_AREA AREA
                                             WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                           DCS.REMARK /*备注*/
                                      FROM T_MDM_DLR_CAR DC
                                     INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                                     INNER JOIN V_VE_BASE_CARTYPECONFIG VP ON DC.CAR_CONFIG_ID =
                                                                              VP.CAR_CONFIG_ID
                                     INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID=DC.CAR_COLOR_ID
                                     INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID=DC.CAR_INCOLOR_ID
                                     INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = DCS.DLR_ID    
                                     INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON Q.PARENT_DLR_ID = VD.DLR_ID
        
                                     WHERE 1 = 1
                                       AND DCS.MOVE_STATE IN
                                           ('PM910', 'DS012', 'SM003', 'DS063', 'DS065',
                                            'PR100', 'PR800', 'PR801', 'PR009') ";

            // Free-stock template: move state 'PM910' only, with NVL treating a null ASSIGN_STATE
            // as '0' and a null DLR_QUALITY_STATE as '0'. A car is therefore kept when it has no
            // assign state, or one equal to '0', and a quality state that is null, '0' or '1'.
            // Like the in-transit text, it reads configuration from VE.V_VE_BASE_CARTYPECONFIG_MV
            // rather than V_VE_BASE_CARTYPECONFIG.
            string strCurrentStock02 =
                            @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                       VD.AREA_NAME, /*地区名称*/
                                       VD.BIG_AREA_NAME, /*大区名称*/
                                       VD.SMALL_AREA_NAME, /*小区名称*/
                                       VD.PROVINCE_NAME, /*省份名称*/
                                       VD.CITY_NAME, /*城市名称*/
                                       VD.DLR_SHORT_NAME, /*专营店简称*/
                                       DC.VIN, /*VIN*/
                                       DC.ENGINE_NO, /*发动机号*/
                                       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_NAME || '/'|| D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                        TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                        TO_CHAR(DCS.OUT_COMFIRM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                        TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                       F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                       (SELECT HOUSE.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                         WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                       (SELECT PLACE.CAR_PLACE_NAME
                                          FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                         WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                       (SELECT AREA.CAR_AREA_NAME
                                          FROM T_VE_DB_CAR_STOCK_AREA AREA
                                         WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                       DCS.REMARK /*备注*/
                                  FROM T_MDM_DLR_CAR DC
                                 INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                                 INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON DC.CAR_CONFIG_ID =
                                                                               VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID=DC.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID =DC.CAR_INCOLOR_ID
                                 INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = DCS.DLR_ID                                                                                         
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON Q.PARENT_DLR_ID = VD.DLR_ID
                                  LEFT JOIN T_VE_DB_CAR_STOCK_PLACE PLACE ON PLACE.CAR_STOCK_PLACE_ID =
                                                                             DCS.CAR_STOCK_PLACE_ID
                                  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HOUSE ON HOUSE.CAR_STOCK_HOUSE_ID =
                                                                             DCS.CAR_STOCK_HOUSE_ID
                                  LEFT JOIN T_VE_DB_CAR_STOCK_AREA AREA ON AREA.CAR_STOCK_AREA_ID =
                                                                           DCS.CAR_STOCK_AREA_ID
                                 WHERE 1 = 1
                                   AND DCS.MOVE_STATE IN ('PM910')
                                   AND NVL(DCS.ASSIGN_STATE, '0') = '0' 
                                   AND NVL(DCS.DLR_QUALITY_STATE, '0') IN ('0', '1') ";

            // Pending-inspection template: joins the purchase order through DCS.VIN, keeps only
            // order lines with PUR_STATUS '700', and requires HOST_QUALITY_STATE 'B'. The dealer
            // comes from the order line (A.DLR_ID), while configuration, colours and VIN come from
            // the dealer car. Because of the inner join, a car with no matching order line is left
            // out.
            string strCurrentStock03 =
                            @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                        VD.AREA_NAME, /*地区名称*/
                                        VD.BIG_AREA_NAME, /*大区名称*/
                                        VD.SMALL_AREA_NAME, /*小区名称*/
                                        VD.PROVINCE_NAME, /*省份名称*/
                                        VD.CITY_NAME, /*城市名称*/
                                        VD.DLR_SHORT_NAME, /*专营店简称*/
                                        DC.VIN, /*VIN*/
                                        DC.ENGINE_NO, /*发动机号*/
                                        VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                        VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                        VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                        VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                        VP.CAR_CONFIG_CODE, /*18位码*/
                                        D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                                        E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                        TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                        TO_CHAR(DCS.OUT_COMFIRM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                        TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                        F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                        (SELECT HOUSE.CAR_HOUSE_NAME
                                            FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                            WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                        (SELECT PLACE.CAR_PLACE_NAME
                                            FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                            WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                        (SELECT AREA.CAR_AREA_NAME
                                            FROM T_VE_DB_CAR_STOCK_AREA AREA
                                            WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                        DCS.REMARK /*备注*/
                                    FROM T_MDM_DLR_CAR DC
                                    INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                                    INNER JOIN VE.T_VE_BU_PUR_ORDER_D A ON DCS.VIN = A.VIN
                                    INNER JOIN VE.T_VE_BU_PUR_ORDER B ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                    INNER JOIN V_VE_BASE_CARTYPECONFIG VP ON DC.CAR_CONFIG_ID =
                                                                            VP.CAR_CONFIG_ID
                                    INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DC.CAR_COLOR_ID
                                    INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                                    INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = A.DLR_ID
                                    INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON Q.PARENT_DLR_ID = VD.DLR_ID
                                    WHERE 1 = 1
                                    AND A.PUR_STATUS = '700'
                                    AND DCS.HOST_QUALITY_STATE ='B' 
                                    AND DCS.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800',
                                        'HS082', 'HS001', 'PR009','HS001','HS082') ";

            // Dealer-locked template: the only extra condition is DLR_LIMIT_STATE '1', with no
            // move-state test, so a locked car qualifies in any move state. In CAR_PLACE_NAME,
            // Oracle treats a NULL from a missing house, place or area lookup as an empty string.
            // A car with house H1, no place and area A1 therefore shows "H1..A1" rather than NULL.
            string strCurrentStock04 =
                            @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                       VD.AREA_NAME, /*地区名称*/
                                       VD.BIG_AREA_NAME, /*大区名称*/
                                       VD.SMALL_AREA_NAME, /*小区名称*/
                                       VD.PROVINCE_NAME, /*省份名称*/
                                       VD.CITY_NAME, /*城市名称*/
                                       VD.DLR_SHORT_NAME, /*专营店简称*/
                                       DC.VIN, /*VIN*/
                                       DC.ENGINE_NO, /*发动机号*/
                                       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                        TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                        TO_CHAR(DCS.OUT_COMFIRM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                       TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                       F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                       (SELECT HOUSE.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                         WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                       (SELECT PLACE.CAR_PLACE_NAME
                                          FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                         WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                       (SELECT AREA.CAR_AREA_NAME
                                          FROM T_VE_DB_CAR_STOCK_AREA AREA
                                         WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                       DCS.REMARK /*备注*/
                                  FROM T_MDM_DLR_CAR DC
                                 INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                                 INNER JOIN V_VE_BASE_CARTYPECONFIG VP ON DC.CAR_CONFIG_ID =
                                                                          VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DC.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                                 INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = DCS.DLR_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON Q.PARENT_DLR_ID = VD.DLR_ID

                                 WHERE 1 = 1
                                   AND DCS.DLR_LIMIT_STATE = '1' ";

            // Invoiced-but-not-collected template: a plain dealer-car query limited to move states
            // 'PR100' and 'PR102', with the dealer taken from the store record.
            string strCurrentStock05 =
                            @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                       VD.AREA_NAME, /*地区名称*/
                                       VD.BIG_AREA_NAME, /*大区名称*/
                                       VD.SMALL_AREA_NAME, /*小区名称*/
                                       VD.PROVINCE_NAME, /*省份名称*/
                                       VD.CITY_NAME, /*城市名称*/
                                       VD.DLR_SHORT_NAME, /*专营店简称*/
                                       DC.VIN, /*VIN*/
                                       DC.ENGINE_NO, /*发动机号*/
                                       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                        TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                        TO_CHAR(DCS.OUT_COMFIRM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                        TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                       F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                       (SELECT HOUSE.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                         WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                       (SELECT PLACE.CAR_PLACE_NAME
                                          FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                         WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                       (SELECT AREA.CAR_AREA_NAME
                                          FROM T_VE_DB_CAR_STOCK_AREA AREA
                                         WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                       DCS.REMARK /*备注*/
                                  FROM T_MDM_DLR_CAR DC
                                 INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                                 INNER JOIN V_VE_BASE_CARTYPECONFIG VP ON DC.CAR_CONFIG_ID =
                                                                          VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DC.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                                 INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = DCS.DLR_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON Q.PARENT_DLR_ID = VD.DLR_ID
                                 WHERE 1 = 1                                   
                                   AND DCS.MOVE_STATE IN('PR100','PR102') ";

            // Returned-car template: the same joins and order-status test as the
            // pending-inspection text, except that HOST_QUALITY_STATE must be 'C' and the dealer
            // comes from DCS.DLR_ID rather than from the order line. The two types can therefore
            // place the same kind of car under different dealers.
            string strCurrentStock06 =
                            @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                       VD.AREA_NAME, /*地区名称*/
                                       VD.BIG_AREA_NAME, /*大区名称*/
                                       VD.SMALL_AREA_NAME, /*小区名称*/
                                       VD.PROVINCE_NAME, /*省份名称*/
                                       VD.CITY_NAME, /*城市名称*/
                                       VD.DLR_SHORT_NAME, /*专营店简称*/
                                       DC.VIN, /*VIN*/
                                       DC.ENGINE_NO, /*发动机号*/
                                       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                        TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                        TO_CHAR(DCS.OUT_COMFIRM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                        TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                       F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                       (SELECT HOUSE.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                         WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                       (SELECT PLACE.CAR_PLACE_NAME
                                          FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                         WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                       (SELECT AREA.CAR_AREA_NAME
                                          FROM T_VE_DB_CAR_STOCK_AREA AREA
                                         WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                       DCS.REMARK /*备注*/
                                  FROM T_MDM_DLR_CAR DC
                                 INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                                 INNER JOIN VE.T_VE_BU_PUR_ORDER_D A ON DCS.VIN = A.VIN
                                 INNER JOIN VE.T_VE_BU_PUR_ORDER B ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                 INNER JOIN V_VE_BASE_CARTYPECONFIG VP ON DC.CAR_CONFIG_ID =
                                                                          VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DC.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                                 INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = DCS.DLR_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON Q.PARENT_DLR_ID = VD.DLR_ID
                                 WHERE 1 = 1
                                   AND A.PUR_STATUS = '700'
                                    AND DCS.HOST_QUALITY_STATE ='C' 
                                    AND DCS.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800',
                                        'HS082', 'HS001', 'PR009','HS001','HS082') ";

            // Frozen-stock template: a plain dealer-car query for move state 'HS020' only. As in
            // every template, the dates come back as text in 'YYYY-MM-DD HH24:MI:SS' form rather
            // than as date values.
            string strCurrentStock07 =
                              @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                       VD.AREA_NAME, /*地区名称*/
                                       VD.BIG_AREA_NAME, /*大区名称*/
                                       VD.SMALL_AREA_NAME, /*小区名称*/
                                       VD.PROVINCE_NAME, /*省份名称*/
                                       VD.CITY_NAME, /*城市名称*/
                                       VD.DLR_SHORT_NAME, /*专营店简称*/
                                       DC.VIN, /*VIN*/
                                       DC.ENGINE_NO, /*发动机号*/
                                       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                        TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                        TO_CHAR(DCS.OUT_COMFIRM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                        TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                       F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                       (SELECT HOUSE.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                         WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                       (SELECT PLACE.CAR_PLACE_NAME
                                          FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                         WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                       (SELECT AREA.CAR_AREA_NAME
                                          FROM T_VE_DB_CAR_STOCK_AREA AREA
                                         WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                       DCS.REMARK /*备注*/
                                  FROM T_MDM_DLR_CAR DC
                                 INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                                 INNER JOIN V_VE_BASE_CARTYPECONFIG VP ON DC.CAR_CONFIG_ID =
                                                                          VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DC.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                                 INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = DCS.DLR_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON Q.PARENT_DLR_ID = VD.DLR_ID
                                 WHERE 1 = 1
                                   AND DCS.MOVE_STATE = 'HS020'";

            // Has the same joins, order-status test and move-state list as strCurrentStockZT. Type
            // "8" therefore returns the rows that form the in-transit half of type "1" under the
            // same filters.
            string strCurrentStock08 =
                            @"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                   VD.AREA_NAME, /*地区名称*/
                                   VD.BIG_AREA_NAME, /*大区名称*/
                                   VD.SMALL_AREA_NAME, /*小区名称*/
                                   VD.PROVINCE_NAME, /*省份名称*/
                                   VD.CITY_NAME, /*城市名称*/
                                   VD.DLR_SHORT_NAME, /*专营店简称*/
                                   DC.VIN, /*VIN*/
                                   DC.ENGINE_NO, /*发动机号*/
                                   VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                   VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                   VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                   VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                   VP.CAR_CONFIG_CODE, /*18位码*/
                                   D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS  CAR_COLOR, /* 车身颜色名称&编码*/
                                   E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                                   TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                                   TO_CHAR(A.OUT_CONFIRIM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                   TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                                   F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                                   (SELECT HOUSE.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                     WHERE HOUSE.CAR_STOCK_HOUSE_ID = DCS.CAR_STOCK_HOUSE_ID) || '.' ||
                                   (SELECT PLACE.CAR_PLACE_NAME
                                      FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                     WHERE PLACE.CAR_STOCK_PLACE_ID = DCS.CAR_STOCK_PLACE_ID) || '.' ||
                                   (SELECT AREA.CAR_AREA_NAME
                                      FROM T_VE_DB_CAR_STOCK_AREA AREA
                                     WHERE AREA.CAR_STOCK_AREA_ID = DCS.CAR_STOCK_AREA_ID) AS CAR_PLACE_NAME,
                                   DCS.REMARK /*备注*/
                              FROM VE.T_VE_BU_PUR_ORDER_D A
                             INNER JOIN VE.T_VE_BU_PUR_ORDER B ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                             INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = A.DLR_ID
                             INNER JOIN VE.V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = Q.PARENT_DLR_ID
                             INNER JOIN VE.T_MDM_DLR_CAR DC ON A.VIN = DC.VIN
                             INNER JOIN VE.T_MDM_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN
                             INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON A.CAR_CONFIG_ID =
                                                                            VP.CAR_CONFIG_ID
                             INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DC.CAR_COLOR_ID
                             INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                             WHERE 1 = 1
                               AND A.PUR_STATUS = '700'
                               AND DCS.MOVE_STATE IN ('PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'PR009','HS001','HS082') ";

            #endregion
            #region 拼接当前库存查询条件

            // Each fragment begins with AND and uses only the aliases DC, DCS, VP and VD, which
            // all nine templates define after their WHERE 1 = 1. This is what lets one suffix
            // follow any template; a new filter has to keep to those aliases. For example,
            // CAR_BRAND_CODE_LIST "B1, B2" adds AND DC.CAR_BRAND_CODE IN ('B1','B2').
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"].ToString() != string.Empty)
            {
                strSqlAllWhereCondition = strSqlAllWhereCondition + "  AND DC.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ")/*品牌编码*/";
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"].ToString() != string.Empty)
            {
                strSqlAllWhereCondition = strSqlAllWhereCondition + "  AND DC.CAR_CONFIG_ID IN (" + ToQuotedInList(dicParam["CAR_CONFIG_ID_LIST"].ToString()) + ")/*车型配置ID*/";
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"].ToString() != string.Empty)
            {
                strSqlAllWhereCondition = strSqlAllWhereCondition + "  AND DC.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) + ")/*车身颜色ID*/";
            }

            // The four list filters are independent, so supplying several of them narrows the
            // result with AND. A key holding an empty string is skipped just like a missing key.
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"].ToString() != string.Empty)
            {
                strSqlAllWhereCondition = strSqlAllWhereCondition + "  AND DC.CAR_INCOLOR_ID IN (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID_LIST"].ToString()) + ")/*内饰颜色ID*/";
            }

            //是否包含未供应
            if (dicParam.ContainsKey("NOT_SUPPLY") && !dicParam["NOT_SUPPLY"].Equals("1"))
            {
                // Added only when NOT_SUPPLY is present and not equal to "1". With the key absent,
                // or set to "1", rows of every supply status remain; a value of "0" limits rows to
                // supply status 'SP' or 'TP'.
                strSqlAllWhereCondition += @"  AND VP.SUPPLY_STATUS IN ('SP', 'TP')/*供应状态*/";
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // 17 is the length of a standard VIN. The helper's returned fragment is appended
                // as it is, so it has to bring its own leading connector for the SQL to stay
                // valid.
                strSqlAllWhereCondition += StringHelper.SplitJointWhereStr("DCS.VIN", dicParam["VIN"], 17);
            }
            //大屏幕特殊处理
            if (dicParam.ContainsKey("DLR_ID_LIST")
                && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
            {
                // An explicit dealer list limits VD.DLR_ID directly and skips the user-permission
                // lookup in the else branch. The same helper and the same 600 argument are used on
                // both paths.
                strSqlAllWhereCondition += StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " VD.DLR_ID", 600);
            }
            else
            {
                //取得经销商权限处理
                Dictionary<string, string> dicParamCom = new Dictionary<string, string>();
                // Without DLR_ID_LIST, the request must contain both USER_ID and
                // CAR_BRAND_CODE_LIST, because both are read by indexer with no ContainsKey check.
                // The brand list is passed on under the key CAR_BRAND_CODE.
                dicParamCom["USER_ID"] = dicParam["USER_ID"];
                dicParamCom["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE_LIST"];
                DCommonRule dicommon = new DCommonRule();
                // The dealer string returned for this user is turned into the VD.DLR_ID
                // restriction. The report is therefore limited to whatever dealers this lookup
                // yields for the user and brands.
                string dealerList = dicommon.QueryUserDealer(dicParamCom);
                strSqlAllWhereCondition += StringHelper.GetQueryConditionUseOr(dealerList, " VD.DLR_ID", 600);
            }
            // Sorts by the organisation order numbers from zone down to dealer, then by brand,
            // series and configuration order. Region order comes before vehicle order. These
            // columns are not in the select list, which works because the ORDER BY is attached to
            // the same query block that joins VD and VP.
            string strMainOrderBy = @" ORDER BY VD.ZONE_ORDER_NO,
                                        VD.BIG_AREA_ORDER_NO,
                                        VD.SMALL_AREA_ORDER_NO,
                                        VD.PROVINCE_ORDER_NO,
                                        VD.CITY_ORDER_NO,
                                        VD.DLR_ORDER_NO,
                                        VP.CAR_BRAND_CODE,
                                        VP.SERIES_ORDER_NO,
                                        VP.CAR_CONFIG_ORDER_NO";
            #endregion

            #region 按当前库存类型查询

            // Case "1" places the in-transit and in-store templates, each with the shared filters
            // and its own ORDER BY, inside parenthesised subqueries joined by UNION. UNION also
            // drops rows that are equal in every column. A car in a move state that both lists
            // contain, such as 'PR009', can match both halves and appears once only if every
            // selected column agrees.
            switch (strStokType)
            {
                //实物库存
                case "1":
                    //实物库存=(在途车库存+在库车库存)
                    strSql = "SELECT * FROM (" + strCurrentStockZT + strSqlAllWhereCondition + strMainOrderBy + ")";

                    //在库车库存
                    strSql += " UNION  SELECT * FROM (" + strCurrentStock01 + strSqlAllWhereCondition + strMainOrderBy + ")";
                   
                    break;
                //自由车库存
                case "2":
                    // The single-template cases append the filters and ORDER BY directly, with no
                    // SELECT * wrapper.
                    strSql = strCurrentStock02 + strSqlAllWhereCondition + strMainOrderBy;
                    break;
                //待检车库存
                case "3":
                    strSql = strCurrentStock03 + strSqlAllWhereCondition + strMainOrderBy;
                    break;
                //专营店锁定库存
                case "4":
                    strSql = strCurrentStock04 + strSqlAllWhereCondition + strMainOrderBy;
                    break;
                //已开票未提车库存
                case "5":
                    strSql = strCurrentStock05 + strSqlAllWhereCondition + strMainOrderBy;
                    break;
                //回退车库存
                case "6":
                    strSql = strCurrentStock06 + strSqlAllWhereCondition + strMainOrderBy;
                    break;
                //冻结车库存
                case "7":
                    strSql = strCurrentStock07 + strSqlAllWhereCondition + strMainOrderBy;
                    break;
                //在途库存类型
                case "8":
                    // Type "8" uses the same text as the in-transit half of type "1", but without
                    // the outer wrapper or a UNION.
                    strSql = strCurrentStock08 + strSqlAllWhereCondition + strMainOrderBy;
                    break;
            }

            // An empty strSql means the stock type matched none of "1" to "8". The call then stops
            // with DataAccessException before any database work.
            if (string.IsNullOrEmpty(strSql))
            {
                throw new DataAccessException("库存类型的值有错误！");
            }
            #endregion

            //执行查询
            SqlQueryParser query = new SqlQueryParser();
            // The finished text is handed over in one Sql call, and the request dictionary itself
            // is passed to the query method below.
            query.Sql(strSql);
            // Paging is chosen by the presence of PAGE_NUM alone. On this path the dictionary from
            // QueryPage is returned unchanged, so the DT_RESULT, flag and message entries set in
            // the else branch are not added here.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NUM))
            {
                return query.QueryPage(dicParam, null);
            }
            else
            {
                // The unpaged result always has the same three keys. An exception from Query
                // propagates out before any of them are set.
                IDictionary<string, object> dicExecuteResult = new Dictionary<string, object>();
                dicExecuteResult[StaticConstant.DT_RESULT] = query.Query(dicParam, null);
                // The flag "1" and the success message are set only after Query has returned.
                // Since they do not depend on the row count, an empty table still reports success.
                dicExecuteResult[MessageType.消息返回标记] = "1";
                dicExecuteResult[MessageType.用户提醒信息] = "查询成功！";
                return dicExecuteResult;
            }
        }

        /// <summary>
        /// 经销商库存月报表查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryStorageRecord(IDictionary<string, string> dicParam)
        {
            // Reads the monthly record table using two parsers: spCount for the total row count
            // and sp for the rows. Every filter fragment is appended to both in the same order, so
            // the count matches the filtered rows. spCount joins only A, Q and C, so any filter
            // added here may use only those aliases, not B, D or E, which exist only in sp.
            SqlQueryParser spCount = new SqlQueryParser();
            spCount.Sql(@"SELECT COUNT(0) NUM FROM T_VE_MONTHLY_DLR_STORAGE A
              INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = A.DLR_ID
              LEFT JOIN VE.V_CYVATRA_DLR_ORG_VE C
                ON C.DLR_ID = Q.PARENT_DLR_ID
             WHERE 1=1");

            SqlQueryParser sp = new SqlQueryParser();
            // sp is opened with an outer SELECT whose parenthesis is closed at the end of the
            // method, either with a ROWNO range or with a bare ") T ". Successive Sql calls are
            // relied on to append in order, so all filters must be added before that closing call.
            sp.Sql(@"SELECT T.* FROM(");
            // ROWNO numbers the filtered rows from 1 upward, and the page window at the end
            // selects on it.
            sp.Sql(@"
            SELECT ROW_NUMBER() OVER(ORDER BY 1/*A.RECORD_TIME DESC*/) ROWNO,
                   A.CAR_BRAND_CODE,
                   B.CAR_BRAND_CN,
                   C.AREA_NAME,
                   C.BIG_AREA_NAME,
                   C.SMALL_AREA_NAME,
                   C.PROVINCE_NAME,
                   C.CITY_NAME,
                   C.DLR_SHORT_NAME,
                   A.VIN,
                   A.ENGINE_NO,
                   B.CAR_SERIES_CNCODE,
                   B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                   B.SMALL_CAR_TYPE_CODE, /*车型*/
                   B.SMALL_CAR_TYPE_CN, /*车型名称*/
                   B.CAR_CONFIG_CODE, /*18位码*/
                   D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR, /* 车身颜色名称&编码*/
                   E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR, /*内饰色名称&编码*/
                   A.RECORD_TIME,
                   TO_CHAR(A.PV_INSTORE_DATE,'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                   TO_CHAR(A.OUT_CONFIRIM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                   TO_CHAR(A.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/* DLR入库时间*/
                   F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') STATUSNAME, /* 流转状态*/
                   A.CAR_PLACE_NAME,
                   A.REMARK
              FROM VE.T_VE_MONTHLY_DLR_STORAGE A
              LEFT JOIN VE.V_VE_BASE_CARTYPECONFIG_MV B
                ON B.CAR_CONFIG_ID = A.CAR_CONFIG_ID
              INNER JOIN MDM.T_MDM_ORG_DLR Q ON Q.DLR_ID = A.DLR_ID
              LEFT JOIN VE.V_CYVATRA_DLR_ORG_VE C
                ON C.DLR_ID = Q.PARENT_DLR_ID
              LEFT JOIN MDM.T_MDM_CAR_COLOR D
                ON D.CAR_COLOR_ID = A.CAR_COLOR_ID
              LEFT JOIN T_MDM_CAR_INCOLOR E
                ON E.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
             WHERE 1 = 1");
            // One string is reused for every fragment. This works because each fragment is
            // appended to both parsers immediately after it is built.
            string strSqlConditon = "";
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Quotes are removed and each comma is replaced by ',' inside one pair of quotes.
                // For example, "B1,B2" becomes AND A.CAR_BRAND_CODE in ('B1','B2'). Unlike
                // ToQuotedInList, nothing is trimmed, so "B1, B2" compares against ' B2' with its
                // leading space.
                strSqlConditon = string.Format(" AND A.CAR_BRAND_CODE in ('{0}')", dicParam["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','"));
                sp.Sql(strSqlConditon);
                spCount.Sql(strSqlConditon);
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The dealer filter applies to C.DLR_ID, the organisation row reached through the
                // dealer's parent, not to A.DLR_ID itself. Unlike the VIN filter in the report
                // method, the helper is called here without a length argument.
                strSqlConditon = StringHelper.SplitJointWhereStr("C.DLR_ID", dicParam["DLR_ID"]);
                sp.Sql(strSqlConditon);
                spCount.Sql(strSqlConditon);
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                strSqlConditon = StringHelper.SplitJointWhereStr("A.CAR_CONFIG_ID", dicParam["CAR_CONFIG_ID"]);
                sp.Sql(strSqlConditon);
                spCount.Sql(strSqlConditon);
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                strSqlConditon = StringHelper.SplitJointWhereStr("A.CAR_COLOR_ID", dicParam["CAR_COLOR_ID"]);
                sp.Sql(strSqlConditon);
                spCount.Sql(strSqlConditon);
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                strSqlConditon = StringHelper.SplitJointWhereStr("A.CAR_INCOLOR_ID", dicParam["CAR_INCOLOR_ID"]);
                sp.Sql(strSqlConditon);
                spCount.Sql(strSqlConditon);
            }
            if (dicParam.ContainsKey("RECORD_TIME") && !string.IsNullOrEmpty(dicParam["RECORD_TIME"]))
            {
                // RECORD_TIME is parsed by Convert.ToDateTime and rewritten as eight digits (year,
                // month, day), then compared with A.RECORD_TIME as a quoted string. Only records
                // stored in that same form match. A value that cannot be parsed throws
                // FormatException before any query runs.
                strSqlConditon = "AND A.RECORD_TIME = '" + Convert.ToDateTime(dicParam["RECORD_TIME"]).ToString("yyyyMMdd") + "'";
                sp.Sql(strSqlConditon);
                spCount.Sql(strSqlConditon);
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // This is a substring match on the trimmed VIN, with embedded quotes doubled. For
                // example, input " AB'C " becomes LIKE '%AB''C%'.
                strSqlConditon = "AND A.VIN LIKE '%" + dicParam["VIN"].ToString().Trim().Replace("'", "''") + "%'";
                sp.Sql(strSqlConditon);
                spCount.Sql(strSqlConditon);
            }
            string temp = "";
            // STOCK_TYPE is optional here, unlike in QueryStorageReport. When the key is missing,
            // temp stays empty and the default case adds no move-state condition.
            if (dicParam.ContainsKey("STOCK_TYPE"))
            {
                temp = dicParam["STOCK_TYPE"];
            }
            // Each stock type maps to a fixed move-state condition on the record table. Type "1"
            // lists every state from both halves of the live report's type "1", and type "8" uses
            // exactly the in-transit list. Types "2" to "7" test a single code each, and any other
            // value, including an unknown one, leaves the filter empty.
            switch (temp)
            {
                case "1":
                    //实物库存
                    strSqlConditon = @" AND A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063',
                    'DS065', 'PR100', 'PR800', 'PR801','PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'PR009','HS001','HS082')";
                    break;
                case "2":
                    //自由车库存
                    strSqlConditon = " AND A.MOVE_STATE IN ('FREE')";
                    break;
                case "3":
                    //待检车库存
                    strSqlConditon = " AND A.MOVE_STATE ='HS002'";
                    break;
                case "4":
                    //专营店锁定库存
                    strSqlConditon = " AND A.MOVE_STATE ='HS017'";
                    break;
                case "5":
                    //已开票未提车库存
                    strSqlConditon = " AND A.MOVE_STATE IN ('RETURN')";
                    break;
                case "6":
                    //回退车库存
                    strSqlConditon = " AND A.MOVE_STATE ='HS019'";
                    break;
                case "7":
                    //冻结车库存
                    strSqlConditon = " AND A.MOVE_STATE ='HS020'";
                    break;
                case "8":
                    //在途车库存
                    strSqlConditon = " AND A.MOVE_STATE IN ('PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'PR009','HS001','HS082')";
                    break;
                default:
                    strSqlConditon = "";
                    break;
            }
            // For the default case the appended string is empty, so both parsers are left
            // unchanged.
            sp.Sql(strSqlConditon);
            spCount.Sql(strSqlConditon);

            Dictionary<string, object> result = new Dictionary<string, object>();
            // Paging happens only when both PAGE_NO and PAGE_NUM are present; with either one
            // missing, every matching row is returned. Both values must convert to Int32, or
            // Convert.ToInt32 throws.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NO) && dicParam.ContainsKey(StaticConstant.PAGE_NUM))
            {
                int pageno = Convert.ToInt32(dicParam[StaticConstant.PAGE_NO]);
                int pagenum = Convert.ToInt32(dicParam[StaticConstant.PAGE_NUM]);
                int count = 0;
                int totalPage = 0;
                // The ROWNO window is inclusive. Page 3 with 20 rows per page gives pageInit 41
                // and pageEnd 60.
                int pageInit = (pageno - 1) * pagenum + 1;
                int pageEnd = pageno * pagenum;
                // The count query runs before the row query, using the same filters and the same
                // request dictionary.
                DataTable num = spCount.Query(dicParam, null);
                if (num != null && num.Rows.Count > 0)
                {
                    // totalPage is count divided by pagenum, rounded up. 45 rows at 20 per page
                    // gives 2 with remainder 5, so 3 pages; 40 rows gives exactly 2. If the count
                    // query returns no row, both count and totalPage stay 0. A page size of 0
                    // makes the modulo throw DivideByZeroException.
                    count = Convert.ToInt32(num.Rows[0]["NUM"]);
                    //总页数
                    totalPage = (count % pagenum == 0) ? (count / pagenum) : (count / pagenum) + 1;
                }
                // PAGE_NO and PAGE_NUM are copied back as the original request strings, while
                // TOTAL_PAGE and TOTAL_COUNT are ints and FLAG is the int 1. None of these keys
                // are set on the unpaged path.
                result[StaticConstant.TOTAL_PAGE] = totalPage;
                result[StaticConstant.PAGE_NO] = dicParam[StaticConstant.PAGE_NO];
                result[StaticConstant.PAGE_NUM] = dicParam[StaticConstant.PAGE_NUM];
                result[StaticConstant.TOTAL_COUNT] = count;
                result["FLAG"] = 1;
                // Closes the outer query with the inclusive ROWNO range. A page number beyond the
                // last page yields an empty table, but the totals computed above are still
                // reported.
                sp.Sql(string.Format(") T WHERE T.ROWNO BETWEEN {0} AND {1}", pageInit, pageEnd));
            }
            else
            {
                // Without paging, the outer query is closed with no row limit, so all filtered
                // rows are returned.
                sp.Sql(") T ");
            }
            // The row query runs last, after the closing parenthesis has been added. Its table is
            // the only thing placed in the result on the unpaged path, and no message keys are set
            // by this method.
            DataTable dtTypeThree = sp.Query(dicParam, null);
            result[StaticConstant.DT_RESULT] = dtTypeThree;
            return result;
        }
    }
}
