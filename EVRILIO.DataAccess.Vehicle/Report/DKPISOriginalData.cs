/*
 * Builds and runs one Oracle report query over dealer KPI results and returns it as a dictionary.
 * The SQL is a UNION ALL of two grouped subqueries: KPI values summed per dealer, info source,
 * KPI, month and car series, and ad investment summed per dealer and month. Filters are added to
 * the builder in the order they must appear in the SQL text, each before its subquery's GROUP BY.
 * The result comes from the builder's paged query, or holds the plain query result under
 * DT_RESULT.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DKPISOriginalData
    {
        /// <summary>
        /// 查询经销商KPI DKPIS 实绩数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryKPISOriginalData(IDictionary<string, string> dicData)
        {
            var getSqlQuery = new SqlQueryParser();
            getSqlQuery.Sql(@"SELECT *
  FROM (SELECT C.DLR_SHORT_NAME,
               B.INFO_SOURCE,
               A.KPIS_ID,
               A.KPIS_NAME,
               TO_CHAR(B.KPIS_DATE, 'YYYYMM') KPIS_DATE,
               D.BASE_CAR_SERIES_CN,
               SUM(B.KPIS_VALUE) KPIS_DATA
          FROM T_VE_CAP_KPIS           A,
               T_VE_CAP_KPIS_DATE_SUM  B,
               T_MDM_ORG_DLR  C,
               T_MDM_VE_BASE_SERIES D
         WHERE A.KPIS_ID = B.KPIS_ID
           AND B.DLR_ID = C.DLR_ID
           AND B.BASE_CAR_SERIES_CODE = D.BASE_SERIES_CODE
           AND A.KPIS_ID IN (10, 21, 8,11, 12,20,21, 24, 34,29,35,33, 22,23, 13,25,14,26,28,27,7)");
            // The minimum is truncated to the first of its month, so a mid-month minimum still
            // counts that whole month. The key matches the @ parameter inside the fragment.
            getSqlQuery.Sql("KPIS_DATE_MIN", "AND B.KPIS_DATE >= TRUNC(TO_DATE(@KPIS_DATE_MIN, 'YYYY-MM-DD'), 'MM')");
            // Adding one day to the maximum and comparing with < keeps every time of day on the
            // maximum date itself.
            getSqlQuery.Sql("KPIS_DATE_MAX", "AND B.KPIS_DATE < TO_DATE(@KPIS_DATE_MAX, 'YYYY-MM-DD') + 1");
            getSqlQuery.Sql("DLR_ID", "AND C.DLR_ID = @DLR_ID");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Single quotes are stripped and each comma becomes a quoted separator, so "A,B"
                // yields IN ('A','B').
                getSqlQuery.Sql(string.Format(" AND C.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                getSqlQuery.Sql(string.Format(" AND D.BASE_SERIES_ID IN ('{0}')", dicData["BASE_SERIES_ID"].Replace("'", "").Replace(",", "','")));
            }
            // Closes the first subquery. The second fills INFO_SOURCE, KPIS_NAME and the series
            // with '' (NULL in Oracle) and KPIS_ID with '0', so its columns line up with the first
            // for UNION ALL.
            getSqlQuery.Sql(@"GROUP BY C.DLR_SHORT_NAME,
                  B.INFO_SOURCE,
                  A.KPIS_ID,
                  A.KPIS_NAME,
                  TO_CHAR(B.KPIS_DATE, 'YYYYMM'),
                  D.BASE_CAR_SERIES_CN)
UNION ALL
SELECT *
  FROM (SELECT C.DLR_SHORT_NAME,
               '' AS INFO_SOURCE,
               '0' AS KPIS_ID,
               '' AS KPIS_NAME,
               A.YEAR_MONTH KPIS_DATE,
               '' AS BASE_CAR_SERIES_CN,
               SUM(A.AD_INVEST) KPIS_DATA
          FROM T_VE_CAP_KPIS_ORIGINAL_AD A, T_MDM_ORG_DLR C
         WHERE A.DLR_ID = C.DLR_ID");
            getSqlQuery.Sql("KPIS_DATE_MIN", "AND TO_DATE(A.YEAR_MONTH, 'YYYYMM') >= TRUNC(TO_DATE(@KPIS_DATE_MIN, 'YYYY-MM-DD'), 'MM')");
            // Unlike the first branch, the maximum is widened to the first day of the following
            // month, so the whole month of the maximum date is included.
            getSqlQuery.Sql("KPIS_DATE_MAX", "AND TO_DATE(A.YEAR_MONTH, 'YYYYMM') < TRUNC(ADD_MONTHS(TO_DATE(@KPIS_DATE_MAX, 'YYYY-MM-DD'), 1),'MM')");
            getSqlQuery.Sql("DLR_ID", "AND C.DLR_ID = @DLR_ID");
            // Only the brand filter repeats here. This branch joins no series table, so
            // BASE_SERIES_ID does not limit ad rows.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                getSqlQuery.Sql(string.Format(" AND C.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            getSqlQuery.Sql("GROUP BY DLR_SHORT_NAME, A.YEAR_MONTH)");

            IDictionary<string, object> result;
            // Paging needs both page keys. With only one, or neither, the full result is returned.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                result = getSqlQuery.QueryPage(dicData);
            }
            else
            {
                result = new Dictionary<string, object>();
                result[StaticConstant.DT_RESULT] = getSqlQuery.Query(dicData);
            }

            return result;
        }


    }
}
