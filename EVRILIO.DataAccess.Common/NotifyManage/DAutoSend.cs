/*
 * Stores automatic-send rules, each a config row with a list of receiver rows, and turns a rule
 * into log entries and outgoing message records. UpdateConfig inserts or updates a rule and its
 * receivers. ConfigCodeExist checks for duplicate codes. QueryConfig, QuerySendLog and
 * QueryReceivers read rules, logs and receivers. WriteSendLog loads a rule's receivers through
 * QueryReceivers and, for each one, writes a log row and calls WriteToMsgRecord. WriteSendLog and
 * UpdateConfig both write scratch values into the caller's dictionary as they go, so those keys
 * remain in it after the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.NotifyManage
{
    /// <summary>
    /// Holds no fields, so each method works only on the dictionary it is given and on database
    /// transactions it opens itself.
    /// </summary>
    public class DAutoSend
    {
        /// <summary>
        /// Saves one rule and replaces its receiver list inside a single transaction, so either the
        /// rule and all its receivers are written or none are. A missing or empty CONFIG_ID selects
        /// the insert path; any other value selects the update path. dictPara must hold a DataTable
        /// under RECEIVERS with RECEIVER, EMP_ID, MOBILE and EMAIL columns.
        /// </summary>
        public int UpdateConfig(IDictionary<string, object> dictPara)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Started before the branch. Each return below is preceded by a Commit or a Rollback
            // on this transaction.
            var trans=VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            int count;
            DataTable dtReceivers;
            DataRow rowReceiver;
            // On insert the new GUID is written back into dictPara, so the receiver inserts below
            // reuse it as their CONFIG_ID and the caller can read the new key afterwards.
            if (!dictPara.ContainsKey("CONFIG_ID") || string.IsNullOrEmpty(dictPara["CONFIG_ID"].ToString()))
            {
                //添加 
                dictPara["CONFIG_ID"] = StringHelper.GetGUID();
                count=SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_SYS_AUTOSEND_CONFIG
                                        (CONFIG_ID,
                                         CONFIG_CODE,
                                         CONFIG_NAME,
                                         SQL_CONTENT,
                                         MODULE_CODE,
                                         SEND_TYPE,
                                         SEND_FREQUENCY,
                                         SEND_TIME_SPAN,
                                         SENDED_TIMES,
                                         CREATOR,
                                         CREATED_DATE,
                                         MODIFIER,
                                         LAST_UPDATED_DATE,
                                         IS_ENABLE,
                                         UPDATE_CONTROL_ID)
                                      VALUES
                                        (
                                         @CONFIG_ID,
                                         @CONFIG_CODE,
                                         @CONFIG_NAME,
                                         @SQL_CONTENT,
                                         @MODULE_CODE,
                                         @SEND_TYPE,
                                         @SEND_FREQUENCY,
                                         @SEND_TIME_SPAN,
                                         @SENDED_TIMES,
                                         @CREATOR,
                                         SYSDATE,
                                         @MODIFIER,
                                         SYSDATE,
                                         @IS_ENABLE,
                                         SYS_GUID())",
                                         dictPara,trans,
                                         "CONFIG_ID",
                                         "CONFIG_CODE",
                                         "CONFIG_NAME",
                                         "SQL_CONTENT",
                                         "MODULE_CODE",
                                         "SEND_TYPE",
                                         "SEND_FREQUENCY",
                                         "SEND_TIME_SPAN",
                                         "SENDED_TIMES",
                                         "CREATOR",
                                         "MODIFIER",
                                         "IS_ENABLE"
                                         );
                // Zero or fewer affected rows means the header was not written. The rollback
                // undoes the transaction and the caller gets that count back.
                if (count <= 0)
                {
                    trans.Rollback();
                    return count;
                }
                else
                {
                    // A RECEIVERS value that is not a DataTable yields null here, and the foreach
                    // then throws before the transaction is committed or rolled back.
                    dtReceivers = dictPara["RECEIVERS"] as DataTable;
                    foreach (DataRow item in dtReceivers.Rows)
                    {
                        rowReceiver = item as DataRow;
                        // Each receiver's columns are copied into the shared dictionary under
                        // fixed keys, so the same parameter names serve every insert. Values from
                        // the previous row are overwritten each time.
                        dictPara["RECEIVER"] = rowReceiver["RECEIVER"];
                        dictPara["EMP_ID"] = rowReceiver["EMP_ID"];
                        dictPara["MOBILE"] = rowReceiver["MOBILE"];
                        dictPara["EMAIL"] = rowReceiver["EMAIL"];
                        count = SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_SYS_AUTOSEND_CONFIG_D
                                                  (DETAIL_ID,
                                                   CONFIG_ID,
                                                   RECEIVER,
                                                   EMP_ID,
                                                   MOBILE,
                                                   EMAIL,
                                                   CREATOR,
                                                   CREATED_DATE,
                                                   MODIFIER,
                                                   LAST_UPDATED_DATE,
                                                   UPDATE_CONTROL_ID)
                                                VALUES
                                                  (SYS_GUID(),
                                                   @CONFIG_ID,
                                                   @RECEIVER,
                                                   @EMP_ID,
                                                   @MOBILE,
                                                   @EMAIL,
                                                   @CREATOR,
                                                   SYSDATE,
                                                   @MODIFIER,
                                                   SYSDATE,
                                                   SYS_GUID())", dictPara, trans,
                                                   "CONFIG_ID",
                                                   "RECEIVER",
                                                   "EMP_ID",
                                                   "MOBILE",
                                                   "EMAIL",
                                                   "CREATOR",
                                                   "MODIFIER"
                                            );
                        // A single failed receiver insert rolls back the header and every receiver
                        // written before it.
                        if (count <= 0)
                        {
                            trans.Rollback();
                            return count;
                        }
                    }
                    // The value returned is the count from the last receiver insert. With an empty
                    // receiver table it is the header insert's count instead.
                    trans.Commit();
                    return count;
                }
            }
            else
            {
                //更新 T_CYVATRA_SYS_AUTOSEND_CONFIG
                count=SqlQueryParser.Update(@"UPDATE T_CYVATRA_SYS_AUTOSEND_CONFIG
                 SET CONFIG_NAME       = @CONFIG_NAME,
                     CONFIG_CODE       = @CONFIG_CODE,
                     MODULE_CODE       = @MODULE_CODE,
                     SEND_TYPE         = @SEND_TYPE,
                     SEND_FREQUENCY    = @SEND_FREQUENCY,
                     SEND_TIME_SPAN    = @SEND_TIME_SPAN,
                     MODIFIER          = @MODIFIER,
                     LAST_UPDATED_DATE = SYSDATE,
                     IS_ENABLE         = @IS_ENABLE,
                     UPDATE_CONTROL_ID = SYS_GUID(),
                     SQL_CONTENT       = @SQL_CONTENT
               WHERE CONFIG_ID = @CONFIG_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",dictPara, trans,
                                     "CONFIG_NAME" ,
                                     "CONFIG_CODE" ,
                                     "MODULE_CODE" ,
                                     "SEND_TYPE" ,
                                     "SEND_FREQUENCY" ,
                                     "SEND_TIME_SPAN" ,
                                     "MODIFIER" ,
                                     "IS_ENABLE" ,
                                     "SQL_CONTENT",
                                     "CONFIG_ID" ,
                                     "UPDATE_CONTROL_ID"
                                     );
                // The update matches only when UPDATE_CONTROL_ID still equals the value the caller
                // read, and it then sets a new SYS_GUID. If another save happened in between, no
                // row matches, count is 0 and the whole save is rolled back. CREATOR and
                // SENDED_TIMES are not part of the update.
                if (count <= 0)
                {
                    trans.Rollback();
                    return count;
                }
                else
                {
                    //删除收件人列表
                    int deleted = SqlQueryParser.Update(@"delete from T_CYVATRA_SYS_AUTOSEND_CONFIG_D
                where CONFIG_ID=@CONFIG_ID",dictPara,trans,
                                    "CONFIG_ID");
                    // The update path rolls back only when the delete reports a failure. A rule
                    // saved with no recipients removes zero rows here and is still updated.
                    if (deleted < 0)
                    {
                        trans.Rollback();
                        return count;
                    }
                    //重新添加收件人列表 T_CYVATRA_SYS_AUTOSEND_CONFIG_D
                    dtReceivers = dictPara["RECEIVERS"] as DataTable;
                    // The receiver list is replaced rather than merged: every old row for the
                    // config was deleted above, and each row in RECEIVERS is inserted again with
                    // new DETAIL_ID values.
                    foreach (DataRow item in dtReceivers.Rows)
                    {
                        rowReceiver = item as DataRow;
                        dictPara["RECEIVER"] = rowReceiver["RECEIVER"];
                        dictPara["EMP_ID"] = rowReceiver["EMP_ID"];
                        dictPara["MOBILE"] = rowReceiver["MOBILE"];
                        dictPara["EMAIL"] = rowReceiver["EMAIL"];
                        count = SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_SYS_AUTOSEND_CONFIG_D
                                                  (DETAIL_ID,
                                                   CONFIG_ID,
                                                   RECEIVER,
                                                   EMP_ID,
                                                   MOBILE,
                                                   EMAIL,
                                                   CREATOR,
                                                   CREATED_DATE,
                                                   MODIFIER,
                                                   LAST_UPDATED_DATE,
                                                   UPDATE_CONTROL_ID)
                                                VALUES
                                                  (SYS_GUID(),
                                                   @CONFIG_ID,
                                                   @RECEIVER,
                                                   @EMP_ID,
                                                   @MOBILE,
                                                   @EMAIL,
                                                   @CREATOR,
                                                   SYSDATE,
                                                   @MODIFIER,
                                                   SYSDATE,
                                                   SYS_GUID())", dictPara, trans,
                                                   "CONFIG_ID",
                                                   "RECEIVER",
                                                   "EMP_ID",
                                                   "MOBILE",
                                                   "EMAIL",
                                                   "CREATOR",
                                                   "MODIFIER"
                                            );
                        if (count <= 0)
                        {
                            trans.Rollback();
                            return count;
                        }
                    }
                    // Reached only when the header update matched a row and every receiver insert
                    // affected at least one row.
                    trans.Commit();
                    return count;
                }
            }
        }

        /// <summary>
        /// Returns true when another rule already uses CONFIG_CODE. When CONFIG_ID is supplied,
        /// that rule itself is excluded, so re-saving a rule with its own code does not count as a
        /// duplicate.
        /// </summary>
        public bool ConfigCodeExist(IDictionary<string, object> dictPara)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The WHERE keyword lives in the CONFIG_CODE fragment, so the CONFIG_ID condition
            // forms valid SQL only when the CONFIG_CODE condition is emitted too.
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_CYVATRA_SYS_AUTOSEND_CONFIG T ")
                .Sql("CONFIG_CODE", @" WHERE T.CONFIG_CODE = @CONFIG_CODE", DbDataType.String)
                .Sql("CONFIG_ID", @"  AND T.CONFIG_ID <> @CONFIG_ID", DbDataType.String
                );
            // COUNT(1) returns exactly one row. For example, a count of 2 parses to 2 and the
            // method returns true.
            return int.Parse((parser.Query(dictPara).Rows[0][0].ToString()))>0;
        }

        /// <summary>
        /// Returns a page of rule rows, each with readable text columns decoded from SEND_TYPE,
        /// SEND_FREQUENCY and IS_ENABLE beside the raw codes.
        /// </summary>
        public IDictionary<string,object> QueryConfig(IDictionary<string, object> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The inner join to lookup type DB0001 means a rule whose MODULE_CODE has no matching
            // lookup value is left out of the results. A code outside the DECODE lists yields a
            // null text column.
            parser.Sql(@"SELECT CONFIG.CONFIG_ID,
                               CONFIG.CONFIG_CODE,
                               CONFIG.CONFIG_NAME,
                               CONFIG.MODULE_CODE MODULE_CODE,
                               vallist.LOOKUP_VALUE_NAME MODULE_N,
                               CONFIG.SEND_TYPE,
                               decode(CONFIG.SEND_TYPE,'0','PC消息','1','邮件','2','短信') SEND_TYPE_N,
                               CONFIG.SEND_FREQUENCY,
                               decode(CONFIG.SEND_FREQUENCY,'0','年','1','月','2','日','3','周','4','一次' ) SEND_FREQUENCY_N,
                               CONFIG.SEND_TIME_SPAN,
                               CONFIG.SENDED_TIMES,
                               CONFIG.SQL_CONTENT,
                               CONFIG.UPDATE_CONTROL_ID,
                               CONFIG.IS_ENABLE,
                               DECODE(CONFIG.IS_ENABLE,'1','启用','0','禁用') IS_ENABLE_N
                          FROM T_CYVATRA_SYS_AUTOSEND_CONFIG CONFIG
                          INNER JOIN T_CYVATRA_LOOKUP_VALUE VALLIST ON VALLIST.LOOKUP_TYPE_CODE='DB0001' and CONFIG.MODULE_CODE=VALLIST.LOOKUP_VALUE_CODE/*模块*/
                         WHERE 1=1
                        ");
            // Code and name are matched with LIKE, while type and frequency below are matched
            // exactly. The WHERE 1=1 above lets each condition start with AND.
            parser.Like("CONFIG_CODE", @"   AND CONFIG.CONFIG_CODE LIKE @CONFIG_CODE");
            parser.Like("CONFIG_NAME", @"   AND CONFIG.CONFIG_NAME LIKE @CONFIG_NAME");
            parser.Sql("SEND_TYPE", @"   AND CONFIG.SEND_TYPE = @SEND_TYPE", DbDataType.String);
            parser.Sql("SEND_FREQUENCY", @"   AND CONFIG.SEND_FREQUENCY = @SEND_FREQUENCY", DbDataType.String
                );

            // Paging and the shape of the returned dictionary come from QueryPage, which receives
            // the same dicParam.
            return parser.QueryPage(dicParam);

        }

        /// <summary>
        /// Returns a page of send-log rows, newest first, filtered by rule fields and by a
        /// send-date range.
        /// </summary>
        public IDictionary<string, object> QuerySendLog(IDictionary<string, object> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // LEFT JOINs keep a log row even when its rule, lookup value or message detail is
            // missing. STATUS comes from the message detail's IS_DELIVED rather than the log's own
            // STATUS column. The join on MSG_SEND_ID = SEND_LOG_ID works because WriteSendLog uses
            // the same GUID for both keys.
            parser.Sql(@"SELECT LOGS.SEND_LOG_ID,
                               LOGS.CONFIG_ID,
                               CONFIG.CONFIG_CODE,
                               CONFIG.CONFIG_NAME,
                               LOGS.DETAIL_ID,
                               VALLIST.LOOKUP_VALUE_NAME MODULE_N,
                               LOGS.RECEIVER,
                               LOGS.EMP_ID,
                               LOGS.MOBILE,
                               LOGS.EMAIL,
                               DECODE(CONFIG.SEND_TYPE, '0', 'PC消息', '1', '邮件', '2', '短信') SEND_TYPE_N,
                               DECODE(CONFIG.SEND_FREQUENCY,'0','年','1','月', '2', '日', '3', '周', '4','一次') SEND_FREQUENCY_N,
                               TO_CHAR(LOGS.SEND_TIME,'YYYY-MM-DD HH24:MI:SS') SEND_TIME,
                               /*LOGS.STATUS,
                               DECODE(LOGS.STATUS, '0', '失败', '1', '成功') STATUS_N,*/
                               MSGD.IS_DELIVED STATUS,
                               DECODE(MSGD.IS_DELIVED, '0', '未发送', '1', '已发送') STATUS_N,
                               LOGS.UPLOAD_ID,
                               LOGS.SEND_CONTENT,
                               LOGS.UPDATE_CONTROL_ID
                          FROM T_CYVATRA_SYS_AUTOSEND_LOG LOGS
                          LEFT JOIN T_CYVATRA_SYS_AUTOSEND_CONFIG CONFIG ON LOGS.CONFIG_ID =
                                                                        CONFIG.CONFIG_ID
                          LEFT JOIN T_CYVATRA_LOOKUP_VALUE VALLIST ON VALLIST.LOOKUP_TYPE_CODE =
                                                                  'DB0001'
                                                              AND CONFIG.MODULE_CODE =
                                                                  VALLIST.LOOKUP_VALUE_CODE /*模块*/
                          LEFT JOIN T_CYVATRA_SYS_SENDING_MSG_D MSGD ON MSGD.MSG_SEND_ID=LOGS.SEND_LOG_ID
                        WHERE 1=1
                        ");
            parser.Like("CONFIG_CODE", @" AND CONFIG.CONFIG_CODE LIKE @CONFIG_CODE ");
            parser.Like("CONFIG_NAME", @" AND CONFIG.CONFIG_NAME LIKE @CONFIG_NAME");
            parser.Sql("SEND_TYPE", @" AND CONFIG.SEND_TYPE = @SEND_TYPE", DbDataType.String);
            parser.Sql("SEND_FREQUENCY", @" AND CONFIG.SEND_FREQUENCY = @SEND_FREQUENCY", DbDataType.String);
            parser.Sql("MODULE_CODE", @" AND CONFIG.MODULE_CODE = @MODULE_CODE", DbDataType.String);
            // DTFROM and DTTO are day strings in YYYY-MM-DD form. The lower bound starts at
            // midnight of DTFROM.
            parser.Sql("DTFROM", @" AND LOGS.SEND_TIME>=TO_DATE(@DTFROM,'YYYY-MM-DD')", DbDataType.String);
            // Adding one day makes DTTO inclusive: the bound is midnight at the start of the next
            // day, so a log sent late on the DTTO day is still included.
            parser.Sql("DTTO", @" AND LOGS.SEND_TIME<TO_DATE(@DTTO,'YYYY-MM-DD')+1", DbDataType.String);
            // Added after all the filters so that ORDER BY comes last in the SQL text.
            parser.Sql(@" ORDER BY LOGS.SEND_TIME DESC")
                ;

            // The whole page is ordered by SEND_TIME, newest first.
            return parser.QueryPage(dicParam);
        }

        /// <summary>
        /// Lists the receiver rows of one rule. WriteSendLog calls this with its own dictionary, so
        /// CONFIG_ID there selects which rule's receivers are sent to.
        /// </summary>
        public DataTable QueryReceivers(IDictionary<string, object> dictPara)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"select DETAIL_ID, RECEIVER, EMP_ID, MOBILE, EMAIL
                      from T_CYVATRA_SYS_AUTOSEND_CONFIG_D D
                     WHERE 1 = 1
                            ")
                .Sql("CONFIG_ID", @"  AND D.CONFIG_ID = @CONFIG_ID", DbDataType.String
                );
            // Returns the receiver rows as a DataTable, which WriteSendLog then walks row by row.
            return parser.Query(dictPara);
        }

        /// <summary>
        /// Writes one send-log row and one message detail per receiver of the rule in CONFIG_ID.
        /// All receivers share one message header, which is created on the first pass.
        /// </summary>
        public int WriteSendLog(IDictionary<string, object> dicParam)
        {
            var trans = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            int intResult = 1;
            SqlQueryParser parserTemp = new SqlQueryParser();
            // Reads the rule's SEND_TYPE. It decides both the message TYPE and which receiver
            // column is used as the address.
            parserTemp.Sql("CONFIG_ID", @"SELECT CFG.SEND_TYPE
                          FROM T_CYVATRA_SYS_AUTOSEND_CONFIG CFG
                         WHERE CFG.CONFIG_ID = @CONFIG_ID
                        ",DbDataType.String);
            // CONFIG_ID must name an existing rule. If the query returns no rows, Rows[0] throws
            // before anything is written.
            string strMsgType = parserTemp.Query(dicParam).Rows[0][0].ToString();

            DataTable dtReceivers =QueryReceivers(dicParam);
            // One GUID for the whole run. Every detail row points to it as msg_id, so all
            // receivers belong to a single message.
            string gen_id = StringHelper.GetGUID();
            string detailId=StringHelper.GetGUID();
            // Marks the first receiver, so that only the first WriteToMsgRecord call inserts the
            // shared header row.
            string isFirst = bool.TrueString;
            // With no receivers the loop never runs and an empty transaction is committed, and the
            // method still returns 1.
            foreach (DataRow row in dtReceivers.Rows)
            {
                // A new GUID per receiver. It becomes SEND_LOG_ID here and msg_send_id in the
                // detail row, which is how QuerySendLog joins the two.
                detailId = StringHelper.GetGUID();
                dicParam["DETAIL_ID"] = row["DETAIL_ID"];
                dicParam["RECEIVER"] = row["RECEIVER"];
                dicParam["EMP_ID"] = row["EMP_ID"];
                dicParam["MOBILE"] = row["MOBILE"];
                dicParam["EMAIL"] = row["EMAIL"];
                // Every new log row is written with STATUS 2 and a fixed content string, and that
                // content is also passed on as the message CONTENT.
                dicParam["STATUS"] = "2";
                dicParam["UPLOAD_ID"] = StringHelper.GetGUID();
                dicParam["SEND_CONTENT"] = "内容内容内容";
                dicParam["CREATOR"] = dicParam["CREATOR"];
                dicParam["MODIFIER"] = dicParam["MODIFIER"];
                dicParam["LOG_PK"] = detailId;
                int wResult = SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_SYS_AUTOSEND_LOG
                (SEND_LOG_ID,
                 CONFIG_ID,
                 DETAIL_ID,
                 RECEIVER,
                 EMP_ID,
                 MOBILE,
                 EMAIL,
                 SEND_TIME,
                 STATUS,
                 UPLOAD_ID,
                 SEND_CONTENT,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (
                 @LOG_PK,
                 @CONFIG_ID,
                 @DETAIL_ID,
                 @RECEIVER,
                 @EMP_ID,
                 @MOBILE,
                 @EMAIL,
                 SYSDATE,
                 @STATUS,
                 @UPLOAD_ID,
                 @SEND_CONTENT,
                 @CREATOR,
                 SYSDATE,
                 @MODIFIER,
                 SYSDATE,
                 '1',
                 SYS_GUID())", dicParam, trans,
                                         "LOG_PK",
                                         "CONFIG_ID",
                                         "DETAIL_ID",
                                         "RECEIVER",
                                         "EMP_ID",
                                         "MOBILE",
                                         "EMAIL",
                                         "STATUS",
                                         "UPLOAD_ID",
                                         "SEND_CONTENT",
                                         "CREATOR",
                                         "MODIFIER"
                                         );
                // A failed log insert rolls back this transaction, including the log rows written
                // for earlier receivers.
                if (wResult <= 0)
                {
                    trans.Rollback();
                    return wResult;
                }
                //WriteToMsgRecord
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The dictionary is built from the current receiver's values, which were just
                // copied into dicParam.
                dic["MSG_GEN_ID"] =gen_id;
                dic["DETAIL_ID"] = detailId;
                dic["CONTENT"] = dicParam["SEND_CONTENT"];
                dic["TITLE"] ="自动发送" ;
                dic["SOURCE_ID"] ="autosend";
                dic["FLAG"] = "1";
                // The rule caller's CREATOR is used as the message's EMP_ID. WriteToMsgRecord uses
                // it for the creator columns and for its organisation lookup.
                dic["EMP_ID"] = dicParam["CREATOR"];
                dic["DLR_ID"] = string.Empty;
                // Maps the rule's send type to the message TYPE: 1 gives 2, 2 gives 1, and any
                // other value gives 0. For example, a mail rule with send type 1 produces TYPE 2.
                dic["TYPE"] = strMsgType.Equals("1") ? "2" : (strMsgType.ToString().Equals("2")?"1":"0"); 
                dic["RECEIVER_TYPE"] ="2";
                // Picks the address that matches the channel: EMP_ID for type 0, EMAIL for type 1,
                // and MOBILE for any other type.
                dic["RECEIVER"] = strMsgType.Equals("0") ? dicParam["EMP_ID"] : (strMsgType.Equals("1") ? dicParam["EMAIL"] : dicParam["MOBILE"]);
                dic["isFirst"] = isFirst;
                // Passing null makes WriteToMsgRecord open and commit a transaction of its own, so
                // its inserts are committed within that call, separately from trans.
                wResult =WriteToMsgRecord(dic.ToStringDict(),null);
                if (wResult <=0)
                {
                    trans.Rollback();
                    return wResult;
                }
                // Set only after the first receiver succeeds, so later receivers add detail rows
                // only.
                isFirst = bool.FalseString;
            }
            trans.Commit();
            // intResult is never changed, so success always returns 1 whatever the number of
            // receivers.
            return intResult;
        }

        /// <summary>
        /// 系统主动消息 
        /// </summary>
        public int WriteToMsgRecord(IDictionary<string, string> dic, DbTransaction trans = null)
        {
            // Records whether this call opened the transaction, so that it commits or rolls back
            // only a transaction it owns and leaves a caller's transaction alone.
            int isTran = 0;
            int result = 0;
            string Dlr_Id = string.Empty;
            if (trans == null)
            {
                trans = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
                isTran = 1;
            }
            StringBuilder sqlDlr = new StringBuilder();
            // Finds the organisation linked to the sender's employee record. The first returned
            // org_id is later stored in attribute1.
            sqlDlr.Append(@"select t1.org_id from t_mdm_org_employee t left join t_mdm_org_info t1 on t.dlr_id=t1.link_id
                                where t.emp_id=:EMP_ID");
            List<Parameter> pars = new List<Parameter>();
            Parameter p = new Parameter();
            p.parameterName = "EMP_ID";
            p.parameterValue = dic["EMP_ID"];
            pars.Add(p);
            DataTable dtDlr = DBVairable.QueryDataByVairable(sqlDlr.ToString(), pars, null, null);
            // When the employee has no match, Dlr_Id stays empty and attribute1 is written as an
            // empty string.
            if (dtDlr.Rows.Count > 0)
                Dlr_Id = dtDlr.Rows[0][0].ToString();

                try
                {
                    result = 0;
                    StringBuilder sql = new StringBuilder();

                    sql.Append(@"insert into t_cyvatra_sys_sending_msg(msg_id,msg_content,msg_title,source_id,sending_flag,creator,modifier)
                                values(:GUID,:CONTENT,:TITLE,:SOURCE_ID,:FLAG,:EMP_ID,:EMP_ID)");
                    IDictionary<string, string> dicPara = dic.DicFilterToNew("CONTENT,TITLE,SOURCE_ID,\r\n                                                                                                   FLAG,EMP_ID");
                    dicPara["GUID"] = dic["MSG_GEN_ID"];
                    // The header row in t_cyvatra_sys_sending_msg is inserted only when isFirst is
                    // exactly bool.TrueString. Later receivers under the same MSG_GEN_ID add
                    // detail rows only.
                    if(dic["isFirst"].ToString().Equals(bool.TrueString))
                       DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicPara, null, trans);
                    sql.Clear();
                    dicPara.Clear();
                    //插入消息明细表
                    sql.Append(@"insert into t_cyvatra_sys_sending_msg_d(msg_send_id,msg_id,send_type,mgs_receiver,
                                RECEIVER_TYPE,DLR_ID,creator,modifier,attribute1)
                                select :DETAIL_ID as msg_send_id,:GUID as msg_id,:TYPE as send_type,a.column_value as mgs_receiver,
                                :RECEIVER_TYPE as RECEIVER_TYPE,
                                :DLR_ID as DLR_ID,:EMP_ID as creator,:EMP_ID as modifier,:ATTRIBUTE1 as attribute1 from  table(STR2VARLIST(:RECEIVER)) a");
                    // msg_send_id takes DETAIL_ID, so each detail row can be joined back to the
                    // send log written with the same GUID.
                    dicPara = dic.DicFilterToNew("TYPE,RECEIVER,RECEIVER_TYPE,DLR_ID,EMP_ID");
                    dicPara["GUID"] = dic["MSG_GEN_ID"];
                    // DLR_ID is always written empty. The organisation id found above goes into
                    // attribute1 instead.
                    dicPara["DLR_ID"] = string.Empty;
                    dicPara["DETAIL_ID"] = dic["DETAIL_ID"];
                    dicPara["ATTRIBUTE1"] = Dlr_Id;
                    // The INSERT ... SELECT adds one detail row for each row that
                    // table(STR2VARLIST(:RECEIVER)) yields. All of them share the same msg_send_id
                    // and msg_id. The returned count, which is what the method returns, is the
                    // number of detail rows inserted.
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicPara, null, trans);

                    // Commits only a transaction this call began. A transaction passed in by the
                    // caller is left open for the caller to finish.
                    if (isTran == 1)
                        trans.Commit();
                    return result;
                }
                catch (Exception e)
                {
                    // Rolls back only its own transaction. A caller's transaction is left for the
                    // caller to handle.
                    if (isTran == 1)
                        trans.Rollback();
                    // The error is rethrown as DataAccessException with only the message text of
                    // the original exception.
                    throw new DataAccessException(e.Message);
                }

        }

    }

}
