/*
 * Builds and runs an Oracle report query listing sold vehicles with their product, customer,
 * order, delivery, dealer, salesperson, owner and stock-in details. A fixed SELECT is opened
 * first, then optional filters taken from dicParam are appended to the same SqlQueryParser in
 * sequence. The parser then either pages the result or returns it whole in a success dictionary.
 * BuildInList turns a comma list into quoted SQL literals for the colour filters.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;
using System.Data.SqlClient;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 用户销售附件明细
    /// </summary>
    public class DCustSaleAffluxDetial
    {
        /// <summary>
        /// 用户销售附件明细查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCustSaleAffluxDetial(IDictionary<string, string> dicParam)
        {
            // The parser accumulates SQL text across successive Sql calls, so every later filter
            // must start with AND to extend the WHERE clause opened at the end of the base query.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Only order lines in state 04 or 05 are read. Inner joins drop a vehicle unless it
            // has a delivery report, car record, product row and an enabled stock-in row of type 1
            // to 5 at the parent dealer Q of the delivering dealer F. Several matching stock-in
            // rows yield one output row each. ORDER_STATE is a sales return whenever ABNORMAL_TYPE
            // is set and not '0'; otherwise DEL_TYPE 33 gives pre-delivered, 0 gives delivered,
            // and any other value gives NULL. The address and zip subqueries sort in an inner view
            // before applying ROWNUM = 1, so each customer's most recently created address is
            // picked rather than an arbitrary row.
            sqlParser.Sql(@"SELECT D.CAR_BRAND_CN,
                               D.CAR_SERIES_CNCODE,
                               D.BASE_SERIES_CNCODE,
                               D.SMALL_CAR_TYPE_CODE,
                               D.CAR_CONFIG_CODE,
                               D.CAR_COLOR_NAMECODE,
                               D.CAR_INCOLOR_NAMECODE,
                               A.VIN,
                               C.ENGINE_NO,
                               C.QUALIFIED_CERT_NO,
                               C.CAR_LICENSE,
                               DECODE(M.BUY_TYPE_ID, '1', '一次性付款', '2', '按揭付款') AS PAYTYPE,
                               A.CAR_CUST_ID,
                               E.CUST_NAME,
                               DECODE(E.GENDER_CODE, '0', '女', '1', '男') AS SEXY,
                               TO_CHAR(E.BIRTH_DATE, 'YYYY-MM-DD') AS BIRTH_DATE,
                               DECODE(M.SALE_TYPE_ID, '1', '一般客户订单', '2' , '一般客户订单', '大客户订单') AS ORDER_TYPE,
                               (CASE
                                 WHEN E.CUST_CLASS_CODE = '0' THEN
                                  ''
                                 ELSE
                                  (SELECT VV.LOOKUP_VALUE_NAME
                                     FROM T_MDM_DLR_CUST_COMP CC, T_CYVATRA_LOOKUP_VALUE VV
                                    WHERE VV.LOOKUP_TYPE_CODE = 'DB0038'
                                      AND VV.LOOKUP_VALUE_CODE = CC.COMP_KIND_CODE
                                      AND CC.DLR_CUST_NO = E.DLR_CUST_NO)
                               END) AS JOB_NAME,
                               (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'DB0009'
                                   AND T.LOOKUP_VALUE_CODE = M.BUY_USER_ID) AS BUY_USER,
                               TO_CHAR(E.CREATED_DATE, 'YYYY-MM-DD') AS CDATE,
                               TO_CHAR(E.LAST_UPDATED_DATE, 'YYYY-MM-DD') AS MDATE,
                               TO_CHAR(M.CREATED_DATE, 'YYYY-MM-DD') AS ORDATE,
                               (CASE
                                 WHEN NVL(A.ABNORMAL_TYPE, '0') = '0' THEN
                                  DECODE(B.DEL_TYPE, '33', '预交车', '0', '已交车')
                                 ELSE
                                  '销退'
                               END) AS ORDER_STATE,
                               TO_CHAR(B.CREATED_DATE, 'YYYY-MM-DD') AS CCDATE,
                               TO_CHAR(NVL(A.ASSIGN_DATE, M.SALE_CONTRACT_DATE), 'YYYY-MM-DD') AS ADATE,
                               E.PHONE,
                               (SELECT ADDR
                                  FROM (SELECT ADDR, DLR_CUST_NO
                                          FROM T_MDM_DLR_CUST_ADDR
                                         ORDER BY CREATED_DATE DESC)
                                 WHERE DLR_CUST_NO = E.DLR_CUST_NO
                                   AND ROWNUM = 1) AS ADDR,
                               E.PHONE AS MOBILE,
                               (SELECT ADDR_ZIP
                                  FROM (SELECT ADDR_ZIP, DLR_CUST_NO
                                          FROM T_MDM_DLR_CUST_ADDR
                                         ORDER BY CREATED_DATE DESC)
                                 WHERE DLR_CUST_NO = E.DLR_CUST_NO
                                   AND ROWNUM = 1) AS ZIP,
                               Q.DLR_SHORT_NAME,
                               (SELECT EMP_NAME FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID = M.CA_EMP_ID) AS EMP_NAME,
                               (SELECT LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE
                                 WHERE LOOKUP_TYPE_CODE = 'VE0112'
                                   AND LOOKUP_VALUE_CODE = M.SALE_CHANNELS_ID) AS SALE_CHANNEL,
                               D.CAR_SALE_PRICE,
                               A.FACT_PRICE,
                               OW.CAR_OWNER_ID,
                               (SELECT CUST_NAME
                                  FROM T_MDM_DLR_CUST_INFO
                                 WHERE DLR_CUST_NO = OW.DLR_CUST_NO) OWNER_NAME,
                               A.ASSIGN_DATE,
                               M.CA_EMP_ID,
                               INS.IN_STOCK_DATE, /*验收入库时间*/
                               B.DELIVERY_DATE
                          FROM T_VE_BU_SALE_ORDER_D A
                         INNER JOIN T_VE_BU_SALE_ORDER M ON A.SALE_ORDER_ID = M.SALE_ORDER_ID
                         INNER JOIN T_VE_BU_DELIVER_FEAT_REPORT B ON M.SALE_ORDER_CODE =
                                                                     B.ORDER_CODE
                         INNER JOIN T_MDM_DLR_CAR C ON C.VIN = A.VIN
                         INNER JOIN V_VE_OEM_PRODUCT D ON C.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                                      AND C.CAR_COLOR_ID = D.CAR_COLOR_ID
                                                      AND C.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                          LEFT JOIN T_MDM_DLR_CUST_INFO E ON E.DLR_CUST_NO = M.BUY_CUST_ID
                         INNER JOIN T_MDM_ORG_DLR F ON F.DLR_ID = B.DLR_ID
                         INNER JOIN T_MDM_ORG_DLR Q ON F.PARENT_DLR_ID = Q.DLR_ID
                         INNER JOIN T_VE_BU_IN_STORE_ORDER_D INS ON INS.VIN = A.VIN
                                                                AND INS.IS_ENABLE = '1'
                                                                AND INS.INSTOCK_TYPE IN
                                                                    ('1', '2', '3', '4', '5')
                                                                AND INS.DLR_ID = Q.DLR_ID
                          LEFT JOIN T_MDM_DLR_CAROWNER_CUST OW ON OW.DLR_CUST_NO = A.CAR_CUST_ID
                                                              AND OW.VIN = A.VIN
                                                              AND OW.IS_ENABLE = '1'
                         WHERE A.SALE_ORDER_STATE IN ('04', '05') ");
            // Each optional filter is added only when its key exists and its value is non-empty,
            // so a missing key or an empty value leaves that column unrestricted.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                // Doubling single quotes keeps the value inside one SQL string literal. For
                // example, O'Brien becomes 'O''Brien'.
                sqlParser.Sql(" AND B.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].ToString().Replace("'", "''") + "'");
            }
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // The raw dealer value, column name and the limit 600 are handed to StringHelper,
                // and whatever condition text it returns is appended as is.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "Q.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "C.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                // BuildInList quotes each comma-separated colour id, so "3, 7" produces AND
                // C.CAR_COLOR_ID IN ('3','7').
                sqlParser.Sql(" AND C.CAR_COLOR_ID IN (" + BuildInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                sqlParser.Sql(" AND C.CAR_INCOLOR_ID IN (" + BuildInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CUST_NAME") && !StringHelper.IsNullOrEmpty(dicParam["CUST_NAME"].ToString()))
            {
                // The customer name is matched as a substring on both sides with LIKE, so
                // customers with no E row, whose name is NULL, never match.
                sqlParser.Sql(" AND E.CUST_NAME LIKE '%" + dicParam["CUST_NAME"].ToString().Replace("'", "''") + "%'");
            }
            if (dicParam.ContainsKey("CRED_NO") && !StringHelper.IsNullOrEmpty(dicParam["CRED_NO"].ToString()))
            {
                sqlParser.Sql(" AND E.CRED_NO LIKE '%" + dicParam["CRED_NO"].ToString().Replace("'", "''") + "%'");
            }
            if (dicParam.ContainsKey("ORDER_TYPE") && !StringHelper.IsNullOrEmpty(dicParam["ORDER_TYPE"].ToString()))
            {
                // ORDER_TYPE 1 selects ordinary sale types 1 and 2. Any other non-empty value
                // falls to the else branch and selects 5 and 6.
                if (dicParam["ORDER_TYPE"].ToString() == "1")
                {
                    sqlParser.Sql(" AND M.SALE_TYPE_ID IN ('1','2') ");
                }
                else
                {
                    sqlParser.Sql(" AND M.SALE_TYPE_ID IN ('5','6')");
                }
            }
            else 
            {
                // With no ORDER_TYPE, the query is still limited to sale types 1, 2, 5 and 6, so
                // other sale types never appear in the report.
                sqlParser.Sql(" AND M.SALE_TYPE_ID IN ('1','2','5','6')");
            }

            if (dicParam.ContainsKey("TYPE") && !StringHelper.IsNullOrEmpty(dicParam["TYPE"].ToString()))
            {
                //1已交车 2预交车 3销退
                if (dicParam["TYPE"].ToString() == "1")
                {
                    // Delivered and pre-delivered both exclude FEAT_TYPE 4, which is the return
                    // case, so the three TYPE values select disjoint rows. A TYPE value other than
                    // 1, 2 or 3 adds no condition.
                    sqlParser.Sql(" AND B.DEL_TYPE='0' AND B.FEAT_TYPE <> '4'");
                }
                else if (dicParam["TYPE"].ToString() == "2")
                {
                    sqlParser.Sql(" AND B.DEL_TYPE='33' AND B.FEAT_TYPE <> '4'");
                }
                else if (dicParam["TYPE"].ToString() == "3")
                {
                    sqlParser.Sql(" AND B.FEAT_TYPE = '4'");
                }
            }
            if (dicParam.ContainsKey("BEGIN_DATE") && !StringHelper.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
            {
                // Dates must be YYYY-MM-DD text. TO_DATE gives midnight of that day, so BEGIN_DATE
                // includes the whole start day.
                sqlParser.Sql(" AND B.DELIVERY_DATE>=TO_DATE('" + dicParam["BEGIN_DATE"].ToString().Replace("'", "''") + "','YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("END_DATE") && !StringHelper.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                sqlParser.Sql(" AND B.DELIVERY_DATE<=TO_DATE('" + dicParam["END_DATE"].ToString().Replace("'", "''") + "','YYYY-MM-DD')");
            }

            // IS_SUPPLY is read without a ContainsKey check, so the key must always be present or
            // the indexer throws KeyNotFoundException. Only the value "0" adds the supply-status
            // restriction.
            if (dicParam["IS_SUPPLY"].ToString() == "0")
            {
                sqlParser.Sql(" AND D.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            // IS_STOP likewise must be present. The value "0" keeps only enabled products, and any
            // other value leaves disabled products in.
            if (dicParam["IS_STOP"].ToString() == "0")
            {
                sqlParser.Sql(" AND D.IS_ENABLE ='1'");
            }

            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // Spaces are removed first, so "V1, V2" is split on commas as V1 and V2 before
                // StringHelper builds the LIKE condition on A.VIN.
                sqlParser.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN"].Replace(" ", ""), "A.VIN", new string[] { "," }));
            }
            // IS_PAGE must be present. Convert.ToBoolean accepts "true" or "false" in any case,
            // returns false for null, and throws FormatException for other text.
            if (Convert.ToBoolean(dicParam["IS_PAGE"]))
            {
                // The whole parameter dictionary goes to QueryPage, which returns its own result
                // dictionary.
                return sqlParser.QueryPage(dicParam);
            }
            else
            {
                IDictionary<string, object> resultDic = ExecutionResult.QuerySuccess();
                // The unpaged result is stored under StaticConstant.DT_RESULT in the dictionary
                // from ExecutionResult.QuerySuccess, and sqlParser.Query also receives dicParam.
                resultDic[StaticConstant.DT_RESULT] = sqlParser.Query(dicParam);
                return resultDic;
            }
        }

        /// <summary>
        /// Produces the body of an SQL IN list, which callers wrap in parentheses. A value whose
        /// items are already quoted is accepted and not quoted twice.
        /// </summary>
        private static string BuildInList(string value)
        {
            List<string> items = new List<string>();
            // Empty items are kept, so "a,,b" yields 'a','','b'. An empty input gives the single
            // item ''.
            foreach (string part in value.Split(','))
            {
                string item = part.Trim();
                // The two-character minimum stops a lone quote from being stripped. A single ' is
                // instead escaped to ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Unquoting also reverses any doubled quotes, so 'c''d' becomes c'd here and
                    // is re-escaped exactly once on the next line.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Tracing "a, 'b',c'd": the trimmed parts a, 'b' and c'd become 'a', 'b' and
                // 'c''d'.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            // The items are joined with commas and no spaces, for example 'a','b','c''d'.
            return string.Join(",", items);
        }
    }
}
