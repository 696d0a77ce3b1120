/*
 * Builds and runs Oracle read queries over sale orders for the delivery workflow. Each method
 * assembles SQL text through its own SqlQueryParser and hands it the caller's parameter dictionary
 * when it executes. Fixed SQL goes in first, then fragments tied to a parameter name whose
 * @-placeholder uses that same name, so the order of the Sql calls is the order of the final text.
 * QuerySaleContractForDelivery wraps its joins in an outer select, so its later filters use the
 * inner column aliases, and returns a paged result. QuerySaleOrderHistory returns the order log
 * under DT_RESULT, and QueryDeliveryDetailByOrderNo returns delivery detail rows as a DataTable.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
#endregion
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DSaleOrder
    {
        /// <summary>
        /// 查询合同待处理的发车单
        /// </summary>
        public IDictionary<string, object> QuerySaleContractForDelivery(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            // Flattens each enabled sale order detail, with its header, car, customers, dealer,
            // invoice, delivery order and RFID data, into one row. Money columns come back as text
            // with two decimals and null read as zero, so a null FACT_PRICE reads 0.00.
            SqlQueryParser sq = new SqlQueryParser();
            // The inner select is left open here so that the RFID join can be appended next. The
            // inner join to T_MDM_DLR_CAR drops details whose VIN has no car record. Each INCLUDE_
            // flag is '1' when at least one accessory, insurance or agent row exists for the
            // detail. Invoices join only with state '1' on SUB_SALE_ORDER_CODE. The delivery
            // subquery reports relation code '6' when no enabled owner relation row matches.
            sq.Sql(@"SELECT * FROM (
            SELECT 
			A.AGENT_DELIVERY_LINK,
            A.SALE_ORDER_D_ID, /*销售子单ID*/
          A.SALE_ORDER_ID, /*销售单ID*/
          A.CAR_CUST_ID, /*车主客户ID*/
          E.CUST_NAME, /*车主客户*/
          A.SUB_SALE_ORDER_CODE, /*销售子订单号*/
          A.CAR_ID, /*车籍ID*/
          A.VIN, /*VIN*/
          A.CAR_CONFIG_ID, /*车型配置ID*/
          A.CAR_COLOR_ID, /*车身颜色ID*/
          A.CAR_INCOLOR_ID, /*内饰颜色ID*/
          TO_CHAR(NVL(A.FACT_PRICE,0),'FM999999990.00') FACT_PRICE, /*实际销售价*/
          TO_CHAR(NVL(A.ADVICE_PRICE,0),'FM999999990.00') ADVICE_PRICE, /*建议销售价*/
          TO_CHAR(NVL(A.PRE_DESPOIST,0),'FM999999990.00') PRE_DESPOIST, /*预收订金*/
          TO_CHAR(NVL(A.RECEIVED_DESPOIST,0),'FM999999990.00') RECEIVED_DESPOIST, /*已收订金*/
          TO_CHAR(NVL(A.RECEIVED_AMOUNT,0),'FM999999990.00') RECEIVED_AMOUNT, /*已收金额*/
          A.LOAN_BANK_CODE, /*按揭银行编码*/
          TO_CHAR(NVL(A.LOAN_POUNDAGE,0),'FM999999990.00') LOAN_POUNDAGE, /*按揭手续费*/
          TO_CHAR(NVL(A.LOAN_BANK_PAY,0),'FM999999990.00') LOAN_BANK_PAY, /*按揭手首付*/
          TO_CHAR(NVL(A.LOAN_AMOUNT,0),'FM999999990.00') LOAN_AMOUNT, /*按揭款*/
          A.SALE_ORDER_STATE, /*子订单状态*/
          F_DB_GETLOOKVALUE('VE0020',A.SALE_ORDER_STATE,'') SALE_ORDER_STATE_CN,/*子订单状态CN*/
          NVL(A.FAVO_APPLY_STATE,'9') FAVO_APPLY_STATE, /*优惠申请状态*/
          A.ABNORMAL_TYPE, /*异常类型*/
          A.ABNORMAL_STATE, /*异常状态*/
          TO_DATE(TO_CHAR(B.SALE_ORDER_DATE,'YYYY-MM-DD'),'YYYY-MM-DD') SALE_ORDER_DATE, /*销售订单日期*/
          TO_CHAR(B.SALE_CONTRACT_DATE,'YYYY-MM-DD') SALE_CONTRACT_DATE, /*销售合同日期*/
          TO_CHAR(A.PRE_DELIVER_DATE,'YYYY-MM-DD') PRE_DELIVER_DATE, /*预交车日期*/
          A.SALE_CONTRACT_CODE, /*合同编码*/
          A.LINK_ORDER_ID, /*关联单据ID*/
          A.DELIVERY_DLR_ID, /*交货专营店ID*/
          A.DELIVERY_FAC_HW_CODE, /*交车网点仓库PV编码*/
          A.IS_INVOICE, /*是否开票*/
          A.REPLACE_CAR_BRAND, /*置换车辆品牌*/
          A.REPLACE_CAR_NO, /*置换车辆车牌*/
          A.REPLACE_VIN, /*置换车辆VIN码*/
          A.REPLACE_CONTRACT_CODE, /*置换合同编号*/
          A.CONSIGN_FALG, /*发车控制标志*/
          TO_CHAR(A.ASSIGN_DATE,'YYYY-MM-DD') ASSIGN_DATE, /*配车时间*/
          A.ASSIGN_EMP_NO, /*配车人*/
          A.SALE_DLR_ID, /*销售专营店ID*/
		  DLR.DLR_CODE SALE_DLR_CODE,/*销售专营店编码*/
          TO_CHAR(A.GATHERING_DATE,'YYYY-MM-DD') GATHERING_DATE, /*收款日期*/
          A.GATHERING_MAN, /*收款人*/
          --A.INVOICE_PRICE, /*发票金额*/
          S_TYPE.SERVICE_CAR_TYPE,/*售后服务车型*/
          TO_CHAR(NVL(A.DLR_POINT_AMOUNT,0),'FM999999990.00') DLR_POINT_AMOUNT, /*DLR积分金额*/
          TO_CHAR(NVL(A.FACTORY_POINT_AMOUNT,0),'FM999999990.00') FACTORY_POINT_AMOUNT, /*主机厂积分金额*/
          TO_CHAR(NVL(A.CONSUME_CARD_AMOUNT,0),'FM999999990.00') CONSUME_CARD_AMOUNT, /*会员卡消费金额*/
          A.CAR_BRAND_CODE, /*品牌编码*/
          A.IS_ENABLE AS IS_ENABLE_DETAIL, /*是否可用*/
          DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
          A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_DETAIL, /*并发控制字段*/
          TO_CHAR(NVL(A.RECEIVED_LOAN_POUNDAGE,0),'FM999999990.00') RECEIVED_LOAN_POUNDAGE, /*已收按揭手续费*/
          A.CREATED_DATE, /*创建时间*/
          A.CREATOR, /*创建人*/
          A.LAST_UPDATED_DATE, /*最后更新时间*/
          A.MODIFIER, /*最后更新人员*/
         A.AGENT_DELIVERY_STATE,/*代交车状态  10:A店确认交车，20:B店取消交车*/
          C.CAR_BRAND_CN, /*车辆品牌*/
          C.CAR_BRAND_CODE BRAND_CODE,
          C.CAR_CONFIG_CODE, /*车型配置编码*/
          C.CAR_SERIES_CN, /*车系名称*/
          C.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
          C.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
          COL.CAR_COLOR_CODE, /*车身颜色编码*/
          COL.CAR_COLOR_NAME, /*车身颜色名称*/
          INCOL.CAR_INCOLOR_CODE, /*内饰颜色编码*/
          INCOL.CAR_INCOLOR_NAME, /*内饰颜色名称*/
          D.EMP_CODE, /*销售顾问CODE*/
          D.EMP_NAME, /*销售顾问名称*/
          B.SALE_ORDER_CODE, /*销售单编号*/
          B.SALE_TYPE_ID, /*销售类型ID  1.普通订单2.大客户订单3.调出单*/
          F_DB_GETLOOKVALUE('VE0026',B.SALE_TYPE_ID,'') SALE_TYPE_CN,
          B.BUY_CUST_ID, /*购车客户ID*/
          B.CUST_INTENT_ID, /*意向客户ID  1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户*/
          B.CA_EMP_ID, /*销售顾问ID  1.外观2.价格*/
          B.SALE_CHANNELS_ID, /*销售渠道ID  1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息*/
          F_DB_GETLOOKVALUE('VE0112',B.SALE_CHANNELS_ID,'') SALE_CHANNELS_CN,/*购买形态CN*/
          B.RECOMMEND_CUST_ID, /*推荐人客户ID*/
          B.RECOMMEND_MEMBER_CODE, /*推荐人车主卡号*/
          B.BUY_MEMBER_CODE, /*购车人车主卡号*/
          B.BUY_MODLE_ID, /*购买形态ID*/
          F_DB_GETLOOKVALUE('DB0004',B.BUY_MODLE_ID,'') BUY_MODLE_CN,/*购买形态CN*/
          B.BUY_TYPE_ID, /*购买方式ID*/
          F_DB_GETLOOKVALUE('VE0117',B.BUY_TYPE_ID,'') BUY_TYPE_CN,/*购买方式CN*/
          B.SALE_MODE_ID, /*销售方式ID*/
          F_DB_GETLOOKVALUE('VE0018',B.SALE_MODE_ID,'') SALE_MODE_CN,/*销售方式CN*/
          B.BUY_USER_ID, /*购买用途ID*/
          F_DB_GETLOOKVALUE('DB0009',B.BUY_USER_ID,'') BUY_USER_CN,/*购买用途CN*/
          B.DLR_VIP_STATE, /*专营店大客户异店状态*/
          TO_CHAR(B.DLR_VIP_DATE,'YYYY-MM-DD') DLR_VIP_DATE, /*专营店大客户异店时间*/
          B.IS_TO_PURCHASE, /*是否转采购单*/
          B.DLR_ID, /*专营店ID*/
          B.IS_ENABLE, /*是否可用*/
          B.UPDATE_CONTROL_ID, /*并发控制字段*/
          TO_CHAR(NVL(A.CONTRACT_PRICE,0),'FM999999990.00') CONTRACT_PRICE,/*合同应收金额*/
          TO_CHAR(NVL(A.RECE_CONTRACT_PRICE,0),'FM999999990.00') RECE_CONTRACT_PRICE,/*合同已收金额*/
          NVL((SELECT DECODE(COUNT(1),0,'0','1') FROM T_VE_BU_SALE_ORDER_ACCE ACC WHERE ACC.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID),0) AS INCLUDE_ACCE /*是否包含精品*/,
          NVL((SELECT DECODE(COUNT(1),0,'0','1') FROM T_VE_BU_INSURE_SALE_ORDER INS WHERE INS.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID),0) AS INCLUDE_INSURE /*是否包含保险*/,
          NVL((SELECT DECODE(COUNT(1),0,'0','1') FROM T_VE_BU_SALE_ORDER_AGENT AGE WHERE AGE.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID),0) AS INCLUDE_AGENT /*是否包含车务代办*/,
          DLR.DLR_SHORT_NAME /*专营店名称*/,
          CAR.ENGINE_NO,
          CAR.QUALIFIED_CERT_NO,/*合格证号*/
          CAR.CAR_LICENSE,/*车牌号*/
          OW.CUST_CLASS_CODE,/*客户类别：0个人，1公司*/
          NVL(F.INVOICE_PRICE,0) INVOICE_PRICE,/*发票金额*/
          TO_CHAR(F.INVOICE_DATE,'YYYY-MM-DD') INVOICE_DATE,/*发票日期*/
          F.INVOICE_TYPE,/*发票类型*/
          NVL(F.INVOICE_NO,'0') INVOICE_NO,/*发票号*/
          F.INVOICE_STATE,/*发票状态*/
          A.ASSIGN_WORK_CODE,/*派工单号*/
        CAR.EXCHANGE_FLAG,/*三包退换车标识 退换车标识：1退车；2换车*/
          CAR.IS_WATER_CAR,
		  B.CUST_INTENT_ID INTENT_CUST_NO,/*意向客户编码*/
          OW.REMARK CAR_OWNNER_REMARK,/*车主备注*/
          DELIVER.CAR_USER_REMARK,/*车辆使用人关系备注*/
          DELIVER.CAR_USER_RELATION_CODE,/*使用人车主关系*/
          DELIVER.PRE_DELIVERY_DATE PRE_DELIVERY_DATE_DELIVER,/*预交车时间*/
          DELIVER.NEW_CAR_PREPARE_CODE,/*新车准备单号*/
          NVL(DELIVER.IS_ALL_CERT,0) IS_ALL_CERT,/*证件是否齐全*/
          NVL(DELIVER.IS_CHANGE_OWNER,0) IS_CHANGE_OWNER,/*是否更换车主*/
          DELIVER.SA_MANUAL_CODE,/*服务手册号码*/
          DELIVER.DELIVERY_STATUS /*交车状态*/,
          DELIVER.SA_ID,/*服务顾问ID*/
          DELIVER.SALE_MANAGE_ID,/*销售经理ID*/
          DELIVER.PDI_EMP_ID,/*PDI员工ID*/
          DELIVER.CAR_USER DELIVER_CAR_USER,/*使用人*/
          DELIVER.CAR_CUST_ID DELIVER_CAR_CUST_ID,/*车主*/
          DELIVER.EMP_NAME PDI_EMP_NAME,/*PDI员工NAME*/
          DELIVER.SA_MANAGER_CODE /*服务经理编码*/,
          NVL(RFID.RFID_SWITCH,'1') AS RFID_SWITCH, /*RFID开关  RFID开关:0：扫描，1：免扫描*/ 
          RFID.RFID/*RFID*/
          FROM T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
          INNER JOIN T_VE_BU_SALE_ORDER B ON A.SALE_ORDER_ID =  B.SALE_ORDER_ID  AND B.IS_ENABLE = '1' /*销售订单*/
          JOIN T_MDM_DLR_CAR CAR ON CAR.VIN=A.VIN
          LEFT JOIN (SELECT DELIVER_A.*,E_D.EMP_ID,E_D.EMP_NAME,INFO.REMARK CAR_USER_REMARK,NVL(INFO.CUST_RELATION_CODE,'6') CAR_USER_RELATION_CODE FROM T_VE_BU_DELIVERY_ORDER DELIVER_A
                    LEFT JOIN  T_MDM_ORG_EMPLOYEE E_D ON DELIVER_A.PDI_EMP_ID = E_D.EMP_ID
                    LEFT JOIN T_MDM_DLR_CUST_RELATION INFO ON INFO.DLR_CUST_NO=DELIVER_A.CAR_USER AND  INFO.IS_ENABLE='1' AND INFO.RELATION_TYPE_CODE='01'   AND DELIVER_A.VIN=INFO.VIN ) DELIVER ON DELIVER.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID
          LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID =  C.CAR_CONFIG_ID /*车型配置视图*/
		  LEFT JOIN T_MDM_SMALL_CAR_TYPE S_TYPE ON S_TYPE.SMALL_CAR_TYPE_ID=C.SMALL_CAR_TYPE_ID 
          LEFT JOIN T_MDM_CAR_COLOR COL ON A.CAR_COLOR_ID = COL.CAR_COLOR_ID  AND col.car_brand_code=A.Car_Brand_Code /*车身颜色*/
          LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON A.CAR_INCOLOR_ID = INCOL.CAR_INCOLOR_ID AND INCOL.Car_Brand_Code=A.Car_Brand_Code /*内饰颜色*/
          LEFT JOIN T_MDM_ORG_EMPLOYEE D ON B.CA_EMP_ID = D.EMP_ID  /*员工信息*/
          LEFT JOIN T_MDM_DLR_CUST_INFO OW ON A.CAR_CUST_ID = OW.DLR_CUST_NO /*车主类型*/
		  LEFT JOIN T_MDM_DLR_CUST_INFO E ON B.BUY_CUST_ID= E.DLR_CUST_NO /*客户信息*/
          LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = B.DLR_ID /*专营店基本信息*/
          --LEFT JOIN T_VE_BU_SALE_ORDER_ACCE ACC ON ACC.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND ACC.IS_ENABLE='1'
          LEFT JOIN T_FI_BU_CAR_SALE_INVOICE F ON /*F.VIN=A.VIN*/ 1=1
            AND F.SUB_SALE_ORDER_CODE=A.Sub_Sale_Order_Code   
            AND F.INVOICE_STATE='1' ");
            //不传值默认使用
            if (dicParam.ContainsKey("RFID") && !string.IsNullOrEmpty(dicParam["RFID"].ToString()))
            {
                // A non-empty RFID turns this into an inner join, keeping only cars that carry
                // that enabled tag. The fragment is keyed by RFID, so @RFID binds from dicParam.
                sq.Sql("RFID", "INNER JOIN T_VE_BU_CAR_RFID RFID ON RFID.VIN=A.VIN AND RFID.IS_ENABLE='1' AND RFID.RFID=@RFID ");
            }
            else
            {
                // With no RFID, the left join keeps cars without a tag, and the select's NVL then
                // reports RFID_SWITCH as '1'.
                sq.Sql(" LEFT JOIN T_VE_BU_CAR_RFID RFID ON RFID.VIN=A.VIN AND RFID.IS_ENABLE='1' ");
            }
            // The inner WHERE keeps sale type 5, invoiced details, and uninvoiced types 3, 4 and
            // 7. The outer WHERE also needs a contract code and date unless the type is 5, and a
            // zero abnormal type. Type 7 passes only with AGENT_DELIVERY_STATE '10', so a type 7
            // row in state '20' is dropped.
            sq.Sql(@" WHERE 1=1 
                AND A.IS_ENABLE = '1'
                AND ((b.sale_type_id in ('5')) or (A.IS_INVOICE IN ('1')) OR((NVL(A.IS_INVOICE,'0')='0') AND B.Sale_Type_Id in ('3','7','4')))
                /*AND ((b.sale_type_id in ('3','4','7')) or (A.IS_INVOICE IN ('1')))*/
          ORDER BY A.CREATED_DATE DESC) A
          WHERE 1 = 1
          AND (sale_type_id in ('5') or (SALE_CONTRACT_CODE IS NOT NULL AND SALE_CONTRACT_DATE IS NOT NULL))
            ---AND SALE_ORDER_STATE IN ('03','04')
            AND NVL(ABNORMAL_TYPE,0) = '0'  
            AND ((SALE_TYPE_ID='7' AND AGENT_DELIVERY_STATE='10' )  OR  (SALE_TYPE_ID IN('1','2','3','4','5','6')) )     ");

            // Every fragment from here lands after the outer WHERE. Column names therefore refer
            // to the inner aliases: SALE_ORDER_DATE is the day-truncated order date, DLR_ID is the
            // header's dealer and CA_EMP_ID is the header's sales consultant.
            sq.Sql("SALE_ORDER_D_ID", @"               AND SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
            sq.Sql("SUB_SALE_ORDER_CODE", @"               AND SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE"); 

            // A missing or empty SALE_ORDER_STATE adds no state filter.
            if (dicParam.ContainsKey("SALE_ORDER_STATE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()))
            {
                // Comma-separated states are inlined as quoted literals. Each piece is trimmed of
                // spaces and surrounding quotes, and any quote left inside is doubled. For
                // example, the input 03, '04' becomes '03','04'.
                string[] states = dicParam["SALE_ORDER_STATE"].ToString().Split(',');
                for (int i = 0; i < states.Length; i++)
                {
                    states[i] = "'" + states[i].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                sq.Sql(@"     AND SALE_ORDER_STATE IN (" + string.Join(",", states) + ")");
            }
            // The flag value "1" limits the list to deliveries still open past a configured number
            // of days. Any other value, or no key at all, skips this filter.
            if (dicParam.ContainsKey("ONLY_SHOW_LIMIT") && dicParam["ONLY_SHOW_LIMIT"].ToString().Equals("1"))
            {
                IDictionary<string, string> Param = new Dictionary<string, string>();
                Param["PARAMETER_CODE"] = "SYS_VE_PV_00089";

                // The day count is read from system parameter SYS_VE_PV_00089. The result needs at
                // least one row, or Rows[0] throws.
                DataTable dtSysInfo = DSysInfoConfigure.QuerySysInfoByCode(Param);
                string strPARAMETER_VALUE = dtSysInfo.Rows[0]["PARAMETER_VALUE"].ToString();
                // Oracle adds the number to the date as days. With a value of 3, a row whose
                // planned delivery is day D appears once the current time passes D plus 3 days and
                // DELIVERY_STATUS is still '0'. Details with no delivery order have a null date
                // and status, so they drop out.
                sq.Sql(@"    AND DELIVERY_STATUS='0'
                            AND PRE_DELIVERY_DATE_DELIVER+" + strPARAMETER_VALUE + "<SYSDATE   ");
            }
            sq.Like("SALE_CONTRACT_CODE", @"               AND SALE_CONTRACT_CODE LIKE @SALE_CONTRACT_CODE");
            sq.Sql("SALE_ORDER_ID", @"               AND SALE_ORDER_ID = @SALE_ORDER_ID"); 
            sq.Sql("SALE_ORDER_CODE", @"               AND SALE_ORDER_CODE = @SALE_ORDER_CODE"); 
            sq.Sql("CA_EMP_ID_LIST", @"               AND CA_EMP_ID IN (@CA_EMP_ID_LIST)");
            // A non-empty CA_EMP_ID is passed to StringHelper.GetQueryConditionUseOr together with
            // the column name, and the text it returns is appended unchanged.
            if (dicParam.ContainsKey("CA_EMP_ID") && dicParam["CA_EMP_ID"].ToString() != string.Empty)
            {
                sq.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID"].ToString(), "CA_EMP_ID ", 600));
            }
            sq.Sql("BUY_CUST_ID", @"               AND BUY_CUST_ID = @BUY_CUST_ID"); 
            sq.Like("CUST_NAME", @"               AND CUST_NAME LIKE @CUST_NAME");
            // Both bounds parse as YYYY-MM-DD text.
            sq.Sql("SALE_ORDER_DATE_START", @"               AND SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
            // Adding one day makes the end date inclusive. SALE_ORDER_DATE is already cut to the
            // day, so an end of day X keeps every order dated X and excludes the next day.
            sq.Sql("SALE_ORDER_DATE_END", @"               AND SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1"); 
            sq.Sql("DLR_ID", @"               AND DLR_ID = @DLR_ID");
            // A detail with no delivery dealer is matched on its selling dealer instead.
            sq.Sql("DELIVERY_DLR_ID", @" AND NVL(DELIVERY_DLR_ID, DLR_ID)=@DELIVERY_DLR_ID");
            sq.Sql("CAR_CUST_ID", @"               AND CAR_CUST_ID = @CAR_CUST_ID"); 
            sq.Sql("SALE_TYPE_ID", @"               AND SALE_TYPE_ID = @SALE_TYPE_ID"); 
            sq.Sql("ABNORMAL_TYPE", @"               AND ABNORMAL_TYPE = @ABNORMAL_TYPE"); 
            sq.Sql("FAVO_APPLY_STATE", @"               AND FAVO_APPLY_STATE=@FAVO_APPLY_STATE"); 
            // The INCLUDE_ filters compare against the '0' or '1' strings the count subqueries
            // produce.
            sq.Sql("INCLUDE_ACCE", @"               AND INCLUDE_ACCE=@INCLUDE_ACCE");
            sq.Sql("INCLUDE_INSURE", @"               AND INCLUDE_INSURE=@INCLUDE_INSURE");
            sq.Sql("INCLUDE_AGENT", @"               AND INCLUDE_AGENT=@INCLUDE_AGENT");
            sq.Sql("VIN", @"               AND VIN = @VIN");

            // Keeps details whose dealer and brand have an enabled pre-delivery warning row. The
            // actual delivery date, or else the planned date, plus ALERT_DAYS must already be
            // past. Details in state 05 or with an abnormal type are excluded. A DLR_ID value is
            // inlined with its quotes doubled. Because the subquery also tests @IS_OUTDATE='1',
            // any other IS_OUTDATE value makes the subquery empty and returns no rows.
            sq.Sql("IS_OUTDATE", @"  AND SALE_ORDER_D_ID IN (SELECT OD.Sale_Order_d_Id
  FROM T_VE_BU_SALE_ORDER_D OD
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
  JOIN (select ALERT_DAYS, DLR_ID, CAR_BRAND_CODE
          from T_VE_DB_PRE_DELIVERY_WARNING
         WHERE 1 = 1
           AND IS_ENABLE = '1') L ON L.DLR_ID = O.DLR_ID
                                 AND L.CAR_BRAND_CODE = OD.CAR_BRAND_CODE
  LEFT JOIN T_VE_BU_DELIVERY_ORDER D ON D.SALE_ORDER_D_ID =
                                        OD.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND OD.IS_ENABLE = '1'
   AND OD.SALE_ORDER_STATE not IN ('05')
   AND NVL(OD.ABNORMAL_TYPE,'0') ='0' " +(!string.IsNullOrEmpty(dicParam.SafeGet("DLR_ID"))?" AND O.DLR_ID='"+dicParam["DLR_ID"].Replace("'", "''")+"' ":"")+ 
   @"
   AND (NVL(D.delivery_date, d.pre_delivery_date) + L.ALERT_DAYS < SYSDATE) AND @IS_OUTDATE='1')");

          // Runs the query with the same dicParam that supplies every @ value, inside tran when
          // one is given.
          return sq.QueryPage(dicParam, tran); 
        }
        /// <summary>
        /// Lists a detail's sale order log, newest first, with operator name, car configuration and
        /// color names. The table is returned under the DT_RESULT key. The operator is resolved
        /// from the login ID through the account table.
        /// </summary>
        public IDictionary<string, object> QuerySaleOrderHistory(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> Result = new Dictionary<string, object>();
            DataTable dt = null;
            SqlQueryParser sq = new SqlQueryParser();
            
             //查询表格
            sq.Sql(@"SELECT 
                A.VIN,
                A.OPERATE_TYPE,
                F_DB_GETLOOKVALUE('VE0030',A.OPERATE_TYPE,'') OPERATE_TYPE_CN,
                A.OPERATOR,
                C.EMP_NAME OPERATOR_CN,
                TO_CHAR(A.OPERATE_DATE,'YYYY-MM-DD') OPERATE_DATE,
                A.REMARK,
				TO_CHAR(A.CREATED_DATE,'YYYY-MM-DD HH24:MI:SS') OP_DATE,/*操作日期*/
                A.SALE_ORDER_D_ID,
                A.SALE_ORDER_CODE,
				D.CAR_BRAND_CN,
				D.CAR_SERIES_CN,
				D.SMALL_CAR_TYPE_CODE,
				D.SMALL_CAR_TYPE_CN,
				COL.CAR_COLOR_NAME,
				INCOL.CAR_INCOLOR_NAME
                FROM T_VE_BU_SALE_ORDER_LOG A
                LEFT JOIN T_MDM_ORG_ACCOUNT B ON A.OPERATOR =B.LOGIN_ID
                LEFT JOIN T_MDM_ORG_EMPLOYEE C ON C.EMP_ID=B.EMP_ID AND B.IS_ENABLE = 1 /*员工信息*/
				LEFT JOIN V_VE_BASE_CARTYPECONFIG D ON A.CAR_CONFIG_ID =  D.CAR_CONFIG_ID /*车型配置视图*/
                LEFT JOIN T_MDM_CAR_COLOR COL ON A.CAR_COLOR_ID = COL.CAR_COLOR_ID AND COL.IS_ENABLE = 1 /*车身颜色*/
                LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON A.CAR_INCOLOR_ID = INCOL.CAR_INCOLOR_ID AND INCOL.IS_ENABLE = 1 /*内饰颜色*/
                WHERE A.IS_ENABLE='1'  ");
            // Without SALE_ORDER_D_ID, the fixed WHERE alone still restricts rows to enabled log
            // entries.
            sq.Sql("SALE_ORDER_D_ID", "    AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
			// The app flag "1" enables cursor-style paging on the creation time, and only when the
			// last-date value is non-empty.
			if (dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG)
                    && dicParam[StaticConstant.PARA_APP_FLAG] == "1")
            {
                if (dicParam.ContainsKey(StaticConstant.PARA_APP_LAST_DATE)
                    && dicParam[StaticConstant.PARA_APP_LAST_DATE] != "")
                {
                    // Returns only entries created strictly before the timestamp the client last
                    // received, so each page continues from the previous one. The format includes
                    // fractional seconds, so the value must carry them in that pattern. The same
                    // constant serves as both the fragment key and the placeholder name.
                    sq.Sql(StaticConstant.PARA_APP_LAST_DATE, "AND A.CREATED_DATE < TO_TIMESTAMP(@" + StaticConstant.PARA_APP_LAST_DATE + ", 'yyyy-mm-dd hh24:mi:ss.ff') ");
                }
            }
            // ORDER BY must stay the last append, because any condition added after it would land
            // outside the WHERE clause.
            sq.Sql(@"ORDER BY A.CREATED_DATE DESC");
            // The whole result is returned unpaged.
            dt = sq.Query(dicParam);
            Result["DT_RESULT"] = dt;
            return Result;
        }

        //根据销售的单编号查询交车明细
        public DataTable QueryDeliveryDetailByOrderNo(IDictionary<string, string> dicParam)
        {
            // Returns delivery order detail items for one sale order detail or one VIN. A null
            // IS_CHOOSE is reported as 0.
            DataTable dt = null;
            SqlQueryParser sq = new SqlQueryParser();
            // The join to the delivery order header exists only to filter on the header's
            // SALE_ORDER_D_ID and VIN. WHERE 1=1 lets each optional fragment start with AND.
            sq.Sql(@"SELECT 
                    D.DELIVERY_ORDER_D_ID,
                    D.DELIVERY_ORDER_ID,
                    D.DELIVERY_ITEM_CODE,
                    NVL(D.IS_CHOOSE,0) IS_CHOOSE,
                    D.DLR_ID,
                    D.CAR_BRAND_CODE,
                    D.IS_ENABLE ,
                    D.UPDATE_CONTROL_ID,
                    D.CREATOR,
                    D.CREATED_DATE,
                    D.MODIFIER,
                    D.LAST_UPDATED_DATE
                    FROM T_VE_BU_DELIVERY_ORDER_D D
                    INNER JOIN T_VE_BU_DELIVERY_ORDER T
                          ON T.DELIVERY_ORDER_ID=D.DELIVERY_ORDER_ID
                    WHERE 1=1 ");
            // Both filters apply to the header, so passing both keys requires a header that
            // matches the detail ID and the VIN together.
            sq.Sql("SALE_ORDER_D_ID", "   AND  T.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
             sq.Sql("VIN", "    AND T.VIN = @VIN");
            dt = sq.Query(dicParam);
            return dt;
        }
    }
}
