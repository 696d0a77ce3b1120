/*
 * Reads and saves vehicle type configuration groups, their detail rows and their dealer-level
 * assignments, passing the caller's DbTransaction to every DBHelper call. Each method takes a
 * dictionary of '#KEY#'-style parameters and checks the keys it needs. It then hands the
 * dictionary and a named SQL statement under SQLpath to DBHelper, either to query a DataTable or
 * to run a write that returns a row count. The two save methods first ask a private existence
 * check which statement to run. An existing record gets an update that also needs an ID and
 * UPDATE_CONTROL_ID, and it raises ConcurrencyException when no row changes; a new record gets an
 * insert.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DCarTypeGroup
    {
        /// <summary>
        /// Folder prefix for the named SQL statements; each method appends a statement name, and
        /// that combined string is what DBHelper receives, so it must match the configured
        /// statement name exactly.
        /// </summary>
        private readonly string SQLpath = "CYVATRA/整车管理/基础数据/车型配置组/";

        /// <summary>
        /// 查询车型配置组
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCartypeGroup(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // CAR_BRAND_CODE is the only required key here and is read straight through the
            // indexer, so the key must be present as well as non-empty; every other key goes to
            // the query as given.
            if (string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }
            string sqlFileName = SQLpath + "查询车型配置组";
            DataTable dt = null;
            dt = DBHelper.QueryDataFromConfig(sqlFileName, dicData, tran);
            return dt;
        }

        /// <summary>
        /// 保存车型配置组
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void SaveCartypeGroup(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Each failed check appends its message and a newline, so one DataAccessException
            // lists every missing key; for example, empty USER_ID and CARTYPE_GROUP_M_NAME give a
            // two-line message.
            StringBuilder sbMsg = new StringBuilder();

            if (!dicData.ContainsKey("#CARTYPE_GROUP_M_CODE#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_M_CODE#"]))
            {
                sbMsg.Append("传入参数CARTYPE_GROUP_M_CODE为空！");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                sbMsg.Append("传入参数CAR_BRAND_CODE为空！");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#IS_ENABLE#") || string.IsNullOrEmpty(dicData["#IS_ENABLE#"]))
            {
                sbMsg.Append("传入参数IS_ENABLE为空！");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                sbMsg.Append("传入参数USER_ID为空！");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#CARTYPE_GROUP_M_NAME#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_M_NAME#"]))
            {
                sbMsg.Append("传入参数CARTYPE_GROUP_M_NAME为空！");
                sbMsg.Append("\n");
            }

            // The existence check runs even when earlier checks have already failed, because its
            // answer decides whether the update-only keys are also required; the collected
            // messages are thrown afterwards in whichever branch is taken. It reads the same
            // dictionary, so whatever keys its statement uses must already be present.
            if (CheckCartypeGroupExists(tran, dicData))
            {
                if (!dicData.ContainsKey("#CARTYPE_GROUP_M_ID#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_M_ID#"]))
                {
                    sbMsg.Append("传入参数CARTYPE_GROUP_M_ID为空！");
                    sbMsg.Append("\n");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
                {
                    sbMsg.Append("传入参数UPDATE_CONTROL_ID为空！");
                    sbMsg.Append("\n");
                }

                // Throwing only here keeps the base and update-only messages in one exception, and
                // nothing is written while any key is missing.
                if (sbMsg.Length > 0)
                {
                    throw new DataAccessException(sbMsg.ToString());
                }

                //更新车型配置组
                string sqlFileName = SQLpath + "更新车型配置组";
                int iCount = DBHelper.UpdateDataInfo(dicData, sqlFileName, tran);

                // A count of zero rows is raised as ConcurrencyException rather than
                // DataAccessException, so callers can tell a write that matched no row from a
                // missing parameter; CARTYPE_GROUP_M_ID and UPDATE_CONTROL_ID are required only on
                // this path.
                if (iCount <= 0)
                {
                    throw new ConcurrencyException("更新车型配置组失败！");
                }
            }
            else
            {
                if (sbMsg.Length > 0)
                {
                    throw new DataAccessException(sbMsg.ToString());
                }

                //新增车型配置组
                string sqlFileName = SQLpath + "新增车型配置组";
                // Unlike the update path, the row count returned by the insert is not examined.
                DBHelper.UpdateDataInfo(dicData, sqlFileName, tran);
            }
        }

        /// <summary>
        /// 检查车型配置组是否已经存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool CheckCartypeGroupExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sqlFileName = SQLpath + "校验车型配置组是否存在";
            DataTable dt = DBHelper.QueryDataFromConfig(sqlFileName, dicData, tran);
            // Expects the statement to return at least one row whose first cell parses as an
            // integer; a count above zero means the group exists. An empty table makes Rows[0]
            // throw, and a non-numeric cell makes int.Parse throw.
            if (int.Parse(dt.Rows[0][0].ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 查询车型配置组明细
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCartypeGroup_D(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbMsg = new StringBuilder();
            // Both the group ID and the brand code must be present; missing ones are reported
            // together before any query runs.
            if (!dicData.ContainsKey("#CARTYPE_GROUP_M_ID#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_M_ID#"]))
            {
                sbMsg.Append("输入参数CARTYPE_GROUP_M_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                sbMsg.Append("输入参数CAR_BRAND_CODE不能为空;");
                sbMsg.Append("\n");
            }
            if (sbMsg.Length > 0)
            {
                throw new DataAccessException(sbMsg.ToString());
            }

            DataTable dt = null;
            string sqlFileName = SQLpath + "查询车型配置组明细";
            dt = DBHelper.QueryDataFromConfig(sqlFileName, dicData, tran);

            return dt;
        }

        /// <summary>
        /// 停用车型配置组明细
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void CancelCartypeGroup_D(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbMsg = new StringBuilder();
            // Cancelling needs only the detail row ID and UPDATE_CONTROL_ID; no user key is
            // checked, so any other values the statement reads come straight from the dictionary.
            if (!dicData.ContainsKey("#CARTYPE_GROUP_D_ID#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_D_ID#"]))
            {
                sbMsg.Append("输入参数CARTYPE_GROUP_D_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                sbMsg.Append("输入参数UPDATE_CONTROL_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (sbMsg.Length > 0)
            {
                throw new DataAccessException(sbMsg.ToString());
            }

            string sqlFileName = SQLpath + "停用车型配置组明细";
            int iCount = DBHelper.UpdateDataInfo(dicData, sqlFileName, tran);
            // Zero affected rows raises ConcurrencyException, which separates a row that was not
            // changed from a parameter error.
            if (iCount == 0)
            {
                throw new ConcurrencyException("停用车型配置组明细失败！");
            }
        }

        /// <summary>
        /// 查询未添加车型配置组明细
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCartypeGroup_TD(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbMsg = new StringBuilder();
            // Requires the same keys as QueryCartypeGroup_D and differs only in the statement it
            // runs, so one dictionary can drive both queries.
            if (!dicData.ContainsKey("#CARTYPE_GROUP_M_ID#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_M_ID#"]))
            {
                sbMsg.Append("输入参数CARTYPE_GROUP_M_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                sbMsg.Append("输入参数CAR_BRAND_CODE不能为空;");
                sbMsg.Append("\n");
            }
            if (sbMsg.Length > 0)
            {
                throw new DataAccessException(sbMsg.ToString());
            }

            DataTable dt = null;
            string sqlFileName = SQLpath + "查询未添加车型配置组明细";
            dt = DBHelper.QueryDataFromConfig(sqlFileName, dicData, tran);

            return dt;
        }

        /// <summary>
        /// 添加车型配置组明细
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AddCartypeGroup_D(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbMsg = new StringBuilder();
            // All four keys are checked first, and the missing ones are joined into one message
            // before the insert is attempted.
            if (!dicData.ContainsKey("#CARTYPE_GROUP_M_ID#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_M_ID#"]))
            {
                sbMsg.Append("输入参数CARTYPE_GROUP_M_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#CAR_CONFIG_ID#") || string.IsNullOrEmpty(dicData["#CAR_CONFIG_ID#"]))
            {
                sbMsg.Append("输入参数CAR_CONFIG_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                sbMsg.Append("输入参数CAR_BRAND_CODE不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                sbMsg.Append("输入参数USER_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (sbMsg.Length > 0)
            {
                throw new DataAccessException(sbMsg.ToString());
            }

            string sqlFileName = SQLpath + "新增车型配置组明细";
            // The statement path is spelled out in full and equals SQLpath plus the statement
            // name, so it has to follow SQLpath if the folder changes; the returned row count is
            // not checked.
            DBHelper.UpdateDataInfo(dicData, "CYVATRA/整车管理/基础数据/车型配置组/新增车型配置组明细", tran);
        }

        /// <summary>
        /// 查询专营店车型配置组
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrCartypeGroup(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // ContainsKey is tested before the value, so an absent brand code gives the
            // DataAccessException rather than a failed lookup.
            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("输入参数CAR_BRAND_CODE为空！");
            }
            DataTable dt = null;
            string sqlFileName = "CYVATRA/整车管理/基础数据/车型配置组/查询专营店车型配置组";
            dt = DBHelper.QueryDataFromConfig(sqlFileName, dicData, tran);
            return dt;
        }

        /// <summary>
        /// 保存专营店车型配置组
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void SaveDlrCartypeGroup(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Follows the same pattern as SaveCartypeGroup: base keys first, then the existence
            // check picks update or insert and adds that path's own required keys.
            StringBuilder sbMsg = new StringBuilder();

            if (!dicData.ContainsKey("#CARTYPE_GROUP_M_ID#") || string.IsNullOrEmpty(dicData["#CARTYPE_GROUP_M_ID#"]))
            {
                sbMsg.Append("输入参数CARTYPE_GROUP_M_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                sbMsg.Append("输入参数DLR_ID不能为空;");
                sbMsg.Append("\n");
            }
            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                sbMsg.Append("输入参数USER_ID不能为空;");
                sbMsg.Append("\n");
            }

            // An existing dealer record also needs ORG_CARTYPE_GROUP_ID, IS_ENABLE and
            // UPDATE_CONTROL_ID for the update, while an insert needs only the three base keys.
            if (CheckDlrCartypeGroupExists(tran, dicData))
            {
                if (!dicData.ContainsKey("#ORG_CARTYPE_GROUP_ID#") || string.IsNullOrEmpty(dicData["#ORG_CARTYPE_GROUP_ID#"]))
                {
                    sbMsg.Append("输入参数ORG_CARTYPE_GROUP_ID不能为空;");
                    sbMsg.Append("\n");
                }
                if (!dicData.ContainsKey("#IS_ENABLE#") || string.IsNullOrEmpty(dicData["#IS_ENABLE#"]))
                {
                    sbMsg.Append("输入参数IS_ENABLE不能为空;");
                    sbMsg.Append("\n");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
                {
                    sbMsg.Append("输入参数UPDATE_CONTROL_ID不能为空;");
                    sbMsg.Append("\n");
                }

                if (sbMsg.Length > 0)
                {
                    throw new DataAccessException(sbMsg.ToString());
                }

                //更新专营店车型配置组
                string sqlFileName = SQLpath + "更新专营店车型配置组";
                int iCount = DBHelper.UpdateDataInfo(sqlFileName, dicData, tran);
                // As with the group update, no changed row raises ConcurrencyException.
                if (iCount <= 0)
                {
                    throw new ConcurrencyException("更新专营店车型配置组失败！");
                }
            }
            else
            {
                if (sbMsg.Length > 0)
                {
                    throw new DataAccessException(sbMsg.ToString());
                }

                //新增专营店车型配置组
                string sqlFileName = SQLpath + "新增专营店车型配置组";
                DBHelper.UpdateDataInfo(sqlFileName, dicData, tran);
            }
        }

        /// <summary>
        /// 检查专营店车型配置组是否已经存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool CheckDlrCartypeGroupExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sqlFileName = SQLpath + "校验专营店车型配置组是否存在";
            DataTable dt = DBHelper.QueryDataFromConfig(sqlFileName, dicData, tran);
            // Uses the same count convention as CheckCartypeGroupExists: the first cell of the
            // first row is parsed as an integer, and a value greater than zero means the record
            // exists.
            if (int.Parse(dt.Rows[0][0].ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
