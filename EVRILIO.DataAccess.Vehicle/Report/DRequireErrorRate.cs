/*
 * Builds and runs Oracle report queries that compare, per dealer, the rolled demand figures with
 * the handout figures for each of the three months before a requested month, and show each month's
 * gap as an error-rate percentage. Each public method builds one SQL text in its own
 * SqlQueryParser. The text has a dealer subquery AA, narrowed by optional filters taken from the
 * parameter dictionary, then a LEFT JOIN to a precision table CC, then three LEFT JOINs to the
 * distribution table for month offsets -3, -2 and -1. The method then runs it with
 * Query(dicParam). The three public methods differ only in grain: dealer totals, dealer by base
 * series, or dealer by car type. ToSqlInList turns the comma-separated brand and base-series lists
 * into quoted IN lists.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// The public query methods share no state, because each creates a local parser. Only the
    /// private InitFrmRequireErrorRateReport uses the instance field.
    /// </summary>
    public class DRequireErrorRate
    {
        /// <summary>
        /// Created on first use by InitFrmRequireErrorRateReport and then kept on the instance, so
        /// later calls on the same object reuse this one parser.
        /// </summary>
        SqlQueryParser parser = null;

        /// <summary>
        /// Builds a brand-level query with optional filters on supplier, car symbol code and
        /// last-updated date, and runs it with the given dictionary.
        /// </summary>
        private DataTable InitFrmRequireErrorRateReport(IDictionary<string, string> dicParam)
        {
            // Lazy creation: the field is null until the first call, and every later call on this
            // instance gets the existing parser back.
            if (parser == null)
                parser = new SqlQueryParser();
            // Each named Sql/Like call pairs a dictionary key with the fragment that uses it as
            // @key. The date fragment compares with TO_DATE(...) + 1 using '<', so rows updated at
            // any time on the given day still qualify. PercentSignStyle.Both is passed for the car
            // symbol LIKE.
            return parser.Sql(@"SELECT C.CAR_BRAND_CN,/*品牌中文名*/ ")
                .Sql("常规参数", " AND  A.SUPPLIER_ID=@常规参数 ", DbDataType.String)
                .Sql("常规参数", " AND  A.SUPPLIER_ID=@常规参数 ", DbDataType.String)
                .Like("模糊匹配参数", @" AND  A.CAR_SYMBOL_CODE LIKE @模糊匹配参数 ", PercentSignStyle.Both)
                .Sql("日期参数", " AND A.LAST_UPDATED_DATE < TO_DATE(@日期参数,'YYYY-MM-DD') + 1 ", DbDataType.String)
                .Query(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号的 IN 列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToSqlInList(string values)
        {
            // Collects one quoted literal per comma-separated item. The caller joins them back
            // with commas, ready to go inside IN( ).
            List<string> items = new List<string>();
            // A null input is treated as empty. Splitting an empty string yields one empty item,
            // so null or "" gives back "''" and never an empty list.
            foreach (string item in (values ?? string.Empty).Split(','))
            {
                // Trims surrounding spaces first and then surrounding single quotes, so input that
                // is already quoted is not double-wrapped. Any quote left inside is doubled, which
                // is SQL's escape. Example: " 'B'" becomes B, and C'D becomes C''D.
                string value = item.Trim().Trim('\'').Replace("'", "''");
                // Wraps the cleaned value in single quotes. The item C''D from above becomes
                // 'C''D'.
                items.Add("'" + value + "'");
            }
            // Example: the input "A, 'B',C'D" returns 'A','B','C''D'.
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// 查询网点小区滚动预计误差率分析报表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRNEALL(IDictionary<string, string> dicParam)
        {
            // A fresh parser per call, so SQL text built here never carries over into another
            // query.
            SqlQueryParser parser = new SqlQueryParser();

            // NUM ranks dealers by CC.AVEPRECISION ascending. Ties share a rank, and dealers
            // without a CC row (null) sort last under Oracle's default. N3, N2 and N1 read the M,
            // M1 and M2 joins, which are 3, 2 and 1 months before ADAPTMONTH. Error rate: handout
            // 8 and need 6 gives round(abs(2/8),2)*100 = 25, shown as '25%'. Rounding happens
            // before the *100, so 1/3 gives 33. When a month has no joined rows the sums are null,
            // every WHEN fails, the division gives null, and NVL shows '100%'. The subquery ends
            // in WHERE 1=1 so that each optional filter below can begin with AND.
            parser.Sql(@"SELECT RANK() OVER(ORDER BY CC.AVEPRECISION ASC) AS NUM,AA.AREA_NAME, /*地区*/
                                       AA.BIG_AREA_NAME, /*大区*/
                                       AA.SMALL_AREA_NAME, /*小区*/
                                       AA.PROVINCE_NAME, /*省份*/
                                       AA.CITY_NAME, /*城市*/
                                       AA.DLR_SHORT_NAME,
                               SUM(NVL(M.ROLL_NEED, 0)) AS N3ROLL_NEED,
                               SUM(NVL(M.ROLL_HANDOUT, 0)) AS N3ROLL_HANDOUT,
                               SUM(NVL(M1.ROLL_NEED, 0)) AS N2ROLL_NEED,
                               SUM(NVL(M1.ROLL_HANDOUT, 0)) AS N2ROLL_HANDOUT,
                               SUM(NVL(M2.ROLL_NEED, 0)) AS N1ROLL_NEED,
                               SUM(NVL(M2.ROLL_HANDOUT, 0)) AS N1ROLL_HANDOUT,
                                 nvl(case
                                when sum(m.Roll_Need) = 0 and sum(m.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是0，则误差率按0计算
                                 0
                                when sum(m.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                 sum(m.Roll_Need)*100
                                else
                                 round(abs((sum(m.ROLL_HANDOUT) - sum(m.Roll_Need)) /
                                 sum(m.ROLL_HANDOUT)),2)*100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                              end,100)||'%'  AS N3_MONTH,
       nvl(case
                                when sum(m1.Roll_Need) = 0 and sum(m1.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是0，则误差率按0计算
                                 0
                                when sum(m1.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                 sum(m1.Roll_Need)*100
                                else
                                 round(abs((sum(m1.ROLL_HANDOUT) - sum(m1.Roll_Need)) /
                                 sum(m1.ROLL_HANDOUT)),2)*100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                              end,100)||'%'  AS N2_MONTH,
       nvl(case
                                when sum(m2.Roll_Need) = 0 and sum(m2.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是0，则误差率按0计算
                                 0
                                when sum(m2.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                 sum(m2.Roll_Need)*100
                                else
                                 round(abs((sum(m2.ROLL_HANDOUT) - sum(m2.Roll_Need)) /
                                 sum(m2.ROLL_HANDOUT)),2)*100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                              end,100)||'%'  AS N1_MONTH,  
                               CC.AVEPRECISION
                          FROM (SELECT VD.AREA_NAME, /*地区*/
                                       VD.BIG_AREA_NAME, /*大区*/
                                       VD.SMALL_AREA_NAME, /*小区*/
                                       VD.PROVINCE_NAME, /*省份*/
                                       VD.CITY_NAME, /*城市*/
                                       VD.DLR_SHORT_NAME,
                                       VD.DLR_ID,
                                       B.SMALL_CAR_TYPE_ID
                                  FROM V_CYVATRA_DLR_ORG_VE VD ,T_MDM_SMALL_CAR_TYPE B WHERE 1=1
                        ");

            // The dealer filter is added only when DLR_IDS is present and non-empty. StringHelper
            // builds the condition on VD.DLR_ID, and the value 600 is passed through to it. With
            // no DLR_IDS, every dealer of the allowed org types is kept.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                // The helper's text is appended directly after WHERE 1=1, so it must produce a
                // fragment that starts with a connector such as AND.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "VD.DLR_ID", 600));
            }
            // VD and B are listed in FROM with no join condition between them, so every dealer
            // pairs with every small car type row. The brand filter is applied to both sides so
            // that only matching brands pair up.
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // The brand list is put into the SQL text through ToSqlInList, not bound as a
                // parameter.
                parser.Sql("    AND VD.CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"]) + ")");
                // Narrows the small car type side of the cross product to the same brands, which
                // limits the later M/M1/M2 joins to those car types.
                parser.Sql("    AND B.CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"]) + ")");
            }

            // Closes the dealer subquery as AA. The text added right after this still belongs to
            // the ON clause of the CC join, so later conditions narrow which CC rows join and do
            // not drop dealers.
            parser.Sql(@"           AND VD.ORG_TYPE IN ('1', '3')
                                 ORDER BY VD.ORDER_NO DESC
                                
                                ) AA 
                                 LEFT JOIN T_VE_BU_RNE_BASESERIES_ALL CC ON CC.DLR_ID = AA.DLR_ID
                        ");
            // Appended after the ON clause, this brand condition only narrows which CC rows match.
            // A dealer with no matching CC row is still listed, with a null AVEPRECISION.
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // Uses the same ToSqlInList quoting as the subquery filters, so CC is matched
                // against the same brand set.
                parser.Sql("    AND CC.CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"]) + ")");
            }
            // Still part of the CC ON clause. It ties CC to the requested ADAPTMONTH itself,
            // unlike the per-month joins below, which use earlier months. The value is parsed and
            // re-formatted as YYYYMM.
            parser.Sql("ADAPTMONTH", @"  AND CC.ADAPTMONTH=TO_CHAR(TO_DATE(@ADAPTMONTH,'YYYYMM'),'YYYYMM')", DbDataType.String);
            // Each per-month join is split into three fragments: unnamed text, then a fragment
            // named ADAPTMONTH that opens TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH, and then unnamed
            // text that closes those calls with the offset. Any edit must keep the parentheses
            // balanced across the pieces. M uses -3, M1 uses -2 and M2 uses -1. Each join also
            // requires IS_ENABLE = '1' and matches on dealer and small car type. The GROUP BY then
            // sums over all of a dealer's car types.
            parser.Sql(@"  LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M ON M.DLR_ID = AA.DLR_ID
                              AND M.SMALL_CAR_TYPE_ID=AA.SMALL_CAR_TYPE_ID
                                                                   AND M.ADAPTMONTH =
                        ")
                     .Sql("ADAPTMONTH", @"                                               TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                                       .Sql(@"                                                                          'YYYYMM'),
                                                                                          -3),
                                                                               'YYYYMM')
                                                                   AND M.IS_ENABLE = '1'
                          LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M1 ON  M1.DLR_ID = AA.DLR_ID
                                                 AND M1.SMALL_CAR_TYPE_ID=AA.SMALL_CAR_TYPE_ID
                                                                    AND M1.ADAPTMONTH =
                        ")
                    .Sql("ADAPTMONTH", @"                                                 TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                    .Sql(@"                                                                           'YYYYMM'),
                                                                                           -2),
                                                                                'YYYYMM')
                                                                    AND M1.IS_ENABLE = '1'
                          LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M2 ON  M2.DLR_ID = AA.DLR_ID
                                         AND M2.SMALL_CAR_TYPE_ID=AA.SMALL_CAR_TYPE_ID
                                                                    AND M2.ADAPTMONTH =
                        ")
                    .Sql("ADAPTMONTH", @"                                               TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                    .Sql(@"                                                                           'YYYYMM'),
                                                                                           -1),
                                                                                'YYYYMM')
                                                                    AND M2.IS_ENABLE = '1'
                         GROUP BY AA.AREA_NAME, /*地区*/
                                       AA.BIG_AREA_NAME, /*大区*/
                                       AA.SMALL_AREA_NAME, /*小区*/
                                       AA.PROVINCE_NAME, /*省份*/
                                       AA.CITY_NAME, /*城市*/
                                       AA.DLR_SHORT_NAME,
                                  CC.N1_MONTH,
                               CC.AVEPRECISION
                         ORDER BY AA.AREA_NAME, /*地区*/
                                  AA.BIG_AREA_NAME, /*大区*/
                                  AA.SMALL_AREA_NAME, /*小区*/
                                  AA.PROVINCE_NAME, /*省份*/
                                  AA.CITY_NAME, /*城市*/
                                  AA.DLR_SHORT_NAME,
                                  CC.AVEPRECISION,
                                  CC.N1_MONTH
                        ");


            // Runs the built SQL with the same dictionary that supplied the filters. Every
            // @ADAPTMONTH placeholder in the text refers to its ADAPTMONTH entry.
            return parser.Query(dicParam);

        }


        /// <summary>
        /// 查询网点基础车系滚动预计误差率分析报表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRNEByBaseSeries(IDictionary<string, string> dicParam)
        {
            // A fresh parser per call, separate from the instance field and from the other report
            // methods.
            SqlQueryParser parser = new SqlQueryParser();

            // Same error-rate formulas and NVL-to-100 fallback as QueryRNEALL, but the rows are
            // grouped per dealer and base series, so each base series gets its own three monthly
            // rates. The rank still orders by CC.AVEPRECISION ascending across all output rows.
            parser.Sql(@"SELECT RANK() OVER(ORDER BY CC.AVEPRECISION ASC) AS NUM,
                               AA.BASE_SERIES_CODE,
                               AA.AREA_NAME, /*地区*/
                               AA.BIG_AREA_NAME, /*大区*/
                               AA.SMALL_AREA_NAME, /*小区*/
                               AA.PROVINCE_NAME, /*省份*/
                               AA.CITY_NAME, /*城市*/
                               AA.DLR_SHORT_NAME,
                               SUM(NVL(M.ROLL_NEED, 0)) AS N3ROLL_NEED,
                               SUM(NVL(M.ROLL_HANDOUT, 0)) AS N3ROLL_HANDOUT,
                               SUM(NVL(M1.ROLL_NEED, 0)) AS N2ROLL_NEED,
                               SUM(NVL(M1.ROLL_HANDOUT, 0)) AS N2ROLL_HANDOUT,
                               SUM(NVL(M2.ROLL_NEED, 0)) AS N1ROLL_NEED,
                               SUM(NVL(M2.ROLL_HANDOUT, 0)) AS N1ROLL_HANDOUT,
                               nvl(case
                                when sum(m.Roll_Need) = 0 and sum(m.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是0，则误差率按0计算
                                 0
                                when sum(m.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                 sum(m.Roll_Need)*100
                                else
                                 round(abs((sum(m.ROLL_HANDOUT) - sum(m.Roll_Need)) /
                                 sum(m.ROLL_HANDOUT)),2)*100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                              end,100)||'%'  AS N3_MONTH,
       nvl(case
                                when sum(m1.Roll_Need) = 0 and sum(m1.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是0，则误差率按0计算
                                 0
                                when sum(m1.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                 sum(m1.Roll_Need)*100
                                else
                                 round(abs((sum(m1.ROLL_HANDOUT) - sum(m1.Roll_Need)) /
                                 sum(m1.ROLL_HANDOUT)),2)*100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                              end,100)||'%'  AS N2_MONTH,
       nvl(case
                                when sum(m2.Roll_Need) = 0 and sum(m2.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是0，则误差率按0计算
                                 0
                                when sum(m2.ROLL_HANDOUT) = 0 then -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                 sum(m2.Roll_Need)*100
                                else
                                 round(abs((sum(m2.ROLL_HANDOUT) - sum(m2.Roll_Need)) /
                                 sum(m2.ROLL_HANDOUT)),2)*100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                              end,100)||'%'  AS N1_MONTH,
                               CC.AVEPRECISION
                          FROM (SELECT VD.DLR_ID,
                                       VD.AREA_NAME, /*地区*/
                                       VD.BIG_AREA_NAME, /*大区*/
                                       VD.SMALL_AREA_NAME, /*小区*/
                                       VD.PROVINCE_NAME, /*省份*/
                                       VD.CITY_NAME, /*城市*/
                                       VD.DLR_SHORT_NAME,
                                       BB.BASE_SERIES_ID,
                                       BB.BASE_SERIES_CODE,
                                       BB.SMALL_CAR_TYPE_ID
                                  FROM V_CYVATRA_DLR_ORG_VE VD, V_VE_BASE_CARTYPECONFIG_MV BB
                                 WHERE 1 = 1
                        ");
            // Optional dealer filter, built by StringHelper on VD.DLR_ID with 600 passed through.
            // It is appended directly after WHERE 1=1.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                // Appended straight into the subquery's WHERE, ahead of the fixed org-type and
                // enable conditions.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "VD.DLR_ID", 600));
            }
            // Limits dealers to the requested brands. The matching condition on BB is added after
            // the fixed conditions below.
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // The brand codes are quoted by ToSqlInList and inlined into the SQL text.
                parser.Sql("    AND VD.CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"]) + ")");
            }
            // Keeps only org types 1 and 3, and only enabled dealer and configuration rows. VD and
            // BB have no join condition, so each dealer pairs with every configuration row that
            // passes the BB filters.
            parser.Sql(@"           AND VD.ORG_TYPE IN ('1', '3')
                                   AND VD.IS_ENABLE = '1'
                                   AND BB.IS_ENABLE = '1'
                        ");
            // The same brand list is applied to BB, so a dealer only pairs with car configurations
            // of the selected brands.
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // Uses the same quoting as the dealer brand filter, so both sides compare against
                // identical literals.
                parser.Sql("    AND BB.CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"]) + ")");
            }

            // Optional base-series restriction on BB. Without it, all enabled base series of the
            // selected brands stay in AA.
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"].ToString()))
            {
                // The base series ids are quoted as strings by ToSqlInList before being placed
                // inside IN( ).
                parser.Sql("  AND BB.BASE_SERIES_ID IN(" + ToSqlInList(dicParam["BASE_SERIES_IDS"]) + ")");
            }
            // Closes AA and joins CC on base series, dealer and the month one before ADAPTMONTH.
            // Here @ADAPTMONTH sits in an unnamed fragment, unlike the M/M1/M2 fragments that
            // follow. The per-month joins match on small car type and dealer. Their sums are
            // grouped by base series, so all car types of one base series add together.
            parser.Sql(@"        
                                ) AA
                          LEFT JOIN T_VE_BU_RNE_BASESERIES CC ON CC.BASE_SERIES_ID = AA.BASE_SERIES_ID 
                                     AND CC.DLR_ID = AA.DLR_ID
                                     and cc.adaptmonth=TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH, 'YYYYMM'), -1), 'YYYYMM')                           
                          LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M ON M.SMALL_CAR_TYPE_ID =
                                                                       AA.SMALL_CAR_TYPE_ID
                                                                   AND M.DLR_ID = AA.DLR_ID
                                                                   AND M.ADAPTMONTH =
                        ")
                   .Sql("ADAPTMONTH", @"                                               TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                   .Sql(@"                                                                          'YYYYMM'),
                                                                                          -3),
                                                                               'YYYYMM')
                                                                   AND M.IS_ENABLE = '1'
                          LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M1 ON   M1.SMALL_CAR_TYPE_ID =
                                               AA.SMALL_CAR_TYPE_ID
                                                                    AND M1.DLR_ID = AA.DLR_ID
                                                                    AND M1.ADAPTMONTH =
                        ")
                .Sql("ADAPTMONTH", @"                                                TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                .Sql(@"                                                                           'YYYYMM'),
                                                                                           -2),
                                                                                'YYYYMM')
                                                                    AND M1.IS_ENABLE = '1'
                          LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M2 ON  M2.SMALL_CAR_TYPE_ID =
                                               AA.SMALL_CAR_TYPE_ID
                                                                    AND M2.DLR_ID = AA.DLR_ID
                                                                    AND M2.ADAPTMONTH =
                        ")
                .Sql("ADAPTMONTH", @"                                                TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                .Sql(@"                                                                           'YYYYMM'),
                                                                                           -1),
                                                                                'YYYYMM')
                                                                    AND M2.IS_ENABLE = '1'
                         GROUP BY AA.BASE_SERIES_CODE,
                                  AA.AREA_NAME, /*地区*/
                                  AA.BIG_AREA_NAME, /*大区*/
                                  AA.SMALL_AREA_NAME, /*小区*/
                                  AA.PROVINCE_NAME, /*省份*/
                                  AA.CITY_NAME, /*城市*/
                                  AA.DLR_SHORT_NAME,
                                  CC.AVEPRECISION,
                                  CC.N1_MONTH,
                                  CC.AVEPRECISION
 order by 
          AA.AREA_NAME, /*地区*/
          AA.BIG_AREA_NAME, /*大区*/
          AA.SMALL_AREA_NAME, /*小区*/
          AA.PROVINCE_NAME, /*省份*/
          AA.CITY_NAME, /*城市*/
          AA.DLR_SHORT_NAME,
          CC.AVEPRECISION,
          CC.N1_MONTH
                        ");
            // Runs the query with the same dictionary. The result has one row per dealer, base
            // series and CC precision value.
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询网点车型配置滚动预计误差率分析报表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRNEByCarConfig(IDictionary<string, string> dicParam)
        {
            // A fresh parser per call, so fragments from the other report methods never mix into
            // this query.
            SqlQueryParser parser = new SqlQueryParser();

            // Same three monthly error rates as the other reports, but grouped per dealer and
            // SMALL_CAR_TYPE_CODE. Example: a month with need 5 and no handout shows '500%'. A
            // month where both sums are 0 shows '0%'. A month with no distribution row shows
            // '100%' through NVL.
            parser.Sql(@"SELECT RANK() OVER(ORDER BY CC.AVEPRECISION ASC) AS NUM,
                               AA.AREA_NAME, /*地区*/
                               AA.BIG_AREA_NAME, /*大区*/
                               AA.SMALL_AREA_NAME, /*小区*/
                               AA.PROVINCE_NAME, /*省份*/
                               AA.CITY_NAME, /*城市*/
                               AA.DLR_SHORT_NAME,
                               SUM(NVL(M.ROLL_NEED, 0)) AS N3ROLL_NEED,
                               SUM(NVL(M.ROLL_HANDOUT, 0)) AS N3ROLL_HANDOUT,
                               SUM(NVL(M1.ROLL_NEED, 0)) AS N2ROLL_NEED,
                               SUM(NVL(M1.ROLL_HANDOUT, 0)) AS N2ROLL_HANDOUT,
                               SUM(NVL(M2.ROLL_NEED, 0)) AS N1ROLL_NEED,
                               SUM(NVL(M2.ROLL_HANDOUT, 0)) AS N1ROLL_HANDOUT,
                               NVL(CASE
                                     WHEN SUM(M.ROLL_NEED) = 0 AND SUM(M.ROLL_HANDOUT) = 0 THEN -- 提车数为0,需求数是0，则误差率按0计算
                                      0
                                     WHEN SUM(M.ROLL_HANDOUT) = 0 THEN -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                      SUM(M.ROLL_NEED) * 100
                                     ELSE
                                      round(ABS((SUM(M.ROLL_HANDOUT) - SUM(M.ROLL_NEED)) / SUM(M.ROLL_HANDOUT)),2) * 100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                                   END,
                                   100) || '%' AS N3_MONTH,
                               NVL(CASE
                                     WHEN SUM(M1.ROLL_NEED) = 0 AND SUM(M1.ROLL_HANDOUT) = 0 THEN -- 提车数为0,需求数是0，则误差率按0计算
                                      0
                                     WHEN SUM(M1.ROLL_HANDOUT) = 0 THEN -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                      SUM(M1.ROLL_NEED) * 100
                                     ELSE
                                      round(ABS((SUM(M1.ROLL_HANDOUT) - SUM(M1.ROLL_NEED)) /
                                          SUM(M1.ROLL_HANDOUT)),2) * 100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                                   END,
                                   100) || '%' AS N2_MONTH,
                               NVL(CASE
                                     WHEN SUM(M2.ROLL_NEED) = 0 AND SUM(M2.ROLL_HANDOUT) = 0 THEN -- 提车数为0,需求数是0，则误差率按0计算
                                      0
                                     WHEN SUM(M2.ROLL_HANDOUT) = 0 THEN -- 提车数为0,需求数是5，则误差率按 [需求数*100%]=5*100%=500%计算
                                      SUM(M2.ROLL_NEED) * 100
                                     ELSE
                                      round(ABS((SUM(M2.ROLL_HANDOUT) - SUM(M2.ROLL_NEED)) /
                                          SUM(M2.ROLL_HANDOUT)),2) * 100 -- 提车数为5,需求数是0，则误差率=（5-0）/5*100%=100%
                                   END,
                                   100) || '%' AS N1_MONTH,
                               AA.SMALL_CAR_TYPE_CODE,
                               CC.AVEPRECISION
                          FROM (SELECT VD.DLR_ID,
                                       VD.AREA_NAME, /*地区*/
                                       VD.BIG_AREA_NAME, /*大区*/
                                       VD.SMALL_AREA_NAME, /*小区*/
                                       VD.PROVINCE_NAME, /*省份*/
                                       VD.CITY_NAME, /*城市*/
                                       VD.DLR_SHORT_NAME,
                                       BB.SMALL_CAR_TYPE_ID,
                                       BB.SMALL_CAR_TYPE_CODE
                                  FROM V_CYVATRA_DLR_ORG_VE VD, V_VE_BASE_CARTYPECONFIG_MV BB
                                 WHERE 1 = 1
                        ");
            // Optional dealer filter built by StringHelper on VD.DLR_ID. Here it comes before the
            // fixed org-type and enable conditions.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                // Appended directly after WHERE 1=1, so the helper's fragment must begin with a
                // connector.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "VD.DLR_ID", 600));
            }
            // Fixed conditions: org types 1 and 3 and enabled rows on both VD and BB. The two
            // sources are cross-joined, with no condition linking them.
            parser.Sql(@"           AND VD.ORG_TYPE IN ('1', '3')
                                   AND VD.IS_ENABLE = '1'
                                   AND BB.IS_ENABLE = '1'
                        ");

            // Dealer-side brand filter. It is added after the fixed conditions, which is fine
            // because every piece here is ANDed.
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // Quoted and inlined through ToSqlInList, like the other list filters in this
                // file.
                parser.Sql("    AND VD.CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"]) + ")");
            }

            // Applies the same brand list to BB, so only configurations of the selected brands
            // pair with each dealer.
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // Uses the same literals as the VD filter just above.
                parser.Sql("    AND BB.CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"]) + ")");
            }
            // Optional filter on BB.CAR_CONFIG_ID, built by StringHelper with 600 passed through,
            // in the same way as the dealer filter.
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                // Appended inside AA, so it narrows which car types exist for each dealer before
                // any join or grouping.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"], "BB.CAR_CONFIG_ID", 600));
            }

            // Closes AA and joins CC from the car type table on small car type, dealer and the
            // month one before ADAPTMONTH. The three distribution joins follow with offsets -3, -2
            // and -1, each split so that the ADAPTMONTH-named fragment opens the date expression
            // and the next fragment closes it.
            parser.Sql(@" ) AA LEFT JOIN T_VE_BU_RNE_CARTYPE CC ON  CC.SMALL_CAR_TYPE_ID = AA.SMALL_CAR_TYPE_ID
                                                          AND CC.DLR_ID = AA.DLR_ID
            and cc.adaptmonth=TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH, 'YYYYMM'), -1), 'YYYYMM')")
                .Sql(@"              LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M ON M.SMALL_CAR_TYPE_ID =
                                                                       AA.SMALL_CAR_TYPE_ID
                                                                   AND M.DLR_ID = AA.DLR_ID
                                                                   AND M.ADAPTMONTH =
                        ")
                .Sql("ADAPTMONTH", @"                                               TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                .Sql(@"                                                                          'YYYYMM'),
                                                                                          -3),
                                                                               'YYYYMM')
                                                                   AND M.IS_ENABLE = '1'
                          LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M1 ON M1.SMALL_CAR_TYPE_ID =
                                                                        AA.SMALL_CAR_TYPE_ID
                                                                    AND M1.DLR_ID = AA.DLR_ID
                                                                    AND M1.ADAPTMONTH =
                        ")
                .Sql("ADAPTMONTH", @"                                                TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                .Sql(@"                                                                           'YYYYMM'),
                                                                                           -2),
                                                                                'YYYYMM')
                                                                    AND M1.IS_ENABLE = '1'
                          LEFT JOIN T_VE_BU_RNE_DISTRIBUTE_TO_NUM M2 ON M2.SMALL_CAR_TYPE_ID =
                                                                        AA.SMALL_CAR_TYPE_ID
                                                                    AND M2.DLR_ID = AA.DLR_ID
                                                                    AND M2.ADAPTMONTH =
                        ")
                .Sql("ADAPTMONTH", @"                                                 TO_CHAR(ADD_MONTHS(TO_DATE(@ADAPTMONTH,", DbDataType.String)
                .Sql(@"                                                                           'YYYYMM'),
                                                                                           -1),
                                                                                'YYYYMM')
                                                                    AND M2.IS_ENABLE = '1'
                          GROUP BY AA.SMALL_CAR_TYPE_CODE,
                                AA.AREA_NAME, /*地区*/
                                AA.BIG_AREA_NAME, /*大区*/
                                AA.SMALL_AREA_NAME, /*小区*/
                                AA.PROVINCE_NAME, /*省份*/
                                AA.CITY_NAME, /*城市*/
                                AA.DLR_SHORT_NAME,
                                CC.AVEPRECISION,
                                CC.N1_MONTH,
                                CC.AVEPRECISION
                         ORDER BY AA.AREA_NAME, /*地区*/
                                  AA.BIG_AREA_NAME, /*大区*/
                                  AA.SMALL_AREA_NAME, /*小区*/
                                  AA.PROVINCE_NAME, /*省份*/
                                  AA.CITY_NAME, /*城市*/
                                  AA.DLR_SHORT_NAME,
                                  CC.AVEPRECISION,
                                  CC.N1_MONTH
                        ");


            // Runs the query with the same dictionary. The result has one row per dealer, car type
            // code and CC precision value.
            return parser.Query(dicParam);

        }

    }
}
