/*
 * Builds and runs a query for dealer car stock rows that are eligible for the host plant's
 * long-stock limit, returning either every matching row or one page. A `SqlQueryParser` collects
 * SQL text in call order: first one of two base SELECTs chosen by `CAR_TYPE`, then optional filter
 * fragments taken from `dicParam`. Some fragments reference named parameters such as `@DLR_ID`,
 * and the same dictionary is passed to `Query` or `QueryPage` when the SQL runs. Other fragments
 * are built as text by `StringHelper.GetQueryConditionUseOr` or `ToSqlInList`, or have values
 * inlined with `string.Format`.
 */
using System;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;


namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        /// <summary>
        /// Returns a dictionary in both modes. With `IS_ALL` equal to "1", the full result is
        /// stored under `StaticConstant.DT_RESULT`; otherwise the method returns whatever
        /// `qg.QueryPage` produces for the same SQL. `CAR_TYPE` and `DLR_ID` are read through the
        /// indexer without a `ContainsKey` check, so both keys must be present.
        /// </summary>
        public IDictionary<string, object> QueryLongStoreLimitPage(IDictionary<string, string> dicParam)
        {
            // Fragments are joined in the order they are appended, so the base SELECT must go in
            // first and every later filter must start with AND.
            SqlQueryParser qg = new SqlQueryParser();
            // `CAR_TYPE` "1" lists cars in stock, meaning `IF_ONLINE` is null or '0'. The
            // warehouse table C is inner-joined here, so a store row whose `CAR_STOCK_HOUSE_ID`
            // has no match in C is left out.
            if (dicParam["CAR_TYPE"].ToString() == "1")//在库车辆
            {
                // WHERE 1 = 1 lets every optional filter appended below begin with AND. Both base
                // queries keep only rows with `MOVE_STATE` 'HS001' that are not yet assigned (a
                // null `ASSIGN_FLAG` counts as '0') and whose `HOST_LIMIT_STATE` is not '3' or
                // '4'; a null limit state counts as '0' and is kept.
                qg.Sql(@"SELECT 0 IS_SELECTED,
                                       M.CAR_ID /*车籍ID*/,
                                       M.VIN /*VIN*/,
                                       M.CAR_BRAND_CODE /*品牌编码*/,
                                       E.CAR_BRAND_CN,
                                       M.ETPT_CAR /*ETPT车*/,
                                       DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                       M.CAR_COLOR_ID /*车身颜色ID*/,
                                       M.CAR_COLOR_CODE /*车身颜色编码*/,
                                       M.CAR_COLOR_NAME /*车身颜色名称*/,
                                       E.CAR_COLOR_NAMECODE AS CAR_COLOR_NAME_CODE /*车身颜色名称编码*/,
                                       M.CAR_CONFIG_CODE /*车型配置编码*/,
                                       M.CAR_CONFIG_ID /*车型配置ID*/,
                                       M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                       M.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                       M.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                       E.CAR_INCOLOR_NAMECODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称编码*/,
                                       M.ENGINE_NO /*发动机号*/,
                                       A.DLR_ID /*专营店ID*/,
                                       A.CAR_STORE_ID /*库存车ID*/,
                                       A.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
                                       C.CAR_HOUSE_NAME /*整车仓库名称*/,
                                       A.CAR_STOCK_AREA_ID /*整车储区ID*/,
                                       A.CAR_STOCK_PLACE_ID /*整车储位ID*/,
                                       A.MOVE_STATE /*流转状态*/,
                                       TO_CHAR(A.OFFLINE_PER_DATE, 'YYYY/MM/DD') AS OFFLINE_PER_DATE /*下线预定日*/,
                                       A.HOST_QUALITY_STATE /*主机厂质量状态*/,
                                       f_db_getlookvalue('VE0007', A.HOST_QUALITY_STATE, '') AS HOST_QUALITY_STATE_NAME,
                                       A.HOST_LIMIT_STATE /*主机厂限制状态*/,
                                       A.HOST_LIMITR_EASON_ID /*主机厂限制原因ID*/,
                                       A.UPDATE_CONTROL_ID,
                                       A.REMARK,
                                       A.ASSIGN_FLAG /*采购分配标志*/,
                                       A.LONG_STORE_LIMIT /*主机厂长库存限制*/,
                                       DECODE(A.LONG_STORE_LIMIT, '0', '非长库存', '1', '长库存') AS LONG_STORE_LIMIT_NAME,
                                       A.IF_ONLINE /*是否在线*/,
                                       DECODE(A.IF_ONLINE, '0', '在库车辆', '1', '在线车辆') AS IF_ONLINE_NAME,
                                       TO_CHAR(A.LAST_IN_HOSTSTOCK_DATE, 'YYYY/MM/DD HH24:MI:SS') AS LAST_IN_HOSTSTOCK_DATE,
                                       E.SMALL_CAR_TYPE_CODE /*车型*/,
                                       (SELECT VA.AREA_NAME
                                          FROM V_CYVATRA_VE_AREA_BRAND VA
                                         WHERE VA.AREA_ID = A.AREA_ID
                                           AND VA.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME /*所在区域*/,
                                       E.CAR_SERIES_CNCODE /*车系*/,
                                       E.BASE_SERIES_CNCODE /*基准车系*/
                                  FROM T_MDM_DLR_CAR                M,
                                       T_MDM_DLR_CAR_STORE          A,
                                       T_VE_DB_CAR_STOCK_HOUSE      C,
                                       V_VE_BASE_CARTYPECONFIGCOLOR E
                                 WHERE 1 = 1
                                   AND M.VIN = A.VIN
                                   AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                   AND M.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = E.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                                   AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID
                                   AND A.MOVE_STATE = 'HS001' /*流转状态=1 在库车辆*/
                                   AND NVL(A.ASSIGN_FLAG, '0') = '0' /*还未分配*/
                                   AND NVL(A.HOST_LIMIT_STATE, '0') NOT IN ('3', '4') /*主机厂限制状态*/
                                   AND NVL(IF_ONLINE, '0') = '0' /*是否在线*/                  
                        ");
                // An explicit area list takes priority. The user-based area restriction below is
                // applied only when no list is given. `nvl(A.AREA_ID,'1')` maps a null area to
                // '1', so such rows still match when '1' is in the list.
                if (dicParam.ContainsKey("AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["AREA_ID_LIST"].ToString()))
                {
                    // The list string and the column expression go to
                    // `StringHelper.GetQueryConditionUseOr`, and its returned fragment is appended
                    // unchanged.
                    qg.Sql(StringHelper.GetQueryConditionUseOr(dicParam["AREA_ID_LIST"], "nvl(A.AREA_ID,'1')", 600));
                }
                else
                {
                    // With neither an area list nor a user, no area restriction is added and all
                    // areas match.
                    if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                    {
                        // The user and brand values are written straight into the SQL text with
                        // each single quote doubled, so O'Neil becomes 'O''Neil' inside the
                        // literal. A null value becomes an empty literal. `CAR_BRAND_CODE` is read
                        // through the indexer here, so the key must exist whenever `USER_ID` is
                        // set.
                        qg.Sql(string.Format(@" AND NVL(A.AREA_ID, '1') IN
                                                       (SELECT US.AREA_ID
                                                          FROM T_VE_DB_ZONE_USER_SET  US
                                                         WHERE 1 = 1
                                                           AND US.USER_ID = '{0}'
                                                           AND US.CAR_BRAND_CODE = '{1}')", (dicParam["USER_ID"] ?? string.Empty).Replace("'", "''"), (dicParam["CAR_BRAND_CODE"] ?? string.Empty).Replace("'", "''")));
                    }
                }
                // The dates are compared as YYYYMMDD text, so the parameters must use that exact
                // 8-digit form for the text order to match date order. `BEGIN_DATE` is inclusive
                // and `END_DATE` is exclusive, which means a row stocked on the `END_DATE` day is
                // not returned. For in-stock cars the range applies to the last host-stock entry
                // date.
                if (dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString())) qg.Sql("BEGIN_DATE", "AND TO_CHAR( A.LAST_IN_HOSTSTOCK_DATE,'YYYYMMDD')>=@BEGIN_DATE");
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString())) qg.Sql("END_DATE", "AND TO_CHAR( A.LAST_IN_HOSTSTOCK_DATE,'YYYYMMDD')<@END_DATE");
            }
            else if (dicParam["CAR_TYPE"].ToString() == "2")//在线车辆
            {
                // `CAR_TYPE` "2" lists online cars, meaning `IF_ONLINE` = '1'. Here the warehouse
                // join uses Oracle's (+) outer-join marker, so cars without a matching warehouse
                // row still appear, with a null `CAR_HOUSE_NAME`.
                qg.Sql(@"SELECT 0 IS_SELECTED,
                                       M.CAR_ID /*车籍ID*/,
                                       M.VIN /*VIN*/,
                                       M.CAR_BRAND_CODE /*品牌编码*/,
                                       E.CAR_BRAND_CN,
                                       M.ETPT_CAR /*ETPT车*/,
                                       DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                       M.CAR_COLOR_ID /*车身颜色ID*/,
                                       M.CAR_COLOR_CODE /*车身颜色编码*/,
                                       M.CAR_COLOR_NAME /*车身颜色名称*/,
                                       E.CAR_COLOR_NAMECODE AS CAR_COLOR_NAME_CODE /*车身颜色名称编码*/,
                                       M.CAR_CONFIG_CODE /*车型配置编码*/,
                                       M.CAR_CONFIG_ID /*车型配置ID*/,
                                       M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                       M.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                       M.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                       E.CAR_INCOLOR_NAMECODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称编码*/,
                                       M.ENGINE_NO /*发动机号*/,
                                       A.DLR_ID /*专营店ID*/,
                                       A.CAR_STORE_ID /*库存车ID*/,
                                       A.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
                                       C.CAR_HOUSE_NAME /*整车仓库名称*/,
                                       A.CAR_STOCK_AREA_ID /*整车储区ID*/,
                                       A.CAR_STOCK_PLACE_ID /*整车储位ID*/,
                                       A.UPDATE_CONTROL_ID,
                                       TO_CHAR(A.LAST_IN_HOSTSTOCK_DATE, 'YYYY/MM/DD HH24:MI:SS') AS LAST_IN_HOSTSTOCK_DATE,
                                       A.REMARK,
                                       A.MOVE_STATE /*流转状态*/,
                                       TO_CHAR(A.OFFLINE_PER_DATE, 'YYYY/MM/DD') AS OFFLINE_PER_DATE /*下线预定日*/,
                                       A.HOST_QUALITY_STATE /*主机厂质量状态*/,
                                       f_db_getlookvalue('VE0007', A.HOST_QUALITY_STATE, '') AS HOST_QUALITY_STATE_NAME,
                                       A.HOST_LIMIT_STATE /*主机厂限制状态*/,
                                       A.HOST_LIMITR_EASON_ID /*主机厂限制原因ID*/,
                                       A.ASSIGN_FLAG /*采购分配标志*/,
                                       A.LONG_STORE_LIMIT /*主机厂长库存限制*/,
                                       DECODE(A.LONG_STORE_LIMIT, '0', '非长库存', '1', '长库存') AS LONG_STORE_LIMIT_NAME,
                                       A.IF_ONLINE /*是否在线*/,
                                       DECODE(A.IF_ONLINE, '0', '在库车辆', '1', '在线车辆') AS IF_ONLINE_NAME,
                                       (SELECT VA.AREA_NAME
                                          FROM V_CYVATRA_VE_AREA_BRAND VA
                                         WHERE VA.AREA_ID = A.AREA_ID
                                           AND VA.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME /*所在区域*/,
                                       E.SMALL_CAR_TYPE_CODE /*车型*/,
                                       E.CAR_SERIES_CNCODE /*车系*/,
                                       E.BASE_SERIES_CNCODE /*基准车系*/
                                  FROM T_MDM_DLR_CAR                M,
                                       T_MDM_DLR_CAR_STORE          A,
                                       T_VE_DB_CAR_STOCK_HOUSE      C,
                                       V_VE_BASE_CARTYPECONFIGCOLOR E
                                 WHERE 1 = 1
                                   AND M.VIN = A.VIN
                                   AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                   AND M.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                                   AND M.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                                   AND M.CAR_COLOR_ID = E.CAR_COLOR_ID
                                   AND A.CAR_STOCK_HOUSE_ID = C.CAR_STOCK_HOUSE_ID(+)
                                   AND A.MOVE_STATE = 'HS001' /*流转状态=HS001 在库车辆*/
                                   AND NVL(A.ASSIGN_FLAG, '0') = '0' /*还未分配*/
                                   AND NVL(A.HOST_LIMIT_STATE, '0') NOT IN ('3', '4') /*主机厂限制状态*/
                                   AND NVL(IF_ONLINE, '0') = '1' /*是否在线*/
                        ");
                // Same area rule as the in-stock branch: an explicit list wins; otherwise the
                // areas configured for the user and brand apply.
                if (dicParam.ContainsKey("AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["AREA_ID_LIST"].ToString()))
                {
                    qg.Sql(StringHelper.GetQueryConditionUseOr(dicParam["AREA_ID_LIST"], "nvl(A.AREA_ID,'1')", 600));
                }
                else
                {
                    if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                    {
                        // Same quote-doubling inline filter as in the in-stock branch;
                        // `CAR_BRAND_CODE` must exist when `USER_ID` is given.
                        qg.Sql(string.Format(@" AND NVL(A.AREA_ID, '1') IN
                                                       (SELECT US.AREA_ID
                                                          FROM T_VE_DB_ZONE_USER_SET  US
                                                         WHERE 1 = 1
                                                           AND US.USER_ID = '{0}'
                                                           AND US.CAR_BRAND_CODE = '{1}')", (dicParam["USER_ID"] ?? string.Empty).Replace("'", "''"), (dicParam["CAR_BRAND_CODE"] ?? string.Empty).Replace("'", "''")));
                    }
                }
                // For online cars the same inclusive-begin, exclusive-end YYYYMMDD range is
                // applied to the planned offline date instead of the stock entry date.
                if (dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString())) qg.Sql("BEGIN_DATE", "AND TO_CHAR( A.OFFLINE_PER_DATE,'YYYYMMDD')>=@BEGIN_DATE");
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString())) qg.Sql("END_DATE", "AND TO_CHAR( A.OFFLINE_PER_DATE,'YYYYMMDD')<@END_DATE");
            }
            dicParam["DLR_ID"] = dicParam["DLR_ID"];
            // The dealer filter is added on every call and bound from `DLR_ID` in the dictionary,
            // so results are always limited to one dealer value.
            qg.Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID/*主机厂ID*/");
            // Brand is bound as a parameter and matched exactly. This is separate from the inlined
            // brand used in the user-area subquery.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString())) qg.Sql("CAR_BRAND_CODE", "AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌编码*/");
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // `IndexOf(",") > 0` means a comma somewhere after the first character. For
                // example, "V1,V2" becomes an exact IN list built by `ToSqlInList`. A single value
                // such as "V1" goes to `qg.Like`. A value starting with a comma, such as ",V1",
                // gives index 0 and also takes the LIKE path.
                if (dicParam["VIN"].IndexOf(",")>0)
                {
                    qg.Sql(" AND M.VIN IN (" + ToSqlInList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    qg.Like("VIN", " AND M.VIN LIKE @VIN");
                }
            }
            // Configuration, body colour and interior colour filters each pass the raw parameter
            // string to the same OR-condition helper as the area list, with the column expression
            // as the second argument.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                qg.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                // The supply-status filter applies to the configuration/colour view E, not to the
                // car row. Its values are concatenated into the SQL through `ToSqlInList` rather
                // than bound.
                qg.Sql("AND E.SUPPLY_STATUS IN (" + ToSqlInList(dicParam["SUPPLY_STATUS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                qg.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "M.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                qg.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "M.CAR_INCOLOR_ID", 600));
            }
            // The warehouse filter is also built as a text IN list. For online cars, rows
            // outer-joined without a warehouse have a null `CAR_STOCK_HOUSE_ID` and so cannot
            // match it.
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"].ToString())) qg.Sql("AND A.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["CAR_STOCK_HOUSE_ID"].ToString()) + ")");
            // Quality state and long-stock limit are exact matches bound from the dictionary; an
            // empty value adds no clause.
            if (dicParam.ContainsKey("HOST_QUALITY_STATE") && !string.IsNullOrEmpty(dicParam["HOST_QUALITY_STATE"].ToString())) qg.Sql("HOST_QUALITY_STATE", "AND A.HOST_QUALITY_STATE = @HOST_QUALITY_STATE/*主机厂质量状态*/");
            if (dicParam.ContainsKey("LONG_STORE_LIMIT") && !string.IsNullOrEmpty(dicParam["LONG_STORE_LIMIT"].ToString())) qg.Sql("LONG_STORE_LIMIT", "AND A.LONG_STORE_LIMIT = @LONG_STORE_LIMIT/*主机厂长库存限制*/");
            // Only the string "1" selects the unpaged mode. A missing key, an empty string or any
            // other value falls through to paging.
            bool is_All = false;
            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    is_All=true;
                }
            }
            if (is_All)// 查所有
            {
                IDictionary<string, object> dr = new Dictionary<string, object>();
                // The complete result of `qg.Query` is wrapped under `StaticConstant.DT_RESULT`,
                // so this mode also hands back a dictionary, like the paged mode.
                dr[StaticConstant.DT_RESULT] = qg.Query(dicParam);
                return dr;
            }
            else
            {
                // `QueryPage` receives the same dictionary that supplied the named parameter
                // values above.
                return qg.QueryPage(dicParam);
            }
        }
    }
}
