/*
 * Counts, per dealer, the scheduled customer follow-ups in a date range, how many are still open
 * and how many were done, then derives a completion rate as a percentage string. One statement is
 * assembled from three grouped subqueries: A holds all planned follow-ups, B those with
 * ACTION_STATE '0', and C those with state '1' that have a visit result. B and C are left-joined
 * to A by DLR_ID. The dates are bound as @START_DATE and @END_DATE through DBVairable, while the
 * dealer and intent-level lists are spliced in through ToSqlInList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// 未跟进客户分布统计
    /// </summary>
    public class DUnVisitCustSummary
    {
        #region 待跟进客户统计 查询
        /// <summary>
        /// 待跟进客户统计 查询
        /// </summary>
        /// <param name="tran">数据连接对象</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryVehicleStatistics(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //返回结果
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            //执行语句扩展参数
            IDictionary<string, string> dicExtParams = new Dictionary<string, string>();
            //组装SQL
            StringBuilder strSql = new StringBuilder();
            //返回结果集
            DataTable dtRESULT = null;
            // OUTTIME_RATE is C / (B + C) * 100, rounded to two places, with '%' appended: B=3 and
            // C=1 give 25%. When B+C is 0, NULLIF yields NULL and the rate is 0%.
            SqlQueryParser parse = new SqlQueryParser();
            //统计语句
            strSql.Append(@"SELECT A.PLAN_TOTAL,
       nvl(B.OUTTIME_UNDO_TOTAL,0) AS OUTTIME_UNDO_TOTAL,
       nvl(C.OUTTIME_DO_TOTAL,0) AS OUTTIME_DO_TOTAL,
       (NVL(B.OUTTIME_UNDO_TOTAL, 0) + NVL(C.OUTTIME_DO_TOTAL, 0)) AS OUTTIME_TOTAL,
     NVL(round(  to_char( NVL(C.OUTTIME_DO_TOTAL, 0) / NULLIF(NVL(B.OUTTIME_UNDO_TOTAL, 0) + NVL(C.OUTTIME_DO_TOTAL, 0), 0) * 100),2), 0)||'%' AS OUTTIME_RATE,
       DLR.DLR_SHORT_NAME AS DLR_NAME
  FROM (SELECT COUNT(1) AS PLAN_TOTAL, AP.DLR_ID
          FROM T_MDM_BU_VISIT_APPOINTME AP
   inner join T_MDM_DLR_CUST_INTENT CI
   ON AP.CUST_INTENT_ID=CI.INTENT_CUST_NO
         WHERE AP.NEXT_VISIT_DATE >= TO_DATE( @START_DATE , 'yyyy-mm-dd')");
            // A DLR_ID of -1 turns off the dealer filter. Only A needs this filter, because B and
            // C are left-joined to A, so dealers absent from A never appear. A missing DLR_ID or
            // LEVEL key throws KeyNotFoundException.
            if (dicParam["DLR_ID"].ToString() != "-1")
            {
                strSql.Append(@"
           AND   AP.DLR_ID IN ('" + ToSqlInList(dicParam["DLR_ID"].ToString()) + "')");
            }
            // B is windowed by planned visit date like A. C is windowed by the actual visit end
            // date and keeps only results where the planned date falls before one day after that
            // end.
            strSql.Append(@"
           AND AP.NEXT_VISIT_DATE < TO_DATE( @END_DATE , 'yyyy-mm-dd') + 1
              AND CI.INTENT_LEVEL IN('" + ToSqlInList(dicParam["LEVEL"].ToString()) + @"')
         GROUP BY AP.DLR_ID) A
  LEFT JOIN (SELECT COUNT(1) AS OUTTIME_UNDO_TOTAL, AP.DLR_ID
               FROM T_MDM_BU_VISIT_APPOINTME AP
   inner join T_MDM_DLR_CUST_INTENT CI
   ON AP.CUST_INTENT_ID=CI.INTENT_CUST_NO
              WHERE AP.ACTION_STATE = '0'
                    AND AP.NEXT_VISIT_DATE >= TO_DATE(@START_DATE, 'yyyy-mm-dd')
           AND AP.NEXT_VISIT_DATE < TO_DATE(@END_DATE, 'yyyy-mm-dd') + 1
               AND CI.INTENT_LEVEL IN('" + ToSqlInList(dicParam["LEVEL"].ToString()) + @"')
              GROUP BY AP.DLR_ID) B
    ON A.DLR_ID = B.DLR_ID
  LEFT JOIN (SELECT COUNT(1) AS OUTTIME_DO_TOTAL, AP.DLR_ID
               FROM T_MDM_BU_VISIT_APPOINTME AP
   inner join T_MDM_DLR_CUST_INTENT CI
   ON AP.CUST_INTENT_ID=CI.INTENT_CUST_NO
              INNER JOIN T_MDM_BU_VISIT_RESULT RE
                 ON AP.VISIT_APPOINTME_ID = RE.VISIT_APPOINTME_ID
              WHERE AP.ACTION_STATE = '1'
                AND AP.NEXT_VISIT_DATE < RE.FACT_VISIT_END_DATE + 1
                AND RE.FACT_VISIT_END_DATE >=
                    TO_DATE( @START_DATE , 'yyyy-mm-dd')
                AND RE.FACT_VISIT_END_DATE <
                    TO_DATE( @END_DATE , 'yyyy-mm-dd') + 1
              AND CI.INTENT_LEVEL IN('" + ToSqlInList(dicParam["LEVEL"].ToString()) + @"')
              GROUP BY AP.DLR_ID) C
    ON A.DLR_ID = C.DLR_ID
 INNER JOIN T_MDM_ORG_DLR DLR
    ON A.DLR_ID = DLR.DLR_ID");
            //执行参数
            dicExtParams.Add("START_DATE", dicParam["START_DATE"] as string);
            // The 'as string' cast gives null for a non-string value. The @ placeholders in the
            // SQL are filled from these two entries.
            dicExtParams.Add("END_DATE", dicParam["END_DATE"] as string);
            dtRESULT = DBVairable.QueryDataByVairable(strSql.ToString(), dicExtParams, StringHelper.GetGUID(), null);
            //返回继果
            dicRes.Add("DT_RESULT", dtRESULT);
            return dicRes;
        }
        #endregion

        /// <summary>
        /// 将以 ',' 分隔的取值列表中每一项的单引号转义
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string ToSqlInList(string value)
        {
            // The separator is the three-character sequence quote-comma-quote, not a bare comma.
            // Thus A','B yields IN('A','B'), while A,B stays one value, IN('A,B'). Each item has
            // its single quotes doubled before the items are rejoined.
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = items[i].Replace("'", "''");
            }
            return string.Join("','", items);
        }
    }
}
