/*
 * Manages the setup, template, import and final audit of monthly demand plans, which are split
 * between the time-setting table T_VE_DB_MONTH_PLAN and the plan table T_VE_BU_MONTH_PLAN.
 * SavePlanMonthSet fills both tables with one row per authorized configuration and color
 * combination, starting plan rows at quantity 0 and status '0'. ClearPlanMonthSet and
 * DelCarConfigID delete matching rows from both tables. QueryPlanMonthTemplet produces the sheet
 * that ImportPurPlanMonth reads back by column index, writing quantities into existing
 * current-month rows and moving them to status '1'. Rows at status '2' with IS_PASS '0' are listed
 * and totalled per dealer by the QueryDlrPlanMonth methods, then closed by AuditDlrPlanMonth ('3')
 * or RejectDlrPlanMonth ('4').
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurMonthPlan
    {
        /// <summary>
        /// 专营店月需求计划时间制定
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPlanMonthTimeSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Groups enabled time settings by brand, series, base series, type, configuration and
            // plan month. WMSYS.WM_CONCAT with DISTINCT folds each group's body colors, and
            // separately its interior colors, into one comma-joined string of name/code pairs.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();
            SqlQueryParser sqlParam = new SqlQueryParser();
            sqlParam.Sql(
                        @" SELECT  /*+  index(A  IDX1_T_VE_BU_MONTH_PLAN) */B.CAR_BRAND_CN, /* 品牌*/
                                B.CAR_BRAND_CODE, /* 品牌编码*/
                                
                                B.CAR_SERIES_CNCODE, /* 车系*/
                                B.BASE_SERIES_CNCODE, /* 基准车系*/
                                B.SMALL_CAR_TYPE_CODE, /*车型*/
                                B.CAR_CONFIG_CODE, /* 18位码*/
                                A.PLAN_MONTH,
                                WMSYS.WM_CONCAT( distinct B.CAR_COLOR_NAME || '/' || B.CAR_COLOR_CODE)AS CAR_COLOR_NAME, /*车身颜色*/ 
                                WMSYS.WM_CONCAT( distinct B.CAR_INCOLOR_NAME || '/' || B.CAR_INCOLOR_CODE) AS CAR_INCOLOR_NAME /*内饰颜色*/ 
                            FROM T_VE_DB_MONTH_PLAN            A, 
                                V_VE_BASE_CARTYPECONFIGCOLOR  B
                            WHERE A.IS_ENABLE = '1' 
                            AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                            AND A.CAR_COLOR_ID = B.CAR_COLOR_ID 
                            AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID  ");
            // CAR_BRAND_CODE_LIST is inlined through QuoteInList, so A,B becomes 'A','B' and
            // numeric items stay bare. An absent, null or empty list adds no brand filter.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sqlParam.Sql(" AND A.CAR_BRAND_CODE IN ( " + QuoteInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            // DLR_IDS goes through StringHelper.GetQueryConditionUseOr on A.DLR_ID, not through
            // QuoteInList.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "A.DLR_ID", 600));
            }
            sqlParam.Sql(@" GROUP BY B.CAR_BRAND_CN, 
                                  B.CAR_BRAND_CODE,                            
                                  B.CAR_SERIES_CNCODE, 
                                  B.BASE_SERIES_CNCODE, 
                                  B.SMALL_CAR_TYPE_CODE, 
                                  B.CAR_CONFIG_CODE,
                                  A.PLAN_MONTH ");
            // The table is stored under the literal key DT_RESULT.
            dicInfo["DT_RESULT"] = sqlParam.Query(dicParam);
            return dicInfo;
        }
        /// <summary>
        /// 车型 月份
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrCarTypeSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Returns the distinct configurations (ID and code) that have at least one enabled
            // time setting, using the same brand and dealer filters as QueryPlanMonthTimeSet.
            // Several colors and months per configuration collapse to one row.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();
            SqlQueryParser sqlParam = new SqlQueryParser();
            sqlParam.Sql(
                        @" SELECT  distinct
                        B.CAR_CONFIG_ID,                     
                          B.CAR_CONFIG_CODE /* 18位码*/                
                          FROM T_VE_DB_MONTH_PLAN            A, 
                            V_VE_BASE_CARTYPECONFIGCOLOR  B
                            WHERE A.IS_ENABLE = '1' 
                            AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                            AND A.CAR_COLOR_ID = B.CAR_COLOR_ID 
                            AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID  ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sqlParam.Sql(" AND A.CAR_BRAND_CODE IN ( " + QuoteInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "A.DLR_ID", 600));
            }
            sqlParam.Sql(@" GROUP BY
                                  B.CAR_CONFIG_ID,
                                  B.CAR_CONFIG_CODE
                                 ");
            // Stored under DT_RESULT, the same key QueryPlanMonthTimeSet uses.
            dicInfo["DT_RESULT"] = sqlParam.Query(dicParam);      
            return dicInfo;
        }
        /// <summary>
        /// 车型颜色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrCarTypeColorSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Same filters as the configuration lookup, but returns the distinct body colors in
            // use.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();
            SqlQueryParser sqlParam = new SqlQueryParser();
            sqlParam.Sql(
                        @" SELECT  distinct
                        b.CAR_COLOR_ID,b.CAR_COLOR_NAME              
                          FROM T_VE_DB_MONTH_PLAN            A, 
                            V_VE_BASE_CARTYPECONFIGCOLOR  B
                            WHERE A.IS_ENABLE = '1' 
                            AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                            AND A.CAR_COLOR_ID = B.CAR_COLOR_ID 
                            AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID  ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sqlParam.Sql(" AND A.CAR_BRAND_CODE IN ( " + QuoteInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "A.DLR_ID", 600));
            }
            sqlParam.Sql(@" GROUP BY
                                 b.CAR_COLOR_ID,b.CAR_COLOR_NAME         
                                 ");
            // Body colors go under DT_RESULTC, a key distinct from the other lookups.
            dicInfo["DT_RESULTC"] = sqlParam.Query(dicParam);
            
            return dicInfo;
        }

        /// <summary>
        /// 车型 颜色 内饰
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrCarTypeInColorSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Same filters again, returning the distinct interior colors in use.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();
            SqlQueryParser sqlParam = new SqlQueryParser();
            sqlParam.Sql(
                        @" SELECT  distinct
                        b.CAR_INCOLOR_ID,b.CAR_INCOLOR_NAME            
                          FROM T_VE_DB_MONTH_PLAN            A, 
                            V_VE_BASE_CARTYPECONFIGCOLOR  B
                            WHERE A.IS_ENABLE = '1' 
                            AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                            AND A.CAR_COLOR_ID = B.CAR_COLOR_ID 
                            AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID  ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sqlParam.Sql(" AND A.CAR_BRAND_CODE IN ( " + QuoteInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "A.DLR_ID", 600));
            }
            sqlParam.Sql(@" GROUP BY
                                b.CAR_INCOLOR_ID,b.CAR_INCOLOR_NAME            
                                 ");
            // Interior colors go under DT_RESULTIC.
            dicInfo["DT_RESULTIC"] = sqlParam.Query(dicParam);
            return dicInfo;
        }

        /// <summary>
        /// 专营店月需求计划清空
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> ClearPlanMonthSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Deletes settings first and plan rows second, with identical filters, inside the
            // caller's transaction. The same builder is reused for both statements.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();
            SqlQueryParser sqlParam = new SqlQueryParser();
            sqlParam.Sql(
                        @"DELETE  T_VE_DB_MONTH_PLAN WHERE 1 = 1 ");
            // A present, non-null CAR_BRAND_CODE is inlined as a quoted literal with each single
            // quote doubled, so O'K becomes 'O''K'.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null)
            {
                sqlParam.Sql("  AND CAR_BRAND_CODE ='" + dicParam["CAR_BRAND_CODE"].ToString().Replace("'", "''") + "'");
            }            
            // Each PLAN_MONTH is parsed as yyyymm and compared by its two-digit month part, so a
            // list item selects that calendar month in every year. The list is required: without
            // it the method throws before either delete runs.
            if (dicParam.ContainsKey("PLAN_MONTH_LIST") && dicParam["PLAN_MONTH_LIST"] != null && dicParam["PLAN_MONTH_LIST"].ToString() != "")
            {
                sqlParam.Sql(" AND to_char(to_date(PLAN_MONTH,'yyyymm'),'mm') IN (" + QuoteInList(dicParam["PLAN_MONTH_LIST"]) + ")");
            }
            else 
            {
                throw new DataAccessException("清空月需求计划月份不能为空!");
            }
            // Without DLR_IDS no dealer condition is added, so the delete covers every dealer for
            // the brand and months.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlParam.Sql(" AND DLR_ID IN (" + QuoteInList(dicParam["DLR_IDS"]) + ")");
            }
            // Runs the settings delete. Matching nothing is not an error.
            sqlParam.Update(dicParam, tran);
            // Clear empties the builder so the plan delete starts from a blank statement.
            sqlParam.Clear();
            // Plan rows are removed under the same three conditions, which keeps them in step with
            // the settings just deleted.
            sqlParam.Sql(
                      @"DELETE  T_VE_BU_MONTH_PLAN WHERE 1 = 1 ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null)
            {
                sqlParam.Sql("  AND CAR_BRAND_CODE ='" + dicParam["CAR_BRAND_CODE"].ToString().Replace("'", "''") + "'");
            }
            // Same required month check as above, repeated for this statement.
            if (dicParam.ContainsKey("PLAN_MONTH_LIST") && dicParam["PLAN_MONTH_LIST"] != null && dicParam["PLAN_MONTH_LIST"].ToString() != "")
            {
                sqlParam.Sql(" AND to_char(to_date(PLAN_MONTH,'yyyymm'),'mm') IN (" + QuoteInList(dicParam["PLAN_MONTH_LIST"]) + ")");
            }
            else
            {
                throw new DataAccessException("清空月需求计划月份不能为空!");
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlParam.Sql(" AND DLR_ID IN (" + QuoteInList(dicParam["DLR_IDS"]) + ")");
            }
            // Returns an empty dictionary, with no count of deleted rows.
            sqlParam.Update(dicParam, tran);
          
            return dicInfo;
        }
        /// <summary>
        /// 专营店月需求计划保存品牌 车型 年月  开始时间 结束时间 默认数量
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SavePlanMonthSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // CAR_CONFIG_ID_LIST, CAR_COLOR_ID_LIST and CAR_INCOLOR_ID_LIST are read with the
            // indexer, so a missing key throws KeyNotFoundException. PLAN_MONTH, CAR_BRAND_CODE,
            // BEGIN_DATE, END_DATE, DLR_IDS and USER_ID are bound as parameters.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();
            int num;
            // Insert-select into the settings table: one row per enabled product view entry, with
            // an enabled series color, that the dealer has an enabled configuration link for.
            // DLR_IDS is compared with = here, so it must hold one ID. CAR_COLOR_ID_LIST S1,S2
            // becomes 'S1','S2' against CAR_SERIES_COLOR_ID. CAR_INCOLOR_ID_LIST holds (series,
            // interior) pairs passed through QuoteInList. Each inserted row gets its own SYS_GUID.
            num = SqlQueryParser.Update(
                    @" INSERT INTO T_VE_DB_MONTH_PLAN  A
           (
           A.MONTH_PLAN_ID,
           A.PLAN_MONTH,
           A.ORG_CAR_CONFIG_ID,
           A.CAR_COLOR_ID,
           A.CAR_BRAND_CODE,
           A.CAR_CONFIG_ID,
           A.CAR_INCOLOR_ID,
           A.BEGIN_DATE,
           A.END_DATE,
           A.DLR_ID,
           A.CREATOR,
           A.MODIFIER
                     )
         (
          SELECT SYS_GUID(),@PLAN_MONTH,B.ORG_CAR_CONFIG_ID, A.CAR_COLOR_ID,A.CAR_BRAND_CODE,A.CAR_CONFIG_ID,A.CAR_INCOLOR_ID,
         to_date(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),to_date(@END_DATE,'YYYY-MM-DD HH24:MI:SS'),@DLR_IDS,@USER_ID,@USER_ID 
          FROM V_VE_BASE_CARTYPECONFIGCOLOR A,
               T_VE_DB_VE_ORG_CAR_CONFIG    B,
               T_MDM_CAR_SERIES_COLOR C
         WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
           AND A.IS_ENABLE = '1'
           AND  C.CAR_SERIES_ID=A.CAR_SERIES_ID
           AND  A.CAR_COLOR_ID=C.CAR_COLOR_ID
           AND A.INCOLOR_IS_ENABLE='1'
           AND C.IS_ENABLE='1'
           AND A.COLOR_IS_ENABLE='1'
           AND B.IS_ENABLE = '1' " + StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "A.CAR_CONFIG_ID", 600) + @" AND  C.CAR_SERIES_COLOR_ID IN ('" + dicParam["CAR_COLOR_ID_LIST"].ToString().Replace("'", "''").Replace(",", "','") + @"')   AND (A.CAR_SERIES_ID,A.CAR_INCOLOR_ID) IN ( " + QuoteInList(dicParam["CAR_INCOLOR_ID_LIST"]) + @" )
                        AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                        AND B.DLR_ID = @DLR_IDS )
          "
                    , dicParam, tran, "PLAN_MONTH", "CAR_BRAND_CODE", "BEGIN_DATE", "END_DATE", "DLR_IDS", "USER_ID");

            // Zero inserted rows means the dealer has no matching authorized configuration. The
            // error is raised before any plan row is written.
            if (num <= 0)
            {
                throw new DataAccessException("没有授权车型不可以制定月需求计划，保存失败！");
            }

            // These three values are written into the caller's dictionary and remain there after
            // the call. Plan rows start at quantity 0 and status '0', and MAKING_YEARS comes from
            // DateTime.Now, the application clock, not SYSDATE.
            dicParam["PLAN_QTY"] = "0";
            dicParam["PLAN_STATUS"] = "0";
            dicParam["MAKING_YEARS"] = DateHelper.ToYYYYMM(DateTime.Now);
            // Repeats the same selection into the plan table. Each settings row thus gets a plan
            // row with the same configuration, colors, month and dealer, but a separately
            // generated SYS_GUID ID.
            num = SqlQueryParser.Update(
                    @" INSERT INTO T_VE_BU_MONTH_PLAN  A
           (
           A.MONTH_PLAN_ID,
           A.PLAN_MONTH,
           A.ORG_CAR_CONFIG_ID,
           A.CAR_COLOR_ID,
           A.CAR_BRAND_CODE,
           A.CAR_CONFIG_ID,
           A.CAR_INCOLOR_ID,
           A.BEGIN_DATE,
           A.END_DATE,
           A.DLR_ID,
           A.CREATOR,
           A.MODIFIER,
           A.PLAN_QTY,/*计划数量*/
           A.MAKING_YEARS,/*制作年份*/
           A.PLAN_STATUS/*制作状态*/
                     )
         (
          SELECT SYS_GUID(),@PLAN_MONTH,B.ORG_CAR_CONFIG_ID, A.CAR_COLOR_ID,A.CAR_BRAND_CODE,A.CAR_CONFIG_ID,A.CAR_INCOLOR_ID,
          to_date(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),to_date(@END_DATE,'YYYY-MM-DD  HH24:MI:SS'),@DLR_IDS,@USER_ID,@USER_ID, @PLAN_QTY,
           @MAKING_YEARS,
           @PLAN_STATUS  
          FROM V_VE_BASE_CARTYPECONFIGCOLOR A,
               T_VE_DB_VE_ORG_CAR_CONFIG    B,
               T_MDM_CAR_SERIES_COLOR C
         WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
           AND A.IS_ENABLE = '1'
           AND  C.CAR_SERIES_ID=A.CAR_SERIES_ID
          AND  A.CAR_COLOR_ID=C.CAR_COLOR_ID
           AND C.IS_ENABLE='1'
           AND A.INCOLOR_IS_ENABLE='1'
           AND A.COLOR_IS_ENABLE='1'
           AND B.IS_ENABLE = '1' " + StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "A.CAR_CONFIG_ID", 600) + @" AND  C.CAR_SERIES_COLOR_ID  IN ('" + dicParam["CAR_COLOR_ID_LIST"].ToString().Replace("'", "''").Replace(",", "','") + @"')    AND (A.CAR_SERIES_ID,A.CAR_INCOLOR_ID) IN (" + QuoteInList(dicParam["CAR_INCOLOR_ID_LIST"]) + @" )
                        AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                        AND B.DLR_ID = @DLR_IDS )  "
                    , dicParam, tran, "PLAN_MONTH", "CAR_BRAND_CODE", "BEGIN_DATE", "END_DATE", "DLR_IDS", "USER_ID", "PLAN_QTY", "MAKING_YEARS", "PLAN_STATUS");

            return dicInfo;
        }
        /// <summary>
        /// 查询配置ID
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private string GetCarConfigID(IDictionary<string, object> dicParam) 
        {
            // Looks up ORG_CAR_CONFIG_ID in V_VE_PRODUCE for the configuration, colors, brand and
            // dealer bound from dicParam.
            SqlQueryParser sqlParam=new SqlQueryParser();
            sqlParam.Sql(
                  @"SELECT  A.ORG_CAR_CONFIG_ID
                        FROM V_VE_PRODUCE A WHERE 1=1  ");
            sqlParam.Sql("CAR_CONFIG_ID","  AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID ",DbDataType.NVarChar);
            sqlParam.Sql("CAR_COLOR_ID", "  AND A.CAR_COLOR_ID = @CAR_COLOR_ID ", DbDataType.NVarChar);
            sqlParam.Sql("CAR_INCOLOR_ID", "  AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID ", DbDataType.NVarChar);
            sqlParam.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.NVarChar);
            sqlParam.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID ", DbDataType.NVarChar);
            DataTable dt=sqlParam.Query(dicParam);
            // Exactly one match returns its value as a string. More than one throws a duplicate
            // error, and none throws a not-on-sale error.
            if (dt.Rows.Count == 1) 
            {
                return dt.Rows[0][0].ToString();
            }
            else if (dt.Rows.Count > 1)
            {
                throw new DataAccessException("此车型的ORG_CAR_CONFIG_ID重复!");
            }
            else if (dt.Rows.Count == 0) 
            {
                throw new DataAccessException("此车型未在销售中!");
            }
            return null;
        }

        /// <summary>
        /// 取消网点一个车型 一个月
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void DelCarConfigID(DbTransaction tran,IDictionary<string, object> dicParam) 
        {
            // Deletes the settings and then the plan rows of one brand, dealer and exact
            // PLAN_MONTH value. Unlike ClearPlanMonthSet, the full stored month is matched, not
            // its month-of-year part, and no error is raised when nothing matches.
            int num=SqlQueryParser.Update(
               @" DELETE T_VE_DB_MONTH_PLAN
             WHERE CAR_BRAND_CODE = @CAR_BRAND_CODE
               AND DLR_ID = @DLR_IDS
               AND PLAN_MONTH=@PLAN_MONTH",dicParam,tran,"CAR_BRAND_CODE","DLR_IDS","PLAN_MONTH");
            num = SqlQueryParser.Update(
             @" DELETE  T_VE_BU_MONTH_PLAN WHERE CAR_BRAND_CODE = @CAR_BRAND_CODE  AND DLR_ID = @DLR_IDS
         AND PLAN_MONTH=@PLAN_MONTH  ",dicParam, tran, "CAR_BRAND_CODE", "DLR_IDS", "PLAN_MONTH");
        }
        /// <summary>
        /// 专营店月需求计划 查询时间段
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPlanMonthMakeTime(IDictionary<string, string> dicParam)
        {
            // Returns one row per BEGIN_DATE/END_DATE pair among enabled plan rows made in the
            // current database month. PLANMONTH holds the distinct plan months joined by commas
            // through WM_CONCAT.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
               @" SELECT 
                            A.BEGIN_DATE,
                            A.END_DATE,
                            MAKING_YEARS MAKEMONTH,
                            WM_CONCAT(DISTINCT A.PLAN_MONTH) AS PLANMONTH
                            FROM T_VE_BU_MONTH_PLAN A
                            WHERE IS_ENABLE = '1'
                            AND A.MAKING_YEARS = TO_CHAR(SYSDATE, 'YYYYMM')");
            // DLR_ID and CAR_BRAND_CODE are bound from dicParam. ImportPurPlanMonth passes its
            // working dictionary, which carries both.
            sqlparam.Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            sqlparam.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            sqlparam.Sql(@"GROUP BY BEGIN_DATE,END_DATE,MAKING_YEARS
                        ");
            // Latest END_DATE first, so row 0 is the most recent window. ImportPurPlanMonth reads
            // that row's column 3.
            sqlparam.Sql(@"
 ORDER   BY  END_DATE  DESC");
            return sqlparam.Query(dicParam);
        }
        /// <summary>
        /// 下查品牌需求计划审核
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPlanMonthDlrAudit(IDictionary<string, string> dicParam)
        {
            // Lists current-month plan rows still at PLAN_STATUS '1' for the dealer audit screen,
            // with product names. Each row includes MONTH_PLAN_ID and UPDATE_CONTROL_ID, the two
            // values AuditMonthPlanOrder needs in every row of dt_PlanMonthAudit.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
               @"  SELECT
                            C.CAR_BRAND_CN ,/*品牌*/
                            C.CAR_SERIES_CNCODE, /*车系*/
                            C.BASE_SERIES_CNCODE, /*基准车系*/
                            C.SMALL_CAR_TYPE_CODE, /*车型*/
                            C.SMALL_CAR_TYPE_CN ,  /*车型名称*/
                            B.ORG_CAR_CONFIG_ID ,  /*车型配置网点ID*/
                            C.CAR_CONFIG_CODE,/*18位码*/
                            C.CAR_COLOR_NAME ,  /*车身颜色*/
                            C.CAR_INCOLOR_NAME , /*内饰色*/
                            A.PLAN_QTY, /*计划数量*/
                            F_CYVATRA_GET_EMPNAME_BY_EMPID(A.MAKE_EMP_ID) CREATOR,/* 制单人*/
                            TO_CHAR(A.MAKE_DATE,'YYYY-MM-DD') CREATEDDATE,  /*制单时间*/
                            F_CYVATRA_GET_EMPNAME_BY_EMPID(A.AUDIT_EMP_ID) AUDITOR, /*审核人*/
                            TO_CHAR(A.AUDIT_TIME,'YYYY-MM-DD') AUDITDATE, /*审核时间*/
                            F_DB_GETLOOKVALUE('VE0042', A.PLAN_STATUS, '') PLAN_STATUS_NAME, /*计划状态名*/
                            A.MAKE_DATE MAKEMONTH,  /*制作时间*/
                            A.PLAN_MONTH PLANMONTH, /*计划月份*/
                            A.MONTH_PLAN_ID MONTHPLANID,    /*月需求计划ID*/
                            TO_CHAR(A.LAST_UPDATED_DATE) LAST_UPDATED_DATE, /* 更新时间*/
                            A.MONTH_PLAN_ID,
                            A.UPDATE_CONTROL_ID,
                            A.MAKE_DATE,
                            A.CAR_BRAND_CODE,
                            C.CAR_CONFIG_CODE /*18位码*/
                            FROM T_VE_BU_MONTH_PLAN            A,
                                 T_VE_DB_VE_ORG_CAR_CONFIG     B, 
                                 V_VE_BASE_CARTYPECONFIGCOLOR  C 
                           WHERE A.ORG_CAR_CONFIG_ID = B.ORG_CAR_CONFIG_ID
                             AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                             AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                             AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                             AND A.IS_ENABLE='1'
                             AND A.PLAN_STATUS = '1'
                             AND A.MAKING_YEARS=TO_CHAR(SYSDATE,'YYYYMM')
                        ");
            // Optional filters on brand, dealer and plan month, bound by name from dicParam.
            sqlparam.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            sqlparam.Sql("DLR_ID", "    AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            sqlparam.Sql("PLAN_MONTH", "AND A.PLAN_MONTH=@PLAN_MONTH", DbDataType.NVarChar);
            return sqlparam.Query(dicParam);
        }
        /// <summary>
        /// 月需求计划详情统计车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPlanMonthDlrAuditCarseries(IDictionary<string, string> dicParam) {
            // Totals PLAN_QTY over the same status-'1', current-month rows per brand, series and
            // plan month. NVL counts a null quantity as zero.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
                 @"  SELECT
                            C.CAR_BRAND_CN ,/*品牌*/
                            C.CAR_SERIES_CNCODE, /*车系*/
                            A.PLAN_MONTH PLANMONTH, /*计划月份*/
                           SUM( NVL(A.PLAN_QTY,'0') ) AS PLAN_QTY
                            FROM T_VE_BU_MONTH_PLAN            A,
                                 T_VE_DB_VE_ORG_CAR_CONFIG     B, 
                                 V_VE_BASE_CARTYPECONFIGCOLOR  C 
                           WHERE A.ORG_CAR_CONFIG_ID = B.ORG_CAR_CONFIG_ID
                             AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                             AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                             AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                             AND A.IS_ENABLE='1'
                             AND A.PLAN_STATUS = '1'
                             AND A.MAKING_YEARS=TO_CHAR(SYSDATE,'YYYYMM')

                        ");
            sqlparam.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            sqlparam.Sql("DLR_ID", "    AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            sqlparam.Sql("PLAN_MONTH", "AND A.PLAN_MONTH=@PLAN_MONTH", DbDataType.NVarChar);
            // The GROUP BY is appended after the optional filters because SQL requires it after
            // the WHERE conditions. It lists every non-aggregated column of the SELECT.
            sqlparam.Sql(@"                             GROUP BY   C.CAR_BRAND_CN ,/*品牌*/
                A.PLAN_MONTH,
                            C.CAR_SERIES_CNCODE/*车系*/");
            return sqlparam.Query(dicParam);
        }
        /// <summary>
        /// 月需求计划详情统计车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPlanMonthDlrAuditBaseCarseries(IDictionary<string, string> dicParam)
        {
            // Same totals one level finer, adding base series to the grouping.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
                 @"  SELECT
                            C.CAR_BRAND_CN ,/*品牌*/
                            C.CAR_SERIES_CNCODE, /*车系*/
                             C.BASE_SERIES_CNCODE, /*基准车系*/
                           A.PLAN_MONTH PLANMONTH, /*计划月份*/
                           SUM( NVL(A.PLAN_QTY,'0') ) AS PLAN_QTY
                            FROM T_VE_BU_MONTH_PLAN            A,
                                 T_VE_DB_VE_ORG_CAR_CONFIG     B, 
                                 V_VE_BASE_CARTYPECONFIGCOLOR  C 
                           WHERE A.ORG_CAR_CONFIG_ID = B.ORG_CAR_CONFIG_ID
                             AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                             AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                             AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                             AND A.IS_ENABLE='1'
                             AND A.PLAN_STATUS = '1'
                             AND A.MAKING_YEARS=TO_CHAR(SYSDATE,'YYYYMM')

                        ");
            sqlparam.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            sqlparam.Sql("DLR_ID", "    AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            sqlparam.Sql("PLAN_MONTH", "AND A.PLAN_MONTH=@PLAN_MONTH", DbDataType.NVarChar);
            // Groups by brand, series, base series and plan month, matching the non-aggregated
            // SELECT columns.
            sqlparam.Sql(@"                             GROUP BY   C.CAR_BRAND_CN ,/*品牌*/
                            C.CAR_SERIES_CNCODE,/*车系*/
                             BASE_SERIES_CNCODE,
                           a.plan_month");
            return sqlparam.Query(dicParam);
        }
        /// <summary>
        /// 月需求计划详情统计车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPlanMonthDlrAuditCarType(IDictionary<string, string> dicParam)
        {
            // The finest of these three totals, also grouping by small car type code, which is
            // returned as CARTYPECODE.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
                 @"  SELECT
                            C.CAR_BRAND_CN ,/*品牌*/
                            C.CAR_SERIES_CNCODE, /*车系*/
                             C.BASE_SERIES_CNCODE, /*基准车系*/
                             C.SMALL_CAR_TYPE_CODE as CARTYPECODE,
                            A.PLAN_MONTH PLANMONTH, /*计划月份*/
                           SUM( NVL(A.PLAN_QTY,'0') ) AS PLAN_QTY
                            FROM T_VE_BU_MONTH_PLAN            A,
                                 T_VE_DB_VE_ORG_CAR_CONFIG     B, 
                                 V_VE_BASE_CARTYPECONFIGCOLOR  C 
                           WHERE A.ORG_CAR_CONFIG_ID = B.ORG_CAR_CONFIG_ID
                             AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                             AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                             AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                             AND A.IS_ENABLE='1'
                             AND A.PLAN_STATUS = '1'
                             AND A.MAKING_YEARS=TO_CHAR(SYSDATE,'YYYYMM')

                        ");
            sqlparam.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            sqlparam.Sql("DLR_ID", "    AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            sqlparam.Sql("PLAN_MONTH", "AND A.PLAN_MONTH=@PLAN_MONTH", DbDataType.NVarChar);
            // The grouping adds the small car type code to the base-series level.
            sqlparam.Sql(@"                             GROUP BY   C.CAR_BRAND_CN ,/*品牌*/
                            C.CAR_SERIES_CNCODE,/*车系*/
                           BASE_SERIES_CNCODE,
                          C.SMALL_CAR_TYPE_CODE,
                        A.PLAN_MONTH ");
            return sqlparam.Query(dicParam);
        }
        /// <summary>
        /// 月需求计划模板导入
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPlanMonthTemplet(IDictionary<string, string> dicParam)
        {
            // Builds the import template from the distinct product descriptions of the dealer's
            // enabled current-month plan rows, using Chinese headers. Column positions matter:
            // ImportPurPlanMonth reads brand name from 0, configuration code from 5, body color
            // from 6, interior color from 7 and MAKING_YEARS from 8, and quantities from 9 onward.
            // Reordering this SELECT changes what the import reads.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
               @"SELECT DISTINCT C.CAR_BRAND_CN 品牌,
                                C.CAR_SERIES_CNCODE 车系 ,
                                C.BASE_SERIES_CNCODE 基准车系,
                                C.SMALL_CAR_TYPE_CODE 车型,
                                C.SMALL_CAR_TYPE_CN 车型名称,
                                C.CAR_CONFIG_CODE 车型18位码,
                                C.CAR_COLOR_NAME 车身颜色,
                                C.CAR_INCOLOR_NAME 内饰色,
                                A.MAKING_YEARS 制定年月
                                FROM T_VE_BU_MONTH_PLAN            A,
                                        T_VE_DB_VE_ORG_CAR_CONFIG     B, 
                                        V_VE_BASE_CARTYPECONFIGCOLOR  C 
                                WHERE A.ORG_CAR_CONFIG_ID = B.ORG_CAR_CONFIG_ID
                                    AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                    AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                                    AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                                    AND A.IS_ENABLE='1'
                                    AND A.MAKING_YEARS=TO_CHAR(SYSDATE,'YYYYMM')
                        ");
            sqlparam.Sql("DLR_ID", "    AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            // CAR_SERIES_ID, when given, narrows the template to one series.
            sqlparam.Sql("CAR_SERIES_ID", "  AND    C.CAR_SERIES_ID=@CAR_SERIES_ID", DbDataType.NVarChar);
            sqlparam.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            // Sorts by series, base series, type, configuration and colors, so the color rows of
            // one model sit together in the sheet.
            sqlparam.Sql(@"    ORDER BY CAR_SERIES_CNCODE,BASE_SERIES_CNCODE,SMALL_CAR_TYPE_CODE,SMALL_CAR_TYPE_CN,CAR_CONFIG_CODE,CAR_COLOR_NAME,CAR_INCOLOR_NAME
                        ");
            return sqlparam.Query(dicParam);
        }
        /// <summary>
        /// 导入采购计划
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void  ImportPurPlanMonth(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The sheet arrives under Table. The as-cast yields null for a non-DataTable value,
            // which is then reported as missing data.
            DataTable dtPlanMonth =dicParam["Table"]  as DataTable ;
            if (dtPlanMonth == null || dtPlanMonth.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入导入的月需求数据！");
            }
            IDictionary<string, string> param = new Dictionary<string, string>();
            // USER_ID, EMP_ID, DLR_ID and CAR_BRAND_CODE are read with the indexer. A missing key
            // throws KeyNotFoundException, and a null value throws at ToString.
            param["USER_ID"] = dicParam["USER_ID"].ToString();
            if (!param.ContainsKey("USER_ID") || string.IsNullOrEmpty(param["USER_ID"])) 
            {
                throw new DataAccessException("操作人[USER_ID]不能为空！");
            }
            param["EMP_ID"] = dicParam["EMP_ID"].ToString();
            param["DLR_ID"] = dicParam["DLR_ID"].ToString();
            param["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            //清除历史已经从专营店制定好的数据
            string upDate =
                        @"       DELETE FROM T_VE_BU_MONTH_PLAN A
                                    WHERE A.DLR_ID = @DLR_ID
                                      AND A.MAKING_YEARS != TO_CHAR(SYSDATE, 'YYYYMM') AND CAR_BRAND_CODE = @CAR_BRAND_CODE";
            // Before importing, deletes this dealer's plan rows for the brand whose MAKING_YEARS
            // differs from the current database month. Only current-month rows remain for the
            // updates below. The parameters for this delete come from dicParam, not param.
            SqlQueryParser.Update(upDate, dicParam, tran, "DLR_ID", "CAR_BRAND_CODE");          
            for (int i = 0; i < dtPlanMonth.Rows.Count; i++) 
            {
                // Columns follow QueryPlanMonthTemplet: 0 brand name, 5 configuration code, 6 body
                // color, 7 interior color, and 8 the made-in month. That month is stored in
                // PLAN_MONTH only until the month loop below overwrites it.
                param["PLAN_MONTH"] = dtPlanMonth.Rows[i][8].ToString();
                param["CAR_CONFIG_CODE"] = dtPlanMonth.Rows[i][5].ToString();
                param["CAR_COLOR_NAME"] = dtPlanMonth.Rows[i][6].ToString();
                param["CAR_INCOLOR_NAME"] = dtPlanMonth.Rows[i][7].ToString();
                param["CAR_BRAND_CN"] = dtPlanMonth.Rows[i][0].ToString();
                // param is shared by every sheet row, so keys from an earlier row stay until
                // overwritten.
                SqlQueryParser sqlparam1 = new SqlQueryParser();
                // Resolves the names in the sheet to configuration, body color and interior color
                // IDs. It finds enabled plan rows of this dealer and brand whose product view
                // entry matches the code, color names and brand name, and only the first match is
                // used.
                sqlparam1.Sql(
                    @" SELECT A.CAR_CONFIG_ID,
                                   B.CAR_COLOR_ID,
                                   B.CAR_INCOLOR_ID,
                                   A.CAR_BRAND_CODE 
                              FROM T_VE_BU_MONTH_PLAN     A,
                                   V_VE_BASE_CARTYPECONFIGCOLOR  B,
                                   T_MDM_CAR_BRAND               C
                             WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                               AND A.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                               AND A.IS_ENABLE = '1'
                               AND B.IS_ENABLE = '1'
                               AND C.IS_ENABLE = '1'");
                sqlparam1.Sql("CAR_COLOR_NAME", "   AND B.CAR_COLOR_NAME = @CAR_COLOR_NAME", DbDataType.NVarChar);
                sqlparam1.Sql("CAR_INCOLOR_NAME", "   AND B.CAR_INCOLOR_NAME = @CAR_INCOLOR_NAME", DbDataType.NVarChar);
                sqlparam1.Sql("CAR_BRAND_CN", "   AND C.CAR_BRAND_CN = @CAR_BRAND_CN", DbDataType.NVarChar);
                sqlparam1.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
                sqlparam1.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);
                sqlparam1.Sql("CAR_CONFIG_CODE", " AND B.CAR_CONFIG_CODE=@CAR_CONFIG_CODE", DbDataType.NVarChar);
                DataTable dtTemp = sqlparam1.Query(param, tran);
                // No match raises an error naming the configuration code and both colors. The
                // generic template error is the fallback when those keys are absent.
                if (dtTemp.Rows.Count <= 0 || dtTemp == null)
                {
                    if (param.ContainsKey("CAR_CONFIG_CODE") && param.ContainsKey("CAR_COLOR_NAME") && param.ContainsKey("CAR_INCOLOR_NAME"))
                    {
                        throw new DataAccessException("车型[" + param["CAR_CONFIG_CODE"] + "]不存在" + param["CAR_COLOR_NAME"] + "车身颜色、" + param["CAR_INCOLOR_NAME"] + "内饰色!");
                    }
                    else
                    {
                        throw new DataAccessException("月需求计划模板不正确，请重新下载！");
                    }
                }
                // These three IDs drive both the existence count and the quantity updates below.
                param["CAR_CONFIG_ID"] = dtTemp.Rows[0][0].ToString();
                param["CAR_COLOR_ID"] = dtTemp.Rows[0][1].ToString();
                param["CAR_INCOLOR_ID"] = dtTemp.Rows[0][2].ToString();
                // Columns from index 9 become MONTH1QTY, MONTH2QTY and so on, numbered as index
                // minus 8. Blank cells store 0, and other cells must pass IsSignlessInter and are
                // stored trimmed. A 12-column sheet fills MONTH1QTY to MONTH3QTY from indexes 9,
                // 10 and 11, while a cell such as -1 or 2.5 stops the whole import.
                for (int j = 9; j < dtPlanMonth.Columns.Count; j++)
                {
                    if (string.IsNullOrEmpty(dtPlanMonth.Rows[i][j].ToString().Trim()))
                    {
                        param["MONTH" + (j - 8).ToString() + "QTY"] = "0";
                    }
                    else
                    {
                        if (!IsSignlessInter(dtPlanMonth.Rows[i][j].ToString().Trim()))
                        {
                            throw new DataAccessException("数量必须为正整数！");
                        }
                        param["MONTH" + (j - 8).ToString() + "QTY"] = dtPlanMonth.Rows[i][j].ToString().Trim();
                    }
                }
                // Confirms that the resolved IDs exist among enabled current-month plan rows for
                // this dealer and brand, which SavePlanMonthSet creates. A count of 0 raises an
                // error naming the configuration code.
                SqlQueryParser sqlparam2 = new SqlQueryParser();
                sqlparam2.Sql(
                 @"SELECT COUNT(1)
                          FROM T_VE_BU_MONTH_PLAN A
                         WHERE IS_ENABLE = '1'
                           AND A.MAKING_YEARS=TO_CHAR(SYSDATE,'YYYYMM')
                        ");
                sqlparam2.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.NVarChar);
                sqlparam2.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID = @CAR_COLOR_ID", DbDataType.NVarChar);
                sqlparam2.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID", DbDataType.NVarChar);
                sqlparam2.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
                sqlparam2.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);
                DataTable dtTemp1 = sqlparam2.Query(param, tran);
                if (dtTemp1 == null || dtTemp1.Rows.Count <= 0 || Convert.ToInt32(dtTemp1.Rows[0][0]) <= 0)
                {
                    throw new DataAccessException("车型[" + param["CAR_CONFIG_CODE"].ToString() + "]不存在主机厂制定的月需求模板中!");
                }
                //根据车型获取指定的制定时间月份
                DataTable dtT = QueryPlanMonthMakeTime(param);
                // The first row's comma list of plan months is split, and month k receives
                // MONTH(k+1)QTY. For example, three listed months read MONTH1QTY to MONTH3QTY.
                string[] BeginEndMonth = dtT.Rows[0][3].ToString().Split(',');
                for (int k = 0; k < BeginEndMonth.Length; k++)
                {
                    param["PLAN_MONTH"] = BeginEndMonth[k].ToString();
                    // A month with no matching quantity key means the sheet has fewer quantity
                    // columns than the plan has months, and the template error is raised.
                    if (param.ContainsKey("MONTH" + (k + 1) + "QTY") && param.ContainsKey("MONTH" + (k + 1) + "QTY") && param.ContainsKey("MONTH" + (k + 1) + "QTY"))
                    {
                        param["PLAN_QTY"] = param["MONTH" + (k + 1) + "QTY"].ToString();
                    }
                    else 
                    {
                        throw new DataAccessException("月需求计划模板不正确，请重新下载！");
                    }                    
                    // Writes the quantity into the existing enabled plan row matching dealer,
                    // configuration, colors, month and brand. It records EMP_ID as maker, clears
                    // REJECT_NOTE, resets IS_PASS to '0', sets PLAN_STATUS '1' and renews
                    // UPDATE_CONTROL_ID, so a rejected plan can be submitted again. Nothing is
                    // inserted: a month without a row stays unchanged and raises no error.
                    string strSql =
                                    @"UPDATE T_VE_BU_MONTH_PLAN A /*月需求计划*/
                                    SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                    A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                    A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/,
                                    A.PLAN_QTY=@PLAN_QTY,
                                    A.MAKE_EMP_ID=@EMP_ID,
                                    A.MAKE_DATE=SYSDATE,
                                    A.REJECT_NOTE=NULL,
                                    A.IS_PASS='0',
                                    A.PLAN_STATUS = '1'
                                    WHERE
                                     A.DLR_ID =@DLR_ID
                                    AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                                    AND A.IS_ENABLE = '1'
                                    AND A.CAR_COLOR_ID = @CAR_COLOR_ID
                                    AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID
                                    AND A.PLAN_MONTH = @PLAN_MONTH
                                    AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE"
                        ;
                    SqlQueryParser.Update(strSql, param, tran, "USER_ID", "PLAN_QTY", "EMP_ID", "DLR_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "PLAN_MONTH", "CAR_BRAND_CODE");
                }
            }
     
        }


        /// <summary>
        /// 数字验证
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool IsSignlessInter(string str)
        {
            try 
            {
                // A trimmed value that int.Parse reads as zero or more returns true: '12', '0' and
                // '+5' all pass. '-3', '2.5', text, and numbers beyond the int range return false,
                // the last three through the swallowed parse exception.
                if (!string.IsNullOrEmpty(str.Trim())) 
                {
                    int i = int.Parse(str.Trim());
                    if (i >= 0)
                    {
                        return true;
                    }
                }
            }
            catch 
            {
            }
            // Empty input and negative numbers fall through to false.
            return false;
        }

        /// <summary>
        /// IN列表值处理
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static string QuoteInList(object list)
        {
            // Splits on commas and quotes each item for an SQL IN list while keeping any brackets,
            // so lists of tuples work too. A comma inside a quoted item is split like any other.
            string[] items = list.ToString().Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                string head = "", tail = "";
                // Leading '(' and trailing ')' are peeled off and put back afterwards, so (1 and
                // b) keep their brackets around the processed core.
                while (item.StartsWith("(")) { head += "("; item = item.Substring(1).Trim(); }
                while (item.EndsWith(")")) { tail += ")"; item = item.Substring(0, item.Length - 1).Trim(); }
                long n;
                // An item already in quotes is unwrapped, its doubled quotes are undone, and then
                // every quote is doubled again. Both 'it''s' and 'it's' therefore end as 'it''s'.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = "'" + item.Substring(1, item.Length - 2).Replace("''", "'").Replace("'", "''") + "'";
                }
                else if (!long.TryParse(item, out n))
                {
                    // Anything that is not a whole number fitting in a long is quoted, with its
                    // quotes doubled: O'K becomes 'O''K', while 42 stays 42.
                    item = "'" + item.Replace("'", "''") + "'";
                }
                items[i] = head + item + tail;
            }
            // Example: (1,'a'),(2,b) splits into (1, 'a'), (2 and b), which are rejoined as
            // (1,'a'),(2,'b').
            return string.Join(",", items);
        }
        /// <summary>
        /// 根据品牌查询平台、专营店审核状态
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAuditInfo(IDictionary<string, string> dicParam)
        {
            // Returns the pass flag, reject note and status of current-month plan rows for a
            // dealer and brand. Only the row whose MONTH_PLAN_ID equals the maximum over all that
            // dealer's rows for the brand can match. If that row was made in another month,
            // nothing is returned.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
                @"SELECT A.MONTH_PLAN_ID, /*月需求计划ID*/
                               A.IS_PASS, /*是否通过*/
                               A.REJECT_NOTE, /*驳回原因*/
                               A.PLAN_STATUS /*专营店审核状态*/
                          FROM T_VE_BU_MONTH_PLAN A
                         WHERE 1 = 1
                           AND  A.MAKING_YEARS=TO_CHAR(SYSDATE,'YYYYMM')
                        ");
            sqlparam.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);
            sqlparam.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            // Opens the subquery. Its closing parenthesis belongs to the CAR_BRAND_CODE clause
            // below, so that clause finishes the statement.
            sqlparam.Sql(
                    @"   AND A.MONTH_PLAN_ID = (SELECT MAX(B.MONTH_PLAN_ID)
                                                    FROM T_VE_BU_MONTH_PLAN B
                                                   WHERE 1 = 1
                        ");
            sqlparam.Sql("DLR_ID", "                             AND B.DLR_ID = @DLR_ID ", DbDataType.NVarChar);
            sqlparam.Sql("CAR_BRAND_CODE", "                             AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE)", DbDataType.NVarChar);
           
            return sqlparam.Query(dicParam);

        }

        /// <summary>
        /// 派发任务时查询车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarSeries(IDictionary<string, string> dicParam)
        {
            // Returns the distinct enabled series that appear in V_VE_PRODUCE, filtered by the
            // view's dealer and by the series table's brand.
            SqlQueryParser sqlparam = new SqlQueryParser();
            sqlparam.Sql(
                  @"       SELECT DISTINCT A.CAR_SERIES_ID, /*车系ID*/ B.CAR_SERIES_CNCODE /*车系名称*/
                                 FROM T_MDM_VE_CAR_SERIES A
                                INNER JOIN V_VE_PRODUCE B ON A.CAR_SERIES_ID = B.CAR_SERIES_ID
                                WHERE 1 = 1
                                  AND A.IS_ENABLE = '1'
                        ");
            sqlparam.Sql("DLR_ID", "          AND B.DLR_ID = @DLR_ID", DbDataType.NVarChar);
            sqlparam.Sql("CAR_BRAND_CODE", "          AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);
          
            return sqlparam.Query(dicParam);
        }


        /// <summary>
        /// 查询专营店月需求审核的数据条数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrPlanMonthAuitCount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlparam = new SqlQueryParser();
            // Lists each dealer and brand that has plan rows at PLAN_STATUS '2' with IS_PASS '0',
            // with area, province, city and short name from the dealer view. The statement has no
            // WHERE: the conditions appended next extend the ON clause of the plan join. That is
            // why the brand join is appended only after them.
            sqlparam.Sql(
                        @"SELECT DISTINCT C.CAR_BRAND_CN, /*品牌*/
                               A.AREA_NAME,  /*地区*/
                               A.BIG_AREA_NAME,/* 大区*/
                               A.PROVINCE_NAME, /* 省份*/
                               A.SMALL_AREA_NAME,/*  小区*/
                               A.CITY_NAME, /* 城市 */
                               A.DLR_SHORT_NAME,  /*专营店*/
                               B.DLR_ID ,  /*专营店ID*/
                               B.CAR_BRAND_CODE
                          FROM V_CYVATRA_DLR_ORG_VE A
                         INNER JOIN T_VE_BU_MONTH_PLAN B ON A.DLR_ID = B.DLR_ID
                                                        AND B.IS_PASS = '0'
                                                        AND B.PLAN_STATUS = '2'
                        ");
            // An explicit DLR_IDS list takes precedence. Otherwise the dealers are those
            // DCommonRule.QueryUserDealer returns for USER_ID, which must then be present in
            // dicParam.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlparam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString().Trim(), "B.DLR_ID", 600));
            }
            else 
            {

                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dCommon = new DCommonRule();
                string dealerIDs = dCommon.QueryUserDealer(dicParam1);
                sqlparam.Sql(StringHelper.GetQueryConditionUseOr(dealerIDs, "B.DLR_ID", 600));
             
            }
            // The brand condition also becomes part of the plan join's ON clause.
            sqlparam.Sql("CAR_BRAND_CODE", "                                AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            sqlparam.Sql(@" INNER JOIN T_MDM_CAR_BRAND C ON B.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                                                     AND C.IS_ENABLE = '1'
                        ");
            return sqlparam.Query(dicParam);
        }
        /// <summary>
        /// 查询专营店月需求计划审核集合
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrPlanMonthAuditList(IDictionary<string, string> dicParam) 
        {
            SqlQueryParser sqlparam = new SqlQueryParser();
            // Returns the detail rows awaiting the platform decision (PLAN_STATUS '2', IS_PASS
            // '0'), with the dealer's short name and product names. All three sources must be
            // enabled. The line starting with --- is an SQL comment, so no make-date filter
            // applies.
            sqlparam.Sql(
                @"SELECT C.DLR_SHORT_NAME, /*专营店*/
                               B.CAR_BRAND_CN, /*品牌*/
                               B.CAR_SERIES_CNCODE AS CAR_SERIES_CN, /*车系*/
                               B.BASE_SERIES_CNCODE, /*基准车系*/
                               B.SMALL_CAR_TYPE_CODE, /*车型*/
                               B.SMALL_CAR_TYPE_CN, /*车型名称*/
                               B.CAR_CONFIG_CODE, /*18位码*/
                               A.ORG_CAR_CONFIG_ID, /*车型配置网点ID*/
                               B.CAR_COLOR_NAME, /*车身颜色*/
                               B.CAR_INCOLOR_NAME, /*内饰色*/
                               A.PLAN_MONTH,
                               A.PLAN_QTY
                          FROM T_VE_BU_MONTH_PLAN           A,
                               V_VE_BASE_CARTYPECONFIGCOLOR B,
                               V_CYVATRA_DLR_ORG_VE               C  
                         WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                           AND A.DLR_ID = C.DLR_ID
                           AND A.PLAN_STATUS = '2'
                           AND A.IS_PASS = '0'
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                         ---  AND TO_CHAR(A.MAKE_DATE, 'YYYYMM') = TO_CHAR(SYSDATE, 'YYYYMM')
                        ");
                    sqlparam.Sql("DLR_ID", "                          AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);//专营店
                    sqlparam.Sql("CAR_BRAND_CODE", "                          AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);//品牌
                    // Sorts by the IDs of brand, series, base series, type and colors, then by
                    // plan month.
                    sqlparam.Sql(@"   ORDER BY B.CAR_BRAND_CODE,
                                  B.CAR_SERIES_ID,
                                  B.BASE_SERIES_ID,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.SMALL_CAR_TYPE_CN,
                                  B.CAR_COLOR_ID,
                                  B.CAR_INCOLOR_ID,
                                  A.PLAN_MONTH
                        ");
                    return sqlparam.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店月需求计划车系统计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrPlanMonthAuditCarseries(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlparam = new SqlQueryParser();
            // Totals those pending rows per dealer, brand, series and plan month. B.CAR_BRAND_CODE
            // is in the GROUP BY so that the ORDER BY may use it.
            sqlparam.Sql(
                    @"SELECT C.DLR_SHORT_NAME, /*专营店*/
                               B.CAR_BRAND_CN, /*品牌*/
                               B.CAR_SERIES_CNCODE AS CAR_SERIES_CN, /*车系*/
                               A.PLAN_MONTH,
                               SUM(NVL(A.PLAN_QTY,'0')) AS PLAN_QTY
                          FROM T_VE_BU_MONTH_PLAN           A,
                               V_VE_BASE_CARTYPECONFIGCOLOR B,
                               V_CYVATRA_DLR_ORG_VE               C  
                         WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                           AND A.DLR_ID = C.DLR_ID
                           AND A.PLAN_STATUS = '2'
                           AND A.IS_PASS = '0'
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                      ---     AND TO_CHAR(A.MAKE_DATE, 'YYYYMM') = TO_CHAR(SYSDATE, 'YYYYMM')
                        ");
            sqlparam.Sql("DLR_ID", "                          AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);//专营店
            sqlparam.Sql("CAR_BRAND_CODE", "                          AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);//品牌
            sqlparam.Sql(@" GROUP BY C.DLR_SHORT_NAME,
          B.CAR_BRAND_CN, /*品牌*/
          B.CAR_BRAND_CODE,
          B.CAR_SERIES_CNCODE, /*车系*/
          A.PLAN_MONTH
 ORDER BY C.DLR_SHORT_NAME,
          B.CAR_BRAND_CODE,          
          B.CAR_SERIES_CNCODE   ");
            return sqlparam.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店月需求计划基准车系统计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrPlanMonthAuditBaseseries(IDictionary<string, string> dicParam) 
        {
            SqlQueryParser sqlparam = new SqlQueryParser();
            // Adds base series to the grouping and the ordering of the pending-row totals.
            sqlparam.Sql(
                    @"SELECT C.DLR_SHORT_NAME, /*专营店*/
                       B.CAR_BRAND_CN, /*品牌*/
                       B.CAR_SERIES_CNCODE AS CAR_SERIES_CN, /*车系*/
                       B.BASE_SERIES_CNCODE,
                       A.PLAN_MONTH,
                       SUM(NVL(A.PLAN_QTY, '0')) AS PLAN_QTY
                          FROM T_VE_BU_MONTH_PLAN           A,
                               V_VE_BASE_CARTYPECONFIGCOLOR B,
                               V_CYVATRA_DLR_ORG_VE               C  
                         WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                           AND A.DLR_ID = C.DLR_ID
                           AND A.PLAN_STATUS = '2'
                           AND A.IS_PASS = '0'
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                          --- AND TO_CHAR(A.MAKE_DATE, 'YYYYMM') = TO_CHAR(SYSDATE, 'YYYYMM')
                        ");
            sqlparam.Sql("DLR_ID", "                          AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);//专营店
            sqlparam.Sql("CAR_BRAND_CODE", "                          AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);//品牌
            sqlparam.Sql(@"  GROUP BY C.DLR_SHORT_NAME,
                          B.CAR_BRAND_CN, /*品牌*/
                          B.CAR_BRAND_CODE,
                          B.CAR_SERIES_CNCODE, /*车系*/
                          B.BASE_SERIES_CNCODE,
                          A.PLAN_MONTH
                 ORDER BY C.DLR_SHORT_NAME,
                          B.CAR_BRAND_CODE,          
                          B.CAR_SERIES_CNCODE,
                           B.BASE_SERIES_CNCODE   ");
            return sqlparam.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店月需求计划车型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrPlanMonthAuditCarType(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlparam = new SqlQueryParser();
            // Adds the small car type code, making this the finest of the three pending-row
            // totals.
            sqlparam.Sql(
                  @"SELECT C.DLR_SHORT_NAME, /*专营店*/
                       B.CAR_BRAND_CN, /*品牌*/
                       B.CAR_SERIES_CNCODE AS CAR_SERIES_CN, /*车系*/
                       B.BASE_SERIES_CNCODE,
                       B.SMALL_CAR_TYPE_CODE,
                       A.PLAN_MONTH,
                       SUM(NVL(A.PLAN_QTY, '0')) AS PLAN_QTY
                          FROM T_VE_BU_MONTH_PLAN           A,
                               V_VE_BASE_CARTYPECONFIGCOLOR B,
                               V_CYVATRA_DLR_ORG_VE               C  
                         WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                           AND A.DLR_ID = C.DLR_ID
                           AND A.PLAN_STATUS = '2'
                           AND A.IS_PASS = '0'
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                          --- AND TO_CHAR(A.MAKE_DATE, 'YYYYMM') = TO_CHAR(SYSDATE, 'YYYYMM')
                        ");
            sqlparam.Sql("DLR_ID", "                          AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);//专营店
            sqlparam.Sql("CAR_BRAND_CODE", "                          AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);//品牌
            sqlparam.Sql(@"   GROUP BY C.DLR_SHORT_NAME,
                    B.CAR_BRAND_CN, /*品牌*/
                    B.CAR_BRAND_CODE,
                    B.CAR_SERIES_CNCODE, /*车系*/
                    B.BASE_SERIES_CNCODE,
                    B.SMALL_CAR_TYPE_CODE,
                    A.PLAN_MONTH
            ORDER BY C.DLR_SHORT_NAME,
                    B.CAR_BRAND_CODE,          
                    B.CAR_SERIES_CNCODE,
                    B.BASE_SERIES_CNCODE,
                    B.SMALL_CAR_TYPE_CODE  ");
            return sqlparam.Query(dicParam);
        }

        /// <summary>
        /// 专营店月需求计划审批
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void AuditDlrPlanMonth(DbTransaction tran,IDictionary<string, object> dicParam)
        {
            // Each row of dtPlanMonth names a dealer and brand. USER_ID comes from the outer
            // dictionary and is recorded as modifier.
            DataTable dtAudit = (DataTable)dicParam["dtPlanMonth"];
            if (dtAudit == null || dtAudit.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入月需求审核数据！");
            }
            IDictionary<string, string> dicValue = new Dictionary<string, string>();
            dicValue["USER_ID"] = dicParam["USER_ID"].ToString();
            int ok = 0;
            int num;
            foreach (DataRow row in dtAudit.Rows) 
            {
                dicValue["DLR_ID"] = row["DLR_ID"].ToString();
                dicValue["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();
                // Approves every row of that dealer and brand still at PLAN_STATUS '2' with
                // IS_PASS '0' in one statement. The rows move to IS_PASS '1' and PLAN_STATUS '3'
                // with a new UPDATE_CONTROL_ID. A pair listed twice matches nothing the second
                // time and throws.
                num = SqlQueryParser.Update(
                    @"UPDATE T_VE_BU_MONTH_PLAN A
                 SET A.IS_PASS           = '1',
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.MODIFIER          = @USER_ID, /*操作人*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() ,
                     A.PLAN_STATUS='3'
               WHERE A.IS_PASS = '0'
                 AND A.PLAN_STATUS = '2'
                 AND A.DLR_ID=@DLR_ID  /*专营店ID*/
                 AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", 
                    dicValue, tran, "USER_ID", "DLR_ID", "CAR_BRAND_CODE");
                ok++;
                // Zero affected rows throws, so the method stops at that pair.
                if (num <= 0) 
                {
                    throw new DataAccessException("专营店滚动需求审核失败！");
                }
            }
            if (ok != dtAudit.Rows.Count) 
            {
                throw new DataAccessException("专营店滚动需求审核失败！");
            }
        }

        /// <summary>
        /// 专营店月需求计划驳回
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void RejectDlrPlanMonth(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Same input shape as AuditDlrPlanMonth, and each row must also carry REJECT_NOTE.
            DataTable dtAudit = (DataTable)dicParam["dtPlanMonth"];
            if (dtAudit == null || dtAudit.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入月需求驳回数据！");
            }
            IDictionary<string, string> dicValue = new Dictionary<string, string>();
            dicValue["USER_ID"] = dicParam["USER_ID"].ToString();
            int ok = 0;
            int num;
            foreach (DataRow row in dtAudit.Rows)
            {
                dicValue["DLR_ID"] = row["DLR_ID"].ToString();
                dicValue["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();
                // The note is read per row, so each dealer and brand can carry its own reason.
                dicValue["REJECT_NOTE"] = row["REJECT_NOTE"].ToString();
                // Uses the same guard as approval but sets IS_PASS 'C', PLAN_STATUS '4' and the
                // note. ImportPurPlanMonth later resets these fields when the dealer imports
                // again. The escaped line breaks only add whitespace to the SQL.
                num = SqlQueryParser.Update( 
                    " UPDATE T_VE_BU_MONTH_PLAN B\r\n                 SET B.IS_PASS           = 'C',\r\n                     B.REJECT_NOTE       = @REJECT_NOTE,/*驳回原因*/\r\n                     B.LAST_UPDATED_DATE = SYSDATE,\r\n                     B.MODIFIER          = @USER_ID, /*操作人*/\r\n                     B.UPDATE_CONTROL_ID = SYS_GUID(),\r\n                     B.PLAN_STATUS='4' \r\n               WHERE B.IS_PASS = '0'\r\n                 AND B.PLAN_STATUS = '2'\r\n                 AND B.DLR_ID = @DLR_ID /*专营店ID*/ \r\n                 AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE", 
                    dicValue, tran, "REJECT_NOTE", "USER_ID", "DLR_ID", "CAR_BRAND_CODE");
                ok++;
                // Zero affected rows means the pair was already decided or has no pending rows,
                // and the method throws.
                if (num <= 0)
                {
                    throw new DataAccessException("专营店滚动需求审核失败！");
                }
            }
            if (ok != dtAudit.Rows.Count)
            {
                throw new DataAccessException("专营店滚动需求审核失败！");
            }
        }
    }
}
