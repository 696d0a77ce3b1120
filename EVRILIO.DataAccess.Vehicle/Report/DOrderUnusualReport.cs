/*
 * Builds the sale-order exception tracking report in two forms that share one SQL text and one set
 * of filters. QueryOrderUnusualReport returns every row as a DataTable, while
 * QueryOrderUnusualReportByPage returns QueryPage's dictionary and also selects the contract code,
 * customer name and raw operate type. Each method opens a distinct subquery over the sale order
 * log and may filter it by dealer before closing it. It then joins order detail, order header,
 * dealer, regional dealer view, employee, car view and customer, and appends optional AND filters
 * and a fixed ORDER BY. Sql calls build the text in call order, so a filter changed in one method
 * must be repeated in the other.
 */
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 订单异常跟踪汇总表
    /// </summary>
    public class DOrderUnusualReport
    {
        #region 订单异常跟踪汇总表
        /// <summary>
        /// 查询订单异常跟踪信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryOrderUnusualReport(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // The text stops inside the log subquery after 'where 1=1', so the next fragment lands
            // in that subquery's WHERE clause. DISTINCT collapses log rows that share the same
            // detail id, operate type, remark and operate date.
            sqlQueryParser.Sql(@"SELECT DLR.AREA_NAME,
                               DLR.BIG_AREA_NAME,
                               DLR.SMALL_AREA_NAME,
                               DLR.PROVINCE_NAME,
                               DLR.CITY_NAME,
                               DLR.DLR_SHORT_NAME,
                               O.SALE_ORDER_CODE,
                               E.EMP_NAME,
                               C.CUST_FULL_NAME,
                               C.PHONE,
                               P.CAR_SERIES_CNCODE,
                               P.BASE_SERIES_CNCODE,
                               P.SMALL_CAR_TYPE_CODE,
                               P.CAR_CONFIG_CODE,
                               P.CAR_COLOR_NAMECODE,
                               P.CAR_INCOLOR_NAMECODE,
                               O.SALE_ORDER_DATE,
                               OD.RECEIVED_DESPOIST,
                               F_DB_GETLOOKVALUE('VE0030', L.OPERATE_TYPE, '') OPERATE_TYPE_CN,
                               L.OPERATE_DATE,
                               L.REMARK
                          FROM (select distinct lg.sale_order_d_id,lg.operate_type,lg.remark,lg.operate_date
                           from   T_VE_BU_SALE_ORDER_LOG lg where 1=1 ");
            // This must run before the call that closes the subquery, because the lg alias exists
            // only inside it. Values that are only whitespace count as empty.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The trimmed list, the column and 200 go to StringHelper.GetQueryConditionUseOr,
                // and its result is appended directly after 'where 1=1' with nothing added.
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "lg.DLR_ID", 200));
            }
            // DECODE compares PARENT_DLR_ID with '', which Oracle reads as NULL, and DECODE
            // matches NULL to NULL. So a dealer without a parent gets region data under its own
            // DLR_ID, and a child dealer gets it under its parent's. The bare JOIN on the customer
            // table is inner, so orders whose BUY_CUST_ID has no customer row drop out. The
            // employee and car view joins are left joins and leave their columns null.
            sqlQueryParser.Sql(@" ) L
                          INNER JOIN T_VE_BU_SALE_ORDER_D OD ON L.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
                          INNER JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                          INNER JOIN T_MDM_ORG_DLR W ON O.DLR_ID = W.DLR_ID
                          INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = DECODE(W.PARENT_DLR_ID,'',W.DLR_ID,W.PARENT_DLR_ID)
                          LEFT JOIN T_MDM_ORG_EMPLOYEE E ON E.EMP_ID = O.CA_EMP_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR P ON P.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
                                                  AND P.CAR_COLOR_ID = OD.CAR_COLOR_ID
                                                  AND P.CAR_INCOLOR_ID = OD.CAR_INCOLOR_ID
                          JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO = O.BUY_CUST_ID
                         WHERE 1 = 1 ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // The value is not trimmed in SQL, so it must equal the brand code exactly.
                sqlQueryParser.Sql("CAR_BRAND_CODE", " AND od.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.SString);
            }

            // The same dealer list is applied again, now to the order header, so an order must
            // also belong to a listed dealer itself, not only have log rows from one.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "o.DLR_ID", 200));
            }

            if (dicData.ContainsKey("SALE_ORDER_CODE") && dicData["SALE_ORDER_CODE"].ToString().Trim() != "")
            {
                // The bound value is untrimmed, so TRIM runs in SQL before the % wrapping for a
                // contains match.
                sqlQueryParser.Sql("SALE_ORDER_CODE", " AND o.SALE_ORDER_CODE LIKE '%' || TRIM(@SALE_ORDER_CODE) || '%' ", DbDataType.SString);
            }

            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                // TO_DATE with 'yyyy-MM-dd' yields midnight at the start of the given day, so this
                // bound is inclusive from that instant.
                sqlQueryParser.Sql("ORDER_DATE_BEGIN", " AND o.SALE_ORDER_DATE >= TO_DATE(TRIM(@ORDER_DATE_BEGIN), 'yyyy-MM-dd') ", DbDataType.SString);
            }

            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                // This is also midnight of the given day with <= and no +1, so an order dated at
                // noon on the end day does not match.
                sqlQueryParser.Sql("ORDER_DATE_END", " AND o.SALE_ORDER_DATE <= TO_DATE(TRIM(@ORDER_DATE_END), 'yyyy-MM-dd') ", DbDataType.SString);
            }

            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                // A filter on a column of the left-joined car view drops rows that found no view
                // match, because their p columns are null.
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["SERIES_ID_LIST"].ToString().Trim(), "p.CAR_SERIES_ID", 200));
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_ID_LIST"].ToString().Trim(), "p.BASE_SERIES_ID", 200));
            }

            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                // EIGTEEN_CODE_ID_LIST is matched against the car view's CAR_CONFIG_ID.
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim(), "p.CAR_CONFIG_ID", 200));
            }

            if (dicData.ContainsKey("OPERATE_TYPE") && dicData["OPERATE_TYPE"].ToString().Trim() != "")
            {
                // The raw log code is compared exactly; the displayed name comes from
                // F_DB_GETLOOKVALUE in the select list.
                sqlQueryParser.Sql("OPERATE_TYPE", " AND l.OPERATE_TYPE = @OPERATE_TYPE ", DbDataType.SString);
            }
            // This must stay the last fragment, after every optional filter, and it keeps each
            // order's log rows together in operate-date order.
            sqlQueryParser.Sql(" ORDER BY o.SALE_ORDER_CODE, l.operate_date");
            // The dictionary whose keys match the @-names bound above is passed with the SQL.
            return sqlQueryParser.Query(dicData);
        }

        /// <summary>
        /// 查询订单异常跟踪信息分页
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryOrderUnusualReportByPage(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // This is the same subquery opening as the unpaged query, with a different column
            // order and three extra columns.
            sqlQueryParser.Sql(@"SELECT DLR.AREA_NAME,
                               DLR.BIG_AREA_NAME,
                               DLR.SMALL_AREA_NAME,
                               DLR.PROVINCE_NAME,
                               DLR.CITY_NAME,
                               C.PHONE,
                               DLR.DLR_SHORT_NAME,
                               O.SALE_ORDER_CODE,
                               OD.SALE_CONTRACT_CODE,
                               E.EMP_NAME,
                               C.CUST_FULL_NAME,
                               P.CAR_CONFIG_CODE,
                               C.CUST_NAME,
                               L.OPERATE_TYPE,
                               F_DB_GETLOOKVALUE('VE0030', L.OPERATE_TYPE, '') OPERATE_TYPE_CN,
                               L.OPERATE_DATE,
                               P.CAR_SERIES_CNCODE,
                               P.BASE_SERIES_CNCODE,
                               P.SMALL_CAR_TYPE_CODE,
                               P.CAR_COLOR_NAMECODE,
                               P.CAR_INCOLOR_NAMECODE,
                               O.SALE_ORDER_DATE,
                               OD.RECEIVED_DESPOIST,
                               L.REMARK
                          FROM (select distinct lg.sale_order_d_id,lg.operate_type,lg.remark,lg.operate_date
                           from   T_VE_BU_SALE_ORDER_LOG lg where 1=1 ");
            // From here on the text matches the unpaged query, including which dealer filter sits
            // inside the subquery and which sits outside.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "lg.DLR_ID", 200));
            }
            sqlQueryParser.Sql(@" ) L
                          INNER JOIN T_VE_BU_SALE_ORDER_D OD ON L.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
                          INNER JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                          INNER JOIN T_MDM_ORG_DLR W ON O.DLR_ID = W.DLR_ID
                          INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = DECODE(W.PARENT_DLR_ID,'',W.DLR_ID,W.PARENT_DLR_ID)
                          LEFT JOIN T_MDM_ORG_EMPLOYEE E ON E.EMP_ID = O.CA_EMP_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR P ON P.CAR_CONFIG_ID =
                                                                      OD.CAR_CONFIG_ID
                                                                  AND P.CAR_COLOR_ID =
                                                                      OD.CAR_COLOR_ID
                                                                  AND P.CAR_INCOLOR_ID =
                                                                      OD.CAR_INCOLOR_ID
                          JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO = O.BUY_CUST_ID
                         WHERE 1 = 1 ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("CAR_BRAND_CODE", " AND od.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.SString);
            }

            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "o.DLR_ID", 200));
            }

            if (dicData.ContainsKey("SALE_ORDER_CODE") && dicData["SALE_ORDER_CODE"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("SALE_ORDER_CODE", " AND o.SALE_ORDER_CODE LIKE '%' || TRIM(@SALE_ORDER_CODE) || '%' ", DbDataType.SString);
            }

            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("ORDER_DATE_BEGIN", " AND o.SALE_ORDER_DATE >= TO_DATE(TRIM(@ORDER_DATE_BEGIN), 'yyyy-MM-dd') ", DbDataType.SString);
            }

            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("ORDER_DATE_END", " AND o.SALE_ORDER_DATE <= TO_DATE(TRIM(@ORDER_DATE_END), 'yyyy-MM-dd') ", DbDataType.SString);
            }

            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["SERIES_ID_LIST"].ToString().Trim(), "p.CAR_SERIES_ID", 200));
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_ID_LIST"].ToString().Trim(), "p.BASE_SERIES_ID", 200));
            }

            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim(), "p.CAR_CONFIG_ID", 200));
            }

            if (dicData.ContainsKey("OPERATE_TYPE") && dicData["OPERATE_TYPE"].ToString().Trim() != "")
            {
                sqlQueryParser.Sql("OPERATE_TYPE", " AND l.OPERATE_TYPE = @OPERATE_TYPE ", DbDataType.SString);
            }
            sqlQueryParser.Sql(" ORDER BY o.SALE_ORDER_CODE, l.operate_date");
            // Only this call differs from the unpaged query: QueryPage receives the dictionary,
            // and its result is returned as is.
            return sqlQueryParser.QueryPage(dicData);
        }
        #endregion
    }
}
