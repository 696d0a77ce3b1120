/*
 * Builds Oracle report queries over dealers, car configurations, orders, remaining orders, dealer
 * stock and purchases, and assembles an order-to-stock matching-rate table from them. Each query
 * method creates its own SqlQueryParser, appends SQL text strictly in order (select list, FROM
 * with fixed joins, optional filters, then GROUP BY or ORDER BY) and runs it with the caller's
 * parameter dictionary. QueryDlrStoreAndOrderMatching drives the report: it loads a product
 * dimension (series, base series or small car type), one order detail table and one stock detail
 * table. For every output cell it sums both sides with a private sum helper and counts matched
 * units with GetMatchData. No state is kept between calls; everything lives in locals.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// The class declares no fields, so instances carry nothing between calls and each public
    /// method can be called alone; the only coupling is that the report method feeds the detail
    /// queries' results into the private sum and match helpers, which depend on the column names
    /// those queries return.
    /// </summary>
    public class DDlrStoreAndOrdersMactingRate
    {
        /// <summary>
        /// 查询所有专营店,指定显示地区、大区、小区、省份、城市四级
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAllDlr(IDictionary<string, string> dicParam)
        {
            // COUNT_TYPE sets how deep the organisation hierarchy goes: '0' brand only, '1' adds
            // area, '2' big area, '3' small area, and '4' goes down to province, city and
            // individual dealer. A missing key or an empty value throws here, before any SQL text
            // has been appended to a parser.
            if (!dicParam.ContainsKey("COUNT_TYPE")||string.IsNullOrEmpty(dicParam["COUNT_TYPE"].ToString()))
            {
                throw new Exception("参数COUNT_TYPE不存在!");
            }
            string strCountType = dicParam["COUNT_TYPE"].ToString();
            // The parser only appends, so the order of calls below is the order of the SQL: select
            // list first, then FROM and WHERE, then optional AND filters, then the closing GROUP
            // BY or ORDER BY. Moving a filter after the closing clause would place it outside the
            // WHERE.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Only the strings '0' through '4' add a select list. The second switch on the same
            // value further down must add the clause that fits this list, so both switches have to
            // be changed together whenever a level is added or a column changes.
            switch (strCountType)
            { 
                // Dealer level lists every enabled dealer with all of its hierarchy IDs and names.
                // This case is not grouped later, only ordered, so each view row comes back as one
                // result row.
                case "4": 
                    sqlParser.Sql(@"SELECT DLR.CAR_BRAND_CODE,
                               DLR.CAR_BRAND_CN,
                               DLR.AREA_ID,
                               DLR.AREA_NAME,
                               DLR.BIG_AREA_ID,
                               DLR.BIG_AREA_NAME,
                               DLR.SMALL_AREA_ID,
                               DLR.SMALL_AREA_NAME,
                               DLR.PROVINCE_ID,
                               DLR.PROVINCE_NAME,
                               DLR.CITY_ID,
                               DLR.CITY_NAME,
                               DLR.DLR_ID,
                               DLR.DLR_SHORT_NAME");
                    break;
                // Stops at small area. The GROUP BY added in the second switch collapses all
                // dealers that share brand, area, big area and small area into one row, so with
                // many dealers per small area the result has one row per small area.
                case "3": 
                    sqlParser.Sql(@"SELECT DLR.CAR_BRAND_CODE,
                               DLR.CAR_BRAND_CN,
                               DLR.AREA_ID,
                               DLR.AREA_NAME,
                               DLR.BIG_AREA_ID,
                               DLR.BIG_AREA_NAME,
                               DLR.SMALL_AREA_ID,
                               DLR.SMALL_AREA_NAME");
                    break;
                // Big-area level: with its matching GROUP BY this gives one row per distinct
                // brand, area and big area combination.
                case "2":
                    sqlParser.Sql(@"SELECT DLR.CAR_BRAND_CODE,
                               DLR.CAR_BRAND_CN,
                               DLR.AREA_ID,
                               DLR.AREA_NAME,
                               DLR.BIG_AREA_ID,
                               DLR.BIG_AREA_NAME");
                    break;
                // Area level: brand plus area ID and name, grouped later so each area appears once
                // per brand.
                case "1":
                    sqlParser.Sql(@"SELECT DLR.CAR_BRAND_CODE, DLR.CAR_BRAND_CN, DLR.AREA_ID, DLR.AREA_NAME");
                    break;
                // Brand level only. With the matching GROUP BY it yields one row per brand code
                // and name pair, however many dealers the view holds.
                case "0":
                    sqlParser.Sql(@"SELECT DLR.CAR_BRAND_CODE, DLR.CAR_BRAND_CN");
                    break;
            }
            // The fixed WHERE keeps rows with IS_ENABLE '1'. Every optional condition that follows
            // starts with AND, so they all extend this WHERE and rely on it being present.
            sqlParser.Sql(@" FROM V_CYVATRA_DLR_ORG_VE DLR
                         WHERE DLR.IS_ENABLE = '1'
                        ");
            // The brand fragment is paired with the dictionary key CAR_BRNAD_CODE, and the
            // placeholder in the text uses the same spelling, @CAR_BRNAD_CODE. Callers must fill
            // dicParam under exactly that key for the value to reach the query.
            sqlParser.Sql("CAR_BRNAD_CODE", @"   AND DLR.CAR_BRAND_CODE =@CAR_BRNAD_CODE");
            // DLR_ID_LIST is one comma-separated string that ToSqlInList turns into quoted
            // literals; for example A1,A2 becomes IN ('A1','A2'). A missing or empty value adds no
            // dealer condition, so the query covers every enabled dealer for the brand.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"].ToString()))
            {
                sqlParser.Sql("  AND DLR.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID_LIST"]) + ")");
            }
            // The second switch closes the statement for the same COUNT_TYPE. It has to run after
            // every WHERE condition, because anything appended later would follow the GROUP BY or
            // ORDER BY.
            switch (strCountType)
            { 
                // Dealer level needs no grouping since each view row already is one dealer. The
                // ORDER BY sorts by the order-number columns of big area, small area, province,
                // city and dealer, in that priority.
                case "4":
                    sqlParser.Sql(@" ORDER BY DLR.BIG_AREA_ORDER_NO,
                                  DLR.SMALL_AREA_ORDER_NO,
                                  DLR.PROVINCE_ORDER_NO,
                                  DLR.CITY_ORDER_NO,
                                  DLR.DLR_ORDER_NO
                        ");
                    break;
               // This GROUP BY repeats the case '3' select list column for column. Oracle requires
               // every non-aggregated selected column to be grouped, and grouping on all of them
               // makes each small area appear once.
               case "3":
                    sqlParser.Sql(@" GROUP BY DLR.CAR_BRAND_CODE,
                                  DLR.CAR_BRAND_CN,
                                  DLR.AREA_ID,
                                  DLR.AREA_NAME,
                                  DLR.BIG_AREA_ID,
                                  DLR.BIG_AREA_NAME,
                                  DLR.SMALL_AREA_ID,
                                  DLR.SMALL_AREA_NAME
                        ");
                    break;
               // Groups the six big-area columns selected by case '2'; dropping one of them while
               // it is still selected would make Oracle reject the statement.
               case "2":
                    sqlParser.Sql(@" GROUP BY DLR.CAR_BRAND_CODE,
                                  DLR.CAR_BRAND_CN,
                                  DLR.AREA_ID,
                                  DLR.AREA_NAME,
                                  DLR.BIG_AREA_ID,
                                  DLR.BIG_AREA_NAME
                        ");
                    break;
               case "1":
                    sqlParser.Sql(@" GROUP BY DLR.CAR_BRAND_CODE, DLR.CAR_BRAND_CN, DLR.AREA_ID, DLR.AREA_NAME
                        ");
                    break;
               case "0":
                    sqlParser.Sql(@" GROUP BY DLR.CAR_BRAND_CODE, DLR.CAR_BRAND_CN
                        ");
                    break;

            }
            // dicParam is handed to Query together with the built text; the text refers to
            // dictionary keys through @ placeholders such as @CAR_BRNAD_CODE.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询所有车系配置信息
        /// </summary>
        /// <returns></returns>
        public DataTable QueryAllCarConfig(IDictionary<string, string> dicParam)
        {
            // SHOW_TYPE sets the product depth: '1' series only, '2' adds base series, '3' adds
            // small car type. A missing key or empty value throws before anything is built.
            if (!dicParam.ContainsKey("SHOW_TYPE") || string.IsNullOrEmpty(dicParam["SHOW_TYPE"].ToString()))
            {
                throw new Exception("参数SHOW_TYPE不存在");
            }
            
            string strShowType = dicParam["SHOW_TYPE"].ToString();
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Values other than '1', '2' and '3' append no select list. The grouping switch below
            // must stay in step with this one, clause for clause.
            switch (strShowType)
            { 
                // The series name and code are joined with '/' into CAR_SERIES_CNCODE; a series
                // with name X and code Y shows as X/Y in that column.
                case "3":
                    sqlParser.Sql(@"SELECT G.CAR_BRAND_CODE,
                               G.CAR_BRAND_CN,
                               G.CAR_SERIES_ID,
                               G.CAR_SERIES_CN || '/' || G.CAR_SERIES_CODE AS CAR_SERIES_CNCODE,
                               G.BASE_SERIES_ID,
                               G.BASE_CAR_SERIES_CN,
                               G.SMALL_CAR_TYPE_ID,
                               G.SMALL_CAR_TYPE_CODE");
                    break;
                case "2":
                    sqlParser.Sql(@"SELECT G.CAR_BRAND_CODE,
                               G.CAR_BRAND_CN,
                               G.CAR_SERIES_ID,
                               G.CAR_SERIES_CN || '/' || G.CAR_SERIES_CODE AS CAR_SERIES_CNCODE,
                               G.BASE_SERIES_ID,
                               G.BASE_CAR_SERIES_CN ");
                    break;
                case "1":
                    sqlParser.Sql(@"SELECT G.CAR_BRAND_CODE,
                               G.CAR_BRAND_CN,
                               G.CAR_SERIES_ID,
                               G.CAR_SERIES_CN || '/' || G.CAR_SERIES_CODE AS CAR_SERIES_CNCODE ");
                    break;
            
            }
            // WHERE 1 = 1 is always true and gives the optional AND conditions below a fixed
            // anchor, so any subset of them, including none, can be appended without changing the
            // first one.
            sqlParser.Sql(@"  FROM V_VE_BASE_CARTYPECONFIG G
                         WHERE 1 = 1
                        ");
            // Same CAR_BRNAD_CODE key and placeholder spelling as the dealer query, so one
            // dictionary can serve both.
            sqlParser.Sql("CAR_BRNAD_CODE", @"   AND G.CAR_BRAND_CODE =@CAR_BRNAD_CODE");

            // Series and base-series ID lists are expanded into quoted literals by ToSqlInList; a
            // missing or empty value adds nothing, leaving every series of the brand in the
            // result.
            if (dicParam.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID_LIST"].ToString()))
            {
                sqlParser.Sql(@"   AND G.CAR_SERIES_ID IN (" + ToSqlInList(dicParam["CAR_SERIES_ID_LIST"].ToString())+")");
            }
            if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"].ToString()))
            {
                sqlParser.Sql(@"   AND G.BASE_SERIES_ID IN (" + ToSqlInList(dicParam["BASE_SERIES_ID_LIST"].ToString()) + ")");
            }
            // Unlike the two lists above, this one is not expanded: the whole string goes in as
            // one bound @SMALL_CAR_TYPE_ID_LIST value inside IN (...).
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString()))
            {
                sqlParser.Sql(@"   AND G.SMALL_CAR_TYPE_ID IN (@SMALL_CAR_TYPE_ID_LIST)");
            }
            // The grouping mirrors the chosen select list. The concatenated series expression is
            // written out again because Oracle groups on expressions, not on the CAR_SERIES_CNCODE
            // alias.
            switch (strShowType)
            { 
                case "3":
                    // Small-type level groups all eight selected expressions, so each brand,
                    // series, base series and small type combination appears once.
                    sqlParser.Sql(@" GROUP BY G.CAR_BRAND_CODE,
                                  G.CAR_BRAND_CN,
                                  G.CAR_SERIES_ID,
                                  G.CAR_SERIES_CN || '/' || G.CAR_SERIES_CODE,
                                  G.BASE_SERIES_ID,
                                  G.BASE_CAR_SERIES_CN,
                                  G.SMALL_CAR_TYPE_ID,
                                  G.SMALL_CAR_TYPE_CODE
                        ");
                    break;
                case "2":
                    sqlParser.Sql(@" GROUP BY G.CAR_BRAND_CODE,
                                  G.CAR_BRAND_CN,
                                  G.CAR_SERIES_ID,
                                  G.CAR_SERIES_CN || '/' || G.CAR_SERIES_CODE,
                                  G.BASE_SERIES_ID,
                                  G.BASE_CAR_SERIES_CN ");
                    break;
                case "1":
                    sqlParser.Sql(@" GROUP BY G.CAR_BRAND_CODE,
                                  G.CAR_BRAND_CN,
                                  G.CAR_SERIES_ID,
                                  G.CAR_SERIES_CN || '/' || G.CAR_SERIES_CODE");
                    break;

            }
            // The result holds one row per distinct combination of the selected product columns,
            // restricted by whatever brand and list filters were appended.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 三个调用版本的查询车系订单数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAllOrders(IDictionary<string, string> dicParam)
        {
            // Both COUNT_TYPE and SHOW_TYPE must be present and non-empty; COUNT_TYPE picks the
            // organisation level of the grouping and SHOW_TYPE the product level.
            if (!dicParam.ContainsKey("COUNT_TYPE")||string.IsNullOrEmpty(dicParam["COUNT_TYPE"].ToString()))
            {
                throw new Exception("参数COUNT_TYPE不存在");
            }
            if (!dicParam.ContainsKey("SHOW_TYPE") || string.IsNullOrEmpty(dicParam["SHOW_TYPE"].ToString()))
            {
                throw new Exception("参数SHOW_TYPE不存在");
            }
            string strCountType = dicParam["COUNT_TYPE"].ToString();
            string strShowType = dicParam["SHOW_TYPE"].ToString();
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Four COUNT_TYPE values times three SHOW_TYPE values give twelve select lists. Each
            // pairs brand, one product ID and one organisation ID with SUM(PUR_QTY). COUNT_TYPE
            // '0' has no case here, so it produces no select list.
            switch (strCountType)
            { 
                 case "4": 
                    if (strShowType=="1")
                    {
                        // Dealer level by series: two report rows for the same dealer and series
                        // with quantities 3 and 2 come back as one row with sum 5. The sum column
                        // has no alias, so readers must take it by position.
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.DLR_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.DLR_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.DLR_ID, SUM(PUR_QTY)");
                    }
                    break;
                case "3":
                    if (strShowType=="1")
                    {
                        // Small-area level: every dealer in a small area is folded into that small
                        // area's sum for each series.
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.SMALL_AREA_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.SMALL_AREA_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.SMALL_AREA_ID, SUM(PUR_QTY)");
                    }
                    break;
                case "2":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.BIG_AREA_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.BIG_AREA_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.BIG_AREA_ID, SUM(PUR_QTY)");
                    }
                    break;
                case "1":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.AREA_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.AREA_ID, SUM(PUR_QTY)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.AREA_ID, SUM(PUR_QTY)");
                    }
                    break;

            }
            // Sales feature rows are joined to dealer master A, configuration view C, org view G
            // and both colour tables. As inner joins, these drop report rows whose dealer,
            // configuration or colour IDs find no partner. The DECODE on PARENT_DLR_ID chooses
            // either A.DLR_ID or A.PARENT_DLR_ID as the value compared with G.DLR_ID, so each sale
            // is attributed to the org row that DECODE selects.
            sqlParser.Sql(@" FROM T_VE_BU_SALE_FEAT_REPORT   FR,
                               T_MDM_ORG_DLR              A,
                               V_VE_BASE_CARTYPECONFIG_MV C,
                               V_CYVATRA_DLR_ORG_VE           G,
                               T_MDM_CAR_COLOR            H,
                               T_MDM_CAR_INCOLOR          I
                         WHERE FR.DLR_ID = A.DLR_ID
                           AND FR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = G.DLR_ID
                           AND FR.CAR_COLOR_ID = H.CAR_COLOR_ID
                           AND FR.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID
                        ");
            // The brand filter applies to the report table's own brand column, with the same
            // CAR_BRNAD_CODE key as the other aggregate queries.
            sqlParser.Sql("CAR_BRNAD_CODE", @"   AND FR.CAR_BRAND_CODE =@CAR_BRNAD_CODE");
            // The dealer list is compared with G.DLR_ID, the ID reached through the DECODE join,
            // not with the report row's own DLR_ID.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"].ToString()))
             {
                 sqlParser.Sql("   AND G.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID_LIST"].ToString()) + ") /*专营店ID*/");
             }
             // MONTH is compared with SALE_ORDER_DATE formatted as YYYY-MM, so the caller must
             // pass the month as a four-digit year, a hyphen and a two-digit month.
             sqlParser.Sql("MONTH", "   AND TO_CHAR(FR.SALE_ORDER_DATE, 'YYYY-MM') = @MONTH /**查询条件年月*/");  
             // These three lists are each placed inside IN (...) as one bound value, not expanded
             // by ToSqlInList as the dealer list is.
             if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"].ToString()))
             {
                 sqlParser.Sql(@"   AND C.CAR_CONFIG_ID IN (@CAR_CONFIG_ID_LIST)");
             }
             if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"].ToString()))
             {
                 sqlParser.Sql(@"   AND C.BASE_SERIES_ID IN (@BASE_SERIES_ID_LIST)");
             }
             if (dicParam.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID_LIST"].ToString()))
             {
                 sqlParser.Sql(@"   AND C.CAR_SERIES_ID IN (@CAR_SERIES_ID_LIST)"); 
             }
             // The GROUP BY must name exactly the non-aggregated columns chosen in the select
             // switch above. Changing one switch without the other makes Oracle reject the
             // statement.
             switch (strCountType)
            {
                // Dealer-level grouping by brand, the product ID for SHOW_TYPE and G.DLR_ID,
                // giving one summed quantity per dealer and product.
                case "4":
                    if (strShowType == "1")
                    {
                        //按车系ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.DLR_ID");
                    }
                    else if (strShowType == "2")
                    {
                        //按车型ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.DLR_ID");
                    }
                    else if (strShowType == "3")
                    {
                        //按子车型ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.DLR_ID");
                    }
                    break;
                case "3":
                    if (strShowType == "1")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.SMALL_AREA_ID ");
                    }
                    else if (strShowType == "2")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.SMALL_AREA_ID ");
                    }
                    else if (strShowType == "3")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.SMALL_AREA_ID ");
                    }
                    break;
                case "2":
                    if (strShowType == "1")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.BIG_AREA_ID");
                    }
                    else if (strShowType == "2")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.BIG_AREA_ID");
                    }
                    else if (strShowType == "3")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.BIG_AREA_ID");
                    }
                    break;
                case "1":
                    if (strShowType == "1")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.CAR_SERIES_ID,G.AREA_ID");
                    }
                    else if (strShowType == "2")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.BASE_SERIES_ID,G.AREA_ID");
                    }
                    else if (strShowType == "3")
                    {
                        sqlParser.Sql(@" GROUP BY FR.CAR_BRAND_CODE,C.SMALL_CAR_TYPE_ID,G.AREA_ID");
                    }
                    break;

            }
            // Returns brand, product ID, organisation ID and the summed quantity for the chosen
            // month and filters.
            return sqlParser.Query(dicParam);
        }
        /// <summary>
        /// 查询所有专营店库存
        /// </summary>
        /// <returns></returns>
        public DataTable QueryAllDlrStore(IDictionary<string, string> dicParam)
        {
            // Only COUNT_TYPE is checked for presence and content here.
            if (!dicParam.ContainsKey("COUNT_TYPE") || string.IsNullOrEmpty(dicParam["COUNT_TYPE"].ToString()))
            {
                throw new Exception("参数COUNT_TYPE不存在");
            }
            string strCountType = dicParam["COUNT_TYPE"].ToString();
            // SHOW_TYPE is read without that check, so callers must always supply it: a missing
            // key makes the indexer throw, and an unknown value leaves the select list empty.
            string strShowType = dicParam["SHOW_TYPE"].ToString();
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Every select takes MAX(DR.DAILY_NUM) rather than a sum, so each group reports its
            // largest single snapshot row; daily rows of 4, 7 and 5 give 7.
            switch (strCountType)
            { 
                case "4":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT VD.DLR_ID,
                               VP.CAR_BRAND_CODE,
                               VP.CAR_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="2")
                    {
                      // This variant selects dealer and base series without CAR_BRAND_CODE, while
                      // its GROUP BY below still lists brand; grouping on a column that is not
                      // selected is allowed in Oracle.
                      sqlParser.Sql(@"SELECT VD.DLR_ID,
                               VP.BASE_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="3")
                    {
                       sqlParser.Sql(@"SELECT VD.DLR_ID,
                               VP.CAR_BRAND_CODE,
                               VP.SMALL_CAR_TYPE_ID,
                               MAX(DR.DAILY_NUM)");
                    }               
                    break;
                case "3":
                    if (strShowType=="1")
                    {
                        // Small-area level by series: the maximum is taken across every dealer and
                        // day in the small area.
                        sqlParser.Sql(@"SELECT VD.SMALL_AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.CAR_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT VD.SMALL_AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.BASE_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT VD.SMALL_AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.SMALL_CAR_TYPE_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    break;
                case "2":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT VD.BIG_AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.CAR_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT VD.BIG_AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.BASE_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT VD.BIG_AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.SMALL_CAR_TYPE_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    break;
                case "1":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT VD.AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.CAR_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT VD.AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.BASE_SERIES_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT VD.AREA_ID,
                               VP.CAR_BRAND_CODE,
                               VP.SMALL_CAR_TYPE_ID,
                               MAX(DR.DAILY_NUM)");
                    }
                    break;

            }
            // Daily dealer stock is joined to the org view on the stock row's own dealer ID and to
            // the configuration view on configuration ID. WHERE 1=1 anchors the optional AND
            // filters below.
            sqlParser.Sql(@" FROM T_VE_DAILY_DLR_STORE DR
                          JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = DR.DLR_ID
                          JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                   DR.CAR_CONFIG_ID
                          WHERE 1=1
                        ");
            // Brand filter on the stock table, again keyed as CAR_BRNAD_CODE.
            sqlParser.Sql("CAR_BRNAD_CODE", @"   AND DR.CAR_BRAND_CODE =@CAR_BRNAD_CODE");
            // All four ID lists in this method are expanded through ToSqlInList; absent or empty
            // lists are skipped.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"].ToString()))   
             {
                 sqlParser.Sql(@"AND DR.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID_LIST"].ToString()) + ")");
             }
             if (dicParam.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID_LIST"].ToString()))
             {
                 sqlParser.Sql(@"   AND VP.CAR_SERIES_ID IN (" + ToSqlInList(dicParam["CAR_SERIES_ID_LIST"].ToString()) + ")");
             }
             if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"].ToString()))
             {
               sqlParser.Sql(@"   AND VP.BASE_SERIES_ID IN (" + ToSqlInList(dicParam["BASE_SERIES_ID_LIST"].ToString()) + ")");
             }
             if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString()))
             {
              sqlParser.Sql(@"   AND VP.SMALL_CAR_TYPE_ID IN (" + ToSqlInList(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString()) + ")");  
             }
              // ADD_MONTHS moves each snapshot date forward by one month before formatting, so a
              // DAILY_TIME in month M is selected when @MONTH names month M+1.
              sqlParser.Sql("MONTH", "   AND TO_CHAR(ADD_MONTHS(DR.DAILY_TIME, 1), 'YYYY-MM') = @MONTH /*传入查询条件*/");
             // Grouping keys mirror the select switch: the organisation ID for COUNT_TYPE, brand,
             // and the product ID for SHOW_TYPE.
             switch (strCountType)
            { 
                case "4":
                    if (strShowType=="1")
                    {
                        //按车系ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY VD.DLR_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType=="2")
                    {
                        //按车型ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY VD.DLR_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType=="3")
                    {
                        //按子车型ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY VD.DLR_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
                case "3":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@" GROUP BY VD.SMALL_AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@" GROUP BY VD.SMALL_AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@" GROUP BY VD.SMALL_AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
                case "2":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@" GROUP BY VD.BIG_AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType == "2")
                    {
                        sqlParser.Sql(@" GROUP BY VD.BIG_AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType == "3")
                    {
                        sqlParser.Sql(@" GROUP BY VD.BIG_AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
                case "1":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@" GROUP BY VD.AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType=="2")
                    {
                      sqlParser.Sql(@" GROUP BY VD.AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@" GROUP BY VD.AREA_ID,
                                  VP.CAR_BRAND_CODE,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
            }
            // Returns the maximum daily stock per organisation and product for the shifted month.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询所有专营店采购
        /// </summary>
        /// <returns></returns>
        public DataTable QueryAllBuyFeat(IDictionary<string, string> dicParam)
        {
            // Both COUNT_TYPE and SHOW_TYPE must be present and non-empty, as in QueryAllOrders.
            if (!dicParam.ContainsKey("COUNT_TYPE") || string.IsNullOrEmpty(dicParam["COUNT_TYPE"].ToString()))
            {
                throw new Exception("参数COUNT_TYPE不存在");
            }
            if (!dicParam.ContainsKey("SHOW_TYPE") || string.IsNullOrEmpty(dicParam["SHOW_TYPE"].ToString()))
            {
                throw new Exception("参数SHOW_TYPE不存在");
            }
            string strCountType = dicParam["COUNT_TYPE"].ToString();
            string strShowType = dicParam["SHOW_TYPE"].ToString();
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Purchase quantities are summed per brand, organisation level and product level, in
            // the same twelve-way layout as QueryAllOrders but from the purchase feature report.
            switch (strCountType)
            { 
                case "4":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.DLR_ID,
                               VP.CAR_SERIES_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                       sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.DLR_ID,
                               VP.BASE_SERIES_ID,
                               SUM(PFR.PUR_QTY)"); 
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.DLR_ID,
                               VP.SMALL_CAR_TYPE_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    break;
                case "3":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.SMALL_AREA_ID,
                               VP.CAR_SERIES_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.SMALL_AREA_ID,
                               VP.BASE_SERIES_ID,
                               SUM(PFR.PUR_QTY)"); 
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.SMALL_AREA_ID,
                               VP.SMALL_CAR_TYPE_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    break;
                case "2":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.BIG_AREA_ID,
                               VP.CAR_SERIES_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.BIG_AREA_ID,
                               VP.BASE_SERIES_ID,
                               SUM(PFR.PUR_QTY)"); 
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.BIG_AREA_ID,
                               VP.SMALL_CAR_TYPE_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    break;
                case "1":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.AREA_ID,
                               VP.CAR_SERIES_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    else if (strShowType=="2")
                    {
                         sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.AREA_ID,
                               VP.BASE_SERIES_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@"SELECT PFR.CAR_BRAND_CODE,
                               VD.AREA_ID,
                               VP.SMALL_CAR_TYPE_ID,
                               SUM(PFR.PUR_QTY)");
                    }
                    break;
            }
            // No WHERE follows these joins, so each AND fragment appended next extends the ON
            // condition of the last INNER JOIN. For inner joins this filters the same rows a WHERE
            // would.
            sqlParser.Sql(@"   FROM T_VE_BU_PUR_FEAT_REPORT PFR
                         INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = PFR.DLR_ID
                         INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        PFR.CAR_CONFIG_ID
                        ");
            // Brand filter on the purchase report, keyed as CAR_BRNAD_CODE.
            sqlParser.Sql("CAR_BRNAD_CODE", @"   AND PFR.CAR_BRAND_CODE =@CAR_BRNAD_CODE");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"].ToString()))   
             {
                 // This dealer filter uses the purchase report's own DLR_ID rather than the org
                 // view's ID.
                 sqlParser.Sql(@"                                            AND PFR.DLR_ID IN  (" + ToSqlInList(dicParam["DLR_ID_LIST"].ToString()) + ") /*专营店ID*/");
             }
             if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"].ToString()))
             {
                 sqlParser.Sql(@"                                            AND VP.BASE_SERIES_ID IN (" + ToSqlInList(dicParam["BASE_SERIES_ID_LIST"].ToString()) + ")");
             }
             // MONTH is matched against PUR_DATE formatted as YYYY-MM.
             sqlParser.Sql("MONTH","                                            AND TO_CHAR(PFR.PUR_DATE,'YYYY-MM') =  @MONTH /**查询条件年月*/");
             if (dicParam.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID_LIST"].ToString()))
             {
                 sqlParser.Sql(@"                                            AND VP.CAR_SERIES_ID IN (" + ToSqlInList(dicParam["CAR_SERIES_ID_LIST"].ToString()) + ")");
             }
             if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString()))
             {
                 sqlParser.Sql(@"                                            AND VP.SMALL_CAR_TYPE_ID IN (" + ToSqlInList(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString()) + ")");
             }
             // Grouping follows the same COUNT_TYPE and SHOW_TYPE pairing as the select switch;
             // both must change together.
             switch (strCountType)
            { 
                case "4":
                    if (strShowType=="1")
                    {
                        //按车系ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.DLR_ID,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType=="2")
                    {
                        //按车型ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.DLR_ID,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType=="3")
                    {
                        //按子车型ID和专营店ID分组
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.DLR_ID,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
                case "3":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.SMALL_AREA_ID,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType=="2")
                    {
                       sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.SMALL_AREA_ID,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.SMALL_AREA_ID,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
                case "2":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.BIG_AREA_ID,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.BIG_AREA_ID,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.BIG_AREA_ID,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
                case "1":
                    if (strShowType=="1")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.AREA_ID,
                                  VP.CAR_SERIES_ID");
                    }
                    else if (strShowType=="2")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.AREA_ID,
                                  VP.BASE_SERIES_ID");
                    }
                    else if (strShowType=="3")
                    {
                        sqlParser.Sql(@" GROUP BY PFR.CAR_BRAND_CODE,
                                  VD.AREA_ID,
                                  VP.SMALL_CAR_TYPE_ID");
                    }
                    break;
            }
            // Returns summed purchase quantity per organisation and product.
            return sqlParser.Query(dicParam);
        }
        /// <summary>
        /// 查询明细表专营店本月订单数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAllOrder(IDictionary<string, string> dicParam)
        {
            // Order detail feeding the matching report: one row per dealer, product codes,
            // configuration, exterior and interior colour, with CNT as the summed PUR_QTY.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // The returned names (the four level names, DLR_ID, series, base-series and small-type
            // codes, CAR_CONFIG_ID, CAR_COLOR_ID, CAR_INCOLOR_ID, CNT) are what the sum helpers
            // and GetMatchData read, so every stock query must return the same names. HEADER and
            // HEADER_ORDER are constant labels. NVL replaces a missing order number with 9999. The
            // row is excluded when G.DLR_ID equals what F_CYVATRA_GET_BRAND_OEM returns for its
            // brand.
            sqlParser.Sql(@"SELECT G.AREA_NAME,
                               G.BIG_AREA_NAME, /*大区*/
                               G.SMALL_AREA_NAME, /*小区*/
                               G.PROVINCE_NAME, /*省份*/
                               G.CITY_NAME, /*城市*/
                               G.DLR_SHORT_NAME, /*专营店简称*/
                               G.DLR_ID, /*专营店ID*/
                               C.CAR_BRAND_CN,
                               C.CAR_SERIES_CODE,
                               C.BASE_SERIES_CODE,
                               C.SMALL_CAR_TYPE_CODE,
                               FR.CAR_CONFIG_ID,
                               FR.CAR_COLOR_ID,
                               FR.CAR_INCOLOR_ID,
                               NVL(G.ZONE_ORDER_NO, 9999) ZONE_ORDER_NO, /*地区排序字段*/
                               NVL(G.BIG_AREA_ORDER_NO, 9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                               NVL(G.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO, /*省份区排序字段*/
                               NVL(G.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                               '订单数' AS HEADER,
                                1 AS HEADER_ORDER,
                               SUM(PUR_QTY) CNT
                          FROM T_VE_BU_SALE_FEAT_REPORT   FR,
                               T_MDM_ORG_DLR              A,
                               V_VE_BASE_CARTYPECONFIG_MV C,
                               V_CYVATRA_DLR_ORG_VE           G,
                               T_MDM_CAR_COLOR            H,
                               T_MDM_CAR_INCOLOR          I
                         WHERE FR.DLR_ID = A.DLR_ID
                           AND FR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = G.DLR_ID
                           AND G.DLR_ID<>F_CYVATRA_GET_BRAND_OEM(C.CAR_BRAND_CODE)
                           AND FR.CAR_COLOR_ID = H.CAR_COLOR_ID
                           AND FR.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID
                        ");
            // Unlike the aggregate queries, the brand key here is CAR_BRAND_CODE, and a blank or
            // whitespace-only value skips the filter entirely.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            // A non-blank DLR_ID_LIST is turned into a condition on G.DLR_ID by
            // StringHelper.GetQueryConditionUseOr, with 600 as its third argument.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "G.DLR_ID", 600));
            }
            else
            {
                // Fallback when no list is given: USER_ID must exist in dicParam or the indexer
                // throws. DCommonRule.QueryUserDealer returns that user's dealer IDs as one
                // string, which then feeds the same condition builder as a supplied list.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);

                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "G.DLR_ID", 600));
            }
            // Optional exact dealer filter on G.DLR_ID, applied in addition to the list or user
            // condition.
            sqlParser.Sql("DLR_ID", "   AND G.DLR_ID = @DLR_ID /*专营店ID*/");
            // Keeps report rows whose SALE_ORDER_DATE falls in @MONTH.
            sqlParser.Sql("MONTH", "   AND TO_CHAR(FR.SALE_ORDER_DATE, 'YYYY-MM') = @MONTH /*查询条件年月*/");
            // Also keyed on MONTH: the matching sale order, found by SALE_ORDER_CODE, must itself
            // have a SALE_ORDER_DATE in the same month, so the report row and its order have to
            // agree on the month.
            sqlParser.Sql("MONTH", " AND EXISTS  (SELECT 1 FROM T_VE_BU_SALE_ORDER SO WHERE SO.SALE_ORDER_CODE = FR.SALE_ORDER_CODE AND TO_CHAR(SO.SALE_ORDER_DATE, 'YYYY-MM') = @MONTH ) ");
            // Single-value product filters; each refers to a dicParam key of the same name as its
            // placeholder.
            sqlParser.Sql("BASE_SERIES_ID", "   AND C.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlParser.Sql("CAR_SERIES_ID", "   AND C.CAR_SERIES_ID = @CAR_SERIES_ID");
            sqlParser.Sql("SMALL_CAR_TYPE_ID", "   AND C.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
            // A non-blank small-type list narrows rows through GetQueryConditionUseOr on
            // C.SMALL_CAR_TYPE_ID.
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim(), "C.SMALL_CAR_TYPE_ID", 600));
            }
            // The GROUP BY lists every non-aggregated select column, using the raw order-number
            // columns where the select wraps them in NVL. The ORDER BY lays rows out in hierarchy
            // order, then by brand and product codes.
            sqlParser.Sql(@" GROUP BY G.AREA_NAME,
                                  G.BIG_AREA_NAME,
                                  G.SMALL_AREA_NAME,
                                  G.PROVINCE_NAME,
                                  G.CITY_NAME,
                                  G.DLR_SHORT_NAME,
                                  G.DLR_ID,
                                  C.CAR_BRAND_CN,
                                  C.CAR_SERIES_CODE,
                                  C.BASE_SERIES_CODE,
                                  C.SMALL_CAR_TYPE_CODE,
                                  FR.CAR_CONFIG_ID,
                                  FR.CAR_COLOR_ID,
                                  FR.CAR_INCOLOR_ID,
                                  G.ZONE_ORDER_NO,
                                  G.BIG_AREA_ORDER_NO,
                                  G.PROVINCE_ORDER_NO,
                                  G.DLR_ORDER_NO
                         ORDER BY 
                                  G.ZONE_ORDER_NO,
                                  G.BIG_AREA_ORDER_NO,
                                  G.PROVINCE_ORDER_NO,
                                  G.DLR_ORDER_NO,
                                  C.CAR_BRAND_CN,
                                  C.CAR_SERIES_CODE,
                                  C.BASE_SERIES_CODE,
                                  C.SMALL_CAR_TYPE_CODE
                        ");
            // Returns the order detail table that QueryDlrStoreAndOrderMatching stores as its
            // order side.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询明细表专营店计划单月订单剩余数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAllRemainOrder(IDictionary<string, string> dicParam)
        {
            // Same shape as QueryAllOrder, but the count is SUM(REMAIN_NUM) from the order-remain
            // table, so the report can use either source on the order side without changes.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // CNT carries the remaining quantity; HEADER and HEADER_ORDER are the same constants
            // as in QueryAllOrder.
            sqlParser.Sql(@"SELECT G.AREA_NAME,
                               G.BIG_AREA_NAME, /*大区*/
                               G.SMALL_AREA_NAME, /*小区*/
                               G.PROVINCE_NAME, /*省份*/
                               G.CITY_NAME, /*城市*/
                               G.DLR_SHORT_NAME, /*专营店简称*/
                               G.DLR_ID, /*专营店ID*/
                               C.CAR_BRAND_CN,
                               C.CAR_SERIES_CODE,
                               C.BASE_SERIES_CODE,
                               C.SMALL_CAR_TYPE_CODE,
                               ORE.CAR_CONFIG_ID,
                               ORE.CAR_COLOR_ID,
                               ORE.CAR_INCOLOR_ID,
                               NVL(G.ZONE_ORDER_NO, 9999) ZONE_ORDER_NO, /*地区排序字段*/
                               NVL(G.BIG_AREA_ORDER_NO, 9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                               NVL(G.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO, /*省份区排序字段*/
                               NVL(G.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                               '订单数' AS HEADER,
                                1 AS HEADER_ORDER,
                               SUM(ORE.REMAIN_NUM) CNT
                          FROM T_VE_BU_ORDER_REMAIN   ORE,
                               T_MDM_ORG_DLR              A,
                               V_VE_BASE_CARTYPECONFIG_MV C,
                               V_CYVATRA_DLR_ORG_VE           G,
                               T_MDM_CAR_COLOR            H,
                               T_MDM_CAR_INCOLOR          I
                         WHERE ORE.DLR_ID = A.DLR_ID
                           AND ORE.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = G.DLR_ID
                           AND G.DLR_ID<>F_CYVATRA_GET_BRAND_OEM(C.CAR_BRAND_CODE)
                           AND ORE.CAR_COLOR_ID = H.CAR_COLOR_ID
                           AND ORE.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            // Dealer scope comes from DLR_ID_LIST when it is non-blank, otherwise from the user's
            // dealers.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "G.DLR_ID", 600));
            }
            else
            {
                // USER_ID is required whenever DLR_ID_LIST is absent or blank, because it is read
                // directly by index.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);

                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "G.DLR_ID", 600));
            }
            sqlParser.Sql("DLR_ID", "   AND G.DLR_ID = @DLR_ID /*专营店ID*/");
            // REMAIN_DATE selects one day: CREATED_DATE formatted YYYY-MM-DD must equal it, so the
            // parameter needs exactly that form.
            sqlParser.Sql("REMAIN_DATE", "   AND TO_CHAR(ORE.CREATED_DATE, 'YYYY-MM-DD') = @REMAIN_DATE /*查询条件*/"); 
            sqlParser.Sql("BASE_SERIES_ID", "   AND C.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlParser.Sql("CAR_SERIES_ID", "   AND C.CAR_SERIES_ID = @CAR_SERIES_ID");
            sqlParser.Sql("SMALL_CAR_TYPE_ID", "   AND C.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
            // The small-type list restricts remaining orders in the same way as in QueryAllOrder.
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim(), "C.SMALL_CAR_TYPE_ID", 600));
            }
            // Grouping and ordering match QueryAllOrder column for column, so both order sources
            // produce rows at the same granularity.
            sqlParser.Sql(@" GROUP BY G.AREA_NAME,
                                  G.BIG_AREA_NAME,
                                  G.SMALL_AREA_NAME,
                                  G.PROVINCE_NAME,
                                  G.CITY_NAME,
                                  G.DLR_SHORT_NAME,
                                  G.DLR_ID,
                                  C.CAR_BRAND_CN,
                                  C.CAR_SERIES_CODE,
                                  C.BASE_SERIES_CODE,
                                  C.SMALL_CAR_TYPE_CODE,
                                  ORE.CAR_CONFIG_ID,
                                  ORE.CAR_COLOR_ID,
                                  ORE.CAR_INCOLOR_ID,
                                  G.ZONE_ORDER_NO,
                                  G.BIG_AREA_ORDER_NO,
                                  G.PROVINCE_ORDER_NO,
                                  G.DLR_ORDER_NO
                         ORDER BY 
                                  G.ZONE_ORDER_NO,
                                  G.BIG_AREA_ORDER_NO,
                                  G.PROVINCE_ORDER_NO,
                                  G.DLR_ORDER_NO,
                                  C.CAR_BRAND_CN,
                                  C.CAR_SERIES_CODE,
                                  C.BASE_SERIES_CODE,
                                  C.SMALL_CAR_TYPE_CODE
                        ");
            // Returns the remaining-order detail table used when ORDER_TYPE is not '1'.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询明细表专营店计划单月库存数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryLastMonthDlrStore(IDictionary<string, string> dicParam)
        {
            // Stock detail for one day: SUM(DAILY_NUM) per dealer, product and colour combination,
            // limited to store type 'PM910' and labelled with HEADER_ORDER 2.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // No colour master tables are joined here, unlike the order queries, so stock rows are
            // kept whatever their colour IDs are.
            sqlParser.Sql(@"SELECT G.AREA_NAME,
                               G.BIG_AREA_NAME, /*大区*/
                               G.SMALL_AREA_NAME, /*小区*/
                               G.PROVINCE_NAME, /*省份*/
                               G.CITY_NAME, /*城市*/
                               G.DLR_SHORT_NAME, /*专营店简称*/
                               G.DLR_ID,
                               C.CAR_BRAND_CN,
                               C.CAR_SERIES_CODE,
                               C.BASE_SERIES_CODE,
                               C.SMALL_CAR_TYPE_CODE,
                               DR.CAR_CONFIG_ID,
                               DR.CAR_COLOR_ID,
                               DR.CAR_INCOLOR_ID,
                               NVL(G.ZONE_ORDER_NO, 9999) ZONE_ORDER_NO, /*地区排序字段*/
                               NVL(G.BIG_AREA_ORDER_NO, 9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                               NVL(G.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO, /*省份区排序字段*/
                               NVL(G.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                               '专营店库存' AS HEADER,
                               2 AS HEADER_ORDER,
                               SUM(DR.DAILY_NUM) CNT
                          FROM T_VE_DAILY_DLR_STORE       DR,
                               T_MDM_ORG_DLR              A,
                               V_VE_BASE_CARTYPECONFIG_MV C,
                               V_CYVATRA_DLR_ORG_VE           G
                         WHERE DR.DLR_ID = A.DLR_ID
                           AND DR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND DR.DLR_STORE_TYPE IN ('PM910')
                           AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = G.DLR_ID
                           AND G.DLR_ID<>F_CYVATRA_GET_BRAND_OEM(C.CAR_BRAND_CODE)
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            // Same dealer scope rule as the order queries: a non-blank list, otherwise USER_ID's
            // dealers.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "G.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);

                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "G.DLR_ID", 600));
            }
            // The exact dealer filter here is on DR.DLR_ID, the stock row's own dealer, while the
            // list condition above is on G.DLR_ID.
            sqlParser.Sql("DLR_ID", "   AND DR.DLR_ID = @DLR_ID");
            sqlParser.Sql("CAR_SERIES_ID", "   AND C.CAR_SERIES_ID = @CAR_SERIES_ID");
            sqlParser.Sql("BASE_SERIES_ID", "   AND C.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlParser.Sql("SMALL_CAR_TYPE_ID", "   AND C.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim(), "C.SMALL_CAR_TYPE_ID", 600));
            }
            // STOCK_DATE picks one snapshot day by DAILY_TIME formatted YYYY-MM-DD.
            sqlParser.Sql("STOCK_DATE", "   AND TO_CHAR(DR.DAILY_TIME, 'YYYY-MM-DD') = @STOCK_DATE /*查询条件*/"); 
            // Grouping keeps one row per dealer, product codes, configuration and colours,
            // matching the order queries' granularity so GetMatchData can pair rows.
            sqlParser.Sql(@" GROUP BY G.AREA_NAME,
                                  G.BIG_AREA_NAME,
                                  G.SMALL_AREA_NAME,
                                  G.PROVINCE_NAME,
                                  G.CITY_NAME,
                                  G.DLR_SHORT_NAME,
                                  G.DLR_ID,
                                  C.CAR_BRAND_CN,
                                  C.CAR_SERIES_CODE,
                                  C.BASE_SERIES_CODE,
                                  C.SMALL_CAR_TYPE_CODE,
                                  DR.CAR_CONFIG_ID,
                                  DR.CAR_COLOR_ID,
                                  DR.CAR_INCOLOR_ID,
                                  G.ZONE_ORDER_NO,
                                  G.BIG_AREA_ORDER_NO,
                                  G.PROVINCE_ORDER_NO,
                                  G.DLR_ORDER_NO
                         ORDER BY G.ZONE_ORDER_NO,
                                  G.BIG_AREA_ORDER_NO,
                                  G.PROVINCE_ORDER_NO,
                                  G.DLR_ORDER_NO,
                                  C.CAR_BRAND_CN,
                                  C.CAR_SERIES_CODE,
                                  C.BASE_SERIES_CODE,
                                  C.SMALL_CAR_TYPE_CODE
                        ");
            // Returns the single-day stock detail used when DLR_STORE is not '1'.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询明细表专营店本月库存,本月入库数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrStockAndPurFeat(IDictionary<string, string> dicParam)
        {
            // Stock plus inflow: each dealer, configuration and colour combination gets its stock
            // on STOCK_DATE plus its purchases in MONTH, so this result can stand in for
            // QueryLastMonthDlrStore on the supply side.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // The outer SUM(DR.CNT) adds the two branches of the UNION ALL. A combination with
            // stock 4 and purchases 2 gets CNT 6; one present in a single branch keeps that
            // branch's value.
            sqlParser.Sql(@" SELECT G.AREA_NAME,
                                G.BIG_AREA_NAME, /*大区*/
                                G.SMALL_AREA_NAME, /*小区*/
                                G.PROVINCE_NAME, /*省份*/
                                G.CITY_NAME, /*城市*/
                                G.DLR_SHORT_NAME, /*专营店简称*/
                                G.DLR_ID,
                                C.CAR_BRAND_CN,
                                C.CAR_SERIES_CODE,
                                C.BASE_SERIES_CODE,
                                C.SMALL_CAR_TYPE_CODE,
                                DR.CAR_CONFIG_ID,
                                DR.CAR_COLOR_ID,
                                DR.CAR_INCOLOR_ID,
                                NVL(G.ZONE_ORDER_NO, 9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(G.BIG_AREA_ORDER_NO, 9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(G.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO, /*省份区排序字段*/
                                NVL(G.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                                '专营店库存' AS HEADER,
                                2 AS HEADER_ORDER,
                                SUM(DR.CNT) CNT
                           FROM ((SELECT SUM(DR.DAILY_NUM) CNT, DR.DLR_ID, DR.CAR_CONFIG_ID,DR.CAR_COLOR_ID,DR.CAR_INCOLOR_ID
                                    FROM T_VE_DAILY_DLR_STORE DR
                                  
                        ");
            // This fragment supplies the WHERE of the stock branch; the next fragment begins with
            // AND and depends on it.
            sqlParser.Sql("STOCK_DATE", "   WHERE TO_CHAR(DR.DAILY_TIME, 'YYYY-MM-DD') = @STOCK_DATE /*查询条件*/"); 
            // Restricts to store type 'PM910' and pre-aggregates stock per dealer, configuration
            // and colours. UNION ALL keeps every row from both branches, so an identical stock and
            // purchase row is not collapsed before the outer SUM.
            sqlParser.Sql(@"         AND DR.DLR_STORE_TYPE IN ('PM910')  
                                    GROUP BY DR.DLR_ID, DR.CAR_CONFIG_ID,DR.CAR_COLOR_ID,DR.CAR_INCOLOR_ID) UNION ALL
                                 (SELECT SUM(PFR.PUR_QTY) CNT, PFR.DLR_ID, PFR.CAR_CONFIG_ID,PFR.CAR_COLOR_ID,PFR.CAR_INCOLOR_ID
                                    FROM T_VE_BU_PUR_FEAT_REPORT PFR
                        ");
            // Supplies the WHERE of the purchase branch, matching PUR_DATE formatted YYYY-MM to
            // MONTH.
            sqlParser.Sql("MONTH", @"           WHERE TO_CHAR(PFR.PUR_DATE, 'YYYY-MM') = @MONTH"); 
            // The union is aliased DR and joined like the other detail queries; both branches
            // return the same column names, so the outer query treats them as one source.
            sqlParser.Sql(@"           GROUP BY PFR.DLR_ID, PFR.CAR_CONFIG_ID,PFR.CAR_COLOR_ID,PFR.CAR_INCOLOR_ID)) DR,
                                T_MDM_ORG_DLR A,
                                V_VE_BASE_CARTYPECONFIG_MV C,
                                V_CYVATRA_DLR_ORG_VE G
                          WHERE DR.DLR_ID = A.DLR_ID
                            AND DR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = G.DLR_ID
                            AND G.DLR_ID<>F_CYVATRA_GET_BRAND_OEM(C.CAR_BRAND_CODE)
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            // Dealer scope follows the same list-or-user rule as the other detail queries.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), "G.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);

                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "G.DLR_ID", 600));
            }
            // DR is the union alias here, so this filters on the dealer ID carried by the stock or
            // purchase rows.
            sqlParser.Sql("DLR_ID", "    AND DR.DLR_ID = @DLR_ID"); 
            sqlParser.Sql("CAR_SERIES_ID", "    AND C.CAR_SERIES_ID = @CAR_SERIES_ID");
            sqlParser.Sql("BASE_SERIES_ID", "    AND C.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlParser.Sql("SMALL_CAR_TYPE_ID", "    AND C.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim(), "C.SMALL_CAR_TYPE_ID", 600));
            }
            // Outer grouping uses the same keys as the other detail queries, merging the stock and
            // purchase rows of one combination into one CNT.
            sqlParser.Sql(@"  GROUP BY G.AREA_NAME,
                                   G.BIG_AREA_NAME,
                                   G.SMALL_AREA_NAME,
                                   G.PROVINCE_NAME,
                                   G.CITY_NAME,
                                   G.DLR_SHORT_NAME,
                                   G.DLR_ID,
                                   C.CAR_BRAND_CN,
                                   C.CAR_SERIES_CODE,
                                   C.BASE_SERIES_CODE,
                                   C.SMALL_CAR_TYPE_CODE,
                                   DR.CAR_CONFIG_ID,
                                   DR.CAR_COLOR_ID,
                                   DR.CAR_INCOLOR_ID,
                                   G.ZONE_ORDER_NO,
                                   G.BIG_AREA_ORDER_NO,
                                   G.PROVINCE_ORDER_NO,
                                   G.DLR_ORDER_NO
                          ORDER BY G.ZONE_ORDER_NO,
                                   G.BIG_AREA_ORDER_NO,
                                   G.PROVINCE_ORDER_NO,
                                   G.DLR_ORDER_NO,
                                   C.CAR_BRAND_CN,
                                   C.CAR_SERIES_CODE,
                                   C.BASE_SERIES_CODE,
                                   C.SMALL_CAR_TYPE_CODE
                        ");
            // Returns the combined detail table used when DLR_STORE is '1'.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// .net获取数据查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
         public DataTable QueryDlrStoreAndOrderMatching(IDictionary<string, string> dicParam)
        {
            // COUNT_TYPE, SHOW_TYPE, DLR_STORE and ORDER_TYPE must all be present; a missing one
            // throws from the indexer here.
            string strCountType = dicParam["COUNT_TYPE"].ToString().Trim();
            string strShowType = dicParam["SHOW_TYPE"].ToString().Trim();
            string strDlrStore = dicParam["DLR_STORE"].ToString().Trim();
            string strOrderType=dicParam["ORDER_TYPE"].ToString().Trim();
            // dtMain holds the report: string columns COLUMN1 to COLUMNn, header rows first, then
            // data rows. A SHOW_TYPE other than '1', '2' or '3' returns it with no columns and no
            // rows.
            DataTable dtMain = new DataTable();
            // dt receives the order detail and dt2 the stock detail; dtOrder and dtDlrStore are
            // rebuilt for each cell as the subsets passed to GetMatchData.
            DataTable dt = null;
            DataTable dtOrder = null;
            DataTable dtDlrStore = null;
            DataTable dtAccount = null;
            DataTable dt2 = null;

            // SHOW_TYPE '1' uses one column group per car series, '2' one per series and
            // base-series pair, '3' one per series, base-series and small-type triple. The three
            // branches differ in the dimension table, header depth and which sum helpers they
            // call.
            if (strShowType == "1")
            {
                //明细按车系展现
                DataTable dtCarSeries = GetCarSeriesInfo(dicParam);
                // Six fixed label columns plus four per series (orders, stock, matched, rate);
                // with 3 series that is 6 + 12 = 18 columns.
                int intMaxColumnCount = 6 + dtCarSeries.Rows.Count * 4;
                for (int i = 0; i < intMaxColumnCount; i++)
                {
                    dtMain.Columns.Add("COLUMN" + (i + 1));
                }
                //处理表头
                DataRow dr = dtMain.NewRow();
                // dr is the series header row and dr1 the measure-name row. Both repeat the six
                // label texts so a grid can merge those cells vertically.
                DataRow dr1 = dtMain.NewRow();
                dr[0] = "地区";
                dr[1] = "大区";
                dr[2] = "小区";
                dr[3] = "省份";
                dr[4] = "城市";
                dr[5] = "专营店";
                dr1[0] = "地区";
                dr1[1] = "大区";
                dr1[2] = "小区";
                dr1[3] = "省份";
                dr1[4] = "城市";
                dr1[5] = "专营店";
                // j is the first data column; series i owns columns j + 4i to j + 4i + 3, so
                // series 2 uses indexes 14 to 17.
                int j = 6;
                for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                {
                    string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    // The series code is written into all four cells of its group so the top
                    // header can be merged across them.
                    for (int k = 0; k <= 3; k++)
                    {
                        dr[j + 4 * i + k] = strSeriesCode; //合并行首
                    }
                    // Measure labels in fixed order: orders, dealer stock, matched count, match
                    // rate. Every data row writes its values at the same offsets.
                    dr1[j + 4 * i] = "订单";
                    dr1[j + 4 * i + 1] = "专营店库存";
                    dr1[j + 4 * i + 2] = "订单匹配数";
                    dr1[j + 4 * i + 3] = "匹配率";
                }
                // Header rows are added before any data row, so data starts at row index 2 in this
                // branch.
                dtMain.Rows.Add(dr);
                dtMain.Rows.Add(dr1);

                //处理变量表格
                DataRow drMain = null;
                //获取专营店查询结果
                dtAccount = GetMainDLRInfo(dicParam);
                //专营店排序
                dtAccount = dtAccount.Sort(" ZONE_ORDER_NO,BIG_AREA_ORDER_NO,PROVINCE_ORDER_NO,DLR_ORDER_NO ");

                //获取专营店库存数据  1为专营店库存,不为1为计划单月底库存
                if (dicParam.ContainsKey("DLR_STORE") && dicParam["DLR_STORE"] == "1")
                {
                    // DLR_STORE '1' puts stock-plus-purchases on the supply side; any other value
                    // uses the single-day stock snapshot. Both detail tables and the dealer list
                    // are loaded whatever COUNT_TYPE is.
                    dt2 = QueryDlrStockAndPurFeat(dicParam);
                }
                else
                {
                    dt2 = QueryLastMonthDlrStore(dicParam);
                }
                //获取订单数据    1为订单 2为计划单月底订单剩余
                if (dicParam.ContainsKey("ORDER_TYPE") && dicParam["ORDER_TYPE"] == "1")
                {
                    // ORDER_TYPE '1' puts month orders on the order side; any other value uses
                    // remaining orders for REMAIN_DATE.
                    dt = QueryAllOrder(dicParam);
                }
                else
                {
                    dt = QueryAllRemainOrder(dicParam);
                }
                // COUNT_TYPE '4' writes every level in sequence: one national row, then all areas,
                // all big areas, all small areas and finally each dealer, as flat blocks rather
                // than nested under their parents. '3', '2' and '1' write one block each and '0'
                // only the national row.
                if (strCountType == "4")
                {
                    // The national row repeats its label in all six label columns, the same way
                    // the header rows fill them.
                    drMain = dtMain.NewRow();
                    drMain[0] = "全国";
                    drMain[1] = "全国";
                    drMain[2] = "全国";
                    drMain[3] = "全国";
                    drMain[4] = "全国";
                    drMain[5] = "全国";
                    // intMaxColumnCount is reused from here on as the fixed offset 6 where the
                    // first column group starts, no longer as the column count.
                    intMaxColumnCount = 6;
                    //处理合计数据
                    for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                    {
                        // Counters are reset for each series so one group's values never carry
                        // into the next.
                        int intOrderData = 0;
                        int intDlrStoreData = 0;
                        int intMatchingData = 0;
                        string strAvg = string.Empty;
                        string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        // National totals sum CNT over every row with this series code in each
                        // detail table.
                        intOrderData = GetTotalBySeries(dt, strSeriesCode);//合计订单数据
                        intDlrStoreData = GetTotalBySeries(dt2, strSeriesCode);//合计专营店库存或者采购数据
                        // Matching runs only when both sides are non-zero. That also guarantees
                        // both selections below return at least one row, which CopyToDataTable
                        // needs because it throws on an empty sequence.
                        if (intOrderData != 0 && intDlrStoreData != 0)
                        {
                            // The subsets take the series' rows across all dealers, yet
                            // GetMatchData still pairs rows only within the same DLR_ID, so one
                            // dealer's stock never covers another dealer's orders.
                            DataRow[] drArrOrder = dt.Select("CAR_SERIES_CODE ='" + strSeriesCode + "'");
                            dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                            DataRow[] drArrDlrStore = dt2.Select("CAR_SERIES_CODE ='" + strSeriesCode + "'");
                            dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                            intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                        }
                        else
                        {
                            // With either side at zero no unit can match, so the matched count is
                            // simply 0.
                            intMatchingData = 0;
                        }
                        // Zero orders show '#' instead of a rate, which also avoids dividing by
                        // zero; a series with stock but no orders therefore shows '#'.
                        if (intOrderData == 0)
                        {
                            strAvg = "#";
                        }
                        else
                        {
                            // The ratio is rounded to two decimals, then scaled: 3 matched of 4
                            // ordered gives 0.75, then 75, shown as 75%.
                            strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                        }
                        // Values land at offset 6 + 4i in the order orders, stock, matched, rate,
                        // matching the measure header row.
                        drMain[intMaxColumnCount + 4 * i] = intOrderData;
                        drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                        drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                        drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                    }
                    // The national row is added before the area blocks so it appears first under
                    // the headers.
                    dtMain.Rows.Add(drMain);
                    //增加地区合计数据
                    DataTable dtZone = GetZoneInfo(dicParam);
                    //地区排序
                    dtZone = dtZone.Sort(" ZONE_ORDER_NO");
                    // One row per area returned by GetZoneInfo, after sorting by ZONE_ORDER_NO.
                    for (int k = 0; k < dtZone.Rows.Count; k++)
                    {
                        // The trimmed name is the key used to filter the detail tables; the label
                        // cells receive the untrimmed value.
                        string strAreaName = dtZone.Rows[k]["AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[1] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[2] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[3] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[4] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[5] = dtZone.Rows[k]["AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加地区合计数据
                        for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            // Area totals filter the detail tables by the AREA_NAME text, so
                            // detail rows are attributed by name rather than by an ID.
                            intOrderData = GetZoneSumBySeries(dt, strAreaName, strSeriesCode);
                            intDlrStoreData = GetZoneSumBySeries(dt2, strAreaName, strSeriesCode);
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Both subsets are limited to this area and series before
                                // matching.
                                DataRow[] drArrOrder = dt.Select("AREA_NAME ='" + strAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("AREA_NAME ='" + strAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                // Math.Round rounds halves to even by default, so 1 matched of 8
                                // ordered gives 0.125, which rounds to 0.12 and shows 12%.
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加大区合计数据
                    DataTable dtBigArea = GetBigAreaInfo(dicParam);
                    //大区排序
                    dtBigArea = dtBigArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO");
                    // Big areas are sorted by zone order first, then big-area order, before their
                    // rows are written.
                    for (int k = 0; k < dtBigArea.Rows.Count; k++)
                    {
                        string strBigAreaName = dtBigArea.Rows[k]["BIG_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[1] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[3] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[4] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[5] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加大区合计数据
                        for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            // Big-area totals select detail rows by the BIG_AREA_NAME text and
                            // series code, so every detail row carrying that name is combined.
                            intOrderData = GetBigSumBySeries(dt, strBigAreaName, strSeriesCode);
                            intDlrStoreData = GetBigSumBySeries(dt2, strBigAreaName, strSeriesCode);
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Subsets for matching use the same name and series condition as
                                // the sums above.
                                DataRow[] drArrOrder = dt.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加小区合计数据
                    DataTable dtSmallArea = GetSmallAreaInfo(dicParam);
                    //小区排序
                    dtSmallArea = dtSmallArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO,SMALL_AREA_ORDER_NO");
                    // Small areas are sorted by zone, big-area and small-area order numbers.
                    for (int k = 0; k < dtSmallArea.Rows.Count; k++)
                    {
                        string strSmallAreaName = dtSmallArea.Rows[k]["SMALL_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[1] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[2] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[4] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[5] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加小区合计数据
                        for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            // Small-area totals filter by SMALL_AREA_NAME and series code.
                            intOrderData = GetSmallSumBySeries(dt, strSmallAreaName, strSeriesCode);
                            intDlrStoreData = GetSmallSumBySeries(dt2, strSmallAreaName, strSeriesCode);
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // The matched count is taken only from rows of this small area and
                                // series, still paired per dealer.
                                DataRow[] drArrOrder = dt.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }

                    //增加专营店明细数据
                    for (int k = 0; k < dtAccount.Rows.Count; k++)
                    {
                        // Dealer rows use DLR_ID from GetMainDLRInfo, the same ID the detail
                        // tables carry as G.DLR_ID after the parent-dealer DECODE.
                        string strDlrId = dtAccount.Rows[k]["DLR_ID"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        // Dealer rows fill the six label columns with their real area, big area,
                        // small area, province, city and short name, unlike the summary rows that
                        // repeat one label.
                        drMain[0] = dtAccount.Rows[k]["AREA_NAME"];
                        drMain[1] = dtAccount.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtAccount.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtAccount.Rows[k]["PROVINCE_NAME"];
                        drMain[4] = dtAccount.Rows[k]["CITY_NAME"];
                        drMain[5] = dtAccount.Rows[k]["DLR_SHORT_NAME"];
                        // Reset to the first group offset for each dealer row.
                        intMaxColumnCount = 6;
                        //处理变量数据
                        for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            // Dealer cells filter by DLR_ID and series; a dealer with no detail
                            // rows gets 0 orders, 0 stock, 0 matched and '#'.
                            intOrderData = GetSumBySeries(dt, strDlrId, strSeriesCode);
                            intDlrStoreData = GetSumBySeries(dt2, strDlrId, strSeriesCode);
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Subsets for one dealer and one series; GetMatchData then pairs
                                // them by configuration and colours.
                                DataRow[] drArrOrder = dt.Select("DLR_ID ='" + strDlrId + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("DLR_ID ='" + strDlrId + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                // Each dealer cell's matched count depends only on that dealer's
                                // own rows.
                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        // One row per dealer, in the order produced by the dealer Sort call.
                        dtMain.Rows.Add(drMain);
                    }

                }
                else if (strCountType == "3")
                {
                    //增加小区合计数据
                    DataTable dtSmallArea = GetSmallAreaInfo(dicParam);
                    //小区排序
                    dtSmallArea = dtSmallArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO,SMALL_AREA_ORDER_NO");
                    // COUNT_TYPE '3' writes only the small-area block; the order and stock tables
                    // loaded above still cover every dealer in scope.
                    for (int k = 0; k < dtSmallArea.Rows.Count; k++)
                    {
                        string strSmallAreaName = dtSmallArea.Rows[k]["SMALL_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[1] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[2] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[4] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[5] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加小区合计数据
                        for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            // Same small-area summing as in the '4' block, now the only data the
                            // report shows.
                            intOrderData = GetSmallSumBySeries(dt, strSmallAreaName, strSeriesCode);
                            intDlrStoreData = GetSmallSumBySeries(dt2, strSmallAreaName, strSeriesCode);
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    
                }
                else if (strCountType == "2")
                {
                    //增加大区合计数据
                    DataTable dtBigArea = GetBigAreaInfo(dicParam);
                    //大区排序
                    dtBigArea = dtBigArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO");
                    // COUNT_TYPE '2' writes only the big-area block.
                    for (int k = 0; k < dtBigArea.Rows.Count; k++)
                    {
                        string strBigAreaName = dtBigArea.Rows[k]["BIG_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[1] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[3] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[4] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[5] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加大区合计数据
                        for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            // Big-area totals by name and series, identical to the corresponding
                            // block under '4'.
                            intOrderData = GetBigSumBySeries(dt, strBigAreaName, strSeriesCode);
                            intDlrStoreData = GetBigSumBySeries(dt2, strBigAreaName, strSeriesCode);
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                }
                else if (strCountType == "1")
                {
                    //增加地区合计数据
                    DataTable dtZone = GetZoneInfo(dicParam);
                    //地区排序
                    dtZone = dtZone.Sort(" ZONE_ORDER_NO");
                    // COUNT_TYPE '1' writes only the area block.
                    for (int k = 0; k < dtZone.Rows.Count; k++)
                    {
                        string strAreaName = dtZone.Rows[k]["AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[1] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[2] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[3] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[4] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[5] = dtZone.Rows[k]["AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加地区合计数据
                        for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            // Area totals by name and series, identical to the corresponding block
                            // under '4'.
                            intOrderData = GetZoneSumBySeries(dt, strAreaName, strSeriesCode);
                            intDlrStoreData = GetZoneSumBySeries(dt2, strAreaName, strSeriesCode);
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("AREA_NAME ='" + strAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("AREA_NAME ='" + strAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                }
                else if (strCountType == "0")
                {
                    // COUNT_TYPE '0' writes a single national row with one column group per
                    // series.
                    drMain = dtMain.NewRow();
                    drMain[0] = "全国";
                    drMain[1] = "全国";
                    drMain[2] = "全国";
                    drMain[3] = "全国";
                    drMain[4] = "全国";
                    drMain[5] = "全国";
                    intMaxColumnCount = 6;
                    //处理合计数据
                    for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                    {
                        int intOrderData = 0;
                        int intDlrStoreData = 0;
                        int intMatchingData = 0;
                        string strAvg = string.Empty;
                        string strSeriesCode = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        // National series totals across both detail tables.
                        intOrderData = GetTotalBySeries(dt, strSeriesCode);//合计订单数据
                        intDlrStoreData = GetTotalBySeries(dt2, strSeriesCode);//合计专营店库存或者采购数据
                        if (intOrderData != 0 && intDlrStoreData != 0)
                        {
                            DataRow[] drArrOrder = dt.Select("CAR_SERIES_CODE ='" + strSeriesCode + "'");
                            dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                            DataRow[] drArrDlrStore = dt2.Select("CAR_SERIES_CODE ='" + strSeriesCode + "'");
                            dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                            intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                        }
                        else
                        {
                            intMatchingData = 0;
                        }
                        if (intOrderData == 0)
                        {
                            strAvg = "#";
                        }
                        else
                        {
                            strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                        }
                        drMain[intMaxColumnCount + 4 * i] = intOrderData;
                        drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                        drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                        drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                    }
                    // Any COUNT_TYPE outside '0' to '4' adds no data rows, leaving only the two
                    // header rows.
                    dtMain.Rows.Add(drMain);
                }
            }
            else if (strShowType == "2")
            {
                //获取车型数据
                DataTable dtBaseSeries = GetBaseSeriesInfo(dicParam);
                // Base-series mode: one four-column group per distinct series and base-series pair
                // from GetBaseSeriesInfo; 5 pairs give 6 + 20 = 26 columns.
                int intMaxColumnCount = 6 + dtBaseSeries.Rows.Count * 4;
                for (int i = 0; i < intMaxColumnCount; i++)
                {
                    dtMain.Columns.Add("COLUMN" + (i + 1));
                }
                //处理表头
                DataRow dr = dtMain.NewRow();
                DataRow dr1 = dtMain.NewRow();
                // Three header rows: series code on top, base-series code in the middle, measure
                // names at the bottom.
                DataRow dr2 = dtMain.NewRow();
                dr[0] = "地区";
                dr[1] = "大区";
                dr[2] = "小区";
                dr[3] = "省份";
                dr[4] = "城市";
                dr[5] = "专营店";
                dr1[0] = "地区";
                dr1[1] = "大区";
                dr1[2] = "小区";
                dr1[3] = "省份";
                dr1[4] = "城市";
                dr1[5] = "专营店";
                dr2[0] = "地区";
                dr2[1] = "大区";
                dr2[2] = "小区";
                dr2[3] = "省份";
                dr2[4] = "城市";
                dr2[5] = "专营店";
                int j = 6;
                // Each pair occupies columns 6 + 4i to 6 + 4i + 3, in the order returned by
                // GetBaseSeriesInfo.
                for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                {
                   
                    // Both codes come from the same dimension row, so each group is labelled with
                    // its own series and base series.
                    string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                    string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    for (int k = 0; k <= 3; k++)
                    {
                        // Both codes are written into all four cells so each header level can be
                        // merged across its group; neighbouring groups of the same series repeat
                        // the series code, letting a grid merge across them.
                        dr1[j + 4 * i + k] = strBaseSeriesCode; //合并行首
                        dr[j + 4 * i + k] = strSeriesCode;
                    }
                    // The bottom header row carries the four measure names per group.
                    dr2[j + 4 * i] = "订单";
                    dr2[j + 4 * i + 1] = "专营店库存";
                    dr2[j + 4 * i + 2] = "订单匹配数";
                    dr2[j + 4 * i + 3] = "匹配率";
                }
                // Three header rows, so data starts at row index 3 in this branch.
                dtMain.Rows.Add(dr);
                dtMain.Rows.Add(dr1);
                dtMain.Rows.Add(dr2);

                //处理变量表格
                DataRow drMain = null;
                //获取专营店查询结果
                dtAccount = GetMainDLRInfo(dicParam);
                //专营店排序
                dtAccount = dtAccount.Sort(" ZONE_ORDER_NO,BIG_AREA_ORDER_NO,PROVINCE_ORDER_NO,DLR_ORDER_NO ");

                //获取专营店库存数据  1为专营店库存,不为1为计划单月底库存
                if (dicParam.ContainsKey("DLR_STORE") && dicParam["DLR_STORE"] == "1")
                {
                    // Supply side chosen by DLR_STORE exactly as in the series branch.
                    dt2 = QueryDlrStockAndPurFeat(dicParam);
                }
                else
                {
                    dt2 = QueryLastMonthDlrStore(dicParam);
                }
                //获取订单数据    1为订单 2为计划单月底订单剩余
                if (dicParam.ContainsKey("ORDER_TYPE") && dicParam["ORDER_TYPE"] == "1")
                {
                    dt = QueryAllOrder(dicParam);
                }
                else
                {
                    dt = QueryAllRemainOrder(dicParam);
                }
                // Row blocks by COUNT_TYPE follow the same sequence as the series branch, with
                // base-series groups as columns.
                if (strCountType == "4")
                {
                    drMain = dtMain.NewRow();
                    drMain[0] = "全国";
                    drMain[1] = "全国";
                    drMain[2] = "全国";
                    drMain[3] = "全国";
                    drMain[4] = "全国";
                    drMain[5] = "全国";
                    intMaxColumnCount = 6;
                    //处理合计数据
                    for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                    {
                        int intOrderData = 0;
                        int intDlrStoreData = 0;
                        int intMatchingData = 0;
                        string strAvg = string.Empty;
                        string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                        // National totals here filter on both the series code and the base-series
                        // code.
                        intOrderData = GetTotalByBaseSeries(dt, strSeriesCode, strBaseSeriesCode);//合计订单数据
                        intDlrStoreData = GetTotalByBaseSeries(dt2, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                        if (intOrderData != 0 && intDlrStoreData != 0)
                        {
                            // For matching, the national subsets are selected by BASE_SERIES_CODE.
                            DataRow[] drArrOrder = dt.Select("BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                            dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                            DataRow[] drArrDlrStore = dt2.Select("BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                            dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                            intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                        }
                        else
                        {
                            intMatchingData = 0;
                        }
                        if (intOrderData == 0)
                        {
                            strAvg = "#";
                        }
                        else
                        {
                            strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                        }
                        drMain[intMaxColumnCount + 4 * i] = intOrderData;
                        drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                        drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                        drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                    }
                    dtMain.Rows.Add(drMain);
                    //增加地区合计数据
                    DataTable dtZone = GetZoneInfo(dicParam);
                    //地区排序
                    dtZone = dtZone.Sort(" ZONE_ORDER_NO");
                    // Areas sorted by zone order, one row each.
                    for (int k = 0; k < dtZone.Rows.Count; k++)
                    {
                        string strAreaName = dtZone.Rows[k]["AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[1] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[2] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[3] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[4] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[5] = dtZone.Rows[k]["AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加地区合计数据
                        for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            // Area totals filter on area name, series code and base-series code
                            // together.
                            intOrderData = GetZoneSumByBaseSeries(dt, strAreaName, strSeriesCode, strBaseSeriesCode);//合计订单数据
                            intDlrStoreData = GetZoneSumByBaseSeries(dt2, strAreaName, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets are selected by area name and base-series code.
                                DataRow[] drArrOrder = dt.Select("AREA_NAME ='" + strAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("AREA_NAME ='" + strAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加大区合计数据
                    DataTable dtBigArea = GetBigAreaInfo(dicParam);
                    //大区排序
                    dtBigArea = dtBigArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO");
                    // Big areas sorted by zone and big-area order.
                    for (int k = 0; k < dtBigArea.Rows.Count; k++)
                    {
                        string strBigAreaName = dtBigArea.Rows[k]["BIG_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[1] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[3] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[4] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[5] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加大区合计数据
                        for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            // Big-area totals filter on big-area name and both product codes.
                            intOrderData = GetBigSumByBaseSeries(dt, strBigAreaName, strSeriesCode, strBaseSeriesCode);//合计订单数据
                            intDlrStoreData = GetBigSumByBaseSeries(dt2, strBigAreaName, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets for this big area and base series.
                                DataRow[] drArrOrder = dt.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加小区合计数据
                    DataTable dtSmallArea = GetSmallAreaInfo(dicParam);
                    //小区排序
                    dtSmallArea = dtSmallArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO,SMALL_AREA_ORDER_NO");
                    // Small areas sorted by zone, big-area and small-area order.
                    for (int k = 0; k < dtSmallArea.Rows.Count; k++)
                    {
                        string strSmallAreaName = dtSmallArea.Rows[k]["SMALL_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[1] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[2] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[4] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[5] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加小区合计数据
                        for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            // Small-area totals filter on small-area name and both product codes.
                            intOrderData = GetSmallSumByBaseSeries(dt, strSmallAreaName, strSeriesCode, strBaseSeriesCode);//合计订单数据
                            intDlrStoreData = GetSmallSumByBaseSeries(dt2, strSmallAreaName, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets for this small area and base series.
                                DataRow[] drArrOrder = dt.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加专营店明细数据
                    for (int k = 0; k < dtAccount.Rows.Count; k++)
                    {
                        // Dealer rows in Sort order, labelled with their full hierarchy.
                        string strDlrId = dtAccount.Rows[k]["DLR_ID"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtAccount.Rows[k]["AREA_NAME"];
                        drMain[1] = dtAccount.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtAccount.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtAccount.Rows[k]["PROVINCE_NAME"];
                        drMain[4] = dtAccount.Rows[k]["CITY_NAME"];
                        drMain[5] = dtAccount.Rows[k]["DLR_SHORT_NAME"];
                        intMaxColumnCount = 6;
                        //处理变量数据
                        for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            // Dealer totals filter on DLR_ID, series code and base-series code.
                            intOrderData = GetSumByBaseSeries(dt, strDlrId, strSeriesCode, strBaseSeriesCode);//合计订单数据
                            intDlrStoreData = GetSumByBaseSeries(dt2, strDlrId, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets for this dealer and base series; the filter begins
                                // with a space, which the expression parser ignores.
                                DataRow[] drArrOrder = dt.Select(" DLR_ID ='" + strDlrId + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select(" DLR_ID ='" + strDlrId + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }

                }
                else if (strCountType == "3")
                {
                    //增加小区合计数据
                    DataTable dtSmallArea = GetSmallAreaInfo(dicParam);
                    //小区排序
                    dtSmallArea = dtSmallArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO,SMALL_AREA_ORDER_NO");
                    // COUNT_TYPE '3' in base-series mode: small-area block only.
                    for (int k = 0; k < dtSmallArea.Rows.Count; k++)
                    {
                        string strSmallAreaName = dtSmallArea.Rows[k]["SMALL_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[1] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[2] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[4] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[5] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加小区合计数据
                        for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            // Same small-area and base-series sums as the '4' block.
                            intOrderData = GetSmallSumByBaseSeries(dt, strSmallAreaName, strSeriesCode, strBaseSeriesCode);//合计订单数据
                            intDlrStoreData = GetSmallSumByBaseSeries(dt2, strSmallAreaName, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    
                }
                else if (strCountType == "2")
                {
                    //增加大区合计数据
                    DataTable dtBigArea = GetBigAreaInfo(dicParam);
                    //大区排序
                    dtBigArea = dtBigArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO");
                    // COUNT_TYPE '2' in base-series mode: big-area block only.
                    for (int k = 0; k < dtBigArea.Rows.Count; k++)
                    {
                        string strBigAreaName = dtBigArea.Rows[k]["BIG_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[1] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[3] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[4] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[5] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加大区合计数据
                        for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            // Same big-area and base-series sums as the '4' block.
                            intOrderData = GetBigSumByBaseSeries(dt, strBigAreaName, strSeriesCode, strBaseSeriesCode);//合计订单数据
                            intDlrStoreData = GetBigSumByBaseSeries(dt2, strBigAreaName, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                }
                else if (strCountType == "1")
                {
                    //增加地区合计数据
                    DataTable dtZone = GetZoneInfo(dicParam);
                    //地区排序
                    dtZone = dtZone.Sort(" ZONE_ORDER_NO");
                    // COUNT_TYPE '1' in base-series mode: area block only.
                    for (int k = 0; k < dtZone.Rows.Count; k++)
                    {
                        string strAreaName = dtZone.Rows[k]["AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[1] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[2] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[3] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[4] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[5] = dtZone.Rows[k]["AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加地区合计数据
                        for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            // Same area and base-series sums as the '4' block.
                            intOrderData = GetZoneSumByBaseSeries(dt, strAreaName, strSeriesCode, strBaseSeriesCode);//合计订单数据
                            intDlrStoreData = GetZoneSumByBaseSeries(dt2, strAreaName, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("AREA_NAME ='" + strAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("AREA_NAME ='" + strAreaName + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                }
                else if (strCountType == "0")
                {
                    // COUNT_TYPE '0' in base-series mode: a single national row.
                    drMain = dtMain.NewRow();
                    drMain[0] = "全国";
                    drMain[1] = "全国";
                    drMain[2] = "全国";
                    drMain[3] = "全国";
                    drMain[4] = "全国";
                    drMain[5] = "全国";
                    intMaxColumnCount = 6;
                    //处理合计数据
                    for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                    {
                        int intOrderData = 0;
                        int intDlrStoreData = 0;
                        int intMatchingData = 0;
                        string strAvg = string.Empty;
                        string strSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                        // National totals per series and base-series pair.
                        intOrderData = GetTotalByBaseSeries(dt, strSeriesCode, strBaseSeriesCode);//合计订单数据
                        intDlrStoreData = GetTotalByBaseSeries(dt2, strSeriesCode, strBaseSeriesCode);//合计专营店库存或者采购数据
                        if (intOrderData != 0 && intDlrStoreData != 0)
                        {
                            DataRow[] drArrOrder = dt.Select("BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                            dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                            DataRow[] drArrDlrStore = dt2.Select("BASE_SERIES_CODE ='" + strBaseSeriesCode + "'");
                            dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                            intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                        }
                        else
                        {
                            intMatchingData = 0;
                        }
                        if (intOrderData == 0)
                        {
                            strAvg = "#";
                        }
                        else
                        {
                            strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                        }
                        drMain[intMaxColumnCount + 4 * i] = intOrderData;
                        drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                        drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                        drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                    }
                    dtMain.Rows.Add(drMain);
                }
            }
            else if (strShowType == "3")
            {
                //获取子车型数据
                DataTable dtSmallCarType = GetSmallCarTypeInfo(dicParam);
                // Small-car-type mode: one group per distinct series, base-series and small-type
                // triple; 10 triples give 6 + 40 = 46 columns.
                int intMaxColumnCount = 6 + dtSmallCarType.Rows.Count * 4;
                for (int i = 0; i < intMaxColumnCount; i++)
                {
                    dtMain.Columns.Add("COLUMN" + (i + 1));
                }
                //处理表头
                DataRow dr = dtMain.NewRow();
                DataRow dr1 = dtMain.NewRow();
                DataRow dr2 = dtMain.NewRow();
                // Four header rows: series, base series, small car type, then measure names.
                DataRow dr3 = dtMain.NewRow();
                dr[0] = "地区";
                dr[1] = "大区";
                dr[2] = "小区";
                dr[3] = "省份";
                dr[4] = "城市";
                dr[5] = "专营店";
                dr1[0] = "地区";
                dr1[1] = "大区";
                dr1[2] = "小区";
                dr1[3] = "省份";
                dr1[4] = "城市";
                dr1[5] = "专营店";
                dr2[0] = "地区";
                dr2[1] = "大区";
                dr2[2] = "小区";
                dr2[3] = "省份";
                dr2[4] = "城市";
                dr2[5] = "专营店";
                dr3[0] = "地区";
                dr3[1] = "大区";
                dr3[2] = "小区";
                dr3[3] = "省份";
                dr3[4] = "城市";
                dr3[5] = "专营店";
                int j = 6;
                // Each triple occupies the four columns starting at 6 + 4i.
                for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                {
                    string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                    string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                    string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    for (int k = 0; k <= 3; k++)
                    {
                        // All three codes fill the four cells of their group so every header level
                        // can be merged horizontally.
                        dr2[j + 4 * i + k] = strSmallCarTypeCode;
                        dr1[j + 4 * i + k] = strBaseSeriesCode; //合并行首
                        dr[j + 4 * i + k] = strSeriesCode;
                    }
                    // The bottom header row names the four measures.
                    dr3[j + 4 * i] = "订单";
                    dr3[j + 4 * i + 1] = "专营店库存";
                    dr3[j + 4 * i + 2] = "订单匹配数";
                    dr3[j + 4 * i + 3] = "匹配率";
                }
                // Data starts at row index 4 after the four header rows.
                dtMain.Rows.Add(dr);
                dtMain.Rows.Add(dr1);
                dtMain.Rows.Add(dr2);
                dtMain.Rows.Add(dr3);
                //处理变量表格
                DataRow drMain = null;
                //获取专营店查询结果
                dtAccount = GetMainDLRInfo(dicParam);
                //专营店排序
                dtAccount = dtAccount.Sort(" ZONE_ORDER_NO,BIG_AREA_ORDER_NO,PROVINCE_ORDER_NO,DLR_ORDER_NO ");

                //获取专营店库存数据  1为专营店库存,不为1为计划单月底库存
                if (dicParam.ContainsKey("DLR_STORE") && dicParam["DLR_STORE"] == "1")
                {
                    // Supply side chosen by DLR_STORE as in the other two branches.
                    dt2 = QueryDlrStockAndPurFeat(dicParam);
                }
                else
                {
                    dt2 = QueryLastMonthDlrStore(dicParam);
                }
                //获取订单数据    1为订单 2为计划单月底订单剩余
                if (dicParam.ContainsKey("ORDER_TYPE") && dicParam["ORDER_TYPE"] == "1")
                {
                    dt = QueryAllOrder(dicParam);
                }
                else
                {
                    dt = QueryAllRemainOrder(dicParam);
                }
                // Same COUNT_TYPE block sequence, with small-type groups as columns.
                if (strCountType == "4")
                {
                    drMain = dtMain.NewRow();
                    drMain[0] = "全国";
                    drMain[1] = "全国";
                    drMain[2] = "全国";
                    drMain[3] = "全国";
                    drMain[4] = "全国";
                    drMain[5] = "全国";
                    intMaxColumnCount = 6;
                    //处理合计数据
                    for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                    {
                        int intOrderData = 0;
                        int intDlrStoreData = 0;
                        int intMatchingData = 0;
                        string strAvg = string.Empty;
                        string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                        string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                        // National totals filter on all three product codes.
                        intOrderData = GetTotalBySmallCarType(dt, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                        intDlrStoreData = GetTotalBySmallCarType(dt2, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                        if (intOrderData != 0 && intDlrStoreData != 0)
                        {
                            // Match subsets are selected by SMALL_CAR_TYPE_CODE.
                            DataRow[] drArrOrder = dt.Select("SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                            dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                            DataRow[] drArrDlrStore = dt2.Select("SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                            dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                            intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                        }
                        else
                        {
                            intMatchingData = 0;
                        }
                        if (intOrderData == 0)
                        {
                            strAvg = "#";
                        }
                        else
                        {
                            strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                        }
                        drMain[intMaxColumnCount + 4 * i] = intOrderData;
                        drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                        drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                        drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                    }
                    dtMain.Rows.Add(drMain);
                    //增加地区合计数据
                    DataTable dtZone = GetZoneInfo(dicParam);
                    //地区排序
                    dtZone = dtZone.Sort(" ZONE_ORDER_NO");
                    // Areas sorted by zone order, one row each.
                    for (int k = 0; k < dtZone.Rows.Count; k++)
                    {
                        string strAreaName = dtZone.Rows[k]["AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[1] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[2] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[3] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[4] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[5] = dtZone.Rows[k]["AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加地区合计数据
                        for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                            // Area totals filter on area name and all three product codes.
                            intOrderData = GetZoneSumBySmallCarType(dt, strAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                            intDlrStoreData = GetZoneSumBySmallCarType(dt2, strAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets for this area and small type.
                                DataRow[] drArrOrder = dt.Select("AREA_NAME ='" + strAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("AREA_NAME ='" + strAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加大区合计数据
                    DataTable dtBigArea = GetBigAreaInfo(dicParam);
                    //大区排序
                    dtBigArea = dtBigArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO");
                    // Big areas sorted by zone and big-area order.
                    for (int k = 0; k < dtBigArea.Rows.Count; k++)
                    {
                        string strBigAreaName = dtBigArea.Rows[k]["BIG_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[1] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[3] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[4] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[5] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加大区合计数据
                        for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                            // Big-area totals filter on big-area name and all three product codes.
                            intOrderData = GetBigSumBySmallCarType(dt, strBigAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                            intDlrStoreData = GetBigSumBySmallCarType(dt2, strBigAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets for this big area and small type.
                                DataRow[] drArrOrder = dt.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加小区合计数据
                    DataTable dtSmallArea = GetSmallAreaInfo(dicParam);
                    //小区排序
                    dtSmallArea = dtSmallArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO,SMALL_AREA_ORDER_NO");
                    // Small areas sorted by zone, big-area and small-area order.
                    for (int k = 0; k < dtSmallArea.Rows.Count; k++)
                    {
                        string strSmallAreaName = dtSmallArea.Rows[k]["SMALL_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[1] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[2] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[4] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[5] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加小区合计数据
                        for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                            // Small-area totals filter on small-area name and all three product
                            // codes.
                            intOrderData = GetSmallSumBySmallCarType(dt, strSmallAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                            intDlrStoreData = GetSmallSumBySmallCarType(dt2, strSmallAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets for this small area and small type.
                                DataRow[] drArrOrder = dt.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    //增加专营店明细数据
                    for (int k = 0; k < dtAccount.Rows.Count; k++)
                    {
                        // Dealer rows in Sort order with their full hierarchy labels.
                        string strDlrId = dtAccount.Rows[k]["DLR_ID"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtAccount.Rows[k]["AREA_NAME"];
                        drMain[1] = dtAccount.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtAccount.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtAccount.Rows[k]["PROVINCE_NAME"];
                        drMain[4] = dtAccount.Rows[k]["CITY_NAME"];
                        drMain[5] = dtAccount.Rows[k]["DLR_SHORT_NAME"];
                        intMaxColumnCount = 6;
                        //处理变量数据
                        for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                            // Dealer totals filter on DLR_ID and all three product codes.
                            intOrderData = GetSumBySmallCarType(dt, strDlrId, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                            intDlrStoreData = GetSumBySmallCarType(dt2, strDlrId, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                // Match subsets for this dealer and small type.
                                DataRow[] drArrOrder = dt.Select("DLR_ID ='" + strDlrId + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("DLR_ID ='" + strDlrId + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }

                }
                else if (strCountType == "3")
                {
                    //增加小区合计数据
                    DataTable dtSmallArea = GetSmallAreaInfo(dicParam);
                    //小区排序
                    dtSmallArea = dtSmallArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO,SMALL_AREA_ORDER_NO");
                    // COUNT_TYPE '3' in small-type mode: small-area block only.
                    for (int k = 0; k < dtSmallArea.Rows.Count; k++)
                    {
                        string strSmallAreaName = dtSmallArea.Rows[k]["SMALL_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[1] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[2] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[3] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[4] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        drMain[5] = dtSmallArea.Rows[k]["SMALL_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加小区合计数据
                        for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                            // Same small-area sums as the '4' block.
                            intOrderData = GetSmallSumBySmallCarType(dt, strSmallAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                            intDlrStoreData = GetSmallSumBySmallCarType(dt2, strSmallAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("SMALL_AREA_NAME ='" + strSmallAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                    
                }
                else if (strCountType == "2")
                {
                    //增加大区合计数据
                    DataTable dtBigArea = GetBigAreaInfo(dicParam);
                    //大区排序
                    dtBigArea = dtBigArea.Sort(" ZONE_ORDER_NO, BIG_AREA_ORDER_NO");
                    // COUNT_TYPE '2' in small-type mode: big-area block only.
                    for (int k = 0; k < dtBigArea.Rows.Count; k++)
                    {
                        string strBigAreaName = dtBigArea.Rows[k]["BIG_AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[1] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[2] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[3] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[4] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        drMain[5] = dtBigArea.Rows[k]["BIG_AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加大区合计数据
                        for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                            // Same big-area sums as the '4' block.
                            intOrderData = GetBigSumBySmallCarType(dt, strBigAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                            intDlrStoreData = GetBigSumBySmallCarType(dt2, strBigAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("BIG_AREA_NAME ='" + strBigAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                }
                else if (strCountType == "1")
                {
                    //增加地区合计数据
                    DataTable dtZone = GetZoneInfo(dicParam);
                    //地区排序
                    dtZone = dtZone.Sort(" ZONE_ORDER_NO");
                    // COUNT_TYPE '1' in small-type mode: area block only.
                    for (int k = 0; k < dtZone.Rows.Count; k++)
                    {
                        string strAreaName = dtZone.Rows[k]["AREA_NAME"].ToString().Trim();
                        drMain = dtMain.NewRow();
                        drMain[0] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[1] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[2] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[3] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[4] = dtZone.Rows[k]["AREA_NAME"];
                        drMain[5] = dtZone.Rows[k]["AREA_NAME"];
                        intMaxColumnCount = 6;
                        //增加地区合计数据
                        for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                        {
                            int intOrderData = 0;
                            int intDlrStoreData = 0;
                            int intMatchingData = 0;
                            string strAvg = string.Empty;
                            string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                            // Same area sums as the '4' block.
                            intOrderData = GetZoneSumBySmallCarType(dt, strAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                            intDlrStoreData = GetZoneSumBySmallCarType(dt2, strAreaName, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                            if (intOrderData != 0 && intDlrStoreData != 0)
                            {
                                DataRow[] drArrOrder = dt.Select("AREA_NAME ='" + strAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                                DataRow[] drArrDlrStore = dt2.Select("AREA_NAME ='" + strAreaName + "' AND SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                                dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                                intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                            }
                            else
                            {
                                intMatchingData = 0;
                            }
                            if (intOrderData == 0)
                            {
                                strAvg = "#";
                            }
                            else
                            {
                                strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                            }
                            drMain[intMaxColumnCount + 4 * i] = intOrderData;
                            drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                            drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                            drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                        }
                        dtMain.Rows.Add(drMain);
                    }
                }
                else if (strCountType == "0")
                {
                    // COUNT_TYPE '0' in small-type mode: a single national row.
                    drMain = dtMain.NewRow();
                    drMain[0] = "全国";
                    drMain[1] = "全国";
                    drMain[2] = "全国";
                    drMain[3] = "全国";
                    drMain[4] = "全国";
                    drMain[5] = "全国";
                    intMaxColumnCount = 6;
                    //处理合计数据
                    for (int i = 0; i < dtSmallCarType.Rows.Count; i++)
                    {
                        int intOrderData = 0;
                        int intDlrStoreData = 0;
                        int intMatchingData = 0;
                        string strAvg = string.Empty;
                        string strSeriesCode = dtSmallCarType.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                        string strBaseSeriesCode = dtSmallCarType.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                        string strSmallCarTypeCode = dtSmallCarType.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString().Trim();
                        // National totals per product triple.
                        intOrderData = GetTotalBySmallCarType(dt, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计订单数据
                        intDlrStoreData = GetTotalBySmallCarType(dt2, strSeriesCode, strBaseSeriesCode, strSmallCarTypeCode);//合计专营店库存或者采购数据
                        if (intOrderData != 0 && intDlrStoreData != 0)
                        {
                            DataRow[] drArrOrder = dt.Select("SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                            dtOrder = drArrOrder.CopyToDataTable<DataRow>();

                            DataRow[] drArrDlrStore = dt2.Select("SMALL_CAR_TYPE_CODE ='" + strSmallCarTypeCode + "'");
                            dtDlrStore = drArrDlrStore.CopyToDataTable<DataRow>();

                            intMatchingData = GetMatchData(dtOrder, dtDlrStore);
                        }
                        else
                        {
                            intMatchingData = 0;
                        }
                        if (intOrderData == 0)
                        {
                            strAvg = "#";
                        }
                        else
                        {
                            strAvg = System.Convert.ToString(Math.Round(System.Convert.ToDouble(intMatchingData) / System.Convert.ToDouble(intOrderData), 2) * 100) + "%";
                        }
                        drMain[intMaxColumnCount + 4 * i] = intOrderData;
                        drMain[intMaxColumnCount + 4 * i + 1] = intDlrStoreData;
                        drMain[intMaxColumnCount + 4 * i + 2] = intMatchingData;
                        drMain[intMaxColumnCount + 4 * i + 3] = strAvg;
                    }
                    dtMain.Rows.Add(drMain);
                }
            }
            // The returned table mixes header text and numeric cells in untyped columns; callers
            // tell header rows from data by position.
            return dtMain;
        }

        /// <summary>
        /// 查询子车型信息，用于动态列查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetSmallCarTypeInfo(IDictionary<string, string> dicData)
        {
            // Column dimension for SHOW_TYPE '3': distinct series, base-series and small-type
            // codes from the configuration view.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT DISTINCT T.CAR_SERIES_CODE,
                                         T.BASE_SERIES_CODE,
                                         T.SMALL_CAR_TYPE_CODE
                  FROM V_VE_BASE_CARTYPECONFIG_MV T
                 WHERE 1 = 1");
            // Only presence of the key is checked, so an empty CAR_BRAND_CODE still appends the
            // brand filter.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ");
            }
            // SUPPLY_FLAG present and not 'TRUE' restricts to SUPPLY_STATUS 'SP' or 'TP'; a
            // missing key or 'TRUE' applies no supply filter.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            // DISABLE_CARTYPE_FLAG present and not 'TRUE' keeps only enabled configurations; a
            // missing key or 'TRUE' includes disabled ones.
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql("  AND T.IS_ENABLE = '1' ");
            }
            // The same small-type list that filters the detail queries also limits which triples
            // become columns.
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && dicData["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim(), "T.SMALL_CAR_TYPE_ID", 600));
            }
            // The ORDER BY fixes the left-to-right order of column groups; small-type order within
            // a base series is not specified, so the database decides it.
            sqlParser.Sql(" ORDER BY T.CAR_SERIES_CODE,T.BASE_SERIES_CODE ");
            // Each returned row becomes one four-column group in the report.
            return sqlParser.Query(dicData);
        }
        /// <summary>
        /// 查询车型信息，用于动态列查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetBaseSeriesInfo(IDictionary<string, string> dicData)
        {
            // Base-series dimension: distinct series and base-series pairs under the same brand,
            // supply and enable filters as GetSmallCarTypeInfo, so a small-type list also narrows
            // which pairs appear.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT DISTINCT T.CAR_SERIES_CODE,
                                T.BASE_SERIES_CODE 
                        FROM V_VE_BASE_CARTYPECONFIG_MV T 
                        WHERE 1=1 ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ");
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql("  AND T.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && dicData["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim(), "T.SMALL_CAR_TYPE_ID", 600));
            }
            // Sorted by series, then base series, which is the column order of the report.
            sqlParser.Sql(" ORDER BY T.CAR_SERIES_CODE,T.BASE_SERIES_CODE  ");
            return sqlParser.Query(dicData);
        }
        /// <summary>
        /// 查询车系信息，用于动态列查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetCarSeriesInfo(IDictionary<string, string> dicData)
        {
            // Series dimension: distinct series codes under the shared brand, supply, enable and
            // small-type filters.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT DISTINCT T.CAR_SERIES_CODE
                        FROM V_VE_BASE_CARTYPECONFIG_MV T 
                        WHERE 1=1 ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ");
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql("  AND T.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && dicData["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["SMALL_CAR_TYPE_ID_LIST"].ToString().Trim(), "T.SMALL_CAR_TYPE_ID", 600));
            }
            // Series code order gives the left-to-right column order.
            sqlParser.Sql(" ORDER BY T.CAR_SERIES_CODE ");
            return sqlParser.Query(dicData);
        }
        /// <summary>
        /// 查询专营店信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetMainDLRInfo(IDictionary<string, string> dicData)
        {
            // Dealer list for the dealer block and for the report's dealer Sort.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Only rows with RELATION_TYPE '0', DLR_ID equal to PARENT_DLR_ID and COMP_TYPE 'D'
            // are kept. Missing order numbers become the string '9999'; these four columns are the
            // keys later passed to Sort.
            sqlParser.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID,  /*专营店ID*/
                                NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM V_CYVATRA_DLR_ORG_VE           A,
                                 V_CYVATRA_ORG_BRAND_RELATION   B
                            WHERE A.DLR_ID = B.DLR_ID 
                              AND B.RELATION_TYPE = '0'
                              AND A.DLR_ID = A.PARENT_DLR_ID
                              AND A.COMP_TYPE = 'D' ");

            // Brand filter on the relation view B, checked by presence only.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ");//品牌
            }
            // Presence of DLR_ID_LIST alone picks this branch, so a blank list is still handed to
            // GetQueryConditionUseOr; the detail queries also require it to be non-blank.
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));//专营店ID
            }
            else
            {
                // Otherwise USER_ID is required, and the user's dealers from
                // DCommonRule.QueryUserDealer define the scope.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicData["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);
                // The user's dealer string is passed with 300 as the third argument, where the
                // explicit list uses 600.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "A.DLR_ID", 300));
            }
            // DISABLE_DLR_FLAG present and not 'TRUE' keeps enabled dealers only; a missing key or
            // 'TRUE' includes disabled ones.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql(" AND A.IS_ENABLE = '1' ");
            }
            return sqlParser.Query(dicData);
        }
        /// <summary>
        /// 地区信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetZoneInfo(IDictionary<string, string> dicData)
        {
            // Distinct areas in the same dealer scope as GetMainDLRInfo, used for the area block.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Same dealer view, relation join and filters as GetMainDLRInfo, so an area appears
            // only if a dealer in scope belongs to it.
            sqlParser.Sql(@"SELECT  A.AREA_NAME, NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO
                            FROM V_CYVATRA_DLR_ORG_VE           A,
                                 V_CYVATRA_ORG_BRAND_RELATION   B
                            WHERE A.DLR_ID = B.DLR_ID 
                              AND B.RELATION_TYPE = '0'
                              AND A.DLR_ID = A.PARENT_DLR_ID
                              AND A.COMP_TYPE = 'D' ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ");//品牌
            }
            // Dealer scope rule identical to GetMainDLRInfo.
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));//专营店ID
            }
            else
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicData["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "A.DLR_ID", 300));
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql(" AND A.IS_ENABLE = '1' ");
            }
            // Grouping by name and order number yields one row per pair, so an area whose dealers
            // carry different ZONE_ORDER_NO values appears once per value.
            sqlParser.Sql("  GROUP BY A.AREA_NAME, A.ZONE_ORDER_NO ");
            return sqlParser.Query(dicData);
        }
        /// <summary>
        /// 获取大区信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetBigAreaInfo(IDictionary<string, string> dicData)
        {
            // Distinct big areas with their zone and big-area order numbers, in the same dealer
            // scope.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@" SELECT A.BIG_AREA_NAME,
                            NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                            NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO
                       FROM V_CYVATRA_DLR_ORG_VE A, V_CYVATRA_ORG_BRAND_RELATION B
                      WHERE A.DLR_ID = B.DLR_ID
                        AND B.RELATION_TYPE = '0'
                        AND A.DLR_ID = A.PARENT_DLR_ID
                        AND A.COMP_TYPE = 'D' ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ");//品牌
            }
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));//专营店ID
            }
            else
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicData["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "A.DLR_ID", 300));
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql(" AND A.IS_ENABLE = '1' ");
            }
            // One row per big-area name and its two order numbers.
            sqlParser.Sql("   GROUP BY A.BIG_AREA_NAME, A.ZONE_ORDER_NO, A.BIG_AREA_ORDER_NO ");
            return sqlParser.Query(dicData);
        }
        /// <summary>
        /// 获取小区信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetSmallAreaInfo(IDictionary<string, string> dicData)
        {
            // Distinct small areas with three order numbers, in the same dealer scope.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT A.SMALL_AREA_NAME,
                            NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                            NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                            NVL(A.SMALL_AREA_ORDER_NO, '9999') SMALL_AREA_ORDER_NO
                       FROM V_CYVATRA_DLR_ORG_VE A, V_CYVATRA_ORG_BRAND_RELATION B
                      WHERE A.DLR_ID = B.DLR_ID
                        AND B.RELATION_TYPE = '0'
                        AND A.DLR_ID = A.PARENT_DLR_ID
                        AND A.COMP_TYPE = 'D' ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ");//品牌
            }

            // Dealer scope rule identical to GetMainDLRInfo.
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));//专营店ID
            }
            else
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicData["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDlrIds = common.QueryUserDealer(dic);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "A.DLR_ID", 300));

            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                sqlParser.Sql(" AND A.IS_ENABLE = '1' ");
            }
            // One row per small-area name and its three order numbers.
            sqlParser.Sql("   GROUP BY A.SMALL_AREA_NAME, A.ZONE_ORDER_NO, A.BIG_AREA_ORDER_NO,A.SMALL_AREA_ORDER_NO ");
            return sqlParser.Query(dicData);
        }
        #region 合计处理
        /// <summary>
        /// 获取车系，专营店合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strDLRID"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSumBySeries(DataTable dt, string strDLRID, string strSeriesCode)
        {
            // Sums CNT over detail rows for one dealer and series; every sum helper below follows
            // the same pattern with a different filter.
            int intresult = 0;
            // A null or empty table yields 0, which the caller reads as no data and uses to skip
            // matching.
            if (dt != null && dt.Rows.Count > 0)
            {
                // The DataTable expression combines dealer ID and series code; both detail tables
                // carry these columns.
                DataRow[] drarr = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        // CNT must convert to Int32: rows with CNT 2, 5 and 1 give 8. A DBNull CNT
                        // would make Convert.ToInt32 throw.
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            // 0 when nothing matched the filter.
            return intresult;
        }

        /// <summary>
        /// 获取车系合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetTotalBySeries(DataTable dt, string strSeriesCode)
        {
            // National total for a series across all dealers and areas in the table.
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Filters on series code alone.
                DataRow[] drarr = dt.Select("  CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取地区、车系合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetZoneSumBySeries(DataTable dt, string strAreaName, string strSeriesCode)
        {
            // Area total for one series, keyed by the area name text.
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Filters on AREA_NAME and series code.
                DataRow[] drarr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取大区、车系合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetBigSumBySeries(DataTable dt, string strBigAreaName, string strSeriesCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Big-area total for one series, keyed by BIG_AREA_NAME.
                DataRow[] drarr = dt.Select(" BIG_AREA_NAME ='" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取小区、车系合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strSmallAreaName"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSmallSumBySeries(DataTable dt, string strSmallAreaName, string strSeriesCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Small-area total for one series, keyed by SMALL_AREA_NAME.
                DataRow[] drarr = dt.Select(" SMALL_AREA_NAME ='" + strSmallAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取车型，专营店合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strDLRID"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSumByBaseSeries(DataTable dt, string strDLRID, string strSeriesCode, string strBaseSeriesCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Base-series variants require both codes to match, so a base-series code under
                // another series is not counted here.
                DataRow[] drarr = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }

        /// <summary>
        /// National total for one series and base-series pair, used for the national row in
        /// base-series mode.
        /// </summary>
        private int GetTotalByBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Filters on series code and base-series code together.
                DataRow[] drarr = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取地区、车型合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetZoneSumByBaseSeries(DataTable dt, string strAreaName, string strSeriesCode, string strBaseSeriesCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Area total for one series and base-series pair.
                DataRow[] drarr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取大区、车型合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetBigSumByBaseSeries(DataTable dt, string strBigAreaName, string strSeriesCode, string strBaseSeriesCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Big-area total for one series and base-series pair.
                DataRow[] drarr = dt.Select(" BIG_AREA_NAME ='" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取小区、车型合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strSmallAreaName"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSmallSumByBaseSeries(DataTable dt, string strSmallAreaName, string strSeriesCode, string strBaseSeriesCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Small-area total for one series and base-series pair.
                DataRow[] drarr = dt.Select(" SMALL_AREA_NAME ='" + strSmallAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取子车型、专营店合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strDLRID"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSumBySmallCarType(DataTable dt, string strDLRID, string strSeriesCode, string strBaseSeriesCode,string strSmallCarTypeCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Small-type variants add SMALL_CAR_TYPE_CODE to the filter, narrowing the sum to
                // one triple for one dealer.
                DataRow[] drarr = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' AND SMALL_CAR_TYPE_CODE = '" + strSmallCarTypeCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取子车型合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetTotalBySmallCarType(DataTable dt, string strSeriesCode, string strBaseSeriesCode, string strSmallCarTypeCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // National total for one product triple.
                DataRow[] drarr = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' AND SMALL_CAR_TYPE_CODE = '" + strSmallCarTypeCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取地区、子车型合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetZoneSumBySmallCarType(DataTable dt, string strAreaName, string strSeriesCode, string strBaseSeriesCode, string strSmallCarTypeCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Area total for one product triple.
                DataRow[] drarr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' AND SMALL_CAR_TYPE_CODE = '" + strSmallCarTypeCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取大区、子车型合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetBigSumBySmallCarType(DataTable dt, string strBigAreaName, string strSeriesCode, string strBaseSeriesCode, string strSmallCarTypeCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Big-area total for one product triple.
                DataRow[] drarr = dt.Select(" BIG_AREA_NAME ='" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' AND SMALL_CAR_TYPE_CODE = '" + strSmallCarTypeCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        /// <summary>
        /// 获取小区、子车型合计
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="strSmallAreaName"></param>
        /// <param name="strSeriesCode"></param>
        /// <returns></returns>
        private int GetSmallSumBySmallCarType(DataTable dt, string strSmallAreaName, string strSeriesCode, string strBaseSeriesCode, string strSmallCarTypeCode)
        {
            int intresult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Small-area total for one product triple.
                DataRow[] drarr = dt.Select(" SMALL_AREA_NAME ='" + strSmallAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' AND SMALL_CAR_TYPE_CODE = '" + strSmallCarTypeCode + "' ");
                if (drarr != null && drarr.Length > 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        intresult = intresult + System.Convert.ToInt32(dr["CNT"]);
                    }
                }
            }
            return intresult;
        }
        #endregion
        /// <summary>
        /// 专营店库存和订单匹配
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        private int GetMatchData(DataTable dt1, DataTable dt2)
        {
            // Each order row is compared with every stock row; when configuration, exterior
            // colour, interior colour and dealer all agree, the smaller of the two CNT values is
            // added.
            int intResult = 0;
            // The nested loops cost rows(dt1) times rows(dt2) comparisons per call; callers narrow
            // both inputs to one area or dealer and one product code first.
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                for (int j = 0; j < dt2.Rows.Count; j++)
                {
                    // Comparisons are on ToString() values, so IDs match by their printed form
                    // whatever their column types.
                    if (dt1.Rows[i]["CAR_CONFIG_ID"].ToString() == dt2.Rows[j]["CAR_CONFIG_ID"].ToString() &&
                        dt1.Rows[i]["CAR_COLOR_ID"].ToString() == dt2.Rows[j]["CAR_COLOR_ID"].ToString() &&
                        dt1.Rows[i]["CAR_INCOLOR_ID"].ToString() == dt2.Rows[j]["CAR_INCOLOR_ID"].ToString() &&
                        dt1.Rows[i]["DLR_ID"].ToString() == dt2.Rows[j]["DLR_ID"].ToString())
                    {
                        // Orders 5 and stock 3 for one dealer and configuration/colour combination
                        // add 3; orders 2 and stock 6 add 2; a combination on only one side adds
                        // nothing.
                        intResult += Math.Min(System.Convert.ToInt32(dt1.Rows[i]["CNT"].ToString()), System.Convert.ToInt32(dt2.Rows[j]["CNT"].ToString()));
                    }
                }
            }

            // The total matched units across all pairs.
            return intResult;
        }

        /// <summary>
        /// 将逗号分隔的ID列表转为带引号的SQL IN列表
        /// </summary>
        /// <param name="strList"></param>
        /// <returns></returns>
        private static string ToSqlInList(string strList)
        {
            // Collects one quoted literal per comma-separated item.
            List<string> lstItem = new List<string>();
            // Splitting keeps empty items, so the input a,,b yields three literals, the middle one
            // empty.
            foreach (string strItem in strList.Split(','))
            {
                // Surrounding spaces are removed, so A1, A2 gives 'A1','A2'.
                string strValue = strItem.Trim();
                // One surrounding pair of single quotes is stripped if present, so already-quoted
                // input is not quoted twice; a single quote character alone is too short and
                // stays.
                if (strValue.Length >= 2 && strValue.StartsWith("'") && strValue.EndsWith("'"))
                {
                    strValue = strValue.Substring(1, strValue.Length - 2);
                }
                // Remaining quotes are doubled, SQL's escape for a quote inside a literal, so C'3
                // becomes 'C''3'.
                lstItem.Add("'" + strValue.Replace("'", "''") + "'");
            }
            // A1, 'B2' ,C'3 gives 'A1','B2','C''3'; input without commas gives one literal.
            return string.Join(",", lstItem.ToArray());
        }
    }
}
