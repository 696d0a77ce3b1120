/*
 * Reads and writes the app's shared tables on an Oracle database: system settings, attachment
 * records split across a file table and a business table, dealer lists, questionnaires with their
 * topics, options and answer counts, published content items, and a user-action log. Read methods
 * clear the one SqlQueryParser field, append a base SELECT and then keyed filter fragments, and
 * run the result with Query for a DataTable or QueryPage for a dictionary. Write methods call the
 * static SqlQueryParser.Update with the SQL, a parameter dictionary, an optional caller
 * transaction and the names of the keys to bind. Several updates guard rows with UPDATE_CONTROL_ID
 * and renew it with SYS_GUID, so callers must resend the value they last read. Attachment deletes
 * and reorders expand a comma-separated id list into numbered parameters through one private
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.APP.Public
{
    /// <summary>
    /// Every query method clears and rebuilds the single shared parser field, so one instance must
    /// not serve two calls at once, or their SQL fragments would mix.
    /// </summary>
    public class DPublic
    {
        /// <summary>
        /// This is the only instance state. The read methods build in it, and the write methods use
        /// the static Update instead. The attachment reorder and delete methods clear it but build
        /// nothing in it.
        /// </summary>
        private SqlQueryParser parser = new SqlQueryParser();

        /// <summary>
        /// 参数查询
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns >参数</returns>
        public DataTable GetSystemConfig(IDictionary<string, string> idicParam)
        {
            this.parser.Clear();
            // Only enabled settings (IS_ENABLE = '1') are returned. WHERE 1 = 1 lets every
            // fragment appended after it start with AND.
            this.parser.Sql(@"SELECT SYS_CONFIG_ID, /*配置项ID*/
                           CONFIG_CODE, /*配置编码*/
                           CONFIG_NAME, /*配置名称*/
                           CONFIG_VALUE1, /*配置值1*/
                           CONFIG_VALUE2, /*配置值2*/
                           CONFIG_VALUE3, /*配置值3*/
                           DLR_ID, /*专营店ID*/
                           BRAND_CODE, /*品牌编码*/
                           REMARK /*备注*/
                      FROM T_APP_DB_SYS_CONFIG
                     WHERE 1 = 1
                       AND IS_ENABLE = '1'");
            // Each keyed call pairs a key of idicParam with a fragment that refers to the value as
            // @CONFIG_CODE, so the value itself is not written into the SQL text.
            this.parser.Sql("CONFIG_CODE", "AND CONFIG_CODE = @CONFIG_CODE");
            this.parser.Sql("DLR_ID", " AND DLR_ID = @DLR_ID");
            // The dealer and brand fragments are joined to the others by AND, so a settings row
            // has to match every filter that ends up in the statement.
            this.parser.Sql("BRAND_CODE", " AND BRAND_CODE = @BRAND_CODE");

            // Returns a plain DataTable, not the dictionary that QueryPage gives the paged methods
            // below.
            return this.parser.Query(idicParam);
        }

        /// <summary>
        /// 查询文件列表
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="idicPara">文件参数</param>
        /// <returns>集合</returns>
        public IDictionary<string, object> GetAttachmentList(DbTransaction tran, IDictionary<string, string> idicPara)
        {
            this.parser.Clear();
            // The inner JOIN to T_EAP_SYS_ATTACHMENT keeps only business rows whose ATTACHMENT_ID
            // has a matching FILE_ID, and SaveAttachmentList writes both rows together. The LEFT
            // JOIN to the dealer table keeps rows whose DLR_ID has no dealer, with DLR_SHORT_NAME
            // left null.
            this.parser.Sql(@"SELECT A.APP_ATTACHMENT_TYPE, /*资料大类*/
                           A.APP_ATTACHMENT_SUB_TYPE, /*资料小类*/
                           A.VALUE_CODE, /*值列表编码*/
                           A.ATTACHMENT_ID, /*EAP附件ID*/
                           A.APP_ATTACHMENT_ID, /*附件表ID主关键字*/
                           A.INFO_NAME, /*资料名称*/
                           A.INFO_SUFFIX, /*附件格式*/
                           A.ORDER_NO, /*附件排序号*/
                           A.REMARK, /*备注*/
                           A.UPDATE_CONTROL_ID, /*并发控制ID*/
                           A.DLR_ID, /*专营店ID*/
                           B.ORIGINAL_FILE_NAME, /*上传前附件名称*/
                           B.FILE_NAME, /*上传后附件名称*/
                           B.FILE_SIZE, /*附件大小*/
                           B.FILE_PATH, /*附件网络共享绝对路径*/
                           B.FILE_TYPE, /*附件格式*/
                           C.DLR_SHORT_NAME, /*专营店简称*/
                           A.CREATOR, /*创建人*/
                           A.LAST_UPDATED_DATE,/*最后修改时间*/
                           A.MODIFIER /*最后修改人*/
                      FROM T_APP_BU_ATTACHMENT A
                      JOIN T_EAP_SYS_ATTACHMENT B   ON B.FILE_ID = A.ATTACHMENT_ID
                      LEFT JOIN T_MDM_ORG_DLR C ON C.DLR_ID = A.Dlr_Id 
                     WHERE 1 = 1 ");
            // Unlike the settings query, IS_ENABLE is not fixed in the base SELECT. Here it is
            // constrained only through this keyed fragment.
            this.parser.Sql("IS_ENABLE", " AND A.IS_ENABLE = @IS_ENABLE");
            this.parser.Sql("APP_ATTACHMENT_TYPE", " AND A.APP_ATTACHMENT_TYPE = @APP_ATTACHMENT_TYPE");
            // The main and sub type filters are separate keys, so a caller can narrow by the main
            // type alone or by both.
            this.parser.Sql("APP_ATTACHMENT_SUB_TYPE", " AND A.APP_ATTACHMENT_SUB_TYPE = @APP_ATTACHMENT_SUB_TYPE");
            // BILL_ID is the same column that SaveAttachmentList fills from its BILL_ID key.
            this.parser.Sql("BILL_ID", " AND A.BILL_ID = @BILL_ID");
            this.parser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID");
            // ATTACHMENT_ID is the file key shared with T_EAP_SYS_ATTACHMENT, so this filter picks
            // the business rows of one stored file.
            this.parser.Sql("ATTACHMENT_ID", " AND A.ATTACHMENT_ID = @ATTACHMENT_ID");
            this.parser.Sql("VALUE_CODE", " AND A.VALUE_CODE = @VALUE_CODE");
            // The name filter goes through Like rather than Sql. The same split is used below for
            // QUESTIONNAIRE_NAME and CONTENT_TITLE.
            this.parser.Like("INFO_NAME", " AND A.INFO_NAME LIKE @INFO_NAME");
            // CREATED_DATE is compared as 'YYYY-MM-DD' text. Text order matches date order only
            // when BEGIN_DATE and END_DATE use that same zero-padded format, and both bounds are
            // inclusive.
            this.parser.Sql("BEGIN_DATE", " AND TO_CHAR(A.CREATED_DATE,'YYYY-MM-DD') >= @BEGIN_DATE");
            this.parser.Sql("END_DATE", " AND TO_CHAR(A.CREATED_DATE,'YYYY-MM-DD') <= @END_DATE");
            // The ORDER BY has to stay after every filter call, because the fragments make up one
            // statement in the order they are added.
            this.parser.Sql(" ORDER BY A.ORDER_NO ASC");
            // The caller's transaction is passed through, so rows written earlier in the same
            // transaction are visible here.
            return this.parser.QueryPage(idicPara, tran);
        }

        /// <summary>
        /// 保存文件列表
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="idicPara">资料参数</param>
        /// <returns>保存行数</returns>
        public int SaveAttachmentList(DbTransaction tran, IDictionary<string, string> idicPara)
        {
            // The first insert always writes IS_DELETED as '0', while the second takes IS_ENABLE
            // from the caller. This variable holds the first count only until the second insert
            // overwrites it.
            int updateCount = 0;

            // 保存附件表
            string sqlSaveAttachment = @"INSERT INTO T_EAP_SYS_ATTACHMENT
                                  (FILE_ID,
                                   ORIGINAL_FILE_NAME,
                                   FILE_NAME,
                                   FILE_SIZE,
                                   FILE_PATH,
                                   FILE_CONTENT,
                                   FILE_TYPE,
                                   IS_DELETED,
                                   CREATED_BY)
                                VALUES
                                  (@FILE_ID,
                                   @ORIGINAL_FILE_NAME,
                                   @FILE_NAME,
                                   @FILE_SIZE,
                                   @FILE_PATH,
                                   @FILE_CONTENT,
                                   @FILE_TYPE,
                                   '0',
                                   @CREATED_BY)";
            // FILE_ID becomes the file key here and ATTACHMENT_ID in the next insert. This shared
            // value is what lets GetAttachmentList join the two tables.
            updateCount = SqlQueryParser.Update(sqlSaveAttachment, idicPara, tran, "FILE_ID", "ORIGINAL_FILE_NAME", "FILE_NAME", "FILE_SIZE", "FILE_PATH", "FILE_CONTENT", "FILE_TYPE", "CREATED_BY");

            // 保存资料表
            string sqlSaveAttachmentList = @"INSERT INTO T_APP_BU_ATTACHMENT
                                  (APP_ATTACHMENT_ID, /*资料ID*/
                                   APP_ATTACHMENT_TYPE, /*资料大类*/
                                   APP_ATTACHMENT_SUB_TYPE, /*资料小类*/
                                   VALUE_CODE, /*值编码*/
                                   ATTACHMENT_ID, /*附件ID*/
                                   THUMBNAIL_ID, /*缩略图ID*/
                                   INFO_NAME, /*资料名称*/
                                   INFO_SUFFIX, /*资料格式*/
                                   ORDER_NO, /*顺序号*/
                                   REMARK, /*备注*/
                                   BILL_ID, /*业务ID*/
                                   DLR_ID, /*专营店ID*/
                                   IS_ENABLE,/*启用标识*/
                                   CREATOR)
                                VALUES
                                  (@APP_ATTACHMENT_ID, /*资料ID*/
                                   @APP_ATTACHMENT_TYPE, /*资料大类*/
                                   @APP_ATTACHMENT_SUB_TYPE, /*资料小类*/
                                   @VALUE_CODE, /*值编码*/
                                   @FILE_ID, /*EAP附件ID*/
                                   @THUMBNAIL_ID, /*缩略图ID*/
                                   @INFO_NAME, /*资料名称*/
                                   @FILE_TYPE, /*资料格式*/
                                   @ORDER_NO, /*顺序号*/
                                   @REMARK, /*备注*/
                                   @BILL_ID, /*业务ID*/
                                   @DLR_ID, /*专营店ID*/
                                   @IS_ENABLE,/*启用标识*/
                                   @CREATOR/*创建人姓名*/)";
            // FILE_TYPE is stored again as INFO_SUFFIX. The value returned is the row count of
            // this second insert only.
            updateCount = SqlQueryParser.Update(sqlSaveAttachmentList, idicPara, tran, "APP_ATTACHMENT_ID", "APP_ATTACHMENT_TYPE", "APP_ATTACHMENT_SUB_TYPE", "VALUE_CODE", "FILE_ID", "THUMBNAIL_ID", "INFO_NAME", "FILE_TYPE", "ORDER_NO", "REMARK", "BILL_ID", "DLR_ID", "IS_ENABLE", "CREATOR");

            // Both inserts use the caller's transaction, and nothing here catches or rolls back.
            // If the second insert fails, the first is undone only when the caller rolls back
            // tran.
            return updateCount;
        }

        /// <summary>
        /// 更新附件排序
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="idicPara">附件参数</param>
        /// <returns>行数</returns>
        public int UpdateAttachmentListOrderNum(DbTransaction tran, IDictionary<string, object> idicPara)
        {
            this.parser.Clear();
            // The id list is required. A missing key or an empty value stops the update before any
            // SQL is built.
            if (!idicPara.ContainsKey("APP_ATTACHMENT_ID") || StringHelper.IsNullOrEmpty(idicPara["APP_ATTACHMENT_ID"]))
            {
                // Thrown before any statement runs, with a message naming APP_ATTACHMENT_ID, so no
                // row is changed.
                throw new DataAccessException("参数APP_ATTACHMENT_ID不能为空");
            }

            // ORDER_NO is only defaulted when the key exists but is empty, and then it becomes
            // 255. The key itself must be present, because it is read by indexer when the SQL is
            // built.
            if (idicPara.ContainsKey("ORDER_NO") && StringHelper.IsNullOrEmpty(idicPara["ORDER_NO"]))
            {
                // The default is written back into the caller's dictionary, so after the call the
                // caller sees ORDER_NO as "255".
                idicPara["ORDER_NO"] = "255";
            }

            // idValues and idNames start empty, so the helper numbers the ids from
            // APP_ATTACHMENT_ID_0.
            IDictionary<string, string> idValues = new Dictionary<string, string>();
            // idNames later becomes the name array that tells Update which keys of idValues to
            // bind.
            List<string> idNames = new List<string>();
            // An id string with no comma gives a single parameter, so the IN list then holds one
            // placeholder.
            string idList = BuildAttachmentIdParameters(idicPara["APP_ATTACHMENT_ID"], idValues, idNames);
            // ORDER_NO goes into the SQL as a quoted literal rather than a parameter. Any single
            // quote in it is doubled so the value stays inside the literal, for example 3 becomes
            // '3'. The ids are bound separately through idValues.
            string sql = " UPDATE   T_APP_BU_ATTACHMENT   A SET   A.ORDER_NO='" + Convert.ToString(idicPara["ORDER_NO"]).Replace("'", "''") +
                              "'  WHERE 1 = 1 AND APP_ATTACHMENT_ID in(" + idList + ")";

            // Only idValues is passed, so the ORDER_NO literal and the id parameters are the only
            // inputs to this statement.
            return SqlQueryParser.Update(sql, idValues, tran, idNames.ToArray());
        }

        /// <summary>
        /// 将附件ID列表转换为绑定参数
        /// </summary>
        /// <param name="ids">附件ID列表</param>
        /// <param name="values">参数值</param>
        /// <param name="names">参数名</param>
        /// <returns>参数占位符列表</returns>
        private static string BuildAttachmentIdParameters(object ids, IDictionary<string, string> values, IList<string> names)
        {
            // Collects one "@name" per id, in input order, to be joined into the IN list.
            List<string> placeholders = new List<string>();
            // For a null object Convert.ToString gives an empty string, and Split keeps empty
            // pieces. So "a,,b" yields three parameters, and the middle one is empty.
            foreach (string part in Convert.ToString(ids).Split(','))
            {
                // Names are numbered from the current size of the names list, so a list that
                // already holds entries keeps counting on rather than reusing _0. For example,
                // three ids give APP_ATTACHMENT_ID_0.._2 and "@APP_ATTACHMENT_ID_0,
                // @APP_ATTACHMENT_ID_1, @APP_ATTACHMENT_ID_2".
                string name = "APP_ATTACHMENT_ID_" + names.Count;
                // Each piece is trimmed of spaces and then of single quotes, so "'a1', 'b2'" gives
                // two parameters holding a1 and b2. An empty input still splits into one empty
                // piece, which gives one parameter with an empty value.
                values[name] = part.Trim().Trim('\'');
                // Adding the name here is what moves the counter on for the next piece.
                names.Add(name);
                // Each placeholder carries the same name just stored in values, so the IN list and
                // the bound values line up one to one.
                placeholders.Add("@" + name);
            }

            // The pieces are joined with ", " for the IN (...) clause. Callers pass
            // names.ToArray() to Update, so every placeholder returned here gets bound.
            return string.Join(", ", placeholders.ToArray());
        }

        /// <summary>
        /// 编辑附件信息
        /// </summary>
        /// <param name="idicPara">附件参数</param>
        /// <returns>行数</returns>
        public int UpdateAttachmentInfo(IDictionary<string, string> idicPara)
        {
            // The update matches on APP_ATTACHMENT_ID alone with no UPDATE_CONTROL_ID check, so of
            // two overlapping edits the last one saved stays.
            int updateCount = 0;

            // 保存资料表
            string sqlUpdateAttachmentInfo = @"UPDATE T_APP_BU_ATTACHMENT
                       SET INFO_NAME  = @INFO_NAME,
                           VALUE_CODE = @VALUE_CODE,
                           REMARK     = @REMARK,
                           IS_ENABLE  = '1'
                     WHERE APP_ATTACHMENT_ID = @APP_ATTACHMENT_ID";
            // Saving edits also sets IS_ENABLE back to '1'. This runs without a transaction.
            updateCount = SqlQueryParser.Update(sqlUpdateAttachmentInfo, idicPara, null, "INFO_NAME", "VALUE_CODE", "REMARK", "APP_ATTACHMENT_ID");

            // Returns 0 when no row has the given APP_ATTACHMENT_ID.
            return updateCount;
        }

        /// <summary>
        /// 删除附件表内容
        /// </summary>
        /// <param name="idicPara">附件参数</param>
        /// <returns>行数</returns>
        public int DelAttachmentList(IDictionary<string, string> idicPara)
        {
            this.parser.Clear();
            IDictionary<string, string> idValues = new Dictionary<string, string>();
            // This method builds its own fresh id containers, so its parameter names also start at
            // _0.
            List<string> idNames = new List<string>();
            // APP_ATTACHMENT_ID is read by indexer with no prior check, unlike
            // UpdateAttachmentListOrderNum. A missing key therefore throws from the dictionary
            // before any SQL is built.
            string idList = BuildAttachmentIdParameters(idicPara["APP_ATTACHMENT_ID"], idValues, idNames);
            // This hard delete removes only the business rows. The T_EAP_SYS_ATTACHMENT rows that
            // SaveAttachmentList inserted alongside them stay in place.
            string sql = "DELETE FROM T_APP_BU_ATTACHMENT WHERE 1 = 1 AND APP_ATTACHMENT_ID in(" + idList + ")";
            // This variant runs without a transaction. SelectDelAttachmentList below runs the same
            // delete inside the caller's transaction.
            return SqlQueryParser.Update(sql, idValues, null, idNames.ToArray());
        }

        /// <summary>
        /// 删除附件表内容
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="idicPara">附件参数</param>
        /// <returns>行数</returns>
        public int SelectDelAttachmentList(DbTransaction tran, IDictionary<string, string> idicPara)
        {
            this.parser.Clear();
            // The id handling matches DelAttachmentList, and the ids are again bound through
            // idValues rather than idicPara.
            IDictionary<string, string> idValues = new Dictionary<string, string>();
            List<string> idNames = new List<string>();
            string idList = BuildAttachmentIdParameters(idicPara["APP_ATTACHMENT_ID"], idValues, idNames);
            string sql = "DELETE FROM T_APP_BU_ATTACHMENT WHERE 1 = 1 AND APP_ATTACHMENT_ID in(" + idList + ")";
            // Returns the number of rows removed. Ids that match no row add nothing to the count.
            return SqlQueryParser.Update(sql, idValues, tran, idNames.ToArray());
        }

        /// <summary>
        /// 查询专营店（总销及经销）
        /// </summary>
        /// <param name="dicPara">专营店ID</param>
        /// <returns>集合</returns>
        public DataTable QueryDlrInfo(IDictionary<string, string> dicPara)
        {
            this.parser.Clear();
            // Names of dealers whose ORG_TYPE is not '1' get two leading spaces from DECODE, so
            // 'ABC' of tier '2' comes back as '  ABC'. ORG_TYPE_NAME is looked up by the database
            // function F_DB_GETLOOKVALUE.
            this.parser.Sql(@"SELECT T.DLR_ID, /*专营店ID*/
                               T.DLR_CODE, /*专营店编码*/
                               DECODE(T.ORG_TYPE, '1', T.DLR_SHORT_NAME, '  ' || T.DLR_SHORT_NAME) AS DLR_SHORT_NAME,  /*专营店简称*/
                               T.ORG_TYPE, /*专营店类型：1一网；2二网*/
                               F_DB_GETLOOKVALUE('DB0062', T.ORG_TYPE, '')  AS ORG_TYPE_NAME /*专营店类型名*/
                          FROM T_MDM_ORG_DLR T
                         WHERE T.IS_ENABLE = '1'
                           AND (T.ORG_TYPE = '1' OR T.ORG_TYPE = '2')
                        ");
            // With DLR_ID given, the result holds that dealer and the dealers whose parent it is.
            this.parser.Sql("DLR_ID", "   AND (T.PARENT_DLR_ID = @DLR_ID OR T.DLR_ID = @DLR_ID)");

            // Sorting by ORG_TYPE lists tier '1' before tier '2'.
            this.parser.Sql(" ORDER BY T.ORG_TYPE ASC ");

            // ORDER BY names only ORG_TYPE, so rows within one tier come back in whatever order
            // the database returns them.
            return this.parser.Query(dicPara);
        }

        /// <summary>
        /// 查询问卷信息
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns>集合</returns>
        public IDictionary<string, object> QueryQuestionNaire(IDictionary<string, string> idicParam)
        {
            this.parser.Clear();
            // ANSWER_COUNT counts every answer row of the questionnaire, enabled or not, through a
            // correlated subquery. The inner JOINs drop questionnaires whose PUBLISHER_ID has no
            // employee row or whose employee has no dealer. DECODE maps QUEST_TYPE '1' to one
            // label and every other value, null included, to the second.
            this.parser.Sql(@"SELECT A.QUESTIONNAIRE_ID, /*问卷ID*/
                           A.QUEST_TYPE, /*问卷类别*/
                           DECODE(A.QUEST_TYPE,'1','客户问卷','专营店问卷') AS QUEST_TYPE_CN,/*问卷类别中文*/
                           A.QUESTIONNAIRE_NAME, /*问卷名称*/
                           A.NOTE, /*说明*/
                           A.PUBLISHER_ID, /*发布者ID*/
                           A.PUBLISHER_NAME, /*发布者姓名*/
                           A.START_DATE, /*起始有效日期*/
                           A.END_DATE, /*结束日期*/
                           A.ORDER_NO, /*顺序号*/
                           B.DLR_ID, /*专营店ID*/
                           C.DLR_SHORT_NAME, /*专营店简称*/
                           (SELECT COUNT(1)
                              FROM T_APP_BU_QUESTIONNAIRE_ANSWER D
                             WHERE D.QUESTIONNAIRE_ID = A.QUESTIONNAIRE_ID) AS ANSWER_COUNT, /*答题数*/
                           A.UPDATE_CONTROL_ID /*并发ID*/
                      FROM T_APP_BU_QUESTIONNAIRE A
                      JOIN T_MDM_ORG_EMPLOYEE B
                        ON A.PUBLISHER_ID = B.EMP_ID
                      JOIN T_MDM_ORG_DLR C
                        ON C.DLR_ID = B.DLR_ID
                     WHERE 1 = 1 AND A.IS_ENABLE ='1' ");
            // QUEST_TYPE is compared exactly, so it must be the stored code, for example '1', and
            // not the label shown in QUEST_TYPE_CN.
            this.parser.Sql("QUEST_TYPE", " AND A.QUEST_TYPE = @QUEST_TYPE");
            this.parser.Like("QUESTIONNAIRE_NAME", " AND A.QUESTIONNAIRE_NAME LIKE @QUESTIONNAIRE_NAME");
            // DLR_ID filters on the publisher's dealer through the employee row B, not on a column
            // of the questionnaire itself.
            this.parser.Sql("DLR_ID", " AND B.DLR_ID = @DLR_ID");
            this.parser.Sql(" ORDER BY A.LAST_UPDATED_DATE DESC");
            // Pages without a transaction, with the most recently edited questionnaire first.
            return this.parser.QueryPage(idicParam);
        }

        /// <summary>
        /// 查询问卷明细信息
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns>集合</returns>
        public IDictionary<string, object> QueryQuestionNaireDetail(IDictionary<string, string> idicParam)
        {
            this.parser.Clear();
            // SELECT * returns every column of the questionnaire with no IS_ENABLE filter, so a
            // soft-deleted questionnaire still comes back here.
            this.parser.Sql(@"SELECT * FROM T_APP_BU_QUESTIONNAIRE WHERE 1 = 1 ");
            // All three queries read the same QUESTIONNAIRE_ID key from idicParam, so the three
            // tables describe one questionnaire.
            this.parser.Sql("QUESTIONNAIRE_ID", " AND QUESTIONNAIRE_ID = @QUESTIONNAIRE_ID");
            // The result is taken into dtNaire before the next Clear reuses the parser.
            DataTable dtNaire = this.parser.Query(idicParam);

            // Each of the three queries starts from a cleared parser. Without this, the topic
            // query would be built on top of the text just run.
            this.parser.Clear();
            // Only enabled topics are listed. IQY_TYPE '0' and '1' get their own labels, and any
            // other value, null included, falls to the ELSE label. STATUS is the constant
            // 'MODIFY', which the save methods take as their update path when a row is sent back.
            this.parser.Sql(@"SELECT 
                        TOPIC_ID,
                        QUESTIONNAIRE_ID,
                        TOPIC_NAME,
                        IQY_TYPE,
                        TOPIC_REFERENCE,
                        ORDER_NO,
                        IS_ENABLE,
                        UPDATE_CONTROL_ID,
                        CASE IQY_TYPE WHEN '0' THEN '单选题' WHEN '1' THEN '多选题'ELSE '问答题' END AS IQY_TYPE_CN,
                        'MODIFY' AS STATUS  
                        FROM t_App_Bu_Questionnaire_Topic WHERE 1 = 1  AND IS_ENABLE = '1' ");
            this.parser.Sql("QUESTIONNAIRE_ID", " AND QUESTIONNAIRE_ID =@QUESTIONNAIRE_ID");
            DataTable dtTopic = this.parser.Query(idicParam);

            this.parser.Clear();
            // Options reach the questionnaire through their topic. The join does not check the
            // topic's IS_ENABLE, so enabled options of a disabled topic still appear. Each row
            // also carries STATUS = 'MODIFY' for SaveQueryQuestionNaireAnswer.
            this.parser.Sql(@"SELECT A.OPTIONS_ID,
                               A.OPTIONS_NAME,
                               A.TOPIC_ID,
                               A.ORDER_NO,
                               A.CREATOR,
                               A.CREATED_DATE,
                               A.LAST_UPDATED_DATE,
                               A.IS_ENABLE,
                               A.UPDATE_CONTROL_ID,
                               'MODIFY' AS STATUS
                          FROM T_APP_BU_QUESTIONNAIRE_OPTIONS A
                          JOIN T_APP_BU_QUESTIONNAIRE_TOPIC B
                            ON B.TOPIC_ID = A.TOPIC_ID
                         WHERE 1 = 1  AND A.IS_ENABLE = '1' ");
            // This fragment has no leading space. It relies on the base SELECT ending in a space,
            // which it does.
            this.parser.Sql("QUESTIONNAIRE_ID", "AND B.QUESTIONNAIRE_ID = @QUESTIONNAIRE_ID");
            // Options come in no set order, because none of the three queries adds an ORDER BY.
            DataTable dtOptions = this.parser.Query(idicParam);

            IDictionary<string, object> returnDicData = new Dictionary<string, object>();
            // The three tables are returned under the fixed keys dtNaire, dtTopic and dtOptions.
            returnDicData["dtNaire"] = dtNaire;
            returnDicData["dtTopic"] = dtTopic;
            returnDicData["dtOptions"] = dtOptions;
            return returnDicData;
        }

        /// <summary>
        /// 查询问卷详细统计列表
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns>集合</returns>
        public DataTable QueryQuestionNaireItem(IDictionary<string, string> idicParam)
        {
            this.parser.Clear();
            // The statement gives one row per enabled option of each enabled topic, and a topic
            // with no enabled option still gives one row with OPTIONS_NAME null. For IQY_TYPE '2'
            // every answer to the topic is counted. For other types an answer counts for an option
            // when OPTIONS_ID appears inside ANSWER_CONTENT, so an answer holding ids O1 and O2
            // counts once for each.
            this.parser.Sql(@"SELECT
                         B.QUESTIONNAIRE_ID,
                         B.TOPIC_ID,
                         CASE B.IQY_TYPE
                                 WHEN '0' THEN
                                  '单选题'
                                 WHEN '1' THEN
                                  '多选题'
                                 ELSE
                                  '问答题'
                               END IQY_TYPE_CN,
                               B.TOPIC_NAME,
                               C.OPTIONS_NAME, 
                                      (SELECT COUNT(1)
                                         FROM T_APP_BU_QUESTIONNAIRE_ANSWER D
                                        WHERE D.TOPIC_ID = B.TOPIC_ID
                                          AND (B.IQY_TYPE = '2' OR  INSTR(D.ANSWER_CONTENT, C.OPTIONS_ID) > 0)) AS ANSWER_COUNT
                          FROM T_APP_BU_QUESTIONNAIRE A
                          JOIN T_APP_BU_QUESTIONNAIRE_TOPIC B
                            ON B.QUESTIONNAIRE_ID = A.QUESTIONNAIRE_ID AND B.IS_ENABLE = '1'
                          LEFT JOIN T_APP_BU_QUESTIONNAIRE_OPTIONS C
                            ON C.TOPIC_ID = B.TOPIC_ID AND C.IS_ENABLE = '1'
                         WHERE 1 = 1
                         ");
            // The questionnaire row itself is not filtered on IS_ENABLE, so statistics still come
            // back for a soft-deleted questionnaire.
            this.parser.Sql("QUESTIONNAIRE_ID", " AND A.QUESTIONNAIRE_ID = @QUESTIONNAIRE_ID");
            // Rows come in topic order, then option order within each topic.
            this.parser.Sql(" ORDER BY B.ORDER_NO, C.ORDER_NO");
            return this.parser.Query(idicParam);
        }

        /// <summary>
        /// 查询问卷详细统计列表
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns>集合</returns>
        public DataTable QueryQuestionNaireItemDetail(IDictionary<string, string> idicParam)
        {
            // The options join matches on INSTR alone with no TOPIC_ID link. An answer therefore
            // gives one row per option whose id appears in its text, or one row showing the raw
            // ANSWER_CONTENT when no id is found.
            this.parser.Clear();
            // A missing employee or dealer is shown as '-', so answers from unknown responders
            // still appear.
            this.parser.Sql(@"SELECT NVL(C.DLR_SHORT_NAME, '-') AS DLR_SHORT_NAME,
                               NVL(B.EMP_NAME, '-') AS EMP_NAME,
                               NVL(D.OPTIONS_NAME,A.ANSWER_CONTENT) AS ANSWER_CONTENT,
                               TO_CHAR(A.CREATED_DATE, 'YYYY/MM/DD HH24:MI') AS CREATED_DATE
                          FROM T_APP_BU_QUESTIONNAIRE_ANSWER A
                          LEFT  JOIN T_APP_BU_QUESTIONNAIRE_OPTIONS D ON INSTR(A.ANSWER_CONTENT,D.OPTIONS_ID) > 0 
                          LEFT JOIN T_MDM_ORG_EMPLOYEE B
                            ON A.ANSWER_ID = B.EMP_ID
                          LEFT JOIN T_MDM_ORG_DLR C
                            ON C.DLR_ID = B.DLR_ID
                         WHERE 1 = 1 AND A.IS_ENABLE = '1' ");
            this.parser.Sql("TOPIC_ID", " AND A.TOPIC_ID = @TOPIC_ID");
            // Answers come back oldest first.
            this.parser.Sql("ORDER BY CREATED_DATE ASC");
            return this.parser.Query(idicParam);
        }

        /// <summary>
        /// 保存问卷信息
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="idicParam">参数</param>
        /// <returns>行数</returns>
        public int SaveQueryQuestionNaire(DbTransaction tran, IDictionary<string, object> idicParam)
        {
            // idicParam holds objects here, so STATUS is turned into text before it is compared.
            int updateCount = 0;

            // STATUS must be present here, because it is read by indexer. Any value other than
            // "ADD" takes the update path.
            if (idicParam["STATUS"].ToString() == "ADD")
            {
                // Dates arrive as 'yyyy-mm-dd' text and TO_DATE converts them, so text in another
                // format can make the database reject the insert. IS_ENABLE and UPDATE_CONTROL_ID
                // are not written and are left to the table.
                string sqlSaveNaire = @"INSERT INTO T_APP_BU_QUESTIONNAIRE
                                  (QUESTIONNAIRE_ID, /*问卷ID*/
                                   QUEST_TYPE, /*问卷类别*/
                                   QUESTIONNAIRE_NAME, /*问卷名称*/
                                   NOTE, /*说明*/
                                   PUBLISHER_ID, /*发布者ID*/
                                   PUBLISHER_NAME, /*发布者姓名*/
                                   START_DATE, /*起始有效日期*/
                                   END_DATE, /*结束日期*/
                                   ORDER_NO /*顺序号*/)
                                VALUES
                                  (@QUESTIONNAIRE_ID, /*问卷ID*/
                                   @QUEST_TYPE, /*问卷类别*/
                                   @QUESTIONNAIRE_NAME, /*问卷名称*/
                                   @NOTE, /*说明*/
                                   @PUBLISHER_ID, /*发布者ID*/
                                   @PUBLISHER_NAME, /*发布者姓名*/
                                   TO_DATE(@START_DATE,'yyyy-mm-dd'), /*起始有效日期*/
                                   TO_DATE(@END_DATE,'yyyy-mm-dd'), /*结束日期*/
                                   @ORDER_NO /*顺序号*/)";
                // Binds nine keys of idicParam. The STATUS key that picked this branch is not
                // among them.
                updateCount = SqlQueryParser.Update(sqlSaveNaire, idicParam, tran, "QUESTIONNAIRE_ID", "QUEST_TYPE", "QUESTIONNAIRE_NAME", "NOTE", "PUBLISHER_ID"
                    , "PUBLISHER_NAME", "START_DATE", "END_DATE", "ORDER_NO");
            }
            else
            {
                // Optimistic concurrency: the row only changes when UPDATE_CONTROL_ID still
                // matches the value that was read, and each update sets a new SYS_GUID. A stale ID
                // updates 0 rows.
                string sqlSaveNaire = @"UPDATE T_APP_BU_QUESTIONNAIRE
                                       SET QUEST_TYPE         = @QUEST_TYPE, /*问卷类别*/
                                           QUESTIONNAIRE_NAME = @QUESTIONNAIRE_NAME, /*问卷名称*/
                                           NOTE               = @NOTE, /*说明*/
                                           PUBLISHER_ID       = @PUBLISHER_ID, /*发布者ID*/
                                           PUBLISHER_NAME     = @PUBLISHER_NAME, /*发布者姓名*/
                                           START_DATE         = TO_DATE(@START_DATE,'yyyy-mm-dd'), /*起始有效日期*/
                                           END_DATE           = TO_DATE(@END_DATE,'yyyy-mm-dd'), /*结束日期*/
                                           ORDER_NO           = @ORDER_NO, /*顺序号*/
                                           LAST_UPDATED_DATE  = systimestamp,
                                           UPDATE_CONTROL_ID  = SYS_GUID()
                                     WHERE 1 = 1
                                       AND QUESTIONNAIRE_ID = @QUESTIONNAIRE_ID
                                       AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // QUESTIONNAIRE_ID and UPDATE_CONTROL_ID are bound for the WHERE clause along with
                // the new values. A result of 0 means the row changed since it was read, or does
                // not exist.
                updateCount = SqlQueryParser.Update(sqlSaveNaire, idicParam, tran, "QUEST_TYPE", "QUESTIONNAIRE_NAME", "NOTE", "PUBLISHER_ID"
                   , "PUBLISHER_NAME", "START_DATE", "END_DATE", "ORDER_NO", "QUESTIONNAIRE_ID", "UPDATE_CONTROL_ID");
            }

            return updateCount;
        }

        /// <summary>
        /// 保存问卷题目信息
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="idicParam">参数</param>
        /// <returns>行数</returns>
        public int SaveQueryQuestionNaireTopic(DbTransaction tran, IDictionary<string, string> idicParam)
        {
            // Unlike SaveQueryQuestionNaire, STATUS is checked with ContainsKey before it is read,
            // so a missing key cannot throw here.
            int updateCount = 0;

            // A missing STATUS key takes the insert path here, unlike SaveQueryQuestionNaire. The
            // update also re-enables the topic.
            if (idicParam.ContainsKey("STATUS") && idicParam["STATUS"] != "ADD")
            {
                // The update writes a fresh UPDATE_CONTROL_ID, so a topic row read by
                // QueryQuestionNaireDetail can be saved once. Saving it a second time needs the
                // new id from a fresh read.
                string sqlSaveTopic = @"UPDATE T_APP_BU_QUESTIONNAIRE_TOPIC
                                               SET TOPIC_NAME        = @TOPIC_NAME, /*题目名称*/
                                                   IQY_TYPE          = @IQY_TYPE, /*题目类型*/
                                                   TOPIC_REFERENCE   = @TOPIC_REFERENCE, /*题目参照物ID*/
                                                   ORDER_NO          = @ORDER_NO, /*顺序号*/
                                                   LAST_UPDATED_DATE = SYSTIMESTAMP, /*最后更新时间*/
                                                   IS_ENABLE         = '1', /*是否可用*/
                                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                             WHERE 1 = 1
                                               AND TOPIC_ID = @TOPIC_ID
                                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // QUESTIONNAIRE_ID is neither set nor bound on update, so a topic stays with its
                // questionnaire.
                updateCount = SqlQueryParser.Update(sqlSaveTopic, idicParam, tran, "TOPIC_NAME", "IQY_TYPE", "TOPIC_REFERENCE", "ORDER_NO", "TOPIC_ID", "UPDATE_CONTROL_ID");
            }
            else
            {
                // On insert the caller supplies TOPIC_ID. The options insert, by contrast, leaves
                // its id out.
                string sqlSaveTopic = @"INSERT INTO T_APP_BU_QUESTIONNAIRE_TOPIC
                                              (QUESTIONNAIRE_ID, /*问卷ID*/
                                               TOPIC_ID,/*题目ID*/
                                               TOPIC_NAME, /*题目名称*/
                                               IQY_TYPE, /*题目类型*/
                                               TOPIC_REFERENCE, /*题目参照物ID*/
                                               ORDER_NO /*顺序号*/)
                                            VALUES
                                              (@QUESTIONNAIRE_ID, /*问卷ID*/
                                               @TOPIC_ID,/*题目ID*/
                                               @TOPIC_NAME, /*题目名称*/
                                               @IQY_TYPE, /*题目类型*/
                                               @TOPIC_REFERENCE, /*题目参照物ID*/
                                               @ORDER_NO /*顺序号*/)";
                updateCount = SqlQueryParser.Update(sqlSaveTopic, idicParam, tran, "QUESTIONNAIRE_ID", "TOPIC_ID", "TOPIC_NAME", "IQY_TYPE", "TOPIC_REFERENCE", "ORDER_NO");
            }

            return updateCount;
        }

        /// <summary>
        ///  保存问卷题目答案信息
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="idicParam">参数</param>
        /// <returns>行数</returns>
        public int SaveQueryQuestionNaireAnswer(DbTransaction tran, IDictionary<string, string> idicParam)
        {
            int updateCount = 0;

            // The same rule applies: STATUS missing or "ADD" inserts. Updates re-enable the option
            // and need the current UPDATE_CONTROL_ID.
            if (idicParam.ContainsKey("STATUS") && idicParam["STATUS"] != "ADD")
            {
                // TOPIC_ID is not in the SET list, so an updated option stays on its topic.
                string sqlSaveOptions = @"UPDATE T_APP_BU_QUESTIONNAIRE_OPTIONS
                                               SET OPTIONS_NAME      = @OPTIONS_NAME, /*答案项名称*/
                                                   ORDER_NO          = @ORDER_NO, /*顺序号*/
                                                   LAST_UPDATED_DATE = systimestamp, /*最后更新时间*/
                                                   IS_ENABLE         = '1', /*是否可用*/
                                                   UPDATE_CONTROL_ID =  SYS_GUID() /*并发ID*/
                                             WHERE OPTIONS_ID = @OPTIONS_ID
                                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                updateCount = SqlQueryParser.Update(sqlSaveOptions, idicParam, tran, "OPTIONS_NAME", "ORDER_NO", "OPTIONS_ID", "UPDATE_CONTROL_ID");
            }
            else
            {
                // OPTIONS_ID is not supplied on insert, so its value comes from the database side.
                string sqlSaveOptions = @"INSERT INTO T_APP_BU_QUESTIONNAIRE_OPTIONS
                                              (TOPIC_ID, /*题目ID*/ OPTIONS_NAME, /*答案项名称*/ ORDER_NO /*顺序号*/)
                                            VALUES
                                              (@TOPIC_ID, /*题目ID*/
                                               @OPTIONS_NAME, /*答案项名称*/
                                               @ORDER_NO /*顺序号*/)";
                // Only the row count is returned. A caller that needs the new OPTIONS_ID must read
                // the options again, for example through QueryQuestionNaireDetail.
                updateCount = SqlQueryParser.Update(sqlSaveOptions, idicParam, tran, "TOPIC_ID", "OPTIONS_NAME", "ORDER_NO");
            }

            return updateCount;
        }

        /// <summary>
        /// 删除问卷
        /// </summary>
        /// <param name="idicParam">问卷ID</param>
        /// <returns>行数</returns>
        public int DelQueryQuestionNaire(IDictionary<string, string> idicParam)
        {
            // This is a soft delete that sets IS_ENABLE to '0'. A stale UPDATE_CONTROL_ID leaves 0
            // rows changed.
            string sqlDelQueryQuestionNaire = @"UPDATE T_APP_BU_QUESTIONNAIRE
                                               SET LAST_UPDATED_DATE = systimestamp, /*最后更新时间*/
                                                   IS_ENABLE         = '0', /*是否可用*/
                                                   UPDATE_CONTROL_ID =  SYS_GUID() /*并发ID*/
                                             WHERE 1 = 1 AND QUESTIONNAIRE_ID = @QUESTIONNAIRE_ID
                                       AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            // Runs without a transaction and touches only the questionnaire row. Its topics and
            // options are disabled separately by DelNaireTopic and DelNaireOptions, which take the
            // caller's transaction.
            return SqlQueryParser.Update(sqlDelQueryQuestionNaire, idicParam, null, "QUESTIONNAIRE_ID", "UPDATE_CONTROL_ID");
        }

        /// <summary>
        /// 关闭题目表
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="idicParam"> 问卷ID</param>
        /// <returns>行数</returns>
        public int DelNaireTopic(DbTransaction tran, IDictionary<string, object> idicParam)
        {
            // Disables every topic of the questionnaire without a concurrency check.
            string sqlDelQueryQuestionNaire = @"UPDATE T_APP_BU_QUESTIONNAIRE_TOPIC
                                               SET IS_ENABLE = '0'
                                             WHERE QUESTIONNAIRE_ID = @QUESTIONNAIRE_ID
                                            ";

            // The WHERE clause has no IS_ENABLE test, so the count includes topics that were
            // already disabled.
            return SqlQueryParser.Update(sqlDelQueryQuestionNaire, idicParam, tran, "QUESTIONNAIRE_ID");
        }

        /// <summary>
        /// 关闭问卷选项表
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="idicParam">问卷ID</param>
        /// <returns>行数</returns>
        public int DelNaireOptions(DbTransaction tran, IDictionary<string, object> idicParam)
        {
            // The subquery selects topics by questionnaire without looking at IS_ENABLE. This step
            // therefore reaches the same options whether it runs before or after DelNaireTopic.
            string sqlDelQueryQuestionNaire = @"UPDATE T_APP_BU_QUESTIONNAIRE_OPTIONS
                                           SET IS_ENABLE = '0'
                                         WHERE TOPIC_ID IN
                                               (SELECT TOPIC_ID
                                                  FROM T_APP_BU_QUESTIONNAIRE_TOPIC
                                                 WHERE QUESTIONNAIRE_ID = @QUESTIONNAIRE_ID)";

            // Counts options under every topic of the questionnaire, including options already
            // disabled.
            return SqlQueryParser.Update(sqlDelQueryQuestionNaire, idicParam, tran, "QUESTIONNAIRE_ID");
        }

        /// <summary>
        /// 查询资讯表
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns >集合</returns>
        public IDictionary<string, object> QueryActionInfo(IDictionary<string, string> idicParam)
        {
            this.parser.Clear();
            // CONTENT_TYPE '1' to '4' get their own labels, and any other value falls to the last
            // one. DECODE labels VISIBLE_RANGE 1 one way and all other values the other way. The
            // LEFT JOIN attaches only an enabled dealer, so a disabled dealer leaves
            // DLR_SHORT_NAME null while the content row still appears.
            this.parser.Sql(@"SELECT DC.CONTENT_ID, /*内容ID*/
                           DC.CONTENT_TYPE, /*类别编码*/
                           CASE DC.CONTENT_TYPE
                             WHEN '1' THEN
                              '活动'
                             WHEN '2' THEN
                              '通知'
                             WHEN '3' THEN
                              '公告'
                             WHEN '4' THEN
                              '消息'
                             ELSE
                              '政策'
                           END CONTENT_TYPE_CN, /*类别名称*/
                           DC.CONTENT_TITLE, /*标题*/
                           DC.PUBLISHER_ID, /*发布者ID*/
                           DC.PUBLISHER_NAME, /*发布者姓名*/
                           DC.RELEASE_DATE, /*发布日期*/
                           DC.START_DATE, /*起始有效日期*/
                           DC.END_DATE, /*结束日期*/
                           DC.VISIBLE_RANGE, /*可见范围*/
                           DECODE(DC.VISIBLE_RANGE,1,'销售经理可见','全员可见') as VISIBLE_RANGE_CN,
                           DC.UPDATE_CONTROL_ID, /*并发控制字段*/
                           DC.CONTENT_SUMMARY, /*内容摘要*/
                           DC.CONTENT_TEXT,/*内容*/
                           DC.DLR_ID, /*专营店ID*/
                           OD.DLR_SHORT_NAME /*专营店名称*/
                      FROM T_APP_DB_CONTENT DC
                      LEFT JOIN T_MDM_ORG_DLR OD
                        ON OD.IS_ENABLE = '1'
                       AND DC.DLR_ID = OD.DLR_ID
                     WHERE DC.IS_ENABLE = '1'");
            // The filter compares the content's own DC.DLR_ID, not the joined dealer, so it still
            // matches rows whose dealer is disabled.
            this.parser.Sql("DLR_ID", " AND DC.DLR_ID = @DLR_ID /*HOST厂家*/");
            this.parser.Like("CONTENT_TITLE", " AND DC.CONTENT_TITLE LIKE @CONTENT_TITLE");
            // Both release-date bounds are inclusive, and the dates are read as 'yyyy-mm-dd'.
            this.parser.Sql("START_DATE", " AND DC.RELEASE_DATE >=  TO_DATE(@START_DATE,'yyyy-mm-dd')");
            // END_DATE converts to midnight, so a release on that day at midnight passes, while a
            // later time on that day does not if RELEASE_DATE holds a time.
            this.parser.Sql("END_DATE", " AND DC.RELEASE_DATE <= TO_DATE(@END_DATE,'yyyy-mm-dd')");
            this.parser.Sql(" ORDER BY DC.LAST_UPDATED_DATE DESC");
            // Pages without a transaction, with the most recently edited content first.
            return this.parser.QueryPage(idicParam);
        }

        /// <summary>
        /// 保存资讯列表信息
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns>行数</returns>
        public int SaveActionInfo(IDictionary<string, string> idicParam)
        {
            int updateCount = 0;
            // STATUS must be present here. Any value other than "ADD" takes the update path.
            if (idicParam["STATUS"] == "ADD")
            {
                // CONTENT_ID is supplied by the caller and not generated here. RELEASE_DATE,
                // START_DATE and END_DATE all pass through TO_DATE with 'yyyy-mm-dd'.
                string strSqaSaveActionInfo = @"INSERT INTO T_APP_DB_CONTENT
                                                  (CONTENT_ID, /*已上传图片时取其中的BILL_ID，反之则生成GUID*/
                                                   CONTENT_TYPE, /*类别*/
                                                   CONTENT_TITLE, /*标题*/
                                                   PUBLISHER_ID, /*发布者ID*/
                                                   PUBLISHER_NAME, /*发布者姓名*/
                                                   RELEASE_DATE, /*发布日期*/
                                                   START_DATE, /*起始有效日期*/
                                                   END_DATE, /*结束日期*/
                                                   VISIBLE_RANGE, /*可见范围*/
                                                   CONTENT_SUMMARY, /*内容摘要*/
                                                   CONTENT_TEXT,/*内容*/
                                                   DLR_ID /*专营店ID，HOST厂家*/)
                                                VALUES
                                                  (@CONTENT_ID,
                                                   @CONTENT_TYPE,
                                                   @CONTENT_TITLE,
                                                   @PUBLISHER_ID,
                                                   @PUBLISHER_NAME,
                                                   TO_DATE(@RELEASE_DATE,'yyyy-mm-dd'),
                                                   TO_DATE(@START_DATE,'yyyy-mm-dd'),
                                                   TO_DATE(@END_DATE,'yyyy-mm-dd'),
                                                   @VISIBLE_RANGE,
                                                   @CONTENT_SUMMARY,
                                                   @CONTENT_TEXT,
                                                   @DLR_ID)";
                // Takes no transaction from the caller. PUBLISHER_ID and PUBLISHER_NAME are
                // written only by this insert.
                updateCount = SqlQueryParser.Update(strSqaSaveActionInfo, idicParam, null, "CONTENT_ID", "CONTENT_TYPE", "CONTENT_TITLE", "PUBLISHER_ID"
                    , "PUBLISHER_NAME", "RELEASE_DATE", "START_DATE", "END_DATE", "VISIBLE_RANGE", "CONTENT_SUMMARY", "CONTENT_TEXT", "DLR_ID");
            }
            else
            {
                // The update needs the current UPDATE_CONTROL_ID and changes 0 rows when it is
                // stale. IS_ENABLE comes from the caller.
                string strSqaSaveActionInfo = @"UPDATE T_APP_DB_CONTENT
                                                   SET  
                                                       CONTENT_TYPE    = @CONTENT_TYPE, /*类别*/
                                                       CONTENT_TITLE   = @CONTENT_TITLE, /*标题*/ 
                                                       RELEASE_DATE    = TO_DATE(@RELEASE_DATE,'yyyy-mm-dd'), /*发布日期*/
                                                       START_DATE      = TO_DATE(@START_DATE,'yyyy-mm-dd'), /*起始有效日期*/
                                                       END_DATE        = TO_DATE(@END_DATE,'yyyy-mm-dd'), /*结束日期*/
                                                       VISIBLE_RANGE   = @VISIBLE_RANGE, /*可见范围*/
                                                       CONTENT_SUMMARY = @CONTENT_SUMMARY, /*内容摘要*/
                                                       CONTENT_TEXT    = @CONTENT_TEXT, /*内容*/
                                                       DLR_ID          = @DLR_ID, /*专营店ID，HOST厂家*/
                                                       MODIFIER = @PUBLISHER_NAME, 
                                                       LAST_UPDATED_DATE = systimestamp,
                                                       UPDATE_CONTROL_ID = SYS_GUID(),
                                                       IS_ENABLE       = @IS_ENABLE
                                                 WHERE CONTENT_ID = @CONTENT_ID
                                                   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // PUBLISHER_NAME is bound into MODIFIER here, so the publisher columns keep the
                // values the insert gave them.
                updateCount = SqlQueryParser.Update(strSqaSaveActionInfo, idicParam, null, "CONTENT_TYPE",  "CONTENT_TITLE", "RELEASE_DATE",
                    "START_DATE", "END_DATE", "VISIBLE_RANGE", "CONTENT_SUMMARY", "CONTENT_TEXT", "DLR_ID", "PUBLISHER_NAME", "IS_ENABLE", "CONTENT_ID", "UPDATE_CONTROL_ID");
            }

            return updateCount;
        }

        /// <summary>
        /// 删除资讯表
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns>行数</returns>
        public int DelActionInfo(IDictionary<string, string> idicParam)
        {
            // IS_ENABLE is taken from the caller. Unlike the other soft deletes, UPDATE_CONTROL_ID
            // is not renewed here.
            string strSqaSaveActionInfo = @"UPDATE T_APP_DB_CONTENT
                                                   SET  
                                                       IS_ENABLE       = @IS_ENABLE
                                                 WHERE CONTENT_ID = @CONTENT_ID 
                                    AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // A stale UPDATE_CONTROL_ID returns 0 and leaves IS_ENABLE unchanged. Because the id
            // is not renewed, the same id stays valid for a later SaveActionInfo.
            return SqlQueryParser.Update(strSqaSaveActionInfo, idicParam, null, "IS_ENABLE", "CONTENT_ID","UPDATE_CONTROL_ID");
        }

        /// <summary>
        /// 插入日志
        /// </summary>
        /// <param name="idicParam">参数</param>
        /// <returns>行数</returns>
        public int AddDBLog(IDictionary<string, string> idicParam)
        {
            int updateCount = 0;
            // Writes one user-action row outside any transaction, so it is kept even if the
            // caller's own work rolls back.
            string sql = @"INSERT INTO T_APP_BU_USER_ACTION(USER_ID,ORG_ID,ACTION_CONTENT,MENU_CODE,MENU_NAME,FUNCTION_NAME,CREATOR,MODIFIER)
                               VALUES(@USER_ID,@ORG_ID,@ACTION_CONTENT,@MENU_CODE,@MENU_NAME,@FUNCTION_NAME,@CREATOR,@MODIFIER)";
            // Binds all eight columns from idicParam. CREATOR and MODIFIER are expected from the
            // caller, and nothing here fills them.
            updateCount = SqlQueryParser.Update(sql, idicParam, null, "USER_ID", "ORG_ID", "ACTION_CONTENT", "MENU_CODE", "MENU_NAME", "FUNCTION_NAME", "CREATOR", "MODIFIER");
            return updateCount;
        }

    }
}
