/*
 * Builds Oracle-dialect SQL for weekly production plan maintenance and runs it through
 * SqlQueryParser or DBVairable, returning DataTables or a result dictionary keyed by MessageType
 * members. The read methods filter plan masters and details, T_VE_BU_DATE_HOS_M rows and
 * job-calendar rows by optional keys in iDic. Several of them anchor on the job-calendar detail
 * whose JOB_DATE is today. The delete methods first select the rows they target and delete only
 * when some exist. They throw ConcurrencyException when the delete then affects no rows. The
 * methods that take a DbTransaction pass it to every query and update, so a caller can group them
 * in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// Returns enabled T_VE_BU_DATE_HOS_M rows and appends one filter for each non-blank key.
        /// List keys accept comma-separated values and become bound IN lists through
        /// BuildInParameters, which also fills paramDic with the parameter values.
        /// </summary>
        public DataTable QueryDATEHOSTM(IDictionary<string, string> iDic)
        {
            StringBuilder strSql = new StringBuilder();
            // EIGTEEN_CODE is split by position: characters 1-7 become TYPE, 8-10 become BASE and
            // the last 8 become SEP. An 18-character code is covered exactly (7 + 3 + 8). PLANDATE
            // is year-dash-month text and is used for the final ordering.
            strSql.Append(@"SELECT DISTINCT  M.CAR_BRAND,M.FACTORY_CODE,M.BASE_SERIES_CODE,M.PRODUCE_CONFIG_CODE,M.PRODUCE_TYPE, SUBSTR(M.EIGTEEN_CODE, 1, 7) AS TYPE,
                        SUBSTR(M.EIGTEEN_CODE, 8, 3)  AS BASE, SUBSTR(M.EIGTEEN_CODE, -8) AS SEP,M.EIGTEEN_CODE,M.CAR_COLOR,M.INCOLOR,M.PRODUCT_LINE_DIFF,
                        M.PLAN_YEAR,M.PLAN_MONTH,M.PLAN_YEAR||'-'||PLAN_MONTH AS PLANDATE
                        FROM T_VE_BU_DATE_HOS_M M WHERE M.IS_ENABLE = '1' ");

            IDictionary<string, string> paramDic = new Dictionary<string, string>();
            // CAR_BRAND is a single value bound as one parameter, unlike the list keys below.
            if (iDic.ContainsKey("CAR_BRAND") && iDic["CAR_BRAND"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.CAR_BRAND = @CAR_BRAND ");
                paramDic.Add("CAR_BRAND", iDic["CAR_BRAND"].ToString());
            }

            if (iDic.ContainsKey("CAR_COLOR") && iDic["CAR_COLOR"].ToString().Trim() != "")
            {
                // For example, CAR_COLOR "'R1','B2'" becomes IN ( @CAR_COLOR_0,@CAR_COLOR_1) with
                // the bound values R1 and B2.
                strSql.Append(" AND M.CAR_COLOR IN ( " + BuildInParameters(iDic["CAR_COLOR"].ToString().Trim(), "CAR_COLOR", paramDic) + ")");
            }

            if (iDic.ContainsKey("INCOLOR") && iDic["INCOLOR"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.INCOLOR IN ( " + BuildInParameters(iDic["INCOLOR"].ToString().Trim(), "INCOLOR", paramDic) + ")");
            }

            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.BASE_SERIES_CODE IN (" + BuildInParameters(iDic["BASE_SERIES_CODE"].ToString().Trim(), "BASE_SERIES_CODE", paramDic) + ")");
            }

            if (iDic.ContainsKey("EIGTEEN_CODE") && iDic["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.EIGTEEN_CODE IN ( " + BuildInParameters(iDic["EIGTEEN_CODE"].ToString().Trim(), "EIGTEEN_CODE", paramDic) + ")");
            }

            if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
            {
                // BEGIN_MONTH must be in 'YYYY-MM' form. The stored year and month are
                // concatenated and parsed with 'YYYYMM', and the bound is inclusive; END_MONTH
                // below works the same way.
                strSql.Append(@"  AND TO_DATE(M.PLAN_YEAR||M.PLAN_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYY-MM')");
                paramDic.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString().Trim());
            }
            if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
            {
                strSql.Append(@"   AND TO_DATE(M.PLAN_YEAR||M.PLAN_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYY-MM')");
                paramDic.Add("END_MONTH", iDic["END_MONTH"].ToString().Trim());
            }
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString().Trim() != "")
            {
                strSql.Append(" AND M.FACTORY_CODE IN ( " + BuildInParameters(iDic["FACTORY_CODE"].ToString().Trim(), "FACTORY_CODE", paramDic) + ")");
            }

            // PLANDATE is a string, so rows are ordered as text, not as dates.
            strSql.Append("  ORDER BY PLANDATE ASC");
            DataTable result = DBVairable.QueryDataByVairable(strSql.ToString(), paramDic, "", null);
            return result;
        }

        /// <summary>
        /// Returns job-calendar year and month with each week's number, job-week flag and pass
        /// count for enabled masters. Each filter is handed to the parser with its parameter name
        /// and type instead of being appended by hand. The parser then runs against iDic.
        /// </summary>
        public DataTable QueryEMPWeekData(IDictionary<string, string> iDic)
        {
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(@"SELECT DISTINCT M.CAR_BRAND, M.JOB_YEAR||'-'|| M.JOB_MONTH AS JOBDATE, M.JOB_YEAR,M.JOB_MONTH, D.PASS_COUNT_WEEK, D.WEEK_NO, D.IS_JOB_WEEK  
                        FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D WHERE M.EMP_M_ID = D.EMP_M_ID AND M.IS_ENABLE = '1' ");
            IDictionary<string, string> paramDic = new Dictionary<string, string>();
            spFW.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ",DbDataType.Varchar);
            spFW.Sql("BEGIN_MONTH", "  AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYY-MM')", DbDataType.Varchar);
            spFW.Sql("END_MONTH", "   AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYY-MM')",DbDataType.Varchar);
            DataTable result = spFW.Query(iDic, null);
            return result;
        }

        /// <summary>
        /// Lists the distinct upper-cased factory codes that have enabled weekly-plan rows. The
        /// plan month must be at least four months after the job month of an enabled job-calendar
        /// detail dated today; a job month M admits plan month M+4 or later. The plan tables and
        /// the job-calendar tables are related only through this date condition.
        /// </summary>
        public DataTable QueryWeekDom1(IDictionary<string, object> iDic)
        {
            IDictionary<string, object> paramDic = new Dictionary<string, object>();
            string stringWhere = string.Empty;
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(
                @" SELECT DISTINCT UPPER(M.FACTORY_CODE) AS FACTORY  
          FROM T_VE_BU_CAR_WEEKNO_M M,  
               T_VE_BU_CAR_WEEKNO_D D,  
               T_VE_BU_EMP_M       EM,  
               T_VE_BU_EMP_D       ED  
          WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID  
           AND EM.EMP_M_ID = ED.EMP_M_ID  
           AND M.IS_ENABLE = '1'  
            AND D.IS_ENABLE = '1'  
            AND EM.IS_ENABLE = '1'  
            AND ED.IS_ENABLE = '1'  
            AND ED.JOB_DATE = TRUNC(SYSDATE)  
            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >=  
                ADD_MONTHS(TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM'), 4)");
            // USER_BRAND_LIST is inserted into the SQL verbatim, so it must already be a
            // comma-separated list of quoted SQL literals. A blank value leaves the brand
            // unfiltered.
            if (iDic.ContainsKey("USER_BRAND_LIST") && iDic["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                spFW.Sql(" AND M.CAR_BRAND IN (" + iDic["USER_BRAND_LIST"].ToString().Trim() + ") ");
            }
            spFW.Sql(" ORDER BY FACTORY ");
            DataTable result = spFW.Query(iDic, null);
            return result;
        }

        /// <summary>
        /// Uses the same four-month window as QueryWeekDom1 but returns distinct upper-cased base
        /// series codes. The result can be narrowed to one factory.
        /// </summary>
        public DataTable QueryWeekDom2(IDictionary<string, object> iDic)
        {
            IDictionary<string, object> paramDic = new Dictionary<string, object>();
            string stringWhere = string.Empty;
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(@"SELECT DISTINCT UPPER(M.BASE_SERIES_CODE) AS BASE_SERIES_CODE  
          FROM T_VE_BU_CAR_WEEKNO_M M,  
               T_VE_BU_CAR_WEEKNO_D D,  
               T_VE_BU_EMP_M       EM,  
               T_VE_BU_EMP_D       ED  
          WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID  
           AND EM.EMP_M_ID = ED.EMP_M_ID  
           AND M.IS_ENABLE = '1'  
            AND D.IS_ENABLE = '1'  
            AND EM.IS_ENABLE = '1'  
            AND ED.IS_ENABLE = '1'  
            AND ED.JOB_DATE = TRUNC(SYSDATE)  
            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >=  
                ADD_MONTHS(TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM'), 4)   ");
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString() != "")
            {
                // The factory code is compared exactly against M.FACTORY_CODE. An upper-cased code
                // taken from QueryWeekDom1 matches only rows stored in that case.
                spFW.Sql("FACTORY_CODE", " AND M.FACTORY_CODE = @FACTORY_CODE", DbDataType.Varchar);
            }

            if (iDic.ContainsKey("USER_BRAND_LIST") && iDic["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                spFW.Sql(" AND M.CAR_BRAND IN (" + iDic["USER_BRAND_LIST"].ToString().Trim() + ") ");
            }
            DataTable result = spFW.Query(iDic, null);
            return result;
        }


        /// <summary>
        /// Reads lookup values of type VE0120 that have ATTRIBUTE1 set. The SQL has no parameters
        /// of its own.
        /// </summary>
        public DataTable QueryWeekDom3(IDictionary<string, object> iDic)
        {
            IDictionary<string, object> paramDic = new Dictionary<string, object>();
            string stringWhere = string.Empty;
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(
                @"SELECT E.LOOKUP_TYPE_CODE,
                                 E.LOOKUP_VALUE_CODE,
                                 E.LOOKUP_VALUE_NAME,
                                 E.ATTRIBUTE1,
                                 E.ATTRIBUTE2
                            FROM T_CYVATRA_LOOKUP_VALUE E
                           WHERE E.LOOKUP_TYPE_CODE = 'VE0120' AND E.ATTRIBUTE1 IS NOT NULL");
            DataTable result = spFW.Query(iDic, null);
            return result;
        }

        /// <summary>
        /// Lists distinct trimmed factory codes from enabled T_VE_BU_CAR_MASTER_MM rows, sorted by
        /// the trimmed value. Codes that differ only by padding collapse into one entry.
        /// </summary>
        public DataTable QueryWeekDom4(IDictionary<string, object> iDic)
        {
            IDictionary<string, object> paramDic = new Dictionary<string, object>();
            string stringWhere = string.Empty;
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(@"SELECT DISTINCT TRIM(M.FACTORY_CODE) AS  FACTORY_CODE
           FROM T_VE_BU_CAR_MASTER_MM M 
           WHERE M.IS_ENABLE = '1'  
           ORDER BY TRIM(M.FACTORY_CODE)");
            DataTable result = spFW.Query(iDic, null);
            return result;
        }

        /// <summary>
        /// Lists distinct base series codes from the same master table. A non-empty FACTORY_CODE
        /// narrows them to one factory through a bound parameter.
        /// </summary>
        public DataTable QueryWeekDom5(IDictionary<string, object> iDic)
        {
            IDictionary<string, object> paramDic = new Dictionary<string, object>();
            string stringWhere = string.Empty;
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(@"SELECT DISTINCT M.BASE_SERIES_CODE 
           FROM T_VE_BU_CAR_MASTER_MM M 
           WHERE M.IS_ENABLE = '1'");
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString() != "")
            {
                spFW.Sql("FACTORY_CODE", " AND M.FACTORY_CODE = @FACTORY_CODE", DbDataType.Varchar);
            }
            DataTable result = spFW.Query(iDic, null);
            return result;
        }

        /// <summary>
        /// Deletes enabled weekly-plan detail rows whose plan month is on or after the job month of
        /// today's job-calendar entry. FACTORY_CODE and BASE_SERIES_CODE can limit the rows. A
        /// SELECT with the same condition runs first. With no rows, the method returns flag "0" and
        /// a user message; otherwise it deletes the rows and returns "1".
        /// </summary>
        public IDictionary<string, object> DeleteProductPlan(IDictionary<string, object> iDic)
        {
            IDictionary<string, object> returnDic = new Dictionary<string, object>();
            string stringWhere = string.Empty;
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString() != "")
            {
                // Filters are embedded as literals with single quotes doubled, so O'K becomes
                // 'O''K'. The same stringWhere is formatted into both the SELECT and the DELETE,
                // so both statements cover identical rows.
                stringWhere = stringWhere + " AND M.FACTORY_CODE = '" + iDic["FACTORY_CODE"].ToString().Replace("'", "''") + "' ";
            }

            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString() != "")
            {
                stringWhere = stringWhere + " AND M.BASE_SERIES_CODE ='" + iDic["BASE_SERIES_CODE"].ToString().Replace("'", "''") + "' ";
            }

            SqlQueryParser spFW = new SqlQueryParser();
            // Unlike QueryWeekDom1 and QueryWeekDom2, this window has no four-month offset: any
            // plan month from the job month onward qualifies.
            string sql = string.Format(@"SELECT *  FROM T_VE_BU_CAR_WEEKNO_D D
 WHERE EXISTS
 (SELECT 'X'
          FROM T_VE_BU_CAR_WEEKNO_M M, T_VE_BU_EMP_M EM, T_VE_BU_EMP_D ED
         WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
           AND EM.EMP_M_ID = ED.EMP_M_ID
           AND M.IS_ENABLE = '1'
           AND D.IS_ENABLE = '1'
           AND EM.IS_ENABLE = '1'
           AND ED.IS_ENABLE = '1'
           AND ED.JOB_DATE = TRUNC(SYSDATE) {0}
           AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >=
               TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM'))", stringWhere);
            spFW.Sql(sql);
            DataTable dt = spFW.Query(iDic, null);
            if (dt.Rows.Count > 0)
            {
                sql = string.Format(@" DELETE T_VE_BU_CAR_WEEKNO_D D
                  WHERE EXISTS
                  (SELECT 'X'
                           FROM T_VE_BU_CAR_WEEKNO_M M,
                                T_VE_BU_EMP_M       EM,
                                T_VE_BU_EMP_D       ED
                          WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
                            AND EM.EMP_M_ID = ED.EMP_M_ID
                            AND M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND EM.IS_ENABLE = '1'
                            AND ED.IS_ENABLE = '1'
                            AND ED.JOB_DATE = TRUNC(SYSDATE) {0}
                            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >=
                                TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM')) ", stringWhere);
                // Clear drops the SELECT text so that the parser holds only the DELETE.
                spFW.Clear();
                spFW.Sql(sql);

                int resutltCont = spFW.Update(iDic, null);
                // The SELECT just found rows, so a delete count of zero is treated as a conflict
                // and raises ConcurrencyException instead of reporting success.
                if (resutltCont <= 0)
                {
                    throw new ConcurrencyException();
                }

                returnDic[MessageType.消息返回标记] = "1";
            }

            else
            {
                returnDic[MessageType.消息返回标记] = "0";
                returnDic[MessageType.用户提醒信息] = "要删除的数据不存在，请重新选择删除条件！";
            }

            return returnDic;
        }



        /// <summary>
        /// For each enabled job-calendar row dated today, returns the job month shifted by 3, 4, 5
        /// and 6 months as 'YYYYMM' text. A job month M yields M+3 through M+6, and ADD_MONTHS
        /// rolls over the year, so month 11 plus 3 gives month 2 of the next year. If today has no
        /// job-calendar entry, no rows come back.
        /// </summary>
        public DataTable Query6Monrh(IDictionary<string, object> iDic, DbTransaction tran)
        {
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(@"SELECT TO_CHAR(ADD_MONTHS(A.YEARMONTH, 3), 'YYYYMM') AS MONTH3,
       TO_CHAR(ADD_MONTHS(A.YEARMONTH, 4), 'YYYYMM') AS MONTH4,
       TO_CHAR(ADD_MONTHS(A.YEARMONTH, 5), 'YYYYMM') AS MONTH5,
       TO_CHAR(ADD_MONTHS(A.YEARMONTH, 6), 'YYYYMM') AS MONTH6
  FROM (SELECT TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM') AS YEARMONTH
          FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
         WHERE M.EMP_M_ID = D.EMP_M_ID
           AND M.IS_ENABLE = '1'
           AND D.IS_ENABLE = '1'
           AND D.JOB_DATE = TRUNC(SYSDATE)) A ");
            return spFW.Query(iDic, tran);
        }

        /// <summary>
        /// Splits the totals N4, N5 and N6 across the EIGTEEN_CODE and color groups of one factory,
        /// base series and plan month. Each group's share follows its existing planned quantity.
        /// All seven keys must be in iDic, or the indexer throws KeyNotFoundException.
        /// </summary>
        public DataTable Query6Total(IDictionary<string, object> iDic, DbTransaction tran)
        {
            SqlQueryParser spFW = new SqlQueryParser();
            // TOTAL is the month's sum over every EIGTEEN_CODE and color of the factory and
            // series, so QTY / TOTAL is a share. With N4 = 100, QTY = 30 and TOTAL = 120, the
            // group gets ROUND(100 * 30 / 120) = 25. A zero TOTAL yields 0 through DECODE. Because
            // each share is rounded separately, the rows need not add up exactly to N4. Each value
            // is embedded as a quoted literal with single quotes doubled.
            string strSql = string.Format(@"SELECT FACTORY_CODE,
                       BASE_SERIES_CODE,
                       EIGTEEN_CODE,
                       CAR_COLOR,
                       INCOLOR,
                       DECODE(TOTAL, 0, 0, ROUND('{0}' * QTY / TOTAL)) N4,
                       DECODE(TOTAL, 0, 0, ROUND('{1}' * QTY / TOTAL)) N5,
                       DECODE(TOTAL, 0, 0, ROUND('{2}' * QTY / TOTAL)) N6,
                       TOTAL
                  FROM (SELECT M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.EIGTEEN_CODE,
                               M.CAR_COLOR,
                               M.INCOLOR,
                               SUM(NVL(D.PLANY_QTY, 0)) AS QTY,
                               (SELECT SUM(NVL(PLANY_QTY, 0))
                                  FROM T_VE_BU_CAR_WEEKNO_D DD, T_VE_BU_CAR_WEEKNO_M MM
                                 WHERE MM.CAR_WEEKNO_M_ID = DD.CAR_WEEKNO_M_ID
                                   AND MM.IS_ENABLE = '1'
                                   AND DD.IS_ENABLE = '1'
                                   AND MM.BASE_SERIES_CODE = M.BASE_SERIES_CODE
                                   AND MM.FACTORY_CODE = M.FACTORY_CODE
                                   AND DD.PLAN_YEAR = D.PLAN_YEAR
                                   AND DD.PLAN_MONTH = D.PLAN_MONTH) AS TOTAL
                          FROM T_VE_BU_CAR_WEEKNO_M M, T_VE_BU_CAR_WEEKNO_D D
                         WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND M.FACTORY_CODE = '{3}'
                           AND M.BASE_SERIES_CODE = '{4}'
                           AND D.PLAN_YEAR = '{5}'
                           AND D.PLAN_MONTH = '{6}'
                         GROUP BY M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.EIGTEEN_CODE,
                                  M.CAR_COLOR,
                                  M.INCOLOR,
                                  D.PLAN_YEAR,
                                  D.PLAN_MONTH) A", iDic["N4"].ToString().Replace("'", "''"), iDic["N5"].ToString().Replace("'", "''"), iDic["N6"].ToString().Replace("'", "''"), iDic["FACTORY_CODE"].ToString().Replace("'", "''"), iDic["BASE_SERIES_CODE"].ToString().Replace("'", "''"), iDic["PLAN_YEAR"].ToString().Replace("'", "''"), iDic["PLAN_MONTH"].ToString().Replace("'", "''"));
            spFW.Sql(strSql);
            return spFW.Query(iDic, tran);
        }

        /// <summary>
        /// Deletes enabled detail rows of one factory and base series whose PLAN_YEAR is in one
        /// list and PLAN_MONTH is in another. The two IN lists are independent, so two years and
        /// two months cover all four year-month pairs. If nothing matches, the returned dictionary
        /// stays empty and no flag is set.
        /// </summary>
        public IDictionary<string, object> DeleteTotal(IDictionary<string, object> iDic, DbTransaction tran)
        {
            IDictionary<string, object> returnDic = new Dictionary<string, object>();
            SqlQueryParser spFW = new SqlQueryParser();
            string strDAT = @" SELECT * FROM  T_VE_BU_CAR_WEEKNO_D D
                  WHERE EXISTS (SELECT 'X'
                           FROM T_VE_BU_CAR_WEEKNO_M M
                          WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
                            AND M.IS_ENABLE = '1'
                            AND M.FACTORY_CODE = '{0}'
                            AND M.BASE_SERIES_CODE = '{1}')
                            AND D.IS_ENABLE = '1'
                            AND D.PLAN_YEAR IN ({2})
                            AND D.PLAN_MONTH IN ({3}) ";

            // dicPar is the string dictionary made from iDic. It gains PLAN_YEAR_0, PLAN_YEAR_1, …
            // and PLAN_MONTH_0, …, and the same placeholder lists serve both the SELECT and the
            // DELETE.
            IDictionary<string, string> dicPar = iDic.ToStringDict();
            string strYears = BuildInParameters(iDic["PLAN_YEAR"].ToString(), "PLAN_YEAR", dicPar);
            string strMonths = BuildInParameters(iDic["PLAN_MONTH"].ToString(), "PLAN_MONTH", dicPar);
            // Factory and series are embedded as literals with quotes doubled, while years and
            // months stay bound parameters.
            string strSqlDA = string.Format(strDAT, iDic["FACTORY_CODE"].ToString().Replace("'", "''"), iDic["BASE_SERIES_CODE"].ToString().Replace("'", "''"), strYears, strMonths);
            spFW.Sql(strSqlDA);
            DataTable dt = spFW.Query(dicPar, tran);
            if (dt.Rows.Count > 0)
            {
                spFW.Clear();
                string strDA = @" DELETE T_VE_BU_CAR_WEEKNO_D D
                              WHERE EXISTS (SELECT 'X'
                                       FROM T_VE_BU_CAR_WEEKNO_M M
                                      WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
                                        AND M.IS_ENABLE = '1'
                                        AND M.FACTORY_CODE = '{0}'
                                        AND M.BASE_SERIES_CODE = '{1}')
                                        AND D.IS_ENABLE = '1'
                                        AND D.PLAN_YEAR IN ({2}) AND D.PLAN_MONTH IN ({3}) ";
                string strSql = string.Format(strDA, iDic["FACTORY_CODE"].ToString().Replace("'", "''"), iDic["BASE_SERIES_CODE"].ToString().Replace("'", "''"), strYears, strMonths);
                spFW.Sql(strSql);
                int resutltCont = spFW.Update(dicPar, tran);
                // The SELECT found rows, so deleting none raises ConcurrencyException, which
                // leaves the caller's transaction free to roll back.
                if (resutltCont <= 0)
                {
                    throw new ConcurrencyException();
                }
                returnDic[MessageType.消息返回标记] = "1";
            }

            return returnDic;
        }

        /// <summary>
        /// Returns the largest CAR_WEEKNO_M_ID among enabled weekly-plan masters that match the
        /// given factory, series, EIGTEEN_CODE and colors. Each optional equality filter is
        /// registered with the parser by parameter name, and its value is bound from iDic. MAX over
        /// no rows still yields one row, with a null id.
        /// </summary>
        public DataTable Query6ID(IDictionary<string, object> iDic, DbTransaction tran)
        {
            SqlQueryParser spFW = new SqlQueryParser();
            spFW.Sql(@"    SELECT MAX(M.CAR_WEEKNO_M_ID) AS CAR_WEEKNO_M_ID
              FROM T_VE_BU_CAR_WEEKNO_M M
             WHERE M.IS_ENABLE = '1' ");
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"] != (object)"")
            {
                spFW.Sql("FACTORY_CODE", " AND M.FACTORY_CODE =@FACTORY_CODE", DbDataType.Varchar);
            }

            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"] != (object)"")
            {
                spFW.Sql("BASE_SERIES_CODE", " AND M.BASE_SERIES_CODE =@BASE_SERIES_CODE", DbDataType.Varchar);
            }

            if (iDic.ContainsKey("EIGTEEN_CODE") && iDic["EIGTEEN_CODE"] != (object)"")
            {
                spFW.Sql("EIGTEEN_CODE", " AND M.EIGTEEN_CODE =@EIGTEEN_CODE", DbDataType.Varchar);
            }

            if (iDic.ContainsKey("CAR_COLOR") && iDic["CAR_COLOR"] != (object)"")
            {
                spFW.Sql("CAR_COLOR", " AND M.CAR_COLOR =@CAR_COLOR", DbDataType.Varchar);
            }

            if (iDic.ContainsKey("INCOLOR") && iDic["INCOLOR"] != (object)"")
            {
                spFW.Sql("INCOLOR", " AND M.INCOLOR =@INCOLOR", DbDataType.Varchar);
            }
            return spFW.Query(iDic, tran);
        }


        /// <summary>
        /// Inserts one detail row under master CAR_WEEKNO_M_ID with the given year, month, week
        /// number and quantity. SYS_GUID supplies both the row id and UPDATE_CONTROL_ID, and
        /// SYSDATE supplies both timestamps. Every other value is embedded as a quoted literal with
        /// single quotes doubled, and all seven keys must be in iDic. If no row is inserted,
        /// ConcurrencyException is thrown; otherwise the flag is "1".
        /// </summary>
        public IDictionary<string, object> AddTotal(IDictionary<string, object> iDic, DbTransaction tran)
        {
            IDictionary<string, object> returnDic = new Dictionary<string, object>();
            SqlQueryParser spFW = new SqlQueryParser();
            string strSql = string.Format(@"INSERT INTO T_VE_BU_CAR_WEEKNO_D
                   (CAR_WEEKNO_D_ID,
                    CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY,
                    CREATOR, CREATED_DATE, MODIFIER,LAST_UPDATED_DATE,
                    UPDATE_CONTROL_ID)
                 VALUES
                   (SYS_GUID(),
                    '{0}','{1}','{2}','{3}','{4}',
                    '{5}',SYSDATE,'{6}',SYSDATE,
                    SYS_GUID())", iDic["CAR_WEEKNO_M_ID"].ToString().Replace("'", "''"), iDic["PLAN_YEAR"].ToString().Replace("'", "''"), iDic["PLAN_MONTH"].ToString().Replace("'", "''"), iDic["WEEK_NO"].ToString().Replace("'", "''"), iDic["PLANY_QTY"].ToString().Replace("'", "''"),
 iDic["CREATOR"].ToString().Replace("'", "''"), iDic["MODIFIER"].ToString().Replace("'", "''"));
            spFW.Sql(strSql);
            int resutltCont = spFW.Update(iDic, tran);
            if (resutltCont <= 0)
            {
                throw new ConcurrencyException();
            }
            returnDic[MessageType.消息返回标记] = "1";
            return returnDic;
        }


    }
}
