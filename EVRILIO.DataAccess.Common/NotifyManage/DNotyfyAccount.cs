/*
 * Reads and writes notification sending accounts in T_CYVATRA_SYS_SENDING_ACCOUNT through
 * DBVairable. Every call takes its inputs from a string-keyed dictionary that must also carry the
 * StaticConstant.UNIQUE_FLAG entry, which is passed on to the query call. QueryNotifyAccount
 * returns filtered account rows with their organization type label, and CheckAccountName counts
 * the rows holding a given user name. UpdateNotifyAccount updates an existing row when SEND_ACC_ID
 * is given and inserts a new one otherwise. The organization ID arrives as ORG_ID but is stored in
 * ATTRIBUTE1, and the query aliases it back, so both sides must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Common.NotifyManage
{
    public class DNotyfyAccount
    {
        /// <summary>
        /// 查询通知账户
        /// </summary>
        public DataTable QueryNotifyAccount(IDictionary<string, object> dic)
        {
            StringBuilder strSql = new StringBuilder();
            // The LEFT JOIN keeps accounts whose ORG_TYPE has no enabled ORG_TYPE entry in the
            // values list; for those rows ORG_TYPE_NAME is null. DECODE turns IS_ENABLE '1' or '0'
            // into its label and any other value into an empty string. WHERE 1 = 1 lets each
            // optional filter below start with AND, whether or not an earlier filter was added.
            strSql.Append(@"SELECT T.SEND_ACC_ID,T.ATTRIBUTE1 AS ORG_ID,
                               T.ORG_CODE,
                               T.ORG_NAME,
                               T.ORG_TYPE,
                               V.DIC_VALUE AS ORG_TYPE_NAME,
                               T.USER_NAME,
                               T.USER_PASSWORD,
                               T.SERVER_IP_ADDR,
                               T.SERVER_PORT,
                               T.IS_ENABLE,
                               DECODE(T.IS_ENABLE, '1', '启用', '0', '禁用 ', '') AS ENABLE_NAME
                          FROM T_CYVATRA_SYS_SENDING_ACCOUNT T
                          LEFT JOIN T_EAP_SYS_VALUES_LIST V
                            ON V.DIC_TYPE = 'ORG_TYPE'
                           AND V.ENABLED = '1'
                           AND V.DIC_KEY = T.ORG_TYPE
                         WHERE 1 = 1 ");

            // A filter is added only when its key is present and its value is not an empty string,
            // so a dictionary holding just the flag returns every account. The LIKE filters pass
            // the value unchanged, so any % wildcard must already be in it; without one, LIKE
            // matches only the whole value.
            IDictionary<string, string> paramters = new Dictionary<string, string>();
            //组织代码
            if (dic.ContainsKey("ORG_CODE") && dic["ORG_CODE"].ToString() != "")
            {
                strSql.Append(" AND T.ORG_CODE LIKE @ORG_CODE ");
                paramters.Add("ORG_CODE", dic["ORG_CODE"].ToString());
            }
            //组织名称
            if (dic.ContainsKey("ORG_NAME") && dic["ORG_NAME"].ToString() != "")
            {
                strSql.Append(" AND T.ORG_NAME LIKE @ORG_NAME ");
                paramters.Add("ORG_NAME", dic["ORG_NAME"].ToString());
            }
            //组织类型
            if (dic.ContainsKey("ORG_TYPE") && dic["ORG_TYPE"].ToString() != "")
            {
                strSql.Append(" AND T.ORG_TYPE = @ORG_TYPE ");
                paramters.Add("ORG_TYPE", dic["ORG_TYPE"].ToString());
            }
            //短信账号
            if (dic.ContainsKey("USER_NAME") && dic["USER_NAME"].ToString() != "")
            {
                strSql.Append(" AND T.USER_NAME LIKE @USER_NAME ");
                paramters.Add("USER_NAME", dic["USER_NAME"].ToString());
            }
            //是否启用
            if (dic.ContainsKey("IS_ENABLE") && dic["IS_ENABLE"].ToString() != "")
            {
                strSql.Append(" AND T.IS_ENABLE = @IS_ENABLE ");
                paramters.Add("IS_ENABLE", dic["IS_ENABLE"].ToString());
            }
            // Newest changes come first. The flag is read with the indexer, so a dictionary
            // without it throws KeyNotFoundException before any query runs.
            strSql.Append(" ORDER BY T.LAST_UPDATED_DATE DESC ");
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), paramters, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        /// <summary>
        /// 检查通知账户是否重复
        /// </summary>
        public int CheckAccountName(IDictionary<string, object> dic)
        {
            int num = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT COUNT(1) AS NUM FROM T_CYVATRA_SYS_SENDING_ACCOUNT T WHERE T.USER_NAME=@USER_NAME");
            IDictionary<string, string> paramters = new Dictionary<string, string>();
            // The name is upper-cased before the = comparison, so an input of "abc" matches only a
            // stored value of "ABC".
            paramters.Add("USER_NAME", dic["USER_NAME"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), paramters, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            // COUNT without GROUP BY returns a single row, so num is the number of accounts with
            // that name; a result above zero means the name already exists.
            if (dt.Rows.Count > 0) num = int.Parse(dt.Rows[0]["NUM"].ToString());
            return num;
        }

        /// <summary>
        /// 修改通知帐号
        /// </summary>
        public void UpdateNotifyAccount(IDictionary<string, object> dic)
        {
            int result = 0;
            StringBuilder sb = new StringBuilder();
            // A non-empty SEND_ACC_ID selects the update branch. A missing or empty one inserts a
            // new account, whose ID is generated by SYS_GUID() in the database.
            if (dic.ContainsKey("SEND_ACC_ID") && dic["SEND_ACC_ID"].ToString() != "")
            {
                IDictionary<string, string> updateParam = dic.DicFilterToNew("SEND_ACC_ID,ORG_CODE,ORG_NAME,ORG_TYPE,USER_NAME,USER_PASSWORD,SERVER_IP_ADDR,SERVER_PORT,IS_ENABLE,USER_ID,ORG_ID", false);
                // MODIFIER takes USER_ID, and LAST_UPDATED_DATE is stamped with the database time;
                // this is the column QueryNotifyAccount sorts by.
                sb.Append(@"UPDATE T_CYVATRA_SYS_SENDING_ACCOUNT T
                               SET T.ORG_CODE       = @ORG_CODE,
                                   T.ORG_NAME       = @ORG_NAME,
                                   T.ORG_TYPE       = @ORG_TYPE,
                                   T.USER_NAME   = @USER_NAME,
                                   T.USER_PASSWORD   = @USER_PASSWORD,
                                   T.SERVER_IP_ADDR = @SERVER_IP_ADDR,
                                   T.SERVER_PORT    = @SERVER_PORT,
                                   T.IS_ENABLE      = @IS_ENABLE,
                                   T.MODIFIER       = @USER_ID,
                                   T.LAST_UPDATED_DATE = systimestamp,
                                   T.ATTRIBUTE1 = @ORG_ID
                             WHERE T.SEND_ACC_ID = @SEND_ACC_ID ");
                result = DBVairable.UpdateDataByVairable(sb.ToString(), updateParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
                // Zero affected rows means no account has this SEND_ACC_ID, for example because it
                // was deleted after being loaded. This case is reported as ConcurrencyException.
                if (result == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                IDictionary<string, string> updateParam = dic.DicFilterToNew("ORG_CODE,ORG_NAME,ORG_TYPE,USER_NAME,USER_PASSWORD,SERVER_IP_ADDR,SERVER_PORT,IS_ENABLE,USER_ID,ORG_ID", false);
                // USER_ID fills both CREATOR and MODIFIER on a new row.
                sb.Append(@"INSERT INTO T_CYVATRA_SYS_SENDING_ACCOUNT
                                   (SEND_ACC_ID,
                                    ORG_CODE,
                                    ORG_NAME,
                                    ORG_TYPE,
                                    USER_NAME,
                                    USER_PASSWORD,
                                    SERVER_IP_ADDR,
                                    SERVER_PORT,
                                    IS_ENABLE,
                                    CREATOR,
                                    MODIFIER,ATTRIBUTE1)
                                 VALUES
                                   (SYS_GUID(),
                                    @ORG_CODE,
                                    @ORG_NAME,
                                    @ORG_TYPE,
                                    @USER_NAME,
                                    @USER_PASSWORD,
                                    @SERVER_IP_ADDR,
                                    @SERVER_PORT,
                                    @IS_ENABLE,
                                    @USER_ID,
                                    @USER_ID,@ORG_ID)");
                result = DBVairable.UpdateDataByVairable(sb.ToString(), updateParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
                if (result == 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }

    }
}
