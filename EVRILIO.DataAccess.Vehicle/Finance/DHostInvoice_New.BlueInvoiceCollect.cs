/*
 * Stages invoice applications and discount orders into temporary tables under one control ID per
 * run, then groups the staged rows and passes each group to ExeCollectInvoice_NEW inside its own
 * transaction. The staging helpers must run before the grouping queries, because every later query
 * filters on the same UPDATE_CONTROL_ID that the helpers write. Each helper first purges old
 * temporary rows without a transaction, then inserts the rows for every listed ID inside one
 * transaction, and returns the control ID on success or an empty string on failure.
 * ExeCollectBlueInvoice groups discount-type applications by customer, brand and creator, while
 * ExeCollectInvoice_Single reads rows already staged under a control ID it is given and collects
 * each one separately. Both report their outcome in a dictionary keyed by MessageType entries.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 开票申请新
    /// </summary>
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 执行汇总开票(蓝票)
        /// </summary>
        /// <param name="dicParam">The dic param.</param>
        public IDictionary<string, object> ExeCollectBlueInvoice(IDictionary<string, string> dicParam)
        {
            var connectString = string.Empty;
            IDictionary<string, object> result = new Dictionary<string, object>();
            // These reads run before the try block, so a missing INV_APPLY_M_ID_LIST, DIS_ID_LIST
            // or INVOICETYPE key throws KeyNotFoundException straight to the caller instead of
            // being turned into a result dictionary.
            string INV_APPLY_M_ID_LIST = dicParam["INV_APPLY_M_ID_LIST"].ToString().Trim();
            string DIS_ID_LIST = dicParam["DIS_ID_LIST"].ToString().Trim();

            // Blank lists on both sides mean there is nothing to collect, so the method returns
            // flag 0 with a user message and touches no table.
            if ((INV_APPLY_M_ID_LIST == string.Empty) && (DIS_ID_LIST == string.Empty))
            {
                result.Add(MessageType.消息返回标记, 0);
                result.Add(MessageType.用户提醒信息, "无汇总记录！");
                return result;
            }
            string INVOICETYPE = dicParam["INVOICETYPE"].ToString().Trim();
            //发票申请类型为4折扣单时才运行此方法
            if (INVOICETYPE != "4")
            {
                result.Add(MessageType.消息返回标记, 0);
                result.Add(MessageType.用户提醒信息, "只有开票申请单类型为4 折扣单汇总开票才可以运行此方法！");
                return result;
            }
            DbTransaction tran = null;
            string strErrorInfo = string.Empty;
            string mySql = string.Empty;

            try
            {
                var returnValue = 0;
                //获取唯一控制码
                var guid = StringHelper.GetGUID();
                IDictionary<string, string> dicParamTemp = new Dictionary<string, string>();
                dicParamTemp["UPDATE_CONTROL_ID"] = guid;
                //1S 产生中间数据,转入到WX_B_YN_A汇总临时表中
                string strGuid = GetSqlByAddAppID_BLUE(INV_APPLY_M_ID_LIST, guid);
                // The staging helper returns the control ID only if it processed at least one
                // non-blank application ID, so an empty or all-blank INV_APPLY_M_ID_LIST also ends
                // here, even when discount IDs are given.
                if (strGuid == string.Empty)
                {
                    throw new Exception("产生发票汇总中间数据异常");
                }

                //2S 产生折扣单中间数据,转入到WX_B_YN_A到汇总临时表中
                string strGuid_DIS = GetSqlByDiscountID_Blue(DIS_ID_LIST, guid);
                // An empty result is accepted when no discount IDs were supplied, so a run with
                // applications but no discount orders can continue.
                if ((strGuid_DIS == string.Empty) && (DIS_ID_LIST.Trim() != string.Empty))
                {
                    throw new Exception("产生折扣单中间数据异常");
                }

                // Only zero-amount type-4 rows staged in this run define which customer, brand and
                // creator groups are processed; DISTINCT collapses, for example, three such
                // applications of one customer and brand into a single loop pass.
                string strSql = @"SELECT DISTINCT CUST_ID,CUST_TYPE,CAR_BRAND_CODE,INVOICE_APPLY_TYPE,CREATOR AS DLR_ACCOUNT_CODE
                      FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE INV_APPLY_AMOUNT=0 AND INVOICE_APPLY_TYPE='4' AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                // The UNIQUE_FLAG entry of the caller's dictionary is passed through to the query
                // helper and is copied again into dicParamTemp2 of each collect call below.
                DataTable dtAllDlr = DBVairable.QueryDataByVairable(strSql, dicParamTemp, dicParam[StaticConstant.UNIQUE_FLAG].ToString());

                if (dtAllDlr == null)
                {
                    throw new Exception("获取专营店信息失败");
                }

                // Each group is handled independently, and the groups that reach
                // ExeCollectInvoice_NEW each commit in their own transaction.
                for (int i = 0; i < dtAllDlr.Rows.Count; i++)
                {
                    string CUST_ID = dtAllDlr.Rows[i]["CUST_ID"].ToString().Trim();
                    string CUST_TYPE = dtAllDlr.Rows[i]["CUST_TYPE"].ToString().Trim();
                    string CAR_BRAND_CODE = dtAllDlr.Rows[i]["CAR_BRAND_CODE"].ToString().Trim();
                    string DLR_ACCOUNT_CODE = dtAllDlr.Rows[i]["DLR_ACCOUNT_CODE"].ToString().Trim();
                    string INVOICE_APPLY_TYPE = dtAllDlr.Rows[i]["INVOICE_APPLY_TYPE"].ToString().Trim();


                    // dicParamTemp1 filters the staged application table by customer, type, brand
                    // and creator; dicParamTemp2 filters the discount and limit tables, where the
                    // customer ID is matched against DLR_ID.
                    IDictionary<string, string> dicParamTemp1 = new Dictionary<string, string>();
                    dicParamTemp1["CUST_ID"] = CUST_ID;
                    dicParamTemp1["CUST_TYPE"] = CUST_TYPE;
                    dicParamTemp1["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                    dicParamTemp1["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                    dicParamTemp1["INVOICE_APPLY_TYPE"] = INVOICE_APPLY_TYPE;
                    dicParamTemp1["UPDATE_CONTROL_ID"] = guid;

                    IDictionary<string, string> dicParamTemp2 = new Dictionary<string, string>();
                    dicParamTemp2["DLR_ID"] = CUST_ID;
                    dicParamTemp2["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                    dicParamTemp2["UPDATE_CONTROL_ID"] = guid;

                    // 3计算专营店的折扣单金额总和以及该专营店的开票限制

                    decimal InvoiceLimit = new decimal(0); //专营店开票金额
                    string strInvoiceItem = "选装件";//开票内容
                    decimal totalDiscountAmount = new decimal(0); //专营店INVOICE_APPLY_TYPE折扣单汇总金额
                    decimal totalInvoiceAMount = new decimal(0);  //专营店发票申请总和
                    decimal transportCost = new decimal(0);       //专营店运费

                    // Groups whose customer type is anything other than "A" are skipped entirely:
                    // no query, no transaction, no collect call.
                    if (CUST_TYPE == "A")
                    {
                        //3.1 获取折扣单信息
                        SqlQueryParser parser = new SqlQueryParser();
                        // NVL around SUM makes the query return one row holding 0 even when
                        // nothing matches, which is why Rows[0] below can be read without a count
                        // check.
                        parser.Sql("SELECT NVL(SUM(DISCOUNT_AMOUNT),0) TOTALAMT FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1 ");
                        parser.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.VARCHAR);
                        parser.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.VARCHAR);
                        parser.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VARCHAR);
                        parser.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.VARCHAR);
                        var dtDiscount = parser.Query(dicParamTemp2);
                        if (dtDiscount == null)
                        {
                            throw new Exception("获取专营店折扣单总金额失败");
                        }
                        totalDiscountAmount = decimal.Parse(dtDiscount.Rows[0]["TOTALAMT"].ToString());

                        //3.2 获取专营店INVOICE_APPLY_TYPE发票申请与专营店开票限制
                        parser = new SqlQueryParser();
                        // The stored limit is multiplied by 10000 in SQL, so a stored
                        // INVOICE_AMOUNT of 5 arrives here as 50000; a NULL limit becomes 0.
                        parser.Sql(@" SELECT NVL(INVOICE_AMOUNT,0) * 10000 AS INVOICE_AMOUNT,INVOICE_ITEM FROM T_VE_DB_DLR_INVO_LIMIT WHERE IS_ENABLE='1' ");
                        parser.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.VARCHAR);
                        parser.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VARCHAR);

                        dtDiscount = parser.Query(dicParamTemp2);

                        if (dtDiscount == null)
                        {
                            throw new Exception("获取专营店开票金额限制失败");
                        }
                        // A dealer with no enabled limit row keeps InvoiceLimit at 0 and the
                        // default invoice item.
                        if (dtDiscount.Rows.Count >= 1)
                        {
                            //开票限制
                            if (!(dtDiscount.Rows[0]["INVOICE_AMOUNT"] is DBNull))
                            {
                                InvoiceLimit = decimal.Parse(dtDiscount.Rows[0]["INVOICE_AMOUNT"].ToString());
                            }
                            //票据限制
                            if (!(dtDiscount.Rows[0]["INVOICE_ITEM"] is DBNull))
                            {
                                strInvoiceItem = dtDiscount.Rows[0]["INVOICE_ITEM"].ToString();
                            }

                        }
                        // When the staged discount sum is zero the group is skipped and no
                        // transaction is opened.
                        if (totalDiscountAmount != new decimal(0))
                        {
                            string strINVMID = string.Empty;
                            //3.3 获取该专营店的折扣单申请单信息
                            parser = new SqlQueryParser();
                            // The extra fixed INVOICE_APPLY_TYPE IN ('4') clause restricts the
                            // rows to discount-type applications.
                            parser.Sql(@"SELECT INV_APPLY_M_ID,NVL(INV_APPLY_AMOUNT,0) INV_APPLY_AMOUNT,NVL(TRANSPORT_COST,0) TRANSPORT_COST FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 ");
                            parser.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.VARCHAR);
                            parser.Sql(@" AND INVOICE_APPLY_TYPE IN ('4') ");
                            parser.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.VARCHAR);
                            parser.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.VARCHAR);
                            parser.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VARCHAR);
                            parser.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.VARCHAR);
                            parser.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.VARCHAR);
                            var dtApltInv = parser.Query(dicParamTemp1);
                            if (dtApltInv == null)
                            {
                                throw new Exception("获取专营店发票申请单失败");
                            }
                            // Builds a comma-separated ID list and running totals; for example
                            // rows 101 (amount 300, freight 20) and 102 (amount 0, freight 0) give
                            // "101,102", 300 and 20.
                            for (int j = 0; j < dtApltInv.Rows.Count; j++)
                            {
                                strINVMID = strINVMID + (strINVMID == string.Empty ? "" : ",") + dtApltInv.Rows[j]["INV_APPLY_M_ID"].ToString().Trim();
                                totalInvoiceAMount += decimal.Parse(dtApltInv.Rows[j]["INV_APPLY_AMOUNT"].ToString());
                                transportCost += decimal.Parse(dtApltInv.Rows[j]["TRANSPORT_COST"].ToString());
                            }
                            //3.4 获取该专营店的折扣单
                            decimal totalDisAmount = 0;
                            string strDisorderID = string.Empty;
                            parser = new SqlQueryParser();
                            parser.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1 ");
                            parser.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.VARCHAR);
                            parser.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.VARCHAR);
                            parser.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VARCHAR);
                            var dtDisorder = parser.Query(dicParamTemp2);
                            if (dtDisorder == null)
                            {
                                throw new Exception("获取专营店折扣单失败");
                            }

                            // Same joining rule as for the applications: orders 7 and 9 become
                            // "7,9", and an empty table leaves strDisorderID empty.
                            for (int j = 0; j < dtDisorder.Rows.Count; j++)
                            {
                                totalDisAmount += decimal.Parse(dtDisorder.Rows[j]["DISCOUNT_AMOUNT"].ToString());
                                string strdisOderTemp = dtDisorder.Rows[j]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                strDisorderID = strDisorderID + (strDisorderID == string.Empty ? "" : ",") + strdisOderTemp;
                            }
                            //3.5如果找到了专营店的折扣单,则生成发票汇总
                            if (strDisorderID != string.Empty)
                            {
                                // The transaction is opened only when discount orders were found,
                                // so ExeCollectInvoice_NEW always runs inside a live transaction.
                                tran = Gateway.Default.BeginTransaction();

                                // Amounts are passed as strings using decimal.ToString of the
                                // current culture, and COLLECT_TYPE carries the INVOICETYPE, which
                                // is "4" after the check above.
                                IDictionary<string, string> dicParam2 = new Dictionary<string, string>();
                                dicParam2["COLLECT_TYPE"] = dicParam["INVOICETYPE"];
                                dicParam2["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                                dicParam2["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                                dicParam2["USER_ID"] = dicParam["USER_ID"];
                                dicParam2["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                                dicParam2["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                                dicParam2["INV_APPLY_M_ID_LIST"] = strINVMID;
                                dicParam2["DISORDER_LIST"] = strDisorderID;
                                dicParam2["INV_AMOUNT"] = totalInvoiceAMount.ToString();
                                dicParam2["RET_AMOUNT"] = totalDisAmount.ToString();
                                dicParam2["TRANSPORT_COST"] = transportCost.ToString();
                                dicParam2[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];

                                // Any exception from the collect call jumps to the catch block,
                                // which rolls back this group's transaction while earlier groups
                                // stay committed.
                                ExeCollectInvoice_NEW(tran, dicParam2);

                                // After commit the transaction is disposed and the reference
                                // cleared so the catch and finally blocks do not roll back or
                                // dispose it a second time.
                                tran.Commit();
                                tran.Dispose();
                                tran = null;
                            }
                        }
                    }
                }
                // The caller's dictionary is emptied only on success; on failure it keeps its
                // keys.
                dicParam.Clear();
                // The success flag is the string "1", while the early returns above store the
                // integer 0, so callers reading the flag get different value types.
                result.Add(MessageType.消息返回标记, "1");
                result.Add(MessageType.用户提醒信息, "汇总成功！");
                return result;
            }
            catch (Exception exp)
            {
                if (tran != null)
                {
                    tran.Rollback();
                }
                // The partly filled result dictionary is handed to
                // ExceptionHelper.ExceptioinManage, whose return value becomes the method's
                // result.
                return ExceptionHelper.ExceptioinManage(exp, result);
            }
            finally
            {
                if (tran != null)
                {
                    tran.Dispose();
                }
            }
        }

        /// <summary>
        /// 单独开票.
        /// </summary>
        /// <param name="dicParam">dic param</param>
        /// <param name="guid">The GUID.</param>
        /// <returns>IDictionary&lt;System.String, System.Object&gt;.</returns>
        /// <exception cref="DataAccessException"></exception>
        public IDictionary<string, object> ExeCollectInvoice_Single(IDictionary<string, string> dicParam, string guid)
        {
            var connectString = string.Empty;
            IDictionary<string, object> result = new Dictionary<string, object>();

            // These checks sit outside the try block, so a missing or empty customer ID or invoice
            // type throws DataAccessException to the caller.
            if (!dicParam.ContainsKey("CUST_ID") || string.IsNullOrEmpty(dicParam["CUST_ID"]))
            {
                throw new DataAccessException("客户ID为空");
            }

            if (!dicParam.ContainsKey("INVOICE_APPLY_TYPE") || string.IsNullOrEmpty(dicParam["INVOICE_APPLY_TYPE"]))
            {
                throw new DataAccessException("发票类型为空");
            }

            DbTransaction tran = null;
            string strErrorInfo = string.Empty;
            string mySql = string.Empty;

            try
            {
                var returnValue = 0;
                //获取唯一控制码
                var guid2 = guid;
                // The control ID is written into the caller's own dictionary so the
                // UPDATE_CONTROL_ID condition below can read it from the same parameter set.
                dicParam["UPDATE_CONTROL_ID"] = guid2;

                SqlQueryParser querySql = new SqlQueryParser();
                // Reads rows that must already have been staged under guid, filtered by the
                // customer, type, brand and creator values taken from the caller's dictionary.
                querySql.Sql(@"SELECT INV_APPLY_M_ID,INV_APPLY_AMOUNT,TRANSPORT_COST,
                       CAR_BRAND_CODE,CREATOR AS DLR_ACCOUNT_CODE FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1");

                querySql.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.VARCHAR);
                querySql.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ", DbDataType.VARCHAR);
                querySql.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ", DbDataType.VARCHAR);
                querySql.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VARCHAR);
                querySql.Condition("DLR_ACCOUNT_CODE", " AND AA.CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.VARCHAR);
                querySql.Condition("INVOICE_APPLY_TYPE", " AND AA.INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.VARCHAR);
                var dtSql = querySql.Query(dicParam);
                if (dtSql == null)
                {
                    throw new DataAccessException("单独开票查询信息失败！");
                }

                // Each staged row gets its own transaction and collect call, so three rows mean
                // three commits, and a failure on the third rolls back only that one.
                for (int i = 0; i < dtSql.Rows.Count; i++)
                {
                    tran = Gateway.Default.BeginTransaction();

                    IDictionary<string, string> dicParam2 = new Dictionary<string, string>();
                    // The single ID string is passed as INV_APPLY_M_ID_LIST, the same key used for
                    // comma-joined lists in the blue-invoice method.
                    dicParam2["INV_APPLY_M_ID_LIST"] = dtSql.Rows[i]["INV_APPLY_M_ID"].ToString();
                    dicParam2["CAR_BRAND_CODE"] = dtSql.Rows[i]["CAR_BRAND_CODE"].ToString();
                    dicParam2["DLR_ACCOUNT_CODE"] = dtSql.Rows[i]["DLR_ACCOUNT_CODE"].ToString();
                    // No discount orders take part in a single collection, so the order list is
                    // empty and the returned amount is "0".
                    dicParam2["DISORDER_LIST"] = "";
                    dicParam2["INV_AMOUNT"] = dtSql.Rows[i]["INV_APPLY_AMOUNT"].ToString();
                    dicParam2["RET_AMOUNT"] = "0";
                    dicParam2["TRANSPORT_COST"] = dtSql.Rows[i]["TRANSPORT_COST"].ToString();
                    // The collection span and user keys are read from the caller's dictionary
                    // inside the try block, so a missing key ends in the catch block.
                    dicParam2["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                    dicParam2["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                    dicParam2["USER_ID"] = dicParam["USER_ID"];
                    // COLLECT_TYPE comes from INVOICE_APPLY_TYPE here, not from an INVOICETYPE key
                    // as in the blue-invoice method.
                    dicParam2["COLLECT_TYPE"] = dicParam["INVOICE_APPLY_TYPE"];
                    dicParam2[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];
                    ExeCollectInvoice_NEW(tran, dicParam2);

                    tran.Commit();
                }

                dicParam.Clear();
                // The flag on success is "1", as in the method above.
                result.Add(MessageType.消息返回标记, "1");
                result.Add(MessageType.用户提醒信息, "汇总成功！");
                return result;
            }
            catch (Exception exp)
            {
                // Only the transaction assigned last is rolled back; transactions committed in
                // earlier iterations remain committed.
                if (tran != null)
                {
                    tran.Rollback();
                }
                // Unlike the blue-invoice method, the local result is not passed in, and the cast
                // uses as, so a returned object of any other type yields null.
                return ExceptionHelper.ExceptioinManage(exp) as IDictionary<string, object>;
            }
            finally
            {
                if (tran != null)
                {
                    tran.Dispose();
                }
            }
        }
        /// <summary>
        /// IBMS跳转过来申请开单时使用，此方法作废
        /// </summary>
        /// <param name="AddAPP_ID_LIST">The add APP_ID list.</param>
        /// <param name="guid">The GUID.</param>
        /// <returns>System.String.</returns>
        private string GetSqlByAddAppID(string AddAPP_ID_LIST, string guid)
        {
            var connectString = string.Empty;
            DbTransaction tran = null;

            try
            {
                // A blank control ID is replaced with a fresh GUID, and that value is what the
                // method returns, so the caller learns which ID was used.
                if (guid.Trim() == string.Empty)
                {
                    guid = StringHelper.GetGUID();
                }
                //清除中间表中昨天之前的记录
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                SqlQueryParser parser = new SqlQueryParser();
                // TRUNC(SYSDATE)-1 is midnight at the start of yesterday, so rows created at any
                // time yesterday or today are kept and older ones are deleted.
                parser.Sql(@"DELETE T_VE_BU_INV_APPLY_M_TMP WHERE CREATED_DATE<TRUNC(SYSDATE)-1");
                // The purge runs without the transaction, so it stays in effect even if the
                // inserts below are rolled back.
                parser.Update(dicParam);

                tran = Gateway.Default.BeginTransaction();
                // Blank entries from leading, trailing or doubled commas are skipped; for example
                // "1,,2," inserts rows for 1 and 2 only.
                string[] Array_AddAPP_ID = AddAPP_ID_LIST.Split(',');

                for (int i = 0; i < Array_AddAPP_ID.Length; i++)
                {
                    if (Array_AddAPP_ID[i].Trim() == string.Empty)
                    {
                        continue;
                    }

                    dicParam = new Dictionary<string, string>();
                    dicParam["INV_APPLY_M_ID"] = Array_AddAPP_ID[i].Trim();
                    dicParam["UPDATE_CONTROL_ID"] = guid;
                    parser = new SqlQueryParser();
                    parser.Sql(@"INSERT INTO T_VE_BU_INV_APPLY_M_TMP
                     (INV_APPLY_M_ID, INVOICE_APPLY_NO, INVOICE_APPLY_TYPE, RED_INV_APPLY_TYPE, 
                     DLR_ID, CUST_ID, CUST_TYPE, TRANSPORT_COST, INV_APPLY_AMOUNT, INVOICE_APPLY_STATUS, 
                      RET_AMOUNT, MODEL_NAME, CAR_BRAND_CODE, CREATOR, MODIFIER,  UPDATE_CONTROL_ID)
                        SELECT INV_APPLY_M_ID, INVOICE_APPLY_NO, INVOICE_APPLY_TYPE, RED_INV_APPLY_TYPE, 
                     DLR_ID, CUST_ID, CUST_TYPE, TRANSPORT_COST, INV_APPLY_AMOUNT, INVOICE_APPLY_STATUS, ");
                    // When the VE0254/20 lookup row is enabled with name '1', brand code '4' is
                    // stored as '1'; otherwise the brand is copied as is. CREATOR takes
                    // DLR_ACCOUNT_CODE or, when that is NULL, the account code returned by the
                    // package function.
                    parser.Sql("UPDATE_CONTROL_ID", @" RET_AMOUNT, MODEL_NAME,
                    (CASE WHEN (SELECT COUNT(1) FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V
                         WHERE V.LOOKUP_TYPE_CODE='VE0254' AND V.LOOKUP_VALUE_CODE='20' AND V.IS_ENABLE='1' AND V.LOOKUP_VALUE_NAME='1') >=1 THEN DECODE(M.CAR_BRAND_CODE,'4','1',M.CAR_BRAND_CODE)  ELSE M.CAR_BRAND_CODE END) AS CAR_BRAND_CODE,
                    NVL(DLR_ACCOUNT_CODE,PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND(CUST_ID,CAR_BRAND_CODE,'VE')), 
                    DECODE(INVOICE_APPLY_TYPE,'4','　', 
                   (SELECT V.SMALL_CAR_TYPE_CODE FROM T_VE_BU_INV_APPLY_D D,V_VE_BASE_CARTYPECONFIG V
                       WHERE V.CAR_CONFIG_ID=D.CAR_CONFIG_ID 
                    AND D.INV_APPLY_M_ID=M.INV_APPLY_M_ID AND ROWNUM<=1))  AS MODIFIER,  @UPDATE_CONTROL_ID ");
                    // Only enabled applications qualify: non-discount types in status 4, 5 or 15,
                    // and discount type 4 in status 1. An ID matching none of these inserts no row
                    // but still counts as processed.
                    parser.Sql("INV_APPLY_M_ID", @" FROM T_VE_BU_INV_APPLY_M M WHERE IS_ENABLE='1' 
                            AND ((INVOICE_APPLY_TYPE<>'4' AND INVOICE_APPLY_STATUS IN ('4','5','15')) OR (INVOICE_APPLY_TYPE='4' AND INVOICE_APPLY_STATUS='1')) AND  INV_APPLY_M_ID=@INV_APPLY_M_ID");

                    // Every insert shares the one transaction, so a single failing ID rolls back
                    // all rows of this call.
                    parser.Update(dicParam, tran);

                    // Set on each processed ID, so the control ID is returned only if at least one
                    // non-blank ID reached an insert without an exception.
                    connectString = guid;
                }
                tran.Commit();

            }
            catch (Exception)
            {
                // Any exception is swallowed and reported only as an empty string, which callers
                // compare against to detect failure.
                connectString = string.Empty;
                if (tran != null)
                {
                    tran.Rollback();
                }
            }
            finally
            {
                if (tran != null)
                {
                    tran.Dispose();
                }
            }
            return connectString;
        }

        /// <summary>
        /// Stages applications like GetSqlByAddAppID, with the same purge, status filter and brand
        /// mapping, but CREATOR comes from the package function first, and MODIFIER is copied
        /// unchanged instead of derived.
        /// </summary>
        private string GetSqlByAddAppID_BLUE(string AddAPP_ID_LIST, string guid)
        {
            var connectString = string.Empty;
            DbTransaction tran = null;

            try
            {
                if (guid.Trim() == string.Empty)
                {
                    guid = StringHelper.GetGUID();
                }

                //清除中间表中昨天之前的记录
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                SqlQueryParser parser = new SqlQueryParser();
                parser.Sql(@"DELETE T_VE_BU_INV_APPLY_M_TMP WHERE CREATED_DATE<TRUNC(SYSDATE)-1");
                parser.Update(dicParam);
                // The transaction starts only after the purge, so the purge is not rolled back
                // with the inserts.
                tran = Gateway.Default.BeginTransaction();
                string[] Array_AddAPP_ID = AddAPP_ID_LIST.Split(',');

                for (int i = 0; i < Array_AddAPP_ID.Length; i++)
                {
                    if (Array_AddAPP_ID[i].Trim() == string.Empty)
                    {
                        continue;
                    }

                    dicParam = new Dictionary<string, string>();
                    dicParam["INV_APPLY_M_ID"] = Array_AddAPP_ID[i].Trim();
                    dicParam["UPDATE_CONTROL_ID"] = guid;
                    parser = new SqlQueryParser();
                    parser.Sql(@"INSERT INTO T_VE_BU_INV_APPLY_M_TMP
                     (INV_APPLY_M_ID, INVOICE_APPLY_NO, INVOICE_APPLY_TYPE, RED_INV_APPLY_TYPE, 
                     DLR_ID, CUST_ID, CUST_TYPE, TRANSPORT_COST, INV_APPLY_AMOUNT, INVOICE_APPLY_STATUS, 
                      RET_AMOUNT, MODEL_NAME, CAR_BRAND_CODE, CREATOR, MODIFIER,  UPDATE_CONTROL_ID)
                        SELECT INV_APPLY_M_ID, INVOICE_APPLY_NO, INVOICE_APPLY_TYPE, RED_INV_APPLY_TYPE, 
                     DLR_ID, CUST_ID, CUST_TYPE, TRANSPORT_COST, INV_APPLY_AMOUNT, INVOICE_APPLY_STATUS, ");
                    // Inside the function call CAR_BRAND_CODE refers to the source table's column,
                    // because an alias from the same select list is not visible there, so the
                    // function receives the unmapped brand; a NULL result falls back to that brand
                    // code.
                    parser.Sql("UPDATE_CONTROL_ID", @" RET_AMOUNT, MODEL_NAME,
                       (CASE WHEN (SELECT COUNT(1) FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V
                         WHERE V.LOOKUP_TYPE_CODE='VE0254' AND V.LOOKUP_VALUE_CODE='20' AND V.IS_ENABLE='1' AND V.LOOKUP_VALUE_NAME='1') >=1 THEN DECODE(M.CAR_BRAND_CODE,'4','1',M.CAR_BRAND_CODE)  ELSE M.CAR_BRAND_CODE END) AS CAR_BRAND_CODE,
                       NVL(PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND( CUST_ID,CAR_BRAND_CODE,'VE'),CAR_BRAND_CODE), MODIFIER,  @UPDATE_CONTROL_ID ");
                    parser.Sql("INV_APPLY_M_ID", @" FROM T_VE_BU_INV_APPLY_M M WHERE IS_ENABLE='1' 
                            AND ((INVOICE_APPLY_TYPE<>'4' AND INVOICE_APPLY_STATUS IN ('4','5','15')) OR (INVOICE_APPLY_TYPE='4' AND INVOICE_APPLY_STATUS='1')) AND  INV_APPLY_M_ID=@INV_APPLY_M_ID");

                    parser.Update(dicParam, tran);
                    // Empty or all-blank input leaves this unset, so the method returns an empty
                    // string exactly as it does on failure.
                    connectString = guid;
                }
                tran.Commit();

            }
            catch (Exception)
            {
                // On failure the partly inserted rows are rolled back and the empty return tells
                // ExeCollectBlueInvoice to throw its staging error.
                connectString = string.Empty;
                if (tran != null)
                {
                    tran.Rollback();
                }
            }
            finally
            {
                if (tran != null)
                {
                    tran.Dispose();
                }
            }
            return connectString;
        }

        /// <summary>
        /// Copies the enabled detail lines of each listed application into the detail temporary
        /// table under the given control ID, which is used as given, even when blank.
        /// </summary>
        private string GetSqlByAddApp_D_ID(string AddAPP_ID_LIST, string guid)
        {
            var connectString = string.Empty;
            DbTransaction tran = null;
            // The split happens before the try block, so a null list throws to the caller instead
            // of returning an empty string.
            var array_AddAPP_ID = AddAPP_ID_LIST.Split(',');

            try
            {
                //清除中间表中一天前的记录
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                SqlQueryParser parser = new SqlQueryParser();
                // SYSDATE-1 keeps exactly the last 24 hours of detail rows, unlike the
                // midnight-based cutoff used for the master temporary table.
                parser.Sql(@"DELETE T_VE_BU_INV_APPLY_D_TMP WHERE CREATED_DATE<SYSDATE-1");

                parser.Update(dicParam);
                tran = Gateway.Default.BeginTransaction();
                for (int i = 0; i < array_AddAPP_ID.Length; i++)
                {
                    if (array_AddAPP_ID[i].Trim() == string.Empty)
                    {
                        continue;
                    }

                    dicParam = new Dictionary<string, string>();
                    dicParam["INV_APPLY_M_ID"] = array_AddAPP_ID[i].Trim();
                    dicParam["UPDATE_CONTROL_ID"] = guid;
                    parser = new SqlQueryParser();
                    parser.Sql(@"INSERT INTO T_VE_BU_INV_APPLY_D_TMP
                      (INV_APPLY_D_ID, INV_APPLY_M_ID, DLR_ID, CAR_CONFIG_ID, INVOICE_AMOUNT, 
                       CREATOR,  MODIFIER, UPDATE_CONTROL_ID)
                      SELECT INV_APPLY_D_ID, INV_APPLY_M_ID, DLR_ID, CAR_CONFIG_ID, INVOICE_AMOUNT, ");
                    parser.Sql("UPDATE_CONTROL_ID", @"  CREATOR,  MODIFIER, @UPDATE_CONTROL_ID ");
                    // All enabled detail rows of one master ID are copied by one insert, so an
                    // application with four lines adds four rows.
                    parser.Sql("INV_APPLY_M_ID", @" FROM T_VE_BU_INV_APPLY_D D WHERE IS_ENABLE='1' AND D.INV_APPLY_M_ID=@INV_APPLY_M_ID");
                    parser.Update(dicParam, tran);
                    // Returns the control ID once any non-blank ID has been inserted, including
                    // IDs that matched no detail rows.
                    connectString = guid;
                }
                tran.Commit();

            }
            catch (Exception)
            {
                connectString = string.Empty;
                if (tran != null)
                {
                    tran.Rollback();
                }
            }
            finally
            {
                if (tran != null)
                {
                    tran.Dispose();
                }
            }
            return connectString;
        }

        /// <summary>
        /// 蓝票折扣单中间表
        /// </summary>
        /// <param name="Dis_ID_LIST">The dis_ I d_ list.</param>
        /// <param name="guid">The GUID.</param>
        /// <returns>System.String.</returns>
        private string GetSqlByDiscountID(string Dis_ID_LIST, string guid)
        {
            // Stages discount orders into the discount temporary table in the same
            // purge-then-insert pattern; ExeCollectBlueInvoice calls GetSqlByDiscountID_Blue, not
            // this method.
            var connectString = string.Empty;
            StringBuilder mySql = new StringBuilder();
            var array_Dis_ID = Dis_ID_LIST.Split(',');

            DbTransaction tran = null;

            try
            {
                //清除中间表中一天前的记录
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                SqlQueryParser parser = new SqlQueryParser();
                // Removes discount rows older than 24 hours, outside the transaction opened next.
                parser.Sql(@"DELETE T_VE_BU_DISCOUNT_ORDER_TMP WHERE CREATED_DATE<SYSDATE-1");
                parser.Update(dicParam);
                tran = Gateway.Default.BeginTransaction();
                for (int i = 0; i < array_Dis_ID.Length; i++)
                {
                    if (array_Dis_ID[i].Trim() == string.Empty)
                    {
                        continue;
                    }
                    dicParam = new Dictionary<string, string>();
                    dicParam["DISCOUNT_ORDER_ID"] = array_Dis_ID[i].Trim();
                    dicParam["UPDATE_CONTROL_ID"] = guid;
                    parser = new SqlQueryParser();
                    // Source columns are renamed on copy: MODULE_ID fills MODEL_NAME,
                    // BELONG_SERIES_ID fills CAR_SERIES_ID, and CREATOR gets the dealer account
                    // code from the package function. The brand uses the same '4' to '1' lookup
                    // mapping as the application staging.
                    parser.Sql(@"INSERT INTO T_VE_BU_DISCOUNT_ORDER_TMP
                   (DISCOUNT_ORDER_ID, DISCOUNT_ORDER_CODE, DLR_ID, DISCOUNT_AMOUNT, MODEL_NAME, CAR_BRAND_CODE, CAR_SERIES_ID, CREATOR, MODIFIER, UPDATE_CONTROL_ID)
                   SELECT DISCOUNT_ORDER_ID, DISCOUNT_ORDER_CODE, DLR_ID, DISCOUNT_AMOUNT, MODULE_ID, 
                   (CASE WHEN (SELECT COUNT(1) FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0254'
                      AND V.LOOKUP_VALUE_CODE='20' AND V.IS_ENABLE='1' AND V.LOOKUP_VALUE_NAME='1')>=1 
                        THEN DECODE(D.BRAND_CODE,'4','1',D.BRAND_CODE) ELSE D.BRAND_CODE END) AS BRAND_CODE, 
                   BELONG_SERIES_ID, PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND( DLR_ID,BRAND_CODE,'VE'), MODIFIER");
                    parser.Sql("UPDATE_CONTROL_ID", @",@UPDATE_CONTROL_ID ");
                    // Only enabled VE orders that passed the FI check, are not locked (NULL counts
                    // as unlocked) and have no collect bill number yet are copied; other IDs
                    // insert nothing.
                    parser.Sql("DISCOUNT_ORDER_ID", @" FROM T_CYVATRA_BU_DISCOUNT_ORDER D WHERE D.IS_ENABLE='1' AND MODULE_ID='VE' 
                         AND D.FI_CHECK_FLAG='1' AND NVL(D.IS_LOCK,'0')='0' AND D.COLLECT_BILL_NO IS NULL 
                         AND D.DISCOUNT_ORDER_ID= @DISCOUNT_ORDER_ID");
                    parser.Update(dicParam, tran);
                    // The returned control ID signals only that the loop ran without an exception
                    // for at least one non-blank ID, not that any order qualified.
                    connectString = guid;
                }
                tran.Commit();
            }
            catch (Exception)
            {
                // Every insert of this call shares one transaction, so an exception on any order
                // rolls back all staged orders and yields an empty string.
                connectString = string.Empty;
                if (tran != null)
                {
                    tran.Rollback();
                }
            }
            finally
            {
                if (tran != null)
                {
                    tran.Dispose();
                }
            }
            return connectString;
        }
    }
}
