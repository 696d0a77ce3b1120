/*
 * Builds and runs the Oracle SQL behind refunds of vehicle sales returns (销退). It reads the refund
 * items, lists refundable return orders with paging, counts them with a fee total, and records the
 * refund. Reads pass a dictionary of filters to SqlQueryParser. Each insert and update method
 * takes a DbTransaction and a dictionary, and throws ConcurrencyException when no row is affected.
 * Updates match on UPDATE_CONTROL_ID, and most of them replace it with SYS_GUID(), so a caller
 * must pass the token it last read, such as RO_UPDATE_CONTROL_ID or SALE_UPDATE_CONTROL_ID from
 * QuerySaleRefund. Some values are inlined into the SQL text after SafeSqlValue doubles their
 * quotes; the others use @ placeholders named after dictionary keys.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Finance.DLRFinance.Refund
{
    /// <summary>
    /// VE0_Finance-销售退回（销退）
    /// </summary>
   public  class DRefund
   {
       /// <summary>
       /// 查询公共返利项目
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public DataTable QueryRefundItem(IDictionary<string, string> dicParam)
       {
           // Each method builds its own SqlQueryParser, so SQL fragments from one query do not
           // carry over into another.
           SqlQueryParser sqlHelper = new SqlQueryParser();

           sqlHelper.Sql("SELECT A1.GATHERING_ITEM_CODE RETUN_ITEM,");//0 1 5
           sqlHelper.Sql("       A1.GATHERING_ITEM_NAME RETUN_ITEM_NAME");
           sqlHelper.Sql("  FROM T_FI_DB_GATHERING_ITEM A1");
           // The IN list fixes which gathering items can be offered as refund items. A new code
           // has to be added here as well as being enabled.
           sqlHelper.Sql(" WHERE A1.GATHERING_ITEM_CODE IN ('0', '1', '5')");
           sqlHelper.Sql(" AND A1.IS_ENABLE = '1'");
           // The keyed overload ties this fragment to the NET_CODE_FIRST entry of dicParam, the
           // same name as its @NET_CODE_FIRST placeholder.
           sqlHelper.Sql("NET_CODE_FIRST", "  AND A1.NET_CODE = @NET_CODE_FIRST");

           return sqlHelper.Query(dicParam);
       }

       /// <summary>
       /// 销售退回订单查询
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public IDictionary<string, object> QuerySaleRefund(IDictionary<string, string> dicParam)
       {
           SqlQueryParser sqlHelper = new SqlQueryParser();

           // Both UNION branches are wrapped in the derived table T, so the final ORDER BY and
           // QueryPage work on the combined rows.
           sqlHelper.Sql("SELECT * FROM (");
           sqlHelper.Sql("       SELECT RO.SALE_ORDER_RETRUN_ID, /*销退申请单ID 销售申请单ID*/");
           sqlHelper.Sql("       RO.SALE_ORDER_RETURN_CODE, /*销退申请单号*/");
           sqlHelper.Sql("       RO.SALE_ORDER_TYPE, /*退订类型  值列表:VE0031*/");
           sqlHelper.Sql("       RO.SALE_ORDER_REASON, /*销退原因*/");
           sqlHelper.Sql("       RO.SALE_ORDER_NOTE, /*销退说明*/");
           sqlHelper.Sql("       NVL(RO.SALE_ORDER_FEE,0) SALE_ORDER_FEE, /*销退金额*/");
           sqlHelper.Sql("       RO.RETURN_BUY_AMOUNT, /*退订购车费*/");
           sqlHelper.Sql("       RO.RETURN_STATE, /*退订状态  值列表：VE0033*/");
           sqlHelper.Sql("       RO.AUDIT_EMP_NO, /*审核人员*/");
           // Only state 7 reads as refunded. States 3 and 5, the other states the WHERE lets
           // through, show as awaiting refund.
           sqlHelper.Sql("DECODE(RO.RETURN_STATE,'7','已退款','待退款') RETURN_STATE_CN,");
           sqlHelper.Sql("       RO.AUDIT_DATE, /*审核时间*/");
           sqlHelper.Sql("       RO.AUDIT_DESC, /*审核说明*/");
           sqlHelper.Sql("       RO.ORDER_DLR_ID, /*下单专营店*/");
           sqlHelper.Sql("       RO.DELIVERY_DLR_ID, /*交车专营店*/");
           sqlHelper.Sql("       RO.RETURN_DELIVERY_AMOUNT, /*代交车店销退金额*/");
           sqlHelper.Sql("       RO.DLR_POINT_AMOUNT, /*DLR积分金额*/");
           sqlHelper.Sql("       RO.FACTORY_POINT_AMOUNT, /*主机厂积分金额*/");
           sqlHelper.Sql("       RO.CONSUME_CARD_AMOUNT, /*会员卡消费金额*/");
           sqlHelper.Sql("       NVL(RO.DISPOSAL_AMOUNT,0) DISPOSAL_AMOUNT, /*罚金*/");
           sqlHelper.Sql("       RO.BUY_CUST_ID, /*客户ID*/");
           sqlHelper.Sql("       RO.SALE_EMP_ID, /*销售顾问ID*/");
           sqlHelper.Sql("       RO.APPLY_DATE, /*申请时间*/");
           sqlHelper.Sql("       RO.VIN, /*VIN码*/");
           sqlHelper.Sql("       RO.CAR_CONFIG_ID, /*车型配置ID*/");
           sqlHelper.Sql("       RO.CAR_COLOR_ID, /*车身颜色ID*/");
           sqlHelper.Sql("       RO.CAR_INCOLOR_ID, /*内饰颜色ID*/");
           sqlHelper.Sql("       RO.CAR_BRAND_CODE, /*车辆品牌编码  品牌编码*/");
           sqlHelper.Sql("       OD.SUB_SALE_ORDER_CODE,");
           sqlHelper.Sql("       I.INVOICE_STATE,"); 
           // A missing invoice row from the left join, and any state other than 1 or 2, both show
           // as not invoiced.
           sqlHelper.Sql("       decode(i.invoice_state, null,'未开票','1','已开票','2','已作废','未开票') INVOICE_STATE_CN,");
           sqlHelper.Sql("       OD.SALE_CONTRACT_CODE,");
           sqlHelper.Sql("       OD.SALE_ORDER_STATE,");
           sqlHelper.Sql("       O.SALE_ORDER_CODE,");
           // The detail row's concurrency token gets its own alias so it stays apart from
           // RO_UPDATE_CONTROL_ID. It is the token UpdateSaleOrderD_AbnormalState matches on.
           sqlHelper.Sql("       OD.UPDATE_CONTROL_ID SALE_UPDATE_CONTROL_ID,");
           sqlHelper.Sql("       OD.SALE_ORDER_D_ID,");
           sqlHelper.Sql("       NVL(OD.RECE_CONTRACT_PRICE,0) RECE_CONTRACT_PRICE,");
           // UpdateSaleReturnOrder needs this token as UPDATE_CONTROL_ID. That update replaces the
           // token, so the row must be read again before any further change.
           sqlHelper.Sql("       RO.UPDATE_CONTROL_ID RO_UPDATE_CONTROL_ID,");
           sqlHelper.Sql("       CUST.CUST_NAME,");
           sqlHelper.Sql("       CUST.PHONE,");
           sqlHelper.Sql("       EMP.EMP_NAME,");
           sqlHelper.Sql("       NVL(RO.RETURNED_TOTAL, 0) RETURNED_TOTAL， /*已退金额*/");
           // DUE subtracts the amount already returned from the raw contract price, e.g. 100000 -
           // NVL(null,0) = 100000. The price is not wrapped in NVL here, so a null price gives a
           // null DUE while the RECE_CONTRACT_PRICE column shows 0.
           sqlHelper.Sql("OD.RECE_CONTRACT_PRICE - NVL(RO.RETURNED_TOTAL, 0) DUE,");
           sqlHelper.Sql("       CASE");
           // The result is '1' only when the fee equals the returned total. A fee of 5000 with
           // RETURNED_TOTAL 5000 gives '1'; with RETURNED_TOTAL null, read as 0, it gives '0'. A
           // null fee never compares equal, so it also gives '0'.
           sqlHelper.Sql("         WHEN RO.SALE_ORDER_FEE = NVL(RO.RETURNED_TOTAL, 0) THEN");
           sqlHelper.Sql("          '1'");
           sqlHelper.Sql("         ELSE");
           sqlHelper.Sql("          '0'");
           sqlHelper.Sql("       END GATHERING_STATE,");
           // The G columns come from the left-joined receipt, so they stay null until a receipt
           // links to this return. A return with several linked receipts appears once per receipt.
           sqlHelper.Sql("       G.FACT_RECEIVED_AMOUNT,");
           sqlHelper.Sql("       G.GATHERING_EMP_NAME,");
           sqlHelper.Sql("       G.PAYER,");
           sqlHelper.Sql("       G.GATERING_DATE,");
           // Uses the intent record's card number, and falls back to RETAIN_RECOMMEND_CARD_CODE
           // when that number is null.
           sqlHelper.Sql("       nvl(INTE.IC_CARD_NO,RETAIN_RECOMMEND_CARD_CODE) CUST_CARD_NO,");//会员卡号

           sqlHelper.Sql("       G.PV_POINT, /*厂家积分抵扣额*/");
		   sqlHelper.Sql("	     G.DLR_POINT, /*专营店积分抵扣额*/");
		   sqlHelper.Sql("	     G.CARD_AMOUNT, /*卡金额支付额*/");
           // MAX collapses several configuration rows for one CAR_CONFIG_ID into one value, so the
           // scalar subquery cannot return more than one row. With no match the result is null.
           sqlHelper.Sql(" (SELECT MAX(V.STD_CAR_CODE) FROM v_ve_base_cartypeconfig V WHERE  v.CAR_CONFIG_ID=OD.car_config_id) CARTYPE,/*车型中类码*/");
           sqlHelper.Sql(" INTE.Customer_Source SMTYPE,/*客户来源*/");
           // Sums enabled coupon use for the whole sale order, not only this detail line. With no
           // coupon rows SUM is null, and NVL turns it into 0.
           sqlHelper.Sql("       (SELECT NVL(SUM(U.COUPON_AMOUNT), '0')");
           sqlHelper.Sql("             FROM T_VE_BU_COUPON_USE U");
           sqlHelper.Sql("            WHERE U.SALE_ORDER_ID = O.SALE_ORDER_ID");
           sqlHelper.Sql("              AND ISENABLE = '1') COUPON_AMOUNT, /*优惠券抵扣额度*/");
           sqlHelper.Sql("       OD.CREATED_DATE,");
           sqlHelper.Sql("       O.SALE_TYPE_ID");
           sqlHelper.Sql("  FROM T_VE_BU_SALE_RETURN_ORDER RO");
           // These joins are inner joins. A return missing its detail, order, customer, employee
           // or matching intent record is left out of the list.
           sqlHelper.Sql("  JOIN T_VE_BU_SALE_ORDER_D OD ON RO.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID");
           sqlHelper.Sql("  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID");
           sqlHelper.Sql("  JOIN T_MDM_DLR_CUST_INFO CUST ON CUST.DLR_CUST_NO = RO.BUY_CUST_ID");
           sqlHelper.Sql("  JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = RO.SALE_EMP_ID");
           sqlHelper.Sql("  JOIN T_MDM_DLR_CUST_INTENT INTE /*带出会员卡号*/");
           sqlHelper.Sql("    ON INTE.DLR_CUST_NO=CUST.DLR_CUST_NO");
           sqlHelper.Sql("    AND INTE.INTENT_CUST_NO=O.CUST_INTENT_ID");
           // Receipts are found where LINK_BILL_CODE equals the return code. AddSaleRefund
           // therefore has to be given the return code as LINK_BILL_CODE for a refund to show
           // here.
           sqlHelper.Sql("  LEFT JOIN T_FI_BU_GATHERING_ORDER G ON /*G.LINK_BILL_CODE=RO.SALE_ORDER_RETRUN_ID*/ G.LINK_BILL_CODE=RO.SALE_ORDER_RETURN_CODE");
           sqlHelper.Sql("  LEFT JOIN T_FI_BU_CAR_SALE_INVOICE I ON I.SUB_SALE_ORDER_CODE=OD.SUB_SALE_ORDER_CODE and i.is_enable='1'");
           // AND binds tighter than OR, so a row qualifies in one of three ways. The state is 5 or
           // 7; or the state is 3 and the VIN is in T_MDM_DLR_CAR_STORE with move state 'PM910';
           // or the state is 3 and the detail has no VIN. Oracle treats '' as null, so both forms
           // of "no VIN" match.
           sqlHelper.Sql(" WHERE  (RO.RETURN_STATE in ('5','7') or");//退订信息审核通过
           sqlHelper.Sql("       (RO.RETURN_STATE = '3' AND EXISTS");//（车辆预分配状态/车辆出库状态等） 并且退订车辆已分配（仓库基础表存在该车辆信息）
           sqlHelper.Sql("        (SELECT 1");
           sqlHelper.Sql("            FROM T_MDM_DLR_CAR_STORE S");
           sqlHelper.Sql("           WHERE S.VIN = RO.VIN");
           sqlHelper.Sql("             AND S.MOVE_STATE='PM910')) OR");
           sqlHelper.Sql("       RO.RETURN_STATE = '3' AND (OD.VIN IS NULL or od.vin='')) and ro.return_state<>'1'");//车辆预分配状态并且车辆未分配（销售订单明细未关联车辆信息）
           // Disabled detail, order and return rows are excluded whichever of the three state
           // cases let the row in.
           sqlHelper.Sql("   AND OD.IS_ENABLE = '1'");
           sqlHelper.Sql("   AND O.IS_ENABLE = '1'");
           sqlHelper.Sql("   AND RO.IS_ENABLE = '1'");

           //退订待退款
           if (dicParam.SafeGet("DLR_ID") != string.Empty)
           {
               // The optional filters extend the first branch's WHERE before the UNION, and the
               // same set is repeated for the second branch; change both copies together. SafeGet
               // decides whether a filter is added, while the indexer reads its value, which is
               // quoted into the SQL after SafeSqlValue.
               sqlHelper.Sql(" AND O.DLR_ID='" + SafeSqlValue(dicParam["DLR_ID"].ToString()) + "'");
           }
           if (dicParam.SafeGet("CUST_NAME") != string.Empty)
           {
               // The name is matched anywhere in CUST_NAME because the value is wrapped in % on
               // both sides. Any % or _ in the value also acts as a LIKE wildcard.
               sqlHelper.Sql("   AND CUST.CUST_NAME LIKE '%" + SafeSqlValue(dicParam["CUST_NAME"].ToString()) + "%'");
           }
           if (dicParam.SafeGet("SUB_SALE_ORDER_CODE") != string.Empty)
           {
               sqlHelper.Sql("   AND OD.SUB_SALE_ORDER_CODE ='" + SafeSqlValue(dicParam["SUB_SALE_ORDER_CODE"].ToString()) + "'");
           }
           if (dicParam.SafeGet("CA_EMP_ID") != string.Empty)
           {
               // This filters on the order's CA_EMP_ID, not on the return's SALE_EMP_ID that the
               // list shows.
               sqlHelper.Sql("   AND O.CA_EMP_ID = '" + SafeSqlValue(dicParam["CA_EMP_ID"].ToString()) + "'");
           }
           if (dicParam.SafeGet("SALE_ORDER_DATE") != string.Empty)
           {
               sqlHelper.Sql("   AND O.SALE_ORDER_DATE='" + SafeSqlValue(dicParam["SALE_ORDER_DATE"].ToString()) + "'");
           }
           if (!dicParam.SafeGet("RETURN_STATE").IsNullOrEmpty())
           {
               // Any non-empty value other than 7 selects the rows not yet refunded. For example,
               // 5 returns rows in both state 3 and state 5.
               if (dicParam.SafeGet("RETURN_STATE") == "7")//已退款
               {
                   sqlHelper.Sql(" AND RO.RETURN_STATE='7'");
               }
               else
               {
                   sqlHelper.Sql(" AND RO.RETURN_STATE<>'7'");
               }
           }
           // Date bounds depend on whether the key is present, not on whether it has a value. A
           // key present with an empty value makes TO_DATE('') null, and the comparison then
           // excludes every row.
           if (dicParam.ContainsKey("SALE_ORDER_DATE_BEG"))
           {
               if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
               {
                   // Adding 1 to the end date gives the next midnight, so an APPLY_DATE at any
                   // time on the end day still matches. Both values must be in YYYY/MM/DD form, or
                   // TO_DATE raises an error.
                   sqlHelper.Sql(string.Format(" AND (RO.APPLY_DATE>=TO_DATE('{0}','YYYY/MM/DD') AND RO.APPLY_DATE<TO_DATE('{1}','YYYY/MM/DD')+1)", SafeSqlValue(dicParam["SALE_ORDER_DATE_BEG"]), SafeSqlValue(dicParam["SALE_ORDER_DATE_END"])));
               }
               else
               {
                   // With only a start bound, the range is open toward later dates.
                   sqlHelper.Sql(string.Format(" AND RO.APPLY_DATE>=TO_DATE('{0}','YYYY/MM/DD')", SafeSqlValue(dicParam["SALE_ORDER_DATE_BEG"])));
               }
           }
           else
           {
               if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
               {
                   // With only an end bound, the same one-day addition keeps the whole end day
                   // included.
                   sqlHelper.Sql(string.Format(" AND RO.APPLY_DATE<TO_DATE('{0}','YYYY/MM/DD')+1", SafeSqlValue(dicParam["SALE_ORDER_DATE_END"])));
               }
           }

           if (dicParam.ContainsKey("GATHERING_STATE"))
           {//收款标识1.已收款 0.未收款
               // This DECODE gives the same 1/0 as the GATHERING_STATE column, so filtering on 1
               // or 0 matches what the list shows. A null fee compared with NVL(...,0) yields 0,
               // as in the column.
               sqlHelper.Sql(" AND DECODE(RO.SALE_ORDER_FEE, NVL(RO.RETURNED_TOTAL,0),'1','0')='" + SafeSqlValue(dicParam["GATHERING_STATE"]) + "'");
           }


           // UNION, not UNION ALL, so a row that comes out identical from both branches appears
           // once.
           sqlHelper.Sql("  UNION");
           
           //代交车退订待退款
           sqlHelper.Sql("                   SELECT RO.SALE_ORDER_RETRUN_ID, /*销退申请单ID 销售申请单ID*/");
           sqlHelper.Sql("                   RO.SALE_ORDER_RETURN_CODE, /*销退申请单号*/");
           sqlHelper.Sql("                   RO.SALE_ORDER_TYPE, /*退订类型  值列表:VE0031*/");
           sqlHelper.Sql("                   RO.SALE_ORDER_REASON, /*销退原因*/");
           sqlHelper.Sql("                   RO.SALE_ORDER_NOTE, /*销退说明*/");
           sqlHelper.Sql("                   NVL(RO.SALE_ORDER_FEE,0) SALE_ORDER_FEE, /*销退金额*/");
           sqlHelper.Sql("                   RO.RETURN_BUY_AMOUNT, /*退订购车费*/");
           sqlHelper.Sql("                   RO.RETURN_STATE, /*退订状态  值列表：VE0033*/");
           sqlHelper.Sql("                   RO.AUDIT_EMP_NO, /*审核人员*/");
           sqlHelper.Sql("            DECODE(RO.RETURN_STATE,'7','已退款','待退款') RETURN_STATE_CN,");
           sqlHelper.Sql("                   RO.AUDIT_DATE, /*审核时间*/");
           sqlHelper.Sql("                   RO.AUDIT_DESC, /*审核说明*/");
           sqlHelper.Sql("                   RO.ORDER_DLR_ID, /*下单专营店*/");
           sqlHelper.Sql("                   RO.DELIVERY_DLR_ID, /*交车专营店*/");
           sqlHelper.Sql("                   RO.RETURN_DELIVERY_AMOUNT, /*代交车店销退金额*/");
           sqlHelper.Sql("                   RO.DLR_POINT_AMOUNT, /*DLR积分金额*/");
           sqlHelper.Sql("                   RO.FACTORY_POINT_AMOUNT, /*主机厂积分金额*/");
           sqlHelper.Sql("                   RO.CONSUME_CARD_AMOUNT, /*会员卡消费金额*/");
           sqlHelper.Sql("                   NVL(RO.DISPOSAL_AMOUNT,0) DISPOSAL_AMOUNT, /*罚金*/");
           sqlHelper.Sql("                   RO.BUY_CUST_ID, /*客户ID*/");
           sqlHelper.Sql("                   RO.SALE_EMP_ID, /*销售顾问ID*/");
           sqlHelper.Sql("                   RO.APPLY_DATE, /*申请时间*/");
           sqlHelper.Sql("                   RO.VIN, /*VIN码*/");
           sqlHelper.Sql("                   RO.CAR_CONFIG_ID, /*车型配置ID*/");
           sqlHelper.Sql("                   RO.CAR_COLOR_ID, /*车身颜色ID*/");
           sqlHelper.Sql("                   RO.CAR_INCOLOR_ID, /*内饰颜色ID*/");
           sqlHelper.Sql("                   RO.CAR_BRAND_CODE, /*车辆品牌编码  品牌编码*/");
           sqlHelper.Sql("                   OD.SUB_SALE_ORDER_CODE,");
           sqlHelper.Sql("                   I.INVOICE_STATE,");
           sqlHelper.Sql("                   decode(i.invoice_state, null,'未开票','1','已开票','2','已作废','未开票') INVOICE_STATE_CN,");
           sqlHelper.Sql("                   OD.SALE_CONTRACT_CODE,");
           sqlHelper.Sql("                   OD.SALE_ORDER_STATE,");
           sqlHelper.Sql("                   O.SALE_ORDER_CODE,");
           sqlHelper.Sql("                   OD.UPDATE_CONTROL_ID SALE_UPDATE_CONTROL_ID,");
           sqlHelper.Sql("                   OD.SALE_ORDER_D_ID,");
           sqlHelper.Sql("                   NVL(OD.RECE_CONTRACT_PRICE,0) RECE_CONTRACT_PRICE,");
           sqlHelper.Sql("                   RO.UPDATE_CONTROL_ID RO_UPDATE_CONTROL_ID,");
           sqlHelper.Sql("                   CUST.CUST_NAME,");
           sqlHelper.Sql("                   CUST.PHONE,");
           sqlHelper.Sql("                   EMP.EMP_NAME,");
           sqlHelper.Sql("                   NVL(RO.RETURNED_TOTAL, 0) RETURNED_TOTAL， /*已退金额*/");
           sqlHelper.Sql("            OD.RECE_CONTRACT_PRICE - NVL(RO.RETURNED_TOTAL, 0) DUE,");
           sqlHelper.Sql("                   CASE");
           sqlHelper.Sql("                     WHEN RO.SALE_ORDER_FEE = NVL(RO.RETURNED_TOTAL, 0) THEN");
           sqlHelper.Sql("                      '1'");
           sqlHelper.Sql("                     ELSE");
           sqlHelper.Sql("                      '0'");
           sqlHelper.Sql("                   END GATHERING_STATE,");
           sqlHelper.Sql("                   G.FACT_RECEIVED_AMOUNT,");
           sqlHelper.Sql("                   G.GATHERING_EMP_NAME,");
           sqlHelper.Sql("                   G.PAYER,");
           sqlHelper.Sql("                   G.GATERING_DATE,");
           sqlHelper.Sql("                   nvl(INTE.IC_CARD_NO,RETAIN_RECOMMEND_CARD_CODE) CUST_CARD_NO,");//会员卡号

           sqlHelper.Sql("                   G.PV_POINT, /*厂家积分抵扣额*/");
		   sqlHelper.Sql("	                 G.DLR_POINT, /*专营店积分抵扣额*/");
		   sqlHelper.Sql("	                 G.CARD_AMOUNT, /*卡金额支付额*/");
           sqlHelper.Sql(" (SELECT MAX(V.STD_CAR_CODE) FROM v_ve_base_cartypeconfig V WHERE  v.CAR_CONFIG_ID=OD.car_config_id) CARTYPE,/*车型中类码*/");
           sqlHelper.Sql(" INTE.Customer_Source SMTYPE,/*客户来源*/");
           sqlHelper.Sql("                   (SELECT NVL(SUM(U.COUPON_AMOUNT), '0')");
           sqlHelper.Sql("                 FROM T_VE_BU_COUPON_USE U");
           sqlHelper.Sql("                WHERE U.SALE_ORDER_ID = O.SALE_ORDER_ID");
           sqlHelper.Sql("                  AND ISENABLE = '1') COUPON_AMOUNT, /*优惠券抵扣额度*/");
           sqlHelper.Sql("                    OD.CREATED_DATE,");
           sqlHelper.Sql("                   O.SALE_TYPE_ID");
           sqlHelper.Sql("              FROM T_VE_BU_SALE_RETURN_ORDER RO");
           sqlHelper.Sql("              JOIN T_VE_BU_SALE_ORDER_D OD ON RO.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID");
           sqlHelper.Sql("              JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID");
           sqlHelper.Sql("              JOIN T_MDM_DLR_CUST_INFO CUST ON CUST.DLR_CUST_NO = RO.BUY_CUST_ID");
           sqlHelper.Sql("              JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = RO.SALE_EMP_ID");
           sqlHelper.Sql("              JOIN T_MDM_DLR_CUST_INTENT INTE /*带出会员卡号*/");
           sqlHelper.Sql("                ON INTE.DLR_CUST_NO=CUST.DLR_CUST_NO");
           sqlHelper.Sql("                AND INTE.INTENT_CUST_NO=O.CUST_INTENT_ID");
           sqlHelper.Sql("              LEFT JOIN T_FI_BU_GATHERING_ORDER G ON /*G.LINK_BILL_CODE=RO.SALE_ORDER_RETRUN_ID*/ G.LINK_BILL_CODE=RO.SALE_ORDER_RETURN_CODE");
           sqlHelper.Sql("              LEFT JOIN T_FI_BU_CAR_SALE_INVOICE I ON I.SUB_SALE_ORDER_CODE=OD.SUB_SALE_ORDER_CODE and i.is_enable='1'");
           sqlHelper.Sql("             WHERE  (RO.RETURN_STATE in ('5','7') or");//退订信息审核通过
           sqlHelper.Sql("                   (RO.RETURN_STATE = '3' AND EXISTS");//（车辆预分配状态/车辆出库状态等） 并且退订车辆已分配（仓库基础表存在该车辆信息）
           sqlHelper.Sql("                    (SELECT 1");
           sqlHelper.Sql("                        FROM T_MDM_DLR_CAR_STORE S");
           sqlHelper.Sql("                       WHERE S.VIN = RO.VIN");
           sqlHelper.Sql("                         AND S.MOVE_STATE='PM910')) OR");
           sqlHelper.Sql("                   RO.RETURN_STATE = '3' AND (OD.VIN IS NULL or od.vin='')) and ro.return_state<>'1'");//车辆预分配状态并且车辆未分配（销售订单明细未关联车辆信息）
           sqlHelper.Sql("               AND OD.IS_ENABLE = '1'");
           sqlHelper.Sql("               AND O.IS_ENABLE = '1'");
           sqlHelper.Sql("               AND O.SALE_TYPE_ID='2'");
           sqlHelper.Sql("               AND RO.IS_ENABLE = '1'");
           // A blank fragment; the optional filters that follow continue this branch's WHERE.
           sqlHelper.Sql("            ");
           //退订待退款
           if (dicParam.SafeGet("DLR_ID") != string.Empty)
           {
               // These copy the first branch's optional filters one for one, so each filter
               // applies to both halves of the UNION.
               sqlHelper.Sql(" AND O.DLR_ID='" + SafeSqlValue(dicParam["DLR_ID"].ToString()) + "'");
           }
           if (dicParam.SafeGet("CUST_NAME") != string.Empty)
           {
               sqlHelper.Sql("   AND CUST.CUST_NAME LIKE '%" + SafeSqlValue(dicParam["CUST_NAME"].ToString()) + "%'");
           }
           if (dicParam.SafeGet("SUB_SALE_ORDER_CODE") != string.Empty)
           {
               sqlHelper.Sql("   AND OD.SUB_SALE_ORDER_CODE ='" + SafeSqlValue(dicParam["SUB_SALE_ORDER_CODE"].ToString()) + "'");
           }
           if (dicParam.SafeGet("CA_EMP_ID") != string.Empty)
           {
               sqlHelper.Sql("   AND O.CA_EMP_ID = '" + SafeSqlValue(dicParam["CA_EMP_ID"].ToString()) + "'");
           }
           if (dicParam.SafeGet("SALE_ORDER_DATE") != string.Empty)
           {
               sqlHelper.Sql("   AND O.SALE_ORDER_DATE='" + SafeSqlValue(dicParam["SALE_ORDER_DATE"].ToString()) + "'");
           }
           if (!dicParam.SafeGet("RETURN_STATE").IsNullOrEmpty())
           {
               // Same rule as in the first branch: 7 selects refunded rows, and any other
               // non-empty value selects the rest.
               if (dicParam.SafeGet("RETURN_STATE") == "7")//已退款
               {
                   sqlHelper.Sql(" AND RO.RETURN_STATE='7'");
               }
               else
               {
                   sqlHelper.Sql(" AND RO.RETURN_STATE<>'7'");
               }
           }
           if (dicParam.ContainsKey("SALE_ORDER_DATE_BEG"))
           {
               if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
               {
                   // Same date handling as the first branch, with one day added to the end date.
                   sqlHelper.Sql(string.Format(" AND (RO.APPLY_DATE>=TO_DATE('{0}','YYYY/MM/DD') AND RO.APPLY_DATE<TO_DATE('{1}','YYYY/MM/DD')+1)", SafeSqlValue(dicParam["SALE_ORDER_DATE_BEG"]), SafeSqlValue(dicParam["SALE_ORDER_DATE_END"])));
               }
               else
               {
                   sqlHelper.Sql(string.Format(" AND RO.APPLY_DATE>=TO_DATE('{0}','YYYY/MM/DD')", SafeSqlValue(dicParam["SALE_ORDER_DATE_BEG"])));
               }
           }
           else
           {
               if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
               {
                   sqlHelper.Sql(string.Format(" AND RO.APPLY_DATE<TO_DATE('{0}','YYYY/MM/DD')+1", SafeSqlValue(dicParam["SALE_ORDER_DATE_END"])));
               }
           }

           if (dicParam.ContainsKey("GATHERING_STATE"))
           {//收款标识1.已收款 0.未收款
               sqlHelper.Sql(" AND DECODE(RO.SALE_ORDER_FEE, NVL(RO.RETURNED_TOTAL,0),'1','0')='" + SafeSqlValue(dicParam["GATHERING_STATE"]) + "'");
           }

           // Closes the derived table T. The ORDER BY puts the rows with the newest detail
           // creation date first.
           sqlHelper.Sql(" )T");
           sqlHelper.Sql("  ORDER BY T.CREATED_DATE DESC ");
          

           // Unlike the other reads, this query runs through QueryPage and returns an
           // IDictionary<string, object> instead of a DataTable.
           return sqlHelper.QueryPage(dicParam);
       }

       /// <summary>
       /// 查询销售订单信息
       /// </summary>
       /// <param name="tran"></param>
       /// <param name="sale_order_d_id"></param>
       /// <returns></returns>
       public DataTable QuerySaleOrderInfo(DbTransaction tran, string sale_order_d_id)
       {
           SqlQueryParser sqlHelper = new SqlQueryParser();
           // The id is inlined after its quotes are doubled, which is why Query receives an empty
           // dictionary. A null id becomes '', which Oracle reads as null, so it returns no row,
           // as an unknown id does.
           sqlHelper.Sql(string.Format("select sale_order_d_id, update_control_id from t_ve_bu_sale_order_d od where od.sale_order_d_id='{0}'",SafeSqlValue(sale_order_d_id)));
           // Passing tran runs the read inside the caller's transaction. This gives the detail
           // row's current token, for example before calling UpdateSaleOrderD_AbnormalState.
           return sqlHelper.Query(new Dictionary<string, string>(), tran);
       }

       /// <summary>
       /// 统计总条数和退款总金额
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public DataTable QuerySaleReturnOrderReport(IDictionary<string, string> dicParam)
       {
           SqlQueryParser sqlHelper = new SqlQueryParser();

           // With no matching rows, COUNT gives 0 and NVL turns the null SUM into 0. A return
           // repeated by the gathering left join is counted and summed once per repeated row.
           sqlHelper.Sql("SELECT COUNT(T.SALE_ORDER_RETRUN_ID) C, NVL(SUM(T.SALE_ORDER_FEE),0) TOTAL ");//销退总条数，销退总金额
           // This inner list differs from QuerySaleRefund's: state 7 is not among the approved
           // states, there is no RETURN_STATE filter, and there are no intent or invoice joins.
           // The totals therefore need not match the rows that query lists.
           sqlHelper.Sql(@"                        FROM
                        (SELECT RO.SALE_ORDER_RETRUN_ID, /*销退申请单ID 销售申请单ID*/
                               RO.SALE_ORDER_RETURN_CODE, /*销退申请单号*/
                               RO.SALE_ORDER_TYPE, /*退订类型  值列表:VE0031*/
                               RO.SALE_ORDER_REASON, /*销退原因*/
                               RO.SALE_ORDER_NOTE, /*销退说明*/
                               RO.SALE_ORDER_FEE, /*销退金额*/
                               RO.RETURN_BUY_AMOUNT, /*退订购车费*/
                               RO.RETURN_STATE, /*退订状态  值列表：VE0033*/
                               RO.AUDIT_EMP_NO, /*审核人员*/
                               RO.AUDIT_DATE, /*审核时间*/
                               RO.AUDIT_DESC, /*审核说明*/
                               RO.ORDER_DLR_ID, /*下单专营店*/
                               RO.DELIVERY_DLR_ID, /*交车专营店*/
                               RO.RETURN_DELIVERY_AMOUNT, /*代交车店销退金额*/
                               RO.DLR_POINT_AMOUNT, /*DLR积分金额*/
                               RO.FACTORY_POINT_AMOUNT, /*主机厂积分金额*/
                               RO.CONSUME_CARD_AMOUNT, /*会员卡消费金额*/
                               RO.DISPOSAL_AMOUNT, /*罚金*/
                               RO.BUY_CUST_ID, /*客户ID*/
                               RO.SALE_EMP_ID, /*销售顾问ID*/
                               RO.APPLY_DATE, /*申请时间*/
                               RO.VIN, /*VIN码*/
                               RO.CAR_CONFIG_ID, /*车型配置ID*/
                               RO.CAR_COLOR_ID, /*车身颜色ID*/
                               RO.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               RO.CAR_BRAND_CODE, /*车辆品牌编码  品牌编码*/
                               OD.SUB_SALE_ORDER_CODE,
                               OD.SALE_CONTRACT_CODE,
                               O.DLR_ID,
                               O.SALE_ORDER_CODE,
                               OD.UPDATE_CONTROL_ID SALE_UPDATE_CONTROL_ID,
                               OD.SALE_ORDER_D_ID,
                               RO.UPDATE_CONTROL_ID RO_UPDATE_CONTROL_ID,
                               CUST.CUST_NAME,
                               EMP.EMP_NAME,
                               NVL(RO.RETURNED_TOTAL, 0) RETURNED_TOTAL， /*已退金额*/ 

  OD.RECE_CONTRACT_PRICE  - NVL(RO.RETURNED_TOTAL, 0) DUE,
                               CASE
                                 WHEN RO.SALE_ORDER_FEE = NVL(RO.RETURNED_TOTAL, 0) THEN
                                  '1'
                                 ELSE
                                  '0'
                               END GATHERING_STATE,
                               G.FACT_RECEIVED_AMOUNT,
                               G.GATHERING_EMP_NAME,
                               G.PAYER,
                               G.GATERING_DATE
                          FROM T_VE_BU_SALE_RETURN_ORDER RO
                          JOIN T_VE_BU_SALE_ORDER_D OD ON RO.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
                          JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                          JOIN T_MDM_DLR_CUST_INFO CUST ON CUST.DLR_CUST_NO = RO.BUY_CUST_ID
                          JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = RO.SALE_EMP_ID
                          LEFT JOIN T_FI_BU_GATHERING_ORDER G ON /*G.LINK_BILL_CODE=RO.SALE_ORDER_RETRUN_ID*/ G.LINK_BILL_CODE=RO.SALE_ORDER_RETURN_CODE
                         WHERE  (RO.RETURN_STATE = '5' OR
                               (RO.RETURN_STATE = '3' AND EXISTS
                                (SELECT 1
                                    FROM T_MDM_DLR_CAR_STORE S
                                   WHERE S.VIN = RO.VIN
                                     AND S.MOVE_STATE='PM910')) OR
                               RO.RETURN_STATE = '3' AND OD.VIN IS NULL)
                           AND OD.IS_ENABLE = '1'
                           AND O.IS_ENABLE = '1'
                           AND RO.IS_ENABLE = '1'");
           // These filters use keyed @ placeholders instead of inlined values, and they land
           // inside the derived table, before its closing parenthesis.
           sqlHelper.Sql("DLR_ID", " AND O.DLR_ID=@DLR_ID");
           // PercentSignStyle.Certer is passed as it stands. The customer name goes through a
           // placeholder here, not through the inlined '%...%' form QuerySaleRefund uses.
           sqlHelper.Like("CUST_NAME", "   AND CUST.CUST_NAME LIKE @CUST_NAME",PercentSignStyle.Certer);
           sqlHelper.Sql("SUB_SALE_ORDER_CODE", "   AND OD.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
           sqlHelper.Sql("CA_EMP_ID", "   AND O.CA_EMP_ID = @CA_EMP_ID");
           sqlHelper.Sql("SALE_ORDER_DATE", "   AND O.SALE_ORDER_DATE=@SALE_ORDER_DATE");
           // The date bounds are built the same way as in QuerySaleRefund, including the one-day
           // addition on the end date.
           if (dicParam.ContainsKey("SALE_ORDER_DATE_BEG"))
           {
               if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
               {
                   sqlHelper.Sql(string.Format(" AND (RO.APPLY_DATE>=TO_DATE('{0}','YYYY/MM/DD') AND RO.APPLY_DATE<TO_DATE('{1}','YYYY/MM/DD')+1)", SafeSqlValue(dicParam["SALE_ORDER_DATE_BEG"]), SafeSqlValue(dicParam["SALE_ORDER_DATE_END"])));
               }
               else
               {
                   sqlHelper.Sql(string.Format(" AND RO.APPLY_DATE>=TO_DATE('{0}','YYYY/MM/DD')", SafeSqlValue(dicParam["SALE_ORDER_DATE_BEG"])));
               }
           }
           else
           {
               if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
               {
                   sqlHelper.Sql(string.Format(" AND RO.APPLY_DATE<TO_DATE('{0}','YYYY/MM/DD')+1", SafeSqlValue(dicParam["SALE_ORDER_DATE_END"])));
               }
           }

           if (dicParam.ContainsKey("GATHERING_STATE"))
           {//收款标识1.已收款 0.未收款
               sqlHelper.Sql(" AND DECODE(RO.SALE_ORDER_FEE, NVL(RO.RETURNED_TOTAL,0),'1','0')='" + SafeSqlValue(dicParam["GATHERING_STATE"]) + "'");
           }

           // WHERE 1=1 adds no condition; this fragment only closes the derived table T.
           sqlHelper.Sql(@"            ) T WHERE 1=1");


           return sqlHelper.Query(dicParam);
       }

       /// <summary>
       /// 新增
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int AddSaleRefund(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // Writes the refund receipt header. The trailing key list names the 14 @ placeholders
           // exactly. USER_NAME fills the collector, settler, creator and modifier columns, and
           // SYSDATE fills both date columns. GATHERING_OBJECT, ORDER_TYPE, BALANCE_STATE and
           // CANCEL_BALANCE_STATE are fixed literals, and SYS_GUID() gives the new row its first
           // token.
           int result=SqlQueryParser.Update(@"INSERT INTO T_FI_BU_GATHERING_ORDER
                (GATHERING_ORDER_ID, /*收款流水号*/
                 GATHERING_ORDER_CODE, /*收款单号*/
                 GATHERING_OBJECT, /*收款对象*/
                 DLR_CUST_NO, /*专营店客户编码*/
                 CUST_NAME, /*客户名称*/
                 VIN, /*VIN码*/
                 GATHERING_ITEM_CODE, /*收款项目编码*/
                 ORDER_TYPE, /*单据类型*/
                 GATHERING_AMOUNT, /*应收总金额*/
                 LINK_BILL_CODE, /*关联单据编号*/
                 FACT_RECEIVED_AMOUNT, /*实收总金额*/
                 GATHERING_EMP_NAME, /*收款人员*/
                 GATERING_DATE, /*收款日期*/
                 PAYER, /*退/付款人*/
                 BALANCE_STATE, /*结算标志*/
                 BALANCE_MAN, /*结算人员*/
                 BALANCE_DATE, /*结算日期*/
                 CANCEL_BALANCE_STATE, /*反结算标记*/
                 REMARK, /*备注*/
                 DLR_ID, /*专营店ID*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID /*并发控制字段*/)
              VALUES
                (@GATHERING_ORDER_ID, /*收款流水号*/
                 @GATHERING_ORDER_CODE, /*收款单号*/
                 '0', /*收款对象*/
                 @DLR_CUST_NO, /*专营店客户编码*/
                 @CUST_NAME, /*客户名称*/
                 @VIN, /*VIN码*/
                 @GATHERING_ITEM_CODE, /*收款项目编码*/
                 '1', /*单据类型*/
                 @GATHERING_AMOUNT, /*应收总金额*/
                 @LINK_BILL_CODE, /*关联单据编号*/
                 @FACT_RECEIVED_AMOUNT, /*实收总金额*/
                 @USER_NAME, /*收款人员*/
                 SYSDATE, /*收款日期*/
                 @PAYER, /*退/付款人*/
                 '0', /*结算标志*/
                 @USER_NAME, /*结算人员*/
                 SYSDATE, /*结算日期*/
                 '0', /*反结算标记*/
                 @REMARK, /*备注*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @USER_NAME, /*创建人*/
                 @USER_NAME, /*最后更新人员*/
                 '1', /*是否可用*/
                 SYS_GUID() /*并发控制字段*/)", dicParam, tran,
                                                                "GATHERING_ORDER_ID",
                                                                "GATHERING_ORDER_CODE",
                                                                "DLR_CUST_NO",
                                                                "CUST_NAME",
                                                                "VIN",
                                                                "GATHERING_ITEM_CODE",
                                                                "GATHERING_AMOUNT",
                                                                "LINK_BILL_CODE",
                                                                "FACT_RECEIVED_AMOUNT",
                                                                "USER_NAME",
                                                                "PAYER",
                                                                "REMARK",
                                                                "DLR_ID",
                                                                "CAR_BRAND_CODE");
           // An insert that affects no row raises the same ConcurrencyException as a token
           // mismatch in the update methods.
           if (!(result > 0))
           {
               throw new ConcurrencyException();
           }

           return result;
       }

       /// <summary>
       /// 新增
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int SaveSaleRefundDetail(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // Writes one payment line of a receipt. GATHERING_ORDER_ID carries the id given to the
           // header in AddSaleRefund, and passing the same tran to both calls makes them commit or
           // roll back together. VOUCHER_STATE and VOUCHER_CHECK_STATE start as '0', and USER_NAME
           // fills both CREATOR and MODIFIER.
           int result = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_GATHERING_ORDER_D
                (GATHERING_ORDER_D_ID, /*收款明细ID*/
                 GATHERING_ORDER_ID, /*收款流水号*/
                 PAY_TYPE, /*付款方式*/
                 FACT_RECEIVED_AMOUNT, /*实收金额*/
                 BANK_ID, /*银行ID*/
                 BANK_NAME, /*银行名称*/
                 BANK_ACCOUNT, /*银行账号*/ 
                 REMARK, /*备注*/
                 DLR_ID, /*专营店ID*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 MODIFIER, /*最后更新人员*/
                 LAST_UPDATED_DATE, /*最后更新时间*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID, /*并发控制字段*/
                  VOUCHER_STATE   ,/*转凭证标识 转凭证标识_值列表*/
                 VOUCHER_CHECK_STATE   ,/*转凭证核对状态_值列表*/
CREATOR   /*创建人*/
                 )
              VALUES
                (@GATHERING_ORDER_D_ID, /*收款明细ID*/
                 @GATHERING_ORDER_ID, /*收款流水号*/
                 @PAY_TYPE, /*付款方式*/
                 @FACT_RECEIVED_AMOUNT, /*实收金额*/
                 @BANK_ID, /*银行ID*/
                 @BANK_NAME, /*银行名称*/
                 @BANK_ACCOUNT, /*银行账号*/ 
                 @REMARK, /*备注*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @USER_NAME, /*最后更新人员*/
                 SYSDATE, /*最后更新时间*/
                 '1', /*是否可用*/
                  SYS_GUID(), /*并发控制字段*/
'0','0',
@USER_NAME
                 )", dicParam, tran, "GATHERING_ORDER_D_ID",
                                                                   "GATHERING_ORDER_ID",
                                                                   "PAY_TYPE",
                                                                   "FACT_RECEIVED_AMOUNT",
                                                                   "BANK_ID",
                                                                   "BANK_NAME",
                                                                   "BANK_ACCOUNT",
                                                                   "REMARK",
                                                                   "DLR_ID",
                                                                   "CAR_BRAND_CODE",
                                                                   "USER_NAME");
           // Same zero-row rule as AddSaleRefund.
           if (!(result > 0))
           {
               throw new ConcurrencyException();
           }

           return result;
       }

       /// <summary>
       /// 修改T_VE_FI_II_CAR_SALE
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int UpdateAdviceOfGatheringByRefund(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // Lowers the notice's received amount by the refund: 80000 received with TOTAL_AMOUNT
           // 5000 becomes 75000. A null received amount counts as 0, giving -5000. The row changes
           // only while UPDATE_CONTROL_ID still equals the token passed in, and SYS_GUID() then
           // replaces that token.
           int result = SqlQueryParser.Update(@"UPDATE T_VE_FI_II_CAR_SALE
                 SET RECEIVED_AMOUNT = NVL(RECEIVED_AMOUNT, 0) - NVL(@TOTAL_AMOUNT, 0) /*已收金额*/,
                     NOTICE_STATUS   = '1' /*整车收款通知单状态*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE CAR_SALE_ID = @CAR_SALE_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,"TOTAL_AMOUNT","CAR_SALE_ID","UPDATE_CONTROL_ID");
           // Zero rows means the CAR_SALE_ID does not exist or its token has changed since it was
           // read.
           if (!(result > 0))
           {
               throw new ConcurrencyException();
           }

           return result; 
       }

       public int UpdateSaleRefund(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // REPAYMENT_AMOUNT is overwritten with TOTAL_AMOUNT, not added to, and a null
           // TOTAL_AMOUNT stores 0. The id arrives under the key SALE_RETURN_IDD.
           // UPDATE_CONTROL_ID is matched but not replaced, so the same token still matches after
           // this call.
           int result = SqlQueryParser.Update(@"UPDATE  T_VE_FI_SALE_RETURN G1
                 SET REPAYMENT_AMOUNT   = NVL(@TOTAL_AMOUNT, 0) /*已退金额*/,
                     BALANCE_STATE = '1' /*退款状态*/
               WHERE G1.SALE_RETURN_ID = @SALE_RETURN_IDD
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran, "TOTAL_AMOUNT", "SALE_RETURN_IDD", "UPDATE_CONTROL_ID");
           if (!(result > 0))
           {
               throw new ConcurrencyException();
           }

           return result; 
       }

       /// <summary>
       /// 修改销售退回订单表(T_VE_BU_SALE_RETURN_ORDER)
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int UpdateSaleReturnOrder(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // Sets state 7, which QuerySaleRefund shows as 已退款 and selects when filtering on 7.
           // RETURNED_TOTAL is replaced, not increased, so it must hold the cumulative amount.
           // Once it equals SALE_ORDER_FEE, the list shows GATHERING_STATE 1. TO_NUMBER raises an
           // error on non-numeric text.
           int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_RETURN_ORDER SET
              RETURN_STATE='7', /*已退款*/
              RETURNED_TOTAL=TO_NUMBER(@RETURNED_TOTAL), /*已退金额*/
              MODIFIER=@USER_NAME, 
              LAST_UPDATED_DATE = SYSTIMESTAMP,
              UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SALE_ORDER_RETRUN_ID=@SALE_ORDER_RETRUN_ID
              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran, "RETURNED_TOTAL", "USER_NAME", "SALE_ORDER_RETRUN_ID", "UPDATE_CONTROL_ID");
           // The token to pass is RO_UPDATE_CONTROL_ID from QuerySaleRefund; a stale token affects
           // no row.
           if (!(result > 0))
           {
               throw new ConcurrencyException();
           }

           return result;
       }

       /// <summary>
       /// 修改销售订单明细表
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int UpdateSaleOrderD_AbnormalState(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // Sets ABNORMAL_STATE and lowers RECE_CONTRACT_PRICE by the refunded amount, so 100000
           // minus 20000 leaves 80000. Without NVL, a null price stays null. The DUE column in
           // QuerySaleRefund is computed from this same price, so it drops as well.
           int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D B SET
              B.ABNORMAL_STATE=@ABNORMAL_STATE,
              B.RECE_CONTRACT_PRICE= B.RECE_CONTRACT_PRICE- TO_NUMBER(@FACT_RECEIVED_AMOUNT),
              B.MODIFIER=@USER_NAME,
              B.LAST_UPDATED_DATE=SYSTIMESTAMP,
              B.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE B.SALE_ORDER_D_ID=@SALE_ORDER_D_ID
              AND B.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran, "ABNORMAL_STATE", "FACT_RECEIVED_AMOUNT", "USER_NAME", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID");
           // The token to pass is SALE_UPDATE_CONTROL_ID from QuerySaleRefund or update_control_id
           // from QuerySaleOrderInfo. SYS_GUID() replaces it when the update succeeds.
           if (!(result > 0))
           {
               throw new ConcurrencyException();
           }
           return result;
       }

       /// <summary>
       /// 回退优惠券
       /// </summary>
       /// <param name="tran"></param>
       /// <param name="iDic"></param>
       /// <returns></returns>
       public IDictionary<string, object>  VE_T0_DCRMCOUPON_2(DbTransaction tran, IDictionary<string, string> iDic)
       {
         
          
           // All three keys are read with the indexer, so a missing SALE_ORDER_CODE, DLR_ID or
           // V_SCENE throws KeyNotFoundException before the procedure is called.
           string saleOrder_code = iDic["SALE_ORDER_CODE"];
           string dlr_id = iDic["DLR_ID"];
           //销售传102 ,置换传103
           string scene = iDic["V_SCENE"];

           // The descriptor string names the procedure, then three VARCHAR2 input parameters sized
           // 50, 50 and 36, then the execution mode. The value array must follow that order:
           // DLR_ID, then the sale order code, then the scene. The UNIQUE_FLAG entry is also read
           // with the indexer. A non-null result of any type other than Dictionary<string, object>
           // throws InvalidCastException.
           IDictionary<string, object> result = (Dictionary<string, object>)DBVairable.CallStoredProcedure(
               "P_IS_VE_COMMONDATA-V_DLR_ID:VARCHAR2:INPUT:50,V_SALE_ORDER_CODE:VARCHAR2:INPUT:50,V_SCENE:VARCHAR2:INPUT:36-ExecuteNonQuery", 
               new string[3] { dlr_id, saleOrder_code , scene}, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
           return result;
       }

       /// <summary>
       /// 转义SQL字符串中的单引号
       /// </summary>
       /// <param name="value"></param>
       /// <returns></returns>
       private static string SafeSqlValue(string value)
       {
           // Doubles each single quote so the text can sit inside a quoted SQL literal; for
           // example, ab'c becomes ab''c. Null stays null, and when concatenated or formatted into
           // the SQL it produces the empty literal ''.
           return value == null ? null : value.Replace("'", "''");
       }
   }
}
