/*
 * Builds a sales-consultant achievement grid from several SQL queries that all read one parameter
 * dictionary. QueryCAAchievementReport drives the work: it loads the consultant list (GetEmpInfo2,
 * falling back to GetEmpInfo), the car series list, and three aggregates of orders, deliveries and
 * invoices, each shaped as EMP_ID, CAR_SERIES_ID and COUNT. It lays them out as a DataTable with
 * two header rows, one row per consultant and a closing total row, and three columns per series
 * plus three grand-total columns. In most queries a DLR_TYPE of "1" switches the dealer filter to
 * the parent dealer.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 销售顾问业绩报表
    /// </summary>
    public class DCAAchievementReport
    {
        /// <summary>
        /// 获取销售订单信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNewOrderInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sb = new SqlQueryParser();
            // Sums PUR_QTY per consultant and car series. The two dealer aliases B and W keep only
            // rows whose report dealer and order dealer share a parent dealer, and sale type 3 is
            // left out.
            sb.Sql(@"SELECT Q.CA_EMP_ID AS EMP_ID, A.CAR_SERIES_ID, SUM(M.PUR_QTY) AS COUNT
                          FROM T_VE_BU_SALE_FEAT_REPORT      M,
                               V_VE_BASE_CARTYPECONFIG       A,
                               T_MDM_ORG_DLR                 B,
                               T_VE_BU_SALE_ORDER            Q,
                               T_MDM_ORG_DLR                 W
                         WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND M.DLR_ID = B.DLR_ID
                           AND M.SALE_ORDER_CODE = Q.SALE_ORDER_CODE
                           AND Q.DLR_ID = W.DLR_ID
                           AND B.PARENT_DLR_ID = W.PARENT_DLR_ID
                           AND M.SALE_TYPE_ID <> '3' ");
                  
                  // DLR_TYPE "1" scopes by the order dealer's parent, W.PARENT_DLR_ID. Any other
                  // value, or a missing key, scopes by the order's SEC_DLR_ID. Either way the
                  // clause goes to the parser with the DLR_ID key and a string type as a named
                  // parameter, unlike the date and list filters below, which are written into the
                  // text.
                  if (dicData.ContainsKey("DLR_TYPE")&&!string.IsNullOrEmpty(dicData["DLR_TYPE"]) && dicData["DLR_TYPE"] == "1")
                  {
                      sb.Sql("DLR_ID", " AND W.PARENT_DLR_ID = @DLR_ID ", DbDataType.String);
                  }
                  else
                  {
                      sb.Sql("DLR_ID", " AND Q.SEC_DLR_ID = @DLR_ID ", DbDataType.String);
                  }

            // The brand is matched on the report row M here, whereas the delivery query matches it
            // on the car-type view A.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sb.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("START_DATE"))
            {
                // Dates are expected as yyyy-MM-dd text. Each value is trimmed and has single
                // quotes doubled before it is embedded as a literal inside TO_DATE.
                sb.Sql(@" AND M.SALE_ORDER_DATE >= TO_DATE('" + dicData["START_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd')  ");
            }

            if (dicData.ContainsKey("END_DATE"))
            {
                // Adding 1 to an Oracle DATE moves the bound to midnight of the next day, so with
                // an END_DATE of day D an order placed at any time on D still passes the < test.
                sb.Sql(@" AND M.SALE_ORDER_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd') + 1  ");
            }

            if (dicData.ContainsKey("EMP_ID_LIST"))
            {
                // EMP_ID_LIST is comma-separated text that ToSqlInList turns into quoted literals,
                // restricting the result to the chosen consultants.
                sb.Sql(@" AND Q.CA_EMP_ID IN ("+ToSqlInList(dicData["EMP_ID_LIST"].ToString().Trim()) + ")");
            }

                  // Grouping by consultant and series makes each EMP_ID/CAR_SERIES_ID pair occur
                  // at most once, which QueryCAAchievementReport relies on when it reads only the
                  // first matching row.
                  sb.Sql(@" GROUP BY Q.CA_EMP_ID, A.CAR_SERIES_ID ");

            return sb.Query(dicData);
        }
        /// <summary>
        /// 获取交车信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetDeliveryOrderInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sb = new SqlQueryParser();
            // Same shape as GetNewOrderInfo, but it sums DELIVERY_QTY from the delivery report and
            // joins that report to the order by ORDER_CODE; no sale type is excluded here.
            sb.Sql(@"SELECT Q.CA_EMP_ID EMP_ID, A.CAR_SERIES_ID, SUM(M.DELIVERY_QTY) AS COUNT
                            FROM V_VE_BU_DELIVER_FEAT_REPORT  M,
                                V_VE_BASE_CARTYPECONFIG       A,
                                T_MDM_ORG_DLR                 B,
                                T_VE_BU_SALE_ORDER            Q,
                                T_MDM_ORG_DLR                 W
                            WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                            AND M.DLR_ID = B.DLR_ID
                            AND M.ORDER_CODE = Q.SALE_ORDER_CODE
                            AND Q.DLR_ID = W.DLR_ID
                            AND B.PARENT_DLR_ID = W.PARENT_DLR_ID  ");

            if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]) && dicData["DLR_TYPE"] == "1")
            {
                sb.Sql("DLR_ID", " AND W.PARENT_DLR_ID = @DLR_ID ", DbDataType.String);
            }
            else
            {
                sb.Sql("DLR_ID", " AND Q.SEC_DLR_ID = @DLR_ID ", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // Brand here is tested on the car-type view A rather than on the report row.
                sb.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("START_DATE"))
            {
                // Delivery-date bounds work like the order-date bounds: the start is inclusive,
                // and the + 1 makes the whole END_DATE day inclusive.
                sb.Sql(@" AND M.DELIVERY_DATE >= TO_DATE('" + dicData["START_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd')  ");
            }

            if (dicData.ContainsKey("END_DATE"))
            {
                sb.Sql(@" AND M.DELIVERY_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd') + 1  ");
            }

            if (dicData.ContainsKey("EMP_ID_LIST"))
            {
                // The consultant filter here is on the order Q's CA_EMP_ID, the same column the
                // grouped EMP_ID comes from.
                sb.Sql(@" AND Q.CA_EMP_ID IN (" + ToSqlInList(dicData["EMP_ID_LIST"].ToString().Trim()) + ")");
            }

            sb.Sql(@" GROUP BY Q.CA_EMP_ID, A.CAR_SERIES_ID ");

            return sb.Query(dicData);
         }
        /// <summary>
        /// 获取开票信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetInvoiceInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sb = new SqlQueryParser();
            // Counts invoice rows instead of summing a quantity, so each enabled, non-voided
            // invoice on a normal order detail adds 1. The path runs from invoice A to order
            // detail D by SUB_SALE_ORDER_CODE, then to order M, car config B and the order's
            // dealer C.
            sb.Sql(@"SELECT M.CA_EMP_ID EMP_ID,
                                B.CAR_SERIES_ID,
                                COUNT(1) AS COUNT
                           FROM T_FI_BU_CAR_SALE_INVOICE   A,
                                T_VE_BU_SALE_ORDER_D       D, 
                                T_VE_BU_SALE_ORDER         M,
                                V_VE_BASE_CARTYPECONFIG    B,
                                T_MDM_ORG_DLR              C
                            WHERE A.SUB_SALE_ORDER_CODE = D.SUB_SALE_ORDER_CODE
                            AND D.SALE_ORDER_ID = M.SALE_ORDER_ID
                            AND D.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND M.DLR_ID = C.DLR_ID
                            AND A.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND M.SALE_TYPE_ID IN ('1','2','5','6')  /*VE0026 依次为一般销售订单、二级网点、本店大客户(异店交车)、本店大客户(本店交车)*/
                            AND D.ABNORMAL_TYPE = '0' /*值列表：VE0021  正常*/
                            AND A.INVOICE_STATE <> '2'   /*汽车销售发票登记状态 值列表：VE0134   2已作废*/ ");
 
                // For DLR_TYPE "1" the parent comes from C, the dealer of the order itself, rather
                // than from a second dealer alias as in the other two aggregates.
                if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]) && dicData["DLR_TYPE"] == "1")
                {
                    sb.Sql("DLR_ID", " AND C.PARENT_DLR_ID = @DLR_ID ", DbDataType.String);
                }
                else
                {
                    sb.Sql("DLR_ID", " AND M.SEC_DLR_ID = @DLR_ID ", DbDataType.String);
                }

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sb.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("START_DATE"))
            {
                // Invoices are filtered by INVOICE_DATE, so a consultant's three counts for one
                // period can come from different orders.
                sb.Sql(@" AND A.INVOICE_DATE >= TO_DATE('" + dicData["START_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd')  ");
            }

            if (dicData.ContainsKey("END_DATE"))
            {
                sb.Sql(@" AND A.INVOICE_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd') + 1  ");
            }

            if (dicData.ContainsKey("EMP_ID_LIST"))
            {
                sb.Sql(@" AND M.CA_EMP_ID IN (" + ToSqlInList(dicData["EMP_ID_LIST"].ToString().Trim()) + ")");
            }

            // Grouping uses the order's M.CA_EMP_ID, so each invoice is credited to the consultant
            // named on its order.
            sb.Sql(@" GROUP BY M.CA_EMP_ID, B.CAR_SERIES_ID ");

            return sb.Query(dicData);
        }
        /// <summary>
        /// 获取职员信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        /// <history>
        /// 2014-01-09 修正查询及限制条件
        /// </history>
        private DataTable GetEmpInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sb = new SqlQueryParser();
            // Fallback consultant list: employees of dealers under the given parent who hold a
            // position coded 'VE0001'. Because the WHERE clause tests POS.POSITION_CODE, employees
            // without a matching station and position drop out even though those tables are
            // left-joined.
            sb.Sql(@"SELECT DISTINCT EMP.EMP_ID /*职员ID*/,
                               EMP.EMP_CODE /*职员编码*/,
                               EMP.EMP_NAME /*职员姓名*/
                          FROM T_MDM_ORG_EMPLOYEE EMP
                         INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON EMP.DLR_ID = DLR.DLR_ID
                          LEFT JOIN T_MDM_ORG_EMPLOYEE_STATION EST ON EST.EMP_ID = EMP.EMP_ID
                                                                  AND EMP.IS_ENABLE = 1
                          LEFT JOIN T_MDM_ORG_STATION STA ON EST.STATION_ID = STA.STATION_ID
                                                         AND STA.IS_ENABLE = 1
                          LEFT JOIN T_CYVATRA_SYS_POSITION_DETAIL POSD ON POSD.STATION_ID =
                                                                      STA.STATION_ID
                                                                  AND POSD.IS_ENABLE = 1
                          LEFT JOIN T_CYVATRA_SYS_POSITION POS ON POS.POSITION_ID = POSD.POSITION_ID
                                                          AND POS.IS_ENABLE = 1
                         WHERE POS.POSITION_CODE = 'VE0001'
                        ");

            // DLR_ID is always treated as a parent dealer here, whatever DLR_TYPE is, and no date
            // or brand filter is added, so the list can include consultants with no activity in
            // the period.
            sb.Sql("DLR_ID", "AND EMP.DLR_ID IN (SELECT DLR_ID FROM V_CYVATRA_DLR_ORG_VE DLR WHERE DLR.PARENT_DLR_ID =@DLR_ID)", DbDataType.String);

            if (dicData.ContainsKey("EMP_ID_LIST"))
            {
                sb.Sql(@" AND EMP.EMP_ID IN (" + ToSqlInList(dicData["EMP_ID_LIST"].ToString().Trim()) + ")");
            }

            // The columns EMP_ID, EMP_CODE and EMP_NAME match those of GetEmpInfo2, so
            // QueryCAAchievementReport can use either result.
            return sb.Query(dicData);
        }
        /// <summary>
        /// 2.0省市查看
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetEmpInfo2(IDictionary<string, string> dicData)
        {
            SqlQueryParser sb = new SqlQueryParser();
            // Wraps a UNION of three grouped selects (orders, deliveries, invoices) in an outer
            // select so the combined list can be sorted. UNION also drops a consultant found by
            // more than one branch, giving one row per EMP_ID, code and name.
            sb.Sql(@"select * from (");
            sb.Sql(@"SELECT Q.CA_EMP_ID AS EMP_ID, 
                                EMP.EMP_CODE /*职员编码*/,
                                EMP.EMP_NAME /*职员姓名*/
                          FROM T_VE_BU_SALE_FEAT_REPORT      M
                               INNER JOIN T_MDM_ORG_DLR A ON M.DLR_ID = A.DLR_ID
                               INNER JOIN T_VE_BU_SALE_ORDER Q ON M.SALE_ORDER_CODE = Q.SALE_ORDER_CODE 
                               INNER JOIN T_MDM_ORG_DLR B ON Q.DLR_ID = B.DLR_ID AND A.PARENT_DLR_ID = B.PARENT_DLR_ID
                               LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = Q.CA_EMP_ID                    
                         WHERE 1=1
                           AND M.SALE_TYPE_ID <> '3' 
                           AND Q.CA_EMP_ID IS NOT NULL");

            if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]) && dicData["DLR_TYPE"] == "1")
            {
                // For DLR_TYPE "1" the report row's dealer must be one of the child dealers of
                // @DLR_ID, looked up in MDM.T_MDM_ORG_DLR.
                sb.Sql("DLR_ID", " AND M.DLR_ID IN(SELECT AA.DLR_ID FROM MDM.T_MDM_ORG_DLR AA WHERE AA.PARENT_DLR_ID=@DLR_ID ) ", DbDataType.String);
            }
            else
            {
                sb.Sql("DLR_ID", " AND Q.SEC_DLR_ID = @DLR_ID ", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sb.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("START_DATE"))
            {
                sb.Sql(@" AND M.SALE_ORDER_DATE >= TO_DATE('" + dicData["START_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd')  ");
            }

            if (dicData.ContainsKey("END_DATE"))
            {
                sb.Sql(@" AND M.SALE_ORDER_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd') + 1  ");
            }

            if (dicData.ContainsKey("EMP_ID_LIST"))
            {
                sb.Sql(@" AND Q.CA_EMP_ID IN (" + ToSqlInList(dicData["EMP_ID_LIST"].ToString().Trim()) + ")");
            }

            // Grouping here only removes duplicate rows within this branch; no counts are computed
            // for the list.
            sb.Sql(@" GROUP BY Q.CA_EMP_ID,EMP.EMP_CODE,EMP.EMP_NAME");
            sb.Sql(@" union ");
            // Second branch: consultants on orders with deliveries in the period, filtered by
            // DELIVERY_DATE.
            sb.Sql(@"SELECT Q.CA_EMP_ID AS EMP_ID, 
                                EMP.EMP_CODE /*职员编码*/,
                                EMP.EMP_NAME /*职员姓名*/
                            FROM V_VE_BU_DELIVER_FEAT_REPORT  M
                            INNER JOIN T_MDM_ORG_DLR A ON M.DLR_ID = A.DLR_ID
                            INNER JOIN T_VE_BU_SALE_ORDER    Q ON M.ORDER_CODE = Q.SALE_ORDER_CODE 
                            INNER JOIN T_MDM_ORG_DLR B ON Q.DLR_ID = B.DLR_ID AND A.PARENT_DLR_ID = B.PARENT_DLR_ID
                             LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = Q.CA_EMP_ID        
                            WHERE 1=1 ");

            if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]) && dicData["DLR_TYPE"] == "1")
            {
                sb.Sql("DLR_ID", " AND M.DLR_ID IN(SELECT AA.DLR_ID FROM MDM.T_MDM_ORG_DLR AA WHERE AA.PARENT_DLR_ID=@DLR_ID ) ", DbDataType.String);
            }
            else
            {
                sb.Sql("DLR_ID", " AND Q.SEC_DLR_ID = @DLR_ID ", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sb.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("START_DATE"))
            {
                sb.Sql(@" AND M.DELIVERY_DATE >= TO_DATE('" + dicData["START_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd')  ");
            }

            if (dicData.ContainsKey("END_DATE"))
            {
                sb.Sql(@" AND M.DELIVERY_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd') + 1  ");
            }

            if (dicData.ContainsKey("EMP_ID_LIST"))
            {
                sb.Sql(@" AND Q.CA_EMP_ID IN (" + ToSqlInList(dicData["EMP_ID_LIST"].ToString().Trim()) + ")");
            }

            sb.Sql(@" GROUP BY Q.CA_EMP_ID, EMP.EMP_CODE, EMP.EMP_NAME ");
            sb.Sql(@" union ");
            // Third branch: consultants on orders with invoices in the period. The WHERE
            // conditions on D and M drop rows that have no matching order detail or order, despite
            // the left joins.
            sb.Sql(@"SELECT M.CA_EMP_ID AS EMP_ID, 
                                EMP.EMP_CODE /*职员编码*/,
                                EMP.EMP_NAME /*职员姓名*/
                           FROM T_FI_BU_CAR_SALE_INVOICE   A
                               LEFT JOIN  T_VE_BU_SALE_ORDER_D  D ON A.SUB_SALE_ORDER_CODE = D.SUB_SALE_ORDER_CODE
                               LEFT JOIN  T_VE_BU_SALE_ORDER         M ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                               LEFT JOIN  T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = M.CA_EMP_ID        
                            WHERE 1=1                          
                            AND A.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND M.SALE_TYPE_ID IN ('1','2','5','6')  /*VE0026 依次为一般销售订单、二级网点、本店大客户(异店交车)、本店大客户(本店交车)*/
                            AND D.ABNORMAL_TYPE = '0' /*值列表：VE0021  正常*/
                            AND A.INVOICE_STATE <> '2'   /*汽车销售发票登记状态 值列表：VE0134   2已作废*/ ");

            if (dicData.ContainsKey("DLR_TYPE") && !string.IsNullOrEmpty(dicData["DLR_TYPE"]) && dicData["DLR_TYPE"] == "1")
            {
                sb.Sql("DLR_ID", " AND M.DLR_ID IN(SELECT AA.DLR_ID FROM MDM.T_MDM_ORG_DLR AA WHERE AA.PARENT_DLR_ID=@DLR_ID ) ", DbDataType.String);
            }
            else
            {
                sb.Sql("DLR_ID", " AND M.SEC_DLR_ID = @DLR_ID ", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sb.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.String);
            }

            if (dicData.ContainsKey("START_DATE"))
            {
                sb.Sql(@" AND A.INVOICE_DATE >= TO_DATE('" + dicData["START_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd')  ");
            }

            if (dicData.ContainsKey("END_DATE"))
            {
                sb.Sql(@" AND A.INVOICE_DATE < TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + @"','yyyy-MM-dd') + 1  ");
            }

            if (dicData.ContainsKey("EMP_ID_LIST"))
            {
                sb.Sql(@" AND M.CA_EMP_ID IN (" + ToSqlInList(dicData["EMP_ID_LIST"].ToString().Trim()) + ")");
            }

            sb.Sql(@" GROUP BY M.CA_EMP_ID, EMP.EMP_CODE, EMP.EMP_NAME ");
            // The alias x closes the union subquery. Ordering by EMP_NAME sets the order of the
            // consultant rows and their sequence numbers in the report.
            sb.Sql(@" ) x ORDER BY x.EMP_NAME");

            return sb.Query(dicData);
        }
        /// <summary>
        /// 获取所有车系
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        /// <history>
        /// 2014-01-09 修正车系数据来源,增加可用过滤条件
        /// </history>
        private DataTable GetCarTypeInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sb = new SqlQueryParser();
            // Lists the distinct enabled series configured at the parent of the given dealer.
            // Inside the subquery the alias A names T_MDM_ORG_DLR, shadowing the outer A.
            sb.Sql(@"SELECT DISTINCT B.CAR_SERIES_ID, B.CAR_SERIES_CN
                                    FROM T_VE_DB_VE_ORG_CAR_CONFIG A,
                                         V_VE_BASE_CARTYPECONFIG   B 
                                   WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                                     AND A.IS_ENABLE = '1'");

            sb.Sql("DLR_ID", " AND A.DLR_ID IN (SELECT A.PARENT_DLR_ID FROM MDM.T_MDM_ORG_DLR A WHERE A.DLR_ID=@DLR_ID) ", DbDataType.String);

            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // The brand filter applies to the config table A.
                sb.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
            }

            return sb.Query(dicData);
        }
        /// <summary>
        /// 将逗号分隔的职员ID列表转换为带引号的SQL列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static string ToSqlInList(string list)
        {
            // Each item is trimmed of spaces and then of surrounding single quotes; remaining
            // quotes are doubled and the item is wrapped in quotes. For example "A1, 'B2'" becomes
            // 'A1','B2'. An empty input splits into one empty item and gives '', and a trailing
            // comma adds an extra ''.
            List<string> items = new List<string>();
            foreach (string item in list.Split(','))
            {
                items.Add("'" + item.Trim().Trim('\'').Replace("'", "''") + "'");
            }
            return string.Join(",", items);
        }
        /// <summary>
        /// 查询报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCAAchievementReport(IDictionary<string, string> dicData)
        {
            // GetEmpInfo2 lists consultants with activity matching the filters; if it finds none,
            // the broader GetEmpInfo list is tried.
            DataTable dtEmpInfo = GetEmpInfo2(dicData);
            if (dtEmpInfo == null || dtEmpInfo.Rows.Count <= 0)
              dtEmpInfo=GetEmpInfo(dicData);

            DataTable dtCarType = GetCarTypeInfo(dicData);//获取所有车系

            DataTable dtNewOrder = GetNewOrderInfo(dicData);//获取所有销售订单
            DataTable dtDeliveryOrder = GetDeliveryOrderInfo(dicData);//获取所有的交车信息
            DataTable dtInvoiceOrder = GetInvoiceInfo(dicData);//获取所有的开票信息

            DataTable dt = new DataTable();

            // An empty consultant or series list ends the call with a DataAccessException, but
            // only after all five queries have already run.
            if (dtEmpInfo == null || dtEmpInfo.Rows.Count <= 0)
            {
                throw new DataAccessException("选择的销售顾问无销售业绩！");  
            }

            if (dtCarType == null || dtCarType.Rows.Count <= 0)
            {
                throw new DataAccessException("当前专营店不存在销售车型！");
            }
 
            //1.设置报表体格式（2是额外的列数）
            int coumns = 2 + (dtCarType.Rows.Count + 1) * 3; 
            // Columns are the sequence number, the consultant name, three per series and three
            // totals. With 4 series, coumns is 2 + 5*3 = 17, giving COLUMN1 to COLUMN17. Columns
            // added by name only hold strings, so every number written later is stored as text.
            for (int i = 1; i <= (2 + (dtCarType.Rows.Count + 1) * 3); i++)
            {
                dt.Columns.Add("COLUMN" + i); 
            }

            //2.搭建报表头部框架
            DataRow row0 = dt.NewRow();
            // Row 0 carries series names and row 1 the measure labels; the last three columns
            // (indexes 14 to 16 with 4 series) hold the grand totals.
            row0[0] = "序号";
            row0[1] = "销售顾问";
            row0[coumns - 3] = "总计";
            row0[coumns - 2] = "总计";
            row0[coumns - 1] = "总计";
            dt.Rows.Add(row0);

            DataRow row1 = dt.NewRow();
            row1[0] = "序号";
            row1[1] = "销售顾问";

            row1[coumns - 3] = "订单";
            row1[coumns - 2] = "交车";
            row1[coumns - 1] = "开票";
            dt.Rows.Add(row1);

            //2.1填充车系
            for (int ilop = 0; ilop < dtCarType.Rows.Count; ilop++)
            {
                // Series k fills indexes 3k+2 to 3k+4, repeating its name over its three measure
                // columns; for example, the fourth series (k = 3) uses 11, 12 and 13.
                dt.Rows[0][ilop * 3 + 2] = dtCarType.Rows[ilop]["CAR_SERIES_CN"].ToString();
                dt.Rows[0][ilop * 3 + 3] = dtCarType.Rows[ilop]["CAR_SERIES_CN"].ToString();
                dt.Rows[0][ilop * 3 + 4] = dtCarType.Rows[ilop]["CAR_SERIES_CN"].ToString();

                dt.Rows[1][ilop * 3 + 2] = "订单"; 
                dt.Rows[1][ilop * 3 + 3] = "交车"; 
                dt.Rows[1][ilop * 3 + 4] = "开票"; 
            }

            //3.填充销售顾问
             
            for (int ilop = 0; ilop < dtEmpInfo.Rows.Count; ilop++)
            {
                // Consultant rows follow the headers in dtEmpInfo order, so consultant ilop lands
                // at dt row ilop + 2.
                DataRow row = dt.NewRow();
                row[0] = ilop + 1;//序号
                row[1] = dtEmpInfo.Rows[ilop]["EMP_NAME"].ToString().Trim();//销售顾问名称
                dt.Rows.Add(row);
            }
            

            // The total row must be added last, because the totals step writes to the final row
            // and sums the rows before it.
            DataRow rowTotal = dt.NewRow();
            rowTotal[0] = "总计";
            rowTotal[1] = "总计";
            dt.Rows.Add(rowTotal);

            //4.填充数据
            for (int ilop = 0; ilop < dtEmpInfo.Rows.Count; ilop++)
            {
                // EMP_ID and CAR_SERIES_ID are compared as text inside the DataTable.Select filter
                // strings.
                string empid = dtEmpInfo.Rows[ilop]["EMP_ID"].ToString();
                int car_total_select=0;
                int car_total_order=0;
                int car_total_deloder=0;
                for (int jLop = 0; jLop < dtCarType.Rows.Count; jLop++)
                {
                    string cartypeid = dtCarType.Rows[jLop]["CAR_SERIES_ID"].ToString().Trim();

                    int car_select = 0;
                    int car_order = 0;
                    int car_deloder = 0;

                   
                    // Each aggregate has at most one row per pair because of its GROUP BY, so only
                    // element 0 is read; a missing pair leaves the count at 0.
                    DataRow[] dtSeleteOrder = dtNewOrder.Select(@" EMP_ID = '" + empid + @"' AND CAR_SERIES_ID = '" + cartypeid + @"'");
                    if (dtSeleteOrder != null && dtSeleteOrder.Length > 0)
                    {
                        car_select =Convert.ToInt32(dtSeleteOrder[0]["COUNT"].ToString().Trim());
                        car_total_select = car_total_select + car_select;
                    }

                    DataRow[] dtDeliveryOrder1 = dtDeliveryOrder.Select(@" EMP_ID = '" + empid + @"' AND CAR_SERIES_ID = '" + cartypeid + @"'");
                    if (dtDeliveryOrder1 != null && dtDeliveryOrder1.Length > 0)
                    {
                        car_order = Convert.ToInt32(dtDeliveryOrder1[0]["COUNT"].ToString().Trim());
                        car_total_order = car_total_order + car_order;
                    }
                    DataRow[] dtInvoiceOrder1 = dtInvoiceOrder.Select(@" EMP_ID = '" + empid + @"' AND CAR_SERIES_ID = '" + cartypeid + @"'");
                    if (dtInvoiceOrder1 != null && dtInvoiceOrder1.Length > 0)
                    {
                        car_deloder = Convert.ToInt32(dtInvoiceOrder1[0]["COUNT"].ToString().Trim());
                        car_total_deloder = car_total_deloder + car_deloder;
                    }
                    

                    // Order, delivery and invoice counts go to columns 3k+2, 3k+3 and 3k+4 for
                    // series k; car_order holds the delivery count and car_deloder the invoice
                    // count.
                    dt.Rows[ilop + 2][jLop * 3 + 2] = car_select;
                    dt.Rows[ilop + 2][jLop * 3 + 3] = car_order;
                    dt.Rows[ilop + 2][jLop * 3 + 4] = car_deloder;


                }

                // Row totals add only series present in dtCarType, so counts for series outside
                // that list are not included.
                dt.Rows[ilop + 2][coumns - 3] = car_total_select;
                dt.Rows[ilop + 2][coumns - 2] = car_total_order;
                dt.Rows[ilop + 2][coumns - 1] = car_total_deloder;


            }

            //5.填充合计
            for (int ilop = 2; ilop < dt.Columns.Count; ilop++)
            {
                // Column totals run over every column from index 2, the total columns included,
                // and sum rows 2 through Rows.Count - 2, the consultant rows. With 3 consultants
                // that is rows 2, 3 and 4, and the sum goes to row 5.
                int total_count = 0;
                for (int jlop = 2; jlop < dt.Rows.Count - 1; jlop++)
                {
                    // Empty or DBNull cells, whose ToString is empty, are skipped; values are
                    // parsed back from text because the columns are string-typed.
                    if (dt.Rows[jlop][ilop] != null && dt.Rows[jlop][ilop].ToString().Trim() != "")
                    {
                        total_count = total_count + Convert.ToInt32(dt.Rows[jlop][ilop].ToString().Trim());
                    }
                }

                dt.Rows[dt.Rows.Count - 1][ilop] = total_count;
            }


            // The returned table carries its headers as its first two data rows, and its columns
            // have generic COLUMNn names.
            return dt;
        }
    }
}
