/*
 * Reads and writes notification scenes in T_CYVATRA_SYS_SCENE_SETTING and their receiver rows in
 * T_CYVATRA_SYS_SCENE_SETTING_D, which point back to a scene through RECEIVE_OBJ. Each method
 * creates its own SqlQueryParser, adds SQL text and keyed parameter fragments, and runs it against
 * the caller's dictionary, using Query for reads and Update for writes. Updates to either table
 * use UPDATE_CONTROL_ID as a version token: the caller sends back the token it read, and each
 * successful update replaces it with a new sys_guid(). Deleting a scene removes its receiver rows
 * first, inside one transaction.
 */
using System.Data;
using System.Data.Common;


using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Collections.Generic;
using EVRILIO.CacheData;
namespace EVRILIO.DataAccess.Common.NotifyManage
{
    ///<summary>
    /// 数据操作类文件:t_cyvatra_sys_scene_setting 表
    ///</summary>
    public class DNotifySet
    {

        /// <summary>
        /// DNotifySet.GetSceneSettings
        /// </summary>
        /// <param name="dictPara">包含查询条件SCENE_CODE=@SCENE_CODE,SCENE_DESC=@SCENE_DESC,SEND_TYPE=@SEND_TYPE,BELONGTO=@BELONGTO,IS_ENABLE=@IS_ENABLE</param>
        /// <returns>返回场景设置表（t_cyvatra_sys_scene_setting）的所有列Describe：SCENE_ID,SCENE_CODE,SCENE_DESC,SEND_TYPE,BELONGTO,CREATOR,CREATED_DATE,MODIFIER,LAST_UPDATED_DATE,IS_ENABLE,UPDATE_CONTROL_ID</returns>
        public DataTable GetSceneSettings(IDictionary<string, string> dictPara)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Lookup type DB0001 is joined with a left join, so a scene whose BELONGTO has no
            // lookup entry still appears, with a null BELONGTO_N. DECODE turns stored codes into
            // display labels; for example, SEND_TYPE '2' becomes the email label, and any code
            // outside 0–2 gives null. WHERE 1=1 lets every optional filter below begin with AND.
            sqlQuery.Sql(@"SELECT T.SCENE_ID,/*场景id*/
                       T.SCENE_CODE, /*场景编码*/
                       T.ATTRIBUTE1, /*场景名称改用此列*/
                       T.SEND_TYPE, /*发送类型*/
                       DECODE(T.SEND_TYPE,'0','PC消息','1','短信','2','邮件') SEND_TYPE_N, /*发送类型*/
                       T.BELONGTO, /*所属模块*/
                       t1.lookup_value_name BELONGTO_N, /*所属模块*/
                       T.CREATOR, /*创建人*/
                       T.CREATED_DATE, /*创建时间*/
                       T.MODIFIER, /*最后更新人员*/
                       T.LAST_UPDATED_DATE, /*最后更新时间*/
                       T.IS_ENABLE,/*是否可用*/
                       DECODE(T.IS_ENABLE,'0','否','1','是') IS_ENABLE_N, /*是否可用*/
                       T.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_CYVATRA_SYS_SCENE_SETTING T left join 
                  (select t.lookup_value_code,t.lookup_value_name from t_cyvatra_lookup_value t where t.lookup_type_code='DB0001') t1
                  on t.belongto=t1.lookup_value_code
                  WHERE 1=1 ");

            // Each filter is added only when its key is in dictPara, so an empty dictionary
            // returns every scene. SCENE_CODE and SCENE_DESC get % on both sides, so 'A1' matches
            // any code containing A1.
            if (dictPara.ContainsKey("SCENE_CODE"))
                sqlQuery.Like("SCENE_CODE", " AND T.SCENE_CODE like @SCENE_CODE", PercentSignStyle.FrontAndBehind);
            if (dictPara.ContainsKey("SCENE_DESC"))
                sqlQuery.Like("SCENE_DESC", " AND T.SCENE_DESC like @SCENE_DESC", PercentSignStyle.FrontAndBehind);
            if (dictPara.ContainsKey("SEND_TYPE"))
                sqlQuery.Sql("SEND_TYPE", " AND T.SEND_TYPE = @SEND_TYPE", DbDataType.StringType);
            if (dictPara.ContainsKey("BELONGTO"))
                sqlQuery.Sql("BELONGTO", " AND T.BELONGTO = @BELONGTO", DbDataType.StringType);
            if (dictPara.ContainsKey("IS_ENABLE"))
                sqlQuery.Sql("IS_ENABLE", " AND T.IS_ENABLE = @IS_ENABLE", DbDataType.StringType);
            // ATTRIBUTE1 is compared with LIKE but without the percent style used above, so the
            // caller's value is matched as sent, including any wildcards it carries; 'Order' alone
            // matches only an exact 'Order'.
            if (dictPara.ContainsKey("ATTRIBUTE1"))
                sqlQuery.Sql("ATTRIBUTE1", " AND T.ATTRIBUTE1 like @ATTRIBUTE1", DbDataType.StringType);

            return sqlQuery.Query(dictPara);
        }


        /// <summary>
        /// DNotifySet.CheckSceneCodeExist
        /// </summary>
        /// <remarks>检查场景编码是否重复</remarks>
        /// <param name="dic">包含参数SCENE_CODE=@SCENE_CODE,SCENE_ID=@SCENE_ID</param>
        /// <returns>true/false</returns>
        public bool CheckSceneCodeExist(IDictionary<string, string> dic)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Counts rows that have the same code but a different SCENE_ID, so a scene being
            // edited is not counted as its own duplicate. For example, SCENE_CODE 'S01' with
            // SCENE_ID 'x' is true only if some other scene already uses 'S01'.
            sqlQuery.Sql(@"SELECT COUNT(1)
                          FROM T_CYVATRA_SYS_SCENE_SETTING T ")
                                           .Sql("SCENE_CODE", " WHERE T.SCENE_CODE = @SCENE_CODE", DbDataType.StringType)
                                           .Sql("SCENE_ID", " AND T.SCENE_ID <> @SCENE_ID", DbDataType.StringType);

            // COUNT(1) always yields exactly one row, so Rows[0][0] holds the count, and any count
            // above zero means the code is taken.
            return int.Parse(sqlQuery.Query(dic).Rows[0][0].ToString()) > 0 ? true : false;
        }

        /// <summary>
        /// DNotifySet.InsertSceneSettings
        /// </summary>
        /// <param name="dictPara">字典参数包含t_cyvatra_sys_scene_setting表的所有的列SCENE_ID=@SCENE_ID,SCENE_CODE=@SCENE_CODE,SCENE_DESC=@SCENE_DESC,SEND_TYPE=@SEND_TYPE,BELONGTO=@BELONGTO,CREATOR=@CREATOR,MODIFIER=@MODIFIER,IS_ENABLE=@IS_ENABLE</param>
        /// <returns>操作的行数</returns>
        public int InsertSceneSettings(IDictionary<string, string> dictPara)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The value list is positional. SCENE_DESC receives a literal single space between
            // @SCENE_CODE and @SEND_TYPE, which keeps the nine values aligned with the nine
            // columns. The scene name goes into ATTRIBUTE1. CREATED_DATE, LAST_UPDATED_DATE and
            // UPDATE_CONTROL_ID are not set here.
            sqlQuery.Sql(@"INSERT INTO T_CYVATRA_SYS_SCENE_SETTING
  (SCENE_ID, SCENE_CODE, SCENE_DESC, SEND_TYPE, BELONGTO,ATTRIBUTE1, IS_ENABLE,CREATOR,MODIFIER)
VALUES (").Sql("SCENE_ID", "@SCENE_ID,", DbDataType.StringType)
  .Sql("SCENE_CODE", "@SCENE_CODE,' ',", DbDataType.StringType)
  .Sql("SEND_TYPE", "@SEND_TYPE,", DbDataType.StringType)
  .Sql("BELONGTO", "@BELONGTO,", DbDataType.StringType)
  .Sql("ATTRIBUTE1", "@ATTRIBUTE1,", DbDataType.StringType)
  .Sql("IS_ENABLE", "@IS_ENABLE,", DbDataType.StringType)
  .Sql("CREATOR", "@CREATOR,", DbDataType.StringType)
  .Sql("MODIFIER", "@MODIFIER)", DbDataType.StringType);
            // Returns the row count that Update reports for the insert.
            return sqlQuery.Update(dictPara);
        }

        /// <summary>
        /// DNotifySet.UpdateSceneSettings
        /// </summary>
        /// <param name="dictPara">字典参数包含t_cyvatra_sys_scene_setting表的所有的列SCENE_ID=@SCENE_ID,SCENE_CODE=@SCENE_CODE,SCENE_DESC=@SCENE_DESC,SEND_TYPE=@SEND_TYPE,BELONGTO=@BELONGTO,IS_ENABLE=@IS_ENABLE,MODIFIER=@MODIFIER,UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID</param>
        /// <returns>操作的行数</returns>
        public int UpdateSceneSettings(IDictionary<string, string> dictPara)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Each field fragment ends with a comma. The two fixed assignments,
            // LAST_UPDATED_DATE=systimestamp and UPDATE_CONTROL_ID=sys_guid(), close the SET list,
            // so the list never ends with a dangling comma whichever fields come before them.
            sqlQuery.Sql(@"UPDATE T_CYVATRA_SYS_SCENE_SETTING SET ")
                .Sql("SCENE_CODE", "SCENE_CODE=@SCENE_CODE,", DbDataType.StringType)
                .Sql("ATTRIBUTE1", "ATTRIBUTE1=@ATTRIBUTE1,", DbDataType.StringType)
                .Sql("SEND_TYPE", "SEND_TYPE=@SEND_TYPE,", DbDataType.StringType)
                .Sql("BELONGTO", "BELONGTO=@BELONGTO,", DbDataType.StringType)
                .Sql("IS_ENABLE", "IS_ENABLE=@IS_ENABLE,", DbDataType.StringType)
                .Sql("MODIFIER", "MODIFIER=@MODIFIER,", DbDataType.StringType)
                .Sql("LAST_UPDATED_DATE=systimestamp,")
                .Sql("UPDATE_CONTROL_ID=sys_guid()")
                .Sql("SCENE_ID", " WHERE SCENE_ID =@SCENE_ID", DbDataType.StringType)
                .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.StringType);

            // The WHERE clause matches both SCENE_ID and the caller's UPDATE_CONTROL_ID. If
            // another save has already replaced the token, the statement touches no rows and 0
            // comes back.
            return sqlQuery.Update(dictPara);
        }

        /// <summary>
        /// DNotifySet.DeleteSceneSettings
        /// </summary>
        /// <param name="dictPara">包含SCENE_ID=@SCENE_ID</param>
        /// <returns>成功删除的行数</returns>
        public int DeleteSceneSettings(IDictionary<string, string> dictPara)
        {
            // Both deletes share one transaction, so a scene and its receiver rows are removed
            // together or not at all.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            int rtValue = 0;
            try
            {
                SqlQueryParser sqlQuery = new SqlQueryParser();
                // Receiver rows are deleted first, matched by RECEIVE_OBJ equal to the scene id,
                // so no detail row is left pointing at a removed scene. The count from this
                // statement is not kept.
                sqlQuery.Sql(@"DELETE T_CYVATRA_SYS_SCENE_SETTING_D T")
                    .Sql("SCENE_ID", " WHERE T.RECEIVE_OBJ = @SCENE_ID", DbDataType.StringType);
                sqlQuery.Update(dictPara, tran);

                // The parser is cleared and reused for the second statement, which runs in the
                // same transaction.
                sqlQuery.Clear();
                sqlQuery.Sql(@"DELETE T_CYVATRA_SYS_SCENE_SETTING")
                    .Sql("SCENE_ID", " WHERE SCENE_ID = @SCENE_ID", DbDataType.StringType);
                // The value returned is the number of scene rows deleted; receiver rows are not
                // included.
                rtValue = sqlQuery.Update(dictPara, tran);

                tran.Commit();
            }
            catch
            {
                // A failure in either delete rolls both back and returns 0 instead of rethrowing,
                // so 0 stands for both "no such scene" and "error".
                rtValue = 0;
                tran.Rollback();
            }
            return rtValue;
        }

        /// <summary>
        /// DNotifySet.GetSceneSettingsDetail
        /// </summary>
        /// <param name="dictPara">包含查询条件RECEIVE_OBJ=@RECEIVE_OBJ</param>
        /// <returns>收件人</returns>
        public DataTable GetSceneSettingsDetail(IDictionary<string, string> dictPara)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Receivers are stored either as users (RECEIVER_TYPE 0, where RECEIVER is an employee
            // EMP_ID) or as positions (type 1, where RECEIVER is a POSITION_CODE). Each half of
            // the UNION inner-joins its own table to fill RECEIVER_N, so a receiver whose employee
            // or position no longer exists is left out. The RECEIVE_OBJ filter appears in both
            // halves because each SELECT has its own WHERE.
            sqlQuery.Sql(@"SELECT T.SCENE_DETAIL_ID,
       T.RECEIVER,
       T.RECEIVER_TYPE,
       decode(T.RECEIVER_TYPE,'0','用户','1','岗位') RECEIVER_TYPE_N,
       T.RECEIVE_OBJ,
       T.CREATOR,
       T.CREATED_DATE,
       T.MODIFIER,
       T.LAST_UPDATED_DATE,
       T.IS_ENABLE,
       decode(T.IS_ENABLE,'0','否','1','是') IS_ENABLE_N,
       T.UPDATE_CONTROL_ID,
       EMP.EMP_NAME RECEIVER_N
  FROM T_CYVATRA_SYS_SCENE_SETTING_D T INNER JOIN T_MDM_ORG_EMPLOYEE EMP ON T.RECEIVER=EMP.EMP_ID WHERE T.RECEIVER_TYPE=0")
        .Sql("RECEIVE_OBJ", " AND T.RECEIVE_OBJ = @RECEIVE_OBJ /*外键列*/", DbDataType.StringType)
        .Sql(@"UNION
SELECT T.SCENE_DETAIL_ID,
       T.RECEIVER,
       T.RECEIVER_TYPE,
       decode(T.RECEIVER_TYPE,'0','用户','1','岗位') RECEIVER_TYPE_N,
       T.RECEIVE_OBJ,
       T.CREATOR,
       T.CREATED_DATE,
       T.MODIFIER,
       T.LAST_UPDATED_DATE,
       T.IS_ENABLE,
       decode(T.IS_ENABLE,'0','否','1','是') IS_ENABLE_N,
       T.UPDATE_CONTROL_ID,
       POSITION.POSITION_NAME RECEIVER_N
FROM T_CYVATRA_SYS_SCENE_SETTING_D T INNER JOIN T_CYVATRA_SYS_POSITION POSITION ON T.RECEIVER=POSITION.POSITION_CODE
WHERE T.RECEIVER_TYPE=1")
         .Sql("RECEIVE_OBJ", " AND T.RECEIVE_OBJ = @RECEIVE_OBJ /*外键列*/", DbDataType.StringType);

            return sqlQuery.Query(dictPara);
        }

        /// <summary>
        /// DNotifySet.InsertSceneSettingsDetail
        /// </summary>
        /// <param name="dictPara">字典参数包含t_cyvatra_sys_scene_setting_d表的所有的列SCENE_DETAIL_ID=@SCENE_DETAIL_ID,RECEIVER=@RECEIVER,RECEIVER_TYPE=@RECEIVER_TYPE,RECEIVE_OBJ=@RECEIVE_OBJ,CREATOR=@CREATOR,MODIFIER=@MODIFIER,IS_ENABLE=@IS_ENABLE</param>
        /// <returns>操作的行数</returns>
        public int InsertSceneSettingsDetail(IDictionary<string, string> dictPara)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The eight columns take eight values in order. The last column, ATTRIBUTE1, is filled
            // from the DLR_ID key, not from a key named ATTRIBUTE1.
            sqlQuery.Sql(@"INSERT INTO T_CYVATRA_SYS_SCENE_SETTING_D
  (SCENE_DETAIL_ID, RECEIVER, RECEIVER_TYPE, RECEIVE_OBJ, CREATOR, MODIFIER, IS_ENABLE,ATTRIBUTE1)
VALUES
  (").Sql("SCENE_DETAIL_ID", "@SCENE_DETAIL_ID,", DbDataType.StringType)
  .Sql("RECEIVER", "@RECEIVER,", DbDataType.StringType)
  .Sql("RECEIVER_TYPE", "@RECEIVER_TYPE,", DbDataType.StringType)
  .Sql("RECEIVE_OBJ", "@RECEIVE_OBJ,", DbDataType.StringType)
  .Sql("CREATOR", "@CREATOR,", DbDataType.StringType)
  .Sql("MODIFIER", "@MODIFIER,", DbDataType.StringType)
  .Sql("IS_ENABLE", "@IS_ENABLE,", DbDataType.StringType)
  .Sql("DLR_ID", "@DLR_ID)", DbDataType.StringType);

            return sqlQuery.Update(dictPara);
        }

        /// <summary>
        /// 检查设置详情是否存在
        /// </summary>
        /// <param name="RECEIVE_OBJ"></param>
        /// <param name="RECEIVER"></param>
        /// <returns></returns>
        public bool RecordExist(string RECEIVE_OBJ, string RECEIVER)
        {
            // Unlike the dictionary-based methods, this one builds its parameter dictionary from
            // its two arguments and reports whether that receiver is already linked to that scene.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT COUNT(1)
FROM T_CYVATRA_SYS_SCENE_SETTING_D")
                .Sql("RECEIVE_OBJ", " WHERE RECEIVE_OBJ=@RECEIVE_OBJ", DbDataType.StringType)
                 .Sql("RECEIVER", " AND RECEIVER=@RECEIVER", DbDataType.StringType);
            IDictionary<string, string> dic = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary(false);
            dic.Add("RECEIVE_OBJ", RECEIVE_OBJ);
            dic.Add("RECEIVER", RECEIVER);
            DataTable dt = sqlQuery.Query(dic);
            // COUNT(1) yields one row, and a count above zero means the scene and receiver pair
            // already exists.
            return int.Parse(dt.Rows[0][0].ToString()) > 0 ? true : false;
        }

        /// <summary>
        /// DNotifySet.UpdateSceneSettingsDetail
        /// </summary>
        /// <param name="dictPara">字典参数包含t_cyvatra_sys_scene_setting_d表的所有的列SCENE_DETAIL_ID=@SCENE_DETAIL_ID,RECEIVER=@RECEIVER,RECEIVER_TYPE=@RECEIVER_TYPE,RECEIVE_OBJ=@RECEIVE_OBJ,MODIFIER=@MODIFIER,IS_ENABLE=@IS_ENABLE,UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID</param>
        /// <returns>操作的行数</returns>
        public int UpdateSceneSettingsDetail(IDictionary<string, string> dictPara)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // As in UpdateSceneSettings, the fixed UPDATE_CONTROL_ID=sys_guid() assignment closes
            // the SET list, and the WHERE clause compares the caller's token, so a stale token
            // updates no rows. DLR_ID is written to ATTRIBUTE1, matching the insert.
            sqlQuery.Sql(@"UPDATE T_CYVATRA_SYS_SCENE_SETTING_D SET ")
                .Sql("RECEIVER", "RECEIVER=@RECEIVER,", DbDataType.StringType)
                .Sql("RECEIVER_TYPE", "RECEIVER_TYPE=@RECEIVER_TYPE,", DbDataType.StringType)
        .Sql("RECEIVE_OBJ", "RECEIVE_OBJ=@RECEIVE_OBJ,", DbDataType.StringType)
        .Sql("MODIFIER", "MODIFIER=@MODIFIER,", DbDataType.StringType)
        .Sql("LAST_UPDATED_DATE=systimestamp,")
        .Sql("IS_ENABLE", "IS_ENABLE=@IS_ENABLE,", DbDataType.StringType)
        .Sql("DLR_ID", "ATTRIBUTE1=@DLR_ID,", DbDataType.StringType)
        .Sql("UPDATE_CONTROL_ID=sys_guid()")
        .Sql("SCENE_DETAIL_ID", " WHERE SCENE_DETAIL_ID=@SCENE_DETAIL_ID", DbDataType.StringType)
        .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.StringType);

            return sqlQuery.Update(dictPara);
        }

        /// <summary>
        /// DNotifySet.DeleteSceneSettingsDetail
        /// </summary>
        /// <param name="dictPara">包含场景收件人主ID=@SCENE_DETAIL_ID</param>
        /// <returns>成功删除的行数</returns>
        public int DeleteSceneSettingsDetail(IDictionary<string, string> dictPara)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Removes one receiver row by its SCENE_DETAIL_ID; the parent scene row is left
            // unchanged.
            sqlQuery.Sql(@"DELETE T_CYVATRA_SYS_SCENE_SETTING_D")
                    .Sql("SCENE_DETAIL_ID", " WHERE SCENE_DETAIL_ID = @SCENE_DETAIL_ID", DbDataType.StringType);
            return sqlQuery.Update(dictPara);
        }
    }
}
