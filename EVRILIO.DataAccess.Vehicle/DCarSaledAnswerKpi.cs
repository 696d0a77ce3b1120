/*
 * Builds and runs one Oracle query that reports answer-assessment KPIs from T_VE_DB_ANSWER_KPI. It
 * returns one row per month of ANSWER_DATE, followed by a single '总计' row computed over the same
 * filtered records. Both halves repeat the same three optional filters (start month, end month,
 * brand code), so the total row sums exactly the records that the monthly rows cover. The caller's
 * dictionary supplies the @-parameter values when the query runs. A second method passes a query
 * to DBVairable.QueryDataByVairable, keyed by the caller's StaticConstant.UNIQUE_FLAG entry.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle
{
    /// <summary>
    /// 车辆销售-答题考核
    /// </summary>
    public class DCarSaledAnswerKpi
    {
        /// <summary>
        /// 查询 答题考核说明主体数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarSaledAnswerKpi(IDictionary<string, string> dicParam)
        {
            // The parser builds the SQL text in call order, so the clauses below must be appended
            // in this exact sequence: outer select, monthly subquery and its filters, grouping,
            // then the total branch and its filters.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Each rate uses DECODE(denominator,0,0,...) so a zero count yields 0 instead of a
            // divide-by-zero error. TRUNC cuts to two decimals rather than rounding, and the
            // 'fm...0.00' mask prints without padding but keeps a leading 0. Example: ASSNUM 3
            // over ALLORDERNUM 7 gives 42.857…, shown as '42.85%'. SPRO and the similar rates give
            // the share outside the W column: SPROALLNUM 8 with SPROWNUM 3 gives 5/8*100, shown as
            // '62.50%'.
            sqlParser.Sql(@"SELECT ORDERDATE, ASSNUM,to_char(NVL(TRUNC(DECODE(ALLORDERNUM,0,0,(ASSNUM/ALLORDERNUM*100)),2),0),'fm9999999990.00')||'%' AS ASS,
                        to_char(NVL(TRUNC(DECODE(SPROALLNUM,0,0,((SPROALLNUM-SPROWNUM)/SPROALLNUM*100)),2),0),'fm9999999990.00')||'%' AS SPRO,
                        to_char(NVL(TRUNC(DECODE(SPROALLNUM,0,0,((SPROALLNUM-FIRSTSPROWNUM)/SPROALLNUM*100)),2),0),'fm9999999990.00')||'%' AS FIRSTSPRO,
                        to_char(NVL(TRUNC(DECODE(SJHOUSERNUM,0,0,((SJHOUSERNUM-SJHOUSERWNUM)/SJHOUSERNUM*100)),2),0),'fm9999999990.00')||'%' AS SJHOUSE,
                        to_char(NVL(TRUNC(DECODE(SJHOUSERNUM,0,0,((SJHOUSERNUM-FIRSTSJHOUSERWNUM)/SJHOUSERNUM*100)),2),0),'fm9999999990.00')||'%' AS FIRSTSJHOUSE,
                        to_char(NVL(TRUNC(DECODE(CHORDERNUM,0,0,(CHORDERWNUM/CHORDERNUM*100)),2),0),'fm9999999990.00') || '%' AS CHORD,
                        CHDATENUM,
                        SPROALLNUM,
                        NVL(SPROALLNUM,0)-NVL(SPROWNUM,0) AS SPRONWNUM,
                        NVL(SPROALLNUM,0)-NVL(FIRSTSPROWNUM,0) AS FIRSTSPRONWNUM,
                        ALLORDERNUM,
                        to_char(NVL(TRUNC(DECODE(SPROALLNUM,0,0,(CHDATENUM/SPROALLNUM*100)),2),0),'fm9999999990.00')|| '%' AS ZS_NUM
                        FROM (SELECT TO_CHAR(O.ANSWER_DATE,'YYYY-MM') AS ORDERDATE, SUM(NVL(O.ASSGIN_NUM,0)) AS ASSNUM,
                        SUM(NVL(O.EFFECTIVE_ORDER_NUM,0)) AS ALLORDERNUM,
                        SUM(NVL(O.SPRO_W_NUM,0)) AS SPROWNUM,
                        SUM(NVL(O.FIRST_SPRO_W_NUM,0)) AS FIRSTSPROWNUM,
                        SUM(NVL(O.SPRO_ALL_NUM,0)) AS SPROALLNUM,
                        SUM(NVL(O.SJ_HOUSER_W_NUM,0)) AS SJHOUSERWNUM,
                        SUM(NVL(O.FIRST_SJ_HOUSER_W_NUM,0)) AS FIRSTSJHOUSERWNUM,
                        SUM(NVL(O.SJ_HOUSE_NUM,0)) AS SJHOUSERNUM,
                        SUM(NVL(O.CH_ORDER_W_NUM,0)) AS CHORDERWNUM,
                        SUM(NVL(O.CH_ORDER_NUM,0)) AS CHORDERNUM,
                        SUM(NVL(O.CH_DATE_NUM,0)) AS CHDATENUM
                        FROM T_VE_DB_ANSWER_KPI O
                        WHERE 1=1 ");
            #region 车辆销售-答题考核 筛选条件
            // 答题归属日期范围-从
            sqlParser.Sql("ANSWER_DATE_START","AND TO_CHAR(O.ANSWER_DATE,'YYYY-MM')>=@ANSWER_DATE_START",DbDataType.VarChar);
            // 答题归属日期范围-至
            sqlParser.Sql("ANSWER_DATE_END","AND TO_CHAR(O.ANSWER_DATE,'YYYY-MM')<=@ANSWER_DATE_END",DbDataType.VarChar);
            // 答题车型品牌
            sqlParser.Sql("CAR_BRAND_CODE","AND O.CAR_BRAND_CODE=@CAR_BRAND_CODE",DbDataType.VarChar);
            #endregion
            // This closes the monthly subquery, which is grouped by the 'YYYY-MM' text, and
            // appends the total row with UNION ALL. The total subquery has no GROUP BY, so it
            // returns exactly one row even when no record matches. In that case its SUMs are NULL,
            // which is why this branch wraps the count columns in NVL and the rates fall back to
            // '0.00%'. Its column order and count must match the monthly branch.
            sqlParser.Sql(@"GROUP BY TO_CHAR(ANSWER_DATE,'YYYY-MM') ORDER BY ORDERDATE ) X
                          UNION ALL
                      SELECT '总计' ORDERDATE, NVL(ASSNUM,0) ASSNUM,to_char(NVL(TRUNC(DECODE(ALLORDERNUM,0,0,(ASSNUM/         ALLORDERNUM*100)),2),0),'fm9999999990.00')||'%' AS ASS,
                        to_char(NVL(TRUNC(DECODE(SPROALLNUM,0,0,((SPROALLNUM-SPROWNUM)/SPROALLNUM*100)),2),0),'fm9999999990.00')||'%' AS SPRO,
                        to_char(NVL(TRUNC(DECODE(SPROALLNUM,0,0,((SPROALLNUM-FIRSTSPROWNUM)/SPROALLNUM*100)),2),0),'fm9999999990.00')||'%' AS FIRSTSPRO,
                        to_char(NVL(TRUNC(DECODE(SJHOUSERNUM,0,0,((SJHOUSERNUM-SJHOUSERWNUM)/SJHOUSERNUM*100)),2),0),'fm9999999990.00')||'%' AS SJHOUSE,
                        to_char(NVL(TRUNC(DECODE(SJHOUSERNUM,0,0,((SJHOUSERNUM-FIRSTSJHOUSERWNUM)/SJHOUSERNUM*100)),2),0),'fm9999999990.00')||'%' AS FIRSTSJHOUSE,
                        to_char(NVL(TRUNC(DECODE(CHORDERNUM,0,0,(CHORDERWNUM/CHORDERNUM*100)),2),0),'fm9999999990.00') || '%' AS CHORD,
                        NVL(CHDATENUM,0) CHDATENUM,
                        NVL(SPROALLNUM,0) SPROALLNUM,
                        NVL(SPROALLNUM,0)-NVL(SPROWNUM,0) AS SPRONWNUM,
                        NVL(SPROALLNUM,0)-NVL(FIRSTSPROWNUM,0) AS FIRSTSPRONWNUM,
                        NVL(ALLORDERNUM,0) ALLORDERNUM,
                        to_char(NVL(TRUNC(DECODE(SPROALLNUM,0,0,(CHDATENUM/SPROALLNUM*100)),2),0),'fm9999999990.00')|| '%' AS ZS_NUM
                        FROM (SELECT '总计' ORDERDATE, SUM(NVL(O.ASSGIN_NUM,0)) AS ASSNUM,
                        SUM(NVL(O.EFFECTIVE_ORDER_NUM,0)) AS ALLORDERNUM,
                        SUM(NVL(O.SPRO_W_NUM,0)) AS SPROWNUM,
                        SUM(NVL(O.FIRST_SPRO_W_NUM,0)) AS FIRSTSPROWNUM,
                        SUM(NVL(O.SPRO_ALL_NUM,0)) AS SPROALLNUM,
                        SUM(NVL(O.SJ_HOUSER_W_NUM,0)) AS SJHOUSERWNUM,
                        SUM(NVL(O.FIRST_SJ_HOUSER_W_NUM,0)) AS FIRSTSJHOUSERWNUM,
                        SUM(NVL(O.SJ_HOUSE_NUM,0)) AS SJHOUSERNUM,
                        SUM(NVL(O.CH_ORDER_W_NUM,0)) AS CHORDERWNUM,
                        SUM(NVL(O.CH_ORDER_NUM,0)) AS CHORDERNUM,
                        SUM(NVL(O.CH_DATE_NUM,0)) AS CHDATENUM
                        FROM T_VE_DB_ANSWER_KPI O
                        WHERE 1=1 ");
            #region 车辆销售-答题考核 筛选条件
            // 答题归属日期范围-从
            sqlParser.Sql("ANSWER_DATE_START","AND TO_CHAR(O.ANSWER_DATE,'YYYY-MM')>=@ANSWER_DATE_START",DbDataType.VarChar);
            // 答题归属日期范围-至
            sqlParser.Sql("ANSWER_DATE_END","AND TO_CHAR(O.ANSWER_DATE,'YYYY-MM')<=@ANSWER_DATE_END",DbDataType.VarChar);
            // 答题车型品牌
            sqlParser.Sql("CAR_BRAND_CODE","AND O.CAR_BRAND_CODE=@CAR_BRAND_CODE",DbDataType.VarChar);
            #endregion
            // This closes the total subquery, whose single row the outer select of this branch
            // reads.
            sqlParser.Sql(@") X
                        ");
            // The @ANSWER_DATE_START, @ANSWER_DATE_END and @CAR_BRAND_CODE values are bound from
            // dicParam, and each name appears in both branches. The months are compared as
            // 'YYYY-MM' strings, which order correctly only because that format is fixed-width and
            // zero-padded, so callers must pass values in the same form.
            DataTable dt = sqlParser.Query(dicParam);
            return dt;
        }


        /// <summary>
        /// 查询答题考核 总计
        /// </summary>
        /// <param name="idic"></param>
        /// <returns></returns>
        public DataTable QueryCarSaledAnswerKpi_Total(IDictionary<string, string> idic)
        {
            StringBuilder sql = new StringBuilder();
            IDictionary<string, string> param = new Dictionary<string, string>();
            // idic must contain a StaticConstant.UNIQUE_FLAG entry. Its value is passed as the
            // third argument, together with the builder's text and a new, empty parameter map.
            DataTable idtResult = DBVairable.QueryDataByVairable(sql.ToString(), param, idic[StaticConstant.UNIQUE_FLAG].ToString());
            return idtResult;
        }
    }
}
