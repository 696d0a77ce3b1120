//=================================================================
//系统功能：整车销售管理二期-客户-DIntentCustomer
//
//更改历史：
//DATE         VERSION  NOTE
//2012-3-15    01.00.00 新建
//=================================================================

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// Data access for intent customers. Methods add and update customers, write and read
    /// assignment logs, and run customer queries. Each method takes the caller's DbTransaction and
    /// a dictionary of #KEY# placeholder values. Several methods write into that dictionary, adding
    /// generated IDs or rewriting date filters into SQL fragments, so the caller sees those changes
    /// after the call.
    /// </summary>
    public class DIntentCustomer
    {
        /// <summary>
        /// 新增意向客户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddCustIntent(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A GUID is made up front and stored as INTENT_CUST_NO in the caller's dictionary,
            // replacing any value already there. The same GUID is the return value, so later rows
            // can refer to the new customer.
            string strIntentCustId = StringHelper.GetGUID();
            dicParam["#INTENT_CUST_NO#"] = strIntentCustId;
            // The dealer customer code is fetched before any validation, using the dealer ID as
            // read by indexer. If the DLR_ID key is missing, the indexer throws
            // KeyNotFoundException here, and the code is already fetched even if validation below
            // then fails.
            dicParam["#DLR_CUST_NO#"] = DBHelper.GetOrderCode(tran, OrderCodeType.专营店客户编码, dicParam["#DLR_ID#"]);

            // Checks collect their messages instead of throwing one by one, so a single exception
            // names every missing field. Each message ends in ";" followed by a "$" separator. For
            // example, missing CA_EMP_ID and BUY_FORM gives
            // "销售顾问[#CA_EMP_ID#]不能为空;$购买形态[#BUY_FORM#]不能为空;$".
            StringBuilder sbError = new StringBuilder();
            if (!dicParam.ContainsKey("#CA_EMP_ID#") || string.IsNullOrEmpty(dicParam["#CA_EMP_ID#"]))
            {
                sbError.Append("销售顾问[#CA_EMP_ID#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#CUSTOMER_SOURCE#") || string.IsNullOrEmpty(dicParam["#CUSTOMER_SOURCE#"]))
            {
                sbError.Append("客户来源[#CUSTOMER_SOURCE#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#BUY_FORM#") || string.IsNullOrEmpty(dicParam["#BUY_FORM#"]))
            {
                sbError.Append("购买形态[#BUY_FORM#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_LEVEL#") || string.IsNullOrEmpty(dicParam["#INTENT_LEVEL#"]))
            {
                sbError.Append("意向级别[#INTENT_LEVEL#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CAR_TYPE#") || string.IsNullOrEmpty(dicParam["#INTENT_CAR_TYPE#"]))
            {
                sbError.Append("意向车型[#INTENT_CAR_TYPE#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CAR_COLOR#") || string.IsNullOrEmpty(dicParam["#INTENT_CAR_COLOR#"]))
            {
                sbError.Append("意向车身颜色[#INTENT_CAR_COLOR#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#IS_RECOMMEND#") || string.IsNullOrEmpty(dicParam["#IS_RECOMMEND#"]))
            {
                sbError.Append("是否推荐[#IS_RECOMMEND#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#IS_VIP#") || string.IsNullOrEmpty(dicParam["#IS_VIP#"]))
            {
                sbError.Append("是否大客户[#IS_VIP#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CUST_TYPE#") || string.IsNullOrEmpty(dicParam["#INTENT_CUST_TYPE#"]))
            {
                sbError.Append("意向客户类型[#INTENT_CUST_TYPE#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#COME_ORDER_CODE#") || string.IsNullOrEmpty(dicParam["#COME_ORDER_CODE#"]))
            {
                sbError.Append("来店登记编码[#COME_ORDER_CODE#]不能为空;");
                sbError.Append("$");
            }
            
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                sbError.Append("创建人[#CREATOR#]不能为空;");
                sbError.Append("$");
            }
            // Any appended message makes the length non-zero, and the method throws before the
            // database is touched.
            if (sbError.Length > 0)
            {
                throw new DataAccessException(sbError.ToString());
            }
            // A count of 0 or less is the only failure here, so more than one affected row is
            // accepted.
            int count = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/意向客户/新增意向客户信息", tran);
            if (count <= 0)
            {
                throw new ConcurrencyException("AddCustIntent:num=0;");
            }
            // The method returns the generated INTENT_CUST_NO, not the dealer customer code it
            // also stored in the dictionary.
            return strIntentCustId;
        }
        /// <summary>
        /// 更新意向客户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateCustIntent(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // An update needs the customer key, the modifier and the concurrency control value.
            // When the update affects no rows, it is reported as ConcurrencyException rather than
            // as a validation error.
            StringBuilder sbError = new StringBuilder();
         
            if (!dicParam.ContainsKey("#INTENT_CUST_NO#") || string.IsNullOrEmpty(dicParam["#INTENT_CUST_NO#"]))
            {
                sbError.Append("意向客户编码[#INTENT_CUST_NO#]不能为空;");
                sbError.Append("$");
            }
            
            if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
            {
                sbError.Append("最后更新人员[#MODIFIER#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                sbError.Append("并发控制字段[#UPDATE_CONTROL_ID#]不能为空;");
                sbError.Append("$");
            }



            if (sbError.Length > 0)
            {
                throw new DataAccessException(sbError.ToString());
            }
            int count = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/意向客户/更新意向客户信息", tran);
            if (count <= 0)
            {
                throw new ConcurrencyException("UpdateCustIntent:num=0;");
            }
            // Success always yields the constant "1". Every failure surfaces only as an exception.
            return "1";
        }


        /// <summary>
        /// Same pattern as UpdateCustIntent, with INTENT_LEVEL also required, and it uses its own
        /// config entry for the level change. Missing fields are again collected and thrown
        /// together.
        /// </summary>
        public string UpdateCustIntentLevel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbError = new StringBuilder();

            if (!dicParam.ContainsKey("#INTENT_CUST_NO#") || string.IsNullOrEmpty(dicParam["#INTENT_CUST_NO#"]))
            {
                sbError.Append("意向客户编码[#INTENT_CUST_NO#]不能为空;");
                sbError.Append("$");
            }

            if (!dicParam.ContainsKey("#INTENT_LEVEL#") || string.IsNullOrEmpty(dicParam["#INTENT_LEVEL#"]))
            {
                sbError.Append("意向级别[#INTENT_LEVEL#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
            {
                sbError.Append("最后更新人员[#MODIFIER#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                sbError.Append("并发控制字段[#UPDATE_CONTROL_ID#]不能为空;");
                sbError.Append("$");
            }

            if (sbError.Length > 0)
            {
                throw new DataAccessException(sbError.ToString());
            }
            int count = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/意向客户/更新意向客户意向级别", tran);
            if (count <= 0)
            {
                throw new ConcurrencyException("UpdateCustIntentLevel:num=0;");
            }
            return "1";
        }

    
        /// <summary>
        /// 新增意向客户分配日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddCustAssignLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The assignment ID is a new GUID, written as CUST_ASSIGN_ID before validation and
            // returned on success. It overwrites any value the caller supplied.
            string strAssignId = StringHelper.GetGUID();
            dicParam["#CUST_ASSIGN_ID#"] = strAssignId;
            StringBuilder sbError = new StringBuilder();
            // Here the customer is identified by INTENT_CUST_ID, not by the INTENT_CUST_NO key
            // used in the update methods.
            if (!dicParam.ContainsKey("#INTENT_CUST_ID#") || string.IsNullOrEmpty(dicParam["#INTENT_CUST_ID#"]))
            {
                sbError.Append("意向客户ID[#INTENT_CUST_ID#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#NEW_CA_EMP_ID#") || string.IsNullOrEmpty(dicParam["#NEW_CA_EMP_ID#"]))
            {
                sbError.Append("新业代ID[#NEW_CA_EMP_ID#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                sbError.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                sbError.Append("专营店ID[#DLR_ID#]不能为空;");
                sbError.Append("$");
            }
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                sbError.Append("创建人[#CREATOR#]不能为空;");
                sbError.Append("$");
            }
            if (sbError.Length > 0)
            {
                throw new DataAccessException(sbError.ToString());
            }
            int count = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/意向客户/新增意向客户分配日志", tran);
            if (count <= 0)
            {
                throw new ConcurrencyException("AddCustAssignLog:num=0;");
            }
            return strAssignId;
        }

        /// <summary>
        /// 查询意向客户分配日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCustAssignLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The date filters are turned into SQL fragments inside the dictionary itself. A begin
            // value is normalised by FormatDate and becomes an inclusive bound, " AND
            // ASSIGN_DATE>=TO_DATE('<yyyy-MM-dd HH:mm:ss>','yyyy-MM-dd hh24:mi:ss')". A value
            // FormatDate cannot parse still produces the fragment, with an empty literal inside
            // TO_DATE.
            if (dicParam.ContainsKey("#ASSIGN_DATE_BEGIN#") && !string.IsNullOrEmpty(dicParam["#ASSIGN_DATE_BEGIN#"]))
            {
                dicParam["#ASSIGN_DATE_BEGIN#"] = " AND ASSIGN_DATE>=TO_DATE('" + FormatDate(dicParam["#ASSIGN_DATE_BEGIN#"]) + "','yyyy-MM-dd hh24:mi:ss')";
            }
            else
            {
                // An absent or empty begin value is set to "". The placeholder then always exists
                // and adds nothing to the SQL, and the caller's dictionary gains the key.
                dicParam["#ASSIGN_DATE_BEGIN#"] = "";
            }
            if (dicParam.ContainsKey("#ASSIGN_DATE_END#") && !string.IsNullOrEmpty(dicParam["#ASSIGN_DATE_END#"]))
            {
                // The end bound adds one day to the parsed value and uses a strict "<". An end
                // value at midnight therefore covers the whole of that day, while an end value
                // with a time of day extends to that time on the next day.
                dicParam["#ASSIGN_DATE_END#"] = " AND ASSIGN_DATE<TO_DATE('" + FormatDate(dicParam["#ASSIGN_DATE_END#"]) + "','yyyy-MM-dd hh24:mi:ss')+1";
            }
            else
            {
                dicParam["#ASSIGN_DATE_END#"] = "";
            }

            DataTable dt = DBHelper.QueryDataFromConfig("CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户分配日志", dicParam, tran);
            return dt;
        }
        /// <summary>
        /// 根据查询条件查询意向客户
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryIntentCustInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            DataTable dt;
            string strConfigName;

            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            StringBuilder sbError = new StringBuilder();
            // Only DLR_CUST_NO is required. Its message ends in "." instead of ";" but still uses
            // the "$" separator.
            if (!dicParam.ContainsKey("#DLR_CUST_NO#") || string.IsNullOrEmpty(dicParam["#DLR_CUST_NO#"]))
            {
                sbError.Append("专营店客户编码[DLR_CUST_NO]不能为空.");
                sbError.Append("$");
            }
            if (sbError.Length > 0)
            {
                throw new DataAccessException(sbError.ToString());
            }
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-意向客户信息";
            // Nine config queries run one after another with the same dictionary and transaction.
            // Each resulting DataTable is stored under a fixed Chinese key, so callers look up
            // sections by those exact names.
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
           
           

            dicResult["意向客户信息"] = dt;

            //个人爱好
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-个人爱好信息";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["个人爱好信息"] = dt;

            //客户网络通讯方式
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-网络联系方式";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["网络联系方式"] = dt;

            //地址
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-联系地址";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["联系地址"] = dt;

            //电话
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-联系电话";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["联系电话"] = dt;
          
            //客户联系人
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-客户联系人";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["客户联系人"] = dt;

            //专营店客户信息表
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-专营店客户信息";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["专营店客户信息"] = dt;

            //专营店公司客户
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-专营店公司客户信息";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["专营店公司客户信息"] = dt;

            //专营店个人客户
            strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户详细信息-专营店个人客户信息";
            dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            dicResult["专营店个人客户信息"] = dt;


            // The result always holds the same nine keys, one per query above.
            return dicResult;
        }

        public DataTable QueryIntentCust(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // CA_EMP_ID may hold a comma-separated list. Quotes are stripped, empty entries are
            // dropped, and each ID is wrapped in single quotes, so "'a',,b" becomes "'a','b'".
            // That list replaces the placeholder in the SQL.
            if (dicParam.ContainsKey("#CA_EMP_ID#")&&!string.IsNullOrEmpty(dicParam["#CA_EMP_ID#"]))
            {
                string[] caEmpIds = dicParam["#CA_EMP_ID#"].Replace("'", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string caEmp = "'" + string.Join("','", caEmpIds) + "'";
                dicParam["#CA_EMP_ID#"] = caEmp;
            }
            // ADDR_KEY is always set to null, overriding any value the caller passed.
            dicParam["#ADDR_KEY#"] = null;
            // Unlike QueryCustAssignLog, a missing or empty date key is left as it is here, not
            // set to "".
            if (dicParam.ContainsKey("#CREATED_DATE_BEGIN#") && !string.IsNullOrEmpty(dicParam["#CREATED_DATE_BEGIN#"]))
            {
                dicParam["#CREATED_DATE_BEGIN#"] = " AND INTENT.CREATED_DATE>=TO_DATE('" + FormatDate(dicParam["#CREATED_DATE_BEGIN#"]) + "','yyyy-MM-dd hh24:mi:ss')";
            }
            if (dicParam.ContainsKey("#CREATED_DATE_END#") && !string.IsNullOrEmpty(dicParam["#CREATED_DATE_END#"]))
            {
                dicParam["#CREATED_DATE_END#"] = " AND INTENT.CREATED_DATE<TO_DATE('" + FormatDate(dicParam["#CREATED_DATE_END#"]) + "','yyyy-MM-dd hh24:mi:ss')+1";
            }
            if (dicParam.ContainsKey("#PRE_VISIT_DATE#") && !string.IsNullOrEmpty(dicParam["#PRE_VISIT_DATE#"]))
            {
                // PRE_VISIT_DATE gives only an upper bound: rows before the end of the given day,
                // using the same plus-one-day rule as CREATED_DATE_END.
                dicParam["#PRE_VISIT_DATE#"] = " AND INTENT.PRE_VISIT_DATE<TO_DATE('" + FormatDate(dicParam["#PRE_VISIT_DATE#"]) + "','yyyy-MM-dd hh24:mi:ss')+1";

            }
           
            string strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户信息";

            DataTable dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            return dt;


        }


        /// <summary>
        /// The dictionary is passed to the config query unchanged.
        /// </summary>
        public DataTable QueryActionRule(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string strConfigName = "CYVATRA/整车管理/基础操作/客户/意向客户/查询意向客户维护活动规则";
           
            DataTable dt = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            return dt;
        }


        /// <summary>
        /// 查询意向客户信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryIntentCustomer(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            return dicResult;
        }

        /// <summary>
        /// 将日期字符串规范为yyyy-MM-dd HH:mm:ss格式，无法识别时返回空串
        /// </summary>
        /// <param name="strDate"></param>
        /// <returns></returns>
        private static string FormatDate(string strDate)
        {
            // TryParse reads the input by the current culture. The output uses the invariant
            // culture with 24-hour HH, to match the hh24 mask in the TO_DATE fragments. Input that
            // does not parse returns "".
            DateTime dtValue;
            if (DateTime.TryParse(strDate, out dtValue))
            {
                return dtValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }
    }
}
