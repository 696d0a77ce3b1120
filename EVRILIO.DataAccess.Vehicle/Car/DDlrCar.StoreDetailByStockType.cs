/*
 * Builds Oracle SQL text for dealer vehicle-stock detail queries and returns the results in a
 * dictionary with a row count, a page count, a result table and status messages.
 * QueryDLRStoreDetailNew joins each dealer car to its store row, catalogue data, latest in-stock
 * record and sales order. It then adds optional filters from dicParam and a stock-type clause, and
 * runs the query through the parser as a paged query. QueryDLRStoreDetail_LuniaYS instead sends
 * each STOCK_TYPE code to a StockManage_ method and wraps the single table it gets back as one
 * page. ToVinInList turns a comma-separated VIN string into a quoted SQL IN list for the first
 * method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using System.Data.SqlClient;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// DDlrCar
    /// </summary>
    public partial class DDlrCar
    {
        /// <summary>
        /// //按照229库库存查询逻辑修改，与专营店经销商库存查询部分统一
        /// </summary>
        public IDictionary<string, object> QueryDLRStoreDetailNew(IDictionary<string, string> dicParam)
        {
            // The parser gathers SQL fragments in the order of the calls, so the pieces below must
            // be appended in exactly this sequence to form valid SQL. dicParam must contain the
            // keys DLR_ID and DLR_ID_CONDITION, because they are read with the indexer without a
            // ContainsKey check.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT /*+ leading(a) no_merge(a) */
                                M.CAR_ID,
                               SALE_M.DLR_ID, --暂定要调整
                                CASE
                                 WHEN SALE_M.DLR_ID IS NULL THEN
                                  (SELECT DLR.DLR_SHORT_NAME
                                     FROM T_MDM_ORG_DLR DLR
                                    ");
            // This branch names the dealer only for cars with no matching sales order. With a
            // DLR_ID the name comes from that dealer. Without one, WHERE 1 = 0 makes the subquery
            // return no row, so DLR_SHORT_NAME is null.
            if (!string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                parser.Sql("DLR_ID", "WHERE DLR.DLR_ID = @DLR_ID)");
            }
            else
            {
                parser.Sql("WHERE 1 = 0)");
            }
            parser.Sql(@"
                                 ELSE
                                  (SELECT DLR.DLR_SHORT_NAME
                                     FROM T_MDM_ORG_DLR DLR
                                    WHERE DLR.DLR_ID = SALE_M.DLR_ID)
                               END AS DLR_SHORT_NAME,
                               A.MOVE_STATE,
                               F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') AS MOVE_STATE_CN,
                               B.CAR_BRAND_CN AS BRAND_CODE_CN,
                               　 B.CAR_BRAND_CODE,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_CNCODE AS BASE_CAR_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_CODE,
                               B.SMALL_CAR_TYPE_CN,
                               B.CAR_CONFIG_CODE,
                               M.VIN,
                               B.CAR_COLOR_NAME,
                               B.CAR_INCOLOR_NAME,
 --A.LAST_IN_DLRSTOCK_DATE,
 di.in_stock_date LAST_IN_DLRSTOCK_DATE,
                               A.CAR_STOCK_HOUSE_ID,
                               A.CAR_STOCK_AREA_ID,
                               A.CAR_STOCK_PLACE_ID,
                               (SELECT H.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE H
                                 WHERE A.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME,
                               (SELECT CSA.CAR_AREA_NAME
                                  FROM T_VE_DB_CAR_STOCK_AREA CSA
                                 WHERE CSA.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID) AS CAR_AREA_NAME,
                               (SELECT PLACE.CAR_PLACE_NAME
                                  FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                 WHERE PLACE.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID) AS CAR_PLACE_NAME,
                               SALE_M.SALE_ORDER_CODE,
                               SALE_D.SALE_CONTRACT_CODE,
                               (SELECT CUST.CUST_NAME
                                  FROM T_MDM_DLR_CUST_INFO CUST
                                 WHERE CUST.DLR_CUST_NO = SALE_M.BUY_CUST_ID) AS CUST_NAME,
                               (SELECT EMP.EMP_NAME
                                  FROM T_MDM_ORG_EMPLOYEE EMP
                                 WHERE EMP.EMP_ID = SALE_M.CA_EMP_ID
                                   AND ROWNUM = 1) AS EMP_NAME,
                               NVL(A.ASSIGN_STATE,'0') ASSIGN_STATE,
                               F_DB_GETLOOKVALUE('VE0127', NVL(A.ASSIGN_STATE,'0'), '') AS ASSIGN_STATE_CN,
                               SALE_D.ASSIGN_DATE AS ASSIGN_DATE,
                               M.CAR_KEY_NO,
                               M.ENGINE_NO,
                               M.QUALIFIED_CERT_NO,
                               M.CAR_LICENSE_NO,
                               A.LAST_IN_HOSTSTOCK_DATE,
                               NVL(A.SPECITAL_PRICE, 0) SPECITAL_PRICE, /*专营店销售特价*/
                               NVL(A.WITH_TAX_COST, 0) WITH_TAX_COST, /*专营店含税成本价*/
                               NVL(A.TAX_RATE, 0) TAX_RATE, /*专营店税率*/
                               NVL(A.NO_TAX_COST, 0) NO_TAX_COST, /*专营店不含税成本价*/
                               B.COLORPRICE,
                               M.PRDDUCE_ADDR,
                               A.OUT_COMFIRM_DATE,
                               A.DLR_QUALITY_STATE,
                               A.DLR_LIMIT_STATE,
                               A.DLR_LIMIT_DESC, /*专营店限制说明*/
                               '' AS CHECK_DESC,
                               A.REMARK AS REMARK,
                               A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_STORE
                          FROM T_MDM_DLR_CAR M
                         INNER JOIN V_VE_DLR_CAR_STORE A ON M.VIN = A.VIN
                         LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR B ON M.CAR_CONFIG_ID =
                                                                      B.CAR_CONFIG_ID
                                                                  AND M.CAR_COLOR_ID =
                                                                      B.CAR_COLOR_ID
                                                                  AND M.CAR_INCOLOR_ID =
                                                                      B.CAR_INCOLOR_ID
                        left join t_ve_bu_in_store_order_d di
                                    on di.vin = a.VIN
                                   and di.IS_ENABLE = '1'
                                   and di.instock_type not in ('4', '5') ");
            // The dealer condition is added to the ON clause of the left join to the in-stock
            // detail rows. That way a car with no matching in-stock row is still returned, with
            // null di columns, and is not dropped.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " di.dlr_id", 600));
            // The NOT EXISTS keeps only the in-stock row with the latest in_stock_date for each
            // VIN and dealer, so di.in_stock_date is the most recent arrival. Two rows with the
            // same latest timestamp would both survive and duplicate the car.
            parser.Sql(@"             and not exists (select 1
                                          from t_ve_bu_in_store_order_d x
                                         where x.vin = a.VIN
                                           and x.IS_ENABLE = '1'
                                           and x.instock_type not in ('4', '5')
                                           and x.dlr_id = di.dlr_id
                                           and x.in_stock_date > di.in_stock_date)
                          LEFT JOIN T_VE_BU_SALE_ORDER_D SALE_D ON SALE_D.VIN = M.VIN
                                       AND NVL(SALE_D.ABNORMAL_TYPE, '0') = '0'
                                       AND NVL(SALE_D.ABNORMAL_STATE, '0') = '0'
                                        AND EXISTS
                                            (SELECT 1
                                                    FROM T_VE_BU_SALE_ORDER MM
                                                    WHERE MM.SALE_ORDER_ID =
                                                        SALE_D.SALE_ORDER_ID                                                            
                          
                        ");
            // Appended inside the EXISTS before its closing parenthesis on the next call, so the
            // sale-order detail row only joins when its parent order belongs to one of the
            // requested dealers.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " MM.DLR_ID", 600));
            parser.Sql(")");
            parser.Sql(@"LEFT JOIN T_VE_BU_SALE_ORDER SALE_M ON SALE_M.SALE_ORDER_ID =
                                                           SALE_D.SALE_ORDER_ID
                                     --AND SALE_M.DLR_ID = SALE_D.SALE_DLR_ID
                                        ");
            // The dealer filter sits in the ON clause of this left join, so sale orders of other
            // dealers leave the SALE_M columns null instead of removing the car. Those nulls are
            // what the DLR_SHORT_NAME CASE tests.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " SALE_M.DLR_ID", 600));
            // WHERE 1 = 1 lets every later filter start with AND, whichever of them are present.
            parser.Sql(@" WHERE 1 = 1   
                        ");
            //车辆信息
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // A non-empty brand list wins over the single CAR_BRAND_CODE parameter, so the two
                // brand filters never both apply.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            else
            {
                parser.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            
            // Each list filter below is added only when its key exists and its value is non-empty,
            // so missing keys just widen the result.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"].ToString(), "M.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"].ToString(), "M.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("MOVE_STATE_LIST") && dicParam["MOVE_STATE_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE_LIST"].ToString(), " A.MOVE_STATE", 600));
            }
            if (dicParam.ContainsKey("ASSIGN_STATE") && dicParam["ASSIGN_STATE"].ToString().Length > 0)
            {
                // NVL maps a null assignment state to '0', the same default used in the selected
                // ASSIGN_STATE column, so filtering on '0' also matches unassigned rows stored as
                // null.
                parser.Sql("ASSIGN_STATE", "   AND NVL(A.ASSIGN_STATE,'0') = @ASSIGN_STATE");
            }
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {
                parser.Like("VIN", @"   AND M.VIN LIKE @VIN
                        ");
            }
            
            // The VIN list is put straight into the SQL text, so ToVinInList does the quoting and
            // escaping instead of a bound parameter.
            if (dicParam.ContainsKey("VIN_LIST") && !string.IsNullOrEmpty(dicParam["VIN_LIST"]))
            {
                parser.Sql("   AND A.VIN IN(" + ToVinInList(dicParam["VIN_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), " A.CAR_STOCK_HOUSE_ID", 600));
            }
            
            //最近进厂日期


            parser.Sql(@"   AND (di.in_store_d_id IS NULL OR
                               (di.in_store_d_id is not null
                        ");
            parser.Sql("LAST_IN_DLRSTOCK_DATE_BEGIN", @"       AND di.in_stock_date >= TO_TIMESTAMP(@LAST_IN_DLRSTOCK_DATE_BEGIN,
                      'YYYY-MM-DD HH24:MI:SS.FF6')");
            // Adding 1 to an Oracle timestamp adds one day, and the test is strict. An end date of
            // day D therefore keeps arrivals up to, but not including, midnight at the start of
            // the next day, which makes the whole end day inclusive.
            parser.Sql("LAST_IN_DLRSTOCK_DATE_END", @"       AND di.in_stock_date < TO_TIMESTAMP(@LAST_IN_DLRSTOCK_DATE_END,
                      'YYYY-MM-DD HH24:MI:SS.FF6') + 1");
            parser.Sql(@"                      ))
                        ");

            //库存类型
            if (dicParam.ContainsKey("STOCK_TYPE") && dicParam["STOCK_TYPE"].ToString() == "M")
            {
                // The SQL built so far is saved before the first stock-type clause is added. The
                // 'M' query can then be written as a UNION of two SELECTs with the same joins and
                // filters and different move-state rules.
                string All = parser.ToString();

                // The first half of the union checks the parameter against 'M'. The copied half at
                // 211 uses the literal 'M' = 'M', so both halves apply to the same STOCK_TYPE.
                parser.Sql("STOCK_TYPE", "   AND @STOCK_TYPE = 'M' AND");
                parser.Sql(@"       (A.MOVE_STATE IN
                               ('PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR100', 'PR009') 
                        ");

                // Removing "AND" turns each generated dealer condition into a bare predicate that
                // can sit inside the OR. A car matches when its ve_DLR_ID is one of the dealers,
                // or, when ve_DLR_ID is null, its mdm_DLR_ID is. The same pattern recurs for types
                // K, A and F.
                parser.Sql("AND (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.ve_DLR_ID", 600).Replace("AND", "") + " or (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.mdm_DLR_ID", 600).Replace("AND", "") + " AND A.ve_DLR_ID IS NULL))");
                // UNION also removes duplicate rows, so a car that meets both halves, for example
                // through move state 'PR009' listed in each, is returned only once.
                parser.Sql("  ) UNION ");
                parser.Sql(All);
                parser.Sql(@" AND 'M' = 'M' AND  (A.MOVE_STATE IN
                               ('PL040', 'PL041', 'PL042', 'HS081', 'PM700', 'PM800', 'PR009') AND
                               EXISTS (SELECT 1
                                          FROM T_VE_BU_PUR_ORDER_D POD
                                         WHERE POD.VIN = M.VIN
                                           AND POD.PUR_STATUS = '700'");
                // This dealer condition applies to the purchase-order detail rows, so the
                // in-transit half only matches cars whose purchase order with status '700' is for
                // a requested dealer.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " POD.DLR_ID", 600));
                parser.Sql("))");
            }
            //可配匹库存
            if (dicParam.ContainsKey("STOCK_TYPE") && dicParam["STOCK_TYPE"].ToString() == "K")
            {
                // Each stock-type block opens one parenthesis and must close it, here at 225. The
                // parenthesis counts in the strings are part of the SQL and have to stay balanced.
                parser.Sql("STOCK_TYPE", "   AND (@STOCK_TYPE = 'K' AND A.MOVE_STATE = 'DS020' ");
                parser.Sql("AND (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.ve_DLR_ID", 600).Replace("AND", "") + " or (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.mdm_DLR_ID", 600).Replace("AND", "") + " AND A.ve_DLR_ID IS NULL))");
                parser.Sql(")");
            }
            if (dicParam.ContainsKey("STOCK_TYPE") && dicParam["STOCK_TYPE"].ToString() == "A")
            {
                // Type 'A' combines two alternatives with OR: cars in the store with an accepted
                // quality state and the dealer match, or cars whose move state appears in the
                // purchase path and whose purchase order for the dealer is in one of four
                // statuses.
                parser.Sql("STOCK_TYPE", "   AND ((@STOCK_TYPE = 'A' AND (A.MOVE_STATE IN ('PM910', 'DS012') AND");
                parser.Sql(@"       A.DLR_QUALITY_STATE IN ('0', '1') 
                        ");
                parser.Sql("AND (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.ve_DLR_ID", 600).Replace("AND", "") + " or (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.mdm_DLR_ID", 600).Replace("AND", "") + " AND A.ve_DLR_ID IS NULL))");
                parser.Sql(") OR");
                parser.Sql(@"       (A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800') AND
                               EXISTS (SELECT 1
                                          FROM T_VE_BU_PUR_ORDER_D POD
                                         WHERE POD.VIN = M.VIN
                                           AND POD.PUR_STATUS IN ('700', '800', '910', '990')
                        ");
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " POD.DLR_ID", 600));
                // Four closing parentheses close the EXISTS, the second alternative, the OR group
                // and the clause opened at 229.
                parser.Sql("))))");
            }
            //自由库存
            if (dicParam.ContainsKey("STOCK_TYPE") && dicParam["STOCK_TYPE"].ToString() == "F")
            {
                parser.Sql("STOCK_TYPE", "   AND (@STOCK_TYPE = 'F' AND A.MOVE_STATE = 'PM910' AND");
                // NVL counts a null assignment or quality state as '0', so rows with those columns
                // empty still qualify as free stock.
                parser.Sql(@"       NVL(A.ASSIGN_STATE,'0') = '0' AND NVL(A.DLR_QUALITY_STATE,'0') IN ('0', '1','2')
                        ");
                parser.Sql("AND (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.ve_DLR_ID", 600).Replace("AND", "") + " or (" + StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.mdm_DLR_ID", 600).Replace("AND", "") + " AND A.ve_DLR_ID IS NULL))");
                parser.Sql(")");
            }
            //已售未发
            if (dicParam.ContainsKey("STOCK_TYPE") && dicParam["STOCK_TYPE"].ToString() == "S")
            {
                // The sold-but-not-shipped test requires a normal sale-order line, whose abnormal
                // type and state are null or '0', on an order of one of the requested dealers.
                parser.Sql("STOCK_TYPE", "   AND ((@STOCK_TYPE = 'S' AND A.MOVE_STATE IN ('SM003','SM004', 'SM005') AND");
                parser.Sql(@"       EXISTS (SELECT 1
                                         FROM T_VE_BU_SALE_ORDER_D SD, T_VE_BU_SALE_ORDER SM
                                        WHERE SD.VIN = A.VIN
                                          AND SD.SALE_ORDER_ID = SM.SALE_ORDER_ID
                                          AND NVL(SD.ABNORMAL_TYPE,'0')='0'
                                          AND NVL(SD.ABNORMAL_STATE,'0')='0'
                        ");
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " SM.DLR_ID", 600));
                parser.Sql(")))");
            }
            //在途库存
            if (dicParam.ContainsKey("STOCK_TYPE") && dicParam["STOCK_TYPE"].ToString() == "R")
            {
                // Type 'R' matches the same in-transit move states as the 'M' union half, but
                // without 'HS081' and 'PR009' and without the dealer-owner test on the store row.
                parser.Sql("STOCK_TYPE", "   AND ((@STOCK_TYPE = 'R' AND");
                parser.Sql(@"       A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800') AND
                               EXISTS (SELECT 1
                                         FROM T_VE_BU_PUR_ORDER_D POD
                                        WHERE POD.VIN = M.VIN
                                          AND POD.PUR_STATUS = '700'
                                          
                        ");
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " POD.DLR_ID", 600));
                parser.Sql(")))");
            }

            // STOCK_TYPE values other than M, K, A, F, S and R add no stock clause, so the query
            // returns all rows that pass the other filters. The paging input comes from dicParam.
            return parser.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 解决车源库存筛选溢出问题（四个班次都溢出）
        /// </summary>
        public IDictionary<string, object> QueryDLRStoreDetail_LuniaYS(IDictionary<string, string> dicParam)
        {
            // The empty table is the fallback. If STOCK_TYPE matches none of the codes below, the
            // result has zero rows and TOTAL_COUNT is 0.
            DataTable dt = new DataTable();

            #region 2.0_DLR06解决车源库存筛选溢出问题
            //全部库存
            if (ObjectExtentions.SafeGet(dicParam, "STOCK_TYPE") == "ALL")
            {
                dt = StockManage_Alltype(dicParam);
            }
            //已售未发库存
            if (ObjectExtentions.SafeGet(dicParam, "STOCK_TYPE") == "S")
            {
                dt = StockManage_SaleOut(dicParam);
            }
            //在途库存
            if (ObjectExtentions.SafeGet(dicParam, "STOCK_TYPE") == "R")
            {
                dt = StockManage_OnWayStock(dicParam);
            }
            //在店库存
            if (ObjectExtentions.SafeGet(dicParam, "STOCK_TYPE") == "M")
            {
                dt = StockManage_Stock(dicParam);
            }
            //可配匹
            if (ObjectExtentions.SafeGet(dicParam, "STOCK_TYPE") == "K")
            {
                dt = StockManage_Others(dicParam);
            }
            //自由库存
            if (ObjectExtentions.SafeGet(dicParam, "STOCK_TYPE") == "F")
            {
                dt = StockManage_FreeStock(dicParam);
            }
            //可销售
            if (ObjectExtentions.SafeGet(dicParam, "STOCK_TYPE") == "A")
            {
                dt = StockManage_CanSale(dicParam);
            }
            #endregion

            IDictionary<string, object> results = new Dictionary<string, object>();
            // The count is the number of rows in the returned table. TOTAL_PAGE is fixed at 1
            // because the whole table is returned as one page instead of going through the paged
            // query.
            results[StaticConstant.TOTAL_COUNT] = dt.Rows.Count;
            results[StaticConstant.TOTAL_PAGE] = 1;
            results[StaticConstant.DT_RESULT] = dt;
            results[MessageType.消息返回标记] = "1";
            results[MessageType.用户提醒信息] = "查询成功！";

            return results;
        }

        /// <summary>
        /// Builds the body of an SQL IN list. For example, the input "A1, 'B2'" gives 'A1','B2'. A
        /// value already wrapped in single quotes is unwrapped first, so it is not quoted twice.
        /// </summary>
        private static string ToVinInList(string values)
        {
            List<string> items = new List<string>();
            // Empty pieces are kept. The input "A1,,B2" gives 'A1','','B2', so an empty string
            // becomes one of the values compared.
            foreach (string value in values.Split(','))
            {
                string item = value.Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Any single quote left inside a value is doubled before the value is wrapped. A
                // lone "'" is too short to unwrap, so it becomes four quotes, an SQL literal for
                // one quote character.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
