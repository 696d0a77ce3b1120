/*
 * Inserts test-drive records through DBHelper inside a transaction the caller supplies.
 * AddDriveOrder creates the main registration record and AddDriveOption adds a feedback record
 * linked to it. Both follow the same sequence: create a GUID, write it into the caller's parameter
 * dictionary, check that each required key holds a non-empty string, and throw one
 * DataAccessException that lists every gap. Only then do they run a named update, throwing
 * ConcurrencyException if no row is reported. The caller's dictionary is mutated and shared
 * between the two steps: the #DRIVER_ID# key that AddDriveOrder fills is the key AddDriveOption
 * requires.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// 试乘试驾
    /// </summary>
    public class DTestDrive
    {
        /// <summary>
        /// 创建试乘试驾信息单
        /// </summary>
        /// <param name="tran">数据库连接事务</param>
        /// <param name="dicParam">传入参数字典</param>
        /// <returns></returns>
        public string AddDriveOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new id is created before any validation, so it is written into dicParam even
            // when the checks below throw, leaving the caller's dictionary altered. The same value
            // is returned on success so that feedback rows can refer to this order.
            string reValue = StringHelper.GetGUID();
            // The indexer overwrites any #DRIVER_ID# the caller passed in; AddDriveOption later
            // reads this same key.
            dicParam["#DRIVER_ID#"] = reValue;
            // The order code is fetched for the dealer in dicParam["#DLR_ID#"] through the same
            // transaction. That key must already exist here: the indexer reads it before the
            // #DLR_ID# check further down runs, so an absent key raises the dictionary's own
            // exception rather than a validation message.
            dicParam["#DIRVER_CODE#"] = DBHelper.GetOrderCode(tran, OrderCodeType.试乘试驾信息单,dicParam["#DLR_ID#"]);

            //参数有效性验证
            StringBuilder errInfo = new StringBuilder();

            // Each check treats an absent key and an empty string alike, while a value made only
            // of spaces passes. Every check runs whatever the earlier ones found, so errInfo
            // collects all problems. For example, if #CUST_INTENT_ID# is missing and #CUST_NAME#
            // is "", the message is "意向客户ID[#CUST_INTENT_ID#]不能为空;$客户名称[#CUST_NAME#]不能为空;$".
            if (!dicParam.ContainsKey("#CUST_INTENT_ID#")
                        || string.IsNullOrEmpty(dicParam["#CUST_INTENT_ID#"]))
            {
                errInfo.Append("意向客户ID[#CUST_INTENT_ID#]不能为空;");
                // The "$" follows each message's own semicolon, so a non-empty result always ends
                // with "$". Callers can split on it to recover the individual messages.
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CUST_NAME#")
                        || string.IsNullOrEmpty(dicParam["#CUST_NAME#"]))
            {
                errInfo.Append("客户名称[#CUST_NAME#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CUST_TEL#")
                        || string.IsNullOrEmpty(dicParam["#CUST_TEL#"]))
            {
                errInfo.Append("客户电话[#CUST_TEL#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CUST_LISENCE_CODE#")
                        || string.IsNullOrEmpty(dicParam["#CUST_LISENCE_CODE#"]))
            {
                errInfo.Append("客户驾证号[#CUST_LISENCE_CODE#]不能为空;");
                errInfo.Append("$");
            }

            // Province, city, county and street are each required on their own; none is filled
            // from another.
            if (!dicParam.ContainsKey("#ADDR_PROVINCE#")
                        || string.IsNullOrEmpty(dicParam["#ADDR_PROVINCE#"]))
            {
                errInfo.Append("联系地址-省份[#ADDR_PROVINCE#]不能为空;");
                errInfo.Append("$");
            }

            if (!dicParam.ContainsKey("#ADDR_CITY#")
                        || string.IsNullOrEmpty(dicParam["#ADDR_CITY#"]))
            {
                errInfo.Append("联系地址-城市[#ADDR_CITY#]不能为空;");
                errInfo.Append("$");
            }

            if (!dicParam.ContainsKey("#ADDR_COUNTY#")
                        || string.IsNullOrEmpty(dicParam["#ADDR_COUNTY#"]))
            {
                errInfo.Append("联系地址-区县[#ADDR_COUNTY#]不能为空;");
                errInfo.Append("$");
            }

            if (!dicParam.ContainsKey("#ADDR_STREET#")
                        || string.IsNullOrEmpty(dicParam["#ADDR_STREET#"]))
            {
                errInfo.Append("联系地址-街道[#ADDR_STREET#]不能为空;");
                errInfo.Append("$");
            }

            if (!dicParam.ContainsKey("#INTENT_CAR_TYPE_CODE#")
                        || string.IsNullOrEmpty(dicParam["#INTENT_CAR_TYPE_CODE#"]))
            {
                errInfo.Append("意向车型[#INTENT_CAR_TYPE_CODE#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CUST_LISENCE_TYPE#")
                        || string.IsNullOrEmpty(dicParam["#CUST_LISENCE_TYPE#"]))
            {
                errInfo.Append("客户驾证类型[#CUST_LISENCE_TYPE#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CURRENT_LEVEL#")
                        || string.IsNullOrEmpty(dicParam["#CURRENT_LEVEL#"]))
            {
                errInfo.Append("当前级别[#CURRENT_LEVEL#]不能为空;");
                errInfo.Append("$");
            }
            // Only presence is checked here. The date text is not parsed, so any non-empty string
            // passes.
            if (!dicParam.ContainsKey("#DIRVER_REGISTER_DATE#")
                        || string.IsNullOrEmpty(dicParam["#DIRVER_REGISTER_DATE#"]))
            {
                errInfo.Append("试乘试驾登记日期[#DIRVER_REGISTER_DATE#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#")
                        || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                errInfo.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#DIRVER_TYPE_CODE#")
                        || string.IsNullOrEmpty(dicParam["#DIRVER_TYPE_CODE#"]))
            {
                errInfo.Append("试乘试驾类型编码[#DIRVER_TYPE_CODE#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#DLR_SHORT_NAME#")
                        || string.IsNullOrEmpty(dicParam["#DLR_SHORT_NAME#"]))
            {
                errInfo.Append("专营店简称[#DLR_SHORT_NAME#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#DRIVE_EMP_CODE#")
                        || string.IsNullOrEmpty(dicParam["#DRIVE_EMP_CODE#"]))
            {
                errInfo.Append("驾车人编码[#DRIVE_EMP_CODE#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CAR_LICENSE#")
                        || string.IsNullOrEmpty(dicParam["#CAR_LICENSE#"]))
            {
                errInfo.Append("车牌号[#CAR_LICENSE#]不能为空;");
                errInfo.Append("$");
            }
            // Only presence is checked, so "0" passes and so does a non-numeric string.
            if (!dicParam.ContainsKey("#GIFT_QTY#")
                        || string.IsNullOrEmpty(dicParam["#GIFT_QTY#"]))
            {
                errInfo.Append("赠送礼品数[#GIFT_QTY#]不能为空;");
                errInfo.Append("$");
            }
            // Because the order-code lookup above has already read this key, it cannot be absent
            // by this point. This check can only report a null or empty value that GetOrderCode
            // accepted.
            if (!dicParam.ContainsKey("#DLR_ID#")
                        || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                errInfo.Append("专营店ID[#DLR_ID#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CA_EMP_ID#")
                        || string.IsNullOrEmpty(dicParam["#CA_EMP_ID#"]))
            {
                errInfo.Append("销售顾问ID[#CA_EMP_ID#]不能为空;");
                errInfo.Append("$");
            }

            // On creation both #CREATOR# and #MODIFIER# are required; AddDriveOption requires only
            // #CREATOR#.
            if (!dicParam.ContainsKey("#CREATOR#")
                        || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                errInfo.Append("创建人[#CREATOR#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#MODIFIER#")
                        || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
            {
                errInfo.Append("最后更新人员[#MODIFIER#]不能为空;");
                errInfo.Append("$");
            }

            //有参数缺失时收集异常信息并抛出参数验证异常
            if (errInfo.Length > 0)
            {
                // Thrown before UpdateDataInfo runs, so this method issues no insert. dicParam
                // still holds the new #DRIVER_ID# and #DIRVER_CODE# values.
                throw new DataAccessException(errInfo.ToString());
            }

            // The whole dicParam, including the generated #DRIVER_ID# and #DIRVER_CODE#, is passed
            // with the statement key and tran. This method never commits or rolls back, so that
            // decision stays with the caller.
            int iRes = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/试乘试驾/新增试乘试驾信息单", tran);

            //更新失败时抛出异常
            if (!(iRes > 0))
            {
                // Any result of zero or less counts as failure. The message carries only the
                // method name and a zero count, not the parameters.
                throw new ConcurrencyException("AddDriveOrder:num=0;");
            }

            // Reached only after a positive result; the same string remains in
            // dicParam["#DRIVER_ID#"].
            return reValue;
        }

        /// <summary>
        /// 创建试乘试驾反馈单
        /// </summary>
        /// <param name="tran">数据库连接事务</param>
        /// <param name="dicParam">传入参数字典</param>
        /// <returns></returns>
        public string AddDriveOption(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Each feedback row gets its own GUID under #DRIVER_OPTION_ID#, overwriting any
            // earlier value in the caller's dictionary. Unlike AddDriveOrder, no order code is
            // fetched, so no key is read before the checks below.
            string reValue = StringHelper.GetGUID();
            dicParam["#DRIVER_OPTION_ID#"] = reValue;

            //参数有效性验证
            StringBuilder errInfo = new StringBuilder();

            // #DRIVER_ID# ties the feedback to its order. If the caller reuses the dictionary
            // passed to AddDriveOrder, this key already holds the id that method generated.
            if (!dicParam.ContainsKey("#DRIVER_ID#")
                        || string.IsNullOrEmpty(dicParam["#DRIVER_ID#"]))
            {
                errInfo.Append("试乘试驾信息单ID[#DRIVER_ID#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#OPTION_CODE#")
                        || string.IsNullOrEmpty(dicParam["#OPTION_CODE#"]))
            {
                errInfo.Append("反馈项编码[#OPTION_CODE#]不能为空;");
                errInfo.Append("$");
            }
            // An empty string is rejected, so a blank answer cannot be stored through this method.
            if (!dicParam.ContainsKey("#OPTION_VALUE#")
                        || string.IsNullOrEmpty(dicParam["#OPTION_VALUE#"]))
            {
                errInfo.Append("选项[#OPTION_VALUE#]不能为空;");
                errInfo.Append("$");
            }

            // #CAR_BRAND_CODE# and #DLR_ID# are required here as well as on the order.
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#")
                        || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                errInfo.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
                errInfo.Append("$");
            }

            if (!dicParam.ContainsKey("#DLR_ID#")
                        || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                errInfo.Append("专营店ID[#DLR_ID#]不能为空;");
                errInfo.Append("$");
            }
            if (!dicParam.ContainsKey("#CREATOR#")
                        || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                errInfo.Append("创建人[#CREATOR#]不能为空;");
                errInfo.Append("$");
            }

            //有参数缺失时收集异常信息并抛出参数验证异常
            if (errInfo.Length > 0)
            {
                // Thrown before UpdateDataInfo runs, using the same "$"-terminated message format
                // as AddDriveOrder.
                throw new DataAccessException(errInfo.ToString());
            }

            // Each call creates one id and issues one update, so several feedback items need
            // several calls. Reusing one dictionary replaces #DRIVER_OPTION_ID# on each call.
            int iRes = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/试乘试驾/新增试乘试驾反馈单", tran);

            //更新失败时抛出异常
            if (!(iRes > 0))
            {
                // A result of zero or less fails the same way as in AddDriveOrder, and the message
                // names this method.
                throw new ConcurrencyException("AddDriveOption:num=0;");
            }

            // The returned id identifies this feedback row, not the order it refers to.
            return reValue;
        }

        public IDictionary<string, object> QueryTestDrive(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> InitFrmTestDriveManage(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> AddTestDrive(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> InitUC_TestDriveReg(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> SaveTestDrive(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> SaveTesDriveOption(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> QueryTestDriveVehicle(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> InitUC_TestDriveVehicle(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> AddTestDriveVehicle(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> SaveTestDriveVehicle(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> UpdateTestDriveVehicle(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }
    }
}
