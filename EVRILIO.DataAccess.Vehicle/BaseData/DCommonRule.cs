/*
 * Two read-only database checks. The first reports whether any enabled purchase order is in status
 * '333'. The second lists the dealer IDs reachable from a login account. Each method builds its
 * SQL with SqlQueryParser and runs it with the caller's dictionary as the parameter source. It
 * then turns the DataTable into a bool or a comma-joined string.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 公共业务规则数据处理类
    /// </summary>
    public class DCommonRule
    {
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/公共业务规则/";

        /// <summary>
        /// 批次分配规则配置检测-分配模块是否运行中
        /// </summary>
        public bool CheckIsBatchAssignRunning(IDictionary<string, string> dicParameter)
        {
            var sql = new SqlQueryParser();
            // COUNT(1) with no GROUP BY yields exactly one row, so any other shape of result is
            // treated as a failed query and raises DataAccessException instead of returning a
            // guess.
            sql.Sql(@"SELECT COUNT(1)
                          FROM T_VE_BU_PUR_ORDER
                         WHERE IS_ENABLE = '1'
                           AND PUR_STATUS = '333'
                        ");
            DataTable dt = sql.Query(dicParameter);
            if (dt != null && dt.Rows.Count == 1)
            {
                // The count is compared as text: "0" means no matching order and returns false,
                // and any other value, such as "2", returns true.
                if (dt.Rows[0][0].ToString() == "0")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                throw new DataAccessException("批次分配运行检测异常");
            }
        }
        /// <summary>
        /// 获取当前登录人对应的专营店
        /// </summary>
        /// <param name="dicIn">USER_ID 必填 登录人账号,CAR_BRAND_CODE可选 品牌</param>
        /// <returns>有数据 返回用,隔开的ID字符串，没有返回空</returns>
        public string QueryUserDealer(IDictionary<string, string> dicIn)
        {
            // This writes into the caller's dictionary. A missing ORG_TYPE becomes "1,3", so the
            // org-type filter below applies by default. An ORG_TYPE that is present but empty
            // skips that filter.
            if (!dicIn.ContainsKey("ORG_TYPE")) dicIn.Add("ORG_TYPE","1,3");
            string strReturnDlrId = string.Empty;
            #region 根据账号取出对应的专营店
            var sql = new SqlQueryParser();
            // DLR_ID is taken from DD, which is reached by LEFT JOINs through the user-dealer
            // settings table, so a row without a matching setting carries a null DLR_ID. The loop
            // below discards such rows.
            sql.Sql(@"SELECT DISTINCT DD.DLR_ID /* 专营店ID*/
                          FROM T_MDM_ORG_ACCOUNT A
                         INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                        AND A.IS_ENABLE = '1'
                                                        AND B.IS_ENABLE = '1'
                         INNER JOIN T_MDM_ORG_DLR D ON B.DLR_ID = D.DLR_ID
                                                   AND D.COMP_TYPE IN ('P', 'D')
                          LEFT JOIN T_VE_DB_USERDEALER_SET C ON A.LOGIN_ID = C.USER_ID
                                                            AND C.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_ORG_DLR DD ON C.DLR_ID = DD.DLR_ID
                         WHERE 1 = 1
                        ");
            sql.Sql("USER_ID", "   AND A.LOGIN_ID = @USER_ID", DbDataType.String);
            if (!StringHelper.IsNullOrEmpty(dicIn.SafeGet("ORG_TYPE")))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicIn["ORG_TYPE"], "dd.org_type", 600));
            }
            if (dicIn.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicIn["CAR_BRAND_CODE"]))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicIn["CAR_BRAND_CODE"], "c.car_brand_code", 600));
            }
            DataTable dt = sql.Query(dicIn);
            #endregion
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int index = 0; index < dt.Rows.Count; index++)
                {
                    // Empty or null IDs are skipped, and each kept ID gets a trailing comma. For
                    // example, rows D1, null, D2 build "D1,D2,".
                    if (!StringHelper.IsNullOrEmpty(dt.Rows[index]["DLR_ID"].ToString()))
                    {
                        strReturnDlrId = strReturnDlrId + dt.Rows[index]["DLR_ID"].ToString() + ",";
                    }
                }

                // This drops the last comma, so "D1,D2," becomes "D1,D2". When no ID was kept, the
                // empty string is returned.
                if (!StringHelper.IsNullOrEmpty(strReturnDlrId))
                {
                    strReturnDlrId = strReturnDlrId.Substring(0, strReturnDlrId.Length - 1);
                }
            }
            return strReturnDlrId;
        }
    }
}
