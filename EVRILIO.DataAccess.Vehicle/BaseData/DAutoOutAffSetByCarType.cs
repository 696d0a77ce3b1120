/*
 * Builds Oracle SQL through SqlQueryParser for car-type auto outbound settings. Two unpaged
 * lookups list the enabled order types and enabled fund types that are linked to an enabled car
 * brand. A paged query lists car type configs with their configured fund types, order types and
 * dealers. The paged query appends its filters after a fixed WHERE 1=1 in call order. Its brand
 * filter is not bound as a parameter: ToSafeInList builds it from a comma-separated code list.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 按车型设置自动出库
    /// </summary>
    public class DAutoOutAffSetByCarType
    {
        /// <summary>
        /// 采购单类型--品牌关系
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static System.Data.DataTable PurOrderTypeSetLog_Load(IDictionary<string, object> dic)
        {
            var sqlHelper = new SqlQueryParser();
            // DISTINCT in the inner query collapses the repeats that arise when one order type is
            // linked to several brands, so each order type appears once.
            sqlHelper.Sql(@" SELECT *
                            FROM (SELECT   distinct OT.ORDER_TYPE_ID, OT.ORDER_TYPE_NAME
                                    FROM T_MDM_CAR_BRAND          CB,
                                        T_VE_DB_ORDER_TYPE       OT,
                                        T_VE_DB_ORDER_TYPE_BRAND B
                                    WHERE CB.IS_ENABLE = '1'
                                    AND OT.IS_ENABLE = '1'
                                    AND CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                    AND OT.ORDER_TYPE_ID = B.ORDER_TYPE_ID) BB     
                        ");
            return sqlHelper.Query(dic);
        }

        /// <summary>
        /// 资金类型--品牌关系
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static System.Data.DataTable FundTypeSetLog_Load(IDictionary<string, object> dic)
        {
            var sqlHelper = new SqlQueryParser();
            // Unlike the order type query, this one also checks the link table's own IS_ENABLE, so
            // a disabled fund type to brand link hides that fund type.
            sqlHelper.Sql(@"SELECT DISTINCT  PT.PURCASH_TYPE_ID, PT.PURCASH_TYPE_NAME
  FROM T_MDM_CAR_BRAND            CB,
       T_VE_DB_PURCASH_TYPE       PT,
       T_VE_DB_PURCASH_TYPE_BRAND PTB
 WHERE CB.IS_ENABLE = '1'
   AND PT.IS_ENABLE = '1'
   AND PTB.IS_ENABLE = '1'
   AND CB.CAR_BRAND_CODE = PTB.CAR_BRAND_CODE
   AND PT.PURCASH_TYPE_ID = PTB.PURCASH_TYPE_ID ");
            return sqlHelper.Query(dic);
        }

        /// <summary>
        /// 通过车型分页查询设置信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public static IDictionary<string, object> QueryAutoOutAffSetInfoPage(IDictionary<string, object> dicParam)
        {
            var sqlHelper = new SqlQueryParser();
            // BB groups the enabled dealer settings by car config and by fund type and order type
            // combination, joining dealer short names into one string. The left join keeps car
            // types that have no setting, with null BB columns.
            sqlHelper.Sql(@"SELECT AA.CAR_BRAND_CN    /*车辆品牌*/,
       AA.CAR_SERIES_CNCODE    /*车系*/,
       AA.BASE_CAR_SERIES_CNCODE /* 基准车系*/,
       AA.SMALL_CAR_TYPE_CN  /*车型*/,
       AA.CAR_CONFIG_CODE    /*车型18位码#*/,
       BB.PURCASH_TYPES      /*资金类型*/,
       BB.ORDER_TYPES        /*采购单类型*/,
       BB.DLR_NAMES          /*营店*/
  FROM V_VE_BASE_CARTYPECONFIG AA
  LEFT JOIN (SELECT A.CAR_CONFIG_ID, /*车型配置ID*/
                    A.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
                    F_VE_GET_PURCASH_TYPE(A.PURCASH_TYPES) AS PURCASH_TYPES,
                    F_VE_GET_ORDER_TYPE(A.ORDER_TYPES) AS ORDER_TYPES,
                    WMSYS.WM_CONCAT(B.DLR_SHORT_NAME) AS DLR_NAMES
               FROM T_VE_DB_CAROUT_CONFIG A
              INNER JOIN T_MDM_ORG_DLR B
                 ON A.DLR_ID = B.DLR_ID
                AND A.IS_ENABLE = '1'
                AND B.IS_ENABLE = '1'
              WHERE 1 = 1
              GROUP BY A.CAR_CONFIG_ID,
                       A.CAR_CONFIG_CODE,
                       A.PURCASH_TYPES,
                       A.ORDER_TYPES) BB
    ON AA.CAR_CONFIG_ID = BB.CAR_CONFIG_ID
   AND AA. IS_ENABLE = '1'
         WHERE 1=1  ");
            // CAR_BRAND_CODE_LIST is read with the indexer rather than a lookup, so callers must
            // always supply it. Its values are quoted into literals and spliced into the IN list.
            sqlHelper.Sql("  AND AA.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            sqlHelper.Sql("CAR_CONFIG_CODES", "  AND AA.CAR_CONFIG_ID = @CAR_CONFIG_CODES", DbDataType.String);   /*车型*/
            // Both lines are tied to PURCASH_TYPES: the first opens a parenthesis and the second
            // closes it, so they must stay paired. Wrapping both sides in commas matches whole
            // items only: the list '1,13' becomes ',1,13,', which contains ',13,' but not ',3,'.
            sqlHelper.Sql("PURCASH_TYPES", @"     AND ( INSTR(',' || RTRIM(BB.PURCASH_TYPES) || ',',','||@PURCASH_TYPES||',')>=1", DbDataType.String);
            sqlHelper.Sql("PURCASH_TYPES", @"     OR  INSTR(',' || RTRIM(BB.PURCASH_TYPES) || ',',','||@PURCASH_TYPES||',')>=1)", DbDataType.String);   /*资金类型*/

            // Uses the same paired parentheses and whole-item match as the fund type filter,
            // applied to the order type list.
            sqlHelper.Sql("ORDER_TYPES", @"         AND ( INSTR(',' || RTRIM(BB.ORDER_TYPES) || ',',','||@ORDER_TYPES||',')>=1", DbDataType.String);
            sqlHelper.Sql("ORDER_TYPES", @"   OR  INSTR(',' || RTRIM(BB.ORDER_TYPES) || ',',','||@ORDER_TYPES||',')>=1)", DbDataType.String);   /*采购单类型*/
            return sqlHelper.QueryPage(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的编码列表转换为已转义的SQL字符串列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSafeInList(object value)
        {
            // A null value yields an empty string, as does a list whose parts all end up empty.
            if (value == null)
            {
                return string.Empty;
            }

            var items = new List<string>();
            // Each comma-separated part is trimmed, one pair of enclosing single quotes is
            // stripped, empty parts are dropped and any remaining single quote is doubled.
            // Example: "'A', B ,'', O'K" gives 'A','B','O''K', because the bare '' part is
            // skipped.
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
