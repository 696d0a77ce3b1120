/*
 * Builds and runs the delivery-list report: a single Oracle SELECT over sale order details in
 * states 04 and 05, joined to car, stock, product, delivery, dealer and customer data, which masks
 * customer phone and address. QueryCarDeliveryListReport starts from that fixed SQL text and
 * appends an AND clause for each filter present in dicParam. The dealer scope comes either from
 * the DLR_ID parameter or, without it, from the dealers that DCommonRule returns for USER_ID. The
 * same dictionary is then handed to SqlQueryParser for a paged or a full query. Free-text values
 * pass through EscapeSqlLiteral before they are concatenated into the SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 功能：交车清单
    /// </summary>
    public class DCarDeliveryListReport
    {
        /// <summary>
        /// 交车清单
        /// </summary>
        /// <param name="dicParam">参数哈西表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCarDeliveryListReport(IDictionary<string, string> dicParam)
        {
            // Every later sql.Sql call appends to the text held by this one parser, so each filter
            // must begin with " AND" to extend the WHERE clause of the base statement.
            var sql = new SqlQueryParser();
            // The INS subquery keeps only the latest stock-in date per VIN, so a car stocked in
            // several times still gives one row. W is the top-level dealer: Oracle treats '' as
            // NULL and DECODE matches NULLs, so a dealer with no parent maps to itself. Phone
            // masking replaces the four characters from position 4, e.g. 13812345678 becomes
            // 138****5678. The address keeps its first three characters plus '*****'. The customer
            // join is LEFT, so orders with no customer row still appear with empty customer
            // columns.
            sql.Sql(@"SELECT ROWNUM R, D.CAR_BRAND_CN,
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
                                M.BUY_CUST_ID,
                                E.CUST_NAME,
                                case
                                 when e.cust_class_code = '0' then
                                  (select PERSON_ID
                                     from t_mdm_dlr_cust_person N
                                    where N.DLR_CUST_NO = E.DLR_CUST_NO
                                      AND ROWNUM = 1)
                                 else
                                  (select COMP_ID
                                     from t_mdm_dlr_cust_comp P
                                    where P.DLR_CUST_NO = E.DLR_CUST_NO)
                               end as custno, /*车主代号*/
                                DECODE(E.GENDER_CODE, '0', '女', '1', '男') AS SEXY,
                                TO_CHAR(E.BIRTH_DATE, 'YYYY-MM-DD') AS BIRTH_DATE,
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
                                CASE
                                    WHEN A.ABNORMAL_TYPE = '0' THEN
                                    DECODE(A.SALE_ORDER_STATE, '04', '预交车', '05', '已交车')
                                    WHEN A.ABNORMAL_TYPE = '2' THEN
                                    '销退'
                                END AS ORDER_STATE,
                                TO_CHAR(G.CREATED_DATE, 'YYYY-MM-DD') AS CCDATE,
                                TO_CHAR(NVL(A.ASSIGN_DATE, CS.ASSIGN_DATE), 'YYYY-MM-DD') AS ADATE,
                                TO_CHAR(NVL(G.DELIVERY_DATE, G.PRE_DELIVERY_DATE), 'YYYY-MM-DD') AS DELIVERY_DATE,
                                  CASE
                                     WHEN E.PHONE IS NULL THEN
                                      ''
                                     ELSE
                                      REPLACE(E.PHONE, SUBSTR(E.PHONE, 4, 4), '****')
                                   END PHONE,
                                CASE
                                     WHEN (SELECT ADDR
                                             FROM (SELECT ADDR, DLR_CUST_NO
                                                     FROM T_MDM_DLR_CUST_ADDR
                                                    ORDER BY CREATED_DATE DESC)
                                            WHERE DLR_CUST_NO = E.DLR_CUST_NO
                                              AND ROWNUM = 1) IS NULL THEN
                                      ''
                                     ELSE
                                      substr((SELECT ADDR
                                               FROM (SELECT ADDR, DLR_CUST_NO
                                                       FROM T_MDM_DLR_CUST_ADDR
                                                      ORDER BY CREATED_DATE DESC)
                                              WHERE DLR_CUST_NO = E.DLR_CUST_NO
                                                AND ROWNUM = 1),
                                             0,
                                             3) || '*****'
                                   END AS ADDR,
                                   CASE
                                   WHEN E.PHONE IS NULL THEN
                                    ''
                                   ELSE
                                    REPLACE(E.PHONE, SUBSTR(E.PHONE, 4, 4), '****')
                                 END MOBILE,
                                 (SELECT ADDR_ZIP
                                          FROM T_MDM_DLR_CUST_ADDR
                                         WHERE DLR_CUST_NO = E.DLR_CUST_NO
                                           AND ROWNUM = 1) AS ADDR_ZIP, /*邮政编码*/
                                F.DLR_SHORT_NAME,
                                 (SELECT EMP_CODE FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID = M.CA_EMP_ID) AS EMP_CODE, /*业代代号*/
                                (SELECT EMP_NAME FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID = M.CA_EMP_ID) AS EMP_NAME,
                                  DECODE(
       M.SALE_CHANNELS_ID,'4','直营二级网点','5','直营二级网点','7','直营二级网点','本店展厅') SALE_CHANNEL,
                                DECODE(M.SALE_TYPE_ID, '1', '一般客户订单', '大客户订单') || '-' ||
                                F_DB_GETLOOKVALUE('VE0026', M.SALE_TYPE_ID, '') AS ORDER_TYPE,
                                M.SALE_ORDER_CODE,
                                D.CAR_SALE_PRICE,
                                '' SAFETYPE,
                                '' ELECNUM,
                                '' CARDNUM,
                                '' SAFESTARTIME,
                                '' SAFEENDTIME,
                                '' REMARK,
                                     A.FACT_PRICE,
                                INS.IN_STOCK_DATE
                            FROM T_VE_BU_SALE_ORDER_D A
                            INNER JOIN T_VE_BU_SALE_ORDER M ON A.SALE_ORDER_ID = M.SALE_ORDER_ID
                            INNER JOIN T_MDM_DLR_CAR C ON C.VIN = A.VIN
                                                    AND C.IS_ENABLE = '1'
                            INNER JOIN (SELECT MAX(INS.IN_STOCK_DATE) IN_STOCK_DATE, VIN
                                        FROM T_VE_BU_IN_STORE_ORDER_D INS
                                        WHERE INS.IS_ENABLE = '1'
                                        AND INS.INSTOCK_TYPE IN ('1', '2', '3', '4', '5', '7')
                                        GROUP BY VIN) INS ON INS.VIN = A.VIN /*重复数据*/
                            INNER JOIN V_VE_OEM_PRODUCT D ON D.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                                        AND D.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                        AND D.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID

                            INNER JOIN T_MDM_DLR_CAR_STORE CS ON CS.VIN = A.VIN
                            INNER JOIN T_VE_BU_DELIVERY_ORDER G ON G.SALE_ORDER_D_ID =
                                                                A.SALE_ORDER_D_ID
                            INNER JOIN T_MDM_ORG_DLR F ON F.DLR_ID = G.DLR_ID
                            INNER JOIN T_MDM_ORG_DLR W ON W.DLR_ID = DECODE(F.PARENT_DLR_ID,'',F.DLR_ID,F.PARENT_DLR_ID)
                            LEFT JOIN T_MDM_DLR_CUST_INFO E ON E.DLR_CUST_NO = M.BUY_CUST_ID
                            WHERE A.SALE_ORDER_STATE IN ('04', '05')  ");
            // ContainsKey is checked first because the dictionary indexer throws
            // KeyNotFoundException on a missing key, and an empty value adds no filter.
            if (dicParam.ContainsKey("CAR_BRAND_CODE")
                && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sql.Sql(@" AND D.CAR_BRAND_CODE = '" + EscapeSqlLiteral(dicParam["CAR_BRAND_CODE"].ToString().Trim()) + "'");
            }
            // Dealer scope is always applied, by the passed DLR_ID list or by the user's dealers,
            // and it filters on W, the parent dealer, not on the delivering dealer F.
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "W.DLR_ID", 600));
            }
            else
            {
                // Without DLR_ID, dicParam must contain USER_ID, or the indexer below throws.
                DCommonRule dCommonRule = new DCommonRule();
                IDictionary<string, string> dicRule = new Dictionary<string, string>();
                dicRule["USER_ID"] = dicParam["USER_ID"];
                // QueryUserDealer returns the dealer ids as one string, which then goes into the
                // same condition builder as a passed DLR_ID value.
                String strDlrIds = dCommonRule.QueryUserDealer(dicRule);
                sql.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "W.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID")
                         && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID")
                        && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // The whole value is quoted as one literal inside IN, so it matches a single
                // colour id and not a list.
                sql.Sql(@" AND D.CAR_COLOR_ID IN ( '" + EscapeSqlLiteral(dicParam["CAR_COLOR_ID"].ToString().Trim()) + "')");
            }
            if (dicParam.ContainsKey("VIN") && !StringHelper.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A LIKE with % on both sides matches the VIN fragment anywhere. Only quotes are
                // doubled, so % or _ in the input keep their wildcard meaning.
                sql.Sql(@" AND A.VIN LIKE '%" + EscapeSqlLiteral(dicParam["VIN"].ToString().Trim()) + "%'");
            }
            if (dicParam.ContainsKey("CUST_NAME") && !StringHelper.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                // Because E is LEFT joined, this condition also drops rows that have no customer
                // record, since a NULL name never matches LIKE.
                sql.Sql(@" AND E.CUST_NAME LIKE '%" + EscapeSqlLiteral(dicParam["CUST_NAME"].ToString().Trim()) + "%'");
            }
            if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "")
            {
                // The date text must be in YYYY-MM-DD form for TO_DATE. The bound is inclusive
                // from midnight of that day.
                sql.Sql(@" AND G.CREATED_DATE >=TO_DATE('" + EscapeSqlLiteral(dicParam["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "")
            {
                // Adding 1 to the end date and using < includes every time on the end day itself.
                sql.Sql(@" AND G.CREATED_DATE <TO_DATE('" + EscapeSqlLiteral(dicParam["END_DATE"].ToString().Trim()) + "','YYYY-MM-DD')+1");
            }
            // A SALE_TYPE_ID of "1" selects only type 1. Any other non-empty value, e.g. "5",
            // selects the whole group 4, 5 and 6. With no value, all four types are allowed.
            if (dicParam.ContainsKey("SALE_TYPE_ID")
                         && !StringHelper.IsNullOrEmpty(dicParam["SALE_TYPE_ID"]))
            {
                if (dicParam["SALE_TYPE_ID"] == "1")
                {
                    sql.Sql(@" AND M.SALE_TYPE_ID ='1'");
                }
                else
                {
                    sql.Sql(@" AND M.SALE_TYPE_ID IN ('4','5','6')");
                }
            } 
            else 
            {
                sql.Sql(@" AND M.SALE_TYPE_ID IN ('1','4','5','6')");
            } 
            if (dicParam.ContainsKey("HOPE_TYPE")
                && !StringHelper.IsNullOrEmpty(dicParam["HOPE_TYPE"]))
            {
                // HOPE_TYPE "9" lists only rows with abnormal_type '2' and ignores G.HOPE_TYPE.
                // Any other value needs abnormal_type '0' and an exact HOPE_TYPE match.
                if (dicParam.SafeGet("HOPE_TYPE") == "9") //交车类型为脱销。则只查询脱销的车辆
                {
                    sql.Sql(" AND a.abnormal_type='2' ");        //脱销
                }
                else
                {
                    sql.Sql(" and a.abnormal_type='0' AND G.HOPE_TYPE = '" + EscapeSqlLiteral(dicParam["HOPE_TYPE"].ToString().Trim()) + "'");
                }

            }
            // Any non-empty IS_SUPPLY value turns off the supply-status filter, so the empty
            // branch is what widens the result.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("IS_SUPPLY")))//是否需要查询全部(即需要查询是否现场配置、是否套装等)
            {
            }
            else//不需要，那么只查询是现成配置、没有进行过套装的订单
            {
                // When IS_SUPPLY is absent or empty, only products with SUPPLY_STATUS SP or TP are
                // kept.
                sql.Sql(" AND D.SUPPLY_STATUS IN ('SP','TP')");
            }
            // Any non-empty IS_ENABLE value drops the product-level enable filter, and disabled
            // products are then listed as well.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("IS_ENABLE")))//是否需要查询无效的车辆订单
            {
            }
            else//不需要，则只能查询有效的
            {
                // This filters the product view D. The car row C is already limited to IS_ENABLE
                // '1' in the join.
                sql.Sql(" AND D.IS_ENABLE='1'");
            }


            // IS_PAGE is required. Convert.ToBoolean accepts "true" or "false" in any case and
            // throws FormatException for other text.
            if (Convert.ToBoolean(dicParam["IS_PAGE"]))
            {
                // The paged result dictionary from the parser is returned as it is, with dicParam
                // passed along to it.
                return sql.QueryPage(dicParam);
            }
            else
            {
                // The non-paged path builds its own success dictionary and stores the full result
                // under StaticConstant.DT_RESULT.
                IDictionary<String, object> retDic = ExecutionResult.QuerySuccess();
                retDic[StaticConstant.DT_RESULT] = sql.Query(dicParam);
                return retDic;
            }
           
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal, e.g. a'b
            // becomes a''b. A null value is returned as null.
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
