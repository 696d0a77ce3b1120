/*
 * Builds Oracle report queries over sale orders, return orders, purchase orders and dealer
 * organisation data, and each method returns one DataTable. Every method follows the same path. It
 * creates a fresh SqlQueryParser, appends fixed SQL text and conditional fragments in strict
 * textual order, then hands the caller's dictionary to Query, whose keys match the @ names in the
 * fragments. No state is shared between calls. Beyond the parser, the only other collaborator is
 * DCommonRule, which QueryDLRReturnSummarize asks for a dealer list. Most switches are string
 * flags (DATE_TYPE, FLAG, STOP, TYPE, IS_DLR) read with the indexer, so those keys must be present
 * whenever a method reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Carries no fields and no constructor logic, so nothing persists between calls. Every method
    /// starts from a new SqlQueryParser, and one instance can serve any sequence of queries.
    /// </summary>
    public class DCarConfigReturnSummarizeDLR
    {
        /// <summary>
        /// 销售订单退回统计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarConfigReturnSummarize(IDictionary<string, string> dicParam)
        {
            // Returns rows of dealer, car configuration and a count in CARSERIESTOT, built from
            // two SELECT branches joined by UNION. DATE_TYPE, FLAG and STOP are read with the
            // indexer and no ContainsKey check, so the dictionary must hold them; START_DATE,
            // END_DATE and the car filters are optional. Fragments are appended in textual order,
            // so each condition must come after the WHERE it extends and before the GROUP BY that
            // closes its branch.
            SqlQueryParser sp = new SqlQueryParser();
            
            // First branch: it takes sale orders of sale type '1' or '2' whose detail rows have
            // state 'Z'. Each order also needs a bill-change row with AFTER_STATUS 'P' for the
            // same dealer and order, and a return order of reason '3' on the same detail row. The
            // inner joins to V_VE_PRODUCE and T_MDM_VE_CAR_CONFIG keep only rows whose
            // configuration and both colours exist there; CONFIG is also needed by the
            // supply-status filter further down. COUNT(C.LINK_ORDER_ID) counts joined rows whose
            // LINK_ORDER_ID is not null.
            sp.Sql(@"SELECT B.DLR_ID, C.CAR_CONFIG_ID,  COUNT(C.LINK_ORDER_ID) AS CARSERIESTOT
                           FROM T_VE_BU_SALE_ORDER B  
                           INNER JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_ID = C.SALE_ORDER_ID AND C.SALE_ORDER_STATE = 'Z'
                           INNER JOIN T_VE_BU_BILL_CHANGE D ON D.AFTER_STATUS = 'P' AND D.BILL_TYPE IN ('1', '2') AND B.DLR_ID = D.DLR_ID AND D.BILL_ID = B.SALE_ORDER_ID
                           INNER JOIN T_VE_BU_SALE_RETURN_ORDER E ON  E.SALE_ORDER_REASON  = '3' AND E.SALE_ORDER_D_ID = C.SALE_ORDER_D_ID
                           INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                                     AND P.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           WHERE B.SALE_TYPE_ID IN ('1', '2') 
                        ");

            // DATE_TYPE decides which date bounds the report. With "1", the first branch is
            // bounded on the bill-change creation date D.CREATED_DATE, and the second branch gets
            // no date bounds at all. With any other value, this branch is bounded on the sale
            // order's B.LAST_UPDATED_DATE and the second branch on the return order's
            // A.LAST_UPDATED_DATE. Equals is called on the stored value, so a null DATE_TYPE
            // throws NullReferenceException.
            if (dicParam["DATE_TYPE"].Equals("1"))
            {
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    // START_DATE has to match the yyyy-MM-dd part of the mask. Appending '
                    // 00:00:00' before TO_DATE turns it into the first second of that day, so the
                    // whole start day is included. The fragment is added only when the key exists
                    // and is non-empty, so an absent or empty START_DATE leaves the range open at
                    // the low end.
                    sp.Sql("START_DATE", "   AND D.CREATED_DATE >= TO_DATE(@START_DATE || ' 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    // END_DATE gets ' 23:59:59', so the upper bound reaches the last whole second
                    // of that day. When START_DATE and END_DATE hold the same day, the range
                    // covers exactly that one day.
                    sp.Sql("END_DATE", "   AND D.CREATED_DATE <= TO_DATE(@END_DATE || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
            }
            else
            {
                // The same pair of day-start and day-end bounds, applied to the sale order
                // header's LAST_UPDATED_DATE instead of the bill-change date.
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    sp.Sql("START_DATE", "   AND B.LAST_UPDATED_DATE >= TO_DATE(@START_DATE || ' 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sp.Sql("END_DATE", "   AND B.LAST_UPDATED_DATE <= TO_DATE(@END_DATE || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
            }

            // Configuration, exterior colour and interior colour filters on the detail row. Unlike
            // the date fragments, these calls are made whatever the dictionary holds. The key
            // names passed first are the names used after @ and in dicParam, which goes to Query
            // at the end.
            sp.Sql("CAR_CONFIG_ID", "   AND C.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )", DbDataType.String);
            sp.Sql("CAR_COLOR_ID", "   AND C.CAR_COLOR_ID IN (@CAR_COLOR_ID)", DbDataType.String);
            sp.Sql("CAR_INCOLOR_ID", "   AND C.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)", DbDataType.String);

            // Supply-status filter on the configuration master. It is skipped entirely when FLAG
            // is "1". Otherwise STOP "1" admits 'SP', 'TP' and 'TR', and any other STOP admits
            // only 'SP' and 'TP'. STOP is read again just below even when FLAG is "1", so both
            // keys are required.
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP', 'TR') ");
                }
                else
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
                }
            }

            // When STOP is anything other than "1", only enabled rows of C are counted; in this
            // branch C is the sale order detail T_VE_BU_SALE_ORDER_D. STOP "1" therefore also lets
            // disabled detail rows through.
            if (dicParam["STOP"] != "1")
            {
                sp.Sql(@"               AND C.IS_ENABLE = '1'");
            }

            // Closes the first branch with its GROUP BY and opens the second. UNION, not UNION
            // ALL, drops rows that are identical in all three columns. For example, if both
            // branches yield dealer X, configuration Y with count 2, one row remains; with counts
            // 2 and 3, both rows stay, so a caller needing one total per pair must add them.
            // Column names come from the first SELECT, so both counts arrive as CARSERIESTOT.
            sp.Sql(@"               GROUP BY B.DLR_ID, C.CAR_CONFIG_ID
                           UNION
                           SELECT  TMP.DLR_ID, TMP.CAR_CONFIG_ID, COUNT(TMP.SALE_ORDER_RETRUN_ID) AS CARSERIESTOT      
                           FROM (SELECT DISTINCT A.ORDER_DLR_ID DLR_ID, A.CAR_CONFIG_ID,  A.SALE_ORDER_RETRUN_ID
                           FROM T_VE_BU_SALE_RETURN_ORDER A 
                           INNER JOIN T_VE_BU_SALE_ORDER_D E ON E.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID 
                           INNER JOIN T_VE_DB_CAR_R B ON B.CAR_ID = E.CAR_ID
                           INNER JOIN T_MDM_DLR_CAR C ON C.CAR_ID = E.CAR_ID
                           INNER JOIN T_VE_DB_VE_ORG_CAR_CONFIG D ON D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                                     AND P.CAR_COLOR_ID = A.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                           WHERE B.CHANGE_TYPE_ID= 'RET'
                           AND A.ORDER_DLR_ID = '1'
                           AND A.RETURN_STATE = '160'
                        ");

            // Second branch filters: the same three car keys, now applied to the return order A.
            // The branch draws from return orders in state '160' whose ORDER_DLR_ID is '1' and
            // whose car has a T_VE_DB_CAR_R row of change type 'RET'. The inner SELECT DISTINCT
            // over dealer, configuration and return id counts a return once even when several
            // joined rows match it. For example, two T_VE_DB_CAR_R rows for one car still give a
            // count of 1, not 2.
            sp.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )", DbDataType.String);
            sp.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)", DbDataType.String);
            sp.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)", DbDataType.String);
          
            // The negated test mirrors the first branch. For DATE_TYPE "1" this branch stays
            // unbounded in time; for any other value it is bounded on the return order's
            // LAST_UPDATED_DATE with the same day-start and day-end suffixes.
            if (!dicParam["DATE_TYPE"].Equals("1"))
            {
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    sp.Sql("START_DATE", "   AND A.LAST_UPDATED_DATE >= TO_DATE(@START_DATE || ' 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sp.Sql("END_DATE", "   AND A.LAST_UPDATED_DATE <= TO_DATE(@END_DATE || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
            }

            // Repeats the supply-status rule for the second branch. Here CONFIG is joined on
            // A.CAR_CONFIG_ID, so the status of the returned configuration decides.
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP', 'TR') ");
                }
                else
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
                }
            }

            // In this branch the alias C is T_MDM_DLR_CAR, not the sale order detail. With STOP
            // other than "1", only returns whose car record there is enabled are kept.
            if (dicParam["STOP"] != "1")
            {
                sp.Sql(@"               AND C.IS_ENABLE = '1'");
            }

            // Closes the derived table TMP and groups it. The order of CAR_CONFIG_ID and DLR_ID in
            // the GROUP BY does not change the rows. The SELECT list keeps DLR_ID first so its
            // columns line up by position with the first branch, as UNION requires.
            sp.Sql(@" ) TMP GROUP BY TMP.CAR_CONFIG_ID, TMP.DLR_ID");
            // Runs the assembled statement with the caller's dictionary as the source for the @
            // placeholders. The DataTable comes back as the database returns it, with no ORDER BY.
            return sp.Query(dicParam);
        }

        public DataTable QueryDeSubscription1(IDictionary<string, string> dicParam)
        {
            // Builds the same two-branch query as QueryCarConfigReturnSummarize, with
            // P.CAR_COLOR_NAMECODE added as a third grouping level. Counts are therefore split per
            // dealer, configuration and colour name code. DATE_TYPE, FLAG and STOP are required
            // for the same reasons as there.
            SqlQueryParser sp = new SqlQueryParser();

            // The count column is named COUNT here. UNION takes names from the first SELECT, so
            // the second branch's QTY alias never appears in the result and both counts are read
            // from COUNT. P is already joined for the colour-match check, so selecting its
            // CAR_COLOR_NAMECODE needs no extra join.
            sp.Sql(@"SELECT B.DLR_ID, C.CAR_CONFIG_ID, P.CAR_COLOR_NAMECODE, COUNT(C.LINK_ORDER_ID) AS COUNT
                           FROM T_VE_BU_SALE_ORDER B  
                           INNER JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_ID = C.SALE_ORDER_ID AND C.SALE_ORDER_STATE = 'Z'
                           INNER JOIN T_VE_BU_BILL_CHANGE D ON D.AFTER_STATUS = 'P' AND D.BILL_TYPE IN ('1', '2') AND B.DLR_ID = D.DLR_ID AND D.BILL_ID = B.SALE_ORDER_ID
                           INNER JOIN T_VE_BU_SALE_RETURN_ORDER E ON  E.SALE_ORDER_REASON  = '3' AND E.SALE_ORDER_D_ID = C.SALE_ORDER_D_ID
                           INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                                     AND P.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           WHERE B.SALE_TYPE_ID IN ('1', '2') 
                        ");

            // Date bounds work as in the first method. DATE_TYPE "1" bounds the bill-change
            // creation date and any other value bounds the sale order update date. Each fragment
            // is added only when its key is present and non-empty.
            if (dicParam["DATE_TYPE"].Equals("1"))
            {
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    sp.Sql("START_DATE", "   AND D.CREATED_DATE >= TO_DATE(@START_DATE || ' 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sp.Sql("END_DATE", "   AND D.CREATED_DATE <= TO_DATE(@END_DATE || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
            }
            else
            {
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    sp.Sql("START_DATE", "   AND B.LAST_UPDATED_DATE >= TO_DATE(@START_DATE || ' 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sp.Sql("END_DATE", "   AND B.LAST_UPDATED_DATE <= TO_DATE(@END_DATE || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
            }

            // Unguarded configuration and colour filters on the detail row, identical to the first
            // method.
            sp.Sql("CAR_CONFIG_ID", "   AND C.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )", DbDataType.String);
            sp.Sql("CAR_COLOR_ID", "   AND C.CAR_COLOR_ID IN (@CAR_COLOR_ID)", DbDataType.String);
            sp.Sql("CAR_INCOLOR_ID", "   AND C.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)", DbDataType.String);

            // Supply-status rule: no filter when FLAG is "1", 'SP'/'TP'/'TR' when STOP is "1", and
            // 'SP'/'TP' otherwise.
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP', 'TR') ");
                }
                else
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
                }
            }

            // STOP other than "1" restricts the count to enabled sale order detail rows.
            if (dicParam["STOP"] != "1")
            {
                sp.Sql(@"               AND C.IS_ENABLE = '1'");
            }

            // GROUP BY must list P.CAR_COLOR_NAMECODE because it is selected without an aggregate.
            // The second branch carries the colour name code inside its DISTINCT, so a return is
            // counted once per dealer, configuration and colour name code. UNION then merges
            // identical rows across the branches as in the first method: equal counts for the same
            // dealer, configuration and colour collapse into one row.
            sp.Sql(@"               GROUP BY B.DLR_ID, C.CAR_CONFIG_ID, P.CAR_COLOR_NAMECODE
                           UNION
                           SELECT  TMP.DLR_ID, TMP.CAR_CONFIG_ID, TMP.CAR_COLOR_NAMECODE, COUNT(TMP.SALE_ORDER_RETRUN_ID) AS QTY      
                           FROM (SELECT DISTINCT A.ORDER_DLR_ID DLR_ID, A.CAR_CONFIG_ID, P.CAR_COLOR_NAMECODE, A.SALE_ORDER_RETRUN_ID
                           FROM T_VE_BU_SALE_RETURN_ORDER A 
                           INNER JOIN T_VE_BU_SALE_ORDER_D E ON E.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID 
                           INNER JOIN T_VE_DB_CAR_R B ON B.CAR_ID = E.CAR_ID
                           INNER JOIN T_MDM_DLR_CAR C ON C.CAR_ID = E.CAR_ID
                           INNER JOIN T_VE_DB_VE_ORG_CAR_CONFIG D ON D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                                     AND P.CAR_COLOR_ID = A.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                           WHERE B.CHANGE_TYPE_ID= 'RET'
                           AND A.ORDER_DLR_ID = '1'
                           AND A.RETURN_STATE = '160'
                        ");
                // Return-order filters on A. They follow the fixed WHERE of the second branch and
                // precede the date and status fragments. Their order among the AND conditions does
                // not matter, as long as all of them come before the closing parenthesis of TMP.
                sp.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )", DbDataType.String);
                sp.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)", DbDataType.String);
                sp.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)", DbDataType.String);

            // Return-order update-date bounds, added only for DATE_TYPE other than "1". With "1",
            // the second branch is not limited in time.
            if (!dicParam["DATE_TYPE"].Equals("1"))
            {
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    sp.Sql("START_DATE", "   AND A.LAST_UPDATED_DATE >= TO_DATE(@START_DATE || ' 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sp.Sql("END_DATE", "   AND A.LAST_UPDATED_DATE <= TO_DATE(@END_DATE || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", DbDataType.String);
                }
            }

            // Supply status of the returned configuration, under the same FLAG and STOP rule.
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP', 'TR') ");
                }
                else
                {
                    sp.Sql("   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
                }
            }

            // In this branch C is T_MDM_DLR_CAR, so the enable check applies to the car record.
            if (dicParam["STOP"] != "1")
            {
                sp.Sql(@"               AND C.IS_ENABLE = '1'");
            }

            // Groups on the colour name code as well, so the grouping matches both the inner
            // DISTINCT list and the first branch's three key columns.
            sp.Sql(@" ) TMP GROUP BY TMP.CAR_CONFIG_ID, TMP.DLR_ID, TMP.CAR_COLOR_NAMECODE");
            // Executes with the caller's dictionary as the parameter source and returns the
            // combined rows without sorting.
            return sp.Query(dicParam);
        }

        /// <summary>
        /// 销售地区省份名称
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAreaProvinceDLR(IDictionary<string, string> dicParam)
        {
            // Returns area, big area, small area, province, city, brand and short-name data for
            // dealers from V_CYVATRA_DLR_ORG_VE, joined to the province and big-area masters. Only
            // STOP is read with the indexer, so it is the one required key.
            SqlQueryParser sp = new SqlQueryParser();

            // Uses an old-style comma join, so the WHERE conditions are the join keys. A dealer
            // whose PROVINCE_ID or BIG_AREA_ID has no master row is left out. Appended fragments
            // start with AND because this WHERE already has conditions.
            sp.Sql(@"select 
                            DLR.AREA_ID,
                            DLR.AREA_NAME,
                            DLR.BIG_AREA_ID,
                            DLR.BIG_AREA_NAME,
                            DLR.SMALL_AREA_ID,
                            DLR.SMALL_AREA_NAME,
                            DLR.PROVINCE_NAME,
                            DLR.PROVINCE_ID,
                            DLR.CITY_ID,
                            DLR.CITY_NAME,
                            DLR.DLR_ID,
                            DLR.DLR_SHORT_NAME,
                            DLR.CAR_BRAND_CODE,/*品牌*/
                            DLR.CAR_BRAND_CN
                        from V_CYVATRA_DLR_ORG_VE dlr,
                             T_MDM_ORG_PROVINCE OP,
                             T_MDM_ORG_BIG_AREA OB
                         WHERE dlr.PROVINCE_ID = op.province_id
                           AND dlr.BIG_AREA_ID = OB.BIG_AREA_ID
                        ");

            // Dealer filter on the view's DLR_ID, passed under the DLR_ID key like the other
            // parameterised fragments.
            sp.Sql("DLR_ID", "   AND dlr.DLR_ID IN (@DLR_ID)", DbDataType.String);

            // With STOP other than "1", only enabled big areas are kept. A province must be
            // enabled, or, if disabled, updated on or after a fixed cutoff, so disabled provinces
            // with a late enough update still appear. STOP "1" drops both checks.
            if (dicParam["STOP"] != "1")
            {
                sp.Sql(@"   AND (OP.IS_ENABLE = '1' OR (OP.IS_ENABLE = '0' AND OP.LAST_UPDATED_DATE >= TO_DATE('20050630', 'YYYYMMDD')))
                           AND OB.IS_ENABLE = '1'");
            }
            // Runs the query without an ORDER BY, so rows come back in whatever order the database
            // returns.
            return sp.Query(dicParam);
        }

        /// <summary>
        /// 销售车型车色统计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryTypeCountOfColor(IDictionary<string, string> dicParam)
        {
            // Returns one row per configuration, exterior colour, colour name code and series
            // found on purchase order rows of ORG_TYPE '1' organisations, plus three counts from
            // scalar subqueries. FLAG is optional here because it is tested with ContainsKey. Only
            // the value "0" adds the 'SP'/'TP' purchase-status filter, applied to each subquery
            // and to the outer rows. STOP is never read.
            SqlQueryParser sp = new SqlQueryParser();
            // config_count counts purchase order rows joined to V_VE_PRODUCE on dealer,
            // configuration and both colours. It covers only configurations with a positive
            // CAR_COST and a positive DLR_PUR_PRICE at an ORG_TYPE '1' organisation. Its aliases
            // P, pur and pur_d, and A in the nested select, shadow the outer ones. Unlike the two
            // later subqueries, it never refers to the outer B.
            sp.Sql(@"SELECT
                        DISTINCT
                        P.CAR_SERIES_ID,
                        P.CAR_SERIES_CNCODE,
                        B.CAR_CONFIG_CODE,
                        (SELECT count(p.CAR_CONFIG_ID)
                              FROM V_VE_PRODUCE P,
                              T_VE_BU_PUR_ORDER pur,
                              T_VE_BU_PUR_ORDER_D pur_d
                              WHERE 1=1
                              and pur.pur_order_id = pur_d.pur_order_id
                              and pur_d.car_config_id = p.CAR_CONFIG_ID
                              and pur_d.car_color_id = p.CAR_COLOR_ID
                              and pur_d.car_incolor_id = p.CAR_INCOLOR_ID
                              and pur_d.dlr_id = p.DLR_ID");

            // Status filter on the subquery's purchase rows, added only when FLAG is present and
            // exactly "0".
            if (dicParam.ContainsKey("FLAG") && dicParam["FLAG"] == "0")
            {
                sp.Sql("   AND pur_d.PUR_STATUS IN ('SP', 'TP')");
            }

            // Nested IN list of priced configurations. Here A is V_VE_PRODUCE, F must be of
            // ORG_TYPE '1', and both the cost and the dealer purchase price must exceed zero, so a
            // configuration with a zero price is never counted. The parenthesis opened here is
            // closed by the next fixed fragment, so the DLR_ID and CAR_COLOR_ID conditions that
            // follow land inside it.
            sp.Sql(@"     AND P.CAR_CONFIG_ID IN (select A.CAR_CONFIG_ID
                            from V_VE_PRODUCE  A,
                              T_MDM_VE_CAR_CONFIG_PRICE E,
                              T_MDM_ORG_INFO F
                              where a.car_config_id = e.Car_Config_Id
                              and A.DLR_ID = F.ORG_ID
                              AND F.ORG_TYPE = '1'
                              AND A.CAR_COST > 0
                              AND E.DLR_PUR_PRICE > 0");

            // Matches one dealer with equality inside the nested select, while the outer query
            // uses IN for DLR_ID. Both use the same DLR_ID key.
            sp.Sql("DLR_ID", "              AND A.DLR_ID = @DLR_ID", DbDataType.String);
            // Colour filter placed inside config_count's priced-configuration list. The two later
            // subqueries apply CAR_COLOR_ID to their own P instead.
            sp.Sql("CAR_COLOR_ID", "              AND A.CAR_COLOR_ID in( @CAR_COLOR_ID)", DbDataType.String);
            // Closes the nested list and the first scalar subquery, then opens configInSeries,
            // whose FROM and joins repeat those of config_count.
            sp.Sql(@"               )) as config_count,
                        (SELECT count(p.CAR_COLOR_ID)
                              FROM V_VE_PRODUCE P,
                              T_VE_BU_PUR_ORDER pur,
                              T_VE_BU_PUR_ORDER_D pur_d
                              WHERE 1=1
                              and pur.pur_order_id = pur_d.pur_order_id
                              and pur_d.car_config_id = p.CAR_CONFIG_ID
                              and pur_d.car_color_id = p.CAR_COLOR_ID
                              and pur_d.car_incolor_id = p.CAR_INCOLOR_ID
                              and pur_d.dlr_id = p.DLR_ID");

            // In configInSeries the colour filter is on the subquery's P and comes before the
            // status and priced-configuration conditions.
            sp.Sql("CAR_COLOR_ID", "              AND P.CAR_COLOR_ID in( @CAR_COLOR_ID)", DbDataType.String);
            if (dicParam.ContainsKey("FLAG") && dicParam["FLAG"] == "0")
            {
                sp.Sql("   AND pur_d.PUR_STATUS IN ('SP', 'TP')");
            }
            // The same priced-configuration list as in config_count, again followed directly by
            // the DLR_ID equality.
            sp.Sql(@"      AND P.CAR_CONFIG_ID IN (select A.CAR_CONFIG_ID
                            from V_VE_PRODUCE  A,
                              T_MDM_VE_CAR_CONFIG_PRICE E,
                              T_MDM_ORG_INFO F
                              where a.car_config_id = e.Car_Config_Id
                              and A.DLR_ID = F.ORG_ID
                              AND F.ORG_TYPE = '1'
                              AND A.CAR_COST > 0
                              AND E.DLR_PUR_PRICE > 0");

            sp.Sql("DLR_ID", "              AND A.DLR_ID = @DLR_ID", DbDataType.String);
            // configInSeries is tied to the outer row through B.CAR_CONFIG_ID. It counts purchase
            // rows whose series is among those V_VE_PRODUCE lists for that configuration, grouped
            // by series. The closing text then opens configInType, which is built the same way.
            sp.Sql(@"       )
                              and p.CAR_SERIES_ID IN (SELECT X.CAR_SERIES_ID FROM V_VE_PRODUCE X WHERE X.CAR_CONFIG_ID = B.CAR_CONFIG_ID)
                              group by p.CAR_SERIES_ID) as configInSeries,
                        (SELECT count(p.CAR_COLOR_ID)
                              FROM V_VE_PRODUCE P,
                              T_VE_BU_PUR_ORDER pur,
                              T_VE_BU_PUR_ORDER_D pur_d
                              WHERE 1=1
                              and pur.pur_order_id = pur_d.pur_order_id
                              and pur_d.car_config_id = p.CAR_CONFIG_ID
                              and pur_d.car_color_id = p.CAR_COLOR_ID
                              and pur_d.car_incolor_id = p.CAR_INCOLOR_ID
                              and pur_d.dlr_id = p.DLR_ID");

            // Colour, status and priced-configuration conditions for configInType mirror those of
            // configInSeries.
            sp.Sql("CAR_COLOR_ID", "              AND P.CAR_COLOR_ID in( @CAR_COLOR_ID)", DbDataType.String);
            if (dicParam.ContainsKey("FLAG") && dicParam["FLAG"] == "0")
            {
                sp.Sql("   AND pur_d.PUR_STATUS IN ('SP', 'TP')");
            }
            sp.Sql(@"   AND P.CAR_CONFIG_ID IN (select A.CAR_CONFIG_ID
                            from V_VE_PRODUCE  A,
                              T_MDM_VE_CAR_CONFIG_PRICE E,
                              T_MDM_ORG_INFO F
                              where a.car_config_id = e.Car_Config_Id
                              and A.DLR_ID = F.ORG_ID
                              AND F.ORG_TYPE = '1'
                              AND A.CAR_COST > 0
                              AND E.DLR_PUR_PRICE > 0");

            sp.Sql("DLR_ID", "              AND A.DLR_ID = @DLR_ID", DbDataType.String);
            // configInType is tied to the outer configuration through SMALL_CAR_TYPE_CODE. The
            // outer FROM joins type-colour A, configuration B, colour C, purchase order D,
            // purchase rows E, organisation F and V_VE_PRODUCE P with comma syntax. A must match a
            // purchase row on configuration and colour, and F must be P's dealer with ORG_TYPE
            // '1'.
            sp.Sql(@"       )
                              and p.SMALL_CAR_TYPE_CODE IN (SELECT X.SMALL_CAR_TYPE_CODE FROM V_VE_PRODUCE X WHERE X.CAR_CONFIG_ID = B.CAR_CONFIG_ID)
                              group by p.SMALL_CAR_TYPE_CODE) as configInType,
                        C.CAR_COLOR_ID,
                        P.CAR_COLOR_NAMECODE,
                        B.CAR_CONFIG_ID
                        FROM T_MDM_CAR_TYPE_COLOR A,
                          T_MDM_VE_CAR_CONFIG B,
                          T_MDM_CAR_COLOR C,
                          T_VE_BU_PUR_ORDER D,
                          T_VE_BU_PUR_ORDER_D E,
                          T_MDM_ORG_INFO F,
                          V_VE_PRODUCE P,
                          T_MDM_VE_CAR_CONFIG FB
                        WHERE A.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                        AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                        AND P.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND P.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND P.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                        AND F.ORG_ID = P.DLR_ID
                        AND F.ORG_TYPE = '1'");
            // Outer purchase-status filter on the rows of E, under the same FLAG "0" condition as
            // the subqueries.
            if (dicParam.ContainsKey("FLAG") && dicParam["FLAG"] == "0")
            {
                sp.Sql("   AND E.PUR_STATUS IN ('SP', 'TP')");
            }
            // Outer dealer filter using IN on P.DLR_ID, placed after the fixed conditions and
            // before GROUP BY.
            sp.Sql("DLR_ID", "AND P.DLR_ID IN (@DLR_ID)", DbDataType.String);     

            // Configuration and colour filters on the type-colour table A. CAR_CONFIG_ID narrows
            // only the outer rows, while CAR_COLOR_ID was also passed into each subquery above.
            sp.Sql("CAR_CONFIG_ID", "AND A.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)", DbDataType.String);
            sp.Sql("CAR_COLOR_ID", "AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)", DbDataType.String);
            // GROUP BY lists every non-aggregated outer column, including B.CAR_CONFIG_ID, which
            // the correlated subqueries use. Each configuration, colour, colour name code and
            // series combination therefore yields one row.
            sp.Sql(@"GROUP BY B.CAR_CONFIG_ID, B.CAR_CONFIG_CODE, C.CAR_COLOR_ID, P.CAR_COLOR_NAMECODE, P.CAR_SERIES_ID,P.CAR_SERIES_CNCODE
                        ");

            // Runs with the caller's dictionary. There is no ORDER BY, so row order is not fixed.
            return sp.Query(dicParam);
        }

        /// <summary>
        /// 销售车型车色统计 汇总
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryTypesToStat(IDictionary<string, string> dicParam)
        {
            // Same shape as QueryTypeCountOfColor, with three differences: the subqueries count
            // CAR_CONFIG_ID, no colour filter appears anywhere, and FLAG and STOP are read with
            // the indexer, so both are required. FLAG "1" drops the purchase-status filter.
            // Otherwise STOP "1" admits 'SP', 'TP' and 'TR', and any other STOP admits 'SP' and
            // 'TP'.
            SqlQueryParser sp = new SqlQueryParser();
            // config_count subquery, as in the colour method. Its DLR_ID equality goes inside the
            // nested priced-configuration list.
            sp.Sql(@"SELECT
                        DISTINCT
                        P.CAR_SERIES_ID,
                        P.CAR_SERIES_CNCODE,
                        B.CAR_CONFIG_CODE,
                        (SELECT count(p.CAR_CONFIG_ID)
                              FROM V_VE_PRODUCE P,
                              T_VE_BU_PUR_ORDER pur,
                              T_VE_BU_PUR_ORDER_D pur_d
                              WHERE 1=1
                              and pur.pur_order_id = pur_d.pur_order_id
                              and pur_d.car_config_id = p.CAR_CONFIG_ID
                              and pur_d.car_color_id = p.CAR_COLOR_ID
                              and pur_d.car_incolor_id = p.CAR_INCOLOR_ID
                              and pur_d.dlr_id = p.DLR_ID");
            // The status choice is repeated in each of the three subqueries and on the outer rows.
            // Changing the rule in all four places keeps the counts and the rows filtered alike.
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("      AND pur_d.PUR_STATUS IN ('SP', 'TP', 'TR')");
                }
                else
                {
                    sp.Sql("      AND pur_d.PUR_STATUS IN ('SP', 'TP')");
                }
            }
            // Priced-configuration list: positive CAR_COST and DLR_PUR_PRICE at an ORG_TYPE '1'
            // organisation, left open so the DLR_ID fragment lands inside it.
            sp.Sql(@"     AND P.CAR_CONFIG_ID IN (select A.CAR_CONFIG_ID
                            from V_VE_PRODUCE  A,
                              T_MDM_VE_CAR_CONFIG_PRICE E,
                              T_MDM_ORG_INFO F
                              where a.car_config_id = e.Car_Config_Id
                              and A.DLR_ID = F.ORG_ID
                              AND F.ORG_TYPE = '1'
                              AND A.CAR_COST > 0
                              AND E.DLR_PUR_PRICE > 0");

            sp.Sql("DLR_ID", "              AND A.DLR_ID = @DLR_ID", DbDataType.String);
            // Closes config_count and opens configInSeries with the same FROM and join text.
            sp.Sql(@"               )) as config_count,
                        (SELECT count(p.CAR_CONFIG_ID)
                              FROM V_VE_PRODUCE P,
                              T_VE_BU_PUR_ORDER pur,
                              T_VE_BU_PUR_ORDER_D pur_d
                              WHERE 1=1
                              and pur.pur_order_id = pur_d.pur_order_id
                              and pur_d.car_config_id = p.CAR_CONFIG_ID
                              and pur_d.car_color_id = p.CAR_COLOR_ID
                              and pur_d.car_incolor_id = p.CAR_INCOLOR_ID
                              and pur_d.dlr_id = p.DLR_ID");
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("      AND pur_d.PUR_STATUS IN ('SP', 'TP', 'TR')");
                }
                else
                {
                    sp.Sql("      AND pur_d.PUR_STATUS IN ('SP', 'TP')");
                }
            }
            sp.Sql(@"     AND P.CAR_CONFIG_ID IN (select A.CAR_CONFIG_ID
                            from V_VE_PRODUCE  A,
                              T_MDM_VE_CAR_CONFIG_PRICE E,
                              T_MDM_ORG_INFO F
                              where a.car_config_id = e.Car_Config_Id
                              and A.DLR_ID = F.ORG_ID
                              AND F.ORG_TYPE = '1'
                              AND A.CAR_COST > 0
                              AND E.DLR_PUR_PRICE > 0");

            sp.Sql("DLR_ID", "              AND A.DLR_ID = @DLR_ID", DbDataType.String);
            // configInSeries counts purchase rows in the series of the outer configuration B,
            // grouped by series. configInType follows with the same body.
            sp.Sql(@"             )
                              and p.CAR_SERIES_ID IN (SELECT X.CAR_SERIES_ID FROM V_VE_PRODUCE X WHERE X.CAR_CONFIG_ID = B.CAR_CONFIG_ID)
                              group by p.CAR_SERIES_ID) as configInSeries,
                        (SELECT count(p.CAR_CONFIG_ID)
                              FROM V_VE_PRODUCE P,
                              T_VE_BU_PUR_ORDER pur,
                              T_VE_BU_PUR_ORDER_D pur_d
                              WHERE 1=1
                              and pur.pur_order_id = pur_d.pur_order_id
                              and pur_d.car_config_id = p.CAR_CONFIG_ID
                              and pur_d.car_color_id = p.CAR_COLOR_ID
                              and pur_d.car_incolor_id = p.CAR_INCOLOR_ID
                              and pur_d.dlr_id = p.DLR_ID");
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("      AND pur_d.PUR_STATUS IN ('SP', 'TP', 'TR')");
                }
                else
                {
                    sp.Sql("      AND pur_d.PUR_STATUS IN ('SP', 'TP')");
                }
            }
            sp.Sql(@"              AND P.CAR_CONFIG_ID IN (select A.CAR_CONFIG_ID
                            from V_VE_PRODUCE  A,
                              T_MDM_VE_CAR_CONFIG_PRICE E,
                              T_MDM_ORG_INFO F
                              where a.car_config_id = e.Car_Config_Id
                              and A.DLR_ID = F.ORG_ID
                              AND F.ORG_TYPE = '1'
                              AND A.CAR_COST > 0
                              AND E.DLR_PUR_PRICE > 0");

            sp.Sql("DLR_ID", "              AND A.DLR_ID = @DLR_ID", DbDataType.String);
            // configInType is correlated through SMALL_CAR_TYPE_CODE. The outer FROM and WHERE
            // that follow match QueryTypeCountOfColor.
            sp.Sql(@"   )
                              and p.SMALL_CAR_TYPE_CODE IN (SELECT X.SMALL_CAR_TYPE_CODE FROM V_VE_PRODUCE X WHERE X.CAR_CONFIG_ID = B.CAR_CONFIG_ID)
                              group by p.SMALL_CAR_TYPE_CODE) as configInType,
                        C.CAR_COLOR_ID,
                        P.CAR_COLOR_NAMECODE,
                        B.CAR_CONFIG_ID
                        FROM T_MDM_CAR_TYPE_COLOR A,
                          T_MDM_VE_CAR_CONFIG B,
                          T_MDM_CAR_COLOR C,
                          T_VE_BU_PUR_ORDER D,
                          T_VE_BU_PUR_ORDER_D E,
                          T_MDM_ORG_INFO F,
                          V_VE_PRODUCE P,
                          T_MDM_VE_CAR_CONFIG FB
                        WHERE A.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                        AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                        AND P.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND P.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND P.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                        AND F.ORG_ID = P.DLR_ID
                        AND F.ORG_TYPE = '1'");
            // Outer purchase-row status under the same FLAG and STOP rule as the three subqueries.
            if (dicParam["FLAG"] != "1")
            {
                if (dicParam["STOP"] == "1")
                {
                    sp.Sql("      AND E.PUR_STATUS IN ('SP', 'TP', 'TR')");
                }
                else
                {
                    sp.Sql("      AND E.PUR_STATUS IN ('SP', 'TP')");
                }
            }
            sp.Sql("DLR_ID", "    AND P.DLR_ID IN (@DLR_ID)", DbDataType.String);     
           
            // STOP other than "1" keeps only enabled configurations B; STOP "1" lets disabled ones
            // appear.
            if (dicParam["STOP"] != "1")
            {
                sp.Sql("   AND B.IS_ENABLE = '1'");
            }

            // Configuration filter on A. No subquery receives it, so it narrows the output rows
            // without changing the counts.
            sp.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)", DbDataType.String);
            sp.Sql(@"  GROUP BY B.CAR_CONFIG_ID, B.CAR_CONFIG_CODE, C.CAR_COLOR_ID, P.CAR_COLOR_NAMECODE, P.CAR_SERIES_ID,P.CAR_SERIES_CNCODE
                        ");
            // Runs with the caller's dictionary and returns the rows unsorted.
            return sp.Query(dicParam);
        }
        /// <summary>
        /// 经销商订单车型车色统计
        /// </summary>
        /// <param name="dicParam"></param>
        public DataTable QueryDLRReturnSummarize(IDictionary<string, string> dicParam)
        {
            // TYPE sets how deep the grouping goes: "1" groups by dealer and series, "2" adds base
            // series code, "3" adds small car type code, and "4" adds configuration code, plus
            // colour name code when IS_SHOW_COLOR_NAME is "1". Every report row of
            // T_VE_BU_SALE_FEAT_REPORT that survives the joins contributes NUM 1, so SUM(T.NUM)
            // counts rows per group. For example, three matching rows for one dealer and series
            // give NUM 3 under TYPE "1". TYPE, FLAG, STOP and IS_DLR are required keys.
            if (dicParam["TYPE"] == "1")
            {
                SqlQueryParser sp = new SqlQueryParser();
                // The inner SELECT builds one detail row per report row, with area data from the
                // org view E and series data from P. Under this TYPE the colour name code is
                // computed but not carried into the outer grouping. Report rows are limited to
                // ORDER_TYPE '0' and sale type '1' or '2' inside the LEFT JOIN's ON clause.
                sp.Sql(@"SELECT 
                                T.AREA_NAME,
                                T.BIG_AREA_NAME,
                                T.SMALL_AREA_NAME,
                                T.PROVINCE_NAME,
                                T.CITY_NAME,
                                T.DLR_ID,
                                T.DLR_SHORT_NAME,
                                T.ZONE_ORDER_NO,
                                T.BIG_AREA_ORDER_NO,
                                T.SMALL_AREA_ORDER_NO,
                                T.PROVINCE_ORDER_NO,
                                T.CITY_ORDER_NO,
                                T.ORDER_NO,
                                T.CAR_BRAND_CN,
                                T.CAR_SERIES_ID,
                                T.CAR_SERIES_CODE,
                                SUM(T.NUM) AS NUM
                           FROM 
                           (SELECT 
                                E.AREA_NAME,
                                E.BIG_AREA_NAME,
                                E.SMALL_AREA_NAME,
                                E.PROVINCE_NAME,
                                E.CITY_NAME,
                                DLR.DLR_ID,
                                DLR.DLR_SHORT_NAME,
                                E.ZONE_ORDER_NO,
                                E.BIG_AREA_ORDER_NO,
                                E.SMALL_AREA_ORDER_NO,
                                E.PROVINCE_ORDER_NO,
                                E.CITY_ORDER_NO,
                                E.ORDER_NO,
                                P.CAR_BRAND_CN,
                                P.CAR_SERIES_ID,
                                P.CAR_SERIES_CNCODE AS CAR_SERIES_CODE,
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                1 AS  NUM
                           FROM T_MDM_ORG_DLR DLR
                           LEFT JOIN T_VE_BU_SALE_FEAT_REPORT C ON C.DLR_ID = DLR.DLR_ID 
                                AND C.ORDER_TYPE = '0'
                                AND C.SALE_TYPE_ID IN ('1','2')   
                        ");
                
                // Date fragments are appended right after the LEFT JOIN's ON conditions, so they
                // become further ON conditions of that join. Report rows outside the range
                // therefore give NULL C columns, which the INNER JOIN to P then drops. DATE_START
                // uses the YYYYMMDD format, unlike the START_DATE key and dash format of the other
                // methods.
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    sp.Sql("DATE_START", "      AND C.SALE_ORDER_DATE >= TO_DATE(@DATE_START,'YYYYMMDD')", DbDataType.String);
                }
                if (dicParam.ContainsKey("DATE_END") && !string.IsNullOrEmpty(dicParam["DATE_END"]))
                {
                    // Adding 1 to an Oracle DATE adds one day. A DATE_END given as YYYYMMDD
                    // therefore admits sale orders up to and including midnight at the start of
                    // the next day, so the whole end day is covered.
                    sp.Sql("DATE_END", "        AND C.SALE_ORDER_DATE <= TO_DATE(@DATE_END,'YYYYMMDD') +1", DbDataType.String);
                }
                // For a dealer without a qualifying report row, C.CAR_CONFIG_ID is NULL, and this
                // INNER JOIN removes that dealer. As a result, the LEFT JOIN from T_MDM_ORG_DLR
                // never produces zero-count rows. The supply-status, enable and brand fragments
                // that follow are appended to this ON clause.
                sp.Sql(@"   INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID

                                    ");
                    // Supply status is limited to 'SP' and 'TP' only when FLAG is not "1" and STOP
                    // is not "1". In every other case no supply-status condition is added.
                    if (dicParam["FLAG"] != "1")
                    {
                        if (dicParam["STOP"] == "1")
                        {
                        }
                        else
                        {
                            sp.Sql("   AND P.SUPPLY_STATUS IN ('SP', 'TP')");
                        }
                    }
                // The enable check on the configuration view runs only when STOP is exactly "0".
                // Any other STOP value, not just "1", skips it.
                if (dicParam["STOP"].ToString() == "0")
                {
                    sp.Sql(" AND P.IS_ENABLE = '1'");
                }
                // The brand filter names C but sits in the ON clause of the inner join to P. For
                // an inner join, that keeps the same rows a WHERE condition would.
                sp.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
                // Inner joins to the exterior and interior colour masters drop report rows whose
                // colour ids have no master row. D supplies the colour name and code that the
                // inner SELECT concatenates.
                sp.Sql(@" INNER JOIN  T_MDM_CAR_COLOR D ON C.CAR_COLOR_ID=D.CAR_COLOR_ID");
				sp.Sql(@"INNER JOIN  T_MDM_CAR_INCOLOR F ON C.CAR_INCOLOR_ID=F.CAR_INCOLOR_ID");
                // The LEFT JOIN to the org view keeps dealers missing from it, with NULL area
                // names and order numbers, and Oracle sorts those NULLs last in the ascending
                // ORDER BY. WHERE 1=1 lets each following condition start with AND, whichever of
                // them are added.
                sp.Sql(@"   LEFT JOIN V_CYVATRA_DLR_ORG_VE E ON E.DLR_ID = DLR.DLR_ID
                           WHERE 1=1
                        ");

                // Configuration, colour and interior colour values go through
                // StringHelper.GetQueryConditionUseOr, together with the column name and 600. The
                // returned text is appended directly rather than bound through a named key. Each
                // filter is skipped when its key is missing or empty.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "P.CAR_CONFIG_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "F.CAR_INCOLOR_ID", 600));
                }
                // An explicit DLR_ID_LIST takes precedence. Without one, the dealer list is looked
                // up for the requesting user.
                if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "DLR.DLR_ID", 600));
                }
                else
                {
                    // Only USER_ID is copied into a separate dictionary for
                    // DCommonRule.QueryUserDealer, so dicParam must hold USER_ID whenever
                    // DLR_ID_LIST is absent or empty. The returned string goes through the same
                    // StringHelper call as an explicit list.
                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule d_commonRule = new DCommonRule();
                    string Dlr = d_commonRule.QueryUserDealer(dic);
                    sp.Sql(StringHelper.GetQueryConditionUseOr(Dlr, "DLR.DLR_ID", 600));    
                }
                // Only organisations of ORG_TYPE '1' are reported. IS_DLR "0" further restricts
                // them to enabled dealers, and IS_DLR is read with the indexer, so the key is
                // required.
                sp.Sql("   AND DLR.ORG_TYPE ='1'   ");
                if (dicParam["IS_DLR"].ToString() == "0")
                {
                    sp.Sql(" AND DLR.IS_ENABLE = '1'");
                }
                // The outer grouping for TYPE "1" collapses the inner rows per dealer, area chain,
                // brand and series, summing NUM. The ORDER BY follows the org view's zone, big
                // area, small area, province, city and dealer order numbers, so dealers appear in
                // the organisation's own order.
                sp.Sql(@"   ) T
                           GROUP BY AREA_NAME,
                                    BIG_AREA_NAME,
                                    SMALL_AREA_NAME,
                                    PROVINCE_NAME,
                                    CITY_NAME,
                                    DLR_ID,
                                    DLR_SHORT_NAME,
                                    ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO,
                                   CAR_BRAND_CN,
                                   CAR_SERIES_ID,
                                   CAR_SERIES_CODE
                           ORDER BY ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO
                        ");
                    // Each TYPE branch returns from inside its own block, and its parser is local
                    // to that block.
                    return sp.Query(dicParam);
            }
            else if (dicParam["TYPE"] == "2")
            {


                // TYPE "2" repeats the TYPE "1" statement and carries P.BASE_CAR_SERIES_CNCODE, as
                // BASE_SERIES_CODE, through the inner select, the outer select and the GROUP BY.
                // Rows are therefore split per base series code within each series.
                SqlQueryParser sp = new SqlQueryParser();
                sp.Sql(@"SELECT 
                                T.AREA_NAME,
                                T.BIG_AREA_NAME,
                                T.SMALL_AREA_NAME,
                                T.PROVINCE_NAME,
                                T.CITY_NAME,
                                T.DLR_ID,
                                T.DLR_SHORT_NAME,
                                T.ZONE_ORDER_NO,
                                T.BIG_AREA_ORDER_NO,
                                T.SMALL_AREA_ORDER_NO,
                                T.PROVINCE_ORDER_NO,
                                T.CITY_ORDER_NO,
                                T.ORDER_NO,
                                T.CAR_BRAND_CN,
                                T.CAR_SERIES_ID,
                                T.CAR_SERIES_CODE,
                                T.BASE_SERIES_CODE,
                                SUM(T.NUM) AS NUM
                           FROM 
                           (SELECT 
                                E.AREA_NAME,
                                E.BIG_AREA_NAME,
                                E.SMALL_AREA_NAME,
                                E.PROVINCE_NAME,
                                E.CITY_NAME,
                                DLR.DLR_ID,
                                DLR.DLR_SHORT_NAME,
                                E.ZONE_ORDER_NO,
                                E.BIG_AREA_ORDER_NO,
                                E.SMALL_AREA_ORDER_NO,
                                E.PROVINCE_ORDER_NO,
                                E.CITY_ORDER_NO,
                                E.ORDER_NO,
                                P.CAR_BRAND_CN,
                                P.CAR_SERIES_ID,
                                P.CAR_SERIES_CNCODE AS CAR_SERIES_CODE,
                                P.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CODE,
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                1 AS NUM
                           FROM T_MDM_ORG_DLR DLR
                           LEFT JOIN T_VE_BU_SALE_FEAT_REPORT C ON C.DLR_ID = DLR.DLR_ID 
                                AND C.ORDER_TYPE = '0'
                                AND C.SALE_TYPE_ID IN ('1','2')      
                        ");
                // Date fragments go into the LEFT JOIN's ON clause as for TYPE "1", with the same
                // YYYYMMDD format and the one-day extension on DATE_END.
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    sp.Sql("DATE_START", "      AND C.SALE_ORDER_DATE >= TO_DATE(@DATE_START,'YYYYMMDD')", DbDataType.String);
                }
                if (dicParam.ContainsKey("DATE_END") && !string.IsNullOrEmpty(dicParam["DATE_END"]))
                {
                    sp.Sql("DATE_END", "        AND C.SALE_ORDER_DATE <= TO_DATE(@DATE_END,'YYYYMMDD') +1", DbDataType.String);
                }
                // The join to P takes the same supply-status, STOP "0" enable and brand conditions
                // in its ON clause as under TYPE "1".
                sp.Sql(@"   INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                    ");
                    if (dicParam["FLAG"] != "1")
                    {
                        if (dicParam["STOP"] == "1")
                        {
                        }
                        else
                        {
                            sp.Sql("   AND P.SUPPLY_STATUS IN ('SP', 'TP')");
                        }
                    }
                if (dicParam["STOP"].ToString() == "0")
                {
                    sp.Sql(" AND P.IS_ENABLE = '1'");
                }
                sp.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
                sp.Sql(@" INNER JOIN  T_MDM_CAR_COLOR D ON C.CAR_COLOR_ID=D.CAR_COLOR_ID");
				sp.Sql(@"INNER JOIN  T_MDM_CAR_INCOLOR F ON C.CAR_INCOLOR_ID=F.CAR_INCOLOR_ID");
                sp.Sql(@"   LEFT JOIN V_CYVATRA_DLR_ORG_VE E ON E.DLR_ID = DLR.DLR_ID
                           WHERE 1=1
                        ");
                
                // Car and dealer conditions follow WHERE 1=1 as in TYPE "1". The USER_ID lookup
                // applies when DLR_ID_LIST is missing or empty.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "P.CAR_CONFIG_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "F.CAR_INCOLOR_ID", 600));
                }
                if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "DLR.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule d_commonRule = new DCommonRule();
                    string Dlr = d_commonRule.QueryUserDealer(dic);
                    sp.Sql(StringHelper.GetQueryConditionUseOr(Dlr, "DLR.DLR_ID", 600)); 
                }
                sp.Sql("   AND DLR.ORG_TYPE ='1'   ");
                if (dicParam["IS_DLR"].ToString() == "0")
                {
                    sp.Sql(" AND DLR.IS_ENABLE = '1'");
                }
                // The grouping adds BASE_SERIES_CODE. The ORDER BY still uses only the
                // organisation order numbers, so the query does not fix the order of series rows
                // within one dealer.
                sp.Sql(@"   ) T
                           GROUP BY AREA_NAME,
                                    BIG_AREA_NAME,
                                    SMALL_AREA_NAME,
                                    PROVINCE_NAME,
                                    CITY_NAME,
                                    DLR_ID,
                                    DLR_SHORT_NAME,
                                    ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO,
                                    CAR_BRAND_CN,
                                    CAR_SERIES_ID,
                                    CAR_SERIES_CODE,
                                    BASE_SERIES_CODE
                           ORDER BY ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO
                        ");
                return sp.Query(dicParam);
            }
            else if (dicParam["TYPE"] == "3")
            {
                // TYPE "3" extends TYPE "2" with P.SMALL_CAR_TYPE_CODE, selected at both levels
                // and grouped on. Each series and base series is further split by small car type.
                SqlQueryParser sp = new SqlQueryParser();
                sp.Sql(@"SELECT 
                                T.AREA_NAME,
                                T.BIG_AREA_NAME,
                                T.SMALL_AREA_NAME,
                                T.PROVINCE_NAME,
                                T.CITY_NAME,
                                T.DLR_ID,
                                T.DLR_SHORT_NAME,
                                T.ZONE_ORDER_NO,
                                T.BIG_AREA_ORDER_NO,
                                T.SMALL_AREA_ORDER_NO,
                                T.PROVINCE_ORDER_NO,
                                T.CITY_ORDER_NO,
                                T.ORDER_NO,
                                T.CAR_BRAND_CN,
                                T.CAR_SERIES_ID,
                                T.CAR_SERIES_CODE,
                                T.BASE_SERIES_CODE,
                                T.SMALL_CAR_TYPE_CODE,
                                SUM(T.NUM) AS NUM
                           FROM 
                           (SELECT 
                                E.AREA_NAME,
                                E.BIG_AREA_NAME,
                                E.SMALL_AREA_NAME,
                                E.PROVINCE_NAME,
                                E.CITY_NAME,
                                DLR.DLR_ID,
                                DLR.DLR_SHORT_NAME,
                                E.ZONE_ORDER_NO,
                                E.BIG_AREA_ORDER_NO,
                                E.SMALL_AREA_ORDER_NO,
                                E.PROVINCE_ORDER_NO,
                                E.CITY_ORDER_NO,
                                E.ORDER_NO,
                                P.CAR_BRAND_CN,
                                P.CAR_SERIES_ID,
                                P.CAR_SERIES_CNCODE AS CAR_SERIES_CODE,
                                P.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CODE,
                                P.SMALL_CAR_TYPE_CODE,
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                1 NUM
                           FROM T_MDM_ORG_DLR DLR
                           LEFT JOIN T_VE_BU_SALE_FEAT_REPORT C ON C.DLR_ID = DLR.DLR_ID 
                                AND C.ORDER_TYPE = '0'
                                AND C.SALE_TYPE_ID IN ('1','2')    
                        ");
                // The same date fragments on C.SALE_ORDER_DATE, inside the LEFT JOIN's ON clause.
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    sp.Sql("DATE_START", "      AND C.SALE_ORDER_DATE >= TO_DATE(@DATE_START,'YYYYMMDD')", DbDataType.String);
                }
                if (dicParam.ContainsKey("DATE_END") && !string.IsNullOrEmpty(dicParam["DATE_END"]))
                {
                    sp.Sql("DATE_END", "        AND C.SALE_ORDER_DATE <= TO_DATE(@DATE_END,'YYYYMMDD') +1", DbDataType.String);
                }
                sp.Sql(@"   INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                    ");
                 
                    // Supply status 'SP'/'TP' is added only when FLAG and STOP are both not "1".
                    // The enable check applies only for STOP "0".
                    if (dicParam["FLAG"] != "1")
                    {
                        if (dicParam["STOP"] == "1")
                        {
                        }
                        else
                        {
                            sp.Sql("   AND P.SUPPLY_STATUS IN ('SP', 'TP')");
                        }
                    }
                if (dicParam["STOP"].ToString() == "0")
                {
                    sp.Sql(" AND P.IS_ENABLE = '1'");
                }
                sp.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
                sp.Sql(@" INNER JOIN  T_MDM_CAR_COLOR D ON C.CAR_COLOR_ID=D.CAR_COLOR_ID");
                sp.Sql(@"INNER JOIN  T_MDM_CAR_INCOLOR F ON C.CAR_INCOLOR_ID=F.CAR_INCOLOR_ID");
                sp.Sql(@"   LEFT JOIN V_CYVATRA_DLR_ORG_VE E ON E.DLR_ID = DLR.DLR_ID
                           WHERE 1=1
                        ");
                
                // Car filters and dealer selection are the same as in the other TYPE branches.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "P.CAR_CONFIG_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "F.CAR_INCOLOR_ID", 600));
                }
                if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "DLR.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule d_commonRule = new DCommonRule();
                    string Dlr = d_commonRule.QueryUserDealer(dic);
                    sp.Sql(StringHelper.GetQueryConditionUseOr(Dlr, "DLR.DLR_ID", 600));
                }
                sp.Sql("   AND DLR.ORG_TYPE ='1'   ");
                if (dicParam["IS_DLR"].ToString() == "0")
                {
                    sp.Sql(" AND DLR.IS_ENABLE = '1'");
                }
                // Grouping and ordering match TYPE "2", with SMALL_CAR_TYPE_CODE added to the
                // GROUP BY.
                sp.Sql(@"   ) T
                           GROUP BY AREA_NAME,
                                    BIG_AREA_NAME,
                                    SMALL_AREA_NAME,
                                    PROVINCE_NAME,
                                    CITY_NAME,
                                    DLR_ID,
                                    DLR_SHORT_NAME,
                                    ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO,
                                    CAR_BRAND_CN,
                                    CAR_SERIES_ID,
                                    CAR_SERIES_CODE,
                                    BASE_SERIES_CODE,
                                    SMALL_CAR_TYPE_CODE
                           ORDER BY ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO
                        ");
                return sp.Query(dicParam);
            }
            else if (dicParam["TYPE"] == "4")
            {
                // TYPE "4" reaches configuration level. IS_SHOW_COLOR_NAME is optional and tested
                // with ContainsKey. Only "1" adds the colour name code to the outer SELECT and
                // grouping, which splits each configuration by exterior colour; any other value,
                // or a missing key, gives one row per configuration.
                SqlQueryParser sp = new SqlQueryParser();
                if (dicParam.ContainsKey("IS_SHOW_COLOR_NAME") && dicParam["IS_SHOW_COLOR_NAME"].ToString() == "1")
                {
                    sp.Sql(@"SELECT 
                                T.AREA_NAME,
                                T.BIG_AREA_NAME,
                                T.SMALL_AREA_NAME,
                                T.PROVINCE_NAME,
                                T.CITY_NAME,
                                T.DLR_ID,
                                T.DLR_SHORT_NAME,
                                T.ZONE_ORDER_NO,
                                T.BIG_AREA_ORDER_NO,
                                T.SMALL_AREA_ORDER_NO,
                                T.PROVINCE_ORDER_NO,
                                T.CITY_ORDER_NO,
                                T.ORDER_NO,
                                T.CAR_BRAND_CN,
                                T.CAR_SERIES_ID,
                                T.CAR_SERIES_CODE,
                                T.BASE_SERIES_CODE,
                                T.SMALL_CAR_TYPE_CODE,
                                T.CAR_CONFIG_CODE,
                                T.CAR_COLOR_NAMECODE,
                                SUM(T.NUM) AS NUM
                           FROM 
                           (SELECT 
                                E.AREA_NAME,
                                E.BIG_AREA_NAME,
                                E.SMALL_AREA_NAME,
                                E.PROVINCE_NAME,
                                E.CITY_NAME,
                                DLR.DLR_ID,
                                DLR.DLR_SHORT_NAME,  
                                E.ZONE_ORDER_NO,
                                E.BIG_AREA_ORDER_NO,
                                E.SMALL_AREA_ORDER_NO,
                                E.PROVINCE_ORDER_NO,
                                E.CITY_ORDER_NO,
                                E.ORDER_NO,
                                P.CAR_BRAND_CN,                              
                                P.CAR_SERIES_ID,
                                P.CAR_SERIES_CNCODE AS CAR_SERIES_CODE,
                                P.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CODE,
                                P.SMALL_CAR_TYPE_CODE,
                                P.CAR_CONFIG_CODE,
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                1 NUM
                           FROM T_MDM_ORG_DLR DLR
                           LEFT JOIN T_VE_BU_SALE_FEAT_REPORT C ON C.DLR_ID = DLR.DLR_ID 
                                AND C.ORDER_TYPE = '0'
                                AND C.SALE_TYPE_ID IN ('1','2')    
                        ");
                }
                else
                {
                    // Without the colour option, the inner select still computes
                    // CAR_COLOR_NAMECODE, but the outer SELECT and GROUP BY leave it out. Rows for
                    // different colours of one configuration are summed together, so two report
                    // rows in different colours give NUM 2.
                    sp.Sql(@"SELECT 
                                T.AREA_NAME,
                                T.BIG_AREA_NAME,
                                T.SMALL_AREA_NAME,
                                T.PROVINCE_NAME,
                                T.CITY_NAME,
                                T.DLR_ID,
                                T.DLR_SHORT_NAME,
                                T.ZONE_ORDER_NO,
                                T.BIG_AREA_ORDER_NO,
                                T.SMALL_AREA_ORDER_NO,
                                T.PROVINCE_ORDER_NO,
                                T.CITY_ORDER_NO,
                                T.ORDER_NO,
                                T.CAR_BRAND_CN,
                                T.CAR_SERIES_ID,
                                T.CAR_SERIES_CODE,
                                T.BASE_SERIES_CODE,
                                T.SMALL_CAR_TYPE_CODE,
                                T.CAR_CONFIG_CODE,
                                SUM(T.NUM) AS NUM
                           FROM 
                           (SELECT 
                                E.AREA_NAME,
                                E.BIG_AREA_NAME,
                                E.SMALL_AREA_NAME,
                                E.PROVINCE_NAME,
                                E.CITY_NAME,
                                DLR.DLR_ID,
                                DLR.DLR_SHORT_NAME, 
                                E.ZONE_ORDER_NO,
                                E.BIG_AREA_ORDER_NO,
                                E.SMALL_AREA_ORDER_NO,
                                E.PROVINCE_ORDER_NO,
                                E.CITY_ORDER_NO,
                                E.ORDER_NO, 
                                P.CAR_BRAND_CN,                              
                                P.CAR_SERIES_ID,
                                P.CAR_SERIES_CNCODE AS CAR_SERIES_CODE,
                                P.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CODE,
                                P.SMALL_CAR_TYPE_CODE,
                                P.CAR_CONFIG_CODE,
                                D.CAR_COLOR_NAME || '/'|| D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                1 NUM
                           FROM T_MDM_ORG_DLR DLR
                           LEFT JOIN T_VE_BU_SALE_FEAT_REPORT C ON C.DLR_ID = DLR.DLR_ID 
                                AND C.ORDER_TYPE = '0'
                                AND C.SALE_TYPE_ID IN ('1','2')    
                        ");
                }
                // From here to the GROUP BY, both forms of the SELECT share the same fragments.
                // The colour choice made above is picked up again at the end.
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    sp.Sql("DATE_START", "      AND C.SALE_ORDER_DATE >= TO_DATE(@DATE_START,'YYYYMMDD')", DbDataType.String);
                }
                if (dicParam.ContainsKey("DATE_END") && !string.IsNullOrEmpty(dicParam["DATE_END"]))
                {
                    sp.Sql("DATE_END", "        AND C.SALE_ORDER_DATE <= TO_DATE(@DATE_END,'YYYYMMDD') +1", DbDataType.String);
                }
                // The join to P uses the same supply-status and STOP "0" enable rules as the other
                // TYPE branches.
                sp.Sql(@"   INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                    ");
                   
                    if (dicParam["FLAG"] != "1")
                    {
                        if (dicParam["STOP"] == "1")
                        {
                        }
                        else
                        {
                            sp.Sql("   AND P.SUPPLY_STATUS IN ('SP', 'TP')");
                        }
                    }
                if (dicParam["STOP"].ToString() == "0")
                {
                    sp.Sql(" AND P.IS_ENABLE = '1'");
                }
                sp.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
                sp.Sql(@" INNER JOIN  T_MDM_CAR_COLOR D ON C.CAR_COLOR_ID=D.CAR_COLOR_ID");
                sp.Sql(@"INNER JOIN  T_MDM_CAR_INCOLOR F ON C.CAR_INCOLOR_ID=F.CAR_INCOLOR_ID");
                sp.Sql(@"   LEFT JOIN V_CYVATRA_DLR_ORG_VE E ON E.DLR_ID = DLR.DLR_ID
                           WHERE 1=1
                        ");
              
                // Car filters and dealer selection work as in the other TYPE branches, including
                // the USER_ID lookup when no dealer list is given.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "P.CAR_CONFIG_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "F.CAR_INCOLOR_ID", 600));
                }
                if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
                {
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "DLR.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule d_commonRule = new DCommonRule();
                    string Dlr = d_commonRule.QueryUserDealer(dic);
                    sp.Sql(StringHelper.GetQueryConditionUseOr(Dlr, "DLR.DLR_ID", 600)); 
                }
                sp.Sql("   AND DLR.ORG_TYPE ='1'   ");
                if (dicParam["IS_DLR"].ToString() == "0")
                {
                    sp.Sql(" AND DLR.IS_ENABLE = '1'");
                }
                // The closing text must match the opening choice, so the same IS_SHOW_COLOR_NAME
                // test decides whether CAR_COLOR_NAMECODE is grouped. If the two tests disagreed,
                // either a selected column would be missing from the GROUP BY, which the database
                // rejects, or rows would split by colour without showing it.
                if (dicParam.ContainsKey("IS_SHOW_COLOR_NAME") && dicParam["IS_SHOW_COLOR_NAME"].ToString() == "1")
                {
                    sp.Sql(@"   ) T
                           GROUP BY AREA_NAME,
                                    BIG_AREA_NAME,
                                    SMALL_AREA_NAME,
                                    PROVINCE_NAME,
                                    CITY_NAME,
                                    DLR_ID,
                                    DLR_SHORT_NAME,
                                    ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO,
                                    CAR_BRAND_CN,
                                    CAR_SERIES_ID,
                                    CAR_SERIES_CODE,
                                    BASE_SERIES_CODE,
                                    SMALL_CAR_TYPE_CODE,
                                    CAR_CONFIG_CODE,
                                    CAR_COLOR_NAMECODE
                           ORDER BY ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO
                        ");
                }
                else
                {
                    // Configuration-level grouping without colour. Ordering stays on the
                    // organisation order numbers only.
                    sp.Sql(@"   ) T
                           GROUP BY AREA_NAME,
                                    BIG_AREA_NAME,
                                    SMALL_AREA_NAME,
                                    PROVINCE_NAME,
                                    CITY_NAME,
                                    DLR_ID,
                                    DLR_SHORT_NAME,
                                    ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO,
                                    CAR_BRAND_CN,
                                    CAR_SERIES_ID,
                                    CAR_SERIES_CODE,
                                    BASE_SERIES_CODE,
                                    SMALL_CAR_TYPE_CODE,
                                    CAR_CONFIG_CODE
                           ORDER BY ZONE_ORDER_NO,
                                    BIG_AREA_ORDER_NO,
                                    SMALL_AREA_ORDER_NO,
                                    PROVINCE_ORDER_NO,
                                    CITY_ORDER_NO,
                                    ORDER_NO
                        ");
                }
                // Executes whichever form was built, with the same dictionary supplying the date
                // and brand parameters.
                return sp.Query(dicParam);
            }
            else
            {
                // Reached for any TYPE other than "1" to "4". No query is built in that case, and
                // the caller receives a DataAccessException with a fixed message.
                throw new DataAccessException(@"显示方式的值不正确！");
            }
       }
   }
}
