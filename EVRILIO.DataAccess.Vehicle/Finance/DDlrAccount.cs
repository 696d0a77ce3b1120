/*
 * Reads dealer fund accounts and moves money in them: queries list balances, credit and usable
 * amounts, and the mutating methods freeze, release or deduct a dealer's funds for purchase
 * sub-orders and other documents. Each mutating method validates its input dictionary, locks the
 * dealer's fund data through DPubFunFinance.LockDlr, builds a log dictionary, runs an availability
 * check where the flow needs one, changes amounts through DFundHandleV_New and then writes a
 * DFundLog entry. The availability checks all end in IfCanUseAmount, which compares the requested
 * amount with cash or credit read through QueryDlrCanUsedAmount and QueryDlrAccountSimple. Every
 * step takes the same DbTransaction, so lock, amount change and log are issued on one transaction.
 * Several methods write defaults such as MODEL_NAME, DLR_ACCOUNT_CODE, CASH_TYPE and TRAN_AMOUNT
 * into the caller's dictionary, so callers should not reuse it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

using EVRILIO.DataAccess.Common.Finance;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 整车管理-->财务-->专营店资金/账户情况 DA
    /// </summary>
    public class DDLRAccount
    {
        private string strPath = "CYVATRA/整车管理/车辆/财务/";

        /// <summary>
        /// 构造函数
        /// </summary>
        public DDLRAccount()
        { }

        #region 查询专营店账户

        /// <summary>
        /// 查询专营店账户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
       public DataTable QueryDlrAccount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // When NEWV is "true" the whole query is handed to DPubFunFinance and none of the
            // filters below are applied.
            if (dicData.ContainsKey("NEWV") && dicData["NEWV"] == "true")
           {
               DPubFunFinance dPubFunF = new DPubFunFinance();
               // The caller's dictionary goes to the helper as it is, so the columns returned in
               // this mode are whatever DPubFunFinance.QueryDlrAccount selects, not the list built
               // below.
               return dPubFunF.QueryDlrAccount(tran,dicData);
           }

            IDictionary<string, object> outData = new Dictionary<string, object>();
            DataTable dtSelect = null;
            // In the SELECT below, TOTAL_CREDIT_QUOTA leaves out the standing quota for cash type
            // '1' and adds the temporary limit only while CREDIT_STATUS is '1' and the due date is
            // empty or not before today. AMOUNT adds the quota to the balance only for type '1'.
            // Example: type '3', quota 500000, temp limit 100000, status '1', no due date gives
            // 600000; the same row with status '0' gives 500000.
            IDictionary<string, string> dic = new Dictionary<string, string>();

            // CAN_USE_AMOUNT and CAN_USE_QUOTA are exclusive by type: types '3' and '8' get 0
            // cash, and types other than '3', '4', '8' get 0 quota, while type '4' gets both.
            // Example: type '1', balance 100000, quota 20000, bail 30000 gives cash 90000. Type
            // '3', quota 500000, active temp 100000, bail 50000, used 200000 gives quota 350000.
            // Type '4' cash ignores bail.
            SqlQueryParser q = new SqlQueryParser();
            // Accounts are left-joined to the dealer view, but the inner join on A.CASH_TYPE drops
            // dealers that have no fund row. Cash type '4' is shown as the shared account; other
            // types take their name from the VE account table.
            q.Sql(@"SELECT A.DLR_FUND_ID, /*专营店资金ID*/
                           A.DLR_ID, /*专营店ID*/
                           O.DLR_SHORT_NAME,
                           A.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE, /*账户编码*/
                           DECODE(A.CASH_TYPE,
                                  '4',
                                  '公用账户',
                                  (SELECT T.DLR_ACCOUNT_NAME
                                     FROM T_VE_DB_DLR_ACCOUNT T
                                    WHERE T.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                                      AND T.MODEL_NAME = 'VE')) AS DLR_ACCOUNT_NAME, /*账户名称*/
                           A.CASH_TYPE, /*资金类型*/
                           B.PURCASH_TYPE_NAME  AS PURCASH_TYPE_ID_NAME, /*资金名称*/
                           B.ACCOUNT_MARK,
                           B.FUND_GROUP,
                           A.CASH_NAME, /*资金名称*/
                           A.INPUT_TOTA, /*输入金额总价*/
                           A.OUTPUT_TOTAL, /*输出金额总价*/
                           A.REMAIN_AMOUNT, /*账户余额 剩余钱款*/
                           A.CREDIT_QUOTA, /*信用额度*/
                           A.TEMP_CREDIT_LIMIT, /*临时信用额度*/
                           DECODE(A.CASH_TYPE, '1', 0, NVL(A.CREDIT_QUOTA, 0)) + CASE
                             WHEN A.CREDIT_STATUS = '1' AND
                                  (A.TEMP_LIMIT_DUEDATE IS NULL OR
                                  A.TEMP_LIMIT_DUEDATE >= TRUNC(SYSDATE)) THEN
                              TEMP_CREDIT_LIMIT
                             ELSE
                              0
                           END AS TOTAL_CREDIT_QUOTA, /*总信用额度*/
                           NVL(A.REMAIN_AMOUNT, 0) +
                           DECODE(A.CASH_TYPE, '1', NVL(A.CREDIT_QUOTA, 0), 0) AS AMOUNT, /*现金账户余额*/
                           NVL(A.FREEZE_BAIL, 0) AS BAIL, /*冻结金额*/
                           CASE
                             WHEN A.CASH_TYPE NOT IN ('3', '4', '8') THEN
                              NVL(A.FREEZE_BAIL, 0)
                             ELSE
                              0
                           END AS CASH_BAIL, /*现金冻结金额*/
                           CASE
                             WHEN A.CASH_TYPE IN ('3', '4', '8') THEN
                              NVL(A.FREEZE_BAIL, 0)
                             ELSE
                              0
                           END AS QUOTA_BAIL, /*额度冻结金额*/
                           CASE
                             WHEN A.CASH_TYPE NOT IN ('3', '8') THEN
                              NVL(A.REMAIN_AMOUNT, 0) +
                              DECODE(A.CASH_TYPE, '1', NVL(A.CREDIT_QUOTA, 0), 0) -
                              DECODE(A.CASH_TYPE, '4', 0, NVL(A.FREEZE_BAIL, 0))
                             ELSE
                              0
                           END AS CAN_USE_AMOUNT, /*现金可用总额 */
                           A.USED_AMOUNT, /*已用金额*/
                           TO_CHAR(A.TEMP_LIMIT_DUEDATE, 'YYYY-MM-DD') TEMP_LIMIT_DUEDATE, /*信用额度到期日 临时额度到期日*/
                           A.CREDIT_STATUS, /*信用状态*/
                           CASE
                             WHEN A.CASH_TYPE IN ('3', '4', '8') THEN
                              NVL(A.CREDIT_QUOTA, 0) + CASE
                                WHEN A.CREDIT_STATUS = '1' AND
                                     (A.TEMP_LIMIT_DUEDATE IS NULL OR
                                     A.TEMP_LIMIT_DUEDATE >= TRUNC(SYSDATE)) THEN
                                 TEMP_CREDIT_LIMIT
                                ELSE
                                 0
                              END - NVL(A.FREEZE_BAIL, 0) - NVL(A.USED_AMOUNT, 0)
                             ELSE
                              0
                           END AS CAN_USE_QUOTA, /*额度可用总额 */
                           DECODE(A.CREDIT_STATUS, '1', '有效', '无效') CREDIT_STATUS_NAME, /*信用状态名称*/
                           (SELECT V.LOOKUP_VALUE_NAME
                              FROM T_CYVATRA_LOOKUP_VALUE V
                             WHERE V.LOOKUP_TYPE_CODE = 'DB0001'
                               AND V.LOOKUP_VALUE_CODE = A.MODEL_NAME) MODEL_NAME, /*模块名称*/
                           A.IS_ENABLE, /*是否可用*/
                           DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                           A.UPDATE_CONTROL_ID, /*并发控制字段*/
                           O.AREA_NAME,
                           O.BIG_AREA_NAME,
                           O.SMALL_AREA_NAME,
                           O.PROVINCE_NAME,
                           O.CITY_NAME,
                           O.DLR_CODE,
                           O.DLR_SHORT_NAME,
                           0 INPUT_TOTA_MONTH, /*本月输入金额合计  待定*/
                           0 OUTPUT_TOTAL_MONTH /*本月输出金额合计  待定*/

                      FROM V_CYVATRA_DLR_ORG_VE O
                      LEFT JOIN T_VE_DB_DLR_OTH_FUND A
                        ON O.DLR_ID = A.DLR_ID
                      JOIN T_VE_DB_PURCASH_TYPE B
                        ON B.PURCASH_TYPE_ID = A.CASH_TYPE
                     WHERE 1 = 1
                       AND ORG_TYPE IN ('1', '3')");

            // An empty DLR_ID counts as absent, so it falls through to the branch that limits rows
            // to the user's dealers.
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                // The literal "HOST" is sent as a bound parameter. Any other value is read as a
                // comma list of dealer IDs with quotes stripped. Example: "D1,D2" becomes IN
                // ('D1','D2').
                if (dicData["DLR_ID"].ToString().Equals("HOST"))
                {
                    // Because dicData is the parameter source, @DLR_ID binds the text HOST itself,
                    // so only fund rows whose DLR_ID equals that text match.
                    q.Sql("DLR_ID", " AND A.DLR_ID  =@DLR_ID", DbDataType.STRING);
                }
                else
                {
                    // Only the whole value is trimmed; spaces after commas stay inside the quotes,
                    // so "D1, D2" produces ' D2' as the second item.
                    string strDLR_ID = dicData["DLR_ID"].ToString().Trim();
                    q.Sql(" AND A.DLR_ID  IN ('" + strDLR_ID.Replace("'", "").Replace(",", "','") + "')");
                }

            }
            else
            {
                // With no dealer given, results are limited to the dealers the USER_ID may see.
                // USER_ID must therefore be present, or the dictionary lookup throws. The user's
                // comma list is quoted and handed to the helper with 600 as its size argument.
                DCommonRule dCommonRule = new DCommonRule();
                IDictionary<string, string> d = new Dictionary<string, string>();
                d["USER_ID"] = dicData["USER_ID"];
                // CAR_BRAND_CODE is forwarded only when the key exists, and an empty value is
                // forwarded as it is.
                if (dicData.ContainsKey("CAR_BRAND_CODE"))
                {
                    d["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
                }
                // The returned list is comma separated; each comma becomes a quoted separator and
                // the outer quotes close the ends. Example: "D1,D2" becomes 'D1','D2' before it
                // reaches the helper.
                string UserDealerList = dCommonRule.QueryUserDealer(d);
                q.Sql(StringHelper.GetQueryConditionUseOr("'" + UserDealerList.Replace(",", "','") + "'", "A.DLR_ID", 600));
            }

            // DLR_CODE filters on the dealer view column O.DLR_CODE, while the other filters here
            // test columns of the fund table A.
            if (dicData.ContainsKey("DLR_CODE") && dicData["DLR_CODE"].ToString() != "")
            {
                q.Sql("DLR_CODE", " AND O.DLR_CODE=@DLR_CODE ", DbDataType.STRING);
                dic.Add("DLR_CODE", dicData["DLR_CODE"].ToString());
            }

            // DLR_ACCOUNT_CODE is matched against A.CAR_BRAND_CODE, the column the SELECT aliases
            // as DLR_ACCOUNT_CODE. Example: "B1,B2" becomes IN ('B1','B2'); spaces are not removed
            // here.
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                q.Sql(" AND A.CAR_BRAND_CODE IN ('" + dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','") + "')");
            }

            if (dicData.ContainsKey("CASH_NAME") && !string.IsNullOrEmpty(dicData["CASH_NAME"].ToString()))
            {
                // Spaces are removed as well as quotes, so "1, 2" still matches types '1' and '2'.
                q.Sql(" AND A.CASH_TYPE in ('" + dicData["CASH_NAME"].ToString().Replace("'", "").Replace(" ", "").Replace(",", "','") + "') ");
            }
            if (dicData.ContainsKey("MONEY_LITTLE") && dicData["MONEY_LITTLE"].ToString() != "")
            {
                // The money range bounds compare against REMAIN_AMOUNT only, not against the
                // usable amount.
                q.Sql("MONEY_LITTLE", " AND A.REMAIN_AMOUNT>= @MONEY_LITTLE ", DbDataType.STRING);
                dic.Add("MONEY_LITTLE", dicData["MONEY_LITTLE"].ToString());
            }

            // Both money bounds are inclusive: with MONEY_LITTLE 1000 and MONEY_MANY 5000, a row
            // whose REMAIN_AMOUNT is exactly 5000 is still returned.
            if (dicData.ContainsKey("MONEY_MANY") && dicData["MONEY_MANY"].ToString() != "")
            {
                q.Sql("MONEY_MANY", " AND A.REMAIN_AMOUNT<= @MONEY_MANY ", DbDataType.STRING);
                dic.Add("MONEY_MANY", dicData["MONEY_MANY"].ToString());
            }

            // CASH_TYPE filters the same column as CASH_NAME, so giving both adds two IN clauses
            // joined by AND. Example: CASH_NAME "1,3" with CASH_TYPE "3" leaves only type '3'.
            if (dicData.ContainsKey("CASH_TYPE") && !string.IsNullOrEmpty(dicData["CASH_TYPE"].ToString()))
            {
                q.Sql(" AND A.CASH_TYPE IN ('" + dicData["CASH_TYPE"].Replace("'", "").Replace(",", "','") + "') ");
            }

            // ORDER BY is appended after every filter, so any new condition must be added before
            // this call. Rows come grouped by region, province and city, then by dealer, account
            // and cash type.
            q.Sql(@" ORDER BY 
                         O.AREA_NAME,
                         O.BIG_AREA_NAME,
                         O.SMALL_AREA_NAME,
                         O.PROVINCE_NAME,
                         O.CITY_NAME,
                         A.DLR_ID,
                         A.CAR_BRAND_CODE,
                         A.CASH_TYPE");

            // dicData itself is passed as the parameter source. The local dic collected above is
            // not what binds @DLR_CODE and the other parameters.
            return q.Query(dicData, tran);
        }

        #endregion

        #region 查询专营店账户简单数据

        /// <summary>
        /// 查询专营店账户简单数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrAccountSimple(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // IfCanUseAmount reads FUND_GROUP, CAN_USE_AMOUNT and CAN_USE_CREDIT_QUOTA from the
            // first row of this result, so the helper must return those columns.
            DPubFunFinance dPubFunF = new DPubFunFinance();
            return dPubFunF.QueryDlrAccountSimple(tran,dicData);
        }

        #endregion

        #region 查询专营店账户可用金额

        /// <summary>
        /// 查询专营店账户可用金额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrCanUsedAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DPubFunFinance dPubFunF = new DPubFunFinance();
            // IfCanUseAmount reads CAN_USE_AMOUNT from the first row of this result and treats an
            // empty table as zero usable cash.
            return dPubFunF.QueryDlrCanUsedAmount(tran, dicData);
        }

        #endregion

        #region /转订金、汇款确认金额

        /// <summary>
        /// 转订金金额、汇款确认金额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID 专营店
        /// DLR_ACCOUNT_CODE 账户
        /// PURCASH_TYPE_ID  资金类别
        /// TRAN_AMOUNT 交易金额  车价
        /// </param>
        /// <returns></returns>
        public bool IfConfirmAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The input is copied so the defaults filled in below never leak back to the caller.
            // Null values become empty strings so the emptiness checks downstream see them.
            IDictionary<string, string> dicSource = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> item in dicData)
            {
                dicSource[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            //状态
            if (!dicSource.ContainsKey("DLR_SWITCH"))
            {
                // A caller-supplied DLR_SWITCH is kept, so the same check can be run against
                // another switch column.
                dicSource["DLR_SWITCH"] = "ORDER_CONFIRM_SWITCH";
            }

            if (!dicSource.ContainsKey("TRAN_AMOUNT"))
            {
                // Order confirmation tolerates a missing amount. It then checks against 0, which
                // passes whenever usable funds are not below zero.
                dicSource["TRAN_AMOUNT"] = "0";
            }
            // A TRAN_AMOUNT key holding an empty string is kept here, and IfCanUseAmount later
            // turns it into "0" as well, so both missing and empty amounts check against 0.
            return IfCanUseAmount(tran, dicSource);
        }

        #endregion

        #region 厂端调拨金额

        /// <summary>
        /// 厂端通知调拨金额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID 专营店
        /// DLR_ACCOUNT_CODE 账户
        /// PURCASH_TYPE_ID  资金类别
        /// TRAN_AMOUNT 交易金额  车价
        /// </param>
        /// <returns></returns>
        public bool IfAssinAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Works on a copy in the same way as order confirmation; because null values become
            // empty strings, a null TRAN_AMOUNT is caught by the empty check below rather than
            // reaching the parser.
            IDictionary<string, string> dicSource = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> item in dicData)
            {
                dicSource[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            //状态
            if (!dicSource.ContainsKey("DLR_SWITCH"))
            {
                // With this switch, fund groups '3' and '4' are checked against credit quota in
                // IfCanUseAmount.
                dicSource["DLR_SWITCH"] = "ASSIGN_SWITCH";
            }

            // Assignment, unlike order confirmation, refuses an empty car price rather than
            // defaulting it to 0.
            if (!dicSource.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicSource["TRAN_AMOUNT"]))
            {
                // The exception stops the check before any query runs, so the caller sees an error
                // rather than a false result.
                throw new DataAccessException("车价为空");
            }
            return IfCanUseAmount(tran, dicSource);
        }

        #endregion

        #region 出货确认、调拨确认可用资金校验

        /// <summary>
        /// 出货确认调拨确认可用资金校验
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID 专营店
        /// DLR_ACCOUNT_CODE 账户
        /// PURCASH_TYPE_ID  资金类别
        /// TRAN_AMOUNT 交易金额  车价
        /// </param>
        /// <returns></returns>
        public bool IfOutAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, string> dicSource = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> item in dicData)
            {
                dicSource[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            //状态
            if (!dicSource.ContainsKey("DLR_SWITCH"))
            {
                // With the car-out switch, only fund group '3' is checked against credit quota;
                // group '4' is checked against cash.
                dicSource["DLR_SWITCH"] = "CAROUT_CONFIRM_SWITCH";
            }
            
            if (!dicSource.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicSource["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("车价为空");
            }
            // PURCASH_TYPE_ID is checked here before the branch below reads it, so an empty type
            // throws instead of taking the non-'8' path.
            if (!dicSource.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicSource["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类别字段为空");
            }

            //厂家计划及调拨通知单据有扣除冻结车款的业务，故传入的TRAN_AMOUNT须使用扣除冻结金额后的值传入
            if (dicSource["PURCASH_TYPE_ID"].ToString().Trim() != "8")
            {
                return IfCanUseAmount(tran, dicSource);
            }
            else
            {
                return IfCanUseAmount(tran, dicSource);
            }
        }

        #endregion 

        #region 检查资金校验

        /// <summary>
        /// 检查资金校验
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID 专营店
        /// DLR_ACCOUNT_CODE 账户
        /// PURCASH_TYPE_ID  资金类别
        /// DLR_SWITCH 专营店状态 枚举
        /// TRAN_AMOUNT 交易金额  车价
        /// </param>
        /// <returns></returns>
        public bool IfCanUseAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> outData = new Dictionary<string, object>();
            // Unlike the three wrappers, this method works on the dictionary it is given: the
            // TRAN_AMOUNT default and the CASH_TYPE removal below act on the caller's own object.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }

            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码字段为空");
            }

            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类别字段为空");
            }

            // An empty or missing amount is written back as "0", so the check becomes whether
            // usable funds are at least zero.
            if (!dicData.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicData["TRAN_AMOUNT"]))
            {
                dicData["TRAN_AMOUNT"] = "0";
            }

            // IsDlr, QueryDlrCanUsedAmount and QueryDlrAccountSimple all read DLR_ID,
            // DLR_ACCOUNT_CODE and PURCASH_TYPE_ID from this same dictionary.
            DPubFunFinance dpubFunFinance = new DPubFunFinance();

            // Non-dealer organisations always pass, so no amount check is made for them.
            if (!dpubFunFinance.IsDlr(tran, dicData))
            {
                outData[MessageType.消息返回标记] = "1";
                outData[MessageType.用户提醒信息] = "非专营店不校验资金";
                outData["CANUSEAMOUNT"] = "0";
                return true;
            }
            string RemainAmount = string.Empty; //现金可用总额 CAN_USE_AMOUNT
            string valtemp = string.Empty;      //现金剩余金额
            // Defaults to "1", so the negative-cash check applies when the dealer has no switch
            // row. With a row present, an unknown DLR_SWITCH leaves it empty and that check is
            // skipped.
            string SwitchStatus = "1";            //检查状态
            string dlrCfgDlrFundGroupFlag = "";    //专营店配置下发保证金/额度
            DDlrCashSwitch dds = new DDlrCashSwitch();
            // The switch row is read on the caller's transaction. A null table throws; an empty
            // table keeps SwitchStatus at "1".
            DataTable dtDlrCashSwitch = dds.QueryDlrSwitch(tran, dicData);//状态
            if (dtDlrCashSwitch == null)
            {
                throw new DataAccessException("获取专营店相关值失败");
            }
            //处理各种检验开关
            if (dtDlrCashSwitch.Rows.Count >= 1 && dicData.ContainsKey("DLR_SWITCH")
                && !string.IsNullOrEmpty(dicData["DLR_SWITCH"]))
            {
                SwitchStatus = "";
                // Only the first switch row is used, and the column read has the same name as the
                // DLR_SWITCH value. Example: DLR_SWITCH "ASSIGN_SWITCH" with a row value "0" sets
                // SwitchStatus to "0", which turns off the negative-cash check below.
                switch (dicData["DLR_SWITCH"].ToString().Trim())
                {
                    case "ORDER_CONFIRM_SWITCH":
                        SwitchStatus = dtDlrCashSwitch.Rows[0]["ORDER_CONFIRM_SWITCH"].ToString().Trim();
                        break;
                    case "ASSIGN_SWITCH":
                        SwitchStatus = dtDlrCashSwitch.Rows[0]["ASSIGN_SWITCH"].ToString().Trim();
                        break;
                    case "CAROUT_CONFIRM_SWITCH":
                        SwitchStatus = dtDlrCashSwitch.Rows[0]["CAROUT_CONFIRM_SWITCH"].ToString().Trim();
                        break;
                    default:
                        break;
                }
            }
            //过渡方案 CASH_TYPE 转换专营店下发资金 
            string strCash_Type = string.Empty;
            // CASH_TYPE is taken out so the cash-usable lookup is not narrowed to one type. It is
            // put back right after, so the account query and the caller still see it.
            if (dicData.ContainsKey("CASH_TYPE") && !string.IsNullOrEmpty(dicData["CASH_TYPE"]))
            {
                strCash_Type = dicData["CASH_TYPE"].Trim();
                dicData.Remove("CASH_TYPE");
            }
            // This lookup runs without CASH_TYPE, and its CAN_USE_AMOUNT becomes the cash figure
            // tested against zero below.
            DataTable dtAccount = QueryDlrCanUsedAmount(tran, dicData);
            if (dtAccount == null)
            {
                throw new DataAccessException("获取相关值失败");
            }
            if (strCash_Type != string.Empty)
            {
                // CASH_TYPE is restored only if it held a value; an empty CASH_TYPE is left as it
                // was, since it was never removed.
                dicData["CASH_TYPE"] = strCash_Type;
            }
            if (dtAccount.Rows.Count == 0)
            {
                // A dealer with no account row is treated as having 0 cash usable.
                valtemp = "0";
            }
            else
            {
                // With several rows, only the first row's cash amount counts.
                valtemp = dtAccount.Rows[0]["CAN_USE_AMOUNT"].ToString();
            }


            //id,账户，资金类型 过渡方案 没有考虑账户
            DataTable dt = QueryDlrAccountSimple(tran, dicData);
            // A null table is an error, while an empty table is handled below as zero funds.
            if (dt == null)
            {
                throw new DataAccessException("获取相关值失败");
            }
            string FUND_GROUP = "";
            string valin = "";
            if (dt.Rows.Count > 0)
            {
                FUND_GROUP = dt.Rows[0]["FUND_GROUP"].ToString();
                // DLR_SWITCH is read without a presence check here. IfCanUseAmount callers must
                // supply it when an account row exists. Order confirmation and assignment use
                // credit quota for fund groups '3' and '4'. Car-out confirmation uses credit quota
                // only for group '3'; group '4' falls back to cash.
                switch (dicData["DLR_SWITCH"].ToString().Trim())
                {
                    case "ORDER_CONFIRM_SWITCH":
                    case "ASSIGN_SWITCH":
                        switch (FUND_GROUP)
                        {
                            case "3":
                            case "4":
                                valin = dt.Rows[0]["CAN_USE_CREDIT_QUOTA"].ToString();
                                break;
                            default:
                                valin = dt.Rows[0]["CAN_USE_AMOUNT"].ToString();
                                break;
                        }
                        break;
                    case "CAROUT_CONFIRM_SWITCH":
                        switch (FUND_GROUP)
                        {
                            case "3":
                                valin = dt.Rows[0]["CAN_USE_CREDIT_QUOTA"].ToString();
                                break;
                            default:
                                valin = dt.Rows[0]["CAN_USE_AMOUNT"].ToString();
                                break;
                        }
                        break;
                    // Any other DLR_SWITCH leaves valin empty, and the comparison below then uses
                    // whatever NumberHelper.ToDecimal gives for an empty string.
                    default:
                        break;
                }
            }
            else
            {
                // Without an account row the usable value is 0, so only a TRAN_AMOUNT of 0 or less
                // passes. Example: order confirmation with no amount checks 0 >= 0 and returns
                // true.
                FUND_GROUP = "0";
                valin = "0";
            }

            // val1 is the usable figure for the operation, val2 is the cash figure from
            // QueryDlrCanUsedAmount, and val3 is the requested amount. Example: fund group '3'
            // under ORDER_CONFIRM_SWITCH with credit quota 300000, cash 10000 and amount 250000
            // passes both tests and returns true.
            decimal val1 = NumberHelper.ToDecimal(valin);
            decimal val2 = NumberHelper.ToDecimal(valtemp);
            decimal val3 = NumberHelper.ToDecimal(dicData["TRAN_AMOUNT"].ToString());
            // Negative total cash blocks the operation only when the switch is on ("1"), whatever
            // the requested amount.
            if (SwitchStatus == "1" && val2 < 0)
            {
                // outData is local, so FLAG_SELF and the messages are not returned; callers get
                // only the bool.
                outData["FLAG_SELF"] = "FALSE";
                outData[MessageType.用户提醒信息] = "现金可用金额小于0";
                return false;
            }

            // Equality passes: usable exactly equal to the amount is enough.
            if (val1 >= val3)
            {
                outData["FLAG_SELF"] = "TRUE";
                outData[MessageType.用户提醒信息] = "当前资金足够";
                return true;
            }
            else
            {
                outData["FLAG_SELF"] = "FALSE";
                outData[MessageType.用户提醒信息] = "当前资金类型的可用额度不足";
                return false;
            }
        }

        #endregion


        #region /TTQQ/采购单冻结资金

        /// <summary>
        /// TTQQ/采购单冻结资金
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID 专营店ID CAR_BRAND_CODE
        /// PURCASH_TYPE_ID 冻结资金类别
        /// BAIL 冻结金额
        /// PUR_ORDER_D_ID 子采购单ID
        /// MODEL_NAME 模块名称
        /// USER_ID 操作人
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> FreezeAmountByPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // This dictionary is the method's only result; it is filled only after the freeze and
            // its log have both been written.
            IDictionary<string, object> outData = new Dictionary<string, object>();
            string logid = string.Empty;
            int rtn = 0;
            #region 参数校验

            // The three required keys are checked before anything is read from the database.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }
            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类别字段为空");
            }
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("车辆品牌字段为空");
            }
            // MODEL_NAME defaults to "VE" only when the key is missing; a key holding an empty
            // string is kept and passed on.
            if (!dicData.ContainsKey("MODEL_NAME"))
            {
                dicData["MODEL_NAME"] = "VE";
            }
            DPubFunFinance dPubFunF = new DPubFunFinance();
            // Any DLR_ACCOUNT_CODE sent by the caller is overwritten with the code derived from
            // brand and module, and LockDlr and the availability check both read this derived
            // value.
            dicData["DLR_ACCOUNT_CODE"] = dPubFunF.GetDlrAccountCode(dicData["CAR_BRAND_CODE"], dicData["MODEL_NAME"]);
            if (!dicData.ContainsKey("BAIL") || string.IsNullOrEmpty(dicData["BAIL"]))
            {
                throw new DataAccessException("冻结金额为空");
            }
            double dblBail = 0.00;
            // A non-numeric BAIL parses as 0 and is rejected by the check below, as is any
            // negative value.
            Double.TryParse(dicData["BAIL"].ToString().Trim(), out dblBail);
            // Zero is rejected too, so a freeze always moves a positive amount.
            if (dblBail <= 0)
            {
                throw new DataAccessException("冻结金额异常");
            }
            if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("采购子单ID为空");
            }

            #endregion

            //锁定专营店
            string updateControlid = dPubFunF.LockDlr(tran, dicData);
            // An empty control id means the lock did not succeed; the id is carried forward as
            // DLR_UPDATE_CONTROL_ID for the amount update.
            if (updateControlid == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            // Everything the freeze, the check and the log read comes from the dictionary
            // DicConstruct returns, with the keys set below on top.
            IDictionary<string, string> dic = dicData.DicConstruct();
            dic["LINK_ORDER_ID"] = dicData["PUR_ORDER_D_ID"].ToString().Trim();
            // RELATE_TYPE "6" with LINK_ORDER_ID set to the sub-order id links the log entry to
            // the purchase sub-order; release and deduction use the same pair.
            dic["RELATE_TYPE"] = "6";
            // FROZEN marks this log entry; the release method writes UNFROZEN for the reverse
            // step.
            dic["BUSINESS_TYPE"] = "FROZEN";
            // For a freeze, the logged amount and the bail are the same positive value.
            dic["TRAN_AMOUNT"] = dicData["BAIL"].ToString().Trim();
            dic["BAIL"] = dicData["BAIL"].ToString().Trim();
            dic["DLR_ID"] = dicData["DLR_ID"].ToString().Trim();
            dic["REMARK"] = "冻结车款";
            // BUSINESS_DATE is the server's current date as yyyy-MM-dd text.
            dic["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            // USER_ID has no presence check in the validation block, so it must be supplied.
            dic["USER_ID"] = dicData["USER_ID"].ToString().Trim();
            dic["DLR_UPDATE_CONTROL_ID"] = updateControlid;
            dic["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
            dic["MODEL_NAME"] = dicData["MODEL_NAME"].ToString().Trim();

            // The availability check runs after the lock, so it reads the balance that the freeze
            // will change. It uses the assignment switch because DLR_SWITCH is not set in dic.
            if (!IfAssinAmount(tran, dic))
            {
                // A false result from the check ends the method here, before any amount is frozen.
                throw new DataAccessException("获取可用金额相关值失败");
            }



            //冻结
            DFundHandleV_New dFundHand = new DFundHandleV_New();
            // The freeze runs only after validation, locking and the availability check have all
            // passed.
            dFundHand.FreezeDlrAmount(tran, dic);


            //转移至资金日志	 
            DFundLog dFundLog = new DFundLog();
            // The log entry is written after the amount change and on the same transaction.
            dFundLog.AddFundLog(tran, dic);

            outData[MessageType.消息返回标记] = "1";
            outData[MessageType.用户提醒信息] = "冻结成功！";
            // FREEZEAMOUNT echoes the trimmed BAIL text, for example "5000".
            outData["FREEZEAMOUNT"] = dic["TRAN_AMOUNT"];
            outData["DLR_ACCOUNT_CODE"] = dic["DLR_ACCOUNT_CODE"];
            outData["PURCASH_TYPE_ID"] = dic["PURCASH_TYPE_ID"];
            return outData;
        }
        #endregion

        #region 采购单解冻资金

        /// <summary>
        /// 采购单解冻资金
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID
        /// CAR_BRAND_CODE 
        /// PURCASH_TYPE_ID
        /// FREEZE_PRICE 冻结金额
        /// PUR_ORDER_D_ID 子采购单ID
        /// MODEL_NAME 
        /// USER_ID 操作人
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> UnfreezeAmountByPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> outData = new Dictionary<string, object>();
            string logid = string.Empty;
            int rtn = 0;
            #region 校验

            // CAR_BRAND_CODE is needed to derive the account code below, which is why its message
            // speaks of the account code.
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }
            if (!dicData.ContainsKey("MODEL_NAME"))
            {
                dicData["MODEL_NAME"] = "VE";
            }
            DPubFunFinance dPubFunF = new DPubFunFinance();
            // MODEL_NAME is trimmed for this lookup but stored untrimmed in the log dictionary
            // further down.
            dicData["DLR_ACCOUNT_CODE"] = dPubFunF.GetDlrAccountCode(dicData["CAR_BRAND_CODE"], dicData["MODEL_NAME"].Trim());
            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类别字段为空");
            }
            if (!dicData.ContainsKey("FREEZE_PRICE") || string.IsNullOrEmpty(dicData["FREEZE_PRICE"]))
            {
                throw new DataAccessException("冻结金额为空");
            }
            double dblBail = 0.00;
            // A non-numeric FREEZE_PRICE parses as 0 and a negative one stays negative; both are
            // rejected below, so the sign added later is always a minus on a positive number.
            Double.TryParse(dicData["FREEZE_PRICE"].ToString().Trim(), out dblBail);
            if (dblBail <= 0)
            {
                throw new DataAccessException("冻结金额异常");
            }
            if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("采购子单ID为空");
            }

            #endregion 

            //锁定专营店
            string updateControlid = dPubFunF.LockDlr(tran, dicData);
            // An empty control id means the lock failed, and the method stops before any amount
            // changes.
            if (updateControlid == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            IDictionary<string, string> dic = dicData.DicConstruct();
            dic["LINK_ORDER_ID"] = dicData["PUR_ORDER_D_ID"].ToString().Trim();
            dic["RELATE_TYPE"] = "6";
            // UNFROZEN marks the release in the log, the counterpart of FROZEN written by the
            // freeze.
            dic["BUSINESS_TYPE"] = "UNFROZEN";
            // The sign is added as text. Example: FREEZE_PRICE "5000" gives "-5000", which reduces
            // the frozen amount by 5000. No availability check is made, since releasing only adds
            // usable money.
            dic["TRAN_AMOUNT"] = "-" + dicData["FREEZE_PRICE"].ToString().Trim();
            // BAIL gets the same negative text as TRAN_AMOUNT, so the log records the release as a
            // negative bail.
            dic["BAIL"] = "-" + dicData["FREEZE_PRICE"].ToString().Trim();
            dic["DLR_ID"] = dicData["DLR_ID"].ToString().Trim();
            dic["REMARK"] = "解冻车款";
            dic["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            dic["USER_ID"] = dicData["USER_ID"].ToString().Trim();
            dic["DLR_UPDATE_CONTROL_ID"] = updateControlid;
            dic["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
            dic["MODEL_NAME"] = dicData["MODEL_NAME"];

            //解冻
            DFundHandleV_New dFundHand = new DFundHandleV_New();
            // The freeze method is called with a negative amount; freeze and release differ only
            // in the sign of TRAN_AMOUNT and BAIL.
            dFundHand.FreezeDlrAmount(tran, dic);


            //转移至资金日志
            DFundLog dFundLog = new DFundLog();
            dFundLog.AddFundLog(tran, dic);

            outData[MessageType.消息返回标记] = "1";
            outData[MessageType.用户提醒信息] = "解除冻结成功！";
            // UNFREEZEAMOUNT carries the signed text, for example "-5000".
            outData["UNFREEZEAMOUNT"] = dic["TRAN_AMOUNT"];
            outData["DLR_ACCOUNT_CODE"] = dic["DLR_ACCOUNT_CODE"];
            outData["PURCASH_TYPE_ID"] = dic["PURCASH_TYPE_ID"];
            return outData;
        }
        #endregion

        #region 出货确认扣款并解冻冻结金额

        /// <summary>
        /// 出货确认扣款并解冻冻结金额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID  专营店ID
        /// CAR_BRAND_CODE  
        /// PURCASH_TYPE_ID 扣款资金类型
        /// FREEZE_PURCASH_TYPE_ID  原冻结资金类型
        /// DEDUCT_PRICE 扣款金额
        /// TRANSPORT_COSTS 运费金额
        /// BAIL 冻结金额
        /// PUR_ORDER_D_ID 子采购单ID
        /// MODEL_NAME
        /// USER_ID
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> DeductAmountByPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> outData = new Dictionary<string, object>();

            string logid = string.Empty;
            int rtn = 0;
            #region 校验参数

            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("车辆品牌为空");
            }
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }
            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类别字段为空");
            }
            // FREEZE_PURCASH_TYPE_ID is the type the bail was frozen under; it can differ from the
            // type being deducted.
            if (!dicData.ContainsKey("FREEZE_PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["FREEZE_PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("原冻结资金类别字段为空");
            }
            if (!dicData.ContainsKey("MODEL_NAME"))
            {
                dicData["MODEL_NAME"] = "VE";
            }
            DPubFunFinance dPubFunF = new DPubFunFinance();
            // DLR_ACCOUNT_CODE in the caller's dictionary is replaced with the derived code before
            // the fund group lookup reads it.
            dicData["DLR_ACCOUNT_CODE"] = dPubFunF.GetDlrAccountCode(dicData["CAR_BRAND_CODE"], dicData["MODEL_NAME"].Trim());

            //取得扣款资金资金组名称，该名称用于判断资金类型及讲扣款资金类型转换
            string strNewFundGroup = dPubFunF.GetFundGroupByPurcash(dicData);

            if (!dicData.ContainsKey("DEDUCT_PRICE") || string.IsNullOrEmpty(dicData["DEDUCT_PRICE"]))
            {
                throw new DataAccessException("扣款金额为空");
            }
            if (!dicData.ContainsKey("BAIL") || string.IsNullOrEmpty(dicData["BAIL"]))
            {
                throw new DataAccessException("冻结金额为空");
            }
            if (!dicData.ContainsKey("TRANSPORT_COSTS") || string.IsNullOrEmpty(dicData["TRANSPORT_COSTS"]))
            {
                // Missing or empty freight becomes "0" in the caller's dictionary, so the freight
                // step below is skipped.
                dicData["TRANSPORT_COSTS"] = "0";
            }
            decimal decDeductPrice = NumberHelper.ToDecimal(dicData["DEDUCT_PRICE"].ToString().Trim());
            decimal decBail = NumberHelper.ToDecimal(dicData["BAIL"].ToString().Trim());
            decimal decTransCosts = NumberHelper.ToDecimal(dicData["TRANSPORT_COSTS"].ToString().Trim());
            decimal decDS = 0;
            // Freight must be zero or more, the deduction strictly positive, and the bail zero or
            // more; a bail of 0 is allowed and releases nothing.
            if (decTransCosts < 0)
            {
                throw new DataAccessException("运费金额异常");
            }
            if (decDeductPrice <= 0)
            {
                throw new DataAccessException("扣款金额异常");
            }
            if (decBail < 0)
            {
                throw new DataAccessException("冻结金额异常");
            }
            if (dicData["PURCASH_TYPE_ID"].ToString().Trim() != "8")
            {
                if (decTransCosts < 0)
                {
                    throw new DataAccessException("运费金额异常");
                }
            }
            else
            {
                // Freight is never charged for fund type '8'.
                decTransCosts = 0; //现金账户才能账户才能支持运费
            }
            // The sub-order id is checked last, after the amounts, but still before the lock.
            if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("采购子单ID为空");
            }

            #endregion 

            //锁定专营店
            string updateControlid = dPubFunF.LockDlr(tran, dicData);
            // The lock is taken after all validation, so bad input throws without touching the
            // fund data.
            if (updateControlid == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            IDictionary<string, string> dic = dicData.DicConstruct();
            dic["LINK_ORDER_ID"] = dicData["PUR_ORDER_D_ID"].ToString().Trim();
            // RELATE_TYPE "6" links every log row written below to the purchase sub-order.
            dic["RELATE_TYPE"] = "6";
            dic["DLR_ID"] = dicData["DLR_ID"].ToString().Trim();
            dic["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"].ToString().Trim();
            dic["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            dic["USER_ID"] = dicData["USER_ID"].ToString().Trim();
            dic["DLR_UPDATE_CONTROL_ID"] = updateControlid;
            dic["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
            // The log dictionary starts with the positive bail; the entries below change only
            // type, business type, remark and amount.
            dic["BAIL"] = dicData["BAIL"].ToString().Trim();
            dic["MODEL_NAME"] = dicData["MODEL_NAME"];


            DFundLog dFundLog = new DFundLog();

            DFundHandleV_New dFundHand = new DFundHandleV_New();

            IDictionary<string, string> dicTemp;
            #region 采购单购车模块无需校验金额类型
            // The fund group of the deduction type picks the path: '1', '2' and '4' check, release
            // the bail, then deduct; '5' deducts from frozen funds; any other group throws after
            // the lock, before any amount changes.
            switch (strNewFundGroup)
            {
                case "1":
                case "2":
                case "4":
                    dicTemp = new Dictionary<string, string>();
                    dicTemp["DLR_ID"] = dicData["DLR_ID"];
                    dicTemp["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"];
                    // The availability check uses only dealer, account, type and amount, so
                    // IfOutAmount fills in the car-out switch.
                    dicTemp["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"];
                    // The check needs only the part not yet frozen, because the frozen bail is
                    // released first. Example: price 200000 and bail 50000 require 150000 usable.
                    dicTemp["TRAN_AMOUNT"] = (decDeductPrice - decBail).ToString();
                    // If the bail exceeds the price the checked amount is negative. Example: price
                    // 100000 and bail 120000 check -20000, which passes unless the negative-cash
                    // test fails.
                    if (!(IfOutAmount(tran, dicTemp)))
                    {
                        throw new DataAccessException("金额不足");
                    }

                    //解冻冻结金额
                    dicData["CASH_TYPE"] = dicData["FREEZE_PURCASH_TYPE_ID"];
                    // The release comes before the deduction so the funds the check counted are
                    // actually free when the deduction runs; it targets the frozen type through
                    // CASH_TYPE.
                    dicData["TRAN_AMOUNT"] = "-" + dicData["BAIL"].Trim();
                    //不涉及额度的账户，因无可用信用额度
                    dFundHand.FreezeDlrAmount(tran, dicData);
                    //转移至资金日志
                    dic["PURCASH_TYPE_ID"] = dicData["FREEZE_PURCASH_TYPE_ID"].ToString().Trim();
                    // This log row is recorded under the original freeze type with a negative
                    // amount.
                    dic["BUSINESS_TYPE"] = "UNFROZEN";
                    dic["REMARK"] = "解冻车款,再扣车款";
                    dic["TRAN_AMOUNT"] = "-" + dicData["BAIL"].Trim();
                    // Logs are written in the same order as the amount changes, one after each
                    // call.
                    dFundLog.AddFundLog(tran, dic);

                    //扣款
                    dicData["CASH_TYPE"] = dicData["PURCASH_TYPE_ID"];
                    // The deduction goes to the deduction type through CASH_TYPE, as a negative
                    // amount.
                    dicData["TRAN_AMOUNT"] = "-" + dicData["DEDUCT_PRICE"].Trim();
                    // AddDlrAmount receives a negative TRAN_AMOUNT, which makes it a deduction.
                    dFundHand.AddDlrAmount(tran, dicData);
                    //转移至资金日志
                    dic["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
                    dic["BUSINESS_TYPE"] = "OUT";
                    dic["REMARK"] = "扣除车款";
                    dic["TRAN_AMOUNT"] = "-" + dicData["DEDUCT_PRICE"].ToString().Trim();
                    // This OUT row logs the car price deduction as a negative amount.
                    dFundLog.AddFundLog(tran, dic);
                    break;
                // Interest-free group: one call deducts from the frozen amount, so there is no
                // separate availability check or release.
                case "5":
                    dicData["CASH_TYPE"] = dicData["PURCASH_TYPE_ID"];
                    dicData["TRAN_AMOUNT"] = "-" + dicData["DEDUCT_PRICE"].Trim();
                    // Only the deduction amount is passed here; BAIL is not converted into a
                    // release step in this group.
                    dFundHand.Deduct_FreezeDlrAmount(tran, dicData);
                    //转移至资金日志
                    dic["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
                    dic["BUSINESS_TYPE"] = "OUT";
                    dic["REMARK"] = "免息出货确认，扣除车款";
                    dic["TRAN_AMOUNT"] = "-" + dicData["DEDUCT_PRICE"].ToString().Trim();
                    // In this group the single call is logged once, as an OUT entry with a
                    // negative amount.
                    dFundLog.AddFundLog(tran, dic);
                    break;
                default:
                    // The message carries the deduction type id, not the fund group that failed to
                    // match.
                    throw new DataAccessException(dicData["PURCASH_TYPE_ID"] + "不支持的扣款资金类型");
            }
            #endregion

            // Freight goes to the deduction type for groups 1 and 2. For all other groups it goes
            // to cash type '1', and dicData is switched to '1' so the charge hits that account.
            if (decTransCosts > 0)
            {
                // A separate check dictionary is built so the freight test sees only the freight
                // amount, not the car price.
                dicTemp = new Dictionary<string, string>();
                switch (strNewFundGroup)
                {
                    case "1":
                    case "2":
                        dicTemp["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"];
                        break;
                    case "4":
                    case "5":
                    default:
                        dicTemp["PURCASH_TYPE_ID"] = "1";
                        dicData["PURCASH_TYPE_ID"] = "1";
                        break;
                }
                dicTemp["DLR_ID"] = dicData["DLR_ID"];
                dicTemp["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"];
                dicTemp["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"];
                // The freight check uses the freight amount alone, after the car price has already
                // been taken.
                dicTemp["TRAN_AMOUNT"] = dicData["TRANSPORT_COSTS"];
                // A failed freight check throws after the car price has already been deducted on
                // this transaction.
                if (!(IfOutAmount(tran, dicTemp)))
                {
                    throw new DataAccessException("金额不足");
                }

                //扣款
                dicData["TRAN_AMOUNT"] = "-" + dicData["TRANSPORT_COSTS"].Trim();
                // Freight is taken as a negative amount from whatever type dicData now carries.
                dFundHand.AddDlrAmount(tran, dicData);
                //转移至资金日志
                dic["PURCASH_TYPE_ID"] = dicTemp["PURCASH_TYPE_ID"];
                dic["BUSINESS_TYPE"] = "OUT";
                dic["REMARK"] = "扣除运费";
                dic["TRAN_AMOUNT"] = "-" + dicData["TRANSPORT_COSTS"].Trim();
                // The freight log uses the type picked for the freight check.
                dFundLog.AddFundLog(tran, dic);
            }
            outData[MessageType.消息返回标记] = "1";
            outData[MessageType.用户提醒信息] = "扣款成功！";
            // dic holds the last log written, so DEDUCT_PRICE carries the freight amount whenever
            // freight was charged.
            outData["DEDUCT_PRICE"] = dic["TRAN_AMOUNT"];
            // BAIL is the original positive bail text from the input.
            outData["BAIL"] = dic["BAIL"];
            outData["TRANSPORT_COSTS"] = dic["TRANSPORT_COSTS"];
            outData["DLR_ACCOUNT_CODE"] = dic["DLR_ACCOUNT_CODE"];
            // PURCASH_TYPE_ID reports the type of the last log row, which is '1' when freight went
            // to cash.
            outData["PURCASH_TYPE_ID"] = dic["PURCASH_TYPE_ID"];
            return outData;
        }


        #endregion

        #region 其他模块扣款

        /// <summary>
        /// 其他模块扣款
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ACCOUNT_CODE  账户
        /// DLR_ID  专营店ID
        /// PURCASH_TYPE_ID 扣款资金类型
        /// DEDUCT_PRICE 扣款金额
        /// OTHER_ORDER_ID 其他单据ID
        /// RELATE_TYPE 关联单据类 传 9  -- 从9开始的值
        /// MODEL_NAME 模块名称
        /// USER_ID 操作人
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> DeductAmountByOtherOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> outData = new Dictionary<string, object>();

            string logid = string.Empty;
            int rtn = 0;
            #region 参数校验

            // This method takes the account code as given instead of deriving it from a brand.
            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户不能为空");
            }
            if (!dicData.ContainsKey("MODEL_NAME"))
            {
                dicData["MODEL_NAME"] = "VE";
            }
            // The fund group is looked up before DLR_ID and the amount are validated.
            DPubFunFinance dPubFunF = new DPubFunFinance();
            //取得扣款资金资金组名称，该名称用于判断资金类型及讲扣款资金类型转换
            string strNewFundGroup = dPubFunF.GetFundGroupByPurcash(dicData);

            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }
            if (!dicData.ContainsKey("PURCASH_TYPE_ID"))
            {
                // A missing type defaults to cash, which the check below requires.
                dicData["PURCASH_TYPE_ID"] = "1";
            }
            // Only cash type '1' may be deducted here. A missing type defaults to '1'.
            if (dicData["PURCASH_TYPE_ID"].ToString().Trim() != "1")
            {
                throw new DataAccessException("扣款类型不是现金");
            }
            if (!dicData.ContainsKey("DEDUCT_PRICE") || string.IsNullOrEmpty(dicData["DEDUCT_PRICE"]))
            {
                throw new DataAccessException("冻结金额为空");
            }

            decimal decDeductPrice = NumberHelper.ToDecimal(dicData["DEDUCT_PRICE"].ToString().Trim());
            // Only zero is refused, so a negative DEDUCT_PRICE passes this check and is negated
            // again below.
            if (decDeductPrice == 0)
            {
                throw new DataAccessException("扣款金额异常");
            }
            // OTHER_ORDER_ID becomes LINK_ORDER_ID and also fills SC_ID in the interface row
            // below.
            if (!dicData.ContainsKey("OTHER_ORDER_ID") || string.IsNullOrEmpty(dicData["OTHER_ORDER_ID"]))
            {
                throw new DataAccessException("单据ID为空");
            }
            if (!dicData.ContainsKey("RELATE_TYPE"))
            {
                // 9 is the smallest type this method accepts.
                dicData["RELATE_TYPE"] = "9";
            }
            // Document types below 9 belong to other flows and are refused. A missing type
            // defaults to 9.
            if (NumberHelper.ToInt(dicData["RELATE_TYPE"]) < 9)
            {
                throw new DataAccessException("关联单据类型错误");
            }

            #endregion 
            DFundLog dFundLog = new DFundLog();
            //锁定专营店
            string updateControlid = dPubFunF.LockDlr(tran, dicData);
            // An empty control id means the lock failed; nothing has changed yet at this point.
            if (updateControlid == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            IDictionary<string, string> dic = dicData.DicConstruct();
            dic["LINK_ORDER_ID"] = dicData["OTHER_ORDER_ID"].ToString().Trim();
            // The caller's RELATE_TYPE is kept as it is, unlike the purchase flows, which always
            // write "6".
            dic["RELATE_TYPE"] = dicData["RELATE_TYPE"];
            dic["DLR_ID"] = dicData["DLR_ID"].ToString().Trim();
            dic["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            dic["USER_ID"] = dicData["USER_ID"].ToString().Trim();
            dic["DLR_UPDATE_CONTROL_ID"] = updateControlid;
            dic["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
            // The log amount is the positive deduction text, unlike the purchase flows, which log
            // deductions as negatives.
            dic["TRAN_AMOUNT"] = dicData["DEDUCT_PRICE"].ToString().Trim();
            dic["BUSINESS_TYPE"] = "OTHOUT";
            // REMARK is read without a presence check, so callers must supply the key.
            dic["REMARK"] = "其他单据扣款(" + dicData["REMARK"] + ")";
            dic["MODEL_NAME"] = dicData["MODEL_NAME"];
            // CAR_BRAND_CODE in the log is filled from the account code, since this method takes
            // no brand.
            dic["CAR_BRAND_CODE"] = dicData["DLR_ACCOUNT_CODE"];

            DFundHandleV_New dFundHand = new DFundHandleV_New();
            IDictionary<string, string> dicTemp = new Dictionary<string, string>();

            #region 采购单购车模块无需校验金额类型 校验是否允许购车（扣款行为）账户可用金额
            // PURCASH_TYPE_ID has already been forced to "1", so every branch here sets type '1'
            // for the check.
            switch (strNewFundGroup)
            {
                case "1":
                case "2":
                    dicTemp["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"];
                    break;
                case "4":
                case "5":
                default:
                    dicTemp["PURCASH_TYPE_ID"] = "1";
                    dicData["PURCASH_TYPE_ID"] = "1";
                    break;
            }
            dicTemp["DLR_ID"] = dicData["DLR_ID"];
            dicTemp["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"];
            dicTemp["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"];
            // CASH_TYPE is set for the check; IfCanUseAmount takes it out for the cash lookup and
            // puts it back afterwards.
            dicTemp["CASH_TYPE"] = dicData["PURCASH_TYPE_ID"];
            // The amount is the parsed decimal written back as text, so input like "800.0" is
            // checked as a number.
            dicTemp["TRAN_AMOUNT"] = decDeductPrice.ToString();
            // When ACTION is "RETURN" (a vehicle returned to supply), the availability check is
            // skipped.
            if ((!dicData.ContainsKey("ACTION") || dicData["ACTION"] != "RETURN") && !(IfOutAmount(tran, dicTemp)))
            {//入参action为return时，代表车辆退供，不应校验资金可用
                // Only this failure sets Source to OUTAMOUNT, so callers can tell insufficient
                // funds apart from the other exceptions by that property.
                throw new DataAccessException("金额不足")
                {
                    Source = "OUTAMOUNT"
                };
            }

            #endregion

            //扣减专营店账户资金
            dicData["TRAN_AMOUNT"] = (-1 * decDeductPrice).ToString();
            // The amount is negated. Example: DEDUCT_PRICE "800" gives "-800", while "-800" gives
            // "800" and so adds to the account.
            dFundHand.AddDlrAmount(tran, dicData);


            //转移至资金日志
            dic["PURCASH_TYPE_ID"] = dicTemp["PURCASH_TYPE_ID"];
            // The log keeps the positive deduction, matching OTHOUT rows as positive amounts.
            dic["TRAN_AMOUNT"] = decDeductPrice.ToString();
            dic["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"];
            dFundLog.AddFundLog(tran, dic);

            #region 插入临时接口用，启用时请去掉该语句

            // Writes one interface row per deduction, taking ORGID from OLD_DLR_ID of the dealer's
            // master row; CASH is the positive deduction text.
            SqlQueryParser Q = new SqlQueryParser();
            // Single quotes in the remark and IDs are doubled before being placed in the literal
            // SQL.
            Q.Sql(@"INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R
                  (CHANGEID,
                   ORGID,
                   BILLID,
                   BILLTYPE,
                   OPERTYPE,
                   CASH,
                   PAYTYPE,
                   NOTE,
                   INDATE,
                   AUSTATUS,
                   CDATE,
                   CUSERID,
                   CASH_TYPE_NO,
                   STATUS,
                   SC_ID)
 SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,O.OLD_DLR_ID,NULL,NULL,'OTHER','" + dicTemp["TRAN_AMOUNT"] + @"',
                  '14','其他单扣款(" + (dicData["REMARK"] ?? string.Empty).Replace("'", "''") + @")',SYSDATE,'2',SYSDATE,'0',NULL,'1','" + dic["LINK_ORDER_ID"].Replace("'", "''") + @"'
                        FROM T_MDM_ORG_DLR O
                       WHERE O.DLR_ID = '" + dic["DLR_ID"].Replace("'", "''") + "'");
            // The values are already in the SQL text; dic is given only as the parameter source.
            rtn = Q.Update(dic, tran);
            // Exactly one row is expected. A DLR_ID not found in T_MDM_ORG_DLR inserts nothing and
            // fails the whole transaction.
            if (rtn != 1)
            {
                throw new DataAccessException("新增临时接口其他单据上账日志失败");
            }
            #endregion

            outData[MessageType.消息返回标记] = "1";
            outData[MessageType.用户提醒信息] = "扣款成功！";
            // DEDUCT_PRICE returns the positive amount text.
            outData["DEDUCT_PRICE"] = dic["TRAN_AMOUNT"];
            return outData;
        }


        #endregion

        #region 免息单扣款

        /// <summary>
        /// 免息单扣款
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">
        /// DLR_ID  专营店ID
        /// CAR_BRAND_CODE  
        /// PURCASH_TYPE_ID 扣款资金类型
        /// DEDUCT_PRICE 扣款金额
        /// PUR_ORDER_D_ID 子采购单ID
        /// MODEL_NAME
        /// USER_ID
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> DeductAmountOfFreeByPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> outData = new Dictionary<string, object>();

            string logid = string.Empty;
            int rtn = 0;
            #region 校验参数

            // The account code here comes from the brand, so CAR_BRAND_CODE is required before the
            // lookup.
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("车辆品牌不能为空");
            }
            if (!dicData.ContainsKey("MODEL_NAME"))
            {
                dicData["MODEL_NAME"] = "VE";
            }
            DPubFunFinance dPubFunF = new DPubFunFinance();
            // The account code is always resolved for module "VE", whatever MODEL_NAME holds.
            dicData["DLR_ACCOUNT_CODE"] = dPubFunF.GetDlrAccountCode(dicData["CAR_BRAND_CODE"], "VE");

            //取得扣款资金资金组名称，该名称用于判断资金类型及讲扣款资金类型转换
            string strNewFundGroup = dPubFunF.GetFundGroupByPurcash(dicData);

            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }
            // A missing type defaults to cash, and anything else is rejected right below.
            if (!dicData.ContainsKey("PURCASH_TYPE_ID"))
            {
                dicData["PURCASH_TYPE_ID"] = "1";
            }
            if (dicData["PURCASH_TYPE_ID"].ToString().Trim() != "1")
            {
                throw new DataAccessException("扣款类型不是现金");
            }
            if (!dicData.ContainsKey("DEDUCT_PRICE") || string.IsNullOrEmpty(dicData["DEDUCT_PRICE"]))
            {
                throw new DataAccessException("冻结金额为空");
            }

            decimal decDeductPrice = NumberHelper.ToDecimal(dicData["DEDUCT_PRICE"].ToString().Trim());
            // Unlike the other-order deduction, zero and negative amounts are both rejected here.
            if (decDeductPrice <= 0)
            {
                throw new DataAccessException("扣款金额异常");
            }
            if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("单据ID为空");
            }
            // Only the exact value "Y" skips the availability check; "y" or any other text still
            // checks.
            string strCompulsionFlag = "N";
            if (dicData.ContainsKey("COMPULSION_FLAG") && !string.IsNullOrEmpty(dicData["COMPULSION_FLAG"]))
            {
                strCompulsionFlag = dicData["COMPULSION_FLAG"].Trim();
            }
            #endregion  

            DFundLog dFundLog = new DFundLog();
            //锁定专营店
            string updateControlid = dPubFunF.LockDlr(tran, dicData);
            // An empty control id means the lock failed, and the method stops before any
            // deduction.
            if (updateControlid == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            IDictionary<string, string> dic = dicData.DicConstruct();
            dic["LINK_ORDER_ID"] = dicData["PUR_ORDER_D_ID"].ToString().Trim();
            // RELATE_TYPE "6" links the repayment log to the purchase sub-order.
            dic["RELATE_TYPE"] = "6";
            dic["DLR_ID"] = dicData["DLR_ID"].ToString().Trim();
            dic["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            dic["USER_ID"] = dicData["USER_ID"].ToString().Trim();
            dic["DLR_UPDATE_CONTROL_ID"] = updateControlid;
            dic["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
            dic["TRAN_AMOUNT"] = dicData["DEDUCT_PRICE"].ToString().Trim();
            // MXBACK marks this repayment in the log, with a positive amount.
            dic["BUSINESS_TYPE"] = "MXBACK";
            dic["REMARK"] = "免息还款";
            dic["MODEL_NAME"] = dicData["MODEL_NAME"];

            DFundHandleV_New dFundHand = new DFundHandleV_New();
            IDictionary<string, string> dicTemp;
            #region  采购单购车模块无需校验金额类型

            if (strCompulsionFlag != "Y")
            {
                dicTemp = new Dictionary<string, string>();
                // Since the type is already '1', both branches check type '1'; the default branch
                // also sets the log's type to '1'.
                switch (strNewFundGroup)
                {
                    case "1":
                    case "2":
                        dicTemp["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"];
                        break;
                    case "4":
                    case "5":
                    default:
                        dicTemp["PURCASH_TYPE_ID"] = "1";
                        dic["PURCASH_TYPE_ID"] = "1";
                        break;
                }
                dicTemp["DLR_ID"] = dicData["DLR_ID"];
                dicTemp["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"];
                dicTemp["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"];
                dicTemp["TRAN_AMOUNT"] = decDeductPrice.ToString();
                // Without COMPULSION_FLAG "Y", an amount above usable cash throws here before any
                // deduction.
                if (!(IfOutAmount(tran, dicTemp)))
                {
                    throw new DataAccessException("金额不足");
                }
            }

            #endregion

            //扣款
            dicData["TRAN_AMOUNT"] = (-1 * decDeductPrice).ToString();
            // The account is reduced by the negated amount, for example "-2000" for DEDUCT_PRICE
            // 2000.
            dFundHand.AddDlrAmount(tran, dicData);
            //转移至资金日志
            dic["TRAN_AMOUNT"] = decDeductPrice.ToString();
            // The log records the positive amount with the MXBACK type.
            dFundLog.AddFundLog(tran, dic);

            outData[MessageType.消息返回标记] = "1";
            outData[MessageType.用户提醒信息] = "免息还款成功！";
            // DEDUCT_PRICE returns the positive amount as decimal text.
            outData["DEDUCT_PRICE"] = dic["TRAN_AMOUNT"];
            return outData;
        }

        #endregion

        #region /整车管理/车辆/财务/调拨确认 && /整车管理/车辆/财务/出货通知单确认
        /// <summary>
        /// 整车管理/车辆/财务/调拨确认
        /// 整车管理/车辆/财务/出货通知单确认
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrCashType(IDictionary<string, string> dicParam)
        {
            SqlQueryParser Q = new SqlQueryParser();

            // DLR_ID is a comma list with quotes removed, and the key must be present. A fund type
            // is listed only when it is enabled in both tables and linked to the dealer under the
            // dealer's own brand.
            Q.Sql(@"select distinct* from (
SELECT B.PURCASH_TYPE_NAME, A.PURCASH_TYPE_ID,LENGTH(A.PURCASH_TYPE_ID) LENNUM
  FROM T_VE_DB_ORG_PURCASH_TYPE A, T_VE_DB_PURCASH_TYPE B, T_MDM_ORG_DLR C
 WHERE A.PURCASH_TYPE_ID = B.PURCASH_TYPE_ID
   AND A.CAR_BRAND_CODE = C.CAR_BRAND_CODE
   AND A.IS_ENABLE = '1'
    AND B.Is_Enable='1'
   AND A.DLR_ID = C.DLR_ID
   AND A.DLR_ID IN ('" + (dicParam["DLR_ID"] ?? string.Empty).Replace("'", "").Replace(",", "','") + "')");

            // Only the presence of the key matters; its value is ignored. When present, the lookup
            // entries of type VE0173 are added as extra fund types.
            if (dicParam.ContainsKey("ISNeed_RZ"))
            {
                Q.Sql(@" union
        SELECT E.LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME,
              E.LOOKUP_VALUE_CODE AS PURCASH_TYPE_ID,
               LENGTH(E.LOOKUP_VALUE_CODE) LENNUM
               
          FROM T_CYVATRA_LOOKUP_VALUE E
         WHERE LOOKUP_TYPE_CODE = 'VE0173'
           AND IS_ENABLE = '1'");
            }
            // Sorting by ID length first keeps numeric IDs in number order, so "9" comes before
            // "10". DISTINCT removes types that appear for several dealers or in both halves of
            // the union.
            Q.Sql(") t ORDER BY LENNUM ,PURCASH_TYPE_ID");
            // No transaction is passed, unlike the other queries in this class.
            return Q.Query(dicParam, null);
          
        }

        #endregion
    }
}
