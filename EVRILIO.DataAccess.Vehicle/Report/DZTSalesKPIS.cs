/*
 * Builds Oracle report queries as text and runs them through SqlQueryParser, returning each
 * resulting DataTable inside a new dictionary. InitFrmZTSalesKPIS reads enabled dealer rows,
 * optionally narrowed to those whose parent is in a comma-separated DLR_ID list. QueryZTSalesKPIS
 * returns, for a date range, a dealer list and one brand, a long table of per-period KPI values
 * plus a total row for each metric. Both methods use QuoteInList to turn a comma-separated DLR_ID
 * into the inside of a quoted SQL IN list. The class keeps no fields and each call creates its own
 * parser, so the two public methods can be called in any order.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields, and each method creates its own SqlQueryParser, so an instance carries
    /// nothing from one call to the next and one instance can serve both methods.
    /// </summary>
    public class DZTSalesKPIS
    {
        /// <summary>
        /// Returns a dictionary whose single entry, DT_SEC_DLR, holds dealers whose DLR_SORT and
        /// IS_ENABLE are both '1'. When dicparam has a non-empty DLR_ID, only dealers whose
        /// PARENT_DLR_ID is in that comma-separated list are kept; otherwise every such dealer is
        /// returned. dicparam itself is also handed to Query.
        /// </summary>
        public IDictionary<string, object> InitFrmZTSalesKPIS(IDictionary<string, object> dicparam)
        {
            // A new dictionary is returned instead of adding to dicparam, so the caller's input
            // gains no DT_SEC_DLR entry.
            IDictionary<string, object> dicRe = new Dictionary<string, object>();
            DataTable dtFrm = null;
            // A fresh parser for this call; the optional filter below is added to the same parser
            // before the query runs.
            SqlQueryParser sqlInit = new SqlQueryParser();
            // WHERE 1=1 lets each later condition start with AND, whether or not an earlier
            // condition was added.
            sqlInit.Sql(@"SELECT 
                DLR.DLR_ID,
                DLR.PARENT_DLR_ID,
                DLR.DLR_CODE,
                DLR.DLR_SHORT_NAME
                FROM T_MDM_ORG_DLR DLR
                WHERE 1=1 
                AND DLR.DLR_SORT='1'
                AND DLR.IS_ENABLE='1' ");

            // Both tests are needed: a missing key or an empty value leaves the list unfiltered. A
            // value of only spaces passes the test and becomes IN (''), which Oracle reads as
            // NULL, so no dealer comes back. A key holding null makes ToString throw a
            // NullReferenceException instead of skipping the filter.
            if (dicparam.ContainsKey("DLR_ID")&& !string.IsNullOrEmpty(dicparam["DLR_ID"].ToString()))
            {
                // QuoteInList supplies the quotes between items and this line supplies the outer
                // pair. Example: DLR_ID "A, B" becomes AND DLR.PARENT_DLR_ID IN ('A','B'). The
                // match is on the parent column, so the result is the rows whose parent is a
                // listed ID, not the rows of the listed IDs themselves.
                sqlInit.Sql(" AND DLR.PARENT_DLR_ID IN ('" + QuoteInList(dicparam["DLR_ID"].ToString())+ "')");
            }
           // Runs the assembled text; the caller's dicparam is passed to Query as it came in.
           dtFrm = sqlInit.Query(dicparam);
            // Stored under DT_SEC_DLR, the only key of the returned dictionary.
            dicRe.Add("DT_SEC_DLR", dtFrm);
            return dicRe;
        }

        /// <summary>
        /// Returns a dictionary whose only key, DT, holds the KPI table for the dealers in DLR_ID,
        /// one CAR_BRAND_CODE and the range START_DATE to END_DATE. All four keys must be present
        /// with non-null values. Each one is read through the indexer and ToString before any SQL
        /// is built, so a missing key or a null value throws here and no query runs.
        /// </summary>
        public IDictionary<string, object> QueryZTSalesKPIS(IDictionary<string, object> dicparam)
        {
            // dicQuery keeps the caller's dictionary. dicparam is then rebound to a copy, so the
            // escaped values written below go into the copy and the caller's entries stay as they
            // were.
            IDictionary<string, object> dicQuery = dicparam;
            // The copy holds the same keys and value references. Only the four entries reassigned
            // below differ from the caller's.
            dicparam = new Dictionary<string, object>(dicparam);
            // Doubling each single quote keeps the value inside the '...' literal of to_date(...,
            // 'yyyy-mm-dd'). The value must still fit the yyyy-mm-dd mask, or to_date rejects it
            // when the query runs. The start is read as midnight of that day.
            dicparam["START_DATE"] = dicQuery["START_DATE"].ToString().Replace("'", "''");
            // END_DATE also becomes midnight of its day. The summary-table filters use BETWEEN, so
            // a kpis_date with a later time on that last day falls outside the range.
            dicparam["END_DATE"] = dicQuery["END_DATE"].ToString().Replace("'", "''");
            // Becomes the inside of an IN list, and the SQL supplies the outer quotes as in
            // ('...'). Example: "D1,D2" gives D1','D2 and so in ('D1','D2'). An empty DLR_ID gives
            // in (''), which Oracle reads as NULL, so no dealer matches and every period row comes
            // back with a null value.
            dicparam["DLR_ID"] = QuoteInList(dicQuery["DLR_ID"].ToString());
            // Unlike DLR_ID, the brand code is placed bare after = in the SQL, so this line adds
            // its own quotes. Spaces are trimmed first, then any surrounding quotes, so " 'X' "
            // and "X" both give 'X'. The code is a single value: a comma-separated code is not
            // split and is compared as one string.
            dicparam["CAR_BRAND_CODE"] = "'" + dicQuery["CAR_BRAND_CODE"].ToString().Trim().Trim('\'').Replace("'", "''") + "'";

            // A new dictionary is returned rather than the input, so neither the caller's
            // dictionary nor the copy gains the DT entry.
            IDictionary<string, object> dicRe = new Dictionary<string, object>();
            // Ends up holding every union branch in four columns: name1, name, kpis_date and the
            // value. UNION ALL names the columns after the first branch, so the value column reads
            // KPIS_VALUE even where a total branch leaves sum(KPIS_VALUE) unaliased. Each metric
            // gives its period rows and then one row whose kpis_date is the literal '合计'. That row
            // sums every joined value across all dealers and periods, and stays null when nothing
            // matched. Thirteen metrics give twenty-six branches. The first five metrics repeat
            // their label in name1, and the other eight carry '合计' there.
            DataTable dtFrm = null;
            // Every branch follows one pattern. The left side is the period list from
            // Fun_KPIS_DATE(START_DATE, END_DATE). The right side reads T_VE_CAP_KPIS_DATE_SUM for
            // the range, the dealer list, the brand and a kpis_id. It turns kpis_date into a
            // 'yyyymm' string, counts a null KPIS_VALUE as 0 and sums per dealer and month. The
            // LEFT JOIN keeps a period with no data as a row with a null value, and a period picks
            // up data only where its value equals that string. Because sums are per dealer, a
            // month with data from three dealers gives three rows.
            SqlQueryParser sqlInit = new SqlQueryParser();
            // This first text has ten metrics: kpis_id 0; 7; 8 with INFO_SOURCE 3, with 2, 10 or
            // 11, and with 9; 8 with any source, which also counts sources outside those five;
            // then 10, 11, 12 and 21. The kpis_id 0 pair unions in monthly ad_invest sums from
            // T_VE_CAP_KPIS_ORIGINAL_AD tagged '0', so both sources add per dealer and month: 100
            // and 50 from the summary table plus 30 of ad_invest give 180. Ad months count from
            // their first day, up to one month past END_DATE. The 2/10/11 pair also groups by
            // INFO_SOURCE, so each source gets its own row.
            sqlInit.Sql(@"select * from (select '本月广宣投放（元）' name1,'本月广宣投放（元）' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from ((select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and --开始时间
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')  --结束时间
            and t.kpis_id=0   
           and t.dlr_id in( '" + dicparam["DLR_ID"].ToString() + @"')--专营店ID
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) union all 
        (select c.dlr_id,
                to_char(to_date(a.YEAR_MONTH, 'yyyyMM'),'yyyymm') kpis_date,
                SUM(a.ad_invest) KPIS_VALUE,
                '0' as kpis_id,
                '' as INFO_SOURCE
           from T_VE_CAP_KPIS_ORIGINAL_AD a, T_MDM_ORG_DLR c
          where a.DLR_ID = c.dlr_id
            and c.dlr_id in ('" + dicparam["DLR_ID"].ToString() + @"')--专营店ID
            AND c.car_brand_code =" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --品牌
            and to_date(a.YEAR_MONTH, 'yyyyMM') >=
                to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') --开始时间
            and to_date(a.YEAR_MONTH, 'yyyyMM') <=
                Add_months(to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 1)--结束时间
          group by c.dlr_id, a.YEAR_MONTH)) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '本月广宣投放（元）' name1,'本月广宣投放（元）' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from ((select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=0
           and t.dlr_id in( '" + dicparam["DLR_ID"].ToString() + @"')--专营店ID
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) union all
        (select c.dlr_id,
                to_char(to_date(a.YEAR_MONTH, 'yyyyMM'),'yyyymm') kpis_date,
                SUM(a.ad_invest) KPIS_VALUE,
                '0' as kpis_id,
                '' as INFO_SOURCE
           from T_VE_CAP_KPIS_ORIGINAL_AD a, T_MDM_ORG_DLR c
          where a.DLR_ID = c.dlr_id
            and c.dlr_id in ('" + dicparam["DLR_ID"].ToString() + @"')
            AND c.car_brand_code =" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --品牌
            and to_date(a.YEAR_MONTH, 'yyyyMM') >=
                to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and to_date(a.YEAR_MONTH, 'yyyyMM') <=
                Add_months(to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 1)
          group by c.dlr_id, a.YEAR_MONTH)) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '来店批次' name1,'来店批次' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=7
           and t.dlr_id in( '" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '来店批次' name1,'来店批次' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('"+dicparam["START_DATE"].ToString()+@"', 'yyyy-mm-dd'),to_date('"+dicparam["END_DATE"].ToString()+ @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=7
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"') and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '来店新增意向客户' name1,'来店新增意向客户' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,INFO_SOURCE,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 and t.INFO_SOURCE=3
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id,INFO_SOURCE) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '来店新增意向客户' name1,'来店新增意向客户' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,INFO_SOURCE,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 and t.INFO_SOURCE=3
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id,INFO_SOURCE) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '保有客户介绍、增购、换购新增意向客户' name1,'保有客户介绍、增购、换购新增意向客户' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,INFO_SOURCE,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 and t.INFO_SOURCE IN ('2','10','11')
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id,INFO_SOURCE) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '保有客户介绍、增购、换购新增意向客户' name1,'保有客户介绍、增购、换购新增意向客户' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,INFO_SOURCE,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 and t.INFO_SOURCE IN ('2','10','11')
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id,INFO_SOURCE) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          
          union all
          select * from (select '开拓新增意向客户' name1,'开拓新增意向客户' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,INFO_SOURCE,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 and t.INFO_SOURCE =9
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id,INFO_SOURCE) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '开拓新增意向客户' name1,'开拓新增意向客户' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,INFO_SOURCE,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 and t.INFO_SOURCE =9
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id,INFO_SOURCE) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          
          union all
          
          
          
          select * from (select '合计'name1,'新增意向客户数' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'新增意向客户数' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=8 
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          
          union all
          select * from (select '合计'name1,'留存意向客户数量' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=10
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all 
          select * from (select '合计'name1,'留存意向客户数量' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=10
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          
          union all
          select * from (select '合计'name1,'新增意向客户产生订单数' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=11
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'新增意向客户产生订单数' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=11
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"') and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'留存意向客户产生订单数' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=12
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'留存意向客户产生订单数' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=12
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          
          union all
          select * from (select '合计'name1,'留存订单' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=21
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'留存订单' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=21
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          ");
            // Continues the same query. The text begins with union all, so it forms valid SQL only
            // after the first text. It adds three pairs: kpis_id 24, then 11 and 12 together, then
            // 11, 12 and 21 together. The combined pairs group by dealer and month without
            // kpis_id, so the kinds add into one value. For example, 4 under 11 and 3 under 12
            // give 7 for that dealer and month, and 5 more under 21 give 12 in the last pair.
            // These are the same figures the separate 11, 12 and 21 pairs above show one at a
            // time.
            sqlInit.Sql(@"
          union all
          select * from (select '合计'name1,'本月展厅交车数' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=24
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'本月展厅交车数' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,kpis_id,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                kpis_id,
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and t.kpis_id=24
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date,kpis_id) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
  union all
          select * from (select '合计'name1,'本月产生订单合计数' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and (t.kpis_id=11 or t.kpis_id=12 )
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'本月产生订单合计数' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and (t.kpis_id=11 or t.kpis_id=12 )
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          
          union all
          select * from (select '合计'name1,'留存订单、本月订单合计' name,a.kpis_date,KPIS_VALUE from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and (t.kpis_id=11 or t.kpis_id=12 or t.kpis_id=21)
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)
          union all
          select * from (select '合计'name1,'留存订单、本月订单合计' name,'合计'kpis_date,sum(KPIS_VALUE)  from (select column_value kpis_date from table( Fun_KPIS_DATE(to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd'),to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')))) a
left join
(select dlr_id,kpis_date,sum(KPIS_VALUE) KPIS_VALUE
  from (select dlr_id,
                to_char(kpis_date,'yyyymm') kpis_date,
                nvl(KPIS_VALUE, 0) KPIS_VALUE,
                
                INFO_SOURCE
           from T_VE_CAP_KPIS_DATE_SUM t
          where t.kpis_date between to_date('" + dicparam["START_DATE"].ToString() + @"', 'yyyy-mm-dd') and
                to_date('" + dicparam["END_DATE"].ToString() + @"', 'yyyy-mm-dd')
            and (t.kpis_id=11 or t.kpis_id=12 or t.kpis_id=21)
            and t.dlr_id In（'" + dicparam["DLR_ID"].ToString() + @"')
            and t.dlr_id in (SELECT dlr_id FROM T_MDM_ORG_DLR WHERE CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @") --品牌
            ) group by dlr_id,kpis_date) b on a.kpis_date =b.kpis_date
          order by a.kpis_date)");
            // Runs both texts as one statement. The dates, dealer list and brand are already
            // written into the SQL text, and Query receives the caller's dictionary rather than
            // the escaped copy built at the top.
            dtFrm = sqlInit.Query(dicQuery);
            // Stored under DT, the only key of the returned dictionary.
            dicRe["DT"] = dtFrm;
            return dicRe;
        }

        /// <summary>
        /// Turns a comma-separated list into the text that goes between the outer quotes of a SQL
        /// IN list. Each item loses surrounding spaces, then any leading or trailing single quotes,
        /// and has its inner quotes doubled; the items are then joined with ','. Example: "A, 'B'
        /// ,O'K" gives A','B','O''K, which the caller wraps as ('A','B','O''K'). Empty items are
        /// kept, so "A,,B" gives A','','B. A null value throws a NullReferenceException at Split.
        /// </summary>
        private static string QuoteInList(string value)
        {
            // Trim runs before Trim('\''), so quotes sitting behind spaces are still reached.
            // Quote doubling runs last, so the stripped outer quotes are never doubled. A list
            // that comes in already quoted, such as 'A','B', therefore gives the same text as A,B.
            return string.Join("','", value.Split(',').Select(s => s.Trim().Trim('\'').Replace("'", "''")));
        }
    }
}
