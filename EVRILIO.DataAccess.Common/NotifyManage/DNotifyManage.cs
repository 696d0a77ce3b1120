/*
 * Reads and writes the notification tables: message headers in t_cyvatra_sys_sending_msg,
 * per-receiver detail rows in t_cyvatra_sys_sending_msg_d, per-employee inbox rows in
 * t_cyvatra_msg_pc, announcements, custom recipient lists and certificate run history. Every
 * method is a self-contained call that builds SQL text, binds values taken from a caller
 * dictionary and runs it through DBVairable. Writes that touch more than one table share one
 * DbTransaction, either opened here or passed in by the caller. A method commits or rolls back
 * only the transaction it opened itself. Many methods wrap failures in DataAccessException or
 * ConcurrencyException, while a few return an empty or zero result instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common.NotifyManage
{
    /// <summary>
    /// The class holds no fields, so each call is independent and instances carry no state between
    /// calls. Inputs arrive as string-keyed dictionaries whose keys must match the bind names used
    /// in each method's SQL.
    /// </summary>
    public class DNotifyManage
    {
        /// <summary>
        /// Lists messages the EMP_ID employee has sent (sending_flag '1') to employee receivers,
        /// one row per msg_id. The receiver ids and names for a message are merged by wm_concat
        /// into single text columns. Because the where clause filters on detail columns, a header
        /// with no matching detail row is not returned. A missing EMP_ID key throws
        /// KeyNotFoundException, which is rethrown as DataAccessException.
        /// </summary>
        public DataTable GetSendedMessage(IDictionary<string, string> dic)
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder sql = new StringBuilder();
                // Grouping by msg_id alone means every other header column must pass through
                // max(). This has no effect on the value because each msg_id appears in only one
                // header row, but it repeats across all of its detail rows.
                sql.Append(@"select t.msg_id,max(t.msg_title) as msg_title,max(t.msg_content) as msg_content,
                                max(to_char(t.created_date,'yyyy-mm-dd hh24:mi:ss')) as sendTime,max(t1.receiver_type) as type,
                                to_char(wm_concat(t1.mgs_receiver)) as reciver_id,to_char(wm_concat(t2.emp_name)) as reciver_name,
                                max(to_char(t1.SEND_TYPE)) as send_type
                                from t_cyvatra_sys_sending_msg t left join t_cyvatra_sys_sending_msg_d t1 on t.msg_id= t1.msg_id
                                left join t_mdm_org_employee t2 on t1.mgs_receiver=t2.emp_id
                                where  t.sending_flag ='1' and t1.receiver_type='0' and t1.creator=:EMP_ID  group by t.msg_id
                                order by sendTime desc");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "EMP_ID";
                p.parameterValue = dic["EMP_ID"];
                para.Add(p);
                // The returned table replaces the empty one created above, so a query that matches
                // nothing still yields a table with these columns and zero rows.
                dt = DBVairable.QueryDataByVairable(sql.ToString(), para); 
                return dt;
            }
            catch (Exception ex)
            {
                // Only the message text is kept. The inner exception and its stack trace are not
                // passed on to the new exception.
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Returns the EMP_ID employee's drafts (sending_flag '0'). Receiver names are taken from
        /// t_mdm_org_employee for receiver_type '0' and from t_cyvatra_sys_position for
        /// receiver_type '1', so each draft shows readable names whichever kind of receiver it
        /// targets.
        /// </summary>
        public DataTable GetDraftMessage(IDictionary<string, string> dic)
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder sql = new StringBuilder();
                // The two halves differ only in receiver_type and in the name table they join.
                // Union removes rows that are identical in both halves. The final order by
                // sendTime applies to the combined result, not to each half.
                sql.Append(@"  select t.msg_id,max(t.msg_title) as msg_title,max(t.msg_content) as msg_content,
                                   max(to_char(t.created_date,'yyyy-mm-dd hh24:mi:ss')) as sendTime,max(t1.receiver_type) as type,
                                  to_char(wm_concat(t1.mgs_receiver)) as reciver_id,to_char(wm_concat(t2.emp_name)) as reciver_name,
                                  max(to_char(t1.SEND_TYPE)) as send_type
                                  from t_cyvatra_sys_sending_msg t left join t_cyvatra_sys_sending_msg_d t1 on t.msg_id= t1.msg_id
                                  left join t_mdm_org_employee t2 on t1.mgs_receiver=t2.emp_id
                                  where t.sending_flag ='0' and t1.receiver_type='0' and t1.creator=:EMP_ID  group by t.msg_id
                                  union
                                 select t3.msg_id,max(t3.msg_title) as msg_title,max(t3.msg_content) as msg_content,
                                 max(to_char(t3.created_date,'yyyy-mm-dd hh24:mi:ss')) as sendTime,max(t4.receiver_type) as type,
                                 to_char(wm_concat(t4.mgs_receiver)) as reciver_id,to_char(wm_concat(t5.position_name)) as reciver_name,
                                 max(to_char(t4.SEND_TYPE)) as send_type
                                from t_cyvatra_sys_sending_msg t3 left join t_cyvatra_sys_sending_msg_d t4 on t3.msg_id= t4.msg_id
                                left join t_cyvatra_sys_position t5 on t4.mgs_receiver=t5.position_code
                                where  t3.sending_flag ='0' and t4.receiver_type='1'  and t4.creator=:EMP_ID group by t3.msg_id
                                        order by sendTime desc");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "EMP_ID";
                p.parameterValue = dic["EMP_ID"];
                para.Add(p);
                dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
                return dt;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Builds the inbox view for EMP_ID from t_cyvatra_msg_pc, joining the header for title and
        /// content and the creator's employee row for the sender name.
        /// </summary>
        public DataTable GetReceiverMsg(IDictionary<string, string> dic)
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder sql = new StringBuilder();
                // The condition t1.msg_id is not null drops inbox rows whose header no longer
                // exists. Sorting on is_readed as text puts '0' (unread) before '1', and within
                // each group the newest rows come first.
                sql.Append(@"select  t1.msg_id,t1.msg_content,t1.msg_title,t2.emp_name,to_char(t1.created_date,'yyyy-mm-dd hh24:mi:ss') as sendTime,t.is_readed
                                from t_cyvatra_msg_pc t left join t_cyvatra_sys_sending_msg t1 on t.msg_id=t1.msg_id
                                left join t_mdm_org_employee t2 on t1.creator=t2.emp_id
                                where t.emp_id=:EMP_ID and t1.msg_id is not null
                                order by t.is_readed,t.created_date desc");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "EMP_ID";
                p.parameterValue = dic["EMP_ID"];
                para.Add(p);
                dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
                return dt;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Removes inbox rows for one employee. Only rows whose emp_id equals EMP_ID are touched,
        /// so one user's delete never affects another user's copy of the same message. The return
        /// value is the number of rows deleted.
        /// </summary>
        public int DeleteMsg(IDictionary<string, string> dic)
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder sql = new StringBuilder();
                // IDLIST is a single string that STR2VARLIST expands into rows, and each row's
                // column_value is one msg_id to delete.
                sql.Append(@"delete from t_cyvatra_msg_pc t where t.emp_id=:EMP_ID and t.msg_id in
                                (select a.column_value as msg_id from table(STR2VARLIST(:IDLIST)) a)");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "EMP_ID";
                p.parameterValue = dic["EMP_ID"];
                para.Add(p);
                Parameter p1 = new Parameter();
                p1.parameterName = "IDLIST";
                p1.parameterValue = dic["IDLIST"];
                para.Add(p1);
                int n = DBVairable.UpdateDataByVairable(sql.ToString(), para);
                return n;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Deletes draft headers, then their detail rows, inside a transaction this method opens
        /// and always commits or rolls back itself. It does not accept a caller transaction.
        /// </summary>
        public int DeleteDraftMsg(IDictionary<string, string> dic)
        {
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
                int n = 0;
                StringBuilder sql = new StringBuilder();
                sql.Append(@"delete from t_cyvatra_sys_sending_msg t where t.msg_id in 
                                 (select a.column_value as msg_id from table(STR2VARLIST(:IDLIST)) a)");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "IDLIST";
                p.parameterValue = dic["IDLIST"];
                para.Add(p);
                // The same para list, holding only IDLIST, is reused for the second statement.
                // Both deletes therefore target exactly the same id set.
                n = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), para,null,trans);
                sql.Clear();
                sql.Append(@"delete from t_cyvatra_sys_sending_msg_d t where t.msg_id in 
                                 (select a.column_value as msg_id from table(STR2VARLIST(:IDLIST)) a)");
                // n is overwritten here, so the method returns the number of detail rows removed,
                // not the number of headers. For example, 2 drafts with 3 receivers each return 6.
                n = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), para,null,trans);
                trans.Commit();
                return n;
            }
            catch (Exception ex)
            {
                // Rolling back undoes the header delete if the detail delete fails, so headers and
                // details are never left half-removed by this method.
                trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Only detail rows are removed; the header row in t_cyvatra_sys_sending_msg is kept.
        /// </summary>
        public int DeleteSendedMsg(IDictionary<string, string> dic)
        {
            // No transaction is used because a single statement runs. The IDLIST handling matches
            // DeleteDraftMsg.
            try
            {
                int n = 0;
                StringBuilder sql = new StringBuilder();
                sql.Append(@"delete from t_cyvatra_sys_sending_msg_d t where t.msg_id in 
                                 (select a.column_value as msg_id from table(STR2VARLIST(:IDLIST)) a)");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "IDLIST";
                p.parameterValue = dic["IDLIST"];
                para.Add(p);
                n = DBVairable.UpdateDataByVairable(sql.ToString(), para);
                return n;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Lists distinct positions that are reachable from employees through their station
        /// assignments. Station rows with a null or '1' station_type are counted, and rows without
        /// a position name are dropped.
        /// </summary>
        public DataTable GetDLRSysPosition(IDictionary<string, string> dic)
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder sql = new StringBuilder();
                // The fixed where clause lets each optional filter below be added by appending an
                // " and ..." fragment.
                sql.Append(@"select  distinct t3.position_name,t3.position_id,t3.position_code 
                                from t_mdm_org_employee t left join t_mdm_org_employee_station t1 on t.emp_id=t1.emp_id
                                left join t_cyvatra_sys_position_detail t2 on t1.station_id=t2.station_id 
                                left join t_cyvatra_sys_position t3 on t2.position_id=t3.position_id                           
                                where (t1.station_type is null or t1.station_type='1') and t3.position_name is not null ");
                List<Parameter> para = new List<Parameter>();
                Parameter p1;
                // The dealer filter is added only when DLR_ID is present and non-empty. When it is
                // absent, positions across all dealers are returned.
                if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != string.Empty)
                {
                    p1 = new Parameter();
                    p1.parameterName = "DLR_ID";
                    p1.parameterValue = dic["DLR_ID"];
                    para.Add(p1);
                    sql.Append(" and t.dlr_id in(select * from table(STR2VARLIST(:DLR_ID)) a)");
                }
                // Unlike DLR_ID, SYS_ROLE_TYPE is applied whenever the key exists, even if its
                // value is empty. An empty value would then be compared against
                // org_realation_type.
                if (dic.ContainsKey("SYS_ROLE_TYPE"))
                {
                    sql.Append(" and t3.org_realation_type =:SYS_ROLE_TYPE");
                    p1 = new Parameter();
                    p1.parameterName = "SYS_ROLE_TYPE";
                    p1.parameterValue = dic["SYS_ROLE_TYPE"];
                    para.Add(p1);
                }
                dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
                return dt;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Creates or replaces a message and its detail rows. A non-empty MSG_ID updates that
        /// message. Otherwise a new header is inserted using the caller-supplied MSG_GEN_ID. Detail
        /// rows are written once per dealer in DLR_ID, and each pass expands RECEIVER into one row
        /// per receiver.
        /// </summary>
        public int SaveMsg(IDictionary<string, string> dic, DbTransaction trans = null)
        {
            int n = 0;
            int num = 0;
            string orgID = string.Empty;
            // DLR_ID is split on commas, so "D1,D2" gives two passes of the detail insert below. A
            // missing DLR_ID key throws here, before any transaction is opened.
            string[] dlrlist = dic["DLR_ID"].Split(new char[] { ','});
            // n works as an ownership flag. It becomes 1 only when this method opened the
            // transaction, and it gates the commit and rollback below so that a transaction
            // supplied by the caller is left for the caller to finish.
            if (trans == null)
            {
                trans = Gateway.Default.BeginTransaction();
                n = 1;
            }
            StringBuilder sql = new StringBuilder();

            // Looks up the org_id of the sender's dealer. It is stored in the attribute1 column of
            // each detail row, and stays empty when the employee has no matching row.
            sql.Append(@"select t1.org_id from t_mdm_org_employee t left join t_mdm_org_info t1 on t.dlr_id=t1.link_id
                                where t.emp_id=:EMP_ID");
            List<Parameter> para = new List<Parameter>();
            Parameter p = new Parameter();
            p.parameterName = "EMP_ID";
            p.parameterValue = dic["EMP_ID"];
            para.Add(p);
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
            // Only the first row is used if the join returns several.
            if (dt.Rows.Count > 0)
                orgID = dt.Rows[0][0].ToString();
            try
            {
                // The update path replaces the detail set: it rewrites the header, deletes every
                // existing detail row for MSG_ID, then inserts the new rows. Receivers left out of
                // the new RECEIVER list are therefore removed.
                if (dic.ContainsKey("MSG_ID") && dic["MSG_ID"] != string.Empty)
                {
                    num = 0;
                    sql = new StringBuilder();
                    sql.Append(@"update t_cyvatra_sys_sending_msg t set t.msg_content=:CONTENT,t.msg_title=:TITLE,t.source_id=:SOURCE_ID,t.sending_flag=:FLAG
                                    where t.msg_id=:MSG_ID");
                    IDictionary<string, string> msg = dic.DicFilterToNew(@"CONTENT,TITLE,SOURCE_ID,
                                                                                                   FLAG,MSG_ID");

                    // The header update's row count is ignored. An unknown MSG_ID still falls
                    // through to the delete and insert steps.
                    DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
                    sql.Clear();
                    msg.Clear();
                    sql.Append(@"delete from t_cyvatra_sys_sending_msg_d t where t.msg_id=:MSG_ID");
                    List<Parameter> para1 = new List<Parameter>();
                    Parameter p1 = new Parameter();
                    p1.parameterName = "MSG_ID";
                    p1.parameterValue = dic["MSG_ID"];
                    para1.Add(p1);
                    DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), para1, null, trans);
                    // Each pass inserts one detail row per receiver, all stamped with that pass's
                    // dealer. For example, two dealers and a RECEIVER that expands to 3 values
                    // write 6 rows.
                    foreach (string s in dlrlist)
                    {
                        sql.Clear();
                        msg.Clear();

                        sql.Append(@"insert into t_cyvatra_sys_sending_msg_d(msg_send_id,msg_id,send_type,mgs_receiver,
                                RECEIVER_TYPE,DLR_ID,creator,modifier,attribute1)
                                select sys_guid() as msg_send_id,:GUID as msg_id,:TYPE as send_type,a.column_value as mgs_receiver,
                                :RECEIVER_TYPE as RECEIVER_TYPE,
                                :DLR_ID as DLR_ID,:EMP_ID as creator,:EMP_ID as modifier,:ORG_ID as attribute1 from  table(STR2VARLIST(:RECEIVER)) a");

                        // The DLR_ID value taken from dic here is the full list, so it is
                        // overwritten with the single dealer s on the next lines before binding.
                        msg = dic.DicFilterToNew(@"TYPE,RECEIVER,RECEIVER_TYPE,DLR_ID,EMP_ID");
                        msg["GUID"] = dic["MSG_ID"];
                        msg["DLR_ID"] = s;
                        msg["ORG_ID"] = orgID;
                        // num keeps only the row count of the last dealer's insert. In the
                        // 2-dealer, 3-receiver example the method returns 3, not 6.
                        num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
                    }
                    if (n == 1)
                        trans.Commit();
                    return num;
                }
                else
                {
                    // The insert path needs MSG_GEN_ID to be supplied by the caller. The header
                    // and all detail rows share that id, which links them.
                    num = 0;
                    sql = new StringBuilder();
                    sql.Append(@"insert into t_cyvatra_sys_sending_msg(msg_id,msg_content,msg_title,source_id,sending_flag,creator,modifier)
                                values(:GUID,:CONTENT,:TITLE,:SOURCE_ID,:FLAG,:EMP_ID,:EMP_ID)");
                    IDictionary<string, string> msg = dic.DicFilterToNew(@"CONTENT,TITLE,SOURCE_ID,
                                                                                                   FLAG,EMP_ID");
                    msg["GUID"] = dic["MSG_GEN_ID"];
                    DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);

                    foreach (string s in dlrlist)
                    {
                        sql.Clear();
                        msg.Clear();

                        sql.Append(@"insert into t_cyvatra_sys_sending_msg_d(msg_send_id,msg_id,send_type,mgs_receiver,
                                RECEIVER_TYPE,DLR_ID,creator,modifier,attribute1)
                                select sys_guid() as msg_send_id,:GUID as msg_id,:TYPE as send_type,a.column_value as mgs_receiver,
                                :RECEIVER_TYPE as RECEIVER_TYPE,
                                :DLR_ID as DLR_ID,:EMP_ID as creator,:EMP_ID as modifier,:ORG_ID as attribute1 from  table(STR2VARLIST(:RECEIVER)) a");

                        msg = dic.DicFilterToNew(@"TYPE,RECEIVER,RECEIVER_TYPE,DLR_ID,EMP_ID");
                        msg["GUID"] = dic["MSG_GEN_ID"];
                        msg["DLR_ID"] = s;
                        msg["ORG_ID"] = orgID;
                        num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
                    }
                    if (n == 1)
                        trans.Commit();
                    return num;
                }
            }
            catch (Exception ex)
            {
                // When the caller owns the transaction, nothing is rolled back here. The wrapped
                // exception still propagates, so the caller can roll back.
                if (n == 1)
                    trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Object-valued variant of SaveMsg. It can render content and title from a template,
        /// generates the new message id itself, and writes a single detail batch. DLR_ID is bound
        /// as given rather than split per dealer.
        /// </summary>
        public int SaveMsg(IDictionary<string, object> dic, DbTransaction trans = null)
        {
            int n = 0;
            int num = 0;
            string orgID = string.Empty;
            StringBuilder sql = new StringBuilder();

            sql.Append(@"select t1.org_id from t_mdm_org_employee t left join t_mdm_org_info t1 on t.dlr_id=t1.link_id
                                where t.emp_id=:EMP_ID");
            List<Parameter> para = new List<Parameter>();
            Parameter p = new Parameter();
            p.parameterName = "EMP_ID";
            p.parameterValue = dic["EMP_ID"].ToString();
            para.Add(p);
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
            if (dt.Rows.Count > 0)
                orgID = dt.Rows[0][0].ToString();
            // When MODULE_CODE is given, CONTENT and TITLE are overwritten by the template's text
            // after substitution. Any CONTENT or TITLE the caller passed is discarded. This work
            // happens before the transaction is opened.
            if (dic.ContainsKey("MODULE_CODE") && dic["MODULE_CODE"].ToString() != string.Empty)
            {
                DNotifyTemplate notify = new DNotifyTemplate();
                IDictionary<string, object> dic1 = new Dictionary<string, object>();
                dic1["MODULE_CODE"] = dic["MODULE_CODE"].ToString();
                dic1[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG].ToString();
                // Only the first template row is read, so the query must return at least one row.
                // An empty result throws at the Rows[0] access.
                DataTable dtNotify = notify.QueryNotifyTemp(dic1);
                string content = dtNotify.Rows[0]["CONTENT_MODULE"].ToString();
                string title = dtNotify.Rows[0]["TITLE_MODULE"].ToString();
                // KEYS must hold a Dictionary<string, string>. Any other type fails the cast.
                IDictionary<string, string> dic2 = (Dictionary<string, string>)dic["KEYS"];
                foreach (KeyValuePair<string, string> kvp in dic2)
                {
                    // Each key is wrapped in brackets and every occurrence is replaced. For
                    // example, KEYS {"NO":"A01"} turns "Order [NO] ready" into "Order A01 ready"
                    // in both content and title. Placeholders with no matching key stay as
                    // written.
                    string tmpkey = "[" + kvp.Key + "]";
                    content = content.Replace(tmpkey, kvp.Value);
                    title = title.Replace(tmpkey, kvp.Value);
                }
                dic["CONTENT"] = content;
                dic["TITLE"] = title;
            }
            // Same ownership rule as the other overload: n = 1 marks a transaction opened here,
            // which this method then commits or rolls back.
            if (trans == null)
            {
                trans = Gateway.Default.BeginTransaction();
                n = 1;
            }
            try
            {
                // The null check is needed because values are objects here. Calling ToString on a
                // null MSG_ID would throw.
                if (dic.ContainsKey("MSG_ID") && dic["MSG_ID"] != null && dic["MSG_ID"].ToString() != string.Empty)
                {
                    num = 0;
                    sql = new StringBuilder();
                    sql.Append(@"update t_cyvatra_sys_sending_msg t set t.msg_content=:CONTENT,t.msg_title=:TITLE,t.source_id=:SOURCE_ID,t.sending_flag=:FLAG
                                    where t.msg_id=:MSG_ID");
                    IDictionary<string, string> msg = dic.DicFilterToNew(@"CONTENT,TITLE,SOURCE_ID,
                                                                                                   FLAG,MSG_ID", false);

                    DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
                    sql.Clear();
                    msg.Clear();
                    sql.Append(@"delete from t_cyvatra_sys_sending_msg_d t where t.msg_id=:MSG_ID");
                    List<Parameter> pa = new List<Parameter>();
                    Parameter p1 = new Parameter();
                    p1.parameterName = "MSG_ID";
                    p1.parameterValue = dic["MSG_ID"].ToString();
                    pa.Add(p1);
                    // As in the string overload, all old detail rows are removed before the new
                    // set is inserted, so the new set fully replaces the old one.
                    DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), pa, null, trans);

                    sql.Clear();
                    msg.Clear();

                    sql.Append(@"insert into t_cyvatra_sys_sending_msg_d(msg_send_id,msg_id,send_type,mgs_receiver,
                                RECEIVER_TYPE,DLR_ID,creator,modifier,attribute1)
                                select sys_guid() as msg_send_id,:GUID as msg_id,:TYPE as send_type,a.column_value as mgs_receiver,
                                :RECEIVER_TYPE as RECEIVER_TYPE,
                                :DLR_ID as DLR_ID,:EMP_ID as creator,:EMP_ID as modifier,:ORG_ID as attribute1 from  table(STR2VARLIST(:RECEIVER)) a");

                    // DLR_ID is not split and not overwritten here, so every detail row gets the
                    // whole DLR_ID value as passed. There is one insert, and num is its full row
                    // count.
                    msg = dic.DicFilterToNew(@"TYPE,RECEIVER,RECEIVER_TYPE,DLR_ID,EMP_ID", false);
                    msg["GUID"] = dic["MSG_ID"].ToString();
                    msg["ORG_ID"] = orgID;
                    num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);


                    if (n == 1)
                        trans.Commit();
                    return num;
                }
                else
                {
                    // A fresh id is generated for both the header and the detail rows. The caller
                    // does not learn it from the return value, which is the detail row count.
                    string guid = StringHelper.GetGUID();
                    num = 0;
                    sql = new StringBuilder();
                    sql.Append(@"insert into t_cyvatra_sys_sending_msg(msg_id,msg_content,msg_title,source_id,sending_flag,creator,modifier)
                                values(:GUID,:CONTENT,:TITLE,:SOURCE_ID,:FLAG,:EMP_ID,:EMP_ID)");
                    IDictionary<string, string> msg = dic.DicFilterToNew(@"CONTENT,TITLE,SOURCE_ID,
                                                                                                   FLAG,EMP_ID", false);
                    msg["GUID"] = guid;
                    DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
                    sql.Clear();
                    msg.Clear();

                    sql.Append(@"insert into t_cyvatra_sys_sending_msg_d(msg_send_id,msg_id,send_type,mgs_receiver,
                                RECEIVER_TYPE,DLR_ID,creator,modifier,attribute1)
                                select sys_guid() as msg_send_id,:GUID as msg_id,:TYPE as send_type,a.column_value as mgs_receiver,
                                :RECEIVER_TYPE as RECEIVER_TYPE,
                                :DLR_ID as DLR_ID,:EMP_ID as creator,:EMP_ID as modifier,:ORG_ID as attribute1 from  table(STR2VARLIST(:RECEIVER)) a");

                    msg = dic.DicFilterToNew(@"TYPE,RECEIVER,RECEIVER_TYPE,DLR_ID,EMP_ID", false);
                    msg["GUID"] = guid;
                    msg["ORG_ID"] = orgID;
                    num = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
                    

                    if (n == 1)
                        trans.Commit();
                    return num;
                }
            }
            catch (Exception ex)
            {
                if (n == 1)
                    trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Returns the custom recipient list stored under one SENDING_LINK_ID, with employee names
        /// taken only from enabled employees. The name is null when the employee is disabled or
        /// missing.
        /// </summary>
        public DataTable QueryNotifySendSelect(IDictionary<string, object> dic)
        {
            StringBuilder stb = new StringBuilder();
            stb.Append(@"SELECT T.SEND_USER_ID, T.EMP_ID, E.EMP_NAME, T.SEND_TYPE, T.SENDING_LINK_ID, T.ATTRIBUTE1, T.ATTRIBUTE2, T.ATTRIBUTE3 
                              FROM T_CYVATRA_SYS_SENDING_CUSTOM T
                              LEFT JOIN T_MDM_ORG_EMPLOYEE E
                                ON E.IS_ENABLE = '1'
                               AND E.EMP_ID = T.EMP_ID
                             WHERE T.SENDING_LINK_ID = @SENDING_LINK_ID ");
            IDictionary<string, string> dicp = new Dictionary<string, string>();
            // A null SENDING_LINK_ID is bound as an empty string. A missing key still throws.
            dicp.Add("SENDING_LINK_ID",dic["SENDING_LINK_ID"]==null?"":dic["SENDING_LINK_ID"].ToString());
            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), dicp, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }
        /// <summary>
        /// Removes every custom recipient row for MODULE_ID inside the caller's transaction.
        /// </summary>
        public void ClearNotifySendSelect(IDictionary<string, object> dic, DbTransaction tran)
        {
            int result = 0;
            StringBuilder sb = new StringBuilder();
            IDictionary<string, string> dicp = dic.DicFilterToNew(@"MODULE_ID", false);
            sb.Append(@"DELETE FROM T_CYVATRA_SYS_SENDING_CUSTOM T
                             WHERE T.SENDING_LINK_ID = @MODULE_ID");
            result = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicp, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // Deleting zero rows is treated as a conflict. Clearing a list that is already empty
            // therefore throws ConcurrencyException, and the caller's transaction is left for the
            // caller to roll back.
            if (result == 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// Adds one custom recipient row and upserts that recipient's contact mobile and email,
        /// both in the caller's transaction. ATTRIBUTE1 stores MODULE_NAME, and GetModulIDList
        /// later reads it back as the list name.
        /// </summary>
        public void UpdateNotifySendSelect(IDictionary<string, object> dic, DbTransaction tran)
        {
            int result = 0;
            StringBuilder sb = new StringBuilder();
            IDictionary<string, string> dicp = dic.DicFilterToNew(@"SEND_EMP_ID,SEND_TYPE,MODULE_ID,EMP_ID,MODULE_NAME", false);
            sb.Append(@"INSERT INTO T_CYVATRA_SYS_SENDING_CUSTOM
                              (SEND_USER_ID, EMP_ID, SEND_TYPE, SENDING_LINK_ID, CREATOR, MODIFIER,ATTRIBUTE1)
                            VALUES
                              (SYS_GUID(), @SEND_EMP_ID, @SEND_TYPE, @MODULE_ID, @EMP_ID, @EMP_ID,@MODULE_NAME)");
            // The insert's row count is overwritten by the merge result before it is checked, so
            // only the merge decides whether ConcurrencyException is thrown.
            result = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicp, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);


            sb.Clear();
            // The merge is keyed on emp_id. An existing contact row has its mobile and email
            // overwritten, and otherwise a new row is created with EMP_ID as creator and modifier.
            sb.Append(@"merge into t_cyvatra_sys_emp_send_info t
                                using(select :SEND_EMP_ID as EMP_ID,:MOBILE as REC_MOBILE,:EMAIL as EMAIL from dual)t1
                                on (t.emp_id=t1.emp_id)
                                WHEN MATCHED THEN
                                    UPDATE SET T.Rec_Mobile = T1.REC_MOBILE,T.Rec_Email=T1.EMAIL
                                                            WHEN NOT MATCHED THEN 
                                                               insert(EMP_ID,REC_MOBILE,Rec_Email,CREATOR,MODIFIER)
                                                               values(t1.EMP_ID,t1.REC_MOBILE,t1.EMAIL,:EMP_ID,:EMP_ID)");
            dicp.Clear();
            dicp = dic.DicFilterToNew(@"SEND_EMP_ID,MOBILE,EMAIL,EMP_ID", false);
            result = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicp, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

            if (result == 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// Marks each message id in str as read for empID, with one update statement per id and no
        /// transaction. If one id fails, the updates already run remain in effect.
        /// </summary>
        public int UpdateReadedFlag(IList<string> str, string empID)
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append(@"update t_cyvatra_msg_pc t set t.is_readed='1',t.last_updated_date=to_date(:UPDATE_DATE,'yyyy-mm-dd hh24:mi:ss')
                                where t.msg_id=:MSG_ID and t.emp_id=:EMP_ID");
                // An empty list runs no statements and still returns 1.
                for (int i = 0; i < str.Count; i++)
                {
                    List<Parameter> para = new List<Parameter>();
                    Parameter p = new Parameter();
                    p.parameterName = "MSG_ID";
                    p.parameterValue = str[i];
                    para.Add(p);
                    Parameter p1 = new Parameter();
                    p1.parameterName = "EMP_ID";
                    p1.parameterValue = empID;
                    para.Add(p1);
                    Parameter p2 = new Parameter();
                    p2.parameterName = "UPDATE_DATE";
                    // The timestamp is taken on each pass and sent as text, then parsed by to_date
                    // with a matching pattern. For example, "2024-01-05 14:30:00" would be read
                    // back as that date and time.
                    p2.parameterValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    para.Add(p2);
                    DBVairable.UpdateDataByVairable(sql.ToString(), para); 
                }
                
                // The return value is always 1 when no exception occurs, whatever the number of
                // rows matched.
                return 1;
            }
            catch (Exception ex)
            {

                throw new DataAccessException(ex.Message);
            }

        }
        /// <summary>
        /// Mirror of UpdateReadedFlag that sets is_readed back to '0'. It also stamps
        /// last_updated_date and returns 1 unless an exception occurs.
        /// </summary>
        public int UpdateUnReadFlag(IList<string> str, string empID)
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append(@"update t_cyvatra_msg_pc t set t.is_readed='0',t.last_updated_date=to_date(:UPDATE_DATE,'yyyy-mm-dd hh24:mi:ss')
                                where t.msg_id=:MSG_ID and t.emp_id=:EMP_ID");
                for (int i = 0; i < str.Count; i++)
                {
                    List<Parameter> para = new List<Parameter>();
                    Parameter p = new Parameter();
                    p.parameterName = "MSG_ID";
                    p.parameterValue = str[i];
                    para.Add(p);
                    Parameter p1 = new Parameter();
                    p1.parameterName = "EMP_ID";
                    p1.parameterValue = empID;
                    para.Add(p1);
                    Parameter p2 = new Parameter();
                    p2.parameterName = "UPDATE_DATE";
                    p2.parameterValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    para.Add(p2);
                    DBVairable.UpdateDataByVairable(sql.ToString(), para);
                }

                return 1;
            }
            catch (Exception ex)
            {

                throw new DataAccessException(ex.Message);
            }

        }
        /// <summary>
        /// Counts the unread inbox rows for EMP_ID. The left join does not change the count because
        /// it adds no filter on t1.
        /// </summary>
        public int GetUnreadMsgCount(IDictionary<string, string> dic)
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder sql = new StringBuilder();
                sql.Append(@"select count(1) as count
                                from t_cyvatra_msg_pc t left join t_cyvatra_sys_sending_msg t1 on t.msg_id=t1.msg_id
                                where t.emp_id=:EMP_ID and t.is_readed='0'");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "EMP_ID";
                p.parameterValue = dic["EMP_ID"];
                para.Add(p);
                dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
                int c = 0;
                // count(1) always returns exactly one row, so Rows[0] exists whenever dt is not
                // null. A null dt gives 0.
                if (dt != null)
                    c = int.Parse(dt.Rows[0][0].ToString());
                return c;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Lists the distinct dealers that a message's detail rows were addressed to. The dealer
        /// table is inner-joined, so dealer ids with no match in that table are left out.
        /// </summary>
        public DataTable GetMsgDlr(IDictionary<string, object> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser(); //用来进行动态查询
            parser.Sql(@"SELECT  DISTINCT DLR.DLR_ID, DLR.DLR_SHORT_NAME
                        FROM T_CYVATRA_SYS_SENDING_MSG_D MSG
                        INNER JOIN T_MDM_ORG_DLR DLR ON MSG.DLR_ID = DLR.DLR_ID
                        ");//主体
            parser.Sql("MSG_ID", " WHERE MSG.MSG_ID = @MSG_ID", DbDataType.varchar); //动态条件
            return parser.Query(dicParam, null);//执行
        }
        /// <summary>
        /// Lists the enabled file uploads whose LINK_CODE equals a message id. The upload row's
        /// attribute1 is returned as BRAND_CODE.
        /// </summary>
        public DataTable GetMsgAttachments(IDictionary<string, object> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser(); //用来进行动态查询
            parser.Sql(@"SELECT DISTINCT ATT.UPLOAD_ID,ATT.AT_FILE_NAME,ATT.FILE_SIZE,ATT.LINK_CODE,ATT.ATTRIBUTE1 BRAND_CODE,ATT.SCENE_CODE
                        FROM T_CYVATRA_SYS_SENDING_MSG MSG
                        INNER JOIN T_CYVATRA_SYS_FILE_UPLOAD_INFO ATT ON MSG.MSG_ID = ATT.LINK_CODE WHERE ATT.IS_ENABLE='1' 
                        ");//主体
            parser.Sql("MSG_ID", "AND MSG.MSG_ID=@MSG_ID", DbDataType.varchar); //动态条件
            return parser.Query(dicParam, null);//执行
        }

        /// <summary>
        /// Same as GetMsgAttachments but linked to announcements. The caller still passes the
        /// announcement id under the MSG_ID key.
        /// </summary>
        public DataTable GetAnnounceAttachments(IDictionary<string, object> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser(); //用来进行动态查询
            parser.Sql(@"SELECT DISTINCT ATT.UPLOAD_ID,ATT.AT_FILE_NAME,ATT.FILE_SIZE,ATT.LINK_CODE,ATT.ATTRIBUTE1 BRAND_CODE,ATT.SCENE_CODE
                        FROM t_cyvatra_sys_announcement MSG
                        INNER JOIN T_CYVATRA_SYS_FILE_UPLOAD_INFO ATT ON MSG.ANNOUNCEMENT_ID = ATT.LINK_CODE WHERE ATT.IS_ENABLE='1' ");//主体
            parser.Sql("MSG_ID", "AND MSG.ANNOUNCEMENT_ID=@MSG_ID", DbDataType.varchar); //动态条件
            return parser.Query(dicParam, null);//执行
        }

        /// <summary>
        /// Paged list of the messages created by EMP_ID, with one row per message and send channel,
        /// plus the creator's name and how many inbox rows are marked read.
        /// </summary>
        public IDictionary<string, object> GetALLMsg(IDictionary<string, object> dic)
        {
            try
            {
                IDictionary<string, object> dt = new Dictionary<string, object> ();
                StringBuilder sql = new StringBuilder();
                // The decode turns send_type '0', '1' and '2' into display labels and is_delived
                // into yes/no labels. The read count defaults to '0' for messages that no one has
                // read.
                sql.Append(@"select c1.*,c2.emp_name,decode(c3.count,null,'0',c3.count) as count from 
                                (select t.msg_id,max(t.msg_title) as msg_title,t1.send_type,decode(t1.send_type,'0','PC消息','1','短信','2','邮件') as type,
                                max(t1.is_delived) as delived,decode(max(t1.is_delived),'0','否','1','是') as dFlag,
                                t.creator as creator,max(t.created_date) as send_date
                                from t_cyvatra_sys_sending_msg t left join t_cyvatra_sys_sending_msg_d t1 on t.msg_id=t1.msg_id
                                where t.creator=:CREATOR and t.attribute1 is null /*排除公告*/");
                List<Parameter> para = new List<Parameter>();
                Parameter p = new Parameter();
                p.parameterName = "CREATOR";
                p.parameterValue = dic["EMP_ID"].ToString();
                para.Add(p);
                Parameter p1;
                // Optional filters are added only when their key exists, without checking for
                // empty values. An empty TITLE becomes "%%", which matches every non-null title.
                if (dic.ContainsKey("TITLE"))
                {
                    sql.Append(" and t.msg_title like :TITLE");
                    p1 = new Parameter();
                    p1.parameterName = "TITLE";
                    p1.parameterValue = "%"+dic["TITLE"].ToString()+"%";
                    para.Add(p1);
                }
                if (dic.ContainsKey("TYPE"))
                {
                    sql.Append(" and t1.send_type = :TYPE");
                    p1 = new Parameter();
                    p1.parameterName = "TYPE";
                    p1.parameterValue = dic["TYPE"].ToString();
                    para.Add(p1);
                }
                if (dic.ContainsKey("BEGINDATE"))
                {
                    // The date bounds are strict, and both must be in 'yyyy-mm-dd hh24:mi:ss' text
                    // form, otherwise to_date fails.
                    sql.Append(" and t.created_date > to_date(:BEGINDATE,'yyyy-mm-dd hh24:mi:ss')");
                    p1 = new Parameter();
                    p1.parameterName = "BEGINDATE";
                    p1.parameterValue = dic["BEGINDATE"].ToString();
                    para.Add(p1);
                }
                if (dic.ContainsKey("ENDDATE"))
                {
                    sql.Append(" and t.created_date < to_date(:ENDDATE,'yyyy-mm-dd hh24:mi:ss')");
                    p1 = new Parameter();
                    p1.parameterName = "ENDDATE";
                    p1.parameterValue = dic["ENDDATE"].ToString();
                    para.Add(p1);
                }
                if (dic.ContainsKey("SENDED"))
                {
                    sql.Append(" and t1.is_delived = :SENDED");
                    p1 = new Parameter();
                    p1.parameterName = "SENDED";
                    p1.parameterValue = dic["SENDED"].ToString();
                   
                    para.Add(p1);
                }
                if (dic.ContainsKey("CREATOR"))
                {
                    sql.Append(" and t.creator = :CREATOR");
                    p1 = new Parameter();
                    p1.parameterName = "CREATOR";
                    p1.parameterValue = dic["CREATOR"].ToString();

                    para.Add(p1);
                }
                // PAGE_NO supplies the page number and PAGE_NUM supplies the page size, and both
                // must parse as integers. The paging call returns a dictionary rather than a
                // DataTable.
                int page_num = int.Parse(dic[StaticConstant.PAGE_NO].ToString());
                int page_size = int.Parse(dic[StaticConstant.PAGE_NUM].ToString());
                // This closes the inner grouped query. The read count c3 is computed per message
                // across all inbox rows, so it is the same for every channel row of that message.
                sql.Append(@" group by t.msg_id,t.creator,t1.send_type) c1 left join t_mdm_org_employee c2 on c1.creator=c2.emp_id
                                left join (select count(1) as count,t3.msg_id from t_cyvatra_msg_pc t3 where t3.is_readed ='1' group by t3.msg_id) c3
                                on c1.msg_id = c3.msg_id
                                order by c1.send_date desc");


                dt = DBVairable.QueryPageDataByVairable(sql.ToString(), page_num, para, dic[StaticConstant.UNIQUE_FLAG].ToString(), null, page_size);
               
                return dt;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message);
            }
        }
        /// <summary>
        /// Resets is_delived to '0' on every detail row of MSG_ID for the given send type, and
        /// returns the number of rows changed.
        /// </summary>
        public int ResendMsg(IDictionary<string, object> dic)
        {
            int n = 0;
            try
            {
                IDictionary<string, object> dt = new Dictionary<string, object>();
                StringBuilder sql = new StringBuilder();
                sql.Append(@"update  t_cyvatra_sys_sending_msg_d t  set t.is_delived='0'
                                where t.msg_id=:MSG_ID and t.send_type=:TYPE");
                IDictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1["MSG_ID"] = dic["MSG_ID"].ToString();
                dic1["TYPE"] = dic["TYPE"].ToString();
                n = DBVairable.UpdateDataByVairable(sql.ToString(), dic1);
                return n;
            }
            catch (Exception ex)
            {
                // Any exception, including a missing key, results in 0. That is the same value as
                // a call that matched no rows.
                return 0;
            }
        }
        /// <summary>
        /// Lists who has read MSG_ID: the reader's name, dealer short name and the time
        /// last_updated_date was set.
        /// </summary>
        public DataTable GetReadedList(IDictionary<string, object> dic)
        {
            DataTable dt = new DataTable ();
            try
            {
                IDictionary<string, object> dic1 = new Dictionary<string, object>();
                StringBuilder sql = new StringBuilder();
                sql.Append(@"select t1.emp_name,t2.dlr_short_name,to_char(t.last_updated_date,'yyyy-mm-dd hh24:mi:ss') as last_updated_date
                                from t_cyvatra_msg_pc t left join t_mdm_org_employee t1 on t.emp_id=t1.emp_id
                                left join t_mdm_org_dlr t2 on t1.dlr_id=t2.dlr_id
                                 where t.msg_id=:MSG_ID and t.is_readed='1'");
                IDictionary<string, string> dic2 = new Dictionary<string, string>();
                dic2["MSG_ID"] = dic["MSG_ID"].ToString();
                
                 dt = DBVairable.QueryDataByVairable(sql.ToString(), dic2);
                return dt;
            }
            catch (Exception ex)
            {
                // On any error the empty table created above is returned, with no columns and no
                // exception.
                return dt;
            }
        }
        /// <summary>
        /// Saves an announcement. The mere presence of the IS_NEW key, whatever its value, selects
        /// the update of an existing MSG_ID. Its absence inserts a new row with MSG_ID as the key,
        /// so the caller supplies the id in both cases.
        /// </summary>
        public int SaveNotice(IDictionary<string, object> dicParam)
        {
            int n = 0;
            StringBuilder sql = new StringBuilder();
            if (dicParam.ContainsKey("IS_NEW")){
                sql.Append(@"update t_cyvatra_sys_announcement t set t.announ_title =:TITLE,t.announ_content=:CONTENT,
                                t.modifier =:EMP_ID where t.announcement_id=:MSG_ID ");

            }
            else
                sql.Append(@"insert into t_cyvatra_sys_announcement(announcement_id,announ_title,announ_content,creator,modifier)
                            values(:MSG_ID,:TITLE,:CONTENT,:EMP_ID,:EMP_ID)");
            List<Parameter> para = new List<Parameter>();
            Parameter p = new Parameter();
            p.parameterName = "TITLE";
            p.parameterValue = dicParam["TITLE"].ToString();
            para.Add(p);
            Parameter p2 = new Parameter();
            p2.parameterName = "CONTENT";
            p2.parameterValue = dicParam["CONTENT"].ToString();
            // CONTENT is bound with the "BINARY" parameter type, unlike the other text values.
            p2.parameterType = "BINARY";
            para.Add(p2);
            Parameter p1 = new Parameter();
            p1.parameterName = "EMP_ID";
            p1.parameterValue = dicParam["EMP_ID"].ToString();
            para.Add(p1);
            Parameter p3 = new Parameter();
            p3.parameterName = "MSG_ID";
            p3.parameterValue = dicParam["MSG_ID"].ToString();
            para.Add(p3);
            n = DBVairable.UpdateDataByVairable(sql.ToString(), para, (string)dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            
            return n;
        }
        /// <summary>
        /// Sets is_enable on one announcement to the value given and returns the affected row
        /// count, which is 0 for an unknown MSG_ID.
        /// </summary>
        public int DisableNotice(IDictionary<string, object> dicParam)
        {
            int n = 0;
            StringBuilder sql = new StringBuilder();
            sql.Append(@"update t_cyvatra_sys_announcement t set t.is_enable=:IS_ENABLE where t.announcement_id=:MSG_ID ");
            List<Parameter> para = new List<Parameter>();
            Parameter p = new Parameter();
            p.parameterName = "IS_ENABLE";
            p.parameterValue = dicParam["IS_ENABLE"].ToString();
            para.Add(p);
            Parameter p2 = new Parameter();
            p2.parameterName = "MSG_ID";
            p2.parameterValue = dicParam["MSG_ID"].ToString();
            para.Add(p2);
            n = DBVairable.UpdateDataByVairable(sql.ToString(), para, (string)dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);

            return n;
        }
        /// <summary>
        /// Paged announcement search. Text filters use a contains-match, date filters are strict
        /// bounds bound as DATETIME, and GUID picks out a single announcement.
        /// </summary>
        public IDictionary<string, object> GetNoticeList(IDictionary<string, object> dicParam)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(@"select t.announcement_id,t.announ_title,t.announ_content,t.creator,t.created_date,t1.emp_name
                            from t_cyvatra_sys_announcement t left join t_mdm_org_employee t1 on t.creator=t1.emp_id where 1=1");
            List<Parameter> para = new List<Parameter>();
            Parameter p1;
            if (dicParam.ContainsKey("TITLE") && dicParam["TITLE"].ToString() != string.Empty)
            {
                sql.Append(" and t.announ_title like :TITLE");
                p1 = new Parameter();
                p1.parameterName = "TITLE";
                p1.parameterValue = "%" + dicParam["TITLE"].ToString() + "%";
                para.Add(p1);
            }

            if (dicParam.ContainsKey("NAME") && dicParam["NAME"].ToString() != string.Empty)
            {
                sql.Append(" and t1.emp_name like :NAME");
                p1 = new Parameter();
                p1.parameterName = "NAME";
                p1.parameterValue = "%" + dicParam["NAME"].ToString() + "%";
                para.Add(p1);
            }
            if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString() != string.Empty)
            {
                sql.Append(" and t.created_date >:BEGIN_DATE");
                p1 = new Parameter();
                p1.parameterName = "BEGIN_DATE";
                p1.parameterType = "DATETIME";
                p1.parameterValue = dicParam["BEGIN_DATE"].ToString();
                para.Add(p1);
            }
            if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString() != string.Empty)
            {
                sql.Append(" and t.created_date <:END_DATE");
                p1 = new Parameter();
                p1.parameterName = "END_DATE";
                p1.parameterType = "DATETIME";
                p1.parameterValue = dicParam["END_DATE"].ToString();
                para.Add(p1);
            }
            // IS_ENABLE, unlike the other filters, is applied whenever the key exists, even if its
            // value is empty.
            if (dicParam.ContainsKey("IS_ENABLE") )
            {
                sql.Append(" and t.is_enable =:IS_ENABLE");
                p1 = new Parameter();
                p1.parameterName = "IS_ENABLE";
                p1.parameterValue = dicParam["IS_ENABLE"].ToString();
                para.Add(p1);
            }
            if (dicParam.ContainsKey("GUID") && dicParam["GUID"].ToString() != string.Empty)
            {
                sql.Append(" and t.announcement_id =:GUID");
                p1 = new Parameter();
                p1.parameterName = "GUID";
                p1.parameterValue = dicParam["GUID"].ToString();
                para.Add(p1);
            }
            sql.Append(" order by t.created_date desc");
            // PAGE_NO supplies the page number and PAGE_NUM the page size, as in GetALLMsg.
            int page_num = int.Parse(dicParam[StaticConstant.PAGE_NO].ToString());
            int page_size = int.Parse(dicParam[StaticConstant.PAGE_NUM].ToString());
            IDictionary<string, object> dt = DBVairable.QueryPageDataByVairable(sql.ToString(), page_num, para, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null, page_size);
            return dt;
        }
        /// <summary>
        /// Creates a message whose receivers come from the scene setting rows of MODULE_CODE,
        /// repeated once per dealer in DLR_ID. It joins the caller's transaction when one is given
        /// and otherwise opens and finishes its own.
        /// </summary>
        public int SaveNoticeByModule(IDictionary<string, string> dic,DbTransaction tran=null)
        {
             
            // The ownership test below compares tran, the parameter, with null. trans is always
            // non-null, so using it in that test would never show which case applies.
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {
            // These lookups run inside the try block, so a missing key or a failed query rolls
            // back a transaction opened here.
            string[] dlrlist = dic["DLR_ID"].Split(new char[] { ',' });
            int n = 0;
            string orgID = string.Empty;
            StringBuilder sql = new StringBuilder();
            sql.Append(@"select t1.org_id from t_mdm_org_employee t left join t_mdm_org_info t1 on t.dlr_id=t1.link_id
                                where t.emp_id=:EMP_ID");
            List<Parameter> para = new List<Parameter>();
            Parameter p = new Parameter();
            p.parameterName = "EMP_ID";
            p.parameterValue = dic["EMP_ID"];
            para.Add(p);
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
            if (dt.Rows.Count > 0)
                orgID = dt.Rows[0][0].ToString();
            sql = new StringBuilder();
            string guid = StringHelper.GetGUID();
            sql.Append(@"insert into t_cyvatra_sys_sending_msg(msg_id,msg_content,msg_title,source_id,sending_flag,creator,modifier)
                                values(:GUID,:CONTENT,:TITLE,:SOURCE_ID,:FLAG,:EMP_ID,:EMP_ID)");
            IDictionary<string, string> msg = dic.DicFilterToNew(@"CONTENT,TITLE,SOURCE_ID,
                                                                                                   FLAG,EMP_ID");
            msg["GUID"] = guid;
            DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
            sql.Clear();
            msg.Clear();

            foreach (string s in dlrlist)
            {
                sql.Clear();

                // Send type, receiver and receiver type are copied from the enabled detail rows of
                // the scene matching MODULE_CODE. A module with no enabled rows inserts nothing,
                // and the header is kept.
                sql.Append(@"insert into t_cyvatra_sys_sending_msg_d(msg_send_id,msg_id,send_type,mgs_receiver,
                                RECEIVER_TYPE,DLR_ID,creator,modifier,attribute1)
                                select sys_guid() as msg_send_id,:GUID as msg_id,t1.send_type as send_type,
                               t.receiver as mgs_receiver,
                                t.receiver_type as RECEIVER_TYPE,
                                :DLR_ID as DLR_ID,:EMP_ID as creator,:EMP_ID as modifier,:ORG_ID as attribute1 
                                from t_cyvatra_sys_scene_setting_d t 
                                left join t_cyvatra_sys_scene_setting t1 on t.receive_obj=t1.scene_id
                                where t1.scene_code=:MODULE_CODE and t.is_enable='1' ");

                msg = dic.DicFilterToNew(@"MODULE_CODE,EMP_ID,DLR_ID");
                msg["GUID"] = guid;
                msg["DLR_ID"] = s;
                msg["ORG_ID"] = orgID;
                // n keeps only the last dealer's row count. With 3 scene receivers and two
                // dealers, 6 rows are written and 3 is returned.
                n = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);

            }
            if(tran==null)
                trans.Commit();
            return n;
            }
            catch (Exception)
            {
                if (tran == null)
                    trans.Rollback();
                // The original exception is rethrown unwrapped, unlike most methods here, which
                // wrap it in DataAccessException.
                throw;
            }
        }
        /// <summary>
        /// Recipients are the custom list linked to the bill through t_cyvatra_sys_sendding_rel. Every
        /// one is written as an employee receiver ('0') with its dealer taken from the custom row's
        /// attribute1.
        /// </summary>
        public int SaveNoticeByBill(IDictionary<string, string> dic )
        {
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
            // The sender's org_id is looked up first and stored in the attribute1 column of each
            // detail row. It stays empty when no org matches.
            int n = 0;
            string orgID = string.Empty;
            StringBuilder sql = new StringBuilder();
            sql.Append(@"select t1.org_id from t_mdm_org_employee t left join t_mdm_org_info t1 on t.dlr_id=t1.link_id
                                where t.emp_id=:EMP_ID");
            List<Parameter> para = new List<Parameter>();
            Parameter p = new Parameter();
            p.parameterName = "EMP_ID";
            p.parameterValue = dic["EMP_ID"];
            para.Add(p);
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), para);
            if (dt.Rows.Count > 0)
                orgID = dt.Rows[0][0].ToString();
            sql = new StringBuilder();
            string guid = StringHelper.GetGUID();
            sql.Append(@"insert into t_cyvatra_sys_sending_msg(msg_id,msg_content,msg_title,source_id,sending_flag,creator,modifier)
                                values(:GUID,:CONTENT,:TITLE,:SOURCE_ID,:FLAG,:EMP_ID,:EMP_ID)");
            IDictionary<string, string> msg = dic.DicFilterToNew(@"CONTENT,TITLE,SOURCE_ID,
                                                                                                   FLAG,EMP_ID");
            msg["GUID"] = guid;
            DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
            sql.Clear();
            msg.Clear();

            // The bill number is bound through the MODULE_CODE key and matched against bill_no in
            // the relation table. A bill with no custom rows still gets one detail row, with null
            // receiver columns, because the custom table is left-joined.
            sql.Append(@"insert into t_cyvatra_sys_sending_msg_d(msg_send_id,msg_id,send_type,mgs_receiver,
                                RECEIVER_TYPE,DLR_ID,creator,modifier,attribute1)
                               select sys_guid() as msg_send_id,:GUID as msg_id,t1.send_type as send_type,
                               t1.emp_id as mgs_receiver,'0' as RECEIVER_TYPE,
                               t1.attribute1  as DLR_ID,:EMP_ID as creator,:EMP_ID as modifier,:ORG_ID as attribute1 
                              FROM T_CYVATRA_SYS_SENDDING_REL  T
                              LEFT JOIN T_CYVATRA_SYS_SENDING_CUSTOM T1 ON t.module_id=t1.sending_link_id
                              where t.bill_no=:MODULE_CODE");

            msg = dic.DicFilterToNew(@"MODULE_CODE,EMP_ID");
            msg["GUID"] = guid;
            msg["ORG_ID"] = orgID;
            // The return value is the number of detail rows written for the bill.
            n = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), msg, null, trans);
            trans.Commit();
            return n;
            }
            catch (Exception)
            {
                trans.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Deletes one announcement by MSG_ID and returns the number of rows removed. Upload rows
        /// linked to it are not touched here.
        /// </summary>
        public int DeleteNotice(IDictionary<string, object> dicParam)
        {
            
            StringBuilder sql = new StringBuilder();
            sql.Append(@"delete from t_cyvatra_sys_announcement t where t.announcement_id=:MSG_ID");
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic["MSG_ID"] = dicParam["MSG_ID"].ToString();
            int c = DBVairable.UpdateDataByVairable(sql.ToString(), dic, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null); 
            return c;
        }
        /// <summary>
        /// Returns id and name pairs for custom recipient lists. The first key present among
        /// OWN_HISTORY, MODULE_HISTORY and OWN_MODULE selects the query, in that order. When none
        /// is present, an empty table with no columns is returned.
        /// </summary>
        public DataTable GetModulIDList(IDictionary<string, string> dic)
        {
            StringBuilder sql = new StringBuilder();
            DataTable dt = new DataTable();

            IDictionary<string, string> dicparam;
            // Lists the creator's own lists, using the attribute1 column written by
            // UpdateNotifySendSelect as the list name.
            if (dic.ContainsKey("OWN_HISTORY"))
            {
                sql.Append(@"select distinct t.sending_link_id as ID,t.attribute1 as Name
                                from t_cyvatra_sys_sending_custom t where t.creator=:EMP_ID");

                dicparam = new Dictionary<string, string>();
                dicparam["EMP_ID"] = dic["EMP_ID"];
                dt = DBVairable.QueryDataByVairable(sql.ToString(), dicparam);
            }
            else if (dic.ContainsKey("MODULE_HISTORY"))
            {
                sql.Append(@"select distinct t.module_id as ID,t1.attribute1 as name from t_cyvatra_sys_sendding_rel t 
                                left join t_cyvatra_sys_sending_custom t1 on t.module_id =t1.sending_link_id
                                where t1.sending_link_id is not null and t.form_id=:FORM_ID");
                dicparam = new Dictionary<string, string>();
                dicparam["FORM_ID"] = dic["FORM_ID"];
                dt = DBVairable.QueryDataByVairable(sql.ToString(), dicparam);
            }
            else if (dic.ContainsKey("OWN_MODULE"))
            {
                sql.Append(@" select distinct t.module_id as ID,t1.attribute1 as name from t_cyvatra_sys_sendding_rel t 
                                left join t_cyvatra_sys_sending_custom t1 on t.module_id =t1.sending_link_id
                                where t.form_id=:FORM_ID and t1.creator=:EMP_ID");
                dicparam = new Dictionary<string, string>();
                dicparam["FORM_ID"] = dic["FORM_ID"];
                dicparam["EMP_ID"] = dic["EMP_ID"];
                dt = DBVairable.QueryDataByVairable(sql.ToString(), dicparam);
            }

            // When the chosen query matches nothing, the returned table has columns but no rows.
            // It differs from the no-key case, which returns a table without columns.
            return dt;
        }
        public DataTable GetModuleEmpList(IDictionary<string, string> dic)
        {
            StringBuilder sql = new StringBuilder();
            // A contact row in t_cyvatra_sys_emp_send_info overrides the employee's own mobile and
            // email; without one, the employee record is used.
            sql.Append(@"select t2.emp_name,t.emp_id,t.send_type as Type,
                            decode(t1.emp_id,null,t2.mobile,t1.rec_mobile) as mobile,
                            decode(t1.emp_id,null,t2.email,t1.rec_email) as email
                            from t_cyvatra_sys_sending_custom t left join t_cyvatra_sys_emp_send_info t1 on t.emp_id=t1.emp_id
                            left join t_mdm_org_employee t2 on t.emp_id=t2.emp_id
                            where t.sending_link_id=:MODULE_ID");

            IDictionary<string, string> dicparam = new Dictionary<string, string>();
            dicparam["MODULE_ID"] = dic["MODULE_ID"];
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), dicparam);
            return dt;
        }
        /// <summary>
        /// Deletes a custom list and its bill relations in one transaction opened here.
        /// </summary>
        public void DeleteModule(IDictionary<string, object> dic)
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append(@"delete from t_cyvatra_sys_sending_custom t where t.sending_link_id=:MODULE_ID ");

                IDictionary<string, string> dic1 = dic.DicFilterToNew(@"MODULE_ID",false);
                int n = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dic1, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                sql.Clear();
                sql.Append(@"delete from t_cyvatra_sys_sendding_rel t where t.module_id=:MODULE_ID");
                n = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dic1, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                tran.Commit();
            }
            catch (Exception)
            {
                tran.Rollback();
                // Any failure, including a missing key, is rolled back and reported as
                // ConcurrencyException, and the original exception is dropped.
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// Links a bill to a list and form through a merge keyed on bill_no, so each bill keeps at
        /// most one relation row. A second call for the same bill moves it to the new MODULE_ID and
        /// FORM_ID.
        /// </summary>
        public void UpdateBillModuleInfo(IDictionary<string, object> dic)
        {
            int count = 0;
            // An empty MODULE_ID skips the merge, leaving count at 0, so the check below throws
            // ConcurrencyException. A blank MODULE_ID is therefore rejected rather than ignored.
            if(dic["MODULE_ID"].ToString() != string.Empty)
            {
                StringBuilder sql = new StringBuilder();
                sql.Append(@"merge into t_cyvatra_sys_sendding_rel t
                            using(select :BILL_NO as BILLNO,:MODULE_ID as MODULEID,:FORM_ID as FORMID from dual)t1
                            on (t.bill_no=t1.BILLNO)
                            WHEN MATCHED THEN
                                 UPDATE SET T.MODULE_ID = T1.MODULEID,T.FORM_ID=T1.FORMID
                            WHEN NOT MATCHED THEN 
                               insert(MODULE_REL_ID,BILL_NO,MODULE_ID,FORM_ID,CREATOR,MODIFIER)
                               values(sys_guid(),t1.BILLNO,t1.MODULEID,t1.FORMID,:EMP_ID,:EMP_ID)");
                IDictionary<string, string> cusDic = dic.DicFilterToNew(@"BILL_NO,MODULE_ID,FORM_ID,EMP_ID", false);
                count = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), cusDic, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            }
            
            if (count == 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// Records or refreshes a run history entry keyed on TITLE, IP, USER_NAME and DLR, storing
        /// BEGIN_DATE and END_DATE in attribute4 and attribute5. An existing entry is updated and a
        /// new one is inserted.
        /// </summary>
        public void WriteUncertifyMsg(IDictionary<string, object> dic)
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            IDictionary<string, string> dicp = new Dictionary<string, string>();
            StringBuilder sql = new StringBuilder(); 
            try
            {
                sql.Clear();
                // The count query runs through the plain query call rather than the transaction,
                // so two concurrent calls with the same key can both count 0 and both insert.
                sql.Append(@"select count(1) from t_cyvatra_running_his t where t.exec_method=:TITLE and t.attribute1 =:IP
                            and t.attribute2=:USER_NAME and t.attribute3=:DLR ");
                dicp["TITLE"] = dic["TITLE"].ToString();
                dicp["IP"] = dic["IP"].ToString();
                dicp["USER_NAME"] = dic["USER_NAME"].ToString();
                dicp["DLR"] = dic["DLR"].ToString();
                DataTable dtt = DBVairable.QueryDataByVairable(sql.ToString(), dicp);

                // The dates are added only after the count query so that it binds just the four
                // key values. The write below uses all six.
                dicp["BEGIN_DATE"] = dic["BEGIN_DATE"].ToString();
                dicp["END_DATE"] = dic["END_DATE"].ToString();
                // count(1) always returns one row. Any non-zero count, for example 2 duplicate
                // entries, takes the update path, which then changes every matching row.
                if (dtt.Rows[0][0].ToString() != "0")
                {
                    sql.Clear();
                    sql.Append(@"update t_cyvatra_running_his t set t.attribute4=:BEGIN_DATE,t.attribute5=:END_DATE
                                where t.exec_method=:TITLE and t.attribute1 =:IP and t.attribute2=:USER_NAME and t.attribute3=:DLR");
                }
                else
                {
                    sql.Clear();
                    sql.Append(@" insert into t_cyvatra_running_his(running_his_id,exec_method,attribute1,attribute2,attribute3,attribute4,attribute5,creator)
                              values(sys_guid(),:TITLE,:IP,:USER_NAME,:DLR,:BEGIN_DATE,:END_DATE,:USER_NAME)");
                }
                int n = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicp, null, tran);
                tran.Commit();
            }
            catch (Exception ex)
            {
                // Errors are rolled back and not rethrown, so the caller cannot tell a failed
                // write from a successful one.
                tran.Rollback();
            }
        }

        /// <summary>
        /// Reports one row per user name from the run history, showing dealer, org name, employee
        /// name, certificate dates and a yes/no validation flag. Before querying, it deletes the
        /// '证书未认证' rows of users who also have a '证书已认证' row.
        /// </summary>
        public DataTable GetCertifyMsg(IDictionary<string, string> dic)
        {
            StringBuilder sql = new StringBuilder();
            DataTable dt = new DataTable();
            try
            {
                // This delete runs on every call and commits on its own, so even a read changes
                // the table. After it runs, each user's flag comes only from the certified rows.
                sql.Append(@"delete from t_cyvatra_running_his t where t.attribute2 in 
                                (select t1.attribute2 from t_cyvatra_running_his t1 where t1.exec_method='证书已认证') and t.exec_method='证书未认证'");

                IDictionary<string, string> dic1 = new Dictionary<string, string>();
                int n = DBVairable.UpdateDataByVairable(sql.ToString(), dic1);
               sql.Clear();
               // beginTime and endTime are aggregate aliases, so date filters can only be applied
               // in an outer query that wraps the grouped one. The wrapper is opened here and
               // closed below.
               if (dic.ContainsKey("BEGIN_DATE") || dic.ContainsKey("END_DATE"))
               {
                   sql.Append(" SELECT * FROM (  ");
               }

                sql.Append(@"select comp.username,max(comp.dlr) as dlr_code,max(comp.org_name) as dlr_name,max(comp.emp_name) as emp_name,
                                max(comp.companyid) as company_id,TO_DATE(max(comp.begintime),'YYYY-MM-DD') as beginTime,TO_DATE(max(comp.endtime),'YYYY-MM-DD') as endTime,
                                max(comp.valiFlag) as valiFlag  from (
                                select t.attribute2 as userName,t.attribute3 as DLR, decode (t2.companyid,'HOST',t2.org_name,t3.dlr_short_name) as org_name,
                                t2.companyid,t.attribute4 as beginTime,t.attribute5 as endTime,t1.emp_name,decode(t.exec_method,'证书已认证','是','证书未认证','否') as valiFlag  
                                from t_cyvatra_running_his t left join t_eap_sys_user t1 on t.attribute2=t1.user_name
                                left join t_mdm_org_relation_real t2 on t1.org_id=t2.org_tree_id
                                left join t_mdm_org_dlr t3 on t.attribute3= t3.dlr_code
                                where 1=1 ");
                IDictionary<string, string> dic2 = new Dictionary<string, string>();
                if (dic.ContainsKey("VALIDATE"))
                {
                    if (dic["VALIDATE"] == "1")
                        sql.Append(" and  t.exec_method='证书已认证' ");
                    else if (dic["VALIDATE"] == "2")
                        sql.Append(" and  t.exec_method='证书未认证' ");
                }
                if (dic.ContainsKey("ORG_TYPE"))
                {
                    if (dic["ORG_TYPE"] == "1")
                    {
                        sql.Append(" and t2.companyid ='HOST'");
                    }
                    else if (dic["ORG_TYPE"] == "2")
                    {
                        sql.Append(" and t2.companyid !='HOST'");
                    }
                }
                // ORG_ID limits the results to those dealers only when ORG_TYPE is "2". For any
                // other ORG_TYPE it is ignored.
                if (dic.ContainsKey("ORG_ID") && dic["ORG_ID"] != string.Empty)
                {
                    if (dic["ORG_TYPE"] == "2"){
                        sql.Append(" and t3.dlr_id in (select a.column_value as dlr_id from table(STR2VARLIST(:DLR_LIST)) a) ");
                        dic2["DLR_LIST"] = dic["ORG_ID"];
                    }
                }
                if (dic.ContainsKey("USER_NAME"))
                {
                    sql.Append(" and t1.emp_name like :USER_NAME");
                    dic2["USER_NAME"] = "%" + dic["USER_NAME"] + "%";
                }
                // Grouping by username merges all of a user's history rows. max() then picks one
                // value per column, and valiFlag sorts '否' and '是' as text.
                sql.Append(") comp group by comp.username order by valiFlag,dlr_code,beginTime,endTime");
                if (dic.ContainsKey("BEGIN_DATE") || dic.ContainsKey("END_DATE"))
                {
                    sql.Append("    ) TT WHERE 1=1 ");
                    if (dic.ContainsKey("BEGIN_DATE"))
                    {
                        sql.Append(" AND TT.beginTime >= TO_DATE(:BEGIN_DATE,'YYYY-MM-DD') ");
                        dic2["BEGIN_DATE"] = dic["BEGIN_DATE"];
                    }
                    if (dic.ContainsKey("END_DATE"))
                    {
                        sql.Append(" AND TT.endTime <= TO_DATE(:END_DATE,'YYYY-MM-DD') ");
                        dic2["END_DATE"] = dic["END_DATE"];
                    }
                }

                // The query is sent through the read-only query call with "sdpdbread" as its last
                // argument, while the delete above used the ordinary update call.
                dt = DBVairable.QueryDataByVairableFromRO(sql.ToString(), dic2, null, "sdpdbread"); 
            }
            catch (Exception ex)
            {

            }
            // Any exception, whether from the delete, a missing ORG_TYPE key or the query, is
            // caught silently, and the empty table created at the start is returned.
            return dt;
        }
    }
}
