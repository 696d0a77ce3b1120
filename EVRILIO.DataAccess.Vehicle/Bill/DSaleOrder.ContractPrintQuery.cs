/*
 * Data-access methods of the sale-order class that build Oracle SQL through SqlQueryParser, with
 * keyed calls pairing a dicParam entry with an @-parameter fragment, then run it as a query, paged
 * query, update or stored-procedure call. The main print query nests a detail-plus-header select
 * inside an outer select. Date filters go on the inner part and every other filter on the outer
 * part. It pages the result, then adds agent data and accessory detail for the same sub-order
 * under extra keys. Filters that take value lists are spliced in as quoted literals by two small
 * escaping helpers. The remaining methods each run on their own, mostly inside a caller-supplied
 * transaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;

using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 销售单功能数据库访问
    /// </summary>
    public partial class DSaleOrder
    {

        /// <summary>
        /// 条件查询销售子订单（打印）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleContractDetailByPrint(IDictionary<string, string> dicParam)
        {
            // One parser collects the SQL text in call order. Each fragment is appended after the
            // previous one, so the order of the Sql and Like calls below is the order of the final
            // statement.
            SqlQueryParser parser = new SqlQueryParser();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            parser.Sql(@"SELECT A.*,
                    (CASE WHEN RECE_CONTRACT_PRICE=CONTRACT_PRICE+RECEIVED_LOAN_POUNDAGE THEN '收完款' ELSE '收款中' END) RECEIVED_STATE_CN,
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
              NVL((SELECT AGED.AGENT_ITEM_PRICE
                     FROM T_VE_BU_SALE_ORDER_AGENT AGE,T_VE_BU_SALE_ORDER_AGENT_D AGED
                    WHERE AGE.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID
                    AND AGE.SALE_ORDER_AGENT_ID=AGED.SALE_ORDER_AGENT_ID
                    AND AGED.AGENT_ITEM_CODE='a'
                      AND AGE.Is_Enable = '1'
                      AND AGED.IS_ENABLE='1'
                      ),
                   0) AS AGENT_PRICE /*上牌费*/,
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
            #region 获取LIKE条件字段进行条件过滤

            /* 订单日期 */
            parser.Sql("SALE_ORDER_DATE_START", @"               AND SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')", DbDataType.STRING);
            // The end date is compared with less-than against the day after it. Every time on the
            // chosen end day is therefore included, and a row stamped late that evening still
            // matches. Inside the inner query the name refers to the raw date column, not the
            // TO_CHAR alias, so the date comparison works.
            parser.Sql("SALE_ORDER_DATE_END", @"               AND SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1", DbDataType.STRING);
            /* 合同日期 */
            parser.Sql("SALE_CONTRACT_DATE_START", @"               AND SALE_CONTRACT_DATE >= TO_DATE(@SALE_CONTRACT_DATE_START, 'YYYY-MM-DD')", DbDataType.STRING);
            // Same inclusive whole-day rule as the order-date end filter, applied to the contract
            // date.
            parser.Sql("SALE_CONTRACT_DATE_END", @"               AND SALE_CONTRACT_DATE < TO_DATE(@SALE_CONTRACT_DATE_END, 'YYYY-MM-DD')+1", DbDataType.STRING);

            // Closes the inner select as alias A. Filters after this point can use columns
            // computed inside it, such as INCLUDE_ACCE, CUST_NAME or the nvl-wrapped amounts.
            parser.Sql(@") A WHERE 1 = 1");
            /* 销售子单ID */
            parser.Sql("SALE_ORDER_D_ID", @"               AND SALE_ORDER_D_ID = @SALE_ORDER_D_ID", DbDataType.STRING);

            /* 子订单号 */
            parser.Like("SUB_SALE_ORDER_CODE", @"               AND SUB_SALE_ORDER_CODE LIKE @SUB_SALE_ORDER_CODE");

            /* 子订单状态 */
            if (dicParam.ContainsKey("SALE_ORDER_STATE") && string.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()) == false)
            {
                // A non-empty state list is quoted item by item, so "02,03" becomes IN
                // ('02','03').
                parser.Sql(@"               AND SALE_ORDER_STATE IN (" + ToSqlInList(dicParam["SALE_ORDER_STATE"]) + ")");
            }
            else
            {
                // With no SALE_ORDER_STATE key, or an empty value, the query falls back to this
                // fixed set of four states rather than returning every state.
                parser.Sql(@"               AND SALE_ORDER_STATE IN ('02','03','04','05')");
            }

            /* 专营店ID */
            parser.Sql("DLR_ID", @"               AND DLR_ID = @DLR_ID", DbDataType.STRING);
            // SafeGet is used here, so a missing DLR_ID_LIST key is treated like an empty one. The
            // fragment built for the DLR_ID column is then ANDed with any single DLR_ID filter
            // above.
            if (StringHelper.IsNullOrEmpty((dicParam.SafeGet("DLR_ID_LIST"))) == false)
            {
                // The indexer is safe here because the SafeGet check just passed for the same key.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "DLR_ID"));
            }
            /* 销售单ID */
            parser.Sql("SALE_ORDER_ID", @"               AND SALE_ORDER_ID = @SALE_ORDER_ID", DbDataType.STRING);

            /* 订单编号 */
            parser.Like("SALE_ORDER_CODE", @"               AND SALE_ORDER_CODE LIKE @SALE_ORDER_CODE");

            /* 销售顾问 */
            if (StringHelper.IsNullOrEmpty((dicParam.SafeGet("CA_EMP_ID_LIST"))) == false)
            {
                // The list condition and the single CA_EMP_ID filter that follows can both apply.
                // They are joined by AND, so both must match.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID_LIST"], "CA_EMP_ID"));
            }
            // Appended after the list condition so the two combine as separate AND clauses.
            parser.Sql("CA_EMP_ID", @"               AND CA_EMP_ID = @CA_EMP_ID", DbDataType.STRING);

            /* 购买客户 */
            parser.Sql("BUY_CUST_ID", @"               AND BUY_CUST_ID = @BUY_CUST_ID", DbDataType.STRING);
            // Filters on the customer name taken from the joined customer-info table, exposed by
            // the inner select.
            parser.Like("CUST_NAME", @"               AND CUST_NAME LIKE @CUST_NAME");

            /* 车主客户 */
            parser.Sql("CAR_CUST_ID", @"               AND CAR_CUST_ID = @CAR_CUST_ID", DbDataType.STRING);

            /* 合同编码 */
            parser.Sql("SALE_CONTRACT_CODE", @"               AND SALE_CONTRACT_CODE = @SALE_CONTRACT_CODE", DbDataType.STRING);

            /* 销售类型ID  1.普通订单2.大客户订单3.调出单 */
            if (dicParam.ContainsKey("SALE_TYPE_ID") && !string.IsNullOrEmpty(dicParam["SALE_TYPE_ID"]))
            {
                // SALE_TYPE_ID accepts a comma list. Its items are escaped through ToSqlInList,
                // not bound as a parameter.
                parser.Sql(" AND SALE_TYPE_ID IN (" + ToSqlInList(dicParam["SALE_TYPE_ID"]) + ")");
            }

            /* 异常类型 */
            parser.Sql("ABNORMAL_TYPE", @"               AND ABNORMAL_TYPE = @ABNORMAL_TYPE", DbDataType.STRING);

            /* 优惠申请状态 */
            parser.Sql("FAVO_APPLY_STATE", @"               AND FAVO_APPLY_STATE=@FAVO_APPLY_STATE", DbDataType.STRING);

            /* 是否包含精品 */
            parser.Sql("INCLUDE_ACCE", @"               AND INCLUDE_ACCE=@INCLUDE_ACCE", DbDataType.STRING);

            /* 是否包含保险 */
            parser.Sql("INCLUDE_INSURE", @"               AND INCLUDE_INSURE=@INCLUDE_INSURE", DbDataType.STRING);

            /* 是否包含车务代办 */
            parser.Sql("INCLUDE_AGENT", @"               AND INCLUDE_AGENT=@INCLUDE_AGENT", DbDataType.STRING);
            /*增加VIN字段精确查询*/
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A value of 17 or more characters is matched exactly. A shorter value such as
                // "AB12" becomes "%AB12%" and is matched anywhere in the VIN.
                if (dicParam["VIN"].Length >= 17)
                    parser.Sql("VIN", " AND VIN = @VIN", DbDataType.STRING);
                else
                {
                    // This writes VIN_LIKE into the caller's dictionary, so the entry is still
                    // there after the call. It is also seen by QueryPage below.
                    dicParam["VIN_LIKE"] = "%" + dicParam["VIN"] + "%";
                    // Bound through the VIN_LIKE key just set, so the wildcards come from the
                    // value rather than the SQL text.
                    parser.Sql("VIN_LIKE", " AND VIN LIKE @VIN_LIKE", DbDataType.STRING);
                }
            }
            /*品牌*/
            parser.Sql("CAR_BRAND_CODE", @" AND CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.STRING);
            // The list filter is added in addition to the single CAR_BRAND_CODE filter above, and
            // both must hold.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // Each brand code is escaped by ToSqlInList before being placed in IN(...).
                parser.Sql(" AND CAR_BRAND_CODE IN(" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            /*车型配置ID*/
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // CAR_CONFIG_ID is handed to StringHelper.GetQueryConditionUseOr like the dealer
                // and consultant lists, with its value used as given.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "CAR_CONFIG_ID"));
            }


            //收款状态
            parser.Sql("RECEIVED_STATE", @" AND @RECEIVED_STATE = (CASE WHEN RECE_CONTRACT_PRICE=CONTRACT_PRICE+RECEIVED_LOAN_POUNDAGE THEN '1' ELSE '0' END)", DbDataType.STRING);

            //APP销售管理查询
            if (dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG) && dicParam[StaticConstant.PARA_APP_FLAG] == "1")
            {
                // App mode uses the last-date value as a cursor. Only rows created strictly before
                // that timestamp are returned, which fits the CREATED_DATE DESC ordering chosen
                // below.
                if (dicParam.ContainsKey(StaticConstant.PARA_APP_LAST_DATE) && dicParam[StaticConstant.PARA_APP_LAST_DATE] != "")
                {
                    // The timestamp format includes fractional seconds, so a cursor taken from a
                    // previous page's last CREATED_DATE can carry sub-second precision.
                    parser.Sql(StaticConstant.PARA_APP_LAST_DATE, "AND A.CREATED_DATE < TO_TIMESTAMP(@" + StaticConstant.PARA_APP_LAST_DATE + ", 'yyyy-mm-dd hh24:mi:ss.ff') ", DbDataType.STRING);
                }
                // An empty keyword string adds no filter; only a missing or empty value is
                // skipped.
                if (dicParam.ContainsKey(StaticConstant.PARA_APP_KEYWORDS) && dicParam[StaticConstant.PARA_APP_KEYWORDS] != "")
                {
                    // The keyword is wrapped in % and escaped. For example O'Neil becomes
                    // '%O''Neil%', which stays one literal.
                    string keywordPattern = ToSqlLiteral("%" + dicParam[StaticConstant.PARA_APP_KEYWORDS] + "%");
                    // The same literal is tested against both the contract code and the customer
                    // name. Either match keeps the row.
                    parser.Sql(@"               AND (SALE_CONTRACT_CODE LIKE " + keywordPattern + " OR CUST_NAME LIKE " + keywordPattern + ")");
                }
            }

            #endregion

            #region 分页过滤
            // QueryPage pages over this ordering, or over the creation time in app mode to match
            // the last-date cursor. Rows sharing a date have no tie-breaker, so their order
            // between pages is not fixed.
            parser.Sql(dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG) && dicParam[StaticConstant.PARA_APP_FLAG] == "1" ? " ORDER BY A.CREATED_DATE DESC" : " ORDER BY A.SALE_CONTRACT_DATE DESC");

            // dicParam is passed whole, so its paging entries and every bound @ value come from
            // the same dictionary, including VIN_LIKE when it was added.
            dicResult = parser.QueryPage(dicParam);
            #endregion

            //同一次调用中不可以同时执行多个 Sql 语句
            IDictionary<string, string> param = new Dictionary<string, string>();
            // Requires a SALE_ORDER_D_ID entry in dicParam even though the filter above treats it
            // as optional. A missing key throws KeyNotFoundException after the paged query has
            // already run.
            param["SALE_ORDER_D_ID"] = dicParam["SALE_ORDER_D_ID"].ToString();
            // The agent and accessory results are looked up by the sub-order ID only, not by the
            // rows the paged query returned, and are stored in the same result dictionary.
            dicResult["AGENTDATA"] = QueryPrintAgentData(param);
            dicResult["ACCEDETAIL"] = QueryPrintCarAcceDetail(param);
            // The caller gets the QueryPage dictionary with the AGENTDATA and ACCEDETAIL entries
            // added.
            return dicResult;
        }

        /// <summary>
        /// Builds an Oracle string literal by doubling every single quote and wrapping the result
        /// in quotes. Null is treated as empty and yields ''.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            // Doubling quotes keeps any quote inside the value from ending the literal early.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Turns a comma list into quoted, comma-joined literals for an IN clause. For example "
        /// 02, '03'" becomes '02','03'. A null or empty list yields a single '' item.
        /// </summary>
        private static string ToSqlInList(string list)
        {
            return string.Join(",", (list ?? string.Empty).Split(',').Select(item =>
            {
                // Spaces around each item are removed before the quote check, so " '03' " is still
                // seen as pre-quoted.
                string v = item.Trim();
                // Only one pair of surrounding quotes is stripped, so items sent already quoted
                // are not quoted twice. A lone ' is too short to strip and becomes ''''.
                if (v.Length >= 2 && v[0] == '\'' && v[v.Length - 1] == '\'')
                {
                    v = v.Substring(1, v.Length - 2);
                }
                // Quotes left inside the item after stripping are doubled by ToSqlLiteral.
                return ToSqlLiteral(v);
            }).ToArray());
        }
        /// <summary>
        /// Reads the parameter_value of the system-info row with this parameter code. No bound
        /// parameters are used, and at most one row is returned.
        /// </summary>
        public DataTable GetWeiXinImgAddr()
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The SQL has no @ placeholders, so an empty parameter dictionary is enough for Query.
            IDictionary<string, string> param = new Dictionary<string, string>();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            parser.Sql(@"select s.parameter_value from T_CYVATRA_SYS_INFO s where PARAMETER_CODE = 'SYS_VE_WXHTGL_WX'
                           AND ROWNUM <= 1
                        ");
            // The table is returned as Query gives it. With no matching row it has no rows, and
            // the caller must check.
            DataTable data = parser.Query(param);

            return data;
        }

        /// <summary>
        /// PC提供接口给DCRM判断车是否复车PACE
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> Get_P_VE_IS_PACE_TODCRM(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            // Replaced by whatever the stored-procedure call returns.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> param = new Dictionary<string, string>();
            SqlQueryParser parser = new SqlQueryParser();
            // The descriptor names the procedure, then for each argument its name, Oracle type,
            // direction and size, then the execution mode. The argument order here must match
            // argValue.
            string argNameType = "P_VE_IS_PACE_TODCRM-V_SALE_ORDER_CODE:VARCHAR2:INPUT:36,\r\n                            V_SCENE:VARCHAR2:INPUT:10-ExecuteNonQuery";
            // Both entries are required. A missing V_SALE_ORDER_CODE or V_SCENE key throws
            // KeyNotFoundException before the call, as does a null value.
            string[] argValue = { dicParam["V_SALE_ORDER_CODE"].ToString(), dicParam["V_SCENE"].ToString() };
            // The result is cast to Dictionary<string, object>, so any other returned type throws
            // InvalidCastException. UNIQUE_FLAG must also be present in dicParam.
            dicResult = (Dictionary<string, object>)DBVairable.CallStoredProcedure(argNameType, argValue, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            return dicResult;

        }
        /// <summary>
        /// 根据订单编号查询交车确认
        /// 判断是否可以进行交车装具监控报告操作
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="sale_order_code"></param>
        /// <param name="vin"></param>
        /// <param name="delivery_status"></param>
        /// <param name="feat_type"></param>
        /// <returns></returns>
        public bool CanDeliveryFeat(DbTransaction tran, string sale_order_code, string vin, string delivery_status, string feat_type)
        {
            // del_type is "33" only when delivery_status is exactly "0". Any other value, null
            // included, gives "0".
            string del_type = "0";
            del_type = delivery_status == "0" ? "33" : "0";
            // The check runs before any database work, so an empty order code, VIN or feat type
            // returns false without a query.
            if (string.IsNullOrEmpty(sale_order_code) || string.IsNullOrEmpty(vin) || string.IsNullOrEmpty(feat_type))
            {
                return false;
            }
            SqlQueryParser parser = new SqlQueryParser();
            string sql = @"
select count(1) c 
from t_ve_bu_deliver_feat_report r
where 1=1";
            parser.Sql(sql);
            IDictionary<string, string> param = new Dictionary<string, string>();
            param["ORDER_CODE"] = sale_order_code;
            param["DEL_TYPE"] = del_type;
            param["VIN"] = vin;
            param["FEAT_TYPE"] = feat_type;
            // All four keys were just set, so every one of these filters takes part in the count.
            parser.Sql("ORDER_CODE", "\r\nand r.order_code=@ORDER_CODE", DbDataType.STRING);
            parser.Sql("DEL_TYPE", "\r\nand r.del_type=@DEL_TYPE", DbDataType.STRING);
            parser.Sql("VIN", "\r\nand r.vin=@VIN", DbDataType.STRING);
            parser.Sql("FEAT_TYPE", "\r\nand r.feat_type=@FEAT_TYPE", DbDataType.STRING);
            // Runs on the caller's transaction, so rows written earlier in that transaction are
            // counted.
            DataTable dt = parser.Query(param, tran);
            if (dt != null && dt.Rows.Count > 0)
            {
                // The count is read as a double from the first cell.
                double c = NumberHelper.ToDouble(dt.Rows[0][0]);
                // Returns true only for exactly one matching report. Zero or two or more give
                // false.
                return c == 1;
            }

            // Returned when the query gives no table or no rows.
            return false;
        }
        /// <summary>
        /// 修改销售单的意向顾问
        /// dicParam.Add("DLR_ID", DlrId);
        ///dicParam.Add("EMP_ID_OLD", realEmp_ID_OLD.ToString());
        ///dicParam.Add("EMP_ID_NEW", realEmp_ID_NEW.ToString());
        ///dicParam.Add("INTENT_CUST_NO",dicParam.Add("INTENT_CUST_NO",INTENT_CUST_NO));
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleOrderCA_EMP_ID(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // SafeGet lets a missing key read the same as an empty value.
            string EMP_ID_OLD = dicParam.SafeGet("EMP_ID_OLD");
            string EMP_ID_NEW = dicParam.SafeGet("EMP_ID_NEW");
            // Without both the old and new consultant, nothing is updated and 0 is returned.
            if (string.IsNullOrEmpty(EMP_ID_OLD) || string.IsNullOrEmpty(EMP_ID_NEW))
            {
                return 0;
            }
            // The old and new IDs are copied into the caller's dictionary under the names the SQL
            // binds, so the caller sees these extra keys afterwards.
            dicParam["CA_EMP_ID_OLD"] = EMP_ID_OLD;
            dicParam["CA_EMP_ID"] = EMP_ID_NEW;
            // Moves to the new consultant every header at the dealer for the intent customer that
            // has the old consultant and at least one detail not in state '05'. DLR_ID and
            // INTENT_CUST_NO must be present in dicParam.
            int myID = SqlQueryParser.Update(@"update t_ve_bu_sale_order o 
            set o.ca_emp_id = @CA_EMP_ID
            where o.sale_order_id in (select od.sale_order_id from t_ve_bu_sale_order_d od join t_ve_bu_sale_order o 
                  on o.sale_order_id=od.sale_order_id where od.sale_order_state <>'05' and o.ca_emp_id=@CA_EMP_ID_OLD
                     and o.dlr_id=@DLR_ID and o.cust_intent_id=@INTENT_CUST_NO)", dicParam, tran,
                   new string[] { "CA_EMP_ID", "CA_EMP_ID_OLD", "DLR_ID", "INTENT_CUST_NO" });

            // Whatever the Update call returns is passed back unchanged. The early exit above
            // returns 0 in the same place.
            return myID;
        }

        /// <summary>
        /// 根据销售单明细ID获取关联单据ID
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public string GetDisOrgIntentInfo(IDictionary<string, string> dic)
        {
            // Finds the link-order ID from the newest log row with operate type '24' for the given
            // detail row.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@" SELECT * FROM (SELECT LG.LINK_ORDER_ID
                          FROM T_VE_BU_SALE_ORDER_D D
                          JOIN T_VE_BU_SALE_ORDER_LOG LG
                            ON D.SALE_ORDER_D_ID = LG.SALE_ORDER_D_ID
                         WHERE LG.OPERATE_TYPE = '24'
                        ");
            // The detail filter is added inside the subquery, before the ORDER BY, so it limits
            // which log rows are sorted.
            parser.Sql("SALE_ORDER_D_ID", @"               AND D.SALE_ORDER_D_ID = @SALE_ORDER_D_ID", DbDataType.STRING);
            // ROWNUM is applied outside the ordered subquery, so the single row kept is the one
            // with the latest CREATED_DATE.
            parser.Sql(@"   ORDER BY LG.CREATED_DATE DESC)T WHERE  ROWNUM=1");
            DataTable dt = parser.Query(dic);

            // With no matching log row, the empty string is returned instead of throwing. A null
            // LINK_ORDER_ID also comes back as empty through DBNull.ToString.
            if (dt.Rows.Count > 0)
            {
                // Returns the first cell, the only column selected.
                return dt.Rows[0][0].ToString();
            }
            else
            {
                // Empty-string result for no match, so callers test for empty rather than null.
                return string.Empty;
            }

        }

        /// <summary>
        /// 更新车辆状态为调出
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">MOVE_STATE:,USER_ID,VIN, DLR_ID,CAR_ID</param>
        /// <returns></returns>
        public int UpdateVEStoreCarByDeliveryForOtherDlr(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // PRE_MOVE_STATE = MOVE_STATE reads the value from before this update, so the previous
            // move state is kept before being replaced. UPDATE_CONTROL_ID gets a new GUID on every
            // call. The row must match VIN, DLR_ID and CAR_ID together.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_DLR_CAR_STORE
              SET
              PRE_MOVE_STATE = MOVE_STATE,
              MOVE_STATE = @MOVE_STATE/*流转状态*/,
              MODIFIER = @USER_ID/*最后更新人员*/,
              LAST_UPDATED_DATE = SYSDATE/*最后更新时间*/,
              UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
              WHERE 1=1
              AND VIN = @VIN/*VIN码*/
              AND DLR_ID = @DLR_ID/*VIN码*/
              AND CAR_ID = @CAR_ID/*车籍ID*/", dicParam, tran, new string[] { "MOVE_STATE", "USER_ID", "VIN", "DLR_ID", "CAR_ID" });
            // No matching row counts as a concurrency conflict rather than a silent no-op.
            if (result <= 0)
            {
                // The exception leaves it to the caller, which owns the transaction, to decide
                // what happens to the work done so far.
                throw new ConcurrencyException();
            }
            // Only a positive affected-row count reaches this return.
            return result;
        }
    }
}
