/*
 * Feeds a lost-sale summary report: one method loads the brand list and the VE0069 reason list,
 * and the other counts lost records per competitor car series and per reason. The summary SQL is
 * built in order through one SqlQueryParser. First comes an outer select whose AMOUNT adds up the
 * chosen reason columns, then a middle select that pivots the counts into one column per reason.
 * Last comes an innermost select whose WHERE takes the optional filters before the closing GROUP
 * BY clauses. Reason codes from FAIL_REASON pass CheckReasonCode before they become column aliases
 * and literals, and the dates are bound as named parameters.
 */
#region 引用
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using EVRILIO.Tools;
#endregion

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DDefeatedSummary
    {
        #region 加载初始数据
        /// <summary>
        /// 战败来源
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmDefeatedSummary(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dtResult = null;
            // One parser serves both queries; Clear between them keeps the reason query from being
            // appended to the brand SQL.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            
            /*****品牌下拉*****/
            sqlQuery.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            // Only enabled brands are listed; they are returned under DT_RESULT.
            dtResult = sqlQuery.Query(dicParam, null);
            dicResult.Add("DT_RESULT", dtResult);

            dtResult = null;
            sqlQuery.Clear();

            // This is the same VE0069 reason list the summary query joins on; it is returned under
            // DT_REASON.
            sqlQuery.Sql(@"SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE T 
                WHERE T.LOOKUP_TYPE_CODE='VE0069' ");
            dtResult = sqlQuery.Query(dicParam);
            dicResult.Add("DT_REASON", dtResult);

            return dicResult;
        }
        #endregion

        #region 车系战败报表统计查询
        /// <summary>
        /// 车系战败报表统计查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDefeatedSummary(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> param = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Used twice: first for the AMOUNT sum, then cleared and reused for the per-reason SUM
            // columns of the middle select.
            StringBuilder sbOrAndSql = new StringBuilder();

            sqlQuery.Sql(@"SELECT 
                    /*C_SERIES.COMP_CARSERIES_NAME,*/
                    BB.* ,");
            // With FAIL_REASON R1,R2 the outer select gets (REASON_0_R1+REASON_1_R2 ) AMOUNT, and
            // the middle select gets SUM(CASE ... WHEN 'R1' ...) REASON_0_R1 plus a matching
            // column for R2. Without reasons, AMOUNT is the constant '0' and no reason columns
            // exist.
            if (dicParam.ContainsKey("FAIL_REASON") && !string.IsNullOrEmpty(dicParam["FAIL_REASON"].ToString()))
            {
                string[] reasonArray = dicParam["FAIL_REASON"].ToString().Split(',');
                foreach (string reason in reasonArray)
                {
                    // All codes are checked before any reason text is added, so a bad code throws
                    // ArgumentException before any query runs.
                    CheckReasonCode(reason);
                }
                sbOrAndSql.Append("(");
                for (int i = 0; i < reasonArray.Length; i++)
                {
                    // The index keeps aliases distinct even when a code repeats: R1,R1 gives
                    // REASON_0_R1 and REASON_1_R1.
                    sbOrAndSql.Append("REASON_" + i + "_" + reasonArray[i]);
                    if (i < reasonArray.Length - 1) sbOrAndSql.Append("+");
                }
                sbOrAndSql.Append(" ) AMOUNT ");

                sqlQuery.Sql(sbOrAndSql.ToString());

                sbOrAndSql.Clear();
                sbOrAndSql.Append(",");
                for (int i = 0; i < reasonArray.Length; i++)
                {
                    // Each column sums the counts for one reason and adds 0 for other rows; the
                    // same index i ties it to its name in AMOUNT.
                    sbOrAndSql.Append(" SUM(CASE AA.LOST_FAILER_REASON_ID WHEN '" + reasonArray[i] + "' THEN AA.REASON_AMOUNT ELSE 0 END) REASON_" + i + "_" + reasonArray[i] + ",");
                }
            }
            else sqlQuery.Sql(" '0' AMOUNT ");

            sqlQuery.Sql(@"FROM
                    (
                    SELECT AA.COMP_CARSERIES_NAME,
               MAX(AA.COMP_CARSERIES_ID) AS COMP_CARSERIES_ID
                    /*AA.COMP_CARSERIES_ID*/ ");
            // TrimEnd drops the comma after the last SUM; with no reasons the builder is empty and
            // nothing is added.
            sqlQuery.Sql(sbOrAndSql.ToString().TrimEnd(','));
               
            // The innermost select unions lost visit results (INTENT_LEVEL F) with lost activity
            // results (INTENT_RESULT F), mapping each lost car type to a series name. It then
            // joins a merged list of enabled competitor and own series, the intended car type
            // chain up to its base series, and the VE0069 lookup. Inner joins drop records that
            // have no match at any step, while the LEFT JOIN keeps reasons missing from the
            // lookup. Counts are taken per series and reason.
            sqlQuery.Sql(@"FROM 
                    (
                    SELECT 
                    /*C_TYPE.Carseries_Code as COMP_CARSERIES_ID,*/
                    C_TYPE.COMP_CARSERIES_CODE as COMP_CARSERIES_NAME,
                    MAX(C_TYPE.COMP_CARSERIES_ID) AS COMP_CARSERIES_ID,
                    VISIT.LOST_FAILER_REASON_ID,
                    COUNT(1) REASON_AMOUNT
                    FROM (
                         select LOST_FAILER_REASON_ID,
                                 /*FAILER_CAR_TYPE_CODE,*/
                                D.COMP_CARSERIES_CODE FAILER_CAR_TYPE_CODE,
                                 
                                 INTENT_CAR_TYPE_CODE,
                                 INTENT_LEVEL,
                                 A.CREATED_DATE, a.dlr_id
                          from T_MDM_BU_VISIT_RESULT A
                         INNER JOIN T_MDM_COMP_CAR_TYPE C ON A.FAILER_CAR_TYPE_CODE =
                                                             C.comp_cartype_code
                         INNER JOIN T_MDM_COMP_CAR_SERIES D ON D.COMP_CARSERIES_ID =
                                                               C.COMP_CARSERIES_ID
                         where INTENT_LEVEL = 'F'
                        
                        union all
                        select nvl(LOST_CONTROL_CAUTION, t.fail_reason) as LOST_FAILER_REASON_ID,
                               SE_TYPE.Cname as FAILER_CAR_TYPE_CODE,
                               INTENT_CAR_TYPE as INTENT_CAR_TYPE_CODE,
                               INTENT_RESULT as INTENT_LEVEL,
                               T.CREATED_DATE, t.dlr_id
                          from VE.T_VE_CAP_CA_ACTIVITY_RESULT t
                         INNER JOIN t_mdm_org_dlr dlr on t.DLR_ID = dlr.dlr_id
                                                     and dlr.is_enable = '1'
                         INNER JOIN VE.T_VE_ADC_VE_CARSERIES SE_TYPE ON to_char(SE_TYPE.VE_CARSERIES_ID) =
                                                                        T.FAILER_CAR_TYPE
                                                                    and SE_TYPE.DMSNETCODE =
                                                                        dlr.dlr_code
                        
                         where t.INTENT_RESULT = 'F'
                           )
                    VISIT
                    
                    /*INNER JOIN t_mdm_org_dlr dlr on VISIT.DLR_ID =
                                                      dlr.dlr_id
                  INNER JOIN VE.T_VE_ADC_VE_CARSERIES C_TYPE ON 
                  to_char(C_TYPE.VE_CARSERIES_ID) = VISIT.FAILER_CAR_TYPE_CODE
               and C_TYPE.DMSNETCODE = dlr.dlr_code*/
                    INNER JOIN (select COMP_CARSERIES_CODE,
                                   max(COMP_CARSERIES_ID) COMP_CARSERIES_ID
                              from (SELECT B.COMP_CARSERIES_CODE,
                                           MAX(B.COMP_CARSERIES_ID) COMP_CARSERIES_ID
                                      FROM T_MDM_COMP_CAR_SERIES B
                                     where b.is_enable = '1'
                                     GROUP BY B.COMP_CARSERIES_CODE
                                    UNION
                                    SELECT D.CAR_SERIES_CN AS COMP_CARSERIES_CODE,
                                           MAX(D.CAR_SERIES_CODE) AS COMP_CARSERIES_ID
                                      FROM t_mdm_ve_car_series D
                                     where d.is_enable = '1'
                                     GROUP BY D.CAR_SERIES_CN)
                             group by COMP_CARSERIES_CODE) /*MDM.T_MDM_COMP_CAR_SERIES*/
                C_TYPE ON C_TYPE.COMP_CARSERIES_CODE =
                          VISIT.FAILER_CAR_TYPE_CODE
                 INNER JOIN T_MDM_SMALL_CAR_TYPE S_TYPE ON S_TYPE.SMALL_CAR_TYPE_CODE =
                                                           VISIT.INTENT_CAR_TYPE_CODE
                    INNER JOIN T_MDM_MIDDLE_CAR_TYPE M_TYPE /*车型中类*/
                        ON S_TYPE.STD_CAR_ID = M_TYPE.STD_CAR_ID
                    INNER JOIN T_MDM_LARGE_CAR_TYPE L_TYPE/*车型大类*/
                        ON L_TYPE.LARGE_CAR_TYPE_ID = M_TYPE.LARGE_CAR_TYPE_ID
                    INNER JOIN T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
                        ON L_TYPE.BASE_SERIES_ID = BASE_SERIES.BASE_SERIES_ID
                    LEFT JOIN 
                    (
                    SELECT T.LOOKUP_VALUE_CODE FROM T_CYVATRA_LOOKUP_VALUE T 
                    WHERE T.LOOKUP_TYPE_CODE='VE0069' 
                    )			LOOK_CODE ON LOOK_CODE.LOOKUP_VALUE_CODE=VISIT.LOST_FAILER_REASON_ID
                    WHERE 1=1
                    AND VISIT.INTENT_LEVEL='F' ");
            // Filters from here on go into the innermost WHERE, before its GROUP BY; this one
            // matches dealers on VISIT.DLR_ID.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "VISIT.DLR_ID",600));
            }
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                // The value goes into param, and param, not dicParam, is what Query receives.
                sqlQuery.Sql("START_DATE", " AND VISIT.CREATED_DATE>=TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.DbType_String);
                param.Add("START_DATE", dicParam["START_DATE"].ToString());
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // Adding one day makes the bound exclusive of the next day, so the whole END_DATE
                // day is counted.
                sqlQuery.Sql("END_DATE", "  AND VISIT.CREATED_DATE<TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.DbType_String);
                param.Add("END_DATE", dicParam["END_DATE"].ToString());
            }
            if (dicParam.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"].ToString()))
            {
                // The series and brand filters act on the base series of the intended car type,
                // not on the competitor series being counted.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_SERIES_ID"].ToString(), "BASE_SERIES.CAR_SERIES_ID", 600));
            }
            if(dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "BASE_SERIES.CAR_BRAND_CODE", 600));
            }

            // Closes the innermost level, grouped by series code and reason, and then the middle
            // level, grouped by series name, so the result has one row per competitor series.
            sqlQuery.Sql(@"GROUP BY /*C_TYPE.Carseries_Code*/C_TYPE.COMP_CARSERIES_CODE,VISIT.LOST_FAILER_REASON_ID
                    )		AA
                    GROUP BY /*AA.COMP_CARSERIES_ID*/AA.COMP_CARSERIES_NAME
                    )	 BB
                    /*INNER JOIN T_MDM_COMP_CAR_SERIES C_SERIES
                          ON C_SERIES.COMP_CARSERIES_ID=to_char(BB.COMP_CARSERIES_ID)*/");

            // Runs inside the caller's transaction, with only the date parameters.
            dtResult = sqlQuery.Query(param, tran);
            dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
        }
        #endregion

        /// <summary>
        /// 战败原因编码用于列别名和比较值，只能包含标识符字符
        /// </summary>
        private static void CheckReasonCode(string code)
        {
            // Letters, digits, _, $ and # are allowed and any other character throws; an empty
            // code passes because the loop never runs.
            foreach (char c in code)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#')
                {
                    throw new ArgumentException("FAIL_REASON");
                }
            }
        }

    }
}
