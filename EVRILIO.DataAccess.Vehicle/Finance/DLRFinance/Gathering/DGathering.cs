/*
 * Reads and writes a dealer's receipt records for vehicle sale order lines. It covers the lookup
 * lists, the outstanding-payment view of each line, receipt headers and their payment lines,
 * coupon uses and mobile-pay records. The class has no fields: each method builds its own
 * SqlQueryParser or calls its static Update, so calls share nothing but the database and, for
 * writes, the DbTransaction the caller passes in. A receipt is written as a header
 * (AddGatheringOrderHead) plus payment lines (SaveGatheringOrderD) that share one
 * GATHERING_ORDER_ID. UpdateSaleOrderByGathering then re-sums every enabled header for the sale
 * line, so it must run after those inserts, in the same transaction, for them to count. Every
 * insert or update sent through SqlQueryParser.Update throws ConcurrencyException when it affects
 * no row.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;
using System;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Finance.DLRFinance.Gathering
{
    /// <summary>
    /// 2011-07-25
    /// 专营店收款单Dao类。
    /// </summary>
    public class DGathering
    {

        /// <summary>
        /// QueryContactOBJ
        /// 2011-07-25
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryContactOBJ(IDictionary<string, string> dicParam)
        {
            // Returns CODE/NAME pairs from lookup type VE0162, restricted to four enabled value
            // codes. dicParam is handed to Query, but this SQL has no placeholder for it to bind.
            var db = new SqlQueryParser();
            db.Sql(@"SELECT V.LOOKUP_VALUE_CODE AS CODE, V.LOOKUP_VALUE_NAME AS NAME
                          FROM T_CYVATRA_LOOKUP_VALUE V
                         WHERE 1 = 1
                           AND V.LOOKUP_TYPE_CODE = 'VE0162'
                           AND V.IS_ENABLE = '1'
                           AND V.LOOKUP_VALUE_CODE IN ('0', '1', '2', '3')
                        ");


            return db.Query(dicParam);
        }
        /// <summary>
        /// QueryGatheringItem
        /// 2011-07-25
        /// 根据销售订单信息查询收款项目
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryGatheringItem(IDictionary<string, string> dicParam)
        {
            // Lists the enabled receipt items with codes '0', '1' and '3'.
            // QuerySaleReceiveItemInfo emits these same three codes as RECEIVE_CODE, and
            // UpdateSaleOrderByGathering sums by them, so the three must stay in step.
            var db = new SqlQueryParser();
            db.Sql(@"  SELECT A.GATHERING_ITEM_NAME AS NAME/*收款项目名称*/,
                               A.GATHERING_ITEM_CODE AS CODE/*收款项目编码*/
                          FROM T_FI_DB_GATHERING_ITEM A/*M10_收款项目*/
                          WHERE A.GATHERING_ITEM_CODE IN ('0','1','3')
                          AND A.IS_ENABLE = '1' 
                        ");



            return db.Query(dicParam);
        }


        /// <summary>
        /// QuerySaleReceiveInfo
        /// 2011-07-25
        /// 销售预收款查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleReceiveInfo(IDictionary<string, string> dicParam)
        {
            // Builds the paged list of sale order lines that can still take money. Header A is
            // inner-joined to its lines B, so each enabled line gives one row. The coupon total
            // comes from a subquery grouped per order, so an order with several coupon uses still
            // yields one row per line rather than one per coupon. Filters are appended to the base
            // SQL in call order and the ORDER BY is appended last, so any new filter has to be
            // added before that call.
            var db = new SqlQueryParser();
            // SHOULD_AMOUNT and RECEIVE_AMOUNT switch on whether the line has a contract code.
            // Before a contract they are the deposit due and the deposit received: PRE_DESPOIST
            // 5000 gives SHOULD_AMOUNT 5000. After a contract, LOAN_POUNDAGE 800 plus
            // CONTRACT_PRICE 100000 gives 100800, and the received side is RECEIVED_LOAN_POUNDAGE
            // plus RECE_CONTRACT_PRICE. RECEIVE_STATE is '1' only when the due part is above zero
            // and fully received: a deposit of 5000 with 5000 received gives '1', a deposit of 0
            // with 0 received gives '0'.
            db.Sql(@"            SELECT 
                                                A.SALE_ORDER_ID   /*销售单ID*/,
                                                A.SALE_ORDER_CODE   /*销售单编号*/,
                                                A.SALE_TYPE_ID   /*销售类型ID*/,
                                                f_db_getlookvalue('VE0026',a.sale_type_id,'') SALE_TYPE_ID_NAME,
                                                A.BUY_CUST_ID   /*购车客户ID*/,
                                                A.CUST_INTENT_ID,/*意向客户ID*/
                                                A.SALE_ORDER_DATE,/*销售订单日期*/
                                                A.SALE_CONTRACT_DATE,/*销售合同日期*/
                                                D.CUSTOMER_SOURCE,/*客户来源*/
                                                nvl(D.IC_CARD_NO,D.RETAIN_RECOMMEND_CARD_CODE）IC_CARD_NO, /*会员卡号*/
                                                A.CA_EMP_ID   /*销售顾问ID*/ ,
                                                B.SUB_SALE_ORDER_CODE   /*销售子订单号*/, 
                                                B.PRE_DESPOIST   /*预收订金*/,
                                                B.VIN,
                                                B.RECEIVED_DESPOIST   /*已收订金*/,
                                                B.RECEIVED_AMOUNT   /*已收金额*/,
                                                B.LOAN_AMOUNT   /*按揭款*/,
                                                B.SALE_ORDER_STATE   /*子订单状态*/,
                                                f_db_getlookvalue('VE0020',b.sale_order_state,'') SALE_ORDER_STATE_NAME,
                                                B.FAVO_APPLY_STATE   /*优惠申请状态*/,
                                                f_db_getlookvalue('VE0034',b.favo_apply_state,'') FAVO_APPLY_STATE_NAME,
                                                B.SALE_CONTRACT_CODE   /*合同编码*/,
                                                B.GATHERING_DATE   /*收款日期*/,
                                                B.GATHERING_MAN   /*收款人*/,
                                                B.INVOICE_PRICE   /*发票金额*/,
                                                B.DLR_POINT_AMOUNT   /*DLR积分金额*/,
                                                B.FACTORY_POINT_AMOUNT   /*主机厂积分金额*/,
                                                B.CONSUME_CARD_AMOUNT   /*会员卡消费金额*/, 
                                                B.UPDATE_CONTROL_ID   /*并发控制字段*/,
                                                B.RECEIVED_LOAN_POUNDAGE,   /*已收按揭手续费*/
                                                CASE WHEN SALE_CONTRACT_CODE IS NULL THEN NVL(B.PRE_DESPOIST,0) ELSE  NVL(B.LOAN_POUNDAGE,0)+ NVL(B.CONTRACT_PRICE,0) END AS SHOULD_AMOUNT,/*应收款*/
                                                CASE WHEN SALE_CONTRACT_CODE IS NULL THEN NVL(B.RECEIVED_DESPOIST,0) ELSE  NVL(B.RECEIVED_LOAN_POUNDAGE,0)+ NVL(B.RECE_CONTRACT_PRICE,0) END AS RECEIVE_AMOUNT,/*已收款*/
                                                B.RECE_CONTRACT_PRICE,/*已收合同款*/
                                                C.CUST_NAME,/*客户名称*/
                                                C.DLR_CUST_NO,/*客户编码*/
                                                C.CUST_CLASS_CODE,/*客户类型*/
                                                EMP.EMP_NAME AS CA_EMP_NAME/*销售顾问*/,
                                                B.CAR_BRAND_CODE,/*车辆品牌*/
                                                config.SMALL_CAR_TYPE_CODE,
                                                config.STD_CAR_CODE STD_CAR_CODE/*要取车型中类*/,
                                                B.sale_order_d_id,
                                                nvl(CP.SUM_COUPON_AMOUNT,0) SUM_COUPON_AMOUNT   /*已使用优惠券总额*/,
(CASE WHEN SALE_CONTRACT_CODE IS NULL THEN (CASE  WHEN NVL(PRE_DESPOIST, 0) = NVL(RECEIVED_DESPOIST, 0) AND NVL(PRE_DESPOIST,0)>0 THEN  '1' ELSE  '0' END) ELSE(CASE
         WHEN (NVL(B.RECE_CONTRACT_PRICE, 0) = NVL(B.CONTRACT_PRICE, 0) AND NVL(B.RECEIVED_LOAN_POUNDAGE, 0) = NVL(B.LOAN_POUNDAGE, 0)) AND NVL(B.RECE_CONTRACT_PRICE,0)>0 THEN  '1' ELSE  '0' END) END) AS RECEIVE_STATE
                                                 FROM T_VE_BU_SALE_ORDER A
                                                 INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID 
                                                 LEFT JOIN T_MDM_DLR_CUST_INFO C ON A.BUY_CUST_ID = C.DLR_CUST_NO
                                                 LEFT JOIN T_MDM_DLR_CUST_INTENT D ON A.CUST_INTENT_ID=D.INTENT_CUST_NO
                                                 LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON A.CA_EMP_ID=EMP.EMP_ID
                                                 left join v_ve_base_cartypeconfig config on config.CAR_CONFIG_ID=b.car_config_id
                                                 LEFT JOIN (SELECT T.SALE_ORDER_ID,sum(T.COUPON_AMOUNT) SUM_COUPON_AMOUNT FROM  T_VE_BU_COUPON_USE T GROUP BY T.SALE_ORDER_ID ) CP ON CP.SALE_ORDER_ID=A.SALE_ORDER_ID
                                                 WHERE 1=1 AND B.IS_ENABLE=1
                                                 AND B.SALE_ORDER_STATE IN ('01','02','03','04','05')
                                                 AND NVL(B.ABNORMAL_TYPE,'0')='0'
AND(A.SALE_TYPE_ID NOT IN ('4') or (A.SALE_TYPE_ID='4' AND B.CONTRACT_PRICE>0))  /*代PV大客户交车不能查出来？*/
AND (A.SALE_TYPE_ID<>'3' OR (A.SALE_TYPE_ID='3' AND B.SALE_ORDER_STATE<>'01')) /*调拨未转合同不能查出来*/
AND (A.SALE_TYPE_ID NOT IN ('7') OR (A.SALE_TYPE_ID='7' AND B.CONTRACT_PRICE>0)) 
                        ");
            // The customer name is matched with LIKE against the left-joined customer row. A line
            // whose buyer has no T_MDM_DLR_CUST_INFO row has a null CUST_NAME, so it drops out
            // whenever this filter applies.
            db.Like("CUST_NAME", @"                         AND C.CUST_NAME LIKE @CUST_NAME");
            //销售顾问ID
            if (dicParam.ContainsKey("CA_EMP_ID_LIST") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID_LIST"]))
            {
                // The consultant list becomes SQL text through StringHelper.GetQueryConditionUseOr
                // over A.CA_EMP_ID and is appended with the unkeyed Sql overload, unlike the
                // filters below that name a parameter. The guard means a missing or empty list
                // leaves consultants unfiltered.
                db.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID_LIST"], "A.CA_EMP_ID"));
            }

            db.Sql("SALE_CONTRACT_CODE", @"  AND B.SALE_CONTRACT_CODE=@SALE_CONTRACT_CODE");
            db.Sql("SUB_SALE_ORDER_CODE", @"                         AND B.SUB_SALE_ORDER_CODE=@SUB_SALE_ORDER_CODE");
            db.Sql("SALE_TYPE_ID", @"                         AND A.SALE_TYPE_ID =@SALE_TYPE_ID");
            // DATE_TYPE "1" applies the start and end dates to the contract date. Any other value,
            // or no DATE_TYPE at all, applies them to the order date.
            if (dicParam.ContainsKey("DATE_TYPE") && !string.IsNullOrEmpty(dicParam["DATE_TYPE"]) && dicParam["DATE_TYPE"] == "1")
            {
                db.Sql("SALE_ORDER_DATE_START", @"                         AND A.SALE_CONTRACT_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
                // The end bound parses a 'YYYY-MM-DD' string, adds one day and compares with '<',
                // so the whole end day is included. An end of day D admits every time up to
                // midnight at the start of D+1, including afternoon entries on D that a plain '<='
                // on the date would drop.
                db.Sql("SALE_ORDER_DATE_END", @"                         AND A.SALE_CONTRACT_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            }
            else
            {
                db.Sql("SALE_ORDER_DATE_START", @"                         AND A.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
                db.Sql("SALE_ORDER_DATE_END", @"                         AND A.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            }
            
            db.Sql("DLR_ID", @"                         AND A.DLR_ID = @DLR_ID");
            // Oracle does not let a WHERE clause refer to a select-list alias, so the
            // RECEIVE_STATE filter repeats the CASE from the SELECT. If the paid-in-full rule
            // changes, this copy, the SELECT copy and both copies in QuerySaleReceiveInfoForReport
            // have to change together. Passing '1' keeps fully received lines and '0' keeps the
            // rest.
            db.Sql("RECEIVE_STATE"," AND @RECEIVE_STATE = (CASE WHEN SALE_CONTRACT_CODE IS NULL THEN (CASE  WHEN NVL(PRE_DESPOIST, 0) = NVL(RECEIVED_DESPOIST, 0) AND NVL(PRE_DESPOIST,0)>0 THEN  '1' ELSE  '0' END) ELSE(CASE" +
                                                            "\r\n         WHEN (NVL(B.RECE_CONTRACT_PRICE, 0) = NVL(B.CONTRACT_PRICE, 0) AND NVL(B.RECEIVED_LOAN_POUNDAGE, 0) = NVL(B.LOAN_POUNDAGE, 0)) AND NVL(B.RECE_CONTRACT_PRICE,0)>0 THEN  '1' ELSE  '0' END) END)");
            db.Sql(" ORDER BY B.CREATED_DATE DESC");
            // QueryPage returns a dictionary rather than a DataTable. Its only input is dicParam,
            // so paging values have to travel in that same dictionary.
            return db.QueryPage(dicParam);

        }

        /// <summary>
        /// 报表查询 QuerySaleReceiveInfoForReport
        /// </summary>
        /// <param name="dicParam">dicParam</param>
        /// <returns></returns>
        public DataTable QuerySaleReceiveInfoForReport(IDictionary<string, string> dicParam)
        {
            // Unpaged variant of QuerySaleReceiveInfo used for reports, with the same WHERE rules
            // and optional filters. Its columns differ: there is no coupon-total join, IC_CARD_NO
            // has no fallback to the retained card code, and DLR_CUST_NO, STD_CAR_CODE and
            // sale_order_d_id are absent. Edits to the shared filters need making in both methods
            // to keep the report and the screen in agreement.
            var db = new SqlQueryParser();
            db.Sql(@"   SELECT 
                                                A.SALE_ORDER_ID   /*销售单ID*/,
                                                A.SALE_ORDER_CODE   /*销售单编号*/,
                                                A.SALE_TYPE_ID   /*销售类型ID*/,
                                                f_db_getlookvalue('VE0026',a.sale_type_id,'') SALE_TYPE_ID_NAME,
                                                A.BUY_CUST_ID   /*购车客户ID*/,
                                                A.CUST_INTENT_ID,/*意向客户ID*/
                                                A.SALE_ORDER_DATE,/*销售订单日期*/
                                                A.SALE_CONTRACT_DATE,/*销售合同日期*/
                                                D.CUSTOMER_SOURCE,/*客户来源*/
                                                D.IC_CARD_NO,/*会员卡号*/
                                                A.CA_EMP_ID   /*销售顾问ID*/ ,
                                                B.SUB_SALE_ORDER_CODE   /*销售子订单号*/, 
                                                B.PRE_DESPOIST   /*预收订金*/,
                                                B.VIN,
                                                B.RECEIVED_DESPOIST   /*已收订金*/,
                                                B.RECEIVED_AMOUNT   /*已收金额*/,
                                                B.LOAN_AMOUNT   /*按揭款*/,
                                                B.SALE_ORDER_STATE   /*子订单状态*/,
                                                f_db_getlookvalue('VE0020',b.sale_order_state,'') SALE_ORDER_STATE_NAME,
                                                B.FAVO_APPLY_STATE   /*优惠申请状态*/,
                                                f_db_getlookvalue('VE0034',b.favo_apply_state,'') FAVO_APPLY_STATE_NAME,
                                                B.SALE_CONTRACT_CODE   /*合同编码*/,
                                                B.GATHERING_DATE   /*收款日期*/,
                                                B.GATHERING_MAN   /*收款人*/,
                                                B.INVOICE_PRICE   /*发票金额*/,
                                                B.DLR_POINT_AMOUNT   /*DLR积分金额*/,
                                                B.FACTORY_POINT_AMOUNT   /*主机厂积分金额*/,
                                                B.CONSUME_CARD_AMOUNT   /*会员卡消费金额*/, 
                                                B.UPDATE_CONTROL_ID   /*并发控制字段*/,
                                                B.RECEIVED_LOAN_POUNDAGE,   /*已收按揭手续费*/
                                                CASE WHEN SALE_CONTRACT_CODE IS NULL THEN NVL(B.PRE_DESPOIST,0) ELSE  NVL(B.LOAN_POUNDAGE,0)+ NVL(B.CONTRACT_PRICE,0) END AS SHOULD_AMOUNT,/*应收款*/
                                                CASE WHEN SALE_CONTRACT_CODE IS NULL THEN NVL(B.RECEIVED_DESPOIST,0) ELSE  NVL(B.RECEIVED_LOAN_POUNDAGE,0)+ NVL(B.RECE_CONTRACT_PRICE,0) END AS RECEIVE_AMOUNT,/*已收款*/
                                                B.RECE_CONTRACT_PRICE,/*已收合同款*/
                                                C.CUST_NAME,/*客户名称*/
                                                C.CUST_CLASS_CODE,/*客户类型*/
                                                EMP.EMP_NAME AS CA_EMP_NAME/*销售顾问*/,
                                                B.CAR_BRAND_CODE,/*车辆品牌*/
       config.SMALL_CAR_TYPE_CODE,
(CASE WHEN SALE_CONTRACT_CODE IS NULL THEN (CASE  WHEN NVL(PRE_DESPOIST, 0) = NVL(RECEIVED_DESPOIST, 0) AND NVL(PRE_DESPOIST,0)>0 THEN  '1' ELSE  '0' END) ELSE(CASE
         WHEN (NVL(B.RECE_CONTRACT_PRICE, 0) = NVL(B.CONTRACT_PRICE, 0) AND NVL(B.RECEIVED_LOAN_POUNDAGE, 0) = NVL(B.LOAN_POUNDAGE, 0)) AND NVL(B.RECE_CONTRACT_PRICE,0)>0 THEN  '1' ELSE  '0' END) END) AS RECEIVE_STATE
                                                 FROM T_VE_BU_SALE_ORDER A
                                                 INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID 
                                                 LEFT JOIN T_MDM_DLR_CUST_INFO C ON A.BUY_CUST_ID = C.DLR_CUST_NO
                                                 LEFT JOIN T_MDM_DLR_CUST_INTENT D ON A.CUST_INTENT_ID=D.INTENT_CUST_NO
                                                 LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON A.CA_EMP_ID=EMP.EMP_ID
 left join v_ve_base_cartypeconfig config on config.CAR_CONFIG_ID=b.car_config_id
                                                 WHERE 1=1 AND B.IS_ENABLE=1
                                                 AND B.SALE_ORDER_STATE IN ('01','02','03','04','05')
                                                 AND NVL(B.ABNORMAL_TYPE,'0')='0'
AND(A.SALE_TYPE_ID NOT IN ('4') or (A.SALE_TYPE_ID='4' AND B.CONTRACT_PRICE>0))  /*代PV大客户交车不能查出来？*/
AND (A.SALE_TYPE_ID<>'3' OR (A.SALE_TYPE_ID='3' AND B.SALE_ORDER_STATE<>'01')) /*调拨未转合同不能查出来*/
AND (A.SALE_TYPE_ID NOT IN ('7') OR (A.SALE_TYPE_ID='7' AND B.CONTRACT_PRICE>0)) 
                        ");
            // Same LIKE name filter as the list query. Lines with no customer record never match
            // it.
            db.Like("CUST_NAME", @"                         AND C.CUST_NAME LIKE @CUST_NAME");
            //销售顾问ID
            if (dicParam.ContainsKey("CA_EMP_ID_LIST") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID_LIST"]))
            {
                // Same consultant-list condition as the list query, skipped when the list is
                // missing or empty.
                db.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID_LIST"], "A.CA_EMP_ID"));
            }

            db.Sql("SALE_CONTRACT_CODE", @"  AND B.SALE_CONTRACT_CODE=@SALE_CONTRACT_CODE");
            db.Sql("SUB_SALE_ORDER_CODE", @"                         AND B.SUB_SALE_ORDER_CODE=@SUB_SALE_ORDER_CODE");
            db.Sql("SALE_TYPE_ID", @"                         AND A.SALE_TYPE_ID =@SALE_TYPE_ID");
            // Same DATE_TYPE switch: "1" ranges over the contract date, anything else over the
            // order date.
            if (dicParam.ContainsKey("DATE_TYPE") && !string.IsNullOrEmpty(dicParam["DATE_TYPE"]) && dicParam["DATE_TYPE"] == "1")
            {
                db.Sql("SALE_ORDER_DATE_START", @"                         AND A.SALE_CONTRACT_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
                db.Sql("SALE_ORDER_DATE_END", @"                         AND A.SALE_CONTRACT_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            }
            else
            {
                db.Sql("SALE_ORDER_DATE_START", @"                         AND A.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
                db.Sql("SALE_ORDER_DATE_END", @"                         AND A.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            }

            db.Sql("DLR_ID", @"                         AND A.DLR_ID = @DLR_ID");
            // Repeats the RECEIVE_STATE CASE for the same reason as in QuerySaleReceiveInfo: the
            // alias from the SELECT list cannot be used in WHERE.
            db.Sql("RECEIVE_STATE", " AND @RECEIVE_STATE = (CASE WHEN SALE_CONTRACT_CODE IS NULL THEN (CASE  WHEN NVL(PRE_DESPOIST, 0) = NVL(RECEIVED_DESPOIST, 0) AND NVL(PRE_DESPOIST,0)>0 THEN  '1' ELSE  '0' END) ELSE(CASE" +
                                                            "\r\n         WHEN (NVL(B.RECE_CONTRACT_PRICE, 0) = NVL(B.CONTRACT_PRICE, 0) AND NVL(B.RECEIVED_LOAN_POUNDAGE, 0) = NVL(B.LOAN_POUNDAGE, 0)) AND NVL(B.RECE_CONTRACT_PRICE,0)>0 THEN  '1' ELSE  '0' END) END)");
            db.Sql(" ORDER BY B.CREATED_DATE DESC");
            // Query, not QueryPage, so every matching line comes back in one table, newest first.
            return db.Query(dicParam);

        }
        /// <summary>
        /// QuerySaleReceiveInfoSum
        /// 用于查询销售预收款的收款总应收款小计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleReceiveInfoSum(IDictionary<string, string> dicParam)
        {
            // Returns a single row holding SUM of SHOULD_AMOUNT over the matching lines, used as
            // the due-amount subtotal. Its filters are its own: the IS_ENABLE checks sit inside
            // the join conditions, the state list runs '01' to '04', and no sale-type conditions
            // apply. An aggregate without GROUP BY always yields one row, so no matching line
            // gives one row with a null sum.
            var db = new SqlQueryParser();
            // The summed CASE mirrors the list's SHOULD_AMOUNT. For example, one pre-contract line
            // with a 5000 deposit plus one contracted line with fee 800 and price 100000 sums to
            // 105800.
            db.Sql(@"                        SELECT 
                                                 SUM(CASE WHEN SALE_CONTRACT_CODE IS NULL THEN NVL(B.PRE_DESPOIST,0) ELSE  NVL(B.LOAN_POUNDAGE,0)+ NVL(B.CONTRACT_PRICE,0) END) AS SHOULD_AMOUNT/*应收款*/
                                               
                                                 FROM T_VE_BU_SALE_ORDER A
                                                 INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID AND B.IS_ENABLE=1
                                                 LEFT JOIN T_MDM_DLR_CUST_INFO C ON A.BUY_CUST_ID = C.DLR_CUST_NO AND C.IS_ENABLE = 1 
                                                 LEFT JOIN T_MDM_DLR_CUST_INTENT D ON A.CUST_INTENT_ID=D.INTENT_CUST_NO AND D.IS_ENABLE=1
                                                 LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON A.CA_EMP_ID=EMP.EMP_ID AND EMP.IS_ENABLE=1
                                                 WHERE 1=1
                                                 AND B.SALE_ORDER_STATE IN ('01','02','03','04')
                                                 AND NVL(B.ABNORMAL_TYPE,'0')='0'
                        ");
            db.Like("CUST_NAME", @"                         AND C.CUST_NAME LIKE @CUST_NAME");
            //销售顾问ID
            if (dicParam.ContainsKey("CA_EMP_ID_LIST") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID_LIST"]))
            {
                db.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID_LIST"], "A.CA_EMP_ID"));
            }

            db.Sql("SALE_CONTRACT_CODE", @"  AND B.SALE_CONTRACT_CODE=@SALE_CONTRACT_CODE");
            db.Sql("SUB_SALE_ORDER_CODE", @"                         AND B.SUB_SALE_ORDER_CODE=@SUB_SALE_ORDER_CODE");
            db.Sql("SALE_TYPE_ID", @"                         AND A.SALE_TYPE_ID =@SALE_TYPE_ID");
            if (dicParam.ContainsKey("DATE_TYPE") && !string.IsNullOrEmpty(dicParam["DATE_TYPE"]) && dicParam["DATE_TYPE"] == "1")
            {
                // The end bound here is "< end date + 1", as in the list query.
                db.Sql("SALE_ORDER_DATE_START", @"                         AND A.SALE_CONTRACT_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
                db.Sql("SALE_ORDER_DATE_END", @"                         AND A.SALE_CONTRACT_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            }
            else
            {
                db.Sql("SALE_ORDER_DATE_START", @"                         AND A.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
                db.Sql("SALE_ORDER_DATE_END", @"                         AND A.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            }
            db.Sql("DLR_ID", @"                         AND A.DLR_ID = @DLR_ID");
            // This RECEIVE_STATE filter compares only the contract and loan-fee parts. '1' keeps
            // lines whose received contract price and fee equal their due values, and '0' keeps
            // lines where either differs. It has no deposit branch and no "greater than zero"
            // test, so a line with no contract and all amounts null or zero counts as '1' here.
            db.Sql("RECEIVE_STATE", @"                         AND ((@RECEIVE_STATE='1' AND (NVL(B.RECE_CONTRACT_PRICE,0)= NVL(B.CONTRACT_PRICE,0) AND NVL(B.RECEIVED_LOAN_POUNDAGE,0)=NVL(B.LOAN_POUNDAGE,0)) OR (@RECEIVE_STATE='0' AND (NVL(B.RECE_CONTRACT_PRICE, 0) <> NVL(B.CONTRACT_PRICE, 0) OR NVL(B.RECEIVED_LOAN_POUNDAGE, 0) <> NVL(B.LOAN_POUNDAGE, 0)))))");
            return db.Query(dicParam);
        }


        /// <summary>
        /// QuerySaleReceiveItemInfo
        /// 2011-07-25
        /// 销售预收款-详细收款项查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleReceiveItemInfo(IDictionary<string, string> dicParam)
        {
            //添加验证
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SUB_SALE_ORDER_CODE", "销售单编号");

            // Returns the receipt items of one sale line as up to three rows, one per UNION ALL
            // branch. The branches are the deposit (code '0'), the loan fee (code '3', only with a
            // contract and a fee above zero) and the contract price (code '1', only with a
            // contract and a non-zero price). Each row carries SHOULD_AMOUNT, RECEIVE_AMOUNT and
            // DUE_AMOUNT, plus UPDATE_CONTROL_ID for the later update.
            var db = new SqlQueryParser();
            // In the deposit branch, a state '01' line appears only with a non-zero PRE_DESPOIST,
            // a state '02' line only with a non-zero RECEIVED_DESPOIST, and states '03' to '05'
            // always. DUE_AMOUNT is clamped at zero: 5000 due with 6000 received gives 0, not
            // -1000.
            db.Sql(@"SELECT A.SALE_ORDER_ID /*销售单ID*/,
                               A.SALE_ORDER_CODE /*销售单编号*/,
                               A.SALE_TYPE_ID /*销售类型ID*/,
                               A.BUY_CUST_ID /*购车客户ID*/,
                               A.CA_EMP_ID /*销售顾问ID*/,
                               B.SUB_SALE_ORDER_CODE /*销售子订单号*/,
                               '0' AS RECEIVE_CODE,
                               '汽车订金收款' AS RECEIVE_ITEM,
                               NVL(B.PRE_DESPOIST,0) AS SHOULD_AMOUNT /*预收订金*/,
                               NVL(B.RECEIVED_DESPOIST,0) AS RECEIVE_AMOUNT /*已收订金*/,
                               case when NVL(B.PRE_DESPOIST,0)-NVL(B.RECEIVED_DESPOIST,0)>0 then NVL(B.PRE_DESPOIST,0)-NVL(B.RECEIVED_DESPOIST,0) else 0 end DUE_AMOUNT,/*欠款金额*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER A
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           /*AND B.SALE_ORDER_STATE IN ('01', '02')*/
                           AND NVL(B.ABNORMAL_TYPE, '0') = '0'
                           AND ((B.SALE_ORDER_STATE ='01' AND NVL(B.PRE_DESPOIST,0)<>0) OR (B.SALE_ORDER_STATE ='02' AND NVL(B.RECEIVED_DESPOIST,0)<>0) OR (B.SALE_ORDER_STATE IN ('03','04','05')))
                           
                        ");
            // Each branch's SUB_SALE_ORDER_CODE filter is appended right after that branch's WHERE
            // and before the next UNION ALL, so every branch is restricted to the same line.
            // Moving these calls would attach the filter to only one branch.
            db.Sql("SUB_SALE_ORDER_CODE", "   AND B.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            // The loan-fee branch is clamped the same way: a fee of 800 with 300 received gives
            // DUE_AMOUNT 500, and overpayment gives 0.
            db.Sql(@"UNION ALL
                        SELECT A.SALE_ORDER_ID /*销售单ID*/,
                               A.SALE_ORDER_CODE /*销售单编号*/,
                               A.SALE_TYPE_ID /*销售类型ID*/,
                               A.BUY_CUST_ID /*购车客户ID*/,
                               A.CA_EMP_ID /*销售顾问ID*/,
                               B.SUB_SALE_ORDER_CODE /*销售子订单号*/,
                              '3' AS RECEIVE_CODE,
                               '按揭手续费' AS RECEIVE_ITEM,
                               NVL(B.LOAN_POUNDAGE,0) SHOULD_AMOUNT /*按揭款*/,
                              NVL( B.RECEIVED_LOAN_POUNDAGE,0) AS RECEIVE_AMOUNT, /*已收按揭手续费*/
                               case when NVL(B.LOAN_POUNDAGE,0)-NVL(B.RECEIVED_LOAN_POUNDAGE,0)>0 then NVL(B.LOAN_POUNDAGE,0)-NVL(B.RECEIVED_LOAN_POUNDAGE,0) else 0 end DUE_AMOUNT,/*欠款金额*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER A
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           /*AND B.SALE_ORDER_STATE IN ('01', '02')*/
                           AND NVL(B.ABNORMAL_TYPE, '0') = '0'
                           AND SALE_CONTRACT_CODE IS NOT NULL
                           AND NVL(B.LOAN_POUNDAGE, 0) > 0
                        ");
            db.Sql("SUB_SALE_ORDER_CODE", "   AND B.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            // In the contract branch DUE_AMOUNT is not clamped, so a price of 100000 with 120000
            // received shows -20000. The received column has no alias, but UNION ALL takes column
            // names from the first branch, so it still arrives as RECEIVE_AMOUNT.
            // RECE_CONTRACT_PRICE is summed from item codes '0' and '1' in
            // UpdateSaleOrderByGathering. A 5000 deposit followed by 95000 of contract money
            // therefore shows 5000 received on the deposit row and 100000 on this row.
            db.Sql(@"UNION ALL
                        SELECT A.SALE_ORDER_ID /*销售单ID*/,
                               A.SALE_ORDER_CODE /*销售单编号*/,
                               A.SALE_TYPE_ID /*销售类型ID*/,
                               A.BUY_CUST_ID /*购车客户ID*/,
                               A.CA_EMP_ID /*销售顾问ID*/,
                               B.SUB_SALE_ORDER_CODE /*销售子订单号*/,
                               '1' AS RECEIVE_CODE,
                               '销售合同款' AS RECEIVE_ITEM,
                               NVL(B.CONTRACT_PRICE,0) AS SHOULD_AMOUNT, /*应收合同款*/
                               NVL(B.RECE_CONTRACT_PRICE,0), /*已收合同款=已收-已收按揭款*/
                               NVL(B.CONTRACT_PRICE,0)-NVL(B.RECE_CONTRACT_PRICE,0) AS DUE_AMOUNT,/*欠款金额*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER A
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           /*AND B.SALE_ORDER_STATE IN ('01', '02')*/
                           AND NVL(B.ABNORMAL_TYPE, '0') = '0'
                           AND SALE_CONTRACT_CODE IS NOT NULL AND NVL(B.CONTRACT_PRICE,0)<>0 
                        ");
            db.Sql("SUB_SALE_ORDER_CODE", "   AND B.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            return db.Query(dicParam);
        }

        /// <summary>
        /// AddGatheringOrderHead
        /// 2011-07-26
        /// 专营店收款单新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddGatheringOrderHead(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region
            // Validation gathers every missing or empty required key into one message and throws a
            // single DataAccessException, so the caller sees all gaps at once.
            // GATHERING_ORDER_CODE, VIN, FACT_RECEIVED_AMOUNT, PAYER and the card and point fields
            // are not required here.
            var sbErrMsg = new StringBuilder();
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                sbErrMsg.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_OBJECT") || string.IsNullOrEmpty(dicParam["GATHERING_OBJECT"]))
            {
                sbErrMsg.Append("收款对象[GATHERING_OBJECT]不能为空;");
            }
            if (!dicParam.ContainsKey("DLR_CUST_NO") || string.IsNullOrEmpty(dicParam["DLR_CUST_NO"]))
            {
                sbErrMsg.Append("专营店客户编码[DLR_CUST_NO]不能为空;");
            }
            if (!dicParam.ContainsKey("CUST_NAME") || string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                sbErrMsg.Append("客户名称[CUST_NAME]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_ITEM_CODE") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_CODE"]))
            {
                sbErrMsg.Append("收款项目编码[GATHERING_ITEM_CODE]不能为空;");
            }
            if (!dicParam.ContainsKey("ORDER_TYPE") || string.IsNullOrEmpty(dicParam["ORDER_TYPE"]))
            {
                sbErrMsg.Append("单据类型[ORDER_TYPE]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_AMOUNT") || string.IsNullOrEmpty(dicParam["GATHERING_AMOUNT"]))
            {
                sbErrMsg.Append("应收总金额[GATHERING_AMOUNT]不能为空;");
            }
            if (!dicParam.ContainsKey("LINK_BILL_CODE") || string.IsNullOrEmpty(dicParam["LINK_BILL_CODE"]))
            {
                sbErrMsg.Append("关联单据编号[LINK_BILL_CODE]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_EMP_NAME") || string.IsNullOrEmpty(dicParam["GATHERING_EMP_NAME"]))
            {
                sbErrMsg.Append("收款人员[GATHERING_EMP_NAME]不能为空;");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sbErrMsg.Append("专营店ID[DLR_ID]不能为空;");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sbErrMsg.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                sbErrMsg.Append("创建人[USER_ID]不能为空;");
            }
            if (sbErrMsg.Length > 0)
            {
                throw new DataAccessException(sbErrMsg.ToString());
            }

            #endregion

            IDictionary<string, string> paramsICondition = new Dictionary<string, string>();
            paramsICondition = dicParam.DicConstruct();

            // GATERING_DATE is set from the database's SYSDATE rather than a caller value, and
            // both balance states start at '0'. All four amount fields pass through TO_NUMBER, so
            // whatever is supplied for them has to be numeric text such as "5000".
            const string strSql = @"
						INSERT INTO T_FI_BU_GATHERING_ORDER (
							 GATHERING_ORDER_ID /*收款流水号*/,
							 GATHERING_ORDER_CODE /*收款单号*/,
							 GATHERING_OBJECT /*收款对象*/,
							 DLR_CUST_NO /*专营店客户编码*/,
							 CUST_NAME /*客户名称*/,
							 VIN /*VIN码*/,
							 GATHERING_ITEM_CODE /*收款项目编码*/,
							 ORDER_TYPE /*单据类型*/,
							 GATHERING_AMOUNT /*应收总金额*/,
							 LINK_BILL_CODE /*关联单据编号*/,
							 FACT_RECEIVED_AMOUNT /*实收总金额*/,
							 GATHERING_EMP_NAME /*收款人员*/,
							 GATERING_DATE /*收款日期*/,
							 PAYER /*退/付款人*/,
                             BALANCE_STATE,/*结算状态*/
                             CANCEL_BALANCE_STATE,/*结算状态*/
							 CUST_CARD_NO /*会员卡号*/,
							 PV_POINT /*厂家积分抵扣额*/,
							 DLR_POINT /*专营店积分抵扣额*/,
							 CARD_AMOUNT /*卡金额支付额*/,
							 DLR_ID /*专营店ID*/,
							 CAR_BRAND_CODE /*品牌编码*/,
							 CREATOR /*创建人*/,
							 MODIFIER /*最后更新人员*/
						)
						 VALUES(
							 @GATHERING_ORDER_ID,
							 @GATHERING_ORDER_CODE,
							 @GATHERING_OBJECT,
							 @DLR_CUST_NO,
							 @CUST_NAME,
							 @VIN,
							 @GATHERING_ITEM_CODE,
							 @ORDER_TYPE,
							 TO_NUMBER(@GATHERING_AMOUNT),
							 @LINK_BILL_CODE,
							 TO_NUMBER(@FACT_RECEIVED_AMOUNT),
							 @GATHERING_EMP_NAME,
							 SYSDATE,
							 @PAYER,
                             '0',
                             '0',
							 @CUST_CARD_NO,
							 TO_NUMBER(@PV_POINT),
							 TO_NUMBER(@DLR_POINT),
							 TO_NUMBER(@CARD_AMOUNT),
							 @DLR_ID,
							 @CAR_BRAND_CODE,
							 @USER_ID,
							 @USER_ID
						)
						";

            // Parameter names follow the placeholder order of the INSERT. USER_ID appears twice
            // because CREATOR and MODIFIER both bind it. GATERING_DATE and the two state columns
            // are literals, so they have no entry.
            var tempParams = new string[] { "GATHERING_ORDER_ID", "GATHERING_ORDER_CODE", "GATHERING_OBJECT", "DLR_CUST_NO", "CUST_NAME", "VIN", "GATHERING_ITEM_CODE", "ORDER_TYPE", "GATHERING_AMOUNT", "LINK_BILL_CODE", "FACT_RECEIVED_AMOUNT", "GATHERING_EMP_NAME", "PAYER", "CUST_CARD_NO", "PV_POINT", "DLR_POINT", "CARD_AMOUNT", "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "USER_ID" };
            int result = SqlQueryParser.Update(
                strSql, dicParam, tran, tempParams);
            // An insert that reports zero affected rows is treated as a failure and surfaces as
            // ConcurrencyException, which lets the caller's transaction be rolled back.
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单]影响行数为0.");
            }
            // The return value is GATHERING_ORDER_CODE, which the validation above does not
            // require. The caller must still supply it, because the dictionary indexer throws
            // KeyNotFoundException for an absent key.
            return dicParam["GATHERING_ORDER_CODE"];
        }

        /// <summary>
        /// SaveGatheringOrderD
        /// 2011-07-27
        /// 专营店收款单明细信息保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SaveGatheringOrderD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The payment-line ID is a fresh GUID, written into the caller's dictionary so the
            // insert can bind it and returned at the end. The three state keys are also set on the
            // dictionary, while the INSERT writes '0' literals for those columns.
            string gatheringOrderDId = StringHelper.GetGUID();
            dicParam["GATHERING_ORDER_D_ID"] = gatheringOrderDId;
            dicParam["CHECK_STATE"] = "0";
            dicParam["VOUCHER_STATE"] = "0";
            dicParam["VOUCHER_CHECK_STATE"] = "0";

            #region 参数验证

            // The first pass only checks that the required keys are present and non-empty. It
            // collects every problem before throwing.
            var sbErrMsg = new StringBuilder();
            //收款流水号
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                sbErrMsg.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
            }

            //付款方式
            if (!dicParam.ContainsKey("PAY_TYPE") || string.IsNullOrEmpty(dicParam["PAY_TYPE"]))
            {
                sbErrMsg.Append("付款方式[PAY_TYPE]不能为空;");
            }

            //实收金额
            if (!dicParam.ContainsKey("FACT_RECEIVED_AMOUNT") || string.IsNullOrEmpty(dicParam["FACT_RECEIVED_AMOUNT"]))
            {
                sbErrMsg.Append("实收金额[FACT_RECEIVED_AMOUNT]不能为空;");
            }

            //专营店ID
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sbErrMsg.Append("专营店ID[DLR_ID]不能为空;");
            }

            //品牌编码
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sbErrMsg.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
            }

            if (sbErrMsg.Length > 0)
            {
                // Presence errors are thrown here, before the zero check, because that check reads
                // FACT_RECEIVED_AMOUNT through the indexer and needs the key to exist.
                throw new DataAccessException(sbErrMsg.ToString());
            }

            //#20130402 增加实收金额不能为零的验证
            if (NumberHelper.ToDecimal(dicParam["FACT_RECEIVED_AMOUNT"]) == 0)
                sbErrMsg.Append("实收金额[FACT_RECEIVED_AMOUNT]不能为0;");
            // A received amount equal to zero is rejected with its own message. Any non-zero value
            // passes this check, negative ones included.
            if (sbErrMsg.Length > 0)
            {
                throw new DataAccessException(sbErrMsg.ToString());
            }
            #endregion


            IDictionary<string, string> paramsICondition = new Dictionary<string, string>();
            paramsICondition = dicParam.DicConstruct();

            // DIFF_AMOUNT starts at 0 and the check and voucher states at '0'. The bank ID, name
            // and account are bound but not validated, so they may be empty.
            const string strSql = @"INSERT INTO T_FI_BU_GATHERING_ORDER_D (
                             GATHERING_ORDER_D_ID /*收款明细ID*/,
                             GATHERING_ORDER_ID /*收款流水号*/,
                             PAY_TYPE /*付款方式*/,
                             FACT_RECEIVED_AMOUNT /*实收金额*/,
                             DIFF_AMOUNT,/*差额*/
                             CHECK_STATE,/*核对标记*/
                             BANK_ID /*银行ID*/,
                             BANK_NAME /*银行名称*/,
                             BANK_ACCOUNT /*银行账号*/, 
                             VOUCHER_STATE,/*转凭证状态*/
                             VOUCHER_CHECK_STATE,/*转凭证核对状态_值列表*/
                             DLR_ID /*专营店ID*/,
                             CAR_BRAND_CODE /*品牌编码*/,
                             CREATOR /*创建人*/,
                             MODIFIER /*最后更新人员*/
                          )
                           VALUES(
                             @GATHERING_ORDER_D_ID,
                             @GATHERING_ORDER_ID,
                             @PAY_TYPE,
                             TO_NUMBER(@FACT_RECEIVED_AMOUNT),
                             0,
                             '0',
                             @BANK_ID,
                             @BANK_NAME,
                             @BANK_ACCOUNT,
                             '0',
                             '0',
                             @DLR_ID,
                             @CAR_BRAND_CODE,
                             @USER_ID,
                             @USER_ID
                          )";

            var tempParams = new string[] {"GATHERING_ORDER_D_ID","GATHERING_ORDER_ID", "PAY_TYPE", "FACT_RECEIVED_AMOUNT", "BANK_ID", "BANK_NAME", "BANK_ACCOUNT", "DLR_ID", "CAR_BRAND_CODE", "USER_ID" };
            int result = SqlQueryParser.Update(strSql,
                                               dicParam, tran, tempParams);

            // Zero affected rows is reported as ConcurrencyException, matching the header insert.
            if (result == 0)
            {
                throw new ConcurrencyException("新增专营店销售收款单明细,影响行数为0.");
            }

            return gatheringOrderDId;
        }
        /// <summary>
        /// QueryReceiveItemInfo
        /// 2011-08-03
        /// 查询收款项目信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryReceiveItemInfo(IDictionary<string, string> dicParam)
        {
            // Returns one row per payment line joined to its header for a link bill code and
            // dealer, newest receipt first. COUPON_AMOUNT is summed per header code, so a header
            // with two payment lines repeats the same coupon total on both rows. A header with no
            // enabled coupon use gets 0 through the NVL.
            var db = new SqlQueryParser();
            db.Sql(@"SELECT A.GATHERING_ITEM_CODE /*收款项目编码*/,
                               A.GATHERING_AMOUNT /*应收总金额*/,
                               f_db_getlookvalue('VE0131',A.GATHERING_ITEM_CODE,'') GATHERING_ITEM_CODE_CN,   
                               A.GATHERING_EMP_NAME /*收款人员*/,
                               A.GATERING_DATE /*收款日期*/,
                               A.PAYER /*退/付款人*/,
                               B.PAY_TYPE /*付款方式*/,
                               B.FACT_RECEIVED_AMOUNT /*实收金额*/,
                               (SELECT NVL(SUM(U.COUPON_AMOUNT),'0')
                              FROM T_VE_BU_COUPON_USE U
                             WHERE U.GATHERING_ORDER_CODE =A.GATHERING_ORDER_CODE
                               AND U.ISENABLE = '1' )COUPON_AMOUNT /*优惠券抵扣额*/
                          FROM T_FI_BU_GATHERING_ORDER A
                         INNER JOIN T_FI_BU_GATHERING_ORDER_D B ON A.GATHERING_ORDER_ID = B.GATHERING_ORDER_ID
                         WHERE A.IS_ENABLE=1
                        ");
            db.Sql("LINK_BILL_CODE", "   AND A.LINK_BILL_CODE = @LINK_BILL_CODE /*关联单据编号*/");
            db.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID /*专营店ID*/");
            db.Sql(" ORDER BY A.GATERING_DATE DESC");
            return db.Query(dicParam);
        }
        /// <summary>
        /// UpdateSaleOrderByGathering
        /// 2011-08-03
        /// 更新销售订单信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleOrderByGathering(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 参数验证
            // All four keys are required. UPDATE_CONTROL_ID is the lock token the caller read with
            // the line, for example from QuerySaleReceiveInfo or QuerySaleReceiveItemInfo.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "LINK_BILL_CODE", "销售订单号");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "员工ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "UPDATE_CONTROL_ID", "并发控制ID");
            #endregion
            #region SQL
            var strSql = new StringBuilder();

            // The three received columns are recomputed from every enabled receipt header for this
            // link bill code and dealer, not incremented. RECEIVED_DESPOIST sums item '0',
            // RECEIVED_LOAN_POUNDAGE sums item '3', and RECE_CONTRACT_PRICE sums items '0' and
            // '1'. Headers of 5000 (item '0') and 95000 (item '1') therefore give 5000, null and
            // 100000. A SUM over no rows is null, so a total with no matching header becomes null
            // rather than 0. FIRST_GATHERING_DATE is set only the first time, and
            // UPDATE_CONTROL_ID is renewed with SYS_GUID so an older token cannot update the line
            // again.
            strSql.Append(@"UPDATE T_VE_BU_SALE_ORDER_D
              SET RECEIVED_DESPOIST =(SELECT SUM(NVL(FACT_RECEIVED_AMOUNT,0)) AS PRICE FROM T_FI_BU_GATHERING_ORDER A WHERE A.LINK_BILL_CODE=@LINK_BILL_CODE AND A.DLR_ID=@DLR_ID AND A.IS_ENABLE=1 AND A.GATHERING_ITEM_CODE='0'),
              RECEIVED_LOAN_POUNDAGE = (SELECT SUM(NVL(FACT_RECEIVED_AMOUNT,0)) AS PRICE FROM T_FI_BU_GATHERING_ORDER A WHERE A.LINK_BILL_CODE=@LINK_BILL_CODE AND A.DLR_ID=@DLR_ID AND A.IS_ENABLE=1 AND A.GATHERING_ITEM_CODE ='3'),
              /*RECE_CONTRACT_PRICE =(SELECT SUM(NVL(FACT_RECEIVED_AMOUNT,0)) AS PRICE FROM T_FI_BU_GATHERING_ORDER A WHERE A.LINK_BILL_CODE=@LINK_BILL_CODE AND A.DLR_ID=@DLR_ID AND A.IS_ENABLE=1 AND A.GATHERING_ITEM_CODE IN ('0','1','3')),*/
RECE_CONTRACT_PRICE =(SELECT SUM(NVL(FACT_RECEIVED_AMOUNT,0)) AS PRICE FROM T_FI_BU_GATHERING_ORDER A WHERE A.LINK_BILL_CODE=@LINK_BILL_CODE AND A.DLR_ID=@DLR_ID AND A.IS_ENABLE=1 AND A.GATHERING_ITEM_CODE IN ('0','1')),
              FIRST_GATHERING_DATE=(CASE WHEN FIRST_GATHERING_DATE IS NULL THEN SYSDATE ELSE FIRST_GATHERING_DATE END),
              MODIFIER=@USER_ID,
              LAST_UPDATED_DATE=SYSDATE,
              UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SUB_SALE_ORDER_CODE=@LINK_BILL_CODE  AND IS_ENABLE=1 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            #endregion



            // DLR_ID is bound only inside the subqueries. The outer WHERE finds the line by
            // SUB_SALE_ORDER_CODE, IS_ENABLE and the lock token alone.
            string[] tempParams = new string[] { "LINK_BILL_CODE", "DLR_ID", "USER_ID", "UPDATE_CONTROL_ID" };


            var iResult = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, tempParams);


            // No updated row means the token was stale, or the line is missing or disabled. Each
            // case raises ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }



        /// <summary>
        /// QueryGatheringOrder
        /// 2011-08-09
        /// 收款单流水账查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryGatheringOrder(IDictionary<string, string> dicParam)
        {
            // This receipt ledger query uses exact equality for every optional filter, CUST_NAME
            // included, unlike the LIKE match in the sale-line lists. COUPON_AMOUNT is the sum of
            // the header's enabled coupon uses, or 0 when there are none. The ORDER BY is chained
            // last, after all filters.
            var db = new SqlQueryParser();
            db.Sql(@"
						 SELECT 
							 FI.GATHERING_ORDER_ID /*收款流水号*/,
							 FI.GATHERING_ORDER_CODE /*收款单号*/,
							 FI.GATHERING_OBJECT /*收款对象*/,
							 FI.DLR_CUST_NO /*专营店客户编码*/,
							 FI.CUST_NAME /*客户名称*/,
							 FI.VIN /*VIN码*/,
							 FI.GATHERING_ITEM_CODE /*收款项目编码*/,
       f_db_getlookvalue('VE0131', FI.GATHERING_ITEM_CODE,'') GATHERING_ITEM_CODE_CN,
							 FI.ORDER_TYPE /*单据类型*/,
							 FI.GATHERING_AMOUNT /*应收总金额*/,
							 FI.LINK_BILL_CODE /*关联单据编号*/,
							 FI.FACT_RECEIVED_AMOUNT /*实收总金额*/,
							 FI.GATHERING_EMP_NAME /*收款人员*/,
							 FI.GATERING_DATE /*收款日期*/,
							 FI.PAYER /*退/付款人*/,
							 FI.BALANCE_STATE /*结算标志*/,
							 FI.BALANCE_MAN /*结算人员*/,
							 FI.BALANCE_DATE /*结算日期*/,
							 FI.DISCOUNT_AMOUNT /*折扣*/,
							 FI.DISCOUNT_REASON /*折扣原因*/,
							 FI.CANCEL_BALANCE_STATE /*反结算标记*/,
							 FI.CANCEL_BALANCE_DATE /*反结算时间*/,
							 FI.CANCEL_EMP_NAME /*反结算人*/,
							 FI.REMARK /*备注*/,
							 FI.CUST_CARD_NO /*会员卡号*/,
							 FI.PV_POINT /*厂家积分抵扣额*/,
							 FI.DLR_POINT /*专营店积分抵扣额*/,
							 FI.CARD_AMOUNT /*卡金额支付额*/,
							 FI.DLR_ID /*专营店ID*/,
							 FI.CAR_BRAND_CODE /*品牌编码*/,
							 FI.CREATOR /*创建人*/,
							 FI.CREATED_DATE /*创建时间*/,
							 FI.MODIFIER /*最后更新人员*/,
							 FI.LAST_UPDATED_DATE /*最后更新时间*/,
							 FI.IS_ENABLE /*是否可用*/,
							 FI.SDP_USER_ID /*SDP用户ID*/,
							 FI.SDP_ORG_ID /*SDP组织ID*/,
							 FI.UPDATE_CONTROL_ID /*并发控制字段*/,
                             (SELECT NVL(SUM(U.COUPON_AMOUNT),'0')
                              FROM T_VE_BU_COUPON_USE U
                             WHERE U.GATHERING_ORDER_CODE =FI.GATHERING_ORDER_CODE
                               AND U.ISENABLE = '1' )COUPON_AMOUNT /*优惠券抵扣额*/
						 FROM T_FI_BU_GATHERING_ORDER FI
						 WHERE 1=1")
              .Sql("GATHERING_ORDER_ID", "AND  FI.GATHERING_ORDER_ID=@GATHERING_ORDER_ID")
              .Sql("GATHERING_ORDER_CODE", " AND  FI.GATHERING_ORDER_CODE=@GATHERING_ORDER_CODE")
              .Sql("GATHERING_OBJECT", "AND  FI.GATHERING_OBJECT=@GATHERING_OBJECT")
              .Sql("DLR_CUST_NO", "AND  FI.DLR_CUST_NO=@DLR_CUST_NO")
              .Sql("CUST_NAME", "AND FI.CUST_NAME=@CUST_NAME")
              .Sql("VIN", "AND  FI.VIN=@VIN")
              .Sql("GATHERING_ITEM_CODE", "AND  FI.GATHERING_ITEM_CODE=@GATHERING_ITEM_CODE")
              .Sql("ORDER_TYPE", " AND  FI.ORDER_TYPE=@ORDER_TYPE")
              .Sql("LINK_BILL_CODE", "AND  FI.LINK_BILL_CODE=@LINK_BILL_CODE")
              .Sql("BALANCE_STATE", "AND  FI.BALANCE_STATE=@BALANCE_STATE")
              .Sql("CANCEL_BALANCE_STATE", " AND  FI.CANCEL_BALANCE_STATE=@CANCEL_BALANCE_STATE")
              .Sql("CUST_CARD_NO", "AND  FI.CUST_CARD_NO=@CUST_CARD_NO")
              .Sql("DLR_ID", "AND  FI.DLR_ID=@DLR_ID")
              .Sql("CAR_BRAND_CODE", "AND  FI.CAR_BRAND_CODE=@CAR_BRAND_CODE")
              .Sql("CREATED_DATE", "AND  FI.CREATED_DATE=@CREATED_DATE")
              .Sql("IS_ENABLE", "AND  FI.IS_ENABLE=@IS_ENABLE")
              .Sql("UPDATE_CONTROL_ID", "AND  FI.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID")
              .Sql(" ORDER BY  GATERING_DATE DESC");
            return db.Query(dicParam);
        }
        /// <summary>
        /// 2011-8-10
        /// 获取收款总金额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public double QueryContractUnGatheringTotal(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns the contract money still owed on a sale line, with null amounts read as 0. A
            // price of 100000 with 60000 received gives 40000, and an overpaid line gives a
            // negative value. It reads through the caller's transaction, so it sees received
            // totals that UpdateSaleOrderByGathering has written but not yet committed.
            var db = new SqlQueryParser();
            db.Sql(@"SELECT nvl(CONTRACT_PRICE,0)-nvl(RECE_CONTRACT_PRICE,0) NEED_PAY FROM  t_ve_bu_sale_order_d WHERE 1=1 ");
            db.Sql("LINK_BILL_CODE", "   AND SUB_SALE_ORDER_CODE = @LINK_BILL_CODE /*收款项目编码*/");
            DataTable dt = db.Query(dicParam, tran);
            // Only the first row is used. No matching line makes Rows[0] throw
            // IndexOutOfRangeException, and if several lines match, only the first one counts.
            return Convert.ToDouble(db.Query(dicParam, tran).Rows[0][0]);
        }
        /// <summary>
        /// MakePeed
        /// 2011-09-13 餐前制单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> MakePeed(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            // A new GUID is stored under StaticConstant.UNIQUE_FLAG in the caller's dictionary and
            // passed to CallStoredProcedure with the input values. V_VOU_CODE, V_DLR_ID and
            // V_BIZ_KEY1 must all be present, or the indexers below throw.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            IDictionary<string, object> outParam = new Dictionary<string, object>();
            IDictionary<string, string> paramsICondition = new Dictionary<string, string>();
            //创建存储过程
            const string strOraSql = @"P_FI_VOU_PEEK-V_VOU_CODE:varchar2:INPUT:50,
                                                      V_DLR_ID:varchar2:INPUT:50,
                                                      V_BIZ_KEY1:varchar2:INPUT:50:1024-executeNonQuery";

            // Values are given by position, so their order has to match the three input parameters
            // in the descriptor string above.
            var para = new string[] { dicParam["V_VOU_CODE"].ToString(), dicParam["V_DLR_ID"].ToString(), dicParam["V_BIZ_KEY1"].ToString() };

            // The result is cast to the concrete Dictionary type. Any other IDictionary
            // implementation would raise InvalidCastException here.
            outParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strOraSql, para, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return outParam;
        }
        /// <summary>
        /// QueryCouponUseCount
        /// 优惠券查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int QueryCouponUseCount(IDictionary<string, string> dicParam)
        {
            // Counts coupon-use rows for SALE_ORDER_ID whatever their ISENABLE value. The count
            // goes through Convert.ToInt16, so it must stay at or below 32767.
            var db = new SqlQueryParser();
            db.Sql(@"select count(1) from T_VE_BU_COUPON_USE t where 1=1");
            db.Sql("SALE_ORDER_ID", "  AND SALE_ORDER_ID = @SALE_ORDER_ID");
            return Convert.ToInt16(db.Query(dicParam).Rows[0][0]);
        }
        /// <summary>
        /// QueryCouponInfo
        /// 优惠券信息查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCouponInfo(IDictionary<string, string> dicParam)
        {
            // Reads the coupon settings row: ATTRIBUTE1 is the deductible amount and ATTRIBUTE2
            // the most coupons allowed. dicParam has no placeholder to bind in this SQL.
            var db = new SqlQueryParser();
            db.Sql(@"SELECT ATTRIBUTE1 , /*可抵扣额*/ ATTRIBUTE2 /*最多可以使用券数*/
                         FROM t_cyvatra_sys_info WHERE IS_ENABLE = '1' AND parameter_code ='SYS_VE_CONFIG_TJGC'");
             
            return db.Query(dicParam);
        }
        /// <summary>
        /// QueryCouponUrl
        /// 优惠券url信息查询
        /// </summary>
        /// <returns></returns>
        public string QueryCouponUrl()
        {
            // The query has no parameters, so an empty dictionary is passed. The first row's
            // PARAMETER_VALUE is returned, and a missing config row makes Rows[0] throw
            // IndexOutOfRangeException.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            var db = new SqlQueryParser();
            db.Sql(@"SELECT PARAMETER_VALUE FROM cyvatra.T_CYVATRA_SYS_INFO T WHERE T.PARAMETER_CODE='SYS_VE_WX_TJGC'");
            return db.Query(dicParam).Rows[0][0].ToString();
        }
        /// <summary>
        /// QueryCouponIsUse
        /// 优惠券是否使用
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int QueryCouponIsUse(IDictionary<string, string> dicParam)
        {
            // Counts enabled uses of one coupon code, so a result above zero means the coupon is
            // already taken.
            var db = new SqlQueryParser();
            db.Sql(@"select count(1) from T_VE_BU_COUPON_USE t where ISENABLE='1' ");
            db.Sql("COUPON_CODE", "  AND COUPON_CODE = @COUPON_CODE");
            return Convert.ToInt16(db.Query(dicParam).Rows[0][0]);
        }

        /// <summary>
        /// AddCouPon
        /// 2012-04-17
        /// 优惠券支付新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddCouPon(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Inserts one coupon-use row, with its ID from sys_guid() and send_flag fixed at 1,
            // and returns the caller's SALE_ORDER_D_ID. The dictionary holds objects, so that
            // value is turned into a string with ToString, and a null value there would throw
            // NullReferenceException.
            IDictionary<string, object> InsertParam = new Dictionary<string, object>();
            InsertParam = (Dictionary<string, object>)dicParam.DicConstruct();

            const string strSql = @"
						 INSERT INTO T_VE_BU_COUPON_USE /*优惠券支付明细表*/
  (coupon_use_id, /*优惠券支付id*/
  sale_order_id, /*收款单id*/
  sale_order_d_id, /*收款单明细id*/
  gathering_order_code, /*收款单号*/
  contract_no, /*合同编号*/
  DLR_ID, /*网点编码*/
  COUPON_CODE, /*优惠券编码*/
  coupon_amount, /*实际抵扣额*/  
  send_flag, /*发送状态*/  
  creator,  /*创建人员工id*/  
  modifier /*修改人员工id*/
  )
VALUES
  (sys_guid(),
   @SALE_ORDER_ID,
   @SALE_ORDER_D_ID,
   @GATHERING_ORDER_CODE,
   @CONTRACT_NO,
   @DLR_ID,
   @COUPON_CODE,
   @COUPON_AMOUNT,  
   1,  
   @USER_ID,  
   @USER_ID   
   )";


            // USER_ID is listed twice to match the creator and modifier placeholders, as in the
            // receipt-header insert.
            int result = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { 
                    "SALE_ORDER_ID",
                    "SALE_ORDER_D_ID",
                    "GATHERING_ORDER_CODE",
                    "CONTRACT_NO",
                    "DLR_ID",
                    "COUPON_CODE",
                    "COUPON_AMOUNT",
                    "USER_ID",
                    "USER_ID"
            });
            // A coupon insert that affects no row raises ConcurrencyException, so the surrounding
            // transaction can be rolled back.
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增优惠券]影响行数为0.");
            }




            return dicParam["SALE_ORDER_D_ID"].ToString();
        }

        /// <summary>
        /// 2012-05-31
        ///  优惠券对话框初始化
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryCouponConfig()
        {
            // Builds the coupon-dialog setup in two steps on one parser: the pilot settings row,
            // then today's date from the database server. RES_TYPE "1" means a settings row
            // exists, and only in that case are DATA and DATE added. RES_TYPE "0" returns that key
            // alone.
            var db = new SqlQueryParser();
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            db.Sql(@" SELECT T.ATTRIBUTE1, /*是否试点*/
                                 T.ATTRIBUTE2,/*启用时间*/
                                 T.ATTRIBUTE3 /*试点店dlr_code*/
                          FROM T_CYVATRA_SYS_INFO T
                         WHERE PARAMETER_CODE = 'SYS_VE_CONFIG_TJGC_ISENABLE'
                           AND IS_ENABLE = '1'");
            IDictionary<string, object> dicFinalResult = new Dictionary<string, object>();                                       
            DataTable queryResult = db.Query(dicParam);
            // The builder is cleared so the date query does not get appended to the settings SQL
            // that has just run.
            db.Clear();

            // The date is formatted as 'YYYY-MM-DD' from the database clock, not the application
            // server's. It arrives as a one-row, one-column table.
            db.Sql(@" SELECT TO_CHAR(SYSDATE,'YYYY-MM-DD') FROM DUAL");
            DataTable nowDate = db.Query(dicParam);

            if (queryResult.Rows.Count > 0)
            {
                dicFinalResult["DATA"] = queryResult;
                dicFinalResult["DATE"] = nowDate;
                dicFinalResult["RES_TYPE"] = "1";
            }
            else
            {
                dicFinalResult["RES_TYPE"] = "0";
            }
            return dicFinalResult;           			
        }

        /// <summary>
        /// 2012-06-13
        ///  微信支付查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int QueryMsgIsPay(IDictionary<string, string> dicParam)
        {
            // Counts mobile-pay ledger entries with STATUS '1' for PAY_NO, so a result above zero
            // means that payment was completed.
            var db = new SqlQueryParser();
            db.Sql(@"select count(1) from T_CYVATRA_WXPAY_WASTEBOOK t where  STATUS='1' ");
            db.Sql("PAY_NO", " AND T.PAY_NO=@PAY_NO");
            return Convert.ToInt16(db.Query(dicParam).Rows[0][0]);
        }

        /// <summary>
        /// 2012-07-04
        /// 查询是否有小额支付的记录数
        /// </summary>
        /// <returns></returns>
        public DataTable QueryTinyMsgIsPay(IDictionary<string, string> dicParam)
        {
            // Lists mobile-pay records with STATUS '0' that are still enabled and not yet tied to
            // a receipt, giving each record's AMOUNT and WEI_NO.
            var db = new SqlQueryParser();
            db.Sql(@"SELECT T.AMOUNT,T.WEI_NO
                          FROM T_CYVATRA_WXPAY_RECORD t
                         WHERE STATUS = '0'       
                           AND T.IS_ENABLE = '1'
                           AND T.GATHERING_ORDER_CODE IS NULL");
            db.Sql("BUSI_NO", "  AND T.BUSI_NO = @BUSI_NO");
            db.Sql("WEI_NO", "  AND T.WEI_NO = @WEI_NO");
            // The key BUIS_TYPE binds the BUSI_TYPE column. Callers must spell it this way here,
            // while UpdateWxPayRecode reads BUSI_TYPE.
            db.Sql("BUIS_TYPE", "  AND T.BUSI_TYPE = @BUIS_TYPE");
            db.Sql("DLR_ID", "   AND T.DLR_ID = @DLR_ID");
            return db.Query(dicParam);
        }
        /// <summary>
        /// 2012-07-05
        /// 通过支付方式获取对应的小额支付内容
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable GetPayCodeAndPayContent(IDictionary<string, string> dicParam)
        {
            // Returns the lookup names under type VE0290, optionally narrowed to one value code by
            // BUSI_TYPE.
            var db = new SqlQueryParser();
            db.Sql(@"select V.LOOKUP_VALUE_NAME AS CONTENT
                          from t_cyvatra_lookup_type t
                         inner join t_cyvatra_lookup_value v
                            on t.lookup_type_code = v.lookup_type_code
                         where t.lookup_type_code = 'VE0290'
                         ");
            db.Sql("BUSI_TYPE", "AND v.lookup_value_code=@BUSI_TYPE ");
            return db.Query(dicParam);
        }
        /// <summary>
        /// 2012-07-06
        /// 更新微信付款记录表里的收款流水号
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateWxPayRecode(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 参数验证
            // All five keys must be non-empty before the record is tied to a receipt.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "GATHERING_ORDER_CODE", "收款单号");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "MODIFIER", "员工id");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "WEI_NO", "微信支付单号");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "BUSI_TYPE", "微支付类型");

            #endregion
            #region SQL
            StringBuilder strSql = new StringBuilder();

            // Stamps the receipt code on the enabled, STATUS '0' record that matches WEI_NO,
            // dealer and BUSI_TYPE. This is the link QueryTinyMsgIsPay and DeleteWxPayRecode test
            // with GATHERING_ORDER_CODE IS NULL. The modifier, timestamp and a new
            // UPDATE_CONTROL_ID are set in the same step.
            strSql.Append(@"UPDATE T_CYVATRA_WXPAY_RECORD T
               SET T.GATHERING_ORDER_CODE=@GATHERING_ORDER_CODE,
                   T.MODIFIER=@MODIFIER,
                   T.LAST_UPDATED_DATE=systimestamp,
                   T.UPDATE_CONTROL_ID=sys_guid()
             WHERE T.WEI_NO = @WEI_NO
               AND T.DLR_ID = @DLR_ID
               AND T.STATUS='0'
               AND IS_ENABLE='1'
               AND T.BUSI_TYPE = @BUSI_TYPE");

            #endregion

            string[] tempParams = new string[] { "GATHERING_ORDER_CODE", "DLR_ID", "MODIFIER", "WEI_NO", "BUSI_TYPE" };

            var iResult = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, tempParams);


            // No matching record raises ConcurrencyException, so a receipt cannot be saved against
            // a pay record that is missing, disabled or already settled.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }


            return iResult;
        }
        /// <summary>
        /// 2012-07-06
        /// 删除微信付款记录表里的收款流水号
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteWxPayRecode(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 参数验证
            // Requires dealer, modifier and business number, the three values the WHERE and SET
            // clauses bind.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "MODIFIER", "员工id");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "BUSI_NO", "业务单据号");
            #endregion
            #region SQL
            StringBuilder strSql = new StringBuilder();

            // A soft delete: IS_ENABLE is set to '0' on every enabled, STATUS '0' record for this
            // business number and dealer that has no receipt code yet. Records already tied to a
            // receipt are left alone.
            strSql.Append(@"UPDATE T_CYVATRA_WXPAY_RECORD T
               SET T.IS_ENABLE = '0',
                   T.MODIFIER=@MODIFIER,
                   T.LAST_UPDATED_DATE=systimestamp,
                   T.UPDATE_CONTROL_ID=sys_guid()
            WHERE STATUS = '0'       
                  AND T.IS_ENABLE = '1'
                  AND T.STATUS='0'
                  AND T.GATHERING_ORDER_CODE IS NULL
                  AND BUSI_NO=@BUSI_NO
                  AND DLR_ID=@DLR_ID");
            #endregion

            string[] tempParams = new string[] { "DLR_ID", "MODIFIER", "BUSI_NO" };

            var iResult = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, tempParams);


            // Finding nothing to release also raises ConcurrencyException. A caller that may have
            // no unbound records must expect this exception rather than a zero result.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }


            return iResult;
        }
    }
}
