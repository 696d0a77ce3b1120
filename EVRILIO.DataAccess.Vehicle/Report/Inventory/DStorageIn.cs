/*
 * Builds the vehicle inbound detail report. Each row is an in-store order detail line joined to
 * the dealer car, its store record, its configuration and colour view and its stock house,
 * together with the area name and a readable inbound-type label. QueryStorgeIn returns all
 * matching rows through SqlQueryParser.Query, while QueryStorgeInByPage adds the same conditions
 * and ordering but returns SqlQueryParser.QueryPage's result. Optional filters come from dicParam:
 * some are bound as @ parameters through the keyed Sql overload, some are expanded by
 * StringHelper.GetQueryConditionUseOr, and the rest are written into the SQL text after
 * EscapeSqlLiteral or ToSqlInList doubles their single quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Collections;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// 车辆明细表数据访问类
    /// </summary>
    public class DStorageIn
    {
        /// <summary>
        /// 车辆明细表查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryStorgeIn(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();          
            // B, E and F are joined by VIN, and F's configuration, colour and interior colour must
            // match one row of C. The EXISTS keeps only lines whose dealer has an enabled
            // T_MDM_ORG_DLR record with COMP_TYPE 'P', and the NOT IN drops codes '1' to '8', 'H2'
            // and 'H3'. DECODE gives H4, H5, H6 and H20 their own labels, and any other remaining
            // code, such as 'H1', gets the default label. AREA_NAME is null when no row matches
            // the area and brand.
            sqlParser.Sql(
                        @"SELECT E.AREA_ID,
                                (SELECT W.AREA_NAME
                                    FROM V_CYVATRA_VE_AREA_BRAND W
                                    WHERE W.AREA_ID = E.AREA_ID
                                    AND W.CAR_BRAND_CODE = F.CAR_BRAND_CODE) AS AREA_NAME,
                                C.CAR_BRAND_CN,
                                C.CAR_SERIES_CNCODE,
                                C.BASE_SERIES_CNCODE,
                                C.SMALL_CAR_TYPE_CN,
                                C.CAR_CONFIG_CODE,
                                C.CAR_COLOR_NAMECODE,
                                C.CAR_INCOLOR_NAMECODE,
                                B.VIN,
                                F.ENGINE_NO,
                                TO_CHAR(B.CREATED_DATE, 'YYYY-MM-DD HH24:MI') AS INHOUSEDATE,
                                TO_CHAR(E.FIRST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI') AS FIRST_PRE_INSTOCK_DATE,
                                TO_CHAR(E.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI') AS LAST_PRE_INSTOCK_DATE,
                                D.CAR_HOUSE_NAME,
                                DECODE(B.INSTOCK_TYPE,
                                        'H4',
                                        '转入入库',
                                        'H5',
                                        '借入入库',
                                        'H6',
                                        '销退入库',
                                        'H20',
                                        '报废冲销入库',
                                        '正常入库') AS INSTOCK_TYPE,
                                '' AS REMARK
                            FROM T_VE_BU_IN_STORE_ORDER_D     B,
                                V_VE_BASE_CARTYPECONFIGCOLOR C,
                                T_VE_DB_CAR_STOCK_HOUSE      D,
                                T_MDM_DLR_CAR_STORE          E,
                                T_MDM_DLR_CAR                F
                            WHERE B.VIN = E.VIN
                            AND E.VIN = F.VIN
                            AND F.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND F.CAR_COLOR_ID = C.CAR_COLOR_ID
                            AND F.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                            AND B.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
                            AND EXISTS
                            (SELECT '1'
                                    FROM T_MDM_ORG_DLR T
                                    WHERE T.COMP_TYPE = 'P'
                                    AND T.DLR_ID = B.DLR_ID
                                    AND T.IS_ENABLE = '1')
                            AND B.INSTOCK_TYPE NOT IN
                                ( '1', '2', '3', '4', '5', '6', '7', '8','H3','H2')
                        ");

            //品牌
            sqlParser.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE");  
            //销区
            if (dicParam.ContainsKey("AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["AREA_ID_LIST"].ToString()))
            {
                // A non-empty AREA_ID_LIST takes priority, and the user's zone settings below are
                // then not consulted. The column is wrapped in nvl(...,'1'), so a car with no area
                // is compared as area '1'.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["AREA_ID_LIST"], "nvl(E.area_id,'1')", 600));
            }
            else
            {
                // Without an area list, the filter falls back to the areas set up for USER_ID in
                // t_ve_db_zone_user_set; when neither key is filled, no area condition is added.
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    // Both sides are wrapped in NVL(...,'1'), so a car with a null area matches a
                    // zone row with a null area and also a zone row whose area is '1'. The brand
                    // restriction is added only when CAR_BRAND_CODE has a value. Both values are
                    // inlined as literals after EscapeSqlLiteral, so a USER_ID of ab'c is written
                    // as 'ab''c'.
                    sqlParser.Sql(string.Format(@" AND NVL(E.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
                            from t_ve_db_zone_user_set us  where 1=1
                            AND us.USER_ID='{0}'{1})", EscapeSqlLiteral(dicParam["USER_ID"]), !string.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE")) ? string.Format(" and us.car_brand_code='{0}'", EscapeSqlLiteral(dicParam["CAR_BRAND_CODE"])) : ""));
                }
            }
            //入库类型
            sqlParser.Sql("INSTOCK_TYPE", "   AND B.INSTOCK_TYPE IN (@INSTOCK_TYPE)");
            //车型可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // Configuration IDs are expanded by GetQueryConditionUseOr, while the colour and
                // interior IDs below go through ToSqlInList.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "C.CAR_CONFIG_ID", 600));
            }
            //车色可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // The caller passes comma-separated IDs, and ToSqlInList quotes each one, so A,'B'
                // becomes IN ('A','B').
                sqlParser.Sql("  AND C.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
            }
            //内饰可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sqlParser.Sql(" AND C.CAR_INCOLOR_ID IN  (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }
            //仓库可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), "D.CAR_STOCK_HOUSE_ID", 600));
            }
            //入库时间
            sqlParser.Sql("BEGIN_DATE", "   AND B.IN_STOCK_DATE >= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            // The end bound is midnight of the day after END_DATE, so the whole END_DATE day is
            // included, while the begin bound is inclusive from its own midnight; the two date
            // pairs below follow the same pattern.
            sqlParser.Sql("END_DATE", "     AND B.IN_STOCK_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD') + 1 ");
            //首次预入库时间
            sqlParser.Sql("FIRST_BEGIN", "  AND E.FIRST_PRE_INSTOCK_DATE >= TO_DATE(@FIRST_BEGIN,'YYYY-MM-DD')");
            sqlParser.Sql("FIRST_END", "    AND E.FIRST_PRE_INSTOCK_DATE < TO_DATE(@FIRST_END,'YYYY-MM-DD') + 1 ");
            //最后预入库时间
            sqlParser.Sql("LAST_BEGIN", "   AND E.LAST_PRE_INSTOCK_DATE >= TO_DATE(@LAST_BEGIN,'YYYY-MM-DD')");
            sqlParser.Sql("LAST_END", "     AND E.LAST_PRE_INSTOCK_DATE < TO_DATE(@LAST_END,'YYYY-MM-DD') + 1 ");

            // ORDER BY has to follow every WHERE condition, so it is appended after all the
            // filters.
            sqlParser.Sql(@" ORDER BY C.CAR_BRAND_CN,
                                  D.CAR_HOUSE_NAME,
                                  C.CAR_CONFIG_CODE,
                                  B.CREATED_DATE
                        ");

            // The same dicParam that chose the fragments is passed to Query along with them.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 车辆明细表查询分页
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryStorgeInByPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();       
            // Uses the same select, joins, exclusions and label mapping as QueryStorgeIn. The NOT
            // IN lists the same ten codes in a different order, and the area filter is appended
            // after the vehicle filters; neither difference changes the result, because all
            // conditions are joined with AND.
            sqlParser.Sql(
                        @"SELECT E.AREA_ID,
                               (SELECT W.AREA_NAME
                                  FROM V_CYVATRA_VE_AREA_BRAND W
                                 WHERE W.AREA_ID = E.AREA_ID
                                   AND W.CAR_BRAND_CODE = F.CAR_BRAND_CODE) AS AREA_NAME,
                               C.CAR_BRAND_CN,
                               C.CAR_SERIES_CNCODE,
                               C.BASE_SERIES_CNCODE,
                               C.SMALL_CAR_TYPE_CN,
                               C.CAR_CONFIG_CODE,
                               C.CAR_COLOR_NAMECODE,
                               C.CAR_INCOLOR_NAMECODE,
                               B.VIN,
                               F.ENGINE_NO,
                               TO_CHAR(B.CREATED_DATE, 'YYYY-MM-DD HH24:MI') AS INHOUSEDATE,
                               TO_CHAR(E.FIRST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI') AS FIRST_PRE_INSTOCK_DATE,
                               TO_CHAR(E.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI') AS LAST_PRE_INSTOCK_DATE,
                               D.CAR_HOUSE_NAME,
                               DECODE(B.INSTOCK_TYPE,
                                        'H4',
                                        '转入入库',
                                        'H5',
                                        '借入入库',
                                        'H6',
                                        '销退入库',
                                        'H20',
                                        '报废冲销入库',
                                        '正常入库') AS INSTOCK_TYPE,
                               '' AS REMARK
                          FROM T_VE_BU_IN_STORE_ORDER_D     B,
                               V_VE_BASE_CARTYPECONFIGCOLOR C,
                               T_VE_DB_CAR_STOCK_HOUSE      D,
                               T_MDM_DLR_CAR_STORE          E,
                               T_MDM_DLR_CAR                F
                         WHERE B.VIN = E.VIN
                           AND E.VIN = F.VIN
                           AND F.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND F.CAR_COLOR_ID = C.CAR_COLOR_ID
                           AND F.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           AND B.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
                           AND EXISTS
                         (SELECT '1'
                                  FROM T_MDM_ORG_DLR T
                                 WHERE T.COMP_TYPE = 'P'
                                   AND T.DLR_ID = B.DLR_ID
                                   AND T.IS_ENABLE = '1')
                           AND B.INSTOCK_TYPE NOT IN
                               ( '1', '2', '3', '4', '5', '6', '7', '8','H2','H3')
                        ");
            //品牌
            sqlParser.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE");  
            //入库类型
            sqlParser.Sql("INSTOCK_TYPE", "   AND B.INSTOCK_TYPE IN (@INSTOCK_TYPE)");
            //车型可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "C.CAR_CONFIG_ID", 600));
            }
            //车色可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sqlParser.Sql("  AND C.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
            }
            //内饰可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sqlParser.Sql(" AND C.CAR_INCOLOR_ID IN  (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }
            //仓库可多选，传一个拼好的串
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), "D.CAR_STOCK_HOUSE_ID", 600));
            }
            //销区
            if (dicParam.ContainsKey("AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["AREA_ID_LIST"].ToString()))
            {
                // AREA_ID_LIST takes priority over the USER_ID zone fallback, as in QueryStorgeIn.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["AREA_ID_LIST"], "nvl(E.area_id,'1')", 600));
            }
            else
            {
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    // Uses the same NVL-based zone fallback and quote escaping as QueryStorgeIn.
                    sqlParser.Sql(string.Format(@" AND NVL(E.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
                            from t_ve_db_zone_user_set us  where 1=1
                            AND us.USER_ID='{0}'{1})", EscapeSqlLiteral(dicParam["USER_ID"]), !string.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE")) ? string.Format(" and us.car_brand_code='{0}'", EscapeSqlLiteral(dicParam["CAR_BRAND_CODE"])) : ""));
                }
            }
            //入库时间
            sqlParser.Sql("BEGIN_DATE", "   AND B.IN_STOCK_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            // Uses the same exclusive next-day end bound as QueryStorgeIn.
            sqlParser.Sql("END_DATE", "     AND B.IN_STOCK_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD') + 1 ");
            //首次预入库时间
            sqlParser.Sql("FIRST_BEGIN", "  AND E.FIRST_PRE_INSTOCK_DATE >= TO_DATE(@FIRST_BEGIN,'YYYY-MM-DD')");
            sqlParser.Sql("FIRST_END", "    AND E.FIRST_PRE_INSTOCK_DATE < TO_DATE(@FIRST_END,'YYYY-MM-DD') + 1 ");
            //最后预入库时间
            sqlParser.Sql("LAST_BEGIN", "   AND E.LAST_PRE_INSTOCK_DATE >= TO_DATE(@LAST_BEGIN,'YYYY-MM-DD')");
            sqlParser.Sql("LAST_END", "     AND E.LAST_PRE_INSTOCK_DATE < TO_DATE(@LAST_END,'YYYY-MM-DD') + 1 ");

            sqlParser.Sql(@" ORDER BY C.CAR_BRAND_CN,
                                  D.CAR_HOUSE_NAME,
                                  C.CAR_CONFIG_CODE,
                                  B.CREATED_DATE
                        ");

            // Unlike QueryStorgeIn, this returns QueryPage's dictionary rather than a DataTable.
            return sqlParser.QueryPage(dicParam);
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays one literal inside '...'; for example,
            // ab'c becomes ab''c. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的值串转换为带引号的SQL IN列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlInList(string value)
        {
            // Items come from splitting on every comma. Callers check for a non-empty value first,
            // since Split on null would throw.
            List<string> items = new List<string>();
            foreach (string part in value.Split(','))
            {
                string item = part.Trim();
                // One pair of surrounding quotes is stripped so that already-quoted input is not
                // quoted twice. The length check keeps a lone ' from reaching Substring with a
                // negative length, which would throw.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // For example, the input A, 'B',C'D yields 'A','B','C''D' after trimming,
                // stripping and escaping.
                items.Add("'" + EscapeSqlLiteral(item) + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
