/*
 * Bulk-inserts the rows of a DataTable into a named Oracle table. The connection string is read
 * from an XML config file under the application's base directory, a parameterised INSERT is built
 * from the table's column names, and an OracleDataAdapter runs it once per added row.
 */
using System;
using System.Collections.Generic;

namespace EVRILIO.Tools.DBHandle
{
    public class DBPatchOperator
    {
        /// <summary>
        /// dataTable批量插入数据库历史数据
        /// </summary>
        /// <param name="dtData">数据源</param>
        /// <param name="tableName">数据库备份的表名</param>
        public int InsertPatchDataEx(System.Data.DataTable dtData, string tableName)
        {
            try
            { 
                bool IsOk = true;
                // 数据库链接字符串
                string filePath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"config\VELTALIX.TEC.Data.config");
                System.Xml.XmlDataDocument xmldoc = new System.Xml.XmlDataDocument();
                xmldoc.Load(filePath);
                System.Xml.XmlNode xn = xmldoc.SelectSingleNode("/configuration/connectionStrings");
                string strConn = string.Empty;
                foreach (System.Xml.XmlNode xnf in xn.ChildNodes)
                {
                    // Nodes without attributes, such as XML comments, are skipped; if several
                    // entries match, the last one wins, and if none matches strConn stays empty.
                    if (xnf.Attributes != null && xnf.Attributes["name"].Value == "SDPDB")
                    {
                        strConn = xnf.Attributes["connectionString"].Value;
                    }
                }
                // Drops everything up to and including the first semicolon, so "a;b;c" becomes
                // "b;c"; with no semicolon IndexOf is -1 and the whole string is kept.
                int cutindex = strConn.IndexOf(";");
                strConn = strConn.Substring(cutindex+1, strConn.Length - cutindex -1);
                System.Data.OracleClient.OracleConnection sqlConn = new System.Data.OracleClient.OracleConnection(strConn);
                System.Data.OracleClient.OracleDataAdapter sqlda = new System.Data.OracleClient.OracleDataAdapter();
                string updateString = "insert into " + tableName + " ";
                string insertcolums = "(";
                string insertColumValues = "(";
                System.Data.OracleClient.OracleParameter[] insertParameters = new System.Data.OracleClient.OracleParameter[dtData.Columns.Count];
                for (int i = 0; i < dtData.Columns.Count; i++)
                {
                    insertcolums = insertcolums + dtData.Columns[i].ColumnName + ",";
                    insertColumValues = insertColumValues + ":" + dtData.Columns[i].ColumnName + ",";
                    // Each parameter is bound by source column to the DataTable column of the same
                    // name, so Update copies that row's value into it as VarChar.
                    insertParameters[i] = new System.Data.OracleClient.OracleParameter(":" + dtData.Columns[i].ColumnName, System.Data.OracleClient.OracleType.VarChar, 0, dtData.Columns[i].ColumnName);
                }
                // Substring removes the trailing comma: columns A and B on table T give "insert
                // into T (A,B) values(:A,:B)".
                updateString = updateString + insertcolums.Substring(0, (insertcolums.Length - 1)) + ")";
                updateString = updateString + " values" + insertColumValues.Substring(0, (insertColumValues.Length - 1)) + ")";
                sqlda.InsertCommand = new System.Data.OracleClient.OracleCommand();
                sqlda.InsertCommand.CommandType = System.Data.CommandType.Text;
                sqlda.InsertCommand.CommandText = updateString;
                sqlda.InsertCommand.Parameters.AddRange(insertParameters);
                sqlda.InsertCommand.Connection = sqlConn;
                // Update runs InsertCommand only for rows in the Added state, returns how many it
                // inserted, and opens the closed connection itself for the call.
                int result = sqlda.Update(dtData);
                // Marks every row Unchanged, so a second call with the same table inserts nothing.
                dtData.AcceptChanges();
                sqlConn.Close();
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
