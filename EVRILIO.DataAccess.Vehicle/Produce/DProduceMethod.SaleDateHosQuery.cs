/*
 * Data access for monthly production schedules: it writes and deletes schedule rows, lists the
 * factories and base series that have schedules in a given plan year and month, and reshapes
 * sales-interface schedule data into one row per vehicle configuration per month with a quantity
 * for each week. Every query method builds SQL by appending fragments to a new SqlQueryParser,
 * adding a condition only when its dictionary entry is present and non-blank, and then passes the
 * same dictionary to Query. The two write methods take the caller's DbTransaction so they commit
 * or roll back together with the caller's other work. GetSaleDateHosInfo is the one method that
 * combines the others: it runs the main query, the detail query and GetJobWeekInfo with the same
 * input, then matches their rows in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Collections;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    /// <summary>
    /// 生产数据访问类
    /// </summary>
    public partial class DProduceMethod
    {
        #region  保存排产数据
        /// <summary>
        /// Inserts one master schedule row into T_VE_BU_SCWEEKHOS_M, and it runs inside the
        /// caller's transaction. dicData must supply all fourteen keys named in the array below,
        /// because that array tells Update which dictionary entries to bind to the @ parameters of
        /// the same names.
        /// </summary>
        private void InsertProDateHosMain(DbTransaction tran,IDictionary<string, string> dicData)
        {
            // The key array has the same fourteen names as the @ placeholders, in the same order.
            // A column added to the statement needs a matching entry in the array and in dicData.
            int flag = SqlQueryParser.Update(
@" INSERT INTO T_VE_BU_SCWEEKHOS_M
                              (SCWEEKHOS_M_ID,
                               CAR_BRAND,
                               FACTORY_CODE,
                               BASE_SERIES_CODE,
                               PRODUCE_CONFIG_CODE,
                               EIGTEEN_CODE,
                               CAR_COLOR,
                               INCOLOR,
                               PRODUCT_LINE_DIFF,
                               PRODUCE_TYPE,
                               PLAN_YEAR,
                               PLAN_MONTH,
                               CREATOR,
                               MODIFIER)
                            VALUES
                              (
                               @SCWEEKHOS_M_ID,
                               @CAR_BRAND,
                               @FACTORY_CODE,
                               @BASE_SERIES_CODE,
                               @PRODUCE_CONFIG_CODE,
                               @EIGTEEN_CODE,
                               @CAR_COLOR,
                               @INCOLOR,
                               @PRODUCT_LINE_DIFF,
                               @PRODUCE_TYPE,
                               @PLAN_YEAR,
                               @PLAN_MONTH,
                               @CREATOR,
                               @MODIFIER
                              ) ",
                              dicData,
                              tran,
                              new string[] 
                              { 
                                "SCWEEKHOS_M_ID",
                                "CAR_BRAND",
                                "FACTORY_CODE",
                              	"BASE_SERIES_CODE",
                                "PRODUCE_CONFIG_CODE",
                                "EIGTEEN_CODE",
                                "CAR_COLOR",
                                "INCOLOR",
                                "PRODUCT_LINE_DIFF",
                                "PRODUCE_TYPE",
                                "PLAN_YEAR",
                                "PLAN_MONTH",
                                "CREATOR",
                                "MODIFIER"
                              });
        }  

        /// <summary>
        /// Deletes enabled T_VE_BU_SCWEEKHOS_D rows whose master matches the given factory, series,
        /// plan year and plan month, and whose PLAN_DAYS is a working-calendar day
        /// (T_VE_BU_EMP_D.JOB_DATE) in week S_PLANWEEK or later. For example, an S_PLANWEEK of "3"
        /// removes the days of weeks 3, 4 and 5 and keeps weeks 1 and 2. Master rows are left in
        /// place.
        /// </summary>
        public void DeleteProDateHos(DbTransaction tran, string FACTORY_CODE, string BASE_SERIES_CODE, string S_PLANWEEK,string JOB_YEAR,string JOB_MONTH)
        {
            // The dictionary keys are the parameter names used in the statement and listed in the
            // key array passed to Update. JOB_YEAR and JOB_MONTH are compared with the master's
            // PLAN_YEAR and PLAN_MONTH, not with the calendar's own year and month.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("FACTORY_CODE",FACTORY_CODE);
            dic.Add("BASE_SERIES_CODE", BASE_SERIES_CODE);
            dic.Add("S_PLANWEEK", S_PLANWEEK);
            dic.Add("JOB_YEAR", JOB_YEAR);
            dic.Add("JOB_MONTH", JOB_MONTH);
            
            // TO_NUMBER makes the week comparison numeric. Week "10" therefore counts as later
            // than week 3, which a plain text comparison would not give.
            int falg = SqlQueryParser.Update(
                    @" DELETE T_VE_BU_SCWEEKHOS_D D  
                    WHERE D.IS_ENABLE = '1'  
                    AND EXISTS (SELECT 'X'  
                            FROM T_VE_BU_SCWEEKHOS_M M,
                                T_VE_BU_EMP_M       MM,
                                T_VE_BU_EMP_D       DD  
                            WHERE M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID  
                            AND M.IS_ENABLE = '1'  
                            AND MM.EMP_M_ID = DD.EMP_M_ID  
                            AND MM.IS_ENABLE = '1'  
                            AND DD.IS_ENABLE = '1'  
                            AND M.FACTORY_CODE = @FACTORY_CODE
                            AND M.BASE_SERIES_CODE = @BASE_SERIES_CODE
                            AND DD.JOB_DATE = D.PLAN_DAYS  
                            AND TO_NUMBER(DD.PASS_COUNT_WEEK) >= @S_PLANWEEK 
                            AND M.PLAN_YEAR = @JOB_YEAR
                            AND M.PLAN_MONTH = @JOB_MONTH) ", dic, tran, new string[] { "FACTORY_CODE", "BASE_SERIES_CODE", "S_PLANWEEK", "JOB_YEAR", "JOB_MONTH" });
        }   
        #endregion

        
        /// <summary>
        /// 根据计划年月获取工厂
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetFactoryByPlanYearMonth(IDictionary<string, string> dicData)
        {
            // Returns the distinct factory codes that have enabled schedule detail on enabled
            // working-calendar days. Each filter is optional, so an empty dictionary returns every
            // such factory, sorted by code.
            SqlQueryParser sqlBuilder = new SqlQueryParser();

            // The joins to T_VE_BU_EMP_M/D keep only detail rows whose PLAN_DAYS falls on an
            // enabled working day. A factory whose plans lie only on other days is not listed.
            sqlBuilder.Sql(@" SELECT DISTINCT M.FACTORY_CODE
                      FROM T_VE_BU_SCWEEKHOS_M M,  
                           T_VE_BU_SCWEEKHOS_D D,  
                           T_VE_BU_EMP_M MM,  
                           T_VE_BU_EMP_D DD  
                      WHERE M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID          
                       AND M.IS_ENABLE = '1'  
                       AND D.IS_ENABLE = '1'  
                       AND MM.IS_ENABLE = '1'  
                       AND DD.IS_ENABLE = '1' 
                       AND MM.EMP_M_ID = DD.EMP_M_ID    
                       AND D.PLAN_DAYS = DD.JOB_DATE ");

            // A filter is added only when its key is present and its trimmed value is non-empty.
            // The two-argument Sql form is given the parameter name together with the fragment,
            // and Query later receives the dictionary that holds the value.
            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }

            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }

            //根据用户登录的brand进行数据过滤
            if (dicData.ContainsKey("USER_BRAND_LIST") && dicData["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                // The brand list goes verbatim between the IN parentheses. The caller must
                // therefore supply it already written as a SQL value list, such as quoted codes
                // separated by commas.
                sqlBuilder.Sql(" AND M.CAR_BRAND IN (" + dicData["USER_BRAND_LIST"].ToString().Trim() + ") ");
            }

            sqlBuilder.Sql(" ORDER BY M.FACTORY_CODE ");

            // The same dictionary that decided the optional filters is handed to Query when the
            // statement runs.
            return sqlBuilder.Query(dicData);
        }

        /// <summary>
        /// 根据计划年月获取车系
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetBaseSeriesByPlanYearMonth(IDictionary<string, string> dicData)
        {
            // Works like GetFactoryByPlanYearMonth, but returns distinct base series codes and can
            // also be narrowed to one factory.
            SqlQueryParser sqlBuilder = new SqlQueryParser();

            sqlBuilder.Sql(@"SELECT DISTINCT M.BASE_SERIES_CODE 
          FROM T_VE_BU_SCWEEKHOS_M M,  
               T_VE_BU_SCWEEKHOS_D D,  
               T_VE_BU_EMP_M MM,  
               T_VE_BU_EMP_D DD  
          WHERE M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID          
           AND M.IS_ENABLE = '1'  
           AND MM.IS_ENABLE = '1'  
           AND DD.IS_ENABLE = '1'  
           AND MM.EMP_M_ID = DD.EMP_M_ID    
           AND D.PLAN_DAYS = DD.JOB_DATE    
           AND D.IS_ENABLE = '1'");

            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                // FACTORY_CODE here is a single value bound as a parameter, unlike the sales
                // queries below, which send it through StringHelper.GetQueryConditionUseOr.
                sqlBuilder.Sql("FACTORY_CODE", " AND M.FACTORY_CODE = @FACTORY_CODE ");
            }

            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }

            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }

            //根据用户登录的brand进行数据过滤
            if (dicData.ContainsKey("USER_BRAND_LIST") && dicData["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(" AND M.CAR_BRAND IN (" + dicData["USER_BRAND_LIST"].ToString().Trim() + ") ");
            }

            sqlBuilder.Sql(" ORDER BY M.BASE_SERIES_CODE");

            return sqlBuilder.Query(dicData);
        }

        /// <summary>
        /// 根据计划年月获取工厂（被选中后的）
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetFactoryByPlanYearMonthS(IDictionary<string, string> dicData)
        {
            // Same factory lookup as GetFactoryByPlanYearMonth, but it reads the
            // T_VE_BU_WEEKHOS_M/D pair, the tables the sales-interface queries below also use,
            // instead of the SCWEEKHOS tables.
            SqlQueryParser sqlBuilder = new SqlQueryParser();

            // The master and detail tables are joined on WEEKHOS_M_ID. The calendar join and the
            // enabled flags follow the same rules as the SCWEEKHOS version.
            sqlBuilder.Sql(@"  SELECT DISTINCT M.FACTORY_CODE
                        FROM T_VE_BU_WEEKHOS_M M,  
                            T_VE_BU_WEEKHOS_D D,  
                            T_VE_BU_EMP_M MM,  
                            T_VE_BU_EMP_D DD  
                        WHERE M.WEEKHOS_M_ID = D.WEEKHOS_M_ID          
                        AND M.IS_ENABLE = '1'  
                        AND D.IS_ENABLE = '1'  
                        AND MM.IS_ENABLE = '1'  
                        AND DD.IS_ENABLE = '1' 
                        AND MM.EMP_M_ID = DD.EMP_M_ID    
                        AND D.PLAN_DAYS = DD.JOB_DATE ");

            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }

            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }

            //根据用户登录的brand进行数据过滤
            if (dicData.ContainsKey("USER_BRAND_LIST") && dicData["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(" AND M.CAR_BRAND IN (" + dicData["USER_BRAND_LIST"].ToString().Trim() + ") ");
            }

            sqlBuilder.Sql(" ORDER BY M.FACTORY_CODE ");

            return sqlBuilder.Query(dicData);
        }

        /// <summary>
        /// 根据计划年月获取车系（被选中后的）
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetBaseSeriesByPlanYearMonthS(IDictionary<string, string> dicData)
        {
            // Returns distinct base series from the WEEKHOS tables, with optional factory, plan
            // year, plan month and brand-list filters, sorted by series code.
            SqlQueryParser sqlBuilder = new SqlQueryParser();

            sqlBuilder.Sql(@"SELECT DISTINCT M.BASE_SERIES_CODE 
          FROM T_VE_BU_WEEKHOS_M M,  
               T_VE_BU_WEEKHOS_D D,  
               T_VE_BU_EMP_M     MM,  
               T_VE_BU_EMP_D     DD  
          WHERE M.WEEKHOS_M_ID = D.WEEKHOS_M_ID          
           AND M.IS_ENABLE = '1'  
           AND MM.IS_ENABLE = '1'  
           AND DD.IS_ENABLE = '1'  
           AND MM.EMP_M_ID = DD.EMP_M_ID    
           AND D.PLAN_DAYS = DD.JOB_DATE    
           AND D.IS_ENABLE = '1'");

            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                // Filters are added in the order checked. Leaving FACTORY_CODE blank returns
                // series for all factories in the period.
                sqlBuilder.Sql("FACTORY_CODE", " AND M.FACTORY_CODE = @FACTORY_CODE ");
            }

            if (dicData.ContainsKey("PLAN_YEAR") && dicData["PLAN_YEAR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_YEAR", " AND M.PLAN_YEAR = @PLAN_YEAR ");
            }

            if (dicData.ContainsKey("PLAN_MONTH") && dicData["PLAN_MONTH"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("PLAN_MONTH", " AND M.PLAN_MONTH = @PLAN_MONTH ");
            }

            //根据用户登录的brand进行数据过滤
            if (dicData.ContainsKey("USER_BRAND_LIST") && dicData["USER_BRAND_LIST"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(" AND M.CAR_BRAND IN (" + dicData["USER_BRAND_LIST"].ToString().Trim() + ") ");
            }

            sqlBuilder.Sql(" ORDER BY M.BASE_SERIES_CODE");

            return sqlBuilder.Query(dicData);
        }


        #region 查询销售接口段排产数据

        /// <summary>
        /// Returns one distinct row per enabled WEEKHOS master configuration and month. The row
        /// carries the brand's CAR_BRAND_CN in place of its code, because of the join to
        /// T_MDM_CAR_BRAND. GetSaleDateHosInfo uses these rows as the left-hand columns of its
        /// result and groups them by the PLANDATE text.
        /// </summary>
        public DataTable GetSaleDateHosMainInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlBuilder = new SqlQueryParser();

            // EIGTEEN_CODE is split into TYPE (characters 1–7), BASE (characters 8–10) and SEP
            // (the last 8, since a negative SUBSTR start counts from the end). For an 18-character
            // code, 7 + 3 + 8 = 18, so the three pieces cover it exactly. The XZM subquery is
            // scalar, so at most one enabled car-master row may match a code. PLANDATE is year,
            // dash, month exactly as stored.
            sqlBuilder.Sql(
@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
                                M.FACTORY_CODE,
                                M.BASE_SERIES_CODE,
                                M.PRODUCE_CONFIG_CODE,
                                M.PRODUCE_TYPE,
                                SUBSTR(M.EIGTEEN_CODE, 1, 7) AS TYPE,
                                SUBSTR(M.EIGTEEN_CODE, 8, 3) AS BASE,
                                SUBSTR(M.EIGTEEN_CODE, -8) AS SEP,
                                (SELECT CM.CHOICE_CODE
                                   FROM T_VE_BU_CAR_MASTER_M CM
                                  WHERE CM.EIGTEEN_CODE = M.EIGTEEN_CODE
                                    AND CM.IS_ENABLE = '1') AS XZM,
                                M.EIGTEEN_CODE,
                                M.CAR_COLOR,
                                M.INCOLOR,
                                M.PRODUCT_LINE_DIFF,
                                M.PLAN_YEAR,
                                M.PLAN_MONTH,
                                M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE
                  FROM T_VE_BU_WEEKHOS_M M, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.IS_ENABLE = '1' ");

            // CAR_BRAND binds one brand code as a parameter. It filters on the master's code,
            // while the output column holds the Chinese brand name.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // Series, eighteen-code, colour, interior colour and factory filters are built by
                // StringHelper.GetQueryConditionUseOr from the trimmed input, the column name and
                // 600. Its returned text is appended unchanged, and no parameter name is passed
                // with it.
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }

            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }

            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }

            // The period filter applies only when both BEGIN_DATE and END_DATE are given. Each is
            // read as 'YYYY-MM'. The upper bound is the month after END_DATE, tested with a strict
            // <, so the end month is included. With begin month 3 and end month 5 of the same
            // year, months 3, 4 and 5 are kept.
            if (dicData.ContainsKey("BEGIN_DATE") 
                && dicData["BEGIN_DATE"].ToString().Trim() != "" 
                && dicData.ContainsKey("END_DATE") 
                && dicData["END_DATE"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                sqlBuilder.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");
            }

            // PLANDATE is text, so this sort is chronological only while years have four digits
            // and months are stored with two.
            sqlBuilder.Sql(" ORDER BY PLANDATE ASC ");

            return sqlBuilder.Query(dicData);
        }


        /// <summary>
        /// Returns one row per enabled WEEKHOS detail row, with no DISTINCT, using the same filters
        /// as GetSaleDateHosMainInfo so both tables describe the same masters. QTY is PLANY_QTY
        /// with null turned into 0, and JOB_WEEK is the week number that GetSaleDateHosInfo sums
        /// by. CAR_BRAND stays the brand code here.
        /// </summary>
        public DataTable GetSaleDateHosDetailInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlBuilder = new SqlQueryParser();

            sqlBuilder.Sql(
                @"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.PRODUCE_CONFIG_CODE,
                               M.PRODUCE_TYPE,
                               M.EIGTEEN_CODE,
                               M.CAR_COLOR,
                               M.INCOLOR,
                               M.PRODUCT_LINE_DIFF,
                               M.PLAN_YEAR,
                               M.PLAN_MONTH,
                               M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                               NVL(D.PLANY_QTY, 0) AS QTY,
                               D.PLAN_DAYS,
                               D.JOB_WEEK
                          FROM T_VE_BU_WEEKHOS_M M, T_VE_BU_WEEKHOS_D D
                         WHERE M.WEEKHOS_M_ID = D.WEEKHOS_M_ID
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1' ");

            // The filters repeat those of the main query in the same order. A change to one
            // method's filters should be mirrored in the other, or detail rows will not line up
            // with main rows.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlBuilder.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }

            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }

            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE")
                && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE")
                && dicData["END_DATE"].ToString().Trim() != "")
            {
                sqlBuilder.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                sqlBuilder.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");
            }

            // Rows come back in plan-day order. GetSaleDateHosInfo adds them up per week, so the
            // order does not affect its totals.
            sqlBuilder.Sql(" ORDER BY D.PLAN_DAYS ASC ");

            return sqlBuilder.Query(dicData);

        }

        /// <summary>
        /// 根据排产计划年月获取周排产情报
        /// </summary>
        /// <returns></returns>
        public DataTable GetSaleDateHosDetailByDate(
            string  FACTORY_CODE,
            string  BASE_SERIES_CODE,
            string  PRODUCE_CONFIG_CODE,
            string  PRODUCE_TYPE,
            string  EIGTEEN_CODE,
            string  CAR_COLOR,
            string  INCOLOR,
            string  PRODUCT_LINE_DIFF,
            string  PLANDATE)
        {
            // Returns one row per working day of the month PLANDATE for one exact configuration,
            // numbered N_NUM = 1, 2, … by date within the calendar year and month. A month with 22
            // working days yields 22 rows. Days with no plan keep null configuration columns and
            // QTY 0, because of the left join and SUM(NVL(...)).
            SqlQueryParser sqlBuilder = new SqlQueryParser();
            // The dictionary stays empty because every value is written into the SQL text by
            // string.Format, so Query has no parameters to bind.
            IDictionary<string, string> dicData = new Dictionary<string, string>();

            // Placeholders {0}–{7} select the configuration inside the joined subquery, and {8} is
            // compared with JOB_YEAR||'-'||JOB_MONTH, so PLANDATE must be in that stored form.
            // Each argument passes through EscapeSqlLiteral before it is placed between the
            // quotes. The month filter sits in the outer WHERE on calendar columns, so working
            // days without a plan still survive the left join.
            string aa = string.Format(
                        @"SELECT N_NUM,
                                            FACTORY_CODE,
                                            BASE_SERIES_CODE,
                                            PRODUCE_CONFIG_CODE,
                                            PRODUCE_TYPE,
                                            EIGTEEN_CODE,
                                            CAR_COLOR,
                                            INCOLOR,
                                            PRODUCT_LINE_DIFF,
                                            PLAN_YEAR,
                                            PLAN_MONTH,
                                            PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                            SUM(NVL(PLANY_QTY, 0)) QTY,
                                            PLAN_DAYS,
                                            JOB_WEEK,
                                            JOB_YEAR,
                                            JOB_MONTH
                                            FROM (SELECT ROW_NUMBER() OVER(PARTITION BY M.JOB_YEAR, M.JOB_MONTH ORDER BY D.JOB_DATE) AS N_NUM,
                                                    D.JOB_DATE,
                                                    M.JOB_YEAR,
                                                    M.JOB_MONTH,
                                                    D.PASS_COUNT_WEEK
                                                FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                                WHERE M.EMP_M_ID = D.EMP_M_ID
                                                AND M.IS_ENABLE = '1'
                                                AND D.IS_ENABLE = '1'
                                                ORDER BY D.JOB_DATE ASC) A
                                            LEFT JOIN (SELECT M.FACTORY_CODE,
                                                        M.BASE_SERIES_CODE,
                                                        M.PRODUCE_CONFIG_CODE,
                                                        M.PRODUCE_TYPE,
                                                        M.EIGTEEN_CODE,
                                                        M.CAR_COLOR,
                                                        M.INCOLOR,
                                                        M.PRODUCT_LINE_DIFF,
                                                        M.PLAN_YEAR,
                                                        M.PLAN_MONTH,
                                                        M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                                        D.PLANY_QTY,
                                                        D.PLAN_DAYS,
                                                        D.JOB_WEEK
                                                    FROM T_VE_BU_WEEKHOS_M M, T_VE_BU_WEEKHOS_D D
                                                    WHERE M.WEEKHOS_M_ID = D.WEEKHOS_M_ID
                                                    AND M.IS_ENABLE = '1'
                                                    AND D.IS_ENABLE = '1'
                                                    AND M.FACTORY_CODE = '{0}'
                                                    AND M.BASE_SERIES_CODE = '{1}'
                                                    AND M.PRODUCE_CONFIG_CODE = '{2}'
                                                    AND M.PRODUCE_TYPE = '{3}'
                                                    AND M.EIGTEEN_CODE = '{4}'
                                                    AND M.CAR_COLOR = '{5}'
                                                    AND M.INCOLOR = '{6}'
                                                    AND M.PRODUCT_LINE_DIFF = '{7}'
                                                    ORDER BY D.PLAN_DAYS ASC) D ON JOB_DATE = D.PLAN_DAYS
                                            WHERE JOB_YEAR || '-' || JOB_MONTH = '{8}'
                                            GROUP BY N_NUM,
                                                FACTORY_CODE,
                                                BASE_SERIES_CODE,
                                                PRODUCE_CONFIG_CODE,
                                                PRODUCE_TYPE,
                                                EIGTEEN_CODE,
                                                CAR_COLOR,
                                                INCOLOR,
                                                PRODUCT_LINE_DIFF,
                                                PLAN_YEAR,
                                                PLAN_MONTH,
                                                PLAN_DAYS,
                                                JOB_WEEK,
                                                JOB_YEAR,
                                                JOB_MONTH
                                            ORDER BY JOB_YEAR, JOB_MONTH, N_NUM ",
                                                EscapeSqlLiteral(FACTORY_CODE),
                                                EscapeSqlLiteral(BASE_SERIES_CODE),
                                                EscapeSqlLiteral(PRODUCE_CONFIG_CODE),
                                                EscapeSqlLiteral(PRODUCE_TYPE),
                                                EscapeSqlLiteral(EIGTEEN_CODE),
                                                EscapeSqlLiteral(CAR_COLOR),
                                                EscapeSqlLiteral(INCOLOR),
                                                EscapeSqlLiteral(PRODUCT_LINE_DIFF),
                                                EscapeSqlLiteral(PLANDATE));

            // The whole statement is added as a single fragment, with no optional conditions.
            sqlBuilder.Sql(aa);

            return sqlBuilder.Query(dicData);
        }

        /// <summary>
        /// Pivots schedule data into one row per configuration per month, with weekly totals in
        /// W1–W5. The month list, the main rows, the week rows and the detail rows are matched in
        /// memory, month by month.
        /// </summary>
        public DataTable GetSaleDateHosInfo(IDictionary<string, string> dicData)
        {
            // All three lookups receive the same dictionary, so they share the same filters.
            // GetJobWeekInfo's table is read here through its JOBDATE, PASS_COUNT_WEEK, JOB_YEAR
            // and JOB_MONTH columns.
            DataTable dtMain = GetSaleDateHosMainInfo(dicData);//主表信息

            DataTable dtDetail = GetSaleDateHosDetailInfo(dicData);//子表信息

            DataTable JOB_WEEK_Info = GetJobWeekInfo(dicData);//月周信息

            DataTable dtResult = new DataTable();

            // The columns are added by name only, which makes them string columns. W1–W5 hold one
            // weekly sum each, so at most five weeks per month fit.
            dtResult.Columns.Add("CAR_BRAND");
            dtResult.Columns.Add("FACTORY_CODE");
            dtResult.Columns.Add("BASE_SERIES_CODE");
            dtResult.Columns.Add("PRODUCE_CONFIG_CODE");
            dtResult.Columns.Add("PRODUCE_TYPE");
            dtResult.Columns.Add("XZM");
            dtResult.Columns.Add("TYPE");
            dtResult.Columns.Add("BASE");
            dtResult.Columns.Add("SEP");
            dtResult.Columns.Add("CAR_COLOR");
            dtResult.Columns.Add("INCOLOR");
            dtResult.Columns.Add("PRODUCT_LINE_DIFF");
            dtResult.Columns.Add("PLAN_YEAR");
            dtResult.Columns.Add("PLAN_MONTH");
            dtResult.Columns.Add("W1");
            dtResult.Columns.Add("W2");
            dtResult.Columns.Add("W3");
            dtResult.Columns.Add("W4");
            dtResult.Columns.Add("W5");

            // Unlike the query methods, this method needs BEGIN_DATE and END_DATE: the dictionary
            // indexer throws if either key is missing. "/01" is appended so the year-month text
            // parses to the first day of that month.
            DateTime BEGIN_DATE = Convert.ToDateTime(dicData["BEGIN_DATE"].ToString().Trim() + "/01");//开始年月
            DateTime END_DATE =   Convert.ToDateTime(dicData["END_DATE"].ToString().Trim() + "/01");//结束年月

            // Builds the inclusive list of "yyyy-MM" month strings from begin to end. Begin month
            // 11 and end month 1 of the next year give three entries, with the year rolling over
            // in AddMonths. If END_DATE is not after BEGIN_DATE, only the begin month is listed.
            ArrayList PlanDateArray = new ArrayList();
            PlanDateArray.Add(BEGIN_DATE.ToString("yyyy-MM"));

            while (BEGIN_DATE < END_DATE)
            {
                BEGIN_DATE = BEGIN_DATE.AddMonths(1);

                PlanDateArray.Add(BEGIN_DATE.ToString("yyyy-MM"));
            }


            for (int o = 0; o < PlanDateArray.Count; o++)
            {
                // Main rows match on PLANDATE, which SQL built as PLAN_YEAR||'-'||PLAN_MONTH. A
                // month stored without its leading zero would not equal the zero-padded "yyyy-MM"
                // string. Week rows for the month come from the JOBDATE column of the job-week
                // table.
                DataRow[] mainRows = dtMain.Select("PLANDATE= '" + PlanDateArray[o].ToString() + "'");
                DataRow[] jobWeekRows = JOB_WEEK_Info.Select("JOBDATE='" + PlanDateArray[o].ToString() + "'");

                for (int m = 0; m < mainRows.Length; m++)
                {
                    // Every main row yields one result row, even when its month has no week rows.
                    // In that case W1–W5 stay empty.
                    DataRow dr = dtResult.NewRow();
                    dr["CAR_BRAND"] =            mainRows[m]["CAR_BRAND"];
                    dr["FACTORY_CODE"] =         mainRows[m]["FACTORY_CODE"];
                    dr["BASE_SERIES_CODE"] =     mainRows[m]["BASE_SERIES_CODE"];
                    dr["PRODUCE_CONFIG_CODE"] =  mainRows[m]["PRODUCE_CONFIG_CODE"];
                    dr["PRODUCE_TYPE"] =         mainRows[m]["PRODUCE_TYPE"];
                    dr["XZM"] =                  mainRows[m]["XZM"];
                    dr["TYPE"] =                 mainRows[m]["TYPE"];
                    dr["BASE"] =                 mainRows[m]["BASE"];
                    dr["SEP"] =                  mainRows[m]["SEP"];
                    dr["CAR_COLOR"] =            mainRows[m]["CAR_COLOR"];
                    dr["INCOLOR"] =              mainRows[m]["INCOLOR"];
                    dr["PRODUCT_LINE_DIFF"] =    mainRows[m]["PRODUCT_LINE_DIFF"];
                    dr["PLAN_YEAR"] =            mainRows[m]["PLAN_YEAR"];
                    dr["PLAN_MONTH"] =           mainRows[m]["PLAN_MONTH"];

                    // The n-th week row of the month fills column W(n+1), so the order of
                    // jobWeekRows decides which week lands in which column. A sixth week row would
                    // address a W6 column that does not exist.
                    for (int n = 0; n < jobWeekRows.Length; n++)
                    {
                            // Detail rows are matched on JOB_WEEK equal to the week's
                            // PASS_COUNT_WEEK, compared unquoted and so as a number, on the week
                            // row's year and month, and on every configuration column of the main
                            // row. That includes EIGTEEN_CODE, which is not copied into the
                            // result.
                            DataRow[] detailRows = dtDetail.Select(
                            "JOB_WEEK =" + jobWeekRows[n]["PASS_COUNT_WEEK"].ToString() +
                            " AND PLAN_YEAR='" + jobWeekRows[n]["JOB_YEAR"].ToString() +
                            "' AND PLAN_MONTH='" + jobWeekRows[n]["JOB_MONTH"] +
                            "' AND FACTORY_CODE='" + mainRows[m]["FACTORY_CODE"] +
                            "' AND BASE_SERIES_CODE='" + mainRows[m]["BASE_SERIES_CODE"] +
                            "' AND PRODUCE_CONFIG_CODE='" + mainRows[m]["PRODUCE_CONFIG_CODE"] +
                            "' AND PRODUCE_TYPE='" + mainRows[m]["PRODUCE_TYPE"] +
                            "' AND EIGTEEN_CODE='" + mainRows[m]["EIGTEEN_CODE"] +
                            "' AND CAR_COLOR='" + mainRows[m]["CAR_COLOR"] +
                            "' AND INCOLOR='" + mainRows[m]["INCOLOR"] +
                            "' AND PRODUCT_LINE_DIFF='" + mainRows[m]["PRODUCT_LINE_DIFF"] + "'");

                        // Adds up the matching QTY values. Detail rows of 10, 0 and 5 in the
                        // second week give W2 = 15, and no matches give 0. QTY is never null
                        // because the detail query applies NVL.
                        int result = 0;

                        foreach (DataRow drResult in detailRows)
                        {
                            result = result + Convert.ToInt32(drResult["QTY"]);
                        }

                        dr["W" + (n + 1).ToString()] = result;
                    }

                    // A four-week month gets an explicit 0 in W5 rather than an empty cell. With
                    // fewer than four week rows, the unfilled W columns stay empty.
                    if (jobWeekRows.Length == 4)
                    {
                        dr["W5"] = 0;
                    }

                    // Rows are added month by month in the order of PlanDateArray, so the result
                    // is grouped by ascending month.
                    dtResult.Rows.Add(dr);
                }
            }

            return dtResult;
        }

        #endregion
    }
}
