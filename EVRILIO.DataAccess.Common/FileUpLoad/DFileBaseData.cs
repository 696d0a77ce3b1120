/*
 * Reads and writes two configuration tables for attachments: file server entries (code, name,
 * address, port, login, enabled flag) and upload scene entries that point at a server through
 * SERVER_M_ID. Each method takes a dictionary of request values and builds parameterised SQL. It
 * passes that SQL to DBVairable together with the value stored under StaticConstant.UNIQUE_FLAG,
 * so every caller must supply that key. The query methods add optional filters and return a
 * DataTable, and the two Check methods count rows that hold a given code so a caller can refuse
 * duplicates before saving. The two Update methods insert or update depending on whether an id is
 * supplied, and no state is kept between calls.
 */
using EVRILIO.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace EVRILIO.DataAccess.Common.FileUpLoad
{
    /// <summary>
    /// 文件基础数据 Dao
    /// </summary>
    public class DFileBaseData
    {
        /// <summary>
        /// 1.附件资料管理模块——服务器配置基础数据
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryFileServerConfig(IDictionary<string, object> dic)
        {
            // The fixed WHERE 1=1 lets each optional filter below start with AND without tracking
            // whether it is the first condition.
            StringBuilder sql = new StringBuilder();
            // ENABLE_NAME turns IS_ENABLE into a display label: '1' and '0' get their two labels,
            // and any other value gives an empty string.
            sql.Append(@"SELECT T.SERVER_M_ID,
                               T.SERVER_M_CODE,
                               T.SERVER_M_NAME,
                               T.SERVER_M_IPADDR,
                               T.SERVER_M_PORT,
                               T.SERVER_M_USER,
                               T.SERVER_M_PAWD,
                               T.IS_ENABLE,
                               DECODE(T.IS_ENABLE, '1', '启用', '0', '禁用 ', '') AS ENABLE_NAME
                          FROM T_CYVATRA_SYS_FILE_ADDR T
                          WHERE 1=1 ");

            // Maps parameter names (without the @) to values; only filters that are actually
            // appended add an entry, so the map matches the placeholders in the SQL.
            IDictionary<string, string> parameter = new Dictionary<string, string>();

            // A filter applies only when the key is present and its text is not empty; a present
            // key whose value is null throws on ToString.
            if (dic.ContainsKey("SERVER_M_CODE") && dic["SERVER_M_CODE"].ToString() != "")
            {
                // LIKE receives the value exactly as given, so wildcard characters such as % have
                // to come from the caller; a value without them matches only the whole code.
                sql.Append(" AND T.SERVER_M_CODE LIKE @SERVER_M_CODE ");
                parameter.Add("SERVER_M_CODE", dic["SERVER_M_CODE"].ToString());
            }

            if (dic.ContainsKey("SERVER_M_NAME") && dic["SERVER_M_NAME"].ToString() != "")
            {
                sql.Append(" AND T.SERVER_M_NAME LIKE @SERVER_M_NAME");
                parameter.Add("SERVER_M_NAME", dic["SERVER_M_NAME"].ToString());
            }

            if (dic.ContainsKey("SERVER_M_IPADDR") && dic["SERVER_M_IPADDR"].ToString() != "")
            {
                sql.Append(" AND T.SERVER_M_IPADDR LIKE @SERVER_M_IPADDR");
                parameter.Add("SERVER_M_IPADDR", dic["SERVER_M_IPADDR"].ToString());
            }

            // IS_ENABLE is matched exactly rather than by pattern.
            if (dic.ContainsKey("IS_ENABLE") && dic["IS_ENABLE"].ToString() != "")
            {
                sql.Append(" AND T.IS_ENABLE = @IS_ENABLE");
                parameter.Add("IS_ENABLE", dic["IS_ENABLE"].ToString());
            }

            // Rows come back sorted by server code, whichever filters were applied.
            sql.Append(" ORDER BY T.SERVER_M_CODE ASC");

            // The UNIQUE_FLAG entry is read even when no filter was given; with a Dictionary, a
            // missing key throws KeyNotFoundException here.
            DataTable dtReturn = DBVairable.QueryDataByVairable(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString());

            return dtReturn;
        }

        /// <summary>
        /// 3.附件资料管理——附件类型管理
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryFileSceneInfo(IDictionary<string, object> dic)
        {
            StringBuilder sql = new StringBuilder();
            // The LEFT JOIN keeps scenes whose ORG_TYPE has no enabled ORG_TYPE entry in the
            // values list, and for them ORG_TYPE_NAME is null. LINK_MODULE_NAME comes from the
            // database function f_db_getlookvalue with the lookup code 'DB0001'.
            sql.Append(@"SELECT T.SCENE_ID,
                               T.SERVER_M_ID,
                               T.SCENE_CODE,
                               T.SCENE_NAME,
                               T.ORG_TYPE,
                               V.DIC_VALUE AS ORG_TYPE_NAME,
                               T.LINK_MODULE,
                               f_db_getlookvalue('DB0001', T.LINK_MODULE, '') AS LINK_MODULE_NAME,
                               T.IS_BRAND_FILE,
                               T.IS_ORG_FILE,
                               T.IS_DATE_FILE,
                               T.SCENE_CATALOG,
                               T.IS_ENABLE,
                               DECODE(T.IS_ENABLE, '1', '启用', '0', '禁用 ', '') AS ENABLE_NAME
                          FROM T_CYVATRA_SYS_FILE_UPLOAD_SCENE T
                          LEFT JOIN T_EAP_SYS_VALUES_LIST V
                            ON V.DIC_TYPE = 'ORG_TYPE'
                           AND V.ENABLED = '1'
                           AND V.DIC_KEY = T.ORG_TYPE
                         WHERE 1 = 1 ");

            IDictionary<string, string> parameter = new Dictionary<string, string>();

            // Same rules as the server query: SCENE_CODE and SCENE_NAME use LIKE with the caller's
            // pattern, while ORG_TYPE, LINK_MODULE and IS_ENABLE must match exactly.
            if (dic.ContainsKey("SCENE_CODE") && dic["SCENE_CODE"].ToString() != "")
            {
                sql.Append(" AND T.SCENE_CODE LIKE @SCENE_CODE ");
                parameter.Add("SCENE_CODE", dic["SCENE_CODE"].ToString());
            }

            if (dic.ContainsKey("SCENE_NAME") && dic["SCENE_NAME"].ToString() != "")
            {
                sql.Append(" AND T.SCENE_NAME LIKE @SCENE_NAME");
                parameter.Add("SCENE_NAME", dic["SCENE_NAME"].ToString());
            }

            if (dic.ContainsKey("ORG_TYPE") && dic["ORG_TYPE"].ToString() != "")
            {
                sql.Append(" AND T.ORG_TYPE = @ORG_TYPE");
                parameter.Add("ORG_TYPE", dic["ORG_TYPE"].ToString());
            }

            if (dic.ContainsKey("LINK_MODULE") && dic["LINK_MODULE"].ToString() != "")
            {
                sql.Append(" AND T.LINK_MODULE = @LINK_MODULE");
                parameter.Add("LINK_MODULE", dic["LINK_MODULE"].ToString());
            }

            if (dic.ContainsKey("IS_ENABLE") && dic["IS_ENABLE"].ToString() != "")
            {
                sql.Append(" AND T.IS_ENABLE = @IS_ENABLE");
                parameter.Add("IS_ENABLE", dic["IS_ENABLE"].ToString());
            }

            sql.Append(" ORDER BY T.SCENE_CODE ASC");

            // The whole filtered result is returned at once, with no paging.
            DataTable dtReturn = DBVairable.QueryDataByVairable(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString());

            return dtReturn;
        }

        /// <summary>
        /// 判断附件服务器编码是否存在
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckFileServerCode(IDictionary<string, object> dic)
        {
            // Stays 0 if the data layer returns no row, so 0 means the code is not yet used and
            // any positive value is the number of rows that already carry it.
            int intReturn = 0;

            StringBuilder sql = new StringBuilder();
            // COUNT(1) without GROUP BY yields exactly one row, whose NUM column is read below.
            sql.Append("SELECT COUNT(1) as NUM FROM T_CYVATRA_SYS_FILE_ADDR T WHERE UPPER(T.SERVER_M_CODE)=@SERVER_M_CODE");

            IDictionary<string, string> parameter = new Dictionary<string, string>();
            // Both the input and the stored code are upper-cased before comparing, so this check
            // treats codes case-insensitively.
            parameter.Add("SERVER_M_CODE", dic["SERVER_M_CODE"].ToString().ToUpper());

            DataTable dtReturn = DBVairable.QueryDataByVairable(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString());

            if (dtReturn.Rows.Count > 0)
            {
                // NUM is read back as text and parsed. For example, a stored code 'fs01' and the
                // input 'FS01' both compare as 'FS01', giving 1.
                intReturn = int.Parse(dtReturn.Rows[0]["NUM"].ToString());
            }

            return intReturn;
        }

        /// <summary>
        /// 判断文件场景编码是否存在
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckUpLoadSceneCode(IDictionary<string, object> dic)
        {
            int intReturn = 0;

            StringBuilder sql = new StringBuilder();
            // Unlike the server check, SCENE_CODE is compared as stored with no UPPER, so 'ab' and
            // 'AB' count as different codes.
            sql.Append("SELECT COUNT(1) as NUM FROM T_CYVATRA_SYS_FILE_UPLOAD_SCENE T WHERE T.SCENE_CODE=@SCENE_CODE");

            IDictionary<string, string> parameter = new Dictionary<string, string>();
            parameter.Add("SCENE_CODE", dic["SCENE_CODE"].ToString());

            DataTable dtReturn = DBVairable.QueryDataByVairable(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString());

            if (dtReturn.Rows.Count > 0)
            {
                // As in CheckFileServerCode, 0 means no scene uses the code.
                intReturn = int.Parse(dtReturn.Rows[0]["NUM"].ToString());
            }

            return intReturn;
        }

        /// <summary>
        /// 增加或修改 附件服务器信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateFileServerConfig(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Holds the number of rows the statement affected; zero is treated as a failed save
            // below.
            int num = 0;

            StringBuilder sql = new StringBuilder();

            //判断主键是否为空，为空为增加
            if (dic.ContainsKey("SERVER_M_ID") && dic["SERVER_M_ID"].ToString() != "")
            {

                // An existing id selects the update path. The names listed here must cover every
                // @placeholder in the UPDATE, including SERVER_M_ID for the WHERE clause and
                // USER_ID, which is written to MODIFIER.
                IDictionary<string, string> parameter = dic.DicFilterToNew("SERVER_M_ID,SERVER_M_CODE,SERVER_M_NAME,SERVER_M_IPADDR,SERVER_M_PORT,SERVER_M_USER,SERVER_M_PAWD,IS_ENABLE,USER_ID", false);

                // Every listed column is overwritten by the incoming value, and LAST_UPDATED_DATE
                // takes the database clock (systimestamp) rather than a value from the caller.
                sql.Append(@"UPDATE T_CYVATRA_SYS_FILE_ADDR T
                               SET T.SERVER_M_CODE     = @SERVER_M_CODE,
                                   T.SERVER_M_NAME     = @SERVER_M_NAME,
                                   T.SERVER_M_IPADDR   = @SERVER_M_IPADDR,
                                   T.SERVER_M_PORT     = @SERVER_M_PORT,
                                   T.SERVER_M_USER     = @SERVER_M_USER,
                                   T.SERVER_M_PAWD     = @SERVER_M_PAWD,
                                   T.IS_ENABLE         = @IS_ENABLE,
                                   T.MODIFIER          = @USER_ID,
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.SERVER_M_ID = @SERVER_M_ID");

                // tran defaults to null and is handed to DBVairable unchanged, so the caller
                // chooses whether this statement runs in a transaction of its own.
                num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                
                if (num == 0)
                {
                    // Zero rows updated means no row has this SERVER_M_ID, for example because it
                    // was removed after the caller read it; the exception keeps the caller from
                    // treating the save as done.
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // Insert path: SERVER_M_ID is left out of the parameters because the database
                // generates it with SYS_GUID(), and USER_ID fills both CREATOR and MODIFIER.
                IDictionary<string, string> parameter = dic.DicFilterToNew("SERVER_M_CODE,SERVER_M_NAME,SERVER_M_IPADDR,SERVER_M_PORT,SERVER_M_USER,SERVER_M_PAWD,IS_ENABLE,USER_ID", false);

                sql.Append(@"INSERT INTO T_CYVATRA_SYS_FILE_ADDR
                               (SERVER_M_ID,
                                SERVER_M_CODE,
                                SERVER_M_NAME,
                                SERVER_M_IPADDR,
                                SERVER_M_PORT,
                                SERVER_M_USER,
                                SERVER_M_PAWD,CREATOR,MODIFIER,
                                IS_ENABLE)
                             VALUES
                               (SYS_GUID(),
                                @SERVER_M_CODE,
                                @SERVER_M_NAME,
                                @SERVER_M_IPADDR,
                                @SERVER_M_PORT,
                                @SERVER_M_USER,
                                @SERVER_M_PAWD,@USER_ID,@USER_ID,
                                @IS_ENABLE)");
               
                // Runs under the same optional transaction as the update path.
                num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                
                if (num == 0)
                {
                    // An INSERT ... VALUES adds one row, so a count of 0 is reported with the same
                    // exception as a missed update.
                    throw new ConcurrencyException();
                }
            }
        }

        /// <summary>
        /// 5.附件资料管理——附件类型管理-修改或增加
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateFileSceneInfo(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            int num = 0;
            StringBuilder sql = new StringBuilder();

            //判断主键是否为空，为空为增加
            if (dic.ContainsKey("SCENE_ID") && dic["SCENE_ID"].ToString() != "")
            {
                // Update path when SCENE_ID is given. SERVER_M_ID links the scene to a server
                // entry and is overwritten along with every other column, so the incoming values
                // replace all stored fields.
                IDictionary<string, string> parameter = dic.DicFilterToNew("SCENE_ID,SERVER_M_ID,SCENE_CODE,SCENE_NAME,ORG_TYPE,LINK_MODULE,IS_BRAND_FILE,IS_ORG_FILE,IS_DATE_FILE,SCENE_CATALOG,IS_ENABLE,USER_ID", false);

                sql.Append(@"UPDATE T_CYVATRA_SYS_FILE_UPLOAD_SCENE T
                              SET T.SERVER_M_ID   = @SERVER_M_ID,
                                  T.SCENE_CODE    = @SCENE_CODE,
                                  T.SCENE_NAME    = @SCENE_NAME,
                                  T.ORG_TYPE      = @ORG_TYPE,
                                  T.LINK_MODULE   = @LINK_MODULE,
                                  T.IS_BRAND_FILE = @IS_BRAND_FILE,
                                  T.IS_ORG_FILE   = @IS_ORG_FILE,
                                  T.IS_DATE_FILE  = @IS_DATE_FILE,
                                  T.SCENE_CATALOG = @SCENE_CATALOG,
                                  T.MODIFIER      = @USER_ID,
                                  T.LAST_UPDATED_DATE = systimestamp,
                                  T.IS_ENABLE     = @IS_ENABLE
                            WHERE T.SCENE_ID = @SCENE_ID");

                // Same optional transaction handling as UpdateFileServerConfig.
                num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                if (num == 0)
                {
                    // No row with this SCENE_ID was changed.
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // Insert path: SCENE_ID comes from SYS_GUID(). SCENE_CODE is not checked for
                // duplicates here, so that check has to happen beforehand, for example through
                // CheckUpLoadSceneCode.
                IDictionary<string, string> parameter = dic.DicFilterToNew("SERVER_M_ID,SCENE_CODE,SCENE_NAME,ORG_TYPE,LINK_MODULE,IS_BRAND_FILE,IS_ORG_FILE,IS_DATE_FILE,SCENE_CATALOG,IS_ENABLE,USER_ID", false);

                sql.Append(@"INSERT INTO T_CYVATRA_SYS_FILE_UPLOAD_SCENE
                                  (SCENE_ID,
                                   SERVER_M_ID,
                                   SCENE_CODE,
                                   SCENE_NAME,
                                   ORG_TYPE,
                                   LINK_MODULE,
                                   IS_BRAND_FILE,
                                   IS_ORG_FILE,
                                   IS_DATE_FILE,
                                   SCENE_CATALOG,
                                   CREATOR,
                                   MODIFIER,
                                   IS_ENABLE)
                                VALUES
                                  (SYS_GUID(),
                                   @SERVER_M_ID,
                                   @SCENE_CODE,
                                   @SCENE_NAME,
                                   @ORG_TYPE,
                                   @LINK_MODULE,
                                   @IS_BRAND_FILE,
                                   @IS_ORG_FILE,
                                   @IS_DATE_FILE,
                                   @SCENE_CATALOG,
                                   @USER_ID,
                                   @USER_ID,
                                   @IS_ENABLE)");

                num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), parameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                if (num == 0)
                {
                    // A count of 0 from the insert is reported the same way as a missed update.
                    throw new ConcurrencyException();
                }
            }
        }
    }
}
