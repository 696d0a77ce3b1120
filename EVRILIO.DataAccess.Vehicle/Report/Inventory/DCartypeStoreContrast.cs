/*
 * Builds and runs a dealer-level inventory comparison that lists, per dealer and month, quantities
 * by brand, series, model, configuration and exterior and interior colour. An inline view unions
 * two daily-stock sources. One is central storage rows, whose dealer id is derived from the brand
 * code. The other is dealer-store rows limited to a fixed set of store types. The view is joined
 * to the dealer organisation view B for region, province and city names and sorted by B's ordering
 * columns. SQL text is appended to a SqlQueryParser strictly in order, and dicParam both switches
 * optional filters on and supplies bound values to Query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    public class DCartypeStoreContrast
    {
        /// <summary>
        /// Returns a DataTable from the assembled statement; each if-guarded filter is skipped when
        /// its key is missing or its value is empty.
        /// </summary>
        public DataTable QueryCarTypeStoreContrast(IDictionary<string, string> dicParam)
        {
            // Opens the outer SELECT and ends with an open parenthesis that sqlUnion4 must close;
            // the outer columns read from view alias A by name, so both union branches must
            // produce these columns with the same count and order.
            string sqlUnion1 = @"SELECT B.AREA_NAME,
                                           B.BIG_AREA_NAME,
                                           B.SMALL_AREA_NAME,
                                           B.PROVINCE_NAME,
                                           B.CITY_NAME,
                                           B.DLR_SHORT_NAME,
                                           B.DLR_ID,
                                           A.CAR_BRAND_CN,
                                           A.CAR_SERIES_CNCODE,
                                           A.BASE_SERIES_CNCODE,
                                           A.SMALL_CAR_TYPE_CN,
                                           A.CAR_CONFIG_CODE,
                                           A.CAR_COLOR_NAME,
                                           A.CAR_INCOLOR_NAMECODE,
                                           A.MONTH_TIME,
                                           A.QTY
                                      FROM V_CYVATRA_DLR_ORG_VE B,
                                           (";
            // Central storage branch: F_CYVATRA_GET_BRAND_OEM turns the brand code into a dealer
            // id so these rows can join to B like dealer rows, and only STOCK_TYPE '1' rows are
            // read. Colours become name/code, DAILY_TIME is cut to a 'YYYY-MM' month, and a null
            // DAILY_NUM becomes 0. WHERE 1 = 1 lets every later filter start with AND.
            string sqlUnion2 = @"SELECT F_CYVATRA_GET_BRAND_OEM(A.CAR_BRAND_CODE) AS DLR_ID,
                                       A.CAR_BRAND_CN,
                                       A.CAR_SERIES_CNCODE,
                                       A.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                       A.SMALL_CAR_TYPE_CN,
                                       A.CAR_CONFIG_CODE,
                                       C.CAR_COLOR_NAME || '/' ||C.CAR_COLOR_CODE AS CAR_COLOR_NAME,
                                       D.CAR_INCOLOR_NAME || '/' || D.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                                       TO_CHAR(M.DAILY_TIME, 'YYYY-MM') AS MONTH_TIME,
                                       NVL(M.DAILY_NUM, '0') AS QTY
                                  FROM T_VE_DAILY_STORAGE M, V_VE_BASE_CARTYPECONFIG_MV A,T_MDM_CAR_COLOR C ,T_MDM_CAR_INCOLOR D
                                 WHERE 1 = 1
                                   AND M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = C.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                                   AND M.STOCK_TYPE = '1'";
            // Dealer-store branch with the same column list and order as sqlUnion2, which UNION
            // ALL requires; DLR_ID is taken straight from the row, and only the listed
            // DLR_STORE_TYPE values are kept.
            string sqlUnion3 = @"SELECT M.DLR_ID,
                                       A.CAR_BRAND_CN,
                                       A.CAR_SERIES_CNCODE,
                                       A.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                       A.SMALL_CAR_TYPE_CN,
                                       A.CAR_CONFIG_CODE,
                                       C.CAR_COLOR_NAME || '/' ||C.CAR_COLOR_CODE AS CAR_COLOR_NAME,
                                       D.CAR_INCOLOR_NAME || '/' || D.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                                       TO_CHAR(M.DAILY_TIME, 'YYYY-MM') AS MONTH_TIME,
                                       NVL(M.DAILY_NUM, '0') AS QTY
                                  FROM T_VE_DAILY_DLR_STORE         M,
                                       V_VE_BASE_CARTYPECONFIG_MV A,T_MDM_CAR_COLOR C ,T_MDM_CAR_INCOLOR D                                       
                                 WHERE 1 = 1
                                   AND M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = C.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                                  
                                   AND M.DLR_STORE_TYPE IN ('PM910','HS002','HS017','HS019','PR009','PLAN','PM601')";
            // Closes the inline view and joins it to B on dealer id, so view rows whose DLR_ID has
            // no match in the organisation view are dropped.
            string sqlUnion4 = @") A
                        WHERE B.DLR_ID = A.DLR_ID";
            // Sorts by the organisation view's ordering numbers from zone down to dealer, giving
            // hierarchy order rather than alphabetical order.
            string order = @"
                        ORDER BY B.ZONE_ORDER_NO,
                                B.BIG_AREA_ORDER_NO,
                                B.SMALL_AREA_ORDER_NO,
                                B.PROVINCE_ORDER_NO,
                                B.CITY_ORDER_NO,
                                B.DLR_ORDER_NO";


            // Text is emitted in call order, so each branch's filters must be added after that
            // branch's WHERE and before UNION ALL or sqlUnion4.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(sqlUnion1);
            parser.Sql(sqlUnion2);
            // These filters apply only to the central storage branch; the same set is repeated
            // after sqlUnion3, so a change here must be mirrored there. Each list filter hands the
            // raw value, the column and 600 to StringHelper.GetQueryConditionUseOr.
            if (dicParam.ContainsKey("CAR_COLOR_ID")
                    && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"].ToString(), "M.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID")
                        && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"].ToString(), "M.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID")
                        && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID")
                        && dicParam["DLR_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "M.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS")
                    && dicParam["SUPPLY_STATUS"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SUPPLY_STATUS"].ToString(), "A.SUPPLY_STATUS", 600));
            }
            // Any non-empty value turns this on; the value itself is never inspected, so even
            // "false" restricts to enabled configurations.
            if (dicParam.ContainsKey("IS_ENBLAE_STOP_CAR")
                   && dicParam["IS_ENBLAE_STOP_CAR"].ToString() != string.Empty)
            {
                parser.Sql("  AND A.IS_ENABLE='1' ");
            }
            // DateWhere is a comma-separated list of days with empty entries discarded;
            // Convert.ToDateTime throws FormatException on an entry it cannot read as a date.
            if (dicParam.ContainsKey("DateWhere")
                    && dicParam["DateWhere"].ToString().Length > 0)
            {
                string[] dateWhere = dicParam["DateWhere"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Each day becomes a half-open window from that day to the next, and the windows
                // are OR-ed; for days d1,d2 the text is AND ((DAILY_TIME >= d1 AND < d1+1) OR (>=
                // d2 AND < d2+1)). The first entry opens the double parenthesis.
                for (int i = 0; i < dateWhere.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql("AND ((M.DAILY_TIME >= TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD') AND M.DAILY_TIME < TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).AddDays(1).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD') )");
                    }
                    else
                    {
                        parser.Sql(" OR (M.DAILY_TIME >= TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD') AND M.DAILY_TIME < TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).AddDays(1).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD')  )");
                    }
                }
                // The outer parenthesis is closed only when some entry was written; a value such
                // as ",," splits to nothing, so neither the AND nor either parenthesis appears.
                if (dateWhere.Length > 0)
                {
                    parser.Sql(")");
                }
            }
            // Keyed overload tied to CAR_BRAND_CODE; the @CAR_BRAND_CODE placeholder is bound from
            // dicParam when Query runs.
            parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.STR);


            // UNION ALL keeps duplicates, so equal rows from storage and from a dealer store both
            // reach the result.
            parser.Sql(@"UNION  ALL");
            parser.Sql(sqlUnion3);
            // Same filter set as the first branch, now applied to the dealer-store alias M.
            if (dicParam.ContainsKey("CAR_COLOR_ID")
                    && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"].ToString(), "M.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID")
                        && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"].ToString(), "M.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID")
                        && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID")
                        && dicParam["DLR_ID"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "M.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS")
                    && dicParam["SUPPLY_STATUS"].ToString() != string.Empty)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SUPPLY_STATUS"].ToString(), "A.SUPPLY_STATUS", 600));
            }
            if (dicParam.ContainsKey("IS_ENBLAE_STOP_CAR")
                   && dicParam["IS_ENBLAE_STOP_CAR"].ToString() != string.Empty)
            {
                parser.Sql("  AND A.IS_ENABLE='1' ");
            }
            if (dicParam.ContainsKey("DateWhere")
                    && dicParam["DateWhere"].ToString().Length > 0)
            {
                string[] dateWhere = dicParam["DateWhere"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < dateWhere.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql("AND ((M.DAILY_TIME >= TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD') AND M.DAILY_TIME < TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).AddDays(1).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD') )");
                    }
                    else
                    {
                        parser.Sql(" OR (M.DAILY_TIME >= TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD') AND M.DAILY_TIME < TO_DATE('"
                            + Convert.ToDateTime(dateWhere[i]).AddDays(1).ToString("yyyyMMdd")
                            + "', 'YYYYMMDD')  )");
                    }
                }
                if (dateWhere.Length > 0)
                {
                    parser.Sql(")");
                }
            }
            parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.STR);
            // After the view is closed, the remaining filters refer to B, the dealer organisation
            // view.
            parser.Sql(sqlUnion4);
            if (dicParam.ContainsKey("DLR_ID")
            && dicParam["DLR_ID"].ToString() != string.Empty)
            {
                // Applies the dealer filter again, this time on the organisation side of the join.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "B.DLR_ID", 600));
            }
            // Any non-empty value keeps only enabled dealers in B; the value is not inspected.
            if (dicParam.ContainsKey("IS_ENBLAE_STOP_DLR")
            && dicParam["IS_ENBLAE_STOP_DLR"].ToString() != string.Empty)
            {
                parser.Sql("  AND B.IS_ENABLE='1' ");
            }
            // ORDER BY has to come last, after every WHERE condition.
            parser.Sql(order);

            // dicParam is passed again so the parser can bind @ placeholders such as
            // @CAR_BRAND_CODE.
            return parser.Query(dicParam);


        }
    }
}
