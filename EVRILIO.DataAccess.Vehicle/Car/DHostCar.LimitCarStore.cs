/*
 * Builds and runs the search for host-factory stock cars that can still be given a host limit.
 * QueryLimitCarStore starts from a fixed SQL select and adds one AND condition for each filter key
 * that is present and non-empty in dicParam. It then appends the ORDER BY and returns either the
 * full result or one page. Filter values reach the SQL in three ways: as bound parameters through
 * the parser, as comma lists quoted by ToInList, or through the shared
 * StringHelper.GetQueryConditionUseOr. All fragments go into one parser in call order, so the
 * ORDER BY must stay after every condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VELTALIX.TEC.Data.Data2;

using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 主机厂车辆数据接口
    /// </summary>
    public partial class DHostCar
    {
        /// <summary>
        /// 查询可限制的主机厂库存车
        /// </summary>
        public IDictionary<String, Object> QueryLimitCarStore(IDictionary<String, String> dicParam)
        {

            // One parser collects all SQL text and named parameters, and each later Sql or Like
            // call appends to it, so the order of the calls is the order of the clauses.
            SqlQueryParser queryParser = new SqlQueryParser();
            // The base set keeps enabled car, store and warehouse rows in move states HS001 or
            // HS082, with a host limit state other than 3 or 4 (null counts as 0) and an assign
            // flag that is null or 0. In the select list, HOST_LIMIT_STATE becomes '0' for null or
            // '0' and '1' for any other value. OFFLINE_PER_DATE and LAST_PRE_INSTOCK_DATE are both
            // formatted from LAST_PRE_INSTOCK_DATE. The text ends inside the WHERE clause, so
            // every later fragment must begin with AND.
            queryParser.Sql(@"SELECT 0 IS_SELECTED,
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               C.CAR_COLOR_NAME || '/' || C.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*车身颜色*/
                               D.CAR_INCOLOR_NAME || '/' || D.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               DC.CAR_BRAND_CODE,
                               DC.ETPT_CAR, /*ETPT车*/
                               DECODE(DC.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                               DC.TRAN_TYPE, /*变速箱类型*/
                               DC.PRDDUCE_ADDR, /*产地*/
                               DC.ENGINE_NO, /*发动机号*/
                               DC.PRODUCE_DATE, /*生产日期( 下线日期或物流下线日期 )*/
                               DC.OFFLINE_DATE, /*下线日期*/
                               DC.CAR_CONFIG_ID, /*车型配置ID*/
                               DC.CAR_COLOR_ID, /*车身颜色ID*/
                               DC.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               DECODE(NVL(DCS.PDI_LIMIT,'0'),'0','否','是') AS PDI_LIMIT,/*主机厂PDI限制*/
                               DCS.VIN, /*VIN码*/
                               DCS.DLR_CODE, /*专营店编码*/
                               DCS.UPDATE_CONTROL_ID, /*并发控制字段*/
                               DCS.CAR_ID, /*车籍ID*/
                               DCS.CAR_STORE_ID, /*库存车ID*/
                               DCS.DLR_ID, /*专营店ID*/
                               DCS.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                               DCS.CAR_STOCK_AREA_ID, /*整车储区ID*/
                               DCS.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                               DCS.MOVE_STATE, /*流转状态*/
                               F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                               DCS.PRE_MOVE_STATE, /*前置流转状态*/
                               TO_CHAR(DCS.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS OFFLINE_PER_DATE, /*下线预定日*/
                               TO_CHAR(DCS.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS LAST_PRE_INSTOCK_DATE,
                               DCS.HOST_QUALITY_STATE, /*主机厂质量状态*/
                               DECODE(NVL(DCS.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                               DECODE(NVL(DCS.HOST_LIMIT_STATE, '0'),'0','0','1') AS HOST_LIMIT_STATE, /*主机厂限制状态*/
                               F_DB_GETLOOKVALUE('VE0213', NVL(DCS.HOST_LIMIT_STATE, '0'), '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                               DCS.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                               DCS.HOST_LIMITR_EASON_ID AS NEW_LIMITR_EASON, /*主机厂限制原因ID*/
                               (SELECT LE.LIMITR_EASON
                                  FROM T_VE_DB_LIMITR_EASON LE
                                 WHERE LE.LIMITR_EASON_ID = DCS.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                               DCS.IF_ONLINE, /*是否在线*/
                               DECODE(DCS.IF_ONLINE, '1', '在线', '在库') IF_ONLINE_NAME, /*是否在线名*/
                               DCS.FIRST_PRE_INSTOCK_DATE, /*第一次预计入库日期*/
                               TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE, 'YYYY/MM/DD') AS FIRST_IN_HOSTSTOCK_DATE, /*主机店第一次入库日期*/
                               TO_CHAR(DCS.LAST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS LAST_IN_HOSTSTOCK_DATE, /*主机店最一次入库日期*/
                               DCS.FIRST_OUT_HOSTSTOCK_DATE, /*主机店第一次出库日期*/
                               DCS.LAST_OUT_HOSTSTOCK_DATE, /*主机店最一次出库日期*/
                               SH.CAR_HOUSE_CODE, /*车辆仓库编码*/
                               DCS.REMARK,
                               SH.CAR_HOUSE_NAME /*车辆仓库名称*/,
                               DC.IS_WATER_CAR /*水侵车*/,
                               DECODE(DC.IS_WATER_CAR, '0', '非水浸车', '1', '水浸车') AS IS_WATER_NAME,
                               (SELECT VA.AREA_NAME
                                  FROM V_CYVATRA_VE_AREA_BRAND VA
                                 WHERE VA.AREA_ID = DCS.AREA_ID
                                   AND VA.CAR_BRAND_CODE = DC.CAR_BRAND_CODE) AS AREA_NAME /*所在区域*/
                          FROM T_MDM_DLR_CAR           DC, /*车辆信息*/
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               V_VE_BASE_CARTYPECONFIG VP,
                               T_MDM_CAR_COLOR         C,
                               T_MDM_CAR_INCOLOR       D
                         WHERE DCS.IS_ENABLE = '1'
                           AND DC.IS_ENABLE = '1'
                           AND SH.IS_ENABLE = '1'
                           AND VP.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND DC.CAR_COLOR_ID = C.CAR_COLOR_ID
                           AND DC.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                           AND DC.CAR_ID = DCS.CAR_ID
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID(+)
                           AND DCS.MOVE_STATE IN ('HS001', 'HS082') /*库存车或PV转出车*/
                           AND NVL(DCS.HOST_LIMIT_STATE, '0') NOT IN ('3', '4') /*非转库和借出限制*/
                           AND NVL(DCS.ASSIGN_FLAG, '0') = '0' /*未分配*/");

            //权限过滤
            if (dicParam.ContainsKey("AREA_ID_LIST") && !String.IsNullOrEmpty(dicParam["AREA_ID_LIST"].ToString()))
            {
                // An area list takes precedence over the per-user fallback below. Stores with a
                // null area are compared as '1', so they match only when '1' is in the list. The
                // list, the column expression and 600 are handed to the shared helper.
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["AREA_ID_LIST"], "nvl(dcs.area_id,'1')", 600));
            }
            else
            {
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    // The fallback is used only when no area list is given. It limits rows to the
                    // areas configured for this user and brand. Quotes are doubled because the
                    // values are formatted straight into the SQL. A missing CAR_BRAND_CODE key
                    // or a null value falls back
                    // to an empty brand.
                    queryParser.Sql(string.Format(@" AND NVL(DCS.AREA_ID,'1') IN (select nvl(us.AREA_ID,'1') 
                            from t_ve_db_zone_user_set us  where 1=1
                            AND us.USER_ID='{0}' and us.car_brand_code='{1}')", dicParam["USER_ID"].Replace("'", "''"), (dicParam.SafeGet("CAR_BRAND_CODE") ?? String.Empty).Replace("'", "''")));
                }
            }

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != String.Empty)
            {
                // The parser gets the key DLR_ID and the placeholder @DLR_ID, and dicParam itself
                // is passed to Query or QueryPage at the end. The brand filter below works the
                // same way.
                queryParser.Sql("DLR_ID", " AND DCS.DLR_ID =@DLR_ID", DbDataType.STRING_TYPE);
            }

            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                queryParser.Sql("CAR_BRAND_CODE", "      AND DC.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.STRING_TYPE);
            }

            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                // A comma after the first character switches to an exact match, so "V1,V2" becomes
                // IN ('V1','V2'). A single value, or one whose only comma is the first character,
                // is matched as a substring with % on both sides.
                if (dicParam["VIN"].ToString().IndexOf(",") > 0)
                {
                    queryParser.Sql(@"AND DCS.VIN IN (" + ToInList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    queryParser.Like("VIN", "AND DCS.VIN LIKE @VIN/*VIN*/", PercentSignStyle.Both);
                }
            }

            if (dicParam.ContainsKey("HOST_LIMITR_EASON_ID") && !string.IsNullOrEmpty(dicParam["HOST_LIMITR_EASON_ID"].ToString()))
            {
                // Null reason IDs are compared as 0, so a list that contains 0 also picks up cars
                // that have no reason.
                queryParser.Sql(@"      AND NVL(DCS.HOST_LIMITR_EASON_ID,0) IN (" + ToInList(dicParam["HOST_LIMITR_EASON_ID"]) + ")");
            }

            if (dicParam.ContainsKey("HOST_QUALITY_STATE") && !string.IsNullOrEmpty(dicParam["HOST_QUALITY_STATE"].ToString()))
            {
                queryParser.Sql("HOST_QUALITY_STATE", "      AND NVL(DCS.HOST_QUALITY_STATE,'A')= @HOST_QUALITY_STATE ", DbDataType.STRING_TYPE);
            }
            if (dicParam.ContainsKey("HOST_LIMIT_STATE") && !string.IsNullOrEmpty(dicParam["HOST_LIMIT_STATE"].ToString()))
            {
                // Null limit states count as '0', in line with the select list. States 3 and 4 are
                // already removed by the base WHERE, so asking for them returns no rows.
                queryParser.Sql(@"      AND NVL(DCS.HOST_LIMIT_STATE,'0') IN (" + ToInList(dicParam["HOST_LIMIT_STATE"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "DC.CAR_CONFIG_ID", 600));
            }

            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                // SUPPLY_STATUS, CAR_COLOR_ID and CAR_INCOLOR_ID all take comma lists that
                // ToInList quotes one by one.
                queryParser.Sql(@"      AND VP.SUPPLY_STATUS IN (" + ToInList(dicParam["SUPPLY_STATUS"].ToString()) + ") ");
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                queryParser.Sql(@"      AND DC.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                queryParser.Sql(@"      AND DC.CAR_INCOLOR_ID IN (" + ToInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ") ");
            }

            if (dicParam.ContainsKey("S_FIRST_IN_STOCK_DATE") && !string.IsNullOrEmpty(dicParam["S_FIRST_IN_STOCK_DATE"]))
            {
                // IF_ONLINE picks the date that is compared: '0' uses the first host stock-in and
                // '1' uses the first planned stock-in. Any other value makes DECODE return null,
                // so such rows drop out whenever this bound is set. The start day is inclusive.
                queryParser.Sql("S_FIRST_IN_STOCK_DATE", "  AND DECODE(DCS.IF_ONLINE,'0',DCS.FIRST_IN_HOSTSTOCK_DATE,'1',DCS.FIRST_PRE_INSTOCK_DATE) >= TO_DATE(@S_FIRST_IN_STOCK_DATE,'YYYY-MM-DD')", DbDataType.STRING_TYPE);
            }
            if (dicParam.ContainsKey("E_FIRST_IN_STOCK_DATE") && !string.IsNullOrEmpty(dicParam["E_FIRST_IN_STOCK_DATE"]))
            {
                // Adding one day keeps the whole end day. An end of day D gives < D+1, so a row
                // dated 23:59:59 on D still matches.
                queryParser.Sql("E_FIRST_IN_STOCK_DATE", "      AND DECODE(DCS.IF_ONLINE,'0',DCS.FIRST_IN_HOSTSTOCK_DATE,'1',DCS.FIRST_PRE_INSTOCK_DATE) < TO_DATE(@E_FIRST_IN_STOCK_DATE,'YYYY-MM-DD')+1", DbDataType.STRING_TYPE);
            }

            if (dicParam.ContainsKey("S_FIRST_IN_HOSTSTOCK_DATE") && !string.IsNullOrEmpty(dicParam["S_FIRST_IN_HOSTSTOCK_DATE"]))
            {
                // Unlike the pair above, this range always uses the first host stock-in date,
                // whatever IF_ONLINE holds.
                queryParser.Sql("S_FIRST_IN_HOSTSTOCK_DATE", "  AND DCS.FIRST_IN_HOSTSTOCK_DATE >= TO_DATE(@S_FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD')", DbDataType.STRING_TYPE);
            }
            if (dicParam.ContainsKey("E_FIRST_IN_HOSTSTOCK_DATE") && !string.IsNullOrEmpty(dicParam["E_FIRST_IN_HOSTSTOCK_DATE"]))
            {
                queryParser.Sql("E_FIRST_IN_HOSTSTOCK_DATE", "  AND DCS.FIRST_IN_HOSTSTOCK_DATE < TO_DATE(@E_FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD')+1", DbDataType.STRING_TYPE);
            }

            if (dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
            {
                // Same IF_ONLINE switch, but applied to the last dates. The start is exclusive (>)
                // and is read as a full date and time.
                queryParser.Sql("BEGIN_DATE", "      AND DECODE(DCS.IF_ONLINE,'0',DCS.LAST_IN_HOSTSTOCK_DATE,'1',DCS.LAST_PRE_INSTOCK_DATE)> TO_DATE(@BEGIN_DATE,'YYYY-MM-DD hh24:mi:ss')", DbDataType.STRING_TYPE);
            }

            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // The end is read with its time and then one day is added. An end of time T on day
                // D therefore admits rows up to T on D+1.
                queryParser.Sql("END_DATE", "      AND DECODE(DCS.IF_ONLINE,'0',DCS.LAST_IN_HOSTSTOCK_DATE,'1',DCS.LAST_PRE_INSTOCK_DATE)<TO_DATE(@END_DATE,'YYYY-MM-DD hh24:mi:ss')+1", DbDataType.STRING_TYPE);
            }

            if (dicParam.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicParam["REMARK"].ToString()))
            {
                // Remark is a substring match with % added on both sides.
                queryParser.Like("REMARK", "AND DCS.REMARK LIKE @REMARK/*VIN*/", PercentSignStyle.Both);
            }

            if (dicParam.ContainsKey("IS_ET_PT") && !string.IsNullOrEmpty(dicParam["IS_ET_PT"].ToString()))
            {
                // Only the exact value ET/PT is bound and matched. Any other non-empty value
                // selects cars whose ETPT_CAR is null.
                if (dicParam["IS_ET_PT"].ToString() == "ET/PT")
                {
                    queryParser.Sql("IS_ET_PT", "      AND DC.ETPT_CAR = @IS_ET_PT", DbDataType.STRING_TYPE);
                }
                else
                {
                    queryParser.Sql("      AND DC.ETPT_CAR IS NULL");
                }
            }
            if (dicParam.ContainsKey("IF_ONLINE") && !string.IsNullOrEmpty(dicParam["IF_ONLINE"].ToString()))
            {
                // Online state and warehouse IDs take comma lists through ToInList.
                queryParser.Sql("      AND DCS.IF_ONLINE IN (" + ToInList(dicParam["IF_ONLINE"]) + ")");
            }


            if (dicParam.ContainsKey("STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["STOCK_HOUSE_ID"].ToString()))
            {
                queryParser.Sql("      AND DCS.CAR_STOCK_HOUSE_ID IN (" + ToInList(dicParam["STOCK_HOUSE_ID"]) + ")");
            }

            // Appended after every filter so that it closes the statement. Rows sort by online
            // state first, then by a date picked through IF_ONLINE.
            queryParser.Sql("  ORDER BY DCS.IF_ONLINE, DECODE(DCS.IF_ONLINE,'0',DCS.LAST_IN_HOSTSTOCK_DATE,'1',DCS.OFFLINE_PER_DATE) ");
            Boolean IsAll = false;

            //是否不分页。1：不分页，其他：分页
            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                // Only IS_ALL equal to "1" turns paging off. A missing or empty key, or any other
                // value, keeps paging.
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    IsAll = true;
                }
            }
            if (IsAll)//不分页
            {
                // For the unpaged case the full result is placed under StaticConstant.DT_RESULT in
                // a new dictionary.
                IDictionary<String, Object> reDic = new Dictionary<String, Object>();
                reDic[StaticConstant.DT_RESULT] = queryParser.Query(dicParam);
                return reDic;
            }
            else//分页
            {
                // For the paged case the parser's own result dictionary is returned as it is.
                return queryParser.QueryPage(dicParam);
            }
        }

        /// <summary>
        /// 将逗号分隔的取值转换为 IN 子句中的字符串常量列表
        /// </summary>
        private static String ToInList(String value)
        {
            // Each comma piece is trimmed and wrapped in single quotes, with any inner quotes
            // doubled. A piece that is already wrapped in quotes is first unwrapped and its
            // doubled quotes undone, so it is not quoted twice. For example, A, 'B''C' gives
            // 'A','B''C'. An empty piece becomes '', and a null value throws on Split, so callers
            // check for empty input before calling.
            return String.Join(",", value.Split(',').Select(part =>
            {
                String item = part.Trim();
                // Requiring at least two characters stops a lone quote from being unwrapped into
                // nothing. Instead it is doubled and wrapped, giving ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                return "'" + item.Replace("'", "''") + "'";
            }).ToArray());
        }
    }
}
