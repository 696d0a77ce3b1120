/*
 * Holds one OleDb connection and methods that run SQL on it. The connection string is the MSDAORA
 * provider prefix plus the first line of Info.ini in the application's base directory. The static
 * myDB instance is created on first use of the class, so every caller of DB.myDB shares one
 * connection object. The execute methods are Synchronized, so calls on an instance run one at a
 * time, and each opens the connection, runs its statements and closes it.
 */
using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Runtime.CompilerServices;

namespace EVRILIO.DataAccess.Common.BankService.Public
{
  /// <summary>
  /// DB 的摘要说明。
  /// </summary>
  public class DB
  {

    /// <summary>
    /// 构造函数
    /// </summary>
    public DB()
    {
      // The file is read during construction, so a missing Info.ini makes creating myDB fail, and
      // with it every use of DB.myDB.
      ConnectionString = "Provider=MSDAORA;" + GetFileConnectionStr();
    }

    public string GetFileConnectionStr()
    {
      // create the path to the info.ini file
      string iniPath = AppDomain.CurrentDomain.BaseDirectory;

      StreamReader sr = new StreamReader(iniPath + "Info.ini");
      string s = "";
      string retStr = "";
      // Only the first line is read. An empty file leaves just the provider part in the connection
      // string.
      s = sr.ReadLine();
      if (s != null)
      {
        retStr = s.Trim();
      }
      sr.Close();
      return retStr;
    }

    #region 对象定义
    public static object lyobj = new object();
    public static DB myDB = new DB();


    private readonly string ConnectionString;
    /// <summary>
    /// MyConnection 的摘要说明。
    /// </summary>
    private OleDbConnection _conn = null;
    public OleDbConnection Conn
    {
      get
      {
        // Double-checked creation under lyobj, so concurrent first callers share one connection.
        if (_conn == null)
        {
          lock (lyobj)
          {
            if (_conn == null)
            {
              _conn = new OleDbConnection(ConnectionString);
            }
          }
        }
        return _conn;
      }
    }
    #endregion

    /// <summary>
    /// 执行Sql不返回数据集或影响记录数
    /// </summary>
    /// <param name="sql">Sql语句</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public int exeSql(String sql)
    {
      // Any failure is swallowed, including one opening the connection. The method returns -1 and
      // drops the message.
      string strMsg = "";
      int iRows = -1;
      OleDbCommand eCmd = new OleDbCommand(sql, this.Conn);
      try
      {
        Conn.Open();
        eCmd.Connection = Conn;
        iRows = eCmd.ExecuteNonQuery();
      }
      catch (Exception e)
      {
        strMsg = e.Message;
      }
      finally
      {
        Conn.Close();
      }
      return iRows;
    }
    /// <summary>
    /// 执行Sql数组不返回数据集
    /// </summary>
    /// <param name="sqlArr">Sql语句字符串数组</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public int exeSql(String[] sqlArr)
    {
      string strMsg = "";
      int iRows = -1;
      // Opened outside the try, so a connection failure reaches the caller instead of returning
      // -1.
      Conn.Open();
      OleDbTransaction eTran;
      OleDbCommand eCmd = new OleDbCommand();
      eCmd.Connection = this.Conn;
      eTran = Conn.BeginTransaction();
      eCmd.Transaction = eTran;
      try
      {
        for (int i = 0; i < sqlArr.Length; i++)
        {
          if (sqlArr[i].ToString().Trim() != string.Empty)
          {
            eCmd.CommandText = sqlArr[i].ToString();
            int iResult = eCmd.ExecuteNonQuery();
            // Any non-negative count passes, so a statement affecting zero rows still commits.
            // Returns the largest count, or -1 after rollback.
            if (iResult <= -1)
            {
              throw new System.Exception("SQL执行错误");
            }
            else if (iResult > iRows)
            {
              iRows = iResult;
            }
          }
        }
        eTran.Commit();
      }
      catch (Exception e)
      {
        eTran.Rollback();
        iRows = -1;
        strMsg = e.Message;
      }
      finally
      {
        Conn.Close();
      }
      return iRows;
    }

    #region 回滚表数组与记录条数数组
    /// <summary>
    /// 回滚表数组与记录条数数组
    /// </summary>
    /// <param name="sqlArr">Sql语句字符串数组</param>
    /// <param name="effectArr">Sql语句影响记录数</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public int exeSql(String[] sqlArr, int[] effectArr)
    {
      string strMsg = "";
      int iRows = -1;
      Conn.Open();
      OleDbTransaction eTran;
      OleDbCommand eCmd = new OleDbCommand();
      eCmd.Connection = this.Conn;
      eTran = Conn.BeginTransaction();
      eCmd.Transaction = eTran;
      try
      {
        for (int i = 0; i < sqlArr.Length; i++)
        {
          if (sqlArr[i].ToString().Trim() != string.Empty)
          {
            eCmd.CommandText = sqlArr[i].ToString();
            int iResult = eCmd.ExecuteNonQuery();
            // Each count must equal effectArr at the same index. One mismatch rolls back every
            // statement and returns -1.
            if (iResult != effectArr[i])
            {
              throw new System.Exception("SQL执行错误--" + i.ToString());
            }
            else if (iResult > iRows)
            {
              iRows = iResult;
            }
          }
        }
        eTran.Commit();
      }
      catch (Exception e)
      {
        eTran.Rollback();
        iRows = -1;
        strMsg = e.Message;
      }
      finally
      {
        Conn.Close();
      }
      return iRows;
    }
    #endregion

    [MethodImpl(MethodImplOptions.Synchronized)]
    public System.Data.DataTable getDataTableFromSql(string sql)
    {
      // Fill opens and closes the connection itself. Unlike the exeSql overloads, exceptions
      // propagate here. Returns the first table, or null if none was filled.
      System.Data.OleDb.OleDbDataAdapter da = new OleDbDataAdapter(sql, Conn);
      DataSet ds = new DataSet();
      da.Fill(ds, "table");
      if (ds.Tables.Count >= 1)
      {
        return ds.Tables[0];
      }
      return null;
    }
  }
}
