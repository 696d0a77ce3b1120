/*
 * Reads and writes the brand assignments of dealer stores and of departments. It runs named SQL
 * statements, resolved from configuration under one shared base path, through DBHelper in the
 * caller's transaction. The two halves mirror each other: a query method returns the brand table,
 * and a save method checks the parameter dictionary, then asks a private existence check whether
 * the assignment row already exists. If it does, the save updates that row and throws
 * ConcurrencyException when no row changes; otherwise it inserts a new row. Parameter keys are
 * wrapped in '#' characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
      /// <summary>
    /// 品牌权限数据访问
    /// </summary>
    public class DBrandPrivilege
    {
        #region 路径
        

        /// <summary>
        /// 基础文件路径
        /// </summary>
        private readonly string SQLpath = "CYVATRA/整车管理/基础数据/品牌权限/";
        #endregion

         #region 专营店品牌


        #region 查询专营店有效的主机厂品牌
        /// <summary>
        /// 查询专营店有效的主机厂品牌
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicParam">参数字典(DealRouteID)</param>
        /// <returns>[主机厂品牌编码][主机厂品牌版本][专营店品牌编码][专营店品牌版本][可进入状态(1为已经分配)]</returns>
        public DataTable QueryOrgDlrBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Statement names are appended to SQLpath, so renaming the base folder or a configured
            // statement breaks every lookup in this class.
            string strSql = SQLpath + "查询专营店品牌信息";
            DataTable dtResult = DBHelper.QueryDataFromConfig(strSql, dicParam, tran);
            return dtResult;
        }

        #endregion

        #region 保存专营店品牌

        /// <summary>
        /// 保存专营店品牌 
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicParam">参数数据</param>
        public void SaveOrgDlrBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Messages for every missing or empty required key are gathered here, so a single
            // DataAccessException reports all of them at once rather than only the first.
            StringBuilder strBuilder = new StringBuilder();

            //1、校验数据合法性
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                strBuilder.Append("传入参数DLR_ID为空！");
                strBuilder.Append("\n");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                strBuilder.Append("传入参数CAR_BRAND_CODE为空！");
                strBuilder.Append("\n");
            }
            if (!dicParam.ContainsKey("#IS_ENABLE#") || string.IsNullOrEmpty(dicParam["#IS_ENABLE#"]))
            {
                strBuilder.Append("传入参数IS_ENABLE为空！");
                strBuilder.Append("\n");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                strBuilder.Append("传入参数USER_ID为空！");
                strBuilder.Append("\n");
            }

            //校验专营店品牌是否存在
            if (CheckOrgDlrBrandExists(tran, dicParam))
            {
                // By this point the existence check has already run before any gathered message is
                // thrown, so it runs even when the base keys above are missing. The row id and
                // control id are required only on the update branch.
                if (!dicParam.ContainsKey("#ORG_DLR_BRAND_ID#") || string.IsNullOrEmpty(dicParam["#ORG_DLR_BRAND_ID#"]))
                {
                    strBuilder.Append("传入参数ORG_DLR_BRAND_ID为空！");
                    strBuilder.Append("\n");
                }
                if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
                {
                    strBuilder.Append("传入参数UPDATE_CONTROL_ID为空！");
                    strBuilder.Append("\n");
                }
                // This one throw covers both the base-key messages and the two update-only ones,
                // whichever were added.
                if (strBuilder.Length > 0)
                {
                    throw new DataAccessException(strBuilder.ToString());
                }

                //更新专营店与车辆品牌关系
                string strUpdateBrand = SQLpath + "更新专营店与车辆品牌关系";
                // Zero affected rows means no stored row matched the given id and
                // UPDATE_CONTROL_ID, and the method treats this as a concurrency conflict instead
                // of finishing quietly.
                int intUpdate = DBHelper.UpdateDataInfo(dicParam, strUpdateBrand, tran);
                if (!(intUpdate > 0))
                {
                    throw new ConcurrencyException("更新专营店与车辆品牌关系失败！");
                }
            }
            else
            {
                // On the insert branch only the four base keys are required, so ORG_DLR_BRAND_ID
                // and UPDATE_CONTROL_ID may be absent.
                if (strBuilder.Length > 0)
                {
                    throw new DataAccessException(strBuilder.ToString());
                }
             
                //新增品牌                
                string strUpdateBrand = SQLpath + "新增专营店与车辆品牌关系";
                DBHelper.UpdateDataInfo(dicParam, strUpdateBrand, tran);
            }

        }

        /// <summary>
        /// 检验专营店品牌是否存在
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicData">检验参数</param>
        /// <returns></returns>
        private bool CheckOrgDlrBrandExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The configured query must return a count in the first cell of its first row: a cell
            // of 1 or 3 gives true, and 0 gives false. An empty result or a non-integer cell makes
            // Rows[0] or int.Parse throw instead of returning false.
            string strCheckOrgDlrBrandExists = SQLpath + "校验专营店品牌是否存在";
            DataTable dtResult = DBHelper.QueryDataFromConfig(strCheckOrgDlrBrandExists, dicData, tran);
            if (int.Parse(dtResult.Rows[0][0].ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #endregion

        #region 部门品牌

        #region 查询部门品牌信息

        /// <summary>
        /// 查询部门有效的主机厂品牌
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicParam">[DEPT_ID][HOSTDLRID]</param>
        /// <returns>[部门品牌编码][部门品牌版本][部门品牌编码][部门品牌版本][可进入状态(1为已经分配)]</returns>
        public DataTable QueryOrgDeptBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string strSql = SQLpath + "查询部门品牌信息";
            // The caller's dictionary is changed in place. Any #HOSTDLRID# it carried is replaced
            // by StaticConstant.MAIN_ID, and the caller still sees the new value after the call.
            dicParam["#HOSTDLRID#"] = StaticConstant.MAIN_ID;
            DataTable dtResult = DBHelper.QueryDataFromConfig(strSql, dicParam, tran);
            return dtResult;
        }

        #endregion

        #region 保存部门品牌

        /// <summary>
        /// 保存部门品牌 
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicParam">参数数据</param>
        public void SaveOrgDeptBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same flow as SaveOrgDlrBrand, with DEPT_ID and ORG_DEPT_BRAND_ID in place of DLR_ID
            // and ORG_DLR_BRAND_ID. Keep the two methods in step when changing either one.
            StringBuilder strBuilder = new StringBuilder();

            //1、校验数据合法性
            if (!dicParam.ContainsKey("#DEPT_ID#") || string.IsNullOrEmpty(dicParam["#DEPT_ID#"]))
            {
                strBuilder.Append("传入参数DEPT_ID为空！");
                strBuilder.Append("\n");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                strBuilder.Append("传入参数CAR_BRAND_CODE为空！");
                strBuilder.Append("\n");
            }
            if (!dicParam.ContainsKey("#IS_ENABLE#") || string.IsNullOrEmpty(dicParam["#IS_ENABLE#"]))
            {
                strBuilder.Append("传入参数IS_ENABLE为空！");
                strBuilder.Append("\n");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                strBuilder.Append("传入参数USER_ID为空！");
                strBuilder.Append("\n");
            }

            //校验部门品牌是否存在
            if (CheckOrgDeptBrandExists(tran, dicParam))
            {
                // Checked only when the department row already exists; an insert proceeds without
                // this key or UPDATE_CONTROL_ID.
                if (!dicParam.ContainsKey("#ORG_DEPT_BRAND_ID#") || string.IsNullOrEmpty(dicParam["#ORG_DEPT_BRAND_ID#"]))
                {
                    strBuilder.Append("传入参数ORG_DEPT_BRAND_ID为空！");
                    strBuilder.Append("\n");
                }
                if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
                {
                    strBuilder.Append("传入参数UPDATE_CONTROL_ID为空！");
                    strBuilder.Append("\n");
                }
                if (strBuilder.Length > 0)
                {
                    throw new DataAccessException(strBuilder.ToString());
                }

                //更新部门与车辆品牌关系
                string strUpdateBrand = SQLpath + "更新部门与车辆品牌关系";
                // As with the store-brand update, zero updated rows raises ConcurrencyException,
                // and earlier work in the transaction is left for the caller to roll back.
                int intUpdate = DBHelper.UpdateDataInfo(dicParam, strUpdateBrand, tran);
                if (!(intUpdate > 0))
                {
                    throw new ConcurrencyException("更新部门与车辆品牌关系失败！");
                }
            }
            else
            {
                if (strBuilder.Length > 0)
                {
                    throw new DataAccessException(strBuilder.ToString());
                }

                //新增品牌                
                string strUpdateBrand = SQLpath + "新增部门与车辆品牌关系";
                DBHelper.UpdateDataInfo(dicParam, strUpdateBrand, tran);
            }

        }


        /// <summary>
        /// 检验部门品牌是否存在
        /// </summary>
        /// <param name="tran">数据库链接</param>
        /// <param name="dicData">检验参数</param>
        /// <returns></returns>
        private bool CheckOrgDeptBrandExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Same count-reading rule as CheckOrgDlrBrandExists: the first cell must be an integer
            // string, and any positive count selects the update branch in SaveOrgDeptBrand.
            string strCheckOrgDlrBrandExists = SQLpath + "校验部门品牌是否存在";
            DataTable dtResult = DBHelper.QueryDataFromConfig(strCheckOrgDlrBrandExists, dicData, tran);
            if (int.Parse(dtResult.Rows[0][0].ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #endregion
    }
}
