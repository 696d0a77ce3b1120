/*
 * Backs a defeat/loss-of-control summary report over Oracle tables. One method loads the enabled
 * car brands (code and Chinese name) for the screen's initial state. The other counts, per dealer,
 * the visit-result records with intent level L or F. It splits them into audited and unaudited
 * overdue subsets and returns the overdue rate with the dealer short name. Both methods return a
 * dictionary whose "DT_RESULT" entry holds the DataTable.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;
using System.Collections;
namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// 战败失控报表概要
    /// </summary>
    public class DSaleDefeatedSummary
    {
        /// <summary>
        /// 查询车型画面初期化
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmSaleDefeatedSummary(DbTransaction tran,
            IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRet = new Dictionary<string, object>();
            DataTable dt = null;

            // 查询sql
            var parserAll = new SqlQueryParser();
          
            // Only brands with IS_ENABLE='1' are selected, and the SQL text contains no @
            // placeholders.
            parserAll.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dt = parserAll.Query(dicParam);
            dicRet.Add("DT_RESULT", dt);
            return dicRet;
        }

        /// <summary>
        /// 查询战败失控报表概要
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleDefeatedSummary(DbTransaction tran,
            IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRet = new Dictionary<string, object>();
            IDictionary<string, object> dicRetParam = new Dictionary<string, object>();
            DataTable dt = null;

            // 查询sql
            var parserAll = new SqlQueryParser();

            // Three UNION branches over T_MDM_BU_VISIT_RESULT each put their COUNT in one column
            // and 0 in the others, and AA sums them per dealer. Every branch applies the same L/F,
            // dealer and date filters, and the audited and unaudited branches only add conditions
            // to the all-records branch. So any listed dealer has AMOUNT of at least 1, and
            // OUT_RATE never divides by zero. Example: AMOUNT 8, OUT_AUDIT 2, OUT_UNAUDIT 1 gives
            // TRUNC(3/8*100,2) = 37.5.
            parserAll.Sql(@"SELECT 
                BB.DLR_ID,/*专营店*/
                DLR.DLR_SHORT_NAME,
                BB.AMOUNT,/*战败失控全部记录*/
                BB.OUT_AUDIT,/*超期审核*/
                BB.OUT_UNAUDIT,/*超期未审核*/
                TRUNC((OUT_AUDIT+OUT_UNAUDIT)/AMOUNT*100,2) OUT_RATE
                FROM 
                (SELECT 
                AA.DLR_ID,/*专营店*/
                SUM(DEFETED_FAIL_AMOUNT) AMOUNT,/*战败失控全部记录*/
                SUM(OUT_TIME_AUDIT) OUT_AUDIT,/*超期审核*/
                SUM(OUT_TIME_UNAUDIT) OUT_UNAUDIT/*超期未审核*/
                FROM
                (SELECT /*超期审核*/
                VISIT.DLR_ID,/*专营店*/
                0 DEFETED_FAIL_AMOUNT,/*战败失控全部记录*/
                COUNT(1) OUT_TIME_AUDIT,/*超期审核*/
                0 OUT_TIME_UNAUDIT /*超期未审核*/
                FROM T_MDM_BU_VISIT_RESULT VISIT
                WHERE 1=1 
                    AND VISIT.INTENT_LEVEL IN ('L','F')");
            //专营店
            if (dicParam.ContainsKey("DLR_ID") &&
                !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // The same dealer condition is appended to all three branches; leaving it off one
                // branch would let that branch add other dealers' rows.
                parserAll.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"]
                                                                    .ToString(), "VISIT.DLR_ID", 600));
            }
           
            //最后跟进日期
            if (dicParam.ContainsKey("START_DATE") &&
               !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                // START_DATE and END_DATE must be 'YYYY-MM-DD' text for TO_DATE.
                parserAll.Sql("START_DATE", @" AND VISIT.CREATED_DATE>=TO_DATE(@START_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("END_DATE") &&
                !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // Adding one day and using < makes END_DATE cover that whole day, whatever the
                // time part of CREATED_DATE.
                parserAll.Sql("END_DATE", @" AND VISIT.CREATED_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.VarChar);
            }
            // The audited branch takes AUDIT_STATUS values other than '0'. The day comparison
            // strips the time through TO_CHAR/TO_DATE and keeps rows created on or before the
            // audit day. UNION removes duplicates, but no rows are lost: each DLR_ID appears once
            // per branch, and rows from different branches differ in which column holds a count of
            // at least 1.
            parserAll.Sql(@" AND VISIT.AUDIT_STATUS<>'0'
					AND TO_DATE(TO_CHAR(VISIT.CREATED_DATE,'YYYY-MM-DD'),'YYYY-MM-DD')<TO_DATE(TO_CHAR(VISIT.AUDIT_DATE,'YYYY-MM-DD'),'YYYY-MM-DD')+1
                GROUP BY VISIT.DLR_ID
            UNION/*超期未审核*/
                SELECT 
                VISIT.DLR_ID,/*专营店*/
                0 DEFETED_FAIL_AMOUNT,/*战败失控全部记录*/
                0 OUT_TIME_AUDIT,/*超期审核*/
                COUNT(1) OUT_TIME_UNAUDIT /*超期未审核*/
                FROM T_MDM_BU_VISIT_RESULT VISIT
                WHERE 1=1 
                    AND VISIT.INTENT_LEVEL IN ('L','F')");
		if (dicParam.ContainsKey("DLR_ID") &&
                !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                parserAll.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"]
                                                                    .ToString(), "VISIT.DLR_ID", 600));
            }
           
            //最后跟进日期
            if (dicParam.ContainsKey("START_DATE") &&
               !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                parserAll.Sql(@" AND VISIT.CREATED_DATE>=TO_DATE(@START_DATE,'YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("END_DATE") &&
                !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                parserAll.Sql(@" AND VISIT.CREATED_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            }
            // The unaudited branch takes AUDIT_STATUS '0' and uses the same calendar-day
            // comparison as the audited branch.
            parserAll.Sql(@" AND VISIT.AUDIT_STATUS='0'
					AND TO_DATE(TO_CHAR(VISIT.CREATED_DATE,'YYYY-MM-DD'),'YYYY-MM-DD')<TO_DATE(TO_CHAR(VISIT.AUDIT_DATE,'YYYY-MM-DD'),'YYYY-MM-DD')+1
                GROUP BY VISIT.DLR_ID
            UNION /*战败失控全部记录*/
                SELECT 
                VISIT.DLR_ID,/*专营店*/
                COUNT(1) DEFETED_FAIL_AMOUNT,/*战败失控全部记录*/
                0 OUT_TIME_AUDIT,/*超期审核*/
                0 OUT_TIME_UNAUDIT /*超期未审核*/
                FROM T_MDM_BU_VISIT_RESULT VISIT
                WHERE 1=1 
                    AND VISIT.INTENT_LEVEL IN ('L','F')");
            //专营店
            if (dicParam.ContainsKey("DLR_ID") &&
                !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                parserAll.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"]
                                                                    .ToString(), "VISIT.DLR_ID", 600));
            }
           
            //最后跟进日期
            if (dicParam.ContainsKey("START_DATE") &&
               !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                // Only dicRetParam reaches Query, so START_DATE and END_DATE are copied into it
                // here. Each copied entry then supplies its same-named placeholder in all three
                // branches.
                parserAll.Sql(@" AND VISIT.CREATED_DATE>=TO_DATE(@START_DATE,'YYYY-MM-DD')");
                //退回参数
                dicRetParam.Add("START_DATE", dicParam["START_DATE"].ToString());
            }
            if (dicParam.ContainsKey("END_DATE") &&
                !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                parserAll.Sql(@" AND VISIT.CREATED_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
                //退回参数
                dicRetParam.Add("END_DATE", dicParam["END_DATE"].ToString());
            }
            // This closes the union and sums each dealer's rows into one. The inner join to
            // T_MDM_ORG_DLR adds DLR_SHORT_NAME and drops any dealer with no matching organisation
            // row.
            parserAll.Sql(@"
                GROUP BY VISIT.DLR_ID
                )  AA GROUP BY AA.DLR_ID
                ) BB 
                INNER JOIN T_MDM_ORG_DLR  DLR
                        ON DLR.DLR_ID=BB.DLR_ID");
            // The query runs within the caller's transaction and binds values from dicRetParam
            // rather than dicParam.
            dt = parserAll.Query(dicRetParam, tran);
            dicRet.Add("DT_RESULT", dt);
            return dicRet;
        }
    }
}
