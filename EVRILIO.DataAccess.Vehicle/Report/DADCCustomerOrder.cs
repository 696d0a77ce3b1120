using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 定制客户订单
    /// </summary>
    public class DADCCustomerOrder
    {
        #region 方法

        /// <summary>
        /// 定制客户订单查询（分页）
        /// </summary>
        public IDictionary<string, object> QueryADCCustomerOrderPage(IDictionary<string, string> dicParam)
        {
            //实例化SqlQueryParser
            SqlQueryParser pa = new SqlQueryParser();
            pa.Sql(@"SELECT A.SALE_ORDER_CODE ORDSN,
                               A.CREATED_DATE ORDATE,
                              D.CAR_BRAND_CODE,
                             (SELECT BR.CAR_BRAND_CN FROM T_MDM_CAR_BRAND BR WHERE BR.CAR_BRAND_CODE=D.CAR_BRAND_CODE) AS CAR_BRAND_CN,
                               O.PRE_DELIVERY_DATE HOPEDATE,
                               H.CUST_NAME CUSTNAME,
                               (CASE
                                 WHEN 1 = 1 THEN
                                  (SELECT BIG_AREA_NAME
                                     FROM T_MDM_ORG_BIG_AREA
                                    WHERE BIG_AREA_ID = D.BIG_AREA_ID
                                      AND ROWNUM < 2)
                               END) BIGAREA,
                               (CASE
                                 WHEN 1 = 1 THEN
                                  (SELECT PROVINCE_NAME
                                     FROM T_MDM_ORG_PROVINCE
                                    WHERE PROVINCE_ID = D.PROVINCE_ID
                                      AND ROWNUM < 2)
                               END) PROVINCE,
                               D.DLR_SHORT_NAME,
                               B.FIRST_GATHERING_DATE CONFIRMTIME,
                               'NO.' || H.CUST_NAME CUSTNO,
                               (SELECT GENDER_NAME
                                  FROM T_MDM_GENDER
                                 WHERE GENDER_CODE = H.GENDER_CODE) SEXNAME,
                               I.SMALL_CAR_TYPE_ID THIRTEENPNAME,
                               I.CAR_CONFIG_CODE ANSWER18CARTYPE,
                               (SELECT CAR_COLOR_NAME
                                  FROM T_MDM_CAR_COLOR
                                 WHERE CAR_COLOR_ID = B.CAR_COLOR_ID) COLORNAME,
                               '1' AS CARNUM,
                               (SELECT EMP_CODE FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID = A.CA_EMP_ID) AS EMPCODE,
                               (SELECT EMP_NAME FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID = A.CA_EMP_ID) AS CNAME,
                               (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0020'
                                   AND T.LOOKUP_VALUE_CODE = B.SALE_ORDER_STATE) STATUSNAME,
                               O.DELIVERY_DATE OUTDATE,
                               H.PHONE,
                               (SELECT LV.LOOKUP_VALUE_NAME
                                  FROM T_MDM_DLR_CUST_TEL TEL, T_CYVATRA_LOOKUP_VALUE LV
                                 WHERE TEL.TEL_TYPE = LV.LOOKUP_VALUE_CODE
                                   AND LV.LOOKUP_TYPE_CODE = '5006'
                                   AND TEL.DLR_CUST_NO = H.DLR_CUST_NO) PURPOSENAME,
                               (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0026'
                                   AND T.LOOKUP_VALUE_CODE = A.SALE_TYPE_ID) ORDERTYPENAME
                          FROM T_MDM_ORG_DLR D
                         INNER JOIN T_VE_BU_SALE_ORDER A
                            ON D.DLR_ID = A.DLR_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D B
                            ON B.SALE_ORDER_ID = A.SALE_ORDER_ID
                         INNER JOIN (SELECT A.DLR_ID,
                                            B.SMALL_CAR_TYPE_ID,
                                            B.CAR_CONFIG_CODE,
                                            A.CAR_CONFIG_ID
                                       FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
                                      WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                        ");
            // This goes inside view I, before the closing parenthesis added next, and narrows
            // configurations by their own CAR_BRAND_CODE. If it came after the next fragment, A
            // would refer to the sale order instead.
            pa.Sql("CAR_BRAND_CODE", @"                AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌*/");
            pa.Sql(@"             ) I
                            ON I.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND I.DLR_ID = D.DLR_ID
                         INNER JOIN T_VE_CAP_CARTYPE_PLAN J
                            ON J.EIGTEEN_CODE = I.CAR_CONFIG_CODE
                           AND J.ISUSE = '1'
                         INNER JOIN T_VE_CAP_CA_INTENT_CUSTOMER C
                            ON C.CUST_INTENT_CODE = A.CUST_INTENT_ID
                           AND C.DLR_ID = A.DLR_ID
                         INNER JOIN T_MDM_DLR_CUST_INFO H
                            ON H.DLR_CUST_NO = C.ASC_ID
                         INNER JOIN T_VE_BU_DELIVERY_ORDER O
                            ON O.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID
                         WHERE 1 = 1
                         ");
            // When CAR_BRAND_CODE is given, the brand must match in three places: the
            // configuration view, the dealer and the sale order.
            pa.Sql("CAR_BRAND_CODE", @"AND D.CAR_BRAND_CODE =@CAR_BRAND_CODE  /*品牌*/");
            pa.Sql("CAR_BRAND_CODE", @"AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE /*品牌*/");
            // This checks only that the key exists: an empty or null DLR_ID still adds the list,
            // which ToInList turns into IN (''). Oracle treats '' as NULL, so that matches no
            // dealer.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                // The IDs are written into the SQL text rather than bound; ToInList quotes each
                // one and doubles any inner quote.
                pa.Sql(@"AND D.DLR_ID IN (" + ToInList(dicParam["DLR_ID"]) + ") /*专营店*/");

            }
            // Through the join, J.EIGTEEN_CODE equals I.CAR_CONFIG_CODE, so this picks a single
            // configuration code.
            pa.Sql("ANSWER18CARTYPE", @"AND J.EIGTEEN_CODE =@ANSWER18CARTYPE /*18为码*/");
            // The value is compared to CAR_COLOR_ID, so callers pass the colour ID, not the name
            // shown in the COLORNAME column.
            pa.Sql("COLORNAME", @"AND B.CAR_COLOR_ID =@COLORNAME /*颜色ID*/");
            // The comparison operator and its date both go in only when ORDATE_BEGIN is
            // present.
            pa.Sql("ORDATE_BEGIN", @"AND A.CREATED_DATE >=
                        ");
            // This half must follow the one above with the same key, so that the text reads
            // A.CREATED_DATE >= TO_DATE(...); the bound is compared to the second.
            pa.Sql("ORDATE_BEGIN", @"    TO_DATE(@ORDATE_BEGIN, 'YYYY-MM-DD HH24:MI:SS')  /*开始时间*/");
            // The same applies here: without ORDATE_END no end-date condition is added.
            pa.Sql("ORDATE_END", @"AND A.CREATED_DATE <=
                        ");
            // The end bound is inclusive to the second: an order created at exactly the given time
            // passes, and one created a second later is dropped.
            pa.Sql("ORDATE_END", @"    TO_DATE(@ORDATE_END, 'YYYY-MM-DD HH24:MI:SS') /*结束时间*/");
            // STATUSNAME carries the order-state code matched against B.SALE_ORDER_STATE; the
            // STATUSNAME column shows the label found by the lookup in the SELECT.
            pa.Sql("STATUSNAME", @" AND B.SALE_ORDER_STATE = @STATUSNAME /*订单状态*/");
            // ORDERTYPE 0 keeps orders whose first gathering date is missing or falls on a
            // different calendar day from creation; 1 keeps those gathered on the same day. An
            // order created at 09:00 and first gathered at 17:00 that day counts as 1.
            if (dicParam.ContainsKey("ORDERTYPE") && dicParam["ORDERTYPE"] == "0")
            {
                // The IS NULL test is needed because a NULL FIRST_GATHERING_DATE makes the <>
                // comparison unknown, which would otherwise drop orders not yet gathered.
                pa.Sql(@"  AND(B.FIRST_GATHERING_DATE IS NULL  OR TRUNC(A.CREATED_DATE,'DD')<>TRUNC(B.FIRST_GATHERING_DATE,'DD'))  /*预定订单*/ ");
            }
            else if (dicParam.ContainsKey("ORDERTYPE") && dicParam["ORDERTYPE"] == "1")
            {
                // A NULL FIRST_GATHERING_DATE never satisfies this equality, so orders not yet
                // gathered are left out here.
                pa.Sql(@"AND TRUNC(A.CREATED_DATE,'DD')=TRUNC(B.FIRST_GATHERING_DATE,'DD')  /*直接订单*/ ");
            }
            else
            {
                // With no ORDERTYPE, or a value other than 0 or 1, both order-type conditions are
                // appended joined by OR, so orders of either type are listed.
                pa.Sql(@"  AND((B.FIRST_GATHERING_DATE IS NULL  OR TRUNC(A.CREATED_DATE,'DD')<>TRUNC(B.FIRST_GATHERING_DATE,'DD')) /*预定订单*/ ");
                // This closes the parenthesis opened by the fragment above. A row is dropped only
                // when CREATED_DATE is NULL and the gathering date is not, since every other row
                // meets one side.
                pa.Sql(@"OR TRUNC(A.CREATED_DATE,'DD')=TRUNC(B.FIRST_GATHERING_DATE,'DD'))  /*直接订单*/ ");
            }
            // ORDER BY must be the last fragment appended, after every condition; the newest
            // orders come first.
            pa.Sql(@"        ORDER BY A.CREATED_DATE DESC");

            //进行翻页查询
            return pa.QueryPage(dicParam);
        }

        /// <summary>
        /// 定制客户订单查询
        /// </summary>
        public DataTable QueryADCCustomerOrder(IDictionary<string, string> dicParam)
        {
            // This builds the same statement as QueryADCCustomerOrderPage, fragment for fragment,
            // so any change to the SQL or the filters has to be made in both methods to keep the
            // two results alike.
            SqlQueryParser pa = new SqlQueryParser();
            pa.Sql(@"SELECT A.SALE_ORDER_CODE ORDSN,
                               A.CREATED_DATE ORDATE,
                                D.CAR_BRAND_CODE,
                             (SELECT BR.CAR_BRAND_CN FROM T_MDM_CAR_BRAND BR WHERE BR.CAR_BRAND_CODE=D.CAR_BRAND_CODE) AS CAR_BRAND_CN,
                               O.PRE_DELIVERY_DATE HOPEDATE,
                               H.CUST_NAME CUSTNAME,
                               (CASE
                                 WHEN 1 = 1 THEN
                                  (SELECT BIG_AREA_NAME
                                     FROM T_MDM_ORG_BIG_AREA
                                    WHERE BIG_AREA_ID = D.BIG_AREA_ID
                                      AND ROWNUM < 2)
                               END) BIGAREA,
                               (CASE
                                 WHEN 1 = 1 THEN
                                  (SELECT PROVINCE_NAME
                                     FROM T_MDM_ORG_PROVINCE
                                    WHERE PROVINCE_ID = D.PROVINCE_ID
                                      AND ROWNUM < 2)
                               END) PROVINCE,
                               D.DLR_SHORT_NAME,
                               B.FIRST_GATHERING_DATE CONFIRMTIME,
                               'NO.' || H.CUST_NAME CUSTNO,
                               (SELECT GENDER_NAME
                                  FROM T_MDM_GENDER
                                 WHERE GENDER_CODE = H.GENDER_CODE) SEXNAME,
                               I.SMALL_CAR_TYPE_ID THIRTEENPNAME,
                               I.CAR_CONFIG_CODE ANSWER18CARTYPE,
                               (SELECT CAR_COLOR_NAME
                                  FROM T_MDM_CAR_COLOR
                                 WHERE CAR_COLOR_ID = B.CAR_COLOR_ID) COLORNAME,
                               '1' AS CARNUM,
                               (SELECT EMP_CODE FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID = A.CA_EMP_ID) AS EMPCODE,
                               (SELECT EMP_NAME FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID = A.CA_EMP_ID) AS CNAME,
                               (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0020'
                                   AND T.LOOKUP_VALUE_CODE = B.SALE_ORDER_STATE) STATUSNAME,
                               O.DELIVERY_DATE OUTDATE,
                               H.PHONE,
                               (SELECT LV.LOOKUP_VALUE_NAME
                                  FROM T_MDM_DLR_CUST_TEL TEL, T_CYVATRA_LOOKUP_VALUE LV
                                 WHERE TEL.TEL_TYPE = LV.LOOKUP_VALUE_CODE
                                   AND LV.LOOKUP_TYPE_CODE = '5006'
                                   AND TEL.DLR_CUST_NO = H.DLR_CUST_NO) PURPOSENAME,
                               (SELECT T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0026'
                                   AND T.LOOKUP_VALUE_CODE = A.SALE_TYPE_ID) ORDERTYPENAME
                          FROM T_MDM_ORG_DLR D
                         INNER JOIN T_VE_BU_SALE_ORDER A
                            ON D.DLR_ID = A.DLR_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D B
                            ON B.SALE_ORDER_ID = A.SALE_ORDER_ID
                         INNER JOIN (SELECT A.DLR_ID,
                                            B.SMALL_CAR_TYPE_ID,
                                            B.CAR_CONFIG_CODE,
                                            A.CAR_CONFIG_ID
                                       FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
                                      WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                        ");
            pa.Sql("CAR_BRAND_CODE", @"                AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌*/");
            pa.Sql(@"             ) I
                            ON I.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND I.DLR_ID = D.DLR_ID
                         INNER JOIN T_VE_CAP_CARTYPE_PLAN J
                            ON J.EIGTEEN_CODE = I.CAR_CONFIG_CODE
                           AND J.ISUSE = '1'
                         INNER JOIN T_VE_CAP_CA_INTENT_CUSTOMER C
                            ON C.CUST_INTENT_CODE = A.CUST_INTENT_ID
                           AND C.DLR_ID = A.DLR_ID
                         INNER JOIN T_MDM_DLR_CUST_INFO H
                            ON H.DLR_CUST_NO = C.ASC_ID
                         INNER JOIN T_VE_BU_DELIVERY_ORDER O
                            ON O.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID
                         WHERE 1 = 1
                         ");
            pa.Sql("CAR_BRAND_CODE", @"AND D.CAR_BRAND_CODE =@CAR_BRAND_CODE  /*品牌*/");
            pa.Sql("CAR_BRAND_CODE", @"AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE /*品牌*/");
            if (dicParam.ContainsKey("DLR_ID"))
            {
                // This uses the same existence-only check as the paged method: an empty DLR_ID
                // yields IN ('') and no rows.
                pa.Sql(@"AND D.DLR_ID IN (" + ToInList(dicParam["DLR_ID"]) + ") /*专营店*/");

            }
            pa.Sql("ANSWER18CARTYPE", @"AND J.EIGTEEN_CODE =@ANSWER18CARTYPE /*18为码*/");
            pa.Sql("COLORNAME", @"AND B.CAR_COLOR_ID =@COLORNAME /*颜色ID*/");
            pa.Sql("ORDATE_BEGIN", @"AND A.CREATED_DATE >=
                        ");
            pa.Sql("ORDATE_BEGIN", @"    TO_DATE(@ORDATE_BEGIN, 'YYYY-MM-DD HH24:MI:SS')  /*开始时间*/");
            pa.Sql("ORDATE_END", @"AND A.CREATED_DATE <=
                        ");
            pa.Sql("ORDATE_END", @"    TO_DATE(@ORDATE_END, 'YYYY-MM-DD HH24:MI:SS') /*结束时间*/");
            pa.Sql("STATUSNAME", @" AND B.SALE_ORDER_STATE = @STATUSNAME /*订单状态*/");
            if (dicParam.ContainsKey("ORDERTYPE") && dicParam["ORDERTYPE"] == "0")
            {
                pa.Sql(@"  AND(B.FIRST_GATHERING_DATE IS NULL  OR TRUNC(A.CREATED_DATE,'DD')<>TRUNC(B.FIRST_GATHERING_DATE,'DD'))  /*预定订单*/ ");
            }
            else if (dicParam.ContainsKey("ORDERTYPE") && dicParam["ORDERTYPE"] == "1")
            {
                pa.Sql(@"AND TRUNC(A.CREATED_DATE,'DD')=TRUNC(B.FIRST_GATHERING_DATE,'DD')  /*直接订单*/ ");
            }
            else
            {
                pa.Sql(@"  AND((B.FIRST_GATHERING_DATE IS NULL  OR TRUNC(A.CREATED_DATE,'DD')<>TRUNC(B.FIRST_GATHERING_DATE,'DD')) /*预定订单*/ ");
                pa.Sql(@"OR TRUNC(A.CREATED_DATE,'DD')=TRUNC(B.FIRST_GATHERING_DATE,'DD'))  /*直接订单*/ ");
            }
            pa.Sql(@"        ORDER BY A.CREATED_DATE DESC");
            // Query returns all matching rows as a DataTable, ordered newest first by the ORDER BY
            // above.
            return pa.Query(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的专营店ID转换为带引号的IN列表
        /// </summary>
        private static string ToInList(string value)
        {
            // This builds one quoted item for each comma-separated part, in input order, and keeps
            // any duplicates.
            List<string> items = new List<string>();
            // A null value is treated as empty, and splitting an empty string still gives one
            // empty part, so the IN list is never empty.
            foreach (string part in (value ?? string.Empty).Split(','))
            {
                string item = part.Trim();
                // A pair of surrounding single quotes is removed only when the trimmed part has at
                // least two characters, so input that is already quoted, like 'A01', is not quoted
                // twice.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Inner quotes are doubled before wrapping, so C'3 becomes 'C''3' and stays a
                // single SQL literal.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            // For example, " A01,'B02',,C'3" gives 'A01','B02','','C''3'.
            return string.Join(",", items.ToArray());
        }
        #endregion
    }
}
