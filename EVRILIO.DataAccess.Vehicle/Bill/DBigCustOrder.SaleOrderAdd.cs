/*
 * Writes big-customer sales orders into Oracle tables. AddSaleOrder inserts one header row into
 * T_VE_BU_SALE_ORDER, and AddSaleOrderDetail or AddSaleOrderDetailForCar inserts one line row into
 * T_VE_BU_SALE_ORDER_D that carries the header's SALE_ORDER_ID. Each method first checks that the
 * caller's transaction and dictionary exist and that a fixed set of keys hold non-empty values,
 * throwing DataAccessException at the first failure. It then passes a parameterised INSERT, the
 * dictionary, the transaction and the parameter names to SqlQueryParser.Update. None of the
 * methods commits or rolls back, so the caller owns the transaction and can write a header and its
 * lines as one unit; a row count below one becomes ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 大客户订单
    /// </summary>
    public partial class DBigCustOrder
    {
        /// <summary>
        /// 添加大客户订单
        /// </summary>
        /// <param name="tran">当前数据库事务（不能为空）</param>
        /// <param name="dicParam">订单主表参数：key：销售单ID（或者销售单编号），值：必须字段。</param>
        /// <exception cref="DataAccessException">如果输入参数为null或者非法参数时，引发异常</exception>
        public void AddSaleOrder(DbTransaction tran
                                  , IDictionary<string, string> dicParam)
        {
            #region 检查输入参数

            // The insert runs against the caller's transaction, so a null one is rejected before
            // any dictionary check is made.
            if (tran == null) throw new DataAccessException("数据库事务不能为空！");

            // A null dictionary is rejected up front; without this, the ContainsKey calls below
            // would throw NullReferenceException instead of DataAccessException.
            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空！");

            // Each required key must be present and non-empty. The checks run in order and stop at
            // the first failure, so a dictionary missing both SALE_ORDER_CODE and DLR_ID reports
            // only SALE_ORDER_CODE. A key that is present with a null value makes ToString throw
            // NullReferenceException before this message is reached.
            if (!dicParam.ContainsKey("SALE_ORDER_ID") || String.IsNullOrEmpty(dicParam["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            // The order code is required as well as the ID; neither is generated by this method,
            // so the caller supplies both values.
            if (!dicParam.ContainsKey("SALE_ORDER_CODE") || String.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_CODE不能为空！");
            }
            // The sale type is only tested for being non-empty; its value is not compared against
            // any list of types here.
            if (!dicParam.ContainsKey("SALE_TYPE_ID") || String.IsNullOrEmpty(dicParam["SALE_TYPE_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_TYPE_ID不能为空！");
            }
            // The buying customer must be named; the ID is not looked up or verified by this
            // method.
            if (!dicParam.ContainsKey("BUY_CUST_ID") || String.IsNullOrEmpty(dicParam["BUY_CUST_ID"].ToString()))
            {
                throw new DataAccessException("参数BUY_CUST_ID不能为空！");
            }

            // The intended-customer ID is required alongside BUY_CUST_ID; they fill separate
            // columns, and neither is derived from the other here.
            if (!dicParam.ContainsKey("CUST_INTENT_ID") || String.IsNullOrEmpty(dicParam["CUST_INTENT_ID"].ToString()))
            {
                throw new DataAccessException("参数CUST_INTENT_ID不能为空！");
            }

            // The key is spelled BUY_MODLE_ID in this check, in the column list and in the
            // parameter names, so the caller's dictionary must use exactly that spelling.
            if (!dicParam.ContainsKey("BUY_MODLE_ID") || String.IsNullOrEmpty(dicParam["BUY_MODLE_ID"].ToString()))
            {
                throw new DataAccessException("参数BUY_MODLE_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }
            // DLR_ID is the last of the eight required header keys. Every other value the insert
            // reads, such as CA_EMP_ID, SALE_ORDER_DATE, USER_ID or IS_ENABLE, is not checked in
            // this method.
            if (!dicParam.ContainsKey("DLR_ID") || String.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数DLR_ID不能为空！");
            }

            #endregion

            #region 实现添加大客户订单数据

            // Columns and values line up by position. The first 18 parameters fill their own
            // columns, SALE_ORDER_DATE passes through TO_DATE, and SALE_CONTRACT_DATE and the two
            // audit dates take SYSDATE. USER_ID fills both CREATOR and MODIFIER, and
            // UPDATE_CONTROL_ID gets a fresh SYS_GUID for each row. Date strings must match
            // 'YYYY-MM-DD', or Oracle rejects the statement. The trailing names list each
            // placeholder once, so USER_ID appears once even though the SQL uses it twice.
            int iRows = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_SALE_ORDER  	/*销售订单*/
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
                              SALE_CONTRACT_DATE,
                          	  DLR_ID,
                          	  CREATOR,
                          	  CREATED_DATE,
                          	  MODIFIER,
                          	  LAST_UPDATED_DATE,
                          	  IS_ENABLE,
                          	  UPDATE_CONTROL_ID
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
                            SYSDATE,
                          	@DLR_ID,	/*DLR_ID:专营店ID*/
                          	@USER_ID,	/*CREATOR:创建人*/
                          	SYSDATE,	/*CREATED_DATE:创建时间*/
                          	@USER_ID,	/*MODIFIER:最后更新人员*/
                          	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                          	@IS_ENABLE,	/*IS_ENABLE:是否可用*/
                          	SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                          )",

                                                          dicParam,
                                                          tran,
                                                          "SALE_ORDER_ID",//销售单ID
                                                          "SALE_ORDER_CODE",//销售单编号
                                                          "SALE_TYPE_ID",//销售类型ID  1.普通订单2.大客户订单3.调出单
                                                          "BUY_CUST_ID",//购车客户ID
                                                          "CUST_INTENT_ID",//意向客户ID  1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户
                                                          "CA_EMP_ID",//销售顾问ID  1.外观2.价格
                                                          "SALE_CHANNELS_ID",//销售渠道ID  1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息
                                                          "RECOMMEND_CUST_ID",//推荐人客户ID
                                                          "RECOMMEND_MEMBER_CODE",//推荐人车主卡号
                                                          "BUY_MEMBER_CODE",//购车人车主卡号
                                                          "BUY_MODLE_ID",//购买形态ID
                                                          "BUY_TYPE_ID",//购买方式ID
                                                          "SALE_MODE_ID",//销售方式ID
                                                          "BUY_USER_ID",//购买用途ID
                                                          "DLR_VIP_STATE",//专营店大客户异店状态
                                                          "DLR_VIP_DATE",//专营店大客户异店时间
                                                          "IS_TO_PURCHASE",//是否转采购单
                                                          "SALE_ORDER_DATE",
                                                          "CAR_BRAND_CODE",//品牌编码
                                                          "DLR_ID",//专营店ID
                                                          "USER_ID",//USER_ID:操作人员
                                                          "IS_ENABLE"//是否可用
                );

            // A single-row INSERT ... VALUES affects exactly one row when it succeeds, so a count
            // below one is reported as ConcurrencyException. This check covers only a zero or
            // negative count.
            if (iRows < 1)
            {
                // The exception leaves tran open; rolling back any header or line rows already
                // written in it is up to whoever owns the transaction.
                throw new ConcurrencyException("新增销售订单失败！");
            }

            #endregion
        }

        /// <summary>
        /// 添加大客户订单
        /// </summary>
        /// <param name="tran">当前数据库事务（不能为空）</param>
        /// <param name="dicParam">订单明细参数：key：订单明细ID（或者订单明细编号），值：必须字段。</param>
        /// <exception cref="DataAccessException">如果输入参数为null或者非法参数时，引发异常</exception>
        public void AddSaleOrderDetail(DbTransaction tran
                                  , IDictionary<string, string> dicParam)
        {
            #region 检查输入参数

            // The same transaction rule applies as for the header. Passing the transaction that
            // was used for AddSaleOrder lets a header and its lines be rolled back together.
            if (tran == null) throw new DataAccessException("数据库事务不能为空！");

            // A null dictionary is rejected before any key lookup, for the same reason as in
            // AddSaleOrder.
            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空！");

            // Eleven keys are required for a line row. As with the header, the first missing or
            // empty key stops the method, and a key that is present with a null value throws
            // NullReferenceException from ToString.
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || String.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空！");
            }
            // SALE_ORDER_ID ties this line to its header row. It is only tested for being
            // non-empty and is not looked up in T_VE_BU_SALE_ORDER by this method.
            if (!dicParam.ContainsKey("SALE_ORDER_ID") || String.IsNullOrEmpty(dicParam["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            // The car owner is supplied for each line and is not taken from the header's
            // BUY_CUST_ID, so separate calls for one order can name different owners.
            if (!dicParam.ContainsKey("CAR_CUST_ID") || String.IsNullOrEmpty(dicParam["CAR_CUST_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CUST_ID不能为空！");
            }
            // The sub-order code must be given by the caller; this method neither generates it nor
            // checks it for uniqueness.
            if (!dicParam.ContainsKey("SUB_SALE_ORDER_CODE") || String.IsNullOrEmpty(dicParam["SUB_SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SUB_SALE_ORDER_CODE不能为空！");
            }
            // Configuration, body colour and interior colour are each required on their own; any
            // one of them missing stops the insert.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || String.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CONFIG_ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_COLOR_ID") || String.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_COLOR_ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || String.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_INCOLOR_ID不能为空！");
            }
            // FACT_PRICE arrives as a string and is only checked for being non-empty; no numeric
            // parse is done here. ADVICE_PRICE and PRE_DESPOIST are not checked at all.
            if (!dicParam.ContainsKey("FACT_PRICE") || String.IsNullOrEmpty(dicParam["FACT_PRICE"].ToString()))
            {
                throw new DataAccessException("参数FACT_PRICE不能为空！");
            }
            // The initial line state comes from the caller; the SQL supplies no default value for
            // SALE_ORDER_STATE.
            if (!dicParam.ContainsKey("SALE_ORDER_STATE") || String.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_STATE不能为空！");
            }
            // The selling dealer is required. DELIVERY_DLR_ID and DELIVERY_FAC_HW_CODE are also
            // written by the insert but are not checked.
            if (!dicParam.ContainsKey("SALE_DLR_ID") || String.IsNullOrEmpty(dicParam["SALE_DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_DLR_ID不能为空！");
            }
            // The line repeats CAR_BRAND_CODE instead of reading it from the header, so the caller
            // passes the brand again for each line.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }

            #endregion

            #region 实现添加大客户订单明细数据

            // Unlike the header insert, this one has no order-date or contract-date column.
            // PRE_DELIVER_DATE is the only caller date and must be 'YYYY-MM-DD' text for TO_DATE.
            // CREATED_DATE, LAST_UPDATED_DATE and FIRST_GATHERING_DATE all take SYSDATE, which
            // Oracle evaluates once per statement, so the three hold the same value on a new row.
            int iRows = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_SALE_ORDER_D    /*销售订单明细*/
                                  (
                                      SALE_ORDER_D_ID,
                                      SALE_ORDER_ID,
                                      CAR_CUST_ID,
                                      SUB_SALE_ORDER_CODE,
                                      CAR_CONFIG_ID,
                                      CAR_COLOR_ID,
                                      CAR_INCOLOR_ID,
                                      FACT_PRICE,
                                      ADVICE_PRICE,
                                      PRE_DESPOIST,
                                      SALE_ORDER_STATE,
                                      ABNORMAL_TYPE,
                                      PRE_DELIVER_DATE,
                                      SALE_DLR_ID,
                                      CAR_BRAND_CODE,
                                      DELIVERY_DLR_ID,
                                      DELIVERY_FAC_HW_CODE,
                                      CREATOR,
                                      CREATED_DATE,
                                      MODIFIER,
                                      LAST_UPDATED_DATE,
                                      IS_ENABLE,
                                      FIRST_GATHERING_DATE, --客户销售明细查不出来，所以加入此字段的赋值20151015
                                      UPDATE_CONTROL_ID
                                  )
                                  VALUES
                                  (
                                      @SALE_ORDER_D_ID,  /*SALE_ORDER_D_ID:销售子单ID*/
                                      @SALE_ORDER_ID,  /*SALE_ORDER_ID:销售单ID*/
                                      @CAR_CUST_ID,  /*CAR_CUST_ID:车主客户ID*/
                                      @SUB_SALE_ORDER_CODE,  /*SUB_SALE_ORDER_CODE:销售子订单号*/
                                      @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                                      @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                                      @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰颜色ID*/
                                      @FACT_PRICE,  /*FACT_PRICE:实际销售价*/
                                      @ADVICE_PRICE,  /*ADVICE_PRICE:建议销售价*/
                                      @PRE_DESPOIST,  /*PRE_DESPOIST:预收订金*/
                                      @SALE_ORDER_STATE,  /*SALE_ORDER_STATE:子订单状态*/
                                      @ABNORMAL_TYPE,/*异常类型*/
                                      TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD'),  /*PRE_DELIVER_DATE:预交车日期*/
                                      @SALE_DLR_ID,  /*SALE_DLR_ID:销售专营店ID*/
                                      @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                                      @DELIVERY_DLR_ID,
                                      @DELIVERY_FAC_HW_CODE,
                                      @USER_ID,  /*CREATOR:创建人*/
                                      SYSDATE,  /*CREATED_DATE:创建时间*/
                                      @USER_ID,  /*MODIFIER:最后更新人员*/
                                      SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                                      @IS_ENABLE,  /*IS_ENABLE:是否可用*/
                                      SYSDATE, 
                                      SYS_GUID()  /*UPDATE_CONTROL_ID:并发控制字段*/
                                  )",

                                                          dicParam,
                                                          tran,
                                                          "SALE_ORDER_D_ID",//销售子单ID
                                                          "SALE_ORDER_ID",//销售单ID
                                                          "CAR_CUST_ID",//车主客户ID
                                                          "SUB_SALE_ORDER_CODE",//销售子订单号
                                                          "CAR_CONFIG_ID",//车型配置ID
                                                          "CAR_COLOR_ID",//车身颜色ID
                                                          "CAR_INCOLOR_ID",//内饰颜色ID
                                                          "FACT_PRICE",//实际销售价
                                                          "ADVICE_PRICE",//建议销售价
                                                          "PRE_DESPOIST",//预收订金
                                                          "SALE_ORDER_STATE",//子订单状态
                                                          "ABNORMAL_TYPE",//异常类型
                                                          "PRE_DELIVER_DATE",//预交车日期
                                                          "SALE_DLR_ID",//销售专营店ID
                                                          "CAR_BRAND_CODE",//品牌编码
                                                          "DELIVERY_DLR_ID",
                                                          "DELIVERY_FAC_HW_CODE",
                                                          "USER_ID",//USER_ID:操作人员
                                                          "IS_ENABLE"//是否可用

                );

            // This uses <= 0 where the header method uses < 1. For an int count both reject
            // exactly zero and negative values, but here the exception carries no message.
            if (iRows <= 0)
            {
                throw new ConcurrencyException();
            }

            #endregion
        }

        /// <summary>
        /// 添加大客户订单
        /// </summary>
        /// <param name="tran">当前数据库事务（不能为空）</param>
        /// <param name="dicParam">订单明细参数：key：订单明细ID（或者订单明细编号），值：必须字段。</param>
        /// <exception cref="DataAccessException">如果输入参数为null或者非法参数时，引发异常</exception>
        public void AddSaleOrderDetailForCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查输入参数

            // The transaction and dictionary checks match AddSaleOrderDetail; this variant differs
            // only in the columns it inserts.
            if (tran == null) throw new DataAccessException("数据库事务不能为空！");

            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空！");

            // The eleven required keys here are the same as in AddSaleOrderDetail, key for key and
            // in the same order, so the same dictionary passes both sets of checks.
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || String.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空！");
            }
            // SALE_ORDER_ID links the line to its header and, as in the other line insert, is not
            // verified against T_VE_BU_SALE_ORDER here.
            if (!dicParam.ContainsKey("SALE_ORDER_ID") || String.IsNullOrEmpty(dicParam["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_CUST_ID") || String.IsNullOrEmpty(dicParam["CAR_CUST_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CUST_ID不能为空！");
            }
            if (!dicParam.ContainsKey("SUB_SALE_ORDER_CODE") || String.IsNullOrEmpty(dicParam["SUB_SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SUB_SALE_ORDER_CODE不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || String.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CONFIG_ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_COLOR_ID") || String.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_COLOR_ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || String.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_INCOLOR_ID不能为空！");
            }
            // As before, the price is only checked for being non-empty; CONTRACT_PRICE and
            // RECE_CONTRACT_PRICE, which this variant also writes, are not checked.
            if (!dicParam.ContainsKey("FACT_PRICE") || String.IsNullOrEmpty(dicParam["FACT_PRICE"].ToString()))
            {
                throw new DataAccessException("参数FACT_PRICE不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_STATE") || String.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_STATE不能为空！");
            }
            // SALE_DLR_ID is required, while the delivery dealer, VIN and CAR_ID that this variant
            // writes are left unchecked and may be absent from the checks' point of view.
            if (!dicParam.ContainsKey("SALE_DLR_ID") || String.IsNullOrEmpty(dicParam["SALE_DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_DLR_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }

            #endregion

            #region 实现添加大客户订单明细数据

            // Writes the same line columns as AddSaleOrderDetail plus CONSIGN_FALG, VIN, CAR_ID,
            // SALE_CONTRACT_CODE, IS_INVOICE, ASSIGN_DATE, ASSIGN_EMP_NO, CONTRACT_PRICE,
            // RECE_CONTRACT_PRICE, AGENT_DELIVERY_LINK and LINK_ORDER_ID. It does not set
            // FIRST_GATHERING_DATE, which the other line insert fills with SYSDATE.
            // PRE_DELIVER_DATE and ASSIGN_DATE both pass through TO_DATE with 'YYYY-MM-DD', and
            // CONSIGN_FALG must be spelled that way in the dictionary.
            int iRows = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_SALE_ORDER_D    /*销售订单明细*/
                                  (
                                      SALE_ORDER_D_ID,
                                      SALE_ORDER_ID,
                                      CAR_CUST_ID,
                                      SUB_SALE_ORDER_CODE,
                                      CAR_CONFIG_ID,
                                      CAR_COLOR_ID,
                                      CAR_INCOLOR_ID,
                                      FACT_PRICE,
                                      ADVICE_PRICE,
                                      PRE_DESPOIST,
                                      SALE_ORDER_STATE,
                                      ABNORMAL_TYPE,
                                      PRE_DELIVER_DATE,
                                      SALE_DLR_ID,
                                      CONSIGN_FALG,
                                      CAR_BRAND_CODE,
                                      DELIVERY_DLR_ID,
                                      DELIVERY_FAC_HW_CODE,
                                      VIN,
                                      CAR_ID,
                                      SALE_CONTRACT_CODE,
                                      IS_INVOICE,
                                      ASSIGN_DATE,
                                      ASSIGN_EMP_NO,
                                      CONTRACT_PRICE,
                                      RECE_CONTRACT_PRICE,
                                      AGENT_DELIVERY_LINK,
                                      CREATOR,
                                      CREATED_DATE,
                                      MODIFIER,
                                      LAST_UPDATED_DATE,
                                      IS_ENABLE,
                                      UPDATE_CONTROL_ID,
                                      LINK_ORDER_ID
                                  )
                                  VALUES
                                  (
                                      @SALE_ORDER_D_ID,  /*SALE_ORDER_D_ID:销售子单ID*/
                                      @SALE_ORDER_ID,  /*SALE_ORDER_ID:销售单ID*/
                                      @CAR_CUST_ID,  /*CAR_CUST_ID:车主客户ID*/
                                      @SUB_SALE_ORDER_CODE,  /*SUB_SALE_ORDER_CODE:销售子订单号*/
                                      @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                                      @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                                      @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰颜色ID*/
                                      @FACT_PRICE,  /*FACT_PRICE:实际销售价*/
                                      @ADVICE_PRICE,  /*ADVICE_PRICE:建议销售价*/
                                      @PRE_DESPOIST,  /*PRE_DESPOIST:预收订金*/
                                      @SALE_ORDER_STATE,  /*SALE_ORDER_STATE:子订单状态*/
                                      @ABNORMAL_TYPE,/*异常类型*/
                                      TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD'),  /*PRE_DELIVER_DATE:预交车日期*/
                                      @SALE_DLR_ID,  /*SALE_DLR_ID:销售专营店ID*/
                                      @CONSIGN_FALG,
                                      @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                                      @DELIVERY_DLR_ID,
                                      @DELIVERY_FAC_HW_CODE,
                                      @VIN,
                                      @CAR_ID,
                                      @SALE_CONTRACT_CODE,
                                      @IS_INVOICE,
                                      TO_DATE(@ASSIGN_DATE,'YYYY-MM-DD'),
                                      @ASSIGN_EMP_NO,
                                      @CONTRACT_PRICE,
                                      @RECE_CONTRACT_PRICE,
                                      @AGENT_DELIVERY_LINK,
                                      @USER_ID,  /*CREATOR:创建人*/
                                      SYSDATE,  /*CREATED_DATE:创建时间*/
                                      @USER_ID,  /*MODIFIER:最后更新人员*/
                                      SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                                      @IS_ENABLE,  /*IS_ENABLE:是否可用*/
                                      SYS_GUID(),  /*UPDATE_CONTROL_ID:并发控制字段*/
                                      @LINK_ORDER_ID
                                  )",

                                                          dicParam,
                                                          tran,
                                                          "SALE_ORDER_D_ID",//销售子单ID
                                                          "SALE_ORDER_ID",//销售单ID
                                                          "CAR_CUST_ID",//车主客户ID
                                                          "SUB_SALE_ORDER_CODE",//销售子订单号
                                                          "CAR_CONFIG_ID",//车型配置ID
                                                          "CAR_COLOR_ID",//车身颜色ID
                                                          "CAR_INCOLOR_ID",//内饰颜色ID
                                                          "FACT_PRICE",//实际销售价
                                                          "ADVICE_PRICE",//建议销售价
                                                          "PRE_DESPOIST",//预收订金
                                                          "SALE_ORDER_STATE",//子订单状态
                                                          "ABNORMAL_TYPE",//异常类型
                                                          "PRE_DELIVER_DATE",//预交车日期
                                                          "SALE_DLR_ID",//销售专营店ID
                                                          "CONSIGN_FALG",
                                                          "CAR_BRAND_CODE",//品牌编码
                                                          "DELIVERY_DLR_ID",
                                                          "DELIVERY_FAC_HW_CODE",
                                                          "VIN",
                                                          "CAR_ID",
                                                          "SALE_CONTRACT_CODE",
                                                          "IS_INVOICE",
                                                          "ASSIGN_DATE",
                                                          "ASSIGN_EMP_NO",
                                                          "CONTRACT_PRICE",
                                                          "RECE_CONTRACT_PRICE",
                                                          "AGENT_DELIVERY_LINK",
                                                          "USER_ID",//USER_ID:操作人员
                                                          "IS_ENABLE",//是否可用
                                                          "LINK_ORDER_ID"
                );

            // As in AddSaleOrderDetail, a zero row count becomes a ConcurrencyException with no
            // message, and the transaction is left for the caller to roll back.
            if (iRows <= 0)
            {
                throw new ConcurrencyException();
            }

            #endregion
        }
    }
}
