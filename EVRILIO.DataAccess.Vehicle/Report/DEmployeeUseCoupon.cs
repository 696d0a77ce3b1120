/*
 * Builds and runs a report query listing coupons used against sale-order payments, with contract,
 * customer, branch and a delivery status for each row. QueryEmployeeUseCoupon starts from a fixed
 * Oracle select, appends an AND clause for each non-empty key in the dictionary, then runs the
 * query with that same dictionary.
 */
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using VELTALIX.TEC.Data.Data2;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DEmployeeUseCoupon
    {
        public DataTable QueryEmployeeUseCoupon(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

             // The inner query derives status codes: '1' for sale_order_state 04, '2' for 05, and
             // '3' when abnormal_type is '2' and return_state is '7'. Everything else is '0'. A
             // return row with abnormal_type '2' but no matching return row leaves return_state
             // null, so the comparison with '7' is not true and the row falls to '0'. The outer
             // select turns codes into labels, and rownum is taken before any filter, so rid can
             // have gaps.
             sqlParser.Sql(@"select t.rid,
       t.sale_contract_code, /*合同号*/
       t.coupon_code, /*优惠券编码*/
       t.coupon_amount, /*抵扣额*/
       CASE t.STATUS WHEN '3' THEN '已销退' WHEN '2' THEN '已交车' WHEN '1' THEN '预交车' ELSE '未交车' END STATUS ,/*状态*/
       t.cust_name, /*客户名*/
       to_char(t.created_date, 'yyyy-mm-dd') created_date, /*结算日期*/
       t.dlr_id, /*网点编码*/
       t.NET_NAME /*网点名称*/
       from(
select rownum as rid,
       d.SALE_ORDER_D_ID,
       c.sale_type_id,
       a.LINK_BILL_CODE, /*订单号*/
       a.gathering_order_code, /*收款编码*/
       d.sale_contract_code, /*合同号*/
       e.coupon_code, /*优惠券编码*/
       e.coupon_amount, /*抵扣额*/
       case  
         when d.sale_order_state='04' and d.abnormal_type='0'/*预交车*/
           then '1'
         when d.sale_order_state='04' and d.abnormal_type='2' and re.return_state <>'7'/*预交车销退，没退款，还是预交车*/
           then '1'
         when d.sale_order_state='05' and d.abnormal_type='0'/*交车*/
           then '2'
         when d.sale_order_state='05' and d.abnormal_type='2' and re.return_state <>'7'/*交车销退，没退款，还是交车*/
           then '2'
         when d.sale_order_state='04' and d.abnormal_type='2' and re.return_state='7'/*预交车销退且退款，已销退*/
           then '3'
         when d.sale_order_state='05' and d.abnormal_type='2' and re.return_state='7'/*交车销退且退款，已销退*/
           then '3'
         else   '0'/*未交车*/
         end status,/*状态*/
       a.cust_name, /*客户名*/
       a.created_date, /*结算日期*/
       dlr.dlr_id, /*网点编码*/
       dlr.dlr_short_name NET_NAME /*网点名称*/
  from t_fi_bu_gathering_order a
  join t_ve_bu_sale_order c
    on a.link_bill_code = c.sale_order_code
   and a.dlr_id = c.dlr_Id
   and c.is_enable = '1'
  join t_ve_bu_sale_order_d d
    on c.sale_order_code = d.sub_sale_order_code
   and c.sale_order_id = d.sale_order_id
   and d.is_enable = '1'
  left join t_ve_bu_sale_return_order re
    on re.sale_order_d_id=d.sale_order_d_id
   and re.is_enable='1'
  join T_VE_BU_COUPON_USE e
    on a.gathering_order_code = e.gathering_order_code
  join t_mdm_org_dlr dlr 
    on dlr.dlr_id=a.dlr_id
) t
 where 1=1 ");
            // Every filter is skipped when its key is absent or its value is null or empty, so an
            // empty dictionary returns all rows.
            if(dicParam.ContainsKey("DLR_ID")&&!StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
             {
             // The branch list is spliced into the SQL text rather than bound. Quotes are
             // stripped, then each comma becomes a quoted separator, so "A,B" becomes IN
             // ('A','B').
             sqlParser.Sql(String.Format(" AND T.DLR_ID IN ('{0}')", dicParam["DLR_ID"].Replace("'", "").Replace(",", "','")));
            
             }
             if (dicParam.ContainsKey("SALE_CONTRACT_CODE") && !StringHelper.IsNullOrEmpty(dicParam["SALE_CONTRACT_CODE"]))
             {
                 sqlParser.Sql("SALE_CONTRACT_CODE", "  AND T.SALE_CONTRACT_CODE like '%' || @SALE_CONTRACT_CODE || '%'", DbDataType.VarChar);
            
             }
             if (dicParam.ContainsKey("CUST_NAME") && !StringHelper.IsNullOrEmpty(dicParam["CUST_NAME"]))
             {
                 sqlParser.Sql("CUST_NAME", "  AND T.CUST_NAME like '%' || @CUST_NAME || '%'", DbDataType.VarChar);
            
             }
             if (dicParam.ContainsKey("COUPON_CODE") && !StringHelper.IsNullOrEmpty(dicParam["COUPON_CODE"]))
             {
                 sqlParser.Sql("COUPON_CODE", "  AND T.COUPON_CODE like '%' || @COUPON_CODE || '%'", DbDataType.VarChar);
            
             }
             // T.STATUS here is the inner numeric code, not the outer label, so callers pass '0'
             // to '3'.
             if (dicParam.ContainsKey("STATUS") && !StringHelper.IsNullOrEmpty(dicParam["STATUS"]))
             {
                 sqlParser.Sql("STATUS", " AND T.STATUS=@STATUS", DbDataType.VarChar);
             }
             if (dicParam.ContainsKey("BEGIN_DATE") && !StringHelper.IsNullOrEmpty(dicParam["BEGIN_DATE"]))
             {
                 sqlParser.Sql("BEGIN_DATE", " AND T.CREATED_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
             }
             if (dicParam.ContainsKey("END_DATE") && !StringHelper.IsNullOrEmpty(dicParam["END_DATE"]))
             {
                 // Adding one day makes the end date inclusive: rows from any time on that day are
                 // kept, and the cutoff is the next midnight.
                 sqlParser.Sql("END_DATE", "   AND  T.CREATED_DATE< TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.VarChar);
             }
            // The parameter names added above match the dictionary keys, and the dictionary goes
            // to Query along with the SQL.
            return sqlParser.Query(dicParam);
        }
    }
}
