/*
 * Maintains the windows in which dealer stores may draw up monthly purchase demand plans. It
 * inserts, updates and deletes window settings and store plans, and it reads back a store's plan
 * months, start and end dates and vehicle configurations. It also decides whether the database's
 * current time falls inside a store's window. Most public methods first check their input and
 * throw a DataAccessException naming the method and the missing value. They then run named SQL
 * from configuration under strPath through DBHelper in the caller's transaction. Each write method
 * raises ConcurrencyException when it affects no row, leaving rollback to whoever owns the
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 月需求计划制定时机设置数据访问
    /// </summary>
    public class DMonthPlanSet
    {
        /// <summary>
        /// 基础文件路径
        /// </summary>
        private string strPath = "CYVATRA/整车管理/基础数据/采购需求计划/";

        /// <summary>
        /// 更新月需求计划制定时机
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicData">[DLR_IDS][USER_ID]</param>
        public void UpdateMonthPlanSetTime(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // A null dictionary is rejected in the else branch, so the key checks inside can index
            // it safely. DLR_IDS carries a group of store ids in one value.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#DLR_IDS#") || string.IsNullOrEmpty(dicData["#DLR_IDS#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.UpdateMonthPlanSetTime,获取专营店ID组失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.UpdateMonthPlanSetTime,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.UpdateMonthPlanSetTime,获取输入参数失败！");
            }

            // Here the statement path is passed first, unlike the dictionary-first UpdateDataInfo
            // calls in the brand privilege class. Zero affected rows throws ConcurrencyException
            // with no message.
            int intUpdate = DBHelper.UpdateDataInfo(strPath + "更新月需求计划制定时机", dicData, tran);
            if (!(intUpdate > 0))
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 新增月需求计划制定时机
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicData">[DLR_ID_LIST][CAR_BRAND_CODE][PLAN_MONTHS][CAR_CONFIG_ID_LIST][CAR_COLOR_ID_LIST][CAR_INCOLOR_ID_LIST][USER_ID]</param>
        public void AddMonthPlanSetTime(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // All seven keys must be present and non-empty before anything is written, so a
            // missing one leaves the database untouched.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#DLR_ID_LIST#") || string.IsNullOrEmpty(dicData["#DLR_ID_LIST#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取专营店ID组失败！");
                }
                if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取品牌编码失败！");
                }
                if (!dicData.ContainsKey("#PLAN_MONTHS#") || string.IsNullOrEmpty(dicData["#PLAN_MONTHS#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取计划月份组失败！");
                }
                if (!dicData.ContainsKey("#CAR_CONFIG_ID_LIST#") || string.IsNullOrEmpty(dicData["#CAR_CONFIG_ID_LIST#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取车型配置ID组失败！");
                }
                if (!dicData.ContainsKey("#CAR_COLOR_ID_LIST#") || string.IsNullOrEmpty(dicData["#CAR_COLOR_ID_LIST#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取车身颜色ID组失败！");
                }
                if (!dicData.ContainsKey("#CAR_INCOLOR_ID_LIST#") || string.IsNullOrEmpty(dicData["#CAR_INCOLOR_ID_LIST#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取内饰颜色ID组失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.AddMonthPlanSetTime,获取输入参数失败！");
            }

            //按计划月份逐月新增
            string[] arrPlanMonths = dicData["#PLAN_MONTHS#"].Split(new char[] { ',' });
            // String.Split keeps empty entries. PLAN_MONTHS "3,4" gives two inserts, with
            // PLAN_MONTH "3" then "4". An input such as "3,,4", or one with a trailing comma, also
            // gives an insert with an empty PLAN_MONTH.
            foreach (string strPlanMonth in arrPlanMonths)
            {
                // The single month is written into the caller's dictionary so the configured
                // insert can read #PLAN_MONTH#. After the loop the key still holds the last month.
                dicData["#PLAN_MONTH#"] = strPlanMonth;
                // Each month is inserted separately. If one insert affects no row, the exception
                // stops the loop, and months already inserted stay in the transaction until the
                // caller commits or rolls back.
                int intInsert = DBHelper.UpdateDataInfo(strPath + "新增月需求计划制定时机", dicData, tran);
                if (!(intInsert > 0))
                {
                    throw new ConcurrencyException();
                }
            }
        }

        /// <summary>
        /// 删除月需求计划制定时机
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicData">[DLR_IDS][USER_ID]</param>
        public void DeleteMonthPlanSetTime(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Same input rules as UpdateMonthPlanSetTime: a non-null dictionary with non-empty
            // DLR_IDS and USER_ID.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#DLR_IDS#") || string.IsNullOrEmpty(dicData["#DLR_IDS#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.DeleteMonthPlanSetTime,获取专营店ID组失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.DeleteMonthPlanSetTime,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.DeleteMonthPlanSetTime,获取输入参数失败！");
            }

            // Deleting nothing counts as a failure: zero affected rows throws
            // ConcurrencyException, so removing a setting that is already gone is reported as an
            // error.
            int intDelete = DBHelper.UpdateDataInfo(strPath + "删除月需求计划制定时机", dicData, tran);
            if (!(intDelete > 0))
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 删除专营店月需求计划
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicData">[DLR_IDS][PLAN_MONTHS][USER_ID]</param>
        public void DeleteDLRMonthPlan(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Unlike the window delete, this method also needs PLAN_MONTHS. It passes that value
            // unchanged to a single statement instead of looping per month as AddMonthPlanSetTime
            // does.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#DLR_IDS#") || string.IsNullOrEmpty(dicData["#DLR_IDS#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.DeleteDLRMonthPlan,获取专营店ID组失败！");
                }
                if (!dicData.ContainsKey("#PLAN_MONTHS#") || string.IsNullOrEmpty(dicData["#PLAN_MONTHS#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.DeleteDLRMonthPlan,获取计划月份组失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.DeleteDLRMonthPlan,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.DeleteDLRMonthPlan,获取输入参数失败！");
            }

            int intDelete = DBHelper.UpdateDataInfo(strPath + "删除专营店月需求计划", dicData, tran);
            if (!(intDelete > 0))
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 查询专营店月需求计划制定时机
        /// </summary>
        /// <param name="dicData">[DLR_ID]</param>
        /// <param name="tran">数据库链接</param>
        /// <returns>[PLAN_MONTH_TABLE][BEGIN_DATE][END_DATE][CAR_CONFIG_TABLE]</returns>
        public IDictionary<string, object> QueryMonthPlanSetTime(IDictionary<string, string> dicData, DbTransaction tran)
        {
            DataTable dtCarConfig = null;
            DataTable dtPlanMonth = null;
            DataTable dtDate = null;
            string strSqlPath = string.Empty;
            // A key is added only when its query returns rows, so callers must test ContainsKey. A
            // store with nothing configured gets an empty dictionary rather than null entries.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            if (dicData != null)
            {
                if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.QueryMonthPlanSetTime,获取专营店ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.QueryMonthPlanSetTime,获取数据输入参数失败！");
            }

            //计划月份
            strSqlPath = strPath + "查询专营店月需求计划制定月份";
            dtPlanMonth = DBHelper.QueryDataFromConfig(strSqlPath, dicData, tran);
            if (dtPlanMonth.Rows.Count > 0)
            {
                dicResult["#PLAN_MONTH_TABLE#"] = dtPlanMonth;
            }

            //开始时间
            strSqlPath = strPath + "查询专营店月需求计划制定开始时间";
            // Only the first row's BEGIN_DATE is taken, as text. The same dtDate variable is then
            // reused for the end-date query below.
            dtDate = DBHelper.QueryDataFromConfig(strSqlPath, dicData, tran);
            if (dtDate.Rows.Count > 0)
            {
                dicResult["#BEGIN_DATE#"] = dtDate.Rows[0]["BEGIN_DATE"].ToString();
            }

            //结束时间
            strSqlPath = strPath + "查询专营店月需求计划制定结束时间";
            dtDate = DBHelper.QueryDataFromConfig(strSqlPath, dicData, tran);
            if (dtDate.Rows.Count > 0)
            {
                dicResult["#END_DATE#"] = dtDate.Rows[0]["END_DATE"].ToString();
            }

            //车型配置
            strSqlPath = strPath + "查询专营店月需求计划制定车型配置";
            // The configuration table is stored whole, like the plan-month table, while the two
            // dates are reduced to single strings.
            dtCarConfig = DBHelper.QueryDataFromConfig(strSqlPath, dicData, tran);
            if (dtCarConfig.Rows.Count > 0)
            {
                dicResult["#CAR_CONFIG_TABLE#"] = dtCarConfig;
            }

            return dicResult;
        }

        /// <summary>
        /// 校验专营店当前是否可以制定月需求计划
        /// </summary>
        /// <param name="DLR_ID">专营店ID</param>
        /// <param name="tran">数据库链接</param>
        /// <returns>当前时间在制定时间范围内返回true</returns>
        public bool CheckCanMakeMonthPlan(string DLR_ID, DbTransaction tran)
        {
            DataTable dtTime = null;
            string strSqlPath = string.Empty;
            bool blnCanMake = false;
            DateTime dtBegin = default(DateTime);
            DateTime dtEnd = default(DateTime);
            DateTime dtNow = default(DateTime);
            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            // A null or empty id fails before any query runs.
            if (string.IsNullOrEmpty(DLR_ID))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.CheckCanMakeMonthPlan,获取专营店ID失败！");
            }

            dicParam["#DLR_ID#"] = DLR_ID;
            strSqlPath = strPath + "查询月需求计划制定和审核时间范围";
            // DATENOW comes from the same query as the window bounds, so the comparison uses the
            // database clock rather than the application server's clock.
            dtTime = DBHelper.QueryDataFromConfig(strSqlPath, dicParam, tran);
            if (dtTime.Rows.Count > 0)
            {
                // Convert.ToDateTime parses each text value with the current culture. The query's
                // date text must be in a format that culture accepts, or a FormatException is
                // thrown.
                dtNow = Convert.ToDateTime(dtTime.Rows[0]["DATENOW"].ToString());
                dtBegin = Convert.ToDateTime(dtTime.Rows[0]["BEGINDATE"].ToString());
                dtEnd = Convert.ToDateTime(dtTime.Rows[0]["ENDDATE"].ToString());
            }
            else
            {
                // A store with no window row is treated as an error, not as a false result.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.CheckCanMakeMonthPlan,获取专营店月需求计划制定时间失败！");
            }

            // Both bounds are inclusive: if DATENOW equals BEGINDATE or ENDDATE the store may make
            // its plan, but one second past ENDDATE it may not.
            if (dtNow >= dtBegin && dtNow <= dtEnd)
            {
                blnCanMake = true;
            }
            return blnCanMake;
        }

        /// <summary>
        /// 查询月需求计划制定和审核时间范围
        /// </summary>
        /// <param name="dicData">[DLR_ID]</param>
        /// <param name="tran">数据库链接</param>
        /// <returns></returns>
        public DataTable QueryMonthPlanMakeTimeInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // Runs the same configured statement as CheckCanMakeMonthPlan but returns the raw
            // table, so the caller must interpret DATENOW, BEGINDATE and ENDDATE itself.
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DMonthPlanSet.QueryMonthPlanMakeTimeInfo,获取专营店ID失败！");
            }
            string strSqlPath = strPath + "查询月需求计划制定和审核时间范围";
            return DBHelper.QueryDataFromConfig(strSqlPath, dicData, tran);
        }

        /// <summary>
        /// 初始化月需求计划
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicParam">参数数据</param>
        /// <returns></returns>
        public IDictionary<string, object> InitPurMonthPlan(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            return dicResult;
        }

        /// <summary>
        /// 导入月需求计划
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicParam">参数数据</param>
        /// <returns></returns>
        public IDictionary<string, object> ImportPurPlanMonth(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            return dicResult;
        }
    }
}
