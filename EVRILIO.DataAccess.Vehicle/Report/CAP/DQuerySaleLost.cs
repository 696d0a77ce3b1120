/*
 * Serves the customer-loss report: InitFrmQuerySaleLost loads the enabled brands and the
 * loss-reason lookup list for the form, and QueryQuerySaleLost returns the lost-customer visit
 * records. The query method starts from fixed SQL text on a SqlQueryParser. It appends a fragment
 * for each dealer, reason or date filter that is present and not empty, collects the date values
 * in a separate dictionary, and runs the query under the given transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Data.Common;
using EVRILIO.Tools;



namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DQuerySaleLost
    {
        /// <summary>
        ///  初始化客户失控信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmQuerySaleLost(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlPar = new SqlQueryParser();
            #region 品牌查询
            sqlPar.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dtResult = sqlPar.Query(dicParam, null);
            dicResult.Add("DT_RESULT", dtResult);
            #endregion
            #region 失控分类查询
            dtResult = null;
            // Clear empties the parser so the reason lookup runs as its own statement instead of
            // being appended to the brand query.
            sqlPar.Clear();
            sqlPar.Sql(@"SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME
                   FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0068'");
            dtResult = sqlPar.Query(dicParam, null);
            // Brands go under DT_RESULT and the VE0068 lookup values under DT_REASON; this is the
            // same lookup type the report query joins to for reason names.
            dicResult.Add("DT_REASON", dtResult);
            #endregion
            return dicResult;
        }

        /// <summary>
        /// 查询客户失控信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryQuerySaleLost(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> dicVarParam = new Dictionary<string, object>();

            DataTable dtResult = null;
            SqlQueryParser sqlPar = new SqlQueryParser();
            #region SQL
            // Only visit results with INTENT_LEVEL 'L' are returned. All joins are inner, so a
            // visit drops out if it lacks a matching reason or activity subject lookup row,
            // customer, dealer or car type. ACTION_DATE and LOST_DATE both come from CREATED_DATE,
            // and the DECODE turns audit status 0 to 3 into display labels.
            sqlPar.Sql(@"SELECT VISIT.DLR_ID,-----专营店ID
                    DLR.DLR_SHORT_NAME,----专营店名称
                    VISIT.INTENT_CUST_ID,----意向客户ID
                    INFO.CUST_NAME,------客户姓名
                    INFO.PHONE,----意向客户联系电话
                    VISIT.INTENT_CAR_TYPE_CODE, ------意向车型ID
                    CAR_TYPE.SMALL_CAR_TYPE_CN,-----意向车型
                    VISIT.RESULT_TYPE,-------活动主题ID
                    ACT_SUB.LOOKUP_VALUE_NAME ACT_SUBJECT,-----活动主题
                    TO_CHAR(VISIT.CREATED_DATE,'YYYY-MM-DD') ACTION_DATE,-------活动时间
                    VISIT.LOST_FAILER_REASON_ID,------失控原因ID
                    TO_CHAR(VISIT.CREATED_DATE,'YYYY-MM-DD') LOST_DATE,------失控日期
                    LST_REASON.LOOKUP_VALUE_NAME LOST_REASON,------失控原因
                    VISIT.LOST_FAILER_REMARK,-------失控说明
                    VISIT.AUDIT_STATUS,----审核状态
                    DECODE(TO_NUMBER(VISIT.AUDIT_STATUS),'0','未审核','1','审核通过','2','驳回','3','自动审核')  STATUS,/*审核状态CODE*/
                    TO_CHAR(VISIT.AUDIT_DATE,'YYYY-MM-DD') AUDIT_DATE----审核日期
                    FROM T_MDM_BU_VISIT_RESULT VISIT
                    INNER JOIN T_MDM_ORG_DLR DLR
                         ON DLR.DLR_ID=VISIT.DLR_ID
                    INNER JOIN T_MDM_DLR_CUST_INTENT CUST
                          ON CUST.INTENT_CUST_NO=VISIT.INTENT_CUST_ID
                    INNER JOIN T_MDM_DLR_CUST_INFO INFO
                          ON INFO.DLR_CUST_NO=CUST.DLR_CUST_NO
                    INNER JOIN T_MDM_SMALL_CAR_TYPE CAR_TYPE ON CAR_TYPE.SMALL_CAR_TYPE_CODE =
                                             VISIT.INTENT_CAR_TYPE_CODE
                    INNER JOIN (SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME
                                       FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0068')  LST_REASON
					                     ON LST_REASON.LOOKUP_VALUE_CODE=VISIT.LOST_FAILER_REASON_ID
                    INNER JOIN (SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME
                                       FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0062')  ACT_SUB
					                     ON ACT_SUB.LOOKUP_VALUE_CODE=VISIT.RESULT_TYPE
                    WHERE 1=1
                    AND VISIT.INTENT_LEVEL='L' ");
            // Dealer and reason filters become OR conditions built from the parameter value and
            // are appended after the fixed WHERE 1=1 clause; they add nothing to dicVarParam.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "VISIT.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("LOST_FAILER_REASON_ID") && !string.IsNullOrEmpty(dicParam["LOST_FAILER_REASON_ID"].ToString()))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicParam["LOST_FAILER_REASON_ID"].ToString(), "VISIT.LOST_FAILER_REASON_ID", 600));
            }

            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                // Date fragments go in through the named Sql overload, and their values are added
                // to dicVarParam, the dictionary passed to Query, so each fragment and its value
                // are added together.
                sqlPar.Sql("START_DATE", "  AND VISIT.CREATED_DATE >= TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.VARCHAR);
                dicVarParam.Add("START_DATE", dicParam["START_DATE"].ToString());
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // The upper bound is the day after END_DATE with a strict less-than, so records
                // created at any time on the end day are included.
                sqlPar.Sql("END_DATE", "  AND VISIT.CREATED_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.VARCHAR);
                dicVarParam.Add("END_DATE", dicParam["END_DATE"].ToString());
            }

            // Unlike the init queries, this one runs under the caller's transaction.
            dtResult = sqlPar.Query(dicVarParam, tran);
            dicResult.Add("DT_RESULT", dtResult);
            #endregion
            return dicResult;
        }
    }
}
