/*
 * Builds a report of delivered vehicle quantities from Oracle SQL and returns it as a DataTable
 * shaped for display. The public QueryHandOverAchievementReport reads SHOW_TYPE, NET_TYPE and
 * CONTAIN_PARENT_FLAG from the caller's dictionary. It runs private list queries for the outlets
 * to show (a dealer's own showroom, second-tier dealers, pact companies) and matching aggregate
 * delivery queries, then merges each pair with ImportRow. It then walks the sorted outlet rows,
 * adding a row per outlet plus parent-dealer and big-area subtotal rows, an optional '其他' row for
 * COMP_TYPE 'P' deliveries and a '总计' row, with every quantity summed in memory through
 * DataTable.Select. Show types 2 and 3 add car-series and base-series columns, with header rows
 * stored as data; show type 4 returns one of three UNION ALL detail queries instead. The class has
 * no fields, so calls share no state, and every query takes its optional filters from the same
 * dictionary keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields and no constructor logic; each method creates its own SqlQueryParser and
    /// DCommonRule, so one instance can serve any number of report calls in sequence without
    /// carrying state from one to the next.
    /// </summary>
    public class DNetHandOverStatistics
    {
        #region 数据查询
        /// <summary>
        /// 核算到一网的销量：一网本店交车
        /// </summary>
        private DataTable QueryDeliveryByMain(IDictionary<string, string> dicData)
        {
            // The query is assembled in order: fixed SELECT and join text first, then one optional
            // AND fragment per dictionary key, then GROUP BY last, because every appended fragment
            // must land inside the WHERE clause before grouping starts.
            SqlQueryParser qc = new SqlQueryParser();
            // Counts deliveries made by a dealer's own showroom: A.DLR_ID = A.PARENT_DLR_ID keeps
            // only dealers that are their own parent, and the SEC_DLR_ID test keeps sale orders
            // that name no second dealer or name the same dealer. PARENT_NAME and CHILD_NAME both
            // take the dealer's short name, so after merging, these rows sit under the dealer like
            // one of its own outlets.
            qc.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID, /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                           FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                                V_CYVATRA_DLR_ORG_VE             A,
                                V_VE_BASE_CARTYPECONFIG_MV   B,
                                T_VE_BU_SALE_ORDER           C
                          WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.DLR_ID = A.PARENT_DLR_ID
                            AND M.ORDER_CODE = C.SALE_ORDER_CODE
                            AND M.DLR_ID = C.DLR_ID
                            AND (C.SEC_DLR_ID IS NULL OR C.DLR_ID = C.SEC_DLR_ID)
                            AND A.COMP_TYPE = 'D'
                               ");
            // Only a trimmed value of exactly "1" narrows FEAT_TYPE to '1' and '2'; a missing key,
            // a blank value or any other value leaves every FEAT_TYPE in the sum. The same test
            // recurs in every delivery query below, so all parts of one report use the same
            // feature types.
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // The three-argument Sql overload adds the fragment together with a named string
                // parameter, so the brand code is bound rather than pasted into the text; the
                // dictionary handed to Query at the end is the only place values are read from in
                // this method.
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }
            // An explicit DLR_ID_LIST is applied to M.DLR_ID, the delivering dealer. When the key
            // is missing or blank, the dealer set comes from QueryUserDealer instead, so the
            // user's visible scope limits the report whenever no list is given.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "M.DLR_ID", 600));
            }
            else
            {
                // A new dictionary holding only USER_ID is built for the rule call. USER_ID is
                // read from dicData with the indexer, so callers must supply it whenever
                // DLR_ID_LIST is missing or blank, or the lookup throws before any SQL runs.
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                // The same helper used for an explicit list turns the comma-joined dealer IDs from
                // QueryUserDealer into a condition on M.DLR_ID, so both branches filter the same
                // column.
                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "M.DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                // The start date is pasted into the text, not bound: SqlLiteral trims it and
                // doubles each single quote so the value cannot end the quoted literal early.
                // TO_DATE expects yyyy-MM-dd, and the >= comparison includes deliveries on the
                // start day itself.
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Adding 1 to TO_DATE moves the bound to midnight after the end day, and the
                // strict < then counts deliveries at any time on that day. A bare TO_DATE(end)
                // bound would drop every delivery stamped later than midnight on the end date.
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                // Car configuration IDs go through the same helper as the dealer lists, applied to
                // M.CAR_CONFIG_ID, so a long list of configurations is handled the same way as a
                // long list of dealers.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                // SqlInList turns the comma list into IN-list constants, leaving plain numbers
                // bare and quoting everything else. A value such as "3,red" becomes 3,'red', so
                // numeric and text colour IDs can be mixed in one list.
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            // In this query the supply filter applies only when SUPPLY_FLAG is exactly "FALSE"
            // after trimming; a missing key or any other value, including "false", leaves every
            // SUPPLY_STATUS in. The list and detail queries further down test != "TRUE" instead,
            // so a blank value filters there but not here.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND B.SUPPLY_STATUS IN ('TP','SP') ");
            }
            // With DISABLE_DLR_FLAG exactly "FALSE", only dealers whose IS_ENABLE is '1' are
            // counted; here the flag applies to A, the dealer the row is reported under.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            // DISABLE_CARTYPE_FLAG works the same way against the car configuration view B:
            // exactly "FALSE" keeps only enabled configurations, and anything else keeps all of
            // them.
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql("  AND B.IS_ENABLE = '1' ");
            }
            // DLR_SHORT_NAME appears twice because both output aliases come from it; a group is
            // one dealer with one car series and base series, so GetSumBySeries and
            // GetSumByBaseSeries can later read a single NUM per combination.
            qc.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");
            // The dictionary passed to Query supplies the bound parameter values, here
            // CAR_BRAND_CODE; all other filters are already literal text in the SQL.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 核算到一网的销量2：一般交车，非发运
        /// </summary>
        private DataTable QueryDeliveryByMain2(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Rolls each delivery up to the parent of the delivering dealer through
            // W.PARENT_DLR_ID, so child-dealer deliveries count under the parent. NOT EXISTS drops
            // any order that has a T_VE_BU_UNCTM_ORDER row with the same order code and dealer;
            // those are the orders QueryDeliveryByCompany counts, so the two results can be merged
            // without counting an order twice.
            qc.Sql(@"SELECT A.AREA_NAME, /*地区*/
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                               A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                               A.DLR_ID, /*专营店ID*/
                               B.CAR_SERIES_CODE, /*车系*/
                               B.BASE_SERIES_CODE, /*基准车系*/
                               SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                          FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                               T_MDM_ORG_DLR                W,
                               V_CYVATRA_DLR_ORG_VE             A,
                               V_VE_BASE_CARTYPECONFIG_MV   B
                         WHERE M.DLR_ID = W.DLR_ID
                           AND W.PARENT_DLR_ID = A.DLR_ID
                           AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND A.COMP_TYPE = 'D'
                           AND NOT EXISTS (SELECT 1
                                  FROM T_VE_BU_UNCTM_ORDER Q
                                 WHERE Q.ORDSN = M.ORDER_CODE
                                   AND Q.ORGID = M.DLR_ID) ");
            // QUERY_TYPE "1" is the only value that narrows FEAT_TYPE, exactly as in the
            // own-showroom query, so the two delivery sets stay comparable when merged.
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            // Scope applies to A.DLR_ID, the parent the row is reported under, not to the
            // delivering dealer; listing a parent therefore brings in deliveries by all of its
            // child dealers.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                // With no explicit list, the dealers visible to USER_ID become the parent filter;
                // the key must exist in dicData for the indexer read to succeed.
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // The end bound is exclusive at midnight after END_DATE, so the last day is
                // counted in full, matching every other query so merged totals cover the same
                // days.
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            // SUPPLY_FLAG must be exactly "FALSE" to restrict B to the listed supply statuses;
            // this keeps the rule identical to the other aggregate queries whose rows are summed
            // together.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND B.SUPPLY_STATUS IN ('TP','SP') ");
            }
            // The dealer enable filter is on A, the parent, so deliveries by disabled child
            // dealers still count under an enabled parent.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql("  AND B.IS_ENABLE = '1' ");
            }
            // Grouping on the parent's columns collapses all child deliveries into one row per
            // parent, car series and base series; its DLR_ID is the parent's, which is what
            // GetSumbyDLR matches for the parent's own outlet row.
            qc.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");
            // Runs the query; the brand parameter, if added, takes its value from dicData.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 核算到一网的销量，不统计发运至二网及协议单位的交车
        /// </summary>
        private DataTable QueryDeliveryByMain3(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Combines the two earlier rules: deliveries roll up to the parent through W, only
            // sale orders without a distinct second dealer count, and orders listed in
            // T_VE_BU_UNCTM_ORDER are left out. Used for the "all outlets" view, where second-tier
            // and pact-company deliveries come from their own queries, so each order lands in just
            // one bucket.
            qc.Sql(@"SELECT A.AREA_NAME, /*地区*/
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                               A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                               A.DLR_ID, /*专营店ID*/
                               B.CAR_SERIES_CODE, /*车系*/
                               B.BASE_SERIES_CODE, /*基准车系*/
                               SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                          FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                               T_MDM_ORG_DLR                W,
                               V_CYVATRA_DLR_ORG_VE             A,
                               V_VE_BASE_CARTYPECONFIG_MV   B,
                               T_VE_BU_SALE_ORDER           C
                         WHERE M.DLR_ID = W.DLR_ID
                           AND W.PARENT_DLR_ID = A.DLR_ID
                           AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND M.ORDER_CODE = C.SALE_ORDER_CODE
                           AND M.DLR_ID = C.DLR_ID
                           AND (C.SEC_DLR_ID IS NULL OR C.DLR_ID = C.SEC_DLR_ID)
                           AND A.COMP_TYPE = 'D'
                           AND NOT EXISTS (SELECT 1
                                  FROM T_VE_BU_UNCTM_ORDER Q
                                 WHERE Q.ORDSN = M.ORDER_CODE
                                   AND Q.ORGID = M.DLR_ID) ");
            // FEAT_TYPE narrowing again depends on QUERY_TYPE being exactly "1".
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            // Scope is the parent A.DLR_ID, as in QueryDeliveryByMain2, so a parent listed in
            // DLR_ID_LIST brings in its own and its children's qualifying deliveries.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                // Fallback scope is the user's dealer set, read through QueryUserDealer from a
                // dictionary holding only USER_ID.
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            // Supply filter only for exactly "FALSE", matching the sibling aggregate queries.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND B.SUPPLY_STATUS IN ('TP','SP') ");
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql("  AND B.IS_ENABLE = '1' ");
            }
            // One output row per parent and series pair; PARENT_NAME and CHILD_NAME are both the
            // parent's short name.
            qc.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");
            // Executes with dicData supplying the brand parameter.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 核算到二网的销量（按所属一网归集）
        /// </summary>
        private DataTable QueryDeliveryBySecond(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Counts deliveries credited to a second-tier dealer: the sale order's SEC_DLR_ID
            // names dealer A, A's parent is C, and A.DLR_ID <> C.DLR_ID drops dealers that are
            // their own parent. Location names and PARENT_NAME come from the parent C while
            // CHILD_NAME and DLR_ID are the child's, so parent subtotals and per-child cells can
            // both be summed from the same rows.
            qc.Sql(@"SELECT C.AREA_NAME, /*地区*/
                                C.BIG_AREA_NAME, /*大区*/
                                C.SMALL_AREA_NAME, /*小区*/
                                C.PROVINCE_NAME, /*省份*/
                                C.CITY_NAME, /*城市*/
                                C.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID,  /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                              FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                   T_VE_BU_SALE_ORDER          W,
                                   T_MDM_ORG_DLR               A,
                                   V_VE_BASE_CARTYPECONFIG_MV  B,
                                   V_CYVATRA_DLR_ORG_VE            C
                             WHERE M.ORDER_CODE = W.SALE_ORDER_CODE
                               AND W.SEC_DLR_ID = A.DLR_ID
                               AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                               AND A.PARENT_DLR_ID = C.DLR_ID
                               AND A.DLR_ID <> C.DLR_ID
                               AND A.COMP_TYPE = 'D'
                               ");
            // Same QUERY_TYPE rule as the other delivery queries: only "1" narrows FEAT_TYPE.
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Scope applies to the parent C, so listing a parent dealer selects the deliveries
                // of all its second-tier children.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "C.DLR_ID", 600));
            }
            else
            {
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                // When no list is given, the parents the user may see limit which children's
                // deliveries are counted.
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "C.DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Exclusive bound at midnight after END_DATE, so the whole end day counts.
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND B.SUPPLY_STATUS IN ('TP','SP') ");
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                // The enable filter here is on the parent C; a disabled child under an enabled
                // parent is still counted.
                qc.Sql(" AND C.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql("  AND B.IS_ENABLE = '1' ");
            }
            // Grouped per child dealer: parent columns come from C, the child name and ID from A,
            // so GetSumbyDLR finds each second-tier row by the child's ID.
            qc.Sql(@" GROUP BY C.AREA_NAME, 
                                    C.BIG_AREA_NAME, 
                                    C.SMALL_AREA_NAME,
                                    C.PROVINCE_NAME, 
                                    C.CITY_NAME, 
                                    C.DLR_SHORT_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");
            // Executes; the brand value is bound from dicData.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 发运至协议单位数据
        /// </summary>
        private DataTable QueryDeliveryByCompany(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Counts deliveries linked to a pact company: the order must appear in
            // T_VE_BU_UNCTM_ORDER with the same order code and dealer, and that row's S_ORGID
            // names the company. The company ID is returned under the alias DLR_ID so the shared
            // helpers can match company rows from GetCompanyInfo by the same column name.
            qc.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                F.COMP_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                F.PACT_COMPANY_ID AS DLR_ID, /*协议单位ID*/
                                C.CAR_SERIES_CODE, /*车系*/
                                C.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                           FROM V_VE_BU_DELIVER_FEAT_REPORT    M,
                                V_CYVATRA_DLR_ORG_VE               A,
                                V_VE_BASE_CARTYPECONFIG_MV     C,
                                T_VE_BU_UNCTM_ORDER            E,
                                T_VE_DB_PACT_COMPANY           F
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND M.ORDER_CODE = E.ORDSN
                            AND M.DLR_ID = E.ORGID
                            AND E.S_ORGID = F.PACT_COMPANY_ID
                               ");
            // QUERY_TYPE "1" narrows FEAT_TYPE here too, so company counts use the same feature
            // types as the dealer counts they are merged with.
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Scope applies to A, the dealer that made the delivery and under which the
                // company is listed.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                // In this query the alias C is the car configuration view, so the supply and
                // enable filters on C concern car types, not dealers.
                qc.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                // Dealer enable filter on A, exactly "FALSE" only; pact company enablement is not
                // checked here, only in the NET_STATE text of GetCompanyInfo.
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql("  AND C.IS_ENABLE = '1' ");
            }
            // Grouped per dealer, company and series; the company's short name becomes CHILD_NAME
            // so company rows fit the same layout as second-tier dealers.
            qc.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    F.COMP_SHORT_NAME,
                                    F.PACT_COMPANY_ID,
                                    C.CAR_SERIES_CODE,
                                    C.BASE_SERIES_CODE   ");
            // Executes; the brand value, if present, comes from dicData.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// PV网点交车数据
        /// </summary>
        private DataTable QueryDeliveryByPV(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Totals deliveries by dealers whose COMP_TYPE is 'P', grouped only by car series and
            // base series. No location or dealer columns are selected, so these rows can feed only
            // the '其他' line and the series totals, never the name-based subtotals.
            qc.Sql(@"SELECT D.CAR_SERIES_CODE, /*车系*/
                                D.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.DELIVERY_QTY) AS NUM /*数量*/
                            FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                V_CYVATRA_DLR_ORG_VE             A,
                                V_VE_BASE_CARTYPECONFIG_MV   D
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                            AND A.COMP_TYPE = 'P'
                               ");
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            // No dealer scope is applied in this query: DLR_ID_LIST and USER_ID are not read, so
            // the '其他' line covers every matching 'P' delivery in the date range.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            // The alias D is the car configuration view; with SUPPLY_FLAG exactly "FALSE", only
            // the listed supply statuses count.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND D.SUPPLY_STATUS IN ('TP','SP') ");
            }
            // DISABLE_DLR_FLAG still applies, against A, the 'P' dealer itself.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                qc.Sql("  AND D.IS_ENABLE = '1' ");
            }
            // Grouping only by series gives at most one row per car series and base series pair;
            // GetSumByPV adds them all for the '其他' total.
            qc.Sql(@" GROUP BY D.CAR_SERIES_CODE,           
                                   D.BASE_SERIES_CODE   ");
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 获取授权一网的数据
        /// </summary>
        private DataTable GetMainDLRInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Lists each dealer that is its own parent, has a brand relation of type '0' and
            // COMP_TYPE 'D', as an outlet labelled '本店展厅'. The order-number columns fall back to
            // '9999' when null, so the later Sort never meets a null key. Its columns match
            // GetSecondDLRInfo, so ImportRow can append these rows to the second-tier list.
            qc.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                '本店展厅' AS NET_TYPE, /*网点类型*/
                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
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
            // Unlike the delivery queries, only ContainsKey is tested, so a present but blank
            // CAR_BRAND_CODE still adds the brand condition with an empty value.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                qc.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
            }
            // A DLR_ID_LIST key that exists but is blank also takes this branch, handing an empty
            // string to the helper; only a missing key falls back to the user's visible dealers.
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                //不选择就是当前登录用户可见范围
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID
                // The user-scope branch passes 300 as the helper's third argument, while the
                // explicit list uses 600.
                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.DLR_ID", 300));
            }
            // Any value other than "TRUE" keeps only enabled dealers here, and a missing key adds
            // no filter; the delivery queries filter only on exactly "FALSE", so for a blank value
            // this list is narrower than the delivery counts summed against it.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 获取授权二网的数据
        /// </summary>
        private DataTable GetSecondDLRInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Lists second-tier dealers: A is a dealer whose parent B is a different dealer with a
            // brand relation of type '0'. Location, PARENT_NAME and sort keys come from the parent
            // B, so after sorting each child sits next to its parent's own showroom row; NET_STATE
            // reflects the child's own IS_ENABLE.
            qc.Sql(@"SELECT B.AREA_NAME, /*地区*/
                                B.BIG_AREA_NAME, /*大区*/
                                B.SMALL_AREA_NAME, /*小区*/
                                B.PROVINCE_NAME, /*省份*/
                                B.CITY_NAME, /*城市*/
                                B.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                '授权型' AS NET_TYPE, /*网点类型*/
                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                A.DLR_ID,  /*专营店ID*/
                                NVL(B.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(B.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(B.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(B.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM T_MDM_ORG_DLR              A,
                                 V_CYVATRA_DLR_ORG_VE           B,
                                 V_CYVATRA_ORG_BRAND_RELATION   C
                            WHERE A.PARENT_DLR_ID = B.DLR_ID
                            AND A.DLR_ID <> B.DLR_ID
                            AND B.DLR_ID = C.DLR_ID
                            AND C.RELATION_TYPE = '0'
                            AND A.COMP_TYPE = 'D' ");
            // Brand condition is added whenever the key exists, even if blank, and applies to the
            // parent's brand relation C.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                qc.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
            }
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                // Scope is on the parent B; listing a parent lists all its second-tier children.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "B.DLR_ID", 600));
            }
            else
            {
                //不选择就是当前登录用户可见范围
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID
                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "B.DLR_ID", 300));
            }
            // Any value but "TRUE" keeps only children of enabled parents; a disabled child still
            // appears, marked '非营业' by the DECODE.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND B.IS_ENABLE = '1' ");
            }
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 获取协议单位的数据
        /// </summary>
        private DataTable GetCompanyInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();

            // Lists pact companies under their dealer A. NET_STATE is '营业' only when the company
            // is enabled and today falls within its pact begin and end dates, both compared after
            // TRUNC(SYSDATE); otherwise '非营业'. The company ID is aliased DLR_ID to line up with
            // QueryDeliveryByCompany.
            qc.Sql(@"SELECT A.AREA_NAME, /*地区*/
                               A.BIG_AREA_NAME, /*大区*/
                               A.SMALL_AREA_NAME, /*小区*/
                               A.PROVINCE_NAME, /*省份*/
                               A.CITY_NAME, /*城市*/
                               A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                               B.COMP_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                               (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0222'
                                   AND T.LOOKUP_VALUE_CODE = B.PACT_COMP_TYPE) AS NET_TYPE, /*网点类型*/
                               CASE
                                 WHEN B.IS_ENABLE = '1' AND B.PACT_BEG_DATE <= TRUNC(SYSDATE) AND
                                      B.PACT_END_DATE >= TRUNC(SYSDATE) THEN
                                  '营业'
                                 ELSE
                                  '非营业'
                               END AS NET_STATE, /*营业状况*/
                               B.PACT_COMPANY_ID AS DLR_ID,
                               NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                               NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                               NVL(A.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                               NVL(A.DLR_ORDER_NO, '9999') DLR_ORDER_NO
                          FROM V_CYVATRA_DLR_ORG_VE         A,
                               T_VE_DB_PACT_COMPANY     B,
                               V_CYVATRA_ORG_BRAND_RELATION C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND A.DLR_ID = C.DLR_ID
                           AND C.RELATION_TYPE = '0' ");
            // Brand condition on the dealer's brand relation, added whenever the key exists.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                qc.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
            }
            // Scope on the owning dealer A; a present but blank list goes to the helper as an
            // empty string.
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                //不选择就是当前登录用户可见范围
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID
                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.DLR_ID", 300));
            }
            // Any value but "TRUE" keeps only companies of enabled dealers; the company's own
            // enablement only affects NET_STATE.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 获取车系清单
        /// </summary>
        private DataTable GetBaseSeriesInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // DISTINCT runs in the inner query together with the two order-number columns, so the
            // outer SELECT can order by them and still return only the two codes. Car series rows
            // come out grouped by CAR_SERIES_ORDER_NO, which the show-type-3 column layout depends
            // on: all base series of one car series must be adjacent.
            qc.Sql(@"SELECT MM.CAR_SERIES_CODE, MM.BASE_SERIES_CODE
                          FROM (SELECT DISTINCT T.CAR_SERIES_CODE,
                                                T.BASE_SERIES_CODE,
                                                T.CAR_SERIES_ORDER_NO,
                                                T.BASE_SERIES_ORDER_NO
                                  FROM V_VE_BASE_CARTYPECONFIG_MV T
                                 WHERE 1 = 1 ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                qc.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
            }
            // Here the supply filter applies for any value other than "TRUE", while the delivery
            // queries apply it only for "FALSE"; with a blank flag the column list is filtered but
            // the delivery counts are not.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql("  AND T.IS_ENABLE = '1' ");
            }
            // Closes the inline view and sorts; the order of rows here becomes the left-to-right
            // order of report columns.
            qc.Sql(@" ) MM
                         ORDER BY MM.CAR_SERIES_ORDER_NO, MM.BASE_SERIES_ORDER_NO ");
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 车系
        /// </summary>
        private DataTable GetCarSeriesInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // Distinct car series codes in display order; each becomes one quantity column in show
            // types 2 and 3. The same three filters as GetBaseSeriesInfo are applied, so both
            // lists cover the same car series.
            qc.Sql(@"SELECT CAR_SERIES_CODE FROM (SELECT DISTINCT T.CAR_SERIES_CODE,T.CAR_SERIES_ORDER_NO
                        FROM V_VE_BASE_CARTYPECONFIG_MV T 
                        WHERE 1=1   ");
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                qc.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql("  AND T.IS_ENABLE = '1' ");
            }
            // Sorting by CAR_SERIES_ORDER_NO after the DISTINCT gives the left-to-right order of
            // series columns.
            qc.Sql(" ) MM ORDER BY CAR_SERIES_ORDER_NO ");
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 强调是网点类型的统计
        /// </summary>
        public DataTable QueryHandOverAchievementReport(IDictionary<string, string> dicData)
        {
            // SHOW_TYPE and NET_TYPE are read with the indexer, so both keys are required;
            // CONTAIN_PARENT_FLAG is required too unless SHOW_TYPE is "4", where the detail
            // queries read it instead.
            string strShowType = dicData["SHOW_TYPE"].ToString().Trim();
            string strNetType = dicData["NET_TYPE"].ToString().Trim();

            // dtValue starts with no columns; each show-type branch adds its own. dtNetData and
            // dtOrderValue stay null for show type "4", which never reads them.
            DataTable dtValue = new DataTable();
            DataTable dtNetData = null;
            DataTable dtOrderValue = null;
            // Every non-detail show type needs the outlet list and delivery rows, so they are
            // gathered once here before the layout branches.
            if (strShowType != "4") //非查询明细
            {
                // With CONTAIN_PARENT_FLAG "TRUE", each parent's own showroom is added as an
                // outlet and its deliveries are added to the order rows, using a delivery query
                // chosen to match the net type.
                if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                {
                    if (strNetType == "1")
                    {
                        // Net type "1": own showroom rows plus second-tier dealers. The
                        // own-showroom count uses QueryDeliveryByMain, which keeps only orders
                        // without a distinct second dealer, so nothing counted under a child is
                        // counted again under its parent.
                        DataTable dtMainInfoData = GetMainDLRInfo(dicData); //一网
                        DataTable dtMainOrder = QueryDeliveryByMain(dicData); //一网销量
                        dtNetData = GetSecondDLRInfo(dicData);
                        dtOrderValue = QueryDeliveryBySecond(dicData);
                        if (dtMainInfoData != null && dtMainInfoData.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtMainInfoData.Rows)
                            {
                                // ImportRow appends a copy of each own-showroom row; the
                                // second-tier list has the same column names, so every value lands
                                // in place. The lists are merged unsorted and ordered only after
                                // all branches finish.
                                dtNetData.ImportRow(dr);
                            }
                        }
                        if (dtMainOrder != null && dtMainOrder.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtMainOrder.Rows)
                            {
                                dtOrderValue.ImportRow(dr);
                            }
                        }
                    }
                    else
                        if (strNetType == "2")
                        {
                            // Net type "2": own showroom plus pact companies. QueryDeliveryByMain2
                            // leaves out orders linked to a company, so company deliveries are
                            // counted once, on the company rows.
                            DataTable dtMainInfoData = GetMainDLRInfo(dicData); //一网
                            DataTable dtMainOrder = QueryDeliveryByMain2(dicData); //一般交车至一网
                            dtNetData = GetCompanyInfo(dicData); //协议单位
                            dtOrderValue = QueryDeliveryByCompany(dicData);  //发运至协议单位数据
                            if (dtMainInfoData != null && dtMainInfoData.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtMainInfoData.Rows)
                                {
                                    dtNetData.ImportRow(dr);
                                }
                            }
                            if (dtMainOrder != null && dtMainOrder.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtMainOrder.Rows)
                                {
                                    dtOrderValue.ImportRow(dr);
                                }
                            }
                        }
                        else
                            //全部
                        {
                            // Any other net type means every outlet kind. QueryDeliveryByMain3
                            // drops both orders sent to a second-tier dealer and orders linked to
                            // a pact company, leaving each delivery to exactly one of the three
                            // merged result sets.
                            DataTable dtMainInfoData = GetMainDLRInfo(dicData); //一网
                            DataTable dtMainOrder = QueryDeliveryByMain3(dicData); //不包括二网销量
                            DataTable dtCompanyData = GetCompanyInfo(dicData); // ;协议单位
                            DataTable dtCompanyOrder = QueryDeliveryByCompany(dicData);  //发运至协议单位数据
                            dtNetData = GetSecondDLRInfo(dicData);
                            dtOrderValue = QueryDeliveryBySecond(dicData);
                            if (dtMainInfoData != null && dtMainInfoData.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtMainInfoData.Rows)
                                {
                                    dtNetData.ImportRow(dr);
                                }
                            }
                            if (dtMainOrder != null && dtMainOrder.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtMainOrder.Rows)
                                {
                                    dtOrderValue.ImportRow(dr);
                                }
                            }
                            // Pact company rows and their delivery rows are appended to the same
                            // two tables, so one loop below handles all three outlet kinds.
                            if (dtCompanyData != null && dtCompanyData.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtCompanyData.Rows)
                                {
                                    dtNetData.ImportRow(dr);
                                }
                            }
                            if (dtCompanyOrder != null && dtCompanyOrder.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtCompanyOrder.Rows)
                                {
                                    dtOrderValue.ImportRow(dr);
                                }
                            }
                        }
                }
                else
                {
                    // Without the parent flag, only second-tier dealers, only pact companies, or
                    // both are listed, and deliveries from parents' own showrooms are left out of
                    // every sum.
                    if (strNetType == "1")
                    {
                        dtNetData = GetSecondDLRInfo(dicData);//授权二网
                        dtOrderValue = QueryDeliveryBySecond(dicData);
                    }
                    else
                        if (strNetType == "2")
                        {
                            dtNetData = GetCompanyInfo(dicData); //协议单位
                            dtOrderValue = QueryDeliveryByCompany(dicData);  //发运至协议单位数据
                        }
                        else  //全部
                        {
                            dtNetData = GetSecondDLRInfo(dicData);//授权二网
                            dtOrderValue = QueryDeliveryBySecond(dicData);
                            DataTable dtCompanyData = GetCompanyInfo(dicData); //协议单位
                            DataTable dtCompanyOrder = QueryDeliveryByCompany(dicData);  //发运至协议单位数据
                            // Company rows are appended to the second-tier list; their DLR_ID
                            // holds the pact company ID, which GetSumbyDLR matches against the
                            // company delivery rows.
                            if (dtCompanyData != null && dtCompanyData.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtCompanyData.Rows)
                                {
                                    dtNetData.ImportRow(dr);
                                }
                            }
                            if (dtCompanyOrder != null && dtCompanyOrder.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtCompanyOrder.Rows)
                                {
                                    dtOrderValue.ImportRow(dr);
                                }
                            }
                        }
                }
                // The merged list is ordered by zone, big area, province and dealer order numbers.
                // The subtotal logic only compares adjacent rows, so all rows of one parent and of
                // one big area must end up next to each other for their subtotals to come out
                // once.
                dtNetData = dtNetData.Sort(" ZONE_ORDER_NO,BIG_AREA_ORDER_NO,PROVINCE_ORDER_NO,DLR_ORDER_NO ");
            }
            // Show type "1" is one NUM column per row. Columns are added by name, and every cell,
            // including NUM, is stored as text because Columns.Add(name) creates string columns.
            if (strShowType == "1")//不含车系
            {
                dtValue.Columns.Add("AREA_NAME"); //地区
                dtValue.Columns.Add("BIG_AREA_NAME");//大区
                dtValue.Columns.Add("SMALL_AREA_NAME");//小区
                dtValue.Columns.Add("PROVINCE_NAME");//省份
                dtValue.Columns.Add("CITY_NAME");//城市
                dtValue.Columns.Add("PARENT_NAME"); //一网
                dtValue.Columns.Add("CHILD_NAME");// 二网
                dtValue.Columns.Add("NET_STATE");  //网点状态
                dtValue.Columns.Add("NET_TYPE");//网点类型
                dtValue.Columns.Add("NUM");//数量
                // Walks the sorted outlets once, comparing each row with the previous one.
                // Example: rows P1/c1, P1/c2, P2/c3 in one big area give c1, c2, a P1 subtotal
                // (parent changed at c3), c3, then at the last row a P2 subtotal and the big-area
                // subtotal. A list of one row gets no subtotals, because both checks need i > 0.
                for (int i = 0; i < dtNetData.Rows.Count; i++)
                {
                    //不是同一个一网时，先插入上一个一网的小计
                    if (i > 0 && dtNetData.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtNetData.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        // The parent subtotal takes its location and parent name from the previous
                        // row, since that row closes the group.
                        DataRow dr = dtValue.NewRow();
                        dr["AREA_NAME"] = dtNetData.Rows[i - 1]["AREA_NAME"];
                        dr["BIG_AREA_NAME"] = dtNetData.Rows[i - 1]["BIG_AREA_NAME"];
                        dr["SMALL_AREA_NAME"] = dtNetData.Rows[i - 1]["SMALL_AREA_NAME"];
                        dr["PROVINCE_NAME"] = dtNetData.Rows[i - 1]["PROVINCE_NAME"];
                        dr["CITY_NAME"] = dtNetData.Rows[i - 1]["CITY_NAME"];
                        dr["PARENT_NAME"] = dtNetData.Rows[i - 1]["PARENT_NAME"];
                        dr["CHILD_NAME"] = "小计";
                        dr["NET_STATE"] = "小计";
                        dr["NET_TYPE"] = "小计";
                        // The subtotal is found by matching the six location and parent names in
                        // the order rows, not by dealer ID, so it covers the parent's own
                        // showroom, its second-tier dealers and its pact companies alike.
                        int intSum = GetSumByParentDLR(dtOrderValue, dr["AREA_NAME"].ToString().Trim(), dr["BIG_AREA_NAME"].ToString().Trim(),
                            dr["SMALL_AREA_NAME"].ToString().Trim(), dr["PROVINCE_NAME"].ToString().Trim(), dr["CITY_NAME"].ToString().Trim(),
                            dr["PARENT_NAME"].ToString().Trim());
                        dr["NUM"] = intSum;
                        dtValue.Rows.Add(dr);
                    }
                    // Checked after the parent subtotal, so when a big area ends the parent
                    // subtotal comes first and the big-area subtotal follows.
                    if (i > 0 && dtNetData.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtNetData.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow dr = dtValue.NewRow();
                        dr["AREA_NAME"] = dtNetData.Rows[i - 1]["AREA_NAME"];
                        dr["BIG_AREA_NAME"] = dtNetData.Rows[i - 1]["BIG_AREA_NAME"];
                        dr["SMALL_AREA_NAME"] = "小计";
                        dr["PROVINCE_NAME"] = "小计";
                        dr["CITY_NAME"] = "小计";
                        dr["PARENT_NAME"] = "小计";
                        dr["CHILD_NAME"] = "小计";
                        dr["NET_STATE"] = "小计";
                        dr["NET_TYPE"] = "小计";
                        // The big-area sum matches only AREA_NAME and BIG_AREA_NAME in the order
                        // rows, so it includes every outlet kind merged into dtOrderValue for that
                        // area.
                        dr["NUM"] = GetSumByBigArea(dtOrderValue, dr["AREA_NAME"].ToString().Trim(), dr["BIG_AREA_NAME"].ToString().Trim());
                        dtValue.Rows.Add(dr);
                    }
                    // The outlet's own row copies its names and state straight from the outlet
                    // list.
                    DataRow drR = dtValue.NewRow();
                    drR["AREA_NAME"] = dtNetData.Rows[i]["AREA_NAME"];
                    drR["BIG_AREA_NAME"] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                    drR["SMALL_AREA_NAME"] = dtNetData.Rows[i]["SMALL_AREA_NAME"];
                    drR["PROVINCE_NAME"] = dtNetData.Rows[i]["PROVINCE_NAME"];
                    drR["CITY_NAME"] = dtNetData.Rows[i]["CITY_NAME"];
                    drR["PARENT_NAME"] = dtNetData.Rows[i]["PARENT_NAME"];
                    drR["CHILD_NAME"] = dtNetData.Rows[i]["CHILD_NAME"];
                    drR["NET_STATE"] = dtNetData.Rows[i]["NET_STATE"];
                    drR["NET_TYPE"] = dtNetData.Rows[i]["NET_TYPE"];
                    // NUM sums every order row with the same DLR_ID; an outlet with no deliveries
                    // shows 0.
                    drR["NUM"] = GetSumbyDLR(dtOrderValue, dtNetData.Rows[i]["DLR_ID"].ToString().Trim());
                    dtValue.Rows.Add(drR);
                    // After the last outlet, the still-open parent and big-area groups are closed.
                    // The i > 0 test means a single-row report gets no subtotals at all.
                    if (i == dtNetData.Rows.Count - 1 && i > 0)
                    {
                        DataRow dr = dtValue.NewRow();
                        dr["AREA_NAME"] = dtNetData.Rows[i]["AREA_NAME"];
                        dr["BIG_AREA_NAME"] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                        dr["SMALL_AREA_NAME"] = dtNetData.Rows[i]["SMALL_AREA_NAME"];
                        dr["PROVINCE_NAME"] = dtNetData.Rows[i]["PROVINCE_NAME"];
                        dr["CITY_NAME"] = dtNetData.Rows[i]["CITY_NAME"];
                        dr["PARENT_NAME"] = dtNetData.Rows[i]["PARENT_NAME"];
                        dr["CHILD_NAME"] = "小计";
                        dr["NET_STATE"] = "小计";
                        dr["NET_TYPE"] = "小计";
                        // Same six-name match as the mid-loop parent subtotal, taken from the last
                        // row.
                        int intSum = GetSumByParentDLR(dtOrderValue, dr["AREA_NAME"].ToString().Trim(), dr["BIG_AREA_NAME"].ToString().Trim(),
                            dr["SMALL_AREA_NAME"].ToString().Trim(), dr["PROVINCE_NAME"].ToString().Trim(), dr["CITY_NAME"].ToString().Trim(),
                            dr["PARENT_NAME"].ToString().Trim());
                        dr["NUM"] = intSum;
                        dtValue.Rows.Add(dr);
                        DataRow dr1 = dtValue.NewRow();
                        dr1["AREA_NAME"] = dtNetData.Rows[i]["AREA_NAME"];
                        dr1["BIG_AREA_NAME"] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                        dr1["SMALL_AREA_NAME"] = "小计";
                        dr1["PROVINCE_NAME"] = "小计";
                        dr1["CITY_NAME"] = "小计";
                        dr1["PARENT_NAME"] = "小计";
                        dr1["CHILD_NAME"] = "小计";
                        dr1["NET_STATE"] = "小计";
                        dr1["NET_TYPE"] = "小计";
                        // Same area-plus-big-area match as the mid-loop big-area subtotal.
                        dr1["NUM"] = GetSumByBigArea(dtOrderValue, dr1["AREA_NAME"].ToString().Trim(), dr1["BIG_AREA_NAME"].ToString().Trim());
                        dtValue.Rows.Add(dr1);
                    }
                }
                // With the parent flag, a '其他' row carries the COMP_TYPE 'P' deliveries and the
                // grand total includes them. Without it, the total is just the sum of the merged
                // order rows.
                if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                {
                    DataTable dtDeliverOrder = QueryDeliveryByPV(dicData);  //PV发运数据
                    DataRow drPV = dtValue.NewRow();
                    drPV["AREA_NAME"] = "其他";
                    drPV["BIG_AREA_NAME"] = "其他";
                    drPV["SMALL_AREA_NAME"] = "其他";
                    drPV["PROVINCE_NAME"] = "其他";
                    drPV["CITY_NAME"] = "其他";
                    drPV["PARENT_NAME"] = "其他";
                    drPV["CHILD_NAME"] = "其他";
                    drPV["NET_STATE"] = "其他";
                    drPV["NET_TYPE"] = "其他";
                    // QueryDeliveryByPV has no dealer scope, so this line counts every matching
                    // 'P' delivery.
                    drPV["NUM"] = GetSumByPV(dtDeliverOrder);
                    dtValue.Rows.Add(drPV);

                    DataRow drSum = dtValue.NewRow();
                    drSum["AREA_NAME"] = "总计";
                    drSum["BIG_AREA_NAME"] = "总计";
                    drSum["SMALL_AREA_NAME"] = "总计";
                    drSum["PROVINCE_NAME"] = "总计";
                    drSum["CITY_NAME"] = "总计";
                    drSum["PARENT_NAME"] = "总计";
                    drSum["CHILD_NAME"] = "总计";
                    drSum["NET_STATE"] = "总计";
                    drSum["NET_TYPE"] = "总计";
                    // The total adds every merged order row, including ones whose outlet is
                    // missing from the list, plus the 'P' rows; it can therefore differ from
                    // adding up the visible outlet rows.
                    drSum["NUM"] = GetSumOrder(dtOrderValue) + GetSumByPV(dtDeliverOrder);
                    dtValue.Rows.Add(drSum);
                }
                else
                {
                    DataRow drSum = dtValue.NewRow();
                    drSum["AREA_NAME"] = "总计";
                    drSum["BIG_AREA_NAME"] = "总计";
                    drSum["SMALL_AREA_NAME"] = "总计";
                    drSum["PROVINCE_NAME"] = "总计";
                    drSum["CITY_NAME"] = "总计";
                    drSum["PARENT_NAME"] = "总计";
                    drSum["CHILD_NAME"] = "总计";
                    drSum["NET_STATE"] = "总计";
                    drSum["NET_TYPE"] = "总计";
                    // Total of all merged order rows only.
                    drSum["NUM"] = GetSumOrder(dtOrderValue);
                    dtValue.Rows.Add(drSum);
                }
            }
            else
                if (strShowType == "2")//按车系
                {
                    //查询车系清单
                    DataTable dtCarSeries = GetCarSeriesInfo(dicData);
                    // dtValue 的列数由9个固定+查出的车系数+总计
                    //在dtValue 中，先预置表头行
                    int intColumnSum = 9 + dtCarSeries.Rows.Count + 1;// 9个基础列+ 车系列数+  总计
                    // Columns are COLUMN1..COLUMNn where n = 9 labels + one per car series + 1
                    // total. Example: 3 car series give 13 columns, COLUMN10 to COLUMN12 for the
                    // series and COLUMN13 for the total; cells are addressed by index from here
                    // on.
                    int i;
                    for (i = 0; i < intColumnSum; i++)
                    {
                        dtValue.Columns.Add("COLUMN" + (i + 1));
                    }
                    //表头行
                    DataRow drColumn = dtValue.NewRow();
                    // The captions go into the first data row rather than the column names, so a
                    // consumer must treat row 0 as the header.
                    drColumn[0] = "地区";
                    drColumn[1] = "大区";
                    drColumn[2] = "小区";
                    drColumn[3] = "省份";
                    drColumn[4] = "城市";
                    drColumn[5] = "一级网点";
                    drColumn[6] = "二级网点";
                    drColumn[7] = "网点状态";
                    drColumn[8] = "网点类型";
                    for (i = 0; i < dtCarSeries.Rows.Count; i++)
                    {
                        // Series codes fill indexes 9 onward in the same order as dtCarSeries, so
                        // column 9 + j always belongs to the j-th series in every later row.
                        drColumn[9 + i] = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    }
                    // The last index, intColumnSum - 1, is reserved for the row total in every
                    // row.
                    drColumn[intColumnSum - 1] = "总计";
                    dtValue.Rows.Add(drColumn);
                    // Same break-and-subtotal walk as show type 1, but each row also gets one cell
                    // per car series.
                    for (i = 0; i < dtNetData.Rows.Count; i++)
                    {
                        //不是同一个一网
                        if (i > 0 && dtNetData.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtNetData.Rows[i]["PARENT_NAME"].ToString().Trim())
                        {
                            DataRow dr = dtValue.NewRow();
                            dr[0] = dtNetData.Rows[i - 1]["AREA_NAME"];
                            dr[1] = dtNetData.Rows[i - 1]["BIG_AREA_NAME"];
                            dr[2] = dtNetData.Rows[i - 1]["SMALL_AREA_NAME"];
                            dr[3] = dtNetData.Rows[i - 1]["PROVINCE_NAME"];
                            dr[4] = dtNetData.Rows[i - 1]["CITY_NAME"];
                            dr[5] = dtNetData.Rows[i - 1]["PARENT_NAME"];
                            dr[6] = "小计";
                            dr[7] = "小计";
                            dr[8] = "小计";
                            for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                            {
                                // Each series cell of the parent subtotal matches the six names
                                // plus CAR_SERIES_CODE in the order rows.
                                dr[9 + j] = GetSumByParentDLRAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(),
                                    dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                                , dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                            }
                            int intSum = GetSumByParentDLR(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(),
                                 dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim());
                            // The parent total is computed separately from all of the parent's
                            // rows, so it also includes series not shown as columns.
                            dr[intColumnSum - 1] = intSum;
                            dtValue.Rows.Add(dr);
                        }
                        if (i > 0 && dtNetData.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtNetData.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                        {
                            DataRow dr = dtValue.NewRow();
                            dr[0] = dtNetData.Rows[i - 1]["AREA_NAME"];
                            dr[1] = dtNetData.Rows[i - 1]["BIG_AREA_NAME"];
                            dr[2] = "小计";
                            dr[3] = "小计";
                            dr[4] = "小计";
                            dr[5] = "小计";
                            dr[6] = "小计";
                            dr[7] = "小计";
                            dr[8] = "小计";
                            for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                            {
                                // Big-area series cells match area, big area and car series only.
                                dr[9 + j] = GetSumByBigAreaAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                            }
                            dr[intColumnSum - 1] = GetSumByBigArea(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                            dtValue.Rows.Add(dr);
                        }
                        DataRow drR = dtValue.NewRow();
                        drR[0] = dtNetData.Rows[i]["AREA_NAME"];
                        drR[1] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                        drR[2] = dtNetData.Rows[i]["SMALL_AREA_NAME"];
                        drR[3] = dtNetData.Rows[i]["PROVINCE_NAME"];
                        drR[4] = dtNetData.Rows[i]["CITY_NAME"];
                        drR[5] = dtNetData.Rows[i]["PARENT_NAME"];
                        drR[6] = dtNetData.Rows[i]["CHILD_NAME"];
                        drR[7] = dtNetData.Rows[i]["NET_STATE"];
                        drR[8] = dtNetData.Rows[i]["NET_TYPE"];
                        // Total first, then per-series cells; the total counts all of the outlet's
                        // order rows whatever the series.
                        drR[intColumnSum - 1] = GetSumbyDLR(dtOrderValue, dtNetData.Rows[i]["DLR_ID"].ToString().Trim());
                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            // Per-series cell for this outlet: order rows matching both DLR_ID and
                            // CAR_SERIES_CODE.
                            drR[9 + j] = GetSumBySeries(dtOrderValue, dtNetData.Rows[i]["DLR_ID"].ToString().Trim(),
                                dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }
                        dtValue.Rows.Add(drR);
                        //是最后一行
                        if (i == dtNetData.Rows.Count - 1 && i > 0)
                        {
                            // The last row closes the open parent and big-area groups, as in show
                            // type 1.
                            DataRow dr = dtValue.NewRow();
                            dr[0] = dtNetData.Rows[i]["AREA_NAME"];
                            dr[1] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                            dr[2] = dtNetData.Rows[i]["SMALL_AREA_NAME"];
                            dr[3] = dtNetData.Rows[i]["PROVINCE_NAME"];
                            dr[4] = dtNetData.Rows[i]["CITY_NAME"];
                            dr[5] = dtNetData.Rows[i]["PARENT_NAME"];
                            dr[6] = "小计";
                            dr[7] = "小计";
                            dr[8] = "小计";
                            for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                            {
                                dr[9 + j] = GetSumByParentDLRAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                 dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                                , dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                            }
                            int intSum = GetSumByParentDLR(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(),
                                 dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim());
                            dr[intColumnSum - 1] = intSum;
                            dtValue.Rows.Add(dr);
                            DataRow dr1 = dtValue.NewRow();
                            dr1[0] = dtNetData.Rows[i]["AREA_NAME"];
                            dr1[1] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                            dr1[2] = "小计";
                            dr1[3] = "小计";
                            dr1[4] = "小计";
                            dr1[5] = "小计";
                            dr1[6] = "小计";
                            dr1[7] = "小计";
                            dr1[8] = "小计";
                            for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                            {
                                dr1[9 + j] = GetSumByBigAreaAndSeries(dtOrderValue, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(),
                                    dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                            }
                            dr1[intColumnSum - 1] = GetSumByBigArea(dtOrderValue, dr1[0].ToString().Trim(), dr1[1].ToString().Trim());
                            dtValue.Rows.Add(dr1);
                        }
                    }
                    // The '其他' row gets per-series values from the 'P' deliveries; the grand total
                    // row adds 'P' and merged order rows series by series.
                    if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                    {
                        DataTable dtDeliverOrder = QueryDeliveryByPV(dicData);  //PV发运数据
                        DataRow drPV = dtValue.NewRow();
                        drPV[0] = "其他";
                        drPV[1] = "其他";
                        drPV[2] = "其他";
                        drPV[3] = "其他";
                        drPV[4] = "其他";
                        drPV[5] = "其他";
                        drPV[6] = "其他";
                        drPV[7] = "其他";
                        drPV[8] = "其他";
                        drPV[intColumnSum - 1] = GetSumByPV(dtDeliverOrder);
                        // The grand total is computed before the '其他' row is added; it uses both
                        // delivery tables, not the report rows.
                        int intTotal = GetSumOrder(dtOrderValue) + GetSumByPV(dtDeliverOrder);
                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            string strCarSeriesCode = dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            drPV[9 + j] = GetSumByPVAndSeries(dtDeliverOrder, strCarSeriesCode);
                        }
                        dtValue.Rows.Add(drPV);

                        DataRow drSum = dtValue.NewRow();
                        drSum[0] = "总计";
                        drSum[1] = "总计";
                        drSum[2] = "总计";
                        drSum[3] = "总计";
                        drSum[4] = "总计";
                        drSum[5] = "总计";
                        drSum[6] = "总计";
                        drSum[7] = "总计";
                        drSum[8] = "总计";
                        drSum[intColumnSum - 1] = intTotal;
                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            string strCarSeriesCode = dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            // Each series total is 'P' deliveries plus merged order rows of that
                            // series.
                            drSum[9 + j] = GetSumByPVAndSeries(dtDeliverOrder, strCarSeriesCode) + GetSumOrderBySeries(dtOrderValue, strCarSeriesCode);
                        }
                        dtValue.Rows.Add(drSum);
                    }
                    else
                    {
                        DataRow drSum = dtValue.NewRow();
                        drSum[0] = "总计";
                        drSum[1] = "总计";
                        drSum[2] = "总计";
                        drSum[3] = "总计";
                        drSum[4] = "总计";
                        drSum[5] = "总计";
                        drSum[6] = "总计";
                        drSum[7] = "总计";
                        drSum[8] = "总计";
                        drSum[intColumnSum - 1] = GetSumOrder(dtOrderValue);
                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            string strCarSeriesCode = dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            // Without the parent flag, series totals come only from the merged
                            // order rows.
                            drSum[9 + j] = GetSumOrderBySeries(dtOrderValue, strCarSeriesCode);
                        }
                        dtValue.Rows.Add(drSum);
                    }
                }
                else
                    if (strShowType == "3")//车系 基准车系
                    {
                        //查询车系清单
                        DataTable dtCarSeries = GetCarSeriesInfo(dicData);
                        // Show type "3" nests base series under car series: each base series gets
                        // a column, and each car series gets an extra '小计' column after its last
                        // base series.
                        DataTable dtBaseSeries = GetBaseSeriesInfo(dicData);
                        // dtValue 的列数由9个固定+查出的车系数+查出的基准车系数+总计
                        //在dtValue 中，先预置表头行
                        int intColumnSum = 9 + dtCarSeries.Rows.Count + dtBaseSeries.Rows.Count + 1;// 9个基础列+ 车系列数 + 基准车系列数 +  总计
                        // The column count is 9 + car series + base series + 1, so it fits only
                        // when dtBaseSeries holds exactly as many car-series runs as dtCarSeries
                        // has rows; both queries apply the same three filters.
                        int i;
                        for (i = 0; i < intColumnSum; i++)
                        {
                            dtValue.Columns.Add("COLUMN" + (i + 1));
                        }
                        //表头行
                        DataRow drColumn = dtValue.NewRow();
                        // Two header rows: drColumn repeats the car series code over each of its
                        // columns, and drColumn2 holds the base series codes and '小计', so a
                        // consumer can merge the upper cells.
                        DataRow drColumn2 = dtValue.NewRow();
                        drColumn[0] = "地区";
                        drColumn[1] = "大区";
                        drColumn[2] = "小区";
                        drColumn[3] = "省份";
                        drColumn[4] = "城市";
                        drColumn[5] = "一级网点";
                        drColumn[6] = "二级网点";
                        drColumn[7] = "网点状态";
                        drColumn[8] = "网点类型";

                        drColumn2[0] = "地区";
                        drColumn2[1] = "大区";
                        drColumn2[2] = "小区";
                        drColumn2[3] = "省份";
                        drColumn2[4] = "城市";
                        drColumn2[5] = "一级网点";
                        drColumn2[6] = "二级网点";
                        drColumn2[7] = "网点状态";
                        drColumn2[8] = "网点类型";
                        // k is the extra offset for '小计' columns already placed. Example with
                        // (S1,B1),(S1,B2),(S2,B3): column 9 is B1, column 10 is B2, S1 ends so
                        // column 11 is its '小计' and k becomes 10, column 12 is B3, column 13 is
                        // the S2 '小计', and column 14 is the total, 15 columns in all.
                        int k = 9;
                        for (i = 0; i < dtBaseSeries.Rows.Count; i++)
                        {
                            string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                            string strCarSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                            drColumn2[k + i] = strBaseSeriesCode;
                            drColumn[k + i] = strCarSeriesCode;
                            // The last base series always closes its car series, so its '小计'
                            // column is written without comparing to a next row.
                            if (i == dtBaseSeries.Rows.Count - 1)
                            {
                                drColumn2[k + i + 1] = "小计";
                                drColumn[k + i + 1] = strCarSeriesCode;
                            }
                            else
                            {
                                //车系变化时，插入该车系的小计列
                                if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    // A '小计' column follows the current base series, and k grows
                                    // so later base series shift one place right.
                                    drColumn2[k + i + 1] = "小计";
                                    drColumn[k + i + 1] = strCarSeriesCode;
                                    k++;
                                }
                            }
                        }
                        drColumn[intColumnSum - 1] = "总计";
                        drColumn2[intColumnSum - 1] = "总计";
                        // Both header rows go in before any data, so data rows start at index 2 in
                        // this layout.
                        dtValue.Rows.Add(drColumn);
                        dtValue.Rows.Add(drColumn2);
                        for (i = 0; i < dtNetData.Rows.Count; i++)
                        {
                            // The outlet ID is read once per row because the per-series and
                            // per-base-series cells all need it.
                            string strDLRID = dtNetData.Rows[i]["DLR_ID"].ToString().Trim();
                            //不是同一个一网
                            if (i > 0 && dtNetData.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtNetData.Rows[i]["PARENT_NAME"].ToString().Trim())
                            {
                                DataRow dr = dtValue.NewRow();
                                dr[0] = dtNetData.Rows[i - 1]["AREA_NAME"];
                                dr[1] = dtNetData.Rows[i - 1]["BIG_AREA_NAME"];
                                dr[2] = dtNetData.Rows[i - 1]["SMALL_AREA_NAME"];
                                dr[3] = dtNetData.Rows[i - 1]["PROVINCE_NAME"];
                                dr[4] = dtNetData.Rows[i - 1]["CITY_NAME"];
                                dr[5] = dtNetData.Rows[i - 1]["PARENT_NAME"];
                                dr[6] = "小计";
                                dr[7] = "小计";
                                dr[8] = "小计";
                                // Each row rebuilds the column positions from 9, repeating the
                                // same k steps as the header so values line up with their
                                // captions.
                                k = 9;
                                for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                                {
                                    string strBaseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                                    string strCarSeriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                                    // Parent-level base series cell: the six names plus car series
                                    // and base series must all match.
                                    dr[k + j] = GetSumByParentDLRAndBaseSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(),
                                    dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                                    , strCarSeriesCode, strBaseSeriesCode);//汇总该一网+基准车系
                                    if (j == dtBaseSeries.Rows.Count - 1)
                                    {
                                        // The car series '小计' for the parent goes in the column
                                        // after its last base series.
                                        dr[k + j + 1] = GetSumByParentDLRAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                               , strCarSeriesCode);
                                    }
                                    else
                                    {
                                        if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                        {
                                            dr[k + j + 1] = GetSumByParentDLRAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                                   , strCarSeriesCode);
                                            k++;
                                        }
                                    }
                                }
                                // The parent's overall total sits in the last column.
                                int intSum = GetSumByParentDLR(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(),
                                     dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim());
                                dr[intColumnSum - 1] = intSum;
                                dtValue.Rows.Add(dr);
                            }
                            if (i > 0 && dtNetData.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtNetData.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                            {
                                DataRow dr = dtValue.NewRow();
                                dr[0] = dtNetData.Rows[i - 1]["AREA_NAME"];
                                dr[1] = dtNetData.Rows[i - 1]["BIG_AREA_NAME"];
                                dr[2] = "小计";
                                dr[3] = "小计";
                                dr[4] = "小计";
                                dr[5] = "小计";
                                dr[6] = "小计";
                                dr[7] = "小计";
                                dr[8] = "小计";
                                // The big-area subtotal row walks the same column layout, matching
                                // only area and big area names.
                                k = 9;
                                for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                                {
                                    string strBaseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                                    string strCarSeriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                                    dr[k + j] = GetSumByBigAreaAndBaseSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                        strCarSeriesCode, strBaseSeriesCode);
                                    if (j == dtBaseSeries.Rows.Count - 1)
                                    {
                                        dr[k + j + 1] = GetSumByBigAreaAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), strCarSeriesCode);
                                    }
                                    else
                                    {
                                        if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                        {
                                            dr[k + j + 1] = GetSumByBigAreaAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), strCarSeriesCode);
                                            k++;
                                        }
                                    }
                                }
                                // Big-area total over all series.
                                dr[intColumnSum - 1] = GetSumByBigArea(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                                dtValue.Rows.Add(dr);
                            }
                            DataRow drR = dtValue.NewRow();
                            drR[0] = dtNetData.Rows[i]["AREA_NAME"];
                            drR[1] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                            drR[2] = dtNetData.Rows[i]["SMALL_AREA_NAME"];
                            drR[3] = dtNetData.Rows[i]["PROVINCE_NAME"];
                            drR[4] = dtNetData.Rows[i]["CITY_NAME"];
                            drR[5] = dtNetData.Rows[i]["PARENT_NAME"];
                            drR[6] = dtNetData.Rows[i]["CHILD_NAME"];
                            drR[7] = dtNetData.Rows[i]["NET_STATE"];
                            drR[8] = dtNetData.Rows[i]["NET_TYPE"];
                            drR[intColumnSum - 1] = GetSumbyDLR(dtOrderValue, strDLRID);
                            // The outlet row follows the same column layout, resetting k to 9.
                            k = 9;
                            for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                            {
                                string strBaseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                                string strCarSeriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                                // intSum holds the outlet's car series total; it is written only
                                // into the '小计' column where that car series ends.
                                int intSum = GetSumBySeries(dtOrderValue, strDLRID, strCarSeriesCode);//汇总该网点+车系
                                // Each base series cell matches the outlet's DLR_ID with both
                                // codes.
                                drR[k + j] = GetSumByBaseSeries(dtOrderValue, strDLRID, strCarSeriesCode, strBaseSeriesCode);//汇总该网点+车系+基准车系
                                if (j == dtBaseSeries.Rows.Count - 1)
                                {
                                    drR[k + j + 1] = intSum;
                                }
                                else
                                {
                                    if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                    {
                                        drR[k + j + 1] = intSum;
                                        k++;
                                    }
                                }
                            }
                            dtValue.Rows.Add(drR);

                            //是最后一行
                            if (i == dtNetData.Rows.Count - 1 && i > 0)
                            {
                                // The final parent subtotal after the last outlet, laid out like
                                // the mid-loop one.
                                DataRow dr = dtValue.NewRow();
                                dr[0] = dtNetData.Rows[i]["AREA_NAME"];
                                dr[1] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                                dr[2] = dtNetData.Rows[i]["SMALL_AREA_NAME"];
                                dr[3] = dtNetData.Rows[i]["PROVINCE_NAME"];
                                dr[4] = dtNetData.Rows[i]["CITY_NAME"];
                                dr[5] = dtNetData.Rows[i]["PARENT_NAME"];
                                dr[6] = "小计";
                                dr[7] = "小计";
                                dr[8] = "小计";
                                k = 9;
                                for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                                {
                                    string strBaseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                                    string strCarSeriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                                    dr[k + j] = GetSumByParentDLRAndBaseSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                                    , strCarSeriesCode, strBaseSeriesCode);//汇总该一网+基准车系
                                    if (j == dtBaseSeries.Rows.Count - 1)
                                    {
                                        dr[k + j + 1] = GetSumByParentDLRAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                               , strCarSeriesCode);
                                    }
                                    else
                                    {
                                        if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                        {
                                            dr[k + j + 1] = GetSumByParentDLRAndSeries(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim()
                                   , strCarSeriesCode);
                                            k++;
                                        }
                                    }
                                }
                                int intSum = GetSumByParentDLR(dtOrderValue, dr[0].ToString().Trim(), dr[1].ToString().Trim(), dr[2].ToString().Trim(),
                                     dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim());
                                dr[intColumnSum - 1] = intSum;
                                dtValue.Rows.Add(dr);


                                // The final big-area subtotal closes the last big area.
                                DataRow dr1 = dtValue.NewRow();
                                dr1[0] = dtNetData.Rows[i]["AREA_NAME"];
                                dr1[1] = dtNetData.Rows[i]["BIG_AREA_NAME"];
                                dr1[2] = "小计";
                                dr1[3] = "小计";
                                dr1[4] = "小计";
                                dr1[5] = "小计";
                                dr1[6] = "小计";
                                dr1[7] = "小计";
                                dr1[8] = "小计";
                                k = 9;
                                for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                                {
                                    string strBaseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                                    string strCarSeriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                                    dr1[k + j] = GetSumByBigAreaAndBaseSeries(dtOrderValue, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(), strCarSeriesCode, strBaseSeriesCode);
                                    if (j == dtBaseSeries.Rows.Count - 1)
                                    {
                                        dr1[k + j + 1] = GetSumByBigAreaAndSeries(dtOrderValue, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(), strCarSeriesCode);
                                    }
                                    else
                                    {
                                        if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                        {
                                            dr1[k + j + 1] = GetSumByBigAreaAndSeries(dtOrderValue, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(), strCarSeriesCode);
                                            k++;
                                        }
                                    }
                                }
                                dr1[intColumnSum - 1] = GetSumByBigArea(dtOrderValue, dr1[0].ToString().Trim(), dr1[1].ToString().Trim());
                                dtValue.Rows.Add(dr1);
                            }
                        }
                        // '其他' and '总计' rows follow the same nested layout when the parent flag is
                        // "TRUE".
                        if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                        {
                            DataTable dtDeliverOrder = QueryDeliveryByPV(dicData);  //PV发运数据
                            DataRow drPV = dtValue.NewRow();
                            drPV[0] = "其他";
                            drPV[1] = "其他";
                            drPV[2] = "其他";
                            drPV[3] = "其他";
                            drPV[4] = "其他";
                            drPV[5] = "其他";
                            drPV[6] = "其他";
                            drPV[7] = "其他";
                            drPV[8] = "其他";
                            drPV[intColumnSum - 1] = GetSumByPV(dtDeliverOrder);
                            int intTotal = GetSumOrder(dtOrderValue) + GetSumByPV(dtDeliverOrder);

                            // The loop variable i is reused here; the outlet walk has ended, so
                            // only k and the base series index decide positions.
                            k = 9;
                            for (i = 0; i < dtBaseSeries.Rows.Count; i++)
                            { //基础行+基础车系数
                                string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                                string strCarSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                                // The car series total for the 'P' deliveries, written into the
                                // '小计' column when that series ends.
                                int intSum = GetSumByPVAndSeries(dtDeliverOrder, strCarSeriesCode); //汇总 PV发运 该车系
                                drPV[k + i] = GetSumByPVAndBaseSeries(dtDeliverOrder, strCarSeriesCode, strBaseSeriesCode); //汇总 PV发运 该车系 该基准车系
                                if (i == dtBaseSeries.Rows.Count - 1)
                                {
                                    drPV[k + i + 1] = intSum;
                                }
                                else
                                {
                                    //车系变化时，列数+1
                                    if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                    {
                                        drPV[k + i + 1] = intSum;
                                        k++;
                                    }
                                }
                            }
                            dtValue.Rows.Add(drPV);

                            DataRow drSum = dtValue.NewRow();
                            drSum[0] = "总计";
                            drSum[1] = "总计";
                            drSum[2] = "总计";
                            drSum[3] = "总计";
                            drSum[4] = "总计";
                            drSum[5] = "总计";
                            drSum[6] = "总计";
                            drSum[7] = "总计";
                            drSum[8] = "总计";
                            drSum[intColumnSum - 1] = intTotal;
                            k = 9;
                            for (i = 0; i < dtBaseSeries.Rows.Count; i++)
                            {
                                string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                                string strCarSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                                // Grand total per base series: 'P' deliveries plus merged order
                                // rows for that pair of codes.
                                drSum[k + i] = GetSumByPVAndBaseSeries(dtDeliverOrder, strCarSeriesCode, strBaseSeriesCode) + GetSumOrderByBaseSeries(dtOrderValue, strCarSeriesCode, strBaseSeriesCode);
                                if (i == dtBaseSeries.Rows.Count - 1)
                                {
                                    // Grand total per car series, placed in its '小计' column.
                                    drSum[k + i + 1] = GetSumByPVAndSeries(dtDeliverOrder, strCarSeriesCode) + GetSumOrderBySeries(dtOrderValue, strCarSeriesCode);
                                }
                                else
                                {
                                    if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                    {
                                        drSum[k + i + 1] = GetSumByPVAndSeries(dtDeliverOrder, strCarSeriesCode) + GetSumOrderBySeries(dtOrderValue, strCarSeriesCode);
                                        k++;
                                    }
                                }
                            }
                            dtValue.Rows.Add(drSum);
                        }
                        else
                        {
                            DataRow drSum = dtValue.NewRow();
                            drSum[0] = "总计";
                            drSum[1] = "总计";
                            drSum[2] = "总计";
                            drSum[3] = "总计";
                            drSum[4] = "总计";
                            drSum[5] = "总计";
                            drSum[6] = "总计";
                            drSum[7] = "总计";
                            drSum[8] = "总计";
                            drSum[intColumnSum - 1] = GetSumOrder(dtOrderValue);
                            k = 9;
                            // Without the parent flag, grand totals come from the merged order
                            // rows only, in the same column layout.
                            for (i = 0; i < dtBaseSeries.Rows.Count; i++)
                            {
                                string strBaseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                                string strCarSeriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                                drSum[k + i] = GetSumOrderByBaseSeries(dtOrderValue, strCarSeriesCode, strBaseSeriesCode);
                                if (i == dtBaseSeries.Rows.Count - 1)
                                {
                                    drSum[k + i + 1] = GetSumOrderBySeries(dtOrderValue, strCarSeriesCode);
                                }
                                else
                                {
                                    if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                    {
                                        drSum[k + i + 1] = GetSumOrderBySeries(dtOrderValue, strCarSeriesCode);
                                        k++;
                                    }
                                }
                            }
                            dtValue.Rows.Add(drSum);
                        }
                    }
                    else//明细
                    {
                        //在下列选择网点类型时，分别的查询结果
                        if (strNetType == "1")
                        {
                            // Show type "4" returns row-level detail instead of the aggregated
                            // layout: net type "1" gives second-tier dealers, "2" gives pact
                            // companies, and anything else gives all outlets. The returned table
                            // has the detail query's own named columns, unlike the layout
                            // branches.
                            dtValue = QueryDeliveryDetailByChild(dicData);
                        }
                        else if (strNetType == "2")
                        {
                            dtValue = QueryDeliveryDetailByCompany(dicData);
                        }
                        else
                        {
                            dtValue = QueryDeliveryDetailByNet(dicData);
                        }
                    }
            // For show types 1 to 3, dtValue holds the built layout; for 4 it is the detail table.
            // An unknown show type other than these returns the empty table created at the start.
            return dtValue;
        }

        /// <summary>
        /// Adds NUM over the order rows of one parent dealer and location. Matching is by six names
        /// rather than by ID, so every outlet kind under that parent is included. Returns 0 for a
        /// null or empty table or when nothing matches.
        /// </summary>
        private int GetSumByParentDLR(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName,
            string strProviceName, string strCityName, string strDLRName)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // The filter is built as a DataTable.Select expression with each name between
                // single quotes; the values are compared as text.
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName +
                    "' AND SMALL_AREA_NAME ='" + strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName +
                    "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        // Convert.ToInt32 turns each NUM into an int; an empty result adds
                        // nothing.
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Like GetSumByParentDLR with an added CAR_SERIES_CODE match; used for the parent subtotal
        /// series cells and the car series '小计' columns.
        /// </summary>
        private int GetSumByParentDLRAndSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName,
        string strProviceName, string strCityName, string strDLRName, string strSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName +
                    "' AND SMALL_AREA_NAME ='" + strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName +
                    "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName +
                    "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Like GetSumByParentDLRAndSeries with an added BASE_SERIES_CODE match; feeds the parent
        /// subtotal base series cells in show type 3.
        /// </summary>
        private int GetSumByParentDLRAndBaseSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName,
        string strProviceName, string strCityName, string strDLRName, string strSeriesCode, string strBaseSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName +
                   "' AND SMALL_AREA_NAME ='" + strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName +
                   "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName +
                   "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Sums NUM over all order rows whose DLR_ID equals the given ID, across every series.
        /// Company rows use the pact company ID in DLR_ID, so this works for them too. Returns 0
        /// for a null, empty or unmatched table.
        /// </summary>
        private int GetSumbyDLR(DataTable dt, string strDLRID)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // The ID is compared as quoted text, matching how the DataTable holds the column.
                DataRow[] drs = dt.Select(" DLR_ID ='" + strDLRID + "'");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Sums one outlet's rows for one car series; used for series cells and for the intSum
        /// written into '小计' columns.
        /// </summary>
        private int GetSumBySeries(DataTable dt, string strDLRID, string strSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Sums one outlet's rows for one car series and base series pair; a missing pair returns
        /// 0.
        /// </summary>
        private int GetSumByBaseSeries(DataTable dt, string strDLRID, string strSeriesCode, string strBaseSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode +
                    "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Sums all order rows in one area and big area by name, whatever the dealer or outlet
        /// kind.
        /// </summary>
        private int GetSumByBigArea(DataTable dt, string strAreaName, string strBigAreaName)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Big-area sum narrowed to one car series.
        /// </summary>
        private int GetSumByBigAreaAndSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '"
                    + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Big-area sum narrowed to a car series and base series pair.
        /// </summary>
        private int GetSumByBigAreaAndBaseSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSeriesCode, string strBaseSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Adds NUM across every row of the 'P' delivery table; the query already limits those
        /// rows, so no filter is needed. Returns 0 for a null or empty table.
        /// </summary>
        private int GetSumByPV(DataTable dt)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    intResult += Convert.ToInt32(dr["NUM"]);
                }
            }
            return intResult;
        }

        /// <summary>
        /// The 'P' total for one car series.
        /// </summary>
        private int GetSumByPVAndSeries(DataTable dt, string strSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// The 'P' total for one car series and base series pair.
        /// </summary>
        private int GetSumByPVAndBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" +
                    strBaseSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Adds every merged order row; this is the grand total before the 'P' rows are added.
        /// </summary>
        private int GetSumOrder(DataTable dt)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    intResult += Convert.ToInt32(dr["NUM"]);
                }
            }
            return intResult;
        }

        /// <summary>
        /// Merged order rows for one car series, used in the '总计' row.
        /// </summary>
        private int GetSumOrderBySeries(DataTable dt, string strSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// Merged order rows for one car series and base series pair, used in the show-type-3 '总计'
        /// row.
        /// </summary>
        private int GetSumOrderByBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            int intResult = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        intResult += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// 将值转义为可放入SQL字符串常量中的文本
        /// </summary>
        private static string SqlLiteral(string value)
        {
            // Trims the value and doubles each single quote, so the text can sit between quotes in
            // SQL as one literal; for example ab'c becomes ab''c. A null value throws on Trim, but
            // every caller reads the value after already trimming it in its key check.
            return value.Trim().Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的值列表转为可放入SQL IN子句中的常量列表
        /// </summary>
        private static string SqlInList(string value)
        {
            // Splits on commas and builds an IN-list item by item. Example: 12, abc ,'x''y'
            // becomes 12,'abc','x''y'. The number stays bare, abc is quoted, and the
            // already-quoted item is unwrapped and re-quoted, so it ends up quoted once.
            string[] items = value.Trim().Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                decimal number;
                // Only an optional leading sign and a decimal point are allowed, read with the
                // invariant culture, so -3.5 stays bare while 1e5 or a value with spaces inside is
                // quoted as text.
                if (decimal.TryParse(item, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                {
                    items[i] = item;
                    continue;
                }
                // An item already wrapped in single quotes is unwrapped and its doubled quotes
                // undone, so re-escaping below does not quote it twice. An item of one quote mark
                // alone is too short for this and is escaped as text.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Every non-numeric item, including an empty one from two commas in a row, becomes
                // a quoted literal with its quotes doubled; an empty item yields ''.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // Joined with commas only, ready to drop between the IN parentheses the callers
            // supply.
            return string.Join(",", items);
        }
        #endregion

        #region 明细数据
        /// <summary>
        /// 授权型网点全部交车明细
        /// </summary>
        private DataTable QueryDeliveryDetailByChild(IDictionary<string, string> dicData)
        {
            // Returns detail rows for deliveries credited to second-tier dealers and, with the
            // parent flag, the parent's own showroom and 'P' deliveries as well. The pieces are
            // joined with UNION ALL inside an outer SELECT so the whole set can be ordered once.
            SqlQueryParser qc = new SqlQueryParser();
            // The opening bracket is closed by the ORDER BY at the end, so every branch appended
            // in between becomes part of the inline view AA.
            qc.Sql("SELECT * FROM ( ");
            // Second-tier branch: the order's SEC_DLR_ID names dealer W, whose parent A is a
            // different dealer. The (+) joins are Oracle outer joins, so a missing customer,
            // gender, employee, class or delivery dealer leaves those columns null rather than
            // dropping the delivery.
            qc.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                        A.BIG_AREA_NAME, /*大区*/
                                        A.SMALL_AREA_NAME, /*小区*/
                                        A.PROVINCE_NAME, /*省份*/
                                        A.CITY_NAME, /*城市*/
                                        A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                        W.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                        '授权型' AS NET_TYPE, /*网点类型*/
                                        DECODE(W.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                        NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                        NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                        NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                        NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO,
                                        DECODE(G.CUST_CLASS_CODE,'1',G.CUST_NAME,'') AS COMPANY_NAME,   /*采购单位*/
                                        F_DB_GETLOOKVALUE('DB0009',E.BUY_USER_ID,'') AS BUY_USER_NAME,  /*使用性质*/
                                        D.CAR_SERIES_CNCODE, /*车系*/
                                        D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                        D.SMALL_CAR_TYPE_CODE,  /*车型小类*/
                                        D.CAR_CONFIG_CODE,   /*18位码*/
                                        COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                        INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                        M.VIN, /*VIN码*/
                                        DECODE(G.CUST_CLASS_CODE,'0',G.CUST_NAME,'') AS CUST_NAME,   /*客户名称*/
                                        G.PHONE TELEPHONE, /*电话*/
                                        G.PHONE, /*常用电话*/
                                        M.DELIVERY_DATE, /*交车日期*/
                                        DECODE(M.FEAT_TYPE,'2','是','否') AS AGENT_STATE, /*代交车状态*/
                                        DECODE(M.FEAT_TYPE,'2',L.DLR_SHORT_NAME,'') AS AGENT_DLR, /*代交专营店*/
                                        DECODE(M.FEAT_TYPE,'4','销退',DECODE(M.DEL_TYPE,'33','预交车','交车')) AS DEL_TYPE /*交车状态*/
                                   FROM V_VE_BU_DELIVER_FEAT_REPORT   M,
                                        V_VE_BASE_CARTYPECONFIG_MV    D,
                                        T_MDM_CAR_COLOR           COLOR,
                                        T_MDM_CAR_INCOLOR       INCOLOR,
                                        T_VE_BU_SALE_ORDER            E,
                                        T_VE_BU_SALE_ORDER_D          F,
                                        T_MDM_ORG_DLR                 W,
                                        V_CYVATRA_DLR_ORG_VE              A,
                                        T_MDM_DLR_CUST_INFO           G,
                                        T_MDM_GENDER                  H,
                                        T_MDM_ORG_EMPLOYEE            I,
                                        T_MDM_CUST_CLASS              J,
                                        T_MDM_ORG_DLR                 L
                                    WHERE M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                    AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                    AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                    AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                    AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                    AND E.SEC_DLR_ID = W.DLR_ID
                                    AND W.PARENT_DLR_ID = A.DLR_ID
                                    AND W.DLR_ID <> A.DLR_ID
                                    AND A.COMP_TYPE = 'D'
                                    AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                    AND G.GENDER_CODE = H.GENDER_CODE(+)
                                    AND E.CA_EMP_ID = I.EMP_ID(+)
                                    AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                    AND F.DELIVERY_DLR_ID = L.DLR_ID(+)  ");
            // QUERY_TYPE "1" narrows FEAT_TYPE for this branch; each branch below repeats the
            // filter for itself.
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Scope here applies to A.PARENT_DLR_ID, not A.DLR_ID as in the matching aggregate
                // query; for a parent dealer that is its own parent these are equal.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.PARENT_DLR_ID", 600));
            }
            else
            {
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.PARENT_DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            // In the detail queries the supply filter applies for any SUPPLY_FLAG other than
            // "TRUE", including a blank one; a missing key adds nothing.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            // Any DISABLE_DLR_FLAG other than "TRUE" keeps only enabled parents.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql("  AND D.IS_ENABLE = '1' ");
            }

            // The flag is read with the indexer, so the key must exist; only "TRUE" adds the
            // own-showroom and 'P' branches.
            if (dicData["CONTAIN_PARENT_FLAG"] != null && dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
            {
                // UNION ALL keeps every row, and matches columns by position, so each branch must
                // list the same columns in the same order.
                qc.Sql(" UNION ALL ");
                // Own-showroom branch: deliveries by dealers that are their own parent, on sale
                // orders with no distinct second dealer. CHILD_NAME is an empty string so these
                // rows read as the parent's own showroom.
                qc.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                        A.BIG_AREA_NAME, /*大区*/
                                        A.SMALL_AREA_NAME, /*小区*/
                                        A.PROVINCE_NAME, /*省份*/
                                        A.CITY_NAME, /*城市*/
                                        A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                        '' AS CHILD_NAME, /*二网名称*/
                                        '本店展厅' AS NET_TYPE, /*网点类型*/
                                        DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                        NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                        NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                        NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                        NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO,
                                        DECODE(G.CUST_CLASS_CODE,'1',G.CUST_NAME,'') AS COMPANY_NAME,   /*采购单位*/
                                        F_DB_GETLOOKVALUE('DB0009',E.BUY_USER_ID,'') AS BUY_USER_NAME,  /*使用性质*/
                                        D.CAR_SERIES_CNCODE, /*车系*/
                                        D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                        D.SMALL_CAR_TYPE_CODE,  /*车型小类*/
                                        D.CAR_CONFIG_CODE,   /*18位码*/
                                        COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                        INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                        M.VIN, /*VIN码*/
                                        DECODE(G.CUST_CLASS_CODE,'0',G.CUST_NAME,'') AS CUST_NAME,   /*客户名称*/
                                        G.PHONE TELEPHONE, /*电话*/
                                        G.PHONE, /*手机*/
                                        M.DELIVERY_DATE, /*交车日期*/
                                        DECODE(M.FEAT_TYPE,'2','是','否') AS AGENT_STATE, /*代交车状态*/
                                        DECODE(M.FEAT_TYPE,'2',L.DLR_SHORT_NAME,'') AS AGENT_DLR, /*代交专营店*/
                                        DECODE(M.FEAT_TYPE,'4','销退',DECODE(M.DEL_TYPE,'33','预交车','交车')) AS DEL_TYPE /*交车状态*/
                                   FROM V_VE_BU_DELIVER_FEAT_REPORT   M,
                                        V_CYVATRA_DLR_ORG_VE              A,
                                        V_VE_BASE_CARTYPECONFIG_MV    D,
                                        T_MDM_CAR_COLOR           COLOR,
                                        T_MDM_CAR_INCOLOR       INCOLOR,
                                        T_VE_BU_SALE_ORDER            E,
                                        T_VE_BU_SALE_ORDER_D          F,
                                        T_MDM_DLR_CUST_INFO           G,
                                        T_MDM_GENDER                  H,
                                        T_MDM_ORG_EMPLOYEE            I,
                                        T_MDM_CUST_CLASS              J,
                                        T_MDM_ORG_DLR                 L
                                    WHERE M.DLR_ID = A.DLR_ID
                                    AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                    AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                    AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                    AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                    AND M.DLR_ID = E.DLR_ID
                                    AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                    AND A.DLR_ID = A.PARENT_DLR_ID
                                    AND (E.SEC_DLR_ID IS NULL OR E.DLR_ID = E.SEC_DLR_ID)
                                    AND A.COMP_TYPE = 'D'
                                    AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                    AND G.GENDER_CODE = H.GENDER_CODE(+)
                                    AND E.CA_EMP_ID = I.EMP_ID(+)
                                    AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                    AND F.DELIVERY_DLR_ID = L.DLR_ID(+)  ");
                if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
                {
                    if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                    {
                        qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                    }
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
                }

                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    // The own-showroom branch scopes on the delivering dealer M.DLR_ID, which here
                    // is the parent itself.
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "M.DLR_ID", 600));
                }
                else
                {
                    IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                    dicSystemData["USER_ID"] = dicData["USER_ID"];
                    DCommonRule objRule = new DCommonRule();
                    string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                    qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "M.DLR_ID", 600));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
                }
                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }
                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                // Enable filter on the dealer itself, for any value other than "TRUE".
                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND A.IS_ENABLE = '1' ");
                }
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql("  AND D.IS_ENABLE = '1' ");
                }

                // The 'P' branch adds deliveries by dealers whose COMP_TYPE is 'P'.
                qc.Sql(" UNION ALL ");
                // Location names fall back to '其他' when null, and order numbers to '9999', so
                // these rows sort with the others and still show a label.
                qc.Sql(@" SELECT NVL(A.AREA_NAME, '其他') AREA_NAME, /*地区*/
                                    NVL(A.BIG_AREA_NAME, '其他') BIG_AREA_NAME, /*大区*/
                                    NVL(A.SMALL_AREA_NAME, '其他') SMALL_AREA_NAME, /*小区*/
                                    NVL(A.PROVINCE_NAME, '其他') PROVINCE_NAME, /*省份*/
                                    NVL(A.CITY_NAME, '其他') CITY_NAME, /*城市*/
                                    A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                    '' AS CHILD_NAME, /*二网名称*/
                                    '本店展厅' AS NET_TYPE, /*网点类型*/
                                    DECODE(A.IS_ENABLE, '1', '营业', '非营业') AS NET_STATE, /*网点状态*/
                                    NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                    NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                    NVL(A.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                    NVL(A.DLR_ORDER_NO, '9999') DLR_ORDER_NO,
                                    DECODE(G.CUST_CLASS_CODE, '1', G.CUST_NAME, '') AS COMPANY_NAME, /*采购单位*/
                                    F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*使用性质*/
                                    D.CAR_SERIES_CNCODE, /*车系*/
                                    D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                    D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                    D.CAR_CONFIG_CODE, /*18位码*/
                                    COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME, /*车身颜色*/
                                    INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME, /*内饰色*/
                                    M.VIN, /*VIN码*/
                                    DECODE(G.CUST_CLASS_CODE, '0', G.CUST_NAME, '') AS CUST_NAME, /*客户名称*/
                                    G.PHONE TELEPHONE, /*电话*/
                                    G.PHONE, /*手机*/
                                    M.DELIVERY_DATE, /*交车日期*/
                                    DECODE(M.FEAT_TYPE, '2', '是', '否') AS AGENT_STATE, /*代交车状态*/
                                    DECODE(M.FEAT_TYPE, '2', L.DLR_SHORT_NAME, '') AS AGENT_DLR, /*代交专营店*/
                                    DECODE(M.FEAT_TYPE,
                                            '4',
                                            '销退',
                                            DECODE(M.DEL_TYPE, '33', '预交车', '交车')) AS DEL_TYPE /*交车状态*/
                                FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                    V_CYVATRA_DLR_ORG_VE            A,
                                    V_VE_BASE_CARTYPECONFIG_MV  D,
                                    T_MDM_CAR_COLOR             COLOR,
                                    T_MDM_CAR_INCOLOR           INCOLOR,
                                    T_VE_BU_SALE_ORDER          E,
                                    T_VE_BU_SALE_ORDER_D        F,
                                    T_MDM_DLR_CUST_INFO         G,
                                    T_MDM_GENDER                H,
                                    T_MDM_ORG_EMPLOYEE          I,
                                    T_MDM_CUST_CLASS            J,
                                    T_MDM_ORG_DLR               L
                                WHERE M.DLR_ID = A.DLR_ID
                                AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                AND G.GENDER_CODE = H.GENDER_CODE(+)
                                AND E.CA_EMP_ID = I.EMP_ID(+)
                                AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                AND F.DELIVERY_DLR_ID = L.DLR_ID(+)
                                AND A.COMP_TYPE = 'P'  ");
                // This branch has no dealer scope and no DISABLE_DLR_FLAG filter; only the date,
                // car and feature filters apply, as in QueryDeliveryByPV.
                if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
                {
                    if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                    {
                        qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                    }
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
                }
                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }
                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql("  AND D.IS_ENABLE = '1' ");
                }
            }
            // Closes the inline view and orders the union by the four order-number columns as
            // strings; rows with no order number, set to '9999', sort after lower values.
            qc.Sql(@") AA ORDER BY AA.ZONE_ORDER_NO, 
                                               AA.BIG_AREA_ORDER_NO,
                                               AA.PROVINCE_ORDER_NO, 
                                               AA.DLR_ORDER_NO ");
            // Executes; each branch that added the brand condition uses the same @CAR_BRAND_CODE
            // name, so one dictionary value serves all of them.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 协议单位发运明细
        /// </summary>
        private DataTable QueryDeliveryDetailByCompany(IDictionary<string, string> dicData)
        {
            // Returns detail rows for deliveries linked to pact companies, plus, with the parent
            // flag, parent-rolled deliveries not linked to a company and 'P' deliveries.
            SqlQueryParser qc = new SqlQueryParser();
            qc.Sql("SELECT * FROM ( ");
            // Company branch: the order must appear in T_VE_BU_UNCTM_ORDER for the same dealer,
            // and that row's S_ORGID names the company. NET_STATE uses the same pact-date and
            // IS_ENABLE rule as GetCompanyInfo. NET_TYPE comes after the order numbers here, and
            // every branch in this method keeps that order.
            qc.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                       A.BIG_AREA_NAME, /*大区*/
                                       A.SMALL_AREA_NAME, /*小区*/
                                       A.PROVINCE_NAME, /*省份*/
                                       A.CITY_NAME, /*城市*/
                                       A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                       Q.COMP_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                       NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                       NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                       NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                       NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO,
                                       (SELECT T.LOOKUP_VALUE_NAME
                                          FROM T_CYVATRA_LOOKUP_VALUE T
                                         WHERE T.LOOKUP_TYPE_CODE = 'VE0222'
                                           AND T.LOOKUP_VALUE_CODE = Q.PACT_COMP_TYPE) AS NET_TYPE, /*网点类型*/
                                       CASE
                                         WHEN Q.PACT_BEG_DATE <= TRUNC(SYSDATE) AND
                                              Q.PACT_END_DATE >= TRUNC(SYSDATE) AND Q.IS_ENABLE = '1' THEN
                                          '营业'
                                         ELSE
                                          '非营业'
                                       END AS NET_STATE, /*网点营业状态*/
                                       DECODE(G.CUST_CLASS_CODE, '1', G.CUST_NAME, '') AS COMPANY_NAME, /*采购单位*/
                                       F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*使用性质*/
                                       D.CAR_SERIES_CNCODE, /*车系*/
                                       D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                       D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                       D.CAR_CONFIG_CODE, /*18位码*/
                                       COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                       INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                       M.VIN, /*VIN码*/
                                       DECODE(G.CUST_CLASS_CODE, '0', G.CUST_NAME, '') AS CUST_NAME, /*客户名称*/
                                       G.PHONE TELEPHONE, /*电话*/
                                       G.PHONE, /*常用电话*/
                                       M.DELIVERY_DATE, /*交车日期*/
                                       DECODE(M.FEAT_TYPE, '2', '是', '否') AS AGENT_STATE, /*代交车状态*/
                                       DECODE(M.FEAT_TYPE, '2', L.DLR_SHORT_NAME, '') AS AGENT_DLR, /*代交专营店*/
                                       DECODE(M.FEAT_TYPE,'4','销退',DECODE(M.DEL_TYPE,'33','预交车','交车')) AS DEL_TYPE /*交车状态*/
                                  FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                                       V_CYVATRA_DLR_ORG_VE             A,
                                       V_VE_BASE_CARTYPECONFIG_MV   D,
                                       T_MDM_CAR_COLOR           COLOR,
                                       T_MDM_CAR_INCOLOR       INCOLOR,
                                       T_VE_BU_UNCTM_ORDER          W,
                                       T_VE_DB_PACT_COMPANY         Q,
                                       T_VE_BU_SALE_ORDER           E,
                                       T_VE_BU_SALE_ORDER_D         F,
                                       T_MDM_DLR_CUST_INFO          G,
                                       T_MDM_GENDER                 H,
                                       T_MDM_ORG_EMPLOYEE           I,
                                       T_MDM_CUST_CLASS             J,
                                       T_MDM_ORG_DLR                L
                                 WHERE M.DLR_ID = A.DLR_ID
                                   AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                   AND M.ORDER_CODE = W.ORDSN
                                   AND M.DLR_ID = W.ORGID
                                   AND W.S_ORGID = Q.PACT_COMPANY_ID
                                   AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                   AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                   AND M.DLR_ID = E.DLR_ID
                                   AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                   AND A.COMP_TYPE = 'D'
                                   AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                   AND G.GENDER_CODE = H.GENDER_CODE(+)
                                   AND E.CA_EMP_ID = I.EMP_ID(+)
                                   AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                   AND F.DELIVERY_DLR_ID = L.DLR_ID(+)  ");
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Company branch scope is the delivering dealer M.DLR_ID.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "M.DLR_ID", 600));
            }
            else
            {
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "M.DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql("  AND D.IS_ENABLE = '1' ");
            }

            // The flag key must exist; "TRUE" adds the parent and 'P' branches.
            if (dicData["CONTAIN_PARENT_FLAG"] != null && dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
            {
                qc.Sql(" UNION ALL ");
                // Parent branch: deliveries roll up to the parent through W, and NOT EXISTS drops
                // orders linked to a company, so no order appears in both this branch and the
                // company branch.
                qc.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                       A.BIG_AREA_NAME, /*大区*/
                                       A.SMALL_AREA_NAME, /*小区*/
                                       A.PROVINCE_NAME, /*省份*/
                                       A.CITY_NAME, /*城市*/
                                       A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                       '' AS CHILD_NAME, /*二网名称*/
                                       NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                       NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                       NVL(A.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                       NVL(A.DLR_ORDER_NO, '9999') DLR_ORDER_NO,
                                       '本店展厅' AS NET_TYPE, /*网点类型*/
                                       DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                       DECODE(G.CUST_CLASS_CODE, '1', G.CUST_NAME, '') AS COMPANY_NAME, /*采购单位*/
                                       F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*使用性质*/
                                       D.CAR_SERIES_CNCODE, /*车系*/
                                       D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                       D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                       D.CAR_CONFIG_CODE, /*18位码*/
                                       COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                       INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                       M.VIN, /*VIN码*/
                                       DECODE(G.CUST_CLASS_CODE, '0', G.CUST_NAME, '') AS CUST_NAME, /*客户名称*/
                                       G.PHONE TELEPHONE, /*电话*/
                                       G.PHONE, /*手机*/
                                       M.DELIVERY_DATE, /*交车日期*/
                                       DECODE(M.FEAT_TYPE, '2', '是', '否') AS AGENT_STATE, /*代交车状态*/
                                       DECODE(M.FEAT_TYPE, '2', L.DLR_SHORT_NAME, '') AS AGENT_DLR, /*代交专营店*/
                                       DECODE(M.FEAT_TYPE,'4','销退',DECODE(M.DEL_TYPE,'33','预交车','交车')) AS DEL_TYPE /*交车状态*/
                                  FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                                       T_MDM_ORG_DLR                W,
                                       V_CYVATRA_DLR_ORG_VE             A,
                                       V_VE_BASE_CARTYPECONFIG_MV   D,
                                       T_MDM_CAR_COLOR           COLOR,
                                       T_MDM_CAR_INCOLOR       INCOLOR,
                                       T_VE_BU_SALE_ORDER           E,
                                       T_VE_BU_SALE_ORDER_D         F,
                                       T_MDM_DLR_CUST_INFO          G,
                                       T_MDM_GENDER                 H,
                                       T_MDM_ORG_EMPLOYEE           I,
                                       T_MDM_CUST_CLASS             J,
                                       T_MDM_ORG_DLR                L
                                 WHERE M.DLR_ID = W.DLR_ID
                                   AND W.PARENT_DLR_ID = A.DLR_ID
                                   AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                   AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                   AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                   AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                   AND A.COMP_TYPE = 'D'
                                   AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                   AND G.GENDER_CODE = H.GENDER_CODE(+)
                                   AND E.CA_EMP_ID = I.EMP_ID(+)
                                   AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                   AND F.DELIVERY_DLR_ID = L.DLR_ID(+)
                                   AND NOT EXISTS (SELECT 1
                                          FROM T_VE_BU_UNCTM_ORDER Q
                                         WHERE Q.ORDSN = M.ORDER_CODE
                                           AND Q.ORGID = M.DLR_ID)  ");
                if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
                {
                    if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                    {
                        qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                    }
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
                }

                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    // Scope here is the parent A.DLR_ID, so a listed parent brings in its
                    // children's deliveries as well.
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
                }
                else
                {
                    IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                    dicSystemData["USER_ID"] = dicData["USER_ID"];
                    DCommonRule objRule = new DCommonRule();
                    string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                    qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.DLR_ID", 600));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
                }
                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }
                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND A.IS_ENABLE = '1' ");
                }
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql("  AND D.IS_ENABLE = '1' ");
                }

                qc.Sql(" UNION ALL ");
                // The 'P' branch keeps this method's column order, with NET_TYPE after the order
                // numbers, to line up with the earlier branches by position.
                qc.Sql(@" SELECT NVL(A.AREA_NAME, '其他') AREA_NAME, /*地区*/
                                    NVL(A.BIG_AREA_NAME, '其他') BIG_AREA_NAME, /*大区*/
                                    NVL(A.SMALL_AREA_NAME, '其他') SMALL_AREA_NAME, /*小区*/
                                    NVL(A.PROVINCE_NAME, '其他') PROVINCE_NAME, /*省份*/
                                    NVL(A.CITY_NAME, '其他') CITY_NAME, /*城市*/
                                    A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                    '' AS CHILD_NAME, /*二网名称*/
                                    NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                    NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                    NVL(A.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                    NVL(A.DLR_ORDER_NO, '9999') DLR_ORDER_NO,
                                    '本店展厅' AS NET_TYPE, /*网点类型*/
                                    DECODE(A.IS_ENABLE, '1', '营业', '非营业') AS NET_STATE, /*网点状态*/
                                    DECODE(G.CUST_CLASS_CODE, '1', G.CUST_NAME, '') AS COMPANY_NAME, /*采购单位*/
                                    F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*使用性质*/
                                    D.CAR_SERIES_CNCODE, /*车系*/
                                    D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                    D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                    D.CAR_CONFIG_CODE, /*18位码*/
                                    COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME, /*车身颜色*/
                                    INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME, /*内饰色*/
                                    M.VIN, /*VIN码*/
                                    DECODE(G.CUST_CLASS_CODE, '0', G.CUST_NAME, '') AS CUST_NAME, /*客户名称*/
                                    G.PHONE TELEPHONE, /*电话*/
                                    G.PHONE, /*手机*/
                                    M.DELIVERY_DATE, /*交车日期*/
                                    DECODE(M.FEAT_TYPE, '2', '是', '否') AS AGENT_STATE, /*代交车状态*/
                                    DECODE(M.FEAT_TYPE, '2', L.DLR_SHORT_NAME, '') AS AGENT_DLR, /*代交专营店*/
                                    DECODE(M.FEAT_TYPE,
                                            '4',
                                            '销退',
                                            DECODE(M.DEL_TYPE, '33', '预交车', '交车')) AS DEL_TYPE /*交车状态*/
                                FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                    V_CYVATRA_DLR_ORG_VE            A,
                                    V_VE_BASE_CARTYPECONFIG_MV  D,
                                    T_MDM_CAR_COLOR             COLOR,
                                    T_MDM_CAR_INCOLOR           INCOLOR,
                                    T_VE_BU_SALE_ORDER          E,
                                    T_VE_BU_SALE_ORDER_D        F,
                                    T_MDM_DLR_CUST_INFO         G,
                                    T_MDM_GENDER                H,
                                    T_MDM_ORG_EMPLOYEE          I,
                                    T_MDM_CUST_CLASS            J,
                                    T_MDM_ORG_DLR               L
                                WHERE M.DLR_ID = A.DLR_ID
                                AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                AND G.GENDER_CODE = H.GENDER_CODE(+)
                                AND E.CA_EMP_ID = I.EMP_ID(+)
                                AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                AND F.DELIVERY_DLR_ID = L.DLR_ID(+)
                                AND A.COMP_TYPE = 'P'  ");
                // Only date, brand, car and feature filters apply to the 'P' branch; it is not
                // limited to any dealer list.
                if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
                {
                    if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                    {
                        qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                    }
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
                }
                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }
                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql("  AND D.IS_ENABLE = '1' ");
                }
            }

            // Orders the whole union by the four order numbers.
            qc.Sql(@") AA ORDER BY AA.ZONE_ORDER_NO, 
                                               AA.BIG_AREA_ORDER_NO,
                                               AA.PROVINCE_ORDER_NO, 
                                               AA.DLR_ORDER_NO ");
            // Executes the union; the brand value is bound from dicData.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 全部交车明细
        /// </summary>
        private DataTable QueryDeliveryDetailByNet(IDictionary<string, string> dicData)
        {
            // Returns detail rows for all outlet kinds: pact company and second-tier branches
            // always, and with the parent flag an own-showroom branch and a 'P' branch.
            SqlQueryParser qc = new SqlQueryParser();
            qc.Sql("SELECT * FROM ( ");
            // Company branch, the same as in QueryDeliveryDetailByCompany but with NET_TYPE and
            // NET_STATE before the order numbers, which is the column order every branch in this
            // method follows.
            qc.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                       A.BIG_AREA_NAME, /*大区*/
                                       A.SMALL_AREA_NAME, /*小区*/
                                       A.PROVINCE_NAME, /*省份*/
                                       A.CITY_NAME, /*城市*/
                                       A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                       Q.COMP_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                       (SELECT T.LOOKUP_VALUE_NAME
                                          FROM T_CYVATRA_LOOKUP_VALUE T
                                         WHERE T.LOOKUP_TYPE_CODE = 'VE0222'
                                           AND T.LOOKUP_VALUE_CODE = Q.PACT_COMP_TYPE) AS NET_TYPE, /*网点类型*/
                                       CASE
                                         WHEN Q.PACT_BEG_DATE <= TRUNC(SYSDATE) AND
                                              Q.PACT_END_DATE >= TRUNC(SYSDATE) AND Q.IS_ENABLE = '1' THEN
                                          '营业'
                                         ELSE
                                          '非营业'
                                       END AS NET_STATE, /*网点营业状态*/
                                       NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                       NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                       NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                       NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO,
                                       DECODE(G.CUST_CLASS_CODE, '1', G.CUST_NAME, '') AS COMPANY_NAME, /*采购单位*/
                                       F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*使用性质*/
                                       D.CAR_SERIES_CNCODE, /*车系*/
                                       D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                       D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                       D.CAR_CONFIG_CODE, /*18位码*/
                                       COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                       INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                       M.VIN, /*VIN码*/
                                       DECODE(G.CUST_CLASS_CODE, '0', G.CUST_NAME, '') AS CUST_NAME, /*客户名称*/
                                       G.PHONE TELEPHONE, /*电话*/
                                       G.PHONE, /*常用电话*/
                                       M.DELIVERY_DATE, /*交车日期*/
                                       DECODE(M.FEAT_TYPE, '2', '是', '否') AS AGENT_STATE, /*代交车状态*/
                                       DECODE(M.FEAT_TYPE, '2', L.DLR_SHORT_NAME, '') AS AGENT_DLR, /*代交专营店*/
                                       DECODE(M.FEAT_TYPE,'4','销退',DECODE(M.DEL_TYPE,'33','预交车','交车')) AS DEL_TYPE /*交车状态*/
                                  FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                                       V_CYVATRA_DLR_ORG_VE             A,
                                       V_VE_BASE_CARTYPECONFIG_MV   D,
                                       T_MDM_CAR_COLOR           COLOR,
                                       T_MDM_CAR_INCOLOR       INCOLOR,
                                       T_VE_BU_UNCTM_ORDER          W,
                                       T_VE_DB_PACT_COMPANY         Q,
                                       T_VE_BU_SALE_ORDER           E,
                                       T_VE_BU_SALE_ORDER_D         F,
                                       T_MDM_DLR_CUST_INFO          G,
                                       T_MDM_GENDER                 H,
                                       T_MDM_ORG_EMPLOYEE           I,
                                       T_MDM_CUST_CLASS             J,
                                       T_MDM_ORG_DLR                L
                                 WHERE M.DLR_ID = A.DLR_ID
                                   AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                   AND M.ORDER_CODE = W.ORDSN
                                   AND M.DLR_ID = W.ORGID
                                   AND W.S_ORGID = Q.PACT_COMPANY_ID
                                   AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                   AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                   AND M.DLR_ID = E.DLR_ID
                                   AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                   AND A.COMP_TYPE = 'D'
                                   AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                   AND G.GENDER_CODE = H.GENDER_CODE(+)
                                   AND E.CA_EMP_ID = I.EMP_ID(+)
                                   AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                   AND F.DELIVERY_DLR_ID = L.DLR_ID(+)  ");
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Company branch scope is the delivering dealer.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "M.DLR_ID", 600));
            }
            else
            {
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "M.DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql("  AND D.IS_ENABLE = '1' ");
            }
            // The second-tier branch is always included, whatever the flag.
            qc.Sql(" UNION ALL ");
            // Second-tier branch: the order's SEC_DLR_ID names W, whose parent A is a different
            // dealer; the column list matches the company branch above position by position.
            qc.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                        A.BIG_AREA_NAME, /*大区*/
                                        A.SMALL_AREA_NAME, /*小区*/
                                        A.PROVINCE_NAME, /*省份*/
                                        A.CITY_NAME, /*城市*/
                                        A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                        W.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                        '授权型' AS NET_TYPE, /*网点类型*/
                                        DECODE(W.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                        NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                        NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                        NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                        NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO,
                                        DECODE(G.CUST_CLASS_CODE,'1',G.CUST_NAME,'') AS COMPANY_NAME,   /*采购单位*/
                                        F_DB_GETLOOKVALUE('DB0009',E.BUY_USER_ID,'') AS BUY_USER_NAME,  /*使用性质*/
                                        D.CAR_SERIES_CNCODE, /*车系*/
                                        D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                        D.SMALL_CAR_TYPE_CODE,  /*车型小类*/
                                        D.CAR_CONFIG_CODE,   /*18位码*/
                                        COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                        INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                        M.VIN, /*VIN码*/
                                        DECODE(G.CUST_CLASS_CODE,'0',G.CUST_NAME,'') AS CUST_NAME,   /*客户名称*/
                                        G.PHONE TELEPHONE, /*电话*/
                                        G.PHONE, /*常用电话*/
                                        M.DELIVERY_DATE, /*交车日期*/
                                        DECODE(M.FEAT_TYPE,'2','是','否') AS AGENT_STATE, /*代交车状态*/
                                        DECODE(M.FEAT_TYPE,'2',L.DLR_SHORT_NAME,'') AS AGENT_DLR, /*代交专营店*/
                                        DECODE(M.FEAT_TYPE,'4','销退',DECODE(M.DEL_TYPE,'33','预交车','交车')) AS DEL_TYPE /*交车状态*/
                                   FROM V_VE_BU_DELIVER_FEAT_REPORT   M,
                                        V_VE_BASE_CARTYPECONFIG_MV    D,
                                        T_MDM_CAR_COLOR           COLOR,
                                        T_MDM_CAR_INCOLOR       INCOLOR,
                                        T_VE_BU_SALE_ORDER            E,
                                        T_VE_BU_SALE_ORDER_D          F,
                                        T_MDM_ORG_DLR                 W,
                                        V_CYVATRA_DLR_ORG_VE              A,
                                        T_MDM_DLR_CUST_INFO           G,
                                        T_MDM_GENDER                  H,
                                        T_MDM_ORG_EMPLOYEE            I,
                                        T_MDM_CUST_CLASS              J,
                                        T_MDM_ORG_DLR                 L
                                    WHERE M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                    AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                    AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                    AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                    AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                    AND E.SEC_DLR_ID = W.DLR_ID
                                    AND W.PARENT_DLR_ID = A.DLR_ID
                                    AND W.DLR_ID <> A.DLR_ID
                                    AND A.COMP_TYPE = 'D'
                                    AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                    AND G.GENDER_CODE = H.GENDER_CODE(+)
                                    AND E.CA_EMP_ID = I.EMP_ID(+)
                                    AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                    AND F.DELIVERY_DLR_ID = L.DLR_ID(+)  ");
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                }
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Scope on A.PARENT_DLR_ID, as in the second-tier detail query.
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.PARENT_DLR_ID", 600));
            }
            else
            {
                IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                dicSystemData["USER_ID"] = dicData["USER_ID"];
                DCommonRule objRule = new DCommonRule();
                string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.PARENT_DLR_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
            }
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql(" AND A.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                qc.Sql("  AND D.IS_ENABLE = '1' ");
            }

            // Only a "TRUE" flag adds the own-showroom and 'P' branches; the key must exist.
            if (dicData["CONTAIN_PARENT_FLAG"] != null && dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
            {
                qc.Sql(" UNION ALL ");
                // Own-showroom branch: dealer is its own parent, the order names no distinct
                // second dealer, and NOT EXISTS drops company-linked orders, matching
                // QueryDeliveryByMain3 so no order shows up in two branches.
                qc.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                       A.BIG_AREA_NAME, /*大区*/
                                       A.SMALL_AREA_NAME, /*小区*/
                                       A.PROVINCE_NAME, /*省份*/
                                       A.CITY_NAME, /*城市*/
                                       A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                       '' AS CHILD_NAME, /*二网名称*/
                                       '本店展厅' AS NET_TYPE, /*网点类型*/
                                       DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                       NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                       NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                       NVL(A.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                       NVL(A.DLR_ORDER_NO, '9999') DLR_ORDER_NO,
                                       DECODE(G.CUST_CLASS_CODE, '1', G.CUST_NAME, '') AS COMPANY_NAME, /*采购单位*/
                                       F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*使用性质*/
                                       D.CAR_SERIES_CNCODE, /*车系*/
                                       D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                       D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                       D.CAR_CONFIG_CODE, /*18位码*/
                                       COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                       INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                       M.VIN, /*VIN码*/
                                       DECODE(G.CUST_CLASS_CODE, '0', G.CUST_NAME, '') AS CUST_NAME, /*客户名称*/
                                       G.PHONE TELEPHONE, /*电话*/
                                       G.PHONE, /*手机*/
                                       M.DELIVERY_DATE, /*交车日期*/
                                       DECODE(M.FEAT_TYPE, '2', '是', '否') AS AGENT_STATE, /*代交车状态*/
                                       DECODE(M.FEAT_TYPE, '2', L.DLR_SHORT_NAME, '') AS AGENT_DLR, /*代交专营店*/
                                       DECODE(M.FEAT_TYPE,'4','销退',DECODE(M.DEL_TYPE,'33','预交车','交车')) AS DEL_TYPE /*交车状态*/
                                  FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                                       V_CYVATRA_DLR_ORG_VE             A,
                                       V_VE_BASE_CARTYPECONFIG_MV   D,
                                       T_MDM_CAR_COLOR           COLOR,
                                       T_MDM_CAR_INCOLOR       INCOLOR,
                                       T_VE_BU_SALE_ORDER           E,
                                       T_VE_BU_SALE_ORDER_D         F,
                                       T_MDM_DLR_CUST_INFO          G,
                                       T_MDM_GENDER                 H,
                                       T_MDM_ORG_EMPLOYEE           I,
                                       T_MDM_CUST_CLASS             J,
                                       T_MDM_ORG_DLR                L
                                 WHERE M.DLR_ID = A.DLR_ID
                                   AND A.DLR_ID = A.PARENT_DLR_ID
                                   AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                   AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                   AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                   AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                   AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                   AND M.DLR_ID = E.DLR_ID
                                   AND (E.SEC_DLR_ID IS NULL OR E.DLR_ID = E.SEC_DLR_ID)
                                   AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                   AND A.COMP_TYPE = 'D'
                                   AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                   AND G.GENDER_CODE = H.GENDER_CODE(+)
                                   AND E.CA_EMP_ID = I.EMP_ID(+)
                                   AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                   AND F.DELIVERY_DLR_ID = L.DLR_ID(+)
                                   AND NOT EXISTS (SELECT 1
                                          FROM T_VE_BU_UNCTM_ORDER Q
                                         WHERE Q.ORDSN = M.ORDER_CODE
                                           AND Q.ORGID = M.DLR_ID)  ");

                if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
                {
                    if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                    {
                        qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                    }
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
                }

                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    // Scope on A.DLR_ID, which equals the delivering dealer for an own-showroom
                    // row.
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
                }
                else
                {
                    IDictionary<String, String> dicSystemData = new Dictionary<string, string>();
                    dicSystemData["USER_ID"] = dicData["USER_ID"];
                    DCommonRule objRule = new DCommonRule();
                    string strWDDLRID = objRule.QueryUserDealer(dicSystemData);  //取的是一批单位ID

                    qc.Sql(StringHelper.GetQueryConditionUseOr(strWDDLRID, "A.DLR_ID", 600));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
                }
                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }
                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND A.IS_ENABLE = '1' ");
                }
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql("  AND D.IS_ENABLE = '1' ");
                }

                qc.Sql(" UNION ALL ");
                // 'P' branch with '其他' fallbacks for missing location names.
                qc.Sql(@" SELECT NVL(A.AREA_NAME, '其他') AREA_NAME, /*地区*/
                                    NVL(A.BIG_AREA_NAME, '其他') BIG_AREA_NAME, /*大区*/
                                    NVL(A.SMALL_AREA_NAME, '其他') SMALL_AREA_NAME, /*小区*/
                                    NVL(A.PROVINCE_NAME, '其他') PROVINCE_NAME, /*省份*/
                                    NVL(A.CITY_NAME, '其他') CITY_NAME, /*城市*/
                                    A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                    '' AS CHILD_NAME, /*二网名称*/
                                    '本店展厅' AS NET_TYPE, /*网点类型*/
                                    DECODE(A.IS_ENABLE, '1', '营业', '非营业') AS NET_STATE, /*网点状态*/
                                    NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                    NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                    NVL(A.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                    NVL(A.DLR_ORDER_NO, '9999') DLR_ORDER_NO,
                                    DECODE(G.CUST_CLASS_CODE, '1', G.CUST_NAME, '') AS COMPANY_NAME, /*采购单位*/
                                    F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*使用性质*/
                                    D.CAR_SERIES_CNCODE, /*车系*/
                                    D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_CNCODE, /*基准车系*/
                                    D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                    D.CAR_CONFIG_CODE, /*18位码*/
                                    COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME, /*车身颜色*/
                                    INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME, /*内饰色*/
                                    M.VIN, /*VIN码*/
                                    DECODE(G.CUST_CLASS_CODE, '0', G.CUST_NAME, '') AS CUST_NAME, /*客户名称*/
                                    G.PHONE TELEPHONE, /*电话*/
                                    G.PHONE, /*手机*/
                                    M.DELIVERY_DATE, /*交车日期*/
                                    DECODE(M.FEAT_TYPE, '2', '是', '否') AS AGENT_STATE, /*代交车状态*/
                                    DECODE(M.FEAT_TYPE, '2', L.DLR_SHORT_NAME, '') AS AGENT_DLR, /*代交专营店*/
                                    DECODE(M.FEAT_TYPE,
                                            '4',
                                            '销退',
                                            DECODE(M.DEL_TYPE, '33', '预交车', '交车')) AS DEL_TYPE /*交车状态*/
                                FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                    V_CYVATRA_DLR_ORG_VE            A,
                                    V_VE_BASE_CARTYPECONFIG_MV  D,
                                    T_MDM_CAR_COLOR             COLOR,
                                    T_MDM_CAR_INCOLOR           INCOLOR,
                                    T_VE_BU_SALE_ORDER          E,
                                    T_VE_BU_SALE_ORDER_D        F,
                                    T_MDM_DLR_CUST_INFO         G,
                                    T_MDM_GENDER                H,
                                    T_MDM_ORG_EMPLOYEE          I,
                                    T_MDM_CUST_CLASS            J,
                                    T_MDM_ORG_DLR               L
                                WHERE M.DLR_ID = A.DLR_ID
                                AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                                AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                                AND M.ORDER_CODE = E.SALE_ORDER_CODE
                                AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                                AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                                AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                                AND G.GENDER_CODE = H.GENDER_CODE(+)
                                AND E.CA_EMP_ID = I.EMP_ID(+)
                                AND G.CUST_CLASS_CODE = J.CUST_CLASS_CODE(+)
                                AND F.DELIVERY_DLR_ID = L.DLR_ID(+)
                                AND A.COMP_TYPE = 'P'  ");
                // As in the other 'P' branches, no dealer scope and no dealer enable filter apply.
                if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
                {
                    if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                    {
                        qc.Sql(" AND M.FEAT_TYPE IN ('1', '2') ");
                    }
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    qc.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE >= TO_DATE('" + SqlLiteral(dicData["BEGIN_DATE"]) + "', 'yyyy-MM-dd') ");
                }
                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.DELIVERY_DATE < TO_DATE('" + SqlLiteral(dicData["END_DATE"]) + "', 'yyyy-MM-dd') + 1 ");
                }
                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }
                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_COLOR_ID IN (" + SqlInList(dicData["CAR_COLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    qc.Sql(" AND M.CAR_INCOLOR_ID IN (" + SqlInList(dicData["CAR_INCOLOR_LIST"]) + ")");
                }
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    qc.Sql("  AND D.IS_ENABLE = '1' ");
                }
            }
            // Orders the union by the four order-number columns.
            qc.Sql(@") AA ORDER BY AA.ZONE_ORDER_NO, 
                                               AA.BIG_AREA_ORDER_NO,
                                               AA.PROVINCE_ORDER_NO, 
                                               AA.DLR_ORDER_NO ");
            // Runs the assembled union and returns it as the detail result.
            DataTable dtResult = qc.Query(dicData);
            return dtResult;
        }
        #endregion
    }
}
