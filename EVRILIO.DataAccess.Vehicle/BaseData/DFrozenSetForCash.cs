/// <summary>
/// 文件名：DFrozenSetForCash.cs
/// 功能描述：现金资金类型冻结设置
/// 生成时间：2014/8/1 15:27:41
/// </summary>
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using System.Text.RegularExpressions;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 长期未入库冻结设置
    /// </summary>
    public class DFrozenSetForCash
    {
        #region 成员变量
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/现金资金类型冻结设置/";
        #endregion

        #region 长期未入库冻结天数更新
        /// <summary>
        /// 长期未入库冻结天数更新
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter"></param>
        public void UpdateInStoreDaysForRelease(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Both checks run before any key is read, so a null transaction or a null dictionary
            // fails with DataAccessException instead of a null reference error.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");

            // The empty check must come first: the regex below also accepts an empty string, so
            // only the two checks together require at least one digit.
            if (!dicParameter.ContainsKey("#PARAMETER_VALUE#") || string.IsNullOrEmpty(dicParameter["#PARAMETER_VALUE#"]))
            {
                throw new DataAccessException("参数#PARAMETER_VALUE#不能为空");
            }
            // Only decimal digits pass: "30" is accepted, while "-1", "1.5" or " 30" are rejected.
            // No upper bound is checked here.
            if (!Regex.IsMatch(dicParameter["#PARAMETER_VALUE#"].ToString(), @"^\d*$"))
            {
                throw new DataAccessException("参数#PARAMETER_VALUE#必须是合法整数");
            }
            if (!dicParameter.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParameter["#MODIFIER#"]))
            {
                throw new DataAccessException("参数#MODIFIER#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            }
            if (!dicParameter.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParameter["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            // These assignments overwrite any caller values under the same keys, so the row
            // written is always the fixed parameter code under StaticConstant.MAIN_ID. The
            // caller's dictionary is changed in place.
            dicParameter["#PARAMETER_CODE#"] = "SYS_VE_PV_00043";
            dicParameter["#DLR_ID#"] = StaticConstant.MAIN_ID;
            // All five attribute values are cleared to empty strings on every call, whatever the
            // caller passed.
            dicParameter["#ATTRIBUTE1#"] = "";
            dicParameter["#ATTRIBUTE2#"] = "";
            dicParameter["#ATTRIBUTE3#"] = "";
            dicParameter["#ATTRIBUTE4#"] = "";
            dicParameter["#ATTRIBUTE5#"] = "";
            // The write runs on the caller's transaction; nothing in this method commits or rolls
            // it back.
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
        #endregion
    }
}
