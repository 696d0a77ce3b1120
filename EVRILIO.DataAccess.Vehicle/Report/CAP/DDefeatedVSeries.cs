/*
 * Serves a competitor-loss report. One method returns enabled car brands for a form's choice list.
 * The other counts, per competitor car series and loss reason, the visit results with intent level
 * F that name a losing car type. Both build SQL text with SqlQueryParser, run it, and return the
 * DataTable in a new dictionary under the key DT_RESULT. Optional filters from the caller's
 * dictionary are appended inside the inner query before its GROUP BY, so they narrow the visit
 * rows before counting.
 */
using System.Data;
using System.Collections.Generic;
using System.Data.Common;

using VELTALIX.TEC.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DDefeatedVSeries
    {

        /// <summary>
        /// Ignores tran and runs the brand query with a null transaction; dicParam is passed
        /// through although the SQL names no parameters.
        /// </summary>
        public IDictionary<string, object> InitFrmDefeatedVSeries(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> ret = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlQp = new SqlQueryParser();
            sqlQp.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");

            dtResult = sqlQp.Query(dicParam, null);
            ret.Add("DT_RESULT", dtResult);
            return ret;
        }
        /// <summary>
        /// Reads START_DATE, END_DATE, INTENT_CAR_TYPE_CODE and CAR_BRAND_CODE from dicParam; a
        /// missing key or an empty string leaves that filter out.
        /// </summary>
        public IDictionary<string, object> QueryDefeatedVSeries(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> ret = new Dictionary<string, object>();

            // Holds only the bound date values, so keys in dicParam that the SQL does not use are
            // not passed to Query.
            IDictionary<string, object> dicQueryPar = new Dictionary<string, object>();

            DataTable dtResult = null;
            SqlQueryParser sqlQp = new SqlQueryParser();
            // COUNT of the reason column skips nulls, so visits with no reason ID form a group
            // whose REASON_AMOUNT is 0.
            sqlQp.Sql(@"SELECT 
                    B.COMP_CARSERIES_CODE,
                    B.COMP_CARSERIES_NAME,
                    C.LOOKUP_VALUE_CODE,C.LOOKUP_VALUE_NAME,
                    A.REASON_AMOUNT
                    FROM 
                    (SELECT  SERIES.COMP_CARSERIES_ID,
                    VISIT.LOST_FAILER_REASON_ID,
                    COUNT(VISIT.LOST_FAILER_REASON_ID) REASON_AMOUNT 
                    FROM T_MDM_BU_VISIT_RESULT VISIT
                    JOIN T_MDM_SMALL_CAR_TYPE S_TYPE ON S_TYPE.SMALL_CAR_TYPE_CODE=VISIT.SMALL_CAR_TYPE_CODE /*AND S_TYPE.IS_ENABLE='1'*/
                    /*INNER JOIN T_MDM_COMP_CAR_TYPE CAR_TYPE
                          ON CAR_TYPE.COMP_CARTYPE_ID=VISIT.COMPETE_CAR_TYPE_ID*/
                    INNER JOIN T_MDM_COMP_CAR_TYPE CAR_TYPE ON CAR_TYPE.COMP_CARTYPE_CODE=
                                                    VISIT.FAILER_CAR_TYPE_CODE
                    INNER JOIN T_MDM_COMP_CAR_SERIES SERIES
                          ON SERIES.COMP_CARSERIES_ID=CAR_TYPE.COMP_CARSERIES_ID
                    WHERE 1=1 
                          AND VISIT.INTENT_LEVEL='F' ");
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))//有日期范围
            {
                sqlQp.Sql("START_DATE", "  AND  VISIT.CREATED_DATE >= TO_DATE(@START_DATE, 'YYYY-MM-DD') ");
                dicQueryPar.Add("START_DATE", dicParam["START_DATE"].ToString());
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))//有日期范围
            {
                // Adding one day and using a strict less-than keeps rows from the whole end day,
                // including those with times after midnight.
                sqlQp.Sql("END_DATE", "  AND VISIT.CREATED_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1 ");
                dicQueryPar.Add("END_DATE", dicParam["END_DATE"].ToString());
            }
            if (dicParam.ContainsKey("INTENT_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["INTENT_CAR_TYPE_CODE"].ToString()))
            {
                // StringHelper turns the code list and the column into a condition; no bound
                // parameter is added for it.
                sqlQp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_CAR_TYPE_CODE"].ToString(), "VISIT.INTENT_CAR_TYPE_CODE", 600));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlQp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "S_TYPE.CAR_BRAND_CODE", 600));
            }
            // Must follow the filters because it closes the inner query, so anything appended
            // after it would fall outside that WHERE. The LEFT JOIN keeps counts whose reason ID
            // has no VE0069 lookup row, with a null code and name.
            sqlQp.Sql(@"  
                    GROUP BY SERIES.COMP_CARSERIES_ID,VISIT.LOST_FAILER_REASON_ID
                    ) A INNER JOIN T_MDM_COMP_CAR_SERIES B
                        ON B.COMP_CARSERIES_ID = A.COMP_CARSERIES_ID
                    LEFT JOIN 
                    (SELECT T.LOOKUP_VALUE_CODE,
                    T.LOOKUP_VALUE_NAME
                    FROM T_CYVATRA_LOOKUP_VALUE T 
                    WHERE T.LOOKUP_TYPE_CODE='VE0069') C 
                  ON C.LOOKUP_VALUE_CODE=A.LOST_FAILER_REASON_ID");
            dtResult = sqlQp.Query(dicQueryPar, tran);
            ret.Add("DT_RESULT", dtResult);
            return ret;
        }
    }
}
