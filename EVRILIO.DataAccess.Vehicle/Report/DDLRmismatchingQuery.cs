/// <summary>
/// 文件名：EVRILIO.DataAccess.Vehicle.Report
/// 功能描述：基础厂端配车查询
/// 生成时间: 2014/08/05 17:41:06
/// </summary>

using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.DataAccess.Common;
using System.Data.Common;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Both public methods build the same dealer base-series index report with the same filters and
    /// SORT handling. QueryDLRmismatching returns one page, ExportDLRmismatching returns every row,
    /// and their inner sort orders differ.
    /// </summary>
    public class DDLRmismatchingQuery
    {
        /// <summary>
        /// 将逗号分隔的值转换为带引号的列表，并去除其中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToQuotedList(string value)
        {
            // Each item is trimmed and stripped of surrounding and embedded single quotes, so " A
            // ,'B'" becomes "'A','B'". Empty items are kept: "A,,B" gives "'A','','B'". Callers
            // skip this when the trimmed value is empty.
            var items = value.Split(',').Select(x => x.Trim().Trim('\'').Replace("'", ""));
            return "'" + string.Join("','", items) + "'";
        }

        #region 经销商配车查询
        /// <summary>
        /// 经销商配车查询
        /// </summary>
        /// <param name="dicParam"></param>
        public IDictionary<string, object> QueryDLRmismatching(IDictionary<string, string> dicParam)
        {
            var strSql = new SqlQueryParser();
            // The innermost query sorts the joined rows, and the middle level numbers them with
            // ROWNUM. ROWNUMORDER therefore records that order, so the final ORDER BY can restore
            // it after the LEFT JOIN to V_VE_BASE_ORGRELATION. Only dealers with ORG_TYPE 1 or 3
            // and enabled dealer, series and base-series rows are included. The text stops inside
            // the innermost WHERE so the filters below can be appended there.
            strSql.Sql(@"SELECT AA.CAR_BRAND_CN,
                               BB.AREA_NAME,
                               BB.BIG_AREA_NAME,
                               BB.SMALL_AREA_NAME,
                               BB.PROVINCE_NAME,
                               BB.CITY_NAME,
                               AA.DLR_SHORT_NAME,
                               AA.BASE_CAR_SERIES_CN,
                               AA.MISDATE,
                               AA.NET_EXPONENT,
                               AA.ALL_EXPONENT,
                               AA.DAY_NUM,
                               AA.ROWNUMORDER
                          FROM (SELECT ROWNUM AS ROWNUMORDER, TT.*
                                  FROM (SELECT (SELECT T1.CAR_BRAND_CN
                                                  FROM T_MDM_CAR_BRAND T1
                                                 WHERE T1.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                                                   AND T1.IS_ENABLE = '1') AS CAR_BRAND_CN,
                                               B.DLR_SHORT_NAME,
                                               A.NET_EXPONENT,
                                               A.ALL_EXPONENT,
                                               A.DAY_NUM,
                                               TO_CHAR(A.MIS_DATE, 'YYYY-MM') AS MISDATE,
                                               D.BASE_CAR_SERIES_CN,
                                               C.CAR_SERIES_CN,
                                               B.CITY_ID
                                          FROM T_VE_DB_BASE_SERIES_EXPONENT A,
                                               T_MDM_ORG_DLR                B,
                                               T_MDM_VE_CAR_SERIES          C,
                                               T_MDM_VE_BASE_SERIES         D
                                         WHERE A.DLR_ID = B.DLR_ID
                                          and  b.org_type  in ('1','3')
                                           AND A.BASE_SERIES_ID = D.BASE_SERIES_ID
                                           AND C.CAR_SERIES_ID = D.CAR_SERIES_ID
                                           AND B.IS_ENABLE = '1'
                                           AND C.IS_ENABLE = '1'
                                           AND D.IS_ENABLE = '1'
                        ");

            // Every filter from here up to the closing ORDER BY lands inside the innermost
            // subquery, so it acts before numbering and the row numbers stay consecutive.
            strSql.Sql("CAR_BRAND_CODE", "                   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString().Trim() != "")
            {
                // Dealer and base-series IDs arrive as comma lists and are turned into quoted IN
                // lists through ToQuotedList.
                strSql.Sql(" AND A.DLR_ID IN ( " + ToQuotedList(dicParam["DLR_ID"].ToString().Trim()) + ")");
            }
            if (dicParam.ContainsKey("BASE_SERIES_ID") && dicParam["BASE_SERIES_ID"].ToString().Trim() != "")
            {
                strSql.Sql(" AND A.BASE_SERIES_ID IN ( " + ToQuotedList(dicParam["BASE_SERIES_ID"].ToString().Trim()) + ")");
            }
            // MIS_DATE is compared as a YYYY-MM string, so the caller passes a month, not a full
            // date.
            strSql.Sql("MIS_DATE", "                   AND TO_CHAR(A.MIS_DATE, 'YYYY-MM') = @MIS_DATE");
            // Rows are numbered by brand code, series, base series, then index from highest to
            // lowest; the outer ORDER BY then sorts on that number.
            strSql.Sql(@"                 ORDER BY A.CAR_BRAND_CODE, C.CAR_SERIES_CN,
                                                  D.BASE_CAR_SERIES_CN,
                                                  A.NET_EXPONENT DESC) TT) AA
                          LEFT JOIN V_VE_BASE_ORGRELATION BB ON AA.CITY_ID = BB.CITY_ID
                         ORDER BY AA.ROWNUMORDER");
            // SORT is read without a ContainsKey check, so the key must be present. "ASC" keeps
            // the inner order; any other value appends DESC and reverses it, so rows numbered 1,
            // 2, 3 come back as 3, 2, 1.
            if (dicParam["SORT"] == "ASC")
            {
                strSql.Sql(" ASC");
            }
            else
            {
                strSql.Sql(" DESC");//大区，小区，省份，城市，专营店，厂商,系列，基本系列 指数 有效天数
            }
            // QueryPage applies the paging keys in dicParam to the fully sorted result.
            return strSql.QueryPage(dicParam);
        }

        #endregion
        #region 经销商配车导出
        /// <summary>
        /// 经销商配车导出
        /// </summary>
        /// <param name="dicParam"></param>
        public  DataTable ExportDLRmismatching(IDictionary<string, string> dicParam)
        {
            var strSql = new SqlQueryParser();
            // This export applies the same org_type filter as the report query, so both
            // return the same dealers.
            strSql.Sql(@"SELECT AA.CAR_BRAND_CN,
                               BB.AREA_NAME,
                               BB.BIG_AREA_NAME,
                               BB.SMALL_AREA_NAME,
                               BB.PROVINCE_NAME,
                               BB.CITY_NAME,
                               AA.DLR_SHORT_NAME,
                               AA.BASE_CAR_SERIES_CN,
                               AA.MISDATE,
                               AA.NET_EXPONENT,
                               AA.ALL_EXPONENT,
                               AA.DAY_NUM,
                               AA.ROWNUMORDER
                          FROM (SELECT ROWNUM AS ROWNUMORDER, TT.*
                                  FROM (SELECT (SELECT T1.CAR_BRAND_CN
                                                  FROM T_MDM_CAR_BRAND T1
                                                 WHERE T1.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                                                   AND T1.IS_ENABLE = '1') AS CAR_BRAND_CN,
                                               B.DLR_SHORT_NAME,
                                               A.NET_EXPONENT,
                                               A.ALL_EXPONENT,
                                               A.DAY_NUM,
                                               TO_CHAR(A.MIS_DATE, 'YYYY-MM') AS MISDATE,
                                               D.BASE_CAR_SERIES_CN,
                                               C.CAR_SERIES_CN,
                                               B.CITY_ID
                                          FROM T_VE_DB_BASE_SERIES_EXPONENT A,
                                               T_MDM_ORG_DLR                B,
                                               T_MDM_VE_CAR_SERIES          C,
                                               T_MDM_VE_BASE_SERIES         D
                                         WHERE A.DLR_ID = B.DLR_ID
                                          and  b.org_type  in ('1','3')
                                           AND A.BASE_SERIES_ID = D.BASE_SERIES_ID
                                           AND C.CAR_SERIES_ID = D.CAR_SERIES_ID
                                           AND B.IS_ENABLE = '1'
                                           AND C.IS_ENABLE = '1'
                                           AND D.IS_ENABLE = '1'
                        ");

            // The filters match those of QueryDLRmismatching and are appended inside the innermost
            // subquery in the same way.
            strSql.Sql("CAR_BRAND_CODE", "                   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString().Trim() != "")
            {
                strSql.Sql(" AND A.DLR_ID IN ( " + ToQuotedList(dicParam["DLR_ID"].ToString().Trim()) + ")");
            }
            if (dicParam.ContainsKey("BASE_SERIES_ID") && dicParam["BASE_SERIES_ID"].ToString().Trim() != "")
            {
                strSql.Sql(" AND A.BASE_SERIES_ID IN ( " + ToQuotedList(dicParam["BASE_SERIES_ID"].ToString().Trim()) + ")");
            }
            strSql.Sql("MIS_DATE", "                   AND TO_CHAR(A.MIS_DATE, 'YYYY-MM') = @MIS_DATE");
            // Unlike the query method, this inner ORDER BY starts at the series name and leaves
            // out the brand code. With several brands, the numbering, and so the export order, can
            // differ from the on-screen report.
            strSql.Sql(@"                 ORDER BY C.CAR_SERIES_CN,
                                                  D.BASE_CAR_SERIES_CN,
                                                  A.NET_EXPONENT DESC) TT) AA
                          LEFT JOIN V_VE_BASE_ORGRELATION BB ON AA.CITY_ID = BB.CITY_ID
                         ORDER BY AA.ROWNUMORDER");
            // Same SORT rule as the query method: the key must be present, and any value other
            // than "ASC" gives DESC.
            if (dicParam["SORT"] == "ASC")
            {
                strSql.Sql(" ASC");
            }
            else
            {
                strSql.Sql(" DESC");//大区，小区，省份，城市，专营店，厂商,系列，基本系列 指数 有效天数
            }
            // Query returns every matching row as a single DataTable, with no paging.
            return strSql.Query(dicParam);//大区，小区，省份，城市，专营店，厂商,系列，基本系列 指数 有效天数
        }

        #endregion
    }
}
