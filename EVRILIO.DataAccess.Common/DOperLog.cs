/*
 * Runs reporting queries and writes for an operation-log table, its detail table, a
 * version-announcement table and several organisation tables joined to them. Each method builds
 * its own SQL text and parameter set from the caller's dictionary or DataTable. The SQL goes out
 * through one of two helpers: DBVairable with a name-to-value dictionary, or SqlQueryParser, where
 * fragments are appended in order and then run through Query (a DataTable) or QueryPage (a
 * dictionary result). The class has no fields, so calls share no state. The two batch writers open
 * a transaction on Gateway.Default and either commit the whole batch or roll it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common
{
    public class DOperLog
    {
        /// <summary>
        /// 操作系统日志按天查询
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>       
        public System.Data.DataTable GetOperLogCount(IDictionary<string, object> dic)
        {
            // The SQL text stays empty unless QUERY_TYPE is exactly "0", "1" or "2". Any other
            // value still reaches the query call with an empty string. The key must be present, or
            // the indexer throws before any SQL is built.
            StringBuilder sbSql = new StringBuilder();
            if (dic["QUERY_TYPE"].ToString() == "0")
            {
                // Daily counts run from midnight on the same day of the previous month to midnight
                // tomorrow. For example, if today is the 15th, the window opens at 00:00 on the
                // 15th of last month and closes at 00:00 on the 16th of this month. Column x is
                // the day string and num is the row count.
                sbSql.Append(@" select to_char(t.created_date, 'yyyy-mm-dd') as x, count(1) num
                              from t_cyvatra_running_log t
                             where 1 = 1
                               and t.created_date >= add_months(TRUNC(SYSDATE, 'DD'), -1)
                               and t.created_date <= TRUNC(SYSDATE, 'DD') + 1
                             group by to_char(t.created_date, 'yyyy-mm-dd')
                             order by to_char(t.created_date, 'yyyy-mm-dd') ");
            }
            else if (dic["QUERY_TYPE"].ToString() == "1")
            {//按月
                // Monthly counts cover the year of SYSDATE and the year of SYSDATE minus 365 days.
                // Grouping and ordering both use the 'yyyy-mm' string, so the months sort in time
                // order.
                sbSql.Append(@" select to_char(t.created_date, 'yyyy-mm') as x, count(1) num
                               from t_cyvatra_running_log t
                              where 1 = 1
                                and to_char(t.created_date, 'yyyy') IN
                                    (to_char(sysdate, 'yyyy'), to_char(sysdate - 365, 'yyyy'))
                              group by to_char(t.created_date, 'yyyy-mm')
                              order by to_char(t.created_date, 'yyyy-mm') ");
            }
            else if (dic["QUERY_TYPE"].ToString() == "2")
            {//按年
                // Yearly counts have no date filter, so every row in the table is counted under
                // its four-digit year.
                sbSql.Append(@" select to_char(t.created_date, 'yyyy') as x, count(1) num
                              from t_cyvatra_running_log t
                             where 1 = 1
                             group by to_char(t.created_date, 'yyyy')
                             order by to_char(t.created_date, 'yyyy') ");
            }

            // The SQL above has no placeholders, so an empty parameter dictionary is passed. The
            // third argument is read from the caller's UNIQUE_FLAG entry, which must be present.
            IDictionary<string, string> dicPara = new Dictionary<string, string>();


            //查询结果
            DataTable dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dicPara, dic[StaticConstant.UNIQUE_FLAG].ToString());

            //返回
            return dt;
        }
        /// <summary>
        /// 分页查询操作日志【超时】
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>       
        public IDictionary<string, object> GetOperLogInfo(IDictionary<string, string> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The inner join to t_eap_sys_user drops log rows whose creator has no matching
            // user_name. The 'xtadmin' label from decode therefore appears only when that user row
            // exists. The organisation is left-joined, so org_name may be null. exec_time is
            // attribute1 divided by 1000, with null read as 0. Only rows with exec_result '1' are
            // kept.
            sqlQuery.Sql(
               @"select t.running_id,
                               t.running_no,
                               to_char(t.exec_start_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_start_time,
                               to_char(t.exec_end_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_end_time,
                               t.exec_exception as content,
                               t.remark,
                               t.creator as user_name,
                               nvl(t.attribute1,0)/1000 as exec_time,
                               t.attribute2 as ip_addr,
                               t.attribute3,
                               t.attribute4,
                               t.attribute5,
                               decode(t.creator, 'xtadmin', '系统超级管理员', u.emp_name) as emp_name,
                               r.org_name
                          from t_cyvatra_running_log t
                             inner join t_eap_sys_user u
                                on t.creator = u.user_name
                              left join t_eap_sys_organization_real r
                                on u.org_id = r.org_realation_id
                         where t.exec_result = '1' ");
            // BEGIN_DATE is parsed with the 'yyyy-mm-dd hh24:mi:ss' mask and compared strictly, so
            // a row starting exactly at that instant is excluded.
            sqlQuery.Sql("BEGIN_DATE", " and t.exec_start_time > to_date(@BEGIN_DATE, 'yyyy-mm-dd hh24:mi:ss')", DbDataType.VarChar);
            // Adding 1 to the parsed END_DATE moves the bound one day later. A date-only value
            // such as the 10th at 00:00 therefore lets in runs that end any time up to midnight
            // before the 11th.
            sqlQuery.Sql("END_DATE", " and t.exec_end_time < to_date(@END_DATE, 'yyyy-mm-dd hh24:mi:ss')+1", DbDataType.VarChar);
            sqlQuery.Like("QUERY_USER_NAME", " AND t.creator LIKE @QUERY_USER_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_IP_ADDR", " AND t.attribute2 LIKE @QUERY_IP_ADDR", PercentSignStyle.AfterOnly);
            // SECOND_NUM is compared in the same unit as exec_time. For example, attribute1 = 4500
            // gives 4.5, which passes SECOND_NUM = 3 but not 5.
            sqlQuery.Sql("SECOND_NUM", " and nvl(t.attribute1, 0) / 1000>@SECOND_NUM", DbDataType.VarChar);
            sqlQuery.Like("QUERY_ORG_NAME", " AND r.org_name LIKE @QUERY_ORG_NAME", PercentSignStyle.AfterOnly);
            // The ordering clause is appended after every filter fragment, so any new filter has
            // to be added above this call to stay inside the WHERE clause.
            sqlQuery.Sql(" order by t.exec_start_time desc");
            //查询结果

            return sqlQuery.QueryPage(dic);
        }
        /// <summary>
        /// 查询操作日志【导出】
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>       
        public System.Data.DataTable GetALLOperLogInfo(IDictionary<string, string> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Uses the same SQL and filters as GetOperLogInfo but runs Query, which returns a
            // DataTable instead of the paged dictionary. Changes to one query need copying to the
            // other so exports match the screen.
            sqlQuery.Sql(
               @"select t.running_id,
                               t.running_no,
                               to_char(t.exec_start_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_start_time,
                               to_char(t.exec_end_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_end_time,
                               t.exec_exception as content,
                               t.remark,
                               t.creator as user_name,
                               nvl(t.attribute1,0)/1000 as exec_time,
                               t.attribute2 as ip_addr,
                               t.attribute3,
                               t.attribute4,
                               t.attribute5,
                               decode(t.creator, 'xtadmin', '系统超级管理员', u.emp_name) as emp_name,
                               r.org_name
                          from t_cyvatra_running_log t
                             inner join t_eap_sys_user u
                                on t.creator = u.user_name
                              left join t_eap_sys_organization_real r
                                on u.org_id = r.org_realation_id
                         where t.exec_result = '1' ");
            sqlQuery.Sql("BEGIN_DATE", " and t.exec_start_time > to_date(@BEGIN_DATE, 'yyyy-mm-dd hh24:mi:ss')", DbDataType.VarChar);
            sqlQuery.Sql("END_DATE", " and t.exec_end_time < to_date(@END_DATE, 'yyyy-mm-dd hh24:mi:ss')+1", DbDataType.VarChar);
            sqlQuery.Like("QUERY_USER_NAME", " AND t.creator LIKE @QUERY_USER_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_IP_ADDR", " AND t.attribute2 LIKE @QUERY_IP_ADDR", PercentSignStyle.AfterOnly);
            sqlQuery.Sql("SECOND_NUM", " and nvl(t.attribute1, 0) / 1000>@SECOND_NUM", DbDataType.VarChar);
            sqlQuery.Like("QUERY_ORG_NAME", " AND r.org_name LIKE @QUERY_ORG_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Sql(" order by t.exec_start_time desc");
            //查询结果

            return sqlQuery.Query(dic);
        }
        /// <summary>
        /// 查询超时操作日志详情
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>       
        public System.Data.DataTable GetOperLogDetail(IDictionary<string, string> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Reads the detail table rather than the header. dbms_lob.SUBSTR takes characters 1 to
            // 3000 of the exec_info LOB, so longer content comes back cut at 3000. remark is
            // returned under the alias type.
            sqlQuery.Sql(
               @"select t.running_no,
                           to_char(t.exec_start_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_start_time,
                           to_char(t.exec_end_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_end_time,
                           dbms_lob.SUBSTR(t.exec_info, 3000, 1) as content,
                           nvl(t.attribute1,0)/1000 as exec_time,
                           t.remark as type,
                           t.creator
                      from t_cyvatra_running_log_d t
                     where 1 = 1");
            // RUNNING_NO ties detail rows to a header row's running_no from GetOperLogInfo.
            // Results are ordered newest first.
            sqlQuery.Sql("RUNNING_NO", " and t.running_no = @RUNNING_NO", DbDataType.VarChar);
            sqlQuery.Sql(" order by t.exec_start_time desc");

            return sqlQuery.Query(dic);
        }
        /// <summary>
        /// 查询系统超时SQL
        /// </summary> 
        /// <param name="dic"></param>
        /// <returns></returns>  
        public IDictionary<string, object> QuerySysSqlExecInfo(IDictionary<string, string> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Each detail row is paired with its header through RUNNING_NO. A detail row whose
            // running_no has several header rows appears once per header. Only detail rows with
            // ATTRIBUTE3 = '1' are kept, and the header's exec_exception is returned as OPER_INFO.
            sqlQuery.Sql(
               @"SELECT to_char(t.exec_start_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_start_time,
                               to_char(t.exec_end_time, 'yyyy-mm-dd hh24:mi:ss.ff') as exec_end_time,
                           T.EXEC_INFO,
                           NVL(T.ATTRIBUTE1,0)/1000 AS EXEC_TIME,
                           A.EXEC_EXCEPTION AS OPER_INFO
                      FROM T_CYVATRA_RUNNING_LOG_D T
                     INNER JOIN T_CYVATRA_RUNNING_LOG A
                        ON T.RUNNING_NO = A.RUNNING_NO
                     WHERE T.ATTRIBUTE3 = '1'");
            sqlQuery.Sql("BEGIN_DATE", " and t.exec_start_time > to_date(@BEGIN_DATE, 'yyyy-mm-dd hh24:mi:ss')", DbDataType.VarChar);
            // Unlike GetOperLogInfo, END_DATE has no +1 here and uses <=. A date-only value
            // therefore stops at 00:00 of that day, and a full time such as 23:59:59 is needed to
            // include the whole day.
            sqlQuery.Sql("END_DATE", " and t.exec_end_time <= to_date(@END_DATE, 'yyyy-mm-dd hh24:mi:ss')", DbDataType.VarChar);
            sqlQuery.Sql("SECOND_NUM", " and nvl(t.attribute1, 0) / 1000>@SECOND_NUM", DbDataType.VarChar);
            // Sorting by to_number(ATTRIBUTE1) descending lists the longest runs first. This
            // requires ATTRIBUTE1 to hold numeric text. In Oracle, nulls sort first under DESC.
            sqlQuery.Sql(" order by to_number(T.ATTRIBUTE1) desc");
            return sqlQuery.QueryPage(dic);
        }
        /// <summary>
        /// 记录界面打开日志[调用外部数据库存储日志]
        /// </summary> 
        /// <param name="dic"></param>
        /// <returns></returns>  
        public Int32 WriteCocOpenScreenLog(IDictionary<string, string> dic)
        {
            // iRows stays 0 unless the insert call returns normally, so 0 means either nothing
            // inserted or a failure.
            Int32 iRows = 0;
            IDictionary<string, string> p = null;
            // Only LOG_CODE, LOG_NAME and LOG_DESC are taken from the caller for binding.
            // LOG_FLAG, CREATOR and both times are fixed in the SQL, with BEG_TIME and END_TIME
            // both set to SYSDATE.
            p = dic.DicFilterToNew("LOG_CODE,LOG_NAME,LOG_DESC");
            // The format string has no placeholders, so string.Format returns the text unchanged.
            // LOG_ID comes from SEQ_CS_DB_LOG.NEXTVAL.
            string sqlStr = string.Format(@"INSERT INTO T_CS_DB_LOG
                                                (LOG_ID,
                                                 LOG_CODE,
                                                 LOG_NAME,
                                                 LOG_DESC,
                                                 LOG_FLAG,
                                                 CREATOR,
                                                 BEG_TIME,
                                                 END_TIME)
                                              VALUES
                                                (SEQ_CS_DB_LOG.NEXTVAL,
                                                 @LOG_CODE,
                                                 @LOG_NAME,
                                                 @LOG_DESC,
                                                 '1',
                                                 'SYS',
                                                 SYSDATE,
                                                 SYSDATE)");

            // The UNIQUE_FLAG lookup sits inside the try block, so a missing key is swallowed
            // along with any database error, and the method returns 0 instead of throwing.
            try
            {
                //执行SQL且返回影响行数
                iRows = DBVairable.UpdateDataByVairable(sqlStr, p, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            catch
            {
            }

            return iRows;
        }
        /// <summary>
        /// 保存版本发布信息
        /// </summary>       
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveVersionAnnouncement(IDictionary<string, string> dic)
        {
            int rows = 0;
            StringBuilder strSql = new StringBuilder();
            // MODULE is stored in belong_module, MENU in Attribute1 and MODULE_NAME in Attribute2.
            // GetVersionAnnouncement reads the columns back under those names, and GetRepeatItems
            // compares them. unique_id comes from sys_guid(), and creator and modifier are fixed
            // to '1'.
            strSql.Append(@"insert into t_cyvatra_version_annoucement(unique_id,version_no,content_before,content_after,belong_module,Attribute1,Attribute2,creator,modifier)
                            values(sys_guid(),:VERSION_NO,:CONTENT_BEFORE,:CONTENT_AFTER,:MODULE,:MENU,:MODULE_NAME,'1','1')");

            // The six keys in this list must match the :NAME placeholders above. A placeholder
            // without a matching entry has no value to bind.
            IDictionary<string, string> param = dic.DicFilterToNew("VERSION_NO,CONTENT_BEFORE,CONTENT_AFTER,MODULE,MENU,MODULE_NAME");
            //执行SQL
            rows = DBVairable.UpdateDataByVairable(strSql.ToString(), param);
            // Returns the affected-row count from the single insert, or lets any database
            // exception propagate, since this method has no try block.
            return rows;
        }
        /// <summary>
        /// 获取版本发布信息
        /// </summary>       
        /// <param name="dic"></param>
        /// <returns></returns>
        public System.Data.DataTable GetVersionAnnouncement(IDictionary<string, string> dic)
        {
            // The empty DataTable is replaced by the query result before it is returned.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.unique_id,t.version_no,t.content_before,t.content_after,t.belong_module,t.attribute1 as menu,t.belong_module as module,t.attribute2 as module_name,
                            t.last_updated_date as pub_date,t.remark
                            from t_cyvatra_version_annoucement t 
                            where 1=1 ");

            IDictionary<string, string> param = new Dictionary<string, string>();
            // Each filter is added only when its key exists. A key present with an empty value
            // still adds the condition; for VERSION_NO and MENU this becomes LIKE '%%', which
            // matches every non-null value.
            if (dic.ContainsKey("VERSION_NO"))
            {
                strSql.Append(" and t.version_no like :VERSION_NO");
                // The value is wrapped in % on both sides, so "2.1" matches any version_no
                // containing "2.1" anywhere.
                param["VERSION_NO"] = "%" + dic["VERSION_NO"] + "%";
            }
            if (dic.ContainsKey("MENU"))
            {
                strSql.Append(" and t.attribute1 like :MENU");
                param["MENU"] = "%" + dic["MENU"] + "%";
            }
            // MODULE and MODULE_NAME are exact matches, unlike the two LIKE filters above.
            if (dic.ContainsKey("MODULE"))
            {
                strSql.Append(" and t.belong_module = :MODULE");
                param["MODULE"] = dic["MODULE"];
            }
            if (dic.ContainsKey("MODULE_NAME"))
            {
                strSql.Append(" and t.attribute2 = :MODULE_NAME");
                param["MODULE_NAME"] = dic["MODULE_NAME"];
            }
            if (dic.ContainsKey("BEGIN_DATE"))
            {
                // BEGIN_DATE must be in 'YYYY-MM-DD' format. It parses to midnight and is compared
                // strictly, so rows updated exactly at 00:00 that day are excluded.
                strSql.Append(" and t.last_updated_date > TO_DATE(:BEGIN_DATE,'YYYY-MM-DD')");
                param["BEGIN_DATE"] = dic["BEGIN_DATE"];
            }
            if (dic.ContainsKey("END_DATE"))
            {
                // END_DATE parses to 00:00 of the given day and uses <=, so a row last updated at
                // 09:00 on that day falls outside the range.
                strSql.Append(" and t.last_updated_date <= TO_DATE(:END_DATE,'YYYY-MM-DD')");
                param["END_DATE"] = dic["END_DATE"];
            }
            // Sorting uses created_date, while the date filters and pub_date use
            // last_updated_date.
            strSql.Append(" order by t.created_date desc,t.version_no desc,t.attribute2 desc");
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), param);
            return dt;
        }
        /// <summary>
        /// 获取重复数据行
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataTable GetRepeatItems(DataTable dt)
        {
            // Checks each input row against the table and returns the zero-based indexes of rows
            // that already exist. Duplicates within the input table itself are not compared with
            // each other.
            StringBuilder strSql = new StringBuilder();
            //记录重复行索引
            DataTable dtView = new DataTable();
            // The single column, named COUNT, holds each matching row index as a string, not a
            // count.
            dtView.Columns.Add("COUNT");
            // All six columns must match for a row to count as a repeat. Under Oracle an empty
            // string binds as NULL, and = NULL is never true, so an input row with any empty field
            // is never reported.
            strSql.Append("select count(1) from t_cyvatra_version_annoucement t where t.version_no=:VERSION_NO and " +
                            "t.content_before=:CONTENT_BEFORE and t.content_after=:CONTENT_AFTER and t.belong_module=:MODULE " +
                            "and t.Attribute1=:MENU and t.Attribute2=:MODULE_NAME");
            // One count query runs per input row. The input needs the columns VERSION_NO,
            // CONTENT_BEFORE, CONTENT_AFTER, MODULE, MENU and MODULE_NAME, or the row indexer
            // throws.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param["VERSION_NO"] = dt.Rows[i]["VERSION_NO"].ToString();
                param["CONTENT_BEFORE"] = dt.Rows[i]["CONTENT_BEFORE"].ToString();
                param["CONTENT_AFTER"] = dt.Rows[i]["CONTENT_AFTER"].ToString();
                param["MODULE"] = dt.Rows[i]["MODULE"].ToString();
                param["MENU"] = dt.Rows[i]["MENU"].ToString();
                param["MODULE_NAME"] = dt.Rows[i]["MODULE_NAME"].ToString();
                DataTable temp = DBVairable.QueryDataByVairable(strSql.ToString(), param);              
                // For example, if input rows 0 and 2 already exist in the table and row 1 does
                // not, the result holds "0" and "2".
                if (int.Parse(temp.Rows[0][0].ToString()) > 0)
                    dtView.Rows.Add(new object[] { i.ToString() });
            }
            return dtView;
        }
        /// <summary>
        /// 批量保存版本发布信息
        /// </summary>       
        /// <param name="dt"></param>
        /// <returns></returns>
        public int SaveVersionAnnouncPatch(DataTable dt)
        {
            int rows = 0;
            // All inserts share this one transaction, so the batch is committed or rolled back as
            // a whole.
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append(@"insert into t_cyvatra_version_annoucement(unique_id,version_no,content_before,content_after,belong_module,Attribute1,Attribute2,creator,modifier,remark)
                            values(sys_guid(),:VERSION_NO,:CONTENT_BEFORE,:CONTENT_AFTER,:MODULE,:MENU,:MODULE_NAME,'1','1',:REMARK)");
                // Each row needs the same six columns GetRepeatItems reads plus REMARK. A missing
                // column throws inside the try block and rolls the whole batch back.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IDictionary<string, string> param = new Dictionary<string, string>();
                    param["VERSION_NO"] = dt.Rows[i]["VERSION_NO"].ToString();
                    param["CONTENT_BEFORE"] = dt.Rows[i]["CONTENT_BEFORE"].ToString();
                    param["CONTENT_AFTER"] = dt.Rows[i]["CONTENT_AFTER"].ToString();
                    param["MODULE"] = dt.Rows[i]["MODULE"].ToString();
                    param["MENU"] = dt.Rows[i]["MENU"].ToString();
                    param["MODULE_NAME"] = dt.Rows[i]["MODULE_NAME"].ToString();
                    // rows is overwritten on each pass, so after the commit it holds the count
                    // from the final insert rather than a total. An empty table commits nothing
                    // and returns 0.
                    param["REMARK"] = dt.Rows[i]["REMARK"].ToString();
                    //执行SQL
                    rows = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), param, null, trans);
                }

                // Commit comes only after every row is inserted; until then no row from this batch
                // is saved.
                trans.Commit();
                return rows;
            }
            catch (Exception)
            {
                // Any exception, including a bad column name, undoes every insert made so far in
                // this batch and returns 0.
                trans.Rollback();
                return 0;
            }
            
        }
        /// <summary>
        /// 批量删除版本发布信息
        /// </summary>       
        /// <param name="dt"></param>
        /// <returns></returns>
        public int DeleteVerAnnouncement(DataTable dt)
        {
            int rows = 0;
            StringBuilder strSql = new StringBuilder();
            // Deletes run in one transaction, so a failure on any row restores every row deleted
            // earlier in the loop.
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The builder is cleared and refilled with the same statement on every pass,
                    // so the text sent never grows.
                    strSql.Clear();
                    strSql.Append("delete from t_cyvatra_version_annoucement t where t.unique_id=:UNIQUE_ID");
                    IDictionary<string, string> param = new Dictionary<string, string>();
                    // The key comes from the input column ID, not UNIQUE_ID. For example, three
                    // IDs where one no longer exists sum to 2 affected rows.
                    param["UNIQUE_ID"] = dt.Rows[i]["ID"].ToString();                  
                    //执行SQL
                    rows += DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), param, null, trans);
                }
                // rows holds the running total of deleted rows, and is returned only if the commit
                // succeeds.
                trans.Commit();
            }
            catch
            {
                // After a rollback nothing was deleted, so the count is reset to 0 rather than
                // returning the partial sum.
                trans.Rollback();
                rows = 0;
            }            
            return rows;
        }
        /// <summary>
        /// 分页查询操作记录
        /// </summary>       
        /// <param name="dic"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryUserList(IDictionary<string, object> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The inline view XX lists each distinct METHOD_USER from the log, so only accounts
            // whose login name appears in the log are returned. P is left-joined to E, the table
            // just before it; E must stay last in the comma list so the ON clause can only refer
            // to tables inside that join. DECODE maps COMP_TYPE 'D' and 'P' to fixed labels and
            // any other value to a third label.
            sqlQuery.Sql(@"SELECT D.COMP_TYPE,D.DLR_ID,D.DLR_CODE,
                           DECODE(D.COMP_TYPE, 'D', '专营店', 'P', '厂商', '其他') AS ORG_TYPE_NAME,
                           D.DLR_SHORT_NAME AS ORG_NAME,
                           A.LOGIN_NAME AS USER_NAME,
                           E.EMP_NAME,
                           A.LOGIN_ID,
                           E.EMP_ID,
                           E.DEPT_ID,
                           P.DEPT_NAME
                      FROM MDM.T_MDM_ORG_DLR D,
                             MDM.T_MDM_ORG_ACCOUNT A,
                           (SELECT DISTINCT L.METHOD_USER FROM CYVATRA.T_CYVATRA_RUNNING_LOG L) XX,
                           MDM.T_MDM_ORG_EMPLOYEE E
                    LEFT JOIN MDM.T_MDM_ORG_DEPT P ON E.DEPT_ID=P.DEPT_ID
                     WHERE E.DLR_ID = D.DLR_ID
                       AND E.EMP_ID = A.EMP_ID
                       AND XX.METHOD_USER = A.LOGIN_NAME ");
            // These filters are appended in order after the base WHERE clause, and the ORDER BY
            // below has to stay after them.
            sqlQuery.Like("QUERY_ORG_NAME", " AND D.DLR_SHORT_NAME LIKE @QUERY_ORG_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Sql("QUERY_ORG_TYPE", " AND D.COMP_TYPE = @QUERY_ORG_TYPE", DbDataType.VarChar);
            sqlQuery.Like("QUERY_USER_NAME", " AND A.LOGIN_NAME LIKE @QUERY_USER_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_EMP_NAME", " AND E.EMP_NAME LIKE @QUERY_EMP_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_DEPT_NAME", " AND P.DEPT_NAME LIKE @QUERY_DEPT_NAME", PercentSignStyle.AfterOnly);
            // Ordering places COMP_TYPE 'P' before 'D', then sorts by dealer code and login name.
            sqlQuery.Sql(@" ORDER BY D.COMP_TYPE DESC,D.DLR_CODE ASC,A.LOGIN_NAME ASC");
            return sqlQuery.QueryPage(dic);
        }

        /// <summary>
        /// 分页查询操作记录 用于人员管理
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryUserList2(IDictionary<string, object> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Here XX is grouped by METHOD_USER and ATTRIBUTE2 together. A user who appears in the
            // log from two IP addresses therefore gives two rows, each with its own IP_ADR and the
            // latest CREATED_DATE for that address.
            sqlQuery.Sql(@"SELECT D.COMP_TYPE,
                               D.DLR_ID,
                               D.DLR_CODE,
                               DECODE(D.COMP_TYPE, 'D', '专营店', 'P', '厂商', '其他') AS ORG_TYPE_NAME,
                               D.DLR_SHORT_NAME AS ORG_NAME,
                               A.LOGIN_NAME AS USER_NAME,
                               E.EMP_NAME,
                               A.LOGIN_ID,
                               E.EMP_ID,
                               E.DEPT_ID,
                               P.DEPT_NAME,
                               XX.IP_ADR,
                               XX.LAST_OPDATE
                          FROM MDM.T_MDM_ORG_DLR D,
                               MDM.T_MDM_ORG_ACCOUNT A,
                               (SELECT L.METHOD_USER,
                                       L.ATTRIBUTE2 AS IP_ADR,
                                       TO_CHAR(MAX(L.CREATED_DATE), 'yyyy-mm-dd hh24:mi:ss') AS LAST_OPDATE
                                  FROM CYVATRA.T_CYVATRA_RUNNING_LOG L
                                 GROUP BY L.METHOD_USER, L.ATTRIBUTE2) XX,
                               MDM.T_MDM_ORG_EMPLOYEE E
                          LEFT JOIN MDM.T_MDM_ORG_DEPT P
                            ON E.DEPT_ID = P.DEPT_ID
                         WHERE E.DLR_ID = D.DLR_ID
                           AND E.EMP_ID = A.EMP_ID
                           AND XX.METHOD_USER = A.LOGIN_NAME ");
            //==============用于公司人员基本信息查询功能的修改==========
            if (dic.ContainsKey("QUERY_EMP_ID") && dic["QUERY_EMP_ID"].ToString()!="")
            {
                // A non-empty QUERY_EMP_ID replaces all other filters, so organisation, user,
                // employee and department conditions are ignored in that case.
                sqlQuery.Sql("QUERY_EMP_ID", " AND E.EMP_ID = @QUERY_EMP_ID", DbDataType.VarChar);
            }
            else
            {
                //========================================================
                sqlQuery.Like("QUERY_ORG_NAME", " AND D.DLR_SHORT_NAME LIKE @QUERY_ORG_NAME", PercentSignStyle.AfterOnly);
                // These are the same filters as in QueryUserList, applied only when no employee id
                // is given.
                sqlQuery.Sql("QUERY_ORG_TYPE", " AND D.COMP_TYPE = @QUERY_ORG_TYPE", DbDataType.VarChar);
                sqlQuery.Like("QUERY_USER_NAME", " AND A.LOGIN_NAME LIKE @QUERY_USER_NAME", PercentSignStyle.AfterOnly);
                sqlQuery.Like("QUERY_EMP_NAME", " AND E.EMP_NAME LIKE @QUERY_EMP_NAME", PercentSignStyle.AfterOnly);
                sqlQuery.Like("QUERY_DEPT_NAME", " AND P.DEPT_NAME LIKE @QUERY_DEPT_NAME", PercentSignStyle.AfterOnly);
            }
            sqlQuery.Sql(@" ORDER BY D.COMP_TYPE DESC,D.DLR_CODE ASC,A.LOGIN_NAME ASC");
            return sqlQuery.QueryPage(dic);
        }
        /// <summary>
        /// 查询操作记录【导出】
        /// </summary>       
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryToExcelUserList(IDictionary<string, object> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Uses the same SQL and filters as QueryUserList but runs Query for a DataTable
            // instead of a paged result. Both need to change together so an export matches the
            // list.
            sqlQuery.Sql(@"SELECT D.COMP_TYPE,D.DLR_ID,D.DLR_CODE,
                           DECODE(D.COMP_TYPE, 'D', '专营店', 'P', '厂商', '其他') AS ORG_TYPE_NAME,
                           D.DLR_SHORT_NAME AS ORG_NAME,
                           A.LOGIN_NAME AS USER_NAME,
                           E.EMP_NAME,
                           A.LOGIN_ID,
                           E.EMP_ID,
                           E.DEPT_ID,
                           P.DEPT_NAME
                      FROM MDM.T_MDM_ORG_DLR D,
                             MDM.T_MDM_ORG_ACCOUNT A,
                           (SELECT DISTINCT L.METHOD_USER FROM CYVATRA.T_CYVATRA_RUNNING_LOG L) XX,
                           MDM.T_MDM_ORG_EMPLOYEE E
                    LEFT JOIN MDM.T_MDM_ORG_DEPT P ON E.DEPT_ID=P.DEPT_ID
                     WHERE E.DLR_ID = D.DLR_ID
                       AND E.EMP_ID = A.EMP_ID
                       AND XX.METHOD_USER = A.LOGIN_NAME ");
            sqlQuery.Like("QUERY_ORG_NAME", " AND D.DLR_SHORT_NAME LIKE @QUERY_ORG_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Sql("QUERY_ORG_TYPE", " AND D.COMP_TYPE = @QUERY_ORG_TYPE", DbDataType.VarChar);
            sqlQuery.Like("QUERY_USER_NAME", " AND A.LOGIN_NAME LIKE @QUERY_USER_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_EMP_NAME", " AND E.EMP_NAME LIKE @QUERY_EMP_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_DEPT_NAME", " AND P.DEPT_NAME LIKE @QUERY_DEPT_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Sql(@" ORDER BY D.COMP_TYPE DESC,D.DLR_CODE ASC,A.LOGIN_NAME ASC");
            return sqlQuery.Query(dic);
        }
        /// <summary>
        /// 查询操作记录 【用于人员管理导出】
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryToExcelUserList2(IDictionary<string, object> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Uses the same SQL as QueryUserList2, so each user can again appear once per IP
            // address.
            sqlQuery.Sql(@"SELECT D.COMP_TYPE,
                               D.DLR_ID,
                               D.DLR_CODE,
                               DECODE(D.COMP_TYPE, 'D', '专营店', 'P', '厂商', '其他') AS ORG_TYPE_NAME,
                               D.DLR_SHORT_NAME AS ORG_NAME,
                               A.LOGIN_NAME AS USER_NAME,
                               E.EMP_NAME,
                               A.LOGIN_ID,
                               E.EMP_ID,
                               E.DEPT_ID,
                               P.DEPT_NAME,
                               XX.IP_ADR,
                               XX.LAST_OPDATE
                          FROM MDM.T_MDM_ORG_DLR D,
                               MDM.T_MDM_ORG_ACCOUNT A,
                               (SELECT L.METHOD_USER,
                                       L.ATTRIBUTE2 AS IP_ADR,
                                       TO_CHAR(MAX(L.CREATED_DATE), 'yyyy-mm-dd hh24:mi:ss') AS LAST_OPDATE
                                  FROM CYVATRA.T_CYVATRA_RUNNING_LOG L
                                 GROUP BY L.METHOD_USER, L.ATTRIBUTE2) XX,
                               MDM.T_MDM_ORG_EMPLOYEE E
                          LEFT JOIN MDM.T_MDM_ORG_DEPT P
                            ON E.DEPT_ID = P.DEPT_ID
                         WHERE E.DLR_ID = D.DLR_ID
                           AND E.EMP_ID = A.EMP_ID
                           AND XX.METHOD_USER = A.LOGIN_NAME ");
            // Adds an exact match on the log user. The remaining filters always apply here, unlike
            // QueryUserList2's choice between QUERY_EMP_ID and the other filters.
            sqlQuery.Sql("QUERY_METHOD_USER", " AND XX.METHOD_USER = @QUERY_METHOD_USER", DbDataType.VarChar);
            sqlQuery.Like("QUERY_ORG_NAME", " AND D.DLR_SHORT_NAME LIKE @QUERY_ORG_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Sql("QUERY_ORG_TYPE", " AND D.COMP_TYPE = @QUERY_ORG_TYPE", DbDataType.VarChar);
            sqlQuery.Like("QUERY_USER_NAME", " AND A.LOGIN_NAME LIKE @QUERY_USER_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_EMP_NAME", " AND E.EMP_NAME LIKE @QUERY_EMP_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Like("QUERY_DEPT_NAME", " AND P.DEPT_NAME LIKE @QUERY_DEPT_NAME", PercentSignStyle.AfterOnly);
            sqlQuery.Sql(@" ORDER BY D.COMP_TYPE DESC,D.DLR_CODE ASC,A.LOGIN_NAME ASC");
            return sqlQuery.Query(dic);
        }
        /// <summary>
        /// 操作记录类别统计
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryOrgTypeCount(IDictionary<string, object> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Counts joined account rows per COMP_TYPE, restricted through XX to login names that
            // appear in the log. The left join to P repeats an employee only if several department
            // rows share one DEPT_ID.
            sqlQuery.Sql(@"SELECT D.COMP_TYPE,
                           DECODE(D.COMP_TYPE, 'D', '专营店', 'P', '厂商', '其他') AS ORG_TYPE_NAME,
                           COUNT(1) AS QTY 
                      FROM MDM.T_MDM_ORG_DLR D,
                             MDM.T_MDM_ORG_ACCOUNT A,
                           (SELECT DISTINCT L.METHOD_USER FROM CYVATRA.T_CYVATRA_RUNNING_LOG L) XX,
                           MDM.T_MDM_ORG_EMPLOYEE E
                    LEFT JOIN MDM.T_MDM_ORG_DEPT P ON E.DEPT_ID=P.DEPT_ID
                     WHERE E.DLR_ID = D.DLR_ID
                       AND E.EMP_ID = A.EMP_ID
                       AND XX.METHOD_USER = A.LOGIN_NAME
                      GROUP BY D.COMP_TYPE ");
            // No keyed fragments are added, so the caller's dictionary adds no filter to this
            // count.
            return sqlQuery.Query(dic);
        }
        /// <summary>
        /// 操作记录按小时统计
        /// </summary>
        /// <returns></returns>
        public DataTable QueryHourOpInfo(IDictionary<string, object> dic)
        {
            //构造查询器
            SqlQueryParser sqlQuery = new SqlQueryParser();            
            // Groups by hour of day alone, so hours from different dates fall together. For
            // example, logs at 09:05 one day and 09:40 another give one row, DAT1 '09' with NU 2.
            // Only rows whose ATTRIBUTE4 matches a menu id, whose METHOD_USER has an account,
            // employee and dealer, and whose ATTRIBUTE1 > 0 are counted.
            sqlQuery.Sql(@"SELECT TO_CHAR(T.CREATED_DATE, 'hh24') AS DAT1, COUNT(1) AS NU
                            FROM CYVATRA.T_CYVATRA_RUNNING_LOG  T,
                                 CYVATRA.T_EAP_SYS_MENU     M,
                                 MDM.T_MDM_ORG_ACCOUNT  A,
                                 MDM.T_MDM_ORG_EMPLOYEE E,
                                 MDM.T_MDM_ORG_DLR      D
                           WHERE T.ATTRIBUTE4 = M.MENU_ID
                             AND T.METHOD_USER = A.LOGIN_NAME
                             AND A.EMP_ID = E.EMP_ID
                             AND E.DLR_ID = D.DLR_ID
                             AND T.ATTRIBUTE1 > 0
                           GROUP BY TO_CHAR(T.CREATED_DATE, 'hh24')
                           ORDER BY TO_CHAR(T.CREATED_DATE, 'hh24') ");
            // Hours with no qualifying rows are absent from the result rather than returned with a
            // count of 0.
            return sqlQuery.Query(dic);
        }
    }
}
