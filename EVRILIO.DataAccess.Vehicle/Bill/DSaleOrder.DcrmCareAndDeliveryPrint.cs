/*
 * Serves vehicle care calls and delivery printing for sale orders. Two methods start database
 * procedures, and two build Oracle-style SQL through SqlQueryParser and return DataTables. Each
 * procedure call stamps a new GUID into the caller's dictionary, then passes CallStoredProcedure a
 * text descriptor of the procedure and its parameters plus a positional value array. The invoice
 * query picks one of two SQL texts from OPERATE_TYPE and throws for any other value. The delivery
 * query joins the order detail with customer, vehicle, receipt and stock tables, filtered by
 * detail ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using System.Data.SqlClient;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 销售订单数据访问类
    /// </summary>
    public partial class DSaleOrder
    {
        /// <summary>
        /// 自然人关怀调用过程
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> CallUnmemberToDCRMPro(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The GUID overwrites any UNIQUE_FLAG already in dicParam, so the caller's dictionary
            // changes and every call gets a fresh value, which is read back and passed to
            // CallStoredProcedure below.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            //输出参数
            IDictionary<string, object> dicOutParam = new Dictionary<string, object>();
            IDictionary<string, string> dicOut = new Dictionary<string, string>();

            // Integers are concatenated as text, so the descriptor reads
            // P_VE_IS_UNMEMBER_TODCRM-V_DLR_ID:varchar2:INPUT:36,V_SALE_ORDER_ID:varchar2:INPUT:50,V_SCENE:varchar2:INPUT:36:1024-executeNonQuery:
            // the name, a dash, comma-separated name:type:direction:size specs, and a dash before
            // the call mode; V_SCENE carries one extra colon segment.
            string strDBProName = "P_VE_IS_UNMEMBER_TODCRM" +
                                 "-V_DLR_ID:varchar2:INPUT:" + 36 + //经销商ID
                                 ",V_SALE_ORDER_ID:varchar2:INPUT:" + 50 +//销售订单
                                 ",V_SCENE:varchar2:INPUT:" + 36 + ":" + 1024 +

                                 "-executeNonQuery";
            // Values are positional and must keep the order of the specs in the descriptor; the
            // IDictionary indexer throws KeyNotFoundException when a key is absent, and ToString
            // on a null value throws NullReferenceException.
            string[] strParams = new string[] {
                        dicParam["V_DLR_ID"].ToString(),
                        dicParam["V_SALE_ORDER_ID"].ToString(),
                        dicParam["V_SCENE"].ToString()
                    };

            // The result is cast to the concrete Dictionary type, so any other IDictionary
            // implementation returned here raises InvalidCastException.
            dicOutParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strDBProName, strParams, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            // The empty dictionary created earlier has been replaced, so the caller gets the
            // procedure's output as returned.
            return dicOutParam;
        }

        /// <summary>
        /// 新车关怀调用过程
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> CallNewVehicleToDCRMPro(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // As in the care call, the caller's dictionary gains a new UNIQUE_FLAG GUID
            // identifying this call.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            //输出参数
            IDictionary<string, object> dicOutParam = new Dictionary<string, object>();
            IDictionary<string, string> dicOut = new Dictionary<string, string>();

            // Same layout as the care descriptor, naming P_VE_NEWVEHICLE_TODCRM with V_DLR_ID
            // (36), V_SALE_ORDER_ID (50) and V_RECTYPE, which has the extra 1024 segment; the
            // verbatim literals also carry the line breaks and indentation written before the
            // second and third specs.
            string strDBProName = @"P_VE_NEWVEHICLE_TODCRM" +
                                 "-V_DLR_ID:varchar2:INPUT:" + 36 +
                                 @",
                                                      V_SALE_ORDER_ID:varchar2:INPUT:" + 50 +
                                 @",
                                                      V_RECTYPE:varchar2:INPUT:" + 36 + ":" + 1024 +
                                 "-executeNonQuery";
            // Order must match the descriptor: dealer ID, sale order ID, then V_RECTYPE; a missing
            // key throws.
            string[] strParams = new string[] {
                        dicParam["V_DLR_ID"].ToString(),
                        dicParam["V_SALE_ORDER_ID"].ToString(),
                        dicParam["V_RECTYPE"].ToString()
                    };

            dicOutParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strDBProName, strParams, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dicOutParam;
        }


        /// <summary>
        /// 获取交车发票信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryInvoiceInfoForDelivery(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();


            //如果是新车销售交车发票查询
            if (dicParam.SafeGet("OPERATE_TYPE") == "4")
            {
                // Type 4 links enabled invoice collections to enabled applications with customer
                // type '2' and their enabled detail lines. It keeps, per VIN, only detail rows
                // created at that VIN's latest enabled detail time, so earlier applications drop
                // out, while two rows sharing that timestamp both remain.
                parser.Sql(@"SELECT M.INVOICE_NO,TO_CHAR(M.INVOICE_DATE,'YYYY-MM-DD')  INVOICE_DATE,NVL(M.INV_AMOUNT,0) INVOICE_PRICE,DD.VIN
                        FROM T_VE_BU_INV_COLLECT_M M,T_VE_BU_INV_APPLY_M MM,T_VE_BU_INV_APPLY_D DD
                        WHERE M.IS_ENABLE='1' AND MM.IS_ENABLE='1' AND DD.IS_ENABLE='1'
                        AND M.COLLECT_INVOICE_M_ID=MM.COLLECT_INVOICE_ID
                        AND MM.INV_APPLY_M_ID=DD.INV_APPLY_M_ID
                        AND MM.CUST_TYPE='2'
                        AND DD.CREATED_DATE=(SELECT MAX(CREATED_DATE) 
                                                 FROM T_VE_BU_INV_APPLY_D VD 
												WHERE VD.IS_ENABLE='1' AND VD.VIN=DD.VIN )");
                // The two-argument Sql call ties this AND fragment to the VIN key of dicParam,
                // which supplies @VIN; it extends the main WHERE clause because nothing follows
                // the correlated subquery.
                parser.Sql("VIN", @"               AND VIN = @VIN");
                // Returns invoice number, date as YYYY-MM-DD text, amount shown as 0 when null,
                // and VIN.
                return parser.Query(dicParam);
            }
            //如果是服务站二网销售交车发票查询
            else if (dicParam.SafeGet("OPERATE_TYPE") == "7")
            {
                // Type 7 takes the type '7' order's detail, follows agent_delivery_link to another
                // order detail, and reads the car sale invoice with that detail's
                // sub_sale_order_code; the outer parenthesis is deliberately left open here.
                parser.Sql(@"select si.invoice_price, si.invoice_date, si.invoice_no
  from t_fi_bu_car_sale_invoice si
 where si.sub_sale_order_code =
       (select (select sub_sale_order_code
                  from t_ve_bu_sale_order_d
                 where sale_order_id = d.agent_delivery_link) as sub_sale_order_code /*A店sale_order_id*/
          from t_ve_bu_sale_order_d d
          join t_ve_bu_sale_order o on o.sale_order_id = d.sale_order_id
         where 1 = 1 AND o.sale_type_id = '7'");
                // This filter must be added before the closing parenthesis so it lands inside the
                // subquery; the outer comparison is '=', so the subquery may return at most one
                // row, and Oracle raises an error for more.
                parser.Sql("SALE_ORDER_CODE", "  and O.sale_order_code = @SALE_ORDER_CODE /*B店sale_order_id*/");
                // Closes the subquery; moving it above the SALE_ORDER_CODE line would put the
                // filter outside it.
                parser.Sql(")");
                // Unlike type 4, the date is returned without TO_CHAR and no VIN column is
                // included.
                return parser.Query(dicParam);
            }
            else
            {
                // Any OPERATE_TYPE other than "4" or "7" ends here with a plain Exception.
                throw new Exception("不支持该场景下的交车发票查询！");
            }
        }




        /// <summary>
        /// 查询交车信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDeliveryInfoForPrint(IDictionary<string, string> dicParam)
        {
            DataTable dtResult = null;
            // Every join is a LEFT JOIN from detail A, so a detail row survives with null columns
            // when related data is absent. A detail with several enabled rows in AC, AG, SO, FA,
            // DE or ADDR yields one output row per combination.
            SqlQueryParser parser = new SqlQueryParser();
            // VAT is calculated as tax-inclusive cost / (1 + tax rate) × tax rate, rounded to 2 places; for
            // example, a cost of 117000 with a rate of 0.17 gives 17000.00. Amounts are formatted
            // as text with two decimals and shown as 0.00 when null.
            parser.Sql(@"SELECT A.SALE_ORDER_D_ID,
                       A.SALE_CONTRACT_CODE,
                       B.SALE_ORDER_ID,
                       TO_CHAR(NVL(A.FACT_PRICE, 0),'FM9999999990.00') FACT_PRICE, /*销售单价*/
                       TO_CHAR(NVL(A.RECEIVED_AMOUNT, 0),'FM9999999990.00') RECEIVED_AMOUNT, /*车辆收款*/
                       TO_CHAR(NVL(AC.FACT_AMOUNT, 0),'FM9999999990.00') AC_FACT_AMOUNT, /*精品实收*/
                       TO_CHAR(NVL(AG.RECEIVED_AMOUNT, 0),'FM9999999990.00') AGENT_RECEIVED_AMOUNT, /*实收车务*/
                       TO_CHAR(NVL(SO.INSURE_RECEIVED_AMOUNT, 0),'FM9999999990.00') INSURE_RECEIVED_AMOUNT,/*实收保险*/
                       TO_CHAR(NVL(AC.SUM_DUE_AMOUNT, 0),'FM9999999990.00') SUM_DUE_AMOUNT,/*应收精品款*/
                       TO_CHAR(NVL(SO.INSURE_DUE_AMOUNT, 0),'FM9999999990.00') INSURE_DUE_AMOUNT,/*应收保险*/
                       TO_CHAR(NVL(AG.AGENT_DUE_AMOUNT, 0),'FM9999999990.00') AGENT_DUE_AMOUNT,/*应收车务*/
                       CUS.PHONE,/*常用电话*/
                       CUS.PHONE PHONE1,
                       '-' PHONE2,
                       CUS.CUST_FULL_NAME, /*姓名*/
                       TO_CHAR(A.PRE_DELIVER_DATE,'YYYY-MM-DD') PRE_DELIVER_DATE,/*预交车日期*/
                      ROUND (NVL(CAR_STORE.WITH_TAX_COST,0.0) / (1 + NVL( CAR_STORE.TAX_RATE,0.0)) * NVL( CAR_STORE.TAX_RATE,0.0),2) ADD_TAX,/*增值税*/
                       B.CA_EMP_ID,
                       B.CUST_INTENT_ID,
                       --AC.ACCE_ORDER_STATE,
                       --A.INSURANCE_BALANCEFLAG,
                       CUS.CUST_CLASS_CODE,
                       EMP.EMP_NAME,/*员工名称*/
                      C.CAR_CONFIG_ID,
                       C.SMALL_CAR_TYPE_CODE CAR_CONFIG_CODE, /*车型小类编码*/
                       C.CAR_COLOR_NAME,/*车身颜色*/
                       C.CAR_INCOLOR_CODE,
                       C.CAR_INCOLOR_NAME,/*内饰颜色*/
                       A.SALE_ORDER_STATE,/*订单状态CN*/
                       F_DB_GETLOOKVALUE('VE0020',A.SALE_ORDER_STATE,'') SALE_ORDER_STATE_CN,/*订单状态CN*/
                       DC.VIN,
                       C.CAR_BRAND_CN,
                       A.CAR_ID,/*车籍ID*/
                        '0.00' OTHER_PRICE,
                       DC.QUALIFIED_CERT_NO,/*合格证号*/
                       DC.ENGINE_NO,/*发动机号*/
                       DC.CAR_KEY_NO,/*钥匙号*/
                       TO_CHAR(DE.DELIVERY_DATE,'YYYY-MM-DD') DELIVERY_DATE,/*交车日期*/
                       DC.CAR_LICENSE_NO,/*车牌*/
                       AC.REMARK, /*车型描述*/
			                 DLR.DLR_FULL_NAME,
                       B.SALE_TYPE_ID, /*销售类型*/
                       A.LINK_ORDER_ID, /*根据关联ID作为查询条件去查采购单信息，在保存的时候去修改这条采购单的CARID*/
                       nvl(ADDR_STREET, '无') as ADDRESS /*地址*/
                FROM T_VE_BU_SALE_ORDER_D A
                LEFT JOIN T_VE_BU_SALE_ORDER B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                LEFT JOIN V_VE_OEM_PRODUCT C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID AND A.CAR_COLOR_ID=C.CAR_COLOR_ID
                                           AND A.CAR_INCOLOR_ID=C.CAR_INCOLOR_ID
                LEFT JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = B.DLR_ID
                LEFT  JOIN T_MDM_DLR_CAR DC ON DC.CAR_ID = A.CAR_ID  AND DC.IS_ENABLE = '1'
                LEFT  JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = B.CA_EMP_ID AND EMP.IS_ENABLE = '1'
                LEFT JOIN T_VE_BU_SALE_ORDER_ACCE AC ON AC.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID AND AC.IS_ENABLE = '1'
                LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AG ON AG.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID AND AG.IS_ENABLE = '1'
                LEFT JOIN T_VE_BU_INSURE_SALE_ORDER SO ON SO.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID AND SO.IS_ENABLE = '1'
                LEFT JOIN T_VE_BU_SALE_ORDER_FAVO FA ON FA.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID AND FA.IS_ENABLE = '1'
                LEFT JOIN T_VE_BU_DELIVERY_ORDER DE ON A.SALE_ORDER_D_ID = DE.SALE_ORDER_D_ID
                LEFT JOIN T_MDM_DLR_CUST_INTENT INTENT ON INTENT.INTENT_CUST_NO=B.CUST_INTENT_ID
                LEFT JOIN T_MDM_DLR_CUST_INFO CUS ON CUS.DLR_CUST_NO=B.BUY_CUST_ID AND CUS.IS_ENABLE=1
                LEFT JOIN MDM.T_MDM_DLR_CUST_ADDR ADDR
                ON CUS.DLR_CUST_NO = ADDR.DLR_CUST_NO
                AND ADDR.IS_ENABLE = '1'
                AND ((CUS.CUST_CLASS_CODE = '0' AND ADDR.ADDR_TYPE_CODE = '01') OR
                    (CUS.CUST_CLASS_CODE = '1' AND ADDR.ADDR_TYPE_CODE = '11'))
                LEFT JOIN T_MDM_DLR_CAR_STORE CAR_STORE ON CAR_STORE.VIN=A.VIN AND CAR_STORE.IS_ENABLE='1'
                WHERE 1=1 ");
            // WHERE 1=1 lets this fragment start with AND. For addresses, CUST_CLASS_CODE '0'
            // takes type '01' and '1' takes '11'; any other class finds none, so ADDRESS falls
            // back to '无'.
            parser.Sql("SALE_ORDER_D_ID", "    AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");

            // The FM9999999990.00 mask turns amounts into unpadded text, e.g. 1234.5 becomes
            // "1234.50", while ADD_TAX stays numeric; PHONE1 repeats PHONE, and PHONE2 and
            // OTHER_PRICE are fixed '-' and '0.00'.
            dtResult = parser.Query(dicParam);

            return dtResult;

        }

    }
}
