/*
 * Builds and runs one Oracle SQL query that lists dealer vehicle stock with brand, warehouse,
 * series, type, configuration and colors, and inserts stock-in order headers and their detail
 * rows. The query text is assembled step by step on a SqlQueryParser: a first branch reads
 * T_MDM_DLR_CAR_STORE, a second reads T_VE_DLR_CAR_STORE for VINs not already in the first table,
 * and UNION ALL joins them inside an outer ordered SELECT. Which stock statuses count is chosen by
 * the single-letter keys in dicParam, each adding an OR clause to both branches. The two insert
 * methods run inside a caller's DbTransaction and throw ConcurrencyException when no row is
 * written; the detail insert links to a header through IN_STORE_ID.
 */
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 车辆查询
    /// </summary>
    public partial class DDlrCar
    {
        /// <summary>
        /// QueryDlrCarConfigStore
        /// </summary>
        /// <param name="dicParam">dicParam</param>
        /// <returns>DataTable</returns>
        public DataTable QueryDlrCarConfigStore(IDictionary<string, string> dicParam)
        {
            // The dealer list conditions below are added only when a list is given.
            bool byDlrList = dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]);
            // The parser collects SQL fragments in call order, so the order of the blocks below
            // must match the nesting of the parentheses they open and close; Query at the end runs
            // the whole text.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT CAR_BRAND_CN,
                               CAR_HOUSE_NAME,
                               CAR_SERIES_CNCODE,
                               BASE_CAR_SERIES_CNCODE,
                               SMALL_CAR_TYPE_CODE,
                               NVL(SMALL_CAR_TYPE_CN,SMALL_CAR_TYPE_CODE) SMALL_CAR_TYPE_CN,
                               CAR_CONFIG_CODE,
                               CAR_COLOR_NAME,
                               CAR_INCOLOR_NAME,
                               NUM
                          FROM (SELECT 1 AS NUM,
                                       NVL(H.CAR_COLOR_NAME, '未知车身颜色') CAR_COLOR_NAME /*车身颜色名称*/,
                                       NVL(I.CAR_INCOLOR_NAME, '未知内饰颜色') CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                       D.CAR_BRAND_CN, /*车辆品牌*/
                                       D.CAR_SERIES_CN || '/' || D.CAR_SERIES_CODE CAR_SERIES_CNCODE, /*车系*/
                                       D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                       D.SMALL_CAR_TYPE_CODE, /*车型编码*/
                                       D.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       D.CAR_CONFIG_CODE, /*18位码*/
                                       NVL(C.CAR_HOUSE_NAME, '0') CAR_HOUSE_NAME 
                                  FROM T_MDM_DLR_CAR_STORE A
                                  LEFT JOIN T_MDM_DLR_CAR B ON A.VIN = B.VIN
                                                           AND B.IS_ENABLE = '1'
                                  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE C ON A.CAR_STOCK_HOUSE_ID =
                                                                         C.CAR_STOCK_HOUSE_ID
                                                                     AND C.IS_ENABLE = '1'
                                  LEFT JOIN V_VE_BASE_CARTYPECONFIG_MV D ON B.CAR_CONFIG_ID =
                                                      D.CAR_CONFIG_ID
                                  INNER JOIN T_MDM_CAR_COLOR  H ON B.CAR_COLOR_ID = H.CAR_COLOR_ID
                                  INNER JOIN T_MDM_CAR_INCOLOR  I ON B.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID 
                                  LEFT JOIN (SELECT DISTINCT PRD.VIN,
                                                            PRTN.RETURN_DLR_ID DLR_ID,
                                                            MAX(PRD.LAST_UPDATED_DATE),
                                                            MAX(PRD.RETURN_STATUS) RETURN_STATUS
                                              FROM T_VE_BU_PUR_RETURN_ORDER_D PRD
                                             INNER JOIN T_VE_BU_PUR_RETURN_ORDER PRTN ON PRTN.PUR_RETURN_ID =
                                                                                         PRD.PUR_RETURN_ID
                                                                                     AND PRTN.IS_ENABLE = '1'
                                             WHERE PRD.IS_ENABLE = '1'
                                             GROUP BY VIN, PRTN.RETURN_DLR_ID) PR ON PR.VIN = A.VIN
                                                                                 AND PR.DLR_ID =
                                                                                     A.DLR_ID
                                 WHERE 1 = 1
                                   AND A.IS_ENABLE = '1'
                        ");

            // Optional filters for the first branch; an absent key or an empty value adds nothing.
            // The keyed Sql overload is given the dictionary key whose value backs
            // @CAR_BRAND_CODE. The same block is repeated for the second branch, so a change here
            // needs the same change there.
            if (dicParam.ContainsKey("CAR_BRAND_CODE")
                && (!string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"])))
            {
                sql.Sql("CAR_BRAND_CODE", " AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"])))
            {
                // The value is turned into a condition on A.CAR_STOCK_HOUSE_ID by
                // StringHelper.GetQueryConditionUseOr; the third argument, 600, is passed
                // unchanged in every such call in this file.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"], "A.CAR_STOCK_HOUSE_ID", 600));
            }
            if (dicParam.ContainsKey("MOVE_STATE")
                && (!string.IsNullOrEmpty(dicParam["MOVE_STATE"])))
            {
                // The move-state, body color, interior color and configuration filters work the
                // same way, each on its own column.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE"], "A.MOVE_STATE", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "B.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "B.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "B.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID_LIST")
                && (!string.IsNullOrEmpty(dicParam["DLR_ID_LIST"])))
            {
                // Limits the first branch to the listed dealers' stock rows; the same list also
                // narrows the order subqueries inside the status clauses when byDlrList is true.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }

            /***************
             *	M-->再销售待审核
             *	K-->待销售
             *	A,待下从车库稽核
             *	F,待分配
             *	S,待生成任务
             *	R,被采购订单占用
             ***************/

            sql.Sql("	AND (1=2 ");
            // The status group opened just above starts with 1=2, so it matches nothing until a
            // flag adds an OR clause; with none of M, K, A, F, S or R given, the first branch
            // returns no rows. Each clause compares the bound value with its letter, so the flag
            // must be exactly that letter: M = "M" adds matching rows, while M = "x" adds the text
            // but the clause is false.
            if (dicParam.ContainsKey("M") && !string.IsNullOrEmpty(dicParam["M"]))
            {
                // For M, stock in the first move-state list counts directly; stock in the PL040 to
                // PM800 list counts only when a purchase order detail for the same VIN has status
                // 700. The EXISTS is left open so the dealer filter can be placed inside it.
                sql.Sql("M", @"       OR (@M = 'M' AND (A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063',
                                        'DS065', 'PR100', 'PR009') OR
                                       (A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'HS081',
                                        'PM700', 'PM800', 'PR009') AND EXISTS
                                        (SELECT 1
                                              FROM T_VE_BU_PUR_ORDER_D POD
                                             WHERE POD.VIN = B.VIN
                                               AND POD.PUR_STATUS = '700'  "
                    );
                // The dealer condition follows the complete PUR_STATUS predicate, so it narrows
                // the purchase orders to the listed dealers rather than the stock rows.
                if (byDlrList)
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " POD.DLR_ID", 600));
                }
                // Four closings: EXISTS, the second alternative, the alternation group and the OR
                // ( that began the M clause.
                sql.Sql("))))");
            }
            if (dicParam.ContainsKey("K") && !string.IsNullOrEmpty(dicParam["K"]))
            {
                // In this branch K always evaluates false through 1=0, so the K flag only adds
                // rows from the second branch.
                sql.Sql("K", @"        OR (@K = 'K' AND 1=0)  ");
            }
            if (dicParam.ContainsKey("A") && !string.IsNullOrEmpty(dicParam["A"]))
            {
                // For A, PM910 or DS012 stock with DLR_QUALITY_STATE 0 or 1 counts, as does PL040
                // to PM800 stock with a purchase order detail in status 700, 800, 910 or 990.
                sql.Sql("A", @"       OR (@A = 'A' AND ((A.MOVE_STATE IN ('PM910', 'DS012') AND
                                           A.DLR_QUALITY_STATE IN ('0', '1')) OR
                                           ((A.MOVE_STATE IN
                                           ('PL040', 'PL041', 'PL042', 'PM700', 'PM800') AND EXISTS
                                            (SELECT 1
                                                   FROM T_VE_BU_PUR_ORDER_D POD
                                                  WHERE POD.VIN = B.VIN
                                                    AND POD.PUR_STATUS IN ('700', '800', '910', '990')  "
                    );
                if (byDlrList)
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " POD.DLR_ID", 600));
                }
                // Five closings balance the clause: EXISTS, the MOVE_STATE group, the second
                // alternative, the outer alternation and the OR ( of A.
                sql.Sql(")))))");
            }
            if (dicParam.ContainsKey("F") && !string.IsNullOrEmpty(dicParam["F"]))
            {
                // F needs no subquery: PM910 stock whose ASSIGN_STATE is null or 0 and whose
                // quality state is null, 0, 1 or 2, nulls being read as 0 through NVL.
                sql.Sql("F", @"       OR (@F = 'F' AND A.MOVE_STATE = 'PM910' AND NVL(A.ASSIGN_STATE, '0') = '0' AND NVL(A.DLR_QUALITY_STATE, '0') IN ('0', '1', '2'))  "
                );
            }
            if (dicParam.ContainsKey("S") && !string.IsNullOrEmpty(dicParam["S"]))
            {
                // S is split over two calls so the dealer filter can sit inside the EXISTS; only
                // this first call is keyed to S.
                sql.Sql("S", @"       OR (@S = 'S' AND A.MOVE_STATE IN ('SM003','SM005', 'SM004') AND "
                );
                // A sale order detail for the VIN counts only when both its abnormal fields are
                // null or 0.
                sql.Sql(@"       EXISTS (SELECT 1
                                         FROM T_VE_BU_SALE_ORDER_D SD, T_VE_BU_SALE_ORDER SM
                                        WHERE SD.VIN = A.VIN
                                          AND SD.SALE_ORDER_ID = SM.SALE_ORDER_ID
                                          AND NVL(SD.ABNORMAL_TYPE,'0')='0'
                                          AND NVL(SD.ABNORMAL_STATE,'0')='0'
                        ");
                if (byDlrList)
                {
                    // Filters on the sale order header's dealer, SM.DLR_ID, not on the detail.
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " SM.DLR_ID", 600));
                }
                // Closes EXISTS and the OR ( of S.
                sql.Sql("))");
            }
            if (dicParam.ContainsKey("R") && !string.IsNullOrEmpty(dicParam["R"]))
            {
                // R matches PM700, PL040, PL041, PL042 or PM800 stock tied to a purchase order
                // detail in status 700; since all clauses are ORed in one WHERE, a row that also
                // matches M still appears once in this branch.
                sql.Sql("R", @"       OR (@R = 'R' AND A.MOVE_STATE IN ('PM700', 'PL040', 'PL041', 'PM800', 'PL042') 
                                                             AND  EXISTS (SELECT 1
                                         FROM T_VE_BU_PUR_ORDER_D POD
                                        WHERE POD.VIN = B.VIN
                                          AND POD.PUR_STATUS = '700'");
                if (byDlrList)
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " POD.DLR_ID", 600));
                }
                // Closes EXISTS and the OR ( of R.
                sql.Sql(")) ");
            }

            // Closes the 1=2 status group, ending the first branch, and starts the second; UNION
            // ALL keeps duplicates, so the NOT EXISTS below is what keeps a VIN held in
            // T_MDM_DLR_CAR_STORE out of the second branch.
            sql.Sql(")  UNION ALL ");

            #region 增加其它品牌整车出库VIN
            // The second branch selects the same columns in the same order, which UNION ALL
            // requires, over the same joins but from T_VE_DLR_CAR_STORE.
            sql.Sql(@"SELECT 1 AS NUM,
                                NVL(H.CAR_COLOR_NAME, '未知车身颜色') CAR_COLOR_NAME /*车身颜色名称*/,
                                NVL(I.CAR_INCOLOR_NAME, '未知内饰颜色') CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                D.CAR_BRAND_CN, /*车辆品牌*/
                                D.CAR_SERIES_CN || '/' || D.CAR_SERIES_CODE CAR_SERIES_CNCODE, /*车系*/
                                D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                D.SMALL_CAR_TYPE_CODE, /*车型编码*/
                                D.SMALL_CAR_TYPE_CN, /*车型名称*/
                                D.CAR_CONFIG_CODE, /*18位码*/
                                NVL(C.CAR_HOUSE_NAME, '0') CAR_HOUSE_NAME 
                            FROM T_VE_DLR_CAR_STORE A
                            LEFT JOIN T_MDM_DLR_CAR B ON A.VIN = B.VIN
                                                    AND B.IS_ENABLE = '1'
                            LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE C ON A.CAR_STOCK_HOUSE_ID =
                                                                    C.CAR_STOCK_HOUSE_ID
                                                                AND C.IS_ENABLE = '1'
                            LEFT JOIN V_VE_BASE_CARTYPECONFIG_MV D ON B.CAR_CONFIG_ID =
                                                      D.CAR_CONFIG_ID
                            INNER JOIN T_MDM_CAR_COLOR  H ON B.CAR_COLOR_ID = H.CAR_COLOR_ID
                            INNER JOIN T_MDM_CAR_INCOLOR  I ON B.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID 
                            LEFT JOIN (SELECT DISTINCT PRD.VIN,
                                                        PRTN.RETURN_DLR_ID DLR_ID,
                                                        MAX(PRD.LAST_UPDATED_DATE),
                                                        MAX(PRD.RETURN_STATUS) RETURN_STATUS
                                        FROM T_VE_BU_PUR_RETURN_ORDER_D PRD
                                        INNER JOIN T_VE_BU_PUR_RETURN_ORDER PRTN ON PRTN.PUR_RETURN_ID =
                                                                                    PRD.PUR_RETURN_ID
                                                                                AND PRTN.IS_ENABLE = '1'
                                        WHERE PRD.IS_ENABLE = '1'
                                        GROUP BY VIN, PRTN.RETURN_DLR_ID) PR ON PR.VIN = A.VIN
                                                                            AND PR.DLR_ID =
                                                                                A.DLR_ID
                            WHERE 1 = 1
                            AND A.IS_ENABLE = '1'
                        ");
            // Skips any VIN that T_MDM_DLR_CAR_STORE already holds; with a dealer list only rows
            // of the listed dealers there count, without one any row does, whatever its IS_ENABLE.
            sql.Sql(@"  AND NOT EXISTS
                                 (SELECT 1
                                          FROM T_MDM_DLR_CAR_STORE CS
                                         WHERE CS.VIN = A.VIN
                                           ");
            if (byDlrList)
            {
                // The list is trimmed here before use, unlike most other calls.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), " CS.DLR_ID", 600));
            }
            // Closes the NOT EXISTS.
            sql.Sql(") ");

            // The same optional filters as in the first branch, applied to this branch's A and B.
            if (dicParam.ContainsKey("CAR_BRAND_CODE")
                && (!string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"])))
            {
                sql.Sql("CAR_BRAND_CODE", " AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"], "A.CAR_STOCK_HOUSE_ID", 600));
            }
            if (dicParam.ContainsKey("MOVE_STATE")
                && (!string.IsNullOrEmpty(dicParam["MOVE_STATE"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE"], "A.MOVE_STATE", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "B.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "B.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID")
                && (!string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "B.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID_LIST")
                && (!string.IsNullOrEmpty(dicParam["DLR_ID_LIST"])))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }

            /***************
             *	M-->待再销售
             *	K-->待销售
             *	A,待下从车库稽核
             *	F,待分配
             *	S,待生成任务
             *	R,被采购订单占用
             ***************/

            sql.Sql("	AND (1=2 ");
            if (dicParam.ContainsKey("M") && !string.IsNullOrEmpty(dicParam["M"]))
            {
                // In this branch M is only the plain move-state list, with no purchase-order
                // alternative.
                sql.Sql("M", @"       OR (@M = 'M' AND A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063',
                                        'DS065', 'PR100', 'PR009'))  "
                    );
            }
            if (dicParam.ContainsKey("K") && !string.IsNullOrEmpty(dicParam["K"]))
            {
                // K here has three alternatives: DS020 stock, PM910 stock with a sale order of
                // SALE_TYPE_ID 4, and stock with a sale order of SALE_TYPE_ID 7, the last
                // optionally limited by dealer. The third alternative is left open for that
                // filter.
                sql.Sql("K", @"        OR (@K = 'K' AND A.MOVE_STATE = 'DS020' OR
                                           (A.MOVE_STATE = 'PM910' AND EXISTS
                                            (SELECT 1
                                                 FROM T_VE_BU_SALE_ORDER_D OD
                                                 JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID =
                                                                              OD.SALE_ORDER_ID
                                                WHERE OD.VIN = A.VIN
                                                  AND O.SALE_TYPE_ID IN ('4')) OR ("
                    );

                // 1=1 gives the optional A.HOUSE_DLR_ID condition a predicate to follow, so the
                // clause is valid with or without a dealer list.
                sql.Sql(" 1=1 ");
                if (byDlrList)
                {
                    // This alternative filters on the stock row's HOUSE_DLR_ID rather than on an
                    // order's dealer.
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString().Trim(), " A.HOUSE_DLR_ID", 600));
                    sql.Sql(" ");
                }
                // The four closings after ('7') end EXISTS, the third alternative, the group
                // opened before the PM910 test and the OR ( of K.
                sql.Sql(@"
                                                  AND EXISTS (SELECT 1
                                                        FROM T_VE_BU_SALE_ORDER_D OD
                                                        JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID =
                                                                                     OD.SALE_ORDER_ID
                                                       WHERE OD.VIN = A.VIN
                                                         AND O.SALE_TYPE_ID IN ('7'))))) "
                    );
            }
            if (dicParam.ContainsKey("A") && !string.IsNullOrEmpty(dicParam["A"]))
            {
                // In this branch the second alternative of A uses move state NG instead of the PL
                // and PM list.
                sql.Sql("A", @"       OR (@A = 'A' AND ((A.MOVE_STATE IN ('PM910', 'DS012') AND
                                           A.DLR_QUALITY_STATE IN ('0', '1')) OR
                                           ((A.MOVE_STATE IN
                                           ('NG') AND EXISTS
                                            (SELECT 1
                                                   FROM T_VE_BU_PUR_ORDER_D POD
                                                  WHERE POD.VIN = B.VIN
                                                    AND POD.PUR_STATUS IN ('700', '800', '910', '990')  "
                );
                if (byDlrList)
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " POD.DLR_ID", 600));
                }
                sql.Sql(")))))");
            }
            // F is identical in both branches.
            if (dicParam.ContainsKey("F") && !string.IsNullOrEmpty(dicParam["F"]))
            {
                sql.Sql("F", @"       OR (@F = 'F' AND A.MOVE_STATE = 'PM910' AND NVL(A.ASSIGN_STATE, '0') = '0' AND NVL(A.DLR_QUALITY_STATE, '0') IN ('0', '1', '2'))  "
                );
            }
            // S is identical in both branches, including the dealer filter on SM.DLR_ID.
            if (dicParam.ContainsKey("S") && !string.IsNullOrEmpty(dicParam["S"]))
            {
                sql.Sql("S", @"       OR (@S = 'S' AND A.MOVE_STATE IN ('SM003','SM005', 'SM004') AND "
                );
                sql.Sql(@"       EXISTS (SELECT 1
                                         FROM T_VE_BU_SALE_ORDER_D SD, T_VE_BU_SALE_ORDER SM
                                        WHERE SD.VIN = A.VIN
                                          AND SD.SALE_ORDER_ID = SM.SALE_ORDER_ID
                                          AND NVL(SD.ABNORMAL_TYPE,'0')='0'
                                          AND NVL(SD.ABNORMAL_STATE,'0')='0'
                        ");
                if (byDlrList)
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " SM.DLR_ID", 600));
                }
                sql.Sql("))");
            }
            if (dicParam.ContainsKey("R") && !string.IsNullOrEmpty(dicParam["R"]))
            {
                // R in this branch matches NG stock with a purchase order detail in status 700.
                sql.Sql("R", @"       OR (@R = 'R' AND A.MOVE_STATE IN ('NG') 
                                                             AND  EXISTS (SELECT 1
                                         FROM T_VE_BU_PUR_ORDER_D POD
                                        WHERE POD.VIN = B.VIN
                                          AND POD.PUR_STATUS = '700'");
                if (byDlrList)
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), " POD.DLR_ID", 600));
                }
                sql.Sql(")) ");
            }


            // The first ) closes this branch's 1=2 status group, the second closes the FROM (
            // subquery, named MM.
            sql.Sql(" )) MM");
            #endregion
            // Sorting uses the outer aliases, with the same NVL fallback for the type name as in
            // the selected SMALL_CAR_TYPE_CN, so rows come grouped from brand and warehouse down
            // to interior color.
            sql.Sql(@"
                        ORDER BY CAR_BRAND_CN,
                                CAR_HOUSE_NAME,
                                CAR_SERIES_CNCODE,
                                BASE_CAR_SERIES_CNCODE,
                                SMALL_CAR_TYPE_CODE,
                                NVL(SMALL_CAR_TYPE_CN, SMALL_CAR_TYPE_CODE),
                                CAR_CONFIG_CODE,
                                CAR_COLOR_NAME,
                                CAR_INCOLOR_NAME ");
            // Runs the assembled text with dicParam as the source of values for the @ placeholders
            // added by the keyed Sql calls.
            System.Data.DataTable dt = sql.Query(dicParam);

            return dt;
        }

        #region 新增入库单
        /// <summary>
        /// 新增入库单
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>string</returns>
        public string AddInStoreOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Header insert: IN_STORE_QTY is written as the literal '1', and USER_ID fills both
            // CREATOR and MODIFIER.
            const string sql = @"INSERT INTO
              T_VE_BU_IN_STORE_ORDER
              (
              IN_STORE_ID   ,/*入库单ID*/
              IN_STORE_CODE   ,/*入库单号*/
              IN_STORE_QTY,/*入库数量*/
                COST_TOTAL,/*成本价*/
            IN_STORE_AMOUNT,/*入库总金额*/
            VAT,/*增值税总额*/
            WAREHOUSE_EMP_NAME,/*仓库人员名称*/
              DLR_ID   ,/*专营店ID*/
              CREATOR   ,/*创建人*/
              MODIFIER  /*最后更新人员*/
              )
              VALUES(
              @IN_STORE_ID,/*入库单ID*/
              @IN_STORE_CODE,/*入库单号*/
              '1',/*入库数量*/
                @COST_TOTAL,
            @IN_STORE_AMOUNT,/*入库总金额*/
            @VAT,/*增值税总额*/
            @WAREHOUSE_EMP_NAME,/*仓库人员名称*/
              @DLR_ID,/*专营店ID*/
              @USER_ID,/*创建人*/
              @USER_ID/*最后更新人员*/
              )";
            // The listed keys match the @ names in the statement; the insert runs inside the
            // caller's transaction, so committing or rolling back stays with the caller.
            int result = SqlQueryParser.Update(sql, dicParam, tran, "IN_STORE_ID", "IN_STORE_CODE", "DLR_ID", "USER_ID", "COST_TOTAL", "IN_STORE_AMOUNT", "VAT", "WAREHOUSE_EMP_NAME");
            // A count of zero means no row went in; the exception stops the flow instead of going
            // on with a missing header.
            if (result <= 0)
            {
                throw new ConcurrencyException("更新入库单失败！");
            }
            // The ID is not generated here: it is the caller's value echoed back, so the caller
            // must set IN_STORE_ID before the call, for example to pass it on to
            // AddInStoreOrderDetail.
            return dicParam["IN_STORE_ID"];
        }
        #endregion

        #region 新增入库单明细
        /// <summary>
        /// 新增入库单明细
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>int</returns>
        public int AddInStoreOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A fresh GUID per call is written into the caller's dictionary, replacing any earlier
            // IN_STORE_D_ID, so one dictionary can be reused for several detail rows and each gets
            // its own ID.
            string guid = StringHelper.GetGUID();
            dicParam["IN_STORE_D_ID"] = guid;
            // IN_STOCK_DATE comes from the database clock through sysdate, not from dicParam;
            // IN_STORE_ID ties the row to its header.
            string sql = @"INSERT INTO
               T_VE_BU_IN_STORE_ORDER_D
               (
               IN_STORE_D_ID   ,/*入库单明细ID*/
              IN_STORE_ID   ,/*入库单ID*/
              VIN   ,/*VIN码*/
              INSTOCK_TYPE   ,/*入库类型*/
              CAR_STOCK_PLACE_ID   ,/*整车储位ID*/
              CAR_STOCK_AREA_ID   ,/*整车储区ID*/
              CAR_STOCK_HOUSE_ID   ,/*整车仓库ID*/
              CERT_PLACE   ,/*合格证存放地*/
              QUALITY_STATE   ,/*质量状态*/
              LIMIT_STATE   ,/*限制状态*/
              SUPPLY_ID   ,/*供应商ID*/
              IN_STOCK_DATE   ,/*入库日期*/
              INSTOCK_PERSON_NAME   ,/*入库人名称*/
              REMARK   ,/*备注*/
              DLR_ID   ,/*专营店ID*/
              CAR_BRAND_CODE   ,/*品牌编码*/
              CREATOR   ,/*创建人*/
              MODIFIER,   /*最后更新人员*/
                WITH_TAX_COST,
                NO_TAX_COST,
                TAX_RATE,
                INV_TAX
               )
               VALUES
               (
              @IN_STORE_D_ID,/*入库单明细ID*/
              @IN_STORE_ID,/*入库单ID*/
              @VIN,/*VIN码*/
              @INSTOCK_TYPE,/*入库类型*/
              @CAR_STOCK_PLACE_ID,/*整车储位ID*/
              @CAR_STOCK_AREA_ID,/*整车储区ID*/
              @CAR_STOCK_HOUSE_ID,/*整车仓库ID*/
              @CERT_PLACE,/*合格证存放地*/
              @QUALITY_STATE,/*质量状态*/
              @LIMIT_STATE,/*限制状态*/
              @SUPPLY_ID,/*供应商ID*/
              sysdate,/*入库日期*/
              @INSTOCK_PERSON_NAME,/*入库人名称*/
              @REMARK,/*备注*/
              @DLR_ID,/*专营店ID*/
              @CAR_BRAND_CODE,/*品牌编码*/
              @USER_ID,/*创建人*/
              @USER_ID,/*最后更新人员*/
                @WITH_TAX_COST,
                @NO_TAX_COST,
                @TAX_RATE,
                @INV_TAX
               )";
            // The listed keys match the statement's @ names, USER_ID serving both CREATOR and
            // MODIFIER; the call joins the caller's transaction.
            int result = SqlQueryParser.Update(sql, dicParam, tran, "IN_STORE_D_ID", "IN_STORE_ID", "VIN", "INSTOCK_TYPE", "CAR_STOCK_PLACE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_HOUSE_ID", "CERT_PLACE", "QUALITY_STATE", "LIMIT_STATE", "SUPPLY_ID", "INSTOCK_PERSON_NAME", "REMARK", "DLR_ID", "CAR_BRAND_CODE", "WITH_TAX_COST", "NO_TAX_COST", "TAX_RATE", "INV_TAX", "USER_ID");
            if (result <= 0)
            {
                // When no row is inserted, ConcurrencyException stops the flow, so this method
                // only ever returns a positive count.
                throw new ConcurrencyException("新增入库单明细失败！");
            }

            // Returns the affected row count, which for this single VALUES insert is 1.
            return result;
        }
        #endregion
    }
}
