/*
 * Each method copies the values it needs from the caller's dictionary into a string-to-string
 * parameter dictionary and passes the SQL to DBVairable, with QueryDataByVairable for reads and
 * UpdateDataByVairable for writes. The template methods pass the UNIQUE_FLAG value as the third
 * argument, while SceneUpdate calls the two-argument form and uses ':' placeholders where the
 * others use '@'. GetMessageString builds on QueryNotifyTemp: it fetches one template by code and
 * fills its bracketed placeholders from a dictionary.
 */
using System;
using System.Data;
using System.Text;
using EVRILIO.Tools;
using System.Collections.Generic;
using EVRILIO.CacheData;

namespace EVRILIO.DataAccess.Common.NotifyManage
{
    /// <summary>
    /// Data access for message templates in T_CYVATRA_SYS_MSG_MODULE and for sending scenes; every
    /// query names its connection through the UNIQUE_FLAG entry of the passed dictionary.
    /// </summary>
    public class DNotifyTemplate
    {
        /// <summary>
        /// 查询模板
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryNotifyTemp(IDictionary<string, object> dic)
        {
            // A filter is added only when its key is present and non-empty, and only those values
            // go into dic2, so the parameter set matches the placeholders in the SQL. An empty dic
            // returns every template.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"SELECT T.MODULE_ID,
                               T.MODULE_CODE,
                               T.MODULE_NAME,
                               T.BELONGTO_CODE,
                               f_db_getlookvalue('DB0001', T.BELONGTO_CODE, '') AS BELONGTO_NAME,
                               T.TITLE_MODULE,
                               T.CONTENT_MODULE,
                               T.IS_ENABLE,
                               DECODE(T.IS_ENABLE, '1', '是', '0', '否 ', '') AS ENABLE_NAME
                          FROM T_CYVATRA_SYS_MSG_MODULE T
                         WHERE 1 = 1 ");
            //参数
            IDictionary<string, string> dic2 = new Dictionary<string, string>();

            //模板编码
            if (dic.ContainsKey("MODULE_CODE") && dic["MODULE_CODE"].ToString() != "")
            {
                // No % is added, so MODULE_CODE acts as an exact match unless the caller includes
                // wildcards.
                sbSql.Append(" AND T.MODULE_CODE LIKE @MODULE_CODE ");
                dic2.Add("MODULE_CODE", dic["MODULE_CODE"].ToString());
            }
            //模板名称
            if (dic.ContainsKey("MODULE_NAME") && dic["MODULE_NAME"].ToString() != "")
            {
                sbSql.Append(" AND T.MODULE_NAME LIKE @MODULE_NAME ");
                dic2.Add("MODULE_NAME", dic["MODULE_NAME"].ToString());
            }
            //使用场景Code
            if (dic.ContainsKey("BELONGTO_CODE") && dic["BELONGTO_CODE"].ToString() != "")
            {
                sbSql.Append(" AND T.BELONGTO_CODE = @BELONGTO_CODE ");
                dic2.Add("BELONGTO_CODE", dic["BELONGTO_CODE"].ToString());
            }
            //是否有效
            if (dic.ContainsKey("IS_ENABLE") && dic["IS_ENABLE"].ToString() != "")
            {
                sbSql.Append(" AND T.IS_ENABLE = @IS_ENABLE ");
                dic2.Add("IS_ENABLE", dic["IS_ENABLE"].ToString());
            }
            // The newest changes come first, so when several templates match, Rows[0] is the most
            // recently updated one.
            sbSql.Append(" ORDER BY T.LAST_UPDATED_DATE DESC ");

            // dic must contain UNIQUE_FLAG, because it is read without a check; its value is
            // passed to DBVairable as the third argument.
            DataTable dtResult = DBVairable.QueryDataByVairable(sbSql.ToString(), dic2, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dtResult;
        }

        /// <summary>
        /// 简体编码校验
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckModuleCode(IDictionary<string, object> dic)
        {
            int number = 0;
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT COUNT(1) AS NUM FROM T_CYVATRA_SYS_MSG_MODULE T WHERE T.MODULE_CODE=@MODULE_CODE");
            IDictionary<string, string> dic2 = new Dictionary<string, string>();
            // The code is upper-cased before comparing, so 'msg01' is counted against a stored
            // 'MSG01', and a stored code in lower or mixed case would not be found.
            dic2.Add("MODULE_CODE", dic["MODULE_CODE"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dic2, dic[StaticConstant.UNIQUE_FLAG].ToString());
            // Returns the count, or 0 when the query gives no row; a value above zero means the
            // code is already used.
            if (dt.Rows.Count > 0)
                number = int.Parse(dt.Rows[0]["NUM"].ToString());
            return number;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public void UpdateNotifyTemp(IDictionary<string, object> dic)
        {
            int code = 0;
            StringBuilder sbSql = new StringBuilder();
            // A non-empty MODULE_ID selects an update of that template; a missing or empty one
            // falls through to an insert.
            if (dic.ContainsKey("MODULE_ID") && dic["MODULE_ID"].ToString() != "")
            {
                // dic2 holds only the listed keys as strings, and USER_ID is bound to MODIFIER.
                IDictionary<string, string> dic2 = dic.DicFilterToNew("MODULE_ID,MODULE_CODE,MODULE_NAME,BELONGTO_CODE,TITLE_MODULE,CONTENT_MODULE,IS_ENABLE,USER_ID", false);

                sbSql.Append(@"UPDATE T_CYVATRA_SYS_MSG_MODULE T
                                  SET T.MODULE_CODE  = @MODULE_CODE,
                                      MODULE_NAME    = @MODULE_NAME,
                                      BELONGTO_CODE  = @BELONGTO_CODE,
                                      TITLE_MODULE   = @TITLE_MODULE,
                                      CONTENT_MODULE = @CONTENT_MODULE,
                                      IS_ENABLE      = @IS_ENABLE,
                                      T.MODIFIER       = @USER_ID,
                                      T.LAST_UPDATED_DATE = systimestamp
                                WHERE T.MODULE_ID = @MODULE_ID ");

                code = DBVairable.UpdateDataByVairable(sbSql.ToString(), dic2, dic[StaticConstant.UNIQUE_FLAG].ToString());
                // Zero affected rows means no template had that MODULE_ID, for example because it
                // was removed in the meantime, and this is reported as a ConcurrencyException.
                if (code == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else//新增
            {
                IDictionary<string, string> dic2 = dic.DicFilterToNew("MODULE_CODE,MODULE_NAME,BELONGTO_CODE,TITLE_MODULE,CONTENT_MODULE,IS_ENABLE,USER_ID", false);

                // The database generates the new id with SYS_GUID(), and USER_ID fills both
                // CREATOR and MODIFIER.
                sbSql.Append(@"INSERT INTO T_CYVATRA_SYS_MSG_MODULE
                                  (MODULE_ID,
                                   MODULE_CODE,
                                   MODULE_NAME,
                                   BELONGTO_CODE,
                                   TITLE_MODULE,
                                   CONTENT_MODULE,
                                   IS_ENABLE,CREATOR,MODIFIER)
                                VALUES
                                  (SYS_GUID(),
                                   @MODULE_CODE,
                                   @MODULE_NAME,
                                   @BELONGTO_CODE,
                                   @TITLE_MODULE,
                                   @CONTENT_MODULE,
                                   @IS_ENABLE,@USER_ID,@USER_ID)");

                code = DBVairable.UpdateDataByVairable(sbSql.ToString(), dic2, dic[StaticConstant.UNIQUE_FLAG].ToString());
                // An insert that reports zero rows raises the same ConcurrencyException as the
                // update branch.
                if (code == 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }

        /// <summary>
        /// 新增，修改发送场景
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SceneUpdate(IDictionary<string, object> dic)
        {
            try
            {
                // The SCENEID key decides the branch: if present, that scene is updated; if
                // absent, a new scene is inserted.
                if (dic.ContainsKey("SCENEID"))//修改
                {
                    string Guid = StringHelper.GetGUID();
                    StringBuilder sbSql = new StringBuilder();
                    sbSql.Append(@"update t_cyvatra_sys_scene_setting t set t.scene_code=:CODE,t.scene_desc=:DESC,t.send_type=:TYPE,t.belongto=:BELONG
                                    where t.scene_id=:SCENE_ID");
                    IDictionary<string, string> dic2 = dic.DicFilterToNew("CODE,DESC,TYPE,BELONG", false);
                    // The caller's SCENEID is copied to the SCENE_ID placeholder that the WHERE
                    // clause expects, while CODE, DESC, TYPE and BELONG fill the SET list.
                    dic2["SCENE_ID"] = Convert.ToString(dic["SCENEID"]);
                    int count = DBVairable.UpdateDataByVairable(sbSql.ToString(), dic2);
                    return count;
                }
                else//新增
                {
                    string Guid = StringHelper.GetGUID();
                    StringBuilder sbSql = new StringBuilder();
                    // The new id is a GUID built in code, IS_ENABLE is fixed at '1', and USERID is
                    // bound to both creator and modifier.
                    sbSql.Append(@"insert into t_cyvatra_sys_scene_setting(scene_id,scene_code,scene_desc,send_type,belongto,creator,modifier,is_enable)
                                values(:GUID,:CODE,:DESC,:TYPE,:BELONG,:USERID,:USERID,'1')");
                    IDictionary<string, string> dic2 = dic.DicFilterToNew("CODE,DESC,TYPE,BELONG,USERID", false);
                    dic2["GUID"] = Guid;
                    int count = DBVairable.UpdateDataByVairable(sbSql.ToString(), dic2);
                    return count;
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a DataAccessException that carries only the original
                // message.
                throw new DataAccessException(ex.Message);
            }
        }

        /// <summary>
        /// 根据条件查询场景
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetSceneList(IDictionary<string, object> dic)
        {
            DataTable dt = new DataTable();
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(@"select t.scene_code,t.scene_desc,t.belongto,t.send_type from t_cyvatra_sys_scene_setting t where 1=1");
                return dt;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }

        /// <summary>
        /// 根据编码及模块跟替换参数得到字符组
        /// </summary>
        /// <param name="moduleCode"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public IDictionary<string, string> GetMessageString(string moduleCode, IDictionary<string, string> dic)
        {
            IDictionary<string, string> resultdic = new Dictionary<string, string>();

            IDictionary<string, object> par = new Dictionary<string, object>();
            // An empty moduleCode adds no code filter in QueryNotifyTemp, so the most recently
            // updated template of all would be used.
            par["MODULE_CODE"] = moduleCode;
            // QueryNotifyTemp reads UNIQUE_FLAG without a check, so one is always supplied: the
            // caller's value when dic has a non-blank one, otherwise a fresh GUID.
            if (dic.ContainsKey(StaticConstant.UNIQUE_FLAG) && !string.IsNullOrWhiteSpace(dic[StaticConstant.UNIQUE_FLAG]))
                par[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
            else
                par[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            DataTable dt = QueryNotifyTemp(par);
            // When no template matches, null is returned rather than an empty dictionary, so
            // callers must check for null.
            if (dt != null && dt.Rows.Count > 0)
            {
                string content = dt.Rows[0]["CONTENT_MODULE"].ToString();
                string title = dt.Rows[0]["TITLE_MODULE"].ToString();

                // Every entry of dic, including UNIQUE_FLAG, replaces its bracketed key in both
                // the body and the title; with ORDER_NO = A100, 'Order [ORDER_NO] shipped' becomes
                // 'Order A100 shipped'. Placeholders with no matching key stay as they are.
                foreach (KeyValuePair<string, string> kp in dic)
                {
                    string strReplace = "[" + kp.Key + "]";
                    content = content.Replace(strReplace, kp.Value);
                    title = title.Replace(strReplace, kp.Value);
                }
                // The result always has exactly two keys, CONTENT and TITLE.
                resultdic["CONTENT"] = content;
                resultdic["TITLE"] = title;
                return resultdic;
            }
            else
            {
                return null;
            }
        }

    }
}
