/*
 * Lists car config and color combinations with supply status SP or TP, marking whether each takes
 * part in online allocation, either as a full table or as one page. Both queries join the config
 * color view to the offline assignment table on config, color and brand. They then append filters
 * in a fixed order after WHERE 1 = 1 and end with ORDER BY, so any new filter must be added before
 * that last fragment. ToSafeInList turns the brand code list into quoted literals, while the
 * config and color conditions come as text from StringHelper.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DNoPartStockAllotCarTypeSet
    {
        /// <summary>
        /// 查询不参与库存占用车型信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static System.Data.DataTable QueryNoPartStockAllotCarType(IDictionary<string, object> dic)
        {
            var sqlHelper = new SqlQueryParser();
            // A combination with no row in T_VE_DB_ASSIGN_OFFLINE gets ASSIGN_OFFLINE_ID 0 and
            // IS_ONLINEALLOT '是'. One with a matching row gets '否' and that row's IDs. DISTINCT
            // removes only rows that are equal in every column.
            sqlHelper.Sql(@"SELECT DISTINCT *
                          FROM (SELECT A.CAR_BRAND_CODE /*品牌编码*/,
                                       A.CAR_BRAND_CN /*车辆品牌*/,
                                       A.CAR_SERIES_CODE /*车系*/,
                                       A.BASE_SERIES_CODE /*基本车系*/,
                                       A.CAR_CONFIG_ID /*车型配置ID*/， A.SMALL_CAR_TYPE_CN /*车型名称*/,
                                       A.CAR_CONFIG_CODE /*车型配置编码*/,
                                       A.CAR_COLOR_CODE /*车身颜色编码*/,
A.CAR_COLOR_ID,
A.SMALL_CAR_TYPE_CODE, 
   A.SERIES_ORDER_NO,
A.BASE_SERIES_ORDER_NO,
A.CAR_CONFIG_ORDER_NO,
   
                                       A.CAR_COLOR_NAME /*车身颜色*/,
  NVL(B.ASSIGN_OFFLINE_ID, 0) ASSIGN_OFFLINE_ID /*不参与在线分配车型ID*/,

  B.UPDATE_CONTROL_ID, /*并发控制ID*/
A.SUPPLY_STATUS,
                                       CASE NVL(B.CAR_CONFIG_ID, 'A')
                                         WHEN 'A' THEN
                                          '是'
                                         ELSE
                                          '否'
                                       END IS_ONLINEALLOT  /*是否参与在线分配*/
                                  FROM V_VE_BASE_CARTYPECONFIGCOLOR A
                                  LEFT JOIN T_VE_DB_ASSIGN_OFFLINE B
                                    ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                   AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                                   AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                   ) AA
                         WHERE 1 = 1 ");
            // CAR_BRAND_CODE_LIST is read with the indexer, so the key must always be present. A
            // value such as "'A',B" becomes 'A','B' inside the IN list.
            sqlHelper.Sql("  AND AA.CAR_BRAND_CODE IN (" + ToSafeInList(dic["CAR_BRAND_CODE_LIST"]) + ")");
            // The config condition is added only when the key exists and its value is non-null,
            // non-empty text; otherwise every config passes. The returned text is appended with
            // nothing placed in front of it.
            if (dic.ContainsKey("CAR_CONFIG_ID") && dic["CAR_CONFIG_ID"] != null && dic["CAR_CONFIG_ID"].ToString() !="")
            {
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dic["CAR_CONFIG_ID"].ToString()," CAR_CONFIG_ID ",600));  /*车型配置ID*/
            }
            // The supply status filter is fixed and applies whatever the caller passes.
            sqlHelper.Sql(@"   AND AA.SUPPLY_STATUS IN ('SP', 'TP')");
            // The key is CAR_COLOR_CODE, but the condition is built on CAR_COLOR_ID, so callers
            // pass color IDs under this key.
            if (dic.ContainsKey("CAR_COLOR_CODE") && dic["CAR_COLOR_CODE"] != null && dic["CAR_COLOR_CODE"].ToString() != "")
            {
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dic["CAR_COLOR_CODE"].ToString(), "  CAR_COLOR_ID ", 600));   /*车身颜色*/
            }
           
            // IS_ONLINEALLOT is compared with the CASE result, so a caller filtering on it must
            // pass '是' or '否'.
            sqlHelper.Sql("IS_ONLINEALLOT", @"                            AND IS_ONLINEALLOT = @IS_ONLINEALLOT", DbDataType.String);   /*是否参与在线分配*/
            // Columns are unqualified here because AA is the outer query's only source. Ordering
            // by brand and then the three order numbers keeps series and configs grouped.
            sqlHelper.Sql(@"  ORDER BY  CAR_BRAND_CODE,SERIES_ORDER_NO,BASE_SERIES_ORDER_NO,CAR_CONFIG_ORDER_NO");

            return sqlHelper.Query(dic);         
        }

        /// <summary>
        /// 分页查询不参与库存占用车型信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public static IDictionary<string, object> QueryNoPartStockAllotInfoPage(IDictionary<string, object> dicParam)
        {
            var sqlHelper = new SqlQueryParser();
            // Runs the same query with the same filter order as QueryNoPartStockAllotCarType, but
            // with a different column order; the two must be changed together to return the same
            // rows.
            sqlHelper.Sql(@"SELECT DISTINCT *
                          FROM (SELECT A.CAR_BRAND_CODE /*品牌编码*/,
                                       A.CAR_BRAND_CN /*车辆品牌*/,
                                       A.CAR_SERIES_CODE /*车系*/,
                                       A.BASE_SERIES_CODE /*基本车系*/,
                                       A.CAR_CONFIG_ID /*车型配置ID*/， A.SMALL_CAR_TYPE_CN /*车型名称*/,
                                       A.CAR_CONFIG_CODE /*车型配置编码*/,
                                       A.CAR_COLOR_CODE /*车身颜色编码*/,
                                       A.CAR_COLOR_NAME /*车身颜色*/,
A.SMALL_CAR_TYPE_CODE,
   A.SERIES_ORDER_NO,
A.BASE_SERIES_ORDER_NO,
A.CAR_CONFIG_ORDER_NO,
  NVL(B.ASSIGN_OFFLINE_ID, 0) ASSIGN_OFFLINE_ID /*不参与在线分配车型ID*/,
A.SUPPLY_STATUS,
A.CAR_COLOR_ID,
  B.UPDATE_CONTROL_ID, /*并发控制ID*/
                                       CASE NVL(B.CAR_CONFIG_ID, 'A')
                                         WHEN 'A' THEN
                                          '是'
                                         ELSE
                                          '否'
                                       END IS_ONLINEALLOT  /*是否参与在线分配*/
                                  FROM V_VE_BASE_CARTYPECONFIGCOLOR A
                                  LEFT JOIN T_VE_DB_ASSIGN_OFFLINE B
                                    ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                   AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                                   AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                   ) AA
                         WHERE 1 = 1 ");
            sqlHelper.Sql("  AND AA.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != null && dicParam["CAR_CONFIG_ID"].ToString() != "")
            {
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), " CAR_CONFIG_ID ", 600));  /*车型配置ID*/
            }
            sqlHelper.Sql(@"   AND AA.SUPPLY_STATUS IN ('SP', 'TP')");
            if (dicParam.ContainsKey("CAR_COLOR_CODE") && dicParam["CAR_COLOR_CODE"] != null && dicParam["CAR_COLOR_CODE"].ToString() != "")
            {
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_CODE"].ToString(), "  CAR_COLOR_ID ", 600));   /*车身颜色*/
            }

            // Uses the same '是' or '否' filter as the unpaged query, bound from dicParam.
            sqlHelper.Sql("IS_ONLINEALLOT", @"                            AND IS_ONLINEALLOT = @IS_ONLINEALLOT", DbDataType.String);   /*是否参与在线分配*/
            sqlHelper.Sql(@"  ORDER BY  CAR_BRAND_CODE,SERIES_ORDER_NO,BASE_SERIES_ORDER_NO,CAR_CONFIG_ORDER_NO");

            // The same dictionary that supplies the bound filter values is handed to QueryPage.
            return sqlHelper.QueryPage(dicParam);  
        }

        /// <summary>
        /// 将逗号分隔的编码列表转换为已转义的SQL字符串列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSafeInList(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var items = new List<string>();
            // Works the same way as the brand list helper in DAutoOutAffSetByCarType: null gives
            // an empty string, empty parts are skipped, enclosing quotes are stripped and inner
            // quotes are doubled, so "'A',''" gives 'A'.
            foreach (var part in value.ToString().Split(','))
            {
                var item = part.Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                if (item.Length == 0)
                {
                    continue;
                }
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return string.Join(",", items);
        }
    }
}
