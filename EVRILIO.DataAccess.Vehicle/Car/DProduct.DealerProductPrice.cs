/*
 * Reads dealer product prices from the product view V_VE_PRODUCE and the sale-price table
 * T_VE_DB_CAR_SALE_PRICE, always for one outlet given by DLR_ID in the parameter dictionary. Three
 * methods share the same price join and optional filters: a paged list, a row count for its pager,
 * and an unpaged copy for reports. Their filter blocks are repeated text that has to be edited in
 * step. The fourth method lists the disabled price records of one configuration, colour and
 * interior colour at one outlet. Each statement is appended fragment by fragment on a
 * SqlQueryParser and then run, in three methods inside the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {
        /// <summary>
        /// Returns one page of priced products for the outlet given in DLR_ID. The page size and
        /// position are read from dicParam by QueryPage. Each product comes from V_VE_PRODUCE
        /// joined through T_MDM_ORG_DLR on PARENT_DLR_ID. The enabled sale-price row and the
        /// current stock count are left-joined, so a product with no price or stock still appears
        /// with zero values. The filters must stay the same as in QueryDlrProductPriceCount, so
        /// that the count matches the paged rows.
        /// </summary>
        public IDictionary<string, object> QueryDlrProductPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // DLR_ID is required because every row is scoped to one outlet. Without it the query
            // would span all dealers.
            if (!dicParam.ContainsKey("DLR_ID") || dicParam["DLR_ID"].ToString().Trim() == string.Empty)
            {
                // The check trims, so a value of only spaces is rejected too. A key present with a
                // null value throws NullReferenceException from ToString before this message can
                // be raised.
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            // The SQL text is built from the Sql calls in the order they run, so each filter lands
            // after WHERE 1 = 1 and before the ORDER BY.
            SqlQueryParser sp = new SqlQueryParser();
            // T2 supplies product data and list prices, T the enabled price row, and C the stock
            // count. A missing T or C becomes zero through NVL, while dates, IDs and the control
            // token stay NULL. Example: NET_SALE_PRICE 117000, LOWEST_PRICE 100000 and
            // IMPUTED_PRICE 110000 on T give DISCOUNT 17000 and PRICEDIFFERENCES ROUND(7000 /
            // 1.17, 2) = 5982.91. T and C match on T2.DLR_ID, which the final join ties to
            // D.PARENT_DLR_ID, so the prices and stock shown are those recorded for the parent of
            // the outlet passed in.
            sp.Sql(@"SELECT '0' AS IS_SELECT /*选择列*/,
                                T.CAR_SALE_PRICE_ID, /*产品网店销售价ID*/
                                T2.DLR_ID, /*专营店ID*/
                                T2.CAR_BRAND_CODE, /*车辆品牌编码*/
                                T2.CAR_BRAND_CN, /*车辆品牌*/
                                T2.CAR_CONFIG_CODE, /*车型配置编码*/
                                T2.CAR_SERIES_CODE, /*车系编码*/
                                T2.CAR_SERIES_NAME, /*车系名称*/
                                T2.CAR_SERIES_CNCODE, /*车系编码名称*/
                                T2.BASE_SERIES_CODE, /* 基准车系编码*/
                                T2.BASE_SERIES_NAME, /*基准车系名称*/
                                T2.BASE_SERIES_CNCODE, /*基准车系编码名称*/
                                T2.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
                                T2.SMALL_CAR_TYPE_CN, /*车型小类中文*/
                                T2.CAR_CONFIG_ID, /*车型配置ID*/
                                T2.CAR_COLOR_ID, /* 车身颜色ID*/
                                T2.CAR_COLOR_NAME, /* 车身颜色名称*/
                                T2.CAR_COLOR_CODE, /* 车身颜色编码*/
                                T2.CAR_COLOR_NAMECODE, /* 车身颜色编码名称*/
                                T2.CAR_INCOLOR_ID, /*内饰色ID*/
                                T2.CAR_INCOLOR_NAME, /*内饰色名称*/
                                T2.CAR_INCOLOR_CODE, /* 内饰色编码*/
                                T2.CAR_INCOLOR_NAMECODE, /* 内饰色编码名称*/
                                /*NVL(T.LOWEST_PRICE, 0) AS PUR_PRICE, 采购价*/
                                NVL(T2.DLRPURPRICE, 0) AS PUR_PRICE,
                                NVL(T2.CAR_SALE_PRICE, 0) AS SALE_PRICE, /*市场指导价*/
                                NVL(T.MEMBER_PRICE, 0) AS MEMBER_PRICE, /*会员价*/
                                NVL(T2.NET_SALE_PRICE, 0) AS NET_SALE_PRICE, /* 销售价*/
                                ROUND((NVL(T.NET_SALE_PRICE, 0) - NVL(T.LOWEST_PRICE, 0)) / 1.17, 2) AS PRICEDIFFERENCES1, /*销售进销差价*/
                                NVL(T.LOWEST_PRICE, 0) AS LOWEST_PRICE, /*最低销售价*/
                                NVL(T.NET_SALE_PRICE, 0) - NVL(T.LOWEST_PRICE, 0) AS DISCOUNT, /* 折让价*/
                                NVL(T.INVOICE_LIMIT_PRICE, 0) AS INVOICE_LIMIT_PRICE, /*开票限制价*/
                                NVL(T.CARNO_PRICE, 0) AS CARNO_PRICE, /*包牌价*/
                                NVL(T.ACCE_PERSENT, 0) AS ACCE_PERSENT, /* 精品赠送额*/
                                NVL(T.INSURE_PERSENT, 0) AS INSURE_PERSENT, /*保险赠送额*/
                                T.BEGIN_DATE, /* 执行日期*/
                                T.END_DATE, /*结束日期*/
                                NVL(T.IMPUTED_PRICE, 0) AS IMPUTED_PRICE, /*估算成本价*/
                                ROUND((NVL(T.NET_SALE_PRICE, 0) - NVL(T.IMPUTED_PRICE, 0)) / 1.17, 2) AS PRICEDIFFERENCES /*估算进销差价*/,
                                '是' AS IS_CAN_SALE,
                                T.LAST_UPDATED_DATE, /*最新更新时间*/
                                T.IS_ENABLE,
                                NVL(T.IS_PERSENT_ACCE, 0) AS IS_PERSENT_ACCE, /* 是否赠送精品 1 赠送 0 不赠送*/
                                NVL(T.IS_PERSENT_INSURE, 0) AS IS_PERSENT_INSURE, /* 是否赠送保险 1 赠送 0 不赠送*/
                                NVL(C.C, 0) STORE_COUNT,
                                T.UPDATE_CONTROL_ID /* 并发控制字段*/
                            FROM V_VE_PRODUCE T2
                            LEFT JOIN T_VE_DB_CAR_SALE_PRICE T ON T2.CAR_CONFIG_ID = T.CAR_CONFIG_ID
                                                            AND T2.CAR_COLOR_ID = T.CAR_COLOR_ID
                                                            AND T2.CAR_INCOLOR_ID =
                                                                T.CAR_INCOLOR_ID
                                                            AND T.DLR_ID = T2.DLR_ID
                                                            AND T.IS_ENABLE = '1'
                            LEFT JOIN((SELECT C.CAR_CONFIG_ID,
                                            C.CAR_COLOR_ID,
                                            C.CAR_INCOLOR_ID,
                                            SOD.DLR_ID,
                                            COUNT(C.VIN) C
                                        FROM T_VE_DLR_CAR_STORE CS
                                        INNER JOIN T_MDM_DLR_CAR C ON C.VIN = CS.VIN
                                        INNER JOIN T_VE_BU_IN_STORE_ORDER_D SOD ON SOD.VIN = CS.VIN
                                                                                AND SOD.DLR_ID =
                                                                                    CS.DLR_ID
                                        WHERE 1 = 1
                                        AND CS.MOVE_STATE IN ('PM910')
                                        AND SOD.INSTOCK_TYPE IN ('1', '2', '3', '4') /*入库类型 VE0052*/
                                        AND NOT EXISTS
                                        (SELECT 1
                                                FROM T_VE_BU_IN_STORE_ORDER_D X
                                                WHERE X.VIN = SOD.VIN
                                                AND X.IS_ENABLE = '1'
                                                AND X.INSTOCK_TYPE IN ('1', '2', '3', '4')
                                                AND X.DLR_ID = SOD.DLR_ID
                                                AND X.IN_STOCK_DATE > SOD.IN_STOCK_DATE)
                                        GROUP BY C.CAR_CONFIG_ID,
                                                C.CAR_COLOR_ID,
                                                C.CAR_INCOLOR_ID,
                                                SOD.DLR_ID)) C ON C.DLR_ID = T2.DLR_ID
                                                                AND C.CAR_CONFIG_ID = T2.CAR_CONFIG_ID
                                                                AND C.CAR_COLOR_ID = T2.CAR_COLOR_ID
                                                                AND C.CAR_INCOLOR_ID =
                                                                    T2.CAR_INCOLOR_ID
                            INNER JOIN T_MDM_ORG_DLR D ON T2.DLR_ID = D.PARENT_DLR_ID
                            WHERE 1 = 1  ");
            //专营店ID
            sp.Sql("DLR_ID", "  AND D.DLR_ID = @DLR_ID", DbDataType.VarChar);
            //车型配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // This filter can apply together with CAR_CONFIG_ID_LIST, and then both must hold.
                // Example: CAR_CONFIG_ID X with list "X,Y" keeps only X, and CAR_CONFIG_ID Z with
                // the same list keeps nothing.
                sp.Sql("CAR_CONFIG_ID", "  AND T2.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            }

            //车型配置ID 批量查询
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // This list is spliced into the SQL text instead of being bound as a parameter.
                // ToSqlInList quotes each item and doubles embedded quotes. Example: "A1,A2"
                // becomes IN ('A1','A2').
                sp.Sql("  AND T2.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }

            //车身颜色ID
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // Each filter is added only when its key holds a non-empty value, so an empty
                // string means no filter rather than a match on empty.
                sp.Sql("CAR_COLOR_ID", "  AND T2.CAR_COLOR_ID=@CAR_COLOR_ID", DbDataType.VarChar);
            }
            //内饰色ID
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                // Interior colour narrows independently of body colour. Sending both keeps only
                // products with that exact pair.
                sp.Sql("CAR_INCOLOR_ID", "  AND T2.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.VarChar);
            }
            //是否进行了价格的设置 1 已设置 0 未设置 3 全部
            if (dicParam.ContainsKey("IS_SET") && !string.IsNullOrEmpty(dicParam["IS_SET"]))
            {
                // These three fragments together make one parenthesised condition and must stay in
                // this order. IS_SET '1' keeps products that have a price row, '0' keeps products
                // without one, and '3' keeps all. Any other value matches no rows.
                sp.Sql("IS_SET", "  AND ((@IS_SET='1'   AND T.CAR_SALE_PRICE_ID IS NOT NULL) ", DbDataType.VarChar);
                // Continues the group opened above. Example: with IS_SET '0', a product with no
                // enabled price row has a NULL T.CAR_SALE_PRICE_ID after the LEFT JOIN and is
                // kept.
                sp.Sql("IS_SET", "  OR (@IS_SET='0'   AND  T.CAR_SALE_PRICE_ID IS NULL)", DbDataType.VarChar);
                // Closes the parenthesis opened by the IS_SET '1' fragment. Without it, the
                // statement would not parse.
                sp.Sql("IS_SET", "  OR @IS_SET='3')", DbDataType.VarChar);
            }

            // A stable sort by brand, series, base series and configuration, so that pages do not
            // shift between requests.
            sp.Sql(@"  ORDER BY T2.CAR_BRAND_CODE,T2.CAR_SERIES_CODE,T2.BASE_SERIES_CODE,T2.CAR_CONFIG_CODE");

            // Runs the assembled statement through QueryPage with the caller's transaction and
            // returns its dictionary unchanged. Unlike the dealer lists, there is no unpaged
            // branch here.
            return sp.QueryPage(dicParam, tran);
        }

        /// <summary>
        /// Counts the rows that QueryDlrProductPrice would return, with the same joins and filters,
        /// so paging totals agree. It leaves out the stock-count join because that LEFT JOIN adds
        /// no rows. The result is 0 when the query returns no row.
        /// </summary>
        public int QueryDlrProductPriceCount(IDictionary<string, string> dicParam)
        {
            DataTable dt = null;
            int qty = 0;
            // Checked before any SQL is built, with the same trim and message as the list query.
            if (!dicParam.ContainsKey("DLR_ID") || dicParam["DLR_ID"].ToString().Trim() == string.Empty)
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            SqlQueryParser sp = new SqlQueryParser();
            // The stock subquery is grouped by configuration, colour, interior colour and dealer,
            // so it matches at most one row per product, and leaving it out does not change the
            // count. The price join has to stay, because the IS_SET filter tests
            // T.CAR_SALE_PRICE_ID.
            sp.Sql(@"SELECT COUNT(1) AS QTY
                          FROM V_VE_PRODUCE T2
                          LEFT JOIN T_VE_DB_CAR_SALE_PRICE T ON T2.CAR_CONFIG_ID = T.CAR_CONFIG_ID
                                                            AND T2.CAR_COLOR_ID = T.CAR_COLOR_ID
                                                            AND T2.CAR_INCOLOR_ID =
                                                                T.CAR_INCOLOR_ID
                                                            AND T.DLR_ID = T2.DLR_ID
                                                            AND T.IS_ENABLE = '1'
                          INNER JOIN T_MDM_ORG_DLR D ON T2.DLR_ID = D.PARENT_DLR_ID
                         WHERE 1 = 1 ");
            //专营店ID
            sp.Sql("DLR_ID", "  AND D.DLR_ID = @DLR_ID", DbDataType.VarChar);
            //车型配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // Every filter here uses the same key-and-non-empty test as the list query, so a
                // key sent with an empty value is ignored by both.
                sp.Sql("CAR_CONFIG_ID", "  AND T2.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            }

            //车型配置ID 批量查询
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // Both configuration filters can apply at once, exactly as in the list query. A
                // single CAR_CONFIG_ID outside the list makes the count 0.
                sp.Sql("  AND T2.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }

            //车身颜色ID
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sp.Sql("CAR_COLOR_ID", "  AND T2.CAR_COLOR_ID=@CAR_COLOR_ID", DbDataType.VarChar);
            }
            //内饰色ID
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sp.Sql("CAR_INCOLOR_ID", "  AND T2.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.VarChar);
            }
            //是否进行了价格的设置 1 已设置 0 未设置 3 全部
            if (dicParam.ContainsKey("IS_SET") && !string.IsNullOrEmpty(dicParam["IS_SET"]))
            {
                // A missing or empty IS_SET skips the whole group, so the count then covers every
                // product, which is the same total as IS_SET '3'.
                sp.Sql("IS_SET", "  AND ((@IS_SET='1'   AND T.CAR_SALE_PRICE_ID IS NOT NULL) ", DbDataType.VarChar);
                sp.Sql("IS_SET", "  OR (@IS_SET='0'   AND  T.CAR_SALE_PRICE_ID IS NULL)", DbDataType.VarChar);
                sp.Sql("IS_SET", "  OR @IS_SET='3')", DbDataType.VarChar);
            }

            // The ORDER BY has no effect on a single COUNT row. It names only the aggregate,
            // because an ungrouped COUNT cannot be ordered by plain columns.
            sp.Sql(@"  ORDER BY QTY");

            // No transaction is passed here, while the list and report queries take one.
            dt = sp.Query(dicParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                // COUNT always yields one row. The value goes through its string form because the
                // provider's numeric type may not be Int32.
                qty = int.Parse(dt.Rows[0][0].ToString());
            }

            return qty;
        }
        /// <summary>
        /// Returns the same columns and filters as QueryDlrProductPrice, but as one unpaged table
        /// for reports. STORE_COUNT counts only vehicles in MOVE_STATE 'PM910' whose latest enabled
        /// stock-in order, per VIN and dealer, has type 1 to 4. Example: with NET_SALE_PRICE 117000
        /// and LOWEST_PRICE 100000, PRICEDIFFERENCES1 is ROUND(17000 / 1.17, 2) = 14529.91.
        /// </summary>
        public DataTable QueryDlrProductPriceForReport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("DLR_ID") || dicParam["DLR_ID"].ToString().Trim() == string.Empty)
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            SqlQueryParser sp = new SqlQueryParser();
            // The stock subquery counts VINs in MOVE_STATE 'PM910'. NOT EXISTS keeps a stock-in
            // line only when no enabled type 1 to 4 line for the same VIN and dealer has a later
            // IN_STOCK_DATE. Example: a VIN stocked in on two dates is counted from the later line
            // only. The result is grouped per configuration, colour, interior colour and dealer,
            // so each product row joins at most one count.
            sp.Sql(@"SELECT '0' AS IS_SELECT /*选择列*/,
                               T.CAR_SALE_PRICE_ID, /*产品网店销售价ID*/
                               T2.DLR_ID, /*专营店ID*/
                               T2.CAR_BRAND_CODE, /*车辆品牌编码*/
                               T2.CAR_BRAND_CN, /*车辆品牌*/
                               T2.CAR_CONFIG_CODE, /*车型配置编码*/
                               T2.CAR_SERIES_CODE, /*车系编码*/
                               T2.CAR_SERIES_NAME, /*车系名称*/
                               T2.CAR_SERIES_CNCODE, /*车系编码名称*/
                               T2.BASE_SERIES_CODE, /* 基准车系编码*/
                               T2.BASE_SERIES_NAME, /*基准车系名称*/
                               T2.BASE_SERIES_CNCODE, /*基准车系编码名称*/
                               T2.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
                               T2.SMALL_CAR_TYPE_CN, /*车型小类中文*/
                               T2.CAR_CONFIG_ID, /*车型配置ID*/
                               T2.CAR_COLOR_ID, /* 车身颜色ID*/
                               T2.CAR_COLOR_NAME, /* 车身颜色名称*/
                               T2.CAR_COLOR_CODE, /* 车身颜色编码*/
                               T2.CAR_COLOR_NAMECODE, /* 车身颜色编码名称*/
                               T2.CAR_INCOLOR_ID, /*内饰色ID*/
                               T2.CAR_INCOLOR_NAME, /*内饰色名称*/
                               T2.CAR_INCOLOR_CODE, /* 内饰色编码*/
                               T2.CAR_INCOLOR_NAMECODE, /* 内饰色编码名称*/
                               /*NVL(T.LOWEST_PRICE, 0) AS PUR_PRICE, 采购价*/
                               NVL(T2.DLRPURPRICE, 0) AS PUR_PRICE,
                               NVL(T2.CAR_SALE_PRICE, 0) AS SALE_PRICE, /*市场指导价*/
                               NVL(T.MEMBER_PRICE, 0) AS MEMBER_PRICE, /*会员价*/
                               NVL(T2.NET_SALE_PRICE, 0) AS NET_SALE_PRICE, /* 销售价*/
                               ROUND((NVL(T.NET_SALE_PRICE, 0) - NVL(T.LOWEST_PRICE, 0)) / 1.17, 2) AS PRICEDIFFERENCES1, /*销售进销差价*/
                               NVL(T.LOWEST_PRICE, 0) AS LOWEST_PRICE, /*最低销售价*/
                               NVL(T.NET_SALE_PRICE, 0) - NVL(T.LOWEST_PRICE, 0) AS DISCOUNT, /* 折让价*/
                               NVL(T.INVOICE_LIMIT_PRICE, 0) AS INVOICE_LIMIT_PRICE, /*开票限制价*/
                               NVL(T.CARNO_PRICE, 0) AS CARNO_PRICE, /*包牌价*/
                               NVL(T.ACCE_PERSENT, 0) AS ACCE_PERSENT, /* 精品赠送额*/
                               NVL(T.INSURE_PERSENT, 0) AS INSURE_PERSENT, /*保险赠送额*/
                               T.BEGIN_DATE, /* 执行日期*/
                               T.END_DATE, /*结束日期*/
                               NVL(T.IMPUTED_PRICE, 0) AS IMPUTED_PRICE, /*估算成本价*/
                               ROUND((NVL(T.NET_SALE_PRICE, 0) - NVL(T.IMPUTED_PRICE, 0)) / 1.17, 2) AS PRICEDIFFERENCES /*估算进销差价*/,
                               '是' AS IS_CAN_SALE,
                               T.LAST_UPDATED_DATE, /*最新更新时间*/
                               T.IS_ENABLE,
                               NVL(T.IS_PERSENT_ACCE, 0) AS IS_PERSENT_ACCE, /* 是否赠送精品 1 赠送 0 不赠送*/
                               NVL(T.IS_PERSENT_INSURE, 0) AS IS_PERSENT_INSURE, /* 是否赠送保险 1 赠送 0 不赠送*/
                               NVL(C.C, 0) STORE_COUNT,
                               T.UPDATE_CONTROL_ID /* 并发控制字段*/
                          FROM V_VE_PRODUCE T2
                          LEFT JOIN T_VE_DB_CAR_SALE_PRICE T ON T2.CAR_CONFIG_ID = T.CAR_CONFIG_ID
                                                            AND T2.CAR_COLOR_ID = T.CAR_COLOR_ID
                                                            AND T2.CAR_INCOLOR_ID =
                                                                T.CAR_INCOLOR_ID
                                                            AND T.DLR_ID = T2.DLR_ID
                                                            AND T.IS_ENABLE = '1'
                          LEFT JOIN((SELECT C.CAR_CONFIG_ID,
                                            C.CAR_COLOR_ID,
                                            C.CAR_INCOLOR_ID,
                                            SOD.DLR_ID,
                                            COUNT(C.VIN) C
                                       FROM T_VE_DLR_CAR_STORE CS
                                      INNER JOIN T_MDM_DLR_CAR C ON C.VIN = CS.VIN
                                      INNER JOIN T_VE_BU_IN_STORE_ORDER_D SOD ON SOD.VIN = CS.VIN
                                                                             AND SOD.DLR_ID =
                                                                                 CS.DLR_ID
                                      WHERE 1 = 1
                                        AND SOD.INSTOCK_TYPE IN ('1', '2', '3', '4') /*入库类型 VE0052*/
                                        AND NOT EXISTS
                                      (SELECT 1
                                               FROM T_VE_BU_IN_STORE_ORDER_D X
                                              WHERE X.VIN = SOD.VIN
                                                AND X.IS_ENABLE = '1'
                                                AND X.INSTOCK_TYPE IN ('1', '2', '3', '4')
                                                AND X.DLR_ID = SOD.DLR_ID
                                                AND X.IN_STOCK_DATE > SOD.IN_STOCK_DATE)
                                        AND CS.MOVE_STATE IN ('PM910')
                                      GROUP BY C.CAR_CONFIG_ID,
                                               C.CAR_COLOR_ID,
                                               C.CAR_INCOLOR_ID,
                                               SOD.DLR_ID)) C ON C.DLR_ID = T2.DLR_ID
                                                             AND C.CAR_CONFIG_ID = T2.CAR_CONFIG_ID
                                                             AND C.CAR_COLOR_ID = T2.CAR_COLOR_ID
                                                             AND C.CAR_INCOLOR_ID =
                                                                 T2.CAR_INCOLOR_ID
                         INNER JOIN T_MDM_ORG_DLR D ON T2.DLR_ID = D.PARENT_DLR_ID
                         WHERE 1 = 1  ");
            //专营店ID
            sp.Sql("DLR_ID", "  AND D.DLR_ID = @DLR_ID", DbDataType.VarChar);
            //车型配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // The report uses the same optional filters as the screen list, so it covers the
                // rows that the list shows across all its pages.
                sp.Sql("CAR_CONFIG_ID", "  AND T2.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            }

            //车型配置ID 批量查询
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sp.Sql("  AND T2.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }

            //车身颜色ID
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // STORE_COUNT comes from the grouped subquery, so these filters narrow which
                // product rows appear but never change the count shown on a row.
                sp.Sql("CAR_COLOR_ID", "  AND T2.CAR_COLOR_ID=@CAR_COLOR_ID", DbDataType.VarChar);
            }
            //内饰色ID
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sp.Sql("CAR_INCOLOR_ID", "  AND T2.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.VarChar);
            }
            //是否进行了价格的设置 1 已设置 0 未设置 3 全部
            if (dicParam.ContainsKey("IS_SET") && !string.IsNullOrEmpty(dicParam["IS_SET"]))
            {
                // With IS_SET '1', rows without an enabled price record are dropped, so every
                // returned row then has a CAR_SALE_PRICE_ID.
                sp.Sql("IS_SET", "  AND ((@IS_SET='1'   AND T.CAR_SALE_PRICE_ID IS NOT NULL) ", DbDataType.VarChar);
                sp.Sql("IS_SET", "  OR (@IS_SET='0'   AND  T.CAR_SALE_PRICE_ID IS NULL)", DbDataType.VarChar);
                sp.Sql("IS_SET", "  OR @IS_SET='3')", DbDataType.VarChar);
            }

            // The report is sorted by the same keys as the paged list.
            sp.Sql(@"  ORDER BY T2.CAR_BRAND_CODE,T2.CAR_SERIES_CODE,T2.BASE_SERIES_CODE,T2.CAR_CONFIG_CODE");

            // Query is used rather than QueryPage, so the result is one DataTable instead of the
            // paged dictionary.
            return sp.Query(dicParam, tran);
        }
        /// <summary>
        /// Returns the disabled price records for one product (configuration, colour and interior
        /// colour) at one outlet. All four keys are required, and a missing or empty key raises
        /// DataAccessException. Unlike the current-price queries, the margins here use FLOOR with
        /// no decimals. Example: a difference of 17000 gives FLOOR(17000 / 1.17) = 14529.
        /// </summary>
        public DataTable QueryDlrProductHistoryPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike the other three methods, this test does not trim, so a DLR_ID of only spaces
            // passes the check.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            // The checks run in this order and stop at the first failure. Example: with both
            // CAR_CONFIG_ID and CAR_COLOR_ID missing, only CAR_CONFIG_ID is reported.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_COLOR_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_INCOLOR_ID为空！");
            }
            SqlQueryParser sp = new SqlQueryParser();
            // The price table drives this query, the reverse of the current-price queries. Every
            // disabled price record stays even with no view match, and its product columns are
            // then NULL and pur_price 0. SALE_PRICE comes from POWER_LOWEST_PRICE, and
            // NET_SALE_PRICE from the price record, not from the view.
            sp.Sql(@"SELECT
                T.CAR_CONFIG_ID, /*车型配置ID*/
                T.CAR_COLOR_ID, /* 车型颜色ID*/
                T.CAR_INCOLOR_ID,/* 车型内饰色ID*/
                T.CAR_SALE_PRICE_ID, /*产品网店销售价ID*/
                T.DLR_ID,   /*专营店ID*/
                T2.CAR_CONFIG_CODE, /*车型配置编码*/
                T2.CAR_SERIES_CODE,   /*车系编码*/
                T2.CAR_SERIES_NAME,  /*车系名称*/
                T2.BASE_SERIES_CODE, /* 基准车系编码*/
                T2.BASE_SERIES_NAME,   /*基准车系名称*/
                T2.SMALL_CAR_TYPE_CODE,     /* 车型小类编码*/
                T2.SMALL_CAR_TYPE_CN,   /*车型小类中文*/
                T2.CAR_COLOR_NAME, /* 车身颜色名称*/
                T2.CAR_COLOR_CODE, /* 车身颜色编码*/
                T2.CAR_INCOLOR_NAME, /*内饰色名称*/
                T2.CAR_INCOLOR_CODE, /* 内饰色编码*/
       /*NVL(T.LOWEST_PRICE, 0) AS PUR_PRICE, 采购价*/
nvl(t2.DLRPURPRICE, 0) as pur_price,
                NVL(T.POWER_LOWEST_PRICE, 0) AS SALE_PRICE,  /*市场指导价*/
                NVL(T.MEMBER_PRICE, 0) AS MEMBER_PRICE,  /*会员价*/
                NVL(T.NET_SALE_PRICE, 0) AS NET_SALE_PRICE , /* 销售价*/
                 FLOOR((NVL(T.NET_SALE_PRICE, 0) - NVL(T.LOWEST_PRICE, 0)) / 1.17) AS PRICEDIFFERENCES1, /*销售进销差价*/
                NVL(T.LOWEST_PRICE, 0) AS LOWEST_PRICE ,  /*最低销售价*/
                NVL(T.NET_SALE_PRICE, 0) - NVL(T.LOWEST_PRICE, 0) AS DISCOUNT, /* 折让价*/
                NVL(T.INVOICE_LIMIT_PRICE, 0) AS INVOICE_LIMIT_PRICE ,  /*开票限制价*/
                NVL(T.CARNO_PRICE, 0) AS CARNO_PRICE , /*包牌价*/
                NVL(T.ACCE_PERSENT, 0) AS ACCE_PERSENT , /* 精品赠送额*/
                NVL(T.INSURE_PERSENT, 0) AS INSURE_PERSENT ,  /*保险赠送额*/
                T.BEGIN_DATE,  /* 执行日期*/
                NVL(T.IMPUTED_PRICE, 0) AS IMPUTED_PRICE , /*估算成本价*/
                 FLOOR((NVL(T.NET_SALE_PRICE, 0) - NVL(T.IMPUTED_PRICE, 0)) / 1.17) AS PRICEDIFFERENCES,   /*估算进销差价*/
            
                T.LAST_UPDATED_DATE,  /*最新更新时间*/
                NVL(T.IS_PERSENT_ACCE,0) AS IS_PERSENT_ACCE, /* 是否赠送精品 1 赠送 0 不赠送*/
                NVL(T.IS_PERSENT_INSURE,0) AS IS_PERSENT_INSURE, /* 是否赠送保险 1 赠送 0 不赠送*/
                T.IS_ENABLE,  /* 状态：1启用，0停用 ，2 已删除*/
                T.UPDATE_CONTROL_ID /* 并发控制字段*/
                FROM T_VE_DB_CAR_SALE_PRICE T
                LEFT JOIN V_VE_PRODUCE T2
                ON T2.CAR_CONFIG_ID = T.CAR_CONFIG_ID
                AND T.CAR_INCOLOR_ID=T2.CAR_INCOLOR_ID
                AND T.CAR_COLOR_ID=T2.CAR_COLOR_ID
                AND T.IS_ENABLE='0'");
            // This DLR_ID condition is appended before WHERE, so it lands inside the LEFT JOIN's
            // ON clause. It limits which view rows attach to each price record and never removes a
            // price record from the result.
            sp.Sql("DLR_ID", "    AND T2.DLR_ID=@DLR_ID", DbDataType.VarChar);
            // Only disabled price records (IS_ENABLE = '0') count as history. The enabled record
            // is the current price and is left out here.
            sp.Sql(@"    WHERE 1=1
                           AND T.IS_ENABLE = '0'");
            //专营店ID
            sp.Sql("DLR_ID", "    AND T.DLR_ID = @DLR_ID", DbDataType.VarChar);
            //车型配置ID
            sp.Sql("CAR_CONFIG_ID", "    AND T.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            //车身颜色ID
            sp.Sql("CAR_COLOR_ID", "    AND T.CAR_COLOR_ID=@CAR_COLOR_ID", DbDataType.VarChar);
            //内饰色ID
            sp.Sql("CAR_INCOLOR_ID", "    AND T.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.VarChar);

            // Newest change first, so the first row is the most recently replaced price.
            sp.Sql(@"    ORDER BY  T.LAST_UPDATED_DATE DESC");

            // Runs inside the caller's transaction, like the list and report queries.
            DataTable dt = sp.Query(dicParam, tran);
            if (dt != null)
            {
                return dt;
            }
            else
            {
                // Raised only when the query returns no table at all. An empty table is returned
                // as is, so a caller must check Rows.Count for "no history".
                throw new DataAccessException(dicParam["CAR_CONFIG_ID"] + "车型历史价格信息不存在！");
            }
            
        }
    }
}
