/*
 * Builds and runs Oracle SQL for a dealer stock distribution report, taking every filter from a
 * string dictionary. The two public methods each create their own SqlQueryParser, append SQL
 * fragments in a fixed order, and finish with Query on the same dictionary. QueryDlrDistributeStat
 * counts order lines per dealer, series and base series, and can add subtotal rows through UNION
 * ALL. SqlCondition_Query adds the shared AND filters after each WHERE block and before its GROUP
 * BY. ToInList turns a comma-separated value into a quoted SQL IN list for those filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Mark:用于库存统计
    /// Date:2012.04.17
    /// </summary>
    public class DDlrDistributeStat
    {
        SqlQueryParser parser = null;

        /// <summary>
        /// Returns the enabled purchase-cash types that have an enabled brand link, optionally
        /// limited to the brands in CAR_BRAND_CODES.
        /// </summary>
        public DataTable InitDlrDistributeStat(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The inner join means a type appears once per enabled brand row, so a type linked to
            // two brands can come back twice when no brand filter narrows it.
            parser.Sql(@"SELECT A.PURCASH_TYPE_ID,A.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE A
                         INNER JOIN T_VE_DB_PURCASH_TYPE_BRAND B ON A.PURCASH_TYPE_ID =
                                                                    B.PURCASH_TYPE_ID
                         WHERE A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                        ");
            //车厂
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // The brand list goes through ToInList, so an input such as "A01, 'B02'" becomes
                // IN ('A01','B02').
                parser.Sql("    AND B.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }

            return parser.Query(dicParam);

        }

        /// <summary>
        /// Returns one count row per dealer, series and base series for the filtered order lines,
        /// plus one subtotal row per dealer and series when SHOWMODE is "2".
        /// </summary>
        public DataTable QueryDlrDistributeStat(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Each order detail line is joined to its header, its dealer view row, the
            // configuration view row matching its config, exterior and interior colour IDs, and
            // its store and car rows by VIN, so COUNT(*) counts matching detail lines. SUMBYROW,
            // ORDER2 and SUMBYROW_FLAG are constants: 0, 1 and 'ANDERS' mark these as detail rows.
            parser.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                               VD.BIG_AREA_NAME, /*大区*/
                               VD.SMALL_AREA_NAME, /*小区*/
                               VD.PROVINCE_NAME, /*省份*/
                               VD.CITY_NAME, /*城市*/
                               VD.ORDER_NO,
                               VD.DLR_SHORT_NAME, /* 专营店名称*/
                               VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系编码*/
                               COUNT(*) AS CARSERIESTOT,
                               0 AS SUMBYROW,
                               1 AS ORDER2,
                               'ANDERS' AS SUMBYROW_FLAG
                          FROM T_VE_BU_PUR_ORDER_D          DR,
                               T_VE_BU_PUR_ORDER            D,
                               V_CYVATRA_DLR_ORG_VE             VD,
                               V_VE_BASE_CARTYPECONFIGCOLOR vp,
                              /*       T_VE_DB_CAR_STOCK_HOUSE      SH,*/
                               T_MDM_DLR_CAR_STORE          CI,
                               T_MDM_DLR_CAR                DC
                         WHERE DR.PUR_ORDER_ID = D.PUR_ORDER_ID
                           AND DR.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND VD.DLR_ID = DR.DLR_ID
                           AND DR.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND DR.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND DR.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND VP.IS_ENABLE = '1'
                          /*   AND DR.RECEIVE_SH_ID = SH.CAR_STOCK_HOUSE_ID*/
                           AND DR.VIN = CI.VIN
                           AND CI.IS_ENABLE = '1'
                           AND CI.VIN = DC.VIN");
            // The filters must come here: every fragment starts with AND, so they need the WHERE
            // block before them and must end before GROUP BY.
            SqlCondition_Query(dicParam, parser);
            parser.Sql(@" GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME, /*城市*/
                                  VD.DLR_SHORT_NAME, /* 专营店名称*/
                                  VD.ORDER_NO,
                                  VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  VP.BASE_SERIES_CNCODE /*基准车系编码*/
 
                           
                        ");

            //SHOWMODE	展示模式
            if (dicParam.ContainsKey("SHOWMODE") && !string.IsNullOrEmpty(dicParam["SHOWMODE"].ToString()))
            {
                // Only the exact value "2" adds subtotals; a missing, empty or other SHOWMODE
                // returns detail rows alone.
                if (dicParam["SHOWMODE"].ToString() == "2")
                {
                    // UNION ALL needs the same column count and order as the first SELECT. The
                    // base series column holds the literal '小计', ORDER2 is 99 and SUMBYROW_FLAG is
                    // NULL, so these rows can be told apart from detail rows.
                    parser.Sql(@"UNION ALL
                                SELECT VD.AREA_NAME, /*地区*/
                                       VD.BIG_AREA_NAME, /*大区*/
                                       VD.SMALL_AREA_NAME, /*小区*/
                                       VD.PROVINCE_NAME, /*省份*/
                                       VD.CITY_NAME, /*城市*/
                                       VD.ORDER_NO,
                                       VD.DLR_SHORT_NAME, /* 专营店名称*/
       
                                       VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                       '小计' AS BASE_SERIES_CNCODE,
                                       COUNT(0) AS CARSERIESTOT,
                                       0 AS SUMBYROW,
                                       99 ORDER2,
                                       NULL AS SUMBYROW_FLAG /*不列入控件计算*/
                                  FROM T_VE_BU_PUR_ORDER_D          DR,
                                       T_VE_BU_PUR_ORDER            D,
                                       V_CYVATRA_DLR_ORG_VE             VD,
                                       V_VE_BASE_CARTYPECONFIGCOLOR vp,
                            /*       T_VE_DB_CAR_STOCK_HOUSE      SH,*/
                                       T_MDM_DLR_CAR_STORE          CI,
                                       T_MDM_DLR_CAR                DC
                                 WHERE DR.PUR_ORDER_ID = D.PUR_ORDER_ID
                                   AND DR.IS_ENABLE = '1'
                                   AND D.IS_ENABLE = '1'
                                   AND VD.DLR_ID = DR.DLR_ID
                                   AND DR.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                   AND DR.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                   AND DR.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                   AND VP.IS_ENABLE = '1'
                                  /*   AND DR.RECEIVE_SH_ID = SH.CAR_STOCK_HOUSE_ID*/
                                   AND DR.VIN = CI.VIN
                                   AND CI.IS_ENABLE = '1'
                                   AND CI.VIN = DC.VIN ");
                    // The same filters are applied again so each subtotal counts exactly the rows
                    // behind its detail lines.
                    SqlCondition_Query(dicParam, parser);
                    // This branch does not group by BASE_SERIES_CNCODE, so it gives one total
                    // row per dealer and series.
                    parser.Sql(@" GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME, /*城市*/
                                  VD.DLR_SHORT_NAME, /* 专营店名称*/
                                  VD.ORDER_NO,
                                  VP.CAR_SERIES_CNCODE /*车系中文/编码*/
 
                 
                        ");

                }
            }


            // ORDER BY uses bare column names because it sorts the whole union result. ORDER2
            // comes last, so within one dealer and series the subtotal (99) follows its details
            // (1). For example, base series counts 3 and 2 are followed by a 小计 row of 5.
            parser.Sql(@"  
 
                            ORDER BY AREA_NAME, /*地区*/
                                  BIG_AREA_NAME, /*大区*/
                                  SMALL_AREA_NAME, /*小区*/
                                  PROVINCE_NAME, /*省份*/
                                  CITY_NAME, /*城市*/
                                  ORDER_NO, /* 专营店名称*/
                                  CAR_SERIES_CNCODE,
                                  ORDER2
                        ");

            // The dictionary passed to Query is the same one that supplied the filter values
            // already inserted into the SQL text.
            return parser.Query(dicParam);

        }

        #region 查询条件
        /// <summary>
        /// Appends AND conditions on the aliases DR, D and CI used in both SELECTs. Most keys are
        /// optional and skipped when missing or empty. CARSTATE is read with the indexer, so it
        /// must be present, and USER_ID must also be present when DLR_TYPE is absent.
        /// </summary>
        private void SqlCondition_Query(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            //车厂
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // Brand, exterior colour, interior colour, cash type and order type lists all pass
                // through ToInList. Config and dealer IDs use StringHelper.GetQueryConditionUseOr
                // instead, and its output is appended as it stands.
                parser.Sql("    AND DR.CAR_BRAND_CODE  IN(" + ToInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }
            //车型编码
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString(), "DR.CAR_CONFIG_ID", 600));
            }
            //外饰颜色
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_COLOR_ID  IN(" + ToInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }
            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_INCOLOR_ID  IN(" + ToInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }
            //专营店
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "DR.DLR_ID", 600));
            }

            // The presence of the DLR_TYPE key alone turns this off, whatever its value. Otherwise
            // the dealers allowed for USER_ID are looked up and added as a further condition. When
            // DLR_IDS is also given, a row must meet both conditions.
            if (!dicParam.ContainsKey("DLR_TYPE"))
            {
                //根据账号查询有权限的专营店
                IDictionary<string, string> dicPara = new Dictionary<string, string>();
                // The dictionary indexer throws KeyNotFoundException if USER_ID is missing here.
                dicPara["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dr = new DCommonRule();
                string strDealerIDAccess = dr.QueryUserDealer(dicPara);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDealerIDAccess, "DR.DLR_ID", 600));
            }


            //CARSTATE
            switch (dicParam["CARSTATE"].ToString())
            {

                // Case "0" keeps statuses 600, 700, 910 and 990 whatever the assign type is, so it
                // also covers rows whose assign type is null.
                case "0":
                    //0 在库
                    parser.Sql(" AND DR.PUR_STATUS IN ( '600', '700', '910','990' )");
                    break;
                // NVL turns a null assign type into 'XX', so such rows never match type '1' or
                // '2'. Cases 1 to 3 keep type '1' and cases 4 to 6 keep type '2', each with its
                // own status set.
                case "1":
                    //1 可销售
                    parser.Sql(" AND  NVL(DR.car_assign_type,'XX') = '1'  AND DR.PUR_STATUS IN ( '600', '700', '910','990' )");
                    break;
                case "2":
                    //2 已销售
                    parser.Sql(" AND  NVL(DR.car_assign_type,'XX') = '1'  AND DR.PUR_STATUS IN (  '700', '910','990' )");
                    break;
                case "3":
                    //3 在途
                    parser.Sql(" AND  NVL(DR.car_assign_type,'XX') = '1'  AND DR.PUR_STATUS IN (  '600' )");
                    break;
                case "4":
                    //4 加装件在库
                    parser.Sql(" AND  NVL(DR.car_assign_type,'XX') = '2'  AND DR.PUR_STATUS IN ( '600', '700', '910','990'  )");
                    break;
                case "5":
                    //5 加装件可销售
                    parser.Sql(" AND  NVL(DR.car_assign_type,'XX') = '2'  AND DR.PUR_STATUS IN (   '700', '910','990'  )");

                    break;
                case "6":
                    //6 加装件在途
                    parser.Sql(" AND  NVL(DR.car_assign_type,'XX') = '2'  AND DR.PUR_STATUS IN (   '600' )");

                    break;


                // Any other CARSTATE value, including an empty string, adds no status or assign
                // type condition.
                default:
                    break;
            }
            //CASH_TYPE_IDS	购车方式
            if (dicParam.ContainsKey("CASH_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_IDS"].ToString()))
            {
                parser.Sql("    AND DR.MAKE_CASH_TYPE_ID  IN(" + ToInList(dicParam["CASH_TYPE_IDS"].ToString()) + ")");
            }

            //订单类型
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()))
            {
                parser.Sql("    AND D.PURCHASE_ORDER_TYPE_ID  IN(" + ToInList(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()) + ")");
            }



            //ASSIGN_DATE_END	受订日期至
            if (dicParam.ContainsKey("ASSIGN_DATE_END") && !string.IsNullOrEmpty(dicParam["ASSIGN_DATE_END"].ToString()))
            {
                // Each date filter doubles single quotes and converts the text with 'YYYY-MM-DD
                // HH24:MI:SS', so the value must match that format or the database rejects it.
                // Bounds written with <= or >= include the given instant.
                parser.Sql("     AND DR.ASSIGN_DATE <= TO_DATE('" + dicParam["ASSIGN_DATE_END"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS')  ");
            }

            //ASSIGN_DATE_BEGIN	受订日期自
            if (dicParam.ContainsKey("ASSIGN_DATE_BEGIN") && !string.IsNullOrEmpty(dicParam["ASSIGN_DATE_BEGIN"].ToString()))
            {
                parser.Sql("      AND DR.ASSIGN_DATE >= TO_DATE('" + dicParam["ASSIGN_DATE_BEGIN"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS')   ");
            }

            //OUT_CONFIRIM_DATE_END	实际出库时间至
            if (dicParam.ContainsKey("OUT_CONFIRIM_DATE_END") && !string.IsNullOrEmpty(dicParam["OUT_CONFIRIM_DATE_END"].ToString()))
            {
                parser.Sql("     AND DR.OUT_CONFIRIM_DATE <= TO_DATE('" + dicParam["OUT_CONFIRIM_DATE_END"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS')  ");
            }

            //OUT_CONFIRIM_DATE_BEGIN	实际出库时间自
            if (dicParam.ContainsKey("OUT_CONFIRIM_DATE_BEGIN") && !string.IsNullOrEmpty(dicParam["OUT_CONFIRIM_DATE_BEGIN"].ToString()))
            {
                parser.Sql("      AND DR.OUT_CONFIRIM_DATE >= TO_DATE('" + dicParam["OUT_CONFIRIM_DATE_BEGIN"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS')   ");
            }

            //CHECK_INSTOCK_DATE_END	入库日期至
            if (dicParam.ContainsKey("CHECK_INSTOCK_DATE_END") && !string.IsNullOrEmpty(dicParam["CHECK_INSTOCK_DATE_END"].ToString()))
            {
                parser.Sql("     AND DR.CHECK_INSTOCK_DATE <= TO_DATE('" + dicParam["CHECK_INSTOCK_DATE_END"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS')  ");
            }
            //CHECK_INSTOCK_DATE_BEGIN	入库日期自
            if (dicParam.ContainsKey("CHECK_INSTOCK_DATE_BEGIN") && !string.IsNullOrEmpty(dicParam["CHECK_INSTOCK_DATE_BEGIN"].ToString()))
            {
                parser.Sql("      AND DR.CHECK_INSTOCK_DATE >= TO_DATE('" + dicParam["CHECK_INSTOCK_DATE_BEGIN"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS')   ");
            }

            //LAST_PRE_INSTOCK_DATE_END	车厂入库至时间
            if (dicParam.ContainsKey("LAST_PRE_INSTOCK_DATE_END") && !string.IsNullOrEmpty(dicParam["LAST_PRE_INSTOCK_DATE_END"].ToString()))
            {
                // This end bound is < the converted value + 1, and in Oracle date arithmetic that
                // adds one day. An end of "D 00:00:00" therefore keeps all of day D. The other end
                // filters stop at the exact time given.
                parser.Sql("     AND CI.LAST_PRE_INSTOCK_DATE < TO_DATE('" + dicParam["LAST_PRE_INSTOCK_DATE_END"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS') +1 ");
            }

            //LAST_PRE_INSTOCK_DATE_BEGIN	车厂入库时间自
            if (dicParam.ContainsKey("LAST_PRE_INSTOCK_DATE_BEGIN") && !string.IsNullOrEmpty(dicParam["LAST_PRE_INSTOCK_DATE_BEGIN"].ToString()))
            {
                parser.Sql("      AND CI.LAST_PRE_INSTOCK_DATE >= TO_DATE('" + dicParam["LAST_PRE_INSTOCK_DATE_BEGIN"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS')   ");
            }

        }

        /// <summary>
        /// Splits on commas, trims each piece, removes one pair of surrounding quotes, doubles any
        /// quotes left, and wraps the piece in quotes. For example, "a, 'b' ,c'd" becomes
        /// 'a','b','c''d'. An empty piece, as in "a,,b", becomes '' in the list.
        /// </summary>
        private static string ToInList(string values)
        {
            List<string> items = new List<string>();
            foreach (string raw in values.Split(','))
            {
                string item = raw.Trim();
                // The length check stops a lone "'" from counting as a surrounding pair. It is
                // kept as a character and becomes ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }
        #endregion

    }
}
