/*
 * Creates, updates and queries store-visit registration records and their intended car series.
 * Each method fills placeholder keys such as #COME_ID# in a string dictionary and passes that
 * dictionary, with a configured command path, to DBHelper inside the caller's transaction.
 * AddComeOrder generates the registration ID and returns it, and that ID is then supplied as
 * #COME_ID# to AddComeOrderIntentCar and UpdateComeOrderStatus. Each write method first collects
 * every missing or empty required key into one message and throws DataAccessException, and it
 * turns a write that affects no rows into a ConcurrencyException. QueryComeOrder rewrites filter
 * values in place into SQL condition fragments before it runs the configured query.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Collections.Generic;
using System.Security.Cryptography;
using EVRILIO.Tools;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// Holds no fields, so every method works only on the dictionary and transaction it is given,
    /// and one instance can serve any number of calls.
    /// </summary>
    public class DToShop
    {
        #region 到店总结

        public IDictionary<string, object> SaveToShopSummaryRemarks(IDictionary<string, object> param)
        {


            return null;
        }
        public IDictionary<string, object> QueryToShopSummaryDetails(IDictionary<string, object> param)
        {


            return null;
        }
        public IDictionary<string, object> QueryToShopSummary(IDictionary<string, object> param)
        {

            return null;
        }
        #endregion


        #region 来店登记基本信息

        public string AddComeOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //Guid

            string guid = StringHelper.GetGUID();
            // The new GUID is written into the caller's dictionary, so after the call the
            // registration ID can be read from #COME_ID# as well as from the return value.
            dicParam["#COME_ID#"] = guid;
            //获取来从编号
            dicParam["#COME_CODE#"] = DBHelper.GetOrderCode(tran, OrderCodeType.来店登记编码, dicParam["#DLR_ID#"]);
            // #DLR_ID#, read just above for the order code, and #CREATOR# are both read with the
            // indexer before validation runs, so both keys must already exist. A new record takes
            // its modifier from its creator.
            dicParam["#MODIFIER#"] = dicParam["#CREATOR#"];

            //检查
            StringBuilder sbCheck = new StringBuilder();
            // A failed check appends its message followed by a "$" separator and does not stop, so
            // one exception lists every problem. For example, missing #HUMAN_QTY# and
            // #CUST_SOURCE# give two messages, each ending in ";$".
            if (!dicParam.ContainsKey("#HUMAN_QTY#") || string.IsNullOrEmpty(dicParam["#HUMAN_QTY#"]))
            {
                sbCheck.Append("人数[#HUMAN_QTY#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#CUST_SOURCE#") || string.IsNullOrEmpty(dicParam["#CUST_SOURCE#"]))
            {
                sbCheck.Append("客户来源[#CUST_SOURCE#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#LEAVE_DATE#") || string.IsNullOrEmpty(dicParam["#LEAVE_DATE#"]))
            {
                sbCheck.Append("离店时间[#LEAVE_DATE#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#COME_TIME#") || string.IsNullOrEmpty(dicParam["#COME_TIME#"]))
            {
                sbCheck.Append("来店时间[#COME_TIME#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#COME_TYPE#") || string.IsNullOrEmpty(dicParam["#COME_TYPE#"]))
            {
                sbCheck.Append("来店类型[#COME_TYPE#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#COME_STATE#") || string.IsNullOrEmpty(dicParam["#COME_STATE#"]))
            {
                sbCheck.Append("来店登记状态[#COME_STATE#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                sbCheck.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                sbCheck.Append("专营店ID[#DLR_ID#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
            {
                sbCheck.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#SALE_CLUE_ID#") || string.IsNullOrEmpty(dicParam["#SALE_CLUE_ID#"]))
            {
                sbCheck.Append("销售线索ID[#SALE_CLUE_ID#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                sbCheck.Append("创建人[#CREATOR#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#COME_PURPOSE_ID#") || string.IsNullOrEmpty(dicParam["#COME_PURPOSE_ID#"]))
            {
                sbCheck.Append("来店目的ID[COME_PURPOSE_ID]不能为空;");
                sbCheck.Append("$");
            }

            // Nothing is written unless every required key passed its check.
            if (sbCheck.Length > 0)
            {
                throw new DataAccessException(sbCheck.ToString());
            }
            //数据库操作
            int iResult = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/来店管理/新增来店登记信息", tran);
            // An affected-row count of zero or less is reported as ConcurrencyException, and
            // nothing here rolls back, so that is left to the owner of the transaction.
            if (iResult <= 0)
            {
                throw new ConcurrencyException("AddComeOrder:num=0;");
            }
            // The returned ID is the value to pass as #COME_ID# when adding intended car series
            // for this registration.
            return guid;
        }


        /// <summary>
        /// Moves a registration to confirmed ("2") or archived ("3") by choosing the command from
        /// the state value, and returns "1" when the update affected at least one row.
        /// </summary>
        public string UpdateComeOrderStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbCheck = new StringBuilder();
            if (!dicParam.ContainsKey("#COME_STATE#") || string.IsNullOrEmpty(dicParam["#COME_STATE#"]))
            {
                sbCheck.Append("来店登记状态(1:制作2:确认3:留档)[#COME_STATE#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
            {
                sbCheck.Append("最后更新人员[#MODIFIER#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#COME_ID#") || string.IsNullOrEmpty(dicParam["#COME_ID#"]))
            {
                sbCheck.Append("来店登记ID[#COME_ID#]不能为空;");
                sbCheck.Append("$");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                // #UPDATE_CONTROL_ID# is labelled a concurrency-control field, and an update that
                // affects no rows ends in ConcurrencyException below.
                sbCheck.Append("并发控制字段[#UPDATE_CONTROL_ID#]不能为空;");
                sbCheck.Append("$");
            }
            string cmdName = "";
            // The state is read with the indexer here even if its check failed, so #COME_STATE#
            // must be present as a key. Confirmation also requires #COME_PURPOSE_ID# and uses the
            // confirmation command.
            if (dicParam["#COME_STATE#"] == "2")//确认
            {
                if (!dicParam.ContainsKey("#COME_PURPOSE_ID#") || string.IsNullOrEmpty(dicParam["#COME_PURPOSE_ID#"]))
                {
                    sbCheck.Append("来店目的[#COME_PURPOSE_ID#]不能为空;");
                    sbCheck.Append("$");
                }
                cmdName = "CYVATRA/整车管理/基础操作/客户/来店管理/更新来店登记状态_确认来店";
            }
            else if (dicParam["#COME_STATE#"] == "3")//留档
            {
                // Archiving needs no extra field and uses the general state-update command, and
                // any other state value leaves cmdName empty.
                cmdName = "CYVATRA/整车管理/基础操作/客户/来店管理/更新来店登记状态";
            }

            // All validation messages, including the confirmation-only one, are raised together
            // before any database call.
            if (sbCheck.Length > 0)
            {
                throw new DataAccessException(sbCheck.ToString());
            }
            //数据库操作
            int iResult = DBHelper.UpdateDataInfo(dicParam, cmdName, tran);
            if (iResult <= 0)
            {
                throw new ConcurrencyException("UpdateComeOrderStatus:num=0;");
            }
            return "1";
        }

        /// <summary>
        /// 查询来店登记单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryComeOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //来店时间(查询) 
            if (dicParam.ContainsKey("#COME_DATE_START#") && !string.IsNullOrEmpty(dicParam["#COME_DATE_START#"].ToString()))
            {
                // Each filter is turned into an SQL fragment and stored back under the same key
                // for the configured query. Single quotes are doubled so the value stays inside
                // the literal, and the start bound is inclusive from midnight of that day.
                dicParam["#COME_DATE_START#"] = "  AND COME_TIME >= TO_DATE('" + dicParam["#COME_DATE_START#"].Replace("'", "''") + "', 'YYYY-MM-DD')";
            }
            if (dicParam.ContainsKey("#COME_DATE_END#") && !string.IsNullOrEmpty(dicParam["#COME_DATE_END#"].ToString()))
            {
                // The end bound adds one day and compares with <, so the whole end day is
                // included: an end of day D matches times up to, but not including, midnight after
                // D.
                dicParam["#COME_DATE_END#"] = "  AND COME_TIME < TO_DATE('" + dicParam["#COME_DATE_END#"].Replace("'", "''") + "', 'YYYY-MM-DD')+1";
            }
            //销售顾问
            string val;
            if (dicParam.ContainsKey("#CA_EMP_ID#") && !string.IsNullOrEmpty(dicParam["#CA_EMP_ID#"].ToString()))
            {
                // A comma-separated list becomes a quoted IN list: "E1,E2" becomes "'E1','E2'",
                // and the fragment becomes " AND CA_EMP_ID in ('E1','E2')".
                val = "'" + dicParam["#CA_EMP_ID#"].Replace("'", "''").Replace(",", "','") + "'";
                dicParam["#CA_EMP_ID#"] = "  AND CA_EMP_ID in (" + val + ")";
            }
            //状态
            if (dicParam.ContainsKey("#COME_STATE#") && !string.IsNullOrEmpty(dicParam["#COME_STATE#"].ToString()))
            {
                // States are handled the same way, so "2,3" gives " AND COME_STATE in ('2','3')".
                val = "'" + dicParam["#COME_STATE#"].Replace("'", "''").Replace(",", "','") + "'";
                dicParam["#COME_STATE#"] = "  AND COME_STATE in (" + val + ")";
            }


            // Missing or empty filter keys are passed on unchanged. Because the caller's
            // dictionary is rewritten in place, passing the same dictionary again would wrap the
            // already built fragments a second time.
            DataTable data = DBHelper.QueryDataFromConfig("CYVATRA/整车管理/基础操作/客户/来店管理/查询来店登记信息", dicParam, tran);
            return data;
        }
        #endregion

        #region 登记前-意向车系
        /// <summary>
        /// 增加来店登记单的意向车系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddComeOrderIntentCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            string guid = StringHelper.GetGUID();
            // The generated ID is stored in the dictionary for the insert and is also the return
            // value.
            dicParam["#COME_INTENT_CAR_ID#"] = guid;

            StringBuilder sbRes = new StringBuilder();
            if (!dicParam.ContainsKey("#COME_INTENT_CAR_ID#") || string.IsNullOrEmpty(dicParam["#COME_INTENT_CAR_ID#"]))
            {
                sbRes.Append("来店信息意向车系ID[COME_INTENT_CAR_ID]不能为空;");
                sbRes.Append("$");
            }
            // #COME_ID# links this row to a registration, such as the ID returned by AddComeOrder.
            if (!dicParam.ContainsKey("#COME_ID#") || string.IsNullOrEmpty(dicParam["#COME_ID#"]))
            {
                sbRes.Append("来店登记ID[COME_ID]不能为空;");
                sbRes.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#INTENT_CAR_BRAND_CODE#"]))
            {
                sbRes.Append("意向车系品牌代码[INTENT_CAR_BRAND_CODE]不能为空;");
                sbRes.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CAR_BRAND_NAME#") || string.IsNullOrEmpty(dicParam["#INTENT_CAR_BRAND_NAME#"]))
            {
                sbRes.Append("意向车系品牌名称[INTENT_CAR_BRAND_NAME]不能为空;");
                sbRes.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CAR_BASE_SERIES_CODE#") || string.IsNullOrEmpty(dicParam["#INTENT_CAR_BASE_SERIES_CODE#"]))
            {
                sbRes.Append("意向车系代码[INTENT_CAR_BASE_SERIES_CODE]不能为空;");
                sbRes.Append("$");
            }

            if (!dicParam.ContainsKey("#INTENT_CAR_BASE_SERIES_NAME#") || string.IsNullOrEmpty(dicParam["#INTENT_CAR_BASE_SERIES_NAME#"]))
            {
                sbRes.Append("意向车系名称[INTENT_CAR_BASE_SERIES_NAME]不能为空;");
                sbRes.Append("$");
            }
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                sbRes.Append("创建人[CREATOR]不能为空;");
                sbRes.Append("$");
            }
            if (sbRes.Length > 0)
            {
                throw new EVRILIO.Tools.DataAccessException(sbRes.ToString());
            }

            IDictionary<string, string> dicQuery = new Dictionary<string, string>();
            dicQuery = dicParam.DicConstruct();

            int iResult = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/来店管理/新增来店信息之意向车系", tran);
            // Here only an affected-row count of exactly zero counts as a failed insert, and the
            // message names the command path.
            if (iResult == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/基础操作/客户/来店管理/新增来店信息之意向车系]影响行数为0.");
            }
            return guid;
        }
        #endregion



    }
}
