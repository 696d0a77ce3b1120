/*
 * Builds a dealer-network stock report from daily storage rows in an Oracle database and returns
 * it as a DataTable, along with a separate vehicle-level detail listing. QueryNetStockStatistics
 * first loads the dealer list (GetMainDLRInfo/GetSecondDLRInfo) and the grouped stock counts
 * (QueryStorageByMain/QueryStorageBySecond). When IS_PARNET is "1" it merges the first-level rows
 * into the second-level tables. It then walks the sorted dealer list once, emitting a data row per
 * dealer, inserting parent and big-area subtotal rows whenever the previous row's PARENT_NAME or
 * BIG_AREA_NAME differs, and ending with a grand-total row. Every figure is summed in memory from
 * the NUM column by the GetSum* helpers through DataTable.Select filters, while
 * QueryNetStockDetails runs its own UNION query of individual vehicles.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 网点库存统计
    /// </summary>
    public class DNetStockStatistics
    {

        /// <summary>
        /// 获取一级网点对应的库存
        /// </summary>
        /// <param name="dicParam">参数列表</param>
        /// <returns>库存</returns>
        private DataTable QueryStorageByMain(IDictionary<string, string> dicParam)
        {
            // Counts stock held by first-level dealers. A.DLR_ID = A.PARENT_DLR_ID keeps only
            // dealers that are their own parent. The dealer's short name is selected as both
            // PARENT_NAME and CHILD_NAME, so these rows carry the same name keys as GetMainDLRInfo
            // rows. The text is built in pieces: the base SELECT/FROM/WHERE comes first, every
            // optional filter below is appended as an AND clause, and the GROUP BY must come last.
            SqlQueryParser q1 = new SqlQueryParser();
            //1、查询一级网点统计的库存
            q1.Sql("SELECT A.AREA_NAME, /*地区*/\r\n" +
                   "                               A.BIG_AREA_NAME, /*大区*/\r\n" +
                   "                               A.SMALL_AREA_NAME, /*小区*/\r\n" +
                   "                               A.PROVINCE_NAME, /*省份*/\r\n" +
                   "                               A.CITY_NAME, /*城市*/\r\n" +
                   "                               A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/\r\n" +
                   "                               A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/\r\n" +
                   "                               A.DLR_ID, /*专营店ID*/\r\n" +
                   "                               B.CAR_SERIES_CODE, /*车系*/\r\n" +
                   "                               B.BASE_SERIES_CODE, /*基准车系*/\r\n" +
                   "                               COUNT(1) AS NUM /*数量*/\r\n" +
                   "                          FROM T_VE_DAILY_DLR_STORAGE     M,\r\n" +
                   "                               V_CYVATRA_DLR_ORG_VE           A,\r\n" +
                   "                               V_VE_BASE_CARTYPECONFIG_MV B\r\n" +
                   "                         WHERE M.DLR_ID = A.DLR_ID\r\n" +
                   "                           AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID\r\n" +
                   "                           AND A.DLR_ID = A.PARENT_DLR_ID\r\n" +
                   "                           AND A.COMP_TYPE = 'D' ");

            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                // Single quotes in the brand code are doubled so the value stays inside the quoted
                // SQL literal; the brand is checked on the storage row M, not on the dealer.
                q1.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
            }

            //经销商
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {                
                // An explicit DLR_ID list restricts storage rows by the storage row's own dealer;
                // the whole condition text for M.DLR_ID comes from
                // StringHelper.GetQueryConditionUseOr and is appended as returned.
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
            }
            else
            {
                // Without an explicit dealer list, the dealers come from
                // DCommonRule.QueryUserDealer for the caller's user. dicParam is therefore
                // expected to hold a USER_ID entry in that case, and only USER_ID is passed on.
                IDictionary<string, string> dicParamDLR = new Dictionary<string, string>();
                dicParamDLR["USER_ID"] = dicParam["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDLRUser = common.QueryUserDealer(dicParamDLR);
                // The user's dealer string goes through the same condition builder as an explicit
                // list, so both branches restrict the same column.
                q1.Sql(StringHelper.GetQueryConditionUseOr(strDLRUser, "M.DLR_ID", 600));
            }                       

            //查询日期
            if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                // The two bounds select exactly one calendar day. DAILY_TIME must be at or after
                // midnight of QUERY_DATE (format YYYY-MM-DD) and before midnight of the following
                // day, because adding 1 to an Oracle DATE adds one day. Without QUERY_DATE no date
                // bound is applied, and stock rows of every day are counted together.
                q1.Sql(" AND M.DAILY_TIME >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                q1.Sql(" AND M.DAILY_TIME < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
            }

            //车型
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                // Car configuration ids use the same OR-condition builder as dealer ids, applied
                // to the storage row's configuration column.
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }

            //外饰颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                // Exterior colours become an explicit IN list; ToInListValues quotes each
                // comma-separated id, so an input such as C1, C2 yields IN ('C1','C2').
                q1.Sql(" AND M.CAR_COLOR_ID IN (" + ToInListValues(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }

            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                // Interior colours are handled exactly like exterior colours, on CAR_INCOLOR_ID.
                q1.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToInListValues(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }

            //是否营业
            if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
            {
                // Only the value "0" narrows the result to dealers whose IS_ENABLE is '1'. Any
                // other value, or a missing key, applies no filter, so enabled and disabled
                // dealers are both counted.
                q1.Sql(" AND A.IS_ENABLE = '1'");
            }
            //车辆供应状态
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
            {
                // IS_SUPPLY "0" keeps only configurations whose SUPPLY_STATUS is one of the two
                // listed codes; GetCarSeriesInfo and GetBaseSeriesInfo apply the same rule to the
                // series lists.
                q1.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            //是否停产
            if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
            {
                // IS_STOP "0" keeps only configurations whose IS_ENABLE in view B is '1'.
                q1.Sql(" AND B.IS_ENABLE = '1'");
            }
            // The grouping repeats every selected non-aggregate column, including DLR_SHORT_NAME
            // twice because it is selected under two aliases. Each result row is one dealer,
            // series and base series, with its vehicle count in NUM.
            q1.Sql(" GROUP BY A.AREA_NAME, \r\n" +
                   "                                    A.BIG_AREA_NAME, \r\n" +
                   "                                    A.SMALL_AREA_NAME,\r\n" +
                   "                                    A.PROVINCE_NAME, \r\n" +
                   "                                    A.CITY_NAME, \r\n" +
                   "                                    A.DLR_SHORT_NAME,\r\n" +
                   "                                    A.DLR_SHORT_NAME,\r\n" +
                   "                                    A.DLR_ID,\r\n" +
                   "                                    B.CAR_SERIES_CODE,\r\n" +
                   "                                    B.BASE_SERIES_CODE  ");
            // dicParam is handed to Query as its parameter source, although every value of this
            // query is written directly into the SQL text.
            return q1.Query(dicParam);
        }

        /// <summary>
        /// 获取二网对应的库存
        /// </summary>
        /// <param name="dicParam">参数列表</param>
        /// <returns>库存</returns>
        private DataTable QueryStorageBySecond(IDictionary<string, string> dicParam)
        {
            // Counts stock held by second-level dealers. W is the child dealer holding the stock
            // and A is its parent, reached through W.PARENT_DLR_ID; W.DLR_ID <> W.PARENT_DLR_ID
            // drops dealers that are their own parent. Area fields and PARENT_NAME come from the
            // parent, while CHILD_NAME and DLR_ID come from the child. This lets GetSumbyDLR find
            // a child by its id while GetSumByParentDLR collects all children under the parent's
            // name.
            SqlQueryParser q1 = new SqlQueryParser();
            //1、查询二级网点统计的库存
            q1.Sql("SELECT A.AREA_NAME, /*地区*/\r\n" +
                   "                                A.BIG_AREA_NAME, /*大区*/\r\n" +
                   "                                A.SMALL_AREA_NAME, /*小区*/\r\n" +
                   "                                A.PROVINCE_NAME, /*省份*/\r\n" +
                   "                                A.CITY_NAME, /*城市*/\r\n" +
                   "                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/\r\n" +
                   "                                W.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/\r\n" +
                   "                                W.DLR_ID, /*专营店ID*/\r\n" +
                   "                                B.CAR_SERIES_CODE, /*车系*/\r\n" +
                   "                                B.BASE_SERIES_CODE, /*基准车系*/\r\n" +
                   "                                COUNT(1) AS NUM /*数量*/\r\n" +
                   "                           FROM T_VE_DAILY_DLR_STORAGE     M,\r\n" +
                   "                                T_MDM_ORG_DLR              W,\r\n" +
                   "                                V_CYVATRA_DLR_ORG_VE           A,\r\n" +
                   "                                V_VE_BASE_CARTYPECONFIG_MV B\r\n" +
                   "                            WHERE M.DLR_ID = W.DLR_ID\r\n" +
                   "                            AND W.PARENT_DLR_ID = A.DLR_ID\r\n" +
                   "                            AND W.DLR_ID <> W.PARENT_DLR_ID\r\n" +
                   "                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID\r\n" +
                   "                            AND A.COMP_TYPE = 'D'  ");

            // The optional filters follow the same rules as in QueryStorageByMain; only the dealer
            // and enabled checks differ, as noted below.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                q1.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
            }

            //经销商
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {                
                // Here the dealer list is matched against the parent A.DLR_ID, so selecting a
                // first-level dealer pulls in the stock of all of its second-level dealers.
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicParamDLR = new Dictionary<string, string>();
                dicParamDLR["USER_ID"] = dicParam["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDLRUser = common.QueryUserDealer(dicParamDLR);
                // The user's dealers are likewise matched on the parent id, not on the child
                // holding the stock.
                q1.Sql(StringHelper.GetQueryConditionUseOr(strDLRUser, "A.DLR_ID", 600));
            }                       

            //查询日期
            if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                // Same one-day window as the first-level query, applied to the children's storage
                // rows.
                q1.Sql(" AND M.DAILY_TIME >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                q1.Sql(" AND M.DAILY_TIME < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
            }

            //车型
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }

            //外饰颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                q1.Sql(" AND M.CAR_COLOR_ID IN (" + ToInListValues(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }

            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                q1.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToInListValues(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }

            //是否营业
            if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
            {
                // The enabled check is on the parent A, not on the child W, so stock of a disabled
                // second-level dealer under an enabled parent is still counted.
                q1.Sql(" AND A.IS_ENABLE = '1'");
            }
            //车辆供应状态
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
            {
                q1.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            //是否停产
            if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
            {
                q1.Sql(" AND B.IS_ENABLE = '1'");
            }
            // Grouping on W.DLR_ID keeps each second-level dealer separate even when several share
            // one parent and parent name.
            q1.Sql(" GROUP BY A.AREA_NAME, \r\n" +
                   "                                    A.BIG_AREA_NAME, \r\n" +
                   "                                    A.SMALL_AREA_NAME,\r\n" +
                   "                                    A.PROVINCE_NAME, \r\n" +
                   "                                    A.CITY_NAME, \r\n" +
                   "                                    A.DLR_SHORT_NAME, \r\n" +
                   "                                    W.DLR_SHORT_NAME,\r\n" +
                   "                                    W.DLR_ID,\r\n" +
                   "                                    B.CAR_SERIES_CODE,\r\n" +
                   "                                    B.BASE_SERIES_CODE  ");
            // The result has the same column names and order as QueryStorageByMain, which is what
            // allows QueryNetStockStatistics to import rows from one table into the other.
            return q1.Query(dicParam);
        }

        /// <summary>
        /// 获取一级网点信息
        /// </summary>
        /// <param name="dicData">参数列表</param>
        /// <returns>一级网点信息</returns>
        private DataTable GetMainDLRInfo(IDictionary<string, string> dicData)
        {
            //一级网点的信息
            SqlQueryParser q1 = new SqlQueryParser();
            // Lists first-level dealers that have a brand relation of type '0'. NET_TYPE is a
            // fixed label, and NET_STATE maps IS_ENABLE '1' to one label and every other value to
            // the other. NVL gives each missing order number the fallback '9999', so every row has
            // all four sort keys. Because of the join, a dealer with several matching relations
            // appears once per relation when no brand is given. The column names match
            // GetSecondDLRInfo so the two tables can be merged.
            q1.Sql("SELECT A.AREA_NAME, /*地区*/\r\n" +
                   "                                A.BIG_AREA_NAME, /*大区*/\r\n" +
                   "                                A.SMALL_AREA_NAME, /*小区*/\r\n" +
                   "                                A.PROVINCE_NAME, /*省份*/\r\n" +
                   "                                A.CITY_NAME, /*城市*/\r\n" +
                   "                                A.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/\r\n" +
                   "                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/\r\n" +
                   "                                '本店展厅' AS NET_TYPE, /*网点类型*/\r\n" +
                   "                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/\r\n" +
                   "                                A.DLR_ID,  /*专营店ID*/\r\n " +
                   "                                NVL(A.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,\r\n " +
                   "                                NVL(A.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,\r\n " +
                   "                                NVL(A.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,\r\n " +
                   "                                NVL(A.DLR_ORDER_NO,'9999') DLR_ORDER_NO\r\n                            " +
                   "                            FROM V_CYVATRA_DLR_ORG_VE           A,\r\n" +
                   "                                 V_CYVATRA_ORG_BRAND_RELATION   B\r\n" +
                   "                            WHERE A.DLR_ID = B.DLR_ID \r\n" +
                   "                              AND B.RELATION_TYPE = '0'\r\n" +
                   "                              AND A.DLR_ID = A.PARENT_DLR_ID\r\n" +
                   "                              AND A.COMP_TYPE = 'D' ");

            //品牌条件
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // The brand is bound as a named NVarChar parameter rather than written into the
                // text. Only the key's presence is checked, so an empty brand value still adds the
                // condition.
                q1.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.NVarChar);
            }

            //经销商条件
            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                // The DLR_ID text is trimmed before the condition is built, unlike in the storage
                // queries.
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicParamDLR = new Dictionary<string, string>();
                dicParamDLR["USER_ID"] = dicData["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDLRUser = common.QueryUserDealer(dicParamDLR);
                q1.Sql(StringHelper.GetQueryConditionUseOr(strDLRUser, "A.DLR_ID", 300));
            }

            //是否是营业
            if (dicData.ContainsKey("IS_DLR") && dicData["IS_DLR"].ToString().Trim() == "0")
            {
                // IS_DLR is trimmed before comparing, so a padded "0" also enables the filter,
                // whereas the storage queries compare the raw value.
                q1.Sql(" AND A.IS_ENABLE = '1' ");
            }           
            return q1.Query(dicData);
        }

        /// <summary>
        /// 获取二级网点信息
        /// </summary>
        /// <param name="dicData">参数列表</param>
        /// <returns>二级网点信息</returns>
        private DataTable GetSecondDLRInfo(IDictionary<string, string> dicData)
        {
            //二级网点的信息
            SqlQueryParser q1 = new SqlQueryParser();
            // Lists second-level dealers A together with their parent B. Area columns, order
            // numbers and PARENT_NAME come from the parent, so each child sorts and groups under
            // its parent, while CHILD_NAME, NET_STATE and DLR_ID describe the child itself. The
            // brand relation C is joined on the parent. COMP_TYPE 'D' is required of the child
            // here, whereas QueryStorageBySecond requires it of the parent.
            q1.Sql("SELECT B.AREA_NAME, /*地区*/\r\n" +
                       "                                B.BIG_AREA_NAME, /*大区*/\r\n" +
                       "                                B.SMALL_AREA_NAME, /*小区*/\r\n" +
                       "                                B.PROVINCE_NAME, /*省份*/\r\n" +
                       "                                B.CITY_NAME, /*城市*/\r\n" +
                       "                                B.DLR_SHORT_NAME AS PARENT_NAME, /*一网名称*/\r\n" +
                       "                                A.DLR_SHORT_NAME AS CHILD_NAME, /*二网名称*/\r\n" +
                       "                                '授权型' AS NET_TYPE, /*网点类型*/\r\n" +
                       "                                DECODE(A.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/\r\n" +
                       "                                A.DLR_ID,  /*专营店ID*/\r\n " +
                       "                                NVL(B.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,\r\n " +
                       "                                NVL(B.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,\r\n " +
                       "                                NVL(B.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,\r\n " +
                       "                                NVL(B.DLR_ORDER_NO,'9999') DLR_ORDER_NO\r\n                            " +
                       "                            FROM T_MDM_ORG_DLR              A,\r\n" +
                       "                                 V_CYVATRA_DLR_ORG_VE           B,\r\n" +
                       "                                 V_CYVATRA_ORG_BRAND_RELATION   C\r\n" +
                       "                            WHERE A.PARENT_DLR_ID = B.DLR_ID\r\n" +
                       "                            AND A.DLR_ID <> B.DLR_ID\r\n" +
                       "                            AND B.DLR_ID = C.DLR_ID\r\n" +
                       "                            AND C.RELATION_TYPE = '0'\r\n" +
                       "                            AND A.COMP_TYPE = 'D' ");
            //品牌条件
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                q1.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.NVarChar);
            }

            //经销商条件
            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                // Matching on the parent B.DLR_ID means that selecting a first-level dealer lists
                // all of its children, in line with the parent-based dealer filter of
                // QueryStorageBySecond.
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"].ToString().Trim(), "B.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicParamDLR = new Dictionary<string, string>();
                dicParamDLR["USER_ID"] = dicData["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDLRUser = common.QueryUserDealer(dicParamDLR);
                q1.Sql(StringHelper.GetQueryConditionUseOr(strDLRUser, "B.DLR_ID", 300));
            }

            //是否是营业
            if (dicData.ContainsKey("IS_DLR") && dicData["IS_DLR"].ToString().Trim() == "0")
            {
                // The enabled filter checks the parent B, so disabled children of enabled parents
                // stay in the list and show their own NET_STATE.
                q1.Sql(" AND B.IS_ENABLE = '1' ");
            }           
            return q1.Query(dicData);
        }

        /// <summary>
        /// 查询车系
        /// </summary>
        /// <param name="dicData">参数列表</param>
        /// <returns>车系</returns>
        private DataTable GetCarSeriesInfo(IDictionary<string, string> dicData)
        {
            // Returns the distinct series codes in CAR_SERIES_ORDER_NO order. The order number is
            // kept inside the DISTINCT only so the outer query can sort on it, and the outer
            // SELECT then drops it. WHERE 1=1 lets every optional filter begin with AND. The row
            // order of this table becomes the left-to-right order of the series columns in layouts
            // "2" and "3".
            SqlQueryParser q1 = new SqlQueryParser();
            q1.Sql("SELECT CAR_SERIES_CODE FROM (SELECT DISTINCT T.CAR_SERIES_CODE,T.CAR_SERIES_ORDER_NO\r\n" +
                   "                        FROM V_VE_BASE_CARTYPECONFIG_MV T \r\n" +
                   "                        WHERE 1=1   ");
            //品牌条件
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // As in the dealer queries, the brand parameter is added whenever the key exists,
                // even with an empty value.
                q1.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.NVarChar);
            }

            //是否有车辆供应
            if (dicData.ContainsKey("IS_SUPPLY") && dicData["IS_SUPPLY"].ToString().Trim() == "0")
            {
                // The supply and stop filters mirror those of the storage queries, so the series
                // columns are drawn from the same configuration subset as the counts.
                q1.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            //是否车型已经停产
            if (dicData.ContainsKey("IS_STOP") && dicData["IS_STOP"].ToString().Trim() == "0")
            {
                q1.Sql("  AND T.IS_ENABLE = '1' ");
            }

            // The closing parenthesis and alias must follow every appended filter, and the sort
            // runs outside the DISTINCT.
            q1.Sql(" ) MM ORDER BY CAR_SERIES_ORDER_NO ");

            return q1.Query(dicData);
        }

        /// <summary>
        /// 获取基准车系
        /// </summary>
        /// <param name="dicData">参数列表</param>
        /// <returns>基准车系</returns>
        private DataTable GetBaseSeriesInfo(IDictionary<string, string> dicData)
        {
             // Returns distinct (series, base series) pairs sorted by series order and then by
             // base-series order, so all base series of one series sit in adjacent rows. Layout
             // "3" depends on that adjacency, because it inserts a series subtotal column each
             // time CAR_SERIES_CODE changes between consecutive rows. Its filters match
             // GetCarSeriesInfo.
             SqlQueryParser q1 = new SqlQueryParser();
            q1.Sql("SELECT MM.CAR_SERIES_CODE, MM.BASE_SERIES_CODE\r\n" +
                   "                          FROM (SELECT DISTINCT T.CAR_SERIES_CODE,\r\n" +
                   "                                                T.BASE_SERIES_CODE,\r\n" +
                   "                                                T.CAR_SERIES_ORDER_NO,\r\n" +
                   "                                                T.BASE_SERIES_ORDER_NO\r\n" +
                   "                                  FROM V_VE_BASE_CARTYPECONFIG_MV T\r\n" +
                   "                                 WHERE 1 = 1 ");
            //品牌条件
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                q1.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.NVarChar);
            }

            //是否有车辆供应
            if (dicData.ContainsKey("IS_SUPPLY") && dicData["IS_SUPPLY"].ToString().Trim() == "0")
            {
                q1.Sql(" AND T.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            //是否车型已经停产
            if (dicData.ContainsKey("IS_STOP") && dicData["IS_STOP"].ToString().Trim() == "0")
            {
                q1.Sql("  AND T.IS_ENABLE = '1' ");
            }

            q1.Sql(" ) MM\r\n                         ORDER BY MM.CAR_SERIES_ORDER_NO, MM.BASE_SERIES_ORDER_NO ");

            return q1.Query(dicData);
        }

        /// <summary>
        /// 网点库存查询
        /// </summary>
        /// <param name="dicData">参数集合</param>
        /// <returns>网点库存统计</returns>
        public DataTable QueryNetStockStatistics(IDictionary<string, string> dicData)
        {
            // SHOW_TYPE chooses the layout. "1" gives totals per dealer only, "2" one column per
            // series, and "3" base-series columns grouped under series. "4" skips the queries and
            // returns the empty table, while any other value runs the queries but builds no rows.
            // The key is expected to be present.
            string strShowType = dicData["SHOW_TYPE"].ToString().Trim();
            
            DataTable dtReport = new DataTable();

            // Both tables stay null for SHOW_TYPE "4"; every layout that reads them is reached
            // only for other values, after they have been filled.
            DataTable dtDLRList = null;
            DataTable dtDLRAndCarInfo = null;

           if (strShowType != "4")
            {
                //1、一级网点的信息
                if (dicData["IS_PARNET"].ToString().Trim() == "1")
                {
                    // With IS_PARNET "1" both levels are loaded. The first-level tables go into
                    // temporaries, the second-level tables become the working tables, and the
                    // first-level rows are then copied into them. IS_PARNET is read without a
                    // presence check, so the key is expected.
                    DataTable dtDLRList1 = this.GetMainDLRInfo(dicData);
                    DataTable dtDLRAndCarInfo1 = this.QueryStorageByMain(dicData);
                    
                    dtDLRList = this.GetSecondDLRInfo(dicData);
                    dtDLRAndCarInfo = this.QueryStorageBySecond(dicData);

                    if (dtDLRList1 != null && dtDLRList1.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtDLRList1.Rows)
                        {
                            // ImportRow appends a copy of each first-level dealer row; this relies
                            // on both dealer queries selecting the same column names.
                            dtDLRList.ImportRow(dr);
                        }
                    }
                    if (dtDLRAndCarInfo1 != null && dtDLRAndCarInfo1.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtDLRAndCarInfo1.Rows)
                        {
                            // Stock rows are merged the same way, so every in-memory sum below
                            // sees first-level showroom stock and second-level stock in one table.
                            dtDLRAndCarInfo.ImportRow(dr);
                        }
                    }
                }
                else
                {
                    // Otherwise only second-level dealers and their stock are loaded, and
                    // first-level dealers' own stock is absent from every sum, including the grand
                    // total.
                    dtDLRList = this.GetSecondDLRInfo(dicData);
                    dtDLRAndCarInfo = this.QueryStorageBySecond(dicData);
                }

                // The dealer list is replaced by the table that Sort returns for the four
                // order-number columns. The subtotal logic below detects groups only by comparing
                // each row with the previous one, so it relies on this ordering to place rows of
                // one parent and one big area next to each other.
                dtDLRList = dtDLRList.Sort(" ZONE_ORDER_NO,BIG_AREA_ORDER_NO,PROVINCE_ORDER_NO,DLR_ORDER_NO ");
            }
           
            //统计
            if (strShowType == "1")
            {
                // Layout "1" uses named columns with no caption row; NUM is the only numeric
                // column.
                dtReport.Columns.Add("AREA_NAME");            //地区
                dtReport.Columns.Add("BIG_AREA_NAME");       //大区
                dtReport.Columns.Add("SMALL_AREA_NAME"); //小区
                dtReport.Columns.Add("PROVINCE_NAME");      //省份
                dtReport.Columns.Add("CITY_NAME");               //城市
                dtReport.Columns.Add("PARENT_NAME");            //一级网点
                dtReport.Columns.Add("CHILD_NAME");              //二级网点
                dtReport.Columns.Add("NET_STATE");                //网点状态
                dtReport.Columns.Add("NET_TYPE");                     //网点类型
                dtReport.Columns.Add("NUM");                             //数量

                // A single pass over the sorted dealers. Before the current row, a parent subtotal
                // is emitted if PARENT_NAME differs from the previous row, and then a big-area
                // subtotal if BIG_AREA_NAME differs. After the last row, both open groups are
                // closed. Example with P1/a and P1/b in big area X and P2/c in Y: a, b, P1
                // subtotal, X subtotal, c, P2 subtotal, Y subtotal, grand total.
                for (int i = 0; i < dtDLRList.Rows.Count; i++)
                {
                    // i > 0 skips the first row, which has no predecessor. Groups are identified
                    // by trimmed short names rather than ids, so consecutive rows whose parents
                    // share a short name form one group.
                    if (i > 0 && dtDLRList.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtDLRList.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow dr = dtReport.NewRow();
                        // This subtotal closes the group that just ended, so its location fields
                        // are taken from the previous row i - 1, not from the current one.
                        dr["AREA_NAME"] = dtDLRList.Rows[i - 1]["AREA_NAME"];
                        dr["BIG_AREA_NAME"] = dtDLRList.Rows[i - 1]["BIG_AREA_NAME"];
                        dr["SMALL_AREA_NAME"] = dtDLRList.Rows[i - 1]["SMALL_AREA_NAME"];
                        dr["PROVINCE_NAME"] = dtDLRList.Rows[i - 1]["PROVINCE_NAME"];
                        dr["CITY_NAME"] = dtDLRList.Rows[i - 1]["CITY_NAME"];
                        dr["PARENT_NAME"] = dtDLRList.Rows[i - 1]["PARENT_NAME"];
                        dr["CHILD_NAME"] = "小计";
                        dr["NET_STATE"] = "小计";
                        dr["NET_TYPE"] = "小计";
                        //小计
                        int iStock = GetSumByParentDLR(dtDLRAndCarInfo,
                            dr["AREA_NAME"].ToString().Trim(),
                            dr["BIG_AREA_NAME"].ToString().Trim(),
                            dr["SMALL_AREA_NAME"].ToString().Trim(),
                            dr["PROVINCE_NAME"].ToString().Trim(),
                            dr["CITY_NAME"].ToString().Trim(),
                            dr["PARENT_NAME"].ToString().Trim());
                        // The parent subtotal sums stock rows matching all five location fields
                        // and the parent name. First-level stock rows carry the dealer's own name
                        // as PARENT_NAME, so this includes the parent's showroom stock when
                        // IS_PARNET was "1".
                        dr["NUM"] = iStock;
                        dtReport.Rows.Add(dr);
                    }

                    // The big-area check runs after the parent check, so when both change, the
                    // parent subtotal row comes first. A big-area change without a parent-name
                    // change yields only the big-area row.
                    if (i > 0 && dtDLRList.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtDLRList.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow dr = dtReport.NewRow();
                        dr["AREA_NAME"] = dtDLRList.Rows[i - 1]["AREA_NAME"];
                        dr["BIG_AREA_NAME"] = dtDLRList.Rows[i - 1]["BIG_AREA_NAME"];
                        dr["SMALL_AREA_NAME"] = "小计";
                        dr["PROVINCE_NAME"] = "小计";
                        dr["CITY_NAME"] = "小计";
                        dr["PARENT_NAME"] = "小计";
                        dr["CHILD_NAME"] = "小计";
                        dr["NET_STATE"] = "小计";
                        dr["NET_TYPE"] = "小计";

                        //小计
                        dr["NUM"] = GetSumByBigArea(
                            dtDLRAndCarInfo,
                            dr["AREA_NAME"].ToString().Trim(),
                            dr["BIG_AREA_NAME"].ToString().Trim());
                        // The big-area subtotal sums on AREA_NAME and BIG_AREA_NAME only, and
                        // every narrower text column is filled with the subtotal label.
                        dtReport.Rows.Add(dr);
                    }

                    // The data row copies the dealer's descriptive fields and sums its stock by
                    // DLR_ID, so a dealer without any stock rows shows 0.
                    DataRow drData = dtReport.NewRow();
                    drData["AREA_NAME"] = dtDLRList.Rows[i]["AREA_NAME"];
                    drData["BIG_AREA_NAME"] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                    drData["SMALL_AREA_NAME"] = dtDLRList.Rows[i]["SMALL_AREA_NAME"];
                    drData["PROVINCE_NAME"] = dtDLRList.Rows[i]["PROVINCE_NAME"];
                    drData["CITY_NAME"] = dtDLRList.Rows[i]["CITY_NAME"];
                    drData["PARENT_NAME"] = dtDLRList.Rows[i]["PARENT_NAME"];
                    drData["CHILD_NAME"] = dtDLRList.Rows[i]["CHILD_NAME"];
                    drData["NET_STATE"] = dtDLRList.Rows[i]["NET_STATE"];
                    drData["NET_TYPE"] = dtDLRList.Rows[i]["NET_TYPE"];
                    drData["NUM"] = GetSumbyDLR(dtDLRAndCarInfo, dtDLRList.Rows[i]["DLR_ID"].ToString().Trim());
                    dtReport.Rows.Add(drData);

                    // After the last row, the still-open parent and big-area groups are closed.
                    // Because i > 0 is required, a list of exactly one dealer produces no subtotal
                    // rows at all, only that dealer and the grand total. An empty list produces
                    // only the grand total.
                    if (i == dtDLRList.Rows.Count - 1 && i > 0)
                    {
                        DataRow dr = dtReport.NewRow();
                        // Closing subtotals take their location fields from the current row i,
                        // because it is the last member of both open groups.
                        dr["AREA_NAME"] = dtDLRList.Rows[i]["AREA_NAME"];
                        dr["BIG_AREA_NAME"] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                        dr["SMALL_AREA_NAME"] = dtDLRList.Rows[i]["SMALL_AREA_NAME"];
                        dr["PROVINCE_NAME"] = dtDLRList.Rows[i]["PROVINCE_NAME"];
                        dr["CITY_NAME"] = dtDLRList.Rows[i]["CITY_NAME"];
                        dr["PARENT_NAME"] = dtDLRList.Rows[i]["PARENT_NAME"];
                        dr["CHILD_NAME"] = "小计";
                        dr["NET_STATE"] = "小计";
                        dr["NET_TYPE"] = "小计";
                        //小计
                         int iStock = GetSumByParentDLR(dtDLRAndCarInfo,
                            dr["AREA_NAME"].ToString().Trim(),
                            dr["BIG_AREA_NAME"].ToString().Trim(),
                            dr["SMALL_AREA_NAME"].ToString().Trim(),
                            dr["PROVINCE_NAME"].ToString().Trim(),
                            dr["CITY_NAME"].ToString().Trim(),
                            dr["PARENT_NAME"].ToString().Trim());
                        dr["NUM"] = iStock;
                        dtReport.Rows.Add(dr);

                        // The same variable is reused for the big-area row once the parent row has
                        // been added to the table.
                        dr = dtReport.NewRow();
                        dr["AREA_NAME"] = dtDLRList.Rows[i]["AREA_NAME"];
                        dr["BIG_AREA_NAME"] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                        dr["SMALL_AREA_NAME"] = "小计";
                        dr["PROVINCE_NAME"] = "小计";
                        dr["CITY_NAME"] = "小计";
                        dr["PARENT_NAME"] = "小计";
                        dr["CHILD_NAME"] = "小计";
                        dr["NET_STATE"] = "小计";
                        dr["NET_TYPE"] = "小计";
                        //小计
                        dr["NUM"] = GetSumByBigArea(dtDLRAndCarInfo,
                              dr["AREA_NAME"].ToString().Trim(),
                              dr["BIG_AREA_NAME"].ToString().Trim());
                        dtReport.Rows.Add(dr);
                    }
                }

                //总计
                DataRow drLast = dtReport.NewRow();
                // The grand-total row puts the total label in every text column.
                drLast["AREA_NAME"] = "总计";
                drLast["BIG_AREA_NAME"] = "总计";
                drLast["SMALL_AREA_NAME"] = "总计";
                drLast["PROVINCE_NAME"] = "总计";
                drLast["CITY_NAME"] = "总计";
                drLast["PARENT_NAME"] = "总计";
                drLast["CHILD_NAME"] = "总计";
                drLast["NET_STATE"] = "总计";
                drLast["NET_TYPE"] = "总计";

                // NUM here is the sum over all stock rows, without any location filter,
                // independent of which dealers appeared in the list.
                drLast["NUM"] = GetSumStorage(dtDLRAndCarInfo);
                dtReport.Rows.Add(drLast);
            }
            else if (strShowType == "2")
            {
                //系列表格
                //1、查询系列
                DataTable dtSeries = this.GetCarSeriesInfo(dicData);

                //2、生成表格:地区,大区,小区,省份,城市,一级网点,二级网点,网点状态,网点类型+系列一一对应+汇总     
                int iCol = 9 + dtSeries.Rows.Count + 1;

                // Layout "2" has nine descriptive columns, one column per series in dtSeries
                // order, and a final total. For example, three series give 9 + 3 + 1 = 13 columns
                // named COLUMN1 to COLUMN13. Generic names are used because the captions are
                // written into the first row.
                for (int i = 0; i < iCol; i++)
                {
                    dtReport.Columns.Add("COLUMN" + (i + 1));
                }

                // The caption row is stored as the table's first row, so a caller reading data
                // must skip it.
                DataRow drTitle = dtReport.NewRow();
                drTitle[0] = "地区";
                drTitle[1] = "大区";
                drTitle[2] = "小区";
                drTitle[3] = "省份";
                drTitle[4] = "城市";
                drTitle[5] = "一级网点";
                drTitle[6] = "二级网点";
                drTitle[7] = "网点状态";
                drTitle[8] = "网点类型";
                for (int i = 0; i < dtSeries.Rows.Count; i++)
                {
                    // Series cell 9 + i holds series i, so every later row must fill the cells in
                    // the same dtSeries order.
                    drTitle[9 + i] = dtSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim(); 
                }
                // iCol - 1 is the last column and holds the overall total in every row of this
                // layout.
                drTitle[iCol - 1] = "总计";
                dtReport.Rows.Add(drTitle);

                // Same group-break order as layout "1"; every subtotal row now also fills one cell
                // per series.
                for (int i = 0; i < dtDLRList.Rows.Count; i++)
                {
                    if (i > 0 && dtDLRList.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtDLRList.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = dtDLRList.Rows[i - 1]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRList.Rows[i - 1]["PROVINCE_NAME"];
                        dr[4] = dtDLRList.Rows[i - 1]["CITY_NAME"];
                        dr[5] = dtDLRList.Rows[i - 1]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";
                        for (int j = 0; j < dtSeries.Rows.Count; j++)
                        {
                            // Each series cell of a parent subtotal counts stock rows of this
                            // parent group whose CAR_SERIES_CODE equals that column's series.
                            dr[9 + j] = this.GetSumByParentDLRAndSeries(
                                dtDLRAndCarInfo,
                                dr[0].ToString().Trim(),
                                dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(),
                                dr[3].ToString().Trim(),
                                dr[4].ToString().Trim(),
                                dr[5].ToString().Trim(),
                                dtSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }
                        int iStock = GetSumByParentDLR(dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(),
                            dr[3].ToString().Trim(),
                            dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        // The last cell gets the parent group's total across all series, computed
                        // directly from the stock rows rather than by adding the series cells.
                        dr[iCol - 1] = iStock;
                        dtReport.Rows.Add(dr);
                    }

                    if (i > 0 && dtDLRList.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtDLRList.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = "小计";
                        dr[3] = "小计";
                        dr[4] = "小计";
                        dr[5] = "小计";
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";
                        for (int j = 0; j < dtSeries.Rows.Count; j++)
                        {
                            // The big-area series cells filter on area, big area and series only.
                            dr[9 + j] = this.GetSumByBigAreaAndSeries(
                                dtDLRAndCarInfo,
                                dr[0].ToString().Trim(),
                                dr[1].ToString().Trim(),
                                dtSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }

                        dr[iCol - 1] = GetSumByBigArea(
                            dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim());
                        dtReport.Rows.Add(dr);
                    }

                    DataRow drData = dtReport.NewRow();
                    drData[0] = dtDLRList.Rows[i]["AREA_NAME"];
                    drData[1] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                    drData[2] = dtDLRList.Rows[i]["SMALL_AREA_NAME"];
                    drData[3] = dtDLRList.Rows[i]["PROVINCE_NAME"];
                    drData[4] = dtDLRList.Rows[i]["CITY_NAME"];
                    drData[5] = dtDLRList.Rows[i]["PARENT_NAME"];
                    drData[6] = dtDLRList.Rows[i]["CHILD_NAME"];
                    drData[7] = dtDLRList.Rows[i]["NET_STATE"];
                    drData[8] = dtDLRList.Rows[i]["NET_TYPE"];
                    // The dealer's total goes into the last column. Each series cell counts the
                    // dealer's stock in that series by DLR_ID and series code.
                    drData[iCol - 1] = GetSumbyDLR(dtDLRAndCarInfo, dtDLRList.Rows[i]["DLR_ID"].ToString().Trim());
                    for (int j = 0; j < dtSeries.Rows.Count; j++)
                    {
                        drData[9 + j] = GetSumBySeries(
                            dtDLRAndCarInfo,
                            dtDLRList.Rows[i]["DLR_ID"].ToString().Trim(),
                            dtSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                    }
                    dtReport.Rows.Add(drData);

                    // Closing subtotals after the last dealer mirror those of layout "1", each
                    // with per-series cells.
                    if (i == dtDLRList.Rows.Count - 1 && i > 0)
                    {
                        DataRow dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                        dr[2] = dtDLRList.Rows[i]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRList.Rows[i]["PROVINCE_NAME"];
                        dr[4] = dtDLRList.Rows[i]["CITY_NAME"];
                        dr[5] = dtDLRList.Rows[i]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";
                        for (int j = 0; j < dtSeries.Rows.Count; j++)
                        {
                            dr[9 + j] = this.GetSumByParentDLRAndSeries(
                                dtDLRAndCarInfo,
                                dr[0].ToString().Trim(),
                                dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(),
                                dr[3].ToString().Trim(),
                                dr[4].ToString().Trim(),
                                dr[5].ToString().Trim(),
                                dtSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }
                        int iStock = GetSumByParentDLR(dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(),
                            dr[3].ToString().Trim(),
                            dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        dr[iCol - 1] = iStock;
                        dtReport.Rows.Add(dr);

                        dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                        dr[2] = "小计";
                        dr[3] = "小计";
                        dr[4] = "小计";
                        dr[5] = "小计";
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";
                        for (int j = 0; j < dtSeries.Rows.Count; j++)
                        {
                            dr[9 + j] = this.GetSumByBigAreaAndSeries(
                                dtDLRAndCarInfo,
                                dr[0].ToString().Trim(),
                                dr[1].ToString().Trim(),
                                dtSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim());
                        }

                        dr[iCol - 1] = GetSumByBigArea(
                            dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim());
                        dtReport.Rows.Add(dr);
                    }
                }

                //总计
                DataRow drLast = dtReport.NewRow();
                drLast[0] = "总计";
                drLast[1] = "总计";
                drLast[2] = "总计";
                drLast[3] = "总计";
                drLast[4] = "总计";
                drLast[5] = "总计";
                drLast[6] = "总计";
                drLast[7] = "总计";
                drLast[8] = "总计";
                // The grand-total row's series cells sum all stock rows of each series across
                // every dealer, and its last cell sums everything.
                drLast[iCol - 1] = GetSumStorage(dtDLRAndCarInfo);
                for (int j = 0; j < dtSeries.Rows.Count; j++)
                {
                    string strCarSeries = dtSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                    drLast[9 + j] = GetSumStorageBySeries(dtDLRAndCarInfo, strCarSeries);
                }
                dtReport.Rows.Add(drLast);
            }
            else if (strShowType == "3")
            {
                //基准车系
                //1、查询系列
                DataTable dtSeries = this.GetCarSeriesInfo(dicData);
                // Layout "3" needs both tables. dtSeries only supplies the count of series
                // subtotal columns, while dtBaseSeries drives the column order.
                DataTable dtBaseSeries = this.GetBaseSeriesInfo(dicData);

                //2、生成表格:地区,大区,小区,省份,城市,一级网点,二级网点,网点状态,网点类型+系列一一对应+汇总     
                int iCol = 9 + dtSeries.Rows.Count + dtBaseSeries.Rows.Count + 1;
                // The column count is nine descriptive columns, one per base-series pair, one
                // subtotal per series and a final total. This fits only when every series in
                // dtSeries forms exactly one run of adjacent rows in dtBaseSeries, because the
                // walk below adds one subtotal per run.
                for (int i = 0; i < iCol; i++)
                {
                    dtReport.Columns.Add("COLUMN" + (i + 1));
                }

                //数据表格
                DataRow drTitle = dtReport.NewRow();
                // There are two caption rows. drTitle holds the series code above each column, and
                // drSeriesTitle holds the base-series code, or the subtotal label, beneath it.
                DataRow drSeriesTitle = dtReport.NewRow();
                drTitle[0] = "地区";
                drTitle[1] = "大区";
                drTitle[2] = "小区";
                drTitle[3] = "省份";
                drTitle[4] = "城市";
                drTitle[5] = "一级网点";
                drTitle[6] = "二级网点";
                drTitle[7] = "网点状态";
                drTitle[8] = "网点类型";
                drSeriesTitle[0] = "地区";
                drSeriesTitle[1] = "大区";
                drSeriesTitle[2] = "小区";
                drSeriesTitle[3] = "省份";
                drSeriesTitle[4] = "城市";
                drSeriesTitle[5] = "一级网点";
                drSeriesTitle[6] = "二级网点";
                drSeriesTitle[7] = "网点状态";
                drSeriesTitle[8] = "网点类型";

                // iSum is the offset for pair columns and grows by one after each series subtotal
                // column, so pair i lands at iSum + i. Example with pairs (S1,b1), (S1,b2),
                // (S2,b3): b1 at 9, b2 at 10, S1 subtotal at 11, b3 at 12, S2 subtotal at 13,
                // total at 14, giving 15 columns.
                int iSum = 9;
                for (int i = 0; i < dtBaseSeries.Rows.Count; i++)
                {                    
                    string strBaseSeries = dtBaseSeries.Rows[i]["BASE_SERIES_CODE"].ToString().Trim();
                    string strSeries = dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim();
                     drSeriesTitle[iSum + i] = strBaseSeries;
                     drTitle[iSum + i] = strSeries;

                     // The last pair always closes its series with a subtotal column. Earlier
                     // pairs do so only when the next pair belongs to a different series.
                     if (i == (dtBaseSeries.Rows.Count - 1))
                     {
                         drSeriesTitle[iSum + i + 1] = "小计";
                         drTitle[iSum + i + 1] = strSeries;
                     }
                     else
                     {
                         if (dtBaseSeries.Rows[i]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[i + 1]["CAR_SERIES_CODE"].ToString().Trim())
                         {
                             drSeriesTitle[iSum + i + 1] = "小计";
                             drTitle[iSum + i + 1] = strSeries;
                             iSum++;
                         }
                     }
                }
                
                // Both caption rows end with the total label and are added ahead of any data rows,
                // so the data starts at the third row.
                drTitle[iCol - 1] = "总计";
                drSeriesTitle[iCol - 1] = "总计";
                dtReport.Rows.Add(drTitle);
                dtReport.Rows.Add(drSeriesTitle);

                // Same group-break order as the other layouts, but each row replays the
                // base-series column walk.
                for (int i = 0; i < dtDLRList.Rows.Count; i++)
                {
                    string strDLRID = dtDLRList.Rows[i]["DLR_ID"].ToString().Trim();

                    if (i > 0 && dtDLRList.Rows[i - 1]["PARENT_NAME"].ToString().Trim() != dtDLRList.Rows[i]["PARENT_NAME"].ToString().Trim())
                    {
                        DataRow dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = dtDLRList.Rows[i - 1]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRList.Rows[i - 1]["PROVINCE_NAME"];
                        dr[4] = dtDLRList.Rows[i - 1]["CITY_NAME"];
                        dr[5] = dtDLRList.Rows[i - 1]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";

                        // m replays the caption rows' column walk, restarting at 9 for each row,
                        // so every value lands under its matching caption.
                        int m = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string strBaseSeries = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSeries = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            //种类
                            dr[m + j] = this.GetSumByParentDLRAndBaseSeries(dtDLRAndCarInfo,
                                dr[0].ToString().Trim(),
                                dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(),
                                dr[3].ToString().Trim(),
                                dr[4].ToString().Trim(),
                                dr[5].ToString().Trim(),
                                strSeries,
                                strBaseSeries);

                            // At a series boundary, the next column gets the parent group's count
                            // for the whole series, taken from the stock rows rather than by
                            // adding the pair cells.
                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                //Series小计
                                dr[m + j + 1] = this.GetSumByParentDLRAndSeries(
                                    dtDLRAndCarInfo,
                                    dr[0].ToString().Trim(),
                                    dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(),
                                    dr[3].ToString().Trim(),
                                    dr[4].ToString().Trim(),
                                    dr[5].ToString().Trim(),
                                    strSeries);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                     dr[m + j + 1] = this.GetSumByParentDLRAndSeries(
                                         dtDLRAndCarInfo,
                                         dr[0].ToString().Trim(),
                                         dr[1].ToString().Trim(),
                                         dr[2].ToString().Trim(),
                                         dr[3].ToString().Trim(),
                                         dr[4].ToString().Trim(),
                                         dr[5].ToString().Trim(),
                                         strSeries);
                                     // m advances only after a subtotal column is written,
                                     // shifting all later pairs one column further right.
                                     m++;
                                }
                            }
                        }
                        //总小计
                        int iStock = GetSumByParentDLR(dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(),
                            dr[3].ToString().Trim(),
                            dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        // The last column receives the parent group's total across all series.
                        dr[iCol - 1] = iStock;
                        dtReport.Rows.Add(dr);
                    }

                    if (i > 0 && dtDLRList.Rows[i - 1]["BIG_AREA_NAME"].ToString().Trim() != dtDLRList.Rows[i]["BIG_AREA_NAME"].ToString().Trim())
                    {
                        DataRow dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i - 1]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i - 1]["BIG_AREA_NAME"];
                        dr[2] = "小计";
                        dr[3] = "小计";
                        dr[4] = "小计";
                        dr[5] = "小计";
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";
                        // The big-area row walks the columns the same way, with area and big area
                        // as the only location filters.
                        int m = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string strBaseSeries = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSeries = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            dr[m + j] = this.GetSumByBigAreaAndBaseSeries(
                                dtDLRAndCarInfo,
                                dr[0].ToString().Trim(),
                                dr[1].ToString().Trim(),
                                strSeries,
                                strBaseSeries);

                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                dr[m + j + 1] = this.GetSumByBigAreaAndSeries(
                                    dtDLRAndCarInfo,
                                    dr[0].ToString().Trim(),
                                    dr[1].ToString().Trim(),
                                    strSeries);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    dr[m + j + 1] = this.GetSumByBigAreaAndSeries(
                                        dtDLRAndCarInfo,
                                        dr[0].ToString().Trim(),
                                        dr[1].ToString().Trim(),
                                        strSeries);
                                    m++;
                                }
                            }
                        }
                        dr[iCol - 1] = GetSumByBigArea(
                            dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim());
                        dtReport.Rows.Add(dr);
                    }

                    DataRow drData = dtReport.NewRow();
                    drData[0] = dtDLRList.Rows[i]["AREA_NAME"];
                    drData[1] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                    drData[2] = dtDLRList.Rows[i]["SMALL_AREA_NAME"];
                    drData[3] = dtDLRList.Rows[i]["PROVINCE_NAME"];
                    drData[4] = dtDLRList.Rows[i]["CITY_NAME"];
                    drData[5] = dtDLRList.Rows[i]["PARENT_NAME"];
                    drData[6] = dtDLRList.Rows[i]["CHILD_NAME"];
                    drData[7] = dtDLRList.Rows[i]["NET_STATE"];
                    drData[8] = dtDLRList.Rows[i]["NET_TYPE"];
                    // The dealer's total goes into the last column. n walks the columns in the
                    // same way as the caption rows.
                    drData[iCol - 1] = GetSumbyDLR(dtDLRAndCarInfo, strDLRID);
                    int n = 9;
                    for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                    {
                        string strBaseSeries = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                        string strSeries = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                        // iGroup is the dealer's stock in the current pair's series. It is written
                        // only into a series subtotal column, after the last pair of that series.
                        int iGroup = GetSumBySeries(
                            dtDLRAndCarInfo,
                            strDLRID,
                            strSeries);
                        
                        //经销商种类
                        drData[n + j] = GetSumByBaseSeries(
                            dtDLRAndCarInfo,
                            strDLRID,
                            strSeries,
                            strBaseSeries);

                        if (j == (dtBaseSeries.Rows.Count - 1))
                        {
                            //经销商小计
                            drData[n + j + 1] = iGroup;
                        }
                        else
                        {
                            if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                            {
                                drData[n + j + 1] = iGroup;
                                n++;
                            }
                        }
                    }
                    dtReport.Rows.Add(drData);

                    // Closing subtotals after the last dealer repeat the parent and big-area rows,
                    // each restarting its own column walk.
                    if (i == dtDLRList.Rows.Count - 1 && i > 0)
                    {
                        DataRow dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                        dr[2] = dtDLRList.Rows[i]["SMALL_AREA_NAME"];
                        dr[3] = dtDLRList.Rows[i]["PROVINCE_NAME"];
                        dr[4] = dtDLRList.Rows[i]["CITY_NAME"];
                        dr[5] = dtDLRList.Rows[i]["PARENT_NAME"];
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";
                        int m = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string strBaseSeries = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSeries = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            dr[m + j] = this.GetSumByParentDLRAndBaseSeries(
                                dtDLRAndCarInfo,
                                dr[0].ToString().Trim(),
                                dr[1].ToString().Trim(),
                                dr[2].ToString().Trim(),
                                dr[3].ToString().Trim(),
                                dr[4].ToString().Trim(),
                                dr[5].ToString().Trim(),
                                strSeries,
                                strBaseSeries);
                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                dr[m + j + 1] = this.GetSumByParentDLRAndSeries(
                                    dtDLRAndCarInfo,
                                    dr[0].ToString().Trim(),
                                    dr[1].ToString().Trim(),
                                    dr[2].ToString().Trim(),
                                    dr[3].ToString().Trim(),
                                    dr[4].ToString().Trim(),
                                    dr[5].ToString().Trim(),
                                    strSeries);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    dr[m + j + 1] = this.GetSumByParentDLRAndSeries(
                                        dtDLRAndCarInfo,
                                       dr[0].ToString().Trim(),
                                       dr[1].ToString().Trim(),
                                       dr[2].ToString().Trim(),
                                       dr[3].ToString().Trim(),
                                       dr[4].ToString().Trim(),
                                       dr[5].ToString().Trim(),
                                        strSeries);
                                    m++;
                                }
                            }
                        }
                        int iStock = GetSumByParentDLR(dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim(),
                            dr[2].ToString().Trim(),
                            dr[3].ToString().Trim(),
                            dr[4].ToString().Trim(),
                            dr[5].ToString().Trim());
                        dr[iCol - 1] = iStock;
                        dtReport.Rows.Add(dr);


                        dr = dtReport.NewRow();
                        dr[0] = dtDLRList.Rows[i]["AREA_NAME"];
                        dr[1] = dtDLRList.Rows[i]["BIG_AREA_NAME"];
                        dr[2] = "小计";
                        dr[3] = "小计";
                        dr[4] = "小计";
                        dr[5] = "小计";
                        dr[6] = "小计";
                        dr[7] = "小计";
                        dr[8] = "小计";
                        // m must be reset to 9 because the parent loop above advanced it;
                        // otherwise the big-area values would shift right by the number of series
                        // boundaries.
                        m = 9;
                        for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                        {
                            string strBaseSeries = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                            string strSeries = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                            dr[m + j] = this.GetSumByBigAreaAndBaseSeries(dtDLRAndCarInfo,
                                    dr[0].ToString().Trim(),
                                    dr[1].ToString().Trim(),
                                    strSeries,
                                    strBaseSeries);
                            if (j == (dtBaseSeries.Rows.Count - 1))
                            {
                                dr[m + j + 1] = this.GetSumByBigAreaAndSeries(dtDLRAndCarInfo,
                                    dr[0].ToString().Trim(),
                                    dr[1].ToString().Trim(),
                                    strSeries);
                            }
                            else
                            {
                                if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                                {
                                    dr[m + j + 1] = this.GetSumByBigAreaAndSeries(dtDLRAndCarInfo,
                                        dr[0].ToString().Trim(),
                                        dr[1].ToString().Trim(),
                                        strSeries);
                                    m++;
                                }
                            }
                        }
                        dr[iCol - 1] = GetSumByBigArea(dtDLRAndCarInfo,
                            dr[0].ToString().Trim(),
                            dr[1].ToString().Trim());
                        dtReport.Rows.Add(dr);
                    }
                }

                //总计
                DataRow drLast = dtReport.NewRow();
                drLast[0] = "总计";
                drLast[1] = "总计";
                drLast[2] = "总计";
                drLast[3] = "总计";
                drLast[4] = "总计";
                drLast[5] = "总计";
                drLast[6] = "总计";
                drLast[7] = "总计";
                drLast[8] = "总计";
                drLast[iCol - 1] = GetSumStorage(dtDLRAndCarInfo);
                // The grand-total row follows the same walk. Pair cells sum by series and base
                // series over all stock, and series subtotal cells sum by series alone.
                int iTemp = 9;
                for (int j = 0; j < dtBaseSeries.Rows.Count; j++)
                {
                    string strBaseSeries = dtBaseSeries.Rows[j]["BASE_SERIES_CODE"].ToString().Trim();
                    string strSeries = dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();
                    drLast[iTemp + j] = GetSumStorageByBaseSeries(
                        dtDLRAndCarInfo,strSeries,strBaseSeries);
                    if (j == (dtBaseSeries.Rows.Count - 1))
                    {
                        drLast[iTemp + j + 1] = GetSumStorageBySeries(dtDLRAndCarInfo, strSeries);
                    }
                    else
                    {
                        if (dtBaseSeries.Rows[j]["CAR_SERIES_CODE"].ToString().Trim() != dtBaseSeries.Rows[j + 1]["CAR_SERIES_CODE"].ToString().Trim())
                        {
                            drLast[iTemp + j + 1] = GetSumStorageBySeries(dtDLRAndCarInfo, strSeries);
                            iTemp++;
                        }
                    }
                }
                dtReport.Rows.Add(drLast);
            }

            // For SHOW_TYPE "4", or for any value other than "1" to "3", this is a DataTable with
            // no columns and no rows.
            return dtReport;
        }
       
        /// <summary>
        /// 获取一级网点小计
        /// </summary>
        /// <param name="dt">库存</param>
        /// <param name="strAreaName">地区</param>
        /// <param name="strBigAreaName">大区</param>
        /// <param name="strSmallAreaName">小区</param>
        /// <param name="strProviceName">省份</param>
        /// <param name="strCityName">市县</param>
        /// <param name="strDLRName">一级网点</param>
        /// <returns>小计</returns>
        private int GetSumByParentDLR(DataTable dt, string strAreaName,
            string strBigAreaName,
            string strSmallAreaName, 
            string strProviceName,
            string strCityName,
            string strDLRName)
        {
            // Sums NUM over stock rows whose area, big area, small area, province, city and parent
            // name all equal the given values, using a DataTable.Select filter of single-quoted
            // literals. A null or empty table yields 0. Both storage queries take these fields
            // from the parent, so all stock of one parent group shares them.
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND SMALL_AREA_NAME ='" + strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName + "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        // NUM comes from COUNT(1), so each matching row adds one group's vehicle
                        // count; matching rows with NUM 3 and 2 give 5.
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Same as GetSumByParentDLR with an additional CAR_SERIES_CODE condition; fills the series
        /// cells of parent subtotal rows and the series subtotal columns of layout "3".
        /// </summary>
        private int GetSumByParentDLRAndSeries(DataTable dt,
            string strAreaName,
            string strBigAreaName,
            string strSmallAreaName,
            string strProviceName,
            string strCityName,
            string strDLRName,
            string strSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND SMALL_AREA_NAME ='" + strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName + "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Adds a BASE_SERIES_CODE condition on top of the series one, giving the parent group's
        /// count for one (series, base series) pair in layout "3".
        /// </summary>
        private int GetSumByParentDLRAndBaseSeries(DataTable dt,
            string strAreaName,
            string strBigAreaName,
            string strSmallAreaName,
            string strProviceName,
            string strCityName,
            string strDLRName,
            string strSeriesCode,
            string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND SMALL_AREA_NAME ='" + strSmallAreaName + "' AND PROVINCE_NAME ='" + strProviceName + "' AND CITY_NAME ='" + strCityName + "' AND PARENT_NAME ='" + strDLRName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// 查询经销商小计
        /// </summary>
        /// <param name="dt">库存</param>
        /// <param name="strDLRID">经销商ID</param>
        /// <returns>小计</returns>
        private int GetSumbyDLR(DataTable dt, string strDLRID)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Sums by dealer id alone. In the merged table, a first-level dealer's own rows
                // and its children's rows carry different DLR_ID values, so each dealer row gets
                // only its own stock.
                DataRow[] drs = dt.Select(" DLR_ID ='" + strDLRID + "'");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// A dealer's stock in one series, used for the series cells of layout "2" and the series
        /// subtotal columns of layout "3".
        /// </summary>
        private int GetSumBySeries(DataTable dt, string strDLRID, string strSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// A dealer's stock for one exact (series, base series) pair, used for the pair cells of
        /// layout "3".
        /// </summary>
        private int GetSumByBaseSeries(DataTable dt, string strDLRID, string strSeriesCode,string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" DLR_ID ='" + strDLRID + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE = '"+strBaseSeriesCode+"' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// 查询大区的汇总
        /// </summary>
        /// <param name="dt">库存</param>
        /// <param name="strAreaName">地区</param>
        /// <param name="strBigAreaName">大区</param>
        /// <returns>小计</returns>
        private int GetSumByBigArea(DataTable dt, string strAreaName, string strBigAreaName)
        {
            // Big-area totals match AREA_NAME and BIG_AREA_NAME together, so the same big-area
            // name under two areas is summed separately for each.
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// 查询大区车系的汇总
        /// </summary>
        /// <param name="dt">库存</param>
        /// <param name="strAreaName">地区</param>
        /// <param name="strBigAreaName">大区</param>
        /// <param name="strSeriesCode">车系</param>
        /// <returns>小计</returns>
        private int GetSumByBigAreaAndSeries(DataTable dt, string strAreaName, string strBigAreaName, string strSeriesCode)
        {
            // Big-area total restricted to one series, used in series cells and series subtotal
            // columns.
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// Big-area total for one (series, base series) pair, used in the pair cells of layout "3".
        /// </summary>
        private int GetSumByBigAreaAndBaseSeries(DataTable dt, 
            string strAreaName, 
            string strBigAreaName,
            string strSeriesCode,
            string strBaseSeriesCode)
        {
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" AREA_NAME ='" + strAreaName + "' AND BIG_AREA_NAME = '" + strBigAreaName + "' AND CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode+"' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        private int GetSumStorage(DataTable dt)
        {
            // Adds every row's NUM with no filter; a null or empty table gives 0.
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    iSum += Convert.ToInt32(dr["NUM"]);
                }
            }
            return iSum;
        }

        private int GetSumStorageBySeries(DataTable dt, string strSeriesCode)
        {
            // Total over all dealers for one series, used in the grand-total row.
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        private int GetSumStorageByBaseSeries(DataTable dt, string strSeriesCode, string strBaseSeriesCode)
        {
            // Total over all dealers for one (series, base series) pair, used in the pair cells of
            // the layout "3" grand total.
            int iSum = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + strSeriesCode + "' AND BASE_SERIES_CODE ='" + strBaseSeriesCode + "' ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr in drs)
                    {
                        iSum += Convert.ToInt32(dr["NUM"]);
                    }
                }
            }
            return iSum;
        }

        /// <summary>
        /// 将逗号分隔的ID列表转换为IN条件中的字符串常量列表
        /// </summary>
        /// <param name="strValues">逗号分隔的ID列表</param>
        /// <returns>IN条件的值列表</returns>
        private static string ToInListValues(string strValues)
        {
            // Turns a comma-separated id list into quoted SQL literals for an IN clause. Each item
            // is trimmed first. An item already wrapped in single quotes is unwrapped and its
            // doubled quotes restored, so pre-quoted and bare input give the same result. Every
            // quote is then doubled and the item wrapped. Example: A1, 'B2', O'K becomes
            // 'A1','B2','O''K'.
            List<string> lstValues = new List<string>();
            foreach (string strItem in strValues.Split(','))
            {
                string strValue = strItem.Trim();
                // Requiring at least two characters stops a lone quote character from being read
                // as a wrapped value.
                if (strValue.Length >= 2 && strValue.StartsWith("'") && strValue.EndsWith("'"))
                {
                    strValue = strValue.Substring(1, strValue.Length - 2).Replace("''", "'");
                }
                lstValues.Add("'" + strValue.Replace("'", "''") + "'");
            }
            // Items keep their input order, and duplicates are kept as given.
            return string.Join(",", lstValues.ToArray());
        }

        /// <summary>
        /// 网点库存明细查询
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>网点库存明细</returns>
        public IDictionary<string, object> QueryNetStockDetails(IDictionary<string, string> dicParam)
        {           
            // Returns one row per stored vehicle rather than counts. The first part lists stock of
            // child dealers C under their parent D. When IS_PARNET is "1", a UNION ALL part adds
            // first-level dealers' own stock. Both parts select the same columns in the same
            // order, and the union is wrapped so one ORDER BY applies to both.
            SqlQueryParser q1 = new SqlQueryParser();
            //查询二级网点
            q1.Sql("SELECT * FROM ( ");
            // Joins the colour view on configuration, exterior colour and interior colour, so a
            // vehicle appears only when its exact combination exists in that view. Location and
            // sort fields come from the parent D, while the dealer name and NET_STATE come from
            // the child C.
            q1.Sql(" SELECT D.AREA_NAME, /*地区名称*/\r\n" +
                   "                                D.BIG_AREA_NAME, /*大区名称*/\r\n" +
                   "                                D.SMALL_AREA_NAME, /*小区名称*/\r\n" +
                   "                                D.PROVINCE_NAME, /*省份名称*/\r\n" +
                   "                                D.CITY_NAME, /*城市名称*/\r\n" +
                   "                                D.DLR_SHORT_NAME PARENT_DLR_NAME, /*上级名称*/\r\n" +
                   "                                C.DLR_SHORT_NAME, /*专营店简称*/\r\n " +
                   "                                NVL(D.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,\r\n " +
                   "                                NVL(D.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,\r\n " +
                   "                                NVL(D.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,\r\n " +
                   "                                NVL(D.DLR_ORDER_NO,'9999') DLR_ORDER_NO,\r\n  " +
                   "                                '授权型' AS NET_TYPE, /*网点类型*/\r\n" +
                   "                                DECODE(C.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/\r\n" +
                   "                                B.CAR_BRAND_CN,\r\n" +
                   "                                B.CAR_SERIES_CNCODE,\r\n" +
                   "                                B.BASE_SERIES_CNCODE,\r\n" +
                   "                                B.SMALL_CAR_TYPE_CN,\r\n" +
                   "                                B.CAR_CONFIG_CODE,\r\n" +
                   "                                B.CAR_COLOR_NAMECODE,\r\n" +
                   "                                B.CAR_INCOLOR_NAMECODE,\r\n" +
                   "                                M.ENGINE_NO,\r\n" +
                   "                                M.VIN\r\n                           " +
                   "                           FROM T_VE_DAILY_DLR_STORAGE       M,\r\n" +
                   "                                V_VE_BASE_CARTYPECONFIGCOLOR B,\r\n" +
                   "                                T_MDM_ORG_DLR                C,\r\n" +
                   "                                V_CYVATRA_DLR_ORG_VE             D\r\n" +
                   "                            WHERE M.CAR_CONFIG_ID = B.CAR_CONFIG_ID\r\n" +
                   "                            AND M.CAR_COLOR_ID = B.CAR_COLOR_ID\r\n" +
                   "                            AND M.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID\r\n" +
                   "                            AND M.DLR_ID = C.DLR_ID\r\n" +
                   "                            AND C.PARENT_DLR_ID = D.DLR_ID\r\n" +
                   "                            AND C.DLR_ID <> C.PARENT_DLR_ID\r\n" +
                   "                            AND C.COMP_TYPE = 'D'  ");

            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                q1.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
            }

            //查询日期
            if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                q1.Sql(" AND M.DAILY_TIME >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                q1.Sql(" AND M.DAILY_TIME < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
            }

            //经销商条件
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {               
                // The dealer filter is on the parent D, so a first-level id lists the stock of all
                // of its second-level dealers.
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "D.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicParamDLR = new Dictionary<string, string>();
                dicParamDLR["USER_ID"] = dicParam["USER_ID"];
                DCommonRule common = new DCommonRule();
                string strDLRUser = common.QueryUserDealer(dicParamDLR);
                q1.Sql(StringHelper.GetQueryConditionUseOr(strDLRUser, "D.DLR_ID", 600));
            }

            //是否是营业
            if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
            {
                // The enabled filter checks the parent D, while NET_STATE shows the child's own
                // state.
                q1.Sql(" AND D.IS_ENABLE = '1' ");
            }           

            //车型
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }

            //外饰颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                q1.Sql(" AND M.CAR_COLOR_ID IN (" + ToInListValues(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }

            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                q1.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToInListValues(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }

            //车辆供应状态
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
            {
                q1.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            //是否停产
            if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
            {
                q1.Sql(" AND B.IS_ENABLE = '1'");
            }

            //是否查一级网点
            if (dicParam["IS_PARNET"] != null && dicParam["IS_PARNET"].ToString().Trim() == "1")
            {
                // Every filter of the first part must already be appended before UNION ALL, so
                // that it stays in the first part's WHERE clause.
                q1.Sql(" UNION ALL ");
                // In the first-level part, D is both the stock holder and its own parent: its
                // short name fills the parent-name column, and the dealer-name column is an empty
                // literal. Each part of a UNION needs its own WHERE clause, so every filter is
                // repeated below.
                q1.Sql(" SELECT D.AREA_NAME, /*地区名称*/\r\n" +
                       "                                D.BIG_AREA_NAME, /*大区名称*/\r\n" +
                       "                                D.SMALL_AREA_NAME, /*小区名称*/\r\n" +
                       "                                D.PROVINCE_NAME, /*省份名称*/\r\n" +
                       "                                D.CITY_NAME, /*城市名称*/\r\n" +
                       "                                D.DLR_SHORT_NAME PARENT_DLR_NAME, /*上级名称*/\r\n" +
                       "                                '' DLR_SHORT_NAME, /*专营店简称*/\r\n " +
                       "                                NVL(D.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,\r\n " +
                       "                                NVL(D.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,\r\n " +
                       "                                NVL(D.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,\r\n " +
                       "                                NVL(D.DLR_ORDER_NO,'9999') DLR_ORDER_NO,\r\n  " +
                       "                                '本店展厅' AS NET_TYPE, /*网点类型*/\r\n" +
                       "                                DECODE(D.IS_ENABLE,'1','营业','非营业') AS NET_STATE,/*网点状态*/\r\n" +
                       "                                B.CAR_BRAND_CN,\r\n" +
                       "                                B.CAR_SERIES_CNCODE,\r\n" +
                       "                                B.BASE_SERIES_CNCODE,\r\n" +
                       "                                B.SMALL_CAR_TYPE_CN,\r\n" +
                       "                                B.CAR_CONFIG_CODE,\r\n" +
                       "                                B.CAR_COLOR_NAMECODE,\r\n" +
                       "                                B.CAR_INCOLOR_NAMECODE,\r\n" +
                       "                                M.ENGINE_NO,\r\n" +
                       "                                M.VIN\r\n                               " +
                       "                               FROM T_VE_DAILY_DLR_STORAGE       M,\r\n" +
                       "                                    V_VE_BASE_CARTYPECONFIGCOLOR B,\r\n" +
                       "                                    V_CYVATRA_DLR_ORG_VE             D\r\n" +
                       "                                WHERE M.CAR_CONFIG_ID = B.CAR_CONFIG_ID\r\n" +
                       "                                AND M.CAR_COLOR_ID = B.CAR_COLOR_ID\r\n" +
                       "                                AND M.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID\r\n" +
                       "                                AND M.DLR_ID = D.DLR_ID\r\n" +
                       "                                AND D.PARENT_DLR_ID = D.DLR_ID\r\n" +
                       "                                AND D.COMP_TYPE = 'D'  ");

                //品牌
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    q1.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
                }

                //查询日期
                if (dicParam.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
                {
                    q1.Sql(" AND M.DAILY_TIME >= TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') ");
                    q1.Sql(" AND M.DAILY_TIME < TO_DATE('" + dicParam["QUERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD') + 1 ");
                }

                //经销商条件
                if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {                    
                    q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "D.DLR_ID", 300));
                }
                else
                {
                    IDictionary<string, string> dicParamDLR = new Dictionary<string, string>();
                    dicParamDLR["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule common = new DCommonRule();
                    string strDLRUser = common.QueryUserDealer(dicParamDLR);
                    q1.Sql(StringHelper.GetQueryConditionUseOr(strDLRUser, "D.DLR_ID", 300));
                }

                //是否是营业
                if (dicParam.ContainsKey("IS_DLR") && dicParam["IS_DLR"].ToString() == "0")
                {
                    q1.Sql(" AND D.IS_ENABLE = '1' ");
                }   
                //车型
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    q1.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
                }

                //外饰颜色
                if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                {
                    q1.Sql(" AND M.CAR_COLOR_ID IN (" + ToInListValues(dicParam["CAR_COLOR_ID"].ToString()) + ")");
                }

                //内饰颜色
                if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                {
                    q1.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToInListValues(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
                }

                //车辆供应状态
                if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
                {
                    q1.Sql(" AND B.SUPPLY_STATUS IN ('SP', 'TP')");
                }
                //是否停产
                if (dicParam.ContainsKey("IS_STOP") && dicParam["IS_STOP"].ToString() == "0")
                {
                    q1.Sql(" AND B.IS_ENABLE = '1'");
                }
            }
            // Closes the wrapping subquery and orders both parts together by zone, big-area,
            // province and dealer order numbers.
            q1.Sql(") AA ORDER BY AA.ZONE_ORDER_NO, " + 
                "                                AA.BIG_AREA_ORDER_NO,\r\n " +
                "                                AA.PROVINCE_ORDER_NO, \r\n " +
                "                                AA.DLR_ORDER_NO ");
            // The table is returned under the key DT_RESULT in a new dictionary that holds nothing
            // else.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            DataTable dt = q1.Query(dicParam);
            dic["DT_RESULT"] = dt;
            return dic;
        }
    }   
}
