/*
 * Reads and writes the records behind a customer sales return: the return application itself, the
 * sale order detail it refers to, an order log row, the car sale record and the car ownership
 * record. Every query method creates its own SqlQueryParser, appends a fixed SQL body, then
 * appends filter fragments tied to keys in dicParam, and runs either inside the caller's
 * DbTransaction or without one. Every write goes through SqlQueryParser.Update and binds the
 * dicParam entries named in its string array. All writes except UpdateSaleOrderForFreeAssign throw
 * ConcurrencyException when no row is affected. Every update statement matches on
 * UPDATE_CONTROL_ID, and all but UpdateSaleOrderAbnormal replace it with SYS_GUID(), so a caller
 * must first read a row's token through a query here and pass it back unchanged.
 * DlrSaleReturnHasAllowNum returns true or throws, and CanReinstoreAndRefund throws when no return
 * application is found for the detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    ///<summary>
    /// 客户销退单
    ///</summary>
    public class DSaleReturn
    {
        private string strPath = "CYVATRA/整车管理/单据/客户销退/";

        /// <summary>
        /// Lists return applications with the order, customer, car and money figures an auditor
        /// needs, optionally for one dealer. The inner joins drop any application whose car
        /// configuration, colours, enabled dealer, enabled customer, sales employee, order detail
        /// or order cannot be found. The left-joined intent, accessory, agent, insurance and
        /// delivery rows are optional and fall back through NVL to 0, or stay null.
        /// </summary>
        public IDictionary<string, object> QueryOrderForAudit(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A fresh parser per call keeps the SQL text and bound values of one call out of the
            // next.
            SqlQueryParser query = new SqlQueryParser();
            // TO_CHAR(NVL(x,0),'FM999999990.00') returns text with exactly two decimals and no
            // padding, so 1234.5 becomes '1234.50' and a null price becomes '0.00'. FACT_PRICE and
            // DISPOSAL_AMOUNT therefore reach the caller as strings, while the other NVL amounts
            // stay numeric. Each *_CN column comes from F_DB_GETLOOKVALUE, given a lookup type and
            // the code beside it. A left-joined table with several rows for one order detail
            // repeats the application once per row, and TOTAL_COUNT counts those repeats.
            query.Sql(@"SELECT NVL(INTENT.IS_RECOMMEND, 0) IS_RECOMMEND /*是否推荐*/,
       A.SALE_ORDER_RETRUN_ID, /*客户销退申请单ID*/
       OD.CAR_CUST_ID,
       O.CUST_INTENT_ID INTENT_CUST_NO, /*意向客户编码*/
       DE.CAR_USER, /*使用人*/
       OD.SALE_DLR_ID, /*下订专营店*/
       DLR.DLR_SHORT_NAME,
       D.CUST_CLASS_CODE,
       OD.DELIVERY_DLR_ID, /*交车专营店*/
       A.SALE_ORDER_RETURN_CODE, /*客户销退申号ID*/
       O.SALE_ORDER_CODE, /*订单编码*/
       OD.SALE_CONTRACT_CODE, /*合同编码*/
       O.SALE_CONTRACT_DATE, /*合同日期*/
       TO_CHAR(NVL(OD.FACT_PRICE, 0), 'FM999999990.00') FACT_PRICE, /*销售价格*/
       NVL(OD.RECEIVED_DESPOIST, 0) RECEIVED_DESPOIST, /*已收定金*/
       A.SALE_ORDER_TYPE, /*销退类型CN*/
       F_DB_GETLOOKVALUE('VE0031', A.SALE_ORDER_TYPE, '') SALE_ORDER_TYPE_CN, /*销退类型CN*/
       F_DB_GETLOOKVALUE('VE0021', OD.ABNORMAL_TYPE, '') ABNORMAL_TYPE_CN, /*订单异常状态CN*/
       TO_CHAR(NVL(A.DISPOSAL_AMOUNT, 0), 'FM999999990.00') DISPOSAL_AMOUNT, /*罚金*/
       A.SALE_ORDER_NOTE, /*销退说明*/
       A.SALE_ORDER_D_ID, /*订单明细ID*/
       A.BUY_CUST_ID,
       D.CUST_NAME, /*客户名称*/
       D.PHONE, /*联系电话*/
       E.EMP_NAME, /*销售顾问*/
       A.SALE_ORDER_REASON, /*销退原因*/
       F_DB_GETLOOKVALUE('VE0032', A.SALE_ORDER_REASON, '') SALE_ORDER_REASON_CN, /*销退原因CN*/
       A.SALE_ORDER_FEE, /*销退金额*/
       A.RETURN_BUY_AMOUNT, /*客户已交款*/
       A.VIN, /*VIN码*/
       OD.CAR_ID,
       V.CAR_CONFIG_CODE, /*车型配置编码*/
       COL.CAR_COLOR_CODE, /*车身颜色编码*/
       COL.CAR_COLOR_NAME, /*车身颜色*/
       CI.CAR_INCOLOR_CODE, /*内饰颜色编码*/
       CI.CAR_INCOLOR_NAME, /*内饰颜色*/
       V.SMALL_CAR_TYPE_CN, /*车型名*/
       V.SMALL_CAR_TYPE_CODE, /*车型CODE*/
       OD.CAR_BRAND_CODE,
       V.CAR_CONFIG_ID,
       COL.CAR_COLOR_ID,
       CI.CAR_INCOLOR_ID,
       A.RETURN_STATE, /*销退单状态*/
       F_DB_GETLOOKVALUE('VE0033', A.RETURN_STATE, '') RETURN_STATE_CN, /*销退单状态*/
       TO_CHAR(A.APPLY_DATE, 'YYYY-MM-DD') APPLY_DATE, /*申请时间*/
       O.SALE_TYPE_ID, /*订单类型*/
       F_DB_GETLOOKVALUE('VE0026', O.SALE_TYPE_ID, '') SALE_TYPE_CN, /*订单类型CN*/
       O.SALE_ORDER_ID,
       O.SALE_ORDER_DATE,
       OD.SALE_ORDER_STATE, /*订单状态*/
       F_DB_GETLOOKVALUE('VE0020', OD.SALE_ORDER_STATE, '') SALE_ORDER_STATE_CN, /*订单状态CN*/
       OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_O_D,
       OD.ABNORMAL_STATE,
       OD.ABNORMAL_TYPE,
       OD.SALE_ORDER_D_ID SALE_ORDER_D_ID_1, /*销售订单明细ID*/
       OD.SUB_SALE_ORDER_CODE,
       A.AUDIT_EMP_NO, /*审核人ID*/
       A.AUDIT_DATE, /*审核日期*/
       A.AUDIT_DESC, /*审核说明*/
       A.UPDATE_CONTROL_ID, /*并发控制ID*/
       NVL(OD.RECEIVED_AMOUNT, 0) RECEIVED_AMOUNT, /*已收金额*/
       NVL(A.DLR_POINT_AMOUNT, 0) DLR_POINT_AMOUNT, /**/
       NVL(A.FACTORY_POINT_AMOUNT, 0) FACTORY_POINT_AMOUNT, /**/
       NVL(OD.CONSUME_CARD_AMOUNT, 0) CONSUME_CARD_AMOUNT, /*会员卡金额*/
       NVL(AC.SUM_DUE_AMOUNT, 0) SUM_DUE_AMOUNT, /*精品应收价*/
       NVL(AG.AGENT_DUE_AMOUNT, 0) AGENT_DUE_AMOUNT, /*车务应收价*/
       NVL(SO.INSURE_DUE_AMOUNT, 0) INSURE_DUE_AMOUNT, /*保险应收价*/
       NVL(AC.FACT_AMOUNT, 0) ACCE_FACT_AMOUNT, /*精品已收价*/
       NVL(AG.RECEIVED_AMOUNT, 0) AGENT_RECEIVED_AMOUNT, /*车务已收价*/
       NVL(SO.INSURE_RECEIVED_AMOUNT, 0) INSURE_RECEIVED_AMOUNT, /*保险已收价*/
       NVL(OD.CONTRACT_PRICE, 0) CONTRACT_PRICE, /*合同应收款*/
       NVL(OD.RECE_CONTRACT_PRICE, 0) RECE_CONTRACT_PRICE, /*合同已收款*/
       TO_CHAR(DE.DELIVERY_DATE, 'YYYY-MM-DD') DELIVERY_DATE, /*交车日期*/
       O.CA_EMP_ID /*销售顾问ID*/,
       OD.ASSIGN_WORK_CODE /*派工单号*/
  FROM T_VE_BU_SALE_RETURN_ORDER A
 INNER JOIN V_VE_BASE_CARTYPECONFIG V ON A.CAR_CONFIG_ID = V.CAR_CONFIG_ID
 INNER JOIN T_MDM_CAR_COLOR COL ON COL.CAR_COLOR_ID = A.CAR_COLOR_ID
 INNER JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
 INNER JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = A.ORDER_DLR_ID
                             AND DLR.IS_ENABLE = '1'
 INNER JOIN T_MDM_DLR_CUST_INFO D ON A.BUY_CUST_ID = D.DLR_CUST_NO
                                 AND D.IS_ENABLE = '1'
 INNER JOIN T_MDM_ORG_EMPLOYEE E ON A.SALE_EMP_ID = E.EMP_ID
 INNER JOIN T_VE_BU_SALE_ORDER_D OD ON A.SALE_ORDER_D_ID =
                                       OD.SALE_ORDER_D_ID
 INNER JOIN T_VE_BU_SALE_ORDER O ON OD.SALE_ORDER_ID = O.SALE_ORDER_ID
  LEFT JOIN T_MDM_DLR_CUST_INTENT INTENT ON O.CUST_INTENT_ID =
                                            INTENT.INTENT_CUST_NO
  LEFT JOIN T_VE_BU_SALE_ORDER_ACCE AC ON A.SALE_ORDER_D_ID =
                                          AC.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AG ON A.SALE_ORDER_D_ID =
                                           AG.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_INSURE_SALE_ORDER SO ON A.SALE_ORDER_D_ID =
                                            SO.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_DELIVERY_ORDER DE ON DE.SALE_ORDER_D_ID =
                                         A.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND A.RETURN_STATE IN ('2') /*状态：申请中 VE0033*/
 ");
            // The query is restricted to applications in state 2. The whole set is returned at
            // once, so the page count is fixed at 1 and the total is the row count.
            query.Sql("DLR_ID", " AND A.ORDER_DLR_ID =@DLR_ID ", DbDataType.VarChar);
            // Newest orders come first. Keep this as the last Sql call, because any filter
            // fragment appended after it would follow ORDER BY in the text.
            query.Sql(" order by o.sale_order_date desc");
            // Runs on the caller's transaction, so rows changed earlier in that same transaction
            // are seen here.
            DataTable dataTable = query.Query(dicParam, tran);
            IDictionary<string, object> result = new Dictionary<string, object>();
            // With zero matching rows the count is 0 while TOTAL_PAGE is still set to 1 below.
            result[StaticConstant.TOTAL_COUNT] = dataTable.Rows.Count;
            result[StaticConstant.TOTAL_PAGE] = 1;
            result[StaticConstant.DT_RESULT] = dataTable;
            // Any failure inside Query propagates as an exception before this point, so a returned
            // dictionary always carries the "1" flag and the success message.
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "查询成功！";
            return result;
        }

        /// <summary>
        /// 销退时查询车辆信息
        /// </summary>
        public DataTable QueryCarStoreForFreeAssign(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            DataTable dataTable = null;

            SqlQueryParser query = new SqlQueryParser();
            // Each store row comes back with its CAR_STORE_ID and UPDATE_CONTROL_ID, so the caller
            // can change that row later. No IS_ENABLE test is applied, so disabled store rows are
            // returned as well.
            query.Sql(@"SELECT  A.VIN,
                            A.DLR_ID,
                            A.CAR_ID,
                            A.UPDATE_CONTROL_ID,
                            A.CAR_STORE_ID,
                            A.MOVE_STATE,
                            A.ASSIGN_STATE
                            FROM 	T_MDM_DLR_CAR_STORE A
                            WHERE 1=1 ");
            // The DLR_ID, VIN and CAR_ID filters are all optional; passing none returns the whole
            // store table.
            query.Sql("DLR_ID", " AND A.DLR_ID =@DLR_ID ", DbDataType.VarChar);
            query.Sql("VIN", " AND A.VIN =@VIN ", DbDataType.VarChar);
            query.Sql("CAR_ID", " AND A.CAR_ID =@CAR_ID ", DbDataType.VarChar);
            // Runs inside tran and returns every matching store row, not only the first.
            dataTable = query.Query(dicParam, tran);
            return dataTable;
        }
        /// <summary>
        /// Gathers the fields printed on a return application for one order line: customer identity
        /// and contact, dealer name, address, sale type, contract, car and engine number, stock
        /// house, price, and the return reason and note. It takes no transaction argument and calls
        /// Query without one, unlike QueryOrderForAudit.
        /// </summary>
        public DataTable QuerySaleReturnApplyForPrint(IDictionary<string, string> dicParam)
        {
            DataTable dataTable = null;

            SqlQueryParser query = new SqlQueryParser();
            // In Oracle, NVL(x, '') leaves a null as null, and || treats null as empty text, so
            // missing address parts simply drop out: province 'P', city null, county 'C' and
            // street 'S' give 'PCS'. The address row is picked by customer class: class '0' takes
            // address type '01', class '1' takes '11', and any other class gets no address. The
            // return order, car store and stock house are left-joined, so a line without an
            // application still prints, with a null reason and note.
            query.Sql(@"SELECT 
                    CUS.CUST_FULL_NAME,/*客户名称*/
                    DLR.DLR_FULL_NAME,
                    CUS.PHONE,/*联系电话*/
                    F_DB_GETLOOKVALUE('DB0009',B.BUY_USER_ID,'') BUY_USER_CN,/*购车用途：DB0009*/
                    F_DB_GETLOOKVALUE('DB0037',CUS.CRED_TYPE_CODE,'') CRED_TYPE_CN,/*证件类型：DB0037*/
                    CUS.CRED_NO,/*证件编号*/
                    STOCK.ZIP,/*邮编*/
                    ((NVL(addr.ADDR_PROVINCE, '') ||NVL(addr.ADDR_CITY, ''))||NVL(addr.ADDR_COUNTY, '') || NVL(addr.ADDR_STREET, ''))  ADDRESS, /*地址*/
                    F_DB_GETLOOKVALUE('VE0026',B.SALE_TYPE_ID,'') SALE_TYPE_CN,/*销售类型*/
                    A.SALE_CONTRACT_CODE,/*合同编号*/
                    TO_CHAR(A.PRE_DELIVER_DATE,'YYYY-MM-DD') PRE_DELIVER_DATE,/*预定交车时间*/
                    C.SMALL_CAR_TYPE_CN,/*车型*/
                    A.VIN,/*VIN*/
                    DC.ENGINE_NO,/*发动机号*/
                    C.CAR_COLOR_NAME,/*车身颜色*/
                    C.CAR_INCOLOR_NAME,/*内饰颜色*/
                    STOCK.CAR_HOUSE_NAME,/*仓库*/
                    TO_CHAR(NVL(A.FACT_PRICE,0),'FM9999999990.00') FACT_PRICE,/*销售价格*/
                    F_DB_GETLOOKVALUE('VE0032',R.SALE_ORDER_REASON,'') SALE_ORDER_REASON_CN,/*销退原因*/
                    R.SALE_ORDER_NOTE/*备注说明*/
                    FROM T_VE_BU_SALE_ORDER_D A
                    INNER JOIN T_VE_BU_SALE_ORDER B ON B.SALE_ORDER_ID=A.SALE_ORDER_ID AND B.IS_ENABLE='1'
                    INNER JOIN V_VE_OEM_PRODUCT C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID AND A.CAR_COLOR_ID=C.CAR_COLOR_ID
                                                               AND A.CAR_INCOLOR_ID=C.CAR_INCOLOR_ID
                    LEFT JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = B.DLR_ID
                    INNER JOIN T_MDM_DLR_CUST_INFO CUS ON CUS.DLR_CUST_NO=B.BUY_CUST_ID AND CUS.IS_ENABLE=1
                    LEFT JOIN t_mdm_dlr_cust_addr addr
										ON CUS.Dlr_Cust_No=addr.dlr_cust_no
										AND addr.IS_ENABLE = '1'
                                                                         AND ((CUS.CUST_CLASS_CODE = '0' AND
                                                                             addr.ADDR_TYPE_CODE = '01') OR
                                                                             (CUS.CUST_CLASS_CODE = '1' AND
                                                                             addr.ADDR_TYPE_CODE = '11'))  
                    INNER  JOIN T_MDM_DLR_CAR DC ON DC.CAR_ID = A.CAR_ID  AND DC.IS_ENABLE = '1'
                    LEFT JOIN T_VE_BU_SALE_RETURN_ORDER R ON R.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND R.IS_ENABLE='1'
                    LEFT JOIN T_MDM_DLR_CAR_STORE S ON S.VIN=A.VIN AND S.IS_ENABLE='1'
                    LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE STOCK ON STOCK.CAR_STOCK_HOUSE_ID=S.CAR_STOCK_HOUSE_ID
                    WHERE 1=1 
                        ");
            // Without SALE_ORDER_D_ID every enabled order line is returned; the print form expects
            // exactly one line.
            query.Sql("SALE_ORDER_D_ID", " AND A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID", DbDataType.VarChar);
            // Every row of the joined set comes back; the print form only reads the line it asked
            // for through SALE_ORDER_D_ID.
            dataTable = query.Query(dicParam);
            return dataTable;
        }
        /// <summary>
        /// 查询客户销退申请单
        /// </summary>
        public IDictionary<string, object> QuerySaleReturnOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region sql
            SqlQueryParser query = new SqlQueryParser();
            // Unlike QueryOrderForAudit, amounts and APPLY_DATE stay in their column types rather
            // than being formatted as text. Colour names come from the combined colour view,
            // matched on configuration, body colour and interior colour together, and the brand
            // name is joined in. The accessory, agent and insurance totals sit inside a SQL
            // comment, so those columns are absent from this result. An application is dropped
            // when its configuration, colour combination, order detail, customer or brand row is
            // not enabled.
            query.Sql(@"SELECT A.SALE_ORDER_RETRUN_ID, /*客户销退申请单ID*/
       OD.SALE_CONTRACT_CODE, /*销售合同*/
       O.SALE_ORDER_CODE,
       A.SALE_ORDER_RETURN_CODE, /*客户销退申号ID*/
       A.SALE_ORDER_TYPE, /*销退类型*/
       F_DB_GETLOOKVALUE('VE0031', A.SALE_ORDER_TYPE, '') SALE_ORDER_TYPE_CN, /*销退类型CN*/
       NVL(A.DISPOSAL_AMOUNT, 0) DISPOSAL_AMOUNT, /*罚金*/
       A.SALE_ORDER_NOTE, /*销退说明*/
       A.SALE_ORDER_D_ID, /*订单明细ID*/
       A.BUY_CUST_ID,
       D.CUST_NAME, /*客户名称*/
       D.PHONE, /*联系电话*/
       E.EMP_NAME, /*销售顾问*/
       A.SALE_ORDER_REASON, /*销退原因*/
       F_DB_GETLOOKVALUE('VE0032', A.SALE_ORDER_REASON, '') SALE_ORDER_REASON_CN, /*销退原因CN*/
       NVL(A.SALE_ORDER_FEE, 0) SALE_ORDER_FEE, /*销退金额*/
       NVL(A.RETURN_BUY_AMOUNT, 0) RETURN_BUY_AMOUNT, /*客户已交款*/
       A.VIN, /*VIN码*/
       OD.CAR_ID,
       C.CAR_CONFIG_CODE, /*车型配置编码*/
       COL.CAR_COLOR_CODE, /*车身颜色编码*/
       COL.CAR_COLOR_NAME, /*车身颜色*/
       COL.CAR_INCOLOR_CODE, /*内饰颜色编码*/
       COL.CAR_INCOLOR_NAME, /*内饰颜色*/
       C.SMALL_CAR_TYPE_CN, /*车型名*/
       C.SMALL_CAR_TYPE_CODE, /*车型CODE*/
       A.CAR_BRAND_CODE,
       BRA.CAR_BRAND_CN,
       C.CAR_CONFIG_ID,
       COL.CAR_COLOR_ID,
       COL.CAR_INCOLOR_ID,
       A.RETURN_STATE, /*销退单状态*/
       F_DB_GETLOOKVALUE('VE0033', A.RETURN_STATE, '') RETURN_STATE_CN, /*销退单状态*/
       A.APPLY_DATE, /*申请时间*/
       O.SALE_TYPE_ID, /*订单类型*/
       O.SALE_ORDER_ID,
       O.SALE_ORDER_DATE,
       OD.SALE_ORDER_STATE, /*订单状态*/
       F_DB_GETLOOKVALUE('VE0020', OD.SALE_ORDER_STATE, '') SALE_ORDER_STATE_CN, /*订单状态*/
       OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_O_D,
       OD.ABNORMAL_STATE,
       OD.ABNORMAL_TYPE,
       OD.SALE_ORDER_D_ID SALE_ORDER_D_ID_1, /*销售订单明细ID*/
       OD.SUB_SALE_ORDER_CODE,
       A.AUDIT_EMP_NO, /*审核人ID*/
       A.AUDIT_DATE, /*审核日期*/
       A.AUDIT_DESC, /*审核说明*/
       A.UPDATE_CONTROL_ID, /*并发控制ID*/
       OD.FACT_PRICE, /*车辆售价*/
       NVL(OD.RECEIVED_AMOUNT, 0) RECEIVED_AMOUNT, /*已收金额*/
       NVL(A.DLR_POINT_AMOUNT, 0) DLR_POINT_AMOUNT, /**/
       NVL(A.FACTORY_POINT_AMOUNT, 0) FACTORY_POINT_AMOUNT, /**/
       NVL(OD.CONSUME_CARD_AMOUNT, 0) CONSUME_CARD_AMOUNT, /*会员卡金额*/
     /* NVL(AC.SUM_DUE_AMOUNT, 0) SUM_DUE_AMOUNT, \*精品应收价*\
       NVL(AG.AGENT_DUE_AMOUNT, 0) AGENT_DUE_AMOUNT, \*车务应收价*\
       NVL(SO.INSURE_DUE_AMOUNT, 0) INSURE_DUE_AMOUNT, \*保险应收价*\
       NVL(AC.FACT_AMOUNT, 0) ACCE_FACT_AMOUNT, \*精品已收价*\
       NVL(AG.RECEIVED_AMOUNT, 0) AGENT_RECEIVED_AMOUNT, \*车务已收价*\
       NVL(SO.INSURE_RECEIVED_AMOUNT, 0) INSURE_RECEIVED_AMOUNT, \*保险已收价*\
       这些新系统都合并成合同款了，所以不在查询
       */
       NVL(OD.CONTRACT_PRICE, 0) CONTRACT_PRICE, /*合同应收款*/
       NVL(OD.RECE_CONTRACT_PRICE, 0) RECE_CONTRACT_PRICE /*合同已收款*/
  FROM T_VE_BU_SALE_RETURN_ORDER A
 INNER JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR COL ON COL.CAR_CONFIG_ID=A.CAR_CONFIG_ID AND A.CAR_COLOR_ID=COL.CAR_COLOR_ID 
                                                and a.car_incolor_id=col.CAR_INCOLOR_ID
 INNER JOIN T_MDM_DLR_CUST_INFO D ON A.BUY_CUST_ID = D.DLR_CUST_NO
                                 AND D.IS_ENABLE = '1'
 INNER JOIN T_MDM_ORG_EMPLOYEE E ON A.SALE_EMP_ID = E.EMP_ID
              
 INNER JOIN T_VE_BU_SALE_ORDER_D OD ON A.SALE_ORDER_D_ID =
                                       OD.SALE_ORDER_D_ID
 INNER JOIN T_VE_BU_SALE_ORDER O ON OD.SALE_ORDER_ID = O.SALE_ORDER_ID
 INNER JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE=A.CAR_BRAND_CODE
 /* LEFT JOIN T_VE_BU_SALE_ORDER_ACCE AC ON A.SALE_ORDER_D_ID =
                                          AC.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AG ON A.SALE_ORDER_D_ID =
                                           AG.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_INSURE_SALE_ORDER SO ON A.SALE_ORDER_D_ID =
                                            SO.SALE_ORDER_D_ID*/
 WHERE 1 = 1 AND C.IS_ENABLE='1' AND COL.IS_ENABLE='1' AND OD.IS_ENABLE='1' AND D.IS_ENABLE='1' AND BRA.IS_ENABLE='1'
                        ");
            // Filters by the order's dealer O.DLR_ID, whereas QueryOrderForAudit filters by the
            // application's own ORDER_DLR_ID.
            query.Sql("DLR_ID", "  AND O.DLR_ID=@DLR_ID", DbDataType.VarChar);
            query.Sql("SALE_ORDER_RETRUN_ID", " AND A.SALE_ORDER_RETRUN_ID=@SALE_ORDER_RETRUN_ID", DbDataType.VarChar);
            query.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型ID*/", DbDataType.VarChar);
            // Uses query.Like, so VIN is compared with LIKE rather than with equality.
            query.Like("VIN", "   AND A.VIN like @VIN /*VIN*/");
            // Brand codes may be given as a comma list; they go through ToSqlInList rather than a
            // bound parameter because an IN list of variable length cannot be a single bind value.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                // Example: CAR_BRAND_CODE "B1, 'B2'" appends AND A.CAR_BRAND_CODE in ('B1','B2').
                // A value of only spaces passes the IsNullOrEmpty test and becomes in (''), which
                // in Oracle matches nothing because '' is null.
                query.Sql("   AND A.CAR_BRAND_CODE in (" + ToSqlInList(dicParam["CAR_BRAND_CODE"].ToString()) + ") /*品牌CODE*/");
            }
            // PHONE must equal the customer's stored phone exactly; no pattern matching is
            // applied.
            query.Sql("PHONE", "AND D.PHONE=@PHONE", DbDataType.VarChar);
            // IS_ENABLE applies to the application row only. The configuration, colour, detail,
            // customer and brand rows are already limited to enabled ones by the fixed WHERE.
            query.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.VarChar);
            // SALE_EMP_ID is bound as a single value, so IN (@SALE_EMP_ID) matches exactly one
            // employee ID, not a comma list.
            query.Sql("SALE_EMP_ID", "   AND A.SALE_EMP_ID IN (@SALE_EMP_ID) /*销售顾问ID*/", DbDataType.VarChar);
            query.Like("CUST_NAME", "   AND D.CUST_NAME LIKE @CUST_NAME /*客户名*/");
            query.Sql("RETURN_STATE", "   AND A.RETURN_STATE = @RETURN_STATE /*退订状态*/", DbDataType.VarChar);
            // BEGIN_DATE is inclusive from the start of that day and must be text in YYYY-MM-DD
            // form, or TO_DATE raises an error.
            query.Sql("BEGIN_DATE", "   AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD') /*开始日期*/", DbDataType.VarChar);
            // The end date is exclusive of the following day, so an application made at any time
            // on END_DATE is still included.
            query.Sql("END_DATE", "   AND A.APPLY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 /*结束日期*/", DbDataType.VarChar);
            // The contract code matches exactly here, while QueryContractCanReturn uses LIKE for
            // the same field.
            query.Sql("SALE_CONTRACT_CODE", "  AND OD.SALE_CONTRACT_CODE=@SALE_CONTRACT_CODE", DbDataType.VarChar);
            // Sorts newest applications first by creation time, not by APPLY_DATE. This must stay
            // after every filter fragment.
            query.Sql(" ORDER BY A.CREATED_DATE DESC");
            #endregion
            // QueryPage receives only dicParam and tran, so any paging settings have to travel in
            // dicParam. The result is the parser's dictionary, not a DataTable.
            return query.QueryPage(dicParam,tran);
        }

        /// <summary>
        /// 查询客户销退申请单
        /// </summary>
        public IDictionary<string, object> QuerySaleReturnOrder(IDictionary<string, string> dicParam)
        {
            #region sql
            // This overload repeats the SQL and filters of the transactional version text for text
            // and differs only in running without a transaction. A change to one must be copied to
            // the other, and to QuerySaleReturnOrderForReport, to keep their rows in step.
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT A.SALE_ORDER_RETRUN_ID, /*客户销退申请单ID*/
       OD.SALE_CONTRACT_CODE, /*销售合同*/
       O.SALE_ORDER_CODE,
       A.SALE_ORDER_RETURN_CODE, /*客户销退申号ID*/
       A.SALE_ORDER_TYPE, /*销退类型*/
       F_DB_GETLOOKVALUE('VE0031', A.SALE_ORDER_TYPE, '') SALE_ORDER_TYPE_CN, /*销退类型CN*/
       NVL(A.DISPOSAL_AMOUNT, 0) DISPOSAL_AMOUNT, /*罚金*/
       A.SALE_ORDER_NOTE, /*销退说明*/
       A.SALE_ORDER_D_ID, /*订单明细ID*/
       A.BUY_CUST_ID,
       D.CUST_NAME, /*客户名称*/
       D.PHONE, /*联系电话*/
       E.EMP_NAME, /*销售顾问*/
       A.SALE_ORDER_REASON, /*销退原因*/
       F_DB_GETLOOKVALUE('VE0032', A.SALE_ORDER_REASON, '') SALE_ORDER_REASON_CN, /*销退原因CN*/
       NVL(A.SALE_ORDER_FEE, 0) SALE_ORDER_FEE, /*销退金额*/
       NVL(A.RETURN_BUY_AMOUNT, 0) RETURN_BUY_AMOUNT, /*客户已交款*/
       A.VIN, /*VIN码*/
       OD.CAR_ID,
       C.CAR_CONFIG_CODE, /*车型配置编码*/
       COL.CAR_COLOR_CODE, /*车身颜色编码*/
       COL.CAR_COLOR_NAME, /*车身颜色*/
       COL.CAR_INCOLOR_CODE, /*内饰颜色编码*/
       COL.CAR_INCOLOR_NAME, /*内饰颜色*/
       C.SMALL_CAR_TYPE_CN, /*车型名*/
       C.SMALL_CAR_TYPE_CODE, /*车型CODE*/
       A.CAR_BRAND_CODE,
       BRA.CAR_BRAND_CN,
       C.CAR_CONFIG_ID,
       COL.CAR_COLOR_ID,
       COL.CAR_INCOLOR_ID,
       A.RETURN_STATE, /*销退单状态*/
       F_DB_GETLOOKVALUE('VE0033', A.RETURN_STATE, '') RETURN_STATE_CN, /*销退单状态*/
       A.APPLY_DATE, /*申请时间*/
       O.SALE_TYPE_ID, /*订单类型*/
       O.SALE_ORDER_ID,
       O.SALE_ORDER_DATE,
       OD.SALE_ORDER_STATE, /*订单状态*/
       F_DB_GETLOOKVALUE('VE0020', OD.SALE_ORDER_STATE, '') SALE_ORDER_STATE_CN, /*订单状态*/
       OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_O_D,
       OD.ABNORMAL_STATE,
       OD.ABNORMAL_TYPE,
       OD.SALE_ORDER_D_ID SALE_ORDER_D_ID_1, /*销售订单明细ID*/
       OD.SUB_SALE_ORDER_CODE,
       A.AUDIT_EMP_NO, /*审核人ID*/
       A.AUDIT_DATE, /*审核日期*/
       A.AUDIT_DESC, /*审核说明*/
       A.UPDATE_CONTROL_ID, /*并发控制ID*/
       OD.FACT_PRICE, /*车辆售价*/
       NVL(OD.RECEIVED_AMOUNT, 0) RECEIVED_AMOUNT, /*已收金额*/
       NVL(A.DLR_POINT_AMOUNT, 0) DLR_POINT_AMOUNT, /**/
       NVL(A.FACTORY_POINT_AMOUNT, 0) FACTORY_POINT_AMOUNT, /**/
       NVL(OD.CONSUME_CARD_AMOUNT, 0) CONSUME_CARD_AMOUNT, /*会员卡金额*/
     /* NVL(AC.SUM_DUE_AMOUNT, 0) SUM_DUE_AMOUNT, \*精品应收价*\
       NVL(AG.AGENT_DUE_AMOUNT, 0) AGENT_DUE_AMOUNT, \*车务应收价*\
       NVL(SO.INSURE_DUE_AMOUNT, 0) INSURE_DUE_AMOUNT, \*保险应收价*\
       NVL(AC.FACT_AMOUNT, 0) ACCE_FACT_AMOUNT, \*精品已收价*\
       NVL(AG.RECEIVED_AMOUNT, 0) AGENT_RECEIVED_AMOUNT, \*车务已收价*\
       NVL(SO.INSURE_RECEIVED_AMOUNT, 0) INSURE_RECEIVED_AMOUNT, \*保险已收价*\
       这些新系统都合并成合同款了，所以不在查询
       */
       NVL(OD.CONTRACT_PRICE, 0) CONTRACT_PRICE, /*合同应收款*/
       NVL(OD.RECE_CONTRACT_PRICE, 0) RECE_CONTRACT_PRICE /*合同已收款*/
  FROM T_VE_BU_SALE_RETURN_ORDER A
 INNER JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR COL ON COL.CAR_CONFIG_ID=A.CAR_CONFIG_ID AND A.CAR_COLOR_ID=COL.CAR_COLOR_ID 
                                                and a.car_incolor_id=col.CAR_INCOLOR_ID
 INNER JOIN T_MDM_DLR_CUST_INFO D ON A.BUY_CUST_ID = D.DLR_CUST_NO
                                 AND D.IS_ENABLE = '1'
 INNER JOIN T_MDM_ORG_EMPLOYEE E ON A.SALE_EMP_ID = E.EMP_ID
                               
 INNER JOIN T_VE_BU_SALE_ORDER_D OD ON A.SALE_ORDER_D_ID =
                                       OD.SALE_ORDER_D_ID
 INNER JOIN T_VE_BU_SALE_ORDER O ON OD.SALE_ORDER_ID = O.SALE_ORDER_ID
 INNER JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE=A.CAR_BRAND_CODE
 /* LEFT JOIN T_VE_BU_SALE_ORDER_ACCE AC ON A.SALE_ORDER_D_ID =
                                          AC.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AG ON A.SALE_ORDER_D_ID =
                                           AG.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_INSURE_SALE_ORDER SO ON A.SALE_ORDER_D_ID =
                                            SO.SALE_ORDER_D_ID*/
 WHERE 1 = 1 AND C.IS_ENABLE='1' AND COL.IS_ENABLE='1' AND OD.IS_ENABLE='1' AND D.IS_ENABLE='1' AND BRA.IS_ENABLE='1'
                        ");
            query.Sql("DLR_ID", "  AND O.DLR_ID=@DLR_ID", DbDataType.VarChar);
            query.Sql("SALE_ORDER_RETRUN_ID", " AND A.SALE_ORDER_RETRUN_ID=@SALE_ORDER_RETRUN_ID", DbDataType.VarChar);
            query.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型ID*/", DbDataType.VarChar);
            query.Like("VIN", "   AND A.VIN like @VIN /*VIN*/");
            // Same comma-list handling as the transactional overload, through ToSqlInList.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                query.Sql("   AND A.CAR_BRAND_CODE in (" + ToSqlInList(dicParam["CAR_BRAND_CODE"].ToString()) + ") /*品牌CODE*/");
            }
            // PHONE is matched exactly against the enabled customer row joined as D.
            query.Sql("PHONE", "AND D.PHONE=@PHONE", DbDataType.VarChar);
            query.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.VarChar);
            query.Sql("SALE_EMP_ID", "   AND A.SALE_EMP_ID IN (@SALE_EMP_ID) /*销售顾问ID*/", DbDataType.VarChar);
            query.Like("CUST_NAME", "   AND D.CUST_NAME LIKE @CUST_NAME /*客户名*/");
            query.Sql("RETURN_STATE", "   AND A.RETURN_STATE = @RETURN_STATE /*退订状态*/", DbDataType.VarChar);
            query.Sql("BEGIN_DATE", "   AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD') /*开始日期*/", DbDataType.VarChar);
            // With END_DATE equal to BEGIN_DATE, the range covers that one whole day, because the
            // upper bound is the next day's midnight.
            query.Sql("END_DATE", "   AND A.APPLY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 /*结束日期*/", DbDataType.VarChar);
            query.Sql("SALE_CONTRACT_CODE", "  AND OD.SALE_CONTRACT_CODE=@SALE_CONTRACT_CODE", DbDataType.VarChar);
            query.Sql(" ORDER BY A.CREATED_DATE DESC");
            #endregion
            // Without a transaction, reads go through whatever connection the parser uses when no
            // tran is given.
            return query.QueryPage(dicParam);
        }


        /// <summary>
        /// 查询客户销退申请单
        /// </summary>
        public DataTable QuerySaleReturnOrderForReport(IDictionary<string, string> dicParam)
        {
            #region sql
            SqlQueryParser query = new SqlQueryParser();
            // Returns the same rows as QuerySaleReturnOrder for the same dicParam, because the
            // joins, fixed conditions, filters and ordering are identical. Only display columns
            // are kept: codes appear as lookup text, and IDs and concurrency tokens are left out.
            query.Sql(@"SELECT OD.SALE_CONTRACT_CODE, /*销售合同*/
       O.SALE_ORDER_CODE,
       A.SALE_ORDER_RETURN_CODE, /*客户销退申号ID*/
       F_DB_GETLOOKVALUE('VE0031', A.SALE_ORDER_TYPE, '') SALE_ORDER_TYPE_CN, /*销退类型CN*/
       NVL(A.DISPOSAL_AMOUNT, 0) DISPOSAL_AMOUNT, /*罚金*/
       A.SALE_ORDER_NOTE, /*销退说明*/
       D.CUST_NAME, /*客户名称*/
       D.PHONE, /*联系电话*/
       E.EMP_NAME, /*销售顾问*/
       F_DB_GETLOOKVALUE('VE0032', A.SALE_ORDER_REASON, '') SALE_ORDER_REASON_CN, /*销退原因CN*/
       A.VIN, /*VIN码*/ 
       COL.CAR_COLOR_NAME, /*车身颜色*/
       COL.CAR_INCOLOR_NAME, /*内饰颜色*/
       C.SMALL_CAR_TYPE_CN, /*车型名*/
       C.SMALL_CAR_TYPE_CODE, /*车型CODE*/
       BRA.CAR_BRAND_CN,
       F_DB_GETLOOKVALUE('VE0033', A.RETURN_STATE, '') RETURN_STATE_CN, /*销退单状态*/
       A.APPLY_DATE, /*申请时间*/
       F_DB_GETLOOKVALUE('VE0020', OD.SALE_ORDER_STATE, '') SALE_ORDER_STATE_CN, /*订单状态*/
       OD.FACT_PRICE, /*车辆售价*/
       NVL(OD.CONTRACT_PRICE, 0) CONTRACT_PRICE, /*合同应收款*/
       NVL(OD.RECE_CONTRACT_PRICE, 0) RECE_CONTRACT_PRICE /*合同已收款*/
  FROM T_VE_BU_SALE_RETURN_ORDER A
 INNER JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR COL ON COL.CAR_CONFIG_ID=A.CAR_CONFIG_ID AND A.CAR_COLOR_ID=COL.CAR_COLOR_ID 
                                                and a.car_incolor_id=col.CAR_INCOLOR_ID
 INNER JOIN T_MDM_DLR_CUST_INFO D ON A.BUY_CUST_ID = D.DLR_CUST_NO
                                 AND D.IS_ENABLE = '1'
 INNER JOIN T_MDM_ORG_EMPLOYEE E ON A.SALE_EMP_ID = E.EMP_ID
                     
 INNER JOIN T_VE_BU_SALE_ORDER_D OD ON A.SALE_ORDER_D_ID =
                                       OD.SALE_ORDER_D_ID
 INNER JOIN T_VE_BU_SALE_ORDER O ON OD.SALE_ORDER_ID = O.SALE_ORDER_ID
 INNER JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE=A.CAR_BRAND_CODE
  /* LEFT JOIN T_VE_BU_SALE_ORDER_ACCE AC ON A.SALE_ORDER_D_ID =
                                          AC.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AG ON A.SALE_ORDER_D_ID =
                                           AG.SALE_ORDER_D_ID
  LEFT JOIN T_VE_BU_INSURE_SALE_ORDER SO ON A.SALE_ORDER_D_ID =
                                            SO.SALE_ORDER_D_ID*/
 WHERE 1 = 1 AND C.IS_ENABLE='1' AND COL.IS_ENABLE='1' AND OD.IS_ENABLE='1' AND D.IS_ENABLE='1' AND BRA.IS_ENABLE='1'
                        ");
            // Same dealer filter as the list queries, on the order's dealer rather than the
            // application's ORDER_DLR_ID.
            query.Sql("DLR_ID", "  AND O.DLR_ID=@DLR_ID", DbDataType.VarChar);
            query.Sql("SALE_ORDER_RETRUN_ID", " AND A.SALE_ORDER_RETRUN_ID=@SALE_ORDER_RETRUN_ID", DbDataType.VarChar);
            query.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型ID*/", DbDataType.VarChar);
            query.Like("VIN", "   AND A.VIN like @VIN /*VIN*/");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                query.Sql("   AND A.CAR_BRAND_CODE in (" + ToSqlInList(dicParam["CAR_BRAND_CODE"].ToString()) + ") /*品牌CODE*/");
            }
            query.Sql("PHONE", "AND D.PHONE=@PHONE", DbDataType.VarChar);
            query.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.VarChar);
            query.Sql("SALE_EMP_ID", "   AND A.SALE_EMP_ID IN (@SALE_EMP_ID) /*销售顾问ID*/", DbDataType.VarChar);
            query.Like("CUST_NAME", "   AND D.CUST_NAME LIKE @CUST_NAME /*客户名*/");
            query.Sql("RETURN_STATE", "   AND A.RETURN_STATE = @RETURN_STATE /*退订状态*/", DbDataType.VarChar);
            query.Sql("BEGIN_DATE", "   AND A.APPLY_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD') /*开始日期*/", DbDataType.VarChar);
            query.Sql("END_DATE", "   AND A.APPLY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 /*结束日期*/", DbDataType.VarChar);
            query.Sql("SALE_CONTRACT_CODE", "  AND OD.SALE_CONTRACT_CODE=@SALE_CONTRACT_CODE", DbDataType.VarChar);
            query.Sql(" ORDER BY A.CREATED_DATE DESC");
            #endregion
            // Query is used rather than QueryPage, so no page size is applied and a broad filter
            // returns the whole set in one DataTable.
            return query.Query(dicParam);
        }


        /// <summary>
        /// 查询可以销退的DataTable
        /// </summary>
        public DataTable QueryContractCanReturn(IDictionary<string, string> dicParam)
        {
            // RECEIVED_STATE classifies contract money. A receipt of 0 or null gives '0', a
            // receipt above 0 but below CONTRACT_PRICE gives '1', and an equal receipt gives '2'.
            // Example: contract 100000 with 30000 received gives '1'. A receipt above the contract
            // price, or a positive receipt with a null contract price, matches no branch and
            // yields null. Accessory amounts come from subquery TT, which sums enabled accessory
            // rows per order detail, so several accessory rows collapse into one total.
            SqlQueryParser query = new SqlQueryParser();
            // Lists contract lines that can still be returned. The line must be in state 04 or 05,
            // not in a pending favour flow (null treated as 9), have no abnormal type or state,
            // and belong to sale type 1, 2 or 6. The optional filters below only narrow this set.
            query.Sql(@"SELECT /*+LEADING(M)*/
                                DLR.DLR_FULL_NAME, /*专营店名*/
                                O.SALE_TYPE_ID, /*销售类型*/
                                F_DB_GETLOOKVALUE('VE0026', O.SALE_TYPE_ID, '') SALE_TYPE_CN, /*订单类型CN*/
                                O.DLR_ID,
                                O.BUY_CUST_ID, /*购车客户ID*/
                                O.CA_EMP_ID, /*销售顾问ID  1.外观2.价格*/
                                O.SALE_ORDER_CODE, /*订单编号*/
                                OD.SALE_ORDER_D_ID, /*SALE_ORDER_D_ID*/
                                OD.SALE_CONTRACT_CODE, /*合同编号*/
                                OD.SUB_SALE_ORDER_CODE, /*SUB_SALE_ORDER_CODE*/
                                CU.DLR_CUST_NO, /*客户ID*/
                                CU.CUST_NAME, /*客户名*/
                                CU.CRED_NO, /*身份证号*/
                                CU.PHONE, /*电话*/
                                OD.SALE_DLR_ID, /*出售专营店ID*/
                                OD.DELIVERY_DLR_ID, /*交货专营店ID*/
                                OD.VIN, /*VIN*/
                                OD.SALE_ORDER_STATE, /*订单状态*/
                                F_DB_GETLOOKVALUE('VE0020', OD.SALE_ORDER_STATE, '') SALE_ORDER_STATE_CN, /*订单状态CN*/
                                OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_O_D,
                                CI.CAR_CONFIG_ID, /*车型ID*/
                                CI.CAR_CONFIG_CODE, /*车型CODE*/
                                CI.SMALL_CAR_TYPE_CN, /*车型小类*/
                                CI.CAR_SERIES_CODE, /*车系*/
                                CI.CAR_COLOR_NAME, /*车色*/
                                CI.CAR_INCOLOR_NAME, /*内色*/
                                CI.CAR_COLOR_ID, /*CAR_COLOR_ID*/
                                CI.CAR_INCOLOR_ID, /*CAR_INCOLOR_ID*/
                                CI.SMALL_CAR_TYPE_CODE,
                                DC.ENGINE_NO, /*发动机号*/
                                DC.QUALIFIED_CERT_NO, /*合格证号*/
                                OD.PRE_DELIVER_DATE, /*预交车日期*/
                                OD.CONTRACT_PRICE CONTRACT_AMOUNT, /*合同金额*/
                                OD.RECE_CONTRACT_PRICE, /*已收合同款*/
                                OD.CONTRACT_PRICE, /*合同应收金额*/
                                CASE
                                WHEN NVL(OD.RECE_CONTRACT_PRICE, 0) = 0 THEN
                                '0'
                                WHEN (NVL(OD.RECE_CONTRACT_PRICE, 0) > 0 AND
                                    NVL(OD.RECE_CONTRACT_PRICE, 0) < OD.CONTRACT_PRICE) THEN
                                '1'
                                WHEN NVL(OD.RECE_CONTRACT_PRICE, 0) = OD.CONTRACT_PRICE THEN
                                '2'
                                END RECEIVED_STATE, /*收款状态*/
                                CASE
                                WHEN NVL(OD.RECE_CONTRACT_PRICE, 0) = 0 THEN
                                '未收款'
                                WHEN (NVL(OD.RECE_CONTRACT_PRICE, 0) > 0 AND
                                    NVL(OD.RECE_CONTRACT_PRICE, 0) < OD.CONTRACT_PRICE) THEN
                                '收款中'
                                WHEN NVL(OD.RECE_CONTRACT_PRICE, 0) = OD.CONTRACT_PRICE THEN
                                '已收款'
                                END RECEIVED_STATE_CN, /*收款状态CN*/
                                NVL(OD.RECEIVED_DESPOIST, 0) RECEIVED_DESPOIST, /*已收订金*/
                                NVL(OD.FACT_PRICE, 0) FACT_PRICE, /*实售价格*/
                                NVL(OD.RECEIVED_AMOUNT, 0) RECEIVED_AMOUNT, /*已收金额*/
                                NVL(TT.AC_SUM_DUE_AMOUNT, 0) SUM_DUE_AMOUNT, /*应收精品款*/
                                NVL(TT.AC_FACT_AMOUNT, 0) AC_FACT_AMOUNT, /*实收精品款*/
                                NVL(AG.AGENT_DUE_AMOUNT, 0) AGENT_DUE_AMOUNT, /*应收车务*/
                                NVL(AG.RECEIVED_AMOUNT, 0) AGENT_RECEIVED_AMOUNT, /*实收车务*/
                                NVL(SO.INSURE_DUE_AMOUNT, 0) INSURE_DUE_AMOUNT, /*应收保险*/
                                NVL(SO.INSURE_RECEIVED_AMOUNT, 0) INSURE_RECEIVED_AMOUNT, /*实收保险*/
                                NVL(OD.DLR_POINT_AMOUNT, 0) DLR_POINT_AMOUNT, /*DLR积分金额*/
                                NVL(OD.FACTORY_POINT_AMOUNT, 0) FACTORY_POINT_AMOUNT, /*主机厂积分金额*/
                                NVL(OD.CONSUME_CARD_AMOUNT, 0) CONSUME_CARD_AMOUNT, /*会员卡金额*/
                                OD.CAR_BRAND_CODE, /*品牌CODE*/
                                O.SALE_ORDER_DATE, /*下单日期*/
                                OD.MODIFIER, /*修改人*/
                                OD.LAST_UPDATED_DATE, /*最后更新日期*/
                                FA.FAVO_STATE, /*优惠状态*/
                                EMP.EMP_NAME /*顾问名*/,
                                NVL(coupon_amount,0) coupon_amount  /*优惠券金额*/
                                FROM T_VE_BU_SALE_ORDER O
                                INNER JOIN T_VE_BU_SALE_ORDER_D OD ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                                INNER JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = O.BUY_CUST_ID
                                                                AND CU.IS_ENABLE = '1'
                                INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR CI ON CI.CAR_CONFIG_ID =
                                                                            OD.CAR_CONFIG_ID
                                                                        AND CI.CAR_COLOR_ID =
                                                                            OD.CAR_COLOR_ID
                                                                        AND CI.CAR_COLOR_ID =
                                                                            OD.CAR_COLOR_ID
                                                                        AND CI.CAR_INCOLOR_ID =
                                                                            OD.CAR_INCOLOR_ID
                                INNER JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = O.DLR_ID
                                INNER JOIN T_MDM_DLR_CAR DC ON DC.CAR_ID = OD.CAR_ID
                                                        AND DC.IS_ENABLE = '1'
                                INNER JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = O.CA_EMP_ID
                                LEFT JOIN (SELECT OD.SALE_ORDER_D_ID,
                                                SUM(AC.SUM_DUE_AMOUNT) AC_SUM_DUE_AMOUNT,
                                                SUM(AC.FACT_AMOUNT) AC_FACT_AMOUNT
                                            FROM T_VE_BU_SALE_ORDER_D OD
                                            LEFT JOIN T_VE_BU_SALE_ORDER_ACCE AC ON AC.SALE_ORDER_D_ID =
                                                                                    OD.SALE_ORDER_D_ID
                                                                                AND OD.IS_ENABLE = '1'
                                                                                AND AC.IS_ENABLE = '1'
                                            GROUP BY OD.SALE_ORDER_D_ID) TT

                            ON TT.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
                                LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AG ON AG.SALE_ORDER_D_ID =
                                                                        OD.SALE_ORDER_D_ID
                                                                    AND AG.IS_ENABLE = '1'
                                LEFT JOIN T_VE_BU_INSURE_SALE_ORDER SO ON SO.SALE_ORDER_D_ID =
                                                                        OD.SALE_ORDER_D_ID
                                                                    AND SO.IS_ENABLE = '1'
                                LEFT JOIN T_VE_BU_SALE_ORDER_FAVO FA ON FA.SALE_ORDER_D_ID =
                                                                        OD.SALE_ORDER_D_ID
                                                                    AND FA.IS_ENABLE = '1'
                                LEFT join (select sale_order_id,dlr_id, sum(t.coupon_amount) coupon_amount
                                            from T_VE_BU_COUPON_USE t
                                            group by sale_order_id, dlr_id) cp on cp.sale_order_id = o.sale_order_id
                                                                            and cp.dlr_id = o.dlr_id
                                WHERE OD.SALE_ORDER_STATE IN ('04', '05')
                                AND NVL(OD.FAVO_APPLY_STATE, '9') IN ('1', '2', '9') /*无进入优惠流程*/
                                AND OD.IS_ENABLE = '1'
                                AND NVL(OD.ABNORMAL_STATE, 0) = '0'
                                AND NVL(OD.ABNORMAL_TYPE, 0) = '0'
                                AND O.SALE_TYPE_ID IN ('1', '2', '6') ");
            // Limits rows to the order's dealer, not to the detail's SALE_DLR_ID or
            // DELIVERY_DLR_ID, which are returned as separate columns.
            query.Sql("DLR_ID", "   AND O.DLR_ID = @DLR_ID /*专营店ID*/", DbDataType.VarChar);
            query.Like("CUST_NAME", "   AND CU.CUST_NAME LIKE @CUST_NAME /*客户名*/");
            query.Like("VIN", "   AND OD.VIN LIKE @VIN /*VIN*/");
            // SALE_ORDER_CODE must match exactly, while SALE_CONTRACT_CODE below is matched with
            // LIKE.
            query.Sql("SALE_ORDER_CODE", "   AND O.SALE_ORDER_CODE = @SALE_ORDER_CODE /*订单编号*/", DbDataType.VarChar);
            query.Sql("SALE_ORDER_D_ID", "   AND OD.SALE_ORDER_D_ID = @SALE_ORDER_D_ID /*订单明细ID，可用于打印合同*/", DbDataType.VarChar);
            query.Like("SALE_CONTRACT_CODE", "   AND OD.SALE_CONTRACT_CODE LIKE @SALE_CONTRACT_CODE /*合同编号*/");
            // The list can only narrow the fixed IN ('1','2','6'), because both conditions must
            // hold. SALE_TYPE_ID "1,3" keeps type 1 only, and "3" alone returns no rows.
            if (dicParam.ContainsKey("SALE_TYPE_ID") && !string.IsNullOrEmpty(dicParam["SALE_TYPE_ID"].ToString()))
            {
                query.Sql("   AND O.SALE_TYPE_ID IN (" + ToSqlInList(dicParam["SALE_TYPE_ID"].ToString()) + ") /*销售类型*/");
            }
            // Narrows detail states the same way: anything outside '04' and '05' cannot match, so
            // "05,06" behaves like "05".
            if (dicParam.ContainsKey("SALE_ORDER_STATE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()))
            {
                query.Sql("   AND OD.SALE_ORDER_STATE IN (" + ToSqlInList(dicParam["SALE_ORDER_STATE"].ToString()) + ") /*订单状态*/");
            }
            // Filters by the adviser's name on the joined employee row. It can be combined with
            // CA_EMP_ID below, which filters the same adviser by ID.
            if (dicParam.ContainsKey("EMP_NAME") && !string.IsNullOrEmpty(dicParam["EMP_NAME"].ToString()))
            {
                query.Like("EMP_NAME", "   AND EMP.EMP_NAME LIKE @EMP_NAME /*销售顾问*/");
            }
            // RECEIVED_STATE is bound as a value and compared with the same receipt-state
            // expression as the selected RECEIVED_STATE column ('0', '1' or '2').
            query.Sql("RECEIVED_STATE", "   AND (CASE WHEN NVL(OD.RECE_CONTRACT_PRICE, 0) = 0 THEN '0' WHEN (NVL(OD.RECE_CONTRACT_PRICE, 0) > 0 AND NVL(OD.RECE_CONTRACT_PRICE, 0) < OD.CONTRACT_PRICE) THEN '1' WHEN NVL(OD.RECE_CONTRACT_PRICE, 0) = OD.CONTRACT_PRICE THEN '2' END) = @RECEIVED_STATE /*收款情况*/", DbDataType.VarChar);
            query.Sql("CA_EMP_ID", "   AND O.CA_EMP_ID = @CA_EMP_ID /*销售顾问ID*/", DbDataType.VarChar);
            // Car type codes are matched against the colour view's SMALL_CAR_TYPE_CODE, with the
            // same quoting as the other lists.
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CODE"].ToString()))
            {
                query.Sql("   AND CI.SMALL_CAR_TYPE_CODE IN (" + ToSqlInList(dicParam["SMALL_CAR_TYPE_CODE"].ToString()) + ") /*车型CODE*/");
            }
            if (dicParam.ContainsKey("FAVO_STATE") && !string.IsNullOrEmpty(dicParam["FAVO_STATE"].ToString()))
            {
                // Lines with no favour record are always kept, whatever states are requested.
                query.Sql("   AND (FA.FAVO_STATE IS NULL OR FA.FAVO_STATE IN (" + ToSqlInList(dicParam["FAVO_STATE"].ToString()) + ")) /*优惠情况*/");
            }
            // SALE_ORDER_DATE_BEG and SALE_ORDER_DATE_END expect YYYY/MM/DD text, while
            // SALE_BEGIN_DATE and SALE_END_DATE below expect YYYY-MM-DD. When both pairs are given
            // both ranges apply, so the result is their overlap. Each end bound adds one day, so
            // the whole end day is included.
            query.Sql("SALE_ORDER_DATE_BEG", "   AND O.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_BEG, 'YYYY/MM/DD') /*下单起始日期*/", DbDataType.VarChar);
            query.Sql("SALE_ORDER_DATE_END", "   AND O.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY/MM/DD') + 1 /*下单结束日期*/", DbDataType.VarChar);
            // HAS_ACCE, HAS_AGENT and HAS_INSURE accept '1' to require a matching row and '0' to
            // require its absence; any other value filters out every row.
            query.Sql("HAS_ACCE", "   AND (('1' = @HAS_ACCE AND TT.AC_SUM_DUE_AMOUNT IS NOT NULL) OR ('0' = @HAS_ACCE AND TT.AC_SUM_DUE_AMOUNT IS NULL)) /*是否精品*/", DbDataType.VarChar);
            // AG is joined directly, so '0' matches a detail with no agent row and also one whose
            // agent row has a null AGENT_DUE_AMOUNT; SO and HAS_INSURE behave the same way. TT
            // holds a row for every detail, and its sum is null only when the detail has no
            // enabled accessory row with an amount.
            query.Sql("HAS_AGENT", "   AND (('1' = @HAS_AGENT AND AG.AGENT_DUE_AMOUNT IS NOT NULL) OR ('0' = @HAS_AGENT AND AG.AGENT_DUE_AMOUNT IS NULL)) /*是否车务*/", DbDataType.VarChar);
            query.Sql("HAS_INSURE", "   AND (('1' = @HAS_INSURE AND SO.INSURE_DUE_AMOUNT IS NOT NULL) OR ('0' = @HAS_INSURE AND SO.INSURE_DUE_AMOUNT IS NULL)) /*是否保险*/", DbDataType.VarChar);
            query.Sql("SALE_BEGIN_DATE", "   AND O.SALE_ORDER_DATE >= TO_DATE(@SALE_BEGIN_DATE, 'YYYY-MM-DD') /*下单起始日期*/", DbDataType.VarChar);
            query.Sql("SALE_END_DATE", "   AND O.SALE_ORDER_DATE < TO_DATE(@SALE_END_DATE, 'YYYY-MM-DD') + 1 /*下单结束日期*/", DbDataType.VarChar);

            // Called without a transaction. The coupon subquery sums coupon use per order and
            // dealer, so each detail line of an order shows the whole order's coupon total. The
            // agent, insurance and favour joins are not grouped, so a detail with two such rows
            // appears twice.
            return query.Query(dicParam);
        }

        /// <summary>
        /// Sets the abnormal type and state of one sale order detail. The string array names the
        /// dicParam entries bound to the statement's placeholders and lists exactly the five the
        /// SQL uses.
        /// </summary>
        public int UpdateSaleOrderState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Optimistic concurrency: the row matches only while UPDATE_CONTROL_ID equals the
            // value read earlier, and SYS_GUID() then replaces it so any other reader's stale
            // token no longer matches.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D B
              SET B.ABNORMAL_TYPE=@ABNORMAL_TYPE,/*异常类型*/
              B.ABNORMAL_STATE=@ABNORMAL_STATE,/*异常状态*/
              B.LAST_UPDATED_DATE=SYSDATE,
              MODIFIER=@MODIFIER/*更新人*/,
              UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SALE_ORDER_D_ID=@SALE_ORDER_D_ID/*订单明细ID*/
              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID/*更新标志*/"
              , dicParam, tran, new string[] { "ABNORMAL_TYPE", "ABNORMAL_STATE", "MODIFIER","SALE_ORDER_D_ID","UPDATE_CONTROL_ID"}
            );
            // Zero affected rows means the detail changed since it was read or the ID does not
            // exist; both are reported as a ConcurrencyException.
            if (result <= 0)
            {
                // Throwing does not end the transaction; nothing here rolls back tran, so that is
                // left to the caller.
                throw new ConcurrencyException();
            }
            return result;
        }
        
        /// <summary>
        /// Inserts one return application. SALE_ORDER_RETRUN_ID and SALE_ORDER_RETURN_CODE are
        /// taken from dicParam rather than generated in SQL, so the caller supplies them.
        /// ORDER_DLR_ID is written here and is the column QueryOrderForAudit filters on.
        /// </summary>
        public int AddSaleReturnOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A missing or empty RETURNED_TOTAL defaults to "0" and a missing APPLY_DATE defaults
            // to today as yyyy-MM-dd. This matches the TO_DATE format in the insert, and both
            // defaults are written back into the caller's dictionary.
            if (!dicParam.ContainsKey("RETURNED_TOTAL") || string.IsNullOrEmpty(dicParam["RETURNED_TOTAL"]))
            {
                dicParam["RETURNED_TOTAL"] = "0";
            }
            if (!dicParam.ContainsKey("APPLY_DATE") || string.IsNullOrEmpty(dicParam["APPLY_DATE"]))
            {
                // This default uses the application server's clock, while update times in this
                // class come from the database's SYSDATE or SYSTIMESTAMP. Near midnight the two
                // can fall on different days.
                dicParam["APPLY_DATE"] =DateTime.Now.ToString("yyyy-MM-dd");
            }

            // MODIFIER is bound to both CREATOR and MODIFIER, so the creating user is also
            // recorded as the last updater. No UPDATE_CONTROL_ID is supplied here, so any initial
            // token comes from the table itself.
            int result = SqlQueryParser.Update(@" INSERT INTO T_VE_BU_SALE_RETURN_ORDER A /*客户销退申请单*/
                (A.SALE_ORDER_RETRUN_ID,
                 A.SALE_ORDER_RETURN_CODE,
                 A.SALE_ORDER_TYPE,
                 A.SALE_ORDER_REASON,
                 A.SALE_ORDER_NOTE,
                 A.SALE_ORDER_FEE,
                 A.RETURN_STATE,
                 A.DISPOSAL_AMOUNT,/*DISPOSAL_AMOUNT:罚金*/
                 A.CREATOR,/*CREATOR:创建人*/
                 A.MODIFIER,/*MODIFIER:最后更新人员*/
								 A.BUY_CUST_ID,/*购车客户ID*/
								 A.SALE_EMP_ID,/*销售顾问ID  1.外观2.价格*/
								 A.APPLY_DATE,
								 A.VIN,
								 A.CAR_CONFIG_ID,
								 A.CAR_COLOR_ID,
								 A.CAR_INCOLOR_ID,
								 A.CAR_BRAND_CODE,
								 A.RETURNED_TOTAL,
                                    A.SALE_ORDER_D_ID,A.DELIVERY_DLR_ID,A.ORDER_DLR_ID)
              VALUES
                (@SALE_ORDER_RETRUN_ID,
                 @SALE_ORDER_RETURN_CODE,
                 @SALE_ORDER_TYPE,
                 @SALE_ORDER_REASON,
                 @SALE_ORDER_NOTE,
                 @SALE_ORDER_FEE,
                 @RETURN_STATE,
                 @DISPOSAL_AMOUNT,/*DISPOSAL_AMOUNT:罚金*/
                 @MODIFIER,/*CREATOR:创建人*/
                 @MODIFIER,/*MODIFIER:最后更新人员*/
								 @BUY_CUST_ID,/*购车客户ID*/
								 @SALE_EMP_ID,/*销售顾问ID  1.外观2.价格*/
								 TO_DATE(@APPLY_DATE,'YYYY-MM-DD'),
								 @VIN,
								 @CAR_CONFIG_ID,
								 @CAR_COLOR_ID,
								 @CAR_INCOLOR_ID,
								 @CAR_BRAND_CODE,
								 @RETURNED_TOTAL,
                                @SALE_ORDER_D_ID,@DELIVERY_DLR_ID,@ORDER_DLR_ID)"
                                , dicParam, tran,
                                new string[] 
                                { 
                                    "SALE_ORDER_RETRUN_ID",
                              "SALE_ORDER_RETURN_CODE",
                              "SALE_ORDER_TYPE",
                              "SALE_ORDER_REASON",
                              "SALE_ORDER_NOTE",
                              "SALE_ORDER_FEE",
                              "RETURN_STATE",
                              "DISPOSAL_AMOUNT",
                              "MODIFIER",
                              "BUY_CUST_ID",
                              "SALE_EMP_ID",
                              "APPLY_DATE",
                              "VIN",
                              "CAR_CONFIG_ID",
                              "CAR_COLOR_ID",
                              "CAR_INCOLOR_ID",
                              "CAR_BRAND_CODE",
                              "RETURNED_TOTAL",
                              "SALE_ORDER_D_ID","DELIVERY_DLR_ID","ORDER_DLR_ID"
                                }
                            );
            // An insert affecting no rows is reported as a ConcurrencyException, as the updates
            // are.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// Appends one order log row. SALE_ORDER_LOG_ID comes from the caller, and OPERATOR is
        /// bound separately from MODIFIER, so the recorded operator can differ from the creator.
        /// </summary>
        public int InsertSaleOrderLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // OPERATE_DATE is taken from the database clock (SYSDATE) and not from the caller.
            // MODIFIER fills both CREATOR and MODIFIER, which is why it appears twice in the
            // parameter list.
            int result = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_LOG(
              SALE_ORDER_LOG_ID,/*LOG_ID*/
              SALE_ORDER_D_ID,/*订单详细ID*/
              SALE_ORDER_CODE,/*订单编号*/
              SUB_SALE_ORDER_CODE,/*二级销售单编号*/
              CAR_CONFIG_ID,/*车配置ID*/
              CAR_COLOR_ID,/*车色ID*/
              CAR_INCOLOR_ID,/*内色ID*/
              VIN,/*VIN*/
              OPERATE_TYPE,/*操作类型*/
              OPERATE_DATE,/*操作日期*/
              OPERATOR,/*操作员*/
              BUY_CUST_ID,/*客户ID*/
              DLR_ID,/*DLR_ID*/
              CAR_BRAND_CODE,/*品脾CODE*/
              CREATOR,/*CREATOR*/
              MODIFIER/*MODIFIER*/
              )
              VALUES
              (
              @SALE_ORDER_LOG_ID,/*LOG_ID*/
              @SALE_ORDER_D_ID,/*订单详细ID*/
              @SALE_ORDER_CODE,/*订单编号*/
              @SUB_SALE_ORDER_CODE,/*二级销售单编号*/
              @CAR_CONFIG_ID,/*车配置ID*/
              @CAR_COLOR_ID,/*车色ID*/
              @CAR_INCOLOR_ID,/*内色ID*/
              @VIN,/*VIN*/
              @OPERATE_TYPE,/*操作类型*/
              SYSDATE,/*操作日期*/
              @OPERATOR,/*操作员*/
              @BUY_CUST_ID,/*客户ID*/
              @DLR_ID,/*DLR_ID*/
              @CAR_BRAND_CODE,/*品脾CODE*/
              @MODIFIER,/*CREATOR*/
              @MODIFIER/*MODIFIER*/
              )"
              , dicParam, tran,
                                new string[] 
                                { 
                                    "SALE_ORDER_LOG_ID",
                              "SALE_ORDER_D_ID",
                              "SALE_ORDER_CODE",
                              "SUB_SALE_ORDER_CODE",
                              "CAR_CONFIG_ID",
                              "CAR_COLOR_ID",
                              "CAR_INCOLOR_ID",
                              "VIN",
                              "OPERATE_TYPE",
                              "OPERATOR",
                              "BUY_CUST_ID",
                              "DLR_ID",
                              "CAR_BRAND_CODE",
                              "MODIFIER",
                              "MODIFIER"
                                }
                            );
            if (result <= 0)
            {
                // A log insert that reports no rows is raised as a ConcurrencyException, even
                // though no token is checked in this statement.
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// There is no IS_ENABLE or RETURN_STATE test, so any application whose token matches can
        /// be edited. APPLY_DATE keeps the value written at insert; only LAST_UPDATED_DATE moves to
        /// SYSDATE.
        /// </summary>
        public int UpdateSaleReturnOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only the editable application fields are changed here; state and audit fields belong
            // to AuditSaleReturnOrder. The UPDATE_CONTROL_ID match rejects edits made from a stale
            // read.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_RETURN_ORDER A /*客户销退申请单*/
                 SET A.SALE_ORDER_REASON = @SALE_ORDER_REASON, /*销退原因*/
                     A.SALE_ORDER_NOTE   = @SALE_ORDER_NOTE, /*销退说明*/
                     A.SALE_ORDER_FEE    = @SALE_ORDER_FEE, /*销退金额*/
                     A.DISPOSAL_AMOUNT   = @DISPOSAL_AMOUNT, /*罚金*/
                     A.SALE_ORDER_TYPE=@SALE_ORDER_TYPE,/*消退类型*/
                     A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*申请时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID()
              WHERE 1 = 1 
              AND A.SALE_ORDER_RETRUN_ID = @SALE_ORDER_RETRUN_ID 
              AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                dicParam, tran, new string[] {"SALE_ORDER_TYPE", "SALE_ORDER_REASON", "SALE_ORDER_NOTE", "SALE_ORDER_FEE", "DISPOSAL_AMOUNT", "MODIFIER", "SALE_ORDER_RETRUN_ID", "UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                // A stale UPDATE_CONTROL_ID raises here, so the application must be read again to
                // get the new token before another attempt.
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// Moving RETURN_STATE away from '2' removes the application from QueryOrderForAudit.
        /// Setting IS_ENABLE to '0' hides its reason and note from QuerySaleReturnApplyForPrint,
        /// which joins only enabled applications. SALE_ORDER_FEE and DISPOSAL_AMOUNT are written
        /// from dicParam on every call, so the caller must pass the current values even when they
        /// do not change.
        /// </summary>
        public int AuditSaleReturnOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The audit sets state, IS_ENABLE and the auditor in one statement. AUDIT_EMP_NO takes
            // the MODIFIER value, so the auditor and the last updater are always the same user. It
            // can also overwrite the penalty and return amounts decided at audit time.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_RETURN_ORDER A /*客户销退申请单*/
                 SET A.RETURN_STATE      = @RETURN_STATE, /*销退状态*/
                     A.AUDIT_EMP_NO      = @MODIFIER, /*审核人员*/
                     A.AUDIT_DATE        = SYSDATE, /*审核时间*/
                    A.IS_ENABLE=@IS_ENABLE,
                     A.AUDIT_DESC        = @AUDIT_DESC, /*审核说明*/
                     A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID(),
                    A.DISPOSAL_AMOUNT=@DISPOSAL_AMOUNT,/*罚金*/
                    A.SALE_ORDER_FEE=@SALE_ORDER_FEE/*消退|退订金额*/
               WHERE 1 = 1
                 AND A.SALE_ORDER_RETRUN_ID = @SALE_ORDER_RETRUN_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran, new string[] { "RETURN_STATE", "MODIFIER", "IS_ENABLE", "AUDIT_DESC", "SALE_ORDER_RETRUN_ID", "UPDATE_CONTROL_ID", "SALE_ORDER_FEE", "DISPOSAL_AMOUNT" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// 查询订单明细的精品出库金额
        /// </summary>
        public DataTable QueryAcceOut(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Accessory value still out is (OUT_QTY - RETURN_QTY) * ADVICE_PRICE summed over
            // lines. Example: 3 out, 1 returned at 200 gives 400. Because SUM is used without
            // GROUP BY, one row is always returned, with a null total when nothing matches.
            query.Sql(@"SELECT SUM(NVL((TD.OUT_QTY - TD.RETURN_QTY) * TD.ADVICE_PRICE, 0)) AS OUT_PRICE_TOTAL
                          FROM T_VE_BU_SALE_ORDER_ACCE_D TD
                         INNER JOIN T_VE_BU_SALE_ORDER_ACCE TM
                            ON TM.SALE_ORDER_ACCE_ID = TD.SALE_ORDER_ACCE_ID
                         WHERE TM.IS_ENABLE = '1'
                           AND TD.IS_ENABLE = '1'
                        ");
            // Without SALE_ORDER_D_ID the sum covers every enabled accessory line. NVL wraps the
            // whole product, so a line with a null quantity or price adds 0. For example, OUT_QTY
            // 2 with RETURN_QTY null contributes nothing, not 2 times the price.
            query.Sql("SALE_ORDER_D_ID", "   AND TM.SALE_ORDER_D_ID = @SALE_ORDER_D_ID", DbDataType.VarChar);
            // Runs on tran, so the sum reflects accessory changes made earlier in the same
            // transaction.
            return query.Query(dicParam, tran);
        }

        /// <summary>
        /// 更新订单明细的异常类型和异常状态
        /// </summary>
        /// <returns>影响行数，未更新时抛出并发异常</returns>
        public int UpdateSaleOrderAbnormal(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This update leaves UPDATE_CONTROL_ID unchanged, so a caller holding the old token
            // can still update the row afterwards. UpdateSaleOrderState writes the same two
            // columns but also renews the token.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D /*Y00201_销售订单明细*/
                 SET ABNORMAL_TYPE     = @ABNORMAL_TYPE /*异常类型*/,
                     ABNORMAL_STATE    = @ABNORMAL_STATE /*异常状态*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP,
                     MODIFIER          = @MODIFIER /*最后更新人员*/
               WHERE SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*明细ID*/
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID/*更新标志*/",
                dicParam, tran, new string[] { "ABNORMAL_TYPE", "ABNORMAL_STATE", "MODIFIER", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID" });
            // Zero rows means the ID or the token did not match. An earlier
            // UpdateSaleOrderAbnormal on the same row does not cause this, because it does not
            // renew the token, but an earlier UpdateSaleOrderState does.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// Clears the assignment on one enabled sale order detail. In Oracle the empty string
        /// assigned to ASSIGN_EMP_NO is stored as NULL, so both assignment columns end up null.
        /// </summary>
        public int UpdateSaleOrderForFreeAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // VIN and CAR_ID stay in place; only the assignment employee and date are cleared, and
            // the row gets a new concurrency token.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
                    SET /*--A.VIN               = '', VIN*/
                        /*--A.CAR_ID            = '', CAR_ID*/
                        A.ASSIGN_EMP_NO     = '', /*配车人*/
                        A.ASSIGN_DATE       =NULL,/*配车时间*/
                        A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                  WHERE A.IS_ENABLE = '1' /*是否可用*/
                    /*AND A.SALE_ORDER_STATE in ('01','02','03') */
                    AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                    AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID"
                , dicParam, tran, new string[] { "MODIFIER", "UPDATE_CONTROL_ID", "SALE_ORDER_D_ID" });
            // Unlike the other writes, a count of 0 is returned rather than thrown when the token
            // is stale, the ID is unknown or the detail is disabled. The caller must check the
            // count itself.
            return result;
        }
        /// <summary>
        /// 检查专营店是否有可用的销退配额
        /// </summary>
        public bool DlrSaleReturnHasAllowNum(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> map = new Dictionary<string, object>();
            SqlQueryParser query = new SqlQueryParser();
            // When no month is given the current month in DateHelper's YYYYMM form is written back
            // into dicParam, so the caller's dictionary is changed by this check.
            if (!dicParam.ContainsKey("EFFECT_YEAR_MONTH") || string.IsNullOrEmpty(dicParam["EFFECT_YEAR_MONTH"]))
            {
                dicParam["EFFECT_YEAR_MONTH"]=DateHelper.ToYYYYMM(DateTime.Now);
            }
            // NVL turns a null total or used count into 0, so the int.Parse calls below get "0"
            // rather than empty text.
            query.Sql(@"SELECT NVL(T.TOTAL_NUM,0) TOTAL_NUM,NVL(T.USED_NUM,0) USED_NUM 
                        FROM T_VE_DB_DLR_RETURN_NUMBER T WHERE 1=1 and t.is_enable='1' ");
            // Without DLR_ID the quota of some other dealer could be read, so the dealer filter is
            // expected on every call.
            query.Sql("DLR_ID", "  AND T.DLR_ID=@DLR_ID", DbDataType.VarChar);
            // EFFECT_YEAR_MONTH has been filled above whenever it was missing, so the month
            // condition is present in the normal case.
            query.Sql("EFFECT_YEAR_MONTH"," AND EFFECT_YEAR_MONTH=@EFFECT_YEAR_MONTH",DbDataType.VarChar);
            // Runs without a transaction. Besides is_enable, the only conditions are the dealer
            // and the month.
            DataTable dt = query.Query(dicParam);
            // Only the first quota row is read; if several enabled rows match the dealer and
            // month, the others are ignored.
            if (dt != null && dt.Rows.Count > 0)
            {
                // int.Parse throws FormatException on text such as "2.5", so the quota columns
                // must hold whole numbers.
                int total = int.Parse(dt.Rows[0]["TOTAL_NUM"].ToString());
                int used = int.Parse(dt.Rows[0]["USED_NUM"].ToString());
                // Remaining quota is TOTAL_NUM minus USED_NUM, both NVL'd to 0 in the query.
                // Example: total 5, used 5 leaves 0 and throws; total 5, used 3 leaves 2 and
                // passes. A negative remainder also throws.
                if (total - used <= 0)
                {
                    // Raised as DataAccessException carrying a message for the user, so the caller
                    // sees this text rather than a false result.
                    throw new DataAccessException("当前专营店销退配额没有销退配额或者已使用完毕！");
                }
            }
            else
            {
                // A dealer with no quota row for the month is rejected rather than treated as
                // unlimited, so the method either returns true or throws and never returns false.
                throw new DataAccessException("当前专营店当前月未设置专营店销退配额！");
            }
            return true;
        }
        /// <summary>
        /// 销退的时候查询主机厂的库存表
        /// </summary>
        public DataTable QuerySaleCarForOrderReturn(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Returns the car sale rows with CAR_SALE_ID and UPDATE_CONTROL_ID, the two values
            // UpdateSaleCarForOrderReturn needs. No IS_ENABLE test is applied.
            query.Sql(@"SELECT C.CAR_SALE_ID, C.UPDATE_CONTROL_ID, C.VIN, C.DELIVERY_DLR_ID, C.SALE_DLR_ID
                        FROM T_MDM_DLR_CAR_SALE C
                        ");
            // The WHERE keyword lives inside the optional VIN clause, so without VIN every car
            // sale row is returned.
            query.Sql("VIN", "WHERE C.VIN=@VIN", DbDataType.VarChar);
            // Runs on tran, so the token read here is the one a following update in the same
            // transaction will compare against.
            return query.Query(dicParam, tran);
        }
        /// <summary>
        /// 改变主机厂的库存表的内容
        /// </summary>
        public int UpdateSaleCarForOrderReturn(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            // Clearing SALE_DATE and DELIVERY_DATE puts the car's sale record back to unsold. The
            // row is identified by CAR_SALE_ID and the token read from QuerySaleCarForOrderReturn.
            int result = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SALE T SET
              T.DELIVERY_DATE = NULL,
              T.SALE_DATE = NULL,
              T.LAST_UPDATED_DATE = SYSTIMESTAMP,
              T.UPDATE_CONTROL_ID = SYS_GUID()
              WHERE T.CAR_SALE_ID = @CAR_SALE_ID
              AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
              , dicParam, tran, new string[] { "CAR_SALE_ID", "UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// 查询车辆权属
        /// </summary>
        public DataTable QueryCarOwnerForOrderReturn(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Returns CAR_OWNER_ID and UPDATE_CONTROL_ID for UpdateCarOwnerForOrderReturn. The
            // rows are not limited to enabled ones, so a record already disabled by that update
            // can come back again.
            query.Sql(@"SELECT C.VIN, C.DLR_CUST_NO, C.CAR_OWNER_ID, C.UPDATE_CONTROL_ID
                        FROM T_MDM_DLR_CAROWNER_CUST C
                        ");
            // The WHERE keyword is inside the optional VIN clause, but the following AND is always
            // appended, so calling without VIN produces invalid SQL.
            query.Sql("VIN", "WHERE C.VIN=@VIN", DbDataType.VarChar);
            // Keeps only ownership rows whose MODIFY_SCENCE_FLAG is '1', which the SQL labels as
            // delivery (交车).
            query.Sql(@"AND C.MODIFY_SCENCE_FLAG='1' /*交车*/
                        ");
            return query.Query(dicParam,tran);
        }
        /// <summary>
        /// 更改车辆权属
        /// </summary>
        public int UpdateCarOwnerForOrderReturn(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            // Ownership is disabled by IS_ENABLE='0' rather than deleted, and the row still needs
            // the token read from QueryCarOwnerForOrderReturn.
            int result = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAROWNER_CUST T SET
              T.IS_ENABLE='0',
              T.UPDATE_CONTROL_ID=SYS_GUID(),
              T.LAST_UPDATED_DATE=SYSTIMESTAMP
              WHERE T.CAR_OWNER_ID=@CAR_OWNER_ID
              AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"  ,
              dicParam, tran, new string[] { "CAR_OWNER_ID", "UPDATE_CONTROL_ID" });
            // Zero rows means the ownership record changed since it was read, or its ID does not
            // exist.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// 是否可以重新入库并且退款
        /// </summary>
        public bool CanReinstoreAndRefund(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The car store is left-joined on VIN and the order's dealer, so a detail without a
            // VIN or without a store row still returns, with null MOVE_STATE and ASSIGN_STATE. No
            // IS_ENABLE test is applied to any table, so disabled applications are found too.
            SqlQueryParser query = new SqlQueryParser();
            // The inner join to the return order table means this only finds order details that
            // already have a return application.
            query.Sql(@"select od.sub_sale_order_code,
       od.sale_contract_code,
       od.vin,
       nvl(od.rece_contract_price,0) RECE_CONTRACT_PRICE,
       ro.return_state,
       cs.move_state,
       cs.assign_state,
       od.sale_order_state
  from t_ve_bu_sale_order_d od
  join t_ve_bu_sale_order o on o.sale_order_id = od.sale_order_id
  join t_ve_bu_sale_return_order ro on ro.sale_order_d_id =
                                       od.sale_order_d_id
  left join t_ve_dlr_car_store cs on cs.vin = od.vin
                                 and cs.dlr_id = o.dlr_id
 where 1 = 1
");
            // Without SALE_ORDER_D_ID the query is unfiltered and the first row of all return
            // orders would decide the answer, so callers must always pass it.
            query.Sql("SALE_ORDER_D_ID", " AND od.sale_order_d_id=@SALE_ORDER_D_ID", DbDataType.VarChar);
            // Runs on tran, so an application inserted earlier in the same transaction is found
            // here.
            DataTable dt = query.Query(dicParam,tran);
            // No matching order detail joined to a return order throws, so callers never get false
            // for a missing record, only for a failed condition.
            if (dt == null || dt.Rows.Count == 0)
            {
                // This is a plain Exception, not the DataAccessException used by
                // DlrSaleReturnHasAllowNum, so a handler that catches only DataAccessException
                // will not catch it.
                throw new Exception("没有找到订单信息！");
            }
            //新增销退判断条件：第一步，客户已交款金额>0时不能提交销退申请
            double recePrice = NumberHelper.ToDouble(dt.Rows[0]["RECE_CONTRACT_PRICE"]);
            string moveState=StringHelper.ToString(dt.Rows[0]["MOVE_STATE"]);
            string assignState=StringHelper.ToString(dt.Rows[0]["ASSIGN_STATE"]);
            string saleState=StringHelper.ToString(dt.Rows[0]["SALE_ORDER_STATE"]);
            // A row with a VIN takes the first branch and only needs zero contract money received;
            // without a VIN there is no stock row to check, so the same condition decides. Only
            // the first returned row is examined, even if the join produces several.
            if (!StringHelper.IsNullOrEmpty(dt.Rows[0]["VIN"]))//有VIN,是大客户，订单未交车前的销退继续其原来的逻辑
            {
                // NVL in the query turns a null receipt into 0, so no money received gives true,
                // and any positive receipt, even 0.01, gives false.
                return recePrice==0;
            }
            else//大客户下单报价之前订单没有VIN,就没有仓库信息
            {
                return recePrice==0;
            }
        }

        /// <summary>
        /// 将逗号分隔的取值转换为带引号并转义的IN列表
        /// </summary>
        private static string ToSqlInList(string value)
        {
            // Splits a comma-separated list into quoted SQL literals for an IN clause. Example:
            // "01, '02',a'b" becomes '01','02','a''b'. Each item is trimmed, one pair of
            // surrounding single quotes is stripped if present, and any remaining quote is doubled
            // so it cannot end the literal early. An empty item still yields '' rather than being
            // dropped, so "01,,02" gives '01','','02'.
            string[] items = value.Split(',');
            // Items are replaced in place in the split array, so the join below sees their quoted
            // forms.
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length check keeps a lone quote character from being treated as both the
                // opening and the closing quote; "'" falls through and is escaped to ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Strips one pair of quotes, so "'02'" becomes "02". A value of "''" becomes
                    // empty text, which is then emitted as ''.
                    item = item.Substring(1, item.Length - 2);
                }
                // Doubling quotes is the only escaping applied, so the result must only be placed
                // inside an IN ( ... ) list built by the callers below, never elsewhere in the SQL
                // text.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // Joined with commas and no spaces. A single item "05" gives '05', and a value of only
            // spaces gives '' because trimming empties it.
            return string.Join(",", items);
        }
    }
}
