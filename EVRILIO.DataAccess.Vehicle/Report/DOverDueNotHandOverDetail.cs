/*
 * Builds and runs an Oracle-style report query that lists sale-order lines whose expected delivery
 * date is at least one whole day past and whose line state is one of four listed codes. Optional
 * filters come from a string dictionary. Both public methods build the same SQL on a fresh
 * SqlQueryParser in a fixed order: the base SELECT and WHERE, then one AND clause for each filter
 * key that is present and not blank, then ORDER BY. The first method returns every row through
 * Query, and the second passes the same dictionary to QueryPage. AppendInList, used by both, turns
 * a comma-separated list into numbered parameters and writes their values back into the caller's
 * dictionary before the query runs.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields, so calls share nothing except the dictionary each caller passes in.
    /// </summary>
    public class DOverDueNotHandOverDetail
    {
        /// <summary>
        /// 查询订单逾期未交车明细
        /// </summary>
        public DataTable QueryOverDueNotHandOverDetail(IDictionary<string, string> dicData)
        {
            // Fragments are added to this parser in call order, so the base statement must come
            // first and ORDER BY last.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // DATECOUNT subtracts the delivery date from today's midnight and truncates the
            // result. With today as day 10, a line due on day 9 at 00:00 gives 1 and is kept. A
            // line due on day 9 at 15:00 gives 0.375, which truncates to 0, so the > 0 test drops
            // it. The inner join to A drops lines with no enabled config row. The other joins are
            // left joins, so their columns may be null.
            sqlQueryParser.Sql(@"SELECT M.SALE_ORDER_CODE,  /*订单号*/
           B.EMP_NAME,  /*销售顾问*/
           C.CUST_FULL_NAME, /*客户名称*/
           C.PHONE, /*联系方式：电话号码*/
           F.CAR_BRAND_CN, /*品牌名称*/
           A.CAR_SERIES_CODE || '/' || A.CAR_SERIES_CN AS CAR_SERIES_CN, /*车系中文名*/
           A.BASE_SERIES_CODE || '/' || A.BASE_CAR_SERIES_CN AS BASE_CAR_SERIES_CN, /*基准车系中文名*/
           A.SMALL_CAR_TYPE_CN, /*车型小类中文名*/
   A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
           E.CAR_COLOR_CODE || '/' || E.CAR_COLOR_NAME AS CAR_COLOR_NAME, /*车身颜色中文名*/
           D.RECEIVED_DESPOIST, /*已收订金*/
           TO_CHAR(M.SALE_ORDER_DATE,'yyyy-MM-DD') SALE_ORDER_DATE,  /*订单日期*/
           TO_CHAR(D.PRE_DELIVER_DATE,'yyyy-MM-DD') PRE_DELIVER_DATE, /*预交车时间*/
           TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) DATECOUNT, /*逾期天数*/
           '' REMARK  /*备注*/
      FROM T_VE_BU_SALE_ORDER M
INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID AND M.IS_ENABLE = '1' AND D.IS_ENABLE = '1'
INNER JOIN V_VE_BASE_CARTYPECONFIG A ON D.CAR_CONFIG_ID = A.CAR_CONFIG_ID AND A.IS_ENABLE = '1'
 LEFT JOIN T_MDM_ORG_EMPLOYEE B ON B.EMP_ID = M.CA_EMP_ID AND B.IS_ENABLE = '1'
 LEFT JOIN T_MDM_DLR_CUST_INFO C ON M.BUY_CUST_ID = C.DLR_CUST_NO AND C.IS_ENABLE = '1'
 LEFT JOIN T_MDM_CAR_COLOR E ON D.CAR_COLOR_ID = E.CAR_COLOR_ID AND E.IS_ENABLE = '1'
 LEFT JOIN T_MDM_CAR_BRAND F ON M.CAR_BRAND_CODE = F.CAR_BRAND_CODE
WHERE TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) > 0
  AND D.ABNORMAL_TYPE = '0'  /*异常类型 VE0021 正常*/
  AND D.SALE_ORDER_STATE IN ('01', '02', '03', '04')  /*子订单状态 VE0020 依次为已做订单、已做合同、车辆已出库、预交车*/  ");

            // Every filter is added only when its key exists and its value is not blank after
            // trimming. The named overload passes the dictionary key and a VarChar type along with
            // a fragment that refers to the key as @name.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("CAR_BRAND_CODE",
                                        @" AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("DLR_ID",
                                        @" AND M.DLR_ID = @DLR_ID ",
                                        DbDataType.VarChar);
            }
            // Substring match on the trimmed input, so "1234" matches any order code that contains
            // it anywhere.
            if (dicData.ContainsKey("SALE_ORDER_CODE") && dicData["SALE_ORDER_CODE"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("SALE_ORDER_CODE",
                                        @" AND M.SALE_ORDER_CODE LIKE '%' || TRIM(@SALE_ORDER_CODE) || '%' ",
                                        DbDataType.VarChar);
            }
            // The date bounds expect yyyy-MM-dd text, and TO_DATE turns them into midnight of that
            // day.
            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("ORDER_DATE_BEGIN",
                                        @" AND M.SALE_ORDER_DATE >= TO_DATE(TRIM(@ORDER_DATE_BEGIN), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("ORDER_DATE_END",
                                        @" AND M.SALE_ORDER_DATE <= TO_DATE(TRIM(@ORDER_DATE_END), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            // The four list filters each build an IN clause over their own column through
            // AppendInList.
            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "SERIES_ID_LIST", "A.CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "BASE_SERIES_ID_LIST", "A.BASE_SERIES_ID");
            }
            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "EIGTEEN_CODE_ID_LIST", "A.CAR_CONFIG_ID");
            }
            if (dicData.ContainsKey("CAR_COLOR_ID_LIST") && dicData["CAR_COLOR_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "CAR_COLOR_ID_LIST", "E.CAR_COLOR_ID");
            }
            if (dicData.ContainsKey("PRE_DATE_BEGIN") && dicData["PRE_DATE_BEGIN"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("PRE_DATE_BEGIN",
                                        @" AND D.PRE_DELIVER_DATE >= TO_DATE(TRIM(@PRE_DATE_BEGIN), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("PRE_DATE_END") && dicData["PRE_DATE_END"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("PRE_DATE_END",
                                        @" AND D.PRE_DELIVER_DATE <= TO_DATE(TRIM(@PRE_DATE_END), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            // B is left-joined, so this filter also drops rows where no enabled employee matched.
            if (dicData.ContainsKey("EMP_ID") && dicData["EMP_ID"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("EMP_ID",
                                        @" AND B.EMP_ID = @EMP_ID ",
                                        DbDataType.VarChar);
            }
            // Keeps only lines overdue by exactly the given number of days, using the same
            // truncated difference as the select list.
            if (dicData.ContainsKey("DATECOUNT") && dicData["DATECOUNT"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("DATECOUNT",
                                        @" AND TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) = TRIM(@DATECOUNT) ",
                                        DbDataType.VarChar);
            }
            // Must stay after every AND clause because it ends the WHERE.
            sqlQueryParser.Sql(" ORDER BY  M.SALE_ORDER_DATE ");

            // dicData now also holds the generated list parameters such as SERIES_ID_LIST_P0, so
            // the same instance must reach Query.
            return sqlQueryParser.Query(dicData, null);
        }

        private static void AppendInList(SqlQueryParser sqlQueryParser, IDictionary<string, string> dicData, string key, string column)
        {
            // Split keeps empty entries, so "a,,b" yields three items, and the middle one is bound
            // as an empty string.
            string[] items = dicData[key].ToString().Trim().Split(',');
            sqlQueryParser.Sql(" AND " + column + " IN ( ");
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length of at least 2 stops a lone quote character from being treated as both
                // the opening and the closing quote.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Strips the surrounding quotes and collapses doubled quotes, so 'A''B'
                    // becomes A'B.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // The index suffix keeps names unique within one list, and the key prefix keeps
                // them apart from the other lists.
                string name = key + "_P" + i;
                // Any existing entry with this generated name is overwritten by the new value.
                dicData[name] = item;
                // Only the second and later parameters get a leading comma, so the list never
                // starts with one.
                sqlQueryParser.Sql(name, (i > 0 ? ", @" : "@") + name, DbDataType.VarChar);
            }
            // Closes the parenthesis opened above, leaving the clause ready for the next AND.
            sqlQueryParser.Sql(")");
        }
        /// <summary>
        /// 查询订单逾期未交车明细(分页)
        /// </summary>
        public IDictionary<string, object> QueryOverDueNotHandOverDetailByPage(IDictionary<string, string> dicData)
        {
            // Uses the same SQL and filters as QueryOverDueNotHandOverDetail, so a change to
            // either query has to be made in both methods.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // Identical to the unpaged statement, including the overdue test that requires at
            // least one whole day.
            sqlQueryParser.Sql(@"SELECT M.SALE_ORDER_CODE,  /*订单号*/
           B.EMP_NAME,  /*销售顾问*/
           C.CUST_FULL_NAME, /*客户名称*/
           C.PHONE, /*联系方式：电话号码*/
           F.CAR_BRAND_CN, /*品牌名称*/
           A.CAR_SERIES_CODE || '/' || A.CAR_SERIES_CN AS CAR_SERIES_CN, /*车系中文名*/
           A.BASE_SERIES_CODE || '/' || A.BASE_CAR_SERIES_CN AS BASE_CAR_SERIES_CN, /*基准车系中文名*/
           A.SMALL_CAR_TYPE_CN, /*车型小类中文名*/
 A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
           E.CAR_COLOR_CODE || '/' || E.CAR_COLOR_NAME AS CAR_COLOR_NAME, /*车身颜色中文名*/
           D.RECEIVED_DESPOIST, /*已收订金*/
           TO_CHAR(M.SALE_ORDER_DATE,'yyyy-MM-DD') SALE_ORDER_DATE,  /*订单日期*/
           TO_CHAR(D.PRE_DELIVER_DATE,'yyyy-MM-DD') PRE_DELIVER_DATE, /*预交车时间*/
           TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) DATECOUNT, /*逾期天数*/
           '' REMARK  /*备注*/
      FROM T_VE_BU_SALE_ORDER M
INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID AND M.IS_ENABLE = '1' AND D.IS_ENABLE = '1'
INNER JOIN V_VE_BASE_CARTYPECONFIG A ON D.CAR_CONFIG_ID = A.CAR_CONFIG_ID AND A.IS_ENABLE = '1'
 LEFT JOIN T_MDM_ORG_EMPLOYEE B ON B.EMP_ID = M.CA_EMP_ID AND B.IS_ENABLE = '1'
 LEFT JOIN T_MDM_DLR_CUST_INFO C ON M.BUY_CUST_ID = C.DLR_CUST_NO AND C.IS_ENABLE = '1'
 LEFT JOIN T_MDM_CAR_COLOR E ON D.CAR_COLOR_ID = E.CAR_COLOR_ID AND E.IS_ENABLE = '1'
 LEFT JOIN T_MDM_CAR_BRAND F ON M.CAR_BRAND_CODE = F.CAR_BRAND_CODE
WHERE TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) > 0
  AND D.ABNORMAL_TYPE = '0'  /*异常类型 VE0021 正常*/
  AND D.SALE_ORDER_STATE IN ('01', '02', '03', '04')  /*子订单状态 VE0020 依次为已做订单、已做合同、车辆已出库、预交车*/  ");

            // Filters are added in the same order as in the unpaged method.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("CAR_BRAND_CODE",
                                        @" AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("DLR_ID",
                                        @" AND M.DLR_ID = @DLR_ID ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("SALE_ORDER_CODE") && dicData["SALE_ORDER_CODE"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("SALE_ORDER_CODE",
                                        @" AND M.SALE_ORDER_CODE LIKE '%' || TRIM(@SALE_ORDER_CODE) || '%' ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("ORDER_DATE_BEGIN",
                                        @" AND M.SALE_ORDER_DATE >= TO_DATE(TRIM(@ORDER_DATE_BEGIN), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("ORDER_DATE_END",
                                        @" AND M.SALE_ORDER_DATE <= TO_DATE(TRIM(@ORDER_DATE_END), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            // Each list filter again writes its numbered values into dicData before QueryPage
            // reads them.
            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "SERIES_ID_LIST", "A.CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "BASE_SERIES_ID_LIST", "A.BASE_SERIES_ID");
            }
            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "EIGTEEN_CODE_ID_LIST", "A.CAR_CONFIG_ID");
            }
            if (dicData.ContainsKey("CAR_COLOR_ID_LIST") && dicData["CAR_COLOR_ID_LIST"].ToString().Trim() != "")
            {
                AppendInList(sqlQueryParser, dicData, "CAR_COLOR_ID_LIST", "E.CAR_COLOR_ID");
            }
            if (dicData.ContainsKey("PRE_DATE_BEGIN") && dicData["PRE_DATE_BEGIN"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("PRE_DATE_BEGIN",
                                        @" AND D.PRE_DELIVER_DATE >= TO_DATE(TRIM(@PRE_DATE_BEGIN), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("PRE_DATE_END") && dicData["PRE_DATE_END"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("PRE_DATE_END",
                                        @" AND D.PRE_DELIVER_DATE <= TO_DATE(TRIM(@PRE_DATE_END), 'yyyy-MM-dd') ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("EMP_ID") && dicData["EMP_ID"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("EMP_ID",
                                        @" AND B.EMP_ID = @EMP_ID ",
                                        DbDataType.VarChar);
            }
            if (dicData.ContainsKey("DATECOUNT") && dicData["DATECOUNT"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("DATECOUNT",
                                        @" AND TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) = TRIM(@DATECOUNT) ",
                                        DbDataType.VarChar);
            }
            // The sort stays by order date, the same as in the unpaged result.
            sqlQueryParser.Sql(" ORDER BY  M.SALE_ORDER_DATE ");

            // Only this final call differs from the unpaged method: the result is a dictionary
            // rather than a DataTable.
            return sqlQueryParser.QueryPage(dicData, null);
        }
    }
}
