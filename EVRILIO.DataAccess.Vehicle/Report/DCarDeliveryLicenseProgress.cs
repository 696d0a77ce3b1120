/*
 * Builds and runs a report that sets, for each vehicle configuration and body and interior colour,
 * the number of vehicles delivered beside the number licensed. The query method assembles one SQL
 * text in pieces through a SqlQueryParser, appending optional date, brand and dealer filters to
 * both of its subqueries, then hands the parameter dictionary to the parser to execute. SafeIdList
 * filters the comma-separated dealer list before it is pasted into the SQL. The init method does
 * no work and returns an empty map.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Data.OleDb;

namespace EVRILIO.DataAccess.Vehicle.Report
{
public class DCarDeliveryLicenseProgress 

    {
        #region 初始化界面
        /// <summary>
        /// 新增窗口数据初始化
        /// </summary>
        public IDictionary<string, object> InitFrmCarDeliveryLicenseProgress(IDictionary<string, string> dicData)
        {
            // Nothing is loaded here, so callers always receive an empty, non-null dictionary.
            IDictionary<string, object> resultMap = new Dictionary<string, object>();
            return resultMap;
        }
        #endregion 

        #region 详细查询
        /// <summary>
        /// 详细查询
        /// </summary>
        public DataTable QueryCarDeliveryLicenseProgress(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
                // Subquery AA sums delivered quantities from the delivery report view, matched to
                // the configuration-colour view on all three IDs (configuration, body colour,
                // interior colour); a row without a match in that view is dropped by the inner
                // join.
                parser.Sql(@"SELECT AA.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               AA.BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                               AA.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                               AA.SMALL_CAR_TYPE_CN, /*车型名称*/
                               AA.CAR_CONFIG_CODE, /*18位码*/
                               AA.CAR_COLOR_NAMECODE, /*车身颜色编码*/
                              AA.CAR_INCOLOR_NAMECODE, /*内饰颜色编码*/
                               NVL(AA. DE_NUM, 0) AS DE_NUM, /*交车数量*/
                               NVL(BB.SA_NUM, 0) AS SA_NUM /*上牌数量*/
                          FROM (SELECT VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                       VP.BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       VP.CAR_COLOR_NAMECODE, /*车身颜色编码*/
                                       VP.CAR_INCOLOR_NAMECODE, /*内饰颜色编码*/
                                       SUM(SE.DELIVERY_QTY) AS DE_NUM --交车数量        
                                  FROM V_VE_BU_DELIVER_FEAT_REPORT SE
                                 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON SE.CAR_CONFIG_ID =
                                                                               VP.CAR_CONFIG_ID
                                                                           AND SE.CAR_COLOR_ID =
                                                                               VP.CAR_COLOR_ID
                                                                           AND SE.CAR_INCOLOR_ID =
                                                                               VP.CAR_INCOLOR_ID
                                 WHERE 1=1 ");               
               // ContainsKey is checked before indexing because the dictionary indexer throws on a
               // missing key; a blank value also skips the filter.
               if (dicParam.ContainsKey("DELIVERY_DATE_BEGIN") && !StringHelper.IsNullOrEmpty(dicParam["DELIVERY_DATE_BEGIN"]))
               {
                        // Quotes are doubled so a value containing an apostrophe stays inside the
                        // SQL string literal; the value must be in YYYY-MM-DD form or TO_DATE
                        // fails when the query runs.
                        parser.Sql(" AND SE.DELIVERY_DATE >= TO_DATE('" + dicParam["DELIVERY_DATE_BEGIN"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD')");
                }
               if (dicParam.ContainsKey("DELIVERY_DATE_END") && !StringHelper.IsNullOrEmpty(dicParam["DELIVERY_DATE_END"]))
                {
                        // Using less than the end day plus one keeps any time of day on the end
                        // day itself; an end of day D bounds the range just before midnight that
                        // starts D+1.
                        parser.Sql(" AND SE.DELIVERY_DATE < TO_DATE('" + dicParam["DELIVERY_DATE_END"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD') + 1");
                }
                // Unlike the other filters, the brand is written as the named placeholder
                // @CAR_BRAND_CODE instead of being concatenated into the text.
                parser.Sql("CAR_BRAND_CODE", " AND SE.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);

                   if (dicParam.ContainsKey("DLR_IDS") && !StringHelper.IsNullOrEmpty(dicParam["DLR_IDS"]))
               {
                        // An empty result from SafeIdList becomes IN (NULL), which matches no rows
                        // rather than producing invalid SQL.
                        parser.Sql(" AND SE.DLR_ID in (" + SafeIdList(dicParam["DLR_IDS"].ToString()) + ")");
                }

                 // Subquery BB starts here; it counts, per configuration and colours, delivery
                 // orders whose matching sale carries a licence date, since COUNT skips null
                 // LICENSE_DATE values.
                 parser.Sql(@"  GROUP BY VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                          VP.BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                          VP.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                          VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                          VP.CAR_CONFIG_CODE, /*18位码*/
                                          VP.CAR_COLOR_NAMECODE, /*车身颜色编码*/
                                          VP.CAR_INCOLOR_NAMECODE) AA
                          LEFT JOIN (SELECT 
      
       COUNT(SE.LICENSE_DATE) AS SA_NUM,--上牌时间
       CFG.CAR_SERIES_CNCODE,/*车系中文/编码*/
       CFG. BASE_SERIES_CNCODE AS  BASE_SERIES_CNCODE, /*基准车系中文/编码*/
       CFG.SMALL_CAR_TYPE_CODE,/*车型小类编码*/
       CFG.SMALL_CAR_TYPE_CN, /*车型名称*/
       CFG.CAR_CONFIG_CODE,/*18位码*/
        CFG.CAR_COLOR_NAMECODE,
        
       
       CFG.CAR_INCOLOR_NAMECODE,
       (CASE
         WHEN COUNT(SE.LICENSE_DATE) = 0 THEN
          0
         ELSE
          COUNT(DLY.DELIVERY_DATE) / COUNT(SE.LICENSE_DATE) * 100
       END) AS LICENSE_RATE
  FROM T_VE_BU_DELIVERY_ORDER DLY--交车单
  LEFT JOIN T_MDM_DLR_CAR_SALE SE--销售车
   ON DLY.VIN = SE.VIN
   AND DLY.DLR_ID = SE.SALE_DLR_ID
   AND SE.IS_ENABLE = 1
  LEFT JOIN T_MDM_DLR_CAR CAR--车辆信息
    ON CAR.VIN = DLY.VIN
   AND CAR.IS_ENABLE = 1

 LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR CFG
    ON CFG.CAR_CONFIG_ID = CAR.CAR_CONFIG_ID
    
    and   cfg.CAR_COLOR_ID=car.car_color_id
    
    and  cfg.CAR_INCOLOR_ID=car.car_incolor_id
  WHERE 1 = 1   AND DLY.IS_ENABLE = 1");
                // The same date, brand and dealer filters are repeated against the delivery orders
                // so both subqueries cover the same window; changing one set without the other
                // would compare counts over different ranges.
                if (dicParam.ContainsKey("DELIVERY_DATE_BEGIN") && !StringHelper.IsNullOrEmpty(dicParam["DELIVERY_DATE_BEGIN"]))
               {
                        parser.Sql(" AND dly.DELIVERY_DATE >= TO_DATE('" + dicParam["DELIVERY_DATE_BEGIN"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD')");
                }
               if (dicParam.ContainsKey("DELIVERY_DATE_END") && !StringHelper.IsNullOrEmpty(dicParam["DELIVERY_DATE_END"]))
                {
                        parser.Sql(" AND dly.DELIVERY_DATE < TO_DATE('" + dicParam["DELIVERY_DATE_END"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD') + 1");
                }
                parser.Sql("CAR_BRAND_CODE", " AND DLY.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);

                   if (dicParam.ContainsKey("DLR_IDS") && !StringHelper.IsNullOrEmpty(dicParam["DLR_IDS"]))
               {
                        parser.Sql(" AND DLY.DLR_ID in (" + SafeIdList(dicParam["DLR_IDS"].ToString()) + ")");
                }

                  // AA and BB are joined on the configuration code and both colour codes; BB rows
                  // whose configuration lookup failed group under null codes, never equal
                  // anything, and so add nothing, while AA rows without a BB match get 0 through
                  // NVL.
                  parser.Sql(@"    GROUP BY       
          CFG.CAR_SERIES_CNCODE,
          CFG.BASE_SERIES_CNCODE,
          CFG.SMALL_CAR_TYPE_CODE,
          CFG.SMALL_CAR_TYPE_CN,
          CFG.CAR_CONFIG_CODE,
          CFG.CAR_COLOR_NAMECODE,
        
       
       CFG.CAR_INCOLOR_NAMECODE) BB ON AA.CAR_CONFIG_CODE =
                                                                              BB.CAR_CONFIG_CODE
                                                                          AND AA.CAR_COLOR_NAMECODE =
                                                                              BB.CAR_COLOR_NAMECODE
                                                                          AND AA.CAR_INCOLOR_NAMECODE =
                                                                              BB.CAR_INCOLOR_NAMECODE


                         ORDER BY CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                  SMALL_CAR_TYPE_CODE, /*车型小类编码*/
SMALL_CAR_TYPE_CN /*车型名称*/,
                                  CAR_CONFIG_CODE, /*18位码*/
                                  CAR_COLOR_NAMECODE, /*车身颜色编码*/
                                  CAR_INCOLOR_NAMECODE
                                  
                        ");


            // dicParam goes to Query with the finished text; it is the only source shown for the
            // @CAR_BRAND_CODE value.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 只保留格式合法的经销商ID（数字/编码或单引号括起的编码）
        /// </summary>
        private static string SafeIdList(string ids)
        {
            List<string> items = new List<string>();
            // Each item is trimmed, so spaces around commas are tolerated.
            foreach (string item in ids.Split(','))
            {
                string value = item.Trim();
                // An item is kept only if it is letters, digits, underscores or hyphens,
                // optionally wrapped in single quotes; anything else is dropped without error. For
                // example " 12, 'A-1', x y" keeps 12 and 'A-1' and drops x y because of its space.
                if (Regex.IsMatch(value, @"^([A-Za-z0-9_\-]+|'[A-Za-z0-9_\-]+')$"))
                {
                    items.Add(value);
                }
            }
            // Kept items are rejoined with commas in their original order, giving "12,'A-1'" for
            // the example above; with none kept the literal NULL is returned.
            return items.Count > 0 ? string.Join(",", items.ToArray()) : "NULL";
        }
        #endregion       
     }
}
