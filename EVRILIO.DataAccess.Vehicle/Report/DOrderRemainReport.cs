/*
 * Produces a dealer-by-configuration vehicle count report. When IS_HISTORY is "1" it reads the
 * order-remain table; otherwise it counts open sale-order detail rows. The two-argument
 * QueryOrderRemain runs the grouped SQL and returns one counted row per top-level dealer,
 * configuration and colour. The one-argument overload calls it, then pads the result with NUM "0"
 * rows so in-scope dealers and configurations show up even without counts. QueryCarTypeInfo lists
 * distinct configurations from the same source, and ToSqlInList builds quoted IN lists. Every
 * query reads its filter keys from one dictionary, with dealer scope falling back to DCommonRule's
 * dealers for USER_ID.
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
    /// Holds no fields. Each call builds its own SqlQueryParser instances, so nothing is shared
    /// between calls or between the methods below.
    /// </summary>
    public class DOrderRemainReport
    {
        #region  呆滞车龄查询
        /// <summary>
        /// Returns the padded report table, or the detail result unchanged when that is null or
        /// empty. The steps run in a fixed order: detail rows, zero rows for dealers missing from
        /// them, sort and HOST relabelling, zero rows for each configuration/colour from
        /// QueryCarTypeInfo, optional zero rows for catalogue configurations, then a final sort.
        /// Padding copies dealer or vehicle columns from row 0, so it needs at least one detail
        /// row; the early return below guarantees that.
        /// </summary>
        public DataTable QueryOrderRemain(IDictionary<string, string> dicData)
        {
            DataSet myDataSet = new DataSet();
            DataTable orderRemainDt;
            DataTable orderRemainHasZeroDt;
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // Sort keys used by both sorts: the region, big area, province and dealer order
            // numbers, then DLR_ID. DLR_ID keeps dealers that share an order number, such as the
            // 9999 fallback, together. Then come brand and the series, base series, small type and
            // configuration order numbers. Every padding loop below sets all of these columns, so
            // added rows sort like real ones.
            string orderByStr = @"ZONE_ORDER_NO,
            BIG_AREA_ORDER_NO,
            PROVINCE_ORDER_NO,
            DLR_ORDER_NO,
            DLR_ID,
            CAR_BRAND_CN,                 
            SERIES_ORDER_NO,           
            BASE_SERIES_ORDER_NO,             
            SMALL_CAR_TYPE_ORDER_NO,           
            CAR_CONFIG_ORDER_NO ";


            #region 库存明细
            // Detail rows come from the grouped query. It reads the same dictionary, so the counts
            // and the padding below share one filter scope.
            orderRemainDt = QueryOrderRemain(dicData, false);

            #endregion

            #region  查询所有配置、经销商信息
            // With no detail rows nothing is padded and CONTAIN_ZERO_FLAG has no effect. The
            // caller gets the detail result back as is, null included.
            if (orderRemainDt == null || orderRemainDt.Rows.Count == 0)
            {
                return orderRemainDt;
            }
            else
            {
                // Holds the trimmed dealer IDs and configuration codes of the detail rows only.
                // Duplicates are kept. The lists are not updated as padding rows are added, so the
                // later Contains checks compare against the original detail set.
                List<string> lisDlr = new List<string>();
                List<string> lisConfig = new List<string>();
                for (int i = 0; i < orderRemainDt.Rows.Count; i++)
                {
                    lisDlr.Add(orderRemainDt.Rows[i]["DLR_ID"].ToString().Trim());
                    lisConfig.Add(orderRemainDt.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim());
                }

            // Lists top-level dealers in scope. The WHERE keeps a dealer only when it has no
            // parent or is its own parent, which matches the NVL(PARENT_DLR_ID, DLR_ID) roll-up in
            // the detail SQL. Missing order numbers become '9999' here just as in the detail
            // query, so padded dealers sort alike.
            sqlQuery.Sql(@"SELECT
                        DLR_ID,
                        DLR_SHORT_NAME,
                        CITY_NAME,
                        PROVINCE_NAME,
                        SMALL_AREA_NAME,
                        BIG_AREA_NAME,
                        AREA_NAME,
                        nvl(ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                        nvl(BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                        nvl(PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                        nvl(DLR_ORDER_NO,'9999') DLR_ORDER_NO  
                   FROM V_CYVATRA_DLR_ORG_VE E 
                  WHERE E.DLR_ID = NVL(E.PARENT_DLR_ID,E.DLR_ID) ");
            // This brand filter keeps the HOST dealer whatever its brand. HOST can therefore
            // receive a zero row and the "其他" relabelling further down.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlQuery.Sql("CAR_BRAND_CODE", " AND (E.CAR_BRAND_CODE = @CAR_BRAND_CODE OR E.DLR_ID = 'HOST' ) ");
            }
            // Only the exact string "FALSE" after trimming restricts the list to enabled dealers.
            // Any other value, including lowercase "false", leaves disabled dealers in.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                sqlQuery.Sql(" AND E.IS_ENABLE = '1' ");
            }
            // An explicit DLR_ID_LIST takes precedence over the user's dealers. The else branch
            // indexes USER_ID directly, so a dictionary with neither key throws there.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> paracode = new Dictionary<string, string>(); ;
                paracode["USER_ID"] = dicData["USER_ID"];
                DCommonRule dcommonrule = new DCommonRule();
                // The dealer IDs returned for the user pass through the same condition helper as
                // an explicit list.
                string dlrid = dcommonrule.QueryUserDealer(paracode);
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dlrid, "E.DLR_ID", 600));
            }
            // Query receives the whole dictionary, which is where the @CAR_BRAND_CODE value comes
            // from when that fragment was added.
            orderRemainHasZeroDt = sqlQuery.Query(dicData);

            if (orderRemainDt.Rows.Count > 0)
            {
                for (int i = 0; i < orderRemainHasZeroDt.Rows.Count; i++)
                {
                    // Dealers already present in the detail get no extra row. Example: detail
                    // covers D1 and D2, and the dealer query returns D1, D2 and D3, so only D3
                    // gains a row, with NUM "0".
                    if (!lisDlr.Contains(orderRemainHasZeroDt.Rows[i]["DLR_ID"].ToString().Trim()))
                    {
                        DataRow dr = orderRemainDt.NewRow();
                        // Vehicle columns come from detail row 0, so a dealer with no counts
                        // appears under that row's brand, series, configuration and colour. The
                        // detail SQL has no ORDER BY, so which row is first depends on what the
                        // database returns.
                        dr["CAR_BRAND_CN"] = orderRemainDt.Rows[0]["CAR_BRAND_CN"];
                        dr["CAR_SERIES_CODE"] = orderRemainDt.Rows[0]["CAR_SERIES_CODE"]; ;
                        dr["BASE_SERIES_CODE"] = orderRemainDt.Rows[0]["BASE_SERIES_CODE"];
                        dr["SMALL_CAR_TYPE_CODE"] = orderRemainDt.Rows[0]["SMALL_CAR_TYPE_CODE"];
                        dr["CAR_CONFIG_CODE"] = orderRemainDt.Rows[0]["CAR_CONFIG_CODE"];
                        dr["CAR_COLOR_NAMECODE"] = orderRemainDt.Rows[0]["CAR_COLOR_NAMECODE"];
                        dr["SERIES_ORDER_NO"] = orderRemainDt.Rows[0]["SERIES_ORDER_NO"];
                        dr["BASE_SERIES_ORDER_NO"] = orderRemainDt.Rows[0]["BASE_SERIES_ORDER_NO"];
                        dr["SMALL_CAR_TYPE_ORDER_NO"] = orderRemainDt.Rows[0]["SMALL_CAR_TYPE_ORDER_NO"];
                        dr["CAR_CONFIG_ORDER_NO"] = orderRemainDt.Rows[0]["CAR_CONFIG_ORDER_NO"];
                        // NUM is "0" so that summing the report's NUM column gives the same totals
                        // as before padding.
                        dr["NUM"] = "0";
                        // Dealer name, region names and order numbers come from the dealer query
                        // row, so the new row sorts into that dealer's place.
                        dr["DLR_ID"] = orderRemainHasZeroDt.Rows[i]["DLR_ID"].ToString();
                        dr["DLR_SHORT_NAME"] = orderRemainHasZeroDt.Rows[i]["DLR_SHORT_NAME"].ToString();
                        dr["CITY_NAME"] = orderRemainHasZeroDt.Rows[i]["CITY_NAME"].ToString();
                        dr["PROVINCE_NAME"] = orderRemainHasZeroDt.Rows[i]["PROVINCE_NAME"].ToString();
                        dr["SMALL_AREA_NAME"] = orderRemainHasZeroDt.Rows[i]["SMALL_AREA_NAME"].ToString();
                        dr["BIG_AREA_NAME"] = orderRemainHasZeroDt.Rows[i]["BIG_AREA_NAME"].ToString();
                        dr["AREA_NAME"] = orderRemainHasZeroDt.Rows[i]["AREA_NAME"].ToString();
                        dr["ZONE_ORDER_NO"] = orderRemainHasZeroDt.Rows[i]["ZONE_ORDER_NO"].ToString();
                        dr["BIG_AREA_ORDER_NO"] = orderRemainHasZeroDt.Rows[i]["BIG_AREA_ORDER_NO"].ToString();
                        dr["PROVINCE_ORDER_NO"] = orderRemainHasZeroDt.Rows[i]["PROVINCE_ORDER_NO"].ToString();
                        dr["DLR_ORDER_NO"] = orderRemainHasZeroDt.Rows[i]["DLR_ORDER_NO"].ToString();
                        orderRemainDt.Rows.Add(dr);
                    }

                }
            }

            // The sorted result replaces orderRemainDt. From here on row 0 is the first row in
            // sort order, and the configuration padding copies its dealer columns.
            orderRemainDt = orderRemainDt.Sort(orderByStr);
            //区域名称中将host显示为 “其他”
         
                for (int i = 0; i < orderRemainDt.Rows.Count; i++)
                {
                    // Runs after the sort and before the configuration padding. If HOST is sorted
                    // first, the padded rows copy the "其他" labels too. Names are not sort keys, so
                    // relabelling never moves a row.
                    if (orderRemainDt.Rows[i]["DLR_ID"].ToString().Trim() == "HOST")
                    {
                        orderRemainDt.Rows[i]["AREA_NAME"] = "其他";
                        orderRemainDt.Rows[i]["BIG_AREA_NAME"] = "其他";
                        orderRemainDt.Rows[i]["SMALL_AREA_NAME"] = "其他";
                        orderRemainDt.Rows[i]["PROVINCE_NAME"] = "其他";
                        orderRemainDt.Rows[i]["CITY_NAME"] = "其他";
                        orderRemainDt.Rows[i]["DLR_SHORT_NAME"] = "其他";
                    }
                }
            
            
            #endregion

            #region  查询所有配置包括不在库存中的配置
            DataTable dtCarConfig;
            // Returns distinct configuration/colour combinations from the same source and filters
            // as the detail query, using the same IS_HISTORY branch.
            dtCarConfig = QueryCarTypeInfo(dicData);
            for (int i = 0; i < dtCarConfig.Rows.Count; i++)
            {
                // Adds one zero row per combination, even when that combination already has
                // counted rows; NUM "0" keeps totals unchanged. Rows are appended at the end, so
                // Rows[0] stays the same row throughout the loop.
                DataRow dr = orderRemainDt.NewRow();
                dr["CAR_BRAND_CN"] = dtCarConfig.Rows[i]["CAR_BRAND_CN"];
                dr["CAR_SERIES_CODE"] = dtCarConfig.Rows[i]["CAR_SERIES_CODE"]; ;
                dr["BASE_SERIES_CODE"] = dtCarConfig.Rows[i]["BASE_SERIES_CODE"];
                dr["SMALL_CAR_TYPE_CODE"] = dtCarConfig.Rows[i]["SMALL_CAR_TYPE_CODE"];
                dr["CAR_CONFIG_CODE"] = dtCarConfig.Rows[i]["CAR_CONFIG_CODE"];
                dr["CAR_COLOR_NAMECODE"] = dtCarConfig.Rows[i]["CAR_COLOR_NAMECODE"];
                dr["SERIES_ORDER_NO"] = dtCarConfig.Rows[i]["SERIES_ORDER_NO"];
                dr["BASE_SERIES_ORDER_NO"] = dtCarConfig.Rows[i]["BASE_SERIES_ORDER_NO"];
                dr["SMALL_CAR_TYPE_ORDER_NO"] = dtCarConfig.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                dr["CAR_CONFIG_ORDER_NO"] = dtCarConfig.Rows[i]["CAR_CONFIG_ORDER_NO"];
                dr["NUM"] = "0";
                // Every padded configuration is attached to the dealer of sorted row 0, so these
                // rows show up under a single dealer.
                dr["DLR_ID"] = orderRemainDt.Rows[0]["DLR_ID"].ToString();
                dr["DLR_SHORT_NAME"] = orderRemainDt.Rows[0]["DLR_SHORT_NAME"].ToString();
                dr["CITY_NAME"] = orderRemainDt.Rows[0]["CITY_NAME"].ToString();
                dr["PROVINCE_NAME"] = orderRemainDt.Rows[0]["PROVINCE_NAME"].ToString();
                dr["SMALL_AREA_NAME"] = orderRemainDt.Rows[0]["SMALL_AREA_NAME"].ToString();
                dr["BIG_AREA_NAME"] = orderRemainDt.Rows[0]["BIG_AREA_NAME"].ToString();
                dr["AREA_NAME"] = orderRemainDt.Rows[0]["AREA_NAME"].ToString();
                dr["ZONE_ORDER_NO"] = orderRemainDt.Rows[0]["ZONE_ORDER_NO"].ToString();
                dr["BIG_AREA_ORDER_NO"] = orderRemainDt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                dr["PROVINCE_ORDER_NO"] = orderRemainDt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                dr["DLR_ORDER_NO"] = orderRemainDt.Rows[0]["DLR_ORDER_NO"].ToString();

                orderRemainDt.Rows.Add(dr);
            }


            DataTable temp;
            // Only the exact string "TRUE" adds catalogue configurations that have no detail row
            // at all.
            if (dicData.ContainsKey("CONTAIN_ZERO_FLAG") && dicData["CONTAIN_ZERO_FLAG"].ToString().Trim() == "TRUE")
            {
                // A fresh parser is used so the dealer query's fragments are not part of this
                // statement.
                sqlQuery = new SqlQueryParser();
                // Reads the configuration view directly rather than order data, with no dealer or
                // colour filter. BASE_SERIES_CODE uses the same DECODE as the detail query, so
                // codes from both sources are formatted alike.
                sqlQuery.Sql(@"SELECT CAR_BRAND_CN,
                                CAR_SERIES_CODE,
                                DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                                SMALL_CAR_TYPE_CODE,
                                CAR_CONFIG_CODE,
                                C.SERIES_ORDER_NO,
                                C.BASE_SERIES_ORDER_NO,
                                C.SMALL_CAR_TYPE_ORDER_NO,
                                C.CAR_CONFIG_ORDER_NO
                            FROM V_VE_BASE_CARTYPECONFIG_MV C
                            WHERE 1 = 1 ");
                // Brand is checked on the view here, whereas the detail query checks the brand on
                // the order or detail row.
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                }
                // Uses the same SUPPLY_FLAG and DISABLE_CARTYPE_FLAG rules as the detail query, so
                // the catalogue scope matches it.
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                }
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql("  AND C.IS_ENABLE = '1' ");
                }
                temp = sqlQuery.Query(dicData);
                for (int i = 0; i < temp.Rows.Count; i++)
                {
                    // Matches on CAR_CONFIG_CODE alone against the original detail list, so a
                    // configuration counted in any colour is skipped. Each view row with an unseen
                    // code gets its own zero row.
                    if (!lisConfig.Contains(temp.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim()))
                    {
                        DataRow dr = orderRemainDt.NewRow();
                        dr["CAR_BRAND_CN"] = temp.Rows[i]["CAR_BRAND_CN"];
                        dr["CAR_SERIES_CODE"] = temp.Rows[i]["CAR_SERIES_CODE"]; ;
                        dr["BASE_SERIES_CODE"] = temp.Rows[i]["BASE_SERIES_CODE"];
                        dr["SMALL_CAR_TYPE_CODE"] = temp.Rows[i]["SMALL_CAR_TYPE_CODE"];
                        dr["CAR_CONFIG_CODE"] = temp.Rows[i]["CAR_CONFIG_CODE"];
                        // The view query returns no colour, so colour is copied from row 0, like
                        // the dealer columns below.
                        dr["CAR_COLOR_NAMECODE"] = orderRemainDt.Rows[0]["CAR_COLOR_NAMECODE"];
                        dr["SERIES_ORDER_NO"] = temp.Rows[i]["SERIES_ORDER_NO"];
                        dr["BASE_SERIES_ORDER_NO"] = temp.Rows[i]["BASE_SERIES_ORDER_NO"];
                        dr["SMALL_CAR_TYPE_ORDER_NO"] = temp.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                        dr["CAR_CONFIG_ORDER_NO"] = temp.Rows[i]["CAR_CONFIG_ORDER_NO"];
                        dr["NUM"] = "0";
                        dr["DLR_ID"] = orderRemainDt.Rows[0]["DLR_ID"].ToString();
                        dr["DLR_SHORT_NAME"] = orderRemainDt.Rows[0]["DLR_SHORT_NAME"].ToString();
                        dr["CITY_NAME"] = orderRemainDt.Rows[0]["CITY_NAME"].ToString();
                        dr["PROVINCE_NAME"] = orderRemainDt.Rows[0]["PROVINCE_NAME"].ToString();
                        dr["SMALL_AREA_NAME"] = orderRemainDt.Rows[0]["SMALL_AREA_NAME"].ToString();
                        dr["BIG_AREA_NAME"] = orderRemainDt.Rows[0]["BIG_AREA_NAME"].ToString();
                        dr["AREA_NAME"] = orderRemainDt.Rows[0]["AREA_NAME"].ToString();
                        dr["ZONE_ORDER_NO"] = orderRemainDt.Rows[0]["ZONE_ORDER_NO"].ToString();
                        dr["BIG_AREA_ORDER_NO"] = orderRemainDt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                        dr["PROVINCE_ORDER_NO"] = orderRemainDt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                        dr["DLR_ORDER_NO"] = orderRemainDt.Rows[0]["DLR_ORDER_NO"].ToString();

                        orderRemainDt.Rows.Add(dr);
                    }
                }
                
            }
            
            #endregion


            // The second sort places the rows padded after the first sort among the counted ones.
            DataTable returnTable = orderRemainDt.Sort(orderByStr);

            return returnTable;
            }
        }

        #endregion

        #region  呆滞车龄库存明细 
        /// <summary>
        ///  呆滞车龄库存明细 
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOrderRemain(IDictionary<string, string> dicParam, bool isCHecked)
        {
            // Builds and runs one grouped query. IS_HISTORY "1" sums REMAIN_NUM from the
            // order-remain table; any other value, or no key, counts open sale-order detail rows.
            // Both branches select the same columns under the same aliases, so the padding in the
            // report method treats their rows alike.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            #region
            // Compares exactly with "1" and does not trim, unlike the other flags.
            if (dicParam.ContainsKey("IS_HISTORY") && dicParam["IS_HISTORY"] == "1")
            {
                // Each order-remain row joins to its dealer, then to the top dealer through
                // NVL(B.PARENT_DLR_ID, B.DLR_ID), so a child dealer's numbers roll up under its
                // parent. DECODE appends '#' when the base series equals its series: base 'X1' of
                // series 'X1' becomes 'X1#', while base 'X1A' stays 'X1A'. Missing order numbers
                // become 9999.
                sqlQuery.Sql(@"  SELECT D.AREA_NAME,
                                       D.BIG_AREA_NAME,
                                       D.SMALL_AREA_NAME,
                                       D.PROVINCE_NAME,
                                       D.CITY_NAME,
                                       D.DLR_SHORT_NAME,
                                       D.DLR_ID,
                                       NVL(D.ZONE_ORDER_NO, 9999) ZONE_ORDER_NO, /*地区排序字段*/
                                       NVL(D.BIG_AREA_ORDER_NO, 9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                       NVL(D.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO, /*省份区排序字段*/
                                       NVL(D.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                                       C.CAR_BRAND_CN, 
                                       C.CAR_SERIES_CODE,
                                       DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                                       C.SMALL_CAR_TYPE_CODE,
                                       C.CAR_CONFIG_CODE,
                                       NVL(C.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,
                                       NVL(C.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                       NVL(C.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,
                                       NVL(C.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                       E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                       SUM(A.REMAIN_NUM) AS NUM
                                  FROM T_VE_BU_ORDER_REMAIN       A,
                                       T_MDM_ORG_DLR              B,
                                       V_VE_BASE_CARTYPECONFIG_MV C,
                                       V_CYVATRA_DLR_ORG_VE           D,
                                       T_MDM_CAR_COLOR            E
                                 WHERE A.DLR_ID = B.DLR_ID
                                   AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                   AND NVL(B.PARENT_DLR_ID, B.DLR_ID) = D.DLR_ID
                                   AND A.CAR_COLOR_ID = E.CAR_COLOR_ID ");
                // Brand is taken from the order-remain row and supplied through the named
                // parameter.
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                }
                // Dealer scope applies to the roll-up dealer D, so listing a parent covers its
                // children's rows as well.
                if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "D.DLR_ID", 600));
                }
                else
                {
                    // Uses the same USER_ID fallback as the report method, so USER_ID is required
                    // when DLR_ID_LIST is empty.
                    IDictionary<string, string> paracode = new Dictionary<string, string>(); ;
                    paracode["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dcommonrule = new DCommonRule();
                    string dlrid = dcommonrule.QueryUserDealer(paracode);
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dlrid, "D.DLR_ID", 600));
                }
                // CAR_TYPE_LIST holds configuration IDs, matched against the order-remain row.
                if (dicParam.ContainsKey("CAR_TYPE_LIST") && dicParam["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_TYPE_LIST"].ToString().Trim(), "A.CAR_CONFIG_ID", 600));
                }
                // Limits rows to one creation day. The lower bound is midnight of DATE_QUERY; the
                // upper bound is midnight of the following day, excluded (TO_DATE(...) + 1). The
                // value must be in YYYY-MM-DD form. Only the history branch has this filter.
                if (dicParam.ContainsKey("DATE_QUERY") && !StringHelper.IsNullOrEmpty(dicParam["DATE_QUERY"]))
                {
                    // Single quotes in the date value are doubled so they stay inside the SQL
                    // literal.
                    sqlQuery.Sql(" AND A.CREATED_DATE >= TO_DATE('" + dicParam["DATE_QUERY"].Replace("'", "''") + "','YYYY-MM-DD') ");
                    sqlQuery.Sql(" AND A.CREATED_DATE < TO_DATE('" + dicParam["DATE_QUERY"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
                }
                // ToSqlInList quotes each comma-separated colour ID for the IN list.
                if (dicParam.ContainsKey("CAR_COLOR_LIST") && dicParam["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND A.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_LIST"].ToString().Trim()) + ")");
                }
                // Interior colour uses the same list handling as exterior colour.
                if (dicParam.ContainsKey("CAR_INCOLOR_LIST") && dicParam["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND A.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_FLAG") && dicParam["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                }
                // DISABLE_DLR_FLAG is checked on the roll-up dealer, so a parent's status governs
                // its children's rows.
                if (dicParam.ContainsKey("DISABLE_DLR_FLAG") && dicParam["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND D.IS_ENABLE = '1' ");

                }
                if (dicParam.ContainsKey("DISABLE_CARTYPE_FLAG") && dicParam["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql("  AND C.IS_ENABLE = '1' ");
                }
                // Groups on the raw columns behind the DECODE and NVL expressions in the SELECT,
                // plus the colour label, so each dealer, configuration and colour yields exactly
                // one row.
                sqlQuery.Sql(@" GROUP BY D.AREA_NAME,
                                      D.BIG_AREA_NAME,
                                      D.SMALL_AREA_NAME,
                                      D.PROVINCE_NAME,
                                      D.CITY_NAME,
                                      D.DLR_SHORT_NAME,
                                      D.DLR_ID,
                                      C.CAR_BRAND_CN,
                                      C.CAR_SERIES_CODE,
                                      C.BASE_SERIES_CODE,
                                      C.SMALL_CAR_TYPE_CODE,
                                      C.CAR_CONFIG_CODE,
                                      C.SERIES_ORDER_NO,
                                      C.BASE_SERIES_ORDER_NO,
                                      C.SMALL_CAR_TYPE_ORDER_NO,
                                      C.CAR_CONFIG_ORDER_NO,      
                                      E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE,
                                      NVL(D.ZONE_ORDER_NO, 9999),
                                      NVL(D.BIG_AREA_ORDER_NO, 9999),
                                      NVL(D.PROVINCE_ORDER_NO, 9999),
                                      NVL(D.DLR_ORDER_NO, 9999) ");
                return sqlQuery.Query(dicParam);
            }
            else {
                // The live branch counts sale-order detail rows that have no VIN yet and no
                // abnormal type (null counts as '0'). The order's sale type must be 1, 2, 5 or 6.
                // The state must be 01–03 with a first gathering date, or P. Header and detail
                // rows must both be enabled. COUNT of SALE_ORDER_D_ID gives NUM per group.
                sqlQuery.Sql(@"  SELECT D.AREA_NAME,
                                       D.BIG_AREA_NAME,
                                       D.SMALL_AREA_NAME,
                                       D.PROVINCE_NAME,
                                       D.CITY_NAME,
                                       D.DLR_SHORT_NAME,
                                       D.DLR_ID,
                                       NVL(D.ZONE_ORDER_NO, 9999) ZONE_ORDER_NO, /*地区排序字段*/
                                       NVL(D.BIG_AREA_ORDER_NO, 9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                       NVL(D.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO, /*省份区排序字段*/
                                       NVL(D.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                                       C.CAR_BRAND_CN,
                                       C.CAR_SERIES_CODE,
                                       DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                                       C.SMALL_CAR_TYPE_CODE,
                                       C.CAR_CONFIG_CODE,
                                       NVL(C.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,
                                       NVL(C.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                       NVL(C.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,
                                       NVL(C.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                       E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                       COUNT(N.SALE_ORDER_D_ID) AS NUM
                                  FROM T_VE_BU_SALE_ORDER         M,
                                       T_VE_BU_SALE_ORDER_D       N,
                                       T_MDM_ORG_DLR              B,
                                       V_VE_BASE_CARTYPECONFIG_MV C,
                                       V_CYVATRA_DLR_ORG_VE           D,
                                       T_MDM_CAR_COLOR            E
                                 WHERE M.SALE_ORDER_ID = N.SALE_ORDER_ID
                                   AND M.DLR_ID = B.DLR_ID
                                   AND N.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                   AND NVL(B.PARENT_DLR_ID, B.DLR_ID) = D.DLR_ID
                                   AND N.CAR_COLOR_ID = E.CAR_COLOR_ID
                                   AND N.VIN IS NULL
                                   AND NVL(N.ABNORMAL_TYPE, '0') = '0' 
                                   AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                                   AND ((N.SALE_ORDER_STATE IN ('01', '02', '03') AND
                                         N.FIRST_GATHERING_DATE IS NOT NULL) OR N.SALE_ORDER_STATE = 'P')
                                   AND M.IS_ENABLE = '1'
                                   AND N.IS_ENABLE = '1'  ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    // In this branch brand comes from the detail row rather than the order header.
                    sqlQuery.Sql("CAR_BRAND_CODE", " AND N.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                }
                // Same dealer scope rule as the history branch: explicit list first, else the
                // user's dealers.
                if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "D.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> paracode = new Dictionary<string, string>(); ;
                    paracode["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dcommonrule = new DCommonRule();
                    string dlrid = dcommonrule.QueryUserDealer(paracode);
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dlrid, "D.DLR_ID", 600));
                }
                // Configuration IDs are matched on the detail row.
                if (dicParam.ContainsKey("CAR_TYPE_LIST") && dicParam["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_TYPE_LIST"].ToString().Trim(), "N.CAR_CONFIG_ID", 600));
                }
                // Colour lists filter detail rows. There is no date filter in this branch, so
                // DATE_QUERY is ignored here.
                if (dicParam.ContainsKey("CAR_COLOR_LIST") && dicParam["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND N.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_LIST"].ToString().Trim()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_LIST") && dicParam["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND N.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_FLAG") && dicParam["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                }
                if (dicParam.ContainsKey("DISABLE_DLR_FLAG") && dicParam["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND D.IS_ENABLE = '1' ");

                }
                if (dicParam.ContainsKey("DISABLE_CARTYPE_FLAG") && dicParam["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql("  AND C.IS_ENABLE = '1' ");
                }
                // Uses the same grouping as the history branch, so both branches return one row
                // per dealer, configuration and colour.
                sqlQuery.Sql(@"GROUP BY D.AREA_NAME,
                                      D.BIG_AREA_NAME,
                                      D.SMALL_AREA_NAME,
                                      D.PROVINCE_NAME,
                                      D.CITY_NAME,
                                      D.DLR_SHORT_NAME,
                                      D.DLR_ID,
                                      C.CAR_BRAND_CN,
                                      C.CAR_SERIES_CODE,
                                      C.BASE_SERIES_CODE,
                                      C.SMALL_CAR_TYPE_CODE,
                                      C.CAR_CONFIG_CODE,
                                      C.SERIES_ORDER_NO,
                                      C.BASE_SERIES_ORDER_NO,
                                      C.SMALL_CAR_TYPE_ORDER_NO,
                                      C.CAR_CONFIG_ORDER_NO,              
                                      E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE,
                                      NVL(D.ZONE_ORDER_NO, 9999),
                                      NVL(D.BIG_AREA_ORDER_NO, 9999),
                                      NVL(D.PROVINCE_ORDER_NO, 9999),
                                      NVL(D.DLR_ORDER_NO, 9999) ");
                return sqlQuery.Query(dicParam);
                        }
            #endregion
        }

        /// <summary>
        ///  呆滞车龄车型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryCarTypeInfo(IDictionary<string, string> dicParam)
        {
            // Returns distinct configuration/colour combinations found in the same data as the
            // matching QueryOrderRemain branch, with the same joins and filters but no counts or
            // dealer columns. The report uses it to give each combination a zero row. DISTINCT
            // takes the place of GROUP BY; any filter change in QueryOrderRemain needs the same
            // change here for the two scopes to stay equal.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            #region
            // Uses the same branch test as QueryOrderRemain, so padding comes from whichever
            // source the detail used.
            if (dicParam.ContainsKey("IS_HISTORY") && dicParam["IS_HISTORY"] == "1")
            {
                sqlQuery.Sql(@"  SELECT DISTINCT
                                       C.CAR_BRAND_CN, 
                                       C.CAR_SERIES_CODE,
                                       DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                                       C.SMALL_CAR_TYPE_CODE,
                                       C.CAR_CONFIG_CODE,
                                       NVL(C.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,
                                       NVL(C.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                       NVL(C.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,
                                       NVL(C.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                       E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE
                                  FROM T_VE_BU_ORDER_REMAIN       A,
                                       T_MDM_ORG_DLR              B,
                                       V_VE_BASE_CARTYPECONFIG_MV C,
                                       V_CYVATRA_DLR_ORG_VE           D,
                                       T_MDM_CAR_COLOR            E
                                 WHERE A.DLR_ID = B.DLR_ID
                                   AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                   AND NVL(B.PARENT_DLR_ID, B.DLR_ID) = D.DLR_ID
                                   AND A.CAR_COLOR_ID = E.CAR_COLOR_ID ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                }
                // Dealer filters still apply through the join, so only combinations present at
                // in-scope dealers are returned.
                if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "D.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> paracode = new Dictionary<string, string>(); ;
                    paracode["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dcommonrule = new DCommonRule();
                    string dlrid = dcommonrule.QueryUserDealer(paracode);
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dlrid, "D.DLR_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_TYPE_LIST") && dicParam["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_TYPE_LIST"].ToString().Trim(), "A.CAR_CONFIG_ID", 600));
                }
                // Uses the same one-day window as the history detail query.
                if (dicParam.ContainsKey("DATE_QUERY") && !StringHelper.IsNullOrEmpty(dicParam["DATE_QUERY"]))
                {
                    sqlQuery.Sql(" AND A.CREATED_DATE >= TO_DATE('" + dicParam["DATE_QUERY"].Replace("'", "''") + "','YYYY-MM-DD') ");
                    sqlQuery.Sql(" AND A.CREATED_DATE < TO_DATE('" + dicParam["DATE_QUERY"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
                }
                if (dicParam.ContainsKey("CAR_COLOR_LIST") && dicParam["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND A.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_LIST"].ToString().Trim()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_LIST") && dicParam["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND A.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_FLAG") && dicParam["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                }
                if (dicParam.ContainsKey("DISABLE_DLR_FLAG") && dicParam["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND D.IS_ENABLE = '1' ");

                }
                if (dicParam.ContainsKey("DISABLE_CARTYPE_FLAG") && dicParam["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql("  AND C.IS_ENABLE = '1' ");
                }
                return sqlQuery.Query(dicParam);
            }
            else
            {
                // The live branch repeats the detail query's sale-order conditions so both list
                // the same orders.
                sqlQuery.Sql(@"  SELECT DISTINCT
                                       C.CAR_BRAND_CN,
                                       C.CAR_SERIES_CODE,
                                       DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                                       C.SMALL_CAR_TYPE_CODE,
                                       C.CAR_CONFIG_CODE,
                                       NVL(C.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,
                                       NVL(C.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                       NVL(C.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,
                                       NVL(C.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                       E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE
                                  FROM T_VE_BU_SALE_ORDER         M,
                                       T_VE_BU_SALE_ORDER_D       N,
                                       T_MDM_ORG_DLR              B,
                                       V_VE_BASE_CARTYPECONFIG_MV C,
                                       V_CYVATRA_DLR_ORG_VE           D,
                                       T_MDM_CAR_COLOR            E
                                 WHERE M.SALE_ORDER_ID = N.SALE_ORDER_ID
                                   AND M.DLR_ID = B.DLR_ID
                                   AND N.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                   AND NVL(B.PARENT_DLR_ID, B.DLR_ID) = D.DLR_ID
                                   AND N.CAR_COLOR_ID = E.CAR_COLOR_ID
                                   AND N.VIN IS NULL
                                   AND NVL(N.ABNORMAL_TYPE, '0') = '0' 
                                   AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                                   AND ((N.SALE_ORDER_STATE IN ('01', '02', '03') AND
                                         N.FIRST_GATHERING_DATE IS NOT NULL) OR N.SALE_ORDER_STATE = 'P')
                                   AND M.IS_ENABLE = '1'
                                   AND N.IS_ENABLE = '1'  ");
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    // Brand comes from the detail row, as in the live detail query.
                    sqlQuery.Sql("CAR_BRAND_CODE", " AND N.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                }
                if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "D.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> paracode = new Dictionary<string, string>(); ;
                    paracode["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dcommonrule = new DCommonRule();
                    string dlrid = dcommonrule.QueryUserDealer(paracode);
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dlrid, "D.DLR_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_TYPE_LIST") && dicParam["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_TYPE_LIST"].ToString().Trim(), "N.CAR_CONFIG_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_COLOR_LIST") && dicParam["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND N.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_LIST"].ToString().Trim()) + ")");
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_LIST") && dicParam["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND N.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
                }
                if (dicParam.ContainsKey("SUPPLY_FLAG") && dicParam["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                }
                if (dicParam.ContainsKey("DISABLE_DLR_FLAG") && dicParam["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql(" AND D.IS_ENABLE = '1' ");

                }
                if (dicParam.ContainsKey("DISABLE_CARTYPE_FLAG") && dicParam["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                {
                    sqlQuery.Sql("  AND C.IS_ENABLE = '1' ");
                }
                return sqlQuery.Query(dicParam);
            }
            #endregion
        }

        /// <summary>
        /// Turns a comma-separated list into a quoted SQL IN list. Each item is trimmed, one
        /// surrounding pair of single quotes is removed if present, remaining quotes are doubled,
        /// and the item is wrapped in quotes again. Example: "A, 'B',C'D" gives 'A','B','C''D'. An
        /// empty item between commas becomes ''.
        /// </summary>
        private static string ToSqlInList(string list)
        {
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length check stops a lone ' from being stripped to nothing. It is doubled
                // and wrapped instead, giving ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Doubling quotes keeps each item a single string literal, whether or not it came
                // in quoted.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // Items keep their input order, and duplicates are not removed.
            return string.Join(",", items);
        }
        #endregion
    }
}
