/*
 * Reads dealer and customer-class lookups and lists completed sales orders with the recommender
 * details stored on each buyer's intent record. It also writes new recommender details onto one
 * intent record and then runs a stored procedure, and it searches car-owner customers who have a
 * service record at their dealer. The query methods pass no transaction, while the save runs its
 * update on the caller's transaction. In the two searches, a filter is added only when its key is
 * present and non-empty, so missing or blank keys widen the result.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Sale.Customer
{
    /// <summary>
    /// 二网保有客户回访
    /// </summary>
    public class DSecDlrCustRecommend
    {
        /// <summary>
        /// 初始化查询所需要的数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitCustRecommand(IDictionary<string, string> dicParam)
        {

            // Builds two lookups. DT_RESULT holds the dealer given by DLR_ID together with every
            // dealer whose parent is that dealer, and DT_TYPE holds all customer classes as code
            // and name. DLR_ID is read by index, so dicParam must contain it.
            IDictionary<string, object> dicSearch = new Dictionary<string, object>();
            SqlQueryParser dsp = new SqlQueryParser();

            // The parser is reused for both statements, so Clear comes before each new SQL text.
            dsp.Clear();
            dsp.Sql(@"SELECT t.dlr_id,t.dlr_short_name FROM t_mdm_org_dlr t where 1=1
                and (t.dlr_id=@DLR_ID or t.parent_dlr_id=@DLR_ID)");
            DataTable dt = dsp.Query(new Dictionary<string, string>() { { "DLR_ID", dicParam["DLR_ID"] } }, null);
            dicSearch["DT_RESULT"] = dt;
            dt = null;

            dsp.Clear();
            dsp.Sql(@"SELECT t.CUST_CLASS_CODE,t.CUST_TYPE_NAME FROM T_MDM_CUST_CLASS t ");
            dt = dsp.Query(new Dictionary<string, string>() { });
            dicSearch["DT_TYPE"] = dt;

            return dicSearch;
        }

        /// <summary>
        /// 查询初始化数据
        /// </summary>
        /// <param name="dicParam"></param>
        public IDictionary<string, object> QuerySecDlrCustRecommend(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicSearch = new Dictionary<string, object>();
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Lists sales order details with state '05', sale type '2' and abnormal type '0', each
            // with its dealer, buyer and the recommender fields of the buyer's intent record. The
            // intent is matched through T_VE_BU_SALE_ORDER_LOG, whose LINK_ORDER_ID must equal
            // INTENT_CUST_NO, so a buyer with several intents yields only the one linked to this
            // order. CUST_ADDR takes the person address and falls back to the company address
            // through NVL. RETAIN_NAME is null when RETAIN_RECOMMEND_CODE matches no enabled
            // customer.
            sqlQuery.Sql(@"SELECT 
                   /*+ leading(C A B) use_nl(A B) no_use_merge(DLR)*/
                   ROWNUM,
                   DLR.DLR_SHORT_NAME,
                   DLR.DLR_ID,
                   C.CUST_CLASS_CODE,
                   B.SALE_ORDER_CODE,
                   C.DLR_CUST_NO,
                   CT.INTENT_CUST_NO,
                   CT.RETAIN_RECOMMEND_CODE,
                   CT.RETAIN_RECOMMEND_CARD_CODE,
                   CT.RETAIN_RELATION_CODE,
                   CT.INTRODUCER,
                   CT.INTRODUCER_SEX,
                   CT.INTRODUCER_PHONE,
                   CT.INTRODUCER_TYPE,
                   a.CAR_CUST_ID,
                   C.CUST_NAME,
                   C.PHONE,
                   C.CRED_NO,
                   (SELECT CT.CUST_TYPE_NAME
                      FROM T_MDM_CUST_CLASS CT
                     WHERE CT.CUST_CLASS_CODE = C.CUST_CLASS_CODE) CUST_TYPE,
                   A.SALE_CONTRACT_CODE,
                   TO_CHAR(C.CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS') CREATED_DATE,
                   NVL(D_ADDR.ADDR_PROVINCE || D_ADDR.ADDR_CITY || D_ADDR.ADDR_COUNTY ||
                       D_ADDR.ADDR_STREET,
                       E_ADDR.ADDR_PROVINCE || E_ADDR.ADDR_CITY || E_ADDR.ADDR_COUNTY ||
                       E_ADDR.ADDR_STREET) CUST_ADDR,
                   (SELECT EMP.EMP_NAME
                      FROM T_MDM_ORG_EMPLOYEE EMP
                     WHERE EMP.EMP_ID = B.CA_EMP_ID
                       AND EMP.IS_ENABLE = '1') CA_NAME,
                       DC.CUST_NAME as RETAIN_NAME
              FROM T_VE_BU_SALE_ORDER_D A
              JOIN T_VE_BU_SALE_ORDER B
                ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
               AND A.IS_ENABLE = '1'
               AND B.IS_ENABLE = '1'
              JOIN T_MDM_DLR_CUST_INFO C
                ON a.car_cust_id  = C.DLR_CUST_NO
               AND C.IS_ENABLE = '1'
              JOIN T_MDM_ORG_DLR DLR
                ON DLR.DLR_ID = C.DLR_ID
              JOIN T_VE_BU_SALE_ORDER_LOG LG
                ON LG.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID
              JOIN T_MDM_DLR_CUST_INTENT CT
                ON CT.DLR_CUST_NO = C.DLR_CUST_NO
               AND A.car_cust_id = CT.DLR_CUST_NO 
               AND CT.INTENT_CUST_NO=LG.LINK_ORDER_ID
               AND CT.IS_ENABLE = '1'
              /*JOIN T_MDM_DLR_CUST_INTENT CT
                ON CT.DLR_CUST_NO = C.DLR_CUST_NO
               \*AND A.car_cust_id = CT.DLR_CUST_NO 一个客户可对应多个意向 所以这里取意向客户id关联*\
               AND b.buy_cust_id = CT.DLR_CUST_NO
               and CT.intent_cust_type = '2'
               AND CT.IS_ENABLE = '1'*/
              LEFT JOIN T_MDM_DLR_CUST_PERSON D
                ON C.DLR_CUST_NO = D.DLR_CUST_NO
               AND C.CUST_CLASS_CODE = '0'
               AND D.IS_ENABLE = '1'
              LEFT JOIN T_MDM_DLR_CUST_ADDR D_ADDR
                ON D_ADDR.DLR_CUST_NO = D.DLR_CUST_NO
               AND D_ADDR.IS_ENABLE = '1'
              LEFT JOIN T_MDM_DLR_CUST_COMP E
                ON C.DLR_CUST_NO = E.DLR_CUST_NO
               AND E.IS_ENABLE = '1'
              LEFT JOIN T_MDM_DLR_CUST_ADDR E_ADDR
                ON E_ADDR.DLR_CUST_NO = E.DLR_CUST_NO
               AND E_ADDR.IS_ENABLE = '1'
              left join t_mdm_dlr_cust_info dc
                on dc.dlr_cust_no = CT.RETAIN_RECOMMEND_CODE
                and dc.is_enable='1'
             WHERE A.SALE_ORDER_STATE = '05'
               AND B.SALE_TYPE_ID = '2'
               AND A.ABNORMAL_TYPE = '0'
               --AND NVL(CT.RETAIN_RECOMMEND_CODE, '0') = '0' 
");
            // All optional filters below come before the ORDER BY that is added last.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlQuery.Sql("DLR_ID", " AND c.DLR_ID=@DLR_ID", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "c.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicParam["CUST_TYPE"]))
            {
                sqlQuery.Sql("CUST_TYPE", " AND C.CUST_CLASS_CODE=@CUST_TYPE", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                sqlQuery.Like("CUST_NAME", " AND C.CUST_NAME LIKE @CUST_NAME", PercentSignStyle.NoLeftNoRight);
            }
            if (dicParam.ContainsKey("PHONE") && !string.IsNullOrEmpty(dicParam["PHONE"]))
            {
                sqlQuery.Like("PHONE", " AND C.PHONE LIKE @PHONE", PercentSignStyle.NoLeftNoRight);
            }
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
            {
                // START_DATE is parsed as YYYY-MM-DD, so the bound is midnight at the start of
                // that day.
                sqlQuery.Sql("START_DATE", " AND C.CREATED_DATE >=TO_DATE(@START_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
            {
                // Adding 1 to the parsed END_DATE moves the bound to midnight of the next day. For
                // an END_DATE of day D, a customer created at 18:30 on D still passes because that
                // is before 00:00 on D+1.
                sqlQuery.Sql("END_DATE", " AND C.CREATED_DATE <=TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.VarChar);
            }
            sqlQuery.Sql(" order by a.sub_sale_order_code desc");
            // This is a paged query without a transaction, and dicParam supplies the filter
            // values.
            dicSearch = sqlQuery.QueryPage(dicParam);
            return dicSearch;
        }

        /// <summary>
        /// 设置二网保有客户回访 保存
        /// </summary>
        /// <param name="dicParam"></param>
        public IDictionary<string, object> SetSecDlrCustRecommend(IDictionary<string, object> dicParam,DbTransaction tran)
        {
            // Saves recommender details onto one intent record and then calls a stored procedure
            // for the dealer and sales order. The procedure runs only after the update has changed
            // at least one row.
            IDictionary<string, object> dicSearch = new Dictionary<string, object>();

            #region 修改意向客户
            // The row is matched on INTENT_CUST_NO alone, with no UPDATE_CONTROL_ID check.
            // CUSTOMER_SOURCE is fixed to '2', and LAST_UPDATED_DATE and UPDATE_CONTROL_ID are
            // reset to their column defaults.
            string strSql = @" UPDATE T_MDM_DLR_CUST_INTENT
            SET RETAIN_RECOMMEND_CODE   = @RETAIN_RECOMMEND_CODE, /*推荐客户ID*/
                RETAIN_RELATION_CODE    =@RETAIN_RELATION_CODE,
                RETAIN_RECOMMEND_CARD_CODE = @RETAIN_RECOMMEND_CARD_CODE, /*保有客户会员卡号 */
                INTRODUCER       = @INTRODUCER, /*介绍人 */
                INTRODUCER_SEX   = @INTRODUCER_SEX, /*介绍性别*/
                INTRODUCER_PHONE = @INTRODUCER_PHONE, /*介绍人电话*/
                INTRODUCER_TYPE  = @INTRODUCER_TYPE, /*推荐人关系*/
                MODIFIER         =@USER_ID,
                CUSTOMER_SOURCE  ='2',
                LAST_UPDATED_DATE=DEFAULT,
                UPDATE_CONTROL_ID=DEFAULT
          WHERE INTENT_CUST_NO = @INTENT_CUST_NO /*意向客户ID*/";
            // The nine names listed are exactly the @ parameters of the statement.
            int upLen = SqlQueryParser.Update(strSql, dicParam, tran, "RETAIN_RECOMMEND_CODE", "RETAIN_RELATION_CODE",
                "RETAIN_RECOMMEND_CARD_CODE", "INTRODUCER"
                , "INTRODUCER_SEX", "INTRODUCER_PHONE", "INTRODUCER_TYPE", "USER_ID", "INTENT_CUST_NO");
            // An INTENT_CUST_NO that matches nothing raises DataAccessException, so the stored
            // procedure is never reached.
            if (upLen <= 0)
            {
                throw new DataAccessException("更新意向客户信息失败！");
            }
            #endregion

            #region 调用存储过程
            // The descriptor gives the procedure name, then four VARCHAR2 input parameters with
            // sizes, and ends with executeNonQuery. storData supplies their values in the same
            // order.
            string storName =
             @"P_ME_UNDIRCT_MEMBERINFO-V_NET_CODE:VARCHAR2:INPUT:36,
                                                  V_KEY_STR:VARCHAR2:INPUT:50,
                                                V_KEY2_STR:VARCHAR2:INPUT:50,
                                                V_KEY3_STR:VARCHAR2:INPUT:50:1024-executeNonQuery";
            // DLR_CODE and SALE_ORDER_CODE must be present and non-null because ToString is called
            // on them. The last two inputs are empty strings.
            string[] storData = { dicParam["DLR_CODE"].ToString(), dicParam["SALE_ORDER_CODE"].ToString(), "", "" };
            // A new GUID is written into the caller's dicParam under StaticConstant.UNIQUE_FLAG
            // and passed to the call, so the caller's dictionary still holds it after return.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            // CallStoredProcedure gets no transaction argument here. Its result is cast to
            // Dictionary<string, object>, which throws InvalidCastException for any other type.
            dicSearch = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(storName,storData
                , dicParam[StaticConstant.UNIQUE_FLAG].ToString());
            #endregion

            // FLAG is added only on success, because earlier failures throw instead of returning.
            dicSearch["FLAG"] = "1";
            return dicSearch;
        }

        /// <summary>
        /// 二网新增登录查询保有客户
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaveCustInfo(IDictionary<string, string> dicParam)
        {
            // Searches car-owner customers, keeping only owners whose VIN has an enabled service
            // record at the customer's own dealer. Each row adds the car's VIN, its plate and any
            // enabled card in state '0'.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The join is wrapped as A so the outer WHERE can filter on the computed CAR_NO and
            // the text CREATE_DATE, which Oracle cannot reference by alias at the level that
            // defines them. For the same reason, the filters below use the unqualified alias
            // names.
            sqlQuery.Sql(@"
                    SELECT ROWNUM, A.*
              FROM (SELECT B.DLR_ID,
                           K.DLR_CUST_NO,
                           /*CI.INTENT_CUST_NO,*/
                           (SELECT CT.CUST_TYPE_NAME
                                  FROM T_MDM_CUST_CLASS CT
                                 WHERE CT.CUST_CLASS_CODE = B.CUST_CLASS_CODE) CUST_TYPE,
                           B.CUST_CLASS_CODE,
                           B.PHONE,
                           B.CUST_NAME,
                           TO_CHAR(B.CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS') AS CREATE_DATE,
                           B.GENDER_CODE,
                           E.VIN,
                           M.IC_CARD_NO,
                           E.CAR_LICENSE_FIRSTSECT||E.CAR_LICENSE CAR_NO
                      FROM T_MDM_DLR_CAROWNER_CUST K
                     INNER JOIN T_MDM_DLR_CUST_INFO B
                        ON K.DLR_CUST_NO = B.DLR_CUST_NO
                    /*   INNER JOIN T_MDM_DLR_CUST_INTENT CI 保有客户不一定要在专营店留档，异店维修也能成为保有客户
                        ON CI.DLR_CUST_NO = K.DLR_CUST_NO*/
                      JOIN t_mdm_dlr_car_service CI /*售后车的表里有数据就可以了*/
                        ON CI.VIN=K.VIN
                        AND B.DLR_ID=CI.DLR_ID
                      LEFT JOIN T_MDM_DLR_CUST_PERSON C
                        ON B.DLR_CUST_NO = C.DLR_CUST_NO
                       AND B.CUST_CLASS_CODE = '0'
                      LEFT JOIN T_MDM_DLR_CUST_COMP D
                        ON B.DLR_CUST_NO = D.DLR_CUST_NO
                       AND B.CUST_CLASS_CODE = '1'
                     INNER JOIN T_MDM_CAR E
                        ON E.VIN = K.VIN
                       --AND E. = K.NET_CODE
                      LEFT JOIN T_MDM_DCRM_CARD_INFO M
                        ON M.VIN = E.VIN
                        AND M.STATE='0'
                        AND M.IS_ENABLE='1'
                     WHERE K.IS_ENABLE = '1'
                           AND B.IS_ENABLE='1'
                           AND CI.IS_ENABLE='1') A
             WHERE 1 = 1
                     --AND A.CUST_NAME LIKE '%#CUST_NAME#%'
                     --AND A.PHONE LIKE '%#MOBILE#%'
                     --AND CAR_NO LIKE  '%#CAR_NO#%'
                    ");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlQuery.Sql("DLR_ID", " AND DLR_ID=@DLR_ID", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("DLR_CUST_NO") && !string.IsNullOrEmpty(dicParam["DLR_CUST_NO"]))
            {
                sqlQuery.Sql("DLR_CUST_NO", " AND DLR_CUST_NO=@DLR_CUST_NO", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("CUST_CLASS_CODE") && !string.IsNullOrEmpty(dicParam["CUST_CLASS_CODE"]))
            {
                sqlQuery.Sql("CUST_CLASS_CODE", " AND CUST_CLASS_CODE=@CUST_CLASS_CODE", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("CAR_NO") && !string.IsNullOrEmpty(dicParam["CAR_NO"]))
            {
                sqlQuery.Like("CAR_NO", " AND CAR_NO LIKE @CAR_NO", PercentSignStyle.NoLeftNoRight);
            }
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                sqlQuery.Like("CUST_NAME", " AND CUST_NAME LIKE @CUST_NAME", PercentSignStyle.NoLeftNoRight);
            }
            if (dicParam.ContainsKey("PHONE") && !string.IsNullOrEmpty(dicParam["PHONE"]))
            {
                sqlQuery.Like("PHONE", " AND PHONE LIKE @PHONE", PercentSignStyle.NoLeftNoRight);
            }
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
            {
                // CREATE_DATE is text at this level, so it is parsed back with the format it was
                // printed in. As in the order query, START_DATE counts from midnight of that day
                // and END_DATE plus 1 reaches midnight of the next day.
                sqlQuery.Sql("START_DATE", " AND TO_DATE(CREATE_DATE,'YYYY-MM-DD HH24:MI:SS') >=TO_DATE(@START_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
            {
                sqlQuery.Sql("END_DATE", " AND TO_DATE(CREATE_DATE,'YYYY-MM-DD HH24:MI:SS') <=TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.VarChar);
            }
            // This query is not paged. DT_RESULT is set only when a row is found, so an empty
            // search returns an empty dictionary and callers must check for the key.
            DataTable dt = sqlQuery.Query(dicParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                dicResult["DT_RESULT"] = dt;
            }
            return dicResult;
        }

    }
}
