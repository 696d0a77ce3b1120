/*
 * Looks up dealer customers and dealers by building SQL text on a SqlQueryParser and running it
 * against what the DECODE, NVL and TO_DATE calls mark as an Oracle database. QueryDLRCustInfo runs
 * two statements in turn on one parser. It first resolves the dealer code for DLR_ID, then filters
 * customers by that code and by its first character. QueryDLRPACustInfo reads a second customer
 * table under matching column aliases. QueryDLRInfo builds a dealer list restricted by brand and
 * user, with quoted IN lists partly produced by ToQuotedInList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    public class DQueryDLRCustInfo
    {
        public IDictionary<string, object> QueryDLRCustInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"select dlr_code from t_mdm_org_dlr where 1=1");
            // The dealer lookup is keyed on DLR_ID, bound as a number, and returns only the dealer
            // code read below.
            parser.Sql("DLR_ID", " and dlr_id = @DLR_ID", DbDataType.NumberType);
            DataTable dt = parser.Query(dicParam);
            // s stays empty when DLR_ID is absent or empty, or when no dealer row matches;
            // otherwise it is the first column of the first row, e.g. a dealer code "H2901".
            string s = (string.IsNullOrEmpty(dicParam.SafeGet("DLR_ID")) || dt.Rows.Count == 0) ? "" : dt.Rows[0][0].ToString();
            // s1 is the first character of the dealer code, "H" for "H2901", and is compared with
            // virt_dlr_code below; an empty code gives an empty s1 instead of a Substring
            // exception.
            string s1 = s.Length > 0 ? s.Substring(0, 1) : "";

            // The same parser instance is reused, so it is cleared before the customer statement
            // is built rather than appending to the dealer lookup's SQL.
            parser.Clear();

            parser.Sql(@"SELECT I.DLR_CUST_NO, /*专营店客户编码*/
       I.DLR_CODE, /*专营店编码*/
       f_cyvatra_get_dlrname_by_dlrid(i.dlr_id) dlr_short_name,
       I.CUST_SOURCE_CODE, /*客户来源系统编码*/
I.CUST_CLASS_CODE,
       DECODE(i.CUST_CLASS_CODE, '1', '公司', '0', '个人') CUST_TYPE_NAME, /*客户类型编码*/
       I.CUST_NAME, /*客户名称*/
       I.CUST_FULL_NAME, /*客户全称*/
       I.CRED_TYPE_NAME, /*证件类型名称*/
       I.CRED_NO, /*证件号*/
       I.PHONE, /*常用电话*/
       I.DLR_ID /*专营店ID*/
                          FROM T_MDM_DLR_CUST_INFO I
where 1=1
                        ");
            parser.Sql("IS_ENABLE", "   AND I.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.NumberType);
            // The fragment is keyed on CUST_FULL_NAME but applies LIKE to the CUST_NAME column.
            parser.Like("CUST_FULL_NAME", "   AND I.CUST_NAME LIKE @CUST_FULL_NAME /*客户名称*/");
            // Both dealer filters are always appended as literals with single quotes doubled. When
            // s is empty they compare against '', which Oracle treats as NULL, so no customer row
            // matches.
            parser.Sql("and i.virt_dlr_code ='" + s1.Replace("'", "''") + "'");
            parser.Sql(" and i.dlr_code = '" + s.Replace("'", "''") + "'");

            #region 解决归档查询不显示专营店客户信息问题
            // The archive date range is applied to LAST_UPDATED_DATE, both bounds are parsed as
            // YYYY/MM/DD text, and the lower bound is exclusive.
            parser.Sql("CREATED_DATE_BEG", " AND i.LAST_UPDATED_DATE> TO_DATE(@CREATED_DATE_BEG,'YYYY/MM/DD')", DbDataType.NumberType);
            // Adding 1 to the end date lets the whole end day pass the <= test, up to and
            // including the following midnight.
            parser.Sql("CREATED_DATE_END", " AND i.LAST_UPDATED_DATE<=TO_DATE(@CREATED_DATE_END,'YYYY/MM/DD')+1", DbDataType.NumberType);
            #endregion

            return parser.QueryPage(dicParam);
        }

        public IDictionary<string, object> QueryDLRPACustInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Several aliases reuse names returned by QueryDLRCustInfo (DLR_CUST_NO, CUST_NAME,
            // CRED_NO, PHONE, CUST_TYPE_NAME), so both result sets share those columns;
            // CRED_TYPE_NAME is filled with an empty literal.
            parser.Sql(@"SELECT C.PA_CUST_ID AS DLR_CUST_NO,
                               D.DLR_CODE,
                               D.DLR_SHORT_NAME,
                               D.DLR_ID,
                               C.CUST_SHORT_NAME AS CUST_NAME,
                               C.CUST_FULL_NAME,
                               '' CRED_TYPE_NAME,
                               C.GUNO AS CRED_NO,
                               C.CUST_TEL PHONE,
                               C.CUST_CLASS_CODE,
                               DECODE(C.CUST_CLASS_CODE, '1', '公司', '0', '个人') CUST_TYPE_NAME
                          FROM T_PA_DB_DLR_CUST C
                          JOIN T_MDM_ORG_DLR D ON C.DLR_ID = D.DLR_ID
                        WHERE 1=1
                        ");
            // The CUST_NAME filter is a LIKE on CUST_SHORT_NAME, the column exposed as CUST_NAME
            // above.
            parser.Like("CUST_NAME", "AND C.CUST_SHORT_NAME LIKE @CUST_NAME");
            parser.Sql("DLR_ID", "AND C.DLR_ID=@DLR_ID");
            parser.Sql("IS_ENABLE", " and c.is_enable=@IS_ENABLE");
            return parser.QueryPage(dicParam);
        }


        /// <summary>
        /// 品牌管理，查询专营店，经销商、授权服务商;
        /// 用户限制；
        /// 品牌限制；
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRInfo(IDictionary<string, string> dicParam)
        {
            #region 自注册单位控制
            // A missing or empty CAR_BRAND_CODE throws DataException before any SQL is built, so
            // the brand filter further down always has a value.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataException("CAR_BRAND_CODE不能为空！");
            }
            SqlQueryParser parser = new SqlQueryParser();
            // This text ends inside an open subquery. The employee-brand IN list is completed by
            // the USER_ID fragment and the GROUP BY in the next two calls, so these three Sql
            // calls must stay in this order. Inner DLR rows come from the view join with
            // RELATION_TYPE 0, one per dealer and sales brand. Missing area names and ids are
            // replaced with placeholders such as NABIG and NASMALL.
            parser.Sql(@"SELECT T.DLR_ID,
                               T.DLR_CODE,
                               T.DLR_SHORT_NAME,
                               T.DLR_FULL_NAME,
                               T.DLR_SORT,
                               T.ORG_TYPE,
                               T.COMP_TYPE,
                               T.BIG_AREA_NAME,
                               T.SMALL_AREA_NAME,
                               T.BIG_AREA_ID,
                               T.SMALL_AREA_ID,
                               T.IS_ENABLE,
                               T.BIG_AREA_ORDER_NO,
                               T.SMALL_AREA_ORDER_NO,
                               T.DLR_ORDER_NO,
                               T.PROVINCE_ID,
       D.EMISSION_STANDARD /*排放标准*/
                          FROM (SELECT DLR.DLR_ID,
                                       DLR.DLR_CODE,
                                       DLR.DLR_SHORT_NAME,
                                       DLR.DLR_FULL_NAME,
                                       D.ORG_TYPE,
                                       D.COMP_TYPE,
               D.DLR_SORT,
                                       NVL(DLR.BIG_AREA_NAME, '未知大区') BIG_AREA_NAME,
                                       NVL(DLR.SMALL_AREA_NAME, '未知小区') SMALL_AREA_NAME,
                                       NVL(DLR.BIG_AREA_ID, 'NABIG') BIG_AREA_ID,
                                       NVL(DLR.SMALL_AREA_ID, 'NASMALL') SMALL_AREA_ID,
                                       DLR.IS_ENABLE,
                                       DLR.CAR_SALE_BRAND_CODE,
                                       DLR.BIG_AREA_ORDER_NO,
                                       DLR.SMALL_AREA_ORDER_NO,
                                       DLR.DLR_ORDER_NO,
                                       DLR.PROVINCE_ID,
                                       DLR.CAR_BRAND_CODE
                                  FROM (select /*dev:  专营店销售品牌信息视图,只用于整车基础数据维护功能点*/
                 rel.CAR_BRAND_CODE as CAR_SALE_BRAND_CODE, /*销售品牌编号*/
                 (SELECT CB.CAR_BRAND_CN
                    FROM T_MDM_CAR_BRAND CB
                   WHERE CB.CAR_BRAND_CODE = rel.CAR_BRAND_CODE) CAR_SALE_BRAND_CN, /*销售品牌名称*/
                 dlr.BIG_AREA_ID,
                 dlr.BIG_AREA_CODE, /*大区编码*/
                 dlr.BIG_AREA_NAME, /*大区名称*/
                 dlr.PROVINCE_ID,
                 dlr.SMALL_AREA_ID,
                 dlr.SMALL_AREA_CODE, /*小区编码*/
                 dlr.SMALL_AREA_NAME, /*小区名称*/
                 dlr.DLR_ID,
                 dlr.DLR_CODE, /*专营店编码*/
                 dlr.DLR_SHORT_NAME, /*专营店简称*/
                 dlr.DLR_FULL_NAME, /*专营店全称*/
                 dlr.CAR_BRAND_CODE, /*主营品牌编码*/
                 (SELECT CB.CAR_BRAND_CN
                    FROM T_MDM_CAR_BRAND CB
                   WHERE CB.CAR_BRAND_CODE = dlr.CAR_BRAND_CODE) CAR_BRAND_CN, /*主营品牌名称*/
                 dlr.ORDER_NO, /*专营店排列顺序*/
                 dlr.IS_ENABLE, /*专营店使用状态*/
                 dlr.ZONE_ORDER_NO, /*地区排列顺序*/
                 dlr.BIG_AREA_ORDER_NO, /*大区排列顺序*/
                 dlr.SMALL_AREA_ORDER_NO, /*小区排列顺序*/
                 dlr.PROVINCE_ORDER_NO, /*省份排列顺序*/
                 dlr.CITY_ORDER_NO, /*城市排列顺序*/
                 dlr.DLR_ORDER_NO /*专营店排列顺序*/
                  from V_CYVATRA_DLR_ORG_VE dlr, v_cyvatra_org_brand_relation rel
                 where rel.DLR_ID = dlr.dlr_id
                   and rel.RELATION_TYPE = 0 /*销售品牌*/) DLR
                                  JOIN T_MDM_ORG_DLR D ON D.DLR_ID = DLR.DLR_ID
                                 WHERE DLR.CAR_SALE_BRAND_CODE IN
                                       (SELECT BR.CAR_BRAND_CODE
                                          FROM T_MDM_ORG_EMPLOYEE_BR BR
                                          JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = BR.EMP_ID
                                          JOIN T_MDM_ORG_ACCOUNT A ON A.EMP_ID = EMP.EMP_ID
                        ");
            // The login filter sits inside the employee-brand subquery, so it limits which brand
            // codes a dealer's sales brand may match, not the dealers directly.
            parser.Sql("USER_ID", "                 WHERE A.LOGIN_ID = @USER_ID");
            // This closes the IN list and the derived table T, then joins T_MDM_ORG_DLR again to
            // add EMISSION_STANDARD.
            parser.Sql(@"                 GROUP BY A.LOGIN_ID, BR.CAR_BRAND_CODE)) T INNER JOIN T_MDM_ORG_DLR D ON D.DLR_ID=T.DLR_ID
                         WHERE 1 = 1
                        ");
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                // ToQuotedInList turns the comma list into quoted literals, e.g. "A, 'B',,C" gives
                // 'A','B','C'.
                parser.Sql(" AND CAR_SALE_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }

            parser.Sql("IS_ENABLE", " AND T.IS_ENABLE=@IS_ENABLE");
            parser.Like("DLR_SHORT_NAME", " AND T.DLR_SHORT_NAME LIKE @DLR_SHORT_NAME");
            parser.Sql("DLR_CODE", " AND T.DLR_CODE = @DLR_CODE");
            //根据DLR_SORT过滤
            if (!string.IsNullOrEmpty(dicParam.SafeGet("DLR_SORT")))
            {
                string dlrSorts = dicParam.SafeGet("DLR_SORT");
                // Quotes are removed rather than escaped, trailing commas are dropped and each
                // comma becomes quote-comma-quote. "1,2," gives '1','2', while "1,,2" keeps an
                // empty '' item, and spaces are not trimmed.
                dlrSorts = "'" + dlrSorts.Replace("'", "").TrimEnd(',').Replace(",", "','") + "'";
                parser.Sql(" AND T.DLR_SORT in (" + dlrSorts + ")");
            }
            if (dicParam.ContainsKey("BIG_AREA_ID") && !string.IsNullOrEmpty(dicParam["BIG_AREA_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BIG_AREA_ID"], "T.BIG_AREA_ID", 600));
            }
            if (dicParam.ContainsKey("PROVINCE_ID") && !string.IsNullOrEmpty(dicParam["PROVINCE_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["PROVINCE_ID"], "T.PROVINCE_ID", 600));
            }

            if (!string.IsNullOrEmpty(dicParam.SafeGet("ORG_TYPE")))
            {
                string types = dicParam.SafeGet("ORG_TYPE");
                // ORG_TYPE uses the same quoting as DLR_SORT, e.g. "A,B" gives IN ('A','B').
                types = "'" + types.Replace("'", "").TrimEnd(',').Replace(",", "','") + "'";
                parser.Sql(" AND T.ORG_TYPE IN (" + types + ")");
            }
            parser.Sql("COMP_TYPE", " AND T.COMP_TYPE=@COMP_TYPE");

            #region IF_CONTAINS_PV为1时加条件 T.COMP_TYPE IN ('D','P')，为0时加条件 T.COMP_TYPE IN ('D')
            // With IF_CONTAINS_PV bound, "1" admits COMP_TYPE D and P and "0" admits only D. Any
            // other value makes both branches false, so no dealer is returned.
            parser.Sql("IF_CONTAINS_PV", " AND (('1'=@IF_CONTAINS_PV AND T.COMP_TYPE IN ('D','P')) OR ('0'=@IF_CONTAINS_PV AND T.COMP_TYPE IN ('D')))");
            #endregion

            if (!string.IsNullOrEmpty(dicParam.SafeGet("IS_USER_LIMIT")))
            {
                // Only the value "1" turns on the user restriction; any other non-empty value adds
                // nothing.
                if (dicParam.SafeGet("IS_USER_LIMIT") == "1")
                {
                    // A separate dictionary passes QueryUserDealer only USER_ID and the brand.
                    // USER_ID is read with the indexer, so it must be present when IS_USER_LIMIT
                    // is "1".
                    IDictionary<string, string> dicTmp = new Dictionary<string, string>();
                    dicTmp["USER_ID"] = dicParam["USER_ID"];
                    if (dicParam.ContainsKey("CAR_BRAND_CODE")) dicTmp["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                    DCommonRule rule = new DCommonRule();
                    string strDlrIds = rule.QueryUserDealer(dicTmp);
                    // The dealer ids returned by QueryUserDealer restrict T.DLR_ID through the
                    // same helper used for area and province.
                    parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "T.DLR_ID", 600));
                }
            }


            // Grouping by every selected column collapses duplicates. A dealer with two sales
            // brands that both pass the brand filter yields two T rows differing only in the
            // unselected CAR_SALE_BRAND_CODE, and grouping returns one. Rows sort by big-area and
            // then small-area order number, both descending; the commented-out ORDER BY has no
            // effect.
            parser.Sql(@" GROUP BY T.DLR_ID,
                                  T.DLR_CODE,
                                  T.DLR_SHORT_NAME,
                                  T.DLR_FULL_NAME,
                                  T.ORG_TYPE,
                                  T.COMP_TYPE,
                                  T.DLR_SORT,
                                  T.BIG_AREA_NAME,
                                  T.SMALL_AREA_NAME,
                                  T.BIG_AREA_ID,
                                  T.SMALL_AREA_ID,
                                  T.IS_ENABLE,
                                  T.BIG_AREA_ORDER_NO,
                                  T.SMALL_AREA_ORDER_NO,
                                  T.DLR_ORDER_NO,
                                  T.PROVINCE_ID,
                                  D.EMISSION_STANDARD
  /*ORDER BY BIG_AREA_name, SMALL_AREA_NAME, DLR_ID*/ order by big_area_order_no desc, small_area_order_no desc
                        ");
            // The full dicParam supplies the values bound to USER_ID, IS_ENABLE, DLR_SHORT_NAME,
            // DLR_CODE, COMP_TYPE and IF_CONTAINS_PV.
            DataTable dt = parser.Query(dicParam);
            #endregion
            return dt;

        }

        /// <summary>
        /// Builds the body of an IN list from a comma-separated string. Each item is trimmed of
        /// spaces and surrounding quotes, inner quotes are doubled, and empty items are dropped. If
        /// every item is empty, as for ",,", the result is a lone '', which on Oracle matches
        /// nothing.
        /// </summary>
        private static string ToQuotedInList(string value)
        {
            string[] items = value.Split(',')
                .Select(v => v.Trim().Trim('\'').Replace("'", "''"))
                .Where(v => v.Length > 0)
                .ToArray();
            return "'" + string.Join("','", items) + "'";
        }
    }
}
