/*
 * Serves a lost-sale record screen. The init method lists presale car types from the car type
 * plan, optionally limited to a brand list. The query method returns one row per lost visit
 * result, with dealer, customer, intended car type, activity subject, competitor series, reason
 * and audit status. Each filter is appended after WHERE 1=1 AND VISIT.INTENT_LEVEL='F' only when
 * its key holds a non-empty value, and the dates are bound as named parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DQuerySaleDefeatedRecord
    {
        #region 加载查询界面所需的下拉列表框
        /// <summary>
        /// 加载查询界面所需的下拉列表框
        /// </summary>
        /// <param name="dicParam">传入参数集</param>
        /// <returns>返回所查询的数据</returns>
        public IDictionary<string, object> InitFrmQuerySaleDefeatedRecord(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            DataTable dtResult = null;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            
            dtResult = null;
            sqlQuery.Clear();
            // Plan rows match small car types on THIRTEEN_PNAME and on brand, so a plan row
            // without a matching type is left out.
            sqlQuery.Sql(@"SELECT P.EIGTEEN_CODE,/*预售车型18位码*/
		            T.SMALL_CAR_TYPE_ID PRE_CAR_TYPE_ID,/*预售车型ID*/
		            T.SMALL_CAR_TYPE_CODE PRE_CAR_TYPE_CODE,/*预售车型CODE*/
		            T.SMALL_CAR_TYPE_CN PRE_CAR_TYPE_CN /*预售车型名称*/
		             FROM T_VE_CAP_CARTYPE_PLAN P
		            INNER JOIN T_MDM_SMALL_CAR_TYPE  T
					ON P.THIRTEEN_PNAME=T.SMALL_CAR_TYPE_CODE
					AND P.CAR_BRAND_CODE=T.CAR_BRAND_CODE
					WHERE 1=1  ");
            // CAR_BRAND_CODE is expected as items joined by ',', e.g. B1','B2, which gives
            // P.CAR_BRAND_CODE IN ('B1','B2').
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlQuery.Sql(" AND P.CAR_BRAND_CODE IN ('" + ToInList(dicParam["CAR_BRAND_CODE"].ToString()) + "')");
            }
            dtResult = sqlQuery.Query(dicParam);
            dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
        }

        /// <summary>
        /// Splits on ',' between quotes, doubles any single quote inside an item and joins the
        /// items again; an empty value yields one empty item, which the caller's quotes turn into
        /// ''.
        /// </summary>
        private static string ToInList(string value)
        {
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = items[i].Replace("'", "''");
            }
            return string.Join("','", items);
        }
        #endregion

        #region 数据查询

        #region 查询战败客户列表
        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="dicParam">传入参数集</param>
        /// <returns>返回所查询的数据</returns>
        public IDictionary<string, object> QuerySaleDefeatedRecord(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // param collects only the date values; the other filter values are written into the
            // SQL text.
            IDictionary<string, object> param = new Dictionary<string, object>();

            DataTable dtResult = null;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Every join is inner, so a lost visit is listed only if its dealer, intent, customer
            // info, intended small car type, competitor type and series, VE0069 reason and VE0062
            // subject all match. ACTION_DATE and FAIL_DATE both come from CREATED_DATE. STATUS
            // maps audit codes 0 to 3 to labels, and any other code gives null.
            sqlQuery.Sql(@"SELECT VISIT.DLR_ID,-----专营店ID
                    DLR.DLR_SHORT_NAME,----专营店名称
                    VISIT.INTENT_CUST_ID,----意向客户ID
                    INFO.CUST_NAME,------客户姓名
                    INFO.PHONE,----意向客户联系电话
                    /*VISIT.INTENT_CAR_TYPE_ID,------意向车型ID*/
                    VISIT.INTENT_CAR_TYPE_CODE, 
                    S_TYPE.SMALL_CAR_TYPE_CN,-----意向车型
                    VISIT.RESULT_TYPE,-------活动主题ID
                    ACT_SUB.LOOKUP_VALUE_NAME ACT_SUBJECT,-----活动主题
                    TO_CHAR(VISIT.CREATED_DATE,'YYYY-MM-DD') ACTION_DATE,-------活动时间
                    VISIT.LOST_FAILER_REASON_ID,------战败原因ID
                    TO_CHAR(VISIT.CREATED_DATE,'YYYY-MM-DD') FAIL_DATE,-----战败日期
                    C_SERIES.COMP_CARSERIES_CODE FAIL_CAR_SERIES_CODE,-----战败车系CODE
                    C_SERIES.COMP_CARSERIES_NAME FAIL_CAR_SERIES,-----战败车系
                    F_REASON.LOOKUP_VALUE_NAME FAIL_REASON,------战败原因
                    VISIT.LOST_FAILER_REMARK,-------战败说明
                                        VISIT.AUDIT_STATUS,----审核状态CODE
                                        DECODE(TO_NUMBER(VISIT.AUDIT_STATUS),'0','未审核','1','审核通过','2','驳回','3','自动审核')  STATUS,/*审核状态*/
                    TO_CHAR(VISIT.AUDIT_DATE,'YYYY-MM-DD') AUDIT_DATE----审核日期
                    FROM T_MDM_BU_VISIT_RESULT VISIT
                    INNER JOIN T_MDM_ORG_DLR DLR
                         ON DLR.DLR_ID=VISIT.DLR_ID
                    INNER JOIN T_MDM_DLR_CUST_INTENT CUST
                          ON CUST.INTENT_CUST_NO=VISIT.INTENT_CUST_ID
                    INNER JOIN T_MDM_DLR_CUST_INFO INFO
                          ON INFO.DLR_CUST_NO=CUST.DLR_CUST_NO
                    /*INNER JOIN T_MDM_VE_CAR_CONFIG CFG --车型配置--
                          ON CFG.SMALL_CAR_TYPE_ID=VISIT.INTENT_CAR_TYPE_ID*/
                    INNER JOIN T_MDM_SMALL_CAR_TYPE S_TYPE /*车型小类*/
                          ON S_TYPE.SMALL_CAR_TYPE_CODE = VISIT.INTENT_CAR_TYPE_CODE
                    
                    INNER JOIN T_MDM_COMP_CAR_TYPE C_TYPE /*竞争车型*/
                          /*ON C_TYPE.COMP_CARTYPE_ID=VISIT.FAILER_CAR_TYPE_ID*/
                          ON C_TYPE.COMP_CARTYPE_CODE = VISIT.FAILER_CAR_TYPE_CODE
                    INNER JOIN T_MDM_COMP_CAR_SERIES C_SERIES/*竞争车系*/
                          ON C_SERIES.COMP_CARSERIES_ID=C_TYPE.COMP_CARSERIES_ID
                    INNER JOIN (SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME
                                       FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0069')  F_REASON
                                       ON F_REASON.LOOKUP_VALUE_CODE=VISIT.LOST_FAILER_REASON_ID
                    INNER JOIN (SELECT T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME
                                       FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0062')  ACT_SUB
                                       ON ACT_SUB.LOOKUP_VALUE_CODE=VISIT.RESULT_TYPE
                    WHERE 1=1
                    AND VISIT.INTENT_LEVEL='F' ");

            // Each filter is skipped when its key is missing or its value is empty; a key that is
            // present with a null value makes ToString throw.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "VISIT.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("INTENT_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["INTENT_CAR_TYPE_CODE"].ToString()))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_CAR_TYPE_CODE"].ToString(), "VISIT.INTENT_CAR_TYPE_CODE", 600));
            }
            if (dicParam.ContainsKey("LOST_FAILER_REASON_ID") && !string.IsNullOrEmpty(dicParam["LOST_FAILER_REASON_ID"].ToString()))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["LOST_FAILER_REASON_ID"].ToString(), "VISIT.LOST_FAILER_REASON_ID", 600));
            }
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                // The start bound is inclusive; the value is bound as a parameter rather than
                // written into the SQL text.
                sqlQuery.Sql("START_DATE", "  AND VISIT.CREATED_DATE >= TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.DbType_String);
                param.Add("START_DATE", dicParam["START_DATE"].ToString());
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // The +1 makes the bound exclusive of the next day, so records created at any time
                // on END_DATE are included.
                sqlQuery.Sql("END_DATE", "  AND VISIT.CREATED_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.DbType_String);
                param.Add("END_DATE", dicParam["END_DATE"].ToString());
            }
            // Only param, holding the dates, reaches Query, which runs inside the caller's
            // transaction.
            dtResult = sqlQuery.Query(param, tran);
            dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
        }
        #endregion

        #endregion
    }
}
