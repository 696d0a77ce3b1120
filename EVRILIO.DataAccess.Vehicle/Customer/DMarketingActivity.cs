/*
 * Reads and writes marketing activities and the resource and sales-consultant rows attached to
 * them. Each method takes a caller-owned DbTransaction and a string dictionary whose #NAME# keys
 * go to EVRILIO.Tools.DBHelper under a named configuration path. Write methods set any generated
 * key, collect every missing or empty required field into one '$'-separated DataAccessException,
 * run the statement, and raise ConcurrencyException when the returned count is too low. The
 * caller's dictionary is changed in place. No method commits or rolls back the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// 营销活动数据
    /// </summary>
   public class DMarketingActivity
    {
       #region 营销活动数据
       #region 查询营销活动数据
       /// <summary>
       /// 查询营销活动数据
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">查询条件</param>
       /// <returns>营销活动数据</returns>
       public DataTable QueryActivity(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // An empty begin date is left as the empty string. A non-empty one is replaced in the
           // caller's dictionary by an SQL fragment, so passing the same dictionary again would
           // wrap that fragment inside a second TO_DATE literal.
           if (dicParam.ContainsKey("#BEGIN_DATE#") && dicParam["#BEGIN_DATE#"].ToString() != "")
           {
               // Single quotes are doubled so the value stays inside the string literal. The value
               // must fit the 'yyyy-MM-dd hh24:mi:ss' mask given to TO_DATE. The fragment keeps
               // rows whose BEGIN_DATE is on or before that moment.
               dicParam["#BEGIN_DATE#"] = " AND BEGIN_DATE<=TO_DATE('" + dicParam["#BEGIN_DATE#"].Replace("'", "''") + "','yyyy-MM-dd hh24:mi:ss') ";

           }
           // This check does not depend on the begin-date branch, so the begin filter, the end
           // filter, both or neither can be applied.
           if (dicParam.ContainsKey("#END_DATE#") && dicParam["#END_DATE#"].ToString() != "")
           {
               // The trailing +1 adds one day to the parsed value. For example, day D with a
               // midnight time keeps only rows whose END_DATE is at or after midnight of day D+1.
               dicParam["#END_DATE#"] = " AND END_DATE>=TO_DATE('" + dicParam["#END_DATE#"].Replace("'", "''") + "','yyyy-MM-dd hh24:mi:ss')+1 ";
           }
           // The dictionary is passed on as it now stands: the two date keys hold the fragments
           // built above or an empty string, and all other keys are unchanged.
           DataTable dt = EVRILIO.Tools.DBHelper.QueryDataFromConfig("CYVATRA/整车管理/基础操作/客户/营销活动/查询营销活动", dicParam, tran);
           // The table from DBHelper is returned as is, with no further filtering or shaping here.
           return dt;
       }
       #endregion 查询营销活动数据
       #region 新增营销活动数据
       /// <summary>
       /// 新增营销活动数据
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">参数</param>
       /// <returns>返回营销活动主键</returns>
       public String AddActivity(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           //取得SALE_ACTION_ID值
           String id = EVRILIO.Tools.StringHelper.GetGUID();

           // The new GUID is written before validation, so the caller's dictionary holds it even
           // when the checks below throw. On success the same value is returned.
           dicParam["#SALE_ACTION_ID#"] = id;

           //检查
           StringBuilder sb = new StringBuilder();

           #region 检查
           // Each check appends its message plus a '$' separator instead of throwing. One
           // exception therefore lists every problem: with #DLR_ID# and #CREATOR# both absent, it
           // carries two messages, each ending in ';$'.
           if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
           {
               sb.Append("专营店ID[#DLR_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#SALE_ACTION_NAME#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_NAME#"]))
           {
               sb.Append("营销活动名称[#SALE_ACTION_NAME#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#SALE_ACTION_TYPE#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_TYPE#"]))
           {
               sb.Append("营销活动类型[#SALE_ACTION_TYPE#]不能为空;");
               sb.Append("$");
           }
           // Dates are only checked for presence. Unlike QueryActivity, they are passed on as
           // given, with no format check or TO_DATE wrapping.
           if (!dicParam.ContainsKey("#END_DATE#") || string.IsNullOrEmpty(dicParam["#END_DATE#"]))
           {
               sb.Append("结束日期[#END_DATE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#BEGIN_DATE#") || string.IsNullOrEmpty(dicParam["#BEGIN_DATE#"]))
           {
               sb.Append("开始日期[#BEGIN_DATE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#SALE_ACTIVITY_LEVEL#") || string.IsNullOrEmpty(dicParam["#SALE_ACTIVITY_LEVEL#"]))
           {
               sb.Append("营销活动级别[#SALE_ACTIVITY_LEVEL#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
           {
               sb.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
               sb.Append("$");
           }
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                sb.Append("创建人[#CREATOR#]不能为空;");
                sb.Append("$");
            }
           #endregion 检查

           // Throwing here, before the code lookup, ensures that the #DLR_ID# read for
           // GetOrderCode is present and non-empty.
           if (sb.Length > 0)
           {
               // The message holds all eight possible check failures joined in order, so callers
               // can split on '$' to get one entry per missing field.
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }

           //计划编码
           dicParam["#SALE_ACTION_CODE#"] = EVRILIO.Tools.DBHelper.GetOrderCode(tran, EVRILIO.Tools.OrderCodeType.营销活动编码, dicParam["#DLR_ID#"]);

           // #SALE_ACTION_CODE# is filled in just before this insert by DBHelper.GetOrderCode,
           // using the marketing-activity code type and #DLR_ID# inside the same transaction.
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/新增营销活动", tran);
           // A count of zero or less is raised as ConcurrencyException, the same as on the update
           // paths.
           if (num <= 0)
           {
               throw new EVRILIO.Tools.ConcurrencyException("AddActivity:num=0;");
           }
           // Returns the GUID made at the top, which also stays in dicParam["#SALE_ACTION_ID#"].
           return id;
       }
       #endregion 新增营销活动数据
       #region 审核营销活动
       /// <summary>
       /// 审核营销活动
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">查询条件</param>
       /// <returns>成功返回1</returns>
       public String AuditActivity(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           //并发控制字段
           dicParam["#UPDATE_CONTROL_ID#"] = EVRILIO.Tools.StringHelper.GetGUID();
           // #UPDATE_CONTROL_ID# was just overwritten with a fresh GUID, so any caller value is
           // discarded. Only #UPDATE_CONTROL_ID_OLD# is validated below.
           StringBuilder sb = new StringBuilder();
           //检查
           #region 检查
           if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
           {
               sb.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
               sb.Append("$");
           }
           // Audit also requires #PLAN_STATUS#, #AUDITOR# and #LAST_UPDATED_DATE#. The status is
           // only tested for being non-empty, not against any set of allowed values.
           if (!dicParam.ContainsKey("#PLAN_STATUS#") || string.IsNullOrEmpty(dicParam["#PLAN_STATUS#"]))
           {
               sb.Append("计划状态[#PLAN_STATUS#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#AUDITOR#") || string.IsNullOrEmpty(dicParam["#AUDITOR#"]))
           {
               sb.Append("审核人[#AUDITOR#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#LAST_UPDATED_DATE#") || string.IsNullOrEmpty(dicParam["#LAST_UPDATED_DATE#"]))
           {
               sb.Append("最后更新时间[#LAST_UPDATED_DATE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID_OLD#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID_OLD#"]))
           {
               sb.Append("行记录当前并发控制字段[#UPDATE_CONTROL_ID_OLD#]不能为空;");
               sb.Append("$");
           }
           #endregion 检查

           // All five checks run before this point, so a single call can report a missing ID and a
           // missing old control value together.
           if (sb.Length > 0)
           {
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }
           // A count of zero or less is treated as a concurrency conflict and raised as
           // ConcurrencyException.
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/审核营销活动", tran);
           if (num <= 0)
           {
               throw new EVRILIO.Tools.ConcurrencyException("AuditActivity:num=1;");
           }
           // Success is reported as the fixed string "1", not as the returned count.
           return "1";
       }
       #endregion 审核营销活动
       #region 删除营销活动
       /// <summary>
       /// 删除营销活动
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">查询条件</param>
       /// <returns>成功返回1</returns>
       public String DeleteActivity(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           //并发控制字段
           dicParam["#UPDATE_CONTROL_ID#"] = EVRILIO.Tools.StringHelper.GetGUID();
           // Same pattern as auditing: the fresh #UPDATE_CONTROL_ID# is already set, and
           // #SALE_ACTION_ID#, #MODIFIER# and #UPDATE_CONTROL_ID_OLD# must be non-empty.
           StringBuilder sb = new StringBuilder();
           //检查
           #region 检查
           if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
           {
               sb.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
           {
               sb.Append("最后更新人员[#MODIFIER#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID_OLD#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID_OLD#"]))
           {
               sb.Append("行记录当前并发控制字段[#UPDATE_CONTROL_ID_OLD#]不能为空;");
               sb.Append("$");
           }
           #endregion 检查

           if (sb.Length > 0)
           {
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }
           // What the configured statement does to the row is set by the configuration; here
           // success means only a count above zero.
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/删除营销活动", tran);
           if (num <= 0)
           {
               // On failure nothing is reverted here; rollback is up to whoever owns the
               // transaction.
               throw new EVRILIO.Tools.ConcurrencyException("DeleteActivity:num=0;");
           }
           return "1";
       }
       #endregion 删除营销活动
       #region 修改营销活动
       /// <summary>
       /// 修改营销活动
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">查询条件</param>
       /// <returns>成功返回1</returns>
       public String UpdateActivity(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // Unlike audit and delete, update creates no control ID: the caller must supply
           // #UPDATE_CONTROL_ID#, and #UPDATE_CONTROL_ID_OLD# is not checked. Unlike AddActivity,
           // #SALE_ACTION_NAME# and #CREATOR# are not required, and #MODIFIER# is.
           StringBuilder sb = new StringBuilder();
           //检查
           #region 检查
           if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
           {
               sb.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
           {
               sb.Append("专营店ID[#DLR_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#SALE_ACTION_TYPE#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_TYPE#"]))
           {
               sb.Append("营销活动类型[#SALE_ACTION_TYPE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#END_DATE#") || string.IsNullOrEmpty(dicParam["#END_DATE#"]))
           {
               sb.Append("结束日期[#END_DATE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#BEGIN_DATE#") || string.IsNullOrEmpty(dicParam["#BEGIN_DATE#"]))
           {
               sb.Append("开始日期[#BEGIN_DATE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#SALE_ACTIVITY_LEVEL#") || string.IsNullOrEmpty(dicParam["#SALE_ACTIVITY_LEVEL#"]))
           {
               sb.Append("营销活动级别[#SALE_ACTIVITY_LEVEL#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
           {
               sb.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
           {
               sb.Append("最后更新人员[#MODIFIER#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
           {
               sb.Append("并发控制字段[#UPDATE_CONTROL_ID#]不能为空;");
               sb.Append("$");
           }
           
           #endregion 检查

           // Reached with nine required keys checked; any failures are thrown together.
           if (sb.Length > 0)
           {
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }
           // The dates go through unchanged here as well, with none of QueryActivity's fragment
           // rewriting.
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/修改营销活动", tran);
           if (num <= 0)
           {
               throw new EVRILIO.Tools.ConcurrencyException("UpdateActivity:num=0;");
           }
           return "1";
       }
       #endregion 修改营销活动
       #endregion 营销活动数据
       #region 营销活动资源数据
       #region 新增营销活动资源数据
       /// <summary>
       /// 新增营销活动资源数据
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">参数</param>
       /// <returns>返回营销活动资源主键</returns>
       public String AddActivityResource(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           //取得SALE_PLAN_RES_ID值
           String id = EVRILIO.Tools.StringHelper.GetGUID();

           // As in AddActivity, the new resource key is written before validation and returned on
           // success. #SALE_ACTION_ID# links the resource to its activity.
           dicParam["#SALE_PLAN_RES_ID#"] = id;

           //检查
           StringBuilder sb = new StringBuilder();

           #region 检查
           if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
           {
               sb.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#RES_NAME#") || string.IsNullOrEmpty(dicParam["#RES_NAME#"]))
           {
               sb.Append("营销活动资源名称[#RES_NAME#]不能为空;");
               sb.Append("$");
           }
           // #RES_QTY# and #RESOURCE_AMOUNT# are only tested for being non-empty. Any string,
           // including non-numeric text, reaches the configured statement.
           if (!dicParam.ContainsKey("#RES_QTY#") || string.IsNullOrEmpty(dicParam["#RES_QTY#"]))
           {
               sb.Append("营销活动资源数量[#RES_QTY#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#RESOURCE_AMOUNT#") || string.IsNullOrEmpty(dicParam["#RESOURCE_AMOUNT#"]))
           {
               sb.Append("营销活动资源金额[#RESOURCE_AMOUNT#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#PRINCIPAL#") || string.IsNullOrEmpty(dicParam["#PRINCIPAL#"]))
           {
               sb.Append("责任人[#PRINCIPAL#]不能为空;");
               sb.Append("$");
           }
           // #RES_DESC# is required too, so a resource with an empty description is rejected.
           if (!dicParam.ContainsKey("#RES_DESC#") || string.IsNullOrEmpty(dicParam["#RES_DESC#"]))
           {
               sb.Append("营销活动资源描述[#RES_DESC#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
           {
               sb.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
           {
               sb.Append("专营店ID[#DLR_ID#]不能为空;");
               sb.Append("$");
           }

            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                sb.Append("创建人[#CREATOR#]不能为空;");
                sb.Append("$");
            }
           #endregion 检查

           if (sb.Length > 0)
           {
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }

           // No code is generated for resources. The insert runs right after the nine checks.
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/新增营销活动资源", tran);
           if (num <= 0)
           {
               throw new EVRILIO.Tools.ConcurrencyException("AddActivityResource:num=0;");
           }
           return id;
       }
       #endregion 新增营销活动资源数据
       #region 查询营销活动资源数据
       /// <summary>
       /// 查询营销活动资源数据
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">查询条件</param>
       /// <returns>营销活动资源数据</returns>
       public DataTable QueryActivityResource(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // dicParam is passed through untouched; unlike QueryActivity, no keys are rewritten
           // here.
           DataTable dt = EVRILIO.Tools.DBHelper.QueryDataFromConfig("CYVATRA/整车管理/基础操作/客户/营销活动/查询营销活动资源", dicParam, tran);
           return dt;
       }
       #endregion 查询营销活动资源数据
       #region 删除营销活动资源
       /// <summary>
       /// 删除营销活动资源
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">查询条件</param>
       /// <returns>成功返回1</returns>
       public String DeleteActivityResource(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           //并发控制字段
           dicParam["#UPDATE_CONTROL_ID#"] = EVRILIO.Tools.StringHelper.GetGUID();
           // The control ID is refreshed as in DeleteActivity. Both #SALE_PLAN_RES_ID# and
           // #SALE_ACTION_ID# must be given.
           StringBuilder sb = new StringBuilder();
           //检查
           #region 检查
           if (!dicParam.ContainsKey("#SALE_PLAN_RES_ID#") || string.IsNullOrEmpty(dicParam["#SALE_PLAN_RES_ID#"]))
           {
               sb.Append("营销活动资源ID[#SALE_PLAN_RES_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
           {
               sb.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
           {
               sb.Append("最后更新人员[#MODIFIER#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID_OLD#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID_OLD#"]))
           {
               sb.Append("并发控制字段[#UPDATE_CONTROL_ID_OLD#]不能为空;");
               sb.Append("$");
           }
           #endregion 检查

           if (sb.Length > 0)
           {
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/删除营销活动资源", tran);
           if (num <= 0)
           {
               // Zero or fewer affected rows becomes ConcurrencyException, as with DeleteActivity.
               throw new EVRILIO.Tools.ConcurrencyException("DeleteActivityResource:num=0;");
           }
           return "1";
       }
       #endregion 删除营销活动资源
       #endregion 营销活动资源数据

       #region 营销活动效销售顾问数据
       #region 新增营销活动销售顾问数据
       /// <summary>
       /// 新增营销活动销售顾问数据
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">参数</param>
       /// <returns>返回营销活动销售顾问主键</returns>
       public String AddActivityEmp(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           //取得SALE_PLAN_EMP_ID值
           String id = EVRILIO.Tools.StringHelper.GetGUID();

           // Each call creates a new #SALE_PLAN_EMP_ID#. Nothing in this method stops the same
           // #CA_EMP_ID# from being linked twice to one activity.
           dicParam["#SALE_PLAN_EMP_ID#"] = id;

           //检查
           StringBuilder sb = new StringBuilder();

           #region 检查
           if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
           {
               sb.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#CA_EMP_ID#") || string.IsNullOrEmpty(dicParam["#CA_EMP_ID#"]))
           {
               sb.Append("销售顾问ID[#CA_EMP_ID#]不能为空;");
               sb.Append("$");
           }

           if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
           {
               sb.Append("创建人[#CREATOR#]不能为空;");
               sb.Append("$");
           }
           #endregion 检查

           // Only three keys are checked: #SALE_ACTION_ID#, #CA_EMP_ID# and #CREATOR#.
           if (sb.Length > 0)
           {
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }

           // No control ID is set for consultant links, so there is no stamp to pass to later
           // updates.
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/新增营销活动销售顾问", tran);
           if (num <= 0)
           {
               throw new EVRILIO.Tools.ConcurrencyException("AddActivityEmp:num=0;");
           }
           return id;
       }
       #endregion 新增营销活动销售顾问数据

       #region 删除营销活动全部关联销售顾问
       /// <summary>
       /// 删除营销活动全部关联销售顾问
       /// </summary>
       /// <param name="tran">事务</param>
       /// <param name="dicParam">查询条件</param>
       /// <returns>成功返回1</returns>
       public String DeleteActivityEmps(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // Clears every consultant link for #SALE_ACTION_ID# in one statement. No control ID is
           // generated or checked, so any existing links are affected regardless of concurrent
           // changes.
           StringBuilder sb = new StringBuilder();
           //检查
           #region 检查
           if (!dicParam.ContainsKey("#SALE_ACTION_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ACTION_ID#"]))
           {
               sb.Append("营销活动ID[#SALE_ACTION_ID#]不能为空;");
               sb.Append("$");
           }
           if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
           {
               sb.Append("最后更新人员[#MODIFIER#]不能为空;");
               sb.Append("$");
           }
           #endregion 检查

           if (sb.Length > 0)
           {
               throw new EVRILIO.Tools.DataAccessException(sb.ToString());
           }
           int num = EVRILIO.Tools.DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/营销活动/删除营销活动全部销售顾问", tran);
           // Only a negative count fails. Zero is accepted, so an activity with no linked
           // consultants still returns "1".
           if (num < 0)
           {
               throw new EVRILIO.Tools.ConcurrencyException("DeleteActivityEmps:num=0;");
           }
           return "1";
       }
       #endregion 删除营销活动全部关联销售顾问
       #endregion 营销活动效销售顾问数据
    }
}
