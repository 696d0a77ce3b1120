/*
 * Runs the inbound stock flow report as one query over in-store order detail rows of a single
 * instock type. These rows are joined to vehicle, config and colour, sale order, delivery,
 * purchase, dealer area and customer records. Caller filters and the user's area rights are
 * appended after the fixed WHERE and before ORDER BY. IS_PAGE then picks a paged query or a full
 * query wrapped in a success result. ToQuotedInList turns comma-separated brand codes into a
 * quoted IN list for both brand filters.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// 入库单流向报表
    /// </summary>
    public class DStroageInFlow
    {

        /// <summary>
        /// 查询入库单流向
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryStroageInFlow(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQry = new SqlQueryParser();
            // The inner joins keep only VINs found in dealer car stock and dealer car with a
            // matching config, colour and interior colour row. The left joins keep the row when
            // there is no sale, delivery or purchase, leaving those columns null. S takes a type
            // '33' delivery row, or a type '0' row only when no '33' row exists for the same order
            // and VIN. W takes the type '1' purchase row only if no purchase row of any type for
            // that VIN is later. Area columns F hang off W's dealer.
            sqlQry.Sql(@"SELECT F.AREA_NAME,
                                F.BIG_AREA_NAME,
                                F.SMALL_AREA_NAME,
                                F.PROVINCE_NAME,
                                F.CITY_NAME,
                                C.CAR_BRAND_CN,
                                F.DLR_SHORT_NAME AS ORG_NAME,
                                B.VIN,
                                C.CAR_SERIES_CNCODE AS CAR_SERIES_CODE,
                                C.BASE_SERIES_CODE,
                                C.SMALL_CAR_TYPE_CODE,
                                C.CAR_CONFIG_CODE,
                                C.CAR_COLOR_NAME || '/' || C.CAR_COLOR_CODE AS CAR_COLOR_CODE,
                                G.CUST_NAME,
                                G.PHONE,
                                GA.ADDR_PROVINCE || GA.ADDR_CITY || GA.ADDR_STREET AS ADDR,
                                TO_CHAR(B.IN_STOCK_DATE,'YYYY-MM-DD HH24:MI:SS') AS IN_STOCK_DATE,
                                TO_CHAR(W.PUR_DATE,'YYYY-MM-DD HH24:MI:SS') AS OUT_DATE,
                                SS.DLR_SHORT_NAME AS DELIVERY_DLR_NAME,
                                TO_CHAR(S.DELIVERY_DATE, 'YYYY-MM-DD') AS DELIVERY_DATE
                            FROM T_VE_BU_IN_STORE_ORDER A
                            INNER JOIN T_VE_BU_IN_STORE_ORDER_D B ON A.IN_STORE_ID = B.IN_STORE_ID
                            INNER JOIN T_MDM_DLR_CAR_STORE D ON B.VIN = D.VIN
                            INNER JOIN T_MDM_DLR_CAR E ON D.VIN = E.VIN
                            INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR C ON C.CAR_CONFIG_ID =
                                                                        E.CAR_CONFIG_ID
                                                                    AND C.CAR_COLOR_ID =
                                                                        E.CAR_COLOR_ID
                                                                    AND C.CAR_INCOLOR_ID =
                                                                        E.CAR_INCOLOR_ID
                            LEFT JOIN T_VE_BU_SALE_ORDER_D AA ON AA.VIN = B.VIN
                                                            AND AA.SALE_ORDER_STATE IN ('04', '05')
                                                            AND NVL(AA.ABNORMAL_TYPE, '0') = '0'
                                                            AND NVL(AA.ABNORMAL_STATE, '0') = '0'
                            LEFT JOIN T_VE_BU_SALE_ORDER BB ON AA.SALE_ORDER_ID = BB.SALE_ORDER_ID
                                                            AND BB.SALE_TYPE_ID IN
                                                                ('1', '2', '5', '6')
                            LEFT JOIN T_VE_BU_DELIVER_FEAT_REPORT S ON AA.VIN = S.VIN
                                                                    AND BB.SALE_ORDER_CODE =
                                                                        S.ORDER_CODE
                                                                    AND (S.DEL_TYPE = '33' OR
                                                                        (S.DEL_TYPE = '0' AND
                                                                        NOT EXISTS
                                                                        (SELECT 1
                                                                            FROM T_VE_BU_DELIVER_FEAT_REPORT RE
                                                                            WHERE RE.ORDER_CODE =
                                                                                S.ORDER_CODE
                                                                            AND RE.VIN = S.VIN
                                                                            AND RE.DEL_TYPE = '33')))
                            LEFT JOIN T_MDM_ORG_DLR SS ON S.DLR_ID = SS.DLR_ID
                            LEFT JOIN T_VE_BU_PUR_FEAT_REPORT W ON B.VIN = W.VIN
                                                                AND W.PUR_TYPE = '1'
                                                                AND NOT EXISTS
                            (SELECT 1
                                                                    FROM T_VE_BU_PUR_FEAT_REPORT WW
                                                                    WHERE WW.VIN = W.VIN
                                                                        AND WW.PUR_DATE > W.PUR_DATE)
                            LEFT JOIN V_CYVATRA_DLR_ORG_VE F ON W.DLR_ID = F.DLR_ID
                            LEFT JOIN T_MDM_DLR_CUST_INFO G ON G.DLR_CUST_NO = AA.CAR_CUST_ID
                            LEFT JOIN T_MDM_DLR_CUST_ADDR GA ON G.DLR_CUST_NO = GA.DLR_CUST_NO
                            WHERE B.INSTOCK_TYPE = 'H1'   ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString().Trim()))
            {
                // The value goes through ToQuotedInList, so "A, B" becomes IN ('A','B').
                sqlQry.Sql(@"           AND B.CAR_BRAND_CODE in (" + ToQuotedInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // Rows pass when the stock record's AREA_ID, with null treated as '1', is one of
                // the user's zone areas. When brands are given, those zone settings are also
                // limited to the same brand list.
                sqlQry.Sql(string.Format(@"   AND NVL(D.AREA_ID,'1') IN (SELECT AREA_ID FROM 
        T_VE_DB_ZONE_USER_SET T WHERE T.USER_ID='{0}'{1}) /*用户区域权限关联*/", dicParam["USER_ID"].Replace("'", "''"), string.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE")) ? "" : " AND T.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam.SafeGet("CAR_BRAND_CODE")) + ")"));

            }
            else
            {
                // A missing or empty USER_ID stops the call here, before any query runs.
                throw new DataAccessException("USER_ID没有传入！");
            }
            if (dicParam.ContainsKey("BEGIN_DATE") && !StringHelper.IsNullOrEmpty(dicParam["BEGIN_DATE"]))
            {
                // Dates parse as midnight, so END_DATE excludes stock-in times later on that day.
                sqlQry.Sql(@" AND B.IN_STOCK_DATE >=TO_DATE('" + dicParam["BEGIN_DATE"].Replace("'", "''") + "','YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("END_DATE") && !StringHelper.IsNullOrEmpty(dicParam["END_DATE"]))
            {
                sqlQry.Sql(@" AND B.IN_STOCK_DATE <=TO_DATE('" + dicParam["END_DATE"].Replace("'", "''") + "','YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("IN_STORE_ID") && !StringHelper.IsNullOrEmpty(dicParam["IN_STORE_ID"]))
            {
                // The comma-separated IDs become an IN list; only the outer ends are trimmed, so
                // "A, B" gives 'A' and ' B'.
                sqlQry.Sql(@" AND B.CAR_STOCK_HOUSE_ID IN ('" + dicParam["IN_STORE_ID"].ToString().Trim().Replace("'", "''").Replace(",", "','") + "')");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqlQry.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString().Trim(), "E.CAR_CONFIG_ID", 200));
            }
            if (dicParam.ContainsKey("CAR_COLOR") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR"]))
            {
                sqlQry.Sql(@" AND E.CAR_COLOR_ID IN ('" + dicParam["CAR_COLOR"].ToString().Trim().Replace("'", "''").Replace(",", "','") + "')");
            }
            // IS_STOP and IS_SUPPLY are read with the indexer, so both keys must be present; only
            // "0" adds the filter.
            if (dicParam["IS_STOP"] == "0")
            {   //在销车型
                sqlQry.Sql(@"  AND C.IS_ENABLE = '1'");
            }
            if (dicParam["IS_SUPPLY"] == "0")
            {
                sqlQry.Sql(@" AND C.SUPPLY_STATUS IN ('SP','TP')");
            }
            // A present but empty VIN gives LIKE '%%', which matches every non-null VIN.
            if (dicParam.ContainsKey("VIN"))
            {
                sqlQry.Sql(@" AND B.VIN LIKE '%" + dicParam["VIN"].ToString().Trim().Replace("'", "''") + "%' ");
            }
            // CAR_COLOR_CODE here is the select-list alias (colour name/code), not a table column.
            sqlQry.Sql(@"ORDER BY F.AREA_NAME,
                                  F.BIG_AREA_NAME,
                                  F.SMALL_AREA_NAME,
                                  F.PROVINCE_NAME,
                                  F.CITY_NAME,
                                  F.DLR_SHORT_NAME,
                                  C.CAR_SERIES_CNCODE,
                                  C.BASE_SERIES_CODE,
                                  C.SMALL_CAR_TYPE_CODE,
                                  C.CAR_CONFIG_CODE,
                                  CAR_COLOR_CODE  ");

            // IS_PAGE must be present; Convert.ToBoolean accepts "true" or "false" in any case and
            // throws FormatException on other text.
            if (Convert.ToBoolean(dicParam["IS_PAGE"]))
            {
                return sqlQry.QueryPage(dicParam);
            }
            else
            {
                // The unpaged path wraps the full table in the standard success result under
                // DT_RESULT.
                IDictionary<string, object> res = ExecutionResult.QuerySuccess();

                res[StaticConstant.DT_RESULT] = sqlQry.Query(dicParam);
                return res;
            }
        }

        /// <summary>
        /// Splits on commas, trims each part, and strips one pair of surrounding single quotes. It
        /// then doubles any inner quotes and re-quotes the part, so "A, 'B'" yields 'A','B'. Empty
        /// parts become '', and a null value is treated as empty.
        /// </summary>
        private static string ToQuotedInList(string value)
        {
            List<string> items = new List<string>();
            foreach (string part in (value ?? string.Empty).Split(','))
            {
                string item = part.Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
