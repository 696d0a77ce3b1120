/*
 * Finds sale-order details that are ready to leave stock and writes the out-store records for
 * them. QuerySaleContractForSaleOut builds a paged query with SqlQueryParser, adding a filter only
 * when its dicParam key holds a non-empty value, and binds @-parameters from the same dictionary.
 * AddSaleOutOrder and AddSaleOutOrderDetail insert a header row and a detail row within the
 * caller's DbTransaction; the detail row carries the header's OUT_STORE_ID, and each insert throws
 * ConcurrencyException if no row is written. GetInMemo reads in-store case records for one VIN,
 * and UpdateOutStoreCast disables out-store case rows by setting IS_ENABLE to '0'.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.SqlClient;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DDlrCar
    {

        /// <summary>
        /// 查询出库时Querysalecontractforsaleout查询销售合同状态为新建的合同信息
        /// (比较合同金额 与 按揭手续费 + 合同收款金额 大于等于0为可出库)
        /// InputParameter :查询条件及分页参数
        /// </summary>
        /// <returns>Return: 分页查询结果</returns>
        public IDictionary<string, object> QuerySaleContractForSaleOut(IDictionary<string, string> dicParam)
        {
            // SQL text is appended to this parser in call order, so the SELECT, the optional RFID
            // join, the WHERE clause, the optional filters and the ORDER BY must be added in
            // exactly this sequence.
            SqlQueryParser sqp = new SqlQueryParser();

            // Only the joins to the order header (enabled rows only), the dealer DL and the
            // config/colour view V are inner joins, so a detail whose config, body-colour and
            // interior-colour combination is missing from V never appears. OUT_STOCK_PRICE depends
            // on sale type: for types '7' and '4' it is the purchase price from a non-voided
            // purchase detail of the same VIN at a dealer other than the order's dealer. For all
            // other types it is the PUR price bought through the parent dealer, or, when that is
            // null, the highest enabled transfer price for the VIN.
            sqp.Sql(@"SELECT CAR.PRDDUCE_ADDR, /*产地*/
       CAR.PRODUCE_DATE, /*生产日期*/
       CAR.CAR_KEY_NO, /*钥匙编码*/
       CAR.QUALIFIED_CERT_NO,/*合格证号*/
       A.SALE_ORDER_D_ID, /*销售子单ID*/
       A.SALE_ORDER_ID, /*销售单ID*/
       A.CAR_CUST_ID, /*车主客户ID*/
       E.CUST_NAME, /*车主客户*/
       E.CUST_CLASS_CODE, /*客户类型*/
       A.SUB_SALE_ORDER_CODE, /*销售子订单号*/
       A.CAR_ID, /*车籍ID*/
       A.VIN, /*VIN*/
      A.Agent_Delivery_State,/*交车确认状态'10'可出库*/
      a.Agent_Delivery_Link,/*代交车关连单号*/
  (  select ss.UPDATE_CONTROL_ID from T_VE_BU_SALE_ORDER_D ss where ss.SALE_ORDER_ID= a.Agent_Delivery_Link )CONTROL_ID,/*类型'5'的控制并发字段*/
  (select dd.dlr_id
          from T_VE_BU_SALE_ORDER_D ss
           inner join T_VE_BU_SALE_ORDER dd on dd.SALE_ORDER_ID=ss.SALE_ORDER_ID
         where ss.SALE_ORDER_ID = a.Agent_Delivery_Link ) TWODLR_ID,/*A店专营店ID*/
       A.CAR_CONFIG_ID, /*车型配置ID*/
       A.CAR_COLOR_ID, /*车身颜色ID*/
       A.CAR_INCOLOR_ID, /*内饰颜色ID*/
       A.FACT_PRICE, /*实际销售价*/
       A.ADVICE_PRICE, /*建议销售价*/
       A.PRE_DESPOIST, /*预收订金*/
       A.RECEIVED_DESPOIST, /*已收订金*/
       A.RECEIVED_AMOUNT, /*已收金额*/
       A.LOAN_BANK_CODE, /*按揭银行编码*/
       A.LOAN_POUNDAGE, /*按揭手续费*/
       A.LOAN_BANK_PAY, /*按揭手首付*/
       A.LOAN_AMOUNT, /*按揭款*/
       A.SALE_ORDER_STATE, /*子订单状态*/
       A.FAVO_APPLY_STATE, /*优惠申请状态*/
       A.ABNORMAL_TYPE, /*异常类型*/
       A.ABNORMAL_STATE, /*异常状态*/
       B.SALE_ORDER_DATE, /*销售订单日期*/
       B.SALE_CONTRACT_DATE, /*销售合同日期*/
       A.PRE_DELIVER_DATE, /*预交车日期*/
       A.SALE_CONTRACT_CODE, /*合同编码*/
       A.LINK_ORDER_ID, /*关联单据ID*/
       ( select dlr_code from V_CYVATRA_DLR_ORG_VE md where  md.DLR_ID=  A.DELIVERY_DLR_ID) DELIVERY_DLR_CODE , /*交货专营店编码*/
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
       A.LAST_UPDATED_DATE, /*最后更新时间*/
       A.MODIFIER, /*最后更新人员*/
       V.CAR_BRAND_CN, /*车辆品牌*/
       V.CAR_CONFIG_CODE, /*车型配置编码*/
         V.CAR_SERIES_CN,/*车系名称*/
      /*  V.CAR_SERIES_CODE ,/*车系编码*/  
       V.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
       V.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
       V.CAR_COLOR_CODE, /*车身颜色编码*/
       V.CAR_COLOR_NAME, /*车身颜色名称*/
       V.CAR_INCOLOR_CODE, /*内饰颜色编码*/
       V.CAR_INCOLOR_NAME, /*内饰颜色名称*/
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
       CAR.ENGINE_NO, /*发动机号*/
       B.IS_ENABLE, /*是否可用*/
       CAR.CAR_SERIES_CODE, /*车系编码*/
       CAR.Car_Type_Code, /*车型编码*/
       B.UPDATE_CONTROL_ID, /*并发控制字段*/
       ( select dlr_code from V_CYVATRA_DLR_ORG_VE md where  md.DLR_ID=  A.SALE_DLR_ID) SALE_DLR_CODE , /*销售专营店编码*/
       DLR.DLR_SHORT_NAME /*专营店名称*/,
       STO.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
       STO.CAR_STOCK_AREA_ID /*整车储区ID*/,
       STO.CAR_STOCK_PLACE_ID /*整车储位ID*/,
       STO.LAST_IN_DLRSTOCK_DATE /*专营店最一次入库日期*/,
       F.INVOICE_NO /*发票号*/,
       F.INVOICE_DATE,/*发票日期*/
       G.CAR_HOUSE_NAME, /*仓库*/
       H.CAR_AREA_NAME, /*储区*/
       I.CAR_PLACE_NAME /*储位*/,
       E.DLR_CUST_NO, /*专营店客户ID*/
       E.PHONE, /*客户电话*/
       /*     nvl(PUR.CAR_PRODUCT_PRICE,tran.Transfer_Price) OUT_STOCK_PRICE ,\*出库价格*\*/   
        case
         when b.sale_type_id = '7' or b.sale_type_id = '4' then
          (select CAR_PRODUCT_PRICE
             from ve.t_ve_bu_pur_order_d pd
            where pd.vin = a.vin
              and pd.PUR_STATUS <> 'Z' and pd.dlr_id <>B.DLR_ID)/* 如果为 异店代交车或者是PV代交车则取异店的dlr_id*/
         else
          nvl(PUR.CAR_PRODUCT_PRICE,
              (SELECT MAX(tran.Transfer_Price)
                 FROM t_ve_bu_transfer_order_d tran
                WHERE tran.vin = a.vin
                  and tran.is_enable = 1
                  and (tran.transfer_order_id = a.link_order_id or
                      tran.Created_Date IN
                      (select MAX(TRAN1.CREATED_DATE)
                          from t_ve_bu_transfer_order   m1,
                               t_ve_bu_transfer_order_d tran1
                         where /*m1.transfer_in_dlr_id<> dl.dlr_id
                            and */
                         m1.transfer_in_dlr_id = dl.parent_dlr_id /* 解决二网调拨再销售采购价为空*/
                      and m1.transfer_order_id = tran.transfer_order_id
                      and m1.transfer_order_id = tran1.transfer_order_id))))
       end OUT_STOCK_PRICE, /*出库价格*/
       SC.SERVICE_CAR_TYPE,/*服务车型*/
       STO.UPDATE_CONTROL_ID AS STOCK_CAR_UPDATE_CONTROL_ID /*库存车更新控制ID*/,
       CAR.UPDATE_CONTROL_ID AS CAR_UPDATE_CONTROL_ID /*车辆信息更新控制ID*/
  FROM T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
 INNER JOIN T_VE_BU_SALE_ORDER B
    ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
   AND B.IS_ENABLE = 1 /*销售订单*/
 inner join t_mdm_org_dlr DL  on B.Dlr_Id=DL.DLR_ID
 inner join V_VE_BASE_CARTYPECONFIGCOLOR v
    on V.CAR_CONFIG_ID = A.CAR_CONFIG_ID
   AND V.CAR_COLOR_ID = A.CAR_COLOR_ID
   AND V.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
  LEFT JOIN T_MDM_ORG_EMPLOYEE D 
    ON B.CA_EMP_ID = D.EMP_ID
  LEFT JOIN T_MDM_DLR_CUST_INFO E
    ON B.BUY_CUST_ID = E.DLR_CUST_NO /*客户信息*/
  LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR
    ON DLR.DLR_ID = B.DLR_ID /*专营店基本信息*/
  LEFT JOIN v_ve_dlr_car_store  STO
    ON STO.VIN = A.VIN
    AND (sto.dlr_id=B.DLR_ID OR sto.HOUSE_DLR_ID=B.DLR_ID)
  LEFT JOIN T_MDM_DLR_CAR CAR
    ON CAR.VIN = A.VIN
  LEFT JOIN T_VE_BU_PUR_ORDER_D  PUR
  ON  PUR.VIN=A.VIN
  AND ((PUR.DLR_ID = DL.PARENT_DLR_ID and b.sale_type_id<>'4') or (pur.delivery_dlr_id=dl.parent_dlr_id and b.sale_type_id='4'))
  AND PUR.IS_ENABLE=1/*采购子单*/ 
  AND PUR.PUR_STATUS<>'Z'/*采购单状态 Z作废*/
 
  LEFT JOIN T_MDM_DLR_CAR_SALE F
    ON A.VIN = F.VIN 
 LEFT JOIN t_mdm_small_car_type SC
 ON SC.SMALL_CAR_TYPE_CODE=V.SMALL_CAR_TYPE_CODE
  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE G
    ON STO.CAR_STOCK_HOUSE_ID = G.CAR_STOCK_HOUSE_ID
  LEFT JOIN T_VE_DB_CAR_STOCK_AREA H
    ON STO.CAR_STOCK_AREA_ID = H.CAR_STOCK_AREA_ID
  LEFT JOIN T_VE_DB_CAR_STOCK_PLACE I
    ON STO.CAR_STOCK_PLACE_ID = I.CAR_STOCK_PLACE_ID ");
         
            // The RFID join is added after FROM and before WHERE because it is a JOIN clause. As
            // an inner join, it keeps only VINs that have an enabled RFID row equal to @RFID.
            if (dicParam.ContainsKey("RFID") && !string.IsNullOrEmpty(dicParam["RFID"].ToString()))
            {
                sqp.Sql("RFID", @"INNER JOIN T_VE_BU_CAR_RFID RFID ON RFID.VIN=A.VIN AND RFID.IS_ENABLE='1' AND RFID.RFID=@RFID ");

            }
            // Type '4' orders skip the payment check; every other type must be fully paid, with
            // nulls counted as 0. Example: FACT_PRICE 100000, RECE_CONTRACT_PRICE 99500,
            // RECEIVED_LOAN_POUNDAGE 800 and LOAN_POUNDAGE 300 give 99500 + 800 - 300 = 100000 >=
            // 100000, so the row passes. Because a NULL MOVE_STATE never matches IN, a detail with
            // no matching STO stock row is dropped even though STO is left-joined. Type '7' passes
            // only when Agent_Delivery_State is '10', types 1, 2, 3, 4 and 6 pass unconditionally,
            // and any other type is excluded.
            sqp.Sql(@"  
 WHERE A.IS_ENABLE = '1'
   and (b.sale_type_id = '4' or
       (b.sale_type_id <> '4' and
       NVL(A.RECE_CONTRACT_PRICE, 0) + NVL(A.RECEIVED_LOAN_POUNDAGE, 0) -
       NVL(A.LOAN_POUNDAGE, 0) >= NVL(A.FACT_PRICE, 0) /*判断是否收完款*/
       ))
   AND (A.ABNORMAL_TYPE IS NULL OR A.ABNORMAL_TYPE = '0')
   AND (A.FAVO_APPLY_STATE IS NULL OR A.FAVO_APPLY_STATE <> '0')
   AND (A.SALE_ORDER_STATE IN
       (SELECT T.LOOKUP_VALUE_CODE
           FROM T_CYVATRA_LOOKUP_VALUE T
          WHERE T.LOOKUP_TYPE_CODE = 'VE0087'))
   AND (STO.MOVE_STATE IN
       (SELECT T.LOOKUP_VALUE_CODE
           FROM T_CYVATRA_LOOKUP_VALUE T
          WHERE T.LOOKUP_TYPE_CODE = 'VE0086'))
   AND ((B.SALE_TYPE_ID = '7' AND A.Agent_Delivery_State = '10' ) OR
       B.SALE_TYPE_ID IN ('1', '2', '3', '4', '6'))  ");

 
            // Each optional filter starts with AND, so it can only come after the fixed WHERE
            // clause above, and it is skipped when its key is absent or empty.
            if (dicParam.ContainsKey("SALE_ORDER_D_ID") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"].ToString()))
            {
                sqp.Sql("SALE_ORDER_D_ID", @" AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
 
            }
            if (dicParam.ContainsKey("SALE_CONTRACT_CODE") && !string.IsNullOrEmpty(dicParam["SALE_CONTRACT_CODE"].ToString()))
            {
                sqp.Sql("SALE_CONTRACT_CODE", @" AND A.SALE_CONTRACT_CODE = @SALE_CONTRACT_CODE");

            }
            if (dicParam.ContainsKey("CA_EMP_ID_LIST") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID_LIST"].ToString()))
            {
                // StringHelper builds this condition on B.CA_EMP_ID from the list text, and the
                // result is appended as literal SQL, not bound as a parameter. It can be combined
                // with the single CA_EMP_ID filter below, in which case both conditions apply.
                sqp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID_LIST"], "B.CA_EMP_ID", 600));

            }
            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"].ToString()))
            {
                sqp.Sql("CA_EMP_ID", @" AND B.CA_EMP_ID = @CA_EMP_ID");

            }
            if (dicParam.ContainsKey("BUY_CUST_ID") && !string.IsNullOrEmpty(dicParam["BUY_CUST_ID"].ToString()))
            {
                // The column is unqualified and is resolved by the database among the joined
                // tables.
                sqp.Sql("BUY_CUST_ID", @" AND BUY_CUST_ID = @BUY_CUST_ID");
 
            }
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"].ToString()))
            {
                // Matches against CUST_NAME, which comes from the customer table E and is null
                // when no customer row was joined. Such rows fail the LIKE once this filter is
                // used.
                sqp.Like("CUST_NAME", @" AND CUST_NAME LIKE @CUST_NAME");
 
            }
            if (dicParam.ContainsKey("SALE_ORDER_DATE_START") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_DATE_START"].ToString()))
            {
                // Despite the key name, the start bound applies to B.SALE_CONTRACT_DATE, and the
                // value must be in YYYY-MM-DD form.
                sqp.Sql("SALE_ORDER_DATE_START", @" AND B.SALE_CONTRACT_DATE >=  TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
 
            }

            if (dicParam.ContainsKey("SALE_ORDER_DATE_END") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_DATE_END"].ToString()))
            {
                // Adding 1 day makes the end date inclusive: an end value D covers up to midnight
                // after D, so a contract stamped in the afternoon of D still matches.
                sqp.Sql("SALE_ORDER_DATE_END", @" AND B.SALE_CONTRACT_DATE <= TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1  ");
 
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Both fragments use the same DLR_ID key, so a dealer filter restricts the order's
                // dealer and the stock row's house dealer together. The stock row may belong to
                // that dealer or have no house dealer.
                sqp.Sql("DLR_ID", @" AND B.DLR_ID = @DLR_ID");
                sqp.Sql("DLR_ID", @"   AND (STO.HOUSE_DLR_ID=@DLR_ID or  STO.HOUSE_DLR_ID is null ) ");
            }
           
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {

                // The VIN condition comes from StringHelper as ready SQL text on A.VIN and is
                // appended without a bound parameter.
                sqp.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN"].ToString(),
                     "A.VIN"));
            }

          
          
           
            // Newest contracts come first. This clause must stay the last fragment, after every
            // condition.
            sqp.Sql(@"  ORDER BY B.SALE_CONTRACT_DATE  DESC ");
            // dicParam supplies both the bind values and the paging arguments, and the paged
            // result dictionary is returned unchanged.
            IDictionary<string, object> queryResult = sqp.QueryPage(dicParam);
            return queryResult;
        }

        /// <summary>
        /// 新增出库单
        /// AddSaleOutOrder
        /// 虚拟参数包Input(参数格式为属性名^参数类型^参数值)
        /// </summary>
        /// <returns>Return:影响行数</returns>
        public int AddSaleOutOrder(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // These checks run before any SQL. HANDOVER_EMP_NO, WAREHOUSE_EMP_NAME and
            // LINK_ORDER_ID are bound but not checked, so they may be missing or empty.
            // OUT_STORE_DATE must pass the date check and is converted with the yyyy-mm-dd mask in
            // the insert.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_ID", "出库单ID");
            DictionaryCheck.CheckDateNotEmtype(dicParam, "OUT_STORE_DATE", "出库日期");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_OUT_STOCK_CODE", "专营店出库主单号");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_BRAND_CODE", "品牌编码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");

            // The trailing names list the dicParam keys to bind. USER_ID fills both CREATOR and
            // MODIFIER, IS_ENABLE is fixed at '1', and UPDATE_CONTROL_ID gets a new SYS_GUID on
            // every insert. LINK_ORDER_ID links the header to the sale order.
            int result = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_OUT_STORE_ORDER
                (OUT_STORE_ID, /*出库单ID*/
                 HANDOVER_EMP_NO, /*交接人员*/
                 OUT_STORE_DATE, /*出库日期*/
                 DLR_OUT_STOCK_CODE, /*专营店出库主单号*/
                 WAREHOUSE_EMP_NAME, /*仓库人员名称*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 DLR_ID, /*专营店ID*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID, /*并发控制字段*/
                 LINK_ORDER_ID
                 )
              VALUES
                (@OUT_STORE_ID, /*出库单ID*/
                 @HANDOVER_EMP_NO, /*交接人员*/
                 to_date(@OUT_STORE_DATE,'yyyy-mm-dd'), /*出库日期*/
                 @DLR_OUT_STOCK_CODE, /*专营店出库主单号*/
                 @WAREHOUSE_EMP_NAME, /*仓库人员名称*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @DLR_ID, /*专营店ID*/
                 @USER_ID, /*创建人*/
                 @USER_ID, /*最后更新人员*/
                 '1', /*是否可用*/
                 SYS_GUID(), /*并发控制字段*/
                 @LINK_ORDER_ID /*销售订单主表ID*/
                 )", dicParam, tran, "OUT_STORE_ID", "HANDOVER_EMP_NO", "OUT_STORE_DATE", "DLR_OUT_STOCK_CODE", "WAREHOUSE_EMP_NAME", "CAR_BRAND_CODE", "DLR_ID", "USER_ID", "LINK_ORDER_ID");
            // An insert that affects no row is reported as ConcurrencyException, and nothing here
            // catches it. The caller holding the transaction decides whether to roll back.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// 新增出库单明细
        /// AddSaleOutOrderDetail
        /// 虚拟参数包Input(参数格式为属性名^参数类型^参数值)
        /// InputParameter :OUT_STORE_D_ID^Varchar^接口产生 出库单明细ID
        ///OUT_STORE_ID^Varchar^接口产生 出库单ID
        ///VIN^Varchar^前台传参VIN码
        ///CAR_STOCK_PLACE_ID^Varchar^Querycarstock视图查询返回整车储位ID
        ///CAR_STOCK_AREA_ID^Varchar^Querycarstock视图查询返回整车储区ID
        ///CAR_STOCK_HOUSE_ID^Varchar^Querycarstock视图查询返回整车仓库ID
        ///DLR_ID^Varchar^Querycarstock视图查询返回专营店ID
        ///CAR_BRAND_CODE^Varchar^Querycarstock视图查询返回品牌编码
        ///OUT_STORE_TYPE^Varchar^Querycarstock视图查询返回出库类型
        ///OUT_STORE_STATUS^Varchar^Querycarstock视图查询返回出库状态
        ///USER_ID^Varchar^登陆信息返回创建人
        ///DLR_CUST_NO^Varchar^查询客户基本信息:DLR_CUST_NO 专营店客户ID
        /// </summary>
        /// <returns>Return:影响行数</returns>
        public int AddSaleOutOrderDetail(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All fifteen keys must be non-empty, including both prices and the related sale-order
            // code. OUT_STOCK_PRICE is normally taken from the OUT_STOCK_PRICE column of the
            // sale-out query.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_D_ID", "出库单明细ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_ID", "出库单ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_STOCK_PLACE_ID", "整车储位ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_STOCK_AREA_ID", "整车储区ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_STOCK_HOUSE_ID", "整车仓库ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_BRAND_CODE", "品牌编码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_TYPE", "出库类型");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_STATUS", "出库状态");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_CUST_NO", "专营店客户ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STOCK_PRICE", "出库成本价（采购价）");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_SALE_PRICE", "出库销售价（实际销售价）");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "RELATE_ORDER_CODE", "关联销售订单号");
            // Stock place, area and house IDs are stored together, and the header is referenced
            // through OUT_STORE_ID. Prices arrive as dictionary strings and are bound as given. As
            // with the header insert, USER_ID fills both audit columns, and UPDATE_CONTROL_ID gets
            // a new GUID.
            int result = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_OUT_STORE_ORDER_D
                (OUT_STORE_D_ID, /*出库单明细ID*/
                 OUT_STORE_ID, /*出库单ID*/
                 VIN, /*VIN码*/
                 CAR_STOCK_PLACE_ID, /*整车储位ID*/
                 CAR_STOCK_AREA_ID, /*整车储区ID*/
                 CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                 DLR_ID, /*专营店ID*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 OUT_STORE_TYPE, /*出库类型*/
                 OUT_STORE_STATUS, /*出库状态*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE, /*是否可用*/
                 DLR_CUST_NO, /*专营店客户ID*/
                 UPDATE_CONTROL_ID,/*并发控制字段*/
                 OUT_STOCK_PRICE,/*出库成本价*/
                 OUT_SALE_PRICE,/*销售价格*/
                 RELATE_ORDER_CODE /*关联销售订单号*/)
              VALUES
                (@OUT_STORE_D_ID, /*出库单明细ID*/
                 @OUT_STORE_ID, /*出库单ID*/
                 @VIN, /*VIN码*/
                 @CAR_STOCK_PLACE_ID, /*整车储位ID*/
                 @CAR_STOCK_AREA_ID, /*整车储区ID*/
                 @CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @OUT_STORE_TYPE, /*出库类型*/
                 @OUT_STORE_STATUS, /*出库状态*/
                 @USER_ID, /*创建人*/
                 @USER_ID, /*最后更新人员*/
                 '1', /*是否可用*/
                 @DLR_CUST_NO, /*专营店客户ID*/
                 SYS_GUID(), /*并发控制字段*/
                  @OUT_STOCK_PRICE,/*出库成本价*/
                   @OUT_SALE_PRICE,/*销售价格*/
                 @RELATE_ORDER_CODE /*关联销售订单号*/)", dicParam, tran, "OUT_STORE_D_ID", "OUT_STORE_ID", "VIN", "CAR_STOCK_PLACE_ID", "CAR_STOCK_AREA_ID", "CAR_STOCK_HOUSE_ID", "DLR_ID", "CAR_BRAND_CODE", "OUT_STORE_TYPE", "OUT_STORE_STATUS", "USER_ID", "DLR_CUST_NO", "OUT_STOCK_PRICE", "OUT_SALE_PRICE", "RELATE_ORDER_CODE");
            // Same rule as the header insert: zero affected rows raises ConcurrencyException, and
            // the caller's transaction is left to the caller.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// 整车出库查询异常备忘
        /// GetInMemo
        /// InputParameter :IN_CAST_CODE^Varchar^整车出库VIN的入库情况类型
        ///VIN^Varchar^前台传参VIN码
        ///IN_CASE_TYPE^Varchar^情况类型
        /// </summary>
        /// <returns>Return: 查询结果 DT</returns>
        public IDictionary<string, object> GetInMemo(IDictionary<string, string> dicParam)
        {

            // The rows are returned under the single key "DT" instead of as a bare table.
            IDictionary<string, object> mapResult = new Dictionary<string, object>();
            // All three keys are required because every one of them becomes an unconditional
            // equality condition. An empty value would otherwise leave the WHERE clause broken.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IN_CASE_TYPE", "情况类型  1： 验收2： 损伤代码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IN_CAST_CODE", "入库情况类型");
            SqlQueryParser sqp = new SqlQueryParser();
            // The statement ends with a bare WHERE, so the next fragment must carry no leading
            // AND. The three conditions must stay in this order.
            sqp.Sql(@"select * from  t_ve_bu_in_store_cast INSC where");
            sqp.Sql("IN_CASE_TYPE", @"  INSC.IN_CASE_TYPE=@IN_CASE_TYPE ");
            sqp.Sql("IN_CAST_CODE", @"        AND INSC.IN_CAST_CODE=@IN_CAST_CODE ");
            sqp.Sql("VIN", @"        AND   INSC.VIN=@VIN");
            // A plain Query, not QueryPage, so every matching row is returned with no paging.
            mapResult["DT"] = sqp.Query(dicParam);
            return mapResult;
        }
        //更新   
        public void UpdateOutStoreCast(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam) {

            // Only the out-store detail ID is required. The disable runs in the caller's
            // transaction, and its row count is ignored, so zero matching rows is not treated as
            // an error, unlike the inserts.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "OUT_STORE_D_ID", "出库单明细ID");
            SqlQueryParser.Update("update t_ve_bu_out_store_cast set IS_ENABLE='0' WHERE OUT_STORE_D_ID=@OUT_STORE_D_ID", dicParam, tran, "OUT_STORE_D_ID");
           
        }
    }
}
