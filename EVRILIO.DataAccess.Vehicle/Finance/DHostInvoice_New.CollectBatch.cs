/*
 * Collects temporary invoice-application rows and discount-order rows into summary invoices, one
 * group of customer, customer type, brand, application type and creator at a time. It first
 * dedupes the two ID lists and hands INVOICETYPE "4" to ExeCollectBlueInvoice. Otherwise it tags
 * the run with a GUID and reads the groups back from T_VE_BU_INV_APPLY_M_TMP. Each group's
 * application total, discount total, invoicing limit and discount switch pick one selection
 * strategy, which passes ID lists and amounts to ExeCollectInvoice_NEW or
 * ExeCollectInvoice_RED_NEW. Each such call runs in its own transaction, and rows already used are
 * kept out of later picks by updates to the temporary tables.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common;
using System.Data;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    ///汇总归集专用
    /// </summary>
    public partial class DHostInvoice_New
    {
        #region 汇总归集方法

        /// <summary>
        /// 执行汇总归集方法
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> ExeCollectInvoiceBatch(IDictionary<string, string> dicParam)
        {
            #region 消除重复数据
            // Dedupes the application list by using the split items as dictionary keys, so "7,8,7"
            // becomes two keys and is written back as "7,8". Items are not trimmed, so "7" and "
            // 7" stay distinct. This block sits outside the try, so a missing key or a null list
            // throws to the caller instead of reaching the catch below.
            Dictionary<string, int> templist = new Dictionary<string, int>();
            string ids = dicParam["INV_APPLY_M_ID_LIST"];
            // An empty list splits into a single empty item, so an empty input is written back as
            // an empty string and still passes the emptiness test further down.
            foreach (string item in ids.Split(','))
                templist[item] = 0;
            dicParam["INV_APPLY_M_ID_LIST"] = string.Join(",", templist.Keys);//重新去重复放回
            // The same dictionary is reused for the discount list, so it has to be cleared first
            // or application IDs would be joined into DIS_ID_LIST.
            templist.Clear();
            string idsd = dicParam["DIS_ID_LIST"];
            foreach (string item in idsd.Split(','))
                templist[item] = 0;
            dicParam["DIS_ID_LIST"] = string.Join(",", templist.Keys);
            #endregion

            // Gathers the messages of groups whose collection was refused or found negative
            // amounts. They are appended to the success message at the end, and the run does not
            // stop for them.
            string strError = string.Empty;

            // dicResult carries the final or exception result. dicReturn serves only the early
            // empty-input return, whose flag is the integer 0, while the success flag further down
            // is the string "1".
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            string INV_APPLY_M_ID_LIST = dicParam["INV_APPLY_M_ID_LIST"].ToString().Trim();
            string DIS_ID_LIST = dicParam["DIS_ID_LIST"].ToString().Trim();
            // Returns early with flag 0 only when both lists are empty after trimming. One
            // non-empty list is enough to go on.
            if (INV_APPLY_M_ID_LIST == string.Empty && DIS_ID_LIST == string.Empty)
            {
                dicReturn.Add(MessageType.消息返回标记, 0);
                dicReturn.Add(MessageType.用户提醒信息, "无汇总记录！");
                return dicReturn;
            }
            string INVOICETYPE = dicParam["INVOICETYPE"].ToString().Trim();
            // INVOICETYPE "4" is handed entirely to ExeCollectBlueInvoice with the deduped
            // parameters, and nothing below runs for it.
            if (INVOICETYPE == "4")
            {
                return ExeCollectBlueInvoice(dicParam);
            }
            //开启事物
            DbTransaction dbTran = null;
            // Declared outside the try and reset at the start of each collecting branch, so lists
            // from one group never carry into the next.
            string INV_APPLY_M_ID = string.Empty;
            string DISORDER_LIST = string.Empty;
            // Any exception from here on lands in the catch, including the explicit throws for
            // null query results. The catch rolls back only the transaction open at that moment,
            // so groups committed earlier stay committed.
            try
            {

                // A fresh parser is created before every query and update. Its statement is built
                // up by successive Sql and Condition calls and then run with Query or Update.
                SqlQueryParser personalParse;

                #region 获取发票申请和折扣单插入更新中间表的SQL
                // The GUID marks this run. Every later read and update of the temporary tables
                // filters on UPDATE_CONTROL_ID equal to it, so rows tagged with another GUID are
                // not touched.
                string uniqueFlag = StringHelper.GetGUID();
                // Supplies the GUID to the group query, which goes through DBVairable rather than
                // the parser.
                IDictionary<string, string> dicUpdateSql = new Dictionary<string, string>();
                dicUpdateSql["UPDATE_CONTROL_ID"] = uniqueFlag;
                // GetSqlByAddAppID receives the application IDs and the GUID. Only the emptiness
                // of the returned string is checked, and an empty result throws into the catch.
                string sqlAdd = GetSqlByAddAppID(INV_APPLY_M_ID_LIST, uniqueFlag);
                if (sqlAdd == string.Empty)
                {
                    throw new Exception("产生发票汇总中间数据异常");
                }

                // An empty discount result is accepted only when no discount IDs were passed.
                // sqlDis is tested again in every collecting branch, and when it is empty no
                // discount orders are gathered for any group.
                string sqlDis = GetSqlByDiscountID(DIS_ID_LIST, uniqueFlag);
                if (sqlDis == string.Empty && DIS_ID_LIST.Trim() != string.Empty)
                {
                    throw new Exception("产生折扣单中间数据异常");
                }
                #endregion

                #region 获取所有专营店信息

                // Shared parameters for the per-order marker updates. UPDATE_CONTROL_ID stays
                // fixed, and DISCOUNT_ORDER_ID is overwritten before each update.
                IDictionary<string, string> dicReplace = new Dictionary<string, string>();
                dicReplace["UPDATE_CONTROL_ID"] = uniqueFlag;
                // Returns one row per distinct combination of customer, customer type, brand,
                // application type and creator among this run's enabled applications. CREATOR is
                // aliased DLR_ACCOUNT_CODE and later matched back against CREATOR. The scalar
                // subquery fetches the enabled switch for the dealer and brand, and it yields NULL
                // when no switch row exists.
                string sqlDealer = @"SELECT DISTINCT CUST_ID,CUST_TYPE,CAR_BRAND_CODE,INVOICE_APPLY_TYPE,CREATOR AS DLR_ACCOUNT_CODE
                         ,(SELECT S.DLR_DIS_SWITCH FROM T_VE_DB_DLR_CASH_SWITCH S 
                               WHERE S.IS_ENABLE='1' AND S.CAR_BRAND_CODE=AA.CAR_BRAND_CODE AND S.DLR_ID=AA.CUST_ID) DLR_DIS_SWITCH
                         FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 AND  IS_ENABLE='1' AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                // Runs with the caller's UNIQUE_FLAG. A null or empty result throws, so a run
                // whose GUID tagged no enabled rows ends in the catch.
                DataTable dt = DBVairable.QueryDataByVairable(sqlDealer, dicUpdateSql, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
                if (dt == null || dt.Rows.Count <= 0)
                {
                    throw new Exception("@获取专营店信息失败！");
                }
                // Each group is handled on its own. It takes exactly one branch, may issue several
                // collection calls, and records refusals in strError without stopping the loop.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    #region 获取当前专营店
                    string CUST_ID = dt.Rows[i]["CUST_ID"].ToString().Trim();
                    string CUST_TYPE = dt.Rows[i]["CUST_TYPE"].ToString().Trim();
                    string CAR_BRAND_CODE = dt.Rows[i]["CAR_BRAND_CODE"].ToString().Trim();
                    string DLR_ACCOUNT_CODE = dt.Rows[i]["DLR_ACCOUNT_CODE"].ToString().Trim();
                    string INVOICE_APPLY_TYPE = dt.Rows[i]["INVOICE_APPLY_TYPE"].ToString().Trim();
                    // A NULL switch becomes an empty string through ToString. Every test below
                    // treats that the same as any switch value other than "1".
                    string DLR_DIS_SWITCH = dt.Rows[i]["DLR_DIS_SWITCH"].ToString().Trim(); //折扣开关

                    // Keys match the Condition names used by the application queries, and
                    // DLR_ACCOUNT_CODE feeds the CREATOR filter.
                    IDictionary<string, string> dicVar = new Dictionary<string, string>();
                    dicVar["CUST_ID"] = CUST_ID;
                    dicVar["CUST_TYPE"] = CUST_TYPE;
                    dicVar["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                    dicVar["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                    dicVar["INVOICE_APPLY_TYPE"] = INVOICE_APPLY_TYPE;
                    dicVar["UPDATE_CONTROL_ID"] = uniqueFlag;

                    // The discount table is filtered by DLR_ID and brand only, so CUST_ID is
                    // passed as DLR_ID and the application type and creator play no part. Groups
                    // with the same dealer and brand therefore see the same discount rows.
                    IDictionary<string, string> dicVarDisSql = new Dictionary<string, string>();
                    dicVarDisSql["DLR_ID"] = CUST_ID;
                    dicVarDisSql["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                    dicVarDisSql["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                    dicVarDisSql["UPDATE_CONTROL_ID"] = uniqueFlag;
                    #endregion

                    // Groups with CUST_TYPE "2" or application type "3" skip every amount check.
                    // They are collected one application per call through
                    // ExeCollectInvoice_RED_NEW, and all other groups go through the amount-based
                    // branches.
                    if (CUST_TYPE == "2" || INVOICE_APPLY_TYPE == "3")
                    {
                        #region 循环500条
                        // Reads at most 500 application IDs of the group, and each one becomes its
                        // own collection. Rows beyond 500 are not read in this run.
                        personalParse = new SqlQueryParser();
                        personalParse.Sql(@"SELECT INV_APPLY_M_ID FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 
                             AND ROWNUM<=500  AND  IS_ENABLE='1' ");
                        // Every application query in this method keeps only types "2" and "3". A
                        // group of any other application type therefore reads as empty, with a
                        // count and total of zero.
                        personalParse.Sql(" AND INVOICE_APPLY_TYPE IN ('2','3') ");
                        personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                        personalParse.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.NVarchar);
                        personalParse.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.NVarchar);
                        personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                        personalParse.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.NVarchar);
                        personalParse.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.NVarchar);
                        DataTable personalDt = personalParse.Query(dicVar, null);
                        if (personalDt == null)
                        {
                            throw new Exception("获取专营店发票申请单失败");
                        }

                        // Opens a new transaction per application. An application whose call
                        // throws is rolled back alone, and those before it stay committed.
                        for (int x = 0; x < personalDt.Rows.Count; x++)
                        {
                            dbTran = Gateway.Default.BeginTransaction();
                            IDictionary<string, string> param = new Dictionary<string, string>();
                            param["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                            param["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                            param["USER_ID"] = dicParam["USER_ID"];
                            param["CUST_ID"] = CUST_ID;
                            param["CUST_TYPE"] = CUST_TYPE;
                            // Application type "3" is collected with type "3". Any other group
                            // reaching this branch is here because CUST_TYPE is "2", and it gets
                            // type "2".
                            param["COLLECT_TYPE"] = INVOICE_APPLY_TYPE == "3" ? "3" : "2";
                            // Amounts are passed as zero and DISORDER_LIST as empty, so only the
                            // single application ID identifies what is collected.
                            param["INV_AMOUNT"] = "0";
                            param["RET_AMOUN"] = "0";
                            param["TRANSPORT_COST"] = "0";
                            param["INVOICE_APPLY_TYPE"] = INVOICE_APPLY_TYPE;
                            param["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                            param["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                            param["INV_APPLY_M_ID_LIST"] = personalDt.Rows[x]["INV_APPLY_M_ID"].ToString();
                            param["DISORDER_LIST"] = "";
                            // UNIQUE_FLAG is the caller's value, not the GUID generated above.
                            param[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];
                            // The returned dictionary is not inspected, so the commit follows
                            // unless the call throws.
                            ExeCollectInvoice_RED_NEW(dbTran, param);
                            dbTran.Commit();
                            // Clearing the reference after commit or rollback keeps the catch from
                            // rolling back a finished transaction. Every transaction block below
                            // does the same.
                            dbTran = null;
                        }
                        #endregion
                    }
                    else
                    {
                        // These are the defaults for groups without a limit row. A limit of 0
                        // passes every limit test below, and the item name is the literal shown.
                        decimal AmountLimitOfInvoice = 0;  //开票上限
                        string AmountNameOfInvoice = "选装件";  //开票项目

                        #region 计算数量及总金额
                        // DLR_TOTAL_AMOUNT sums the group's applications, and DLR_DISCOUNT_AMOUNT
                        // sums the dealer's discount orders for the brand. The discount stays 0
                        // for CUST_TYPE "1" or "2".
                        decimal DLR_TOTAL_AMOUNT = 0;
                        decimal DLR_DISCOUNT_AMOUNT = 0;
                        personalParse = new SqlQueryParser();
                        // An aggregate without GROUP BY returns exactly one row, and NVL turns an
                        // empty sum into 0. So Rows[0] can be read even when the group has no
                        // matching rows.
                        personalParse.Sql(@"SELECT NVL(SUM(INV_APPLY_AMOUNT),0) TOTALAMT,COUNT(1) MYROWNUM FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 AND  IS_ENABLE='1' ");
                        personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                        personalParse.Sql(" AND INVOICE_APPLY_TYPE IN ('2','3') ");
                        personalParse.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.NVarchar);
                        personalParse.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.NVarchar);
                        personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                        personalParse.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.NVarchar);
                        personalParse.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.NVarchar);
                        DataTable personalDt = personalParse.Query(dicVar, null);
                        if (personalDt == null)
                        {
                            throw new Exception("获取专营店发票申请单总金额失败");
                        }
                        // MYROWNUM is the count that the branch tests compare with 500.
                        DLR_TOTAL_AMOUNT = decimal.Parse(personalDt.Rows[0]["TOTALAMT"].ToString());
                        int DLR_INV_APPLY_COUNT = int.Parse(personalDt.Rows[0]["MYROWNUM"].ToString());
                        #region 选装件

                        // Discounts and the invoicing limit are read only for customer types other
                        // than "1" and "2". For those two, the discount sum and the limit stay 0.
                        if (CUST_TYPE != "1" && CUST_TYPE != "2")
                        {
                            personalParse = new SqlQueryParser();
                            // The sum covers every enabled discount row of the dealer and brand in
                            // this run, whether or not an earlier group already took it through
                            // the marker column.
                            personalParse.Sql(@"SELECT NVL(SUM(DISCOUNT_AMOUNT),0) TOTALAMT FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1   AND  IS_ENABLE='1' ");
                            personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                            personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                            personalDt = personalParse.Query(dicVarDisSql, null);
                            if (personalDt == null)
                            {
                                throw new Exception("获取专营店折扣单总金额失败");
                            }
                            DLR_DISCOUNT_AMOUNT = decimal.Parse(personalDt.Rows[0]["TOTALAMT"].ToString());

                            personalParse = new SqlQueryParser();
                            // Looks up the dealer's limit and item name through F_DB_GETLOOKVALUE,
                            // and the limit is scaled by 10000 inside the SQL.
                            personalParse.Sql(@" SELECT F_DB_GETLOOKVALUE('VE0177',INVOICE_AMOUNT,'') * 10000 AS INVOICE_AMOUNT,
                                    F_DB_GETLOOKVALUE('VE0178',INVOICE_ITEM ,'')  INVOICE_ITEM  
                            FROM T_VE_DB_DLR_INVO_LIMIT L
                            WHERE L.IS_ENABLE='1' 
                          ");
                            personalParse.Condition("DLR_ID", " AND L.DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CAR_BRAND_CODE", " AND L.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                            personalDt = personalParse.Query(dicVarDisSql, null);
                            if (personalDt == null)
                            {
                                throw new Exception("获取专营店开票金额限制失败");
                            }
                            // Only the first row is used. With no row, or with NULL columns, the
                            // defaults above remain.
                            if (personalDt.Rows.Count >= 1)
                            {
                                //专营店INVO_LIMIT的INVOICE_AMOUNT字段是万元单位， 讲此处的物理开票金额也化成元。
                                if (!(personalDt.Rows[0]["INVOICE_AMOUNT"] is DBNull))
                                {
                                    AmountLimitOfInvoice = decimal.Parse(personalDt.Rows[0]["INVOICE_AMOUNT"].ToString());
                                }
                                if (!(personalDt.Rows[0]["INVOICE_ITEM"] is DBNull))
                                {
                                    AmountNameOfInvoice = personalDt.Rows[0]["INVOICE_ITEM"].ToString();
                                }
                            }
                        #endregion
                        }
                        #endregion

                        #region 根据INSP进行归集
                        // Branch for a group with no applications and a zero total but a negative
                        // discount sum. It collects the dealer's remaining discount orders on
                        // their own, with an invoice amount of 0.
                        if (DLR_INV_APPLY_COUNT == 0 && DLR_TOTAL_AMOUNT == 0 && DLR_DISCOUNT_AMOUNT < 0)
                        {
                            string idsTmp = string.Empty;
                            personalParse = new SqlQueryParser();
                            // With the count at zero, this matches the same rows that were
                            // counted, and their IDs are joined into idsTmp for the call.
                            personalParse.Sql(@"SELECT INV_APPLY_M_ID FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 AND  IS_ENABLE='1' ");
                            personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                            personalParse.Sql(" AND INVOICE_APPLY_TYPE IN ('2','3') ");
                            personalParse.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.NVarchar);
                            personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.NVarchar);
                            personalDt = personalParse.Query(dicVar, null);
                            if (personalDt == null)
                            {
                                throw new Exception("获取专营店发票申请单失败");
                            }
                            for (int x = 0; x < personalDt.Rows.Count; x++)
                            {
                                // Joins IDs with commas and no leading comma, because the
                                // separator is added only once the string is non-empty. Every ID
                                // list below is built the same way.
                                idsTmp = idsTmp + (idsTmp == string.Empty ? "" : ",") + personalDt.Rows[x]["INV_APPLY_M_ID"].ToString().Trim();
                            }
                            #region 折扣单
                            decimal discountAmount = 0;
                            string discountids = string.Empty;
                            personalParse = new SqlQueryParser();
                            // Rows whose SDP_ORG_ID already holds the marker value were taken by
                            // an earlier group or pass, and the query leaves them out.
                            personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1 AND  IS_ENABLE='1' AND SDP_ORG_ID <>'DI　S' ");
                            personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                            personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                            DataTable dtd = personalParse.Query(dicVarDisSql, null);
                            if (dtd == null)
                            {
                                throw new Exception("获取专营店发票申请单失败");
                            }
                            // Every remaining discount order is taken here. Its amount is added,
                            // its ID is joined, and it is marked so that no later group picks it
                            // up again.
                            for (int x = 0; x < dtd.Rows.Count; x++)
                            {
                                discountAmount += decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                string discountidstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                discountids = discountids + (discountids == string.Empty ? "" : ",") + discountidstmp;
                                personalParse = new SqlQueryParser();
                                dicReplace["DISCOUNT_ORDER_ID"] = discountidstmp;
                                // Setting SDP_ORG_ID to the marker is what the SDP_ORG_ID <>
                                // filters in the discount queries test for.
                                personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                personalParse.Update(dicReplace, null);
                            }
                            #endregion
                            // The collection call is made only when at least one discount order
                            // was found.
                            if (discountids != string.Empty)
                            {
                                dbTran = Gateway.Default.BeginTransaction();
                                IDictionary<string, string> param = new Dictionary<string, string>();

                                // COLLECT_TYPE comes from the caller's INVOICETYPE. Unlike the
                                // branches below, this call passes no INVOICE_ITEM.
                                param["COLLECT_TYPE"] = dicParam["INVOICETYPE"];
                                param["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                                param["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                                param["USER_ID"] = dicParam["USER_ID"];
                                param["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                                param["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                                param["INV_APPLY_M_ID_LIST"] = idsTmp;
                                param["DISORDER_LIST"] = discountids;
                                param["INV_AMOUNT"] = "0";
                                // Example: discount rows of -300 and 100 give a RET_AMOUNT of -200
                                // beside an INV_AMOUNT of 0.
                                param["RET_AMOUNT"] = discountAmount.ToString();
                                param["TRANSPORT_COST"] = "0";
                                param[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];
                                IDictionary<string, object> dicretrun = ExeCollectInvoice_NEW(dbTran, param);
                                // A returned flag of "1" commits. Anything else rolls back and
                                // appends the returned user message to strError, and the group
                                // loop carries on.
                                if (dicretrun[MessageType.消息返回标记].ToString() == "1")
                                {
                                    dbTran.Commit();
                                    dbTran = null;
                                }
                                else
                                {
                                    dbTran.Rollback();
                                    dbTran = null;
                                    strError += dicretrun[MessageType.用户提醒信息];
                                }

                            }
                        }
                        else if (DLR_TOTAL_AMOUNT > 0 &&  //总金额大于0
                            (AmountLimitOfInvoice <= 0 || DLR_TOTAL_AMOUNT - DLR_DISCOUNT_AMOUNT <= AmountLimitOfInvoice) && //开票上限小于0 为不限制、 开票上限等于0为可以开票，开票上限>0，剔除选装件<=开票上限可以开票
                            DLR_TOTAL_AMOUNT - DLR_DISCOUNT_AMOUNT > 0 &&
                            (DLR_DISCOUNT_AMOUNT >= 0 || DLR_DIS_SWITCH == "1") &&
                            DLR_INV_APPLY_COUNT <= 500)//选装件【DISCOUNT_AMOUNT】金额大于等于0 或者 选装件开关开启，小于开票上限
                        {
                            #region 选装件大于等于0

                            #region 发票数据
                            // Reached when all of these hold: the total is positive; the limit is
                            // non-positive or the net (total minus discount) fits it; the net is
                            // positive; the discount sum is non-negative or the switch is "1"; and
                            // there are at most 500 applications. Example: total 1000 and discount
                            // 200 pass with limit 0, but with limit 500 the net of 800 fails and a
                            // later branch is tried. All applications and all unmarked discount
                            // orders go into one collection.
                            decimal AMOUNT = 0;
                            decimal RET_AMOUNT = 0;
                            decimal TRANSPORT_COST = 0;
                            INV_APPLY_M_ID = string.Empty;
                            DISORDER_LIST = string.Empty;
                            personalParse = new SqlQueryParser();

                            // In this Oracle query ROWNUM is applied before ORDER BY, so the sort
                            // only orders the rows already picked. With at most 500 applications
                            // in this branch, the cap cuts none out.
                            personalParse.Sql(@"SELECT INV_APPLY_AMOUNT,INVOICE_APPLY_NO,INVOICE_APPLY_TYPE,INV_APPLY_M_ID,TRANSPORT_COST FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 AND ROWNUM<=500  AND  IS_ENABLE='1' ");
                            personalParse.Sql(" AND INVOICE_APPLY_TYPE IN ('2','3') ");
                            personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.NVarchar);
                            personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.NVarchar);
                            personalParse.Sql(" ORDER BY INV_APPLY_AMOUNT DESC ");
                            personalDt = personalParse.Query(dicVar, null);
                            if (personalDt == null)
                            {
                                throw new Exception("获取专营店发票申请单失败");
                            }
                            // AMOUNT and TRANSPORT_COST are plain sums over every row read.
                            for (int x = 0; x < personalDt.Rows.Count; x++)
                            {
                                AMOUNT += decimal.Parse(personalDt.Rows[x]["INV_APPLY_AMOUNT"].ToString());
                                string idstmp = personalDt.Rows[x]["INV_APPLY_M_ID"].ToString().Trim();
                                INV_APPLY_M_ID = INV_APPLY_M_ID + (INV_APPLY_M_ID == string.Empty ? "" : ",") + idstmp;
                                TRANSPORT_COST += decimal.Parse(personalDt.Rows[x]["TRANSPORT_COST"].ToString());
                            }
                            #endregion

                            #region 选装件计算

                            // Discounts are gathered only when the discount SQL was produced and
                            // the customer type is neither "1" nor "2".
                            if (sqlDis != string.Empty && CUST_TYPE != "1" && CUST_TYPE != "2")
                            {
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1  AND  IS_ENABLE='1' AND SDP_ORG_ID <>'DI　S' ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" ORDER BY DISCOUNT_AMOUNT DESC ");
                                DataTable dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店发票申请单失败");
                                }
                                // No amount rule applies in this branch. Every unmarked discount
                                // order is added to RET_AMOUNT and marked.
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;
                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }
                            }
                            #endregion

                            // This branch makes one collection call per group, and only if either
                            // list has an entry.
                            if (INV_APPLY_M_ID != string.Empty || DISORDER_LIST != string.Empty)
                            {
                                dbTran = Gateway.Default.BeginTransaction();
                                IDictionary<string, string> param = new Dictionary<string, string>();

                                param["COLLECT_TYPE"] = dicParam["INVOICETYPE"];
                                param["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                                param["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                                param["USER_ID"] = dicParam["USER_ID"];
                                param["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                                param["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                                param["INV_APPLY_M_ID_LIST"] = INV_APPLY_M_ID;
                                param["DISORDER_LIST"] = DISORDER_LIST;
                                param["INV_AMOUNT"] = AMOUNT.ToString();
                                param["RET_AMOUNT"] = RET_AMOUNT.ToString();
                                param["TRANSPORT_COST"] = TRANSPORT_COST.ToString();
                                // INVOICE_ITEM carries the looked-up item name or the default.
                                param["INVOICE_ITEM"] = AmountNameOfInvoice;
                                param[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];
                                IDictionary<string, object> dicretrun = ExeCollectInvoice_NEW(dbTran, param);
                                if (dicretrun[MessageType.消息返回标记].ToString() == "1")
                                {
                                    dbTran.Commit();
                                    dbTran = null;
                                }
                                else
                                {
                                    dbTran.Rollback();
                                    dbTran = null;
                                    strError += dicretrun[MessageType.用户提醒信息];
                                }
                            }

                            #endregion
                        }
                        else if (DLR_TOTAL_AMOUNT > 0 &&  //总金额大于0
                            (AmountLimitOfInvoice <= 0 || DLR_TOTAL_AMOUNT - DLR_DISCOUNT_AMOUNT <= AmountLimitOfInvoice) &&//开票上限小于0 为不限制、 开票上限等于0为可以开票，开票上限>0，剔除选装件<=开票上限可以开票
                            (DLR_TOTAL_AMOUNT - DLR_DISCOUNT_AMOUNT > 0 && DLR_DISCOUNT_AMOUNT < 0) &&//剥除选装件大于0并且选装件为负数
                            DLR_INV_APPLY_COUNT <= 500)//并且不大于500
                        {
                            #region 选装件小于0的判断

                            #region 发票数据
                            // Reached when the net is positive but the discount sum is negative.
                            // The branch before accepts every such case whose switch is "1", so
                            // here the switch is never "1". The second skip rule below therefore
                            // skips any order that would leave RET_AMOUNT at or below zero.
                            decimal AMOUNT = 0;
                            decimal RET_AMOUNT = 0;
                            decimal TRANSPORT_COST = 0;
                            INV_APPLY_M_ID = string.Empty;
                            DISORDER_LIST = string.Empty;
                            personalParse = new SqlQueryParser();
                            // This is the same read as the branch above: up to 500 applications,
                            // summed in full.
                            personalParse.Sql(@"SELECT INV_APPLY_AMOUNT,INVOICE_APPLY_NO,INVOICE_APPLY_TYPE,INV_APPLY_M_ID,
                            TRANSPORT_COST FROM T_VE_BU_INV_APPLY_M_TMP AA 
                            WHERE 1=1 AND ROWNUM<=500  AND  IS_ENABLE='1' ");
                            personalParse.Sql(" AND INVOICE_APPLY_TYPE IN ('2','3') ");
                            personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.NVarchar);
                            personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.NVarchar);
                            personalParse.Sql(" ORDER BY INV_APPLY_AMOUNT DESC ");
                            personalDt = personalParse.Query(dicVar, null);
                            if (personalDt == null)
                            {
                                throw new Exception("获取专营店发票申请单失败");
                            }
                            for (int x = 0; x < personalDt.Rows.Count; x++)
                            {
                                AMOUNT += decimal.Parse(personalDt.Rows[x]["INV_APPLY_AMOUNT"].ToString());
                                string idstmp = personalDt.Rows[x]["INV_APPLY_M_ID"].ToString().Trim();
                                INV_APPLY_M_ID = INV_APPLY_M_ID + (INV_APPLY_M_ID == string.Empty ? "" : ",") + idstmp;
                                TRANSPORT_COST += decimal.Parse(personalDt.Rows[x]["TRANSPORT_COST"].ToString());
                            }
                            #endregion

                            #region 选装件归集

                            if (sqlDis != string.Empty && CUST_TYPE != "1" && CUST_TYPE != "2")
                            {
                                personalParse = new SqlQueryParser();
                                // Discount orders are taken in four passes over the rows not yet
                                // marked. The passes are negatives ascending, then non-negatives
                                // ascending, then negatives and non-negatives again. Each order
                                // taken is marked, so a later pass sees only what earlier passes
                                // skipped.
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1  
                                     AND  IS_ENABLE='1'  AND SDP_ORG_ID <>'DI　S' ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" AND DISCOUNT_AMOUNT<0 ORDER BY DISCOUNT_AMOUNT  ");
                                DataTable dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店折扣单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    // Skips an order that would bring the net (AMOUNT minus
                                    // RET_AMOUNT) to zero or below.
                                    if (AMOUNT - (RET_AMOUNT + amountTmp) <= 0)
                                    { continue; }
                                    // Skips an order that would leave RET_AMOUNT at or below zero,
                                    // unless the switch is "1".
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    // Marking the order before the next pass runs its query is
                                    // what keeps a taken order out of the later passes.
                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }
                                // The second pass takes non-negative orders, smallest first. They
                                // raise RET_AMOUNT, so negative orders skipped in the first pass
                                // may fit in the third.
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1 
                               AND  IS_ENABLE='1' AND SDP_ORG_ID <>'DI　S' ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" AND DISCOUNT_AMOUNT>=0 ORDER BY DISCOUNT_AMOUNT  ");
                                dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店折扣单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    if (AMOUNT - (RET_AMOUNT + amountTmp) <= 0)
                                    { continue; }
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }
                                // Example: AMOUNT 1000 and orders -100, 30, 40. Pass one skips
                                // -100, since RET would become -100. Pass two takes 30 and 40,
                                // giving RET 70. Pass three skips -100 again, since RET would
                                // become -30. Pass four finds nothing, so a RET_AMOUNT of 70 is
                                // collected and the -100 order stays unmarked.
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1  
                                     AND  IS_ENABLE='1'  AND SDP_ORG_ID <>'DI　S' ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" AND DISCOUNT_AMOUNT<0 ORDER BY DISCOUNT_AMOUNT  ");
                                dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店折扣单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    if (AMOUNT - (RET_AMOUNT + amountTmp) <= 0)
                                    { continue; }
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }
                                // The fourth pass gives non-negative orders skipped for the net
                                // rule another try, now that negatives taken in pass three may
                                // have lowered RET_AMOUNT.
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1 
                               AND  IS_ENABLE='1' AND SDP_ORG_ID <>'DI　S' ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" AND DISCOUNT_AMOUNT>=0 ORDER BY DISCOUNT_AMOUNT  ");
                                dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店折扣单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    if (AMOUNT - (RET_AMOUNT + amountTmp) <= 0)
                                    { continue; }
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }

                            }
                            #endregion

                            // One collection per group, as in the branch above. Orders that every
                            // pass skipped stay unmarked and available to later groups of the same
                            // dealer and brand.
                            if (INV_APPLY_M_ID != string.Empty || DISORDER_LIST != string.Empty)
                            {
                                dbTran = Gateway.Default.BeginTransaction();
                                IDictionary<string, string> param = new Dictionary<string, string>();

                                param["COLLECT_TYPE"] = dicParam["INVOICETYPE"];
                                param["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                                param["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                                param["USER_ID"] = dicParam["USER_ID"];
                                param["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                                param["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                                param["INV_APPLY_M_ID_LIST"] = INV_APPLY_M_ID;
                                param["DISORDER_LIST"] = DISORDER_LIST;
                                param["INV_AMOUNT"] = AMOUNT.ToString();
                                param["RET_AMOUNT"] = RET_AMOUNT.ToString();
                                param["TRANSPORT_COST"] = TRANSPORT_COST.ToString();
                                param["INVOICE_ITEM"] = AmountNameOfInvoice;
                                param[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];
                                IDictionary<string, object> dicretrun = ExeCollectInvoice_NEW(dbTran, param);
                                if (dicretrun[MessageType.消息返回标记].ToString() == "1")
                                {
                                    dbTran.Commit();
                                    dbTran = null;
                                }
                                else
                                {
                                    dbTran.Rollback();
                                    dbTran = null;
                                    strError += dicretrun[MessageType.用户提醒信息];
                                }
                            }

                            #endregion
                        }
                        else if (DLR_TOTAL_AMOUNT > 0 &&  //总金额大于0
                            (AmountLimitOfInvoice <= 0 || DLR_TOTAL_AMOUNT - DLR_DISCOUNT_AMOUNT <= AmountLimitOfInvoice) &&//开票上限小于0 为不限制、 开票上限等于0为可以开票，开票上限>0，剔除选装件<=开票上限可以开票
                            (DLR_TOTAL_AMOUNT - DLR_DISCOUNT_AMOUNT < 0) &&//剥除选装件小于0
                            DLR_INV_APPLY_COUNT <= 500)//并且不大于500
                        {
                            #region 按专营店汇总全部为折扣单

                            #region 发票数据
                            // Reached when the discount sum exceeds the group total, so the net is
                            // negative. A net of exactly zero matches none of the branches from
                            // here up and falls to the limit loop below. So does any group with
                            // more than 500 applications or with a net over a positive limit.
                            decimal AMOUNT = 0;
                            decimal RET_AMOUNT = 0;
                            decimal TRANSPORT_COST = 0;
                            INV_APPLY_M_ID = string.Empty;
                            DISORDER_LIST = string.Empty;

                            personalParse = new SqlQueryParser();
                            personalParse.Sql(@"SELECT INV_APPLY_AMOUNT,INVOICE_APPLY_NO,INVOICE_APPLY_TYPE,INV_APPLY_M_ID,TRANSPORT_COST FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 AND ROWNUM<=500  AND  IS_ENABLE='1' ");
                            personalParse.Sql(" AND INVOICE_APPLY_TYPE IN ('2','3') ");
                            personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.NVarchar);
                            personalParse.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.NVarchar);
                            personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.NVarchar);
                            personalParse.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.NVarchar);
                            // Sorts by MODIFIER first, then by amount descending within each
                            // MODIFIER value.
                            personalParse.Sql(" ORDER BY MODIFIER,INV_APPLY_AMOUNT DESC ");
                            personalDt = personalParse.Query(dicVar, null);
                            if (personalDt == null)
                            {
                                throw new Exception("获取专营店发票申请单失败");
                            }
                            for (int x = 0; x < personalDt.Rows.Count; x++)
                            {
                                decimal amountTmp = decimal.Parse(personalDt.Rows[x]["INV_APPLY_AMOUNT"].ToString());
                                // The first row is always taken. After that, reading stops at the
                                // first row that would bring the running sum to zero or below.
                                // Example: amounts 500, -200, -400 give 500, then 300, then stop
                                // because 300 - 400 is not positive.
                                if (AMOUNT + amountTmp <= 0 && x > 0)
                                { break; }
                                AMOUNT += amountTmp;
                                string idstmp = personalDt.Rows[x]["INV_APPLY_M_ID"].ToString().Trim();
                                INV_APPLY_M_ID = INV_APPLY_M_ID + (INV_APPLY_M_ID == string.Empty ? "" : ",") + idstmp;
                                TRANSPORT_COST += decimal.Parse(personalDt.Rows[x]["TRANSPORT_COST"].ToString());
                            }
                            #endregion

                            #region 选装件归集

                            // Uses the same four-pass scheme as the branch above. Here the
                            // negative passes test a sum instead of the net, and the non-negative
                            // passes run largest first.
                            if (sqlDis != string.Empty && CUST_TYPE != "1" && CUST_TYPE != "2")
                            {
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1  
                                        AND  IS_ENABLE='1'  AND SDP_ORG_ID <>'DI　S'");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" AND DISCOUNT_AMOUNT<0 ORDER BY DISCOUNT_AMOUNT  ");
                                DataTable dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店发票申请单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    // Skips a negative order when AMOUNT plus RET_AMOUNT plus the
                                    // order is zero or below. For example, AMOUNT 1000 with RET 0
                                    // skips an order of -1200, because the sum is -200.
                                    if (RET_AMOUNT + amountTmp + AMOUNT <= 0)
                                    { continue; }
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1  AND  IS_ENABLE='1' 
                                         AND SDP_ORG_ID <>'DI　S' ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                // Takes non-negative orders largest first. With AMOUNT 1000 and
                                // orders 800 and 500, 800 is taken for a net of 200, and 500 is
                                // skipped because the net would become -300.
                                personalParse.Sql(" AND DISCOUNT_AMOUNT>=0 ORDER BY DISCOUNT_AMOUNT  DESC");
                                dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店发票申请单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    if (AMOUNT - (RET_AMOUNT + amountTmp) <= 0)
                                    { continue; }
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }
                                // The third pass reruns negatives not yet marked under the same
                                // sum rule as the first pass.
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1  
                                        AND  IS_ENABLE='1'  AND SDP_ORG_ID <>'DI　S'");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" AND DISCOUNT_AMOUNT<0 ORDER BY DISCOUNT_AMOUNT  ");
                                dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店发票申请单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    if (RET_AMOUNT + amountTmp + AMOUNT <= 0)
                                    { continue; }
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }
                                // The fourth pass reruns non-negatives not yet marked, largest
                                // first, under the net rule.
                                personalParse = new SqlQueryParser();
                                personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE
                                        FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1  AND  IS_ENABLE='1' 
                                         AND SDP_ORG_ID <>'DI　S' ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Sql(" AND DISCOUNT_AMOUNT>=0 ORDER BY DISCOUNT_AMOUNT  DESC");
                                dtd = personalParse.Query(dicVarDisSql, null);
                                if (dtd == null)
                                {
                                    throw new Exception("获取专营店发票申请单失败");
                                }
                                for (int x = 0; x < dtd.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                    if (AMOUNT - (RET_AMOUNT + amountTmp) <= 0)
                                    { continue; }
                                    if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                    { continue; }
                                    RET_AMOUNT += amountTmp;
                                    string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                    DISORDER_LIST = DISORDER_LIST + (DISORDER_LIST == string.Empty ? "" : ",") + idstmp;


                                    personalParse = new SqlQueryParser();
                                    dicReplace["DISCOUNT_ORDER_ID"] = idstmp;
                                    personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET SDP_ORG_ID ='DI　S'
                            WHERE 1=1 AND SDP_ORG_ID <>'DI　S'");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicReplace, null);
                                }

                            }
                            #endregion

                            // One collection per group. Whatever the passes skipped stays
                            // unmarked.
                            if (INV_APPLY_M_ID != string.Empty || DISORDER_LIST != string.Empty)
                            {
                                dbTran = Gateway.Default.BeginTransaction();
                                IDictionary<string, string> param = new Dictionary<string, string>();

                                param["COLLECT_TYPE"] = dicParam["INVOICETYPE"];
                                param["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                                param["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                                param["USER_ID"] = dicParam["USER_ID"];
                                param["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                                param["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                                param["INV_APPLY_M_ID_LIST"] = INV_APPLY_M_ID;
                                param["DISORDER_LIST"] = DISORDER_LIST;
                                param["INV_AMOUNT"] = AMOUNT.ToString();
                                param["RET_AMOUNT"] = RET_AMOUNT.ToString();
                                param["TRANSPORT_COST"] = TRANSPORT_COST.ToString();
                                param["INVOICE_ITEM"] = AmountNameOfInvoice;
                                param[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];
                                IDictionary<string, object> dicretrun = ExeCollectInvoice_NEW(dbTran, param);
                                if (dicretrun[MessageType.消息返回标记].ToString() == "1")
                                {
                                    dbTran.Commit();
                                    dbTran = null;
                                }
                                else
                                {
                                    dbTran.Rollback();
                                    dbTran = null;
                                    strError += dicretrun[MessageType.用户提醒信息];
                                }
                            }

                            #endregion
                        }
                        else if (DLR_TOTAL_AMOUNT > 0)
                        {
                            #region 大部分限制情况

                            // Reached for a positive total that matched no branch above, such as a
                            // net over a positive limit, a net of exactly zero, or more than 500
                            // applications. Groups with a total of zero or below land in the final
                            // else, which only appends a message to strError. This branch makes
                            // repeated collections, each sized against the limit, until an
                            // iteration takes nothing.
                            decimal remainAmountLimitOfInvoice = 0;  //开票上限
                            // Tracks the discount still to be taken. It starts at the group's
                            // discount sum and shrinks by each order collected.
                            decimal amountOfDiscount = DLR_DISCOUNT_AMOUNT;
                            bool isFirstLoop = true;
                            // A non-positive limit is replaced by a large constant, so the size
                            // test below in effect never stops a read.
                            if (AmountLimitOfInvoice <= 0)
                                AmountLimitOfInvoice = 999999999999;

                            // The loop runs at least once and continues while the previous
                            // iteration took an application or a discount order.
                            while (isFirstLoop)
                            {
                                #region 发票数据
                                // Example: limit 500, applications 600, 400 and 200 under one
                                // MODIFIER, and one discount order of 300. Iteration one has a cap
                                // of 800; it takes 600, stops at 400, and takes the 300 order for
                                // a net of 300. Iteration two has a cap of 500; it takes 400 and
                                // stops at 200. Iteration three takes 200, and iteration four
                                // takes nothing and ends the loop.
                                decimal AMOUNT = 0;
                                decimal RET_AMOUNT = 0;
                                decimal TRANSPORT_COST = 0;
                                string invoiceIds = string.Empty;
                                string discountids = string.Empty;
                                bool isNoInvoice = true;
                                bool isNoDiscount = true;

                                // Applications may exceed the limit by the discount still to come,
                                // because the net subtracts it. With limit 500 and 300 of discount
                                // left, the cap is 800. With -600 left, the sum of -100 is not
                                // positive, so the cap falls back to 500.
                                remainAmountLimitOfInvoice = AmountLimitOfInvoice + amountOfDiscount;
                                if (remainAmountLimitOfInvoice <= 0)
                                {
                                    remainAmountLimitOfInvoice = AmountLimitOfInvoice;
                                }
                                personalParse = new SqlQueryParser();
                                // Reads up to 500 applications that are still enabled. Rows taken
                                // in earlier iterations were disabled and no longer match, so each
                                // iteration moves on to the rest.
                                personalParse.Sql(@"SELECT INV_APPLY_AMOUNT,INVOICE_APPLY_NO,
                             INVOICE_APPLY_TYPE,INV_APPLY_M_ID,TRANSPORT_COST 
                             FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE   IS_ENABLE='1' AND ROWNUM<=500 ");
                                personalParse.Sql(" AND INVOICE_APPLY_TYPE IN ('2','3') ");
                                personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CUST_ID", " AND CUST_ID=@CUST_ID ", DbDataType.NVarchar);
                                personalParse.Condition("CUST_TYPE", " AND CUST_TYPE=@CUST_TYPE ", DbDataType.NVarchar);
                                personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                personalParse.Condition("DLR_ACCOUNT_CODE", " AND CREATOR=@DLR_ACCOUNT_CODE ", DbDataType.NVarchar);
                                personalParse.Condition("INVOICE_APPLY_TYPE", " AND INVOICE_APPLY_TYPE=@INVOICE_APPLY_TYPE ", DbDataType.NVarchar);
                                personalParse.Sql(" ORDER BY MODIFIER,INV_APPLY_AMOUNT DESC ");
                                personalDt = personalParse.Query(dicVar, null);
                                if (personalDt == null)
                                {
                                    throw new Exception("获取专营店发票申请单失败");
                                }
                                if (!(personalDt.Rows.Count > 0))
                                {
                                    isNoInvoice = true;
                                }
                                for (int x = 0; x < personalDt.Rows.Count; x++)
                                {
                                    decimal amountTmp = decimal.Parse(personalDt.Rows[x]["INV_APPLY_AMOUNT"].ToString());
                                    // The first row is always taken, even when it alone exceeds
                                    // the cap, so an oversized application still gets a collection
                                    // of its own. After that, reading stops at the first row that
                                    // would push AMOUNT past the cap.
                                    if (AMOUNT + amountTmp > remainAmountLimitOfInvoice && x > 0)
                                    { break; }
                                    AMOUNT += amountTmp;
                                    string idstmp = personalDt.Rows[x]["INV_APPLY_M_ID"].ToString().Trim();
                                    invoiceIds = invoiceIds + (invoiceIds == string.Empty ? "" : ",") + idstmp;
                                    TRANSPORT_COST += decimal.Parse(personalDt.Rows[x]["TRANSPORT_COST"].ToString());
                                    isNoInvoice = false;
                                    IDictionary<string, string> dicUpd = new Dictionary<string, string>();
                                    dicUpd["UPDATE_CONTROL_ID"] = uniqueFlag;
                                    dicUpd["INV_APPLY_M_ID"] = idstmp;
                                    personalParse = new SqlQueryParser();
                                    // Taken applications are disabled at once. This removes them
                                    // from later iterations and moves the loop toward its end.
                                    personalParse.Sql("UPDATE T_VE_BU_INV_APPLY_M_TMP SET IS_ENABLE='0' WHERE 1=1 ");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Sql("INV_APPLY_M_ID", " AND INV_APPLY_M_ID=@INV_APPLY_M_ID", DbDataType.NVarchar);
                                    personalParse.Update(dicUpd, null);
                                }

                                #endregion

                                #region 选装件计算

                                // The discount passes here work through IS_ENABLE instead of the
                                // SDP_ORG_ID marker. Taken rows are disabled, and these queries do
                                // not test SDP_ORG_ID.
                                if (sqlDis != string.Empty && CUST_TYPE != "1" && CUST_TYPE != "2")
                                {
                                    personalParse = new SqlQueryParser();
                                    personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE IS_ENABLE='1' ");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                    // Negative orders come closest to zero first. Together with
                                    // the non-negative passes this repeats the four-pass pattern,
                                    // with each pass running in descending order.
                                    personalParse.Sql(" AND DISCOUNT_AMOUNT<0 ORDER BY DISCOUNT_AMOUNT DESC ");
                                    DataTable dtd = personalParse.Query(dicVarDisSql, null);
                                    if (dtd == null)
                                    {
                                        throw new Exception("获取专营店发票申请单失败");
                                    }
                                    for (int x = 0; x < dtd.Rows.Count; x++)
                                    {
                                        decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                        // Skips an order when RET_AMOUNT with it would reach
                                        // AMOUNT, which keeps the net of this collection positive.
                                        if (RET_AMOUNT + amountTmp >= AMOUNT)
                                        {
                                            continue;
                                        }
                                        if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                        { continue; }
                                        RET_AMOUNT += amountTmp;
                                        // Subtracting the taken amount shrinks the discount left,
                                        // and that lowers the cap computed for the next iteration.
                                        amountOfDiscount -= amountTmp;
                                        string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                        discountids = discountids + (discountids == string.Empty ? "" : ",") + idstmp;
                                        isNoDiscount = false;
                                        IDictionary<string, string> dicDisAmounf = new Dictionary<string, string>();
                                        dicDisAmounf["UPDATE_CONTROL_ID"] = uniqueFlag;
                                        dicDisAmounf["DISCOUNT_ORDER_ID"] = idstmp;
                                        personalParse = new SqlQueryParser();
                                        personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET IS_ENABLE='0' WHERE 1=1");
                                        personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                        personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                        personalParse.Update(dicDisAmounf, null);
                                    }
                                    personalParse = new SqlQueryParser();
                                    personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE IS_ENABLE='1' ");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                    personalParse.Sql(" AND DISCOUNT_AMOUNT>=0 ORDER BY DISCOUNT_AMOUNT DESC ");
                                    dtd = personalParse.Query(dicVarDisSql, null);
                                    if (dtd == null)
                                    {
                                        throw new Exception("获取专营店发票申请单失败");
                                    }
                                    for (int x = 0; x < dtd.Rows.Count; x++)
                                    {
                                        decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                        if (RET_AMOUNT + amountTmp >= AMOUNT)
                                        {
                                            continue;
                                        }
                                        if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                        { continue; }
                                        RET_AMOUNT += amountTmp;
                                        amountOfDiscount -= amountTmp;
                                        string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                        discountids = discountids + (discountids == string.Empty ? "" : ",") + idstmp;


                                        isNoDiscount = false;
                                        IDictionary<string, string> dicDisAmounf = new Dictionary<string, string>();
                                        dicDisAmounf["UPDATE_CONTROL_ID"] = uniqueFlag;
                                        dicDisAmounf["DISCOUNT_ORDER_ID"] = idstmp;
                                        personalParse = new SqlQueryParser();
                                        personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET IS_ENABLE='0' WHERE 1=1");
                                        personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                        personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                        personalParse.Update(dicDisAmounf, null);
                                    }
                                    personalParse = new SqlQueryParser();
                                    personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE IS_ENABLE='1' ");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                    personalParse.Sql(" AND DISCOUNT_AMOUNT<0 ORDER BY DISCOUNT_AMOUNT DESC ");
                                    dtd = personalParse.Query(dicVarDisSql, null);
                                    if (dtd == null)
                                    {
                                        throw new Exception("获取专营店发票申请单失败");
                                    }
                                    for (int x = 0; x < dtd.Rows.Count; x++)
                                    {
                                        decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                        if (RET_AMOUNT + amountTmp >= AMOUNT)
                                        {
                                            continue;
                                        }
                                        if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                        { continue; }
                                        RET_AMOUNT += amountTmp;
                                        amountOfDiscount -= amountTmp;
                                        string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                        discountids = discountids + (discountids == string.Empty ? "" : ",") + idstmp;


                                        isNoDiscount = false;
                                        IDictionary<string, string> dicDisAmounf = new Dictionary<string, string>();
                                        dicDisAmounf["UPDATE_CONTROL_ID"] = uniqueFlag;
                                        dicDisAmounf["DISCOUNT_ORDER_ID"] = idstmp;
                                        personalParse = new SqlQueryParser();
                                        personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET IS_ENABLE='0' WHERE 1=1");
                                        personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                        personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                        personalParse.Update(dicDisAmounf, null);
                                    }
                                    personalParse = new SqlQueryParser();
                                    personalParse.Sql(@" SELECT DISCOUNT_AMOUNT,DISCOUNT_ORDER_ID,DISCOUNT_ORDER_CODE FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE IS_ENABLE='1' ");
                                    personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.NVarchar);
                                    personalParse.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarchar);
                                    personalParse.Sql(" AND DISCOUNT_AMOUNT>=0 ORDER BY DISCOUNT_AMOUNT DESC ");
                                    dtd = personalParse.Query(dicVarDisSql, null);
                                    if (dtd == null)
                                    {
                                        throw new Exception("获取专营店发票申请单失败");
                                    }
                                    for (int x = 0; x < dtd.Rows.Count; x++)
                                    {
                                        decimal amountTmp = decimal.Parse(dtd.Rows[x]["DISCOUNT_AMOUNT"].ToString());
                                        if (RET_AMOUNT + amountTmp >= AMOUNT)
                                        {
                                            continue;
                                        }
                                        if (RET_AMOUNT + amountTmp <= 0 && DLR_DIS_SWITCH != "1")
                                        { continue; }
                                        RET_AMOUNT += amountTmp;
                                        amountOfDiscount -= amountTmp;
                                        string idstmp = dtd.Rows[x]["DISCOUNT_ORDER_ID"].ToString().Trim();
                                        discountids = discountids + (discountids == string.Empty ? "" : ",") + idstmp;


                                        isNoDiscount = false;
                                        IDictionary<string, string> dicDisAmounf = new Dictionary<string, string>();
                                        dicDisAmounf["UPDATE_CONTROL_ID"] = uniqueFlag;
                                        dicDisAmounf["DISCOUNT_ORDER_ID"] = idstmp;
                                        personalParse = new SqlQueryParser();
                                        personalParse.Sql(@"UPDATE T_VE_BU_DISCOUNT_ORDER_TMP SET IS_ENABLE='0' WHERE 1=1");
                                        personalParse.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", DbDataType.NVarchar);
                                        personalParse.Sql("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.NVarchar);
                                        personalParse.Update(dicDisAmounf, null);
                                    }
                                }
                                #endregion

                                // Each iteration makes its own collection in its own transaction,
                                // so a refused collection does not undo the ones before it. The
                                // rows it took remain disabled, however.
                                if (invoiceIds != string.Empty || discountids != string.Empty)
                                {
                                    dbTran = Gateway.Default.BeginTransaction();
                                    IDictionary<string, string> param = new Dictionary<string, string>();

                                    param["COLLECT_TYPE"] = dicParam["INVOICETYPE"];
                                    param["COLLECT_SPAN_BEGIN"] = dicParam["COLLECT_SPAN_BEGIN"];
                                    param["COLLECT_SPAN_END"] = dicParam["COLLECT_SPAN_END"];
                                    param["USER_ID"] = dicParam["USER_ID"];
                                    param["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                                    param["DLR_ACCOUNT_CODE"] = DLR_ACCOUNT_CODE;
                                    param["INV_APPLY_M_ID_LIST"] = invoiceIds;
                                    param["DISORDER_LIST"] = discountids;
                                    param["INV_AMOUNT"] = AMOUNT.ToString();
                                    param["RET_AMOUNT"] = RET_AMOUNT.ToString();
                                    param["TRANSPORT_COST"] = TRANSPORT_COST.ToString();
                                    param["INVOICE_ITEM"] = AmountNameOfInvoice;
                                    param[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];
                                    IDictionary<string, object> dicretrun = ExeCollectInvoice_NEW(dbTran, param);
                                    if (dicretrun[MessageType.消息返回标记].ToString() == "1")
                                    {
                                        dbTran.Commit();
                                        dbTran = null;
                                    }
                                    else
                                    {
                                        dbTran.Rollback();
                                        dbTran = null;
                                        strError += dicretrun[MessageType.用户提醒信息];
                                    }
                                }
                                // The loop ends only after an iteration took no application and no
                                // discount order. Both flags start true each iteration and are
                                // cleared by any row taken.
                                if (isNoInvoice && isNoDiscount)
                                {
                                    isFirstLoop = false;
                                }
                                else
                                {
                                    isFirstLoop = true;
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            //车款金额为负数的失败汇总;
                            strError += "存在车款金额为负数的失败汇总;";
                        }

                        #endregion
                    }
                }
                #endregion

                // The caller's dictionary is emptied on success, so its entries, including the
                // deduped lists, are gone after the return.
                dicParam.Clear();
                // The flag is "1" whenever the group loop finishes, even if some groups were
                // refused. Those refusals appear only as text appended to the message.
                dicResult.Add(MessageType.消息返回标记, "1");
                dicResult.Add(MessageType.用户提醒信息, "汇总完成！"+strError);
                return dicResult;
            }
            catch (Exception ex)
            {
                // Rolls back only the transaction open at the throw. This code leaves untouched
                // the collections already committed and the marker and disable updates already
                // issued.
                if (dbTran != null) dbTran.Rollback();
                // Building the error result is left to ExceptionHelper.ExceptioinManage, which
                // receives dicResult.
                return ExceptionHelper.ExceptioinManage(ex, dicResult);
            }
            finally
            {

            }
        }
        #endregion



    }
}
