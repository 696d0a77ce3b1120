/*
 * Looks up the list of organization types and runs the setup stored procedures for a store, an OEM
 * organization, a department and a company. Each procedure call takes one ID from the caller's
 * dictionary. It passes that ID through a descriptor string and a single-element value array to
 * DBVairable.CallStoredProcedure. Every method except UpdateSysOrgInfo also passes the
 * dictionary's StaticConstant.UNIQUE_FLAG entry; the class keeps no state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    ///@DESCRIPTION: MP框架
    ///@FUNCTION: 
    ///@DATE:2014-12-31
    ///@DELETED:N
    ///@VERSION:Cyvatra.Crm
    /// </summary>
    public class MpFrameworkInfo
    {
        
        /// <summary>
        /// The query is fixed and has no parameters, so the caller's dictionary supplies only the
        /// UNIQUE_FLAG entry. Rows come back as CODE and NAME pairs for enabled ORG_TYPE entries,
        /// sorted by DIC_KEY, with no transaction.
        /// </summary>
        public DataTable GetMpOrgType(global::System.Collections.Generic.IDictionary<string, object> idic)
        {
            //拼接Sql
            StringBuilder sqlResult = new StringBuilder();
            sqlResult.Append("SELECT T.DIC_KEY AS CODE,T.DIC_VALUE AS NAME FROM T_EAP_SYS_VALUES_LIST T WHERE T.DIC_TYPE='ORG_TYPE' AND T.ENABLED='1' ORDER BY T.DIC_KEY");

            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            DataTable dtResult = DBVairable.QueryDataByVairable(sqlResult.ToString(), dicParam, idic[StaticConstant.UNIQUE_FLAG].ToString(),null);

            return dtResult;
        }

        /// <summary>
        /// 初始化门店信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateMpOrgInfo(global::System.Collections.Generic.IDictionary<string, object> dic, System.Data.Common.DbTransaction tran)
        {
            // The descriptor names the procedure, its single VARCHAR2 input parameter of size 50
            // and ExecuteNonQuery. The value array must line up with that one parameter. A missing
            // DLR_ID or UNIQUE_FLAG key, or a null value, fails before the call.
            string strSqlResult = @"P_CYVATRA_INIT_DLR_INFO-V_DLR_ID:VARCHAR2:INPUT:50-ExecuteNonQuery";
            DBVairable.CallStoredProcedure(strSqlResult, new string[]{ dic["DLR_ID"].ToString() }, dic[StaticConstant.UNIQUE_FLAG].ToString(),tran);

        }

        /// <summary>
        /// 初始化OEM信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateOemOrgInfo(global::System.Collections.Generic.IDictionary<string, object> dic, System.Data.Common.DbTransaction tran)
        {
            // The caller's U_ORG_ID key feeds the procedure's V_ORG_ID parameter, so the
            // dictionary key and parameter name differ here.
            string strSqlResult = @"P_CYVATRA_INIT_OEM_INFO-V_ORG_ID:VARCHAR2:INPUT:50-ExecuteNonQuery";
            DBVairable.CallStoredProcedure(strSqlResult, new string[] { dic["U_ORG_ID"].ToString() }, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

        }

        /// <summary>
        /// 初始化部门信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateDeptOrgInfo(global::System.Collections.Generic.IDictionary<string, object> dic, System.Data.Common.DbTransaction tran)
        {
            // DEPT_CODE is read from the dictionary and runs through the caller's transaction like
            // the other setup calls.
            string strSqlResult = @"P_CYVATRA_INIT_DEPT_INFO-V_DEPT_CODE:VARCHAR2:INPUT:50-ExecuteNonQuery";
            DBVairable.CallStoredProcedure(strSqlResult, new string[] { dic["DEPT_CODE"].ToString() }, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

        }
       
        /// <summary>
        /// 初始化公司信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateSysOrgInfo(global::System.Collections.Generic.IDictionary<string, object> dic, System.Data.Common.DbTransaction tran)
        {
            // This descriptor declares size 36 rather than 50. The third argument is null instead
            // of the dictionary's UNIQUE_FLAG, so that key is not needed here.
            string strSqlResult = @"P_CYVATRA_INIT_SYS_ORG_INFO-V_ORG_ID:VARCHAR2:INPUT:36-ExecuteNonQuery";
            DBVairable.CallStoredProcedure(strSqlResult, new string[] { dic["ORG_ID"].ToString() }, null, tran);

        }
    }
}
