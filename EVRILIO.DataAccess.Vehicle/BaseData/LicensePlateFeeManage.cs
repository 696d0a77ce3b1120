/*
 * Runs three SQL statements that are stored in configuration under fixed path-like names: two
 * return the first table of their result and the third executes a delete. Each method passes the
 * caller's dictionary to GetConfigSQL.GetSQL to get the final text, runs that text through
 * Gateway.Default, and turns any exception into a null table or a false result, so the cause is
 * not passed on to the caller.
 */
using System;
using System.Collections.Generic;

using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 牌证费用信息维护相关数据操作类
    /// </summary>
    public class LicensePlateFeeManage
    {
        /// <summary>
        /// 查询代办项目信息
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public DataTable GetCarBandAgentInfo(IDictionary<string, string> iDic)
        {
            string sqlName = "CYVATRA/汽车管理/基础数据维护/牌证项目设定/查询代办服务及项目";
            try
            {
                // Any failure, whether in the SQL lookup or in execution, lands in the catch and
                // returns null, so callers must check for null before reading rows.
                string sql = GetConfigSQL.GetSQL(sqlName, iDic);
                DataTable dt = Gateway.Default.FromCustomSql(sql).ToDataSet().Tables[0];
                return dt;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 查询代办项目明细
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public DataTable GetCarBandAgentItemInfo(IDictionary<string, string> iDic)
        {
            string sqlName = "CYVATRA/汽车管理/基础数据维护/牌证项目设定/查询代办服务项目";
            try
            {
                string sql = GetConfigSQL.GetSQL(sqlName, iDic);
                DataTable dt = Gateway.Default.FromCustomSql(sql).ToDataSet().Tables[0];
                return dt;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 删除代办服务明细
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public bool DeleteCarBandAgentItemInfo(IDictionary<string, string> iDic)
        {
            string sqlName = "CYVATRA/汽车管理/基础数据维护/牌证项目设定/删除代办服务项目";
            try
            {
                string sql = GetConfigSQL.GetSQL(sqlName, iDic);
                // Returns true once the statement executes, regardless of how many rows it
                // removed.
                Gateway.Default.FromCustomSql(sql).ExecuteNonQuery();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
