/*
 * Shared database helpers: reading the database server's current time, either on its own query or
 * inside a caller's transaction, and reading the VERSION_TYPE system value. Both time methods cast
 * the first cell of the first row to DateTime, so an empty result throws rather than giving a
 * default.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common
{
    /// <summary> 
    /// <para>System: 经销商管理系统</para>
    /// <para>SubSystem: 共通 </para>
    /// <para>Description: 共通数据库类</para>
    /// </summary>
    public class DataCommon
    {
        /// <summary>
        /// DBData 的摘要说明。
        /// 获取数据库服务器时间
        /// 对数据库的更新,删除，插入操作时使用
        /// </summary>
        /// <returns></returns>
        static public DateTime DBTimeData()
        {
            // sysdate from dual returns the Oracle server time, so timestamps do not depend on the
            // application host clock.
            string strsql = "select sysdate from dual";
            // A fresh GUID string is passed with each call.
            DataTable dt = DBHelper.ExcuteQueryResult(strsql, StringHelper.GetGUID());
            DateTime aa = (DateTime)dt.Rows[0][0];
            return aa;
        }

        /// <summary>
        /// DBData 的摘要说明。
        /// 获取数据库服务器时间(事物处理专用)
        /// 对数据库的更新,删除，插入操作时使用
        /// </summary>
        /// <returns></returns>
        static public DateTime DBTimeData(DbTransaction tran)
        {
            string strsql = "select sysdate from dual";

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(strsql);
            // No parameters are bound, and the query runs on the given transaction.
            DataTable dt = sqlParser.Query(new System.Collections.Generic.Dictionary<string, string>(), tran);

            DateTime aa = (DateTime)dt.Rows[0][0];
            return aa;
        }

        /// <summary>
        /// 验证是否是开通会员的专营店
        /// </summary>
        /// <returns></returns>
        public DataTable QueryVerisonType()
        {
            StringBuilder sbSql = new StringBuilder();
            // Reads only the entry with key 1 of dictionary type VERSION_TYPE; the table is
            // returned as is, possibly with no rows.
            sbSql.Append("select t.dic_value from t_eap_sys_values_list t where t.dic_type='VERSION_TYPE' and t.dic_key='1'");
            System.Collections.Generic.IDictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            DataTable dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dic);
            return dt;
        }

        
    }
}
