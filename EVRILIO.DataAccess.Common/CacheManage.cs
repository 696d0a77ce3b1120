/*
 * Reads and saves the refresh period for each cache category in t_cyvatra_refresh_config.
 * QueryPeriod returns every category with its period. SavePeriod upserts the rows of a supplied
 * table inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;
using System.Collections;

namespace EVRILIO.DataAccess.Common
{
    /// <summary>
    /// 缓存管理
    /// </summary>
    public class CacheManage
    {
        /// <summary>
        /// 查询刷新周期
        /// </summary>
        public DataTable QueryPeriod()
        {
            DataTable dt = new DataTable();

            StringBuilder sb = new StringBuilder();

            sb.Append("select category_name,period from t_cyvatra_refresh_config ");

            IDictionary<string, string> _params = new Dictionary<string, string>();

            dt = DBVairable.QueryDataByVairable(sb.ToString(), _params, null, null);
            return dt;
        }
        /// <summary>
        /// 更新刷新时间
        /// </summary>
        public int SavePeriod(IDictionary<string, object> dicInfo)
        {
            int iResult = 0;

            // The table is read by position: column 0 is the category name and column 1 the
            // period, and both are converted to strings.
            DataTable dtSource = (DataTable)dicInfo["DT_SOURCE"];
            DbTransaction _tran = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("update  t_cyvatra_refresh_config t set t.period=:PERIOD where  t.category_name =:CAT_NAME");

                    IDictionary<string, string> _params = new Dictionary<string, string>();
                    _params["CAT_NAME"] = dtSource.Rows[i][0].ToString();
                    _params["PERIOD"] = dtSource.Rows[i][1].ToString();


                    // Update first; when no row matched the category, the same values are inserted
                    // with a generated id and creator 'system'.
                    iResult = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _params, null, _tran);

                    if (iResult == 0)
                    {
                        sb.Clear();
                        sb.Append(@"insert into t_cyvatra_refresh_config(id,category_name,period,creator)
                                values(sys_guid(),:CAT_NAME,:PERIOD,'system')");
                        IDictionary<string, string> _params1 = new Dictionary<string, string>();
                        _params1["CAT_NAME"] = dtSource.Rows[i][0].ToString();
                        _params1["PERIOD"] = dtSource.Rows[i][1].ToString();

                        iResult = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _params1, null, _tran);
                        if (iResult == 0)
                        {
                            // An insert that affects no row aborts the whole batch: the catch
                            // rolls back every earlier row and the method returns 0.
                            throw new Exception("更新失败");
                        }
                    }

                }

                _tran.Commit();
            }
            catch (Exception)
            {

                _tran.Rollback();
                return 0;
            }


            // Holds only the count from the last row's statement, not a total. An empty table
            // commits nothing and returns 0.
            return iResult;

        }
    }
}
