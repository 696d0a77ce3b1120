/*
 * Builds and runs one Oracle query that lists vehicles from sale orders of types 4, 5 and 6, then
 * returns either the whole result or a page of it. The SQL is two SELECTs with identical columns
 * and joins, combined by UNION ALL. The first SELECT takes detail rows in states '03' and '05',
 * the second those in state '04'. Each branch gets the same optional filters from dicParam,
 * because a WHERE clause applies only to its own branch. The dealer condition is computed once and
 * appended to both branches. ToSqlInList builds the quoted IN lists used by the brand-list and
 * colour filters.
 */
using System;
using System.Collections.Generic;

using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields, so each call to QueryBigCustSaleList builds a fresh query.
    /// </summary>
    public class DBigCustSaleListReport
    {
        /// <summary>
        /// Reads these keys from dicParam: CAR_BRAND_CODE, CAR_BRAND_CODE_LIST, DLR_ID, USER_ID,
        /// CAR_CONFIG_ID, CAR_COLOR_ID, CUST_NAME, DATE_TYPE, BEGIN_DATE, END_DATE and IS_PAGE. The
        /// whole dictionary is then handed on to Query or QueryPage.
        /// </summary>
        public IDictionary<string, object> QueryBigCustSaleList(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // In the ADDR subquery the ORDER BY runs in the inner query before ROWNUM = 1 filters,
            // so each customer gets the address with the latest CREATED_DATE. Because E is LEFT
            // JOINed, orders with no matching customer row still appear, with null customer
            // columns. The text ends inside the WHERE clause, so every filter appended after it
            // starts with " AND".
            sqlQuery.Sql(@"SELECT D.CAR_BRAND_CN,
                               D.CAR_SERIES_CNCODE,
                               D.BASE_SERIES_CNCODE,
                               D.SMALL_CAR_TYPE_CODE,
                               D.CAR_CONFIG_CODE,
                               D.CAR_COLOR_NAMECODE,
                               D.CAR_INCOLOR_NAMECODE,
                               A.VIN,
                               F.DLR_SHORT_NAME,
                               TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD') AS OUT_DATE,
                               TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD') AS OUT_DATE1,
                               /*       TO_CHAR(B.delivery_date, 'YYYY-MM-DD') AS OUT_DATE,
                                      TO_CHAR(B.delivery_date, 'YYYY-MM-DD') AS OUT_DATE1,*/
                               C.ENGINE_NO,
                               C.QUALIFIED_CERT_NO,
                               C.CAR_LICENSE,
                               DECODE(M.BUY_TYPE_ID, '1', '一次性付款', '2', '按揭付款') AS PAYTYPE,
                               M.BUY_CUST_ID,
                               E.CUST_NAME,
                               E.CUST_NAME AS OWNER,
                               DECODE(E.GENDER_CODE, '0', '女', '1', '男') AS SEXY,
                               TO_CHAR(E.BIRTH_DATE, 'YYYY-MM-DD') AS BIRTH_DATE,
                               (SELECT T.LOOKUP_VALUE_NAME
                                  FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'DB0009'
                                   AND T.LOOKUP_VALUE_CODE = M.BUY_USER_ID) AS BUY_USER,
                               E.PHONE,
                               (SELECT ADDR
                                  FROM (SELECT ADDR, DLR_CUST_NO
                                          FROM MDM.T_MDM_DLR_CUST_ADDR
                                         ORDER BY CREATED_DATE DESC)
                                 WHERE DLR_CUST_NO = E.DLR_CUST_NO
                                   AND ROWNUM = 1) AS ADDR,
                               (SELECT CUST_TYPE_NAME
                                  FROM MDM.t_mdm_cust_class
                                 WHERE CUST_CLASS_CODE = e.cust_class_code) AS CUST_TYPE
                          FROM VE.T_VE_BU_SALE_ORDER_D A
                         INNER JOIN VE.T_VE_BU_SALE_ORDER M ON A.SALE_ORDER_ID = M.SALE_ORDER_ID
                        /* INNER JOIN (select *
                                       from (select t.vin,
                                                    t.delivery_date,
                                                    row_number() over(partition by t.vin order by t.delivery_date desc) r
                                               from ve.t_ve_bu_deliver_feat_report t
                                              where t.feat_type <> '4') tm
                                      where tm.r = 1) B ON a.vin = b.vin*/
                         INNER JOIN MDM.T_MDM_DLR_CAR C ON C.VIN = A.VIN
                                                       AND C.IS_ENABLE = '1'
                         INNER JOIN CYVATRA.V_VE_OEM_PRODUCT_MV D ON D.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                                             AND D.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                             AND D.CAR_INCOLOR_ID =
                                                                 C.CAR_INCOLOR_ID
                          LEFT JOIN MDM.T_MDM_DLR_CUST_INFO E ON E.DLR_CUST_NO = M.BUY_CUST_ID
                         INNER JOIN MDM.T_MDM_ORG_DLR F ON F.DLR_ID = A.DELIVERY_DLR_ID
                         WHERE M.SALE_TYPE_ID IN ('4', '5', '6') --PV大客户代交车,本店大客户、异店大客户
                           AND A.SALE_ORDER_STATE IN ('03', '05') --已出库、已交车
                           AND NVL(A.ABNORMAL_TYPE, '0') = '0'");
            // Each filter is added only when its key exists and its value is non-empty. Single
            // quotes are doubled so the value stays inside one SQL literal.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql(" AND D.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].ToString().Trim().Replace("'", "''") + "'");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The list is split on commas, and each item is trimmed and stripped of outer
                // quotes before it is quoted. For example, "'A', B" becomes 'A','B'.
                sqlQuery.Sql(" AND D.CAR_BRAND_CODE IN ( " + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"].ToString().Trim().Split(','), true) + ")");
            }
            // Filled once here and appended to both UNION branches, so QueryUserDealer runs at
            // most once per call.
            string dealerCondition;
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // An explicit DLR_ID takes priority over the user's authorised dealers. The
                // condition is built on A.SALE_DLR_ID.
                dealerCondition = StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.SALE_DLR_ID", 600);
            }
            else
            {
                //经销商条件--必然存在  
                DCommonRule rule = new DCommonRule();
                IDictionary<string, string> dicUserRole = new Dictionary<string, string>();
                // USER_ID is read without a ContainsKey check, so it must be present whenever
                // DLR_ID is missing or empty.
                dicUserRole["USER_ID"] = dicParam["USER_ID"];
                // The dealer string returned for the user goes through the same condition builder
                // as an explicit DLR_ID.
                string strAuthDlr = rule.QueryUserDealer(dicUserRole);
                dealerCondition = StringHelper.GetQueryConditionUseOr(strAuthDlr, "A.SALE_DLR_ID", 600);

            }
            // Appended as returned, with no " AND" added here, unlike the inline filters.
            sqlQuery.Sql(dealerCondition);
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // Colour ids are split on the three-character separator "','" and are not unquoted
                // or trimmed. So "A','B" gives 'A','B', while "A,B" stays one item, 'A,B'.
                sqlQuery.Sql(" AND D.CAR_COLOR_ID IN ( " + ToSqlInList(dicParam["CAR_COLOR_ID"].ToString().Trim().Split(new string[] { "','" }, StringSplitOptions.None), false) + ")");
            }
            if (dicParam.ContainsKey("CUST_NAME") && !StringHelper.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                // Matches the name anywhere in CUST_NAME because of the leading and trailing %. A
                // % or _ typed by the caller also acts as a LIKE wildcard.
                sqlQuery.Sql(" AND E.CUST_NAME LIKE '%" + dicParam["CUST_NAME"].ToString().Trim().Replace("'", "''") + "%'");
            }
            // DATE_TYPE "1" filters on the detail row's LAST_UPDATED_DATE, and "2" filters on the
            // order's CREATED_DATE. A missing key or any other value adds no date filter, even
            // when BEGIN_DATE or END_DATE is given.
            if (dicParam.ContainsKey("DATE_TYPE") && dicParam["DATE_TYPE"].ToString().Trim() == "1")
            {
                if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "")
                {
                    // BEGIN_DATE must be in YYYY-MM-DD form or TO_DATE fails when the query runs.
                    // The bound includes that whole day from midnight.
                    sqlQuery.Sql(" AND A.LAST_UPDATED_DATE >=TO_DATE('" + dicParam["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')");
                }
                if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "")
                {
                    // The upper bound is midnight of END_DATE plus one day, and exclusive, so
                    // every time on the END_DATE day itself is included.
                    sqlQuery.Sql(" AND A.LAST_UPDATED_DATE <TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')+1");
                }
            }
            if (dicParam.ContainsKey("DATE_TYPE") && dicParam["DATE_TYPE"].ToString().Trim() == "2")
            {
                if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "")
                {
                    // Same date handling as the DATE_TYPE "1" block, but applied to the order
                    // header's CREATED_DATE.
                    sqlQuery.Sql(" AND M.CREATED_DATE >=TO_DATE('" + dicParam["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')");
                }
                if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND M.CREATED_DATE <TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')+1");
                }
            }
            // UNION ALL needs the same column count and order as the first SELECT, so the two
            // column lists must be changed together. Each detail row has a single
            // SALE_ORDER_STATE, so it can match at most one branch, and keeping duplicates adds no
            // repeated rows.
            sqlQuery.Sql(@"       UNION ALL
                                SELECT D.CAR_BRAND_CN,
                                       D.CAR_SERIES_CNCODE,
                                       D.BASE_SERIES_CNCODE,
                                       D.SMALL_CAR_TYPE_CODE,
                                       D.CAR_CONFIG_CODE,
                                       D.CAR_COLOR_NAMECODE,
                                       D.CAR_INCOLOR_NAMECODE,
                                       A.VIN,
                                       F.DLR_SHORT_NAME,
                                       TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD') AS OUT_DATE,
                                       TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD') AS OUT_DATE1,
                                       /*       TO_CHAR(B.delivery_date, 'YYYY-MM-DD') AS OUT_DATE,
                                              TO_CHAR(B.delivery_date, 'YYYY-MM-DD') AS OUT_DATE1,*/
                                       C.ENGINE_NO,
                                       C.QUALIFIED_CERT_NO,
                                       C.CAR_LICENSE,
                                       DECODE(M.BUY_TYPE_ID, '1', '一次性付款', '2', '按揭付款') AS PAYTYPE,
                                       M.BUY_CUST_ID,
                                       E.CUST_NAME,
                                       E.CUST_NAME AS OWNER,
                                       DECODE(E.GENDER_CODE, '0', '女', '1', '男') AS SEXY,
                                       TO_CHAR(E.BIRTH_DATE, 'YYYY-MM-DD') AS BIRTH_DATE,
                                       (SELECT T.LOOKUP_VALUE_NAME
                                          FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE T
                                         WHERE T.LOOKUP_TYPE_CODE = 'DB0009'
                                           AND T.LOOKUP_VALUE_CODE = M.BUY_USER_ID) AS BUY_USER,
                                       E.PHONE,
                                       (SELECT ADDR
                                          FROM (SELECT ADDR, DLR_CUST_NO
                                                  FROM MDM.T_MDM_DLR_CUST_ADDR
                                                 ORDER BY CREATED_DATE DESC)
                                         WHERE DLR_CUST_NO = E.DLR_CUST_NO
                                           AND ROWNUM = 1) AS ADDR,
                                       (SELECT CUST_TYPE_NAME
                                          FROM MDM.t_mdm_cust_class
                                         WHERE CUST_CLASS_CODE = e.cust_class_code) AS CUST_TYPE
                                  FROM VE.T_VE_BU_SALE_ORDER_D A
                                 INNER JOIN VE.T_VE_BU_SALE_ORDER M ON A.SALE_ORDER_ID = M.SALE_ORDER_ID
                                /* INNER JOIN (select *
                                               from (select t.vin,
                                                            t.delivery_date,
                                                            row_number() over(partition by t.vin order by t.delivery_date desc) r
                                                       from ve.t_ve_bu_deliver_feat_report t
                                                      where t.feat_type <> '4') tm
                                              where tm.r = 1) B ON a.vin = b.vin*/
                                 INNER JOIN MDM.T_MDM_DLR_CAR C ON C.VIN = A.VIN
                                                               AND C.IS_ENABLE = '1'
                                 INNER JOIN CYVATRA.V_VE_OEM_PRODUCT_MV D ON D.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                                                     AND D.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                                     AND D.CAR_INCOLOR_ID =
                                                                         C.CAR_INCOLOR_ID
                                  LEFT JOIN MDM.T_MDM_DLR_CUST_INFO E ON E.DLR_CUST_NO = M.BUY_CUST_ID
                                 INNER JOIN MDM.T_MDM_ORG_DLR F ON F.DLR_ID = A.DELIVERY_DLR_ID
                                 WHERE M.SALE_TYPE_ID IN ('4', '5', '6') --PV大客户代交车,本店大客户、异店大客户
                                   AND A.SALE_ORDER_STATE = '04' --预交车
                                   AND NVL(A.ABNORMAL_TYPE, '0') = '0'");
            // The filters from here down repeat those of the first branch, because conditions
            // added before UNION ALL do not reach this SELECT. Any filter changed above must be
            // changed here too, or the two parts of the result will disagree.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql(" AND D.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].ToString().Trim().Replace("'", "''") + "'");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQuery.Sql(" AND D.CAR_BRAND_CODE IN ( " + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"].ToString().Trim().Split(','), true) + ")");
            }
            // Reuses the dealer condition computed for the first branch, so both branches see the
            // same set of dealers.
            sqlQuery.Sql(dealerCondition);
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // Same split on "','" as in the first branch, with items kept verbatim.
                sqlQuery.Sql(" AND D.CAR_COLOR_ID IN ( " + ToSqlInList(dicParam["CAR_COLOR_ID"].ToString().Trim().Split(new string[] { "','" }, StringSplitOptions.None), false) + ")");
            }
            if (dicParam.ContainsKey("CUST_NAME") && !StringHelper.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                sqlQuery.Sql(" AND E.CUST_NAME LIKE '%" + dicParam["CUST_NAME"].ToString().Trim().Replace("'", "''") + "%'");
            }
            // Same DATE_TYPE choice as above, applied to this branch's rows.
            if (dicParam.ContainsKey("DATE_TYPE") && dicParam["DATE_TYPE"].ToString().Trim() == "1")
            {
                if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND A.LAST_UPDATED_DATE >=TO_DATE('" + dicParam["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')");
                }
                if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND A.LAST_UPDATED_DATE <TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')+1");
                }
            }
            if (dicParam.ContainsKey("DATE_TYPE") && dicParam["DATE_TYPE"].ToString().Trim() == "2")
            {
                if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND M.CREATED_DATE >=TO_DATE('" + dicParam["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')");
                }
                if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "")
                {
                    sqlQuery.Sql(" AND M.CREATED_DATE <TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM-DD')+1");
                }
            }
            // Only an IS_PAGE of exactly "FALSE", uppercase and untrimmed, returns the full
            // result. A missing key, "false" or any other value takes the paged path.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("IS_PAGE")) && dicParam.SafeGet("IS_PAGE") == "FALSE") //不用分页
            {
                // Returns every matching row from both branches in one table.
                DataTable dt = sqlQuery.Query(dicParam);
                IDictionary<string, object> returnValue = new Dictionary<string, object>();
                // Wraps the table with a success flag of "1" and a completion message, with the
                // table stored under DT_RESULT.
                returnValue[MessageType.消息返回标记] = "1";
                returnValue[MessageType.用户提醒信息] = "查询完成";
                returnValue[StaticConstant.DT_RESULT] = dt;
                return returnValue;
            }
            else
            {
                // Returns QueryPage's dictionary as it is, so the paged and unpaged paths may
                // return different key sets.
                return sqlQuery.QueryPage(dicParam);
            }

        }

        /// <summary>
        /// Quotes each value and doubles any single quote inside it, then joins the items with
        /// commas. For example, ["x'y", "z"] gives 'x''y','z'. Callers pass the result of
        /// string.Split, which always yields at least one item, so the IN list is never empty.
        /// </summary>
        private static string ToSqlInList(string[] values, bool unquote)
        {
            List<string> items = new List<string>();
            foreach (string value in values)
            {
                // With unquote set, surrounding spaces and outer single quotes are removed first.
                // Without it, the value is used verbatim, including any spaces.
                string item = unquote ? value.Trim().Trim('\'') : value;
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
