/*
 * Inserts sales order headers and detail rows into T_VE_BU_SALE_ORDER and T_VE_BU_SALE_ORDER_D,
 * and reads the pre-delivery reminder day settings. Each insert method takes an open DbTransaction
 * and a string dictionary. It throws DataAccessException when a required key is missing or empty,
 * fills defaults for some optional keys by writing them back into the caller's dictionary, runs a
 * parameterized INSERT through SqlQueryParser.Update, and throws ConcurrencyException when no row
 * is affected. The two detail inserts also look up the dealer's car stock by VIN and, unless the
 * sale type is 3, check the actual price against a floor before inserting. None of the methods
 * commits or rolls back; the caller owns the transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.Car;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DSaleOrder
    {
        /// <summary>
        /// 新增销售订单
        /// </summary>
        /// <param name="tran">事务</param>
        public void AddSaleOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The transaction and dictionary are checked before any key is read; the method never
            // opens or commits a transaction itself.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空！");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空！");

            // Each required key must exist and hold a non-empty string, though a value made only
            // of spaces still passes. The checks run in this order, so the message names the first
            // missing key only.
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

            // SEC_DLR_ID is optional for callers but is in the bound parameter list below. When
            // the key is absent, an empty string is written into the caller's dictionary, so the
            // dictionary is changed in place.
            if (!dicParam.ContainsKey("SEC_DLR_ID"))
            {
                dicParam["SEC_DLR_ID"] = "";
            }

            // TO_DATE converts DLR_VIP_DATE and SALE_ORDER_DATE with the mask 'YYYY-MM-DD', so
            // both must arrive as year-month-day text with dashes. CREATOR and MODIFIER both take
            // @USER_ID, both timestamps come from the database clock SYSDATE, and
            // UPDATE_CONTROL_ID gets a fresh sys_guid() value as the row's concurrency token.
            string strSQL = @"INSERT INTO  T_VE_BU_SALE_ORDER  	/*销售订单*/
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
                              SEC_DLR_ID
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
                          	sys_guid(),
                            @SEC_DLR_ID
                          )";

            // The string array names the dictionary keys sent as parameters. USER_ID is among them
            // although it is not validated above, and the statement uses it twice. The return
            // value is the affected row count.
            int rev = SqlQueryParser.Update(strSQL, dicParam, tran, new string[] {
                "SALE_ORDER_ID", "SALE_ORDER_CODE", "SALE_TYPE_ID", "BUY_CUST_ID", "CUST_INTENT_ID",
                "CA_EMP_ID", "SALE_CHANNELS_ID", "RECOMMEND_CUST_ID", "RECOMMEND_MEMBER_CODE", "BUY_MEMBER_CODE",
                "BUY_MODLE_ID", "BUY_TYPE_ID", "SALE_MODE_ID", "BUY_USER_ID", "DLR_VIP_STATE",
                "DLR_VIP_DATE", "IS_TO_PURCHASE","SALE_ORDER_DATE","CAR_BRAND_CODE", "DLR_ID", "USER_ID", "IS_ENABLE","SEC_DLR_ID"
                });

            // An INSERT that reports fewer than one row is a failure and is raised as
            // ConcurrencyException with a message, leaving rollback to the caller's transaction.
            if (rev < 1)
                throw new ConcurrencyException("新增销售订单失败！");

        }


        /// <summary>
        /// 添加销售订单明细
        /// </summary>
        public int AddSaleOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The guards run in the same order as in the header insert: transaction, dictionary,
            // then each required detail key.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空！");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空！");

            // SALE_ORDER_D_ID is the detail row's own key, bound as given. SALE_ORDER_ID is the
            // same key the header insert requires.
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_CUST_ID") || string.IsNullOrEmpty(dicParam["CAR_CUST_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CUST_ID不能为空！");
            }
            if (!dicParam.ContainsKey("SUB_SALE_ORDER_CODE") || string.IsNullOrEmpty(dicParam["SUB_SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SUB_SALE_ORDER_CODE不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CONFIG_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_COLOR_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_INCOLOR_ID不能为空！");
            }
            // FACT_PRICE is only checked for presence here. It is parsed as a decimal later, and
            // only when the VIN branch reaches the price check, so a non-numeric value fails there
            // with a FormatException rather than a DataAccessException.
            if (!dicParam.ContainsKey("FACT_PRICE") || string.IsNullOrEmpty(dicParam["FACT_PRICE"].ToString()))
            {
                throw new DataAccessException("参数FACT_PRICE不能为空！");
            }
            if (!dicParam.ContainsKey("PRE_DESPOIST") || string.IsNullOrEmpty(dicParam["PRE_DESPOIST"].ToString()))
            {
                throw new DataAccessException("参数PRE_DESPOIST不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_STATE") || string.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_STATE不能为空！");
            }
            if (!dicParam.ContainsKey("PRE_DESPOIST") || string.IsNullOrEmpty(dicParam["PRE_DESPOIST"].ToString()))
            {
                throw new DataAccessException("参数PRE_DESPOIST不能为空！");
            }
            if (!dicParam.ContainsKey("ABNORMAL_TYPE") || string.IsNullOrEmpty(dicParam["ABNORMAL_TYPE"].ToString()))
            {
                throw new DataAccessException("参数ABNORMAL_TYPE不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_DLR_ID") || string.IsNullOrEmpty(dicParam["SALE_DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_DLR_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }
            // The price floor check runs only when a non-empty VIN is supplied. Without one, the
            // detail is inserted with no stock lookup.
            if (dicParam.ContainsKey("VIN") && !String.IsNullOrEmpty(dicParam["VIN"]))
            {
                DDlrCar objCar = new DDlrCar();
                //查询会参考的实际销售价，利润
                IDictionary<string, string> dicCarStore = new Dictionary<string, string>();
                // DLR_ID and IS_ENABLE are not among the validated keys but are read with the
                // indexer here. A caller that passes a VIN must also supply them, or the indexer
                // throws KeyNotFoundException.
                dicCarStore["DLR_ID"] = dicParam["DLR_ID"];
                dicCarStore["VIN"] = dicParam["VIN"];
                dicCarStore["IS_ENABLE"] = dicParam["IS_ENABLE"];

                // The stock query is keyed by dealer, VIN and enable flag. An empty result skips
                // the price check entirely and the insert goes ahead.
                DataTable dtCarStore = objCar.QueryDlrCarStore(dicCarStore);
                if (dtCarStore.Rows.Count > 0)
                {
                    // Sale type 3 gets no price check. SALE_TYPE_ID is read directly, so it must
                    // be present whenever a matching stock row is found.
                    if (dicParam["SALE_TYPE_ID"] == "3")
                    {
                      
                    }
                    else
                    {
                        DProduct objproduct = new DProduct();
                        IDictionary<string, string> dicIconfig = new Dictionary<string, string>();
                        dicIconfig["DLR_ID"] = dicParam["DLR_ID"];
                        dicIconfig["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                        dicIconfig["CAR_COLOR_ID"] = dicParam["CAR_COLOR_ID"];
                        dicIconfig["CAR_INCOLOR_ID"] = dicParam["CAR_INCOLOR_ID"];
                        dicIconfig["IS_ENABLE"] = dicParam["IS_ENABLE"];
                        DataTable dtCarStore1 = objCar.QueryDlrCarStore(dicCarStore);
                        {
                            // The floor is WITH_TAX_COST from the first stock row, and both
                            // strings are parsed with decimal.Parse under the current culture. The
                            // comparison is strict: with a cost of 100000, a FACT_PRICE of
                            // 99999.99 throws, while 100000 passes.
                            decimal decWITHTAXCOST = decimal.Parse(dtCarStore.Rows[0]["WITH_TAX_COST"].ToString());
                            if (decimal.Parse(dicParam["FACT_PRICE"].ToString()) < decWITHTAXCOST)
                            {
                                throw new DataAccessException("车辆销售价格不能低于最低销售价！");
                            }
                        }
                    }

                    
                 
                }
            }

           
            // This statement binds SALE_ORDER_D_ID from the caller and generates UPDATE_CONTROL_ID
            // with SYS_GUID(). PRE_DELIVER_DATE goes through TO_DATE with the 'YYYY-MM-DD' mask,
            // so it must be year-month-day text. Both timestamps come from SYSDATE, and USER_ID
            // fills both CREATOR and MODIFIER.
            string strSQL = @"INSERT INTO  T_VE_BU_SALE_ORDER_D    /*销售订单明细*/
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
                                      ABNORMAL_TYPE，
                                      PRE_DELIVER_DATE,
                                      SALE_DLR_ID,
                                      CAR_BRAND_CODE,
                                      CREATOR,
                                      CREATED_DATE,
                                      MODIFIER,
                                      LAST_UPDATED_DATE,
                                      IS_ENABLE,
                                      UPDATE_CONTROL_ID,
                                      INTENT_LEVEL_CODE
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
                                      @USER_ID,  /*CREATOR:创建人*/
                                      SYSDATE,  /*CREATED_DATE:创建时间*/
                                      @USER_ID,  /*MODIFIER:最后更新人员*/
                                      SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                                      @IS_ENABLE,  /*IS_ENABLE:是否可用*/
                                      SYS_GUID(),  /*UPDATE_CONTROL_ID:并发控制字段*/
                                      @INTENT_LEVEL_CODE /*订单创建时的意向级别*/
                                  )";

            // ADVICE_PRICE, PRE_DELIVER_DATE, USER_ID, IS_ENABLE and INTENT_LEVEL_CODE are bound
            // here without being validated above.
            int rev = SqlQueryParser.Update(strSQL, dicParam, tran, new string[] {
                "SALE_ORDER_D_ID", "SALE_ORDER_ID", "CAR_CUST_ID", "SUB_SALE_ORDER_CODE", "CAR_CONFIG_ID",
                "CAR_COLOR_ID", "CAR_INCOLOR_ID", "FACT_PRICE", "ADVICE_PRICE", "PRE_DESPOIST",
                "SALE_ORDER_STATE", "ABNORMAL_TYPE", "PRE_DELIVER_DATE", "SALE_DLR_ID", "CAR_BRAND_CODE",
                "USER_ID", "IS_ENABLE", "INTENT_LEVEL_CODE"
                });

            // Zero affected rows raises ConcurrencyException with no message. Otherwise the row
            // count, 1 for this single-row INSERT, is returned.
            if (rev <= 0)
            {
                throw new ConcurrencyException();
            }

            return rev;
        }

        /// <summary>
        /// 根据销售类型id、客户ID、值的付款方式查询预交车日期的提醒天数
        /// </summary>
        /// <param name="dicParam">参数字典</param>
        /// <returns>返回结构数据信息</returns>
        public DataTable QueryPreDeliveryDay(IDictionary<string, string> dicParam)
        {
            // The query is built in pieces. The fixed part selects the three reminder-day columns
            // from enabled settings, and NVL turns a NULL into 0 so each returned row carries
            // numbers. WHERE 1 = 1 lets later fragments start with AND.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT NVL(A.CA_WARING_DAY, 0) AS CA_WARING_DAY,
                               NVL(A.SALE_MANAGE_WARING_DAY, 0) AS SALE_MANAGE_WARING_DAY,
                               NVL(A.MANAGER_WARING_DAY, 0) AS MANAGER_WARING_DAY
                          FROM VE.T_VE_DB_PRE_DELIVERY_DAY_SET A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");
            // The dealer filter is registered under the key DLR_ID with a Varchar type, and Query
            // receives the dictionary that supplies that value.
            sp.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID", DbDataType.Varchar);
            return sp.Query(dicParam);
        }

        /// <summary>
        /// Inserts a detail row that also carries VIN, CAR_ID, contract code and price, delivery
        /// dealer and warehouse code, and four loan fields, using the same validation and
        /// price-check shape as AddSaleOrderDetail.
        /// </summary>
        public int AddSaleContractDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空！");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空！");
            // The four loan keys are optional and are all bound below. When a key is absent, it is
            // added to the caller's dictionary, with "0" for the amounts and an empty string for
            // the bank code. A key that is present but empty keeps its empty value.
            if (!dicParam.ContainsKey("LOAN_AMOUNT"))
            {
                dicParam["LOAN_AMOUNT"] = "0";
            }
            if (!dicParam.ContainsKey("LOAN_BANK_PAY"))
            {
                dicParam["LOAN_BANK_PAY"] = "0";
            }
            if (!dicParam.ContainsKey("LOAN_POUNDAGE"))
            {
                dicParam["LOAN_POUNDAGE"] = "0";
            }
            if (!dicParam.ContainsKey("LOAN_BANK_CODE"))
            {
                dicParam["LOAN_BANK_CODE"] = "";
            }

            // The required keys and their order match AddSaleOrderDetail, so the message names the
            // first missing key in the same sequence.
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_CUST_ID") || string.IsNullOrEmpty(dicParam["CAR_CUST_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CUST_ID不能为空！");
            }
            if (!dicParam.ContainsKey("SUB_SALE_ORDER_CODE") || string.IsNullOrEmpty(dicParam["SUB_SALE_ORDER_CODE"].ToString()))
            {
                throw new DataAccessException("参数SUB_SALE_ORDER_CODE不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_CONFIG_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_COLOR_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_INCOLOR_ID不能为空！");
            }
            if (!dicParam.ContainsKey("FACT_PRICE") || string.IsNullOrEmpty(dicParam["FACT_PRICE"].ToString()))
            {
                throw new DataAccessException("参数FACT_PRICE不能为空！");
            }
            if (!dicParam.ContainsKey("PRE_DESPOIST") || string.IsNullOrEmpty(dicParam["PRE_DESPOIST"].ToString()))
            {
                throw new DataAccessException("参数PRE_DESPOIST不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_STATE") || string.IsNullOrEmpty(dicParam["SALE_ORDER_STATE"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_STATE不能为空！");
            }
            if (!dicParam.ContainsKey("PRE_DESPOIST") || string.IsNullOrEmpty(dicParam["PRE_DESPOIST"].ToString()))
            {
                throw new DataAccessException("参数PRE_DESPOIST不能为空！");
            }
            if (!dicParam.ContainsKey("ABNORMAL_TYPE") || string.IsNullOrEmpty(dicParam["ABNORMAL_TYPE"].ToString()))
            {
                throw new DataAccessException("参数ABNORMAL_TYPE不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_DLR_ID") || string.IsNullOrEmpty(dicParam["SALE_DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_DLR_ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空！");
            }
            // As in AddSaleOrderDetail, the stock lookup runs only when VIN is present and
            // non-empty. DLR_ID and IS_ENABLE must then exist in the dictionary, because they are
            // read directly to build the lookup.
            if (dicParam.ContainsKey("VIN") && !String.IsNullOrEmpty(dicParam["VIN"]))
            {
                DDlrCar objCar = new DDlrCar();
                //查询会参考的实际销售价，利润
                IDictionary<string, string> dicCarStore = new Dictionary<string, string>();
                dicCarStore["DLR_ID"] = dicParam["DLR_ID"];
                dicCarStore["VIN"] = dicParam["VIN"];
                dicCarStore["IS_ENABLE"] = dicParam["IS_ENABLE"];

                DataTable dtCarStore = objCar.QueryDlrCarStore(dicCarStore);
                if (dtCarStore.Rows.Count > 0)
                {
                    // Sale type 3 skips the price check here as well. SALE_TYPE_ID must be present
                    // whenever a matching stock row is found.
                    if (dicParam["SALE_TYPE_ID"] == "3")
                    {

                    }
                    else
                    {
                        // This check takes CONFIG_DLR_ID rather than DLR_ID, together with the
                        // configuration, body color, interior color and FACT_PRICE. CONFIG_DLR_ID
                        // is read directly, so it must be present whenever this branch runs. The
                        // stock table found above only decides whether the check runs.
                        CheckFactPriceLessThenLowerestPrice(dicParam["CONFIG_DLR_ID"], dicParam["CAR_CONFIG_ID"], dicParam["CAR_COLOR_ID"], dicParam["CAR_INCOLOR_ID"], dicParam["FACT_PRICE"]);
                    }

                }
            }


            // The row's SALE_ORDER_D_ID is produced by SYS_GUID() in the database, so the
            // validated SALE_ORDER_D_ID value from the dictionary is not what gets stored.
            // UPDATE_CONTROL_ID comes from the dictionary instead of being generated, and
            // RECE_CONTRACT_PRICE always starts at 0.00. Dates still go through TO_DATE with the
            // 'YYYY-MM-DD' mask.
            string strSQL = @"INSERT INTO  T_VE_BU_SALE_ORDER_D    /*销售订单明细*/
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
                                      ABNORMAL_TYPE，
                                      PRE_DELIVER_DATE,
                                      SALE_DLR_ID,
                                      CAR_BRAND_CODE,
                                      CREATOR,
                                      CREATED_DATE,
                                      MODIFIER,
                                      LAST_UPDATED_DATE,
                                      IS_ENABLE,
                                      UPDATE_CONTROL_ID,
                                      INTENT_LEVEL_CODE,
                                      VIN,
                                      CAR_ID,
                                      SALE_CONTRACT_CODE,
                                      CONTRACT_PRICE,
                                      RECE_CONTRACT_PRICE,
                                      DELIVERY_DLR_ID,
                                      DELIVERY_FAC_HW_CODE,
                                        LOAN_AMOUNT,
                                        LOAN_BANK_PAY,
                                        LOAN_POUNDAGE,
                                        LOAN_BANK_CODE
)
                                  VALUES
                                  (
                                      SYS_GUID(),  /*SALE_ORDER_D_ID:销售子单ID*/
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
                                      @USER_ID,  /*CREATOR:创建人*/
                                      SYSDATE,  /*CREATED_DATE:创建时间*/
                                      @USER_ID,  /*MODIFIER:最后更新人员*/
                                      SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                                      @IS_ENABLE,  /*IS_ENABLE:是否可用*/
                                      @UPDATE_CONTROL_ID,  /*UPDATE_CONTROL_ID:并发控制字段*/
                                      @INTENT_LEVEL_CODE, /*订单创建时的意向级别*/
                                      @VIN,
                                      @CAR_ID,
                                      @SALE_CONTRACT_CODE,
                                      @CONTRACT_PRICE,
                                      0.00,
                                      @DELIVERY_DLR_ID, /*交货专营店ID*/
                                      @DELIVERY_FAC_HW_CODE, /*交车网点仓库PV编码*/
                                        @LOAN_AMOUNT,
                                        @LOAN_BANK_PAY,
                                        @LOAN_POUNDAGE,
                                        @LOAN_BANK_CODE
                                  )";

            // SALE_ORDER_D_ID is not in this list because the statement generates it.
            // UPDATE_CONTROL_ID, VIN, CAR_ID and the contract, delivery and loan keys are bound
            // from the dictionary, and only the loan keys get defaults above.
            int rev = SqlQueryParser.Update(strSQL, dicParam, tran, new string[] {
                "SALE_ORDER_ID", "CAR_CUST_ID", "SUB_SALE_ORDER_CODE", "CAR_CONFIG_ID",
                "CAR_COLOR_ID", "CAR_INCOLOR_ID", "FACT_PRICE", "ADVICE_PRICE", "PRE_DESPOIST",
                "SALE_ORDER_STATE", "ABNORMAL_TYPE", "PRE_DELIVER_DATE", "SALE_DLR_ID", "CAR_BRAND_CODE",
                "USER_ID", "IS_ENABLE", "INTENT_LEVEL_CODE","VIN", "CAR_ID",
                "SALE_CONTRACT_CODE", "CONTRACT_PRICE", "UPDATE_CONTROL_ID",
                "DELIVERY_DLR_ID","DELIVERY_FAC_HW_CODE","LOAN_AMOUNT",
                "LOAN_BANK_PAY","LOAN_POUNDAGE","LOAN_BANK_CODE"
                });

            // No affected row raises ConcurrencyException; otherwise the count is returned, so a
            // caller cannot get the generated detail ID from this method.
            if (rev <= 0)
            {
                throw new ConcurrencyException();
            }

            return rev;
            
        }
    }
}
