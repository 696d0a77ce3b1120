/*
 * Writes error records into one text file per day under a folder for each dealer code, inserts
 * error and operation rows into database log tables, and records before-and-after audit snapshots
 * for forms that have configuration rows. The audit path starts with GetDataConfigByFormId, which
 * loads a form's configuration. GetOperationType reads the SQL verb and table name, sets
 * operationType to "1", "2" or "3", and, for updates and deletes, reads the current row through
 * GetRowRecord as the before image. Write_Log then reads the after image, pairs old and new values
 * column by column into XML, and inserts that XML into T_PA_DB_LOG_INSPECT. EscapeSql doubles
 * single quotes in every value that is pasted into a SQL string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Web;
using VELTALIX.TEC.Data.Data2;
using System.Configuration;
using VELTALIX.TEC.Public.Common;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Windows.Forms;

namespace EVRILIO.Tools
{

    /// <summary>
    /// 异常日志等写入静态类
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// 记录异常日志
        /// </summary>
        /// <param name="content"></param>
        public static void LogErrorInfo(string content, string DLRCode, string pageName)
        {
            // Any failure is caught and dropped, so the caller never sees a logging error. That
            // includes a missing LogPath setting, where ToString on null throws, and a folder that
            // cannot be written.
            try
            {
                DateTime dt = DateTime.Now;
                var logPath = ConfigurationManager.AppSettings["LogPath"].ToString();
                // The folder becomes "<LogPath>\<DLRCode>\". For example, LogPath "D:\Log" and
                // DLRCode "A01" give "D:\Log\A01\".
                logPath = logPath + "\\" + DLRCode + "\\";
                // The FileInfo is used only for its ToString, which returns the path as given,
                // when the file name is built below.
                FileInfo d = new FileInfo(logPath);
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                // The name depends only on the date, so every entry written on the same day goes
                // into one file.
                var fileFullName = string.Format("{0}/{1:yyyy-MM-dd}.txt", d, dt);
                // Opening with append set to true keeps earlier entries. GB2312 is the encoding
                // used for the Chinese labels and content.
                StreamWriter sw = new StreamWriter(fileFullName, true, System.Text.Encoding.GetEncoding("gb2312"));
                sw.WriteLine();
                sw.WriteLine("******************************** 异常日志*********************************");
                sw.WriteLine("当前时间：" + DateTime.Now);
                sw.WriteLine("页面名称：" + pageName);
                // HttpContext.Current is null outside a web request, for example in a desktop or
                // background caller. This inner catch skips only the page-path line, so the rest
                // of the entry is still written.
                try
                {
                    sw.WriteLine("页面路径：" + HttpContext.Current.Request.RawUrl);
                } catch
                {

                }
                sw.WriteLine("异常内容" + content);
                sw.WriteLine("*************************************************************************");
                sw.Flush();
                sw.Close();
                sw = null;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 记录异常日志
        /// </summary>
        /// <param name="ex"></param>
        public static void LogError(Exception ex, string DLRCode, string pageName)
        {
            // Builds the same file entry as LogErrorInfo, but takes its content from an exception.
            try
            {
                DateTime dt = DateTime.Now;
                var logPath = ConfigurationManager.AppSettings["LogPath"].ToString();
                logPath = logPath + "\\" + DLRCode + "\\";
                FileInfo d = new FileInfo(logPath);
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                var fileFullName = string.Format("{0}/{1:yyyy-MM-dd}.txt", d, dt);
                StreamWriter sw = new StreamWriter(fileFullName, true, System.Text.Encoding.GetEncoding("gb2312"));
                sw.WriteLine();
                sw.WriteLine("******************************** 异常日志*********************************");
                sw.WriteLine("当前时间：" + DateTime.Now);
                sw.WriteLine("页面名称：" + pageName);
                try
                {
                sw.WriteLine("页面路径：" + HttpContext.Current.Request.RawUrl);
                } catch
                {

                }
                // The message and stack trace take the place of LogErrorInfo's free-text content.
                sw.WriteLine("异常内容" + ex.Message);
                sw.WriteLine("堆栈信息:" + ex.StackTrace);
                sw.WriteLine("*************************************************************************");
                sw.Flush();
                sw.Close();
                sw = null;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 记录本地日志
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="DLRCode"></param>
        /// <param name="pageName"></param>
        public static void LogError(Exception ex, string DLRCode, string pageName, string sqlPath, string sqlString)
        {
            // This overload writes a row to T_CS_DB_LOG first and then a file entry. dcLog carries
            // the three parameter values plus a GUID stored under StaticConstant.UNIQUE_FLAG.
            var dcLog = new Dictionary<string, string>();////存储
            dcLog["LOG_CODE"] = DLRCode;
            dcLog["LOG_NAME"] = pageName;
            // This line is outside the try, so a null ex throws to the caller here, unlike the
            // other logging methods.
            dcLog["LOG_DESC"] = ex.Message;
            dcLog[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            IDictionary<string, string> dcLogtemp = null;

            // The filtered dictionary is built from the keys LOG_CODE, LOG_NAME and LOG_DESC,
            // which match the @ parameters in the INSERT below.
            dcLogtemp = dcLog.DicFilterToNew("LOG_CODE,LOG_NAME,LOG_DESC");

            string insertLogSql = string.Format(@"INSERT INTO T_CS_DB_LOG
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

            try
            {
                // The insert runs before the file is written. If it throws, the catch also skips
                // the text entry, so a database failure leaves no trace in either place.
                int iResult = DBVairable.UpdateDataByVairable(insertLogSql, dcLogtemp, dcLog[StaticConstant.UNIQUE_FLAG].ToString());
                
                DateTime dt = DateTime.Now;
                // This overload always writes under a fixed C:\Logs root instead of the LogPath
                // setting.
                var logPath = @"C:\Logs\";////指定对应文件夹
                logPath = logPath + "\\" + DLRCode + "\\";
                FileInfo d = new FileInfo(logPath);
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                var fileFullName = string.Format("{0}/{1:yyyy-MM-dd}.txt", d, dt);
                StreamWriter sw = new StreamWriter(fileFullName, true, System.Text.Encoding.GetEncoding("gb2312"));
                sw.WriteLine();
                sw.WriteLine("******************************** 异常日志*********************************");
                sw.WriteLine("当前时间：" + DateTime.Now);
                sw.WriteLine("页面名称：" + pageName);
                try
                {
                    sw.WriteLine("页面路径：" + HttpContext.Current.Request.RawUrl);
                }
                catch
                {

                }
                // TargetSite is null for an exception that was never thrown. The resulting error
                // lands in the outer catch, and the rest of the entry is lost.
                sw.WriteLine("类名：" + ex.TargetSite.ReflectedType.Name);
                sw.WriteLine("方法名：" + ex.TargetSite.Name);
                sw.WriteLine("SQL语句路径："+sqlPath);
                sw.WriteLine("SQL语句：" + sqlString);
                sw.WriteLine("异常内容" + ex.Message);
                sw.WriteLine("堆栈信息:" + ex.StackTrace);
                sw.WriteLine("*************************************************************************");
                sw.Flush();
                sw.Close();
                sw = null;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 转义sql字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSql(string value)
        {
            // Doubling quotes turns it's into it''s, so the value stays inside one SQL string
            // literal. Null is returned as null, and string concatenation renders it as empty
            // text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 写入日志表
        /// </summary>
        /// <param name="userID">操作用户ID</param>
        /// <param name="tableName">表名</param>
        /// <param name="content">sql语句</param>
        public void WriteLog(string userID,string tableName,string content)
        {
            // The transaction is started before the try, so a failure to begin it reaches the
            // caller. Failures inside the try are swallowed without a commit. The finally block
            // disposes the transaction and closes its connection.
            DbTransaction errorTransaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            DbConnection errorConnection = errorTransaction.Connection;
            StringBuilder insertSql = new StringBuilder();
            //操作记录
            try
            {
                // The values are pasted in as quoted literals after escaping. sys_guid() and
                // systimestamp are Oracle functions that fill the id and the time.
                insertSql.Append(@"insert into t_db_sys_operation_log(ID,UserID,tableName,content,CreatedTime)
                            values(sys_guid(),'" + EscapeSql(userID) + "','" + EscapeSql(tableName) + "','" + EscapeSql(content) + "',systimestamp)");
                Gateway g = new Gateway(Gateway.BusinessDb);
                VELTALIX.TEC.Data.Data2.Gateway.Default.FromCustomSql(insertSql.ToString()).SetTransaction(errorTransaction).ExecuteNonQuery();
                errorTransaction.Commit();
            }
            catch (Exception)
            {
            }
            finally
            {
                errorTransaction.Dispose();
                if (errorConnection != null) errorConnection.Close();
            }
        }

        /// <summary>
        /// 记录异常日志
        /// </summary>
        /// <param name="e"></param>
        public void WriteLog(Exception e)
        {
            // Uses the same transaction pattern as the other WriteLog overload, but records the
            // exception's declaring class, method name and message in t_db_sys_error_log.
            DbTransaction errorTransaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            DbConnection errorConnection = errorTransaction.Connection;
            StringBuilder insertSql = new StringBuilder();

            //记录db 表
            try
            {
                insertSql.Append(@"insert into t_db_sys_error_log(ID,Class,Method,Content,CreatedTime)
                            values(sys_guid(),'" + EscapeSql(e.TargetSite.ReflectedType.Name) + "','" + EscapeSql(e.TargetSite.Name) + "','" + EscapeSql(e.Message) + "',systimestamp)");
              
                Gateway g = new Gateway(Gateway.BusinessDb);
                VELTALIX.TEC.Data.Data2.Gateway.Default.FromCustomSql(insertSql.ToString()).SetTransaction(errorTransaction).ExecuteNonQuery();
                errorTransaction.Commit();
            }
            catch (Exception)
            {
            }
            finally
            {
                errorTransaction.Dispose();
                if (errorConnection != null) errorConnection.Close();
            }
        }

        /// <summary>
        /// 获得DataTable中对应的行记录
        /// </summary>
        /// <param name="dicParam">供应查询条件的参数名</param>
        /// <param name="sql">含有占位符的sql语句</param>
        /// <param name="table">配置的数据</param>
        /// <param name="operationType">当前表操作类型</param>
        /// <param name="trans">事务</param>
        /// <returns>对应的行记录</returns>
        /// <remarks>当是编辑操作时，如果table中只有一行数据，超过两行或者没有都已出错，这时返回null</remarks>
        public static DataTable GetOperationType(IDictionary<string, string> dicParam, string sql, DataTable table, ref string operationType, DbTransaction trans = null)
        {
            // The statement must begin with a six-letter upper-case verb, because the comparisons
            // below are case-sensitive. A statement shorter than six characters throws. For
            // example, "INSERT INTO T_A (X) VALUES (1)" gives otherTemp "INTO T_A (X) VALUES (1)".
            string otherTemp = sql.Trim().Substring(6).Trim();
            string sqlType = sql.Trim().Substring(0, 6);
            string tableName= string.Empty;

            //截取表名
            if (sqlType == "INSERT")
            {
                // Drops "INTO" and keeps the text up to the next space, so the example gives
                // "T_A". If no space follows the table name, IndexOf returns -1 and Substring
                // throws.
                string tableTemp =otherTemp.Trim().Substring(4).Trim();
                tableName = tableTemp.Substring(0, tableTemp.IndexOf(" "));
            }
            if (sqlType == "DELETE")
            {
                string tableTemp = string.Empty;
                // The FROM keyword is optional, so "DELETE FROM T_A WHERE ..." and "DELETE T_A
                // WHERE ..." both give "T_A".
                if (otherTemp.Substring(0, 4).ToUpper() == "FROM")
                {
                    tableTemp = otherTemp.Substring(4).Trim();
                }
                else
                {
                    tableTemp = otherTemp;
                }
                tableName = tableTemp.Substring(0, tableTemp.IndexOf(" "));
            }
            if (sqlType == "UPDATE")
            {
                // For "UPDATE T_A SET X=1", the table name is the first word after the verb, here
                // "T_A".
                tableName = otherTemp.Substring(0, otherTemp.IndexOf(" "));
            }
            // Only the first configuration row is used, so the config table must contain at least
            // one row. The match is exact and case-sensitive.
            string tableNameNeed = table.Rows[0]["TABLE_NAME_EN"].ToString();
            if (tableName.Trim() == tableNameNeed)
            {
                // An insert has no before image, so null is returned. For updates and deletes the
                // current row is read inside trans, so calling this before the statement runs
                // captures the row as it was.
                if (sqlType.ToUpper() == "INSERT")
                {
                    operationType = "1";
                    return null;
                }
                if (sqlType.ToUpper() == "UPDATE")
                {
                    operationType = "2";
                    return GetRowRecord(dicParam, table,trans);
                }
                if (sqlType.ToUpper() == "DELETE")
                {
                    operationType = "3";
                    return GetRowRecord(dicParam, table,trans);
                }
            }
            // Null is also returned when the table name does not match or the verb is anything
            // else. In that case operationType is left unchanged.
            return null;
        }

        /// <summary>
        /// 判断Page_load是否和Config表有对应项
        /// </summary>
        /// <param name="formid"></param>
        /// <returns></returns>
        /// <remarks>前台一个页面可能是两个或者很多个aspx</remarks>
        public static bool IsHasConfig(string formid)
        {
            // Blank form ids are rejected here, so the null that GetDataConfigByFormId returns for
            // them is never dereferenced below.
            if (string.IsNullOrWhiteSpace(formid))
            {
                return false;
            }
            return (GetDataConfigByFormId(formid).Rows.Count > 0);
        }

        /// <summary>
        /// 读取配置表数据，获得formid对应的数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetDataConfigByFormId(string formid)
        {
            if (string.IsNullOrWhiteSpace(formid))
            {
                return null;
            }

            //获得配置数据
            var sqlString = string.Format("SELECT KEY_ID,TABLE_NAME_EN,INSPECT_FIELD,INSPECT_SQL FROM T_PA_DB_LOG_FUNTION WHERE FORM_ID='{0}'", EscapeSql(formid));
            var table = Gateway.Default.FromCustomSql(sqlString).ToDataSet().Tables[0];
            return table;
        }

        /// <summary>
        /// 获得DataTable中对应的行记录
        /// </summary>
        /// <param name="dicParam">供应查询条件的参数名及值</param>
        /// <param name="table">配置的数据</param>
        /// <param name="trans">数据库事务</param>
        /// <returns>对应的行记录</returns>
        /// <remarks>当是编辑操作时，如果table中只有一行数据，超过两行或者没有都已出错，这时返回null</remarks>
        public static DataTable GetRowRecord(IDictionary<string, string> dicParam, DataTable table, DbTransaction trans = null)
        {
            try
            {
                string sql = string.Empty;
                if (table.Rows.Count > 0)
                {
                    var sqlTemp = table.Rows[0]["INSPECT_SQL"].ToString();
                    var key_id = table.Rows[0]["KEY_ID"].ToString();
                    if (dicParam.ContainsKey(key_id))
                    {
                        // For example, INSPECT_SQL "SELECT * FROM T_A WHERE ID={0}" with KEY_ID
                        // "ID" and dicParam["ID"] = "42" becomes "SELECT * FROM T_A WHERE
                        // ID='42'".
                        sql = string.Format(sqlTemp, "'" + EscapeSql(dicParam[key_id]) + "'");
                    }
                    // If dicParam lacks the configured key, the method returns null and runs no
                    // query.
                    if (string.IsNullOrEmpty(sql)) return null;
                }
                // Passing trans lets the read see changes the caller has made but not yet
                // committed in that transaction.
                if (trans == null)
                {
                    return Gateway.Default.FromCustomSql(sql).ToDataSet().Tables[0];
                }
                else
                {
                    return Gateway.Default.FromCustomSql(sql).SetTransaction(trans).ToDataSet().Tables[0];
                }
            }
            catch (Exception)
            {
                // Any query failure becomes null, which Write_Log treats as nothing to record.
                return null;
            }
        }

        public XmlNodeList GetXmlNode(XmlDocument xml,string xpath)
        {
            return xml.SelectNodes(xpath);
        }

        /// <summary>
        /// operationType uses the codes set by GetOperationType. tableCol_old is the before image
        /// that GetOperationType returned. For any code other than "3", a null from reading the
        /// after image ends the method without logging.
        /// </summary>
        public static void Write_Log(string operationType, DataTable tableCol_old, DataTable tableConfig,IDictionary<string,string> dicParam,DbTransaction trans=null) 
        {
            DataTable tableNew = null;
            if (operationType != "3")
            {
                tableNew = LogHelper.GetRowRecord(dicParam, tableConfig,trans);
                if (tableNew == null) return;
            }
            if (operationType == "1")
            {
                // After an insert, the old side becomes an empty clone with the same columns, so
                // every oldValue is written as "".
                tableCol_old = tableNew.Clone();
            }
            else if (operationType == "3")
            {
                if (tableCol_old == null) return;
                // After a delete, the new side is an empty clone of the old row, so every new
                // value is "". A null before image means there is nothing to log.
                tableNew = tableCol_old.Clone();
            }
            
            if (tableConfig.Rows.Count > 0)
            {
                //拼xml
                var xmlDoc = new XmlDocument();
                // Builds XML such as <body><field oldValue="A" key="NAME">B</field></body>. There
                // is one field for each column, only row 0 of each table is read, and DBNull
                // becomes "".
                var root = xmlDoc.CreateElement("body");
                xmlDoc.AppendChild(root);
                foreach (DataColumn item in tableNew.Columns)
                {
                    var node = xmlDoc.CreateElement("field");

                    if(tableCol_old.Rows.Count>0)
                    node.SetAttribute("oldValue", tableCol_old.Rows[0][item.ColumnName] == DBNull.Value ? "" : tableCol_old.Rows[0][item.ColumnName].ToString());
                    else
                    node.SetAttribute("oldValue", "");
                    node.SetAttribute("key", item.ColumnName);
                    if (tableNew.Rows.Count>0)
                    node.InnerText = tableNew.Rows[0][item.ColumnName] == DBNull.Value ? "" : tableNew.Rows[0][item.ColumnName].ToString();
                    else
                    node.InnerText = "";
                    root.AppendChild(node);
                }

                //插入日志
                string sql = string.Format(@"INSERT INTO T_PA_DB_LOG_INSPECT
          (LOG_INSPECT_ID,
           FORM_ID,
           FORM_NAME,
           INSPECT_CONTENT,
           REMARK,
           CREATOR,
           CREATED_DATE,
           MODIFIER,
           LAST_UPDATED_DATE,
           UPDATE_CONTROL_ID)
        VALUES
          (SYS_GUID(),
           '{0}',
           '{1}',
           '{2}',
           '{3}',
           '{4}',
           SYSDATE,
           '{4}',
           SYSDATE,
           SYS_GUID())", EscapeSql(dicParam["FORM_ID_EXTEND"].ToString()), "", EscapeSql(xmlDoc.InnerXml), "", EscapeSql(dicParam["USER_ID"].ToString()));
                // The insert is not bound to trans, so it runs outside the caller's transaction.
                Gateway.Default.FromCustomSql(sql).ExecuteNonQuery();
            }
        }
    }
}
