/*
 * Builds and runs one grouped sales count query for the report. It counts sale order detail rows
 * per sales region, dealer, small car type and color, and filters them by brand, by optional
 * dealer, config and color lists, and by a required date type with a date range. Both methods
 * assemble the same SQL text step by step in a SqlQueryParser. The paged method hands the request
 * dictionary to QueryPage and returns a dictionary, while the other hands it to Query and returns
 * a DataTable. A change to the SQL in one method has to be made in the other as well, or paged and
 * full results will differ.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// Holds no fields, so every call builds a fresh SqlQueryParser and no state is shared between
    /// calls or threads.
    /// </summary>
    public class DADCNewCar
    {
        #region 定制车报表
        /// <summary>
        /// 定制车报表分页查询
        /// </summary>
        public IDictionary<string, object> QueryADCNewCarPage(IDictionary<string, string> dicParam)
        {
            // The parser collects SQL fragments in call order, so the SELECT, FROM, WHERE and
            // GROUP BY steps below must be appended in this sequence.
            SqlQueryParser sb = new SqlQueryParser();
            // D comes from the order header's dealer, but the region columns come from DLR, which
            // is joined on the detail row's sale dealer. The car type code and color name
            // subqueries read only I.SMALL_CAR_TYPE_ID and B.CAR_COLOR_ID, which are group keys,
            // so they are valid in the grouped select.
            sb.Sql(@"SELECT DLR.AREA_NAME, 
                               DLR.BIG_AREA_NAME,  
                               DLR.SMALL_AREA_NAME, 
                               DLR.PROVINCE_NAME, 
                               DLR.CITY_NAME, 
                               D.DLR_ID,
                               D.DLR_SHORT_NAME, 
                               (SELECT TPE.SMALL_CAR_TYPE_CODE
                               FROM T_MDM_SMALL_CAR_TYPE TPE
                               WHERE TPE.SMALL_CAR_TYPE_ID = I.SMALL_CAR_TYPE_ID) SMALL_CAR_TYPE_CODE,
                               B.CAR_COLOR_ID,
                               (SELECT CAR_COLOR_NAME
                                  FROM T_MDM_CAR_COLOR 
                                 WHERE CAR_COLOR_ID = B.CAR_COLOR_ID) CAR_COLOR_NAME,
                               COUNT(*) TOTAL 
                          FROM T_MDM_ORG_DLR D
                         INNER JOIN T_VE_BU_SALE_ORDER A ON D.DLR_ID = A.DLR_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON B.SALE_ORDER_ID = A.SALE_ORDER_ID
                         INNER JOIN V_CYVATRA_DLR_ORG_VE  DLR ON  B.SALE_DLR_ID = DLR.DLR_ID
                         INNER JOIN (SELECT A.DLR_ID,B.SMALL_CAR_TYPE_ID, B.CAR_CONFIG_CODE, A.CAR_CONFIG_ID
                                       FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
                                      WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                        ");
            // This brand condition sits inside the open subquery I, before its closing
            // parenthesis, so it narrows the dealer config rows rather than the outer result.
            sb.Sql("CAR_BRAND_CODE", @"              AND A.CAR_BRAND_CODE= @CAR_BRAND_CODE");
            sb.Sql(@"              ) I ON I.CAR_CONFIG_ID =
                                                                                    B.CAR_CONFIG_ID
                                                                                AND I.DLR_ID =
                                                                                    D.DLR_ID
                         INNER JOIN T_VE_CAP_CARTYPE_PLAN J ON J.EIGTEEN_CODE = I.CAR_CONFIG_CODE
                                                         AND J.ISUSE = '1'
                         WHERE 1 = 1 
                        ");
            // The same brand code filters the outer dealer table too, so brand applies both to
            // dealers and to their config rows.
            sb.Sql("CAR_BRAND_CODE", " AND D.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            // Each list filter is added only when its key exists and is non-empty; otherwise that
            // column is not filtered. The text returned by StringHelper.GetQueryConditionUseOr is
            // appended straight into the WHERE clause, so it must begin with a connector such as
            // AND.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID"));
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "I.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "B.CAR_COLOR_ID"));
            }
            // TYPE must be present, or the query is refused with an exception, even when no dates
            // are given.
            if (!dicParam.ContainsKey("TYPE"))
            {
                throw new DataAccessException("日期类型不能为空");
            }
            // Only the exact string "1" selects the order creation date; any other TYPE value
            // filters on the detail row's first gathering date.
            if (dicParam["TYPE"] == "1")
            {
                // The date parameters are dates in YYYY-MM-DD form, and the fixed time suffixes
                // make the range inclusive: it runs from the start of the first day to 23:59:59 on
                // the last day.
                sb.Sql("DATE_START", " AND A.CREATED_DATE >= TO_DATE(@DATE_START||' 00:00:00', 'YYYY-MM-DD HH24:MI:SS')");
                sb.Sql("DATE_END", " AND A.CREATED_DATE <= TO_DATE(@DATE_END||' 23:59:59', 'YYYY-MM-DD HH24:MI:SS')");
            }
            else
            {
                sb.Sql("DATE_START", " AND B.FIRST_GATHERING_DATE >=TO_DATE(@DATE_START||' 00:00:00', 'YYYY-MM-DD HH24:MI:SS')");
                sb.Sql("DATE_END", " AND B.FIRST_GATHERING_DATE <= TO_DATE(@DATE_END||' 23:59:59', 'YYYY-MM-DD HH24:MI:SS')");
            }
            // Groups by small car type ID rather than its code, so two types sharing a code still
            // appear as separate rows. ORDER BY repeats the group keys so the regional hierarchy
            // reads top down.
            sb.Sql(@" GROUP BY DLR.AREA_NAME, 
                                   DLR.BIG_AREA_NAME,  
                                   DLR.SMALL_AREA_NAME, 
                                   DLR.PROVINCE_NAME, 
                                   DLR.CITY_NAME, 
                                   D.DLR_ID,
                                   D.DLR_SHORT_NAME, 
                                  I.SMALL_CAR_TYPE_ID,
                                  B.CAR_COLOR_ID
                         ORDER BY DLR.AREA_NAME, 
                                   DLR.BIG_AREA_NAME,  
                                   DLR.SMALL_AREA_NAME, 
                                   DLR.PROVINCE_NAME, 
                                   DLR.CITY_NAME, 
                                  D.DLR_ID,
                                   D.DLR_SHORT_NAME, 
                                  I.SMALL_CAR_TYPE_ID,
                                  B.CAR_COLOR_ID
                        ");

            // The whole request dictionary is passed on, so paging entries and the bound parameter
            // values travel together in dicParam.
            return sb.QueryPage(dicParam);
        }


        /// <summary>
        /// Runs the same report without paging, for example for export. Its SQL and its TYPE rule
        /// match QueryADCNewCarPage.
        /// </summary>
        public DataTable QueryADCNewCarAll(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sb = new SqlQueryParser();
            sb.Sql(@"SELECT DLR.AREA_NAME, 
                               DLR.BIG_AREA_NAME,  
                               DLR.SMALL_AREA_NAME, 
                               DLR.PROVINCE_NAME, 
                               DLR.CITY_NAME, 
                               D.DLR_ID,
                               D.DLR_SHORT_NAME, 
                               (SELECT TPE.SMALL_CAR_TYPE_CODE
                               FROM T_MDM_SMALL_CAR_TYPE TPE
                               WHERE TPE.SMALL_CAR_TYPE_ID = I.SMALL_CAR_TYPE_ID) SMALL_CAR_TYPE_CODE, 
                               B.CAR_COLOR_ID,
                               (SELECT CAR_COLOR_NAME
                                  FROM T_MDM_CAR_COLOR 
                                 WHERE CAR_COLOR_ID = B.CAR_COLOR_ID) CAR_COLOR_NAME,
                               COUNT(*) TOTAL 
                          FROM T_MDM_ORG_DLR D
                         INNER JOIN T_VE_BU_SALE_ORDER A ON D.DLR_ID = A.DLR_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON B.SALE_ORDER_ID = A.SALE_ORDER_ID
                         INNER JOIN V_CYVATRA_DLR_ORG_VE  DLR ON  B.SALE_DLR_ID = DLR.DLR_ID
                         INNER JOIN (SELECT A.DLR_ID,B.SMALL_CAR_TYPE_ID, B.CAR_CONFIG_CODE, A.CAR_CONFIG_ID
                                       FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
                                      WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                        ");
            sb.Sql("CAR_BRAND_CODE", @"              AND A.CAR_BRAND_CODE= @CAR_BRAND_CODE ");
            sb.Sql(@"              ) I ON I.CAR_CONFIG_ID =
                                                                                    B.CAR_CONFIG_ID
                                                                                AND I.DLR_ID =
                                                                                    D.DLR_ID
                         INNER JOIN T_VE_CAP_CARTYPE_PLAN J ON J.EIGTEEN_CODE = I.CAR_CONFIG_CODE
                                                         AND J.ISUSE = '1'
                         WHERE 1 = 1 
                        ");
            sb.Sql("CAR_BRAND_CODE", " AND D.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID"));
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "I.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "B.CAR_COLOR_ID"));
            }
            if (!dicParam.ContainsKey("TYPE"))
            {
                throw new DataAccessException("日期类型不能为空");
            }
            if (dicParam["TYPE"] == "1")
            {
                sb.Sql("DATE_START", " AND A.CREATED_DATE >= TO_DATE(@DATE_START||' 00:00:00', 'YYYY-MM-DD HH24:MI:SS')");
                sb.Sql("DATE_END", " AND A.CREATED_DATE <= TO_DATE(@DATE_END||' 23:59:59', 'YYYY-MM-DD HH24:MI:SS')");
            }
            else
            {
                sb.Sql("DATE_START", " AND B.FIRST_GATHERING_DATE >=TO_DATE(@DATE_START||' 00:00:00', 'YYYY-MM-DD HH24:MI:SS')");
                sb.Sql("DATE_END", " AND B.FIRST_GATHERING_DATE <= TO_DATE(@DATE_END||' 23:59:59', 'YYYY-MM-DD HH24:MI:SS')");
            }
            sb.Sql(@" GROUP BY DLR.AREA_NAME, 
                                   DLR.BIG_AREA_NAME,  
                                   DLR.SMALL_AREA_NAME, 
                                   DLR.PROVINCE_NAME, 
                                   DLR.CITY_NAME, 
                                   D.DLR_ID,
                                   D.DLR_SHORT_NAME, 
                                  I.SMALL_CAR_TYPE_ID,
                                  B.CAR_COLOR_ID
                         ORDER BY DLR.AREA_NAME, 
                                   DLR.BIG_AREA_NAME,  
                                   DLR.SMALL_AREA_NAME, 
                                   DLR.PROVINCE_NAME, 
                                   DLR.CITY_NAME, 
                                  D.DLR_ID,
                                   D.DLR_SHORT_NAME, 
                                  I.SMALL_CAR_TYPE_ID,
                                  B.CAR_COLOR_ID
                        ");

            // Returns every grouped row at once, and the row count is not limited here.
            return sb.Query(dicParam);
        }
        #endregion
    }
}
