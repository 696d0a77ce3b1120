/*
 * Builds a per-dealer summary of customer visit appointments for a date range and a set of
 * customer intent levels, returned under "DT_RESULT". The innermost query counts appointments per
 * dealer and intent level. The middle query adds per-level columns, and the outer query sums the
 * counts per dealer and computes the visit rate. Comma-separated dealer and level lists become
 * numbered bind variables through AddInParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DUnvisitCustSummarry
    {
        /// <summary>
        /// dicParam must hold DLR_ID, STAGE_TYPE, START_DATE and END_DATE. The two dates are read
        /// with "as string", so a non-string value binds as null.
        /// </summary>
        public IDictionary<string, object> QueryUnvisitCustSummarry(IDictionary<string, Object> dicParam)
        {
            IDictionary<string, object> ret = new Dictionary<string, object>();
            IDictionary<string, string> param = new Dictionary<string, string>();
            StringBuilder SQL = new StringBuilder();
            DataTable dt_UnvisisCustomSum = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Visit rate is (overdue done + on-time done) / planned × 100, rounded to two places
            // with '%' appended. For example, 3 on time and 1 overdue out of 8 planned gives
            // "50%". A visit is on time when it ends before midnight after next_visit_date.
            SQL.Append(@"
select  B.*,round( (NVL(B.OUTTIME_VISIT,0)+ NVL(B.ONTIME_VISIT,0)) / NVL(PLAN_TOTAL,0)*100,2)||'%' AS VISIT_RATE  --实际回访率
,  b.OUTTIME_VISIT+ b.OUTTIME_UNVISIT AS TOL
 from (
SELECT dlr_short_name ,DLR_ID,
SUM(CUST_MNT) CUST_MNT ,/*客户数量*/
SUM(PLAN_TOTAL)PLAN_TOTAL ,/*应回访数*/
sum(UN_VISIT) UN_VISIT ,/*未回访数*/
sum(DO_VISIT) DO_VISIT ,/*已回访数*/
sum(ONTIME_VISIT) ONTIME_VISIT , /*按时已回访*/
sum(OUTTIME_VISIT) OUTTIME_VISIT ,/*超期已回访*/
sum(OUTTIME_UNVISIT) OUTTIME_UNVISIT /*超期未回访*/
FROM (
SELECT RES.*,
   round( (NVL(RES.OUTTIME_VISIT,0)+ NVL(RES.ONTIME_VISIT,0)) / NVL(PLAN_TOTAL,0)*100,2)||'%' AS VISIT_RATE , --实际回访率
  RES.OUTTIME_VISIT+ RES.OUTTIME_UNVISIT AS TOL
 FROM
(SELECT 
dlr.dlr_short_name,--专营店名称
intnt.intent_level,--客户级别
COUNT(DISTINCT cust.dlr_cust_no) AS CUST_MNT,--客户数量
cust.dlr_id,--专营店ID
COUNT(1) AS PLAN_TOTAL,--应回访数
sum(decode(app.ACTION_STATE, '0', 1,0)) as UN_VISIT,--
sum(decode(app.ACTION_STATE, '1', 1,0)) as DO_VISIT,
sum(CASE WHEN (app.ACTION_STATE=1 AND rslt.fact_visit_end_date<app.next_visit_date+1)
                     THEN 1
                       ELSE 0
                         END) AS ONTIME_VISIT,--按时已回访
sum(CASE WHEN app.ACTION_STATE=1 AND rslt.fact_visit_end_date>=app.next_visit_date+1
                     THEN 1
                       ELSE 0
                         END) AS OUTTIME_VISIT,  --超期已回访
                         sum(CASE WHEN app.ACTION_STATE=0 AND     
             APP.NEXT_VISIT_DATE >= TO_DATE(@S_DATE, 'yyyy-mm-dd')
           AND APP.NEXT_VISIT_DATE < TO_DATE(@E_DATE, 'yyyy-mm-dd') + 1
                     THEN 1
                       ELSE 0
                         END) AS OUTTIME_UNVISIT --超期未回访
 FROM t_mdm_dlr_cust_intent intnt
INNER JOIN t_mdm_dlr_cust_info cust
ON intnt.dlr_cust_no=cust.dlr_cust_no
INNER JOIN t_mdm_bu_visit_appointme app
ON app.cust_intent_id=intnt.intent_cust_no  
LEFT JOIN t_mdm_bu_visit_result rslt
ON app.visit_appointme_id=rslt.visit_appointme_id
INNER JOIN t_mdm_org_dlr dlr
ON cust.dlr_id=dlr.dlr_id 
WHERE 1=1   ");
            // The value "-1" means all dealers, so no dealer filter is added.
            if (dicParam["DLR_ID"].ToString() != "-1")
            {
                SQL.Append("and cust.dlr_id IN(" + AddInParameters(dicParam["DLR_ID"].ToString(), "DLR_ID_", param) + ") ");
            }

            // STAGE_TYPE is always split, so an empty value binds one empty string. BETWEEN here
            // includes a next_visit_date exactly at midnight after E_DATE, which the
            // OUTTIME_UNVISIT condition excludes.
            SQL.Append(@"
AND intnt.intent_level IN(" + AddInParameters(dicParam["STAGE_TYPE"].ToString(), "STAGE_TYPE_", param) + @")
 AND app.next_visit_date BETWEEN to_date(@S_DATE,'yyyy-MM-dd') AND to_date(@E_DATE,'yyyy-MM-dd')+1
GROUP BY cust.dlr_id,intnt.intent_level,dlr.dlr_short_name) RES  ) GROUP BY DLR_ID,dlr_short_name ) B");

            param.Add("S_DATE", dicParam["START_DATE"] as string);
            param.Add("E_DATE", dicParam["END_DATE"] as string);
            // Each call passes a new GUID as the unique flag.
            dt_UnvisisCustomSum = DBVairable.QueryDataByVairable(SQL.ToString(), param, StringHelper.GetGUID(), null);
            ret.Add("DT_RESULT", dt_UnvisisCustomSum);

            return ret;
        }

        /// <summary>
        /// 将逗号分隔的取值拆成绑定变量，返回IN条件中的变量列表
        /// </summary>
        private static string AddInParameters(string value, string prefix, IDictionary<string, string> param)
        {
            // Example: value "A, 'B'" with prefix "DLR_ID_" adds DLR_ID_0 = A and DLR_ID_1 = B,
            // then returns "@DLR_ID_0,@DLR_ID_1". Spaces are trimmed before quotes. Dictionary.Add
            // throws if the same prefix is used twice on one dictionary.
            List<string> names = new List<string>();
            foreach (string item in value.Split(','))
            {
                string name = prefix + names.Count;
                param.Add(name, item.Trim().Trim('\''));
                names.Add("@" + name);
            }
            return string.Join(",", names);
        }
    }
}
