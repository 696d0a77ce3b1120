/*
 * Reads sale order detail rows for the contract stage from Oracle and updates their agent delivery
 * state. QuerySaleContractDetail wraps a large joined select in an outer query aliased A so that
 * computed columns such as INCLUDE_ACCE and RECE_CONTRACT_PRICE can be filtered by name. It then
 * appends fragments tied to dicParam keys and pages the result through QueryPage.
 * QuerySaleOrderToContract lists enabled, non-abnormal details in state '01' with a simpler filter
 * set. Both methods turn comma-separated values into quoted SQL IN lists through
 * BuildInListLiterals. UPDATE_AGENT_DELIVERY_STATE runs in the caller's transaction and throws
 * ConcurrencyException when no row changes.
 */
using EVRILIO.DataAccess.Common;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;




namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 销售订单
    /// </summary> 
    public partial class DSaleOrder
    {
        /// <summary>
        /// 查询销售订单合同签订集合
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleContractDetail(IDictionary<string, string> dicParam)
        {
            // The parser collects SQL text in call order, so the inner-query fragments must be
            // added before the ") A WHERE 1 = 1" line and the outer filters after it.
            var query = new SqlQueryParser();
            // The inner select joins the detail to its header with an inner join, so a detail
            // whose header is missing or disabled drops out, while the left joins keep details
            // that have no car, color, employee, customer or store record. Each INCLUDE_ flag is 1
            // when at least one enabled accessory, insurance or agent row exists, and 0 otherwise.
            // Each matching _PRICE column takes the amount from a single enabled row (ROWNUM=1),
            // or 0 when there is none. The outer level turns the flags into text and works out the
            // received-state label.
            query.Sql(@"SELECT A.*,
                    /*(CASE WHEN RECE_CONTRACT_PRICE = CONTRACT_PRICE THEN '收完款' ELSE '收款中' END) RECEIVED_STATE_CN,*/
                    (CASE WHEN RECE_CONTRACT_PRICE  = CONTRACT_PRICE + nvl(a.received_loan_poundage,0) THEN '收完款' ELSE '收款中' END) RECEIVED_STATE_CN,
                    F_DB_GETLOOKVALUE('VE0034',A.FAVO_APPLY_STATE,  '') FAVO_APPLY_STATE_CN,
                     DECODE(A.INCLUDE_ACCE, '1', '包含', '不包含') INCLUDE_ACCE_CN,
                      DECODE(A.INCLUDE_INSURE, '1', '包含', '不包含') INCLUDE_INSURE_CN,
	                     DECODE(A.INCLUDE_AGENT, '1', '包含', '不包含') INCLUDE_AGENT_CN 
					    FROM (SELECT A.SALE_ORDER_D_ID, /*销售子单ID*/
                        nvl(A.AGENT_DELIVERY_STATE,'0') AGENT_DELIVERY_STATE,
                        A.AGENT_DELIVERY_LINK,
					    A.SALE_ORDER_ID, /*销售单ID*/
					    A.CAR_CUST_ID, /*车主客户ID*/
					    E.CUST_NAME, /*车主客户*/
                        E.PHONE,/*常用联系电话*/
                        E.Cust_Class_Code,
					    A.SUB_SALE_ORDER_CODE, /*销售子订单号*/
					    A.CAR_ID, /*车籍ID*/
					    A.VIN, /*VIN*/
					    A.CAR_CONFIG_ID, /*车型配置ID*/
					    A.CAR_COLOR_ID, /*车身颜色ID*/
					    A.CAR_INCOLOR_ID, /*内饰颜色ID*/
					    A.FACT_PRICE, /*实际销售价*/
					    A.ADVICE_PRICE, /*建议销售价*/
					    A.PRE_DESPOIST, /*预收订金*/
					    nvl(A.RECEIVED_DESPOIST,0) RECEIVED_DESPOIST, /*已收订金*/
					    nvl(A.RECEIVED_AMOUNT,0) RECEIVED_AMOUNT, /*已收金额*/
					    A.LOAN_BANK_CODE, /*按揭银行编码*/
					    nvl(A.LOAN_POUNDAGE,0) LOAN_POUNDAGE, /*按揭手续费*/
					    nvl(A.LOAN_BANK_PAY,0) LOAN_BANK_PAY, /*按揭手首付*/
					    nvl(A.LOAN_AMOUNT,0) LOAN_AMOUNT, /*按揭款*/
					    A.SALE_ORDER_STATE, /*子订单状态*/
                        F_DB_GETLOOKVALUE('VE0020',SALE_ORDER_STATE,  '') AS SALE_ORDER_STATE_CN, /*子订单状态中文名称*/
					    A.FAVO_APPLY_STATE, /*优惠申请状态*/
					    A.ABNORMAL_TYPE, /*异常类型*/
					    A.ABNORMAL_STATE, /*异常状态*/
              case when nvl(a.abnormal_type,'0')='0' then '正常'
                   when a.abnormal_type='1' 
                        then case when nvl(a.abnormal_state,'0')='0' then '退订-进行中'
                             when a.abnormal_state='10' then '订单已作废'
                             when a.abnormal_state='11' then '订单已退订'
                             else '' end
                   when a.abnormal_type='2'
                        then case when nvl(a.abnormal_state,'0')='0' then '销退-进行中'
                             when a.abnormal_state='15' then '订单已销退'
                             else '' end
                   else '' end abnormal_cn,
					    TO_CHAR(B.SALE_ORDER_DATE,'YYYY-MM-DD') SALE_ORDER_DATE, /*销售订单日期*/
					    B.SALE_CONTRACT_DATE, /*销售合同日期*/
					    TO_CHAR(A.PRE_DELIVER_DATE,'YYYY-MM-DD') PRE_DELIVER_DATE, /*预交车日期*/
					    A.SALE_CONTRACT_CODE, /*合同编码*/
					    A.LINK_ORDER_ID, /*关联单据ID*/
					    A.DELIVERY_DLR_ID, /*交货专营店ID*/
                        DDLR.DLR_SHORT_NAME AS DELIVERY_DLR_NAME, /*交货专营店名称*/
					    A.DELIVERY_FAC_HW_CODE, /*交车网点仓库PV编码*/
					    A.IS_INVOICE, /*是否开票*/
					    A.REPLACE_CAR_BRAND, /*置换车辆品牌*/
					    A.REPLACE_CAR_NO, /*置换车辆车牌*/
					    A.REPLACE_VIN, /*置换车辆VIN码*/
					    A.REPLACE_CONTRACT_CODE, /*置换合同编号*/
					    nvl(A.CONSIGN_FALG,'') CONSIGN_FALG, /*发车控制标志*/
					    A.ASSIGN_DATE, /*配车时间*/
					    A.ASSIGN_EMP_NO, /*配车人*/
					    A.SALE_DLR_ID, /*销售专营店ID*/
					    A.GATHERING_DATE, /*收款日期*/
					    A.GATHERING_MAN, /*收款人*/
					    A.INVOICE_PRICE, /*发票金额*/
					    A.DLR_POINT_AMOUNT, /*DLR积分金额*/
					    A.FACTORY_POINT_AMOUNT, /*主机厂积分金额*/
					    A.CONSUME_CARD_AMOUNT, /*会员卡消费金额*/
					    A.CAR_BRAND_CODE, /*品牌编码*/
					    A.IS_ENABLE AS IS_ENABLE_DETAIL, /*是否可用*/
					    DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
					    A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_DETAIL, /*并发控制字段*/
					    nvl(A.RECEIVED_LOAN_POUNDAGE,0) RECEIVED_LOAN_POUNDAGE, /*已收按揭手续费*/
					    A.CREATED_DATE, /*创建时间*/
					    A.CREATOR, /*创建人*/
					    A.LAST_UPDATED_DATE, /*最后更新时间*/
					    A.MODIFIER, /*最后更新人员*/
					    C.CAR_BRAND_CN, /*车辆品牌*/
                        C.CAR_BRAND_CODE BRAND_CODE,
					    C.CAR_CONFIG_CODE, /*车型配置编码*/
					    C.CAR_SERIES_CN, /*车系名称*/
					    C.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
					    C.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                        C.CAR_CONFIG_CN,
                        C.LARGE_CAR_TYPE_CODE,/*车型大类编码*/
					    COL.CAR_COLOR_CODE, /*车身颜色编码*/
					    COL.CAR_COLOR_NAME, /*车身颜色名称*/
					    INCOL.CAR_INCOLOR_CODE, /*内饰颜色编码*/
					    INCOL.CAR_INCOLOR_NAME, /*内饰颜色名称*/
					    D.EMP_CODE, /*销售顾问CODE*/
					    D.EMP_NAME, /*销售顾问名称*/
					    B.SALE_ORDER_CODE, /*销售单编号*/
					    B.SALE_TYPE_ID, /*销售类型ID  1.普通订单2.大客户订单3.调出单*/
					    B.BUY_CUST_ID, /*购车客户ID*/
					    B.CUST_INTENT_ID, /*意向客户ID  1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户*/
					    B.CA_EMP_ID, /*销售顾问ID  1.外观2.价格*/
					    B.SALE_CHANNELS_ID, /*销售渠道ID  1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息*/
					    B.RECOMMEND_CUST_ID, /*推荐人客户ID*/
					    B.RECOMMEND_MEMBER_CODE, /*推荐人车主卡号*/
					    B.BUY_MEMBER_CODE, /*购车人车主卡号*/
					    B.BUY_MODLE_ID, /*购买形态ID*/
					    B.BUY_TYPE_ID, /*购买方式ID*/
					    B.SALE_MODE_ID, /*销售方式ID*/
					    B.BUY_USER_ID, /*购买用途ID*/
					    B.DLR_VIP_STATE, /*专营店大客户异店状态*/
					    B.DLR_VIP_DATE, /*专营店大客户异店时间*/
					    B.IS_TO_PURCHASE, /*是否转采购单*/
					    B.DLR_ID, /*专营店ID*/
					    B.IS_ENABLE, /*是否可用*/
					    B.UPDATE_CONTROL_ID, /*并发控制字段*/
					    nvl(A.CONTRACT_PRICE,0) CONTRACT_PRICE,/*合同金额*/
                        nvl(A.CONTRACT_PRICE,0)+nvl(A.LOAN_POUNDAGE,0) TOTAI_PRICE,/*应收合计*/
					    nvl(A.RECE_CONTRACT_PRICE,0)+nvl(A.RECEIVED_LOAN_POUNDAGE,0) RECE_CONTRACT_PRICE,/*合同已收金额*/
                        A.ASSIGN_WORK_CODE,/*派工单号*/
    E.CRED_NO,
			  NVL((SELECT 1 FROM T_VE_BU_SALE_ORDER_ACCE ACC WHERE ACC.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND ACC.Is_Enable='1' AND ROWNUM=1),0) AS INCLUDE_ACCE /*是否包含精品*/,
              NVL((SELECT 1 FROM T_VE_BU_INSURE_SALE_ORDER INS WHERE INS.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND INS.Is_Enable='1' AND ROWNUM=1),0) AS INCLUDE_INSURE /*是否包含保险*/,
              NVL((SELECT 1 FROM T_VE_BU_SALE_ORDER_AGENT AGE WHERE AGE.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND AGE.Is_Enable='1' AND ROWNUM=1),0) AS INCLUDE_AGENT /*是否包含车务代办*/,
              NVL((SELECT sum_due_amount FROM T_VE_BU_SALE_ORDER_ACCE ACC WHERE ACC.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND ACC.Is_Enable='1' AND ROWNUM=1),0) AS ACCE_PRICE /*精品总金额*/,
				  NVL((SELECT INSURE_DUE_AMOUNT FROM T_VE_BU_INSURE_SALE_ORDER INS WHERE INS.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND INS.Is_Enable='1' AND ROWNUM=1),0) AS INSURE_PRICE /*保险总金额*/,
              NVL((SELECT AGENT_DUE_AMOUNT FROM T_VE_BU_SALE_ORDER_AGENT AGE WHERE AGE.SALE_ORDER_D_ID=A.SALE_ORDER_D_ID AND AGE.Is_Enable='1' AND ROWNUM=1),0) AS AGENT_PRICE /*车务代办总金额*/,
					    DLR.DLR_SHORT_NAME /*专营店名称*/,
     CAR.ENGINE_NO,
                   CAR.QUALIFIED_CERT_NO,HOUSE.CAR_HOUSE_NAME 
					    FROM T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
					    INNER JOIN T_VE_BU_SALE_ORDER B ON A.SALE_ORDER_ID =  B.SALE_ORDER_ID /*销售订单*/
    LEFT JOIN T_MDM_DLR_CAR CAR ON CAR.VIN=A.VIN
					    LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID =  C.CAR_CONFIG_ID /*车型配置视图*/
					    LEFT JOIN T_MDM_CAR_COLOR COL ON A.CAR_COLOR_ID = COL.CAR_COLOR_ID /*车身颜色*/
					    LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON A.CAR_INCOLOR_ID = INCOL.CAR_INCOLOR_ID /*内饰颜色*/
					    LEFT JOIN T_MDM_ORG_EMPLOYEE D ON B.CA_EMP_ID = D.EMP_ID /*员工信息*/
					    LEFT JOIN T_MDM_DLR_CUST_INFO E ON B.BUY_CUST_ID = E.DLR_CUST_NO /*客户信息*/
					    LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = B.DLR_ID /*专营店基本信息*/
                        left join t_mdm_dlr_car_store store on A.vin=store.vin
                        left join t_ve_db_car_stock_house house  on house.car_stock_house_id=store.Car_Stock_House_Id 
                        LEFT JOIN T_MDM_ORG_DLR DDLR ON A.DELIVERY_DLR_ID=DDLR.DLR_ID
					    WHERE A.IS_ENABLE = '1'
					    AND B.IS_ENABLE = '1'");
            // The date filters sit inside the inner query, where SALE_ORDER_DATE is still the date
            // column. The outer SALE_ORDER_DATE is already a 'YYYY-MM-DD' string from TO_CHAR.
            query.Sql("SALE_ORDER_DATE_START", @"               AND SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')", DbDataType.VarChar);
            // The end bound uses "< day + 1" rather than "<= day", so an end date D keeps rows
            // stamped at any time during D, such as late in the evening, and excludes the start of
            // D + 1.
            query.Sql("SALE_ORDER_DATE_END", @"               AND SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1", DbDataType.VarChar);
            query.Sql("SALE_CONTRACT_DATE_START", @"               AND SALE_CONTRACT_DATE >= TO_DATE(@SALE_CONTRACT_DATE_START, 'YYYY-MM-DD')", DbDataType.VarChar);
            query.Sql("SALE_CONTRACT_DATE_END", @"               AND SALE_CONTRACT_DATE < TO_DATE(@SALE_CONTRACT_DATE_END, 'YYYY-MM-DD')+1", DbDataType.VarChar);
            // This closes the inner select. Every filter after it refers to the column aliases
            // exposed by the subquery, including the computed ones.
            query.Sql(") A WHERE 1 = 1");
            query.Sql("SALE_ORDER_D_ID", @"               AND SALE_ORDER_D_ID = @SALE_ORDER_D_ID", DbDataType.VarChar);
            // This LIKE fragment passes PercentSignStyle.Both, the same style used for every LIKE
            // filter in this file.
            query.Like("SUB_SALE_ORDER_CODE", @"               AND SUB_SALE_ORDER_CODE LIKE @SUB_SALE_ORDER_CODE", PercentSignStyle.Both);
            if (dicParam.ContainsKey("SALE_ORDER_STATE")
                && !string.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()))
            {
                // The supplied state list is rebuilt as quoted literals, so an input of 02,03
                // becomes IN ('02','03').
                query.Sql(@"     AND SALE_ORDER_STATE IN (" + BuildInListLiterals(dicParam["SALE_ORDER_STATE"]) + ")");
            }
            else
            {
                // With no SALE_ORDER_STATE supplied, the result is still limited to these four
                // states rather than returning every state.
                query.Sql(@"     AND SALE_ORDER_STATE IN ('02','03','04','05')");
            }
            query.Sql("DLR_ID", @"               AND DLR_ID = @DLR_ID", DbDataType.VarChar);
            // SafeGet is used so that a missing DLR_ID_LIST key does not throw. The list, the
            // DLR_ID column name and 600 are then handed to StringHelper to build the condition.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_ID_LIST")))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "DLR_ID", 600));
            }
            query.Sql("SALE_ORDER_ID", @"               AND SALE_ORDER_ID = @SALE_ORDER_ID", DbDataType.VarChar);
            query.Like("SALE_ORDER_CODE", @"               AND SALE_ORDER_CODE LIKE @SALE_ORDER_CODE", PercentSignStyle.Both);
            // This follows the same pattern for the consultant list. It is separate from the
            // single CA_EMP_ID filter below, and both can apply in the same query.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CA_EMP_ID_LIST")))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID_LIST"], "CA_EMP_ID", 600));
            }
            query.Sql("CA_EMP_ID", @"               AND CA_EMP_ID = @CA_EMP_ID", DbDataType.VarChar);
            query.Sql("BUY_CUST_ID", @"               AND BUY_CUST_ID = @BUY_CUST_ID", DbDataType.VarChar);
            query.Like("CUST_NAME", @"               AND CUST_NAME LIKE @CUST_NAME", PercentSignStyle.Both);
            query.Sql("CAR_CUST_ID", @"               AND CAR_CUST_ID = @CAR_CUST_ID", DbDataType.VarChar);
            query.Sql("SALE_CONTRACT_CODE", @"               AND SALE_CONTRACT_CODE = @SALE_CONTRACT_CODE", DbDataType.VarChar);
            // SALE_TYPE_ID is applied only when the key exists and its value is not empty.
            if (dicParam.ContainsKey("SALE_TYPE_ID") && !string.IsNullOrEmpty(dicParam["SALE_TYPE_ID"]))
            {
                query.Sql(" AND SALE_TYPE_ID IN (" + BuildInListLiterals(dicParam["SALE_TYPE_ID"]) + ")");
            }
            // NVL maps a null ABNORMAL_TYPE to '0', so a request for '0' also matches rows whose
            // type was never set.
            query.Sql("ABNORMAL_TYPE", @"               AND     NVL(ABNORMAL_TYPE,'0') = @ABNORMAL_TYPE");
            query.Sql("FAVO_APPLY_STATE", @"               AND FAVO_APPLY_STATE=@FAVO_APPLY_STATE");
            // INCLUDE_ACCE and the two filters after it compare against the 0/1 flags computed in
            // the inner query. They do not compare against the '包含' text columns.
            query.Sql("INCLUDE_ACCE", @"               AND INCLUDE_ACCE=@INCLUDE_ACCE");
            query.Sql("INCLUDE_INSURE", @"               AND INCLUDE_INSURE=@INCLUDE_INSURE");
            query.Sql("INCLUDE_AGENT", @"               AND INCLUDE_AGENT=@INCLUDE_AGENT");
            // An absent or empty VIN adds no VIN filter at all.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A value of 17 or more characters is treated as a full VIN and matched exactly. A
                // shorter fragment such as the last six characters falls through to the LIKE
                // search instead.
                if (dicParam["VIN"].Length >= 17)
                    query.Sql("VIN", " AND VIN = @VIN", DbDataType.VarChar);
                else
                    query.Like("VIN", " AND VIN LIKE @VIN", PercentSignStyle.Both);
            }
           
            query.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // A brand list can narrow the results together with the single CAR_BRAND_CODE equality
            // above. A row must pass both filters when both are given.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                query.Sql(" AND CAR_BRAND_CODE IN(" + BuildInListLiterals(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            } 
            // CAR_CONFIG_ID is treated as a list and expanded by the same StringHelper call used
            // for the dealer and consultant lists.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "CAR_CONFIG_ID", 600));
            }
            // This compares the outer RECE_CONTRACT_PRICE, which already includes the received
            // loan fee, with CONTRACT_PRICE plus that fee, the same rule behind RECEIVED_STATE_CN.
            query.Sql("RECEIVED_STATE", @" AND @RECEIVED_STATE = (CASE WHEN RECE_CONTRACT_PRICE=CONTRACT_PRICE+RECEIVED_LOAN_POUNDAGE THEN '1' ELSE '0' END)", DbDataType.VarChar);
            // App mode is active only when the flag key holds exactly "1". Any other value leaves
            // out the cursor and keyword filters, and selects the contract-date ordering below.
            if (dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG) && dicParam[StaticConstant.PARA_APP_FLAG] == "1")
            {
                if (dicParam.ContainsKey(StaticConstant.PARA_APP_LAST_DATE) && dicParam[StaticConstant.PARA_APP_LAST_DATE] != "")
                {
                    // The last-date value is parsed with fractional seconds, so rows created
                    // strictly before the previous page's last CREATED_DATE are returned. This
                    // pairs with the CREATED_DATE DESC ordering.
                    query.Sql(StaticConstant.PARA_APP_LAST_DATE, "AND A.CREATED_DATE < TO_TIMESTAMP(@" + StaticConstant.PARA_APP_LAST_DATE + ", 'yyyy-mm-dd hh24:mi:ss.ff') ", DbDataType.VarChar);
                }
                if (dicParam.ContainsKey(StaticConstant.PARA_APP_KEYWORDS) && dicParam[StaticConstant.PARA_APP_KEYWORDS] != "")
                {
                    // The single keywords parameter is bound twice, so one search text matches
                    // either the contract code or the customer name.
                    query.Like(StaticConstant.PARA_APP_KEYWORDS, @"               AND (SALE_CONTRACT_CODE LIKE @" + StaticConstant.PARA_APP_KEYWORDS + @" OR CUST_NAME LIKE @" + StaticConstant.PARA_APP_KEYWORDS + @")", PercentSignStyle.Both);
                }
            }
            // The paging done by QueryPage follows this order, newest contract date first, or
            // newest creation time first in app paging mode to match the last-date cursor.
            query.Sql(dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG) && dicParam[StaticConstant.PARA_APP_FLAG] == "1" ? " ORDER BY A.CREATED_DATE DESC" : " ORDER BY A.SALE_CONTRACT_DATE DESC");
            // QueryPage receives the full dicParam, so paging values travel in the same dictionary
            // as the filters.
            return query.QueryPage(dicParam);
        }

        /// <summary>
        /// 修改代交车线索状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UPDATE_AGENT_DELIVERY_STATE(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The update touches rows whose AGENT_DELIVERY_STATE is still '0' and whose
            // SALE_ORDER_ID or AGENT_DELIVERY_LINK equals the supplied value. A new SYS_GUID()
            // replaces UPDATE_CONTROL_ID, so any control ID a caller read earlier no longer
            // matches. The trailing names list the two dicParam keys that the statement uses.
            int ret = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D SET 
                   AGENT_DELIVERY_STATE= @AGENT_DELIVERY_STATE /*代交车状态  10:A店确认交车，20:A店取消交车*/,
                   UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
               WHERE 1=1 
                   AND AGENT_DELIVERY_STATE='0' 
                   AND (SALE_ORDER_ID=@SALE_ORDER_D_ID or AGENT_DELIVERY_LINK=@SALE_ORDER_D_ID) ", dicParam, tran, "AGENT_DELIVERY_STATE", "SALE_ORDER_D_ID");
            // Zero affected rows means no matching row was still in state '0', for example because
            // it had already been confirmed or cancelled. The method then throws instead of
            // returning 0, so the caller's transaction sees a failure.
            if (ret <= 0)
            {
                throw new ConcurrencyException();
            }
            return ret;
        }


        /// <summary>
        /// 根据销售信息查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleOrderToContract(IDictionary<string, string> dicParam)
        {
            // Unlike QuerySaleContractDetail, this query has no wrapping subquery, so its filters
            // use the table aliases directly.
            var query = new SqlQueryParser();
            // Every join here is an inner join, so a detail lacks a row when it has no intent,
            // customer, configuration, color, interior color, dealer view or employee match. The
            // intent, customer and employee records must also be enabled, and only state '01'
            // details with ABNORMAL_TYPE '0' qualify.
            query.Sql(@"                   
                          SELECT 
                                                                        DH.DLR_ID,/*专营店ID*/
                                                                        DLR.DLR_SHORT_NAME/*专营店简称*/,
                                                                        DD.SUB_SALE_ORDER_CODE,/*销售订单子单号*/
                                                                        DH.BUY_CUST_ID,/*购买客户ID*/
                                                                        CUS.CUST_NAME,/*购买客户*/
                                                                        CFG.SMALL_CAR_TYPE_CN,/*车型*/
                                                                        CFG.CAR_CONFIG_CODE,/*18位码*/
                                                                        COL.CAR_COLOR_NAME,/*车身颜色*/
                                                                        INCOL.CAR_INCOLOR_NAME,/*内饰颜色*/
                                                                        DD.SALE_ORDER_ID,/*销售订单ID*/
                                                                        DD.SALE_ORDER_D_ID,/*销售订单明细ID*/
                                                                        DD.PRE_DELIVER_DATE,/*预发车日期*/
                                                                        DD.FACT_PRICE,/*销售价格*/
                                                                        DD.RECEIVED_DESPOIST,/*已收款*/
                                                                        DH.SALE_ORDER_DATE,/*销售订单日期*/
                                                                        DH.CA_EMP_ID,/*销售顾问ID*/
                                                                        EMP.EMP_NAME AS CA_EMP_NAME,/*销售顾问*/
                                                                        DD.ASSIGN_EMP_NO,/*配车人*/
                                                                        DD.ASSIGN_DATE,/*配车时间*/
                                                                        DD.UPDATE_CONTROL_ID AS H_UPDATE_CONTROL_ID,/*销售订单明细更新控制ID*/
                                                                        DH.UPDATE_CONTROL_ID,/*销售订单更新控制ID*/
                                                                        DD.VIN,/*VIN码*/
                                                                        DD.CAR_ID,/*车籍ID*/
                                                                        DD.SALE_ORDER_STATE,/*销售订单子状态*/
                                                                        DH.SALE_TYPE_ID,/*销售类型*/
                                                                        DH.BUY_USER_ID,/*购买用途*/
                                                                        DD.REPLACE_CAR_BRAND,/*置换车辆品牌*/
                                                                        DD.REPLACE_CAR_NO,/*置换车辆车牌*/
                                                                        DD.REPLACE_VIN,/*置换车辆VIN码*/
                                                                        DD.REPLACE_CONTRACT_CODE/*置换合同编号*/,
       INT.INTENT_CUST_NO
                                                                        FROM T_VE_BU_SALE_ORDER DH
                                                                        INNER JOIN T_VE_BU_SALE_ORDER_D DD ON DH.SALE_ORDER_ID=DD.SALE_ORDER_ID
                                                                        INNER JOIN T_MDM_DLR_CUST_INTENT INT ON DH.CUST_INTENT_ID=INT.INTENT_CUST_NO
                                                                        INNER JOIN T_MDM_DLR_CUST_INFO CUS ON INT.DLR_CUST_NO=CUS.DLR_CUST_NO
                                                                        INNER JOIN V_VE_BASE_CARTYPECONFIG CFG ON DD.CAR_CONFIG_ID=CFG.CAR_CONFIG_ID
                                                                        INNER JOIN T_MDM_CAR_COLOR COL ON DD.CAR_COLOR_ID=COL.CAR_COLOR_ID
                                                                        INNER JOIN T_MDM_CAR_INCOLOR INCOL ON DD.CAR_INCOLOR_ID =INCOL.CAR_INCOLOR_ID
                                                                        INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DH.DLR_ID=DLR.DLR_ID
                                                                        INNER JOIN T_MDM_ORG_EMPLOYEE EMP ON DH.CA_EMP_ID=EMP.EMP_ID
                                                                        WHERE DH.IS_ENABLE=1
                                                                        AND DD.IS_ENABLE=1
                                                                        AND INT.IS_ENABLE=1
                                                                        AND CUS.IS_ENABLE=1
                                                                        AND EMP.IS_ENABLE=1
                                                                        AND DD.SALE_ORDER_STATE = '01'
                                                                        AND DD.ABNORMAL_TYPE='0'");
            query.Sql("SALE_TYPE_ID", @" AND DH.SALE_TYPE_ID=@SALE_TYPE_ID");
            query.Like("CUST_NAME", @" AND CUS.CUST_NAME like @CUST_NAME", PercentSignStyle.Both);
            // The value is wrapped in quotes before parsing, so commas inside it stay part of one
            // literal. For example, E1 becomes IN ('E1'), and E1,E2 becomes the single literal
            // 'E1,E2'.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CA_EMP_ID"))) query.Sql(" AND DH.CA_EMP_ID IN (" + BuildInListLiterals("'" + dicParam["CA_EMP_ID"] + "'") + ")");
            // The ContainsKey check decides whether the keyed DLR_ID fragment is added to the
            // query at all.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                query.Sql("DLR_ID", @" AND DH.DLR_ID=@DLR_ID");
            }
            // This filter matches the order code exactly, unlike the LIKE search on
            // SALE_ORDER_CODE in QuerySaleContractDetail.
            if (dicParam.ContainsKey("SALE_ORDER_CODE"))
            {
                query.Sql("SALE_ORDER_CODE", @" AND DH.SALE_ORDER_CODE=@SALE_ORDER_CODE");
            }
            // Paging follows this order, with the most recently created header first.
            query.Sql(@" Order by DH.CREATED_DATE desc");
            return query.QueryPage(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的值列表（可带单引号）转换为SQL字符串字面量列表
        /// </summary>
        private static string BuildInListLiterals(string list)
        {
            // A null input is treated as empty, which yields no items and an empty string. All
            // callers in this file check for a non-empty value first, so "IN ()" is never produced
            // from here.
            list = list ?? string.Empty;
            var items = new List<string>();
            int i = 0;
            // Each pass reads one comma-separated item. Because a trailing comma advances the
            // index to the end, "a," yields one item, while "a,,b" yields an empty middle item
            // that becomes ''.
            while (i < list.Length)
            {
                while (i < list.Length && char.IsWhiteSpace(list[i])) i++;
                var item = new StringBuilder();
                // A leading quote starts a quoted section, in which commas and spaces are kept as
                // literal text.
                if (i < list.Length && list[i] == '\'')
                {
                    i++;
                    while (i < list.Length)
                    {
                        if (list[i] == '\'')
                        {
                            // Inside quotes, a doubled quote stands for one quote character, so
                            // '0''3' reads as 0'3. A single quote ends the section.
                            if (i + 1 < list.Length && list[i + 1] == '\'') { item.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        item.Append(list[i]);
                        i++;
                    }
                }
                // Any text after the closing quote, or the whole item when it is unquoted, is read
                // up to the next comma and trimmed. For example, " x " yields x, and 'a'b yields
                // ab.
                var tail = new StringBuilder();
                while (i < list.Length && list[i] != ',') { tail.Append(list[i]); i++; }
                // This skips the comma. At the end of the input it moves the index past the
                // length, which ends the outer loop.
                i++;
                item.Append(tail.ToString().Trim());
                items.Add(item.ToString());
            }
            // Each item has its quotes doubled again and is wrapped in single quotes. For example,
            // the input 02, '0''3' ,x yields '02','0''3','x'.
            return string.Join(",", items.Select(v => "'" + v.Replace("'", "''") + "'"));
        }
    }
}
