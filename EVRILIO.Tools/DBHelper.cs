/*
 * Turns configuration keys into SQL text or stored-procedure calls and runs them against an Oracle
 * database, mostly through Gateway.Default. Callers can pass a DbTransaction, a connection string
 * or neither. Procedure definitions are strings of the form name-parameters-mode, parsed into
 * typed parameters before execution. The paging methods wrap the resolved SQL in ROWNUM subqueries
 * and return a dictionary holding a success flag, counts and the page table. They report failures
 * through that flag rather than by throwing. Other helpers import uploaded .xls files through Jet
 * OLE DB, lock rows, fetch form codes from a procedure, and write timing records to a cache behind
 * the GetTraceConfig() switch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using VELTALIX.TEC.Data.Data2;   
using System.Text;
using System.Web;
using EVRILIO.Caching;
using System.Data.OracleClient;

namespace EVRILIO.Tools
{
    /// <summary>
    /// Methods and the one field are static. Database work goes through Gateway.Default unless a
    /// method takes a connection string, builds its own OracleConnection, or reads an uploaded
    /// Excel file through OLE DB.
    /// </summary>
    public class DBHelper
    {
        #region 存储过程

        /// <summary>
        /// Resolves the procedure definition for sXPath, turns it into Gateway parameters, and runs
        /// it inside the caller's transaction, so the caller owns commit and rollback. The returned
        /// dictionary is the one ExecuteNonQuery hands back through its out argument.
        /// </summary>
        public static Dictionary<string, object> CallStoredProcedure(System.Data.Common.DbTransaction tran,string sXPath, string[] sParameterArr)
        {
            try
            {
                // Passing an empty dictionary means no key substitution is applied to the
                // definition; argument values go in as parameters further down.
                string sql = GetConfigSQL.GetSQL(sXPath, new Dictionary<string, string>());
                if (string.IsNullOrEmpty(sql))
                {
                    throw new Exception(string.Format("存储过程 {0} 未找到", sXPath));
                }

                // For a definition such as
                // 'P_X-V_A:VARCHAR2:INPUT,V_B:NUMBER:OUTPUT:20-EXECUTENONQUERY', the split gives
                // 'P_X', the parameter list and 'EXECUTENONQUERY'. Because '-' is the separator, a
                // hyphen anywhere else in the text yields more than three parts and the definition
                // is rejected.
                string[] left = sql.Split('-');
                if (left.Length != 3)
                    throw new Exception("存储过程配置错误！标准格式是: 存储过程名-参数定义-[FILL | EXECUTENONQUERY]");
                // Only the name part is used for execution here; this overload never reads the
                // mode word in left[2] and always runs the procedure as a non-query.
                string sNextStr = left[0].Trim();
                {
                    // A blank middle part, as in 'P_X--EXECUTENONQUERY', means a procedure with no
                    // parameters. Entries are split on ',' without trimming, so a space after a
                    // comma becomes part of the next parameter name.
                    string[] sParameterArray = (left[1].Trim() == "") ? new string[0] : left[1].Split(',');
                    // The caller must pass one value per configured entry, outputs included, so
                    // positions stay aligned. For 'V_A:VARCHAR2:INPUT,V_B:NUMBER:OUTPUT:20' the
                    // array needs two items. The value at the OUTPUT position is not read here.
                    if (sParameterArr.Length != sParameterArray.Length)
                    {
                        throw new Exception("传入参数的个数和配置中的存储过程中的参数个数不一致！");
                    }
                    Dictionary<string, object> dictRtn = new Dictionary<string, object>();
                    // The section is bound to Gateway.Default by procedure name; the transaction
                    // is attached only at the moment of execution.
                    StoredProcedureSection sqlSection = Gateway.Default.FromStoredProcedure(sNextStr);
                    for (int i = 0; i < sParameterArray.Length; i++)
                    {
                        // Each entry reads name:type:direction with an optional fourth size part.
                        // 'V_B:NUMBER:OUTPUT:20' yields name V_B, type NUMBER, direction OUTPUT
                        // and size 20.
                        string[] param = sParameterArray[i].Split(':');
                        if (param.Length < 3)
                        {
                            throw new Exception(string.Format("解析存储过程 {0} 失败, 参数描述少于3项！", sNextStr));
                        }
                        //文档上的三个单词字母皆为大写
                        string type = param[1].ToUpper().Trim();
                        // Type and direction are upper-cased and trimmed, so ' input ' matches
                        // INPUT. A direction other than INPUT or OUTPUT adds no parameter but
                        // still uses up its value slot.
                        string direct = param[2].ToUpper().Trim();
                        // Size stays 0 unless a fourth part exists. int.Parse throws
                        // FormatException on a non-numeric size, which aborts before the procedure
                        // runs.
                        int size = 0;
                        if (param.Length > 3)
                            size = int.Parse(param[3]);
                        // Inputs map NUMBER to VarNumeric, INTEGER to Int32, VARCHAR2 and
                        // NVARCHAR2 to String, and DATETIME to DateTime. The value is handed to
                        // the gateway as the original string.
                        if (direct == "INPUT")
                        {
                            if (type == "NUMBER")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.VarNumeric, sParameterArr[i]);
                            }
                            
                            // This is a fresh if rather than an else-if. A NUMBER entry fails
                            // every test in the chain below it, so each entry still adds at most
                            // one parameter.
                            if (type == "INTEGER")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.Int32, sParameterArr[i]);
                            }
                            else if (type == "VARCHAR2")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.String, sParameterArr[i]);
                            }
                            else if (type == "NVARCHAR2")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.String, sParameterArr[i]);
                            }
                            else if (type == "DATETIME")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.DateTime, sParameterArr[i]);
                            }
                            else if (type == "CURSOR")
                            {
                            
                            }
                        }
                        else if (direct == "OUTPUT")
                        {
                            // Outputs are declared with the parsed size, which is 0 when the entry
                            // has no fourth part. Type names outside this list add nothing.
                            if (type == "NUMBER")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.VarNumeric, size);
                            }
                            
                            if (type == "INTEGER")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.Int32, size);
                            }
                            else if (type == "VARCHAR2")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.String, size);
                            }
                            else if (type == "NVARCHAR2")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.String, size);
                            }
                            else if (type == "DATETIME")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.DateTime, size);
                            }
                            else if (type == "CURSOR")
                            {
                            
                            }
                        }
                    }
                    // SetTransaction returns the section, so ExecuteNonQuery runs inside tran.
                    // Because the argument is out, the dictionary created above is replaced by the
                    // one the call assigns.
                    sqlSection.SetTransaction(tran).ExecuteNonQuery(out dictRtn);
                    return dictRtn;
                }
            }
            catch (Exception )
            {
                throw new Exception();
            }
            return null;
        }


        /// <summary>
        /// Parses and executes exactly like the overload without guid, but also builds a trace
        /// text. In its finally block it passes that text, the start time and guid to
        /// WriteExcuteLogIntoCache when GetTraceConfig() is true. Errors are rethrown with throw;,
        /// which keeps the original stack.
        /// </summary>
        public static Dictionary<string, object> CallStoredProcedure(System.Data.Common.DbTransaction tran, string sXPath, string[] sParameterArr,string guid)
        {
            // Captured before the configuration lookup, so the start time in the trace covers
            // parsing as well as execution.
            DateTime dtNow = DateTime.Now;
            StringBuilder sqlsb = new StringBuilder();
            try
            {
                string sql = GetConfigSQL.GetSQL(sXPath, new Dictionary<string, string>());
                // The trace text is the raw definition, a CRLF, the label 参数值: and then each value
                // followed by ';'. One input value 'abc' gives '<definition>\r\n参数值:abc;'.
                sqlsb.Append(sql);
                sqlsb.Append("\r\n");
                sqlsb.Append("参数值:");
                if (string.IsNullOrEmpty(sql))
                {
                    throw new Exception(string.Format("存储过程 {0} 未找到", sXPath));
                }

                string[] left = sql.Split('-');
                if (left.Length != 3)
                    throw new Exception("存储过程配置错误！标准格式是: 存储过程名-参数定义-[FILL | EXECUTENONQUERY]");
                string sNextStr = left[0].Trim();
                {
                    string[] sParameterArray = (left[1].Trim() == "") ? new string[0] : left[1].Split(',');
                    if (sParameterArr.Length != sParameterArray.Length)
                    {
                        throw new Exception("传入参数的个数和配置中的存储过程中的参数个数不一致！");
                    }
                    Dictionary<string, object> dictRtn = new Dictionary<string, object>();
                    StoredProcedureSection sqlSection = Gateway.Default.FromStoredProcedure(sNextStr);
                    for (int i = 0; i < sParameterArray.Length; i++)
                    {
                        string[] param = sParameterArray[i].Split(':');
                        if (param.Length < 3)
                        {
                            throw new Exception(string.Format("解析存储过程 {0} 失败, 参数描述少于3项！", sNextStr));
                        }
                        //文档上的三个单词字母皆为大写
                        string type = param[1].ToUpper().Trim();
                        string direct = param[2].ToUpper().Trim();
                        int size = 0;
                        if (param.Length > 3)
                            size = int.Parse(param[3]);
                        // Values are appended only after an entry passes the three-part check and
                        // its size parses, so an entry that fails there leaves its value out of
                        // the trace.
                        sqlsb.Append(sParameterArr[i] + ";");
                        if (direct == "INPUT")
                        {
                            if (type == "NUMBER")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.VarNumeric, sParameterArr[i]);
                            }

                            if (type == "INTEGER")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.Int32, sParameterArr[i]);
                            }
                            else if (type == "VARCHAR2")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.String, sParameterArr[i]);
                            }
                            else if (type == "NVARCHAR2")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.String, sParameterArr[i]);
                            }
                            else if (type == "DATETIME")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.DateTime, sParameterArr[i]);
                            }
                            else if (type == "CURSOR")
                            {

                            }
                        }
                        else if (direct == "OUTPUT")
                        {
                            if (type == "NUMBER")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.VarNumeric, size);
                            }

                            if (type == "INTEGER")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.Int32, size);
                            }
                            else if (type == "VARCHAR2")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.String, size);
                            }
                            else if (type == "NVARCHAR2")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.String, size);
                            }
                            else if (type == "DATETIME")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.DateTime, size);
                            }
                            else if (type == "CURSOR")
                            {

                            }
                        }
                    }
                    sqlSection.SetTransaction(tran).ExecuteNonQuery(out dictRtn);
                    return dictRtn;
                }
            }
            catch 
            {
                throw;
            }
            finally
            {
                // Runs whether the call succeeded or threw, so failed attempts are traced too when
                // tracing is on.
                if (GetTraceConfig())
                {
                    WriteExcuteLogIntoCache(dtNow, guid, sqlsb.ToString());
                }

            }
            return null;
        }

        /// <summary>
        /// Runs a configured procedure through System.Data.OracleClient directly, which supports
        /// cursor outputs and a FILL mode that returns a DataTable. With tran it reuses the
        /// transaction's connection and leaves it open. Without tran it builds its own connection
        /// from the config file and closes it before returning or rethrowing.
        /// </summary>
        public static Dictionary<string, object> CallOracleStoredProcedure(string sXPath, string[] sParameterArr, string guid,System.Data.Common.DbTransaction tran=null)
        {
            DateTime dtNow = DateTime.Now;
            StringBuilder sqlsb = new StringBuilder();
            // Holds the name of the OUTPUT CURSOR entry; if several are configured, the last one
            // wins. In FILL mode the filled DataTable is stored under this key.
            string parename = string.Empty;
            // The freshly created connection is discarded when tran is given. The cast requires
            // the transaction to belong to an OracleConnection and throws InvalidCastException
            // otherwise.
            OracleConnection conn = new OracleConnection();
            if (tran != null)
                conn = (OracleConnection)tran.Connection;
            else
            {
                // The connection string is read from config\LY.TEC.Data.config under the
                // application base directory, and the file is loaded again on every call made
                // without a transaction.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"config\LY.TEC.Data.config");
                XmlDataDocument xDoc = new XmlDataDocument();
                xDoc.Load(path);

                // Locates the configuration parent node
                XmlNode root = xDoc.SelectSingleNode("/configuration/connectionStrings");

                string connectionString = string.Empty;

                #region 查找指定的节点
                // Scans every child of connectionStrings. The Attributes null check skips nodes
                // such as comments. When several entries are named SDPDB, the last one wins. If
                // none matches, the connection has no settings to open with.
                foreach (XmlNode xmln in root.ChildNodes)
                {
                    if (xmln.Attributes != null && xmln.Attributes["name"].Value == "SDPDB")
                    {
                        connectionString = xmln.Attributes["connectionString"].Value;
                    }
                }
                #endregion

                conn.ConnectionString = connectionString;
            }
            try
            {

                string sql = GetConfigSQL.GetSQL(sXPath, new Dictionary<string, string>());
                sqlsb.Append(sql);
                sqlsb.Append("\r\n");
                sqlsb.Append("参数值:");
                if (string.IsNullOrEmpty(sql))
                {
                    throw new Exception(string.Format("存储过程 {0} 未找到", sXPath));
                }

                string[] left = sql.Split('-');
                if (left.Length != 3)
                    throw new Exception("存储过程配置错误！标准格式是: 存储过程名-参数定义-[FILL | EXECUTENONQUERY]");
                string sNextStr = left[0].Trim();
                {
                    string[] sParameterArray = (left[1].Trim() == "") ? new string[0] : left[1].Split(',');
                    if (sParameterArr.Length != sParameterArray.Length)
                    {
                        throw new Exception("传入参数的个数和配置中的存储过程中的参数个数不一致！");
                    }
                    Dictionary<string, object> dictRtn = new Dictionary<string, object>();
                    // The command runs the procedure by name, so CommandText is only the name
                    // part. With a transaction, OracleClient also needs it set on the command, not
                    // just shared through the connection.
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = sNextStr;
                    cmd.CommandType = CommandType.StoredProcedure;
                    if(tran!=null)
                        cmd.Transaction = (OracleTransaction)tran;
                    for (int i = 0; i < sParameterArray.Length; i++)
                    {
                        string[] param = sParameterArray[i].Split(':');
                        if (param.Length < 3)
                        {
                            throw new Exception(string.Format("解析存储过程 {0} 失败, 参数描述少于3项！", sNextStr));
                        }
                        //文档上的三个单词字母皆为大写
                        string type = param[1].ToUpper().Trim();
                        string direct = param[2].ToUpper().Trim();
                        int size = 0;
                        if (param.Length > 3)
                            size = int.Parse(param[3]);
                        sqlsb.Append(sParameterArr[i] + ";");
                        // Receives the parameter just added so that its Direction can be set once,
                        // after the type checks.
                        OracleParameter opTemp = null;
                        if(direct=="INPUT")
                        {
                            // Input values are converted here rather than by the provider. NUMBER
                            // uses decimal.Parse, INTEGER uses Convert.ToInt32 and DATETIME uses
                            // DateTime.Parse, all with the current culture; strings pass
                            // unchanged. A value like 'abc' for a NUMBER throws FormatException
                            // before anything executes.
                            if (type == "NUMBER")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.Number, size);
                                opTemp.Value = decimal.Parse(sParameterArr[i]);
                            }

                            if (type == "INTEGER")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.Int32, size);
                                opTemp.Value = Convert.ToInt32(sParameterArr[i]);
                            }
                            else if (type == "VARCHAR2")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.VarChar, size);
                                opTemp.Value = sParameterArr[i];
                            }
                            else if (type == "NVARCHAR2")
                            {
                                opTemp =  cmd.Parameters.Add(param[0], OracleType.NVarChar, size);
                                opTemp.Value = sParameterArr[i];
                            }
                            else if (type == "DATETIME")
                            {
                                // DateTime parameters are added without a size argument, so any
                                // configured size is not used for them.
                                opTemp = cmd.Parameters.Add(param[0], OracleType.DateTime);
                                opTemp.Value = DateTime.Parse(sParameterArr[i]);
                            }
                            else if (type == "CURSOR")
                            {

                            }
                            opTemp.Direction = System.Data.ParameterDirection.Input;
                        }
                        else if (direct == "OUTPUT")
                        {
                            // Outputs are declared with type and parsed size but no value; the
                            // provider fills Value during execution.
                            if (type == "NUMBER")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.Number, size);
                            }
                        
                            if (type == "INTEGER")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.Int32, size);
                            }
                            else if (type == "VARCHAR2")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.VarChar, size);
                            }
                            else if (type == "NVARCHAR2")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.NVarChar, size);
                            }
                            else if (type == "DATETIME")
                            {
                                opTemp = cmd.Parameters.Add(param[0], OracleType.DateTime);
                            }
                            else if (type == "CURSOR")
                            {
                                // A cursor output carries the procedure's result set. Its name is
                                // saved so that FILL mode can key the returned table by it.
                                opTemp = cmd.Parameters.Add(param[0], OracleType.Cursor);
                                parename = param[0];
                            }
                            opTemp.Direction = System.Data.ParameterDirection.Output;
                        }
                    }

                    // Opening here means the adapter's Fill finds an open connection and leaves it
                    // open. That is why the FILL branch closes the connection itself when no
                    // transaction was given.
                    if (cmd.Connection.State != ConnectionState.Open)
                    {
                        cmd.Connection.Open();
                    }

                    // left[2] chooses how results are read. FILL runs the command through an
                    // adapter and returns the cursor rows as a DataTable plus the other outputs.
                    // EXECUTENONQUERY returns every non-input parameter. The word is compared
                    // case-insensitively after trimming, and any other word falls through to the
                    // final return null.
                    if (left[2].ToUpper().Trim() == "FILL")
                    {
                        System.Data.DataTable dt = new System.Data.DataTable();
                        OracleDataAdapter odt = new OracleDataAdapter();
                        odt.SelectCommand = cmd;
                        odt.Fill(dt);
                        dictRtn[parename] = dt;
                        // After Fill the non-cursor outputs can be read; cursor parameters are
                        // skipped because their rows are already in dt. For
                        // 'V_RS:CURSOR:OUTPUT,V_CNT:NUMBER:OUTPUT' the result holds V_RS mapped to
                        // the DataTable and V_CNT mapped to its Value.
                        for (int i = 0; i < cmd.Parameters.Count; i++)
                        {
                            if (cmd.Parameters[i].Direction != System.Data.ParameterDirection.Input
                                && cmd.Parameters[i].OracleType != OracleType.Cursor)
                            {
                                dictRtn[cmd.Parameters[i].ParameterName] = cmd.Parameters[i].Value;
                            }
                        }
                        // A connection that came from tran is left open so the caller can keep
                        // working in the same transaction.
                        if (tran == null)
                            conn.Close();
                        return dictRtn;
                    }
                    else if (left[2].ToUpper().Trim() == "EXECUTENONQUERY")
                    {
                        if (cmd.Connection.State != ConnectionState.Open)
                        {
                            cmd.Connection.Open();
                        }
                        cmd.ExecuteNonQuery();
                        // In this mode cursor outputs are not filtered out, so they appear in the
                        // result with whatever Value the provider left after ExecuteNonQuery.
                        for (int i = 0; i < cmd.Parameters.Count; i++)
                        {
                            if (cmd.Parameters[i].Direction !=System.Data.ParameterDirection.Input)
                            {
                                dictRtn[cmd.Parameters[i].ParameterName] = cmd.Parameters[i].Value;
                            }
                        }
                        if (tran == null)
                            conn.Close();
                        return dictRtn;
                    }
                }             
            }
            catch (Exception)
            {
                // Closes only a connection this method opened itself, then rethrows with the
                // original stack; a transaction's connection is left to its owner.
                if (tran == null && conn.State == ConnectionState.Open)
                    conn.Close();
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    WriteExcuteLogIntoCache(dtNow, guid, sqlsb.ToString());
                }

            }
            return null;
        }

        /// <summary>
        /// 调用存储过程
        /// </summary>
        /// <param name="sXPath">sql路径（key）</param>
        /// <param name="sParameterArr">存储过程的参数值</param>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        public static Dictionary<string, object> CallStoredProcedure(string sXPath, string[] sParameterArr, string guid)
        {
            // Runs on Gateway.Default without a caller transaction. In this overload each value is
            // appended to the trace before its type and direction are parsed.
            DateTime dtNow = DateTime.Now;
            StringBuilder sqlsb = new StringBuilder();
            try
            {
                string sql = GetConfigSQL.GetSQL(sXPath, new Dictionary<string, string>());
                sqlsb.Append(sql);
                sqlsb.Append("\r\n");
                sqlsb.Append("参数值:");
                if (string.IsNullOrEmpty(sql))
                {
                    throw new Exception(string.Format("存储过程 {0} 未找到", sXPath));
                }

                string[] left = sql.Split('-');
                if (left.Length != 3)
                    throw new Exception("存储过程配置错误！标准格式是: 存储过程名-参数定义-[FILL | EXECUTENONQUERY]");
                string sNextStr = left[0].Trim();
                {
                    string[] sParameterArray = (left[1].Trim() == "") ? new string[0] : left[1].Split(',');
                    if (sParameterArr.Length != sParameterArray.Length)
                    {
                        throw new Exception("传入参数的个数和配置中的存储过程中的参数个数不一致！");
                    }
                    Dictionary<string, object> dictRtn = new Dictionary<string, object>();
                    StoredProcedureSection sqlSection = Gateway.Default.FromStoredProcedure(sNextStr);
                    for (int i = 0; i < sParameterArray.Length; i++)
                    {
                        string[] param = sParameterArray[i].Split(':');
                        if (param.Length < 3)
                        {
                            throw new Exception(string.Format("解析存储过程 {0} 失败, 参数描述少于3项！", sNextStr));
                        }
                        // Because the append comes before the size is parsed, an entry with an
                        // unparseable size still has its value in the trace text.
                        sqlsb.Append(sParameterArr[i] + ";");
                        //文档上的三个单词字母皆为大写
                        string type = param[1].ToUpper().Trim();
                        string direct = param[2].ToUpper().Trim();
                        int size = 0;
                        if (param.Length > 3)
                            size = int.Parse(param[3]);
                        if (direct == "INPUT")
                        {
                            if (type == "NUMBER")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.VarNumeric, sParameterArr[i]);
                            }

                            if (type == "INTEGER")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.Int32, sParameterArr[i]);
                            }
                            else if (type == "VARCHAR2")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.String, sParameterArr[i]);
                            }
                            else if (type == "NVARCHAR2")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.String, sParameterArr[i]);
                            }
                            else if (type == "DATETIME")
                            {
                                sqlSection.AddInputParameter(param[0], System.Data.DbType.DateTime, sParameterArr[i]);
                            }
                            else if (type == "CURSOR")
                            {

                            }
                        }
                        else if (direct == "OUTPUT")
                        {
                            if (type == "NUMBER")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.VarNumeric, size);
                            }

                            if (type == "INTEGER")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.Int32, size);
                            }
                            else if (type == "VARCHAR2")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.String, size);
                            }
                            else if (type == "NVARCHAR2")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.String, size);
                            }
                            else if (type == "DATETIME")
                            {
                                sqlSection.AddOutputParameter(param[0], System.Data.DbType.DateTime, size);
                            }
                            else if (type == "CURSOR")
                            {

                            }
                        }
                    }
                    // Runs without a caller transaction; as in the other Gateway overloads, the
                    // result dictionary is assigned through the out argument.
                    sqlSection.ExecuteNonQuery(out dictRtn);
                    return dictRtn;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    WriteExcuteLogIntoCache(dtNow, guid, sqlsb.ToString());
                }

            }
            return null;
        }

        #endregion

        #region FormID 申请代理

        /// <summary>
        /// A parameterless callback type that returns a string. The static field declared with it
        /// holds one instance shared by all callers in the AppDomain.
        /// </summary>
        public delegate string DelGate();

        /// <summary>
        /// 获取工单号
        /// </summary>
        public static DelGate delFormId;

        #endregion

        /// <summary>
        /// 单据锁定提前（存储过程公用）
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="column">列名</param>
        /// <param name="keyvalue">值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public static int LockEntityData(string tableName,string column,string keyvalue,System.Data.Common.DbTransaction trans)
        {
            int iRow = 0;
            // The table and column names are concatenated into the SQL text, so each is first
            // checked with IsPlainIdentifier; a failure raises ArgumentException naming the
            // offending parameter.
            if (!IsPlainIdentifier(tableName))
                throw new ArgumentException("表名称不合法！", "tableName");
            if (!IsPlainIdentifier(column))
                throw new ArgumentException("列名不合法！", "column");
            // Single quotes in the key are doubled so the value stays inside its SQL literal: A'B
            // becomes 'A''B'.
            string safeValue = keyvalue == null ? null : keyvalue.Replace("'", "''");
            // FOR UPDATE NOWAIT asks Oracle to lock the matching rows in trans at once and to
            // raise an error, rather than wait, if another session already holds them. The lock
            // lasts until trans is committed or rolled back.
            string sql = "select 1 from " + tableName + " where " + column + "='" + safeValue + "' for update NOWAIT";
            // The number the gateway's ExecuteNonQuery reports for this SELECT is returned
            // unchanged.
            iRow = Gateway.Default.FromCustomSql(sql).SetTransaction(trans).ExecuteNonQuery();
            return iRow;
        }

        /// <summary>
        /// 判断是否为数据库对象名（可带架构前缀，如 SCHEMA.TABLE）
        /// </summary>
        private static bool IsPlainIdentifier(string name)
        {
            // Null or empty names are rejected. Otherwise the name is trimmed and split on '.',
            // and each part must start with a letter and continue with letters, digits, '_', '$'
            // or '#'. 'SCHEMA.TABLE' and 'T_1' pass; '1T', 'A..B', 'A.' and 'A B' fail.
            // char.IsLetter accepts any Unicode letter, so non-Latin names pass as well.
            if (string.IsNullOrEmpty(name))
                return false;
            foreach (string part in name.Trim().Split('.'))
            {
                if (part.Length == 0 || !char.IsLetter(part[0]))
                    return false;
                foreach (char ch in part)
                {
                    if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '$' && ch != '#')
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ArrayList批量数据提交
        /// </summary>
        /// <param name="sqlArray">要执行的SQL语句</param>
        ///<param name="is_break">是否中断（如果指是中断，则异常的Insert Update Delete操作将回滚所有操作）</param>
        ///<returns>List<int></returns>
        public static IList<int> DataExcutes(IList<string> sqlArray, bool is_break)
        {
            IList<int> result_list = new List<int>();

            // One transaction covers the whole batch: if every statement succeeds they commit
            // together, and any exception rolls all of them back.
            System.Data.Common.DbTransaction tran = Gateway.Default.BeginTransaction();

            try
            {
                //循环执行SQL语句并添加结果集
                for (int i = 0; i < sqlArray.Count; i++)
                {
                    int dataRow = Gateway.Default.FromCustomSql(sqlArray[i].ToString()).SetTransaction(tran).ExecuteNonQuery();

                    // With is_break set, a statement reporting zero or fewer rows aborts the
                    // batch. With is_break false such counts are simply recorded: three statements
                    // returning 1, 0 and 2 give the list [1, 0, 2].
                    if (dataRow <= 0 && is_break)
                    {
                        tran.Rollback();
                        throw new Exception("没有更新到数据记录！");
                    }
                    result_list.Add(dataRow);
                }
                tran.Commit();
            }
            catch (Exception e)
            {
                // Any failure, including the zero-row abort above, is rethrown wrapped in a new
                // exception that keeps the original as InnerException.
                tran.Rollback();
                throw new Exception("批量更新数据时异常！", e);
            }
            // Reached only after Commit. An empty sqlArray commits a transaction with no
            // statements and returns an empty list.
            return result_list;
        }

        /// <summary>
        /// 获取订单号
        /// </summary>
        /// <param name="ordertye">订单类型</param>
        /// <param name="strDLR_ID">经销商报盘代码</param>
        /// <returns>Dictionary</returns>
        public static string GetOrderCode(System.Data.Common.DbTransaction tran, string ordertype, string strDLR_ID)
        {
            try
            {
                Dictionary<string, object> dictReturn = new Dictionary<string, object>();
                // The code comes from the procedure P_CYVATRA_GET_FORM_CODE. The procedure
                // receives strDLR_ID as V_DLR_ID and ordertype as V_FROM_TYPE_ID, and returns the
                // result through V_RTN_VALUE, declared with size 100.
                StoredProcedureSection sqlSection = Gateway.Default.FromStoredProcedure("P_CYVATRA_GET_FORM_CODE");
                sqlSection.AddInputParameter("V_DLR_ID", System.Data.DbType.String, strDLR_ID);
                sqlSection.AddInputParameter("V_FROM_TYPE_ID", System.Data.DbType.String, ordertype);
                sqlSection.AddOutputParameter("V_RTN_VALUE", System.Data.DbType.String, 100);
                sqlSection.SetTransaction(tran).ExecuteNonQuery(out dictReturn);
                // ToString() is called on the output entry, so V_RTN_VALUE must be present in the
                // dictionary the call returns.
                return dictReturn["V_RTN_VALUE"].ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 获取订单号
        /// </summary>
        /// <param name="ordertye">订单类型</param>
        /// <param name="strDLR_ID">经销商报盘代码</param>
        /// <returns>Dictionary</returns>
        public static string GetOrderCode(string ordertype, string strDLR_ID)
        {
            // Opens its own transaction, so code generation commits on its own. On failure it
            // rolls back and rethrows.
            System.Data.Common.DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                string sCode = DBHelper.GetOrderCode(tran, ordertype, strDLR_ID);
                tran.Commit();
                return sCode;
            }
            catch (Exception e)
            {
                tran.Rollback();
                throw e;
            }
        }

        /// <summary>
        /// 获取订单号
        /// </summary>
        /// <param name="ordertye">订单类型</param>
        /// <param name="strDLR_ID">经销商报盘代码</param>
        /// <returns>Dictionary</returns>
        public static string GetOrderCode(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParm)
        {
            try
            {
                Dictionary<string, object> dictReturn = new Dictionary<string, object>();
                StoredProcedureSection sqlSection = Gateway.Default.FromStoredProcedure("P_CYVATRA_GET_FORM_CODE");
                // Values are read with the dictionary indexer, so dicParm must contain DLR_ID and
                // FORM_TYPE_ID; a missing key fails before the procedure runs.
                sqlSection.AddInputParameter("V_DLR_ID", System.Data.DbType.String, dicParm["DLR_ID"]);
                sqlSection.AddInputParameter("V_FROM_TYPE_ID", System.Data.DbType.String, dicParm["FORM_TYPE_ID"]);
                sqlSection.AddOutputParameter("V_RTN_VALUE", System.Data.DbType.String, 100);
                sqlSection.SetTransaction(tran).ExecuteNonQuery(out dictReturn);
                return dictReturn["V_RTN_VALUE"].ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 获取订单号
        /// </summary>
        /// <param name="ordertye">订单类型</param>
        /// <param name="strDLR_ID">经销商报盘代码</param>
        /// <returns>Dictionary</returns>
        public static string GetOrderCode(IDictionary<string, string> dicParm)
        {
            // Same commit-or-rollback wrapper as the string overload, delegating to the dictionary
            // form with its own transaction.
            System.Data.Common.DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                string sCode = DBHelper.GetOrderCode(tran, dicParm);
                tran.Commit();
                return sCode;
            }
            catch (Exception e)
            {
                tran.Rollback();
                throw e;
            }
        }

        /// <summary>
        /// Execl Import
        /// </summary>
        /// <param name="file">FileUpload</param>
        /// <param name="sheet">Excel sheet name</param>
        /// <returns>DataTable</returns>
        public static DataTable ExeclImport(System.Web.UI.WebControls.FileUpload file, string sheet)
        {
            //限制大小5M
            int LimitLength = 5 * 1024 * 1024;
            // Checks run in order: a file name must be present, the size must not exceed 5 * 1024
            // * 1024 = 5,242,880 bytes, and the extension must be .xls, with .xlsx getting its own
            // message.
            if (file.PostedFile.FileName == string.Empty)
                throw new Exception("上传的文件不能为空！");
            if (file.PostedFile.ContentLength > LimitLength)
                throw new Exception("上传的文件必须小于5M！");
            //文件目录地址
            string strFile = file.PostedFile.FileName;
            //Excel 上传目录
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string path = asm.CodeBase.Substring(8, asm.CodeBase.LastIndexOf("/") - 11).Replace("/", "\\");
            string uploadresource = path + @"Upload\Import\";
            //取得文件名
            string fileName = strFile.Substring(strFile.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            //取得扩展名
            string fileType = fileName.Substring(fileName.LastIndexOf("."));
            // The file name is the text after the last '\' or '/', since a client may send a full
            // path. The extension is then the text from the last '.', compared in lower case. A
            // name with no dot makes Substring(-1) throw ArgumentOutOfRangeException before these
            // checks.
            if (fileType.ToLower() == ".xlsx")
                throw new Exception("目前暂时不支持Excel 2007上传，请转换成Excel 2003后继续上传！");
            else if (fileType.ToLower() != ".xls")
                throw new Exception("选择的不是Excel文件,请重新选择！");

            if (!Directory.Exists(uploadresource))
            {
                //创建文件路径
                Directory.CreateDirectory(uploadresource);
            }
            // A 17-digit timestamp down to milliseconds is prefixed, so repeated uploads of one
            // name land in separate files unless they share the same millisecond.
            fileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            file.PostedFile.SaveAs(uploadresource + fileName);

            DataTable dt = new DataTable();
            // Jet 4.0 with 'Excel 8.0' reads the .xls binary format. IMEX=1 makes the driver read
            // mixed-type columns as text, so numeric-looking cells may come back as strings.
            string connStr = "Provider=Microsoft.Jet.Oledb.4.0;Data Source=" + uploadresource + fileName + ";Extended Properties='Excel 8.0;IMEX=1;'";

            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
                // '[sheet$]' addresses a worksheet by its name. A sheet the workbook does not
                // contain makes Fill throw, and the saved file is then left on disk.
                var da = new OleDbDataAdapter("Select * from [" + sheet + "$]", conn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                // The first table of the filled DataSet lives in memory, so deleting the file
                // afterwards does not affect the returned data.
                dt = ds.Tables[0];
            }
            ////目的：导入后把Excel删除
            try
            {
                // Runs after the using block has closed the OLE DB connection. If deletion fails,
                // the error is ignored and the file stays in Upload\Import.
                File.Delete(uploadresource + fileName);
            }
            catch
            { }

            return dt;
        }
        /// <summary>
        /// Execl Import
        /// </summary>
        /// <param name="file"></param>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public static DataTable ExeclImport_New(System.Web.UI.WebControls.FileUpload file, string sheet)
        {
            //限制大小5M
            int LimitLength = 5 * 1024 * 1024;
            // Repeats ExeclImport step for step: the same 5 MB limit, the same .xls-only rule, the
            // same timestamped save, sheet read and deletion.
            if (file.PostedFile.FileName == string.Empty)
                throw new Exception("上传的文件不能为空！");
            if (file.PostedFile.ContentLength > LimitLength)
                throw new Exception("上传的文件必须小于5M！");
            //文件目录地址
            string strFile = file.PostedFile.FileName;
            //Excel 上传目录
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string path = asm.CodeBase.Substring(8, asm.CodeBase.LastIndexOf("/") - 11).Replace("/", "\\");
            string uploadresource = path + @"Upload\Import\";
            //取得文件名
            string fileName = strFile.Substring(strFile.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            //取得扩展名
            string fileType = fileName.Substring(fileName.LastIndexOf("."));
            if (fileType.ToLower() == ".xlsx")
                throw new Exception("目前暂时不支持Excel 2007上传，请转换成Excel 2003后继续上传！");
            else if (fileType.ToLower() != ".xls")
                throw new Exception("选择的不是Excel文件,请重新选择！");

            if (!Directory.Exists(uploadresource))
            {
                //创建文件路径
                Directory.CreateDirectory(uploadresource);
            }
            fileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            file.PostedFile.SaveAs(uploadresource + fileName);

            DataTable dt = new DataTable();
            string connStr = "Provider=Microsoft.Jet.Oledb.4.0;Data Source=" + uploadresource + fileName + ";Extended Properties='Excel 8.0;IMEX=1;'";

            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
                var da = new OleDbDataAdapter("Select * from [" + sheet + "$]", conn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                dt = ds.Tables[0];
            }
            ////目的：导入后把Excel删除
            try
            {
                File.Delete(uploadresource + fileName);
            }
            catch
            { }

            return dt;
        }

        /// <summary>
        /// 根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfig(string sqlPath, IDictionary<string, string> dicKey)
        {
            // Delegates with a null transaction, so the query runs on Gateway.Default outside any
            // caller transaction.
            return QueryDataFromConfig(sqlPath, dicKey, null);
        }
        /// <summary>
        ///  根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfig(string sqlPath, IDictionary<string, object> dicKey)
        {
            // Object-valued parameters reach the string overload through the three-argument object
            // overload, which converts them with ToStringDict.
            return QueryDataFromConfig(sqlPath, dicKey, null);
        }
        /// <summary>
        /// 根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfig(string sqlPath,IDictionary<string,object> dicKey, System.Data.Common.DbTransaction tran)
        {
            // The conversion is done once here, and both the substitution and the trace key lookup
            // then work on the string dictionary.
            IDictionary<string, string> dicKeyStr = dicKey.ToStringDict();
            return QueryDataFromConfig(sqlPath, dicKeyStr, tran);

        }
        /// <summary>
        /// 根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfig(string sqlPath, IDictionary<string, string> dicKey, System.Data.Common.DbTransaction tran)
        {
            // The SQL resolved by GetConfigSQL.GetSQL runs as custom SQL, inside tran when one is
            // given, and the first table of the resulting DataSet is returned. The finally block
            // logs only when tracing is on and dicKey has a StaticConstant.UNIQUE_FLAG entry,
            // whose value becomes the log key.
            DataTable dtRetun = new DataTable();
            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                sqlstr = GetConfigSQL.GetSQL(sqlPath, dicKey);
                CustomSqlSection sqlSection = Gateway.Default.FromCustomSql(sqlstr);
                if (tran != null)
                {
                    // The section returned by SetTransaction is assigned back, so the query below
                    // runs on the transaction-bound section.
                    sqlSection = sqlSection.SetTransaction(tran);
                }
                // Tables[0] requires the statement to yield a result set; the empty DataTable
                // created at the top is replaced here.
                dtRetun = sqlSection.ToDataSet().Tables[0];
                return dtRetun;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }
        /// <summary>
        /// 根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfigSingle(string sqlPath, IDictionary<string, string> dicKey, System.Data.Common.DbTransaction tran=null)
        {
            // Same flow as QueryDataFromConfig, except the text comes from GetConfigSQL.GetSQLNew
            // and tran defaults to null.
            DataTable dtRetun = new DataTable();
            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                sqlstr = GetConfigSQL.GetSQLNew(sqlPath, dicKey);

                CustomSqlSection sqlSection = Gateway.Default.FromCustomSql(sqlstr);
                if (tran != null)
                {
                    sqlSection = sqlSection.SetTransaction(tran);
                }
                dtRetun = sqlSection.ToDataSet().Tables[0];
                return dtRetun;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }


        public static DataTable QueryDataFromConfigNew(string sqlPath, IDictionary<string, string> dicKey)
        {
            // The New family builds its SQL with GetConfigSQL.GetSQLComp; its overloads chain the
            // same way as QueryDataFromConfig.
            return QueryDataFromConfigNew(sqlPath, dicKey, null);
        }
        /// <summary>
        ///  根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfigNew(string sqlPath, IDictionary<string, object> dicKey)
        {
            return QueryDataFromConfigNew(sqlPath, dicKey, null);
        }
        /// <summary>
        /// 根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfigNew(string sqlPath, IDictionary<string, object> dicKey, System.Data.Common.DbTransaction tran)
        {
            // Object values are converted with ToStringDict before reaching the string overload
            // that runs the query.
            IDictionary<string, string> dicKeyStr = dicKey.ToStringDict();
            return QueryDataFromConfigNew(sqlPath, dicKeyStr, tran);

        }
        /// <summary>
        /// 根据SQL配置文件编码查询表格，@替换key-value数据对中key的列值替换成value的值
        /// </summary>
        /// <param name="sqlPath">sql路径（key）</param>
        /// <param name="dicKey">带替换的key(key:value替换#key#)</param>
        /// <returns></returns>
        public static DataTable QueryDataFromConfigNew(string sqlPath, IDictionary<string, string> dicKey, System.Data.Common.DbTransaction tran)
        {
            DataTable dtRetun = new DataTable();
            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                // GetSQLComp produces the final statement from sqlPath and dicKey; if it throws,
                // sqlstr is still empty when the finally block runs.
                sqlstr = GetConfigSQL.GetSQLComp(sqlPath, dicKey);

                CustomSqlSection sqlSection = Gateway.Default.FromCustomSql(sqlstr);
                if (tran != null)
                {
                    sqlSection = sqlSection.SetTransaction(tran);
                }
                dtRetun = sqlSection.ToDataSet().Tables[0];
                return dtRetun;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }

        /// <summary>
        /// 查询数据返回SCALAR，查询数据中的第一列（根据XML配置文件中编写的SQL）
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <returns>执行后的查询结果scalar值</returns>
        public static object QueryDataToScalar(IDictionary<string, string> iDic, string xpath)
        {
            // Logging happens after ToScalar returns and outside any finally block, so a query
            // that throws is not logged.
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic);
            object result = Gateway.Default.FromCustomSql(sql.ToString()).ToScalar();
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG], sql);
                }
            }
            return result;
        }

        /// <summary>
        /// 查询数据返回SCALAR，查询数据中的第一列（根据XML配置文件中编写的SQL）
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <returns>执行后的查询结果scalar值</returns>
        public static object QueryDataToScalar(IDictionary<string, object> iDic, string xpath)
        {
            // Substitution works on a ToStringDict copy, while the UNIQUE_FLAG value is read from
            // the original dictionary and turned into text with ToString().
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic.ToStringDict());
            object result = Gateway.Default.FromCustomSql(sql.ToString()).ToScalar();
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG].ToString(), sql);
                }
            }
            return result;
        }

        /// <summary>
        /// 查询数据返回SCALAR，查询数据中的第一列（根据XML配置文件中编写的SQL）
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <returns>执行后的查询结果scalar值</returns>
        public static object QueryDataToScalar(IDictionary<string, string> iDic, string xpath, System.Data.Common.DbTransaction tran)
        {
            // The transaction overloads bind the statement to tran with SetTransaction; commit and
            // rollback stay with the caller.
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic);
            object result = Gateway.Default.FromCustomSql(sql.ToString()).SetTransaction(tran).ToScalar();
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG], sql);
                }
            }
            return result;
        }

        /// <summary>
        /// 查询数据返回SCALAR，查询数据中的第一列（根据XML配置文件中编写的SQL）
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <returns>执行后的查询结果scalar值</returns>
        public static object QueryDataToScalar(IDictionary<string, object> iDic, string xpath, System.Data.Common.DbTransaction tran)
        {
            // Combines the object-dictionary conversion of the second overload with the
            // transaction binding of the third.
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic.ToStringDict());
            object result = Gateway.Default.FromCustomSql(sql.ToString()).SetTransaction(tran).ToScalar();
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG].ToString(), sql);
                }
            }
            return result;
        }

        
        public static int QueryDataToRowCount(IDictionary<string, string> iDic, string xpath  )
        {
            // Resolves the SQL with GetSQLComp and returns the gateway's GetRowCount(false)
            // result. As with QueryDataToScalar, logging happens only after success.
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic);
            int count = Gateway.Default.FromCustomSql(sql.ToString()).GetRowCount(false);
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG], sql);
                }
            }
            return count;
        }
        public static int QueryDataToRowCount(IDictionary<string, object> iDic, string xpath)
        {
            // Object-dictionary form: ToStringDict feeds substitution, and the trace key is read
            // from the original dictionary.
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic.ToStringDict());

            int count = Gateway.Default.FromCustomSql(sql.ToString()).GetRowCount(false);
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG].ToString(), sql);
                }
            }
            return count;
        }

        public static int QueryDataToRowCount(IDictionary<string, string> iDic, string xpath,System.Data.Common.DbTransaction tran)
        {
            // Binds the count query to tran; the caller keeps ownership of the transaction.
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic);
            int count = Gateway.Default.FromCustomSql(sql.ToString()).SetTransaction(tran).GetRowCount(false);
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG], sql);
                }
            }
            return count;
        }
        public static int QueryDataToRowCount(IDictionary<string, object> iDic, string xpath,System.Data.Common.DbTransaction tran)
        {
            // Transaction-bound count for object-valued parameters, combining the two previous
            // variations.
            DateTime curTime = DateTime.Now;
            string sql = GetConfigSQL.GetSQLComp(xpath, iDic.ToStringDict());

            int count = Gateway.Default.FromCustomSql(sql.ToString()).SetTransaction(tran).GetRowCount(false);
            if (GetTraceConfig())
            {
                if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                {
                    WriteExcuteLogIntoCache(curTime, iDic[StaticConstant.UNIQUE_FLAG].ToString(), sql);
                }
            }
            return count;
        }


        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="iDic"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static int UpdateDataInfo(IDictionary<string, string> iDic, string xpath)
        {
            // The (dictionary, path) and (path, dictionary) overloads behave alike: resolve with
            // GetSQLComp, execute on Gateway.Default, and return the affected-row count.
            DateTime dt = DateTime.Now;
            string sql = string.Empty;
            try
            {
                // sql is initialised to empty because C# requires definite assignment before the
                // finally block reads it. If GetSQLComp throws, the trace receives empty text.
                sql = GetConfigSQL.GetSQLComp(xpath, iDic);
                int iNum = Gateway.Default.FromCustomSql(sql).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, iDic[StaticConstant.UNIQUE_FLAG], sql);
                    }
                }
            }

        }
        public static int UpdateDataInfo(IDictionary<string, object> iDic, string xpath)
        {
            DateTime dt = DateTime.Now;
            string sql = string.Empty;
            try
            {
                // The object dictionary is converted with ToStringDict for the SQL, and its
                // UNIQUE_FLAG value goes through ToString() for the trace key.
                sql = GetConfigSQL.GetSQLComp(xpath, iDic.ToStringDict());
                int iNum = Gateway.Default.FromCustomSql(sql).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, iDic[StaticConstant.UNIQUE_FLAG].ToString(), sql);
                    }
                }
            }

        }
        /// <summary>
        /// 更新\插入\删除单条数据信息的操作，即XML文件中指定的sql中一条语句的操作
        /// </summary>
        /// <param name="iDic">传入的参数</param>
        /// <param name="xpath">指定的sql语句,把其中的参数用"{参数}"做标记 例:FilePath.xml中的Kzyx_DtGsGenar_AddDid</param>
        /// <returns>操作影响行数</returns>
        public static int UpdateDataInfo(string xpath, IDictionary<string, string> iDic)
        {
            DateTime dt = DateTime.Now;
            string sql = string.Empty;
            try
            {
                // Same execution as the (dictionary, path) overload; only the parameter order
                // differs.
                sql = GetConfigSQL.GetSQLComp(xpath, iDic);

                int iNum = Gateway.Default.FromCustomSql(sql).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, iDic[StaticConstant.UNIQUE_FLAG], sql);
                    }
                }
            }

        }

        public static int UpdateDataInfo(string strSQL, string guid, System.Data.Common.DbTransaction tran)
        { 
                // Executes strSQL exactly as given, with no configuration lookup, inside tran;
                // guid serves only as the trace key.
                DateTime dt = DateTime.Now;
                try
                {
                    int iNum = Gateway.Default.FromCustomSql(strSQL).SetTransaction(tran).ExecuteNonQuery();
                    return iNum;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (GetTraceConfig())
                    {
                        WriteExcuteLogIntoCache(dt, guid, strSQL);
                    }
                }
        }

        public static void UpdateDataInfo(List<string> sqlList, string guid, System.Data.Common.DbTransaction tran)
        {
            // Runs the statements one after another in tran and returns nothing. A statement is
            // added to the trace text only after it succeeds, so after a failure the trace lists
            // only those that completed.
            DateTime dt = DateTime.Now;
            StringBuilder sb = new StringBuilder();
            try
            {
                for (int i = 0; i < sqlList.Count; i++)
                {
                    Gateway.Default.FromCustomSql(sqlList[i]).SetTransaction(tran).ExecuteNonQuery();
                    // Each executed statement is followed by ';' in the trace, so two statements
                    // produce 'S1;S2;'.
                    sb.Append(sqlList[i] + ";");
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    WriteExcuteLogIntoCache(dt,guid, sb.ToString());
                }
            }
        }

        public static int UpdateDataInfo(string strSQL, string guid)
        {
            // Raw SQL on Gateway.Default with no transaction; the statement is traced in finally
            // whether or not it succeeds.
            DateTime dt = DateTime.Now;
            try
            {
                int iNum = Gateway.Default.FromCustomSql(strSQL).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally {
                if (GetTraceConfig())
                {
                    WriteExcuteLogIntoCache(dt, guid, strSQL);
                }
            }
        }

        public static int UpdateDataInfo(IDictionary<string, string> iDic, string xpath,System.Data.Common.DbTransaction tran)
            {
            // Binds the resolved statement to tran, and the caller decides whether it commits.
            DateTime dt = DateTime.Now;
            string sql = string.Empty;
            try
            {

                sql = GetConfigSQL.GetSQLComp(xpath, iDic);
                int iNum = Gateway.Default.FromCustomSql(sql).SetTransaction(tran).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, iDic[StaticConstant.UNIQUE_FLAG], sql);
                    }
                }
            }

        }

        /// <summary>
        /// 更新\插入\删除单条数据信息的操作，即XML文件中指定的sql中一条语句的操作
        /// </summary>
        /// <param name="iDic">传入的参数</param>
        /// <param name="xpath">指定的sql语句,把其中的参数用"{参数}"做标记 例:FilePath.xml中的Kzyx_DtGsGenar_AddDid</param>
        /// <returns>操作影响行数</returns>
        public static int UpdateDataInfo(string xpath, IDictionary<string, string> iDic,System.Data.Common.DbTransaction tran)
        {
            // Transaction-bound form with the path first; otherwise identical to the overload
            // above.
            DateTime dt = DateTime.Now;
            string sql = string.Empty;
            try
            {
                sql = GetConfigSQL.GetSQLComp(xpath, iDic);

                int iNum = Gateway.Default.FromCustomSql(sql).SetTransaction(tran).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, iDic[StaticConstant.UNIQUE_FLAG], sql);
                    }
                }
            }

        }

        public static int UpdateDataInfo(string xpath, IDictionary<string, object> iDic, System.Data.Common.DbTransaction tran)
        {
            // Object-valued parameters are converted with ToStringDict, and the trace key is taken
            // with ToString() from the original entry.
            DateTime dt = DateTime.Now;
            string sql = string.Empty;
            try
            {
                sql = GetConfigSQL.GetSQLComp(xpath, iDic.ToStringDict());

                int iNum = Gateway.Default.FromCustomSql(sql).SetTransaction(tran).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, iDic[StaticConstant.UNIQUE_FLAG].ToString(), sql);
                    }
                }
            }

        }


        /// <summary>
        /// 执行doupdate/insert/delete
        /// </summary>
        /// <param name="sql">sql</param>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        public static int ExcuteQuery(string sql, string guid)
        {
            // Runs sql through ExecuteNonQuery and returns the affected-row count; the trace is
            // written only when execution succeeds.
            int row = 0;
            DateTime curTime = DateTime.Now;
            //执行SQL语句并返回结果集
            row = Gateway.Default.FromCustomSql(sql).ExecuteNonQuery();
            if (GetTraceConfig())
            {
                 WriteExcuteLogIntoCache(curTime, guid, sql);
            }
            return row;
        }

        /// <summary>
        /// 执行SQL语句返回Datatable
        /// </summary>
        /// <param name="sql">sql</param>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        public static DataTable ExcuteQueryResult(string sql, string guid)
        {
            // Returns the first table of the query's DataSet; the empty DataTable created here is
            // replaced by that table.
            DataTable dataRow = new DataTable();
            DateTime curTime = DateTime.Now;
            //执行SQL语句并返回结果集
            dataRow = Gateway.Default.FromCustomSql(sql).ToDataSet().Tables[0];
            if (GetTraceConfig())
            {
                WriteExcuteLogIntoCache(curTime, guid, sql);
            }
            return dataRow;
        }

        /// <summary>
        /// 根据传入的SQL语句编码查询表格（返回DataTable）
        /// 增加分页操作
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <param name="Key">XML文件中指定的Section</param>
        /// <returns>返回DataTable</returns>
        [System.Obsolete("此方法废弃，如果要使用Page请用Page的方法")]
        public static IDictionary<string, object> QueryPageData(string sqlPath, IDictionary<string, string> dicKey)
        {
            // Failures are not thrown: the catch returns this dictionary with the flag under
            // MessageType.消息返回标记 set to "0", so callers must check that flag before reading
            // results.
            IDictionary<string, object> iResult = new Dictionary<string, object>();

            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                IDictionary<string, string> dicKeyTemp = new Dictionary<string, string>();
                // Copies dicKey without the keys named in the condition, so those entries are not
                // offered to GetConfigSQL.GetSQL for substitution. The enumerator is non-generic,
                // so each Current is cast back to KeyValuePair<string, string>.
                System.Collections.IEnumerator rator = dicKey.GetEnumerator();
                while (rator.MoveNext())
                {
                    string dicKeyID = ((KeyValuePair<string, string>)rator.Current).Key;

                    if (dicKeyID != "#TOTAL_COUNT" && dicKeyID != "#PAGE_NO#" && dicKeyID != "#PAGE_NUM#" && dicKeyID != "#TOTAL_PAGE#")
                        dicKeyTemp[dicKeyID] = dicKey[dicKeyID];
                }

                sqlstr = GetConfigSQL.GetSQL(sqlPath, dicKeyTemp);

                int recordCount = 0; //根据sql返回到的总数量
                int pageNo = 0; //指定的需要反回的页码
                int pageRecords = 0;  //每页显示记录数

                // Defaults are 30 rows per page and page 1 when the keys are absent. Present
                // values go through int.Parse, so an empty or non-numeric value throws and ends in
                // the failure result.
                if (dicKey.ContainsKey("#PAGE_NUM#"))
                {
                    pageRecords = int.Parse(dicKey["#PAGE_NUM#"]);
                }
                else
                {
                    pageRecords = 30;
                }
                if (dicKey.ContainsKey("#PAGE_NO#"))
                {
                    pageNo = int.Parse(dicKey["#PAGE_NO#"]);
                }
                else
                {
                    pageNo = 1;
                }

                // The count wraps the query as a subquery and runs only when #TOTAL_COUNT# is not
                // supplied, so a caller can pass back an earlier count for later pages.
                string rawSql = "SELECT count(1) from (" + sqlstr + ")";

                DataTable dtResult;
                if (dicKey.ContainsKey("#TOTAL_COUNT#"))
                {
                    recordCount = int.Parse(dicKey["#TOTAL_COUNT#"]);
                }
                else
                {
                    dtResult = Gateway.Default.FromCustomSql(rawSql).ToDataSet().Tables[0];
                    //返回的总数量
                    recordCount = dtResult.Rows.Count > 0 ? int.Parse(dtResult.Rows[0][0].ToString()) : 0;
                }

                // Page count rounds up: 95 rows at 30 per page give 95 % 30 = 5, so 95 / 30 + 1 =
                // 4 pages, while 90 rows give exactly 3. A page size of 0 makes the modulo throw
                // DivideByZeroException, which ends in the failure result.
                if (recordCount % pageRecords == 0)
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords;
                }
                else
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords + 1;
                }

                // For page 2 with 30 rows per page, startNum is 31 and endNum is 60.
                int startNum = (pageNo - 1) * pageRecords + 1;
                int endNum = pageNo * pageRecords;
                //生成查询SQL
                sqlstr = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + sqlstr + ")myTable where rownum<=" + endNum.ToString();
                // Two levels are needed because Oracle numbers rows as they are produced, so
                // filtering on 'rownum >= 31' directly returns nothing. The inner query caps at
                // endNum and exposes ROWNUM as ROWNO; the outer query keeps ROWNO from startNum.
                // The first_rows hint asks the optimizer to return the first pageRecords rows
                // quickly.
                sqlstr = "SELECT /*+ first_rows(" + pageRecords + ") */ * from (" + sqlstr + ") where rowno>=" + startNum.ToString();

                dtResult = Gateway.Default.FromCustomSql(sqlstr).ToDataSet().Tables[0];
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
                // This method stores TOTAL_COUNT and DT_RESULT without the surrounding '#'. The
                // other paging methods use '#TOTAL_COUNT#' and '#DT_RESULT#'; '#TOTAL_PAGE#' is
                // set above in all of them.
                iResult["TOTAL_COUNT"] = recordCount;
                iResult["DT_RESULT"] = dtResult;
                // "1" under 消息返回标记 marks success, and 用户提醒信息 carries the message shown to the
                // user.
                iResult[MessageType.消息返回标记] = "1";
                iResult[MessageType.用户提醒信息] = "查询成功！";

                return iResult;
            }
            catch (Exception )
            {
                iResult[MessageType.消息返回标记] = "0";
                iResult[MessageType.用户提醒信息] = "查询失败！" ;
                return iResult;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }

        /// <summary>
        /// 根据传入的SQL语句编码查询表格（返回DataTable）
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <param name="Key">XML文件中指定的Section</param>
        /// <returns>返回DataTable</returns>
         [System.Obsolete("此方法已经废弃，如果要使用Page请调用MDS_PAGE的方法！")]
        public static IDictionary<string, object> QueryPageDataNew(string sqlPath, IDictionary<string, string> dicKey)
        {
            // Same paging and failure handling as QueryPageData, but the base SQL comes from
            // GetConfigSQL.GetSQLNew and results use the '#'-wrapped keys.
            IDictionary<string, object> iResult = new Dictionary<string, object>();

            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                IDictionary<string, string> dicKeyTemp = new Dictionary<string, string>();
                System.Collections.IEnumerator rator = dicKey.GetEnumerator();
                while (rator.MoveNext())
                {
                    string dicKeyID = ((KeyValuePair<string, string>)rator.Current).Key;

                    if (dicKeyID != "#TOTAL_COUNT" && dicKeyID != "#PAGE_NO#" && dicKeyID != "#PAGE_NUM#" && dicKeyID != "#TOTAL_PAGE#")
                        dicKeyTemp[dicKeyID] = dicKey[dicKeyID];
                }

                sqlstr = GetConfigSQL.GetSQLNew(sqlPath, dicKeyTemp);

                int recordCount = 0; //根据sql返回到的总数量
                int pageNo = 0; //指定的需要反回的页码
                int pageRecords = 0;  //每页显示记录数

                if (dicKey.ContainsKey("#PAGE_NUM#"))
                {
                    pageRecords = int.Parse(dicKey["#PAGE_NUM#"]);
                }
                else
                {
                    pageRecords = 30;
                }
                if (dicKey.ContainsKey("#PAGE_NO#"))
                {
                    pageNo = int.Parse(dicKey["#PAGE_NO#"]);
                }
                else
                {
                    pageNo = 1;
                }

                string rawSql = "SELECT count(1) from (" + sqlstr + ")";

                DataTable dtResult;
                if (dicKey.ContainsKey("#TOTAL_COUNT#"))
                {
                    recordCount = int.Parse(dicKey["#TOTAL_COUNT#"]);
                }
                else
                {
                    dtResult = Gateway.Default.FromCustomSql(rawSql).ToDataSet().Tables[0];
                    //返回的总数量
                    recordCount = dtResult.Rows.Count > 0 ? int.Parse(dtResult.Rows[0][0].ToString()) : 0;
                }

                if (recordCount % pageRecords == 0)
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords;
                }
                else
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords + 1;
                }

                int startNum = (pageNo - 1) * pageRecords + 1;
                int endNum = pageNo * pageRecords;
                //生成查询SQL
                sqlstr = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + sqlstr + ")myTable where rownum<=" + endNum.ToString();
                sqlstr = "SELECT /*+ first_rows(" + pageRecords + ") */ * from (" + sqlstr + ") where rowno>=" + startNum.ToString();

                dtResult = Gateway.Default.FromCustomSql(sqlstr).ToDataSet().Tables[0];
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
                iResult["#TOTAL_COUNT#"] = recordCount;
                iResult["#DT_RESULT#"] = dtResult;
                iResult[MessageType.消息返回标记] = "1";
                iResult[MessageType.用户提醒信息] = "查询成功！";

                return iResult;
            }
            catch (Exception )
            {
                iResult[MessageType.消息返回标记] = "0";
                iResult[MessageType.用户提醒信息] = "查询失败！";
                return iResult;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }

        /// <summary>
        /// 根据传入的SQL语句编码查询表格（返回DataTable）
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <param name="Key">XML文件中指定的Section</param>
        /// <returns>返回DataTable</returns>
        [System.Obsolete("此方法已经废弃，如果要使用Page请调用MDS_PAGE的方法！")]
        public static IDictionary<string, object> QueryPageDataComp(string sqlPath, IDictionary<string, string> dicKey)
        {
            // Like QueryPageDataNew, but the base SQL comes from GetSQLComp, empty paging values
            // count as absent, and WriteTraceLog records timings for SQL building and for the page
            // query.
            IDictionary<string, object> iResult = new Dictionary<string, object>();

            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                IDictionary<string, string> dicKeyTemp = new Dictionary<string, string>();
                System.Collections.IEnumerator rator = dicKey.GetEnumerator();
                while (rator.MoveNext())
                {
                    string dicKeyID = ((KeyValuePair<string, string>)rator.Current).Key;

                    if (dicKeyID != "#TOTAL_COUNT" && dicKeyID != "#PAGE_NO#" && dicKeyID != "#PAGE_NUM#" && dicKeyID != "#TOTAL_PAGE#")
                        dicKeyTemp[dicKeyID] = dicKey[dicKeyID];
                }
                // Start mark for the SQLAnalysis timing, which covers only GetSQLComp.
                DateTime dtnow=DateTime.Now;
                sqlstr = GetConfigSQL.GetSQLComp(sqlPath, dicKeyTemp);
                // WriteTraceLog is called without a GetTraceConfig() check, so it writes to the
                // cache on each call. An exception from the cache lands in the catch and yields
                // the failure result.
                WriteTraceLog("SQLAnalysis", "", dtnow);
                int recordCount = 0; //根据sql返回到的总数量
                int pageNo = 0; //指定的需要反回的页码
                int pageRecords = 0;  //每页显示记录数

                // An empty #PAGE_NUM#, #PAGE_NO# or #TOTAL_COUNT# is treated like a missing key
                // and falls back to the default or to counting.
                if (dicKey.ContainsKey("#PAGE_NUM#") && dicKey["#PAGE_NUM#"] != "")
                {
                    pageRecords = int.Parse(dicKey["#PAGE_NUM#"]);
                }
                else
                {
                    pageRecords = 30;
                }
                if (dicKey.ContainsKey("#PAGE_NO#") && dicKey["#PAGE_NO#"]!="")
                {
                    pageNo = int.Parse(dicKey["#PAGE_NO#"]);
                }
                else
                {
                    pageNo = 1;
                }

                string rawSql = "SELECT count(1) from (" + sqlstr + ")";

                DataTable dtResult;
                if (dicKey.ContainsKey("#TOTAL_COUNT#")&&dicKey["#TOTAL_COUNT#"]!="")
                {
                    recordCount = int.Parse(dicKey["#TOTAL_COUNT#"]);
                }
                else
                {
                    dtResult = Gateway.Default.FromCustomSql(rawSql).ToDataSet().Tables[0];
                    //返回的总数量
                    recordCount = dtResult.Rows.Count > 0 ? int.Parse(dtResult.Rows[0][0].ToString()) : 0;
                }

                if (recordCount % pageRecords == 0)
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords;
                }
                else
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords + 1;
                }

                int startNum = (pageNo - 1) * pageRecords + 1;
                int endNum = pageNo * pageRecords;
                //生成查询SQL
                sqlstr = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + sqlstr + ")myTable where rownum<=" + endNum.ToString();
                sqlstr = "SELECT /*+ first_rows(" + pageRecords + ") */ * from (" + sqlstr + ") where rowno>=" + startNum.ToString();
                // Start mark for the SQLExcute timing, which covers the page query but not the
                // count query above.
                DateTime dtnow2 = DateTime.Now;
                dtResult = Gateway.Default.FromCustomSql(sqlstr).ToDataSet().Tables[0];
                WriteTraceLog("SQLExcute", "", dtnow2);

                iResult["#TOTAL_COUNT#"] = recordCount;
                iResult["#DT_RESULT#"] = dtResult;
                iResult[MessageType.消息返回标记] = "1";
                iResult[MessageType.用户提醒信息] = "查询成功！";

                return iResult;
            }
            catch (Exception )
            {
                iResult[MessageType.消息返回标记] = "0";
                iResult[MessageType.用户提醒信息] = "查询失败！";
                return iResult;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }

        /// <summary>
        /// 根据传入的SQL语句编码查询表格（返回DataTable）
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <param name="Key">XML文件中指定的Section</param>
        /// <returns>返回DataTable</returns>
        [System.Obsolete("此方法已经废弃，如果要使用Page请调用MDS_PAGE的方法！")]
        public static IDictionary<string, object> QueryPageDataComp(string sqlPath, IDictionary<string, string> dicKey, System.Data.Common.DbTransaction tran)
        {
            // Same as the two-argument QueryPageDataComp, except both the count and page queries
            // run in tran and no WriteTraceLog timings are written.
            IDictionary<string, object> iResult = new Dictionary<string, object>();

            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                IDictionary<string, string> dicKeyTemp = new Dictionary<string, string>();
                System.Collections.IEnumerator rator = dicKey.GetEnumerator();
                while (rator.MoveNext())
                {
                    string dicKeyID = ((KeyValuePair<string, string>)rator.Current).Key;

                    if (dicKeyID != "#TOTAL_COUNT" && dicKeyID != "#PAGE_NO#" && dicKeyID != "#PAGE_NUM#" && dicKeyID != "#TOTAL_PAGE#")
                        dicKeyTemp[dicKeyID] = dicKey[dicKeyID];
                }

                sqlstr = GetConfigSQL.GetSQLComp(sqlPath, dicKeyTemp);

                int recordCount = 0; //根据sql返回到的总数量
                int pageNo = 0; //指定的需要反回的页码
                int pageRecords = 0;  //每页显示记录数

                if (dicKey.ContainsKey("#PAGE_NUM#") && dicKey["#PAGE_NUM#"] != "")
                {
                    pageRecords = int.Parse(dicKey["#PAGE_NUM#"]);
                }
                else
                {
                    pageRecords = 30;
                }
                if (dicKey.ContainsKey("#PAGE_NO#") && dicKey["#PAGE_NO#"] != "")
                {
                    pageNo = int.Parse(dicKey["#PAGE_NO#"]);
                }
                else
                {
                    pageNo = 1;
                }

                string rawSql = "SELECT count(1) from (" + sqlstr + ")";

                DataTable dtResult;
                if (dicKey.ContainsKey("#TOTAL_COUNT#") && dicKey["#TOTAL_COUNT#"] != "")
                {
                    recordCount = int.Parse(dicKey["#TOTAL_COUNT#"]);
                }
                else
                {
                    // The count query joins the caller's transaction, so it can see uncommitted
                    // rows written earlier in tran.
                    dtResult = Gateway.Default.FromCustomSql(rawSql).SetTransaction(tran).ToDataSet().Tables[0];
                    //返回的总数量
                    recordCount = dtResult.Rows.Count > 0 ? int.Parse(dtResult.Rows[0][0].ToString()) : 0;
                }

                if (recordCount % pageRecords == 0)
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords;
                }
                else
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords + 1;
                }

                int startNum = (pageNo - 1) * pageRecords + 1;
                int endNum = pageNo * pageRecords;
                //生成查询SQL
                sqlstr = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + sqlstr + ")myTable where rownum<=" + endNum.ToString();
                sqlstr = "SELECT /*+ first_rows(" + pageRecords + ") */ * from (" + sqlstr + ") where rowno>=" + startNum.ToString();

                dtResult = Gateway.Default.FromCustomSql(sqlstr).SetTransaction(tran).ToDataSet().Tables[0];

                iResult["#TOTAL_COUNT#"] = recordCount;
                iResult["#DT_RESULT#"] = dtResult;
                iResult[MessageType.消息返回标记] = "1";
                iResult[MessageType.用户提醒信息] = "查询成功！";

                return iResult;
            }
            catch (Exception )
            {
                iResult[MessageType.消息返回标记] = "0";
                iResult[MessageType.用户提醒信息] = "查询失败！";
                return iResult;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }
        /// <summary>
        /// 获取是否进行日志追踪
        /// </summary>
        /// <returns></returns>
        public static bool GetTraceConfig()
        {
            // Returns the constant false, so the GetTraceConfig() checks across this class skip
            // their logging branches.
            return false; 
        }
        /// <summary>
        /// 写入执行的sql 到cache
        /// </summary>
        /// <param name="dateNow"></param>
        /// <param name="guid"></param>
        /// <param name="strSQL"></param>
        public static void WriteExcuteLogIntoCacheOld(DateTime dateNow,string guid,string strSQL)
        {
            // Stores one row per executed statement in a DataTable cached under guid, creating the
            // table with nine columns on first use. When guid is empty, the key is itself read
            // from the cache under the request's AnonymousID, which needs a current HttpContext.
            try
            {
                if (GetTraceConfig())
                {
                    // Elapsed milliseconds are rebuilt from the Minutes, Seconds and Milliseconds
                    // parts of the absolute difference: 1 min 2.5 s gives 1*60000 + 2*1000 + 500 =
                    // 62,500.
                    TimeSpan t1 = new TimeSpan(dateNow.Ticks);    //获取一个时间间隔
                    TimeSpan t2 = new TimeSpan(System.DateTime.Now.Ticks);
                    int minute = int.Parse(t1.Subtract(t2).Duration().Minutes.ToString());
                    int sencond = int.Parse(t1.Subtract(t2).Duration().Seconds.ToString());
                    int minicond = int.Parse(t1.Subtract(t2).Duration().Milliseconds.ToString());
                    int time = minute * 60 * 1000 + sencond * 1000 + minicond;

                    CacheClient c = new CacheClient();
                    if (guid == "")
                        guid = (string)c.Get(HttpContext.Current.Request.AnonymousID);
                    object objCache = c.Get(guid);
                    if (objCache != null)
                    {
                        System.Data.DataTable dtCache = (System.Data.DataTable)objCache;
                        // Row order follows the column order created below: Type "1", an empty
                        // ExcuteMethod, elapsed time, the SQL, start and end stamps as 'yyyy-MM-dd
                        // HH:mm:ss:fff', then empty user, module and IP.
                        dtCache.Rows.Add("1", "", time, strSQL.Trim(), dateNow.ToString("yyyy-MM-dd HH:mm:ss:fff"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"), "", "", "");
                        // The modified table is written back with Update so the cache holds the
                        // appended row.
                        c.Update(guid, dtCache);
                    }
                    else
                    {
                        System.Data.DataTable dtCache = new System.Data.DataTable();
                        System.Data.DataColumn column = new System.Data.DataColumn();
                        column.ColumnName = "Type";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "ExcuteMethod";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "LastTime";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "Content";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "StartTime";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "EndTime";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "ExcuteUser";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "Module";
                        dtCache.Columns.Add(column);

                        column = new System.Data.DataColumn();
                        column.ColumnName = "IP";
                        dtCache.Columns.Add(column);

                        dtCache.Rows.Add("1", "", time, strSQL, dateNow.ToString("yyyy-MM-dd HH:mm:ss:fff"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"), "", "", "");
                        c.Set(guid, dtCache);
                    }
                    
                }
            }
            catch (Exception )
            {
                //不作任何处理
            }
        }
        /// <summary>
        /// Its body is empty, so the trace calls made to it from this class store nothing.
        /// </summary>
        public static void WriteExcuteLogIntoCache(DateTime dateNow, string guid, string strSQL)
        {
        }
        public static void WriteNetTestIntoCache(string guid,DateTime _dateStart,DateTime _dateEnd ,string _info,string _user_name)
        {
            try
            {
                if (GetTraceConfig())
                {


                    // Runs only when tracing is enabled. An empty guid is replaced with a new one
                    // from StringHelper.GetGUID so that the record still has an identifier.
                    CacheClient c = new CacheClient();
                    if (guid == "")
                    {
                        guid = StringHelper.GetGUID();
                    }
                    object[] objArray = new object[10];
                    TimeSpan t1 = new TimeSpan(_dateStart.Ticks);    //获取一个时间间隔
                    TimeSpan t2 = new TimeSpan(_dateEnd.Ticks);
                    // Elapsed time is the full difference in milliseconds, rounded by
                    // Convert.ToInt32: a start at 10:00:00.000 and an end at 10:00:01.250 give
                    // 1250.
                    int time = Convert.ToInt32((t2 - t1).TotalMilliseconds);
                    objArray[0] = guid;
                    objArray[1] = _dateStart;
                    objArray[2] = _dateEnd;
                    objArray[3] = _info;
                    objArray[4] = "";
                    objArray[5] = "";
                    objArray[6] = _user_name;
                    objArray[7] = "";
                    objArray[8] = "";
                    objArray[9] = time;
                    // Increment on StaticConstant.UNIQUE_FLAG hands out a sequence number n, and
                    // the record is stored under the flag plus '_' plus n. If Set reports failure,
                    // the counter is written back to n - 1 so the next call reuses that number.
                    ulong unqiue = c.Increment(StaticConstant.UNIQUE_FLAG, 0, 1);
                    bool addresult = c.Set(StaticConstant.UNIQUE_FLAG + "_" + unqiue, objArray);
                    if (!addresult)
                        c.Update(StaticConstant.UNIQUE_FLAG, unqiue - 1);


                }
            }
            catch (Exception )
            {
                //不作任何处理
            }
        }
        /// <summary>
        /// 执行时间统计
        /// </summary>
        /// <param name="methodName">按哪个方法统计</param>
        /// <param name="guidKey">guid 唯一标记</param>
        private static void WriteTraceLog(string methodName, string guidKey, DateTime dtNow)
        {
            // Elapsed milliseconds use the same Minutes/Seconds/Milliseconds arithmetic as
            // WriteExcuteLogIntoCacheOld.
            TimeSpan t1 = new TimeSpan(dtNow.Ticks); //获取一个时间间隔
            TimeSpan t2 = new TimeSpan(System.DateTime.Now.Ticks);
            int minute = int.Parse(t1.Subtract(t2).Duration().Minutes.ToString());
            int sencond = int.Parse(t1.Subtract(t2).Duration().Seconds.ToString());
            int minicond = int.Parse(t1.Subtract(t2).Duration().Milliseconds.ToString());
            int time = minute * 60 * 1000 + sencond * 1000 + minicond;
            CacheClient c = new CacheClient();
            // Record layout: method name, elapsed milliseconds as text, guidKey, and the start
            // time.
            object[] objArray = new object[4];
            objArray[0] = methodName;
            objArray[1] = time.ToString();
            objArray[2] = guidKey;
            objArray[3] = dtNow;

            // Uses its own counter key "ExcuteTimeClass", with the same numbering and
            // roll-back-on-failed-Set rule as WriteNetTestIntoCache.
            ulong unqiue = c.Increment("ExcuteTimeClass", 0, 1);
            bool addresult = c.Set("ExcuteTimeClass_" + unqiue, objArray);
            if (!addresult)
                c.Update("ExcuteTimeClass", unqiue - 1);
        }
        /// <summary>
        /// 根据传入的SQL语句编码查询表格（返回DataTable）
        /// </summary>
        /// <param name="strXmlPath">参数键值集合</param>
        /// <param name="Key">XML文件中指定的Section</param>
        /// <returns>返回DataTable</returns>
        private static DataTable QueryDataFromSQL(string strSQL, System.Data.Common.DbParameter[] parr, System.Data.Common.DbTransaction tran = null)
        {

            DataTable dtReturn = new DataTable();
            // Binds each DbParameter as an input by name, DbType and value with size 0, then
            // returns the first result table, inside tran when one is given.
            CustomSqlSection sqlExcute = Gateway.Default.FromCustomSql(strSQL);
            for (int i = 0; i < parr.Length; i++)
            {
                sqlExcute.AddInputParameter(parr[i].ParameterName, parr[i].DbType, parr[i].Value, 0);
            }
            try
            {
                if (tran == null)
                    dtReturn = sqlExcute.ToDataSet().Tables[0];
                else
                    dtReturn = sqlExcute.SetTransaction(tran).ToDataSet().Tables[0];

            }
            catch 
            {
                throw;
            }

            return dtReturn;
        }
        /// <summary>
        /// 分页单条数据的带SQL语
        /// </summary>
        /// <param name="iDic">参数集合</param>
        /// <param name="tran">外部Sql事务</param>
        /// <returns></returns>
        private static DataTable QueryPageDataFromSQL(IDictionary<string, object> dicKey, System.Data.Common.DbTransaction tran = null)
        {
            // Reads all inputs from dicKey: #SQL#, an optional #SQL_COUNT#, #PAGE_NO# and
            // #PAGE_NUM# (defaults 1 and 30), and #PARAMETER#.
            string strSQL = string.Empty;
            string strSQLCount = string.Empty;
            if (dicKey.ContainsKey("#SQL#"))
                strSQL = dicKey["#SQL#"].ToString();
            int pageNO = 0;
            int pageSize = 0;
            if (dicKey.ContainsKey("#SQL_COUNT#") && dicKey["#SQL_COUNT#"] != "")
            {
                strSQLCount = dicKey["#SQL_COUNT#"].ToString();
            }
            else
            {
                // Without a supplied count query, the count is taken by wrapping #SQL# in 'SELECT
                // count(1) from (...)'; with no #SQL# both stay empty.
                if (strSQL != string.Empty)
                    strSQLCount = "SELECT count(1) from (" + strSQL + ")";
            }
            if (dicKey.ContainsKey("#PAGE_NO#") && dicKey["#PAGE_NO#"] != "")
            {
                pageNO = int.Parse(dicKey["#PAGE_NO#"].ToString());
            }
            else
            {
                pageNO = 1;
            }
            if (dicKey.ContainsKey("#PAGE_NUM#") && dicKey["#PAGE_NUM#"] != "")
            {
                pageSize = int.Parse(dicKey["#PAGE_NUM#"].ToString());
            }
            else
            {
                pageSize = 30;
            }
            DataTable dtReturn = new DataTable();
            CustomSqlSection sqlExcute = Gateway.Default.FromCustomSql(strSQL);
            // #PARAMETER# must be present and hold a DbParameter array; otherwise the indexer or
            // the cast throws before any query runs.
            System.Data.Common.DbParameter[] dbps = (System.Data.Common.DbParameter[])dicKey["#PARAMETER#"];
            for (int i = 0; i < dbps.Length; i++)
            {
                sqlExcute.AddInputParameter(dbps[i].ParameterName, dbps[i].DbType, dbps[i].Value, 0);
            }
            try
            {
                // ToDataTable receives page size, page number and the count SQL, and the first
                // table of its result is returned.
                if (tran == null)
                    dtReturn = sqlExcute.ToDataTable(pageSize, pageNO, strSQLCount).Tables[0];
                else
                    dtReturn = sqlExcute.SetTransaction(tran).ToDataTable(pageSize, pageNO, strSQLCount).Tables[0];

            }
            catch 
            {
                throw;
            }

            return dtReturn;
        }

        /// <summary>
        /// 使用的外部数据库链接，根据传入的SQL语句编码查询表格（返回DataTable）
        /// </summary>
        /// <param name="strXmlPath">参数键值集合</param>
        /// <param name="Key">XML文件中指定的Section</param>
        /// <param name="conn">用户自定义的数据库连接</param>
        /// <returns>返回DataTable</returns>
        public static DataTable QueryDataWithConnection(string sqlPath, IDictionary<string, string> dicKey, string conn)
        {
            // Builds a new Gateway from the conn string on each call, takes its text from
            // GetSQLNew, and returns the first result table.
            DataTable dtRetun = new DataTable();
            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                sqlstr = GetConfigSQL.GetSQLNew(sqlPath, dicKey);
                Gateway gw=new Gateway(conn);
                CustomSqlSection sqlSection = gw.FromCustomSql(sqlstr);
                dtRetun = sqlSection.ToDataSet().Tables[0];
                return dtRetun;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }
        /// <summary>
        /// 根据XML配置文件定义的SQL执行  修改、删除、更新操作（使用了新连接字符串对象，不采用默认连接字符串）
        /// </summary>
        /// <param name="iDic">传入参数（参数名大写）</param>
        /// <param name="xpath">XML配置文件定义的SQL执行路径以及节点</param>
        /// <param name="conn">数据连接字符串对象</param>
        /// <returns>返回执行结果（影响行数）</returns>
        public static int UpdateDataInfo(string xpath, IDictionary<string, string> iDic,string conn )
        {
            // Resolves the SQL with GetSQLComp and executes it on a Gateway built from conn
            // instead of Gateway.Default, returning the affected-row count.
            DateTime dt = DateTime.Now;
            string sql = string.Empty;
            try
            {
                sql = GetConfigSQL.GetSQLComp(xpath, iDic);

                Gateway gw1=new Gateway(conn);
                int iNum = gw1.FromCustomSql(sql).ExecuteNonQuery();
                return iNum;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (iDic.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, iDic[StaticConstant.UNIQUE_FLAG].ToString(), sql);
                    }
                }
            }

        }

        /// <summary>
        /// 根据传入的SQL语句编码查询表格（返回DataTable） 增加分页操作 使用了新连接字符串对象，不采用默认连接字符串
        /// </summary>
        /// <param name="iDic">参数键值集合</param>
        /// <param name="Key">XML文件中指定的Section</param>
        /// <returns>返回DataTable</returns>
        public static IDictionary<string, object> QueryPageDataWithConnection(string sqlPath, IDictionary<string, string> dicKey,string conn)
        {
            // The count and page queries each build their own Gateway from conn. Paging rules and
            // failure flags match QueryPageDataComp, without the timing logs.
            IDictionary<string, object> iResult = new Dictionary<string, object>();

            DateTime dt = DateTime.Now;
            string sqlstr = string.Empty;
            try
            {
                IDictionary<string, string> dicKeyTemp = new Dictionary<string, string>();
                System.Collections.IEnumerator rator = dicKey.GetEnumerator();
                while (rator.MoveNext())
                {
                    string dicKeyID = ((KeyValuePair<string, string>)rator.Current).Key;

                    if (dicKeyID != "#TOTAL_COUNT" && dicKeyID != "#PAGE_NO#" && dicKeyID != "#PAGE_NUM#" && dicKeyID != "#TOTAL_PAGE#")
                        dicKeyTemp[dicKeyID] = dicKey[dicKeyID];
                }

                sqlstr = GetConfigSQL.GetSQLComp(sqlPath, dicKeyTemp);

                int recordCount = 0; //根据sql返回到的总数量
                int pageNo = 0; //指定的需要反回的页码
                int pageRecords = 0;  //每页显示记录数

                if (dicKey.ContainsKey("#PAGE_NUM#") && dicKey["#PAGE_NUM#"] != "")
                {
                    pageRecords = int.Parse(dicKey["#PAGE_NUM#"]);
                }
                else
                {
                    pageRecords = 30;
                }
                if (dicKey.ContainsKey("#PAGE_NO#") && dicKey["#PAGE_NO#"] != "")
                {
                    pageNo = int.Parse(dicKey["#PAGE_NO#"]);
                }
                else
                {
                    pageNo = 1;
                }

                string rawSql = "SELECT count(1) from (" + sqlstr + ")";

                

                DataTable dtResult;
                if (dicKey.ContainsKey("#TOTAL_COUNT#") && dicKey["#TOTAL_COUNT#"] != "")
                {
                    recordCount = int.Parse(dicKey["#TOTAL_COUNT#"]);
                }
                else
                {
                    
                    // Built only when a count is needed, so supplying #TOTAL_COUNT# avoids this
                    // extra gateway and query.
                    Gateway gw=new Gateway(conn);
                    dtResult = gw.FromCustomSql(rawSql).ToDataSet().Tables[0];
                    //返回的总数量
                    recordCount = dtResult.Rows.Count > 0 ? int.Parse(dtResult.Rows[0][0].ToString()) : 0;
                }

                if (recordCount % pageRecords == 0)
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords;
                }
                else
                {
                    iResult["#TOTAL_PAGE#"] = recordCount / pageRecords + 1;
                }

                int startNum = (pageNo - 1) * pageRecords + 1;
                int endNum = pageNo * pageRecords;
                //生成查询SQL
                sqlstr = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + sqlstr + ")myTable where rownum<=" + endNum.ToString();
                sqlstr = "SELECT /*+ first_rows(" + pageRecords + ") */ * from (" + sqlstr + ") where rowno>=" + startNum.ToString();

                // A separate Gateway on the same conn string runs the page query.
                Gateway gw2=new Gateway(conn);
                dtResult = gw2.FromCustomSql(sqlstr).ToDataSet().Tables[0];

                iResult["#TOTAL_COUNT#"] = recordCount;
                iResult["#DT_RESULT#"] = dtResult;
                iResult[MessageType.消息返回标记] = "1";
                iResult[MessageType.用户提醒信息] = "查询成功！";

                return iResult;
            }
            catch (Exception )
            {
                iResult[MessageType.消息返回标记] = "0";
                iResult[MessageType.用户提醒信息] = "查询失败！";
                return iResult;
            }
            finally
            {
                if (GetTraceConfig())
                {
                    if (dicKey.ContainsKey(StaticConstant.UNIQUE_FLAG))
                    {
                        WriteExcuteLogIntoCache(dt, dicKey[StaticConstant.UNIQUE_FLAG], sqlstr);
                    }
                }
            }
        }
    }
}
