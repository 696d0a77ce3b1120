/*
 * Builds a dealer-network order report as DataTables, with parameterised Oracle queries assembled
 * through SqlQueryParser and merged in memory. The query methods fetch display rows and grouped
 * order counts for top-level dealers, for second-level dealers and for pact companies.
 * QueryNetAvailableOrder picks which of those sources to merge from NET_TYPE and
 * CONTAIN_PARENT_FLAG, then lays the result out according to SHOW_TYPE: a flat table with
 * percentages, a car-series matrix, a base-series matrix, or a per-order detail list. In the three
 * summary layouts the merged dealer list is sorted and walked once. Group boundaries are found by
 * comparing each row's names with the previous row's, and every count and share is summed out of
 * the merged order table by the GetSum helpers through DataTable.Select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 网点可用订单DAO
    /// </summary>
    public class DNetAvailableOrder
    {
        /// <summary>
        /// Counts order quantity (SUM of PUR_QTY) for top-level dealers' own orders. A dealer row
        /// must be its own parent, and the matching sale order must either name no second-level
        /// dealer or name this same dealer as second-level, so orders handed to a child dealer are
        /// left to QueryOrderBySecond. The result has one row per dealer and car/base series pair.
        /// PARENT_NAME and CHILD_NAME both take the dealer's short name, so these rows fall into
        /// their own dealer's group in the layouts.
        /// </summary>
        private DataTable QueryOrderByMain(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Only report rows with ORDER_TYPE '1' from dealers of COMP_TYPE 'D' are read. The
            // optional WHERE fragments below are appended after this text one by one, so each
            // fragment must begin with AND, and the GROUP BY has to be appended last.
            parser.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID, /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                           FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                V_CYVATRA_DLR_ORG_VE             A,
                                V_VE_BASE_CARTYPECONFIG_MV   B,
                                T_VE_BU_SALE_ORDER           C
                          WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.DLR_ID = A.PARENT_DLR_ID
                            AND M.SALE_ORDER_CODE = C.SALE_ORDER_CODE
                            AND M.DLR_ID = C.DLR_ID
                            AND (C.SEC_DLR_ID IS NULL OR C.DLR_ID = C.SEC_DLR_ID)
                            AND A.COMP_TYPE = 'D'
                            AND M.ORDER_TYPE = '1'
                               ");

            // The brand filter is added only when the key exists and its value is not blank. The
            // three-argument Sql call ties the @CAR_BRAND_CODE placeholder to the dictionary key
            // of the same name, so the value reaches the statement when parser.Query(dicData) runs
            // instead of being written into the text.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            // An explicit, non-blank DLR_ID_LIST takes priority. Otherwise the query is limited to
            // the dealers returned for USER_ID, so USER_ID must be in the dictionary whenever no
            // dealer list is sent.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // StringHelper.GetQueryConditionUseOr turns the trimmed id list into a condition
                // on A.DLR_ID, the dealer that owns the orders here.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                // The lookup dictionary carries only USER_ID, so DCommonRule.QueryUserDealer sees
                // none of the other request filters. Its returned list text goes straight into the
                // same OR-condition helper.
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
            }

            // Oracle parses BEGIN_DATE with the 'yyyy-MM-dd' mask, so the caller must send that
            // text format. The lower bound is inclusive from midnight of that day.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            // Adding 1 to the parsed END_DATE moves the exclusive bound to the following midnight,
            // so orders at any time on the end day are kept. For example, an END_DATE of day D
            // admits SALE_ORDER_DATE values up to, but not including, the start of day D+1.
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            // The selected car configurations restrict M.CAR_CONFIG_ID through the same
            // OR-condition helper that the dealer list uses.
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            // Colour lists go through GetInCondition. It throws on any item that is neither a
            // number nor a single-quoted literal, and otherwise copies the list text into an IN
            // clause.
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            // The polarity is inverted here. The restriction to supply status 'SP' or 'TP' is
            // added only when SUPPLY_FLAG is present and not exactly "TRUE"; a value of "TRUE", or
            // an absent key, leaves every supply status in.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            // The same rule applies to dealers: a DISABLE_DLR_FLAG other than "TRUE" keeps only
            // dealers with IS_ENABLE '1'. GetMainDLRInfo applies the same test, so the order rows
            // and the dealer rows cover the same dealers.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            // With a DISABLE_CARTYPE_FLAG other than "TRUE", only car configurations with
            // IS_ENABLE '1' are counted. GetCarSeriesInfo and GetBaseSeriesInfo use the same test,
            // so the series columns match the counted rows.
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND B.IS_ENABLE = '1' ");
            }

            // The GROUP BY lists every non-aggregated select column. A.DLR_SHORT_NAME appears
            // twice because it backs both PARENT_NAME and CHILD_NAME, and grouping on A.DLR_ID
            // keeps two dealers with the same short name apart.
            parser.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");

            // The assembled text runs with dicData as the parameter source. The caller checks the
            // returned table for null or no rows before importing it.
            return parser.Query(dicData);
        }

        /// <summary>
        /// Variant used with the pact-company view. Each order is rolled up to the parent of the
        /// dealer that holds it (M to W by dealer, W.PARENT_DLR_ID to A), so child dealers' orders
        /// are counted on the dealer named as their parent. Any order that has a
        /// T_VE_BU_UNCTM_ORDER row with the same order code and dealer is dropped.
        /// QueryOrderByCompany joins on exactly that match, so no report row is counted by both
        /// queries. Unlike QueryOrderByMain, this query does not join the sale order table and does
        /// not require A to be its own parent.
        /// </summary>
        private DataTable QueryOrderByMain1(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Because W links every ordering dealer to its parent A, the A-side filters appended
            // below (dealer list, IS_ENABLE) act on the parent, while the order itself may come
            // from any dealer under it.
            parser.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID, /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                           FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                T_MDM_ORG_DLR                W,
                                V_CYVATRA_DLR_ORG_VE             A,
                                V_VE_BASE_CARTYPECONFIG_MV   B
                          WHERE M.DLR_ID = W.DLR_ID
                            AND W.PARENT_DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.COMP_TYPE = 'D'
                            AND M.ORDER_TYPE = '1'
                            AND NOT EXISTS (SELECT 1
                                  FROM T_VE_BU_UNCTM_ORDER Q
                                 WHERE Q.ORDSN = M.SALE_ORDER_CODE
                                   AND Q.ORGID = M.DLR_ID)
                               ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            // Restricting A.DLR_ID to a listed dealer brings in the orders of every dealer whose
            // PARENT_DLR_ID names that dealer, not only its own orders.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            // IS_ENABLE is tested on the parent A. A disabled ordering dealer under an enabled
            // parent still adds its orders to the parent's count.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND B.IS_ENABLE = '1' ");
            }

            parser.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Same rows as QueryOrderByMain, minus the orders that appear in T_VE_BU_UNCTM_ORDER for
        /// the same order code and dealer. It is paired with QueryOrderByCompany in the mixed view,
        /// so an order attributed to a pact company is not also counted on its top-level dealer.
        /// </summary>
        private DataTable QueryOrderByMain2(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Example: if a top-level dealer's report holds two orders and one of them also has a
            // matching T_VE_BU_UNCTM_ORDER row, QueryOrderByMain counts both, this query counts
            // only the other, and the company query counts the matched one.
            parser.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID, /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                           FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                V_CYVATRA_DLR_ORG_VE             A,
                                V_VE_BASE_CARTYPECONFIG_MV   B,
                                T_VE_BU_SALE_ORDER           C
                          WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.DLR_ID = A.PARENT_DLR_ID
                            AND M.SALE_ORDER_CODE = C.SALE_ORDER_CODE
                            AND M.DLR_ID = C.DLR_ID
                            AND (C.SEC_DLR_ID IS NULL OR C.DLR_ID = C.SEC_DLR_ID)
                            AND A.COMP_TYPE = 'D'
                            AND M.ORDER_TYPE = '1'
                            AND NOT EXISTS (SELECT 1
                                  FROM T_VE_BU_UNCTM_ORDER Q
                                 WHERE Q.ORDSN = M.SALE_ORDER_CODE
                                   AND Q.ORGID = M.DLR_ID)
                               ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND B.IS_ENABLE = '1' ");
            }

            parser.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Counts orders handed to second-level dealers. The sale order's SEC_DLR_ID names dealer
        /// A, A's parent C is a different dealer, and rows are grouped per child dealer and series.
        /// Location and PARENT_NAME come from the parent C, while CHILD_NAME and DLR_ID come from
        /// the child A. That lets the layouts place each child under its parent, and lets
        /// GetSumbyDLR match it to GetSecondDLRInfo rows by the child's id.
        /// </summary>
        private DataTable QueryOrderBySecond(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The sale order W is matched on SALE_ORDER_CODE alone. A.DLR_ID <> C.DLR_ID drops
            // dealers that are their own parent; QueryOrderByMain counts those instead.
            parser.Sql(@"SELECT C.AREA_NAME, /*地区*/
                                C.BIG_AREA_NAME, /*大区*/
                                C.SMALL_AREA_NAME, /*小区*/
                                C.PROVINCE_NAME, /*省份*/
                                C.CITY_NAME, /*城市*/
                                C.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                A.DLR_ID,  /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系*/
                                B.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                            FROM T_VE_BU_SALE_FEAT_REPORT      M,
                                T_VE_BU_SALE_ORDER             W,
                                T_MDM_ORG_DLR                  A,
                                V_VE_BASE_CARTYPECONFIG_MV     B,
                                V_CYVATRA_DLR_ORG_VE               C
                            WHERE M.SALE_ORDER_CODE = W.SALE_ORDER_CODE
                            AND W.SEC_DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.PARENT_DLR_ID = C.DLR_ID 
                            AND A.DLR_ID <> C.DLR_ID
                            AND A.COMP_TYPE = 'D'
                            AND M.ORDER_TYPE = '1'
                               ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            // The dealer scope applies to the parent C, not to the child. A listed top-level
            // dealer therefore brings in all of its second-level dealers, which matches
            // GetSecondDLRInfo, where the list filters the parent alias B.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "C.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "C.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            // IS_ENABLE is tested on the parent C. A disabled child dealer under an enabled parent
            // still has its orders counted here, and GetSecondDLRInfo still lists it with its own
            // state.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND C.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND B.IS_ENABLE = '1' ");
            }

            // The grouping keeps the parent's location and name together with the child's name and
            // id, so two children of one parent stay separate rows.
            parser.Sql(@" GROUP BY C.AREA_NAME, 
                                    C.BIG_AREA_NAME, 
                                    C.SMALL_AREA_NAME,
                                    C.PROVINCE_NAME, 
                                    C.CITY_NAME, 
                                    C.DLR_SHORT_NAME, 
                                    A.DLR_SHORT_NAME,
                                    A.DLR_ID,
                                    B.CAR_SERIES_CODE,
                                    B.BASE_SERIES_CODE  ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Counts orders attributed to pact companies. Each report row is joined to
        /// T_VE_BU_UNCTM_ORDER on order code and dealer, and that row's S_ORGID names the
        /// T_VE_DB_PACT_COMPANY row. CHILD_NAME is the company's short name and DLR_ID is aliased
        /// to PACT_COMPANY_ID, the same alias GetCompanyInfo uses, so GetSumbyDLR matches these
        /// counts to company rows. PARENT_NAME and location come from the ordering dealer A. No
        /// COMP_TYPE condition is placed on A in this query.
        /// </summary>
        private DataTable QueryOrderByCompany(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                F.COMP_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                F.PACT_COMPANY_ID AS DLR_ID, /*协议单位ID*/
                                C.CAR_SERIES_CODE, /*车系*/
                                C.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                           FROM T_VE_BU_SALE_FEAT_REPORT       M,
                                V_CYVATRA_DLR_ORG_VE               A,
                                V_VE_BASE_CARTYPECONFIG_MV     C,
                                T_VE_BU_UNCTM_ORDER            E,
                                T_VE_DB_PACT_COMPANY           F
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND M.SALE_ORDER_CODE = E.ORDSN
                            AND M.DLR_ID = E.ORGID
                            AND E.S_ORGID = F.PACT_COMPANY_ID
                            AND M.ORDER_TYPE = '1'
                               ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            // The scope is on A, the ordering dealer, so a company's orders appear under whichever
            // listed dealer placed them.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            // The series view has alias C in this query, so the supply and enabled filters name C
            // rather than B.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND C.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND C.IS_ENABLE = '1' ");
            }

            // The grouping is per parent dealer, company and series. One company whose orders come
            // through two dealers therefore gives two rows, one under each dealer.
            parser.Sql(@" GROUP BY A.AREA_NAME, 
                                    A.BIG_AREA_NAME, 
                                    A.SMALL_AREA_NAME,
                                    A.PROVINCE_NAME, 
                                    A.CITY_NAME, 
                                    A.DLR_SHORT_NAME,
                                    F.COMP_SHORT_NAME,
                                    F.PACT_COMPANY_ID,
                                    C.CAR_SERIES_CODE,
                                    C.BASE_SERIES_CODE   ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Totals order quantity per car and base series for dealers of COMP_TYPE 'P'; these rows
        /// feed the '其他' (other) row of the summary layouts. Only the brand, date, car-type,
        /// colour, supply and car-type-enabled filters apply. There is no dealer-list or USER_ID
        /// scope and no dealer enabled filter, so two users with the same filters get the same
        /// figure.
        /// </summary>
        private DataTable QueryOrderByPV(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT D.CAR_SERIES_CODE, /*车系*/
                                D.BASE_SERIES_CODE, /*基准车系*/
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                            FROM T_VE_BU_SALE_FEAT_REPORT M,
                                V_CYVATRA_DLR_ORG_VE           A,
                                V_VE_BASE_CARTYPECONFIG_MV D
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                            AND A.COMP_TYPE = 'P'
                            AND M.ORDER_TYPE = '1'
                               ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND D.IS_ENABLE = '1' ");
            }

            // The result has no dealer or location columns, so the GetSumByPV helpers can only sum
            // all rows or filter by series.
            parser.Sql(@" GROUP BY D.CAR_SERIES_CODE,           
                                   D.BASE_SERIES_CODE   ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Lists top-level dealers (own parent, COMP_TYPE 'D') that have a brand relation of type
        /// '0'. The column aliases match GetSecondDLRInfo and GetCompanyInfo, so their rows can be
        /// imported into one table. NET_TYPE is the fixed label '本店展厅'. NET_STATE maps IS_ENABLE
        /// '1' to '营业' and anything else, null included, to '非营业' through DECODE.
        /// </summary>
        private DataTable GetMainDLRInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Missing order numbers become '9999' through NVL, so every row has a non-null sort
            // key for the later sort by these four columns.
            parser.Sql(@"SELECT A.AREA_NAME, /*地区*/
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

            // Only the presence of CAR_BRAND_CODE is tested here, while the order queries also
            // skip a blank value.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            // A DLR_ID_LIST key that is present, even if blank, selects this branch. The fallback
            // to the user's dealers is taken only when the key is absent.
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
            }

            // The enabled test uses the same flag and rule as QueryOrderByMain, so a disabled
            // dealer is dropped from both the dealer rows and the counts.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            return parser.Query(dicData);
        }

        /// <summary>
        /// Lists second-level dealers: rows of T_MDM_ORG_DLR whose parent is a different dealer B
        /// that has a brand relation of type '0'. Location, PARENT_NAME and the four ORDER_NO
        /// columns come from B, so after the merge and sort the children sit next to their parent's
        /// own row, which carries the same numbers. NET_TYPE is the label '授权型'. The dealer scope
        /// and the enabled flag act on B, while NET_STATE reflects the child's own IS_ENABLE.
        /// </summary>
        private DataTable GetSecondDLRInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT B.AREA_NAME, /*地区*/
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

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "B.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "B.DLR_ID", 300));
            }

            // Only the parent's IS_ENABLE is filtered; a disabled child is still listed and shows
            // '非营业'.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND B.IS_ENABLE = '1' ");
            }

            return parser.Query(dicData);
        }

        /// <summary>
        /// Lists pact companies attached to a dealer A (B.DLR_ID = A.DLR_ID) whose dealer has a
        /// brand relation of type '0'. NET_TYPE is the VE0222 lookup name of the company's
        /// PACT_COMP_TYPE. NET_STATE is '营业' only when the company is enabled and today,
        /// TRUNC(SYSDATE), lies within its pact begin and end dates, both inclusive. DLR_ID carries
        /// the company id to match QueryOrderByCompany, while location and order numbers come from
        /// A, so companies sort next to their dealer.
        /// </summary>
        private DataTable GetCompanyInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT A.AREA_NAME, /*地区*/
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
                                CASE WHEN B.IS_ENABLE = '1' AND B.PACT_BEG_DATE <= TRUNC(SYSDATE) AND B.PACT_END_DATE>=TRUNC(SYSDATE) THEN '营业'
                                ELSE '非营业' END AS NET_STATE,/*营业状况*/
                                B.PACT_COMPANY_ID AS DLR_ID,
                                NVL(A.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                NVL(A.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                NVL(A.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                NVL(A.DLR_ORDER_NO, '9999') DLR_ORDER_NO
                            FROM V_CYVATRA_DLR_ORG_VE         A,
                                T_VE_DB_PACT_COMPANY      B,
                                V_CYVATRA_ORG_BRAND_RELATION  C
                            WHERE A.DLR_ID = B.DLR_ID
                              AND A.DLR_ID = C.DLR_ID
                              AND C.RELATION_TYPE = '0' ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
            }

            // DISABLE_DLR_FLAG filters on the dealer A, not on the company. A disabled or expired
            // company under an enabled dealer is still listed and shows '非营业'.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            // This ORDER BY only fixes the order of the table as returned. QueryNetAvailableOrder
            // re-sorts the merged dealer table on the same keys after all imports.
            parser.Sql(@" ORDER BY NVL(A.ZONE_ORDER_NO,'9999'),
                                   NVL(A.BIG_AREA_ORDER_NO,'9999'),
                                   NVL(A.PROVINCE_ORDER_NO,'9999'),
                                   NVL(A.DLR_ORDER_NO,'9999') ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Returns the car series and base series pairs that the base-series layout turns into
        /// column pairs. They are ordered by series order number, then base order number, which
        /// keeps one car series' pairs together as long as each car series has a single order
        /// number. The column builder inserts a subtotal pair each time CAR_SERIES_CODE changes
        /// between neighbours. The filters mirror GetCarSeriesInfo, so both tables describe the
        /// same series.
        /// </summary>
        private DataTable GetBaseSeriesInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // DISTINCT runs in an inner query that also selects the two order numbers, because the
            // outer ORDER BY uses them. The outer select then returns only the two codes.
            parser.Sql(@"SELECT MM.CAR_SERIES_CODE, MM.BASE_SERIES_CODE
                          FROM (SELECT DISTINCT T.CAR_SERIES_CODE,
                                                T.BASE_SERIES_CODE,
                                                T.CAR_SERIES_ORDER_NO,
                                                T.BASE_SERIES_ORDER_NO
                                  FROM V_VE_BASE_CARTYPECONFIG_MV T
                                 WHERE 1 = 1  ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND T.IS_ENABLE = '1' ");
            }

            // This closes the inner query that was left open above, after the optional filters
            // have been appended inside it.
            parser.Sql(@" ) MM
                         ORDER BY MM.CAR_SERIES_ORDER_NO, MM.BASE_SERIES_ORDER_NO ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Returns distinct car series codes under the same brand, supply and enabled filters,
        /// ordered by CAR_SERIES_ORDER_NO. Its row count fixes how many column pairs the two matrix
        /// layouts reserve.
        /// </summary>
        private DataTable GetCarSeriesInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT CAR_SERIES_CODE FROM (SELECT DISTINCT T.CAR_SERIES_CODE,T.CAR_SERIES_ORDER_NO
                        FROM V_VE_BASE_CARTYPECONFIG_MV T 
                        WHERE 1=1 ");

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND T.IS_ENABLE = '1' ");
            }

            // This closes the inner DISTINCT query; the outer ORDER BY refers to the order number
            // the inner query carried along.
            parser.Sql(@" ) MM ORDER BY CAR_SERIES_ORDER_NO ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Builds an " AND column IN (list)" fragment from a comma-separated list after checking
        /// every item. After trimming, an item passes if it is a single-quoted literal whose only
        /// quote after the first character is its last character. It also passes if it is a plain
        /// decimal with an optional leading sign and decimal point under the invariant culture. Any
        /// other item throws ArgumentException naming the column. The returned fragment holds
        /// strValueList exactly as passed.
        /// </summary>
        private static string GetInCondition(string strColumn, string strValueList)
        {
            // Example: "12, 15" splits into "12" and " 15", both trim to numbers, and the result
            // is " AND M.CAR_COLOR_ID IN (12, 15)". "1,,2" or a trailing comma produces an empty
            // item, which is neither quoted nor numeric, so it throws.
            foreach (string strItem in strValueList.Split(','))
            {
                string strValue = strItem.Trim();
                // Examples: 'ABC' with its quotes passes. 'A'B' fails, because IndexOf finds the
                // inner quote at index 2 rather than at the last index 4. Two quotes alone pass,
                // since the second quote is at index 1, the last index.
                bool bQuoted = strValue.Length >= 2 && strValue[0] == '\'' && strValue.IndexOf('\'', 1) == strValue.Length - 1;
                decimal dNumber;
                // NumberStyles allows only a leading sign and a decimal point, so "-3.5" passes,
                // while "1e5", "+ 3" with an inner space, or "3,5" fail. The invariant culture
                // means the decimal mark must be '.'.
                if (!bQuoted && !decimal.TryParse(strValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dNumber))
                {
                    throw new ArgumentException("Invalid value in list for " + strColumn);
                }
            }
            // The checked string is concatenated unchanged, so its spacing stays inside the
            // parentheses. The validation loop must run first, because this line does not escape
            // anything.
            return " AND " + strColumn + " IN (" + strValueList + ")";
        }

        /// <summary>
        /// 查询网点可用订单
        /// </summary>
        public DataTable QueryNetAvailableOrder(IDictionary<string, string> dicData)
        {
            // Entry point. SHOW_TYPE '1' gives a flat table with NUM and PERCENT per dealer, and
            // '2' a matrix with a count/share pair per car series. '3' gives a matrix with
            // base-series pairs plus a subtotal pair per car series, and any other value returns
            // an order detail list chosen by NET_TYPE. SHOW_TYPE, NET_TYPE and CONTAIN_PARENT_FLAG
            // are read through the indexer without a ContainsKey check on every path, so callers
            // must always supply them.
            string strShowType = dicData["SHOW_TYPE"].ToString().Trim();
            string strNetType = dicData["NET_TYPE"].ToString().Trim();

            DataTable dt = new DataTable();
            // dtDLRInfo holds the rows to show, one per dealer or company. dtOrderInfo holds the
            // grouped counts, per dealer and series, that those rows and the subtotals are summed
            // from.
            DataTable dtDLRInfo = null;
            DataTable dtOrderInfo = null;

            // Detail mode ('4') needs neither table, so these queries run only for other SHOW_TYPE
            // values. A value outside 1 to 4 still runs them and then falls through to the detail
            // branch at the end.
            if (strShowType != "4")
            {
                // With CONTAIN_PARENT_FLAG "TRUE", top-level dealers' own rows and orders are
                // merged into the network chosen by NET_TYPE. NET_TYPE '1' selects second-level
                // dealers, '2' pact companies, and any other value both.
                if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                {
                    if (strNetType == "1")//授权型
                    {
                        // The second-level tables are the base and the main-dealer rows are
                        // imported into them. QueryOrderByMain is used here without the
                        // pact-company exclusion, because no company orders are merged in this
                        // branch.
                        DataTable dtMain = GetMainDLRInfo(dicData);
                        DataTable dtMainData = QueryOrderByMain(dicData);
                        dtDLRInfo = GetSecondDLRInfo(dicData);
                        dtOrderInfo = QueryOrderBySecond(dicData);

                        // ImportRow copies each row into the second-level table. The main queries
                        // use the same column aliases, so the values land in the same columns.
                        if (dtMain != null && dtMain.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtMain.Rows)
                            {
                                dtDLRInfo.ImportRow(row);
                            }
                        }

                        // The main-dealer counts join the child counts in one table. Name-based
                        // parent sums then include the parent's own orders, because these rows
                        // carry the parent's names.
                        if (dtMainData != null && dtMainData.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtMainData.Rows)
                            {
                                dtOrderInfo.ImportRow(row);
                            }
                        }
                    }
                    else if (strNetType == "2")//协议型
                    {
                        DataTable dtMain = GetMainDLRInfo(dicData);
                        // QueryOrderByMain1 leaves out exactly the orders that QueryOrderByCompany
                        // counts. It also rolls child-dealer orders up to their parent, so those
                        // orders count in the parent's own NUM even though no second-level rows
                        // are listed in this branch.
                        DataTable dtMainData = QueryOrderByMain1(dicData);
                        dtDLRInfo = GetCompanyInfo(dicData);
                        dtOrderInfo = QueryOrderByCompany(dicData);

                        if (dtMain != null && dtMain.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtMain.Rows)
                            {
                                dtDLRInfo.ImportRow(row);
                            }
                        }

                        if (dtMainData != null && dtMainData.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtMainData.Rows)
                            {
                                dtOrderInfo.ImportRow(row);
                            }
                        }
                    }
                    else
                    {
                        // Mixed view: four sources are merged. Main dealers are counted with
                        // QueryOrderByMain2, which leaves out company-attributed orders; pact
                        // companies and second-level dealers are added with their own queries. The
                        // import order does not matter, because the dealer table is re-sorted
                        // below and the order table is only searched by Select.
                        DataTable dtMain = GetMainDLRInfo(dicData);
                        DataTable dtMainData = QueryOrderByMain2(dicData);
                        DataTable dtCompany = GetCompanyInfo(dicData);
                        DataTable dtCompanyOrder = QueryOrderByCompany(dicData);
                        dtDLRInfo = GetSecondDLRInfo(dicData);
                        dtOrderInfo = QueryOrderBySecond(dicData);

                        if (dtMain != null && dtMain.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtMain.Rows)
                            {
                                dtDLRInfo.ImportRow(row);
                            }
                        }

                        if (dtMainData != null && dtMainData.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtMainData.Rows)
                            {
                                dtOrderInfo.ImportRow(row);
                            }
                        }

                        if (dtCompany != null && dtCompany.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtCompany.Rows)
                            {
                                dtDLRInfo.ImportRow(row);
                            }
                        }

                        if (dtCompanyOrder != null && dtCompanyOrder.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtCompanyOrder.Rows)
                            {
                                dtOrderInfo.ImportRow(row);
                            }
                        }

                    }
                }
                else
                {
                    // Without parent rows, only the chosen network's own dealer and order tables
                    // are used. Top-level dealers' own orders then appear in no count, including
                    // the parent subtotals, which are summed from dtOrderInfo.
                    if (strNetType == "1")//授权型
                    {
                        dtDLRInfo = GetSecondDLRInfo(dicData);
                        dtOrderInfo = QueryOrderBySecond(dicData);
                    }
                    else if (strNetType == "2")//协议型
                    {
                        dtDLRInfo = GetCompanyInfo(dicData);
                        dtOrderInfo = QueryOrderByCompany(dicData);
                    }
                    else
                    {
                        // Second-level and company sources are merged as in the parent branch,
                        // only without the main-dealer rows.
                        dtDLRInfo = GetSecondDLRInfo(dicData);
                        dtOrderInfo = QueryOrderBySecond(dicData);

                        DataTable dtCompany = GetCompanyInfo(dicData);
                        DataTable dtCompanyOrder = QueryOrderByCompany(dicData);
                        if (dtCompany != null && dtCompany.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtCompany.Rows)
                            {
                                dtDLRInfo.ImportRow(row);
                            }
                        }

                        if (dtCompanyOrder != null && dtCompanyOrder.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtCompanyOrder.Rows)
                            {
                                dtOrderInfo.ImportRow(row);
                            }
                        }
                    }

                }

                // The merged dealer table is reordered by the four order-number columns. The
                // layouts below find group boundaries only by comparing neighbouring rows, so this
                // must come after all imports; a dealer table that is null at this point would
                // stop the method here.
                dtDLRInfo = dtDLRInfo.Sort(" ZONE_ORDER_NO,BIG_AREA_ORDER_NO,PROVINCE_ORDER_NO,DLR_ORDER_NO ");
            }


            // Flat layout: one row per dealer table entry. A parent subtotal row follows each run
            // of equal PARENT_NAME, and a big-area subtotal row follows each run of equal
            // BIG_AREA_NAME. The table ends with either an 'other' row and a grand-total row, or a
            // grand-total row alone. Columns added by name alone hold strings, so numbers and
            // percent texts share them.
            if (strShowType == "1")//时间型
            {
                dt.Columns.Add("AREA_NAME");
                dt.Columns.Add("BIG_AREA_NAME");
                dt.Columns.Add("SMALL_AREA_NAME");
                dt.Columns.Add("PROVINCE_NAME");
                dt.Columns.Add("CITY_NAME");
                dt.Columns.Add("PARENT_NAME");
                dt.Columns.Add("CHILD_NAME");
                dt.Columns.Add("NET_STATE");
                dt.Columns.Add("NET_TYPE");
                dt.Columns.Add("NUM");
                dt.Columns.Add("PERCENT");

                // Each iteration first closes the previous groups if the current row starts a new
                // one, then writes the current row. The i > 0 tests keep the first row from
                // comparing against a predecessor that does not exist.
                for (int i = 0; i < dtDLRInfo.Rows.Count; i++)
                {
                    // Parent subtotal for the run that just ended, built from the previous row's
                    // names. Its NUM sums every order row with the same area, big area, small
                    // area, province, city and parent name, so orders of dealers that are not
                    // listed still count. Its PERCENT is that sum over the big-area sum.
                    if (i > 0 && dtDLRInfo.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtDLRInfo.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow dr1 = dt.NewRow();
                        dr1["AREA_NAME"] = dtDLRInfo.Rows[i - 1]["AREA_NAME"];
                        dr1["BIG_AREA_NAME"] = dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"];
                        dr1["SMALL_AREA_NAME"] = dtDLRInfo.Rows[i - 1]["SMALL_AREA_NAME"];
                        dr1["PROVINCE_NAME"] = dtDLRInfo.Rows[i - 1]["PROVINCE_NAME"];
                        dr1["CITY_NAME"] = dtDLRInfo.Rows[i - 1]["CITY_NAME"];
                        dr1["PARENT_NAME"] = dtDLRInfo.Rows[i - 1]["PARENT_NAME"];
                        dr1["CHILD_NAME"] = "小计";
                        dr1["NET_STATE"] = "小计";
                        dr1["NET_TYPE"] = "小计";

                        int iNum = GetSumByParentDLR(dtOrderInfo, dr1["AREA_NAME"].ToString().Trim(), dr1["BIG_AREA_NAME"].ToString().Trim(),
                            dr1["SMALL_AREA_NAME"].ToString().Trim(), dr1["PROVINCE_NAME"].ToString().Trim(), dr1["CITY_NAME"].ToString().Trim(),
                            dr1["PARENT_NAME"].ToString().Trim());
                        dr1["NUM"] = iNum;

                        int BigAreaSum = GetSumByBigArea(dtOrderInfo, dr1["AREA_NAME"].ToString().Trim(), dr1["BIG_AREA_NAME"].ToString().Trim());
                        if (BigAreaSum != 0)
                        {
                            // Example: iNum 3 and BigAreaSum 8 give Math.Round(0.375, 5) = 0.375,
                            // times 100 = 37.5, written as "37.5%". A zero big-area sum gives the
                            // fixed text "0.000%" instead. The double is turned into text with the
                            // current culture's decimal mark.
                            dr1["PERCENT"] = (Math.Round((Convert.ToDouble(iNum) / Convert.ToDouble(BigAreaSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            dr1["PERCENT"] = "0.000%";
                        }

                        dt.Rows.Add(dr1);
                    }
                    // This test runs after the parent test, so when both names change at once the
                    // parent subtotal comes first and the big-area subtotal follows. Big-area
                    // subtotal rows carry only area and big area, with the label '小计' elsewhere
                    // and an empty PERCENT.
                    if (i > 0 && dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtDLRInfo.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow dr1 = dt.NewRow();
                        dr1["AREA_NAME"] = dtDLRInfo.Rows[i - 1]["AREA_NAME"];
                        dr1["BIG_AREA_NAME"] = dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"];
                        dr1["SMALL_AREA_NAME"] = "小计";
                        dr1["PROVINCE_NAME"] = "小计";
                        dr1["CITY_NAME"] = "小计";
                        dr1["PARENT_NAME"] = "小计";
                        dr1["CHILD_NAME"] = "小计";
                        dr1["NET_STATE"] = "小计";
                        dr1["NET_TYPE"] = "小计";
                        // The big-area total sums order rows by area and big-area name only,
                        // across all parents in that big area.
                        dr1["NUM"] = GetSumByBigArea(dtOrderInfo, dr1["AREA_NAME"].ToString().Trim(), dr1["BIG_AREA_NAME"].ToString().Trim());
                        dr1["PERCENT"] = "";

                        dt.Rows.Add(dr1);
                    }

                    // Row for the current dealer or company. NUM sums the order rows with its
                    // DLR_ID, and PERCENT is that number over its parent group's total.
                    DataRow dr = dt.NewRow();
                    dr["AREA_NAME"] = dtDLRInfo.Rows[i]["AREA_NAME"];
                    dr["BIG_AREA_NAME"] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                    dr["SMALL_AREA_NAME"] = dtDLRInfo.Rows[i]["SMALL_AREA_NAME"];
                    dr["PROVINCE_NAME"] = dtDLRInfo.Rows[i]["PROVINCE_NAME"];
                    dr["CITY_NAME"] = dtDLRInfo.Rows[i]["CITY_NAME"];
                    dr["PARENT_NAME"] = dtDLRInfo.Rows[i]["PARENT_NAME"];
                    dr["CHILD_NAME"] = dtDLRInfo.Rows[i]["CHILD_NAME"];
                    dr["NET_STATE"] = dtDLRInfo.Rows[i]["NET_STATE"];
                    dr["NET_TYPE"] = dtDLRInfo.Rows[i]["NET_TYPE"];
                    dr["NUM"] = GetSumbyDLR(dtOrderInfo, dtDLRInfo.Rows[i]["DLR_ID"].ToString().Trim());//自身的订单号
                    // ParentNum uses the same name-based match as the parent subtotal, so a
                    // child's PERCENT and the subtotal share one denominator.
                    int ParentNum = GetSumByParentDLR(dtOrderInfo, dr["AREA_NAME"].ToString().Trim(), dr["BIG_AREA_NAME"].ToString().Trim(),
                        dr["SMALL_AREA_NAME"].ToString().Trim(), dr["PROVINCE_NAME"].ToString().Trim(), dr["CITY_NAME"].ToString().Trim(),
                        dr["PARENT_NAME"].ToString().Trim());
                    if (ParentNum != 0)
                    {
                        dr["PERCENT"] = (Math.Round((Convert.ToDouble(dr["NUM"]) / Convert.ToDouble(ParentNum)), 5) * 100) + "%";
                    }
                    else
                    {
                        dr["PERCENT"] = "0.000%";
                    }
                    dt.Rows.Add(dr);

                    // After the last row the open groups are closed here, because no later row
                    // exists to trigger the change tests. Since i > 0 is required, a one-row list
                    // gets no subtotals, and an empty list gets no data rows.
                    if (i == dtDLRInfo.Rows.Count - 1 && i > 0)
                    {
                        DataRow dr1 = dt.NewRow();
                        dr1["AREA_NAME"] = dtDLRInfo.Rows[i]["AREA_NAME"];
                        dr1["BIG_AREA_NAME"] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                        dr1["SMALL_AREA_NAME"] = dtDLRInfo.Rows[i]["SMALL_AREA_NAME"];
                        dr1["PROVINCE_NAME"] = dtDLRInfo.Rows[i]["PROVINCE_NAME"];
                        dr1["CITY_NAME"] = dtDLRInfo.Rows[i]["CITY_NAME"];
                        dr1["PARENT_NAME"] = dtDLRInfo.Rows[i]["PARENT_NAME"];
                        dr1["CHILD_NAME"] = "小计";
                        dr1["NET_STATE"] = "小计";
                        dr1["NET_TYPE"] = "小计";

                        int iNum = GetSumByParentDLR(dtOrderInfo, dr1["AREA_NAME"].ToString().Trim(), dr1["BIG_AREA_NAME"].ToString().Trim(),
                            dr1["SMALL_AREA_NAME"].ToString().Trim(), dr1["PROVINCE_NAME"].ToString().Trim(), dr1["CITY_NAME"].ToString().Trim(),
                            dr1["PARENT_NAME"].ToString().Trim());
                        dr1["NUM"] = iNum;

                        int BigAreaSum = GetSumByBigArea(dtOrderInfo, dr1["AREA_NAME"].ToString().Trim(), dr1["BIG_AREA_NAME"].ToString().Trim());
                        if (BigAreaSum != 0)
                        {
                            dr1["PERCENT"] = (Math.Round((Convert.ToDouble(iNum) / Convert.ToDouble(BigAreaSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            dr1["PERCENT"] = "0.000%";
                        }

                        dt.Rows.Add(dr1);

                        DataRow dr2 = dt.NewRow();
                        dr2["AREA_NAME"] = dtDLRInfo.Rows[i]["AREA_NAME"];
                        dr2["BIG_AREA_NAME"] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                        dr2["SMALL_AREA_NAME"] = "小计";
                        dr2["PROVINCE_NAME"] = "小计";
                        dr2["CITY_NAME"] = "小计";
                        dr2["PARENT_NAME"] = "小计";
                        dr2["CHILD_NAME"] = "小计";
                        dr2["NET_STATE"] = "小计";
                        dr2["NET_TYPE"] = "小计";
                        dr2["NUM"] = GetSumByBigArea(dtOrderInfo, dr2["AREA_NAME"].ToString().Trim(), dr2["BIG_AREA_NAME"].ToString().Trim());
                        dr2["PERCENT"] = "";

                        dt.Rows.Add(dr2);
                    }
                }

                // 'Other' row: NUM is the total of QueryOrderByPV, and PERCENT compares it with
                // all listed orders plus the PV orders. That combined figure, sumAll1, also
                // becomes the grand total, whose PERCENT is left unset.
                if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                {
                    DataTable dtPV = QueryOrderByPV(dicData);

                    DataRow dr1 = dt.NewRow();
                    dr1["AREA_NAME"] = "其他";
                    dr1["BIG_AREA_NAME"] = "其他";
                    dr1["SMALL_AREA_NAME"] = "其他";
                    dr1["PROVINCE_NAME"] = "其他";
                    dr1["CITY_NAME"] = "其他";
                    dr1["PARENT_NAME"] = "其他";
                    dr1["CHILD_NAME"] = "其他";
                    dr1["NET_STATE"] = "其他";
                    dr1["NET_TYPE"] = "其他";
                    dr1["NUM"] = GetSumByPV(dtPV);
                    // Example: 30 listed orders and 10 PV orders give sumAll1 = 40 and an 'other'
                    // share of 10 / 40 = 0.25, shown as "25%".
                    int sumAll1 = GetSumOrder(dtOrderInfo) + GetSumByPV(dtPV);
                    if (sumAll1 != 0)
                    {
                        dr1["PERCENT"] = (Math.Round(Convert.ToDouble(dr1["NUM"]) / sumAll1, 5) * 100) + "%";
                    }
                    else
                    {
                        dr1["PERCENT"] = "0.000%";
                    }
                    dt.Rows.Add(dr1);

                    DataRow dr2 = dt.NewRow();
                    dr2["AREA_NAME"] = "总计";
                    dr2["BIG_AREA_NAME"] = "总计";
                    dr2["SMALL_AREA_NAME"] = "总计";
                    dr2["PROVINCE_NAME"] = "总计";
                    dr2["CITY_NAME"] = "总计";
                    dr2["PARENT_NAME"] = "总计";
                    dr2["CHILD_NAME"] = "总计";
                    dr2["NET_STATE"] = "总计";
                    dr2["NET_TYPE"] = "总计";
                    dr2["NUM"] = sumAll1;
                    dt.Rows.Add(dr2);
                }
                else
                {
                    // Without parent rows there is no PV query, so the grand total is the sum of
                    // dtOrderInfo alone and no 'other' row is written.
                    DataRow dr1 = dt.NewRow();
                    dr1["AREA_NAME"] = "总计";
                    dr1["BIG_AREA_NAME"] = "总计";
                    dr1["SMALL_AREA_NAME"] = "总计";
                    dr1["PROVINCE_NAME"] = "总计";
                    dr1["CITY_NAME"] = "总计";
                    dr1["PARENT_NAME"] = "总计";
                    dr1["CHILD_NAME"] = "总计";
                    dr1["NET_STATE"] = "总计";
                    dr1["NET_TYPE"] = "总计";
                    dr1["NUM"] = GetSumOrder(dtOrderInfo);
                    dt.Rows.Add(dr1);
                }
            }
            else if (strShowType == "2")//车系型
            {
                DataTable dtCarSeries = GetCarSeriesInfo(dicData);

                // Example: 3 car series give 9 + 3 * 2 + 2 = 17 columns. Series j sits at index 9
                // + 2j with its share at 10 + 2j, the total at 15 and the total share at 16.
                int iColCount = 9 + dtCarSeries.Rows.Count * 2 + 2;
                for (int i = 0; i < iColCount; i++)
                {
                    dt.Columns.Add("COLUMN" + (i + 1));
                }
                DataRow newrow = dt.NewRow();
                newrow[0] = "地区";
                newrow[1] = "大区";
                newrow[2] = "小区";
                newrow[3] = "省份";
                newrow[4] = "城市";
                newrow[5] = "一级网点";
                newrow[6] = "二级网点";
                newrow[7] = "网点状态";
                newrow[8] = "网点类型";

                for (int i = 0; i < dtCarSeries.Rows.Count; i++)
                {
                    // The header order follows GetCarSeriesInfo's CAR_SERIES_ORDER_NO ordering;
                    // every later row fills its series cells by the same index j.
                    newrow[9 + i * 2] = dtCarSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    newrow[9 + i * 2 + 1] = "占比";
                }
                newrow[iColCount - 2] = "总计";
                newrow[iColCount - 1] = "总占比";

                dt.Rows.Add(newrow);


                // The group detection is the same walk as in the flat layout; only the per-series
                // cells differ.
                for (int i = 0; i < dtDLRInfo.Rows.Count; i++)
                {
                    if (i > 0 && dtDLRInfo.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtDLRInfo.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = dtDLRInfo.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = dtDLRInfo.Rows[i - 1]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRInfo.Rows[i - 1]["PROVINCE_NAME"];
                        dr[4] = dtDLRInfo.Rows[i - 1]["CITY_NAME"];
                        dr[5] = dtDLRInfo.Rows[i - 1]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";

                        // Parent subtotal series cells hold the parent group's count per car
                        // series. Their share cells stay empty, and only the total share, parent
                        // over big area, is filled.
                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            dr[9 + j * 2] = GetSumByParentDLRAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                            dr[5].ToString().Trim(), dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());

                            dr[9 + j * 2 + 1] = "";
                        }

                        int iNum = GetSumByParentDLR(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        dr[iColCount - 2] = iNum;

                        int BigAreaSum = GetSumByBigArea(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                        if (BigAreaSum != 0)
                        {
                            dr[iColCount - 1] = (Math.Round((Convert.ToDouble(iNum) / Convert.ToDouble(BigAreaSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            dr[iColCount - 1] = "0.000%";
                        }

                        dt.Rows.Add(dr);
                    }
                    if (i > 0 && dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtDLRInfo.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = dtDLRInfo.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = "小计";
                        dr[3] = "小计";
                        dr[4] = "小计";
                        dr[5] = "小计";
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";

                        // Big-area subtotal series cells sum by area, big area and series. As in
                        // the flat layout, this row has no shares.
                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            dr[9 + j * 2] = GetSumByBigAreaAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                 dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());

                            dr[9 + j * 2 + 1] = "";
                        }

                        dr[iColCount - 2] = GetSumByBigArea(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                        dr[iColCount - 1] = "";

                        dt.Rows.Add(dr);
                    }

                    DataRow dr2 = dt.NewRow();
                    dr2[0] = dtDLRInfo.Rows[i]["AREA_NAME"];
                    dr2[1] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                    dr2[2] = dtDLRInfo.Rows[i]["SMALL_AREA_NAME"];
                    dr2[3] = dtDLRInfo.Rows[i]["PROVINCE_NAME"];
                    dr2[4] = dtDLRInfo.Rows[i]["CITY_NAME"];
                    dr2[5] = dtDLRInfo.Rows[i]["PARENT_NAME"];
                    dr2[6] = dtDLRInfo.Rows[i]["CHILD_NAME"];
                    dr2[7] = dtDLRInfo.Rows[i]["NET_STATE"];
                    dr2[8] = dtDLRInfo.Rows[i]["NET_TYPE"];

                    // The total is written before the series loop, because each series share is
                    // divided by it.
                    dr2[iColCount - 2] = GetSumbyDLR(dtOrderInfo, dtDLRInfo.Rows[i]["DLR_ID"].ToString().Trim());
                    for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                    {
                        dr2[9 + j * 2] = GetSumBySeries(dtOrderInfo, dtDLRInfo.Rows[i]["DLR_ID"].ToString().Trim(),
                         dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());//单个车系的订单量

                        // The test compares the text of the total, which is "0" when the dealer
                        // has no orders; a zero total gives "0.000%" instead of a division.
                        if (dr2[iColCount - 2].ToString().Trim() != "0")
                        {
                            // dr2[8 + j * 2 + 1] is the same cell as dr2[9 + j * 2], the series
                            // count just written. For example, a series count of 1 against a total
                            // of 4 gives 0.25, shown as "25%".
                            dr2[9 + j * 2 + 1] = (Math.Round(Convert.ToDouble(dr2[8 + j * 2 + 1]) / Convert.ToDouble(dr2[iColCount - 2]), 5) * 100) + "%";
                        }
                        else
                        {
                            dr2[9 + j * 2 + 1] = "0.000%";
                        }

                    }

                    // The total share is the dealer's total over its parent group's total, matched
                    // by the six names.
                    int ParentNum = GetSumByParentDLR(dtOrderInfo, dr2[0].ToString().Trim(), dr2[1].ToString().Trim(),
                            dr2[2].ToString().Trim(), dr2[3].ToString().Trim(), dr2[4].ToString().Trim(),
                            dr2[5].ToString().Trim());
                    if (ParentNum != 0)
                    {
                        dr2[iColCount - 1] = (Math.Round(Convert.ToDouble(dr2[iColCount - 2]) / Convert.ToDouble(ParentNum), 5) * 100) + "%";
                    }
                    else
                    {
                        dr2[iColCount - 1] = "0.000%";
                    }

                    dt.Rows.Add(dr2);

                    // The last row closes its parent and big-area groups, as in the flat layout,
                    // including the per-series sums.
                    if (i == dtDLRInfo.Rows.Count - 1 && i > 0)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = dtDLRInfo.Rows[i]["AREA_NAME"];
                        dr[1] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                        dr[2] = dtDLRInfo.Rows[i]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRInfo.Rows[i]["PROVINCE_NAME"];
                        dr[4] = dtDLRInfo.Rows[i]["CITY_NAME"];
                        dr[5] = dtDLRInfo.Rows[i]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";

                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            dr[9 + j * 2] = GetSumByParentDLRAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                            dr[5].ToString().Trim(), dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());

                            dr[9 + j * 2 + 1] = "";
                        }

                        int iNum = GetSumByParentDLR(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        dr[iColCount - 2] = iNum;

                        int BigAreaSum = GetSumByBigArea(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                        if (BigAreaSum != 0)
                        {
                            dr[iColCount - 1] = (Math.Round((Convert.ToDouble(iNum) / Convert.ToDouble(BigAreaSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            dr[iColCount - 1] = "0.000%";
                        }

                        dt.Rows.Add(dr);

                        DataRow dr1 = dt.NewRow();
                        dr1[0] = dtDLRInfo.Rows[i]["AREA_NAME"];
                        dr1[1] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                        dr1[2] = "小计";
                        dr1[3] = "小计";
                        dr1[4] = "小计";
                        dr1[5] = "小计";
                        dr1[6] = "小计";
                        dr1[7] = "小计";
                        dr1[8] = "小计";

                        for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                        {
                            dr1[9 + j * 2] = GetSumByBigAreaAndSeries(dtOrderInfo, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(),
                                 dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());

                            dr1[9 + j * 2 + 1] = "";
                        }

                        dr1[iColCount - 2] = GetSumByBigArea(dtOrderInfo, dr1[0].ToString().Trim(), dr1[1].ToString().Trim());
                        dr1[iColCount - 1] = "";

                        dt.Rows.Add(dr1);
                    }
                }

                // 'Other' row: per-series PV counts, each share measured against the PV total, and
                // a total share measured against sumAll1.
                if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                {
                    DataTable dtPV = QueryOrderByPV(dicData);
                    DataRow drPV = dt.NewRow();

                    drPV[0] = "其他";
                    drPV[1] = "其他";
                    drPV[2] = "其他";
                    drPV[3] = "其他";
                    drPV[4] = "其他";
                    drPV[5] = "其他";
                    drPV[6] = "其他";
                    drPV[7] = "其他";
                    drPV[8] = "其他";

                    drPV[iColCount - 2] = GetSumByPV(dtPV);

                    int sumAll1 = GetSumOrder(dtOrderInfo) + GetSumByPV(dtPV);
                    if (sumAll1 != 0)
                    {
                        drPV[iColCount - 1] = (Math.Round(Convert.ToDouble(drPV[iColCount - 2]) / sumAll1, 5) * 100) + "%";
                    }
                    else
                    {
                        drPV[iColCount - 1] = "0.000%";
                    }

                    for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                    {
                        string SeriesCode = dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                        drPV[9 + j * 2] = GetSumByPVAndSeries(dtPV, SeriesCode);
                        // The per-series shares here divide by the PV total in drPV, not by
                        // sumAll1; a PV total of "0" gives "0.000%".
                        if (drPV[iColCount - 2].ToString().Trim() != "0")
                        {
                            drPV[9 + j * 2 + 1] = (Math.Round(Convert.ToDouble(drPV[9 + j * 2]) / Convert.ToDouble(drPV[iColCount - 2]), 5) * 100) + "%";
                        }
                        else
                        {
                            drPV[9 + j * 2 + 1] = "0.000%";
                        }
                    }

                    dt.Rows.Add(drPV);


                    // The grand total adds PV and listed orders per series; its share cells stay
                    // unset.
                    DataRow drPV1 = dt.NewRow();

                    drPV1[0] = "总计";
                    drPV1[1] = "总计";
                    drPV1[2] = "总计";
                    drPV1[3] = "总计";
                    drPV1[4] = "总计";
                    drPV1[5] = "总计";
                    drPV1[6] = "总计";
                    drPV1[7] = "总计";
                    drPV1[8] = "总计";

                    drPV1[iColCount - 2] = sumAll1;

                    for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                    {
                        string SeriesCode = dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                        drPV1[9 + j * 2] = GetSumByPVAndSeries(dtPV, SeriesCode) + GetSumOrderBySeries(dtOrderInfo, SeriesCode);
                    }

                    dt.Rows.Add(drPV1);
                }
                else
                {
                    // Without parent rows, the grand total and its per-series cells come from
                    // dtOrderInfo only.
                    DataRow dr1 = dt.NewRow();
                    dr1[0] = "总计";
                    dr1[1] = "总计";
                    dr1[2] = "总计";
                    dr1[3] = "总计";
                    dr1[4] = "总计";
                    dr1[5] = "总计";
                    dr1[6] = "总计";
                    dr1[7] = "总计";
                    dr1[8] = "总计";

                    dr1[iColCount - 2] = GetSumOrder(dtOrderInfo);
                    for (int j = 0; j < dtCarSeries.Rows.Count; j++)
                    {
                        string SeriesCode = dtCarSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                        dr1[9 + j * 2] = GetSumOrderBySeries(dtOrderInfo, SeriesCode);
                    }

                    dt.Rows.Add(dr1);
                }
            }
            else if (strShowType == "3")//基准车系型
            {
                DataTable dtCarSeries = GetCarSeriesInfo(dicData);
                DataTable dtBaseSeries = GetBaseSeriesInfo(dicData);

                // Example: base pairs (X,X1), (X,X2), (Y,Y1) with car series X and Y give 9 + 2 *
                // 2 + 3 * 2 + 2 = 21 columns. X1 takes 9-10, X2 11-12 and X's subtotal 13-14; Y1
                // takes 15-16 and Y's subtotal 17-18; the total and total share take 19-20.
                int iColCount = 9 + dtCarSeries.Rows.Count * 2 + dtBaseSeries.Rows.Count * 2 + 2;
                for (int i = 0; i < iColCount; i++)
                {
                    dt.Columns.Add("COLUMN" + (i + 1));
                }
                DataRow newrow0 = dt.NewRow();
                DataRow newrow = dt.NewRow();
                newrow0[0] = "地区";
                newrow0[1] = "大区";
                newrow0[2] = "小区";
                newrow0[3] = "省份";
                newrow0[4] = "城市";
                newrow0[5] = "一级网点";
                newrow0[6] = "二级网点";
                newrow0[7] = "网点状态";
                newrow0[8] = "网点类型";

                newrow[0] = "地区";
                newrow[1] = "大区";
                newrow[2] = "小区";
                newrow[3] = "省份";
                newrow[4] = "城市";
                newrow[5] = "一级网点";
                newrow[6] = "二级网点";
                newrow[7] = "网点状态";
                newrow[8] = "网点类型";

                // iColindex is the running offset: 9 plus 2 for every subtotal pair already
                // inserted. Base pair i therefore lands at iColindex + 2i, and a subtotal pair
                // goes right after it.
                int iColindex = 9;

                for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                {
                    string baseSeriesCode = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                    string seriesCode = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                    newrow0[iColindex + i * 2] = baseSeriesCode;
                    newrow0[iColindex + i * 2 + 1] = "占比";

                    // The upper header row repeats the car series code over each base, share and
                    // subtotal cell, grouping them under one series.
                    newrow[iColindex + i * 2] = seriesCode;
                    newrow[iColindex + i * 2 + 1] = seriesCode;


                    // A subtotal pair follows the last base series, and every base series whose
                    // next neighbour belongs to another car series.
                    if (i == dtBaseSeries.Rows.Count - 1)
                    {
                        newrow0[iColindex + i * 2 + 2] = "小计";
                        newrow0[iColindex + i * 2 + 3] = "小计占比";

                        newrow[iColindex + i * 2 + 2] = seriesCode;
                        newrow[iColindex + i * 2 + 3] = seriesCode;

                        iColindex += 2;
                    }
                    else
                    {
                        if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                        {
                            newrow0[iColindex + i * 2 + 2] = "小计";
                            newrow0[iColindex + i * 2 + 3] = "小计占比";

                            newrow[iColindex + i * 2 + 2] = seriesCode;
                            newrow[iColindex + i * 2 + 3] = seriesCode;

                            iColindex += 2;
                        }
                    }
                }

                newrow0[iColCount - 2] = "总计";
                newrow0[iColCount - 1] = "总占比";
                newrow[iColCount - 2] = "总计";
                newrow[iColCount - 1] = "总占比";

                // newrow, with the car series codes, is added before newrow0, with the base codes
                // and share labels, so the series row is the top header.
                dt.Rows.Add(newrow);
                dt.Rows.Add(newrow0);

                for (int i = 0; i < dtDLRInfo.Rows.Count; i++)
                {
                    // dlrID is read once per dealer and used for every base and series sum in this
                    // row.
                    string dlrID = dtDLRInfo.Rows[i]["DLR_ID"].ToString().Trim();

                    if (i > 0 && dtDLRInfo.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtDLRInfo.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = dtDLRInfo.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = dtDLRInfo.Rows[i - 1]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRInfo.Rows[i - 1]["PROVINCE_NAME"];
                        dr[4] = dtDLRInfo.Rows[i - 1]["CITY_NAME"];
                        dr[5] = dtDLRInfo.Rows[i - 1]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";

                        // iColindex is reset to 9 for each row, so the positions are recomputed
                        // exactly as for the header.
                        iColindex = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                            // Each base cell holds the parent group's count for that car and base
                            // series; its share cell stays empty.
                            dr[iColindex + j * 2] = GetSumByParentDLRAndBaseSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim(),
                                seriesCode, baseSeriesCode); ;

                            dr[iColindex + j * 2 + 1] = "";

                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                // The subtotal cell sums the parent group's rows for the whole car
                                // series from dtOrderInfo, independently of the base cells.
                                dr[iColindex + j * 2 + 2] = GetSumByParentDLRAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                                    dr[5].ToString().Trim(), seriesCode);

                                iColindex += 2;
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    dr[iColindex + j * 2 + 2] = GetSumByParentDLRAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                                    dr[5].ToString().Trim(), seriesCode);

                                    iColindex += 2;
                                }
                            }
                        }

                        // The total and total share of a parent subtotal follow the same rule as
                        // in the other layouts: parent sum over big-area sum.
                        int iNum = GetSumByParentDLR(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        dr[iColCount - 2] = iNum;

                        int BigAreaSum = GetSumByBigArea(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                        if (BigAreaSum != 0)
                        {
                            dr[iColCount - 1] = (Math.Round((Convert.ToDouble(iNum) / Convert.ToDouble(BigAreaSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            dr[iColCount - 1] = "0.000%";
                        }

                        dt.Rows.Add(dr);
                    }
                    if (i > 0 && dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtDLRInfo.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = dtDLRInfo.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRInfo.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = "小计";
                        dr[3] = "小计";
                        dr[4] = "小计";
                        dr[5] = "小计";
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";

                        iColindex = 9;

                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                            // Big-area subtotals sum by area and big-area name per car and base
                            // series, and leave every share cell empty.
                            dr[iColindex + j * 2] = GetSumByBigAreaAndBaseSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            seriesCode, baseSeriesCode); ;

                            dr[iColindex + j * 2 + 1] = "";

                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                dr[iColindex + j * 2 + 2] = GetSumByBigAreaAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                seriesCode);

                                dr[iColindex + j * 2 + 3] = "";

                                iColindex += 2;
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    dr[iColindex + j * 2 + 2] = GetSumByBigAreaAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    seriesCode);

                                    dr[iColindex + j * 2 + 3] = "";

                                    iColindex += 2;
                                }
                            }

                        }

                        dr[iColCount - 2] = GetSumByBigArea(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                        dr[iColCount - 1] = "";

                        dt.Rows.Add(dr);
                    }


                    DataRow dr2 = dt.NewRow();
                    dr2[0] = dtDLRInfo.Rows[i]["AREA_NAME"];
                    dr2[1] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                    dr2[2] = dtDLRInfo.Rows[i]["SMALL_AREA_NAME"];
                    dr2[3] = dtDLRInfo.Rows[i]["PROVINCE_NAME"];
                    dr2[4] = dtDLRInfo.Rows[i]["CITY_NAME"];
                    dr2[5] = dtDLRInfo.Rows[i]["PARENT_NAME"];
                    dr2[6] = dtDLRInfo.Rows[i]["CHILD_NAME"];
                    dr2[7] = dtDLRInfo.Rows[i]["NET_STATE"];
                    dr2[8] = dtDLRInfo.Rows[i]["NET_TYPE"];

                    // The dealer total is written first, because the subtotal shares below divide
                    // by it.
                    dr2[iColCount - 2] = GetSumbyDLR(dtOrderInfo, dlrID);

                    iColindex = 9;

                    for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                    {
                        string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                        string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                        // iSum is the dealer's count for the whole car series. It is the
                        // denominator of each base-series share and the value of that car series'
                        // subtotal cell.
                        int iSum = GetSumBySeries(dtOrderInfo, dlrID, seriesCode);

                        dr2[iColindex + j * 2] = GetSumByBaseSeries(dtOrderInfo, dlrID, seriesCode, baseSeriesCode); ;
                        if (iSum != 0)
                        {
                            // Example: a base count of 1 within a car series total of 4 gives
                            // 0.25, shown as "25%".
                            dr2[iColindex + j * 2 + 1] = (Math.Round((Convert.ToDouble(dr2[iColindex + j * 2]) / Convert.ToDouble(iSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            dr2[iColindex + j * 2 + 1] = "0.000%";
                        }


                        // The subtotal share is the car series count over the dealer's total. A
                        // dealer total of "0" gives "0.000%".
                        if (j == (dtBaseSeries.Rows.Count - 1))
                        {
                            dr2[iColindex + j * 2 + 2] = iSum;
                            if (dr2[iColCount - 2].ToString().Trim() != "0")
                            {
                                dr2[iColindex + j * 2 + 3] = (Math.Round((Convert.ToDouble(iSum) / Convert.ToDouble(dr2[iColCount - 2])), 5) * 100) + "%";
                            }
                            else
                            {
                                dr2[iColindex + j * 2 + 3] = "0.000%";
                            }
                            iColindex += 2;
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                dr2[iColindex + j * 2 + 2] = iSum;
                                if (dr2[iColCount - 2].ToString().Trim() != "0")
                                {
                                    dr2[iColindex + j * 2 + 3] = (Math.Round((Convert.ToDouble(iSum) / Convert.ToDouble(dr2[iColCount - 2])), 5) * 100) + "%";
                                }
                                else
                                {
                                    dr2[iColindex + j * 2 + 3] = "0.000%";
                                }
                                iColindex += 2;
                            }
                        }
                    }

                    // The total share of a dealer row is its total over the parent group's total.
                    int ParentNum = GetSumByParentDLR(dtOrderInfo, dr2[0].ToString().Trim(), dr2[1].ToString().Trim(),
                            dr2[2].ToString().Trim(), dr2[3].ToString().Trim(), dr2[4].ToString().Trim(),
                            dr2[5].ToString().Trim());
                    if (ParentNum != 0)
                    {
                        dr2[iColCount - 1] = (Math.Round(Convert.ToDouble(dr2[iColCount - 2]) / Convert.ToDouble(ParentNum), 5) * 100) + "%";
                    }
                    else
                    {
                        dr2[iColCount - 1] = "0.000%";
                    }

                    dt.Rows.Add(dr2);

                    // The last row closes its parent and big-area groups with the same per-base
                    // and per-series cells as the subtotals above.
                    if (i == dtDLRInfo.Rows.Count - 1 && i > 0)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = dtDLRInfo.Rows[i]["AREA_NAME"];
                        dr[1] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                        dr[2] = dtDLRInfo.Rows[i]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRInfo.Rows[i]["PROVINCE_NAME"];
                        dr[4] = dtDLRInfo.Rows[i]["CITY_NAME"];
                        dr[5] = dtDLRInfo.Rows[i]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";

                        iColindex = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                            dr[iColindex + j * 2] = GetSumByParentDLRAndBaseSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(), dr[5].ToString().Trim(),
                            seriesCode, baseSeriesCode); ;

                            dr[iColindex + j * 2 + 1] = "";

                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                dr[iColindex + j * 2 + 2] = GetSumByParentDLRAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                                dr[5].ToString().Trim(), seriesCode);

                                iColindex += 2;
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    dr[iColindex + j * 2 + 2] = GetSumByParentDLRAndSeries(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                                    dr[5].ToString().Trim(), seriesCode);

                                    iColindex += 2;
                                }
                            }

                        }

                        int iNum = GetSumByParentDLR(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(), dr[3].ToString().Trim(), dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        dr[iColCount - 2] = iNum;

                        int BigAreaSum = GetSumByBigArea(dtOrderInfo, dr[0].ToString().Trim(), dr[1].ToString().Trim());
                        if (BigAreaSum != 0)
                        {
                            dr[iColCount - 1] = (Math.Round((Convert.ToDouble(iNum) / Convert.ToDouble(BigAreaSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            dr[iColCount - 1] = "0.000%";
                        }

                        dt.Rows.Add(dr);

                        DataRow dr1 = dt.NewRow();
                        dr1[0] = dtDLRInfo.Rows[i]["AREA_NAME"];
                        dr1[1] = dtDLRInfo.Rows[i]["BIG_AREA_NAME"];
                        dr1[2] = "小计";
                        dr1[3] = "小计";
                        dr1[4] = "小计";
                        dr1[5] = "小计";
                        dr1[6] = "小计";
                        dr1[7] = "小计";
                        dr1[8] = "小计";

                        iColindex = 9;

                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                            dr1[iColindex + j * 2] = GetSumByBigAreaAndBaseSeries(dtOrderInfo, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(),
                            seriesCode, baseSeriesCode); ;

                            dr1[iColindex + j * 2 + 1] = "";

                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                dr1[iColindex + j * 2 + 2] = GetSumByBigAreaAndSeries(dtOrderInfo, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(),
                                seriesCode);

                                dr1[iColindex + j * 2 + 3] = "";

                                iColindex += 2;
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    dr1[iColindex + j * 2 + 2] = GetSumByBigAreaAndSeries(dtOrderInfo, dr1[0].ToString().Trim(), dr1[1].ToString().Trim(),
                                    seriesCode);

                                    dr1[iColindex + j * 2 + 3] = "";

                                    iColindex += 2;
                                }
                            }

                        }

                        dr1[iColCount - 2] = GetSumByBigArea(dtOrderInfo, dr1[0].ToString().Trim(), dr1[1].ToString().Trim());
                        dr1[iColCount - 1] = "";

                        dt.Rows.Add(dr1);
                    }
                }

                // 'Other' row with PV counts per base series. Base shares divide by the PV count
                // of their car series, and subtotal shares divide by the PV total.
                if (dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
                {
                    DataTable dtPV = QueryOrderByPV(dicData);
                    DataRow drPV = dt.NewRow();

                    drPV[0] = "其他";
                    drPV[1] = "其他";
                    drPV[2] = "其他";
                    drPV[3] = "其他";
                    drPV[4] = "其他";
                    drPV[5] = "其他";
                    drPV[6] = "其他";
                    drPV[7] = "其他";
                    drPV[8] = "其他";

                    drPV[iColCount - 2] = GetSumByPV(dtPV);

                    int sumAll1 = GetSumOrder(dtOrderInfo) + GetSumByPV(dtPV);
                    if (sumAll1 != 0)
                    {
                        drPV[iColCount - 1] = (Math.Round(Convert.ToDouble(drPV[iColCount - 2]) / sumAll1, 5) * 100) + "%";
                    }
                    else
                    {
                        drPV[iColCount - 1] = "0.000%";
                    }

                    iColindex = 9;

                    for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                    {
                        string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                        string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                        // iSum is the PV count for the whole car series; it feeds both the base
                        // shares and the subtotal cell.
                        int iSum = GetSumByPVAndSeries(dtPV, seriesCode);

                        drPV[iColindex + j * 2] = GetSumByPVAndBaseSeries(dtPV, seriesCode, baseSeriesCode); ;
                        if (iSum != 0)
                        {
                            drPV[iColindex + j * 2 + 1] = (Math.Round((Convert.ToDouble(drPV[iColindex + j * 2]) / Convert.ToDouble(iSum)), 5) * 100) + "%";
                        }
                        else
                        {
                            drPV[iColindex + j * 2 + 1] = "0.000%";
                        }


                        if (j == (dtBaseSeries.Rows.Count - 1))
                        {
                            drPV[iColindex + j * 2 + 2] = iSum;
                            if (drPV[iColCount - 2].ToString().Trim() != "0")
                            {
                                // The subtotal cell was just set to iSum, so this is the car
                                // series' PV count over the PV total.
                                drPV[iColindex + j * 2 + 3] = (Math.Round((Convert.ToDouble(drPV[iColindex + j * 2 + 2]) / Convert.ToDouble(drPV[iColCount - 2])), 5) * 100) + "%";
                            }
                            else
                            {
                                drPV[iColindex + j * 2 + 3] = "0.000%";
                            }

                            iColindex += 2;
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                drPV[iColindex + j * 2 + 2] = iSum;
                                if (drPV[iColCount - 2].ToString().Trim() != "0")
                                {
                                    drPV[iColindex + j * 2 + 3] = (Math.Round((Convert.ToDouble(drPV[iColindex + j * 2 + 2]) / Convert.ToDouble(drPV[iColCount - 2])), 5) * 100) + "%";
                                }
                                else
                                {
                                    drPV[iColindex + j * 2 + 3] = "0.000%";
                                }
                                iColindex += 2;
                            }
                        }
                    }

                    dt.Rows.Add(drPV);


                    // The grand total adds PV and listed orders per base series and per car series
                    // subtotal; its share cells stay unset.
                    DataRow drPV1 = dt.NewRow();

                    drPV1[0] = "总计";
                    drPV1[1] = "总计";
                    drPV1[2] = "总计";
                    drPV1[3] = "总计";
                    drPV1[4] = "总计";
                    drPV1[5] = "总计";
                    drPV1[6] = "总计";
                    drPV1[7] = "总计";
                    drPV1[8] = "总计";

                    drPV1[iColCount - 2] = sumAll1;

                    iColindex = 9;
                    for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                    {
                        string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                        string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();


                        drPV1[iColindex + j * 2] = GetSumByPVAndBaseSeries(dtPV, seriesCode, baseSeriesCode) +
                            GetSumOrderByBaseSeries(dtOrderInfo, seriesCode, baseSeriesCode);


                        if (j == (dtBaseSeries.Rows.Count - 1))
                        {
                            drPV1[iColindex + j * 2 + 2] = GetSumByPVAndSeries(dtPV, seriesCode) + GetSumOrderBySeries(dtOrderInfo, seriesCode);

                            iColindex += 2;
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                drPV1[iColindex + j * 2 + 2] = GetSumByPVAndSeries(dtPV, seriesCode) + GetSumOrderBySeries(dtOrderInfo, seriesCode);

                                iColindex += 2;
                            }
                        }

                    }

                    dt.Rows.Add(drPV1);
                }

                else
                {
                    // Without parent rows, every sum in the grand total comes from dtOrderInfo
                    // only.
                    DataRow dr1 = dt.NewRow();
                    dr1[0] = "总计";
                    dr1[1] = "总计";
                    dr1[2] = "总计";
                    dr1[3] = "总计";
                    dr1[4] = "总计";
                    dr1[5] = "总计";
                    dr1[6] = "总计";
                    dr1[7] = "总计";
                    dr1[8] = "总计";

                    dr1[iColCount - 2] = GetSumOrder(dtOrderInfo);

                    iColindex = 9;
                    for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                    {
                        string baseSeriesCode = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                        string seriesCode = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                        dr1[iColindex + j * 2] = GetSumOrderByBaseSeries(dtOrderInfo, seriesCode, baseSeriesCode);

                        if (j == (dtBaseSeries.Rows.Count - 1))
                        {
                            dr1[iColindex + j * 2 + 2] = GetSumOrderBySeries(dtOrderInfo, seriesCode);

                            iColindex += 2;
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                dr1[iColindex + j * 2 + 2] = GetSumOrderBySeries(dtOrderInfo, seriesCode);

                                iColindex += 2;
                            }
                        }

                    }

                    dt.Rows.Add(dr1);
                }

            }
            else
            {
                // Detail mode returns the detail query's table unchanged. NET_TYPE '1' selects
                // second-level dealers, '2' pact companies, and anything else both. With the
                // parent flag, each adds top-level dealers' own orders.
                if (strNetType == "1")
                {
                    dt = QueryOrderDetailByChild(dicData);
                }
                else if (strNetType == "2")
                {
                    dt = QueryOrderDetailByCompany(dicData);
                }
                else
                {
                    dt = QueryOrderDetailByNet(dicData);
                }
            }

            return dt;
        }

        /// <summary>
        /// Sums NUM over rows whose six location and parent names equal the arguments, using
        /// DataTable.Select with each value placed inside quotes in the filter text. Returns 0 for
        /// a null or empty table, or when no row matches. Every matched NUM must convert to an int.
        /// </summary>
        private int GetSumByParentDLR(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName, string strProviceName, string strCityName, string strDLRName)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND SMALL_AREA_NAME ='" +
                    strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName + "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Same six-name match as GetSumByParentDLR, narrowed to one CAR_SERIES_CODE.
        /// </summary>
        private int GetSumByParentDLRAndSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName, string strProviceName, string strCityName, string strDLRName, string strSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND SMALL_AREA_NAME ='" +
                    strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName + "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName + "' AND CAR_SERIES_CODE ='"
                    + strSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }


        /// <summary>
        /// Same match, narrowed to one car series and base series pair.
        /// </summary>
        private int GetSumByParentDLRAndBaseSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSmallAreaName, string strProviceName, string strCityName, string strDLRName, string strSeriesCode, string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND SMALL_AREA_NAME ='" +
                    strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName + "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName + "' AND CAR_SERIES_CODE ='"
                    + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums NUM for one DLR_ID. The order queries alias both dealer ids and company ids to this
        /// column, so the same helper serves dealer rows and pact-company rows.
        /// </summary>
        private int GetSumbyDLR(DataTable dt, string strDLRID)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" DLR_ID ='" + strDLRID + "'");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums one dealer's NUM for a single car series; 0 when nothing matches.
        /// </summary>
        private int GetSumBySeries(DataTable dt, string strDLRID, string strSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums one dealer's NUM for a single car and base series pair.
        /// </summary>
        private int GetSumByBaseSeries(DataTable dt, string strDLRID, string strSeriesCode, string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '" + strBaseSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums NUM over every row of the given area and big area, across all parents; this is the
        /// denominator of the parent subtotal shares.
        /// </summary>
        private int GetSumByBigArea(DataTable dt, string strAreaName, string strBigAreaName)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Big-area sum narrowed to one car series.
        /// </summary>
        private int GetSumByBigAreaAndSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Big-area sum narrowed to one car and base series pair.
        /// </summary>
        private int GetSumByBigAreaAndBaseSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSeriesCode, string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums NUM over every row of the PV table; 0 for a null or empty table.
        /// </summary>
        private int GetSumByPV(DataTable dt)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    iSum += Convert.ToInt32(row["NUM"]);
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums PV NUM for one car series.
        /// </summary>
        private int GetSumByPVAndSeries(DataTable dt, string strSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums PV NUM for one car and base series pair.
        /// </summary>
        private int GetSumByPVAndBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums NUM over every order row. In the summary layouts this is the grand total, or the
        /// listed part of sumAll1.
        /// </summary>
        private int GetSumOrder(DataTable dt)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    iSum += Convert.ToInt32(row["NUM"]);
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums order NUM for one car series across all dealers.
        /// </summary>
        private int GetSumOrderBySeries(DataTable dt, string strSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Sums order NUM for one car and base series pair across all dealers.
        /// </summary>
        private int GetSumOrderByBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] dr = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (dr != null && dr.Length > 0)
                {
                    foreach (DataRow row in dr)
                    {
                        iSum += Convert.ToInt32(row["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Per-order detail for second-level dealers. Each report row's sale order names a
        /// second-level dealer A, and its parent L provides location, PARENT_NAME and the sort
        /// numbers. Customer, gender and sales consultant come from outer joins ((+)), so orders
        /// without them still appear with nulls, while the order detail F is an inner join. When
        /// CONTAIN_PARENT_FLAG is "TRUE", a SELECT for top-level dealers' own orders is added by
        /// UNION ALL.
        /// </summary>
        private DataTable QueryOrderDetailByChild(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // This opens a derived table AA. It is closed by the ORDER BY fragment at the end, so
            // all UNION branches are sorted as one set.
            parser.Sql(@"SELECT * FROM ( ");
            // PRE_DELIVER_DATE and DELIVERY_DATE are the latest DELIVERY_DATE among delivery
            // report rows of DEL_TYPE '33' and '0' with the same order code and VIN. The state,
            // buyer and sale-type columns come from the database function F_DB_GETLOOKVALUE with
            // lookup types VE0020, DB0009 and VE0026.
            parser.Sql(@" SELECT L.AREA_NAME, /*地区*/
                                   L.BIG_AREA_NAME, /*大区*/
                                   L.SMALL_AREA_NAME, /*小区*/
                                   L.PROVINCE_NAME, /*省份*/
                                   L.CITY_NAME, /*城市*/
                                   L.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                   A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                   '授权型' AS NET_TYPE, /*网点类型*/
                                   DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                   M.SALE_ORDER_CODE, /*销售订单号*/
                                   G.CUST_NAME, /*客户名称*/
                                   H.GENDER_NAME, /*性别*/
                                   D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                   D.CAR_CONFIG_CODE, /*18位码*/
                                   COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME, /*车身颜色*/
                                   INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME, /*内饰色*/
                                   M.PUR_QTY, /*数量*/
                                   E.SALE_ORDER_DATE, /*订单日期*/
                                   I.EMP_NAME, /*销售顾问名称*/
                                   F_DB_GETLOOKVALUE('VE0020', F.SALE_ORDER_STATE, '') AS ORDER_STATE, /*订单状态*/
                                   (SELECT MAX(Q.DELIVERY_DATE)
                                      FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                     WHERE Q.DEL_TYPE = '33' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                       AND Q.VIN = F.VIN) PRE_DELIVER_DATE, /*预交日*/
                                   (SELECT MAX(Q.DELIVERY_DATE)
                                      FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                     WHERE Q.DEL_TYPE = '0' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                       AND Q.VIN = F.VIN) DELIVERY_DATE, /*交车时间*/
                                   G.PHONE, /*联系电话*/
                                   F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*购车用途*/
                                   F_DB_GETLOOKVALUE('VE0026', E.SALE_TYPE_ID, '') AS ORDER_TYPE, /*购车用途*/
                                   M.SALE_ORDER_DATE AS CONFIRM_DATE, /*订单确认日期*/
                                   NVL(L.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                   NVL(L.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                   NVL(L.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                   NVL(L.DLR_ORDER_NO, '9999') DLR_ORDER_NO
                              FROM T_VE_BU_SALE_FEAT_REPORT   M,
                                   V_VE_BASE_CARTYPECONFIG_MV D,
                                   T_MDM_CAR_COLOR        COLOR,
                                   T_MDM_CAR_INCOLOR    INCOLOR,
                                   T_VE_BU_SALE_ORDER         E,
                                   T_VE_BU_SALE_ORDER_D       F,
                                   T_MDM_ORG_DLR              A,
                                   V_CYVATRA_DLR_ORG_VE           L,
                                   T_MDM_DLR_CUST_INFO        G,
                                   T_MDM_GENDER               H,
                                   T_MDM_ORG_EMPLOYEE         I
                             WHERE M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                               AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                               AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                               AND M.SALE_ORDER_CODE = E.SALE_ORDER_CODE
                               AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                               AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                               AND E.SEC_DLR_ID = A.DLR_ID
                               AND A.PARENT_DLR_ID = L.DLR_ID
                               AND A.DLR_ID <> L.DLR_ID
                               AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                               AND G.GENDER_CODE = H.GENDER_CODE(+)
                               AND E.CA_EMP_ID = I.EMP_ID(+)
                               AND A.COMP_TYPE = 'D'
                               AND M.ORDER_TYPE = '1' ");

            // Each filter fragment lands in the WHERE clause of the SELECT written just before it.
            // That is why every branch repeats the whole filter set after its own SELECT.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            // The dealer scope is on L, the parent, so a listed top-level dealer brings in all of
            // its second-level dealers' orders.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "L.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "L.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            // The enabled test here is on the child A, unlike the summary query
            // QueryOrderBySecond, which tests the parent.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND D.IS_ENABLE = '1' ");
            }

            // The parent branch and its own filter block are appended only for "TRUE". Because the
            // filter block follows the branch, each branch is filtered independently.
            if (dicData["CONTAIN_PARENT_FLAG"] != null && dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
            {
                parser.Sql(" UNION ALL ");
                // Top-level branch: L is its own parent, the order's dealer is L, and the order
                // names no second-level dealer or names L, mirroring QueryOrderByMain. F is
                // outer-joined here, so an order without detail rows still appears with a null
                // state and null VIN-based dates.
                parser.Sql(@" SELECT L.AREA_NAME, /*地区*/
                                   L.BIG_AREA_NAME, /*大区*/
                                   L.SMALL_AREA_NAME, /*小区*/
                                   L.PROVINCE_NAME, /*省份*/
                                   L.CITY_NAME, /*城市*/
                                   L.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                   L.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                   '本店展厅' AS NET_TYPE, /*网点类型*/
                                   DECODE(L.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                   M.SALE_ORDER_CODE, /*销售订单号*/
                                   G.CUST_NAME, /*客户名称*/
                                   H.GENDER_NAME, /*性别*/
                                   D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                   D.CAR_CONFIG_CODE, /*18位码*/
                                   COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME, /*车身颜色*/
                                   INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME, /*内饰色*/
                                   M.PUR_QTY, /*数量*/
                                   E.SALE_ORDER_DATE, /*订单日期*/
                                   I.EMP_NAME, /*销售顾问名称*/
                                   F_DB_GETLOOKVALUE('VE0020', F.SALE_ORDER_STATE, '') AS ORDER_STATE, /*订单状态*/
                                   (SELECT MAX(Q.DELIVERY_DATE)
                                      FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                     WHERE Q.DEL_TYPE = '33' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                       AND Q.VIN = F.VIN) PRE_DELIVER_DATE, /*预交日*/
                                   (SELECT MAX(Q.DELIVERY_DATE)
                                      FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                     WHERE Q.DEL_TYPE = '0' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                       AND Q.VIN = F.VIN) DELIVERY_DATE, /*交车时间*/
                                   G.PHONE, /*联系电话*/
                                   F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*购车用途*/
                                   F_DB_GETLOOKVALUE('VE0026', E.SALE_TYPE_ID, '') AS ORDER_TYPE, /*购车用途*/
                                   M.SALE_ORDER_DATE AS CONFIRM_DATE, /*订单确认日期*/
                                   NVL(L.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                   NVL(L.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                   NVL(L.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                   NVL(L.DLR_ORDER_NO, '9999') DLR_ORDER_NO
                              FROM T_VE_BU_SALE_FEAT_REPORT   M,
                                   V_VE_BASE_CARTYPECONFIG_MV D,
                                   T_MDM_CAR_COLOR        COLOR,
                                   T_MDM_CAR_INCOLOR    INCOLOR,
                                   T_VE_BU_SALE_ORDER         E,
                                   T_VE_BU_SALE_ORDER_D       F,
                                   V_CYVATRA_DLR_ORG_VE           L,
                                   T_MDM_DLR_CUST_INFO        G,
                                   T_MDM_GENDER               H,
                                   T_MDM_ORG_EMPLOYEE         I
                             WHERE M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                               AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                               AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                               AND M.SALE_ORDER_CODE = E.SALE_ORDER_CODE
                               AND M.DLR_ID = E.DLR_ID
                               AND M.DLR_ID = L.DLR_ID
                               AND L.DLR_ID = L.PARENT_DLR_ID
                               AND (E.SEC_DLR_ID IS NULL OR E.DLR_ID = E.SEC_DLR_ID)
                               AND E.SALE_ORDER_ID = F.SALE_ORDER_ID(+)
                               AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                               AND G.GENDER_CODE = H.GENDER_CODE(+)
                               AND E.CA_EMP_ID = I.EMP_ID(+)
                               AND L.COMP_TYPE = 'D'
                               AND M.ORDER_TYPE = '1' ");

                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
                }

                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "L.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                    dicTmp["USER_ID"] = dicData["USER_ID"];
                    DCommonRule dao = new DCommonRule();
                    string strDlrIDList = dao.QueryUserDealer(dicTmp);
                    parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "L.DLR_ID", 300));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
                }

                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
                }

                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
                }

                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }

                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql(" AND L.IS_ENABLE = '1' ");
                }

                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql("  AND D.IS_ENABLE = '1' ");
                }
            }

            // This closes AA and sorts the combined rows by the parent's order numbers. A parent's
            // own rows and its children's rows share those numbers.
            parser.Sql(@") AA ORDER BY AA.ZONE_ORDER_NO, 
                                               AA.BIG_AREA_ORDER_NO,
                                               AA.PROVINCE_ORDER_NO, 
                                               AA.DLR_ORDER_NO ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Per-order detail for pact companies: report rows linked through T_VE_BU_UNCTM_ORDER to a
        /// company N, under the ordering dealer A. With CONTAIN_PARENT_FLAG "TRUE", it adds by
        /// UNION ALL the orders of every dealer rolled up to its parent that have no
        /// T_VE_BU_UNCTM_ORDER row. That second branch is the detail counterpart of
        /// QueryOrderByMain1.
        /// </summary>
        private DataTable QueryOrderDetailByCompany(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT * FROM ( ");

            parser.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                N.COMP_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0222'
                                   AND T.LOOKUP_VALUE_CODE = N.PACT_COMP_TYPE) AS NET_TYPE, /*网点类型*/
                                CASE WHEN N.IS_ENABLE = '1' AND N.PACT_BEG_DATE <= TRUNC(SYSDATE) AND N.PACT_END_DATE>=TRUNC(SYSDATE) THEN '营业'
                                ELSE '非营业' END AS NET_STATE,  /*网点状态*/
                                M.SALE_ORDER_CODE,  /*销售订单号*/
                                G.CUST_NAME,   /*客户名称*/
                                H.GENDER_NAME,   /*性别*/
                                D.SMALL_CAR_TYPE_CODE,  /*车型小类*/
                                D.CAR_CONFIG_CODE,   /*18位码*/
                                COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                M.PUR_QTY,   /*数量*/
                                E.SALE_ORDER_DATE, /*订单日期*/
                                I.EMP_NAME,  /*销售顾问名称*/
                                F_DB_GETLOOKVALUE('VE0020',F.SALE_ORDER_STATE,'') AS ORDER_STATE,  /*订单状态*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                   WHERE Q.DEL_TYPE = '33' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                     AND Q.VIN = F.VIN) PRE_DELIVER_DATE, /*预交日*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                  WHERE Q.DEL_TYPE = '0' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND Q.VIN = F.VIN) DELIVERY_DATE, /*交车时间*/
                                G.PHONE,   /*联系电话*/
                                F_DB_GETLOOKVALUE('DB0009',E.BUY_USER_ID,'') AS BUY_USER_NAME,  /*购车用途*/
                                F_DB_GETLOOKVALUE('VE0026',E.SALE_TYPE_ID,'') AS ORDER_TYPE,  /*购车用途*/
                                M.SALE_ORDER_DATE  AS CONFIRM_DATE, /*订单确认日期*/
                                NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                V_CYVATRA_DLR_ORG_VE              A,
                                V_VE_BASE_CARTYPECONFIG_MV    D,
                                T_MDM_CAR_COLOR           COLOR,
                                T_MDM_CAR_INCOLOR       INCOLOR,
                                T_VE_BU_SALE_ORDER            E,
                                T_VE_BU_SALE_ORDER_D          F,
                                T_VE_BU_UNCTM_ORDER           L,
                                T_VE_DB_PACT_COMPANY          N,
                                T_MDM_DLR_CUST_INFO           G,
                                T_MDM_GENDER                  H,
                                T_MDM_ORG_EMPLOYEE            I
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                            AND M.SALE_ORDER_CODE = E.SALE_ORDER_CODE
                            AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                            AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                            AND E.SALE_ORDER_CODE = L.ORDSN
                            AND M.DLR_ID = L.ORGID
                            AND L.S_ORGID = N.PACT_COMPANY_ID
                            AND M.ORDER_TYPE = '1'
                            AND A.COMP_TYPE = 'D'
                            AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                            AND G.GENDER_CODE = H.GENDER_CODE(+)
                            AND E.CA_EMP_ID = I.EMP_ID(+) ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            // The scope here is on M.DLR_ID, the ordering dealer, which equals A.DLR_ID through
            // the join.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "M.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "M.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("   AND D.IS_ENABLE = '1' ");
            }

            // The rolled-up branch is added only for "TRUE", with its own filter block after it.
            if (dicData["CONTAIN_PARENT_FLAG"] != null && dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
            {
                parser.Sql(" UNION ALL ");

                // W links the ordering dealer to its parent A. The NOT EXISTS test leaves out the
                // orders the company branch above already returns, so no report row shows up in
                // both branches.
                parser.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                '本店展厅' AS NET_TYPE, /*网点类型*/
                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,  /*网点状态*/
                                M.SALE_ORDER_CODE,  /*销售订单号*/
                                G.CUST_NAME,   /*客户名称*/
                                H.GENDER_NAME,   /*性别*/
                                D.SMALL_CAR_TYPE_CODE,  /*车型小类*/
                                D.CAR_CONFIG_CODE,   /*18位码*/
                                COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                M.PUR_QTY,   /*数量*/
                                E.SALE_ORDER_DATE, /*订单日期*/
                                I.EMP_NAME,  /*销售顾问名称*/
                                F_DB_GETLOOKVALUE('VE0020',F.SALE_ORDER_STATE,'') AS ORDER_STATE,  /*订单状态*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                   WHERE Q.DEL_TYPE = '33' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                     AND Q.VIN = F.VIN) PRE_DELIVER_DATE, /*预交日*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                  WHERE Q.DEL_TYPE = '0' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND Q.VIN = F.VIN) DELIVERY_DATE, /*交车时间*/
                                G.PHONE,   /*联系电话*/
                                F_DB_GETLOOKVALUE('DB0009',E.BUY_USER_ID,'') AS BUY_USER_NAME,  /*购车用途*/
                                F_DB_GETLOOKVALUE('VE0026',E.SALE_TYPE_ID,'') AS ORDER_TYPE,  /*购车用途*/
                                M.SALE_ORDER_DATE  AS CONFIRM_DATE, /*订单确认日期*/
                                NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                T_MDM_ORG_DLR                 W,
                                V_CYVATRA_DLR_ORG_VE              A,
                                V_VE_BASE_CARTYPECONFIG_MV    D,
                                T_MDM_CAR_COLOR           COLOR,
                                T_MDM_CAR_INCOLOR       INCOLOR,
                                T_VE_BU_SALE_ORDER            E,
                                T_VE_BU_SALE_ORDER_D          F,
                                T_MDM_DLR_CUST_INFO           G,
                                T_MDM_GENDER                  H,
                                T_MDM_ORG_EMPLOYEE            I
                            WHERE M.DLR_ID = W.DLR_ID
                            AND W.PARENT_DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                            AND M.SALE_ORDER_CODE = E.SALE_ORDER_CODE
                            AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                            AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                            AND NOT EXISTS (SELECT 1
                                  FROM T_VE_BU_UNCTM_ORDER Q
                                 WHERE Q.ORDSN = M.SALE_ORDER_CODE
                                   AND Q.ORGID = M.DLR_ID)
                            AND M.ORDER_TYPE = '1'
                            AND A.COMP_TYPE = 'D'
                            AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                            AND G.GENDER_CODE = H.GENDER_CODE(+)
                            AND E.CA_EMP_ID = I.EMP_ID(+) ");

                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
                }
                // In this branch the scope is on A, the parent, so a listed dealer brings in its
                // child dealers' orders as well.
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                    dicTmp["USER_ID"] = dicData["USER_ID"];
                    DCommonRule dao = new DCommonRule();
                    string strDlrIDList = dao.QueryUserDealer(dicTmp);
                    parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
                }

                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
                }

                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
                }

                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }

                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql(" AND A.IS_ENABLE = '1' ");
                }

                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql("   AND D.IS_ENABLE = '1' ");
                }
            }

            parser.Sql(@") AA ORDER BY AA.ZONE_ORDER_NO, 
                                               AA.BIG_AREA_ORDER_NO,
                                               AA.PROVINCE_ORDER_NO, 
                                               AA.DLR_ORDER_NO ");

            return parser.Query(dicData);
        }

        /// <summary>
        /// Mixed detail list. The pact-company branch and the second-level branch are always
        /// combined by UNION ALL. With CONTAIN_PARENT_FLAG "TRUE", a third branch adds top-level
        /// dealers' own orders that have no T_VE_BU_UNCTM_ORDER row, matching QueryOrderByMain2.
        /// All branches select the same columns in the same order, which UNION ALL requires.
        /// </summary>
        private DataTable QueryOrderDetailByNet(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT * FROM ( ");

            parser.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                N.COMP_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0222'
                                   AND T.LOOKUP_VALUE_CODE = N.PACT_COMP_TYPE) AS NET_TYPE, /*网点类型*/
                                CASE WHEN N.IS_ENABLE = '1' AND N.PACT_BEG_DATE <= TRUNC(SYSDATE) AND N.PACT_END_DATE>=TRUNC(SYSDATE) THEN '营业'
                                ELSE '非营业' END AS NET_STATE,  /*网点状态*/
                                M.SALE_ORDER_CODE,  /*销售订单号*/
                                G.CUST_NAME,   /*客户名称*/
                                H.GENDER_NAME,   /*性别*/
                                D.SMALL_CAR_TYPE_CODE,  /*车型小类*/
                                D.CAR_CONFIG_CODE,   /*18位码*/
                                COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                M.PUR_QTY,   /*数量*/
                                E.SALE_ORDER_DATE, /*订单日期*/
                                I.EMP_NAME,  /*销售顾问名称*/
                                F_DB_GETLOOKVALUE('VE0020',F.SALE_ORDER_STATE,'') AS ORDER_STATE,  /*订单状态*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                   WHERE Q.DEL_TYPE = '33' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                     AND Q.VIN = F.VIN) PRE_DELIVER_DATE, /*预交日*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                  WHERE Q.DEL_TYPE = '0' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND Q.VIN = F.VIN) DELIVERY_DATE, /*交车时间*/
                                G.PHONE,   /*联系电话*/
                                F_DB_GETLOOKVALUE('DB0009',E.BUY_USER_ID,'') AS BUY_USER_NAME,  /*购车用途*/
                                F_DB_GETLOOKVALUE('VE0026',E.SALE_TYPE_ID,'') AS ORDER_TYPE,  /*购车用途*/
                                M.SALE_ORDER_DATE  AS CONFIRM_DATE, /*订单确认日期*/
                                NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                V_CYVATRA_DLR_ORG_VE              A,
                                V_VE_BASE_CARTYPECONFIG_MV    D,
                                T_MDM_CAR_COLOR           COLOR,
                                T_MDM_CAR_INCOLOR       INCOLOR,
                                T_VE_BU_SALE_ORDER            E,
                                T_VE_BU_SALE_ORDER_D          F,
                                T_VE_BU_UNCTM_ORDER           L,
                                T_VE_DB_PACT_COMPANY          N,
                                T_MDM_DLR_CUST_INFO           G,
                                T_MDM_GENDER                  H,
                                T_MDM_ORG_EMPLOYEE            I
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                            AND M.SALE_ORDER_CODE = E.SALE_ORDER_CODE
                            AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                            AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                            AND E.SALE_ORDER_CODE = L.ORDSN
                            AND M.DLR_ID = L.ORGID
                            AND L.S_ORGID = N.PACT_COMPANY_ID
                            AND M.ORDER_TYPE = '1'
                            AND A.COMP_TYPE = 'D'
                            AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                            AND G.GENDER_CODE = H.GENDER_CODE(+)
                            AND E.CA_EMP_ID = I.EMP_ID(+)");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The company branch is scoped by the ordering dealer, as in
                // QueryOrderDetailByCompany.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "M.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "M.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }


            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("   AND D.IS_ENABLE = '1' ");
            }

            // The second-level branch is unconditional here, whereas in QueryOrderDetailByChild
            // the optional branch is the top-level one.
            parser.Sql(" UNION ALL ");

            // Second-level branch, identical in columns and joins to the first branch of
            // QueryOrderDetailByChild, with its scope on the parent L.
            parser.Sql(@" SELECT L.AREA_NAME, /*地区*/
                                   L.BIG_AREA_NAME, /*大区*/
                                   L.SMALL_AREA_NAME, /*小区*/
                                   L.PROVINCE_NAME, /*省份*/
                                   L.CITY_NAME, /*城市*/
                                   L.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                   A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                   '授权型' AS NET_TYPE, /*网点类型*/
                                   DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/
                                   M.SALE_ORDER_CODE, /*销售订单号*/
                                   G.CUST_NAME, /*客户名称*/
                                   H.GENDER_NAME, /*性别*/
                                   D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                   D.CAR_CONFIG_CODE, /*18位码*/
                                   COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME, /*车身颜色*/
                                   INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME, /*内饰色*/
                                   M.PUR_QTY, /*数量*/
                                   E.SALE_ORDER_DATE, /*订单日期*/
                                   I.EMP_NAME, /*销售顾问名称*/
                                   F_DB_GETLOOKVALUE('VE0020', F.SALE_ORDER_STATE, '') AS ORDER_STATE, /*订单状态*/
                                   (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                   WHERE Q.DEL_TYPE = '33' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                     AND Q.VIN = F.VIN) PRE_DELIVER_DATE, /*预交日*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                  WHERE Q.DEL_TYPE = '0' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND Q.VIN = F.VIN) DELIVERY_DATE, /*交车时间*/
                                   G.PHONE, /*联系电话*/
                                   F_DB_GETLOOKVALUE('DB0009', E.BUY_USER_ID, '') AS BUY_USER_NAME, /*购车用途*/
                                   F_DB_GETLOOKVALUE('VE0026', E.SALE_TYPE_ID, '') AS ORDER_TYPE, /*购车用途*/
                                   M.SALE_ORDER_DATE AS CONFIRM_DATE, /*订单确认日期*/
                                   NVL(L.ZONE_ORDER_NO, '9999') ZONE_ORDER_NO,
                                   NVL(L.BIG_AREA_ORDER_NO, '9999') BIG_AREA_ORDER_NO,
                                   NVL(L.PROVINCE_ORDER_NO, '9999') PROVINCE_ORDER_NO,
                                   NVL(L.DLR_ORDER_NO, '9999') DLR_ORDER_NO
                              FROM T_VE_BU_SALE_FEAT_REPORT   M,
                                   V_VE_BASE_CARTYPECONFIG_MV D,
                                   T_MDM_CAR_COLOR        COLOR,
                                   T_MDM_CAR_INCOLOR    INCOLOR,
                                   T_VE_BU_SALE_ORDER         E,
                                   T_VE_BU_SALE_ORDER_D       F,
                                   T_MDM_ORG_DLR              A,
                                   V_CYVATRA_DLR_ORG_VE           L,
                                   T_MDM_DLR_CUST_INFO        G,
                                   T_MDM_GENDER               H,
                                   T_MDM_ORG_EMPLOYEE         I
                             WHERE M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                               AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                               AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                               AND M.SALE_ORDER_CODE = E.SALE_ORDER_CODE
                               AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                               AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                               AND E.SEC_DLR_ID = A.DLR_ID
                               AND A.PARENT_DLR_ID = L.DLR_ID
                               AND A.DLR_ID <> L.DLR_ID
                               AND A.COMP_TYPE = 'D'
                               AND M.ORDER_TYPE = '1'
                               AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                               AND G.GENDER_CODE = H.GENDER_CODE(+)
                               AND E.CA_EMP_ID = I.EMP_ID(+) ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "L.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                dicTmp["USER_ID"] = dicData["USER_ID"];
                DCommonRule dao = new DCommonRule();
                string strDlrIDList = dao.QueryUserDealer(dicTmp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "L.DLR_ID", 300));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
            }

            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
            }

            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql(" AND A.IS_ENABLE = '1' ");
            }

            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
            {
                parser.Sql("  AND D.IS_ENABLE = '1' ");
            }


            // The third, top-level branch is added only for "TRUE".
            if (dicData["CONTAIN_PARENT_FLAG"] != null && dicData["CONTAIN_PARENT_FLAG"].ToString().Trim() == "TRUE")
            {
                parser.Sql(" UNION ALL ");

                // Top-level branch: the dealer is its own parent, the order names no other
                // second-level dealer, and orders present in T_VE_BU_UNCTM_ORDER are left to the
                // company branch. Unlike in QueryOrderDetailByChild, F is an inner join here.
                parser.Sql(@" SELECT A.AREA_NAME, /*地区*/
                                A.BIG_AREA_NAME, /*大区*/
                                A.SMALL_AREA_NAME, /*小区*/
                                A.PROVINCE_NAME, /*省份*/
                                A.CITY_NAME, /*城市*/
                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/
                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/
                                '本店展厅' AS NET_TYPE, /*网点类型*/
                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,  /*网点状态*/
                                M.SALE_ORDER_CODE,  /*销售订单号*/
                                G.CUST_NAME,   /*客户名称*/
                                H.GENDER_NAME,   /*性别*/
                                D.SMALL_CAR_TYPE_CODE,  /*车型小类*/
                                D.CAR_CONFIG_CODE,   /*18位码*/
                                COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAME,  /*车身颜色*/
                                INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAME,  /*内饰色*/
                                M.PUR_QTY,   /*数量*/
                                E.SALE_ORDER_DATE, /*订单日期*/
                                I.EMP_NAME,  /*销售顾问名称*/
                                F_DB_GETLOOKVALUE('VE0020',F.SALE_ORDER_STATE,'') AS ORDER_STATE,  /*订单状态*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                   WHERE Q.DEL_TYPE = '33' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                     AND Q.VIN = F.VIN) PRE_DELIVER_DATE, /*预交日*/
                                (SELECT MAX(Q.DELIVERY_DATE)
                                   FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                  WHERE Q.DEL_TYPE = '0' AND Q.ORDER_CODE = E.SALE_ORDER_CODE
                                    AND Q.VIN = F.VIN) DELIVERY_DATE, /*交车时间*/
                                G.PHONE,   /*联系电话*/
                                F_DB_GETLOOKVALUE('DB0009',E.BUY_USER_ID,'') AS BUY_USER_NAME,  /*购车用途*/
                                F_DB_GETLOOKVALUE('VE0026',E.SALE_TYPE_ID,'') AS ORDER_TYPE,  /*购车用途*/
                                M.SALE_ORDER_DATE  AS CONFIRM_DATE, /*订单确认日期*/
                                NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                                NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                                NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                                NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO
                            FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                V_CYVATRA_DLR_ORG_VE              A,
                                V_VE_BASE_CARTYPECONFIG_MV    D,
                                T_MDM_CAR_COLOR           COLOR,
                                T_MDM_CAR_INCOLOR       INCOLOR,
                                T_VE_BU_SALE_ORDER            E,
                                T_VE_BU_SALE_ORDER_D          F,
                                T_MDM_DLR_CUST_INFO           G,
                                T_MDM_GENDER                  H,
                                T_MDM_ORG_EMPLOYEE            I
                            WHERE M.DLR_ID = A.DLR_ID
                            AND A.DLR_ID = A.PARENT_DLR_ID
                            AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                            AND M.CAR_COLOR_ID = COLOR.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = INCOLOR.CAR_INCOLOR_ID
                            AND M.SALE_ORDER_CODE = E.SALE_ORDER_CODE
                            AND M.DLR_ID = E.DLR_ID
                            AND M.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                            AND E.SALE_ORDER_ID = F.SALE_ORDER_ID
                            AND (E.SEC_DLR_ID IS NULL OR E.DLR_ID = E.SEC_DLR_ID)
                            AND NOT EXISTS (SELECT 1
                                  FROM T_VE_BU_UNCTM_ORDER Q
                                 WHERE Q.ORDSN = M.SALE_ORDER_CODE
                                   AND Q.ORGID = M.DLR_ID)
                            AND M.ORDER_TYPE = '1'
                            AND A.COMP_TYPE = 'D'
                            AND E.BUY_CUST_ID = G.DLR_CUST_NO(+)
                            AND G.GENDER_CODE = H.GENDER_CODE(+)
                            AND E.CA_EMP_ID = I.EMP_ID(+) ");

                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CharVarChar);
                }
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
                }
                else
                {
                    IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                    dicTmp["USER_ID"] = dicData["USER_ID"];
                    DCommonRule dao = new DCommonRule();
                    string strDlrIDList = dao.QueryUserDealer(dicTmp);
                    parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIDList, "A.DLR_ID", 300));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@BEGIN_DATE, 'yyyy-MM-dd') ", DbDataType.CharVarChar);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'yyyy-MM-dd') + 1 ", DbDataType.CharVarChar);
                }

                if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(GetInCondition("M.CAR_COLOR_ID", dicData["CAR_COLOR_LIST"].ToString().Trim()));
                }

                if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
                {
                    parser.Sql(GetInCondition("M.CAR_INCOLOR_ID", dicData["CAR_INCOLOR_LIST"].ToString().Trim()));
                }

                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
                }

                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql(" AND A.IS_ENABLE = '1' ");
                }

                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() != "TRUE")
                {
                    parser.Sql("   AND D.IS_ENABLE = '1' ");
                }
            }

            // This closes AA; all two or three branches are sorted together by the dealer order
            // numbers.
            parser.Sql(@") AA ORDER BY AA.ZONE_ORDER_NO, 
                                               AA.BIG_AREA_ORDER_NO,
                                               AA.PROVINCE_ORDER_NO, 
                                               AA.DLR_ORDER_NO ");

            return parser.Query(dicData);
        }
    }
}
