/*
 * Runs the report query for purchase order detail rows whose allocation was cancelled. A row
 * qualifies when it is enabled, has a cancel date, has END_CAUSE '5' and has status 'Z' in any
 * case. Each row is joined to its order header, its configuration and colour view row, its
 * configuration master and its cash-cancel record. Optional filters from the parameter dictionary
 * are appended as AND clauses: comma lists are inlined through QuoteInList and single values are
 * bound as named parameters.
 */
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 解配落实明细表
    /// </summary>
    public class DDistributeUnchainQuery
    {
        #region  解配落实明细表
        /// <summary>
        /// 查询资金链历史解配记录信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDistributeUnchain(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Both the header and the detail must be enabled. The view must match on
            // configuration, outer colour and inner colour together. The left joins keep rows that
            // have no configuration name or no cash-cancel record, and NVL then reports 0 as the
            // available amount.
            sqlQueryParser.Sql(" \r\n                         SELECT VP.CAR_SERIES_CNCODE, /*车系中文/编码*/\r\n                                VP.BASE_SERIES_CNCODE, /*基准车系中文/编码*/\r\n                                VP.SMALL_CAR_TYPE_CODE, /*车型小类编码*/\r\n                                cc.CAR_CONFIG_CN SMALL_CAR_TYPE_CN, /*车型小类名称*/\r\n                                VP.CAR_CONFIG_CODE, /*18位码*/\r\n                                VP.CAR_COLOR_NAMECODE, /*颜色名称*/\r\n                                VP.CAR_INCOLOR_NAMECODE, /*内饰颜色名称*/\r\n                                DR.PUR_ORDER_CODE, /*采购单编号*/\r\n                                F_DB_GETLOOKVALUE('VE0004', D.PURCHASE_ORDER_TYPE_ID, '') AS PURCHASE_BACK_TYPE, /*采购单类型*/\r\n                                DR.VIN, /*VIN*/\r\n                                DR.ASSIGN_DATE, /*分配日期*/\r\n                                DR.PV_INSTORE_DATE, /*入库日期*/\r\n                                DR.CANCEL_DATE, /*解除时间*/\r\n                                 NVL(U.REMAIN_AMOUNT, 0) AS  UNFREEZE_AMT, /*解配时DLR可用金额*/\r\n                                DR.CAR_PRODUCT_PRICE AS PURCHASE_PRICE /**/\r\n                           FROM T_VE_BU_PUR_ORDER_D DR\r\n                          INNER JOIN T_VE_BU_PUR_ORDER D ON DR.PUR_ORDER_ID = D.PUR_ORDER_ID\r\n                                                        AND D.IS_ENABLE = '1'\r\n                                                        AND DR.IS_ENABLE = '1'\r\n                          INNER JOIN v_ve_base_cartypeconfigcolor VP ON DR.CAR_CONFIG_ID = VP.CAR_CONFIG_ID\r\n                                                                     AND DR.CAR_INCOLOR_ID=VP.CAR_INCOLOR_ID\r\n                                                          AND DR.CAR_COLOR_ID=VP.CAR_COLOR_ID\r\n                         left join T_MDM_VE_CAR_CONFIG cc\r\n                           on cc.CAR_CONFIG_CODE = vp.car_config_code\r\n                        /*   LEFT JOIN T_VE_BU_DLR_USABLE_AMOUNT_SNAP U */\r\n                            left JOIN T_VE_BU_CASH_CANCEL  U\r\n                                    ON U.IS_ENABLE ='1' AND U.DLR_ID = DR.DLR_ID AND U.PUR_ORDER_D_ID = DR.PUR_ORDER_D_ID \r\n                        \r\n \r\n                          WHERE DR.IS_ENABLE = '1'\r\n                            AND DR.CANCEL_DATE IS NOT NULL\r\n                            AND DR.END_CAUSE = '5'\r\n                            AND UPPER(DR.PUR_STATUS) = 'Z'\r\n                               \r\n                        ");

            // A null or empty dealer list adds no dealer filter.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("DLR_ID_LIST")))
            {
                // List values are written into the SQL text rather than bound, so they pass
                // through QuoteInList, e.g. "D1, D2" becomes IN ('D1','D2').
                sqlQueryParser.Sql(" AND D.DLR_ID IN (" + QuoteInList(dicParam["DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                sqlQueryParser.Sql("    AND DR.CAR_BRAND_CODE  IN(" + QuoteInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                sqlQueryParser.Sql("    AND DR.CAR_CONFIG_ID  IN(" + QuoteInList(dicParam["CAR_CONFIG_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                sqlQueryParser.Sql("    AND DR.CAR_COLOR_ID  IN(" + QuoteInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                sqlQueryParser.Sql("    AND DR.CAR_INCOLOR_ID  IN(" + QuoteInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }

            if (dicParam.ContainsKey("PUR_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"].ToString()))
            {
                // The value is bound as @PUR_ORDER_CODE and wrapped in % on both sides, so any
                // order code containing it matches.
                sqlQueryParser.Sql("PUR_ORDER_CODE", "      AND DR.PUR_ORDER_CODE   like '%' || @PUR_ORDER_CODE || '%'", DbDataType.SString);
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                sqlQueryParser.Sql("VIN", "      AND DR.VIN   like '%' || @VIN || '%'", DbDataType.SString);
            }

            if (dicParam.ContainsKey("CANCEL_DATE_END") && !string.IsNullOrEmpty(dicParam["CANCEL_DATE_END"].ToString()))
            {
                // This is a strict less-than against the end value plus 1, which is one day in
                // Oracle date arithmetic, so with an end at midnight every cancel time during that
                // day is kept.
                sqlQueryParser.Sql("CANCEL_DATE_END", "     AND DR.CANCEL_DATE <TO_DATE(@CANCEL_DATE_END, 'YYYY-MM-DD HH24:MI:SS')+1 /*解除时间结束日期*/ ", DbDataType.SString);
            }

            if (dicParam.ContainsKey("CANCEL_DATE_BEGIN") && !string.IsNullOrEmpty(dicParam["CANCEL_DATE_BEGIN"].ToString()))
            {
                // This is an inclusive lower bound that forms a half-open range with the end
                // filter above; either bound may be given alone.
                sqlQueryParser.Sql("CANCEL_DATE_BEGIN", "      AND DR.CANCEL_DATE >= TO_DATE(@CANCEL_DATE_BEGIN, 'YYYY-MM-DD HH24:MI:SS') /*解除时间结束日期*/ ", DbDataType.SString);
            }

            // The same dictionary, whose keys match the @-names bound above, goes along with the
            // built SQL.
            return sqlQueryParser.Query(dicParam);
        }
        #endregion

        /// <summary>
        /// Turns a comma list into quoted SQL literals, e.g. "A, 'B',C'D" gives 'A','B','C''D'. An
        /// empty item, as in "A,,B", yields ''. Callers check for null or empty before calling,
        /// since Split would throw on null.
        /// </summary>
        private static string QuoteInList(string value)
        {
            List<string> items = new List<string>();
            foreach (string item in value.Split(','))
            {
                // Trimming spaces first lets the surrounding quotes be stripped even when padded,
                // and Replace runs last so that only inner quotes are doubled.
                items.Add("'" + item.Trim().Trim('\'').Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }

}
