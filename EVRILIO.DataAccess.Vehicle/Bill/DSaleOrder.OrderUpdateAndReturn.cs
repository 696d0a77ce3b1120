/*
 * Writes sale-order changes inside a transaction the caller supplies, so several of these calls
 * can be committed or rolled back together. Both update methods use optimistic concurrency: the
 * WHERE clause must match the caller's current UPDATE_CONTROL_ID, and the SET clause writes a new
 * one, so a row changed by someone else since it was read matches nothing. Zero affected rows then
 * raises ConcurrencyException. Each update method has two modes chosen by the app flag: "1"
 * overwrites a fixed column list, while any other value builds the SET clause from only the keys
 * the caller put in the dictionary. The remaining methods query detail rows, insert a sale-return
 * record, and reset the dealer sale and stock rows for a VIN.
 */
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using EVRILIO.DataAccess.Vehicle.Car;
    using EVRILIO.Tools;
    using EVRILIO.Tools.DataHandle;
    public partial class DSaleOrder
    {
        /// <summary>
        /// Updates one header row of T_VE_BU_SALE_ORDER and returns nothing; success is silent and
        /// failure always surfaces as an exception. SALE_ORDER_ID and UPDATE_CONTROL_ID (the
        /// control value the caller last read) are mandatory.
        /// </summary>
        public void UpdateSaleOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (null == tran)
                throw new DataAccessException("数据库事务不能为空！");
            if (null == dicParam)
                throw new DataAccessException("参数dicParam不能为空！");
            // The ContainsKey test runs first so a missing key is reported as DataAccessException
            // instead of the indexer's KeyNotFoundException.
            if (!dicParam.ContainsKey("SALE_ORDER_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_ID不能为空！");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空！");
            }
            // When no new control id is given, a fresh GUID is generated and written back into
            // dicParam, so after the call the caller can read the value now stored on the row and
            // use it for its next update.
            if (!dicParam.ContainsKey("NEW_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["NEW_UPDATE_CONTROL_ID"].ToString()))
            {
                dicParam["NEW_UPDATE_CONTROL_ID"] = Guid.NewGuid().ToString();
            }
            // App mode writes a fixed set of columns, including CUST_INTENT_ID, which the other
            // mode never sets, and it does not set SALE_TYPE_ID, SALE_CHANNELS_ID, DLR_VIP_STATE
            // or CAR_BRAND_CODE.
            if (dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG) && dicParam[StaticConstant.PARA_APP_FLAG] == "1")
            {
                int updateRecord = SqlQueryParser.Update(
                                        @"UPDATE  T_VE_BU_SALE_ORDER A   /*销售订单*/
                                        SET   
                                              A.CUST_INTENT_ID=@CUST_INTENT_ID,  /*意向客户ID  1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户*/
                                              A.CA_EMP_ID=@CA_EMP_ID,  /*销售顾问ID  1.外观2.价格*/ 
                                              A.BUY_MODLE_ID=@BUY_MODLE_ID,  /*购买形态ID*/
                                              A.BUY_TYPE_ID=@BUY_TYPE_ID,  /*购买方式ID*/
                                              A.SALE_MODE_ID=@SALE_MODE_ID,  /*销售方式ID*/
                                              A.SALE_CONTRACT_DATE=TO_DATE(@SALE_CONTRACT_DATE,'YYYY-MM-DD'),  /*销售合同时间*/ 
                                              A.DLR_ID=@DLR_ID,  /*专营店ID*/
                                              A.MODIFIER=@USER_ID,  /*最后更新人员*/
                                              A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/
                                              A.IS_ENABLE=@IS_ENABLE,  /*是否可用*/
                                              A.UPDATE_CONTROL_ID=@NEW_UPDATE_CONTROL_ID  /*并发控制字段*/
                                        WHERE IS_ENABLE='1' 
                                              AND A.SALE_ORDER_ID=@SALE_ORDER_ID  /*销售单ID*/
                                              AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
                                                       , dicParam
                                                       , tran
                                                       , "CUST_INTENT_ID"
                                                       , "CA_EMP_ID"
                                                       , "BUY_MODLE_ID"
                                                       , "BUY_TYPE_ID"
                                                       , "SALE_MODE_ID"
                                                       , "SALE_CONTRACT_DATE"
                                                       , "DLR_ID"
                                                       , "USER_ID"
                                                       , "IS_ENABLE"
                                                       , "SALE_ORDER_ID"
                                                       , "UPDATE_CONTROL_ID"
                                                       , "NEW_UPDATE_CONTROL_ID");
                // A count below 1 means either no enabled row has this SALE_ORDER_ID or its
                // UPDATE_CONTROL_ID no longer equals the one passed in; both cases are reported as
                // the same ConcurrencyException.
                if (updateRecord < 1)
                    throw new ConcurrencyException("更新销售订单失败！");
            }
            else
            {
                // Builds the statement piece by piece: each optional column adds "col = @col," and
                // a matching entry in param. The fixed MODIFIER, LAST_UPDATED_DATE and
                // UPDATE_CONTROL_ID tail is always appended, so the SET list is never empty and
                // ends without a dangling comma. Example: only CA_EMP_ID supplied gives "SET
                // CA_EMP_ID = @CA_EMP_ID, MODIFIER=@USER_ID, LAST_UPDATED_DATE=SYSDATE,
                // UPDATE_CONTROL_ID=@NEW_UPDATE_CONTROL_ID WHERE ...".
                StringBuilder strSql = new StringBuilder(@"UPDATE  T_VE_BU_SALE_ORDER SET ");
                IDictionary<string, string> param = new Dictionary<string, string>();

                // Only a missing key or a null value skips a column; an empty string is still
                // written, so "" sent by a caller overwrites the stored value.
                if (dicParam.ContainsKey("SALE_TYPE_ID") && null != dicParam["SALE_TYPE_ID"])
                {
                    strSql.Append(@" SALE_TYPE_ID = @SALE_TYPE_ID,");
                    param.Add("SALE_TYPE_ID", dicParam["SALE_TYPE_ID"]);
                }
                if (dicParam.ContainsKey("CA_EMP_ID") && null != dicParam["CA_EMP_ID"])
                {
                    strSql.Append(@" CA_EMP_ID = @CA_EMP_ID,");
                    param.Add("CA_EMP_ID", dicParam["CA_EMP_ID"]);
                }
                if (dicParam.ContainsKey("BUY_MODLE_ID") && null != dicParam["BUY_MODLE_ID"])
                {
                    strSql.Append(@" BUY_MODLE_ID = @BUY_MODLE_ID,");
                    param.Add("BUY_MODLE_ID", dicParam["BUY_MODLE_ID"]);
                }
                if (dicParam.ContainsKey("BUY_TYPE_ID") && null != dicParam["BUY_TYPE_ID"])
                {
                    strSql.Append(@" BUY_TYPE_ID = @BUY_TYPE_ID,");
                    param.Add("BUY_TYPE_ID", dicParam["BUY_TYPE_ID"]);
                }
                if (dicParam.ContainsKey("BUY_USER_ID") && null != dicParam["BUY_USER_ID"])
                {
                    strSql.Append(@" BUY_USER_ID = @BUY_USER_ID,");
                    param.Add("BUY_USER_ID", dicParam["BUY_USER_ID"]);
                }
                if (dicParam.ContainsKey("SALE_MODE_ID") && null != dicParam["SALE_MODE_ID"])
                {
                    strSql.Append(@" SALE_MODE_ID = @SALE_MODE_ID,");
                    param.Add("SALE_MODE_ID", dicParam["SALE_MODE_ID"]);
                }
                if (dicParam.ContainsKey("SALE_CHANNELS_ID") && null != dicParam["SALE_CHANNELS_ID"])
                {
                    strSql.Append(@" SALE_CHANNELS_ID = @SALE_CHANNELS_ID,");
                    param.Add("SALE_CHANNELS_ID", dicParam["SALE_CHANNELS_ID"]);
                }
                // The date must be text in YYYY-MM-DD form, because Oracle's TO_DATE converts it
                // with that exact mask.
                if (dicParam.ContainsKey("SALE_CONTRACT_DATE") && null != dicParam["SALE_CONTRACT_DATE"])
                {
                    strSql.Append(@"  SALE_CONTRACT_DATE=TO_DATE(@SALE_CONTRACT_DATE, 'YYYY-MM-DD'),");
                    param.Add("SALE_CONTRACT_DATE", dicParam["SALE_CONTRACT_DATE"]);
                }
                if (dicParam.ContainsKey("DLR_VIP_STATE") && null != dicParam["DLR_VIP_STATE"])
                {
                    strSql.Append(@" DLR_VIP_STATE = @DLR_VIP_STATE,");
                    param.Add("DLR_VIP_STATE", dicParam["DLR_VIP_STATE"]);
                }
                if (dicParam.ContainsKey("IS_ENABLE") && null != dicParam["IS_ENABLE"])
                {
                    strSql.Append(@" IS_ENABLE = @IS_ENABLE,");
                    param.Add("IS_ENABLE", dicParam["IS_ENABLE"]);
                }
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && null != dicParam["CAR_BRAND_CODE"])
                {
                    strSql.Append(@"  CAR_BRAND_CODE= @CAR_BRAND_CODE,");
                    param.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
                }
                strSql.Append(@" MODIFIER=@USER_ID,  /*最后更新人员*/");
                // USER_ID is not validated above; if the key is absent the dictionary indexer
                // throws KeyNotFoundException before any SQL runs.
                param.Add("USER_ID", dicParam["USER_ID"]);
                strSql.Append(@" LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/");
                strSql.Append(@" UPDATE_CONTROL_ID=@NEW_UPDATE_CONTROL_ID  /*并发控制字段*/");
                param.Add("NEW_UPDATE_CONTROL_ID", dicParam["NEW_UPDATE_CONTROL_ID"]);

                // The IS_ENABLE='1' filter means a disabled order is never updated, and that case
                // also ends in the ConcurrencyException below.
                strSql.Append(@" WHERE IS_ENABLE='1' AND SALE_ORDER_ID=@SALE_ORDER_ID  /*销售单ID*/");
                param.Add("SALE_ORDER_ID", dicParam["SALE_ORDER_ID"]);

                // The old control id goes under UPDATE_CONTROL_ID and the new one under
                // NEW_UPDATE_CONTROL_ID, so the two values never collide in param.
                strSql.Append(@" AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID  /*销售单ID*/");
                param.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"]);

                // param holds only the names the built SQL references, so this overload of Update
                // needs no separate list of key names.
                int updateRecord = SqlQueryParser.Update(strSql.ToString(), param, tran);
                if (updateRecord < 1)
                    throw new ConcurrencyException("更新销售订单失败！");
            }
        }



        /// <summary>
        /// 更新销售子单
        /// </summary>
        /// <param name="tran">处理程序的事务</param>
        /// <param name="dicParam">更新参数</param>
        /// <returns>影响的行数</returns>
        public int UpdateSaleOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (null == tran)
                throw new DataAccessException("数据库事务不能为空！");
            if (null == dicParam)
                throw new DataAccessException("参数dicParam不能为空！");

            // These five keys are checked by DictionaryCheck before any query runs; unlike the
            // header update, FACT_PRICE and USER_ID are required here.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SALE_ORDER_ID", "销售订单ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SALE_ORDER_D_ID", "销售订单明细ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "UPDATE_CONTROL_ID_DETAIL", "更新控制ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "FACT_PRICE", "实际销售价");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "最后更新人员");

            // A non-empty VIN marks the detail as assigned to a car (ASSIGN_STATE "1" in
            // dicParam); a missing, null or empty VIN sets "0".
            if (dicParam.ContainsKey("VIN") && null != dicParam["VIN"] && dicParam["VIN"] != "")
            {

                dicParam["ASSIGN_STATE"] = "1";
                // Looks up an enabled dealer stock row for this DLR_ID and VIN. DLR_ID is read
                // with the indexer, so it must be present whenever a VIN is given. The query takes
                // no transaction argument.
                EVRILIO.DataAccess.Vehicle.Car.DDlrCar objDlrCar = new DDlrCar();
                IDictionary<string, string> param = new Dictionary<string, string>();
                param["DLR_ID"] = dicParam["DLR_ID"];
                param["VIN"] = dicParam["VIN"];
                param["IS_ENABLE"] = "1";
                DataTable storeTable = objDlrCar.QueryDlrCarStore(param);
                //在库存车辆表中找到包配的车
                if (storeTable.Rows.Count > 0)
                {
                    // The price check runs only when the VIN is found in enabled stock and
                    // SALE_TYPE_ID is not "3"; a VIN absent from stock skips it. In both cases
                    // SALE_TYPE_ID must be present as a key, and CarConfig_dlr_id, CAR_CONFIG_ID,
                    // CAR_COLOR_ID and CAR_INCOLOR_ID are also required when the check runs.
                    if (dicParam["SALE_TYPE_ID"] == "3")//包配实际成交价只做记录不控制
                    {
                    }
                    else
                    {
                        CheckFactPriceLessThenLowerestPrice(dicParam["CarConfig_dlr_id"], dicParam["CAR_CONFIG_ID"], dicParam["CAR_COLOR_ID"], dicParam["CAR_INCOLOR_ID"], dicParam["FACT_PRICE"]);
                    }
                }
            }
            else
            {
                dicParam["ASSIGN_STATE"] = "0";
            }

            // The generated GUID is used only by the non-app mode below. App mode writes
            // SYS_GUID() from Oracle instead, so after that mode dicParam does not hold the stored
            // control id.
            if (!dicParam.ContainsKey("NEW_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["NEW_UPDATE_CONTROL_ID"].ToString()))
            {
                dicParam["NEW_UPDATE_CONTROL_ID"] = Guid.NewGuid().ToString();
            }
            int iRowback = 0;
            if (dicParam.ContainsKey(StaticConstant.PARA_APP_FLAG) && dicParam[StaticConstant.PARA_APP_FLAG] == "1")
            {
                 // App mode always sets CONTRACT_PRICE equal to FACT_PRICE and forces IS_ENABLE to
                 // '1'. Unlike the header update, the WHERE clause has no IS_ENABLE filter, so a
                 // disabled detail row can be updated and re-enabled.
                 iRowback = SqlQueryParser.Update(
                                            @"UPDATE T_VE_BU_SALE_ORDER_D 
                  SET
                  SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*销售子单ID*/,
                  SALE_ORDER_ID = @SALE_ORDER_ID/*销售单ID*/ ,
                  SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE/*销售子订单号*/,
                  CAR_ID = @CAR_ID/*车籍ID*/,
                  VIN = @VIN/*VIN码*/ ,
                  FACT_PRICE = @FACT_PRICE/*实际销售价*/,
                  CONTRACT_PRICE = @FACT_PRICE, /*合同金额*/
                  ADVICE_PRICE = @ADVICE_PRICE/*建议销售价*/ ,
                  LOAN_BANK_CODE = @LOAN_BANK_CODE/*按揭银行编码*/,
                  LOAN_POUNDAGE = @LOAN_POUNDAGE/*按揭手续费*/,
                  LOAN_BANK_PAY = @LOAN_BANK_PAY/*按揭手首付*/,
                  LOAN_AMOUNT = @LOAN_AMOUNT/*按揭款*/,
                  SALE_ORDER_STATE = @SALE_ORDER_STATE/*子订单状态*/ ,
                  PRE_DELIVER_DATE = TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD')/*预交车日期*/,
                  SALE_CONTRACT_CODE = @SALE_CONTRACT_CODE/*合同编码*/ ,
                  MODIFIER = @USER_ID/*最后更新人员*/,
                  LAST_UPDATED_DATE =SYSDATE /*最后更新时间*/,
                  IS_ENABLE = '1'/*是否可用*/ ,
                  UPDATE_CONTROL_ID =SYS_GUID()/*并发控制字段*/ 
                  WHERE
                   1=1
                   AND SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*销售子单ID*/ 
                  AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_DETAIL/*并发控制字段*/ "
                                              , dicParam
                                              , tran
                                              , "SALE_ORDER_D_ID"
                                              , "SALE_ORDER_ID"
                                              , "SUB_SALE_ORDER_CODE"
                                              , "CAR_ID"
                                              , "VIN"
                                              , "FACT_PRICE"
                                              , "ADVICE_PRICE"
                                              , "LOAN_BANK_CODE"
                                              , "LOAN_POUNDAGE"
                                              , "LOAN_BANK_PAY"
                                              , "LOAN_AMOUNT"
                                              , "SALE_ORDER_STATE"
                                              , "PRE_DELIVER_DATE"
                                              , "SALE_CONTRACT_CODE"
                                              , "USER_ID"
                                              , "UPDATE_CONTROL_ID_DETAIL");
                // Zero rows means the SALE_ORDER_D_ID was not found or its UPDATE_CONTROL_ID
                // differs from UPDATE_CONTROL_ID_DETAIL.
                if (iRowback < 1)
                    throw new ConcurrencyException("更新销售订单失败！");
            }
            else
            {
                // Builds the SET clause the same way as the header update: each present, non-null
                // key adds "col = @col," and the fixed tail closes the list.
                StringBuilder sbSql = new StringBuilder(@"UPDATE T_VE_BU_SALE_ORDER_D SET ");
                IDictionary<string, string> param = new Dictionary<string, string>();
                if (dicParam.ContainsKey("CAR_ID") && null != dicParam["CAR_ID"])
                {
                    sbSql.Append(@" CAR_ID = @CAR_ID,");
                    param.Add("CAR_ID", dicParam["CAR_ID"]);
                }
                // CAR_CONFIG_ID brings CAR_COLOR_ID and CAR_INCOLOR_ID along unconditionally, so a
                // caller that changes the configuration must also supply both colours or the
                // indexer throws.
                if (dicParam.ContainsKey("CAR_CONFIG_ID") && null != dicParam["CAR_CONFIG_ID"])
                {
                    sbSql.Append(@" CAR_CONFIG_ID = @CAR_CONFIG_ID,");
                    param.Add("CAR_CONFIG_ID", dicParam["CAR_CONFIG_ID"]);
                    sbSql.Append(@" CAR_COLOR_ID = @CAR_COLOR_ID,");
                    param.Add("CAR_COLOR_ID", dicParam["CAR_COLOR_ID"]);
                    sbSql.Append(@" CAR_INCOLOR_ID = @CAR_INCOLOR_ID,");
                    param.Add("CAR_INCOLOR_ID", dicParam["CAR_INCOLOR_ID"]);
                }
                if (dicParam.ContainsKey("VIN") && null != dicParam["VIN"])
                {
                    sbSql.Append(@" VIN = @VIN,");
                    param.Add("VIN", dicParam["VIN"]);
                }
                // ASSIGN_DATE is stamped with the database time only when IS_NEW_ASSIGN equals
                // "1"; no parameter is needed for it.
                if (ObjectExtentions.SafeGet(dicParam, "IS_NEW_ASSIGN") == "1")
                {
                    sbSql.Append(@" ASSIGN_DATE = SYSDATE,");
                }
                if (dicParam.ContainsKey("FACT_PRICE") && null != dicParam["FACT_PRICE"])
                {
                    sbSql.Append(@" FACT_PRICE = @FACT_PRICE,");
                    param.Add("FACT_PRICE", dicParam["FACT_PRICE"]);
                }
                if (dicParam.ContainsKey("CONTRACT_PRICE") && null != dicParam["CONTRACT_PRICE"])
                {
                    sbSql.Append(@"  CONTRACT_PRICE= @CONTRACT_PRICE,");
                    param.Add("CONTRACT_PRICE", dicParam["CONTRACT_PRICE"]);
                }
                // Unlike the other optional columns, PRE_DESPOIST is skipped when it is blank or
                // whitespace, not only when it is null.
                if (dicParam.ContainsKey("PRE_DESPOIST") && !string.IsNullOrWhiteSpace(dicParam["PRE_DESPOIST"]))
                {
                    sbSql.Append(@"  PRE_DESPOIST= @PRE_DESPOIST,");
                    param.Add("PRE_DESPOIST", dicParam["PRE_DESPOIST"]);
                }
                if (dicParam.ContainsKey("ADVICE_PRICE") && null != dicParam["ADVICE_PRICE"])
                {
                    sbSql.Append(@"  ADVICE_PRICE= @ADVICE_PRICE,");
                    param.Add("ADVICE_PRICE", dicParam["ADVICE_PRICE"]);
                }
                if (dicParam.ContainsKey("LOAN_BANK_CODE") && null != dicParam["LOAN_BANK_CODE"])
                {
                    sbSql.Append(@"  LOAN_BANK_CODE= @LOAN_BANK_CODE,");
                    param.Add("LOAN_BANK_CODE", dicParam["LOAN_BANK_CODE"]);
                }
                if (dicParam.ContainsKey("LOAN_POUNDAGE") && null != dicParam["LOAN_POUNDAGE"])
                {
                    sbSql.Append(@"  LOAN_POUNDAGE= @LOAN_POUNDAGE,");
                    param.Add("LOAN_POUNDAGE", dicParam["LOAN_POUNDAGE"]);
                }
                if (dicParam.ContainsKey("LOAN_BANK_PAY") && null != dicParam["LOAN_BANK_PAY"])
                {
                    sbSql.Append(@"  LOAN_BANK_PAY= @LOAN_BANK_PAY,");
                    param.Add("LOAN_BANK_PAY", dicParam["LOAN_BANK_PAY"]);
                }
                if (dicParam.ContainsKey("LOAN_AMOUNT") && null != dicParam["LOAN_AMOUNT"])
                {
                    sbSql.Append(@"  LOAN_AMOUNT= @LOAN_AMOUNT,");
                    param.Add("LOAN_AMOUNT", dicParam["LOAN_AMOUNT"]);
                }
                if (dicParam.ContainsKey("SALE_ORDER_STATE") && null != dicParam["SALE_ORDER_STATE"])
                {
                    sbSql.Append(@"  SALE_ORDER_STATE= @SALE_ORDER_STATE,");
                    param.Add("SALE_ORDER_STATE", dicParam["SALE_ORDER_STATE"]);
                }
                if (dicParam.ContainsKey("PRE_DELIVER_DATE") && null != dicParam["PRE_DELIVER_DATE"])
                {
                    sbSql.Append(@"  PRE_DELIVER_DATE=TO_DATE(@PRE_DELIVER_DATE, 'YYYY-MM-DD'),");
                    param.Add("PRE_DELIVER_DATE", dicParam["PRE_DELIVER_DATE"]);
                }
                if (dicParam.ContainsKey("SALE_CONTRACT_CODE") && null != dicParam["SALE_CONTRACT_CODE"])
                {
                    sbSql.Append(@"  SALE_CONTRACT_CODE= @SALE_CONTRACT_CODE,");
                    param.Add("SALE_CONTRACT_CODE", dicParam["SALE_CONTRACT_CODE"]);
                }
                if (dicParam.ContainsKey("DELIVERY_DLR_ID") && null != dicParam["DELIVERY_DLR_ID"])
                {
                    sbSql.Append(@"  DELIVERY_DLR_ID= @DELIVERY_DLR_ID,");
                    param.Add("DELIVERY_DLR_ID", dicParam["DELIVERY_DLR_ID"]);
                }
                if (dicParam.ContainsKey("DELIVERY_FAC_HW_CODE") && null != dicParam["DELIVERY_FAC_HW_CODE"])
                {
                    sbSql.Append(@"  DELIVERY_FAC_HW_CODE= @DELIVERY_FAC_HW_CODE,");
                    param.Add("DELIVERY_FAC_HW_CODE", dicParam["DELIVERY_FAC_HW_CODE"]);
                }
                if (dicParam.ContainsKey("REPLACE_CAR_BRAND") && null != dicParam["REPLACE_CAR_BRAND"])
                {
                    sbSql.Append(@"  REPLACE_CAR_BRAND= @REPLACE_CAR_BRAND,");
                    param.Add("REPLACE_CAR_BRAND", dicParam["REPLACE_CAR_BRAND"]);
                }
                if (dicParam.ContainsKey("REPLACE_CAR_NO") && null != dicParam["REPLACE_CAR_NO"])
                {
                    sbSql.Append(@"  REPLACE_CAR_NO= @REPLACE_CAR_NO,");
                    param.Add("REPLACE_CAR_NO", dicParam["REPLACE_CAR_NO"]);
                }
                if (dicParam.ContainsKey("REPLACE_VIN") && null != dicParam["REPLACE_VIN"])
                {
                    sbSql.Append(@"  REPLACE_VIN= @REPLACE_VIN,");
                    param.Add("REPLACE_VIN", dicParam["REPLACE_VIN"]);
                }
                if (dicParam.ContainsKey("REPLACE_CONTRACT_CODE") && null != dicParam["REPLACE_CONTRACT_CODE"])
                {
                    sbSql.Append(@"  REPLACE_CONTRACT_CODE= @REPLACE_CONTRACT_CODE,");
                    param.Add("REPLACE_CONTRACT_CODE", dicParam["REPLACE_CONTRACT_CODE"]);
                }
                // In this mode MODIFIER is written only when the caller passes a MODIFIER key. The
                // required USER_ID is not written to the row here.
                if (dicParam.ContainsKey("MODIFIER") && null != dicParam["MODIFIER"])
                {
                    sbSql.Append(@"  MODIFIER= @MODIFIER,");
                    param.Add("MODIFIER", dicParam["MODIFIER"]);
                }
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && null != dicParam["CAR_BRAND_CODE"])
                {
                    sbSql.Append(@"  CAR_BRAND_CODE= @CAR_BRAND_CODE,");
                    param.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
                }
                // Here the parameter named UPDATE_CONTROL_ID carries the new value from
                // NEW_UPDATE_CONTROL_ID, and the value read earlier is matched through
                // UPDATE_CONTROL_ID_DETAIL. LAST_UPDATED_DATE has no trailing comma because it
                // ends the SET list. Example: new "b2…" and old "a1…" give SET
                // ...UPDATE_CONTROL_ID='b2…' WHERE ... UPDATE_CONTROL_ID='a1…'.
                sbSql.Append(@"  UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID,");
                param.Add("UPDATE_CONTROL_ID", dicParam["NEW_UPDATE_CONTROL_ID"]);
                sbSql.Append(@"  LAST_UPDATED_DATE=SYSDATE");

                sbSql.Append(@" WHERE SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
                param.Add("SALE_ORDER_D_ID", dicParam["SALE_ORDER_D_ID"]);

                sbSql.Append(@" AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_DETAIL");
                param.Add("UPDATE_CONTROL_ID_DETAIL", dicParam["UPDATE_CONTROL_ID_DETAIL"]);

                iRowback = SqlQueryParser.Update(sbSql.ToString(), param, tran);
                // A concurrency failure here carries no message, unlike app mode.
                if (!(iRowback > 0))
                {
                    throw new ConcurrencyException();//并发控制异常
                }
            }
            // Returns the affected row count, which is at least 1 whenever the method returns.
            return iRowback;
        }

    /// <summary>
        /// 根据销售子订单ID查询子订单明细根据
        /// </summary>
        /// <param name="dicParam">子订单ID(SALE_ORDER_D_ID),VIN</param>
        /// <returns>满足条件的销售子单的明细</returns>
        public DataTable QuerySaleOrderD(IDictionary<string, string> dicParam)
        {
            // Joins each detail row to its header so the result also carries the header's
            // SALE_TYPE_ID next to every D column.
            SqlQueryParser objParser = new SqlQueryParser();
            objParser.Sql(@"SELECT D.*,M.SALE_TYPE_ID FROM  T_VE_BU_SALE_ORDER_D D
INNER JOIN T_VE_BU_SALE_ORDER M ON M.SALE_ORDER_ID=D.SALE_ORDER_ID
                        WHERE 1=1 ");
            // Each optional filter is registered against the dictionary key of the same name. The
            // leading "WHERE 1=1" lets every fragment start with AND, whichever filters end up in
            // the query.
            objParser.Sql("SALE_ORDER_D_ID", "   AND D.SALE_ORDER_D_ID=@SALE_ORDER_D_ID", DbDataType.String);
            objParser.Sql("VIN", "   AND D.VIN=@VIN", DbDataType.String);
            objParser.Sql("SALE_ORDER_STATE", "  AND D.SALE_ORDER_STATE=@SALE_ORDER_STATE", DbDataType.String);
            objParser.Sql("ABNORMAL_TYPE", "   AND D.ABNORMAL_TYPE=@ABNORMAL_TYPE", DbDataType.String);

            return objParser.Query(dicParam, null);
        }

        /// <summary>
        /// 销售退款表，插入数据
        /// </summary>
        public int AddSaleOrderReturn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts one sale-return record from dicParam inside the caller's transaction; this
            // method does not validate tran or dicParam. USER_NAME fills both CREATOR and
            // MODIFIER, APPLY_DATE takes the database time, and RETURNED_TOTAL starts at 0 because
            // nothing has been refunded yet.
            int iRowback = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_RETURN_ORDER
              (
              SALE_ORDER_RETRUN_ID   ,/*销退申请单ID 销售申请单ID*/
              SALE_ORDER_RETURN_CODE   ,/*销退申请单号*/
              SALE_ORDER_TYPE   ,/*退订类型  值列表:VE0031*/
              SALE_ORDER_REASON   ,/*销退原因  值列表VE0032*/
              SALE_ORDER_NOTE   ,/*销退说明*/
              SALE_ORDER_FEE   ,/*销退金额*/
              RETURN_BUY_AMOUNT   ,/*退订购车费*/
              RETURN_STATE   ,/*退订状态  值列表：VE0033*/
              ORDER_DLR_ID   ,/*下单专营店*/
              DELIVERY_DLR_ID   ,/*交车专营店*/
              DLR_POINT_AMOUNT   ,/*DLR积分金额*/
              FACTORY_POINT_AMOUNT   ,/*主机厂积分金额*/
              CONSUME_CARD_AMOUNT   ,/*会员卡消费金额*/
              DISPOSAL_AMOUNT   ,/*罚金*/
              CREATOR   ,/*创建人*/
              MODIFIER   ,/*最后更新人员*/
              BUY_CUST_ID   ,/*客户ID*/
              SALE_EMP_ID   ,/*销售顾问ID*/
              APPLY_DATE   ,/*申请时间*/
              VIN   ,/*VIN码*/
              CAR_CONFIG_ID   ,/*车型配置ID*/
              CAR_COLOR_ID   ,/*车身颜色ID*/
              CAR_INCOLOR_ID   ,/*内饰颜色ID*/
              CAR_BRAND_CODE   ,/*车辆品牌编码  品牌编码*/
              RETURNED_TOTAL   ,/*已退金额  已退还给客户的金额*/
              SALE_ORDER_D_ID   /*销售子单ID  销售子单ID,T_VE_BU_SALE_ORDER_D*/
              )
              VALUES
              (
              @SALE_ORDER_RETRUN_ID,/*销退申请单ID 销售申请单ID*/
              @SALE_ORDER_RETURN_CODE,/*销退申请单号*/
              @SALE_ORDER_TYPE,/*退订类型  值列表:VE0031*/
              @SALE_ORDER_REASON,/*销退原因  值列表VE0032*/
              @SALE_ORDER_NOTE,/*销退说明*/
              @SALE_ORDER_FEE,/*销退金额*/
              @RETURN_BUY_AMOUNT,/*退订购车费*/
              @RETURN_STATE,/*退订状态  值列表：VE0033*/
              @ORDER_DLR_ID,/*下单专营店*/
              @DELIVERY_DLR_ID,/*交车专营店*/
              @DLR_POINT_AMOUNT,/*DLR积分金额*/
              @FACTORY_POINT_AMOUNT,/*主机厂积分金额*/
              @CONSUME_CARD_AMOUNT,/*会员卡消费金额*/
              @DISPOSAL_AMOUNT,/*罚金*/
              @USER_NAME,/*创建人*/
              @USER_NAME,/*最后更新人员*/
              @BUY_CUST_ID,/*客户ID*/
              @SALE_EMP_ID,/*销售顾问ID*/
              SYSDATE,/*申请时间*/
              @VIN,/*VIN码*/
              @CAR_CONFIG_ID,/*车型配置ID*/
              @CAR_COLOR_ID,/*车身颜色ID*/
              @CAR_INCOLOR_ID,/*内饰颜色ID*/
              @CAR_BRAND_CODE,/*车辆品牌编码  品牌编码*/
              0 ,/*已退金额  已退还给客户的金额*/
              @SALE_ORDER_D_ID/*销售子单ID  销售子单ID,T_VE_BU_SALE_ORDER_D*/
              )"
                                     , dicParam
                                     , tran
                                     , "SALE_ORDER_RETRUN_ID"
                                     , "SALE_ORDER_RETURN_CODE"
                                     , "SALE_ORDER_TYPE"
                                     , "SALE_ORDER_REASON"
                                     , "SALE_ORDER_NOTE"
                                     , "SALE_ORDER_FEE"
                                     , "RETURN_BUY_AMOUNT"
                                     , "RETURN_STATE"
                                     , "ORDER_DLR_ID"
                                     , "DELIVERY_DLR_ID"
                                     , "DLR_POINT_AMOUNT"
                                     , "FACTORY_POINT_AMOUNT"
                                     , "CONSUME_CARD_AMOUNT"
                                     , "DISPOSAL_AMOUNT"
                                     , "USER_NAME"
                                     , "BUY_CUST_ID"
                                     , "SALE_EMP_ID"
                                     , "VIN"
                                     , "CAR_CONFIG_ID"
                                     , "CAR_COLOR_ID"
                                     , "CAR_INCOLOR_ID"
                                     , "CAR_BRAND_CODE"
                                     , "SALE_ORDER_D_ID");
            // An insert that reports no row raises a plain Exception, not ConcurrencyException, so
            // callers that catch only the concurrency type will not catch it.
            if (!(iRowback > 0))
            {
                throw new Exception("数据有更改，请重新查询.");
            }
            return iRowback;
        }

        /// <summary>
        /// Sets SALE_PRICE to 0 on every T_MDM_DLR_CAR_SALE row with this VIN. The count is
        /// returned without a check, so a VIN with no sale row returns 0 without an exception and
        /// the caller must test it.
        /// </summary>
        public int UpdateSaleCarBySaleReturn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            int iRowback = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SALE /*M017_销售车辆动态信息*/
                 SET SALE_PRICE        = 0 /*销售价格*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP,
                     MODIFIER          = @USER_ID /*最后更新人员*/
               WHERE VIN = @VIN",
                           dicParam, tran, "USER_ID", "VIN");
            return iRowback;
        }
        /// <summary>
        /// Releases the car's assignment in dealer stock: ASSIGN_STATE goes to '0' and the linked
        /// order code is cleared for every row with this VIN. Unlike the sale-car update, no
        /// matching row raises ConcurrencyException.
        /// </summary>
        public int UpdateStoreCarBySaleReturn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            int iRowback = SqlQueryParser.Update(@" UPDATE T_MDM_DLR_CAR_STORE SET ASSIGN_STATE = '0' /*配车状态*/
               , ASSIGN_ORDER_CODE = NULL /*配车关联单号*/
               , LAST_UPDATED_DATE = SYSTIMESTAMP, MODIFIER = @USER_ID /*最后更新人员*/
               WHERE 1=1 AND VIN = @VIN",
                                                    dicParam, tran,
                                                    "USER_ID",
                                                    "VIN");
            if (!(iRowback > 0))
            {
                throw new ConcurrencyException();//并发控制异常
            }
            return iRowback;
        }
    }
}
