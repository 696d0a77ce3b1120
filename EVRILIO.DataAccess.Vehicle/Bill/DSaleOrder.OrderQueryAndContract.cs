/*
 * Builds and runs Oracle-style SQL for sales orders: a paged search over order detail rows joined
 * to their order headers, a check for orders tied to a customer intent, and an insert of an order
 * header. The search assembles its statement from fragments in the order they are added, so select
 * list, joins, the WHERE clause, optional filters and finally the sort must stay in that sequence.
 * Each filter is driven by an entry in the caller's string dictionary, which also supplies the @
 * placeholder values and the paging entries. The three methods share no state: each builds its own
 * parser or calls the static update, and the insert runs inside the transaction the caller passes
 * and throws when no row is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 销售订单数据操作
    /// </summary>
    public partial class DSaleOrder
    {
        /// <summary>
        /// 查询销售单表
        /// </summary>
        /// <param name="dicParam">
        /// 查询参数列表<br></br>
        /// SALE_ORDER_D_ID(销售子单ID)
        /// SUB_SALE_ORDER_CODE(销售子订单号)
        /// SALE_ORDER_ID(销售单ID)
        /// SALE_ORDER_CODE(销售单编号)
        /// CA_EMP_ID(销售顾问ID)
        /// BUY_CUST_ID(购车客户ID)
        /// CUST_NAME(购车客户姓名)
        /// SALE_ORDER_STATE(子订单状态)
        /// ABNORMAL_TYPE(异常类型)
        /// SALE_ORDER_DATE_START(销售订单起始日期)
        /// SALE_ORDER_DATE_END(销售订单终止日期)
        /// DLR_ID(专营店ID)
        /// DLR_ID_LIST(根据手机号查询若有客户有过多个记录，指定多个DLR查询)
        /// PAGE_ROWS(每页显示记录)
        /// PAGE_NUMBER(当前页号)
        /// ORDER_FIELD(排序字段)
        /// CAR_CUST_ID(车主客户ID)
        /// SALE_TYPE_ID(销售类型ID)
        /// ABNORMAL_STATE(异常状态)
        /// DAYS(滞销天数)
        /// PRE_DELIVERY_DAY 交车超时天数
        /// IS_OUTDATE 预交车日期超时
        /// CanPreAssignCar (1只查出合同款已收齐并且状态为待处理合同)
        /// APP_FLAG      APP标示
        /// APP_PAGE      每页的APP计算分页时的总分页
        /// APP_PAGE_NO   当前分页页数
        /// APP_LAST_DATE 上一次的最后查询日期
        /// </param>
        /// <returns>查询的数据</returns>
        public IDictionary<string, object> QuerySaleOrder(IDictionary<string, string> dicParam)
        {
            // The parser collects SQL text in call order, so every later Sql or Like call extends
            // the statement built so far; a fragment moved earlier or later would land in the
            // wrong clause.
            SqlQueryParser SqlQuery = new SqlQueryParser();
            // Detail rows (A) are the driving table and must match an order header (B). Three
            // correlated subqueries translate state, abnormal type and abnormal state codes into
            // display names, each using its own lookup type code; abnormal type is passed through
            // NVL(...,0) both here and in its translation, so a null type shows and matches as 0.
            // CREATED_DATE_APP keeps fractional seconds so it can be handed back later as the APP
            // last date.
            SqlQuery.Sql(
            @"            SELECT A.SALE_ORDER_D_ID, /*销售子单ID*/
                                                                   A.SALE_ORDER_ID, /*销售单ID*/
                                                                   A.CAR_CUST_ID, /*车主客户ID*/
                                                                   E.CUST_NAME, /*车主客户*/
									                                E.PHONE,/*常用联系电话*/                                                  
									                                C.CAR_BRAND_CN,/*品牌中文名称*/
                                                                   E.CUST_CLASS_CODE, /*客户类型*/
                                                                   A.SUB_SALE_ORDER_CODE, /*销售子订单号*/
                                                                   A.CAR_ID, /*车籍ID*/
                                                                   A.VIN, /*VIN*/
                                                                   A.CAR_CONFIG_ID, /*车型配置ID*/
                                                                   A.CAR_COLOR_ID, /*车身颜色ID*/
                                                                   A.CAR_INCOLOR_ID, /*内饰颜色ID*/
                                                                   A.FACT_PRICE, /*实际销售价*/
                                                                   A.ADVICE_PRICE, /*建议销售价*/
                                                                   A.PRE_DESPOIST, /*预收订金*/
                                                                   A.RECEIVED_DESPOIST, /*已收订金*/
                                                                   A.RECEIVED_AMOUNT, /*已收金额*/
                                                                   A.CONTRACT_PRICE,/*合同应收款*/
                                                                   A.RECE_CONTRACT_PRICE,/*合同已收款*/
                                                                   A.LOAN_BANK_CODE, /*按揭银行编码*/
                                                                   A.LOAN_POUNDAGE, /*按揭手续费*/
                                                                   A.LOAN_BANK_PAY, /*按揭手首付*/
                                                                   A.LOAN_AMOUNT, /*按揭款*/ A.SALE_ORDER_STATE,
                                                                  ( SELECT tml.lookup_value_name FROM  t_cyvatra_lookup_value tml WHERE TML.LOOKUP_TYPE_CODE='VE0020' and tml.lookup_value_code= A.SALE_ORDER_STATE ) SALE_ORDER_STATE_CN , /*子订单状态_翻译*/

( SELECT tml.lookup_value_name FROM  t_cyvatra_lookup_value tml WHERE TML.LOOKUP_TYPE_CODE='VE0021' and tml.lookup_value_code= nvl(A.ABNORMAL_TYPE,0) ) ABNORMAL_TYPE_NAME , /*异常类型_翻译*/

( SELECT tml.lookup_value_name FROM  t_cyvatra_lookup_value tml WHERE TML.LOOKUP_TYPE_CODE='VE0022' and tml.lookup_value_code= A.ABNORMAL_STATE ) ABNORMAL_STATE_NAME , /*异常状态_翻译*/
                                                                   A.FAVO_APPLY_STATE, /*优惠申请状态*/
                                                                   NVL(A.ABNORMAL_TYPE,0) ABNORMAL_TYPE, /*异常类型*/
                                                                   A.ABNORMAL_STATE, /*异常状态*/
                                                                   TO_CHAR(B.SALE_ORDER_DATE, 'YYYY-MM-DD HH24:MI:SS') AS SALE_ORDER_DATE, /*销售订单日期*/
                                                                   B.SALE_CONTRACT_DATE, /*销售合同日期*/
                                                                   A.PRE_DELIVER_DATE, /*预交车日期*/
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
                                                                   A.RECEIVED_LOAN_POUNDAGE, /*已收按揭手续费*/
                                                                   A.CREATED_DATE, /*创建时间*/
                                                                   A.CREATOR, /*创建人*/
                                                                  TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD HH24:MI:SS')  as  LAST_UPDATED_DATE, /*最后更新时间*/                                                              
                                                                   A.MODIFIER, /*最后更新人员*/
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
                                                                   DLR.DLR_SHORT_NAME /*专营店名称*/,
                                                                   HO.CAR_HOUSE_NAME /*仓库名称*/,
                                                                   CAR.Engine_No /*发动机号*/,
                                                                   TO_CHAR(A.CREATED_DATE,'yyyy-mm-dd hh24:mi:ss.ff') AS CREATED_DATE_APP   /*APP创建时间*/,
                                                                  
                                                                   nvl(H.ADDR_PROVINCE,'')||nvl(H.ADDR_CITY,'')||nvl(H.ADDR_COUNTY,'')||nvl(H.ADDR_STREET,'') CUST_ADDRESS,/*客户详细地址*/
                                                                   E.CRED_NO,/*证件号码*/
                                                                   E.CRED_TYPE_NAME,/*证件类型名称*/
                                                                   E.CRED_TYPE_CODE,/*证件类型编码*/
                                                                   ( SELECT lookup_value_name FROM  t_cyvatra_lookup_value WHERE LOOKUP_TYPE_CODE='DB0004' and lookup_value_code= B.BUY_MODLE_ID ) BUY_MODLE_CN ,/*购买形态名称*/
                                                                   ( SELECT lookup_value_name FROM  t_cyvatra_lookup_value WHERE LOOKUP_TYPE_CODE='VE0117' and lookup_value_code= B.BUY_TYPE_ID ) BUY_TYPE_CN ,/*购买方式名称*/
                                                                   ( SELECT lookup_value_name FROM  t_cyvatra_lookup_value WHERE LOOKUP_TYPE_CODE='DB0009' and lookup_value_code= B.BUY_USER_ID ) BUY_USE_CN /*购车用途名称*/
                                                              FROM T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
                                                             INNER JOIN T_VE_BU_SALE_ORDER B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID /*销售订单*/");


            // This fragment comes straight after the INNER JOIN's ON clause and before any LEFT
            // JOIN, so it becomes part of that join condition. A detail row whose pre-deposit,
            // received deposit, received amount and contract price are all null or 0 (each NVL
            // gives 0) is dropped whenever PRE_DELIVERY_DAY has a value.
            if (dicParam.ContainsKey("PRE_DELIVERY_DAY") && !string.IsNullOrEmpty(dicParam["PRE_DELIVERY_DAY"].ToString()))
            {
                SqlQuery.Sql(@" AND (NVL(A.PRE_DESPOIST,0)>0 OR NVL(A.RECEIVED_DESPOIST,0)>0 OR NVL(A.RECEIVED_AMOUNT,0)>0 
                       OR NVL(A.CONTRACT_PRICE,0)>0) ");
            }

            // Adds the remaining lookups as LEFT JOINs so a missing colour, employee, customer,
            // address or stock record still returns the order with nulls. The customer address
            // join picks address type 01 for class 0 customers and 11 for class 1, so at most one
            // address kind applies per class. The WHERE clause ends this fragment, and every later
            // filter begins with AND because it relies on it.
            SqlQuery.Sql(@"  
                                                              LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID  /*车型配置视图*/
                                                              LEFT JOIN T_MDM_CAR_COLOR COL ON   A.CAR_COLOR_ID = COL.CAR_COLOR_ID /*车身颜色*/ 
                                                              LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON   A.CAR_INCOLOR_ID = INCOL.CAR_INCOLOR_ID /*内饰颜色*/
                                                              LEFT JOIN T_MDM_ORG_EMPLOYEE D ON B.CA_EMP_ID = D.EMP_ID /*员工信息*/
                                                              LEFT JOIN T_MDM_DLR_CUST_INFO E ON B.BUY_CUST_ID = E.DLR_CUST_NO /*客户信息*/
                                                              --INNER JOIN T_MDM_DLR_CUST_ADDR E_ADDR ON E_ADDR.DLR_CUST_NO = E_ADDR.DLR_CUST_NO /*客户信息*/


                                                            LEFT JOIN T_MDM_DLR_CUST_ADDR H ON E.DLR_CUST_NO = H.DLR_CUST_NO
                                                                         AND H.IS_ENABLE = '1'
                                                                         AND ((E.CUST_CLASS_CODE = '0' AND
                                                                             H.ADDR_TYPE_CODE = '01') OR
                                                                             (E.CUST_CLASS_CODE = '1' AND
                                                                             H.ADDR_TYPE_CODE = '11'))

                                                              LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = B.DLR_ID /*专营店基本信息*/
                                                              LEFT JOIN t_mdm_dlr_car_store ST ON ST.Vin=A.Vin AND st.dlr_id=B.Dlr_Id
                                                              LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HO ON ST.Car_Stock_House_Id=HO.Car_Stock_House_Id
                                                              LEFT JOIN T_MDM_DLR_CAR CAR ON CAR.Vin=A.Vin 
                                                             WHERE A.IS_ENABLE = '1'
                                                               AND B.IS_ENABLE = '1'
                                                               /* AND B.SALE_TYPE_ID in (select lv.lookup_value_code
  from t_cyvatra_lookup_value lv
 where lv.lookup_type_code = 'VE0101') */
                        ");

            // Keeps only detail rows whose pre-delivery date is already past, whose state is not
            // 04 or 05 and whose abnormal type is null or 0. Because @IS_OUTDATE='1' sits inside
            // the subquery, a statement that carries this fragment with any other value gets an
            // empty subquery and so no rows at all.
            SqlQuery.Sql("IS_OUTDATE", @"AND A.SALE_ORDER_D_ID IN (SELECT OD.SALE_ORDER_D_ID
  FROM T_VE_BU_SALE_ORDER_D OD
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
 WHERE 1 = 1 AND @IS_OUTDATE='1'
   AND OD.IS_ENABLE = '1'
   AND NVL(OD.ABNORMAL_TYPE, '0') = '0'
   AND OD.SALE_ORDER_STATE NOT IN ('04', '05')
   AND OD.PRE_DELIVER_DATE < SYSDATE)
");
            // Each keyed overload names the dicParam entry whose value fills the @ placeholder of
            // the same name in its fragment.
            SqlQuery.Sql("SALE_ORDER_D_ID", "            AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
            SqlQuery.Like("SUB_SALE_ORDER_CODE", "            AND A.SUB_SALE_ORDER_CODE like @SUB_SALE_ORDER_CODE");
            SqlQuery.Sql("SALE_ORDER_ID", "            AND B.SALE_ORDER_ID = @SALE_ORDER_ID");
            SqlQuery.Like("SALE_ORDER_CODE", "            AND B.SALE_ORDER_CODE LIKE @SALE_ORDER_CODE");
            SqlQuery.Sql("CA_EMP_ID_LIST", "            AND B.CA_EMP_ID IN (@CA_EMP_ID_LIST)");
            // The CA_EMP_ID value is turned into SQL text by StringHelper.GetQueryConditionUseOr
            // and appended without a key or placeholder, so it stacks with any CA_EMP_ID_LIST
            // filter above; both must hold for a row to pass.
            if (dicParam.ContainsKey("CA_EMP_ID") && dicParam["CA_EMP_ID"].ToString() != string.Empty)
            {
                SqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID"].ToString(), "B.CA_EMP_ID ", 600));
            }
            SqlQuery.Sql("BUY_CUST_ID", "            AND B.BUY_CUST_ID = @BUY_CUST_ID");
            SqlQuery.Like("CUST_NAME", "            AND E.CUST_NAME LIKE @CUST_NAME");
            SqlQuery.Sql("SALE_ORDER_STATE", "            AND A.SALE_ORDER_STATE = @SALE_ORDER_STATE");
            // Comparing NVL(A.ABNORMAL_TYPE,0) lets ABNORMAL_TYPE=0 also match rows whose abnormal
            // type is null.
            SqlQuery.Sql("ABNORMAL_TYPE", "            AND NVL(A.ABNORMAL_TYPE,0) = @ABNORMAL_TYPE");
            // The start bound is midnight of the given YYYY-MM-DD day and is inclusive; the end
            // bound adds one day and is exclusive, so for an end day D an order placed at 23:59 on
            // D still matches while one at midnight of D+1 does not.
            SqlQuery.Sql("SALE_ORDER_DATE_START", "            AND B.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
            SqlQuery.Sql("SALE_ORDER_DATE_END", "            AND B.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            // A non-empty DLR_ID_LIST replaces the single DLR_ID filter: when the list is given,
            // DLR_ID is not applied at all, and the list is turned into literal SQL the same way
            // as CA_EMP_ID.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
            {
                SqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "B.DLR_ID ", 600));
            }
            else
            {
                SqlQuery.Sql("DLR_ID", "            AND B.DLR_ID = @DLR_ID");
            }
            SqlQuery.Sql("CAR_CUST_ID", "            AND A.CAR_CUST_ID = @CAR_CUST_ID");
            SqlQuery.Sql("SALE_TYPE_ID", "            AND B.SALE_TYPE_ID = @SALE_TYPE_ID");
            SqlQuery.Sql("ABNORMAL_STATE", "            AND A.ABNORMAL_STATE = @ABNORMAL_STATE");
            // Null or empty VIN adds no filter. A value of 17 or more characters is matched
            // exactly; a shorter one is matched anywhere in the VIN, so an 8-character tail such
            // as the last digits of a VIN becomes LIKE '%' || value || '%'.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                if (dicParam["VIN"].Length >= 17)
                    SqlQuery.Sql("VIN", " AND A.VIN = @VIN");
                else
                    SqlQuery.Sql("VIN", " AND A.VIN LIKE '%' || @VIN || '%'");
            }
            //查询滞留天数 查询多少天没有签合同的记录
            SqlQuery.Sql("DAYS", @"            AND ((@DAYS <> '0' AND A.SALE_CONTRACT_CODE IS NULL AND ( TRUNC( SYSDATE) - TRUNC(B.SALE_ORDER_DATE))>= @DAYS) OR (@DAYS ='0' AND 1=1))");
            // These conditions add to the join condition appended earlier for the same key. A row
            // passes only if its pre-delivery date is at least PRE_DELIVERY_DAY days back, its
            // state is not 04 or 05, and it has a positive pre-deposit or received contract price.
            if (dicParam.ContainsKey("PRE_DELIVERY_DAY") && !string.IsNullOrEmpty(dicParam["PRE_DELIVERY_DAY"].ToString()))
            {
                SqlQuery.Sql("PRE_DELIVERY_DAY",@"AND (  ( TRUNC( SYSDATE) - TRUNC(A.PRE_DELIVER_DATE))>= @PRE_DELIVERY_DAY)");
                SqlQuery.Sql(@"AND A.SALE_ORDER_STATE NOT IN ('04', '05')");
                SqlQuery.Sql(@" AND ( NVL(A.PRE_DESPOIST, 0) > 0 
                         OR NVL(A.RECE_CONTRACT_PRICE,0)>0)");
            }
            if (dicParam.ContainsKey("CanPreAssignCar") && dicParam["CanPreAssignCar"]=="1")
            {
                // A null RECE_CONTRACT_PRICE makes the > 0 test unknown, so such rows drop out;
                // only state 01 rows with some contract money received and no abnormal type
                // remain.
                SqlQuery.Sql(@" AND (A.RECE_CONTRACT_PRICE >0 AND A.SALE_ORDER_STATE='01')");
                SqlQuery.Sql(@" AND NVL(A.ABNORMAL_TYPE,'0') = '0' ");
            }

            // APP callers page by creation time instead of page number alone, and may add a
            // free-text keyword; neither filter applies unless the APP flag is exactly "1".
            if (dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG) && dicParam[StaticConstant.PARA_APP_FLAG] == "1")
            {
                if (dicParam.ContainsKey(StaticConstant.PARA_APP_LAST_DATE) && dicParam[StaticConstant.PARA_APP_LAST_DATE] != "")
                {
                    // The placeholder name is built from the same constant used as the key. The
                    // cursor is parsed with the same fractional-second format that
                    // CREATED_DATE_APP is written with, so the last row's value of one page can be
                    // sent back to fetch strictly older rows.
                    SqlQuery.Sql(StaticConstant.PARA_APP_LAST_DATE,"AND A.CREATED_DATE < TO_TIMESTAMP(@" + StaticConstant.PARA_APP_LAST_DATE + ", 'yyyy-mm-dd hh24:mi:ss.ff') ");
                }

                if (dicParam.ContainsKey(StaticConstant.PARA_APP_KEYWORDS) && dicParam[StaticConstant.PARA_APP_KEYWORDS] != "")
                {
                    // One keyword is matched as a substring of either the sub-order code or the
                    // customer name, so a row matching either field is returned.
                    SqlQuery.Sql(StaticConstant.PARA_APP_KEYWORDS, @"               AND (A.SUB_SALE_ORDER_CODE LIKE '%' || @" + StaticConstant.PARA_APP_KEYWORDS + " || '%' OR E.CUST_NAME LIKE '%' || @" + StaticConstant.PARA_APP_KEYWORDS + " || '%')");
                }
            }
            // Must be the last fragment, after every AND filter. Newest-first order is also what
            // makes the APP cursor work, since each next page asks for rows created before the
            // last one seen.
            SqlQuery.Sql(@" ORDER BY A.CREATED_DATE DESC");
            // The whole dicParam goes to QueryPage, which supplies the placeholder values and
            // paging entries; its dictionary result is returned unchanged.
            return SqlQuery.QueryPage(dicParam);
            
        }

        /// <summary>
        /// 获取是否有销售订单
        /// </summary>
        /// <param name="dicParam">INTENT_CUST_NO</param>
        /// <returns>订单</returns>
        public DataTable ExistsIntentCusOrder(IDictionary<string, string> dicParam)
        {
            // A missing or empty INTENT_CUST_NO raises a plain Exception here, unlike the
            // DataAccessException used by the insert method.
            if (!dicParam.ContainsKey("INTENT_CUST_NO") || string.IsNullOrEmpty(dicParam["INTENT_CUST_NO"]))
            {
                throw new Exception("缺少参数:INTENT_CUST_NO.");
            }
            SqlQueryParser SqlQuery = new SqlQueryParser();
            // The WHERE filter on OD.IS_ENABLE discards intents that have no order row, so the
            // result holds one row per enabled order of the intent, and an empty table means it
            // has none.
            SqlQuery.Sql(@" SELECT  nvl(OD.SALE_ORDER_CODE,'') SALE_ORDER_CODE,nvl(IT.Retain_Recommend_Code,'') Retain_Recommend_Code  FROM
 t_mdm_dlr_cust_intent IT  left JOIN T_VE_BU_SALE_ORDER OD
  ON OD.CUST_INTENT_ID=IT.INTENT_CUST_NO
 WHERE OD.IS_ENABLE=1 ");
            SqlQuery.Sql("INTENT_CUST_NO", @"         AND IT.INTENT_CUST_NO=@INTENT_CUST_NO");
            // Runs without paging; every matching row is returned in the DataTable.
            return SqlQuery.Query(dicParam);
        }

        /// <summary>
        /// 新增销售合同
        /// </summary>
        /// <param name="tran">数据库操作事务。</param>
        /// <param name="dicParam">
        /// 新增的数据
        /// SALE_ORDER_ID(销售单ID)
        /// SALE_ORDER_CODE(销售单编号)
        /// SALE_TYPE_ID(销售类型ID) 1.普通订单2.大客户订单3.调出单
        /// BUY_CUST_ID(购车客户ID)
        /// CUST_INTENT_ID(意向客户ID) 1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户
        /// CA_EMP_ID(销售顾问ID) 1.外观2.价格
        /// SALE_CHANNELS_ID(销售渠道ID) 1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息
        /// RECOMMEND_CUST_ID(推荐人客户ID)
        /// RECOMMEND_MEMBER_CODE(推荐人车主卡号)
        /// BUY_MEMBER_CODE(购车人车主卡号)
        /// BUY_MODLE_ID(购买形态ID)
        /// BUY_TYPE_ID(购买方式ID)
        /// SALE_MODE_ID(销售方式ID)
        /// BUY_USER_ID(购买用途ID)
        /// DLR_VIP_STATE(专营店大客户异店状态)
        /// DLR_VIP_DATE(专营店大客户异店时间)
        /// IS_TO_PURCHASE(是否转采购单)
        /// CAR_BRAND_CODE(品牌编码)
        /// DLR_ID(专营店ID)
        /// IS_ENABLE(是否可用)
        /// UPDATE_CONTROL_ID(更新控制ID)
        /// </param>
        /// <returns>无</returns>
        public void AddSaleContract(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Checks run in order and the first failure throws: the transaction, then the
            // dictionary, then each required key. Only the keys checked here must be present and
            // non-empty; the other columns come from optional entries.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空！");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空！");
            if (!dicParam.ContainsKey("SALE_ORDER_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_CODE") || string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_CODE不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_TYPE_ID") || string.IsNullOrEmpty(dicParam["SALE_TYPE_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_TYPE_ID不能为空！");
            }
            if (!dicParam.ContainsKey("BUY_CUST_ID") || string.IsNullOrEmpty(dicParam["BUY_CUST_ID"].ToString()))
            {
                throw new DataAccessException("参数BUY_CUST_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CUST_INTENT_ID") || string.IsNullOrEmpty(dicParam["CUST_INTENT_ID"].ToString()))
            {
                throw new DataAccessException("参数CUST_INTENT_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CA_EMP_ID") || string.IsNullOrEmpty(dicParam["CA_EMP_ID"].ToString()))
            {
                throw new DataAccessException("参数CA_EMP_ID不能为空！");
            }
            if (!dicParam.ContainsKey("BUY_MODLE_ID") || string.IsNullOrEmpty(dicParam["BUY_MODLE_ID"].ToString()))
            {
                throw new DataAccessException("参数BUY_MODLE_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数DLR_ID不能为空！");
            }
            // Writes only the order header row, through the caller's transaction, so commit or
            // rollback is left to the caller. DLR_VIP_DATE, SALE_ORDER_DATE and SALE_CONTRACT_DATE
            // are parsed as YYYY-MM-DD, so values in another format make the statement fail.
            // USER_ID fills both creator and modifier, and both timestamps come from the database
            // clock via SYSDATE. The trailing list names the dicParam entries bound to the
            // placeholders.
            int rowAffected = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_SALE_ORDER  	/*销售订单*/
                          (
                          	  SALE_ORDER_ID,
                          	  SALE_ORDER_CODE,
                          	  SALE_TYPE_ID,
                          	  BUY_CUST_ID,
                          	  CUST_INTENT_ID,
                          	  CA_EMP_ID,
                          	  SALE_CHANNELS_ID,
                          	  RECOMMEND_CUST_ID,
                          	  RECOMMEND_MEMBER_CODE,
                          	  BUY_MEMBER_CODE,
                          	  BUY_MODLE_ID,
                          	  BUY_TYPE_ID,
                          	  SALE_MODE_ID,
                          	  BUY_USER_ID,
                          	  DLR_VIP_STATE,
                          	  DLR_VIP_DATE,
                          	  IS_TO_PURCHASE,
                          	  CAR_BRAND_CODE,
                              SALE_ORDER_DATE,
                          	  DLR_ID,
                          	  CREATOR,
                          	  CREATED_DATE,
                          	  MODIFIER,
                          	  LAST_UPDATED_DATE,
                          	  IS_ENABLE,
                          	  UPDATE_CONTROL_ID,
                              SALE_CONTRACT_DATE
                          )
                          VALUES
                          (
                          	@SALE_ORDER_ID,	/*SALE_ORDER_ID:销售单ID*/
                          	@SALE_ORDER_CODE,	/*SALE_ORDER_CODE:销售单编号*/
                          	@SALE_TYPE_ID,	/*SALE_TYPE_ID:销售类型ID  1.普通订单2.大客户订单3.调出单*/
                          	@BUY_CUST_ID,	/*BUY_CUST_ID:购车客户ID*/
                          	@CUST_INTENT_ID,	/*CUST_INTENT_ID:意向客户ID  1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户*/
                          	@CA_EMP_ID,	/*CA_EMP_ID:销售顾问ID  1.外观2.价格*/
                          	@SALE_CHANNELS_ID,	/*SALE_CHANNELS_ID:销售渠道ID  1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息*/
                          	@RECOMMEND_CUST_ID,	/*RECOMMEND_CUST_ID:推荐人客户ID*/
                          	@RECOMMEND_MEMBER_CODE,	/*RECOMMEND_MEMBER_CODE:推荐人车主卡号*/
                          	@BUY_MEMBER_CODE,	/*BUY_MEMBER_CODE:购车人车主卡号*/
                          	@BUY_MODLE_ID,	/*BUY_MODLE_ID:购买形态ID*/
                          	@BUY_TYPE_ID,	/*BUY_TYPE_ID:购买方式ID*/
                          	@SALE_MODE_ID,	/*SALE_MODE_ID:销售方式ID*/
                          	@BUY_USER_ID,	/*BUY_USER_ID:购买用途ID*/
                          	@DLR_VIP_STATE,	/*DLR_VIP_STATE:专营店大客户异店状态*/
                          	TO_DATE(@DLR_VIP_DATE,'YYYY-MM-DD'),	/*DLR_VIP_DATE:专营店大客户异店时间*/
                          	@IS_TO_PURCHASE,	/*IS_TO_PURCHASE:是否转采购单*/
                          	@CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                            TO_DATE(@SALE_ORDER_DATE,'YYYY-MM-DD'),/*销售订单日期*/
                          	@DLR_ID,	/*DLR_ID:专营店ID*/
                          	@USER_ID,	/*CREATOR:创建人*/
                          	SYSDATE,	/*CREATED_DATE:创建时间*/
                          	@USER_ID,	/*MODIFIER:最后更新人员*/
                          	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                          	@IS_ENABLE,	/*IS_ENABLE:是否可用*/
                          	@UPDATE_CONTROL_ID,	/*UPDATE_CONTROL_ID:并发控制字段*/
                            TO_DATE(@SALE_CONTRACT_DATE,'YYYY-MM-DD')
                          )", dicParam, tran,
                        "SALE_ORDER_ID",
                        "SALE_ORDER_CODE",
                        "SALE_TYPE_ID",
                        "BUY_CUST_ID",
                        "CUST_INTENT_ID",
                        "CA_EMP_ID",
                        "SALE_CHANNELS_ID",
                        "RECOMMEND_CUST_ID",
                        "RECOMMEND_MEMBER_CODE",
                        "BUY_MEMBER_CODE",
                        "BUY_MODLE_ID",
                        "BUY_TYPE_ID",
                        "SALE_MODE_ID",
                        "BUY_USER_ID",
                        "DLR_VIP_STATE",
                        "DLR_VIP_DATE",
                        "IS_TO_PURCHASE",
                        "SALE_ORDER_DATE",
                        "CAR_BRAND_CODE",
                        "DLR_ID",
                        "USER_ID",
                        "IS_ENABLE",
                        "SALE_CONTRACT_DATE",
                        "UPDATE_CONTROL_ID"
                        );

            // An insert that reports no affected row is reported as a ConcurrencyException, so
            // callers handle it like a failed concurrent update.
            if (rowAffected < 1)
                throw new ConcurrencyException("新增销售合同失败！");

        }
   }
}
